/*
 * Shows a small splash form that plays an animated image, first trying the skin-images folder of
 * the brand and otherwise an image embedded in the form's resources. The Paint handler starts
 * ImageAnimator once, moves it to the current frame and draws it. The frame-change callback
 * invalidates the form, so each new frame leads to another paint. On Vista or Seven the
 * constructor registers the QueryCancelAutoPlay message and lets it through the message filter,
 * and WndProc answers it. ForceClose closes the form on its own thread, and the Closed handler
 * stops the animation and disposes the image.
 */
using System;
using PrineVio.Tools;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SetupLauncher
{
	public class LoadingForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint RegisterWindowMessage(string lpString);
        [DllImport("user32")]
        public static extern bool ChangeWindowMessageFilter(uint msg, ChangeWindowMessageFilterFlags flag);

        public enum ChangeWindowMessageFilterFlags : uint
        {
            Add = 1,
            Remove = 2
        }

        bool currentlyAnimating = false;

        /// <summary>
        /// Zero means the message has not been registered yet; WndProc registers it on first use
        /// when the constructor skipped it.
        /// </summary>
        private uint queryCancelAutoPlay = 0;

		public LoadingForm()
		{
			this.InitializeComponent();
			try {
               // Any failure here, such as a missing file or an unreadable brand path, falls
               // through to the embedded image.
               this.pictureBox2.Image = Image.FromFile(System.IO.Path.Combine(BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_SKINIMAGES), "loading.gif"));
            }
			catch {
               System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LoadingForm));
               this.pictureBox2.Image = ((Bitmap)(resources.GetObject("pictureBox2.Image")));
            }
         Size = new Size(100, 100);

         if (MainForm.isVistaOrSeven())
         {
            // RegisterWindowMessage returns the same id for the same string across the system, so
            // this id matches the one the shell sends.
            queryCancelAutoPlay = RegisterWindowMessage("QueryCancelAutoPlay");
            // Adding the message to the filter lets a process of lower integrity still deliver it
            // to this window when it runs elevated.
            ChangeWindowMessageFilter(queryCancelAutoPlay, ChangeWindowMessageFilterFlags.Add);
         }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(98, 98);
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            // 
            // LoadingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(98, 98);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LoadingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form_Loading_Paint);
            this.Closed += new System.EventHandler(this.Loading_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        public void AnimateImage()
        {
            if (!currentlyAnimating)
            {
                //Begin the animation only once.
                ImageAnimator.Animate(pictureBox2.Image, new EventHandler(this.OnFrameChanged));
                // The flag is never reset, so Animate runs at most once per form even though every
                // paint calls AnimateImage.
                currentlyAnimating = true;
            }
        }
        private void OnFrameChanged(Object o, EventArgs e)
        {
            //Force a call to the Paint event handler.
            this.Invalidate();
        }

        public void ForceClose()
        {
            // Invoke runs the close on the thread that owns the form and blocks until it returns,
            // so ForceClose can be called from a worker thread once the handle exists.
            this.Invoke(new EventHandler(this.Form_Chiudi));
        }

        private void Form_Chiudi(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void Loading_Closed(object sender, System.EventArgs e)
        {
            // A new delegate to the same method on the same instance compares equal, so this
            // removes the handler that AnimateImage added.
            ImageAnimator.StopAnimate(pictureBox2.Image, new EventHandler(this.OnFrameChanged));
            pictureBox2.Image.Dispose();
        }

        private void Form_Loading_Paint (object sender, PaintEventArgs e)
        {
            Size = new Size(100, 100);
            
            AnimateImage();
            
            ImageAnimator.UpdateFrames();
            e.Graphics.DrawImage(pictureBox2.Image, 0, 0);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);
            // Registering here covers systems where the constructor skipped registration.
            if (queryCancelAutoPlay == 0)
               queryCancelAutoPlay = RegisterWindowMessage("QueryCancelAutoPlay");
            if (m.Msg == queryCancelAutoPlay)
            {
               // A nonzero result to QueryCancelAutoPlay tells the shell to cancel AutoPlay.
               m.Result = (IntPtr)0x1;
            }
        }
    }
}
