/*
 * FuncaoBase over fnc_sequence rows, logging each select to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_sequenceFuncao : FuncaoBase<fnc_sequence>
    {
        public fnc_sequenceFuncao(Action<string> pLog) : base(pLog) { }
    }
}
