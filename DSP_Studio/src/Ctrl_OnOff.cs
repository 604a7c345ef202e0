/*
 * Shows an on/off switch: the title with its state in brackets, and a button docked at the right
 * whose image sits left or right over a gray or orange line. The state lives in m_positive and is
 * set through Positive, by clicking the button, or by dragging across it. uv holds the state last
 * handed to a repaint, and Valor invalidates only when the two differ. The Click handler relies on
 * the flags the MouseDown and MouseMove handlers set.
 */
using System;
using System.Windows.Forms;

namespace DSP_Studio
{
        public class Ctrl_OnOff : UserControl
    {

        string m_Title;
        System.Drawing.Font fval;
        bool m_positive;
        System.Drawing.SolidBrush sbTitle;
        /// <summary>
        /// State that Valor last repainted for; kept as the opposite of m_positive whenever a
        /// repaint must be forced.
        /// </summary>
        bool uv;
        bool edit;
        /// <summary>
        /// State captured at MouseDown, so a plain click can toggle from it even after MouseMove
        /// has already changed m_positive.
        /// </summary>
        bool downState;
        int downX;
        bool dragged;
        

        #region Constructor

        public Ctrl_OnOff()
        {
            fval = new System.Drawing.Font("Arial", 8);
            sbTitle = new System.Drawing.SolidBrush(System.Drawing.Color.Orange);
            m_Title = "Polarity";
            // m_positive starts false, so uv starts true and the first Valor call repaints.
            uv = !m_positive;
            InitializeComponent();
        }

        public virtual void Localize()
        {
            SuspendLayout();
            m_Title = m_Title.ToUpper();
            ResumeLayout();
        }

        #endregion

        #region Propiedades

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
                Invalidate();
            }
        }

        [System.ComponentModel.Description("Positive")]
        public bool Positive
        {
            get
            {
                return m_positive;
            }

            set
            {
                m_positive = value;
                // Positive repaints at once, so uv is reset to the opposite to keep Valor from
                // skipping a later real change.
                uv = !m_positive;
                Invalidate();
            }
        }

        #endregion

        #region Pintar

        private void Ctrl_Polarity_Paint(object sender, PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(m_Title))
            {
                // Before Localize runs this reads "Polarity (OFF)"; after Load it reads "POLARITY
                // (OFF)". A title given through Title is not uppercased.
                string s = m_Title + " (" + (m_positive ? "ON" : "OFF") + ")";
                e.Graphics.DrawString(s, Font, sbTitle, 0, Height / 2 - e.Graphics.MeasureString(s, Font).Height / 2);
            }
            // With the 56-pixel button in the 128-pixel control, the line runs from x=80 to x=120
            // under the transparent button. ImageAlign is set during painting so the knob image
            // follows the state.
            if (m_positive)
            { e.Graphics.DrawLine(System.Drawing.Pens.Orange, Width - bSwitch.Width + 8, Height / 2, Width - 8, Height / 2); bSwitch.ImageAlign = System.Drawing.ContentAlignment.MiddleRight; }
            else { e.Graphics.DrawLine(System.Drawing.Pens.Gray, Width - bSwitch.Width + 8, Height / 2, Width - 8, Height / 2); bSwitch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft; }
        }

        private void Ctrl_Polarity_Load(object sender, EventArgs e)
        {
            // Colors with zero alpha stop the flat button from drawing a border or hover and press
            // fills.
            bSwitch.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            bSwitch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            bSwitch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            bSwitch.FlatAppearance.BorderSize = 0;
            bSwitch.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);

            Localize();
        }

        void Valor()
        {
            if (uv != m_positive) { Invalidate(); uv = m_positive; }
        }

        private void bSwitch_Click(object sender, EventArgs e)
        {
            // Click fires after MouseUp; a drag already set the state, so only a plain click toggles.
            if (!dragged) m_positive = !downState;
            Valor();
        }

        private void bSwitch_MouseMove(object sender, MouseEventArgs e)
        {
            if (edit)
            {
                if (e.X != downX) dragged = true;
                // Any pointer movement while pressed picks the state from the half the pointer is
                // in: with width 56, x=30 gives on and x=28 gives off.
                if (e.X > bSwitch.Width / 2) { m_positive = true; Valor(); }
                else { m_positive = false; Valor(); }
            }
        }

        private void bSwitch_MouseDown(object sender, MouseEventArgs e)
        {
            edit = true;
            downState = m_positive;
            downX = e.X;
            dragged = false;
            Valor();
        }

        /// <summary>
        /// Clearing edit ends drag tracking, so later moves no longer change the state.
        /// </summary>
        private void bSwitch_MouseUp(object sender, MouseEventArgs e)
        {
            edit = false;
            Valor();
        }

        #endregion

        #region Diseñador de componentes

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_OnOff));
            this.bSwitch = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bSwitch
            // 
            this.bSwitch.BackColor = System.Drawing.Color.Transparent;
            this.bSwitch.Dock = System.Windows.Forms.DockStyle.Right;
            this.bSwitch.FlatAppearance.BorderSize = 0;
            this.bSwitch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSwitch.ForeColor = System.Drawing.Color.Transparent;
            this.bSwitch.Image = ((System.Drawing.Image)(resources.GetObject("bSwitch.Image")));
            this.bSwitch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bSwitch.Location = new System.Drawing.Point(72, 0);
            this.bSwitch.Margin = new System.Windows.Forms.Padding(0);
            this.bSwitch.Name = "bSwitch";
            this.bSwitch.Size = new System.Drawing.Size(56, 21);
            this.bSwitch.TabIndex = 0;
            this.bSwitch.UseVisualStyleBackColor = false;
            this.bSwitch.Click += new System.EventHandler(this.bSwitch_Click);
            this.bSwitch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bSwitch_MouseDown);
            this.bSwitch.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bSwitch_MouseMove);
            this.bSwitch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bSwitch_MouseUp);
            // 
            // Ctrl_OnOff
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.bSwitch);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_OnOff";
            this.Size = new System.Drawing.Size(128, 21);
            this.Load += new System.EventHandler(this.Ctrl_Polarity_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ctrl_Polarity_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Button bSwitch;


        #endregion


    }

}
