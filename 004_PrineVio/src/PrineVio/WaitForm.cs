using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVio
{
    /// <summary>
    /// A small borderless "please wait" window. With a time it closes itself after that many
    /// milliseconds.
    /// </summary>
    public class WaitForm : Form
    {
        readonly Timer closeTimer = new Timer();

        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(240, 60);
            Controls.Add(new Label { Text = "Please wait...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        public WaitForm(int milliseconds) : this()
        {
            closeTimer.Interval = milliseconds;
            closeTimer.Tick += delegate { closeTimer.Stop(); Close(); };
            Shown += delegate { closeTimer.Start(); };
        }
    }
}
