/*
 * Gives veiculo_motorista the data access of RepositorioBase; its one constructor forwards pSemLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class veiculo_motoristaRepositorio : RepositorioBase<veiculo_motorista>
    {
        public veiculo_motoristaRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
