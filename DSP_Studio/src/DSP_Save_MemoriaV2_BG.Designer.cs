namespace DSP_Studio
{
    public partial class DSP_Save_MemoriaV2_BG
    {
        private System.ComponentModel.IContainer components = null;
        public System.ComponentModel.BackgroundWorker bgSave;
        public System.Windows.Forms.ProgressBar progressBar;
        public System.Windows.Forms.Label lProgress;
        public System.Windows.Forms.Button bCancel;
        public System.Windows.Forms.Button bPause;
        public System.Windows.Forms.ProgressBar progressBarMaq;
        public System.Windows.Forms.Label lProgressMaq;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Save_Memoria_BG));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lProgress = new System.Windows.Forms.Label();
            this.bCancel = new System.Windows.Forms.Button();
            this.bPause = new System.Windows.Forms.Button();
            this.progressBarMaq = new System.Windows.Forms.ProgressBar();
            this.lProgressMaq = new System.Windows.Forms.Label();
            this.bgSave = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(4, 64);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(280, 20);
            this.progressBar.TabIndex = 7;
            // 
            // lProgress
            // 
            this.lProgress.AutoSize = true;
            this.lProgress.Location = new System.Drawing.Point(1, 45);
            this.lProgress.Name = "lProgress";
            this.lProgress.Size = new System.Drawing.Size(49, 13);
            this.lProgress.TabIndex = 6;
            this.lProgress.Text = "Progreso";
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(209, 90);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 0;
            this.bCancel.Text = "Cancelar";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.opcCancel_Click);
            // 
            // bPause
            // 
            this.bPause.Location = new System.Drawing.Point(128, 90);
            this.bPause.Name = "bPause";
            this.bPause.Size = new System.Drawing.Size(75, 23);
            this.bPause.TabIndex = 1;
            this.bPause.Text = "Pausa";
            this.bPause.UseVisualStyleBackColor = true;
            this.bPause.Visible = false;
            this.bPause.Click += new System.EventHandler(this.bPause_Click);
            // 
            // progressBarMaq
            // 
            this.progressBarMaq.ForeColor = System.Drawing.Color.YellowGreen;
            this.progressBarMaq.Location = new System.Drawing.Point(4, 20);
            this.progressBarMaq.Name = "progressBarMaq";
            this.progressBarMaq.Size = new System.Drawing.Size(280, 20);
            this.progressBarMaq.TabIndex = 8;
            // 
            // lProgressMaq
            // 
            this.lProgressMaq.AutoSize = true;
            this.lProgressMaq.Location = new System.Drawing.Point(1, 4);
            this.lProgressMaq.Name = "lProgressMaq";
            this.lProgressMaq.Size = new System.Drawing.Size(49, 13);
            this.lProgressMaq.TabIndex = 9;
            this.lProgressMaq.Text = "Progreso";
            // 
            // bgSave
            // 
            this.bgSave.WorkerReportsProgress = true;
            this.bgSave.WorkerSupportsCancellation = true;
            this.bgSave.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgSave_DoWork);
            this.bgSave.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgSave_ProgressChanged);
            // 
            // DSP_Save_MemoriaV2_BG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 119);
            this.Controls.Add(this.lProgressMaq);
            this.Controls.Add(this.progressBarMaq);
            this.Controls.Add(this.bPause);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Save_Memoria_BG";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DSP_Save_Memoria_BG_FormClosed);
            this.Load += new System.EventHandler(this.DSP_Save_Memoria_BG_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
