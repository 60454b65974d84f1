/*
 * FuncaoBase over fnc_busca_cavalo rows, whose SQL reaches no log whatever pSemLog holds.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_busca_cavaloFuncao : FuncaoBase<fnc_busca_cavalo>
    {
        public fnc_busca_cavaloFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
