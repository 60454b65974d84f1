//------------------------------------------------------------------------------
// The settings the SOAP proxies read in their constructors: the default address of each service.
// The callers set each proxy's Url before calling it, so these are only the initial values; the
// constructors parse them with new Uri, so they are absolute URLs (on localhost).
//------------------------------------------------------------------------------

namespace Services.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single instance so that access through it is synchronized across
        /// threads. The static initializer creates it once, before the class is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Every caller gets the same shared instance, so all the proxies read their addresses from
        /// one settings object.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application scope means the value is read from the application's configuration file and
        /// the property has no setter. When the file has no entry, the DefaultSettingValue below is
        /// returned instead. The WebServiceUrl marker tags the value as a service address.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/DrateVio/EDIWS/DrateVioVirtual2.asmx")]
        public string Services_WS_Drateviovirtual2_DrateVioVirtual2 {
            get {
                // The indexer key must match the property name exactly; renaming one without the
                // other makes the lookup fail at run time.
                return ((string)(this["Services_WS_Drateviovirtual2_DrateVioVirtual2"]));
            }
        }
        
        /// <summary>
        /// Starting address for the PEF proxy, under the same EDIWS path as the two neighbouring
        /// settings.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/DrateVio/EDIWS/PEF.asmx")]
        public string Services_WS_PEF_PEF {
            get {
                return ((string)(this["Services_WS_PEF_PEF"]));
            }
        }
        
        /// <summary>
        /// The Averbacao proxy's constructor reads this as its first Url and then decides on
        /// default credentials from it.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/DrateVio/EDIWS/Averbacao.asmx")]
        public string Services_WS_Averbacao_Averbacao {
            get {
                return ((string)(this["Services_WS_Averbacao_Averbacao"]));
            }
        }
        
        /// <summary>
        /// Unlike the three settings above, this default is not under the EDIWS path.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx")]
        public string Services_WS_Sefaz_NFeDistribuicaoDFe_NFeDistribuicaoDFe {
            get {
                return ((string)(this["Services_WS_Sefaz_NFeDistribuicaoDFe_NFeDistribuicaoDFe"]));
            }
        }
        
        /// <summary>
        /// The two Unidocs defaults end in a bare service name with no file extension.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/ws/WsAutenticacao")]
        public string Services_WS_Unidocs_Autenticacao_WsAutenticacao {
            get {
                return ((string)(this["Services_WS_Unidocs_Autenticacao_WsAutenticacao"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/ws/WsConsultaDownloadCTe")]
        public string Services_WS_Unidocs_ConsultaDownloadCTe_WsConsultaDownloadCTe {
            get {
                return ((string)(this["Services_WS_Unidocs_ConsultaDownloadCTe_WsConsultaDownloadCTe"]));
            }
        }
        
        /// <summary>
        /// The MultiCTe default points at a .svc endpoint rather than an .asmx one.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/webserviceintegracao/transportador/cte.svc")]
        public string Services_WS_MultiCTe_CTe {
            get {
                return ((string)(this["Services_WS_MultiCTe_CTe"]));
            }
        }
    }
}
