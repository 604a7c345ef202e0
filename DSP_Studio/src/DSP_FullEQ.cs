using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Full EQ window of the NET units: the focused unit's five bands, drawn large and with an
    /// EqualizerVars row per band. The curve and the rows send their edits through
    /// Control_Vars_Editor to every selected unit, so it serves the focused unit and its group.
    /// </summary>
    public class DSP_FullEQ : Form
    {
        private Configuracion config;
        private Cajas cajas;

        /// <summary>
        /// True while the window is shown.
        /// </summary>
        public bool Actiu;

        private Equalizer eEQ;
        private EqualizerVars[] eVars;

        public DSP_FullEQ(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
            Actiu = false;

            eEQ = new Equalizer();
            eEQ.EscalaX = 2;
            eEQ.EscalaY = 8;
            eEQ.Location = new Point(4, 4);
            eEQ.Set_Globals(ref config, ref cajas);
            // A band dragged on the curve shows its new values in its row.
            eEQ.MouseUp += (s, e) => { foreach (EqualizerVars v in eVars) v.Refresh_Sets(); };
            Controls.Add(eEQ);

            eVars = new EqualizerVars[Cajas.SetsEQ.MAX_SETS_EQ];
            for (int n = 0; n < eVars.Length; n++)
            {
                eVars[n] = new EqualizerVars();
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
        /// The unit whose bands are shown: the focused one if it is a NET unit, else the first
        /// selected NET unit (a group), else -1.
        /// </summary>
        private int Caja_EQ()
        {
            if (cajas.Focus >= 0 && cajas.cajas[cajas.Focus].Driver == "NET") return cajas.Focus;
            foreach (int id in cajas.Selected(true, false))
                if (cajas.cajas[id].Driver == "NET") return id;
            return -1;
        }

        public void Actualizar()
        {
            int id = Caja_EQ();
            // With no such unit in the selection there is nothing to edit.
            foreach (Control c in Controls) c.Enabled = (id >= 0);
            if (id < 0) return;
            for (int n = 0; n < eVars.Length; n++)
                eEQ.eq[n] = (Cajas.SetEQ)cajas.cajas[id].MemoriaEdit.Sets.Sets[n].Clone();
            eEQ.Grafica(eEQ.Fs);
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
