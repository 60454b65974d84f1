/*
 * Writes service log entries for one service code. The constructor builds the service object named
 * by the code and copies its log switches into fields, and for two codes also its log file name
 * and folder; these then stay fixed for the instance's life. Every GravarLog overload funnels into
 * the fifteen-parameter form. That form appends the message to a text file when file logging is on
 * and, when the entry's type is switched on, inserts one logservico row through its own
 * repository. GravaLog hands SQL text to the same path as an SQL entry.
 */
using System;
using Repositorio.Entidades;
using Repositorio.DAL.Repositorios;
using Repositorio.Util;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// Deriving from Enums lets the nested enums be named without the Enums prefix here and through
    /// LogIncluir in callers.
    /// </summary>
    public class LogIncluir : Enums
    {
        /// <summary>
        /// File logging plus the four database switches. A code the switch below does not handle
        /// leaves all five false, so that instance writes nothing at all.
        /// </summary>
        bool bLogArquivo;
        bool bLogServicoDebug;
        bool bLogServicoError;
        bool bLogServicoWarning;
        bool bLogServicoSQL;
        /// <summary>
        /// Set only for MDService and CleanService; for the other codes both stay null and
        /// bLogArquivo stays false.
        /// </summary>
        string cNomeArquivo;
        string cCaminhoLog;
        enuCodigoServico nCodigoServico;

        /// <summary>
        /// pEventoWindowsLog and pEventoWindowsFonte are only passed on to the chosen service's
        /// constructor, so building a LogIncluir also runs that constructor.
        /// </summary>
        public LogIncluir(enuCodigoServico pCodigoServico, string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            nCodigoServico = pCodigoServico;

            switch (nCodigoServico)
            {
                // MDService and CleanService are the only cases that copy file logging settings;
                // every other case copies just the debug, error, warning and SQL switches.
                case enuCodigoServico.MDService:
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
                // PelvivioNotaFiscalSimples reads its switches from a
                // PelvivioProcessaDocumentoPendente instance.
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

            // The name gets the construction time appended as year, month and day, an underscore,
            // hour and minute, then .txt. So one instance keeps writing one file, while instances
            // built in different minutes write different files. A null or empty name is left as it
            // is.
            if (!String.IsNullOrEmpty(cNomeArquivo)) cNomeArquivo = cNomeArquivo + "_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".txt";
        }

        /// <summary>
        /// A call with exactly these fourteen arguments binds here rather than to the
        /// optional-parameter form, since C# prefers the candidate that needs no default values; it
        /// forwards with no access key.
        /// </summary>
        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, string pContexto, int? pTipoDocumento, int? pGrupo, int? pEmpresa, int? pFilial, int? pUnidade, int? pDiferenciadorNumero, int? pSerie, long? pNumeroSequencia, string pCnpjCpfCodigoEmissor, DateTime? pDtEmissao)
        {
            GravarLog(pTipoLog, pRotina, pMensagem, pContexto, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, pDiferenciadorNumero, pSerie, pNumeroSequencia, pCnpjCpfCodigoEmissor, pDtEmissao, null);
        }

        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, string pContexto = null, int? pTipoDocumento = null, int? pGrupo = null, int? pEmpresa = null, int? pFilial = null, int? pUnidade = null, int? pDiferenciadorNumero = null, int? pSerie = null, long? pNumeroSequencia = null, string pCnpjCpfCodigoEmissor = null, DateTime? pDtEmissao = null, string pChaveAcesso = null)
        {
            // The file line is written on every call, whatever the log type and before the type
            // check. It holds only the timestamp and the message, not the routine or the context.
            if (bLogArquivo) Arquivo.GravarArquivo(cCaminhoLog, cNomeArquivo, "Data: " + DateTime.Now.ToString("dd/MM/yyyy - HH:mm:ss") + " - " + pMensagem);

            // Informacao matches none of these four tests, so such entries can reach the file but
            // never the table.
            if ((pTipoLog == enuTipoLog.Debug && bLogServicoDebug)
                || (pTipoLog == enuTipoLog.Error && bLogServicoError)
                || (pTipoLog == enuTipoLog.SQL && bLogServicoSQL)
                || (pTipoLog == enuTipoLog.Warning && bLogServicoWarning))
            {
                string PC;

                // A failure to read the host name does not stop the entry; the row is stored with
                // an empty computer name.
                try
                {
                    PC = System.Net.Dns.GetHostName();
                }
                catch (Exception)
                {
                    PC = "";
                }

                // A repository is opened per entry and disposed when the block ends, so each
                // stored entry costs its own save.
                using (var spr = new logservicoRepositorio(true))
                {
                    var log = new logservico();
                    // The key is taken from the logservico sequence in the public schema before
                    // the row is added.
                    log.sequencia = spr.Sequence("logservico", "public");
                    log.codigoservico = (int)nCodigoServico;
                    log.datahora = System.DateTime.Now;
                    log.tipolog = (int)pTipoLog;
                    log.rotina = pRotina;
                    log.mensagem = pMensagem;

                    // With a null or empty context the message is stored twice, once as the
                    // message and once as the context.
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

                    // Adicionar only stages the row and SaveAll writes it; nothing here catches an
                    // exception from either, so it reaches the caller of GravarLog.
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
            // The document number lands in numerosequencia, while group, company, branch, unit,
            // differentiator and series stay null.
            GravarLog(pTipoLog, pRotina, pMensagem, pContexto, pTipoDocumento, null, null, null, null, null, null, numeroDocumento);
        }

        /// <summary>
        /// No context is passed, so the stored context becomes the message.
        /// </summary>
        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, int? tipodocumento, int? grupo, int? empresa, int? filial, int? unidade, int? diferenciadornumero, int? serie, long? numero)
        {
            GravarLog(pTipoLog, pRotina, pMensagem, null, tipodocumento, grupo, empresa, filial, unidade, diferenciadornumero, serie, numero);
        }

        /// <summary>
        /// The process code is stored in the tipodocumento column and the row's key in grupo,
        /// empresa and numerosequencia. For example, ReprocessarAverbacaoAutomaticamente is stored
        /// as tipodocumento 1.
        /// </summary>
        public void GravarLog(enuTipoLog pTipoLog, string pRotina, string pMensagem, int? iEnumProcesso, int? gGrupo, int? gEmpresa, long? gSequencia)
        {
            GravarLog(pTipoLog, pRotina, pMensagem, null, iEnumProcesso, gGrupo, gEmpresa, null, null, null, null, gSequencia);
        }

        /// <summary>
        /// sql must not be null, since ToUpper is called on it. The test is a plain substring
        /// search, so text holding one of the four words anywhere, even inside a longer word, is
        /// passed on. The recorded routine is this.ToString(), which for LogIncluir itself is its
        /// full type name. The row is stored only when the SQL switch is on.
        /// </summary>
        public void GravaLog(string sql)
        {
            if (sql.ToUpper().IndexOf("SELECT", 0) >= 0 || sql.ToUpper().IndexOf("INSERT", 0) >= 0 || sql.ToUpper().IndexOf("DELETE", 0) >= 0 || sql.ToUpper().IndexOf("UPDATE", 0) >= 0)
            {
                GravarLog(enuTipoLog.SQL, this.ToString(), sql, null, null, null, null, null, null, null, null, null, null, null);
            }
        }
    }
}
