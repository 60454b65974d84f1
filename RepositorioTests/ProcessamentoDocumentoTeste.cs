/*
 * Runs the document-processing service's first turn against a local EDIWS server on port 8910. It
 * checks the renumbering of CT-e, the batches sent and the insurance endorsements. The constructor
 * recreates the database and seeds company 1/1, branch 1 in SP and unit 1's CT-e parameters. Each
 * test adds documents and endorsements and then calls Turno. Turno registers the service, points
 * it at the server, runs the turn and returns the server so its received requests can be
 * inspected.
 */
using System.Linq;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using EDIWS = Repositorio.Stubs.EDIWS;
using Xunit;

namespace Repositorio.Tests
{
    public class ProcessamentoDocumentoTeste
    {
        // Company 1/1 with its EDIWS key, branch 1 (SP) and the CT-e parameters of its unit 1.
        public ProcessamentoDocumentoTeste()
        {
            BancoDados.Recriar();
            BancoDados.Executar(@"
                insert into empresa_configuracao values (1, 1, 'CHAVE', 'SERIAL');
                insert into filial values (1, 1, 1, 1, '12345678000199', 'SP', 'BRA');
                insert into unidade_parametro (grupo, empresa, filial, unidade, tipodocumento, emitirdocumentoeletronico, contingenciadocumentoeletronico,
                    utilizarseriedistinta, diferenciadornumeropadrao) values (1, 1, 1, 1, 6, 1, 0, 0, 0);");
        }

        [Fact]
        public void TurnoNumeraCTeLiberadosEnviaLoteEAverba()
        {
            // CT-e 41 already has an access key. 1000001 and 1000002 hold provisional numbers with
            // semaforo 1, while 1000003 has semaforo 0. Endorsements 11 and 12 point at the two
            // provisional numbers.
            BancoDados.Executar(@"
                insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, semaforo, tipoinclusao, chaveacessocte) values
                    (1, 1, 1, 1, 0, 1, 41, now(), 1, 4, '35000000000000000000000000000000000000000041'),
                    (1, 1, 1, 1, 0, 1, 1000001, now(), 1, 4, null), (1, 1, 1, 1, 0, 1, 1000002, now(), 1, 4, null), (1, 1, 1, 1, 0, 1, 1000003, now(), 0, 4, null);
                insert into averbacaoseguro (grupo, empresa, sequencia, tipodocumento, filialdocumento, unidadedocumento, diferenciadornumerodocumento,
                    seriedocumento, numerodocumento, dtemissaodocumento, evento, situacao) values
                    (1, 1, 11, 6, 1, 1, 0, 1, 1000001, now(), 1, 1), (1, 1, 12, 6, 1, 1, 0, 1, 1000002, now(), 1, 1);");

            var ediws = Turno();

            // The two released provisional CT-e take the next numbers after 41, which are 42 and
            // 43; 1000003, with semaforo 0, keeps its number.
            Assert.Equal("41:1,42:1,43:1,1000003:0", BancoDados.Valor<string>("select string_agg(numero || ':' || semaforo, ',' order by numero) from conhecimento"));
            // Both renumbered CT-e end up in batches at situation 3.
            Assert.Equal("42:3,43:3", BancoDados.Valor<string>(@"select string_agg(d.numerosequenciadocumento || ':' || l.situacao, ',' order by d.numerosequenciadocumento)
                from documentoeletronicolote l join documentoeletronicolote_documento d using (grupo, empresa, uf, tipodocumento, numerolote)"));
            Assert.Equal(new[] { "EnviarLoteDocumentoEletronicoLote", "RetornoRecepcaoDocumentoEletronicoLote", "Averbar" }, ediws.Requisicoes.Select(x => x.Operacao).Distinct());
            // Endorsements 11 and 12, made for 1000001 and 1000002, are sent after the
            // renumbering. Both end at situation 2 and no error is logged.
            Assert.Equal(new[] { "11", "12" }, ediws.Requisicoes.Where(x => x.Operacao == "Averbar").Select(x => x.Texto("pSequencia")));
            Assert.Equal(2L, BancoDados.Valor<long>("select count(*) from averbacaoseguro where situacao = 2"));
            Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 4 and tipolog = 2"));
        }

        [Fact]
        public void DocumentoQueNaoSeNumeraNaoEEnviadoNemAverbado()
        {
            // 1000001 was included two days ago (the swap numbers none), unit 2 has no parameters,
            // and branch 2 has no state, so its batch cannot be written.
            BancoDados.Executar(@"
                insert into filial values (1, 1, 2, 1, '12345678000270', null, 'BRA');
                insert into unidade_parametro (grupo, empresa, filial, unidade, tipodocumento, emitirdocumentoeletronico, contingenciadocumentoeletronico,
                    utilizarseriedistinta, diferenciadornumeropadrao) values (1, 1, 2, 1, 6, 1, 0, 0, 0);
                insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, semaforo, tipoinclusao) values
                    (1, 1, 1, 1, 0, 1, 1000001, now() - interval '2 days', 1, 4), (1, 1, 1, 2, 0, 1, 1000002, now(), 1, 4), (1, 1, 2, 1, 0, 1, 1000003, now(), 1, 4);
                insert into averbacaoseguro (grupo, empresa, sequencia, tipodocumento, filialdocumento, unidadedocumento, diferenciadornumerodocumento,
                    seriedocumento, numerodocumento, dtemissaodocumento, evento, situacao) values
                    (1, 1, 11, 6, 1, 1, 0, 1, 1000001, now(), 1, 1), (1, 1, 12, 6, 1, 2, 0, 1, 1000002, now(), 1, 1), (1, 1, 13, 6, 2, 1, 0, 1, 1000003, now(), 1, 1);");

            var ediws = Turno();

            // Nothing reaches the server, every number stays provisional and no batch row is
            // written. One error is logged per document, three in all.
            Assert.Empty(ediws.Requisicoes);
            Assert.Equal("1000001,1000002,1000003", BancoDados.Valor<string>("select string_agg(numero::text, ',' order by numero) from conhecimento"));
            Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from documentoeletronicolote"));
            Assert.Equal(3L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 4 and tipolog = 2"));
        }

        // Registers the service on the EDIWS stand-in (port 8910), runs its turn as the program
        // does and gives the stand-in with the requests it got.
        private static EDIWS Turno()
        {
            // The parameter update on the next line needs the rows this constructor call
            // registers, so the two lines must stay in this order.
            new APDAService("APDAService", "ServicoProcessamentoDocumento");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'http://localhost:8910/' where codigoservico = 4 and nomeparametro = 'EDIWS_RaizUrl'");

            var ediws = new EDIWS("http://localhost:8910/", BancoDados.Conexao);
            ediws.Iniciar();
            try
            {
                Programa.Turnos(Enums.enuCodigoServico.APDAService)[0].Acao();
            }
            finally
            {
                // Stopping in finally frees the port; the returned server still holds its
                // Requisicoes for the assertions.
                ediws.Parar();
            }
            return ediws;
        }
    }
}
