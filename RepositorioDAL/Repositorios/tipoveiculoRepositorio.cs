/*
 * Gives tipoveiculo the data access of RepositorioBase; its constructor forwards pSemLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class tipoveiculoRepositorio : RepositorioBase<tipoveiculo>
    {
        public tipoveiculoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
