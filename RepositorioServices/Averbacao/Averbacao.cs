/*
 * Finds pending CT-e insurance endorsement records and sends each eligible one to an endorsement
 * web service, logging every outcome. VerificarAverbacaoPendente reads the error codes flagged for
 * reprocessing, selects recent records in situation 1 (and situation 3 when any such codes exist),
 * and filters out situation 3 records whose stored response carries none of those codes. It also
 * skips documents already listed in a manifest composition. The rest go through AverbarDocumento,
 * whose result object tells the caller what to log. Per-record exceptions are logged and the loop
 * moves on; failures outside the loop end the run after logging.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Repositorio.Util;

namespace Repositorio.Services.Averbacao
{
    public class Averbacao
    {
        #region Construtor

        public Averbacao()
        {
            // ParametroSistema is already set here because field initializers run before the
            // constructor body, so the URL comes from the parameter service created on the field
            // below.
            cUrlWebService = ParametroSistema.UrlAverbacao;
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Static, so both names exist before the instance field initializers below pass them to
        /// the parameter and log objects.
        /// </summary>
        private static String EventoWindowsLog = "AverbacaoService";
        private static String EventoWindowsFonte = "ServicoAverbacao";
        private String cUrlWebService;

        #endregion

        #region Objetos Locais

        /// <summary>
        /// Public, so callers can read the same parameters (URL, day window, minute delay) that the
        /// pending check uses.
        /// </summary>
        public Maintenance.AverbacaoService ParametroSistema = new Maintenance.AverbacaoService(EventoWindowsLog, EventoWindowsFonte);
        private Maintenance.LogIncluir log = new Repositorio.Services.Maintenance.LogIncluir(Maintenance.Enums.enuCodigoServico.AverbacaoService, EventoWindowsLog, EventoWindowsFonte);

        #endregion

        #region Metodos Publicos

        public void VerificarAverbacaoPendente()
        {
            DAL.Repositorios.empresa_configuracaoRepositorio repEmpConfig = new DAL.Repositorios.empresa_configuracaoRepositorio(log.GravaLog);
            DAL.Repositorios.manifesto_composicaoRepositorio repManifestoComposicao = new DAL.Repositorios.manifesto_composicaoRepositorio(log.GravaLog);
            String msgLog = "";

            try
            {
                // Loads the administrator error codes whose reprocessing flag equals 1; only
                // situation 3 records whose stored response contains one of these codes are sent
                // again.
                var listaerroretorno = new DAL.Repositorios.averbacaoseguro_listaerroRepositorio(log.GravaLog).Get(x => x.servicoreprocessarerro == 1);
                var codigoerro = listaerroretorno.Select(x => x.codigoerroadministradora).ToList();

                using (DAL.Repositorios.averbacaoseguroRepositorio repAverbacaoSeguro = new DAL.Repositorios.averbacaoseguroRepositorio(log.GravaLog))
                {
                    // Situation 3 is included by default; the check below narrows this to
                    // situation 1 when no reprocessing codes exist.
                    Int32[] situacaoAverbar = { 1, 3 };
                    // For example, with DiasAnterior = 3 only documents issued within the last
                    // three days are considered.
                    DateTime dtEmissaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiasAnterior);
                    // Waits before picking up new records: with MinutosInclusao = 10, a record
                    // inserted five minutes ago is left for a later run.
                    DateTime dtInclusaoFiltro = DateTime.Now - new TimeSpan(0, ParametroSistema.MinutosInclusao, 0);

                    if (codigoerro.Count() == 0)
                    {
                        situacaoAverbar = new Int32[] { 1 };
                    }

                    // Selects CT-e records only, inside both time windows and with a situation in
                    // situacaoAverbar; the query runs while the repository is still open inside
                    // the using block.
                    foreach (var averbacao in repAverbacaoSeguro.Get(x => x.tipodocumento == (int)Maintenance.Enums.enuTipoDocumento.CTe &&
                                                                          x.dtemissaodocumento >= dtEmissaoFiltro &&
                                                                          x.dtinc <= dtInclusaoFiltro &&
                                                                          situacaoAverbar.Contains(x.situacao)))
                    {
                        try
                        {
                            // A situation 3 record with an empty stored response skips this check
                            // and is sent the same way as a situation 1 record.
                            if (averbacao.situacao == 3 && !String.IsNullOrEmpty(averbacao.xmlretorno))
                            {
                                var msgValida = false;

                                // If the list is empty, a situation 3 record is always skipped here
                                // and never sent again.
                                if (codigoerro.Count() == 0) //Nenhum erro para reprocessar;
                                {
                                    continue;
                                }

                                // Lazy quantifiers capture the first CODIGO inside each
                                // ERRODETALHE block; for example
                                // "<ERRODETALHE><CODIGO>123</CODIGO></ERRODETALHE>" yields "123".
                                var pattern = @"<ERRODETALHE>.*?<CODIGO>(.*?)</CODIGO>.*?</ERRODETALHE>";
                                // Line breaks are removed because "." in the pattern does not
                                // match a newline without the Singleline option, so blocks spread
                                // over several lines would not match.
                                averbacao.xmlretorno = averbacao.xmlretorno.Replace("\r", "");
                                averbacao.xmlretorno = averbacao.xmlretorno.Replace("\n", "");

                                // IgnoreCase applies only to the tag names; the captured code is
                                // then compared with the list using case-sensitive string
                                // equality.
                                var match = Regex.Match(averbacao.xmlretorno, pattern, RegexOptions.IgnoreCase);

                                // Walks every error block in turn and stops at the first code that
                                // is flagged for reprocessing; if no block matches, msgValida
                                // stays false.
                                while (match.Success)
                                {
                                    var codigoErroRetorno = match.Groups[1].Value;

                                    if (codigoerro.Contains(codigoErroRetorno))  //Reprocessar caso o ErroRetorno esteja na flag Reprocessar Erro da tabela "averbacaoseguro_listaerro";
                                    {
                                        msgValida = true;
                                        break;
                                    }
                                    match = match.NextMatch();
                                }

                                if (!msgValida)
                                {
                                    continue;
                                }
                            }

                            // The company configuration provides the access key sent to the web
                            // service.
                            var empConfig = repEmpConfig.Find(averbacao.grupo, averbacao.empresa);

                            // Matches the document on every key field; if any manifest composition
                            // row exists, the document counts as manifested.
                            var manifestoComposicao = repManifestoComposicao.Get(x => x.tipodocumento == (int)Maintenance.Enums.enuTipoDocumento.CTe &&
                                                                                      x.grupo == averbacao.grupo &&
                                                                                      x.empresa == averbacao.empresa &&
                                                                                      x.filialdocumento == averbacao.filialdocumento &&
                                                                                      x.unidadedocumento == averbacao.unidadedocumento &&
                                                                                      x.diferenciadornumerodocumento == averbacao.diferenciadornumerodocumento &&
                                                                                      x.seriedocumento == averbacao.seriedocumento &&
                                                                                      x.numerodocumento == averbacao.numerodocumento)
                                                          .FirstOrDefault();

                            // Only documents that are not in a manifest are sent; manifested ones
                            // get just a debug log entry.
                            if (manifestoComposicao == null)
                            {
                                var retornoAverbarDocumento = AverbarDocumento(cUrlWebService,
                                                                               empConfig.chaveacessowebservicedocumentoeletronico,
                                                                               averbacao.grupo,
                                                                               averbacao.empresa,
                                                                               averbacao.sequencia);
                                // The outcome is logged under the automatic reprocessing process
                                // with the record's group, company and sequence, so entries can be
                                // traced back to the record.
                                if (retornoAverbarDocumento.gravarlog)
                                {
                                    log.GravarLog(retornoAverbarDocumento.tipolog, retornoAverbarDocumento.rotina, retornoAverbarDocumento.mensagem,
                                                  null, (int)Maintenance.Enums.enuProcessos.ReprocessarAverbacaoAutomaticamente,
                                                  averbacao.grupo, averbacao.empresa, null, null, null, null, averbacao.sequencia);
                                }
                            }
                            else
                            {
                                msgLog = string.Format("Documento manifestado não será averbado, Averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}.", averbacao.grupo, averbacao.empresa, averbacao.sequencia);
                                // ToString() is not overridden in this class, so the routine name
                                // starts with the type's full name.
                                log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, ToString() + ".VerificarAverbacaoPendente", msgLog,
                                              iEnumProcesso: (int)Maintenance.Enums.enuProcessos.ReprocessarAverbacaoAutomaticamente,
                                              gGrupo: averbacao.grupo, gEmpresa: averbacao.empresa, gSequencia: averbacao.sequencia);
                            }
                        }
                        catch (Exception ex)
                        {
                            // This catch covers one record only, so a failure in one document (web
                            // service call, lookup or logging) does not stop the loop for the
                            // rest.
                            var erro = ex.Message == null ? "" : ex.Message.ToString();
                            var erroInternal = ex.InnerException == null ? "" : ex.InnerException.ToString();
                            var erroStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                            // Errors go both to the Windows event log and to the service log,
                            // which means they are still recorded if either one fails.
                            EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte,
                                                       string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}",
                                                       erro, erroInternal, erroStackTrace), EventLogEntryType.Error);

                            msgLog = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine +
                                                   " StackTrace: {2}",
                                                   erro, erroInternal, erroStackTrace);
                            log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".VerificarAverbacaoPendente", msgLog);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when loading the error list or running the record query fails, ending
                // this run.
                var erro = ex.Message == null ? "" : ex.Message.ToString();
                var erroInternal = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var erroStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte,
                                           string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}",
                                           erro, erroInternal, erroStackTrace), EventLogEntryType.Error);

                msgLog = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine +
                                       " StackTrace: {2}",
                                        erro, erroInternal, erroStackTrace);
                log.GravarLog(Maintenance.Enums.enuTipoLog.Error, ToString() + ".VerificarAverbacaoPendente", msgLog);
            }

            // Both repositories are disposed here after the try and the catch, because every
            // exception is caught above; the endorsement repository is already disposed by its
            // using block.
            repEmpConfig.Dispose();
            repManifestoComposicao.Dispose();
        }

        /// <summary>
        /// Sends one record by group, company and sequence, and turns the service's SituacaoEnvio
        /// into a log type and message for the caller; exceptions from the call are not caught here
        /// and go to the caller's per-record catch.
        /// </summary>
        public retornoaverbardocumento AverbarDocumento(String pUrlWebService, String pChaveAcessoWebServiceDocumentoEletronico, Int32 pGrupo,
                                                        Int32 pEmpresa, Int64 pSequencia)
        {
            WS.Averbacao.Averbacao averbacao = new WS.Averbacao.Averbacao();

            // The client's address is replaced by the configured URL on each call, so every
            // request goes to the URL passed in.
            averbacao.Url = pUrlWebService;

            retornoaverbardocumento ret = new retornoaverbardocumento();

            // Default before the call; each branch below sets it to true, so any completed call
            // produces a log entry.
            ret.gravarlog = false;

            WS.Averbacao.RetornoWSDrateVio retorno = averbacao.Averbar(pChaveAcessoWebServiceDocumentoEletronico, pGrupo, pEmpresa, pSequencia);

            // Item3 is logged as a processing error, Item2 as a debug entry saying the document
            // was endorsed, and any other value as a generic error; all three include the
            // service's MensagemCompleta.
            if (retorno.SituacaoEnvio == WS.Averbacao.SituacaoEnvio.Item3)
            {
                ret.gravarlog = true;
                ret.tipolog = Maintenance.Enums.enuTipoLog.Error;
                ret.mensagem = string.Format("Erro processamento, averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}, Mensagem de retorno: {3}",
                                                          pGrupo, pEmpresa, pSequencia, retorno.MensagemCompleta);
                ret.rotina = ToString() + ".AverbarDocumento";
            }
            else if (retorno.SituacaoEnvio == WS.Averbacao.SituacaoEnvio.Item2)
            {
                ret.gravarlog = true;
                ret.tipolog = Maintenance.Enums.enuTipoLog.Debug;
                ret.mensagem = string.Format("Documento averbado, averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}, Mensagem de retorno: {3}",
                                                          pGrupo, pEmpresa, pSequencia, retorno.MensagemCompleta);
                ret.rotina = ToString() + ".AverbarDocumento";
            }
            else
            {
                ret.gravarlog = true;
                ret.tipolog = Maintenance.Enums.enuTipoLog.Error;
                ret.mensagem = string.Format("Erro, averbação seguro grupo: {0}, empresa: {1}, sequencia: {2}, Mensagem de retorno: {3}",
                                                          pGrupo, pEmpresa, pSequencia, retorno.MensagemCompleta);
                ret.rotina = ToString() + ".AverbarDocumento";
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Carries what AverbarDocumento decided to log (whether to log, log type, message and
        /// routine name), so the caller can write it with the record's identifiers.
        /// </summary>
        public class retornoaverbardocumento
        {
            public Boolean gravarlog { get; set; }
            public Maintenance.Enums.enuTipoLog tipolog { get; set; }
            public String mensagem { get; set; }
            public String rotina { get; set; }
        }
    }
}
