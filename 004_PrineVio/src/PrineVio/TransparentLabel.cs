/*
 * Implements a label drawn over its parent without painting a background of its own. CreateParams
 * adds WS_EX_TRANSPARENT and OnPaintBackground does nothing, so whatever the parent paints shows
 * through. Horizontal placement is cached in _drawFormat by ResetAlign, and the vertical text band
 * in _textRect by ResetRect. Both are recomputed when alignment, font, text, size or parent
 * change. Most state changes call InvalidateEx so the parent repaints the area underneath, then
 * Invalidate so the text is drawn again over it.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace PrineVio {
	/// <summary>
	/// Descrizione di riepilogo per TransparentLabel.
	/// </summary>
	public class TransparentLabel : UserControl {
		private const int WS_EX_LEFT = 0x00000000;
		private const int WS_EX_LTRREADING = 0x00000000;
		/// <summary>
		/// Win32 extended window style bit that lets windows beneath this one paint first, which is
		/// what makes the control see-through.
		/// </summary>
		private const int WS_EX_TRANSPARENT = 0x00000020;
		/// <summary>
		/// Matches the DefaultValue attribute on TextAlign.
		/// </summary>
		private ContentAlignment	_textAlign		= ContentAlignment.MiddleLeft;
		private StringFormat		_drawFormat		= new StringFormat();
		private Rectangle			_textRect		= new Rectangle(0, 0, 0, 0);


		/// <summary> 
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Drawing.Image _image = null;

		public TransparentLabel() {

			// Necessario per il supporto di Progettazione Windows Form
			InitializeComponent();

			// With Opaque off and AllPaintingInWmPaint on, background erasing is skipped and all
			// drawing happens in OnPaint.
			SetStyle(ControlStyles.Opaque, false);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
		}
		  
		/// <summary>
		/// Picks the starting alignment from the given parent's RightToLeft setting, so parent must
		/// not be null.
		/// </summary>
		public TransparentLabel(Control parent) {

			// Necessario per il supporto di Progettazione Windows Form
			InitializeComponent();

			SetStyle(ControlStyles.Opaque, false);
			SetStyle(ControlStyles.ResizeRedraw, true);

			if(parent.RightToLeft == RightToLeft.Yes) {
				TextAlign = ContentAlignment.MiddleRight;
			} else {
				TextAlign = ContentAlignment.MiddleLeft;
			}

		}

		///////////////////////////////////////////////////////////////////////////////
		//////////////////////////// PROPRIETA'
		///////////////////////////////////////////////////////////////////////////////
		#region PROPRIETA'

		[
		Localizable(false),
		Category("Appearance"),
		Browsable(true),
		Description("Image"),
		DefaultValue(null)
		]
		public Image tImage {
			get {
				return(_image);
			}
			set {
				// BackgroundImageChanged is raised only when a different image reference is
				// assigned.
				if(_image != value) {
					_image = value;							
					OnBackgroundImageChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Location and Size are in the parent's client coordinates, so this rectangle is exactly
		/// the area the control covers. Passing true also repaints the parent's children there.
		/// </summary>
		protected virtual void InvalidateEx() {

			if(Parent == null)
				return;

			Rectangle rc = new Rectangle(Location, Size);
			Parent.Invalidate(rc, true);
		}

		/// <summary>
		/// Only the horizontal part of ContentAlignment is used here. The vertical part is handled
		/// by ResetRect.
		/// </summary>
		private void ResetAlign() {

			switch(_textAlign) {
				
				case ContentAlignment.BottomLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.TopLeft:
					_drawFormat.Alignment	= StringAlignment.Near;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					_drawFormat.Alignment	= StringAlignment.Center;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					_drawFormat.Alignment	= StringAlignment.Far;
					break;
			}											
		}

		private void ResetRect() {

			// The measured height is truncated to int below. CreateGraphics needs a window handle,
			// so this runs only once the control can create one.
			Graphics g = CreateGraphics();
			SizeF sizeStr = g.MeasureString(Text, Font);
			g.Dispose();

			// Middle centres the text vertically, Bottom puts it on the bottom edge and Top at
			// y=0. Example: client height 40 and text height 13.6 gives (40 - 13) / 2 = 13.
			switch(_textAlign) {
				
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					// If the text is taller than the control, y goes negative. For example, height
					// 10 and text 20 gives y = -5.
					_textRect = new Rectangle(0, (ClientRectangle.Height - (int)sizeStr.Height) / 2, ClientRectangle.Width, (int)sizeStr.Height);
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					// For example, client height 40 and text height 13 puts the band at y = 27.
					_textRect = new Rectangle(0, ClientRectangle.Height - (int)sizeStr.Height, ClientRectangle.Width, (int)sizeStr.Height);
					break;
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					_textRect = new Rectangle(0, 0, ClientRectangle.Width, (int)sizeStr.Height);
					break;
			}											
		}
		
		#endregion	
		///////////////////////////////////////////////////////////////////////////////
		//////////////////////////// METODI RIDEFINITI
		///////////////////////////////////////////////////////////////////////////////
		#region METODI RIDEFINITI
		protected override CreateParams CreateParams {
			get {
				CreateParams Params		= base.CreateParams;
				Params.ExStyle			|= WS_EX_TRANSPARENT;
				return(Params);
			}
		}

		/// <summary>
		/// Runs when the control is placed in a container, so Parent is set here. Alignment is
		/// computed before the rectangle, which depends on the same _textAlign.
		/// </summary>
		protected override void InitLayout() {
			base.InitLayout();
			ResetAlign();
			ResetRect();
			Parent.Paint += new PaintEventHandler(Parent_Paint);
		}
		  
		protected override void OnPaintBackground(PaintEventArgs e) {
		}
		
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			ResetRect();
		}
		
		/// <summary>
		/// Disabled controls draw in the system gray text color. The brush is created per paint and
		/// disposed right after.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {

			Graphics g				= e.Graphics;
			Color c					= ForeColor;
			if(!Enabled) c			= SystemColors.GrayText;
			SolidBrush b			= new SolidBrush(c);
			g.DrawString(Text, Font, b, _textRect, _drawFormat);
			b.Dispose();			  
		}
		 
		protected override void OnEnabledChanged(EventArgs e) {
			base.OnEnabledChanged(e);
			InvalidateEx();
			Invalidate();
		}
		
		/// <summary>
		/// A new font changes the measured text height, so the band is recomputed before
		/// repainting.
		/// </summary>
		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			ResetRect();
			InvalidateEx();
			Invalidate();
		}
		
		protected override void OnParentChanged(EventArgs e) {
			base.OnParentChanged(e);
			ResetRect();
			InvalidateEx();
			Invalidate();
		}
		
		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			InvalidateEx();
			Invalidate();
		}
		
		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			ResetRect();
			InvalidateEx();
			Invalidate();			
		}

		protected override void OnLocationChanged(EventArgs e) {
			base.OnLocationChanged(e);
			InvalidateEx();
			Invalidate();
		}

		#endregion
		///////////////////////////////////////////////////////////////////////////////
		//////////////////////////// METODI PRINCIPALI
		///////////////////////////////////////////////////////////////////////////////
		#region METODI PRINCIPALI

		/// <summary> 
		/// Pulire le risorse in uso.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The StringFormat belongs to this control and is released only on explicit disposal.
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
				_drawFormat.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Codice generato da Progettazione componenti
		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransparentLabel));
			this.SuspendLayout();
			// 
			// $this
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = null;
			this.Name = "TransparentLabel";
			this.RightToLeftChanged += new System.EventHandler(this.TransparentLabel_RightToLeftChanged);
			this.ParentChanged += new System.EventHandler(this.TransparentLabel_ParentChanged);
			this.ResumeLayout(false);
		}
		#endregion
		
		#endregion
		///////////////////////////////////////////////////////////////////////////////
		//////////////////////////// PROPRIETà PUBBLICHE
		///////////////////////////////////////////////////////////////////////////////
		#region PROPRIETà PUBBLICHE
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(true)]
		[Browsable(true)]
		[DefaultValue("prova")]
		public override string Text {
			get {
				return base.Text;
			}
			set {
				// Setting base.Text raises TextChanged, so OnTextChanged also recomputes the band
				// and invalidates.
				base.Text = value;
				InvalidateEx();
			}
		}
		
		
		[DefaultValue(ContentAlignment.MiddleLeft)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public ContentAlignment TextAlign {
			get {
				return _textAlign;
			}
			// Both the string format and the text band are rebuilt, because the new value may
			// change horizontal and vertical placement.
			set {
				_textAlign = value;
				InvalidateEx();
				ResetAlign();
				ResetRect();
			}
		}

		#endregion	

		private void Parent_Paint(object sender, PaintEventArgs e) {
			Parent.Paint -= new PaintEventHandler(Parent_Paint);
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		private void TransparentLabel_RightToLeftChanged(object sender, EventArgs e) {
			if(RightToLeft == RightToLeft.Yes) {
				TextAlign = ContentAlignment.MiddleRight;
			} else {
				TextAlign = ContentAlignment.MiddleLeft;
			}
		}

		private void TransparentLabel_ParentChanged(object sender, EventArgs e) {

		}
	}
}
