/*
 * A horizontal slider control that lets the user drag a knob to choose a delay step from 0 to 43
 * and reports it through cajas.Control_Vars_Editor with Cajas.idVars.Delay. A mouse press inside
 * the track area starts a drag. Moves only redraw the control. The timer pushes the current step
 * while the knob is held still, and release or double-click pushes it at once. Paint turns the
 * same m_Pos into the knob position, the filled bar width and two numeric readouts, so every path
 * that changes m_Pos ends by invalidating the control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Ctrl_Delay : UserControl
    {
        private int m_Min;
        private int m_Max;
        private int m_Step;
        private int m_Rule;
        private int m_LegendMax;
        private int m_LegendMin;
        private string m_TextLegendMax;
        private string m_TextLegendMin;
        private string m_Title;
        private string m_TextFoot;
        private string m_TextFoot2;
        private string m_TextMet;
        private string m_TextMil;
        private Font fval;
        private Font fvalt;
        /// <summary>
        /// Current slider step, kept in 0..43 by Calc; the public Position setter does not clamp
        /// it.
        /// </summary>
        private int m_Pos;
        /// <summary>
        /// Set to 1 by Detectar_Slider when the last press fell inside the track area; Calc ignores
        /// input unless it is 1.
        /// </summary>
        private int son;
        /// <summary>
        /// 1 while a drag is in progress, from a press inside the track until mouse-up or
        /// double-click.
        /// </summary>
        private int slider;

        public Cajas cajas;
        public Configuracion config;
        public int IdCaja;
        private bool m_Info = true;
        /// <summary>
        /// Timer ticks since the last mouse event; every mouse handler resets it, so it only grows
        /// while the pointer is still.
        /// </summary>
        private int delayMov;

        /// <summary>
        /// All texts start empty and Position starts at 0.
        /// </summary>
        public Ctrl_Delay()
        {
            config = null;
            cajas = null;
            InitializeComponent();
            fval = new Font("Arial", 8);
            fvalt = new Font("Arial", 6);
            m_Pos = 0;
            TextFoot = "";
            TextFoot2 = "";
            TextLegendMin = "";
            TextLegendMax = "";
            TextMet = "";
            TextMil = "";
            Title = "";
        }

        private void CFG_Update()
        {
            Invalidate();
        }



        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the enum member's name as the property name.
        /// </summary>
        private void OnPropertyChanged(GaugeDelayProperties property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property.ToString()));
            }
        }

        #region Functions

        /// <summary>
        /// Hit test for the track: a press at (100, 50) is inside, while one at (170, 50) or (100,
        /// 20) sets son to 0.
        /// </summary>
        private void Detectar_Slider(int _x, int _y)
        {
            int B = 0;
            if (_x > 18 && _x < 164 && _y > 32 && _y < 68)
            {
                B = 1;
            }
            this.son = B;
        }

        /// <summary>
        /// Maps a mouse x to a step in units of 3 pixels from x = 24, clamped to 0 and 43. For
        /// example x = 100 gives (100 - 24) / 3 = 25, and x = 154 gives 130 / 3 = 43. Returns 1
        /// only when the step changed, so callers can skip redundant sends.
        /// </summary>
        private int Calc(int _x)
        {
            if (son == 1)
            {
                int PosPrev = m_Pos;

                if (_x < 24)
                {
                    m_Pos = 0;
                }
                else if (_x > 154)
                {
                    m_Pos = 43;
                }
                else
                {
                    int cal = _x - 24;

                    m_Pos = (int)(cal / 3);
                }

                if (PosPrev != m_Pos)
                {
                    return 1;
                }
            }
            return 0;
        }
        #endregion

        #region Public properties

        [Description("TextMet")]
        public bool Show_Info
        {
            get { return m_Info ; }
            set { m_Info  = value; }
        }

        [Description("TextMet")]
        public string TextMet
        {
            get { return m_TextMet; }
            set { m_TextMet = value; }
        }

        [Description("TextMil")]
        public string TextMil
        {
            get { return m_TextMil; }
            set { m_TextMil = value; }
        }

        [Description("Rule")]
        public int Rule
        {
            get { return m_Rule; }
            set { m_Rule = value; }
        }

        [Description("Min")]
        public int Min
        {
            get { return m_Min; }
            set { m_Min = value; }
        }

        [Description("Position")]
        public int Position
        {
            get { return m_Pos; }
            // Redraws only on a real change; it does not notify cajas.
            set 
            {
                if (m_Pos != value)
                {
                    m_Pos = value;
                    this.Invalidate();
                }
            }
        }

        [Description("Max")]
        public int Max
        {
            get { return m_Max; }
            set { m_Max = value; }
        }

        [Description("Step")]
        public int Step
        {
            get { return m_Step; }
            set { m_Step = value; }
        }

        [Description("LegendMax")]
        public int LegendMax
        {
            get { return m_LegendMax; }
            set { m_LegendMax = value; }
        }

        [Description("LegendMin")]
        public int LegendMin
        {
            get { return m_LegendMin; }
            set { m_LegendMin = value; }
        }

        [Description("TextLegendMax")]
        public string TextLegendMax
        {
            get { return m_TextLegendMax; }
            set { m_TextLegendMax = value; }
        }

        [Description("TextLegendMin")]
        public string TextLegendMin
        {
            get { return m_TextLegendMin; }
            set { m_TextLegendMin = value; }
        }

        [Description("Title")]
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        [Description("TextFoot")]
        public string TextFoot
        {
            get { return m_TextFoot; }
            set { m_TextFoot = value; }
        }

        [Description("TextFoot2")]
        public string TextFoot2
        {
            get { return m_TextFoot2; }
            set { m_TextFoot2 = value; }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Starting the timer here enables the periodic send during drags.
        /// </summary>
        private void GaugeAudioH_Load(object sender, System.EventArgs e)
        {
            CFG_Update();
            timerDelay.Enabled = true;
        }

        /// <summary>
        /// Title is centred at the top. With Show_Info on, two readouts at x = 202 show m_Pos as
        /// tenths (25 gives "2.5") and m_Pos times 0.294 with one decimal (43 gives "12.6").
        /// </summary>
        private void GaugeDelay_V2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            SolidBrush sbb = new SolidBrush(Color.White);

            if (!string.IsNullOrEmpty(Title))
            {
                e.Graphics.DrawString(Title, this.Font, sbb, this.Width / 2 - e.Graphics.MeasureString(Title, this.Font).Width / 2, 4);
            }
            
            if(m_Info)
            {
                SolidBrush sb = new SolidBrush(Color.White);

            
       // MET--------------------------------------------
            
                string met = ((m_Pos/10).ToString() + "." + (m_Pos%10).ToString());

                SizeF res;
                res = e.Graphics.MeasureString(met, fval);

                if (!string.IsNullOrEmpty(met))
                {
                    e.Graphics.DrawString(met, fval, sb, 202 - res.Width / 2, 36 - res.Height / 2);
                }

                res = e.Graphics.MeasureString(TextMet, fvalt);
                e.Graphics.DrawString(TextMet, fvalt, sb, 202 - res.Width / 2, 21 - res.Height / 2);


        // MIL----------------------------------------------------

                float mil = m_Pos * 0.294f;


                met = string.Format("{0:0.0}", mil);

                res = e.Graphics.MeasureString(met, fval);

                if (!string.IsNullOrEmpty(met))
                {
                    e.Graphics.DrawString(met, fval, sb, 202 - res.Width / 2, 70 - res.Height / 2);
                }

                res = e.Graphics.MeasureString(TextMil, fvalt);
                e.Graphics.DrawString(TextMil, fvalt, sb, 202 - res.Width / 2, 55 - res.Height / 2);
            }

            // The bar and knob both move 3 pixels per step, matching Calc; at step 43 the bar is
            // 139 pixels wide and the knob is drawn at x = 143.
            e.Graphics.DrawImageUnscaledAndClipped(Img.Images[0], new Rectangle(21, 45, 10 + (m_Pos * 3), 10));
            e.Graphics.DrawImageUnscaled(ImgS.Images[0], 14 + (m_Pos * 3), 37, 25, 26);

        }

        /// <summary>
        /// Sends to cajas and redraws only when Calc reports a change.
        /// </summary>
        private void Update_Pos(int _x)
        {
            if (Calc(_x) == 1)
            {
                if (cajas != null)
                {
                    cajas.Control_Vars_Editor(Cajas.idVars.Delay, m_Pos);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// A press outside the track leaves slider unchanged, so no drag starts.
        /// </summary>
        private void GaugeDelay_V2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            delayMov = 0;
            Detectar_Slider(e.X, e.Y);
            if (son == 1)
            {
                slider = 1;
                Update_Pos(e.X);
            }
        }

        /// <summary>
        /// During a drag this redraws without sending. The value reaches cajas later, from the
        /// timer or from mouse-up.
        /// </summary>
        private void GaugeDelay_V2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            delayMov = 0;
            if (slider == 1)
            {
                Calc(e.X);
                this.Invalidate();
            }
        }

        private void GaugeDelay_V2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            delayMov = 0;
            if (slider == 1)
            {
                // Sends the step at the release point, even when it matches the last one
                // computed during the drag.
                Calc(e.X);
                if (cajas != null)
                {
                    cajas.Control_Vars_Editor(Cajas.idVars.Delay, m_Pos);
                }
                this.Invalidate();
                slider = 0;
                this.son = 0;
            }
        }

        #endregion

        /// <summary>
        /// Only the object references are stored; the ref parameters are not reassigned.
        /// </summary>
        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            this.config = _config;
            this.cajas = _cajas;
        }

        /// <summary>
        /// Resets the step to 0, sends it and ends any drag.
        /// </summary>
        private void Ctrl_Delay_DoubleClick(object sender, System.EventArgs e)
        {
            m_Pos = 0;
            if (cajas != null)
            {
                cajas.Control_Vars_Editor(Cajas.idVars.Delay, m_Pos);
            }
            this.Invalidate();
            slider = 0;
            son = 0;
        }

        /// <summary>
        /// While dragging, once more than 5 ticks pass with no mouse event, the current step is
        /// sent and the count restarts. Continuous movement keeps resetting the count, so sends
        /// happen only when the knob rests. A rest therefore repeats the send every 6 ticks.
        /// </summary>
        private void timerDelay_Tick(object sender, System.EventArgs e)
        {
            delayMov++;
            if (slider == 1)
            {
                if (delayMov > 5)
                {
                    if (cajas != null)
                    {
                        cajas.Control_Vars_Editor(Cajas.idVars.Delay, m_Pos);
                    }
                    delayMov = 0;
                }
            }
        }

        #region Public types

        /// <summary>
        /// Names passed to OnPropertyChanged as the changed property.
        /// </summary>
        private enum GaugeDelayProperties
        {
            Position
        }

        #endregion
    }
}
