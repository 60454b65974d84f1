/*
 * Checks the auditing turn: its 10-minute interval, the version setting it writes from the version
 * row, and per-field detail rows that it generates from raw audit rows only once.
 */
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using Xunit;

namespace Repositorio.Tests
{
    public class AuditoriaTeste
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts on a freshly rebuilt
        /// database.
        /// </summary>
        public AuditoriaTeste()
        {
            BancoDados.Recriar();
        }

        [Fact]
        public void TurnoAtualizaVersaoEGeraDetalhesUmaVezSo()
        {
            BancoDados.Executar(@"
                create table cliente (id integer, nome text);
                insert into aboutvalsalio values (1, '3', '2', '10');
                insert into auditoriadetalhe_controle values ('cliente', 0, true, true);
                insert into auditoria (tabela, operacao, valoranterior, valornovo) values
                    ('cliente', 'I', null, '{""id"": 1, ""nome"": ""A""}'),
                    ('cliente', 'U', '{""id"": 1, ""nome"": ""A""}', '{""id"": 1, ""nome"": ""B""}'),
                    ('cliente', 'D', '{""id"": 1, ""nome"": ""B""}', null);");

            var turnos = Programa.Turnos(Enums.enuCodigoServico.PelvivioAuditoria);
            Assert.Equal(10, turnos[0].Minutos);
            turnos[0].Acao();

            Assert.Equal("3.2.10", BancoDados.Valor<string>("select valorparametro from manutencao.gerenciamentoservico_parametro where codigoservico = 19 and nomeparametro = 'VersaoDratevio'"));
            Assert.False(BancoDados.Valor<bool>("select modificado from auditoriadetalhe_controle where tabela = 'cliente'"));
            // Details are ordered by sequencia, then by field. The insert gives one row per field
            // with only the new value. The update gives only the changed field nome, as old>new.
            // The delete gives one row per field with the old value followed by >.
            Assert.Equal("I:id=1 I:nome=A U:nome=A>B D:id=1> D:nome=B>", BancoDados.Valor<string>(
                "select string_agg(operacao || ':' || campo || '=' || coalesce(valoranterior || '>', '') || coalesce(valornovo, ''), ' ' order by sequencia, campo) from auditoriadetalhe where tabela = 'cliente'"));

            // The first run cleared modificado, so a second run adds nothing and the count stays
            // at those five rows.
            turnos[0].Acao();
            Assert.Equal(5L, BancoDados.Valor<long>("select count(*) from auditoriadetalhe"));
        }
    }
}
