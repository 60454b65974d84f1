/*
 * Builds the startup settings of the averbação service from database parameters, all inside the
 * constructor. The steps run in a fixed order, all sharing one ConsultaParametro and the service
 * code. First the maintenance schema is checked. Then a gerenciamentoservico row is registered for
 * the code if none exists, and each setting is read with a name, description and default text.
 * Last, the first-execution action runs with the flag just read. Any failure is written to the
 * Windows event log, with passwords in the connection string masked, and then rethrown, so no
 * half-built instance reaches the caller.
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
    public class AverbacaoService : Enums
    {
        #region propriedades
        /// <summary>
        /// Log switches, each read from a parameter of the same name; logError and logWarning
        /// default to true, logDebug and logSQL to false.
        /// </summary>
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        /// <summary>
        /// Look-back window in days; its parameter description says the default 60 searches records
        /// from 60 days ago up to today.
        /// </summary>
        public int DiasAnterior { get; set; }
        public int MinutosInclusao { get; set; }
        public string UrlAverbacao { get; set; }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="pEventoWindowsLog">Nome do Evento Windows de Log</param>
        /// <param name="pEventoWindowsFonte">Nome do Evento Windows de Fonte</param>
        public AverbacaoService(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                // This code keys both the service row and every parameter lookup below, so
                // changing it separates the service from its stored settings.
                int nCodigoServico = (int)enuCodigoServico.AverbacaoService;

                #region Verificar se o banco de dados está com a última atualização
                ConsultaParametro WS_Parametros = new ConsultaParametro();
                WS_Parametros.VerificarSchemaManutencao();
                #endregion

                #region Verifica se serviço já existe na tabela de serviços
                using (var repositorioServico = new gerenciamentoservicoRepositorio(true))
                {
                    // Matches on codigoservico alone; FirstOrDefault gives null when no row exists
                    // and the first row when several match.
                    gerenciamentoservico gerenciamentoServico = repositorioServico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();

                    if (gerenciamentoServico == null)
                    {
                        repositorioServico.Adicionar(
                            new gerenciamentoservico
                            {
                                codigoservico = nCodigoServico,
                                descricao = "Serviço para averbação de documentos automática.",
                                nome = "AverbacaoService"
                            });
                        repositorioServico.SaveAll();

                    }
                    #endregion

                    #region Carregar atributos do serviço
                    // Each result is unboxed with a direct cast, so a value of another type, or
                    // null for a bool or int setting, throws and lands in the catch block; the
                    // last two arguments are the description and the default text.
                    logDebug = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    primeiraExecucao = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    TempoPadraoProcessamento = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "10");
                    DiasAnterior = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "DiasAnterior", "Por padrão este campo será definido com o valor 60, ou seja serão buscados os registros de 60 dias atrás até o dia atual.", "60");
                    MinutosInclusao = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "MinutosInclusao", "Por padrão este campo será definido com o valor 10 ou seja serão buscados os registros incluidos após 10 minutos.", "10");
                    UrlAverbacao = (string)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "UrlAverbacao", "Endereço onde está instalado o EDIWS Averbação.", "http://localhost/DrateVio/EDIWS/Averbacao.asmx");
                    
                    #endregion

                }
                #region Ação de primeira execução
                // Runs after the using block so it gets the primeiraExecucao value loaded above;
                // called earlier it would see false, the property's default.
                WS_Parametros.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
                #endregion
            }
            catch (Exception ex)
            {
                string sMessage = ex.Message == null ? "" : ex.Message.ToString();
                string sInnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string sStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                string pConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString;
                // Masks every password or pwd value, in any case, up to the next semicolon,
                // keeping the key as written: "Server=s;Pwd=abc;User=u" becomes
                // "Server=s;Pwd=****;User=u", and "password = x" becomes "password=****".
                pConnectionString = Regex.Replace(pConnectionString ?? "", @"(password|pwd)\s*=[^;]*", "$1=****", RegexOptions.IgnoreCase);

                EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", sMessage, sInnerException, sStackTrace, pConnectionString), EventLogEntryType.Error);

                // Rethrows after logging, so construction fails and the caller still receives the
                // exception.
                throw ex;

            }
        }
        #endregion
    }
}
