/*
 * Fills fnc_conhecimento_busca_numero objects from function rows through FuncaoBase.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_conhecimento_busca_numeroFuncao : FuncaoBase<fnc_conhecimento_busca_numero>
    {
        /// <summary>
        /// Runs without a log.
        /// </summary>
        public fnc_conhecimento_busca_numeroFuncao() : base() { }
        /// <summary>
        /// pLog receives each select text before it runs.
        /// </summary>
        public fnc_conhecimento_busca_numeroFuncao(Action<string> pLog) : base(pLog) { }
    }
}
