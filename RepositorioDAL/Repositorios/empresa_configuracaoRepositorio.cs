/*
 * Gives empresa_configuracao the data access of RepositorioBase unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class empresa_configuracaoRepositorio : RepositorioBase<empresa_configuracao>
    {
        /// <summary>
        /// Both constructors only call the matching base constructor.
        /// </summary>
        public empresa_configuracaoRepositorio() : base() { }

        public empresa_configuracaoRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
