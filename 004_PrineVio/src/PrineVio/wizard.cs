/*
 * Part of the main wizard form, covering several jobs. It stages configuration files into the temp
 * folder and runs ClientManager.exe while the form hides. It handles the headset page's navigation
 * and builds its module buttons from the release XML. It wipes the configurations picked in the
 * quick menu. On Axone4 it exchanges registered window messages with other processes to show or
 * hide a virtual keyboard and lock rotation, re-centring the wizard as the keyboard and display
 * change. It also owner-draws combo boxes, and it defines two small data holders, deviceConnection
 * and Country.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using Gui.Wizard;

using PrineVio;
using PrineVio.Tools;

using System.Management;
using PrineVio.FlashTeloUI;


namespace PrineVio


{
    public partial class WizardForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Copies the branded CommonConfig and ConfigurationWizard XML files, plus reports.xsl and
		/// CommonConfig.xsl from the conf folder, into the brand temp folder. Each copy overwrites
		/// any existing file. If any source is missing, File.Copy throws and the copies after it
		/// are not made. It must run before launchJalvefenBrowser, because that tool reads the temp
		/// copy.
		/// </summary>
		public void copyFilesForJalvefenBrowser()
		{
					
			string brandedCommonconfig			= PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML);
			string brandedConfigWizard			= PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML);
			
			string notBrandedReports			= Path.Combine(PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONF),"reports.xsl");
			string notBrandedCommonconfig		= Path.Combine(PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONF),"CommonConfig.xsl");

			string tempCommonconfig = Path.Combine(PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP),"CommonConfig.xml");
			// This file name must match the -fs:ConfigurationWizard.xml argument passed in
			// launchJalvefenBrowser.
			string tempConfigWizard  = Path.Combine(PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP),"ConfigurationWizard.xml");
			string tempReports = Path.Combine(PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP),"reports.xsl");
			string tempCommonConfigXsl  = Path.Combine(PrineVio.Tools.Brandy.Instance().GetBrandPath(PrineVio.Tools.AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_TEMP),"CommonConfig.xsl");

			File.Copy(brandedCommonconfig,tempCommonconfig, true);
			File.Copy(brandedConfigWizard,tempConfigWizard, true);
			File.Copy(notBrandedReports,tempReports, true);
			File.Copy(notBrandedCommonconfig,tempCommonConfigXsl, true);
			
		}
		
		/// <summary>
		/// Runs ClientManager.exe from the application folder and blocks the UI thread in
		/// WaitForExit until that process ends. The wizard is hidden for that time.
		/// </summary>
		public void launchJalvefenBrowser()
		{

			Process clientManager = new System.Diagnostics.Process();
			clientManager.StartInfo.FileName = Path.Combine(System.Windows.Forms.Application.StartupPath, "ClientManager.exe");
			clientManager.StartInfo.Arguments = "-t:5 -fs:ConfigurationWizard.xml";
			// The static blu flag adds -blu to the fixed argument string.
			if(blu)
				clientManager.StartInfo.Arguments += " -blu";

			try
			{
				this.Visible = false;
				clientManager.Start();
				clientManager.WaitForExit();
				this.Visible = true;
				this.Focus();
			}
			catch(Exception ex)
			{
				// If Start throws, the form is already hidden, so it is made visible again before
				// the error box is shown.
				this.Visible = true;
				Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, clientManager.StartInfo.FileName	 + ": " +ex.Message,	  _resourcemgr.GetString("msgBox_message10") ,	MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public static string MULTIPEGASO="instrument_037";

		public static bool enableHwButtonMessage=true;

		private static bool quickAutodiagnosi=false;
		private static bool quickGas=false;
		private static bool quickMisure=false;
		private static bool quickOscillo=false;
		private static bool quickSignal=false;
		private static bool quickRicarica=false;
		private static bool quickTnet=false;
		private static bool quickRc3=false;
		private static bool quickTpms=false;

		public enum EnumConnection
		{
			SERIAL=1,
			USB=2
		}


		/// <summary>
		/// Win32 SetWindowPos flags. SWP_DRAWFRAME/SWP_FRAMECHANGED and
		/// SWP_NOOWNERZORDER/SWP_NOREPOSITION are aliases with equal values.
		/// </summary>
		[Flags]
		public enum SetWindowPosFlags : uint
		{
			SWP_ASYNCWINDOWPOS = 0x4000,
			SWP_DEFERERASE = 0x2000,
			SWP_DRAWFRAME = 0x0020,
			SWP_FRAMECHANGED = 0x0020,
			SWP_HIDEWINDOW = 0x0080,
			SWP_NOACTIVATE = 0x0010,
			SWP_NOCOPYBITS = 0x0100,
			SWP_NOMOVE = 0x0002,
			SWP_NOOWNERZORDER = 0x0200,
			SWP_NOREDRAW = 0x0008,
			SWP_NOREPOSITION = 0x0200,
			SWP_NOSENDCHANGING = 0x0400,
			SWP_NOSIZE = 0x0001,
			SWP_NOZORDER = 0x0004,
			SWP_SHOWWINDOW = 0x0040
		}

		public enum logo
		{
			JALVEFEN = 1,
			JALDAVAN =2, 
			WELRAVIO=3,
			EVSALIA=4,
			SIEMENS=5,
			BRADAREN=6,
			SOLNENIX=7,
			LANRERIX=8,
			JALDAVANBYTEXA=9,
			BRISATOR=10,
			EVLELIX=11,
			MILEZA=12,
			EVROVO=13,
			VALROTIX=14,
			DRARITRA=17
		}

		/// <summary>
		/// On Next, the page is validated first. On failure the wizard stays on wpCuffie. On
		/// success the BT configuration tool is launched, and the summary page wpEND is prepared
		/// with the page that follows.
		/// </summary>
		private void wpCuffie_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			Log.writeLog("wpCuffie_CloseFromNext");
			bool anyerror = !releaseManager.wpValidation(wpCuffie._flowPanel);
			if(!anyerror)
			{

				launchBTConfig("-s -b01");

				Gui.Wizard.WizardPage next;
				// The next page is the following entry in sequenza, or wpFine once none is left.
				// For example, with sequenza.Count 3 and configCorrente 2, 3 >= 3 selects wpFine.
				bool all_cuffie_inserted = (configCorrente+1>=sequenza.Count);
				if(!all_cuffie_inserted)
					next =(Gui.Wizard.WizardPage)sequenza[configCorrente+1];
				else
					next = wpFine;

				string title = _resourcemgr.GetString("wpInizio_Config_Titolo");
				string dispName = _resourcemgr.GetString("wpCuffie_Label_nome");
				
				setWpFine(wpCuffie);
				setWpEND(title, dispName, dispName, next.FrendlyName,wpCuffie,next);
				e.Page = wpEND;
			}
			else
			{
				e.Page = wpCuffie;
			}
		}

		private void wpCuffie_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
		{
			e.Page = this.wpUSERPROD;
		}

		/// <summary>
		/// Clears the panel and adds one productImg per module listed in releaseXML under product
		/// instrument_058. Each one takes its image from the theme and its name in the current UI
		/// culture. It returns the number of modules, so no match gives an empty panel and 0. A
		/// module lacking an id attribute, or a missing image file, makes this throw.
		/// </summary>
		public int loadComunicationWpCuffie(WizardPageLayouted panel)
		{
			panel._flowPanel.Controls.Clear();
			string xPathElementToRead="//products/product[@id=\"instrument_058\"]/modules/module";
			 
			XmlNodeList nodelist;

			nodelist =releaseXML.SelectNodes(xPathElementToRead);

			foreach (XmlNode node1 in nodelist)
			 {
				 string id;
				 string dispName;

				id = node1.Attributes["id"].InnerText;
				dispName = Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());

				System.Drawing.Image img;

				img = Image.FromFile(Theme.Instance().GetPathImage(id, IMG_DIM));
				

				string name;
				name= Brandy.Instance().GetDevLangName(id,Thread.CurrentThread.CurrentUICulture.ToString());
				productImg btn = new productImg(id, img, name, true, null, false,false,true);
				
				panel._flowPanel.Controls.Add(btn);
				btn.Parent = panel._flowPanel;
				
			}
			return nodelist.Count;

		}

		/// <summary>
		/// Disposes the logo and all numbered, RC3, START and END header objects when the form
		/// closes.
		/// </summary>
		private void WizardForm_Closed(object sender, EventArgs e)
		{
			logoHeader.Dispose();

			header1.Dispose();
			header2.Dispose();
			header3.Dispose();
			header4.Dispose();
			header5.Dispose();
			header6.Dispose();
			header7.Dispose();
			header8.Dispose();
			header9.Dispose();
			header10.Dispose();
			header11.Dispose();
			header12.Dispose();
			header13.Dispose();
			header14.Dispose();
			header15.Dispose();
			header16.Dispose();
			header17.Dispose();
			header18.Dispose();
			header19.Dispose();
			header20.Dispose();
			header21.Dispose();
			header22.Dispose();
			header23.Dispose();
			header24.Dispose();
			header25.Dispose();
			header26.Dispose();
			header27.Dispose();
			
			headerRC3_1.Dispose();
			headerRC3_2.Dispose();
			headerRC3_3.Dispose();

			headerSTART.Dispose();
			headerEND.Dispose();
		}


		private bool IsAnyQuickWizardChecked()
		{ 
			return cbxA.Checked || cbxG.Checked || cbxM.Checked || cbxOscilloscopio.Checked || cbxSignal.Checked ||
				   cbxAvviamentoRicarica.Checked || 
				   cbxT.Checked || cbxRC3.Checked || cbxTpms.Checked ;
		}

static public bool blu = false;
		/// <summary>
		/// Each click flips the visibility of the nine quick-wizard checkboxes. The erase button is
		/// flipped along with them only when at least one box is checked. Otherwise it keeps its
		/// current state.
		/// </summary>
		private void pbx_attivaquickmenu_Click(object sender, EventArgs e)
		{
			cbxA.Visible = !cbxA.Visible;
			cbxG.Visible = !cbxG.Visible;
			cbxM.Visible = !cbxM.Visible;
			cbxOscilloscopio.Visible = !cbxOscilloscopio.Visible;
			cbxSignal.Visible = !cbxSignal.Visible;
			cbxAvviamentoRicarica.Visible = !cbxAvviamentoRicarica.Visible;
			cbxT.Visible = !cbxT.Visible;
			cbxRC3.Visible = !cbxRC3.Visible;
			cbxTpms.Visible = !cbxTpms.Visible;

			if(IsAnyQuickWizardChecked())
			{
				bool value = !btn_cancellaConfigurazioni.Visible;
				EnableButtonCancellaConfigurazioni(value);
			}
		}

		/// <summary>
		/// Shared handler for the quick-menu checkboxes: the erase button appears exactly while at
		/// least one of them is checked.
		/// </summary>
		private void cbxQuickMenu_CheckedChanged(object sender, EventArgs e)
		{
			EnableButtonCancellaConfigurazioni(this.IsAnyQuickWizardChecked());
		}

		/// <summary>
		/// The CANCELLA_CONFIGURAZIONI flag both drives the button's visibility and gates
		/// pbx_CancellaConfigurazioni_Click. BringToFront keeps the button above overlapping
		/// controls.
		/// </summary>
		private void EnableButtonCancellaConfigurazioni(bool enable)
		{
			CANCELLA_CONFIGURAZIONI = enable;
			btn_cancellaConfigurazioni.Visible = CANCELLA_CONFIGURAZIONI;
			btn_cancellaConfigurazioni.BringToFront();
		}

		/// <summary>
		/// For each checked box, a new configuration object is created and told to erase its
		/// configuration, so several can be wiped in one pass. AvvRicaricaConf serves two boxes:
		/// true for the battery checkbox and false for cbxT.
		/// </summary>
		private void CancellaConfigurazioni()
		{
			if(cbxA.Checked)
			{
				autodiaConf = new AutodiaConf(this);
				autodiaConf.eraseConfiguration();
			}
			if(cbxM.Checked)
			{
				misureConf = new MisureConf(this);
				misureConf.eraseConfiguration();
			}
			if(cbxOscilloscopio.Checked)
			{
				oscilloConf = new OscilloConf(this);
				oscilloConf.eraseConfiguration();
			}
			if(cbxSignal.Checked)
			{
				generatoreSegnaliConf = new GeneratoreSegnaliConf(this);
				generatoreSegnaliConf.eraseConfiguration();
			}
			if(cbxG.Checked)
			{
				gasConf = new GasTestConf(this);
				gasConf.eraseConfiguration();
			}
			if(cbxAvviamentoRicarica.Checked)
			{
				battConf = new AvvRicaricaConf(this);
				battConf.eraseConfiguration(true);
			}
			if(cbxRC3.Checked)
			{
				ctgConf = new ContagiriConf(this);
				ctgConf.eraseConfiguration();
			}
			if(cbxT.Checked)
			{
				tnetConf = new AvvRicaricaConf(this);
				tnetConf.eraseConfiguration(false);
			}
			if(cbxTpms.Checked)
			{
				tpmsConf = new TpmsConf(this);
				tpmsConf.eraseConfiguration();
			}
		}

		/// <summary>
		/// Nothing happens unless the flag is set, and erasing needs an explicit Yes in the
		/// confirmation box.
		/// </summary>
		private void pbx_CancellaConfigurazioni_Click(object sender, EventArgs e)
		{
			if(!CANCELLA_CONFIGURAZIONI)
				return;

			if(DialogResult.Yes == Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this, this._resourcemgr.GetString("msgBox_Conferma"),this._resourcemgr.GetString("msgBox_message14"),	MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				CancellaConfigurazioni();
		}

		[DllImport("user32.dll")]
		static extern IntPtr SetForegroundWindow(IntPtr hwnd);

		/// <summary>
		/// While a BT configuration window handle is held, activating the wizard pushes that window
		/// to the foreground so the wizard does not cover it.
		/// </summary>
		private void WizardForm_Activated(object sender, EventArgs e)
		{
			if(pWndBtConfig!=IntPtr.Zero)
				SetForegroundWindow( pWndBtConfig);
		}

		/// <summary>
		/// Hover colours: entering a button applies the theme's click foreground, and btn_Leave
		/// restores the normal one.
		/// </summary>
		private void btn_Enter(object sender, System.EventArgs e)
		{
			Button b = (Button)sender;
			b.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_FORE);
			sender=b;
		}

		private void btn_Leave(object sender, System.EventArgs e)
		{
			Button b = (Button)sender;
			b.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_FORE);
			sender=b;
		}

		/// <summary>
		/// The COM header shows the device's localised name followed by the subtitle resource.
		/// </summary>
		private void setHeaderCOM(string name)
		{
			lb_descrizioneCOM.Text = Brandy.Instance().GetDevLangName(name, Thread.CurrentThread.CurrentUICulture.ToString()) + ": " + this._resourcemgr.GetString("wpAutodia3_Label_Sottotitolo");
		}	

		/// <summary>
		/// Triggered by the hardware button message. The form closes only if the user confirms with
		/// Yes.
		/// </summary>
		private void hardwareButtonAxone_close()
		{
			Log.writeLog("hwButtonAxone_Click");
			DialogResult res;
			res = Gui.Wizard.MsgBoxExt.ShowMyMessagebox(this,_resourcemgr.GetString("exitMessage"), 
														_resourcemgr.GetString("Titolo"), 
														MessageBoxButtons.YesNo,
														MessageBoxIcon.Question,
														TypeButtons.NO);

			if(res == DialogResult.Yes)
			{
				Log.writeLog("Exit Confirmed");

				Log.writeLog("This.FindForm() = "+this.FindForm().ToString());
				this.Close();
			}
		}

		/// <summary>
		/// Runs only on Axone4. With the keyboard up, the wizard is given a fixed size and pinned
		/// to the top (landscape) or to y 157 (portrait). With the keyboard down it is centred. For
		/// example, a 1280-wide screen and a 764-wide wizard give left = (1280 - 764) / 2 = 258.
		/// locationWizard always receives the new position.
		/// </summary>
		private void displaySettingsChanged(object sender, EventArgs e)
		{
			if(isAxone4())
			{
				int screenHeight = Screen.PrimaryScreen.Bounds.Height;
				int screenWidth = Screen.PrimaryScreen.Bounds.Width;

				if(isVisibleKeyboard)
				{
					if(isLandscape())
					{
						wizard1.Size = new Size(wizard1.Size.Width, 448);
						int left =(screenWidth - wizard1.Width) / 2 ;
						wizard1.Location = locationWizard= new Point(left,0);
					}
					else
					{
						wizard1.Size = new Size(764, 470);
						int left =(screenWidth - wizard1.Width) / 2 ;
						wizard1.Location = locationWizard = new Point(left,157);
					}
				}
				else
				{
					int left =(screenWidth - wizard1.Width) / 2 ;
					int top =(screenHeight - wizard1.Height) / 2;
					wizard1.Location = locationWizard = new Point(left,top);
				}

				this.Refresh();
			}
		}

		/// <summary>
		/// A square screen counts as portrait.
		/// </summary>
		private bool isLandscape()
		{
			int screenHeight = Screen.PrimaryScreen.Bounds.Height;
			int screenWidth = Screen.PrimaryScreen.Bounds.Width;

			if (screenWidth > screenHeight)
				return true;
			else
				return false;
		}

		[DllImport("user32.dll", SetLastError = true)]
		static extern uint RegisterWindowMessage(
		   string lpString);

		[DllImport("user32.dll", SetLastError = true)]
		static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

		[DllImport("user32.dll", SetLastError = true)]
		static extern IntPtr PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

		[DllImport("user32.dll", SetLastError = true)]
		static extern bool DestroyWindow(IntPtr hWnd);

		/// <summary>
		/// The three message ids are registered lazily, while still 0. RegisterWindowMessage
		/// returns the same id for the same string in every process, which is how this form and the
		/// native side agree on them.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			//remember to call the base class
			//otherwise you will loose events handling by the base class (the form)
			base.WndProc(ref m);

			if(messageKeyboardSyseye==0)
				messageKeyboardSyseye=RegisterWindowMessage(MSG_CSHARP_TO_C_ShowHideKeyboard);

			if(messageHwButton==0)
				messageHwButton=RegisterWindowMessage(MSG_CSHARP_TO_C_HardwareButtonAxone4);

			if(messageRotationAxone4==0)
				messageRotationAxone4=RegisterWindowMessage(MSG_CSHARP_TO_C_EnableDisableRotation);

			if(m.Msg == messageKeyboardSyseye)
			{
				// WParam 3 is handled as the keyboard appearing: the wizard moves up, an open
				// operator dialog is re-centred, and the keyboard window is made topmost without
				// moving, resizing or activating it.
				if(m.WParam == (IntPtr)3)
				{
					if(isLandscape())
					{
						wizard1.Location = locationWizard = new Point(wizard1.Location.X,0);
						wizard1.Size = new Size(wizard1.Size.Width, 448);
					}
					else
					{
						wizard1.Location = locationWizard = new Point(wizard1.Location.X,157);
					}

					if(fOperator != null)
					{
						centerAddOperatorDialog();
					}
					isVisibleKeyboard = true;
					this.Refresh();

					// The keyboard window handle is looked up only once, from the first matching
					// process. After that it is cached.
					if(keyboardHandle == IntPtr.Zero)
					{
						Process[] process = Process.GetProcessesByName("JalvefenVirtualKeyboard");
						if(process.Length > 0)
							keyboardHandle = process[0].MainWindowHandle;
					}

					SetWindowPos(keyboardHandle, HWND_TOPMOST,0,0,0,0,SetWindowPosFlags.SWP_NOMOVE | SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOACTIVATE);
				}

				// WParam 2 is handled as the keyboard closing: in landscape the wizard gets its
				// 764x470 size back, and it is centred on the primary screen.
				if(m.WParam == (IntPtr)2)
				{
					if(isLandscape())
					{
						wizard1.Size = new Size(764, 470);
					}

					int screenHeight = Screen.PrimaryScreen.Bounds.Height;
					int screenWidth = Screen.PrimaryScreen.Bounds.Width;
					
					int left =(screenWidth - wizard1.Width) / 2 ;
					int top =(screenHeight - wizard1.Height) / 2;
					
					wizard1.Location = locationWizard= new Point(left,top);

					if(fOperator != null)
					{
						centerAddOperatorDialog();
					}

					isVisibleKeyboard = false;
					this.Refresh();
				}
			}

			if(m.Msg == messageHwButton)
			{
				// enableHwButtonMessage is static, so clearing it anywhere stops the hardware
				// button from offering to close the form.
				if(enableHwButtonMessage)
				{
					Log.writeLog("Message_HardwareButtonAxone4_Click");
					hardwareButtonAxone_close();
				}
			}
		}
		
		/// <summary>
		/// Broadcasts the keyboard message with wParam 1 (PostMessageToC_HideKeyboard sends 0).
		/// PostMessage queues the message without waiting. The method returns true only when the
		/// call reports 1.
		/// </summary>
		public bool PostMessageToC_ShowKeyboard()
		{
			bool ret = false;
			IntPtr result;

			if(IntPtr.Zero.Equals(messageKeyboardSyseye))
			{
				messageKeyboardSyseye = RegisterWindowMessage(MSG_CSHARP_TO_C_ShowHideKeyboard);
			}

			if(!IntPtr.Zero.Equals(messageKeyboardSyseye))
			{
				result= PostMessage((IntPtr)HWND_BROADCAST, messageKeyboardSyseye,1,0);
			
				if((result).Equals((IntPtr)1))
					ret = true;
			}
			return ret;
		}

		public bool PostMessageToC_HideKeyboard()
		{
			bool ret = false;
			IntPtr result;

			if(IntPtr.Zero.Equals(messageKeyboardSyseye))
			{
				messageKeyboardSyseye = RegisterWindowMessage(MSG_CSHARP_TO_C_ShowHideKeyboard);
			}

			if(!IntPtr.Zero.Equals(messageKeyboardSyseye))
			{
				result= PostMessage((IntPtr)HWND_BROADCAST, messageKeyboardSyseye,0,0);
			
				if((result).Equals((IntPtr)1))
					ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Centres the operator dialog over the wizard. For example, a wizard at (258,0) sized
		/// 764x448 and a 400x200 dialog give left 258 + (382 - 200) = 440 and top 0 + (224 - 100) =
		/// 124.
		/// </summary>
		private void centerAddOperatorDialog()
		{
			int left =  wizard1.Location.X + (wizard1.Width / 2 - fOperator.Width / 2);
			int top =  wizard1.Location.Y + (wizard1.Height / 2 - fOperator.Height / 2);
			fOperator.Location = new Point(left, top);
		}

		/// <summary>
		/// SendMessage targets the main window of the first ax4syseye process and blocks until that
		/// window has handled the message. This method sends (1,0), and
		/// SendMessage_EnableRotationAxone4 sends (2,1). Either one returns false when no such
		/// process exists or when the reply is not 1.
		/// </summary>
		public bool SendMessage_DisableRotationAxone4()
		{
			bool ret = false;
			Process[] pWnd	= null;
			IntPtr syseye;
			IntPtr result;

			if(IntPtr.Zero.Equals(messageRotationAxone4))
			{
				messageRotationAxone4 = RegisterWindowMessage(MSG_CSHARP_TO_C_EnableDisableRotation);
			}
			
			pWnd = Process.GetProcessesByName("ax4syseye");

			if(!IntPtr.Zero.Equals(messageRotationAxone4) && pWnd.Length > 0)
			{
				syseye= pWnd[0].MainWindowHandle;

				Log.writeLog("Processi syseye trovati: "+pWnd.Length);
				Log.writeLog("Syseye Handle: "+syseye);
				
				result= SendMessage(syseye, messageRotationAxone4,1,0);	
			
				if((result).Equals((IntPtr)1))
					ret = true;
				Log.writeLog("SendMessage disable rotate return: "+result);
			}
			return ret;
		}

		public bool SendMessage_EnableRotationAxone4()
		{
			bool ret = false;
			Process[] pWnd = null;
			IntPtr syseye;
			IntPtr result;

			if(IntPtr.Zero.Equals(messageRotationAxone4))
			{
				messageRotationAxone4 = RegisterWindowMessage(MSG_CSHARP_TO_C_EnableDisableRotation);
			}

			pWnd = System.Diagnostics.Process.GetProcessesByName("ax4syseye");
			if(!IntPtr.Zero.Equals(messageRotationAxone4) && pWnd.Length > 0)
			{	
				syseye= pWnd[0].MainWindowHandle;
							
				Log.writeLog("Processi syseye trovati: "+pWnd.Length);
				Log.writeLog("Syseye Handle: "+syseye);

				result= SendMessage(syseye, messageRotationAxone4,2,1);
							
				if((result).Equals((IntPtr)1))
					ret = true;

				Log.writeLog("SendMessage enable rotate return: "+result);
			}	
			return ret;
		}

		/// <summary>
		/// On Axone4, focusing a text field shows the virtual keyboard.
		/// </summary>
		private void textBox_Enter(object sender, EventArgs e)
		{
			if(isAxone4())
			{
				PostMessageToC_ShowKeyboard();
			}
		}

		private void textBox_Leave(object sender, EventArgs e)
		{
			if(isAxone4())
			{
				// The keyboard is hidden only when none of the listed inputs has focus, so moving
				// between fields keeps it open.
				if(!textBox1.Focused && !textBox2.Focused &&
					!textBox3.Focused && !textBox4.Focused &&
					!textBox5.Focused && !textBox6.Focused &&
					!textBox8.Focused && !textBox9.Focused &&
					!textBox10.Focused && !textBox11.Focused &&
					!cbxStati.Focused && !cbxOperatore.Focused &&
					!cbxStati.Focused && !cbxOperatore.Focused)
				{
					PostMessageToC_HideKeyboard();
				}
			}
		}

		private void button2_Click_1(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// e.Index is -1 when there is no item to draw, and then only the background and focus
		/// rectangle are painted.
		/// </summary>
		private void comboBoxCOM_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			Brush myBrush = Brushes.Black; 

			if(e.Index >= 0)
				e.Graphics.DrawString(comboBoxCOM.Items[e.Index].ToString(),
					e.Font, myBrush, e.Bounds,StringFormat.GenericDefault);

			e.DrawFocusRectangle();
		}

		private void cbx_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			Rectangle r = e.Bounds; 
			// Only the text rectangle is doubled in height, while the fill still uses e.Bounds.
			// The BRISATOR brand swaps the colours for selected and unselected items.
			r.Height = r.Height *2;
			Brush myBrush = null;
			Color backgroundColor;

			Boolean selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

			Graphics g = e.Graphics;

			// An index outside the item list, such as -1 for an empty edit area, gets only the
			// theme background and no text.
			if(e.Index > -1 && e.Index < ((ComboBox)sender).Items.Count)
			{
				if(selected)
				{
					if(currentLogo == (int)logo.BRISATOR)
					{
						myBrush=  Brushes.Black;
						backgroundColor = Color.White;
					}
					else
					{
						myBrush = Brushes.Black;
						backgroundColor= Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
					}
					using (SolidBrush back = new SolidBrush(backgroundColor)) g.FillRectangle(back, e.Bounds);
					e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(),	e.Font, myBrush, r, StringFormat.GenericDefault);
				}
				else{
					if(currentLogo == (int)logo.BRISATOR)
					{
						myBrush = Brushes.White;
						backgroundColor= Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
					}
					else
					{
						myBrush = Brushes.Black;
						backgroundColor= Color.White;
					}

					using (SolidBrush back = new SolidBrush(backgroundColor)) g.FillRectangle(back, e.Bounds);
					e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(),	e.Font, myBrush , r, StringFormat.GenericDefault);
				}
			}
			else {
				backgroundColor= Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
				using (SolidBrush back = new SolidBrush(backgroundColor)) g.FillRectangle(back, e.Bounds);
			}
			
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Widens the drop-down to fit its longest item, and adds the scroll bar width when the
		/// item count exceeds MaxDropDownItems, plus 5 pixels. It never shrinks below the current
		/// DropDownWidth. The foreach requires every item to be a string.
		/// </summary>
		private void cbx_DropDown(object sender, EventArgs e)
		{
			ComboBox senderComboBox = (ComboBox)sender;
			int width = senderComboBox.DropDownWidth;
			
			Graphics g = senderComboBox.CreateGraphics();
			Font font = senderComboBox.Font;

			int vertScrollBarWidth =
				(senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
				? SystemInformation.VerticalScrollBarWidth : 0;

			int newWidth;
			foreach (string s in ((ComboBox)sender).Items)
			{
				newWidth = (int)g.MeasureString(s, font).Width
				+ vertScrollBarWidth;
				if (width < newWidth)
				{
					width = newWidth;
				}
			}
		
			g.Dispose();
			senderComboBox.DropDownWidth = width + 5;
		}

		/// <summary>
		/// fOperator stays set while the modal dialog is open, so WndProc can re-centre it when the
		/// keyboard appears. Setting it to null afterwards stops that.
		/// </summary>
		private void btAddOperatore_Click(object sender, EventArgs e)
		{
			fOperator = new InsertOperatorForm(this);
			fOperator.ShowDialog();
			fOperator.Dispose();
			fOperator = null;
		}

		/// <summary>
		/// Removes the typed name only when it matches an existing item. Empty text is ignored.
		/// </summary>
		private void btDeleteOperatore_Click(object sender, EventArgs e)
		{
			string name = cbxOperatore.Text;
			if (name != "" && cbxOperatore.Items.Contains(name))
			     cbxOperatore.Items.Remove(name);
		}


		private static uint LOCALE_SENGCOUNTRY = 0x00001002;
		private static uint LOCALE_SCOUNTRY = 0x00000006;
		private static uint LOCALE_NOUSEROVERRIDE = 0x80000000;		

		public static int ERROR_ALREADY_EXISTS = 183;

		private static string SERBO_LATINO = "sr-Latn";
	

		private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
		private static readonly IntPtr HWND_TOP = new IntPtr(0);
		private static readonly IntPtr HWND_BOTTOM = new IntPtr(1);

		public static bool modedebug = false;

		public static int WM_NCLBUTTONDOWN =161;
		public static int HT_CAPTION = 2;

		/// <summary>
		/// PC platform only: releasing mouse capture and sending a non-client left-button-down on
		/// the caption lets Windows drag the form from this control.
		/// </summary>
		private void bt_move_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(currentPlatform == PLATFORM.BRAND_PLATFORM_PC)
			{
				if(e.Button == System.Windows.Forms.MouseButtons.Left) 
				{  
					ReleaseCapture();  
					SendMessage(this.Handle, (uint)WM_NCLBUTTONDOWN, HT_CAPTION, 0);  
				}  
			}
		}
	}

	/// <summary>
	/// Pairs a device name with its COM port string.
	/// </summary>
	public class deviceConnection
	{
		public string i_name;
		public string i_com;


		public  deviceConnection(string name, string com)
		{
			i_name = name;
			i_com = com;

		}
	}

	/// <summary>
	/// Holds a country name and its locale number, exposed read-only through NAME and LOCALE.
	/// </summary>
	public class Country
	{
		public string m_name;
		public int m_locale;
		public Country(string name, int locale)
		{
			m_name = name;
			m_locale = locale;
		}

		public string NAME
		{
			get
			{
				return m_name;
			}
		}
		
		public int LOCALE
		{
			get
			{
				return m_locale;
			}
		}
	}
}
