namespace DSP_Studio
{
    partial class wizSave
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

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizSave));
            this.bCancel = new IconButtonVista();
            this.bSave = new IconButtonVista();
            this.bSaveAs = new IconButtonVista();
            this.bExit = new IconButtonVista();
            this.SuspendLayout();
            // 
            // bCancel
            // 
            this.bCancel.BackColor = System.Drawing.Color.Transparent;
            this.bCancel.Description = "";
            this.bCancel.FlatAppearance.BorderSize = 0;
            this.bCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bCancel.Icono_Transparent = true;
            this.bCancel.Img = global::DSP_Studio.Properties.Resources.Cancel_normal;
            this.bCancel.ImgChecked = null;
            this.bCancel.ImgClicked = global::DSP_Studio.Properties.Resources.Cancel_click;
            this.bCancel.ImgDisabled = global::DSP_Studio.Properties.Resources.Cancel_off;
            this.bCancel.ImgMouseOver = global::DSP_Studio.Properties.Resources.Cancel_over;
            this.bCancel.Location = new System.Drawing.Point(110, 131);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(154, 46);
            this.bCancel.Solo_Imagen = false;
            this.bCancel.TabIndex = 10;
            this.bCancel.Title = "";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bSave
            // 
            this.bSave.BackColor = System.Drawing.Color.Transparent;
            this.bSave.Description = "";
            this.bSave.FlatAppearance.BorderSize = 0;
            this.bSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSave.Icono_Transparent = true;
            this.bSave.Img = global::DSP_Studio.Properties.Resources.Save_normal;
            this.bSave.ImgChecked = null;
            this.bSave.ImgClicked = global::DSP_Studio.Properties.Resources.Save_click;
            this.bSave.ImgDisabled = global::DSP_Studio.Properties.Resources.Save_off;
            this.bSave.ImgMouseOver = global::DSP_Studio.Properties.Resources.Save_over;
            this.bSave.Location = new System.Drawing.Point(110, 60);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(154, 46);
            this.bSave.Solo_Imagen = false;
            this.bSave.TabIndex = 9;
            this.bSave.Title = "";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // bSaveAs
            // 
            this.bSaveAs.BackColor = System.Drawing.Color.Transparent;
            this.bSaveAs.Description = "";
            this.bSaveAs.FlatAppearance.BorderSize = 0;
            this.bSaveAs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bSaveAs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSaveAs.Icono_Transparent = true;
            this.bSaveAs.Img = global::DSP_Studio.Properties.Resources.Save_as_normal;
            this.bSaveAs.ImgChecked = null;
            this.bSaveAs.ImgClicked = global::DSP_Studio.Properties.Resources.Save_as_click;
            this.bSaveAs.ImgDisabled = global::DSP_Studio.Properties.Resources.Save_as_off;
            this.bSaveAs.ImgMouseOver = global::DSP_Studio.Properties.Resources.Save_as_over;
            this.bSaveAs.Location = new System.Drawing.Point(328, 60);
            this.bSaveAs.Name = "bSaveAs";
            this.bSaveAs.Size = new System.Drawing.Size(154, 46);
            this.bSaveAs.Solo_Imagen = false;
            this.bSaveAs.TabIndex = 8;
            this.bSaveAs.Title = "";
            this.bSaveAs.UseVisualStyleBackColor = true;
            this.bSaveAs.Click += new System.EventHandler(this.bSaveAs_Click);
            // 
            // bExit
            // 
            this.bExit.BackColor = System.Drawing.Color.Transparent;
            this.bExit.Description = "";
            this.bExit.FlatAppearance.BorderSize = 0;
            this.bExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bExit.Icono_Transparent = true;
            this.bExit.Img = global::DSP_Studio.Properties.Resources.Continue_normal;
            this.bExit.ImgChecked = null;
            this.bExit.ImgClicked = global::DSP_Studio.Properties.Resources.Continue_click;
            this.bExit.ImgDisabled = global::DSP_Studio.Properties.Resources.Continue_off;
            this.bExit.ImgMouseOver = global::DSP_Studio.Properties.Resources.Continue_over;
            this.bExit.Location = new System.Drawing.Point(328, 131);
            this.bExit.Name = "bExit";
            this.bExit.Size = new System.Drawing.Size(154, 46);
            this.bExit.Solo_Imagen = false;
            this.bExit.TabIndex = 7;
            this.bExit.Title = "";
            this.bExit.UseVisualStyleBackColor = true;
            this.bExit.Click += new System.EventHandler(this.bExit_Click);
            // 
            // wizSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(593, 236);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bSaveAs);
            this.Controls.Add(this.bExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "wizSave";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private IconButtonVista bExit;
        private IconButtonVista bSaveAs;
        private IconButtonVista bSave;
        private IconButtonVista bCancel;
    }
}
