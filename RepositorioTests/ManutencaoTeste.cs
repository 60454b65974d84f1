/*
 * Covers the maintenance pieces shared by the jobs, with CleanService as host (service code 2).
 * RetornaValor and RetornaValorLista create a missing setting from its default and later read the
 * stored value. The service constructor runs its database action only on the first execution.
 * GravarLog writes only the log types that are switched on.
 */
using System.Linq;
using Repositorio.Services.Maintenance;
using Xunit;

namespace Repositorio.Tests
{
    /// <summary>
    /// The service settings (ConsultaParametro) and the service log (LogIncluir).
    /// </summary>
    public class ManutencaoTeste
    {
        public ManutencaoTeste()
        {
            BancoDados.Recriar();
            // Constructing CleanService creates its setting rows, which the tests below change or
            // delete.
            new CleanService("CleanService", "ServicoLimpeza");
        }

        [Fact]
        public void RetornaValorCriaParametroComPadraoEDepoisLeValorGravado()
        {
            var parametro = new ConsultaParametro();

            // The missing setting is created with default "3" and returned converted to int;
            // passing false stores visivel 2.
            Assert.Equal(3, parametro.RetornaValor(2, Enums.enuFormatoCampo.Integer, "Novo", "Descrição", "3", false));
            Assert.Equal(2, BancoDados.Valor<int>("select visivel from manutencao.gerenciamentoservico_parametro where codigoservico = 2 and nomeparametro = 'Novo'"));

            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = '7' where codigoservico = 2 and nomeparametro = 'Novo'");
            // Once the row exists, its stored value wins over the default.
            Assert.Equal(7, parametro.RetornaValor(2, Enums.enuFormatoCampo.Integer, "Novo", "Descrição", "3"));
        }

        [Fact]
        public void RetornaValorListaCriaListaComPadraoEDepoisLeTodosOsItens()
        {
            var parametro = new ConsultaParametro();

            // A missing list is created as a parameter with lista 1 and no value, and the default
            // becomes its only item.
            Assert.Equal(new object[] { 9 }, parametro.RetornaValorLista(2, Enums.enuFormatoCampo.Integer, "Lista", "Descrição", "9").ToArray());
            Assert.Equal(1, BancoDados.Valor<int>("select lista from manutencao.gerenciamentoservico_parametro where codigoservico = 2 and nomeparametro = 'Lista' and valorparametro is null"));

            BancoDados.Executar("insert into manutencao.gerenciamentoservico_parametro_lista values (2, 'Lista', '10')");
            // The default item plus the one inserted, sorted before comparing so the read order
            // does not matter.
            Assert.Equal(new object[] { 9, 10 }, parametro.RetornaValorLista(2, Enums.enuFormatoCampo.Integer, "Lista", "Descrição", "9").OrderBy(x => x).ToArray());
        }

        [Fact]
        public void PrimeiraExecucaoRodaAcaoDoServicoUmaVez()
        {
            // fnc_acao_servico records each call in acao; removing primeiraExecucao makes the next
            // construction count as the first.
            BancoDados.Executar(@"
                create table acao (codigoservico integer);
                create or replace function fnc_acao_servico(p_codigoservico integer) returns void language sql as 'insert into acao values (p_codigoservico)';
                delete from manutencao.gerenciamentoservico_parametro where nomeparametro = 'primeiraExecucao';");

            // Two constructions but one action call: the first sets primeiraExecucao to false, so
            // the second skips it.
            new CleanService("CleanService", "ServicoLimpeza");
            new CleanService("CleanService", "ServicoLimpeza");

            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from acao where codigoservico = 2"));
            Assert.Equal("false", BancoDados.Valor<string>("select valorparametro from manutencao.gerenciamentoservico_parametro where codigoservico = 2 and nomeparametro = 'primeiraExecucao'"));
        }

        [Fact]
        public void GravarLogGravaSomenteTiposLigados()
        {
            // With logDebug false the Debug entry is dropped; the Error entry is written with
            // tipolog 2 and its message in contexto.
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'false' where codigoservico = 2 and nomeparametro = 'logDebug'");
            var log = new LogIncluir(Enums.enuCodigoServico.CleanService, "CleanService", "ServicoLimpeza");

            log.GravarLog(Enums.enuTipoLog.Debug, "rotina", "depuração");
            log.GravarLog(Enums.enuTipoLog.Error, "rotina", "erro");

            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico"));
            Assert.Equal("erro", BancoDados.Valor<string>("select contexto from manutencao.logservico where codigoservico = 2 and tipolog = 2 and rotina = 'rotina'"));
        }
    }
}
