/*
 * Exercises the XML distribution copy job end to end. Each test rebuilds the database and seeds
 * three stored electronic documents, plus the matching CT-e and outgoing invoice rows. It then
 * queues items with Fila, adjusts the job's settings with Parametro and runs the first turn from
 * Programa.Turnos once. The assertions inspect the files written under a per-test temporary
 * folder, the zip received by the FTP server and the queue rows left behind. Settings are plain
 * updates, so they are written only after the job object has been constructed.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using Repositorio.Util;
using Xunit;

namespace Repositorio.Tests
{
    public class CopiaXmlDistribuicaoTeste : IDisposable
    {
        // The FTP server of .ci/vsftpd.conf (started by .ci/run): anonymous uploads land in /srv/ftp/entrada.
        const string PastaFtp = "/srv/ftp/entrada";
        /// <summary>
        /// Access keys shared by the seeded documents and the queue items; each expected file name
        /// is one of these keys followed by -cte, -nfe or -canc.
        /// </summary>
        const string Cte = "35240599888777000166570010000001001000001001", Nfe = "35240599888777000166550010000002001000002001", Canc = "35240599888777000166570010000001021000001021";
        /// <summary>
        /// Unique per instance, and xUnit builds a new instance for each test, so the two tests
        /// never write into the same folder.
        /// </summary>
        readonly string pasta = Path.Combine(Path.GetTempPath(), "xmldistribuicao_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Taken before any turn runs, so the zip check can reject archives left in the FTP folder
        /// by earlier runs.
        /// </summary>
        readonly DateTime inicio = DateTime.Now;

        public CopiaXmlDistribuicaoTeste()
        {
            BancoDados.Recriar();
            // The CT-e and invoice rows share series 1 and number 102 with every item Fila queues.
            // The third document carries cancellation data but its XML has no sender, yet its
            // event file is expected under the CNPJ held as the conhecimento sender.
            BancoDados.Executar(@"
                insert into xmldocumentoeletronico (grupo, empresa, filial, sequencia, tipodocumento, versaolayout, chaveacesso, conteudoxml, tipoinclusao, operacao, geradodocumentoidee, dtcancelamento, numeroprotocolocancelamento, motivocancelamento) values
                    (1, 1, 1, 1, 6, '3.00', @p0, '<cteProc xmlns=""http://www.portalfiscal.inf.br/cte""><CTe><infCte><rem><CNPJ>11222333000144</CNPJ></rem></infCte></CTe></cteProc>', 1, 1, 2, null, null, null),
                    (1, 1, 1, 2, 12, '4.00', @p1, '<nfeProc xmlns=""http://www.portalfiscal.inf.br/nfe""><NFe><infNFe><dest><CPF>12345678909</CPF></dest></infNFe></NFe></nfeProc>', 1, 1, 2, null, null, null),
                    (1, 1, 1, 3, 6, '3.00', @p2, '<cteProc/>', 1, 1, 2, '2024-05-06 10:00', 135240000000003, 'Erro na emissao');
                insert into conhecimento (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, tipoinclusao, remetente) values (1, 1, 1, 1, 0, 1, 102, 1, '11222333000144');
                insert into notafiscalsaida (grupo, empresa, filial, unidade, cnpjcpfcodigoemissor, diferenciadornumero, serie, numero, tipoinclusao, cnpjcpfcodigo) values (1, 1, 1, 1, '99888777000166', 0, 1, 102, 1, '55666777000188');", Cte, Nfe, Canc);
            // Parametro only updates existing rows, so the settings are written after this
            // construction; an update that matches no row changes nothing and raises no error.
            new Pelvivio_XMLDISTRIBUICAOService("Pelvivio_XMLDistribuicaoService", "ServicoCopiaXMLDistribuicao");
            Parametro("XMLDistribuicao_Salvar", "true");
            Parametro("XMLDistribuicao_Caminho", pasta);
            Parametro("FTP_Enviar", "true");
            Parametro("FTP_Endereco", "localhost:2109/entrada");
            Parametro("FTP_Usuario", "anonymous");
            Parametro("TempoCompactacaoArquivo", "0");
            // The test host's base folder has no trailing '/', unlike the program's: the job's zip
            // folder (base + \TEMP\) then is not the parent of its temporary one (base + TEMP\...).
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP"));
        }

        public void Dispose()
        {
            // Guarded because a failing turn may never create the folder, and Directory.Delete
            // throws on a missing path.
            if (Directory.Exists(pasta)) Directory.Delete(pasta, true);
        }

        static void Parametro(string nome, string valor)
        {
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = @p1 where codigoservico = 8 and nomeparametro = @p0", nome, valor);
        }

        static void Fila(long sequencia, int tipo, int tipodocumento, string chave)
        {
            // Queues a pending item (situacao 1) with a fixed branch, lot, emitter and series 1 /
            // number 102; the expected -canc files show tipo 1 asks for the document and tipo 2
            // for its cancellation.
            BancoDados.Executar(@"insert into manutencao.filaxmldistribuicao (sequencia, situacao, tipo, tipodocumento, grupo, empresa, filial, unidade, numerolote, chaveacesso, sequenciaevento, cnpjcpfcodigoemissor, diferenciadornumero, serie, numero)
                values (@p0, 1, @p1, @p2, 1, 1, 1, 1, 10, @p3, 1, '99888777000166', 0, 1, 102)", sequencia, tipo, tipodocumento, chave);
        }

        [Fact]
        public void TurnoGravaOsXmlNasPastasEEnviaUmZipAoFtp()
        {
            Fila(1, 1, 6, Cte);
            Fila(2, 1, 12, Nfe);
            Fila(3, 2, 6, Canc);

            var turnos = Programa.Turnos(Enums.enuCodigoServico.Pelvivio_XMLDISTRIBUICAOService);
            // The job is scheduled every 5 minutes; the assertions right after rely on Acao
            // finishing its whole pass before returning.
            Assert.Equal(5, turnos[0].Minutos);
            turnos[0].Acao();

            Assert.True(File.Exists(Path.Combine(pasta, "CTe", "11222333000144", Cte + "-cte.xml")));
            Assert.True(File.Exists(Path.Combine(pasta, "NFe", "12345678909", Nfe + "-nfe.xml")));
            var evento = XDocument.Load(Path.Combine(pasta, "CTe", "11222333000144", Canc + "-canc.xml"));
            // The cancellation file is an event built from stored columns:
            // numeroprotocolocancelamento becomes nProt and motivocancelamento becomes xJust, each
            // occurring exactly once in the CT-e namespace, since Single throws otherwise.
            Assert.Equal("110111 135240000000003 Erro na emissao", string.Join(" ", new[] { "tpEvento", "nProt", "xJust" }.Select(n => evento.Descendants(XName.Get(n, "http://www.portalfiscal.inf.br/cte")).Single().Value)));

            // Takes the newest archive by write time, because the FTP folder outlives the test and
            // may hold zips from earlier runs.
            var zip = new DirectoryInfo(PastaFtp).GetFiles("*_XmlCompactado.zip").OrderBy(f => f.LastWriteTime).Last();
            Assert.True(zip.LastWriteTime >= inicio);
            var recebidos = Path.Combine(pasta, "recebidos");
            Directory.CreateDirectory(recebidos);
            Arquivo.DescompactarZip(zip.FullName, recebidos);
            // All three XML files travel in one zip; sorting by name puts the NF-e first for these
            // keys, and the CT-e before its cancellation.
            Assert.Equal(new[] { Nfe + "-nfe.xml", Cte + "-cte.xml", Canc + "-canc.xml" }, Directory.GetFiles(recebidos).Select(Path.GetFileName).OrderBy(n => n));
            // With ExcluirItemFilaAposProcessado left as seeded, processed items stay in the
            // queue, marked situacao 2.
            Assert.Equal(3L, BancoDados.Valor<long>("select count(*) from manutencao.filaxmldistribuicao where situacao = 2"));
        }

        [Fact]
        public void CancelamentoGravaOEventoGuardadoENadaSemEle()
        {
            // The reason holds & and <, so loading the event with XDocument and reading xJust back
            // proves the text was escaped rather than written raw.
            BancoDados.Executar("update xmldocumentoeletronico set dtcancelamento = '2024-05-07 08:00', numeroprotocolocancelamento = 135240000000004, motivocancelamento = 'Nota & <duplicada>' where chaveacesso = @p0", Nfe);
            // Item 0 lacks its series: it is left in the queue, and so is item 2, whose CT-e has no
            // cancellation.
            Fila(0, 2, 12, Nfe);
            // Runs while item 0 is the only queue row, so only it loses its series; items 1 and 2
            // are added afterwards with series 1.
            BancoDados.Executar("update manutencao.filaxmldistribuicao set serie = null");
            Fila(1, 2, 12, Nfe);
            Fila(2, 2, 6, Cte);
            Parametro("FTP_Enviar", "false");
            Parametro("ExcluirItemFilaAposProcessado", "true");

            Programa.Turnos(Enums.enuCodigoServico.Pelvivio_XMLDISTRIBUICAOService)[0].Acao();

            // The folder is the cnpjcpfcodigo of the outgoing invoice row, not the CPF inside the
            // NF-e XML that names the document folder in the other test.
            var evento = XDocument.Load(Path.Combine(pasta, "NFe", "55666777000188", Nfe + "-canc.xml"));
            Assert.Equal(Nfe + " Nota & <duplicada>", string.Join(" ", new[] { "chNFe", "xJust" }.Select(n => evento.Descendants(XName.Get(n, "http://www.portalfiscal.inf.br/nfe")).Single().Value)));
            // The CT-e row has no cancellation data, so no event file may appear.
            Assert.False(File.Exists(Path.Combine(pasta, "CTe", "11222333000144", Cte + "-canc.xml")));
            // Item 1 was deleted once processed; items 0 and 2 remain pending with situacao 1.
            Assert.Equal("0:1 2:1", BancoDados.Valor<string>("select string_agg(sequencia || ':' || situacao, ' ' order by sequencia) from manutencao.filaxmldistribuicao"));
        }
    }
}
