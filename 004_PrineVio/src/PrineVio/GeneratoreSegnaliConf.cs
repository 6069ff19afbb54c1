/*
 * Drives the signal-generator steps of the setup wizard. It fills the parent WizardForm's
 * selection panels from the release XML and writes the user's choices into the signgen section of
 * the wizard configuration XML. The GraficaStep methods load the panels in order, and each
 * restores the last saved choices. The setXML methods then read the checked panels back. All state
 * lives on the parent form except selectedInstrument, which setXMLinstrument sets and
 * setXMLmodules reads, so the instrument must be stored before the modules.
 */
using System;
using System.Xml;
using Gui.Wizard;
using System.Threading;
using PrineVio.Tools;

namespace PrineVio {
    public class GeneratoreSegnaliConf {
        WizardForm parent;

        /// <summary>
        /// Holds the last checked entry of listPanelSignal1 as of setXMLinstrument; it is null
        /// until that runs.
        /// </summary>
        public productImg selectedInstrument;

        public GeneratoreSegnaliConf(WizardForm parent) {
            this.parent = parent;
        }

        public void GraficaStep1() {
            // Both queries are scoped to the product matching parent.instrumentPlatform: one
            // selects its compatible instruments, the other its signal modules.
            string strXPath_instruments = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/signgen/compatibleInstruments/instruments/instrument";
            string strXPath_signalModules = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/signgen/modules/module";
            //caricamento di tutti i prodotti in lista
            parent.listPanelSignal1 = parent.releaseManager.caricaProdotti(parent.wpSignal1, strXPath_instruments, strXPath_signalModules, parent.listPanelSignal1, "//signgen//product[@id!=\"\"]");
            //caricamento della configurazione salvata precedentemente
            parent.listPanelSignal1 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelSignal1, "//signgen//product[@id!=\"\"]");
            return;
        }

        public void GraficaStep2(WizardPageLayouted panel, string selectedInstrument) {
            //patch  
            if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
                selectedInstrument = "instrument_011";
            }
            //fine patch
            string strXPath = "//products/product[@id=\"" + selectedInstrument + "\"]/signgen/modules/module";
            parent.listPanelSignal2 = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, strXPath, parent.listPanelSignal2);
            parent.listPanelSignal2 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelSignal2, "//signgen//modules//module");
            //patch
            if (parent.releaseXML.SelectNodes(strXPath).Count == 0) {
                GraficaStep2_1(panel, selectedInstrument);
            }

            return;
        }

        public int GraficaStep2_1(WizardPageLayouted panel, string selectedInstrument) {
            //patch
            if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
                selectedInstrument = "instrument_011";
            }
            //fine patch
            string strXPath = "//products/product[@id=\"" + selectedInstrument + "\"]/signgen/equipments/equipment";
            parent.listPanelSignal2_1 = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, strXPath, parent.listPanelSignal2_1);
            // Saved choices are restored with the same modules path that GraficaStep2 uses.
            parent.listPanelSignal2_1 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelSignal2_1, "//signgen//modules//module");
            // The return value is the number of equipment nodes in the release XML, not the panel
            // count; 0 means the instrument lists none.
            return parent.releaseXML.SelectNodes(strXPath).Count;
        }

        public int GraficaStep3(string selectedInstrument) {
            // Only modules flagged com="YES" offer communication types. The module selections in
            // listPanelSignal2 are passed in, so step 2 must load first.
            string strXPath = "//products/product[@id=\"" + selectedInstrument + "\"]/signgen/modules/module[@com=\"YES\"]";
            parent.listPanelSignal3 = parent.releaseManager.caricaTipiComuniazione(parent.wpSignal3, selectedInstrument, strXPath, parent.listPanelSignal2, parent.listPanelSignal3);
            parent.listPanelSignal3 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelSignal3, "//signgen//comType");
            // Returns how many communication panels were built after the saved choices were
            // restored.
            return parent.listPanelSignal3.Length;
        }

        public void creaTagSignalSeNonEsiste() {
            string strXPath = "//signgen";
            XmlNodeList nd = parent.configurationWizardXML.SelectNodes(strXPath);
            // The skeleton is built only when no signgen element exists; an existing one is left
            // as it is, even if parts of it are missing.
            if (nd.Count == 0) {
                XmlNode rootNode = parent.configurationWizardXML.DocumentElement;

                XmlElement newElem = parent.configurationWizardXML.CreateElement("signgen");

                XmlElement productElem = parent.configurationWizardXML.CreateElement("product");

                XmlAttribute productNameAttr = parent.configurationWizardXML.CreateAttribute("name");
                XmlAttribute productIdAttr = parent.configurationWizardXML.CreateAttribute("id");
                productElem.Attributes.Append(productNameAttr);
                productElem.Attributes.Append(productIdAttr);

                XmlElement modulesElem = parent.configurationWizardXML.CreateElement("modules");

                XmlElement comTypeElem = parent.configurationWizardXML.CreateElement("comType");
                XmlAttribute comType_comAttr = parent.configurationWizardXML.CreateAttribute("com");
                XmlAttribute comType_comNameAttr = parent.configurationWizardXML.CreateAttribute("comName");
                XmlAttribute comType_idAttr = parent.configurationWizardXML.CreateAttribute("id");
                comTypeElem.Attributes.Append(comType_comAttr);
                comTypeElem.Attributes.Append(comType_comNameAttr);
                comTypeElem.Attributes.Append(comType_idAttr);

                XmlElement equipmentsElem = parent.configurationWizardXML.CreateElement("equipments");

                newElem.AppendChild(productElem);
                newElem.AppendChild(modulesElem);
                newElem.AppendChild(comTypeElem);
                newElem.AppendChild(equipmentsElem);


                // The result is a signgen element with an empty product (name, id), modules,
                // comType (com, comName, id) and equipments, appended to the document root and
                // saved at once.
                rootNode.AppendChild(newElem);
                parent.saveCfgWizardXML();
            }
        }

        public void setXMLinstrument() {
            // Order matters: the skeleton must exist before it is erased. Erasing blanks every
            // value under signgen, ids included, because EraseAllValue is called without the id
            // exemption.
            creaTagSignalSeNonEsiste();
            eraseConfiguration();
            string instrument_name;

            string productName_SXpath = "//signgen/product/@name";
            string productId_SXpath = "//signgen/product/@id";

            // RemoveAll on the attribute node clears its value.
            parent.configurationWizardXML.SelectSingleNode(productName_SXpath).RemoveAll();

            // The scan stops at the first null slot. If several entries are checked, the last one
            // wins for both selectedInstrument and the name and id written.
            for (int i = 0; i < parent.listPanelSignal1.Length && parent.listPanelSignal1[i] != null; i++) {
                if (parent.listPanelSignal1[i].isChecked()) {

                    string strInstrument = parent.listPanelSignal1[i].getProductID();

                    selectedInstrument = parent.listPanelSignal1[i];
                    // The stored name is localized using the current UI culture's name as the
                    // language key.
                    instrument_name = Brandy.Instance().GetDevLangName(strInstrument, Thread.CurrentThread.CurrentUICulture.ToString());
                    parent.configurationWizardXML.SelectSingleNode(productName_SXpath).Value = instrument_name;
                    parent.configurationWizardXML.SelectSingleNode(productId_SXpath).Value = strInstrument;

                }
            }
        }

        public void setXMLmodules() {
            // setXMLinstrument must already have set selectedInstrument; the value read here is
            // overwritten in the loop before it is used.
            string instrument = selectedInstrument.getProductID();

            string modules_SXpath = "//signgen/modules";

            // Clears the previous module children before rewriting; nothing in this method saves
            // the document.
            parent.configurationWizardXML.SelectSingleNode(modules_SXpath).RemoveAll();

            XmlElement moduleElement;
            for (int i = 0; i < parent.listPanelSignal2.Length; i++) {
                // Every slot is dereferenced, so this array must hold no nulls, unlike the array
                // scanned in setXMLinstrument.
                if (parent.listPanelSignal2[i].isChecked()) {
                    instrument = parent.listPanelSignal2[i].getProductID();

                    // Each checked module becomes <module id="ID">localized name</module>.
                    moduleElement = parent.configurationWizardXML.CreateElement("module", "");
                    moduleElement.SetAttribute("id", "", instrument);
                    moduleElement.InnerText = Brandy.Instance().GetDevLangName(parent.listPanelSignal2[i].getProductID(), Thread.CurrentThread.CurrentUICulture.ToString());
                    parent.configurationWizardXML.SelectSingleNode(modules_SXpath).AppendChild(moduleElement);
                }
            }
        }

        public bool setXMLcom(productImg comType, string strumento) {
            string comType_SXpath = "//signgen/comType";
            string id = comType.getProductID();
            // instrument_029 and instrument_035 are both recorded and named as instrument_033.
            if ((id == "instrument_029") || (id == "instrument_035")) id = "instrument_033";
            string comName = Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());
            // The com port is blanked before setComunication runs; id and comName are written
            // afterwards and then saved.
            parent.configurationWizardXML.SelectSingleNode("//signgen/comType").Attributes["com"].InnerText = "";

            Comunication comunication = new Comunication();
            bool retVal = comunication.setComunication(parent, comType_SXpath, id, "", strumento, false, false);
            parent.configurationWizardXML.SelectSingleNode(comType_SXpath).Attributes["id"].InnerText = id;
            parent.configurationWizardXML.SelectSingleNode(comType_SXpath).Attributes["comName"].InnerText = comName;
            parent.saveCfgWizardXML();
            return retVal;
        }
        public bool setXMLfixedCom(string id, string strumento) {
            //patch
            if (id.ToLower(Thread.CurrentThread.CurrentUICulture) == "instrument_018") id = "instrument_011";
            //fine patch
            XmlNode fixedComunicationXMLsource = parent.releaseXML.SelectSingleNode("//products/product[@id=\"" + id + "\"]/comunication");

            string comType_SXpath = "//signgen/comType";
            string comName = Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());
            parent.configurationWizardXML.SelectSingleNode(comType_SXpath).Attributes["id"].InnerText = id;
            parent.configurationWizardXML.SelectSingleNode(comType_SXpath).Attributes["comName"].InnerText = comName;
            // Fixed communication always records COM1 and saves before setComunication is called,
            // the reverse of the order in setXMLcom.
            parent.configurationWizardXML.SelectSingleNode(comType_SXpath).Attributes["com"].InnerText = "COM1";
            parent.saveCfgWizardXML();

            Comunication comunication = new Comunication();
            bool retVal = comunication.setComunication(parent, comType_SXpath, fixedComunicationXMLsource.Attributes["id"].InnerText, fixedComunicationXMLsource.Attributes["com"].InnerText, strumento, false, false);
            return retVal;
        }
        public void eraseConfiguration() {
            string strXPath = "//signgen";
            // Blanks all values and attributes, ids too, but keeps the element structure. A
            // missing signgen is skipped and the file is still saved.
            Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode(strXPath));
            parent.saveCfgWizardXML();
        }


    }
}
