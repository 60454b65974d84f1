/*
 * Gives pre_notafiscalsimples the data access of RepositorioBase unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class pre_notafiscalsimplesRepositorio : RepositorioBase<pre_notafiscalsimples>
    {
        /// <summary>
        /// Built with either pSemLog or pLog, each passed to the matching base constructor.
        /// </summary>
        public pre_notafiscalsimplesRepositorio(bool pSemLog) : base(pSemLog) { }
        public pre_notafiscalsimplesRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
