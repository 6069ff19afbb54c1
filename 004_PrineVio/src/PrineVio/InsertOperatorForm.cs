/*
 * Dialog that asks for an operator name and, on confirmation, appends it to the parent wizard's
 * operator combo box. The constructor builds the controls, fills captions from the wizard's
 * resource set, applies theme colours, wires hover handlers, loads the button images and focuses
 * the name box; these steps share fields, so their order matters. Focus enter and leave handlers
 * swap button colours and, when the parent reports isAxone4, ask it to show or hide the on-screen
 * keyboard. A display-settings subscription re-centres the dialog over the wizard and is removed
 * in Dispose, which also frees the loaded images.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

using System.Collections.Generic;


namespace PrineVio
{
    /// <summary>
    /// Relies on the WizardForm passed in for the operator list and keyboard messages, and on
    /// WizardForm's static fields for the geometry used when centring.
    /// </summary>
    public class InsertOperatorForm : Form
    {
        #region Message Operator
        
        private const int HWND_BROADCAST = 0xffff;

        [DllImport("user32.dll")]
        public static extern IntPtr PostMessage(IntPtr hwnd, IntPtr wMsg,
            int wParam, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);
        
        #endregion
        
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelBottom;
        protected internal System.Windows.Forms.Button btAnnulla;
        protected internal System.Windows.Forms.Button btOk;
        public System.Windows.Forms.TextBox tb_nomeOperatore;
        public TransparentLabel lb_operatore;
        private System.Windows.Forms.Label lblTitle;

        /// <summary>
        /// Handlers dereference it without a check, so the constructor needs a non-null wizard.
        /// </summary>
        WizardForm _parent;

        /// <summary>
        /// Filled by loadImage with six entries in a fixed order; setImages reads them by position,
        /// so the third and fourth entries added must stay the close and confirm images.
        /// </summary>
        private List<Image> immagini = new List<Image>();

        /// <summary>
        /// Created in the constructor before loadString, which reads every caption through it.
        /// </summary>
        private ResourceManager _resourcemgr;

        /// <summary>
        /// Hover fore colours cached from the theme in setGraphicMessageBox; the mouse handlers
        /// read them, so that method must run before a button can be hovered.
        /// </summary>
        private System.Drawing.Color colorFontButtonEnter;
        private System.Drawing.Color colorFontButtonLeave;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public InsertOperatorForm(WizardForm parent)
        {
            InitializeComponent();
            _parent = parent;
            // Must exist before loadString runs below.
            _resourcemgr = new ResourceManager("PrineVio.Wizard", Assembly.GetExecutingAssembly());
            // Re-centres the dialog over the wizard whenever the display settings change, until
            // Dispose.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += displaySettingsChanged;
            // Order matters: loadString needs the resource manager, the mouse handlers need the
            // colours cached by setGraphicMessageBox, and setImages indexes the list that
            // loadImage fills.
            this.loadString();
            this.setGraphicMessageBox();
            this.setButtonEvents();

            //load image
            this.loadImage();

            //set image
            this.setImages();
            // Starts centred on the screen; centraDialogo may later switch to manual placement
            // over the wizard.
            this.StartPosition = FormStartPosition.CenterScreen;

            //Focus
            tb_nomeOperatore.Select();
        }

        /// <summary>
        /// Replaces the designer's fixed colours with theme colours. It also caches the hover fore
        /// colours used by btn_MouseEnter and btn_MouseLeave.
        /// </summary>
        private void setGraphicMessageBox()
        {
            // Compose Form
            panelTop.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
            lblTitle.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
            lblTitle.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.MSGBOXEXT_PNLTOP_FORE);
            this.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.MSGBOXEXT_BKG);
            lb_operatore.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG);
            lb_operatore.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE);
            panelBottom.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG);
            btOk.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_BKG);
            btAnnulla.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_BKG);
            btOk.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_FORE);
            btAnnulla.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_FORE);
            btOk.FlatAppearance.MouseDownBackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG);
            btOk.FlatAppearance.MouseOverBackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG);
            btAnnulla.FlatAppearance.MouseDownBackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG);
            btAnnulla.FlatAppearance.MouseOverBackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG);
            colorFontButtonEnter = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_FORE);
            colorFontButtonLeave = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_FORE);
        }

        /// <summary>
        /// Index 3 is the image loaded from the Conferma path and index 2 the one from the Chiudi
        /// path.
        /// </summary>
        private void setImages()
        {
            //setta imagine bottone ok
            btOk.Image = immagini[3];
            
            //setta imagine bottone annulla
            btAnnulla.Image = immagini[2];

        }

        /// <summary>
        /// Image.FromFile throws if a path is missing or is not an image, which aborts the
        /// constructor. Each file stays open until its image is disposed in Dispose.
        /// </summary>
        private void loadImage()
        {
            Image warning = Image.FromFile(Tools.Theme.Instance().GetPathImage("Attenzione", 64, Tools.FLAG_IMAGE.A));
            Image ask = Image.FromFile(Tools.Theme.Instance().GetPathImage("Avviso", 64, Tools.FLAG_IMAGE.A));
            Image close = Image.FromFile(Tools.Theme.Instance().GetPathImage("Chiudi", 32, Tools.FLAG_IMAGE.A));
            Image confirm = Image.FromFile(Tools.Theme.Instance().GetPathImage("Conferma", 32, Tools.FLAG_IMAGE.A));
            Image quest = Image.FromFile(Tools.Theme.Instance().GetPathImage("Help", 64, Tools.FLAG_IMAGE.A));
            Image info = Image.FromFile(Tools.Theme.Instance().GetPathImage("Info", 64, Tools.FLAG_IMAGE.A));

            //ATTENZIONE
            immagini.Add(warning);
            //AVVISO
            immagini.Add(ask);
            //CHIUDI
            immagini.Add(close);
            //CONFERMA
            immagini.Add(confirm);
            //HELP
            immagini.Add(quest);
            //INFORMAZIONE
            immagini.Add(info);
        }

        /// <summary>
        /// Only the hover handlers are attached here; the focus and click handlers come from
        /// InitializeComponent.
        /// </summary>
        private void setButtonEvents()
        {
            btOk.MouseEnter += new EventHandler(btn_MouseEnter);
            btAnnulla.MouseEnter += new EventHandler(btn_MouseEnter);
            btOk.MouseLeave += new EventHandler(btn_MouseLeave);
            btAnnulla.MouseLeave += new EventHandler(btn_MouseLeave);
        }

        private void btn_MouseLeave(object sender, EventArgs e)
        {
            // An exact type-name match, so the handler acts only on a plain Button and ignores a
            // subclass.
            if (sender.GetType().ToString() == "System.Windows.Forms.Button")
            {
                Button btn = (Button)sender;
                // A button whose background is the highlight colour, set when it gains focus,
                // keeps its highlight fore colour when the mouse leaves.
                if (btn.BackColor != Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG))
                    btn.ForeColor = colorFontButtonLeave;
            }
        }

        private void btn_MouseEnter(object sender, EventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Forms.Button")
            {
                Button btn = (Button)sender;
                btn.ForeColor = colorFontButtonEnter;
            }
        }

        /// <summary>
        /// GetString returns null for a missing key, which leaves that control with empty text.
        /// </summary>
        private void loadString()
        {
            btOk.Text = _resourcemgr.GetString("IDS_BTN_OK");
            btAnnulla.Text = _resourcemgr.GetString("wizardBTN_cancel");
            lb_operatore.Text = _resourcemgr.GetString("wpCustomer_Label_Operatore");
            lblTitle.Text = _resourcemgr.GetString("IDS_inserimento_operatore");
        }

        private void btAnnulla_Click(object sender, EventArgs e)
        {
            // Hide Keyboard - Axone 4
            if (_parent.isAxone4())
            {
                _parent.PostMessageToC_HideKeyboard();
            }
            this.Close();
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // An empty name adds nothing and leaves the dialog open. Any other text, including
            // spaces only or a name already listed, is added as a new item.
            if (tb_nomeOperatore.Text != "")
            {
                // Aggiunta operatore alla comboBox
                _parent.cbxOperatore.Items.Add(tb_nomeOperatore.Text);
 
                // Hide Keyboard - Axone 4
                if (_parent.isAxone4())
                {
                    _parent.PostMessageToC_HideKeyboard();
                }

                this.Close();
            }
        }

        /// <summary>
        /// Focus, not the mouse, sets both the background and the fore colour to the click colours;
        /// they stay until the matching Leave handler.
        /// </summary>
        private void btAnnulla_Enter(object sender, EventArgs e)
        {
            btAnnulla.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG);
            btAnnulla.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_FORE);
        }

        private void btOk_Enter(object sender, EventArgs e)
        {
            btOk.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG);
            btOk.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_FORE);
        }

        private void btOk_Leave(object sender, EventArgs e)
        {
            btOk.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_BKG);
            // Restores the unfocused look; the fore colour is reset only when the theme's normal
            // and highlight backgrounds differ.
            if (btOk.BackColor != Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG))
                btOk.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_FORE);
        }

        private void btAnnulla_Leave(object sender, EventArgs e)
        {
            btAnnulla.BackColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_BKG);
            if (btAnnulla.BackColor != Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXTCLICK_BKG))
                btAnnulla.ForeColor = Tools.Theme.Instance().GetColor(Tools.LIST_COLOR.BTNEXT_FORE);
        }

        private void tb_nomeOperatore_Enter(object sender, EventArgs e)
        {
            // Show Keyboard - Axone 4
            if (_parent.isAxone4())
            {
                _parent.PostMessageToC_ShowKeyboard();
            }
        }

        /// <summary>
        /// Paired with the Enter handler, so the keyboard is requested only while the name box has
        /// focus.
        /// </summary>
        private void tb_nomeOperatore_Leave(object sender, EventArgs e)
        {
            // Hide Keyboard - Axone 4
            if (_parent.isAxone4())
            {
                _parent.PostMessageToC_HideKeyboard();
            }
        }

        /// <summary>
        /// Centres the dialog over the wizard using WizardForm's static geometry. Example: wizard
        /// at (100,50) with size 800x600 and dialog 400x200 gives X = 100 + (400 - 200) = 300 and Y
        /// = 50 + (300 - 100) = 250. Integer division drops half pixels for odd sizes.
        /// </summary>
        private void centraDialogo()
        {
            // Only sizeWizardForm is tested, for both branches; a zero width or height falls back
            // to screen centring.
            if ((WizardForm.sizeWizardForm.Width > 0) && (WizardForm.sizeWizardForm.Height > 0))
            {
                int X, Y;
                // A locationWizard of (0,0) selects locationWizardForm with sizeWizardForm; any
                // other value selects locationWizard with sizeWizard.
                if (WizardForm.locationWizard == new Point(0, 0))
                {
                    X = WizardForm.locationWizardForm.X + (WizardForm.sizeWizardForm.Width / 2 - this.Size.Width / 2);
                    Y = WizardForm.locationWizardForm.Y + (WizardForm.sizeWizardForm.Height / 2 - this.Size.Height / 2);
                }
                else
                {
                    // Configurazione
                    X = WizardForm.locationWizard.X + (WizardForm.sizeWizard.Width / 2 - this.Size.Width / 2);
                    Y = WizardForm.locationWizard.Y + (WizardForm.sizeWizard.Height / 2 - this.Size.Height / 2);
                }
                this.Location = new System.Drawing.Point(X, Y);
                // Manual stops the start position from overriding the Location just set if the
                // form has not been shown yet.
                this.StartPosition = FormStartPosition.Manual;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterScreen;
            }
        }

        private void displaySettingsChanged(object sender, EventArgs e)
        {
            centraDialogo();

        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertOperatorForm));
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btAnnulla = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.tb_nomeOperatore = new System.Windows.Forms.TextBox();
            this.lb_operatore = new PrineVio.TransparentLabel();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelTop.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.SystemColors.Window;
            this.lblTitle.Name = "lblTitle";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelBottom.Controls.Add(this.btAnnulla);
            this.panelBottom.Controls.Add(this.btOk);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // btAnnulla
            // 
            this.btAnnulla.AutoEllipsis = true;
            this.btAnnulla.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btAnnulla.FlatAppearance.BorderColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btAnnulla, "btAnnulla");
            this.btAnnulla.ForeColor = System.Drawing.Color.White;
            this.btAnnulla.Name = "btAnnulla";
            this.btAnnulla.UseVisualStyleBackColor = true;
            this.btAnnulla.Click += new System.EventHandler(this.btAnnulla_Click);
            this.btAnnulla.Enter += new System.EventHandler(this.btAnnulla_Enter);
            this.btAnnulla.Leave += new System.EventHandler(this.btAnnulla_Leave);
            // 
            // btOk
            // 
            this.btOk.AutoEllipsis = true;
            this.btOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.ForeColor = System.Drawing.Color.White;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            this.btOk.Enter += new System.EventHandler(this.btOk_Enter);
            this.btOk.Leave += new System.EventHandler(this.btOk_Leave);
            // 
            // tb_nomeOperatore
            // 
            resources.ApplyResources(this.tb_nomeOperatore, "tb_nomeOperatore");
            this.tb_nomeOperatore.Name = "tb_nomeOperatore";
            this.tb_nomeOperatore.Enter += new System.EventHandler(this.tb_nomeOperatore_Enter);
            this.tb_nomeOperatore.Leave += new System.EventHandler(this.tb_nomeOperatore_Leave);
            // 
            // lb_operatore
            // 
            this.lb_operatore.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.lb_operatore, "lb_operatore");
            this.lb_operatore.Name = "lb_operatore";
            // 
            // InsertOperatorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.lb_operatore);
            this.Controls.Add(this.tb_nomeOperatore);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "InsertOperatorForm";
            this.TopMost = true;
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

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
                // SystemEvents is static and holds this handler, so without this removal the form
                // would stay referenced and keep being re-centred after disposal.
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= displaySettingsChanged;
                // Releases the six images from loadImage and the files they keep open.
                immagini.ForEach(delegate(Image image) { image.Dispose(); });
            }
            base.Dispose(disposing);
        }
    }
}
