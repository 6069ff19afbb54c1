/*
 * Builds a 150×90 tile with an image filling the top and a 36-pixel radio button or check box
 * docked under it, and keeps its selection in whichever of the two it shows. Clicks on the picture
 * and on the radio button go to one handler. For radio tiles, Checked(true) also clears the radio
 * button of every other radio tile under the same Parent, which is why AutoCheck is off. The
 * selection passed to the constructor touches only this tile, because no Parent is set yet at that
 * point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVio
{
    /// <summary>
    /// A product tile: its image above a radio button or a check box with its name. Radio tiles of
    /// one parent exclude each other.
    /// </summary>
    public class productImg : UserControl
    {
        public RadioButton radioButton1 = new RadioButton();
        public CheckBox checkBox1 = new CheckBox();
        public string ctrltext;
        readonly PictureBox pictureBox1 = new PictureBox();
        readonly string productID;
        readonly bool radio;

        public productImg(string id, Image img, string text, bool isRadio, WizardForm parent, bool disabled, bool selected, bool home)
        {
            productID = id;
            ctrltext = text;
            radio = isRadio;
            Size = new Size(150, 90);
            Margin = new Padding(4);
            pictureBox1.Image = img;
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.Dock = DockStyle.Fill;
            pictureBox1.Click += new EventHandler(pictureBox1_Click);
            // Only the chosen control gets text, docking and a place in Controls; the other stays
            // hidden but alive, so isSelected has to branch on radio to read the right one.
            ButtonBase choice = radio ? (ButtonBase)radioButton1 : checkBox1;
            choice.Text = text;
            choice.Dock = DockStyle.Bottom;
            choice.Height = 36;
            radioButton1.Visible = radio;
            checkBox1.Visible = !radio;
            // With AutoCheck off, a click no longer toggles the radio button by itself;
            // pictureBox1_Click sets it through Checked, and Checked is also what clears the
            // sibling tiles, since each radio button sits alone in its own tile.
            radioButton1.AutoCheck = false;
            radioButton1.Click += new EventHandler(pictureBox1_Click);
            // Docked controls are laid out from the last added, so choice takes the bottom strip
            // first and the Fill picture gets what is left; swapping these two Adds changes the
            // layout.
            Controls.Add(pictureBox1);
            Controls.Add(choice);
            // Parent is still null here, so a selected radio tile does not clear its siblings
            // until a later Checked(true) call.
            Checked(selected);
            Enabled = !disabled;
        }

        void pictureBox1_Click(object sender, EventArgs e)
        {
            // A radio tile can only be selected by a click, never cleared. A check box toggles
            // only for the picture, because clicks on the check box itself change it without this
            // handler.
            if (radio)
                Checked(true);
            else if (sender == pictureBox1)
                checkBox1.Checked = !checkBox1.Checked;
        }

        public string getProductID() { return productID; }

        public bool isRadio() { return radio; }

        public bool isSelected() { return radio ? radioButton1.Checked : checkBox1.Checked; }

        public bool isChecked() { return isSelected(); }

        /// <summary>
        /// A check-box tile just takes the value. Checked(false) on a radio tile clears only that
        /// tile and can leave its group with nothing selected.
        /// </summary>
        public void Checked(bool value)
        {
            if (!radio)
            {
                checkBox1.Checked = value;
                return;
            }
            radioButton1.Checked = value;
            // For example, if radio tiles A, B and C share a panel and B is set, Checked(true) on
            // C sets C and clears A and B; check-box tiles in the same panel are left alone.
            if (value && Parent != null)
                foreach (Control other in Parent.Controls)
                    if (other != this && other is productImg && ((productImg)other).radio)
                        ((productImg)other).radioButton1.Checked = false;
        }

        /// <summary>
        /// Selects first and then locks the tile, so a radio tile still clears its siblings before
        /// it is disabled.
        /// </summary>
        public void checkAndDisable()
        {
            Checked(true);
            Enabled = false;
        }
    }
}
