/*
 * A dark-red user control that acts as a wizard button: a label and a picture box take their text,
 * layout and images from the form's resources, one property swaps the background colour and
 * another sets the picture.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrineVio;
using System.Resources;
using System.Reflection;


namespace Gui.Wizard
{
    public partial class BtnWizard : UserControl
    {
        bool _enabledButton = true;
        System.Resources.ResourceManager _wresmgr;

        public BtnWizard()
        {
            InitializeComponent();
            // User painting with double buffering, all of it done in WM_PAINT, cuts flicker when
            // the colour changes.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            _wresmgr = new ResourceManager("PrineVio.Wizard", Assembly.GetExecutingAssembly());
        }
        [Category("Appearance")]
        public bool EnableButton
        {
            set
            {
                _enabledButton = value;
                // Only the colour changes; the control's Enabled state and click handling stay as
                // they are.
                if (_enabledButton)
                {
                    this.BackColor = Color.DarkRed;
                }
                else
                {
                    this.BackColor = Color.DarkOrchid;
                }
            }
            get { return _enabledButton; }
        }

        [Category("Appearance")]
        public Image ImgButton
        {
            set
            {
                pictureBox1.BackgroundImage = value;
                pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            }
            get { return pictureBox1.BackgroundImage; }
        }
    }
}
