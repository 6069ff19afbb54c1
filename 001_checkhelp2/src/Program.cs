/*
 * Starts the help-check application: it parses command-line switches, refuses to start when any of
 * -l, -l2, -m or -v is missing, and goes on only if the singleton check passes. It then loads
 * brand values and paths, log tracing and the UI language, in that order, because each later step
 * reads static fields stored by the earlier ones. Next it builds a Resizer sized by platform and
 * shows the main form only if loading succeeded. Static helpers serve the rest of the program:
 * localized strings with an en-GB fallback, loading-screen messages, and form resizing and
 * centring.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using CheckEmbedded;
using LogTracerPack;
using System.Globalization;
using System.Resources;
using System.Reflection;
using SWVersion;
using WindowMessagingHandler;
using BrandyManagerLite;
using TGResize3;
using System.Drawing;
using checkhelp2.Common;
using SingletonJalvefenApplication;
using CommonConfigHandler;

namespace checkhelp2
{
    class Program
    {
        /// <summary>
        /// Platform probe; Main reads IsAxone3, IsPegasoMobile, IsMultipegaso and IsAxone4 from it
        /// to choose the layout size.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static public CheckEmbedded.CheckEmbedded checkEmbedded = new CheckEmbedded.CheckEmbedded();
	    /// <summary>
	    /// Starts as a default instance. LoadBrandyLiteVariable replaces it with one filled from
	    /// the brand manager. CheckHelpLib, InitLogTracer and Get_Current_Size read their paths
	    /// from it, so they must run after that load.
	    /// </summary>
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    static public BrandyManagerLite.BrandyLiteVariable brandyLiteVariable = new BrandyManagerLite.BrandyLiteVariable();
        /// <summary>
        /// Stays null until InitLogTracer runs, so no tracing call may come before that step in
        /// Main.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static public LogTracerPack.LogTracer log_tracer = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static public bool AppMode_Demo = false;
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    static public ActualSWVersion Actual_SW_Version = new ActualSWVersion();

        //external parameters
        public static string g_lang = "";
        public static string g_defaultLang = "";
        /// <summary>
        /// Stays -1 until the -m switch supplies a value; Main does not go on without that switch.
        /// </summary>
        public static int g_ralmetec4Code = -1;
        public static uint g_version = 0;
        public static uint g_revision = 0;
        public static bool silentMode = false;
        
        /// <summary>
        /// Null until LoadLangSettings runs; any GetString call before then fails in both try
        /// blocks and returns an empty string.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static ResourceManager _resourcemgr;
        /// <summary>
        /// Null until Main builds it, which happens after the language settings are loaded.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static Resizer resizer_tgresize3 = null;

        /// <summary>
        /// Set by -blu before any loading. It selects BrandyMSSMgr instead of
        /// BrandyLiteRALMETEC4Mgr and adds the MStart variant of the loading-screen messages.
        /// </summary>
        public static bool MSSMode = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            int APP_WIDTH = 0;
            int APP_HEIGHT = 0;
            /****************************************************/
            /* Parent process check:                            */
            /* -l  ?lang setting icon \ desktop shortcut        */
            /* -l2 ?lang setting  in userconf.xml               */
            /* -m  ?millesimable code                           */
            /* -v  ?version code                                */
            /* -s  ?silent mode (no error popup, used to wait)  */
            /****************************************************/
            bool write_lang = false;
            // Each flag records that its required switch was seen; all four must be true for Main
            // to go on.
            bool write_lang2 = false;
            bool write_mille = false;
            bool write_ver = false;
            bool app_ok = true;

            //application params
            for (int i = 0; i < args.Length; i++)
            {
                // Switches match in any letter case, and unrecognised arguments are skipped. Value
                // switches read the next argument through ++i, so the loop resumes after that
                // value.
                switch (args[i].ToLower())
                {
                    case "-l":
                        g_lang = args[++i];
                        write_lang = true;
                        continue;
                    case "-l2":
                        g_defaultLang = args[++i];
                        write_lang2 = true;
                        continue;
                    case "-m":
                        // A non-numeric code makes Convert.ToInt32 throw here, before the argument
                        // check below.
                        g_ralmetec4Code = Convert.ToInt32(args[++i]);
                        write_mille = true;
                        continue;
                    case "-v":
                        // Right-pads the value to four digits before parsing: "12" becomes 1200
                        // and "1234" stays 1234, while longer strings such as "12345" are parsed
                        // unchanged.
                        g_version = Convert.ToUInt32(args[++i].PadRight(4, '0'));
                        write_ver = true;
                        continue;
                    case "-blu":
                        MSSMode = true;
                        continue;
                    case "-s":
                        silentMode = true;
                        continue;
                }
            }

            //exit if any argument fails            
            if (!write_lang || !write_lang2 || !write_mille || !write_ver)
            {
                MessageBox.Show("Application arguments failure", "checkhelp2 Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Fixed name passed to the singleton check, which also returns the library handle that
            // is freed before exit.
            string szSingletonName = "25746d3c-293f-4c1e-bd82-732bf540652c";
            IntPtr hLibSingleInstAPIs_DLL;
            // When the check returns false, Main ends without showing a window or writing a log.
            if (SingletonJalvefenApplication.SingletonJalvefenApplication.CheckSingletonApplication(szSingletonName, out hLibSingleInstAPIs_DLL))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //preliminar initializations
                app_ok = app_ok && LoadBrandyLiteVariable();

                // The && short-circuit skips each later loader once one fails. InitLogTracer,
                // InitDEMOMode and the loading-screen stop still run, because they are not
                // chained.
                app_ok = app_ok && SetDefaultRepositoryDirectory();
                // Must follow the brand load, because it builds its flag and log paths from
                // brandyLiteVariable; log_tracer is used from the next lines on.
                InitLogTracer();
                InitDEMOMode();
                // Sets Language and RtlLayot in the settings, which every Resizer constructor
                // below reads, so this call must come before them.
                app_ok = app_ok && LoadLangSettings();
                // Sends the loading-screen stop messages once the preliminary loads are done,
                // whether or not they succeeded.
                WaitScreen_RALMETEC4_Stop();
                log_tracer.Trace_Start("Application start");

                // Chooses the layout size by platform: these three platforms take the first block,
                // Axone4 uses 1024 by 768, and any other platform reads its size through
                // Get_Current_Size.
                if (checkEmbedded.IsAxone3 || checkEmbedded.IsPegasoMobile || checkEmbedded.IsMultipegaso)
                {
                    if (APP_WIDTH > 0 && APP_HEIGHT > 0)
                    {
                        resizer_tgresize3 = new Resizer(brandyLiteVariable.BRAND_Layout_XML, APP_WIDTH, APP_HEIGHT,
                            brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                            brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                            brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, log_tracer, checkhelp2.Properties.Settings.Default.RtlLayot, checkhelp2.Properties.Settings.Default.Language);
                    }
                    else
                    {
                        resizer_tgresize3 = new Resizer(brandyLiteVariable.BRAND_Layout_XML, 800, 600,
                            brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                            brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                            brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, log_tracer, checkhelp2.Properties.Settings.Default.RtlLayot, checkhelp2.Properties.Settings.Default.Language);
                    }
                }
                else if (checkEmbedded.IsAxone4)
                {
                        // Axone4 gets a fixed 1024 by 768 layout and does not consult the config
                        // file.
                        resizer_tgresize3 = new Resizer(brandyLiteVariable.BRAND_Layout_XML, 1024, 768,
                             brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                             brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                             brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, log_tracer, checkhelp2.Properties.Settings.Default.RtlLayot, checkhelp2.Properties.Settings.Default.Language);
                }
                else
                {
                    Size app_rez = Get_Current_Size();

                    resizer_tgresize3 = new Resizer(brandyLiteVariable.BRAND_Layout_XML, app_rez.Width, app_rez.Height,
                        brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Landscape_RTL,
                        brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_LTR, brandyLiteVariable.BRAND_Layout_LandPort_XML_Portrait_RTL,
                        brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, log_tracer, checkhelp2.Properties.Settings.Default.RtlLayot, checkhelp2.Properties.Settings.Default.Language);
                }



                // A failed load skips the main form, but the handle release and the log stop below
                // still run.
                if (app_ok)
                {
                    // Application.Run blocks until the main form closes, so the cleanup below runs
                    // after the user leaves the application.
                    Application.Run(new checkhelp2.Views.MdiParentform.formMain());
                }
	            // Any exception from FreeLibrary is swallowed, so the log is still stopped.
	            try
	            {
                    WindowMessagingHandler.Win32.FreeLibrary(hLibSingleInstAPIs_DLL);                
	            }
	            catch {}

                log_tracer.Trace_Stop("Application stop");
                log_tracer.StopLog();
            }
        }

        /// <summary>
        /// Maps "sr-Latn" in any letter case to "sr"; any other brand language is returned
        /// unchanged, including its case.
        /// </summary>
        static string GetCurrentLang()
        {
            string call_culture = (brandyLiteVariable.BRAND_Lang.ToLowerInvariant() == "sr-latn" ? "sr" : brandyLiteVariable.BRAND_Lang);
            return call_culture;
        }

        /// <summary>
        /// Builds the UI culture from the brand language and returns true. If the name cannot be
        /// turned into a culture, it switches the UI culture to en-GB and returns false. On that
        /// path Language keeps the rejected name and LanguageLCID keeps its earlier value. The
        /// resource manager and RtlLayot are set on both paths.
        /// </summary>
        private static bool LoadLangSettings()
        {
            checkhelp2.Properties.Settings.Default.Language = GetCurrentLang();
            try
            {
                // An unknown culture name throws here, before LanguageLCID is written, and control
                // moves to the en-GB fallback.
                CultureInfo cul = new CultureInfo(checkhelp2.Properties.Settings.Default.Language);
                checkhelp2.Properties.Settings.Default.LanguageLCID = cul.LCID;

                Thread.CurrentThread.CurrentUICulture = new CultureInfo(checkhelp2.Properties.Settings.Default.Language);
                _resourcemgr = new ResourceManager(checkhelp2.Properties.Settings.Default.ResourceName, Assembly.GetExecutingAssembly());

                //for right to left variation
                checkhelp2.Properties.Settings.Default.RtlLayot = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;

                return true;
            }
            catch
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                _resourcemgr = new ResourceManager(checkhelp2.Properties.Settings.Default.ResourceName, Assembly.GetExecutingAssembly());

                //for right to left variation
                checkhelp2.Properties.Settings.Default.RtlLayot = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;

                return false;
            }
        }

        /// <summary>
        /// Looks IDS up for the current UI culture and turns the two-character sequences
        /// backslash-n and backslash-r into real line breaks. A missing key yields null and throws
        /// at Replace; that case is caught and retried in en-GB. If the retry also fails, the
        /// result is an empty string.
        /// </summary>
        public static string GetString(string IDS)
        {
            string _stringdata = "";
            try
            {
                _stringdata = _resourcemgr.GetString(IDS).Replace(@"\n", "\n").Replace(@"\r", "\r");
            }
            catch
            {
                _stringdata = "";
            }

            // An empty translation counts as missing too, so it also falls back to the en-GB text.
            if (_stringdata == string.Empty)
            {
                //something is missing lets return the string in english from resource
                System.Globalization.CultureInfo callculture = new System.Globalization.CultureInfo("en-GB");
                try
                {
                    _stringdata = _resourcemgr.GetString(IDS, callculture).Replace(@"\n", "\n").Replace(@"\r", "\r");
                }
                catch
                {
                    _stringdata = "";
                }
            }
            return _stringdata;
        }

        /// <summary>
        /// Same lookup and en-GB fallback as GetString, followed by string.Format with args. A
        /// format error, such as a {2} placeholder with only two args, also counts as a failure and
        /// triggers the fallback.
        /// </summary>
        public static string GetString(string IDS, List<string> args)
        {
            string _stringdata = "";
            try
            {
                _stringdata = string.Format(_resourcemgr.GetString(IDS).Replace(@"\n", "\n").Replace(@"\r", "\r"), args.ToArray());
            }
            catch
            {
                _stringdata = "";
            }

            if (_stringdata == string.Empty)
            {
                //something is missing lets return the string in english from resource
                System.Globalization.CultureInfo callculture = new System.Globalization.CultureInfo("en-GB");
                try
                {
                    _stringdata = string.Format(_resourcemgr.GetString(IDS, callculture).Replace(@"\n", "\n").Replace(@"\r", "\r"), args.ToArray());
                }
                catch
                {
                    _stringdata = "";
                }
            }
            return _stringdata;
        }

        /// <summary>
        /// Always reads the en-GB resource with no other fallback; any failure gives an empty
        /// string.
        /// </summary>
        public static string GetStringEN(string IDS)
        {
            string _stringdata = "";
            try
            {
                System.Globalization.CultureInfo callculture = new System.Globalization.CultureInfo("en-GB");
                _stringdata = _resourcemgr.GetString(IDS, callculture).Replace(@"\n", "\n").Replace(@"\r", "\r");
            }
            catch
            {
                _stringdata = "";
            }
            return _stringdata;
        }

        /// <summary>
        /// en-GB lookup followed by string.Format; any failure, including a placeholder count
        /// mismatch or null args, gives an empty string.
        /// </summary>
        public static string GetStringEN(string IDS, List<string> args)
        {
            string _stringdata = "";
            try
            {
                System.Globalization.CultureInfo callculture = new System.Globalization.CultureInfo("en-GB");
                _stringdata = string.Format(_resourcemgr.GetString(IDS, callculture).Replace(@"\n", "\n").Replace(@"\r", "\r"), args.ToArray());
            }
            catch
            {
                _stringdata = "";
            }
            return _stringdata;
        }

        /// <summary>
        /// Sends the loading-screen start message, plus the MStart variant when the application was
        /// started with -blu.
        /// </summary>
        public static void WaitScreen_RALMETEC4_Start()
        {
            WindowMessagingHandler.Win32.Send_RALMETEC4_Start_Loading_Start();
            if (MSSMode)
            {
                WindowMessagingHandler.Win32.Send_RALMETEC4_MStart_Loading_Start();
            }
        }

        public static void WaitScreen_RALMETEC4_Stop()
        {
            WindowMessagingHandler.Win32.Send_RALMETEC4_Start_Loading_Stop();
            if (MSSMode)
            {
                WindowMessagingHandler.Win32.Send_RALMETEC4_MStart_Loading_Stop();
            }
        }

        /// <summary>
        /// Resizes forms that implement ITGR3SizedForm, then centres containers and dialogs on the
        /// monitor. For example, a 1024 by 768 monitor and an 800 by 600 form give a location of
        /// (112, 84). Null and other forms are left untouched.
        /// </summary>
        public static void RicaricaResized(Form the_form)
        {
            if (the_form != null)
            {
                if (the_form is TGResize3.Forms.ITGR3SizedForm)
                {
                    ((TGResize3.Forms.ITGR3SizedForm)the_form).ResizeForm();
                    if (the_form is TGResize3.Forms.ITGR3FormContainer || the_form is TGResize3.Forms.ITGR3FormDialog)
                    {
                        Size main_size = TGResize3.Monitor.GetMonitorSize();

                        the_form.Location = new Point(
                            (main_size.Width - the_form.Width) / 2,
                            (main_size.Height - the_form.Height) / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the brand manager according to MSSMode and reads every brand value and path into a
        /// new BrandyLiteVariable. It derives the application data, conf and images folders from
        /// the install and data paths. Any exception returns false; because the object initializer
        /// assigns only after all values are read, the previous instance then stays in place.
        /// Free_Resources runs on both paths.
        /// </summary>
        private static bool LoadBrandyLiteVariable()
        {
            BrandyManagerLite.IBrandyLiteMgr brandyMgr = null;

            if (MSSMode)
            {
                brandyMgr = new BrandyManagerLite.BrandyMSSMgr();
            }
            else
            {
                brandyMgr = new BrandyManagerLite.BrandyLiteRALMETEC4Mgr();
            }

            try
            {
                brandyLiteVariable = new BrandyLiteVariable()
                {
                    BRAND_ID = brandyMgr.Get_ID(),
                    BRAND_Component = brandyMgr.Get_Component(),
                    BRAND_Platform = brandyMgr.Get_Platform(),
                    BRAND_Logo_ID = ((int)brandyMgr.Get_ID()).ToString(),
                    BRAND_Application = brandyMgr.Get_Application(),
                    BRAND_BackColor = brandyMgr.Get_BackColor(),
                    BRAND_Component_Name = brandyMgr.Get_Component_Name(),
                    BRAND_ForeColor = brandyMgr.Get_ForeColor(),
                    BRAND_Is_Embedded_Platform = brandyMgr.Is_Embedded_Platform(),
                    BRAND_Is_MpGas_Compliant = brandyMgr.Is_MpGas_Compliant(),
                    BRAND_Is_MpGas2_Compliant = brandyMgr.Is_MpGas2_Compliant(),
                    BRAND_Lang = brandyMgr.Get_Lang(),
                    BRAND_Logo = brandyMgr.Get_Logo(),
                    BRAND_Logo_Path = brandyMgr.Get_Logo_Path(),

                    BRAND_Current_InstallDir_Paths = brandyMgr.Get_Current_InstallDir_Paths(),
                    BRAND_Current_InstallDir_Data_Application_Path = Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Data, checkhelp2.Properties.Settings.Default.APPLICATION_NAME),
                    BRAND_Current_InstallDir_Conf_Application_Path = Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Conf, checkhelp2.Properties.Settings.Default.APPLICATION_NAME),
                    BRAND_Current_InstallDir_Images_Path = Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Data, "images"),

                    BRAND_Common_InstallDir_Paths = brandyMgr.Get_Common_InstallDir_Paths(),
                    BRAND_Car_InstallDir_Paths = brandyMgr.Get_Car_InstallDir_Paths(),
                    BRAND_Truck_InstallDir_Paths = brandyMgr.Get_Truck_InstallDir_Paths(),
                    BRAND_Bike_InstallDir_Paths = brandyMgr.Get_Bike_InstallDir_Paths(),
                    BRAND_Agri_InstallDir_Paths = brandyMgr.Get_Agri_InstallDir_Paths(),
                    BRAND_Marine_InstallDir_Paths = brandyMgr.Get_Marine_InstallDir_Paths(),

                    BRAND_Current_DataDir_Paths = brandyMgr.Get_Current_DataDir_Paths(),
                    BRAND_Current_DataDir_Data_Application_Path = Path.Combine(brandyMgr.Get_Current_DataDir_Paths().Data, checkhelp2.Properties.Settings.Default.APPLICATION_NAME),
                    BRAND_Current_DataDir_Conf_Application_Path = Path.Combine(brandyMgr.Get_Current_DataDir_Paths().Conf, checkhelp2.Properties.Settings.Default.APPLICATION_NAME),

                    BRAND_Common_DataDir_Paths = brandyMgr.Get_Common_DataDir_Paths(),
                    BRAND_Car_DataDir_Paths = brandyMgr.Get_Car_DataDir_Paths(),
                    BRAND_Truck_DataDir_Paths = brandyMgr.Get_Truck_DataDir_Paths(),
                    BRAND_Bike_DataDir_Paths = brandyMgr.Get_Bike_DataDir_Paths(),
                    BRAND_Agri_DataDir_Paths = brandyMgr.Get_Agri_DataDir_Paths(),
                    BRAND_Marine_DataDir_Paths = brandyMgr.Get_Marine_DataDir_Paths(),

                    BRAND_Layout_XML = Path.Combine(Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Conf, checkhelp2.Properties.Settings.Default.APPLICATION_NAME), string.Format(checkhelp2.Properties.Settings.Default.LAYOUT_XML_BRAND_FILENAME, ((int)brandyMgr.Get_ID()).ToString())),

                    BRAND_Layout_LandPort_XML_Landscape_LTR = Path.Combine(Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Conf, checkhelp2.Properties.Settings.Default.APPLICATION_NAME), checkhelp2.Properties.Settings.Default.LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME),
                    BRAND_Layout_LandPort_XML_Portrait_LTR = Path.Combine(Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Conf, checkhelp2.Properties.Settings.Default.APPLICATION_NAME), checkhelp2.Properties.Settings.Default.LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME),
                    BRAND_Layout_LandPort_XML_Landscape_RTL = Path.Combine(Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Conf, checkhelp2.Properties.Settings.Default.APPLICATION_NAME), checkhelp2.Properties.Settings.Default.LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME),
                    BRAND_Layout_LandPort_XML_Portrait_RTL = Path.Combine(Path.Combine(brandyMgr.Get_Current_InstallDir_Paths().Conf, checkhelp2.Properties.Settings.Default.APPLICATION_NAME), checkhelp2.Properties.Settings.Default.LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME)
                };

                // Falls back to the default layout file in the install conf application folder
                // when the brand-specific file, named from the brand ID as an integer, does not
                // exist; the default file itself is not checked.
                if (!File.Exists(brandyLiteVariable.BRAND_Layout_XML)) brandyLiteVariable.BRAND_Layout_XML = Path.Combine(brandyLiteVariable.BRAND_Current_InstallDir_Conf_Application_Path, checkhelp2.Properties.Settings.Default.LAYOUT_XML_DEFAULT_FILENAME);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                brandyMgr.Free_Resources();
            }
        }

		/// <summary>
		/// Asks CommonConfigHandler for the application size, passing 800 by 600 and the common
		/// config XML path of the data directory; brandyLiteVariable must already be loaded.
		/// </summary>
		public static Size Get_Current_Size()
		{
            Size size_to_get = CommonConfigHandler.CommonConfigHandler.GetApplicationSize(800, 600, Program.brandyLiteVariable.BRAND_Current_DataDir_Paths.CommonConfigXml);
            return size_to_get;
		}

        /// <summary>
        /// Always returns true, so this step never ends the &amp;&amp; chain in Main.
        /// </summary>
        private static bool SetDefaultRepositoryDirectory()
        {
            bool bSuccess = true;
            return bSuccess;
        }

        public static void InitDEMOMode()
        {
        }

        /// <summary>
        /// Logging is on only when the trace flag file exists in the data conf application folder.
        /// Debug tracing also needs the second flag file, which has no effect on its own. The log
        /// file is written to the data directory's log path.
        /// </summary>
        public static void InitLogTracer()
        {
            string trace_flag = Path.Combine(brandyLiteVariable.BRAND_Current_DataDir_Conf_Application_Path, checkhelp2.Properties.Settings.Default.LOG_TRACE_FLAG_FILE);
            string trace_flag2 = Path.Combine(brandyLiteVariable.BRAND_Current_DataDir_Conf_Application_Path, checkhelp2.Properties.Settings.Default.LOG_TRACEDEBUG_FLAG_FILE);
            string trace_log = Path.Combine(brandyLiteVariable.BRAND_Current_DataDir_Paths.Log, checkhelp2.Properties.Settings.Default.LOG_TRACE_FILE);
            bool log_enabled = false;
            bool debug_enabled = false;
            if (File.Exists(trace_flag))
            {
                log_enabled = true;
                if (File.Exists(trace_flag2))
                {
                    debug_enabled = true;
                }
                else
                {
                    debug_enabled = false;
                }
            }
            else
            {
                log_enabled = false;
                debug_enabled = false;
            }
            log_tracer = new LogTracer(trace_log, log_enabled, debug_enabled, checkhelp2.Properties.Settings.Default.CKEY, false);
        }

        /// <summary>
        /// Replaces Actual_SW_Version with one read from the version file, taking both the alfa and
        /// the beta number from the same beta file. Returns whether the main version was read as
        /// valid.
        /// </summary>
        private static bool InitSWVersion()
        {
            string version_file = Path.Combine(brandyLiteVariable.BRAND_Current_DataDir_Conf_Application_Path, checkhelp2.Properties.Settings.Default.VERSION_SW_FILE);
            string beta_version_file = Path.Combine(brandyLiteVariable.BRAND_Current_DataDir_Conf_Application_Path, checkhelp2.Properties.Settings.Default.VERSION_SW_BETA_FILE);
            Actual_SW_Version = new ActualSWVersion();
            Actual_SW_Version.Software_Version = SWVersion.SWVersion.GetSWVersion(version_file);
            Actual_SW_Version.Alfa_Version = SWVersion.SWVersion.GetAlfaVersion(beta_version_file);
            Actual_SW_Version.Beta_Version = SWVersion.SWVersion.GetBetaVersion(beta_version_file);
            return Actual_SW_Version.Software_Version.IS_Valid;
        }

        /// <summary>
        /// Delegates to MoveToStartPositionFormContainerDialog for forms that implement
        /// ITGR3SizedForm; null and other forms are ignored.
        /// </summary>
        public static void MoveToStartPositionFormContainerDialogPropagation(Form the_form)
        {
            if (the_form != null)
            {
                if (the_form is TGResize3.Forms.ITGR3SizedForm) ((TGResize3.Forms.ITGR3SizedForm)the_form).MoveToStartPositionFormContainerDialog();
            }
        }
    }
}
