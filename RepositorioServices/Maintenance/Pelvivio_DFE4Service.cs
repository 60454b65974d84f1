/*
 * Loads the settings for the service whose registered description is XML download through SEFAZ.
 * It follows the same sequence as the other maintenance services: schema check, lookup and
 * one-time insert of its gerenciamentoservico row, one parameter read per property, then
 * AcaoPrimeiraExecucao. Besides the log flags, it reads the emission environment, the tipoinclusao
 * code for xmldocumentoeletronico, two flags for saving NFe and NFe event XML in
 * xmldistribuicaodfe, and the production and homologation web service URLs. Failures go to the
 * Windows event log with the password masked and are rethrown.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Util;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// In this class, values are assigned only in the constructor. A parameter changed in the store
    /// later reaches an object only through a new instance or a direct set on the public setters.
    /// </summary>
    public class Pelvivio_DFE4Service : Enums
    {
        #region Variáveis de serviços
        public bool logDebug { get; set; }
        public bool logError { get; set; }//recebe o true do DB server
        public bool logWarning { get; set; }//recebe o true do DB server
        public bool logSQL { get; set; }//recebe o false do DB server para não gravar sql no log
        public bool primeiraExecucao { get; set; }
        public string ambienteEmissao { get; set; }
        public int TipoInclusao_XmlDocumentoEletronico { get; set; }
        public bool CaracteresEspeciaisUnicode { get; set; }
        public bool xmldistribuicaodfe_salvar_nfe { get; set; }
        public bool xmldistribuicaodfe_salvar_nfe_evento { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public string urlWSNFeDistribuicao_Producao { get; set; }
        public string urlWSNFeDistribuicao_Homologacao { get; set; }
        #endregion
        #region Construtor do serviço
        /// <summary>
        /// The two arguments are used only on the failure path, naming the event log and source
        /// that GravarEvento writes to.
        /// </summary>
        public Pelvivio_DFE4Service(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                int nCodigoServico = (int)enuCodigoServico.Pelvivio_DFE4Service;
                ConsultaParametro objConsultaParametro = new ConsultaParametro();
                objConsultaParametro.VerificarSchemaManutencao();
                using (gerenciamentoservicoRepositorio servico_repositorio = new gerenciamentoservicoRepositorio(true))
                {
                    var servico_entidade = servico_repositorio.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    // The row is added and saved only when the lookup by code finds none.
                    // FirstOrDefault means extra rows with the same code change nothing here.
                    if (servico_entidade == null)
                    {
                        servico_repositorio.Adicionar(new gerenciamentoservico
                        {
                            codigoservico = nCodigoServico,
                            descricao = "Serviço para download de xml através da sefaz.",
                            nome = "Pelvivio-DFE4Service"
                        });
                        servico_repositorio.SaveAll();
                    }
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // This is the only read in the class that passes a sixth argument, false; the
                    // resulting value is later handed to AcaoPrimeiraExecucao.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    // Read as free text with the default producao. Nothing here checks it against
                    // the two environments, so any other spelling is kept exactly as stored.
                    ambienteEmissao = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "ambienteEmissao", "Ambiente de envio para sefaz producao ou homologacao.", "producao");
                    // A single code, unlike the lists read by APDAService and Pelvivio_E, so only
                    // one tipoinclusao value can be configured for this service.
                    TipoInclusao_XmlDocumentoEletronico = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TipoInclusao_XmlDocumentoEletronico", "Código de tipo de inclusão na tabela xmldocumentoeletronico.", "4");
                    CaracteresEspeciaisUnicode = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "CaracteresEspeciaisUnicode", "Elemina caracteres especiais na inclusão do conteudo do xml.", "false");

                    // Both xmldistribuicaodfe flags default to false, so when no parameter is
                    // stored, neither NFe nor NFe event XML is marked for saving.
                    xmldistribuicaodfe_salvar_nfe = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "xmldistribuicaodfe_salvar_nfe", "Salvar xml da nfe na tabela xmldistribuicaodfe do schema manutencao.", "false");
                    xmldistribuicaodfe_salvar_nfe_evento = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "xmldistribuicaodfe_salvar_nfe_evento", "Salvar xml do evento da nfe na tabela xmldistribuicaodfe do schema manutencao.", "false");
                    // Minutes between processing turns. Here it is 5, against 10 in APDAService
                    // and 1 in Pelvivio_E.
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "5");

                    // Both URLs are loaded whatever ambienteEmissao holds; this class does not
                    // choose between them.
                    urlWSNFeDistribuicao_Producao = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "urlWSNFeDistribuicao_Producao", "Url do webservice de distribução da NFe produção.", "https://www1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx");
                    urlWSNFeDistribuicao_Homologacao = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "urlWSNFeDistribuicao_Homologacao", "Url do webservice de distribução da NFe homologação.", "https://hom.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx");
                }
                // Called outside the using block, after the repository has been disposed, with the
                // primeiraExecucao value read above.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (Exception Error)
            {
                string Message = (Error.Message == null ? "" : Error.Message.ToString());
                string InnerException = (Error.InnerException == null ? "" : Error.InnerException.ToString());
                string StackTrace = (Error.StackTrace == null ? "" : Error.StackTrace.ToString());
                // Uses the same masking as the other services: a Password=value pair becomes
                // Password=*** before the connection string goes into the event text.
                string Conexao = Regex.Replace(ConfigurationManager.ConnectionStrings["ConnDB"]?.ConnectionString ?? "", @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
                EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2};\r\n Conexao: {3}", Message, InnerException, StackTrace, Conexao), EventLogEntryType.Error);
                // Rethrown so the constructor fails and the caller gets no instance.
                throw Error;
            }
        }
        #endregion
    }
}
