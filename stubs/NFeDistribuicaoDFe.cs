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
// checked. Every request is recorded in Requisicoes (Resposta: cStat, ultNSU, maxNSU) and, when a
// file is given, appended to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace Repositorio.Stubs
{
    public class NFeDistribuicaoDFe : ServidorSoap
    {
        private const string NamespaceWsdl = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe";
        private const string NamespaceNFe = "http://www.portalfiscal.inf.br/nfe";

        private readonly string pasta;
        private readonly int tamanhoPagina;

        /// <summary>
        /// Requests a CNPJ/CPF may make in an hour; the next ones are answered 656 (null: no limit).
        /// </summary>
        public int? ConsultasPorHora { get; set; }

        /// <summary>
        /// prefixo: the HttpListener prefix (e.g. http://localhost:8905/); pasta: the folder of the
        /// documents; tamanhoPagina: the most documents of one answer (the real service sends 50).
        /// </summary>
        public NFeDistribuicaoDFe(string prefixo, string pasta, int tamanhoPagina = 50, string arquivoRegistro = null) : base(prefixo, arquivoRegistro)
        {
            this.pasta = pasta;
            this.tamanhoPagina = tamanhoPagina;
        }

        protected override bool Soap12 { get { return true; } }

        protected override string Servico(string caminho)
        {
            return caminho.EndsWith("/NFeDistribuicaoDFe.asmx", StringComparison.OrdinalIgnoreCase) ? "NFeDistribuicaoDFe.asmx" : null;
        }

        protected override string Namespace(string servico) { return NamespaceWsdl; }

        protected override Action<XmlWriter> Atender(string servico, XmlElement operacao, Requisicao requisicao)
        {
            var gerenciador = new XmlNamespaceManager(operacao.OwnerDocument.NameTable);
            gerenciador.AddNamespace("soap", NamespaceEnvelope);
            gerenciador.AddNamespace("wsdl", NamespaceWsdl);
            gerenciador.AddNamespace("nfe", NamespaceNFe);

            var consulta = (XmlElement)operacao.OwnerDocument.SelectSingleNode("/soap:Envelope/soap:Body/wsdl:nfeDistDFeInteresse/wsdl:nfeDadosMsg/nfe:distDFeInt", gerenciador);
            var ultNSUPedido = consulta == null ? null : consulta.SelectSingleNode("nfe:distNSU/nfe:ultNSU", gerenciador);
            var interessado = consulta == null ? null : consulta.SelectSingleNode("nfe:CNPJ|nfe:CPF", gerenciador);
            long ultNSU;
            if (ultNSUPedido == null || interessado == null || !long.TryParse(ultNSUPedido.InnerText, NumberStyles.None, CultureInfo.InvariantCulture, out ultNSU))
                throw new Recusa("Requisição não atendida: esperado nfeDistDFeInteresse/nfeDadosMsg/distDFeInt com CNPJ ou CPF e distNSU/ultNSU (SOAP 1.2).");
            requisicao.Argumentos = consulta.SelectNodes(".//*[not(*)]").Cast<XmlElement>().Select(x => new KeyValuePair<string, string>(x.LocalName, x.InnerText)).ToList();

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

            requisicao.Resposta = string.Format("cStat={0}, ultNSU={1}, maxNSU={2}, documentos={3}", cStat, ultNSU, maxNSU, lote.Count);
            return escritor =>
            {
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
            };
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
    }
}
