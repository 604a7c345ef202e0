namespace DSP_Studio
{
    partial class Equalizer
    {
        /// <summary>
        /// Variable del diseñador necesaria.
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

        #endregion
    }
}
