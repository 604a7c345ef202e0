namespace DSP_Studio
{
	partial class DSP_Copy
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(
                    DSP_Copy
                )
            );

			this.bOK = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.eNombre = new System.Windows.Forms.TextBox();
			this.lName = new System.Windows.Forms.Label();
			this.lAviso = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// bOK
			// 
			this.bOK.Location = new System.Drawing.Point(216, 91);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(75, 23);
			this.bOK.TabIndex = 2;
			this.bOK.Text = "Aceptar";
			this.bOK.UseVisualStyleBackColor = true;
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(297, 91);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 1;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			// 
			// eNombre
			// 
			this.eNombre.Location = new System.Drawing.Point(12, 59);
			this.eNombre.Name = "eNombre";
			this.eNombre.Size = new System.Drawing.Size(360, 20);
			this.eNombre.TabIndex = 0;
			this.eNombre.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.eNombre_KeyPress);
			// 
			// lName
			// 
			this.lName.AutoSize = true;
			this.lName.Location = new System.Drawing.Point(12, 42);
			this.lName.Name = "lName";
			this.lName.Size = new System.Drawing.Size(44, 13);
			this.lName.TabIndex = 24;
			this.lName.Text = "Nombre";
			// 
			// lAviso
			// 
			this.lAviso.AutoSize = true;
			this.lAviso.Font = new System.Drawing.Font(
                "Microsoft Sans Serif",
                10F,
                System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point,
                ((byte)(0))
            );

			this.lAviso.ForeColor = System.Drawing.Color.Red;
			this.lAviso.Location = new System.Drawing.Point(13, 13);
			this.lAviso.Name = "lAviso";
			this.lAviso.Size = new System.Drawing.Size(0, 17);
			this.lAviso.TabIndex = 28;

			// 
			// DSP_Copy
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(389, 129);
			this.Controls.Add(this.lAviso);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.eNombre);
			this.Controls.Add(this.lName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DSP_Copy";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.TextBox eNombre;
		private System.Windows.Forms.Label lName;
		private System.Windows.Forms.Label lAviso;
	}
}
