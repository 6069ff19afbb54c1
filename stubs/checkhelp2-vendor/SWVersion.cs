// Stand-in for the vendor library SWVersion: only the members 001 names. A version file holds the
// version number as text; a missing or unreadable file gives an invalid version, or 0.
using System;
using System.IO;

namespace SWVersion
{
    public class SWVersion
    {
        public bool IS_Valid { get; private set; }
        public int Version { get; private set; }

        public static SWVersion GetSWVersion(string file)
        {
            int version = ReadNumber(file);
            return new SWVersion { Version = version, IS_Valid = version > 0 };
        }

        public static int GetAlfaVersion(string file) { return ReadNumber(file); }
        public static int GetBetaVersion(string file) { return ReadNumber(file); }

        static int ReadNumber(string file)
        {
            int number;
            return File.Exists(file) && Int32.TryParse(File.ReadAllText(file).Trim(), out number) ? number : 0;
        }
    }
}
