/*
 * Loads the configuration of the table-maintenance service when an instance is built. The
 * constructor checks the maintenance schema, then registers this service's code in the
 * service-management table if no row for it exists. It reads each setting through
 * ConsultaParametro, passing the setting's name, description and default text, and stores the
 * results in public properties. It then passes the first-run flag to AcaoPrimeiraExecucao. Any
 * failure is written to the Windows event log given by the arguments and rethrown, so callers
 * never get a half-configured instance.
 */
using Repositorio.Util;
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// 
    ///            Nome: CleanService
    ///                - Serviço para manutenção de tabelas.
    ///                
    /// 
    /// </summary> 
    public class CleanService : Enums
    {
        /// <summary>
        /// The two arguments name the Windows event log and source that are used only when
        /// construction fails.
        /// </summary>
        public CleanService(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                // This one code links the registration row, every parameter read and the first-run
                // action to the same service.
                int nCodigoServico = (int)enuCodigoServico.CleanService; // Codigo de serviço na tabela 'gerenciamentoServico'

                // The same ConsultaParametro instance serves the schema check, all parameter reads
                // and the first-run call at the end.
                ConsultaParametro objConsultaParametro = new ConsultaParametro();
                // Verifica se o schema manutencao existe
                objConsultaParametro.VerificarSchemaManutencao();

                // The repository is disposed when this block ends, after the parameter reads,
                // which go through objConsultaParametro rather than this repository.
                using (Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio objRepGerenciamentoServico = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(true))
                {
                    // Verifica se o serviço existe no gerenciamento de serviço
                    Repositorio.Entidades.gerenciamentoservico objServico = objRepGerenciamentoServico.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    // A row is added only when none matches the code, so repeated startups do not
                    // duplicate the registration; if several match, FirstOrDefault keeps the
                    // first.
                    if (objServico == null)
                    {
                        // registra servico de gerenciamento
                        objRepGerenciamentoServico.Adicionar(new Repositorio.Entidades.gerenciamentoservico { codigoservico = nCodigoServico, descricao = "Serviço para manuteção de tabelas.", nome = "CleanService" });
                        // SaveAll runs right after Adicionar, so the registration is persisted
                        // before the parameter reads that follow.
                        objRepGerenciamentoServico.SaveAll();
                    }

                    // RetornaValor returns an object that is unboxed here; if it is not a boolean,
                    // an InvalidCastException reaches the catch below.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");

                    // This is the only read in this class that passes a sixth argument (false).
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", false);

                    logArquivo = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean,
                        "logArquivo", "Habilita a gravação do log em arquivo.", "false");
                    nomeArquivoLog = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "nomeArquivoLog", "Nome do arquivo de log.", "logCleanService");
                    CaminhoLog = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar,
                        "CaminhoLog", "Local para gravação do log de arquivo.", "C:\\Temp");

                    // The value is in minutes: the default "15" gives 15 minutes between
                    // processing rounds.
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer,
                        "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "15");
                }

                // This call must come after the reads above, because it receives the
                // primeiraExecucao value loaded there.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (System.Exception ex)
            {
                // Each part falls back to empty text, so the formatted message still builds when a
                // piece is missing.
                string Message = ex.Message == null ? "" : ex.Message.ToString();
                string Message_Ex = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string Message_Pilha = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                // The caller's event log is used instead of the service's own file-log settings,
                // because those may not be loaded yet when the failure happens.
                Repositorio.Util.EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, Message_Ex, Message_Pilha), EventLogEntryType.Error);
                // The exception propagates after logging, so the caller still sees the failure.
                throw ex;
            }
        }

        // variáveies de parametrização do serviço
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        /// <summary>
        /// This holds the value read at construction and passed to AcaoPrimeiraExecucao.
        /// </summary>
        public bool primeiraExecucao { get; set; }
        public bool logArquivo { get; set; }
        public string nomeArquivoLog { get; set; }
        public string CaminhoLog { get; set; }
        public int TempoPadraoProcessamento { get; set; }
    }
}
