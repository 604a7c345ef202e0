using System;
using System.Windows.Forms;

namespace DSP_Studio
{
    public class Ctrl_LimiterV2 : UserControl
    {

        public Cajas cajas;
        public Configuracion config;
        public int IdCaja;
        string m_Title;
        int m_Pos;
        int slider;

        System.Drawing.SolidBrush sbTitle, sbVal, sbLabel;
        System.Drawing.Font fval, flabel;

        #region Constructor

        public Ctrl_LimiterV2()
        {
            config = null;
            cajas = null;
            m_Title = "LIMITER";
            m_Pos = 0;
            slider = 0;
            fval = new System.Drawing.Font("Arial", 8);
            flabel= new System.Drawing.Font("Arial", 7);
            sbTitle = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            sbVal = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            sbLabel = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            InitializeComponent();
        }

        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
            this.BackgroundImage = DSP_Studio.Properties.Resources.LIMITER_V2;
            if (config.loc == "esES")
            {
                this.BackgroundImage = DSP_Studio.Properties.Resources.LIMITER_V2_ES;
            }
        }

        public virtual void Localize()
        {
            SuspendLayout();
            if (config != null)
            {
                m_Title = config.Localize.Text("Limiter");
            }
            m_Title = m_Title.ToUpper();
            ResumeLayout();
        }

        #endregion

        #region Pintar

        private void Ctrl_Limiter_Load(object sender, EventArgs e)
        {
            Localize();
        }

        private void Ctrl_Limiter_Paint(object sender, PaintEventArgs e)
        {
            int x = this.Width / 2;
            string snum = string.Format("{0:0.0}", -m_Pos * 0.5);
            if (!string.IsNullOrEmpty(snum)) e.Graphics.DrawString(snum, fval, sbVal, x - e.Graphics.MeasureString(snum, fval).Width / 2, 28);
            float escala = (255 - 137) / (1 * 48f);
            e.Graphics.DrawImageUnscaledAndClipped(Img.Images[0], new System.Drawing.Rectangle(x - 4, 57, 10, (int)(3 + m_Pos * escala)));
            e.Graphics.DrawImage(ImgS.Images[0], x - 12 , 47 + m_Pos * escala, 25, 26);
        }

        [System.ComponentModel.Description("Limiter")]
        public double Limiter
        {
            get
            {
                return (double)(m_Pos) * -0.5;
            }

            set
            {
                m_Pos = (int)(value / (-0.5));
                Invalidate();
            }
        }

        [System.ComponentModel.Description("LimiterRaw")]
        public int LimiterRaw
        {
            get
            {
                return m_Pos;
            }

            set
            {
                m_Pos = value;
                Invalidate();
            }
        }

        void Detectar_Slider(int _x, int _y)
        {
            if (slider == 0)
            {
                int s = 0;
                if (_x > 17 && _x < 43 && _y > 47 && _y < (47 + 48 * 3)) s = 1;
                slider = s;
            }
        }

        int Calc(int _y)
        {
            float escala = (255 - 137) / (1 * 48f);
            if (slider == 1)
            {
                int old_pos = m_Pos;
                if (_y < (60 + 0)) m_Pos = 0;
                else if (_y > (178 + 0)) m_Pos = 48;
                else
                {
                    float x;
                    x = _y - 60 - 0;
                    m_Pos = (int)(x / escala);
                }
                if (m_Pos > 48) m_Pos = 48;
                if (old_pos != m_Pos) return 1;
            }
            return 0;
        }

        void Update_Pos(int _y)
        {
            if (Calc(_y) == 1)
            {
                if (cajas != null)
                {
                    float x = m_Pos * -0.5f;
                    cajas.Control_Vars_EditorV2(Cajas.idVars.LimiterLow, x);
                }
                Invalidate();
            }
        }

        //Mouse stuff

        int mX, mY;
        
        
        private void Ctrl_Limiter_MouseDown(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            Detectar_Slider(e.X, e.Y);
            slider = 1;
            Update_Pos(e.Y);
        }

        private void Ctrl_Limiter_MouseMove(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            if (slider == 1) Update_Pos(e.Y);
        }

        private void Ctrl_Limiter_MouseUp(object sender, MouseEventArgs e)
        {
            mX = e.X;
            mY = e.Y;
            if (slider == 1) { Update_Pos(e.Y); slider = 0; }
        }
        
        private void Ctrl_Limiter_DoubleClick(object sender, EventArgs e)
        {
            Detectar_Slider(mX, mY);
            if (slider == 1)
            {
                if (cajas != null)
                {
                    m_Pos = 0;
                    float x = m_Pos * -0.5f;
                    cajas.Control_Vars_EditorV2(Cajas.idVars.LimiterLow, x);
                }
                Invalidate();
            }
            slider = 0;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_LimiterV2));
            this.Img = new System.Windows.Forms.ImageList(this.components);
            this.ImgS = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // Img
            // 
            this.Img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Img.ImageStream")));
            this.Img.TransparentColor = System.Drawing.Color.Transparent;
            this.Img.Images.SetKeyName(0, "Increase bar_limiter.png");
            // 
            // ImgS
            // 
            this.ImgS.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgS.ImageStream")));
            this.ImgS.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgS.Images.SetKeyName(0, "Button.png");
            // 
            // Ctrl_LimiterV2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.LIMITER_V2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_LimiterV2";
            this.Size = new System.Drawing.Size(106, 225);
            this.Load += new System.EventHandler(this.Ctrl_Limiter_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ctrl_Limiter_Paint);
            this.DoubleClick += new System.EventHandler(this.Ctrl_Limiter_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Limiter_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Limiter_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Limiter_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private ImageList Img;
        private ImageList ImgS;


        #endregion

    }

}
