/*
 * Gives ediprocessado the data access of RepositorioBase; its constructor forwards pSemLog
 * unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class ediprocessadoRepositorio : RepositorioBase<ediprocessado>
    {
        public ediprocessadoRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
