/*
 * Wraps one flat, docked button that switches the wizard between a "show other" view and a
 * "return" view. The constructor builds the button, reads both labels from the parent WizardForm's
 * resource manager and applies theme colours. It then sets the label and one of two 32-pixel theme
 * arrow images according to showedOther. A click is forwarded as ShowOtherEvent, and entering or
 * leaving the button swaps its text colour between two theme colours.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using PrineVio.Tools;

namespace PrineVio
{
    public  class ShowOtherButton : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        protected internal System.Windows.Forms.Button btnShowOther;

        private WizardForm parent;

        /// <summary>
        /// Both labels stay public after construction; the constructor picks one of them for the
        /// button text.
        /// </summary>
        public string strShowOther;
        public string strReturn ;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The arrow is loaded from its theme file, which stays locked until it is disposed.
            if (disposing && btnShowOther.Image != null)
                btnShowOther.Image.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: the button fills the 240 × 45 control, and its fixed grey colours and
        /// default text are replaced by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnShowOther = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // btnShowOther
            this.btnShowOther.AutoEllipsis = true;
            this.btnShowOther.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(233)))), ((int)(((byte)(233)))));
            this.btnShowOther.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShowOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnShowOther.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(144)))), ((int)(((byte)(144)))));
            this.btnShowOther.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowOther.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnShowOther.ForeColor = System.Drawing.Color.Black;
            this.btnShowOther.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnShowOther.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnShowOther.Location = new System.Drawing.Point(0, 0);
            this.btnShowOther.Name = "btnShowOther";
            this.btnShowOther.Size = new System.Drawing.Size(240, 45);
            this.btnShowOther.TabIndex = 6;
            this.btnShowOther.Text = "Visualizza gli strumenti di vecchia generazione";
            this.btnShowOther.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnShowOther.UseVisualStyleBackColor = false;
            this.btnShowOther.MouseLeave += new System.EventHandler(this.btnShowAll_MouseLeave);
            this.btnShowOther.Click += new System.EventHandler(this.btnShowAll_Click);
            this.btnShowOther.MouseEnter += new System.EventHandler(this.btnShowAll_MouseEnter);
            // ShowOtherButton
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnShowOther);
            this.Name = "ShowOtherButton";
            this.Size = new System.Drawing.Size(240, 45);
            this.ResumeLayout(false);

        }
        public ShowOtherButton(WizardForm _parent, Boolean showedOther)
        {
            // Must come first, because setGraphicWizard and the image loaders write to
            // btnShowOther, which InitializeComponent creates.
            InitializeComponent();
            this.parent = _parent;

            // Requires a non-null parent whose _resourcemgr is already set.
            strShowOther = parent._resourcemgr.GetString("wpUserProd_Label_ShowOther");
            strReturn = parent._resourcemgr.GetString("wpUserProd_Label_Return");
            setGraphicWizard();
            if (showedOther)
            {
                btnShowOther.Text = strReturn;
                LoadImgIndietro();
            }
            else {
                btnShowOther.Text = strShowOther;
                LoadImgAvanti();
            }

        }

        private void LoadImgIndietro()
        {
            try
            {
                String path = Theme.Instance().GetPathImage("Indietro veloce", 32, FLAG_IMAGE.A);
                // Image.FromFile keeps the file open for the image's lifetime, and the Dispose
                // override releases it; a missing file or a theme error shows an error box and
                // leaves the button without an image.
                btnShowOther.Image = Image.FromFile(path);
                btnShowOther.ImageAlign = ContentAlignment.MiddleLeft;
            }
            catch (Exception ex)
            {
                Gui.Wizard.MsgBoxExt.ShowMyMessagebox("Error in LoadImgIndietro() class -> ShowOtherButton: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        private void LoadImgAvanti()
        {
            try
            {
                String path = Theme.Instance().GetPathImage("Avanti veloce", 32, FLAG_IMAGE.A);
                btnShowOther.Image = Image.FromFile(path);
                btnShowOther.ImageAlign = ContentAlignment.MiddleLeft;
            }
            catch (Exception ex)
            {
                Gui.Wizard.MsgBoxExt.ShowMyMessagebox("Error in LoadImgAvanti() class -> ShowOtherButton: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        private void setGraphicWizard()
        {
            // Any theme error is swallowed, leaving the designer colours from InitializeComponent
            // in place.
            try
            {
                btnShowOther.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALL_BKG);
                btnShowOther.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALL_FORE);
                // Pressed and hover backgrounds use the same click colour; the hover text colour
                // is set separately in btnShowAll_MouseEnter.
                btnShowOther.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALLCLICK_BKG);
                btnShowOther.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALLCLICK_BKG);
            }
            catch
            {
            }
        }

        private void btnShowAll_Click(object sender, EventArgs e)
        {
            // Handlers receive this UserControl as sender, not the inner Button.
            ShowOtherEvent(this, EventArgs.Empty);
        }

        private void btnShowAll_MouseEnter(object sender, EventArgs e)
        {
            btnShowOther.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALLCLICK_FORE);
        }

        private void btnShowAll_MouseLeave(object sender, EventArgs e)
        {
            // Restores the normal text colour that setGraphicWizard applied.
            btnShowOther.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTSHOWALL_FORE);
        }
        public event EventHandler ShowOtherEvent;

    }
}
