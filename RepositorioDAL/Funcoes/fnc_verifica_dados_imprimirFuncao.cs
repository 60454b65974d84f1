/*
 * Fills fnc_verifica_dados_imprimir objects from function rows through FuncaoBase.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_verifica_dados_imprimirFuncao : FuncaoBase<fnc_verifica_dados_imprimir>
    {
        /// <summary>
        /// Runs without a log.
        /// </summary>
        public fnc_verifica_dados_imprimirFuncao() : base() { }
        /// <summary>
        /// pLog receives each select text before it runs.
        /// </summary>
        public fnc_verifica_dados_imprimirFuncao(Action<string> pLog) : base(pLog) { }
    }
}
