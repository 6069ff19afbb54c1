/*
 * Runs a one-time install and update of a hardware key driver and its firmware behind a small,
 * always-on-top "please wait" window. The constructor reads the language, the target driver
 * version and a registry subkey name from the split arguments. A one-second timer started on Load
 * then does all the work once and closes the form. The timer installs or checks the driver through
 * the driver installer, asks the user to plug the key in, and finally runs the firmware updater.
 * Environment.ExitCode is the shared state: each step writes it through SetExitCode, later steps
 * treat -1 as "stop", and its last value is the outcome.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Text;


namespace SetupLauncher
{
	/// <summary>
	/// The form has no control box, so the user cannot close it; it closes itself at the end of
	/// timer1_Tick.
	/// </summary>
	public class FormHaspMode : System.Windows.Forms.Form
	{
		private const string INI_SEC_SETUP				= "Setup";
		private const string INI_KEY_SETUP_GUID			= "GUID";

		private const string INI_SEC_DISPLAY			= "Display";
		private const string INI_KEY_DISPLAY_DISPLAYNAME		= "DisplayName";
		private const string INI_KEY_DISPLAY_DISPLAYVERSION		= "DisplayVersion";
		private const string INI_KEY_DISPLAY_HELPTELEPHONE	= "HelpTelephone";
		private const string INI_KEY_DISPLAY_PUBLISHER		= "Publisher";
		private const string INI_KEY_DISPLAY_URLINFOABOUT		= "UrlInfoAbout";
		private const string INI_KEY_DISPLAY_REGOWNER			= "RegOwner";
		private const string INI_KEY_DISPLAY_REGCOMPANY		= "RegCompany";

		private const string INI_SEC_REGISTRY				= "Registry";
		private const string INI_KEY_REGISTRY_BRANDNEW		= "Brand_new";




		/// <summary>
		/// Cap for the key-detection loops. The counter starts at 1 and the loop stops when it
		/// reaches this value, so the user is prompted at most three times.
		/// </summary>
		private const int MAX_NUM_OF_PLUGIN_HASPKEY_REQUEST = 4;
		private const int WAIT_TIME_AFTER_PLUGEDIN_HASPKEY	= 20000;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Timer timer1;

		private System.ComponentModel.IContainer components;
		

		/// <summary>
		/// Reads one value from an INI-format file; getString uses it to read the driver INF.
		/// </summary>
		[DllImport("kernel32")]
		private static extern uint GetPrivateProfileString( string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName );

		/// <summary>
		/// Result codes of the driver installer. Values 27 and 28 each have two member names, so
		/// those numbers map to more than one name.
		/// </summary>
		public enum haspds_error
		{
			HASPDS_ERR_OK				= 0,	
			HASPDS_ERR_NO_ADMIN			= 1,
			HASPDS_ERR_INVALID_PARAM	= 2 ,
			HASPDS_ERR_OS_NOT_SUPPORTED	= 3,
			HASPDS_ERR_CAB_PCD			= 4,
			HASPDS_ERR_LOAD_LIB			= 5,
			HASPDS_ERR_FCT_PTR			= 6,
			HASPDS_ERR_WIN_ERR			= 7,
			HASPDS_ERR_NO_MEM			= 8,
			HASPDS_ERR_MAX_PATH			= 9,
			HASPDS_ERR_EOF				= 10,
			HASPDS_ERR_INVALID_CFGFILE	= 11,
			HASPDS_ERR_FILE_ERROR		= 12,
			HASPDS_ERR_DISK_SPACE		= 13,
			HASPDS_ERR_SETUPAPI			= 14,
			HASPDS_ERR_UNKNOWN			= 15,
			HASPDS_ERR_REGISTRY_ACCESS	= 16,
			HASPDS_ERR_NEED_REINSERT	= 17,
			HASPDS_ERR_HLSERVER_RUNNING = 18,
			HASPDS_ERR_HSSERVER_RUNNING = 19,
			HASPDS_ERR_STILL_DRV_PROC	= 20,
			HASPDS_ERR_ALREADY_RUNNING	= 21,
			HASPDS_ERR_WIN_SETUP_RUNNING= 22,
			HASPDS_ERR_INSERT_REQUIRED  = 23,
			HASPDS_ERR_USEFR_REQUIRED   = 24,
			HASPDS_ERR_USEHINST_REQUIRED= 25,
			HASPDS_ERR_REBOOT_REQUIRED  = 26,
			HASPDS_SERVICE_NOT_INSTALLED	= 27,		 /* Please use HASPDS_ERR_SERVICE_NOT_INSTALLED instead */
			HASPDS_ERR_SERVICE_NOT_INSTALLED= 27,
			HASPDS_UNKNOWN_PARAM			= 28,		 /* Please use HASPDS_ERR_UNKNOWN_PARAM instead */
			HASPDS_ERR_UNKNOWN_PARAM		= 28,
			HASPDS_ERR_INSTALL_OLD		= 29,
			HASPDS_ERR_SERVICE_NOT_STARTED		= 30,
			HASPDS_ERR_SERVICE_NOT_STOPED		= 31,
			HASPDS_ERR_REMOVE_REBOOT_REQ		= 32,
			HASPDS_ERR_START_PROCESS			= 33,
			HASPDS_ERR_INSTALL_CAT				= 34,
			HASPDS_ERR_ALREADY_INSTALLED		= 35,
			HASPDS_ERR_DRV_NEWER				= 36,
			HASPDS_ERR_V2C						= 37,
			HASPDS_ERR_OPEN_SCMANAGER			= 38,
			HASPDS_ERR_OPEN_SERVICE				= 39,
			HASPDS_ERR_QUERY_STATUS				= 40,
			HASPDS_ERR_DEL_SRV					= 41,
			HASPDS_ERR_INSTALL_PNP				= 42,
			HASPDS_ERR_SET_FW					= 43,
			HASPDS_ERR_REMOVE_REBOOT			= 44,
			HASPDS_ERR_OLD_BRANDED_INST			= 45,
			HASPDS_ERR_LLM_DIR					= 46,
			HASPDS_ERR_SETUP_DIR				= 47,
		}

		/// <summary>
		/// Exit codes of UpdateHaspFW.exe, which LaunchUpdateFw groups into this program's own exit
		/// codes.
		/// </summary>
		public enum UpdateFw_EXIT_CODES
		{
            TUTTO_OK = 0,
            FILE_V2C_NON_TROVATO = 1,
            CHIAVE_HASP_NON_COLLEGATA = 2,
            FILE_AGGIORNAMENTO_CORROTTO_O_NON_VALIDO = 3,
            ERRORE_INTERNO_PROCEDURA = 4,
            AGGIORNAMENTO_NON_SUPPORTATO = 5,
            TROPPE_CHIAVI_HASP_COLLEGATE = 6,
            ERRORE_GENERICO = 7,
            ERRORE_CONTROLLO_FIRMA_FILE = 8,
            STATO_CONTATORE_AGGIORNAMENTI_NON_VALIDO = 9,
            ERRORE_DURANTE_LA_VERIFICA_DEL_SERVIZIO_HASP = 10,
            ERRORE_DURANTE_LA_VERIFICA_DELLA_MODALITA_DI_AVVIO_DEL_SERVIZIO_HASP = 11,
            ERRORE_DURANTE_IMPOSTAZIONE_DELLA_MODALITA_DI_AVVIO_DEL_SERVIZIO_HASP = 12,
            SERVIZIO_HASP_NON_INSTALLATO = 13,
            SERVIZIO_HASP_NON_AVVIABILE = 14,
            PROCEDURA_INTERROTTA_UTENTE = 15
     	}

		/// <summary>
		/// Resolves strings in the UI culture that the constructor sets from the language argument.
		/// </summary>
		private System.Resources.ResourceManager _resourcemgr;


		/// <summary>
		/// Index 1 is the language LCID, index 2 the driver version to install and index 3 the
		/// subkey name used by getPlatform; index 0 is not read here.
		/// </summary>
		private string[] _splittedHaspParams=null;
		private Log		_logFile;
		private string	_path_to_haspdinst="";
		private string  _haspVertoInstall="";
		/// <summary>
		/// Name of the subkey under HKLM\Software that getPlatform tries first.
		/// </summary>
		private string  _Brand_new="";
		/// <summary>
		/// Stays at this default when the language argument cannot be parsed; the UI culture is
		/// then left unchanged, because the exception skips the culture assignment.
		/// </summary>
		private int  _langcode=1033;


		/// <summary>
		/// Expects at least four arguments. If parsing fails before index 2 is read,
		/// _haspVertoInstall stays empty, so timer1_Tick skips the install and the -1 set here
		/// remains.
		/// </summary>
		public FormHaspMode(string[] splittedHaspParams,Log logFile)
		{


			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The installer must sit beside this executable; InstallHaspDriver checks that it
			// exists before any other step.
			_path_to_haspdinst = Path.Combine( Application.StartupPath, "haspdinst.exe" );


			_splittedHaspParams= splittedHaspParams;

			_logFile = logFile;


			try
			{
				_resourcemgr = new ResourceManager("SetupLauncher.SetupLauncherRes",Assembly.GetExecutingAssembly());

				// Convert.ToInt32 throws on non-numeric text, and indexing throws when fewer than
				// four arguments are given; both cases land in the catch below.
				_langcode = Convert.ToInt32(_splittedHaspParams[1]);
				_haspVertoInstall = _splittedHaspParams[2];
				_Brand_new = _splittedHaspParams[3];

				// Set before any resource lookup, so the label and message boxes come from the
				// matching culture's resources.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(_langcode);

				_logFile.WriteLine("parameters:");
				_logFile.WriteLine("lang code  = " + _langcode);
				_logFile.WriteLine("Hasp Ver to Install  = " + _haspVertoInstall);
				_logFile.WriteLine("Brand_new = " + _Brand_new );
				
			}
			catch
			{
				_logFile.WriteLine("CommandLineParameterError [Sintax: -hasp:<intLangCode>:<driverVersion_x.x.x.x>]");
				SetExitCode(-1);
			}

			// Runs outside the try, so it relies on the resource manager having been created.
			label1.Text = _resourcemgr.GetString("Label_wait");

		}



		/// <summary>
		/// Every outcome goes through here, so the process exit code and the log always agree.
		/// </summary>
		private void SetExitCode(int val)
		{
			Environment.ExitCode = val;
			_logFile.WriteLine(string.Format("SetupLauncher.ExitCode:{0}", Environment.ExitCode ));
		}






		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(356, 46);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please wait...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FormHaspMode
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(356, 46);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FormHaspMode";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SetupLauncher";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormHaspMode_Load);
			this.Closed += new System.EventHandler(this.FormHaspMode_Closed);
			this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// Disabling the timer first makes the work run only once, after Load has started the
		/// timer. The loops below block the UI thread, so DoEvents calls let the window repaint
		/// around the message boxes.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;

			if (!isEmbedded())
			{
				// On platforms that are not embedded, and also when the platform cannot be read, a
				// warning box appears unless a file named internetmode exists in the startup
				// folder.
				if(!File.Exists(Application.StartupPath + @"\internetmode"))
				{
					string message=_resourcemgr.GetString("IDS_DISATTIVA_ANTIV");
					MessageBox.Show(this,message,"Data extraction",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);	
					Application.DoEvents();
				}

			}


			try
			{
				
				// Without a valid language and driver version nothing is installed; the -1 set
				// by the constructor stays.
				if(_haspVertoInstall != "" && InstallHaspDriver(_haspVertoInstall))
				{
					int loopCount;
					
					// The key is checked before every prompt, with a 5 s pause after each prompt.
					// If the key never appears, checks run at counts 1 to 4, prompts at counts 1
					// to 3, and the loop exits with the count at 4.
					for(loopCount=1 ; !ControllaChiaveInserita() && loopCount<MAX_NUM_OF_PLUGIN_HASPKEY_REQUEST; loopCount++)
					{
						_logFile.WriteLine(string.Format("{0}: Visualizzo messaggio: Inserire la chiave HASP", "HASP"));
						Application.DoEvents();
						MessageBox.Show(this,_resourcemgr.GetString("Msgbx_inserireHASP"),"Data extraction",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						Application.DoEvents();
						System.Threading.Thread.Sleep(5000);
					}

					// This test uses only the count, so it runs even when the check at count 4
					// itself succeeded.
					if(loopCount==MAX_NUM_OF_PLUGIN_HASPKEY_REQUEST)
					{
						_logFile.WriteLine("La chiave non è stata inserita anche dopo le ripetute richeste");
						
						SetExitCode(-1);
					}
					
					
					// The code is 0 here only when InstallHaspDriver succeeded and the loop ended
					// early; the firmware updater's mapped code then replaces it.
					if(Environment.ExitCode!=-1)
					{
					    SetExitCode(LaunchUpdateFw());
					}
				}
			}
			catch
			{
				// Any exception from the install or firmware steps ends with -1 and logs the same
				// syntax message as the constructor.
				_logFile.WriteLine("CommandLineParameterError [Sintax: -hasp:<intLangCode>:<driverVersion_x.x.x.x>]");
				SetExitCode(-1);
			}

			Close();
		}


		/// <summary>
		/// Runs the firmware updater and blocks until it ends, then translates its code. For
		/// example, 2 gives 502, 10 gives 26, and 15 (user cancelled) gives 0, the same as success.
		/// Codes not listed, including values outside the enum, give -1, as does a missing
		/// executable.
		/// </summary>
		private int LaunchUpdateFw()
		{
			string file = Path.Combine( Application.StartupPath, "UpdateHaspFW.exe");
			FileInfo updatehaspfw = new FileInfo(file);

			if(!updatehaspfw.Exists)
			{
				_logFile.WriteLine("File not found " + file);
				return  -1 ;
			}

			Process p_updatehaspfw = new Process();
			p_updatehaspfw.StartInfo.FileName		= updatehaspfw.FullName;
			p_updatehaspfw.StartInfo.UseShellExecute= false;
			p_updatehaspfw.StartInfo.WorkingDirectory = updatehaspfw.DirectoryName;
			// A marker file named sl.debugmode in the user's Personal folder makes the updater run
			// with -wizard.
			if(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),"sl.debugmode")))
			{
				p_updatehaspfw.StartInfo.Arguments = "-wizard";
			}

			_logFile.WriteLine("runProcess->" + p_updatehaspfw.StartInfo.FileName );
			p_updatehaspfw.Start();
			p_updatehaspfw.WaitForExit();

			// ExitCode is read before Dispose, because the process object can no longer report it
			// afterwards.
			int exitCode_updatehaspfw = p_updatehaspfw.ExitCode;
			p_updatehaspfw.Dispose();
			_logFile.WriteLine(string.Format("{0} terminato. ExitCode={1}", updatehaspfw.Name, exitCode_updatehaspfw));

			switch((UpdateFw_EXIT_CODES)exitCode_updatehaspfw)
			{
				case UpdateFw_EXIT_CODES.TUTTO_OK:
				case UpdateFw_EXIT_CODES.PROCEDURA_INTERROTTA_UTENTE:
					return 0;

				case UpdateFw_EXIT_CODES.ERRORE_INTERNO_PROCEDURA:
				case UpdateFw_EXIT_CODES.ERRORE_GENERICO:
				case UpdateFw_EXIT_CODES.STATO_CONTATORE_AGGIORNAMENTI_NON_VALIDO:
				case UpdateFw_EXIT_CODES.ERRORE_DURANTE_LA_VERIFICA_DEL_SERVIZIO_HASP:
				case UpdateFw_EXIT_CODES.ERRORE_DURANTE_LA_VERIFICA_DELLA_MODALITA_DI_AVVIO_DEL_SERVIZIO_HASP:
				case UpdateFw_EXIT_CODES.ERRORE_DURANTE_IMPOSTAZIONE_DELLA_MODALITA_DI_AVVIO_DEL_SERVIZIO_HASP:
				case UpdateFw_EXIT_CODES.SERVIZIO_HASP_NON_INSTALLATO:
				case UpdateFw_EXIT_CODES.SERVIZIO_HASP_NON_AVVIABILE:
					return 26;

				case UpdateFw_EXIT_CODES.FILE_V2C_NON_TROVATO:
				case UpdateFw_EXIT_CODES.CHIAVE_HASP_NON_COLLEGATA:
				case UpdateFw_EXIT_CODES.FILE_AGGIORNAMENTO_CORROTTO_O_NON_VALIDO:
				case UpdateFw_EXIT_CODES.AGGIORNAMENTO_NON_SUPPORTATO:
				case UpdateFw_EXIT_CODES.TROPPE_CHIAVI_HASP_COLLEGATE:
				case UpdateFw_EXIT_CODES.ERRORE_CONTROLLO_FIRMA_FILE:
					return 500 + exitCode_updatehaspfw;

			}

	
			return -1;//Per ora terminiamo in errore.
		}

		/// <summary>
		/// Starting the timer here rather than in the constructor delays the work until the form is
		/// loading.
		/// </summary>
		private void FormHaspMode_Load(object sender, System.EventArgs e)
		{
			timer1.Enabled = true;
		}




		/// <summary>
		/// Restituisce true se il driver hasp risulta installato e aggiornato senza errori
		/// </summary>
		private bool InstallHaspDriver(string versioneAggiornamento)
		{
			// The result comes from the shared ExitCode: true only when it is 0 at the end. If the
			// driver is not running, it is reinstalled without a version check. If it is running,
			// the code waits for the key and compares versions. A missing installer or any
			// exception sets -1.
			bool bReturn=true;

			try
			{
			_logFile.WriteLine("InstallHaspDriver");

			if (File.Exists(_path_to_haspdinst))
			{
				// ControllaDriverInstallato is true only when WMI reports the aksfridge driver
				// service with return value 0.
				if (!ControllaDriverInstallato())
				{	

					_logFile.WriteLine("Il driver precedentemente installato è stato rimosso oppure è presente una versione inferiore alla 5.40.0.0. INSTALLO I DRIVER");

					//Falso o il driver non è installato o ha una versione inferiore alla 5.40 
					//elimino quello installato con la vecchia procedura
					UninstallPreviousVersion();

					//Installo il driver
					InstallNewVersion();
				}
				else
				{
					int loopCount;

					// Same detection loop as in timer1_Tick; when the cap is reached, -1 skips the
					// version check below.
					for(loopCount=1 ; !ControllaChiaveInserita() && loopCount<MAX_NUM_OF_PLUGIN_HASPKEY_REQUEST; loopCount++)
					{
						_logFile.WriteLine("Visualizzo messaggio: Inserire la chiave HASP");
						Application.DoEvents();
						MessageBox.Show(this,_resourcemgr.GetString("Msgbx_inserireHASP"),"Data extraction",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						Application.DoEvents();
						System.Threading.Thread.Sleep(5000);
					}

					if(loopCount==MAX_NUM_OF_PLUGIN_HASPKEY_REQUEST)
					{
						SetExitCode(-1);
					}

					if(Environment.ExitCode!=-1)
					{
						_logFile.WriteLine("Chiave HASP inserita");
						_logFile.WriteLine("Controllo la versione installata...");

						System.Version fileVersionSetup = HaspVersionInfo();

						if(fileVersionSetup.Build==-1 && fileVersionSetup.Revision==-1)
 							fileVersionSetup = new System.Version(fileVersionSetup.Major , fileVersionSetup.Minor , 0 , 0);


						// The Version constructor throws on malformed text such as "5.x"; the
						// catch below turns that into -1.
						System.Version fileVersionDriverAggiornamento = new System.Version(versioneAggiornamento);

						if(fileVersionSetup < fileVersionDriverAggiornamento )
						{
							UninstallPreviousVersion();
							InstallNewVersion();
						}
						else
						{
							_logFile.WriteLine("Non è stato necessario installare i Driver Hasp");
							SetExitCode(0);
						}
					}
				}				
			}
			else
			{
				_logFile.WriteLine("Error: File Not Found - " + _path_to_haspdinst);
				SetExitCode(-1);
			}
			}
			catch(Exception ex)
			{
				_logFile.WriteLine("Exception: " + ex.Message);
				SetExitCode(-1);
			}

			// Success is read from ExitCode, which InstallNewVersion or the version check has set
			// to 0.
			bReturn = (Environment.ExitCode==0);
			return bReturn;
		}




		/// <summary>
		/// Removes an earlier install in two steps: a silent msiexec uninstall of a fixed product
		/// code, then a forced removal by the driver installer. The exit codes are only logged, so
		/// failures here do not stop the install that follows. Embedded platforms skip both steps.
		/// </summary>
		private void UninstallPreviousVersion()
		{
			if(!isEmbedded())
			{
				//Rimuovo versione installata tramite MSI 
				_logFile.WriteLine("");
				_logFile.WriteLine("UNINSTALL: rimozione eventuali installazioni grafiche");

				this.Cursor = Cursors.WaitCursor;

				Process p_msi_uninstall = new Process();
				p_msi_uninstall.StartInfo.FileName = "msiexec";
				p_msi_uninstall.StartInfo.Arguments = "/qn /x {2A414CBE-CDF3-48C6-A91B-D3D4522F8EB5}";
				_logFile.WriteLine(string.Format("Process start: {0} {1}",p_msi_uninstall.StartInfo.FileName,p_msi_uninstall.StartInfo.Arguments));

				p_msi_uninstall.Start();
				p_msi_uninstall.WaitForExit();

				int exitCode_msi_hasp_uninstall = p_msi_uninstall.ExitCode;
				p_msi_uninstall.Dispose();
				_logFile.WriteLine();
				_logFile.WriteLine(string.Format("Process exit code: {0}",exitCode_msi_hasp_uninstall));
				_logFile.WriteLine("----------------------------------------------");
				_logFile.WriteLine();

				this.Cursor = Cursors.Default;
				_logFile.WriteLine("rimozione eventuali installazioni grafiche terminata");
				_logFile.WriteLine("");




				//Disinstallo il driver
				_logFile.WriteLine("UNINSTALL: disinstallazione tramite haspdinst");

				this.Cursor = Cursors.WaitCursor;

				Process p_uninstall_drv = new Process();
				p_uninstall_drv.StartInfo.FileName = _path_to_haspdinst;
				p_uninstall_drv.StartInfo.Arguments = "-fremove -nomsg";
				_logFile.WriteLine(string.Format("Process start: {0} {1}",p_uninstall_drv.StartInfo.FileName,p_uninstall_drv.StartInfo.Arguments));

				p_uninstall_drv.Start();
				p_uninstall_drv.WaitForExit();

				int exitCode_uninstall_drv = p_uninstall_drv.ExitCode;
				p_uninstall_drv.Dispose();
				_logFile.WriteLine();
				_logFile.WriteLine(string.Format("Process exit code: {0}",exitCode_uninstall_drv));
				_logFile.WriteLine("----------------------------------------------");
				_logFile.WriteLine();

				this.Cursor = Cursors.Default;

				_logFile.WriteLine("disinstallazione tramite haspdinst terminata");
			}
			else 
			{
				_logFile.WriteLine("Siamo su piattaforma embedded perciò non disinstallo i driver");
			}
		}




		/// <summary>
		/// Gets the installed driver version from the helper's exit code, read as major*100+minor;
		/// for example, an exit code of 712 gives 7.12.0.0. After an exception it returns new
		/// Version(), whose Build and Revision are -1.
		/// </summary>
		private System.Version HaspVersionInfo()
		{
			System.Version ver_numeric = new System.Version();

			_logFile.WriteLine("Get Driver Version with HaspVersionInfo.exe");
			try
			{
				Process p_VersionInfo = new Process();
				p_VersionInfo.StartInfo.FileName= Path.Combine( Application.StartupPath, "HaspVersionInfo.exe");
				p_VersionInfo.StartInfo.UseShellExecute = false;
				p_VersionInfo.StartInfo.CreateNoWindow = true;
				p_VersionInfo.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

				_logFile.WriteLine("");
				_logFile.WriteLine("Process start: " + p_VersionInfo.StartInfo.FileName);

				p_VersionInfo.Start();
				p_VersionInfo.WaitForExit();

				int ver = p_VersionInfo.ExitCode;
				p_VersionInfo.Dispose();
				ver_numeric = new System.Version(ver/100 , ver%100 , 0 , 0);

				_logFile.WriteLine("Process exit code: " + ver_numeric.ToString());
				_logFile.WriteLine("----------------------------------------------");
			}
			catch(Exception ex)
			{
				_logFile.WriteLine("Exception: " + ex.Message);
				_logFile.WriteLine("----------------------------------------------");
			}

			return ver_numeric;
		}



		private void InstallNewVersion()
		{
			// Stays -1 if starting the process throws, so a launch failure is reported as exit
			// code -1.
			int exitCode_installdrv = -1;

			try
			{
				this.Cursor = Cursors.WaitCursor;
				Process p_install = new Process();
				p_install.StartInfo.FileName = _path_to_haspdinst;
				p_install.StartInfo.Arguments= "-install -nomsg";
				p_install.StartInfo.UseShellExecute = false;

				_logFile.WriteLine("");
				_logFile.WriteLine(string.Format("Process start: {0} {1}", p_install.StartInfo.FileName , p_install.StartInfo.Arguments));

				p_install.Start();
				p_install.WaitForExit();

				exitCode_installdrv = p_install.ExitCode;
				p_install.Dispose();

				// Nonzero codes keep only their low part, so 65538 becomes 2. Negative codes stay
				// negative, because the C# remainder takes the sign of the dividend.
				if(exitCode_installdrv != 0)
					exitCode_installdrv %= 65536;

				_logFile.WriteLine();
				_logFile.WriteLine(string.Format("Process exit code: {0}",exitCode_installdrv));
				_logFile.WriteLine("----------------------------------------------");
				_logFile.WriteLine();
				this.Cursor = Cursors.Default;
			}
			catch(Exception ex)
			{
				_logFile.WriteLine(string.Format("HASP function InstallNewVersion() Excpetion: {0}", ex.ToString()));
			}

			// The result goes straight into ExitCode, which InstallHaspDriver then reads.
			if(exitCode_installdrv == 0)
			{
				_logFile.WriteLine("Setup Driver Hasp avviato e terminato");
				SetExitCode(0);
			}
			else
			{
				_logFile.WriteLine("Setup Driver Hasp avviato ma ha terminato con errore:" +exitCode_installdrv);
				SetExitCode(exitCode_installdrv);
			}
		}






		/// <summary>
		/// Asks WMI to interrogate the system driver service named aksfridge. A ManagementException
		/// gives false; other exceptions reach InstallHaspDriver's catch.
		/// </summary>
		private bool ControllaDriverInstallato()
		{
			bool bReturn=false;


			try
			{
				ManagementObject managementObject = new ManagementObject("root\\CIMV2", @"Win32_SystemDriver.Name='aksfridge'", null);

				ManagementBaseObject obj = managementObject.InvokeMethod("InterrogateService", null, null);

				bReturn = (Convert.ToInt32(obj["ReturnValue"]) == 0);// il driver è attivo

				_logFile.WriteLine("Driver installato - aksfridge attivo");
			}
			catch (ManagementException mEx)
			{ 
				_logFile.WriteLine(mEx.ToString());
			}


			
			return bReturn;
		}




		/// <summary>
		/// Fallback key check: scans every Plug and Play device for a DeviceID containing the
		/// vendor and product pattern, stopping at the first match. An error during the scan gives
		/// false, and the finally block always restores the cursor.
		/// </summary>
		private bool ControllaChiaveInseritaTramiteVIDPID()
		{
			Cursor.Current = Cursors.WaitCursor;
			bool esitoControllo = false;

			try
			{
				//=====================================================
				//	ctrllo se ci sono chiavi HASP inserite
				//=====================================================
				try
				{
					ManagementObjectSearcher wiSearcher = new ManagementObjectSearcher ("SELECT DeviceID From Win32_PnPEntity");
					foreach (ManagementObject item in wiSearcher.Get())
					{
						if(-1!=item["DeviceID"].ToString().IndexOf("VID_0529&PID_0001"))
						{
							esitoControllo=true;
							break;
						}
					}

				}
				catch(Exception ex)
				{
					_logFile.WriteLine(string.Format("ControllaChiaveInseritaTramiteVIDPID: {0}", ex.Message));
				}
			}
			finally
			{
				Cursor.Current=Cursors.Default;
			}
			return esitoControllo;
		}





		/// <summary>
		/// Main key check: true when at least one of the three named system drivers is running and
		/// at least one Plug and Play device from the named manufacturer exists. If either query
		/// comes back empty or WMI throws, the VID/PID scan decides instead.
		/// </summary>
		private bool ControllaChiaveInserita()
		{
			bool bReturn=false;

			try
			{

				_logFile.WriteLine("Inizio controllo inserimento chiave");

				//=====================================================
				//	ctrllo se ci sono chiavi HASP inserite
				//=====================================================
				ManagementObjectSearcher wiSearcher = new ManagementObjectSearcher ( @"root\CIMV2", "SELECT * From Win32_SystemDriver WHERE ( Name = 'akshasp' OR Name = 'akshhl' OR Name = 'aksusb') AND State = 'Running'");
				ManagementObjectCollection moc1 = wiSearcher.Get();

				ManagementObjectSearcher wiSearcher2 = new ManagementObjectSearcher ( @"root\CIMV2", "SELECT * From Win32_PnPEntity WHERE Manufacturer = 'Aladdin Knowledge Systems'");
				ManagementObjectCollection moc2 = wiSearcher2.Get();


				bool condizione1 = moc1.Count > 0;
				bool condizione2 = moc2.Count > 0;
				bReturn = condizione1 && condizione2;

			}
			catch(Exception ex)
			{
				_logFile.WriteLine(string.Format("ControllaChiaveInserita: {0}", ex.ToString()));
			}


			if(!bReturn)//come successivo controllo verifico attraverso VID e PID
			{
				_logFile.WriteLine("ControllaChiaveInseritaTramiteVIDPID");
				bReturn = ControllaChiaveInseritaTramiteVIDPID();
			}


			_logFile.WriteLine( string.Format("Step 6: return result = {0}", bReturn ) );
			return bReturn;
		}




		private string ControllaDriverVersionDaInf()
		{
			_logFile.WriteLine("ControllaDriverVersionDaInf");
			string driverVersionString="";
			
				string path_to_inf = Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\Setup\aladdin\hasphl\aksusb.inf";

				if (File.Exists(path_to_inf))
				{
					driverVersionString = getString(path_to_inf,"Version","DriverVer","");
					// LastIndexOf returns -1 when there is no comma, so the start index becomes 0
					// and the whole value is kept.
					int length=driverVersionString.LastIndexOf(",") + 1;
					driverVersionString = driverVersionString.Substring(length,driverVersionString.Length-length);

					string[] value2 = new string[4]{"0","0","0","0"};
					string[] value1 = driverVersionString.Split('.');

					for(int i=0; i<4 && i<value1.Length; i++)
					{
						value2[i]=value1[i];
					}

					driverVersionString = value2[0]+"."+value2[1]+"."+value2[2]+"."+value2[3];
				}
				else
				{
					_logFile.WriteLine(string.Format("Impossibile trovare il file: {0}", path_to_inf));
				}
			

			return driverVersionString;		
		}

		
		
	#region get INF key value section

		/// <summary>
		/// The buffer holds 255 characters, and GetPrivateProfileString truncates longer values. It
		/// returns the default when the section or key is missing.
		/// </summary>
		private string getString(string iniFilename, string section, string key, string defaultValue)
		{
			string strReturnedKeyValue = defaultValue;

			StringBuilder returnBuffer = new StringBuilder (255);

			GetPrivateProfileString(section, key, defaultValue, returnBuffer, (uint)returnBuffer.Capacity, iniFilename);

			strReturnedKeyValue = returnBuffer.ToString();

			return strReturnedKeyValue;
		}
		
	#endregion get INF key value section




		/// <summary>
		/// True only when newVersion is strictly greater; equal versions give false.
		/// </summary>
		private bool VersionCompare(int currentVersion, int newVersion)
		{
			return (newVersion > currentVersion);
		}



		/// <summary>
		/// Each platform check reads the registry again through getPlatform; an unreadable value
		/// ("") makes every check false.
		/// </summary>
		private bool isAxone3()
		{
			try
			{
				string platform = getPlatform();
				if(platform=="0")
					return true;
				else return false;
			}
			catch
			{
				return false;
			}
		}

		private bool isPegasoMobile()
		{
			try
			{
				string platform = getPlatform();
				if(platform=="1" || platform=="4")
					return true;
				else return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Platforms "0", "1", "3", "4" and "5" count as embedded, while "2" and "" do not. This
		/// decides whether timer1_Tick shows its warning and whether UninstallPreviousVersion runs.
		/// </summary>
		private bool isEmbedded()
		{
			try
			{
				string platform = getPlatform();
				if(platform=="0" || platform=="1"||platform=="3"||platform=="4"||platform=="5")
					return true;
				else return false;
			}
			catch
			{
				return false;
			}
		}

		private bool isPC()
		{
			try
			{
				string platform = getPlatform();
				if(platform=="2")
					return true;
				else return false;
			}
			catch
			{
				return false;
			}
		}

		private bool isPegasoExpander()
		{
			try
			{
				string platform = getPlatform();
				if(platform=="3")
					return true;
				else return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads Platform from HKLM\Software\&lt;_Brand_new&gt;, or from a fixed subkey when that
		/// one is missing. An empty machine name makes OpenRemoteBaseKey open the local registry.
		/// Any failure, including a missing value or both subkeys absent, returns "".
		/// </summary>
		private string getPlatform()
		{
			try
			{
				RegistryKey rk;
				RegistryKey lm = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(
					Microsoft.Win32.RegistryHive.LocalMachine, 
					""
					);
			
				{
					string subKey1=@"Software\"+_Brand_new;
					rk=lm.OpenSubKey(subKey1);
				}

				if(rk==null)
				{
					string subKey1=@"Software\Welravio";
					rk=lm.OpenSubKey(subKey1);
				}

				// Lower-cased with the UI culture and then trimmed, so a stored " 2 " matches "2".
				string platform =  rk.GetValue("Platform").ToString().ToLower(Thread.CurrentThread.CurrentUICulture);
				rk.Close();
				lm.Close();

				return platform.Trim();
			}
			catch
			{
				return "";
			}
		}

		private void FormHaspMode_Closed(object sender, System.EventArgs e)
		{
			
		}

	}
}
