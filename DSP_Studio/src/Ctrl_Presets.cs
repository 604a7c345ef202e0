/*
 * Lists the enabled preset memories of the focused box in a grid and paints the reference preset's
 * name in the control's title. Set_Globals must run first with the shared Configuracion and Cajas.
 * Sets or the Preset setter store the preset number in m_Value and eq.Preset, then Iniciar_Datos
 * rebuilds the grid's table from that box's MemoriasPS, selects a row through Focus_List and
 * repaints. Double-clicking a row asks for confirmation, sends the row's pos to the box through
 * Control_Vars_Editor and makes it the new reference preset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Ctrl_Presets : UserControl
    {
        public Cajas cajas = null;
        public Configuracion config = null;
        public int IdCaja = 0;

        // Globals 
        private string m_Title = "BASE PRESET";
        private readonly SolidBrush sbTitle = null;
        private readonly SolidBrush sbBase = null;

        public Equalizer eq = null;

// Variables 
        private int m_Focus = 0;
        /// <summary>
        /// m_Pos is the grid row last entered; m_Focus above it holds that row's "pos" value, which
        /// is the number applied as preset.
        /// </summary>
        private int m_Pos = 0;
        private int modosetup = 0;
        /// <summary>
        /// Preset number as passed to Sets or Preset; Focus_List maps it to a grid row.
        /// </summary>
        private int m_Value = 0;
        
        public Ctrl_Presets()
        {
            sbTitle = new SolidBrush(Color.Black);
            sbBase = new SolidBrush(Color.Yellow);
            InitializeComponent();
        }

        // Establecemos los ajustes privados 
        public virtual void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
        }

        // Traducción 
        public virtual void Localize()
        {
            SuspendLayout();
            if (config != null)
            { m_Title = config.Localize.Text("Presets"); }

            // Runs even when config is null, so the default title is upper-cased too.
            m_Title = m_Title.ToUpper();

            ResumeLayout();
        }

        private void Ctrl_Presets_Paint(object sender, PaintEventArgs e)
        {
            var pset = m_Title;
            // eq.Preset indexes MemoriasPS directly here, and the name is appended only while that
            // index is inside the array.
            if ((cajas != null) && (IdCaja != -1) && (eq.Preset < cajas.cajas[IdCaja].MemoriasPS.Length) && (cajas.cajas[IdCaja].MemoriasPS.Length != 0))
            { pset = pset + ": " + cajas.cajas[IdCaja].MemoriasPS[eq.Preset].Sets.Name; }
            
            if (!string.IsNullOrEmpty(pset))
            {
                // The full text goes down in yellow and the "TITLE:" prefix is redrawn in black at
                // the same spot, so only the preset name stays yellow; e.g. "PRESETS: Rock" shows
                // "PRESETS:" black and "Rock" yellow.
                e.Graphics.DrawString(pset, Font, sbBase, 4, 2);
                e.Graphics.DrawString(m_Title + ":", Font, sbTitle, 4, 2);
            }
        }

        public void Update_Info()
        {
            // IdCaja follows the box that has focus in cajas; both the grid and the control
            // repaint so the highlight and the title match.
            if (cajas != null)
            { IdCaja = cajas.Focus; }

            listaMemorias.Invalidate();
            Invalidate();
        }

        public void Focus_List(object sender, HandledEventArgs e)
        {
            // Low five bits of m_Value minus one give the row: m_Value 3 selects row 2, while 0 or
            // 32 give -1 and leave the selection as it is.
            var tPreset = (m_Value & 31) - 1;

            if (tPreset < 0 || tPreset >= listaMemorias.Rows.Count) return;
            listaMemorias.Rows[tPreset].Selected = true;
            // The grid reports -1 when no row is displayed; scrolling is only set when a row is
            // shown.
            if (listaMemorias.FirstDisplayedScrollingRowIndex != -1)
            {
                listaMemorias.FirstDisplayedScrollingRowIndex = tPreset;
            }
            listaMemorias.Invalidate();
        }
        // Sets 
        public void Sets(ref Equalizer _eq, int _pset)
        {
            modosetup++;

            eq = _eq;
            // Unlike Iniciar_Datos, this reads cajas without a null check, so Set_Globals must
            // have run.
            IdCaja = cajas.Focus;
            // eq is updated before Iniciar_Datos so the rebuilt list, the title and the yellow row
            // all use the new preset.
            eq.Preset = _pset;
            m_Value = _pset;

            modosetup--;

            Invalidate();
            Iniciar_Datos();
        }
#region Lista Select

        public void Iniciar_Datos()
        {
            // Cleared first, so each early return below leaves an empty grid.
            tablaLista.Clear();

            // Comprobaciones 
            if (cajas == null) return;
            IdCaja = cajas.Focus;
            if (IdCaja == -1) { IdCaja = cajas.Focus; }
            if (IdCaja == -1) return;

            // Cargamos los datos 
            for (int tEnlace = 0; tEnlace < cajas.cajas[IdCaja].MemoriasPS.Length; tEnlace++)
            {
                // The mask keeps the index in 0..31; with more than 32 memories, index 32 reads
                // entry 0 again.
                if (cajas.cajas[IdCaja].MemoriasPS[tEnlace & 0x1F].Enabled) // Por posible saturación 
                {
                    var row = tablaLista.NewRow();
                    row["name"] = cajas.cajas[IdCaja].MemoriasPS[tEnlace & 0x1F].Sets.Name;
                    // Only name and pos are filled; CellEnter and the double-click read pos back
                    // as the preset number.
                    row["pos"] = cajas.cajas[IdCaja].MemoriasPS[tEnlace & 0x1F].Pos;
                    tablaLista.Rows.Add(row);
                }
            }

            // Selects the row first, then Update_Info refreshes IdCaja and repaints.
            Focus_List(this, new HandledEventArgs());

            Update_Info();
            Invalidate();
        }

        [Description("Preset")]
        public int Preset
        {
            get { return (m_Value); }
            set
            {
                // Also rebuilds the list, so setting this reloads the whole grid.
                m_Value = value;
                if (eq != null)
                {
                    eq.Preset = value;
                }
                Iniciar_Datos();
                Update_Info();
            }
        }

        private void listaMemorias_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Comprobaciones 
            if (e.RowIndex < 0) { return; }

            m_Pos = e.RowIndex;
            // The cell holds an object, converted through its text.
            m_Focus = System.Convert.ToInt32(tablaLista.Rows[e.RowIndex]["pos"].ToString());
        }

        private void listaMemorias_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Comprobaciones 
            if (e.RowIndex < 0) { return; }
            // m_Focus still holds the pos stored by the last CellEnter, so double-clicking the
            // current reference preset does nothing.
            if (eq.Preset == m_Focus) { return; }

            m_Pos = e.RowIndex;
            m_Focus = System.Convert.ToInt32(tablaLista.Rows[e.RowIndex]["pos"].ToString());

            if (cajas == null) return;
            // Any answer but Yes, including Cancel or closing the box, leaves the preset
            // unchanged.
            if (MessageBox.Show(config.Localize.Text("¿Quiere asignar '") + tablaLista.Rows[e.RowIndex]["name"] + config.Localize.Text("' como Preset de referencia?"), config.Localize.Text("¡Atención!"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) != DialogResult.Yes) return;

            // The box is told first, then the local eq and m_Value, and Iniciar_Datos rebuilds and
            // reselects the list.
            cajas.Control_Vars_Editor(Cajas.idVars.Preset, m_Focus);
            eq.Preset = m_Focus;
            m_Value = m_Focus;
            Invalidate();
            Iniciar_Datos();
        }
#endregion
        
        // Drawing 
        private void listaMemorias_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Comprobaciones 
            if ((eq.Preset-1) == e.RowIndex) { e.CellStyle.ForeColor = Color.Yellow; }
        }
    }
}
