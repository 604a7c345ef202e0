namespace DSP_Studio
{
    partial class Ctrl_Gain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_Gain));
            this.Img = new System.Windows.Forms.ImageList(this.components);
            this.ImgS = new System.Windows.Forms.ImageList(this.components);
            this.ImgB = new System.Windows.Forms.ImageList(this.components);
            this.bMuteH = new System.Windows.Forms.PictureBox();
            this.bMuteL = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.bMuteH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMuteL)).BeginInit();
            this.SuspendLayout();
            // 
            // Img
            // 
            this.Img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Img.ImageStream")));
            this.Img.TransparentColor = System.Drawing.Color.Transparent;
            this.Img.Images.SetKeyName(0, "Increase bar_limiter.png");
            this.Img.Images.SetKeyName(1, "Increase bar_gain.png");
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
            // bMuteH
            // 
            this.bMuteH.Location = new System.Drawing.Point(62, 197);
            this.bMuteH.Margin = new System.Windows.Forms.Padding(0);
            this.bMuteH.Name = "bMuteH";
            this.bMuteH.Size = new System.Drawing.Size(26, 25);
            this.bMuteH.TabIndex = 1;
            this.bMuteH.TabStop = false;
            this.bMuteH.Click += new System.EventHandler(this.bMuteH_Click);
            // 
            // bMuteL
            // 
            this.bMuteL.Location = new System.Drawing.Point(18, 197);
            this.bMuteL.Margin = new System.Windows.Forms.Padding(0);
            this.bMuteL.Name = "bMuteL";
            this.bMuteL.Size = new System.Drawing.Size(26, 25);
            this.bMuteL.TabIndex = 2;
            this.bMuteL.TabStop = false;
            this.bMuteL.Click += new System.EventHandler(this.bMuteL_Click);
            // 
            // Ctrl_Gain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.bMuteL);
            this.Controls.Add(this.bMuteH);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_Gain";
            this.Size = new System.Drawing.Size(106, 225);
            this.Load += new System.EventHandler(this.Ctrl_Gain_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ctrl_Gain_Paint);
            this.DoubleClick += new System.EventHandler(this.Ctrl_Gain_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Gain_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Gain_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Ctrl_Gain_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.bMuteH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMuteL)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList Img;
        private System.Windows.Forms.ImageList ImgS;
        private System.Windows.Forms.ImageList ImgB;
        private System.Windows.Forms.PictureBox bMuteH;
        private System.Windows.Forms.PictureBox bMuteL;
    }
}
