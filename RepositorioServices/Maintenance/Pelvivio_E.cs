/*
 * Loads the settings of the electronic-document processing service and registers it in
 * gerenciamentoservico on first use. It runs the same sequence as the other maintenance services:
 * schema check, lookup and one-time insert of its row, one parameter read per property, then
 * AcaoPrimeiraExecucao. The settings cover two timing intervals in different units, an EDIWS root
 * address, one on/off switch per document type (CTe, NFe, PEF, MDFe), a tipoinclusao code list for
 * each of those types, and how many days back documents are searched. Any exception is logged to
 * the Windows event log with the password masked and then rethrown.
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

    /// <summary>
    /// Properties are filled only by the constructor here, so a parameter changed in the store
    /// afterwards takes effect only in a new instance or through the public setters.
    /// </summary>
    public class Pelvivio_E : Enums
    {
        // variáveis para gravação dos logs.
        public bool logDebug { get; set; }
        public bool logError { get; set; }//recebe o true do DB server
        public bool logWarning { get; set; }//recebe o true do DB server
        public bool logSQL { get; set; }//recebe o false do DB server para não gravar sql no log
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public int TempoPadraoEnvioDocumentoEletronico { get; set; }
        public string EDIWS_RaizUrl { get; set; }
        public bool processarCTe { get; set; }
        public bool processarNFe { get; set; }
        public bool processarPEF { get; set; }
        public bool processarMDFe { get; set; }
        public bool processarSomenteTipoInclusaoEspecifica { get; set; }//Processa somente documentos incluídos com o tipoinclusao parametrizado.
        public List<int> TipoInclusaoCTe { get; set; }
        public List<int> TipoInclusaoNFe { get; set; }
        public List<int> TipoInclusaoPEF { get; set; }
        public List<int> TipoInclusaoMDFe { get; set; }
        public int DiaAnteriorProcessarDocumento { get; set; }
        #region Construtor
        public Pelvivio_E(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                int nCodigoServico = (int)enuCodigoServico.Pelvivio_E;
                ConsultaParametro objConsultaParametro = new ConsultaParametro();
                // Called first, before the service lookup and before every parameter read.
                objConsultaParametro.VerificarSchemaManutencao();
                using (gerenciamentoservicoRepositorio servico_repositorio = new gerenciamentoservicoRepositorio(true))
                {
                    var servico_entidade = servico_repositorio.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    // The insert and SaveAll run only when no row has this code; an existing row
                    // keeps its stored name and description.
                    if (servico_entidade == null)
                    {
                        servico_repositorio.Adicionar(new gerenciamentoservico
                        {
                            codigoservico = nCodigoServico,
                            descricao = "Serviço processamento de documentos eletrônicos.",
                            nome = "Pelvivio-E"
                        });
                        servico_repositorio.SaveAll();
                    }
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // The only read in the class with a sixth argument, false; the value is passed
                    // to AcaoPrimeiraExecucao after the using block.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    // By their descriptions, this interval is in minutes and the next is in
                    // milliseconds. The defaults therefore mean one processing turn every 1 minute
                    // (60000 ms) and one sending turn every 5000 ms (5 seconds), so a value moved
                    // between them must be converted.
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "1");
                    TempoPadraoEnvioDocumentoEletronico = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoEnvioDocumentoEletronico", "Intervalo (em milissegundo) entre cada turno de envio de documentos eletrônicos, por padrão está definido em 5000 milisegundos equivalente a 5 segundos.", "5000");
                    EDIWS_RaizUrl = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "EDIWS_RaizUrl", "Endereço onde está instalado o EDIWS.", "http://localhost/");
                    // All four document-type switches default to false, so when no parameters are
                    // stored, none of CTe, NFe, PEF or MDFe is enabled.
                    processarCTe = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "processarCTe", "Habilita o processamento do CTe.", "false");
                    processarNFe = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "processarNFe", "Habilita o processamento do NFe.", "false");
                    processarPEF = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "processarPEF", "Habilita o processamento do PEF.", "false");
                    processarMDFe = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "processarMDFe", "Habilita o processamento do MDFe.", "false");
                    processarSomenteTipoInclusaoEspecifica = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "processarSomenteTipoInclusaoEspecifica", "Processa somente documentos incluidos com o tipoinclusao parametrizado.", "false");

                    // Each list converts every element with Convert.ToInt32, so a non-numeric
                    // entry throws and fails construction. The defaults are 9 for CTe, 8 for NFe
                    // and 2 for both PEF and MDFe, so PEF and MDFe share the same default code.
                    TipoInclusaoCTe = objConsultaParametro.RetornaValorLista(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusaoCTe", "Lista de códigos do tipo de inclusão do cte que será processado.", "9").Select(x => Convert.ToInt32(x)).ToList();
                    TipoInclusaoNFe = objConsultaParametro.RetornaValorLista(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusaoNFe", "Lista de códigos do tipo de inclusão da nfe que será processado.", "8").Select(x => Convert.ToInt32(x)).ToList();
                    TipoInclusaoPEF = objConsultaParametro.RetornaValorLista(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusaoPEF", "Lista de códigos do tipo de inclusão do pef que será processado.", "2").Select(x => Convert.ToInt32(x)).ToList();
                    TipoInclusaoMDFe = objConsultaParametro.RetornaValorLista(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusaoMDFe", "Lista de códigos do tipo de inclusão do mdfe que será processado.", "2").Select(x => Convert.ToInt32(x)).ToList();
                    // Defaults to 1. Per its description, the search runs from that many days back
                    // to the current day, so 1 covers the previous day and today.
                    DiaAnteriorProcessarDocumento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "DiaAnteriorProcessarDocumento", "Por padrão este campo será definido com o valor 1, ou seja serão buscados os registros de 1 dia atrás até o dia atual.", "1");
                }
                // Runs outside the using block, after the repository is disposed, using the
                // primeiraExecucao value read above.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (Exception Error)
            {
                string Message = (Error.Message == null ? "" : Error.Message.ToString());
                string InnerException = (Error.InnerException == null ? "" : Error.InnerException.ToString());
                string StackTrace = (Error.StackTrace == null ? "" : Error.StackTrace.ToString());
                // A password or pwd value, matched case-insensitively up to the next semicolon, is
                // replaced by *** before the connection string is written to the event.
                string Conexao = Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString ?? "", @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                // Rethrown after logging, so the caller sees the failure and receives no instance.
                throw Error;
            }
        }
        #endregion
    }
}
