/*
 * Declares kernel32 calls to load a native DLL at run time, look up an exported function by name,
 * and unload it.
 */
using System;
using System.Runtime.InteropServices;

namespace PrineVio.Tools
{
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        /// <summary>
        /// Call only after the last use of any function pointer taken from this handle.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
