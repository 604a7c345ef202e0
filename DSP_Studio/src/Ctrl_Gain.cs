/*
 * Draws a two-channel gain panel with a LOW and a HIGH vertical slider and a mute button under
 * each, and forwards user changes to the shared Cajas object through Control_Vars_Editor. Each
 * slider holds an integer position from 0 to 36 that maps to gain as 6 - position*0.5, so 0 shows
 * 6.0, 12 shows 0.0 and 36 shows -12.0. Mouse down hit-tests a slider, mouse move and mouse up
 * turn the pointer Y into a position, and Paint redraws bars, knobs and values from those
 * positions. Slider changes only repaint while cajas is null; Set_Globals supplies it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DSP_Studio
{
    public partial class Ctrl_Gain : UserControl
    {
        /// <summary>
        /// MUTE_NORMAL and MUTE_D_NORMAL index ImgB for the unmuted and muted button images; IG_BAR
        /// indexes Img for the bar drawn in Paint.
        /// </summary>
        const int MUTE_NORMAL   = 0;
        const int MUTE_D_NORMAL = 1;
        const int IG_BAR        = 0;

        /// <summary>
        /// Set by Set_Globals; cajas receives every user change of a slider or mute, config
        /// supplies the localized labels.
        /// </summary>
        public Cajas          cajas;
        public Configuracion  config;

        public int                   IdCaja;

        string                 m_Title;
        /// <summary>
        /// Slider positions, 0 at the top through 36 at the bottom; 12 is the starting value and
        /// shows 0.0.
        /// </summary>
        int                    m_Low_Pos;
        string                 m_Low_Text;
        int                    m_High_Pos;
        string                 m_High_Text;
        SolidBrush             sbTitle, sbVal, sbLabel;
        Font                   fval, flabel;
        bool           m_mute_L, m_mute_H;
        /// <summary>
        /// slider is 1 while a drag is in progress, sl and sr mark which side was grabbed, and mX,
        /// mY keep the last pointer position for the double-click handler.
        /// </summary>
        int                    slider, sl, sr, mX, mY;

        public Ctrl_Gain()
        {
            config     = null;
            cajas      = null;
            m_Title    = "GAIN";
            m_High_Text= "HIGH";
            m_Low_Text = "LOW";
            m_Low_Pos  = 12;
            m_High_Pos = 12;
            m_mute_L=false;
            m_mute_H = false;
            fval = new Font("Arial", 8);
            flabel = new Font("Arial", 7);
            sbTitle = new SolidBrush(Color.White);
            sbVal = new SolidBrush(Color.White);
            sbLabel = new SolidBrush(Color.White);
            InitializeComponent();
            // Set after InitializeComponent because ImgB does not exist before it runs.
            bMuteL.Image = ImgB.Images[MUTE_NORMAL];
            bMuteH.Image = ImgB.Images[MUTE_NORMAL];
        }

        /// <summary>
        /// The fields take the references current at the call; later reassignment of the caller's
        /// variables is not seen here.
        /// </summary>
        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config     = _config;
            cajas      = _cajas;
        }

        /// <summary>
        /// Falls back to the built-in defaults when config is null, and upper-cases the labels in
        /// both cases so they are always drawn in capitals.
        /// </summary>
        public virtual void Localize()
        {
            this.SuspendLayout();
            if (config != null)
            {
                m_Title     = config.Localize.Text("Gain");
                m_High_Text = config.Localize.Text("High");
                m_Low_Text  = config.Localize.Text("Low");
            }
            m_Title     = m_Title.ToUpper();
            m_High_Text = m_High_Text.ToUpper();
            m_Low_Text  = m_Low_Text.ToUpper();
            this.ResumeLayout();
        }

        /// <summary>
        /// Reapplies the mute images because MuteL or MuteH may have been set before the control
        /// loaded.
        /// </summary>
        private void Ctrl_Gain_Load(object sender, EventArgs e)
        {
            Localize();
            bMuteL.Image = (!m_mute_L) ? ImgB.Images[MUTE_NORMAL] : ImgB.Images[MUTE_D_NORMAL];
            bMuteL.Invalidate();
            bMuteH.Image = (!m_mute_H) ? ImgB.Images[MUTE_NORMAL] : ImgB.Images[MUTE_D_NORMAL];
            bMuteH.Invalidate();
            Invalidate();
        }

        private void Ctrl_Gain_Paint(object sender, PaintEventArgs e)
        {
            int   q;
            string t = m_Title;
            if (!string.IsNullOrEmpty(t))
            {
                // Centered: half the control width minus half the measured text width.
                e.Graphics.DrawString(t, this.Font, sbTitle, Width/2-e.Graphics.MeasureString(t, this.Font).Width/2f, 2);
            }

            //Labels
            t = m_Low_Text;
            if (!string.IsNullOrEmpty(t))
            {
                // The low label is centered on x 30 and the high one on x 77, over knobs drawn at
                // x 17 and 64 with width 25.
                e.Graphics.DrawString(t, flabel, sbLabel, 30-e.Graphics.MeasureString(t, flabel).Width/2f, 16);
            }
            t = m_High_Text;
            if (!string.IsNullOrEmpty(t))
            {
                e.Graphics.DrawString(t, flabel, sbLabel, 77-e.Graphics.MeasureString(t, flabel).Width/2f, 16);
            }

            // Same formula as GainL: position 12 gives 6 - 6 = 0.0, position 36 gives -12.0; one
            // decimal is shown.
            string v = String.Format("{0:0.0}", 6-m_Low_Pos*0.5);
            if (!string.IsNullOrEmpty(v))
            {
                e.Graphics.DrawString(v, fval, sbVal, 30-e.Graphics.MeasureString(v, fval).Width/2f, 28);
            }


            v = String.Format("{0:0.0}", 6-m_High_Pos*0.5);
            if (!string.IsNullOrEmpty(v))
            {
                e.Graphics.DrawString(v, fval, sbVal, 77-e.Graphics.MeasureString(v, fval).Width/2f, 28);
            }

            // The bar grows from the line near y 100: upward for positions up to 12, downward
            // beyond. Position 4 gives q = 8*3.5 = 28, a rectangle from y 73 with height 28;
            // position 20 gives the same height starting at y 100.
            if (m_Low_Pos <= 12)
            {
                q = (int)((12 - m_Low_Pos)*3.5);
                e.Graphics.DrawImageUnscaledAndClipped(Img.Images[IG_BAR], new Rectangle(25, 101-q, 10, q));
            }
            else
            {
                q = (int)((m_Low_Pos - 12)*3.5);
                e.Graphics.DrawImageUnscaledAndClipped(Img.Images[IG_BAR], new Rectangle(25, 100, 10, q));
            }
            // Knob top moves 3.5 pixels per step: position 0 at y 46, 12 at y 88, 36 at y 172.
            q = (int)(m_Low_Pos * 3.5);
            e.Graphics.DrawImage(ImgS.Images[0], 17, 46 + q, 25, 26);

            // Same drawing for the high channel, with the bar at x 72 and the knob at x 64.
            if (m_High_Pos <= 12)
            {
                q = (int)((12 - m_High_Pos)*3.5);
                e.Graphics.DrawImageUnscaledAndClipped(Img.Images[IG_BAR], new Rectangle(72, 101-q, 10, q));
            }
            else
            {
                q = (int)((m_High_Pos - 12)*3.5);
                e.Graphics.DrawImageUnscaledAndClipped(Img.Images[IG_BAR], new Rectangle(72, 100, 10, q));
            }
            q = (int)(m_High_Pos * 3.5);
            e.Graphics.DrawImage(ImgS.Images[0], 64, 46 + q, 25, 26);
        }

        /// <summary>
        /// Hit boxes are x 18..42 for low and x 65..89 for high, both y 48..190 (strict bounds).
        /// Each side is tested only while the other is not grabbed, so an existing grab is never
        /// replaced by the other side.
        /// </summary>
        private void Detectar_Slider(int _x, int _y)
        {
            if (sr == 0)
            {
                int nl = 0;
                if (_x > 17 && _x < (17 + 26) && _y > 47 && _y < (47 + 144))
                {
                    nl = 1;
                }
                sl = nl;
            }
            if (sl == 0)
            {
                int nr = 0;
                if (_x > 64 && _x < (64 + 26) && _y > 47 && _y < (47 + 144))
                {
                    nr = 1;
                }
                sr = nr;
            }
        }

        //Devuelve 1 si el valor ha cambiado
        int Calc_Low(int _y)
        {
            // Only acts while the low slider is grabbed; otherwise it returns 0 and leaves the
            // position alone.
            if (sl == 1)
            {
                // Kept so the result is 1 only on a real change, letting Update_Pos skip sending
                // repeats.
                int valor_actual = m_Low_Pos;

                // Y above 60 gives 0, Y below 178 gives 36, otherwise (Y-60)/3.5 truncated: Y 102
                // gives 12, Y 178 gives 33.
                if (_y < 60)
                {
                    m_Low_Pos = 0;
                }
                else if (_y > 178)
                {
                    m_Low_Pos = 36;
                }
                else
                {
                    double newangle = (_y - 60)/3.5;
                    m_Low_Pos = (int)newangle;
                }
                if (valor_actual != m_Low_Pos) return 1;
            }
            return 0;
        }

        //Devuelve 1 si el valor ha cambiado
        int Calc_High(int _y)
        {
            if (sr == 1)
            {
                int valor_actual = m_High_Pos;

                // Same mapping as Calc_Low, for the high slider.
                if (_y < 60)
                {
                    m_High_Pos = 0;
                }
                else
                {
                    if (_y > 178)
                    {
                        m_High_Pos = 36;
                    }
                    else
                    {
                        double newangle = (_y - 60)/3.5;
                        m_High_Pos = (int)newangle;
                    }
                    if (m_High_Pos > 36) m_High_Pos = 36;
                }
                if (valor_actual != m_High_Pos) return 1;
            }
            return 0;
        }

        private void Update_Pos(int _y)
        {
            // Both sides are checked, but only the grabbed one can change. The value is sent as a
            // float: position 16 sends 6 - 8 = -2. The repaint happens even when cajas is null.
            if (Calc_Low(_y) == 1)
            {
                if (cajas != null)
                {
                    float v_valor = 6 - m_Low_Pos * 0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.GainLow, v_valor);
                }
                Invalidate();
            }
            if (Calc_High(_y) == 1)
            {
                if (cajas != null)
                {
                    float v_valor = 6 - m_High_Pos * 0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.GainHigh, v_valor);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Stores the pointer for DoubleClick; when a slider is hit the drag starts and the knob
        /// jumps to the pointer Y at once.
        /// </summary>
        private void Ctrl_Gain_MouseDown(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            Detectar_Slider(e.X, e.Y);
            if (sl == 1 || sr == 1)
            {
                slider = 1;
                Update_Pos(e.Y);
            }
        }

        /// <summary>
        /// Only Y is used, so dragging outside the track still clamps to 0 or 36.
        /// </summary>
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
        /// Applies the final Y, then clears all drag flags so the next press is hit-tested afresh.
        /// </summary>
        private void Ctrl_Gain_MouseUp(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            if (slider == 1)
            {
                Update_Pos(e.Y);
                slider = sl = sr = 0;
            }
        }

        /// <summary>
        /// Calls cajas without a null test, so Set_Globals must have run before the first click.
        /// </summary>
        private void bMuteH_Click(object sender, EventArgs e)
        {
            m_mute_H = !m_mute_H;
            bMuteH.Image =(!m_mute_H) ? ImgB.Images[MUTE_NORMAL] : ImgB.Images[MUTE_D_NORMAL];
            cajas.Control_Vars_Editor(Cajas.idVars.GainMuteHigh, m_mute_H);
            Invalidate();
        }

        private void bMuteL_Click(object sender, EventArgs e)
        {
            m_mute_L = !m_mute_L;
            bMuteL.Image =(!m_mute_L) ? ImgB.Images[MUTE_NORMAL] : ImgB.Images[MUTE_D_NORMAL];
            cajas.Control_Vars_Editor(Cajas.idVars.GainMuteLow, m_mute_L);
            Invalidate();
        }

        #region Get/Set
        /// <summary>
        /// The setter inverts the formula and truncates: 3.0 gives 6, -2.25 gives 8.25/0.5 = 16.5,
        /// stored as 16. It only stores the position; it neither repaints nor notifies cajas.
        /// </summary>
        [Description("GainL")]
        public double  GainL
        {
            get { return (6 - m_Low_Pos * 0.5); }
            set { if (GainL != value) m_Low_Pos = (int)((6 - value) / 0.5); }
        }

        [Description("GainH")]
        public double  GainH
        {
            get { return (6 - m_High_Pos * 0.5); }
            set { if (GainH != value) m_High_Pos = (int)((6 - value) / 0.5); }
        }

        /// <summary>
        /// Unlike the click handler, this setter updates the image and repaints but sends nothing
        /// to cajas.
        /// </summary>
        [Description("MuteL")]
        public bool MuteL
        {
            get { return m_mute_L; }
            set
            {
                m_mute_L = value;
                bMuteL.Image =(!value) ? ImgB.Images[MUTE_NORMAL] : ImgB.Images[MUTE_D_NORMAL];
                bMuteL.Invalidate();
                Invalidate();
            }
        }

        [Description("MuteH")]
        public bool MuteH
        {
            get { return m_mute_H; }
            set
            {
                m_mute_H = value;
                bMuteH.Image =(!value) ? ImgB.Images[MUTE_NORMAL] : ImgB.Images[MUTE_D_NORMAL];
                bMuteH.Invalidate();
                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Hit-tests the stored pointer position and resets that slider to 12, showing 0.0, and
        /// sends it; the reset only happens when cajas is set, the repaint regardless.
        /// </summary>
        private void Ctrl_Gain_DoubleClick(object sender, EventArgs e)
        {
            Detectar_Slider(mX, mY);
            if (sl == 1)
            {
                if (cajas != null)
                {
                    m_Low_Pos    = 12;
                    float v_valor = 6-m_Low_Pos*0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.GainLow, v_valor);
                }
                Invalidate();
            }
            if (sr == 1)
            {
                if (cajas != null)
                {
                    m_High_Pos    = 12;
                    float v_valor = 6-m_High_Pos*0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.GainHigh, v_valor);
                }
                Invalidate();
            }
            // With the flags cleared, a MouseUp arriving after this handler applies no new
            // position.
            slider  = sl = sr = 0;
        }
    }
}
