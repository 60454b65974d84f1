/*
 * Reads function rows into fnc_bloqueiokm_maior objects through FuncaoBase.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_bloqueiokm_maiorFuncao : FuncaoBase<fnc_bloqueiokm_maior>
    {
        /// <summary>
        /// Either value of pSemLog yields a context with no Log.
        /// </summary>
        public fnc_bloqueiokm_maiorFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
