/*
 * Drives the measures branch of the wizard. Step 1 lists the platform's compatible products, step
 * 2 the chosen product's modules or, when it has none, its equipments, and step 3 the modules
 * usable for communication; the set* methods then write the choices into the //measures section of
 * the wizard configuration XML. The lists live on the parent form as listPanelMisure1, 2, 2_1 and
 * 3, and setXMLmodules needs selectedInstrument, which setXMLinstrument sets. The internal-modules
 * id is read as AXONE_3_MOBILE.
 */
using System;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using Gui.Wizard;
using PrineVio.Configurations;

namespace PrineVio
{
    /// <summary>
    /// Classe per gestire il Wizard in modalita misure
    /// </summary>
    public class MisureConf
    {

        /// <summary>
        /// WizardForm
        /// </summary>
        private WizardForm parent;

        /// <summary>
        /// Contiene l' oggetto selezionato dall' utente
        /// </summary>
        public productImg selectedInstrument;

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="parent"></param>
        public MisureConf(WizardForm parent)
        {
            // Only the reference is kept; all lists and both XML documents are fields of the form.
            this.parent = parent;
        }
        /// <summary>
        /// Metodo di caricamento del primo step del wizard
        /// </summary>
        public void GraficaStep1()
        {
            // Compatible instruments and the platform's own modules under measures feed the first
            // measures page.
            string query1 = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/measures/compatibleInstruments/instruments/instrument";
            string query2 = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/measures/modules/module";

            parent.listPanelMisure1 = parent.releaseManager.caricaProdotti(parent.wpMISURE1, query1, query2, parent.listPanelMisure1, "//measures//product[@id!=\"\"]");

            // The loaded array and the measures product path go to getLastConfig_UserProducts,
            // whose return becomes listPanelMisure1.
            parent.listPanelMisure1 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelMisure1, "//measures//product[@id!=\"\"]");
        }        
        /// <summary>
        /// Metodo di caricamento dello step 2 del wizard
        /// </summary>
        public void GraficaStep2(WizardPageLayouted panel, string selectedInstrument)
        {
            // Caso di selezione moduli interni
            if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture) == IDprodotti.MODULI_INTERNI)
            {
                selectedInstrument = IDprodotti.AXONE_3_MOBILE;                
            }

            string query = "//products/product[@id=\"" + selectedInstrument + "\"]/measures/modules/module";
            // Modules fill the given panel and listPanelMisure2, which GraficaStep3 and
            // setXMLmodules read.
            parent.listPanelMisure2 = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, query, parent.listPanelMisure2);
            parent.listPanelMisure2 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelMisure2, "//measures//modules//module");

            // Se il prodotto non ha moduli carica gli equipaggiamenti
            if (parent.releaseXML.SelectNodes(query).Count == 0)
            {
                // When the release XML has no measure modules for the product, equipments are
                // loaded into the same panel instead.
                GraficaStep2_1(panel, selectedInstrument);
            }
        }
        /// <summary>
        /// Metodo di caricamento dello step 2_1 del wizard
        /// </summary>
        public int GraficaStep2_1(WizardPageLayouted panel, string selectedInstrument)
        {
            // Caso di selezione moduli interni
            if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture) == IDprodotti.MODULI_INTERNI)
            {
                // Also mapped here so a direct call works; coming from GraficaStep2 the id is
                // already mapped and this does nothing.
                selectedInstrument = IDprodotti.AXONE_3_MOBILE;
            }


            // Equipments sit under measures/equipments/equipment of the product.
            string query = "//products/product[@id=\"" + selectedInstrument + "\"]/measures/equipments/equipment";
            // Mostra misure
            parent.listPanelMisure2_1 = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, query, parent.listPanelMisure2_1);

            parent.listPanelMisure2_1 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelMisure2_1, "//measures//modules//module");


            // The count comes from the release XML, not from the array; an unknown id or a product
            // with no equipments gives 0.
            return parent.releaseXML.SelectNodes(query).Count;
        }

        /// <summary>
        /// Metodo di caricamento dello step 3 del wizard
        /// </summary>
        public int GraficaStep3(string selectedInstrument)
        {
            // Step 3 always uses the third measures page rather than a panel passed in.
            WizardPageLayouted wpMi = parent.wpMISURE3;
            string query = "//products/product[@id=\"" + selectedInstrument + "\"]/measures/modules/module[@com=\"YES\"]";
            // The step 2 modules in listPanelMisure2 are passed along with the com="YES" query.
            parent.listPanelMisure3 = parent.releaseManager.caricaTipiComuniazione(wpMi, selectedInstrument, query, parent.listPanelMisure2, parent.listPanelMisure3);
            parent.listPanelMisure3 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelMisure3, "//measures//comType");

            // The caller gets the length of the final listPanelMisure3 array.
            return parent.listPanelMisure3.Length;
        }

        /// <summary>
        /// Metodo di scrittura della struttura xml di configurazione
        /// per lo strumento selezionato
        /// </summary>
        public void setXMLinstrument()
        { 
            // The whole //measures section is cleared and saved before the new product is written.
            eraseConfiguration();

            string query = "//measures/product/@name";
            string query1 = "//measures/product/@id";


            parent.configurationWizardXML.SelectSingleNode(query).RemoveAll();
            // The loop stops at the first null entry rather than skipping it: for [a, null, b], b
            // is never looked at; among the entries visited the last checked one wins.
            for (int i = 0; i < parent.listPanelMisure1.Length && parent.listPanelMisure1[i] != null; i++)
            {
                if (parent.listPanelMisure1[i].isChecked() == true)
                {                    
                    string id = parent.listPanelMisure1[i].getProductID();
                    selectedInstrument = parent.listPanelMisure1[i];
                    parent.configurationWizardXML.SelectSingleNode(query).Value = PrineVio.Tools.Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());
                    parent.configurationWizardXML.SelectSingleNode(query1).Value = id;
                    
                }
            }
        }

        /// <summary>
        /// Metodo di scrittura della struttura xml di configurazione
        /// per i moduli da installare
        /// </summary>
        public void setXMLmodules()
        {
            // selectedInstrument must already be set, or this line throws a
            // NullReferenceException.
            string selectedInstrument = this.selectedInstrument.getProductID();
            string query = "//measures/modules";
            // RemoveAll drops all children and attributes, so the module list is rebuilt on each
            // call.
            parent.configurationWizardXML.SelectSingleNode(query).RemoveAll();

            System.Xml.XmlElement elem;
            for (int i = 0; i < parent.listPanelMisure2.Length; i++)
            {
                // Each checked module appends one <module id="...">localized name</module> element
                // in array order.
                if (parent.listPanelMisure2[i].isChecked())
                {
                selectedInstrument = parent.listPanelMisure2[i].getProductID();
                elem = parent.configurationWizardXML.CreateElement("module", "");
                elem.SetAttribute("id", "", selectedInstrument);
                elem.InnerText = PrineVio.Tools.Brandy.Instance().GetDevLangName(parent.listPanelMisure2[i].getProductID(), Thread.CurrentThread.CurrentUICulture.ToString());
                parent.configurationWizardXML.SelectSingleNode(query).AppendChild(elem);
                }
            }            
        }
        
        /// <summary>
        /// Metodo di scrittura della struttura xml di configurazione
        /// per il tipo di comunicazione
        /// </summary>
        public bool setXMLcom(productImg comType, String strumento)
        {            
            string query = "//measures/comType";

            // Both Bluetooth module ids are stored as the link id, and the name is looked up for
            // the mapped id.
            string selId = comType.getProductID();

            //Per evitare di generare configurazioni errate con la vecchia comunicazione modulo bluetooth 
            if ((selId == IDprodotti.MODULO_BLUETOOTH) || (selId == IDprodotti.BLUETOOTH))
                selId = IDprodotti.COLLEGAMENTO_BLUETOOTH;

            string selName = PrineVio.Tools.Brandy.Instance().GetDevLangName(selId, Thread.CurrentThread.CurrentUICulture.ToString());

            //Per i dispositivi bluetooth lasciamo la porta com vuota
            parent.configurationWizardXML.SelectSingleNode("//measures/comType").Attributes["com"].InnerText = "";
            // The communication is set up with an empty port and both flags false, before id and
            // name are written.
            Comunication comunication = new Comunication();
            bool ok = comunication.setComunication(parent, query, selId,
                "", strumento, false,false);

            // Id and name are written after setComunication returns, then the configuration is
            // saved.
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["id"].InnerText = selId;
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["comName"].InnerText = selName;
            parent.saveCfgWizardXML();

            // setMisureIni receives the comType object as given, not the remapped selId.
            parent.releaseManager.setMisureIni(comType, strumento);
            // The result is the bool from setComunication.
            return ok;
        }

        /// <summary>
        /// Sets the communication from the product's comunication node in the release XML, with the
        /// instrument string from the caller.
        /// </summary>
        public bool setXMLfixedCom(string id, string strumento)
        {
            if (id.ToLower(Thread.CurrentThread.CurrentUICulture) == IDprodotti.MODULI_INTERNI) id = IDprodotti.AXONE_3_MOBILE;
            // Null when the product has no comunication element, and the setComunication call
            // below then throws.
            XmlNode nodeCom = parent.releaseXML.SelectSingleNode("//products/product[@id=\"" + id + "\"]/comunication");

            string query = "//measures/comType";
            string name = PrineVio.Tools.Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());

            // The configuration gets the product id, its localized name and the port fixed to
            // "COM1", and is saved first.
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["id"].InnerText = id;
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["comName"].InnerText = name;
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["com"].InnerText = "COM1";

            parent.saveCfgWizardXML();

            Comunication comunication = new Comunication();
            // setComunication receives the release node's id and com, not the values just written.
            bool ok = comunication.setComunication(parent, query, nodeCom.Attributes["id"].InnerText, nodeCom.Attributes["com"].InnerText,
                strumento, false, false);

            return ok;

        }
        /// <summary>
        /// Metodo di eliminazione della struttura di configurazione
        /// </summary>
        public void eraseConfiguration()
        {
            string query = "//measures";
            // Utility.EraseAllValue empties the measures node, and the immediate save makes the
            // cleared state persist.
            Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode(query));
            parent.saveCfgWizardXML();
        }

    }
}
