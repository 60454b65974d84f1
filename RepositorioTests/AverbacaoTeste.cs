/*
 * Runs the averbacao turn twice against a stub web service and checks which records it sends,
 * which it skips, and where each record's situacao ends.
 */
using System.Linq;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using Xunit;
using EDIWS = Repositorio.Stubs.EDIWS;

namespace Repositorio.Tests
{
    public class AverbacaoTeste
    {
        public AverbacaoTeste()
        {
            BancoDados.Recriar();
        }

        [Fact]
        public void TurnoAverbaPendentesForaDeManifestoEFalhasReprocessaveis()
        {
            // Records 1 and 2 are pending (situacao 1) and an hour old. Records 3 and 4 failed
            // (situacao 3) with error codes 101 and 900, which are listed in
            // averbacaoseguro_listaerro with different values. Record 5 is pending but created
            // now. Record 2's document number 11 also appears in manifesto_composicao.
            BancoDados.Executar(@"
                insert into empresa_configuracao (grupo, empresa, chaveacessowebservicedocumentoeletronico) values (1, 1, 'CHAVEWS');
                insert into averbacaoseguro_listaerro values ('101', 1), ('900', 2);
                insert into averbacaoseguro (grupo, empresa, sequencia, dtinc, tipodocumento, filialdocumento, unidadedocumento, diferenciadornumerodocumento, seriedocumento, numerodocumento, dtemissaodocumento, situacao, xmlretorno) values
                    (1, 1, 1, now() - interval '1 hour', 6, 1, 1, 1, 1, 10, now(), 1, null),
                    (1, 1, 2, now() - interval '1 hour', 6, 1, 1, 1, 1, 11, now(), 1, null),
                    (1, 1, 3, now() - interval '1 hour', 6, 1, 1, 1, 1, 12, now(), 3, '<RETORNO><ERRO><ERRODETALHE><CODIGO>101</CODIGO></ERRODETALHE></ERRO></RETORNO>'),
                    (1, 1, 4, now() - interval '1 hour', 6, 1, 1, 1, 1, 13, now(), 3, '<RETORNO><ERRO><ERRODETALHE><CODIGO>900</CODIGO></ERRODETALHE></ERRO></RETORNO>'),
                    (1, 1, 5, now(), 6, 1, 1, 1, 1, 14, now(), 1, null);
                insert into manifesto_composicao values (1, 1, 1, 1, 1, 1, 5000, 6, 1, 1, 1, 1, 11);");
            // Constructed before the updates below, which change the service's settings to point
            // its averbacao URL at the stub and turn on debug logging.
            new AverbacaoService("AverbacaoService", "ServicoAverbacao");
            BancoDados.Executar(@"update manutencao.gerenciamentoservico_parametro set valorparametro = 'http://localhost:8906/DrateVio/EDIWS/Averbacao.asmx' where codigoservico = 3 and nomeparametro = 'UrlAverbacao';
                update manutencao.gerenciamentoservico_parametro set valorparametro = 'true' where codigoservico = 3 and nomeparametro = 'logDebug';");
            var ediws = new EDIWS("http://localhost:8906/");
            ediws.Iniciar();
            // The stub is stopped in finally, so its port is released even when an assertion
            // fails.
            try
            {
                var turno = Programa.Turnos(Enums.enuCodigoServico.AverbacaoService)[0];
                turno.Acao();
                turno.Acao();

                // Across both runs only records 1 and 3 reach the stub, once each. Record 2 is in
                // a manifest, 4's error code is not retried, and 5 is not picked up.
                Assert.Equal(new[] { "1", "3" }, ediws.Requisicoes.Where(x => x.Operacao == "Averbar").Select(x => x.Texto("pSequencia")).ToArray());
                // Records 1 and 3 end at situacao 2, records 2 and 5 stay at 1, and record 4 stays
                // at 3.
                Assert.Equal("1:2 2:1 3:2 4:3 5:1", BancoDados.Valor<string>("select string_agg(sequencia || ':' || situacao, ' ' order by sequencia) from averbacaoseguro"));
                Assert.Equal(2L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 3 and tipolog = 1 and mensagem like 'Documento averbado%'"));
                // The manifested record is logged again on each of the two runs, hence a count of
                // 2.
                Assert.Equal(2L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 3 and mensagem like 'Documento manifestado não será averbado%sequencia: 2.'"));
            }
            finally
            {
                ediws.Parar();
            }
        }
    }
}
