/*
 * Runs the DF-e download job against the NFeDistribuicaoDFe server from Repositorio.Stubs, which
 * answers from the files of the DFe folder. The constructor makes a self-signed certificate and
 * puts it in the current user's personal store. It records the certificate's serial number on the
 * company so the job can locate it, and Dispose removes it again. Each test starts the server,
 * runs the job's first turn and checks three things: the stored documents, the last NSU kept for
 * the branch, and the status codes the server answered.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using NFeDistribuicaoDFe = Repositorio.Stubs.NFeDistribuicaoDFe;
using Xunit;

namespace Repositorio.Tests
{
    /// <summary>
    /// Pelvivio_DFE4Service against the distribution stand-in serving DFe/ (NF-e 101 and 102, then
    /// the cancellation of 101), with a certificate of its own (Mono's makecert) in CurrentUser/My
    /// whose serial is the company's.
    /// </summary>
    public class DownloadDFeTeste : IDisposable
    {
        /// <summary>
        /// Folder the server reads its answers from; the first test also reads its NF-e files to
        /// compare them with the stored XML.
        /// </summary>
        private readonly string pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DFe");
        /// <summary>
        /// Kept in a field so Dispose can remove this exact certificate from the store.
        /// </summary>
        private readonly X509Certificate2 certificado;

        public DownloadDFeTeste()
        {
            BancoDados.Recriar();
            var arquivo = Path.GetTempFileName();
            // makecert with -r writes a self-signed certificate into the empty temporary file;
            // WaitForExit ensures the file is complete before it is loaded and deleted.
            Process.Start(new ProcessStartInfo("makecert", "-r -n \"CN=TRANSPORTADORA TESTE LTDA:44555666000181\" " + arquivo) { UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();
            certificado = new X509Certificate2(arquivo);
            File.Delete(arquivo);
            using (var repositorio = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                repositorio.Open(OpenFlags.ReadWrite);
                repositorio.Add(certificado);
            }

            new Pelvivio_DFE4Service("Pelvivio_DFE4Service", "ServicoDownLoadXML");
            // The serial number links the company to the certificate, and the branch CNPJ matches
            // the one in the certificate's subject; the code 6 settings exist once the job has
            // been constructed.
            BancoDados.Executar(@"
                update manutencao.gerenciamentoservico_parametro set valorparametro = 'homologacao' where codigoservico = 6 and nomeparametro = 'ambienteEmissao';
                update manutencao.gerenciamentoservico_parametro set valorparametro = 'http://localhost:8905/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx' where codigoservico = 6 and nomeparametro = 'urlWSNFeDistribuicao_Homologacao';
                insert into empresa (grupo, codigo, ativoinativo, utilizarmensagens) values (1, 1, 1, 0);
                insert into empresa_configuracao (grupo, empresa, numeroserialcertificadodigital) values (1, 1, @p0);
                insert into filial values (1, 1, 1, 1, '44555666000181', 'SP', 'BRA');
                insert into filial_configuracao values (1, 1, 1, null);", certificado.SerialNumber);
        }

        public void Dispose()
        {
            using (var repositorio = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                repositorio.Open(OpenFlags.ReadWrite);
                repositorio.Remove(certificado);
            }
        }

        [Fact]
        public void TurnoGuardaAsNFeOCancelamentoEOUltimoNSU()
        {
            var sefaz = new NFeDistribuicaoDFe("http://localhost:8905/", pasta, 2);
            sefaz.Iniciar();
            try
            {
                var turnos = Programa.Turnos(Enums.enuCodigoServico.Pelvivio_DFE4Service);
                Assert.Equal(5, turnos[0].Minutos);
                turnos[0].Acao();

                // File lines are joined without separators, so each stored XML must equal its file
                // with the line breaks removed and carry the expected emitter.
                foreach (var arquivo in Directory.GetFiles(pasta, "*-nfe-*.xml"))
                    Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from xmldocumentoeletronico where conteudoxml = @p0 and tipodocumento = 12 and cnpjcpfcodigoemissor = '11222333000181'", string.Concat(File.ReadAllLines(arquivo))));
                // Three characters from position 32 of each key give the note number: 101 carries
                // the cancellation date, protocol and reason, while 102 has none, which concat_ws
                // simply skips.
                Assert.Equal("101|2024-05-10 14:30:00|135240000001011|Pedido cancelado pelo cliente;102", BancoDados.Valor<string>(
                    "select string_agg(concat_ws('|', substr(chaveacesso, 32, 3), dtcancelamento, numeroprotocolocancelamento, motivocancelamento), ';' order by chaveacesso) from xmldocumentoeletronico"));
                // The last NSU is stored zero-padded to 15 digits.
                Assert.Equal("000000000000003", BancoDados.Valor<string>("select ultimonsu from filial_configuracao"));

                // A second pass must add no rows; across both passes the server saw three
                // requests, the last one answered 137.
                turnos[0].Acao();
                Assert.Equal(2L, BancoDados.Valor<long>("select count(*) from xmldocumentoeletronico"));
                Assert.Equal(new[] { "138", "138", "137" }, sefaz.Requisicoes.Select(x => x.Resposta.Substring(6, 3)));
            }
            finally
            {
                sefaz.Parar();
            }
        }

        [Fact]
        public async Task RespostaDiferenteDe138EncerraOTurnoDaFilial()
        {
            var sefaz = new NFeDistribuicaoDFe("http://localhost:8905/", pasta, 1) { ConsultasPorHora = 1 };
            sefaz.Iniciar();
            try
            {
                var turno = Programa.Turnos(Enums.enuCodigoServico.Pelvivio_DFE4Service)[0];
                var acao = Task.Run(turno.Acao);
                // Acao runs on a worker, so a turn that never ends fails the test after 60 seconds
                // instead of hanging it; Same checks the action finished first.
                Assert.Same(acao, await Task.WhenAny(acao, Task.Delay(TimeSpan.FromSeconds(60))));

                // After the 656 answer the pass makes no further request, and the last NSU stays
                // at the one received before it.
                Assert.Equal(new[] { "138", "656" }, sefaz.Requisicoes.Select(x => x.Resposta.Substring(6, 3)));
                Assert.Equal("000000000000001", BancoDados.Valor<string>("select ultimonsu from filial_configuracao"));
            }
            finally
            {
                sefaz.Parar();
            }
        }
    }
}
