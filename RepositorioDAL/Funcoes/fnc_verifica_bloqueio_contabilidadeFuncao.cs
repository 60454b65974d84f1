/*
 * Reads function rows into fnc_verifica_bloqueio_contabilidade objects through FuncaoBase, on a
 * context with no log.
 */
using System;
using Repositorio.DAL.Funcoes.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Funcoes
{
    public class fnc_verifica_bloqueio_contabilidadeFuncao : FuncaoBase<fnc_verifica_bloqueio_contabilidade>
    {
        public fnc_verifica_bloqueio_contabilidadeFuncao(bool pSemLog) : base(pSemLog) { }
    }
}
