// Stand-in for the vendor brand library brandymanagernet20-3.1.dll (BrandyManager.BrandyRALMETEC4Mgr),
// which 003 loads by reflection. It answers the brand folders from one brand root shared by every
// part's stand-in: the folder named by the environment variable BRAND_ROOT, else "brand" one level
// above the program. Layout: <root>/install/{Bin,Conf,Data,Lang,SkinIni,SkinImages} and
// <root>/commondata/{Bin,Conf,Data,Data/Log,Data/Temp,Lang}. Each folder is created when asked for.
using System;
using System.IO;

namespace BrandyManager
{
    public class BrandyRALMETEC4Mgr
    {
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("BRAND_ROOT");
                if (String.IsNullOrEmpty(root))
                    root = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')), "brand");
                return Path.GetFullPath(root);
            }
        }

        static string Folder(params string[] parts)
        {
            string path = Path.Combine(Root, Path.Combine(parts));
            Directory.CreateDirectory(path);
            return path;
        }

        public string Get_InstallDir_Conf() { return Folder("install", "Conf"); }
        public string Get_InstallDir_Data() { return Folder("install", "Data"); }
        public string Get_DataDir_Log() { return Folder("commondata", "Data", "Log"); }
        public string Get_DataDir_Temp() { return Folder("commondata", "Data", "Temp"); }
        public string Get_DataDir_Conf() { return Folder("commondata", "Conf"); }
    }
}
