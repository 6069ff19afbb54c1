/*
 * Wraps a native library loaded by file name and exposes its exported functions as the overrides
 * required by AbstractBrandyMgr. Each method looks up an export by name with GetProcAddress, turns
 * the pointer into one of the delegate types declared at the bottom of the class, calls it, and
 * treats a nonzero return as success. Text comes back through a StringBuilder whose capacity is
 * passed as the buffer length. Enum values come back through a single byte passed by ref and then
 * cast. Most methods turn a zero return or an exception into null, -1, an UNKNOWN member or a
 * default color, and write a message to the console or to Log.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;

namespace PrineVio.Tools
{
    public class BrandyUnmanagedMgr : AbstractBrandyMgr
    {
        /// <summary>
        /// Module handle shared by every export lookup in the class. The constructor sets it and
        /// the finalizer releases it, so delegates built from it are only usable while this object
        /// is alive.
        /// </summary>
        private IntPtr pDll;

        /// <summary>
        /// The library is loaded once per instance and the handle is not checked here. Methods that
        /// wrap the lookup in try/catch return their fallback value if a delegate cannot be created
        /// from the looked-up pointer.
        /// </summary>
        public BrandyUnmanagedMgr(string dllname)
        {
            pDll = NativeMethods.LoadLibrary(dllname);
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the object, not at a fixed point. Any delegate
        /// obtained from this handle must not be called after this runs.
        /// </summary>
        ~BrandyUnmanagedMgr()
        {
            NativeMethods.FreeLibrary(pDll);
        }

        /// <summary>
        /// Asks the library for the display name of an instrument id in the given culture, for
        /// example "it-IT". The 2048-character buffer and its capacity go to the native side, which
        /// writes into it. There is no try/catch, so a failed lookup or call propagates to the
        /// caller instead of returning null.
        /// </summary>
        public override string GetDevLangName(string instrument, string lang)
        {
            StringBuilder sbDestination = new StringBuilder(2048);

            IntPtr pProc = NativeMethods.GetProcAddress(pDll,"GetInstrumentLangName");
            GETINSTRUMENTLANGNAME getDevLangName = (GETINSTRUMENTLANGNAME)Marshal.GetDelegateForFunctionPointer(pProc,typeof(GETINSTRUMENTLANGNAME));
            // The export returns a byte. Any nonzero value, e.g. 1, returns the buffer text, and 0
            // returns null.
            if (getDevLangName(instrument, lang, sbDestination, sbDestination.Capacity) != 0)
                    return sbDestination.ToString();

            return null;
        }

        /// <summary>
        /// Same buffer pattern as GetDevLangName. Both a zero return and any exception give null,
        /// so callers cannot tell the two cases apart.
        /// </summary>
        public override string GetRegistryKey()
        {
            StringBuilder sbRegistryKey = new StringBuilder(2048);
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetRegistryKey");
                GETREGISTRYKEY getRegistryKey = (GETREGISTRYKEY)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETREGISTRYKEY));
                if (getRegistryKey(sbRegistryKey, sbRegistryKey.Capacity) != 0)
                {
                    return sbRegistryKey.ToString();
                }
                else
                {
                    Console.WriteLine("GetDescription() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// There is no try/catch here. The delegate returns bool, which the marshaller reads by
        /// default as a 4-byte Win32 BOOL, and the value is passed straight back.
        /// </summary>
        public override bool freeResources()
        {
            IntPtr pProc = NativeMethods.GetProcAddress(pDll, "FreeResources");
            FREERESOURCES freeResources = (FREERESOURCES)Marshal.GetDelegateForFunctionPointer(pProc, typeof(FREERESOURCES));
            return freeResources();
        }

        /// <summary>
        /// The native call fills two uints, and this method converts the one written to the
        /// export's second argument. ColorTranslator.FromWin32 reads it as a COLORREF laid out
        /// 0x00BBGGRR, so 0x000000FF becomes pure red. A zero return or an exception gives White.
        /// </summary>
        public override Color GetBackColor()
        {
            uint ClockColorText = 0;
            uint ClockColorBackground = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetClockColor");
                GETCLOCKCOLOR getClockColor = (GETCLOCKCOLOR)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETCLOCKCOLOR));
                if (getClockColor(ref ClockColorBackground, ref ClockColorText) != 0)
                {
                    return System.Drawing.ColorTranslator.FromWin32((int)ClockColorText);
                }
                else
                {
                    Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    return Color.White;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return Color.White;
            }
        }

        /// <summary>
        /// Makes the same GetClockColor call as GetBackColor but converts the value written to the
        /// export's first argument. The fallback here is Black.
        /// </summary>
        public override Color GetForeColor()
        {
            uint ClockColorText = 0;
            uint ClockColorBackground = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetClockColor");
                GETCLOCKCOLOR getClockColor = (GETCLOCKCOLOR)Marshal.GetDelegateForFunctionPointer(pProc,typeof(GETCLOCKCOLOR));
                if (getClockColor(ref ClockColorBackground, ref ClockColorText) != 0)
                {
                    return System.Drawing.ColorTranslator.FromWin32((int)ClockColorBackground);
                }
                else
                {
                    Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    return Color.Black;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return Color.Black;
            }
        }

        /// <summary>
        /// A zero return, a path that does not exist on disk, or an exception each give null. A
        /// returned Image is owned by the caller. Image.FromFile keeps the file open until that
        /// Image is disposed.
        /// </summary>
        public override Image GetLogo()
        {
            StringBuilder logoPath = new StringBuilder(2048);
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetLogo");
                GETLOGO getLogo = (GETLOGO)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETLOGO));
                if (getLogo(logoPath, logoPath.Capacity) != 0)
                {
                    string destination = logoPath.ToString();
                    if (File.Exists(destination))
                    {
                        Image img = Image.FromFile(logoPath.ToString());
                        return img;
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
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }

        }

        /// <summary>
        /// Calls the GetLogoEx export through the GETLOGO delegate, which has the same signature.
        /// Results fall into three cases: the path when the file exists, an empty string when the
        /// call succeeded but the file is missing, and null when the call failed or threw.
        /// </summary>
        public override string GetLogoPath()
        {
            StringBuilder logoPathEx = new StringBuilder(2048);
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetLogoEx");
                GETLOGO getLogoEx = (GETLOGO)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETLOGO));
                if (getLogoEx(logoPathEx, logoPathEx.Capacity) != 0)
                {
                    if (File.Exists(logoPathEx.ToString()))
                    {
                        return logoPathEx.ToString();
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
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the language text the library writes into a 2048-character buffer. Null means a
        /// zero return or an exception.
        /// </summary>
        public override string GetLang()
        {
            StringBuilder lang = new StringBuilder(2048);
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetLang");
                GETLANG getLang = (GETLANG)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETLANG));
                if (getLang(lang, lang.Capacity) != 0)
                {
                    string s = lang.ToString();
                    return s;
                }
                else
                {
                    Console.WriteLine("GetLang() return FALSE");
                    return null;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetLang but uses the GetDescription export.
        /// </summary>
        public override string GetDescription()
        {
            StringBuilder desc = new StringBuilder(2048);
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetDescription");
                GETDESCRIPTION getDescription = (GETDESCRIPTION)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETDESCRIPTION));
                if (getDescription(desc, desc.Capacity) != 0)
                {
                    return desc.ToString();
                }
                else
                {
                    Console.WriteLine("GetDescription() return FALSE");
                    return null;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// The native byte is widened to int, so a success value lies between 0 and 255. Because -1
        /// is returned on failure or exception, any negative result means no id was obtained.
        /// </summary>
        public override int GetID()
        {
            byte brandyId = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetID");
                GETID getId = (GETID)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETID));
                if (getId(ref brandyId) != 0)
                {
                    return System.Convert.ToInt32(brandyId);
                }
                else
                {
                    Console.WriteLine("GetID() return FALSE");
                    return -1;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Uses a 4096-character buffer, larger than the other string getters. The enum value is
        /// passed to the export as its underlying int, so the native side sees the numeric value.
        /// </summary>
        public override string GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND id)
        {
            StringBuilder path = new StringBuilder(4096);

            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetBrandPath");
                GETBRANDPATH getPath = (GETBRANDPATH)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETBRANDPATH));
                if (getPath((int)id, path, path.Capacity) != 0)
                {
                    return path.ToString();
                }
                else
                {
                    Console.WriteLine("GetBrandPath() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Casting the byte does not check it against COMPONENT's members, so a value with no named
        /// member passes through as an unnamed enum value. From this method on, failures are
        /// written with Log.writeLog instead of Console.
        /// </summary>
        public override COMPONENT GetComponent()
        {
            byte component = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetComponent");
                GETCOMPONENT getComponent = (GETCOMPONENT)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETCOMPONENT));
                if (getComponent(ref component) != 0)
                {
                    return (COMPONENT)component;
                }
                else
                {
                    Log.writeLog("GetID() return FALSE");
                    return COMPONENT.BRAND_COMPONENT_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog(e.ToString());
                return COMPONENT.BRAND_COMPONENT_UNKNOWN;
            }
        }

        /// <summary>
        /// Same byte-then-cast pattern as GetComponent. A zero return or an exception gives
        /// BRAND_INSTALLTYPE_UNKNOWN, and the exception text is included in the log line.
        /// </summary>
        public override INSTALLTYPE GetInstallProductType()
        {
            byte installType = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetInstallProductType");
                GETINSTALLPRODUCTTYPE getInstallType = (GETINSTALLPRODUCTTYPE)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETINSTALLPRODUCTTYPE));
                if(getInstallType(ref installType) != 0)
                    return (INSTALLTYPE) installType;
                else
                {
                    Log.writeLog("GetInstallProductType() return FALSE");
                    return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
                }
            }
            catch(Exception e)
            {
                Log.writeLog("Exception in GetInstallProductType():" + e.ToString());
                return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
            }
        }

        /// <summary>
        /// Reads the active product type as one byte and casts it to ACTIVETYPE. A zero return or
        /// an exception gives BRAND_ACTIVETYPE_UNKNOWN.
        /// </summary>
        public override ACTIVETYPE GetActiveProductType()
        {
            byte activeType = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetActiveProductType");
                GETACTIVEPRODUCTTYPE getActiveType = (GETACTIVEPRODUCTTYPE)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETACTIVEPRODUCTTYPE));
                if (getActiveType(ref activeType) != 0)
                    return (ACTIVETYPE)activeType;
                else
                {
                    Log.writeLog("GetActiveProductType() return FALSE");
                    return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in GetActiveProductType():" + e.ToString());
                return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
            }
        }

        /// <summary>
        /// Reads the platform as one byte and casts it to PLATFORM. A zero return or an exception
        /// gives BRAND_PLATFORM_UNKNOWN.
        /// </summary>
        public override PLATFORM GetPlatform()
        {
            byte platform = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "GetPlatform");
                GETPLATFORM getPlatform = (GETPLATFORM)Marshal.GetDelegateForFunctionPointer(pProc, typeof(GETPLATFORM));
                if (getPlatform(ref platform) != 0)
                    return (PLATFORM)platform;
                else
                {
                    Log.writeLog("GetPlatform() return FALSE");
                    return PLATFORM.BRAND_PLATFORM_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in GetPlatform():" + e.ToString());
                return PLATFORM.BRAND_PLATFORM_UNKNOWN;
            }
        }

        /// <summary>
        /// The byte the export writes is cast to GAS_COMPLIANT. GAS_COMPLIANT.UNKNOWN is returned
        /// both on a zero return and on an exception.
        /// </summary>
        public override GAS_COMPLIANT IsMpGasCompliant()
        {
            byte gasCompliant = 0;
            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "IsMpGasCompliant");
                ISMPGASCOMPLIANT getGasCompliant = (ISMPGASCOMPLIANT)Marshal.GetDelegateForFunctionPointer(pProc, typeof(ISMPGASCOMPLIANT));
                if (getGasCompliant(ref gasCompliant) != 0)
                    return (GAS_COMPLIANT)gasCompliant;
                else
                {
                    Log.writeLog("IsMpGasCompliant() return FALSE");
                    return GAS_COMPLIANT.UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in IsMpGasCompliant():" + e.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }

        /// <summary>
        /// Same as IsMpGasCompliant but uses the IsMp2GasCompliant export and its own delegate
        /// type. It falls back to the same UNKNOWN value.
        /// </summary>
        public override GAS_COMPLIANT IsMp2GasCompliant()
        {
            byte gasCompliant = 0;

            try
            {
                IntPtr pProc = NativeMethods.GetProcAddress(pDll, "IsMp2GasCompliant");
                ISMP2GASCOMPLIANT getGasCompliant = (ISMP2GASCOMPLIANT)Marshal.GetDelegateForFunctionPointer(pProc, typeof(ISMP2GASCOMPLIANT));
                if (getGasCompliant(ref gasCompliant) != 0)
                    return (GAS_COMPLIANT)gasCompliant;
                else
                {
                    Log.writeLog("IsMp2GasCompliant() return FALSE");
                    return GAS_COMPLIANT.UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in IsMp2GasCompliant():" + e.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }




        /// <summary>
        /// All delegates use StdCall with Unicode, so string and StringBuilder arguments marshal as
        /// UTF-16. The length arguments the methods pass are StringBuilder capacities, which count
        /// characters, not bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate bool FREERESOURCES();

        /// <summary>
        /// MarshalAs U1 on the ref byte makes the native side read and write exactly one byte. The
        /// methods above cast that byte to their enum.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETACTIVEPRODUCTTYPE([MarshalAs(UnmanagedType.U1)] ref byte type);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETBRANDPATH(int CSIDL_BRAND, StringBuilder destination, int lenDestination);

        /// <summary>
        /// The methods pass the locals in the order background, then text, so the parameter names
        /// here do not follow which local each value lands in.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETCLOCKCOLOR(ref uint clrText, ref uint clrBk);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETCOMPONENT([MarshalAs(UnmanagedType.U1)] ref byte component);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETDESCRIPTION(StringBuilder str, int len);

        /// <summary>
        /// GETID returns int while most of the other lookups return byte. The caller only compares
        /// the result with zero, so either width works there.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate int GETID([MarshalAs(UnmanagedType.U1)] ref byte id);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETINSTALLPRODUCTTYPE([MarshalAs(UnmanagedType.U1)] ref byte type);

        /// <summary>
        /// Both strings are passed as input, while the StringBuilder is the output buffer whose
        /// capacity goes in lenDestination.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETINSTRUMENTLANGNAME(string instrument, string lang, StringBuilder destination, int lenDestination);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETLANG(StringBuilder str, int len);


        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETLOGO(StringBuilder str, int len);	

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETLOGOEX(StringBuilder str, int len);	

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETPLATFORM([MarshalAs(UnmanagedType.U1)] ref byte type);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte GETREGISTRYKEY(StringBuilder destination, int lenDestination);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte ISMP2GASCOMPLIANT([MarshalAs(UnmanagedType.U1)] ref byte type);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate byte ISMPGASCOMPLIANT([MarshalAs(UnmanagedType.U1)] ref byte type);

    }
}
