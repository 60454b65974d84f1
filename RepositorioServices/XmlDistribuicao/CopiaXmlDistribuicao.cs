/*
 * Takes pending items (situacao 1) from the XML distribution queue in sequence order, exports each
 * document's XML through a database function, and can save a copy under a folder tree built from
 * the ParametroSistema settings. ExecutarProcedimento drives the loop. It sends tipo 1 items to
 * SalvarXMLEmissao and every other tipo to SalvarXMLCancelamento; both return a RetornoXml whose
 * sucesso flag decides whether the item goes on. Successful items are then either marked one by
 * one or gathered into batches that EnviarFTP zips, uploads and marks. Marking deletes the queue
 * row or sets situacao 2, so an item that is never marked is read again on the next run.
 */
using Repositorio.DAL.Funcoes;
using Repositorio.DAL.Repositorios;
using Repositorio.Entidades;
using Repositorio.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;

namespace Repositorio.Services.XmlDistribuicao
{
    /// <summary>
    /// Holds no per-run state besides the shared log and ParametroSistema instances; every setting
    /// that picks a branch below is read from ParametroSistema at the moment it is used.
    /// </summary>
    public class CopiaXmlDistribuicao
    {
        /// <summary>
        /// Log do Serviço
        /// </summary>
        private Repositorio.Services.Maintenance.LogIncluir log = new Repositorio.Services.Maintenance.LogIncluir(Repositorio.Services.Maintenance.Enums.enuCodigoServico.Pelvivio_XMLDISTRIBUICAOService, EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// Descrição do Serviço
        /// </summary>
        private static string EventoWindowsLog = "Pelvivio_XMLDistribuicaoService";

        /// <summary>
        /// Descrição do Serviço
        /// </summary>
        private static string EventoWindowsFonte = "ServicoCopiaXMLDistribuicao";

        /// <summary>
        /// Parâmetros de Sistema
        /// </summary>
        public Repositorio.Services.Maintenance.Pelvivio_XMLDISTRIBUICAOService ParametroSistema = new Repositorio.Services.Maintenance.Pelvivio_XMLDISTRIBUICAOService(EventoWindowsLog, EventoWindowsFonte);

        /// <summary>
        /// Execução do Procedimento
        /// </summary>
        public void ExecutarProcedimento()
        {
            // Collects successful results until they are handed to EnviarFTP as one batch; after
            // each upload it is replaced by a new list.
            List<RetornoXml> listaXmlDistribuicao = new List<RetornoXml>();
            RetornoXml _rxml = null;
            try
            {
                using (filaxmldistribuicaoRepositorio _filaxmldistribuicaoRepositorio = new filaxmldistribuicaoRepositorio(this.log.GravaLog))
                {
                    // Only rows still at situacao 1 are read, ordered by sequencia, so items are
                    // handled and batched in queue order.
                    IEnumerable<filaxmldistribuicao> _filaxmldistribuicao = _filaxmldistribuicaoRepositorio.Get(x => x.situacao == 1).OrderBy(x => x.sequencia);
                    foreach (var fila in _filaxmldistribuicao)
                    {
                        // A fresh RetornoXml with sucesso false is made per item, so an item whose
                        // save call throws can't carry over the previous item's result into the
                        // checks below.
                        _rxml = new RetornoXml();

                        try
                        {
                            if (fila.tipo == 1)
                            {
                                // The .Value reads throw when a column is null. That item is
                                // logged and left unsuccessful, and the run goes on with the next.
                                _rxml = SalvarXMLEmissao(fila.grupo.Value, fila.empresa.Value, fila.uf, fila.tipodocumento.Value, Convert.ToInt64(fila.numerolote), fila.chaveacesso, fila.sequencia);
                            }
                            else
                            {
                                // Any tipo other than 1 is handled as a cancellation, and all of
                                // these nullable columns must hold values.
                                _rxml = SalvarXMLCancelamento(fila.sequenciaevento.Value, fila.chaveacesso, fila.tipodocumento.Value, fila.grupo.Value, fila.empresa.Value, fila.filial.Value, fila.unidade.Value, fila.cnpjcpfcodigoemissor, fila.diferenciadornumero.Value, fila.serie.Value, fila.numero.Value, fila.sequencia);
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            // Only InvalidOperationException is caught per item; any other
                            // exception thrown here leaves the loop and reaches the outer catch,
                            // which ends the whole run.
                            this.log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", string.Format("Item {0} da fila: {1}", fila.sequencia, ex.Message));
                        }

                        if (_rxml.sucesso)
                        {
                            listaXmlDistribuicao.Add(_rxml);
                        }

                        // With FTP on, an item is marked only after its batch has been uploaded.
                        // With FTP off, each successful item is marked right after it is
                        // processed. A failed one keeps situacao 1 and is tried again next run.
                        if (ParametroSistema.FTP_Enviar)
                        {
                            // Checked after every item, failed ones included. Example: with
                            // FTP_XMLPORARQUIVOCOMPACTADO at 50, the 50th successful item triggers
                            // the upload of those 50 files.
                            if (listaXmlDistribuicao != null && listaXmlDistribuicao.Count() >= ParametroSistema.FTP_XMLPORARQUIVOCOMPACTADO)
                            {
                                EnviarFTP(listaXmlDistribuicao);
                                // The batch is discarded here even if the upload failed, because
                                // EnviarFTP logs its own errors and doesn't throw; items it never
                                // marked stay at situacao 1.
                                listaXmlDistribuicao = new List<RetornoXml>();
                            }
                        }
                        else if (_rxml.sucesso)
                        {
                            MarcarItemFilaGerado(_rxml);
                        }
                    }

                    if (listaXmlDistribuicao != null)
                    {
                        // Uploads the leftover partial batch. Example: with a threshold of 50 and
                        // 120 successes, the loop sends two batches of 50 and this sends the last
                        // 20.
                        if (ParametroSistema.FTP_Enviar && listaXmlDistribuicao.Count() > 0)
                        {
                            EnviarFTP(listaXmlDistribuicao);
                            listaXmlDistribuicao = new List<RetornoXml>();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Null parts become empty text; the same details go to the Windows event log with
                // ";\r\n" separators and to the service log with Environment.NewLine.
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var inner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stack = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                //Grava evento no Windows
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, inner, stack), EventLogEntryType.Error);
                var msg = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", message, inner, stack);
                this.log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".ExecutarProcedimento", msg);
            }
        }

        /// <summary>
        /// Salva o XML de Distribuição
        /// </summary>
        private RetornoXml SalvarXMLEmissao(int pGrupo, int pEmpresa, string pUF, int pTipoDocumento, long pNumeroLote, string pChaveAcesso, long pSequenciaFila)
        {
            // The result starts unsuccessful with the queue data copied in, and sucesso only
            // becomes true once the export and the optional save both finish without an exception.
            RetornoXml retorno = new RetornoXml();
            retorno.sucesso = false;
            retorno.tipo = 1;
            retorno.tipodocumento = pTipoDocumento;
            retorno.chaveacesso = pChaveAcesso;
            retorno.sequenciaFila = pSequenciaFila;

            try
            {
                // Conhecimento documents get "-cte.xml" and every other type "-nfe.xml". Example:
                // access key K of a CTe gives "K-cte.xml".
                var nomeXML = pChaveAcesso + "-" + (pTipoDocumento == (int)TipoDocumento.Conhecimento ? "cte" : "nfe") + ".xml";
                XmlDocument xml = new XmlDocument();
                using (fnc_documentoeletronico_exportarxmlFuncao _func = new fnc_documentoeletronico_exportarxmlFuncao(this.log.GravaLog))
                {
                    // Arguments are the document type as text, the access key wrapped in single
                    // quotes with inner quotes doubled, and "1" for emission (cancellation passes
                    // "2"). If no row comes back, reading conteudoxml throws and the catch below
                    // returns the item as unsuccessful.
                    var query = _func.ExecuteProc("fnc_documentoeletronico_exportarxml", pTipoDocumento.ToString(), "'" + pChaveAcesso.ToString().Replace("'", "''") + "'", "1").FirstOrDefault();
                    // Malformed XML content makes LoadXml throw, and the item ends unsuccessful.
                    xml.LoadXml(query.conteudoxml);
                    retorno.nomeArquivoXml = nomeXML;
                    retorno.xmldistribuicao = xml;
                }

                // Saving to disk is optional; when it is off the item still succeeds and its XML
                // stays in the result for the FTP batch.
                if (ParametroSistema.XMLDistribuicao_Salvar)
                {
                    // Only CTe and NFe documents are written to disk; other types skip straight to
                    // success.
                    if (pTipoDocumento == (int)TipoDocumento.Conhecimento || pTipoDocumento == (int)TipoDocumento.NFE)
                    {
                        if (!string.IsNullOrEmpty(ParametroSistema.XMLDistribuicao_Caminho))
                        {
                            using (documentoeletronicolote_documentoRepositorio _docRepositorio = new documentoeletronicolote_documentoRepositorio(this.log.GravaLog))
                            {
                                string cnpjcpf = "";
                                if (pTipoDocumento == (int)TipoDocumento.Conhecimento)
                                {
                                    //determina o caminho a partir do xml
                                    XmlNode infCTE = xml.GetElementsByTagName("infCte")[0];
                                    // GetElementsByTagName(...)[0] gives null when the element is
                                    // absent, so cnpjcpf stays empty and no file is written.
                                    if (infCTE != null)
                                    {
                                        XmlNode NodeCNPJCPF = null;
                                        // A setting of 1 files the CTe under the remetente's
                                        // number, any other value under the destinatário's; CNPJ
                                        // is tried first and CPF second. The XPath starts with
                                        // "//", so it searches the whole document, and
                                        // local-name() matches regardless of namespace.
                                        if (ParametroSistema.XMLDistribuicao_PastaPorCliente_CTe == 1)
                                        {
                                            NodeCNPJCPF = infCTE.SelectSingleNode("//*[local-name()='rem']/*[local-name()='CNPJ']");
                                            if (NodeCNPJCPF == null)
                                            {
                                                NodeCNPJCPF = infCTE.SelectSingleNode("//*[local-name()='rem']/*[local-name()='CPF']");
                                            }
                                        }
                                        else
                                        {
                                            NodeCNPJCPF = infCTE.SelectSingleNode("//*[local-name()='dest']/*[local-name()='CNPJ']");
                                            if (NodeCNPJCPF == null)
                                            {
                                                NodeCNPJCPF = infCTE.SelectSingleNode("//*[local-name()='dest']/*[local-name()='CPF']");
                                            }
                                        }

                                        // If neither CNPJ nor CPF exists, NodeCNPJCPF is null
                                        // here, this line throws, and the item ends unsuccessful.
                                        cnpjcpf = NodeCNPJCPF.InnerXml.ToString();
                                    }
                                }
                                else if (pTipoDocumento == (int)TipoDocumento.NFE)
                                {
                                    //determina o caminho a partir do xml
                                    XmlNode infNFE = xml.GetElementsByTagName("infNFe")[0];
                                    if (infNFE != null)
                                    {
                                        XmlNode NodeCNPJCPF = null;

                                        // NFe files always go under the destinatário's CNPJ, or
                                        // under the CPF when there is no CNPJ.
                                        NodeCNPJCPF = infNFE.SelectSingleNode("//*[local-name()='dest']/*[local-name()='CNPJ']");
                                        if (NodeCNPJCPF == null)
                                        {
                                            NodeCNPJCPF = infNFE.SelectSingleNode("//*[local-name()='dest']/*[local-name()='CPF']");
                                        }

                                        cnpjcpf = NodeCNPJCPF.InnerXml.ToString();
                                    }
                                }

                                // An empty number means no file is written, yet the item still
                                // counts as successful.
                                if (!string.IsNullOrEmpty(cnpjcpf))
                                {
                                    var caminho = CaminhoXML(pTipoDocumento, cnpjcpf);

                                    var path = Path.Combine(caminho, nomeXML);

                                    if (!Directory.Exists(caminho))
                                    {
                                        Directory.CreateDirectory(caminho);
                                    }

                                    // An existing file is never overwritten, so after a rerun the
                                    // copy on disk is still the first one saved.
                                    if (!File.Exists(path))
                                    {
                                        if (xml != null)
                                        {
                                            xml.Save(path);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                retorno.sucesso = true;

            }
            catch (Exception ex)
            {
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var inner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stack = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                //Grava evento no Windows
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, inner, stack), EventLogEntryType.Error);
                var msg = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", message, inner, stack);
                // Both save methods log their errors under the label ".Consultar".
                this.log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".Consultar", msg);
            }

            return retorno;
        }

        /// <summary>
        /// Same flow as SalvarXMLEmissao, but it exports with "2" and reads the folder's CNPJ/CPF
        /// from the stored CTe or outgoing invoice record rather than from the XML.
        /// </summary>
        private RetornoXml SalvarXMLCancelamento(long pSequenciaEvento, string pChaveAcesso, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCnpjCpfCodigoEmissor, int pDiferenciadorNumero, int pSerie, int pNumero, long pSequenciaFila)

        {
            RetornoXml retorno = new RetornoXml();
            retorno.sucesso = false;
            // tipo 2 marks a cancellation result; it is carried along but not read by the batching
            // or marking code.
            retorno.tipo = 2;
            retorno.tipodocumento = pTipoDocumento;
            retorno.chaveacesso = pChaveAcesso;
            retorno.sequenciaFila = pSequenciaFila;
            try
            {
                // Both document types share the "-canc.xml" suffix. Example: key K gives
                // "K-canc.xml".
                var nomeXML = pChaveAcesso + "-canc.xml";
                XmlDocument xml = new XmlDocument();

                using (fnc_documentoeletronico_exportarxmlFuncao _func = new fnc_documentoeletronico_exportarxmlFuncao(this.log.GravaLog))
                {
                    var query = _func.ExecuteProc("fnc_documentoeletronico_exportarxml", pTipoDocumento.ToString(), "'" + pChaveAcesso.ToString().Replace("'", "''") + "'", "2").FirstOrDefault();
                    xml.LoadXml(query.conteudoxml);
                    retorno.nomeArquivoXml = nomeXML;
                    retorno.xmldistribuicao = xml;
                }

                if (ParametroSistema.XMLDistribuicao_Salvar)
                {
                    if (pTipoDocumento == (int)TipoDocumento.Conhecimento || pTipoDocumento == (int)TipoDocumento.NFE)
                    {
                        if (!string.IsNullOrEmpty(ParametroSistema.XMLDistribuicao_Caminho))
                        {
                            string cnpjcpf = "";

                            switch (pTipoDocumento)
                            {
                                case (int)TipoDocumento.Conhecimento: //CTe
                                    // Finds the CTe by its full key. The same PastaPorCliente_CTe
                                    // rule as for emission decides between remetente and
                                    // destinatário.
                                    conhecimento cte = new conhecimentoRepositorio(log.GravaLog).Find(pGrupo, pEmpresa, pFilial, pUnidade, pDiferenciadorNumero, pSerie, pNumero);
                                    if (cte != null)
                                    {
                                        //determina o caminho a partir do cte
                                        if (ParametroSistema.XMLDistribuicao_PastaPorCliente_CTe == 1)
                                        {
                                            cnpjcpf = cte.remetente;
                                        }
                                        else
                                        {
                                            cnpjcpf = cte.destinatario;
                                        }
                                    }
                                    break;

                                case (int)TipoDocumento.NFE: //NFe
                                    // The outgoing invoice is found by its key, including the
                                    // emitter code, and its cnpjcpfcodigo names the folder. A
                                    // missing record leaves cnpjcpf empty, so nothing is written,
                                    // but the item still succeeds.
                                    notafiscalsaida notaSaida = new notafiscalsaidaRepositorio(log.GravaLog).Find(pGrupo, pEmpresa, pFilial, pUnidade, pCnpjCpfCodigoEmissor, pDiferenciadorNumero, pSerie, pNumero);
                                    if (notaSaida != null)
                                    {
                                        cnpjcpf = notaSaida.cnpjcpfcodigo;
                                    }

                                    break;
                            }

                            if (!string.IsNullOrEmpty(cnpjcpf))
                            {
                                var caminho = CaminhoXML(pTipoDocumento, cnpjcpf);
                                var path = Path.Combine(caminho, nomeXML);

                                if (!Directory.Exists(caminho))
                                {
                                    Directory.CreateDirectory(caminho);
                                }

                                // Like emission, an existing cancellation file is kept as it is.
                                if (!File.Exists(path))
                                {
                                    if (xml != null)
                                    {
                                        xml.Save(path);
                                    }
                                }
                            }


                        }
                    }
                }

                retorno.sucesso = true;
            }
            catch (Exception ex)
            {
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var inner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stack = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                //Grava evento no Windows
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, inner, stack), EventLogEntryType.Error);
                var msg = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", message, inner, stack);
                this.log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".Consultar", msg);
            }

            return retorno;
        }

        /// <summary>
        /// Builds the target folder from the base path, adding "CTe" or "NFe" and then the client
        /// number when the matching flags are on. Example: base X, both flags on, a CTe for 123
        /// gives X\CTe\123; with only the client flag on it gives X\123.
        /// </summary>
        private string CaminhoXML(int pTipoDocumento, string pCNPJCPFCodigo)
        {
            string path = ParametroSistema.XMLDistribuicao_Caminho;
            if (ParametroSistema.XMLDistribuicao_PastaPorDocumento)
            {
                path = Path.Combine(path, (pTipoDocumento == (int)TipoDocumento.Conhecimento ? "CTe" : "NFe"));
            }
            if (ParametroSistema.XMLDistribuicao_PastaPorCliente)
            {
                path = Path.Combine(path, pCNPJCPFCodigo);
            }

            return path;
        }

        private void EnviarFTP(List<RetornoXml> xmldist)
        {
            CultureInfo ci = new CultureInfo("pt-BR");
            // The zip name and the temp folder both use the current time to the second, in the
            // form yyyyMMddHHmmss.
            string filename = DateTime.Now.ToString("yyyyMMddHHmmss", ci) + "_XmlCompactado.zip";
            string caminhoLocalZIP = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"\TEMP\";
            // The zip is built in TEMP under the application base directory, and the loose XML
            // files go into a subfolder of TEMP named with the timestamp.
            string caminhoLocalTEMP = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"TEMP\" + DateTime.Now.ToString("yyyyMMddHHmmss", ci);

            try
            {
                #region Copiar o arquivo para o FTP

                // A missing address throws to the catch below, so the batch is logged and none of
                // its items is marked.
                if (string.IsNullOrEmpty(ParametroSistema.FTP_Endereco))
                    throw new ArgumentException("Endereço do FTP não definido.", "FTP_Endereco");

                string requestUriString = "";
                if (!ParametroSistema.FTP_Endereco.ToUpper().Contains("FTP://"))
                {
                    requestUriString = "ftp://" + ParametroSistema.FTP_Endereco;
                }
                else
                {
                    requestUriString = ParametroSistema.FTP_Endereco;
                }

                if (requestUriString.Substring(requestUriString.Length - 1, 1) == "/")
                {
                    requestUriString += filename;
                }
                else
                {
                    requestUriString = requestUriString + "/" + filename;
                }

                Arquivo.CreateFolder(caminhoLocalTEMP);

                //Escrever arquivos temporários para upload
                foreach (RetornoXml ret in xmldist)
                {
                    Arquivo.ExcluirArquivo(Path.Combine(caminhoLocalTEMP, ret.nomeArquivoXml));
                    // Each file holds the document's InnerXml under its nomeArquivoXml, so two
                    // items with the same access key and file suffix share one file name in the
                    // batch.
                    Arquivo.GravarArquivo(caminhoLocalTEMP, ret.nomeArquivoXml, ret.xmldistribuicao.InnerXml.ToString());
                }

                //Gerar ZIP
                Arquivo.CompactarZip(Path.Combine(caminhoLocalZIP, filename), caminhoLocalTEMP);
                // TimeSpan(0, 0, n) makes TempoCompactacaoArquivo a count of seconds; the same
                // pause is used again after the upload.
                Thread.Sleep(new TimeSpan(0, 0, ParametroSistema.TempoCompactacaoArquivo)); //aguardar finalizar a compactação antes de enviar o arquivo para o ftp

                // The whole zip is read into memory so its size can be set as the request's
                // ContentLength.
                FileStream streamSource = File.OpenRead(Path.Combine(caminhoLocalZIP, filename));
                byte[] fileContents = new byte[streamSource.Length];
                streamSource.Read(fileContents, 0, fileContents.Length);
                streamSource.Close();

                Uri requestUri = new Uri(requestUriString);
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(requestUri);

                // With no user configured the request goes out without credentials.
                if (string.IsNullOrEmpty(ParametroSistema.FTP_Usuario))
                    request.Credentials = null;
                else
                    request.Credentials = new NetworkCredential(ParametroSistema.FTP_Usuario, ParametroSistema.FTP_Senha);

                // Binary mode with STOR sends the zip bytes unchanged, and KeepAlive false closes
                // the connection after this request.
                request.KeepAlive = false;
                request.Method = "STOR";
                request.UseBinary = true;
                request.ContentLength = fileContents.Length;

                Stream requestStream = request.GetRequestStream();
                requestStream.Write(fileContents, 0, fileContents.Length);
                requestStream.Close();

                #endregion

                Thread.Sleep(new TimeSpan(0, 0, ParametroSistema.TempoCompactacaoArquivo));

                // Items are marked only when every earlier step finished without an exception; any
                // failure before this point leaves the whole batch at situacao 1 for the next run.
                foreach (RetornoXml ret in xmldist)
                {
                    MarcarItemFilaGerado(ret);
                }

            }
            catch (Exception ex)
            {
                var message = ex.Message == null ? "" : ex.Message.ToString();
                var inner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                var stack = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                //Grava evento no Windows
                EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, inner, stack), EventLogEntryType.Error);
                var msg = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", message, inner, stack);
                this.log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".EnviarFTP", msg);
            }
            finally
            {
                // Cleanup runs whether or not the upload worked, inside its own try so a cleanup
                // error is logged instead of escaping EnviarFTP.
                try
                {
                    #region Excluir arquivos temporarios

                    // Files are removed before the folder because Directory.Delete without the
                    // recursive flag only removes an empty directory.
                    if (Directory.Exists(caminhoLocalTEMP))
                    {
                        var arquivos = Directory.GetFiles(caminhoLocalTEMP, "*.*");
                        foreach (string arq in arquivos)
                        {
                            Arquivo.ExcluirArquivo(arq);
                        }
                        Directory.Delete(caminhoLocalTEMP);
                    }

                    // When FTP_ManterZIPPastaTemporaria is set, the uploaded zip stays in TEMP
                    // after cleanup.
                    if (!ParametroSistema.FTP_ManterZIPPastaTemporaria)
                    {
                        Arquivo.ExcluirArquivo(Path.Combine(caminhoLocalZIP, filename));
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    var message = ex.Message == null ? "" : ex.Message.ToString();
                    var inner = ex.InnerException == null ? "" : ex.InnerException.ToString();
                    var stack = ex.StackTrace == null ? "" : ex.StackTrace.ToString();
                    //Grava evento no Windows
                    EventoWindows.GravarEvento(EventoWindowsLog, EventoWindowsFonte, String.Format("Message: {0};\r\n InnerException: {1};\r\n StackTrace: {2}", message, inner, stack), EventLogEntryType.Error);
                    var msg = String.Format("Message: {0}," + Environment.NewLine + " InnerException: {1}," + Environment.NewLine + " StackTrace: {2}", message, inner, stack);
                    this.log.GravarLog(Repositorio.Services.Maintenance.Enums.enuTipoLog.Error, this.ToString() + ".EnviarFTP", msg);

                }

            }

        }

        /// <summary>
        /// Moves an item out of the pending state, either by deleting its queue row or by setting
        /// situacao to 2, so the next run's situacao 1 query no longer returns it.
        /// </summary>
        private void MarcarItemFilaGerado(RetornoXml xmldist)
        {
            using (var fila = new filaxmldistribuicaoRepositorio(this.log.GravaLog))
            {
                if (ParametroSistema.ExcluirItemFilaAposProcessado)
                {
                    fila.Excluir(x => x.sequencia == xmldist.sequenciaFila);
                }
                else
                {
                    // The row is looked up again by sequencia with a new repository, separate from
                    // the one open in ExecutarProcedimento's loop.
                    var itemfila = fila.Find(xmldist.sequenciaFila);

                    //Atualiza a situação da fila para 2 (Gerado)
                    itemfila.situacao = 2; //Gerado

                    fila.Atualizar(itemfila);
                }

                // Runs after either branch, so both the delete and the update are saved through
                // this call.
                fila.SaveAll();
            }
        }

        /// <summary>
        /// Carries one processed queue item from the save methods to batching and marking;
        /// sequenciaFila links it back to its queue row.
        /// </summary>
        private class RetornoXml
        {
            /// <summary>
            /// True only when the export, and the disk save if it is on, finished without an
            /// exception.
            /// </summary>
            public bool sucesso { get; set; }
            public int tipo { get; set; }
            public int tipodocumento { get; set; }
            public string chaveacesso { get; set; }
            public string nomeArquivoXml { get; set; }
            /// <summary>
            /// The loaded document stays in memory until its batch is uploaded, so the batch size
            /// setting bounds how many are held at once.
            /// </summary>
            public XmlDocument xmldistribuicao { get; set; }
            public long sequenciaFila { get; set; }
        }
    }
}
