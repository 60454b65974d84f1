/*
 * FuncaoBase over fnc_verificamarcacaobomba rows; whatever pSemLog holds, no SQL is logged.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_verificamarcacaobombaFuncao : FuncaoBase<fnc_verificamarcacaobomba>
    {
        public fnc_verificamarcacaobombaFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
