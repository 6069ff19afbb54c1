namespace SetupLauncher {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str o ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SetupLauncherRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SetupLauncherRes() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SetupLauncher.SetupLauncherRes", typeof(SetupLauncherRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Btn_Exit {
            get {
                return ResourceManager.GetString("Btn_Exit", resourceCulture);
            }
        }
        
        internal static string Btn_Start {
            get {
                return ResourceManager.GetString("Btn_Start", resourceCulture);
            }
        }
        
        internal static string Btn_StartRALMETEC3 {
            get {
                return ResourceManager.GetString("Btn_StartRALMETEC3", resourceCulture);
            }
        }
        
        internal static string Header {
            get {
                return ResourceManager.GetString("Header", resourceCulture);
            }
        }
        
        internal static string IDS_DISATTIVA_ANTIV {
            get {
                return ResourceManager.GetString("IDS_DISATTIVA_ANTIV", resourceCulture);
            }
        }
        
        internal static string IDS_MODALITA_STANDBY {
            get {
                return ResourceManager.GetString("IDS_MODALITA_STANDBY", resourceCulture);
            }
        }
        
        internal static string IDS_RIATTIVA_ANTIV {
            get {
                return ResourceManager.GetString("IDS_RIATTIVA_ANTIV", resourceCulture);
            }
        }
        
        internal static string Label_wait {
            get {
                return ResourceManager.GetString("Label_wait", resourceCulture);
            }
        }
        
        internal static string msg_install_1 {
            get {
                return ResourceManager.GetString("msg_install_1", resourceCulture);
            }
        }
        
        internal static string msg_install_2 {
            get {
                return ResourceManager.GetString("msg_install_2", resourceCulture);
            }
        }
        
        internal static string msg_install_3 {
            get {
                return ResourceManager.GetString("msg_install_3", resourceCulture);
            }
        }
        
        internal static string Msgbx_AggHASPfallito {
            get {
                return ResourceManager.GetString("Msgbx_AggHASPfallito", resourceCulture);
            }
        }
        
        internal static string Msgbx_Btn_browse {
            get {
                return ResourceManager.GetString("Msgbx_Btn_browse", resourceCulture);
            }
        }
        
        internal static string Msgbx_Btn_cancel {
            get {
                return ResourceManager.GetString("Msgbx_Btn_cancel", resourceCulture);
            }
        }
        
        internal static string Msgbx_Btn_OK {
            get {
                return ResourceManager.GetString("Msgbx_Btn_OK", resourceCulture);
            }
        }
        
        internal static string Msgbx_Btn_retry {
            get {
                return ResourceManager.GetString("Msgbx_Btn_retry", resourceCulture);
            }
        }
        
        internal static string Msgbx_currentHASPver {
            get {
                return ResourceManager.GetString("Msgbx_currentHASPver", resourceCulture);
            }
        }
        
        internal static string Msgbx_inserireHASP {
            get {
                return ResourceManager.GetString("Msgbx_inserireHASP", resourceCulture);
            }
        }
        
        internal static string Msgbx_InstHASPfallita {
            get {
                return ResourceManager.GetString("Msgbx_InstHASPfallita", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg1 {
            get {
                return ResourceManager.GetString("Msgbx_msg1", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg10 {
            get {
                return ResourceManager.GetString("Msgbx_msg10", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg11 {
            get {
                return ResourceManager.GetString("Msgbx_msg11", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg2 {
            get {
                return ResourceManager.GetString("Msgbx_msg2", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg3 {
            get {
                return ResourceManager.GetString("Msgbx_msg3", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg4 {
            get {
                return ResourceManager.GetString("Msgbx_msg4", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg5 {
            get {
                return ResourceManager.GetString("Msgbx_msg5", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg6 {
            get {
                return ResourceManager.GetString("Msgbx_msg6", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg7 {
            get {
                return ResourceManager.GetString("Msgbx_msg7", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg8 {
            get {
                return ResourceManager.GetString("Msgbx_msg8", resourceCulture);
            }
        }
        
        internal static string Msgbx_msg9 {
            get {
                return ResourceManager.GetString("Msgbx_msg9", resourceCulture);
            }
        }
        
        internal static string Msgbx_shutdown {
            get {
                return ResourceManager.GetString("Msgbx_shutdown", resourceCulture);
            }
        }
        
        internal static string Msgbx_Title {
            get {
                return ResourceManager.GetString("Msgbx_Title", resourceCulture);
            }
        }
    }
}
