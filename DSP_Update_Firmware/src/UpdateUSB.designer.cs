namespace DSP_Update_Firmware
{
    partial class UpdateUSB
    {
        /// <summary>
        /// Variable del sistema para el diseñador
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar el contenido del
        /// método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.log = new System.Windows.Forms.TextBox();
            this.bExit = new System.Windows.Forms.Button();
            this.bFind = new System.Windows.Forms.Button();
            this.bUpdate = new System.Windows.Forms.Button();
            this.taskUpdate = new System.ComponentModel.BackgroundWorker();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.bSTOP = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // log
            // 
            this.log.Location = new System.Drawing.Point(15, 12);
            this.log.Multiline = true;
            this.log.Name = "log";
            this.log.Size = new System.Drawing.Size(403, 168);
            this.log.TabIndex = 1;
            // 
            // bExit
            // 
            this.bExit.Image = global::DSP_Update_Firmware.Properties.Resources.delete2;
            this.bExit.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.bExit.Location = new System.Drawing.Point(313, 186);
            this.bExit.Name = "bExit";
            this.bExit.Size = new System.Drawing.Size(98, 57);
            this.bExit.TabIndex = 2;
            this.bExit.Text = "Exit";
            this.bExit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bExit.UseVisualStyleBackColor = true;
            this.bExit.Click += new System.EventHandler(this.bExit_Click);
            // 
            // bFind
            // 
            this.bFind.Image = global::DSP_Update_Firmware.Properties.Resources.usb32;
            this.bFind.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.bFind.Location = new System.Drawing.Point(19, 186);
            this.bFind.Name = "bFind";
            this.bFind.Size = new System.Drawing.Size(98, 57);
            this.bFind.TabIndex = 3;
            this.bFind.Text = "Find";
            this.bFind.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bFind.UseVisualStyleBackColor = true;
            this.bFind.Click += new System.EventHandler(this.bFind_Click);
            // 
            // bUpdate
            // 
            this.bUpdate.Enabled = false;
            this.bUpdate.Image = global::DSP_Update_Firmware.Properties.Resources.cpu;
            this.bUpdate.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.bUpdate.Location = new System.Drawing.Point(117, 186);
            this.bUpdate.Name = "bUpdate";
            this.bUpdate.Size = new System.Drawing.Size(98, 57);
            this.bUpdate.TabIndex = 4;
            this.bUpdate.Text = "Update";
            this.bUpdate.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bUpdate.UseVisualStyleBackColor = true;
            this.bUpdate.Click += new System.EventHandler(this.bUpdate_Click);
            // 
            // taskUpdate
            // 
            this.taskUpdate.WorkerSupportsCancellation = true;
            this.taskUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.taskUpdate_DoWork);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // bSTOP
            // 
            this.bSTOP.Enabled = false;
            this.bSTOP.Image = global::DSP_Update_Firmware.Properties.Resources.stop;
            this.bSTOP.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.bSTOP.Location = new System.Drawing.Point(215, 186);
            this.bSTOP.Name = "bSTOP";
            this.bSTOP.Size = new System.Drawing.Size(98, 57);
            this.bSTOP.TabIndex = 5;
            this.bSTOP.Text = "Stop";
            this.bSTOP.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bSTOP.UseVisualStyleBackColor = true;
            this.bSTOP.Click += new System.EventHandler(this.bSTOP_Click);
            // 
            // UpdateUSB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 251);
            this.Controls.Add(this.bSTOP);
            this.Controls.Add(this.bUpdate);
            this.Controls.Add(this.bFind);
            this.Controls.Add(this.bExit);
            this.Controls.Add(this.log);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateUSB";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "UpdateUSB";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateUSB_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox log;
        private System.Windows.Forms.Button bExit;
        private System.Windows.Forms.Button bFind;
        private System.Windows.Forms.Button bUpdate;
        private System.ComponentModel.BackgroundWorker taskUpdate;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Button bSTOP;






    }
}
