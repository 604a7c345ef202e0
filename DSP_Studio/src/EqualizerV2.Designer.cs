namespace DSP_Studio
{
    partial class EqualizerV2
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Equalizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "Equalizer";
            this.Size = new System.Drawing.Size(468, 218);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DSP_Equalizer_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DSP_Equalizer_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Equalizer_MouseDown);
            this.MouseHover += new System.EventHandler(this.Equalizer_MouseHover);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Equalizer_MouseUp);
            this.ResumeLayout(false);

        }
    }
}
