using System;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class manifestoRepositorio : RepositorioBase<manifesto>
    {
        public manifestoRepositorio() : base() { }

        public manifestoRepositorio(bool pSemLog) : base(pSemLog) { }

        public manifestoRepositorio(Action<string> pLog) : base(pLog) { }

        /// <summary>
        /// Locks the unit's provisional manifests (numero above 1,000,000) with select ... for
        /// update inside pTransacao's open transaction, so two renumberings of one unit run one
        /// after the other; Commit or Rollback releases the lock.
        /// </summary>
        public void BloquearManifestoMaiorUmMilhao(Transaction pTransacao, int pGrupo, int pEmpresa, int pFilial, int pUnidade)
        {
            var contexto = pTransacao == null ? ctx : pTransacao.ctx;
            ComandoSQL.Executar(contexto, "select 1 from public.manifesto where grupo = @p0 and empresa = @p1 and filial = @p2 and unidade = @p3 and numero > 1000000 for update",
                pGrupo, pEmpresa, pFilial, pUnidade);
        }
    }
}
