/*
 * Runs the simple-invoice service's first turn once against a freshly recreated database and
 * checks what it makes of staged pre-notes. Each test seeds the shared registrations through the
 * constructor and appends pre-notes and items in the column order of PreNota and PreItem. It then
 * runs the turn and reads back pre-note statuses, error rows, and the invoices and items written.
 * In these tests, status 2 goes with pre-notes that produced invoices and status 3 with those that
 * left an error row. The database is the only state that setup, turn and assertions share.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using Xunit;

namespace Repositorio.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each Fact, so the constructor's reset and seeding run before
    /// every test and no test sees another's rows.
    /// </summary>
    public class NotaFiscalSimplesTeste
    {
        // Branch 11111111000111 (its own fuel pump), toll supplier 22222222000122, tractor AAA1111
        // pulling trailer CCC3333 on a manifest, and the parameters of types 30 and 31.
        const string Cadastros = @"
            insert into filial (grupo, empresa, codigo, cnpj) values (1, 1, 1, '11111111000111');
            insert into tipoveiculo values ('CAV', 1, 1), ('CAR', 2, 1);
            insert into veiculo (placa, tipoveiculo, tipofrota, mediaconsumofabrica) values ('AAA1111', 'CAV', 1, 2.8), ('CCC3333', 'CAR', 1, 0);
            insert into manifesto (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtemissao, semaforo, tipoinclusao, veiculo, carreta1, pagamentoeletronicofrete)
                values (1, 1, 1, 1, 1, 1, 10, '2024-03-01', 1, 1, 'AAA1111', 'CCC3333', 0);
            insert into empresa_parametro (grupo, empresa, tipodocumento, vincularnotafiscalentrada, reduzido1) values (1, 1, 30, 1, 200), (1, 1, 31, 1, 200);
            insert into unidade_parametro (grupo, empresa, filial, unidade, tipodocumento, emitirdocumentoeletronico, contingenciadocumentoeletronico, diferenciadornumeropadrao, condicaopagamento)
                values (1, 1, 1, 1, 30, 0, 0, 1, 1), (1, 1, 1, 1, 31, 0, 0, 1, 1);
            insert into cadastro_vinculo_parametrotipodocumento (grupo, empresa, cnpjcpfcodigo, vinculo, tipodocumento, formapagamento1, gerarcontaapagaredipedagio, compoesomentecustoacertoviagemimportacaopedagio)
                values (1, 1, '22222222000122', 2, 30, 1, 1, 2);
            insert into planoconta_habilitado_centrocusto values (1, 1, 301, 41);";

        /// <summary>
        /// Each test appends value tuples in exactly this column order; codigousuario carries the
        /// users 7, 8 and 9 that the last test's lock function tells apart.
        /// </summary>
        const string PreNota = @"insert into pre_notafiscalsimples (id, grupo, empresa, filial, unidade, diferenciadorsequencia, tipodocumento, status, fornecedor, numero,
            dtemissao, dtvencimento, veiculo, motorista, condicaopagamento, valortotal, valordesconto, valorapagar, marcador, quantidadetotalcombustivel, semaforo, codigousuario, dtinc) values ";

        /// <summary>
        /// Test 3 shows two kinds of item that are refused. One is an item of account 301 whose
        /// cost centre 42 has no row in planoconta_habilitado_centrocusto. The other is an item
        /// with a null bombacombustivel.
        /// </summary>
        const string PreItem = @"insert into pre_notafiscalsimples_item (idnota, sequenciaitem, grupo, empresa, filial, unidade, diferenciadorsequencia, produto, reduzido, centrocusto,
            tipocombustivel, quantidade, valorunitario, valortotal, bombacombustivel) values ";

        public NotaFiscalSimplesTeste()
        {
            BancoDados.Recriar();
            // Seeding comes after Recriar so that leftover invoices cannot change the sequences or
            // previous markers the tests expect.
            BancoDados.Executar(Cadastros);
        }

        [Fact]
        public void TurnoGeraPedagioEAbastecimentoERecusaMarcadorMenor()
        {
            // Pre-note 1 is a toll of the outside supplier on trailer CCC3333. Pre-notes 2 and 3
            // are fuellings at the branch's own pump on AAA1111, with marcador 10500 on 03-10 and
            // 10400 on 03-12. The two unit-2 invoices are readings of the same vehicle before and
            // after them: 10000 on 03-01 and 11000 on 03-20.
            BancoDados.Executar(PreNota + @"
                (1, 1, 1, 1, 1, 1, 30, 1, '22222222000122', 500, '2024-03-05', '2024-03-25', 'CCC3333', '123', 1, 12.5, 0, 12.5, null, null, 0, 7, '2024-03-05 10:00'),
                (2, 1, 1, 1, 1, 1, 31, 1, '11111111000111', 501, '2024-03-10', '2024-03-10', 'AAA1111', '123', 1, 1000, 0, 1000, 10500, 200, 0, 7, '2024-03-10 10:00'),
                (3, 1, 1, 1, 1, 1, 31, 1, '11111111000111', 502, '2024-03-12', '2024-03-12', 'AAA1111', '123', 1, 1000, 0, 1000, 10400, 200, 0, 7, '2024-03-12 10:00');"
                + PreItem + @"(1, 1, 1, 1, 1, 1, 1, 9, 300, 40, null, 1, 12.5, 12.5, null), (2, 1, 1, 1, 1, 1, 1, 5, 301, 41, 1, 200, 5, 1000, 3), (3, 1, 1, 1, 1, 1, 1, 5, 301, 41, 1, 200, 5, 1000, 3);
                insert into notafiscalsimples (grupo, empresa, filial, unidade, diferenciadorsequencia, sequencia, tipodocumento, veiculo, dtemissao, marcador, marcadoranterior, diferencamarcador)
                    values (1, 1, 1, 2, 1, 7, 31, 'AAA1111', '2024-03-01', 10000, 0, 0), (1, 1, 1, 2, 1, 8, 31, 'AAA1111', '2024-03-20', 11000, 10000, 1000);");

            var turnos = Programa.Turnos(Enums.enuCodigoServico.PelvivioNotaFiscalSimples);
            Assert.Equal(10, turnos[0].Minutos);
            // Acao runs one full pass before the assertions read the database; Minutos of this
            // first turn is pinned at 10.
            turnos[0].Acao();

            // Pre-note 3 is refused because its 10400 is lower than the 10500 that pre-note 2, two
            // days earlier, has just recorded. The refusal therefore depends on pre-note 2 being
            // written first.
            Assert.Equal("1:2 2:2 3:3", BancoDados.Valor<string>("select string_agg(id || ':' || status, ' ' order by id) from pre_notafiscalsimples"));
            // How the expected invoice rows below come about: the toll on CCC3333 gets cavalo
            // AAA1111 through manifest 10, whose carreta1 is that trailer. The fuelling's
            // marcadoranterior 10000 is unit 2's reading of 03-01, so diferencamarcador is 10500 −
            // 10000 = 500 and mediaconsumo is 500 / 200 = 2.5.
            Assert.StartsWith("Marcador 10400 do veículo AAA1111 incompatível com o marcador 10500", BancoDados.Valor<string>("select string_agg(mensagem, ' ') from pre_notafiscalsimples_erro where idnota = 3"));
            // sequencia|tipo|cavalo|marcador|anterior|diferença|combustível|média|anterior refrigeração|semaforo
            Assert.Equal("1|30|AAA1111|0|||0.0000|0.0000|0.0000|1 2|31||10500|10000.0000|500.0000|200.0000|2.5000|10000.0000|1", BancoDados.Valor<string>(
                @"select string_agg(format('%s|%s|%s|%s|%s|%s|%s|%s|%s|%s', sequencia, tipodocumento, cavalo, marcador, marcadoranterior, diferencamarcador,
                    quantidadetotalcombustivel, mediaconsumo, marcadoranteriorrefrigeracao, semaforo), ' ' order by sequencia) from notafiscalsimples where unidade = 1"));
            // The accepted pre-notes become invoices 1 and 2 of unit 1, numbered apart from unit
            // 2's 7 and 8, each with one item at sequenciaitem 1; the refused pre-note leaves
            // none.
            Assert.Equal("1/1 2/1", BancoDados.Valor<string>("select string_agg(sequencia || '/' || sequenciaitem, ' ' order by sequencia) from notafiscalsimples_item"));
            // Invoice 8 (11000 on 03-20) used to follow 10000. With 10500 now between them, its
            // marcadoranterior becomes 10500 and its diferencamarcador 11000 − 10500 = 500.
            Assert.Equal("10500.0000/500.0000", BancoDados.Valor<string>("select marcadoranterior || '/' || diferencamarcador from notafiscalsimples where sequencia = 8"));
        }

        [Fact]
        public void NotaExternaEmCulturaPtBrEErroDeFuncao()
        {
            // A due date after the 12th, in a culture that writes the day first, and an outside
            // supplier's fuel: its average consumption is not its fuel quantity. A vehicle with no
            // factory consumption makes a function call fail at its first item: the error is the
            // document's, and nothing of it is kept.
            BancoDados.Executar(@"insert into veiculo (placa, tipoveiculo) values ('DDD4444', 'CAV');" + PreNota + @"
                (1, 1, 1, 1, 1, 1, 30, 1, '22222222000122', 500, '2024-03-05', '2024-03-25', 'AAA1111', '123', 1, 300, 0, 300, null, null, 0, 7, now()),
                (2, 1, 1, 1, 1, 1, 30, 1, '22222222000122', 501, '2024-03-05', '2024-03-25', 'DDD4444', '123', 1, 300, 0, 300, null, null, 0, 7, now());"
                + PreItem + "(1, 1, 1, 1, 1, 1, 1, 5, 300, 40, 1, 50, 6, 300, null), (2, 1, 1, 1, 1, 1, 1, 5, 300, 40, 1, 50, 6, 300, null), (2, 2, 1, 1, 1, 1, 1, 5, 300, 40, 1, 10, 6, 60, null);");
            var cultura = Thread.CurrentThread.CurrentCulture;
            // The culture is set on the current thread because Acao runs on it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                Programa.Turnos(Enums.enuCodigoServico.PelvivioNotaFiscalSimples)[0].Acao();
            }
            finally
            {
                // Restoring the culture in finally keeps pt-BR from reaching later tests on this
                // thread, even when the turn throws.
                Thread.CurrentThread.CurrentCulture = cultura;
            }
            Assert.Equal("1:2 2:3", BancoDados.Valor<string>("select string_agg(id || ':' || status, ' ' order by id) from pre_notafiscalsimples"));
            Assert.Equal("50.0000/0.0000", BancoDados.Valor<string>("select quantidadetotalcombustivel || '/' || mediaconsumo from notafiscalsimples"));
            // There is one error row for pre-note 2, and one item in all, which is pre-note 1's.
            // The failure at pre-note 2's first item stops it before its second item, and that
            // first item is not kept.
            Assert.StartsWith("42601: syntax error", BancoDados.Valor<string>("select string_agg(mensagem, ' | ') from pre_notafiscalsimples_erro where idnota = 2"));
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from pre_notafiscalsimples_erro where idnota = 2"));
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from notafiscalsimples_item"));
        }

        [Fact]
        public void ItemRecusadoRecusaANotaInteira()
        {
            // Fuelling 4 has an item of a cost centre not enabled for its account, and 5 an item
            // without its pump: each comes after a good item.
            BancoDados.Executar(PreNota + @"
                (4, 1, 1, 1, 1, 1, 31, 1, '11111111000111', 503, '2024-03-10', '2024-03-10', 'AAA1111', '123', 1, 1000, 0, 1000, 10500, 200, 0, 7, '2024-03-10 10:00'),
                (5, 1, 1, 1, 1, 1, 31, 1, '11111111000111', 504, '2024-03-10', '2024-03-10', 'AAA1111', '123', 1, 1000, 0, 1000, 10500, 200, 0, 7, '2024-03-10 11:00');"
                + PreItem + @"(4, 1, 1, 1, 1, 1, 1, 5, 301, 41, 1, 100, 5, 500, 3), (4, 2, 1, 1, 1, 1, 1, 5, 301, 42, 1, 100, 5, 500, 3),
                    (5, 1, 1, 1, 1, 1, 1, 5, 301, 41, 1, 100, 5, 500, 3), (5, 2, 1, 1, 1, 1, 1, 5, 301, 41, 1, 100, 5, 500, null);");

            Programa.Turnos(Enums.enuCodigoServico.PelvivioNotaFiscalSimples)[0].Acao();

            // Both notes are refused even though their first items are valid. The two error rows
            // (one per note) and zero items show that a bad item discards everything already
            // written for its note.
            Assert.Equal("4:3 5:3", BancoDados.Valor<string>("select string_agg(id || ':' || status, ' ' order by id) from pre_notafiscalsimples"));
            Assert.StartsWith("Centro de Custo 42 não habilitado", BancoDados.Valor<string>("select string_agg(mensagem, ' | ') from pre_notafiscalsimples_erro where idnota = 4"));
            Assert.Equal(2L, BancoDados.Valor<long>("select count(*) from pre_notafiscalsimples_erro"));
            Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from notafiscalsimples_item"));
        }

        [Fact]
        public void BloqueioContabilRecusaQuemNaoTemAcessoEspecial()
        {
            // The lock answers 'S' (may change) to user 7, 'N' with its reason to user 8, and no row
            // to user 9.
            var parametros = string.Join(", ", Enumerable.Range(1, 23).Select(i => i == 10 ? "date" : "integer"));
            // Replaces the lock function with one of 23 parameters, the tenth a date and the rest
            // integers, as built by the Range above. It compares $16 with the users 7, 8 and 9
            // that the pre-notes carry in codigousuario.
            BancoDados.Executar(@"drop function fnc_verifica_bloqueio_contabilidade;
                create function fnc_verifica_bloqueio_contabilidade(" + parametros + @") returns table (usuariopossuiacessoespecialdocumentoparaalterarignorandobloqueiocontabilidade varchar, mensagem text)
                language sql as $$ select case when $16 = 7 then 'S' else 'N' end::varchar, 'Período contábil bloqueado'::text where $16 <> 9 $$;" + PreNota + @"
                (1, 1, 1, 1, 1, 1, 30, 1, '22222222000122', 500, '2024-03-05', '2024-03-25', 'AAA1111', '123', 1, 300, 0, 300, null, null, 0, 7, '2024-03-05 10:00'),
                (2, 1, 1, 1, 1, 1, 30, 1, '22222222000122', 501, '2024-03-05', '2024-03-25', 'AAA1111', '123', 1, 300, 0, 300, null, null, 0, 8, '2024-03-05 11:00'),
                (3, 1, 1, 1, 1, 1, 30, 1, '22222222000122', 502, '2024-03-05', '2024-03-25', 'AAA1111', '123', 1, 300, 0, 300, null, null, 0, 9, '2024-03-05 12:00');"
                + PreItem + "(1, 1, 1, 1, 1, 1, 1, 5, 300, 40, 1, 50, 6, 300, null), (2, 1, 1, 1, 1, 1, 1, 5, 300, 40, 1, 50, 6, 300, null), (3, 1, 1, 1, 1, 1, 1, 5, 300, 40, 1, 50, 6, 300, null);");

            Programa.Turnos(Enums.enuCodigoServico.PelvivioNotaFiscalSimples)[0].Acao();

            // Only user 7's note passes. The answer 'N' refuses the note and uses the function's
            // own text as the error; an empty result also refuses it, with one error row.
            Assert.Equal("1:2 2:3 3:3", BancoDados.Valor<string>("select string_agg(id || ':' || status, ' ' order by id) from pre_notafiscalsimples"));
            Assert.Equal("Período contábil bloqueado", BancoDados.Valor<string>("select mensagem from pre_notafiscalsimples_erro where idnota = 2"));
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from pre_notafiscalsimples_erro where idnota = 3"));
        }
    }
}
