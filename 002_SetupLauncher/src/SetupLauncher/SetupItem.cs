/*
 * One row of a setup list: a name label, a state icon, a divider and a start button that stays
 * hidden until a caller shows it, coloured from the Theme instance when built. The owner stores
 * program data through the setter methods, supplies the enable and disable images, and sets
 * Installed to pick the icon. A click on the start button raises avviaApplicazione with the stored
 * path, parameters and caption, so the owner decides what to launch.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace SetupLauncher
{
	public partial class SetupItem : UserControl
	{
		//EVENTO LANCIATO DAL SETUP ITEM X FAR PARTIRE IL SETUP
		public delegate void Delegate_AvviaApplicazione(object sender, string prgName, string prgParam, string stato, SetupItem currentBtn, string prgCaption);
		/// <summary>
		/// Raised only from the button click. With no handler attached, the click does nothing.
		/// </summary>
		public event Delegate_AvviaApplicazione avviaApplicazione;
		
		/// <summary>
		/// Starts false, but no icon is shown until Installed is assigned, since the constructor
		/// never calls installedChange.
		/// </summary>
		bool installed = false;

		//ELEMENTI DA PASSARE AL CLICK DEL BUTTON
		string prgPath;
		string prgSource;
		string prgParam;
		string prgStato;
		string prgCounter;
		string prgRequired;
		string prgNdvd;
		string prgCaption;


		public SetupItem(string Btn_Start)
		{
			InitializeComponent();
			System.Windows.Forms.Application.EnableVisualStyles();
			// INIZIALIZZAZIONE CONTROLLO (sfondo trasparente)
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
            buttonAvvia.Text = Btn_Start;
            // Replaces the Transparent background set just above with the theme's item colour.
            setGraphicSetupItem();
		}

        private void setGraphicSetupItem()
        {
            this.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_BKG);
            pnlBorder.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_BORDER_BKG);

            label_name.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_LBL_BKG);
            label_name.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_LBL_FORE);
        }
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// GET/SET SUL FLAG PER SAPERE SE LA PROCEDURA E' STATA INSTALLATA
		public bool Installed
		{
			get { return installed; }
			set { 
				installed = value;
				// Runs on every assignment, even of the same value. Setting Installed again after
				// changing EnableState or DisableState therefore shows the new image.
				installedChange();
			}
		}

		//GET/SET XIMMAGINE BUTTON MANUALE
		[CategoryAttribute("RALMETEC4")]
		public Image manualButtonImage
		{
			get { return buttonAvvia.BackgroundImage; }
			set {
				buttonAvvia.BackgroundImage = value;
				buttonAvvia.BackgroundImageLayout = ImageLayout.Zoom;
			}
		}

		//GET/SET DI ALCUNE PROPRIETA'..
		[CategoryAttribute("RALMETEC4")]
		public Image EnableState
		{
			set {
				// Removing first keeps a single image under each key, so a repeated set replaces
				// the old picture.
				imageList1.Images.RemoveByKey("enable");
				imageList1.Images.Add("enable", value);
				}
		}

		[CategoryAttribute("RALMETEC4")]
		public Image DisableState
		{
			set {
				imageList1.Images.RemoveByKey("disable");
				imageList1.Images.Add("disable", value);
			}
		}
		public Image ctrlImage
		{
			get { return pictureBox1.BackgroundImage; }
			set {
				pictureBox1.BackgroundImage = value;
				// Zoom fits the image inside the picture box while keeping its proportions.
				pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
			}
		}
		public bool visibleImage
		{
			get { return pictureBox1.Visible; }
			set { pictureBox1.Visible = value; }
		}

		public string text
		{
			get { return label_name.Text; }
			set { label_name.Text = value;  }
		}
		public void setText(string text)
		{
			label_name.Text = text;
		}
		// GESTIONE COLORE IMAGINE IN BASE ALLO STATO DELL'APPLICAZIONE
		private void installedChange()
		{
			// By key: EnableState and DisableState move their image to the end of the list.
			if ( installed )
				ctrlImage = imageList1.Images["enable"];
			else
				ctrlImage = imageList1.Images["disable"];
		}

		// GESTIONE RECUPERO PARAMETRI DA CHIAMARE CLICK MANUALE/INSTALL
		public void setPrgPath(string prgPath) { this.prgPath = prgPath; }
		public void setPrgSource(string prgSource) { this.prgSource = prgSource; }
		public void setPrgParam(string prgParam) { this.prgParam = prgParam; }
		public void setPrgStato(string prgStato) { this.prgStato = prgStato; }
		public void setPrgCounter(string prgCounter) { this.prgCounter = prgCounter; }
		public void setPrgRequired(string prgRequired) { this.prgRequired = prgRequired; }
		public void setPrgNdvd(string prgNdvd) { this.prgNdvd = prgNdvd; }
		public void setPrgCaption(string prgCaption) { this.prgCaption = prgCaption; }
		public string getPrgCaption() { return this.prgCaption; }
		public string getPrgNdvd() { return this.prgNdvd; }

		public void setLabelNameColor(Color c )
		{
			label_name.ForeColor = c;
		}
		public void setBtnVisible( bool visible )
		{ buttonAvvia.Visible = visible; }

		public void setBtnEnable( bool enable)
		{ buttonAvvia.Enabled = enable; }

		// CLICK SUL BUTTON
		private void buttonAvvia_Click(object sender, System.EventArgs e)
		{
			if (avviaApplicazione != null)
			{
				// The control is passed both as sender and as the clicked item. The state argument
				// is always "1" here, whatever setPrgStato stored.
				avviaApplicazione(this, prgPath, prgParam, "1", this, prgCaption );
			}
		}
	}
}
