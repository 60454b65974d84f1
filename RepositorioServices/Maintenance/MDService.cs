using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Repositorio.Entidades;
using Repositorio.DAL.Repositorios;
using Repositorio.Util;
using Repositorio.DAL.Funcoes;
using Repositorio.DAL;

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
        /// Document type codes, stored as tipodocumento. CT-e, NF-e and manifest are the codes the
        /// other files use as literals (6, 12, 23). The MDF-e is the manifest's electronic document:
        /// GerarDocumentoAutomatico generates it with Manifesto, and Processamento's codes, which it
        /// sends to the EDIWS as a batch's document type, give the manifest 23; so it is 23 too.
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
        /// The receipt of a batch is asked for at Enviado, which Processamento reads as 2.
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
        /// unidade_parametro.emitirdocumentoeletronico; Processamento tests the same 4 as a literal.
        /// </summary>
        public enum enuEmitirDocumentoEletronico
        {
            Nao = 4
        }

        /// <summary>
        /// unidade_parametro.modalidadecontingencia; Processamento defaults to the same 2.
        /// </summary>
        public enum enuModalidadeContingencia
        {
            SVC_SP = 2
        }

        /// <summary>
        /// unidade_parametro.contingenciadocumentoeletronico; Processamento tests the same 1.
        /// </summary>
        public enum enuIndicadorContingencia
        {
            Contingencia = 1
        }

        /// <summary>
        /// unidade_parametro.utilizarseriedistinta; Processamento tests the same 1.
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

    /// <summary>
    /// Reads service settings and creates any that are missing. Every call opens and disposes its
    /// own repository.
    /// </summary>
    public class ConsultaParametro : Enums
    {
        public void VerificarSchemaManutencao()
        {
            using (var funcao = new fnc_schema_manutencaoFuncao(true))
                funcao.ExecuteProc("fnc_schema_manutencao");
        }

        /// <summary>
        /// The setup procedure runs before the flag is cleared. If the procedure throws,
        /// "primeiraExecucao" is left as it was and setup runs again on the next start.
        /// </summary>
        public void AcaoPrimeiraExecucao(int pCodigoServico, bool pPrimeiraExecucao)
        {
            if (pPrimeiraExecucao)
            {
                using (var funcao = new fnc_schema_manutencaoFuncao(true))
                {
                    funcao.ExecuteProc("fnc_acao_servico", pCodigoServico.ToString());
                    using (var sprFim = new gerenciamentoservico_parametroRepositorio(true))
                    {
                        // This assumes the "primeiraExecucao" row already exists for this service.
                        // The value is set to the text "false" so that a Boolean read of it
                        // returns false.
                        var spnt = sprFim.Find(pCodigoServico, "primeiraExecucao");
                        spnt.valorparametro = "false";
                        sprFim.Atualizar(spnt);
                        sprFim.SaveAll();
                    }
                }
            }
        }

        /// <summary>
        /// Overload that creates a missing parameter as visible.
        /// </summary>
        public object RetornaValor(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao)
        {
            return RetornaValor(nCodigoServico, FormatoCampo, NomeParametro, DescricaoParametro, ValorPadrao, true);
        }

        /// <summary>
        /// Returns one value converted to the requested format. If the row is missing, it is
        /// inserted with the default and the default is returned, so later calls read the stored
        /// row. Conversions use the current culture. Text that doesn't parse, such as "abc" as
        /// Integer, throws FormatException. A null stored value gives 0, false or DateTime.MinValue
        /// instead of throwing.
        /// </summary>
        public object RetornaValor(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao, bool apareceInterface)
        {
            // A format outside the switch returns this bare object, not null.
            object retorno = new object();
            string parametro;

            using (var sprParametro = new gerenciamentoservico_parametroRepositorio(true))
            {
                // If several rows match the service and name, the first one returned wins.
                var filtro = sprParametro.Get(x => x.codigoservico == nCodigoServico && x.nomeparametro == NomeParametro).FirstOrDefault();

                if (filtro == null)
                {
                    // lista = 2 marks a single-value parameter, as opposed to 1 used by
                    // RetornaValorLista. visivel is 1 when visible and 2 when hidden.
                    sprParametro.Adicionar(new gerenciamentoservico_parametro()
                    {
                        codigoservico = nCodigoServico,
                        nomeparametro = NomeParametro,
                        descricaoparametro = DescricaoParametro,
                        formatoparametro = (int)FormatoCampo,
                        valorparametro = ValorPadrao,
                        lista = 2,
                        visivel = apareceInterface ? 1 : 2
                    });
                    // Saved at once, so a later conversion failure does not undo the insert; the
                    // default is kept even if it can't be converted.
                    sprParametro.SaveAll();
                    parametro = ValorPadrao;
                }
                else parametro = filtro.valorparametro;

                switch (FormatoCampo)
                {
                    case Enums.enuFormatoCampo.Varchar: retorno = Convert.ToString(parametro);
                        break;
                    case Enums.enuFormatoCampo.Integer: retorno = Convert.ToInt32(parametro);
                        break;
                    case Enums.enuFormatoCampo.Boolean: retorno = Convert.ToBoolean(parametro);
                        break;
                    case Enums.enuFormatoCampo.Numeric: retorno = Convert.ToDecimal(parametro);
                        break;
                    case Enums.enuFormatoCampo.DateTime: retorno = Convert.ToDateTime(parametro);
                        break;
                }
            }
            return retorno;
        }

        /// <summary>
        /// Overload that creates a missing list parameter as visible.
        /// </summary>
        public List<object> RetornaValorLista(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao)
        {
            return RetornaValorLista(nCodigoServico, FormatoCampo, NomeParametro, DescricaoParametro, ValorPadrao, true);
        }

        /// <summary>
        /// Returns every stored value of a list parameter, each converted to the requested format.
        /// The result can be empty if the header row exists but has no list rows. A format outside
        /// the switch adds nothing.
        /// </summary>
        public List<object> RetornaValorLista(int nCodigoServico, enuFormatoCampo FormatoCampo, string NomeParametro, string DescricaoParametro, string ValorPadrao, bool Visivel)
        {
            List<object> retorno = new List<object>();

            using (var sprParametro = new gerenciamentoservico_parametroRepositorio(true))
            {
                var filtro = sprParametro.Get(x => x.codigoservico == nCodigoServico && x.nomeparametro == NomeParametro).FirstOrDefault();

                if (filtro == null)
                {
                    // The header row has lista = 1 and no value of its own; the values live in the
                    // list table.
                    sprParametro.Adicionar(new gerenciamentoservico_parametro()
                    {
                        codigoservico = nCodigoServico,
                        nomeparametro = NomeParametro,
                        descricaoparametro = DescricaoParametro,
                        formatoparametro = (int)FormatoCampo,
                        lista = 1,
                        visivel = Visivel ? 1 : 2
                    });
                    sprParametro.SaveAll();

                    // A new list starts with exactly one item, the default.
                    using (var sprListaParametro = new gerenciamentoservico_parametro_listaRepositorio(true))
                    {
                        sprListaParametro.Adicionar(new gerenciamentoservico_parametro_lista()
                        {
                            codigoservico = nCodigoServico,
                            nomeparametro = NomeParametro,
                            valorparametro = ValorPadrao
                        });
                        sprListaParametro.SaveAll();
                    }
                }

                // Reads the list again after any insert, so a newly created parameter returns its
                // default as a single item.
                using (var sprLista = new gerenciamentoservico_parametro_listaRepositorio(true))
                    foreach (var item in sprLista.Get(x => x.codigoservico == nCodigoServico && x.nomeparametro == NomeParametro))
                        switch (FormatoCampo)
                        {
                            case Enums.enuFormatoCampo.Varchar: retorno.Add(Convert.ToString(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.Integer: retorno.Add(Convert.ToInt32(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.Boolean: retorno.Add(Convert.ToBoolean(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.Numeric: retorno.Add(Convert.ToDecimal(item.valorparametro));
                                break;
                            case Enums.enuFormatoCampo.DateTime: retorno.Add(Convert.ToDateTime(item.valorparametro));
                                break;
                        }
            }

            return retorno;
        }
    }

    /// <summary>
    /// Writes service messages to a text file and to the logservico table. The per-type flags come
    /// from the settings object of the service chosen in the constructor.
    /// </summary>
    public class LogIncluir : Enums
    {
        bool bLogArquivo;
        bool bLogServicoDebug;
        bool bLogServicoError;
        bool bLogServicoWarning;
        bool bLogServicoSQL;
        string cNomeArquivo;
        string cCaminhoLog;
        enuCodigoServico nCodigoServico;

        /// <summary>
        /// Only the MDService and CleanService cases set the file flag, file name and path. Other
        /// listed codes set only the four type flags, and codes with no case leave every flag
        /// false, so nothing is logged for them.
        /// </summary>
        public LogIncluir(enuCodigoServico pCodigoServico, string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            nCodigoServico = pCodigoServico;

            switch (nCodigoServico)
            {
                case enuCodigoServico.MDService:
                    // Each case builds that service's settings object just to copy its logging
                    // flags out of it.
                    MDService svcMDService = new MDService(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcMDService.logDebug;
                    bLogServicoError = svcMDService.logError;
                    bLogServicoWarning = svcMDService.logWarning;
                    bLogServicoSQL = svcMDService.logSQL;
                    bLogArquivo = svcMDService.logArquivo;
                    cNomeArquivo = svcMDService.nomeArquivoLog;
                    cCaminhoLog = svcMDService.CaminhoLog;
                    break;
                case enuCodigoServico.CleanService:
                    CleanService svcCleanService = new CleanService(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcCleanService.logDebug;
                    bLogServicoError = svcCleanService.logError;
                    bLogServicoWarning = svcCleanService.logWarning;
                    bLogServicoSQL = svcCleanService.logSQL;
                    bLogArquivo = svcCleanService.logArquivo;
                    cNomeArquivo = svcCleanService.nomeArquivoLog;
                    cCaminhoLog = svcCleanService.CaminhoLog;
                    break;
                case enuCodigoServico.AverbacaoService:
                    AverbacaoService svcAverbacaoService = new AverbacaoService(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcAverbacaoService.logDebug;
                    bLogServicoError = svcAverbacaoService.logError;
                    bLogServicoWarning = svcAverbacaoService.logWarning;
                    bLogServicoSQL = svcAverbacaoService.logSQL;
                    break;
                case enuCodigoServico.APDAService:
                    APDAService svcAPDAService = new APDAService(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcAPDAService.logDebug;
                    bLogServicoError = svcAPDAService.logError;
                    bLogServicoWarning = svcAPDAService.logWarning;
                    bLogServicoSQL = svcAPDAService.logSQL;
                    break;
                case enuCodigoServico.IDEEService:
                    IDEEService svcIDEEService = new IDEEService(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcIDEEService.logDebug;
                    bLogServicoError = svcIDEEService.logError;
                    bLogServicoWarning = svcIDEEService.logWarning;
                    bLogServicoSQL = svcIDEEService.logSQL;
                    break;
                case enuCodigoServico.Pelvivio_DFE4Service:
                    Pelvivio_DFE4Service svcPelvivio_DFE4Service = new Pelvivio_DFE4Service(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivio_DFE4Service.logDebug;
                    bLogServicoError = svcPelvivio_DFE4Service.logError;
                    bLogServicoWarning = svcPelvivio_DFE4Service.logWarning;
                    bLogServicoSQL = svcPelvivio_DFE4Service.logSQL;
                    break;
                case enuCodigoServico.PelvivioNotaFiscalSimples:
                    PelvivioProcessaDocumentoPendente svcPelvivioProcessaDocumentoPendente = new PelvivioProcessaDocumentoPendente(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivioProcessaDocumentoPendente.logDebug;
                    bLogServicoError = svcPelvivioProcessaDocumentoPendente.logError;
                    bLogServicoWarning = svcPelvivioProcessaDocumentoPendente.logWarning;
                    bLogServicoSQL = svcPelvivioProcessaDocumentoPendente.logSQL;
                    break;
                case enuCodigoServico.Pelvivio_XMLDISTRIBUICAOService:
                    Pelvivio_XMLDISTRIBUICAOService svcPelvivioXMLDISTRIBUICAOService = new Pelvivio_XMLDISTRIBUICAOService(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivioXMLDISTRIBUICAOService.logDebug;
                    bLogServicoError = svcPelvivioXMLDISTRIBUICAOService.logError;
                    bLogServicoWarning = svcPelvivioXMLDISTRIBUICAOService.logWarning;
                    bLogServicoSQL = svcPelvivioXMLDISTRIBUICAOService.logSQL;
                    break;
                case enuCodigoServico.Pelvivio_Doc:
                    Pelvivio_Doc svcPelvivio_Doc = new Pelvivio_Doc(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivio_Doc.logDebug;
                    bLogServicoError = svcPelvivio_Doc.logError;
                    bLogServicoWarning = svcPelvivio_Doc.logWarning;
                    bLogServicoSQL = svcPelvivio_Doc.logSQL;
                    break;
                case enuCodigoServico.Pelvivio_E:
                    Pelvivio_E svcPelvivio_E = new Pelvivio_E(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivio_E.logDebug;
                    bLogServicoError = svcPelvivio_E.logError;
                    bLogServicoWarning = svcPelvivio_E.logWarning;
                    bLogServicoSQL = svcPelvivio_E.logSQL;
                    break;
                case enuCodigoServico.PelvivioProcessarNumeracao:
                    PelvivioProcessarNumeracao svcPelvivioProcessarNumeracao = new PelvivioProcessarNumeracao(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivioProcessarNumeracao.logDebug;
                    bLogServicoError = svcPelvivioProcessarNumeracao.logError;
                    bLogServicoWarning = svcPelvivioProcessarNumeracao.logWarning;
                    bLogServicoSQL = svcPelvivioProcessarNumeracao.logSQL;
                    break;
                case enuCodigoServico.PelvivioOmnilink_IAS:
                    PelvivioOmnilink_IAS svcPelvivioOmnilink_IAS = new PelvivioOmnilink_IAS(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivioOmnilink_IAS.logDebug;
                    bLogServicoError = svcPelvivioOmnilink_IAS.logError;
                    bLogServicoWarning = svcPelvivioOmnilink_IAS.logWarning;
                    bLogServicoSQL = svcPelvivioOmnilink_IAS.logSQL;
                    break;
                case enuCodigoServico.PelvivioImportaNotaFiscalSImples:
                    PelvivioImportaNotaFiscalSimples svcPelvivioImportaNotaFiscalSimples = new PelvivioImportaNotaFiscalSimples(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivioImportaNotaFiscalSimples.logDebug;
                    bLogServicoError = svcPelvivioImportaNotaFiscalSimples.logError;
                    bLogServicoWarning = svcPelvivioImportaNotaFiscalSimples.logWarning;
                    bLogServicoSQL = svcPelvivioImportaNotaFiscalSimples.logSQL;
                    break;
                case enuCodigoServico.PelvivioAuditoria:
                    PelvivioAuditoria svcPelvivioAuditoria = new PelvivioAuditoria(pEventoWindowsLog, pEventoWindowsFonte);
                    bLogServicoDebug = svcPelvivioAuditoria.logDebug;
                    bLogServicoError = svcPelvivioAuditoria.logError;
                    bLogServicoWarning = svcPelvivioAuditoria.logWarning;
                    bLogServicoSQL = svcPelvivioAuditoria.logSQL;
                    break;
            }

            // The name becomes "<name>_yyyyMMdd_HHmm.txt" once, at construction, so one instance
            // writes to a single file. An empty name stays empty.
            if (!String.IsNullOrEmpty(cNomeArquivo)) cNomeArquivo = cNomeArquivo + "_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".txt";
        }

        /// <summary>
        /// Overload without an access key; chaveacesso is stored as null.
        /// </summary>
        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, string pContexto, int? pTipoDocumento, int? pGrupo, int? pEmpresa, int? pFilial, int? pUnidade, int? pDiferenciadorNumero, int? pSerie, long? pNumeroSequencia, string pCnpjCpfCodigoEmissor, DateTime? pDtEmissao)
        {
            GravarLog(pTipoLog, pRotina, pMensagem, pContexto, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, pDiferenciadorNumero, pSerie, pNumeroSequencia, pCnpjCpfCodigoEmissor, pDtEmissao, null);
        }

        /// <summary>
        /// The file line is written whenever file logging is on, before and regardless of the
        /// per-type flags. The table row is written only when the flag for this log type is on.
        /// </summary>
        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, string pContexto = null, int? pTipoDocumento = null, int? pGrupo = null, int? pEmpresa = null, int? pFilial = null, int? pUnidade = null, int? pDiferenciadorNumero = null, int? pSerie = null, long? pNumeroSequencia = null, string pCnpjCpfCodigoEmissor = null, DateTime? pDtEmissao = null, string pChaveAcesso = null)
        {
            if (bLogArquivo) Arquivo.GravarArquivo(cCaminhoLog, cNomeArquivo, "Data: " + DateTime.Now.ToString("dd/MM/yyyy - HH:mm:ss") + " - " + pMensagem);

            if ((pTipoLog == enuTipoLog.Debug && bLogServicoDebug)
                || (pTipoLog == enuTipoLog.Error && bLogServicoError)
                || (pTipoLog == enuTipoLog.SQL && bLogServicoSQL)
                || (pTipoLog == enuTipoLog.Warning && bLogServicoWarning))
            {
                string PC;

                try
                {
                    // A failed host name lookup must not stop the log write, so the computer
                    // column is left empty instead.
                    PC = System.Net.Dns.GetHostName();
                }
                catch (Exception)
                {
                    PC = "";
                }

                using (var spr = new logservicoRepositorio(true))
                {
                    var log = new logservico();
                    // The key comes from the "logservico" sequence in the "public" schema, not
                    // from the insert.
                    log.sequencia = spr.Sequence("logservico", "public");
                    log.codigoservico = (int)nCodigoServico;
                    log.datahora = System.DateTime.Now;
                    log.tipolog = (int)pTipoLog;
                    log.rotina = pRotina;
                    log.mensagem = pMensagem;

                    // Context falls back to the message, so the column is filled even when no
                    // context is given.
                    if (String.IsNullOrEmpty(pContexto)) log.contexto = pMensagem;
                    else log.contexto = pContexto;

                    log.tipodocumento = pTipoDocumento;
                    log.grupo = pGrupo;
                    log.empresa = pEmpresa;
                    log.filial = pFilial;
                    log.unidade = pUnidade;
                    log.diferenciadornumero = pDiferenciadorNumero;
                    log.serie = pSerie;
                    log.numerosequencia = pNumeroSequencia;
                    log.cnpjcpfcodigoemissor = pCnpjCpfCodigoEmissor;
                    log.dtemissao = pDtEmissao;
                    log.chaveacesso = pChaveAcesso;
                    log.computador = PC;

                    spr.Adicionar(log);
                    spr.SaveAll();
                }
            }
        }

        /// <summary>
        /// The forms its callers use with named arguments: the document number, the document's
        /// key, and a process code with the row's key.
        /// </summary>
        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, string pContexto, int? pTipoDocumento, long? numeroDocumento)
        {
            GravarLog(pTipoLog, pRotina, pMensagem, pContexto, pTipoDocumento, null, null, null, null, null, null, numeroDocumento);
        }

        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, int? tipodocumento, int? grupo, int? empresa, int? filial, int? unidade, int? diferenciadornumero, int? serie, long? numero)
        {
            GravarLog(pTipoLog, pRotina, pMensagem, null, tipodocumento, grupo, empresa, filial, unidade, diferenciadornumero, serie, numero);
        }

        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, int? iEnumProcesso, int? gGrupo, int? gEmpresa, long? gSequencia)
        {
            GravarLog(pTipoLog, pRotina, pMensagem, null, iEnumProcesso, gGrupo, gEmpresa, null, null, null, null, gSequencia);
        }

        /// <summary>
        /// Logs SQL text as type SQL. Any other text is dropped silently.
        /// </summary>
        public void GravaLog(string sql)
        {
            // This is an uppercase substring test, so keywords inside names or literals (for
            // example "SELECTED") also match. A null sql throws NullReferenceException.
            if (sql.ToUpper().IndexOf("SELECT", 0) >= 0 || sql.ToUpper().IndexOf("INSERT", 0) >= 0 || sql.ToUpper().IndexOf("DELETE", 0) >= 0 || sql.ToUpper().IndexOf("UPDATE", 0) >= 0)
            {
                // The routine column gets this object's ToString(), which is the type name unless
                // it is overridden.
                GravarLog(enuTipoLog.SQL, this.ToString(), sql, null, null, null, null, null, null, null, null, null, null, null);
            }
        }
    }
}
