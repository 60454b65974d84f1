/*
 * FuncaoBase over fnc_schema_manutencao rows, on a context with no log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_schema_manutencaoFuncao : FuncaoBase<fnc_schema_manutencao>
    {
        public fnc_schema_manutencaoFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
