namespace checkhelp2.Views.InputDialogs
{
    partial class Form_MessageYesNo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The type's icon is loaded from its file, which stays locked until it is disposed.
            if (disposing && panel_image.BackgroundImage != null)
                panel_image.BackgroundImage.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_top = new TGResize3.Controls.TGR3Panel();
            this.label_title = new TGResize3.Controls.TGR3LabelRALMETEC4();
            this.panel_buttons = new TGResize3.Controls.TGR3Panel();
            this.button_ok = new TGResize3.Controls.TGR3ButtonRALMETEC4();
            this.button_cancel = new TGResize3.Controls.TGR3ButtonRALMETEC4();
            this.panel_image_container = new TGResize3.Controls.TGR3Panel();
            this.panel_image = new TGResize3.Controls.TGR3Panel();
            this.panel_container = new TGResize3.Controls.TGR3Panel();
            this.label_text = new TGResize3.Controls.TGR3LabelRALMETEC4();
            this.panel_top.SuspendLayout();
            this.panel_buttons.SuspendLayout();
            this.panel_image_container.SuspendLayout();
            this.panel_container.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_top
            // 
            this.panel_top.Controls.Add(this.label_title);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(378, 35);
            this.panel_top.TabIndex = 0;
            // 
            // label_title
            // 
            this.label_title.BackColor = System.Drawing.Color.FromArgb(198, 212, 238);
            this.label_title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_title.Font = new System.Drawing.Font("Verdana", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label_title.Location = new System.Drawing.Point(0, 0);
            this.label_title.Margin = new System.Windows.Forms.Padding(0);
            this.label_title.Name = "label_title";
            this.label_title.Padding = new System.Windows.Forms.Padding(5);
            this.label_title.Size = new System.Drawing.Size(378, 35);
            this.label_title.StileTesto = TGResize3.Controls.StileTestoLabel.Personalizzato;
            this.label_title.TabIndex = 30;
            this.label_title.Text = "title";
            this.label_title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_move);
            // 
            // panel_buttons
            // 
            this.panel_buttons.BackColor = System.Drawing.Color.FromArgb(198, 212, 238);
            this.panel_buttons.Controls.Add(this.button_ok);
            this.panel_buttons.Controls.Add(this.button_cancel);
            this.panel_buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_buttons.Location = new System.Drawing.Point(0, 158);
            this.panel_buttons.Margin = new System.Windows.Forms.Padding(0);
            this.panel_buttons.Name = "panel_buttons";
            this.panel_buttons.Size = new System.Drawing.Size(378, 40);
            this.panel_buttons.TabIndex = 1;
            this.panel_buttons.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_move);
            // 
            // button_ok
            // 
            this.button_ok.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_ok.Image = global::checkhelp2.Properties.Resources.Conferma_32_A;
            this.button_ok.Location = new System.Drawing.Point(74, 0);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(152, 40);
            this.button_ok.TabIndex = 8;
            this.button_ok.Text = "OK";
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_cancel.Image = global::checkhelp2.Properties.Resources.Chiudi_32_A;
            this.button_cancel.Location = new System.Drawing.Point(226, 0);
            this.button_cancel.Margin = new System.Windows.Forms.Padding(0);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(152, 40);
            this.button_cancel.TabIndex = 7;
            this.button_cancel.Text = "OK";
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // panel_image_container
            // 
            this.panel_image_container.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_image_container.Controls.Add(this.panel_image);
            this.panel_image_container.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_image_container.Location = new System.Drawing.Point(0, 35);
            this.panel_image_container.Name = "panel_image_container";
            this.panel_image_container.Padding = new System.Windows.Forms.Padding(6, 5, 6, 0);
            this.panel_image_container.Size = new System.Drawing.Size(76, 123);
            this.panel_image_container.TabIndex = 2;
            this.panel_image_container.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_move);
            // 
            // panel_image
            // 
            this.panel_image.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel_image.Location = new System.Drawing.Point(6, 5);
            this.panel_image.Margin = new System.Windows.Forms.Padding(0);
            this.panel_image.Name = "panel_image";
            this.panel_image.Size = new System.Drawing.Size(64, 64);
            this.panel_image.TabIndex = 0;
            this.panel_image.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_move);
            // 
            // panel_container
            // 
            this.panel_container.Controls.Add(this.label_text);
            this.panel_container.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_container.Location = new System.Drawing.Point(74, 35);
            this.panel_container.Name = "panel_container";
            this.panel_container.Size = new System.Drawing.Size(304, 123);
            this.panel_container.TabIndex = 3;
            // 
            // label_text
            // 
            this.label_text.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            this.label_text.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_text.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label_text.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label_text.Location = new System.Drawing.Point(0, 0);
            this.label_text.Margin = new System.Windows.Forms.Padding(0);
            this.label_text.Name = "label_text";
            this.label_text.Padding = new System.Windows.Forms.Padding(5);
            this.label_text.Size = new System.Drawing.Size(304, 123);
            this.label_text.StileTesto = TGResize3.Controls.StileTestoLabel.Personalizzato;
            this.label_text.TabIndex = 26;
            this.label_text.Text = "label1";
            this.label_text.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_move);
            // 
            // Form_MessageYesNo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            this.ClientSize = new System.Drawing.Size(378, 198);
            this.ControlBox = false;
            this.Controls.Add(this.panel_image_container);
            this.Controls.Add(this.panel_container);
            this.Controls.Add(this.panel_buttons);
            this.Controls.Add(this.panel_top);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_MessageYesNo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.Form_MessageYesNo_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_move);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.form_keyPress);
            this.panel_top.ResumeLayout(false);
            this.panel_buttons.ResumeLayout(false);
            this.panel_image_container.ResumeLayout(false);
            this.panel_container.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TGResize3.Controls.TGR3Panel panel_top;
        private TGResize3.Controls.TGR3Panel panel_buttons;
        private TGResize3.Controls.TGR3ButtonRALMETEC4 button_ok;
        private TGResize3.Controls.TGR3ButtonRALMETEC4 button_cancel;
        private TGResize3.Controls.TGR3LabelRALMETEC4 label_title;
        private TGResize3.Controls.TGR3Panel panel_image_container;
        private TGResize3.Controls.TGR3Panel panel_image;
        private TGResize3.Controls.TGR3Panel panel_container;
        private TGResize3.Controls.TGR3LabelRALMETEC4 label_text;
    }
}
