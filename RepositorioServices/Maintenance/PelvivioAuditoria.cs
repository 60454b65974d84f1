/*
 * Builds the settings object of the auditing service. The constructor first checks the maintenance
 * schema. It then registers the service in the gerenciamentoservico table if no row has its code,
 * and reads each setting through ConsultaParametro into the public properties. Last, it passes the
 * loaded primeiraExecucao flag to AcaoPrimeiraExecucao. Any exception on that path is written to
 * the Windows event log and thrown again, so a caller gets either a fully loaded instance or an
 * exception.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// The base class Enums is how enuCodigoServico and enuFormatoCampo are used here without
    /// qualification.
    /// </summary>
    public class PelvivioAuditoria : Repositorio.Services.Maintenance.Enums
    {
        #region variaveis de parametrizaco
        /// <summary>
        /// These properties are set once, in the constructor, and the class never reloads them, so
        /// a changed parameter only counts for a new instance.
        /// </summary>
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public string VersaoDratevio { get; set; }
        #endregion

        /// <summary>
        /// pEventoWindowsLog and pEventoWindowsFonte are used only in the catch block, as the event
        /// log name and source for the error entry.
        /// </summary>
        public PelvivioAuditoria(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                var nCodigoServico = (int)enuCodigoServico.PelvivioAuditoria;

                var objConsultaParametro = new ConsultaParametro();

                // Runs before the repository is opened, so the schema check always comes before
                // the service table is read or written.
                objConsultaParametro.VerificarSchemaManutencao();

                using (Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio servicoRepositorio = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(true))
                {
                    #region cadastrar servico na tabela do serviço
                    // The lookup goes by codigoservico only; when a row already exists, its nome
                    // and descricao are left as stored.
                    var registro = servicoRepositorio.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    if (registro == null)
                    {
                        servicoRepositorio.Adicionar(new Repositorio.Entidades.gerenciamentoservico()
                        {
                            codigoservico = nCodigoServico,
                            descricao = "Serviço para gerar a auditoria detalhada.",
                            nome = "PelvivioAuditoria"
                        });
                        servicoRepositorio.SaveAll();
                    }
                    #endregion

                    #region carrega variaveis
                    // Each RetornaValor call passes the service code, the field format, the
                    // parameter name, a description and a default written as text. The boxed
                    // result is then cast to the property type, so a value of another type raises
                    // InvalidCastException, which the catch below logs.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // In this class, apareceInterface: false is passed only for primeiraExecucao
                    // and VersaoDratevio.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", apareceInterface: false);
                    // With the default "10", the description reads as 10 minutes between
                    // processing turns.
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "10");
                    VersaoDratevio = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "VersaoDratevio", "Versão do sistema dratevio, utilizado para atualizar a estrutura de auditoria.", "", apareceInterface: false);
                    #endregion
                }

                // Called after the using block has disposed the repository, and after
                // primeiraExecucao has been loaded, since it takes that value.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (Exception ex)
            {
                // A null part becomes an empty string; the inner exception is logged with its full
                // ToString text, not only its message.
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                Repositorio.Util.EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException,
                    stackTrace), EventLogEntryType.Error);

                // Thrown again after logging, so construction fails and the caller still sees the
                // error.
                throw ex;
            }
        }
    }
}
