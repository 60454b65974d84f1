/*
 * Fills the settings of the automatic document-generation service from database parameters at
 * construction time. A single ConsultaParametro first checks the maintenance schema, and the
 * service row is added under its enum code if missing. Then the log switches, a one-minute default
 * interval, the EDIWS root address and a look-back in days are read. After the reads, the
 * first-execution action runs with the flag obtained. Any exception is recorded in the Windows
 * event log with the connection-string password masked and then thrown again.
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
    /// <summary>
    /// Startup settings for the service that generates documents automatically. In the service
    /// table it is registered under the name "Pelvivio-Doc", with a hyphen.
    /// </summary>
    public class Pelvivio_Doc : Enums
    {
        #region propriedades
        /// <summary>
        /// Log switches; logError and logWarning default to true, logDebug and logSQL to false.
        /// </summary>
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public string EDIWS_RaizUrl { get; set; }
        /// <summary>
        /// Its description says the default 5 searches records from 5 days ago up to today.
        /// </summary>
        public int DiaAnteriorGerarDocumento { get; set; }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="pEventoWindowsLog">Nome do Evento Windows de Log</param>
        /// <param name="pEventoWindowsFonte">Nome do Evento Windows de Fonte</param>
        public Pelvivio_Doc(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                // Keys both the service row and every parameter read, so all settings stay tied to
                // this code.
                int nCodigoServico = (int)enuCodigoServico.Pelvivio_Doc;

                #region Verificar se o banco de dados está com a última atualização
                ConsultaParametro WS_Parametros = new ConsultaParametro();
                // Called before the repository is opened, so the lookup and reads below see the
                // schema state it leaves.
                WS_Parametros.VerificarSchemaManutencao();
                #endregion

                #region Verifica se serviço já existe na tabela de serviços
                using (var repositorioServico = new gerenciamentoservicoRepositorio(true))
                {
                    // FirstOrDefault returns null when no row has this code, which sends control
                    // into the insert.
                    gerenciamentoservico gerenciamentoServico = repositorioServico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();

                    if (gerenciamentoServico == null)
                    {
                        repositorioServico.Adicionar(
                            new gerenciamentoservico
                            {
                                codigoservico = nCodigoServico,
                                descricao = "Serviço para gerar documentos automaticamento.",
                                nome = "Pelvivio-Doc"
                            });
                        // Only SaveAll writes the new row; afterwards the lookup above finds it
                        // and the insert is skipped.
                        repositorioServico.SaveAll();
                    }
                    #endregion

                    #region Carregar atributos do serviço
                    logDebug = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    primeiraExecucao = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    // Default interval of 1 minute, as in the renumbering service.
                    TempoPadraoProcessamento = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "1");
                    // A Varchar read cast to string, so a null result passes without error.
                    EDIWS_RaizUrl = (string)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "EDIWS_RaizUrl", "Endereço onde está instalado o EDIWS.", "http://localhost/");
                    DiaAnteriorGerarDocumento = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "DiaAnteriorGerarDocumento", "Por padrão este campo será definido com o valor 5, ou seja serão buscados os registros de 5 dias atrás até o dia atual.", "5");
                    #endregion
                }

                #region Ação de primeira execução
                // Placed after the using block so the freshly loaded primeiraExecucao is passed,
                // not the false default.
                WS_Parametros.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
                #endregion
            }
            catch (Exception ex)
            {
                // Null parts become empty text so the formatted message is always complete.
                string sMessage = ex.Message == null ? "" : ex.Message.ToString();
                string sInnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string sStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                string pConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString;
                // Hides the value of any password or pwd key up to the next semicolon, keeping the
                // key's own spelling.
                pConnectionString = Regex.Replace(pConnectionString ?? "", @"(password|pwd)\s*=[^;]*", "$1=****", RegexOptions.IgnoreCase);

                EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", sMessage, sInnerException, sStackTrace, pConnectionString), EventLogEntryType.Error);

                // Rethrown after logging, so construction fails and the caller still sees the
                // error.
                throw ex;

            }
        }
        #endregion
    }
}
