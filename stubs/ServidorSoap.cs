// Base of the small SOAP 1.1 stand-ins (Unidocs, MultiCTe): an HttpListener on localhost that
// reads each request's envelope, checks its namespace and SOAPAction as the client proxy sends
// them, hands the operation to the stand-in and wraps its answer in <operation>Response /
// <operation>Result, the way the proxies read it. Every request is recorded in Requisicoes and,
// when a file is given, appended to it.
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

        /// <summary>The namespace of the operations' elements.</summary>
        protected abstract string Namespace { get; }

        /// <summary>The SOAPAction the proxy sends for the operation.</summary>
        protected abstract string Acao(string operacao);

        /// <summary>
        /// Answers the operation at that path: writes the fields of its result (inside
        /// &lt;operation&gt;Result) and sets requisicao.Resposta; null when the path does not serve
        /// that operation.
        /// </summary>
        protected abstract Action<XmlWriter> Atender(string caminho, XmlElement operacao, Requisicao requisicao);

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
                    try { Enviar(contexto.Response, 500, Falha("soap:Server", ex.Message)); }
                    catch (Exception) { }
                }
            }
        }

        private void Responder(HttpListenerContext contexto)
        {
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
            if (acao != Acao(operacao.LocalName) || operacao.NamespaceURI != Namespace)
            {
                Enviar(contexto.Response, 500, Falha("soap:Client", "SOAPAction ou namespace não reconhecido: " + acao + ", " + operacao.NamespaceURI + "."));
                return;
            }

            var requisicao = new Requisicao
            {
                Data = DateTime.Now,
                Servico = contexto.Request.Url.AbsolutePath,
                Operacao = operacao.LocalName,
                Argumentos = operacao.ChildNodes.OfType<XmlElement>().Select(x => new KeyValuePair<string, string>(x.LocalName, x.InnerText)).ToList()
            };
            var resultado = Atender(contexto.Request.Url.AbsolutePath, operacao, requisicao);
            if (resultado == null)
                requisicao.Resposta = "operação não atendida pelo stand-in";
            lock (Requisicoes)
            {
                Requisicoes.Add(requisicao);
                if (arquivoRegistro != null)
                    File.AppendAllText(arquivoRegistro, requisicao + Environment.NewLine);
            }
            if (resultado == null)
            {
                Enviar(contexto.Response, 500, Falha("soap:Client", "Operação não atendida: " + operacao.LocalName + "."));
                return;
            }
            Enviar(contexto.Response, 200, Envelope(escritor =>
            {
                escritor.WriteStartElement(operacao.LocalName + "Response", Namespace);
                escritor.WriteStartElement(operacao.LocalName + "Result", Namespace);
                resultado(escritor);
                escritor.WriteEndElement();
                escritor.WriteEndElement();
            }));
        }

        /// <summary>A result of simple fields, given as name, value, name, value...</summary>
        protected Action<XmlWriter> Campos(Requisicao r, params string[] campos)
        {
            r.Resposta = string.Join(", ", Enumerable.Range(0, campos.Length / 2).Select(i => campos[2 * i] + "=" + campos[2 * i + 1]));
            return escritor =>
            {
                for (int i = 0; i < campos.Length; i += 2)
                    escritor.WriteElementString(campos[i], Namespace, campos[i + 1]);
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

        private static string Falha(string codigo, string mensagem)
        {
            return Envelope(escritor =>
            {
                escritor.WriteStartElement("soap", "Fault", "http://schemas.xmlsoap.org/soap/envelope/");
                escritor.WriteElementString("faultcode", codigo);
                escritor.WriteElementString("faultstring", mensagem);
                escritor.WriteEndElement();
            });
        }

        private static string Envelope(Action<XmlWriter> corpo)
        {
            var texto = new StringBuilder();
            using (var escritor = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                escritor.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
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
    }
}
