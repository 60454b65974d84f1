// Stand-in for the EDIWS, the product's own SOAP server that forwards documents to the tax
// authority, the insurers and the freight-payment administrators. It cannot be had, so this
// plain HttpListener on localhost answers the operations that the business classes call, under
// the paths they use (DrateVio/EDIWS/DrateVioVirtual2.asmx, PEF.asmx, Averbacao.asmx), as SOAP
// 1.1 with the namespaces and SOAPActions of the client proxies. Each answer is computed from
// the request and the database, and each operation makes in the database the change that the
// real server makes and the code reads back (a batch's situacao and receipt, an event's
// protocol, a contract's CIOT, an insurance row's situacao). Every request is recorded in
// Requisicoes and, when a file is given, appended to it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;
using Resultado = System.Action<System.Xml.XmlWriter>;

namespace Repositorio.Stubs
{
    public class EDIWS : ServidorSoap
    {
        private const string NamespaceDrateVioVirtual2 = "http://www.dratevio.example/ediws";
        private const string NamespaceDrateVio = "DrateVio";

        // Values of the situacao columns, as the business code reads them: the batch situation
        // (Enums.enuSituacaoDocumentoLote: Pendente, Enviado, Finalizado; APDA asks for the
        // receipt of a batch in situation 2), the insurance situation (Averbacao.cs: 1 pending,
        // 3 failed; 2 endorsed) and the manifestation event's specific situation once registered.
        public const int LotePendente = 1;
        public const int LoteEnviado = 2;
        public const int LoteFinalizado = 3;
        public const int AverbacaoAverbada = 2;
        public const int AverbacaoErro = 3;
        public const int EventoRegistrado = 2;

        /// <summary>The document type of the recipient's manifestation events (Consulta.cs).</summary>
        public const int TipoDocumentoEventoManifestacao = 143;

        /// <summary>Error codes that the insurer's refusal carries in xmlretorno (ERRODETALHE/CODIGO).</summary>
        public const string ErroAverbacaoSemNumeroDocumento = "101";
        public const string ErroAverbacaoSemDataEmissao = "102";

        private readonly string conexao;

        /// <summary>
        /// The toll routes known to the freight-payment administrator: route (trajeto) to the toll
        /// of a category-1 vehicle. BuscarValorValePedagio refuses a route that is not here.
        /// </summary>
        public Dictionary<int, decimal> TarifasTrajeto { get; private set; }

        /// <summary>
        /// prefixo: the HttpListener prefix (e.g. http://localhost:8930/); conexao: the database
        /// connection string (null: ConnDB of the running program's configuration);
        /// arquivoRegistro: a text file each request is appended to (null: none).
        /// </summary>
        public EDIWS(string prefixo, string conexao = null, string arquivoRegistro = null) : base(prefixo, arquivoRegistro)
        {
            this.conexao = conexao ?? ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString;
            TarifasTrajeto = new Dictionary<int, decimal>();
        }

        /// <summary>
        /// Reads routes from a text file, one "trajeto;tarifa" per line (tarifa with a dot).
        /// </summary>
        public void CarregarTarifas(string arquivo)
        {
            foreach (var linhaArquivo in File.ReadAllLines(arquivo))
            {
                var partes = linhaArquivo.Split(';');
                if (partes.Length < 2 || linhaArquivo.TrimStart().StartsWith("#")) continue;
                TarifasTrajeto[int.Parse(partes[0].Trim())] = decimal.Parse(partes[1].Trim(), CultureInfo.InvariantCulture);
            }
        }

        protected override bool Asmx { get { return true; } }

        protected override string Servico(string caminho)
        {
            return new[] { "DrateVioVirtual2.asmx", "PEF.asmx", "Averbacao.asmx" }.FirstOrDefault(x => caminho.EndsWith("/DrateVio/EDIWS/" + x, StringComparison.OrdinalIgnoreCase));
        }

        protected override string Namespace(string servico)
        {
            return servico == "DrateVioVirtual2.asmx" ? NamespaceDrateVioVirtual2 : NamespaceDrateVio;
        }

        protected override Resultado Atender(string servico, XmlElement operacao, Requisicao requisicao)
        {
            switch (servico + "/" + operacao.LocalName)
            {
                case "DrateVioVirtual2.asmx/ConsultarNFeDestinatario": return ConsultarNFeDestinatario(requisicao);
                case "DrateVioVirtual2.asmx/DownloadNFeDestinatarioSeq": return DownloadNFeDestinatarioSeq(requisicao);
                case "DrateVioVirtual2.asmx/EnviarLoteDocumentoEletronicoLote": return EnviarLoteDocumentoEletronicoLote(requisicao);
                case "DrateVioVirtual2.asmx/RetornoRecepcaoDocumentoEletronicoLote": return RetornoRecepcaoDocumentoEletronicoLote(requisicao);
                case "PEF.asmx/EnviarContratoFrete": return EnviarContratoFrete(requisicao);
                case "PEF.asmx/BuscarValorValePedagio": return BuscarValorValePedagio(requisicao);
                case "Averbacao.asmx/Averbar": return Averbar(requisicao);
                default: return null;
            }
        }

        #region DrateVioVirtual2.asmx

        /// <summary>
        /// Asks the tax authority for the NF-e addressed to the branch. Refused when the branch or
        /// the unit is not registered or active, or the company has no certificate configured.
        /// Changes nothing (the stand-in has no NF-e to find).
        /// </summary>
        private Resultado ConsultarNFeDestinatario(Requisicao r)
        {
            int grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa"), filial = r.Inteiro("pFilial"), unidade = r.Inteiro("pUnidade");
            var simples = new Func<bool, string, Resultado>((codigo, descricao) => Campos(r, "CodigoRetorno", codigo, "DescricaoRetorno", descricao));

            var cnpj = Valor("select cnpj from filial where grupo = @p0 and empresa = @p1 and codigo = @p2 and ativoinativo = 1", grupo, empresa, filial) as string;
            if (string.IsNullOrEmpty(cnpj))
                return simples(false, string.Format("Filial {0} do grupo {1}, empresa {2} não está cadastrada, ativa e com CNPJ.", filial, grupo, empresa));
            if (Valor("select 1 from unidade where grupo = @p0 and empresa = @p1 and filial = @p2 and codigo = @p3 and ativoinativo = 1", grupo, empresa, filial, unidade) == null)
                return simples(false, string.Format("Unidade {0} da filial {1} não está cadastrada ou ativa.", unidade, filial));
            if (string.IsNullOrEmpty(Certificado(grupo, empresa)))
                return simples(false, string.Format("Empresa {0} do grupo {1} não possui certificado digital configurado.", empresa, grupo));
            return simples(true, string.Format("Consulta de NF-e destinadas ao CNPJ {0} efetuada.", cnpj));
        }

        /// <summary>
        /// Downloads the NF-e of a recipient's manifestation. Refused when the manifestation does
        /// not exist for the group and company, has no access key, its manifestation event is not
        /// registered yet, or the company has no certificate.
        /// </summary>
        private Resultado DownloadNFeDestinatarioSeq(Requisicao r)
        {
            int grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa"), sequencia = r.Inteiro("pSequencia");
            var simples = new Func<bool, string, Resultado>((codigo, descricao) => Campos(r, "CodigoRetorno", codigo, "DescricaoRetorno", descricao));

            var linhas = Linhas("select chaveacesso from manifestacaodestinatario where sequencia = @p0 and grupo = @p1 and empresa = @p2", sequencia, grupo, empresa);
            if (linhas.Count == 0)
                return simples(false, string.Format("Manifestação do destinatário de sequência {0} não encontrada.", sequencia));
            var chave = linhas[0][0] as string;
            if (string.IsNullOrEmpty(chave))
                return simples(false, string.Format("Manifestação do destinatário de sequência {0} sem chave de acesso.", sequencia));
            if (Valor("select 1 from documentoeletronicoeventoregistrado where numerosequenciadocumento = @p0 and grupodocumento = @p1 and empresadocumento = @p2 and numeroprotocolo is not null", sequencia, grupo, empresa) == null)
                return simples(false, string.Format("Manifestação da NF-e {0} não registrada na SEFAZ.", chave));
            if (string.IsNullOrEmpty(Certificado(grupo, empresa)))
                return simples(false, string.Format("Empresa {0} do grupo {1} não possui certificado digital configurado.", empresa, grupo));
            return simples(true, string.Format("Download da NF-e {0} solicitado.", chave));
        }

        /// <summary>
        /// Sends a batch to the tax authority. Refused (2) when the access key is not the
        /// company's, the company has no certificate, the batch does not exist or has no
        /// documents; 3 when it was already sent. Otherwise (1, "LOTE ENVIADO"): a document batch
        /// becomes Enviado with its receipt number; the manifestation events of a 143 batch get
        /// their protocol and become registered.
        /// </summary>
        private Resultado EnviarLoteDocumentoEletronicoLote(Requisicao r)
        {
            string chave = r.Texto("pChaveAcessoWS"), uf = r.Texto("pUF");
            int grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa"), tipo = r.Inteiro("pTipoDocumento");
            long lote = r.Longo("pNumeroLote");
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => Campos(r, "SituacaoProcessamento", situacao, "Mensagem", mensagem));

            if (!ChaveValida(chave, grupo, empresa))
                return retorno(2, "CHAVE DE ACESSO INVÁLIDA");
            if (string.IsNullOrEmpty(Certificado(grupo, empresa)))
                return retorno(2, "EMPRESA SEM CERTIFICADO DIGITAL CONFIGURADO");

            if (tipo == TipoDocumentoEventoManifestacao)
            {
                var eventos = Linhas("select sequencia from documentoeletronicoeventoregistrado where grupodocumento = @p0 and empresadocumento = @p1 and numerolote = @p2 and numeroprotocolo is null order by sequencia", grupo, empresa, lote);
                if (eventos.Count == 0)
                    return Valor("select 1 from documentoeletronicoeventoregistrado where grupodocumento = @p0 and empresadocumento = @p1 and numerolote = @p2", grupo, empresa, lote) == null
                        ? retorno(2, "LOTE NÃO ENCONTRADO")
                        : retorno(3, "LOTE JÁ PROCESSADO");
                foreach (var evento in eventos)
                {
                    long sequencia = Convert.ToInt64(evento[0]);
                    Executar("update documentoeletronicoeventoregistrado set numeroprotocolo = @p0, dtregistroevento = now(), codigostatusresposta = 135, descricaostatusresposta = @p1, situacaoeventoespecifico = @p2, dtalt = now() where sequencia = @p3",
                             Protocolo("91", sequencia), "Evento registrado e vinculado a NF-e", EventoRegistrado, sequencia);
                }
                return retorno(1, "LOTE ENVIADO");
            }

            var lotes = Linhas("select situacao from documentoeletronicolote where grupo = @p0 and empresa = @p1 and uf = @p2 and tipodocumento = @p3 and numerolote = @p4", grupo, empresa, uf, tipo, lote);
            if (lotes.Count == 0)
                return retorno(2, "LOTE NÃO ENCONTRADO");
            var situacaoLote = lotes[0][0] == null ? (int?)null : Convert.ToInt32(lotes[0][0]);
            if (situacaoLote == LoteEnviado || situacaoLote == LoteFinalizado)
                return retorno(3, "LOTE JÁ PROCESSADO");
            if (Valor("select 1 from documentoeletronicolote_documento where grupo = @p0 and empresa = @p1 and uf = @p2 and tipodocumento = @p3 and numerolote = @p4", grupo, empresa, uf, tipo, lote) == null)
                return retorno(2, "LOTE SEM DOCUMENTOS");

            long recibo = long.Parse(CodigoUF(uf) + "1" + (lote % 1000000000000L).ToString("D12"));
            Executar("update documentoeletronicolote set situacao = @p0, numeroreciboentrega = @p1, dtenvio = now(), codigostatusenvio = 103, descricaostatusenvio = @p2, dtalt = now() where grupo = @p3 and empresa = @p4 and uf = @p5 and tipodocumento = @p6 and numerolote = @p7",
                     LoteEnviado, recibo, "Lote recebido com sucesso", grupo, empresa, uf, tipo, lote);
            return retorno(1, "LOTE ENVIADO");
        }

        /// <summary>
        /// Fetches the tax authority's answer to a sent batch by its receipt. Refused (2) when the
        /// access key is not the company's, no batch of that unit and type has the receipt, or the
        /// batch was not sent. A sent batch becomes Finalizado and its documents get their
        /// authorisation (100) and protocol: "LOTE PROCESSADO" (1); a finished one answers the
        /// same again (3).
        /// </summary>
        private Resultado RetornoRecepcaoDocumentoEletronicoLote(Requisicao r)
        {
            string chave = r.Texto("pChaveAcessoWS");
            int tipo = r.Inteiro("pTipoDocumento"), grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa"), filial = r.Inteiro("pFilial"), unidade = r.Inteiro("pUnidade");
            long recibo = r.Longo("pNumeroRecibo");
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => Campos(r, "SituacaoProcessamento", situacao, "Mensagem", mensagem));

            if (!ChaveValida(chave, grupo, empresa))
                return retorno(2, "CHAVE DE ACESSO INVÁLIDA");
            var lotes = Linhas("select uf, numerolote, situacao from documentoeletronicolote where grupo = @p0 and empresa = @p1 and tipodocumento = @p2 and filial = @p3 and unidade = @p4 and numeroreciboentrega = @p5",
                               grupo, empresa, tipo, filial, unidade, recibo);
            if (lotes.Count == 0)
                return retorno(2, "RECIBO NÃO ENCONTRADO");
            string uf = (string)lotes[0][0];
            long lote = Convert.ToInt64(lotes[0][1]);
            var situacaoLote = lotes[0][2] == null ? (int?)null : Convert.ToInt32(lotes[0][2]);
            if (situacaoLote == LoteFinalizado)
                return retorno(3, "LOTE PROCESSADO");
            if (situacaoLote != LoteEnviado)
                return retorno(2, "LOTE NÃO ENVIADO");

            foreach (var documento in Linhas("select sequencia from documentoeletronicolote_documento where grupo = @p0 and empresa = @p1 and uf = @p2 and tipodocumento = @p3 and numerolote = @p4", grupo, empresa, uf, tipo, lote))
            {
                int sequencia = Convert.ToInt32(documento[0]);
                Executar("update documentoeletronicolote_documento set codigostatusresposta = 100, descricaostatusresposta = @p0, numeroprotocolo = @p1, dtprocessamento = now(), dtalt = now() where grupo = @p2 and empresa = @p3 and uf = @p4 and tipodocumento = @p5 and numerolote = @p6 and sequencia = @p7",
                         "Autorizado o uso do documento", Protocolo(CodigoUF(uf), lote * 1000 + sequencia), grupo, empresa, uf, tipo, lote, sequencia);
            }
            Executar("update documentoeletronicolote set situacao = @p0, dtresposta = now(), codigostatusresposta = 104, descricaostatusresposta = @p1, dtalt = now() where grupo = @p2 and empresa = @p3 and uf = @p4 and tipodocumento = @p5 and numerolote = @p6",
                     LoteFinalizado, "Lote processado", grupo, empresa, uf, tipo, lote);
            return retorno(1, "LOTE PROCESSADO");
        }

        #endregion

        #region PEF.asmx

        /// <summary>
        /// Registers a freight-payment contract with its administrator. Refused (3) when the
        /// contract does not exist, already has a CIOT, or is not pending. Otherwise (2) the
        /// contract gets its CIOT number (numerociot).
        /// </summary>
        private Resultado EnviarContratoFrete(Requisicao r)
        {
            int grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa");
            long sequencia = r.Longo("pSequenciaPEF");
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => Campos(r, "SituacaoEnvio", situacao, "MensagemCompleta", mensagem));

            var contratos = Linhas("select situacao, numerociot from pagamentoeletronicofrete where grupo = @p0 and empresa = @p1 and sequencia = @p2", grupo, empresa, sequencia);
            if (contratos.Count == 0)
                return retorno(3, string.Format("Contrato de frete não encontrado, grupo: {0}, empresa: {1}, sequência: {2}.", grupo, empresa, sequencia));
            var ciot = contratos[0][1] as string;
            if (!string.IsNullOrEmpty(ciot))
                return retorno(3, string.Format("Contrato de frete já registrado, CIOT: {0}.", ciot));
            if (contratos[0][0] == null || Convert.ToInt32(contratos[0][0]) != LotePendente)
                return retorno(3, string.Format("Contrato de frete não está pendente, sequência: {0}.", sequencia));

            ciot = DateTime.Now.ToString("yy") + (sequencia % 10000000000L).ToString("D10");
            Executar("update pagamentoeletronicofrete set numerociot = @p0 where grupo = @p1 and empresa = @p2 and sequencia = @p3", ciot, grupo, empresa, sequencia);
            return retorno(2, string.Format("Contrato de frete registrado, CIOT: {0}.", ciot));
        }

        /// <summary>
        /// Asks the administrator for the toll of a route: the route's category-1 toll times the
        /// category's multiplier (categories 1 to 9). Refused (Erro, code other than "0") when the
        /// unit is not registered, the category is not 1 to 9, or the route is unknown.
        /// </summary>
        private Resultado BuscarValorValePedagio(Requisicao r)
        {
            int grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa"), filial = r.Inteiro("pFilial"), unidade = r.Inteiro("pUnidade");
            int trajeto = r.Inteiro("pTrajeto");
            string categoria = r.Texto("pCategoriaVeiculo");
            var retorno = new Func<string, string, decimal, Resultado>((codigo, mensagem, valor) =>
                Campos(r, "Erro", codigo != "0", "MensagemCompleta", mensagem, "CodigoMensagemAdministradora", codigo, "PedagioValor", valor, "AnttRntrcEquiparadoTac", false));

            if (Valor("select 1 from unidade where grupo = @p0 and empresa = @p1 and filial = @p2 and codigo = @p3", grupo, empresa, filial, unidade) == null)
                return retorno("1", string.Format("Unidade {0} da filial {1} não está cadastrada.", unidade, filial), 0m);
            int numeroCategoria;
            if (!int.TryParse(categoria, out numeroCategoria) || numeroCategoria < 1 || numeroCategoria > 9)
                return retorno("2", string.Format("Categoria de veículo inválida: {0}.", categoria), 0m);
            decimal tarifa;
            if (!TarifasTrajeto.TryGetValue(trajeto, out tarifa))
                return retorno("3", string.Format("Rota {0} não cadastrada na administradora.", trajeto), 0m);

            decimal[] multiplicador = { 0m, 1m, 2m, 1.5m, 3m, 2m, 4m, 5m, 6m, 0.5m };
            var valorPedagio = decimal.Round(tarifa * multiplicador[numeroCategoria], 2);
            return retorno("0", string.Format("Valor do vale pedágio da rota {0}, categoria {1}: {2}.", trajeto, numeroCategoria, valorPedagio.ToString(CultureInfo.InvariantCulture)), valorPedagio);
        }

        #endregion

        #region Averbacao.asmx

        /// <summary>
        /// Sends an insurance row to the insurer. Refused without change (3) when the access key
        /// is not the company's or the row does not exist. Refused by the insurer (3) when the row
        /// has no document number or issue date: the row gets situacao 3 and xmlretorno with the
        /// error code. Otherwise (2) the row gets situacao 2; a row already endorsed answers 2
        /// again.
        /// </summary>
        private Resultado Averbar(Requisicao r)
        {
            string chave = r.Texto("pChaveAcessoWS");
            int grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa");
            long sequencia = r.Longo("pSequencia");
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => Campos(r, "SituacaoEnvio", situacao, "MensagemCompleta", mensagem));

            if (!ChaveValida(chave, grupo, empresa))
                return retorno(3, string.Format("Chave de acesso do EDIWS inválida para o grupo {0}, empresa {1}.", grupo, empresa));
            var linhas = Linhas("select situacao, numerodocumento, dtemissaodocumento from averbacaoseguro where grupo = @p0 and empresa = @p1 and sequencia = @p2", grupo, empresa, sequencia);
            if (linhas.Count == 0)
                return retorno(3, string.Format("Averbação de seguro não encontrada, grupo: {0}, empresa: {1}, sequência: {2}.", grupo, empresa, sequencia));
            var protocolo = "AV" + grupo.ToString("D3") + empresa.ToString("D3") + sequencia.ToString("D10");
            if (linhas[0][0] != null && Convert.ToInt32(linhas[0][0]) == AverbacaoAverbada)
                return retorno(2, "Documento já averbado, protocolo: " + protocolo + ".");

            string codigoErro = null, descricaoErro = null;
            if (linhas[0][1] == null || Convert.ToInt64(linhas[0][1]) <= 0)
            {
                codigoErro = ErroAverbacaoSemNumeroDocumento; descricaoErro = "Número do documento não informado.";
            }
            else if (linhas[0][2] == null)
            {
                codigoErro = ErroAverbacaoSemDataEmissao; descricaoErro = "Data de emissão do documento não informada.";
            }
            if (codigoErro != null)
            {
                var xmlRetorno = "<RETORNO><ERRO><ERRODETALHE><CODIGO>" + codigoErro + "</CODIGO><DESCRICAO>" + descricaoErro + "</DESCRICAO></ERRODETALHE></ERRO></RETORNO>";
                Executar("update averbacaoseguro set situacao = @p0, xmlretorno = @p1 where grupo = @p2 and empresa = @p3 and sequencia = @p4", AverbacaoErro, xmlRetorno, grupo, empresa, sequencia);
                return retorno(3, string.Format("Averbação recusada pela seguradora, código: {0}, {1}", codigoErro, descricaoErro));
            }

            Executar("update averbacaoseguro set situacao = @p0 where grupo = @p1 and empresa = @p2 and sequencia = @p3", AverbacaoAverbada, grupo, empresa, sequencia);
            return retorno(2, "Documento averbado, protocolo: " + protocolo + ".");
        }

        #endregion

        #region Database

        private bool ChaveValida(string chave, int grupo, int empresa)
        {
            var configurada = Valor("select chaveacessowebservicedocumentoeletronico from empresa_configuracao where grupo = @p0 and empresa = @p1", grupo, empresa) as string;
            return !string.IsNullOrEmpty(configurada) && configurada == chave;
        }

        private string Certificado(int grupo, int empresa)
        {
            return Valor("select numeroserialcertificadodigital from empresa_configuracao where grupo = @p0 and empresa = @p1", grupo, empresa) as string;
        }

        private object Valor(string sql, params object[] valores)
        {
            var linhas = Linhas(sql, valores);
            return linhas.Count == 0 ? null : linhas[0][0];
        }

        private List<object[]> Linhas(string sql, params object[] valores)
        {
            var linhas = new List<object[]>();
            using (var conexaoBanco = new NpgsqlConnection(conexao))
            using (var comando = Comando(conexaoBanco, sql, valores))
            using (var leitor = comando.ExecuteReader())
                while (leitor.Read())
                {
                    var linhaBanco = new object[leitor.FieldCount];
                    for (int i = 0; i < leitor.FieldCount; i++)
                        linhaBanco[i] = leitor.IsDBNull(i) ? null : leitor.GetValue(i);
                    linhas.Add(linhaBanco);
                }
            return linhas;
        }

        private int Executar(string sql, params object[] valores)
        {
            using (var conexaoBanco = new NpgsqlConnection(conexao))
            using (var comando = Comando(conexaoBanco, sql, valores))
                return comando.ExecuteNonQuery();
        }

        private static NpgsqlCommand Comando(NpgsqlConnection conexaoBanco, string sql, object[] valores)
        {
            conexaoBanco.Open();
            var comando = new NpgsqlCommand(sql, conexaoBanco);
            for (int i = 0; i < valores.Length; i++)
                comando.Parameters.AddWithValue("p" + i, valores[i] ?? DBNull.Value);
            return comando;
        }

        #endregion

        /// <summary>A 15-digit protocol number: "1", the state code, the year and a 10-digit number.</summary>
        private static long Protocolo(string codigoUF, long numero)
        {
            return long.Parse("1" + codigoUF + DateTime.Now.ToString("yy") + (numero % 10000000000L).ToString("D10"));
        }

        /// <summary>The IBGE code of a state ("91", the national environment, when unknown).</summary>
        private static string CodigoUF(string uf)
        {
            var codigos = new Dictionary<string, string>
            {
                {"RO","11"},{"AC","12"},{"AM","13"},{"RR","14"},{"PA","15"},{"AP","16"},{"TO","17"},{"MA","21"},{"PI","22"},
                {"CE","23"},{"RN","24"},{"PB","25"},{"PE","26"},{"AL","27"},{"SE","28"},{"BA","29"},{"MG","31"},{"ES","32"},
                {"RJ","33"},{"SP","35"},{"PR","41"},{"SC","42"},{"RS","43"},{"MS","50"},{"MT","51"},{"GO","52"},{"DF","53"}
            };
            string codigo;
            return uf != null && codigos.TryGetValue(uf.ToUpperInvariant(), out codigo) ? codigo : "91";
        }
    }
}
