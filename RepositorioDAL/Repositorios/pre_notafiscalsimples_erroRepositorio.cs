/*
 * Gives pre_notafiscalsimples_erro the data access of RepositorioBase unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class pre_notafiscalsimples_erroRepositorio : RepositorioBase<pre_notafiscalsimples_erro>
    {
        /// <summary>
        /// Built with either pSemLog or pLog, each passed unchanged to the matching base
        /// constructor.
        /// </summary>
        public pre_notafiscalsimples_erroRepositorio(bool pSemLog) : base(pSemLog) { }
        public pre_notafiscalsimples_erroRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
