/*
 * Picture-box button that shows a normal, a hover or a disabled bitmap as the pointer enters and
 * leaves and as Enabled changes. Imatge chooses the bitmap and records a state code in lastimg,
 * assigning Image only when that code changes; each bitmap setter resets lastimg to -1 so a new
 * bitmap appears at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DSP_Studio
{
	public class Ctrl_IconButton : PictureBox
	{
		private bool					fhovered;
        private System.Drawing.Bitmap   img;
        private System.Drawing.Bitmap   img_over;
        private System.Drawing.Bitmap   img_disabled;
        
        /// <summary>
        /// -1 means no state applied yet, so the next Imatge call always assigns.
        /// </summary>
        private int lastimg = -1;
        private IContainer components;

        public Ctrl_IconButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding to the container ties this control's disposal to that container.
        /// </summary>
        public Ctrl_IconButton(IContainer container)
		{
            container.Add(this);
			InitializeComponent();
		}

        /// <summary>
        /// Codes are 0 disabled, 1 hover, 2 normal. When the chosen bitmap is null the current
        /// image stays, though lastimg still takes the new code.
        /// </summary>
        private void Imatge()
        {
            System.Drawing.Bitmap lbimg = null;
            int limg = lastimg;
            if (!base.Enabled)
            {
                lastimg = 0;
                lbimg = img_disabled;
            }
            else
            {
                if (fhovered) 
                { 
                    lastimg = 1; 
                    lbimg = img_over; 
                }
                else
                {
                    lastimg=2; 
                    lbimg = img; 
                }
                lbimg = fhovered ? img_over : img ;
            }
            if (lbimg != null && lastimg != limg)
            {
                this.Image = lbimg;
                this.Invalidate();
            }
        }

		#region Get/Set

        [Description("Imagen del boton en Mouseover")]
        public System.Drawing.Bitmap Img_Over
        {
            get { return img_over; }
            set { img_over = value; lastimg = -1; Imatge(); }
        }

        [Description("Imagen del boton")]
        public System.Drawing.Bitmap Img
        {
            get { return img; }
            set { img = value; lastimg = -1; Imatge(); }
        }

        [Description("Imagen del boton desactivado")]
        public System.Drawing.Bitmap Img_Disabled
        {
            get { return img_disabled; }
            set { img_disabled = value; lastimg = -1; Imatge(); }
        }
        #endregion

		private void bBoton_MouseLeave(object sender, EventArgs e)
		{
			this.fhovered			= false;
            Imatge();
		}

		/// <summary>
		/// Only sets the flag; MouseEnter has already shown the hover image.
		/// </summary>
		private void bBoton_MouseHover(object sender, EventArgs e)
		{
			this.fhovered			= true;
		}

		private void bBoton_MouseEnter(object sender, EventArgs e)
		{
			this.fhovered			= true;
            Imatge();
		}

        private void Ctrl_IconButton_EnabledChanged(object sender, EventArgs e)
        {
            Imatge();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Size = new System.Drawing.Size(26, 25);
            this.EnabledChanged += new System.EventHandler(this.Ctrl_IconButton_EnabledChanged);
            this.MouseEnter += new System.EventHandler(this.bBoton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.bBoton_MouseLeave);
            this.MouseHover += new System.EventHandler(this.bBoton_MouseHover);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
