/*
 * Two-state picture-box toggle that shows one of five bitmaps chosen by Enabled, OnOff and whether
 * the pointer is over it. Imatge encodes the choice in lastimg and reassigns Image only when the
 * code changes; the OnOff setter and every bitmap setter reset lastimg to -1 so the change shows
 * immediately. Nothing here flips OnOff on a click; the owner sets it through the property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Ctrl_IconButtonSwitch : PictureBox
    {
        private bool fhovered;
        private System.Drawing.Bitmap img_0;
        private System.Drawing.Bitmap img_0_over;
        private System.Drawing.Bitmap img_1;
        private System.Drawing.Bitmap img_1_over;
        private System.Drawing.Bitmap img_disabled;
        private bool onoff;
        /// <summary>
        /// -1 forces the next Imatge call to assign an image.
        /// </summary>
        private int lastimg = -1;

        public Ctrl_IconButtonSwitch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding to the container ties disposal to it.
        /// </summary>
        public Ctrl_IconButtonSwitch(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Codes are 0 disabled, 1 and 10 for hover with on and off, 2 and 20 for normal with on
        /// and off, one per bitmap, so any change of state or hover counts. Hovering while on gives
        /// 1 and img_1_over; leaving then gives 2 and img_1. A null bitmap leaves the current image
        /// in place.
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
                if (this.fhovered)
                {
                    this.lastimg = (this.OnOff ? 1 : 10);
                    lbimg = this.OnOff ? img_1_over : img_0_over;
                }
                else
                {
                    this.lastimg = (this.OnOff ? 2 : 20);
                    lbimg = this.OnOff ? img_1 : img_0;
                }
            }
            if ((lbimg != null) && (this.lastimg != limg))
            {
                this.Image = lbimg;
                this.Invalidate();
            }
        }


        #region Get/Set

        /// <summary>
        /// Setting the same value still refreshes, since lastimg is reset first.
        /// </summary>
        [Description("Estat del boto")]
        public bool OnOff
        {
            get
            {
                return this.onoff;
            }
            set
            {
                this.onoff = value;
                this.lastimg = -1;
                this.Imatge();
            }
        }


        /// <summary>
        /// Each bitmap setter follows the same pattern: store, reset lastimg, reapply.
        /// </summary>
        [Description("Imagen del boton 0 en Mouseover")]
        public System.Drawing.Bitmap Img_0_Over
        {
            get
            {
                return this.img_0_over;
            }
            set
            {
                this.img_0_over = value;
                this.lastimg = -1;
                this.Imatge();
            }
        }

        [Description("Imagen del boton 0")]
        public System.Drawing.Bitmap Img_0
        {
            get
            {
                return this.img_0;
            }
            set
            {
                this.img_0 = value;
                this.lastimg = -1;
                this.Imatge();
            }
        }

        [Description("Imagen del boton en Mouseover")]
        public System.Drawing.Bitmap Img_1_Over
        {
            get
            {
                return this.img_1_over;
            }
            set
            {
                this.img_1_over = value;
                this.lastimg = -1;
                this.Imatge();
            }
        }

        [Description("Imagen del boton 1")]
        public System.Drawing.Bitmap Img_1
        {
            get
            {
                return this.img_1;
            }
            set
            {
                this.img_1 = value;
                this.lastimg = -1;
                this.Imatge();
            }
        }

        [Description("Imagen del boton desactivado")]
        public System.Drawing.Bitmap Img_Disabled
        {
            get
            {
                return img_disabled;
            }
            set
            {
                this.img_disabled = value;
                this.lastimg = -1;
                this.Imatge();
            }
        }

        #endregion

        private void bBoton_MouseLeave(object sender, EventArgs e)
        {
            this.fhovered = false;
            this.Imatge();
        }

        /// <summary>
        /// Only sets the flag; MouseEnter has already redrawn.
        /// </summary>
        private void bBoton_MouseHover(object sender, EventArgs e)
        {
            this.fhovered = true;
        }

        private void bBoton_MouseEnter(object sender, EventArgs e)
        {
            this.fhovered = true;
            this.Imatge();
        }

        /// <summary>
        /// Switches to or from img_disabled when Enabled changes.
        /// </summary>
        private void Ctrl_IconButtonSwitch_EnabledChanged(object sender, EventArgs e)
        {
            this.Imatge();
        }
    }
}
