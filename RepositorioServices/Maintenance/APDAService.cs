/*
 * Loads the APDA processing service's settings from the maintenance parameter store and registers
 * the service in gerenciamentoservico when no row has its code yet. The constructor runs
 * VerificarSchemaManutencao first. It then does the lookup and one-time insert through a
 * repository scoped to the using block, makes one RetornaValor or RetornaValorLista call per
 * property, and calls AcaoPrimeiraExecucao last with the primeiraExecucao value just read. Any
 * exception is written to the Windows event log with the connection string's password masked, then
 * rethrown, so no half-loaded instance is returned.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Util;
using System.Collections.Generic;
using System.Linq;

namespace Repositorio.Services.Maintenance
{

    public class APDAService : Enums
    {
        // variáveis para gravação dos logs.
        public bool logDebug { get; set; }
        public bool logError { get; set; }//recebe o true do DB server
        public bool logWarning { get; set; }//recebe o true do DB server
        public bool logSQL { get; set; }//recebe o false do DB server para não gravar sql no log
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public List<int> TipoInclusaoProcessar { get; set; }
        public string EDIWS_RaizUrl { get; set; }
        #region Construtor
        public APDAService(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                int nCodigoServico = (int)enuCodigoServico.APDAService;
                ConsultaParametro objConsultaParametro = new ConsultaParametro();
                objConsultaParametro.VerificarSchemaManutencao();
                using (gerenciamentoservicoRepositorio servico_repositorio = new gerenciamentoservicoRepositorio(true))
                {
                    var servico_entidade = servico_repositorio.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    // Registration happens only when no row has this code. An existing row is left
                    // as it is, so a changed name or description here never reaches a service that
                    // is already registered.
                    if (servico_entidade == null)
                    {
                        servico_repositorio.Adicionar(new gerenciamentoservico
                        {
                            codigoservico = nCodigoServico,
                            descricao = "Serviço para processamento de documentos emitidos no Dratevio.",
                            nome = "APDAService"
                        });
                        servico_repositorio.SaveAll();
                    }
                    // Each value is unboxed with a direct cast. If RetornaValor returns null or
                    // anything other than the boxed type the format names, the cast throws and
                    // construction fails through the catch below.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "10");
                    // Every list element goes through Convert.ToInt32, so an element that can't be
                    // converted throws and aborts construction.
                    TipoInclusaoProcessar = objConsultaParametro.RetornaValorLista(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusaoProcessar", "Lista dos códigos dos tipos de inclusão que seram processados.", "4").Select(x => Convert.ToInt32(x)).ToList();
                    EDIWS_RaizUrl = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "EDIWS_RaizUrl", "Endereço onde está instalado o EDIWS.", "http://localhost/");
                }
                // Runs after the using block has closed, so it receives the primeiraExecucao value
                // already read but not the repository.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (Exception Error)
            {
                string Message = (Error.Message == null ? "" : Error.Message.ToString());
                string InnerException = (Error.InnerException == null ? "" : Error.InnerException.ToString());
                string StackTrace = (Error.StackTrace == null ? "" : Error.StackTrace.ToString());
                // Masks whatever follows a password= or pwd= key, case-insensitive, up to the next
                // semicolon, and keeps the key as written, so "Pwd = value;Server=x" becomes
                // "Pwd=***;Server=x". When ConnectionStrings has no ConnDB entry, the result is an
                // empty string.
                string Conexao = Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString ?? "", @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                // Rethrows after the event is written, so the caller sees the failure and gets no
                // instance.
                throw Error;
            }
        }
        #endregion
    }
}
