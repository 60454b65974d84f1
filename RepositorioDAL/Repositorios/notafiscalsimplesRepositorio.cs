/*
 * Adds nothing to RepositorioBase for notafiscalsimples.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    /// <summary>
    /// The repository of notafiscalsimples.
    /// </summary>
    public class notafiscalsimplesRepositorio : RepositorioBase<notafiscalsimples>
    {
        /// <summary>
        /// No overload takes an Action&lt;string&gt;; pSemLog goes straight to the base.
        /// </summary>
        public notafiscalsimplesRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
