/*
 * Loads the settings of the service registered under the MDService code and exposes them as public
 * properties. The constructor first checks the maintenance schema, then registers the service row
 * if none exists for its code. It reads each setting through ConsultaParametro.RetornaValor,
 * passing a name, a description and a default given as text, and casts each result to the
 * property's type. After the repository is disposed, it runs the first-execution action using the
 * flag it just read. Any failure is written to the Windows event log and then rethrown.
 */
using Repositorio.Util;
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// 
    ///            Nome: MDService
    ///                - Serviço para buscar os documentos de Manifestação destinatário e confirmar a operação automaticamente.
    ///                
    /// 
    /// </summary> 
    public class MDService : Enums
    {
        /// <summary>
        /// The two parameters are used only in the catch block, as the event log name and source
        /// for the error entry.
        /// </summary>
        public MDService(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                // The enum value, cast to int, is the key used both for the service row lookup and
                // for every RetornaValor call below.
                int nCodigoServico = (int)enuCodigoServico.MDService; // Codigo de serviço na tabela 'gerenciamentoServico'

                ConsultaParametro objConsultaParametro = new ConsultaParametro();
                // Verifica se o schema manutencao existe
                objConsultaParametro.VerificarSchemaManutencao();

                // The using block disposes the repository when the block ends, including when an
                // exception leaves it.
                using (Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio objRepGerenciamentoServico = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(true))
                {
                    // Verifica se o serviço existe no gerenciamento de serviço
                    Repositorio.Entidades.gerenciamentoservico objServico = objRepGerenciamentoServico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    // FirstOrDefault yields null when no row has this code, so the service is
                    // registered only once and later runs reuse the existing row.
                    if (objServico == null)
                    {
                        // registra servico de gerenciamento
                        objRepGerenciamentoServico.Adicionar(new Repositorio.Entidades.gerenciamentoservico { codigoservico = nCodigoServico, descricao = "Serviço para buscar os documentos de Manifestação destinatário e confirmar a operação automaticamente.", nome = "MDService" });
                        // Saving here persists the new service row before any parameter is read
                        // for this code.
                        objRepGerenciamentoServico.SaveAll();
                    }

                    // Each result is cast to the property's type, so a value of another runtime
                    // type throws InvalidCastException, which the catch block logs.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");

                    // The value read here is passed to AcaoPrimeiraExecucao once the repository
                    // block ends.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);

                    logArquivo = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logArquivo", "Habilita a gravação do log em arquivo.", "false");
                    nomeArquivoLog = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "nomeArquivoLog", "Nome do arquivo de log.", "logMDService");
                    CaminhoLog = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "CaminhoLog", "Local para gravação do log de arquivo.", "C:\\Temp");

                    // This is read as a count of minutes, so the default text "15" gives a
                    // fifteen-minute interval between processing rounds.
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer,
                        "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "15");

                    UrlWSDrateviovirtual2 = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "UrlWSDrateviovirtual2", "Endereço onde está instalado o EDIWS DratevioVirtual2.", "http://localhost/DrateVio/EDIWS/DrateVioVirtual2.asmx");
                }

                // This runs after the using block, so it only sees settings already read and
                // assigned above.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (System.Exception ex)
            {
                // Each part that is null is replaced with an empty string, so the formatted
                // message can always be built.
                string Message = ex.Message == null ? "" : ex.Message.ToString();
                // ToString on the inner exception includes its type, message and stack trace, not
                // just the message.
                string Message_Ex = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string Message_Pilha = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                Repositorio.Util.EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, Message_Ex, Message_Pilha), EventLogEntryType.Error);
                // Rethrowing lets the caller see that construction failed after the details were
                // recorded in the event log.
                throw ex;
            }
        }

        // variáveies de parametrização do serviço
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public bool logArquivo { get; set; }
        public string nomeArquivoLog { get; set; }
        public string CaminhoLog { get; set; }
        public int TempoPadraoProcessamento { get; set; }
        public string UrlWSDrateviovirtual2 { get; set; }
    }
}
