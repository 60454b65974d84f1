// Client proxy of the Unidocs CT-e query and download service (WsConsultaDownloadCTe): SOAP 1.1,
// document/literal wrapped, namespace http://ws.unidocs.com.br/, empty SOAPAction.
#pragma warning disable 1591

namespace Repositorio.Services.WS.Unidocs.ConsultaDownloadCTe {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WsConsultaDownloadCTePortBinding", Namespace="http://ws.unidocs.com.br/")]
    public class WsConsultaDownloadCTe : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public WsConsultaDownloadCTe() {
            this.Url = global::Services.Properties.Settings.Default.Services_WS_Unidocs_ConsultaDownloadCTe_WsConsultaDownloadCTe;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ws.unidocs.com.br/", ResponseNamespace="http://ws.unidocs.com.br/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public respostaConsulta consultaDocumento(string idSessao, string cnpjEmbarcador, string dataEmissao, bool somenteNaoConsultados, bool anexarNfe, [System.Xml.Serialization.XmlIgnoreAttribute()] bool anexarNfeSpecified) {
            object[] results = this.Invoke("consultaDocumento", new object[] {
                        idSessao,
                        cnpjEmbarcador,
                        dataEmissao,
                        somenteNaoConsultados,
                        anexarNfe,
                        anexarNfeSpecified});
            return ((respostaConsulta)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ws.unidocs.com.br/", ResponseNamespace="http://ws.unidocs.com.br/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public respostaResultadoConsulta obterResultadoConsulta(string idSessao, long codigoRequisicaoConsulta) {
            object[] results = this.Invoke("obterResultadoConsulta", new object[] {
                        idSessao,
                        codigoRequisicaoConsulta});
            return ((respostaResultadoConsulta)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ws.unidocs.com.br/", ResponseNamespace="http://ws.unidocs.com.br/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public respostaDownload realizarDownloadArquivos(string idSessao, int codigoArquivo) {
            object[] results = this.Invoke("realizarDownloadArquivos", new object[] {
                        idSessao,
                        codigoArquivo});
            return ((respostaDownload)(results[0]));
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <summary>
    /// codigo: a ConsultaDownloadEnum value; codigoRequisicaoConsulta: the query to ask the result of.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.unidocs.com.br/")]
    public partial class respostaConsulta {
        
        private int codigoField;
        
        private string mensagemField;
        
        private long codigoRequisicaoConsultaField;
        
        /// <remarks/>
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        /// <remarks/>
        public string mensagem {
            get {
                return this.mensagemField;
            }
            set {
                this.mensagemField = value;
            }
        }
        
        /// <remarks/>
        public long codigoRequisicaoConsulta {
            get {
                return this.codigoRequisicaoConsultaField;
            }
            set {
                this.codigoRequisicaoConsultaField = value;
            }
        }
    }
    
    /// <summary>
    /// codigo: an ObterResultadoConsultaEnum value; statusRequisicaoConsulta: a
    /// RequisicaoConsultaStatusEnum value; codigoArquivos: the files to download.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.unidocs.com.br/")]
    public partial class respostaResultadoConsulta {
        
        private int codigoField;
        
        private string mensagemField;
        
        private int statusRequisicaoConsultaField;
        
        private System.Nullable<long>[] codigoArquivosField;
        
        /// <remarks/>
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        /// <remarks/>
        public string mensagem {
            get {
                return this.mensagemField;
            }
            set {
                this.mensagemField = value;
            }
        }
        
        /// <remarks/>
        public int statusRequisicaoConsulta {
            get {
                return this.statusRequisicaoConsultaField;
            }
            set {
                this.statusRequisicaoConsultaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("codigoArquivos", IsNullable=true)]
        public System.Nullable<long>[] codigoArquivos {
            get {
                return this.codigoArquivosField;
            }
            set {
                this.codigoArquivosField = value;
            }
        }
    }
    
    /// <summary>
    /// codigo: a RealizarDownloadArquivosEnum value; statusArquivoCompactado: an ObterArquivosEnum
    /// value; conteudoArquivo: the zip of the XML files, in base64.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34209")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.unidocs.com.br/")]
    public partial class respostaDownload {
        
        private int codigoField;
        
        private string mensagemField;
        
        private int statusArquivoCompactadoField;
        
        private string conteudoArquivoField;
        
        /// <remarks/>
        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        /// <remarks/>
        public string mensagem {
            get {
                return this.mensagemField;
            }
            set {
                this.mensagemField = value;
            }
        }
        
        /// <remarks/>
        public int statusArquivoCompactado {
            get {
                return this.statusArquivoCompactadoField;
            }
            set {
                this.statusArquivoCompactadoField = value;
            }
        }
        
        /// <remarks/>
        public string conteudoArquivo {
            get {
                return this.conteudoArquivoField;
            }
            set {
                this.conteudoArquivoField = value;
            }
        }
    }
}

#pragma warning restore 1591
