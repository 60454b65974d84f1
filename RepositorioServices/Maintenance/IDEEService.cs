/*
 * Loads the configuration of the service that imports electronic documents, following the same
 * startup sequence as the maintenance service. It checks the maintenance schema and registers the
 * service code in the service-management table when it is missing. It then reads the logging
 * flags, the processing interval, the retry and timeout settings for the external document web
 * services, and their homologation and production addresses. Each value goes through
 * ConsultaParametro with a name, a description and default text, and AcaoPrimeiraExecucao then
 * runs with the loaded first-run flag. Failures are written to the caller's Windows event log and
 * rethrown.
 */
using Repositorio.Util;
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// 
    ///            Nome: IDEEService
    ///                - Serviço para importar os documentos eletrônicos no sistema.
    ///                
    /// 
    /// </summary> 
    public class IDEEService : Enums
    {
        /// <summary>
        /// The event log and source arguments are used only in the catch block below.
        /// </summary>
        public IDEEService(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                // Every parameter read below is keyed by this code, so two services with different
                // codes keep separate settings under the same parameter names.
                int nCodigoServico = (int)enuCodigoServico.IDEEService; // Codigo de serviço na tabela 'gerenciamentoServico'

                // The schema check on this instance runs before the repository below is opened.
                ConsultaParametro objConsultaParametro = new ConsultaParametro();
                // Verifica se o schema manutencao existe
                objConsultaParametro.VerificarSchemaManutencao();

                // The repository lives only for this block; the reads inside it use
                // objConsultaParametro, not the repository.
                using (Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio objRepGerenciamentoServico = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(true))
                {
                    // Verifica se o serviço existe no gerenciamento de serviço
                    Repositorio.Entidades.gerenciamentoservico objServico = objRepGerenciamentoServico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    // Registration happens only when no row has this code, so a restart does not
                    // add a second row.
                    if (objServico == null)
                    {
                        // registra servico de gerenciamento
                        objRepGerenciamentoServico.Adicionar(new Repositorio.Entidades.gerenciamentoservico { codigoservico = nCodigoServico, descricao = "Serviço para importa documento eletrônico no sistema Dratevio.", nome = "Pelvivio-IDEEService" });
                        // The new row is saved at once, before any parameter is read.
                        objRepGerenciamentoServico.SaveAll();
                    }

                    // Boolean settings are unboxed from RetornaValor's result; a value of another
                    // type throws into the catch below.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // This is the only read here that passes a sixth argument (false); the loaded
                    // value is needed later by AcaoPrimeiraExecucao.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);
                    // The value is in minutes: the default "15" means one processing round every
                    // 15 minutes.
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer,
                        "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "15");
                    // When true, fetching a transport document's XML also requests the XML of its
                    // linked invoices.
                    CTeDownLoadXML_AnexarNFe = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "CTeDownLoadXML_AnexarNFe", "Define se no momento que for buscar o xml do cte no ambiente da Unidocs, será solicitado também o xml das nfes vinculadas.", "true");
                    // Together with the next setting, the defaults give 3 attempts spaced 180
                    // seconds apart to obtain a query result.
                    QtdTentativaRetornoConsulta = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer,
                        "QtdTentativaRetornoConsulta", "Define quantas tentativas de obter o resultado da consulta dos xmls no sistema da Unidocs serão efetuadas.", "3");
                    TempoNovaTentativaRetornoConsulta = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer,
                        "TempoNovaTentativaRetornoConsulta", "Define o tempo (em segundos) de espera para uma próxima tentativa de obter o resultado da consulta, por padrão será definido com 180 segundos conforme manual.", "180");
                    // With the default 10, the search window runs from 10 days before the current
                    // day up to the current day.
                    DiaAnteriorGerarDocumento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer,
                        "DiaAnteriorGerarDocumento", "Por padrão este campo será definido com o valor 10, ou seja serão buscados os registros de 10 dias atrás até o dia atual.", "10");
                    // The value is in milliseconds: the default 100000 equals 100 seconds.
                    TimeOutClientWebService = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer,
                        "TimeOutClientWebService", "Define o tempo (em milissegundo) do timeout de espera da resposta do consumo do webservice, por padrão está definido em 100000 milisegundos equivalente a 100 segundos.", "100000");
                    // This setting is a base address that other addresses are presumably built
                    // from; the default points to the local machine.
                    EDIWS_RaizUrl = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "EDIWS_RaizUrl", "Endereço onde está instalado o EDIWS.", "http://localhost/");
                    // The homologation and production addresses are all read, so the choice of
                    // environment is made outside this constructor.
                    UrlHomologWSUnidocsAutenticacao = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "UrlHomologWSUnidocsAutenticacao", "Url do webservice de autenticação no ambiente de homologação da unidocs.", "http://homolog.unidocs.com.br:8088/ws/WsAutenticacao?wsdl");
                    UrlHomologWSUnidocsConsultaDownloadCTe = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "UrlHomologWSUnidocsConsultaDownloadCTe", "Url do webservice de consulta no ambiente de homologação da unidocs.", "http://homolog.unidocs.com.br:8088/ws/WsConsultaDownloadCTe?wsdl");
                    UrlProducaoWSUnidocsAutenticacao = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "UrlProducaoWSUnidocsAutenticacao", "Url do webservice de autenticação no ambiente de produção da unidocs.", "http://unidocs.com.br:8088/ws/WsAutenticacao?wsdl");
                    UrlProducaoWSUnidocsConsultaDownloadCTe = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "UrlProducaoWSUnidocsConsultaDownloadCTe", "Url do webservice de autenticação no ambiente de produção da unidocs.", "http://unidocs.com.br:8088/ws/WsConsultaDownloadCTe?wsdl");
                    UrlHomologWSMultiCTe = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "UrlHomologWSMultiCTe", "Url do webservice de download no ambiente de homologação do MultiCTe.", "http://homo.multicte.com.br/webserviceintegracao/transportador/cte.svc?singlewsdl");
                    UrlProducaoWSMultiCTe = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "UrlProducaoWSMultiCTe", "Url do webservice de download no ambiente de produção da MultiCTe.", "http://multicte.cloudapp.net/webserviceintegracao/transportador/cte.svc/definitions?wsdl");
                }

                // This call must follow the using block, since it takes primeiraExecucao as loaded
                // above.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (System.Exception ex)
            {
                // Null parts become empty text so the formatted event message is always built.
                string Message = ex.Message == null ? "" : ex.Message.ToString();
                string Message_Ex = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string Message_Pilha = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                // The Windows event log is used because the service's own logging settings may not
                // have been read when the error occurs.
                Repositorio.Util.EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, Message_Ex, Message_Pilha), EventLogEntryType.Error);
                // The exception is rethrown after logging, so construction fails and no instance
                // is returned.
                throw ex;
            }
        }

        /// <summary>
        /// The four logging flags default to debug off, errors on, warnings on and SQL off.
        /// </summary>
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public bool CTeDownLoadXML_AnexarNFe { get; set; }
        /// <summary>
        /// The number of attempts; the wait between attempts is in seconds in the next property.
        /// </summary>
        public int QtdTentativaRetornoConsulta { get; set; }
        public int TempoNovaTentativaRetornoConsulta { get; set; }
        public int DiaAnteriorGerarDocumento { get; set; }
        /// <summary>
        /// The timeout for web service calls, in milliseconds.
        /// </summary>
        public int TimeOutClientWebService { get; set; }
        public string EDIWS_RaizUrl { get; set; }
        /// <summary>
        /// The first two addresses serve homologation and the next two serve production, for
        /// authentication and for query-and-download respectively.
        /// </summary>
        public string UrlHomologWSUnidocsAutenticacao { get; set; }
        public string UrlHomologWSUnidocsConsultaDownloadCTe { get; set; }
        public string UrlProducaoWSUnidocsAutenticacao { get; set; }
        public string UrlProducaoWSUnidocsConsultaDownloadCTe { get; set; }
        /// <summary>
        /// The two remaining addresses point to a second download web service, one for homologation
        /// and one for production.
        /// </summary>
        public string UrlHomologWSMultiCTe { get; set; }
        public string UrlProducaoWSMultiCTe { get; set; }
    }
}
