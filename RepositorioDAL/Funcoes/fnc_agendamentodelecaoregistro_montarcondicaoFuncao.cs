/*
 * Reads function rows into fnc_agendamentodelecaoregistro_montarcondicao objects through
 * FuncaoBase, on a context of its own whose SQL goes to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_agendamentodelecaoregistro_montarcondicaoFuncao : FuncaoBase<fnc_agendamentodelecaoregistro_montarcondicao>
    {
        public fnc_agendamentodelecaoregistro_montarcondicaoFuncao(Action<string> pLog) : base(pLog) { }
    }
}
