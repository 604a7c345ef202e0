namespace DSP_Studio
{
    partial class Ctrl_IconButtonSwitch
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
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Size = new System.Drawing.Size(26, 25);
            this.EnabledChanged += new System.EventHandler(this.Ctrl_IconButtonSwitch_EnabledChanged);
            this.MouseEnter += new System.EventHandler(this.bBoton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.bBoton_MouseLeave);
            this.MouseHover += new System.EventHandler(this.bBoton_MouseHover);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
