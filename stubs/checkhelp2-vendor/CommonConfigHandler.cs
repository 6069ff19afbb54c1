// Stand-in for the vendor library CommonConfigHandler: the application size is the width and
// height attributes of the <applicationSize> element of the common config XML; a missing file,
// element or value gives the fallback size.
using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace CommonConfigHandler
{
    public static class CommonConfigHandler
    {
        public static Size GetApplicationSize(int width, int height, string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xml);
                XmlElement size = (XmlElement)doc.SelectSingleNode("//applicationSize");
                return new Size(Convert.ToInt32(size.GetAttribute("width")), Convert.ToInt32(size.GetAttribute("height")));
            }
            catch (Exception e) when (e is IOException || e is XmlException || e is NullReferenceException || e is FormatException)
            {
                return new Size(width, height);
            }
        }
    }
}
