// Stand-in for the vendor library BrandyManagerLite (managed brand values and folders): only the
// members 001 calls. Values and folders come from the brand root shared by every part's stand-in
// (stubs/Shared/BrandRoot.cs): the install dir is <root>/install, the data dir <root>/commondata,
// and each vehicle type's dirs a subfolder of those named after it.
using System;
using System.Drawing;
using System.IO;

namespace BrandyManagerLite
{
    public class BrandyLitePaths
    {
        public BrandyLitePaths(string root)
        {
            Data = Path.Combine(root, "Data");
            Conf = Path.Combine(root, "Conf");
            Lang = Path.Combine(root, "Lang");
            Log = Path.Combine(Data, "Log");
            CommonConfigXml = Path.Combine(Conf, "commonconfig.xml");
        }

        public string Data { get; private set; }
        public string Conf { get; private set; }
        public string Lang { get; private set; }
        public string Log { get; private set; }
        public string CommonConfigXml { get; private set; }
    }

    public interface IBrandyLiteMgr
    {
        int Get_ID();
        string Get_Component();
        string Get_Platform();
        string Get_Application();
        Color Get_BackColor();
        Color Get_ForeColor();
        string Get_Component_Name();
        bool Is_Embedded_Platform();
        bool Is_MpGas_Compliant();
        bool Is_MpGas2_Compliant();
        string Get_Lang();
        Image Get_Logo();
        string Get_Logo_Path();
        BrandyLitePaths Get_Current_InstallDir_Paths();
        BrandyLitePaths Get_Common_InstallDir_Paths();
        BrandyLitePaths Get_Car_InstallDir_Paths();
        BrandyLitePaths Get_Truck_InstallDir_Paths();
        BrandyLitePaths Get_Bike_InstallDir_Paths();
        BrandyLitePaths Get_Agri_InstallDir_Paths();
        BrandyLitePaths Get_Marine_InstallDir_Paths();
        BrandyLitePaths Get_Current_DataDir_Paths();
        BrandyLitePaths Get_Common_DataDir_Paths();
        BrandyLitePaths Get_Car_DataDir_Paths();
        BrandyLitePaths Get_Truck_DataDir_Paths();
        BrandyLitePaths Get_Bike_DataDir_Paths();
        BrandyLitePaths Get_Agri_DataDir_Paths();
        BrandyLitePaths Get_Marine_DataDir_Paths();
        void Free_Resources();
    }

    public class BrandyLiteRALMETEC4Mgr : IBrandyLiteMgr
    {
        static BrandyLitePaths Paths(string dir, params string[] sub) { return new BrandyLitePaths(Path.Combine(BrandRoot.Path, dir, Path.Combine(sub))); }

        public int Get_ID() { return Convert.ToInt32(BrandRoot.Value("id", "0")); }
        public string Get_Component() { return BrandRoot.Value("component", "CAR"); }
        public string Get_Platform() { return BrandRoot.Value("platform", "PC"); }
        public virtual string Get_Application() { return "RALMETEC4"; }
        public Color Get_BackColor() { return Color.White; }
        public Color Get_ForeColor() { return Color.Black; }
        public string Get_Component_Name() { return Get_Component(); }
        public bool Is_Embedded_Platform() { return Get_Platform() != "PC"; }
        public bool Is_MpGas_Compliant() { return false; }
        public bool Is_MpGas2_Compliant() { return false; }
        public string Get_Lang() { return BrandRoot.Value("lang", "en-GB"); }
        public string Get_Logo_Path() { return Path.Combine(BrandRoot.Path, "install", "SkinImages", "logo.png"); }
        public Image Get_Logo() { return File.Exists(Get_Logo_Path()) ? Image.FromFile(Get_Logo_Path()) : null; }
        public BrandyLitePaths Get_Current_InstallDir_Paths() { return Paths("install"); }
        public BrandyLitePaths Get_Common_InstallDir_Paths() { return Paths("install"); }
        public BrandyLitePaths Get_Car_InstallDir_Paths() { return Paths("install", "CAR"); }
        public BrandyLitePaths Get_Truck_InstallDir_Paths() { return Paths("install", "TRUCK"); }
        public BrandyLitePaths Get_Bike_InstallDir_Paths() { return Paths("install", "BIKE"); }
        public BrandyLitePaths Get_Agri_InstallDir_Paths() { return Paths("install", "AGRI"); }
        public BrandyLitePaths Get_Marine_InstallDir_Paths() { return Paths("install", "MARINE"); }
        public BrandyLitePaths Get_Current_DataDir_Paths() { return Paths("commondata"); }
        public BrandyLitePaths Get_Common_DataDir_Paths() { return Paths("commondata"); }
        public BrandyLitePaths Get_Car_DataDir_Paths() { return Paths("commondata", "CAR"); }
        public BrandyLitePaths Get_Truck_DataDir_Paths() { return Paths("commondata", "TRUCK"); }
        public BrandyLitePaths Get_Bike_DataDir_Paths() { return Paths("commondata", "BIKE"); }
        public BrandyLitePaths Get_Agri_DataDir_Paths() { return Paths("commondata", "AGRI"); }
        public BrandyLitePaths Get_Marine_DataDir_Paths() { return Paths("commondata", "MARINE"); }
        public void Free_Resources() { }
    }

    /// <summary>The brand manager of blu mode: the same brand root.</summary>
    public class BrandyMSSMgr : BrandyLiteRALMETEC4Mgr
    {
        public override string Get_Application() { return "MSS"; }
    }

    /// <summary>The brand values as the program copies them.</summary>
    public class BrandyLiteVariable
    {
        public int BRAND_ID { get; set; }
        public string BRAND_Component { get; set; }
        public string BRAND_Platform { get; set; }
        public string BRAND_Logo_ID { get; set; }
        public string BRAND_Application { get; set; }
        public Color BRAND_BackColor { get; set; }
        public string BRAND_Component_Name { get; set; }
        public Color BRAND_ForeColor { get; set; }
        public bool BRAND_Is_Embedded_Platform { get; set; }
        public bool BRAND_Is_MpGas_Compliant { get; set; }
        public bool BRAND_Is_MpGas2_Compliant { get; set; }
        public string BRAND_Lang { get; set; }
        public Image BRAND_Logo { get; set; }
        public string BRAND_Logo_Path { get; set; }
        public BrandyLitePaths BRAND_Current_InstallDir_Paths { get; set; }
        public string BRAND_Current_InstallDir_Data_Application_Path { get; set; }
        public string BRAND_Current_InstallDir_Conf_Application_Path { get; set; }
        public string BRAND_Current_InstallDir_Images_Path { get; set; }
        public BrandyLitePaths BRAND_Common_InstallDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Car_InstallDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Truck_InstallDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Bike_InstallDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Agri_InstallDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Marine_InstallDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Current_DataDir_Paths { get; set; }
        public string BRAND_Current_DataDir_Data_Application_Path { get; set; }
        public string BRAND_Current_DataDir_Conf_Application_Path { get; set; }
        public BrandyLitePaths BRAND_Common_DataDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Car_DataDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Truck_DataDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Bike_DataDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Agri_DataDir_Paths { get; set; }
        public BrandyLitePaths BRAND_Marine_DataDir_Paths { get; set; }
        public string BRAND_Layout_XML { get; set; }
        public string BRAND_Layout_LandPort_XML_Landscape_LTR { get; set; }
        public string BRAND_Layout_LandPort_XML_Portrait_LTR { get; set; }
        public string BRAND_Layout_LandPort_XML_Landscape_RTL { get; set; }
        public string BRAND_Layout_LandPort_XML_Portrait_RTL { get; set; }
    }
}
