/*
 * Shows a themed modal message box in place of the standard one, and hands back which button was
 * pressed. ShowMyMsgBox builds the form and clears the shared static result. The constructor then
 * loads images, strings and theme colours, and shows and positions the buttons the
 * MessageBoxButtons value asks for. ShowMsg centres the box on the wizard's stored position and
 * blocks in ShowDialog. Each button click writes drReturn, which is shared by every instance, and
 * closes the form. Two registered window messages can recentre the box or close it without an
 * answer, and Dispose unhooks the display event and frees the loaded images.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

using PrineVio.Tools;

namespace Gui.Wizard
{
	/// <summary>
	/// Summary description for MyMsgBox.
	/// </summary>
	public class MyMsgBox : System.Windows.Forms.Form
	{
		//questi oggetti mi permettono di collegare la mia messagebox con la Form main
		private System.Windows.Forms.IWin32Window _owner = null;

		//questi oggetti mi permettono di settare le proprietà dela Messagebox
		private System.String _caption;
		private System.String _text;
		private System.Windows.Forms.MessageBoxButtons _buttons;
		/// <summary>
		/// Uses the custom defaultButtons enum rather than MessageBoxDefaultButton, so any of the
		/// five buttons, or none, can take the initial focus.
		/// </summary>
		private defaultButtons _defaultButton; //personalizzato per poter variare il bottone di default.
		private System.Windows.Forms.MessageBoxIcon _icon;
		
		//questi oggetti mi permettono di gestire le risorse
		private System.Resources.ResourceManager _resourcemgr;
		/// <summary>
		/// Filled by loadImage in a fixed order, and setImages reads it by index: 0 Attenzione, 1
		/// Avviso, 2 Chiudi, 3 Conferma, 4 Help, 5 Info.
		/// </summary>
		private System.Collections.Generic.List<System.Drawing.Image> immagini = new System.Collections.Generic.List<System.Drawing.Image>();

		//gestisce il colore del testo in caso di MOVEOVER
		private System.Drawing.Color colorFontButtonEnter;
		/// <summary>
		/// Filled by setGraphicMessageBox from the theme and applied by the shared
		/// MouseEnter/MouseLeave handlers.
		/// </summary>
		private System.Drawing.Color colorFontButtonLeave;

		//oggetto derivato dal DialogReturn che ci ritorna il bottone premuto
		private static System.Windows.Forms.DialogResult drReturn;

		//questi sono gli obbligatori della Form
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelTop;
		protected internal System.Windows.Forms.Button btOk;
		protected internal System.Windows.Forms.Button btRetry;
		protected internal System.Windows.Forms.Button btCancel;

		private System.Windows.Forms.Label lblTitle;
		private System.ComponentModel.IContainer components = null;
		protected internal System.Windows.Forms.Button btNo;
		protected internal System.Windows.Forms.Button btYes;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lbText;
		/// <summary>
		/// Only passed to RegisterWindowMessage; the message id that comes back is what WndProc
		/// compares against.
		/// </summary>
		private string MSG_CSHARP_TO_C_ShowHideKeyboard = "1D75CE9C-04C8-454e-BB46-8F54DC06A5C0";
		/// <summary>
		/// Zero means not registered yet; WndProc registers it lazily and keeps the id.
		/// </summary>
		private uint messageKeyboardSyseye = 0;
		private string MSG_CSHARP_TO_C_HardwareButtonAxone4 = "9EEC10E7-0165-4244-B4B2-11D4B0CE8CCE__CLOSE-EXE";
		private uint messageHwButton = 0;


		/// <summary>
		/// Parameters are stored before the set-up calls run, because setText, setImages,
		/// setLayoutButtons and setDefaulButton read these fields rather than their arguments.
		/// </summary>
		public MyMsgBox(System.Windows.Forms.IWin32Window owner, string caption, string text, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, defaultButtons defaultButton)
		{
			InitializeComponent();
			
			//recupero i parametri in input e li salvo a livello locale
			_owner = owner;
			_caption = caption;
			_text = text;
			_buttons = buttons;
			_icon = icon;
			_defaultButton = defaultButton;

			//recupero la risorsa dove ho gli elementi da stampare a video 
			_resourcemgr = new System.Resources.ResourceManager("PrineVio.Wizard",System.Reflection.Assembly.GetExecutingAssembly());

			// SystemEvents keeps this handler attached until Dispose removes it, so the box
			// recentres whenever the display resolution changes.
			Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new System.EventHandler(this.displaySettingsChanged);

			
			//call metodi custom
			//****************************************************
			setButtonEvents();
			// Must run before setImages, which indexes immagini from 0 to 5 and would throw on an
			// empty list.
			loadImage();
			loadString();
			setText();
			// Overwrites the colours set in InitializeComponent and fills
			// colorFontButtonEnter/Leave, which the mouse handlers hooked by setButtonEvents read
			// later.
			setGraphicMessageBox();
			setImages();
			setLayoutButtons();
			// Runs last so the focused button is chosen after setLayoutButtons has settled which
			// buttons are visible.
			setDefaulButton();
			
		}

		private void displaySettingsChanged(object sender, EventArgs e)
		{
			this.centraMessageBoxExt();
		}

		/// <summary>
		/// The wizard's centre comes from static fields on PrineVio.WizardForm. A zero or negative
		/// width or height in sizeWizardForm falls back to screen centring. Otherwise
		/// locationWizard at (0,0) selects locationWizardForm/sizeWizardForm, and any other value
		/// selects locationWizard/sizeWizard.
		/// </summary>
		private void centraMessageBoxExt()
		{

			//lavoriamo con un controllo e capiamo se la wizard è minimizzata o normale
			System.Drawing.Point pointWizard = PrineVio.WizardForm.locationWizard;
			int X = 0;
			int Y = 0;

			//sono sulla wizard normale
			if (!(PrineVio.WizardForm.sizeWizardForm.Width <= 0 || PrineVio.WizardForm.sizeWizardForm.Height <= 0))
			{

				//Se il dialogo viene invocato una prima volta la locationWizard è uguale a 0
				if (pointWizard == new System.Drawing.Point(0, 0))
				{
					// Example: wizard at (100,50), size 800x600, box 400x200 gives X = 100 + (400
					// - 200) = 300 and Y = 50 + (300 - 100) = 250; integer division drops odd
					// halves.
					X = PrineVio.WizardForm.locationWizardForm.X + ((PrineVio.WizardForm.sizeWizardForm.Width / 2) - (this.Size.Width / 2));
					Y = PrineVio.WizardForm.locationWizardForm.Y + ((PrineVio.WizardForm.sizeWizardForm.Height / 2) - (this.Size.Height / 2));
				}
				else
				{
					X = PrineVio.WizardForm.locationWizard.X + ((PrineVio.WizardForm.sizeWizard.Width / 2) - (this.Size.Width / 2));
					Y = PrineVio.WizardForm.locationWizard.Y + ((PrineVio.WizardForm.sizeWizard.Height / 2) - (this.Size.Height / 2));
				}
				this.Location = new System.Drawing.Point(X, Y);
				// Manual makes the first ShowDialog keep the Location just computed instead of
				// letting Windows place the form.
				this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			}
			// sono sulla wizard minimizzata
			else
			{
				// StartPosition is read only when the form is first shown, so when
				// displaySettingsChanged calls this on a visible box, this branch leaves it where
				// it is.
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			}

		}

		#region *MessageBoxShow*

		/// <summary>
		/// Blocks until the box closes, then disposes it and returns the shared static result.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowMyMsgBox(System.Windows.Forms.IWin32Window owner, System.String caption, System.String text, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, defaultButtons defaultButton)
		{
			// The constructor does all loading and layout, so missing image files throw here,
			// before anything is shown.
			MyMsgBox _myMessageBox = new MyMsgBox(owner, caption, text, buttons, icon, defaultButton);
			// A box closed by the hardware button leaves None, not an earlier box's answer.
			drReturn = DialogResult.None;
			_myMessageBox.ShowMsg();
			// ShowDialog does not dispose a form when it closes, so this call is what unhooks the
			// display event and frees the images.
			_myMessageBox.Dispose();

			// drReturn is static, so it can still be read after the instance is disposed.
			return drReturn;
		}

		public void ShowMsg()
		{
			this.BringToFront();
			this.TopMost = true;

			// Centring happens before ShowDialog so Location and StartPosition are in place for
			// the first display.
			this.centraMessageBoxExt();
			// Blocks until a click handler or the hardware-button message calls Close.
			ShowDialog();
		}

		/// <summary>
		/// carica in memoria le stringhe da stampare
		/// </summary>
		private void loadString()
		{
			//imposto le descrizioni visualizzate
			this.btOk.Text = _resourcemgr.GetString("IDS_BTN_OK");
			// btRetry gets no text here and keeps whatever the designer resources gave it.
			this.btCancel.Text = _resourcemgr.GetString("wizardBTN_cancel");
			this.btYes.Text = _resourcemgr.GetString("IDS_BTN_SI");
			this.btNo.Text = _resourcemgr.GetString("IDS_BTN_NO");
		}

		/// <summary>
		/// imposta i colori della messagebox
		/// </summary>
		private void setGraphicMessageBox()
		{
			//setto i colori al top del PannelTop
			panelTop.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
			lblTitle.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_BKG);
			lblTitle.ForeColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLTOP_FORE);

			//MessageBoxExt.
			//setto prima il proprio colore di Background
			this.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_BKG);

			//Label generica.
			//setto gli infsi e soci
			lbText.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG);
			lbText.ForeColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE);

			//panel Bottom.
			panelBottom.BackColor = Theme.Instance().GetColor(LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG);

			//button.
			//Background
			btOk.BackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			btCancel.BackColor =	Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			btYes.BackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			btNo.BackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			btRetry.BackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);

			//fore.
			btOk.ForeColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
			btCancel.ForeColor =	Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
			btYes.ForeColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
			btNo.ForeColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
			btRetry.ForeColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);

			//mouseDown BackGround
			btOk.FlatAppearance.MouseDownBackColor =	Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btCancel.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btYes.FlatAppearance.MouseDownBackColor =	Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btNo.FlatAppearance.MouseDownBackColor =	Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btRetry.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);

			//mouseOver BackGround
			btOk.FlatAppearance.MouseOverBackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btCancel.FlatAppearance.MouseOverBackColor =	Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btYes.FlatAppearance.MouseOverBackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btNo.FlatAppearance.MouseOverBackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btRetry.FlatAppearance.MouseOverBackColor =		Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);

			//setto la descrizione del font in
			colorFontButtonEnter = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
			colorFontButtonLeave = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
		}

		/// <summary>
		/// Every button gets the same two handlers, which tell the buttons apart only through
		/// sender.
		/// </summary>
		private void setButtonEvents()
		{
			btOk.MouseEnter +=		new System.EventHandler(this.btn_MouseEnter);
			btCancel.MouseEnter +=		new System.EventHandler(this.btn_MouseEnter);
			btYes.MouseEnter +=			new System.EventHandler(this.btn_MouseEnter);
			btNo.MouseEnter +=				new System.EventHandler(this.btn_MouseEnter);
			btRetry.MouseEnter +=		new System.EventHandler(this.btn_MouseEnter);

			btOk.MouseLeave +=			new System.EventHandler(this.btn_MouseLeave);
			btCancel.MouseLeave +=		new System.EventHandler(this.btn_MouseLeave);
			btYes.MouseLeave +=			new System.EventHandler(this.btn_MouseLeave);
			btNo.MouseLeave +=			new System.EventHandler(this.btn_MouseLeave);
			btRetry.MouseLeave +=		new System.EventHandler(this.btn_MouseLeave);
		}

		//carico le scritte del titolo
		private void setText()
		{
			lblTitle.Text = _caption;
			lbText.Text = _text;
		}

		/// <summary>
		/// setto le immagini delle icone
		/// </summary>
		private void setImages()
		{
			//icone
			btOk.Image =		immagini[3];
			// OK and Yes share the Conferma image (3) and Cancel and No share Chiudi (2); Retry
			// has no image.
			btCancel.Image =	immagini[2];
			btYes.Image =		immagini[3];
			btNo.Image =		immagini[2];
			btRetry.Image =		null;

			//immagine top
			switch (_icon)
			{
				// MessageBoxIcon.Error and Stop share Hand's value, Warning shares Exclamation's
				// and Information shares Asterisk's, so default is reached only by other numeric
				// values and then shows Avviso.
				case MessageBoxIcon.Hand:
					pictureBox1.Image = immagini[0];
					break;
				case MessageBoxIcon.Exclamation:
					pictureBox1.Image = immagini[1];
					break;
				case MessageBoxIcon.Asterisk:
					pictureBox1.Image =  immagini[5];
					break;
				case MessageBoxIcon.Question:
					pictureBox1.Image =  immagini[4];
					break;
				case MessageBoxIcon.None:
					pictureBox1.Image =  null;
					break;
				default:
					pictureBox1.Image =  immagini[1];
					break;
			}
		}

		/// <summary>
		/// imposto il default button
		/// </summary>
		private void setDefaulButton()
		{
			// Select makes the button the active control. Its Enter handler then paints it with
			// the click colours, and btn_MouseLeave relies on that background.
			switch (_defaultButton)
			{
				case defaultButtons.OK:
					btOk.Select();
					break;

				case defaultButtons.YES:
					btYes.Select();
					break;

				case defaultButtons.NO:
					btNo.Select();
					break;

				case defaultButtons.CANCEL:
					btCancel.Select();
					break;

				case defaultButtons.RETRY:
					btRetry.Select();
					break;

				// NONE selects nothing, so focus follows the form's normal tab order.
				case defaultButtons.NONE:
					break;
			}
		}

		private void loadImage()
		{
			// Image.FromFile keeps each file open until the image is disposed, which Dispose does.
			// A missing path makes the constructor throw.
			System.Drawing.Image attenzioneMiniIcon = System.Drawing.Image.FromFile(Theme.Instance().GetPathImage("Attenzione", 64, FLAG_IMAGE.A));
			System.Drawing.Image avvisoMiniIcon = System.Drawing.Image.FromFile(Theme.Instance().GetPathImage("Avviso", 64, FLAG_IMAGE.A));
			System.Drawing.Image chiudiMiniIcon = System.Drawing.Image.FromFile(Theme.Instance().GetPathImage("Chiudi", 32, FLAG_IMAGE.A));
			System.Drawing.Image confermaMiniIcon = System.Drawing.Image.FromFile(Theme.Instance().GetPathImage("Conferma", 32, FLAG_IMAGE.A));
			System.Drawing.Image domandaMiniIcon = System.Drawing.Image.FromFile(Theme.Instance().GetPathImage("Help", 64, FLAG_IMAGE.A));
			System.Drawing.Image infoMiniIcon = System.Drawing.Image.FromFile(Theme.Instance().GetPathImage("Info", 64, FLAG_IMAGE.A));


			// The Add order sets the indexes setImages depends on; inserting or reordering here
			// changes which picture each button and icon shows.
			immagini.Add(attenzioneMiniIcon);
			immagini.Add(avvisoMiniIcon);
			immagini.Add(chiudiMiniIcon);
			immagini.Add(confermaMiniIcon);
			immagini.Add(domandaMiniIcon);
			immagini.Add(infoMiniIcon);
		}

		/// <summary>
		/// imposto il layout
		/// </summary>
		private void setLayoutButtons()
		{
			// Three absolute positions inside panelBottom at x -1, 150 and 301, all with y -1.
			System.Drawing.Point posDxAbs = new System.Drawing.Point(-1, -1);
			System.Drawing.Point posCentraleAbs = new System.Drawing.Point(150, -1);
			System.Drawing.Point posSxAbs = new System.Drawing.Point(301, -1);

			if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-AE"
				|| System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "fa-IR"
				|| System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
			{
				posDxAbs = new System.Drawing.Point(-1, -1);
				posCentraleAbs = new System.Drawing.Point(150, -1);
				posSxAbs = new System.Drawing.Point(301, -1);
			}

			// Hidden buttons are parked at posSxAbs. YesNoCancel puts Yes at x -1, No at 150 and
			// Cancel at 301; OK alone sits at 301; OKCancel and YesNo put the first button at 150.
			// Values with no case, such as AbortRetryIgnore, keep the designer's visibility and
			// positions.
			switch (_buttons)
			{
				case MessageBoxButtons.OK:
					btOk.Visible = true;
					btYes.Visible = false;
					btNo.Visible = false;
					btCancel.Visible = false;
					btRetry.Visible = false;

					btOk.Location = posSxAbs;
					btYes.Location = posSxAbs;
					btNo.Location = posSxAbs;
					btCancel.Location = posSxAbs;
					btRetry.Location = posSxAbs;
					break;

				case MessageBoxButtons.OKCancel:
					btOk.Visible = true;
					btYes.Visible = false;
					btNo.Visible = false;
					btCancel.Visible = true;
					btRetry.Visible = false;

					btOk.Location = posCentraleAbs;
					btYes.Location = posSxAbs;
					btNo.Location = posSxAbs;
					btCancel.Location = posSxAbs;
					btRetry.Location = posSxAbs;
					break;

				case MessageBoxButtons.RetryCancel:
					btOk.Visible = false;
					btYes.Visible = false;
					btNo.Visible = false;
					btCancel.Visible = true;
					btRetry.Visible = true;

					btOk.Location = posSxAbs;
					btYes.Location = posSxAbs;
					btNo.Location = posSxAbs;
					btCancel.Location = posSxAbs;
					btRetry.Location = posCentraleAbs;
					break;

				case MessageBoxButtons.YesNo:
					btOk.Visible = false;
					btYes.Visible = true;
					btNo.Visible = true;
					btCancel.Visible = false;
					btRetry.Visible = false;

					btOk.Location = posSxAbs;
					btYes.Location = posCentraleAbs;
					btNo.Location = posSxAbs;
					btCancel.Location = posSxAbs;
					btRetry.Location = posSxAbs;
					break;

				case MessageBoxButtons.YesNoCancel:
					btOk.Visible = false;
					btYes.Visible = true;
					btNo.Visible = true;
					btCancel.Visible = true;
					btRetry.Visible = false;

					btOk.Location = posSxAbs;
					btYes.Location = posDxAbs;
					btNo.Location = posCentraleAbs;
					btCancel.Location = posSxAbs;
					btRetry.Location = posSxAbs;
					break;

				default:
					break;
			}
		}

		private void btn_MouseLeave(object sender, EventArgs e)
		{
			// The exact type-name comparison matches only plain Button instances, not subclasses.
			if(sender.GetType().ToString() == "System.Windows.Forms.Button")
			{
				System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
				// A focused button has the click background from its Enter handler, so it keeps
				// the highlight text when the mouse leaves.
				if (btn.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
					btn.ForeColor = colorFontButtonLeave;
			}
		}

		private void btn_MouseEnter(object sender, EventArgs e)
		{
			if(sender.GetType().ToString() == "System.Windows.Forms.Button")
			{
				System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
				btn.ForeColor = colorFontButtonEnter;
			}
		}

		#endregion

		#region *Metodi gestione Button Click*
		private void btYes_Click(object sender, System.EventArgs e)
		{
			// The answer goes only to the static drReturn, which ShowMyMsgBox reads after
			// ShowDialog returns; the form's own DialogResult is not set.
			drReturn = DialogResult.Yes;
			Close();
		}

		private void btNo_Click(object sender, System.EventArgs e)
		{
			drReturn = DialogResult.No;
			Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			drReturn = DialogResult.Cancel;
			Close();
		}

		private void btOk_Click(object sender, System.EventArgs e)
		{
			drReturn = DialogResult.OK;
			Close();
		}

		private void btRetry_Click(object sender, System.EventArgs e)
		{
			drReturn = DialogResult.Retry;
			Close();
		}
		#endregion

		#region *Gestione PLAYER*
		/// <summary>
		/// RegisterWindowMessage returns the same id for the same string in every process, which is
		/// how an outside sender can target this window.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern uint RegisterWindowMessage(string lpString);

		protected override void WndProc(ref Message m)
		{
			// Base handling runs first, so normal messages behave as usual before the registered
			// ids are checked.
			base.WndProc(ref m);

			// Registration retries on every message while the stored id is still zero, which is
			// also what a failed call returns.
			if (messageKeyboardSyseye == 0)
				messageKeyboardSyseye = RegisterWindowMessage(this.MSG_CSHARP_TO_C_ShowHideKeyboard);

			if (messageHwButton == 0)
				messageHwButton = RegisterWindowMessage(this.MSG_CSHARP_TO_C_HardwareButtonAxone4);

			if (m.Msg == messageKeyboardSyseye)
			{
				// Only a WParam of 2 moves the box. Example: a 1920x1080 primary screen and a
				// 400x200 box give ((1920-400)/2, (1080-200)/2) = (760, 440).
				if (m.WParam == new System.IntPtr(2))
				{
					int maxPCHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
					int maxPCWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;

					int xPosizionamento = (maxPCWidth - this.Width) / 2;
					int yPosizionamento = (maxPCHeight - this.Height) / 2;

					this.Location = new System.Drawing.Point(xPosizionamento, yPosizionamento);

					// Refresh repaints at once rather than waiting for a later paint message.
					this.Refresh();
				}
			}

			// Closes the box without touching drReturn, so the caller gets None.
			if (m.Msg == messageHwButton)
			{
				this.Close();
			}

		}

		/// <summary>
		/// Enter fires when the button gains focus by keyboard, Select or click, and paints it with
		/// the click colours until Leave restores them.
		/// </summary>
		private void btYes_Enter(object sender, EventArgs e)
		{
			btYes.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btYes.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
		}

		private void btNo_Enter(object sender, EventArgs e)
		{
			btNo.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btNo.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
		}

		private void btOk_Enter(object sender, EventArgs e)
		{
			btOk.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btOk.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
		}

		private void btRetry_Enter(object sender, EventArgs e)
		{
			btRetry.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btRetry.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
		}

		private void btCancel_Enter(object sender, EventArgs e)
		{
			btCancel.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
			btCancel.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
		}

		/// <summary>
		/// ForeColor goes back to normal unless the theme gives BTNEXT_BKG and BTNEXTCLICK_BKG the
		/// same colour, because BackColor was just set to the first.
		/// </summary>
		private void btCancel_Leave(object sender, EventArgs e)
		{
			btCancel.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			if (btCancel.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
				btCancel.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);

		}

		private void btNo_Leave(object sender, EventArgs e)
		{
			btNo.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			if (btNo.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
				btNo.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
		}

		private void btOk_Leave(object sender, EventArgs e)
		{
			btOk.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			if (btOk.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
				btOk.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);

		}

		private void btRetry_Leave(object sender, EventArgs e)
		{
			btRetry.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			if (btRetry.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
				btRetry.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);

		}

		private void btYes_Leave(object sender, EventArgs e)
		{
			btYes.BackColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
			if (btYes.BackColor != Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG))
				btYes.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
		}

		private bool mouse_over_button(Button btn)
		{
			return false;
		}
		#endregion

		#region *Avanzato*
		/// <summary>
		/// Removing the handler with a fresh delegate works because delegates compare equal on
		/// target and method. Without the removal, the static SystemEvents event would keep the
		/// disposed form reachable and keep calling it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			if(disposing)
			{
				Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new System.EventHandler(this.displaySettingsChanged);
				// Disposing the images releases the files opened by Image.FromFile in loadImage.
				immagini.ForEach(delegate(System.Drawing.Image image) { image.Dispose(); });
			}
			base.Dispose(disposing);
		}

		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Sizes and positions come from the form's resources through ApplyResources. The
		/// hard-coded colours here are replaced by setGraphicMessageBox, and lbText's MaximumSize
		/// caps its width at 330.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyMsgBox));
			this.panelBottom = new System.Windows.Forms.Panel();
			this.btYes = new System.Windows.Forms.Button();
			this.btOk = new System.Windows.Forms.Button();
			this.btNo = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.btRetry = new System.Windows.Forms.Button();
			this.panelTop = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lbText = new System.Windows.Forms.Label();
			this.panelBottom.SuspendLayout();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.panelBottom.Controls.Add(this.btYes);
			this.panelBottom.Controls.Add(this.btOk);
			this.panelBottom.Controls.Add(this.btNo);
			this.panelBottom.Controls.Add(this.btCancel);
			this.panelBottom.Controls.Add(this.btRetry);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// btYes
			// 
			resources.ApplyResources(this.btYes, "btYes");
			this.btYes.AutoEllipsis = true;
			this.btYes.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.btYes.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btYes.ForeColor = System.Drawing.Color.White;
			this.btYes.Name = "btYes";
			this.btYes.UseVisualStyleBackColor = true;
			this.btYes.Click += new System.EventHandler(this.btYes_Click);
			this.btYes.Leave += new System.EventHandler(this.btYes_Leave);
			this.btYes.Enter += new System.EventHandler(this.btYes_Enter);
			// 
			// btOk
			// 
			resources.ApplyResources(this.btOk, "btOk");
			this.btOk.AutoEllipsis = true;
			this.btOk.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.btOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btOk.ForeColor = System.Drawing.Color.White;
			this.btOk.Name = "btOk";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			this.btOk.Leave += new System.EventHandler(this.btOk_Leave);
			this.btOk.Enter += new System.EventHandler(this.btOk_Enter);
			// 
			// btNo
			// 
			resources.ApplyResources(this.btNo, "btNo");
			this.btNo.AutoEllipsis = true;
			this.btNo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.btNo.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btNo.ForeColor = System.Drawing.Color.White;
			this.btNo.Name = "btNo";
			this.btNo.UseVisualStyleBackColor = true;
			this.btNo.Click += new System.EventHandler(this.btNo_Click);
			this.btNo.Leave += new System.EventHandler(this.btNo_Leave);
			this.btNo.Enter += new System.EventHandler(this.btNo_Enter);
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.AutoEllipsis = true;
			this.btCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.btCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btCancel.ForeColor = System.Drawing.Color.White;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			this.btCancel.Leave += new System.EventHandler(this.btCancel_Leave);
			this.btCancel.Enter += new System.EventHandler(this.btCancel_Enter);
			// 
			// btRetry
			// 
			resources.ApplyResources(this.btRetry, "btRetry");
			this.btRetry.AutoEllipsis = true;
			this.btRetry.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.btRetry.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btRetry.ForeColor = System.Drawing.Color.White;
			this.btRetry.Name = "btRetry";
			this.btRetry.UseVisualStyleBackColor = true;
			this.btRetry.Click += new System.EventHandler(this.btRetry_Click);
			this.btRetry.Leave += new System.EventHandler(this.btRetry_Leave);
			this.btRetry.Enter += new System.EventHandler(this.btRetry_Enter);
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.panelTop.Controls.Add(this.lblTitle);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51)));
			this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.ForeColor = System.Drawing.SystemColors.Window;
			this.lblTitle.Name = "lblTitle";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lbText
			// 
			resources.ApplyResources(this.lbText, "lbText");
			this.lbText.MaximumSize = new System.Drawing.Size(330, 0);
			this.lbText.Name = "lbText";
			// 
			// MyMsgBox
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lbText);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.panelBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "MyMsgBox";
			this.panelBottom.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
