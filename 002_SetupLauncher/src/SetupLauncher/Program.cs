using System;
using System.Windows.Forms;

namespace SetupLauncher
{
    static class Program
    {
        /// <summary>
        /// -hasp:&lt;LCID&gt;:&lt;driver version&gt;[:&lt;brand key&gt;] installs the HASP driver,
        /// -shutdown:&lt;LCID&gt; shuts the instrument down, no argument opens the launcher. The exit
        /// code is the one the window leaves in Environment.ExitCode.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0 && args[0].StartsWith("-hasp:"))
                Application.Run(new FormHaspMode(args[0].Split(':'), new Log()));
            else if (args.Length > 0 && args[0].StartsWith("-shutdown:"))
                Application.Run(new FormShutDown(args[0].Split(':'), new Log()));
            else
                Application.Run(new MainForm());
            return Environment.ExitCode;
        }
    }
}
