/*
 * Exposes brand details such as description, ID, logo, language, colors, registry key, brand
 * folders and product flags by calling native branding functions through P/Invoke. Each public
 * override sets up a byte or a StringBuilder buffer, calls the static extern of the same name and
 * converts what it gets back. The native functions report success with a nonzero byte and write
 * strings into a buffer whose size the caller passes. On a zero result or an exception, every
 * wrapper except GetDevLangName and freeResources logs and returns a fallback value instead of
 * throwing. The class keeps no fields, so each call asks the native side again.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.Text;

using Gui.Wizard;

namespace PrineVio.Tools
{
	/// <summary>
	/// Summary description for BrandyMgr_blu.
	/// </summary>
	public class BrandyMgr_blu: AbstractBrandyMgr
	{
        /// <summary>
        /// import the methods that will be used.
        /// </summary>
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetID(ref byte id);
        /// <summary>
        /// The string imports take a StringBuilder plus its length in characters. With
        /// CharSet.Unicode the builder is marshalled as a wide-character buffer for the native side
        /// to fill, and the wrappers pass Capacity so the native side knows how much room there is.
        /// </summary>
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetDescription(StringBuilder str,Int32 len);
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetLogoEx(StringBuilder str, Int32 len);
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetLogo(StringBuilder str,Int32 len);
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetLang(StringBuilder str,Int32 len);
        /// <summary>
        /// One call returns both colors by reference: the text color in the first argument and the
        /// background in the second.
        /// </summary>
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetClockColor(ref uint clrText,ref uint clrBk);
        /// <summary>
        /// Unlike the other imports, this one returns bool, which by default is marshalled as a
        /// 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern bool FreeResources();
        /// <summary>
        /// The two plain string arguments go in as wide strings; only the third argument carries a
        /// result back.
        /// </summary>
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetInstrumentLangName(string instrument, string lang, StringBuilder destination, Int32 lenDestination);
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetRegistryKey(StringBuilder destination, Int32 lenDestination);
        /// <summary>
        /// The brand folder id is passed as the numeric value of CSIDL_BRAND.
        /// </summary>
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetBrandPath(Int32 CSIDL_BRAND,StringBuilder destination, Int32 lenDestination);
        [DllImport("brandyexbu-17.0.dll", CharSet=CharSet.Unicode)]
        public static extern byte GetComponent(ref byte component);

        /// <summary>
        /// These five imports name a different library from the ones above, so both libraries must
        /// load for every wrapper to work.
        /// </summary>
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetInstallProductType(ref byte type);
		[DllImport("brandyexu-17.0.dll", CharSet=CharSet.Unicode)]
		public static extern byte GetActiveProductType(ref byte type);
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetPlatform(ref byte type);
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte IsMpGasCompliant(ref byte type);
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte IsMp2GasCompliant(ref byte type);

        /// <summary>
        /// Returns the name the native side finds for an instrument and language, or null on a zero
        /// result. This wrapper has no try/catch, so a failure to load or call the native function
        /// reaches the caller.
        /// </summary>
        public override string GetDevLangName(string instrument, string lang) 
        {
            StringBuilder destination = new StringBuilder(2048);

            byte result = GetInstrumentLangName(instrument, lang, destination, destination.Capacity);
            
            if(result!= 0) 
            {
                return destination.ToString();
            }
            else 
                return null;
        }

        /// <summary>
        /// Returns the registry key string, or null when the native call returns zero or throws.
        /// </summary>
        public override String GetRegistryKey()
        {
            StringBuilder destination = new StringBuilder(2048);
            
            try
            {
                // The two-argument call binds to the static extern by its signature, not to this
                // parameterless override, so there is no recursion. The same holds for every
                // same-named pair in this class.
                byte result= GetRegistryKey(destination,destination.Capacity);
                if(result!= 0) 
                {
                    return destination.ToString();
                }
                else
                {
                    Console.WriteLine("GetDescription() return FALSE");
                    return null;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }
		/// <summary>
		/// Forwards straight to the native call with no exception handling, so load or call
		/// failures reach the caller.
		/// </summary>
		public override bool freeResources()
		{
                return FreeResources();
		
		}
        /// <summary>
        /// Falls back to White when the native call fails or throws.
        /// </summary>
        public override Color GetBackColor()
        {
            uint BackColor=0;
            uint ForeColor=0;

            try
            {
                if(GetClockColor(ref ForeColor,ref BackColor)!=0)
                {
                    // FromWin32 reads the value as a COLORREF laid out 0x00BBGGRR. For example,
                    // 0x000000FF gives pure red and 0x00FF0000 gives pure blue.
                    return ColorTranslator.FromWin32((int)BackColor);
                }
                else
                {
                    Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    return Color.White;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return Color.White;
            }
        }
        /// <summary>
        /// Makes the same native call as GetBackColor but keeps the text color, and falls back to
        /// Black.
        /// </summary>
        public override Color GetForeColor()
        {
            uint BackColor=0;
            uint ForeColor=0;
            try
            {
                if(GetClockColor(ref ForeColor,ref BackColor)!=0)
                {
                    return ColorTranslator.FromWin32((int)ForeColor);
                }
                else
                {
                    Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    return Color.Black;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return Color.Black;
            }
        }
        public override Image GetLogo()
        {
            StringBuilder logo=new StringBuilder(2048);
            try
            {
                if(GetLogo(logo,logo.Capacity)!=0)
                {
                    // A nonzero result only means a path was written. The file is checked before
                    // loading, so a missing file yields null rather than an exception.
                    if(File.Exists(logo.ToString()))
                    {
                        // Image.FromFile keeps the file open for as long as the returned image
                        // lives.
                        return Image.FromFile(logo.ToString());
                    }
                    else
                        return null;
                }
                else
                {
                    Console.WriteLine("GetLogo() return FALSE");
                    return null;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Callers can tell the failure cases apart: an empty string means a path came back but no
        /// file exists there, and null means the native call failed or threw.
        /// </summary>
        public override String GetLogoPath()
        {
            StringBuilder logo=new StringBuilder(2048);
            try
            {
                if(GetLogo(logo,logo.Capacity)!=0)
                {
                    if(File.Exists(logo.ToString()))
                    {
                        return logo.ToString();
                    }
                    else
                        return "";
                }
                else
                {
                    Console.WriteLine("GetLogoPath() return FALSE");
                    return null;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }


        /// <summary>
        /// Returns an empty string on failure, so a caller cannot tell a failure from a language
        /// value that is truly empty.
        /// </summary>
        public override String GetLang()
        {
            StringBuilder Lang=new StringBuilder(2048);
            try
            {
                if(GetLang(Lang,Lang.Capacity)!=0)
                {
                    return Lang.ToString();
                }
                else
                {
                    Console.WriteLine("GetLang() return FALSE");
                    return "";
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return "";
            }
        }
		/// <summary>
		/// Returns null when the native call returns zero or throws.
		/// </summary>
		public override string GetDescription()
		{
			StringBuilder Desc=new StringBuilder(2048);
			try
			{
				if(GetDescription(Desc,Desc.Capacity)!=0) 
				{
					return Desc.ToString();
				}
				else 
				{
					Console.WriteLine("GetDescription() return FALSE");
					return null;
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
				return null;
			}
		}

        /// <summary>
        /// The native ID is a single byte, so valid results run from 0 to 255. The -1 fallback
        /// can't be mistaken for one of them. For example, a byte of 12 returns 12.
        /// </summary>
        public override Int32 GetID()
        {
            byte id=0;
            try
            {
                if(GetID(ref id)!=0)
                {
                    return Convert.ToInt32(id);
                }
                else
                {
                    Console.WriteLine("GetID() return FALSE");
                    return -1;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return -1;
            }
        }
        /// <summary>
        /// Uses a 4096-character buffer, twice the size of the other string wrappers. For example,
        /// CSIDL_BRAND_COMMONDATADIR is sent as 257, and CSIDL_BRAND_INSTALLDIR_BIN is sent as 2.
        /// </summary>
        public override String GetBrandPath(CSIDL_BRAND id)
        {
            StringBuilder path=new StringBuilder(4096);
            try
            {
                if(GetBrandPath((Int32)id,path,path.Capacity)!=0)
                {
                    return path.ToString();
                }
                else
                {
                    Console.WriteLine("GetBrandPath() return FALSE");
                    return null;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }
		public override INSTALLTYPE GetInstallProductType()
		{
			byte id=0;
			try
			{
				if(GetInstallProductType(ref id)!=0)
				{
					// The byte is cast directly, so a value with no named INSTALLTYPE member
					// passes through as a plain number.
					return (INSTALLTYPE)id;
				}
				else
				{
					Log.writeLog("GetInstallProductType() return FALSE");
					return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
				}
			}
			catch(Exception ex)
			{
				Log.writeLog("Exception in GetInstallProductType():" + ex.ToString());
				return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
			}
		}
		/// <summary>
		/// Same pattern as GetInstallProductType: it casts the byte to ACTIVETYPE, or returns
		/// BRAND_ACTIVETYPE_UNKNOWN on a zero result or an exception.
		/// </summary>
		public override ACTIVETYPE GetActiveProductType()
		{
			byte id=0;
			try
			{
				if(GetActiveProductType(ref id)!=0)
				{
					return (ACTIVETYPE)id;
				}
				else
				{
                    Log.writeLog("GetActiveProductType() return FALSE");
					return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
				}
			}
			catch(Exception ex)
			{
                Log.writeLog("Exception in GetActiveProductType():" + ex.ToString());
				return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
			}
		}

        /// <summary>
        /// Casts the native byte to COMPONENT without checking it, and returns
        /// BRAND_COMPONENT_UNKNOWN on a zero result or an exception.
        /// </summary>
        public override COMPONENT GetComponent()
        {
            byte id=0;
            try
            {
                if(GetComponent(ref id)!=0)
                {
                    return (COMPONENT)id;
                }
                else
                {
                    Log.writeLog("GetID() return FALSE");
                    return COMPONENT.BRAND_COMPONENT_UNKNOWN;
                }
            }
            catch(Exception ex)
            {
                Log.writeLog(ex.ToString());
                return COMPONENT.BRAND_COMPONENT_UNKNOWN;
            }
        }

		/// <summary>
		/// Casts the native byte to PLATFORM, and falls back to BRAND_PLATFORM_UNKNOWN.
		/// </summary>
		public override PLATFORM GetPlatform()
        {
            byte id=0;
            try
            {
                if(GetPlatform(ref id)!=0)
                {
                    return (PLATFORM)id;
                }
                else
                {
                    Log.writeLog("GetPlatform() return FALSE");
                    return PLATFORM.BRAND_PLATFORM_UNKNOWN;
                }
            }
            catch(Exception ex)
            {
                Log.writeLog("Exception in GetPlatform():" + ex.ToString());
                return PLATFORM.BRAND_PLATFORM_UNKNOWN;
            }
        }
		/// <summary>
		/// The result is a GAS_COMPLIANT value cast from the native byte rather than a bool, so a
		/// caller also gets UNKNOWN when the call fails.
		/// </summary>
		public override GAS_COMPLIANT IsMpGasCompliant()
        {
            byte id=0;
            try
            {
                if(IsMpGasCompliant(ref id)!=0)
                {
                    return (GAS_COMPLIANT)id;
                }
                else
                {
                    Log.writeLog("IsMpGasCompliant() return FALSE");
                    return GAS_COMPLIANT.UNKNOWN;
                }
            }
            catch(Exception ex)
            {
                Log.writeLog("Exception in IsMpGasCompliant():" + ex.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }
		/// <summary>
		/// Works like IsMpGasCompliant but calls the separate native IsMp2GasCompliant function.
		/// </summary>
		public override GAS_COMPLIANT IsMp2GasCompliant()
        {
            byte id=0;
            try
            {
                if(IsMp2GasCompliant(ref id)!=0)
                {
                    return (GAS_COMPLIANT)id;
                }
                else
                {
                    Log.writeLog("IsMp2GasCompliant() return FALSE");
                    return GAS_COMPLIANT.UNKNOWN;
                }
            }
            catch(Exception ex)
            {
                Log.writeLog("Exception in IsMp2GasCompliant():" + ex.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }

	}
}
