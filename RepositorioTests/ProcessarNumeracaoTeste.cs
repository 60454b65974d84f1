/*
 * Runs the numbering service's first turn against a local EDIWS server on port 8912, over a CT-e,
 * three manifests and two charters seeded in the constructor. The constructor also registers the
 * service and points its EDIWS_RaizUrl at that server, so each test only calls Turno and reads the
 * database. The tests check that provisional numbers above 1000000 are replaced, and that a
 * manifest whose endorsement is refused keeps its provisional number. They also check that a
 * charter which cannot be numbered undoes its manifest's number.
 */
using System.Linq;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using EDIWS = Repositorio.Stubs.EDIWS;
using Xunit;

namespace Repositorio.Tests
{
    public class ProcessarNumeracaoTeste
    {
        public ProcessarNumeracaoTeste()
        {
            BancoDados.Recriar();
            // Manifest 1000002 has no issue date: the insurer refuses its endorsement.
            BancoDados.Executar(@"
                insert into empresa_configuracao values (1, 1, 'CHAVE', 'SERIAL');
                insert into filial values (1, 1, 1, 1, '12345678000199', 'SP', 'BRA');
                insert into unidade_parametro (grupo, empresa, filial, unidade, tipodocumento, emitirdocumentoeletronico, contingenciadocumentoeletronico,
                    utilizarseriedistinta, diferenciadornumeropadrao) values (1, 1, 1, 1, 6, 1, 0, 0, 0), (1, 1, 1, 1, 23, 1, 0, 0, 0), (1, 1, 1, 1, 1, 4, 0, 0, 0);
                insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, codigousuario, semaforo, tipoinclusao) values
                    (1, 1, 1, 1, 0, 1, 1000001, now(), 1, 1, 9);
                insert into manifesto (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtinc, dtemissao, codigousuario, semaforo, tipoinclusao,
                    pagamentoeletronicofrete, filialafretamento, unidadeafretamento, diferenciadornumeroafretamento, numeroafretamento) values
                    (1, 1, 1, 1, 0, 1, 10, now(), now(), 1, 0, 4, 0, null, null, null, null),
                    (1, 1, 1, 1, 0, 1, 1000001, now(), now(), 1, 1, 4, 0, 1, 1, 0, 1000005),
                    (1, 1, 1, 1, 0, 1, 1000002, now(), null, 1, 1, 4, 0, null, null, null, null);
                insert into afretamento (grupo, empresa, filial, unidade, diferenciadornumero, numero, codigousuario) values (1, 1, 1, 1, 0, 3, 1), (1, 1, 1, 1, 0, 1000005, 1);");
            new PelvivioProcessarNumeracao("PelvivioProcessarNumeracao", "ServicoProcessarNumeracaoDocumento");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'http://localhost:8912' where codigoservico = 15 and nomeparametro = 'EDIWS_RaizUrl'");
        }

        /// <summary>
        /// Runs one pass of the first turn while the server is up, stops the server even on
        /// failure, and returns it with the requests it received.
        /// </summary>
        private EDIWS Turno()
        {
            var ediws = new EDIWS("http://localhost:8912/", BancoDados.Conexao);
            ediws.Iniciar();
            try
            {
                Programa.Turnos(Enums.enuCodigoServico.PelvivioProcessarNumeracao)[0].Acao();
            }
            finally
            {
                ediws.Parar();
            }
            return ediws;
        }

        [Fact]
        public void TurnoNumeraCTeManifestoEAfretamentoESeguraManifestoComAverbacaoRecusada()
        {
            var ediws = Turno();

            // CT-e 1000001 becomes number 1 and goes into batch 1.
            Assert.Equal("1:1", BancoDados.Valor<string>("select string_agg(numero || ':' || d.numerolote, ',') from conhecimento c left join documentoeletronicolote_documento d on d.numerosequenciadocumento = c.numero"));
            // The service creates type-23 endorsements for both released manifests, and these keep
            // the provisional numbers. 1000001 is accepted at 2; 1000002, which has no issue date,
            // is refused at 3.
            Assert.Equal("1000001:2,1000002:3", BancoDados.Valor<string>("select string_agg(numerodocumento || ':' || situacao, ',' order by sequencia) from averbacaoseguro where tipodocumento = 23"));
            Assert.Equal(new[] { "1", "2" }, ediws.Requisicoes.Where(x => x.Operacao == "Averbar").Select(x => x.Texto("pSequencia")));
            // Manifest 1000001 becomes 11, after 10. Its charter 1000005 becomes 4, after charter
            // 3, and numeroafretamento follows it; 1000002 keeps its number.
            Assert.Equal("10:,11:4,1000002:", BancoDados.Valor<string>("select string_agg(numero || ':' || coalesce(numeroafretamento::text, ''), ',' order by numero) from manifesto"));
            Assert.Equal("3,4", BancoDados.Valor<string>("select string_agg(numero::text, ',' order by numero) from afretamento"));
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where numerosequencia = 1000002 and mensagem like 'Houve erro no processo de Averbação%'"));
        }

        [Fact]
        public void AfretamentoSemParametrosDesfazNumeroDoManifesto()
        {
            // Without the type-1 parameters the charter cannot be numbered. The manifest's
            // numbering is rolled back with it, so 1000001 and its link to charter 1000005 stay as
            // seeded.
            BancoDados.Executar("delete from unidade_parametro where tipodocumento = 1");

            Turno();

            Assert.Equal("10,1000001,1000002", BancoDados.Valor<string>("select string_agg(numero::text, ',' order by numero) from manifesto"));
            Assert.Equal(1000005, BancoDados.Valor<int>("select numeroafretamento from manifesto where numero = 1000001"));
        }
    }
}
