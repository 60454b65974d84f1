/*
 * Table access for afretamento through RepositorioBase, each instance on its own context.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class afretamentoRepositorio : RepositorioBase<afretamento>
    {
        /// <summary>
        /// No log.
        /// </summary>
        public afretamentoRepositorio() : base() { }

        /// <summary>
        /// pLog receives the SQL of each command.
        /// </summary>
        public afretamentoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
