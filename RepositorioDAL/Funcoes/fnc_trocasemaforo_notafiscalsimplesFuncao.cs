/*
 * FuncaoBase over fnc_trocasemaforo_notafiscalsimples rows; either pSemLog value leaves the
 * context without a Log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_trocasemaforo_notafiscalsimplesFuncao : FuncaoBase<fnc_trocasemaforo_notafiscalsimples>
    {
        public fnc_trocasemaforo_notafiscalsimplesFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
