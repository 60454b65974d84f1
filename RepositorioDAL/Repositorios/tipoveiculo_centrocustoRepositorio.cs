/*
 * Gives tipoveiculo_centrocusto the data access of RepositorioBase; its one constructor forwards
 * pSemLog unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class tipoveiculo_centrocustoRepositorio : RepositorioBase<tipoveiculo_centrocusto>
    {
        public tipoveiculo_centrocustoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
