/*
 * Paints a WinForms Button itself instead of leaving it to the base control. OnPaint fills the
 * whole control with BackColor and writes Text at x = 3, centred vertically. It draws Image near
 * the left edge, or at x = 115 for the ar-AE, fa-IR and he-IL UI cultures, and adds a white
 * one-pixel border unless IsEsc is set. The constructor reads four state colours and the starting
 * ForeColor from the theme returned by Theme.Instance(), and properties let callers replace them
 * or set a disabled image. button_Paint and button_Paint_WithBorder are separate handlers that can
 * be attached to any Button's Paint event to draw a border over it.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using PrineVio.Tools;

namespace Gui.Wizard
{
    class BtnExt : Button
    {
        /// <summary>
        /// Clicked-state and normal-state colours taken from the theme in the constructor and
        /// exposed by BackSelect, FontSelect, BackLeave and FontLeave; OnPaint paints with
        /// BackColor and ForeColor, not with these fields.
        /// </summary>
        private Color backSelect;
        private Color fontSelect;
        private Color backLeave;
        private Color fontLeave;
        /// <summary>
        /// When true, OnPaint skips the white border; it starts as false.
        /// </summary>
        private bool isEsc;
        /// <summary>
        /// Drawn in place of Image by the left-to-right layout while the button is disabled; may
        /// stay null.
        /// </summary>
        private Image imageDisabled;

        public BtnExt() {
            //fondo rosso cliccato
            backSelect = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_BKG);
            //fore bianco cliccato
            fontSelect = Theme.Instance().GetColor(LIST_COLOR.BTNEXTCLICK_FORE);
            //fondo grigio scuro
            backLeave = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_BKG);
            //fore grigio scuro
            fontLeave = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            // ForeColor starts at the normal text colour, the same value stored in fontLeave;
            // BackColor is not set here.
            this.ForeColor = Theme.Instance().GetColor(LIST_COLOR.BTNEXT_FORE);
            isEsc = false;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Rectangle at origin (0, 0) with the control's size, so fills and the border cover
            // the whole control in its own coordinates.
            Rectangle r = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);
            // Text height used for vertical centring: for a 45-pixel button and 13-pixel text, y =
            // 45 / 2 - 13 / 2 - 1 = 22 - 6.5 - 1 = 14.5, because the first division is integer and
            // the second is float.
            SizeF size = pevent.Graphics.MeasureString(this.Text, this.Font);
            Graphics g = pevent.Graphics;
            // Both brushes are disposed at the end of OnPaint, which releases their GDI+ handles
            // on every repaint.
            SolidBrush back = new SolidBrush(this.BackColor), fore = new SolidBrush(this.ForeColor);

            if (isEsc)
            {
                g.FillRectangle(back, r);
                // Images sit 5 pixels from the left, or at x = 115 for the ar-AE, fa-IR and he-IL
                // UI cultures. They are centred one pixel low: a 32-pixel image in a 45-pixel
                // button lands at (45 - 32) / 2 + 1 = 7. Without an image only the text is drawn.
                if (this.Image != null)
                {
                    if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                    {
                        //9 char per interiore dx
                        //115 dx
                        g.DrawImage(this.Image, new Point(115, ((r.Height - this.Image.Height) / 2) + 1));
                    }
                    else {
                        g.DrawImage(this.Image, new Point(5, ((r.Height - this.Image.Height) / 2) + 1));
                    }
                }
                g.DrawString(this.Text, this.Font, fore, new PointF(3, ((r.Height / 2) - (size.Height / 2) - 1)));

            }
            g.FillRectangle(back, r);
            // When disabled, the left-to-right layout draws ImageDisabled instead of Image; a
            // button without either image shows only its text.
            if (!this.Enabled)
            {
                g.DrawString(this.Text, this.Font, fore, new PointF(3, ((r.Height / 2) - (size.Height / 2) - 1)));
                if (this.Image != null)
                {
                    if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                    {
                        //9 char per interiore dx
                        //115 dx
                        g.DrawImage(this.Image, new Point(115, ((r.Height - this.Image.Height) / 2) + 1));
                    }
                    else if (this.imageDisabled != null) {
                        g.DrawImage(this.imageDisabled, new Point(5, ((r.Height - this.Image.Height) / 2) + 1));
                    }
                }
            }
            else {
                g.DrawString(this.Text, this.Font, fore, new PointF(3, ((r.Height / 2) - (size.Height / 2) - 1)));
                if (this.Image != null)
                {
                    if (Thread.CurrentThread.CurrentUICulture.Name == "ar-AE" || Thread.CurrentThread.CurrentUICulture.Name == "fa-IR" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
                    {
                        //9 char per interiore dx
                        //115 dx
                        g.DrawImage(this.Image, new Point(115, ((r.Height - this.Image.Height) / 2) + 1));
                    }
                    else {
                        g.DrawImage(this.Image, new Point(5, ((r.Height - this.Image.Height) / 2) + 1));
                    }
                }
            }
            // The border is drawn last, so it sits over the fill and the image.
            if (!isEsc)
                ControlPaint.DrawBorder(g, r, Color.FromArgb(255, 255, 255), ButtonBorderStyle.Solid);
            back.Dispose();
            fore.Dispose();
        }

        public void button_Paint(object sender, PaintEventArgs e)
        {
            // Casting sender to Button means the handler throws InvalidCastException if it is
            // attached to the Paint event of a control that is not a Button.
            Rectangle rec = ((Button)sender).ClientRectangle;
            ControlPaint.DrawBorder(e.Graphics, rec, Color.FromArgb(255, 255, 255), ButtonBorderStyle.Solid);
        }

        public void button_Paint_WithBorder(object sender, PaintEventArgs e)
        {
            Rectangle rec = ((Button)sender).ClientRectangle;
            // ControlPaint.DrawBorder takes the sides in left, top, right, bottom order, so left
            // and top are white and right and bottom are grey (128, 128, 128), each one pixel
            // solid, giving a raised look.
            ControlPaint.DrawBorder(e.Graphics, rec, Color.FromArgb(255, 255, 255), 1, ButtonBorderStyle.Solid, Color.FromArgb(255, 255, 255), 1, ButtonBorderStyle.Solid, Color.FromArgb(128, 128, 128), 1, ButtonBorderStyle.Solid, Color.FromArgb(128, 128, 128), 1, ButtonBorderStyle.Solid);
        }

        #region Getter & Setter
        public Color BackSelect
        {
            get { return backSelect; }
            set { backSelect = value; }
        }
        public Color FontSelect
        {
            get { return fontSelect; }
            set { fontSelect = value; }
        }
        public Color BackLeave
        {
            get { return backLeave; }
            set { backLeave = value; }
        }
        public Color FontLeave
        {
            get { return fontLeave; }
            set { fontLeave = value; }
        }
        public Image ImageDisabled {
            get { return imageDisabled; }
            set { imageDisabled = value; }
        }
        public Boolean IsEsc
        {
            get { return isEsc; }
            set { isEsc = value; }
        }
        /// <summary>
        /// Passes straight through to the base ImageAlign; the OnPaint above places images at fixed
        /// x positions.
        /// </summary>
        public ContentAlignment ImgAlign
        {
            get { return ImageAlign; }
            set { ImageAlign = value; }
        }
        #endregion
    }
}
