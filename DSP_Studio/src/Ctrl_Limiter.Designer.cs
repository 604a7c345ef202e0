using System;
using System.Windows.Forms;

namespace DSP_Studio
{
    public class Ctrl_Limiter : UserControl
    {

        public Cajas cajas;
        public Configuracion config;
        public int IdCaja;
        string m_Title;
        int m_Low_Pos;
        string m_Low_Text;
        int sl,sr;
        int slider;
        int m_High_Pos;
        string m_High_Text;

        System.Drawing.SolidBrush sbTitle, sbVal, sbLabel;
        System.Drawing.Font fval, flabel;

        #region Constructor

        public Ctrl_Limiter()
        {
            config = null;
            cajas = null;
            m_Title = "LIMITER";
            m_High_Text = "HIGH";
            m_Low_Text = "LOW";
            m_Low_Pos = 0;
            m_High_Pos = 0;
            sr = 0;
            sl = 0;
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
        }

        public virtual void Localize()
        {
            SuspendLayout();
            if (config != null)
            {
                m_Title =config.Localize.Text("Limiter");
                m_High_Text = config.Localize.Text("High");
                m_Low_Text = config.Localize.Text("Low");
            }
            m_Title = m_Title.ToUpper();
            m_High_Text = m_High_Text.ToUpper();
            m_Low_Text = m_Low_Text.ToUpper();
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
            string s;
            s = m_Title;
            if (!string.IsNullOrEmpty(s)) e.Graphics.DrawString(s, Font, sbTitle, Width / 2 - e.Graphics.MeasureString(s, Font).Width / 2, 2);
            s = m_Low_Text;
            if (!string.IsNullOrEmpty(s)) e.Graphics.DrawString(s, flabel, sbLabel, 30 - e.Graphics.MeasureString(s, flabel).Width / 2, 16);
            s = m_High_Text;
            if (!string.IsNullOrEmpty(s)) e.Graphics.DrawString(s, flabel, sbLabel, 77 - e.Graphics.MeasureString(s, flabel).Width / 2, 16);
            string snum = string.Format("{0:0.0}", -m_Low_Pos * 0.5);
            if (!string.IsNullOrEmpty(snum)) e.Graphics.DrawString(snum, fval , sbVal, 30 - e.Graphics.MeasureString(snum, fval).Width / 2, 28);
            snum = string.Format("{0:0.0}", -m_High_Pos * 0.5);
            if (!string.IsNullOrEmpty(snum)) e.Graphics.DrawString(snum, fval , sbVal, 77 - e.Graphics.MeasureString(snum, fval).Width / 2, 28);
            e.Graphics.DrawImageUnscaledAndClipped(Img.Images[0], new System.Drawing.Rectangle(25, 57, 10, 3 + m_Low_Pos * 3));
            e.Graphics.DrawImage(ImgS.Images[0], 17, 47 + m_Low_Pos * 3, 25, 26);
            e.Graphics.DrawImageUnscaledAndClipped(Img.Images[0], new System.Drawing.Rectangle(72, 57, 10, 3 + m_High_Pos * 3));
            e.Graphics.DrawImage(ImgS.Images[0], 64, 47 + m_High_Pos * 3, 25, 26);
        }
        

        [System.ComponentModel.Description("Limiter Low")]
        public  double LimiterL
        {
            get
            {
                return (double)(m_Low_Pos)*-0.5;
            }

            set
            {
                m_Low_Pos =(int)(value / (- 0.5));
                Invalidate();
            }
        }

        [System.ComponentModel.Description("Limiter High")]
        public double LimiterH
        {
            get
            {
                return (double)(m_High_Pos) * -0.5;
            }

            set
            {
                m_High_Pos = (int)(value / (-0.5));
                Invalidate();
            }
        }

        void Detectar_Slider(int _x, int _y)
        {
            if (sr == 0)
            {
                int s =0;
                if ( _x>17 && _x<43 && _y > 47 && _y < (47+48*3 ) ) s=1;
                sl = s;
            }
            if (sl == 0)
            {
                int s = 0;
                if (_x > 64 && _x < 90 && _y > 47 && _y < (47 + 48 * 3)) s = 1;
                sr = s;
            }
        }

        int Calc_Low(int _y)
        {
            if (sl == 1)
            {
                int old_pos = m_Low_Pos;
                if (_y < (60 + 0)) m_Low_Pos = 0;
                else if (_y > (178 + 0)) m_Low_Pos = 40;
                else
                {
                    int x;
                    x = _y - 60 - 0;
                    m_Low_Pos = x / 3;
                }
                if (m_Low_Pos > 40) m_Low_Pos = 40;
                if (old_pos != m_Low_Pos) return 1;
            }
            return 0;
        }

        int Calc_High(int _y)
        {
            if (sr == 1)
            {
                int old_pos = m_High_Pos;
                if (_y < (60 + 0)) m_High_Pos = 0;
                else if (_y > (178 + 0)) m_High_Pos = 40;
                else
                {
                    int x;
                    x = _y - 60 - 0;
                    m_High_Pos = x / 3;
                }
                if (m_High_Pos > 40) m_High_Pos = 40;
                if (old_pos != m_High_Pos) return 1;
            }
            return 0;
        }

        void Update_Pos( int _y )
        {
            if (Calc_Low(_y) == 1)
            {
                if (cajas != null) {
                    float x = m_Low_Pos * -0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.LimiterLow, x);
                }
                Invalidate();
            }
            if (Calc_High(_y) == 1)
            {
                if (cajas != null)
                {
                    float x = m_High_Pos * -0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.LimiterHigh, x);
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
            Detectar_Slider(e.X,e.Y);
            if (sl == 1 || sr == 1)
            {
                slider = 1;
                Update_Pos(e.Y);
            }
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
            if (slider == 1) { Update_Pos(e.Y); slider = sl = sr = 0; }
        }
        
        private void Ctrl_Limiter_DoubleClick(object sender, EventArgs e)
        {
            Detectar_Slider(mX, mY);
            if(sl==1)
            {
                if (cajas != null)
                {
                    m_Low_Pos = 0;
                    float x = m_Low_Pos * -0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.LimiterLow, x);
                }
                Invalidate();
            }
            if(sr==1)
            {
                if (cajas != null)
                {
                    m_High_Pos = 0;
                    float x = m_High_Pos * -0.5f;
                    cajas.Control_Vars_Editor(Cajas.idVars.LimiterHigh, x);
                }
                Invalidate();
            }
            slider = sl =sr = 0;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_Limiter));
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
            // Ctrl_Limiter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_Limiter";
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
