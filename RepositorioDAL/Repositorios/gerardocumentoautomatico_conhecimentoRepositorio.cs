using System;
using System.Collections.Generic;
using System.Linq;
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;

namespace Repositorio.DAL.Repositorios
{
    public class gerardocumentoautomatico_conhecimentoRepositorio : RepositorioBase<gerardocumentoautomatico_conhecimento>
    {
        public gerardocumentoautomatico_conhecimentoRepositorio(Action<string> pLog) : base(pLog) { }

        /// <summary>
        /// The CT-e of request pSequencia not yet authorised: those with no batch document row
        /// (documentoeletronicolote_documento, tipodocumento 6) answered with status 100 or 150
        /// (use of the CT-e authorised). A null pTransacao means this instance's own context.
        /// </summary>
        public List<gerardocumentoautomatico_conhecimento> ConhecimentoNaoAutorizado(Transaction pTransacao, long pSequencia)
        {
            var contexto = pTransacao == null ? ctx : pTransacao.ctx;
            IQueryable<documentoeletronicolote_documento> documentos = contexto.Set<documentoeletronicolote_documento>();
            return TransactionGet(contexto, g => g.sequencia == pSequencia
                    && !documentos.Any(d => d.tipodocumento == 6 && d.grupo == g.grupo && d.empresa == g.empresa && d.filialdocumento == g.filial
                        && d.unidadedocumento == g.unidade && d.diferenciadornumerodocumento == g.diferenciadornumero && d.seriedocumento == g.serie
                        && d.numerosequenciadocumento == g.numero && (d.codigostatusresposta == 100 || d.codigostatusresposta == 150)))
                .ToList();
        }
    }
}
