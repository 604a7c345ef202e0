using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    [DesignTimeVisible(true)]
    public partial class IconButtonVista : System.Windows.Forms.Button
    {
        //Imagenes del boton
        private bool fhovered;
        private Bitmap img_default = null;
        private Bitmap img_over = null;
        private Bitmap img_disabled = null;
        private Bitmap img_checked = null;
        private Bitmap img_click = null;
        private string m_Title = "Title", m_Description = "Description";
        //Propiedades
        private bool m_Icono_Transparent = false;
        private bool m_Solo_Imagen = false;

        #region Propiedades de edición

        /// <summary>Titulo del boton</summary>
        [Description("Titulo del boton")]
        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                // Every setter repaints at once so the change shows without waiting for another
                // event, including in the designer.
                this.Invalidate();
            }
        }

        /// <summary>Descripcion de la función del boton</summary>
        [Description("Descripcion del boton")]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                this.Invalidate();
            }
        }

        /// <summary>MouseOver imagen para el boton</summary>
        [Description("Imagen del boton en Mouseover")]
        public Bitmap ImgMouseOver
        {
            get { return img_over; }
            set
            {
                img_over = value;
                this.Invalidate();
            }
        }


        /// <summary>Imagen por defecto para el boton</summary>
        [Description("Imagen del boton")]
        public Bitmap Img
        {
            get { return img_default; }
            set
            {
                img_default = value;
                this.Invalidate();
            }
        }

        /// <summary>Boton habilitado imagen para el boton</summary>
        [Description("Imagen del boton desactivado")]
        public Bitmap ImgDisabled
        {
            get { return img_disabled; }
            set
            {
                img_disabled = value;
                this.Invalidate();
            }
        }

        /// <summary>Imagen cuando se ha hecho click en el boton</summary>
        [Description("Imagen del boton clicado")]
        public Bitmap ImgClicked
        {
            get { return img_click; }
            set
            {
                img_click = value;
                this.Invalidate();
            }
        }

        /// <summary>Imagen para cuando el boton está fijo</summary>
        [Description("Imagen del boton Fijo")]
        public Bitmap ImgChecked
        {
            get { return img_checked; }
            set
            {
                img_checked = value;
                this.Invalidate();
            }
        }

        /// <summary>Dibujar el boton sin fondo negro</summary>
        [Description("Imagen Transparente")]
        public bool Icono_Transparent
        {
            get { return m_Icono_Transparent; }
            set
            {
                m_Icono_Transparent = value;
                this.Invalidate();
            }
        }

        /// <summary>Dibujar solo la imagen, sin titulo ni descripcion</summary>
        [Description("Solo dibujar la imagen del icono")]
        public bool Solo_Imagen
        {
            get { return m_Solo_Imagen; }
            set
            {
                m_Solo_Imagen = value;
                this.Invalidate();
            }
        }
        #endregion
        
        /// <summary>Nuevo boton con estilo de Vista</summary>
        public IconButtonVista()
        {
            // Cleared so the base button draws no caption. Title and Description are drawn by the
            // Paint handler instead.
            this.Text = null;

            // The hover flag is read only when painting, to choose the image.
            fhovered = false;//Cursor fuera del boton
            // Applies the flat style, zero border, transparent colours, the 64 by 64 size and the
            // paint and mouse handlers.
            InitializeComponent();
            //Estilos del control
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // AllPaintingInWmPaint with double buffering avoids flicker. ResizeRedraw is needed
            // because the image is stretched over the whole client area.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            this.BackColor = System.Drawing.Color.Transparent;
        }

        private void bBoton_Paint(object sender, PaintEventArgs e)
        {
            // Disabled takes precedence over hover. If the image for the current state is null, no
            // image is drawn.
            Bitmap img = null;//Imagen segun estilo
            //Si el boton está deshabilitado
            if (!Enabled)
                img = img_disabled;
            else
                img = fhovered ? img_over : img_default;
            //Rectangulo del boton
            Rectangle rectangle = this.ClientRectangle;

            //Dibujar el fondo del boton
            if (!m_Icono_Transparent)
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, rectangle.Width, rectangle.Height));
            //Dibujar la imagen del boton
            if (img != null)
                e.Graphics.DrawImage(img, 0, 0, rectangle.Width, rectangle.Height);
            
            // Solo_Imagen hides both texts. Otherwise a null Title or Description skips just that
            // text.
            if (!m_Solo_Imagen)
            {
            //Dibujado del título del Boton
            if (m_Title != null)
            {
                // The title starts 52 px from the left and is centred on the upper quarter line
                // plus 4 px. With height 64 and a text height of 14, y = 16 - 7 + 4 = 13.
                Font BoldFont = new Font("Arial", 9f, FontStyle.Bold);
                SizeF sizeTextTitle = e.Graphics.MeasureString(m_Title, BoldFont);
                //Posicion del título
                e.Graphics.DrawString(m_Title, BoldFont, Brushes.White,
                    52f,
                    (rectangle.Height / 4) - (sizeTextTitle.Height / 2) + 4);
            }//Fin if titulo
            //Dibujado de la descripcion del Boton
            if (m_Description != null)
            {
                Font NormalFont = new Font("Arial", 7f);
                //La escala del texto que queda
                SizeF sizeText = e.Graphics.MeasureString(m_Description, NormalFont, this.Width - 52 - 8);
                //Posicion de la descripcion
                e.Graphics.DrawString(m_Description, NormalFont, Brushes.White,
                    new RectangleF(
                    52f,
                    this.Height / 2,
                    this.Width - 52 - 8,
                    (this.Height / 2) + sizeText.Height));
            }//Fin if Descripcion
            }//Fin solo imagen
        }//Fim evento botonPaint


        #region Eventos de posicionado

        /// <summary>El raton sale del control</summary>
        private void bBoton_MouseLeave(object sender, EventArgs e)
        {
            //Se indica que no está dentro del control
            fhovered = false;
        }

        /// <summary>El raton se queda encima del control</summary>
        private void bBoton_MouseHover(object sender, EventArgs e)
        {
            //Se indica que está en el control
            fhovered = true;
        }

        /// <summary>El raton entra en el control</summary>
        private void bBoton_MouseEnter(object sender, EventArgs e)
        {
            //Se indica que está dentro del control
            fhovered = true;
        }
        #endregion
    }
}
