/*
 * Holds the state that the wizard's pages share and the helpers they call to read it. The brand's
 * platform and install type decide the instrument id and the platform checks, while the brand and
 * theme singletons resolve every file, logo and skin image path. Five XML documents are loaded
 * once by loadXMLfiles, then read and changed in memory; nothing reaches disk until one of the
 * save methods runs. Per-category productImg arrays hold each page's choices, and sequenza holds
 * the pages to visit, which the selection and navigation helpers query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Gui.Wizard;
using PrineVio.Controls;
using PrineVio.Tools;

namespace PrineVio
{
  /// <summary>
  /// The wizard's state and the helpers the other partial files share: the brand platform, the
  /// XML files, languages and images, and the selection and sequence helpers.
  /// </summary>
  public partial class WizardForm
  {
      /// <summary>
      /// Public so the other partial files and the page controls can use the same instances.
      /// </summary>
      public System.Resources.ResourceManager _resourcemgr;
      public releaseXMLmanager releaseManager;
      private BackgroundWorker bwWaiting;

      /// <summary>
      /// Created empty here so they are never null, but they hold no content until loadXMLfiles
      /// runs.
      /// </summary>
      public XmlDocument releaseXML = new XmlDocument();
      public XmlDocument configurationWizardXML = new XmlDocument();
      public XmlDocument commonConfigXML = new XmlDocument();
      public XmlDocument commonConfigXML_common = new XmlDocument();
      public XmlDocument iniXML = new XmlDocument();

      /// <summary>The instrument id of the platform the wizard runs on, from getInstrumentPlatform.</summary>
      public string instrumentPlatform = "";

      /// <summary>
      /// Every list starts as an empty array rather than null, so the selection helpers can loop
      /// over one before its page has been filled.
      /// </summary>
      public productImg[] userProducts = new productImg[0];
      public productImg[] UserSelectedProd = new productImg[0];
      public productImg[] prodAutodia = new productImg[0];
      public productImg[] modAutodia = new productImg[0];
      public productImg[] comAutodia = new productImg[0];
      public productImg[] listPanelMisure1 = new productImg[0];
      public productImg[] listPanelMisure2 = new productImg[0];
      public productImg[] listPanelMisure2_1 = new productImg[0];
      public productImg[] listPanelMisure3 = new productImg[0];
      public productImg[] listPanelOscillo1 = new productImg[0];
      public productImg[] listPanelSignal1 = new productImg[0];
      public productImg[] listPanelSignal2 = new productImg[0];
      public productImg[] listPanelSignal2_1 = new productImg[0];
      public productImg[] listPanelSignal3 = new productImg[0];
      public productImg[] listPanelGas1 = new productImg[0];
      public productImg[] listPanelGas2 = new productImg[0];
      public productImg[] listPanelGas3 = new productImg[0];
      public productImg[] listPanelBatt1 = new productImg[0];
      public productImg[] listPanelBatt2 = new productImg[0];
      public productImg[] listPanelBatt3 = new productImg[0];
      public productImg[] listPanelTnet1 = new productImg[0];
      public productImg[] listPanelTnet2 = new productImg[0];
      public productImg[] listPanelTnet3 = new productImg[0];
      public productImg[] listPanelRC3_1 = new productImg[0];
      public productImg[] listPanelRC3_2 = new productImg[0];
      public productImg[] listPanelRC3_3 = new productImg[0];
      public productImg[] listPanelTPMS_1 = new productImg[0];
      public productImg[] listPanelTPMS_2 = new productImg[0];
      public productImg[] listPanelTPMS_3 = new productImg[0];

      /// <summary>The category pages to visit, in order, built on leaving product selection.</summary>
      public ArrayList sequenza = new ArrayList();
      private ArrayList devList = new ArrayList();
      private ExplorerForm explorerForm;
      private Image imgLogo;
      private Image logoHeader;

      public AutodiaConf autodiaConf;
      public MisureConf misureConf;
      public OscilloConf oscilloConf;
      public GeneratoreSegnaliConf generatoreSegnaliConf;
      public GasTestConf gasConf;
      public AvvRicaricaConf battConf;
      public AvvRicaricaConf tnetConf;
      public ContagiriConf ctgConf;
      public TpmsConf tpmsConf;

      /// <summary>
      /// XPath strings of the autodiagnosis and TPMS nodes; SetAttribute acts only on the first
      /// node each one matches.
      /// </summary>
      public string PATH_TO_AUTODIA_COM = "//autodiagnosis/comType";
      public string PATH_TO_AUTODIA_INSTR = "//autodiagnosis/product";
      public string PATH_TO_TPMS_COM = "//tpms/comType";
      public string PATH_TO_TPMS_INSTR = "//tpms/product";
      /// <summary>
      /// Start empty and stay so until another part of the wizard assigns them.
      /// </summary>
      private string xpathCOM = "";
      private string xpathInstrument = "";

      /// <summary>
      /// Pages remembered for moving back and forward, including the way in and out of the COM
      /// page; all are null until set.
      /// </summary>
      private WizardPage PageBack;
      private WizardPage PageNext;
      private WizardPage PageBackFromCOM;
      private WizardPage PageNextFromCOM;
      private WizardPage PageBackFromWpFine;
      /// <summary>1: the COM search looks at serial ports; 2: at USB devices.</summary>
      private int selectedComunicationConfig = 0;

      /// <summary>
      /// Static, so every WizardForm instance in the process shares one position and size.
      /// </summary>
      public static Point locationWizard;
      public static Point locationWizardForm;
      public static Size sizeWizard;
      public static Size sizeWizardForm;

      /// <summary>
      /// Pixel size asked of the theme for the header logo when the brand supplies none.
      /// </summary>
      public const int IMG_DIM = 40;
      private const int HWND_BROADCAST = 0xffff;

      /// <summary>
      /// Win32 call from user32.dll that ends the current mouse capture.
      /// </summary>
      [DllImport("user32.dll")]
      static extern bool ReleaseCapture();

      /// <summary>
      /// Win32 call that moves, resizes or reorders a window according to its flags.
      /// </summary>
      [DllImport("user32.dll", SetLastError = true)]
      static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);

      #region platform

      /// <summary>The instrument id of the brand's platform: PC 001, PEGASO_MOBILE 009, EXPANDER 010, AXONE3 011, MULTI_PEGASO 037, AXONE4 057, MULTIPEGASO2 062.</summary>
      public string getInstrumentPlatform()
      {
          // The PC case, the unknown platform and any value not listed all fall to the default id.
          switch (currentPlatform)
          {
              case PLATFORM.BRAND_PLATFORM_PEGASO_MOBILE: return "instrument_009";
              case PLATFORM.BRAND_PLATFORM_PEGASO_EXPANDER: return "instrument_010";
              case PLATFORM.BRAND_PLATFORM_AXONE3: return "instrument_011";
              // This case returns the value held in MULTIPEGASO rather than a literal id.
              case PLATFORM.BRAND_PLATFORM_MULTI_PEGASO: return MULTIPEGASO;
              case PLATFORM.BRAND_PLATFORM_AXONE4: return "instrument_057";
              case PLATFORM.BRAND_PLATFORM_MULTIPEGASO2: return "instrument_062";
              default: return "instrument_001";
          }
      }

      public bool isAxone3() { return currentPlatform == PLATFORM.BRAND_PLATFORM_AXONE3; }
      public bool isAxone4() { return currentPlatform == PLATFORM.BRAND_PLATFORM_AXONE4; }
      public bool isPegasoMobile() { return currentPlatform == PLATFORM.BRAND_PLATFORM_PEGASO_MOBILE; }
      /// <summary>
      /// True for both multi platforms, so code that checks it treats them as one family.
      /// </summary>
      public bool isMultiPegaso() { return currentPlatform == PLATFORM.BRAND_PLATFORM_MULTI_PEGASO || currentPlatform == PLATFORM.BRAND_PLATFORM_MULTIPEGASO2; }
      /// <summary>Every platform but the PC is an instrument with its own screen.</summary>
      public bool isEmbedded() { return currentPlatform != PLATFORM.BRAND_PLATFORM_PC && currentPlatform != PLATFORM.BRAND_PLATFORM_UNKNOWN; }
      /// <summary>A service installation is software without an instrument to configure.</summary>
      public bool isVersionWithoutInstrument() { return installProductType == INSTALLTYPE.BRAND_INSTALLTYPE_SERVICE; }

      #endregion

      #region XML files

      /// <summary>
      /// Every path comes from the brand singleton, so where the files live depends on the
      /// installed brand.
      /// </summary>
      static string BrandPath(AbstractBrandyMgr.CSIDL_BRAND id)
      {
          return Brandy.Instance().GetBrandPath(id);
      }

      /// <summary>
      /// WizardConfFile("release.xml") gives the conf install directory, then the
      /// tswconfigurationwizard folder, then release.xml.
      /// </summary>
      static string WizardConfFile(string name)
      {
          return Path.Combine(Path.Combine(BrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), "tswconfigurationwizard"), name);
      }

      /// <summary>
      /// Loads the release XML and the ini XML of the wizard's conf folder, the common configs and
      /// the wizard's own configuration.
      /// </summary>
      private void loadXMLfiles()
      {
          // XmlDocument.Load throws when a file is missing or malformed; documents loaded before
          // the failing one keep their new content.
          releaseXML.Load(WizardConfFile("release.xml"));
          iniXML.Load(WizardConfFile("iniwizard.xml"));
          commonConfigXML.Load(BrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML));
          commonConfigXML_common.Load(BrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMON_COMMONCONFIGXML));
          // The wizard's own configuration is loaded last, through the same method that reloads it
          // alone.
          loadCfgWizardXML();
      }

      /// <summary>
      /// Reloading replaces any unsaved in-memory edits with the contents on disk.
      /// </summary>
      public void loadCfgWizardXML()
      {
          configurationWizardXML.Load(BrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML));
      }

      public void saveCfgWizardXML()
      {
          // Writes the whole document back to the same brand path it was read from.
          configurationWizardXML.Save(BrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML));
      }

      public void saveCommonConfigXML()
      {
          commonConfigXML.Save(BrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML));
      }

      public void saveCommonConfigXML_common()
      {
          commonConfigXML_common.Save(BrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMON_COMMONCONFIGXML));
      }

      /// <summary>The language of the common config (/root/language), or "" when it has none.</summary>
      private string LoadLangFromXML()
      {
          // Only the first matching node counts; its text is trimmed, so whitespace around the
          // language is ignored.
          XmlNode node = commonConfigXML.SelectSingleNode("/root/language");
          return node == null ? "" : node.InnerText.Trim();
      }

      #endregion

      #region images and colours

      /// <summary>The skin image of that name and size, or null when the skin has none.</summary>
      static Image SkinImage(string name, int dim)
      {
          // An empty path from the theme gives null. Otherwise Image.FromFile throws if the file
          // cannot be read as an image.
          string path = Theme.Instance().GetPathImage(name, dim);
          return path == String.Empty ? null : Image.FromFile(path);
      }

      /// <summary>The brand logo at the right of every page header.</summary>
      private void LoadHeaderImg()
      {
          // The brand's own logo wins; the skin image is only a fallback, and it can still be
          // null.
          logoHeader = Brandy.Instance().GetLogo();
          if (logoHeader == null)
              logoHeader = SkinImage("Logo", IMG_DIM);
          // All headers get the same Image instance, so disposing it affects every page.
          foreach (Header header in new Header[] { header1, header2, header3, header4, header5, header6, header7, header8, header9,
              header10, header11, header12, header13, header14, header15, header16, header17, header18, header19, header20,
              header21, header22, header23, header24, header25, header26, header27, header28, header29, header30,
              headerRC3_1, headerRC3_2, headerRC3_3, headerSTART, headerEND })
          {
              header.BackgroundImage = logoHeader;
              // None draws the image at its own size, without stretching or tiling it.
              header.BackgroundImageLayout = ImageLayout.None;
          }
      }

      /// <summary>The images of the Back, Next and Cancel buttons.</summary>
      private void LoadImgControlButton()
      {
          wizard1.btnBack.Image = SkinImage("Indietro", 32);
          wizard1.btnNext.Image = SkinImage("Avanti", 32);
          wizard1.btnCancel.Image = SkinImage("Chiudi", 32);
          foreach (Button button in new Button[] { wizard1.btnBack, wizard1.btnNext, wizard1.btnCancel })
              button.TextImageRelation = TextImageRelation.ImageBeforeText;
      }

      /// <summary>The images of the quick-menu buttons and of each category's check box.</summary>
      private void LoadImgQuickMenu()
      {
          btn_attivaquickmenu.Image = SkinImage("QuickMenu", 32);
          btn_configura.Image = SkinImage("Report", 32);
          btn_cancellaConfigurazioni.Image = SkinImage("Cancella", 32);
          foreach (Button button in new Button[] { btn_attivaquickmenu, btn_configura, btn_cancellaConfigurazioni })
              button.TextImageRelation = TextImageRelation.ImageBeforeText;
      }

      /// <summary>
      /// Builds a new array on each call; both colour setters walk it, and the order has no effect.
      /// </summary>
      IEnumerable<Label> TitleLabels()
      {
          return new Label[] { lbl_titoloCustomerInfo, lbl_titoloUserprod, lbl_titoloAutodiagnosiS_1, lbl_titoloAutodiagnosiS_2,
              lbl_titoloAutodiagnosiS_3, lbl_titoloMisure1, lbl_titoloMisure2, lbl_titoloMisure4, lbl_titoloOscilloS_1,
              lbl_titoloOscilloS_2, lbl_titoloOscilloS_4, lbl_titoloSignal1, lbl_titoloSignal2, lbl_titoloSignal3, lbl_titoloGas1,
              lbl_titoloGas2, lbl_titoloGas3, lbl_titoloBatt1, lbl_titoloBatt2, lbl_titoloBatt3, lbl_titoloTnet1, lbl_titoloTnet2,
              lbl_titoloTnet3, lbl_titoloRc3_1, lbl_titoloRc3_2, lbl_titoloRc3_3, lbl_titoloTpmsS_1, lbl_titoloTpmsS_2,
              lbl_titoloTpmsS_3, lbl_titoloCom, lbl_titoloWpStart, lbl_titoloWpEnd };
      }

      /// <summary>
      /// Besides the description labels, this also covers the TPMS subtitle labels, the COM
      /// description and the generic lbl_descrizione.
      /// </summary>
      IEnumerable<Label> DescriptionLabels()
      {
          return new Label[] { lbl_descrizioneCustomerInfo, lbl_decrizioneUserprod, lbl_descrizioneAutodiagnosiS_1,
              lbl_descrizioneAutodiagnosiS_2, lbl_descrizioneAutodiagnosiS_3, lbl_descrizioneMisure1, lbl_descrizioneMisure2,
              lbl_descrizioneMisure4, lbl_descrizioneOscilloS_1, lbl_descrizioneOscilloS_2, lbl_descrizioneOscilloS_4,
              lbl_descrizioneSignal1, lbl_descrizioneSignal2, lbl_descrizioneSignal3, lbl_descrizioneGas1, lbl_descrizioneGas2,
              lbl_descrizioneGas3, lbl_descrizioneBatt1, lbl_descrizioneBatt2, lbl_descrizioneBatt3, lbl_descrizioneTnet1,
              lbl_descrizioneTnet2, lbl_descrizioneTnet3, lbl_descrizioneRc3_1, lbl_descrizioneRc3_2, lbl_descrizioneRc3_3,
              lbl_sottotitoloTpmsS_1, lbl_sottotitoloTpmsS_2, lbl_sottotitoloTpmsS_3, lb_descrizioneCOM, lbl_descrizioneWpStart,
              lbl_descrizioneWpEnd, lbl_descrizione };
      }

      /// <summary>
      /// Applies one colour pair to every title label at once.
      /// </summary>
      private void setColorLabelTitle(Color foreColor, Color bkgColor)
      {
          foreach (Label label in TitleLabels())
          {
              label.ForeColor = foreColor;
              label.BackColor = bkgColor;
          }
      }

      private void setColorLabelDescription(Color foreColor, Color bkgColor)
      {
          foreach (Label label in DescriptionLabels())
          {
              label.ForeColor = foreColor;
              label.BackColor = bkgColor;
          }
      }

      /// <summary>
      /// Only changes the text of the three buttons; their images come from LoadImgControlButton.
      /// </summary>
      public void setBtn(string back, string next, string cancel)
      {
          wizard1.btnBack.Text = back;
          wizard1.btnNext.Text = next;
          wizard1.btnCancel.Text = cancel;
      }

      #endregion

      #region customer data

      /// <summary>
      /// Static cache that Countries fills on its first call and then shares across all forms.
      /// </summary>
      static SortedDictionary<string, string> countries;

      /// <summary>Every country that a culture names, by its display name, sorted; built once.</summary>
      static SortedDictionary<string, string> Countries()
      {
          if (countries != null)
              return countries;
          // Keys sort by the culture current when the cache is built; later culture changes do not
          // re-sort it.
          countries = new SortedDictionary<string, string>(StringComparer.CurrentCulture);
          // Many cultures share a region (for example two languages of one country), and they map
          // to one key; the last one written wins, with the same code.
          foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
          {
              try
              {
                  // Cultures that RegionInfo rejects with ArgumentException are skipped rather
                  // than stopping the loop.
                  RegionInfo region = new RegionInfo(culture.Name);
                  countries[region.DisplayName] = region.TwoLetterISORegionName;
              }
              catch (ArgumentException) { }
          }
          return countries;
      }

      /// <summary>The ISO 3166 code of a country listed in cbxStati, or "" for an unknown name.</summary>
      public string getStateCode_new(string country)
      {
          // A null country throws from Trim. The lookup uses the dictionary's culture comparer, so
          // it needs the display name as listed.
          string code;
          return Countries().TryGetValue(country.Trim(), out code) ? code : "";
      }

      /// <summary>
      /// Turns a missing node into "", so callers never have to test for null.
      /// </summary>
      static string NodeText(XmlDocument doc, string xpath)
      {
          XmlNode node = doc.SelectSingleNode(xpath);
          return node == null ? "" : node.InnerText;
      }

      /// <summary>
      /// Fills the customer page back from the saved configuration: the text boxes in the order
      /// saveCustomerInfo writes them, the country list with the saved country, and the
      /// operators of the common config with the selected one.
      /// </summary>
      private void loadState_new()
      {
          // The two arrays pair by index: fields[i] fills boxes[i]. Their lengths must stay equal,
          // or the loop throws or skips fields.
          string[] fields = { "ragioneSociale", "indirizzo", "civico", "cap", "citta", "provincia", "telefono", "cellulare", "fax", "email" };
          TextBox[] boxes = { textBox1, textBox2, textBox3, textBox4, textBox5, textBox6, textBox8, textBox9, textBox10, textBox11 };
          for (int i = 0; i < fields.Length; i++)
              boxes[i].Text = NodeText(configurationWizardXML, "//customerInfo/" + fields[i]);

          // The list is rebuilt on every call, so loading twice does not add duplicates.
          cbxStati.Items.Clear();
          foreach (string country in Countries().Keys)
              cbxStati.Items.Add(country);
          string state = NodeText(configurationWizardXML, "//customerInfo/stato").Trim();
          // The saved country is selected only when it matches a listed display name exactly after
          // trimming; otherwise nothing is selected.
          if (cbxStati.Items.Contains(state))
              cbxStati.SelectedItem = state;

          cbxOperatore.Items.Clear();
          // If several users are marked selected, the last one shown wins. The test is
          // case-sensitive, so "True" does not count.
          foreach (XmlNode user in commonConfigXML.SelectNodes("//users/user"))
          {
              cbxOperatore.Items.Add(user.InnerText);
              if (user.Attributes["selected"] != null && user.Attributes["selected"].Value == "true")
                  cbxOperatore.Text = user.InnerText;
          }
          // Runs after the fields are filled, so the preview can see the loaded values.
          enablePreview();
      }

      /// <summary>The logo cannot be chosen: its buttons and preview are off.</summary>
      private void disable_preview_logo()
      {
          tLabel_logo.Enabled = false;
          bt_sfoglia_logo.Enabled = false;
          bt_preview.Enabled = false;
          bt_resetLogo.Enabled = false;
          panelPreview.Visible = false;
      }

      #endregion

      /// <summary>Leaving the customer page forward saves what it holds.</summary>
      private void wpCustomer_CloseFromNext(object sender, PageEventArgs e)
      {
          Log.writeLog("wpCustomer_CloseFromNext");
          saveCustomerInfo();
      }

      #region quick menu and selections

      /// <summary>The quick menu starts closed: no category ticked, the boxes and the delete button hidden.</summary>
      private void selectItemQuickMenu()
      {
          // Unticking every category and hiding every box resets the quick menu's state.
          foreach (CheckBox box in new CheckBox[] { cbxA, cbxG, cbxM, cbxOscilloscopio, cbxSignal, cbxAvviamentoRicarica, cbxT, cbxRC3, cbxTpms })
          {
              box.Checked = false;
              box.Visible = false;
          }
          EnableButtonCancellaConfigurazioni(false);
      }

      /// <summary>The ticked items of a list, in order; empty slots are skipped.</summary>
      public productImg[] getSelectedItems(productImg[] items)
      {
          // Keeps list order; for { a(ticked), null, b, c(ticked) } the result is { a, c }. It
          // returns an empty array, never null, when nothing is ticked.
          List<productImg> selected = new List<productImg>();
          foreach (productImg item in items)
              if (item != null && item.isSelected())
                  selected.Add(item);
          return selected.ToArray();
      }

      /// <summary>The first ticked item of a list, or null.</summary>
      public productImg getSelectedItem(productImg[] items)
      {
          // "First" means first in list order, not first ticked by the user.
          productImg[] selected = getSelectedItems(items);
          return selected.Length > 0 ? selected[0] : null;
      }

      /// <summary>
      /// Null slots are counted by neither method, so countRadio plus countCheckBox equals the
      /// number of non-null items.
      /// </summary>
      public int countRadio(productImg[] items)
      {
          int count = 0;
          foreach (productImg item in items)
              if (item != null && item.isRadio())
                  count++;
          return count;
      }

      public int countCheckBox(productImg[] items)
      {
          int count = 0;
          foreach (productImg item in items)
              if (item != null && !item.isRadio())
                  count++;
          return count;
      }

      /// <summary>Whether a communication type belongs to one of the ticked modules.</summary>
      public bool isSelectedComType(string comTypeId, productImg[] modules)
      {
          // Compares ids ignoring case, so "USB" matches a module with id "usb".
          foreach (productImg module in getSelectedItems(modules))
              if (String.Equals(module.getProductID(), comTypeId, StringComparison.OrdinalIgnoreCase))
                  return true;
          return false;
      }

      /// <summary>The page's place in sequenza, or -1.</summary>
      private int getPositionInSequence(WizardPage page)
      {
          // -1 also results when the page is not in sequenza or when the argument is null.
          return sequenza.IndexOf(page);
      }

      /// <summary>Shows the wizard page of that Name.</summary>
      private void goToPage(string name)
      {
          // The Name match is case-sensitive and the first page found is used; with no match, the
          // current page stays.
          for (int i = 0; i < wizard1.Pages.Count; i++)
              if (wizard1.Pages[i].Name == name)
              {
                  wizard1.PageIndex = i;
                  return;
              }
      }

      private void removeAllItemsFromComboBox(ComboBox combo)
      {
          combo.Items.Clear();
      }

      #endregion

      #region autodiagnosis configuration

      /// <summary>
      /// Acts only on the first node the path matches; when nothing matches or the node is not an
      /// element, it does nothing and raises no error.
      /// </summary>
      void SetAttribute(string xpath, string attribute, string value)
      {
          XmlElement node = configurationWizardXML.SelectSingleNode(xpath) as XmlElement;
          if (node != null)
              node.SetAttribute(attribute, value);
      }

      /// <summary>Forgets the autodiagnosis communication: its id, name and port.</summary>
      private void eraseComAutodia()
      {
          // The three attributes are blanked in memory first, then written with a single save.
          SetAttribute(PATH_TO_AUTODIA_COM, "id", "");
          SetAttribute(PATH_TO_AUTODIA_COM, "comName", "");
          SetAttribute(PATH_TO_AUTODIA_COM, "com", "");
          // Each erase method saves at once, so its change reaches disk even if the wizard is
          // cancelled afterwards.
          saveCfgWizardXML();
      }

      private void eraseIdInstrumentAutodia()
      {
          SetAttribute(PATH_TO_AUTODIA_INSTR, "id", "");
          saveCfgWizardXML();
      }

      private void eraseSerialInstrumentAutodia()
      {
          SetAttribute(PATH_TO_AUTODIA_INSTR, "serial", "");
          saveCfgWizardXML();
      }

      bool IsConfigured(string xpath)
      {
          // A node with no id attribute or with id="" does not match, so <product id="x"/> counts
          // as configured and <product/> does not.
          return configurationWizardXML.SelectSingleNode(xpath + "[@id!='']") != null;
      }

      private bool ConfautodiaOK() { return IsConfigured("//autodiagnosis/product"); }
      private bool ConfmisureOK() { return IsConfigured("//measures/product"); }
      /// <summary>
      /// Gas looks one level deeper, under products, unlike the other three checks.
      /// </summary>
      private bool ConfgasOK() { return IsConfigured("//smokeAnalysis/products/product"); }
      private bool ConfdieselOK() { return IsConfigured("//revcounter/product"); }

      #endregion
  }
}
