/*
 * FuncaoBase over fnc_notafiscalsimples rows; either pSemLog value leaves the context without a
 * Log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_notafiscalsimplesFuncao : FuncaoBase<fnc_notafiscalsimples>
    {
        public fnc_notafiscalsimplesFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
