/*
 * Fills fnc_busca_dados_imprimir objects from function rows through FuncaoBase.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_busca_dados_imprimirFuncao : FuncaoBase<fnc_busca_dados_imprimir>
    {
        /// <summary>
        /// Runs without a log.
        /// </summary>
        public fnc_busca_dados_imprimirFuncao() : base() { }
        /// <summary>
        /// Each select text goes to pLog before it runs.
        /// </summary>
        public fnc_busca_dados_imprimirFuncao(Action<string> pLog) : base(pLog) { }
    }
}
