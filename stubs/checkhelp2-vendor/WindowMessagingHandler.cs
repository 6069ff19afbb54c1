// Stand-in for the vendor library WindowMessagingHandler: its messages go to the product's
// loading-screen program and to the embedded instrument's hardware, neither of which exists here,
// so sending them does nothing, and so does the window drag.
using System;
using System.Drawing;

namespace WindowMessagingHandler
{
    public static class Win32
    {
        /// <summary>The message by which an Axone4 instrument asks a window to close.</summary>
        public static readonly int AX4_CloseHW = 0x8000 + 0x0401;

        public static bool FreeLibrary(IntPtr module) { return true; }
        public static void Send_RALMETEC4_Start_Loading_Start() { }
        public static void Send_RALMETEC4_Start_Loading_Stop() { }
        public static void Send_RALMETEC4_MStart_Loading_Start() { }
        public static void Send_RALMETEC4_MStart_Loading_Stop() { }
        public static void ApplicaMouseMove(IntPtr hwnd, bool move, Size limits) { }
    }
}
