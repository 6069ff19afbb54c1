using System;

namespace ConvertToUTF8
{
    public class XmlConverter
    {
        #region Constructors
        public XmlConverter()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes sourcefile + ".tmp" (a.xml becomes a.xml.tmp) in UTF-8 with a byte order mark,
        /// and leaves the source unchanged.
        /// </summary>
        public void ANSItoUTF8(String sourcefile)
        {
            String destfile = sourcefile + ".tmp";
            System.IO.FileInfo source = new System.IO.FileInfo(sourcefile);

            if (source.Exists)
            {
                Console.WriteLine("ANSItoUTF8 Load: " + sourcefile);

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // Loading does not resolve external DTDs or entities. A malformed file throws here,
                // before any file is opened.
                doc.XmlResolver = null;
                doc.Load(sourcefile);

                System.IO.StreamReader sr = new System.IO.StreamReader(sourcefile, System.Text.Encoding.Default);

                // A file whose bytes all decode as UTF-8 is UTF-8 already, with or without a byte
                // order mark.
                bool isUTF8 = true;
                try { new System.Text.UTF8Encoding(false, true).GetString(System.IO.File.ReadAllBytes(sourcefile)); }
                catch (System.Text.DecoderFallbackException) { isUTF8 = false; }

                if (!isUTF8)
                {
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(destfile, false, System.Text.Encoding.UTF8);

                    // The XML declaration's text is replaced wherever it appears verbatim in the
                    // raw file; a file without one is read as UTF-8 anyway.
                    String oldHeader = doc.FirstChild.InnerText;

                    String newHeader = "version=\"1.0\" encoding=\"UTF-8\"";

                    string result = sr.ReadToEnd();
                    if (doc.FirstChild is System.Xml.XmlDeclaration)
                        result = result.Replace(oldHeader, newHeader);

                    sw.Write(result);

                    sw.Close();

                    Console.WriteLine("ANSItoUTF8 eseguita correttamente sul file: " + destfile);
                }
                else
                {
                    Console.WriteLine("ANSItoUTF8 non necessaria sul file: " + sourcefile);
                }

                sr.Close();
            }
        }

        public void ReplaceFile(String source, String dest)
        {
            System.IO.FileInfo fInfo = new System.IO.FileInfo(source);
            System.IO.FileInfo destInfo = new System.IO.FileInfo(dest);

            if (fInfo.Exists)
            {
                // MoveTo fails if dest exists, so dest is deleted first; a missing source leaves
                // dest untouched.
                if (destInfo.Exists)
                    destInfo.Delete();

                fInfo.MoveTo(dest);

                Console.WriteLine(dest + " conversione terminata con successo");
                Console.WriteLine("");
            }
        }
        #endregion

    }


}
