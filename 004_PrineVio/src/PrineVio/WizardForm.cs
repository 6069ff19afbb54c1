/*
 * Builds and prepares the main wizard window of PrineVio. The constructor starts a waiting window
 * on a background worker, reads the product and platform settings from the Brandy singleton, picks
 * the UI language, sizes the form for its host, and turns the quick-menu check boxes on or off. It
 * then loads the language resources and images and applies the Theme colors. The Load handler
 * finishes the setup: configuration objects, page names, user products, saved state and the
 * quick-menu selection. It then cancels the worker, which closes the waiting window. The
 * constructor sets _resourcemgr, releaseManager and instrumentPlatform, and the Load handler
 * relies on them, so the constructor's order matters.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Drawing.Drawing2D;
using Gui.Wizard;
using Controls.MscUtils;
using Gui.WinControls;
using PrineVio.Pages;
using PrineVio.Controls;
using PrineVio.Configurations;
using PrineVio.Tools;

namespace PrineVio
{
  public partial class WizardForm : Form
  {
    /// <summary>
    /// Standard dispose pattern: designer components are released only on an explicit dispose
    /// (disposing true), and the base Form is always disposed, on the finalizer path as well.
    /// </summary>
    protected override void Dispose(bool disposing)
    {    
        if ( disposing )
            {
                if ( components != null )
                    {
                        components.Dispose();
                    }
            }
        base.Dispose(disposing);
    }


      /// <summary>
      /// Public flag, false by default; nothing in this file reads or sets it.
      /// </summary>
      public bool IMPOSTAZIONE_MANUALE_COM_BT_ANNULLATA = false;
      /// <summary>
      /// Holds the unknown value until the constructor replaces it with
      /// Brandy.Instance().GetComponent(), after InitializeComponent.
      /// </summary>
      public COMPONENT currentCategory = COMPONENT.BRAND_COMPONENT_UNKNOWN; 

      /// <summary>
      /// These three product and platform fields start as unknown and are the first values the
      /// constructor fills from Brandy, before the XML files and the language are loaded.
      /// </summary>
      public INSTALLTYPE installProductType = INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
      public ACTIVETYPE activeProductType = ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
      public PLATFORM currentPlatform = PLATFORM.BRAND_PLATFORM_UNKNOWN;
      /// <summary>
      /// -1 until the constructor sets it from Brandy.Instance().GetID(); setGraphicWizardform then
      /// compares it with 10 to hide the autodiagnosis category images.
      /// </summary>
      public int currentLogo = -1;
      /// <summary>
      /// Private and false by default; nothing in this file reads or sets it.
      /// </summary>
      private bool CANCELLA_CONFIGURAZIONI = false;

      /// <summary>
      /// Starts as true; nothing in this file changes it.
      /// </summary>
      public bool retValueLastLaunchBtConfig = true;
      private IntPtr pWndBtConfig = IntPtr.Zero;

      public IDprodotti idProdMgr = new IDprodotti();
      private int configCorrente = 0;

      /// <summary>
      /// Windows locale-information identifier for the ISO 3166 country name; nothing in this file
      /// passes it to a locale query.
      /// </summary>
      private uint LOCALE_SISO3166CTRYNAME = 0x0000005A;   // country name, langid version


      /// <summary>
      /// Created with the form, so it exists before the constructor body runs.
      /// </summary>
      private DeviceInfo dev = new DeviceInfo();

      public bool LangSelected = false;
      /// <summary>
      /// QUICKMODE and WIZARDMODE start as false and true, so the form begins in wizard mode rather
      /// than quick mode.
      /// </summary>
      public bool QUICKMODE = false;
      public bool WIZARDMODE = true;

      /// <summary>
      /// Null until an operator form is created; nothing in this file creates it.
      /// </summary>
      private InsertOperatorForm fOperator = null;

      private bool isVisibleKeyboard = false;

      /// <summary>
      /// Fixed message-name strings kept exactly as written; the three uint fields below start at 0
      /// and this file never assigns them.
      /// </summary>
      string MSG_CSHARP_TO_C_ShowHideKeyboard = "1D75CE9C-04C8-454e-BB46-8F54DC06A5C0";
      string MSG_CSHARP_TO_C_HardwareButtonAxone4 = "9EEC10E7-0165-4244-B4B2-11D4B0CE8CCE__CLOSE-EXE";
      string MSG_CSHARP_TO_C_EnableDisableRotation = "1FEAAB20-7D80-4168-A6DE-83CBE4652B65__BLUETOOTH-ROTATION";

      private uint messageKeyboardSyseye = 0;
      private uint messageHwButton       = 0;
      private uint messageRotationAxone4 = 0;

      private IntPtr keyboardHandle = IntPtr.Zero;

      public WizardForm()
      {
        // The waiting window must appear first, so the worker starts before anything slow runs. It
        // keeps running until WizardForm_Load calls CancelAsync, which the worker can accept
        // because WorkerSupportsCancellation is set.
        bwWaiting = new BackgroundWorker();

        bwWaiting.WorkerSupportsCancellation = true;
        bwWaiting.DoWork +=new DoWorkEventHandler(bwWaiting_DoWork);
        bwWaiting.RunWorkerAsync();

        // The ResourceManager reads the "PrineVio.Wizard" resources from this assembly;
        // WizardForm_Load and LangManager look up their strings through it.
        this._resourcemgr = new System.Resources.ResourceManager("PrineVio.Wizard", System.Reflection.Assembly.GetExecutingAssembly());

        // releaseManager receives this form and must exist before the feature checks further down
        // and before WizardForm_Load calls setPlatform and loadUserProducts on it.
        this.releaseManager = new releaseXMLmanager(this);
        Log.writeLog("this.releaseManager = new releaseXMLmanager(this); OK");

        installProductType = Brandy.Instance().GetInstallProductType();
        Log.writeLog("Chiama Brandy.Instance().GetInstallProductType() returned -> " + installProductType);

        activeProductType = Brandy.Instance().GetActiveProductType();
        Log.writeLog("Chiama Brandy.Instance().GetActiveProductType() returned -> " + activeProductType);

        currentPlatform = Brandy.Instance().GetPlatform();
        Log.writeLog("Chiama Brandy.Instance().GetPlatform() returned -> " + currentPlatform);

        // getInstrumentPlatform runs after the Brandy values are read; its result decides which
        // quick-menu features the release manager reports as supported.
        this.instrumentPlatform = getInstrumentPlatform();
        Log.writeLog("Chiama getInstrumentPlatform() returned -> " + this.instrumentPlatform);

        Log.writeLog("chiama loadXMLfiles()");
        this.loadXMLfiles();

        // Fallback culture, used only when both the Brandy language and the XML language step are
        // skipped; in practice one of them always replaces it.
        string defaultLang = "en-GB";
        try
        {
            string lang = Brandy.Instance().GetLang();
            Log.writeLog("chiama Brandy.Instance().GetLang() returned -> " + lang);
            // A language from Brandy wins. When it is null or empty, the language stored in the
            // XML files is used, and an empty XML language ends the process with exit code 0.
            if (lang != null && lang != "")
            {
                defaultLang = lang;
            }
            else
            {
                defaultLang = LoadLangFromXML();
                Log.writeLog("chiama LoadLangFromXML() returned -> " + defaultLang);
                if (defaultLang == "")
                {
                    // No message loop runs yet, so Application.Exit would not end the program.
                    Environment.Exit(0);
                }
            }

            // The comparison ignores case under the current UI culture, so any casing of
            // SERBO_LATINO becomes "sr". The mapped value is also the one later passed to
            // LangManager.
            if (defaultLang.ToLower(Thread.CurrentThread.CurrentUICulture) == SERBO_LATINO.ToLower(Thread.CurrentThread.CurrentUICulture))
            {
                defaultLang = "sr";
            }
            // The CultureInfo constructor throws for a name it does not recognize. That exception,
            // or any other in this block, sends control to the catch, which uses the XML language
            // instead.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(defaultLang);
            Log.writeLog("Set Thread.CurrentThread.CurrentUICulture -> " + defaultLang);
        }
        catch (Exception)
        {
            // Retry path: it repeats the XML lookup, the empty-string exit and the "sr" mapping.
            // An exception thrown here, for example an unknown culture name from the XML, is not
            // caught and leaves the constructor.
            defaultLang = LoadLangFromXML();
            Log.writeLog("Exception: chiama LoadLangFromXML() returned -> " + defaultLang);

            if (defaultLang == "")
            {
                Environment.Exit(0);
                
            }

            if (defaultLang.ToLower(Thread.CurrentThread.CurrentUICulture) == SERBO_LATINO.ToLower(Thread.CurrentThread.CurrentUICulture))
            {
                defaultLang = "sr";
            }

            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(defaultLang);
            Log.writeLog("Exception: Set Thread.CurrentThread.CurrentUICulture -> " + defaultLang);
        }
        

        Log.writeLog("Before InitializeComponent()");
        // The culture is already set at this point, so resource lookups made during
        // InitializeComponent use the chosen language.
        InitializeComponent();
        Log.writeLog("After InitializeComponent()");

        // The quick-menu button is hidden on versions without an instrument, before the layout
        // code below runs.
        if (this.isVersionWithoutInstrument())
        {
            btn_attivaquickmenu.Visible = false;
        }
        
        
        // Stand-alone (not embedded): the form is sized 6 px larger than the wizard in each
        // direction and the wizard is placed at the origin. Example: an 800x600 wizard gives an
        // 806x606 form, which is then centered on the screen.
        if (!this.isEmbedded())
        {
            Log.writeLog("!embedded => No resize");

            this.Size = new Size(this.wizard1.Size.Width + 6, this.wizard1.Size.Height + 6);
            this.ControlBox = false;
            this.wizard1.Location = new Point(0, 0);
            this.CenterToScreen();
            this.Refresh();
            
        }
        else
        {
            // Embedded on Axone4: the borderless form covers the whole primary screen and the
            // wizard is centered with integer division. Example: on 1024x768 with an 800x600
            // wizard, left = (1024-800)/2 = 112 and top = (768-600)/2 = 84. A wizard larger than
            // the screen gets negative offsets.
            if (this.isAxone4())
            {
                Log.writeLog("Embedded: Axone4 => resize");

                int desktopHeight = Screen.PrimaryScreen.Bounds.Height;
                int desktopWidth = Screen.PrimaryScreen.Bounds.Width;
                this.FormBorderStyle = FormBorderStyle.None;

                this.Size = new Size(desktopWidth, desktopHeight);

                int left = (desktopWidth - wizard1.Width) / 2;
                int top = (desktopHeight - wizard1.Height) / 2;
                wizard1.Location = new Point(left, top);

            }
            else
            {
                // Other embedded hosts only lose the border and keep the designer size and
                // location.
                this.FormBorderStyle = FormBorderStyle.None;
                Log.writeLog("Embedded: !Axone4 => NO resize");
            }
        }
        
        
        //eliminazione dello sfarfallio durante la visualizzazione dell'immagine
        this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText | ControlStyles.DoubleBuffer, true);

        // The logo ID and the component category are read after InitializeComponent, and both are
        // in place before setGraphicWizardform runs at the end of the constructor.
        this.currentLogo = Brandy.Instance().GetID();
        Log.writeLog("Chiama Brandy.Instance().GetID(); returned -> " + this.currentLogo);

        this.currentCategory = Brandy.Instance().GetComponent();
        Log.writeLog("Chiama Brandy.Instance().GetComponent() returned -> " + this.currentCategory);
        
        // enable/disable all check box
        if (blu)
        {
            // With blu set, a fixed enable pattern is used and the release manager is not
            // consulted.
            this.cbxA.Enabled = false;
            this.cbxM.Enabled = true;
            this.cbxSignal.Enabled = true;
            this.cbxOscilloscopio.Enabled = true;
            this.cbxG.Enabled = false;
            this.cbxRC3.Enabled = false;
            this.cbxAvviamentoRicarica.Enabled = true;
            this.cbxT.Enabled = true;
            this.cbxTpms.Enabled = false;
        }
        else
        {
            Log.writeLog("Enable / Disable CK quick menu");

            // check supported func
            this.cbxA.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "autodiagnosis");
            // Each check box is enabled only if the release manager reports its feature key as
            // supported for instrumentPlatform; the keys are the literal strings passed here.
            this.cbxM.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "measures");
            this.cbxSignal.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "signgen");
            this.cbxOscilloscopio.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "oscillo");
            this.cbxG.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "smokeAnalysis");
            this.cbxRC3.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "revcounter");
            this.cbxAvviamentoRicarica.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "battery");
            this.cbxT.Enabled = this.releaseManager.isSupportedFeature(instrumentPlatform, "tnet");
            this.cbxTpms.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "tpms");
            
            Log.writeLog("Fine Enable / Disable CK quick menu");
        }
        
        
        // LangManager gets the same ResourceManager and the possibly remapped language code, and
        // loadRes applies the localized texts to this form.
        LangManager tmp_langMgr = new LangManager(this, this._resourcemgr, defaultLang);
        tmp_langMgr.loadRes();
        Log.writeLog("Chiama langMgr.loadRes()");

        //carica l'immagine di header del wizard
        this.LoadHeaderImg();
        Log.writeLog("Chiama LoadHeaderImg()");
        
        //carica le immagini dei pulsanti
        this.LoadImgControlButton();
        Log.writeLog("Chiama LoadImgControlButton()");

        //carica le immagini del QuickMenu
        this.LoadImgQuickMenu();
        Log.writeLog("Chiama LoadImgInfoContainer()");

        // macth colors / language / text files
        this.setGraphicWizardform();
        Log.writeLog("Chiama setGraphicWizardform()");

                
      }


      #region Event Handler

      void WizardForm_Load(object sender, EventArgs e)
      {
        Log.writeLog("WizardForm_Load");

        // The form and wizard position and size are stored in static fields as they are at load
        // time, after the constructor has finished the layout; displaySettingsChanged is then
        // hooked to the system-wide display event.
        WizardForm.locationWizardForm = this.Location;
        WizardForm.sizeWizardForm = this.Size;
        WizardForm.locationWizard = this.wizard1.Location;
        WizardForm.sizeWizard = this.wizard1.Size;
        Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(this.displaySettingsChanged);


        // istanzia oggetti di configurazione
        this.autodiaConf = new AutodiaConf(this);
        this.misureConf = new MisureConf(this);
        this.oscilloConf = new OscilloConf(this);
        this.ctgConf = new ContagiriConf(this);
        this.gasConf = new GasTestConf(this);
        this.tpmsConf = new TpmsConf(this);
        

        // The platform computed in the constructor is passed on before loadUserProducts asks for
        // the products of that same platform.
        this.releaseManager.setPlatform(this.instrumentPlatform);
        Log.writeLog("this.releaseManager.setPlatform(this.platform);\t OK");
        
        // Page friendly names come from the resource strings of the chosen culture;
        // ResourceManager.GetString returns null for a missing key, so the page would get a null
        // name.
        this.wpAUTODIAGNOSIS_1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_AUTODIA");
        Log.writeLog("this.wpAUTODIAGNOSIS_1.FrendlyName\t OK");

        this.wpMISURE1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_MISURE");
        Log.writeLog("this.wpMISURE1.FrendlyName\t OK");

        this.wpOscillo1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_OSCILLO");
        Log.writeLog("this.wpOscillo1.FrendlyName\t OK");

        this.wpSignal1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_SIGNAL");
        Log.writeLog("this.wpSignal1.FrendlyName\t OK");

        this.wpGAS1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_GAS");
        Log.writeLog("this.wpGAS1.FrendlyName\t OK");

        this.wpBATT1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_BATT");
        Log.writeLog("this.wpBATT1.FrendlyName\t OK");

        this.wpTNET1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_TNET");
        Log.writeLog("this.wpTNET1.FrendlyName\t OK");

        this.wpRC3_1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_CONTAGIRI");
        Log.writeLog("this.wpRC3_1.FrendlyName\t OK");

        this.wpTpms1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_TPMS");
        Log.writeLog("this.wpTpms1.FrendlyName\t OK");

        this.wpCuffie.FrendlyName = this._resourcemgr.GetString("wpCuffie_Label_nome");
        Log.writeLog("this.wpCuffie.FrendlyName\t OK");

        // The order matters: the user products are loaded first, then the saved state, then the
        // quick-menu selection, which reflects that state.
        this.userProducts = this.releaseManager.loadUserProducts(this.instrumentPlatform);
        Log.writeLog("this.userProducts = this.releaseManager.loadUserProducts(this.platform);\t OK");

        this.loadState_new();
        Log.writeLog("loadState(); \t OK");

        this.selectItemQuickMenu();
        Log.writeLog("selectItemQuickMenu(); \t OK");

        // When loadUIconfiguration reports that no UI configuration was found, the logo preview is
        // disabled.
        bool bFound = this.releaseManager.loadUIconfiguration();
        if (!bFound)
        {
            this.disable_preview_logo();
        }

        // Everything slow is done by now. Asking for cancellation ends the worker's polling loop,
        // which closes the waiting window.
        this.bwWaiting.CancelAsync();

        // On Axone3 the form stops being topmost after loading.
        if (isAxone3())
        {
            this.TopMost = false;
        }


      }

      private void bwWaiting_DoWork(object sender, DoWorkEventArgs e)
      {
          // Runs on the worker thread. It shows a WaitForm and keeps processing messages in a busy
          // loop until CancelAsync sets CancellationPending, then closes the form and handles any
          // messages still waiting.
          WaitForm wf = new WaitForm();
          wf.Show();
          while (!bwWaiting.CancellationPending)
          {
              Application.DoEvents();
          }
          wf.Close();
          Application.DoEvents();
      }

      #endregion


      /// <summary>
      /// Applies Theme colors to panels, labels, buttons, check boxes, text boxes and combo boxes.
      /// All of it is inside one try, so an exception shows an error box and skips only the
      /// assignments after the failing one; colors already set stay in place.
      /// </summary>
      private void setGraphicWizardform()
      {
          try
          {
              // wizard background of info show at start by a list of message
              this.infoContainerQuickMenu.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_INFOC_BKG);
              this.infoContainer3.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_INFOC_BKG);
              // background image
              this.panelPreview.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_PNLIMAGE_BKG);
              // ------------------------------------
              // labels cfg / activation parameters
              //titles
              Color labelTitleBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLTITLE_BKG);
              Color labelTitleForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLTITLE_FORE);
              this.setColorLabelTitle(labelTitleForeColor, labelTitleBackColor);
              // descriptions Label
              Color labelDescBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLDESCRIPTION_BKG);
              Color labelDescForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLDESCRIPTION_FORE);
              this.setColorLabelDescription(labelDescForeColor, labelDescBackColor);
              // ------------------------------------
              // buttons i001 i002 q001 l001
              this.btn_cancellaConfigurazioni.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_BKG);
              this.btn_cancellaConfigurazioni.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_FORE);

              this.btn_attivaquickmenu.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_BKG);
              this.btn_attivaquickmenu.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_FORE);

              this.btn_configura.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_BKG);
              this.btn_configura.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_FORE);

              this.btn_cancellaConfigurazioni.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
              this.btn_cancellaConfigurazioni.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);

              this.btn_attivaquickmenu.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
              this.btn_attivaquickmenu.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);

              this.btn_configura.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
              this.btn_configura.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);

              // ------------------------------------
              // buttons i003 l002 l003
              this.bt_sfoglia_logo.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
              this.bt_sfoglia_logo.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_FORE);
              this.bt_sfoglia_logo.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BORDER);

              this.bt_preview.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
              this.bt_preview.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_FORE);
              this.bt_preview.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BORDER);

              this.bt_resetLogo.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
              this.bt_resetLogo.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_FORE);
              this.bt_resetLogo.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BORDER);


              // ------------------------------------
              // port identification
              this.buttonCercaCOM.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BKG);
              this.buttonCercaCOM.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_FORE);
              this.buttonCercaCOM.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BORDER);

              // The operator add and delete buttons take the logo-button background with the
              // COM-button text and border colors.
              this.btAddOperatore.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
              this.btAddOperatore.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_FORE);
              this.btAddOperatore.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BORDER);

              this.bt_deleteOperatore.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
              this.bt_deleteOperatore.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_FORE);
              this.bt_deleteOperatore.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BORDER);
              // -------------------------------
              // labels customer dialog
              Color genericLabel_foreColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLGENERIC_FORE);
              Color genericLabel_bkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLGENERIC_BKG);
              this.setColorLabelGeneric(genericLabel_foreColor, genericLabel_bkgColor);
              // checkbox quick menu
              Color genericCheckBox_foreColor = Theme.Instance().GetColor(LIST_COLOR.WF_CKGENERIC_FORE);
              Color genericCheckBox_bkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_CKGENERIC_BKG);
              this.setColorCheckbox(genericCheckBox_foreColor, genericCheckBox_bkgColor);
              // textboxes customer dialog
              Color genericTextbox_foreColor = Theme.Instance().GetColor(LIST_COLOR.WF_TEXTBOX_FORE);
              Color genericTextbox_bkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_TEXTBOX_BKG);
              this.setColorTextbox(genericTextbox_foreColor, genericTextbox_bkgColor);
              // combobox custumer dialol
              Color genericCombobox_foreColor = Theme.Instance().GetColor(LIST_COLOR.WF_COMBOBOX_FORE);
              Color genericCombobox_bkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_COMBOBOX_BKG);
              this.setColorCombobox(genericCombobox_foreColor, genericCombobox_bkgColor);

              // Only logo ID 10 hides the category image on the three autodiagnosis pages; every
              // other ID leaves them as the designer set them.
              if (currentLogo == 10)
              {
                  this.wpAUTODIAGNOSIS_1._categoryImage.Visible = false;
                  this.wpAUTODIAGNOSIS_2._categoryImage.Visible = false;
                  this.wpAUTODIAGNOSIS_3._categoryImage.Visible = false;
              }

          }
          catch (Exception e)
          {
              MsgBoxExt.ShowMyMessagebox("Error in Set Graphic Wizardform: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          }

      }

      /// <summary>
      /// Sets one text color and one background color on the state, operator and COM combo boxes.
      /// </summary>
      private void setColorCombobox(Color foreColor, Color bkgColor)
      {
        this.cbxStati.ForeColor = foreColor;
        this.cbxOperatore.ForeColor = foreColor;
        this.comboBoxCOM.ForeColor = foreColor;

        this.cbxStati.BackColor = bkgColor;
        this.cbxOperatore.BackColor = bkgColor;
        this.comboBoxCOM.BackColor = bkgColor;
      }

      /// <summary>
      /// Sets the same pair of colors on each text box of the customer data form.
      /// </summary>
      private void setColorTextbox(Color foreColor, Color bkgColor)
      {
        this.textBox1.ForeColor = foreColor; // ragione sociale
        this.textBox2.ForeColor = foreColor; // indirizzo
        this.textBox3.ForeColor = foreColor; // cap
        this.textBox4.ForeColor = foreColor; // fax
        this.textBox5.ForeColor = foreColor; // telefono
        this.textBox6.ForeColor = foreColor; // email
        this.textBox8.ForeColor = foreColor; // citta
        this.textBox9.ForeColor = foreColor; // civico
        this.textBox10.ForeColor = foreColor; // provincia
        this.textBox11.ForeColor = foreColor; // telefono cellulare

        this.textBox1.BackColor = bkgColor; // ragione sociale
        this.textBox2.BackColor = bkgColor; // ingirizzo
        this.textBox3.BackColor = bkgColor; // cap
        this.textBox4.BackColor = bkgColor; // fax
        this.textBox5.BackColor = bkgColor; // telefono
        this.textBox6.BackColor = bkgColor; // email
        this.textBox8.BackColor = bkgColor; // citta
        this.textBox9.BackColor = bkgColor; // civico
        this.textBox10.BackColor = bkgColor; // provincia
        this.textBox11.BackColor = bkgColor; // telefono cellulare

      }

      /// <summary>
      /// Colors the feature check boxes of the quick menu plus checkBox4. Only the colors change;
      /// the Enabled state set in the constructor stays as it is.
      /// </summary>
      private void setColorCheckbox(Color foreColor, Color bkgColor)
      {
        this.cbxA.BackColor = bkgColor;
        this.cbxG.BackColor = bkgColor;
        this.cbxM.BackColor = bkgColor;
        this.cbxOscilloscopio.BackColor = bkgColor;
        this.cbxAvviamentoRicarica.BackColor = bkgColor;
        this.cbxT.BackColor = bkgColor;
        this.cbxRC3.BackColor = bkgColor;
        this.checkBox4.BackColor = bkgColor;
        this.cbxSignal.BackColor = bkgColor;
        this.cbxTpms.BackColor = bkgColor;

        this.cbxA.ForeColor = foreColor;
        this.cbxG.ForeColor = foreColor;
        this.cbxM.ForeColor = foreColor;
        this.cbxOscilloscopio.ForeColor = foreColor;
        this.cbxAvviamentoRicarica.ForeColor = foreColor;
        this.cbxT.ForeColor = foreColor;
        this.cbxRC3.ForeColor = foreColor;
        this.checkBox4.ForeColor = foreColor;
        this.cbxSignal.ForeColor = foreColor;
        this.cbxTpms.ForeColor = foreColor;
      }

      /// <summary>
      /// Colors the customer data labels, the logo label and the four labels each of the start and
      /// end pages, all with the same pair of colors.
      /// </summary>
      private void setColorLabelGeneric(Color foreColor, Color bkgColor)
      {
        this.tLabel_ragionesociale.ForeColor = foreColor;
        this.tLabel_indirizzo.ForeColor = foreColor;
        this.tLabel_Civico.ForeColor = foreColor;
        this.tLabel_cap.ForeColor = foreColor;
        this.tLabel_citta.ForeColor = foreColor;
        this.tLabel_provincia.ForeColor = foreColor;
        this.tLabel_stato.ForeColor = foreColor;
        this.tLabel_telefono.ForeColor = foreColor;
        this.tLabel_cellulare.ForeColor = foreColor;
        this.tLabel_fax.ForeColor = foreColor;
        this.tLabel_operatore.ForeColor = foreColor;
        this.tLabel_email.ForeColor = foreColor;
        this.tLabel_logo.ForeColor = foreColor;

        this.tLabel_wpstart1.ForeColor = foreColor;
        this.tLabel_wpstart2.ForeColor = foreColor;
        this.tLabel_wpstart3.ForeColor = foreColor;
        this.tLabel_wpstart4.ForeColor = foreColor;

        this.tLabel_wpend1.ForeColor = foreColor;
        this.tLabel_wpend3.ForeColor = foreColor;
        this.tLabel_wpend2.ForeColor = foreColor;
        this.tLabel_wpend4.ForeColor = foreColor;

        this.tLabel_ragionesociale.BackColor = bkgColor;
        this.tLabel_indirizzo.BackColor = bkgColor;
        this.tLabel_Civico.BackColor = bkgColor;
        this.tLabel_cap.BackColor = bkgColor;
        this.tLabel_citta.BackColor = bkgColor;
        this.tLabel_provincia.BackColor = bkgColor;
        this.tLabel_stato.BackColor = bkgColor;
        this.tLabel_telefono.BackColor = bkgColor;
        this.tLabel_cellulare.BackColor = bkgColor;
        this.tLabel_fax.BackColor = bkgColor;
        this.tLabel_operatore.BackColor = bkgColor;
        this.tLabel_email.BackColor = bkgColor;
        this.tLabel_logo.BackColor = bkgColor;

        this.tLabel_wpstart1.BackColor = bkgColor;
        this.tLabel_wpstart2.BackColor = bkgColor;
        this.tLabel_wpstart3.BackColor = bkgColor;
        this.tLabel_wpstart4.BackColor = bkgColor;

        this.tLabel_wpend1.BackColor = bkgColor;
        this.tLabel_wpend3.BackColor = bkgColor;
        this.tLabel_wpend2.BackColor = bkgColor;
        this.tLabel_wpend4.BackColor = bkgColor;

    }
  }
}
