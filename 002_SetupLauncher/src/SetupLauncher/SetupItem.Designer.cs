namespace SetupLauncher
{
	partial class SetupItem
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;


		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupItem));
            this.label_name = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlBorder = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonAvvia = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label_name
            // 
            this.label_name.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_name.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_name.Location = new System.Drawing.Point(41, 10);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(503, 18);
            this.label_name.TabIndex = 0;
            this.label_name.Text = "Application Name";
            this.label_name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(3, 1);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(28, 28);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // pnlBorder
            // 
            this.pnlBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pnlBorder.Location = new System.Drawing.Point(4, 30);
            this.pnlBorder.Name = "pnlBorder";
            this.pnlBorder.Size = new System.Drawing.Size(577, 1);
            this.pnlBorder.TabIndex = 2;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "disable");
            this.imageList1.Images.SetKeyName(1, "enable");
            // 
            // buttonAvvia
            // 
            this.buttonAvvia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAvvia.BackColor = System.Drawing.Color.Transparent;
            this.buttonAvvia.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonAvvia.BackgroundImage")));
            this.buttonAvvia.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonAvvia.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonAvvia.FlatAppearance.BorderSize = 0;
            this.buttonAvvia.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAvvia.Location = new System.Drawing.Point(553, 1);
            this.buttonAvvia.Margin = new System.Windows.Forms.Padding(0);
            this.buttonAvvia.Name = "buttonAvvia";
            this.buttonAvvia.Size = new System.Drawing.Size(28, 28);
            this.buttonAvvia.TabIndex = 4;
            this.buttonAvvia.UseVisualStyleBackColor = false;
            this.buttonAvvia.Visible = false;
            this.buttonAvvia.Click += new System.EventHandler(this.buttonAvvia_Click);
            // 
            // SetupItem
            // 
            this.Controls.Add(this.buttonAvvia);
            this.Controls.Add(this.pnlBorder);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_name);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.Name = "SetupItem";
            this.Size = new System.Drawing.Size(585, 32);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel pnlBorder;
        private System.Windows.Forms.Button buttonAvvia;



    }
}
