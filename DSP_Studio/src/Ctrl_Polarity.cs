/*
 * A two-state polarity switch with a title, a sliding button image and two value labels, which
 * reports each change of state to the shared Cajas object. The state lives in m_positive, and uv
 * holds the value last applied. Valor moves the image, calls Control_Vars_Editor and repaints only
 * when the two differ, then brings uv level with m_positive. Clicks toggle the state, and dragging
 * with the button held chooses it by pointer position. Until Set_Globals gives a Cajas, changes
 * are shown but sent nowhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Ctrl_Polarity : UserControl
    {
        /// <summary>
        /// Shared objects given by Set_Globals; both stay null until then, and Localize and Valor
        /// check for that.
        /// </summary>
        public Cajas cajas;
        public Configuracion config;
        public int IdCaja = 0;

        /// <summary>
        /// Label texts: the constructor sets defaults, and Localize replaces them with translated
        /// ones when config is present.
        /// </summary>
        private string m_Title;
        private string m_true;
        private string m_false;

        private Font fval;
        private bool m_positive;
        private SolidBrush sbTitle;
        private SolidBrush sbSel;

        /// <summary>
        /// m_positive starts false, so uv is set to true here so that the first Valor call applies
        /// and sends the value.
        /// </summary>
        public Ctrl_Polarity()
        {
            config = null;
            cajas = null;
            fval = new Font("Arial", 8);
            sbTitle = new SolidBrush(Color.White);
            sbSel = new SolidBrush(Color.Orange);
            m_Title = "Polarity";
            m_true = "Positive";
            m_false = "Negative";
            uv = !m_positive;
            InitializeComponent();
        }

        /// <summary>
        /// Resetting uv forces the next Valor call to send the current state to the new cajas, even
        /// if the state has not changed.
        /// </summary>
        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
            uv = !m_positive;
        }

        /// <summary>
        /// Runs on Load. Without config the built-in defaults stay, and the title is upper-cased
        /// either way, so "Polarity" becomes "POLARITY".
        /// </summary>
        public virtual void Localize()
        {
            this.SuspendLayout();
            if (config != null)
            {
                m_Title = config.Localize.Text("Polarity");
                m_true = config.Localize.Text("Positive");
                m_false = config.Localize.Text("Negative");
            }
            m_Title = m_Title.ToUpper();
            this.ResumeLayout();
        }

        [System.ComponentModel.Description("Title")]
        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
                this.Invalidate();
            }
        }

        [System.ComponentModel.Description("Positive")]
        public bool Positive
        {
            get
            {
                return m_positive;
            }
            // Setting this from code does not call cajas itself. It only marks uv as stale, so the
            // value is sent on the next Valor call, such as the next mouse press on the button.
            set
            {
                m_positive = value;
                uv = !m_positive;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Each text is centred vertically: with the 40 px height and a line measuring 14 px, y =
        /// 20 - 7 = 13. The title sits at x 6, the positive label at x 80 and the negative one at x
        /// 196. The label for the current state uses the orange brush and the other uses white. The
        /// image alignment is refreshed here as well.
        /// </summary>
        private void Ctrl_Polarity_Paint(object sender, PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(m_Title))
                e.Graphics.DrawString(m_Title, this.Font, sbTitle, 6, this.Height / 2 - e.Graphics.MeasureString(m_Title, this.Font).Height / 2);

            if (m_positive)
                bSwitch.ImageAlign = ContentAlignment.MiddleLeft;
            else
                bSwitch.ImageAlign = ContentAlignment.MiddleRight;

            if (!string.IsNullOrEmpty(m_false))
                e.Graphics.DrawString(m_true, fval, m_positive ? sbSel : sbTitle, 80, this.Height / 2 - e.Graphics.MeasureString(m_true, fval).Height / 2);

            if (!string.IsNullOrEmpty(m_true))
                e.Graphics.DrawString(m_false, fval, !m_positive ? sbSel : sbTitle, 196, this.Height / 2 - e.Graphics.MeasureString(m_false, fval).Height / 2);
        }

        /// <summary>
        /// Alpha 0 makes the border and the pressed, hover and checked backgrounds fully
        /// transparent, so only the button image shows in every state.
        /// </summary>
        private void Ctrl_Polarity_Load(object sender, EventArgs e)
        {
            bSwitch.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
            bSwitch.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 255, 255, 255);
            bSwitch.FlatAppearance.MouseOverBackColor = Color.FromArgb(0, 255, 255, 255);
            bSwitch.FlatAppearance.BorderSize = 0;
            bSwitch.FlatAppearance.CheckedBackColor = Color.FromArgb(0, 255, 255, 255);
            Localize();
        }

        /// <summary>
        /// Example: with m_positive true and uv false, the image moves left, cajas receives true,
        /// the control repaints and uv becomes true. A second call then does nothing.
        /// </summary>
        private void Valor()
        {
            if (uv != m_positive)
            {
                if (!m_positive)
                    bSwitch.ImageAlign = ContentAlignment.MiddleRight;
                else
                    bSwitch.ImageAlign = ContentAlignment.MiddleLeft;

                if (cajas != null)
                    cajas.Control_Vars_Editor(Cajas.idVars.Polatiry, m_positive);

                this.Invalidate();
                uv = m_positive;
            }
        }

        /// <summary>
        /// Flips the state and sends it at once through Valor.
        /// </summary>
        private void bSwitch_Click(object sender, EventArgs e)
        {
            m_positive = !m_positive;
            Valor();
        }

        /// <summary>
        /// edit is true only between MouseDown and MouseUp; uv is the last state Valor applied.
        /// </summary>
        private bool edit = false;
        private bool uv = false;
        /// <summary>
        /// While pressed, an X above half the width sets positive. With the 56 px button, X of 29
        /// or more gives true and 28 or less gives false. Valor ignores repeated moves within the
        /// same half.
        /// </summary>
        private void bSwitch_MouseMove(object sender, MouseEventArgs e)
        {
            if (edit)
            {
                if (e.X > bSwitch.Width / 2)
                {
                    m_positive = true;
                    Valor();
                }
                else
                {
                    m_positive = false;
                    Valor();
                }
            }
        }

        /// <summary>
        /// The press itself does not change the state; Valor here only sends a value left pending
        /// by the Positive setter or Set_Globals.
        /// </summary>
        private void bSwitch_MouseDown(object sender, MouseEventArgs e)
        {
            edit = true;
            Valor();
        }

        private void bSwitch_MouseUp(object sender, MouseEventArgs e)
        {
            edit = false;
            Valor();
        }
    }
}
