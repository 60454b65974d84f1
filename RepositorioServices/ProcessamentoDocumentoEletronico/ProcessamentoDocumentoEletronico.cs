/*
 * Drives CTe, NFe and MDFe document batches and electronic freight payment contracts through a
 * remote web service, whose root address comes from the system parameters. For each document type,
 * a run first sends every pending batch included within a configurable number of past days. It
 * then re-reads the batches marked as sent and asks the service for their processing result,
 * authenticating with the company's access key. Freight payment contracts are sent one by one, and
 * their replies are only logged. Every remote call is preceded by a fixed pause, and failures go
 * to both the Windows event log and the application log.
 */
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using static Repositorio.Services.Maintenance.Enums;
using Repositorio.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Repositorio.Services.ProcessamentoDocumentoEletronico
{
	/// <summary>
	/// Each public Executar method is independent of the others and can be called in any order on
	/// one instance. They share only the normalised root URL, the parameter object and the log
	/// writer.
	/// </summary>
	public class ProcessamentoDocumentoEletronico
    {
        #region Variáveis globais

        /// <summary>
        /// The event log name and source are static, so they exist before the instance field
        /// initializers below pass them to the parameter object and to the log writer.
        /// </summary>
        private static string EventoWindowsLog = "Pelvivio_E";
        private static string EventoWindowsFonte = "ServicoProcessarDocumentoEletronico";

        /// <summary>
        /// After the constructor, the web service root always ends in '/', so the relative service
        /// paths appended in this class join it without a missing separator.
        /// </summary>
        private string cUrlWebService;

        /// <summary>
        /// The field initializer creates this object before the constructor body runs, so the
        /// constructor can already read EDIWS_RaizUrl from it.
        /// </summary>
        public Maintenance.Pelvivio_E ParametroSistema = new Maintenance.Pelvivio_E(EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// This is the shared application log writer; its GravaLog member is also handed to every
        /// repository created in this class.
        /// </summary>
        private Maintenance.LogIncluir log = new Maintenance.LogIncluir(Maintenance.Enums.enuCodigoServico.Pelvivio_E, EventoWindowsLog, EventoWindowsFonte);

        #endregion Variáveis globais
        #region Public

        public ProcessamentoDocumentoEletronico()
        {
            // The root URL must be non-null and non-empty: Length or Substring would otherwise
            // throw, and the instance would never be created.
            cUrlWebService = ParametroSistema.EDIWS_RaizUrl;

            // A root ending in 'app' becomes 'app/', while one already ending in 'app/' is left
            // unchanged, so it never turns into 'app//'.
            if (cUrlWebService.Substring(cUrlWebService.Length - 1, 1) != "/")
            {
                cUrlWebService += "/";
            }
        }

        /// <summary>
        /// Runs the two-phase CTe cycle: all pending batches are sent first, then a fresh query
        /// picks up the batches in Enviado state and fetches their results. The second query runs
        /// only after every send, so its list reflects whatever state the sends left in the
        /// database.
        /// </summary>
        public void ExecutarProcedimentoCTe()
        {
            // One repository serves both queries and is disposed when the method ends, including
            // after an exception.
            using (documentoeletronicoloteRepositorio repLote = new documentoeletronicoloteRepositorio(log.GravaLog))
            {
                try
                {
                    // The cutoff keeps the current time of day. With DiaAnteriorProcessarDocumento
                    // = 3 and a run at 10:00, a batch included three days earlier at 09:59 is
                    // skipped and one at 10:00 is taken. A value of zero limits the run to batches
                    // included at or after this moment.
                    DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorProcessarDocumento);

                    List<documentoeletronicolote> listaLote = null;

                    // 1) Envio de Lote
                    if (ParametroSistema.processarSomenteTipoInclusaoEspecifica)
                    {
                        // With the specific-inclusion-type switch on, the repository method
                        // filters by TipoInclusaoCTe instead of accepting every inclusion type;
                        // the order of its result is left to that method.
                        listaLote = repLote.BuscarLoteTipoInclusao(null, (int)enuTipoDocumento.CTe, ParametroSistema.TipoInclusaoCTe, (int)enuSituacaoDocumentoLote.Pendente, dtInclusaoFiltro);
                    }
                    else
                    {
                        // Batches are ordered by grupo, empresa, filial and unidade, so the
                        // batches of one company are sent one after another.
                        listaLote = repLote.Get(x => x.situacao == (int)enuSituacaoDocumentoLote.Pendente && x.tipodocumento == (int)enuTipoDocumento.CTe && x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }

                    // processarLote catches its own web service errors, so one failing batch does
                    // not stop this loop. Its configuration lookup sits outside that try, though,
                    // so an exception there ends the whole run in the catch below.
                    foreach (documentoeletronicolote item in listaLote)
                    {
                        processarLote(item);
                    }

                    // 2) Processar retornos
                    if (ParametroSistema.processarSomenteTipoInclusaoEspecifica)
                    {
                        // Uses the same inclusion-type filter as the send phase, but selects the
                        // Enviado state.
                        listaLote = repLote.BuscarLoteTipoInclusao(null, (int)enuTipoDocumento.CTe, ParametroSistema.TipoInclusaoCTe, (int)enuSituacaoDocumentoLote.Enviado, dtInclusaoFiltro);
                    }
                    else
                    {
                        listaLote = repLote.Get(x => x.situacao == (int)enuSituacaoDocumentoLote.Enviado && x.tipodocumento == (int)enuTipoDocumento.CTe && x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }

                    // The configuration lookup is repeated for every batch, even when several
                    // batches belong to the same company.
                    foreach (documentoeletronicolote docEleLote in listaLote)
                    {
                        // 2.1) Buscar e processar retornos do envio dos lotes
                        empresa_configuracao empresaConfig = new empresa_configuracaoRepositorio(log.GravaLog).Find(docEleLote.grupo, docEleLote.empresa);
                        // A company without configuration cannot be authenticated against the
                        // service; continue skips only this batch, and the others still get their
                        // results checked.
                        if (empresaConfig == null)
                        {
                            string mensagem = string.Format("Grupo: {0}, Empresa: {1} não possui configuração definida.", docEleLote.grupo, docEleLote.empresa);
                            log.GravarLog(enuTipoLog.Warning, ToString() + ".ExecutarProcedimentoCTe", mensagem);
                            continue;
                        }
                        processarRetornoEnvioLote(docEleLote, empresaConfig);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception that reaches here ends both phases for this run, and batches
                    // not yet visited wait for the next call. The details are written to the
                    // Windows event log and to the application log under the method name.
                    string Message = ex.Message == null ? "" : ex.Message.ToString();
                    string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, "Message: " + Message + ";" + "\r\n " + "InnerException: " + InnerException + ";" + "\r\n " + "StackTrace: " + StackTrace + ";", EventLogEntryType.Error);

                    // The application log copy separates the parts with Environment.NewLine, while
                    // the event log copy uses ';' followed by a fixed '\r\n'.
                    string message = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                    log.GravarLog(enuTipoLog.Error, ToString() + ".ExecutarProcedimentoCTe", message);
                }
            }
        }

        /// <summary>
        /// Runs the same two-phase cycle as the CTe run, using the NFe document type and
        /// TipoInclusaoNFe for the inclusion-type filter.
        /// </summary>
        public void ExecutarProcedimentoNFe()
        {
            using (documentoeletronicoloteRepositorio repLote = new documentoeletronicoloteRepositorio(log.GravaLog))
            {
                try
                {
                    // Applies the same cutoff as in the CTe run: DiaAnteriorProcessarDocumento
                    // days back from the current moment, time of day included.
                    DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorProcessarDocumento);

                    List<documentoeletronicolote> lista = null;
                    // 1) Envio de Lotes
                    if (ParametroSistema.processarSomenteTipoInclusaoEspecifica)
                    {
                        lista = repLote.BuscarLoteTipoInclusao(null, (int)enuTipoDocumento.NFe, ParametroSistema.TipoInclusaoNFe, (int)enuSituacaoDocumentoLote.Pendente, dtInclusaoFiltro);
                    }
                    else
                    {
                        lista = repLote.Get(x => x.situacao == (int)enuSituacaoDocumentoLote.Pendente && x.tipodocumento == (int)enuTipoDocumento.NFe && x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }

                    foreach (documentoeletronicolote item in lista)
                    {
                        processarLote(item);
                    }

                    // 2) Processar retornos
                    if (ParametroSistema.processarSomenteTipoInclusaoEspecifica)
                    {
                        lista = repLote.BuscarLoteTipoInclusao(null, (int)enuTipoDocumento.NFe, ParametroSistema.TipoInclusaoNFe, (int)enuSituacaoDocumentoLote.Enviado, dtInclusaoFiltro);
                    }
                    else
                    {
                        lista = repLote.Get(x => x.situacao == (int)enuSituacaoDocumentoLote.Enviado && x.tipodocumento == (int)enuTipoDocumento.NFe && x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }

                    // As in the CTe run, a company without configuration only skips its own batch,
                    // and an exception from the lookup ends the loop.
                    foreach (documentoeletronicolote docEleLote in lista)
                    {
                        // 2-1.) Buscar retornos dos lotes
                        empresa_configuracao empresaConfig = new empresa_configuracaoRepositorio(log.GravaLog).Find(docEleLote.grupo, docEleLote.empresa);
                        if (empresaConfig == null)
                        {
                            string mensagem = string.Format("Grupo: {0}, Empresa: {1} não possui configuração definida.", docEleLote.grupo, docEleLote.empresa);
                            log.GravarLog(enuTipoLog.Warning, ToString() + ".ExecutarProcedimentoNFe", mensagem);
                            continue;
                        }
                        processarRetornoEnvioLote(docEleLote, empresaConfig);
                    }
                }
                catch (Exception ex)
                {
                    string Message = ex.Message == null ? "" : ex.Message.ToString();
                    string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, "Message: " + Message + ";" + "\r\n " + "InnerException: " + InnerException + ";" + "\r\n " + "StackTrace: " + StackTrace + ";", EventLogEntryType.Error);

                    string message = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                    log.GravarLog(enuTipoLog.Error, ToString() + ".ExecutarProcedimentoNFe", message);
                }
            }
        }

        /// <summary>
        /// Sends pending freight payment contracts that have no numerociot yet and whose semaforo
        /// equals ControleDeFluxo. Unlike the batch flows, there is no second phase: each reply is
        /// only logged, and no record is updated here.
        /// </summary>
        public void ExecutarProcedimentoPEF()
        {
            using (pagamentoeletronicofreteRepositorio repPagamentoEletronicoFrete = new pagamentoeletronicofreteRepositorio(log.GravaLog))
            {
                try
                {
                    // One client is built before the loop and reused for every contract of the
                    // run.
                    WS.PEF.PEF PEFWS = new WS.PEF.PEF();
                    PEFWS.Url = cUrlWebService + "DrateVio/EDIWS/PEF.asmx";

                    DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorProcessarDocumento);

                    List<pagamentoeletronicofrete> listaPEF = null;

                    // With the switch on, a contract's tipoinclusao must be in TipoInclusaoPEF;
                    // otherwise every inclusion type qualifies. Both branches apply the same
                    // state, numerociot, semaforo and date conditions.
                    if (ParametroSistema.processarSomenteTipoInclusaoEspecifica)
                    {
                        listaPEF = repPagamentoEletronicoFrete.Get(x => x.situacao == (int)Maintenance.Enums.enuSituacaoDocumentoLote.Pendente &&
                                                                                    string.IsNullOrEmpty(x.numerociot) &&
                                                                                    x.semaforo == (int)enuSituacaoSemaforoPagamentoEletronicoFrete.ControleDeFluxo &&
                                                                                    ParametroSistema.TipoInclusaoPEF.Contains(x.tipoinclusao) &&
                                                                                    x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }
                    else
                    {
                        listaPEF = repPagamentoEletronicoFrete.Get(x => x.situacao == (int)Maintenance.Enums.enuSituacaoDocumentoLote.Pendente &&
                                                                                    string.IsNullOrEmpty(x.numerociot) &&
                                                                                    x.semaforo == (int)enuSituacaoSemaforoPagamentoEletronicoFrete.ControleDeFluxo &&
                                                                                    x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }

                    // The web service call is not wrapped per contract. An exception from one
                    // contract, for example a null reply when SituacaoEnvio is read, ends the loop
                    // and leaves the remaining contracts for the next run.
                    foreach (pagamentoeletronicofrete pef in listaPEF)
                    {
                        // The pause comes before each call, so a run over N contracts waits at
                        // least N times this value in total.
                        Thread.Sleep(ParametroSistema.TempoPadraoEnvioDocumentoEletronico);

                        WS.PEF.RetornoWSDrateVio retorno = PEFWS.EnviarContratoFrete(pef.grupo, pef.empresa, pef.sequencia);

                        // Replies with SituacaoEnvio Item2 are logged as Error and every other
                        // reply as Debug. Both carry the contract key, so a contract's history can
                        // be traced in the log.
                        if (retorno.SituacaoEnvio == WS.PEF.SituacaoEnvio.Item2)
                        {
                            string mensagem = retorno.MensagemCompleta;
                            // 133 tags the log entry as an electronic freight payment, together
                            // with the contract key: grupo, empresa and sequencia.
                            log.GravarLog(enuTipoLog.Error, ToString() + ".ExecutarProcedimentoPEF", mensagem, null, 133, pef.grupo, pef.empresa, null, null, null, null, pef.sequencia); // Pagamento eletrônico frete
                        }
                        else
                        {
                            string mensagem = retorno.MensagemCompleta;
                            log.GravarLog(enuTipoLog.Debug, ToString() + ".ExecutarProcedimentoPEF", mensagem, null, 133, pef.grupo, pef.empresa, null, null, null, null, pef.sequencia); // Pagamento eletrônico frete
                        }
                    }
                }
                catch (Exception ex)
                {
                    string Message = ex.Message == null ? "" : ex.Message.ToString();
                    string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, "Message: " + Message + ";" + "\r\n " + "InnerException: " + InnerException + ";" + "\r\n " + "StackTrace: " + StackTrace + ";", EventLogEntryType.Error);

                    string message = "Message: " + Message + "," + Environment.NewLine + " InnerException: " + InnerException + "," + Environment.NewLine + " StackTrace: " + StackTrace;
                    // This catch also covers the query and the client setup, so no single contract
                    // key is attached to the entry.
                    log.GravarLog(enuTipoLog.Error, ToString() + ".ExecutarProcedimentoPEF", message, null, null, null, null, null, null, null, null);
                }
            }
        }

        /// <summary>
        /// Runs the same two-phase cycle for MDFe, with TipoInclusaoMDFe as the inclusion-type
        /// filter.
        /// </summary>
        public void ExecutarProcedimentoMDFe()
        {
            using (documentoeletronicoloteRepositorio repLote = new documentoeletronicoloteRepositorio(log.GravaLog))
            {
                try
                {
                    // Uses the same date window as the other runs, shared by both phases.
                    DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorProcessarDocumento);

                    // 1) Envio de Lotes
                    List<documentoeletronicolote> lista = null;
                    if (ParametroSistema.processarSomenteTipoInclusaoEspecifica)
                    {
                        lista = repLote.BuscarLoteTipoInclusao(null, (int)enuTipoDocumento.MDFe, ParametroSistema.TipoInclusaoMDFe, (int)enuSituacaoDocumentoLote.Pendente, dtInclusaoFiltro);
                    }
                    else
                    {
                        lista = repLote.Get(x => x.situacao == (int)enuSituacaoDocumentoLote.Pendente && x.tipodocumento == (int)enuTipoDocumento.MDFe && x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }

                    foreach (documentoeletronicolote item in lista)
                    {
                        processarLote(item);
                    }

                    // 2) Processar retornos
                    if (ParametroSistema.processarSomenteTipoInclusaoEspecifica)
                    {
                        lista = repLote.BuscarLoteTipoInclusao(null, (int)enuTipoDocumento.MDFe, ParametroSistema.TipoInclusaoMDFe, (int)enuSituacaoDocumentoLote.Enviado, dtInclusaoFiltro);
                    }
                    else
                    {
                        lista = repLote.Get(x => x.situacao == (int)enuSituacaoDocumentoLote.Enviado && x.tipodocumento == (int)enuTipoDocumento.MDFe && x.dtinc >= dtInclusaoFiltro).OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade).ToList();
                    }

                    foreach (documentoeletronicolote docEleLote in lista)
                    {
                        // 2-1.) Buscar retornos dos lotes
                        empresa_configuracao empresaConfig = new empresa_configuracaoRepositorio(log.GravaLog).Find(docEleLote.grupo, docEleLote.empresa);
                        if (empresaConfig == null)
                        {
                            string mensagem = string.Format("Grupo: {0}, Empresa: {1} não possui configuração definida.", docEleLote.grupo, docEleLote.empresa);
                            log.GravarLog(enuTipoLog.Warning, ToString() + ".ExecutarProcedimentoMDFe", mensagem);
                            continue;
                        }
                        processarRetornoEnvioLote(docEleLote, empresaConfig);
                    }
                }
                catch (Exception ex)
                {
                    string Message = ex.Message == null ? "" : ex.Message.ToString();
                    string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, "Message: " + Message + ";" + "\r\n " + "InnerException: " + InnerException + ";" + "\r\n " + "StackTrace: " + StackTrace + ";", EventLogEntryType.Error);

                    string message = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                    // Errors from this method are tagged '.ExecutarProcedimentoManifesto', not
                    // with the method's own name, so log searches for MDFe failures must use that
                    // text.
                    log.GravarLog(enuTipoLog.Error, ToString() + ".ExecutarProcedimentoManifesto", message);
                }
            }
        }

        #endregion Public
        #region Private

        /// <summary>
        /// Sends one batch. When the service reports it sent or already processed and the database
        /// copy is Finalizado, the method collects the result straight away instead of waiting for
        /// the second phase of a later run.
        /// </summary>
        private void processarLote(documentoeletronicolote DocEle)
        {
            // The pause runs even when the company has no configuration and the method returns
            // without calling the service.
            Thread.Sleep(ParametroSistema.TempoPadraoEnvioDocumentoEletronico);

            // A new client is built for each batch; only its Url is set before use.
            WS.Drateviovirtual2.DrateVioVirtual2 DrateVioVirtual2 = new WS.Drateviovirtual2.DrateVioVirtual2();
            DrateVioVirtual2.Url = cUrlWebService + "DrateVio/EDIWS/DrateVioVirtual2.asmx";

            // This lookup sits outside the try below, so an exception from it reaches the caller's
            // catch and ends that run.
            empresa_configuracao empresaConfig = new empresa_configuracaoRepositorio(log.GravaLog).Find(DocEle.grupo, DocEle.empresa);
            if (empresaConfig == null)
            {
                string mensagem = string.Format("Grupo: {0}, Empresa: {1} não possui configuração definida.", DocEle.grupo, DocEle.empresa);
                log.GravarLog(enuTipoLog.Warning, ToString() + ".processarLote", mensagem);
                // The batch record is left untouched, so it stays pending and is picked up again
                // while it is inside the date window.
                return;
            }

            // This repository is needed only for the re-read after a successful send, and it is
            // disposed when the method ends.
            using (documentoeletronicoloteRepositorio repDocEleLote = new documentoeletronicoloteRepositorio(log.GravaLog))
            {
                try
                {
                    // The service identifies the batch by grupo, empresa, uf, tipodocumento and
                    // numerolote, and the company's access key authenticates the call.
                    WS.Drateviovirtual2.RetornoDrateVioVirtual2 retorno = DrateVioVirtual2.EnviarLoteDocumentoEletronicoLote(empresaConfig.chaveacessowebservicedocumentoeletronico, DocEle.grupo, DocEle.empresa, DocEle.uf, DocEle.tipodocumento, DocEle.numerolote);

                    // Se for LOTE ENVIADO ou LOTE JÁ PROCESSADO.
                    if (retorno.SituacaoProcessamento == WS.Drateviovirtual2.SituacaoProcessamento.Item1 || retorno.SituacaoProcessamento == WS.Drateviovirtual2.SituacaoProcessamento.Item3)
                    {
                        // The re-read matches on the same five fields used for sending, not on
                        // filial or unidade. If several rows match, only the first is checked; if
                        // none match, no result is fetched.
                        documentoeletronicolote documentoeletronicolote =
                            repDocEleLote.Get(x => x.tipodocumento == DocEle.tipodocumento &&
                                                   x.grupo == DocEle.grupo &&
                                                   x.empresa == DocEle.empresa &&
                                                   x.uf == DocEle.uf &&
                                                   x.numerolote == DocEle.numerolote)
                                        .FirstOrDefault();

                        // Caso o lote já foi processado e está como finalizado.
                        if (documentoeletronicolote != null && documentoeletronicolote.situacao == (int)enuSituacaoDocumentoLote.Finalizado)
                        {
                            // Efetua a chamada do método de Retorno de Envio de Lote.
                            processarRetornoEnvioLote(documentoeletronicolote, empresaConfig);
                        }
                    }
                    else
                    {
                        // Any other processing state is only logged, together with the call's
                        // parameters and the service message; nothing in the batch record is
                        // changed here.
                        string mensagem = string.Format("Retorno do EDIWS método \"EnviarLoteDocumentoEletronicoLote\" paramêtros({0},{1},{2},{3},{4}): ", DocEle.grupo, DocEle.empresa, DocEle.uf, DocEle.tipodocumento, DocEle.numerolote) + retorno.Mensagem;
                        log.GravarLog(enuTipoLog.Warning, ToString() + ".processarLote", mensagem);
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the send or the re-read are logged here and swallowed, so the
                    // calling loop goes on to the next batch.
                    string Message = ex.Message == null ? "" : ex.Message.ToString();
                    string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, "Message: " + Message + ";" + "\r\n " + "InnerException: " + InnerException + ";" + "\r\n " + "StackTrace: " + StackTrace + ";", EventLogEntryType.Error);

                    string message = string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, InnerException, StackTrace);
                    log.GravarLog(enuTipoLog.Error, ToString() + ".processarLote", message);
                }
            }
        }

        /// <summary>
        /// Asks the web service for the processing result of a batch already sent, using its
        /// delivery receipt number. It only logs when the result is not a success text or the call
        /// fails; nothing in the batch record is changed here.
        /// </summary>
        private void processarRetornoEnvioLote(documentoeletronicolote docEleLote, empresa_configuracao empresa_configuracao)
        {
            //Efetua a coleta do arquivo de retorno de envio de lote no Dratevio.
            Thread.Sleep(ParametroSistema.TempoPadraoEnvioDocumentoEletronico);

            // A fresh client is built per call, as in processarLote. When this method is reached
            // from processarLote, the pause above runs a second time for the same batch.
            WS.Drateviovirtual2.DrateVioVirtual2 DrateVioVirtual2 = new WS.Drateviovirtual2.DrateVioVirtual2();
            DrateVioVirtual2.Url = cUrlWebService + "DrateVio/EDIWS/DrateVioVirtual2.asmx";

            // numeroreciboentrega.Value throws InvalidOperationException when the receipt number
            // is null. Exceptions are caught and logged here, so in the Execute loops they skip
            // only this batch.
            try
            {
                // The filial, unidade and receipt number are sent together with the company key,
                // so a batch missing any of them cannot be matched by the service.
                WS.Drateviovirtual2.RetornoDrateVioVirtual2 retorno = DrateVioVirtual2.RetornoRecepcaoDocumentoEletronicoLote(empresa_configuracao.chaveacessowebservicedocumentoeletronico,
                                                                                                                            docEleLote.tipodocumento,
                                                                                                                            docEleLote.grupo,
                                                                                                                            docEleLote.empresa,
                                                                                                                            docEleLote.filial,
                                                                                                                            docEleLote.unidade,
                                                                                                                            docEleLote.numeroreciboentrega.Value);
                // Only the two texts "LOTE PROCESSADO" and "ARQUIVO PROCESSADO" count as success,
                // compared case-insensitively through ToUpper. Any other message, including a
                // retry-later or still-processing reply, is logged as a warning and the batch stays as
                // it is. A null Mensagem throws here, and the exception is caught below.
                if (retorno.Mensagem.ToUpper() != "LOTE PROCESSADO" && retorno.Mensagem.ToUpper() != "ARQUIVO PROCESSADO")
                {
                    // The warning repeats the six arguments that were sent, so the failing call
                    // can be reproduced from the log alone.
                    string mensagem = string.Format("Retorno do EDIWS método \"RetornoRecepcaoDocumentoEletronicoLote\" paramêtros({0},{1},{2},{3},{4},{5}): ", docEleLote.tipodocumento, docEleLote.grupo, docEleLote.empresa, docEleLote.filial, docEleLote.unidade, docEleLote.numeroreciboentrega.Value) + retorno.Mensagem;
                    log.GravarLog(enuTipoLog.Warning, ToString() + ".processarRetornoEnvioLote", mensagem);
                }
            }
            catch (Exception ex)
            {
                // Both logs receive the message, the inner exception text and the stack trace,
                // each replaced by an empty string when absent.
                string Message = ex.Message == null ? "" : ex.Message.ToString();
                string InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, "Message: " + Message + ";" + "\r\n " + "InnerException: " + InnerException + ";" + "\r\n " + "StackTrace: " + StackTrace + ";", EventLogEntryType.Error);

                string message = string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, InnerException, StackTrace);
                log.GravarLog(enuTipoLog.Error, ToString() + ".processarRetornoEnvioLote", message);
            }
        }
        #endregion Private
    }
}
