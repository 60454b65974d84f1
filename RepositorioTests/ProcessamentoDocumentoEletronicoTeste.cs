/*
 * Runs the electronic-document service's first turn against a local EDIWS server. It checks both
 * the calls the service makes and the batch situations it leaves in documentoeletronicolote.
 * Configurar must run after the database is recreated and before the turn: constructing the
 * service registers its parameters, and the update then points them at the server. The first test
 * fixes the order of the passes (CT-e send and return, NF-e returns, the PEF contract, then MDF-e
 * send and return) and shows the inclusion-type filter holding back a batch. The second shows that
 * a failing batch neither stops the others nor puts the company key in the log.
 */
using System.Configuration;
using System.Linq;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using EDIWS = Repositorio.Stubs.EDIWS;
using Xunit;

namespace Repositorio.Tests
{
    public class ProcessamentoDocumentoEletronicoTeste
    {
        public ProcessamentoDocumentoEletronicoTeste()
        {
            BancoDados.Recriar();
        }

        [Fact]
        public void TurnoEnviaLotesBuscaRetornosEEnviaContratos()
        {
            // Company 1/1 is configured; 1/2 has no EDIWS key. Batches (type, number, situation):
            // CT-e 101 pending (tipoinclusao 9), CT-e 102 pending (tipoinclusao 5), NF-e 201 sent,
            // MDF-e 301 pending, and NF-e 202 of 1/2 sent; PEF contract 401 pending.
            BancoDados.Executar(@"
                insert into empresa_configuracao values (1, 1, 'CHAVE1', 'CERT1'), (1, 2, null, 'CERT2');
                insert into documentoeletronicolote (grupo, empresa, uf, tipodocumento, numerolote, dtinc, filial, unidade, situacao, ambienteemissao, contingencia, numeroreciboentrega) values
                    (1, 1, 'SP', 6, 101, now(), 1, 1, 1, 2, 0, null), (1, 1, 'SP', 6, 102, now(), 1, 1, 1, 2, 0, null),
                    (1, 1, 'SP', 12, 201, now(), 1, 1, 2, 2, 0, 351000000000201), (1, 1, 'SP', 23, 301, now(), 1, 1, 1, 2, 0, null),
                    (1, 2, 'SP', 12, 202, now(), 1, 1, 2, 2, 0, 351000000000202);
                insert into documentoeletronicolote_documento (grupo, empresa, uf, tipodocumento, numerolote, sequencia, filialdocumento, unidadedocumento, cnpjcpfcodigoemissordocumento, diferenciadornumerodocumento, seriedocumento, numerosequenciadocumento) values
                    (1, 1, 'SP', 6, 101, 1, 1, 1, null, 0, 1, 501), (1, 1, 'SP', 6, 102, 1, 1, 1, null, 0, 1, 502),
                    (1, 1, 'SP', 12, 201, 1, 1, 1, '11222333000181', 0, 1, 601), (1, 1, 'SP', 23, 301, 1, 1, 1, null, 0, 1, 701),
                    (1, 2, 'SP', 12, 202, 1, 1, 1, '11222333000181', 0, 1, 602);
                insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, tipoinclusao) values (1, 1, 1, 1, 0, 1, 501, 9), (1, 1, 1, 1, 0, 1, 502, 5);
                insert into notafiscalsaida (grupo, empresa, filial, unidade, cnpjcpfcodigoemissor, diferenciadornumero, serie, numero, tipoinclusao) values
                    (1, 1, 1, 1, '11222333000181', 0, 1, 601, 8), (1, 2, 1, 1, '11222333000181', 0, 1, 602, 8);
                insert into manifesto (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, tipoinclusao, pagamentoeletronicofrete) values (1, 1, 1, 1, 0, 1, 701, 2, 0);
                insert into pagamentoeletronicofrete values (1, 1, 401, 1, 1, now(), 1, 1, 2, null);");
            Configurar();

            // This server is given the connection string from the application configuration; the
            // other tests pass BancoDados.Conexao.
            var ediws = new EDIWS("http://localhost:8907/", ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString);
            ediws.Iniciar();
            try
            {
                Programa.Turnos(Enums.enuCodigoServico.Pelvivio_E)[0].Acao();

                // Each request is flattened to Operacao(arguments), so the whole call sequence,
                // order included, is compared in one assertion.
                var chamadas = ediws.Requisicoes.Select(x => x.Operacao + "(" + string.Join(",", x.Argumentos.Select(a => a.Value)) + ")").ToList();
                // Batch 101, whose CT-e has tipoinclusao 9, is sent while the filter is on; 102,
                // with 5, is not. The return for company 1/2 has no key argument because that
                // company's key is null. Receipts 351000000000101 and 351000000000301 are the
                // numbers given back when those batches are sent.
                Assert.Equal(new[] {
                    "EnviarLoteDocumentoEletronicoLote(CHAVE1,1,1,SP,6,101)",
                    "RetornoRecepcaoDocumentoEletronicoLote(CHAVE1,6,1,1,1,1,351000000000101)",
                    "RetornoRecepcaoDocumentoEletronicoLote(CHAVE1,12,1,1,1,1,351000000000201)",
                    "RetornoRecepcaoDocumentoEletronicoLote(12,1,2,1,1,351000000000202)",
                    "EnviarContratoFrete(1,1,401)",
                    "EnviarLoteDocumentoEletronicoLote(CHAVE1,1,1,SP,23,301)",
                    "RetornoRecepcaoDocumentoEletronicoLote(CHAVE1,23,1,1,1,1,351000000000301)" }, chamadas);
                // Ordered by company then batch: 101, 102, 201 and 301 of 1/1, then 202 of 1/2.
                // Batch 102 stays pending at 1 and 202 stays at 2, and 202's refusal is logged as
                // tipolog 3 with the server's message.
                Assert.Equal("3,1,3,3,2", BancoDados.Valor<string>("select string_agg(situacao::text, ',' order by empresa, numerolote) from documentoeletronicolote"));
                Assert.Equal(1L, BancoDados.Valor<long>(@"select count(*) from manutencao.logservico where codigoservico = 14 and tipolog = 3
                    and rotina like '%.processarRetornoEnvioLote' and mensagem like '%351000000000202): CHAVE DE ACESSO INVÁLIDA'"));

                // Without the inclusion-type filter the other CT-e batch is sent and finished too.
                BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'false' where codigoservico = 14 and nomeparametro = 'processarSomenteTipoInclusaoEspecifica'");
                // With the filter off, a second pass sends 102 as well and moves it from 1 to 3.
                Programa.Turnos(Enums.enuCodigoServico.Pelvivio_E)[0].Acao();
                Assert.Equal("3,3,3,3,2", BancoDados.Valor<string>("select string_agg(situacao::text, ',' order by empresa, numerolote) from documentoeletronicolote"));
            }
            finally
            {
                // Stopping in finally frees port 8907 for the next test even when an assertion
                // fails.
                ediws.Parar();
            }
        }

        [Fact]
        public void LoteRecusadoOuSemReciboNaoImpedeOsOutrosNemExpoeAChave()
        {
            // NF-e batches of 1/1: 203 pending without documents (refused), 204 sent without a
            // receipt, and 205 of branch 2 sent.
            BancoDados.Executar(@"
                insert into empresa_configuracao values (1, 1, 'CHAVE1', 'CERT1');
                insert into documentoeletronicolote (grupo, empresa, uf, tipodocumento, numerolote, dtinc, filial, unidade, situacao, ambienteemissao, contingencia, numeroreciboentrega) values
                    (1, 1, 'SP', 12, 203, now(), 1, 1, 1, 2, 0, null), (1, 1, 'SP', 12, 204, now(), 1, 1, 2, 2, 0, null), (1, 1, 'SP', 12, 205, now(), 2, 1, 2, 2, 0, 351000000000205);
                insert into documentoeletronicolote_documento (grupo, empresa, uf, tipodocumento, numerolote, sequencia, filialdocumento, unidadedocumento, cnpjcpfcodigoemissordocumento, diferenciadornumerodocumento, seriedocumento, numerosequenciadocumento) values
                    (1, 1, 'SP', 12, 205, 1, 2, 1, '11222333000181', 0, 1, 605);");
            Configurar();
            // Configurar turns the inclusion-type filter on; switching it off here means the
            // filter plays no part in which of these batches are handled.
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'false' where codigoservico = 14 and nomeparametro = 'processarSomenteTipoInclusaoEspecifica'");

            var ediws = new EDIWS("http://localhost:8907/", BancoDados.Conexao);
            ediws.Iniciar();
            try
            {
                Programa.Turnos(Enums.enuCodigoServico.Pelvivio_E)[0].Acao();
            }
            finally
            {
                ediws.Parar();
            }

            // Batch 203 stays pending, 204 stays sent and 205 of branch 2 reaches 3, so each
            // failure stays with its own batch.
            Assert.Equal("1,2,3", BancoDados.Valor<string>("select string_agg(situacao::text, ',' order by numerolote) from documentoeletronicolote"));
            // The empty batch is logged as tipolog 3 and the missing receipt as one tipolog 2 from
            // processarRetornoEnvioLote. No log row of any service contains the key CHAVE1.
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 14 and tipolog = 3 and mensagem like '%LOTE SEM DOCUMENTOS'"));
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 14 and tipolog = 2 and rotina like '%.processarRetornoEnvioLote'"));
            Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where mensagem like '%CHAVE1%'"));
        }

        // Registers the service with every pass on, the EDIWS stand-in on port 8907 and no pause.
        private static void Configurar()
        {
            // Constructing Pelvivio_E registers code 14's parameters; before it runs, the update
            // below would match no rows.
            new Pelvivio_E("Pelvivio_E", "ServicoProcessarDocumentoEletronico");
            // The case gives EDIWS_RaizUrl its address and TempoPadraoEnvioDocumentoEletronico 0,
            // and every other listed name gets 'true'. That includes
            // processarSomenteTipoInclusaoEspecifica, which the first test relies on until it
            // switches it off.
            BancoDados.Executar(@"update manutencao.gerenciamentoservico_parametro set valorparametro = case nomeparametro
                when 'EDIWS_RaizUrl' then 'http://localhost:8907' when 'TempoPadraoEnvioDocumentoEletronico' then '0' else 'true' end
                where codigoservico = 14 and nomeparametro in ('processarCTe', 'processarNFe', 'processarPEF', 'processarMDFe', 'processarSomenteTipoInclusaoEspecifica', 'EDIWS_RaizUrl', 'TempoPadraoEnvioDocumentoEletronico')");
        }
    }
}
