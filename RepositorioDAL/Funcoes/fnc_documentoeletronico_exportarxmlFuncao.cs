/*
 * FuncaoBase over fnc_documentoeletronico_exportarxml rows; its one constructor passes pLog, which
 * receives each SQL text.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_documentoeletronico_exportarxmlFuncao : FuncaoBase<fnc_documentoeletronico_exportarxml>
    {
        public fnc_documentoeletronico_exportarxmlFuncao(Action<string> pLog) : base(pLog) { }
    }
}
