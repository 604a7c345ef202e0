/*
 * Draws a vertical gain fader with a mute button and sends changes to the shared Cajas object.
 * Mouse input keeps the position m_Pos within 0 to 48, which maps to a gain of 0.0 down to -24.0
 * in steps of 0.5. Mouse down, move and up turn the cursor's Y coordinate into a position through
 * Calc, and Update_Pos sends the gain as GainLow only when the position changed; a double click
 * can reset it to 0. The Gain, GainRaw and Mute properties only update the display, and
 * Set_Globals must supply config and cajas before the mute button is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public class Ctrl_GainV2 : UserControl
    {
        public Cajas cajas;
        public Configuracion config;
        public int IdCaja;
        #region "Variables privadas"
        #region "Propiedad Title"
        private string m_Title;
        #endregion
        #region "Posición actual a mostrar"
        /// <summary>
        /// Fader step counted from the top; the gain is m_Pos * -0.5, so 0 gives 0.0 and 48 gives
        /// -24.0.
        /// </summary>
        private int m_Pos;
        #endregion
        #endregion
        private SolidBrush sbTitle, sbVal, sbLabel;
        private Font fval, flabel;
        private bool m_mute;
        #region "Eventos y Delegados"
        #endregion

        #region "Métodos y eventos"
        /// <summary>
        /// 1 while a drag is in progress, 0 otherwise; MouseDown sets it and MouseUp clears it.
        /// </summary>
        private int slider;
        /// <summary>
        /// Last mouse position, kept for the double-click handler, whose event arguments carry no
        /// coordinates.
        /// </summary>
        private int mX = 0;
        private int mY = 0;
        private ImageList ImgS;
        private ImageList ImgB;
        private PictureBox bMute;
        private ImageList Img;
        System.ComponentModel.IContainer components;

        public Ctrl_GainV2()
        {
            config = null;
            cajas = null;
            m_Title = "GAIN";
            m_Pos = 0;
            m_mute = false;
            fval = new Font("Arial", 8);
            flabel = new Font("Arial", 7);

            sbTitle = new SolidBrush(Color.White);
            sbVal = new SolidBrush(Color.White);
            sbLabel = new SolidBrush(Color.White);

            InitializeComponent();

            // Must follow InitializeComponent, since ImgB is created there; image 0 is the unmuted
            // look and image 1 the muted one.
            bMute.Image = ImgB.Images[0];
        }

        #region "Set_Globals"
        /// <summary>
        /// Must run before the mute button is used; the Spanish background is chosen when
        /// config.loc is "esES".
        /// </summary>
        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;

            this.BackgroundImage = DSP_Studio.Properties.Resources.GAIN_V2;
            if (config.loc == "esES")
                this.BackgroundImage = DSP_Studio.Properties.Resources.GAIN_V2_ES;
        }
        #endregion

        /// <summary>
        /// Keeps the constructor's "GAIN" when no config is set; either way the title is
        /// uppercased.
        /// </summary>
        public virtual void Localize()
        {
            this.SuspendLayout();
            if (config != null)
            {
                m_Title = config.Localize.Text("Gain");
            }
            m_Title = m_Title.ToUpper();
            this.ResumeLayout();
        }
        #endregion

        #region "Métodos y eventos"

        private void Ctrl_Gain_Load(object sender, EventArgs e)
        {
            Localize();
            bMute.Image = (m_mute == false) ? ImgB.Images[0] : ImgB.Images[1];
            bMute.Invalidate();

            this.Invalidate();
        }

        private void Ctrl_Gain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            int xt = this.Width / 2;

            // Shows the gain with one decimal, for example m_Pos 24 gives "-12.0".
            String wval = (0 - m_Pos * 0.5).ToString("0.0");
            if (!string.IsNullOrEmpty(wval))
                e.Graphics.DrawString(wval, fval, sbVal, xt - e.Graphics.MeasureString(wval, fval).Width / 2, 28);

            // Pixels per step are 118 / 48, about 2.458, so 48 steps span 118 pixels. For m_Pos 24
            // the bar is 3 + 59 = 62 pixels high and the knob is drawn at y 47 + 59 = 106.
            float d = (float)118 / 48;

            e.Graphics.DrawImageUnscaledAndClipped(Img.Images[0], new Rectangle(xt - 4, 57, 10, (int)(3 + m_Pos * d)));
            e.Graphics.DrawImage(ImgS.Images[0], xt - 12, 47 + m_Pos * d, 25, 26);
        }

        /// <summary>
        /// Hit test on the fader area, x 18 to 42 and y 48 to 190; it only runs when no drag is
        /// active, so it never ends a drag.
        /// </summary>
        private void Detectar_Slider(int _x, int _y)
        {
            if (slider == 0)
            {
                int inSlider = 0;

                if (_x > 17 && _x < 43 && _y > 47 && _y < 191)
                    inSlider = 1;

                slider = inSlider;
            }
        }

        /// <summary>
        /// Maps Y to a step: y under 60 gives 0, y over 178 gives 48, otherwise (y - 60) / 2.458
        /// truncated, for example y 119 gives 59 * 48 / 118 = 24. Returns 1 only when the step
        /// changed, and always 0 while slider is 0.
        /// </summary>
        private int Calc(int _y)
        {
            float d = (float)118 / 48;
            if (slider == 1)
            {
                int oldpos = m_Pos;
                if (_y < 60)
                    m_Pos = 0;
                else if (_y > 178)
                    m_Pos = 48;
                else
                {
                    float d2 = (_y - 60);
                    m_Pos = (int)(d2 / d);
                }
                if (m_Pos > 48)
                    m_Pos = 48;
                if (oldpos != m_Pos)
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Sends the new gain only on a real change, so moves within one step cause no traffic;
        /// without cajas only the display is redrawn.
        /// </summary>
        private void Update_Pos(int _y)
        {
            if (Calc(_y) == 1)
            {
                if (cajas != null)
                {
                    float Variable = m_Pos * -0.5f;
                    cajas.Control_Vars_EditorV2(Cajas.idVars.GainLow, Variable);
                }
                this.Invalidate();
            }
        }
        private void Ctrl_Gain_MouseDown(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            // The next line overrides this hit test, so a press anywhere on the control starts a
            // drag and moves the fader to the cursor's Y.
            Detectar_Slider(e.X, e.Y);
            slider = 1;
            Update_Pos(e.Y);
        }

        private void Ctrl_Gain_MouseMove(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            if (slider == 1)
            {
                Update_Pos(e.Y);
            }
        }

        /// <summary>
        /// Applies the release position before ending the drag.
        /// </summary>
        private void Ctrl_Gain_MouseUp(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            if (slider == 1)
            {
                Update_Pos(e.Y);
                slider = 0;
            }
        }

           
        private void bMute_Click(object sender, EventArgs e)
        {
            m_mute = !m_mute;

            bMute.Image = (m_mute == false) ? ImgB.Images[0] : ImgB.Images[1];
            // cajas is used here without a null check.
            cajas.Control_Vars_EditorV2(Cajas.idVars.GainMuteLow, m_mute);

            this.Invalidate();
        }

        [Description("Gain")]
        public double Gain
        {
            get { return (m_Pos * -0.5); }
            set {
                // Truncates toward zero and does not clamp, so -12.3 gives 24.6 and then 24;
                // nothing is sent to cajas.
                m_Pos = (int)(value / -0.5);
                this.Invalidate();
            }
        }
        [Description("GainRaw")]
        public int GainRaw
        {
            get { return m_Pos; }
            set { 
                // Not limited to 0 to 48, and nothing is sent to cajas.
                m_Pos = value;
                this.Invalidate();
            }
        }

        [Description("Mute")]
        public bool Mute
        {
            get { return m_mute; }
            set {
                // Only the display changes; GainMuteLow is sent only from the button click.
                m_mute = value;
                bMute.Image = value == false ? ImgB.Images[0] : ImgB.Images[1];
                bMute.Invalidate();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Works from the last stored mouse position. When slider ends up at 1 and cajas is set,
        /// the fader returns to 0 and gain 0.0 is sent; otherwise there is only a redraw. The drag
        /// state is always cleared.
        /// </summary>
        private void Ctrl_Gain_DoubleClick(object sender, EventArgs e)
        {
            Detectar_Slider(mX, mY);
            if (slider == 1)
            {
                if (cajas != null)
                {
                    m_Pos = 0;
                    float Variable = m_Pos * -0.5f;
                    cajas.Control_Vars_EditorV2(Cajas.idVars.GainLow, Variable);
                }
                this.Invalidate();
            }
            slider = 0;
        }

        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the three image lists, places the mute button at (38, 197) and attaches the load,
        /// paint, double-click and mouse handlers; of ImgB, only images 0 and 1 are used, for
        /// unmuted and muted.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_GainV2));
            this.ImgS = new System.Windows.Forms.ImageList(this.components);
            this.ImgB = new System.Windows.Forms.ImageList(this.components);
            this.bMute = new System.Windows.Forms.PictureBox();
            this.Img = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bMute)).BeginInit();
            this.SuspendLayout();
            // 
            // ImgS
            // 
            this.ImgS.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgS.ImageStream")));
            this.ImgS.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgS.Images.SetKeyName(0, "Button.png");
            // 
            // ImgB
            // 
            this.ImgB.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgB.ImageStream")));
            this.ImgB.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgB.Images.SetKeyName(0, "Mute_normal.png");
            this.ImgB.Images.SetKeyName(1, "Mute_on.png");
            this.ImgB.Images.SetKeyName(2, "Mute_off.png");
            this.ImgB.Images.SetKeyName(3, "Mute_normal.png");
            this.ImgB.Images.SetKeyName(4, "Mute_on.png");
            this.ImgB.Images.SetKeyName(5, "Mute_off.png");
            // 
            // bMute
            // 
            this.bMute.Location = new System.Drawing.Point(38, 197);
            this.bMute.Margin = new System.Windows.Forms.Padding(0);
            this.bMute.Name = "bMute";
            this.bMute.Size = new System.Drawing.Size(26, 25);
            this.bMute.TabIndex = 2;
            this.bMute.TabStop = false;
            this.bMute.Click += new System.EventHandler(this.bMute_Click);
            // 
            // Img
            // 
            this.Img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Img.ImageStream")));
            this.Img.TransparentColor = System.Drawing.Color.Transparent;
            this.Img.Images.SetKeyName(0, "Increase bar_limiter.png");
            // 
            // Ctrl_GainV2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.GAIN_V2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.bMute);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_GainV2";
            this.Size = new System.Drawing.Size(106, 225);
            this.Load += new System.EventHandler(this.Ctrl_Gain_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ctrl_Gain_Paint);
            this.DoubleClick += new System.EventHandler(this.Ctrl_Gain_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Gain_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Gain_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Gain_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.bMute)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
