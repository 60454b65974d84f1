// Stand-in for the tax authority's NF-e distribution service (SEFAZ NFeDistribuicaoDFe,
// operation nfeDistDFeInteresse), which cannot be reached from here. A plain HttpListener on
// localhost answers, under any path ending in NFeDistribuicaoDFe.asmx, the SOAP 1.2 request that
// the client proxy sends (nfeDadosMsg holding a distDFeInt with distNSU/ultNSU). The documents it
// distributes are the *.xml files of one folder, in name order, the n-th having NSU n; they are
// read again at each request, so files added later (with later names) get the next NSUs. The
// answer (retDistDFeInt 1.01) holds the documents after the NSU asked for, at most a page of them,
// each as a gzip+base64 docZip with its NSU and schema (from its root element and versao, e.g.
// nfeProc 4.00 -> procNFe_v4.00.xsd), with ultNSU (the last NSU sent) and maxNSU (the last NSU of
// the folder): cStat 138, or 137 when there are none. With a limit of requests per hour set, a
// CNPJ/CPF that went over it is answered 656 (misuse). No TLS: the client certificate is not
// checked. Every request is recorded in Requisicoes and, when a file is given, appended to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Repositorio.Stubs
{
    public class NFeDistribuicaoDFe
    {
        private const string NamespaceSoap12 = "http://www.w3.org/2003/05/soap-envelope";
        private const string NamespaceWsdl = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe";
        private const string NamespaceNFe = "http://www.portalfiscal.inf.br/nfe";

        private readonly string prefixo;
        private readonly string pasta;
        private readonly int tamanhoPagina;
        private readonly string arquivoRegistro;
        private HttpListener ouvinte;
        private Thread linha;

        /// <summary>Every request received, in order; Resposta holds cStat, ultNSU and maxNSU.</summary>
        public List<Requisicao> Requisicoes { get; private set; }

        /// <summary>
        /// Requests a CNPJ/CPF may make in an hour; the next ones are answered 656 (null: no limit).
        /// </summary>
        public int? ConsultasPorHora { get; set; }

        /// <summary>
        /// prefixo: the HttpListener prefix (e.g. http://localhost:8905/); pasta: the folder of the
        /// documents; tamanhoPagina: the most documents of one answer (the real service sends 50).
        /// </summary>
        public NFeDistribuicaoDFe(string prefixo, string pasta, int tamanhoPagina = 50, string arquivoRegistro = null)
        {
            this.prefixo = prefixo.EndsWith("/") ? prefixo : prefixo + "/";
            this.pasta = pasta;
            this.tamanhoPagina = tamanhoPagina;
            this.arquivoRegistro = arquivoRegistro;
            Requisicoes = new List<Requisicao>();
        }

        public void Iniciar()
        {
            ouvinte = new HttpListener();
            ouvinte.Prefixes.Add(prefixo);
            ouvinte.Start();
            linha = new Thread(Atender) { IsBackground = true, Name = "NFeDistribuicaoDFe" };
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
                        Enviar(contexto.Response, 500, Falha("soap:Receiver", ex.Message));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Responder(HttpListenerContext contexto)
        {
            if (!contexto.Request.Url.AbsolutePath.EndsWith("/NFeDistribuicaoDFe.asmx", StringComparison.OrdinalIgnoreCase))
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
            var gerenciador = new XmlNamespaceManager(envelope.NameTable);
            gerenciador.AddNamespace("soap", NamespaceSoap12);
            gerenciador.AddNamespace("wsdl", NamespaceWsdl);
            gerenciador.AddNamespace("nfe", NamespaceNFe);

            var consulta = (XmlElement)envelope.SelectSingleNode("/soap:Envelope/soap:Body/wsdl:nfeDistDFeInteresse/wsdl:nfeDadosMsg/nfe:distDFeInt", gerenciador);
            var ultNSUPedido = consulta == null ? null : consulta.SelectSingleNode("nfe:distNSU/nfe:ultNSU", gerenciador);
            var interessado = consulta == null ? null : consulta.SelectSingleNode("nfe:CNPJ|nfe:CPF", gerenciador);
            long ultNSU;
            if (ultNSUPedido == null || interessado == null || !long.TryParse(ultNSUPedido.InnerText, NumberStyles.None, CultureInfo.InvariantCulture, out ultNSU))
            {
                Enviar(contexto.Response, 500, Falha("soap:Sender", "Requisição não atendida: esperado nfeDistDFeInteresse/nfeDadosMsg/distDFeInt com CNPJ ou CPF e distNSU/ultNSU (SOAP 1.2)."));
                return;
            }

            var requisicao = new Requisicao
            {
                Data = DateTime.Now,
                Servico = "NFeDistribuicaoDFe.asmx",
                Operacao = "nfeDistDFeInteresse",
                Argumentos = consulta.SelectNodes(".//*[not(*)]").Cast<XmlElement>().Select(x => new KeyValuePair<string, string>(x.LocalName, x.InnerText)).ToList()
            };

            var documentos = Directory.GetFiles(pasta, "*.xml").OrderBy(x => x, StringComparer.Ordinal).ToList();
            var lote = documentos.Skip((int)Math.Min(ultNSU, documentos.Count)).Take(tamanhoPagina).ToList();
            long maxNSU = documentos.Count;

            string cStat, xMotivo;
            bool indevido;
            lock (Requisicoes)
                indevido = ConsultasPorHora.HasValue && Requisicoes.Count(x => x.Texto(interessado.LocalName) == interessado.InnerText && x.Data > requisicao.Data.AddHours(-1)) >= ConsultasPorHora.Value;
            if (indevido)
            {
                cStat = "656"; xMotivo = "Rejeicao: Consumo Indevido";
                lote.Clear();
            }
            else if (lote.Count == 0)
            {
                cStat = "137"; xMotivo = "Nenhum documento localizado";
            }
            else
            {
                cStat = "138"; xMotivo = "Documento localizado";
                ultNSU += lote.Count;
            }

            var texto = new StringBuilder();
            using (var escritor = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                escritor.WriteStartElement("soap", "Envelope", NamespaceSoap12);
                escritor.WriteStartElement("soap", "Body", NamespaceSoap12);
                escritor.WriteStartElement("nfeDistDFeInteresseResponse", NamespaceWsdl);
                escritor.WriteStartElement("nfeDistDFeInteresseResult", NamespaceWsdl);
                escritor.WriteStartElement("retDistDFeInt", NamespaceNFe);
                escritor.WriteAttributeString("versao", "1.01");
                escritor.WriteElementString("tpAmb", NamespaceNFe, consulta.SelectSingleNode("nfe:tpAmb", gerenciador).InnerText);
                escritor.WriteElementString("verAplic", NamespaceNFe, "Repositorio.Stubs");
                escritor.WriteElementString("cStat", NamespaceNFe, cStat);
                escritor.WriteElementString("xMotivo", NamespaceNFe, xMotivo);
                escritor.WriteElementString("dhResp", NamespaceNFe, DateTimeOffset.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture));
                escritor.WriteElementString("ultNSU", NamespaceNFe, ultNSU.ToString("D15", CultureInfo.InvariantCulture));
                escritor.WriteElementString("maxNSU", NamespaceNFe, maxNSU.ToString("D15", CultureInfo.InvariantCulture));
                if (lote.Count > 0)
                {
                    escritor.WriteStartElement("loteDistDFeInt", NamespaceNFe);
                    long nsu = ultNSU - lote.Count;
                    foreach (var documento in lote)
                    {
                        escritor.WriteStartElement("docZip", NamespaceNFe);
                        escritor.WriteAttributeString("NSU", (++nsu).ToString("D15", CultureInfo.InvariantCulture));
                        escritor.WriteAttributeString("schema", Esquema(documento));
                        escritor.WriteString(Convert.ToBase64String(Compactar(File.ReadAllBytes(documento))));
                        escritor.WriteEndElement();
                    }
                    escritor.WriteEndElement();
                }
                escritor.WriteEndElement();
                escritor.WriteEndElement();
                escritor.WriteEndElement();
                escritor.WriteEndElement();
                escritor.WriteEndElement();
            }

            requisicao.Resposta = string.Format("cStat={0}, ultNSU={1}, maxNSU={2}, documentos={3}", cStat, ultNSU, maxNSU, lote.Count);
            lock (Requisicoes)
            {
                Requisicoes.Add(requisicao);
                if (arquivoRegistro != null)
                    File.AppendAllText(arquivoRegistro, requisicao + Environment.NewLine);
            }
            Enviar(contexto.Response, 200, "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + texto);
        }

        /// <summary>
        /// The schema of a document, from its root element and versao: nfeProc gives procNFe,
        /// the others (procEventoNFe, resNFe, resEvento) keep their name.
        /// </summary>
        private static string Esquema(string arquivo)
        {
            using (var leitor = XmlReader.Create(arquivo))
            {
                leitor.MoveToContent();
                var nome = leitor.LocalName == "nfeProc" ? "procNFe" : leitor.LocalName;
                return nome + "_v" + leitor.GetAttribute("versao") + ".xsd";
            }
        }

        private static byte[] Compactar(byte[] dados)
        {
            using (var saida = new MemoryStream())
            {
                using (var gzip = new GZipStream(saida, CompressionMode.Compress))
                    gzip.Write(dados, 0, dados.Length);
                return saida.ToArray();
            }
        }

        private static string Falha(string codigo, string mensagem)
        {
            var texto = new StringBuilder();
            using (var escritor = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                escritor.WriteStartElement("soap", "Envelope", NamespaceSoap12);
                escritor.WriteStartElement("soap", "Body", NamespaceSoap12);
                escritor.WriteStartElement("soap", "Fault", NamespaceSoap12);
                escritor.WriteStartElement("soap", "Code", NamespaceSoap12);
                escritor.WriteElementString("soap", "Value", NamespaceSoap12, codigo);
                escritor.WriteEndElement();
                escritor.WriteStartElement("soap", "Reason", NamespaceSoap12);
                escritor.WriteStartElement("soap", "Text", NamespaceSoap12);
                escritor.WriteAttributeString("xml", "lang", null, "pt-BR");
                escritor.WriteString(mensagem);
                escritor.WriteEndElement();
                escritor.WriteEndElement();
                escritor.WriteEndElement();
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
                resposta.ContentType = "application/soap+xml; charset=utf-8";
                resposta.ContentLength64 = bytes.Length;
                resposta.OutputStream.Write(bytes, 0, bytes.Length);
            }
            resposta.Close();
        }
    }
}
