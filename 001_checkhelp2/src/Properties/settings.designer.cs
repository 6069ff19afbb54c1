namespace checkhelp2.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RtlLayot {
            get {
                return ((bool)(this["RtlLayot"]));
            }
            set {
                this["RtlLayot"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-GB")]
        public string Language {
            get {
                return ((string)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1033")]
        public int LanguageLCID {
            get {
                return ((int)(this["LanguageLCID"]));
            }
            set {
                this["LanguageLCID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2.trd.checkhelp2")]
        public string ResourceName {
            get {
                return ((string)(this["ResourceName"]));
            }
            set {
                this["ResourceName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RepositoryDefaultPath {
            get {
                return ((string)(this["RepositoryDefaultPath"]));
            }
            set {
                this["RepositoryDefaultPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2")]
        public string APPLICATION_NAME {
            get {
                return ((string)(this["APPLICATION_NAME"]));
            }
            set {
                this["APPLICATION_NAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2")]
        public string APPLICATION_FOLDER {
            get {
                return ((string)(this["APPLICATION_FOLDER"]));
            }
            set {
                this["APPLICATION_FOLDER"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout_landscape_rtl.xml")]
        public string LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME {
            get {
                return ((string)(this["LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME"]));
            }
            set {
                this["LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout_portrait_rtl.xml")]
        public string LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME {
            get {
                return ((string)(this["LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME"]));
            }
            set {
                this["LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout_landscape_ltr.xml")]
        public string LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME {
            get {
                return ((string)(this["LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME"]));
            }
            set {
                this["LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout_portrait_ltr.xml")]
        public string LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME {
            get {
                return ((string)(this["LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME"]));
            }
            set {
                this["LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout_{0}.xml")]
        public string LAYOUT_XML_BRAND_FILENAME {
            get {
                return ((string)(this["LAYOUT_XML_BRAND_FILENAME"]));
            }
            set {
                this["LAYOUT_XML_BRAND_FILENAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2_layout.xml")]
        public string LAYOUT_XML_DEFAULT_FILENAME {
            get {
                return ((string)(this["LAYOUT_XML_DEFAULT_FILENAME"]));
            }
            set {
                this["LAYOUT_XML_DEFAULT_FILENAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("trace")]
        public string LOG_TRACE_FLAG_FILE {
            get {
                return ((string)(this["LOG_TRACE_FLAG_FILE"]));
            }
            set {
                this["LOG_TRACE_FLAG_FILE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tracedebug")]
        public string LOG_TRACEDEBUG_FLAG_FILE {
            get {
                return ((string)(this["LOG_TRACEDEBUG_FLAG_FILE"]));
            }
            set {
                this["LOG_TRACEDEBUG_FLAG_FILE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("checkhelp2.log")]
        public string LOG_TRACE_FILE {
            get {
                return ((string)(this["LOG_TRACE_FILE"]));
            }
            set {
                this["LOG_TRACE_FILE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CKEY_PLACEHOLDER")]
        public string CKEY {
            get {
                return ((string)(this["CKEY"]));
            }
            set {
                this["CKEY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("demo")]
        public string DEMO_FLAG_FILE {
            get {
                return ((string)(this["DEMO_FLAG_FILE"]));
            }
            set {
                this["DEMO_FLAG_FILE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("swversion.info")]
        public string VERSION_SW_FILE {
            get {
                return ((string)(this["VERSION_SW_FILE"]));
            }
            set {
                this["VERSION_SW_FILE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("betanr.info")]
        public string VERSION_SW_BETA_FILE {
            get {
                return ((string)(this["VERSION_SW_BETA_FILE"]));
            }
            set {
                this["VERSION_SW_BETA_FILE"] = value;
            }
        }
    }
}
