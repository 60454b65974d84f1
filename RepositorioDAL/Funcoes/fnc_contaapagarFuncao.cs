/*
 * FuncaoBase over fnc_contaapagar rows, on a context without a log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_contaapagarFuncao : FuncaoBase<fnc_contaapagar>
    {
        public fnc_contaapagarFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
