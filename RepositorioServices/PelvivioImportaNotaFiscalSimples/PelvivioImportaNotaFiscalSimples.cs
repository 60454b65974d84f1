/*
 * Turns fixed-width text files, found in the source directory of each active ediprogramacao
 * schedule, into pre_notafiscalsimples notes with one item each. ImportaNota opens one Transaction
 * per schedule and backs up each file. It then reads the file line by line and dispatches on the
 * two-character record type: "01" gives the invoice number and due date and is checked against
 * ediprocessado, "02" gives the plate, and "03" gives emission date and total and writes the note.
 * Failed lookups go through insereErro, file messages through insereRegistroLog, and
 * buscaMotoristaManifesto picks the driver. Files not already imported are recorded in
 * ediprocessado and moved to the destination directory.
 */
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Linq.Expressions;
using Repositorio.Services.Maintenance;
using System.IO;

namespace Repositorio.Services.PelvivioImportaNotaFiscalSimples
{
    public class PelvivioImportaNotaFiscalSimples
    {
        /// <summary>
        /// Event log name and source shared by ParametroSistema, the LogIncluir instance and
        /// EventoWindows.GravarEvento in the catch block of ImportaNota.
        /// </summary>
        private static string EventoWindowsLog = "PelvivioImportaNotaFiscalSimples";
        private static string EventoWindowsFonte = "ImportaNota";

        public Repositorio.Services.Maintenance.PelvivioImportaNotaFiscalSimples ParametroSistema = new Repositorio.Services.Maintenance.PelvivioImportaNotaFiscalSimples(EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// log.GravaLog is handed to every Transaction and to the schedule repository, while the
        /// other repositories get false; log.GravarLog records the exception text in ImportaNota's
        /// catch block.
        /// </summary>
        private LogIncluir log = new LogIncluir(Repositorio.Services.Maintenance.Enums.enuCodigoServico.PelvivioImportaNotaFiscalSImples, EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// Runs one full import pass over every active schedule; it returns nothing, and all
        /// results are rows written through repositories plus files copied or moved on disk.
        /// </summary>
        public void ImportaNota()
        {
            // Only schedules with ativoinativo == 1 are processed; each one gets fresh parsing
            // variables and its own Transaction.
            foreach (ediprogramacao ediimportacao in new ediprogramacaoRepositorio(log.GravaLog).Get(x => x.ativoinativo == 1))
            {
                #region variáveis
                // These values are set by "01" and "02" records and read by the later "03" record.
                // They are declared per schedule, not per file, so they keep their last values
                // from one file to the next until a new record overwrites them.
                string veiculoarquivo = "";
                DateTime dtvencimento = DateTime.MinValue;
                DateTime dtemissao = DateTime.MinValue;
                int numerofatura = 0;
                string linha;
                #endregion

                // All notes, items and ediprocessado rows of this schedule are added through
                // t.ctx; insereRegistroLog, insereErro and buscaMotoristaManifesto each open a
                // separate Transaction of their own.
                using (Transaction t = new Transaction(log.GravaLog))
                {
                    #region buscando arquivos
                    // Any exception thrown here ends the file loop for this schedule; the catch
                    // block logs it and the outer loop moves on to the next schedule.
                    try
                    {
                        DirectoryInfo doc = new DirectoryInfo(ediimportacao.diretorioorigemimportacao);

                        // Lists every file in the top level of the source directory;
                        // subdirectories are not searched.
                        FileInfo[] files = doc.GetFiles("*.*");

                        foreach (FileInfo fi in files)
                        {
                            var entrada = Path.Combine(ediimportacao.diretorioorigemimportacao, fi.Name);

                            // The backup copy is made before parsing, so even files later found to
                            // be already imported are copied; File.Copy with true overwrites a
                            // backup of the same name, and no backup is made when diretoriobackup
                            // is null or empty.
                            if (!String.IsNullOrEmpty(ediimportacao.diretoriobackup))
                            {
                                if (!Directory.Exists(ediimportacao.diretoriobackup))
                                {
                                    Directory.CreateDirectory(ediimportacao.diretoriobackup);
                                }

                                var fileNameBkp = Path.Combine(ediimportacao.diretoriobackup, fi.Name);
                                File.Copy(entrada, fileNameBkp, true);
                            }

                            // Set by a "01" record already present in ediprocessado; it stops the
                            // read loop and skips the ediprocessado insert and the move below.
                            bool jaimportado = false;

                            StreamReader arquivo = new StreamReader(ediimportacao.diretorioorigemimportacao + "\\" + fi.Name);
                            string identificacaointercambio = "";
                            // The line is read before jaimportado is tested, so after a duplicate
                            // "01" record one more line is read and discarded before the loop
                            // ends.
                            while ((linha = arquivo.ReadLine()) != null && !jaimportado)
                            {
                                // The first two characters choose the record type; types other
                                // than "01", "02" and "03" fall through the switch untouched, and
                                // a line shorter than two characters makes Substring throw into
                                // the catch block.
                                string tipoLinha = linha.Substring(0, 2);
                                switch (tipoLinha)
                                {
                                    #region 01
                                    case "01":
                                        #region verificando se o arquivo existe na tabela de ediprocessado
                                        ediprocessado processado = null;
                                        // The whole "01" line is the interchange key: a file
                                        // counts as imported only when an ediprocessado row holds
                                        // exactly the same line text.
                                        processado = new ediprocessadoRepositorio(false).TransactionGet(t.ctx, x => x.identificacaointercambio == linha).FirstOrDefault();

                                        if (processado != null)
                                        {
                                            insereRegistroLog("Arquivo: " + fi.Name + " já importado", ediimportacao.sequencia);
                                            jaimportado = true;
                                            break;
                                        }
                                        #endregion
                                        // Characters 27 to 35 hold the invoice number and 36 to 43
                                        // the due date as yyyyMMdd; for example "000012345"
                                        // converts to 12345, and a non-numeric or invalid field
                                        // throws.
                                        numerofatura = Convert.ToInt32(linha.Substring(26, 9));
                                        dtvencimento = DateTime.ParseExact(Convert.ToString(linha.Substring(35, 8)), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                        // Kept so the same line can be stored in ediprocessado
                                        // once the file is finished; it stays empty when the file
                                        // has no "01" record.
                                        identificacaointercambio = linha;
                                        break;
                                    #endregion

                                    #region 02
                                    case "02":
                                        // The plate is the seven characters starting at index 2;
                                        // it is matched by exact text in the duplicate check, the
                                        // vehicle lookup and the driver search.
                                        veiculoarquivo = Convert.ToString(linha.Substring(2, 7));
                                        break;
                                    #endregion

                                    #region 03
                                    case "03":
                                        // Fourteen characters from index 2 give the emission
                                        // timestamp as yyyyMMddHHmmss. Characters 29 to 41 give
                                        // the total through Convert.ToDecimal under the current
                                        // culture, so "0000000012345" becomes 12345 with no
                                        // implied decimal places.
                                        dtemissao = DateTime.ParseExact(Convert.ToString(linha.Substring(2, 14)), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                                        decimal valortotal = Convert.ToDecimal(linha.Substring(28, 13));

                                        #region variáveis
                                        pre_notafiscalsimplesRepositorio notaRepositorio = new pre_notafiscalsimplesRepositorio(false);
                                        // The sequence value is taken before the duplicate check,
                                        // so a duplicate still consumes one value; it also serves
                                        // as idnota for the insereErro calls made before the note
                                        // is saved.
                                        int proximo = (int)notaRepositorio.TransactionNextVal(t.ctx, "pre_notafiscalsimples_seq", "public");

                                        pre_notafiscalsimples pre_notaexiste = null;
                                        #endregion

                                        #region verificando se o arquivo existe na tabela pre_notafiscalsimples
                                        // A note is a duplicate when supplier, number, emission
                                        // timestamp and plate all match. On a match the break
                                        // leaves the switch without writing, and the file is still
                                        // recorded and moved afterwards.
                                        pre_notaexiste = notaRepositorio.TransactionGet(t.ctx,
                                            x => x.fornecedor == ediimportacao.cnpjcpfcodigo
                                            && x.numero == numerofatura
                                            && x.dtemissao == dtemissao
                                            && x.veiculo == veiculoarquivo).FirstOrDefault();

                                        if (pre_notaexiste != null)
                                        {
                                            insereRegistroLog("Nota número: "+numerofatura+" Fornecedor: "+ediimportacao.cnpjcpfcodigo+" Placa :"+veiculoarquivo+" Data de emissão"+dtemissao+" já importada", ediimportacao.sequencia);
                                            break;
                                        }
                                        #endregion

                                        #region inserindo registros na pre_notafiscalsimples
                                        pre_notafiscalsimples csNota = new pre_notafiscalsimples();
                                        pre_notafiscalsimples_itemRepositorio itemNotaRepositorio = new pre_notafiscalsimples_itemRepositorio(false);
                                        pre_notafiscalsimples_item itemNota = new pre_notafiscalsimples_item();
                                        tipoveiculo_centrocustoRepositorio tipoVeiculoCentroRepositorio = new tipoveiculo_centrocustoRepositorio(false);
                                        tipoveiculo_centrocusto tipoVeiculoCentro = null;
                                        produto prod = null;
                                        // Starts at 1 and is set to 3 when unit parameters,
                                        // document-type parameters, the vehicle or the default
                                        // product is missing. A missing empresa_parametro records
                                        // an error but leaves status as it is. The note is saved
                                        // in every one of these cases.
                                        int status = 1;

                                        #region Parametro Unidade
                                        // Unit parameters supply payment condition and sequence
                                        // differentiator; when missing, both stay at their
                                        // defaults on csNota and on the item copied from it.
                                        var parametro_unidade = new unidade_parametroRepositorio(false).TransactionFind(t.ctx, ediimportacao.grupo, ediimportacao.empresa, ediimportacao.filial, ediimportacao.unidade, 30);
                                        if (parametro_unidade == null)
                                        {
                                            insereErro("Parametros da unidade não definido para a GEFU: " + ediimportacao.grupo + "/" + ediimportacao.empresa + "/" + ediimportacao.filial + "/" + ediimportacao.unidade, proximo, 1, 99);
                                            status = 3;
                                        }
                                        else
                                        {
                                            csNota.condicaopagamento = parametro_unidade.condicaopagamento;
                                            csNota.diferenciadorsequencia = parametro_unidade.diferenciadornumeropadrao;
                                        }
                                        #endregion
                                        // This lookup supplies the payment form and all default
                                        // product fields of the item; when it is null those fields
                                        // stay unset and the product check below also fails.
                                        var cadastro_vinc = new cadastro_vinculo_parametrotipodocumentoRepositorio(false).TransactionFind(t.ctx, ediimportacao.grupo, ediimportacao.empresa, ediimportacao.cnpjcpfcodigo, 2, 30);
                                        if (cadastro_vinc == null)
                                        {
                                            insereErro("Parametros por tipo de documento não definidos para o CNPJ: " + ediimportacao.cnpjcpfcodigo, proximo, 1, 99);
                                            status = 3;
                                        }
                                        else
                                        {
                                            csNota.formapagamento = cadastro_vinc.formapagamento1;
                                            itemNota.produto = cadastro_vinc.produtopadraoimportacaopedagio;
                                            itemNota.grupoproduto = cadastro_vinc.grupoprodutopadraoimportacaopedagio;
                                            itemNota.subgrupoproduto = cadastro_vinc.subgrupoprodutopadraoimportacaopedagio;
                                            itemNota.basepara = cadastro_vinc.baseparaimportacaopedagio;
                                            itemNota.reduzido = cadastro_vinc.reduzidoimportacaopedagio;
                                        }

                                        // empresa_parametro drives both the cost-centre choice and
                                        // the driver search; when it is null the cost centre stays
                                        // null and buscaMotoristaManifesto returns an empty
                                        // string.
                                        var empresa_parametro = new empresa_parametroRepositorio(false).TransactionFind(t.ctx, ediimportacao.grupo, ediimportacao.empresa, 30);

                                        if (empresa_parametro == null)
                                            insereErro("Parametros da empresa não informados para o GE: " + ediimportacao.grupo + "/" + ediimportacao.empresa, proximo, 1, 99);

                                        // The vehicle is found by plate alone; when it is missing,
                                        // the due date, fleet and location fields of csNota are
                                        // never set and the driver search is skipped.
                                        var veiculo = new veiculoRepositorio(false).TransactionFind(t.ctx, veiculoarquivo);

                                        if (veiculo == null)
                                        {
                                            insereErro("Placa " + veiculoarquivo + " não cadastrada", proximo, 1, 99);
                                            status = 3;
                                        }
                                        else
                                        {
                                            #region buscando motorista do veiculo
                                            #region buscando centro de custo no tipo do veiculo na empresa locado
                                            // The cost centre for the vehicle type is looked up in
                                            // the vehicle's location; it is read only when
                                            // utilizarcentrocustoedictf is 3.
                                            tipoVeiculoCentro = tipoVeiculoCentroRepositorio.TransactionGet(t.ctx,
                                            x => x.tipoveiculo == veiculo.tipoveiculo && x.empresalocado == veiculo.empresalocado
                                            && x.filiallocado == veiculo.filiallocado && x.unidadelocado == veiculo.unidadelocado).FirstOrDefault();

                                            #endregion
                                            // buscar a placa do ultimo MDF-e em que o veiculo foi transportador no intervalo de tempo
                                            var motorista = buscaMotoristaManifesto(ediimportacao.grupo, ediimportacao.empresa, ediimportacao.filial, ediimportacao.unidade, veiculoarquivo, dtemissao, 30, empresa_parametro);

                                            // Holds the driver code from buscaMotoristaManifesto,
                                            // which is an empty string when no manifest or default
                                            // driver is found.
                                            csNota.motorista = motorista;


                                            // dtvencimento comes from the "01" record, so it is
                                            // written only when the vehicle exists.
                                            csNota.dtvencimento = dtvencimento;
                                            csNota.tipofrota = veiculo.tipofrota;
                                            csNota.empresalocado = veiculo.empresalocado;
                                            csNota.filiallocado = veiculo.filiallocado;
                                            csNota.unidadelocado = veiculo.unidadelocado;
                                            csNota.cnpjcpfcodigoveiculo = veiculo.proprietario;
                                            csNota.filialproprietaria = veiculo.filial;
                                            #endregion
                                        }

                                        #region buscando o centro de custo
                                        int? centrocusto = null;

                                        // Option 2 takes the vehicle's own cost centre, option 3
                                        // the type-and-location row, and any other value the
                                        // pedágio default from cadastro_vinc. For example, option
                                        // 3 with no matching tipoveiculo_centrocusto row leaves
                                        // the item's cost centre null.
                                        if (empresa_parametro != null)
                                        {
                                            if (empresa_parametro.utilizarcentrocustoedictf == 2)
                                            {
                                                centrocusto = veiculo == null ? (int?)null : veiculo.centrocusto;
                                            }
                                            else if (empresa_parametro.utilizarcentrocustoedictf == 3)
                                            {
                                                centrocusto = tipoVeiculoCentro == null ? (int?)null : tipoVeiculoCentro.centrocusto;
                                            }
                                            else
                                            {
                                                centrocusto = cadastro_vinc == null ? (int?)null : cadastro_vinc.centrocustoimportacaopedagio;
                                            }
                                        }
                                        #endregion

                                        #region buscando produto
                                        // The default product code is tested through
                                        // Convert.ToString, so both a null and an empty code count
                                        // as missing; a code with no matching product gives
                                        // tipocombustivel 0.
                                        if (cadastro_vinc != null && !String.IsNullOrEmpty(Convert.ToString(cadastro_vinc.produtopadraoimportacaopedagio)))
                                        {
                                            prod = new produtoRepositorio(false).TransactionFind(t.ctx,ediimportacao.grupo,ediimportacao.empresa, cadastro_vinc.produtopadraoimportacaopedagio);
                                            itemNota.tipocombustivel = prod == null ? 0 : prod.tipocombustivel;

                                        }
                                        else
                                        {
                                            insereErro("Produto padrão da importação de pedágio não informado", proximo, 1, 99);
                                            status = 3;
                                        }
                                        #endregion

                                        #region inserindo registro em pre_notafiscalsimples e pre_notafiscalsimples_item

                                        csNota.grupo = ediimportacao.grupo;
                                        csNota.empresa = ediimportacao.empresa;
                                        csNota.filial = ediimportacao.filial;
                                        csNota.unidade = ediimportacao.unidade;
                                        csNota.id = proximo;
                                        // Formatting DateTime.Now and parsing it back drops
                                        // fractional seconds; dtentrada below keeps only the date
                                        // at midnight.
                                        csNota.dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                        csNota.tipodocumento = 30;
                                        csNota.codigousuario = ediimportacao.usuarioimportacao;
                                        csNota.usuarioemissor = ediimportacao.usuarioimportacao;
                                        csNota.semaforo = 0;

                                        csNota.fornecedor = ediimportacao.cnpjcpfcodigo;
                                        csNota.veiculo = veiculoarquivo;
                                        csNota.numero = numerofatura;
                                        csNota.dtemissao = dtemissao;
                                        csNota.dtentrada = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
                                        csNota.valortotal = valortotal;
                                        // The whole total is payable: no discount is applied and
                                        // moedautilizada is fixed at 1.
                                        csNota.valorapagar = valortotal;
                                        csNota.moedautilizada = 1;
                                        csNota.valordesconto = 0;
                                        csNota.status = status;
                                        // The note is added and saved first; its item then refers
                                        // to it through idnota = csNota.id and copies its GEFU
                                        // keys and sequence differentiator.
                                        notaRepositorio.TransactionAdicionar(t.ctx, csNota);
                                        notaRepositorio.TransactionSaveAll(t.ctx);

                                        itemNota.grupo = csNota.grupo;
                                        itemNota.empresa = csNota.empresa;
                                        itemNota.filial = csNota.filial;
                                        itemNota.unidade = csNota.unidade;
                                        itemNota.diferenciadorsequencia = csNota.diferenciadorsequencia;
                                        // Each note gets exactly one item with sequence 1 and
                                        // quantity 1, so unit value and item total both equal the
                                        // file's total.
                                        itemNota.sequenciaitem = 1;
                                        itemNota.dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                        itemNota.idnota = csNota.id;
                                        itemNota.centrocusto = centrocusto;
                                        itemNota.complementodescricaoproduto = "";
                                        itemNota.quantidade = 1;
                                        itemNota.valorunitario = valortotal;
                                        itemNota.valortotal = valortotal;
                                        itemNota.valordesconto = 0;

                                        itemNotaRepositorio.TransactionAdicionar(t.ctx, itemNota);
                                        itemNotaRepositorio.TransactionSaveAll(t.ctx);
                                        #endregion
                                        #endregion
                                        break;
                                    #endregion
                                }
                            }
                            arquivo.Close();

                            // Runs for every file not flagged by a "01" record, including files
                            // whose "03" note was skipped as a duplicate or that had no "03"
                            // record.
                            if (!jaimportado)
                            {
                                #region inserindo ediprocessado

                                using (ediprocessadoRepositorio ediprocessadorepositorio = new ediprocessadoRepositorio(false))
                                {
                                    ediprocessado processado = new ediprocessado();

                                    processado.embarcadora = ediimportacao.cnpjcpfcodigo;
                                    // The interchange row stores the full "01" line as its key, so
                                    // the check in the "01" case finds this file on a later run.
                                    processado.dtintercambio = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    processado.identificacaointercambio = identificacaointercambio;
                                    processado.grupo = ediimportacao.grupo;
                                    processado.empresa = ediimportacao.empresa;
                                    processado.filial = ediimportacao.filial;
                                    processado.unidade = ediimportacao.unidade;
                                    processado.dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    processado.editipo = ediimportacao.codigoedi;
                                    processado.usuarioimportacao = ediimportacao.usuarioimportacao;

                                    ediprocessadorepositorio.TransactionAdicionar(t.ctx, processado);
                                    ediprocessadorepositorio.TransactionSaveAll(t.ctx);
                                }

                                #endregion

                                #region movendo arquivo

                                // The destination directory is created when missing; unlike the
                                // backup path it is not tested for null or empty.
                                if (!System.IO.Directory.Exists(ediimportacao.diretoriodestino))
                                {
                                    System.IO.Directory.CreateDirectory(ediimportacao.diretoriodestino);
                                }
                                var filenameDestino = Path.Combine(ediimportacao.diretoriodestino, fi.Name);
                                // On a name clash the file stays in the source directory; on the
                                // next run its "01" line is already in ediprocessado, so it is
                                // logged as already imported and left in place.
                                if (System.IO.File.Exists(filenameDestino))
                                {
                                    insereRegistroLog("Arquivo " + fi.Name + " processado mas não movido para a pasta de destino porque já existe um arquivo com o mesmo nome.", ediimportacao.sequencia);
                                }
                                else
                                {
                                    insereRegistroLog("Arquivo " + fi.Name + " processado e movido para a pasta de destino.", ediimportacao.sequencia);
                                    System.IO.File.Move(entrada, filenameDestino);
                                }

                                #endregion
                            }
                        }
                    }
                    #endregion
                    catch (Exception e)
                    {

                        // Message, inner exception and stack trace are each replaced by an empty
                        // string when null. They are written twice: to the Windows event log with
                        // ";\r\n" separators and to log with Environment.NewLine.
                        string Message = e.Message == null ? "" : e.Message.ToString();
                        string InnerException = e.InnerException == null ? "" : e.InnerException.ToString();
                        string StackTrace = e.StackTrace == null ? "" : e.StackTrace.ToString();
                        EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", Message, InnerException, StackTrace), System.Diagnostics.EventLogEntryType.Error);
                        string Formato = "Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}";
                        Message = string.Format(Formato, Message, InnerException, StackTrace);
                        log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ImportaNotaFiscalSimples", Message);
                    }

                }
            }
        }
        /// <summary>
        /// Appends a message to the log of one schedule, identified by its sequencia, inside a
        /// Transaction of its own separate from the caller's.
        /// </summary>
        public void insereRegistroLog(string pMensagem, int pSequenciaProgramacao)
        {
            // This separate Transaction lets the log row be saved on its own whatever later
            // happens in the caller's transaction.
            Transaction t = new Transaction(log.GravaLog);
            var ediprogramacao_logRepositorio = new ediprogramacao_logRepositorio(false);
            var registro = new ediprogramacao_log();
            registro.dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            // The next id is the largest id of this schedule plus one, or 1 when none exists.
            var id = ediprogramacao_logRepositorio.TransactionGet(t.ctx, x => x.sequenciaprogramacao == pSequenciaProgramacao)
            .Select(x => x.id).DefaultIfEmpty(0).Max();
            // For example, existing ids 1, 2 and 5 give a new id of 6; the first message of a
            // schedule gets 1.
            registro.id = id + 1;
            registro.mensagem = pMensagem;
            registro.sequenciaprogramacao = pSequenciaProgramacao;

            ediprogramacao_logRepositorio.TransactionAdicionar(t.ctx, registro);
            ediprogramacao_logRepositorio.TransactionSaveAll(t.ctx);
            t.Dispose();
        }

        /// <summary>
        /// Records one error row for a note: the id comes from the error sequence, idnota is the
        /// note id reserved by the caller, and tipo and tipoimportacao are stored as passed
        /// (ImportaNota always passes 1 and 99).
        /// </summary>
        public void insereErro(string mensagem, int idnota, int tipo, int tipoimportacao)
        {
            Transaction t = new Transaction(log.GravaLog);
            var erroRepositorio = new pre_notafiscalsimples_erroRepositorio(false);
            pre_notafiscalsimples_erro erro = new pre_notafiscalsimples_erro();

            erro.id = erroRepositorio.TransactionNextVal(t.ctx, "pre_notafiscalsimples_erro_seq", "public");
            erro.idnota = idnota;
            erro.mensagem = mensagem;
            erro.tipo = tipo;
            erro.tipoimportacao = tipoimportacao;
            erro.dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));


            erroRepositorio.TransactionAdicionar(t.ctx, erro);
            erroRepositorio.TransactionSaveAll(t.ctx);
            t.Dispose();
        }

        #region pesquisa última placa que o veiculo foi transportador em MDF-e
        /// <summary>
        /// Returns the driver code for a plate, or an empty string. With pParametroEmpresa null
        /// nothing is searched. When buscarmotorista is 2, the newest qualifying manifest is tried
        /// first; otherwise, or when no manifest matches, the default driver of the vehicle is
        /// used.
        /// </summary>
        public string buscaMotoristaManifesto(int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pVeiculo
             , DateTime pData, int pTipoDocumento, empresa_parametro pParametroEmpresa)
        {
            Transaction t = new Transaction(log.GravaLog);
            manifestoRepositorio mani = new manifestoRepositorio(false);
            veiculo_motoristaRepositorio veimotorepositorio = new veiculo_motoristaRepositorio(false);
            veiculo_motorista veiculomotorista = null;
            var motorista = "";
            manifesto m = null;

            if (pParametroEmpresa != null)
            {
                if (pParametroEmpresa.buscarmotorista == 2 && !String.IsNullOrEmpty(pVeiculo))
                {
                    // The plate may appear as the tractor or in any of three trailer fields. The
                    // manifest must be dated at or before pData, numbered below 1000000, not
                    // cancelled, and have semaforo 1; the newest one wins.
                    m = mani.TransactionGet(t.ctx,
                      x => x.grupo == pGrupo && x.empresa == pEmpresa && (new List<string> { x.veiculo, x.carreta1, x.carreta2, x.carreta3 }).Contains(pVeiculo) && x.dtemissao <= (pData) && x.numero < 1000000

                      && x.dtcancelamento == null && x.semaforo == 1).OrderByDescending(x => x.dtemissao).FirstOrDefault();

                    if (m != null) { motorista = m.motorista; }
                }
                // m is still null for any buscarmotorista other than 2, so every other value also
                // falls back to the vehicle's padrao == 1 driver.
                if (m == null || pParametroEmpresa.buscarmotorista == 1)
                {
                    veiculomotorista = veimotorepositorio.TransactionGet(t.ctx,
                    x => x.grupo == pGrupo && x.empresa == pEmpresa && x.veiculo == pVeiculo
                    && x.padrao == 1).FirstOrDefault();

                    if (veiculomotorista != null)
                    {
                        motorista = veiculomotorista.cnpjcpfcodigo;
                    }
                }

            }
            t.Dispose();
            // When neither search finds a row the initial empty string is returned, and
            // csNota.motorista is stored as empty.
            return motorista;
        }
        #endregion
    }
}
