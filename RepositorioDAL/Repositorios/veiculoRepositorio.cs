/*
 * Gives veiculo the data access of RepositorioBase, constructed only with pSemLog.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class veiculoRepositorio : RepositorioBase<veiculo>
    {
        public veiculoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
