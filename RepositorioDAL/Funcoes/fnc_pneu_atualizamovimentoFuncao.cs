/*
 * FuncaoBase over fnc_pneu_atualizamovimento rows; whatever pSemLog holds, no SQL is logged.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_pneu_atualizamovimentoFuncao : FuncaoBase<fnc_pneu_atualizamovimento>
    {
        public fnc_pneu_atualizamovimentoFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
