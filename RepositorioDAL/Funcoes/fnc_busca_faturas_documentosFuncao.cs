/*
 * Reads function rows into fnc_busca_faturas_documentos objects through FuncaoBase; dispose it to
 * release its own context.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_busca_faturas_documentosFuncao : FuncaoBase<fnc_busca_faturas_documentos>
    {
        /// <summary>
        /// Runs without a log.
        /// </summary>
        public fnc_busca_faturas_documentosFuncao() : base() { }
        /// <summary>
        /// pLog receives each select text.
        /// </summary>
        public fnc_busca_faturas_documentosFuncao(Action<string> pLog) : base(pLog) { }
    }
}
