/*
 * Takes provisional freight documents through the print flow: it checks them, gives them final
 * numbers, groups them into an electronic batch, sends the batch to a web service and registers
 * the insurance endorsement. ValidarProcessarDocumento picks the pending documents and calls
 * ImprimirDocumento once for each. ImprimirDocumento first gets a ConfiguracaoImpressao from
 * BuscarConfiguracaoImpressao and then passes those values to a chain of stored functions. The
 * number swap, the invoice lookups and the batch insert share one transaction, which is committed
 * before any web service call. Every failure ends up in the shared log, and the caught exceptions
 * also go to the Windows event log.
 */
using System;
using System.Linq;

namespace Repositorio.Services.ProcessamentoDocumento
{
    public class Processamento
    {
        /// <summary>
        /// Log name and source, used by ParametroSistema, by the log writer and by every direct
        /// Windows event write in this class.
        /// </summary>
        private static string EventoWindowsLog = "APDAService";
        private static string EventoWindowsFonte = "ServicoProcessamentoDocumento";
        
        /// <summary>
        /// Imprimir becomes the option "I" and any other value becomes "R"; that letter is what the
        /// stored functions receive.
        /// </summary>
        public enum enuAcao : int
        {
            Imprimir = 1,
            Reimprimir = 2
        }
        
        /// <summary>
        /// The stored functions receive these integer values as the document type code, through
        /// Convert.ToInt32.
        /// </summary>
        public enum enuTipoDocumento : int
        {
            Conhecimento = 6,
            NotaFiscalSaida = 12,
            Manifesto = 23
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this object already exists when
        /// the constructor reads its URL root.
        /// </summary>
        public Repositorio.Services.Maintenance.APDAService ParametroSistema = new Maintenance.APDAService(EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// Every stored-function wrapper and repository here gets GravaLog from this instance as
        /// its log callback. The failure branches write through GravarLog.
        /// </summary>
        private Repositorio.Services.Maintenance.LogIncluir log = new Maintenance.LogIncluir(Maintenance.Enums.enuCodigoServico.APDAService, EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// The root URL of the web services. Service paths are appended to it with no separator, so
        /// the root itself has to supply any trailing slash.
        /// </summary>
        private string cUrlWebService;

        public Processamento()
        {
            // The root is read once per instance, so a change to that parameter takes effect only
            // in new Processamento objects.
            cUrlWebService = ParametroSistema.EDIWS_RaizUrl;
        }

        /// <summary>
        /// Runs one print pass for each inclusion type in the system parameters. Each pass handles
        /// the documents with a number above 1000000, the matching tipoinclusao and semaforo equal
        /// to 1.
        /// </summary>
        public void ValidarProcessarDocumento()
        {
            Repositorio.DAL.Repositorios.conhecimentoRepositorio conhecimentoRep = new  
                DAL.Repositorios.conhecimentoRepositorio(log.GravaLog);

            // An inclusion type that appears twice in the parameter list is queried twice. A
            // document still pending after its first pass would then be handled again.
            foreach (int ParTipoInc in ParametroSistema.TipoInclusaoProcessar)
            {
                foreach (var conhe in conhecimentoRep.Get(x => x.numero > 1000000 && x.tipoinclusao == ParTipoInc && x.semaforo == 1))
                {                        
                    // Every pending document is sent as a first print. No CNPJ/CPF code and no
                    // issue date are given, and the user code is 1. ImprimirDocumento logs its own
                    // failures, so one bad document does not stop the loop.
                    ImprimirDocumento(enuAcao.Imprimir, enuTipoDocumento.Conhecimento, conhe.grupo, conhe.empresa, conhe.filial, conhe.unidade, conhe.diferenciadornumero, conhe.serie, conhe.numero, null, null, 0, 0, 1, null, null);
                }
            }
            // Disposed only after both loops have finished.
            conhecimentoRep.Dispose();
        }        

        /// <summary>
        /// Validates, numbers, batches, sends and endorses one document. A failed check, settings
        /// lookup or numbering is logged and stops the document, which stays provisional; the
        /// other stages log their own failure and the method continues, and the outer catch means
        /// the method never throws to its caller.
        /// </summary>
        public void ImprimirDocumento(enuAcao pAcao,
                                    enuTipoDocumento pTipodocumento,
                                    int pGrupo,
                                    int pEmpresa,
                                    int pFilial,
                                    int pUnidade,
                                    int pDiferenciadornumero,
                                    int pSerie,
                                    int pNumero,
                                    string pCnpjCpfCodigo,
                                    string pDtEmissao,
                                    int pNumeroInicialASerImpresso,
                                    int pNumeroFinalASerImpresso,
                                    int pCodigoUsuario,
                                    int? pNumeroAserUtilizado,
                                    int? pSituacaoEspecifica)
        {
            // Filled by BuscarConfiguracaoImpressao. From then on its series, number
            // discriminator, code and range take the place of the caller's values.
            ConfiguracaoImpressao configImpressao;

            // Sent quoted, as 'I' or 'R', to fnc_verifica_dados_imprimir.
            string cOpcao = pAcao == enuAcao.Imprimir ? "I" : "R";
            string cMensagemErro = "";

            Repositorio.Services.WS.Drateviovirtual2.DrateVioVirtual2 WS_DrateVioVirtual2 = new Repositorio.Services.WS.Drateviovirtual2.DrateVioVirtual2();
            WS_DrateVioVirtual2.Url = cUrlWebService + "DrateVio/EDIWS/DrateVioVirtual2.asmx";

            // A reprint only writes a warning here and then goes through the same steps as a
            // print.
            if (pAcao == enuAcao.Reimprimir)
            {
                cMensagemErro = "Opção Reimprimir não homologada.";
                log.GravarLog(Maintenance.Enums.enuTipoLog.Warning, ToString() + ".ImprimirDocumento", cMensagemErro);
            }

            // An unsupported document type is also only warned about. The settings lookup below
            // always uses Conhecimento, while the stored functions get pTipodocumento.
            if (pTipodocumento != enuTipoDocumento.Conhecimento)
            {
                cMensagemErro = string.Format("Tipo de documento {0} não homologado.", pTipodocumento.ToString());
                log.GravarLog(Maintenance.Enums.enuTipoLog.Warning, ToString() + ".ImprimirDocumento", cMensagemErro);
            }

            try
            {
                var fnc_verifica_dados_imprimir = new DAL.Funcoes.fnc_verifica_dados_imprimirFuncao(log.GravaLog);
                var fnc_conhecimento_busca_numero = new DAL.Funcoes.fnc_conhecimento_busca_numeroFuncao(log.GravaLog);
                var fnc_busca_faturas_documentos = new DAL.Funcoes.fnc_busca_faturas_documentosFuncao(log.GravaLog);
                var fnc_cte_documentoeletronicolote_insert = new DAL.Funcoes.fnc_cte_documentoeletronicolote_insertFuncao(log.GravaLog);
                var fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao = new DAL.Funcoes.fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao(log.GravaLog);

                // Company settings, keyed by (grupo, empresa), and the branch, keyed by (grupo,
                // empresa, filial). They are read only in the electronic branch, for the access
                // key and the UF. A null result there causes an exception, which the outer catch
                // handles.
                var empconfRep = new DAL.Repositorios.empresa_configuracaoRepositorio(log.GravaLog);
                var empconf = empconfRep.Find(new object[] { pGrupo, pEmpresa });
                
                var fili = new DAL.Repositorios.filialRepositorio(log.GravaLog).Find(new object[] { pGrupo, pEmpresa, pFilial });

                configImpressao = BuscarConfiguracaoImpressao(enuTipoDocumento.Conhecimento,
                    pGrupo,
                    pEmpresa,
                    pFilial,
                    pUnidade,
                    pDiferenciadornumero,
                    pSerie,
                    pNumero,
                    pCnpjCpfCodigo,
                    pDtEmissao,
                    pAcao,
                    pCodigoUsuario);

                // Without its settings the document is not numbered; it stays provisional for a
                // later run.
                if (!string.IsNullOrEmpty(configImpressao.Mensagem))
                {
                    cMensagemErro = configImpressao.Mensagem;
                    log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".ImprimirDocumento", cMensagemErro);
                    return;
                }
                
                
                // Each argument is passed as SQL literal text. An empty string becomes NULL, other
                // strings are quoted with any single quotes doubled, and numbers are converted
                // with ToString. The start and end both equal pNumero by now, so only one document
                // is checked.
                var verificadados = fnc_verifica_dados_imprimir.ExecuteProc("fnc_verifica_dados_imprimir",
                        System.Convert.ToInt32(pTipodocumento).ToString(),
                        pGrupo.ToString(),
                        pEmpresa.ToString(),
                        pFilial.ToString(),
                        pUnidade.ToString(),
                        configImpressao.DiferenciadorNumeroaserUtilizado.ToString(),
                        configImpressao.SerieaserUtilizada.ToString(),
                        pNumero.ToString(),
                        string.IsNullOrEmpty(configImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configImpressao.CnpjCpfCodigoaserUtilizado.Replace("'", "''") + "'",
                        string.IsNullOrEmpty(pDtEmissao) ? "NULL" : "'" + pDtEmissao.Replace("'", "''") + "'",
                        pCodigoUsuario.ToString(),
                        configImpressao.NumeroInicialASerImpresso.ToString(),
                        configImpressao.NumerofinalaSerImpresso.ToString(),
                        "'" + cOpcao + "'",
                        configImpressao.NumeroControleFormulario == null ? "NULL" : configImpressao.NumeroControleFormulario.ToString(),
                        configImpressao.NumeroInicial.ToString(),
                        configImpressao.FiltrarPorSituacao == null ? "NULL" : configImpressao.FiltrarPorSituacao.ToString()).FirstOrDefault();

                // If the function returns no row, FirstOrDefault gives null and this member access
                // throws. The outer catch then logs it.
                if (!string.IsNullOrEmpty(verificadados.mensagem))
                {
                    cMensagemErro = verificadados.mensagem;
                    log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".ImprimirDocumento", cMensagemErro);
                    return;
                }

                try
                {
                    // Gives the final number for the series and discriminator from the settings,
                    // within the single-number range chosen by the settings lookup.
                    fnc_conhecimento_busca_numero.ExecuteProc("fnc_conhecimento_busca_numero",
                           pGrupo.ToString(),
                           pEmpresa.ToString(),
                           pFilial.ToString(),
                           pUnidade.ToString(),
                           configImpressao.DiferenciadorNumeroaserUtilizado.ToString(),
                           configImpressao.SerieaserUtilizada.ToString(),
                           pCodigoUsuario.ToString(),
                           configImpressao.NumeroInicial.ToString(),
                           configImpressao.NumeroInicialASerImpresso.ToString(),
                           configImpressao.NumerofinalaSerImpresso.ToString());
                }
                catch (Exception ex)
                {
                     // An exception here is only logged; execution still goes on to the number
                     // swap.
                     string Messagem = ex.Message == null ? "" : ex.Message.ToString();
                     cMensagemErro = String.Format("{0}", Messagem);

                     log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".ImprimirDocumento", cMensagemErro);                    
                }

                // The invoice lookups and the batch insert below are run through this wrapper as
                // well. That is what puts them in the transaction opened by Begin.
                var fnc_troca_numeros_documentos_na_impressao = new DAL.Funcoes.fnc_troca_numeros_documentos_na_impressaoFuncao(log.GravaLog);

                // Stays an empty object when emission is not electronic. Its numerolote is read
                // only in the electronic branches.
                var retornoLote = new Repositorio.Entidades.fnc_cte_documentoeletronicolote_insert();

                try
                {
                    // The transaction covers only the swap, the invoice lookups and the batch
                    // insert. Numbering above and the web service calls below are outside it.
                    fnc_troca_numeros_documentos_na_impressao.Begin();

                    // Returns the range of final numbers given to the provisional documents. It is
                    // limited by the same start and end as the settings and is filtered by
                    // document, code and issue date.
                    var numeros = fnc_troca_numeros_documentos_na_impressao.ExecuteProc<Repositorio.Entidades.fnc_troca_numeros_documentos_na_impressao>("fnc_troca_numeros_documentos_na_impressao",
                           System.Convert.ToInt32(pTipodocumento).ToString(),
                           pGrupo.ToString(),
                           pEmpresa.ToString(),
                           pFilial.ToString(),
                           pUnidade.ToString(),
                           configImpressao.DiferenciadorNumeroaserUtilizado.ToString(),
                           configImpressao.SerieaserUtilizada.ToString(),
                           pNumero.ToString(),
                           string.IsNullOrEmpty(configImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configImpressao.CnpjCpfCodigoaserUtilizado.Replace("'", "''") + "'",
                           string.IsNullOrEmpty(pDtEmissao) ? "NULL" : "'" + pDtEmissao.Replace("'", "''") + "'",
                           configImpressao.NumeroInicialASerImpresso.ToString(),
                           configImpressao.NumerofinalaSerImpresso.ToString(),
                           pCodigoUsuario.ToString(),
                           configImpressao.NumeroInicial.ToString(),
                           configImpressao.FiltrarPorSituacao == null ? "NULL" : configImpressao.FiltrarPorSituacao.ToString()
                        ).FirstOrDefault();

                    // A zero start or end number means the swap produced no range. This is logged
                    // with the caller's original keys, and the swap is rolled back.
                    if (numeros.numeroinicialaserretornado == 0 || numeros.numerofinalaserretornado == 0)
                    {
                        cMensagemErro = string.Format("Não foi possível imprimir o documento, (TipoDocumento, Grupo, Empresa, Filial, Unidade, DiferenciadorNumero, Serie, Numero) = ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}).",
                            (int)pTipodocumento,
                            pGrupo,
                            pEmpresa,
                            pFilial,
                            pUnidade,
                            pDiferenciadornumero,
                            pSerie,
                            pNumero
                            );
                        log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".ImprimirDocumento", cMensagemErro);
                        fnc_troca_numeros_documentos_na_impressao.Rollback();
                        return;
                    }

                    // One invoice lookup per returned number, inclusive, and the results are not
                    // read. For example, a range of 5000 to 5002 gives three calls, with vIndice
                    // 5000, 5001 and 5002. If the start is above the end, no call is made.
                    for (int vIndice = numeros.numeroinicialaserretornado; vIndice <= numeros.numerofinalaserretornado; vIndice++)
                    {
                        fnc_troca_numeros_documentos_na_impressao.ExecuteProc<Repositorio.Entidades.fnc_busca_faturas_documentos>("fnc_busca_faturas_documentos",
                            pGrupo.ToString(),
                            pEmpresa.ToString(),
                            pFilial.ToString(),
                            pUnidade.ToString(),
                            configImpressao.DiferenciadorNumeroaserUtilizado.ToString(),
                            configImpressao.SerieaserUtilizada.ToString(),
                            vIndice.ToString(),
                            System.Convert.ToInt32(pTipodocumento).ToString(),
                            string.IsNullOrEmpty(configImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configImpressao.CnpjCpfCodigoaserUtilizado.Replace("'", "''") + "'",
                            string.IsNullOrEmpty(pDtEmissao) ? "NULL" : "'" + pDtEmissao.Replace("'", "''") + "'"
                            );
                    }

                    // A batch is created only when the unit parameters ask for electronic
                    // emission. Its size and contingency values come from the settings, and
                    // "numerolote" names the column that is returned.
                    if (configImpressao.EmissaoEletronica != (int)Maintenance.Enums.enuEmitirDocumentoEletronico.Nao)
                    {
                        retornoLote = fnc_troca_numeros_documentos_na_impressao.ExecuteProcRetorno<Repositorio.Entidades.fnc_cte_documentoeletronicolote_insert>("fnc_cte_documentoeletronicolote_insert", "numerolote",
                                                                            pGrupo.ToString(),
                                                                            pEmpresa.ToString(),
                                                                            pFilial.ToString(),
                                                                            pUnidade.ToString(),
                                                                            System.Convert.ToInt32(pTipodocumento).ToString(),
                                                                            pCodigoUsuario.ToString(),
                                                                            configImpressao.QuantidadeDocumentosLote.ToString(),
                                                                            configImpressao.Contingencia.ToString(),
                                                                            configImpressao.ModalidadeContingencia.ToString(),
                                                                            "Null",
                                                                            "Null"
                                                         ).FirstOrDefault();

                    }

                    // Committing before the send means the numbers and the batch are saved even if
                    // the web service calls below fail.
                    fnc_troca_numeros_documentos_na_impressao.Commit();
                }
                catch (Exception ex)
                {
                    // A rollback undoes the number swap, the invoice lookups and the batch insert
                    // together, and nothing is sent.
                    fnc_troca_numeros_documentos_na_impressao.Rollback();

                    // Message, inner exception and stack trace are each replaced by an empty
                    // string when null, so the formatted text never contains nulls.
                    string Message = ex.Message == null ? "" : ex.Message.ToString();
                    string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();


                    // The same text goes to the Windows event log and to the shared log.
                    Util.EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, InnerException, StackTrace), System.Diagnostics.EventLogEntryType.Error);

                    cMensagemErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}",  Message, InnerException, StackTrace);

                    log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".ImprimirDocumento", cMensagemErro);
                    return;
                }

                // Sending and endorsement run only for electronic emission. Each step has its own
                // repository, which is disposed in a finally, while the exception itself still
                // reaches the outer catch.
                if (configImpressao.EmissaoEletronica != (int)Maintenance.Enums.enuEmitirDocumentoEletronico.Nao)
                {
                    // Sends the batch just committed. It is identified by the company's access
                    // key, the group, the company, the branch's UF, the document type and the
                    // batch number.
                    WS_DrateVioVirtual2.EnviarLoteDocumentoEletronicoLote(empconf.chaveacessowebservicedocumentoeletronico, pGrupo, pEmpresa, fili.uf,
                        (int)pTipodocumento, retornoLote.numerolote);
                
                    var documentoeletronicoloteRep = new DAL.Repositorios.documentoeletronicoloteRepositorio(log.GravaLog);

                    try
                    {
                        // Reads the batch back by the same keys that were used for the send, to
                        // see the state the service recorded.
                        var documentoeletronicolote = documentoeletronicoloteRep.Get(x => x.tipodocumento == (int)pTipodocumento &&
                                                                                            x.grupo == pGrupo &&
                                                                                            x.empresa == pEmpresa &&
                                                                                            x.uf == fili.uf &&
                                                                                            x.numerolote == retornoLote.numerolote).FirstOrDefault();

                        if (documentoeletronicolote != null)
                        {
                            // Only a batch with status Enviado has its receipt number used to ask
                            // for the reception result. In any other state nothing more is
                            // requested in this call.
                            if (documentoeletronicolote.situacao == (int)Maintenance.Enums.enuSituacaoDocumentoLote.Enviado && documentoeletronicolote.situacao != null)
                            {
                                WS_DrateVioVirtual2.RetornoRecepcaoDocumentoEletronicoLote(empconf.chaveacessowebservicedocumentoeletronico, (int)pTipodocumento, pGrupo, pEmpresa, pFilial, pUnidade, (long)documentoeletronicolote.numeroreciboentrega);
                            }
                        }
                    }
                    finally
                    {
                        if (documentoeletronicoloteRep != null)
                            documentoeletronicoloteRep.Dispose();
                    }
                
                    var averbacaoseguroRepositorio = new DAL.Repositorios.averbacaoseguroRepositorio(log.GravaLog);

                    try
                    {
                        // The endorsement is looked up with the caller's original keys
                        // (pDiferenciadornumero, pSerie, pNumero), not the settings values, and
                        // only the row with evento 1 is used.
                        var averbSeguro = averbacaoseguroRepositorio.Get(x => x.tipodocumento == (int)pTipodocumento &&
                                                    x.grupo == pGrupo &&
                                                    x.empresa == pEmpresa &&
                                                    x.filialdocumento == pFilial &&
                                                    x.unidadedocumento == pUnidade &&
                                                    x.diferenciadornumerodocumento == pDiferenciadornumero &&
                                                    x.seriedocumento == pSerie &&
                                                    x.numerodocumento == pNumero &&
                                                    x.evento == 1).FirstOrDefault();

                        if (averbSeguro != null)
                        {
                            Averbacao.Averbacao averbacao = new Averbacao.Averbacao();
                            // Endorses through the Averbacao service under the same URL root,
                            // identifying the row by group, company and sequence.
                            var respostaAverbacaoDocumento = averbacao.AverbarDocumento(cUrlWebService + "DrateVio/EDIWS/Averbacao.asmx", empconf.chaveacessowebservicedocumentoeletronico, averbSeguro.grupo, averbSeguro.empresa, averbSeguro.sequencia);
                            // The response decides whether anything is logged, and with which
                            // type, routine and message.
                            if (respostaAverbacaoDocumento.gravarlog == true)
                                log.GravarLog(respostaAverbacaoDocumento.tipolog, respostaAverbacaoDocumento.rotina, respostaAverbacaoDocumento.mensagem);
                        }
                        else
                        {
                            // An electronic document without an endorsement row is logged as an
                            // error. The method still goes on to the disposals.
                            cMensagemErro = string.Format("Averbação de seguro não encontrada para o documento, Grupo: {0}, Empresa: {1}, Filial: {2}, Unidade: {3}, DiferenciadorNumero: {4}, Serie: {5}, Numero: {6}.",
                                pGrupo, pEmpresa, pFilial, pUnidade, pDiferenciadornumero, pSerie, pNumero);
                            log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".ImprimirDocumento", cMensagemErro);
                        }
                    }
                    finally
                    {
                        if (averbacaoseguroRepositorio != null)
                            averbacaoseguroRepositorio.Dispose();
                    }
                }
                
                // These are disposed only on the normal path. An early return or an exception that
                // reaches the outer catch skips these calls.
                if (fnc_verifica_dados_imprimir != null) fnc_verifica_dados_imprimir.Dispose();
                if (fnc_conhecimento_busca_numero != null) fnc_conhecimento_busca_numero.Dispose();
                if (fnc_troca_numeros_documentos_na_impressao != null) fnc_troca_numeros_documentos_na_impressao.Dispose();
                if (fnc_busca_faturas_documentos != null) fnc_busca_faturas_documentos.Dispose();
            }
            catch (Exception ex)
            {
                // Catches everything not handled above, such as lookup failures, null results and
                // web service exceptions, and writes it to both logs without rethrowing.
                string Message = ex.Message == null ? "" : ex.Message.ToString();
                string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                
                Util.EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, InnerException, StackTrace), System.Diagnostics.EventLogEntryType.Error);

                cMensagemErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}",  Message, InnerException, StackTrace);

                log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".ImprimirDocumento", cMensagemErro);
            }
        }
        
        #region ConfiguracaoImpressao
        /// <summary>
        /// Result of BuscarConfiguracaoImpressao. A non-empty Mensagem means the lookup failed and
        /// the other values are not to be used. Nullable members are sent as NULL, or as their
        /// value.
        /// </summary>
        public class ConfiguracaoImpressao
        {
            public string Mensagem { get; set; }
            public int? DiferenciadorNumeroaserUtilizado { get; set; }
            public int? SerieaserUtilizada { get; set; }
            public string CnpjCpfCodigoaserUtilizado { get; set; }
            public int NumeroInicialASerImpresso { get; set; }
            public int NumerofinalaSerImpresso { get; set; }
            public int? NumeroControleFormulario { get; set; }
            public int NumeroInicial { get; set; }
            public int? FiltrarPorSituacao { get; set; }
            public int QuantidadeDocumentosLote { get; set; }
            public int Contingencia { get; set; }
            public int ModalidadeContingencia { get; set; }
            public int EmissaoEletronica { get; set; }
        }
        #endregion

        #region BuscarConfiguracaoImpressao
        /// <summary>
        /// Builds the print settings for one document from its unit parameters and from
        /// fnc_busca_dados_imprimir. Any failure, including an exception, is returned in Mensagem
        /// and is not thrown. On success the range is narrowed to the single document number.
        /// </summary>
        private ConfiguracaoImpressao BuscarConfiguracaoImpressao(enuTipoDocumento pTipodocumento,
                                    int pGrupo,
                                    int pEmpresa,
                                    int pFilial,
                                    int pUnidade,
                                    int pDiferenciadorNumero,
                                    int pSerie,
                                    int pNumero,
                                    string pCnpjCpfCodigo,
                                    string pDtEmissao,
                                    enuAcao pAcao,
                                    int pCodigoUsuario)
        {
            string cOpcao = pAcao == enuAcao.Imprimir ? "I" : "R";

            ConfiguracaoImpressao configImpressao = new ConfiguracaoImpressao();
            // Defaults, so that an early return still gives zeros and an empty code instead of
            // unset values.
            configImpressao.DiferenciadorNumeroaserUtilizado = 0;
            configImpressao.SerieaserUtilizada = 0;
            configImpressao.CnpjCpfCodigoaserUtilizado = "";
            configImpressao.NumeroInicialASerImpresso = 0;
            configImpressao.NumerofinalaSerImpresso = 0;
            configImpressao.NumeroControleFormulario = 0;
            configImpressao.NumeroInicial = 0;
            // Nothing in this method sets a value, so callers always send NULL for the situation
            // filter.
            configImpressao.FiltrarPorSituacao = null;
            configImpressao.EmissaoEletronica = 0;
            configImpressao.QuantidadeDocumentosLote = 0;
            configImpressao.Contingencia = 0;
            configImpressao.ModalidadeContingencia = 0;

            var unParRep = new DAL.Repositorios.unidade_parametroRepositorio(log.GravaLog);
            var fnc_busca_dados_imprimir = new DAL.Funcoes.fnc_busca_dados_imprimirFuncao(log.GravaLog);

            try
            {
                // Key order is grupo, empresa, filial, unidade, document type; a unit without
                // parameters for the type stops the lookup.
                var unPar = unParRep.Find(new object[] { pGrupo, pEmpresa, pFilial, pUnidade, (int)pTipodocumento });
                if (unPar == null)
                {
                    configImpressao.Mensagem = string.Format("Tipo de Documento {0} não possui parâmetros da unidade.", pTipodocumento.ToString());
                    return configImpressao;
                }

                configImpressao.EmissaoEletronica = unPar.emitirdocumentoeletronico;
                configImpressao.Contingencia = unPar.contingenciadocumentoeletronico;
                // With no contingency mode set, SVC_SP is used.
                configImpressao.ModalidadeContingencia = unPar.modalidadecontingencia ?? (int)Maintenance.Enums.enuModalidadeContingencia.SVC_SP;

                // Batch size follows the contingency flag, using the contingency or the normal
                // count, and defaults to 1 when that count is null.
                if (configImpressao.Contingencia == (int)Maintenance.Enums.enuIndicadorContingencia.Contingencia)
                    configImpressao.QuantidadeDocumentosLote = unPar.quantidadedocumentosloteemissaocontingencia ?? 1;
                else
                    configImpressao.QuantidadeDocumentosLote = unPar.quantidadedocumentosloteemissaonormal ?? 1;


                // When the unit uses a separate series, its default series replaces the caller's.
                // For example, with seriepadrao 2 and pSerie 1, series 2 is used from here on.
                if (unPar.utilizarseriedistinta == (int)Maintenance.Enums.enuUtilizarSerieDistinta.Sim)
                    configImpressao.SerieaserUtilizada = (int)unPar.seriepadrao;
                else
                    configImpressao.SerieaserUtilizada = pSerie;

                // Gets the discriminator, code and printable range for the document, using the
                // caller's discriminator and the chosen series. The twelfth argument is always
                // NULL.
                var buscadados = fnc_busca_dados_imprimir.ExecuteProc("fnc_busca_dados_imprimir",
                        System.Convert.ToInt32(pTipodocumento).ToString(),
                        pGrupo.ToString(),
                        pEmpresa.ToString(),
                        pFilial.ToString(),
                        pUnidade.ToString(),
                        pDiferenciadorNumero.ToString(),
                        configImpressao.SerieaserUtilizada.ToString(),
                        pNumero.ToString(),
                        string.IsNullOrEmpty(pCnpjCpfCodigo) ? "NULL" : "'" + pCnpjCpfCodigo.Replace("'", "''") + "'",
                        string.IsNullOrEmpty(pDtEmissao) ? "NULL" : "'" + pDtEmissao.Replace("'", "''") + "'",
                        "'" + cOpcao.ToString() + "'",
                        "NULL",
                        pCodigoUsuario.ToString()
                        ).FirstOrDefault();

                // If no row is returned, this access throws and the catch turns the exception into
                // Mensagem.
                if (!string.IsNullOrEmpty(buscadados.mensagem))
                {
                    configImpressao.Mensagem = buscadados.mensagem;
                    return configImpressao;
                }

                // A first print takes the unit's default discriminator and the branch code from
                // the function. A reprint keeps the caller's values.
                if (cOpcao == "I")
                {
                    configImpressao.DiferenciadorNumeroaserUtilizado = buscadados.diferenciadornumeropadrao_unidade_parametro;
                    configImpressao.CnpjCpfCodigoaserUtilizado = buscadados.cnpjcpfcodigoempresafilial;
                }
                else
                {
                    configImpressao.DiferenciadorNumeroaserUtilizado = pDiferenciadorNumero;
                    configImpressao.CnpjCpfCodigoaserUtilizado = pCnpjCpfCodigo;
                }

                // A null bound becomes 0. For example, a null start with an end of 1000 allows
                // numbers 0 to 1000.
                configImpressao.NumeroInicialASerImpresso = (int)(buscadados.numeroInicialaserimpresso_tela == null ? 0 : buscadados.numeroInicialaserimpresso_tela);
                configImpressao.NumerofinalaSerImpresso = (int)(buscadados.numerofinalaserimpresso_tela == null ? 0 : buscadados.numerofinalaserimpresso_tela);
                configImpressao.NumeroInicial = (int)(buscadados.numeroinicial_tela);
                configImpressao.NumeroControleFormulario = buscadados.numerocontroleformulario_tela;

                // Inclusive range check. For example, pNumero 1000500 passes when the range is
                // 1000001 to 1001000, and fails when the end is 0.
                if (pNumero < configImpressao.NumeroInicialASerImpresso ||
                    pNumero > configImpressao.NumerofinalaSerImpresso)
                {
                    configImpressao.Mensagem = "Documento não está disponível para impressão.";
                    return configImpressao;
                }

                // From here on the printable range is only pNumero, so numbering, the swap and the
                // invoice lookups each cover one document.
                configImpressao.NumeroInicialASerImpresso = pNumero;
                configImpressao.NumerofinalaSerImpresso = pNumero;

            }
            catch (Exception ex)
            {
                // The full exception text becomes Mensagem, so ImprimirDocumento logs it and
                // stops.
                string Message = ex.Message == null ? "" : ex.Message.ToString();
                string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                Util.EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, InnerException, StackTrace), System.Diagnostics.EventLogEntryType.Error);

                configImpressao.Mensagem = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, InnerException, StackTrace);

            }
            finally
            {
                // Disposal runs in finally, so it also runs on an early return or an exception.
                if (unParRep != null) unParRep.Dispose();
                if (fnc_busca_dados_imprimir != null) fnc_busca_dados_imprimir.Dispose();
            }

            // Reached after success and after the catch, when Mensagem is non-empty. The early
            // returns leave through the try.
            return configImpressao;
        }
        #endregion
    }
}
