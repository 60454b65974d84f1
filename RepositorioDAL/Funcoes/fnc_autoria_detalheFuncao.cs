/*
 * FuncaoBase over fnc_autoria_detalhe rows; its one constructor passes pLog, which receives each
 * SQL text.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_autoria_detalheFuncao : FuncaoBase<fnc_autoria_detalhe>
    {
        public fnc_autoria_detalheFuncao(Action<string> pLog) : base(pLog) { }
    }
}
