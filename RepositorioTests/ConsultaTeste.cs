/*
 * Runs the manifestacao destinatario turn against a stub web service that is given the test
 * database's connection. The test then checks the exact order of requests, the errors logged and
 * their levels, and the single log file written.
 */
using System;
using System.IO;
using System.Linq;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using EDIWS = Repositorio.Stubs.EDIWS;
using Xunit;

namespace Repositorio.Tests
{
    public class ConsultaTeste
    {
        public ConsultaTeste()
        {
            BancoDados.Recriar();
        }

        [Fact]
        public void TurnoConsultaFiliaisEnviaLoteEBaixaManifestacao()
        {
            // Branch 2 has no CNPJ: the EDIWS refuses its query (CodigoRetorno false). Event 11 is in
            // the batch of event 10, so sending it again is refused as already processed.
            BancoDados.Executar(@"
                insert into grupo values (1, 'G', 1);
                insert into empresa (grupo, codigo, ativoinativo, utilizarmensagens) values (1, 1, 1, 0);
                insert into empresa_configuracao values (1, 1, 'CHAVE-WS', '0A1B2C');
                insert into filial values (1, 1, 1, 1, '03585974000920', 'SP', 'BRA'), (1, 1, 2, 1, null, 'RJ', 'BRA');
                insert into unidade values (1, 1, 1, 1, 1), (1, 1, 2, 1, 2), (1, 1, 2, 2, 1);
                insert into manifestacaodestinatario values (77, 1, 1, '35200103585974000920550010000000771000000770');
                insert into documentoeletronicoeventoregistrado (sequencia, codigousuario, tipodocumento, grupodocumento, empresadocumento, filialdocumento, unidadedocumento,
                    numerosequenciadocumento, situacaoevento, ambienteemissao, origem, numerolote, situacaoeventoespecifico, tipoinclusao)
                    values (10, 1, 143, 1, 1, 1, 1, 77, 1, 2, 1, 5, 1, 2), (11, 1, 143, 1, 1, 1, 1, 78, 1, 2, 1, 5, 1, 2);");
            // A fresh folder for each run, so the single-file check sees only this run's log; the
            // folder is deleted at the end.
            var pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "md_" + Guid.NewGuid().ToString("N"))).FullName;
            // Constructed before the three updates that point the service at the stub, turn on
            // file logging and set the log folder, which is passed as parameter @p0.
            new MDService("Pelvivio-MDService", "MANIFESTACAODESTINATARIO");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'http://localhost:8904/DrateVio/EDIWS/DrateVioVirtual2.asmx' where codigoservico = 1 and nomeparametro = 'UrlWSDrateviovirtual2'");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = 'true' where codigoservico = 1 and nomeparametro = 'logArquivo'");
            BancoDados.Executar("update manutencao.gerenciamentoservico_parametro set valorparametro = @p0 where codigoservico = 1 and nomeparametro = 'CaminhoLog'", pasta);
            var ediws = new EDIWS("http://localhost:8904/", BancoDados.Conexao);
            ediws.Iniciar();
            try
            {
                // One run covers both branches; the stub is stopped in finally before any check.
                Programa.Turnos(Enums.enuCodigoServico.MDService)[0].Acao();
            }
            finally
            {
                ediws.Parar();
            }

            // Expected order: branch 1 is queried, batch 5 is sent for event 10, manifestation 77
            // is downloaded, batch 5 is sent again for event 11, and only then is branch 2
            // queried. The first branch's refused work therefore does not stop the loop over
            // branches.
            Assert.Equal(new[]
            {
                "ConsultarNFeDestinatario(pGrupo=1, pEmpresa=1, pFilial=1, pUnidade=1)",
                "EnviarLoteDocumentoEletronicoLote(pChaveAcessoWS=CHAVE-WS, pGrupo=1, pEmpresa=1, pUF=SP, pTipoDocumento=143, pNumeroLote=5)",
                "DownloadNFeDestinatarioSeq(pGrupo=1, pEmpresa=1, pFilial=1, pSequencia=77)",
                "EnviarLoteDocumentoEletronicoLote(pChaveAcessoWS=CHAVE-WS, pGrupo=1, pEmpresa=1, pUF=SP, pTipoDocumento=143, pNumeroLote=5)",
                "ConsultarNFeDestinatario(pGrupo=1, pEmpresa=1, pFilial=2, pUnidade=2)"
            }, ediws.Requisicoes.Select(x => x.Operacao + "(" + string.Join(", ", x.Argumentos.Select(a => a.Key + "=" + a.Value)) + ")"));
            // The refused query for branch 2 is the only tipolog 2 entry; the refused resend is
            // logged with tipolog 3 instead.
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where codigoservico = 1 and tipolog = 2"));
            Assert.StartsWith("Erro (Retorno do EDIWS método \"ConsultarNFeDestinatario\" paramêtros(1,1,2,2))", BancoDados.Valor<string>("select mensagem from manutencao.logservico where tipolog = 2"));
            Assert.EndsWith("(1,1,SP, 143, 5): LOTE JÁ PROCESSADO", BancoDados.Valor<string>("select mensagem from manutencao.logservico where tipolog = 3 and mensagem like 'Retorno do EDIWS%'"));
            // The web service key goes out in the requests but is never written to the log table.
            Assert.Equal(0L, BancoDados.Valor<long>("select count(*) from manutencao.logservico where mensagem like '%CHAVE-WS%'"));
            // File logging produced exactly one file, named with the logMDService_ prefix.
            Assert.StartsWith("logMDService_", Path.GetFileName(Directory.GetFiles(pasta).Single()));
            Directory.Delete(pasta, true);
        }
    }
}
