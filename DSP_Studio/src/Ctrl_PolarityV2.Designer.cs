namespace DSP_Studio
{
    partial class Ctrl_PolarityV2
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ctrl_PolarityV2));
            this.bSwitch = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bSwitch
            // 
            this.bSwitch.BackColor = System.Drawing.Color.Transparent;
            this.bSwitch.FlatAppearance.BorderSize = 0;
            this.bSwitch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSwitch.ForeColor = System.Drawing.Color.Transparent;
            this.bSwitch.Image = ((System.Drawing.Image)(resources.GetObject("bSwitch.Image")));
            this.bSwitch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.bSwitch.Location = new System.Drawing.Point(136, 10);
            this.bSwitch.Margin = new System.Windows.Forms.Padding(0);
            this.bSwitch.Name = "bSwitch";
            this.bSwitch.Size = new System.Drawing.Size(56, 20);
            this.bSwitch.TabIndex = 0;
            this.bSwitch.UseVisualStyleBackColor = false;
            this.bSwitch.Click += new System.EventHandler(this.bSwitch_Click);
            this.bSwitch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bSwitch_MouseDown);
            this.bSwitch.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bSwitch_MouseMove);
            this.bSwitch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bSwitch_MouseUp);
            // 
            // Ctrl_PolarityV2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.bSwitch);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Ctrl_PolarityV2";
            this.Size = new System.Drawing.Size(249, 40);
            this.Load += new System.EventHandler(this.Ctrl_Polarity_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Ctrl_Polarity_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bSwitch;
    }
}
