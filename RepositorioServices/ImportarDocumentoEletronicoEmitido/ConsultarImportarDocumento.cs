/*
 * Pulls electronic transport documents into the xmldocumentoeletronico table from two web
 * services, then turns the stored CT-e XML into conhecimento records and applies cancellation
 * events. ExecutarProcedimento runs the two imports first and the generation step last, so rows
 * stored in this run can be generated in the same run. Both imports pass every XML they parse to
 * IncluirXmlDocumentoEletronico. That method inserts a document once per access key, or marks
 * stored rows as cancelled when the XML is a cancellation event. The generation step reads back
 * rows still marked NaoGerado or flagged for cancellation, calls database functions, and requests
 * averbação for the resulting documents. Each unit's web service URLs are kept in instance fields
 * that BuscarIDSessao reads, so those fields must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Repositorio;
using Repositorio.DAL;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services;
using Repositorio.Services.Averbacao;
using Repositorio.Services.Maintenance;
using Repositorio.Services.WS.MultiCTe;
using Repositorio.Services.WS.Unidocs;
using Repositorio.Services.WS.Unidocs.Autenticacao;
using Repositorio.Services.WS.Unidocs.ConsultaDownloadCTe;
using Repositorio.Util;

namespace Repositorio.Services.ImportarDocumentoEletronicoEmitido
{
    /// <summary>
    /// The two URL fields are overwritten for every configured unit while the import loops run.
    /// Running two procedures at the same time on one instance would therefore mix the URLs of
    /// different units.
    /// </summary>
    public class ConsultarImportarDocumento
    {
        #region Propriedades

        /// <summary>
        /// Event log name and source. They are passed to the IDEEService and LogIncluir
        /// constructors below, and every catch block also uses them directly when it writes to the
        /// Windows event log.
        /// </summary>
        private static String EventoWindowsLog = "Pelvivio-IDEEService";
        private static String EventoWindowsFonte = "ServicoImportacaoDocumentoEletronico";
        /// <summary>
        /// Set only inside ImportarDocumentoEletronicoEmitidoHBSIS, from the unit's production or
        /// homologation setting. BuscarIDSessao reads it to build its authentication client.
        /// </summary>
        private string cUrlWebServiceAutenticacao;
        /// <summary>
        /// Written by both import loops for each unit before its client is built. It holds the
        /// address of whichever service the current unit is being queried on.
        /// </summary>
        private string cUrlWebServiceConsultaDownloadCTe;
        /// <summary>
        /// Source of every tunable value used here: service URLs per environment, client timeout,
        /// retry count and wait, the day window for generation, the averbação root URL and the
        /// attach-NF-e flag.
        /// </summary>
        public IDEEService ParametroSistema = new IDEEService(EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// Application logger. Its GravaLog delegate is handed to every repository and
        /// database-function object created in this class, so data-layer messages reach the same
        /// log.
        /// </summary>
        private LogIncluir log = new LogIncluir(Repositorio.Services.Maintenance.Enums.enuCodigoServico.IDEEService, EventoWindowsLog, EventoWindowsFonte);

        #endregion

        #region Rotinas

        /// <summary>
        /// Import order sets what the generation step can see. Rows inserted by either import get
        /// dtinc of now, which falls inside the DiaAnteriorGerarDocumento window checked at the
        /// end. Each step catches its own exceptions, so a failure in one does not stop the next.
        /// </summary>
        public void ExecutarProcedimento()
        {
            ImportarDocumentoEletronicoEmitidoHBSIS();
            ImportarDocumentoEletronicoEmitidoMULTICTE();
            GerarDocumentoXmlDocumentoEletronicoNovo();
        }

        /// <summary>
        /// Handles every unit_configuracao row with importacaoautomaticamulticte set. For each unit
        /// it lists the protocol ids issued for one day under the filial's CNPJ, fetches the XML in
        /// batches of ten ids, and stores only the entries typed as CTe. A failure at unit level is
        /// logged and the loop moves to the next unit. A failure on a single file skips only that
        /// file.
        /// </summary>
        private void ImportarDocumentoEletronicoEmitidoMULTICTE()
        {
            String msgLog = "";
            // A single repository serves the whole loop and is disposed only after every unit has
            // been processed.
            var unidConfRep = new unidade_configuracaoRepositorio(log.GravaLog);
            CTe ws;

            //Busca unidades configuradas para importação
            foreach (var unidConf in unidConfRep.Get(pre => pre.importacaoautomaticamulticte == 1))
            {
                // Only the exact Producao value selects the production URL; any other stored
                // value, including zero, sends the unit to homologation.
                if (unidConf.ambienteemissaomulticte == (int)enuAmbienteEmissao.Producao)
                    cUrlWebServiceConsultaDownloadCTe = ParametroSistema.UrlProducaoWSMultiCTe;
                else
                    cUrlWebServiceConsultaDownloadCTe = ParametroSistema.UrlHomologWSMultiCTe;

                // A fresh client is built for each unit so that its Url and Timeout match that
                // unit's environment.
                ws = new CTe();
                ws.Url = cUrlWebServiceConsultaDownloadCTe;
                ws.Timeout = ParametroSistema.TimeOutClientWebService;

                try
                {
                    //Obtem a data que será feita a consulta
                    String dataConsulta = "";
                    // The pt-BR culture makes the "/" in the dd/MM/yyyy pattern come out as a
                    // slash. The service receives the same string as both the start and the end of
                    // the range, so only one calendar day is queried.
                    var cInfo = new System.Globalization.CultureInfo("pt-BR");
                    // When the specific-date flag is 1, the stored date is used. A null date
                    // cannot be queried, so the unit is skipped with a warning rather than falling
                    // back to today.
                    if (unidConf.consultardataespecificamulticte == 1)//Se for data específica obtem a data da configuração onde tem por default a data do dia.
                    {
                        if (unidConf.dtdataespecificamulticte == null)
                        {
                            msgLog = String.Format("Data específica para importação não definida.");
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Warning, this.ToString() + ".ImportarDocumentoEletronicoEmitidoMULTICTE", msgLog);
                            // The continue runs inside the try, so it goes straight to the next
                            // unit. The ws client built for this unit is not used.
                            continue;
                        }
                        else
                            dataConsulta = unidConf.dtdataespecificamulticte.Value.ToString("dd/MM/yyyy", cInfo);
                    }
                    else//Senão obtem a data do dia
                        dataConsulta = DateTime.Now.ToString("dd/MM/yyyy", cInfo);

                    //Obtem a filial para recultar o CNPJ
                    var filialRep = new filialRepositorio(log.GravaLog);
                    // The filial is looked up by the composite key grupo/empresa/filial. Its cnpj
                    // together with the unit's token identifies the caller in both MultiCTe calls.
                    var filial = filialRep.Find(unidConf.grupo, unidConf.empresa, unidConf.filial);

                    //Consulta todos os CTes emitidos pelo CNPJ na data informada
                    var retObterProtocolo = ws.ObterProtocolos(filial.cnpj, unidConf.tokenmulticte, dataConsulta, dataConsulta);

                    // A Status of false aborts only this unit. Its Mensagem is logged and no XML
                    // is requested for it.
                    if (!retObterProtocolo.Status)//Status = false
                    {
                        msgLog = String.Format("Ocorreu um erro ao ObterProtocolos, Status: {0}, Mensagem: {1}.", retObterProtocolo.Status, retObterProtocolo.Mensagem);
                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitidoMULTICTE", msgLog);
                        continue;
                    }

                    //Separa as chaves em lista de 10 chaves, máximo por consulta.
                    List<List<Int32>> listaPaginada = new List<List<int>>();
                    // lista collects the current batch of up to ten protocol ids. For example, 23
                    // ids give batches of 10, 10 and 3, and zero ids give no batch, so ObterXML is
                    // never called.
                    List<Int32> lista = new List<Int32>();

                    // The ids are copied one by one in the order the service returned them.
                    foreach (Int32 item in retObterProtocolo.Objeto)
                    {
                        lista.Add(item);
                        // A full batch is stored and replaced with a new list instead of cleared,
                        // because listaPaginada still holds the reference that was just added.
                        if (lista.Count() == 10)
                        {
                            listaPaginada.Add(lista);
                            lista = new List<Int32>();
                        }
                    }
                    // Adds the last partial batch. Without this step, any ids after the final
                    // multiple of ten would never be fetched.
                    if (lista.Count() > 0)
                        listaPaginada.Add(lista);

                    //Pesquisa os xmls do webservice multicte informando as chaves.
                    foreach (var chunk in listaPaginada)
                    {
                        // Each call sends one batch of at most ten ids together with the same CNPJ
                        // and token used for ObterProtocolos.
                        var retObterXML = ws.ObterXML(filial.cnpj, unidConf.tokenmulticte, chunk.ToArray());

                        // A failed batch is logged and skipped. Later batches of the same unit are
                        // still requested.
                        if (!retObterXML.Status)//retorno.Status = false
                        {
                            msgLog = String.Format("Ocorreu um erro ao ObterXML, Status: {0}, Mensagem: {1}.", retObterXML.Status, retObterXML.Mensagem);
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitidoMULTICTE", msgLog);
                            continue;
                        }

                        foreach (var arquivo in retObterXML.Objeto)
                        {
                            // This per-file try keeps one malformed or rejected XML from stopping
                            // the rest of the batch.
                            try
                            {
                                // Entries of any other TipoXML are ignored without a log line.
                                if (arquivo.TipoXML == Repositorio.Services.WS.MultiCTe.TipoXMLEnum.CTe)//Somente CTes.
                                {
                                    var xmlDoc = new System.Xml.XmlDocument();
                                    // LoadXml parses the text returned by the service. Malformed
                                    // content throws an XmlException, which the catch below
                                    // reports.
                                    xmlDoc.LoadXml(arquivo.XML);

                                    //Inclui o arquivo.
                                    IncluirXmlDocumentoEletronico(unidConf.grupo, unidConf.empresa, unidConf.filial, xmlDoc, arquivo.Chave, (int)Repositorio.Entidades.enuTipoInclusaoXmlDocumentoEletronico.MULTICTE);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Each exception field falls back to an empty string so the
                                // formatted messages never contain a null.
                                String Message = ex.Message == null ? "" : ex.Message.ToString();
                                String InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                                String StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                                // The regex rewrites the connection string before it goes to the
                                // Windows event log. The match is case-insensitive and replaces
                                // whatever follows password= or pwd= up to the next semicolon, so
                                // "Password=abc;Database=x" becomes "Password=***;Database=x".
                                String Conexao = System.Text.RegularExpressions.Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                                // The application-log copy carries the same message, inner
                                // exception and stack trace, but leaves out the connection string.
                                msgLog = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitidoMULTICTE", null, msgLog);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Unit-level handler. It reports any exception not caught per file, such as a
                    // failed repository lookup or a failed web call, and the loop then continues
                    // with the next unit.
                    String Message = ex.Message == null ? "" : ex.Message.ToString();
                    String InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    String StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                    String Conexao = System.Text.RegularExpressions.Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                    msgLog = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitidoMULTICTE", msgLog);
                }
            }
            // Closes the configuration repository once every MultiCTe unit has been handled.
            unidConfRep.Dispose();
        }

        /// <summary>
        /// Handles every unit with importacaoautomaticahbsis set. After choosing URLs and a query
        /// date and making sure a session id exists, it queries each embarcador integration of the
        /// unit. The query reply is polled while it times out, and the result is polled while it is
        /// pending. Each listed file code is then downloaded and its archive handed to
        /// ImportarArquivo.
        /// </summary>
        private void ImportarDocumentoEletronicoEmitidoHBSIS()
        {
            String msgLog = "";
            // The repository yields the units and is disposed only after the loop ends.
            var unidConfRep = new unidade_configuracaoRepositorio(log.GravaLog);
            WsConsultaDownloadCTe ws;

            //Busca unidades configuradas para importação
            foreach (var unidConf in unidConfRep.Get(pre => pre.importacaoautomaticahbsis == 1))
            {
                // Both URLs are set together. BuscarIDSessao, called below, reads
                // cUrlWebServiceAutenticacao, so this assignment must come before any
                // authentication for the unit.
                if (unidConf.ambienteemissaohbsis == (int)enuAmbienteEmissao.Producao)
                {
                    cUrlWebServiceAutenticacao = ParametroSistema.UrlProducaoWSUnidocsAutenticacao;
                    cUrlWebServiceConsultaDownloadCTe = ParametroSistema.UrlProducaoWSUnidocsConsultaDownloadCTe;
                }
                else
                {
                    cUrlWebServiceAutenticacao = ParametroSistema.UrlHomologWSUnidocsAutenticacao;
                    cUrlWebServiceConsultaDownloadCTe = ParametroSistema.UrlHomologWSUnidocsConsultaDownloadCTe;
                }

                // A new download client per unit, pointed at the consultation URL chosen above.
                ws = new WsConsultaDownloadCTe();
                ws.Url = cUrlWebServiceConsultaDownloadCTe;
                ws.Timeout = ParametroSistema.TimeOutClientWebService;

                try
                {
                    //Busca do filial para obter o cnpj
                    var filialRep = new filialRepositorio(log.GravaLog);
                    // The filial is fetched before the date is chosen because BuscarIDSessao needs
                    // its cnpj to authenticate.
                    var filial = filialRep.Find(unidConf.grupo, unidConf.empresa, unidConf.filial);

                    //Obtem a data que será feita a consulta
                    String dataConsulta = "";
                    // Here the date is sent as yyyy-MM-dd, unlike the dd/MM/yyyy used for the
                    // MultiCTe service.
                    var cInfo = new System.Globalization.CultureInfo("pt-BR");
                    // A specific date of null skips the unit with a warning, as in the MultiCTe
                    // path.
                    if (unidConf.consultardataespecificahbsis == 1)//Se for data específica obtem a data da configuração onde tem por default a data do dia.
                    {
                        if (unidConf.dtdataespecificahbsis == null)
                        {
                            msgLog = String.Format("Data específica para importação não definida.");
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Warning, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);
                            continue;
                        }
                        else
                            dataConsulta = unidConf.dtdataespecificahbsis.Value.ToString("yyyy-MM-dd", cInfo);
                    }
                    else//Senão obtem a data do dia, ou do dia anterior antes das 2h
                    {
                        // Without a specific date, runs up to 02:00 query the previous day. At
                        // 01:30, dt2AM (today 02:00) is greater than or equal to now, so yesterday
                        // is used. At exactly 02:00 the comparison is still true, and at 09:00
                        // today is used.
                        DateTime dtAtual;
                        DateTime dt2AM;

                        dtAtual = DateTime.Now;
                        // If TryParse fails, dt2AM keeps its default minimum value, the comparison
                        // below is false, and today's date is used.
                        DateTime.TryParse(DateTime.Now.ToString("dd/MM/yyyy", cInfo) + " 02:00 AM", cInfo, System.Globalization.DateTimeStyles.None, out dt2AM);

                        if (dt2AM >= dtAtual)
                            dtAtual = dtAtual.AddDays(-1);

                        dataConsulta = dtAtual.ToString("yyyy-MM-dd", cInfo);
                    }

                    //Valida necessidade de autenticação.
                    if (string.IsNullOrEmpty(unidConf.idsessaohbsis))
                    {
                        // The session id is cached on the configuration row. Only an empty value
                        // triggers authentication, and a failed authentication skips the unit.
                        unidConf.idsessaohbsis = BuscarIDSessao(filial, unidConf);
                        if (string.IsNullOrEmpty(unidConf.idsessaohbsis))
                            continue;
                    }

                    //Busca as integrações ativas
                    var ieeRep = new unidade_idee_embarcadorRepositorio(log.GravaLog);
                    // One unit can have several embarcador integrations. Each is queried
                    // separately with its own cnpjembarcador, all on the same session.
                    var integracoes = ieeRep.Get(pre => pre.grupo == unidConf.grupo && pre.empresa == unidConf.empresa && pre.filial == unidConf.filial && pre.unidade == unidConf.unidade);

                    foreach (var integracao in integracoes)
                    {
                        //Monta o log
                        msgLog = String.Format("Tentativa 1, consumindo método 'consultaDocumento', idsesscaohbsis: {0}, cnpjembarcador: {1}, dtconsulta: {2}, somentedocumentonaoconsultado: {3}, anexarNfe: {4}.", unidConf.idsessaohbsis, integracao.cnpjembarcador, dataConsulta, unidConf.somentedocumentonaoconsultadohbsis == 1 ? true : false, ParametroSistema.CTeDownLoadXML_AnexarNFe); ;
                        // Debug trace of the parameters sent to consultaDocumento. The password is
                        // not part of this call.
                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);

                        //Faz a consulta no ws do HBSIS buscando os XMLs da data informada
                        var retorno = ws.consultaDocumento(unidConf.idsessaohbsis, integracao.cnpjembarcador, dataConsulta, unidConf.somentedocumentonaoconsultadohbsis == 1 ? true : false, ParametroSistema.CTeDownLoadXML_AnexarNFe, ParametroSistema.CTeDownLoadXML_AnexarNFe);

                        //Valida necessidade de autenticação
                        if ((ConsultaDownloadEnum)retorno.codigo == ConsultaDownloadEnum.SessaoInvalida)
                        {
                            // A SessaoInvalida reply triggers a single re-authentication and one
                            // repeated query. If authentication fails, only this integration is
                            // skipped, and the emptied session stays on unidConf for the remaining
                            // integrations.
                            unidConf.idsessaohbsis = BuscarIDSessao(filial, unidConf);
                            if (string.IsNullOrEmpty(unidConf.idsessaohbsis))
                                continue;

                            //Monta o log
                            msgLog = String.Format("Tentativa 1, consumindo método 'consultaDocumento', idsesscaohbsis: {0}, cnpjembarcador: {1}, dtconsulta: {2}, somentedocumentonaoconsultado: {3}, anexarNfe: {4}.", unidConf.idsessaohbsis, integracao.cnpjembarcador, dataConsulta, unidConf.somentedocumentonaoconsultadohbsis == 1 ? true : false, ParametroSistema.CTeDownLoadXML_AnexarNFe); ;
                            // Logs the repeated query made with the new session id.
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".ImportarDocumentoEletronicoEmitido", msgLog);

                            //Faz a consulta no ws do HBSIS buscando os XMLs da data informada
                            retorno = ws.consultaDocumento(unidConf.idsessaohbsis, integracao.cnpjembarcador, dataConsulta, unidConf.somentedocumentonaoconsultadohbsis == 1 ? true : false, ParametroSistema.CTeDownLoadXML_AnexarNFe, ParametroSistema.CTeDownLoadXML_AnexarNFe);
                        }

                        //Configura os objetos para tratar demora no ws.
                        TimeSpan tSpan = new TimeSpan(0, 0, ParametroSistema.TempoNovaTentativaRetornoConsulta);

                        //Valida se gerou tempo limite. Se sim Efetua nova consulta na origem.
                        if ((ConsultaDownloadEnum)retorno.codigo == ConsultaDownloadEnum.TimeOut)
                        {
                            // On TimeOut the query is repeated up to QtdTentativaRetornoConsulta
                            // times, each after sleeping TempoNovaTentativaRetornoConsulta
                            // seconds. With 3 and 5, for example, up to three more calls are made
                            // with 15 seconds of blocking in total, and the calls are logged as
                            // attempts 2 to 4.
                            for (int i = 0; i < ParametroSistema.QtdTentativaRetornoConsulta; i++)
                            {
                                //Aguarda um tempo, assim permite que a consulta seja processada.
                                Thread.Sleep(tSpan);

                                //Monta o log
                                msgLog = String.Format("Tentativa {0}, consumindo método 'consultaDocumento', idsesscaohbsis: {1}, cnpjembarcador: {2}, dtconsulta: {3}, somentedocumentonaoconsultado: {4}, anexarNfe: {5}.", i + 2, unidConf.idsessaohbsis, integracao.cnpjembarcador, dataConsulta, unidConf.somentedocumentonaoconsultadohbsis == 1 ? true : false, ParametroSistema.CTeDownLoadXML_AnexarNFe); ;
                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".ImportarDocumentoEletronicoEmitido", msgLog);

                                //Faz a consulta no ws do HBSIS buscando os XMLs da data informada
                                retorno = ws.consultaDocumento(unidConf.idsessaohbsis, integracao.cnpjembarcador, dataConsulta, unidConf.somentedocumentonaoconsultadohbsis == 1 ? true : false, ParametroSistema.CTeDownLoadXML_AnexarNFe, ParametroSistema.CTeDownLoadXML_AnexarNFe);

                                // Stops as soon as any non-TimeOut code arrives, whether it is
                                // success or an error.
                                if ((ConsultaDownloadEnum)retorno.codigo != ConsultaDownloadEnum.TimeOut)
                                    break;
                            }
                        }

                        //Valida se ocorreu sucesso.
                        if ((ConsultaDownloadEnum)retorno.codigo != ConsultaDownloadEnum.Sucesso)
                        {
                            //Monta o log
                            msgLog = String.Format("Ocorreu um erro ao efetuar a consulta, Erro: {0}, Mensagem: {1}.", retorno.codigo, retorno.mensagem);
                            // Any final code other than Sucesso, including a TimeOut left after
                            // all retries, is logged with its message and the next integration is
                            // processed.
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);
                            continue;
                        }
                        else
                        {
                            //Monta o log
                            msgLog = String.Format("Tentativa 1, consumindo método 'obterResultadoConsulta', idsesscaohbsis: {0}, codigoRequisicaoConsulta: {1}.", unidConf.idsessaohbsis, retorno.codigoRequisicaoConsulta);
                            // consultaDocumento only returns a request code. The file list is
                            // fetched separately with that code.
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);

                            //Obtem o resultado da pesquisa
                            var retResultado = ws.obterResultadoConsulta(unidConf.idsessaohbsis, retorno.codigoRequisicaoConsulta);

                            //Valida se gerou tempo limite. Se sim Efetua nova consulta na origem.
                            if ((ObterResultadoConsultaEnum)retResultado.codigo == ObterResultadoConsultaEnum.TimeOut ||
                                ((ObterResultadoConsultaEnum)retResultado.codigo == ObterResultadoConsultaEnum.ArquivoDisponivel && ((RequisicaoConsultaStatusEnum)retResultado.statusRequisicaoConsulta == RequisicaoConsultaStatusEnum.Pendente || (RequisicaoConsultaStatusEnum)retResultado.statusRequisicaoConsulta == RequisicaoConsultaStatusEnum.PendenteProcessamento)))
                            {
                                // Polling starts when the result times out, or when it reports
                                // ArquivoDisponivel while the request is still Pendente or
                                // PendenteProcessamento. It breaks only on ArquivoDisponivel with
                                // a non-pending status, so error codes keep being retried until
                                // the count runs out.
                                for (int i = 0; i < ParametroSistema.QtdTentativaRetornoConsulta; i++)
                                {
                                    //Aguarda um tempo, assim permite que a consulta seja processada.
                                    Thread.Sleep(tSpan);

                                    //Monta o log
                                    msgLog = String.Format("Tentativa {0}, consumindo método 'obterResultadoConsulta', idsesscaohbsis: {1}, codigoRequisicaoConsulta: {2}.", i + 2, unidConf.idsessaohbsis, retorno.codigoRequisicaoConsulta);
                                    // Logs each repeated result request, counting from attempt 2.
                                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".ImportarDocumentoEletronicoEmitido", msgLog);

                                    //Obtem o resultado da pesquisa
                                    retResultado = ws.obterResultadoConsulta(unidConf.idsessaohbsis, retorno.codigoRequisicaoConsulta);

                                    // Exit condition of the polling loop, the inverse of the
                                    // pending case checked before it.
                                    if ((ObterResultadoConsultaEnum)retResultado.codigo == ObterResultadoConsultaEnum.ArquivoDisponivel && (RequisicaoConsultaStatusEnum)retResultado.statusRequisicaoConsulta != RequisicaoConsultaStatusEnum.Pendente && (RequisicaoConsultaStatusEnum)retResultado.statusRequisicaoConsulta != RequisicaoConsultaStatusEnum.PendenteProcessamento)
                                        break;
                                }
                            }

                            //Valida se ocorreu sucesso.
                            if ((ObterResultadoConsultaEnum)retResultado.codigo != ObterResultadoConsultaEnum.ArquivoDisponivel)
                            {
                                //Monta o log
                                msgLog = String.Format("Ocorreu um erro ao efetuar a consulta, Erro: {0}, Mensagem: {1}.", retResultado.codigo, retResultado.mensagem);
                                // After polling, any code other than ArquivoDisponivel ends this
                                // integration with an error log.
                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);
                                continue;
                            }
                            else if ((ObterResultadoConsultaEnum)retResultado.codigo == ObterResultadoConsultaEnum.ArquivoDisponivel && (RequisicaoConsultaStatusEnum)retResultado.statusRequisicaoConsulta != RequisicaoConsultaStatusEnum.Sucesso && (RequisicaoConsultaStatusEnum)retResultado.statusRequisicaoConsulta != RequisicaoConsultaStatusEnum.Falha && (RequisicaoConsultaStatusEnum)retResultado.statusRequisicaoConsulta != RequisicaoConsultaStatusEnum.SucessoParcial)
                            {
                                //Monta o log
                                msgLog = String.Format("Consulta não finalizada, Código: {0}, Mensagem: {1}, StatusRequisicaoConsulta: {2}.", retResultado.codigo, retResultado.mensagem, retResultado.statusRequisicaoConsulta);
                                // The request must reach Sucesso, Falha or SucessoParcial. Any
                                // other status, such as one still pending after every retry, is
                                // logged as unfinished and skipped. A Falha status passes on to
                                // the download step.
                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Warning, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);
                                continue;
                            }
                            else if (retResultado.codigoArquivos == null)
                            {
                                //Monta o log
                                msgLog = String.Format("Consulta não retornou nenhum resultado, Codigo: {0}, Mensagem: {1}.", retResultado.codigo, retResultado.mensagem);
                                // A finished request without file codes only produces a warning.
                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Warning, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);
                                continue;
                            }
                            else
                            {
                                //Obtem o arquivo
                                foreach (var codigoArquivo in retResultado.codigoArquivos)
                                {
                                    // Each file code is cast to int because
                                    // realizarDownloadArquivos takes an int.
                                    int nCodigoArquivo = (int)codigoArquivo.Value;
                                    //Monta o log
                                    msgLog = String.Format("Consumindo método 'realizarDownloadArquivos', idsesscaohbsis: {0}, cnpjembarcador: {1}.", unidConf.idsessaohbsis, nCodigoArquivo);
                                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".ImportarDocumentoEletronicoEmitido", msgLog);

                                    //Busca o arquivo pelo código de referência Unidocs
                                    var retDownload = ws.realizarDownloadArquivos(unidConf.idsessaohbsis, nCodigoArquivo);

                                    // A failed download is logged and the loop moves on to the
                                    // next file code of the same result.
                                    if (retDownload.codigo != (int)RealizarDownloadArquivosEnum.Sucesso)
                                    {
                                        //Monta o log
                                        msgLog = String.Format("Ocorreu um erro ao efetuar o download, Erro: {0}, Mensagem: {1}.", retDownload.codigo, retDownload.mensagem);
                                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitido", msgLog);
                                    }
                                    else
                                    {
                                        //Realiza a importação do arquivo
                                        ImportarArquivo(unidConf, retDownload);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in this unit, such as a failed web call or repository access,
                    // abandons its remaining integrations. The loop then moves to the next unit.
                    String Message = ex.Message == null ? "" : ex.Message.ToString();
                    String InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    String StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                    String Conexao = System.Text.RegularExpressions.Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                    msgLog = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarDocumentoEletronicoEmitidoHBSIS", msgLog);
                }
            }
            //Encerra a conexão
            unidConfRep.Dispose();
        }

        /// <summary>
        /// Calls the authentication service at cUrlWebServiceAutenticacao with the filial CNPJ and
        /// the unit's stored password. It writes the new session id, or an empty string on failure,
        /// into unidConf, saves it through its own repository and returns it. Saving the empty
        /// value on failure means the next run authenticates again instead of reusing a rejected
        /// session.
        /// </summary>
        private string BuscarIDSessao(filial filial, unidade_configuracao unidConf)
        {
            //Obtem um novo id de sessão
            WsAutenticacao ws = new WsAutenticacao();
            ws.Url = cUrlWebServiceAutenticacao;
            ws.Timeout = ParametroSistema.TimeOutClientWebService;

            // This is a separate repository from the one the caller used to load unidConf. The row
            // is saved through it with Atualizar and SaveAll.
            var unidConfRep = new unidade_configuracaoRepositorio(log.GravaLog);

            // The password is replaced by a fixed mask in the debug log, and only the CNPJ is
            // written in clear.
            String msgLog = String.Format("Consumindo método 'autenticar', cnpj: {0}, senha: {1}.", filial.cnpj, "******");
            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".BuscarIDSessao", msgLog);

            //Faz a autenticação
            var ret = ws.autenticar(filial.cnpj, unidConf.senhaautenticacaohbsis);

            //Valida se ocorreu sucesso
            if ((AutenticarEnum)ret.codigo != AutenticarEnum.Sucesso)
            {
                msgLog = String.Format("Ocorreu um erro ao tentar autenticar a sessão, Erro: {0}, Mensagem: {1}.", ret.codigo, ret.mensagem);
                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".BuscarIDSessao", msgLog);
                // Clears the cached id so callers see an empty result and skip their work.
                unidConf.idsessaohbsis = "";
            }
            else
            {
                unidConf.idsessaohbsis = ret.idSessao;
            }

            //Atualiza parametro a unidade configuração.
            unidConfRep.Atualizar(unidConf);
            unidConfRep.SaveAll();
            unidConfRep.Dispose();

            // Returns the value just saved. Callers only test it for null or empty.
            return unidConf.idsessaohbsis;
        }

        /// <summary>
        /// Takes one downloaded archive and imports it. The base64 content is written as a zip into
        /// a TEMP subfolder named after the current second and extracted, and each XML in the
        /// folder goes to IncluirXmlDocumentoEletronico typed as HBSIS. The folder is deleted in
        /// the finally block whether or not the import succeeded.
        /// </summary>
        private void ImportarArquivo(unidade_configuracao unidConf, respostaDownload arquivo)
        {
            //Obtem o código de cultura pt-BR
            var cInfo = new System.Globalization.CultureInfo("pt-BR");

            //Valida se o arquivo está pronto para download
            if ((ObterArquivosEnum)arquivo.statusArquivoCompactado == ObterArquivosEnum.Sucesso || (ObterArquivosEnum)arquivo.statusArquivoCompactado == ObterArquivosEnum.PrestesSerSubstituidoNaProximaHora)
            {
                // Fixed name of the zip inside the temporary folder. Extracted XML files sit
                // beside it.
                String nomeArquivo = "Arquivo.zip";

                //Caminho da pasta dos arquivos temporários
                String caminho = AppDomain.CurrentDomain.BaseDirectory.ToString() + "TEMP\\" + DateTime.Now.ToString("yyyyMMddHHmmss", cInfo);

                // The folder name has a one-second resolution. Calls run one after another, and
                // each finally block removes its folder, so a later call in the same second starts
                // from an empty or missing folder.
                try
                {
                    //Converte o arquivo de base 64
                    byte[] conteudo = Convert.FromBase64String(arquivo.conteudoArquivo);

                    //Excluiu arquivos.
                    Arquivo.CreateFolder(caminho);
                    // Removes any zip of the same name left in the folder before the new content
                    // is written.
                    Arquivo.ExcluirArquivo(Path.Combine(caminho, nomeArquivo));

                    //Cria o arquivo no filesystem
                    File.WriteAllBytes(Path.Combine(caminho, nomeArquivo), conteudo);

                    //Descompacata o arquivo compactado
                    Arquivo.DescompactarZip(Path.Combine(caminho, nomeArquivo), caminho);

                    //Obtem todos os XMLs da pasta
                    var arquivosXML = Directory.GetFiles(caminho, "*.xml");

                    // Only *.xml files directly inside the folder are listed. The loop shares one
                    // try, so an exception on one XML stops the remaining files of this archive.
                    foreach (var arqXml in arquivosXML)
                    {
                        //Trata e abre o arquivo xml
                        var xmlDoc = new System.Xml.XmlDocument();
                        // Load reads the file from disk. The full path is passed on as the file
                        // name used in log messages.
                        xmlDoc.Load(arqXml);

                        //Inclui o arquivo
                        IncluirXmlDocumentoEletronico(unidConf.grupo, unidConf.empresa, unidConf.filial, xmlDoc, arqXml, (int)Repositorio.Entidades.enuTipoInclusaoXmlDocumentoEletronico.HBSIS);
                    }
                }
                catch (Exception ex)
                {
                    // Reports any failure while decoding, writing, extracting or importing. The
                    // finally block still runs afterwards.
                    String Message = ex.Message == null ? "" : ex.Message.ToString();
                    String InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    String StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                    String Conexao = System.Text.RegularExpressions.Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                    String msgLog = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msgLog);
                }
                finally
                {
                    // Cleanup failures are caught here so they do not escape the finally block and
                    // stop the caller's download loop.
                    try
                    {
                        //Exclui a pasta com os arquivos
                        if (Directory.Exists(caminho))
                        {
                            //Exclui os arquivos
                            var arquivos = Directory.GetFiles(caminho, "*.*");

                            // Files are removed one by one because Directory.Delete without the
                            // recursive flag throws when the folder is not empty.
                            foreach (var arquivo_ in arquivos)
                                Arquivo.ExcluirArquivo(arquivo_);

                            //Exclui o diretório
                            Directory.Delete(caminho);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reports a failed cleanup. The folder may then be left behind under TEMP.
                        String Message = ex.Message == null ? "" : ex.Message.ToString();
                        String InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                        String StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                        String Conexao = System.Text.RegularExpressions.Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                        EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                        String msgLog = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msgLog);
                    }
                }
            }
            else //Não está disponível para download
            {
                // Any other compressed-file status is only logged as a warning, and nothing is
                // imported.
                String msgLog = String.Format("Arquivo não está disponível para download, StatusArquivoCompactado: {0}.", arquivo.statusArquivoCompactado);
                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Warning, this.ToString() + ".ImportarArquivo", msgLog);
            }
        }

        /// <summary>
        /// Stores one parsed XML. Cancellation events for a CT-e (procEventoCTe) or an NF-e
        /// (procEventoNFe) update rows already stored under the same access key. Any other event
        /// type is ignored. A plain document (infCte or infNFe) is inserted once per access key.
        /// Missing required data is logged with the whole XML, and the method returns without
        /// writing.
        /// </summary>
        private void IncluirXmlDocumentoEletronico(int pGrupo, int pEmpresa, int pFilial, System.Xml.XmlDocument pXML, string pNomeArquivo, int pTipoInclusaoXmlDocumentoEletronico)
        {
            String msgLog = "";

            String versao = "";
            String chaveacesso = "";
            String cnpj = "";
            int tipoDocumento = 0;

            // isEvento selects the event path. isEventoCTe then picks the CT-e or NF-e XPath for
            // the key, justification and protocol.
            bool isEvento = false;
            bool isEventoCTe = false;

            //Trata se o arquivo é evento
            System.Xml.XmlNode xmlNode = pXML.GetElementsByTagName("procEventoCTe")[0];
            // The CT-e event wrapper is checked first. The NF-e wrapper is only looked for when it
            // is absent.
            if (xmlNode != null)
            {
                isEvento = true;
                isEventoCTe = true;
            }
            else
            {
                xmlNode = pXML.GetElementsByTagName("procEventoNFe")[0];
                if (xmlNode != null)
                    isEvento = true;
            }

            //Trata eventos, por enquanto somente cancelamento.
            if (isEvento)
            {
                // infEvento holds the event data. Without it nothing can be read, and the method
                // ends after logging.
                xmlNode = pXML.GetElementsByTagName("infEvento")[0];
                if (xmlNode == null)
                {
                    msgLog = String.Format("Não foi possível obter a tag principal do xml contido no arquivo: {0}, conteúdo: {1}.", pNomeArquivo, pXML.InnerXml.ToString());
                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                }
                else
                {
                    //Obtem o tipo do evento
                    System.Xml.XmlNode xmlNodeTipoEvento = xmlNode.SelectSingleNode("//*[local-name()='tpEvento']");
                    // Each XPath below starts with //, so it searches the whole document even when
                    // called on xmlNode. local-name() makes it match whatever namespace the
                    // element has.
                    String tipoEvento = "";
                    if (xmlNodeTipoEvento != null)
                        tipoEvento = xmlNodeTipoEvento.InnerXml.ToString();

                    // The tpEvento text must equal the numeric value of enuTipoEvento.Cancelamento
                    // exactly. Any other event type falls through without being stored or logged.
                    if (tipoEvento == ((int)enuTipoEvento.Cancelamento).ToString())
                    {
                        // CT-e events carry the key in chCTe, and NF-e events in chNFe.
                        var xPath = isEventoCTe ? "//*[local-name()='chCTe']" : "//*[local-name()='chNFe']";
                        System.Xml.XmlNode xmlNodeChAcesso = xmlNode.SelectSingleNode(xPath);
                        // If the key element is missing this line throws and the caller's catch
                        // reports it. An empty element takes the logged return below.
                        chaveacesso = xmlNodeChAcesso.InnerXml.ToString();
                        if (String.IsNullOrEmpty(chaveacesso))
                        {
                            msgLog = String.Format("Não foi possível obter a chave de acesso do xml contido no arquivo: {0}, conteúdo: {1}.", pNomeArquivo, pXML.InnerXml.ToString());
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                            return;
                        }

                        //Obtem data de cancelamento
                        System.Xml.XmlNode xmlnodeDtCancelamento = xmlNode.SelectSingleNode("//*[local-name()='dhEvento']");
                        DateTime? dtCancelamento = null;
                        if (xmlnodeDtCancelamento != null)
                        {
                            // Only the first date and time part is kept, so fractional seconds and
                            // any UTC offset are dropped. A value ending in 10:15:30-03:00 is
                            // stored as 10:15:30 with no conversion.
                            var rAux = new Regex(@"(\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2})", RegexOptions.Compiled);
                            var mAux = rAux.Match(xmlnodeDtCancelamento.InnerText.ToString());
                            if (mAux.Success)
                            {
                                try
                                {
                                    var cInfo = new System.Globalization.CultureInfo("pt-BR");
                                    // ParseExact uses the exact pattern with the literal T. Text
                                    // that matches the regex but is not a valid date, such as
                                    // month 13, throws and is swallowed, leaving dtCancelamento
                                    // null.
                                    dtCancelamento = DateTime.ParseExact(mAux.Groups[1].Value, "yyyy-MM-dd'T'HH:mm:ss", cInfo);
                                }
                                catch (Exception ex) { }//Ignora, quando ocorrer uma exceção tratar logo a baixo pois dtCancelamento fica null. 
                            }
                        }
                        // A missing tag, a failed regex match and a failed parse all end up here
                        // as a null date, and nothing is written.
                        if (dtCancelamento == null)
                        {
                            msgLog = String.Format("Não foi possível obter a data do evento de cancelamento contido no arquivo: {0}, conteúdo: {1}.", pNomeArquivo, pXML.InnerXml.ToString());
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                            return;
                        }

                        //Obtem a justificativa
                        var xPath2 = isEventoCTe ? "//*[local-name()='detEvento']/*[local-name()='evCancCTe']/*[local-name()='xJust']" : "//*[local-name()='detEvento']/*[local-name()='xJust']";
                        // In CT-e cancellation events xJust sits under detEvento/evCancCTe, and in
                        // NF-e events directly under detEvento. The protocol number below follows
                        // the same rule.
                        System.Xml.XmlNode xmlNodeJust = xmlNode.SelectSingleNode(xPath2);
                        String justCancelamento = "";
                        if (xmlNodeJust != null)
                            justCancelamento = xmlNodeJust.InnerXml.ToString();
                        // An empty justification is treated the same as a missing one.
                        if (String.IsNullOrEmpty(justCancelamento))
                        {
                            msgLog = String.Format("Não foi possível obter a justificafiva do cancelamento contido no arquivo: {0}, conteúdo: {1}.", pNomeArquivo, pXML.InnerXml.ToString());
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                            return;
                        }

                        //Obtem o número do protocolo de cancelamento
                        var xPath3 = isEventoCTe ? "//*[local-name()='detEvento']/*[local-name()='evCancCTe']/*[local-name()='nProt']" : "//*[local-name()='detEvento']/*[local-name()='nProt']";
                        System.Xml.XmlNode xmlNodeProtocolo = xmlNode.SelectSingleNode(xPath3);
                        // A missing node, non-numeric text and a literal 0 all leave numProtocolo
                        // at 0, which is rejected below.
                        long numProtocolo = 0;
                        if (xmlNodeProtocolo != null)
                        {
                            long numProtocoloAux;
                            long.TryParse(xmlNodeProtocolo.InnerXml.ToString(), out numProtocoloAux);
                            numProtocolo = numProtocoloAux;
                        }
                        if (numProtocolo == 0)
                        {
                            msgLog = String.Format("Não foi possível obter o número do protocolo do cancelamento contido no arquivo: {0}, conteúdo: {1}.", pNomeArquivo, pXML.InnerXml.ToString());
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                            return;
                        }

                        // The repository is disposed in the finally block whether or not the
                        // update succeeds.
                        var xmlDocumentoEletronicoRep = new xmldocumentoeletronicoRepositorio(log.GravaLog);
                        try
                        {
                            //Busca os documentos da chave ainda não cancelados.
                            foreach (var xmlAux in xmlDocumentoEletronicoRep.Get(pre => pre.chaveacesso == chaveacesso && pre.numeroprotocolocancelamento == null))
                            {
                                // Only rows with this key and no cancellation protocol yet are
                                // updated, so importing the same event again changes nothing. If
                                // the document itself was never imported, the event matches no row
                                // and is not stored anywhere.
                                xmlAux.dtalt = DateTime.Now;
                                xmlAux.dtcancelamento = dtCancelamento;
                                xmlAux.numeroprotocolocancelamento = numProtocolo;
                                xmlAux.motivocancelamento = justCancelamento;
                                // This flag, together with dtalt, is what
                                // GerarDocumentoXmlDocumentoEletronicoNovo selects when it cancels
                                // the generated conhecimento.
                                xmlAux.cancelardocumentoidee = 1;
                                // The column list limits the update to the five cancellation
                                // fields set above.
                                xmlDocumentoEletronicoRep.Atualizar(xmlAux, "dtalt", "dtcancelamento", "numeroprotocolocancelamento", "motivocancelamento", "cancelardocumentoidee");
                            }
                            // Saved once after all matching rows are updated. With no matches
                            // there is nothing to save.
                            xmlDocumentoEletronicoRep.SaveAll();
                        }
                        finally
                        {
                            if (xmlDocumentoEletronicoRep != null)
                                xmlDocumentoEletronicoRep.Dispose();
                        }
                    }
                }
            }
            else
            {
                //Obtem a tag principal do arquivo
                xmlNode = pXML.GetElementsByTagName("infCte")[0];
                // The CT-e element is looked for by the exact name infCte, and infNFe is the
                // fallback. A document with neither is logged and dropped.
                if (xmlNode == null)
                {
                    xmlNode = pXML.GetElementsByTagName("infNFe")[0];
                    if (xmlNode == null)
                    {
                        msgLog = String.Format("Não foi possível obter a tag principal do xml contido no arquivo: {0}, conteúdo: {1}.", pNomeArquivo, pXML.InnerXml.ToString());
                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                        return;
                    }
                    // Each branch fixes the tipodocumento stored with the row. Only Conhecimento
                    // rows are later picked up for generation.
                    tipoDocumento = (int)TipoDocumento.NFE;
                    // The Id attribute is the type prefix followed by the access key. Removing
                    // "NFe" here, or "CTe" below, leaves just the key digits, for example the
                    // 44-digit NF-e or CT-e key.
                    versao = xmlNode.Attributes["versao"].Value;
                    chaveacesso = xmlNode.Attributes["Id"].Value;
                    chaveacesso = chaveacesso.Replace("NFe", "");
                    // The emitter CNPJ is taken from emit/CNPJ anywhere in the document. An
                    // emitter identified by another element gives an empty string and is rejected
                    // below.
                    System.Xml.XmlNode xmlNodeCNPJEmit = xmlNode.SelectSingleNode("//*[local-name()='emit']/*[local-name()='CNPJ']");
                    cnpj = xmlNodeCNPJEmit == null ? "" : xmlNodeCNPJEmit.InnerXml.ToString();
                }
                else
                {
                    // Same extraction for a CT-e, with the "CTe" prefix removed from Id.
                    tipoDocumento = (int)TipoDocumento.Conhecimento;
                    versao = xmlNode.Attributes["versao"].Value;
                    chaveacesso = xmlNode.Attributes["Id"].Value;
                    chaveacesso = chaveacesso.Replace("CTe", "");
                    System.Xml.XmlNode xmlNodeCNPJEmit = xmlNode.SelectSingleNode("//*[local-name()='emit']/*[local-name()='CNPJ']");
                    cnpj = xmlNodeCNPJEmit == null ? "" : xmlNodeCNPJEmit.InnerXml.ToString();
                }

                //Valida itens obrigatórios.
                if (String.IsNullOrEmpty(chaveacesso))
                {
                    // Each required value, the key, the layout version and the emitter CNPJ, is
                    // checked in turn. The first one missing is logged together with the file name
                    // and content, and nothing is stored.
                    msgLog = String.Format("Não foi possível obter a chave de acesso do xml contido no arquivo: {0}, conteúdo: {1}.", pNomeArquivo, pXML.InnerXml.ToString());
                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                    return;
                }
                if (String.IsNullOrEmpty(versao))
                {
                    msgLog = String.Format("Não foi possível obter a versão do layout do xml contido no arquivo: {0}, conteúdo: {1}, chaveacesso: {2}.", pNomeArquivo, pXML.InnerXml.ToString(), chaveacesso);
                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                    return;
                }
                if (String.IsNullOrEmpty(cnpj))
                {
                    msgLog = String.Format("Não foi possível obter o cnpj do emissor do xml contido no arquivo: {0}, conteúdo: {1}, chaveacesso: {2}.", pNomeArquivo, pXML.InnerXml.ToString(), chaveacesso);
                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                    return;
                }

                // Disposed in the finally block after the lookup and any insert.
                var xmlDocumentoEletronicoRep = new xmldocumentoeletronicoRepositorio(log.GravaLog);
                try
                {
                    //Busca se o xml já existe na tabela
                    var xmlDoc = xmlDocumentoEletronicoRep.Get(pre => pre.chaveacesso == chaveacesso).FirstOrDefault();
                    // Duplicates are detected by access key alone, whatever the grupo, empresa,
                    // filial or import type. The first import of a key wins, and later ones only
                    // log at Debug level.
                    if (xmlDoc == null) //Se não existir realiza a inclusão do xml
                    {
                        //Obtem o sequencia do xml
                        var retornoProcedure = new Repositorio.DAL.Funcoes.fnc_sequenceFuncao(log.GravaLog).ExecuteProcRetorno("fnc_sequence", "sequencia", "'xmldocumentoeletronico'", pGrupo.ToString(), pEmpresa.ToString(), pFilial.ToString(), "NULL", "NULL", "NULL").FirstOrDefault();

                        //Realiza a inclusão
                        var xmlDocumentoEletronico = new Repositorio.Entidades.xmldocumentoeletronico();
                        // sequencia comes from the fnc_sequence call above, scoped to the table
                        // name and to grupo, empresa and filial. Arguments are passed as SQL
                        // literal text, which is why the table name is quoted and the unused
                        // positions are NULL.
                        xmlDocumentoEletronico.grupo = pGrupo;
                        xmlDocumentoEletronico.empresa = pEmpresa;
                        xmlDocumentoEletronico.filial = pFilial;
                        xmlDocumentoEletronico.sequencia = retornoProcedure.sequencia;
                        xmlDocumentoEletronico.dtinc = DateTime.Now;
                        xmlDocumentoEletronico.tipodocumento = tipoDocumento;
                        xmlDocumentoEletronico.cnpjcpfcodigoemissor = cnpj;
                        xmlDocumentoEletronico.versaolayout = versao;
                        xmlDocumentoEletronico.chaveacesso = chaveacesso;
                        // The whole parsed document is stored as text, without indentation or the
                        // XML declaration.
                        xmlDocumentoEletronico.conteudoxml = pXML.InnerXml.ToString();
                        xmlDocumentoEletronico.tipoinclusao = pTipoInclusaoXmlDocumentoEletronico;
                        // NaoGerado makes the row eligible for the generation queries, as long as
                        // dtinc stays within DiaAnteriorGerarDocumento days.
                        xmlDocumentoEletronico.operacao = (Int16)Repositorio.Entidades.enuXmlDocumentoEletronicoOperacao.Incluir;
                        xmlDocumentoEletronico.geradodocumentoidee = (int)Repositorio.Entidades.enuXmlDocumentoEletronicoGeradoDocumentoIDEE.NaoGerado;
                        xmlDocumentoEletronicoRep.Adicionar(xmlDocumentoEletronico);
                        // Each new document is saved on its own, so an exception on a later file
                        // does not roll back earlier inserts.
                        xmlDocumentoEletronicoRep.SaveAll();
                    }
                    else
                    {
                        // A duplicate is not an error and only produces a Debug trace.
                        msgLog = String.Format("Xml já importado, chaveacesso: {0}, arquivo: {1}.", chaveacesso, pNomeArquivo);
                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".IncluirXmlDocumentoEletronico", msgLog);
                    }
                }
                finally
                {
                    if (xmlDocumentoEletronicoRep != null)
                        xmlDocumentoEletronicoRep.Dispose();
                }
            }
        }

        /// <summary>
        /// For each import type it selects stored CT-e rows that are not yet generated and were
        /// included within the day window. Each row gets a unit from the first configuration of its
        /// own grupo/empresa/filial with that type's import flag, and is generated through
        /// fnc_conhecimento_importarxml_gerarcte. On success the document's averbação record, if
        /// one exists, is sent for averbação. Cancellation events are not handled here.
        /// </summary>
        private void GerarDocumentoXmlDocumentoEletronico()
        {
            String msgLog = "";

            try
            {
                // The import types are handled in the order HBSIS, MULTICTE, EMAIL. Each is
                // converted back to int for the queries.
                String[] vetTipoInclusao = new String[] { ((int)enuTipoInclusaoXmlDocumentoEletronico.HBSIS).ToString(), ((int)enuTipoInclusaoXmlDocumentoEletronico.MULTICTE).ToString(), ((int)enuTipoInclusaoXmlDocumentoEletronico.EMAIL).ToString() };

                //Busca os xmls nãos gerados no periodo de DiaAnteriorGerarDocumento
                DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorGerarDocumento);

                // The window counts from the current clock time. With DiaAnteriorGerarDocumento =
                // 3, only rows whose dtinc is at or after this moment minus three days are
                // selected.
                foreach (var tipoInclusao in vetTipoInclusao)
                {
                    int nTipoInclusao = Convert.ToInt32(tipoInclusao);

                    var xmlDocumentoEletronicoRep = new xmldocumentoeletronicoRepositorio(log.GravaLog);

                    try
                    {
                        // This class never changes geradodocumentoidee after the insert. Whether a
                        // row leaves this selection depends on what the database function records.
                        var queryXml = xmlDocumentoEletronicoRep.Get(pxe => pxe.tipoinclusao == nTipoInclusao &&
                                                                               pxe.tipodocumento == (int)TipoDocumento.Conhecimento && //Tipo CTe
                                                                               pxe.geradodocumentoidee == (int)enuXmlDocumentoEletronicoGeradoDocumentoIDEE.NaoGerado &&
                                                                               pxe.dtinc >= dtInclusaoFiltro);
                        foreach (var xmlDoc in queryXml)
                        {
                            // A configuration repository is opened and disposed for every selected
                            // row.
                            var unidConfigRep = new unidade_configuracaoRepositorio(log.GravaLog);
                            try
                            {
                                //Obtem as configurações de unidade
                                Repositorio.Entidades.unidade_configuracao unidC = new Repositorio.Entidades.unidade_configuracao();

                                // The unit is found through the import flag that matches the row's
                                // tipoinclusao. Rows of the EMAIL type, or of any other value, use
                                // importacaoautomaticaemail.
                                if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.HBSIS))
                                {
                                    unidC = unidConfigRep.Get(pre => pre.grupo == xmlDoc.grupo && pre.empresa == xmlDoc.empresa && pre.filial == xmlDoc.filial && pre.importacaoautomaticahbsis == 1).FirstOrDefault();
                                }
                                else if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.MULTICTE))
                                {
                                    unidC = unidConfigRep.Get(pre => pre.grupo == xmlDoc.grupo && pre.empresa == xmlDoc.empresa && pre.filial == xmlDoc.filial && pre.importacaoautomaticamulticte == 1).FirstOrDefault();
                                }
                                else
                                {
                                    unidC = unidConfigRep.Get(pre => pre.grupo == xmlDoc.grupo && pre.empresa == xmlDoc.empresa && pre.filial == xmlDoc.filial && pre.importacaoautomaticaemail == 1).FirstOrDefault();
                                }

                                // Without a configured unit the row is skipped with a warning. The
                                // finally block still disposes the repository.
                                if (unidC == null)
                                {
                                    msgLog = String.Format("Filial não possui unidade configurada para importação, Grupo: {0}, Empresa: {1}, Filial: {2}.", xmlDoc.grupo, xmlDoc.empresa, xmlDoc.filial);
                                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Warning, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);
                                    continue;
                                }

                                //Obtem o usuário relacinado a integração
                                var usuario = "";
                                // The user id recorded on the generated document depends on the
                                // import type. The matching configuration column is converted to
                                // text for the function call.
                                if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.HBSIS))
                                {
                                    usuario = unidC.usuarioinclusaodocumentohbsis.ToString();
                                }
                                else if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.MULTICTE))
                                {
                                    usuario = unidC.usuarioinclusaodocumentomulticte.ToString();
                                }
                                else
                                {
                                    usuario = unidC.usuarioinclusaodocumentoemail.ToString();
                                }

                                //Gera o documento CTe
                                var funcaoRetorno = new Repositorio.DAL.Funcoes.fnc_conhecimento_importarxml_gerarcteFuncao(log.GravaLog).ExecuteProc("fnc_conhecimento_importarxml_gerarcte",
                                                                                                                                                         xmlDoc.grupo.ToString(),
                                                                                                                                                         xmlDoc.empresa.ToString(),
                                                                                                                                                         xmlDoc.filial.ToString(),
                                                                                                                                                         unidC.unidade.ToString(),
                                                                                                                                                         usuario,
                                                                                                                                                         "'" + xmlDoc.chaveacesso.Replace("'", "''") + "'").FirstOrDefault();

                                // Arguments reach the function as SQL literal text. The access key
                                // is quoted and any single quote is doubled, so ab'c is sent as
                                // 'ab''c'. If the function returns no row, reading erro throws and
                                // the method-level catch ends the whole step.
                                if (!funcaoRetorno.erro)//Gerou o documento com sucesso
                                {
                                    //Monta log
                                    msgLog = String.Format("Gerado documento com sucesso, Grupo: {0}, Empresa: {1}, Filial: {2}, Unidade: {3}, DiferenciadorNumero: {4}, Serie: {5}, Numero: {6}.", funcaoRetorno.grupo, funcaoRetorno.empresa, funcaoRetorno.filial, funcaoRetorno.unidade, funcaoRetorno.diferenciadornumero, funcaoRetorno.serie, funcaoRetorno.numero);
                                    // The log identifies the new document by the seven key values
                                    // returned by the function.
                                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);

                                    //Busca a averbação do documento e faz a averbação
                                    var averbSeguroRep = new averbacaoseguroRepositorio(log.GravaLog);

                                    try
                                    {
                                        // Looks up the averbação record with evento 1 whose
                                        // document key fields match the generated conhecimento.
                                        var averbSeguro = averbSeguroRep.Get(pw => pw.tipodocumento == (int)TipoDocumento.Conhecimento && pw.grupo == funcaoRetorno.grupo && pw.empresa == funcaoRetorno.empresa &&
                                                                                   pw.filialdocumento == funcaoRetorno.filial && pw.unidadedocumento == funcaoRetorno.unidade && pw.diferenciadornumerodocumento == funcaoRetorno.diferenciadornumero &&
                                                                                   pw.seriedocumento == funcaoRetorno.serie && pw.numerodocumento == funcaoRetorno.numero && pw.evento == 1).FirstOrDefault();
                                        if (averbSeguro != null)
                                        {
                                            //Obtem os dados da configuração da empresa
                                            var empresaConfigRep = new empresa_configuracaoRepositorio(log.GravaLog);
                                            // The empresa configuration supplies the access key
                                            // sent to the averbação service.
                                            empresa_configuracao empConfig = empresaConfigRep.Find(averbSeguro.grupo, averbSeguro.empresa);

                                            //Faz a solicitação da averbação do documento.
                                            var objAverbacao = new Repositorio.Services.Averbacao.Averbacao();

                                            // No separator is added between EDIWS_RaizUrl and the
                                            // relative service path, so the configured root must
                                            // end with a slash.
                                            var retornoAverb = objAverbacao.AverbarDocumento(ParametroSistema.EDIWS_RaizUrl + @"DrateVio/EDIWS/Averbacao.asmx", empConfig.chaveacessowebservicedocumentoeletronico, averbSeguro.grupo, averbSeguro.empresa, averbSeguro.sequencia);

                                            // The averbação result decides for itself whether it
                                            // is logged and at which level.
                                            if (retornoAverb.gravarlog)
                                                log.GravarLog(retornoAverb.tipolog, retornoAverb.rotina, retornoAverb.mensagem);
                                        }
                                        else
                                        {
                                            // A generated document without an averbação record is
                                            // logged as an error, but the generation itself is
                                            // kept.
                                            msgLog = String.Format("Averbação de seguro não encontrada para o documento, Grupo: {0}, Empresa: {1}, Filial: {2}, Unidade: {3}, DiferenciadorNumero: {4}, Serie: {5}, Numero: {6}.", funcaoRetorno.grupo, funcaoRetorno.empresa, funcaoRetorno.filial, funcaoRetorno.unidade, funcaoRetorno.diferenciadornumero, funcaoRetorno.serie, funcaoRetorno.numero);
                                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);
                                        }
                                    }
                                    finally
                                    {
                                        // Disposed whether or not the averbação call threw.
                                        if (averbSeguroRep != null)
                                            averbSeguroRep.Dispose();
                                    }
                                }
                                else//Ocorreu um problema ao gerar o documento
                                {
                                    //Monta log
                                    msgLog = String.Format("Ocorreu um erro ao gerar o documento, ChaveAcesso: {0}, Erro: {1}.", xmlDoc.chaveacesso, funcaoRetorno.mensagem);
                                    // A reported failure is logged with the function's message,
                                    // and the next row is processed.
                                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);
                                }
                            }
                            finally
                            {
                                //Encerra a conexão
                                if (unidConfigRep != null)
                                    unidConfigRep.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        //Encerra a conexão
                        if (xmlDocumentoEletronicoRep != null)
                            xmlDocumentoEletronicoRep.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any unhandled exception stops the remaining rows and import types of this step.
                String Message = ex.Message == null ? "" : ex.Message.ToString();
                String InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                String StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                String Conexao = System.Text.RegularExpressions.Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                msgLog = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);
            }
        }

        /// <summary>
        /// Works per configured unit rather than per row. For each import type and each unit with
        /// that import flag, it generates every not-yet-generated CT-e row of that type whose
        /// emitter CNPJ matches the unit's filial and whose dtinc is in the window. It then cancels
        /// the unit's conhecimento for every row flagged cancelardocumentoidee whose dtalt is in
        /// the window. Rows are tied to units only through the emitter CNPJ, so units sharing one
        /// filial all see the same rows.
        /// </summary>
        private void GerarDocumentoXmlDocumentoEletronicoNovo()
        {
            String msgLog = "";

            try
            {
                // The same cutoff serves both queries: dtinc for generation and dtalt for
                // cancellation.
                DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorGerarDocumento);
                Repositorio.DAL.Repositorios.unidade_configuracaoRepositorio unidConfigRep;

                // Types run in the order HBSIS, MULTICTE, EMAIL. Each is converted back to int to
                // pick the unit flag and filter the rows.
                String[] vetTipoInclusao = new String[] { ((int)enuTipoInclusaoXmlDocumentoEletronico.HBSIS).ToString(), ((int)enuTipoInclusaoXmlDocumentoEletronico.MULTICTE).ToString(), ((int)enuTipoInclusaoXmlDocumentoEletronico.EMAIL).ToString() };
                foreach (var tipoInclusao in vetTipoInclusao)
                {
                    //Obtem as unidades que importam os arquivos referente ao tipoInclusao
                    int nTipoInclusao = Convert.ToInt32(tipoInclusao);

                    // A new configuration repository for each import type, disposed in the
                    // matching finally block.
                    unidConfigRep = new unidade_configuracaoRepositorio(log.GravaLog);

                    try
                    {
                        // Only the unit filter differs between the three types. Any value other
                        // than HBSIS or MULTICTE falls to the email flag.
                        IQueryable<unidade_configuracao> queryUnidadConfigRep = null;
                        if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.HBSIS))
                        {
                            queryUnidadConfigRep = unidConfigRep.Get(pre => pre.importacaoautomaticahbsis == 1);
                        }
                        else if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.MULTICTE))
                        {
                            queryUnidadConfigRep = unidConfigRep.Get(pre => pre.importacaoautomaticamulticte == 1);
                        }
                        else
                        {
                            queryUnidadConfigRep = unidConfigRep.Get(pre => pre.importacaoautomaticaemail == 1);
                        }

                        // Each unit is processed in turn, with its own XML repository opened
                        // below.
                        foreach (var unidC in queryUnidadConfigRep)
                        {
                            //Obtem o CNPJ
                            var filialRep = new filialRepositorio(log.GravaLog);
                            // Only the filial's cnpj is used, as the emitter filter in both row
                            // queries.
                            var filial = filialRep.Find(unidC.grupo, unidC.empresa, unidC.filial);
                            filialRep.Dispose();

                            //Obtem o usuário relacinado a integração
                            var usuario = "0";
                            // "0" is only the starting value. Each of the three branches replaces
                            // it with the configured user for the import type.
                            if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.HBSIS))
                            {
                                usuario = unidC.usuarioinclusaodocumentohbsis.ToString();
                            }
                            else if (nTipoInclusao == ((int)enuTipoInclusaoXmlDocumentoEletronico.MULTICTE))
                            {
                                usuario = unidC.usuarioinclusaodocumentomulticte.ToString();
                            }
                            else
                            {
                                usuario = unidC.usuarioinclusaodocumentoemail.ToString();
                            }

                            // One XML repository per unit serves both the generation query and the
                            // cancellation query.
                            var xmlDocumentoEletronicoRep = new xmldocumentoeletronicoRepositorio(log.GravaLog);
                            try
                            {
                                var queryXml = xmlDocumentoEletronicoRep.Get(pxe => pxe.tipoinclusao == nTipoInclusao &&
                                                                                    pxe.tipodocumento == (int)TipoDocumento.Conhecimento && //Tipo CTe
                                                                                    pxe.geradodocumentoidee == (int)enuXmlDocumentoEletronicoGeradoDocumentoIDEE.NaoGerado &&
                                                                                    pxe.cnpjcpfcodigoemissor == filial.cnpj &&
                                                                                    pxe.dtinc >= dtInclusaoFiltro);
                                // Rows are generated on the current unit, using its grupo,
                                // empresa, filial and unidade rather than the values stored on the
                                // row.
                                foreach (var xmlDoc in queryXml)
                                {
                                    //Gera o documento CTe
                                    var funcaoRetorno = new Repositorio.DAL.Funcoes.fnc_conhecimento_importarxml_gerarcteFuncao(log.GravaLog).ExecuteProc("fnc_conhecimento_importarxml_gerarcte",
                                                                                                                                                             unidC.grupo.ToString(),
                                                                                                                                                             unidC.empresa.ToString(),
                                                                                                                                                             unidC.filial.ToString(),
                                                                                                                                                             unidC.unidade.ToString(),
                                                                                                                                                             usuario,
                                                                                                                                                             "'" + xmlDoc.chaveacesso.Replace("'", "''") + "'").FirstOrDefault();

                                    // Same literal-text argument rules as in the older method. The
                                    // key is quoted with single quotes doubled, and an empty
                                    // result makes reading erro throw into the method-level catch.
                                    if (!funcaoRetorno.erro)//Gerou o documento com sucesso
                                    {
                                        //Monta log
                                        msgLog = String.Format("Gerado documento com sucesso, Grupo: {0}, Empresa: {1}, Filial: {2}, Unidade: {3}, DiferenciadorNumero: {4}, Serie: {5}, Numero: {6}.", funcaoRetorno.grupo, funcaoRetorno.empresa, funcaoRetorno.filial, funcaoRetorno.unidade, funcaoRetorno.diferenciadornumero, funcaoRetorno.serie, funcaoRetorno.numero);
                                        // This overload also records the document type and the
                                        // seven key values, so the entry can be found from the
                                        // generated document.
                                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog, null, (int)TipoDocumento.Conhecimento, funcaoRetorno.grupo, funcaoRetorno.empresa, funcaoRetorno.filial, funcaoRetorno.unidade, funcaoRetorno.diferenciadornumero, funcaoRetorno.serie, funcaoRetorno.numero);

                                        //Busca a averbação do documento e faz a averbação
                                        var averbSeguroRep = new averbacaoseguroRepositorio(log.GravaLog);

                                        try
                                        {
                                            // The averbação record with evento 1 is matched on
                                            // every document key field returned by the function.
                                            var averbSeguro = averbSeguroRep.Get(pw => pw.tipodocumento == (int)TipoDocumento.Conhecimento && pw.grupo == funcaoRetorno.grupo && pw.empresa == funcaoRetorno.empresa &&
                                                                                       pw.filialdocumento == funcaoRetorno.filial && pw.unidadedocumento == funcaoRetorno.unidade && pw.diferenciadornumerodocumento == funcaoRetorno.diferenciadornumero &&
                                                                                       pw.seriedocumento == funcaoRetorno.serie && pw.numerodocumento == funcaoRetorno.numero && pw.evento == 1).FirstOrDefault();
                                            if (averbSeguro != null)
                                            {
                                                //Obtem os dados da configuração da empresa
                                                var empresaConfigRep = new empresa_configuracaoRepositorio(log.GravaLog);
                                                empresa_configuracao empConfig = empresaConfigRep.Find(averbSeguro.grupo, averbSeguro.empresa);
                                                // The configuration repository is released right
                                                // after the lookup, before the averbação call.
                                                empresaConfigRep.Dispose();

                                                //Faz a solicitação da averbação do documento.
                                                var objAverbacao = new Repositorio.Services.Averbacao.Averbacao();

                                                // The service address is the configured root plus a
                                                // fixed relative path, so the root must end with a
                                                // slash.
                                                var retornoAverb = objAverbacao.AverbarDocumento(ParametroSistema.EDIWS_RaizUrl + @"DrateVio/EDIWS/Averbacao.asmx", empConfig.chaveacessowebservicedocumentoeletronico, averbSeguro.grupo, averbSeguro.empresa, averbSeguro.sequencia);

                                                // When the averbação result asks to be logged, its
                                                // own level and routine are used, tagged with the
                                                // document keys.
                                                if (retornoAverb.gravarlog)
                                                    log.GravarLog(retornoAverb.tipolog, retornoAverb.rotina, retornoAverb.mensagem, null, (int)TipoDocumento.Conhecimento, funcaoRetorno.grupo, funcaoRetorno.empresa, funcaoRetorno.filial, funcaoRetorno.unidade, funcaoRetorno.diferenciadornumero, funcaoRetorno.serie, funcaoRetorno.numero);
                                            }
                                            else
                                            {
                                                // A missing averbação record is logged as an error.
                                                // The generated document is kept.
                                                msgLog = String.Format("Averbação de seguro não encontrada para o documento, Grupo: {0}, Empresa: {1}, Filial: {2}, Unidade: {3}, DiferenciadorNumero: {4}, Serie: {5}, Numero: {6}.", funcaoRetorno.grupo, funcaoRetorno.empresa, funcaoRetorno.filial, funcaoRetorno.unidade, funcaoRetorno.diferenciadornumero, funcaoRetorno.serie, funcaoRetorno.numero);
                                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);
                                            }
                                        }
                                        finally
                                        {
                                            // Disposed even when the averbação call throws.
                                            if (averbSeguroRep != null)
                                                averbSeguroRep.Dispose();
                                        }
                                    }
                                    else//Ocorreu um problema ao gerar o documento
                                    {
                                        //Monta log
                                        msgLog = String.Format("Ocorreu um erro ao gerar o documento, ChaveAcesso: {0}, Erro: {1}.", xmlDoc.chaveacesso, funcaoRetorno.mensagem);
                                        // A generation failure reported by the function is logged
                                        // with its message, and the next row follows.
                                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);
                                    }
                                }

                                //Busca os xmls de cancelamento baixado do portal sefaz.
                                var queryXmlCancelado = xmlDocumentoEletronicoRep.Get(pxe => pxe.tipoinclusao == nTipoInclusao &&
                                                                                    pxe.tipodocumento == (int)TipoDocumento.Conhecimento && //Tipo CTe
                                                                                    pxe.cancelardocumentoidee == 1 &&
                                                                                    pxe.cnpjcpfcodigoemissor == filial.cnpj &&
                                                                                    pxe.dtalt >= dtInclusaoFiltro);
                                // Selects the rows marked by a cancellation event in
                                // IncluirXmlDocumentoEletronico. This class never clears
                                // cancelardocumentoidee, so the same row is selected on every run
                                // until its dtalt falls out of the window.
                                foreach (var xmlDoc in queryXmlCancelado)
                                {
                                    //Busca todos os documntos procurando se a chaveacesso do xml confere com a chaveAcesso.
                                    var conhecimentoRep = new conhecimentoRepositorio(log.GravaLog);
                                    try
                                    {
                                        // Only a conhecimento of this exact unit, with the same
                                        // CT-e key and tipoinclusao Unidocs, is cancelled.
                                        // Conhecimentos with other tipoinclusao values are left
                                        // untouched.
                                        var conhecimento = conhecimentoRep.Get(pconhe => pconhe.grupo == unidC.grupo &&
                                                                                        pconhe.empresa == unidC.empresa &&
                                                                                        pconhe.filial == unidC.filial &&
                                                                                        pconhe.unidade == unidC.unidade &&
                                                                                        pconhe.chaveacessocte == xmlDoc.chaveacesso &&
                                                                                        pconhe.tipoinclusao == (int)enuTipoConhecimentoCTe.Unidocs).FirstOrDefault();
                                        // With no matching conhecimento nothing is cancelled and
                                        // nothing is logged.
                                        if (conhecimento != null)
                                        {
                                            //Faz o cancelamento do documento 
                                            var funcaoRetorno = new Repositorio.DAL.Funcoes.fnc_cancelar_documento_importadoxmlFuncao(log.GravaLog).ExecuteProc("fnc_cancelar_documento_importadoxml",
                                                                                                                                             "6", //Conhecimento
                                                                                                                                             conhecimento.grupo.ToString(),
                                                                                                                                             conhecimento.empresa.ToString(),
                                                                                                                                             conhecimento.filial.ToString(),
                                                                                                                                             conhecimento.unidade.ToString(),
                                                                                                                                             "NULL",
                                                                                                                                             conhecimento.diferenciadornumero.ToString(),
                                                                                                                                             conhecimento.serie.ToString(),
                                                                                                                                             conhecimento.numero.ToString(),
                                                                                                                                             "NULL",
                                                                                                                                             conhecimento.usuarioemissor.ToString(),
                                                                                                                                             "'" + xmlDoc.motivocancelamento.ToString().Replace("'", "''") + "'",
                                                                                                                                             "'" + Convert.ToDateTime(xmlDoc.dtcancelamento).ToString("yyyy-MM-dd HH:mm:ss") + "'",
                                                                                                                                             xmlDoc.numeroprotocolocancelamento.ToString()).FirstOrDefault();

                                            // The cancellation function receives literal SQL text.
                                            // The justification is quoted with single quotes
                                            // doubled, the cancellation date is sent as
                                            // 'yyyy-MM-dd HH:mm:ss', and the positions marked NULL
                                            // are sent as the keyword itself.
                                            if (funcaoRetorno.erro)
                                            {
                                                // A failed cancellation is logged against the
                                                // conhecimento's keys. Nothing else is changed here.
                                                msgLog = String.Format("Ocorreu um erro ao cancelar o documento, ChaveAcesso: {0}, Erro: {1}.", xmlDoc.chaveacesso, funcaoRetorno.mensagem);
                                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog, null, (int)TipoDocumento.Conhecimento, conhecimento.grupo, conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero);
                                            }
                                            else
                                            {
                                                //Monta log
                                                msgLog = String.Format("Cancelado documento com sucesso, Grupo: {0}, Empresa: {1}, Filial: {2}, Unidade: {3}, DiferenciadorNumero: {4}, Serie: {5}, Numero: {6}.", conhecimento.grupo, conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero);
                                                // A successful cancellation is logged at Debug
                                                // level, tagged with the document keys.
                                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog, null, (int)TipoDocumento.Conhecimento, conhecimento.grupo, conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero);

                                                //Verifica se cancelou e se o doc está averbado, tras o retorno da função cancelar doc para cá.
                                                if (funcaoRetorno.averbar)
                                                {
                                                    //Obtem os dados da configuração da empresa
                                                    var empresaConfigRep = new empresa_configuracaoRepositorio(log.GravaLog);
                                                    // The averbação access key comes from the unit's
                                                    // empresa configuration, not from the averbação ids
                                                    // the function returned.
                                                    empresa_configuracao empConfig = empresaConfigRep.Find(unidC.grupo, unidC.empresa);

                                                    //Faz a solicitação da averbação do documento.
                                                    var objAverbacao = new Repositorio.Services.Averbacao.Averbacao();
                                                    // When averbar is true, the function must return all
                                                    // three averbação ids, because each nullable is read
                                                    // with Value.
                                                    var retornoAverbacao = objAverbacao.AverbarDocumento(ParametroSistema.EDIWS_RaizUrl + @"DrateVio/EDIWS/Averbacao.asmx", empConfig.chaveacessowebservicedocumentoeletronico, funcaoRetorno.grupoaverbacao.Value, funcaoRetorno.empresaaverbacao.Value, funcaoRetorno.sequenciaaverbacao.Value);

                                                    // As with generation, the averbação result decides
                                                    // whether and how it is logged.
                                                    if (retornoAverbacao.gravarlog)
                                                        log.GravarLog(retornoAverbacao.tipolog, retornoAverbacao.rotina, retornoAverbacao.mensagem);
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        //Encerra a conexão
                                        if (conhecimentoRep != null)
                                            conhecimentoRep.Dispose();
                                    }
                                }
                            }
                            finally
                            {
                                //Encerra a conexão
                                if (xmlDocumentoEletronicoRep != null)
                                    xmlDocumentoEletronicoRep.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        //Encerra a conexão
                        if (unidConfigRep != null)
                            unidConfigRep.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown in any type or unit. The remaining units and types are
                // not processed in this run.
                String Message = ex.Message == null ? "" : ex.Message.ToString();
                String InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                String StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                String Conexao = System.Text.RegularExpressions.Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                msgLog = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarDocumentoXmlDocumentoEletronico", msgLog);
            }
        }

        #endregion
    }
}
