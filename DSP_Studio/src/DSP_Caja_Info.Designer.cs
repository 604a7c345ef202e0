namespace DSP_Studio
{
    partial class DSP_Caja_Info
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Caja_Info));
            this.bExit = new System.Windows.Forms.Button();
            this.lID = new System.Windows.Forms.Label();
            this.eID = new System.Windows.Forms.TextBox();
            this.eVersion = new System.Windows.Forms.TextBox();
            this.lVersion = new System.Windows.Forms.Label();
            this.bHelp = new System.Windows.Forms.Button();
            this.bPDF = new System.Windows.Forms.Button();
            this.bID = new System.Windows.Forms.Button();
            this.eDriver = new System.Windows.Forms.TextBox();
            this.lDriver = new System.Windows.Forms.Label();
            this.bGrupo = new System.Windows.Forms.Button();
            this.eGrupo = new System.Windows.Forms.TextBox();
            this.lGrupo = new System.Windows.Forms.Label();
            this.bReload = new System.Windows.Forms.Button();
            this.lLink = new System.Windows.Forms.Label();
            this.bLink = new System.Windows.Forms.Button();
            this.bID_DEL = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bExit
            // 
            this.bExit.Location = new System.Drawing.Point(188, 226);
            this.bExit.Name = "bExit";
            this.bExit.Size = new System.Drawing.Size(55, 23);
            this.bExit.TabIndex = 0;
            this.bExit.Text = "Salir";
            this.bExit.UseVisualStyleBackColor = true;
            this.bExit.Click += new System.EventHandler(this.bExit_Click);
            // 
            // lID
            // 
            this.lID.AutoSize = true;
            this.lID.Location = new System.Drawing.Point(13, 8);
            this.lID.Name = "lID";
            this.lID.Size = new System.Drawing.Size(18, 13);
            this.lID.TabIndex = 18;
            this.lID.Text = "ID";
            // 
            // eID
            // 
            this.eID.Location = new System.Drawing.Point(12, 25);
            this.eID.Name = "eID";
            this.eID.ReadOnly = true;
            this.eID.Size = new System.Drawing.Size(170, 20);
            this.eID.TabIndex = 1;
            // 
            // eVersion
            // 
            this.eVersion.Location = new System.Drawing.Point(11, 117);
            this.eVersion.Name = "eVersion";
            this.eVersion.ReadOnly = true;
            this.eVersion.Size = new System.Drawing.Size(232, 20);
            this.eVersion.TabIndex = 5;
            // 
            // lVersion
            // 
            this.lVersion.AutoSize = true;
            this.lVersion.Location = new System.Drawing.Point(13, 100);
            this.lVersion.Name = "lVersion";
            this.lVersion.Size = new System.Drawing.Size(42, 13);
            this.lVersion.TabIndex = 20;
            this.lVersion.Text = "Version";
            // 
            // bHelp
            // 
            this.bHelp.Location = new System.Drawing.Point(128, 226);
            this.bHelp.Name = "bHelp";
            this.bHelp.Size = new System.Drawing.Size(54, 23);
            this.bHelp.TabIndex = 11;
            this.bHelp.Text = "Ayuda";
            this.bHelp.UseVisualStyleBackColor = true;
            this.bHelp.Click += new System.EventHandler(this.bHelp_Click);
            // 
            // bPDF
            // 
            this.bPDF.Location = new System.Drawing.Point(188, 190);
            this.bPDF.Name = "bPDF";
            this.bPDF.Size = new System.Drawing.Size(55, 23);
            this.bPDF.TabIndex = 9;
            this.bPDF.Text = "PDF";
            this.bPDF.UseVisualStyleBackColor = true;
            this.bPDF.Visible = false;
            this.bPDF.Click += new System.EventHandler(this.bPDF_Click);
            // 
            // bID
            // 
            this.bID.Location = new System.Drawing.Point(189, 23);
            this.bID.Name = "bID";
            this.bID.Size = new System.Drawing.Size(24, 23);
            this.bID.TabIndex = 2;
            this.bID.Text = "...";
            this.bID.UseVisualStyleBackColor = true;
            this.bID.Click += new System.EventHandler(this.bID_Click);
            // 
            // eDriver
            // 
            this.eDriver.Location = new System.Drawing.Point(11, 69);
            this.eDriver.Name = "eDriver";
            this.eDriver.ReadOnly = true;
            this.eDriver.Size = new System.Drawing.Size(232, 20);
            this.eDriver.TabIndex = 4;
            // 
            // lDriver
            // 
            this.lDriver.AutoSize = true;
            this.lDriver.Location = new System.Drawing.Point(13, 52);
            this.lDriver.Name = "lDriver";
            this.lDriver.Size = new System.Drawing.Size(61, 13);
            this.lDriver.TabIndex = 25;
            this.lDriver.Text = "Controlador";
            // 
            // bGrupo
            // 
            this.bGrupo.Location = new System.Drawing.Point(219, 157);
            this.bGrupo.Name = "bGrupo";
            this.bGrupo.Size = new System.Drawing.Size(24, 23);
            this.bGrupo.TabIndex = 7;
            this.bGrupo.Text = "...";
            this.bGrupo.UseVisualStyleBackColor = true;
            this.bGrupo.Click += new System.EventHandler(this.bGrupo_Click);
            // 
            // eGrupo
            // 
            this.eGrupo.Location = new System.Drawing.Point(11, 159);
            this.eGrupo.Name = "eGrupo";
            this.eGrupo.ReadOnly = true;
            this.eGrupo.Size = new System.Drawing.Size(202, 20);
            this.eGrupo.TabIndex = 6;
            // 
            // lGrupo
            // 
            this.lGrupo.AutoSize = true;
            this.lGrupo.Location = new System.Drawing.Point(13, 142);
            this.lGrupo.Name = "lGrupo";
            this.lGrupo.Size = new System.Drawing.Size(36, 13);
            this.lGrupo.TabIndex = 27;
            this.lGrupo.Text = "Grupo";
            // 
            // bReload
            // 
            this.bReload.Location = new System.Drawing.Point(11, 226);
            this.bReload.Name = "bReload";
            this.bReload.Size = new System.Drawing.Size(54, 23);
            this.bReload.TabIndex = 10;
            this.bReload.Text = "Reload";
            this.bReload.UseVisualStyleBackColor = true;
            this.bReload.Click += new System.EventHandler(this.bReload_Click);
            // 
            // lLink
            // 
            this.lLink.AutoSize = true;
            this.lLink.Location = new System.Drawing.Point(13, 195);
            this.lLink.Name = "lLink";
            this.lLink.Size = new System.Drawing.Size(27, 13);
            this.lLink.TabIndex = 31;
            this.lLink.Text = "Link";
            // 
            // bLink
            // 
            this.bLink.Location = new System.Drawing.Point(73, 190);
            this.bLink.Name = "bLink";
            this.bLink.Size = new System.Drawing.Size(24, 23);
            this.bLink.TabIndex = 8;
            this.bLink.Text = "X";
            this.bLink.UseVisualStyleBackColor = true;
            this.bLink.Click += new System.EventHandler(this.bLink_Click);
            // 
            // bID_DEL
            // 
            this.bID_DEL.Location = new System.Drawing.Point(217, 23);
            this.bID_DEL.Name = "bID_DEL";
            this.bID_DEL.Size = new System.Drawing.Size(24, 23);
            this.bID_DEL.TabIndex = 3;
            this.bID_DEL.Text = "X";
            this.bID_DEL.UseVisualStyleBackColor = true;
            this.bID_DEL.Click += new System.EventHandler(this.bID_DEL_Click);
            // 
            // DSP_Caja_Info
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(253, 256);
            this.Controls.Add(this.bID_DEL);
            this.Controls.Add(this.bLink);
            this.Controls.Add(this.lLink);
            this.Controls.Add(this.bReload);
            this.Controls.Add(this.bGrupo);
            this.Controls.Add(this.eGrupo);
            this.Controls.Add(this.lGrupo);
            this.Controls.Add(this.eDriver);
            this.Controls.Add(this.lDriver);
            this.Controls.Add(this.bID);
            this.Controls.Add(this.bPDF);
            this.Controls.Add(this.bHelp);
            this.Controls.Add(this.eVersion);
            this.Controls.Add(this.lVersion);
            this.Controls.Add(this.eID);
            this.Controls.Add(this.lID);
            this.Controls.Add(this.bExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Caja_Info";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button bExit;
        private System.Windows.Forms.Label lID;
        private System.Windows.Forms.TextBox eID;
        private System.Windows.Forms.TextBox eVersion;
        private System.Windows.Forms.Label lVersion;
        private System.Windows.Forms.Button bHelp;
        private System.Windows.Forms.Button bPDF;
        private System.Windows.Forms.Button bID;
        private System.Windows.Forms.TextBox eDriver;
        private System.Windows.Forms.Label lDriver;
        private System.Windows.Forms.Button bGrupo;
        private System.Windows.Forms.TextBox eGrupo;
        private System.Windows.Forms.Label lGrupo;
        private System.Windows.Forms.Button bReload;
        private System.Windows.Forms.Label lLink;
        private System.Windows.Forms.Button bLink;
        private System.Windows.Forms.Button bID_DEL;
    }
}
