/*
 * Gives unidade_parametro the data access of RepositorioBase unchanged.
 */
using System;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class unidade_parametroRepositorio : RepositorioBase<unidade_parametro>
    {
        /// <summary>
        /// The three constructors, taking nothing, pSemLog or pLog, each call the matching base
        /// constructor and do nothing more.
        /// </summary>
        public unidade_parametroRepositorio() : base() { }

        public unidade_parametroRepositorio(bool pSemLog) : base(pSemLog) { }

        public unidade_parametroRepositorio(Action<string> pLog) : base(pLog) { }
    }
}
