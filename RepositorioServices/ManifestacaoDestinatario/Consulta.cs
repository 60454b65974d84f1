/*
 * Runs one pass of a batch job over every active group, company and branch, ordered by code. For
 * each branch it asks the remote web service to run ConsultarNFeDestinatario for the branch's
 * first active unit. It then resends each pending event batch and, when the service accepts it,
 * downloads the matching document unless a stored XML with that access key already exists. One
 * web-service proxy, one log object and one set of repositories are shared by all iterations of a
 * run. The constructor must run first because it reads the service URL, and every step is written
 * to the log and, on exceptions, to the Windows event log.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services.Maintenance;
using static Repositorio.Services.Maintenance.Enums;
using Repositorio.Services.WS.Drateviovirtual2;
using Repositorio.Util;

namespace Repositorio.Services.ManifestacaoDestinatario
{
    public class Consulta
    {
        /// <summary>
        /// Log name and source used both by the parameter loader and by direct Windows event-log
        /// writes in the catch blocks.
        /// </summary>
        private static string EventoWindowsLog = "Pelvivio-MDService";
        private static string EventoWindowsFonte = "MANIFESTACAODESTINATARIO";
        private string cUrlWebService;
        /// <summary>
        /// Field initializers run before the constructor body, so this object is already built when
        /// the constructor reads the URL from it.
        /// </summary>
        public MDService ParametroSistema = new MDService(EventoWindowsLog, EventoWindowsFonte);
        private LogIncluir log = new LogIncluir(enuCodigoServico.MDService, EventoWindowsLog, EventoWindowsFonte);

        public Consulta()
        {
            // The URL is read once per instance, so a changed parameter takes effect only for a
            // new Consulta.
            cUrlWebService = ParametroSistema.UrlWSDrateviovirtual2;
        }

        public void Consultar()
        {
            // A new proxy is built on each call and pointed at the URL captured in the
            // constructor.
            WS.Drateviovirtual2.DrateVioVirtual2 WSDrateVioVirtual2CSharp = new WS.Drateviovirtual2.DrateVioVirtual2();
            WSDrateVioVirtual2CSharp.Url = cUrlWebService;

            // These repositories are opened once per run and reused across all loops, then
            // disposed when the run ends, even after an exception.
            using (var repGrupo = new grupoRepositorio(log.GravaLog))
            using (var repEmpresa = new empresaRepositorio(log.GravaLog))
            using (var repFilial = new filialRepositorio(log.GravaLog))
            using (var repUnidade = new unidadeRepositorio(log.GravaLog))
            using (var repEmpresaConfiguracao = new empresa_configuracaoRepositorio(log.GravaLog))
            using (var repDocumentoEletronicoEventoRegistrado = new documentoeletronicoeventoregistradoRepositorio(log.GravaLog))
            {
                var informacao = "";

                informacao = $"Inicio MD - Service";
                log.GravarLog(enuTipoLog.Informacao, $"{ToString()}.Consultar", informacao);

                try
                {
                    // A missing "ConnDB" entry yields null through ?., which ConexaoSemSenha turns
                    // into an empty string rather than throwing.
                    informacao = $"Conexão: {ConexaoSemSenha(ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString)}";
                    log.GravarLog(enuTipoLog.Debug, $"{ToString()}.Consultar", informacao);

                    // Only rows with ativoinativo == 1 are processed; the same filter applies to
                    // companies, branches and units.
                    var rsGrupo = repGrupo.Get(x => x.ativoinativo == 1).OrderBy(x => x.codigo);
                    foreach (grupo grupo in rsGrupo)
                    {
                        var rsEmpresa = repEmpresa.Get(x => x.ativoinativo == 1 && x.grupo == grupo.codigo).OrderBy(x => x.codigo);
                        foreach (empresa empresa in rsEmpresa)
                        {
                            // Loaded once per company and reused for every branch and pending
                            // event of that company.
                            var empresa_configuracao = repEmpresaConfiguracao.Find(grupo.codigo, empresa.codigo);

                            var rsFilial = repFilial.Get(x => x.ativoinativo == 1 && x.grupo == grupo.codigo && x.empresa == empresa.codigo).OrderBy(x => x.codigo);
                            foreach (filial filial in rsFilial)
                            {
                                // Only the lowest-coded active unit is queried; with active units
                                // 3 and 7, only unit 3 is sent.
                                var unidade = repUnidade.Get(x => x.ativoinativo == 1 && x.grupo == grupo.codigo && x.empresa == empresa.codigo && x.filial == filial.codigo).OrderBy(x => x.codigo).FirstOrDefault();
                                // A branch with no active unit is skipped for the query, but its
                                // pending events below are still processed.
                                if (unidade != null)
                                {
                                    // Parametros: grupo, empresa, filial, unidade
                                    var ret = WSDrateVioVirtual2CSharp.ConsultarNFeDestinatario(grupo.codigo, empresa.codigo, filial.codigo, unidade.codigo);
                                    // A false CodigoRetorno is logged as an error and the loop
                                    // goes on to the next step; it does not stop the run.
                                    if (ret.CodigoRetorno == false)
                                    {
                                        informacao = $"Erro (Retorno do EDIWS método \"ConsultarNFeDestinatario\" paramêtros({grupo.codigo},{empresa.codigo},{filial.codigo},{unidade.codigo})): " + ret.DescricaoRetorno;
                                        log.GravarLog(enuTipoLog.Error, $"{ToString()}.Consultar", informacao);
                                    }
                                    else
                                    {
                                        informacao = $"Efetuada consulta com sucesso, método \"ConsultarNFeDestinatario\" paramêtros({grupo.codigo},{empresa.codigo},{filial.codigo},{unidade.codigo})): " + ret.DescricaoRetorno;
                                        log.GravarLog(enuTipoLog.Informacao, $"{ToString()}.Consultar", informacao);
                                    }
                                }
                                else
                                {
                                    informacao = $"Filial não possui unidade ativa, grupo: {grupo.codigo}, empresa: {empresa.codigo}, filial: {filial.codigo}. ";
                                    log.GravarLog(enuTipoLog.Warning, $"{ToString()}.Consultar", informacao);
                                }

                                // This inner try scopes failures to one branch: an exception while
                                // handling its pending events is logged and the loop moves to the
                                // next branch. Exceptions from the query above instead reach the
                                // outer catch and end the run.
                                try
                                {
                                    // Buscar pendência de NFE
                                    var rsPendente = repDocumentoEletronicoEventoRegistrado.Get(x => x.grupodocumento == grupo.codigo
                                             && x.empresadocumento == empresa.codigo
                                             && x.filialdocumento == filial.codigo
                                             && x.situacaoeventoespecifico == LoteDocumentoEventoSituacao.Pendente
                                             && x.tipoinclusao == 2).OrderBy(y => y.sequencia);

                                    // Pending events with tipoinclusao 2 for this branch are
                                    // handled in ascending sequencia order.
                                    foreach (var documentoeletronicoeventoregistrado in rsPendente)
                                    {
                                        // Events without a batch number cannot be resent, so they
                                        // only produce a warning.
                                        if (documentoeletronicoeventoregistrado.numerolote.HasValue)
                                        {
                                            // The company's web-service access key is required for
                                            // the resend; an empty key logs one warning per
                                            // pending event.
                                            if (!string.IsNullOrEmpty(empresa_configuracao.chaveacessowebservicedocumentoeletronico))
                                            {
                                                // Group and company come from the event record; they
                                                // equal the loop values because of the query filter.
                                                // HasValue was checked above, so the conversion
                                                // never sees null.
                                                var ret2 = WSDrateVioVirtual2CSharp.EnviarLoteDocumentoEletronicoLote(empresa_configuracao.chaveacessowebservicedocumentoeletronico, documentoeletronicoeventoregistrado.grupodocumento, documentoeletronicoeventoregistrado.empresadocumento, filial.uf, 143, Convert.ToInt32(documentoeletronicoeventoregistrado.numerolote));
                                                // Only the Item1 processing state leads to a
                                                // document download; any other state is logged with
                                                // the service message.
                                                if (ret2.SituacaoProcessamento == SituacaoProcessamento.Item1)
                                                {
                                                    // Opened per accepted event and disposed right after
                                                    // its lookup.
                                                    using (var repManifestacaoDestinatario = new manifestacaodestinatarioRepositorio(log.GravaLog))
                                                    {
                                                        // The manifestation is looked up by the event's
                                                        // document sequence number.
                                                        var MDe = repManifestacaoDestinatario.Find(documentoeletronicoeventoregistrado.numerosequenciadocumento);
                                                        if (MDe != null)
                                                            using (var repXmlDocumentoEletronico = new xmldocumentoeletronicoRepositorio(log.GravaLog))
                                                            {
                                                                // Skips the download when an XML record with the
                                                                // same group, company and access key already exists,
                                                                // so a document is fetched at most once.
                                                                if (repXmlDocumentoEletronico.Get(x => x.grupo == MDe.grupo && x.empresa == MDe.empresa && x.chaveacesso == MDe.chaveacesso).FirstOrDefault() == null)
                                                                {
                                                                    // Uses the loop's branch code together with the
                                                                    // group, company and sequence stored on the event.
                                                                    var ret3 = WSDrateVioVirtual2CSharp.DownloadNFeDestinatarioSeq(documentoeletronicoeventoregistrado.grupodocumento, documentoeletronicoeventoregistrado.empresadocumento, filial.codigo, documentoeletronicoeventoregistrado.numerosequenciadocumento);
                                                                    if (ret3.CodigoRetorno == false)
                                                                    {
                                                                        informacao = $"Erro (Retorno do EDIWS método \"DownloadNFeDestinatarioSeq\" paramêtros({documentoeletronicoeventoregistrado.grupodocumento},{documentoeletronicoeventoregistrado.empresadocumento},{filial.codigo},{documentoeletronicoeventoregistrado.numerosequenciadocumento})): " + ret3.DescricaoRetorno;
                                                                        // The extra arguments attach this entry to the
                                                                        // document's sequence number, as in the other
                                                                        // per-document log calls below.
                                                                        log.GravarLog(enuTipoLog.Error, $"{ToString()}.Consultar", informacao, null, 141, numeroDocumento: documentoeletronicoeventoregistrado.numerosequenciadocumento);
                                                                    }
                                                                    else
                                                                    {
                                                                        informacao = $"Efetuada consulta com sucesso, método \"DownloadNFeDestinatarioSeq\" paramêtros({documentoeletronicoeventoregistrado.grupodocumento},{documentoeletronicoeventoregistrado.empresadocumento},{filial.codigo},{documentoeletronicoeventoregistrado.numerosequenciadocumento})): " + ret3.DescricaoRetorno;
                                                                        log.GravarLog(enuTipoLog.Debug, $"{ToString()}.Consultar", informacao, null, 141, numeroDocumento: documentoeletronicoeventoregistrado.numerosequenciadocumento);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    informacao = $"Chave de acesso: {MDe.chaveacesso}, já está disponível para grupo: {MDe.grupo}, empresa: {MDe.empresa}.";
                                                                    log.GravarLog(enuTipoLog.Debug, $"{ToString()}.Consultar", informacao, null, 141, numeroDocumento: documentoeletronicoeventoregistrado.numerosequenciadocumento);
                                                                }
                                                            }
                                                        else
                                                        {
                                                            informacao = $"Manifestação destinatário de sequência: {documentoeletronicoeventoregistrado.numerosequenciadocumento}, não foi encontrada.";
                                                            log.GravarLog(enuTipoLog.Warning, $"{ToString()}.Consultar", informacao, null, 141, numeroDocumento: documentoeletronicoeventoregistrado.numerosequenciadocumento);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Logs the batch parameters; the web-service
                                                    // access key is left out of the log.
                                                    informacao = $"Retorno do EDIWS método \"EnviarLoteDocumentoEletronicoLote\" paramêtros({grupo.codigo},{empresa.codigo},{filial.uf}, 143, {Convert.ToInt32(documentoeletronicoeventoregistrado.numerolote)}): " + ret2.Mensagem;
                                                    log.GravarLog(enuTipoLog.Warning, $"{ToString()}.Consultar", informacao, null, 141, numeroDocumento: documentoeletronicoeventoregistrado.numerosequenciadocumento);
                                                }
                                            }
                                            else
                                            {
                                                informacao = $"Campo \"empresa_configuracao.chaveacessowebservicedocumentoeletronico\" não está preenchido grupo: {grupo.codigo}, empresa: {empresa.codigo}.";
                                                log.GravarLog(enuTipoLog.Warning, $"{ToString()}.Consultar", informacao);
                                            }
                                        }
                                        else
                                        {
                                            informacao = $"DocumentoEletronicoEventoRegistrado sem número de lote, sequencia: {documentoeletronicoeventoregistrado.sequencia} ";
                                            log.GravarLog(enuTipoLog.Warning, $"{ToString()}.Consultar", informacao);
                                        }
                                    }
                                }
                                catch (Exception err)
                                {
                                    // Each part is reduced to an empty string when null, so the
                                    // formatted messages never contain a null.
                                    string Message = (err.Message == null ? "" : err.Message.ToString());
                                    string InnerException = (err.InnerException == null ? "" : err.InnerException.ToString());
                                    string StackTrace = (err.StackTrace == null ? "" : err.StackTrace.ToString());
                                    // The connection string is logged only after ConexaoSemSenha
                                    // strips its password.
                                    string Connection = ConexaoSemSenha(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString);

                                    // The same details go both to the Windows event log and to the
                                    // application log.
                                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, $"Message: {Message};\r\n InnerException: {InnerException};\r\n StackTrace: {StackTrace};\r\n Conexao: {Connection}", EventLogEntryType.Error);
                                    informacao = $"Message: {Message}," + Environment.NewLine + $" InnerException: {InnerException}," + Environment.NewLine + $" StackTrace: {StackTrace}";
                                    log.GravarLog(enuTipoLog.Error, $"{ToString()}.Consultar", informacao);
                                }
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Reached when an exception escapes the loops outside the per-branch try; the
                    // rest of the run is abandoned after logging.
                    string Message = (err.Message == null ? "" : err.Message.ToString());
                    string InnerException = (err.InnerException == null ? "" : err.InnerException.ToString());
                    string StackTrace = (err.StackTrace == null ? "" : err.StackTrace.ToString());
                    string Connection = ConexaoSemSenha(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString);

                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, $"Message: {Message};\r\n InnerException: {InnerException};\r\n StackTrace: {StackTrace};\r\n Conexao: {Connection}", EventLogEntryType.Error);
                    informacao = $"Message: {Message}," + Environment.NewLine + $" InnerException: {InnerException}," + Environment.NewLine + $" StackTrace: {StackTrace}";
                    log.GravarLog(enuTipoLog.Error, $"{ToString()}.Consultar", informacao);
                }

                // Logged whether the loops finish or the outer catch handles an exception, so
                // every run that gets this far has a start and an end entry.
                informacao = $"Fim - MD - Service";
                log.GravarLog(enuTipoLog.Informacao, $"{ToString()}.Consultar", informacao);
            }
        }

        /// <summary>
        /// Rebuilds a connection string without its password so it can be logged.
        /// DbConnectionStringBuilder matches keys case-insensitively, so "Password=x" and "PWD=x"
        /// pairs are both dropped.
        /// </summary>
        private static string ConexaoSemSenha(string conexao)
        {
            // Null or empty input returns an empty string without parsing.
            if (string.IsNullOrEmpty(conexao))
                return "";

            try
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = conexao };
                builder.Remove("password");
                builder.Remove("pwd");

                object provider;
                // A nested "provider connection string" is cleaned recursively and written back,
                // so a password inside the inner string is removed too.
                if (builder.TryGetValue("provider connection string", out provider))
                    builder["provider connection string"] = ConexaoSemSenha(Convert.ToString(provider));

                return builder.ConnectionString;
            }
            catch (ArgumentException)
            {
                // A string the builder cannot parse yields an empty string, so none of its text is
                // logged.
                return "";
            }
        }
    }
}
