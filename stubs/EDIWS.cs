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
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Npgsql;

namespace Repositorio.Stubs
{
    public class EDIWS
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

        private readonly string prefixo;
        private readonly string conexao;
        private readonly string arquivoRegistro;
        private HttpListener ouvinte;
        private Thread linha;

        /// <summary>Every request received, in order.</summary>
        public List<Requisicao> Requisicoes { get; private set; }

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
        public EDIWS(string prefixo, string conexao = null, string arquivoRegistro = null)
        {
            this.prefixo = prefixo.EndsWith("/") ? prefixo : prefixo + "/";
            this.conexao = conexao ?? ConfigurationManager.ConnectionStrings["ConnDB"].ConnectionString;
            this.arquivoRegistro = arquivoRegistro;
            Requisicoes = new List<Requisicao>();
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

        public void Iniciar()
        {
            ouvinte = new HttpListener();
            ouvinte.Prefixes.Add(prefixo);
            ouvinte.Start();
            linha = new Thread(Atender) { IsBackground = true, Name = "EDIWS" };
            linha.Start();
        }

        public void Parar()
        {
            if (ouvinte == null) return;
            ouvinte.Stop();
            ouvinte.Close();
            linha.Join(5000);
            ouvinte = null;
        }

        private void Atender()
        {
            while (true)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = ouvinte.GetContext();
                }
                catch (Exception)
                {
                    return; // Parar closed the listener.
                }
                try
                {
                    Responder(contexto);
                }
                catch (Exception ex)
                {
                    try
                    {
                        Enviar(contexto.Response, 500, Falha("soap:Server", ex.Message));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #region SOAP

        private void Responder(HttpListenerContext contexto)
        {
            var caminho = contexto.Request.Url.AbsolutePath;
            string servico, ns, prefixoAcao;
            if (caminho.EndsWith("/DrateVio/EDIWS/DrateVioVirtual2.asmx", StringComparison.OrdinalIgnoreCase))
            {
                servico = "DrateVioVirtual2.asmx"; ns = NamespaceDrateVioVirtual2; prefixoAcao = NamespaceDrateVioVirtual2 + "/";
            }
            else if (caminho.EndsWith("/DrateVio/EDIWS/PEF.asmx", StringComparison.OrdinalIgnoreCase))
            {
                servico = "PEF.asmx"; ns = NamespaceDrateVio; prefixoAcao = NamespaceDrateVio + "/";
            }
            else if (caminho.EndsWith("/DrateVio/EDIWS/Averbacao.asmx", StringComparison.OrdinalIgnoreCase))
            {
                servico = "Averbacao.asmx"; ns = NamespaceDrateVio; prefixoAcao = NamespaceDrateVio + "/";
            }
            else
            {
                Enviar(contexto.Response, 404, null);
                return;
            }

            if (contexto.Request.HttpMethod != "POST")
            {
                Enviar(contexto.Response, 405, null);
                return;
            }

            var envelope = new XmlDocument();
            using (var leitor = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                envelope.LoadXml(leitor.ReadToEnd());

            var corpo = envelope.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "Body");
            var operacao = corpo == null ? null : corpo.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (operacao == null)
            {
                Enviar(contexto.Response, 500, Falha("soap:Client", "Envelope SOAP sem corpo."));
                return;
            }

            var acao = (contexto.Request.Headers["SOAPAction"] ?? "").Trim('"');
            if (acao != prefixoAcao + operacao.LocalName || operacao.NamespaceURI != ns)
            {
                Enviar(contexto.Response, 500, Falha("soap:Client", "O servidor não reconheceu o valor do cabeçalho SOAPAction: " + acao + "."));
                return;
            }

            var requisicao = new Requisicao
            {
                Data = DateTime.Now,
                Servico = servico,
                Operacao = operacao.LocalName,
                Argumentos = operacao.ChildNodes.OfType<XmlElement>().Select(x => new KeyValuePair<string, string>(x.LocalName, x.InnerText)).ToList()
            };

            Resultado resultado;
            switch (servico + "/" + operacao.LocalName)
            {
                case "DrateVioVirtual2.asmx/ConsultarNFeDestinatario": resultado = ConsultarNFeDestinatario(requisicao); break;
                case "DrateVioVirtual2.asmx/DownloadNFeDestinatarioSeq": resultado = DownloadNFeDestinatarioSeq(requisicao); break;
                case "DrateVioVirtual2.asmx/EnviarLoteDocumentoEletronicoLote": resultado = EnviarLoteDocumentoEletronicoLote(requisicao); break;
                case "DrateVioVirtual2.asmx/RetornoRecepcaoDocumentoEletronicoLote": resultado = RetornoRecepcaoDocumentoEletronicoLote(requisicao); break;
                case "PEF.asmx/EnviarContratoFrete": resultado = EnviarContratoFrete(requisicao); break;
                case "PEF.asmx/BuscarValorValePedagio": resultado = BuscarValorValePedagio(requisicao); break;
                case "Averbacao.asmx/Averbar": resultado = Averbar(requisicao); break;
                default:
                    requisicao.Resposta = "operação não atendida pelo stand-in";
                    Registrar(requisicao);
                    Enviar(contexto.Response, 500, Falha("soap:Client", "Operação não atendida: " + operacao.LocalName + "."));
                    return;
            }

            requisicao.Resposta = string.Join(", ", resultado.Campos.Select(x => x.Key + "=" + x.Value));
            Registrar(requisicao);
            Enviar(contexto.Response, 200, Resposta(ns, operacao.LocalName, resultado));
        }

        /// <summary>The fields of an operation's result, in order, as their XML text.</summary>
        private class Resultado
        {
            public List<KeyValuePair<string, string>> Campos = new List<KeyValuePair<string, string>>();

            public Resultado Com(string nome, object valor)
            {
                string texto;
                if (valor is bool) texto = (bool)valor ? "true" : "false";
                else if (valor is decimal) texto = ((decimal)valor).ToString(CultureInfo.InvariantCulture);
                else texto = Convert.ToString(valor, CultureInfo.InvariantCulture);
                Campos.Add(new KeyValuePair<string, string>(nome, texto));
                return this;
            }
        }

        private static string Resposta(string ns, string operacao, Resultado resultado)
        {
            return Envelope(escritor =>
            {
                escritor.WriteStartElement(operacao + "Response", ns);
                escritor.WriteStartElement(operacao + "Result", ns);
                foreach (var campo in resultado.Campos)
                    escritor.WriteElementString(campo.Key, ns, campo.Value);
                escritor.WriteEndElement();
                escritor.WriteEndElement();
            });
        }

        private static string Falha(string codigo, string mensagem)
        {
            return Envelope(escritor =>
            {
                escritor.WriteStartElement("soap", "Fault", "http://schemas.xmlsoap.org/soap/envelope/");
                escritor.WriteElementString("faultcode", codigo);
                escritor.WriteElementString("faultstring", mensagem);
                escritor.WriteElementString("detail", "");
                escritor.WriteEndElement();
            });
        }

        private static string Envelope(Action<XmlWriter> corpo)
        {
            var texto = new StringBuilder();
            using (var escritor = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                escritor.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                escritor.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                escritor.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                escritor.WriteStartElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
                corpo(escritor);
                escritor.WriteEndElement();
                escritor.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + texto;
        }

        private static void Enviar(HttpListenerResponse resposta, int status, string xml)
        {
            resposta.StatusCode = status;
            if (xml != null)
            {
                var bytes = new UTF8Encoding(false).GetBytes(xml);
                resposta.ContentType = "text/xml; charset=utf-8";
                resposta.ContentLength64 = bytes.Length;
                resposta.OutputStream.Write(bytes, 0, bytes.Length);
            }
            resposta.Close();
        }

        private void Registrar(Requisicao requisicao)
        {
            lock (Requisicoes)
            {
                Requisicoes.Add(requisicao);
                if (arquivoRegistro != null)
                    File.AppendAllText(arquivoRegistro, requisicao + Environment.NewLine);
            }
        }

        #endregion

        #region DrateVioVirtual2.asmx

        /// <summary>
        /// Asks the tax authority for the NF-e addressed to the branch. Refused when the branch or
        /// the unit is not registered or active, or the company has no certificate configured.
        /// Changes nothing (the stand-in has no NF-e to find).
        /// </summary>
        private Resultado ConsultarNFeDestinatario(Requisicao r)
        {
            int grupo = r.Inteiro("pGrupo"), empresa = r.Inteiro("pEmpresa"), filial = r.Inteiro("pFilial"), unidade = r.Inteiro("pUnidade");
            var simples = new Func<bool, string, Resultado>((codigo, descricao) => new Resultado().Com("CodigoRetorno", codigo).Com("DescricaoRetorno", descricao));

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
            var simples = new Func<bool, string, Resultado>((codigo, descricao) => new Resultado().Com("CodigoRetorno", codigo).Com("DescricaoRetorno", descricao));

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
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => new Resultado().Com("SituacaoProcessamento", situacao).Com("Mensagem", mensagem));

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
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => new Resultado().Com("SituacaoProcessamento", situacao).Com("Mensagem", mensagem));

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
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => new Resultado().Com("SituacaoEnvio", situacao).Com("MensagemCompleta", mensagem));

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
                new Resultado().Com("Erro", codigo != "0").Com("MensagemCompleta", mensagem).Com("CodigoMensagemAdministradora", codigo)
                               .Com("PedagioValor", valor).Com("AnttRntrcEquiparadoTac", false));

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
            var retorno = new Func<int, string, Resultado>((situacao, mensagem) => new Resultado().Com("SituacaoEnvio", situacao).Com("MensagemCompleta", mensagem));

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

    /// <summary>One request received by a stand-in: its service, operation and arguments, and a
    /// summary of the answer.</summary>
    public class Requisicao
    {
        public DateTime Data { get; set; }
        public string Servico { get; set; }
        public string Operacao { get; set; }
        public List<KeyValuePair<string, string>> Argumentos { get; set; }
        public string Resposta { get; set; }

        /// <summary>The text of the argument of that name (null when absent).</summary>
        public string Texto(string nome)
        {
            var argumento = Argumentos.FirstOrDefault(x => x.Key == nome);
            return argumento.Key == null ? null : argumento.Value;
        }

        public int Inteiro(string nome)
        {
            return int.Parse(Texto(nome), CultureInfo.InvariantCulture);
        }

        public long Longo(string nome)
        {
            return long.Parse(Texto(nome), CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}({3}) -> {4}", Data, Servico, Operacao,
                                 string.Join(", ", Argumentos.Select(x => x.Key + "=" + x.Value)), Resposta);
        }
    }
}
