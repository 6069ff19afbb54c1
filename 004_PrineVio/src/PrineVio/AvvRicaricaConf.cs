/*
 * Drives the steps of a configuration wizard for either a battery branch or a tnet branch, chosen
 * by the isBatt flag most methods take. The GraficaStep methods build XPath queries over product
 * data keyed by an instrument id and hand them to the parent's release manager, which fills the
 * panel lists. Each list is then passed through getLastConfig_UserProducts and stored back on the
 * parent, where later steps read it. The setXML methods write the chosen items into the parent's
 * configurationWizardXML under //battery or //tnet. An id of instrument_018 is replaced by
 * instrument_011 before most queries and writes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Threading;

using PrineVio.Tools;


namespace PrineVio
{
	/// <summary>
	/// Descrizione di riepilogo per AvvRicaricaConf.
	/// </summary>
	public class AvvRicaricaConf
	{
		//***************DATA MEMBER**********************
		private WizardForm parent;
		//************************************************
		#region "CostruttoreMetodi"
		public AvvRicaricaConf(WizardForm parent)
		{
			// The parent form holds all state this class reads and writes: panel lists, release
			// manager, the wizard and release XML documents, and the save routine.
			this.parent = parent;
		}
		#endregion

		#region "StepSelezioneInstrumento"
		/// <summary>
		/// Loads the first page with instruments compatible with parent.instrumentPlatform, then
		/// restores the user's last saved choice on the returned list.
		/// </summary>
		public void GraficaStep1 (bool isBatt) 
		{
			string ricercaStrumento="";
			string ricercaModuli="";
			if (isBatt)
			{					
				ricercaStrumento="//products/product[@id=\""+parent.instrumentPlatform+"\"]/battery/compatibleInstruments/instruments/instrument";
				ricercaModuli="//products/product[@id=\""+parent.instrumentPlatform+"\"]/battery/modules/module";
				// The parent field is replaced by whatever array caricaProdotti returns. The
				// restore call must come after it so it acts on the freshly loaded items.
				parent.listPanelBatt1=parent.releaseManager.caricaProdotti(parent.wpBATT1, ricercaStrumento, ricercaModuli, parent.listPanelBatt1,"//battery//product[@id!=\"\"]");
				parent.listPanelBatt1=parent.releaseManager.getLastConfig_UserProducts(parent.listPanelBatt1,"//battery//product[@id!=\"\"]");
			}
			else
			{																
				ricercaStrumento="//products/product[@id=\""+parent.instrumentPlatform+"\"]/tnet/compatibleInstruments/instruments/instrument";
				ricercaModuli="//products/product[@id=\""+parent.instrumentPlatform+"\"]/tnet/modules/module";
				parent.listPanelTnet1=parent.releaseManager.caricaProdotti(parent.wpTNET1, ricercaStrumento, ricercaModuli, parent.listPanelTnet1,"//tnet//product[@id!=\"\"]");
				parent.listPanelTnet1=parent.releaseManager.getLastConfig_UserProducts(parent.listPanelTnet1,"//tnet//product[@id!=\"\"]");
			}
		}
		#endregion

		#region "StepSelezioneModuli"
		public void GraficaStep2(Gui.Wizard.WizardPageLayouted panel, string selectedInstrument, bool isBatt)
		{
			string ricercaModuli="";
			if (isBatt)
			{
				// Lower-casing with the UI culture makes the match ignore case, so
				// "INSTRUMENT_018" is also mapped to instrument_011.
				if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture)=="instrument_018")
				{
					selectedInstrument="instrument_011";
				}
				ricercaModuli="//products/product[@id=\""+selectedInstrument+"\"]/battery/modules/module";
				parent.listPanelBatt2=parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, ricercaModuli, parent.listPanelBatt2);
				parent.listPanelBatt2=parent.releaseManager.getLastConfig_UserProducts(parent.listPanelBatt2,"//battery//modules//module");
			}
			else
			{
				if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture)=="instrument_018")
				{
					selectedInstrument="instrument_011";
				}
				ricercaModuli="//products/product[@id=\""+selectedInstrument+"\"]/tnet/modules/module";
				parent.listPanelTnet2=parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, ricercaModuli, parent.listPanelTnet2);
				parent.listPanelTnet2=parent.releaseManager.getLastConfig_UserProducts(parent.listPanelTnet2,"//tnet//modules//module");
			}
			
		}
		#endregion

		#region "StepSelezioneCom"
		/// <summary>
		/// Returns the length of the list left after the saved configuration is applied, so the
		/// caller learns how many communication entries this page holds.
		/// </summary>
		public int GraficaStep3 (string selectedInstrument, bool isBatt)
		{
			string ricercaCom="";
			Gui.Wizard.WizardPageLayouted panel;
			if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture)=="instrument_018")
			{
				selectedInstrument="instrument_011";
			}
			// For example, isBatt true with instrument_011 gives
			// //products/product[@id="instrument_011"]/battery/modules/module[@com="YES"], which
			// selects only modules flagged for communication.
			ricercaCom="//products/product[@id=\""+selectedInstrument+"\"]/"+(isBatt ? "battery" : "tnet")+"/modules/module[@com=\"YES\"]";
			if (isBatt)
			{
				panel=parent.wpBATT3;
				// The step-2 module list is passed in, so GraficaStep2 must already have filled
				// listPanelBatt2 or listPanelTnet2.
				parent.listPanelBatt3 =parent.releaseManager.caricaTipiComuniazione(panel, selectedInstrument, ricercaCom, parent.listPanelBatt2, parent.listPanelBatt3);
				parent.listPanelBatt3=parent.releaseManager.getLastConfig_UserProducts(parent.listPanelBatt3,"//battery//comType");
				return parent.listPanelBatt3.Length;
			}
			else
			{
				panel=parent.wpTNET3;
				parent.listPanelTnet3 =parent.releaseManager.caricaTipiComuniazione(panel, selectedInstrument, ricercaCom, parent.listPanelTnet2, parent.listPanelTnet3);
				parent.listPanelTnet3=parent.releaseManager.getLastConfig_UserProducts(parent.listPanelTnet3,"//tnet//comType");
				return parent.listPanelTnet3.Length;
			}
		}
		#endregion

		#region "StepSelezioneKit"
		public void GraficaStep4 ()
		{
			string selectedInstrument=parent.getSelectedItem(parent.listPanelBatt1).getProductID();
			string locTask="//products/product[@name=\""+selectedInstrument+"\"]/battery/equipments/equipment";
		}
		#endregion

		#region "OperazioniSuXML"
		/// <summary>
		/// Erases and saves the whole branch first, so it must run before modules, equipments and
		/// com are written.
		/// </summary>
		public void setXMLinstrument(productImg selectedInstrument, bool isBatt)
		{
			eraseConfiguration(isBatt);
			string locXML="";
			string locXML2="";
			string nameCodeInstr;
			if (isBatt)
			{						
				locXML="//battery/product/@id";
				locXML2="//battery/product/@name";
			}
			else
			{
				locXML="//tnet/product/@id";
				locXML2="//tnet/product/@name";
			}	
			//NUOVA REVISIONE
			parent.configurationWizardXML.SelectSingleNode(locXML).RemoveAll();
			// The display name below is looked up from the unmapped id. instrument_018 therefore
			// keeps its own name while the stored id becomes instrument_011.
			nameCodeInstr=selectedInstrument.getProductID();
			parent.configurationWizardXML.SelectSingleNode(locXML2).Value=Brandy.Instance().GetDevLangName(nameCodeInstr, Thread.CurrentThread.CurrentUICulture.ToString());
			if (nameCodeInstr.ToLower(Thread.CurrentThread.CurrentUICulture)=="instrument_018")
			{
				nameCodeInstr="instrument_011";
			}
			parent.configurationWizardXML.SelectSingleNode(locXML).Value=nameCodeInstr;
	
		}
		/// <summary>
		/// Clears the modules element and appends one module element per checked entry of the
		/// step-2 list. The id attribute holds the entry's id and the inner text holds its
		/// localized name. If nothing is checked, the element is left empty. The document is not
		/// saved here.
		/// </summary>
		public void setXMLmodules(productImg selectedInstrument, bool isBatt)
		{
			string nameInstr=selectedInstrument.getProductID();
			if (nameInstr.ToLower(Thread.CurrentThread.CurrentUICulture)=="instrument_018")
			{
				nameInstr="instrument_011";
			}
			string locMod="";
			if (isBatt)
			{
				locMod="//battery/modules";
				parent.configurationWizardXML.SelectSingleNode(locMod).RemoveAll();
				for (int j=0; j<parent.listPanelBatt2.Length; j++)
				{
					if (parent.listPanelBatt2[j].isChecked())
					{
						nameInstr=parent.listPanelBatt2[j].getProductID();
						XmlElement mod2=parent.configurationWizardXML.CreateElement("module","");
						mod2.SetAttribute("id","",nameInstr);
						mod2.InnerText=Brandy.Instance().GetDevLangName(parent.listPanelBatt2[j].getProductID(), Thread.CurrentThread.CurrentUICulture.ToString());
						parent.configurationWizardXML.SelectSingleNode(locMod).AppendChild(mod2);
					}
				}
			}
			else
			{
				locMod="//tnet/modules";
				parent.configurationWizardXML.SelectSingleNode(locMod).RemoveAll();
				for (int j=0; j<parent.listPanelTnet2.Length; j++)
				{
					if (parent.listPanelTnet2[j].isChecked())
					{
						nameInstr=parent.listPanelTnet2[j].getProductID();
						XmlElement mod2=parent.configurationWizardXML.CreateElement("module","");
						mod2.SetAttribute("id","",nameInstr);
						mod2.InnerText=Brandy.Instance().GetDevLangName(parent.listPanelTnet2[j].getProductID(), Thread.CurrentThread.CurrentUICulture.ToString());
						parent.configurationWizardXML.SelectSingleNode(locMod).AppendChild(mod2);
					}
				}
			}
		}
		/// <summary>
		/// Removes every existing equipments element in the branch and builds a new one with an
		/// equipment child per selected product, named by product id.
		/// </summary>
		public void setXMLequipments(productImg[] selectedEquipment, bool isBatt)
		{
			//NUOVA REVISIONE
			string locBase="";
			if (isBatt) locBase="//battery"; else locBase="//tnet";
			//aggiornamento equipments
			XmlNodeList list=parent.configurationWizardXML.SelectNodes(locBase+"/equipments");
			for(int k=0; k<list.Count; k++)
			{
				list[k].ParentNode.RemoveChild(list[k]);
			}

			//creo nuovo equipments
			XmlElement esterno=parent.configurationWizardXML.CreateElement("equipments");
			for(int k=0; k<selectedEquipment.Length; k++)
			{
				XmlElement intero=parent.configurationWizardXML.CreateElement("equipment");
				intero.SetAttribute("name","",selectedEquipment[k].getProductID());
				esterno.AppendChild(intero);

				//aggiungo il nuovo
				parent.configurationWizardXML.SelectSingleNode(locBase).AppendChild(esterno);
			}
		}

		/// <summary>
		/// Applies the id mapping and then configures communication with an empty port string. The
		/// id and comName attributes are written and saved whatever setComunication returns. The
		/// comType element must already carry both attributes.
		/// </summary>
		public bool setXMLcom(productImg selected, string strumento, bool isBatt)
		{
			string locCom="";
			if (isBatt) locCom="//battery/comType"; else locCom="//tnet/comType";
			string selectedCom=selected.getProductID();
			if(selectedCom.ToLower(Thread.CurrentThread.CurrentUICulture)=="instrument_018")
			{
				selectedCom="instrument_011";
			}
			//patch attiva problemi regolazioni
			if (selectedCom=="instrument_029" || selectedCom=="instrument_035") selectedCom="instrument_033";
			string comName=Brandy.Instance().GetDevLangName(selectedCom, Thread.CurrentThread.CurrentUICulture.ToString());
			Comunication comunica=new Comunication();
			bool comOK=comunica.setComunication(parent, locCom, selectedCom, "", strumento, false, false);
			//NUOVA REVISIONE
			parent.configurationWizardXML.SelectSingleNode(locCom).Attributes["id"].InnerText=selectedCom;
			parent.configurationWizardXML.SelectSingleNode(locCom).Attributes["comName"].InnerText=comName;
			parent.saveCfgWizardXML();
			return comOK;
		}
		/// <summary>
		/// Writes the id, the localized name and a fixed port "COM1", then saves. It then looks up
		/// the product's comunication node in releaseXML and passes that node's id and com
		/// attributes to setComunication. The product must have that node.
		/// </summary>
		public bool setXMLfixedCom(string Prodname, bool isBatt)
		{
			string locCom="";
			if (isBatt) locCom="//battery/comType"; else locCom="//tnet/comType";
			if(Prodname.ToLower(Thread.CurrentThread.CurrentUICulture)=="instrument_018")
			{
				Prodname="instrument_011";
			}
			string comName=Brandy.Instance().GetDevLangName(Prodname, Thread.CurrentThread.CurrentUICulture.ToString());
			parent.configurationWizardXML.SelectSingleNode(locCom).Attributes["id"].InnerText=Prodname;
			parent.configurationWizardXML.SelectSingleNode(locCom).Attributes["comName"].InnerText=comName;
			parent.configurationWizardXML.SelectSingleNode(locCom).Attributes["com"].InnerText="COM1";
			parent.saveCfgWizardXML();
			XmlNode oneComunication=parent.releaseXML.SelectSingleNode("//products/product[@id=\""+Prodname+"\"]/comunication");
			Comunication comunica=new Comunication();
			bool comOK=comunica.setComunication(parent, locCom, oneComunication.Attributes["id"].InnerText, oneComunication.Attributes["com"].InnerText, Prodname, false, false);
			return comOK;
		}
		/// <summary>
		/// Clears every value in the branch and saves at once, so the file on disk reflects the
		/// erased state before new values are written.
		/// </summary>
		public void eraseConfiguration(bool isBatt)
		{
			string selected;
			if (isBatt) selected="//battery"; else selected="//tnet";
			Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode(selected));
			parent.saveCfgWizardXML();
		}
        #endregion
    }
}
