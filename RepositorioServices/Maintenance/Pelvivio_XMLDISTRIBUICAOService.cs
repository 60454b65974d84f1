/*
 * Loads the configuration of the service that builds distribution XML, in its constructor. The
 * steps run in order: check the maintenance schema, register the service in gerenciamentoservico
 * when no row has its code, read the parameters through ConsultaParametro, then call
 * AcaoPrimeiraExecucao with the loaded primeiraExecucao value. The parameters form three groups:
 * general processing and queue handling, FTP upload of compressed batches, and saving the XML to a
 * folder tree. Any exception is written to the Windows event log with its message, inner exception
 * and stack trace, and thrown again.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Repositorio.Services.Maintenance
{
    /// <summary>
    /// Inherits Enums, which makes enuCodigoServico and enuFormatoCampo available here without
    /// qualification.
    /// </summary>
    public class Pelvivio_XMLDISTRIBUICAOService : Repositorio.Services.Maintenance.Enums
    {
        #region variaveis de parametrizaco
        public bool logDebug { get; set; }
        public bool logError { get; set; }
        public bool logWarning { get; set; }
        public bool logSQL { get; set; }
        public bool primeiraExecucao { get; set; }
        public int TempoPadraoProcessamento { get; set; }

        /// <summary>
        /// Given in seconds, unlike TempoPadraoProcessamento, which is given in minutes.
        /// </summary>
        public int TempoCompactacaoArquivo { get; set; }
        /// <summary>
        /// Per its description, decides whether an item is deleted from
        /// manutencao.filaxmldistribuicao after it is processed; the default is false.
        /// </summary>
        public bool ExcluirItemFilaAposProcessado { get; set; }

        /// <summary>
        /// The FTP_ settings cover sending compressed XML batches to FTP; FTP_Enviar defaults to
        /// false.
        /// </summary>
        public bool FTP_Enviar { get; set; }
        public string FTP_Endereco { get; set; }
        public string FTP_Usuario { get; set; }
        public string FTP_Senha { get; set; }
        public bool FTP_ManterZIPPastaTemporaria { get; set; }
        public int FTP_XMLPORARQUIVOCOMPACTADO { get; set; }

        /// <summary>
        /// The XMLDistribuicao_ settings cover writing the distribution XML to a folder; saving
        /// defaults to false.
        /// </summary>
        public bool XMLDistribuicao_Salvar { get; set; }
        public bool XMLDistribuicao_PastaPorDocumento { get; set; }
        public bool XMLDistribuicao_PastaPorCliente { get; set; }
        /// <summary>
        /// This is an int code, not a flag: 1 groups CTe by sender and 2 by recipient, as in its
        /// description.
        /// </summary>
        public int XMLDistribuicao_PastaPorCliente_CTe { get; set; }
        public string XMLDistribuicao_Caminho { get; set; }
        #endregion

        /// <summary>
        /// The two event log arguments are used only when the constructor fails.
        /// </summary>
        public Pelvivio_XMLDISTRIBUICAOService(string pEventoWindowsLog, string pEventoWindowsFonte)
        {
            try
            {
                var nCodigoServico = (int)enuCodigoServico.Pelvivio_XMLDISTRIBUICAOService;

                var objConsultaParametro = new ConsultaParametro();

                // Runs before the repository opens, so the schema check comes before the service
                // row is read or added.
                objConsultaParametro.VerificarSchemaManutencao();

                using (Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio servicoRepositorio = new Repositorio.DAL.Repositorios.gerenciamentoservicoRepositorio(true))
                {
                    #region cadastrar servico na tabela do serviço
                    // The match is on codigoservico only, so an existing row keeps whatever nome
                    // and descricao it already has.
                    var registro = servicoRepositorio.Get(x => x.codigoservico == nCodigoServico).FirstOrDefault();
                    if (registro == null)
                    {
                        // The stored nome uses a hyphen, while the class name uses an underscore;
                        // lookups here use only the code.
                        servicoRepositorio.Adicionar(new Repositorio.Entidades.gerenciamentoservico()
                        {
                            codigoservico = nCodigoServico,
                            descricao = "Serviço para geração do xml de distribuição.",
                            nome = "Pelvivio-XMLDISTRIBUICAOService"
                        });
                        // The new row is committed before any parameter is read.
                        servicoRepositorio.SaveAll();
                    }
                    #endregion

                    #region carrega variaveis
                    // Each call passes the code, format, parameter name, description and a default
                    // given as text; the returned object is cast to the property type, and a
                    // mismatch throws into the catch.
                    logDebug = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logDebug", "Habilita a gravação de mensagens de depuração no log.", "false");
                    logError = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logError", "Habilita a gravação de erros no log.", "true");
                    logWarning = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logWarning", "Habilita a gravação de mensagens de advertência no log.", "true");
                    logSQL = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "logSQL", "Habilita a gravação de comandos SQL no Log.", "false");
                    // apareceInterface: false is passed only for primeiraExecucao in this class.
                    primeiraExecucao = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "primeiraExecucao", "Parametro utilizado para executar determinada ação na primeira execução do serviço.", "true", apareceInterface: false);
                    // The default here is "5" minutes, while the other maintenance services use
                    // "10".
                    TempoPadraoProcessamento = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoPadraoProcessamento", "Intervalo (em minutos) entre cada turno de processamento do serviço.", "5");
                    // Default "5" seconds of wait before compressing a file, so the two "5"
                    // defaults differ in unit by a factor of 60.
                    TempoCompactacaoArquivo = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "TempoCompactacaoArquivo", "Intervalo (em segundos) de espera para compactação do arquivo.", "5");
                    ExcluirItemFilaAposProcessado = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "ExcluirItemFilaAposProcessado", "Excluir item da tabela manutencao.filaxmldistribuicao após o processamento.", "false");

                    FTP_Enviar = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "FTP_Enviar", "Enviar conjunto de xml para o ftp.", "false");
                    FTP_Endereco = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "FTP_Endereco", "Endereço do FTP.", "");
                    FTP_Usuario = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "FTP_Usuario", "Usuário para logar no FTP.", "");
                    FTP_Senha = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "FTP_Senha", "Senha para logar no FTP.", "");
                    // Per its description, the number of XMLs in each compressed file sent to FTP;
                    // the default is "30".
                    FTP_XMLPORARQUIVOCOMPACTADO = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "FTP_XMLPORARQUIVOCOMPACTADO", "Quantidade de xml por arquivo enviado para o FTP.", "30");
                    // When false, the compressed file is not kept in the temporary folder after
                    // the FTP send, according to its description.
                    FTP_ManterZIPPastaTemporaria = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "FTP_ManterZIPPastaTemporaria", "Manter arquivo compactado na pasta temporária após envio ao FTP.", "false");

                    XMLDistribuicao_Salvar = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "XMLDistribuicao_Salvar", "Habilita gravação do xml de distribuição em pasta.", "false");
                    // The default folder is given as a verbatim string, so the backslash needs no
                    // escaping.
                    XMLDistribuicao_Caminho = (string)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Varchar, "XMLDistribuicao_Caminho", "Local para gravação do xml de distribuição.", @"C:\XMLDISTRIBUICAO");
                    // The two folder options each default to "true", so by default the XML is
                    // organized by document and by client.
                    XMLDistribuicao_PastaPorDocumento = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "XMLDistribuicao_PastaPorDocumento", "Organizar xml em pastas por documento", "true");
                    XMLDistribuicao_PastaPorCliente = (bool)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Boolean, "XMLDistribuicao_PastaPorCliente", "Organizar xml em pastas por cliente.", "true");
                    // Default "1", which selects the sender per the listed codes.
                    XMLDistribuicao_PastaPorCliente_CTe = (int)objConsultaParametro.RetornaValor(nCodigoServico, enuFormatoCampo.Integer, "XMLDistribuicao_PastaPorCliente_CTe", "Organizar CTe por: 1 - Remetente; 2 - Destinatário.", "1");
                    #endregion
                }

                // Called after the repository is disposed, and only once every parameter,
                // including primeiraExecucao, has been loaded.
                objConsultaParametro.AcaoPrimeiraExecucao(nCodigoServico, primeiraExecucao);
            }
            catch (Exception ex)
            {
                // A null part is replaced with empty text before the three parts go into the log
                // message.
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                // The entry goes to the log and source the caller passed in, with type Error.
                Repositorio.Util.EventoWindows.GravarEvento(pEventoWindowsLog, pEventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException,
                    stackTrace), EventLogEntryType.Error);

                // Thrown again so that the caller never receives a half-configured instance.
                throw ex;
            }
        }
    }
}
