/*
 * Loads the settings of the pending-document service from database parameters when an instance is
 * constructed. The service code is used throughout: the maintenance schema is checked first, then
 * a service row is added if none has that code, then log switches, interval and search windows are
 * read through one ConsultaParametro. With the flags loaded, the first-execution action runs.
 * Errors are logged to the Windows event log under the names passed in, then rethrown.
 */
using Repositorio.DAL.Repositorios;
using Repositorio.DAL.Repositorios.Base;
using Repositorio.Entidades;
using Repositorio.Util;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace Repositorio.Services.Maintenance
{
    public class PelvivioProcessaDocumentoPendente : Enums
    {
        #region propriedades
        /// <summary>
        /// Read from the logDebug parameter with default "false"; the other log switches follow the
        /// same pattern.
        /// </summary>
        public bool logDebug {get; set;}
        public bool logError {get; set;}
        public bool logWarning {get; set;}
        public bool logSQL {get; set;}
        /// <summary>
        /// Read with default "true" and handed to AcaoPrimeiraExecucao once all parameters are
        /// loaded.
        /// </summary>
        public bool primeiraExecucao {get; set;}
        /// <summary>
        /// Minutes between processing rounds per its description; default 10.
        /// </summary>
        public int TempoPadraoProcessamento {get; set;}
        public int DiasAnterior { get; set; }
        public int MinutosInclusao { get; set; }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="pEventoWindowsLog">Nome do Evento Windows de Log</param>
        /// <param name="pEventoWindowsFonte">Nome do Evento Windows de Fonte</param>
        public PelvivioProcessaDocumentoPendente(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                // The row and all parameters are stored under the PelvivioNotaFiscalSimples code,
                // while the name written to the row is the class name.
                int nCodigoServico = (int)enuCodigoServico.PelvivioNotaFiscalSimples;

                #region Verificar se o banco de dados está com a última atualização
                ConsultaParametro WS_Parametros = new ConsultaParametro();
                // Runs before any repository or parameter access, so every lookup below sees the
                // schema state it leaves.
                WS_Parametros.VerificarSchemaManutencao();
                #endregion

                #region Verifica se serviço já existe na tabela de serviços
                using (var repositorioServico = new gerenciamentoservicoRepositorio(true))
                {
                    gerenciamentoservico gerenciamentoServico = repositorioServico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();

                    if (gerenciamentoServico == null)
                    {
                        // The insert is persisted only by SaveAll; later starts find the row and
                        // skip this branch.
                        repositorioServico.Adicionar(
                            new gerenciamentoservico
                            {
                                codigoservico = nCodigoServico,
                                descricao = "Serviço para processamento de notas fiscais simples.",
                                nome = "PelvivioProcessaDocumentoPendente"
                            });
                        repositorioServico.SaveAll();

                    }
                    #endregion

                    #region Carregar atributos do serviço
                    logDebug = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // This is the only read that passes an extra false argument to RetornaValor.
                    primeiraExecucao = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    TempoPadraoProcessamento = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "10");
                    DiasAnterior = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "DiasAnterior", "Por padrão este campo será definido com o valor 60, ou seja serão buscados os registros de 60 dias atrás até o dia atual.", "60");
                    // Its description says the default 10 searches records included after 10
                    // minutes.
                    MinutosInclusao = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "MinutosInclusao", "Por padrão este campo será definido com o valor 10 ou seja serão buscados os registros incluidos após 10 minutos.", "10");
                    #endregion

                }
                #region Ação de primeira execução
                WS_Parametros.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
                #endregion
            }
            catch (Exception ex)
            {
                string sMessage = ex.Message == null ? "" : ex.Message.ToString();
                string sInnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string sStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                // When no "ConnDB" entry exists, `?.` yields null and the regex below receives an
                // empty string.
                string pConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString;
                pConnectionString = Regex.Replace(pConnectionString ?? "", @"(password|pwd)\s*=[^;]*", "$1=****", RegexOptions.IgnoreCase);

                // One Error entry joins message, inner exception, stack trace and masked
                // connection string.
                EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", sMessage, sInnerException, sStackTrace, pConnectionString), EventLogEntryType.Error);

                // The exception propagates after logging, so no instance is created.
                throw ex;

            }
        }
        #endregion
    }
}
