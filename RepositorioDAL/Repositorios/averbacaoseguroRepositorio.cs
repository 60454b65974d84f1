using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class averbacaoseguroRepositorio : RepositorioBase<averbacaoseguro>
    {
        public averbacaoseguroRepositorio() : base() { }

        public averbacaoseguroRepositorio(Action<string> pLog) : base(pLog) { }

        /// <summary>
        /// The insurance rows of the manifest (tipodocumento 23) with that key that are still
        /// pending (situacao 1) or failed (3), read afresh from the database each call. A null
        /// pTransacao means this instance's own context.
        /// </summary>
        public List<averbacaoseguro> averbacaoSeguroPendenteErroManifesto(Transaction pTransacao, int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pDiferenciadorNumero, int pSerie, int pNumero)
        {
            var contexto = pTransacao == null ? ctx : pTransacao.ctx;
            int[] situacoes = { 1, 3 };
            return TransactionGet(contexto, x => x.tipodocumento == 23 && x.grupo == pGrupo && x.empresa == pEmpresa && x.filialdocumento == pFilial
                    && x.unidadedocumento == pUnidade && x.diferenciadornumerodocumento == pDiferenciadorNumero && x.seriedocumento == pSerie
                    && x.numerodocumento == pNumero && situacoes.Contains(x.situacao))
                .AsNoTracking().OrderBy(x => x.sequencia).ToList();
        }
    }
}
