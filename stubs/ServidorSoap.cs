// Base of the SOAP stand-ins (EDIWS, Unidocs, MultiCTe: SOAP 1.1; NFeDistribuicaoDFe: SOAP 1.2):
// an HttpListener on localhost that reads each request's envelope, checks its namespace and (SOAP
// 1.1) its SOAPAction as the client proxy sends them, hands the operation to the stand-in and wraps
// its answer in <operation>Response / <operation>Result, the way the proxies read it. Every
// request is recorded in Requisicoes and, when a file is given, appended to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Repositorio.Stubs
{
    public abstract class ServidorSoap
    {
        private readonly string prefixo;
        private readonly string arquivoRegistro;
        private HttpListener ouvinte;
        private Thread linha;

        /// <summary>Every request received, in order.</summary>
        public List<Requisicao> Requisicoes { get; private set; }

        protected ServidorSoap(string prefixo, string arquivoRegistro)
        {
            this.prefixo = prefixo.EndsWith("/") ? prefixo : prefixo + "/";
            this.arquivoRegistro = arquivoRegistro;
            Requisicoes = new List<Requisicao>();
        }

        /// <summary>SOAP 1.2 (envelope, faults, content type; no SOAPAction) instead of 1.1.</summary>
        protected virtual bool Soap12 { get { return false; } }

        /// <summary>Envelopes as an .asmx service writes them (xsi and xsd declared, an empty detail in faults).</summary>
        protected virtual bool Asmx { get { return false; } }

        /// <summary>The namespace of the envelope, of SOAP 1.1 or 1.2.</summary>
        protected string NamespaceEnvelope { get { return Soap12 ? "http://www.w3.org/2003/05/soap-envelope" : "http://schemas.xmlsoap.org/soap/envelope/"; } }

        /// <summary>The service at that path, as the requests record it; null when none is there (404).</summary>
        protected virtual string Servico(string caminho) { return caminho; }

        /// <summary>The namespace of the service's operations' elements.</summary>
        protected abstract string Namespace(string servico);

        /// <summary>The SOAPAction the proxy sends for the operation (by default as for an .asmx: namespace/operation).</summary>
        protected virtual string Acao(string ns, string operacao) { return ns + "/" + operacao; }

        /// <summary>
        /// Answers the operation of that service: writes the fields of its result inside
        /// &lt;operation&gt;Result (an element written without a namespace takes the operation's) and
        /// sets requisicao.Resposta; null when the service does not serve that operation.
        /// </summary>
        protected abstract Action<XmlWriter> Atender(string servico, XmlElement operacao, Requisicao requisicao);

        /// <summary>A request refused as the client's fault: a Client (Sender) fault, not recorded.</summary>
        protected class Recusa : Exception
        {
            public Recusa(string mensagem) : base(mensagem) { }
        }

        public void Iniciar()
        {
            ouvinte = new HttpListener();
            ouvinte.Prefixes.Add(prefixo);
            ouvinte.Start();
            linha = new Thread(Ouvir) { IsBackground = true, Name = GetType().Name };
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

        private void Ouvir()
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
                    try { Enviar(contexto.Response, 500, Falha(ex is Recusa, ex.Message)); }
                    catch (Exception) { }
                }
            }
        }

        private void Responder(HttpListenerContext contexto)
        {
            var servico = Servico(contexto.Request.Url.AbsolutePath);
            if (servico == null || contexto.Request.HttpMethod != "POST")
            {
                Enviar(contexto.Response, servico == null ? 404 : 405, null);
                return;
            }
            var envelope = new XmlDocument();
            using (var leitor = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                envelope.LoadXml(leitor.ReadToEnd());
            var corpo = envelope.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "Body");
            var operacao = corpo == null ? null : corpo.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (operacao == null)
                throw new Recusa("Envelope SOAP sem corpo.");
            var ns = Namespace(servico);
            var acao = (contexto.Request.Headers["SOAPAction"] ?? "").Trim('"');
            if ((!Soap12 && acao != Acao(ns, operacao.LocalName)) || operacao.NamespaceURI != ns)
                throw new Recusa("SOAPAction ou namespace não reconhecido: " + acao + ", " + operacao.NamespaceURI + ".");

            var requisicao = new Requisicao
            {
                Data = DateTime.Now,
                Servico = servico,
                Operacao = operacao.LocalName,
                Argumentos = operacao.ChildNodes.OfType<XmlElement>().Select(x => new KeyValuePair<string, string>(x.LocalName, x.InnerText)).ToList()
            };
            var resultado = Atender(servico, operacao, requisicao);
            if (resultado == null)
                requisicao.Resposta = "operação não atendida pelo stand-in";
            lock (Requisicoes)
            {
                Requisicoes.Add(requisicao);
                if (arquivoRegistro != null)
                    File.AppendAllText(arquivoRegistro, requisicao + Environment.NewLine);
            }
            if (resultado == null)
                throw new Recusa("Operação não atendida: " + operacao.LocalName + ".");
            Enviar(contexto.Response, 200, Envelope(escritor =>
            {
                escritor.WriteStartElement(operacao.LocalName + "Response", ns);
                escritor.WriteStartElement(operacao.LocalName + "Result", ns);
                resultado(escritor);
                escritor.WriteEndElement();
                escritor.WriteEndElement();
            }));
        }

        /// <summary>A result of simple fields, given as name, value, name, value... (values as XML text: true/false, invariant numbers).</summary>
        protected static Action<XmlWriter> Campos(Requisicao r, params object[] campos)
        {
            var textos = campos.Select(x => x is bool ? ((bool)x ? "true" : "false") : Convert.ToString(x, CultureInfo.InvariantCulture)).ToArray();
            r.Resposta = string.Join(", ", Enumerable.Range(0, textos.Length / 2).Select(i => textos[2 * i] + "=" + textos[2 * i + 1]));
            return escritor =>
            {
                for (int i = 0; i < textos.Length; i += 2)
                    escritor.WriteElementString(textos[i], textos[i + 1]);
            };
        }

        /// <summary>The text of the operation's child element of that name (null when absent).</summary>
        protected static string Texto(XmlElement operacao, string nome)
        {
            var elemento = operacao.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == nome);
            return elemento == null ? null : elemento.InnerText;
        }

        /// <summary>The first node of a document found by an XPath on local names (null when absent).</summary>
        protected static string Valor(XmlDocument documento, string xpath)
        {
            var no = documento.SelectSingleNode(xpath);
            return no == null ? null : no.InnerText;
        }

        /// <summary>
        /// One XML file of a stand-in's folder: a CT-e (cteProc or CTe) or a CT-e event
        /// (procEventoCTe), read each time a request asks for the folder.
        /// </summary>
        protected class Documento
        {
            public string Arquivo, Texto;
            public bool Evento;
            /// <summary>The CT-e's key (of the CT-e the event is about, for an event).</summary>
            public string Chave;
            public string Emitente, Remetente;
            /// <summary>The CT-e's issue day (null for an event).</summary>
            public DateTime? Emissao;

            /// <summary>The folder's *.xml files in name order.</summary>
            public static List<Documento> Ler(string pasta)
            {
                var documentos = new List<Documento>();
                foreach (var arquivo in Directory.GetFiles(pasta, "*.xml").OrderBy(x => x, StringComparer.Ordinal))
                {
                    var xml = new XmlDocument();
                    xml.Load(arquivo);
                    var documento = new Documento { Arquivo = Path.GetFileName(arquivo), Texto = File.ReadAllText(arquivo) };
                    documento.Evento = xml.DocumentElement.LocalName == "procEventoCTe";
                    if (documento.Evento)
                    {
                        documento.Chave = Valor(xml, "//*[local-name()='infEvento']/*[local-name()='chCTe']");
                        documento.Emitente = Valor(xml, "//*[local-name()='infEvento']/*[local-name()='CNPJ']");
                    }
                    else
                    {
                        documento.Chave = (Valor(xml, "//*[local-name()='infCte']/@Id") ?? "").Replace("CTe", "");
                        documento.Emitente = Valor(xml, "//*[local-name()='emit']/*[local-name()='CNPJ']");
                        documento.Remetente = Valor(xml, "//*[local-name()='rem']/*[local-name()='CNPJ' or local-name()='CPF']");
                        documento.Emissao = DateTime.ParseExact(Valor(xml, "//*[local-name()='ide']/*[local-name()='dhEmi']").Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                    documentos.Add(documento);
                }
                return documentos;
            }
        }

        private string Falha(bool cliente, string mensagem)
        {
            return Envelope(escritor =>
            {
                escritor.WriteStartElement("soap", "Fault", NamespaceEnvelope);
                if (Soap12)
                {
                    escritor.WriteStartElement("soap", "Code", NamespaceEnvelope);
                    escritor.WriteElementString("soap", "Value", NamespaceEnvelope, cliente ? "soap:Sender" : "soap:Receiver");
                    escritor.WriteEndElement();
                    escritor.WriteStartElement("soap", "Reason", NamespaceEnvelope);
                    escritor.WriteStartElement("soap", "Text", NamespaceEnvelope);
                    escritor.WriteAttributeString("xml", "lang", null, "pt-BR");
                    escritor.WriteString(mensagem);
                    escritor.WriteEndElement();
                    escritor.WriteEndElement();
                }
                else
                {
                    escritor.WriteElementString("faultcode", cliente ? "soap:Client" : "soap:Server");
                    escritor.WriteElementString("faultstring", mensagem);
                    if (Asmx)
                        escritor.WriteElementString("detail", "");
                }
                escritor.WriteEndElement();
            });
        }

        private string Envelope(Action<XmlWriter> corpo)
        {
            var texto = new StringBuilder();
            using (var escritor = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                escritor.WriteStartElement("soap", "Envelope", NamespaceEnvelope);
                if (Asmx)
                {
                    escritor.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    escritor.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                }
                escritor.WriteStartElement("soap", "Body", NamespaceEnvelope);
                corpo(escritor);
                escritor.WriteEndElement();
                escritor.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + texto;
        }

        private void Enviar(HttpListenerResponse resposta, int status, string xml)
        {
            resposta.StatusCode = status;
            if (xml != null)
            {
                var bytes = new UTF8Encoding(false).GetBytes(xml);
                resposta.ContentType = (Soap12 ? "application/soap+xml" : "text/xml") + "; charset=utf-8";
                resposta.ContentLength64 = bytes.Length;
                resposta.OutputStream.Write(bytes, 0, bytes.Length);
            }
            resposta.Close();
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
