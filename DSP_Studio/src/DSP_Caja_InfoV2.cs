/*
 * Shows and edits one unit, the entry at cajas.cajas[IdCaja], in a small modal dialog. The
 * constructor fills the read-only fields for ID, firmware version, group and link from that entry,
 * and the buttons write their changes straight back into the shared Cajas object. Nothing is
 * copied and applied on exit. Changing or clearing the hardware ID also closes and drops the
 * unit's network driver. Help and PDF open a viewer with a path built from the configuration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public class DSP_Caja_InfoV2 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Shared with the caller through the ref constructor arguments, so every edit made here is
        /// visible to the caller at once.
        /// </summary>
        public Cajas cajas;
        public Configuracion config;
        /// <summary>
        /// Index into cajas.cajas of the unit this dialog shows. It is used unchecked, so it must
        /// be a valid index.
        /// </summary>
        public int IdCaja;

        /// <summary>
        /// Starts as true. Only the Cancel setter changes it.
        /// </summary>
        private bool m_Cancel;


        
        private System.Windows.Forms.Button bExit;
        private System.Windows.Forms.Label lID;
        private System.Windows.Forms.TextBox eID;
        private System.Windows.Forms.TextBox eVersion;
        private System.Windows.Forms.Label lVersion;
        private System.Windows.Forms.Button bHelp;
        private System.Windows.Forms.Button bPDF;
        private System.Windows.Forms.Button bID;
        private System.Windows.Forms.Button bGrupo;
        private System.Windows.Forms.TextBox eGrupo;
        private System.Windows.Forms.Label lGrupo;
        private System.Windows.Forms.Button bReload;
        private System.Windows.Forms.Label lLink;
        private System.Windows.Forms.Button bLink;
        private System.Windows.Forms.Button bID_DEL;
        private System.ComponentModel.IContainer components;

        public DSP_Caja_InfoV2(ref Configuracion _config, ref Cajas _cajas, int _pos)
        {
            config = _config;
            cajas = _cajas;
            IdCaja = _pos;

            m_Cancel = true;

            InitializeComponent();
            Localize();

            // An empty help or PDF path for the model disables the matching button. bPDF is also
            // hidden in the designer, and this only affects Enabled.
            if (cajas.Modelo_Help(cajas.cajas[IdCaja].Model) == "") bHelp.Enabled = false;
            if (cajas.Modelo_PDF(cajas.cajas[IdCaja].Model) == "") bPDF.Enabled = false;

            eID.Text = cajas.cajas[IdCaja].Hardware_ID;
            eGrupo.Text = cajas.cajas[IdCaja].Group;
            // Only the NET2 and NET drivers report a firmware version. Any other driver value,
            // null included, shows the fixed "485 Protocol" text.
            switch (cajas.cajas[IdCaja].Driver)
            {
                case "NET2":
                    eVersion.Text = cajas.cajas[IdCaja].FirmwareVersion;
                    break;
                case "NET":
                    eVersion.Text = cajas.cajas[IdCaja].FirmwareVersion;
                    break;
                default:
                    eVersion.Text = "485 Protocol";
                    break;
            }
            // A Link value of -1 means the unit has no link. In that case the label says so and
            // the remove button is hidden.
            if (cajas.cajas[IdCaja].Link == -1)
            {
                lLink.Text = config.Localize.Text("Sin link");
                bLink.Visible = false;
            }
            else
            {
                lLink.Text = "Link (" + cajas.cajas[IdCaja].Link.ToString() + ")";
            }
        }
        private void Localize()
        {
            // Suspending layout lets all the captions change with a single relayout. lLink is not
            // set here because the constructor writes it afterwards.
            SuspendLayout();

            bExit.Text = config.Localize.Text("Salir");
            bHelp.Text = config.Localize.Text("Ayuda");
            lID.Text = config.Localize.Text("ID");
            lVersion.Text = config.Localize.Text("Versión");
            lGrupo.Text = config.Localize.Text("Grupo");
            bPDF.Text = config.Localize.Text("PDF");
            bReload.Text = config.Localize.Text("Reload");

            ResumeLayout();
        }

        [Description("Cancel")]
        public bool Cancel
        {
            get
            {
                return m_Cancel;
            }
            set
            {
                m_Cancel = value;
                // Repaints the form so anything drawn from the flag is refreshed.
                this.Invalidate();
            }
        }

        


        /// <summary>
        /// Opens the ID editor with the current ID. Nothing changes unless that dialog reports that
        /// it was not cancelled.
        /// </summary>
        private void bID_Click(object sender, EventArgs e)
        {

            DSP_Caja_ID win = new DSP_Caja_ID(ref config,
                                              1,
                                              cajas.cajas[IdCaja].Hardware_ID);
            win.ShowDialog();

            if (!win.Cancel)
            {
                cajas.cajas[IdCaja].Hardware_ID = win.Nombre;
                eID.Text = win.Nombre;
                // Closing and clearing Drv_NET leaves no open driver bound to the old ID.
                if (cajas.cajas[IdCaja].Drv_NET != null)
                {
                    cajas.cajas[IdCaja].Drv_NET.Close();
                    cajas.cajas[IdCaja].Drv_NET = null;
                }
            }
        }

        private void bExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void bHelp_Click(object sender, EventArgs e)
        {
            Jalvodor.winAjuda win = new Jalvodor.winAjuda(config.Localize.Text("Ayuda"));
            win.Link = cajas.Modelo_Help(cajas.cajas[IdCaja].Model);
            // Help pages come from the folder of the current language, which is the localization
            // path plus the language name and a backslash.
            win.Path = config.Localize.Path + config.Localize.Localize + "\\";
            win.ShowDialog();
        }

        private void bPDF_Click(object sender, EventArgs e)
        {
            Jalvodor.winAjuda win = new Jalvodor.winAjuda(config.Localize.Text("Ayuda"));
            win.Link = cajas.Modelo_PDF(cajas.cajas[IdCaja].Model);
            // PDF documents are looked up under the application path plus the data path, not in
            // the language folder.
            win.Path = config.Path + config.DataPath;
            win.ShowDialog();
        }

        private void bGrupo_Click(object sender, EventArgs e)
        {
            DSP_Grupos win = new DSP_Grupos(ref config, ref cajas, cajas.cajas[IdCaja].Group, IdCaja);
            win.ShowDialog();
            if (!win.Cancel)
            {
                // Assign_Group is what changes the group. The text box is refreshed even after a
                // cancel, so it always shows the stored value.
                cajas.Assign_Group(IdCaja, win.Grupo);
            }
            eGrupo.Text = cajas.cajas[IdCaja].Group;
        }

        private void bReload_Click(object sender, EventArgs e)
        {
            // Reloading is left to Cajas.Reload_Mem. This dialog shows no memory data itself.
            cajas.Reload_Mem(IdCaja);
        }

        private void bLink_Click(object sender, EventArgs e)
        {
            if (IdCaja != -1)
            {
                // Removing the link sets it to -1, so the branch below always shows the no-link
                // text and hides this button.
                cajas.cajas[IdCaja].Link = -1;
                if (cajas.cajas[IdCaja].Link == -1)
                {
                    lLink.Text = config.Localize.Text("Sin link");
                    bLink.Visible = false;
                }
                else
                {
                    lLink.Text = "Link (" + cajas.cajas[IdCaja].Link.ToString() + ")";
                }
            }
        }

        private void bID_DEL_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(config.Localize.Text("¿Quiere eliminar la IP del elemento?"), config.Localize.Text("¡Atención!"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Clearing the ID stores "0" rather than an empty string. As with a new ID, any
                // open network driver is closed and dropped.
                cajas.cajas[IdCaja].Hardware_ID = "0";
                eID.Text = "0";
                if (cajas.cajas[IdCaja].Drv_NET != null)
                {
                    cajas.cajas[IdCaja].Drv_NET.Close();
                    cajas.cajas[IdCaja].Drv_NET = null;
                }
            }
        }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Caja_InfoV2));
            this.bExit = new System.Windows.Forms.Button();
            this.lID = new System.Windows.Forms.Label();
            this.eID = new System.Windows.Forms.TextBox();
            this.eVersion = new System.Windows.Forms.TextBox();
            this.lVersion = new System.Windows.Forms.Label();
            this.bHelp = new System.Windows.Forms.Button();
            this.bPDF = new System.Windows.Forms.Button();
            this.bID = new System.Windows.Forms.Button();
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
            this.bExit.BackColor = System.Drawing.Color.Black;
            this.bExit.FlatAppearance.BorderColor = System.Drawing.Color.Yellow;
            this.bExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkSlateGray;
            this.bExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DarkSlateGray;
            this.bExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bExit.ForeColor = System.Drawing.Color.Yellow;
            this.bExit.Location = new System.Drawing.Point(188, 226);
            this.bExit.Name = "bExit";
            this.bExit.Size = new System.Drawing.Size(55, 23);
            this.bExit.TabIndex = 0;
            this.bExit.Text = "Salir";
            this.bExit.UseVisualStyleBackColor = false;
            this.bExit.Click += new System.EventHandler(this.bExit_Click);
            // 
            // lID
            // 
            this.lID.AutoSize = true;
            this.lID.Location = new System.Drawing.Point(13, 20);
            this.lID.Name = "lID";
            this.lID.Size = new System.Drawing.Size(18, 13);
            this.lID.TabIndex = 18;
            this.lID.Text = "ID";
            // 
            // eID
            // 
            this.eID.Location = new System.Drawing.Point(12, 37);
            this.eID.Name = "eID";
            this.eID.ReadOnly = true;
            this.eID.Size = new System.Drawing.Size(170, 20);
            this.eID.TabIndex = 1;
            // 
            // eVersion
            // 
            this.eVersion.Location = new System.Drawing.Point(12, 83);
            this.eVersion.Name = "eVersion";
            this.eVersion.ReadOnly = true;
            this.eVersion.Size = new System.Drawing.Size(232, 20);
            this.eVersion.TabIndex = 5;
            // 
            // lVersion
            // 
            this.lVersion.AutoSize = true;
            this.lVersion.Location = new System.Drawing.Point(14, 66);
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
            this.bPDF.Location = new System.Drawing.Point(67, 226);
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
            this.bID.Location = new System.Drawing.Point(189, 33);
            this.bID.Name = "bID";
            this.bID.Size = new System.Drawing.Size(24, 23);
            this.bID.TabIndex = 2;
            this.bID.Text = "...";
            this.bID.UseVisualStyleBackColor = true;
            this.bID.Click += new System.EventHandler(this.bID_Click);
            // 
            // bGrupo
            // 
            this.bGrupo.Location = new System.Drawing.Point(220, 123);
            this.bGrupo.Name = "bGrupo";
            this.bGrupo.Size = new System.Drawing.Size(24, 23);
            this.bGrupo.TabIndex = 7;
            this.bGrupo.Text = "...";
            this.bGrupo.UseVisualStyleBackColor = true;
            this.bGrupo.Click += new System.EventHandler(this.bGrupo_Click);
            // 
            // eGrupo
            // 
            this.eGrupo.Location = new System.Drawing.Point(12, 125);
            this.eGrupo.Name = "eGrupo";
            this.eGrupo.ReadOnly = true;
            this.eGrupo.Size = new System.Drawing.Size(202, 20);
            this.eGrupo.TabIndex = 6;
            // 
            // lGrupo
            // 
            this.lGrupo.AutoSize = true;
            this.lGrupo.Location = new System.Drawing.Point(14, 108);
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
            this.lLink.Location = new System.Drawing.Point(14, 161);
            this.lLink.Name = "lLink";
            this.lLink.Size = new System.Drawing.Size(27, 13);
            this.lLink.TabIndex = 31;
            this.lLink.Text = "Link";
            // 
            // bLink
            // 
            this.bLink.Location = new System.Drawing.Point(74, 156);
            this.bLink.Name = "bLink";
            this.bLink.Size = new System.Drawing.Size(24, 23);
            this.bLink.TabIndex = 8;
            this.bLink.Text = "X";
            this.bLink.UseVisualStyleBackColor = true;
            this.bLink.Click += new System.EventHandler(this.bLink_Click);
            // 
            // bID_DEL
            // 
            this.bID_DEL.Location = new System.Drawing.Point(217, 33);
            this.bID_DEL.Name = "bID_DEL";
            this.bID_DEL.Size = new System.Drawing.Size(24, 23);
            this.bID_DEL.TabIndex = 3;
            this.bID_DEL.Text = "X";
            this.bID_DEL.UseVisualStyleBackColor = true;
            this.bID_DEL.Click += new System.EventHandler(this.bID_DEL_Click);
            // 
            // DSP_Caja_InfoV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.Settings_V2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(253, 256);
            this.ControlBox = false;
            this.Controls.Add(this.bID_DEL);
            this.Controls.Add(this.bLink);
            this.Controls.Add(this.lLink);
            this.Controls.Add(this.bReload);
            this.Controls.Add(this.bGrupo);
            this.Controls.Add(this.eGrupo);
            this.Controls.Add(this.lGrupo);
            this.Controls.Add(this.bID);
            this.Controls.Add(this.bPDF);
            this.Controls.Add(this.bHelp);
            this.Controls.Add(this.eVersion);
            this.Controls.Add(this.lVersion);
            this.Controls.Add(this.eID);
            this.Controls.Add(this.lID);
            this.Controls.Add(this.bExit);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Caja_InfoV2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
