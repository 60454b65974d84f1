// Stand-in for MultiCTe's carrier integration service (CTe, any path with cte.svc; SOAP 1.1,
// namespace http://tempuri.org/, SOAPAction http://tempuri.org/ICTe/<operation>), from which the
// IDEEService fetches the CT-e a carrier issued, as the client proxy calls it. It serves the CT-e
// XML files (cteProc) of a folder; a CT-e's protocol is its place among the folder's files in
// name order (1, 2...).
// - ObterProtocolos(cnpj, token, dataInicial, dataFinal dd/MM/yyyy): the protocols of the CT-e
//   issued by cnpj (emit) on those days.
// - ObterXML(cnpj, token, protocolos): at most 10; each of those CT-e issued by cnpj, with its
//   key (Chave), TipoXML CTe and its XML.
// A token other than the stand-in's one, bad dates or more than 10 protocols answer Status false
// with the reason.
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Repositorio.Stubs
{
    public class MultiCTe : ServidorSoap
    {
        private readonly string pasta;
        private readonly string token;

        /// <summary>
        /// prefixo: the HttpListener prefix (e.g. http://localhost:9008/); pasta: the folder of
        /// CT-e XML files; token: the token the service accepts; arquivoRegistro: a text file each
        /// request is appended to (null: none).
        /// </summary>
        public MultiCTe(string prefixo, string pasta, string token, string arquivoRegistro = null) : base(prefixo, arquivoRegistro)
        {
            this.pasta = pasta;
            this.token = token;
        }

        protected override string Namespace(string servico) { return "http://tempuri.org/"; }

        protected override string Acao(string ns, string operacao) { return "http://tempuri.org/ICTe/" + operacao; }

        protected override Action<XmlWriter> Atender(string caminho, XmlElement operacao, Requisicao r)
        {
            if (caminho.IndexOf("cte.svc", StringComparison.OrdinalIgnoreCase) < 0 || (operacao.LocalName != "ObterProtocolos" && operacao.LocalName != "ObterXML"))
                return null;
            if (Texto(operacao, "token") != token)
                return Campos(r, "Status", "false", "Mensagem", "Token inválido.");
            var cnpj = Texto(operacao, "cnpj");
            var ctes = Documento.Ler(pasta).Select((x, i) => new { Protocolo = i + 1, Documento = x })
                                           .Where(x => !x.Documento.Evento && x.Documento.Emitente == cnpj).ToList();

            if (operacao.LocalName == "ObterProtocolos")
            {
                DateTime inicio, fim;
                if (!DateTime.TryParseExact(Texto(operacao, "dataInicial"), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out inicio) ||
                    !DateTime.TryParseExact(Texto(operacao, "dataFinal"), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out fim))
                    return Campos(r, "Status", "false", "Mensagem", "Data inválida.");
                var protocolos = ctes.Where(x => x.Documento.Emissao >= inicio && x.Documento.Emissao <= fim).Select(x => x.Protocolo).ToList();
                r.Resposta = "Status=true, Objeto=" + string.Join(" ", protocolos);
                return escritor =>
                {
                    escritor.WriteElementString("Status", "true");
                    escritor.WriteElementString("Mensagem", protocolos.Count + " protocolo(s).");
                    escritor.WriteStartElement("Objeto");
                    foreach (var protocolo in protocolos)
                        escritor.WriteElementString("int", protocolo.ToString());
                    escritor.WriteEndElement();
                };
            }

            var pedidos = operacao.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "protocolos").SelectMany(x => x.ChildNodes.OfType<XmlElement>())
                                  .Select(x => int.Parse(x.InnerText)).ToList();
            if (pedidos.Count > 10)
                return Campos(r, "Status", "false", "Mensagem", "No máximo 10 protocolos por consulta.");
            var encontrados = ctes.Where(x => pedidos.Contains(x.Protocolo)).Select(x => x.Documento).ToList();
            r.Resposta = "Status=true, Objeto=" + string.Join(" ", encontrados.Select(x => x.Arquivo));
            return escritor =>
            {
                escritor.WriteElementString("Status", "true");
                escritor.WriteElementString("Mensagem", encontrados.Count + " XML.");
                escritor.WriteStartElement("Objeto");
                foreach (var documento in encontrados)
                {
                    escritor.WriteStartElement("ArquivoXML");
                    escritor.WriteElementString("Chave", documento.Chave);
                    escritor.WriteElementString("TipoXML", "CTe");
                    escritor.WriteElementString("XML", documento.Texto);
                    escritor.WriteEndElement();
                }
                escritor.WriteEndElement();
            };
        }
    }
}
