/*
 * Writes timestamped lines to wizard.log in the brand's common log folder, only while
 * WizardForm.modedebug is set; the writer is opened lazily on the first logged line.
 */
using System;
using System.IO;

using PrineVio.Tools;

namespace PrineVio
{
    public class Log
    {
        private static StreamWriter log =null;
        private static StreamWriter instance()
        {
            if (log == null)
            {
                string path = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.
                    CSIDL_BRAND_COMMONDATADIR_LOG);

                // false overwrites, so each run starts a fresh file; AutoFlush writes every line
                // to disk at once.
                log = new StreamWriter(Path.Combine(path, "wizard.log"),
                    false);
                log.AutoFlush = true;
            }
            return log;
        }


        public static void writeLog(string s)
        {
            if (WizardForm.modedebug)
            {
                DateTime now = DateTime.Now;
                // Fields are not zero-padded: 9:05:03 prints as 9:5:3.
                string prefix = "[" + now.Year + "." + now.Month + "." + now.Day + "-" + now.Hour + ":" + now.Minute + ":" + now.Second + "]";

                instance().WriteLine(prefix + " " + s);
            }
        }
    }
}
