using System;
using System.Windows.Forms;
using Gui.Wizard;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;
using PrineVio.Tools;

namespace PrineVio.Controls
{
	/// <summary>
	/// Borderless form hosting the Axone3Explorer control.
	/// </summary>
	public class ExplorerForm : Form
	{
		private System.ComponentModel.Container components = null;
		private WizardForm _parent = null;		
		public Axone3Explorer axone3Explorer = null;		
				
		public ExplorerForm(WizardForm parent)
		{
			_parent = parent;
			// The explorer is added before InitializeComponent sets the form's layout. It docks to
			// Fill, so its final size follows the 610x395 client size set there.
			initAxone3Explorer();
			
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			// CenterScreen only positions the form when it first opens. This handler re-centres it
			// on the primary screen whenever the resolution or monitor layout changes, until Dispose.
			SystemEvents.DisplaySettingsChanged += displaySettingsChanged;
		}
		
		private void displaySettingsChanged(object sender, EventArgs e)
		{
			int monitor_height = Screen.PrimaryScreen.Bounds.Height;
			int monitor_width = Screen.PrimaryScreen.Bounds.Width;
			// Integer division, for example (1920 - 610) / 2 = 655 and (1080 - 395) / 2 = 342. A
			// form larger than the screen gets a negative offset.
			int x_pos = (monitor_width - Width) / 2;
			int y_pos = (monitor_height - Height) / 2;
			Location = new Point(x_pos,y_pos);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
				SystemEvents.DisplaySettingsChanged -= displaySettingsChanged;
			}
			base.Dispose(disposing);
		}
		
		#region SOLRAVIK Manager
		/// <summary>
		/// Axone3Explorer
		/// </summary>
		private void initAxone3Explorer(){
			// Only outside the designer does the explorer receive the owning wizard. In design
			// mode it is built with a null parent.
			if(!DesignMode)
				axone3Explorer = new Axone3Explorer(_parent);
			else
				axone3Explorer = new Axone3Explorer(null);
			
			//
			// Axone3Explorer
			//
			axone3Explorer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			axone3Explorer.Cursor = System.Windows.Forms.Cursors.Default;
			axone3Explorer.Dock = System.Windows.Forms.DockStyle.Fill;
			axone3Explorer.Location = new System.Drawing.Point(0, 0);
			axone3Explorer.Name = "axone3Explorer";
			axone3Explorer.Size = new System.Drawing.Size(610, 395);
			axone3Explorer.TabIndex = 0;
			Controls.Add(axone3Explorer);
		}
		#endregion

		#region Codice generato dal Progettista di Windows Form
		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent(){
			this.SuspendLayout();
			// 
			// ExplorerForm
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(610, 395);
			ControlBox = false;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Name = "ExplorerForm";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Explorer";
			TopMost = true;
			ResumeLayout(false);
		}
		#endregion
	}
}
