using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Gui.Wizard
{
    /// <summary>
    /// Shows one page of Pages at a time above a row of Back / Next / Cancel buttons. Next and Back
    /// raise the current page's CloseFromNext / CloseFromBack with the page that would follow; a
    /// handler may point e.Page elsewhere, or move the wizard itself (PageIndex), which then stands.
    /// Next past the last page, and Cancel, close the form.
    /// </summary>
    public class Wizard : UserControl
    {
        public Button btnBack = new Button();
        public Button btnNext = new Button();
        public Button btnCancel = new Button();
        readonly Panel pnlButtons = new Panel();
        readonly PageCollection vPages;
        int vPageIndex = -1;

        public Wizard()
        {
            vPages = new PageCollection(this);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 48;
            foreach (Button button in new[] { btnBack, btnNext, btnCancel })
            {
                button.Dock = DockStyle.Right;
                button.Width = 110;
                pnlButtons.Controls.Add(button);
            }
            btnBack.Text = "< Back";
            btnNext.Text = "Next >";
            btnCancel.Text = "Cancel";
            btnBack.Click += new EventHandler(btnBack_Click);
            btnNext.Click += new EventHandler(btnNext_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            Controls.Add(pnlButtons);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PageCollection Pages
        {
            get { return vPages; }
        }

        /// <summary>
        /// The current page: once the wizard is shown, setting it shows that page alone, filling the
        /// wizard above the buttons, and raises its ShowFromNext. Until then it is only recorded.
        /// </summary>
        public int PageIndex
        {
            get { return vPageIndex; }
            set
            {
                if (IsHandleCreated)
                    ActivatePage(value, true);
                else
                    vPageIndex = value;
            }
        }

        /// <summary>The wizard starts from its first page.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ActivatePage(0, true);
        }

        void ActivatePage(int index, bool forward)
        {
            if (index < 0 || index >= vPages.Count)
            {
                vPageIndex = -1;
                return;
            }
            WizardPage page = vPages[index];
            vPageIndex = index;
            foreach (WizardPage other in vPages)
                if (other != page)
                    other.Visible = false;
            if (page.Parent != this)
            {
                page.Dock = DockStyle.Fill;
                Controls.Add(page);
                page.BringToFront();
            }
            page.Visible = true;
            btnBack.Enabled = index > 0;
            page.OnShow(forward);
            page.Focus();
        }

        public void setfocusNEXT()
        {
            btnNext.Focus();
        }

        public void Next()
        {
            if (vPageIndex < 0)
                return;
            int current = vPageIndex;
            PageEventArgs e = new PageEventArgs(vPageIndex + 1, vPages);
            vPages[vPageIndex].OnCloseFromNext(e);
            if (vPageIndex != current)
                return;
            if (e.PageIndex >= vPages.Count)
                FindForm().Close();
            else if (e.PageIndex != vPageIndex)
                ActivatePage(e.PageIndex, true);
        }

        public void Back()
        {
            if (vPageIndex <= 0)
                return;
            int current = vPageIndex;
            PageEventArgs e = new PageEventArgs(vPageIndex - 1, vPages);
            vPages[vPageIndex].OnCloseFromBack(e);
            if (vPageIndex == current && e.PageIndex >= 0 && e.PageIndex != vPageIndex)
                ActivatePage(e.PageIndex, false);
        }

        void btnNext_Click(object sender, EventArgs e) { Next(); }

        void btnBack_Click(object sender, EventArgs e) { Back(); }

        void btnCancel_Click(object sender, EventArgs e)
        {
            Form form = FindForm();
            if (form != null)
                form.Close();
        }
    }

    /// <summary>One page of a Wizard.</summary>
    [Designer(typeof(InfoPageDesigner))]
    public class WizardPage : Panel
    {
        public string FrendlyName { get; set; }

        public event PageEventHandler CloseFromNext;
        public event PageEventHandler CloseFromBack;
        public event EventHandler ShowFromNext;
        public event EventHandler ShowFromBack;

        internal void OnCloseFromNext(PageEventArgs e)
        {
            if (CloseFromNext != null)
                CloseFromNext(this, e);
        }

        internal void OnCloseFromBack(PageEventArgs e)
        {
            if (CloseFromBack != null)
                CloseFromBack(this, e);
        }

        internal void OnShow(bool forward)
        {
            EventHandler handler = forward ? ShowFromNext : ShowFromBack;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>A wizard page whose items flow in a panel beside the category image.</summary>
    public class WizardPageLayouted : WizardPage
    {
        public FlowLayoutPanel _flowPanel = new FlowLayoutPanel();
        public PictureBox _categoryImage = new PictureBox();

        public WizardPageLayouted()
        {
            _categoryImage.Dock = DockStyle.Left;
            _categoryImage.Width = 120;
            _categoryImage.SizeMode = PictureBoxSizeMode.CenterImage;
            _flowPanel.Dock = DockStyle.Fill;
            _flowPanel.AutoScroll = true;
            Controls.Add(_flowPanel);
            Controls.Add(_categoryImage);
        }
    }

    /// <summary>The title band at the top of a page.</summary>
    public class Header : UserControl
    {
        readonly Label lblTitle = new Label();

        public Header()
        {
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            lblTitle.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
            Controls.Add(lblTitle);
            Dock = DockStyle.Top;
            Height = 50;
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }
    }

    /// <summary>A panel with a title label, for the welcome and quick-menu information.</summary>
    [Designer(typeof(InfoContainerDesigner))]
    public class InfoContainer : UserControl
    {
        public Label lblTitle = new Label();

        public InfoContainer()
        {
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 40;
            lblTitle.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
            Controls.Add(lblTitle);
        }

        public string PageTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }
    }
}
