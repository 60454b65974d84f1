/*
 * Fills fnc_delecaodinamica_registro objects from function rows through FuncaoBase, logging each
 * select to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_delecaodinamica_registroFuncao : FuncaoBase<fnc_delecaodinamica_registro>
    {
        public fnc_delecaodinamica_registroFuncao(Action<string> pLog) : base(pLog) { }
    }
}
