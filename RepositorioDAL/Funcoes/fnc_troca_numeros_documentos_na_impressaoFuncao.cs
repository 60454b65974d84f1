/*
 * Fills fnc_troca_numeros_documentos_na_impressao objects from function rows through FuncaoBase;
 * Begin and Commit hold this instance's calls together.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_troca_numeros_documentos_na_impressaoFuncao : FuncaoBase<fnc_troca_numeros_documentos_na_impressao>
    {
        /// <summary>
        /// Runs without a log.
        /// </summary>
        public fnc_troca_numeros_documentos_na_impressaoFuncao() : base() { }
        /// <summary>
        /// pLog receives each select text.
        /// </summary>
        public fnc_troca_numeros_documentos_na_impressaoFuncao(Action<string> pLog) : base(pLog) { }
    }
}
