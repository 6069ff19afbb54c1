/*
 * Declares the kernel32 and shell32 functions the launcher calls through P/Invoke for loading
 * libraries, named events and special-folder paths, plus a Win32 error code.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SetupLauncher
{
    public class Win32
    {
        [DllImport("kernel32")]
        public static extern bool FreeLibrary(IntPtr hLibModule);

        [DllImport("kernel32")]
        public static extern IntPtr LoadLibrary(string lpLibFileName);

        /// <summary>
        /// SetLastError lets callers read Marshal.GetLastWin32Error after the call, for example to
        /// see whether a named event already existed.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, String lpName);
        
        [DllImport("Kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("shell32.dll")]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, bool fCreate);

        /// <summary>
        /// Win32 error 183. After CreateEvent opens an event that already exists by name,
        /// GetLastError reports this value.
        /// </summary>
        public static int ERROR_ALREADY_EXISTS = 183;

    }
}
