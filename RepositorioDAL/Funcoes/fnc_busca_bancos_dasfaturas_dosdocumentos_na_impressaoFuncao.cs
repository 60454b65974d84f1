/*
 * Fills fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao objects from function rows through
 * FuncaoBase, each instance on its own context.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao : FuncaoBase<fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao>
    {
        /// <summary>
        /// No log: the SQL text is passed nowhere.
        /// </summary>
        public fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao() : base() { }
        /// <summary>
        /// pLog receives the text of each select before it runs.
        /// </summary>
        public fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao(Action<string> pLog) : base(pLog) { }
    }
}
