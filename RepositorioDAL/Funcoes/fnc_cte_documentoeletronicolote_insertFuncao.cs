/*
 * Reads function rows into fnc_cte_documentoeletronicolote_insert objects through FuncaoBase, each
 * instance on its own context and connection.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_cte_documentoeletronicolote_insertFuncao : FuncaoBase<fnc_cte_documentoeletronicolote_insert>
    {
        /// <summary>
        /// No log.
        /// </summary>
        public fnc_cte_documentoeletronicolote_insertFuncao() : base() { }
        /// <summary>
        /// pLog receives the text of each select before it runs.
        /// </summary>
        public fnc_cte_documentoeletronicolote_insertFuncao(Action<string> pLog) : base(pLog) { }
    }
}
