using System;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Asks the name of a new tab. Abort stays true unless OK (or Enter) is pressed with a name
    /// that is not empty; NameTab then holds the name as typed.
    /// </summary>
    public class DSP_New_Tab : Form
    {
        private Configuracion config;

        public bool Abort = true;

        private Label lName;
        private TextBox eNombre;
        private Button bCancel;
        private Button bOK;

        public string NameTab
        {
            // Reads the box directly, so the name keeps any spaces around it.
            get { return eNombre.Text; }
            set { eNombre.Text = value; }
        }

        public DSP_New_Tab(ref Configuracion _config)
        {
            config = _config;
            InitializeComponent();
            Localize();
        }

        private void Localize()
        {
            this.SuspendLayout();
            this.Text = config.Localize.Text("Nueva pestaña");
            lName.Text = config.Localize.Text("Nombre");
            bCancel.Text = config.Localize.Text("Cancelar");
            bOK.Text = config.Localize.Text("Aceptar");
            this.ResumeLayout();
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            // An empty name is not taken: the dialog stays open.
            if (eNombre.Text.Trim() == "") return;
            // This is the only place Abort turns false. Closing from the title bar leaves it true.
            Abort = false;
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Abort = true;
            Close();
        }

        private void InitializeComponent()
        {
            this.lName = new System.Windows.Forms.Label();
            this.eNombre = new System.Windows.Forms.TextBox();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point(13, 13);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(44, 13);
            this.lName.TabIndex = 0;
            this.lName.Text = "Nombre";
            // 
            // eNombre
            // 
            this.eNombre.Location = new System.Drawing.Point(13, 30);
            this.eNombre.Name = "eNombre";
            this.eNombre.Size = new System.Drawing.Size(260, 20);
            this.eNombre.TabIndex = 0;
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(197, 63);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 2;
            this.bCancel.Text = "Cancelar";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bOK
            // 
            this.bOK.Location = new System.Drawing.Point(116, 63);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 1;
            this.bOK.Text = "Aceptar";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // DSP_New_Tab
            // 
            this.AcceptButton = this.bOK;
            this.CancelButton = this.bCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 98);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.eNombre);
            this.Controls.Add(this.lName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_New_Tab";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
