/*
 * Shows a topmost wait dialog and then powers off the machine. The constructor sets the UI culture
 * from the numeric code in element 1 of the launcher parameters and loads localized text. The load
 * event starts a one-second timer whose single tick shows the shutdown text and waits fifteen
 * seconds. It then broadcasts the shutdown window message, enables the shutdown privilege on the
 * process token and calls ExitWindowsEx with a forced shutdown. Exit codes are kept in
 * Environment.ExitCode, mostly set through SetExitCode, which also logs them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Resources;
using ConvertToUTF8;
using Microsoft.Win32;
using System.Threading;
using System.Xml.XPath;
using System.Text;

namespace SetupLauncher
{
	public class FormShutDown : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Timer timer1;

		private System.Resources.ResourceManager _resourcemgr;
		private Log logFile;

		private const int MAX_NUM_OF_PLUGIN_HASPKEY_REQUEST = 4;

		[DllImport("advapi32.dll", EntryPoint="RegSetValue")] 
		public static extern int RegSetValueA (int hKey, string lpSubKey, int dwType, string lpData, int cbData); 

		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString(string section,  string key,string val,string filePath);
			
		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section,  string key, string def,StringBuilder retVal, int size ,string filePath);


		internal const int EWX_SHUTDOWN = 0x00000001;
		internal const int EWX_REBOOT = 0x00000002;

		internal const int EWX_FORCE = 0x00000004;
		internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
		internal const int TOKEN_QUERY = 0x00000008;
		internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
		internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";


		#region Structs
		/// <summary>
		/// Pack=1 keeps the long directly after the int, giving 4 + 8 + 4 = 16 bytes, the layout of
		/// a native TOKEN_PRIVILEGES with a single LUID and attribute pair; default packing would
		/// insert 4 bytes of padding before Luid.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		internal struct TOKEN_PRIVILEGES
		{
				public int Count;
				public long Luid;
				public int Attr;
		}
		#endregion
		#region DLLImports

		[DllImport("kernel32.dll", ExactSpelling=true)]
		internal static extern IntPtr GetCurrentProcess();

		[DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)]
		internal static extern bool OpenProcessToken(IntPtr h,int acc, ref IntPtr phtok); 

		[DllImport("advapi32.dll", SetLastError=true)]
		internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

		[DllImport("advapi32.dll", ExactSpelling=true, SetLastError=true)]
		internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, 
			ref TOKEN_PRIVILEGES newst, int len, IntPtr prev, IntPtr relen); 

		[DllImport("user32.dll", ExactSpelling=true, SetLastError=true)]
		internal static extern bool ExitWindowsEx(int flg, int rea); 

		#endregion

		[DllImport("kernel32.dll")]
		private static extern uint GetPrivateProfileString(
			string lpAppName,
			string lpKeyName,
			string lpDefault,
			StringBuilder lpReturnedString,
			uint nSize,
			string lpFileName);

		ArrayList availableDrives=new ArrayList();

		string[] _splittedParams = null;


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="splittedParams"></param>
		public FormShutDown(string[] splittedParams, Log logFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_splittedParams = splittedParams;

			this.logFile = logFile;
			try
			{
				// Element 1 must be a numeric culture identifier; any failure here sets exit code
				// -1 and leaves the designer text and the current culture.
				_resourcemgr = new ResourceManager("SetupLauncher.SetupLauncherRes",Assembly.GetExecutingAssembly());
				int langCode = Convert.ToInt32(_splittedParams[1]);
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(langCode);
				logFile.WriteLine("current lang code  = " + langCode);
				// The resource is read only after CurrentUICulture is set, so GetString returns
				// the text for that culture.
				label1.Text = _resourcemgr.GetString("Label_wait");
			}
			catch
			{
				SetExitCode(-1);
			}
		}
		/// <summary>
		/// Sets the process exit code and writes it to the log; the tick handler calls it with the
		/// current code only to log the final value.
		/// </summary>
		private void SetExitCode(int val)
		{
			System.Environment.ExitCode = val;
			
			 logFile.WriteLine(string.Format("SetupLauncher.ExitCode:{0}", System.Environment.ExitCode));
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
			this.label1.Size = new System.Drawing.Size(356, 96);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please wait...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FormShutDown
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(356, 96);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FormShutDown";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SetupLauncher";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormShutDown_Load);
			this.Closed += new System.EventHandler(this.FormShutDown_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		
		/// <summary>
		/// Runs once, one second after load, because it disables the timer first. DoEvents lets the
		/// label repaint before Thread.Sleep blocks the UI thread for 15 seconds; without it the
		/// new text would not show during the wait.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			label1.Text = _resourcemgr.GetString("Msgbx_shutdown");
			Application.DoEvents();
			Thread.Sleep(15000);
			
			shutdown();
			SetExitCode(Environment.ExitCode);
			this.Close();

		}


		/// <summary>
		/// The broadcast goes out before the privilege is enabled and ExitWindowsEx is called, so
		/// listeners get the message while the system is still running. EWX_FORCE forces
		/// applications to close. An exception here sets exit code 1 directly, without going
		/// through the log.
		/// </summary>
		public void shutdown()
		{
			try
			{
				// prima di spegnere invio messaggi di stop agli alert
				CSharpMessaging.clsWindowMessaging aMessaging = new CSharpMessaging.clsWindowMessaging();
				aMessaging.SendMessageToC_Shutdown();
				AdjustToken();
				ExitWindowsEx(EWX_SHUTDOWN | EWX_FORCE, 0x0000);
				SetExitCode(0);
			}
			catch 
			{
				Environment.ExitCode = 1;
			}

		}

		/// <summary>
		/// ExitWindowsEx needs SeShutdownPrivilege enabled on the calling process's token. The
		/// token is opened with adjust and query rights, LookupPrivilegeValue writes the
		/// privilege's LUID into tp.Luid, and AdjustTokenPrivileges enables that single entry
		/// without returning the previous state.
		/// </summary>
		private void AdjustToken()
		{

		
			TOKEN_PRIVILEGES tp;
			IntPtr hproc = GetCurrentProcess();
			IntPtr htok = IntPtr.Zero;
			OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES|TOKEN_QUERY, ref htok);
			tp.Count = 1;
			tp.Luid=0;
			tp.Attr = SE_PRIVILEGE_ENABLED;
			LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);
			AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
			Win32.CloseHandle(htok);

		}

		private void FormShutDown_Load(object sender, System.EventArgs e)
		{
			timer1.Enabled = true;
		}

		private void FormShutDown_Closed(object sender, System.EventArgs e)
		{
		
		}

	}
}
