using Gui.Wizard;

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
        /// Clears the oscilloscope section of the configuration and saves it.
        /// </summary>
        public void eraseConfiguration()
        {
            Utility.EraseAllValue(parent.configurationWizardXML.SelectSingleNode("//oscillo"));
            parent.saveCfgWizardXML();
        }
    }
}
