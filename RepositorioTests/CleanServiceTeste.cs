/*
 * Runs the cleanup turn with two deletion schedules for today and checks that only the active
 * schedule deletes, and only rows older than its limit.
 */
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using Xunit;

namespace Repositorio.Tests
{
    public class CleanServiceTeste
    {
        public CleanServiceTeste()
        {
            BancoDados.Recriar();
        }

        [Fact]
        public void TurnoExcluiRegistrosAntigosDosAgendamentosDeHoje()
        {
            // teste has 100 rows dated 40 days back plus 10 current rows; teste_folga has 5 old
            // rows. Both schedules name column dt with the same values, but the second has 0 in
            // the seven flag columns where the first has 1.
            BancoDados.Executar(@"
                create table teste (id serial, dt timestamp);
                insert into teste (dt) select now() - interval '40 days' from generate_series(1, 100);
                insert into teste (dt) select now() from generate_series(1, 10);
                create table teste_folga (id serial, dt timestamp);
                insert into teste_folga (dt) select now() - interval '40 days' from generate_series(1, 5);
                insert into agendamentodelecaoregistro values
                    (1, 1, 1, 1, 1, 1, 1, 1, 1, current_date, current_date + interval '23:59:59', 'teste', 'dt', 30, 40, 0, null),
                    (2, 1, 0, 0, 0, 0, 0, 0, 0, current_date, current_date + interval '23:59:59', 'teste_folga', 'dt', 30, 40, 0, null);");
            // Constructed before the update that turns on debug logging; the last check reads,
            // from the service row, the name given here.
            new CleanService("CleanService", "ServicoLimpeza");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'true' where codigoservico = 2 and nomeparametro = 'logDebug'");

            var turnos = Programa.Turnos(Enums.enuCodigoServico.CleanService);
            Assert.Equal(15, turnos[0].Minutos);
            turnos[0].Acao();

            // The checks wait for the schedule's closing log message, for up to 60 seconds, before
            // counting rows.
            BancoDados.Esperar("select count(*) from manutencao.logservico where mensagem like 'Finalizando agendamento%'", 60);

            // Only the 100 old rows of teste are gone; its 10 current rows stay, and teste_folga
            // keeps all 5 of its rows.
            Assert.Equal(10L, BancoDados.Valor<long>("select count(*) from teste"));
            Assert.Equal(5L, BancoDados.Valor<long>("select count(*) from teste_folga"));
            Assert.Equal("CleanService", BancoDados.Valor<string>("select nome from manutencao.gerenciamentoservico where codigoservico = 2"));
            Assert.Equal(4L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 2 and tipolog = 1 and mensagem like 'Os registros da tabela teste foram excluidos%'"));
        }
    }
}
