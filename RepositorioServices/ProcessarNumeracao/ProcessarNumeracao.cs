/*
 * Renumbers conhecimento and manifesto rows whose numero is above 1000000, whose semaforo is 1 and
 * that were included within a configured number of days. ExecutarProcedimentoConhecimento and
 * ExecutarProcedimentoManifesto select candidates for each configured tipoinclusao and hand each
 * row to a per-document routine. That routine opens its own Transaction, resolves print settings
 * through BuscarConfiguracaoImpressao and validates through database functions. Only then, between
 * Begin and Commit, does it call fnc_troca_numeros_documentos_na_impressao. The manifesto path
 * first runs insurance averbação through a web service, then renumbers a linked afretamento inside
 * the same transaction. State shared across calls is limited to the parameter object, the
 * normalised web-service root and the log instance.
 */
namespace Repositorio.Services.ProcessarNumeracao
{
    #region Diretivas
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.ServiceProcess;
    using Repositorio.Util;
    using Repositorio.Entidades;
    using Repositorio.DAL;
    using Repositorio.DAL.Contexto;
    using Repositorio.DAL.Repositorios;
    using Repositorio.Services.Maintenance;
    using Repositorio.DAL.SQLConsts;
    using static Repositorio.Services.Maintenance.Enums;
    using Repositorio.DAL.Repositorios.Base;
    using Repositorio.DAL.Funcoes;
    using Repositorio.Services.Averbacao;
    using Repositorio.DAL.Funcoes.Base;
    using Repositorio.Services.WS.PEF;
    #endregion

    /// <summary>
    /// Apart from the fields below, which are set once by the initializers and the constructor and
    /// never reassigned, instances hold no state. The two public Executar methods are the entry
    /// points. Every other method is reached from them, except verificaPefTacEquiparado, which has
    /// no caller in this class.
    /// </summary>
    public class ProcessarNumeracao
    {
        /// <summary>
        /// Name of the Windows event log. It is passed to the parameter object and to LogIncluir,
        /// and it is used directly by every EventoWindows.GravarEvento call in the catch blocks, so
        /// changing it moves all three kinds of output together.
        /// </summary>
        private static string EventoWindowsLog = "PelvivioProcessarNumeracao";
        /// <summary>
        /// Event source paired with EventoWindowsLog in the same places. Both fields are static
        /// because the instance field initializers below read them, and a field initializer cannot
        /// refer to another instance field.
        /// </summary>
        private static string EventoWindowsFonte = "ServicoProcessarNumeracaoDocumento";
        /// <summary>
        /// Web-service root taken from the parameters and normalised by the constructor to end with
        /// '/'. EmitirAverbacaoManifesto and verificaPefTacEquiparado append fixed relative paths
        /// to it, so the separator must already be there.
        /// </summary>
        private string cUrlWebService;
        /// <summary>
        /// Supplies every run setting read in this class: DiaAnteriorProcessarDocumento, the
        /// TipoInclusaoConhecimento and TipoInclusaoManifesto lists, and EDIWS_RaizUrl. It is
        /// created by the field initializer, which runs before the constructor body, so
        /// EDIWS_RaizUrl is available when the constructor reads it.
        /// </summary>
        public PelvivioProcessarNumeracao ParametroSistema = new PelvivioProcessarNumeracao(EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// All log entries of this service go through this instance, tagged with the
        /// PelvivioProcessarNumeracao service code.
        /// </summary>
        private LogIncluir log = new LogIncluir(enuCodigoServico.PelvivioProcessarNumeracao, EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// Copies the web-service root once, so a later change to the parameter object does not
        /// affect the URLs built by this instance.
        /// </summary>
        public ProcessarNumeracao()
        {
            cUrlWebService = ParametroSistema.EDIWS_RaizUrl;
            // Appends '/' only when the last character is not already '/'. A root ending in 'raiz'
            // becomes 'raiz/', while 'raiz/' is kept as is. The root must be non-empty, because
            // Substring(Length - 1, 1) throws on an empty string.
            if (cUrlWebService.Substring(cUrlWebService.Length -1, 1) != "/")
            {
                cUrlWebService += "/";
            }
        }

        /// <summary>
        /// Processes every conhecimento candidate for each configured tipoinclusao. An exception
        /// while building or enumerating a query reaches the catch below and ends the whole run,
        /// skipping any tipoinclusao values not yet visited. Failures inside
        /// trocarNumeroConhecimento are caught there, so one bad document does not stop the loop.
        /// </summary>
        public void ExecutarProcedimentoConhecimento()
        {
            try
            {
                // Lower bound for dtinc, computed once per run so every tipoinclusao pass uses the
                // same cut-off. Example: with DiaAnteriorProcessarDocumento = 3 and the clock at
                // day 10 14:00, only rows included at or after day 7 14:00 are selected. A value
                // of 0 keeps only rows stamped at or after the current moment.
                DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorProcessarDocumento);

                foreach (int tipoInclusao in ParametroSistema.TipoInclusaoConhecimento)
                {
                    // A new repository is created for each tipoinclusao value and disposed once
                    // that value's rows have been processed. Its log callback is the shared log
                    // instance.
                    using (conhecimentoRepositorio repo = new conhecimentoRepositorio(log.GravaLog))
                    {
                        // A row must meet all four conditions to be selected: numero above
                        // 1000000, semaforo equal to 1, the current tipoinclusao, and dtinc inside
                        // the window. The IQueryable is deferred, so the database is queried only
                        // when the foreach below enumerates it.
                        IQueryable<conhecimento> qConhecimento = repo.Get(f => f.numero > 1000000 && f.semaforo == 1 && f.tipoinclusao == tipoInclusao && f.dtinc >= dtInclusaoFiltro);

                        // Sorting by grupo, empresa, filial and unidade handles the documents of
                        // one unit one after another. Within a unit the order is whatever the
                        // database returns.
                        foreach (conhecimento conhecimentoProcessar in qConhecimento.OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade))
                        {
                            // The Transaction used for renumbering is opened by
                            // trocarNumeroConhecimento for this row alone, not by the repository
                            // that is enumerating the rows.
                            trocarNumeroConhecimento(conhecimentoProcessar);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Each part falls back to an empty string, so the formatted text shows an empty
                // slot such as 'InnerException: ;' rather than depending on how a null argument is
                // formatted.
                string message = ex.Message == null ? "" : ex.Message.ToString();
                string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                // The Windows event entry separates the three parts with ';' and \r\n. The
                // LogIncluir entry below separates them with ',' and Environment.NewLine.
                EventoWindows.GravarEvento(
                        EventoWindowsLog,
                        EventoWindowsFonte,
                        String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                        EventLogEntryType.Error
                    );

                string mensagemLog = String.Format("Message: {0}," +
                    Environment.NewLine + " InnerException: {1}," +
                    Environment.NewLine + " StackTrace: {2}", message, innerException, stackTrace);

                // Without an override, ToString() yields the full type name, so the routine
                // recorded is that name followed by .ExecutarProcedimentoConhecimento. The entry
                // carries no document key, because the failing row, if any, is unknown here.
                log.GravarLog(enuTipoLog.Error, ToString() + ".ExecutarProcedimentoConhecimento", mensagemLog);
            }
        }

        /// <summary>
        /// Same selection, cut-off and ordering as ExecutarProcedimentoConhecimento, but over
        /// manifesto rows and the TipoInclusaoManifesto list. Each row goes to
        /// trocarNumeroManifesto, and a query failure likewise ends the whole run.
        /// </summary>
        public void ExecutarProcedimentoManifesto()
        {
            try
            {
                DateTime dtInclusaoFiltro = DateTime.Now.AddDays(-ParametroSistema.DiaAnteriorProcessarDocumento);

                foreach (int tipoInclusao in ParametroSistema.TipoInclusaoManifesto)
                {
                    using (manifestoRepositorio repo = new manifestoRepositorio(log.GravaLog))
                    {
                        // Same four filters as the conhecimento query. Only the manifesto's own
                        // numero is tested here; a linked afretamento is examined later, inside
                        // trocarNumeroManifesto.
                        IQueryable<manifesto> qManifesto = repo.Get(f => f.numero > 1000000 && f.semaforo == 1 && f.tipoinclusao == tipoInclusao && f.dtinc >= dtInclusaoFiltro);

                        foreach (manifesto manifestoProcessar in qManifesto.OrderBy(x => x.grupo).ThenBy(x => x.empresa).ThenBy(x => x.filial).ThenBy(x => x.unidade))
                        {
                            trocarNumeroManifesto(manifestoProcessar);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Error reporting matches ExecutarProcedimentoConhecimento, except that the
                // routine name ends in .ExecutarProcedimentoManifesto.
                string message = ex.Message == null ? "" : ex.Message.ToString();
                string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(
                        EventoWindowsLog,
                        EventoWindowsFonte,
                        String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                        EventLogEntryType.Error
                    );

                string mensagemLog = String.Format("Message: {0}," +
                    Environment.NewLine + " InnerException: {1}," +
                    Environment.NewLine + " StackTrace: {2}", message, innerException, stackTrace);

                log.GravarLog(enuTipoLog.Error, ToString() + ".ExecutarProcedimentoManifesto", mensagemLog);
            }
        }

        /// <summary>
        /// Renumbers one conhecimento. Lookups and validations run on transacao.ctx before Begin.
        /// Only the renumbering, the per-number fatura calls and the optional lot insert run
        /// between Begin and Commit. Each early exit logs with the document key (type, grupo,
        /// empresa, filial, unidade, diferenciadornumero, serie, numero) and returns.
        /// </summary>
        private void trocarNumeroConhecimento(conhecimento conhecimento)
        {
            string mensagemLogErro = "";

            // The using block disposes the Transaction on every path out of this method: early
            // return, commit or rollback.
            using (Transaction transacao = new Transaction(log.GravaLog))
            {
                // fnc_verifica_dados_imprimir and fnc_conhecimento_busca_numero below run through
                // these instances. The fatura and lot functions instead run through the
                // fnc_troca_numeros_documentos_na_impressaoFuncao instance created later.
                fnc_verifica_dados_imprimirFuncao fnc_verifica_dados_imprimir = new fnc_verifica_dados_imprimirFuncao();

                fnc_conhecimento_busca_numeroFuncao fnc_conhecimento_busca_numero = new fnc_conhecimento_busca_numeroFuncao();
                fnc_busca_faturas_documentosFuncao fnc_busca_faturas_documentos = new fnc_busca_faturas_documentosFuncao();
                fnc_cte_documentoeletronicolote_insertFuncao fnc_cte_documentoeletronicolote_insert = new fnc_cte_documentoeletronicolote_insertFuncao();
                fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao = new fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao();

                try
                {
                    empresa_configuracaoRepositorio empresa_configuracaoRepositorio = new empresa_configuracaoRepositorio();
                    empresa_configuracao empresa_Configuracao = empresa_configuracaoRepositorio.TransactionFind(transacao.ctx, conhecimento.grupo, conhecimento.empresa);
                    filialRepositorio filialRepositorio = new filialRepositorio();
                    filial filial = filialRepositorio.TransactionFind(transacao.ctx, conhecimento.grupo, conhecimento.empresa, conhecimento.filial);

                    // Resolves the diferenciador, series, CNPJ/CPF, number range and
                    // electronic-emission settings for this document. The document's own serie is
                    // replaced by the unit default when the unit uses a distinct series. On
                    // success the range is narrowed to the document's own number, so both ends
                    // equal conhecimento.numero in every call below.
                    ConfiguracaoImpressao configuracaoImpressao = BuscarConfiguracaoImpressao(
                        transacao, 
                        (int)TipoDocumento.Conhecimento, 
                        conhecimento.grupo,
                        conhecimento.empresa, 
                        conhecimento.filial, 
                        conhecimento.unidade, 
                        conhecimento.diferenciadornumero, 
                        conhecimento.serie, 
                        conhecimento.numero, 
                        null, 
                        null, 
                        (int)conhecimento.codigousuario);

                    // A non-empty Mensagem means BuscarConfiguracaoImpressao stopped early: unit
                    // parameters were missing, fnc_busca_dados_imprimir returned a message, the
                    // number fell outside the printable range, or an exception occurred. Begin has
                    // not been called yet, so returning here needs no rollback.
                    if (!string.IsNullOrEmpty(configuracaoImpressao.Mensagem))
                    {
                        mensagemLogErro = configuracaoImpressao.Mensagem;
                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroConhecimento", mensagemLogErro, null, (int)TipoDocumento.Conhecimento, conhecimento.grupo,
                            conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero, null, null, null);
                        return;
                    }

                    //1º Função - fnc_verifica_dados_imprimir - Valida se é possível emitir o documento.
                    fnc_verifica_dados_imprimir fnc_verifica_dados_imprimirValidacao = fnc_verifica_dados_imprimir.TransactionExecuteProc(transacao.ctx, "fnc_verifica_dados_imprimir",
                        ((int)TipoDocumento.Conhecimento).ToString(), conhecimento.grupo.ToString(), conhecimento.empresa.ToString(), conhecimento.filial.ToString(), conhecimento.unidade.ToString(),
                        configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), configuracaoImpressao.SerieaserUtilizada.ToString(), conhecimento.numero.ToString(),
                        string.IsNullOrEmpty(configuracaoImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configuracaoImpressao.CnpjCpfCodigoaserUtilizado + "'", 
                        "NULL", conhecimento.codigousuario.ToString(), 
                        configuracaoImpressao.NumeroInicialASerImpresso.ToString(), configuracaoImpressao.NumerofinalaSerImpresso.ToString(), "'I'",
                        configuracaoImpressao.NumeroControleFormulario.ToString(),
                        configuracaoImpressao.NumeroInicial.ToString(),
                        !configuracaoImpressao.FiltrarPorSituacao.HasValue ? "NULL" : configuracaoImpressao.FiltrarPorSituacao.ToString()).FirstOrDefault();

                    // fnc_verifica_dados_imprimir receives the configured diferenciador and series
                    // rather than the document's own values, the CNPJ/CPF quoted or the literal
                    // NULL, the single-number range, and the fixed 'I' flag. A non-empty mensagem
                    // in its first row blocks the document, and that text is logged as is.
                    if (!string.IsNullOrEmpty(fnc_verifica_dados_imprimirValidacao.mensagem))
                    {
                        mensagemLogErro = fnc_verifica_dados_imprimirValidacao.mensagem;
                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroConhecimento", mensagemLogErro, null, (int)TipoDocumento.Conhecimento, conhecimento.grupo,
                            conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero, null, null, null);
                        return;
                    }

                    // fnc_conhecimento_busca_numero runs before Begin and its result is never
                    // read, so only an exception counts as failure. That failure is logged with
                    // the exception message alone, without inner exception, stack trace or Windows
                    // event entry, and the document is skipped.
                    try
                    {
                        //2º Função - fnc_conhecimento_busca_numero - Quando 'fnc_verifica_dados_imprimir' não retorna número automático o sistema para utilizar  
                        //na impressão.
                        fnc_conhecimento_busca_numero.TransactionExecuteProc(transacao.ctx, "fnc_conhecimento_busca_numero", conhecimento.grupo.ToString(), conhecimento.empresa.ToString(), 
                            conhecimento.filial.ToString(), conhecimento.unidade.ToString(), configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), 
                            configuracaoImpressao.SerieaserUtilizada.ToString(), conhecimento.codigousuario.ToString(), configuracaoImpressao.NumeroInicial.ToString(),
                            configuracaoImpressao.NumeroInicialASerImpresso.ToString(), configuracaoImpressao.NumerofinalaSerImpresso.ToString());
                    }
                    catch (Exception ex)
                    {
                        string message = ex.Message == null ? "" : ex.Message.ToString();

                        mensagemLogErro = string.Format("{0}", message);
                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroConhecimento", mensagemLogErro, null, (int)TipoDocumento.Conhecimento, conhecimento.grupo,
                            conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero, null, null, null);
                        return;
                    }

                    // Besides its own function, this instance runs fnc_busca_faturas_documentos
                    // and fnc_cte_documentoeletronicolote_insert through its generic execute
                    // methods, with the procedure name passed as text.
                    fnc_troca_numeros_documentos_na_impressaoFuncao fnc_troca_numeros_documentos_na_impressao = new fnc_troca_numeros_documentos_na_impressaoFuncao();
                    fnc_cte_documentoeletronicolote_insert fnc_cte_documentoeletronicolote_insertRetorno = new fnc_cte_documentoeletronicolote_insert();
                    try
                    {
                        // Begin opens the group of writes that must succeed together. The
                        // renumbering, every fatura call and the lot insert are either committed
                        // at once or rolled back by the catch below.
                        transacao.Begin();

                        //3º Função - fnc_troca_numeros_documentos_na_impressao - Utilizado para alterar os documentos que estão 
                        //no maximo de 24 horas atras, o semaforo esta 'em andamento' e sem número definitivo.
                        fnc_troca_numeros_documentos_na_impressao fnc_troca_numeros_documentos_na_impressao_inicio_fim =
                            fnc_troca_numeros_documentos_na_impressao.TransactionExecuteProc<fnc_troca_numeros_documentos_na_impressao>(transacao.ctx, "fnc_troca_numeros_documentos_na_impressao",
                            ((int)TipoDocumento.Conhecimento).ToString(), conhecimento.grupo.ToString(), conhecimento.empresa.ToString(), conhecimento.filial.ToString(), conhecimento.unidade.ToString(),
                            configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), configuracaoImpressao.SerieaserUtilizada.ToString(), conhecimento.numero.ToString(),
                            string.IsNullOrEmpty(configuracaoImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configuracaoImpressao.CnpjCpfCodigoaserUtilizado + "'", 
                            "NULL", configuracaoImpressao.NumeroInicialASerImpresso.ToString(), configuracaoImpressao.NumerofinalaSerImpresso.ToString(),
                            conhecimento.codigousuario.ToString(), configuracaoImpressao.NumeroInicial.ToString(), !configuracaoImpressao.FiltrarPorSituacao.HasValue ? "NULL" : configuracaoImpressao.FiltrarPorSituacao.ToString()).FirstOrDefault();

                        // The function returns the first and last numbers it assigned, and zero in
                        // either field means no range came back. Example: a reply of (2500, 2500)
                        // proceeds, while (2500, 0) or (0, 0) logs, rolls back and returns.
                        if (fnc_troca_numeros_documentos_na_impressao_inicio_fim.numeroinicialaserretornado == 0 ||
                            fnc_troca_numeros_documentos_na_impressao_inicio_fim.numerofinalaserretornado == 0)
                        {
                            // The values follow the same order as the labels inside the message
                            // text. The logged numero is the number that was sent, not a newly
                            // assigned one.
                            mensagemLogErro = string.Format("Não foi possível imprimir o documento, (TipoDocumento, Grupo, Empresa, Filial, Unidade, DiferenciadorNumero, Serie, Numero) = ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}).",
                                (int)TipoDocumento.Conhecimento, conhecimento.grupo, conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero);

                            log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroConhecimento", mensagemLogErro, null, (int)TipoDocumento.Conhecimento, conhecimento.grupo,
                                conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero, null, null, null);

                            transacao.Rollback();//Rollback da função fnc_troca_numeros_documentos_na_impressao.

                            return;
                        }

                        // Inclusive loop over the returned range. Example: (2500, 2502) calls
                        // fnc_busca_faturas_documentos three times, for 2500, 2501 and 2502, each
                        // with the configured diferenciador and series and the conhecimento type
                        // code. The result of each call is not read.
                        for (int numeroCtrc = fnc_troca_numeros_documentos_na_impressao_inicio_fim.numeroinicialaserretornado;
                            numeroCtrc <= fnc_troca_numeros_documentos_na_impressao_inicio_fim.numerofinalaserretornado; numeroCtrc++)
                        {
                            //5º Função - fnc_busca_faturas_documentos - Utilizada para relacionar as faturas e documentos.
                            fnc_troca_numeros_documentos_na_impressao.TransactionExecuteProc<fnc_busca_faturas_documentos>(transacao.ctx, "fnc_busca_faturas_documentos",
                                conhecimento.grupo.ToString(), conhecimento.empresa.ToString(), conhecimento.filial.ToString(), conhecimento.unidade.ToString(),
                                configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), configuracaoImpressao.SerieaserUtilizada.ToString(), numeroCtrc.ToString(),
                                ((int)TipoDocumento.Conhecimento).ToString(), string.IsNullOrEmpty(configuracaoImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configuracaoImpressao.CnpjCpfCodigoaserUtilizado + "'", "NULL");
                        }
                        
                        // The lot insert runs only when the unit's emitirdocumentoeletronico
                        // differs from enuEmitirDocumentoEletronico.Nao. It receives the lot size,
                        // contingency indicator and modality resolved in
                        // BuscarConfiguracaoImpressao; the lot size is 1 when the chosen unit
                        // column is null. The returned row is discarded.
                        if (configuracaoImpressao.EmissaoEletronica != (int)enuEmitirDocumentoEletronico.Nao)
                        {
                            //6º Função - fnc_cte_documentoeletronicolote_insert - Seta o case de acordo com a quantidades de documentos permitidos por lote.
                            fnc_troca_numeros_documentos_na_impressao.TransactionExecuteProcRetorno<fnc_cte_documentoeletronicolote_insert>(transacao.ctx,
                                "fnc_cte_documentoeletronicolote_insert", "numerolote",
                                conhecimento.grupo.ToString(), conhecimento.empresa.ToString(), conhecimento.filial.ToString(), conhecimento.unidade.ToString(),
                                ((int)TipoDocumento.Conhecimento).ToString(), conhecimento.codigousuario.ToString(), configuracaoImpressao.QuantidadeDocumentosLote.ToString(), 
                                configuracaoImpressao.Contingencia.ToString(), configuracaoImpressao.ModalidadeContingencia.ToString(), "Null", "Null").FirstOrDefault();
                        }
                         // Commit is reached only if the renumbering, every fatura call and, when
                         // applicable, the lot insert all finished without an exception.
                         transacao.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back everything done since Begin, then reports the exception to
                        // the Windows event log and to LogIncluir with the document key.
                        transacao.Rollback();

                        string message = ex.Message == null ? "" : ex.Message.ToString();
                        string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                        string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                        EventoWindows.GravarEvento(
                                EventoWindowsLog,
                                EventoWindowsFonte,
                                String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                                EventLogEntryType.Error
                            );

                        mensagemLogErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace);

                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroConhecimento", mensagemLogErro, null, (int)TipoDocumento.Conhecimento, conhecimento.grupo,
                            conhecimento.empresa, conhecimento.filial, conhecimento.unidade, conhecimento.diferenciadornumero, conhecimento.serie, conhecimento.numero, null, null, null);
                    }
                }
                catch (Exception ex)
                {
                    // Catches exceptions raised before the inner try, such as from the lookups or
                    // from fnc_verifica_dados_imprimir. When that function returns no rows,
                    // FirstOrDefault gives null and reading mensagem throws into this catch. No
                    // transaction has begun at that point, so nothing is rolled back.
                    string message = ex.Message == null ? "" : ex.Message.ToString();
                    string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(
                            EventoWindowsLog,
                            EventoWindowsFonte,
                            String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                            EventLogEntryType.Error
                        );

                    mensagemLogErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace);

                    // Unlike the other exits of this method, this entry holds only the routine
                    // name and the exception text, with no document key.
                    log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroConhecimento", mensagemLogErro);
                }
            }
        }

        /// <summary>
        /// Renumbers one manifesto. On top of the conhecimento flow, it checks company and unit
        /// configuration, refuses a linked afretamento that the unit expects printed first, and
        /// runs insurance averbação before Begin. Inside the transaction it calls
        /// BloquearManifestoMaiorUmMilhao for the unit, renumbers the manifesto and, when linked,
        /// its afretamento, so all of it commits or rolls back together.
        /// </summary>
        private void trocarNumeroManifesto(manifesto manifesto)
        {
            string mensagemLogErro = "";

            using (Transaction transacao = new Transaction(log.GravaLog))
            {
                fnc_verifica_dados_imprimirFuncao fnc_verifica_dados_imprimir = new fnc_verifica_dados_imprimirFuncao();
                fnc_conhecimento_busca_numeroFuncao fnc_conhecimento_busca_numero = new fnc_conhecimento_busca_numeroFuncao();
                fnc_busca_faturas_documentosFuncao fnc_busca_faturas_documentos = new fnc_busca_faturas_documentosFuncao();
                fnc_cte_documentoeletronicolote_insertFuncao fnc_cte_documentoeletronicolote_insert = new fnc_cte_documentoeletronicolote_insertFuncao();
                fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao = new fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao();

                try
                {
                    empresa_configuracaoRepositorio empresa_configuracaoRepositorio = new empresa_configuracaoRepositorio();
                    empresa_configuracao empresa_Configuracao = empresa_configuracaoRepositorio.TransactionFind(transacao.ctx, manifesto.grupo, manifesto.empresa);
                    unidade_parametroRepositorio unidade_parametroRepositorio = new unidade_parametroRepositorio();
                    // Unit parameters for the Manifesto type, read here for
                    // imprimirafretamentoaposdocumento. BuscarConfiguracaoImpressao repeats the
                    // same lookup to get its own settings.
                    unidade_parametro unidade_parametro = unidade_parametroRepositorio.TransactionFind(transacao.ctx, manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade, (int)TipoDocumento.Manifesto);
                    filialRepositorio filialRepositorio = new filialRepositorio();
                    filial filial = filialRepositorio.TransactionFind(transacao.ctx, manifesto.grupo, manifesto.empresa, manifesto.filial);

                    // A missing empresa_configuracao stops the document before any database
                    // function runs. EmitirAverbacaoManifesto later reads the web-service access
                    // key from a lookup of this same row.
                    if (empresa_Configuracao == null)
                    {
                        mensagemLogErro = string.Format("Grupo - {0}, Empresa - {1} não possui configurações informada.", manifesto.grupo, manifesto.empresa);
                        
                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                            manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                        return;
                    }

                    // Without unit parameters the afretamento rule below cannot be evaluated, so
                    // the document stops here and is logged with its key.
                    if (unidade_parametro == null)
                    {
                        mensagemLogErro = string.Format("Grupo - {0}, Empresa - {1}, Filial - {2}, Unidade - {3} não possui parâmetros informado.", 
                            manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade);

                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                            manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                        return;
                    }

                    if (manifesto.numeroafretamento.HasValue)
                    {
                        int[] vmodalidadeTransporteManifesto = new int[] { (int)enuModalidadeTransporteManifesto.TransporteCargaPorContaTerceirosNaoEventual, (int)enuModalidadeTransporteManifesto.TransporteCargaPorContaTerceirosEventual};
                        // Refuses the manifesto when all of these hold: a linked afretamento
                        // numbered above 1000000, pagamentoeletronicofrete set to either
                        // TransporteCargaPorContaTerceiros modality, and
                        // imprimirafretamentoaposdocumento equal to 2. Example: afretamento
                        // 1000123 with TransporteCargaPorContaTerceirosEventual and setting 2
                        // stops here. With any other setting it continues and is renumbered later,
                        // inside the transaction.
                        if (manifesto.numeroafretamento > 1000000 && manifesto.numeroafretamento.HasValue && 
                            vmodalidadeTransporteManifesto.Contains(manifesto.pagamentoeletronicofrete) && unidade_parametro.imprimirafretamentoaposdocumento == 2)
                        {
                            mensagemLogErro = "Esta parametrizado para não imprimir o afretamento após a impressão do manifesto.\r\nFavor imprimir o afretamento antes de imprimir o manifesto.";

                            log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                                manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                            return;
                        }
                    }

                    //Verifica as configurações de impressão
                    ConfiguracaoImpressao configuracaoImpressao = BuscarConfiguracaoImpressao(
                        transacao, 
                        (int)TipoDocumento.Manifesto, 
                        manifesto.grupo,
                        manifesto.empresa,
                        manifesto.filial,
                        manifesto.unidade,
                        manifesto.diferenciadornumero,
                        manifesto.serie,
                        manifesto.numero, 
                        null, 
                        null, 
                        (int)manifesto.codigousuario);

                    // Same early exit as in the conhecimento flow. The serie sent to
                    // BuscarConfiguracaoImpressao is the manifesto's own, unless the unit uses a
                    // distinct series.
                    if (!string.IsNullOrEmpty(configuracaoImpressao.Mensagem))
                    {
                        mensagemLogErro = configuracaoImpressao.Mensagem;

                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                            manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                        return;
                    }

                    //1º Função - fnc_verifica_dados_imprimir - Valida se é possível emitir o documento.
                    fnc_verifica_dados_imprimir fnc_verifica_dados_imprimirValidacao = fnc_verifica_dados_imprimir.TransactionExecuteProc(transacao.ctx, "fnc_verifica_dados_imprimir",
                        ((int)TipoDocumento.Manifesto).ToString(), manifesto.grupo.ToString(), manifesto.empresa.ToString(), manifesto.filial.ToString(), manifesto.unidade.ToString(),
                        configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), configuracaoImpressao.SerieaserUtilizada.ToString(), manifesto.numero.ToString(),
                        string.IsNullOrEmpty(configuracaoImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configuracaoImpressao.CnpjCpfCodigoaserUtilizado + "'", 
                        "NULL", manifesto.codigousuario.ToString(), 
                        configuracaoImpressao.NumeroInicialASerImpresso.ToString(), configuracaoImpressao.NumerofinalaSerImpresso.ToString(), "'I'",
                        configuracaoImpressao.NumeroControleFormulario.ToString(),
                        configuracaoImpressao.NumeroInicial.ToString(),
                        !configuracaoImpressao.FiltrarPorSituacao.HasValue ? "NULL" : configuracaoImpressao.FiltrarPorSituacao.ToString()).FirstOrDefault();

                    // This check runs before averbação, so a manifesto that
                    // fnc_verifica_dados_imprimir refuses never reaches the averbação web service.
                    if (!string.IsNullOrEmpty(fnc_verifica_dados_imprimirValidacao.mensagem))
                    {
                        mensagemLogErro = fnc_verifica_dados_imprimirValidacao.mensagem;
                        
                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                            manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                        return;
                    }

                    // Averbação runs before Begin, and its web-service calls are outside the
                    // database transaction. A false result means an averbação for this manifesto
                    // was still listed as pending or in error after the retries;
                    // EmitirAverbacaoManifesto has already logged that.
                    if (!EmitirAverbacaoManifesto(transacao, manifesto)) // Caso tenha ocorrido algum erro, não deixa prosseguir
                    {
                        return;
                    }
                    
                    try
                    {
                        // Everything from here to Commit belongs to one transaction: the block
                        // call, the manifesto renumbering and any afretamento renumbering.
                        transacao.Begin();
                        manifestoRepositorio manifestoRepositorio = new manifestoRepositorio();
                        // Called right after Begin with the unit key, so it runs in the same
                        // transaction as the renumbering that follows and is undone by the same
                        // rollbacks.
                        manifestoRepositorio.BloquearManifestoMaiorUmMilhao(transacao, manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade);

                        //2º Função - fnc_troca_numeros_documentos_na_impressao - Utilizado para alterar os documentos que estão 
                        //no maximo de 24 horas atras, o semaforo esta 'em andamento' e sem número definitivo.
                        fnc_troca_numeros_documentos_na_impressaoFuncao fnc_troca_numeros_documentos_na_impressao = new fnc_troca_numeros_documentos_na_impressaoFuncao();
                        // Same arguments as the conhecimento call, but with the Manifesto type
                        // code. Unlike conhecimento, no per-number fatura calls and no lot insert
                        // follow.
                        fnc_troca_numeros_documentos_na_impressao fnc_troca_numeros_documentos_na_impressao_inicio_fim =
                            fnc_troca_numeros_documentos_na_impressao.TransactionExecuteProc<fnc_troca_numeros_documentos_na_impressao>(transacao.ctx, "fnc_troca_numeros_documentos_na_impressao",
                            ((int)TipoDocumento.Manifesto).ToString(), manifesto.grupo.ToString(), manifesto.empresa.ToString(), manifesto.filial.ToString(), manifesto.unidade.ToString(),
                            configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), configuracaoImpressao.SerieaserUtilizada.ToString(), manifesto.numero.ToString(),
                            string.IsNullOrEmpty(configuracaoImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configuracaoImpressao.CnpjCpfCodigoaserUtilizado + "'", 
                            "NULL", configuracaoImpressao.NumeroInicialASerImpresso.ToString(), configuracaoImpressao.NumerofinalaSerImpresso.ToString(),
                            manifesto.codigousuario.ToString(), configuracaoImpressao.NumeroInicial.ToString(), 
                            !configuracaoImpressao.FiltrarPorSituacao.HasValue ? "NULL" : configuracaoImpressao.FiltrarPorSituacao.ToString()).FirstOrDefault();
                        
                        // Zero in either end of the returned range stops the manifesto. The
                        // rollback also undoes the BloquearManifestoMaiorUmMilhao call made after
                        // Begin.
                        if (fnc_troca_numeros_documentos_na_impressao_inicio_fim.numeroinicialaserretornado == 0 ||
                            fnc_troca_numeros_documentos_na_impressao_inicio_fim.numerofinalaserretornado == 0)
                        {
                            mensagemLogErro = string.Format("Não foi possível imprimir o documento, (TipoDocumento, Grupo, Empresa, Filial, Unidade, DiferenciadorNumero, Serie, Numero) = ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}).",
                                (int)TipoDocumento.Manifesto, manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero);

                            log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                                manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                            transacao.Rollback();//Rollback da função fnc_troca_numeros_documentos_na_impressao.

                            return;
                        }

                        if (manifesto.numeroafretamento.HasValue)
                        {
                            // The afretamento is found by the manifesto's grupo and empresa
                            // together with filialafretamento, unidadeafretamento,
                            // diferenciadornumeroafretamento and numeroafretamento. These
                            // afretamento fields can differ from the manifesto's own filial and
                            // unidade.
                            if (manifesto.numeroafretamento > 1000000 && manifesto.numeroafretamento.HasValue)
                            {
                                afretamentoRepositorio repoafretamento = new afretamentoRepositorio();
                                afretamento afretamento = repoafretamento.TransactionFind(transacao.ctx, manifesto.grupo, manifesto.empresa, manifesto.filialafretamento, manifesto.unidadeafretamento, manifesto.diferenciadornumeroafretamento, manifesto.numeroafretamento);
                                if (afretamento != null)
                                {
                                    // trocarNumeroAfretamento logs its own reason and never
                                    // begins, commits or rolls back. When it returns false, this
                                    // method rolls back the manifesto renumbering too, so neither
                                    // document keeps a new number.
                                    if (!trocarNumeroAfretamento(transacao, afretamento))
                                    {
                                        transacao.Rollback();//Rollback da função fnc_troca_numeros_documentos_na_impressao.     
                                        return;
                                    }
                                }
                                else
                                {
                                    // An afretamento above 1000000 that cannot be loaded also
                                    // rolls back the manifesto, keeping the two documents in step.
                                    mensagemLogErro = string.Format("Não foi possível encontrar o afretamento vinculado ao manifesto.");
                                    log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                                        manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                                    transacao.Rollback();//Rollback da função fnc_troca_numeros_documentos_na_impressao.     
                                    return;
                                }
                            } 
                        }
                        
                        // Commits the block call, the manifesto renumbering and, when present, the
                        // afretamento renumbering together.
                        transacao.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back everything done since Begin, including any afretamento work,
                        // then logs to both outputs with the manifesto key.
                        transacao.Rollback();

                        string message = ex.Message == null ? "" : ex.Message.ToString();
                        string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                        string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                        EventoWindows.GravarEvento(
                                EventoWindowsLog,
                                EventoWindowsFonte,
                                String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                                EventLogEntryType.Error
                            );

                        mensagemLogErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace);

                        log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                            manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures raised before Begin, including any exception from
                    // EmitirAverbacaoManifesto, which has no catch of its own. Unlike the
                    // conhecimento flow, this entry keeps the manifesto key.
                    string message = ex.Message == null ? "" : ex.Message.ToString();
                    string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(
                            EventoWindowsLog,
                            EventoWindowsFonte,
                            String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                            EventLogEntryType.Error
                        );

                    mensagemLogErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace);

                    log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                        manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);
                }
            }
        }

        /// <summary>
        /// Renumbers an afretamento as document type AutorizacaoCarregamento, using the Transaction
        /// that trocarNumeroManifesto has already begun; this method never begins, commits or rolls
        /// back. Series is always sent as the literal NULL. Every failure, exceptions included, is
        /// logged with the afretamento key and returned as false, which leaves the rollback to the
        /// caller. True means a non-zero range came back.
        /// </summary>
        private bool trocarNumeroAfretamento(Transaction transacao, afretamento afretamento)
        {
            string mensagemLogErro = "";

            fnc_verifica_dados_imprimirFuncao fnc_verifica_dados_imprimir = new fnc_verifica_dados_imprimirFuncao();
            fnc_conhecimento_busca_numeroFuncao fnc_conhecimento_busca_numero = new fnc_conhecimento_busca_numeroFuncao();
            fnc_busca_faturas_documentosFuncao fnc_busca_faturas_documentos = new fnc_busca_faturas_documentosFuncao();
            fnc_cte_documentoeletronicolote_insertFuncao fnc_cte_documentoeletronicolote_insert = new fnc_cte_documentoeletronicolote_insertFuncao();
            fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressao = new fnc_busca_bancos_dasfaturas_dosdocumentos_na_impressaoFuncao();

            try
            {
                empresa_configuracaoRepositorio empresa_configuracaoRepositorio = new empresa_configuracaoRepositorio();
                empresa_configuracao empresa_Configuracao = empresa_configuracaoRepositorio.TransactionFind(transacao.ctx, afretamento.grupo, afretamento.empresa);
                filialRepositorio filialRepositorio = new filialRepositorio();
                filial filial = filialRepositorio.TransactionFind(transacao.ctx, afretamento.grupo, afretamento.empresa, afretamento.filial);

                // The serie argument is null. fnc_busca_dados_imprimir therefore receives NULL,
                // unless the unit parameters for AutorizacaoCarregamento use a distinct series, in
                // which case seriepadrao is sent.
                ConfiguracaoImpressao configuracaoImpressao = BuscarConfiguracaoImpressao(
                        transacao,
                        (int)TipoDocumento.AutorizacaoCarregamento,
                        afretamento.grupo,
                        afretamento.empresa,
                        afretamento.filial,
                        afretamento.unidade,
                        afretamento.diferenciadornumero,
                        null,
                        afretamento.numero,
                        null,
                        null,
                        (int)afretamento.codigousuario);
                
                // A configuration failure returns false. The caller then rolls back the manifesto
                // renumbering already done in the shared transaction.
                if (!string.IsNullOrEmpty(configuracaoImpressao.Mensagem))
                {
                    mensagemLogErro = configuracaoImpressao.Mensagem;
                    log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroAfretamento", mensagemLogErro, null, (int)TipoDocumento.AutorizacaoCarregamento,
                        afretamento.grupo, afretamento.empresa, afretamento.filial, afretamento.unidade, afretamento.diferenciadornumero, null, afretamento.numero, null, null, null);

                    return false;
                }

                //1º Função - fnc_verifica_dados_imprimir - Valida se é possível emitir o documento.
                fnc_verifica_dados_imprimir fnc_verifica_dados_imprimirValidacao = fnc_verifica_dados_imprimir.TransactionExecuteProc(transacao.ctx, "fnc_verifica_dados_imprimir",
                    ((int)TipoDocumento.AutorizacaoCarregamento).ToString(), afretamento.grupo.ToString(), afretamento.empresa.ToString(), afretamento.filial.ToString(), afretamento.unidade.ToString(),
                    configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), "NULL", afretamento.numero.ToString(),
                    string.IsNullOrEmpty(configuracaoImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configuracaoImpressao.CnpjCpfCodigoaserUtilizado + "'",
                    "NULL", afretamento.codigousuario.ToString(), 
                    configuracaoImpressao.NumeroInicialASerImpresso.ToString(), configuracaoImpressao.NumerofinalaSerImpresso.ToString(), "'I'",
                    configuracaoImpressao.NumeroControleFormulario.ToString(),
                    configuracaoImpressao.NumeroInicial.ToString(),
                    !configuracaoImpressao.FiltrarPorSituacao.HasValue ? "NULL" : configuracaoImpressao.FiltrarPorSituacao.ToString()).FirstOrDefault();

                // The afretamento is logged with a null serie, matching the NULL sent for the
                // series in this and the following function call.
                if (!string.IsNullOrEmpty(fnc_verifica_dados_imprimirValidacao.mensagem))
                {
                    mensagemLogErro = fnc_verifica_dados_imprimirValidacao.mensagem;
                    log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroAfretamento", mensagemLogErro, null, (int)TipoDocumento.AutorizacaoCarregamento,
                        afretamento.grupo, afretamento.empresa, afretamento.filial, afretamento.unidade, afretamento.diferenciadornumero, null, afretamento.numero, null, null, null);

                    return false;
                }

                //2º Função - fnc_troca_numeros_documentos_na_impressao - Utilizado para alterar os documentos que estão 
                //no maximo de 24 horas atras, o semaforo esta 'em andamento' e sem número definitivo.
                fnc_troca_numeros_documentos_na_impressaoFuncao fnc_troca_numeros_documentos_na_impressao = new fnc_troca_numeros_documentos_na_impressaoFuncao();
                // This call runs inside the manifesto's transaction, so its effects are committed
                // or rolled back together with the manifesto. Unlike the other two flows, the
                // configured series is replaced by the literal NULL.
                fnc_troca_numeros_documentos_na_impressao fnc_troca_numeros_documentos_na_impressao_inicio_fim =
                    fnc_troca_numeros_documentos_na_impressao.TransactionExecuteProc<fnc_troca_numeros_documentos_na_impressao>(transacao.ctx, "fnc_troca_numeros_documentos_na_impressao",
                    ((int)TipoDocumento.AutorizacaoCarregamento).ToString(), afretamento.grupo.ToString(), afretamento.empresa.ToString(), afretamento.filial.ToString(), afretamento.unidade.ToString(),
                    configuracaoImpressao.DiferenciadorNumeroaserUtilizado.ToString(), "NULL", afretamento.numero.ToString(),
                    string.IsNullOrEmpty(configuracaoImpressao.CnpjCpfCodigoaserUtilizado) ? "NULL" : "'" + configuracaoImpressao.CnpjCpfCodigoaserUtilizado + "'",
                    "NULL", configuracaoImpressao.NumeroInicialASerImpresso.ToString(), configuracaoImpressao.NumerofinalaSerImpresso.ToString(),
                    afretamento.codigousuario.ToString(), configuracaoImpressao.NumeroInicial.ToString(),
                    !configuracaoImpressao.FiltrarPorSituacao.HasValue ? "NULL" : configuracaoImpressao.FiltrarPorSituacao.ToString()).FirstOrDefault();

                // Zero in either end of the returned range gives false, so the caller rolls back
                // both renumberings.
                if (fnc_troca_numeros_documentos_na_impressao_inicio_fim.numeroinicialaserretornado == 0 ||
                    fnc_troca_numeros_documentos_na_impressao_inicio_fim.numerofinalaserretornado == 0)
                {
                    mensagemLogErro = string.Format("Não foi possível imprimir o documento, (TipoDocumento, Grupo, Empresa, Filial, Unidade, DiferenciadorNumero, Numero) = ({0}, {1}, {2}, {3}, {4}, {5}, {6}).",
                        (int)TipoDocumento.AutorizacaoCarregamento, afretamento.grupo, afretamento.empresa, afretamento.filial, afretamento.unidade, afretamento.diferenciadornumero, afretamento.numero);

                    log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroAfretamento", mensagemLogErro, null, (int)TipoDocumento.AutorizacaoCarregamento,
                        afretamento.grupo, afretamento.empresa, afretamento.filial, afretamento.unidade, afretamento.diferenciadornumero, null, afretamento.numero, null, null, null);

                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown but turned into false. trocarNumeroManifesto
                // therefore handles it through its false branch and rollback, not through its
                // catch.
                string message = ex.Message == null ? "" : ex.Message.ToString();
                string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(
                        EventoWindowsLog,
                        EventoWindowsFonte,
                        String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                        EventLogEntryType.Error
                    );

                mensagemLogErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace);

                log.GravarLog(enuTipoLog.Error, ToString() + ".trocarNumeroAfretamento", mensagemLogErro, null, (int)TipoDocumento.AutorizacaoCarregamento,
                   afretamento.grupo, afretamento.empresa, afretamento.filial, afretamento.unidade, afretamento.diferenciadornumero, null, afretamento.numero, null, null, null);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the print settings for one document. Unit parameters supply electronic emission,
        /// contingency, lot size and series. fnc_busca_dados_imprimir supplies the diferenciador,
        /// CNPJ/CPF and printable range, which is finally narrowed to pNumero. Problems are never
        /// thrown to the caller; they come back in Mensagem, which callers check before reading any
        /// other field. An empty pCnpjCpfCodigo or pDtEmissao is sent as NULL.
        /// </summary>
        private ConfiguracaoImpressao BuscarConfiguracaoImpressao(Transaction transacao, int pTipodocumento, int pGrupo, int pEmpresa, int pFilial,
            int pUnidade, int pDiferenciadorNumero, int? pSerie, int pNumero, string pCnpjCpfCodigo, string pDtEmissao, int pCodigoUsuario)
        {
            // These defaults keep every field defined when the method returns early. Callers stop
            // on Mensagem before relying on the other fields.
            ConfiguracaoImpressao configuracaoImpressao = new ConfiguracaoImpressao();
            configuracaoImpressao.DiferenciadorNumeroaserUtilizado = 0;
            configuracaoImpressao.SerieaserUtilizada = 0;
            configuracaoImpressao.CnpjCpfCodigoaserUtilizado = "";
            configuracaoImpressao.NumeroInicialASerImpresso = 0;
            configuracaoImpressao.NumerofinalaSerImpresso = 0;
            configuracaoImpressao.NumeroControleFormulario = 0;
            configuracaoImpressao.NumeroInicial = 0;
            configuracaoImpressao.FiltrarPorSituacao = null;
            configuracaoImpressao.EmissaoEletronica = 0;
            configuracaoImpressao.QuantidadeDocumentosLote = 0;
            configuracaoImpressao.Contingencia = 0;
            configuracaoImpressao.ModalidadeContingencia = 0;
            unidade_parametroRepositorio unidade_parametroRepositorio = new unidade_parametroRepositorio();
            fnc_busca_dados_imprimirFuncao fnc_busca_dados_imprimir = new fnc_busca_dados_imprimirFuncao();

            try
            {
                //Busca a configuração para impressão na procedure fnc_busca_dados_imprimir. 
                unidade_parametro unidade_parametro = unidade_parametroRepositorio.TransactionFind(transacao.ctx, pGrupo, pEmpresa, pFilial, pUnidade, pTipodocumento);
                // No unit parameters for this type and unit ends the lookup. Only Mensagem carries
                // the result then, and the defaults above stay in place.
                if (unidade_parametro == null)
                {
                    configuracaoImpressao.Mensagem = string.Format("Tipo de Documento conhecimento não possui parâmetros da unidade.");
                    return configuracaoImpressao;
                }

                configuracaoImpressao.EmissaoEletronica = unidade_parametro.emitirdocumentoeletronico;
                configuracaoImpressao.Contingencia = unidade_parametro.contingenciadocumentoeletronico;
                // A null modalidadecontingencia falls back to enuModalidadeContingencia.SVC_SP.
                // Contingencia is copied without any fallback.
                configuracaoImpressao.ModalidadeContingencia = unidade_parametro.modalidadecontingencia.HasValue ? unidade_parametro.modalidadecontingencia.Value : (int)enuModalidadeContingencia.SVC_SP;
                // The lot size comes from the contingency column when the unit is in contingency,
                // otherwise from the normal column, and defaults to 1 when the chosen column is
                // null. Example: contingency on, contingency column null and normal column 50
                // gives 1, not 50.
                if (configuracaoImpressao.Contingencia == (int)enuIndicadorContingencia.Contingencia)
                {
                    configuracaoImpressao.QuantidadeDocumentosLote = unidade_parametro.quantidadedocumentosloteemissaocontingencia.HasValue ? unidade_parametro.quantidadedocumentosloteemissaocontingencia.Value : 1;
                }
                else
                {
                    configuracaoImpressao.QuantidadeDocumentosLote = unidade_parametro.quantidadedocumentosloteemissaonormal.HasValue ? unidade_parametro.quantidadedocumentosloteemissaonormal.Value : 1;
                }

                // With utilizarseriedistinta equal to Sim, the unit's seriepadrao replaces the
                // document's series. Otherwise pSerie is kept; for afretamento it is null and is
                // later sent as NULL.
                if (unidade_parametro.utilizarseriedistinta == (int)enuUtilizarSerieDistinta.Sim)
                {
                    configuracaoImpressao.SerieaserUtilizada = unidade_parametro.seriepadrao;
                }
                else
                {
                    configuracaoImpressao.SerieaserUtilizada = pSerie;
                }

                // The series goes as NULL when absent, string values are wrapped in single quotes,
                // and 'I' and NULL fill two fixed positions. Only the first returned row is read.
                fnc_busca_dados_imprimir fnc_busca_dados_imprimirRetorno = fnc_busca_dados_imprimir.TransactionExecuteProc(transacao.ctx, "fnc_busca_dados_imprimir",
                    pTipodocumento.ToString(), pGrupo.ToString(), pEmpresa.ToString(), pFilial.ToString(), pUnidade.ToString(), pDiferenciadorNumero.ToString(),
                    configuracaoImpressao.SerieaserUtilizada.HasValue ? configuracaoImpressao.SerieaserUtilizada.ToString() : "NULL", pNumero.ToString(), string.IsNullOrEmpty(pCnpjCpfCodigo) ? "NULL" : "'" + pCnpjCpfCodigo + "'",
                    string.IsNullOrEmpty(pDtEmissao) ? "NULL" : "'" + pDtEmissao + "'", "'I'", "NULL", pCodigoUsuario.ToString()).FirstOrDefault(); ;

                // A message from the function ends the lookup. The unit-based fields set above
                // stay in the result, but callers stop on Mensagem.
                if (!string.IsNullOrEmpty(fnc_busca_dados_imprimirRetorno.mensagem))
                {
                    configuracaoImpressao.Mensagem = fnc_busca_dados_imprimirRetorno.mensagem;
                    return configuracaoImpressao;
                }

                configuracaoImpressao.DiferenciadorNumeroaserUtilizado = fnc_busca_dados_imprimirRetorno.diferenciadornumeropadrao_unidade_parametro;
                configuracaoImpressao.CnpjCpfCodigoaserUtilizado = fnc_busca_dados_imprimirRetorno.cnpjcpfcodigoempresafilial;
                // A null start or end of the printable range becomes 0. An end of 0 makes the
                // range test below reject every positive number; for example, pNumero 1000005 is
                // greater than 0, so a message is returned.
                configuracaoImpressao.NumeroInicialASerImpresso = 
                    !fnc_busca_dados_imprimirRetorno.numeroInicialaserimpresso_tela.HasValue ? 0 : fnc_busca_dados_imprimirRetorno.numeroInicialaserimpresso_tela.Value;
                configuracaoImpressao.NumerofinalaSerImpresso =
                    !fnc_busca_dados_imprimirRetorno.numerofinalaserimpresso_tela.HasValue ? 0 : fnc_busca_dados_imprimirRetorno.numerofinalaserimpresso_tela.Value;
                configuracaoImpressao.NumeroInicial = fnc_busca_dados_imprimirRetorno.numeroinicial_tela;

                // NumeroControleFormulario keeps its default of 0 unless the function returns a
                // value for it.
                if (fnc_busca_dados_imprimirRetorno.numerocontroleformulario_tela.HasValue)
                {
                    configuracaoImpressao.NumeroControleFormulario = fnc_busca_dados_imprimirRetorno.numerocontroleformulario_tela;
                }

                // Example: with a range of 1000001 to 1000010, pNumero 1000005 passes and both
                // ends become 1000005. pNumero 1000020 is outside the range, so the method returns
                // with a message. After narrowing, every later function receives a single-number
                // range.
                if (pNumero < configuracaoImpressao.NumeroInicialASerImpresso || pNumero > configuracaoImpressao.NumerofinalaSerImpresso)
                {
                    configuracaoImpressao.Mensagem = "Documento não está disponível para impressão.";
                    return configuracaoImpressao;
                }

                configuracaoImpressao.NumeroInicialASerImpresso = pNumero;
                configuracaoImpressao.NumerofinalaSerImpresso = pNumero;
            }
            catch (Exception ex)
            {
                // Exceptions are written to the Windows event log and returned through Mensagem
                // instead of being rethrown, so the caller logs them like any other refusal.
                string message = ex.Message == null ? "" : ex.Message.ToString();
                string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(
                        EventoWindowsLog,
                        EventoWindowsFonte,
                        String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                        EventLogEntryType.Error
                    );

                configuracaoImpressao.Mensagem = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace);
            }

            return configuracaoImpressao;
        }

        // Realiza as averbações pendentes antes da emissão do documento
        private bool EmitirAverbacaoManifesto(Transaction transacao, manifesto manifesto)
        {
            // Has no catch, so an exception from the database calls or from the web service
            // propagates to the outer catch of trocarNumeroManifesto. There it is logged and the
            // manifesto is skipped before Begin.
            empresa_configuracaoRepositorio empresa_configuracaoRepositorio = new empresa_configuracaoRepositorio();
            // Supplies chaveacessowebservicedocumentoeletronico for every web-service call below.
            // trocarNumeroManifesto has already returned if its own lookup of this row came back
            // null.
            empresa_configuracao eConfiguracao = empresa_configuracaoRepositorio.TransactionFind(transacao.ctx, manifesto.grupo, manifesto.empresa);
            // The constructor ensures cUrlWebService ends with '/', so this relative path can be
            // appended directly.
            string EndWebService = cUrlWebService + "DrateVio/EDIWS/Averbacao.asmx";
            Averbacao averbacao = new Averbacao();

            fnc_averbacaoseguro_incluirFuncao fnc_averbacaoseguro_incluir = new fnc_averbacaoseguro_incluirFuncao();
            // Runs fnc_averbacaoseguro_incluir for this manifesto before looking for pending
            // entries, passing numero twice along with the fixed '1' and '2' values. Its result is
            // not read.
            fnc_averbacaoseguro_incluir.TransactionExecuteProc(transacao.ctx, "fnc_averbacaoseguro_incluir",
                  "1", ((int)TipoDocumento.Manifesto).ToString(), manifesto.grupo.ToString(), manifesto.empresa.ToString(),
                  manifesto.filial.ToString(), manifesto.unidade.ToString(), manifesto.diferenciadornumero.ToString(),
                  manifesto.serie.ToString(), manifesto.numero.ToString(), manifesto.numero.ToString(), manifesto.codigousuario.ToString(),
                  "2");

            //realiza a confirmação de averbacoes pendentes
            averbacaoseguroRepositorio avbRepositorioPendente = new averbacaoseguroRepositorio();
            // Lists the averbações of this manifesto that the repository returns as pending or in
            // error. Each one is sent to the web service by its grupo, empresa and sequencia.
            IEnumerable<averbacaoseguro> aAverbacaoPendenteManifesto = avbRepositorioPendente.averbacaoSeguroPendenteErroManifesto(transacao,
                        manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero);

            foreach (averbacaoseguro oAverbacaoPendente in aAverbacaoPendenteManifesto)
            {
                Averbacao.retornoaverbardocumento itemRetorno = averbacao.AverbarDocumento(EndWebService, eConfiguracao.chaveacessowebservicedocumentoeletronico, oAverbacaoPendente.grupo, oAverbacaoPendente.empresa, oAverbacaoPendente.sequencia);
                // Only replies flagged gravarlog are logged, using the reply's own log type,
                // routine and message together with the manifesto key. A failed reply does not
                // stop the loop, so every listed entry gets one attempt.
                if (itemRetorno.gravarlog)
                {
                    log.GravarLog(itemRetorno.tipolog, itemRetorno.rotina, itemRetorno.mensagem,
                    tipodocumento: (int)TipoDocumento.Manifesto, grupo: manifesto.grupo, empresa: manifesto.empresa, filial: manifesto.filial,
                    unidade: manifesto.unidade, diferenciadornumero: manifesto.diferenciadornumero, serie: manifesto.serie, numero: manifesto.numero);
                }
            }

            //Verifica se nao houve erro no processo de averbação
            averbacaoseguroRepositorio avbRepositorioErro = new averbacaoseguroRepositorio();
            // The same query runs again after the attempts, and any row it still returns refuses
            // the manifesto. Example: three entries are sent and one is still listed afterwards,
            // so FirstOrDefault is not null and the method returns false.
            averbacaoseguro aAverbacaoSeguroErro = avbRepositorioErro.averbacaoSeguroPendenteErroManifesto(transacao,
                        manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero).FirstOrDefault();

            if (aAverbacaoSeguroErro != null)
            {
                string mensagemLogErro = string.Format("Houve erro no processo de Averbação de seguro, não foi possível realizar a impressão do manifesto.");
                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, ToString() + ".EmitirAverbacaoManifesto", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                    manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);
                return false;
            }
            return true;
        }

        //Valida em manifesto tipo rodoviario, se a política de TAC/Equiparado é igual a dos parametros
        //Somente deve ser realizado esta validação, quando o proprietario do veiculo for informado CPF ou CNPJ
        private bool verificaPefTacEquiparado(Transaction transacao, manifesto manifesto)
        {
            // Returns true when the check does not apply or passes, and false on a mismatch, a
            // query error or an exception; each false is logged with the manifesto key. The check
            // applies only when the company parameter row exists, definicaotacequiparado is
            // PermitirVeracidade, pagamentoeletronicofrete equals Rodoviario and a cadastro row
            // exists for cnpjcpfcodigoveiculo. If any of these is missing, the method returns
            // true.
            string mensagemLogErro = "";

            try
            {
                empresa_parametroRepositorio empresa_parametroRepositorio = new empresa_parametroRepositorio();
                // The parameter row is found with the
                // permitirinformardebitosmotoristapreviacapffronteira key, but only its
                // definicaotacequiparado column is read.
                empresa_parametro oEmpresaParametro = empresa_parametroRepositorio.TransactionFind(transacao.ctx, manifesto.grupo, manifesto.empresa, (int)enuparametro_geral.permitirinformardebitosmotoristapreviacapffronteira);

                if (oEmpresaParametro != null)//Somente se o parametro estiver informado
                {
                    if (oEmpresaParametro.definicaotacequiparado == (int)enuPermitirVeracidadeTacEquiparado.PermitirVeracidade &&
                        manifesto.pagamentoeletronicofrete == (int)enuTipoModalMDFe.Rodoviario)
                    {
                        cadastroRepositorio cadastroRepositorio = new cadastroRepositorio();
                        cadastro cadastroProprietarioVeiculo = cadastroRepositorio.TransactionFind(transacao.ctx, manifesto.cnpjcpfcodigoveiculo);
                        if (cadastroProprietarioVeiculo != null)
                        {
                            PEF pef = new PEF();
                            // Builds the PEF endpoint from the normalised root, so the path joins
                            // without a separator of its own.
                            pef.Url = cUrlWebService + "DrateVio/EDIWS/PEF.asmx";
                            RetornoWSRoterizacao retornoConsultaRNTRCProprietario = pef.ConsultarRNTRC(manifesto.grupo, manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.cnpjcpfcodigoveiculo, (int)manifesto.administradorapef);

                            // An error flag from the query refuses the manifesto, logging the
                            // service's full message.
                            if (retornoConsultaRNTRCProprietario.Erro)
                            {
                                mensagemLogErro = retornoConsultaRNTRCProprietario.MensagemCompleta;

                                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, ToString() + ".verificaPefTacEquiparado", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                                manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                                return false;//Volta false caso érro na Consulta
                            }
                            else
                            {
                                //Caso não tenha *erro*, o sistema pega o retorno e valida se a política de TAC/Equiparado é igual a parametros
                                if (retornoConsultaRNTRCProprietario.AnttRntrcEquiparadoTac != (cadastroProprietarioVeiculo.tacequiparado == (int)enuSimNao.Sim))
                                {
                                    mensagemLogErro = "Definição de TAC ou equiparado do proprietário do veículo é diferente do retornado pela administradora do PEF. Manifesto não poderá ser impresso.";

                                    log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, ToString() + ".verificaPefTacEquiparado", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                                        manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                                    return false;//Volta false caso os tacs forem diferentes
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the lookups or from the web-service call, is
                // reported to both outputs and turned into false.
                string message = ex.Message == null ? "" : ex.Message.ToString();
                string innerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string stackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(
                        EventoWindowsLog,
                        EventoWindowsFonte,
                        String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace),
                        EventLogEntryType.Error
                    );

                mensagemLogErro = String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, innerException, stackTrace);

                log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, ToString() + ".verificaPefTacEquiparado", mensagemLogErro, null, (int)TipoDocumento.Manifesto, manifesto.grupo,
                                        manifesto.empresa, manifesto.filial, manifesto.unidade, manifesto.diferenciadornumero, manifesto.serie, manifesto.numero, null, null, null);

                return false;//Trata o erro e retorna false;
            }

            return true;
        }

        // Usado na busca de configurações de impressão
        private class ConfiguracaoImpressao
        {
            /// <summary>
            /// Null or empty when the lookup succeeded. Any text means the document must not be
            /// processed, and callers log that text as the reason.
            /// </summary>
            public string Mensagem { get; set; }
            /// <summary>
            /// The diferenciador sent to every later function in place of the document's own. It
            /// comes from the unit parameter default returned by fnc_busca_dados_imprimir.
            /// </summary>
            public int? DiferenciadorNumeroaserUtilizado { get; set; }
            /// <summary>
            /// The series sent to every later function. It is seriepadrao when the unit uses a
            /// distinct series, otherwise the document's own series, which may be null.
            /// </summary>
            public int? SerieaserUtilizada { get; set; }
            public string CnpjCpfCodigoaserUtilizado { get; set; }
            /// <summary>
            /// Holds the start of the printable range from fnc_busca_dados_imprimir, or 0 when that
            /// value is null; after a successful range check, this and NumerofinalaSerImpresso
            /// equal the document number.
            /// </summary>
            public int NumeroInicialASerImpresso { get; set; }
            public int NumerofinalaSerImpresso { get; set; }
            /// <summary>
            /// Stays 0 unless fnc_busca_dados_imprimir returns a value. It is passed to
            /// fnc_verifica_dados_imprimir as text.
            /// </summary>
            public int? NumeroControleFormulario { get; set; }
            /// <summary>
            /// Copied from numeroinicial_tela and passed to every numbering function, separately
            /// from the narrowed range.
            /// </summary>
            public int NumeroInicial { get; set; }
            /// <summary>
            /// BuscarConfiguracaoImpressao sets this only to null, so every caller currently sends
            /// the literal NULL in its place.
            /// </summary>
            public int? FiltrarPorSituacao { get; set; }
            /// <summary>
            /// Number of documents per lot. It is 1 when the unit column chosen by the contingency
            /// indicator is null.
            /// </summary>
            public int QuantidadeDocumentosLote { get; set; }
            /// <summary>
            /// Compared with enuIndicadorContingencia.Contingencia to pick the lot-size column, and
            /// forwarded unchanged to the lot insert.
            /// </summary>
            public int Contingencia { get; set; }
            public int ModalidadeContingencia { get; set; }
            /// <summary>
            /// Compared with enuEmitirDocumentoEletronico.Nao to decide whether the lot insert
            /// runs. Only the conhecimento flow reads it.
            /// </summary>
            public int EmissaoEletronica { get; set; }
        }
    }
}
