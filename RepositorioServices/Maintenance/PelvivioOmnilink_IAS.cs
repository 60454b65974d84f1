/*
 * Gathers the settings of the service that integrates with a vehicle tracking provider, when the
 * object is constructed. The constructor runs in a fixed order. It checks the maintenance schema
 * first, then ensures a gerenciamentoservico row exists for the service code, then reads ten
 * parameters through ConsultaParametro. Finally it calls AcaoPrimeiraExecucao with the
 * primeiraExecucao value just read. Errors are written to the Windows event log and thrown again.
 * The timing parameters do not share a unit: TempoBuscarDadosServer is in milliseconds, while
 * TempoPadraoProcessamento is in minutes.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// Inherits Enums, which brings in the enuCodigoServico and enuFormatoCampo types used in the
    /// constructor.
    /// </summary>
    public class PelvivioOmnilink_IAS : Repositorio.Services.Maintenance.Enums
    {
        #region variaveis de parametrizaco
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        /// <summary>
        /// TempoPadraoProcessamentoExcluirXML, TempoBuscarDadosServer, CnpjCpfCodigoRastreadora and
        /// diaManterXML are the settings specific to this service; the ones above follow the same
        /// pattern as the other maintenance services.
        /// </summary>
        public int TempoPadraoProcessamentoExcluirXML { get; set; }
        public int TempoBuscarDadosServer { get; set; }
        public string CnpjCpfCodigoRastreadora { get; set; }
        public int diaManterXML { get; set; }
        #endregion

        /// <summary>
        /// The event log name and source are used only to report a failure in the catch block.
        /// </summary>
        public PelvivioOmnilink_IAS(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                var nCodigoServico = (int)enuCodigoServico.PelvivioOmnilink_IAS;

                var objConsultaParametro = new ConsultaParametro();

                // Called before the repository is created, so the schema check happens before the
                // service table is touched.
                objConsultaParametro.VerificarSchemaManutencao();

                using (Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio servicoRepositorio = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(true))
                {
                    #region cadastrar servico na tabela do serviço
                    // Registration is matched by codigoservico alone; an existing row is not
                    // updated.
                    var registro = servicoRepositorio.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    if (registro == null)
                    {
                        servicoRepositorio.Adicionar(new Repositorio.Entidades.gerenciamentoservico()
                        {
                            codigoservico = nCodigoServico,
                            descricao = "Serviço para integração com a Omnilink.",
                            nome = "PelvivioOmnilink_IAS"
                        });
                        // The new row is saved before any parameter is read.
                        servicoRepositorio.SaveAll();
                    }
                    #endregion

                    #region carrega variaveis
                    // RetornaValor takes the code, format, name, description and a default written
                    // as text; its result is cast to the property's type, and a type mismatch ends
                    // in the catch block.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // apareceInterface: false is passed only for this parameter in this class.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", apareceInterface: false);
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "10");
                    // Default "360"; this parameter has its own name but the same description text
                    // as TempoPadraoProcessamento.
                    TempoPadraoProcessamentoExcluirXML = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamentoExcluirXML", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "360");
                    // Given in milliseconds: the default 100000 ms is 100000 / 1000 = 100 seconds,
                    // as the description states.
                    TempoBuscarDadosServer = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoBuscarDadosServer ", "Define o tempo (em milissegundo) de espera para busca de informações no servidor, por padrão está definido em 100000 milisegundos equivalente a 100 segundos.", "100000");
                    // Read as Varchar text, so the default keeps its leading zero, which an
                    // integer format would drop.
                    CnpjCpfCodigoRastreadora = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "CnpjCpfCodigoRastreadora", "CNPJ utilizado para buscar as configurações da rastreadora.", "03585974000920");
                    // Default "2", the number of days the XMLs are kept in the table.
                    diaManterXML = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "diaManterXML", "Quantidade de dias que seram mantidos os xmls na tabela.", "2");
                    #endregion
                }

                // Runs after the using block has closed the repository, with the loaded
                // primeiraExecucao flag.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (Exception ex)
            {
                // Each of the three parts becomes empty text when null before it is formatted into
                // the log message.
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                Repositorio.Util.EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException,
                    stackTrace), EventLogEntryType.Error);

                // Thrown again after logging so the caller still receives the failure.
                throw ex;
            }
        }
    }
}
