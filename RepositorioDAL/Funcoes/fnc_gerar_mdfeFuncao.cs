/*
 * FuncaoBase over fnc_gerar_mdfe rows, logging each select to pLog.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_gerar_mdfeFuncao : FuncaoBase<fnc_gerar_mdfe>
    {
        public fnc_gerar_mdfeFuncao(Action<string> pLog) : base(pLog) { }
    }
}
