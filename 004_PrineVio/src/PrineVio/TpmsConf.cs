/*
 * Drives the TPMS part of the wizard: three GraficaStep methods build product panels on the TPMS
 * pages through parent.releaseManager using XPath queries over product data, then restore the
 * choices saved in the last configuration. The setXML methods write those choices into a tpms
 * element of parent.configurationWizardXML and save it. setXMLinstrument must run first, because
 * it creates the tpms skeleton when absent, clears it, and records selectedInstrument, which
 * setXMLmodules reads. The step arrays are shared through the form's listPanelTPMS_1 to
 * listPanelTPMS_3 fields, and step 3 builds its list from step 2's array.
 */
using System;

namespace PrineVio
{
    public class TpmsConf
    {
        /// <summary>
        /// Holds the configuration and release XML documents, the panel arrays and the release
        /// manager that every method here uses.
        /// </summary>
        private WizardForm parent = null;
        /// <summary>
        /// Null until setXMLinstrument meets a checked panel; setXMLmodules dereferences it.
        /// </summary>
        public productImg selectedInstrument; // instrument selected in the first step

        public TpmsConf(WizardForm parent)
        {
            this.parent = parent;
        }

        public void GraficaStep1()
        {
            // Both queries select under the product whose id equals the form's instrumentPlatform,
            // one for compatible instruments and one for its TPMS modules.
            string contXPath = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/tpms/compatibleInstruments/instruments/instrument";
            string modulesXPath = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/tpms/modules/module";
            // The returned array replaces the step 1 array, and the second call then marks the
            // entries found under the saved tpms products with a non-empty id.
            parent.listPanelTPMS_1 = parent.releaseManager.caricaProdotti(parent.wpTpms1,
                                                                        contXPath, modulesXPath,
                                                                        parent.listPanelTPMS_1,
                                                                        "//tpms//product[@id!=\"\"]");
            // get the products selected from user in last config
            parent.listPanelTPMS_1 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelTPMS_1, "//tpms//product[@id!=\"\"]");
        }

        public void GraficaStep2(Gui.Wizard.WizardPageLayouted panel, string selectedInstrument)
        {
            // The id is lowercased with the UI culture before comparing, so "INSTRUMENT_018" is
            // also replaced by "instrument_011" and its modules are read from that product.
            if (selectedInstrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018")
                selectedInstrument = "instrument_011";

            string modulesXPath = "//products/product[@id=\"" + selectedInstrument + "\"]/tpms/modules/module";
            parent.listPanelTPMS_2 = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument,
                                                            modulesXPath, parent.listPanelTPMS_2);
            // get the products selected from user in last config
            parent.listPanelTPMS_2 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelTPMS_2, "//tpms//modules//module");
        }

        public int GraficaStep3(string selectedInstrument)
        {
            Gui.Wizard.WizardPageLayouted panel = parent.wpTpms3;
            string xpath = "//products/product[@id=\"" + selectedInstrument + "\"]/tpms/modules/module[@com=\"YES\"]";
            // Step 3 receives step 2's array alongside its own, and its query keeps only modules
            // whose com attribute is "YES".
            parent.listPanelTPMS_3 = parent.releaseManager.caricaTipiComuniazione(panel, selectedInstrument, xpath, parent.listPanelTPMS_2, parent.listPanelTPMS_3);
            // get the products selected from user in last config
            parent.listPanelTPMS_3 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelTPMS_3, "//tpms//comType");

            // The count lets the caller know how many communication entries step 3 built; it is 0
            // when none were built.
            return parent.listPanelTPMS_3.Length;
        }

        public void creaTagTpmsSeNonEsiste()
        {
            string xPathTpms = "//tpms";
            System.Xml.XmlNodeList nodeListTpms = parent.configurationWizardXML.SelectNodes(xPathTpms);
            // The skeleton is built only when no tpms element exists anywhere; an existing one is
            // kept as it is, whatever children it has.
            if (nodeListTpms.Count == 0)
            {
                // Builds a tpms element holding a product with empty name and id, an empty modules
                // element, a comType with empty com, comName and id, and an empty equipments
                // element, appended under the document root.
                System.Xml.XmlNode root = parent.configurationWizardXML.DocumentElement;

                // tpms
                System.Xml.XmlElement tagTpms = parent.configurationWizardXML.CreateElement("tpms");
                // product
                System.Xml.XmlElement product = parent.configurationWizardXML.CreateElement("product");
                // attributi prodotto
                System.Xml.XmlAttribute attributeName = parent.configurationWizardXML.CreateAttribute("name");
                System.Xml.XmlAttribute attributeId = parent.configurationWizardXML.CreateAttribute("id");
                product.Attributes.Append(attributeName);
                product.Attributes.Append(attributeId);
                // modules
                System.Xml.XmlElement modules = parent.configurationWizardXML.CreateElement("modules");
                // comType
                System.Xml.XmlElement comTypeObject = parent.configurationWizardXML.CreateElement("comType");
                // attributi comtyoe
                System.Xml.XmlAttribute attributeCom = parent.configurationWizardXML.CreateAttribute("com");
                System.Xml.XmlAttribute attributeComName = parent.configurationWizardXML.CreateAttribute("comName");
                System.Xml.XmlAttribute attributePin = parent.configurationWizardXML.CreateAttribute("id");
                comTypeObject.Attributes.Append(attributeCom);
                comTypeObject.Attributes.Append(attributeComName);
                comTypeObject.Attributes.Append(attributePin);
                // equipments
                System.Xml.XmlElement equipments = parent.configurationWizardXML.CreateElement("equipments");

                // metto tutto insieme
                tagTpms.AppendChild(product);
                // Children are added in the order product, modules, comType, equipments.
                tagTpms.AppendChild(modules);
                tagTpms.AppendChild(comTypeObject);
                tagTpms.AppendChild(equipments);

                // metto tag dentro il documento
                root.AppendChild(tagTpms);

                // salvo modifiche
                parent.saveCfgWizardXML();
            }
        }

        public void setXMLinstrument()
        {
            // Creation comes before erasing, because erasing and the lookups below both need the
            // tpms element to exist.
            creaTagTpmsSeNonEsiste();
            eraseConfiguration();

            string xPathNomeStrumento = "//tpms/product/@name";
            string xPathCodeStrumento = "//tpms/product/@id";
            // Clears the name attribute before the loop, so it stays empty if no panel is checked.
            parent.configurationWizardXML.SelectSingleNode(xPathNomeStrumento).RemoveAll();
            string codeTemp, nameTemp;
            // Stops at the array end or the first null entry. Each checked panel overwrites name,
            // id and selectedInstrument, so with several checked the last one wins.
            for (int i = 0; i < parent.listPanelTPMS_1.Length && parent.listPanelTPMS_1[i] != null; i++)
            {
                if (parent.listPanelTPMS_1[i].isChecked())
                {
                    codeTemp = parent.listPanelTPMS_1[i].getProductID();
                    selectedInstrument = parent.listPanelTPMS_1[i];

                    // The stored name is the device name for the current UI culture string, for
                    // example "it-IT", not the raw id.
                    parent.configurationWizardXML.SelectSingleNode(xPathNomeStrumento).Value = PrineVio.Tools.Brandy.Instance().GetDevLangName(codeTemp, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
                    parent.configurationWizardXML.SelectSingleNode(xPathCodeStrumento).Value = codeTemp;
                }
            }
        }

        public void setXMLmodules()
        {
            // Throws when selectedInstrument is null, that is when setXMLinstrument found no
            // checked panel.
            string selectedInstrumentID = selectedInstrument.getProductID();
            string xPathModules = "//tpms/modules";
            // Empties the modules element before rewriting it, so unchecked modules from a
            // previous save disappear.
            parent.configurationWizardXML.SelectSingleNode(xPathModules).RemoveAll();

            // Unlike step 1, there is no null check, so every entry of the step 2 array must be
            // set.
            for (int i = 0; i < parent.listPanelTPMS_2.Length; i++)
            {
                if (parent.listPanelTPMS_2[i].isChecked())
                {
                    selectedInstrumentID = parent.listPanelTPMS_2[i].getProductID();
                    System.Xml.XmlElement tagModule = parent.configurationWizardXML.CreateElement("module", "");
                    // Each checked module becomes a module element with its product id as the id
                    // attribute and its localized name as text.
                    tagModule.SetAttribute("id", "", selectedInstrumentID);

                    tagModule.InnerText = PrineVio.Tools.Brandy.Instance().GetDevLangName(parent.listPanelTPMS_2[i].getProductID(), System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
                    parent.configurationWizardXML.SelectSingleNode(xPathModules).AppendChild(tagModule);
                }
            }
        }

        public bool setXMLcom(productImg comType, string strumento)
        {
            string xPathComType = "//tpms/comType";
            string comTypeID = comType.getProductID();
            
            // Ids "instrument_029" and "instrument_035" are recorded as "instrument_033", both in
            // the id attribute and in the name lookup.
            if (comTypeID == "instrument_029" || comTypeID == "instrument_035")
                comTypeID = "instrument_033";

            string comTypeName = PrineVio.Tools.Brandy.Instance().GetDevLangName(comTypeID, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());;
            
            // The com attribute is emptied and setComunication gets an empty port string, while id
            // and comName are written only after it returns, then saved.
            parent.configurationWizardXML.SelectSingleNode("//tpms/comType").Attributes["com"].InnerText = "";
            Comunication comunication = new Comunication();
            bool returnValue = comunication.setComunication(parent, xPathComType, comTypeID, "", strumento, false, false);
            parent.configurationWizardXML.SelectSingleNode(xPathComType).Attributes["id"].InnerText = comTypeID;
            parent.configurationWizardXML.SelectSingleNode(xPathComType).Attributes["comName"].InnerText = comTypeName;

            // rewrite xml
            parent.saveCfgWizardXML();
            return returnValue;
        }

        public bool setXMLfixedCom(string id, string strumento)
        {
            if (id.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018")
                id = "instrument_011";

            // Reads the comunication element of the product in the release data; it must exist
            // with id and com attributes, or the setComunication call below throws.
            System.Xml.XmlNode comNode = parent.releaseXML.SelectSingleNode("//products/product[@id=\"" + id + "\"]/comunication");
            
            string xPathComType = "//tpms/comType";
            string comTypeName = PrineVio.Tools.Brandy.Instance().GetDevLangName(id, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());

            // refresh xpath object
            parent.configurationWizardXML.SelectSingleNode(xPathComType).Attributes["id"].InnerText = id;
            parent.configurationWizardXML.SelectSingleNode(xPathComType).Attributes["comName"].InnerText = comTypeName;
            // Here the port is fixed to "COM1" and the file is saved before setComunication runs,
            // the reverse of setXMLcom's order.
            parent.configurationWizardXML.SelectSingleNode(xPathComType).Attributes["com"].InnerText = "COM1";

            // rewrite xml
            parent.saveCfgWizardXML();
            Comunication comunication = new Comunication();
            // The communication id and port passed on come from the release data, not from the
            // values just written.
            bool returnValue = comunication.setComunication(parent, xPathComType, comNode.Attributes["id"].InnerText, comNode.Attributes["com"].InnerText, strumento, false, false);
            return returnValue;
        }

        public void eraseConfiguration()
        {
            string xPathTpms = "//tpms";
            // SelectSingleNode returns null when no tpms element exists, which is why
            // setXMLinstrument creates the skeleton first.
            Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode(xPathTpms));
            parent.saveCfgWizardXML();
        }
    }//class
}
