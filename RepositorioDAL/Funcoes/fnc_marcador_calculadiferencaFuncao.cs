/*
 * Fills fnc_marcador_calculadiferenca objects from function rows through FuncaoBase, on a context
 * with no log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_marcador_calculadiferencaFuncao : FuncaoBase<fnc_marcador_calculadiferenca>
    {
        public fnc_marcador_calculadiferencaFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
