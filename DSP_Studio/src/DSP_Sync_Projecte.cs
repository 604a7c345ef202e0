using System;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Shown after a unit (_pos) is linked to the focused one (_focus): the linked unit takes the
    /// focused unit's memories and project data (Memorias_Sincronizar_Copy / _Copy_Link) and its
    /// edit memory, and the dialog tells how many memories it now holds from which unit. The
    /// only caller (the link in Workplace) passes _modo false; no other mode is used.
    /// </summary>
    public class DSP_Sync_Projecte : Form
    {
        private Configuracion config;
        private Cajas cajas;
        private int m_Pos;
        private int m_Focus;

        public ProgressBar progressBar;
        public Label lProgress;
        public Button bOK;

        public DSP_Sync_Projecte(ref Configuracion _config, ref Cajas _cajas, int _pos, bool _modo, int _focus)
        {
            config = _config;
            cajas = _cajas;
            m_Pos = _pos;
            m_Focus = _focus;
            InitializeComponent();
            Text = config.Localize.Text("Sincronizar proyecto");
            bOK.Text = config.Localize.Text("Aceptar");
        }

        /// <summary>
        /// Runs before the window first shows. The count below reads the memories only after all
        /// three calls.
        /// </summary>
        private void DSP_Sync_Projecte_Load(object sender, EventArgs e)
        {
            cajas.Memorias_Sincronizar_Copy(m_Pos, m_Focus);
            cajas.Memorias_Sincronizar_Copy_Link(m_Pos, m_Focus);
            cajas.Mem_To_Edit(m_Pos, true);

            // For example, 5 used memories out of 32 shows "5 memorias", with the bar full.
            int n = 0;
            for (int m = 0; m < cajas.cajas[m_Pos].Memorias.Length; m++)
            {
                if (!cajas.cajas[m_Pos].Memorias[m].Free) n++;
            }
            // The copy is already done when this runs, so the bar is only set to full. With no
            // memories, both values stay 0.
            progressBar.Maximum = cajas.cajas[m_Pos].Memorias.Length;
            progressBar.Value = progressBar.Maximum;
            // A translation of this text must keep {0} to {2} and use no higher index, or
            // string.Format throws.
            lProgress.Text = string.Format(config.Localize.Text("{0} memorias de {1}\ncopiadas en {2}"), n,
                cajas.cajas[m_Focus].Name + " " + cajas.cajas[m_Focus].Hardware_ID,
                cajas.cajas[m_Pos].Name + " " + cajas.cajas[m_Pos].Hardware_ID);
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lProgress = new System.Windows.Forms.Label();
            this.bOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(4, 40);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(280, 20);
            this.progressBar.TabIndex = 2;
            // 
            // lProgress
            // 
            this.lProgress.AutoSize = true;
            this.lProgress.Location = new System.Drawing.Point(1, 8);
            this.lProgress.Name = "lProgress";
            this.lProgress.TabIndex = 1;
            // 
            // bOK
            // 
            this.bOK.Location = new System.Drawing.Point(209, 68);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 0;
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // DSP_Sync_Projecte
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 97);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Sync_Projecte";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.DSP_Sync_Projecte_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
