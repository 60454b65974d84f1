/*
 * Reads function rows into fnc_prenotafiscalsimples_processa objects through FuncaoBase, on its
 * own context with no log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_prenotafiscalsimples_processaFuncao : FuncaoBase<fnc_prenotafiscalsimples_processa>
    {
        public fnc_prenotafiscalsimples_processaFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
