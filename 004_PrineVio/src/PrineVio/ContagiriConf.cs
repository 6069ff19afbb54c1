using System;
using System.Xml;
using Gui.Wizard;
using PrineVio.Tools;

namespace PrineVio
{
    /// <summary>
	/// controller class deputato alla gestione alla generazione dell'interfaccia grafica
	/// relativa alla configurazione su moduli per determinare il numero di giri motore.
	/// </summary>
	public class ContagiriConf
	{
        /// <summary>
        /// All state lives in the wizard: the release XML, the configuration XML and the panel
        /// arrays. This class only reads and writes them.
        /// </summary>
        private WizardForm parent;

		public ContagiriConf(WizardForm parent)
		{
			this.parent = parent;
		}
		#region Grafica

		/// <summary>
		/// Builds step 1 from the instruments and modules listed as compatible with the current
		/// instrument platform.
		/// </summary>
		public void GraficaStep1(){
			//controlla la compatibilita degli strumenti con la revcunt
			string instrument = 	"//products/product[@id=\"" + parent.instrumentPlatform+ "\"]/revcounter/compatibleInstruments/instruments/instrument";
			//controlla la compatibilita dei moduli con la revcunt
			string moduli = "//products/product[@id=\"" + parent.instrumentPlatform+ "\"]/revcounter/modules/module";
			
			//Carico lista per Step 1
			parent.listPanelRC3_1 = parent.releaseManager.caricaProdotti(parent.wpRC3_1, instrument, moduli, parent.listPanelRC3_1, "//revcounter//product[@id!=\"\"]");
			// Must run after the list is built, because it re-applies the selection saved in the
			// configuration onto the new entries.
			parent.listPanelRC3_1 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelRC3_1, "//revcounter//product[@id!=\"\"]");
		}
		public void GraficaStep2(WizardPageLayouted panel, string selectedInstrument){
			//Account for the case where instruments 11 and 18 are the same one
			if(selectedInstrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
				// instrument_018 is looked up as instrument_011. The comparison lowercases with
				// the UI culture, so any casing of the id matches.
				selectedInstrument = "instrument_011";
			}
			
			string xpathsearch = 	"//products/product[@id=\"" + selectedInstrument+ "\"]/revcounter/modules/module";
			//Carico lista per Step 2
			parent.listPanelRC3_2 = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, xpathsearch, parent.listPanelRC3_2);
			parent.listPanelRC3_2 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelRC3_2, "//revcounter//modules//module");
		}
		public int GraficaStep3(string selectedInstrument){
			
			//Account for the case where instruments 11 and 18 are the same one
			if(selectedInstrument.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
				selectedInstrument = "instrument_011";
			}
			
			// Only modules marked com="YES" take part in building the communication choices.
			string xpathsearch = 	"//products/product[@id=\"" + selectedInstrument+ "\"]/revcounter/modules/module[@com=\"YES\"]";
			//Creo la Grafica Com	
			WizardPageLayouted panel = parent.wpRC3_3;
			//Cerco un modulo che se selezionato abbia le com
			parent.listPanelRC3_3 =	parent.releaseManager.caricaTipiComuniazione(panel, selectedInstrument, xpathsearch, parent.listPanelRC3_2, parent.listPanelRC3_3);
			//recupero l'ultima com associate al prodotto
			parent.listPanelRC3_3 =	parent.releaseManager.getLastConfig_UserProducts(parent.listPanelRC3_3, "//revcounter//comType");
			
			// Number of communication entries built for step 3.
			return parent.listPanelRC3_3.Length;
		}
		public void GraficaStep4(){
			string selectedInstrument = parent.getSelectedItem(parent.listPanelRC3_1).getProductID();
			string xpathsearch = "//products/product[@name=\"" + selectedInstrument+ "\"]/revcounter/equipments/equipment";
		}
		#endregion
	
		#region Comandi di Configurazione
		/// <summary>
		/// Seleziona lo strumento configurato e ne salva il risultato nel file xml per la configurazione
		/// </summary>
		/// <param name="selectedInstrument">lo strumento da configurare</param>
		public void setXMLinstrument(productImg selectedInstrument){
			// Clears the whole revcounter section first, so modules, equipments and com settings
			// from a previous instrument do not survive.
			eraseConfiguration();
			
			string xpathsearch ="";
			string xpathinstrnamedev = "";
			xpathsearch = "//revcounter/product/@id";
			xpathinstrnamedev =  "//revcounter/product/@name";
			
			try{
				// If the product id node is missing, SelectSingleNode returns null and this call
				// throws. The catch then creates the revcounter skeleton under root and saves it:
				// an empty product, modules, and a comType with com, comName and id.
				parent.configurationWizardXML.SelectSingleNode(xpathsearch).RemoveAll();
			}catch{
				//se non trova il nodo "revcounter" lo aggiunge
				XmlElement product = parent.configurationWizardXML.CreateElement("revcounter","");
				XmlElement elem = parent.configurationWizardXML.CreateElement("product","");
				elem.SetAttribute("name","","");
				elem.SetAttribute("id","","");
				XmlElement modules = parent.configurationWizardXML.CreateElement("modules","");
				XmlElement elNode = parent.configurationWizardXML.CreateElement("comType","");
                elNode.SetAttribute("com", "", "");
                elNode.SetAttribute("comName", "");
                elNode.SetAttribute("id", "");
				product.AppendChild(elem);
				product.AppendChild(modules);
				product.AppendChild(elNode);
				parent.configurationWizardXML.SelectSingleNode("root").AppendChild(product);
				parent.saveCfgWizardXML();
			}
			
			string id  = selectedInstrument.getProductID();
			
			//Assign the real value to set it in the XML
			parent.configurationWizardXML.SelectSingleNode(xpathinstrnamedev).Value = Brandy.Instance().GetDevLangName(id,System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());

			//Account for the case where the instrument is 11 or 18, save into XML as 11
			if(id.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
				id = "instrument_011";
			}
			parent.configurationWizardXML.SelectSingleNode(xpathsearch).Value = id;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="selectedInstrument"></param>
		public void setXMLmodules( productImg selectedInstrument){
			string id  = selectedInstrument.getProductID();
			//Account for the case where the instrument is 11 or 18, save into XML as 11
			if(id.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
				id = "instrument_011";
			}
			
			string xpathsearch = "";
			xpathsearch = "//revcounter/modules";
			// Existing modules are dropped and only the currently checked ones are re-added.
			parent.configurationWizardXML.SelectSingleNode(xpathsearch).RemoveAll();
			//scorro tutti i moduli e prima erade tutto e poi 
			//aggiungo quelli selezionati
			for (int i = 0; i < parent.listPanelRC3_2.Length; i++) {
				if(parent.listPanelRC3_2[i].isChecked()){
					id = parent.listPanelRC3_2[i].getProductID();
					XmlElement node = parent.configurationWizardXML.CreateElement("module","");
					// The id attribute holds the product id. The inner text holds the name
					// localized for the current UI culture.
					node.SetAttribute("id","",id);
					//Saved in the XML is el nombre real (very important)
					node.InnerText = Brandy.Instance().GetDevLangName(parent.listPanelRC3_2[i].getProductID(),System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
					parent.configurationWizardXML.SelectSingleNode(xpathsearch).AppendChild(node);
				}			
			}						
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="selectedEquipment"></param>
		public void setXMLequipments( productImg[] selectedEquipment){
			string xpathsearch = "";
			xpathsearch = "//revcounter";
			// cancello la lista degli equipment se esistente
			XmlNodeList equipment = 	parent.configurationWizardXML.SelectNodes(xpathsearch+"/equipments");
			for(int i=0; i<equipment.Count; i++){
			 	equipment[i].ParentNode.RemoveChild(equipment[i]);   
			}
			//creo una nuova lista di nodi per gli equipment selezionati			
			XmlElement container = parent.configurationWizardXML.CreateElement("equipments");
			for(int i=0; i<selectedEquipment.Length; i++){
				XmlElement node = parent.configurationWizardXML.CreateElement("equipment");
				node.SetAttribute("name","",selectedEquipment[i].getProductID());
				container.AppendChild(node);
				// Appending the same container again only moves it, so revcounter ends with one
				// equipments element. With an empty array none is added, and the old list stays
				// removed.
				parent.configurationWizardXML.SelectSingleNode(xpathsearch).AppendChild(container);         
			}
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="selected"></param>
		/// <param name="strumento"></param>
		/// <returns></returns>
		public bool setXMLcom(productImg selected, string strumento){
			string xpathsearch = "";
			xpathsearch = "//revcounter/comType";
			//Real id
			string id  = selected.getProductID();
			//Account for the case where the instrument is 11 or 18, save into XML as 11
			if(id.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
				id = "instrument_011";
			}
			// The remap happens before the name lookup, so comName is instrument_033's name.
			if ((id == "instrument_029") || (id =="instrument_035")) id = "instrument_033"; //for instrument 29 & 35 save as Bluetooth otherwise it does not work!!
			//Here's the important part, the real name of the com
			string comName = Brandy.Instance().GetDevLangName(id,System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
			
			Comunication comunication = new Comunication();
			
			bool result = comunication.setComunication(parent, xpathsearch, id, "", strumento, false, false);
		
			// Written after setComunication, so these id and comName values are what remain in
			// comType. This requires comType to carry id and comName attributes, as the skeleton
			// creates them.
			parent.configurationWizardXML.SelectSingleNode(xpathsearch).Attributes["id"].InnerText = id;
			parent.configurationWizardXML.SelectSingleNode(xpathsearch).Attributes["comName"].InnerText = comName;
						
			parent.saveCfgWizardXML();
			return result;
		}
		public bool setXMLfixedCom (string Prodname)
		{
			string xpathsearch ="";
			xpathsearch = "//revcounter/comType";
			//Account for the case where the instrument is 11 or 18, save into XML as 11
			if(Prodname.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == "instrument_018") {
				Prodname = "instrument_011";
			}
			//Here's the important part, the real name of the com
			string realname = Brandy.Instance().GetDevLangName(Prodname,System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
			
			parent.configurationWizardXML.SelectSingleNode(xpathsearch).Attributes["id"].InnerText = Prodname;
			parent.configurationWizardXML.SelectSingleNode(xpathsearch).Attributes["comName"].InnerText = realname;
			// A fixed connection always uses port COM1.
			parent.configurationWizardXML.SelectSingleNode(xpathsearch).Attributes["com"].InnerText = "COM1";
			
			parent.saveCfgWizardXML();
			// The release XML must contain a comunication node with id and com attributes for this
			// product. Those values, not the ones just written, are passed on.
			XmlNode com = parent.releaseXML.SelectSingleNode("//products/product[@id=\""+Prodname+"\"]/comunication");
			Comunication comunication = new Comunication();
			bool result = comunication.setComunication(parent, xpathsearch, com.Attributes["id"].InnerText, com.Attributes["com"].InnerText, Prodname, false, false);
			return result;
		}
		/// <summary>
		/// 
		/// </summary>
		public void eraseConfiguration(){
			//cancello il contenuto di revcounter
			string xpathsearch = "//revcounter";
			// Saved straight away, so the cleared section is on disk even if a later step fails.
			Utility.EraseAllValue( parent.configurationWizardXML.SelectSingleNode(xpathsearch));
			
			parent.saveCfgWizardXML();
		}
		#endregion
	}
}
