/*
 * Loads the wizard's visual theme and serves it to the rest of the program through one shared,
 * lazily created Theme instance. On first use, the constructor reads the brand style from the
 * common config XML. It then loads wizard_layout.xml and copies the text of each colour node into
 * an array indexed by LIST_COLOR. GetColor parses one of those stored strings into a Color each
 * time it is called, and the GetPathImage overloads look for a PNG in the skin image folder,
 * stepping down through fallback file names. The Style property exposes the brand style chosen
 * when the instance was created.
 */
using System;
using CATAPI;
using System.Windows.Forms;
using System.Xml;

using System.IO;
using System.Drawing;

namespace PrineVio.Tools
{
    #region "STYLE" + enum
    /// <summary>
    /// Theme compares the brand config's style attribute with the name text of RALMETEC3, so
    /// renaming a member changes which config value selects it.
    /// </summary>
    public enum ThemeStyle { RALMETEC4, RALMETEC3 };
    #endregion
    /// <summary>
    /// Has no public constructor; every caller obtains the single shared object through Instance(),
    /// and all colour and style data is fixed once that object has been built.
    /// </summary>
    class Theme
    {
        
        //number of different ui items i wanna load from XML file
        private const int UI_ITEM = 76;
        /// <summary>
        /// Stays null until the first Instance() call builds the object, and stays null again if
        /// that constructor throws.
        /// </summary>
        private static Theme m_instance;
        /// <summary>
        /// Holds the raw colour text from wizard_layout.xml, one entry per LIST_COLOR value.
        /// Entries are parsed only inside GetColor, so a badly formed value shows up when that
        /// colour is requested, not while loading.
        /// </summary>
        private string[] UI_colors;
        /// <summary>
        /// Stays RALMETEC4 unless the common config names RALMETEC3 exactly.
        /// </summary>
        private ThemeStyle m_style = ThemeStyle.RALMETEC4;
        /// <summary>
        /// Is kept after the colours are read. It is replaced if loadWizardLayoutXml is called
        /// again, but UI_colors is only filled from the constructor, so a later reload does not
        /// change the colours GetColor returns.
        /// </summary>
        XmlDocument wizardLayout;

        private Theme()
        {
            #region STYLE
            // This load sits outside the try block below. If the common config is missing or
            // malformed, the exception leaves the constructor and Instance(), no instance is
            // stored, and the next Instance() call tries again.
            XmlDocument xmlCommonFile = new XmlDocument();
            xmlCommonFile.Load(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML));
            // The XPath selects the style attribute of the brand element; for an attribute node,
            // Value is its text.
            XmlNode node = xmlCommonFile.SelectSingleNode(@"/root/brand/@style");
            // The comparison is case-sensitive. A missing attribute or any other value, including
            // "ralmetec3", leaves the default RALMETEC4.
            if (node != null && node.Value == Enum.GetName(typeof(ThemeStyle), ThemeStyle.RALMETEC3))
                this.m_style = ThemeStyle.RALMETEC3;
            #endregion
            // A failure in either step is shown to the user and then swallowed. The instance is
            // still built and cached, and every colour entry not yet read stays null.
            try
            {
                // This must run before init_UI_colors, because that method reads every value from
                // wizardLayout.
                loadWizardLayoutXml();
                init_UI_colors();
                
            }
            catch (Exception ex)
            {
                // Shown once, while the instance is being created, because that happens only once.
                MessageBox.Show("Error loading value from wizard_layout.xml\n" + ex.Message
                                , "Error"
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Error);
            }
        }
        public void loadWizardLayoutXml()
        {
            wizardLayout = new XmlDocument();
            // The layout file is found by combining the brand's install configuration directory
            // with a fixed relative path under tswconfigurationwizard.
            string path = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF),@"tswconfigurationwizard\wizard_layout.xml");
            wizardLayout.Load(path);
            
        }
        private void init_UI_colors()
        {
            // Each LIST_COLOR value used below is an index into this array, so each one must be
            // below UI_ITEM or the assignment throws IndexOutOfRangeException.
            UI_colors = new string[UI_ITEM];

            //HEADER
            XmlNode node;
            // SelectSingleNode returns null when a path is missing. node.InnerText then throws
            // NullReferenceException, which the constructor's catch handles. Because the reads run
            // in order, one missing node also leaves every later entry unread.
            node = wizardLayout.SelectSingleNode(@"/root/form/header/pnlDockPadding/bkgcolor");
            // InnerText stores the element's text exactly as written, for example "0;102,204";
            // GetColor later splits it on either delimiter.
            UI_colors[(int)LIST_COLOR.HEADER_PNLDOCKPADDING_BKG] = node.InnerText;

            node = wizardLayout.SelectSingleNode(@"/root/form/header/lbltitle/forecolor");
            UI_colors[(int)LIST_COLOR.HEADER_LBLBTITLE_FORE] = node.InnerText;

            node = wizardLayout.SelectSingleNode(@"/root/form/header/lbltitle/bkgcolor");
            UI_colors[(int)LIST_COLOR.HEADER_LBLBTITLE_BKG] = node.InnerText;

            node = wizardLayout.SelectSingleNode(@"/root/form/header/pnlImg/bkgcolor");
            UI_colors[(int)LIST_COLOR.HEADER_PNLIMG_BKG] = node.InnerText;
            //HEADER BORDER
            node = wizardLayout.SelectSingleNode(@"/root/form/header/border/bkgcolor");
            UI_colors[(int)LIST_COLOR.HEADER_BORDER_BKG] = node.InnerText;
            //INFO_CONTAINER
            node = wizardLayout.SelectSingleNode(@"/root/form/infocontainer/lbltitle/bkgcolor");
            UI_colors[(int)LIST_COLOR.INFOC_LBLTITLE_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/infocontainer/lbltitle/forecolor");
            UI_colors[(int)LIST_COLOR.INFOC_LBLTITLE_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/infocontainer/bkgcolor");
            UI_colors[(int)LIST_COLOR.INFOC_BKG] = node.InnerText;

            
            //WIZARD PAGE
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardpage/bkgcolor");
            // Holds the page background, which is read from a different element than WIZ_BKG
            // below, so the two can be themed separately.
            UI_colors[(int)LIST_COLOR.WIZPAGE_BKG] = node.InnerText;
            //WIZARD
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/bkgcolor");
            UI_colors[(int)LIST_COLOR.WIZ_BKG] = node.InnerText;
            //WIZARD PNL BUTTON
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/pnlbutton/bkgcolor");
            UI_colors[(int)LIST_COLOR.WIZ_PNLBUTTON_BKG] = node.InnerText;
            //WIZARD BUTTON
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/pnlbutton/button/bkgcolor");
            UI_colors[(int)LIST_COLOR.WIZ_PNLBUTTON_BT_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/pnlbutton/button/forecolor");
            UI_colors[(int)LIST_COLOR.WIZ_PNLBUTTON_BT_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/pnlbutton/button/bkgcolorclick");
            UI_colors[(int)LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/pnlbutton/button/forecolorclick");
            UI_colors[(int)LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/pnlbutton/button/bkgcolordisabled");
            UI_colors[(int)LIST_COLOR.WIZ_PNLBUTTON_BTDISABLED_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/pnlbutton/button/forecolordisabled");
            UI_colors[(int)LIST_COLOR.WIZ_PNLBUTTON_BTDISABLED_FORE] = node.InnerText;
            
            //WIZARD BORDER
            node = wizardLayout.SelectSingleNode(@"/root/form/wizard/border/bkgcolor");
            UI_colors[(int)LIST_COLOR.WIZ_BORDER_BKG] = node.InnerText;
            //PRODUCT IMG
            node = wizardLayout.SelectSingleNode(@"/root/form/productimg/radiobutton/bkgcolor");
            UI_colors[(int)LIST_COLOR.PRODIMG_RADIO_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/productimg/radiobutton/forecolor");
            UI_colors[(int)LIST_COLOR.PRODIMG_RADIO_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/productimg/checkbox/bkgcolor");
            UI_colors[(int)LIST_COLOR.PRODIMG_CHECKBOX_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/productimg/checkbox/forecolor");
            UI_colors[(int)LIST_COLOR.PRODIMG_CHECKBOX_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/productimg/label/forecolor");
            UI_colors[(int)LIST_COLOR.PRODIMG_LABEL_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/productimg/label/forecolorclick");
            UI_colors[(int)LIST_COLOR.PRODIMG_LABELCLICK_FORE] = node.InnerText;

            //WIZARDFORM------
            //WIZARDFORM PANELS
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/infocontainer/bkgcolor");
            // This infocontainer lies under wizardform, so it fills a different entry than the
            // top-level infocontainer read into INFOC_BKG above.
            UI_colors[(int)LIST_COLOR.WF_INFOC_BKG] = node.InnerText;
            //WIZARDFORM LABELS
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/lbltitle/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_LBLTITLE_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/lbltitle/forecolor");
            UI_colors[(int)LIST_COLOR.WF_LBLTITLE_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/lbldescription/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_LBLDESCRIPTION_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/lbldescription/forecolor");
            UI_colors[(int)LIST_COLOR.WF_LBLDESCRIPTION_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/lblgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.WF_LBLGENERIC_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/lblgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_LBLGENERIC_BKG] = node.InnerText;
            //WIZARDFORM BUTTON
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonquikmenu/forecolor");
            UI_colors[(int)LIST_COLOR.WF_BTQUIK_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonquikmenu/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_BTQUIK_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonquikmenu/forecolorclick");
            UI_colors[(int)LIST_COLOR.WF_BTQUIKCLICK_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonquikmenu/bkgcolorclick");
            UI_colors[(int)LIST_COLOR.WF_BTQUIKCLICK_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/panelimg/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_PNLIMAGE_BKG] = node.InnerText;
            //WIZARDFORM CHECKBOX FORM
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/ckgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_CKGENERIC_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/ckgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.WF_CKGENERIC_FORE] = node.InnerText;
            //WIZARDFORM BUTTON LOGO
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonlogo/forecolor");
            UI_colors[(int)LIST_COLOR.WF_BTNLOGO_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonlogo/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_BTNLOGO_BKG] = node.InnerText;
            // BORDERCOLOR LOGO
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonlogo/bordercolor");
            // Besides the usual fore and background colours, the logo button also has a border
            // colour, stored the same way and parsed by GetColor like the rest.
            UI_colors[(int)LIST_COLOR.WF_BTNLOGO_BORDER] = node.InnerText;
            //WIZARDFORMM BUTTON FINDCOM
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonfindcom/forecolor");
            UI_colors[(int)LIST_COLOR.WF_BTNCOM_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonfindcom/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_BTNCOM_BKG] = node.InnerText;
            // BORDERCOLOR COMBO
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/buttonfindcom/bordercolor");
            UI_colors[(int)LIST_COLOR.WF_BTNCOM_BORDER] = node.InnerText;
            //WIZARDFORM TEXTBOX GENERIC
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/textboxgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.WF_TEXTBOX_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/textboxgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_TEXTBOX_BKG] = node.InnerText;
            //WIZARDFORM COMBOBOX GENERIC
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/comboboxgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.WF_COMBOBOX_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/wizardform/comboboxgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.WF_COMBOBOX_BKG] = node.InnerText;
   
            //MANUAL FORM
            //MANUAL FORM HEADER
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/pnlheader/bkgcolor");
            // These manual-form paths all start at /root/form/btmanual. They are stored under the
            // BTMANUAL_ entries and do not share values with the wizard button entries above.
            UI_colors[(int)LIST_COLOR.BTMANUAL_PNLHEADER_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/lbltitle/forecolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_LBLTITLE_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/lbltitle/bkgcolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_LBLTITLE_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/panelpadding/bkgcolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_PNLPADDING_BKG] = node.InnerText;
            //MANUAL FORM BUTTON
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/button/forecolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_BUTTON_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/button/bkgcolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_BUTTON_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/button/forecolorclick");
            UI_colors[(int)LIST_COLOR.BTMANUAL_BUTTONCLICK_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/button/bkgcolorclick");
            UI_colors[(int)LIST_COLOR.BTMANUAL_BUTTONCLICK_BKG] = node.InnerText;
            //MANUAL FORM LABEL GENERIC
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/lblgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_LBLGENERIC_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/lblgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_LBLGENERIC_BKG] = node.InnerText;
            //MANUAL FORM COMBOBOX GENERIC
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/combobox/forecolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_COMBOBOX_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/combobox/bkgcolor");
            UI_colors[(int)LIST_COLOR.BTMANUAL_COMBOBOX_BKG] = node.InnerText;
            //MANUAL FORM PANEL GENERIC
            node = wizardLayout.SelectSingleNode(@"/root/form/btmanual/bkgcolor");
            // Holds the background of the btmanual element itself, which is separate from its
            // header and padding panels read above.
            UI_colors[(int)LIST_COLOR.BTMANUAL_BKG] = node.InnerText;

            //MSGBOXEXT------------------------------------------------
            //MSGBOXEXT BUTTON
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/btnext/forecolor");
            // Holds the message box button colours in four entries: normal and clicked, each with
            // fore and background.
            UI_colors[(int)LIST_COLOR.BTNEXT_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/btnext/bkgcolor");
            UI_colors[(int)LIST_COLOR.BTNEXT_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/btnext/forecolorclick");
            UI_colors[(int)LIST_COLOR.BTNEXTCLICK_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/btnext/bkgcolorclick");
            UI_colors[(int)LIST_COLOR.BTNEXTCLICK_BKG] = node.InnerText;
            //MSGBOXEXT DOCKPADDING
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_BKG] = node.InnerText;
            //MSGBOXEXT PANELTOP
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/paneltop/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLTOP_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/paneltop/forecolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLTOP_FORE] = node.InnerText;
            //MSGBOXEXT PANELBOTTOM
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/panelbottom/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/panelbottom/forecolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLBOTTOM_FORE] = node.InnerText;
            //MSGBOXEXT LABELS
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/lblgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/msgboxext/lblgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE] = node.InnerText;


            //buttonshowall_external
            node = wizardLayout.SelectSingleNode(@"/root/form/buttonshowall/bkgcolor");
            // Fills the last entries of the array and ends reading. Any LIST_COLOR index without a
            // read above stays null, and GetColor throws for it.
            UI_colors[(int)LIST_COLOR.BTSHOWALL_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/buttonshowall/forecolor");
            UI_colors[(int)LIST_COLOR.BTSHOWALL_FORE] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/buttonshowall/bkgcolorclick");
            UI_colors[(int)LIST_COLOR.BTSHOWALLCLICK_BKG] = node.InnerText;
            node = wizardLayout.SelectSingleNode(@"/root/form/buttonshowall/forecolorclick");
            UI_colors[(int)LIST_COLOR.BTSHOWALLCLICK_FORE] = node.InnerText;

        }
#region INTERFACE

        /// <summary>
        /// Parses the stored string each time it is called. The text is split on ';' or ',', and
        /// the first three parts are used as red, green and blue. For example, "255;128,0" gives
        /// Color.FromArgb(255, 128, 0), which is fully opaque. Any parts after the third are
        /// ignored.
        /// </summary>
        public Color GetColor(LIST_COLOR item)
        {
            char[] delimiters = { ';', ',' };
            // If the entry was never read, it is null and Split throws NullReferenceException. A
            // value with fewer than three parts makes the indexing below throw
            // IndexOutOfRangeException.
            string[] single_color = UI_colors[(int)item].Split(delimiters);
            // int.Parse accepts surrounding spaces, so "255, 128, 0" also works. Text that is not
            // a number throws FormatException, and a number outside 0 to 255 makes FromArgb throw
            // ArgumentException.
            Color color = System.Drawing.Color.FromArgb(int.Parse(single_color[0]), int.Parse(single_color[1]), int.Parse(single_color[2]));
            return color;
        }
        /// <summary>
        /// Returns the full path of the most specific PNG that exists for the name, or String.Empty
        /// if none does. Callers must check for the empty result before loading an image.
        /// </summary>
        public string GetPathImage(string name, int dim, FLAG_IMAGE flag)
        {
            // File names use underscores in place of spaces. The flag is added through its enum
            // member name, so for name "Main Logo", dim 48 and FLAG_IMAGE.A, the first candidate
            // is "Main_Logo_48_A.png".
            name = name.Replace(' ', '_');
            string folder_compl_path = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_SKINIMAGES);
            string image_name = name + '_' + dim + '_' + flag + ".png";
            // The folder name changes underscores back into spaces, so both "Main Logo" and
            // "Main_Logo" look inside a folder named "Main Logo" under the skin images directory.
            folder_compl_path = Path.Combine(folder_compl_path, name.Replace('_', ' '));

            // The first fallback drops the flag: "Main_Logo_48.png".
            if (!File.Exists(Path.Combine(folder_compl_path, image_name)))
                image_name =  name + '_' + dim + ".png";

            // The last fallback is the 32-pixel image, "Main_Logo_32.png", whatever size was asked
            // for. When dim is already 32, this repeats the previous check.
            if (!File.Exists(Path.Combine(folder_compl_path, image_name)))
                image_name = name + "_32.png";

            // Returns empty when even the 32-pixel file is missing from the folder.
            if (!File.Exists(Path.Combine(folder_compl_path, image_name)))
                return String.Empty;

            return Path.Combine(folder_compl_path, image_name);
        }
        /// <summary>
        /// Uses FLAG_IMAGE.A as the default flag.
        /// </summary>
        public string GetPathImage(string name, int dim)
        {
            return GetPathImage(name, dim, FLAG_IMAGE.A);
        }
        /// <summary>
        /// Uses 32 as the default size, which is also the size of the last fallback file.
        /// </summary>
        public string GetPathImage(string name, FLAG_IMAGE flag)
        {
            return GetPathImage(name, 32, flag);
        }
        /// <summary>
        /// Uses both defaults, so the first file it tries is name_32_A.png.
        /// </summary>
        public string GetPathImage(string name)
        {
            return GetPathImage(name, 32, FLAG_IMAGE.A);
        }
        /// <summary>
        /// The first call does all the file reading and may show the error box. Every later call
        /// returns the same object, so colours, layout and style reflect the files as they were at
        /// that first call.
        /// </summary>
        public static Theme Instance()
        {
            if (m_instance == null)
            {
                m_instance = new Theme();
            }
            return m_instance;
        }

        /// <summary>
        /// Fixed at construction; it is RALMETEC3 only when the common config named that style.
        /// </summary>
        public ThemeStyle Style { get { return m_style; } }

        public void managePanelBottom(ref Panel panel)
        {
        }
#endregion
    }
}
