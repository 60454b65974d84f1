// Stand-in for Unidocs, the shippers' portal from which the IDEEService fetches the CT-e that a
// carrier issued for each shipper: its two SOAP 1.1 services WsAutenticacao and
// WsConsultaDownloadCTe (paths .../WsAutenticacao and .../WsConsultaDownloadCTe, namespace
// http://ws.unidocs.com.br/, empty SOAPAction), as the client proxies call them. It serves the
// CT-e XML files (cteProc) of a folder and their cancellation events (procEventoCTe):
// - autenticar(cnpj, senha): a new session of that CNPJ (codigo 0) when senha is the stand-in's
//   one, else codigo 1.
// - consultaDocumento(idSessao, cnpjEmbarcador, dataEmissao yyyy-MM-dd, somenteNaoConsultados,
//   anexarNfe): codigo 1 (SessaoInvalida) for an unknown session; else a new query (codigo 0) of
//   the CT-e issued by the session's CNPJ (emit) for that shipper (rem) on that day, with the
//   events of those CT-e; somenteNaoConsultados leaves out the files an earlier query of that
//   CNPJ was given. anexarNfe changes nothing (the folder holds no NF-e).
// - obterResultadoConsulta(idSessao, codigoRequisicaoConsulta): the query is done at once:
//   codigo 0 (ArquivoDisponivel), status 2 (Sucesso) and its files, one zip of the CT-e and then
//   one of the events (so the events come after their CT-e), none when nothing matched;
//   codigo 1 for a query of another session's CNPJ or an unknown one.
// - realizarDownloadArquivos(idSessao, codigoArquivo): codigo 0, statusArquivoCompactado 0 and
//   the zip in base64; codigo 1 for a file of another CNPJ or an unknown one.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;

namespace Repositorio.Stubs
{
    public class Unidocs : ServidorSoap
    {
        private readonly string pasta;
        private readonly string senha;
        private readonly Dictionary<string, string> sessoes = new Dictionary<string, string>();
        private readonly Dictionary<long, string> consultas = new Dictionary<long, string>();
        private readonly Dictionary<long, List<long>> arquivosConsulta = new Dictionary<long, List<long>>();
        private readonly Dictionary<long, KeyValuePair<string, List<Documento>>> arquivos = new Dictionary<long, KeyValuePair<string, List<Documento>>>();
        private readonly HashSet<string> consultados = new HashSet<string>();
        private long ultimoCodigo;

        /// <summary>
        /// prefixo: the HttpListener prefix (e.g. http://localhost:8908/); pasta: the folder of
        /// XML files; senha: the password autenticar accepts; arquivoRegistro: a text file each
        /// request is appended to (null: none).
        /// </summary>
        public Unidocs(string prefixo, string pasta, string senha, string arquivoRegistro = null) : base(prefixo, arquivoRegistro)
        {
            this.pasta = pasta;
            this.senha = senha;
        }

        protected override string Namespace(string servico) { return "http://ws.unidocs.com.br/"; }

        protected override string Acao(string ns, string operacao) { return ""; }

        protected override Action<XmlWriter> Atender(string caminho, XmlElement operacao, Requisicao r)
        {
            lock (sessoes)
            {
                var servico = caminho.Substring(caminho.LastIndexOf('/') + 1);
                if (servico == "WsAutenticacao" && operacao.LocalName == "autenticar")
                    return Autenticar(Texto(operacao, "cnpj"), Texto(operacao, "senha"), r);
                if (servico != "WsConsultaDownloadCTe")
                    return null;
                string cnpj;
                sessoes.TryGetValue(Texto(operacao, "idSessao") ?? "", out cnpj);
                switch (operacao.LocalName)
                {
                    case "consultaDocumento": return ConsultaDocumento(cnpj, Texto(operacao, "cnpjEmbarcador"), Texto(operacao, "dataEmissao"), Texto(operacao, "somenteNaoConsultados") == "true", r);
                    case "obterResultadoConsulta": return ObterResultadoConsulta(cnpj, long.Parse(Texto(operacao, "codigoRequisicaoConsulta")), r);
                    case "realizarDownloadArquivos": return RealizarDownloadArquivos(cnpj, long.Parse(Texto(operacao, "codigoArquivo")), r);
                    default: return null;
                }
            }
        }

        private Action<XmlWriter> Autenticar(string cnpj, string senhaInformada, Requisicao r)
        {
            if (string.IsNullOrEmpty(cnpj) || senhaInformada != senha)
                return Campos(r, "codigo", "1", "mensagem", "CNPJ ou senha inválidos.");
            var sessao = Guid.NewGuid().ToString("N");
            sessoes[sessao] = cnpj;
            return Campos(r, "codigo", "0", "mensagem", "Autenticado.", "idSessao", sessao);
        }

        private Action<XmlWriter> ConsultaDocumento(string cnpj, string embarcador, string data, bool somenteNaoConsultados, Requisicao r)
        {
            if (cnpj == null)
                return Campos(r, "codigo", "1", "mensagem", "Sessão inválida.");
            var documentos = Documento.Ler(pasta);
            var ctes = documentos.Where(x => !x.Evento && x.Emitente == cnpj && x.Remetente == embarcador && x.Emissao.Value.ToString("yyyy-MM-dd") == data).ToList();
            var eventos = documentos.Where(x => x.Evento && ctes.Any(c => c.Chave == x.Chave)).ToList();
            if (somenteNaoConsultados)
            {
                ctes.RemoveAll(x => consultados.Contains(cnpj + "|" + x.Arquivo));
                eventos.RemoveAll(x => consultados.Contains(cnpj + "|" + x.Arquivo));
            }
            var consulta = ++ultimoCodigo;
            consultas[consulta] = cnpj;
            arquivosConsulta[consulta] = new List<long>();
            foreach (var grupo in new[] { ctes, eventos }.Where(x => x.Count > 0))
            {
                var arquivo = ++ultimoCodigo;
                arquivos[arquivo] = new KeyValuePair<string, List<Documento>>(cnpj, grupo);
                arquivosConsulta[consulta].Add(arquivo);
                foreach (var documento in grupo)
                    consultados.Add(cnpj + "|" + documento.Arquivo);
            }
            return Campos(r, "codigo", "0", "mensagem", "Consulta registrada.", "codigoRequisicaoConsulta", consulta.ToString());
        }

        private Action<XmlWriter> ObterResultadoConsulta(string cnpj, long consulta, Requisicao r)
        {
            string dono;
            if (cnpj == null || !consultas.TryGetValue(consulta, out dono) || dono != cnpj)
                return Campos(r, "codigo", "1", "mensagem", "Consulta não encontrada.");
            var campos = new List<string> { "codigo", "0", "mensagem", "Consulta processada.", "statusRequisicaoConsulta", "2" };
            foreach (var arquivo in arquivosConsulta[consulta])
                campos.AddRange(new[] { "codigoArquivos", arquivo.ToString() });
            return Campos(r, campos.ToArray());
        }

        private Action<XmlWriter> RealizarDownloadArquivos(string cnpj, long codigoArquivo, Requisicao r)
        {
            KeyValuePair<string, List<Documento>> arquivo;
            if (cnpj == null || !arquivos.TryGetValue(codigoArquivo, out arquivo) || arquivo.Key != cnpj)
                return Campos(r, "codigo", "1", "mensagem", "Arquivo não encontrado.");
            var zip = new MemoryStream();
            using (var compactado = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (var documento in arquivo.Value)
                    using (var entrada = new StreamWriter(compactado.CreateEntry(documento.Arquivo).Open(), new UTF8Encoding(false)))
                        entrada.Write(documento.Texto);
            r.Resposta = "codigo=0, arquivos=" + string.Join(" ", arquivo.Value.Select(x => x.Arquivo));
            var conteudo = Convert.ToBase64String(zip.ToArray());
            return escritor =>
            {
                escritor.WriteElementString("codigo", "0");
                escritor.WriteElementString("mensagem", "Arquivo disponível.");
                escritor.WriteElementString("statusArquivoCompactado", "0");
                escritor.WriteElementString("conteudoArquivo", conteudo);
            };
        }
    }
}
