/*
 * Reads function rows into fnc_notafiscalsimples_recalcula_odometro objects through FuncaoBase, on
 * a context of its own that has no log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_notafiscalsimples_recalcula_odometroFuncao : FuncaoBase<fnc_notafiscalsimples_recalcula_odometro>
    {
        public fnc_notafiscalsimples_recalcula_odometroFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
