/*
 * Turns pending pre-notes (pre_notafiscalsimples rows at status 1) into notafiscalsimples headers
 * and items, with one database Transaction per document. VerificarNotaPendente picks type 31 when
 * the supplier is the branch itself and 30 otherwise. It then runs database functions for the
 * lock, tractor, meter and totals, inserts the note and its items, marks the pre-note status 2 and
 * commits. A refused document is rolled back, and gravarLogRetorno or insereErro store its message
 * as an error row and set status 3 through their own Transaction. BuscaCavalo finds a vehicle's
 * tractor in C# by following attachments, manifests and rebocado links.
 */
using Repositorio.DAL.Contexto;
using Repositorio.DAL.Funcoes;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Entidades.Types.PelvivioNotaFiscalSimples;
using Repositorio.Services.Maintenance;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static Repositorio.Services.Maintenance.Enums;
using Repositorio.Util;

namespace Repositorio.Services.PelvivioProcessaDocumentoPendente
{
    /// <summary>
    /// Each instance keeps only its log writer and parameter object. Every processing method
    /// creates its own repositories and Transaction objects per call, so no database context is
    /// kept between calls or between documents.
    /// </summary>
    public class PelvivioProcessaDocumentoPendente
    {
        /// <summary>
        /// Windows event log name, shared by all instances. Every direct EventoWindows.GravarEvento
        /// call in this class uses it, and it is also handed to the log writer and to
        /// ParametroSistema.
        /// </summary>
        private static String EventoWindowsLog = "PelvivioNotaFiscalSimples";
        /// <summary>
        /// Event source name that goes with EventoWindowsLog in the same three places: the direct
        /// event writes, the log writer and ParametroSistema.
        /// </summary>
        private static String EventoWindowsFonte = "ProcessaNotaSimples";
        /// <summary>
        /// Built for each instance from the same event log name and source as the log writer,
        /// through the Maintenance class of the same name.
        /// </summary>
        public Repositorio.Services.Maintenance.PelvivioProcessaDocumentoPendente ParametroSistema = new Repositorio.Services.Maintenance.PelvivioProcessaDocumentoPendente(EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// All service log entries are tagged with the PelvivioNotaFiscalSimples service code.
        /// </summary>
        LogIncluir log = new LogIncluir(Repositorio.Services.Maintenance.Enums.enuCodigoServico.PelvivioNotaFiscalSimples, EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// Does nothing itself. The field initializers above build the parameter object and the log
        /// writer each time an instance is created.
        /// </summary>
        public PelvivioProcessaDocumentoPendente()
        {
        }

        /// <summary>
        /// Quotes a value as a SQL text literal for the hand-built function arguments below,
        /// doubling each embedded single quote: D'AGUA becomes 'D''AGUA'. A null value converts to
        /// empty text through Convert.ToString(object), so it gives '' rather than NULL.
        /// </summary>
        private static string TextoSql(object valor)
        {
            return "'" + Convert.ToString(valor).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Handles every pre-note at status 1, oldest first, each in its own Transaction. A
        /// document either commits with its pre-note at status 2 or is rolled back. A refusal that
        /// passes through gravarLogRetorno or insereErro moves the pre-note to status 3, while the
        /// other exits leave it at 1 for a later call.
        /// </summary>
        public void VerificarNotaPendente()
        {
            // Receives the formatted error text built in the catch blocks below, the same text
            // that goes to the service log.
            string retornoEmail = "";
            try
            {
                // Records whether the item loop completed an item. It stays false for a document
                // that is refused before the loop or that has no items.
                bool exec = false;
                // Reads only status 1 rows, ordered by dtinc. Each document commits before the
                // next starts, so when two pre-notes share a sequence key the older one gets the
                // lower sequencia.
                foreach (pre_notafiscalsimples prenota in new pre_notafiscalsimplesRepositorio(log.GravaLog).Get(x => x.status == 1).OrderBy(x => x.dtinc))
                {
                    // Reset for every document so that a value left true by the previous one
                    // cannot let this one commit.
                    exec = false;
                    // Deletes the first error row stored for this pre-note before it is tried
                    // again. The deletion goes through a repository of its own, outside the
                    // document transaction opened below.
                    excluiErro(prenota.id);
                    // Runs before the document transaction exists. If Find gives null, the
                    // comparison on the next step throws outside the per-document try, the outer
                    // catch handles it, and the remaining documents are not processed in this
                    // call.
                    var filial = new filialRepositorio(log.GravaLog).Find(prenota.grupo, prenota.empresa, prenota.filial);
                    // The default type is 30. It becomes 31 only when the pre-note's fornecedor
                    // equals the branch cnpj, so a supplier whose code matches the branch's own
                    // cnpj gives 31. The two types take separate branches for building the note,
                    // its items and the follow-up functions.
                    int tipodocumento = 30;
                    if (prenota.fornecedor == filial.cnpj)
                        tipodocumento = 31;
                    // All repository and function calls below receive trans.ctx, so they share
                    // this document's unit of work. The finally block disposes it on every way out
                    // of the loop body, including each continue.
                    var trans = new Transaction(log.GravaLog);
                    try
                    {
                        try
                        {
                            // Must run before any TransactionFind or TransactionExecuteProc call,
                            // because all of them use trans.ctx.
                            trans.Begin();
                            // Vehicle record for the pre-note's veiculo. Its fleet type,
                            // consumption averages, leased-to codes, plate and vehicle type feed
                            // the note and several function calls.
                            var veiculo = new veiculoRepositorio(false).TransactionFind(trans.ctx, prenota.veiculo);
                            // Company parameters for this document type. Type 31 reads
                            // tipoabastecimentofrotaterceiro; type 30 reads
                            // vincularnotafiscalentrada and reduzido1.
                            var empresaparam = new empresa_parametroRepositorio(false).TransactionFind(trans.ctx, prenota.grupo, prenota.empresa, tipodocumento);
                            // Unit parameters for this document type. diferenciadornumeropadrao is
                            // the diferenciador passed to every key-based function call, and
                            // condicaopagamento fills the type 31 note.
                            var unidadeparam = new unidade_parametroRepositorio(false).TransactionFind(trans.ctx, prenota.grupo, prenota.empresa, prenota.filial, prenota.unidade, tipodocumento);
                            // Looked up with the fixed values 2 and 30 whatever tipodocumento is.
                            // Only type 30 code reads it: EDI toll settings, formapagamento1 and
                            // the item flag compoesomentecustoacertoviagemimportacaopedagio.
                            var cadastrovinculotipoparam = new cadastro_vinculo_parametrotipodocumentoRepositorio(false).TransactionFind(trans.ctx, prenota.grupo, prenota.empresa, prenota.fornecedor, 2, 30);
                            // Supplier link parameters. This lookup may come back null, and the
                            // two places that read tipotitulopadrao test for that first.
                            var cadastrovinculoparam = new cadastro_vinculo_parametroRepositorio(false).TransactionFind(trans.ctx, prenota.grupo, prenota.empresa, prenota.fornecedor, 2);

                            // The next number is the highest plus one: existing 41 and 57 give
                            // 58, and the first note of a new
                            // grupo/empresa/filial/unidade/diferenciadorsequencia key gets 1.
                            int numeroSequencia = (new notafiscalsimplesRepositorio(false).TransactionGet(trans.ctx, x => x.grupo == prenota.grupo && x.empresa == prenota.empresa && x.filial == prenota.filial && x.unidade == prenota.unidade && x.diferenciadorsequencia == prenota.diferenciadorsequencia).Max(x => (int?)x.sequencia) ?? 0) + 1;

                            // Emission date as yyyy-MM-dd text with no time part. Every function
                            // call below wraps it in single quotes to pass it as a date literal.
                            string dtemissao = prenota.dtemissao.ToString("yyyy-MM-dd");
                            // Amount to pay as text with a dot as decimal point, whatever the
                            // machine culture: 1234,56 becomes 1234.56. It is passed unquoted as a
                            // numeric literal to the internal calculation and to the payable call.
                            string valortotaling = prenota.valorapagar.ToString().Replace(",", ".");
                            // These hold database function results and stay null on paths that do
                            // not run. marcador and diferenca are set only for type 31,
                            // calculaInterno only for 31 and calculaExterno only for 30.
                            fnc_busca_cavalo cavalo = null;
                            fnc_busca_marcador_veiculo marcador = null;
                            fnc_marcador_calculadiferenca diferenca = null;
                            fnc_calcula_notaFiscalsimplesinterna calculaInterno = null;
                            fnc_calcula_notafiscalsimplesexterna calculaExterno = null;
                            // A pre-note without a driver is refused before any database function
                            // runs. The sequence number computed above is not used in that case.
                            if (string.IsNullOrEmpty(prenota.motorista))
                            {
                                // Stores the message as an error row and sets the pre-note to
                                // status 3 through insereErro, which uses its own Transaction
                                // object rather than this document's.
                                gravarLogRetorno("Motorista não definido", Convert.ToInt32(prenota.id));
                                // Skips to the next document; the finally block disposes the
                                // transaction.
                                continue;
                            }
                            try
                            {
                                // Accounting lock check for the document type, unit and emission
                                // date. The literal 4 and codigousuario sit in fixed positions and
                                // the other arguments are NULL. Numbers go unquoted and the date
                                // quoted, because the arguments are assembled as SQL literal text.
                                fnc_verifica_bloqueio_contabilidade verificaBloqueio = new fnc_verifica_bloqueio_contabilidadeFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_verifica_bloqueio_contabilidade", $"{tipodocumento}",
                                                                                                                                       $"{prenota.grupo}",
                                                                                                                                       $"{prenota.empresa}",
                                                                                                                                       $"{prenota.filial}",
                                                                                                                                       $"{prenota.unidade}",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       $"'{dtemissao.ToString()}'",
                                                                                                                                       $"{4}",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       $"{prenota.codigousuario}",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                                       "NULL",
                                                                                                                               "NULL",
                                                                                                                               "NULL",
                                                                                                                               "NULL").FirstOrDefault();
                                // Unless the lock check returns "S" (the user may change documents
                                // despite the accounting lock), the document is rolled back and
                                // its message is recorded as an error.
                                if (verificaBloqueio.UsuarioPossuiAcessoEspecialDocumentoParaAlterarIgnorandoBloqueioContabilidade != "S")
                                {
                                    trans.Rollback();
                                    // mensagem holds the refusal text from the lock function.
                                    // gravarLogRetorno strips the prefix before storing it, while
                                    // the service log keeps it whole.
                                    gravarLogRetorno(verificaBloqueio.mensagem.ToString(), Convert.ToInt32(prenota.id));
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Covers both a database error and the case where the function
                                // returns no row, because reading a member of the null result
                                // above throws inside this try.
                                trans.Rollback();
                                // Uses the innermost exception's message because it carries the
                                // database function's error text; an exception with no inner
                                // exception gives its own message.
                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                continue;
                            }
                            try
                            {

                                // Asks the database for the tractor linked to the vehicle at the
                                // emission date. If no row comes back, reading cavalo.placa later
                                // throws; the general catch then rolls back without writing an
                                // error row.
                                cavalo = new fnc_busca_cavaloFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_busca_cavalo", TextoSql(prenota.veiculo),
                                                              $"{prenota.grupo}",
                                                              $"{prenota.empresa}", $"'{dtemissao.ToString()}'").FirstOrDefault();
                            }
                            catch (Exception ex)
                            {
                                // Rolls back before recording, so the error row written through
                                // insereErro is the only trace this attempt leaves in the
                                // database.
                                trans.Rollback();
                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                continue;
                            }


                            // Together with the nested test, this selects type 31 only, since
                            // tipodocumento can only be 30 or 31 here.
                            if (tipodocumento != 30)
                            {
                                if (tipodocumento == 31)
                                {
                                    try
                                    {
                                        // Gets the vehicle meter row for type 31. The call passes
                                        // the unit's default diferenciador, the sequence just
                                        // computed, the pre-note's marcador and the pre-note's own
                                        // tipodocumento field, and the last two parameters are
                                        // sent as typed NULLs. Its marcadorveiculo becomes the
                                        // note's marcadoranterior.
                                        marcador = new fnc_busca_marcador_veiculoFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_busca_marcador_veiculo",
                                                                                       $"{prenota.grupo}",
                                                       $"{prenota.empresa}", $"{prenota.filial}", $"{prenota.unidade}", $"{unidadeparam.diferenciadornumeropadrao}", numeroSequencia.ToString(),
                                                              TextoSql(prenota.veiculo), $"{prenota.marcador}", $"{prenota.tipodocumento}", $"'{dtemissao.ToString()}'", $"NULL::INTEGER", $"NULL::VARCHAR").FirstOrDefault();

                                    }
                                    catch (Exception ex)
                                    {
                                        trans.Rollback();
                                        gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                        continue;
                                    }
                                    try
                                    {
                                        // Reads marcador.marcadorveiculo, so a missing row from
                                        // the previous call throws here and is handled by the
                                        // catch below. The result's diferencamarcador fills both
                                        // meter difference fields of the note.
                                        diferenca = new fnc_marcador_calculadiferencaFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_marcador_calculadiferenca", "1", "NULL", "NULL", "NULL", $"{prenota.marcador}", "NULL", $"{marcador.marcadorveiculo}", TextoSql(prenota.veiculo)).FirstOrDefault();
                                    }
                                    catch (Exception ex)
                                    {
                                        trans.Rollback();
                                        gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                        continue;
                                    }
                                }
                            }
                            // The empty instance only serves to call the transform for the
                            // matching type, whose result replaces it.
                            notafiscalsimples nota = new notafiscalsimples();
                            if (tipodocumento == 31)
                            {
                                // Several fields are assigned twice below, and the later value is
                                // the one saved. gravarParcela ends at 2,
                                // marcadoranteriorrefrigeracao and diferencamarcadorrefrigeracao
                                // end at 0, and mediaconsumofabricarefrigeracao ends as the
                                // vehicle's refrigeration average.
                                nota = nota.TransformaPreEmNotaFiscalSimplesAbastecInt(prenota);
                                nota.sequencia = numeroSequencia;
                                // The sequence was counted under the pre-note's
                                // diferenciadorsequencia, but the note is stored under the unit's
                                // default. The function calls and the header reload below use the
                                // unit's value.
                                nota.diferenciadorsequencia = unidadeparam.diferenciadornumeropadrao;
                                nota.semaforo = 0;
                                nota.custoveiculo = 1;
                                nota.diferencamarcador = diferenca.diferencamarcador;
                                // An empty or null plate from the tractor lookup is stored as
                                // null.
                                nota.cavalo = !string.IsNullOrEmpty(cavalo.placa) ? cavalo.placa : null;
                                nota.mediaconsumofabrica = veiculo.mediaconsumofabrica;
                                nota.tipoinclusao = 3;
                                nota.tipodocumento = tipodocumento;
                                nota.marcadoranteriorrefrigeracao = marcador.marcadorveiculo;
                                nota.diferencamarcadorrefrigeracao = diferenca.diferencamarcador;
                                nota.mediaconsumofabricarefrigeracao = veiculo.mediaconsumofabrica;
                                nota.alterarparcelasmanualmente = 2;
                                nota.pedagioimportadoedi = 2;
                                nota.gerarparcela = 1;
                                nota.vincularnotafiscalentrada = 2;
                                nota.tipofrota = veiculo.tipofrota;
                                // A vehicle with tipofrota 1 gives tiponotafiscal 1. Any other
                                // value, including null (a null never equals 1), takes the
                                // company's tipoabastecimentofrotaterceiro.
                                nota.tiponotafiscal = veiculo.tipofrota == 1 && veiculo.tipofrota.HasValue ? 1 : empresaparam.tipoabastecimentofrotaterceiro;
                                nota.cnpjcpfcodigoveiculo = veiculo.proprietario;
                                nota.empresalocado = veiculo.empresalocado;
                                nota.filiallocado = veiculo.filiallocado;
                                nota.unidadelocado = veiculo.unidadelocado;
                                nota.atividadeveiculo = veiculo.atividadeveiculo;
                                nota.mediaconsumofabrica = veiculo.mediaconsumofabrica;
                                nota.mediaconsumofabricarefrigeracao = veiculo.mediaconsumofabricarefrigeracao;
                                // Net amount, for example valortotal 500.00 and valordesconto
                                // 20.00 give 480.00.
                                nota.valorapagar = prenota.valortotal - prenota.valordesconto;
                                nota.marcadoranterior = marcador.marcadorveiculo;
                                nota.diferencamarcador = diferenca.diferencamarcador;
                                nota.gerarparcela = 2;
                                nota.alterarcontabilizacaomanualmente = 2;
                                nota.condicaopagamento = unidadeparam.condicaopagamento;
                                nota.formapagamento = 1;
                                nota.marcadoranteriorrefrigeracao = 0;
                                nota.diferencamarcadorrefrigeracao = 0;
                            }
                            else if (tipodocumento == 30)
                            {
                                // Toll path: the transform fills the note from the pre-note, and
                                // the assignments below fix the remaining fields.
                                nota = nota.TransformaPreEmNotaFiscalSimplesPedagio(prenota);
                                nota.sequencia = numeroSequencia;
                                // Current local time with fractional seconds dropped by the round
                                // trip through text: 14:03:27.845 is stored as 14:03:27.
                                nota.dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                nota.tipoinclusao = 3;
                                nota.mediaconsumofabrica = veiculo.mediaconsumofabrica;
                                nota.custoveiculo = 1;
                                nota.alterarparcelasmanualmente = 2;
                                nota.alterarcontabilizacaomanualmente = 2;
                                // Copied as returned, so an empty plate stays empty here, unlike
                                // the type 31 path.
                                nota.cavalo = cavalo.placa;
                                // With gerarcontaapagaredipedagio 2 the note gets
                                // pedagioimportadoedi 3 and gerarparcela 2. Any other value,
                                // including 1, gives 1 for both.
                                nota.pedagioimportadoedi = cadastrovinculotipoparam.gerarcontaapagaredipedagio == 2 ? 3 : 1;
                                nota.gerarparcela = cadastrovinculotipoparam.gerarcontaapagaredipedagio == 2 ? 2 : 1;
                                // A company value of 1 gives 2 on the note, and anything else
                                // gives 1. The payable call further down runs only when the
                                // company value is 1.
                                nota.vincularnotafiscalentrada = empresaparam.vincularnotafiscalentrada == 1 ? 2 : 1;
                                // With marcador at 0, the external calculation receives 0 for both
                                // of its marcador arguments through nota.marcador ?? 0.
                                nota.marcador = 0;
                                nota.valordesconto = 0;
                                // Null when the supplier has no link parameters, otherwise the
                                // link's default title type.
                                nota.tipotitulo = cadastrovinculoparam == null ? null : cadastrovinculoparam.tipotitulopadrao;
                                nota.atividadeveiculo = veiculo.atividadeveiculo;
                                nota.formapagamento1 = cadastrovinculotipoparam.formapagamento1;
                                nota.valorentrada = 0;
                                nota.diascarencia = 0;
                                nota.numeroparcelas = 0;
                                nota.diasentreparcelas = 0;
                            }
                            // The header is inserted and saved before any item, so the item rows,
                            // the database calculations and the header reload after each item all
                            // find it inside the same transaction.
                            using (var repNota = new notafiscalsimplesRepositorio(false))
                            {
                                try
                                {
                                    // The key is grupo, empresa, filial, unidade,
                                    // diferenciadorsequencia and sequencia. If another note
                                    // already holds the computed number, the save fails and the
                                    // catch records it.
                                    repNota.TransactionAdicionar(trans.ctx, nota);
                                    repNota.TransactionSaveAll(trans.ctx);
                                }
                                catch (Exception ex)
                                {
                                    trans.Rollback();
                                    // The database message of a save error sits on the innermost
                                    // exception.
                                    gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                    continue;
                                }
                            }
                            // Anything inside the item loop that has no catch of its own lands in
                            // the catch after the loop. That includes a failed transform or a
                            // missing calculation row.
                            try
                            {
                                using (var repPreItens = new pre_notafiscalsimples_itemRepositorio(false))
                                {
                                    // ToList reads all items before any insert. An empty list
                                    // leaves exec false, so the document is rolled back below.
                                    foreach (pre_notafiscalsimples_item item in repPreItens.TransactionGet(trans.ctx, x => x.idnota == prenota.id).ToList())
                                    {
                                        notafiscalsimples_item notaItem = new notafiscalsimples_item();
                                        if (tipodocumento == 31)
                                        {
                                            notaItem = notaItem.TransformaPreItemEmNotaFiscalSimplesItemAbastecInterno(item);
                                            // Looks for an enabled pairing of the item's reduzido
                                            // and centrocusto for its grupo and empresa. Without
                                            // one the document is refused.
                                            var plano = new planoconta_habilitado_centrocustoRepositorio(false).TransactionGet(trans.ctx, x => x.grupo == notaItem.grupo && x.empresa == notaItem.empresa && x.reduzido == notaItem.reduzido && x.centrocusto == notaItem.centrocusto);
                                            if (plano.Count() == 0)
                                            {
                                                gravarLogRetorno("Centro de Custo " + notaItem.centrocusto + " não habilitado para o Reduzido " + notaItem.reduzido, Convert.ToInt32(prenota.id));
                                                // The whole document is refused: the error row,
                                                // written in a separate transaction, sets the header
                                                // to status 3, and the note is rolled back below.
                                                exec = false;
                                                break;
                                            }
                                            // The item takes the header's sequence number but its
                                            // own diferenciadorsequencia from the pre-item.
                                            notaItem.sequencia = nota.sequencia;
                                            notaItem.diferenciadorsequencia = item.diferenciadorsequencia;
                                            notaItem.tipo = 1;
                                            notaItem.compoesomentecustoacertoviagem = 2;
                                            notaItem.complementodescricaoproduto = "";
                                            notaItem.valordesconto = 0;
                                            notaItem.valordescontomoedautilizada = 0;
                                            notaItem.combustivelrefrigeracaopara = 1;
                                            // Cost total from unit price times quantity, for
                                            // example 5.50 × 100 gives 550.00.
                                            notaItem.valortotalcustomedio = notaItem.valorunitario * notaItem.quantidade;
                                        }
                                        if (tipodocumento == 30)
                                        {
                                            notaItem = notaItem.TransformaPreItemEmNotaFiscalSimplesItemPedagio(item);
                                            // Refuses the document when the item's cost centre
                                            // converts to empty text.
                                            if (string.IsNullOrEmpty(item.centrocusto.ToString()))
                                            {
                                                gravarLogRetorno("Centro de Custo não definido", Convert.ToInt32(prenota.id));
                                                // Refuses the document, as with the cost-centre
                                                // check for type 31.
                                                exec = false;
                                                break;
                                            }
                                            notaItem.sequencia = nota.sequencia;
                                            notaItem.valordescontomoedautilizada = 0;
                                            // Taken from the supplier link parameters read only on
                                            // type 30 paths.
                                            notaItem.compoesomentecustoacertoviagem = cadastrovinculotipoparam.compoesomentecustoacertoviagemimportacaopedagio;
                                            // The values in the currency used copy the pre-item's
                                            // unit and total values unchanged.
                                            notaItem.valorunitariomoedautilizada = item.valorunitario;
                                            notaItem.valortotalmoedautilizada = item.valortotal;
                                            notaItem.tipo = 1;
                                            notaItem.ratearcentrocusto = 2;
                                        }
                                        // Each item is saved before its database functions run, so
                                        // they work on data that includes it within this
                                        // transaction.
                                        using (var repItem = new notafiscalsimples_itemRepositorio(false))
                                        {
                                            repItem.TransactionAdicionar(trans.ctx, notaItem);
                                            repItem.TransactionSaveAll(trans.ctx);
                                        }
                                        // For fueling, each item checks the pump reading, updates
                                        // tyre movements and recalculates the internal note in
                                        // this order. A failure refuses the document.
                                        if (tipodocumento == 31)
                                        {
                                            try
                                            {

                                                // Passes the item's pump and the pre-note's total
                                                // fuel quantity with a dot as decimal point. The
                                                // returned row is not read; only an exception from
                                                // the function refuses the document.
                                                var verificaBomMarcacao = new fnc_verificamarcacaobombaFuncao(false).TransactionExecuteProc(trans.ctx,
                                                                                                                                            "fnc_verificamarcacaobomba",
                                                                                                                                            $"{prenota.grupo}",
                                                                                                                                            $"{prenota.empresa}",
                                                                                                                                            $"{prenota.filial}",
                                                                                                                                            $"{prenota.unidade}",
                                                                                                                                            $"{notaItem.bombacombustivel}",
                                                                                                                                            $"{prenota.quantidadetotalcombustivel}".Replace(",", "."),
                                                                                                                                            "0").FirstOrDefault();

                                            }
                                            catch (Exception ex)
                                            {
                                                // Leaves the item loop; the note is rolled back
                                                // below.
                                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                                exec = false;
                                                break;
                                            }
                                            try
                                            {
                                                // Leased-to company, branch or unit codes that are
                                                // unset go as 0. The item's sequenciaitem and its
                                                // pump reading, converted by Convert.ToInt64, go
                                                // with the note key; the returned row is not read.
                                                var atualizaPneu = new fnc_pneu_atualizamovimentoFuncao(false).TransactionExecuteProc(trans.ctx,
                                                                                                          "fnc_pneu_atualizamovimento",
                                                                                                          $"{prenota.grupo}",
                                                                                                          $"{prenota.empresa}",
                                                                                                          $"{prenota.filial}",
                                                                                                          TextoSql(prenota.veiculo),
                                                                                                          "31",
                                                                                                          $"{(!string.IsNullOrEmpty(Convert.ToString(veiculo.empresalocado)) ? veiculo.empresalocado.ToString() : "0")}",
                                                                                                          $"{(!string.IsNullOrEmpty(Convert.ToString(veiculo.filiallocado)) ? veiculo.filiallocado.ToString() : "0")}",
                                                                                                          $"{(!string.IsNullOrEmpty(Convert.ToString(veiculo.unidadelocado)) ? veiculo.unidadelocado.ToString() : "0")}",
                                                                                                          $"{unidadeparam.diferenciadornumeropadrao}",
                                                                                                          "NULL",
                                                                                                          $"{numeroSequencia}",
                                                                                                          "NULL",
                                                                                                          $"'{dtemissao.ToString()}'",
                                                                                                          $"{notaItem.sequenciaitem}",
                                                                                                          $"{Convert.ToInt64(notaItem.marcadorbombacombustivel).ToString()}",
                                                                                                          TextoSql(veiculo.tipoveiculo)).FirstOrDefault();

                                            }
                                            catch (Exception ex)
                                            {
                                                // Same as above.
                                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                                exec = false;
                                                break;
                                            }
                                            try
                                            {
                                                // Passes valortotaling twice around a 0, and the
                                                // pre-note's marcador twice. Its row supplies the
                                                // figures copied to the header after each item.
                                                calculaInterno = new fnc_calcula_notaFiscalsimplesinternaFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_calcula_notafiscalsimplesinterna",
                                                                                                                                                     $"{prenota.grupo}",
                                                                                                                                                     $"{prenota.empresa}",
                                                                                                                                                     $"{prenota.filial}",
                                                                                                                                                     $"{prenota.unidade}",
                                                                                                                                                     $"{unidadeparam.diferenciadornumeropadrao}",
                                                                                                                                                     numeroSequencia.ToString(),
                                                                                                                                                     $"{valortotaling.ToString()}",
                                                                                                                                                     "0",
                                                                                                                                                     $"{valortotaling.ToString()}",
                                                                                                                                                     $"{prenota.marcador}",
                                                                                                                                                     $"{prenota.marcador}",
                                                                                                                                                     $"{veiculo.mediaconsumofabrica}".Replace(",", "."),
                                                                                                                                                     TextoSql(prenota.veiculo),
                                                                                                                                                     $"'{dtemissao.ToString()}'").FirstOrDefault();

                                            }
                                            catch (Exception ex)
                                            {
                                                // Rolls back here; the break then leads to the exec
                                                // check, which rolls back again before moving on.
                                                trans.Rollback();
                                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                                exec = false;
                                                break;
                                            }
                                        }
                                        if (tipodocumento == 30)
                                        {
                                            try
                                            {
                                                // Uses the pre-note's valortotal, not valorapagar,
                                                // with a dot as decimal point. The literals 2 and 0
                                                // close the argument list.
                                                calculaExterno = new fnc_calcula_notaFiscalsimplesexternaFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_calcula_notafiscalsimplesexterna",
                                                                                                                                                 $"{prenota.grupo}",
                                                                                                                                                 $"{prenota.empresa}",
                                                                                                                                                 $"{prenota.filial}",
                                                                                                                                                 $"{prenota.unidade}",
                                                                                                                                                 $"{unidadeparam.diferenciadornumeropadrao}",
                                                                                                                                                 numeroSequencia.ToString(),
                                                                                                                                                 $"{prenota.valortotal.ToString().Replace(",", ".")}",
                                                                                                                                                 "0",
                                                                                                                                                 $"{prenota.valortotal.ToString().Replace(",", ".")}",
                                                                                                                                                 $"{nota.marcador ?? 0}",
                                                                                                                                                 $"{nota.marcador ?? 0}",
                                                                                                                                                 $"{veiculo.mediaconsumofabrica.ToString().Replace(",", ".")}",
                                                                                                                                                 TextoSql(prenota.veiculo),
                                                                                                                                                 $"'{dtemissao.ToString()}'",
                                                                                                                                                 "2",
                                                                                                                                                 "0").FirstOrDefault();

                                            }
                                            catch (Exception ex)
                                            {
                                                trans.Rollback();
                                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                                exec = false;
                                                break;
                                            }
                                        }
                                        // Reloads the header by its six-part key and copies the
                                        // figures of the calculation that ran. Because this
                                        // happens after every item, the header keeps the values of
                                        // the last calculation.
                                        using (var repNota = new notafiscalsimplesRepositorio(false))
                                        {
                                            var notaUpdate = repNota.TransactionFind(trans.ctx, nota.grupo, nota.empresa, nota.filial, nota.unidade, nota.diferenciadorsequencia, nota.sequencia);
                                            // For type 31 a null calculaInterno, and for type 30 a
                                            // null calculaExterno, throws here; the catch after
                                            // the loop then rolls back the document.
                                            notaUpdate.quantidadetotalcombustivel = tipodocumento == 31 ? calculaInterno.quantidadetotalcombustivel : calculaExterno.quantidadetotalcombustivel;
                                            notaUpdate.mediaconsumo = tipodocumento == 31 ? calculaInterno.mediaconsumo : calculaExterno.mediaconsumo;
                                            notaUpdate.mediaconsumorefrigeracao = tipodocumento == 31 ? calculaInterno.mediaconsumorefrigeracao : calculaExterno.mediaconsumorefrigeracao;
                                            // For type 31 this takes
                                            // calculaInterno.marcadorveiculo, replacing the 0 set
                                            // when the note was built.
                                            notaUpdate.marcadoranteriorrefrigeracao = tipodocumento == 31 ? calculaInterno.marcadorveiculo : calculaExterno.marcadoranteriorrefrigeracao;
                                            notaUpdate.diferencamarcadorrefrigeracao = tipodocumento == 31 ? calculaInterno.diferencamarcadorrefrigeracao : calculaExterno.diferencamarcadorrefrigeracao;
                                            repNota.TransactionAtualizar(trans.ctx, notaUpdate);
                                            repNota.TransactionSaveAll(trans.ctx);
                                        }
                                        // exec becomes true only when an item gets through insert,
                                        // calculation and header update. A refused item sets it
                                        // back to false, so a document is committed only if every
                                        // item completed.
                                        exec = true;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Rolls back and records the message of anything thrown in the
                                // item loop outside its own catches.
                                trans.Rollback();
                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                continue;
                            }

                            // No item completed, including a document with no items, or an item
                            // was refused. The work is rolled back and no error row is written
                            // here: a refused item wrote its own, and a document with no items
                            // keeps status 1 and is picked up again on the next run.
                            if (!exec)
                            {
                                trans.Rollback();
                                continue;
                            }
                            // Only for type 30 when the supplier link has
                            // gerarcontaapagaredipedagio 1 and the company has
                            // vincularnotafiscalentrada 1. A failure here has no catch of its own,
                            // so the general catch rolls back without an error row and the
                            // pre-note keeps status 1.
                            if (tipodocumento == 30 && cadastrovinculotipoparam.gerarcontaapagaredipedagio == 1 && empresaparam.vincularnotafiscalentrada == 1)
                            {
                                // Supplier code, document number and due date go as quoted
                                // literals and the amount as valortotaling. The title type is sent
                                // as the text null when there are no link parameters. The returned
                                // row is not read.
                                var contapagar = new fnc_contaapagarFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_contaapagar",
                                                                        $"{prenota.grupo}",
                                                                        $"{prenota.empresa}",
                                                                        $"{prenota.filial}",
                                                                        $"{prenota.unidade}",
                                                                        TextoSql(prenota.fornecedor),
                                                                        $"'{dtemissao.ToString()}'",
                                                                        $"{unidadeparam.diferenciadornumeropadrao}",
                                                                        "NULL",
                                                                        $"{numeroSequencia}",
                                                                        "30",
                                                                        $"{empresaparam.reduzido1}",
                                                                        "0",
                                                                        "0",
                                                                        "0",
                                                                        $"{prenota.condicaopagamento}",
                                                                        $"'{prenota.dtvencimento:yyyy-MM-dd}'",
                                                                        $"{valortotaling}",
                                                                        "0",
                                                                        "2",
                                                                        "NULL",
                                                                        "NULL",
                                                                        $"{prenota.codigousuario}",
                                                                        "NULL",
                                                                        "NULL",
                                                                        "NULL",
                                                                        TextoSql(prenota.numero),
                                                                        "2",
                                                                        $"{(cadastrovinculoparam == null ? "null" : cadastrovinculoparam.tipotitulopadrao.ToString())}",
                                                                        $"{cadastrovinculotipoparam.formapagamento1}").FirstOrDefault();
                            }

                            // Type 31 follow-ups run in this order after the items: the meter
                            // limit check first, then the odometer recalculation.
                            if (tipodocumento == 31)
                            {
                                try
                                {
                                    // Passes the vehicle plate, emission date and the note's
                                    // marcador. marcador.Value throws when marcador is null, and
                                    // the catch below records that as the refusal.
                                    var viagemKm = new fnc_bloqueiokm_maiorFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_bloqueiokm_maior",
                                                                                         $"{prenota.grupo}",
                                                                                         $"{prenota.empresa}",
                                                                                         $"{prenota.filial}",
                                                                                         $"{prenota.unidade}",
                                                                                         TextoSql(veiculo.placa),
                                                                                         $"'{dtemissao}'",
                                                                                         $"{nota.marcador.Value}",
                                                                                         "1",
                                                                                         "NULL",
                                                                                         $"{unidadeparam.diferenciadornumeropadrao}",
                                                                                         $"{ numeroSequencia}").FirstOrDefault();
                                    // A non-empty message refuses the document. insereErro is
                                    // called directly, so the text is stored without prefix
                                    // stripping and no service log entry is written.
                                    if (!string.IsNullOrEmpty(viagemKm.mensagem) && viagemKm.mensagem != "")
                                    {
                                        trans.Rollback();
                                        insereErro(viagemKm.mensagem, Convert.ToInt32(prenota.id), 1, 99);
                                        continue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    trans.Rollback();
                                    gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                    continue;
                                }
                                try
                                {
                                    // Recalculates odometer data for the note key; the first
                                    // argument is the literal 30 and the returned row is not read.
                                    var recalculaOdometro = new fnc_notafiscalsimples_recalcula_odometroFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_notafiscalsimples_recalcula_odometro",
                                                                                                                                "30",
                                                                                                                                $"{prenota.grupo}",
                                                                                                                                $"{prenota.empresa}",
                                                                                                                                "NULL",
                                                                                                                                $"'{dtemissao}'",
                                                                                                                                "NULL",
                                                                                                                                $"{prenota.filial}",
                                                                                                                                $"{prenota.unidade}",
                                                                                                                                $"{unidadeparam.diferenciadornumeropadrao}",
                                                                                                                                $"{ numeroSequencia}"
                                                                                                                                ).FirstOrDefault();

                                }
                                catch (Exception ex)
                                {
                                    trans.Rollback();
                                    gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                    continue;
                                }
                            }

                            try
                            {

                                // Runs for both types after the type-specific work, passing the
                                // note key, the literal 1, the user and 1 again. The returned row
                                // is not read.
                                var trocaSemaforo = new fnc_trocasemaforo_notafiscalsimplesFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_trocasemaforo_notafiscalsimples", $"{prenota.grupo}",
                                                                                                                        $"{prenota.empresa}",
                                                                                                                        $"{prenota.filial}",
                                                                                                                        $"{prenota.unidade}",
                                                                                                                        $"{unidadeparam.diferenciadornumeropadrao}",
                                                                                                                        $"{numeroSequencia}",
                                                                                                                        "1",
                                                                                                                        $"{prenota.codigousuario}",
                                                                                                                        "1").FirstOrDefault();
                            }
                            catch (Exception ex)
                            {
                                trans.Rollback();
                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                continue;
                            }
                            try
                            {
                                // Final note processing. Type 31 sends 'CREATION' and 0 in the
                                // eighth and tenth positions, and type 30 sends 'MODIF' and 1.
                                var processaNota = new fnc_notafiscalsimplesFuncao(false).TransactionExecuteProc(trans.ctx, "fnc_notafiscalsimples", $"{prenota.grupo}",
                                                                                                                        $"{prenota.empresa}",
                                                                                                                        $"{prenota.filial}",
                                                                                                                        $"{prenota.unidade}",
                                                                                                                        $"{unidadeparam.diferenciadornumeropadrao}",
                                                                                                                        $"{numeroSequencia}",
                                                                                                                        $"{prenota.codigousuario}",
                                                                                                                        tipodocumento == 31 ? "'CREATION'" : "'MODIF'",
                                                                                                                        "1",
                                                                                                                        tipodocumento == 31 ? "0" : "1",
                                                                                                                        tipodocumento.ToString(),
                                                                                                                        "'NOTAFISCALSIMPLES'",
                                                                                                                        "0").FirstOrDefault();
                            }
                            catch (Exception ex)
                            {
                                trans.Rollback();
                                gravarLogRetorno(ex.GetBaseException().Message, Convert.ToInt32(prenota.id));
                                continue;
                            }

                            // Marks the pre-note processed inside the document transaction. The
                            // status change and the note are therefore committed together, or
                            // rolled back together.
                            using (var preNota = new pre_notafiscalsimplesRepositorio(false))
                            {
                                var preNotaUpdate = preNota.TransactionFind(trans.ctx, prenota.id);
                                // Processing time to the second, truncated the same way as dtinc.
                                preNotaUpdate.dtprocessado = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                preNotaUpdate.status = 2;
                                preNota.TransactionAtualizar(trans.ctx, preNotaUpdate);
                                preNota.TransactionSaveAll(trans.ctx);
                            }
                            // Reached only after every step succeeded and exec is true.
                            trans.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Catches whatever the inner handlers let through, such as a failed
                            // payable call or a missing tractor row. It rolls back and reports,
                            // but writes no error row, so the pre-note stays at status 1.
                            trans.Rollback();
                            var Message = ex.Message == null ? "" : ex.Message.ToString();
                            // Uses the whole inner exception through ToString, so its type,
                            // message and stack trace go into the report.
                            var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                            var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                            // Error entry in the Windows event log under the class's shared log
                            // name and source.
                            EventoWindows.GravarEvento(PelvivioProcessaDocumentoPendente.EventoWindowsLog, PelvivioProcessaDocumentoPendente.EventoWindowsFonte,
                              $"Message: {Message};\r\n InnerException: {InnerException};\r\n StackTrace: {StackTrace}",
                  EventLogEntryType.Error);
                            retornoEmail = $"Message: {Message}," + Environment.NewLine + $" InnerException: {InnerException}," + Environment.NewLine + $" StackTrace: {StackTrace}";
                            // ToString() is not overridden in this class, so the label reads as
                            // the full type name followed by .VerificarNotaPendente.
                            log.GravarLog(enuTipoLog.Error, ToString() + ".VerificarNotaPendente", retornoEmail);

                        }
                    }
                    finally
                    {
                        // Runs after a commit, a rollback or any continue, so each document's
                        // Transaction is released before the next begins.
                        trans.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // Handles failures outside the per-document try, such as reading the pending list,
                // excluiErro or the branch lookup. Such a failure also ends the loop, leaving the
                // remaining pending documents for a later call.
                var Message = e.Message == null ? "" : e.Message.ToString();
                var InnerException = e.InnerException == null ? "" : e.InnerException.ToString();
                var StackTrace = e.StackTrace == null ? "" : e.StackTrace.ToString();
                EventoWindows.GravarEvento(PelvivioProcessaDocumentoPendente.EventoWindowsLog, PelvivioProcessaDocumentoPendente.EventoWindowsFonte, $"Message: {Message};\r\n InnerException: {InnerException};\r\n StackTrace: {StackTrace}", EventLogEntryType.Error);
                retornoEmail = $"Message: {Message}," + Environment.NewLine + $" InnerException: {InnerException}," + Environment.NewLine + $" StackTrace: {StackTrace}";
                log.GravarLog(enuTipoLog.Error, ToString() + ".VerificarNotaPendente", retornoEmail);

            }

        }

        /// <summary>
        /// Writes one error row for a pre-note and sets the pre-note's header to status 3 with
        /// dtprocessado, using a Transaction separate from the caller's. Only the header update is
        /// guarded. A failed insert, or a header that Find cannot return, throws to the caller;
        /// inside VerificarNotaPendente's handlers that reaches its general catch.
        /// </summary>
        public void insereErro(string mensagem, int idnota, int tipo, int tipoimportacao)
        {
            var trans = new Transaction(log.GravaLog);
            var notaerroRepositorio = new pre_notafiscalsimples_erroRepositorio(false);
            var notacabRepositorio = new pre_notafiscalsimplesRepositorio(false);
            var preErro = new pre_notafiscalsimples_erro();
            // Takes the next id from the sequence pre_notafiscalsimples_erro_seq in schema public
            // before the row is added.
            preErro.id = notaerroRepositorio.TransactionNextVal(trans.ctx, "pre_notafiscalsimples_erro_seq", "public");
            preErro.idnota = idnota;
            preErro.mensagem = mensagem;
            preErro.tipo = tipo;
            preErro.tipoimportacao = tipoimportacao;
            // Current time with fractional seconds dropped by the text round trip.
            preErro.dtinc = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            notaerroRepositorio.TransactionAdicionar(trans.ctx, preErro);
            notaerroRepositorio.TransactionSaveAll(trans.ctx);
            // The header is looked up only after the error row is saved, so an error row can exist
            // even if the status update below fails.
            var preNotaCab = notacabRepositorio.TransactionFind(trans.ctx, idnota);
            // Status 3 removes the pre-note from the status 1 query, so it is not picked up again
            // by later runs.
            preNotaCab.status = 3;
            preNotaCab.dtprocessado = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            try
            {

                notacabRepositorio.TransactionAtualizar(trans.ctx, preNotaCab);
                notacabRepositorio.TransactionSaveAll(trans.ctx);
            }
            catch (Exception ex)
            {
                var Message = ex.Message == null ? "" : ex.Message.ToString();
                var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                EventoWindows.GravarEvento(PelvivioProcessaDocumentoPendente.EventoWindowsLog, PelvivioProcessaDocumentoPendente.EventoWindowsFonte, $"Message: {Message};\r\n InnerException: {InnerException};\r\n StackTrace: {StackTrace}", EventLogEntryType.Error);
                var retornoEmail = $"Message: {Message}," + Environment.NewLine + $" InnerException: {InnerException}," + Environment.NewLine + $" StackTrace: {StackTrace}";
                // Uses the same .VerificarNotaPendente label as the processing method.
                log.GravarLog(enuTipoLog.Error, ToString() + ".VerificarNotaPendente", retornoEmail);
            }
            finally
            {
                trans.Dispose();
            }

        }
        /// <summary>
        /// Runs the database function fnc_prenotafiscalsimples_processa for the given note's
        /// six-part key in its own Transaction. The returned row is not read. Failures go to the
        /// Windows event log and the service log and are not rethrown.
        /// </summary>
        public void deletaNotaGerada(notafiscalsimples nota)
        {
            var trans = new Transaction(log.GravaLog);
            try
            {
                var fnc_prenotafiscalsimples_processa = new fnc_prenotafiscalsimples_processaFuncao(false);
                var retornoProcessa = fnc_prenotafiscalsimples_processa.TransactionExecuteProc(trans.ctx, "fnc_prenotafiscalsimples_processa", $"{nota.grupo}", $"{nota.empresa}", $"{nota.filial}", $"{nota.unidade}", $"{nota.diferenciadorsequencia}", $"{nota.sequencia}").FirstOrDefault();
            }
            catch (Exception ex)
            {
                var Message = ex.Message == null ? "" : ex.Message.ToString();
                var InnerException = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var StackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                EventoWindows.GravarEvento(PelvivioProcessaDocumentoPendente.EventoWindowsLog, PelvivioProcessaDocumentoPendente.EventoWindowsFonte, $"Message: {Message};\r\n InnerException: {InnerException};\r\n StackTrace: {StackTrace}", EventLogEntryType.Error);
                var retornoEmail = $"Message: {Message}," + Environment.NewLine + $" InnerException: {InnerException}," + Environment.NewLine + $" StackTrace: {StackTrace}";
                log.GravarLog(enuTipoLog.Error, ToString() + ".VerificarNotaPendente", retornoEmail);
            }
            finally
            {
                trans.Dispose();
            }

        }
        /// <summary>
        /// Removes every occurrence of the text ERROR: P0001: before storing the error row with
        /// tipo 1 and tipoimportacao 99. The full message then goes to the service log. Example:
        /// 'ERROR: P0001: Periodo bloqueado' is stored as ' Periodo bloqueado', leading space
        /// included.
        /// </summary>
        public void gravarLogRetorno(string mensagem, int id)
        {
            insereErro(mensagem.ToString().Replace("ERROR: P0001:", ""), Convert.ToInt32(id), 1, 99);
            log.GravarLog(enuTipoLog.Error, ToString() + ".VerificarNotaPendente", mensagem);

        }
        /// <summary>
        /// Deletes the first error row found for the pre-note, if any, saving at once through its
        /// own repository. Further rows for the same pre-note remain after one call.
        /// </summary>
        public void excluiErro(long id)
        {
            using (var rep = new pre_notafiscalsimples_erroRepositorio(log.GravaLog))
            {
                pre_notafiscalsimples_erro _prenotaerro = rep.Get(x => x.idnota == id).FirstOrDefault();

                if (_prenotaerro != null)
                {
                    rep.Excluir(_prenotaerro);
                    rep.SaveAll();
                }
            }
        }
        /// <summary>
        /// Returns the tractor for a vehicle code, or null when the vehicle is its own tractor or
        /// any lookup fails. Example: trailer C1 has tracao 2 and its latest manifest lists T1 with
        /// C1 as carreta1; T1 has tracao 1, so the result is T1. A tractor given as input resolves
        /// to itself and returns null.
        /// </summary>
        public string BuscaCavalo(string pVeiculo, int pGrupo, int pEmpresa, DateTime pData)
        {
            string retorno = "";
            var trans = new Transaction(log.GravaLog);
            var repVeiculoAnexo = new veiculo_anexoRepositorio(false);
            var repVeiculo = new veiculoRepositorio(false);
            var repTipoVeiculo = new tipoveiculoRepositorio(false);
            var repManifesto = new manifestoRepositorio(false);
            veiculo_anexo veiculoanexo = null;
            veiculo veiculo = null;
            tipoveiculo tipoveiculo = null;
            manifesto manifesto = null;
            try
            {
                // If the code is registered as an attachment, the search starts from the vehicle
                // it is attached to; otherwise it starts from the code itself.
                veiculoanexo = repVeiculoAnexo.TransactionGet(trans.ctx, x => x.anexo == pVeiculo).FirstOrDefault();
                if (veiculoanexo != null)
                {
                    retorno = veiculoanexo.veiculo;
                }
                else
                {
                    retorno = pVeiculo;
                }
                // Loads the input vehicle and its type, not the starting point chosen above. A
                // missing record throws, and the catch turns that into null.
                veiculo = repVeiculo.TransactionFind(trans.ctx, pVeiculo);
                tipoveiculo = repTipoVeiculo.TransactionFind(trans.ctx, veiculo.tipoveiculo);
                // Convert.ToString of a DateTime never gives empty text, so whether this branch
                // runs depends on tracao alone.
                if (!string.IsNullOrEmpty(Convert.ToString(pData)) && tipoveiculo.tracao != 1)
                {
                    if (tipoveiculo.padrao != 11)
                    {
                        // Latest manifest of the grupo and empresa, dated on or before pData, that
                        // lists the vehicle as main vehicle or any of three trailers. It also
                        // requires a number below 1000000, no cancellation date and semaforo 1.
                        manifesto = repManifesto.TransactionGet(trans.ctx,
                                                                f => (f.grupo == pGrupo
                                                                && f.empresa == pEmpresa
                                                                && new List<string> { f.veiculo, f.carreta1, f.carreta2, f.carreta3 }.Contains(pVeiculo)
                                                                && f.dtemissao <= pData
                                                                && f.numero < 1000000
                                                                && f.dtcancelamento == null
                                                                && f.semaforo == 1)).OrderByDescending(x => x.dtemissao).FirstOrDefault();
                        // With no matching manifest this throws and the method returns null.
                        // Otherwise the manifest's main vehicle replaces the starting point.
                        retorno = manifesto.veiculo;
                    }
                }
                if (!string.IsNullOrEmpty(retorno))
                {
                    // Follows rebocado links until it reaches a vehicle whose type has tracao 1 or
                    // one with no rebocado. Example: C1 rebocado by C2, and C2 rebocado by T1 with
                    // tracao 1, ends at T1.
                    while (true)
                    {
                        veiculo = repVeiculo.TransactionFind(trans.ctx, retorno);
                        tipoveiculo = repTipoVeiculo.TransactionFind(trans.ctx, veiculo.tipoveiculo);
                        if (tipoveiculo.tracao == 1 || string.IsNullOrEmpty(veiculo.rebocado))
                            break;
                        else
                            retorno = veiculo.rebocado;
                    }
                }
                // A vehicle that resolves to itself gives null.
                if (pVeiculo == retorno)
                    retorno = null;
                // Loads the input vehicle and its type again; a failure here still returns null
                // through the catch.
                veiculo = repVeiculo.TransactionFind(trans.ctx, pVeiculo);
                tipoveiculo = repTipoVeiculo.TransactionFind(trans.ctx, veiculo.tipoveiculo);
                var eh_cavalo = tipoveiculo.tracao;
            }
            catch
            {
                // Any exception in the lookups gives null, and the finally block still disposes
                // the Transaction.
                return null;
            }
            finally
            {
                // Runs on both the normal return and the null return from the catch.
                trans.Dispose();
            }
            return retorno;
        }
        public RetornoBuscaMarcadorVeiculo BuscaMarcadorVeiculo(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pDiferenciador, int pNumeroSequencia, string pVeiculo, int pMarcador, int pTipoDocumento, DateTime pData, int pSerie, string pCnpjCpfCodigo)
        {
            RetornoBuscaMarcadorVeiculo retorno = null;
            var trans = new Transaction(log.GravaLog);
            var repNota = new notafiscalsimplesRepositorio(false);
            var notaanterior = repNota.TransactionGet(trans.ctx, x => x.grupo == pGrupo).FirstOrDefault();

            return retorno;
        }
    }
}
