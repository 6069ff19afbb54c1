using System;
using System.Windows.Forms;

namespace PrineVio
{
    static class Program
    {
        /// <summary>
        /// -blu runs the wizard for the blu product line (the switch its child programs get too);
        /// -debug writes wizard.log. Both are set before the wizard is created.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.ToLower() == "-blu")
                    WizardForm.blu = true;
                if (arg.ToLower() == "-debug")
                    WizardForm.modedebug = true;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new WizardForm());
        }
    }
}
