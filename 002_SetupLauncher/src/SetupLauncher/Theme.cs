/*
 * Loads colour and image settings for the setup launcher from branded configuration and skin
 * folders. A single lazily created instance reads setuplauncher_layout.xml once, then copies each
 * colour string into an array indexed by LIST_COLOR. GetColor turns one of those strings into a
 * Color when asked, and the GetPathImage overloads look for a PNG through a chain of fallback file
 * names. Load and read failures are reported in a message box and swallowed, so callers always get
 * an object, a colour or a path string.
 */
using System;
using PrineVio.Tools;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

namespace SetupLauncher
{
    internal class Theme
    {
        /// <summary>
        /// LIST_COLOR runs from 1 to 33, so the array needs 34 slots and index 0 is never filled.
        /// </summary>
        private const int UI_ITEM = 34;

        /// <summary>
        /// Created on the first call to Instance and shared from then on.
        /// </summary>
        private static Theme m_instance;

        /// <summary>
        /// Read only by GetSetting, which joins it under the setuplauncher folder of the
        /// configuration directory.
        /// </summary>
        private string SETTING_NAME = "setuplauncherTheme.xml";
        public XmlDocument setuplauncherLayoutXml;

        private string[] UI_colors;

        private ThemeStyle m_style = ThemeStyle.RALMETEC4;

        /// <summary>
        /// If the XML load fails, UI_colors stays null. If colour reading stops partway, later
        /// slots stay null. In both cases GetColor later shows its own message and returns black.
        /// </summary>
        private Theme()
        {
            try
            {
                loadSetuplauncherLayoutXml();
            }
            catch
            {
                MessageBox.Show("Unable to load setuplauncher_layout.xml");
                return;
            }
            try
            {
                init_UI_colors();
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show("init_UI_colors FAIL: " + ex.Message);
                return;
            }
        }
        
        /// <summary>
        /// The path is the brand configuration directory plus
        /// "setuplauncher\setuplauncher_layout.xml". Load throws on a missing or malformed file,
        /// and the constructor catches it.
        /// </summary>
        private void loadSetuplauncherLayoutXml()
        {
            this.setuplauncherLayoutXml = new XmlDocument();
            string brandPath = BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF);
            string path = Path.Combine(brandPath, "setuplauncher\\setuplauncher_layout.xml");
            this.setuplauncherLayoutXml.Load(path);
        }

        /// <summary>
        /// Each node is found by an absolute XPath. If one is missing, SelectSingleNode returns
        /// null and reading InnerText throws, which stops the method. The slots for that entry and
        /// every entry after it stay null.
        /// </summary>
        private void init_UI_colors()
        {
            this.UI_colors = new string[UI_ITEM];
            XmlNode xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.MSGBOXEXT_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/forecolor");
            this.UI_colors[(int)LIST_COLOR.BTNEXT_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.BTNEXT_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/forecolorclick");
            this.UI_colors[(int)LIST_COLOR.BTNEXTCLICK_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/bkgcolorclick");
            this.UI_colors[(int)LIST_COLOR.BTNEXTCLICK_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/paneltop/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLTOP_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/paneltop/forecolor");
            this.UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLTOP_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/panelbottom/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/panelbottom/forecolor");
            this.UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLBOTTOM_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/lblgeneric/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/lblgeneric/forecolor");
            this.UI_colors[(int)LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.PNLTOP_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/labeltitle/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.PNLTOP_LBLTITLE_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/labeltitle/forecolor");
            this.UI_colors[(int)LIST_COLOR.PNLTOP_LBLTITLE_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/panellogo/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.PNLTOP_PNLLOGO_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.PNLBOTTOM_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTN_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/forecolor");
            this.UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTN_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/bkgcolorclick");
            this.UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNCLICK_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/forecolorclick");
            this.UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNCLICK_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/bkgcolordisabled");
            this.UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNDISABLE_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/forecolordisabled");
            this.UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNDISABLE_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/labelgeneric/forecolor");
            this.UI_colors[(int)LIST_COLOR.LBLGENERIC_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/labelgeneric/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.LBLGENERIC_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelcontrols/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.PNLCONTROLS_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/border/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.BORDER_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.MAIN_FORM_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.ITEM_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.ITEM_LBL_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/forecolor");
            this.UI_colors[(int)LIST_COLOR.ITEM_LBL_FORE] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/border/bkgcolor");
            this.UI_colors[(int)LIST_COLOR.ITEM_BORDER_BKG] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/forecolorselected");
            this.UI_colors[(int)LIST_COLOR.ITEM_LABEL_FORE_SELECTED] = xmlNode.InnerText;
            xmlNode = this.setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/bkgcolorselected");
            this.UI_colors[(int)LIST_COLOR.ITEM_LABEL_BKG_SELECTED] = xmlNode.InnerText;
        }

        /// <summary>
        /// The stored text is split on ';' or ',', and the first three parts become red, green and
        /// blue with full alpha. For example, "12;34,56" gives (255, 12, 34, 56), and any fourth
        /// part is ignored. Fewer than three parts, a non-numeric part, a value outside 0 to 255 or
        /// a null entry raises an exception, which is shown and turns into black.
        /// </summary>
        public Color GetColor(LIST_COLOR item)
        {
            try
            {
                char[] separator = new char[]
                {
                    ';',
                    ','
                };
                string text = this.UI_colors[(int)item];
                string[] array = text.Split(separator);
                return Color.FromArgb(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]));
            }
            catch (Exception ex)
            {
                MessageBox.Show("GetColor() FAIL: " + ex.Message);
            }
            return Color.FromArgb(0, 0, 0);
        }

        /// <summary>
        /// Spaces in name become underscores for the file name, and the folder uses name with
        /// underscores turned back into spaces. For "My App", 48 and A, it looks in
        /// "&lt;skins&gt;\My App" for "My_App_48_A.png", then "My_App_48.png", then
        /// "My_App_32.png". If none of them exists, it returns an empty string. flag.ToString()
        /// gives the enum member name.
        /// </summary>
        public string GetPathImage(string name, int dim, FLAG_IMAGE flag)
        {
            string path = BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_SKINIMAGES);
            name = name.Replace(' ', '_');
            string text = name + "_" + dim.ToString() + "_" + flag.ToString() + ".png";
            path = Path.Combine(path, name.Replace('_', ' '));
            if (!File.Exists(Path.Combine(path, text)))
            {
                text = name + "_" + dim.ToString() + ".png";
            }
            if (!File.Exists(Path.Combine(path, text)))
            {
                text = name + "_32.png";
            }
            if (!File.Exists(Path.Combine(path, text)))
            {
                return string.Empty;
            }

            return Path.Combine(path, text);
        }

        public string GetPathImage(string name, int dim)
        {
            // Uses the default flag A.
            return this.GetPathImage(name, dim, FLAG_IMAGE.A);
        }
        public string GetPathImage(string name, FLAG_IMAGE flag)
        {
            // Uses the default size of 32.
            return this.GetPathImage(name, 32, flag);
        }
        public string GetPathImage(string name)
        {
            // Uses both defaults, size 32 and flag A.
            return this.GetPathImage(name, 32, FLAG_IMAGE.A);
        }

        /// <summary>
        /// The existence check throws FileNotFoundException with the full path before Load is
        /// called. Callers must handle that exception.
        /// </summary>
        private XmlDocument GetSetting()
        {
            XmlDocument xmlDocument = new XmlDocument();
            FileInfo fileInfo = new FileInfo(Path.Combine(BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), "setuplauncher\\" + this.SETTING_NAME));
            if (!fileInfo.Exists)
            {
                throw new System.IO.FileNotFoundException("File not found.", fileInfo.FullName);
            }
            xmlDocument.Load(fileInfo.FullName);
            return xmlDocument;
        }

        public static Theme Instance()
        {
            if (Theme.m_instance == null)
            {
                Theme.m_instance = new Theme();
            }
            return Theme.m_instance;
        }

        /// <summary>
        /// The shown code assigns m_style only in its initializer, so this stays RALMETEC4.
        /// </summary>
        public ThemeStyle Style
        {
            get
            {
                return this.m_style;
            }
        }

        /// <summary>
        /// Values start at 1 and are used directly as indexes into UI_colors.
        /// </summary>
        public enum LIST_COLOR
        {
            MSGBOXEXT_BKG = 1,
            MSGBOXEXT_PNLTOP_FORE = 2,
            MSGBOXEXT_PNLTOP_BKG = 3,
            MSGBOXEXT_PNLBOTTOM_FORE = 4,
            MSGBOXEXT_PNLBOTTOM_BKG = 5,
            MSGBOXEXT_LBLGENERIC_BKG = 6,
            MSGBOXEXT_LBLGENERIC_FORE = 7,
            BTNEXT_FORE = 8,
            BTNEXT_BKG = 9,
            BTNEXTCLICK_FORE = 10,
            BTNEXTCLICK_BKG = 11,
            PNLTOP_BKG = 12,
            PNLTOP_LBLTITLE_BKG = 13,
            PNLTOP_LBLTITLE_FORE = 14,
            PNLTOP_PNLLOGO_BKG = 15,
            PNLBOTTOM_BKG = 16,
            PNLBOTTOM_BTN_BKG = 17,
            PNLBOTTOM_BTN_FORE = 18,
            PNLBOTTOM_BTNCLICK_BKG = 19,
            PNLBOTTOM_BTNCLICK_FORE = 20,
            PNLBOTTOM_BTNDISABLE_BKG = 21,
            PNLBOTTOM_BTNDISABLE_FORE = 22,
            LBLGENERIC_BKG = 23,
            LBLGENERIC_FORE = 24,
            PNLCONTROLS_BKG = 25,
            BORDER_BKG = 26,
            MAIN_FORM_BKG = 27,
            ITEM_BKG = 28,
            ITEM_LBL_BKG = 29,
            ITEM_LBL_FORE = 30,
            ITEM_BORDER_BKG = 31,
            ITEM_LABEL_FORE_SELECTED = 32,
            ITEM_LABEL_BKG_SELECTED = 33
        }
    }
    
}
