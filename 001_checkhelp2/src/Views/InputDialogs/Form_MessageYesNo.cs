/*
 * A modal message dialog with an OK and a cancel button. The constructor stores the title, message
 * and message type, then SetDefaultAppearance sizes the form, applies the right-to-left setting,
 * fills in the texts and loads the icon for the type from the install images directory. OK closes
 * with DialogResult.OK. The cancel button, the Escape key and, when embedded, a dedicated window
 * message all close through OnClose with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using checkhelp2.Properties;
using TGResize3;
using TGResize3.Controls;
using TGResize3.Forms;
using WindowMessagingHandler;

namespace checkhelp2.Views.InputDialogs
{
    public partial class Form_MessageYesNo : Form, ITGR3FormDialog, ITGR3SizedForm
    {
        /// <summary>
        /// Richiesta and Domanda load the same help icon. Every value has its own case in
        /// SetDefaultAppearance.
        /// </summary>
        public enum TipoMessaggio
        {
            Errore = 1,
            Avviso = 2,
            Richiesta = 3,
            Domanda = 4,
            Informazione = 5,
        }
        private string titleValue = "";
        private string messageValue = "";
        private TipoMessaggio tipo = TipoMessaggio.Avviso;

        public string MessageValue
        {
            get { return messageValue; }
            set { messageValue = value; }
        }

        public Form_MessageYesNo(string _titleValue, string _messageValue)
            : this(_titleValue, _messageValue, TipoMessaggio.Avviso)
        { }

        /// <summary>
        /// InitializeComponent must run first because SetDefaultAppearance touches the controls.
        /// The fields must be set before it too, since ResizeByText measures messageValue and
        /// LoadLangResources copies the texts.
        /// </summary>
        public Form_MessageYesNo(string _titleValue, string _messageValue, TipoMessaggio _tipo)
        {
            InitializeComponent();
            titleValue = _titleValue;
            MessageValue = _messageValue;
            tipo = _tipo;
            SetDefaultAppearance();
        }

        /// <summary>
        /// Image.FromFile throws if the icon file is missing, so a bad install path makes the
        /// constructor fail. The loaded image keeps its file open until Dispose releases it.
        /// </summary>
        void SetDefaultAppearance()
        {
            SetFormSize();
            SetRTLStyle(Settings.Default.RtlLayot);
            LoadLangResources();
            switch (tipo)
            {
                case TipoMessaggio.Avviso:
                    panel_image.BackgroundImage = System.Drawing.Image.FromFile(Path.Combine(Program.brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, @"Avviso/Avviso_64_A.png"));
                    break;
                case TipoMessaggio.Domanda:
                    panel_image.BackgroundImage = System.Drawing.Image.FromFile(Path.Combine(Program.brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, @"Help/Help_64_A.png"));
                    break;
                case TipoMessaggio.Errore:
                    panel_image.BackgroundImage = System.Drawing.Image.FromFile(Path.Combine(Program.brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, @"Attenzione/Attenzione_64_A.png"));
                    break;
                case TipoMessaggio.Informazione:
                    panel_image.BackgroundImage = System.Drawing.Image.FromFile(Path.Combine(Program.brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, @"Info/Info_64_A.png"));
                    break;
                case TipoMessaggio.Richiesta:
                    panel_image.BackgroundImage = System.Drawing.Image.FromFile(Path.Combine(Program.brandyLiteVariable.BRAND_Current_InstallDir_Images_Path, @"Help/Help_64_A.png"));
                    break;

            }
        }

        private void SetRTLStyle(bool rtlLayout)
        {
            RightToLeftLayout = rtlLayout;
            if (rtlLayout)
                RightToLeft = RightToLeft.Yes;
            else
                RightToLeft = RightToLeft.No;
        }

        public void SetFormSize()
        {
            Program.resizer_tgresize3.ResizeAllComponents(this);
            ResizeByText();
        }

        public void ResizeForm()
        {
            Program.resizer_tgresize3.ResizeForm(this);
        }
        /// <summary>
        /// The message is measured at the label's width, so line wrapping is counted. For example,
        /// a label 123 high with a measured text 163 high gives (163 - 123) * 1.1 = 44, so a form
        /// 198 high grows to 242. The form only grows and never shrinks for short text.
        /// </summary>
        private void ResizeByText()
        {
            Graphics graph = CreateGraphics();
            SizeF sizeMessage = graph.MeasureString(messageValue, label_text.Font, label_text.Width);
            graph.Dispose();
            if (sizeMessage.Height > label_text.Height)
            {
                float difference = (sizeMessage.Height - label_text.Height) * 1.1f;
                Height = (int)Math.Ceiling(Height + difference);
            }
        }

        /// <summary>
        /// The OK text is fixed, while the cancel text comes from the localized string table.
        /// </summary>
        void LoadLangResources()
        {
            Icon = Resources.checkhelp;
            label_title.Text = titleValue;
            label_text.Text = messageValue;
            button_ok.Text = "OK";
            button_cancel.Text = Program.GetString("ID_ANNULLA");
        }
        #region FORM
        /// <summary>
        /// Focus goes to cancel, so the default keyboard choice is the non-confirming one.
        /// </summary>
        void Form_MessageYesNo_Load(object sender, EventArgs e)
        {
            Activate();
            button_cancel.Focus();
            Program.resizer_tgresize3.ReorderButtonConcat(this, false);
        }

        /// <summary>
        /// This handler is wired to the MouseDown of the form and most of its child areas, so a
        /// left-button drag anywhere on them moves the dialog.
        /// </summary>
        void form_move(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                Win32.ApplicaMouseMove(this.Handle, true, Program.resizer_tgresize3.Current_Size);
        }

        #endregion

        #region GESTIONE PULSANTIERA
        void button_ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The close message is acted on only when the embedded flag is set. The base handler still
        /// receives every message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32.AX4_CloseHW && Program.checkEmbedded.IsAxone4)
                OnClose();
            base.WndProc(ref m);
        }

        void OnClose()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void button_cancel_Click(object sender, EventArgs e)
        {
            OnClose();
        }

        void form_keyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
                OnClose();
        }

        #endregion GESTIONE PULSANTIERA

        #region InputDialog

        /// <summary>
        /// This centers the form on the monitor from its own size, replacing the CenterParent start
        /// position.
        /// </summary>
        public void MoveToStartPositionFormContainerDialog()
        {
            Location = Utility.GetFormPositionCenteredInMonitor(Size);
        }

        #endregion
    }
}
