using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class documentoeletronicoloteRepositorio : RepositorioBase<documentoeletronicolote>
    {
        public documentoeletronicoloteRepositorio(Action<string> pLog) : base(pLog) { }

        /// <summary>
        /// The batches as the database holds them now, not as this instance read them before: the
        /// EDIWS changes a batch's situacao and receipt while a job holds this repository, and the
        /// job reads the batches again to see that.
        /// </summary>
        public new IQueryable<documentoeletronicolote> Get(Expression<Func<documentoeletronicolote, bool>> filtro)
        {
            return base.Get(filtro).AsNoTracking();
        }

        /// <summary>
        /// The batches of pTipoDocumento in situacao pSituacao included since pDtInclusao that hold
        /// a document included with one of pTiposInclusao, ordered by grupo, empresa, filial,
        /// unidade, as the database holds them now (see Get). The document is read from its own
        /// table: conhecimento for CT-e (6), notafiscalsaida for NF-e (12), manifesto for any other
        /// type (MDF-e, 23). A null pTransacao means this instance's own context.
        /// </summary>
        public List<documentoeletronicolote> BuscarLoteTipoInclusao(Transaction pTransacao, int pTipoDocumento, List<int> pTiposInclusao, int pSituacao, DateTime pDtInclusao)
        {
            var contexto = pTransacao == null ? ctx : pTransacao.ctx;
            IQueryable<documentoeletronicolote_documento> documentos = contexto.Set<documentoeletronicolote_documento>();
            if (pTipoDocumento == 6)
            {
                IQueryable<conhecimento> conhecimentos = contexto.Set<conhecimento>();
                documentos = documentos.Where(d => conhecimentos.Any(c => c.grupo == d.grupo && c.empresa == d.empresa && c.filial == d.filialdocumento && c.unidade == d.unidadedocumento
                    && c.diferenciadornumero == d.diferenciadornumerodocumento && c.serie == d.seriedocumento && c.numero == d.numerosequenciadocumento
                    && pTiposInclusao.Contains(c.tipoinclusao)));
            }
            else if (pTipoDocumento == 12)
            {
                IQueryable<notafiscalsaida> notas = contexto.Set<notafiscalsaida>();
                documentos = documentos.Where(d => notas.Any(n => n.grupo == d.grupo && n.empresa == d.empresa && n.filial == d.filialdocumento && n.unidade == d.unidadedocumento
                    && n.cnpjcpfcodigoemissor == d.cnpjcpfcodigoemissordocumento && n.diferenciadornumero == d.diferenciadornumerodocumento && n.serie == d.seriedocumento
                    && n.numero == d.numerosequenciadocumento && pTiposInclusao.Contains(n.tipoinclusao)));
            }
            else
            {
                IQueryable<manifesto> manifestos = contexto.Set<manifesto>();
                documentos = documentos.Where(d => manifestos.Any(m => m.grupo == d.grupo && m.empresa == d.empresa && m.filial == d.filialdocumento && m.unidade == d.unidadedocumento
                    && m.diferenciadornumero == d.diferenciadornumerodocumento && m.serie == d.seriedocumento && m.numero == d.numerosequenciadocumento
                    && pTiposInclusao.Contains(m.tipoinclusao)));
            }

            return TransactionGet(contexto, l => l.tipodocumento == pTipoDocumento && l.situacao == pSituacao && l.dtinc >= pDtInclusao
                    && documentos.Any(d => d.grupo == l.grupo && d.empresa == l.empresa && d.uf == l.uf && d.tipodocumento == l.tipodocumento && d.numerolote == l.numerolote))
                .AsNoTracking().OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
        }
    }
}
