/*
 * Application-scoped settings for the manual updater's FTP connection. formMain passes the
 * address, login and manual subfolder to FtpLib before it compares versions and downloads. Each
 * getter casts the value stored under its own key, and the attribute default applies when the
 * .config file gives none.
 */
namespace checkhelp2.Properties
{
    /// <summary>
    /// The FTP server of the manuals; the program's .config file (applicationSettings) points them elsewhere.
    /// </summary>
    internal sealed partial class Settings
    {
        /// <summary>
        /// Application-scoped, so there is no setter: the value can only be changed in the .config
        /// file, and the program reads it as it is.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ftp://127.0.0.1:2121")]
        public string FTP_ADDRESS {
            get {
                return ((string)(this["FTP_ADDRESS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("manual")]
        public string FTP_USER {
            get {
                return ((string)(this["FTP_USER"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("manual")]
        public string FTP_PASSWORD {
            get {
                return ((string)(this["FTP_PASSWORD"]));
            }
        }

        /// <summary>Subfolder of manual/ on the server; empty for manual/ itself.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FTP_MANUAL_TYPE {
            get {
                return ((string)(this["FTP_MANUAL_TYPE"]));
            }
        }
    }
}
