/*
 * Drives the automatic document generation job through successive turns. The first test goes from
 * pickups to CT-e, then manifest, freight payment and MDF-e; the second builds a CT-e from a
 * stored XML. The constructor seeds one branch and unit with parameters for document types 6 and
 * 23, and points the job's EDIWS root URL at a local server. Between turns the tests edit the
 * database as the numbering and authorisation steps would, then check how far each item advanced.
 * Progress is read from the four generation flags on gerardocumentoautomatico and from the service
 * log.
 */
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using EDIWS = Repositorio.Stubs.EDIWS;
using Xunit;

namespace Repositorio.Tests
{
    public class GerarDocumentoAutomaticoTeste
    {
        public GerarDocumentoAutomaticoTeste()
        {
            BancoDados.Recriar();
            // Type 6 uses numbering differentiator 1, which the XML test expects on its CT-e; only
            // type 23 fills the PEF administrator columns.
            BancoDados.Executar(@"
                insert into unidade (grupo, empresa, filial, codigo) values (1, 1, 1, 1);
                insert into filial (grupo, empresa, codigo, uf) values (1, 1, 1, 'SP');
                insert into unidade_parametro (grupo, empresa, filial, unidade, tipodocumento, emitirdocumentoeletronico, contingenciadocumentoeletronico,
                    diferenciadornumeropadrao, utilizarseriedistinta, administradorapef, codigoadministradorapef)
                    values (1, 1, 1, 1, 6, 1, 0, 1, 0, null, null), (1, 1, 1, 1, 23, 1, 0, 1, 0, 3, 5);");
            // Constructed first, so the EDIWS_RaizUrl row exists when the update below runs.
            new Pelvivio_Doc("Pelvivio_Doc", "ServicoGerarDocumentoAutomatico");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'http://localhost:8911/' where codigoservico = 10 and nomeparametro = 'EDIWS_RaizUrl'");
        }

        /// <summary>
        /// The coleta rows are built by setting every NOT NULL column to 0 with
        /// jsonb_populate_record and then overriding the listed fields, so the insert survives
        /// columns the test ignores. generate_series yields pickups 10 and 11 and queue sequences 1
        /// and 2.
        /// </summary>
        [Fact]
        public void TurnosGeramCTeManifestoPEFeMDFeDaColetaAutorizada()
        {
            // Two pickups and their requests; only the first one's CT-e gets authorised.
            BancoDados.Executar(@"
                insert into tipoveiculo (codigo, categoriaveiculoadministradora) values ('CAV', '4');
                insert into coleta select (jsonb_populate_record(null::coleta, (select jsonb_object_agg(column_name, 0) from information_schema.columns
                    where table_name = 'coleta' and is_nullable = 'NO') || jsonb_build_object('grupo', 1, 'empresa', 1, 'filial', 1, 'unidade', 1, 'serie', 1,
                    'numero', n, 'remetente', 'R', 'destinatario', 'D', 'veiculo', 'ABC1234', 'tipoveiculo', 'CAV', 'trajeto', 7))).* from generate_series(10, 11) n;
                insert into gerardocumentoautomatico select n - 9, now(), 1, 1, 1, 1, 0, 1, n, 6, 1, null, 5, 1, 1, 1, 1 from generate_series(10, 11) n;");
            // The EDIWS server shares the test database connection; the tariff for trajeto 7, the
            // route of both pickups, feeds the toll voucher checked later.
            var ediws = new EDIWS("http://localhost:8911/", BancoDados.Conexao);
            ediws.TarifasTrajeto[7] = 10.50m;
            ediws.Iniciar();
            try
            {
                var turno = Programa.Turnos(Enums.enuCodigoServico.Pelvivio_Doc)[0];
                turno.Acao();
                // First turn: one CT-e per pickup, linked through
                // gerardocumentoautomatico_conhecimento, carrying the pickup's sender and still
                // numbered above 1000000.
                Assert.Equal(2L, BancoDados.Valor<long>("select count(*) from conhecimento c join gerardocumentoautomatico_conhecimento g using (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero) where c.numero > 1000000 and c.remetente = 'R'"));

                // As the numbering job and the EDIWS would: both CT-e numbered, the first one authorised.
                BancoDados.Executar(@"
                    update conhecimento set numero = numero - 1000000;
                    update gerardocumentoautomatico_conhecimento set numero = numero - 1000000;
                    insert into documentoeletronicolote_documento (grupo, empresa, uf, tipodocumento, numerolote, sequencia, filialdocumento, unidadedocumento,
                        diferenciadornumerodocumento, seriedocumento, numerosequenciadocumento, codigostatusresposta)
                        select grupo, empresa, 'SP', 6, 1, 1, filial, unidade, diferenciadornumero, serie, numero, 100 from gerardocumentoautomatico_conhecimento where sequencia = 1;");
                turno.Acao();
                // 31.50 is three times the 10.50 tariff set for trajeto 7.
                Assert.Equal(31.50m, BancoDados.Valor<decimal>("select a.valorvalepedagio from manifesto m join manifesto_composicao using (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero) join afretamento a on (a.grupo, a.empresa, a.filial, a.unidade, a.diferenciadornumero, a.numero) = (m.grupo, m.empresa, m.filialafretamento, m.unidadeafretamento, m.diferenciadornumeroafretamento, m.numeroafretamento)"));
                // Pickup 11's CT-e has no authorised status row, so the turn logs a type 3 entry
                // against number 11 and creates no manifest for queue sequence 2.
                Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where tipolog = 3 and numerosequencia = 11 and mensagem like '%não estão autorizados.'"));
                Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from gerardocumentoautomatico_manifesto where sequencia = 2"));

                // Renumbers the manifest below 1000000 before the third turn, as was done for the
                // CT-e.
                BancoDados.Executar("update manifesto set numero = numero - 1000000; update gerardocumentoautomatico_manifesto set numero = numero - 1000000;");
                turno.Acao();
                // Third turn: the manifest gets a freight payment in situacao 1, and an MDF-e
                // (type 23) is queued in a lot with situacao 1 for document number 1.
                Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manifesto m join pagamentoeletronicofrete p on p.sequencia = m.sequenciapagamentoeletronicofrete where p.situacao = 1"));
                Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from documentoeletronicolote l join documentoeletronicolote_documento d using (grupo, empresa, uf, tipodocumento, numerolote) where l.tipodocumento = 23 and l.situacao = 1 and d.numerosequenciadocumento = 1"));
                // All four flags reach 2 for the authorised item, while the other stops after the
                // CT-e with the rest at 1; both tests fit 1 meaning pending and 2 meaning done.
                Assert.Equal("2222 2111", BancoDados.Valor<string>("select string_agg(concat(gerarconhecimento, gerarmanifesto, gerarpef, gerarmdfe), ' ' order by sequencia) from gerardocumentoautomatico"));
                // Type 2 entries are errors, as GravarLog in ManutencaoTeste shows; none may
                // appear over the three turns.
                Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where tipolog = 2"));
            }
            finally
            {
                ediws.Parar();
            }
        }

        [Fact]
        public void TurnoGeraCTeDoXmlRecebido()
        {
            // The queue item points to the stored XML by its key and sets only gerarconhecimento,
            // so a single turn should produce just the CT-e.
            BancoDados.Executar(@"
                insert into xmldocumentoeletronico (grupo, empresa, filial, sequencia, tipodocumento, chaveacesso, conteudoxml, tipoinclusao, operacao, geradodocumentoidee)
                    values (1, 1, 1, 1, 6, '35240111111111000111570020000003451000003450', '<?xml version=""1.0"" encoding=""UTF-8""?><cteProc xmlns=""http://www.portalfiscal.inf.br/cte""><CTe><infCte>
                    <ide><serie>2</serie><nCT>345</nCT></ide><rem><CNPJ>11111111000111</CNPJ></rem><dest><CPF>22222222222</CPF></dest></infCte></CTe></cteProc>', 1, 1, 2);
                insert into gerardocumentoautomatico values (1, now(), 1, 1, 1, 1, null, null, null, 6, 2, '35240111111111000111570020000003451000003450', 5, 1, 0, 0, 0);");

            Programa.Turnos(Enums.enuCodigoServico.Pelvivio_Doc)[0].Acao();

            // Series 2, number 345, sender and recipient come from the XML; differentiator 1 is
            // the type 6 default seeded in unidade_parametro.
            Assert.Equal("1/2/345/11111111000111/22222222222", BancoDados.Valor<string>("select concat_ws('/', c.diferenciadornumero, c.serie, c.numero, c.remetente, c.destinatario) from conhecimento c join gerardocumentoautomatico_conhecimento g using (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero) where c.chaveacessocte = '35240111111111000111570020000003451000003450'"));
            Assert.Equal(2, BancoDados.Valor<int>("select gerarconhecimento from gerardocumentoautomatico"));
            Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where tipolog = 2"));
        }
    }
}
