using System.Xml;

namespace PrineVio
{
    public class Utility
    {
        //viene cancellato il valore di tutti i nodi tranne se ignoreIdInstruments è impostato su TRUE e il nodo 
        //corrisponde all'ID degli instruments
        public static void EraseAllValue(XmlNode node, bool ignoreIdInstruments)
        {
            if (node == null)
                return;
            
            // Element nodes have a null Value, so only text, attribute and similar nodes are
            // blanked. Nodes and attributes are never removed.
            if (node.Value != null)
                node.Value = "";

            if (node.Attributes != null)
            {
                // Only attribute values change, never the collection itself, so enumerating it
                // here is allowed.
                foreach (XmlAttribute attNode in node.Attributes)
                {
                    if (ignoreIdInstruments && attNode.Name == "id") { }
                    else
                    {
                        attNode.Value = "";
                    }
                }
            }

            if (node.ChildNodes != null)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    EraseAllValue(childNode, ignoreIdInstruments);
                }
            }
        }

        /// <summary>
        /// This overload also blanks id attributes.
        /// </summary>
        public static void EraseAllValue(XmlNode node)
        {
            EraseAllValue(node, false);
        }
    }
}
