/*
 * Reads the configuration of the document-renumbering service into properties, all inside the
 * constructor. It uses the same sequence as the other maintenance services: schema check,
 * registration of a gerenciamentoservico row for the service code when none exists, parameter
 * reads, and then the first-execution action. Besides the log switches and interval it loads an
 * EDIWS root address and two on/off switches, one each for conhecimento and manifesto. It also
 * loads the inclusion-type code lists for each and a look-back in days. Failures are written to
 * the Windows event log and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Util;

namespace Repositorio.Services.Maintenance
{
    public class PelvivioProcessarNumeracao : Enums
    {
        #region propriedades
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        /// <summary>
        /// Root address of EDIWS, read as a Varchar parameter; the string cast lets a null result
        /// through unchanged.
        /// </summary>
        public string EDIWS_RaizUrl {get; set;}
        /// <summary>
        /// Switches the conhecimento and manifesto processing on or off; both default to true.
        /// </summary>
        public bool processarConhecimento { get; set; }
        public bool processarManifesto { get; set; }
        /// <summary>
        /// Inclusion-type codes to process, built by converting each returned item with
        /// Convert.ToInt32.
        /// </summary>
        public List<int> TipoInclusaoConhecimento { get; set; }
        public List<int> TipoInclusaoManifesto { get; set; }
        /// <summary>
        /// Its description says the default 1 searches records from 1 day ago up to today.
        /// </summary>
        public int DiaAnteriorProcessarDocumento { get; set; }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="pEventoWindowsLog">Nome do Evento Windows de Log</param>
        /// <param name="pEventoWindowsFonte">Nome do Evento Windows de Fonte</param>
        public PelvivioProcessarNumeracao(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                int nCodigoServico = (int)enuCodigoServico.PelvivioProcessarNumeracao;

                #region Verificar se o banco de dados está com a última atualização
                ConsultaParametro WS_Parametros = new ConsultaParametro();
                WS_Parametros.VerificarSchemaManutencao();
                #endregion

                #region Verifica se serviço já existe na tabela de serviços
                using (var repositorioServico = new gerenciamentoservicoRepositorio(true))
                {
                    // Lookup by code only; null from FirstOrDefault triggers registration below.
                    gerenciamentoservico gerenciamentoServico = repositorioServico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();

                    if (gerenciamentoServico == null)
                    {
                        repositorioServico.Adicionar(
                            new gerenciamentoservico
                            {
                                codigoservico = nCodigoServico,
                                descricao = "Serviço para trocar numeração dos documentos.",
                                nome = "PelvivioProcessarNumeracao"
                            });
                        // Persists the new row, so the insert happens only on the first start
                        // against a given database.
                        repositorioServico.SaveAll();
                    }
                    #endregion

                    #region Carregar atributos do serviço
                    logDebug = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    primeiraExecucao = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    // Unlike the averbação and pending-document services, the default interval
                    // here is 1 minute.
                    TempoPadraoProcessamento = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "1");
                    EDIWS_RaizUrl = (string)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "EDIWS_RaizUrl", "Endereço onde está instalado o EDIWS.", "http://localhost/");
                    processarConhecimento = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "processarConhecimento", "Habilita o processamento do conhecimento.", "true");
                    processarManifesto = (bool)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "processarManifesto", "Habilita o processamento do manifesto.", "true");
                    // Convert.ToInt32 throws FormatException on a non-numeric text item, which is
                    // caught and logged below. The default text is "9" for conhecimento and "4"
                    // for manifesto.
                    TipoInclusaoConhecimento =  WS_Parametros.RetornaValorLista(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusaoConhecimento", "Lista de códigos do tipo de inclusão do conhecimento que será processado.", "9").Select(x => Convert.ToInt32(x)).ToList();
                    TipoInclusaoManifesto = WS_Parametros.RetornaValorLista(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusaoManifesto", "Lista de códigos do tipo de inclusão do manifesto que será processado.", "4").Select(x => Convert.ToInt32(x)).ToList();
                    // The int cast unboxes directly, so a non-int result throws into the catch
                    // block.
                    DiaAnteriorProcessarDocumento = (int)WS_Parametros.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "DiaAnteriorProcessarDocumento", "Por padrão este campo será definido com o valor 1, ou seja serão buscados os registros de 1 dia atrás até o dia atual.", "1");
                    #endregion
                }

                #region Ação de primeira execução
                // Must follow the parameter reads, since it takes the primeiraExecucao value
                // loaded inside the using block.
                WS_Parametros.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
                #endregion
            }
            catch (Exception ex)
            {
                string sMessage = ex.Message == null ? "" : ex.Message.ToString();
                string sInnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string sStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                string pConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString;
                // Replaces each password or pwd value with ****, in any letter case, so "Pwd=abc;"
                // is logged as "Pwd=****;" while the rest stays readable.
                pConnectionString = Regex.Replace(pConnectionString ?? "", @"(password|pwd)\s*=[^;]*", "$1=****", RegexOptions.IgnoreCase);

                // The log and source names come straight from the constructor arguments.
                EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", sMessage, sInnerException, sStackTrace, pConnectionString), EventLogEntryType.Error);

                // Rethrows after logging; the caller decides whether the service can continue.
                throw ex;

            }
        }
        #endregion
    }
}
