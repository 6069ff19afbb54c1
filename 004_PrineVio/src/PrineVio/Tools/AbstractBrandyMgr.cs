using System;
using System.Drawing;

namespace PrineVio.Tools
{
    /// <summary>
    /// Summary description for AbstractBrandyMgr.
    /// </summary>
    public abstract class AbstractBrandyMgr
    {
        /// <summary>
        /// These values are passed as Int32 to the native GetBrandPath, so each must match the
        /// native numbering. Unassigned members count up from the last explicit value:
        /// CSIDL_BRAND_INSTALLDIR_SKINIMAGES is 7, CSIDL_BRAND_COMMONDATADIR_BIN is 258 and
        /// CSIDL_BRAND_COMMONDATADIR_REGXML is 267. Inserting, removing or reordering a member
        /// shifts every implicit value after it. The per-type entries from 280 on are explicit, so
        /// their listing order does not matter.
        /// </summary>
        public enum CSIDL_BRAND
        {
            /// <summary>
            /// 	
            ///			c:\Program Files\blu\ 
            ///			**** installation path of the tool
            /// </summary>
           CSIDL_BRAND_INSTALLDIR_ROOT			= 0,
            /// <summary>
            ///			c:\Program Files\blu\bu or c:\Program Files\blu\bh etc
            ///			**** installation path of the tool
            /// </summary>
           CSIDL_BRAND_INSTALLDIR,
            /// <summary>
            ///			c:\Program Files\blu\bu\Bin
            ///			**** usually tools executibles are placed here
            /// </summary>
           CSIDL_BRAND_INSTALLDIR_BIN,
            /// <summary>
            ///			c:\Program Files\blu\bu\Conf
            ///			**** configuration files
            /// </summary>
           CSIDL_BRAND_INSTALLDIR_CONF,
            /// <summary>
            ///			c:\Program Files\blu\bu\Data
            ///			**** data files
            /// </summary>
           CSIDL_BRAND_INSTALLDIR_DATA,
            /// <summary>
            ///			c:\Program Files\blu\bu\Lang
            ///			**** language files .lang .lip .lyr .ztt
            /// </summary>
           CSIDL_BRAND_INSTALLDIR_LANG,
            /// <summary>
            ///			c:\Program Files\blu\bu\SkinIni
            ///			**** tool skin configuration
            /// </summary>
           CSIDL_BRAND_INSTALLDIR_SKININI,
            /// <summary>
            ///			c:\Program Files\blu\bu\SkinImages
            ///			**** tool skin images
            /// </summary>
           CSIDL_BRAND_INSTALLDIR_SKINIMAGES,

            /// <summary>
            ///			c:\ProgramData\blu\
            ///			**** common data path of the tool
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR			= 257,		//0x0101 
            /// <summary>
            ///			c:\ProgramData\blu\Bin
            ///			**** when both are same( comes from blu/common.conf). this is where the exe lives. check for existance first before
            ///			launching the program .exe
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_BIN ,
            /// <summary>
            ///			c:\ProgramData\blu\Conf
            ///			**** configuration files for each renga
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_CONF,
            /// <summary>
            ///			c:\ProgramData\blu\Data
            ///			**** data files
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_DATA,
            /// <summary>
            ///			c:\ProgramData\blu\Data\Log
            ///			**** data files
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_LOG,
            /// <summary>
            ///			c:\ProgramData\blu\Data\Temp
            ///			**** data files
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_TEMP,
            /// <summary>
            ///			c:\ProgramData\blu\Lang
            ///			**** data files
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_LANG,
            /// <summary>
            ///			c:\ProgramData\blu\{COMPONENT TYPE}/Conf/commonconfig.xml
            ///			**** xml configuration file for common data
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML,				
            /// <summary>
            ///			c:\ProgramData\blu\{COMPONENT TYPE}/Conf/confwizard.xml
            ///			**** xml configuration file for confwizzard data
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML,					
            /// <summary>
            ///			c:\ProgramData\blu\{COMPONENT TYPE}/Data/mpdata.xml
            ///			**** xml configuration file for data XML (used by data manager)
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_DATAXML	,						
            /// <summary>
            ///			c:\ProgramData\blu\Data/mpreg.xml
            ///			**** xml configuration file for MP dynamic TAG ID's
            /// </summary>
           CSIDL_BRAND_COMMONDATADIR_REGXML	,							

            /// CAR
           CSIDL_BRAND_COMMONDATADIR_CAR_COMMONCONFIGXML	= 296,	
            /// TRUCK
           CSIDL_BRAND_COMMONDATADIR_TRUCK_COMMONCONFIGXML	= 312,	
            /// BIKE
           CSIDL_BRAND_COMMONDATADIR_BIKE_COMMONCONFIGXML	= 328,	
            /// AGRI
           CSIDL_BRAND_COMMONDATADIR_AGRI_COMMONCONFIGXML	= 344,	
            /// MARINE
           CSIDL_BRAND_COMMONDATADIR_MARINE_COMMONCONFIGXML	= 360,	
            /// COMMON
           CSIDL_BRAND_COMMONDATADIR_COMMON_COMMONCONFIGXML = 280,	
        }

        /// <summary>
        /// In BrandyMgr_blu, failure is reported through the return value instead of an exception.
        /// String getters give null or "", colours give White or Black, GetID gives -1 and enum
        /// getters give an UNKNOWN member. Callers must test for these.
        /// </summary>
        public abstract bool freeResources();
        public abstract Color GetBackColor();
        public abstract String GetDescription();
        public abstract String GetDevLangName(string instrument, string lang);
        public abstract Color GetForeColor();
        public abstract Int32 GetID();
        public abstract String GetLang();
        public abstract String GetLogoPath();
        public abstract Image GetLogo();
        public abstract String GetRegistryKey();
        /// <summary>
        /// Any Int32 can be cast to CSIDL_BRAND and will compile. Values outside the named members
        /// have no meaning defined here and are passed to the native side unchanged.
        /// </summary>
        public abstract String GetBrandPath(CSIDL_BRAND id);
        /// <summary>
        /// The returned enum value can be one with no named member, because BrandyMgr_blu casts the
        /// native byte straight to the enum.
        /// </summary>
        public abstract INSTALLTYPE GetInstallProductType();
		public abstract ACTIVETYPE GetActiveProductType();
        /// <summary>
        /// The Windows GetDriveType values that the drive browser tells apart.
        /// </summary>
        public enum DRIVE_TYPE
        {
            DRIVE_REMOVABLE = 2,
            DRIVE_FIXED = 3,
            DRIVE_NETWORK = 4,
            DRIVE_CDROM = 5
        }

        public abstract COMPONENT GetComponent();
		public abstract PLATFORM GetPlatform();
        public abstract GAS_COMPLIANT IsMpGasCompliant();
        public abstract GAS_COMPLIANT IsMp2GasCompliant();     
    }
}
