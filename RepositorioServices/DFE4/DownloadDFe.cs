/*
 * Downloads electronic fiscal documents for each active Brazilian branch from the SEFAZ
 * NFeDistribuicaoDFe web service and stores them in the database. ExecutarProcedimento walks
 * active companies and their branches. It skips any CNPJ that got a misuse reply within the last
 * hour and hands each configured branch, with its company's certificate serial, to
 * ExecuteConsultaSefaz. That method builds a distDFeInt request from the branch's last saved NSU
 * through GerarXml and calls the service; on a documents-found reply it passes every docZip to
 * ImportarArquivo and saves the returned ultNSU before asking again. ImportarArquivo unzips each
 * document into a temporary folder, archives it through GravarXmlDistribucaoDFe, and either
 * inserts a new NF-e record or applies a cancellation event to an existing one. The
 * usoIndevidoPorCNPJ map is instance state, so the one-hour skip only holds across runs made on
 * the same DownloadDFe object.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Collections.Generic;

using System.Security.Cryptography.X509Certificates;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Services.Maintenance;
using static Repositorio.Services.Maintenance.Enums;
using Repositorio.Util;
using Repositorio.DAL.Funcoes;

using System.Text.RegularExpressions;

using ServiceNfeDistribuicaoDFe = Repositorio.Services.WS.Sefaz.NFeDistribuicaoDFe.NFeDistribuicaoDFe;
using Repositorio.Services.DFE4.xml.v100;

namespace Repositorio.Services.DFE4
{
    /// <summary>
    /// The four methods that do service or database work catch their own exceptions and report them
    /// to both the Windows event log and the service log instead of rethrowing.
    /// </summary>
    public class DownloadDFe
    {
        #region Construtores

        /// <summary>
        /// Windows event log name and source. The same pair is handed to both ParametroSistema and
        /// the LogIncluir instance, and every catch block reuses it when writing directly to the
        /// event log.
        /// </summary>
        private static string EventoWindowsLog = "Pelvivio_DFE4Service";
        private static string EventoWindowsFonte = "ServicoDownLoadXML";

        /// <summary>
        /// Parameter source read throughout: ambienteEmissao picks the service URL and tpAmb, and
        /// its other values decide backslash escaping, which schemas are archived and the
        /// tipoinclusao of new records.
        /// </summary>
        public Repositorio.Services.Maintenance.Pelvivio_DFE4Service ParametroSistema = new Repositorio.Services.Maintenance.Pelvivio_DFE4Service(EventoWindowsLog, EventoWindowsFonte);
        /// <summary>
        /// Service log writer. Its GravaLog member is also passed into every repository constructor
        /// here, so repository messages go to the same log.
        /// </summary>
        private Repositorio.Services.Maintenance.LogIncluir log = new Repositorio.Services.Maintenance.LogIncluir(enuCodigoServico.Pelvivio_DFE4Service, EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// Maps a branch CNPJ to the time of its latest misuse reply (status 656).
        /// ExecutarProcedimento skips that CNPJ until the entry is an hour old and then removes it;
        /// ExecuteConsultaSefaz sets or refreshes the entry.
        /// </summary>
        private Dictionary<string, DateTime> usoIndevidoPorCNPJ = new Dictionary<string, DateTime>();

        #endregion Construtores

        #region Classes

        /// <summary>
        /// Result of importing one docZip. importado is true when a new NF-e record was inserted or
        /// a cancellation was written to an existing one, evento is true only in the cancellation
        /// case, and chaveacesso is filled in both cases; every early exit returns both flags
        /// false.
        /// </summary>
        private class RetornoImportarArquivo
        {
            public bool importado { get; set; }
            public bool evento { get; set; }
            public string chaveacesso { get; set; }
        }

        #endregion

        #region Metodos - Processo

        /// <summary>
        /// Executa o procedimento principal do servico
        /// </summary>
        public void ExecutarProcedimento()
        {
            try
            {
                // Consultar todas as empresas ativas ordenadas por grupo e código
                using (empresaRepositorio r_empresa = new empresaRepositorio(log.GravaLog))
                {
                    // Only active companies (ativoinativo == 1) are read, ordered by grupo and
                    // then codigo, so branches are queried in a stable order from run to run.
                    var empresaQuery = r_empresa.Get(e => e.ativoinativo == 1).OrderBy(e => e.grupo).ThenBy(e => e.codigo);

                    foreach (empresa empresa in empresaQuery)
                    {
                        // Buscar empresa configuracao relacionada a empresa atual.
                        var empresaconfiguracao = new empresa_configuracaoRepositorio(log.GravaLog).Find(empresa.grupo, empresa.codigo);
                        // A company without configuration has no certificate serial to use, so all
                        // its branches are skipped, with a Debug entry in the else branch.
                        if (empresaconfiguracao != null)
                        {
                            // The certificate serial is stored at company level and shared by all
                            // of its branches; without it no branch can call the service, so the
                            // company is skipped with a Warning.
                            if (string.IsNullOrEmpty(empresaconfiguracao.numeroserialcertificadodigital))
                            {
                                //ERRO, CERTIFICADO NÃO PREENCHIDO. 
                                string msg = string.Format("Grupo: {0}, Empresa: {1} não possui certificado digital preenchido.", empresaconfiguracao.grupo, empresaconfiguracao.empresa);
                                log.GravarLog(enuTipoLog.Warning, this.ToString() + ".ExecutarProcedimento", msg);
                                continue;
                            }

                            // Branches must belong to this company, be active, have pais "BRA" and
                            // a non-empty CNPJ, because the CNPJ is both the identifier sent in
                            // the request and the key of the throttle map.
                            using (filialRepositorio r_filial = new filialRepositorio(log.GravaLog))
                            {
                                //Para cada empresa, consulta as filiais validas
                                var filialQuery =
                                    r_filial.Get(filial => 
                                        filial.grupo == empresa.grupo &&
                                        filial.empresa == empresa.codigo &&
                                        filial.ativoinativo == 1 &&
                                        filial.pais == "BRA" &&
                                        !string.IsNullOrEmpty(filial.cnpj)
                                        ).OrderBy(e => e.codigo);
                                
                                foreach(filial filial in filialQuery)
                                {
                                    // The throttle check runs before the configuration lookup, so
                                    // a throttled branch costs no database read and no service
                                    // call.
                                    if (usoIndevidoPorCNPJ.ContainsKey(filial.cnpj))
                                    {
                                        // Example: an entry stored at 09:15 and a run at 10:20
                                        // give 1h05, so the entry is removed and the branch is
                                        // queried; a run at 09:50 gives 35 minutes and the branch
                                        // is skipped.
                                        if (DateTime.Now.Subtract(usoIndevidoPorCNPJ[filial.cnpj]) >= new TimeSpan(1, 0, 0)) //Acima de 1h
                                            usoIndevidoPorCNPJ.Remove(filial.cnpj);
                                        else
                                            continue;
                                    }

                                    // The per-branch configuration holds ultimonsu, the resume
                                    // point sent to the service; a branch without configuration is
                                    // skipped with a Debug entry.
                                    var filial_configuracao = new filial_configuracaoRepositorio(log.GravaLog).Find(filial.grupo, filial.empresa, filial.codigo);
                                    if (filial_configuracao != null)
                                    {
                                        //ConsultaProcesso FalandoCom SEFAZ.
                                        ExecuteConsultaSefaz(empresaconfiguracao.numeroserialcertificadodigital, filial, filial_configuracao);
                                    }
                                    else
                                    {
                                        //ERRO, FILIAL SEM CONFIGURAÇÃO.
                                        string msg = string.Format("Grupo: {0}, Empresa: {1}, Filial: {2} não possui configurações definidas.", filial.grupo, filial.empresa, filial.codigo);
                                        log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ExecutarProcedimento", msg);
                                        continue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //ERRO, PARAMETROS SEM CONFIGURAÇÃO.
                            string msg = string.Format("Grupo: {0}, Empresa: {1} não possui configurações definidas.", empresa.grupo, empresa.codigo);
                            log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ExecutarProcedimento", msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught lower down, such as a repository failure while listing
                // companies or branches, ends this run for all remaining companies. The message,
                // inner exception and stack trace each become an empty string when null.
                string mensagem = ex.Message == null ? "" : ex.Message.ToString();
                string mensagemInner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string mensagemStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                // The same details go to the Windows event log with literal CRLF separators and to
                // the service log with Environment.NewLine.
                EventoWindows.GravarEvento(
                    EventoWindowsLog,
                    EventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace),
                    EventLogEntryType.Error);

                string LogMensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", LogMensagem);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Runs the download loop for one branch. Returns false only when no certificate matches
        /// the serial; every other path, including a caught exception, reaches the final return
        /// true.
        /// </summary>
        private bool ExecuteConsultaSefaz(string pNumeroSerialCertificadoDigital, filial filial, filial_configuracao filial_configuracao)
        {
            ServiceNfeDistribuicaoDFe ws_sefaz = new ServiceNfeDistribuicaoDFe();

            // Any value other than exactly "producao" selects the homologation URL. GerarXml
            // applies the same test to choose tpAmb, so the URL and the environment field follow
            // one rule.
            if (ParametroSistema.ambienteEmissao == "producao")
                ws_sefaz.Url = ParametroSistema.urlWSNFeDistribuicao_Producao;
            else
                ws_sefaz.Url = ParametroSistema.urlWSNFeDistribuicao_Homologacao;

            try
            {
                // The certificate is looked up once per branch, and the same object serves every
                // request made in the loop below.
                X509Certificate2 certificado = CertificadoDigital.GetCertificado(pNumeroSerialCertificadoDigital);

                string mensagem = "";
                if (certificado == null)
                {
                    //Certificado nao encontrado no servidor
                    mensagem = string.Format("Certificado digital de serial: {0}, não encontrado.", pNumeroSerialCertificadoDigital);
                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecuteConsultaSefaz", mensagem);
                    return false;
                }

                // Attaching the certificate to the client makes each request sent through ws_sefaz
                // present it.
                ws_sefaz.ClientCertificates.Add(certificado);

                //Download XML
                long indiceNSU = 0;
                // The first pass always runs. Later passes run only while the last reply was
                // "138" and left the saved ultimonsu below its maxNSU. Example: ultimonsu 100 and
                // maxNSU 250 give another request starting after NSU 100, until ultNSU reaches 250.
                // Each pass clears indiceNSU first, so a "656" or any other status ends the loop.
                for (int tentativa = 0; tentativa == 0 || ParseNSU(filial_configuracao.ultimonsu) < indiceNSU; tentativa ++)
                {
                    indiceNSU = 0;
                    Services.DFE4.xml.v100.retDistDFeInt retornoConsulta = new Services.DFE4.xml.v100.retDistDFeInt();
                    XmlDocument XMLDocument = new XmlDocument();

                    // GerarXml reads filial_configuracao.ultimonsu, which is updated at the end of
                    // each successful pass, so every pass asks for documents after the last NSU
                    // already stored.
                    Services.DFE4.xml.v100.distDFeInt consulta = GerarXml(filial, filial_configuracao);
                    string xmlString = consulta.Serialize();

                    // The serialized request is loaded into an XmlDocument because the service
                    // method takes an XML node; its InnerXml is also logged at Debug level.
                    XMLDocument.LoadXml(xmlString);

                    XmlDocument Doc_XMLNFeResponse = new XmlDocument();

                    mensagem = string.Format("NFeDistribuicaoDFe Enviando solicitação para sefaz, CNPJ Filial: {0}, XmlEnvio: {1}.", filial.cnpj, XMLDocument.InnerXml.ToString());
                    log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ExecuteConsultaSefaz", mensagem);

                    // The reply node is copied into a fresh document, and its OuterXml is
                    // deserialized into retDistDFeInt to read cStat, ultNSU, maxNSU and the
                    // document batch.
                    Doc_XMLNFeResponse.LoadXml(ws_sefaz.nfeDistDFeInteresse(XMLDocument).OuterXml);

                    retornoConsulta = Services.DFE4.xml.v100.retDistDFeInt.Deserialize(Doc_XMLNFeResponse.OuterXml);

                    // On a misuse reply the CNPJ's entry is set to now, overwriting any earlier
                    // time so the one-hour skip restarts; indiceNSU stays 0, so the loop ends.
                    if (retornoConsulta.cStat == "656")
                    {
                        //erro de consumo indevido
                        mensagem = string.Format("NFeDistribuicaoDFe, CNPJ Filial: {0} cStat: {1}, xMotivo: {2}.", filial.cnpj, retornoConsulta.cStat, retornoConsulta.xMotivo);
                        log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ExecuteConsultaSefaz", mensagem);

                        if (usoIndevidoPorCNPJ.ContainsKey(filial.cnpj))
                            usoIndevidoPorCNPJ[filial.cnpj] = DateTime.Now;
                        else
                            usoIndevidoPorCNPJ.Add(filial.cnpj, DateTime.Now);
                    }
                    else if (retornoConsulta.cStat == "138")
                    {
                        //documento localizado para o destinatario
                        mensagem = string.Format("NFeDistribuicaoDFe, CNPJ Filial: {0} cStat: {1}, xMotivo: {2}.", filial.cnpj, retornoConsulta.cStat, retornoConsulta.xMotivo);
                        log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ExecuteConsultaSefaz", mensagem);

                        //processar xml na pasta.
                        int totalImportado = 0;
                        // Comma-separated list of access keys for the summary log entry; for
                        // example, keys A and then B give "A, B".
                        string chaveAcesso = "";
                        // Each docZip is imported on its own. ImportarArquivo catches its own
                        // failures, so one bad document does not stop the rest of the batch.
                        foreach (Services.DFE4.xml.v100.retDistDFeIntLoteDistDFeIntDocZip retdistdfeintlotedistdfeintdoczip in retornoConsulta.loteDistDFeInt.docZip)
                        {
                            DownloadDFe.RetornoImportarArquivo retImportar;

                            retImportar = ImportarArquivo(filial, retdistdfeintlotedistdfeintdoczip);
                            // Only new NF-e inserts are counted; cancellations (evento true) and
                            // skipped, rejected or duplicate documents are not.
                            if (retImportar.importado && !retImportar.evento)
                            {
                                totalImportado++;
                                chaveAcesso = string.IsNullOrEmpty(chaveAcesso) ? retImportar.chaveacesso : chaveAcesso + ", " + retImportar.chaveacesso;
                            }
                        }

                        if (totalImportado > 0)
                        {
                            mensagem = string.Format("NFeDistribuicaoDFe, CNPJ Filial: {0}, Total XML Importados: {1}, ChaveAcesso: {2}.",
                                filial.cnpj, totalImportado.ToString(), chaveAcesso);
                            log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ExecuteConsultaSefaz", mensagem);
                        }

                        // ultNSU is saved through a fresh repository read and a single-column
                        // update, and committed before the next request. This happens even when
                        // some documents in the batch failed to import, so the next run resumes
                        // after this batch.
                        using (var filial_configuracaoRepo = new filial_configuracaoRepositorio(log.GravaLog))
                        {
                            var fil_config = filial_configuracaoRepo.Find(filial.grupo, filial.empresa, filial.codigo);
                            fil_config.ultimonsu = retornoConsulta.ultNSU;
                            filial_configuracaoRepo.Atualizar(fil_config, "ultimonsu");
                            filial_configuracaoRepo.SaveAll();
                        }

                        // The in-memory copy is updated too, because GerarXml and the loop
                        // condition read this object, not the database.
                        filial_configuracao.ultimonsu = retornoConsulta.ultNSU;

                        // maxNSU from the reply becomes the loop bound; when it is above the
                        // ultNSU just stored, another request follows.
                        indiceNSU = ParseNSU(retornoConsulta.maxNSU);
                    }
                    else
                    {
                        // Any status other than 656 or 138 is logged as an error for this branch,
                        // and with indiceNSU still 0 the loop ends.
                        mensagem = string.Format("NFeDistribuicaoDFe, CNPJ Filial: {0}, cStat: {1}, xMotivo: {2}.", filial.cnpj, retornoConsulta.cStat, retornoConsulta.xMotivo);
                        log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecuteConsultaSefaz", mensagem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the certificate lookup, request building, the service call or
                // deserialization end the loop for this branch only. ultimonsu keeps whatever
                // earlier passes saved, and ExecutarProcedimento goes on to the next branch.
                string mensagem = ex.Message == null ? "" : ex.Message.ToString();
                string mensagemInner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string mensagemStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(
                    EventoWindowsLog,
                    EventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace),
                    EventLogEntryType.Error);

                string LogMensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ExecuteConsultaSefaz", LogMensagem);
            }

            return true;
        }

        /// <summary>
        /// Builds the distDFeInt request for one branch: layout version, environment, state code,
        /// branch CNPJ, and a distNSU block asking for documents after the stored NSU. It only
        /// reads its arguments and ParametroSistema.
        /// </summary>
        private Services.DFE4.xml.v100.distDFeInt GerarXml(filial filial, filial_configuracao filial_configuracao)
        {
            Services.DFE4.xml.v100.distDFeInt distdfeint = new Services.DFE4.xml.v100.distDFeInt();
            Services.DFE4.xml.v100.distDFeIntDistNSU distdfeintdistnsu = new Services.DFE4.xml.v100.distDFeIntDistNSU();

            // Members of these schema enums are named Item followed by the value, as in
            // TVerDistDFe.Item100 here and TAmb.Item1 or Item2 below. The state code is found the
            // same way, by parsing "Item" plus the number from GetCodigoIBGE_UF; for example, UF
            // "SP" gives 35 and member Item35.
            distdfeint.versao = Repositorio.Services.DFE4.xml.v100.TVerDistDFe.Item100;

            //1   1   Tipo de Ambiente: 1 - Produção 2 - Homologação
            distdfeint.tpAmb = (ParametroSistema.ambienteEmissao == "producao" ? Repositorio.Services.DFE4.xml.v100.TAmb.Item1 : Repositorio.Services.DFE4.xml.v100.TAmb.Item2);

            //2   2   Código do órgão de Atendimento ao Interessado - Obs. Atualmente somente a própria SEFAZ apresenta o acesso a DF-e.
            //Utilizar o próprio código do órgão
            distdfeint.cUFAutor = (TCodUfIBGE)System.Enum.Parse(typeof(TCodUfIBGE), "Item" + GetCodigoIBGE_UF(filial.uf).ToString());

            //Opção de Consulta por CNPJ ou CPF do destinatário:
            distdfeint.Item = filial.cnpj;

            //Último NSU recebido pela Empresa na Distribuição Anterior
            distdfeintdistnsu.ultNSU = string.IsNullOrEmpty(filial_configuracao.ultimonsu) ? "000000000000000" : filial_configuracao.ultimonsu;

            // Item1 carries the distNSU choice, the request form that asks for documents after
            // ultNSU; an empty ultimonsu is replaced by a fixed zero-filled NSU string.
            distdfeint.Item1 = distdfeintdistnsu;

            return distdfeint;
        }

        /// <summary>
        /// Unzips one docZip, archives it, and for procNFe or procEventoNFe schemas inserts a new
        /// NF-e record or records a cancellation. It works in a timestamped folder under
        /// BaseDirectory\TEMP, which finally deletes only when bErro stayed false, so after a
        /// validation failure or exception the file stays on disk.
        /// </summary>
        private DownloadDFe.RetornoImportarArquivo ImportarArquivo(filial filial, Repositorio.Services.DFE4.xml.v100.retDistDFeIntLoteDistDFeIntDocZip retdistdfeintlotedistdfeintdoczip)
        {
            // The pt-BR culture is used both for the folder timestamp and for parsing the event
            // date, each with a fixed pattern.
            System.Globalization.CultureInfo Culture = new System.Globalization.CultureInfo("pt-BR");

            DownloadDFe.RetornoImportarArquivo retorno = new DownloadDFe.RetornoImportarArquivo();
            retorno.importado = false;
            retorno.evento = false;

            bool bErro = false;
            // The file is named after the document NSU; for example, NSU 321 gives 321.xml.
            string nomeArquivo = retdistdfeintlotedistdfeintdoczip.NSU + ".xml";
            string localArq = System.AppDomain.CurrentDomain.BaseDirectory.ToString();
            string localAdd = @"TEMP\";
            // The folder name is the current time to the second in yyyyMMddHHmmss form, so
            // documents handled within the same second share one folder and are kept apart by
            // their NSU file names.
            string pasta = localArq + localAdd + DateTime.Now.ToString("yyyyMMddHHmmss", Culture);

            // Decompress expects the docZip value to be gzip data. The unzipped bytes are written
            // to disk and read back with XmlDocument.Load, which takes the encoding from the XML
            // declaration.
            try
            {
                // Verificar se pasta existe
                Repositorio.Util.Arquivo.CreateFolder(pasta);

                // Verificar se nome do arquivo existe
                Repositorio.Util.Arquivo.ExcluirArquivo(Path.Combine(pasta, nomeArquivo));

                // Descompactar
                byte[] data = Decompress(retdistdfeintlotedistdfeintdoczip.Value);

                // Gravar arquivo na pasta
                File.WriteAllBytes(Path.Combine(pasta, nomeArquivo), data);

                // Processo XML
                string[] arquivos = Directory.GetFiles(pasta, nomeArquivo);

                // GetFiles is called with the exact file name as its pattern, so this loop handles
                // only the file written above.
                foreach (string arquivo in arquivos)
                {
                    // Carregar XML
                    XmlDocument xml = new XmlDocument();
                    // The archive copy is written before the schema filter below, so summary
                    // schemas such as resNFe or resEvento can be stored there even though they are
                    // not imported.
                    xml.Load(arquivo);

                    //Gravar XML na base de dados.
                    GravarXmlDistribucaoDFe(filial.cnpj, retdistdfeintlotedistdfeintdoczip, xml);

                    //Somente xml envio nfe está sendo importado(procNFe).
                    //Somente xml de envio de cancelamento está sendo importado(procEventoNFe).
                    if (retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("PROCNFE") ||
                        retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("PROCEVENTONFE"))
                    {
                        //evento de cancelamento
                        if (retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("PROCEVENTONFE"))
                        {
                            // Processar Schema de Cancelamento NFe
                            XmlNode infEvento = xml.GetElementsByTagName("infEvento")[0];
                            // Each validation failure below logs the NSU and the full XML, sets
                            // bErro so the temp file is kept, and returns with both flags false.
                            if (infEvento == null)
                            {
                                string msg = string.Format("Não foi possível obter a tag principal do xml, NSU: {0}, conteúdo: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, xml.InnerXml.ToString());
                                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                bErro = true;
                                return retorno;
                            }

                            // The XPath starts with //, so it searches the whole document rather
                            // than only infEvento and takes the first tpEvento found; a missing
                            // node leaves tpEvento empty, which matches no event type.
                            XmlNode tpEventoNode = infEvento.SelectSingleNode("//*[local-name()='tpEvento']");
                            string tpEvento = "";
                            if (tpEventoNode != null)
                                tpEvento = tpEventoNode.InnerXml.ToString();

                            // Only cancellation events are applied. Any other event type falls
                            // through to the end with importado false, and the temp file is
                            // deleted.
                            if (tpEvento == "110111")
                            {
                                //cancelamento
                                string chaveacesso;
                                // Like tpEvento, chNFe is matched by local-name(), so namespace
                                // prefixes in the document do not matter.
                                XmlNode chNFeNode = infEvento.SelectSingleNode("//*[local-name()='chNFe']");
                                chaveacesso = chNFeNode.InnerXml.ToString();
                                if (string.IsNullOrEmpty(chaveacesso))
                                {
                                    string msg = string.Format("Não foi possível obter a chave de acesso do xml, NSU: {0}, conteúdo: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, xml.InnerXml.ToString());
                                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                    bErro = true;
                                    return retorno;
                                }

                                XmlNode dhEventoNode = infEvento.SelectSingleNode("//*[local-name()='dhEvento']");
                                DateTime? dtCancelamento = null;
                                if (dhEventoNode != null)
                                {
                                    //Regex para pegar somente a data expecifica, 
                                    //retorna em formato não previsto (2017-05-09T09:04:43-03:00)
                                    Regex rgx = new Regex(@"(\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2})", RegexOptions.Compiled);
                                    // The regex keeps the first date-time without its UTC offset,
                                    // so ParseExact sees only the local part; for example,
                                    // "...T09:04:43-03:00" becomes "...T09:04:43".
                                    Match match = rgx.Match(dhEventoNode.InnerText.ToString());

                                    if (match.Success)
                                    {
                                        // Text that fits the pattern but is not a real date, such
                                        // as month 13, throws here. The exception is swallowed,
                                        // dtCancelamento stays null, and the check below rejects
                                        // the event.
                                        try { dtCancelamento = DateTime.ParseExact(match.Groups[1].Value, "yyyy-MM-dd'T'HH:mm:ss", Culture); }
                                        catch (Exception) { /*Ignorar exceção*/ }
                                    }
                                }

                                if (!dtCancelamento.HasValue)
                                {
                                    // Ignorar xml pois data de cancelamento é obrigatorio nessa rotina
                                    string msg = string.Format("Não foi possível obter a data do evento de cancelamento, NSU: {0}, conteúdo: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, xml.InnerXml.ToString());
                                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                    bErro = true;
                                    return retorno;
                                }

                                // The justification and protocol are read from under detEvento;
                                // both are required, so an empty justification or a zero protocol
                                // rejects the event.
                                XmlNode xJustNode = infEvento.SelectSingleNode("//*[local-name()='detEvento']/*[local-name()='xJust']");
                                string xJust = "";
                                if (xJustNode != null)
                                    xJust = xJustNode.InnerXml.ToString();

                                if (string.IsNullOrEmpty(xJust))
                                {
                                    // Ignorar xml pois motivo do cancelamento é obrigatorio nessa rotina
                                    string msg = string.Format("Não foi possível obter a justificafiva do cancelamento, NSU: {0}, conteúdo: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, xml.InnerXml.ToString());
                                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                    bErro = true;
                                    return retorno;
                                }

                                XmlNode nProtNode = infEvento.SelectSingleNode("//*[local-name()='detEvento']/*[local-name()='nProt']");
                                long nProt = 0;
                                if (nProtNode != null)
                                    nProt = ParseNSU(nProtNode.InnerXml.ToString());
                                // ParseNSU returns 0 for missing, empty or non-numeric text, so
                                // this one check covers all of those cases.
                                if (nProt == 0)
                                {
                                    // Ignorar xml pois o protocolo do cancelamento é obrigatorio nessa rotina
                                    string msg = string.Format("Não foi possível obter o número do protocolo do cancelamento, NSU: {0}, conteúdo: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, xml.InnerXml.ToString());
                                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                    bErro = true;
                                    return retorno;
                                }

                                using (xmldocumentoeletronicoRepositorio r_xmldocumentoeletronico = new xmldocumentoeletronicoRepositorio(log.GravaLog))
                                {
                                    // The cancellation is applied only to an NF-e already stored
                                    // under this key. If none exists, nothing is written and the
                                    // event counts as not imported.
                                    xmldocumentoeletronico xmldocumentoeletronico = r_xmldocumentoeletronico.Get(x => x.chaveacesso == chaveacesso).FirstOrDefault();
                                    if (xmldocumentoeletronico != null)
                                    {
                                        xmldocumentoeletronico.dtalt = DateTime.Now;
                                        xmldocumentoeletronico.dtcancelamento = dtCancelamento;
                                        xmldocumentoeletronico.numeroprotocolocancelamento = nProt;
                                        xmldocumentoeletronico.motivocancelamento = xJust;
                                        // Only the four changed columns are named for the update,
                                        // and SaveAll then commits them.
                                        r_xmldocumentoeletronico.Atualizar(xmldocumentoeletronico, "dtalt", "dtcancelamento", "numeroprotocolocancelamento", "motivocancelamento");
                                        r_xmldocumentoeletronico.SaveAll();

                                        retorno.importado = true;

                                        // evento marks this result as a cancellation, so
                                        // ExecuteConsultaSefaz leaves it out of its import count.
                                        retorno.evento = true;
                                        retorno.chaveacesso = chaveacesso;

                                        return retorno;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Processar Schema Envio Nota Fiscal Eletronica
                            string chaveacesso;
                            string versaolayout;
                            string cnpjcpfcodigoemissor;

                            // In the NF-e branch, the first infNFe element supplies the layout
                            // version and the access key through its versao and Id attributes.
                            XmlNode infNFe = xml.GetElementsByTagName("infNFe")[0];
                            if (infNFe == null)
                            {
                                string msg = string.Format("Não foi possível obter a tag principal do xml, NSU: {0}, conteúdo: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, xml.InnerXml.ToString());
                                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                bErro = true;
                                return retorno;
                            }

                            int tipodocumento = (int)enuTipoDocumento.NFe;
                            versaolayout = infNFe.Attributes["versao"].Value;
                            chaveacesso = infNFe.Attributes["Id"].Value;
                            // Id carries an "NFe" prefix before the key, which Replace strips; for
                            // example, "NFe123" becomes "123".
                            chaveacesso = chaveacesso.Replace("NFe", "");

                            // The emitter CNPJ comes from emit/CNPJ anywhere in the document,
                            // matched by local name.
                            XmlNode cnpjemissor = infNFe.SelectSingleNode("//*[local-name()='emit']/*[local-name()='CNPJ']");
                            cnpjcpfcodigoemissor = cnpjemissor.InnerXml.ToString();

                            if (string.IsNullOrEmpty(chaveacesso))
                            {
                                string msg = string.Format("Não foi possível obter a chave de acesso do xml, NSU: {0}, conteúdo: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, xml.InnerXml.ToString());
                                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                bErro = true;
                                return retorno;
                            }

                            if (string.IsNullOrEmpty(versaolayout))
                            {
                                string msg = string.Format("Não foi possível obter a versão do layout do xml, NSU: {0}, chaveacesso: {1}, conteúdo: {2}.", retdistdfeintlotedistdfeintdoczip.NSU, chaveacesso, xml.InnerXml.ToString());
                                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                bErro = true;
                                return retorno;
                            }

                            if (string.IsNullOrEmpty(cnpjcpfcodigoemissor))
                            {
                                string msg = string.Format("Não foi possível obter o cnpj do emissor do xml, NSU: {0}, chaveacesso: {1}, conteúdo: {2}.", retdistdfeintlotedistdfeintdoczip.NSU, chaveacesso, xml.InnerXml.ToString());
                                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                                bErro = true;
                                return retorno;
                            }

                            using (xmldocumentoeletronicoRepositorio r_xmldocumentoeletronico = new xmldocumentoeletronicoRepositorio(log.GravaLog))
                            {
                                // Duplicates are detected by access key. An NF-e already stored is
                                // only logged, and the method ends with importado false.
                                xmldocumentoeletronico xmldocumentoeletronico = r_xmldocumentoeletronico.Get(x => x.chaveacesso == chaveacesso).FirstOrDefault();
                                if (xmldocumentoeletronico == null)
                                {
                                    string output = xml.InnerXml.ToString();

                                    // When CaracteresEspeciaisUnicode is on, every backslash is
                                    // first doubled and then each run of four is collapsed to two.
                                    // So a\b becomes a\\b, while a\\b stays a\\b.
                                    if (ParametroSistema.CaracteresEspeciaisUnicode)
                                    {
                                        output = output.Replace("\\", "\\\\");
                                        output = output.Replace("\\\\\\\\", "\\\\");
                                    }

                                    //Gerar numeração de sequência.
                                    fnc_sequenceFuncao r_fnc_sequence = new fnc_sequenceFuncao(log.GravaLog);
                                    
                                    // The next sequencia comes from the database function
                                    // fnc_sequence, keyed by the table name (passed already
                                    // quoted) and the branch's grupo, empresa and codigo, with the
                                    // last three arguments sent as literal NULL.
                                    fnc_sequence sequencia_primaria = r_fnc_sequence.ExecuteProcRetorno("fnc_sequence", "sequencia", "'xmldocumentoeletronico'", filial.grupo.ToString(), filial.empresa.ToString(), filial.codigo.ToString(), "NULL", "NULL", "NULL").FirstOrDefault();

                                    xmldocumentoeletronico xml_doc = new xmldocumentoeletronico();
                                    xml_doc.grupo = filial.grupo;
                                    xml_doc.empresa = filial.empresa;
                                    xml_doc.filial = filial.codigo;
                                    xml_doc.sequencia = sequencia_primaria.sequencia;
                                    xml_doc.dtinc = DateTime.Now;
                                    xml_doc.tipodocumento = tipodocumento;
                                    xml_doc.cnpjcpfcodigoemissor = cnpjcpfcodigoemissor;
                                    xml_doc.versaolayout = versaolayout;
                                    xml_doc.chaveacesso = chaveacesso;
                                    xml_doc.conteudoxml = output;
                                    // tipoinclusao comes from the parameters, while operacao and
                                    // geradodocumentoidee start as Incluir and NaoGerado on every
                                    // record inserted here.
                                    xml_doc.tipoinclusao = ParametroSistema.TipoInclusao_XmlDocumentoEletronico;
                                    xml_doc.operacao = (short)enuXmlDocumentoEletronicoOperacao.Incluir;
                                    xml_doc.geradodocumentoidee = (int)enuXmlDocumentoEletronicoGeradoDocumentoIDEE.NaoGerado;

                                    // The new record is staged and committed in the same
                                    // repository scope used for the duplicate check above.
                                    r_xmldocumentoeletronico.Adicionar(xml_doc);
                                    r_xmldocumentoeletronico.SaveAll();

                                    retorno.importado = true;
                                    retorno.chaveacesso = chaveacesso;
                                    return retorno;
                                }
                                else
                                {
                                    string msg = string.Format("Xml já importado, NSU: {0}, chaveacesso: {1}, arquivo: {2}.", retdistdfeintlotedistdfeintdoczip.NSU, chaveacesso, arquivo);
                                    log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ImportarArquivo", msg);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Schemas other than procNFe and procEventoNFe end here with importado
                        // false; bErro stays false, so the temp file is removed.
                        string msg = string.Format("Tipo de xml não é importado, NSU: {0}, schema: {1}.", retdistdfeintlotedistdfeintdoczip.NSU, retdistdfeintlotedistdfeintdoczip.schema);
                        log.GravarLog(enuTipoLog.Debug, this.ToString() + ".ImportarArquivo", msg);
                        return retorno;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unexpected errors, such as an invalid gzip stream or malformed XML, are logged
                // and set bErro, which keeps the temp folder and file.
                string mensagem = ex.Message == null ? "" : ex.Message.ToString();
                string mensagemInner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string mensagemStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(
                    EventoWindowsLog,
                    EventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace),
                    EventLogEntryType.Error);

                string msg = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);

                bErro = true;
            }
            finally
            {
                // Cleanup runs after every exit from the try above, including the early returns.
                // With bErro false it deletes every file in the folder, not only this document's,
                // and then the folder itself.
                try
                {
                    // Excluir Arquivos e Pasta
                    if (!bErro)
                    {
                        // Limpar arquivos da pasta
                        if (Directory.Exists(pasta))
                        {
                            string[] arquivos = Directory.GetFiles(pasta, "*.*");
                            foreach (string arquivo in arquivos)
                                Repositorio.Util.Arquivo.ExcluirArquivo(arquivo);

                            Directory.Delete(pasta);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A cleanup failure is logged but not rethrown, so the result built above is
                    // still returned.
                    string mensagem = ex.Message == null ? "" : ex.Message.ToString();
                    string mensagemInner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    string mensagemStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                    EventoWindows.GravarEvento(
                        EventoWindowsLog,
                        EventoWindowsFonte,
                        string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace),
                        EventLogEntryType.Error);

                    string msg = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace);
                    log.GravarLog(enuTipoLog.Error, this.ToString() + ".ImportarArquivo", msg);
                }
            }

            return retorno;
        }

        /// <summary>
        /// Gunzips a byte array by copying the GZipStream into a MemoryStream in 4096-byte chunks
        /// until Read returns 0. Input that is not gzip makes the stream throw, and the caller's
        /// catch handles it.
        /// </summary>
        private static byte[] Decompress(byte[] data)
        {
            using (MemoryStream streamInput = new MemoryStream(data))
            {
                // Construct a GZipstream to stream out the compressed data.
                using (GZipStream decompressionStream = new GZipStream(streamInput, CompressionMode.Decompress))
                {
                    using (MemoryStream streamOutput = new MemoryStream())
                    {
                        byte[] buffer = new byte[4096];
                        int readBytes;
                        while ((readBytes = decompressionStream.Read(buffer, 0, buffer.Length)) > 0)
                            streamOutput.Write(buffer, 0, readBytes);

                        return streamOutput.ToArray();
                    }
                }
            }
        }
        #endregion

        #region Funções Auxiliares

        /// <summary>
        /// Archives the raw XML of one docZip in xmldistribuicaodfe when the parameters enable its
        /// schema type, keyed by CNPJ and NSU so a document already stored is not added twice. It
        /// extracts the access key, layout version and event type where the schema has them and
        /// leaves them empty otherwise. Errors are logged and swallowed, so the import in
        /// ImportarArquivo still runs.
        /// </summary>
        private void GravarXmlDistribucaoDFe(string pCnpj, Repositorio.Services.DFE4.xml.v100.retDistDFeIntLoteDistDFeIntDocZip retdistdfeintlotedistdfeintdoczip, XmlDocument XML)
        {
            try
            {
                // && binds tighter than ||, so this reads as (procNFe or resNFe) with the NF-e
                // flag, or (procEventoNFe or resEvento) with the event flag. For example, a
                // resEvento document with only the NF-e flag on is not stored.
                if ((retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("PROCNFE") ||
                    retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("RESNFE")) && ParametroSistema.xmldistribuicaodfe_salvar_nfe ||
                    (retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("PROCEVENTONFE") ||
                    retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("RESEVENTO")) && ParametroSistema.xmldistribuicaodfe_salvar_nfe_evento)
                {
                    xmldistribuicaodfeRepositorio r_xmldistribuicaodfe = new xmldistribuicaodfeRepositorio(log.GravaLog);
                    xmldistribuicaodfe _xmldistribuicaodfe = new xmldistribuicaodfe();

                    // The lookup is by CNPJ and NSU; a hit skips extraction and insert, so
                    // repeated downloads of the same NSU leave one row.
                    xmldistribuicaodfe r_xmldistribuicaodfe_exist =
                        (xmldistribuicaodfe)r_xmldistribuicaodfe.Find(pCnpj, retdistdfeintlotedistdfeintdoczip.NSU);

                    if (r_xmldistribuicaodfe_exist == null)
                    {
                        String chaveAcesso = "";
                        String versaoLayout = "";
                        String tipoEvento = "";

                        // For procNFe the key is the infNFe Id without its "NFe" prefix; for
                        // resNFe and the event schemas it is the chNFe text.
                        if (retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("PROCNFE"))
                        {
                            XmlNode infNFeNode = XML.GetElementsByTagName("infNFe")[0];
                            if (infNFeNode != null)
                            {
                                versaoLayout = infNFeNode.Attributes["versao"].Value;
                                chaveAcesso = infNFeNode.Attributes["Id"].Value;
                                chaveAcesso = chaveAcesso.Replace("NFe", "");
                            }
                        }
                        else if (retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("RESNFE"))
                        {
                            XmlNode resNFeNode = XML.GetElementsByTagName("resNFe")[0];
                            if (resNFeNode != null)
                            {
                                versaoLayout = resNFeNode.Attributes["versao"].Value;
                                XmlNode chaveAcessoNode = resNFeNode.SelectSingleNode("//*[local-name()='chNFe']");
                                if (chaveAcessoNode != null)
                                    chaveAcesso = chaveAcessoNode.InnerXml.ToString();
                            }
                        }
                        else if (retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("PROCEVENTONFE"))
                        {
                            // In procEventoNFe the version sits on the evento element, while
                            // tpEvento and chNFe are read through infEvento.
                            XmlNode eventoNode = XML.GetElementsByTagName("evento")[0];
                            if (eventoNode != null)
                            {
                                //Pegar o atributo direto do pai (evento)
                                versaoLayout = eventoNode.Attributes["versao"].Value;
                            }

                            XmlNode infEventoNode = XML.GetElementsByTagName("infEvento")[0];
                            if (infEventoNode != null)
                            {
                                XmlNode tipoEventoNode = infEventoNode.SelectSingleNode("//*[local-name()='tpEvento']");
                                if (tipoEventoNode != null)
                                    tipoEvento = tipoEventoNode.InnerXml.ToString();

                                XmlNode chaveAcessoNode = infEventoNode.SelectSingleNode("//*[local-name()='chNFe']");
                                if (chaveAcessoNode != null)
                                    chaveAcesso = chaveAcessoNode.InnerXml.ToString();
                            }
                        }
                        else if (retdistdfeintlotedistdfeintdoczip.schema.ToUpper().Contains("RESEVENTO"))
                        {
                            // In resEvento the version, tpEvento and chNFe all come through the
                            // resEvento element, with the XPath lookups matching by local name
                            // from the document root.
                            XmlNode resEventoNode = XML.GetElementsByTagName("resEvento")[0];
                            if (resEventoNode != null)
                            {
                                //Pegar o atributo direto do pai (resEvento)
                                versaoLayout = resEventoNode.Attributes["versao"].Value;

                                XmlNode tipoEventoNode = resEventoNode.SelectSingleNode("//*[local-name()='tpEvento']");
                                if (tipoEventoNode != null)
                                    tipoEvento = tipoEventoNode.InnerXml.ToString();

                                XmlNode chaveAcessoNode = resEventoNode.SelectSingleNode("//*[local-name()='chNFe']");
                                if (chaveAcessoNode != null)
                                    chaveAcesso = chaveAcessoNode.InnerXml.ToString();
                            }
                        }

                        // Fields not found above stay empty strings rather than null.
                        _xmldistribuicaodfe.cnpjcpf = pCnpj;
                        _xmldistribuicaodfe.nsu = retdistdfeintlotedistdfeintdoczip.NSU;
                        _xmldistribuicaodfe.nomeschema = retdistdfeintlotedistdfeintdoczip.schema;
                        _xmldistribuicaodfe.chaveacesso = chaveAcesso;
                        _xmldistribuicaodfe.versaolayout = versaoLayout;
                        _xmldistribuicaodfe.tipoevento = tipoEvento;
                        _xmldistribuicaodfe.conteudoxml = XML.InnerXml.ToString();
                        _xmldistribuicaodfe.dtinc = DateTime.Now;

                        r_xmldistribuicaodfe.Adicionar(_xmldistribuicaodfe);
                        r_xmldistribuicaodfe.SaveAll();
                    }
                    // The repository is created only when the schema passes the filter above, and
                    // is released here after the optional insert.
                    r_xmldistribuicaodfe.Dispose();
                }
                return;
            }
            catch (Exception ex)
            {
                // Failures here are reported under the GravarXmlDistribucaoDFe name and not
                // rethrown.
                string mensagem = ex.Message == null ? "" : ex.Message.ToString();
                string mensagemInner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                string mensagemStackTrace = ex.StackTrace == null ? "" : ex.StackTrace.ToString();

                EventoWindows.GravarEvento(
                    EventoWindowsLog,
                    EventoWindowsFonte,
                    string.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace),
                    EventLogEntryType.Error);

                string LogMensagem = string.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", mensagem, mensagemInner, mensagemStackTrace);
                log.GravarLog(enuTipoLog.Error, this.ToString() + ".GravarXmlDistribucaoDFe", LogMensagem);
            }
        }

        /// <summary>
        /// Signs pXmlAssinar through AssinaturaDigital with the certificate found by serial,
        /// passing pTagAssinar (logged as the URI) and TipoAssinatura.MD5, after logging the
        /// certificate, tag and XML at Warning level.
        /// </summary>
        private XmlDocument AssinarXML(XmlDocument pXmlAssinar, String pTagAssinar, string pSerialCertificadoDigital)
        {
            AssinaturaDigital ad = new AssinaturaDigital();
            X509Certificate2 m_certificado = CertificadoDigital.GetCertificado(pSerialCertificadoDigital);

            string mensagem = string.Format("Chama metodo assinaturaDigital.\\n {0} \\nURI: {1} \\nXML:\\n {2}", m_certificado, pTagAssinar, pXmlAssinar.InnerXml);
            log.GravarLog(enuTipoLog.Warning, this.ToString() + ".AssinarXML", mensagem);

            return ad.AssinaDocumento(m_certificado, pTagAssinar, pXmlAssinar, TipoAssinatura.MD5);
        }

        /// <summary>
        /// Parses an NSU or protocol number. TryParse sets 0 on failure, so null, empty or
        /// non-numeric text yields 0; for example, "000000000000123" gives 123 and "abc" gives 0.
        /// </summary>
        private long ParseNSU(string nsu)
        {
            long intconv;
            long.TryParse(nsu, out intconv);
            return intconv;
        }

        /// <summary>
        /// Maps a state abbreviation to its IBGE numeric code for cUFAutor; for example, "RS"
        /// returns 43. Matching is case-sensitive, and an unlisted, lower-case or null value
        /// returns 0.
        /// </summary>
        private int GetCodigoIBGE_UF(string pUF)
        {
            int pCod_IBGE_UF = 0;
            switch (pUF)
            {
                case "RO":
                    pCod_IBGE_UF = 11;
                    break;
                case "AC":
                    pCod_IBGE_UF = 12;
                    break;
                case "AM":
                    pCod_IBGE_UF = 13;
                    break;
                case "RR":
                    pCod_IBGE_UF = 14;
                    break;
                case "PA":
                    pCod_IBGE_UF = 15;
                    break;
                case "AP":
                    pCod_IBGE_UF = 16;
                    break;
                case "TO":
                    pCod_IBGE_UF = 17;
                    break;
                case "MA":
                    pCod_IBGE_UF = 21;
                    break;
                case "PI":
                    pCod_IBGE_UF = 22;
                    break;
                case "CE":
                    pCod_IBGE_UF = 23;
                    break;
                case "RN":
                    pCod_IBGE_UF = 24;
                    break;
                case "PB":
                    pCod_IBGE_UF = 25;
                    break;
                case "PE":
                    pCod_IBGE_UF = 26;
                    break;
                case "AL":
                    pCod_IBGE_UF = 27;
                    break;
                case "SE":
                    pCod_IBGE_UF = 28;
                    break;
                case "BA":
                    pCod_IBGE_UF = 29;
                    break;
                case "MG":
                    pCod_IBGE_UF = 31;
                    break;
                case "ES":
                    pCod_IBGE_UF = 32;
                    break;
                case "RJ":
                    pCod_IBGE_UF = 33;
                    break;
                case "SP":
                    pCod_IBGE_UF = 35;
                    break;
                case "PR":
                    pCod_IBGE_UF = 41;
                    break;
                case "SC":
                    pCod_IBGE_UF = 42;
                    break;
                case "RS":
                    pCod_IBGE_UF = 43;
                    break;
                case "MS":
                    pCod_IBGE_UF = 50;
                    break;
                case "MT":
                    pCod_IBGE_UF = 51;
                    break;
                case "GO":
                    pCod_IBGE_UF = 52;
                    break;
                case "DF":
                    pCod_IBGE_UF = 53;
                    break;
            }

            return pCod_IBGE_UF;
        }

        #endregion
    }
}
