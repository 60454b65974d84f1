/*
 * FuncaoBase over fnc_calcula_notaFiscalsimplesinterna rows; whatever pSemLog holds, the context
 * gets no Log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_calcula_notaFiscalsimplesinternaFuncao : FuncaoBase<fnc_calcula_notaFiscalsimplesinterna>
    {
        public fnc_calcula_notaFiscalsimplesinternaFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
