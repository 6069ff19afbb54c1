/*
 * Reports whether a Plug and Play device with the identifier substring "VID_0529&PID_0001" is
 * present. It scans the DeviceID of every Win32_PnPEntity returned by WMI and shows a wait cursor
 * while it searches.
 */
using System;
using System.Management;
using System.Windows.Forms;

namespace SetupLauncher
{
    public class Util
    {
        public static bool ControllaChiaveInseritaTramiteVIDPID()
        {
            Cursor.Current = Cursors.WaitCursor;
            
            bool value = false;

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT DeviceID From Win32_PnPEntity"))
                using (ManagementObjectCollection shares = searcher.Get())
                foreach (ManagementObject share in shares)
                {
                    // The match is a case-sensitive substring test, so any DeviceID that contains
                    // the pair counts. A null DeviceID makes ToString throw, which ends the scan.
                    if (share["DeviceID"].ToString().IndexOf("VID_0529&PID_0001") != -1)
                    {
                        value = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any WMI failure is swallowed, so the method returns false and the cursor is still
            // reset.
            Cursor.Current = Cursors.Default;
            return value;
        }
    }
}
