/*
 * Reads function rows into fnc_cancelar_documento_importadoxml objects through FuncaoBase, sending
 * each select text to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_cancelar_documento_importadoxmlFuncao : FuncaoBase<fnc_cancelar_documento_importadoxml>
    {
        public fnc_cancelar_documento_importadoxmlFuncao(Action<string> pLog) : base(pLog) { }
    }
}
