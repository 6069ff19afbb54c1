using System.Threading;
using Gui.Wizard;
using PrineVio.Tools;

namespace PrineVio
{
    /// <summary>
    /// Classe per gestire il Wizard in modalita oscilloscopio
    /// </summary>
    public class OscilloConf
    {
        private WizardForm parent;

        public OscilloConf(WizardForm parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Loads the platform's compatible oscilloscopes and modules, then ticks the saved one.
        /// </summary>
        public void GraficaStep1()
        {
            string query1 = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/oscillo/compatibleInstruments/instruments/instrument";
            string query2 = "//products/product[@id=\"" + parent.instrumentPlatform + "\"]/oscillo/modules/module";
            parent.listPanelOscillo1 = parent.releaseManager.caricaProdotti(parent.wpOscillo1, query1, query2, parent.listPanelOscillo1, "//oscillo//product[@id!=\"\"]");
            parent.listPanelOscillo1 = parent.releaseManager.getLastConfig_UserProducts(parent.listPanelOscillo1, "//oscillo//product[@id!=\"\"]");
        }

        /// <summary>
        /// Writes the chosen oscilloscope's id and name into the oscillo section and saves it.
        /// </summary>
        public void setXMLinstrument(productImg selected)
        {
            eraseConfiguration();
            string id = selected.getProductID();
            parent.configurationWizardXML.SelectSingleNode("//oscillo/product/@id").Value = id;
            parent.configurationWizardXML.SelectSingleNode("//oscillo/product/@name").Value = Brandy.Instance().GetDevLangName(id, Thread.CurrentThread.CurrentUICulture.ToString());
            parent.saveCfgWizardXML();
        }

        /// <summary>
        /// Clears the oscilloscope section of the configuration and saves it.
        /// </summary>
        public void eraseConfiguration()
        {
            Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode("//oscillo"));
            parent.saveCfgWizardXML();
        }
    }
}
