/*
 * FuncaoBase over fnc_calcula_notafiscalsimplesexterna rows; whatever pSemLog holds, the context
 * gets no Log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_calcula_notaFiscalsimplesexternaFuncao : FuncaoBase<fnc_calcula_notafiscalsimplesexterna>
    {
        public fnc_calcula_notaFiscalsimplesexternaFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
