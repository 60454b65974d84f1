/*
 * Loads the settings of the service that imports simple invoice files, all inside its constructor.
 * The schema check runs first. Next the service is registered under its code in
 * gerenciamentoservico when missing, and six parameters are read through ConsultaParametro. The
 * loaded primeiraExecucao value then goes to AcaoPrimeiraExecucao. A failure at any step is logged
 * to the Windows event log with its message, inner exception and stack trace, and then thrown
 * again.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// Enums, the base class, supplies the enuCodigoServico and enuFormatoCampo types used
    /// unqualified below.
    /// </summary>
    public class PelvivioImportaNotaFiscalSimples : Repositorio.Services.Maintenance.Enums
    {
        #region variaveis de parametrizaco
        /// <summary>
        /// Only the constructor fills these values; they are not refreshed while the instance
        /// lives.
        /// </summary>
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        #endregion

        /// <summary>
        /// The two event log arguments matter only when something fails, as the log and source for
        /// the error entry.
        /// </summary>
        public PelvivioImportaNotaFiscalSimples(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                var nCodigoServico = (int)enuCodigoServico.PelvivioImportaNotaFiscalSImples;

                var objConsultaParametro = new ConsultaParametro();

                // The schema is verified before any repository access.
                objConsultaParametro.VerificarSchemaManutencao();

                using (Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio servicoRepositorio = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(true))
                {
                    #region cadastrar servico na tabela do serviço
                    // A row is added only when none has this codigoservico, so building the class
                    // again does not duplicate the registration.
                    var registro = servicoRepositorio.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    if (registro == null)
                    {
                        servicoRepositorio.Adicionar(new Repositorio.Entidades.gerenciamentoservico()
                        {
                            codigoservico = nCodigoServico,
                            descricao = "Serviço para importar arquivos de nota fiscal simples.",
                            nome = "PelvivioImportaNotaFiscalSimples"
                        });
                        // SaveAll commits the new row before the parameters are read.
                        servicoRepositorio.SaveAll();
                    }
                    #endregion

                    #region carrega variaveis
                    // The last argument is the default as text, in the parameter's format
                    // ("false", "true", "10"); the returned object is cast to the property type.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // apareceInterface: false is passed for this parameter only in this class.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", apareceInterface: false);
                    // Default "10", which the description gives as minutes between processing
                    // turns.
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "10");
                    #endregion
                }

                // Runs outside the using block, so the repository is already disposed, and after
                // primeiraExecucao has its value.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (Exception ex)
            {
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                // The entry is written with EventLogEntryType.Error and joins the three parts with
                // line breaks.
                Repositorio.Util.EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException,
                    stackTrace), EventLogEntryType.Error);

                // Thrown again so that a failed load is never taken for a finished object.
                throw ex;
            }
        }
    }
}
