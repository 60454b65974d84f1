/*
 * Runs audit maintenance through database functions for the tables listed in
 * auditoriadetalhe_controle. ExecutarProcedimento first builds the system version from the first
 * aboutvalsalio row and compares it with the stored VersaoDratevio parameter. If they differ, it
 * calls AtualizarEstruturaTabela and saves the new version. It then calls AtualizarAuditoriaTabela
 * for each row flagged modificado and GerarAuditoriaDetalhe for each row flagged ativo, both in
 * order of table name. Those two methods catch and log their own exceptions, to the Windows event
 * log and to the service log, so one failing table does not stop the loop over the others.
 */
using Repositorio.DAL.Funcoes;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services.Maintenance;
using Repositorio.Util;
using System;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;

namespace Repositorio.Services.Auditoria
{
    public class Auditoria_Detalhada
    {
        /// <summary>
        /// Log name and source are shared by ParametroSistema and the logger, so both write under
        /// the same event-log entries.
        /// </summary>
        private static string EventoWindowsLog = "PelvivioAuditoria";
        private static string EventoWindowsFonte = "ServicoGerarAuditoriaDetalhada";
        /// <summary>
        /// Its VersaoDratevio value is compared in ExecutarProcedimento with the version read from
        /// aboutvalsalio.
        /// </summary>
        public PelvivioAuditoria ParametroSistema = new PelvivioAuditoria(EventoWindowsLog, EventoWindowsFonte);

        private LogIncluir log = new LogIncluir(Maintenance.Enums.enuCodigoServico.PelvivioAuditoria, EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// The "ConnDB" connection string without its password or pwd segments, for use in
        /// event-log messages.
        /// </summary>
        private static string ConexaoSemSenha()
        {
            var Conexao = ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString;
            if (string.IsNullOrEmpty(Conexao))
                return Conexao;
            return string.Join(";", Conexao.Split(';').Where(x => !Regex.IsMatch(x, @"^\s*(password|pwd)\s*=", RegexOptions.IgnoreCase)));
        }

        /// <summary>
        /// The structure update and the version check run before both loops in the same call. The
        /// control repository stays open for the version step and for both queries.
        /// </summary>
        public void ExecutarProcedimento()
        {
            try
            {
                using (var auditoriatabela_repositorio = new auditoriadetalhe_controleRepositorio(log.GravaLog))
                {
                    using (var aboutvalsalio_repositorio = new aboutvalsalioRepositorio(log.GravaLog))
                    {
                        // Only the first row is read. If it is missing, or if any of its three
                        // parts is null or empty, the version step is skipped and the loops still
                        // run.
                        var aboutvalsalio = aboutvalsalio_repositorio.GetAll().FirstOrDefault();
                        if (aboutvalsalio != null && !string.IsNullOrEmpty(aboutvalsalio.versaosistema) && !string.IsNullOrEmpty(aboutvalsalio.releasesistema) && !string.IsNullOrEmpty(aboutvalsalio.subreleasesistema))
                        {
                            // The version text is built as version.release.subrelease, for example
                            // "3" + "2" + "10" gives "3.2.10". It is compared with the stored
                            // VersaoDratevio parameter.
                            var versaoSistema = aboutvalsalio.versaosistema + "." + aboutvalsalio.releasesistema + "." + aboutvalsalio.subreleasesistema;
                            if (versaoSistema != ParametroSistema.VersaoDratevio)
                            {
                                // The structure update runs before the parameter is saved. If it
                                // throws, the stored version keeps its old value, so the update is
                                // tried again on the next run.
                                auditoriatabela_repositorio.AtualizarEstruturaTabela();

                                // This repository is built with true rather than with the
                                // log.GravaLog callback the others receive.
                                using (var gerenciamentoservico_parametroRepositorio = new gerenciamentoservico_parametroRepositorio(true))
                                {
                                    // The parameter is looked up by this service's code and name
                                    // "VersaoDratevio". A null result would throw on the next
                                    // line.
                                    var parametro = gerenciamentoservico_parametroRepositorio.Find((int)Maintenance.Enums.enuCodigoServico.PelvivioAuditoria, "VersaoDratevio");
                                    parametro.valorparametro = versaoSistema;
                                    gerenciamentoservico_parametroRepositorio.Atualizar(parametro);
                                    gerenciamentoservico_parametroRepositorio.SaveAll();
                                }
                            }
                        }
                    }

                    // These are two separate queries. Rows with modificado set get the schema
                    // function first, then every row with ativo set gets detail generation, so a
                    // table with both flags goes through both steps in that order.
                    foreach (var tabela in auditoriatabela_repositorio.Get(x => x.modificado == true).OrderBy(x => x.tabela))
                        AtualizarAuditoriaTabela(tabela);

                    foreach (var tabela in auditoriatabela_repositorio.Get(x => x.ativo == true).OrderBy(x => x.tabela))
                        GerarAuditoriaDetalhe(tabela);
                }
            }
            catch (Exception ex)
            {
                var Erro = ex.Message == null ? "" : ex.Message.ToString();
                var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                var Conexao = ConexaoSemSenha();
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};{1} InnerException: {2};{3} StackTrace: {4};{5} Conexao: {6}", Erro, Environment.NewLine, InnerException, Environment.NewLine, StackTrace, Environment.NewLine, Conexao), System.Diagnostics.EventLogEntryType.Error);

                var Mensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Erro, InnerException, StackTrace);
                log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", Mensagem);
            }
        }

        /// <summary>
        /// Sends the table name as a quoted literal with inner quotes doubled. The erro field of
        /// the first returned row decides whether its mensagem is logged as an error or as debug.
        /// Nothing here changes the modificado flag.
        /// </summary>
        public void AtualizarAuditoriaTabela(auditoriadetalhe_controle tabela)
        {
            try
            {
                using (var fn_atualizar_esquema_auditoria = new fnc_atualizar_esquema_auditoriaFuncao(log.GravaLog))
                {
                    var retorno = fn_atualizar_esquema_auditoria.ExecuteProc<fnc_atualizar_esquema_auditoria>("fnc_atualizar_esquema_auditoria", "'" + tabela.tabela.ToString().Replace("'", "''") + "'").FirstOrDefault();
                    if (retorno.erro)
                    {
                        var Mensagem = retorno.mensagem;
                        log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".AtualizarAuditoriaTabela", Mensagem);
                    }
                    else
                    {
                        var Mensagem = retorno.mensagem;
                        log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".AtualizarAuditoriaTabela", Mensagem);
                    }
                }
            }
            catch (Exception ex)
            {
                var Erro = ex.Message == null ? "" : ex.Message.ToString();
                var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                var Conexao = ConexaoSemSenha();
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};{1} InnerException: {2};{3} StackTrace: {4};{5} Conexao: {6}", Erro, Environment.NewLine, InnerException, Environment.NewLine, StackTrace, Environment.NewLine, Conexao), System.Diagnostics.EventLogEntryType.Error);

                var Mensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Erro, InnerException, StackTrace);
                log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".AtualizarAuditoriaTabela", Mensagem);
            }
        }

        /// <summary>
        /// Calls fnc_autoria_detalhe again and again, each time with the proximasequencia returned
        /// by the previous call, until that value is zero or less. The start is ultimasequencia, or
        /// 1 when it is 0. For example, a start of 1 that returns 500 leads to a call with 500, and
        /// a return of 0 ends the loop. A negative ultimasequencia makes no call at all.
        /// </summary>
        public void GerarAuditoriaDetalhe(auditoriadetalhe_controle tabela)
        {
            try
            {
                long sequencia = 1;
                if (tabela.ultimasequencia != 0)
                    sequencia = tabela.ultimasequencia;

                using (var autoria_detalhe_funcao = new fnc_autoria_detalheFuncao(log.GravaLog))
                {
                    while (sequencia > 0)
                    {
                        // The table name is quoted as in AtualizarAuditoriaTabela, and the last
                        // argument is the literal True. Only the first returned row is read.
                        var retorno = autoria_detalhe_funcao.ExecuteProc<fnc_autoria_detalhe>("fnc_autoria_detalhe", sequencia.ToString(), "'" + tabela.tabela.ToString().Replace("'", "''") + "'", "True").FirstOrDefault();
                        sequencia = retorno.proximasequencia;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop for this table only, and ExecutarProcedimento goes on
                // with the next table.
                var Erro = ex.Message == null ? "" : ex.Message.ToString();
                var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                var Conexao = ConexaoSemSenha();
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};{1} InnerException: {2};{3} StackTrace: {4};{5} Conexao: {6}", Erro, Environment.NewLine, InnerException, Environment.NewLine, StackTrace, Environment.NewLine, Conexao), System.Diagnostics.EventLogEntryType.Error);

                var Mensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Erro, InnerException, StackTrace);
                log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".GerarAuditoriaDetalhe", Mensagem);
            }
        }
    }
}
