/*
 * FuncaoBase over fnc_averbacaoseguro_incluir rows, built only without a log, so its SQL is
 * recorded nowhere.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_averbacaoseguro_incluirFuncao : FuncaoBase<fnc_averbacaoseguro_incluir>
    {
        public fnc_averbacaoseguro_incluirFuncao() : base() { }
    }
}
