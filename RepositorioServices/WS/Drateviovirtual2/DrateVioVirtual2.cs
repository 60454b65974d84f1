#pragma warning disable 1591

namespace Repositorio.Services.WS.Drateviovirtual2 {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DrateVioVirtual2Soap", Namespace="http://www.dratevio.example/ediws")]
    public class DrateVioVirtual2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback EnviarEventoCCeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportXmlDynamicOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExportXmlCancelamentoOperationCompleted;
        
        private System.Threading.SendOrPostCallback CancelamentoDocumentoEletronicoOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnviarLoteDocumentoEletronicoLoteOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetornoRecepcaoDocumentoEletronicoLoteOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsultarDocumentoEletronicoOperationCompleted;
        
        private System.Threading.SendOrPostCallback SincronizarDocumentoEletronicoOperationCompleted;
        
        private System.Threading.SendOrPostCallback SincronizarEventosOperationCompleted;
        
        private System.Threading.SendOrPostCallback InutilizarDocumentoOperationCompleted;
        
        private System.Threading.SendOrPostCallback InutilizarLoteOperationCompleted;
        
        private System.Threading.SendOrPostCallback InutilizarFaixaOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsultarNFeDestinatarioOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadNFeDestinatarioOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadNFeDestinatarioSeqOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsultarStatusServicoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsultarStatusServicoVirtualContigenciaOperationCompleted;
        
        private System.Threading.SendOrPostCallback VersaoOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public DrateVioVirtual2() {
            this.Url = global::Services.Properties.Settings.Default.Services_WS_Drateviovirtual2_DrateVioVirtual2;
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
        public event EnviarEventoCCeCompletedEventHandler EnviarEventoCCeCompleted;
        
        /// <remarks/>
        public event ExportXmlDynamicCompletedEventHandler ExportXmlDynamicCompleted;
        
        /// <remarks/>
        public event ExportXmlCompletedEventHandler ExportXmlCompleted;
        
        /// <remarks/>
        public event ExportXmlCancelamentoCompletedEventHandler ExportXmlCancelamentoCompleted;
        
        /// <remarks/>
        public event CancelamentoDocumentoEletronicoCompletedEventHandler CancelamentoDocumentoEletronicoCompleted;
        
        /// <remarks/>
        public event EnviarLoteDocumentoEletronicoLoteCompletedEventHandler EnviarLoteDocumentoEletronicoLoteCompleted;
        
        /// <remarks/>
        public event RetornoRecepcaoDocumentoEletronicoLoteCompletedEventHandler RetornoRecepcaoDocumentoEletronicoLoteCompleted;
        
        /// <remarks/>
        public event ConsultarDocumentoEletronicoCompletedEventHandler ConsultarDocumentoEletronicoCompleted;
        
        /// <remarks/>
        public event SincronizarDocumentoEletronicoCompletedEventHandler SincronizarDocumentoEletronicoCompleted;
        
        /// <remarks/>
        public event SincronizarEventosCompletedEventHandler SincronizarEventosCompleted;
        
        /// <remarks/>
        public event InutilizarDocumentoCompletedEventHandler InutilizarDocumentoCompleted;
        
        /// <remarks/>
        public event InutilizarLoteCompletedEventHandler InutilizarLoteCompleted;
        
        /// <remarks/>
        public event InutilizarFaixaCompletedEventHandler InutilizarFaixaCompleted;
        
        /// <remarks/>
        public event ConsultarNFeDestinatarioCompletedEventHandler ConsultarNFeDestinatarioCompleted;
        
        /// <remarks/>
        public event DownloadNFeDestinatarioCompletedEventHandler DownloadNFeDestinatarioCompleted;
        
        /// <remarks/>
        public event DownloadNFeDestinatarioSeqCompletedEventHandler DownloadNFeDestinatarioSeqCompleted;
        
        /// <remarks/>
        public event ConsultarStatusServicoCompletedEventHandler ConsultarStatusServicoCompleted;
        
        /// <remarks/>
        public event ConsultarStatusServicoVirtualContigenciaCompletedEventHandler ConsultarStatusServicoVirtualContigenciaCompleted;
        
        /// <remarks/>
        public event VersaoCompletedEventHandler VersaoCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/EnviarEventoCCe", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2 EnviarEventoCCe(int pGrupo, int pEmpresa, string pUF, long pNumeroLote) {
            object[] results = this.Invoke("EnviarEventoCCe", new object[] {
                        pGrupo,
                        pEmpresa,
                        pUF,
                        pNumeroLote});
            return ((RetornoDrateVioVirtual2)(results[0]));
        }
        
        /// <remarks/>
        public void EnviarEventoCCeAsync(int pGrupo, int pEmpresa, string pUF, long pNumeroLote) {
            this.EnviarEventoCCeAsync(pGrupo, pEmpresa, pUF, pNumeroLote, null);
        }
        
        /// <remarks/>
        public void EnviarEventoCCeAsync(int pGrupo, int pEmpresa, string pUF, long pNumeroLote, object userState) {
            if ((this.EnviarEventoCCeOperationCompleted == null)) {
                this.EnviarEventoCCeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnviarEventoCCeOperationCompleted);
            }
            this.InvokeAsync("EnviarEventoCCe", new object[] {
                        pGrupo,
                        pEmpresa,
                        pUF,
                        pNumeroLote}, this.EnviarEventoCCeOperationCompleted, userState);
        }
        
        private void OnEnviarEventoCCeOperationCompleted(object arg) {
            if ((this.EnviarEventoCCeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnviarEventoCCeCompleted(this, new EnviarEventoCCeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/ExportXmlDynamic", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ExportXmlDynamic(int pFinalidade, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCnpjCpfCodigo, string pDtEmissao, int pDiferenciadorNumero, int pSerie, int pNumeroSequencia) {
            object[] results = this.Invoke("ExportXmlDynamic", new object[] {
                        pFinalidade,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCnpjCpfCodigo,
                        pDtEmissao,
                        pDiferenciadorNumero,
                        pSerie,
                        pNumeroSequencia});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ExportXmlDynamicAsync(int pFinalidade, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCnpjCpfCodigo, string pDtEmissao, int pDiferenciadorNumero, int pSerie, int pNumeroSequencia) {
            this.ExportXmlDynamicAsync(pFinalidade, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, pCnpjCpfCodigo, pDtEmissao, pDiferenciadorNumero, pSerie, pNumeroSequencia, null);
        }
        
        /// <remarks/>
        public void ExportXmlDynamicAsync(int pFinalidade, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCnpjCpfCodigo, string pDtEmissao, int pDiferenciadorNumero, int pSerie, int pNumeroSequencia, object userState) {
            if ((this.ExportXmlDynamicOperationCompleted == null)) {
                this.ExportXmlDynamicOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportXmlDynamicOperationCompleted);
            }
            this.InvokeAsync("ExportXmlDynamic", new object[] {
                        pFinalidade,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCnpjCpfCodigo,
                        pDtEmissao,
                        pDiferenciadorNumero,
                        pSerie,
                        pNumeroSequencia}, this.ExportXmlDynamicOperationCompleted, userState);
        }
        
        private void OnExportXmlDynamicOperationCompleted(object arg) {
            if ((this.ExportXmlDynamicCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportXmlDynamicCompleted(this, new ExportXmlDynamicCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/ExportXml", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ExportXml(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcessoDocumento) {
            object[] results = this.Invoke("ExportXml", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pChaveAcessoDocumento});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ExportXmlAsync(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcessoDocumento) {
            this.ExportXmlAsync(pChaveAcessoWS, pTipoDocumento, pChaveAcessoDocumento, null);
        }
        
        /// <remarks/>
        public void ExportXmlAsync(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcessoDocumento, object userState) {
            if ((this.ExportXmlOperationCompleted == null)) {
                this.ExportXmlOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportXmlOperationCompleted);
            }
            this.InvokeAsync("ExportXml", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pChaveAcessoDocumento}, this.ExportXmlOperationCompleted, userState);
        }
        
        private void OnExportXmlOperationCompleted(object arg) {
            if ((this.ExportXmlCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportXmlCompleted(this, new ExportXmlCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/ExportXmlCancelamento", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ExportXmlCancelamento(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcessoDocumento) {
            object[] results = this.Invoke("ExportXmlCancelamento", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pChaveAcessoDocumento});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ExportXmlCancelamentoAsync(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcessoDocumento) {
            this.ExportXmlCancelamentoAsync(pChaveAcessoWS, pTipoDocumento, pChaveAcessoDocumento, null);
        }
        
        /// <remarks/>
        public void ExportXmlCancelamentoAsync(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcessoDocumento, object userState) {
            if ((this.ExportXmlCancelamentoOperationCompleted == null)) {
                this.ExportXmlCancelamentoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExportXmlCancelamentoOperationCompleted);
            }
            this.InvokeAsync("ExportXmlCancelamento", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pChaveAcessoDocumento}, this.ExportXmlCancelamentoOperationCompleted, userState);
        }
        
        private void OnExportXmlCancelamentoOperationCompleted(object arg) {
            if ((this.ExportXmlCancelamentoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExportXmlCancelamentoCompleted(this, new ExportXmlCancelamentoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/CancelamentoDocumentoEletronico", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples CancelamentoDocumentoEletronico(string pChaveAcessoWs, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCnpjCpfCodigoEmissorDocumento, int pDiferenciadorNumero, int pSerie, int pNumero, int pCodigoUsuario, string pJustificativa) {
            object[] results = this.Invoke("CancelamentoDocumentoEletronico", new object[] {
                        pChaveAcessoWs,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCnpjCpfCodigoEmissorDocumento,
                        pDiferenciadorNumero,
                        pSerie,
                        pNumero,
                        pCodigoUsuario,
                        pJustificativa});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void CancelamentoDocumentoEletronicoAsync(string pChaveAcessoWs, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCnpjCpfCodigoEmissorDocumento, int pDiferenciadorNumero, int pSerie, int pNumero, int pCodigoUsuario, string pJustificativa) {
            this.CancelamentoDocumentoEletronicoAsync(pChaveAcessoWs, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, pCnpjCpfCodigoEmissorDocumento, pDiferenciadorNumero, pSerie, pNumero, pCodigoUsuario, pJustificativa, null);
        }
        
        /// <remarks/>
        public void CancelamentoDocumentoEletronicoAsync(string pChaveAcessoWs, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCnpjCpfCodigoEmissorDocumento, int pDiferenciadorNumero, int pSerie, int pNumero, int pCodigoUsuario, string pJustificativa, object userState) {
            if ((this.CancelamentoDocumentoEletronicoOperationCompleted == null)) {
                this.CancelamentoDocumentoEletronicoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelamentoDocumentoEletronicoOperationCompleted);
            }
            this.InvokeAsync("CancelamentoDocumentoEletronico", new object[] {
                        pChaveAcessoWs,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCnpjCpfCodigoEmissorDocumento,
                        pDiferenciadorNumero,
                        pSerie,
                        pNumero,
                        pCodigoUsuario,
                        pJustificativa}, this.CancelamentoDocumentoEletronicoOperationCompleted, userState);
        }
        
        private void OnCancelamentoDocumentoEletronicoOperationCompleted(object arg) {
            if ((this.CancelamentoDocumentoEletronicoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelamentoDocumentoEletronicoCompleted(this, new CancelamentoDocumentoEletronicoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/EnviarLoteDocumentoEletronicoLote", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2 EnviarLoteDocumentoEletronicoLote(string pChaveAcessoWS, int pGrupo, int pEmpresa, string pUF, int pTipoDocumento, long pNumeroLote) {
            object[] results = this.Invoke("EnviarLoteDocumentoEletronicoLote", new object[] {
                        pChaveAcessoWS,
                        pGrupo,
                        pEmpresa,
                        pUF,
                        pTipoDocumento,
                        pNumeroLote});
            return ((RetornoDrateVioVirtual2)(results[0]));
        }
        
        /// <remarks/>
        public void EnviarLoteDocumentoEletronicoLoteAsync(string pChaveAcessoWS, int pGrupo, int pEmpresa, string pUF, int pTipoDocumento, long pNumeroLote) {
            this.EnviarLoteDocumentoEletronicoLoteAsync(pChaveAcessoWS, pGrupo, pEmpresa, pUF, pTipoDocumento, pNumeroLote, null);
        }
        
        /// <remarks/>
        public void EnviarLoteDocumentoEletronicoLoteAsync(string pChaveAcessoWS, int pGrupo, int pEmpresa, string pUF, int pTipoDocumento, long pNumeroLote, object userState) {
            if ((this.EnviarLoteDocumentoEletronicoLoteOperationCompleted == null)) {
                this.EnviarLoteDocumentoEletronicoLoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnviarLoteDocumentoEletronicoLoteOperationCompleted);
            }
            this.InvokeAsync("EnviarLoteDocumentoEletronicoLote", new object[] {
                        pChaveAcessoWS,
                        pGrupo,
                        pEmpresa,
                        pUF,
                        pTipoDocumento,
                        pNumeroLote}, this.EnviarLoteDocumentoEletronicoLoteOperationCompleted, userState);
        }
        
        private void OnEnviarLoteDocumentoEletronicoLoteOperationCompleted(object arg) {
            if ((this.EnviarLoteDocumentoEletronicoLoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnviarLoteDocumentoEletronicoLoteCompleted(this, new EnviarLoteDocumentoEletronicoLoteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/RetornoRecepcaoDocumentoEletronicoLote", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2 RetornoRecepcaoDocumentoEletronicoLote(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, long pNumeroRecibo) {
            object[] results = this.Invoke("RetornoRecepcaoDocumentoEletronicoLote", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pNumeroRecibo});
            return ((RetornoDrateVioVirtual2)(results[0]));
        }
        
        /// <remarks/>
        public void RetornoRecepcaoDocumentoEletronicoLoteAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, long pNumeroRecibo) {
            this.RetornoRecepcaoDocumentoEletronicoLoteAsync(pChaveAcessoWS, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, pNumeroRecibo, null);
        }
        
        /// <remarks/>
        public void RetornoRecepcaoDocumentoEletronicoLoteAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, long pNumeroRecibo, object userState) {
            if ((this.RetornoRecepcaoDocumentoEletronicoLoteOperationCompleted == null)) {
                this.RetornoRecepcaoDocumentoEletronicoLoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetornoRecepcaoDocumentoEletronicoLoteOperationCompleted);
            }
            this.InvokeAsync("RetornoRecepcaoDocumentoEletronicoLote", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pNumeroRecibo}, this.RetornoRecepcaoDocumentoEletronicoLoteOperationCompleted, userState);
        }
        
        private void OnRetornoRecepcaoDocumentoEletronicoLoteOperationCompleted(object arg) {
            if ((this.RetornoRecepcaoDocumentoEletronicoLoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetornoRecepcaoDocumentoEletronicoLoteCompleted(this, new RetornoRecepcaoDocumentoEletronicoLoteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/ConsultarDocumentoEletronico", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode ConsultarDocumentoEletronico(string pChaveAcessoWS, string pChaveAcessoDocumenento) {
            object[] results = this.Invoke("ConsultarDocumentoEletronico", new object[] {
                        pChaveAcessoWS,
                        pChaveAcessoDocumenento});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultarDocumentoEletronicoAsync(string pChaveAcessoWS, string pChaveAcessoDocumenento) {
            this.ConsultarDocumentoEletronicoAsync(pChaveAcessoWS, pChaveAcessoDocumenento, null);
        }
        
        /// <remarks/>
        public void ConsultarDocumentoEletronicoAsync(string pChaveAcessoWS, string pChaveAcessoDocumenento, object userState) {
            if ((this.ConsultarDocumentoEletronicoOperationCompleted == null)) {
                this.ConsultarDocumentoEletronicoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarDocumentoEletronicoOperationCompleted);
            }
            this.InvokeAsync("ConsultarDocumentoEletronico", new object[] {
                        pChaveAcessoWS,
                        pChaveAcessoDocumenento}, this.ConsultarDocumentoEletronicoOperationCompleted, userState);
        }
        
        private void OnConsultarDocumentoEletronicoOperationCompleted(object arg) {
            if ((this.ConsultarDocumentoEletronicoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarDocumentoEletronicoCompleted(this, new ConsultarDocumentoEletronicoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/SincronizarDocumentoEletronico", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples SincronizarDocumentoEletronico(string pChaveAcessoWS, string pChaveAcessoDocumenento) {
            object[] results = this.Invoke("SincronizarDocumentoEletronico", new object[] {
                        pChaveAcessoWS,
                        pChaveAcessoDocumenento});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void SincronizarDocumentoEletronicoAsync(string pChaveAcessoWS, string pChaveAcessoDocumenento) {
            this.SincronizarDocumentoEletronicoAsync(pChaveAcessoWS, pChaveAcessoDocumenento, null);
        }
        
        /// <remarks/>
        public void SincronizarDocumentoEletronicoAsync(string pChaveAcessoWS, string pChaveAcessoDocumenento, object userState) {
            if ((this.SincronizarDocumentoEletronicoOperationCompleted == null)) {
                this.SincronizarDocumentoEletronicoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSincronizarDocumentoEletronicoOperationCompleted);
            }
            this.InvokeAsync("SincronizarDocumentoEletronico", new object[] {
                        pChaveAcessoWS,
                        pChaveAcessoDocumenento}, this.SincronizarDocumentoEletronicoOperationCompleted, userState);
        }
        
        private void OnSincronizarDocumentoEletronicoOperationCompleted(object arg) {
            if ((this.SincronizarDocumentoEletronicoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SincronizarDocumentoEletronicoCompleted(this, new SincronizarDocumentoEletronicoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/SincronizarEventos", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples SincronizarEventos(string pChaveAcessoWS, string pChaveAcessoDocumento) {
            object[] results = this.Invoke("SincronizarEventos", new object[] {
                        pChaveAcessoWS,
                        pChaveAcessoDocumento});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void SincronizarEventosAsync(string pChaveAcessoWS, string pChaveAcessoDocumento) {
            this.SincronizarEventosAsync(pChaveAcessoWS, pChaveAcessoDocumento, null);
        }
        
        /// <remarks/>
        public void SincronizarEventosAsync(string pChaveAcessoWS, string pChaveAcessoDocumento, object userState) {
            if ((this.SincronizarEventosOperationCompleted == null)) {
                this.SincronizarEventosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSincronizarEventosOperationCompleted);
            }
            this.InvokeAsync("SincronizarEventos", new object[] {
                        pChaveAcessoWS,
                        pChaveAcessoDocumento}, this.SincronizarEventosOperationCompleted, userState);
        }
        
        private void OnSincronizarEventosOperationCompleted(object arg) {
            if ((this.SincronizarEventosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SincronizarEventosCompleted(this, new SincronizarEventosCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/InutilizarDocumento", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples InutilizarDocumento(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcesso, string pJustificativa) {
            object[] results = this.Invoke("InutilizarDocumento", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pChaveAcesso,
                        pJustificativa});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void InutilizarDocumentoAsync(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcesso, string pJustificativa) {
            this.InutilizarDocumentoAsync(pChaveAcessoWS, pTipoDocumento, pChaveAcesso, pJustificativa, null);
        }
        
        /// <remarks/>
        public void InutilizarDocumentoAsync(string pChaveAcessoWS, int pTipoDocumento, string pChaveAcesso, string pJustificativa, object userState) {
            if ((this.InutilizarDocumentoOperationCompleted == null)) {
                this.InutilizarDocumentoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInutilizarDocumentoOperationCompleted);
            }
            this.InvokeAsync("InutilizarDocumento", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pChaveAcesso,
                        pJustificativa}, this.InutilizarDocumentoOperationCompleted, userState);
        }
        
        private void OnInutilizarDocumentoOperationCompleted(object arg) {
            if ((this.InutilizarDocumentoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InutilizarDocumentoCompleted(this, new InutilizarDocumentoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/InutilizarLote", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples[] InutilizarLote(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, string pUF, long pNumeroLote, string pJustificativa) {
            object[] results = this.Invoke("InutilizarLote", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pUF,
                        pNumeroLote,
                        pJustificativa});
            return ((RetornoDrateVioVirtual2Simples[])(results[0]));
        }
        
        /// <remarks/>
        public void InutilizarLoteAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, string pUF, long pNumeroLote, string pJustificativa) {
            this.InutilizarLoteAsync(pChaveAcessoWS, pTipoDocumento, pGrupo, pEmpresa, pUF, pNumeroLote, pJustificativa, null);
        }
        
        /// <remarks/>
        public void InutilizarLoteAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, string pUF, long pNumeroLote, string pJustificativa, object userState) {
            if ((this.InutilizarLoteOperationCompleted == null)) {
                this.InutilizarLoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInutilizarLoteOperationCompleted);
            }
            this.InvokeAsync("InutilizarLote", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pUF,
                        pNumeroLote,
                        pJustificativa}, this.InutilizarLoteOperationCompleted, userState);
        }
        
        private void OnInutilizarLoteOperationCompleted(object arg) {
            if ((this.InutilizarLoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InutilizarLoteCompleted(this, new InutilizarLoteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/InutilizarFaixa", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples InutilizarFaixa(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSerie, int pCodigoUsuario, int pAno, int pNumeroInicial, int pNumeroFinal, string pJustificativa) {
            object[] results = this.Invoke("InutilizarFaixa", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSerie,
                        pCodigoUsuario,
                        pAno,
                        pNumeroInicial,
                        pNumeroFinal,
                        pJustificativa});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void InutilizarFaixaAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSerie, int pCodigoUsuario, int pAno, int pNumeroInicial, int pNumeroFinal, string pJustificativa) {
            this.InutilizarFaixaAsync(pChaveAcessoWS, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, pSerie, pCodigoUsuario, pAno, pNumeroInicial, pNumeroFinal, pJustificativa, null);
        }
        
        /// <remarks/>
        public void InutilizarFaixaAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSerie, int pCodigoUsuario, int pAno, int pNumeroInicial, int pNumeroFinal, string pJustificativa, object userState) {
            if ((this.InutilizarFaixaOperationCompleted == null)) {
                this.InutilizarFaixaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInutilizarFaixaOperationCompleted);
            }
            this.InvokeAsync("InutilizarFaixa", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSerie,
                        pCodigoUsuario,
                        pAno,
                        pNumeroInicial,
                        pNumeroFinal,
                        pJustificativa}, this.InutilizarFaixaOperationCompleted, userState);
        }
        
        private void OnInutilizarFaixaOperationCompleted(object arg) {
            if ((this.InutilizarFaixaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InutilizarFaixaCompleted(this, new InutilizarFaixaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/ConsultarNFeDestinatario", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples ConsultarNFeDestinatario(int pGrupo, int pEmpresa, int pFilial, int pUnidade) {
            object[] results = this.Invoke("ConsultarNFeDestinatario", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultarNFeDestinatarioAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade) {
            this.ConsultarNFeDestinatarioAsync(pGrupo, pEmpresa, pFilial, pUnidade, null);
        }
        
        /// <remarks/>
        public void ConsultarNFeDestinatarioAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, object userState) {
            if ((this.ConsultarNFeDestinatarioOperationCompleted == null)) {
                this.ConsultarNFeDestinatarioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarNFeDestinatarioOperationCompleted);
            }
            this.InvokeAsync("ConsultarNFeDestinatario", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade}, this.ConsultarNFeDestinatarioOperationCompleted, userState);
        }
        
        private void OnConsultarNFeDestinatarioOperationCompleted(object arg) {
            if ((this.ConsultarNFeDestinatarioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarNFeDestinatarioCompleted(this, new ConsultarNFeDestinatarioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/DownloadNFeDestinatario", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples DownloadNFeDestinatario(int pGrupo, int pEmpresa, int pFilial, int pUsuarioMark) {
            object[] results = this.Invoke("DownloadNFeDestinatario", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUsuarioMark});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void DownloadNFeDestinatarioAsync(int pGrupo, int pEmpresa, int pFilial, int pUsuarioMark) {
            this.DownloadNFeDestinatarioAsync(pGrupo, pEmpresa, pFilial, pUsuarioMark, null);
        }
        
        /// <remarks/>
        public void DownloadNFeDestinatarioAsync(int pGrupo, int pEmpresa, int pFilial, int pUsuarioMark, object userState) {
            if ((this.DownloadNFeDestinatarioOperationCompleted == null)) {
                this.DownloadNFeDestinatarioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadNFeDestinatarioOperationCompleted);
            }
            this.InvokeAsync("DownloadNFeDestinatario", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUsuarioMark}, this.DownloadNFeDestinatarioOperationCompleted, userState);
        }
        
        private void OnDownloadNFeDestinatarioOperationCompleted(object arg) {
            if ((this.DownloadNFeDestinatarioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadNFeDestinatarioCompleted(this, new DownloadNFeDestinatarioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/DownloadNFeDestinatarioSeq", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples DownloadNFeDestinatarioSeq(int pGrupo, int pEmpresa, int pFilial, int pSequencia) {
            object[] results = this.Invoke("DownloadNFeDestinatarioSeq", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pSequencia});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void DownloadNFeDestinatarioSeqAsync(int pGrupo, int pEmpresa, int pFilial, int pSequencia) {
            this.DownloadNFeDestinatarioSeqAsync(pGrupo, pEmpresa, pFilial, pSequencia, null);
        }
        
        /// <remarks/>
        public void DownloadNFeDestinatarioSeqAsync(int pGrupo, int pEmpresa, int pFilial, int pSequencia, object userState) {
            if ((this.DownloadNFeDestinatarioSeqOperationCompleted == null)) {
                this.DownloadNFeDestinatarioSeqOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadNFeDestinatarioSeqOperationCompleted);
            }
            this.InvokeAsync("DownloadNFeDestinatarioSeq", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pSequencia}, this.DownloadNFeDestinatarioSeqOperationCompleted, userState);
        }
        
        private void OnDownloadNFeDestinatarioSeqOperationCompleted(object arg) {
            if ((this.DownloadNFeDestinatarioSeqCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadNFeDestinatarioSeqCompleted(this, new DownloadNFeDestinatarioSeqCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/ConsultarStatusServico", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples ConsultarStatusServico(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade) {
            object[] results = this.Invoke("ConsultarStatusServico", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultarStatusServicoAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade) {
            this.ConsultarStatusServicoAsync(pChaveAcessoWS, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, null);
        }
        
        /// <remarks/>
        public void ConsultarStatusServicoAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, object userState) {
            if ((this.ConsultarStatusServicoOperationCompleted == null)) {
                this.ConsultarStatusServicoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarStatusServicoOperationCompleted);
            }
            this.InvokeAsync("ConsultarStatusServico", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade}, this.ConsultarStatusServicoOperationCompleted, userState);
        }
        
        private void OnConsultarStatusServicoOperationCompleted(object arg) {
            if ((this.ConsultarStatusServicoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarStatusServicoCompleted(this, new ConsultarStatusServicoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/ConsultarStatusServicoVirtualContigencia", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoDrateVioVirtual2Simples ConsultarStatusServicoVirtualContigencia(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pServicoVirtualContingencia) {
            object[] results = this.Invoke("ConsultarStatusServicoVirtualContigencia", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pServicoVirtualContingencia});
            return ((RetornoDrateVioVirtual2Simples)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultarStatusServicoVirtualContigenciaAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pServicoVirtualContingencia) {
            this.ConsultarStatusServicoVirtualContigenciaAsync(pChaveAcessoWS, pTipoDocumento, pGrupo, pEmpresa, pFilial, pUnidade, pServicoVirtualContingencia, null);
        }
        
        /// <remarks/>
        public void ConsultarStatusServicoVirtualContigenciaAsync(string pChaveAcessoWS, int pTipoDocumento, int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pServicoVirtualContingencia, object userState) {
            if ((this.ConsultarStatusServicoVirtualContigenciaOperationCompleted == null)) {
                this.ConsultarStatusServicoVirtualContigenciaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarStatusServicoVirtualContigenciaOperationCompleted);
            }
            this.InvokeAsync("ConsultarStatusServicoVirtualContigencia", new object[] {
                        pChaveAcessoWS,
                        pTipoDocumento,
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pServicoVirtualContingencia}, this.ConsultarStatusServicoVirtualContigenciaOperationCompleted, userState);
        }
        
        private void OnConsultarStatusServicoVirtualContigenciaOperationCompleted(object arg) {
            if ((this.ConsultarStatusServicoVirtualContigenciaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarStatusServicoVirtualContigenciaCompleted(this, new ConsultarStatusServicoVirtualContigenciaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dratevio.example/ediws/Versao", RequestNamespace="http://www.dratevio.example/ediws", ResponseNamespace="http://www.dratevio.example/ediws", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Versao() {
            object[] results = this.Invoke("Versao", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void VersaoAsync() {
            this.VersaoAsync(null);
        }
        
        /// <remarks/>
        public void VersaoAsync(object userState) {
            if ((this.VersaoOperationCompleted == null)) {
                this.VersaoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVersaoOperationCompleted);
            }
            this.InvokeAsync("Versao", new object[0], this.VersaoOperationCompleted, userState);
        }
        
        private void OnVersaoOperationCompleted(object arg) {
            if ((this.VersaoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VersaoCompleted(this, new VersaoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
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
}

#pragma warning restore 1591
