/*
 * Builds the wizard's selection screens and writes the user's choices into configuration files.
 * Product, module and communication-type lists are read from parent.releaseXML, and earlier
 * choices from parent.configurationWizardXML. Each list becomes productImg controls in a flow
 * panel, and the matching array is returned to the caller, whose selections are later checked by
 * the validation helpers. The set* methods read the port and product id held in
 * configurationWizardXML, which setXMLDeviceCOM and setXMLInstrument write, and pass them to the
 * Win32 WritePrivateProfileString to update INI keys. Entries are filtered by comparing a per-node
 * flag string with parent.activeProductType.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Xml;
using System.Runtime.InteropServices;
using PrineVio.Tools;
using System.Threading;
using System.Drawing;

namespace PrineVio
{
    /// <summary>
    /// Holds no XML of its own: every document, panel and save routine comes from the WizardForm
    /// passed to the constructor. Each loader also replaces currentList with the array it is
    /// building.
    /// </summary>
    public class releaseXMLmanager
    {


        /// <summary>
        /// Size passed to Theme.Instance().GetPathImage for every product, module and port image
        /// built here.
        /// </summary>
        private const int IMG_DIM = 40;

        private productImg[] currentList;
        /// <summary>
        /// Gives access to releaseXML, configurationWizardXML, iniXML, commonConfigXML, the two
        /// user-product panels and the save methods. Every public method dereferences it, so it
        /// must be set before use.
        /// </summary>
        private WizardForm parent;

        /// <summary>
        /// Win32 API that writes key=value into the named section of an INI file and creates the
        /// file if it does not exist. This is why setMisureIni, setOpacimetro and setGas check
        /// File.Exists before writing.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// The WizardForm must not be null, because no method here checks it.
        /// </summary>
        public releaseXMLmanager(WizardForm parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Compares the full culture name, so only these three exact names count as right-to-left.
        /// A neutral "ar" or another regional form such as "ar-SA" returns false.
        /// </summary>
        public bool isRTLCulture()
        {
            bool ret = false;

            if (Thread.CurrentThread.CurrentUICulture.ToString() == "fa-IR" ||
                Thread.CurrentThread.CurrentUICulture.ToString() == "ar-AE" ||
                Thread.CurrentThread.CurrentUICulture.ToString() == "he-IL")
                ret = true;

            return ret;
        }

        public void setPlatform(string IDplatform)
        {
            // Uses the display text Brandy returns for the id and the current UI culture, not the
            // id itself.
            string platformName = Brandy.Instance().GetDevLangName(IDplatform, Thread.CurrentThread.CurrentUICulture.ToString());

            // In multi-platform mode the chosen id is ignored, and the name of
            // WizardForm.MULTIPEGASO is written instead.
            if (parent.isMultiPegaso())
            {
                platformName = Brandy.Instance().GetDevLangName(WizardForm.MULTIPEGASO, Thread.CurrentThread.CurrentUICulture.ToString());
            }

            // Needs a platform element with a name attribute, otherwise this line throws
            // NullReferenceException. The document is saved right away, so each call persists on
            // its own.
            parent.commonConfigXML.SelectSingleNode("//platform").Attributes["name"].InnerText = platformName;
            parent.saveCommonConfigXML();
        }

        /// <summary>
        /// True when any node at xPath has com equal to "YES" in any case and an id equal to name,
        /// ignoring case. The scan does not stop at the first match. Every node must carry both
        /// attributes, or InnerText throws on the null attribute. Example: &lt;module
        /// id="Instrument_031" com="yes"/&gt; with name "instrument_031" returns true.
        /// </summary>
        public bool isComModule(string name, string xPath)
        {
            bool ret = false;

            XmlNodeList nodeList = parent.releaseXML.SelectNodes(xPath);
            for (int i = 0; i < nodeList.Count; i++)
            {
                string tmpcom = nodeList[i].Attributes["com"].InnerText;
                string tmpid = nodeList[i].Attributes["id"].InnerText;

                if (tmpcom.ToUpper(Thread.CurrentThread.CurrentUICulture) == "YES" && tmpid.ToLower(Thread.CurrentThread.CurrentUICulture) == name.ToLower(Thread.CurrentThread.CurrentUICulture))
                    ret = true;
            }

            return ret;
        }

        /// <summary>
        /// True when no module was counted and the instrument is instrument_011, or when exactly
        /// one was counted and the instrument's comunication element has a non-empty com. The
        /// ticked modules with a com are counted; instrument_018 is looked up as instrument_011.
        /// This assumes an instrument is selected and its comunication element exists.
        /// </summary>
        public bool comFissa(productImg[] ProdList, productImg[] ModList, string xpathParziale)
        {
            string instrument = getSelectedInstrument(ProdList);
            int count = 0;

            // Both ids share one release entry. This matches caricaProdotti, whose combined entry
            // shows instrument_018's image and name but carries the id instrument_011.
            if (instrument.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_018")
                instrument = "instrument_011";
            // Example: instrument "instrument_011" with xpathParziale "measures/modules/module"
            // gives //products/product[@id="instrument_011"]/measures/modules/module.
            string newXpath = "//products/product[@id=\"" + instrument + "\"]/" + xpathParziale;
            // Unticked modules are skipped before the XML lookup.
            for (int i = 0; i < ModList.Length; i++)
            {
                string name = ModList[i].getProductID();
                if (ModList[i].isSelected() && isComModule(name, newXpath))
                    count++;
            }

            bool testBlu = parent.releaseXML.SelectSingleNode("//products/product[@id=\"" + instrument + "\"]/comunication").Attributes["com"].InnerText != "";

            // Worked cases: no ticked com module on instrument_011 gives true. One ticked com
            // module on an instrument whose com is "COM3" gives true. Two or more ticked com
            // modules always give false.
            return ((count == 0 && instrument.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_011") || (count == 1 && testBlu));
        }

        /// <summary>
        /// The loop stops at the first null slot, so entries after a gap are never seen. With
        /// several ticked entries the last one wins, and with none the result is an empty string.
        /// </summary>
        private string getSelectedInstrument(productImg[] items)
        {
            string ret = "";

            for (int i = 0; i < items.Length && items[i] != null; i++)
            {
                if (items[i].radioButton1.Checked || items[i].checkBox1.Checked)
                    ret = items[i].getProductID();
            }

            return ret;
        }

        /// <summary>
        /// Type test that guards the casts in the panel scans below.
        /// </summary>
        public bool isProductImgCtrl(object obj)
        {
            if (obj is productImg)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks a page in one of two modes. If the panel holds any radio-style productImg, at
        /// least one radio item must be selected and enabled. Otherwise at least one selected
        /// productImg must have an id outside the listed set. For example, a panel where only
        /// instrument_015 is ticked fails.
        /// </summary>
        public bool wpValidation(FlowLayoutPanel panel)
        {
            int count = 0;
            System.Collections.IEnumerator en = panel.Controls.GetEnumerator();

            // radioInPanel walks the whole collection, then this method walks it again with a
            // fresh enumerator created above.
            if (radioInPanel(panel))
            {
                while (en.MoveNext() && en.Current != null)
                {
                    if (isProductImgCtrl(en.Current) && ((productImg)en.Current).isSelected() && ((productImg)en.Current).isRadio() && ((productImg)en.Current).Enabled)
                        count++;
                }

                return count > 0;
            }
            else
            {
                while (en.MoveNext() && en.Current != null)
                {
                    if (en.Current.ToString() == "PrineVio.productImg")
                    {
                        String tmp = ((productImg)en.Current).getProductID().ToLower(Thread.CurrentThread.CurrentUICulture);
                        // Ids are lower-cased first, so the comparison ignores case.
                        bool isBluetooth = tmp == "instrument_032" || tmp == "instrument_015" || tmp == "instrument_032" ||
                            tmp == "instrument_029" || tmp == "instrument_030" || tmp == "instrument_031" ||
                            tmp == "instrument_034" || tmp == "instrument_035" || tmp == "instrument_012";
                        if (((productImg)en.Current).isSelected() == true && !isBluetooth)
                            count++;
                    }
                }

                return count > 0;
            }
        }


        /// <summary>
        /// True when some selected, radio-style and enabled control has the id instrument_022,
        /// ignoring case. Every control is visited even after a match.
        /// </summary>
        public bool isAcq2Selected(FlowLayoutPanel panel)
        {
            bool isAcq2Present = false;
            System.Collections.IEnumerator en = panel.Controls.GetEnumerator();

            while (en.MoveNext() && en.Current != null)
            {
                if (isProductImgCtrl(en.Current) && ((productImg)en.Current).isSelected() && ((productImg)en.Current).isRadio() && ((productImg)en.Current).Enabled && ((productImg)en.Current).getProductID().ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_022")
                    isAcq2Present = true;
            }

            return isAcq2Present;
        }

        /// <summary>
        /// Only looks at whether a productImg is radio-style. Selection and the Enabled state do
        /// not matter here, unlike in wpValidation.
        /// </summary>
        public bool radioInPanel(FlowLayoutPanel panel)
        {
            int count = 0;
            System.Collections.IEnumerator en = panel.Controls.GetEnumerator();
            while (en.MoveNext() && en.Current != null)
            {
                if (en.Current is productImg)
                {
                    if (((productImg)en.Current).isRadio())
                        count++;
                }

            }

            return count > 0;
        }

        /// <summary>
        /// Returns true only when the product's skipModules text is exactly "YES", which is
        /// case-sensitive, unlike isComModule.
        /// </summary>
        public bool skipModuli(string modID)
        {
            bool ret = true;

            try
            {
                // A missing product or skipModules element makes SelectSingleNode return null. The
                // resulting exception lands in the catch below, so unknown ids default to
                // skipping.
                ret = parent.releaseXML.SelectSingleNode("//products/product[@id=\"" + modID + "\"]/skipModules").InnerText == "YES";
                return ret;
            }
            catch (Exception ex)
            {
                Log.writeLog("EXCEPTION in skipModuli() -> not found " + modID + " in release.xml: " + ex.Message);
                return true;
            }


        }

        /// <summary>
        /// Reads the port and product id saved under autodiagnosis and writes them into INI keys
        /// listed in iniXML. Example: id "Instrument_003" is lower-cased and gives type "2", and
        /// the port text goes to CommID.
        /// </summary>
        public void setAutodia()
        {
            string portName = parent.configurationWizardXML.SelectSingleNode("//autodiagnosis/comType").Attributes["com"].InnerText;
            // Lower-cased here already, so the later ToLower calls do not change the value.
            string ID = parent.configurationWizardXML.SelectSingleNode("//autodiagnosis/product").Attributes["id"].InnerText.ToLower(Thread.CurrentThread.CurrentUICulture);
            // Any id not tested below keeps "0". The ids tested are distinct, so at most one
            // branch assigns.
            string newValue = "0";

            if (ID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_006")
            {
                newValue = "0";
            }
            if (ID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_004")
            {
                newValue = "1";
            }
            if (ID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_003")
            {
                newValue = "2";
            }
            if (ID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_009")
            {
                newValue = "3";
            }
            if (ID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_002")
            {
                newValue = "4";
            }
            if (ID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_005")
            {
                newValue = "1";
            }
            string writeFile = "";
            string path = "";
            // Each iniChange entry for the autodia application must contain Section/@sectionName
            // and Key/@keyName, or the loop throws.
            XmlNodeList writes = parent.iniXML.SelectNodes("//applications/application[@name=\"autodia\"]/iniChange");
            for (int i = 0; i < writes.Count; i++)
            {
                string section = writes[i].SelectSingleNode("Section").Attributes["sectionName"].InnerText;
                string key = writes[i].SelectSingleNode("Key").Attributes["keyName"].InnerText;
                // Every write goes to oscillo.ini in the brand's common data configuration folder,
                // whatever application the entry belongs to.
                string path1 = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONF), "oscillo.ini");
                // CommID receives the port name and type receives the code. Any other key is
                // written with the value path still holds from an earlier entry, which is an empty
                // string on the first pass.
                if (key == "CommID")
                {
                    path = portName;
                    writeFile = path1;
                }
                if (key == "type")
                {
                    path = newValue;
                }

                // Exceptions from the native call are swallowed so the remaining entries are still
                // written.
                try
                {
                    long ret = WritePrivateProfileString(section, key, path, path1);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Same flow as setAutodia, but it reads the measures section and fills the Scheda
        /// Acquisizione and Config keys of the oscillo application's entries.
        /// </summary>
        public void setMisure()
        {
            string portName = parent.configurationWizardXML.SelectSingleNode("//measures/comType").Attributes["com"].InnerText;
            string newValue;
            string newValue2;
            string ID = parent.configurationWizardXML.SelectSingleNode("//measures/product").Attributes["id"].InnerText;

            // Upper-casing both sides makes this a case-insensitive match on instrument_006, which
            // gives 2 and 0.
            if (ID.ToUpper(Thread.CurrentThread.CurrentUICulture) == "instrument_006".ToUpper(Thread.CurrentThread.CurrentUICulture))
            {
                newValue = "2";
                newValue2 = "0";
            }
            else if (ID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_011")
            {
                newValue = "3";
                newValue2 = "1";
            }
            else
            {
                newValue = "3";
                newValue2 = "0";
            }

            string writeFile = "";
            string path = "";
            XmlNodeList writes = parent.iniXML.SelectNodes("//applications/application[@name=\"oscillo\"]/iniChange");
            for (int i = 0; i < writes.Count; i++)
            {
                string section = writes[i].SelectSingleNode("Section").Attributes["sectionName"].InnerText;
                string key = writes[i].SelectSingleNode("Key").Attributes["keyName"].InnerText;
                string path1 = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONF), "oscillo.ini");
                // As in setAutodia, keys other than the three named here receive the value left in
                // path by an earlier entry.
                if (key == "CommID")
                {
                    path = portName;
                    writeFile = path1;
                }
                if (key == "Scheda Acquisizione")
                {
                    path = newValue;
                }
                if (key == "Config")
                {
                    path = newValue2;
                }

                try
                {
                    long ret = WritePrivateProfileString(section, key, path, path1);
                }
                catch
                { }
            }
        }


        /// <summary>
        /// Copies the revcounter port into the RC3/CommID key of gas.ini and diesel.ini, and writes
        /// only to files that already exist.
        /// </summary>
        public void setOpacimetro()
        {
            string portName = parent.configurationWizardXML.SelectSingleNode("//revcounter/comType").Attributes["com"].InnerText;
            string section;
            string key = "CommID";
            string value;
            string pathIni_gas;
            string pathIni_diesel;
            string path = "";
            section = "RC3";

            // Goes four directory levels above the startup path. Example: C:\A\B\C\D\E gives C:\A,
            // so the target is C:\A\texanero\gas\gas.ini. Fewer levels make Parent null and throw
            // here, outside the try.
            string misurepath = new DirectoryInfo(Application.StartupPath).Parent.Parent.Parent.Parent.FullName;
            pathIni_gas = misurepath + "\\texanero\\gas\\gas.ini";
            pathIni_diesel = misurepath + "\\texanero\\fumi\\diesel.ini";
            value = portName;
            try
            {
                long ret;
                if (File.Exists(pathIni_gas))
                {
                    ret = WritePrivateProfileString(section, key, value, pathIni_gas);
                }
                if (File.Exists(pathIni_diesel))
                {
                    ret = WritePrivateProfileString(section, key, value, pathIni_diesel);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///  Modify file texanero\\gas\\gas.ini
        /// </summary>
        public void setGas()
        {
            try
            {
                // Same steps as setOpacimetro, but the outer try also covers the XML read and the
                // path building, so any failure there is silent.
                string portName = parent.configurationWizardXML.SelectSingleNode("//revcounter/comType").Attributes["com"].InnerText;
                string section;
                string key = "CommID";
                string value;
                string pathIni_gas;
                string pathIni_diesel;
                string path = "";
                section = "RC3";

                // Same four-level climb from the startup path as setOpacimetro.
                string misurepath = new DirectoryInfo(Application.StartupPath).Parent.Parent.Parent.Parent.FullName;
                pathIni_gas = misurepath + "\\texanero\\gas\\gas.ini";
                pathIni_diesel = misurepath + "\\texanero\\fumi\\diesel.ini";
                value = portName;
                try
                {
                    long ret;
                    if (File.Exists(pathIni_gas))
                    {
                        ret = WritePrivateProfileString(section, key, value, pathIni_gas);
                    }
                    if (File.Exists(pathIni_diesel))
                    {
                        ret = WritePrivateProfileString(section, key, value, pathIni_diesel);
                    }
                }
                catch
                {
                }
            }
            catch { }
        }


        /// <summary>
        /// Sets the devcom key of modules in misure.ini. It returns early for a null instrument, a
        /// null product id or a missing file, so the file is never created. The comType argument
        /// itself must not be null.
        /// </summary>
        public void setMisureIni(productImg comType, string strumento)
        {
            if (strumento == null)
                return;

            if (comType.getProductID() == null)
                return;

            string path = Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_COMMONDATADIR_CONF), "misure.ini");

            if (!File.Exists(path))
                return;

            string section = "modules";
            string key = "devcom";
            string value;

            // Exact, case-sensitive match. Only instrument_045 combined with port control
            // instrument_032 selects CyUSB.dll, and every other pair selects RS232U.dll.
            if ((strumento == "instrument_045") && (comType.getProductID() == "instrument_032"))
            {
                value = "CyUSB.dll";
                WritePrivateProfileString(section, key, value, path);
            }
            else
            {
                value = "RS232U.dll";
                WritePrivateProfileString(section, key, value, path);
            }
        }

        /// <summary>
        /// The node at xpathCOM and its com attribute must already exist. The whole configuration
        /// document is saved on every call.
        /// </summary>
        public void setXMLDeviceCOM(string xpathCOM, string ncom)
        {

            parent.configurationWizardXML.SelectSingleNode(xpathCOM).Attributes["com"].InnerText = ncom;

            parent.saveCfgWizardXML();
        }

        public void setXMLInstrument(string xpathInstrument, string ninstrument)
        {

            // ToLower() uses the current culture. The stored id is always lower-case, which the
            // set* methods rely on when comparing.
            parent.configurationWizardXML.SelectSingleNode(xpathInstrument).Attributes["id"].InnerText = ninstrument.ToLower();

            parent.saveCfgWizardXML();
        }

        public void setXMLInstrumentName(string xpathInstrument, string ninstrument)
        {

            // Writes the same lower-cased id attribute and saves, in the same way as
            // setXMLInstrument.
            parent.configurationWizardXML.SelectSingleNode(xpathInstrument).Attributes["id"].InnerText = ninstrument.ToLower();

            parent.saveCfgWizardXML();
        }

        public void deleteAllProductCtrl(FlowLayoutPanel panel)
        {
            // ControlCollection.Clear detaches the controls without disposing them.
            panel.Controls.Clear();
            panel.Invalidate();
        }

        /// <summary>
        /// Builds the instrument page. The array size is the number of release instruments, plus
        /// one when any module node exists. Only instruments named in userproducts get a control,
        /// so trailing slots may stay null. Entries whose ids appear in the xpathSerializzazione
        /// nodes are ticked.
        /// </summary>
        public productImg[] caricaProdotti(Gui.Wizard.WizardPageLayouted panel, string xpathStrumenti, string xpathModuli, productImg[] list, string xpathSerializzazione)
        {
            // Saved selection: each node's id attribute is compared, ignoring case, with the
            // product ids built below.
            XmlNodeList nl = parent.configurationWizardXML.SelectNodes(xpathSerializzazione);
            int len = nl.Count;

            panel._flowPanel.Controls.Clear();
            productImg tmp;
            int cstrum = parent.releaseXML.SelectNodes(xpathStrumenti).Count;
            int cmod = parent.releaseXML.SelectNodes(xpathModuli).Count;
            int j = 0;

            // When modules exist, slot 0 and tab index 0 go to a combined radio-style entry. It
            // shows instrument_018's image and name but carries the id instrument_011.
            if (cmod > 0)
            {
                list = new productImg[cstrum + 1];
                string strname = "instrument_018";
                string strid = "instrument_011";
                string strtmp = Brandy.Instance().GetDevLangName(strname, Thread.CurrentThread.CurrentUICulture.ToString());
                productImg pimg = new productImg(strid, Image.FromFile(Theme.Instance().GetPathImage(strname, IMG_DIM)), strtmp, true, parent, false, false, true);
                list[j++] = pimg;
                panel._flowPanel.Controls.Add(pimg);
                pimg.Parent = panel._flowPanel;
                pimg.TabIndex = 0;
                pimg.TabStop = true;
                // Ticks the combined entry if any saved id equals instrument_011, ignoring case.
                for (int i = 0; i < len; i++)
                {
                    string s1 = "";
                    string s2 = "";
                    s2 = pimg.getProductID().ToUpper(Thread.CurrentThread.CurrentUICulture);
                    s1 = nl[i].Attributes["id"].InnerText.ToUpper(Thread.CurrentThread.CurrentUICulture);
                    if (s2 == s1)
                    {
                        pimg.Checked(true);
                    }
                }
            }
            else
            {
                list = new productImg[cstrum];
            }

            currentList = list;

            XmlNodeList instrumentList = parent.releaseXML.SelectNodes(xpathStrumenti);
            Log.writeLog("comp instrument count: " + instrumentList.Count);
            for (int i = 0; i < instrumentList.Count; i++)
            {
                string strname = instrumentList[i].Attributes["id"].InnerText;

                //PER OGNI ELEMENTO ESISTENTE IN USERPRODUCTS.XML INSERISCILO NELLA HASHTABLE
                XmlNodeList tempNodeList = parent.configurationWizardXML.SelectNodes("//userproducts/product");

                Hashtable h1 = new System.Collections.Hashtable(tempNodeList.Count);
                foreach (XmlNode tempNode in tempNodeList)
                {
                    // Hashtable.Add throws ArgumentException if two userproducts entries have the
                    // same text, and this method does not catch it.
                    h1.Add(tempNode.InnerText, "");
                }

                if (h1.Contains(strname))
                {
                    Log.writeLog("Hash table contain: " + strname);
                    String instrument = Brandy.Instance().GetDevLangName(strname, Thread.CurrentThread.CurrentUICulture.ToString());
                    // A display name of "-" hides the instrument completely: no control is created
                    // and no slot is used.
                    if (instrument.Trim() != "-")
                    {
                        Image img = null;
                        // If the image cannot be loaded, the error is logged, img stays null and
                        // the name from above is kept.
                        try
                        {
                            if (strname == "instrument_059")
                            {
                                // instrument_059 gets its normal image and name only when the
                                // activation is not BASIC, no confignano flag is set and
                                // parent.currentLogo is not 17. Otherwise it shows the built-in
                                // image and the IDS_OTHER text.
                                if (parent.activeProductType != ACTIVETYPE.BRAND_ACTIVETYPE_BASIC &&
                                    !isNanoDiagAlreadyConfigured() && parent.currentLogo != 17)
                                {
                                    Log.writeLog("Found instrument_059: set default image and name");
                                    img = Image.FromFile(Theme.Instance().GetPathImage(strname, IMG_DIM));
                                    instrument = Brandy.Instance().GetDevLangName(strname, Thread.CurrentThread.CurrentUICulture.ToString());
                                }
                                else
                                {
                                    Log.writeLog("Found instrument_059: set text \"other\"");
                                    img = Properties.Resources.instrument_059_40;
                                    instrument = parent._resourcemgr.GetString("IDS_OTHER");
                                }
                            }
                            else
                            {
                                img = Image.FromFile(Theme.Instance().GetPathImage(strname, IMG_DIM));
                                instrument = Brandy.Instance().GetDevLangName(strname, Thread.CurrentThread.CurrentUICulture.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.writeLog("caricaProdotti() exception: " + ex.Message);
                        }

                        // Every release instrument needs a radio attribute. "YES" makes the
                        // control radio-style, and any other value makes it a tick box.
                        String radio = instrumentList[i].Attributes["radio"].InnerText;
                        if (radio == "YES")
                            tmp = new productImg(strname, img, instrument, true, parent, false, false, true);
                        else
                            tmp = new productImg(strname, img, instrument, false, parent, false, false, true);


                        for (int j2 = 0; j2 < len; j2++)
                        {
                            string s1 = "";
                            string s2 = "";
                            s2 = tmp.getProductID().ToUpper(Thread.CurrentThread.CurrentUICulture);
                            s1 = nl[j2].Attributes["id"].InnerText.ToUpper(Thread.CurrentThread.CurrentUICulture);
                            if (s2 == s1)
                            {
                                tmp.Checked(true);
                            }
                        }
                        // j counts only the controls actually built, so the filled part of the
                        // array has no gaps. It cannot pass the array size, because each release
                        // instrument adds at most one control.
                        list[j++] = tmp;
                        panel._flowPanel.Controls.Add(tmp);
                        // Products the parent does not report as user products stay visible but
                        // disabled.
                        if (!parent.isUserProduct(tmp.getProductID())) tmp.Enabled = false;
                        if (tmp.Enabled) tmp.Parent = panel._flowPanel;
                        // The index comes from the release position i, shifted by one when the
                        // combined entry holds tab index 0. Skipped instruments therefore leave
                        // gaps in the tab order.
                        if (cmod > 0)
                        {
                            tmp.TabIndex = i + 1;
                            tmp.TabStop = true;
                        }
                        else
                        {
                            tmp.TabIndex = i;
                            tmp.TabStop = true;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds one control per module node at xpathModuli, so the array is filled without gaps.
        /// Each node needs id, radio and default attributes. Saved choices are then re-ticked by
        /// running the same xpath against the configuration XML.
        /// </summary>
        public productImg[] caricaModuli_kit(Gui.Wizard.WizardPageLayouted panel, String selectedInstrument, string xpathModuli, productImg[] list)
        {
            panel._flowPanel.Controls.Clear();
            string strumento = selectedInstrument;
            int j = 0;
            XmlNodeList modulelist = parent.releaseXML.SelectNodes(xpathModuli);

            productImg[] savelist = new productImg[modulelist.Count];
            list = new productImg[modulelist.Count];
            currentList = list;
            for (int i = 0; i < modulelist.Count; i++)
            {
                String strname = modulelist[i].Attributes["id"].InnerText;
                String instrument = Brandy.Instance().GetDevLangName(strname, Thread.CurrentThread.CurrentUICulture.ToString());
                Image img = null;
                try
                {
                    // instrument_006 uses the FLAG_IMAGE.AX variant of each module image. A failed
                    // load leaves the control without an image.
                    if (selectedInstrument == "instrument_006") img = Image.FromFile(Theme.Instance().GetPathImage(strname, IMG_DIM, FLAG_IMAGE.AX));
                    else img = Image.FromFile(Theme.Instance().GetPathImage(strname, IMG_DIM));
                }
                catch (Exception e)
                { Log.writeLog("loadUserProducts GetPathImage_Exception: " + e.Message); }

                productImg tmp;
                if (modulelist[i].Attributes["radio"].InnerText == "YES")
                {
                    tmp = new productImg(strname, img, instrument, true, parent, false, false, true);
                }
                else
                {
                    tmp = new productImg(strname, img, instrument, false, parent, false, true, true);
                }

                list[j++] = tmp;
                panel._flowPanel.Controls.Add(tmp);
                tmp.Parent = panel._flowPanel;
                // A module marked default="YES" is ticked and locked through checkAndDisable
                // before saved choices are applied.
                if (modulelist[i].Attributes["default"].InnerText == "YES")
                    tmp.checkAndDisable();
            }
            return getLastConfig_UserProducts(list, xpathModuli);
        }

        /// <summary>
        /// Builds the port page in two passes. The first pass sizes the array from the selected
        /// modules that are com modules in any of five instrument sections. The second pass fills
        /// it from the release com types that parent.isSelectedComType accepts. The two passes must
        /// agree, because extra entries in the second pass overflow list[j].
        /// </summary>
        public productImg[] caricaTipiComuniazione(Gui.Wizard.WizardPageLayouted panel, String selectedInstrument, string xpathModuli, productImg[] modulelist, productImg[] list)
        {
            panel._flowPanel.Controls.Clear();
            string strumento = selectedInstrument;
            int j = 0;
            XmlNodeList comTypelist = parent.releaseXML.SelectNodes(xpathModuli);

            int len = 0;
            currentList = list;

            if (modulelist != null)
            {
                productImg[] selectedModule = parent.getSelectedItems(modulelist);

                for (int i = 0; i < selectedModule.Length; i++)
                {
                    string prodID = selectedModule[i].getProductID();

                    bool isAutodia = isComModule(prodID, "//products/product[@id=\"" + strumento + "\"]/autodiagnosis/modules/module");
                    bool isMisure = isComModule(prodID, "//products/product[@id=\"" + strumento + "\"]/measures/modules/module");
                    bool isRev = isComModule(prodID, "//products/product[@id=\"" + strumento + "\"]/revcounter/modules/module");
                    bool isOsc = isComModule(prodID, "//products/product[@id=\"" + strumento + "\"]/oscillo/modules/module");
                    bool isTpms = isComModule(prodID, "//products/product[@id=\"" + strumento + "\"]/tpms/modules/module");
                    if (isAutodia || isMisure || isRev || isOsc || isTpms)
                    {
                        // instrument_031 counts twice because the second pass creates two controls
                        // for it. Example: one ticked com module under measures plus
                        // instrument_031 under oscillo gives a length of 3.
                        len++;

                        if ((prodID.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_031"))
                            len++;
                    }
                }
            }

            list = new productImg[len];
            currentList = list;

            for (int i = 0; i < comTypelist.Count; i++)
            {
                string prodID = comTypelist[i].Attributes["id"].InnerText;
                if (parent.isSelectedComType(prodID, modulelist))
                {
                    String idName = comTypelist[i].Attributes["id"].InnerText;
                    String instrument = Brandy.Instance().GetDevLangName(idName, Thread.CurrentThread.CurrentUICulture.ToString());
                    Image img = null;
                    try
                    {
                        img = Image.FromFile(Theme.Instance().GetPathImage(idName, IMG_DIM));
                    }
                    catch (Exception e)
                    { Log.writeLog("loadUserProducts GetPathImage_Exception: " + e.Message); }

                    // instrument_031 becomes two radio controls with its image. One has the id
                    // instrument_034 and instrument_015's name. The other keeps the id 031 and
                    // shows instrument_032's name.
                    if (idName.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_031")
                    {
                        string bootInstrument = Brandy.Instance().GetDevLangName("instrument_015", Thread.CurrentThread.CurrentUICulture.ToString());
                        productImg tmpBT1 = new productImg("instrument_034", img, bootInstrument, true, parent, false, false, true);
                        list[j] = tmpBT1;
                        j++;
                        panel._flowPanel.Controls.Add(tmpBT1);
                        tmpBT1.Parent = panel._flowPanel;

                        string otherInstrument = Brandy.Instance().GetDevLangName("instrument_032", Thread.CurrentThread.CurrentUICulture.ToString());
                        productImg tmpBT2 = new productImg(idName, img, otherInstrument, true, parent, false, false, true);
                        list[j] = tmpBT2;
                        j++;
                        panel._flowPanel.Controls.Add(tmpBT2);
                        tmpBT2.Parent = panel._flowPanel;

                    }
                    else
                    {
                        String bootName1 = Brandy.Instance().GetDevLangName(idName, Thread.CurrentThread.CurrentUICulture.ToString());
                        // Id remapping: 029 and 035 become instrument_033 with its own name. 034
                        // and 015, ignoring case, become instrument_034 with instrument_015's
                        // name. All other ids are kept unchanged.
                        if (idName == "instrument_029" || idName == "instrument_035")
                        {
                            idName = "instrument_033";
                            bootName1 = Brandy.Instance().GetDevLangName("instrument_033", Thread.CurrentThread.CurrentUICulture.ToString());
                        }
                        else if (idName.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_034" || idName.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_015")
                        {
                            idName = "instrument_034";
                            bootName1 = Brandy.Instance().GetDevLangName("instrument_015", Thread.CurrentThread.CurrentUICulture.ToString());
                        }
                        productImg tmp = new productImg(idName, img, bootName1, true, parent, false, false, true);
                        list[j] = tmp;
                        j++;
                        panel._flowPanel.Controls.Add(tmp);
                        tmp.Parent = panel._flowPanel;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Gas variant of the port page. It counts every ticked module with com="YES" under the
        /// instrument's modules/module, and then adds one radio control per selected com type
        /// without remapping any ids.
        /// </summary>
        public productImg[] caricaTipiComuniazioneGas(Gui.Wizard.WizardPageLayouted panel, String selectedInstrument, string xpathModuli, productImg[] modulelist, productImg[] list)
        {
            panel._flowPanel.Controls.Clear();
            string strumento = selectedInstrument;
            int j = 0;
            XmlNodeList comTypelist = parent.releaseXML.SelectNodes(xpathModuli);


            int countInstrument = 0;
            int len = 0;
            currentList = list;
            String xpathCom;
            bool isSelezionato;
            bool isCom;
            if (modulelist != null)
            {
                for (int i = 0; i < modulelist.Length; i++)
                {
                    xpathCom = "//products/product[@id=\"" + strumento + "\"]/modules/module";
                    isSelezionato = modulelist[i].isSelected();
                    isCom = isComModule(modulelist[i].getProductID(), xpathCom);
                    if ((isSelezionato && isCom))
                        len++;
                }
            }

            // Array size and control count follow the same rule as in caricaTipiComuniazione: more
            // selected com types than counted modules overflows list[j].
            list = new productImg[len];
            currentList = list;
            countInstrument = 0;
            for (int i = 0; i < comTypelist.Count; i++)
            {
                string prodID = comTypelist[i].Attributes["id"].InnerText;
                if (parent.isSelectedComType(prodID, modulelist))
                {
                    String idName = comTypelist[i].Attributes["id"].InnerText;
                    String instrument = Brandy.Instance().GetDevLangName(idName, Thread.CurrentThread.CurrentUICulture.ToString());
                    Image img = null;
                    try
                    {
                        img = Image.FromFile(Theme.Instance().GetPathImage(idName, IMG_DIM));
                    }
                    catch (Exception e)
                    { Log.writeLog("loadUserProducts GetPathImage_Exception: " + e.Message); }

                    String bootName1 = Brandy.Instance().GetDevLangName(idName, Thread.CurrentThread.CurrentUICulture.ToString());
                    productImg tmp = new productImg(idName, img, bootName1, true, parent, false, false, true);
                    list[j] = tmp;
                    j++;
                    panel._flowPanel.Controls.Add(tmp);
                    tmp.Parent = panel._flowPanel;
                    countInstrument++;
                }

            }
            return list;
        }


        /// <summary>
        /// bool.Parse accepts "true" or "false" in any case. A missing logoselection node or
        /// attribute, or any other text, ends in the catch and returns true.
        /// </summary>
        public bool loadUIconfiguration()
        {

            try
            {
                string xpathlogo = "//UIconfiguration//logoselection";
                XmlNode xml_is = parent.releaseXML.SelectSingleNode(xpathlogo);
                bool isenabled = bool.Parse(xml_is.Attributes["enabled"].Value.ToString());

                return isenabled;
            }
            catch
            {
                return true;
            }

        }
        /// <summary>
        /// Fills the visible and hidden user-product panels for the platform. Each prod entry
        /// allowed by the activation, or by WizardForm.blu, goes to one panel according to its
        /// visible attribute. Any exception is logged and the method returns null.
        /// </summary>
        public productImg[] loadUserProducts(string platform)
        {
            Log.writeLog("** Load User Products **");

            try
            {
                // The panel direction follows isRTLCulture, which checks three specific culture
                // names.
                if (isRTLCulture())
                {
                    parent.flp_productsVisible.RightToLeft = RightToLeft.Yes;
                    parent.flp_productsUnvisible.RightToLeft = RightToLeft.Yes;
                }
                else
                {
                    parent.flp_productsVisible.RightToLeft = RightToLeft.No;
                    parent.flp_productsUnvisible.RightToLeft = RightToLeft.No;

                }
                productImg tmp;

                deleteAllProductCtrl(parent.flp_productsVisible);
                deleteAllProductCtrl(parent.flp_productsUnvisible);

                String strxpath = "//products//product[@id=\"" + platform + "\"]//userProducts//prod";
                XmlNodeList userlist = parent.releaseXML.SelectNodes(strxpath);

                // Each slot matches an entry's position in the release XML. Entries that are
                // filtered out or named "-" leave nulls at their positions, while j only counts
                // the tab order.
                productImg[] list = new productImg[userlist.Count];
                currentList = list;
                int j = 0;
                Log.writeLog("Strumenti trovati in release.xml: " + userlist.Count);

                for (int i = 0; i < userlist.Count; i++)
                {
                    if (isSupportedFromCurrentActivation(userlist[i]) || WizardForm.blu)
                    {
                        String strname = userlist[i].Attributes["id"].InnerText;
                        Image img = null;
                        String instrument = "";
                        try
                        {
                            if (strname == "instrument_059")
                            {
                                if (parent.activeProductType != ACTIVETYPE.BRAND_ACTIVETYPE_BASIC &&
                                    !isNanoDiagAlreadyConfigured() && parent.currentLogo != 17)
                                {
                                    Log.writeLog("Found instrument_059: set default image and name");
                                    img = Image.FromFile(Theme.Instance().GetPathImage(strname, IMG_DIM));
                                    instrument = Brandy.Instance().GetDevLangName(strname, Thread.CurrentThread.CurrentUICulture.ToString());
                                }
                                else
                                {
                                    Log.writeLog("Found instrument_059: set text \"other\"");
                                    img = Properties.Resources.instrument_059_40;
                                    // Unlike caricaProdotti, the fallback label here is a literal
                                    // chosen by culture: "Altro" for it-IT and "Other" otherwise.
                                    if (Thread.CurrentThread.CurrentUICulture.ToString() == "it-IT")
                                        instrument = "Altro";
                                    else
                                        instrument = "Other";
                                }
                            }
                            else
                            {
                                img = Image.FromFile(Theme.Instance().GetPathImage(strname, IMG_DIM));
                                instrument = Brandy.Instance().GetDevLangName(strname, Thread.CurrentThread.CurrentUICulture.ToString());
                                // A null display name becomes an empty string so that the Trim
                                // below cannot throw.
                                if (instrument == null)
                                    instrument = "";
                            }
                            Log.writeLog("Inserito strumento: " + strname + " - " + instrument);
                        }
                        catch (Exception e)
                        {
                            Log.writeLog("loadUserProducts() exception: " + e.Message);
                        }

                        // If loading the image threw, instrument is still "" here, so the control
                        // is built with an empty label and a null image.
                        if (instrument.Trim() != "-")
                        {
                            // Boolean.Parse accepts only true or false in any case. Any other
                            // value throws and, through the outer catch, makes the method return
                            // null.
                            bool home = Boolean.Parse(userlist[i].Attributes["visible"].Value);
                            if (home == true)
                            {
                                tmp = new productImg(strname, img, instrument, false, parent, false, false, true);
                                parent.flp_productsVisible.Controls.Add(tmp);
                                list[i] = tmp;
                                tmp.TabIndex = j;
                                tmp.TabStop = true;
                                tmp.Parent = parent.flp_productsVisible;
                                j++;
                            }
                            else
                            {
                                tmp = new productImg(strname, img, instrument, false, parent, false, false, false);
                                parent.flp_productsUnvisible.Controls.Add(tmp);
                                list[i] = tmp;
                                tmp.TabIndex = j;
                                tmp.TabStop = true;
                                tmp.Parent = parent.flp_productsUnvisible;
                                j++;
                            }
                        }
                    }
                }
                string name = Brandy.Instance().GetDevLangName(platform, Thread.CurrentThread.CurrentUICulture.ToString());
                Image imgP = null;
                try
                {
                    imgP = Image.FromFile(Theme.Instance().GetPathImage(platform, IMG_DIM));
                }
                catch (Exception e)
                {
                    Log.writeLog("loadUserProducts GetPathImage_Exception: " + e.Message);
                }
                // The platform's own control is added ticked and disabled. It is never stored in
                // the returned array.
                tmp = new productImg(platform, imgP, name, false, parent, false, false, true);

                parent.flp_productsVisible.Controls.Add(tmp);
                tmp.Checked(true);
                tmp.Enabled = false;
                // These five platform ids keep their control in the panel but hidden.
                if ((platform.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_001") || (platform.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_009") || (platform.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_010") || (platform.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_057") || (platform.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_062"))
                {
                    tmp.Visible = false;
                }

                tmp.Parent = parent.flp_productsVisible;
                tmp.TabStop = true;
                // Re-ticks every control whose id matches the text of a saved userproducts entry
                // with a non-empty id. The configuration is then saved.
                list = getLastConfig_UserProducts(list, "//userproducts/product[@id!=\"\"]");
                parent.saveCfgWizardXML();

                // The toggle buttons are added only when the release lists hidden entries and at
                // least one of them produced a control. Both buttons share the same handler.
                if (countInvisibleInstrument(platform) > 0 && parent.flp_productsUnvisible.Controls.Count > 0)
                {
                    ShowOtherButton gotoAlternativeViewButton = new ShowOtherButton(parent, false);
                    parent.flp_productsVisible.Controls.Add(gotoAlternativeViewButton);
                    gotoAlternativeViewButton.ShowOtherEvent += new EventHandler(showAllInstrument);

                    ShowOtherButton backAlternativeViewButton = new ShowOtherButton(parent, true);
                    parent.flp_productsUnvisible.Controls.Add(backAlternativeViewButton);
                    backAlternativeViewButton.ShowOtherEvent += new EventHandler(showAllInstrument);
                }

                //mostra solo gli elementi visibili
                parent.flp_productsUnvisible.Visible = false;
                parent.flp_productsVisible.Visible = true;
                parent.flp_productsVisible.Refresh();
                parent.flp_productsVisible.Invalidate();
                parent.flp_productsUnvisible.Refresh();
                parent.flp_productsUnvisible.Invalidate();
                return list;
            }
            catch (Exception ex)
            {
                Log.writeLog("loadUserProducts Exception: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// True when a confignano element exists and its text is anything but exactly "false".
        /// "False" or an empty text therefore count as configured. Errors count as not configured.
        /// </summary>
        private bool isNanoDiagAlreadyConfigured()
        {
            try
            {
                XmlNode node = parent.configurationWizardXML.SelectSingleNode("//root/autodiagnosis/confignano");
                if (node == null)
                    return false;
                if (node.InnerText == "false")
                    return false;
                return true;
            }
            catch (Exception e)
            {
                Log.writeLog("isNanoDiagAlreadyConfigured() Exception: " + e.Message);            
                return false;
            }
        }

        /// <summary>
        /// Sets the first confignano child to "true", or appends a new one. Afterwards
        /// instrument_059 is shown as the "other" entry on the next load.
        /// </summary>
        public void writeConfigNanoDiag()
        {
            try
            {
                // If autodiagnosis is missing, node is null and the foreach throws. The catch then
                // logs the error and nothing is saved.
                XmlNode node = parent.configurationWizardXML.SelectSingleNode("//root/autodiagnosis");
                bool isTrue = false;
                foreach (XmlNode temp in node.ChildNodes)
                {
                    if (temp.Name == "confignano")
                    {
                        isTrue = true;
                        temp.InnerText = "true";
                        break;
                    }
                }
                if (!isTrue)
                {
                    XmlNode newNode = parent.configurationWizardXML.CreateNode(XmlNodeType.Element, "confignano", null);
                    newNode.InnerText = "true";
                    node.AppendChild(newNode);
                }
                parent.saveCfgWizardXML();
            }
            catch (Exception e)
            {
                Log.writeLog("writeConfigNanoDiag() Exception: " + e.Message);
            }
        }

        /// <summary>
        /// The XPath match is exact, so only visible='false' counts. Boolean.Parse in
        /// loadUserProducts would also read "False" as hidden.
        /// </summary>
        private int countInvisibleInstrument(string platform)
        {
            XmlNodeList userlist = parent.releaseXML.SelectNodes("//products//product[@id=\"" + platform + "\"]//userProducts//prod[@visible='false']");
            return userlist.Count;
        }

        /// <summary>
        /// False while the visible panel is on screen, and flipped by every click on either toggle
        /// button.
        /// </summary>
        bool listaStrumentiAlternativi = false;
        /// <summary>
        /// Shows one panel and hides the other, then flips the flag so the next click reverses the
        /// view.
        /// </summary>
        public void showAllInstrument(object sender, EventArgs e)
        {
            if (listaStrumentiAlternativi)
            {
                parent.flp_productsVisible.Visible = true;
                parent.flp_productsUnvisible.Visible = false;
            }
            else
            {
                parent.flp_productsVisible.Visible = false;
                parent.flp_productsUnvisible.Visible = true;
            }
            listaStrumentiAlternativi = !listaStrumentiAlternativi;
            parent.flp_productsVisible.Refresh();
            parent.flp_productsVisible.Invalidate();
            parent.flp_productsUnvisible.Refresh();
            parent.flp_productsUnvisible.Invalidate();
        }

        public bool isSupportedFeature(string platform, string tag)
        {
            string strxpath = "//products/product[@id=\"" + platform + "\"]/" + tag;
            XmlNode node = parent.releaseXML.SelectSingleNode(strxpath);
            return isSupportedFromCurrentActivation(node);
        }

        /// <summary>
        /// Each character of the type attribute is one flag, and '1' enables that position. Slots
        /// beyond the string's length stay false. Example: "10000000100" under BASIC reads
        /// active[8], which is true. A string longer than eleven characters throws
        /// IndexOutOfRangeException in the first loop, before the try.
        /// </summary>
        public bool isSupportedFromCurrentActivation(XmlNode n)
        {
            int nelementi = 11;
            string sActive = n.Attributes["type"].Value.ToString();
            int size = sActive.Length;
            bool[] active = new bool[nelementi];

            for (int i = 0; i < size; i++)
            {
                active[i] = false;
            }
            try
            {
                for (int i = 0; i < size; i++)
                {
                    active[i] = sActive[i].ToString() == "1";
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in isSupportedFromCurrentActivation(): " + e.Message);
                return false;
            }

            // Each activation type maps to one fixed position. An activation type not listed here
            // returns false.
            switch (parent.activeProductType)
            {
                case ACTIVETYPE.BRAND_ACTIVETYPE_PLUS:
                    if (active[0])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_LIGHT:
                    if (active[1])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_MATRIX:
                    if (active[2])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_SERVICE_TIRE:
                    if (active[3])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_MATRIXPLUS:
                    if (active[4])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_PLUSINFO:
                    if (active[5])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_PLUSINFOMATRIX:
                    if (active[6])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_PREMIUM:
                    if (active[7])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_BASIC:
                    if (active[8])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_SERVICE_FAST_FIT:
                    if (active[9])
                        return true;
                    else
                        return false;
                case ACTIVETYPE.BRAND_ACTIVETYPE_SERVICE_FAST_PTI:
                    if (active[10])
                        return true;
                    else
                        return false;
            }
            return false;
        }

        /// <summary>
        /// Ticks the control whose displayed text equals the saved comName, ignoring case. Because
        /// it matches on localized text, a change of UI culture after saving prevents any match.
        /// Every smokeAnalysis product must carry id, name, comName and com.
        /// </summary>
        public productImg[] getLastGasComTypeConfig(productImg[] ret, String xpath)
        {
            XmlNodeList savenodes = parent.configurationWizardXML.SelectNodes("//smokeAnalysis/products/product");

            foreach (XmlNode item in savenodes)
            {
                Console.WriteLine(item.Attributes["id"].InnerText);
                Console.WriteLine(item.Attributes["name"].InnerText);
                Console.WriteLine(item.Attributes["comName"].InnerText);
                Console.WriteLine(item.Attributes["com"].InnerText);
            }

            bool isTypeBT1 = false;
            string bt = parent.configurationWizardXML.SelectSingleNode(xpath).Attributes["comName"].InnerText.ToLower(Thread.CurrentThread.CurrentUICulture);

            String typeBT1 = Brandy.Instance().GetDevLangName("instrument_033".ToLower(Thread.CurrentThread.CurrentUICulture), 
                Thread.CurrentThread.CurrentUICulture.ToString()).ToLower(Thread.CurrentThread.CurrentUICulture);

            // A saved instrument_033 name is replaced by instrument_012's name, so the control
            // labelled instrument_012 is the one that gets ticked.
            if (bt == typeBT1)
                bt = Brandy.Instance().GetDevLangName("instrument_012".ToLower(Thread.CurrentThread.CurrentUICulture), Thread.CurrentThread.CurrentUICulture.ToString()).ToLower(Thread.CurrentThread.CurrentUICulture);


            // Every entry of ret must be non-null, because ctrltext is read without a check.
            for (int i = 0; i < ret.Length; i++)
            {
                string CDname = ret[i].ctrltext.ToLower(Thread.CurrentThread.CurrentUICulture);
                if ((bt == CDname) || isTypeBT1)
                    ret[i].Checked(true);
            }

            return ret;
        }

        /// <summary>
        /// Collects the productImg controls from the visible panel and then the hidden one, in
        /// control order. The toggle buttons are skipped, and the platform's own control is
        /// included. Unlike loadUserProducts, the result contains no null slots.
        /// </summary>
        public productImg[] getUserProduct(FlowLayoutPanel pageVisible, FlowLayoutPanel pageUnvisible)
        {
            Log.writeLog("getUserProduct()");

            System.Collections.ArrayList userProducts = new ArrayList();

            for (int i = 0; i < pageVisible.Controls.Count; i++)
            {
                if (pageVisible.Controls[i] is productImg)
                    userProducts.Add(pageVisible.Controls[i]);
            }

            for (int i = 0; i < pageUnvisible.Controls.Count; i++)
            {
                if (pageUnvisible.Controls[i] is productImg)
                    userProducts.Add(pageUnvisible.Controls[i]);
            }

            productImg[] ret = new productImg[userProducts.Count];

            for (int i = 0; i < userProducts.Count; i++)
            {
                ret[i] = (productImg)userProducts[i];
            }

            return ret;
        }


        /// <summary>
        /// Ticks each non-null item whose id equals the text of any node at xpath, ignoring case.
        /// Items are never unticked. With no matching nodes the array is returned unchanged, and
        /// the same array is changed in place and returned. Example: a node with text
        /// "INSTRUMENT_012" ticks the control with id instrument_012.
        /// </summary>
        public productImg[] getLastConfig_UserProducts(productImg[] ret, String xpath)
        {
            Log.writeLog("getLastConfig_UserProducts()");
            XmlNodeList savenodes = parent.configurationWizardXML.SelectNodes(xpath);

            if (savenodes.Count > 0)
            {
                foreach (productImg item in ret)
                {
                    if (item != null)
                    {
                        string ButtonName = item.getProductID();
                        foreach (XmlNode node in savenodes)
                        {
                            string CName = node.InnerText.ToUpper(Thread.CurrentThread.CurrentUICulture);
                            if (ButtonName.ToUpper(Thread.CurrentThread.CurrentUICulture) == CName.ToUpper(Thread.CurrentThread.CurrentUICulture))
                            {
                                item.Checked(true);
                            }
                        }
                    }
                }

            }
            return ret;
        }
    }
}
