using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Full EQ window of the NET2 units: the focused unit's six bands, drawn large and with an
    /// EqualizerVarsV2 row per band. The curve and the rows send their edits through
    /// Control_Vars_EditorV2 to every selected unit, so it serves the focused unit and its group.
    /// </summary>
    public class DSP_FullEQV2 : Form
    {
        private Configuracion config;
        private Cajas cajas;

        /// <summary>
        /// True while the window is shown.
        /// </summary>
        public bool Actiu;

        private EqualizerV2 eEQ;
        private EqualizerVarsV2[] eVars;

        public DSP_FullEQV2(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
            Actiu = false;

            eEQ = new EqualizerV2();
            eEQ.EscalaX = 2;
            eEQ.EscalaY = 8;
            eEQ.Location = new Point(4, 4);
            eEQ.Set_Globals(ref config, ref cajas);
            // A band dragged on the curve shows its new values in its row.
            eEQ.MouseUp += (s, e) => { foreach (EqualizerVarsV2 v in eVars) v.Refresh_Sets(); };
            Controls.Add(eEQ);

            eVars = new EqualizerVarsV2[Cajas.SetsEQ.MAX_SETS_EQV2];
            for (int n = 0; n < eVars.Length; n++)
            {
                eVars[n] = new EqualizerVarsV2();
                eVars[n].Location = new Point(8, eEQ.Bottom + 4 + n * 30);
                Controls.Add(eVars[n]);
            }

            BackColor = Color.FromArgb(63, 63, 63);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(eEQ.Right + 4, eVars[eVars.Length - 1].Bottom + 6);
            Shown += (s, e) => Actiu = true;
            FormClosing += (s, e) => Actiu = false;
        }

        /// <summary>
        /// The unit whose bands are shown: the focused one if it is not a NET unit, else the first
        /// selected such unit (a group), else -1.
        /// </summary>
        private int Caja_EQ()
        {
            if (cajas.Focus >= 0 && cajas.cajas[cajas.Focus].Driver != "NET") return cajas.Focus;
            foreach (int id in cajas.Selected(true, false))
                if (cajas.cajas[id].Driver != "NET") return id;
            return -1;
        }

        public void Actualizar()
        {
            int id = Caja_EQ();
            // With no such unit in the selection there is nothing to edit.
            foreach (Control c in Controls) c.Enabled = (id >= 0);
            if (id < 0) return;
            for (int n = 0; n < eVars.Length; n++)
                eEQ.eq[n] = (Cajas.SetEQV2)cajas.cajas[id].MemoriaEdit.Sets.SetsV2[n].Clone();
            eEQ.Actualitzar();
            eEQ.Invalidate();
            for (int n = 0; n < eVars.Length; n++)
            {
                eVars[n].Set_Globals(ref config, ref cajas, ref eEQ, n);
                eVars[n].Localize();
            }
            Text = config.Localize.Text("Ecualizador") + " - " + cajas.cajas[id].Name;
        }
    }
}
