/*
 * Gives veiculo_anexo the data access of RepositorioBase; its constructor forwards pSemLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class veiculo_anexoRepositorio : RepositorioBase<veiculo_anexo>
    {
        public veiculo_anexoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
