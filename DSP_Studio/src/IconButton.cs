/*
 * A flat, borderless button that draws only a bitmap chosen from its state. Setting Checked or any
 * image triggers a repaint. The paint handler picks the disabled image, or else a checked or
 * unchecked image for the current hover state, falling back to the plain hover or normal image.
 * The mouse handlers only update the hover flag that painting reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DSP_Studio
{
	public class IconButton : System.Windows.Forms.Button
	{
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// All images start null, so nothing is drawn over the transparent background until they
		/// are set.
		/// </summary>
		public IconButton()
		{
			img = null;
			img_over = null;
			img_disabled = null;
			img_true = null;
			img_true_over = null;
			img_false = null;
			img_false_over = null;
			m_Checked = false;
			InitializeComponent();
		}
		
		#region PROPIEDADES
		// Checked atributo //
		private bool m_Checked;
		[Description("Imagen del boton en Mouseover")]
		public bool Checked
		{
			get {return m_Checked;}
			set {m_Checked = value; this.Invalidate();}
		}
		
		// Imagen mouseover atributo //
		private Bitmap img_over;
		[Description("Imagen del boton en Mouseover")]
		public Bitmap Img_Over
		{
			get {return img_over;}
			set {img_over = value; this.Invalidate();}
		}
		
		// Imagen del boton atributo //
		private Bitmap img;
		[Description("Imagen del boton")]
		public Bitmap Img
		{
			get { return img; }
			set { img = value;  this.Invalidate(); }
		}
		
		// Imagen del boton desactivado atributo //
		private Bitmap img_disabled;
		[Description("Imagen del boton desactivado")]
		public Bitmap Img_Disabled
		{
			get {return img_disabled;}
			set {img_disabled = value; this.Invalidate();}
		}
		
		// Imagen true clicado atributo //
		private Bitmap img_true;
		[Description("Imagen del boton clicado")]
		public Bitmap Img_True
		{
			get {return img_true;}
			set {img_true = value; this.Invalidate();}
		}
		
		// Imagen true fijo atributo //
		private Bitmap img_true_over;
		[Description("Imagen del boton Fijo")]
		public Bitmap Img_True_Over
		{
			get {return img_true_over;}
			set {img_true_over = value; this.Invalidate();}
		}
		
		// Imagen false clicado atributo //
		private Bitmap img_false;
		[Description("Imagen del boton clicado")]
		public Bitmap Img_False
		{
			get {return img_false;}
			set {img_false = value; this.Invalidate();}
		}
		
		// Imagen false fijo atributo //
		private Bitmap img_false_over;
		[Description("Imagen del boton Fijo")]
		public Bitmap Img_False_Over
		{
			get {return img_false_over;}
			set {img_false_over = value; this.Invalidate();}
		}
		#endregion
		
		#region EVENTOS DEL BOTON
		// Dibuja la imagen del boton //
		private void bBoton_Paint(object sender, PaintEventArgs e)
		{
			Bitmap img__ = null;
			// Disabled takes precedence; otherwise the checked or unchecked image for the hover state
			// is used, falling back to the hover or normal image. A null image draws nothing.
			if (this.Enabled == false) {img__ = img_disabled;}
			else
			{
				if (m_Checked == true) {img__ = fhovered ? img_true_over : img_true;}
				else {img__ = fhovered ? img_false_over : img_false;}
				if (img__ == null) {if (fhovered == true) {img__ = img_over;} else {img__ = img;}}
			}
			// Drawn at the top-left at the bitmap's own size, without scaling to the button.
			if (img__ != null) {e.Graphics.DrawImageUnscaled(img__, 0, 0, img__.Width, img__.Height);}
		}
		/// <summary>
		/// Set on mouse enter or hover, cleared on leave, and read only by the paint handler.
		/// </summary>
		private bool fhovered;
		
		// Raton sale del boton //
		private void bBoton_MouseLeave(object sender, EventArgs e){fhovered = false;}
		// Boton enfocado //
		private void bBoton_MouseHover(object sender, EventArgs e){fhovered = true;}
		// Boton enfocado //
		private void bBoton_MouseEnter(object sender, EventArgs e){fhovered = true;}
		#endregion
		
		#region DISEÑO
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Flat style with no border and transparent hover and press colours leaves the painted
		/// bitmap as the only visible part.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.UseVisualStyleBackColor = false;
			this.BackColor = System.Drawing.Color.Transparent;
			this.FlatAppearance.BorderSize = 0;
			this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.MouseLeave += new System.EventHandler(this.bBoton_MouseLeave);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.bBoton_Paint);
			this.MouseHover += new System.EventHandler(this.bBoton_MouseHover);
			this.MouseEnter += new System.EventHandler(this.bBoton_MouseEnter);
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "IconButtonVista";
			this.Size = new System.Drawing.Size(64, 64);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
