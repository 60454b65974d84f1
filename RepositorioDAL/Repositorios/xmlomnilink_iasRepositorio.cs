using System;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class xmlomnilink_iasRepositorio : RepositorioBase<xmlomnilink_ias>
    {
        public xmlomnilink_iasRepositorio(Action<string> pLog) : base(pLog) { }

        /// <summary>
        /// Deletes the stored XML whose dtinc is more than pDias days old, on pTransacao's ctx, or
        /// on this instance's own when pTransacao is null. Returns how many rows went.
        /// </summary>
        public int ExcluirXML(Transaction pTransacao, int pDias)
        {
            return ComandoSQL.Executar(pTransacao == null ? ctx : pTransacao.ctx,
                "delete from manutencao.xmlomnilink_ias where dtinc < @p0", DateTime.Now.AddDays(-pDias));
        }
    }
}
