/*
 * Provides a WinForms delay control that keeps a slider position, a meters box and a milliseconds
 * box in step, and passes the delay on to a Cajas object. A mouse press runs a hit test, then Calc
 * turns x into m_Pos and Update_Pos feeds m_Pos / 100 into the Meters setter; typing in a box
 * reaches the Meters or Milis setter through that box's ValueChanged handler. Each of those
 * setters derives the other unit with a Cajas conversion helper, rewrites both boxes and, once
 * cajas is set and IsReady is true, calls Control_Vars_EditorV2. The nomod counter is the shared
 * state that stops box updates from looping back. Until Set_Globals supplies cajas, dragging moves
 * only the drawn knob, and a timer started on Load re-applies the position while a drag is held.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Delay control with a horizontal slider and two numeric boxes, one in meters and one in
    /// milliseconds, kept in step. m_Pos is meters × 100 in the range 0..10000, so 12.34 m gives
    /// m_Pos 1234.
    /// </summary>
    public class Ctrl_DelayV2 : UserControl
    {            
        /// <summary>
        /// Current delay in meters, mirrored in the METERS box by every setter that changes the
        /// delay.
        /// </summary>
        float m_Meters;
        /// <summary>
        /// Result of the last hit test: 1 if the press landed on the knob area, otherwise 0. Calc
        /// does nothing while it is 0.
        /// </summary>
        int son;
        /// <summary>
        /// Set to 1 on MouseDown and cleared on MouseUp or double-click. MouseMove and the timer
        /// act only while it is 1.
        /// </summary>
        int slider;
        /// <summary>
        /// Last mouse coordinates, written by each of the three mouse handlers.
        /// </summary>
        int mX = 0;
        int mY = 0;
        /// <summary>
        /// Null until Set_Globals. While it is null, Update_Pos and the timer skip the Meters
        /// setter, so a drag changes only m_Pos.
        /// </summary>
        public Cajas cajas;
        public Configuracion config;
        public int IdCaja;
        /// <summary>
        /// Tick counter for timerDelay. It grows on every tick, even when no drag is active, and is
        /// reset only after a re-apply, so the first tick of a new drag can fire at once.
        /// </summary>
        private int delayMov;
        /// <summary>
        /// Nesting counter for changes made in code. While it is above 0, the box handlers ignore
        /// ValueChanged, so setting METERS/MILIS from a setter does not loop back.
        /// </summary>
        private int nomod = 0;
        bool m_Info = true;

        /// <summary>
        /// Until this is true, the setters update the display but send nothing to the unit.
        /// </summary>
        public bool IsReady;

        #region "Variables privadas"

        #region "Propiedad Min"
        /// <summary>
        /// Owns the two image lists and the timer, and is disposed in Dispose. The two boxes belong
        /// to Controls instead.
        /// </summary>
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Index 0 is the knob image drawn by the Paint handler.
        /// </summary>
        private ImageList ImgS;
        /// <summary>
        /// Index 0 is the fill bar image, which Paint clips to the current width.
        /// </summary>
        private ImageList Img;
        private System.Windows.Forms.Timer timerDelay;
        private System.Windows.Forms.NumericUpDown METERS;
        private System.Windows.Forms.NumericUpDown MILIS;
        /// <summary>
        /// m_Min, m_Max, m_Step, m_Rule and the legend fields are only stored and returned. Calc
        /// and Paint use the fixed range 0..10000 instead.
        /// </summary>
        private int m_Min;
        #endregion

        #region "Propiedad Max"
        private int m_Max;
        #endregion

        #region "Propiedad Step"
        private int m_Step;

        #endregion

        #region "Propiedad Rule"
        private int m_Rule;
        #endregion

        #region "Propiedad LegendMax"
        private int m_LegendMax;
        #endregion

        #region "Propiedad LegendMin"
        private int m_LegendMin;
        #endregion

        #region "Propiedad TextLegendMax"
        private string m_TextLegendMax;
        #endregion

        #region "Propiedad TextLegendMin"
        private string m_TextLegendMin;
        #endregion

        #region "Propiedad Title"
        private string m_Title;
        #endregion

        #region "TextFoot"
        private string m_TextFoot;
        private string m_TextFoot2;

        private string m_TextMet;
        private string m_TextMil;
        #endregion

        #region "Fuentes"
        private Font fval;
        private Font fvalt;
        #endregion

        #region "Posición actual a mostrar"
        private int m_Pos;
        #endregion

        /// <summary>
        /// Current delay in milliseconds, mirrored in the MILIS box.
        /// </summary>
        float m_Milis;
        #endregion

        /// <summary>
        /// InitializeComponent must run first, because the text properties and fonts below are set
        /// on an instance whose child controls already exist. The empty strings keep the text
        /// getters from returning null before a caller sets them.
        /// </summary>
        public Ctrl_DelayV2()
        {
            config = null;
            cajas = null;
            InitializeComponent();
            fval = new Font("Arial", 8);
            fvalt = new Font("Arial", 6);
            IsReady = false;
            m_Pos = 0;
            m_Meters = 0;
            m_Milis = 0;
            TextFoot = "";
            TextFoot2 = "";
            TextLegendMin = "";
            TextLegendMax = "";
            TextMet = "";
            TextMil = "";
            Title = "";
        }

        #region "Eventos y Delegados"

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passes the enum member's name as the property name, so Position is reported as
        /// "Position".
        /// </summary>
        private void OnPropertyChanged(GaugeDelayProperties property)
        {
            if (PropertyChanged != null)
            {

                PropertyChanged(this, new PropertyChangedEventArgs(property.ToString()));

            }
        }

        #endregion

        #region "public_function"

        /// <summary>
        /// Only requests a repaint. Nothing is recomputed here.
        /// </summary>
        private void CFG_Update()
        {
            this.Invalidate();
        }

        /// <summary>
        /// The knob hit area is 18 &lt; x &lt; 164 and 32 &lt; y &lt; 68 in control pixels. son is
        /// reset to 0 on every press outside it, so that press cannot move the slider.
        /// </summary>
        private void Detectar_Slider(int _x, int _y)
        {
            int inSlider = 0;

            if (_x > 18 && _x < 164 && _y > 32 && _y < 68)
                inSlider = 1;

            son = inSlider;
        }

        /// <summary>
        /// Maps x to a position over 130 px of track starting at x = 24. For example, x = 89 gives
        /// (89 − 24) / 0.013 = 5000, which is 50 m. Anything left of 24 clamps to 0 and anything
        /// right of 154 clamps to 10000. Returns 1 only when the position changed, so repeated
        /// events at the same x send nothing.
        /// </summary>
        private int Calc(int _x)
        {
            if (son == 1)
            {
                // Pixels per position unit: 130 px of track for 10000 units.
                float d = 130f / 10000f;
                int oldpos = m_Pos;
                if (_x < 24)
                    m_Pos = 0;
                else if (_x > 154)
                    m_Pos = 10000;
                else
                {
                    float d2 = (_x - 24);
                    // The cast truncates toward zero, so a quotient just under a whole number
                    // drops to the number below.
                    m_Pos = (int)(d2 / d);
                }
                if (oldpos != m_Pos)
                    return 1;
            }
            return 0;
        }

        [Description("TextMet")]
        public bool Show_Info
        {
            set
            {
                m_Info = value;
            }
            get
            {
                return m_Info;
            }
        }

        [Description("TextMet")]
        public string TextMet
        {
            get
            {
                return m_TextMet;
            }
            set
            {
                m_TextMet = value;
            }
        }

        [Description("TextMil")]
        public string TextMil
        {
            get
            {
                return m_TextMil;
            }
            set
            {
                m_TextMil = value;
            }
        }

        #endregion

        #region "public_properties"

        [Description("Rule")]
        public int Rule
        {
            get
            {
                return m_Rule;
            }
            set
            {
                m_Rule = value;
            }
        }
        #region "MilSec"
        [Description("Milis")]
        public float Milis
        {
            get
            {
                return m_Milis;
            }
            set
            {
                // The fields are set before the boxes, so a ValueChanged re-entry reads the final
                // values. Assigning NumericUpDown.Value outside Minimum..Maximum throws
                // ArgumentOutOfRangeException. The designer limits MILIS to 0..294.11 and leaves
                // METERS at the default 0..100.
                m_Milis = value;
                // m_Pos is taken from the converted meters, not from the milliseconds, so the knob
                // follows the meters value.
                m_Meters = Cajas.V2_Convertir_Delay_ms_a_mts(m_Milis);
                m_Pos = (int)(m_Meters * 100);

                // When this runs from outside with nomod at 0, the box change re-enters this
                // setter once through MILIS_ValueChanged. That nested call runs with nomod raised,
                // so it goes no deeper. If either assignment throws, the three fields already hold
                // the new value, but no send or repaint follows.
                MILIS.Value = (decimal)m_Milis;
                METERS.Value = (decimal)m_Meters;
                if (cajas != null && IsReady)
                {
                    cajas.Control_Vars_EditorV2(Cajas.idVars.Delay, m_Milis, m_Meters);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Runs the same steps as the Milis setter, including the send when cajas is set and
        /// IsReady is true.
        /// </summary>
        public float MilisRaw
        {
            get
            {
                return m_Milis;
            }
            set
            {
                m_Milis = value;
                m_Meters = Cajas.V2_Convertir_Delay_ms_a_mts(m_Milis);
                m_Pos = (int)(m_Meters * 100);

                MILIS.Value = (decimal)m_Milis;
                METERS.Value = (decimal)m_Meters;
                if (cajas != null && IsReady)
                {
                    cajas.Control_Vars_EditorV2(Cajas.idVars.Delay, m_Milis, m_Meters);
                }
                this.Invalidate();
            }
        }
        #endregion

        #region "Metros"
        [Description("Meters")]
        public float Meters
        {
            get
            {
                return m_Meters;
            }
            set
            {
                // Milliseconds are derived from meters, and the position truncates meters × 100,
                // so 3.5 m gives 350.
                m_Meters = value;
                // The conversion helper lives in Cajas. This setter and Milis each convert in one
                // direction only.
                m_Milis = Cajas.V2_Convertir_Delay_mts_a_ms(m_Meters);
                m_Pos = (int)(m_Meters * 100);

                MILIS.Value = (decimal)m_Milis;
                METERS.Value = (decimal)m_Meters;
                if (cajas != null && IsReady)
                {
                    cajas.Control_Vars_EditorV2(Cajas.idVars.Delay, m_Milis, m_Meters);
                }
                this.Invalidate();
            }
        }
        #endregion

        #region "Min"
        [Description("Min")]
        public int Min
        {
            get
            {
                return m_Min;
            }
            set
            {
                m_Min = value;
            }
        }
        #endregion

        #region "Position"
        /// <summary>
        /// Only moves the drawn knob. Meters and Milis are unchanged and nothing is sent.
        /// </summary>
        [Description("Position")]
        public int Position
        {
            get
            {
                return m_Pos;
            }
            set
            {
                if (m_Pos != value)
                {
                    if (m_Pos != value)
                    {
                        m_Pos = value;
                        this.Invalidate();
                    }
                }
            }
        }
        #endregion

        #region "Max"
        [Description("Max")]
        public int Max
        {
            get
            {
                return m_Max;
            }
            set
            {
                m_Max = value;
            }
        }
        #endregion

        #region "Step"
        [Description("Step")]
        public int Step
        {
            get
            {
                return m_Step;
            }
            set
            {
                m_Step = value;
            }
        }
        #endregion

        #region "LegendMax"
        [Description("LegendMax")]
        public int LegendMax
        {
            get
            {
                return m_LegendMax;
            }
            set
            {
                m_LegendMax = value;
            }
        }
        #endregion

        #region "LegendMin"
        [Description("LegendMin")]
        public int LegendMin
        {
            get
            {
                return m_LegendMin;
            }
            set
            {
                m_LegendMin = value;
            }
        }
        #endregion

        #region "TextLegendMax"

        [Description("TextLegendMax")]
        public string TextLegendMax
        {
            get
            {
                return m_TextLegendMax;
            }
            set
            {
                m_TextLegendMax = value;
            }
        }
        #endregion

        #region "TextLegendMin"
        [Description("TextLegendMin")]
        public string TextLegendMin
        {
            get
            {
                return m_TextLegendMin;
            }
            set
            {
                m_TextLegendMin = value;
            }
        }
        #endregion

        #region "Title"
        [Description("Title")]
        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }
        #endregion

        #region "TextFoot"
        [Description("TextFoot")]
        public string TextFoot
        {
            get
            {
                return m_TextFoot;
            }
            set
            {
                m_TextFoot = value;
            }
        }
        [Description("TextFoot2")]
        public string TextFoot2
        {
            get
            {
                return m_TextFoot2;
            }
            set
            {
                m_TextFoot2 = value;
            }
        }
        #endregion

        #endregion

        #region "Métodos y eventos"

        /// <summary>
        /// Paints once and starts the timer that drives the periodic re-apply during a drag.
        /// </summary>
        private void GaugeAudioH_Load(object sender, EventArgs e)
        {
            CFG_Update();
            timerDelay.Enabled = true;
        }

        /// <summary>
        /// Draws the bar from x = 21 with a width of 10 + m_Pos × 0.013 px, and the 25×26 knob at x
        /// = 14 plus the same offset. At 10000 the bar is 140 px wide and the knob sits at x = 144.
        /// </summary>
        private void GaugeDelay_V2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            float d = 130f / 10000f;
            // The bar image is drawn at its own size but clipped to this rectangle, so a wider
            // rectangle shows more of the bar as m_Pos grows.
            e.Graphics.DrawImageUnscaledAndClipped(Img.Images[0], new Rectangle(21, 45, 10 + (int)(m_Pos * d), 10));
            e.Graphics.DrawImageUnscaled(ImgS.Images[0], 14 + (int)(m_Pos * d), 37, 25, 26);
        }

        /// <summary>
        /// nomod is raised around the Meters setter so the box handlers stay quiet. The explicit
        /// send only happens when this call is not nested inside another change, that is when nomod
        /// is back to 0.
        /// </summary>
        private void Update_Pos(int _x)
        {
            if (Calc(_x) == 1)
            {
                if (cajas != null)
                {
                    this.nomod++;
                    this.Meters = m_Pos / 100f;
                    this.nomod--;
                    if (this.nomod == 0 && IsReady)
                    {
                        cajas.Control_Vars_EditorV2(Cajas.idVars.Delay, m_Milis, m_Meters);
                    }
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// slider is set to 1 on every press. Whether the knob actually moves depends on son from
        /// the hit test.
        /// </summary>
        private void GaugeDelay_V2_MouseDown(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            Detectar_Slider(e.X, e.Y);
            slider = 1;
            Update_Pos(e.X);
        }

        private void GaugeDelay_V2_MouseMove(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            // Moves with the button up are ignored. Calc still checks son, so a drag that started
            // off the knob changes nothing.
            if (slider == 1)
            {
                Update_Pos(e.X);
            }
        }

        private void GaugeDelay_V2_MouseUp(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            if (slider == 1)
            {
                // The release position is applied before the drag ends, so the last x counts. son
                // keeps its value until the next press.
                Update_Pos(e.X);
                slider = 0;
            }
        }

        #region "Set_Globals"
        /// <summary>
        /// config must be non-null here, because its locale picks the background image.
        /// </summary>
        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;

            // The English image is the default, and only the locale string "esES" switches to the
            // Spanish one.
            this.BackgroundImage = DSP_Studio.Properties.Resources.DELAY_V2;
            if (config.loc == "esES")
                this.BackgroundImage = DSP_Studio.Properties.Resources.DELAY_V2_ES;
        }
        #endregion

        /// <summary>
        /// Double-click returns the delay to 0 and ends any drag.
        /// </summary>
        private void Ctrl_Delay_DoubleClick(object sender, EventArgs e)
        {
                m_Pos = 0;
                if (cajas != null)
                {
                    this.nomod++;
                    // This integer division is harmless because m_Pos was just set to 0. Without
                    // cajas, only the knob returns to 0 and Meters and Milis keep their values.
                    this.Meters = m_Pos / 100;
                    this.nomod--;
                }
                this.Invalidate();
                slider = 0;
                son = 0;
            
        }

        /// <summary>
        /// While dragging, every seventh tick re-applies the position through the Meters setter,
        /// which sends when IsReady. At the default 100 ms interval that is about every 0.7 s.
        /// </summary>
        private void timerDelay_Tick(object sender, EventArgs e)
        {
            // The counter rises on every tick. With a drag held, ticks 7, 14 and so on after a
            // reset re-apply the position.
            delayMov++;
            if (slider == 1)
                if (delayMov > 6)
                {
                    if (cajas != null)
                    {
                        this.nomod++;
                        // Goes through the setter rather than sending directly, so both boxes and
                        // the derived milliseconds are refreshed as well.
                        this.Meters = m_Pos / 100f;
                        this.nomod--;
                    }

                    delayMov = 0;
                }
        }

        /// <summary>
        /// Changes typed by the user arrive here with nomod at 0. Changes caused by a setter arrive
        /// with nomod above 0 and are dropped.
        /// </summary>
        private void METERS_ValueChanged(object sender, EventArgs e)
        {
            if (this.nomod > 0)
            {
                return;
            }
            this.nomod++;
            // The box holds a decimal, so converting to float can lose digits beyond the two
            // shown. The setter then rewrites both boxes from the float value.
            this.Meters = (float)(float)(METERS.Value);
            this.nomod--;
        }

        private void MILIS_ValueChanged(object sender, EventArgs e)
        {
            // Works the same way as the meters handler, but enters through Milis, so meters are
            // derived from the typed milliseconds.
            if (this.nomod > 0)
            {
                return;
            }
            this.nomod++;
            // Raising nomod here makes the setter's own writes to MILIS and METERS fire
            // ValueChanged events that are then dropped.
            this.Milis = (float)(float)(MILIS.Value);
            this.nomod--;
        }

        #endregion

        /// <summary>
        /// Disposing components releases the image lists and the timer. The base call disposes the
        /// child boxes through Controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Its only member supplies the name passed through PropertyChanged.
        /// </summary>
        private enum GaugeDelayProperties
        {
            Position = 0,
        }


        /// <summary>
        /// Both boxes step by 0.01 and show two decimals. MILIS gets an explicit Maximum, while
        /// METERS keeps its default limits. The ValueChanged handlers are attached before EndInit,
        /// so changes made after initialization reach them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_DelayV2));
            this.ImgS = new System.Windows.Forms.ImageList(this.components);
            this.Img = new System.Windows.Forms.ImageList(this.components);
            this.timerDelay = new System.Windows.Forms.Timer(this.components);
            this.METERS = new System.Windows.Forms.NumericUpDown();
            this.MILIS = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.METERS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MILIS)).BeginInit();
            this.SuspendLayout();
            // 
            // ImgS
            // 
            this.ImgS.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgS.ImageStream")));
            this.ImgS.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgS.Images.SetKeyName(0, "Button.png");
            this.ImgS.Images.SetKeyName(1, "ButtonV2.png");
            // 
            // Img
            // 
            this.Img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Img.ImageStream")));
            this.Img.TransparentColor = System.Drawing.Color.Transparent;
            this.Img.Images.SetKeyName(0, "Increase bar_on.png");
            // 
            // timerDelay
            // 
            this.timerDelay.Tick += new System.EventHandler(this.timerDelay_Tick);
            // 
            // METERS
            // 
            this.METERS.BackColor = System.Drawing.Color.DarkSlateGray;
            this.METERS.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.METERS.DecimalPlaces = 2;
            this.METERS.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.METERS.ForeColor = System.Drawing.Color.White;
            this.METERS.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.METERS.Location = new System.Drawing.Point(174, 23);
            this.METERS.Name = "METERS";
            this.METERS.Size = new System.Drawing.Size(58, 21);
            this.METERS.TabIndex = 0;
            this.METERS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.METERS.ValueChanged += new System.EventHandler(this.METERS_ValueChanged);
            // 
            // MILIS
            // 
            this.MILIS.BackColor = System.Drawing.Color.DarkSlateGray;
            this.MILIS.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.MILIS.DecimalPlaces = 2;
            this.MILIS.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.MILIS.ForeColor = System.Drawing.Color.White;
            this.MILIS.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.MILIS.Location = new System.Drawing.Point(174, 59);
            this.MILIS.Maximum = new decimal(new int[] {
            29411,
            0,
            0,
            131072});
            this.MILIS.Name = "MILIS";
            this.MILIS.Size = new System.Drawing.Size(58, 21);
            this.MILIS.TabIndex = 1;
            this.MILIS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.MILIS.ValueChanged += new System.EventHandler(this.MILIS_ValueChanged);
            // 
            // Ctrl_DelayV2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.DELAY_V2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.MILIS);
            this.Controls.Add(this.METERS);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial Black", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Name = "Ctrl_DelayV2";
            this.Size = new System.Drawing.Size(249, 85);
            this.Load += new System.EventHandler(this.GaugeAudioH_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GaugeDelay_V2_Paint);
            this.DoubleClick += new System.EventHandler(this.Ctrl_Delay_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GaugeDelay_V2_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GaugeDelay_V2_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GaugeDelay_V2_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.METERS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MILIS)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
