using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Repositorio.Services.WS.PEF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PEFSoap", Namespace="DrateVio")]
    public class PEF : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback EnviarContratoFreteOperationCompleted;
        private System.Threading.SendOrPostCallback EnviarContratosFretePendentesOperationCompleted;
        private System.Threading.SendOrPostCallback CancelarContratoFreteOperationCompleted;
        private System.Threading.SendOrPostCallback ConsultarContratoFreteOperationCompleted;
        private System.Threading.SendOrPostCallback AtualizarContratoFreteOperationCompleted;
        private System.Threading.SendOrPostCallback EncerrarContratoFreteOperationCompleted;
        private System.Threading.SendOrPostCallback RetificarContratoFreteOperationCompleted;
        private System.Threading.SendOrPostCallback AlterarValoresContratoFreteOperationCompleted;
        private System.Threading.SendOrPostCallback AlterarSituacaoParcelaOperationCompleted;
        private System.Threading.SendOrPostCallback PagarParcelaOperationCompleted;
        private System.Threading.SendOrPostCallback PagarParcelasMarcadasOperationCompleted;
        private System.Threading.SendOrPostCallback ConsultarSituacaoParcelaOperationCompleted;
        private System.Threading.SendOrPostCallback AtualizarSituacaoParcelaOperationCompleted;
        private System.Threading.SendOrPostCallback AtualizarSituacaoParacelasEmProcessamentoOperationCompleted;
        private System.Threading.SendOrPostCallback BuscarValorValePedagioOperationCompleted;
        private System.Threading.SendOrPostCallback IncluirRotaOperationCompleted;
        private System.Threading.SendOrPostCallback ConsultarRNTRCOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public PEF() {
            this.Url = global::Services.Properties.Settings.Default.Services_WS_PEF_PEF;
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
        public event EnviarContratoFreteCompletedEventHandler EnviarContratoFreteCompleted;
        
        /// <remarks/>
        public event EnviarContratosFretePendentesCompletedEventHandler EnviarContratosFretePendentesCompleted;
        
        /// <remarks/>
        public event CancelarContratoFreteCompletedEventHandler CancelarContratoFreteCompleted;
        
        /// <remarks/>
        public event ConsultarContratoFreteCompletedEventHandler ConsultarContratoFreteCompleted;
        
        /// <remarks/>
        public event AtualizarContratoFreteCompletedEventHandler AtualizarContratoFreteCompleted;
        
        /// <remarks/>
        public event EncerrarContratoFreteCompletedEventHandler EncerrarContratoFreteCompleted;
        
        /// <remarks/>
        public event RetificarContratoFreteCompletedEventHandler RetificarContratoFreteCompleted;
        
        /// <remarks/>
        public event AlterarValoresContratoFreteCompletedEventHandler AlterarValoresContratoFreteCompleted;
        
        /// <remarks/>
        public event AlterarSituacaoParcelaCompletedEventHandler AlterarSituacaoParcelaCompleted;
        
        /// <remarks/>
        public event PagarParcelaCompletedEventHandler PagarParcelaCompleted;
        
        /// <remarks/>
        public event PagarParcelasMarcadasCompletedEventHandler PagarParcelasMarcadasCompleted;
        
        /// <remarks/>
        public event ConsultarSituacaoParcelaCompletedEventHandler ConsultarSituacaoParcelaCompleted;
        
        /// <remarks/>
        public event AtualizarSituacaoParcelaCompletedEventHandler AtualizarSituacaoParcelaCompleted;
        
        /// <remarks/>
        public event AtualizarSituacaoParacelasEmProcessamentoCompletedEventHandler AtualizarSituacaoParacelasEmProcessamentoCompleted;
        
        /// <remarks/>
        public event BuscarValorValePedagioCompletedEventHandler BuscarValorValePedagioCompleted;
        
        /// <remarks/>
        public event IncluirRotaCompletedEventHandler IncluirRotaCompleted;
        
        /// <remarks/>
        public event ConsultarRNTRCCompletedEventHandler ConsultarRNTRCCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/EnviarContratoFrete", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio EnviarContratoFrete(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            object[] results = this.Invoke("EnviarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void EnviarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            this.EnviarContratoFreteAsync(pGrupo, pEmpresa, pSequenciaPEF, null);
        }
        
        /// <remarks/>
        public void EnviarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, object userState) {
            if ((this.EnviarContratoFreteOperationCompleted == null)) {
                this.EnviarContratoFreteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnviarContratoFreteOperationCompleted);
            }
            this.InvokeAsync("EnviarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF}, this.EnviarContratoFreteOperationCompleted, userState);
        }
        
        private void OnEnviarContratoFreteOperationCompleted(object arg) {
            if ((this.EnviarContratoFreteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnviarContratoFreteCompleted(this, new EnviarContratoFreteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/EnviarContratosFretePendentes", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio[] EnviarContratosFretePendentes(int pGrupo, int pEmpresa, int pUsuarioEmissor) {
            object[] results = this.Invoke("EnviarContratosFretePendentes", new object[] {
                        pGrupo,
                        pEmpresa,
                        pUsuarioEmissor});
            return ((RetornoWSDrateVio[])(results[0]));
        }
        
        /// <remarks/>
        public void EnviarContratosFretePendentesAsync(int pGrupo, int pEmpresa, int pUsuarioEmissor) {
            this.EnviarContratosFretePendentesAsync(pGrupo, pEmpresa, pUsuarioEmissor, null);
        }
        
        /// <remarks/>
        public void EnviarContratosFretePendentesAsync(int pGrupo, int pEmpresa, int pUsuarioEmissor, object userState) {
            if ((this.EnviarContratosFretePendentesOperationCompleted == null)) {
                this.EnviarContratosFretePendentesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnviarContratosFretePendentesOperationCompleted);
            }
            this.InvokeAsync("EnviarContratosFretePendentes", new object[] {
                        pGrupo,
                        pEmpresa,
                        pUsuarioEmissor}, this.EnviarContratosFretePendentesOperationCompleted, userState);
        }
        
        private void OnEnviarContratosFretePendentesOperationCompleted(object arg) {
            if ((this.EnviarContratosFretePendentesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnviarContratosFretePendentesCompleted(this, new EnviarContratosFretePendentesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/CancelarContratoFrete", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio CancelarContratoFrete(int pGrupo, int pEmpresa, long pSequenciaPEF, string pMotivoCancelamento) {
            object[] results = this.Invoke("CancelarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF,
                        pMotivoCancelamento});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void CancelarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, string pMotivoCancelamento) {
            this.CancelarContratoFreteAsync(pGrupo, pEmpresa, pSequenciaPEF, pMotivoCancelamento, null);
        }
        
        /// <remarks/>
        public void CancelarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, string pMotivoCancelamento, object userState) {
            if ((this.CancelarContratoFreteOperationCompleted == null)) {
                this.CancelarContratoFreteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelarContratoFreteOperationCompleted);
            }
            this.InvokeAsync("CancelarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF,
                        pMotivoCancelamento}, this.CancelarContratoFreteOperationCompleted, userState);
        }
        
        private void OnCancelarContratoFreteOperationCompleted(object arg) {
            if ((this.CancelarContratoFreteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelarContratoFreteCompleted(this, new CancelarContratoFreteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/ConsultarContratoFrete", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio ConsultarContratoFrete(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            object[] results = this.Invoke("ConsultarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            this.ConsultarContratoFreteAsync(pGrupo, pEmpresa, pSequenciaPEF, null);
        }
        
        /// <remarks/>
        public void ConsultarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, object userState) {
            if ((this.ConsultarContratoFreteOperationCompleted == null)) {
                this.ConsultarContratoFreteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarContratoFreteOperationCompleted);
            }
            this.InvokeAsync("ConsultarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF}, this.ConsultarContratoFreteOperationCompleted, userState);
        }
        
        private void OnConsultarContratoFreteOperationCompleted(object arg) {
            if ((this.ConsultarContratoFreteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarContratoFreteCompleted(this, new ConsultarContratoFreteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/AtualizarContratoFrete", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio AtualizarContratoFrete(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            object[] results = this.Invoke("AtualizarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void AtualizarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            this.AtualizarContratoFreteAsync(pGrupo, pEmpresa, pSequenciaPEF, null);
        }
        
        /// <remarks/>
        public void AtualizarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, object userState) {
            if ((this.AtualizarContratoFreteOperationCompleted == null)) {
                this.AtualizarContratoFreteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizarContratoFreteOperationCompleted);
            }
            this.InvokeAsync("AtualizarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF}, this.AtualizarContratoFreteOperationCompleted, userState);
        }
        
        private void OnAtualizarContratoFreteOperationCompleted(object arg) {
            if ((this.AtualizarContratoFreteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizarContratoFreteCompleted(this, new AtualizarContratoFreteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/EncerrarContratoFrete", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio EncerrarContratoFrete(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            object[] results = this.Invoke("EncerrarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void EncerrarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            this.EncerrarContratoFreteAsync(pGrupo, pEmpresa, pSequenciaPEF, null);
        }
        
        /// <remarks/>
        public void EncerrarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, object userState) {
            if ((this.EncerrarContratoFreteOperationCompleted == null)) {
                this.EncerrarContratoFreteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEncerrarContratoFreteOperationCompleted);
            }
            this.InvokeAsync("EncerrarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF}, this.EncerrarContratoFreteOperationCompleted, userState);
        }
        
        private void OnEncerrarContratoFreteOperationCompleted(object arg) {
            if ((this.EncerrarContratoFreteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EncerrarContratoFreteCompleted(this, new EncerrarContratoFreteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/RetificarContratoFrete", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio RetificarContratoFrete(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            object[] results = this.Invoke("RetificarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void RetificarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            this.RetificarContratoFreteAsync(pGrupo, pEmpresa, pSequenciaPEF, null);
        }
        
        /// <remarks/>
        public void RetificarContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, object userState) {
            if ((this.RetificarContratoFreteOperationCompleted == null)) {
                this.RetificarContratoFreteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetificarContratoFreteOperationCompleted);
            }
            this.InvokeAsync("RetificarContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF}, this.RetificarContratoFreteOperationCompleted, userState);
        }
        
        private void OnRetificarContratoFreteOperationCompleted(object arg) {
            if ((this.RetificarContratoFreteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetificarContratoFreteCompleted(this, new RetificarContratoFreteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/AlterarValoresContratoFrete", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio AlterarValoresContratoFrete(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            object[] results = this.Invoke("AlterarValoresContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void AlterarValoresContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF) {
            this.AlterarValoresContratoFreteAsync(pGrupo, pEmpresa, pSequenciaPEF, null);
        }
        
        /// <remarks/>
        public void AlterarValoresContratoFreteAsync(int pGrupo, int pEmpresa, long pSequenciaPEF, object userState) {
            if ((this.AlterarValoresContratoFreteOperationCompleted == null)) {
                this.AlterarValoresContratoFreteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlterarValoresContratoFreteOperationCompleted);
            }
            this.InvokeAsync("AlterarValoresContratoFrete", new object[] {
                        pGrupo,
                        pEmpresa,
                        pSequenciaPEF}, this.AlterarValoresContratoFreteOperationCompleted, userState);
        }
        
        private void OnAlterarValoresContratoFreteOperationCompleted(object arg) {
            if ((this.AlterarValoresContratoFreteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlterarValoresContratoFreteCompleted(this, new AlterarValoresContratoFreteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/AlterarSituacaoParcela", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio AlterarSituacaoParcela(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia, int pSituacaoParcela) {
            object[] results = this.Invoke("AlterarSituacaoParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia,
                        pSituacaoParcela});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void AlterarSituacaoParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia, int pSituacaoParcela) {
            this.AlterarSituacaoParcelaAsync(pGrupo, pEmpresa, pFilial, pUnidade, pSequencia, pSituacaoParcela, null);
        }
        
        /// <remarks/>
        public void AlterarSituacaoParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia, int pSituacaoParcela, object userState) {
            if ((this.AlterarSituacaoParcelaOperationCompleted == null)) {
                this.AlterarSituacaoParcelaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlterarSituacaoParcelaOperationCompleted);
            }
            this.InvokeAsync("AlterarSituacaoParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia,
                        pSituacaoParcela}, this.AlterarSituacaoParcelaOperationCompleted, userState);
        }
        
        private void OnAlterarSituacaoParcelaOperationCompleted(object arg) {
            if ((this.AlterarSituacaoParcelaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlterarSituacaoParcelaCompleted(this, new AlterarSituacaoParcelaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/PagarParcela", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio PagarParcela(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia) {
            object[] results = this.Invoke("PagarParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void PagarParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia) {
            this.PagarParcelaAsync(pGrupo, pEmpresa, pFilial, pUnidade, pSequencia, null);
        }
        
        /// <remarks/>
        public void PagarParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia, object userState) {
            if ((this.PagarParcelaOperationCompleted == null)) {
                this.PagarParcelaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPagarParcelaOperationCompleted);
            }
            this.InvokeAsync("PagarParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia}, this.PagarParcelaOperationCompleted, userState);
        }
        
        private void OnPagarParcelaOperationCompleted(object arg) {
            if ((this.PagarParcelaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PagarParcelaCompleted(this, new PagarParcelaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/PagarParcelasMarcadas", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio[] PagarParcelasMarcadas(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pUsuarioMark) {
            object[] results = this.Invoke("PagarParcelasMarcadas", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pUsuarioMark});
            return ((RetornoWSDrateVio[])(results[0]));
        }
        
        /// <remarks/>
        public void PagarParcelasMarcadasAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pUsuarioMark) {
            this.PagarParcelasMarcadasAsync(pGrupo, pEmpresa, pFilial, pUnidade, pUsuarioMark, null);
        }
        
        /// <remarks/>
        public void PagarParcelasMarcadasAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pUsuarioMark, object userState) {
            if ((this.PagarParcelasMarcadasOperationCompleted == null)) {
                this.PagarParcelasMarcadasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPagarParcelasMarcadasOperationCompleted);
            }
            this.InvokeAsync("PagarParcelasMarcadas", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pUsuarioMark}, this.PagarParcelasMarcadasOperationCompleted, userState);
        }
        
        private void OnPagarParcelasMarcadasOperationCompleted(object arg) {
            if ((this.PagarParcelasMarcadasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PagarParcelasMarcadasCompleted(this, new PagarParcelasMarcadasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/ConsultarSituacaoParcela", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio ConsultarSituacaoParcela(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia) {
            object[] results = this.Invoke("ConsultarSituacaoParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultarSituacaoParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia) {
            this.ConsultarSituacaoParcelaAsync(pGrupo, pEmpresa, pFilial, pUnidade, pSequencia, null);
        }
        
        /// <remarks/>
        public void ConsultarSituacaoParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia, object userState) {
            if ((this.ConsultarSituacaoParcelaOperationCompleted == null)) {
                this.ConsultarSituacaoParcelaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarSituacaoParcelaOperationCompleted);
            }
            this.InvokeAsync("ConsultarSituacaoParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia}, this.ConsultarSituacaoParcelaOperationCompleted, userState);
        }
        
        private void OnConsultarSituacaoParcelaOperationCompleted(object arg) {
            if ((this.ConsultarSituacaoParcelaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarSituacaoParcelaCompleted(this, new ConsultarSituacaoParcelaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/AtualizarSituacaoParcela", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio AtualizarSituacaoParcela(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia) {
            object[] results = this.Invoke("AtualizarSituacaoParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia});
            return ((RetornoWSDrateVio)(results[0]));
        }
        
        /// <remarks/>
        public void AtualizarSituacaoParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia) {
            this.AtualizarSituacaoParcelaAsync(pGrupo, pEmpresa, pFilial, pUnidade, pSequencia, null);
        }
        
        /// <remarks/>
        public void AtualizarSituacaoParcelaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pSequencia, object userState) {
            if ((this.AtualizarSituacaoParcelaOperationCompleted == null)) {
                this.AtualizarSituacaoParcelaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizarSituacaoParcelaOperationCompleted);
            }
            this.InvokeAsync("AtualizarSituacaoParcela", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pSequencia}, this.AtualizarSituacaoParcelaOperationCompleted, userState);
        }
        
        private void OnAtualizarSituacaoParcelaOperationCompleted(object arg) {
            if ((this.AtualizarSituacaoParcelaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizarSituacaoParcelaCompleted(this, new AtualizarSituacaoParcelaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/AtualizarSituacaoParacelasEmProcessamento", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSDrateVio[] AtualizarSituacaoParacelasEmProcessamento(int pGrupo, int pEmpresa, int pFilial, int pUnidade) {
            object[] results = this.Invoke("AtualizarSituacaoParacelasEmProcessamento", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade});
            return ((RetornoWSDrateVio[])(results[0]));
        }
        
        /// <remarks/>
        public void AtualizarSituacaoParacelasEmProcessamentoAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade) {
            this.AtualizarSituacaoParacelasEmProcessamentoAsync(pGrupo, pEmpresa, pFilial, pUnidade, null);
        }
        
        /// <remarks/>
        public void AtualizarSituacaoParacelasEmProcessamentoAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, object userState) {
            if ((this.AtualizarSituacaoParacelasEmProcessamentoOperationCompleted == null)) {
                this.AtualizarSituacaoParacelasEmProcessamentoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizarSituacaoParacelasEmProcessamentoOperationCompleted);
            }
            this.InvokeAsync("AtualizarSituacaoParacelasEmProcessamento", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade}, this.AtualizarSituacaoParacelasEmProcessamentoOperationCompleted, userState);
        }
        
        private void OnAtualizarSituacaoParacelasEmProcessamentoOperationCompleted(object arg) {
            if ((this.AtualizarSituacaoParacelasEmProcessamentoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizarSituacaoParacelasEmProcessamentoCompleted(this, new AtualizarSituacaoParacelasEmProcessamentoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/BuscarValorValePedagio", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSRoterizacao BuscarValorValePedagio(int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCategoriaVeiculo, int pTrajeto, int pAdministradora) {
            object[] results = this.Invoke("BuscarValorValePedagio", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCategoriaVeiculo,
                        pTrajeto,
                        pAdministradora});
            return ((RetornoWSRoterizacao)(results[0]));
        }
        
        /// <remarks/>
        public void BuscarValorValePedagioAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCategoriaVeiculo, int pTrajeto, int pAdministradora) {
            this.BuscarValorValePedagioAsync(pGrupo, pEmpresa, pFilial, pUnidade, pCategoriaVeiculo, pTrajeto, pAdministradora, null);
        }
        
        /// <remarks/>
        public void BuscarValorValePedagioAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCategoriaVeiculo, int pTrajeto, int pAdministradora, object userState) {
            if ((this.BuscarValorValePedagioOperationCompleted == null)) {
                this.BuscarValorValePedagioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBuscarValorValePedagioOperationCompleted);
            }
            this.InvokeAsync("BuscarValorValePedagio", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCategoriaVeiculo,
                        pTrajeto,
                        pAdministradora}, this.BuscarValorValePedagioOperationCompleted, userState);
        }
        
        private void OnBuscarValorValePedagioOperationCompleted(object arg) {
            if ((this.BuscarValorValePedagioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BuscarValorValePedagioCompleted(this, new BuscarValorValePedagioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/IncluirRota", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSRoterizacao IncluirRota(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pTrajeto, int pAdministradora) {
            object[] results = this.Invoke("IncluirRota", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pTrajeto,
                        pAdministradora});
            return ((RetornoWSRoterizacao)(results[0]));
        }
        
        /// <remarks/>
        public void IncluirRotaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pTrajeto, int pAdministradora) {
            this.IncluirRotaAsync(pGrupo, pEmpresa, pFilial, pUnidade, pTrajeto, pAdministradora, null);
        }
        
        /// <remarks/>
        public void IncluirRotaAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, int pTrajeto, int pAdministradora, object userState) {
            if ((this.IncluirRotaOperationCompleted == null)) {
                this.IncluirRotaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIncluirRotaOperationCompleted);
            }
            this.InvokeAsync("IncluirRota", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pTrajeto,
                        pAdministradora}, this.IncluirRotaOperationCompleted, userState);
        }
        
        private void OnIncluirRotaOperationCompleted(object arg) {
            if ((this.IncluirRotaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IncluirRotaCompleted(this, new IncluirRotaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("DrateVio/ConsultarRNTRC", RequestNamespace="DrateVio", ResponseNamespace="DrateVio", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RetornoWSRoterizacao ConsultarRNTRC(int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCodigoCadastro, int pAdministradora) {
            object[] results = this.Invoke("ConsultarRNTRC", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCodigoCadastro,
                        pAdministradora});
            return ((RetornoWSRoterizacao)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultarRNTRCAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCodigoCadastro, int pAdministradora) {
            this.ConsultarRNTRCAsync(pGrupo, pEmpresa, pFilial, pUnidade, pCodigoCadastro, pAdministradora, null);
        }
        
        /// <remarks/>
        public void ConsultarRNTRCAsync(int pGrupo, int pEmpresa, int pFilial, int pUnidade, string pCodigoCadastro, int pAdministradora, object userState) {
            if ((this.ConsultarRNTRCOperationCompleted == null)) {
                this.ConsultarRNTRCOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarRNTRCOperationCompleted);
            }
            this.InvokeAsync("ConsultarRNTRC", new object[] {
                        pGrupo,
                        pEmpresa,
                        pFilial,
                        pUnidade,
                        pCodigoCadastro,
                        pAdministradora}, this.ConsultarRNTRCOperationCompleted, userState);
        }
        
        private void OnConsultarRNTRCOperationCompleted(object arg) {
            if ((this.ConsultarRNTRCCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarRNTRCCompleted(this, new ConsultarRNTRCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
