/*
 * FuncaoBase over fnc_gerar_pef rows, logging each select to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_gerar_pefFuncao : FuncaoBase<fnc_gerar_pef>
    {
        public fnc_gerar_pefFuncao(Action<string> pLog) : base(pLog) { }
    }
}
