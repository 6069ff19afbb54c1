using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using PrineVio.Tools;
using Gui.Wizard;
using System.Threading;

namespace PrineVio
{
    /// <summary>
    /// Holds the smoke-test part of the wizard. It loads the instrument, equipment and link choices
    /// into the wizard pages and writes the chosen ones under //smokeAnalysis in
    /// parent.configurationWizardXML. Everything else lives on the parent form; this class keeps
    /// only the two arrays below.
    /// </summary>
    public class GasTestConf
	{

		private WizardForm parent;
        productImg[] checkboxList;
        productImg[] radioButtonList;

        public productImg selectedInstrument;

		public GasTestConf(WizardForm parent)
		{
			this.parent = parent;
		}

        /// <summary>
        /// Add to STEP1 the gas analyzer instruments listed into instruments.xml file.
        /// </summary>
        public void GraficaStep1()
        {
            //Step 1: caricamento dei modelli del prodotto da file XML
            string strRamoInstrument = "//products/product[@id=\"" + parent.instrumentPlatform +
                                       "\"]/smokeAnalysis/instruments/instrument";
            // Each id is placed inside double quotes in the XPath, so an id that contains a double
            // quote breaks the expression. This path matches the modules of every instrument on
            // the platform, not just one.
            string strModuli = "//products/product[@id=\"" + parent.instrumentPlatform +
                               "\"]/smokeAnalysis/instruments/instrument/modules/module";

			//Carica i prodotti selezionabili per il test fumi dal file instruments.xml e li posiziona in WPgas1.
            parent.listPanelGas1 = parent.releaseManager.caricaProdotti(parent.wpGAS1, strRamoInstrument,
                                                                        strModuli, parent.listPanelGas1,
                                                                        @"//smokeAnalysis//products//product");
        }

        /// <summary>
        ///Retrieves the equipment for the identified product, from the instrument.xml file, and puts these in the WpGAS2.
        /// </summary>
        /// <param name="panel">panel dove devono essere visualizzate le immagini</param>
        /// <param name="selectedInstrument">prodotto per cui mostrare gli equipment</param>
        public void GraficaStep2(WizardPageLayouted panel, string selectedInstrument)
        {
            string strModuli = "//products/product[@id=\"" + selectedInstrument + "\"]/modules/module";

			//Carica Equipment
            parent.listPanelGas2 = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, strModuli, parent.listPanelGas2);
            // Runs after caricaModuli_kit because it takes the list that call just filled and
            // applies this instrument's stored equipment choice to it.
            parent.listPanelGas2 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelGas2, @"//smokeAnalysis/products/product[@id=" +
                                                                                  "\"" + selectedInstrument + "\"" + "]/equipments/equipment");
        }

        /// <summary>
        /// Retrieves the communication Serial Port and / or Ethernet for the product identified in the instrument.xml file and places these in the WpGAS3.
        /// </summary>
        /// <param name="selectedInstrument">prodotto per cui mostrare i tipi di comunicazione</param>
        /// <returns>Returns the number of possible communication available for the instrument</returns>
        public int GraficaStep3(string selectedInstrument)
        {
            // Only modules marked com="YES" are offered as communication links.
            string strModuli = "//products/product[@id=\"" + selectedInstrument + "\"]/modules/module[@com=\"YES\"]";

            parent.listPanelGas3 = parent.releaseManager.caricaTipiComuniazioneGas(parent.wpGAS3, selectedInstrument, strModuli,
                                                                                 parent.listPanelGas2, parent.listPanelGas3);
            // As in step 2, the stored link choice is applied only after the list has been loaded.
            parent.listPanelGas3 = parent.releaseManager.getLastGasComTypeConfig(parent.listPanelGas3,
                                                                               @"//smokeAnalysis/products/product[@id=" + "\"" + selectedInstrument +
                                                                               "\"" + "]");

            // Zero means the instrument has no module with com="YES".
            return parent.listPanelGas3.Length;
        }

	
		/// <summary>
		/// Distinguishes the installed equipment (as checkbox) and the products selected (as radiobutton) 
		/// by incapsulating them into the respectively array radioButtonList[] and checkboxList[]
		/// </summary>
		public void DistiguiControlli()
		{
			// The arrays are only sized here, from the counts in listPanelGas1. Their entries stay
			// null until they are filled elsewhere.
			radioButtonList = new productImg[parent.countRadio(parent.listPanelGas1)];			//trova tutti i radiobutton in listPanelGas1
			checkboxList = new productImg[parent.countCheckBox(parent.listPanelGas1)];			//trova tutti i checkbox in listPanelGas1
		}

        public productImg[] getRadioButtonList()
		{
			return radioButtonList;
		}

        public productImg[] getCheckboxList()
		{
			return checkboxList;
		}

		/// <summary>
		/// Write the products selected on XML, under "//smokeAnalysis/products/product[x] section.
		/// </summary>
        /// <param name="selectedProducts">Array containing the selected customer products to store into prineVio.xml file.</param>
        public void setXMLinstrument(productImg[] selectedProducts)
		{
            // The erase and save happen first, so only the product nodes that survive the erase
            // count as already present.
            eraseConfiguration();

            XmlNodeList products = parent.configurationWizardXML.SelectNodes("//smokeAnalysis/products/product");
			Hashtable present = new Hashtable();
			foreach (XmlNode product in products)
			{
				// Hashtable.Add throws ArgumentException if two product nodes share an id. A
				// product node without an id attribute throws NullReferenceException.
				present.Add(product.Attributes["id"].InnerText, "");
			}

            foreach (productImg it in selectedProducts)
			{
				string id = it.getProductID();
                string path = "//smokeAnalysis/products/product[id=\"" + id + "\"]";

                if (!present.Contains(id))
				{
                    // New entries start with an empty comName and com. setXMLcom later writes into
                    // comName, so the attribute has to exist.
                    XmlElement product = parent.configurationWizardXML.CreateElement("product");
                    product.SetAttribute("id", string.Empty, id);
                    product.SetAttribute("name", string.Empty, Brandy.Instance().GetDevLangName(id,Thread.CurrentThread.CurrentUICulture.ToString()));
                    product.SetAttribute("comName", string.Empty, string.Empty);
                    product.SetAttribute("com", string.Empty, string.Empty);
                    parent.configurationWizardXML.SelectSingleNode("//smokeAnalysis/products").AppendChild(product);
				}
				else
					foreach (XmlNode product in products)
					{
						// For an existing entry only the name is refreshed to the current UI
						// language. comName and com are kept.
						if (product.Attributes["id"].InnerText == id)
							product.Attributes["name"].InnerText = Brandy.Instance().GetDevLangName(id,Thread.CurrentThread.CurrentUICulture.ToString());
					}
			}
		}


		/// <summary>
		/// Write the selected equpment on the XML, under //smokeAnalysis/products/product section.
		/// </summary>
		/// <param name="selectedProducts">Products selected</param>
		/// <param name="selectedEquipment">Equipment selected</param>
		/// <param name="indiceIterazione"></param>
		public void setXMLequipment(productImg[] selectedProducts, productImg[] selectedEquipment, int indiceIterazione)
		{
			// indiceIterazione must be a valid index into selectedProducts, and that product must
			// already have a node in the file.
			string path = "//smokeAnalysis/products/product[@id=\"" + selectedProducts[indiceIterazione].getProductID() + "\"]";
            XmlNodeList equipments = parent.configurationWizardXML.SelectNodes(path + "/equipments");

            //prima si cancella ogni nodo presente
            if (equipments.Count != 0)
            {
                for (int h = 0; h < equipments.Count; h++)
                {
                    equipments[h].ParentNode.RemoveChild(equipments[h]);
                }
            }

            //poi viene aggiunto il nuovo nodo
            XmlElement equipmentsTag = parent.configurationWizardXML.CreateElement("equipments");
            // A fresh equipments element replaces the removed ones. With no selected equipment
            // nothing is appended, and the product is left without an equipments node.
            for (int i = 0; i < selectedEquipment.Length; i++)
            {
                XmlElement equipment = parent.configurationWizardXML.CreateElement("equipment");

                string equipmentID = selectedEquipment[i].getProductID();
                string name = Brandy.Instance().GetDevLangName(equipmentID,Thread.CurrentThread.CurrentUICulture.ToString());

                equipment.SetAttribute("id", string.Empty, equipmentID);
                equipment.SetAttribute("name", string.Empty, name);

                equipmentsTag.AppendChild(equipment);
                // Appending an element that is already a child only moves it to the end, so
                // repeating this for each item still leaves a single equipments node.
                parent.configurationWizardXML.SelectSingleNode(path).AppendChild(equipmentsTag);
            }
        }


        /// <summary>
        /// Write the products serial number selected for the comunication type on XML under section //smokeAnalysis/products/product
        /// Simulate the selection of the com Port in Final Test and sets up the comunicaiton on prineVio.xml
        /// </summary>
        /// <param name="selectedCom">The communication selected</param>
        /// <param name="selectedProducts">The product instrument selcted</param>
        /// <param name="indiceIterazione"></param>
        public bool setXMLcom(productImg[] selectedProducts, productImg selectedCom, int indiceIterazione)
		{
            // instrument_033(iPass) = instrument_012(iPass/F)
            string comID = selectedCom.getProductID();
            if (comID == "instrument_012") comID = "instrument_033";

            string path = "//smokeAnalysis/products/product[@id=\"" + selectedProducts[indiceIterazione].getProductID() + "\"]";
            Comunication com = new Comunication();
            // Passes an empty port string; the overload below passes the chosen port.
            bool timeExpired = com.setComunication(parent, path, comID, string.Empty, selectedProducts[indiceIterazione].getProductID(), true, false);

            // The comName attribute must exist, which holds for products added by
            // setXMLinstrument. In this overload the name is written and saved after the link is
            // set up.
            parent.configurationWizardXML.SelectSingleNode(path).Attributes["comName"].InnerText = Brandy.Instance().GetDevLangName(comID,Thread.CurrentThread.CurrentUICulture.ToString());
            parent.saveCfgWizardXML();

            return timeExpired;
        }	    
		
		public bool setXMLcom(productImg[] selectedProducts, productImg selectedCom, int indiceIterazione, string comPort)
		{
            // instrument_033(iPass) = instrument_012(iPass/F)
            string comID = selectedCom.getProductID();
            if (comID == "instrument_012") comID = "instrument_033";

            string path = "//smokeAnalysis/products/product[@id=\"" + selectedProducts[indiceIterazione].getProductID() + "\"]";
            // Here the order is reversed: comName is written and saved before setComunication
            // runs. The file therefore keeps the name whatever that call returns.
            parent.configurationWizardXML.SelectSingleNode(path).Attributes["comName"].InnerText = Brandy.Instance().GetDevLangName(comID,Thread.CurrentThread.CurrentUICulture.ToString());
            parent.saveCfgWizardXML();

			Comunication com = new Comunication();
            bool timeExpired = com.setComunication(parent, path, comID, comPort, selectedProducts[indiceIterazione].getProductID(), true, false);

            return timeExpired;
        }

        /// <summary>
        /// Erase the whole smokeAnalysis section from the configuration wizard xml.
        /// </summary>
        public void eraseConfiguration()
        {
            string path = "//smokeAnalysis";
            // The result is saved at once, so the erase persists even if later wizard steps fail.
            Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode(path), true);
            parent.saveCfgWizardXML();
        }
    }


}
