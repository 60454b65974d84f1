namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// Shared enums. The parameter and log classes inherit from this class only so they can use
    /// these names without qualifying them.
    /// </summary>
    public class Enums
    {
        /// <summary>
        /// These numbers are stored as codigoservico in the parameter and log tables, so existing
        /// values must not be renumbered.
        /// </summary>
        public enum enuCodigoServico
        {
            MDService = 1,
            CleanService = 2,
            AverbacaoService = 3,
            APDAService = 4,
            IDEEService = 5,
            Pelvivio_DFE4Service = 6,
            EDIWS = 7,
            Pelvivio_XMLDISTRIBUICAOService = 8,
            ServicoProcessarNotaFiscalServico = 9,
            Pelvivio_Doc = 10,
            PelvivioMobile = 11,
            PelvivioNotaFiscalSimples = 12,
            PelvivioCont = 13,
            Pelvivio_E = 14,
            PelvivioProcessarNumeracao = 15,
            PelvivioOmnilink_IAS = 16,
            PelvivioImportaNotaFiscalSImples = 17,
            PelvivioEDIImport = 18,
            PelvivioAuditoria = 19
        }

        /// <summary>
        /// Stored as tipolog in the log table; each type has its own on/off flag in LogIncluir.
        /// </summary>
        public enum enuTipoLog
        {
            Debug = 1,
            Error = 2,
            Warning = 3,
            SQL = 4,
            Informacao = 5
        }

        /// <summary>
        /// Stored as formatoparametro on new parameter rows, and it picks the Convert call used on
        /// the stored text.
        /// </summary>
        public enum enuFormatoCampo
        {
            Varchar = 1,
            Integer = 2,
            Boolean = 3,
            Numeric = 4,
            DateTime = 5
        }

        /// <summary>
        /// Document type codes, stored as tipodocumento. The MDF-e is the manifest's electronic
        /// document, so it has the manifest's code.
        /// </summary>
        public enum enuTipoDocumento
        {
            CTe = 6,
            NFe = 12,
            Manifesto = 23,
            MDFe = 23
        }

        /// <summary>
        /// Document type of the CT-e as the automatic document requests store it.
        /// </summary>
        public enum enuTipoConhecimento
        {
            CTE = 6
        }

        /// <summary>
        /// Process codes, written to the log's document type slot.
        /// </summary>
        public enum enuProcessos
        {
            ReprocessarAverbacaoAutomaticamente = 1
        }

        /// <summary>
        /// documentoeletronicolote.situacao (and pagamentoeletronicofrete.situacao for Pendente).
        /// The receipt of a batch is asked for at Enviado.
        /// </summary>
        public enum enuSituacaoDocumentoLote
        {
            Pendente = 1,
            Enviado = 2,
            Finalizado = 3
        }

        public enum enuSituacaoSemaforoPagamentoEletronicoFrete
        {
            ControleDeFluxo = 1
        }

        /// <summary>
        /// unidade_parametro.emitirdocumentoeletronico.
        /// </summary>
        public enum enuEmitirDocumentoEletronico
        {
            Nao = 4
        }

        /// <summary>
        /// unidade_parametro.modalidadecontingencia; the default when none is set.
        /// </summary>
        public enum enuModalidadeContingencia
        {
            SVC_SP = 2
        }

        /// <summary>
        /// unidade_parametro.contingenciadocumentoeletronico.
        /// </summary>
        public enum enuIndicadorContingencia
        {
            Contingencia = 1
        }

        /// <summary>
        /// unidade_parametro.utilizarseriedistinta.
        /// </summary>
        public enum enuUtilizarSerieDistinta
        {
            Sim = 1
        }

        /// <summary>
        /// manifesto.pagamentoeletronicofrete: the two third-party modalities.
        /// </summary>
        public enum enuModalidadeTransporteManifesto
        {
            TransporteCargaPorContaTerceirosNaoEventual = 1,
            TransporteCargaPorContaTerceirosEventual = 2
        }

        /// <summary>
        /// Third key part of empresa_parametro for company-wide parameters.
        /// </summary>
        public enum enuparametro_geral
        {
            permitirinformardebitosmotoristapreviacapffronteira = 1
        }

        public enum enuPermitirVeracidadeTacEquiparado
        {
            PermitirVeracidade = 1
        }

        public enum enuTipoModalMDFe
        {
            Rodoviario = 1
        }

        public enum enuSimNao
        {
            Sim = 1
        }

        /// <summary>
        /// documentoeletronicoeventoregistrado.situacaoeventoespecifico, a short: constants, not an
        /// enum, so that it compares with the column as written.
        /// </summary>
        public static class LoteDocumentoEventoSituacao
        {
            public const short Pendente = 1;
        }
    }
}
