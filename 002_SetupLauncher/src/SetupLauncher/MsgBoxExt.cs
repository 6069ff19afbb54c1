/*
 * A themed replacement for the standard message box with a custom title bar, icon, wrapped text
 * and up to two visible buttons, returning the chosen DialogResult. The static ShowMyMessagebox
 * overloads all funnel into one that builds a private instance, calls Draw to lay out controls,
 * shows it modally with ShowMsg and then reads the private ret field. The button handlers write
 * ret before closing the form. The form also answers the shell's QueryCancelAutoPlay message, and
 * its title panel and label drag the borderless-looking window.
 */
using System;
using Gui.Wizard;
using PrineVio.Tools;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;



namespace SetupLauncher
{
	internal class MsgBoxExt : Form
	{
		/// <summary>
		/// These Windows values make Control_MouseDown report a left press on the caption area.
		/// </summary>
		public const int WM_NCLBUTTONDOWN = 0xA1;
		public const int HT_CAPTION = 0x2;

		[DllImportAttribute("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
		[DllImportAttribute("user32.dll")]
		public static extern bool ReleaseCapture();

		/// <summary>
		/// The same string yields the same message id in every process, and zero means the call
		/// failed.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)] static extern uint RegisterWindowMessage( string lpString);
	     
		/// <summary>
		/// Adding the message to this process's filter lets it arrive from lower-integrity senders,
		/// which UIPI would otherwise drop.
		/// </summary>
		[DllImport("user32")] public static extern bool ChangeWindowMessageFilter(uint msg, ChangeWindowMessageFilterFlags flag);             
		
		public enum ChangeWindowMessageFilterFlags : uint { Add = 1, Remove = 2 } 



		/// <summary>
		/// Position matters: InitImage uses indexes 0, 1, 4 and 5, and InitButtons uses 2 and 3, in
		/// the order the constructor loads them.
		/// </summary>
		private List<Image> immagini = new List<Image>();
		private FontFamily ff = new FontFamily("Verdana");
		private DialogResult ret;
		private MainForm _parent = null;
		/// <summary>
		/// Zero stands for "not registered yet", which makes WndProc register the id on demand.
		/// </summary>
		private UInt32 queryCancelAutoPlay = 0;

		public BtnExt btnYES;
		public BtnExt btnNO;
		public BtnExt btnOK;
		public BtnExt btnCANCEL;
		public BtnExt btnRETRY;


		private MsgBoxExt(MainForm owner)
		{
			_parent = owner;
			immagini.Add(Image.FromFile(Theme.Instance().GetPathImage("Attenzione",64, FLAG_IMAGE.A)));
			immagini.Add(Image.FromFile(Theme.Instance().GetPathImage("Avviso",64, FLAG_IMAGE.A)));
			immagini.Add(Image.FromFile(Theme.Instance().GetPathImage("Chiudi",32, FLAG_IMAGE.A)));
			immagini.Add(Image.FromFile(Theme.Instance().GetPathImage("Conferma",32, FLAG_IMAGE.A)));
			immagini.Add(Image.FromFile(Theme.Instance().GetPathImage("Help",64, FLAG_IMAGE.A)));
			immagini.Add(Image.FromFile(Theme.Instance().GetPathImage("Info",64, FLAG_IMAGE.A)));
		
		    // Off this path, the id is still registered lazily in WndProc, but the message filter
		    // is not changed.
		    if (MainForm.isVistaOrSeven())
		    {
		        queryCancelAutoPlay = RegisterWindowMessage("QueryCancelAutoPlay");
		        ChangeWindowMessageFilter(queryCancelAutoPlay, ChangeWindowMessageFilterFlags.Add);			
		    }
		}

		public void Draw(string text,string caption,MessageBoxIcon icon,MessageBoxButtons paraBTN,TypeButtons defButton)
		{
			InitForm();

			// The base layout stacks a 35-pixel title, a 96-pixel text area starting at y 40 and a
			// 40-pixel bottom panel at y 136, so 136 + 40 = 176 matches the ClientSize height.
			StartPosition = FormStartPosition.CenterScreen;
			Panel pnlTitle = InitTitle(caption);
			Label lbl1 = new Label();
			lbl1.Location = new Point(76,40);
			lbl1.Size = new Size(272,96);
			lbl1.Font = new Font("Verdana",9,FontStyle.Bold,GraphicsUnit.Point);
			lbl1.Text = text;
			lbl1.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG);
			lbl1.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE);


			// The text wraps at the label's 272-pixel width. For example, a measured height of 130
			// exceeds 96 by 34, so the form grows 34 pixels and the bottom panel moves to y 170.
			Size s1 = MeasureString(text,lbl1.Width, lbl1.Font);
			if (s1.Height > lbl1.Height)
			{
				this.Height += (s1.Height - lbl1.Height);
			}

			// The difference can be negative for short text. InitBottom and InitButtons treat any
			// value of zero or below as no shift.
			Panel pnlBottom = InitBottom((s1.Height - lbl1.Height));		
			PictureBox pb = InitImage(icon);
			InitButtons(out btnYES,out btnNO,out btnOK,out btnCANCEL,out btnRETRY,(s1.Height - lbl1.Height),defButton );
			
			// The label takes the measured size, so short text shrinks it, while the form keeps
			// its base height.
			lbl1.Size = s1;
			
			Controls.Add(pnlTitle);
			Controls.Add(pnlBottom);
			Controls.Add(pb);
			Controls.Add(lbl1);

			// The buttons become children of the bottom panel, so the locations set below are
			// relative to that panel, with y -1 at its top edge.
			pnlBottom.Controls.Add(btnYES);
			pnlBottom.Controls.Add(btnNO);
			pnlBottom.Controls.Add(btnOK);
			pnlBottom.Controls.Add(btnCANCEL);
			pnlBottom.Controls.Add(btnRETRY);
								
			// These right-aligned YES and NO positions are defaults. The YesNo case replaces them
			// using the CANCEL and OK widths.
			btnNO.Location = new Point(this.Size.Width-btnNO.Size.Width,-1);
			btnYES.Location = new Point(this.Size.Width-btnNO.Size.Width-btnYES.Size.Width,-1);
			// Values without a case here, such as YesNoCancel, leave all five buttons visible at
			// their earlier positions.
			switch (paraBTN)
			{
				case (MessageBoxButtons.OK):
					btnOK.Location = new Point(this.Size.Width-btnOK.Size.Width,-1);
					// The chained assignment hides all four other buttons and removes them from
					// tab order in one statement.
					btnRETRY.TabStop = btnCANCEL.Visible = btnNO.TabStop = btnYES.Visible = btnCANCEL.TabStop = btnNO.Visible = btnYES.TabStop = btnRETRY.Visible = false;
					btnOK.TabStop = btnOK.Visible = true;
					btnOK.TabIndex = 0;
					this.AcceptButton = btnOK;					
					break;
				case (MessageBoxButtons.OKCancel):
					btnOK.Location = new Point(this.Size.Width-btnCANCEL.Size.Width-btnOK.Size.Width,-1);
					btnCANCEL.Location = new Point(this.Size.Width-btnCANCEL.Size.Width,-1);
					btnRETRY.TabStop = btnRETRY.Visible = btnNO.TabStop = btnNO.Visible = btnYES.TabStop = btnYES.Visible = false;
					btnCANCEL.TabStop = btnCANCEL.Visible = btnOK.TabStop = btnOK.Visible = true;
					btnOK.TabIndex = 0;
					btnCANCEL.TabIndex = 1;
					this.AcceptButton = btnOK;
					this.CancelButton = btnCANCEL;
					break;
				case (MessageBoxButtons.RetryCancel):
					btnRETRY.Location = new Point(this.Size.Width-btnCANCEL.Size.Width-btnOK.Size.Width,-1);
					btnCANCEL.Location = new Point(this.Size.Width-btnCANCEL.Size.Width,-1);
					btnYES.TabStop = btnYES.Visible = btnNO.TabStop = btnNO.Visible = btnOK.TabStop = btnOK.Visible = false;
					btnCANCEL.TabStop = btnCANCEL.Visible = btnRETRY.TabStop = btnRETRY.Visible = true;
					btnRETRY.TabIndex = 0;
					btnCANCEL.TabIndex = 1;
					this.AcceptButton = btnRETRY;
					this.CancelButton = btnCANCEL;
					break;
				case (MessageBoxButtons.YesNo):
					btnYES.Location = new Point(this.Size.Width-btnCANCEL.Size.Width - btnOK.Size.Width,-1);
					btnNO.Location = new Point(this.Size.Width-btnCANCEL.Size.Width,-1);
					btnCANCEL.TabStop = btnCANCEL.Visible = btnOK.TabStop = btnOK.Visible= btnRETRY.TabStop = btnRETRY.Visible = false;
					btnYES.TabStop = btnYES.Visible = btnNO.TabStop = btnNO.Visible = true;
					btnYES.TabIndex = 0;
					btnNO.TabIndex = 1;
					this.AcceptButton= btnYES;
					this.CancelButton = btnNO;
					break;														
			} 
		}

		/// <summary>
		/// A positive delta pushes the panel below the enlarged text area. Otherwise it stays at y
		/// 136.
		/// </summary>
		private Panel InitBottom(int delta)
		{
			Panel pnl = new Panel();
			if (delta > 0)
				pnl.Location = new Point(0,136 + delta);
			else
				pnl.Location = new Point(0,136);
			pnl.Size = new Size(380,40);
			pnl.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG);
			pnl.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLBOTTOM_FORE);
			return pnl;
		}

		public void ShowMsg()
		{
			this.BringToFront();
			TopMost = true;
			this.Focus();
			ShowDialog(_parent);
		}

		private void InitButton(out BtnExt btn,string text,Point location,Image img,DialogResult resultWhenButtonIsPressed,MouseEventHandler click,KeyEventHandler keyUp,EventHandler mouseEnter,EventHandler mouseLeave)
		{
			btn = new BtnExt();
			btn.Font = new Font(ff,9,FontStyle.Bold);
			btn.Location = location;
			btn.Text = text;
			btn.TextAlign = ContentAlignment.MiddleLeft;
			btn.ImageAlign = ContentAlignment.MiddleLeft;
			btn.TextImageRelation = TextImageRelation.ImageBeforeText;
			btn.Image = img;
			btn.MouseClick += click;
			btn.KeyUp += keyUp;
			btn.MouseEnter += mouseEnter;
			btn.MouseLeave += mouseLeave;
			// Tag carries the result that btn_MouseClick and btn_KeyUp cast back into ret.
			btn.Tag = resultWhenButtonIsPressed;
			// Escape and Enter click the form's Cancel and Accept buttons, which raises Click alone.
			btn.Click += delegate { ret = resultWhenButtonIsPressed; };
		}

		private void InitButtons(out BtnExt btnYES,out BtnExt btnNO,out BtnExt btnOK,out BtnExt btnCANCEL,out BtnExt btnRETRY,int sz,TypeButtons def)
		{
			// This vertical offset mirrors InitBottom, but Draw later overwrites the location of
			// every button that a handled case shows.
			int top = (sz > 0) ? 136 + sz : 136;
			InitButton(out btnYES,"YES",new Point(79,top),immagini[3],DialogResult.Yes,btn_MouseClick,btn_KeyUp,btn_MouseEnter,btn_MouseLeave);
			InitButton(out btnNO,"NO",new Point(228,top),immagini[2],DialogResult.No,btn_MouseClick,btn_KeyUp,btn_MouseEnter,btn_MouseLeave);
			InitButton(out btnOK,"OK",new Point(228,top),immagini[3],DialogResult.OK,btn_MouseClick,btn_KeyUp,btn_MouseEnter,btn_MouseLeave);
			InitButton(out btnCANCEL,"CANCEL",new Point(228,top),immagini[2],DialogResult.Cancel,btn_MouseClick,btn_KeyUp,btn_MouseEnter,btn_MouseLeave);
			InitButton(out btnRETRY,"RETRY",new Point(79,top),immagini[3],DialogResult.Retry,btn_MouseClick,btn_KeyUp,btn_MouseEnter,btn_MouseLeave);
		}

		/// <summary>
		/// Only Return is handled here. Escape reaches the form's CancelButton when the case in
		/// Draw assigns one, and its Click sets ret.
		/// </summary>
		private void btn_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return)
			{
				try
				{
					// A failed cast is swallowed and ret keeps its earlier value. The form still
					// closes.
					ret = (DialogResult)((BtnExt)sender).Tag;
				}
				catch
				{
				}
				Close();
			}
		}

		private void btn_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				// A mouse click also raises Click, so ret is written twice with the same value.
				ret = (DialogResult)((BtnExt)sender).Tag;
			}
			catch
			{
			}
			Close();
		}

		private void btn_MouseEnter(object sender, EventArgs e)
		{
			BtnExt btn = (BtnExt)sender;
			// Hover swaps to the theme's pressed colours, and btn_MouseLeave restores the normal
			// pair.
			btn.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_FORE);
			btn.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_BKG);
		}

		private void btn_MouseLeave(object sender, EventArgs e)
		{
			BtnExt btn = (BtnExt)sender;
			btn.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXT_FORE);
			btn.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXT_BKG);
		}

		private PictureBox InitImage(MessageBoxIcon icon)
		{
			PictureBox pb = new PictureBox();
			pb.Location = new Point(6,40);
			pb.Size = new Size(64,64);
			switch (icon)
			{
				// Asterisk, Hand and Exclamation share values with Information, Error/Stop and
				// Warning, so those icons map here too.
				case MessageBoxIcon.Asterisk:
					pb.Image = immagini[5];
					break;
				case MessageBoxIcon.Hand:
					pb.Image = immagini[0];
					break;
				case MessageBoxIcon.Exclamation:
					pb.Image = immagini[1];
					break;
				case MessageBoxIcon.Question:
					pb.Image = immagini[4];
					break;
				// The picture box is still returned and added, so the text position stays the same
				// without an image.
				case MessageBoxIcon.None:
					break;
			}
			return pb;
		}

		private Panel InitTitle(string caption)
		{
			Panel pnl = new Panel();
			pnl.Location = new Point(0,0);
			pnl.Size = new Size(380,35);
			pnl.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
			pnl.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLTOP_FORE);
			// Pressing on the title starts a window drag through Control_MouseDown.
			pnl.MouseDown += Control_MouseDown;

			Label lblTitle = new Label();
			lblTitle.Location = new Point(6,0);
			lblTitle.Size = new Size(350,35);
			lblTitle.Text = caption;
			lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			lblTitle.Font = new Font("Verdana",14,FontStyle.Bold,GraphicsUnit.Point);
			// The label covers most of the panel and receives its own mouse events, so it needs
			// the same handler.
			lblTitle.MouseDown += Control_MouseDown;

			pnl.Controls.Add(lblTitle);
			return pnl;
		}

		/// <summary>
		/// The six theme images are loaded from their files, which stay locked until they are
		/// disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				immagini.ForEach(delegate(Image image) { image.Dispose(); });
			base.Dispose(disposing);
		}

		private void InitForm()
		{
			InitializeComponent();
			this.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.MSGBOXEXT_BKG);
		}

		private Size MeasureString(string str, int maxWidth, Font font)
		{
			Graphics g = this.CreateGraphics();
			SizeF sz = g.MeasureString(str,font,maxWidth);
			g.Dispose();
			// Rounding up keeps wrapped text from being clipped. A height of 130.2 becomes 131.
			return new Size((int)Math.Ceiling(sz.Width),(int)Math.Ceiling(sz.Height));
		}

		public static DialogResult ShowMyMessagebox(string text)
		{
			// Shorter overloads fill in an empty caption, OK only, no icon and TypeButtons.NONE.
			return ShowMyMessagebox(null,text,"",MessageBoxButtons.OK,MessageBoxIcon.None);
		}

		public static DialogResult ShowMyMessagebox(MainForm owner, string text)
		{
			return ShowMyMessagebox(owner,text,"",MessageBoxButtons.OK,MessageBoxIcon.None);
		}

		public static DialogResult ShowMyMessagebox(string text, string caption, MessageBoxButtons paraBTN, MessageBoxIcon icon)
		{
			return ShowMyMessagebox(null,text,caption,paraBTN,icon,TypeButtons.NONE);
		}

		public static DialogResult ShowMyMessagebox(MainForm owner, string text, string caption, MessageBoxButtons paraBTN, MessageBoxIcon icon)
		{
			return ShowMyMessagebox(owner,text,caption,paraBTN,icon,TypeButtons.NONE);
		}

		public static DialogResult ShowMyMessagebox(MainForm owner, string text, string caption, MessageBoxButtons paraBTN, MessageBoxIcon icon, TypeButtons defaultButton)
		{
			// Disposing the form after ret is read also releases the six image files.
			using (MsgBoxExt box = new MsgBoxExt(owner))
			{
				box.Draw(text,caption,icon,paraBTN,defaultButton);
				box.ShowMsg();
				// ret stays DialogResult.None if the dialog closes without any button handler
				// running.
				return box.ret;
			}
		}

		protected override void WndProc(ref Message m)
		{
			// The default handling runs first. The result is then overridden only for
			// QueryCancelAutoPlay.
			base.WndProc(ref m);
			if (queryCancelAutoPlay == 0)
				queryCancelAutoPlay = RegisterWindowMessage("QueryCancelAutoPlay");
			if (m.Msg == (int)queryCancelAutoPlay)
			{
				// Returning a nonzero result to this shell message cancels AutoPlay while this
				// dialog is receiving messages.
				m.Result = (IntPtr)1;
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ClientSize = new Size(378, 176);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MsgBoxExt";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}

		private void Control_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Releasing capture and posting a caption press hands the drag to Windows, which
				// moves the form as if its title bar were held.
				ReleaseCapture();
				SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
			}
		}
	}
}
