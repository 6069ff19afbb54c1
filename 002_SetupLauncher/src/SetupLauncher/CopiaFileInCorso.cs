/*
 * Copies each file found directly in a source folder into a destination folder on a worker thread,
 * and shows the current file name, a percentage and a bar in a small topmost dialog. Load sets the
 * bar maximum to the expected count and starts the thread. After every file the worker stores the
 * name and running count in two shared fields and calls Invoke, so SafeUpdateGraphics reads them
 * on the UI thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace SetupLauncher
{
	public class CopiaFileInCorso : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lbl_filename;
		private int nfiletocopy;
		private string source;
		private string dest;
        private System.Windows.Forms.Label lbl_progress;
		/// <summary>
		/// Written by the worker and read on the UI thread. Invoke waits for the update to run, so
		/// the next file cannot overwrite these values before they are shown.
		/// </summary>
		private string current_lbl_filename="...";
		private int current_progress=0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CopiaFileInCorso(int nfiletocopy, string source, string dest, string title)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = title;
			this.nfiletocopy = nfiletocopy;
			this.source = source;
			this.dest = dest;
		}
		public void SetProgressbarMaxValue(int max)
		{
			progressBar1.Maximum = max;
		}
		public void updateGraphics(string lbl_filename, int progress)
		{
			current_lbl_filename = lbl_filename;
			current_progress = progress;
			this.Invoke(new EventHandler(this.SafeUpdateGraphics));
		}
		private void SafeUpdateGraphics(object sender, EventArgs e)
		{
			try 
			{
				lbl_filename.Text = this.current_lbl_filename;
				// Percentage of the expected count: 3 of 8 files gives 37.5, and 1 of 3 gives
				// 33.333 after rounding to three decimals.
				double d = (((double)current_progress/nfiletocopy)*100);
				lbl_progress.Text = Convert.ToString(Math.Round(d,3)) + "%";
				// The bar steps once for every file copied.
					if (progressBar1.Value == progressBar1.Maximum)
					{
						// Once the bar is at its maximum it no longer steps, and the name label
						// falls back to its placeholder.
						lbl_filename.Text= "...";
					}
					else
					{
						progressBar1.PerformStep();
					}
				
			}
			catch(Exception ex)
			{
				MessageBox.Show(this,ex.ToString(),"Setuplauncher - Internet Upgrade");
			}	
		}

		private void setProgressBarMaxValue(int max)
		{
			progressBar1.Maximum = max;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_filename = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbl_progress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(385, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Coping file:";
            // 
            // lbl_filename
            // 
            this.lbl_filename.Location = new System.Drawing.Point(20, 32);
            this.lbl_filename.Name = "lbl_filename";
            this.lbl_filename.Size = new System.Drawing.Size(372, 16);
            this.lbl_filename.TabIndex = 1;
            this.lbl_filename.Text = "...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(84, 56);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(308, 12);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 2;
            // 
            // lbl_progress
            // 
            this.lbl_progress.Location = new System.Drawing.Point(20, 56);
            this.lbl_progress.Name = "lbl_progress";
            this.lbl_progress.Size = new System.Drawing.Size(61, 16);
            this.lbl_progress.TabIndex = 3;
            this.lbl_progress.Text = "0%";
            // 
            // CopiaFileInCorso
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 80);
            this.ControlBox = false;
            this.Controls.Add(this.lbl_progress);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lbl_filename);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CopiaFileInCorso";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Internet Upgrade";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CopiaFileInCorso_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void CopiaFileInCorso_Load(object sender, System.EventArgs e)
		{
			SetProgressbarMaxValue(nfiletocopy);
			// Started from Load so the form's handle exists before the worker's first Invoke.
			// Copying off the UI thread lets the dialog repaint.
			System.Threading.Thread t1=new System.Threading.Thread(new System.Threading.ThreadStart(CopyFileIUpgrade));
			t1.Start();
		}
		public void CopyFileIUpgrade()
		{
			if(!Directory.Exists(dest))
				Directory.CreateDirectory(dest);
			// If the source folder is missing, nothing is copied and the dialog closes at once.
			if(Directory.Exists(source)&&Directory.Exists(dest))
			{
				DirectoryInfo d=new DirectoryInfo(source);
				
				try
				{
					int c=0;
					foreach(FileInfo fi in d.GetFiles())
					{
						// A file of the same name already in the destination is overwritten.
						fi.CopyTo(dest+"\\"+fi.Name,true);
						c=c+1;
						updateGraphics(fi.Name,c);
						System.Threading.Thread.Sleep(10);
					}
				}
				catch(Exception ex)
				{
					// The loop stops at the first failing file, and files already copied stay in
					// place.
					MessageBox.Show(ex.ToString());
				}
			}
			// Closed on the UI thread, after the copy or its error.
			this.Invoke(new MethodInvoker(this.Close));
		}

	}
}
