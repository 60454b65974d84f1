/*
 * Checks the simple-invoice import job against the files of a folder named in an EDI schedule row.
 * The test copies two fixture files into a fresh origin folder. It seeds the schedule with its
 * origin, backup and destination folders, plus the vehicle, manifest and parameter rows the import
 * looks up. After the first turn it reads back the pre-notes with their items and errors, and the
 * processed-interchange rows. It then puts one file back and runs again to check nothing is
 * imported twice.
 */
using System;
using System.IO;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using Xunit;

namespace Repositorio.Tests
{
    public class ImportaNotaTeste
    {
        public ImportaNotaTeste()
        {
            BancoDados.Recriar();
        }

        [Fact]
        public void TurnoImportaOsArquivosDaPastaUmaVezSo()
        {
            // A GUID-named root keeps runs apart; it is deleted at the end of the test.
            var pasta = Path.Combine(Path.GetTempPath(), "importanota" + Guid.NewGuid().ToString("N"));
            string origem = Path.Combine(pasta, "origem"), backup = Path.Combine(pasta, "backup"), destino = Path.Combine(pasta, "destino");
            Directory.CreateDirectory(origem);
            foreach (var nome in new[] { "fatura1.txt", "fatura2.txt" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportaNota", nome), Path.Combine(origem, nome));
            // fatura1: invoice 123, ABC1D23, two passages; fatura2: invoice 456, XYZ9W87 (no veiculo row).
            BancoDados.Executar(@"
                insert into ediprogramacao values (7, 1, 1, 1, 1, '11222333000144', 5, 1, 99, @p0, @p1, @p2);
                insert into unidade_parametro (grupo, empresa, filial, unidade, tipodocumento, emitirdocumentoeletronico, contingenciadocumentoeletronico, diferenciadornumeropadrao) values (1, 1, 1, 1, 30, 0, 0, 4);
                insert into cadastro_vinculo_parametrotipodocumento (grupo, empresa, cnpjcpfcodigo, vinculo, tipodocumento, produtopadraoimportacaopedagio) values (1, 1, '11222333000144', 2, 30, 500);
                insert into empresa_parametro (grupo, empresa, tipodocumento, buscarmotorista, utilizarcentrocustoedictf) values (1, 1, 30, 2, 2);
                insert into veiculo (placa, empresalocado, filiallocado, unidadelocado, centrocusto) values ('ABC1D23', 1, 1, 1, 310);
                insert into manifesto (grupo, empresa, filial, unidade, diferenciadornumero, serie, numero, dtemissao, semaforo, tipoinclusao, veiculo, carreta1, motorista, pagamentoeletronicofrete)
                    values (1, 1, 1, 1, 1, 1, 10, '2024-01-04', 1, 1, 'CAV0001', 'ABC1D23', '55544433322', 0);", origem, backup, destino);

            var turnos = Programa.Turnos(Enums.enuCodigoServico.PelvivioImportaNotaFiscalSImples);
            turnos[0].Acao();

            // One pre-note per passage. ABC1D23 is carreta1 of a manifest, which gives the driver
            // and cost centre 310 with status 1. XYZ9W87 has no veiculo row, so it gets status 3
            // and an error, and concat_ws drops its null columns.
            Assert.Equal("123:ABC1D23:2024-01-05 10:30:00:12.5000:1:55544433322:2024-01-31:12.5000:310"
                + " | 123:ABC1D23:2024-01-06 11:45:00:7.3000:1:55544433322:2024-01-31:7.3000:310"
                + " | 456:XYZ9W87:2024-01-10 08:00:00:20.0000:3:20.0000:Placa XYZ9W87 não cadastrada", BancoDados.Valor<string>(@"
                select string_agg(concat_ws(':', n.numero, n.veiculo, n.dtemissao, n.valortotal, n.status, n.motorista, n.dtvencimento::date, i.valorunitario, i.centrocusto, e.mensagem), ' | ' order by n.numero, n.dtemissao)
                from pre_notafiscalsimples n join pre_notafiscalsimples_item i on i.idnota = n.id left join pre_notafiscalsimples_erro e on e.idnota = n.id"));
            // Characters 27 to 35 of each interchange identifier hold the invoice number padded to
            // nine digits, one row per file.
            Assert.Equal("000000123,000000456", BancoDados.Valor<string>("select string_agg(substr(identificacaointercambio, 27, 9), ',' order by identificacaointercambio) from ediprocessado"));
            // Processed files leave the origin and are copied to both backup and destination.
            Assert.Empty(Directory.GetFiles(origem));
            foreach (var nome in new[] { "fatura1.txt", "fatura2.txt" })
                Assert.True(File.Exists(Path.Combine(backup, nome)) && File.Exists(Path.Combine(destino, nome)));

            File.Copy(Path.Combine(backup, "fatura1.txt"), Path.Combine(origem, "fatura1.txt"));
            turnos[0].Acao();

            // Entries 1 and 2 come from the first turn and entry 3 from the second, which refuses
            // the repeated file.
            Assert.Equal("1,2,3", BancoDados.Valor<string>("select string_agg(id::text, ',' order by id) from ediprogramacao_log where sequenciaprogramacao = 7"));
            Assert.Equal("Arquivo: fatura1.txt já importado", BancoDados.Valor<string>("select mensagem from ediprogramacao_log where id = 3"));
            // Still three pre-notes, so the second turn added none.
            Assert.Equal(3L, BancoDados.Valor<long>("select count(*) from pre_notafiscalsimples"));
            Directory.Delete(pasta, true);
        }
    }
}
