namespace DSP_Studio
{
    partial class DSP_Configuracion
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Configuracion));
            this.panel1 = new System.Windows.Forms.Panel();
            this.opcCancel = new System.Windows.Forms.Button();
            this.opcOK = new System.Windows.Forms.Button();
            this.tabComs = new System.Windows.Forms.TabPage();
            this.lTimeout = new System.Windows.Forms.Label();
            this.eTimeout = new System.Windows.Forms.TextBox();
            this.cAutoNet = new System.Windows.Forms.CheckBox();
            this.gIPS = new System.Windows.Forms.GroupBox();
            this.lPIMAX = new System.Windows.Forms.Label();
            this.eIPEnd = new System.Windows.Forms.TextBox();
            this.lIPMIN = new System.Windows.Forms.Label();
            this.eIPStart = new System.Windows.Forms.TextBox();
            this.eSocket = new System.Windows.Forms.TextBox();
            this.lNET = new System.Windows.Forms.Label();
            this.tabProgram = new System.Windows.Forms.TabPage();
            this.gAdvanced = new System.Windows.Forms.GroupBox();
            this.cAllPass = new System.Windows.Forms.CheckBox();
            this.cFast = new System.Windows.Forms.CheckBox();
            this.eGrid = new System.Windows.Forms.TextBox();
            this.lGrid = new System.Windows.Forms.Label();
            this.cGrid = new System.Windows.Forms.CheckBox();
            this.cSplash = new System.Windows.Forms.CheckBox();
            this.cLanguage = new System.Windows.Forms.ComboBox();
            this.lLanguage = new System.Windows.Forms.Label();
            this.gProject = new System.Windows.Forms.GroupBox();
            this.rWizard = new System.Windows.Forms.RadioButton();
            this.rBlanc = new System.Windows.Forms.RadioButton();
            this.rUltimo = new System.Windows.Forms.RadioButton();
            this.tabDesktop = new System.Windows.Forms.TabControl();
            this.panel1.SuspendLayout();
            this.tabComs.SuspendLayout();
            this.gIPS.SuspendLayout();
            this.tabProgram.SuspendLayout();
            this.gAdvanced.SuspendLayout();
            this.gProject.SuspendLayout();
            this.tabDesktop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.opcCancel);
            this.panel1.Controls.Add(this.opcOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 286);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 37);
            this.panel1.TabIndex = 1;
            // 
            // opcCancel
            // 
            this.opcCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.opcCancel.Location = new System.Drawing.Point(455, 6);
            this.opcCancel.Name = "opcCancel";
            this.opcCancel.Size = new System.Drawing.Size(75, 23);
            this.opcCancel.TabIndex = 0;
            this.opcCancel.Text = "Cancelar";
            this.opcCancel.UseVisualStyleBackColor = true;
            this.opcCancel.Click += new System.EventHandler(this.opcCancel_Click);
            // 
            // opcOK
            // 
            this.opcOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.opcOK.Location = new System.Drawing.Point(374, 6);
            this.opcOK.Name = "opcOK";
            this.opcOK.Size = new System.Drawing.Size(75, 23);
            this.opcOK.TabIndex = 1;
            this.opcOK.Text = "Aceptar";
            this.opcOK.UseVisualStyleBackColor = true;
            this.opcOK.Click += new System.EventHandler(this.opcOK_Click);
            // 
            // tabComs
            // 
            this.tabComs.Controls.Add(this.lTimeout);
            this.tabComs.Controls.Add(this.eTimeout);
            this.tabComs.Controls.Add(this.cAutoNet);
            this.tabComs.Controls.Add(this.gIPS);
            this.tabComs.Controls.Add(this.eSocket);
            this.tabComs.Controls.Add(this.lNET);
            this.tabComs.Location = new System.Drawing.Point(4, 22);
            this.tabComs.Name = "tabComs";
            this.tabComs.Padding = new System.Windows.Forms.Padding(3);
            this.tabComs.Size = new System.Drawing.Size(534, 260);
            this.tabComs.TabIndex = 3;
            this.tabComs.Text = "Comunicaciones";
            this.tabComs.UseVisualStyleBackColor = true;
            // 
            // lTimeout
            // 
            this.lTimeout.AutoSize = true;
            this.lTimeout.Location = new System.Drawing.Point(207, 163);
            this.lTimeout.Name = "lTimeout";
            this.lTimeout.Size = new System.Drawing.Size(76, 13);
            this.lTimeout.TabIndex = 17;
            this.lTimeout.Text = "Timout Socket";
            // 
            // eTimeout
            // 
            this.eTimeout.Location = new System.Drawing.Point(210, 180);
            this.eTimeout.Name = "eTimeout";
            this.eTimeout.Size = new System.Drawing.Size(100, 20);
            this.eTimeout.TabIndex = 16;
            // 
            // cAutoNet
            // 
            this.cAutoNet.AutoSize = true;
            this.cAutoNet.Location = new System.Drawing.Point(8, 9);
            this.cAutoNet.Name = "cAutoNet";
            this.cAutoNet.Size = new System.Drawing.Size(144, 17);
            this.cAutoNet.TabIndex = 0;
            this.cAutoNet.Text = "Abrir al inciar el programa";
            this.cAutoNet.UseVisualStyleBackColor = true;
            // 
            // gIPS
            // 
            this.gIPS.Controls.Add(this.lPIMAX);
            this.gIPS.Controls.Add(this.eIPEnd);
            this.gIPS.Controls.Add(this.lIPMIN);
            this.gIPS.Controls.Add(this.eIPStart);
            this.gIPS.Location = new System.Drawing.Point(8, 32);
            this.gIPS.Name = "gIPS";
            this.gIPS.Size = new System.Drawing.Size(208, 128);
            this.gIPS.TabIndex = 15;
            this.gIPS.TabStop = false;
            this.gIPS.Text = "Búsqueda";
            // 
            // lPIMAX
            // 
            this.lPIMAX.AutoSize = true;
            this.lPIMAX.Location = new System.Drawing.Point(18, 70);
            this.lPIMAX.Name = "lPIMAX";
            this.lPIMAX.Size = new System.Drawing.Size(91, 13);
            this.lPIMAX.TabIndex = 8;
            this.lPIMAX.Text = "Rango IP Máximo";
            // 
            // eIPEnd
            // 
            this.eIPEnd.Location = new System.Drawing.Point(21, 86);
            this.eIPEnd.Name = "eIPEnd";
            this.eIPEnd.Size = new System.Drawing.Size(173, 20);
            this.eIPEnd.TabIndex = 1;
            // 
            // lIPMIN
            // 
            this.lIPMIN.AutoSize = true;
            this.lIPMIN.Location = new System.Drawing.Point(18, 21);
            this.lIPMIN.Name = "lIPMIN";
            this.lIPMIN.Size = new System.Drawing.Size(90, 13);
            this.lIPMIN.TabIndex = 6;
            this.lIPMIN.Text = "Rango IP Mínimo";
            // 
            // eIPStart
            // 
            this.eIPStart.Location = new System.Drawing.Point(21, 37);
            this.eIPStart.Name = "eIPStart";
            this.eIPStart.Size = new System.Drawing.Size(173, 20);
            this.eIPStart.TabIndex = 0;
            // 
            // eSocket
            // 
            this.eSocket.Location = new System.Drawing.Point(11, 180);
            this.eSocket.Name = "eSocket";
            this.eSocket.Size = new System.Drawing.Size(115, 20);
            this.eSocket.TabIndex = 1;
            // 
            // lNET
            // 
            this.lNET.AutoSize = true;
            this.lNET.Location = new System.Drawing.Point(8, 163);
            this.lNET.Name = "lNET";
            this.lNET.Size = new System.Drawing.Size(176, 13);
            this.lNET.TabIndex = 13;
            this.lNET.Text = "Puerto de comunicaciones (Socket)";
            // 
            // tabProgram
            // 
            this.tabProgram.Controls.Add(this.gAdvanced);
            this.tabProgram.Controls.Add(this.cFast);
            this.tabProgram.Controls.Add(this.eGrid);
            this.tabProgram.Controls.Add(this.lGrid);
            this.tabProgram.Controls.Add(this.cGrid);
            this.tabProgram.Controls.Add(this.cSplash);
            this.tabProgram.Controls.Add(this.cLanguage);
            this.tabProgram.Controls.Add(this.lLanguage);
            this.tabProgram.Controls.Add(this.gProject);
            this.tabProgram.Location = new System.Drawing.Point(4, 22);
            this.tabProgram.Name = "tabProgram";
            this.tabProgram.Padding = new System.Windows.Forms.Padding(3);
            this.tabProgram.Size = new System.Drawing.Size(534, 260);
            this.tabProgram.TabIndex = 0;
            this.tabProgram.Text = "Programa";
            this.tabProgram.UseVisualStyleBackColor = true;
            // 
            // gAdvanced
            // 
            this.gAdvanced.Controls.Add(this.cAllPass);
            this.gAdvanced.Location = new System.Drawing.Point(11, 215);
            this.gAdvanced.Name = "gAdvanced";
            this.gAdvanced.Size = new System.Drawing.Size(515, 39);
            this.gAdvanced.TabIndex = 5;
            this.gAdvanced.TabStop = false;
            this.gAdvanced.Text = "Advanced";
            // 
            // cAllPass
            // 
            this.cAllPass.AutoSize = true;
            this.cAllPass.Location = new System.Drawing.Point(19, 16);
            this.cAllPass.Name = "cAllPass";
            this.cAllPass.Size = new System.Drawing.Size(96, 17);
            this.cAllPass.TabIndex = 2;
            this.cAllPass.Text = "Enable AllPass";
            this.cAllPass.UseVisualStyleBackColor = true;
            this.cAllPass.CheckStateChanged += new System.EventHandler(this.cAllPass_CheckStateChanged);
            this.cAllPass.Validating += new System.ComponentModel.CancelEventHandler(this.cAllPass_Validating);
            // 
            // cFast
            // 
            this.cFast.AutoSize = true;
            this.cFast.Location = new System.Drawing.Point(9, 182);
            this.cFast.Name = "cFast";
            this.cFast.Size = new System.Drawing.Size(102, 17);
            this.cFast.TabIndex = 4;
            this.cFast.Text = "Graficos simples";
            this.cFast.UseVisualStyleBackColor = true;
            // 
            // eGrid
            // 
            this.eGrid.Location = new System.Drawing.Point(171, 156);
            this.eGrid.Name = "eGrid";
            this.eGrid.Size = new System.Drawing.Size(40, 20);
            this.eGrid.TabIndex = 3;
            // 
            // lGrid
            // 
            this.lGrid.AutoSize = true;
            this.lGrid.Location = new System.Drawing.Point(104, 160);
            this.lGrid.Name = "lGrid";
            this.lGrid.Size = new System.Drawing.Size(61, 13);
            this.lGrid.TabIndex = 4;
            this.lGrid.Text = "Separacion";
            // 
            // cGrid
            // 
            this.cGrid.AutoSize = true;
            this.cGrid.Location = new System.Drawing.Point(9, 159);
            this.cGrid.Name = "cGrid";
            this.cGrid.Size = new System.Drawing.Size(78, 17);
            this.cGrid.TabIndex = 2;
            this.cGrid.Text = "Usar GRID";
            this.cGrid.UseVisualStyleBackColor = true;
            // 
            // cSplash
            // 
            this.cSplash.AutoSize = true;
            this.cSplash.Location = new System.Drawing.Point(9, 136);
            this.cSplash.Name = "cSplash";
            this.cSplash.Size = new System.Drawing.Size(81, 17);
            this.cSplash.TabIndex = 1;
            this.cSplash.Text = "Aviso inicial";
            this.cSplash.UseVisualStyleBackColor = true;
            // 
            // cLanguage
            // 
            this.cLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cLanguage.FormattingEnabled = true;
            this.cLanguage.Items.AddRange(new object[] {
            "Castellano",
            "Ingles"});
            this.cLanguage.Location = new System.Drawing.Point(67, 109);
            this.cLanguage.Name = "cLanguage";
            this.cLanguage.Size = new System.Drawing.Size(121, 21);
            this.cLanguage.TabIndex = 0;
            // 
            // lLanguage
            // 
            this.lLanguage.AutoSize = true;
            this.lLanguage.Location = new System.Drawing.Point(8, 112);
            this.lLanguage.Name = "lLanguage";
            this.lLanguage.Size = new System.Drawing.Size(38, 13);
            this.lLanguage.TabIndex = 1;
            this.lLanguage.Text = "Idioma";
            // 
            // gProject
            // 
            this.gProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gProject.Controls.Add(this.rWizard);
            this.gProject.Controls.Add(this.rBlanc);
            this.gProject.Controls.Add(this.rUltimo);
            this.gProject.Location = new System.Drawing.Point(9, 7);
            this.gProject.Name = "gProject";
            this.gProject.Size = new System.Drawing.Size(517, 95);
            this.gProject.TabIndex = 0;
            this.gProject.TabStop = false;
            this.gProject.Text = "Proyecto al iniciar";
            // 
            // rWizard
            // 
            this.rWizard.AutoSize = true;
            this.rWizard.Location = new System.Drawing.Point(7, 68);
            this.rWizard.Name = "rWizard";
            this.rWizard.Size = new System.Drawing.Size(68, 17);
            this.rWizard.TabIndex = 2;
            this.rWizard.Text = "Asistente";
            this.rWizard.UseVisualStyleBackColor = true;
            // 
            // rBlanc
            // 
            this.rBlanc.AutoSize = true;
            this.rBlanc.Location = new System.Drawing.Point(7, 44);
            this.rBlanc.Name = "rBlanc";
            this.rBlanc.Size = new System.Drawing.Size(117, 17);
            this.rBlanc.TabIndex = 1;
            this.rBlanc.Text = "Proyecto en blanco";
            this.rBlanc.UseVisualStyleBackColor = true;
            // 
            // rUltimo
            // 
            this.rUltimo.AutoSize = true;
            this.rUltimo.Location = new System.Drawing.Point(7, 20);
            this.rUltimo.Name = "rUltimo";
            this.rUltimo.Size = new System.Drawing.Size(99, 17);
            this.rUltimo.TabIndex = 0;
            this.rUltimo.Text = "Último Proyecto";
            this.rUltimo.UseVisualStyleBackColor = true;
            // 
            // tabDesktop
            // 
            this.tabDesktop.Controls.Add(this.tabProgram);
            this.tabDesktop.Controls.Add(this.tabComs);
            this.tabDesktop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDesktop.Location = new System.Drawing.Point(0, 0);
            this.tabDesktop.Name = "tabDesktop";
            this.tabDesktop.SelectedIndex = 0;
            this.tabDesktop.Size = new System.Drawing.Size(542, 286);
            this.tabDesktop.TabIndex = 0;
            // 
            // DSP_Configuracion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 323);
            this.ControlBox = false;
            this.Controls.Add(this.tabDesktop);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Configuracion";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuración";
            this.Load += new System.EventHandler(this.DSP_Configuracion_Load);
            this.panel1.ResumeLayout(false);
            this.tabComs.ResumeLayout(false);
            this.tabComs.PerformLayout();
            this.gIPS.ResumeLayout(false);
            this.gIPS.PerformLayout();
            this.tabProgram.ResumeLayout(false);
            this.tabProgram.PerformLayout();
            this.gAdvanced.ResumeLayout(false);
            this.gAdvanced.PerformLayout();
            this.gProject.ResumeLayout(false);
            this.gProject.PerformLayout();
            this.tabDesktop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button opcCancel;
        private System.Windows.Forms.Button opcOK;
        private System.Windows.Forms.TabPage tabComs;
        private System.Windows.Forms.TabPage tabProgram;
        private System.Windows.Forms.CheckBox cSplash;
        private System.Windows.Forms.ComboBox cLanguage;
        private System.Windows.Forms.Label lLanguage;
        private System.Windows.Forms.GroupBox gProject;
        private System.Windows.Forms.RadioButton rWizard;
        private System.Windows.Forms.RadioButton rBlanc;
        private System.Windows.Forms.RadioButton rUltimo;
        private System.Windows.Forms.TabControl tabDesktop;
        private System.Windows.Forms.CheckBox cAutoNet;
        private System.Windows.Forms.GroupBox gIPS;
        private System.Windows.Forms.Label lPIMAX;
        private System.Windows.Forms.TextBox eIPEnd;
        private System.Windows.Forms.Label lIPMIN;
        private System.Windows.Forms.TextBox eIPStart;
        private System.Windows.Forms.TextBox eSocket;
        private System.Windows.Forms.Label lNET;
        private System.Windows.Forms.Label lGrid;
        private System.Windows.Forms.CheckBox cGrid;
        private System.Windows.Forms.TextBox eGrid;
        private System.Windows.Forms.CheckBox cFast;
        private System.Windows.Forms.Label lTimeout;
        private System.Windows.Forms.TextBox eTimeout;
        private System.Windows.Forms.GroupBox gAdvanced;
        private System.Windows.Forms.CheckBox cAllPass;
    }
}
