/*
 * Collects the configuration wizard's controls as public fields so that code outside the form can
 * reach each page, header, label, text box, picture and combo box by name. The class has no
 * constructor and no methods. Every field stays null until code outside the class assigns it, so a
 * caller reading a field too early gets null. The fields are public and can be written, so any
 * holder of a UIObjects instance can swap a control reference. Code that keeps its own copy of a
 * field won't see a later swap.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Gui.Wizard;
using System.IO.Ports;
using System.Management;

namespace PrineVio
{
	/// <summary>
	/// Holds the controls of the configuration wizard.
	/// </summary>
	public class UIObjects
	{
	    /// <summary>
	    /// Like every field here, this holds a reference only: the wizard is neither created nor
	    /// disposed by UIObjects.
	    /// </summary>
	    public Gui.Wizard.Wizard wizard1;
	    public System.Windows.Forms.ImageList imageList1;
	    public System.Windows.Forms.CheckBox checkBox1;
	    public System.Windows.Forms.CheckBox checkBox2;
	    public Gui.Wizard.InfoContainer infoContainer3;
        public System.Windows.Forms.Label label19;
	    public System.Windows.Forms.Label label20;
	    public System.Windows.Forms.CheckBox checkBox4;
	    public Gui.Wizard.InfoContainer infoContainer1;
	    public System.Windows.Forms.PictureBox pictureBox1;
	    /// <summary>
	    /// The order in which the WizardPage fields are declared sets nothing about the order in
	    /// which pages are shown. That order depends on how the pages are added to the wizard
	    /// elsewhere.
	    /// </summary>
	    public Gui.Wizard.WizardPage wpLanguage;
	    public Gui.Wizard.WizardPage wpCustomer;
	    public Gui.Wizard.WizardPage wpWelcome;
	    public Gui.Wizard.WizardPage wpFine;
	    public Gui.Wizard.WizardPage wpAUTODIAGNOSIS_1;
	    public Gui.Wizard.WizardPage wpAUTODIAGNOSIS_2;
	    public System.Windows.Forms.Label label14;
	    public Gui.Wizard.WizardPage wpAUTODIAGNOSIS_3;
	    public Gui.Wizard.WizardPage wpMISURE1;
	    public Gui.Wizard.WizardPage wpMISURE2;
	    public Gui.Wizard.WizardPage wpMISURE3;
	    public Gui.Wizard.WizardPage wpGAS1;
	    public Gui.Wizard.WizardPage wpGAS2;
	    public Gui.Wizard.WizardPage wpGAS3;
	    public Gui.Wizard.WizardPage wpBATT1;
	    public Gui.Wizard.WizardPage wpBATT2;
	    public Gui.Wizard.WizardPage wpSTART;
	    public Gui.Wizard.WizardPage wpEND;
	    public Gui.Wizard.WizardPage wpBATT3;
	    public Gui.Wizard.WizardPage wpBATT4;
	    public Gui.Wizard.WizardPage wpCOM;
	    public System.Windows.Forms.Panel panelLangSelector;
	    /// <summary>
	    /// Required designer variable.
	    /// </summary>
	    public System.ComponentModel.IContainer components;
        public System.Windows.Forms.Label wpWelcome_Label_IdRelease;
        public System.Windows.Forms.Label wpWelcome_Label_titoloNovita;
        public System.Windows.Forms.Label wpWelcome_Label_DescrizNovita;
        public Gui.Wizard.WizardPage wpMISURE2_1;
        /// <summary>
        /// The name carries the prefix transparentLabel, but the field is declared as a plain
        /// Label. The same holds for transparentLabel1 through transparentLabel13 and the _wpSTART
        /// and _wpEND labels.
        /// </summary>
        public System.Windows.Forms.Label transparentLabel1_TipoConfig;
        public Gui.Wizard.WizardPage wpUSERPROD;
        public System.Windows.Forms.Label transparentLabel1_wpLang;
        public Gui.Wizard.Header header1;
        public System.Windows.Forms.PictureBox pictureBox15;
        public System.Windows.Forms.ComboBox comboBox1;
        public Gui.Wizard.Header header2;
        public System.Windows.Forms.Label transparentLabel11;
        public System.Windows.Forms.Label transparentLabel10;
        public System.Windows.Forms.Label transparentLabel9;
        public System.Windows.Forms.Label transparentLabel8;
        public System.Windows.Forms.Label transparentLabel7;
        public System.Windows.Forms.Label transparentLabel6;
        public System.Windows.Forms.Label transparentLabel5;
        public System.Windows.Forms.Label transparentLabel4;
        public System.Windows.Forms.Label transparentLabel3;
        public System.Windows.Forms.Label transparentLabel2;
        public System.Windows.Forms.Label transparentLabel1;
        /// <summary>
        /// The TextBox fields are numbered, and the numbers do not follow their order here. Match
        /// them by name, not by position.
        /// </summary>
        public System.Windows.Forms.TextBox textBox11;
        public System.Windows.Forms.TextBox textBox10;
        public System.Windows.Forms.TextBox textBox9;
        public System.Windows.Forms.TextBox textBox8;
        public System.Windows.Forms.TextBox textBox4;
        public System.Windows.Forms.TextBox textBox5;
        public System.Windows.Forms.TextBox textBox6;
        public System.Windows.Forms.TextBox textBox3;
        public System.Windows.Forms.TextBox textBox2;
        public System.Windows.Forms.TextBox textBox1;
        public Gui.Wizard.Header header4;
        public Gui.Wizard.Header header5;
        /// <summary>
        /// This is the only picture field declared as transparentPictureBox. Every other pictureBox
        /// field is a standard PictureBox, so members only that type has can be used only through
        /// this field.
        /// </summary>
        public transparentPictureBox pictureBox4;
        public Gui.Wizard.Header header6;
        public System.Windows.Forms.PictureBox pictureBox5;
        public Gui.Wizard.Header header7;
        public System.Windows.Forms.PictureBox pictureBox7;
        public Gui.Wizard.Header header8;
        public System.Windows.Forms.PictureBox pictureBox9;
        public Gui.Wizard.Header header9;
        public System.Windows.Forms.PictureBox pictureBox10;
        /// <summary>
        /// The header numbers don't follow the declaration order either: header18 sits between
        /// header9 and header10.
        /// </summary>
        public Gui.Wizard.Header header18;
        public System.Windows.Forms.PictureBox pictureBox11;
        public Gui.Wizard.Header header10;
        public System.Windows.Forms.PictureBox pictureBox12;
        public Gui.Wizard.Header header11;
        public System.Windows.Forms.PictureBox pictureBox14;
        public Gui.Wizard.Header header12;
        public System.Windows.Forms.Label label40;
        public System.Windows.Forms.PictureBox pictureBox16;
        public Gui.Wizard.Header header13;
        public System.Windows.Forms.PictureBox pictureBox17;
        public Gui.Wizard.Header header14;
        public System.Windows.Forms.PictureBox pictureBox18;
        public Gui.Wizard.Header header15;
        public System.Windows.Forms.PictureBox pictureBox19;
        public Gui.Wizard.Header header3;
        public System.Windows.Forms.PictureBox pictureBox20;
        public Gui.Wizard.Header header16;
        public System.Windows.Forms.PictureBox pictureBox21;
        public Gui.Wizard.Header headerSTART;
        public System.Windows.Forms.Label transparentLabel2_wpSTART;
        public System.Windows.Forms.Label transparentLabel1_wpSTART;
        public Gui.Wizard.Header headerEND;
        public System.Windows.Forms.Label transparentLabel_NEXTSTEPEND;
        public System.Windows.Forms.Label transparentLabel_TERMSTEPEND;
        public System.Windows.Forms.Label transparentLabel2_wpEND;
        public System.Windows.Forms.Label transparentLabel1_wpEND;
        public Gui.Wizard.Header header17;
        public System.Windows.Forms.Button buttonCercaCOM;
        /// <summary>
        /// This is the only field actually declared as TransparentLabel, despite the many labels
        /// with similar names.
        /// </summary>
        public TransparentLabel transparentLabel1_SelCOM;
        public System.Windows.Forms.PictureBox pictureBox22;
        public System.Windows.Forms.Button button1;
        public System.Windows.Forms.Label label1;
        /// <summary>
        /// An OpenFileDialog reference. Like the preview picture box and panel below it, it is only
        /// held here, not configured.
        /// </summary>
        public System.Windows.Forms.OpenFileDialog openFileDialogImg;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Button button2;
        public System.Windows.Forms.PictureBox pictureBoxPreview;
        public System.Windows.Forms.Panel panelPreview;
        public System.Windows.Forms.Label labelPreview1;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox cbxStati;
        public System.Windows.Forms.Label transparentLabel13;
        public System.Windows.Forms.Label transparentLabel3_wpSTART;
        /// <summary>
        /// The COM port selector is a ComboBox, and whatever fills or reads it does so through this
        /// public field.
        /// </summary>
        public System.Windows.Forms.ComboBox comboBoxCOM;
	}
}
