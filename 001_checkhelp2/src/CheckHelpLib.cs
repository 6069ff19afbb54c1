/*
 * Finds help manuals for a language and a numeric code by searching a "doc" folder under either
 * the install or the data language path. It keeps only the files that Manual.IsValidForCode
 * accepts for that code. GetLatestManualFromList then picks the newest manual that is not newer
 * than a given software version. Both search methods create the doc folder when it is absent, so a
 * fresh folder yields an empty list instead of an error. GetLatestManualFromList sorts and trims
 * the list it is handed in place, so the caller's list changes too.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace checkhelp2
{
    class CheckHelpLib
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private const string manuals_search_pattern = "manual_{0}_*{1}*_*.*.*";

        public List<Manual> GetInstallDirManualList(string lang, string ralmetec4_code)
        {
			List<Manual> manual_list = new List<Manual>();

            string jalvefenDocInstallDir = Path.Combine(Program.brandyLiteVariable.BRAND_Current_InstallDir_Paths.Lang, "doc");

            if (!Directory.Exists(jalvefenDocInstallDir))
            {
                Directory.CreateDirectory(jalvefenDocInstallDir);

                System.Threading.Thread.Sleep(100);
            }

            // For example, lang "en" and code 12 give "manual_en_*12*_*.*.*". The wildcards let
            // the code stand among others ("12.34"); IsValidForCode then drops other codes such
            // as 120.
            string actual_manuals_pattern = string.Format(manuals_search_pattern, lang, ralmetec4_code);

            string[] manual_name_list = Directory.GetFiles(jalvefenDocInstallDir,
                actual_manuals_pattern);

            foreach (string manual_name in manual_name_list)
            {
                Manual manual = new Manual(manual_name);
                if (manual.IsValidForCode(ralmetec4_code))
                    manual_list.Add(manual);
            }

            return manual_list;
        }

        /// <summary>
        /// Same search and filtering as GetInstallDirManualList, but rooted at the data directory's
        /// language path instead of the install one.
        /// </summary>
        public List<Manual> GetDataDirManualList(string lang, string ralmetec4_code)
        {
			List<Manual> manual_list = new List<Manual>();

            string jalvefenDocDataDir = Path.Combine(Program.brandyLiteVariable.BRAND_Current_DataDir_Paths.Lang, "doc");

            if (!Directory.Exists(jalvefenDocDataDir))
            {
                Directory.CreateDirectory(jalvefenDocDataDir);

                System.Threading.Thread.Sleep(100);
            }

            string actual_manuals_pattern = string.Format(manuals_search_pattern, lang, ralmetec4_code);

            string[] manual_name_list = Directory.GetFiles(jalvefenDocDataDir,
                actual_manuals_pattern);

            foreach (string manual_name in manual_name_list)
            {
                Manual manual = new Manual(manual_name);
                if (manual.IsValidForCode(ralmetec4_code))
                    manual_list.Add(manual);
            }

            return manual_list;
        }

        /// <summary>
        /// Sorts ascending by Version and then by Revision, removes entries whose Version is
        /// greater than sw_version, and returns the last one left. For example, versions 1200, 1300
        /// and 1400 with sw_version "1300" drop 1400 and return the 1300 manual with the highest
        /// revision. An empty result gives a new default Manual.
        /// </summary>
        public Manual GetLatestManualFromList(List<Manual> manual_list, string sw_version)
        {
            manual_list.Sort((Manual m1, Manual m2) =>
            {
                int result = m1.Version.CompareTo(m2.Version);

                if (result == 0)
                {
                    return m1.Revision.CompareTo(m2.Revision);
                }
                return result;
            });

            // sw_version is parsed with Convert.ToUInt32, so a non-numeric value throws here after
            // the list has already been sorted.
            manual_list.RemoveAll(m => m.Version.CompareTo(Convert.ToUInt32(sw_version)) > 0);

            if (manual_list.Count > 0)
            {
                return manual_list[manual_list.Count - 1];
            }
            else
            {
                return new Manual();
            }
        }
    }
}
