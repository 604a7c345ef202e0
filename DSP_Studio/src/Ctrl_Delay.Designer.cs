namespace DSP_Studio
{
    partial class Ctrl_Delay
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_Delay));
            this.ImgS = new System.Windows.Forms.ImageList(this.components);
            this.Img = new System.Windows.Forms.ImageList(this.components);
            this.timerDelay = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // ImgS
            // 
            this.ImgS.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImgS.ImageStream")));
            this.ImgS.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgS.Images.SetKeyName(0, "Button.png");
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
            // Ctrl_Delay
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.Delay_background_settings;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial Black", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Name = "Ctrl_Delay";
            this.Size = new System.Drawing.Size(249, 85);
            this.Load += new System.EventHandler(this.GaugeAudioH_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GaugeDelay_V2_Paint);
            this.DoubleClick += new System.EventHandler(this.Ctrl_Delay_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GaugeDelay_V2_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GaugeDelay_V2_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GaugeDelay_V2_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ImageList ImgS;
        private System.Windows.Forms.ImageList Img;
        private System.Windows.Forms.Timer timerDelay;
    }
}
