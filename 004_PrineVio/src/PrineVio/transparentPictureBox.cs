using System.Drawing;
using System.Windows.Forms;

namespace PrineVio
{
    /// <summary>A picture box whose background shows its parent through.</summary>
    public class transparentPictureBox : PictureBox
    {
        public transparentPictureBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }
    }
}
