/*
 * Runs one batch pass over the automatic document requests (gerardocumentoautomatico rows) whose
 * dtinc falls within a configured number of days, in four stages run one after another. In the
 * first, rows with gerarconhecimento == 1 generate a CTE, either from a coleta or from an XML
 * access key. In the second, rows with gerarconhecimento == 2 and gerarmanifesto == 1 generate a
 * manifesto, unless blocking conhecimentos exist. In the third and fourth, rows with
 * gerarmanifesto == 2 generate a PEF or an MDFe, unless a blocking manifesto exists. Each stage
 * calls a database function through ExecuteProc, passing key fields as strings. Every method
 * writes its outcome to the shared LogIncluir instance, and the web service root set up by the
 * constructor is used only for the toll value lookup.
 */
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Funcoes;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services.Maintenance;
using static Repositorio.Services.Maintenance.Enums;
using Repositorio.Services.WS.PEF;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using Repositorio.Util;
using System.Diagnostics;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.DAL.Funcoes.Base;

namespace Repositorio.Services.GerarDocumentoAutomatico
{
    public class GerarDocumentoAutomatico
    {
        /// <summary>
        /// Windows event log name and source. The parameter object, the LogIncluir instance and the
        /// Windows event writes in both catch blocks all use them, so their entries land in the
        /// same log.
        /// </summary>
        private static string EventoWindowsLog = "Pelvivio_Doc";
        private static string EventoWindowsFonte = "ServicoGerarDocumentoAutomatico";
        /// <summary>
        /// Supplies EDIWS_RaizUrl, which the constructor reads, and DiaAnteriorGerarDocumento,
        /// which sets the age cutoff in ExecutarProcedimento. It is a public field and can be
        /// replaced from outside after construction.
        /// </summary>
        public Repositorio.Services.Maintenance.Pelvivio_Doc ParametroSistema = new Repositorio.Services.Maintenance.Pelvivio_Doc(EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// Shared logger for the whole class. Its GravaLog delegate is handed to every repository
        /// and function wrapper created below, and GravarLog records each warning, error and debug
        /// entry.
        /// </summary>
        private Repositorio.Services.Maintenance.LogIncluir log = new Repositorio.Services.Maintenance.LogIncluir(Repositorio.Services.Maintenance.Enums.enuCodigoServico.Pelvivio_Doc, EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// Web service root, which after the constructor always ends in "/". This lets
        /// GerarManifestoApartirColeta append the PEF service path directly.
        /// </summary>
        private string cUrlWebService;

        /// <summary>
        /// Reads the root URL and appends "/" when it is missing, so "raiz" becomes "raiz/" while
        /// "raiz/" stays unchanged. The value must be non-empty, because Substring(Length - 1, 1)
        /// on an empty string throws ArgumentOutOfRangeException and construction fails.
        /// </summary>
        public GerarDocumentoAutomatico()
        {
            cUrlWebService = ParametroSistema.EDIWS_RaizUrl;

            if (cUrlWebService.Substring(cUrlWebService.Length - 1, 1) != "/")
            {
                cUrlWebService += "/";
            }
        }

        /// <summary>
        /// Entry point for one pass. Stages run in a fixed order, and each stage queries the table
        /// again after the previous one has finished. Any exception that escapes a stage is caught
        /// at the end of the method, so the rows and stages still pending in that pass are not
        /// processed.
        /// </summary>
        public void ExecutarProcedimento()
        {
            try
            {
                // Cutoff keeps the time of day rather than midnight. With
                // DiaAnteriorGerarDocumento = 3 and a run at 10:00, only rows with dtinc at or
                // after 10:00 three days earlier are selected. A value of 0 restricts the pass to
                // rows created at or after the current moment.
                DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorGerarDocumento);

                // A single repository serves all four stage queries and is disposed when the pass
                // ends. The generator methods open their own repositories or function wrappers.
                using (gerardocumentoautomaticoRepositorio gerarDocAutoRep = new gerardocumentoautomaticoRepositorio(log.GravaLog))
                {
                    // Stage one. The ordering by grupo, empresa, filial, unidade and then dtinc
                    // processes requests unit by unit, oldest first within each unit.
                    foreach (gerardocumentoautomatico gerardocaut in gerarDocAutoRep.Get(x => x.gerarconhecimento == 1 && x.dtinc >= dtInclusaoFiltro)
                        .OrderBy(x => x.grupo)
                        .ThenBy(x => x.empresa)
                        .ThenBy(x => x.filial)
                        .ThenBy(x => x.unidade)
                        .ThenBy(x => x.dtinc))
                    {
                        // origem 1 means generation from a coleta, and only the CTE document type
                        // is handled. Rows with origem 2 go to the XML path whatever their
                        // tipodocumento is. Any other origem value is skipped without a log entry.
                        if (gerardocaut.origem == 1)
                        {
                            switch (gerardocaut.tipodocumento)
                            {
                                case (int)enuTipoConhecimento.CTE:
                                    GerarCTeApartirColeta(gerardocaut);
                                    break;
                                default:
                                    {
                                        // The warning carries only the message and no document key
                                        // fields. The row is left untouched, so it matches again
                                        // on later passes until its dtinc falls before the cutoff.
                                        string mensagem = string.Format("Tipo de documento: {0}, não implementado.", gerardocaut.tipodocumento);
                                        log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", null, mensagem);

                                        break;
                                    }
                            }
                        }
                        else if (gerardocaut.origem == 2)
                        {
                            GerarCTeApartirXML(gerardocaut);
                        }
                    }

                    // Stage two: manifesto requests whose CTE step is marked with
                    // gerarconhecimento == 2. The explicit enumerator lets a using block dispose
                    // it, and the variable is reassigned for stages three and four.
                    IEnumerator<gerardocumentoautomatico> gerarDocAutoEnum = gerarDocAutoRep.Get(x => x.tipodocumento == (int)enuTipoConhecimento.CTE && x.gerarconhecimento == 2 && x.gerarmanifesto == 1 && x.dtinc >= dtInclusaoFiltro)
                        .OrderBy(x => x.grupo)
                        .ThenBy(x => x.empresa)
                        .ThenBy(x => x.filial)
                        .ThenBy(x => x.unidade)
                        .ThenBy(x => x.dtinc).GetEnumerator();
                    using (gerarDocAutoEnum)
                    {
                        while (gerarDocAutoEnum.MoveNext())
                        {
                            gerardocumentoautomatico gerardocaut = gerarDocAutoEnum.Current;

                            // A new conhecimento repository is opened and disposed for each row,
                            // so the blocking checks for one row do not share a repository with
                            // the next row.
                            using (gerardocumentoautomatico_conhecimentoRepositorio gerardocatconRep = new gerardocumentoautomatico_conhecimentoRepositorio(log.GravaLog))
                            {
                                // First blocking check: any conhecimento linked to this request by
                                // sequencia with numero above 1000000 stops the manifesto. The
                                // warning below reports that condition as conhecimentos not yet
                                // printed.
                                gerardocumentoautomatico_conhecimento gerardocatcon = gerardocatconRep.Get(x => x.sequencia == gerardocaut.sequencia && x.numero > 1000000).FirstOrDefault();
                                if (gerardocatcon == null)
                                {
                                    // Second blocking check: ConhecimentoNaoAutorizado is called
                                    // with null as its first argument and with this request's
                                    // sequencia. Any returned row stops the manifesto, which the
                                    // warning reports as unauthorised electronic documents.
                                    gerardocumentoautomatico_conhecimento gerardocatconNaoAut = gerardocatconRep.ConhecimentoNaoAutorizado(null, gerardocaut.sequencia).FirstOrDefault();
                                    if (gerardocatconNaoAut == null)
                                    {
                                        // Runs only when both checks come back empty.
                                        GerarManifestoApartirColeta(gerardocaut);
                                    }
                                    else
                                    {
                                        string mensagem = string.Format("Coleta número: {0}, Mensagem: Não é possível gerar o manifesto automaticamente pois existem documentos eletrônicos gerados a partir desta coleta que não estão autorizados.", gerardocaut.numero);
                                        // The warning is keyed by the coleta fields under the CTE
                                        // type. No flag is changed here, so the row is evaluated
                                        // again on the next pass while it stays within the cutoff
                                        // window.
                                        log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", mensagem, null, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                                    }
                                }
                                else
                                {
                                    string mensagem = string.Format("Coleta número: {0}, Mensagem: Não é possível gerar o manifesto automaticamente pois existem conhecimentos gerados a partir desta coleta que não estão impressos.", gerardocaut.numero);
                                    log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", mensagem, null, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                                }
                            }
                        }
                    }

                    // Stage three: PEF requests, which require gerarmanifesto == 2. A row flagged
                    // for both PEF and MDFe is selected here and again in stage four.
                    gerarDocAutoEnum = gerarDocAutoRep.Get(x => x.tipodocumento == (int)enuTipoConhecimento.CTE && x.gerarconhecimento == 2 && x.gerarmanifesto == 2 && x.gerarpef == 1 && x.dtinc >= dtInclusaoFiltro)
                        .OrderBy(x => x.grupo)
                        .ThenBy(x => x.empresa)
                        .ThenBy(x => x.filial)
                        .ThenBy(x => x.unidade)
                        .ThenBy(x => x.dtinc).GetEnumerator();
                    using (gerarDocAutoEnum)
                    {
                        while (gerarDocAutoEnum.MoveNext())
                        {
                            gerardocumentoautomatico gerardocaut = gerarDocAutoEnum.Current;

                            using (gerardocumentoautomatico_manifestoRepositorio gerardocatmanRep = new gerardocumentoautomatico_manifestoRepositorio(log.GravaLog))
                            {
                                // Same numero above 1000000 test as in stage two, but applied to
                                // manifesto records linked by sequencia. Any match blocks the PEF
                                // for this request.
                                gerardocumentoautomatico_manifesto gerardocatman = gerardocatmanRep.Get(x => x.sequencia == gerardocaut.sequencia && x.numero > 1000000).FirstOrDefault();
                                if (gerardocatman == null)
                                {
                                    GerarPefApartirColeta(gerardocaut);
                                }
                                else
                                {
                                    string mensagem = string.Format("Coleta número: {0}, Mensagem: Não é possível gerar o pef automaticamente pois existe manifesto gerado a partir desta coleta que não esta impresso.", gerardocaut.numero);
                                    log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", mensagem, null, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                                }
                            }
                        }
                    }

                    // Stage four: MDFe requests, using the same manifesto blocking test as stage
                    // three.
                    gerarDocAutoEnum = gerarDocAutoRep.Get(x => x.tipodocumento == (int)enuTipoConhecimento.CTE && x.gerarconhecimento == 2 && x.gerarmanifesto == 2 && x.gerarmdfe == 1 && x.dtinc >= dtInclusaoFiltro)
                        .OrderBy(x => x.grupo)
                        .ThenBy(x => x.empresa)
                        .ThenBy(x => x.filial)
                        .ThenBy(x => x.unidade)
                        .ThenBy(x => x.dtinc).GetEnumerator();
                    using (gerarDocAutoEnum)
                    {
                        while (gerarDocAutoEnum.MoveNext())
                        {
                            gerardocumentoautomatico gerardocaut = gerarDocAutoEnum.Current;

                            using (gerardocumentoautomatico_manifestoRepositorio gerardocatmanRep = new gerardocumentoautomatico_manifestoRepositorio(log.GravaLog))
                            {
                                gerardocumentoautomatico_manifesto gerardocatman = gerardocatmanRep.Get(x => x.sequencia == gerardocaut.sequencia && x.numero > 1000000).FirstOrDefault();
                                if (gerardocatman == null)
                                {
                                    GerarMDFeApartirColeta(gerardocaut);
                                }
                                else
                                {
                                    string mensagem = string.Format("Coleta número: {0}, Mensagem: Não é possível gerar o mdfe automaticamente pois existe manifesto gerado a partir desta coleta que não esta impresso.", gerardocaut.numero);
                                    log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", mensagem, null, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The null checks let the formatted messages hold empty text instead of failing
                // when the exception has no inner exception or no stack trace.
                string Message = (ex.Message == null ? "" : ex.Message.ToString());
                string InnerException = (ex.InnerException == null ? "" : ex.InnerException.ToString());
                string StackTrace = (ex.StackTrace == null ? "" : ex.StackTrace.ToString());
                // The ConnDB connection string is included only in the Windows event, and only
                // after OcultarSenha has removed its password keys. The LogIncluir entry below
                // omits the connection entirely.
                string Banco = OcultarSenha(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString);

                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Banco), EventLogEntryType.Error);

                string mensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", mensagem);
            }
        }

        /// <summary>
        /// Parses the connection string as key=value pairs and removes the Password and Pwd keys,
        /// matching them case-insensitively. A string that DbConnectionStringBuilder cannot parse
        /// raises ArgumentException, and the method then returns an empty string instead of the raw
        /// value.
        /// </summary>
        private static string OcultarSenha(string conexao)
        {
            try
            {
                DbConnectionStringBuilder construtor = new DbConnectionStringBuilder { ConnectionString = conexao };
                construtor.Remove("Password");
                construtor.Remove("Pwd");
                return construtor.ConnectionString;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Calls fnc_gerar_cte_apartir_coleta with eleven positional arguments. filial and unidade
        /// are sent twice, at positions 3–4 and again at 8–9, followed by the issuing user and the
        /// request sequencia. The function can return several rows, and each one is checked
        /// separately.
        /// </summary>
        private void GerarCTeApartirColeta(gerardocumentoautomatico gerardocaut)
        {
            using (gerardocumentoautomaticoRepositorio gerarDocAutoRep = new gerardocumentoautomaticoRepositorio(log.GravaLog))
            {
                List<fnc_gerar_cte_apartir_coleta> fnc_gerar_cte_apartir_coleta = gerarDocAutoRep.ExecuteProc<fnc_gerar_cte_apartir_coleta>("fnc_gerar_cte_apartir_coleta",
                new string[]
                {
                    gerardocaut.grupo.ToString(),
                    gerardocaut.empresa.ToString(),
                    gerardocaut.filial.ToString(),
                    gerardocaut.unidade.ToString(),
                    gerardocaut.diferenciadornumero.ToString(),
                    gerardocaut.serie.ToString(),
                    gerardocaut.numero.ToString(),
                    gerardocaut.filial.ToString(),
                    gerardocaut.unidade.ToString(),
                    gerardocaut.usuariocodigoemissor.ToString(),
                    gerardocaut.sequencia.ToString()
                });

                foreach (fnc_gerar_cte_apartir_coleta fgcac in fnc_gerar_cte_apartir_coleta)
                {
                    // Equivalent to erro or not geradoconhecimento. A row is logged when the
                    // function reports an error or when it produced no conhecimento without
                    // reporting one. Successful rows produce no log entry.
                    if (fgcac.erro || (!fgcac.erro && !fgcac.geradoconhecimento))
                    {
                        string mensagem = string.Format(@"Retorno método ""fnc_gerar_cte_apartir_coleta"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero, gerardocaut.filial, gerardocaut.unidade, gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgcac.mensagem;
                        // The error is keyed by the coleta fields and carries the function's
                        // exceptioncontext, alongside the argument list rebuilt in the message.
                        log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarCTeApartirColeta", mensagem, fgcac.exceptioncontext, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                    }
                }
            }
        }

        /// <summary>
        /// Generates a CTE from the stored access key. Only the first row returned by
        /// fnc_gerar_cte_apartir_xml is used.
        /// </summary>
        private void GerarCTeApartirXML(gerardocumentoautomatico gerardocaut)
        {
            using (gerardocumentoautomaticoRepositorio gerarDocAutoRep = new gerardocumentoautomaticoRepositorio(log.GravaLog))
            {
                fnc_gerar_cte_apartir_xml fnc_gerar_cte_apartir_xml = gerarDocAutoRep.ExecuteProc<fnc_gerar_cte_apartir_xml>("fnc_gerar_cte_apartir_xml",
                new string[]
                {
                    gerardocaut.grupo.ToString(),
                    gerardocaut.empresa.ToString(),
                    gerardocaut.filial.ToString(),
                    gerardocaut.unidade.ToString(),
                    "'" + gerardocaut.chaveacesso.ToString().Replace("'", "''") + "'",
                    gerardocaut.usuariocodigoemissor.ToString(),
                    gerardocaut.sequencia.ToString()
                }).FirstOrDefault();

                if (fnc_gerar_cte_apartir_xml.erro)
                {

                    string mensagem = string.Format(@"Retorno método ""fnc_gerar_cte_apartir_xml"" paramêtros({0},{1},{2},{3},{4},{5},{6}): ", gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.chaveacesso, gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fnc_gerar_cte_apartir_xml.mensagem;
                    // On error the generated CTE key is not available, so the entry is keyed only
                    // by chaveacesso, with every document key slot left null.
                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarCTeApartirXML", mensagem, fnc_gerar_cte_apartir_xml.exceptioncontext, null, null, null, null, null, null, null, null, null, null, gerardocaut.chaveacesso);
                }
                else
                {
                    string mensagem = string.Format(@"Retorno: {0}", fnc_gerar_cte_apartir_xml.mensagem);
                    // On success the entry is logged at Debug level under the new CTE key returned
                    // by the function. The .Value reads require grupo through numero to be filled
                    // in the result; if any is null, an exception is thrown, which
                    // ExecutarProcedimento catches, ending the pass.
                    log.GravarLog(enuTipoLog.Debug, this.ToString() + ".GerarCTeApartirXML", mensagem, null, (int)enuTipoConhecimento.CTE, fnc_gerar_cte_apartir_xml.grupo.Value, fnc_gerar_cte_apartir_xml.empresa.Value, fnc_gerar_cte_apartir_xml.filial.Value, fnc_gerar_cte_apartir_xml.unidade.Value, fnc_gerar_cte_apartir_xml.diferenciadornumero.Value, fnc_gerar_cte_apartir_xml.serie.Value, fnc_gerar_cte_apartir_xml.numero.Value, null, null, gerardocaut.chaveacesso);
                }
            }
        }

        /// <summary>
        /// Calls fnc_gerar_manifesto_apartir_coleta with the same eleven-argument layout as the CTE
        /// call and uses the first returned row. An error is logged under the coleta key. Otherwise
        /// up to four optional messages are logged under the new manifesto key from the result, and
        /// a toll value lookup may follow.
        /// </summary>
        private void GerarManifestoApartirColeta(gerardocumentoautomatico gerardocaut)
        {
            using (fnc_gerar_manifesto_apartir_coletaFuncao fnc_gerar_manifesto_apartir_coleta = new fnc_gerar_manifesto_apartir_coletaFuncao(log.GravaLog))
            {
                fnc_gerar_manifesto_apartir_coleta fgmac = fnc_gerar_manifesto_apartir_coleta.ExecuteProc("fnc_gerar_manifesto_apartir_coleta",
                new string[]
                {
                    gerardocaut.grupo.ToString(),
                    gerardocaut.empresa.ToString(),
                    gerardocaut.filial.ToString(),
                    gerardocaut.unidade.ToString(),
                    gerardocaut.diferenciadornumero.ToString(),
                    gerardocaut.serie.ToString(),
                    gerardocaut.numero.ToString(),
                    gerardocaut.filial.ToString(),
                    gerardocaut.unidade.ToString(),
                    gerardocaut.usuariocodigoemissor.ToString(),
                    gerardocaut.sequencia.ToString()
                }).FirstOrDefault();
                if (fgmac.erro)
                {
                    string mensagem = string.Format(@"Retorno método ""fnc_gerar_manifesto_apartir_coleta"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero, gerardocaut.filial, gerardocaut.unidade, gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgmac.mensagem;
                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarManifestoApartirColeta", mensagem, fgmac.exceptioncontext, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                }
                else
                {
                    // The four message checks are independent. Warnings and errors for the
                    // manifesto and for the afretamento can all appear from a single call, each as
                    // a separate entry typed as Manifesto.
                    if (!string.IsNullOrEmpty(fgmac.mensagemadvertencia))
                    {
                        string mensagem = string.Format(@"Retorno mensagem de advertência manifesto método ""fnc_gerar_manifesto_apartir_coleta"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero, gerardocaut.filial, gerardocaut.unidade, gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgmac.mensagemadvertencia;
                        log.GravarLog(enuTipoLog.Warning, this.ToString() + ".GerarManifestoApartirColeta", mensagem, null, (int)enuTipoDocumento.Manifesto, fgmac.grupo, fgmac.empresa, fgmac.filial, fgmac.unidade, fgmac.diferenciadornumero, fgmac.serie, fgmac.numero);
                    }

                    if (!string.IsNullOrEmpty(fgmac.mensagemerro))
                    {
                        string mensagem = string.Format(@"Retorno mensagem de erro manifesto método ""fnc_gerar_manifesto_apartir_coleta"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero, gerardocaut.filial, gerardocaut.unidade, gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgmac.mensagemerro;
                        log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarManifestoApartirColeta", mensagem, null, (int)enuTipoDocumento.Manifesto, fgmac.grupo, fgmac.empresa, fgmac.filial, fgmac.unidade, fgmac.diferenciadornumero, fgmac.serie, fgmac.numero);
                    }

                    if (!string.IsNullOrEmpty(fgmac.mensagemadvertenciaafretamento))
                    {
                        string mensagem = string.Format(@"Retorno mensagem de advertência afretamento método ""fnc_gerar_manifesto_apartir_coleta"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero, gerardocaut.filial, gerardocaut.unidade, gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgmac.mensagemadvertenciaafretamento;
                        log.GravarLog(enuTipoLog.Warning, this.ToString() + ".GerarManifestoApartirColeta", mensagem, null, (int)enuTipoDocumento.Manifesto, fgmac.grupo, fgmac.empresa, fgmac.filial, fgmac.unidade, fgmac.diferenciadornumero, fgmac.serie, fgmac.numero);
                    }

                    if (!string.IsNullOrEmpty(fgmac.mensagemerroafretamento))
                    {
                        string mensagem = string.Format(@"Retorno mensagem de erro afretamento método ""fnc_gerar_manifesto_apartir_coleta"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero, gerardocaut.filial, gerardocaut.unidade, gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgmac.mensagemerroafretamento;
                        log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarManifestoApartirColeta", mensagem, null, (int)enuTipoDocumento.Manifesto, fgmac.grupo, fgmac.empresa, fgmac.filial, fgmac.unidade, fgmac.diferenciadornumero, fgmac.serie, fgmac.numero);
                    }

                    // The toll lookup has its own try/catch, so a failure in it is recorded in
                    // both logs and control returns to ExecutarProcedimento. The remaining rows
                    // and stages continue, and the manifesto already generated is unaffected.
                    if (fgmac.buscarpedagioadministradora)
                    {
                        try
                        {
                            using (manifestoRepositorio manRep = new manifestoRepositorio(log.GravaLog))
                            {
                                // Reloads the manifesto by the full key the function returned. It
                                // then reaches the afretamento through the manifesto's
                                // filialafretamento, unidadeafretamento,
                                // diferenciadornumeroafretamento and numeroafretamento fields.
                                manifesto manifesto = manRep.Find(fgmac.grupo, fgmac.empresa, fgmac.filial, fgmac.unidade, fgmac.diferenciadornumero, fgmac.serie, fgmac.numero);
                                if (manifesto != null)
                                {
                                    using (afretamentoRepositorio afrRep = new afretamentoRepositorio(log.GravaLog))
                                    {
                                        afretamento afretamento = afrRep.Find(manifesto.grupo, manifesto.empresa, manifesto.filialafretamento, manifesto.unidadeafretamento, manifesto.diferenciadornumeroafretamento, manifesto.numeroafretamento);
                                        if (afretamento != null)
                                        {
                                            PEF PEF = new PEF();
                                            // The constructor's trailing-slash rule means this
                                            // concatenation produces a single separator between
                                            // the root and the service path.
                                            PEF.Url = cUrlWebService + @"DrateVio/EDIWS/PEF.asmx";

                                            // The vehicle category comes from the function result,
                                            // and the route and administrator code come from the
                                            // manifesto. trajeto and codigoadministradorapef must
                                            // both have values; an empty one throws, and the catch
                                            // below handles it.
                                            RetornoWSRoterizacao retwsroteri = PEF.BuscarValorValePedagio(manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade, fgmac.categoriaveiculoadministradora, manifesto.trajeto.Value, manifesto.codigoadministradorapef.Value);
                                            // Only the string "0" counts as success. Any other
                                            // code is logged as an error together with the
                                            // administrator's full message, and the afretamento is
                                            // left unchanged.
                                            if (retwsroteri.CodigoMensagemAdministradora == "0")
                                            {
                                                // PedagioValor is converted with Convert.ToDecimal.
                                                // Only the valorvalepedagio column is marked for
                                                // update, and SaveAll then persists that change.
                                                afretamento.valorvalepedagio = Convert.ToDecimal(retwsroteri.PedagioValor);
                                                afrRep.Atualizar(afretamento, "valorvalepedagio");
                                                afrRep.SaveAll();
                                            }
                                            else
                                            {
                                                string mensagem = string.Format("Ocorreu um erro ao buscar o valor do vale pedágio, sequencia geração automatica: {0}, código administradora: {1}, mensagem: {2}.", gerardocaut.sequencia, retwsroteri.CodigoMensagemAdministradora, retwsroteri.MensagemCompleta);
                                                // Keyed by the afretamento with serie passed as
                                                // null, while the message carries the request
                                                // sequencia so the entry can be traced back to its
                                                // request.
                                                log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarManifestoApartirColeta", mensagem, null, (int)enuTipoConhecimento.CTE, afretamento.grupo, afretamento.empresa, afretamento.filial, afretamento.unidade, afretamento.diferenciadornumero, null, afretamento.numero);
                                            }
                                        }
                                        else
                                        {
                                            string mensagem = string.Format("Não foi possível encontrar o afretamento do manifesto ao buscar o valor do vale pedágio.");
                                            log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarManifestoApartirColeta", mensagem, null, (int)enuTipoDocumento.Manifesto, manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero);
                                        }
                                    }
                                }
                                else
                                {
                                    string mensagem = string.Format("Não foi possível encontrar o manifesto ao buscar o valor do vale pedágio. sequencia geração automatico: {0}.", gerardocaut.sequencia);
                                    // Logged without document keys, because no manifesto was found
                                    // to supply them; the sequencia in the message is the only
                                    // link to the request.
                                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarManifestoApartirColeta", mensagem);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string Message = (ex.Message == null ? "" : ex.Message.ToString());
                            string InnerException = (ex.InnerException == null ? "" : ex.InnerException.ToString());
                            string StackTrace = (ex.StackTrace == null ? "" : ex.StackTrace.ToString());
                            string Banco = OcultarSenha(ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString);

                            EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Banco), EventLogEntryType.Error);

                            string mensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Message, InnerException, StackTrace);
                            log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarManifestoApartirColeta", mensagem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the first manifesto record linked to the request by sequencia and calls
        /// fnc_gerar_pef for it. The call passes the Manifesto document type, the manifesto key,
        /// then the user and the sequencia. Only failures are logged, and a successful call leaves
        /// no log entry.
        /// </summary>
        private void GerarPefApartirColeta(gerardocumentoautomatico gerardocaut)
        {
            using (fnc_gerar_pefFuncao fnc_gerar_pef = new fnc_gerar_pefFuncao(log.GravaLog))
            {
                // Unlike the stage three check, this lookup has no numero filter, so any manifesto
                // linked by sequencia is accepted.
                gerardocumentoautomatico_manifesto gerardocautmanifesto = new gerardocumentoautomatico_manifestoRepositorio(log.GravaLog).Get(x => x.sequencia == gerardocaut.sequencia).FirstOrDefault();
                if (gerardocautmanifesto != null)
                {
                    fnc_gerar_pef fgp = fnc_gerar_pef.ExecuteProc("fnc_gerar_pef", new string[] {
                    ((int)enuTipoDocumento.Manifesto).ToString(),
                    gerardocautmanifesto.grupo.ToString(),
                    gerardocautmanifesto.empresa.ToString(),
                    gerardocautmanifesto.filial.ToString(),
                    gerardocautmanifesto.unidade.ToString(),
                    gerardocautmanifesto.diferenciadornumero.ToString(),
                    gerardocautmanifesto.serie.ToString(),
                    gerardocautmanifesto.numero.ToString(),
                    "NULL",
                    gerardocaut.usuariocodigoemissor.ToString(),
                    gerardocaut.sequencia.ToString()
                    }).FirstOrDefault();

                    if (fgp.erro)
                    {
                        string mensagem = string.Format(@"Retorno método ""fnc_gerar_pef"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", (int)enuTipoDocumento.Manifesto, gerardocautmanifesto.grupo, gerardocautmanifesto.empresa, gerardocautmanifesto.filial, gerardocautmanifesto.unidade, gerardocautmanifesto.diferenciadornumero, gerardocautmanifesto.serie, gerardocautmanifesto.numero, "NULL", gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgp.mensagem;
                        // The error is logged under the coleta key of the request, not the
                        // manifesto key that was sent to the function.
                        log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarPefApartirColeta", mensagem, fgp.exceptioncontext, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                    }
                }
                else
                {
                    string mensagem = string.Format("Manifesto não encontrado ao gerar o PEF.");
                    // A missing manifesto record is logged as an error under the coleta key, and
                    // no function call is made.
                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarPefApartirColeta", mensagem, null, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                }
            }
        }

        /// <summary>
        /// Same flow as GerarPefApartirColeta, with the same arguments, but calls fnc_gerar_mdfe.
        /// Failures are logged under the coleta key, and a successful call leaves no log entry.
        /// </summary>
        private void GerarMDFeApartirColeta(gerardocumentoautomatico gerardocaut)
        {
            using (fnc_gerar_mdfeFuncao fnc_gerar_mdfe = new fnc_gerar_mdfeFuncao(log.GravaLog))
            {
                // Takes the first manifesto linked by sequencia, with no numero filter, the same
                // lookup the PEF path uses.
                gerardocumentoautomatico_manifesto gerardocautmanifesto = new gerardocumentoautomatico_manifestoRepositorio(log.GravaLog).Get(x => x.sequencia == gerardocaut.sequencia).FirstOrDefault();
                if (gerardocautmanifesto != null)
                {
                    fnc_gerar_mdfe fgmdfe = fnc_gerar_mdfe.ExecuteProc("fnc_gerar_mdfe", new string[] {
                    ((int)enuTipoDocumento.Manifesto).ToString(),
                    gerardocautmanifesto.grupo.ToString(),
                    gerardocautmanifesto.empresa.ToString(),
                    gerardocautmanifesto.filial.ToString(),
                    gerardocautmanifesto.unidade.ToString(),
                    gerardocautmanifesto.diferenciadornumero.ToString(),
                    gerardocautmanifesto.serie.ToString(),
                    gerardocautmanifesto.numero.ToString(),
                    "NULL",
                    gerardocaut.usuariocodigoemissor.ToString(),
                    gerardocaut.sequencia.ToString()
                    }).FirstOrDefault();

                    if (fgmdfe.erro)
                    {
                        string mensagem = string.Format(@"Retorno método ""fnc_gerar_mdfe"" paramêtros({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}): ", (int)enuTipoDocumento.Manifesto, gerardocautmanifesto.grupo, gerardocautmanifesto.empresa, gerardocautmanifesto.filial, gerardocautmanifesto.unidade, gerardocautmanifesto.diferenciadornumero, gerardocautmanifesto.serie, gerardocautmanifesto.numero, "NULL", gerardocaut.usuariocodigoemissor, gerardocaut.sequencia) + fgmdfe.mensagem;
                        log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarMDFeApartirColeta", mensagem, fgmdfe.exceptioncontext, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                    }
                }
                else
                {
                    string mensagem = string.Format("Manifesto não encontrado ao gerar o MDFe.");
                    // Without a manifesto record nothing is sent to fnc_gerar_mdfe. The error
                    // stays keyed by the coleta so it can be traced to the request.
                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".GerarMDFeApartirColeta", mensagem, null, (int)enuTipoConhecimento.CTE, gerardocaut.grupo, gerardocaut.empresa, gerardocaut.filial, gerardocaut.unidade, gerardocaut.diferenciadornumero, gerardocaut.serie, gerardocaut.numero);
                }
            }
        }
    }
}
