/*
 * Holds a themed flat button and a helper that dismisses two application error dialogs.
 * CorrettoreSysEye.Run starts a thread-pool timer that every 500 ms looks for top-level windows
 * with two exact captions and clicks the first button in each one it finds. A caption is recorded
 * as closed once it is no longer found after the click. When both are recorded the timer is
 * disposed; until then, including when the dialogs never appear, it keeps polling.
 */
using System.Windows.Forms;
using System;
using System.Threading;
using System.Drawing;

namespace SetupLauncher
{
	#region BtnExt

	/// <summary>
	/// Bottone con icona
	/// </summary>
	internal class BtnExt : Button
	{
		private Image imageDisabled;
		private bool isEsc;


		// costruttore
		public BtnExt()
		{
			this.FlatStyle = FlatStyle.Flat;
			//Style of the border
			this.FlatAppearance.BorderColor = Color.White;
			this.FlatAppearance.BorderSize = 1;
			this.FlatAppearance.CheckedBackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_BKG);
			//Text color
			this.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXT_FORE);
			//Background-Color
			this.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXT_BKG);
			// ff is set by a field initializer, which runs before the constructor body even though
			// it is declared below, so it already holds a value here.
			this.Font = new Font(ff, 9, FontStyle.Bold);			
			this.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_BKG);
			this.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_BKG);
			this.GotFocus += new EventHandler(BtnExt_GotFocus);
			isEsc = false;
			this.Size = new Size(152,42);
		}

		private void BtnExt_GotFocus(object sender, EventArgs e)
		{
			this.Select();
		}
		private System.Drawing.FontFamily ff = new System.Drawing.FontFamily("Verdana");
		// proprietà ImageDisabled
		public Image ImageDisabled 
		{
			get 
			{
				return imageDisabled;
			}
			set 
			{
				imageDisabled = value;
			}
		}

		// proprietà IsEsc
		public bool IsEsc
		{
			get 
			{
				return isEsc;
			}
			set 
			{
				isEsc = value;
			}
		}
		
	}

	#endregion
}

namespace SetupLauncher
{
    public class CorrettoreSysEye
    {
        #region Fields
        /// <summary>
        /// A flag changes only after a click was sent, and then holds whether the caption is gone
        /// right after it; both flags must be true to stop the timer.
        /// </summary>
        private static bool m_ClosedWebCam = false;
        private static bool m_ClosedBright = false;
        private static string m_WebCamName = "ax3webcam.exe - Application Error";
        private static string m_BrightName = "ax3bright.exe - Application Error";

        private static System.Threading.Timer m_clock = null;
        private static Log m_log = new Log();
        #endregion

        #region Private Methods
        /// <summary>
        /// Every exception is swallowed so that none escapes the thread-pool callback, where an
        /// unhandled exception would end the process.
        /// </summary>
        public static void clockToDo(Object o)
        {
            try
            {
                if (CloseErrorMessageWindow(FindWindows(m_WebCamName)))
                    m_ClosedWebCam = (System.IntPtr.Zero == FindWindows(m_WebCamName));

                if (CloseErrorMessageWindow(FindWindows(m_BrightName)))
                    m_ClosedBright = (System.IntPtr.Zero == FindWindows(m_BrightName));

                if (m_ClosedWebCam && m_ClosedBright)
                    m_clock.Dispose();
            }
            catch { }
        }

        private static bool CloseErrorMessageWindow(IntPtr WHnd)
        {
            if (IntPtr.Zero != WHnd)
            {
                IntPtr WHndButton;

                m_log.WriteLine("##########    CloseMainWindow Found, WHnd=" + WHnd);

                try
                {
                    // Takes the first child window of class Button; the dialog counts as closable
                    // only if one exists.
                    WHndButton = User32.FindWindowEx(WHnd, IntPtr.Zero, "Button", IntPtr.Zero);
                    if (WHndButton == IntPtr.Zero)
                    {
                        m_log.WriteLine("##########    CloseMainWindow, Button Not Found");
                        return false;
                    }

                    m_log.WriteLine("##########    CloseMainWindow Found, WHndButton=" + WHndButton);

                    // SendMessage is synchronous, so the focus message and the mouse down and up
                    // pair, which the button takes as a click, are handled in order before this
                    // method returns true.
                    User32.SendMessage(WHndButton, User32.TCM_SETCURFOCUS, User32.IDOK, IntPtr.Zero);
                    m_log.WriteLine("##########    User32.SendMessage TCM_SETCURFOCUS");

                    User32.SendMessage(WHndButton, User32.WM_LBUTTONDOWN, User32.IDOK, IntPtr.Zero);
                    m_log.WriteLine("##########    User32.SendMessage WM_LBUTTONDOWN");

                    User32.SendMessage(WHndButton, User32.WM_LBUTTONUP, User32.IDOK, IntPtr.Zero);
                    m_log.WriteLine("##########    User32.SendMessage WM_LBUTTONUP");

                    return true;
                }
                catch (Exception ex)
                {
                    m_log.WriteLine("##########    CloseMainWindow Exception( " + ex.Message + " )");
                    return false;
                }
            }
            else
                return false;
        }

        static IntPtr FindWindows(string name)
        {
            return User32.FindWindowByCaption(IntPtr.Zero, name);
        }
        #endregion

        #region Public Methods
        public static void Run()
        {
            m_log.WriteLine("##########    Run");
            // Due time 1 ms and period 500 ms: the first check runs almost at once, then twice a
            // second, on thread-pool threads.
            m_clock = new System.Threading.Timer(new TimerCallback(clockToDo), null, 1, 500);
        }
        #endregion
    }
}
