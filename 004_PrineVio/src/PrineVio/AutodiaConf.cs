/*
 * Drives the autodiagnosis branch of the wizard. It fills the product, module and communication
 * pick lists on the WizardForm from the release XML, then writes the user's checks into the
 * //autodiagnosis section of the wizard configuration XML. The lists (prodAutodia, modAutodia,
 * comAutodia) and both XML documents live on the parent form; this class adds only
 * selectedInstrument, set by setXMLinstrument or useModules, which setXMLmodules reads and so must
 * follow one of them. The internal-modules id is looked up as the AXONE_3_MOBILE product whenever
 * modules or a fixed communication are read.
 */
using System;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using Gui.Wizard;

using PrineVio.Configurations;

namespace PrineVio
{
    /// <summary>
    /// Classe che gestisce il wizard in modalita Autodiagnosi
    /// </summary>
    public class AutodiaConf
    {
        /// <summary>
        /// WizardForm
        /// </summary>
        private WizardForm parent;

        /// <summary>
        /// Id dello strumento
        /// </summary>
        public productImg selectedInstrument;

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="parent"></param>
        public AutodiaConf(WizardForm parent)
        {
            // Only the reference is kept, so every array this class replaces, such as modAutodia
            // or comAutodia, is seen at once by the form and by the other configuration code.
            this.parent = parent;
        }

        /// <summary>
        /// Metodo che carica le immagini dei moduli 
        /// per lo strumento indicato
        /// </summary>
        public void loadModulesImages(WizardPageLayouted panel, string selectedInstrument)
        {

            // Caso di selezione Moduli Interni
            if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture) == IDprodotti.MODULI_INTERNI)
            {
                // The compare lowercases the input, so "INSTRUMENT_018" also matches; modules are
                // then read from the AXONE_3_MOBILE product.
                selectedInstrument = IDprodotti.AXONE_3_MOBILE;
            }


            // The id is put between double quotes in the XPath predicate, e.g. instrument_011
            // gives //products/product[@id="instrument_011"]/autodiagnosis/modules/module.
            string query = "//products/product[@id=\"" + selectedInstrument + "\"]/autodiagnosis/modules/module";
            // Carica le immagini
            parent.modAutodia = parent.releaseManager.caricaModuli_kit(panel, selectedInstrument, query, parent.modAutodia);

            // The freshly loaded array goes to getLastConfig_UserProducts together with the
            // configuration's module path, and its return value replaces modAutodia, so both calls
            // write back to the same field.
            parent.modAutodia = parent.releaseManager.getLastConfig_UserProducts(parent.modAutodia, "//autodiagnosis//modules//module");
        }

        /// <summary>
        /// Metodo che carica le immagini dei prodotti compatibili 
        /// </summary>
        public void loadProductsImages()
        {
            // Two queries on the platform product: the instruments listed as compatible for
            // autodiagnosis, and the platform's own autodiagnosis modules.
            string query1 = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/autodiagnosis/compatibleInstruments/instruments/instrument";
            string query2 = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/autodiagnosis/modules/module";

            // The last argument selects configured products whose id attribute is not empty; the
            // returned array replaces prodAutodia, which setXMLinstrument later scans for the
            // checked entry.
            parent.prodAutodia = parent.releaseManager.caricaProdotti(parent.wpAUTODIAGNOSIS_1, query1, query2, parent.prodAutodia, "//autodiagnosis//product[@id!=\"\"]");
        }

        /// <summary>
        /// Metodo che carica le immagini dei moduli di comunicazione 
        /// indicati
        /// </summary>
        public int loadComunicationImages(WizardPageLayouted panel, string selectedInstrument)
        {
            // Only modules flagged com="YES" are offered as communication types for this
            // instrument.
            string query = "//products/product[@id=\"" + selectedInstrument + "\"]/autodiagnosis/modules/module[@com=\"YES\"]";

            // Carica le immagini
            parent.comAutodia = parent.releaseManager.caricaTipiComuniazione(panel, selectedInstrument, query,
                                                                            parent.modAutodia, parent.comAutodia);

            // The current modAutodia, as filled by loadModulesImages, was passed in above; the
            // result is again run through getLastConfig_UserProducts with the configuration's
            // comType path.
            parent.comAutodia = parent.releaseManager.getLastConfig_UserProducts(parent.comAutodia, "//autodiagnosis//comType");
            // The caller gets the length of the final comAutodia array as returned by
            // getLastConfig_UserProducts.
            return parent.comAutodia.Length;
        }

        /// <summary>
        /// Metodo che ritorna true se lo strumento selezionato 
        /// dispone della lista moduli
        /// </summary>
        public bool useModules()
        {

            // ID dello stringa selezionata
            string selectedInstrument = this.selectedInstrument.getProductID();

            // Caso modulo interno
            if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture) == IDprodotti.MODULI_INTERNI)
            {
                // For internal modules the product used is the platform, its id read back from the
                // release node matched by instrumentPlatform; if that node is missing,
                // SelectSingleNode returns null and this line throws a NullReferenceException.
                string proID = parent.releaseXML.SelectSingleNode("//products/product[@id=\"" +
                                                                       parent.instrumentPlatform + "\"]").Attributes["id"].InnerText;

                // The theme path for size 40 is loaded with Image.FromFile, which throws if the
                // file is not there.
                Image img = Image.FromFile(PrineVio.Tools.Theme.Instance().GetPathImage(proID, 40));

                // The field is replaced with a productImg for the platform, so later calls such as
                // setXMLmodules see the platform id; the local id is updated too so the count
                // below uses it.
                this.selectedInstrument = new productImg(proID, img, parent.instrumentPlatform,
                    true, parent, false, false, true);
                selectedInstrument = proID;
            }

            // The modules are counted under the product in use: for the internal modules, the
            // platform that replaced them.
            int modules = parent.releaseXML.SelectNodes("//products/product[@id=\"" +
                                                        selectedInstrument + "\"]/autodiagnosis/modules/module").Count;
            // Any module node at all gives true; zero nodes, including an id absent from the
            // release XML, gives false.
            if (modules > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Scrive nel file di configurazione wizard la strumento 
        /// di default
        /// </summary>
        public void setXMLinstrument()
        {
            // eraseConfiguration clears and saves the whole //autodiagnosis section first, so
            // modules and communication settings from an earlier choice do not survive a new
            // product.
            eraseConfiguration();


            string query = "//autodiagnosis/product/@id";
            string query1 = "//autodiagnosis/product/@name";
            string query2 = "//autodiagnosis/europrobe/@checked";

            // RemoveAll on the selected attribute clears its value; if the attribute is not in the
            // configuration, SelectSingleNode returns null and this throws.
            parent.configurationWizardXML.SelectSingleNode(query1).RemoveAll();
            parent.configurationWizardXML.SelectSingleNode(query2).RemoveAll();

            string name;
            // Null entries are skipped; with several products checked each overwrites the last, so
            // the final checked entry in array order wins, and with none checked the name stays
            // empty.
            for (int i = 0; i < parent.prodAutodia.Length; i++)
            {
                if (parent.prodAutodia[i] != null && parent.prodAutodia[i].isChecked())
                {
                    // The display name is localized through Brandy using the current UI culture
                    // name, e.g. "it-IT".
                    name = PrineVio.Tools.Brandy.Instance().GetDevLangName(parent.prodAutodia[i].getProductID(), Thread.CurrentThread.CurrentUICulture.ToString());
                    selectedInstrument = parent.prodAutodia[i];
                    parent.configurationWizardXML.SelectSingleNode(query1).Value = name;
                    // These edits stay in memory; only eraseConfiguration above has saved, so they
                    // reach disk on a later saveCfgWizardXML, such as the one in setXMLcom.
                    parent.configurationWizardXML.SelectSingleNode(query).Value = parent.prodAutodia[i].getProductID();

                }
            }
        }
        /// <summary>
        /// Scrive nel file di configurazione wizard i moduli da installare
        /// </summary>
        public void setXMLmodules()
        {

            // ID dello stringa selezionata
            string selectedInstrument = this.selectedInstrument.getProductID();


            // Caso modulo interno
            if (selectedInstrument.ToLower(Thread.CurrentThread.CurrentUICulture) == IDprodotti.MODULI_INTERNI)
            {
                selectedInstrument = IDprodotti.AXONE_3_MOBILE;
            }

            // Query di selezione


            string query = "//autodiagnosis/modules";
            // RemoveAll drops every child and attribute of the modules node, so the list is
            // rebuilt from nothing on each call.
            parent.configurationWizardXML.SelectSingleNode(query).RemoveAll();


            System.Xml.XmlElement elem;
            // Each checked module appends one <module id="...">localized name</module> element in
            // array order; with two of five checked, two elements result.
            for (int i = 0; i < parent.modAutodia.Length; i++)
            {
                if (parent.modAutodia[i].isChecked())
                {
                    selectedInstrument = parent.modAutodia[i].getProductID();
                    elem = parent.configurationWizardXML.CreateElement("module", "");
                    elem.SetAttribute("id", "", selectedInstrument);
                    elem.InnerText = PrineVio.Tools.Brandy.Instance().GetDevLangName(parent.modAutodia[i].getProductID(), Thread.CurrentThread.CurrentUICulture.ToString());
                    parent.configurationWizardXML.SelectSingleNode(query).AppendChild(elem);
                }
            }

        }
        /// <summary>
        /// Setta la comunicazione nel file di configurazione wizard e 
        /// la scrive nei file ini
        /// </summary>
        /// <param name="com"></param>
        /// <param name="strumento"></param>
        /// <returns></returns>
        public bool setXMLcom(string com, string strumento)
        {

            // Written only when debug mode is on (see Log).
            Log.writeLog("setXMLcom()");


            string query = "//autodiagnosis/comType";
            string id = "";
            string name = "";
            // As in setXMLinstrument, the last checked entry wins; with none checked, id and name
            // stay "" and are still written below.
            for (int i = 0; i < parent.comAutodia.Length; i++)
            {
                if (parent.comAutodia[i].isChecked())
                {
                    id = parent.comAutodia[i].getProductID();
                    // Both Bluetooth module ids are stored as the Bluetooth link id
                    // COLLEGAMENTO_BLUETOOTH, and the name is looked up for that mapped id.
                    if ((id == IDprodotti.MODULO_BLUETOOTH) || (id == IDprodotti.BLUETOOTH)) id = IDprodotti.COLLEGAMENTO_BLUETOOTH;
                    name = PrineVio.Tools.Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());
                }
                

            }
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["id"].InnerText = id;
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["comName"].InnerText = name;

            // The new id and name are saved before the communication is set up.
            parent.saveCfgWizardXML();


            Comunication comunication = new Comunication();
            // The port and instrument strings are passed through unchanged, and the bool from
            // setComunication is what the caller gets.
            bool ok = comunication.setComunication(parent, query, id, com, strumento, false, true);

            return ok;

        }


        /// <summary>
        /// Sets the communication from the product's own comunication node in the release XML
        /// instead of a user choice, mapping internal modules to AXONE_3_MOBILE first.
        /// </summary>
        public bool setXMLfixedCom(string ProdID)
        {
            if (ProdID.ToLower(Thread.CurrentThread.CurrentUICulture) == IDprodotti.MODULI_INTERNI) ProdID = IDprodotti.AXONE_3_MOBILE;
            string name = PrineVio.Tools.Brandy.Instance().GetDevLangName(ProdID, Thread.CurrentThread.CurrentUICulture.ToString());
            // SelectSingleNode returns null when the product has no comunication element, and the
            // setComunication call below then throws.
            XmlNode nodeCom = parent.releaseXML.SelectSingleNode("//products/product[@id=\"" + ProdID + "\"]/comunication");

            string query = "//autodiagnosis/comType";

            // The configuration gets the product id, its localized name and the port fixed to
            // "COM1", and is saved before the communication is set up.
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["id"].InnerText = ProdID;
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["comName"].InnerText = name;
            parent.configurationWizardXML.SelectSingleNode(query).Attributes["com"].InnerText = "COM1";

            parent.saveCfgWizardXML();

            Comunication comunication = new Comunication();
            // setComunication receives the id and com attributes of the release node, not the
            // values just written into the configuration.
            bool ok = comunication.setComunication(parent, query, nodeCom.Attributes["id"].InnerText, nodeCom.Attributes["com"].InnerText,
                ProdID, false, true);

            return ok;

        }
        /// <summary>
        /// Azzera tutta la configurazione wizard
        /// </summary>
        public void eraseConfiguration()
        {
            string query = "//autodiagnosis";
            // Utility.EraseAllValue empties the autodiagnosis node and the save right after makes
            // the cleared state persist even if nothing new is written.
            Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode(query));
            parent.saveCfgWizardXML();
        }

    }
}
