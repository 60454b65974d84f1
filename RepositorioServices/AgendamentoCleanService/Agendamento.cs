/*
 * Reads the active deletion schedules and, for each one whose weekday flag matches today and whose
 * time window is about to open or is already open, starts a worker thread that deletes rows in
 * batches from the schedule's table. VerificarAgendamentos is the entry point and is meant to be
 * called again and again. It shares SequenciaAgendamentoAtivo with the workers, so a sequence that
 * is still in that list is not started again. Each worker waits for the start time. It then loops:
 * one database function builds a filter condition, another deletes a batch, and the thread sleeps.
 * The loop stops when the end time passes, nothing is left to delete, or a function reports an
 * error. Errors go both to the Windows event log, with the connection string stripped of its
 * password, and to the service log.
 */
using Repositorio.DAL.Funcoes;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services.Maintenance;
using Repositorio.Util;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Repositorio.Services.AgendamentoCleanService
{
    public class Agendamento
    {
        /// <summary>
        /// Log name and source are given both to ParametroSistema and to the logger, so messages
        /// from this class share the same event-log entries.
        /// </summary>
        private static string EventoWindowsLog = "CleanService";
        private static string EventoWindowsFonte = "ServicoLimpeza";
        public CleanService ParametroSistema = new CleanService(EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// The logger is tied to the CleanService service code. Its GravaLog is handed to every
        /// repository and function wrapper, so they all write to the same log.
        /// </summary>
        private LogIncluir log = new LogIncluir(Maintenance.Enums.enuCodigoServico.CleanService, EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// Holds the sequence numbers of schedules that have a worker waiting or running. A
        /// sequence is added before the thread starts and removed in the finally block of
        /// DeletarRegistro, so a worker that fails still frees its schedule.
        /// </summary>
        private List<int> SequenciaAgendamentoAtivo = new List<int>();

        /// <summary>
        /// Drops each segment whose key is password or pwd, ignoring case and leading spaces, so
        /// the text can go into event-log messages. For example, "Host=db;Username=u; PWD =p"
        /// becomes "Host=db;Username=u". A null or empty string is returned as it is.
        /// </summary>
        private static string ConexaoSemSenha()
        {
            var Conexao = ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString;
            if (string.IsNullOrEmpty(Conexao))
                return Conexao;
            return string.Join(";", Conexao.Split(';').Where(x => !Regex.IsMatch(x, @"^\s*(password|pwd)\s*=", RegexOptions.IgnoreCase)));
        }

        /// <summary>
        /// A schedule gets a thread only if it is not already active, its flag for today is 1, and
        /// either its start time is less than an hour ahead or the current time lies between its
        /// start and end.
        /// </summary>
        public void VerificarAgendamentos()
        {
            string Mensagem = null;
            try
            {
                Mensagem = string.Format("Verificando agendamentos ativos.");
                log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".VerificarAgendamentos", Mensagem);

                using (var agendamentoRegistro = new agendamentodelecaoregistroRepositorio(log.GravaLog))
                {
                    foreach (var agendamento in agendamentoRegistro.Get(x => x.ativoinativo == 1))
                    {
                        Mensagem = string.Format("Verificando agendamento de sequencia: {0}.", agendamento.sequencia);
                        log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".VerificarAgendamentos", Mensagem);

                        // The same schedule is not started again while an earlier thread still
                        // holds its sequence in the active list. The list is shared with the
                        // worker threads, so every access takes its lock.
                        bool ativo;
                        lock (SequenciaAgendamentoAtivo) ativo = SequenciaAgendamentoAtivo.Contains(agendamento.sequencia);
                        if (ativo == false)
                        {
                            // This skips the schedule unless at least one pair matches, meaning
                            // the weekday is today and its flag is 1. On a Wednesday,
                            // executarquarta = 1 lets the schedule go on. With executarquarta = 0
                            // it is skipped whatever the other flags are.
                            if (!(DateTime.Now.DayOfWeek == DayOfWeek.Sunday && agendamento.executardomingo == 1) &&
                                !(DateTime.Now.DayOfWeek == DayOfWeek.Monday && agendamento.executarsegunda == 1) &&
                                !(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday && agendamento.executarterca == 1) &&
                                !(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday && agendamento.executarquarta == 1) &&
                                !(DateTime.Now.DayOfWeek == DayOfWeek.Thursday && agendamento.executarquinta == 1) &&
                                !(DateTime.Now.DayOfWeek == DayOfWeek.Friday && agendamento.executarsexta == 1) &&
                                !(DateTime.Now.DayOfWeek == DayOfWeek.Saturday && agendamento.executarsabado == 1))
                                continue;

                            // Formatting and parsing with the same pt-BR culture makes "dd/MM/yyyy
                            // HH:mm:ss" read back correctly whatever the machine culture is.
                            var br = new CultureInfo("pt-BR");

                            // Only the time of day of hrexecucaoinicial and hrexecucaofinal is
                            // used, joined to today's date. A positive difference means that time
                            // is still ahead. For example, at 01:20 with start 02:00 and end
                            // 04:00, the start difference is +40 min and the end difference is +2
                            // h 40 min.
                            var DiferencaHoraExecucaoInicial = Convert.ToDateTime(DateTime.Now.ToString("dd/MM/yyyy", br) + " " + agendamento.hrexecucaoinicial.ToString("HH:mm:ss", br), br) - DateTime.Now;
                            var DiferencaHoraExecucaoFinal = Convert.ToDateTime(DateTime.Now.ToString("dd/MM/yyyy", br) + " " + agendamento.hrexecucaofinal.ToString("HH:mm:ss", br), br) - DateTime.Now;

                            // When the start is within the next hour, the thread is created now
                            // and sleeps the remaining time. A start more than an hour ahead is
                            // left for a later call. A difference of exactly zero falls into
                            // neither branch.
                            if (DiferencaHoraExecucaoInicial > TimeSpan.FromMilliseconds(0) && DiferencaHoraExecucaoInicial < TimeSpan.FromHours(1))
                            {
                                Mensagem = string.Format("Incluindo thread para o agendamento de sequencia: {0}.", agendamento.sequencia);
                                log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".VerificarAgendamentos", Mensagem);

                                // The lambda captures agendamento and the difference from this
                                // loop pass, so each thread gets its own schedule and its own
                                // wait.
                                var tr = new Thread(() =>
                                {
                                    DeletarRegistro(agendamento, DiferencaHoraExecucaoInicial);
                                });
                                // The sequence is added before Start, so the next scan already
                                // sees it and the worker's finally block cannot remove it before
                                // it is added.
                                lock (SequenciaAgendamentoAtivo) SequenciaAgendamentoAtivo.Add(agendamento.sequencia);
                                tr.Start();
                            }
                            else if (DiferencaHoraExecucaoInicial < TimeSpan.FromMilliseconds(0) && DiferencaHoraExecucaoFinal > TimeSpan.FromMilliseconds(0))
                            {
                                Mensagem = string.Format("Incluindo thread para o agendamento de sequencia: {0}.", agendamento.sequencia);
                                log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".VerificarAgendamentos", Mensagem);

                                var tr = new Thread(() =>
                                {
                                    DeletarRegistro(agendamento, TimeSpan.FromMilliseconds(0));
                                });
                                lock (SequenciaAgendamentoAtivo) SequenciaAgendamentoAtivo.Add(agendamento.sequencia);
                                tr.Start();
                            }
                        }
                        else
                        {
                            Mensagem = string.Format("Já existe thread ativa para o agendamento de sequencia: {0}.", agendamento.sequencia);
                            log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".VerificarAgendamentos", Mensagem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Each part of the exception becomes "" when it is null. The event-log entry also
                // includes the connection string without its password. The service log entry
                // leaves the connection string out.
                var Erro = ex.Message == null ? "" : ex.Message.ToString();
                var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                var Conexao = ConexaoSemSenha();
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};{1} InnerException: {2};{3} StackTrace: {4};{5} Conexao: {6}", Erro, Environment.NewLine, InnerException, Environment.NewLine, StackTrace, Environment.NewLine, Conexao), System.Diagnostics.EventLogEntryType.Error);

                Mensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Erro, InnerException, StackTrace);
                log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".VerificarAgendamentos", Mensagem);
            }
        }

        /// <summary>
        /// Runs on its own thread. After waiting TempoEspera, it repeats passes while today's end
        /// time is still ahead and the last batch removed rows. Each pass builds the condition,
        /// deletes one batch and sleeps segundointervalodelecao seconds. An error returned by
        /// either function ends the loop at once.
        /// </summary>
        private void DeletarRegistro(agendamentodelecaoregistro agendamento, TimeSpan TempoEspera)
        {
            // The sequence was added before this thread started, so a later call to
            // VerificarAgendamentos sees the schedule as active.
            try
            {
                string Mensagem;

                Mensagem = string.Format("Iniciando agendamento, sequencia: {0}, hora inicial: {1}, tempo até a execução: {2}.", agendamento.sequencia, agendamento.hrexecucaoinicial.ToString("HH:mm:ss", CultureInfo.InvariantCulture), TempoEspera.ToString());
                log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".DeletarRegistro", Mensagem);

                // TempoEspera is zero when the window is already open, so the thread goes straight
                // on.
                Thread.Sleep(TempoEspera);

                // This flag is set when a batch reports zero affected rows. The loop then ends at
                // the next condition check, after that pass's sleep.
                bool SemRegistros = false;
                var br = new CultureInfo("pt-BR");
                // The end time is rebuilt on every pass from the current date, so the loop stops
                // once the clock passes hrexecucaofinal.
                while (Convert.ToDateTime(DateTime.Now.ToString("dd/MM/yyyy", br) + " " + agendamento.hrexecucaofinal.ToString("HH:mm:ss", br), br) - DateTime.Now > TimeSpan.FromMilliseconds(0) && !SemRegistros)
                {
                    using (var fn_agendamentodelecaoregistro_montarcondicao = new fnc_agendamentodelecaoregistro_montarcondicaoFuncao(log.GravaLog))
                    {
                        // The schedule sequence is passed as text. Only the first returned row is
                        // used, and its retorno, mensagem and condicao drive the next steps.
                        var montarcondicao =
                            fn_agendamentodelecaoregistro_montarcondicao
                            .ExecuteProc("fnc_agendamentodelecaoregistro_montarcondicao", agendamento.sequencia.ToString())
                            .FirstOrDefault();

                        // A failure leaves the while loop without the interval sleep and goes on
                        // to the closing log message.
                        if (montarcondicao.retorno == false)
                        {
                            Mensagem = string.Format("Ocorre um erro ao montar a condição para o agendamento de sequencia {0}, retorno: {1}.", agendamento.sequencia, montarcondicao.mensagem);
                            log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".DeletarRegistro", Mensagem);
                            break;
                        }
                        else
                        {
                            Mensagem = string.Format("Condição montada com sucesso para o agendamento de sequencia {0}, condição: {1}.", agendamento.sequencia, montarcondicao.condicao);
                            log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".DeletarRegistro", Mensagem);

                            using (var fn_delecaodinamica_registro = new fnc_delecaodinamica_registroFuncao(log.GravaLog))
                            {
                                // Text arguments are wrapped in single quotes with inner quotes
                                // doubled, so a table named O'Brien is sent as 'O''Brien'. An
                                // empty condicao is sent as NULL. The numbers are sent in their
                                // ToString form, and the last argument is the literal true.
                                var retorno = fn_delecaodinamica_registro.ExecuteProc(
                                "fnc_delecaodinamica_registro",
                                "'" + (agendamento.nometabela ?? "").Replace("'", "''") + "'",
                                "'" + (agendamento.campodatafiltro ?? "").Replace("'", "''") + "'",
                                agendamento.qtddiapermanece.ToString(),
                                agendamento.qtddelecaoregistro.ToString(),
                                string.IsNullOrEmpty(montarcondicao.condicao) ? "NULL" : "'" + montarcondicao.condicao.Replace("'", "''") + "'",
                                "true"
                                ).FirstOrDefault();

                                // Zero rows means the filter found nothing more to delete, so this
                                // becomes the last pass. A failed result still breaks out below,
                                // even after this flag is set.
                                if (retorno.linhasafetadas == 0)
                                    SemRegistros = true;

                                if (retorno.retorno == true)
                                {
                                    // Here mensagem holds the function's own text, which is logged
                                    // as the total deleted.
                                    Mensagem = string.Format("Os registros da tabela {0} foram excluidos com sucesso, total de registros excluídos: {1}.", agendamento.nometabela, retorno.mensagem);
                                    log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".DeletarRegistro", Mensagem);
                                }
                                else
                                {
                                    Mensagem = string.Format("Ocorre um erro ao tentar exclui os registros da tabela {0}, retorno: {1}.", agendamento.nometabela, retorno.mensagem);
                                    log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".DeletarRegistro", Mensagem);
                                    break;
                                }
                            }
                        }
                    }
                    // Seconds are turned into milliseconds, so 30 gives a 30000 ms pause. The
                    // pause also runs after the final successful pass, before the loop condition
                    // is checked again.
                    Thread.Sleep(agendamento.segundointervalodelecao * 1000);
                }

                Mensagem = string.Format("Finalizando agendamento, sequencia: {0}, hora final: {1}.", agendamento.sequencia, agendamento.hrexecucaofinal.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
                log.GravarLog(Maintenance.Enums.enuTipoLog.Debug, this.ToString() + ".DeletarRegistro", Mensagem);
            }
            catch (Exception ex)
            {
                var Erro = ex.Message == null ? "" : ex.Message.ToString();
                var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                var Conexao = ConexaoSemSenha();
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};{1} InnerException: {2};{3} StackTrace: {4};{5} Conexao: {6}", Erro, Environment.NewLine, InnerException, Environment.NewLine, StackTrace, Environment.NewLine, Conexao), System.Diagnostics.EventLogEntryType.Error);

                var Mensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", Erro, InnerException, StackTrace);
                log.GravarLog(Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".DeletarRegistro", Mensagem);
            }
            finally
            {
                // This runs after success, an error or a break, so a later VerificarAgendamentos
                // call can pick the schedule up again.
                lock (SequenciaAgendamentoAtivo) SequenciaAgendamentoAtivo.Remove(agendamento.sequencia);
            }
        }
    }
}
