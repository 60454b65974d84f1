/*
 * Runs the electronic document import job once or twice against three servers from
 * Repositorio.Stubs. Unidocs and MultiCTe supply CT-e files, and EDIWS receives insurance
 * registrations. The constructor seeds one branch and unit with both automatic imports enabled and
 * credentials matching those the servers expect. It then points the job's URL settings at the
 * servers and starts them; Dispose stops them. The tests check the stored XML, the CT-e rows and
 * their cancellation, the registrations, and each server's recorded requests, including that a
 * second pass repeats nothing.
 */
using System;
using System.IO;
using System.Linq;
using Repositorio.Services.Maintenance;
using Repositorio.Servicos;
using Repositorio.Stubs;
using Programa = Repositorio.Servicos.Programa;
using Xunit;

namespace Repositorio.Tests
{
    /// <summary>
    /// IDEEService against the Unidocs, MultiCTe and EDIWS stand-ins, serving the CT-e files of
    /// IDEE/unidocs (CT-e 101 and 102 of shipper 44555666000181, and the cancellation of 101) and
    /// IDEE/multicte (CT-e 103), all issued on 2024-03-05 by branch 11222333000181.
    /// </summary>
    public class IDEETeste : IDisposable
    {
        /// <summary>
        /// Field initializers run per test, since xUnit builds a new instance for each, so every
        /// test starts with empty request lists; these credentials must equal those seeded in
        /// unidade_configuracao.
        /// </summary>
        private readonly Unidocs unidocs = new Unidocs("http://localhost:8908/", Pasta("unidocs"), "senha-unidocs");
        private readonly MultiCTe multicte = new MultiCTe("http://localhost:9008/", Pasta("multicte"), "token-multicte");
        private readonly EDIWS ediws = new EDIWS("http://localhost:9108/");

        public IDEETeste()
        {
            BancoDados.Recriar();
            // The company's EDIWS key is the one every registration request must carry in the
            // first test; users 7 and 8 are the inclusion users of the two sources.
            BancoDados.Executar(@"
                insert into filial (grupo, empresa, codigo, ativoinativo, cnpj, uf) values (1, 1, 1, 1, '11222333000181', 'SP');
                insert into empresa_configuracao (grupo, empresa, chaveacessowebservicedocumentoeletronico) values (1, 1, 'chave-ediws');
                insert into unidade_configuracao (grupo, empresa, filial, unidade, importacaoautomaticahbsis, ambienteemissaohbsis, consultardataespecificahbsis,
                    dtdataespecificahbsis, senhaautenticacaohbsis, somentedocumentonaoconsultadohbsis, usuarioinclusaodocumentohbsis, importacaoautomaticamulticte,
                    ambienteemissaomulticte, consultardataespecificamulticte, dtdataespecificamulticte, tokenmulticte, usuarioinclusaodocumentomulticte, importacaoautomaticaemail)
                    values (1, 1, 1, 1, 1, 2, 1, '2024-03-05', 'senha-unidocs', 0, 7, 1, 2, 1, '2024-03-05', 'token-multicte', 8, 0);
                insert into unidade_idee_embarcador values (1, 1, 1, 1, '44555666000181');");
            new IDEEService("Pelvivio-IDEEService", "ServicoImportacaoDocumentoEletronico");
            // One update fills four settings of service code 5, with EDIWS_RaizUrl taking the ELSE
            // branch; the rows exist because the job was constructed just before.
            BancoDados.Executar(@"
                update manutencao.gerenciamentoservico_parametro set valorparametro = case nomeparametro
                    when 'UrlHomologWSUnidocsAutenticacao' then 'http://localhost:8908/ws/WsAutenticacao?wsdl'
                    when 'UrlHomologWSUnidocsConsultaDownloadCTe' then 'http://localhost:8908/ws/WsConsultaDownloadCTe?wsdl'
                    when 'UrlHomologWSMultiCTe' then 'http://localhost:9008/webserviceintegracao/transportador/cte.svc?singlewsdl'
                    else 'http://localhost:9108/' end
                 where codigoservico = 5 and nomeparametro in ('UrlHomologWSUnidocsAutenticacao', 'UrlHomologWSUnidocsConsultaDownloadCTe', 'UrlHomologWSMultiCTe', 'EDIWS_RaizUrl')");
            unidocs.Iniciar();
            multicte.Iniciar();
            ediws.Iniciar();
        }

        public void Dispose()
        {
            unidocs.Parar();
            multicte.Parar();
            ediws.Parar();
        }

        /// <summary>
        /// The fixture folders sit beside the test assembly, so they resolve from the base
        /// directory.
        /// </summary>
        private static string Pasta(string nome)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IDEE", nome);
        }

        [Fact]
        public void TurnoImportaGeraCancelaEAverbaUmaVezSo()
        {
            var turnos = Programa.Turnos(Enums.enuCodigoServico.IDEEService);
            // The import is scheduled every 15 minutes.
            Assert.Equal(15, turnos[0].Minutos);
            turnos[0].Acao();

            // Only full cteProc documents are listed: the two from Unidocs get tipoinclusao 1, the
            // one from MultiCTe gets 2.
            Assert.Equal("35240311222333000181570010000001011000001014:1 35240311222333000181570010000001021000001020:1 35240311222333000181570010000001031000001035:2",
                BancoDados.Valor<string>("select string_agg(chaveacesso || ':' || tipoinclusao, ' ' order by chaveacesso) from xmldocumentoeletronico where conteudoxml like '%<cteProc%'"));
            // CT-e 101 takes the date and reason of its cancellation; the others show '-' through
            // coalesce.
            Assert.Equal("101:1:2024-03-05 15:30 Frete emitido em duplicidade 102:1:- 103:1:-", BancoDados.Valor<string>(
                "select string_agg(numero || ':' || tipoinclusao || ':' || coalesce(to_char(dtcancelamento, 'YYYY-MM-DD HH24:MI ') || motivocancelamento, '-'), ' ' order by numero) from conhecimento"));
            // Each CT-e is registered once (evento 1) and 101 again for its cancellation (evento
            // 2), all reaching situacao 2.
            Assert.Equal("101:1:2 101:2:2 102:1:2 103:1:2", BancoDados.Valor<string>(
                "select string_agg(numerodocumento || ':' || evento || ':' || situacao, ' ' order by numerodocumento, evento) from averbacaoseguro"));
            Assert.Equal(4, ediws.Requisicoes.Count(x => x.Operacao == "Averbar" && x.Texto("pChaveAcessoWS") == "chave-ediws"));
            // The session stored on the unit is the one sent as first argument in the last Unidocs
            // request, so the authenticated session is kept and reused.
            var sessao = BancoDados.Valor<string>("select idsessaohbsis from unidade_configuracao");
            Assert.Equal(sessao, unidocs.Requisicoes.Last().Argumentos.First().Value);

            // A second pass imports, generates and registers nothing more, and does not
            // authenticate again.
            turnos[0].Acao();
            Assert.Equal(3L, BancoDados.Valor<long>("select count(*) from xmldocumentoeletronico"));
            Assert.Equal(3L, BancoDados.Valor<long>("select count(*) from conhecimento"));
            Assert.Equal(4L, BancoDados.Valor<long>("select count(*) from averbacaoseguro"));
            Assert.Equal(4, ediws.Requisicoes.Count);
            Assert.Equal(1, unidocs.Requisicoes.Count(x => x.Operacao == "autenticar"));
        }

        [Fact]
        public void SessaoVencidaReautenticaECancelamentoSemAverbacaoNaoAverba()
        {
            // Starts from a session value the server does not accept, with no company EDIWS key.
            BancoDados.Executar("update unidade_configuracao set idsessaohbsis = 'vencida'; update empresa_configuracao set chaveacessowebservicedocumentoeletronico = null");
            Programa.Turnos(Enums.enuCodigoServico.IDEEService)[0].Acao();

            // Character 7 of each response holds the flag compared here: the query answered 1 is
            // followed by an authentication and a retried query, both answered 0.
            Assert.Equal("consultaDocumento:1 autenticar:0 consultaDocumento:0", string.Join(" ", unidocs.Requisicoes.Take(3).Select(x => x.Operacao + ":" + x.Resposta.Substring(7, 1))));
            // The new session is the text after the last '=' in the authentication response.
            Assert.Equal(unidocs.Requisicoes[1].Resposta.Split('=').Last(), BancoDados.Valor<string>("select idsessaohbsis from unidade_configuracao"));
            Assert.Equal(1L, BancoDados.Valor<long>("select count(*) from conhecimento where numero = 101 and dtcancelamento is not null"));
            // Without the key the three registrations stay at situacao 1, and no evento 2 row is
            // created for 101's cancellation.
            Assert.Equal("101:1:1 102:1:1 103:1:1", BancoDados.Valor<string>(
                "select string_agg(numerodocumento || ':' || evento || ':' || situacao, ' ' order by numerodocumento, evento) from averbacaoseguro"));
            // One request per CT-e, none for the cancellation.
            Assert.Equal(3, ediws.Requisicoes.Count);
        }

        [Fact]
        public void UnidadeSemFilialNaoImpedeAsOutrasNemExpoeASenha()
        {
            // Adds a unit of branch 9, which has no filial row, with only MultiCTe enabled.
            BancoDados.Executar(@"insert into unidade_configuracao (grupo, empresa, filial, unidade, importacaoautomaticahbsis, importacaoautomaticamulticte, ambienteemissaomulticte,
                consultardataespecificamulticte, tokenmulticte, importacaoautomaticaemail) values (1, 1, 9, 1, 0, 1, 2, 0, 'token-multicte', 0)");
            // Eventos collects the messages raised during the pass; the first unit's three
            // documents must still be imported in spite of the extra unit.
            var eventos = BancoDados.Eventos(() => Programa.Turnos(Enums.enuCodigoServico.IDEEService)[0].Acao());

            Assert.Equal(3L, BancoDados.Valor<long>("select count(*) from xmldocumentoeletronico"));
            // The connection is reported by host, and the password from the connection string must
            // not appear in any message.
            Assert.Contains("Conexao: Host=localhost", eventos);
            Assert.DoesNotContain("Password=repositorio", eventos);
        }
    }
}
