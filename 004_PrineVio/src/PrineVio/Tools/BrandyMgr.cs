/*
 * Implements AbstractBrandyMgr by calling functions exported from the native library
 * brandyexu-17.0.dll, which supply brand data: description, logo, language, colours, paths,
 * registry key, ID, and product, component, platform and compliance codes. Most wrappers follow
 * one pattern: allocate a StringBuilder buffer or a byte, call the import, treat a non-zero byte
 * result as success, and convert the output. On a zero result or an exception they log, to Console
 * or to Log.writeLog for the enum getters, and return a fallback. The fallback is null for strings
 * and images, -1 for the ID, White or Black for colours, and the UNKNOWN member for enums.
 * GetDevLangName, freeResources and GetLogoPath differ, as noted at each.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using PrineVio.Tools;

namespace PrineVio.Tools
{
    public class BrandyMgr : AbstractBrandyMgr
    {
        /// <summary>The program's one brand manager (Brandy.Instance), for the callers that name BrandyMgr.</summary>
        public static AbstractBrandyMgr Instance()
        {
            return Brandy.Instance();
        }

        #region Public Methods

        public override string GetDevLangName(string instrument, string lang)
        {
            // The buffer's Capacity, 2048, is passed as its length in characters, and the
            // instrument name is lowercased first. Unlike the other wrappers there is no
            // try/catch, so a failure to load the library, or a null instrument, throws to the
            // caller.
            StringBuilder logo = new StringBuilder(2048);
            if (GetInstrumentLangName(instrument.ToLower(), lang, logo, logo.Capacity) != 0)
                return logo.ToString();
            return null;
        }

        public override string GetRegistryKey()
        {
            StringBuilder registry = new StringBuilder(2048);
            try
            {
                // Resolves to the static extern GetRegistryKey(StringBuilder, int), not to this
                // override, because the argument lists differ.
                if (GetRegistryKey(registry, registry.Capacity) != 0)
                {
                    return registry.ToString();
                }

                Console.WriteLine("GetDescription() return FALSE");
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }


        public override bool freeResources()
        {
            try
            {
                // Returns the native result directly; any exception, such as a failure to load the
                // library, is reported as true.
                return FreeResources();
            }
            catch
            {
                return true;
            }
        }

        public override Color GetBackColor()
        {
            uint dwClrBk = 0;
            uint dwClrtxt = 0;
            try
            {
                // One call fills both colours as Win32 COLORREF values; GetForeColor makes the
                // same call and keeps the other value.
                if (GetClockColor(ref dwClrtxt, ref dwClrBk) != 0)
                {
                    // FromWin32 reads the low byte as red, then green and blue, so 0x00FF0000
                    // gives pure blue (0, 0, 255); the uint is cast because FromWin32 takes an
                    // int.
                    Color colorBack = ColorTranslator.FromWin32((int)dwClrBk);
                    return (colorBack);
                }
                Console.WriteLine("GetClockColor(text,bk) return FALSE");
                // Falls back to a white background, paired with GetForeColor's black text.
                return Color.White;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return Color.White;
            }
        }

        public override Color GetForeColor()
        {
            uint dwClrBk = 0;
            uint dwClrtxt = 0;
            try
            {
                if (GetClockColor(ref dwClrtxt, ref dwClrBk) != 0)
                {
                    Color colorText = ColorTranslator.FromWin32((int)dwClrtxt);
                    return (colorText);
                }
                Console.WriteLine("GetClockColor(text,bk) return FALSE");
                return Color.Black;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return Color.Black;
            }
        }

        public override Image GetLogo()
        {
            StringBuilder logo = new StringBuilder(2048);
            try
            {
                if (GetLogo(logo, logo.Capacity) != 0)
                {
                    String pathLogo = logo.ToString();
                    // Succeeds only if the native call names a file that exists; Image.FromFile
                    // then keeps that file open until the returned image is disposed, which is
                    // left to the caller.
                    if (File.Exists(pathLogo))
                    {
                        return Image.FromFile(logo.ToString());
                    }
                    else
                    {
                        return null;
                    }
                }
                Console.WriteLine("GetLogo() return FALSE");
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        public override string GetLogoPath()
        {
            StringBuilder logo = new StringBuilder(2048);
            try
            {
                if (GetLogo(logo, logo.Capacity) != 0)
                {
                    // Three outcomes: the path if the file exists, an empty string if the library
                    // returned a path that does not exist, and null if the call failed or threw.
                    if (File.Exists(logo.ToString()))
                    {
                        return logo.ToString();
                    }
                    else
                    {
                        return "";
                    }
                }
                Console.WriteLine("GetLogoPath() return FALSE");
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        public override string GetLang()
        {
            StringBuilder lang = new StringBuilder(2048);
            try
            {
                if (GetLang(lang, lang.Capacity) != 0)
                {
                    string s = lang.ToString();
                    return s;
                }
                Console.WriteLine("GetLang() return FALSE");
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }

        }

        public override string GetDescription()
        {
            StringBuilder dest = new StringBuilder(2048);
            try
            {
                if (GetDescription(dest, dest.Capacity) != 0)
                {
                    return dest.ToString();
                }
                Console.WriteLine("GetDescription() return FALSE");
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        public override int GetID()
        {
            byte bid = new byte();
            try
            {
                if (GetID(ref bid) != 0)
                {
                    // The ID is a byte, so valid IDs run from 0 to 255 and the -1 fallback cannot
                    // collide with one.
                    return Convert.ToInt32(bid);
                }
                Console.WriteLine("GetID() return FALSE");
                return -1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return -1;
            }
        }

        public override string GetBrandPath(CSIDL_BRAND id)
        {
            // Uses a 4096-character buffer, twice the size of the others; the CSIDL_BRAND member
            // is passed as its integer value.
            StringBuilder path = new StringBuilder(4096);
            try
            {
                if (GetBrandPath((int)id, path, path.Capacity) != 0)
                {
                    return path.ToString();
                }
                Console.WriteLine("GetBrandPath() return FALSE");
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        public override INSTALLTYPE GetInstallProductType()
        {
            byte type = new byte();
            try
            {
                if (GetInstallProductType(ref type) != 0)
                {
                    // The byte is cast without a range check, so a value with no named INSTALLTYPE
                    // member is returned as a bare numeric enum value; the other enum getters
                    // below do the same.
                    return (INSTALLTYPE)type;
                }
                // The enum getters log through Log.writeLog, while the string, colour and ID
                // getters above write to the console.
                Log.writeLog("GetProductType() return FALSE");
                return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
            }
            catch (Exception ex)
            {
                Log.writeLog("Exception in GetProductType():" + ex.ToString());
                return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
            }
        }

        public override ACTIVETYPE GetActiveProductType()
        {
            byte type = new byte();
            try
            {
                if (GetActiveProductType(ref type) != 0)
                {
                    return (ACTIVETYPE)type;
                }
                Log.writeLog("GetActiveProductType() return FALSE");
                return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
            }
            catch (Exception ex)
            {
                Log.writeLog("Exception in GetActiveProductType():" + ex.ToString());
                return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
            }
        }

        public override COMPONENT GetComponent()
        {
            byte _component = new byte();
            try
            {
                if (GetComponent(ref _component) != 0)
                {
                    return (COMPONENT)_component;
                }
                Log.writeLog("GetComponent() return FALSE");
                return COMPONENT.BRAND_COMPONENT_UNKNOWN;
            }
            catch (Exception ex)
            {
                // Only the exception text is logged here, with no method name in front of it.
                Log.writeLog(ex.ToString());
                return COMPONENT.BRAND_COMPONENT_UNKNOWN;
            }
        }

        public override PLATFORM GetPlatform()
        {
            byte platform = new byte();
            try
            {
                if (GetPlatform(ref platform) != 0)
                {
                    return (PLATFORM)platform;
                }
                Log.writeLog("GetPlatform() return FALSE");
                return PLATFORM.BRAND_PLATFORM_UNKNOWN;
            }
            catch (Exception ex)
            {
                Log.writeLog("Exception in GetPlatform():" + ex.ToString());
                return PLATFORM.BRAND_PLATFORM_UNKNOWN;
            }
        }

        public override GAS_COMPLIANT IsMpGasCompliant()
        {
            byte result = new byte();
            try
            {
                if (IsMpGasCompliant(ref result) != 0)
                {
                    // The byte the library sets is returned as a GAS_COMPLIANT value without
                    // translation; IsMp2GasCompliant below does the same with its own import.
                    return (GAS_COMPLIANT)result;
                }
                Log.writeLog("IsMpGasCompliant() return FALSE");
                return GAS_COMPLIANT.UNKNOWN;
            }
            catch (Exception ex)
            {
                Log.writeLog("Exception in IsMpGasCompliant():" + ex.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }

        public override GAS_COMPLIANT IsMp2GasCompliant()
        {
            byte result = new byte();
            try
            {
                if (IsMp2GasCompliant(ref result) != 0)
                {
                    return (GAS_COMPLIANT)result;
                }
                Log.writeLog("IsMp2GasCompliant() return FALSE");
                return GAS_COMPLIANT.UNKNOWN;
            }
            catch (Exception ex)
            {
                Log.writeLog("Exception in IsMp2GasCompliant():" + ex.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }
        #endregion

        #region ImportFunction
        /// <summary>
        /// Each import names the DLL by file name, so it is located and loaded when one of its
        /// functions is first called. CharSet.Unicode marshals strings and StringBuilder buffers as
        /// UTF-16, so every len argument counts characters.
        /// </summary>
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern Byte GetID(ref Byte id);

        /// <summary>
        /// The StringBuilder is passed as a writable buffer that the native side fills, and its
        /// text is read back with ToString after the call.
        /// </summary>
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetDescription(StringBuilder str, int len);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetLogoEx(StringBuilder str, int len);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetLogo(StringBuilder str, int len);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetLang(StringBuilder str, int len);

        /// <summary>
        /// Both parameters are outputs passed by reference; the returned byte signals success, as
        /// with the other imports.
        /// </summary>
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetClockColor(ref uint clrText, ref uint clrBk);

        /// <summary>
        /// This is the only import that returns bool, which the marshaller reads as a 4-byte Win32
        /// BOOL by default.
        /// </summary>
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern bool FreeResources();

        /// <summary>
        /// Both input strings are passed as UTF-16, and the instrument name arrives already
        /// lowercased from GetDevLangName.
        /// </summary>
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetInstrumentLangName(String instrument, String lang, StringBuilder destination, int lenDestination);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetRegistryKey(StringBuilder destination, int lenDestination);

        /// <summary>
        /// The first argument is the integer value of a CSIDL_BRAND member.
        /// </summary>
        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetBrandPath(int CSIDL_BRAND, StringBuilder destination, int lenDestination);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetComponent(ref Byte component);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetInstallProductType(ref Byte type);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetActiveProductType(ref Byte type);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte GetPlatform(ref Byte type);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte IsMpGasCompliant(ref Byte type);

        [DllImport("brandyexu-17.0.dll", CharSet = CharSet.Unicode)]
        public static extern byte IsMp2GasCompliant(ref Byte type);
        #endregion

    }
}
