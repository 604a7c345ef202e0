/*
 * A list of the enabled preset memories of the focused box, with a header naming the current base
 * preset. Iniciar_Datos rebuilds the rows from cajas.cajas[IdCaja].MemoriasPS and reselects the
 * row for m_Value through Focus_List. Sets and the Preset property write m_Value and eq.Preset. A
 * confirmed double-click sends the chosen preset to Cajas through Control_Vars_EditorV2 and
 * rebuilds the list. Set_Globals must come before Sets, which reads cajas.Focus without a null
 * check.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Ctrl_PresetsV2 : UserControl
    {
        /// <summary>
        /// IdCaja indexes cajas.cajas and is copied from cajas.Focus. A value of -1 means no box,
        /// which stops the header name lookup and the list rebuild.
        /// </summary>
        public Cajas cajas;
        public Configuracion config;
        public int IdCaja = 0;
        private string m_Title;
        private SolidBrush sbTitle;
        private SolidBrush sbBase;
        /// <summary>
        /// Equalizer whose Preset is read by painting and by the double-click handler, and written
        /// by Sets, the Preset property and a confirmed double-click.
        /// </summary>
        public EqualizerV2 eq;
        public Ctrl_PresetsV2()
        {
            m_Title = "BASE PRESET";
            IdCaja = 0;
            sbTitle = new SolidBrush(Color.Black);
            sbBase = new SolidBrush(Color.Yellow);
            InitializeComponent();
        }

        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
        }

        public virtual void Localize()
        {
            this.SuspendLayout();
            if (config != null)
            {
                m_Title = config.Localize.Text("Presets");
            }
            m_Title = m_Title.ToUpper();
            this.ResumeLayout();
        }

        /// <summary>
        /// The full text is drawn in yellow, then the title with its colon is drawn in black over
        /// the same spot, so only the preset name stays yellow. Any exception while reading the
        /// name is swallowed, leaving just the title.
        /// </summary>
        private void Ctrl_Presets_Paint(object sender, PaintEventArgs e)
        {
            string texto = m_Title;
            if (cajas != null && IdCaja != -1 && eq.Preset <= cajas.cajas[IdCaja].MemoriasPS.Length && cajas.cajas[IdCaja].MemoriasPS.Length > 0)
                try { texto += ": " + cajas.cajas[IdCaja].MemoriasPS[eq.Preset].Sets.Name; }
                catch { }
            if (!string.IsNullOrEmpty(texto))
            {
                e.Graphics.DrawString(texto, this.Font, sbBase, 4, 2);
                e.Graphics.DrawString(m_Title + ":", this.Font, sbTitle, 4, 2);
            }
        }

        public void Update_Info()
        {
            if (cajas != null)
                IdCaja = cajas.Focus;
        }

        /// <summary>
        /// pos of the last preset confirmed by double-click; -1 until then.
        /// </summary>
        public int new_ps = -1;

        /// <summary>
        /// Picks a row index from the low five bits of m_Value minus one: 3 selects row 2, 33
        /// selects row 0, and 0 gives -1, which selects nothing. The grid is scrolled only when it
        /// reports a displayed row.
        /// </summary>
        public void Focus_List(object sender, HandledEventArgs e)
        {
            int j = (m_Value & 0x1f) - 1;
            if (j < listaMemorias.Rows.Count && j >= 0)
            {
                listaMemorias.ClearSelection();
                listaMemorias.Rows[j].Selected = true;
                if (listaMemorias.FirstDisplayedScrollingRowIndex != -1)
                    listaMemorias.FirstDisplayedScrollingRowIndex = j;
            }
        }

        private int modosetup = 0;

        /// <summary>
        /// Order matters: eq and m_Value are set before Iniciar_Datos, because its Focus_List call
        /// selects the row from m_Value.
        /// </summary>
        public void Sets(ref EqualizerV2 _eq, int _pset)
        {
            modosetup++;
            eq = _eq;
            this.IdCaja = cajas.Focus;
            eq.Preset = _pset;
            m_Value = _pset;
            modosetup--;
            Iniciar_Datos();

            this.Invalidate();
        }

        /// <summary>
        /// The table is cleared first, so it stays empty when cajas is null or no box has focus.
        /// Each index is masked to 0–31, and only enabled memories get a row, filled with name and
        /// pos.
        /// </summary>
        public void Iniciar_Datos()
        {
            tablaLista.Clear();
            if (cajas == null)
                return;

            IdCaja = cajas.Focus;
            if (IdCaja == -1)
                IdCaja = cajas.Focus;
            if (IdCaja == -1)
                return;

            for (int i = 0; i < cajas.cajas[IdCaja].MemoriasPS.Length; i++)
                if (cajas.cajas[IdCaja].MemoriasPS[i & 0x1f].Enabled)
                {
                    DataRow dr = tablaLista.NewRow();
                    dr["name"] = cajas.cajas[IdCaja].MemoriasPS[i & 0x1f].Sets.Name;
                    dr["pos"] = cajas.cajas[IdCaja].MemoriasPS[i & 0x1f].Pos;
                    tablaLista.Rows.Add(dr);
                }

            Update_Info();
            Focus_List(this, new HandledEventArgs());
            this.Invalidate();
        }

        /// <summary>
        /// m_Pos is the grid row last entered, and m_Focus is the pos value read from that row.
        /// </summary>
        private int m_Focus = 0;
        private int m_Pos = 0;

        private int m_Value;

        [System.ComponentModel.Description("Preset")]
        public int Preset
        {
            get
            {
                return m_Value;
            }
            // Does not notify Cajas; only the equalizer, the selection and the header change.
            set
            {
                m_Value = value;
                if (eq != null)
                    eq.Preset = value;
                Focus_List(this, new HandledEventArgs());
                this.Invalidate();
            }
        }

        /// <summary>
        /// Header cells (row -1) are ignored. The pos text of the table row at the grid's row index
        /// is parsed to an int.
        /// </summary>
        private void listaMemorias_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            m_Pos = e.RowIndex;
            m_Focus = Convert.ToInt32(tablaLista.Rows[e.RowIndex]["pos"].ToString());
        }

        /// <summary>
        /// Nothing happens if m_Focus, set by the CellEnter that preceded the click, already equals
        /// the equalizer's preset. The dialog appears only when cajas is set, and only a Yes answer
        /// applies the preset; No and Cancel leave everything unchanged.
        /// </summary>
        private void listaMemorias_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (eq.Preset == m_Focus)
                return;

            m_Pos = e.RowIndex;
            m_Focus = Convert.ToInt32(tablaLista.Rows[e.RowIndex]["pos"].ToString());

            if (cajas != null && MessageBox.Show(config.Localize.Text("¿Quiere asignar '") + tablaLista.Rows[e.RowIndex]["name"].ToString() + config.Localize.Text("' como Preset de referencia?"), config.Localize.Text("¡Atención!"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                new_ps = m_Focus;
                cajas.Control_Vars_EditorV2(Cajas.idVars.Preset, m_Focus, 0, -1);
                // The rebuild below reselects the row from m_Value.
                eq.Preset = m_Focus;
                m_Value = m_Focus;

                Iniciar_Datos();
                this.Invalidate();
            }
        }

        private void listaMemorias_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        /// <summary>
        /// Selects the row for the current m_Value once the control has loaded.
        /// </summary>
        private void Ctrl_PresetsV2_Load(object sender, EventArgs e)
        {
            Focus_List(this, new HandledEventArgs());
        }
    }
}
