/*
 * P/Invoke signatures for locating top-level and child windows and sending them messages, with the
 * message and button ids used alongside them.
 */
using System;
using System.Runtime.InteropServices;

namespace SetupLauncher
{
    /// <summary>The user32 calls and constants with which CorrettoreSysEye closes error dialogs.</summary>
    public static class User32
    {
        public const int TCM_SETCURFOCUS = 0x1330;
        public const int WM_LBUTTONDOWN = 0x201;
        public const int WM_LBUTTONUP = 0x202;
        public const int IDOK = 1;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, IntPtr windowTitle);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        public static extern IntPtr FindWindowByCaption(IntPtr className, string windowName);
    }
}
