using System;
using System.Xml;

namespace PrineVio
{
    /// <summary>
    /// Records how an instrument is reached: the port goes into the @com attribute of the
    /// communication node of ConfigurationWizard.xml, which is saved.
    /// </summary>
    public class Comunication
    {
        /// <summary>
        /// Returns false when the communication node is missing from the configuration.
        /// </summary>
        public bool setComunication(WizardForm parent, string xpathComType, string comId, string comPort, string instrumentId, bool isGas, bool isAutodia)
        {
            XmlNode node = parent.configurationWizardXML.SelectSingleNode(xpathComType);
            if (node == null)
            {
                Log.writeLog("setComunication: '" + xpathComType + "' not found for " + instrumentId);
                return false;
            }
            if (!String.IsNullOrEmpty(comPort) && node.Attributes["com"] != null)
                node.Attributes["com"].InnerText = comPort;
            parent.saveCfgWizardXML();
            Log.writeLog("setComunication: " + instrumentId + " through " + comId + " on '" + comPort + "'");
            return true;
        }
    }
}
