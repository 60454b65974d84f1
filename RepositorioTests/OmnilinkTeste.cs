/*
 * Tests the tracker-integration service against a local OmnilinkIAS feed that serves a folder's
 * XML files on the port set in cadastro_vinculo_parametro. The first turn, looped on a background
 * thread as the program would run it, stores each message in manutencao.xmlomnilink_ias and logs
 * any message it cannot store. The second turn purges old messages. A second test breaks the
 * parameter table to check that a failing read is logged rather than thrown.
 */
using System;
using System.IO;
using System.Threading;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using OmnilinkIAS = Repositorio.Stubs.OmnilinkIAS;
using Xunit;

namespace Repositorio.Tests
{
    public class OmnilinkTeste
    {
        public OmnilinkTeste()
        {
            BancoDados.Recriar();
        }

        [Fact]
        public void TurnosGravamMensagensDoRastreadorEExcluemAsAntigas()
        {
            // A new temporary folder on every run keeps files from earlier runs out of the feed.
            // File 4's 60-digit CodMsg is too long for its column and must fail on its own.
            var pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "omnilink_" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(pasta, "1.xml"), "<TeleEvento><CodMsg>101</CodMsg><Placa>ABC1234</Placa></TeleEvento>");
            File.WriteAllText(Path.Combine(pasta, "2.xml"), "<TeleEvento><CodMsg>102</CodMsg><Placa>ABC1234</Placa></TeleEvento>");
            File.WriteAllText(Path.Combine(pasta, "3.xml"), "<TeleEvento><CodMsg>104</CodMsg><Placa>XYZ9876</Placa></TeleEvento>");
            File.WriteAllText(Path.Combine(pasta, "4.xml"), "<TeleEvento><CodMsg>" + new string('9', 60) + "</CodMsg></TeleEvento>");
            // Port 8915 here has to match the port the feed listens on below.
            BancoDados.Executar("insert into cadastro_vinculo_parametro (grupo, empresa, cnpjcpfcodigo, vinculo, tiposervidorintegracaorastreadora, hostrastreadora, portarastreadora) values (1, 1, '03585974000920', 22, 6, 'localhost', 8915)");
            // Constructing the service registers its rows in
            // manutencao.gerenciamentoservico_parametro, so the update on the next line only finds
            // something to change after it.
            new PelvivioOmnilink_IAS("PelvivioOmnilink_IAS", "ServicoIntegracaoOmnilink_IAS");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = '50' where codigoservico = 16 and nomeparametro = 'TempoBuscarDadosServer '");
            var rastreador = new OmnilinkIAS(8915, pasta, 300);
            rastreador.Iniciar();

            var turnos = Programa.Turnos(Enums.enuCodigoServico.PelvivioOmnilink_IAS);
            // As the program runs it, with TempoPadraoProcessamento 0.
            var leitura = new Thread(() => { while (true) { turnos[0].Acao(); Thread.Sleep(100); } }) { IsBackground = true };
            leitura.Start();
            // Blocks until the oversized message's error has been logged, with 30 passed as the
            // limit.
            BancoDados.Esperar("select count(*) from manutencao.logservico where codigoservico = 16 and tipolog = 2 and mensagem like '%value too long%'", 30);

            // The feed closes and a new one comes up on the same port: the service reads it.
            rastreador.Parar();
            // The new feed serves a subfolder holding only message 105, so 105 can arrive only
            // through the reconnected feed.
            var pastaNova = Directory.CreateDirectory(Path.Combine(pasta, "nova")).FullName;
            File.WriteAllText(Path.Combine(pastaNova, "1.xml"), "<TeleEvento><CodMsg>105</CodMsg><Placa>XYZ9876</Placa></TeleEvento>");
            rastreador = new OmnilinkIAS(8915, pastaNova, 300);
            rastreador.Iniciar();
            BancoDados.Esperar("select count(*) from manutencao.xmlomnilink_ias where codmsg = '105'", 30);
            leitura.Abort();
            rastreador.Parar();

            Assert.Equal("101 102 104 105", BancoDados.Valor<string>("select string_agg(codmsg, ' ' order by sequencia) from manutencao.xmlomnilink_ias"));
            Assert.Equal("<TeleEvento><CodMsg>102</CodMsg><Placa>ABC1234</Placa></TeleEvento>", BancoDados.Valor<string>("select conteudoxml from manutencao.xmlomnilink_ias where codmsg = '102'"));
            // Only one 'value too long' row, although the loop ran many passes: the oversized
            // message was logged once, not on every pass.
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 16 and tipolog = 2 and mensagem like '%value too long%'"));

            // A message dated three days back; the second turn, whose Minutos is 360, removes it
            // and leaves the four recent ones.
            BancoDados.Executar("insert into manutencao.xmlomnilink_ias values (99, '199', '<TeleEvento/>', now() - interval '3 days', 1)");
            Assert.Equal(360, turnos[1].Minutos);
            turnos[1].Acao();
            Assert.Equal("101 102 104 105", BancoDados.Valor<string>("select string_agg(codmsg, ' ' order by sequencia) from manutencao.xmlomnilink_ias"));
        }

        [Fact]
        public void ErroAoLerARastreadoraEncerraOTurnoSemExporASenha()
        {
            // Renaming the table makes the turn's parameter read fail.
            BancoDados.Executar("alter table cadastro_vinculo_parametro rename to cadastro_vinculo_parametro_fora");
            Exception erro = null;
            var eventos = BancoDados.Eventos(() => erro = Record.Exception(() => Programa.Turnos(Enums.enuCodigoServico.PelvivioOmnilink_IAS)[0].Acao()));

            // The turn does not throw. It logs the failure as tipolog 2 naming the table, and the
            // captured events show the connection's host but not its password.
            Assert.Null(erro);
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 16 and tipolog = 2 and mensagem like '%cadastro_vinculo_parametro%'"));
            Assert.Contains("Conexao: Host=localhost", eventos);
            Assert.DoesNotContain("Password=repositorio", eventos);
        }
    }
}
