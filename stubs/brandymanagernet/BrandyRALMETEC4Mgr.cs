// Stand-in for the vendor brand library brandymanagernet20-3.1.dll (BrandyManager.BrandyRALMETEC4Mgr),
// which 003 loads by reflection. It answers the brand folders from the brand root shared by every
// part's stand-in (stubs/Shared/BrandRoot.cs).
namespace BrandyManager
{
    public class BrandyRALMETEC4Mgr
    {
        static string Folder(params string[] parts) { return BrandRoot.Folder(parts); }

        public string Get_InstallDir_Conf() { return Folder("install", "Conf"); }
        public string Get_InstallDir_Data() { return Folder("install", "Data"); }
        public string Get_DataDir_Log() { return Folder("commondata", "Data", "Log"); }
        public string Get_DataDir_Temp() { return Folder("commondata", "Data", "Temp"); }
        public string Get_DataDir_Conf() { return Folder("commondata", "Conf"); }
    }
}
