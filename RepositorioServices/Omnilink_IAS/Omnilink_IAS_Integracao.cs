/*
 * Connects to a tracker's TCP server and reads from it in an endless loop. Each chunk, together
 * with any leftover text from the previous round, goes to the database function
 * fnc_omnilink_tratamento_xml, and the leftover that function returns is fed into the next call.
 * Host and port come from a cadastro_vinculo_parametro record that matches the tracker code in the
 * settings. SalvarXML and ExcluirXML store and purge raw XML rows. Failures go to the Windows
 * event log and to the service log, with the connection string's password masked.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Configuration;
using System.Xml;
using System.Diagnostics;
using System.Threading;
using Repositorio.DAL.Repositorios;
using Repositorio.DAL.Funcoes;
using Repositorio.Services.Maintenance;
using Repositorio.Entidades;
using Repositorio.Util;
using static Repositorio.Services.Maintenance.Enums;

namespace Repositorio.Services.Omnilink_IAS
{
    public class Omnilink_IAS_Integracao
    {
        /// <summary>
        /// Settings built from the event log names; this class reads CnpjCpfCodigoRastreadora,
        /// TempoBuscarDadosServer and diaManterXML from it.
        /// </summary>
        public PelvivioOmnilink_IAS ParametroSistema;
        /// <summary>
        /// Service log writer; its GravaLog is also passed to each repository and function object
        /// created here.
        /// </summary>
        private LogIncluir log;

        /// <summary>
        /// The event log name and source are shared by the settings object, the log writer and
        /// every EventoWindows.GravarEvento call in this class.
        /// </summary>
        private static string EventoWindowsLog = "PelvivioOmnilink_IAS";
        private static string EventoWindowsFonte = "ServicoIntegracaoOmnilink_IAS";

        public Omnilink_IAS_Integracao()
        {
            ParametroSistema = new PelvivioOmnilink_IAS(Omnilink_IAS_Integracao.EventoWindowsLog, Omnilink_IAS_Integracao.EventoWindowsFonte);
            log = new LogIncluir(enuCodigoServico.PelvivioOmnilink_IAS, Omnilink_IAS_Integracao.EventoWindowsLog, Omnilink_IAS_Integracao.EventoWindowsFonte);
        }

        /// <summary>
        /// Runs until something stops it: it returns only when the tracker configuration is
        /// missing, when the first connection fails, or when an exception escapes the read loop
        /// (for example a failed reconnect). In every case after connecting, the finally block
        /// closes or reports the socket.
        /// </summary>
        public void ExecutarProcedimento()
        {
            string erro = "";

            // Left unassigned here; every path that reaches the later blocks has assigned it at
            // the connection step, because the earlier catches return.
            TcpClient TcpClient;
            cadastro_vinculo_parametro cadastro_vinculo_parametro = null;

            try
            {
                using (cadastro_vinculo_parametroRepositorio cadastro_vinculo_parametroRepositorio = new cadastro_vinculo_parametroRepositorio(log.GravaLog))
                {
                    // All three conditions must match, and only the first matching record is used
                    // if there are several.
                    cadastro_vinculo_parametro = cadastro_vinculo_parametroRepositorio.Get(x => x.cnpjcpfcodigo == this.ParametroSistema.CnpjCpfCodigoRastreadora && x.vinculo == 22 && x.tiposervidorintegracaorastreadora == 6).FirstOrDefault();
                    if (cadastro_vinculo_parametro == null)
                    {
                        erro = string.Format("Não foi possível encontrar os dados da rastreadora: {0}.", ParametroSistema.CnpjCpfCodigoRastreadora);
                        log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", erro);
                        return;
                    }
                    if (string.IsNullOrEmpty(cadastro_vinculo_parametro.hostrastreadora))
                    {
                        erro = string.Format("Não foi definido o host para conexão nas configurações da rastreadora: {0}.", ParametroSistema.CnpjCpfCodigoRastreadora);
                        log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", erro);
                        return;
                    }
                    // The port is nullable; this check is what lets the connection step below use
                    // .Value without throwing.
                    if (cadastro_vinculo_parametro.portarastreadora == null)
                    {
                        erro = string.Format("Não foi definido a porta para conexão nas configurações da rastreadora: {0}.", ParametroSistema.CnpjCpfCodigoRastreadora);
                        log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", erro);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                string Error_Message = ex.Message == null ? "" : ex.Message.ToString();
                string Error_InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string Error_StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                // Masks credentials before they reach the event log. For example
                // "Server=x;Password=abc;" becomes "Server=x;Password=***;", because the match
                // runs from the key up to the next semicolon, ignoring case.
                string StringConnection = System.Text.RegularExpressions.Regex.Replace(System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");

                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Error_Message, Error_InnerException, Error_StackTrace, StringConnection), EventLogEntryType.Error);

                erro = string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Error_Message, Error_InnerException, Error_StackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", erro);
                return;
            }

            //Montar Conexao
            try
            {
                // This TcpClient constructor connects synchronously. Refused or unreachable hosts
                // raise SocketException, which is logged at Informacao level and ends the method.
                TcpClient = new TcpClient(cadastro_vinculo_parametro.hostrastreadora, cadastro_vinculo_parametro.portarastreadora.Value);
            }
            catch (SocketException)
            {
                erro = string.Format("Não foi possível se conectar ao servidor.");

                log.GravarLog(enuTipoLog.Informacao, this.ToString() + ".ExecutarProcedimento", erro);
                return;
            }

            try
            {
                // xmlConteudo holds the latest raw chunk. textoSobra carries the function's
                // returned textosobra into the next call and is emptied after an error result.
                String xmlConteudo = "";
                String textoSobra = "";
                while (true)
                {
                    try
                    {
                        // Blocks until bytes arrive. A single read is not aligned to messages,
                        // since TCP has no boundaries, which is why leftover text is passed back
                        // to the database.
                        xmlConteudo = Receive(TcpClient);

                        using (fnc_omnilink_tratamento_xmlFuncao fnc_omnilink_tratamento_xmlFuncao = new fnc_omnilink_tratamento_xmlFuncao(log.GravaLog))
                        {
                            // Both strings are embedded as SQL literals by doubling single quotes,
                            // so a'b is sent as 'a''b', and null is sent as ''. Only the first
                            // returned row is used.
                            fnc_omnilink_tratamento_xml fnc_omnilink_tratamento_xml = fnc_omnilink_tratamento_xmlFuncao.ExecuteProc("fnc_omnilink_tratamento_xml", "'" + (xmlConteudo ?? "").Replace("'", "''") + "'", "'" + (textoSobra ?? "").Replace("'", "''") + "'").FirstOrDefault();
                            if (fnc_omnilink_tratamento_xml.erro == true)
                            {
                                erro = fnc_omnilink_tratamento_xml.mensagem;
                                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", erro);

                                // After an error result, the next call starts with no leftover
                                // text.
                                textoSobra = "";
                            }
                            else
                            {
                                erro = fnc_omnilink_tratamento_xml.mensagem;
                                log.GravarLog(enuTipoLog.Informacao, this.ToString() + ".ExecutarProcedimento", erro);

                                // On success, the unconsumed tail returned by the function is
                                // kept, so it is joined with the next chunk.
                                textoSobra = fnc_omnilink_tratamento_xml.textosobra;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string Error_Message = ex.Message == null ? "" : ex.Message.ToString();
                        string Error_InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                        string Error_StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                        string StringConnection = System.Text.RegularExpressions.Regex.Replace(System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");

                        EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Error_Message, Error_InnerException, Error_StackTrace, StringConnection), EventLogEntryType.Error);

                        // Any failure in receiving or processing drops the socket and opens a new
                        // one to the same host and port. If the new connection throws, the outer
                        // catch logs it and the loop ends. TcpClient still refers to the closed
                        // client, so finally reports "Concluindo processo".
                        TcpClient.Close();
                        TcpClient = new TcpClient(cadastro_vinculo_parametro.hostrastreadora, cadastro_vinculo_parametro.portarastreadora.Value);
                    }

                    // The pause runs after every iteration, including ones that just reconnected,
                    // which throttles reconnect attempts too.
                    Thread.Sleep(ParametroSistema.TempoBuscarDadosServer);
                }
            }
            catch (Exception ex)
            {
                string Error_Message = ex.Message == null ? "" : ex.Message.ToString();
                string Error_InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string Error_StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                string StringConnection = System.Text.RegularExpressions.Regex.Replace(System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");

                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Error_Message, Error_InnerException, Error_StackTrace, StringConnection), EventLogEntryType.Error);

                erro = string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Error_Message, Error_InnerException, Error_StackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", erro);
            }
            finally
            {
                // Connected reflects the state as of the last socket operation, so a peer that
                // already closed is reported as concluding rather than closed again.
                if (TcpClient.Connected)
                {
                    erro = "Desconectando do server.";
                    log.GravarLog(enuTipoLog.Informacao, this.ToString() + ".ExecutarProcedimento", erro);

                    TcpClient.Close();
                }
                else
                {
                    erro = "Concluindo processo.";
                    log.GravarLog(enuTipoLog.Informacao, this.ToString() + ".ExecutarProcedimento", erro);
                }
            }
        }

        /// <summary>
        /// Performs exactly one Read of up to ReceiveBufferSize bytes and decodes only the bytes
        /// actually read as UTF-8. A zero-byte read means the server closed the stream; it is
        /// raised as IOException so the caller's loop reconnects. When the stream is not readable,
        /// an empty string is returned and the caller still sends it to the database function.
        /// </summary>
        public string Receive(TcpClient tcpClient)
        {
            String stringReceive;
            NetworkStream network = tcpClient.GetStream();

            if (network.CanRead)
            {
                byte[] arrayBytesReceive = new Byte[tcpClient.ReceiveBufferSize];

                int bytesLidos = network.Read(arrayBytesReceive, 0, tcpClient.ReceiveBufferSize);
                if (bytesLidos == 0)
                    throw new System.IO.IOException("A conexão foi encerrada pelo servidor.");

                stringReceive = System.Text.Encoding.UTF8.GetString(arrayBytesReceive, 0, bytesLidos);

                // The raw text is written at Debug level before it is returned.
                log.GravarLog(enuTipoLog.Debug, this.ToString() + ".Receive", stringReceive);

                return stringReceive;
            }
            else
            {
                string erro = String.Format("Não é possível ler dados a partir deste fluxo.");
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".Receive", erro);

                return "";
            }
        }

        /// <summary>
        /// Saves one raw XML message as a new xmlomnilink_ias row, filling codmsg when a CodMsg
        /// value can be found. Parsing problems never stop the insert.
        /// </summary>
        public void SalvarXML(string ConteudoXml)
        {
            string codMsg = "";

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities referenced by
                // the message.
                doc.XmlResolver = null;
                doc.LoadXml(ConteudoXml);

                // Indexing an empty node list returns null here rather than throwing, so messages
                // without TeleEvento leave codMsg empty.
                XmlNode node = doc.GetElementsByTagName("TeleEvento")[0];
                if (node != null)
                {
                    // The // path searches from the document root, so the first CodMsg anywhere in
                    // the document is taken whenever a TeleEvento element exists. local-name()
                    // matches it regardless of namespace prefix.
                    XmlNode nodeTelemetria = node.SelectSingleNode("//*[local-name()='CodMsg']");
                    if (nodeTelemetria != null)
                    {
                        codMsg = nodeTelemetria.InnerXml.ToString();
                    }
                }
            }
            catch (Exception) { }

            // Reached even when parsing failed in the empty catch above; the row is then stored
            // with an empty codmsg and the unparsed content.
            try
            {
                using (xmlomnilink_iasRepositorio xmlomnilink_iasRepositorio = new xmlomnilink_iasRepositorio(log.GravaLog))
                {
                    xmlomnilink_ias xmlomnilink_ias = new xmlomnilink_ias();

                    // The key comes from the named database sequence rather than from the entity,
                    // so the insert needs that sequence to exist.
                    xmlomnilink_ias.sequencia = xmlomnilink_iasRepositorio.NextVal("xmlomnilink_ias_seq", "manutencao");
                    xmlomnilink_ias.codmsg = codMsg;
                    xmlomnilink_ias.conteudoxml = ConteudoXml;
                    xmlomnilink_ias.dtinc = DateTime.Now;
                    xmlomnilink_ias.situacaoprocessado = 1;

                    xmlomnilink_iasRepositorio.Adicionar(xmlomnilink_ias);
                    xmlomnilink_iasRepositorio.SaveAll();
                }
            }
            catch (Exception ex)
            {
                string Error_Message = ex.Message == null ? "" : ex.Message.ToString();
                string Error_InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string Error_StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                string StringConnection = System.Text.RegularExpressions.Regex.Replace(System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");

                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Error_Message, Error_InnerException, Error_StackTrace, StringConnection), EventLogEntryType.Error);

                // Insert failures are logged under the ExecutarProcedimento label and not
                // rethrown, so the caller cannot tell the row was not saved.
                string erro = string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Error_Message, Error_InnerException, Error_StackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", erro);
            }
        }

        /// <summary>
        /// Purges stored XML rows through the repository, passing null and the diaManterXML
        /// retention setting. Errors are logged and swallowed, like in SalvarXML.
        /// </summary>
        public void ExcluirXML()
        {
            try
            {
                using (xmlomnilink_iasRepositorio xmlomnilink_iasRepositorio = new xmlomnilink_iasRepositorio(log.GravaLog))
                {
                    xmlomnilink_iasRepositorio.ExcluirXML(null, ParametroSistema.diaManterXML);
                }
            }
            catch (Exception ex)
            {
                string Error_Message = ex.Message == null ? "" : ex.Message.ToString();
                string Error_InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string Error_StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                string StringConnection = System.Text.RegularExpressions.Regex.Replace(System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");

                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Error_Message, Error_InnerException, Error_StackTrace, StringConnection), EventLogEntryType.Error);

                string erro = string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Error_Message, Error_InnerException, Error_StackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", erro);
            }
        }
    }
}
