/*
 * Gives empresa_parametro the data access of RepositorioBase unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class empresa_parametroRepositorio : RepositorioBase<empresa_parametro>
    {
        /// <summary>
        /// Both constructors call the matching base one; neither takes a pLog action.
        /// </summary>
        public empresa_parametroRepositorio() : base() { }
        public empresa_parametroRepositorio(bool pSemLog) : base(pSemLog) { }
    }
}
