/*
 * A dialog that lists the project's non-empty group names in a drop-down and preselects the first
 * one matching the unit's current group chain. The caller reads Cancel and Grupo after it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Picks the group of a unit: one of the project's groups (cajas.lgrupos). Cancel stays true
    /// unless Aceptar is pressed with a group chosen, and Grupo then holds the choice.
    /// </summary>
    public class DSP_Grupos : Form
    {
        private Configuracion config;
        private Cajas cajas;

        public bool Cancel = true;

        /// <summary>
        /// Starts as the chain passed in, so after a cancel it still holds that chain unchanged.
        /// </summary>
        public string Grupo;

        private Label lGrupo;
        private ComboBox eGrupo;
        private Button bOK;
        private Button bCancel;

        public DSP_Grupos(ref Configuracion _config, ref Cajas _cajas, string _grupo, int _idCaja)
        {
            config = _config;
            cajas = _cajas;
            Grupo = _grupo;
            InitializeComponent();
            Localize();

            // The unit's chain ("A#B#") selects its first group in the list.
            for (int i = 0; i < cajas.lgrupos.Length; i++)
            {
                // Empty names are skipped, so a list position need not match its index in lgrupos.
                if (cajas.lgrupos[i] == "") continue;
                eGrupo.Items.Add(cajas.lgrupos[i]);
                // The SelectedIndex < 0 test keeps the first match and ignores any later groups
                // that Find_Group also accepts.
                if (eGrupo.SelectedIndex < 0 && cajas.Find_Group(_grupo, cajas.lgrupos[i]))
                    eGrupo.SelectedIndex = eGrupo.Items.Count - 1;
            }
            Text = config.Localize.Text("Grupo") + " - " + cajas.cajas[_idCaja].Model;
        }

        private void Localize()
        {
            SuspendLayout();
            lGrupo.Text = config.Localize.Text("Grupo");
            bOK.Text = config.Localize.Text("Aceptar");
            bCancel.Text = config.Localize.Text("Cancelar");
            ResumeLayout();
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            // If no group matched and none was picked, OK only closes the dialog, and Cancel stays
            // true.
            if (eGrupo.SelectedIndex >= 0)
            {
                // Grupo is replaced by a single group name, not the chain that was passed in.
                Grupo = eGrupo.SelectedItem.ToString();
                Cancel = false;
            }
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.lGrupo = new Label();
            this.eGrupo = new ComboBox();
            this.bOK = new Button();
            this.bCancel = new Button();
            this.SuspendLayout();
            this.lGrupo.AutoSize = true;
            this.lGrupo.Location = new Point(12, 10);
            this.lGrupo.Name = "lGrupo";
            this.lGrupo.Size = new Size(36, 13);
            this.eGrupo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.eGrupo.Location = new Point(12, 27);
            this.eGrupo.Name = "eGrupo";
            this.eGrupo.Size = new Size(360, 21);
            this.eGrupo.TabIndex = 0;
            this.bOK.Location = new Point(216, 60);
            this.bOK.Name = "bOK";
            this.bOK.Size = new Size(75, 23);
            this.bOK.TabIndex = 1;
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new EventHandler(this.bOK_Click);
            this.bCancel.Location = new Point(297, 60);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new Size(75, 23);
            this.bCancel.TabIndex = 2;
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new EventHandler(this.bCancel_Click);
            this.AcceptButton = this.bOK;
            this.CancelButton = this.bCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 95);
            this.Controls.Add(this.lGrupo);
            this.Controls.Add(this.eGrupo);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Grupos";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
