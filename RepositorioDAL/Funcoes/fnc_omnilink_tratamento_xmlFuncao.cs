/*
 * Fills fnc_omnilink_tratamento_xml objects from function rows through FuncaoBase, sending each
 * select text to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_omnilink_tratamento_xmlFuncao : FuncaoBase<fnc_omnilink_tratamento_xml>
    {
        public fnc_omnilink_tratamento_xmlFuncao(Action<string> pLog) : base(pLog) { }
    }
}
