/*
 * Shows and edits the details of one entry in the shared Cajas collection, picked by the index
 * IdCaja. The constructor fills the read-only boxes from cajas.cajas[IdCaja] and sets which
 * buttons are shown or enabled. Each button handler writes straight into that same entry, so the
 * caller sees changes without reading anything back. Changing or clearing the hardware ID also
 * closes the entry's open network driver and sets it to null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace DSP_Studio
{
    public partial class DSP_Caja_Info : Form
    {
        public Cajas cajas;         // Reference
        public Configuracion config; // Reference
        /// <summary>
        /// Index into cajas.cajas used by every handler; the constructor indexes with it directly,
        /// so it must be valid when the form is built.
        /// </summary>
        public int IdCaja;

        private Boolean m_Cancel;

        public DSP_Caja_Info(ref Configuracion _config, ref Cajas _cajas, int _pos)
        {
            config = _config; // Reference
            cajas = _cajas; // Reference
            IdCaja = _pos;
            m_Cancel = true;
            // Localize writes to controls created by InitializeComponent, so it must run after it.
            InitializeComponent();
            Localize();

            // An empty help or PDF link for the model disables the matching button.
            if (cajas.Modelo_Help(cajas.cajas[IdCaja].Model) == "") bHelp.Enabled = false;
            if (cajas.Modelo_PDF(cajas.cajas[IdCaja].Model) == "") bPDF.Enabled = false;
            eID.Text = cajas.cajas[IdCaja].Hardware_ID;
            eDriver.Text = cajas.cajas[IdCaja].Driver;
            eGrupo.Text = cajas.cajas[IdCaja].Group;

            // Only the NET and NET2 drivers show a firmware version; any other driver shows the
            // fixed text "485 Protocol".
            switch (cajas.cajas[IdCaja].Driver)
            {
                case "NET2": { eVersion.Text = cajas.cajas[IdCaja].FirmwareVersion; break; }
                case "NET": { eVersion.Text = cajas.cajas[IdCaja].FirmwareVersion; break; }
                default: { eVersion.Text = "485 Protocol"; break; }
            }

            // A Link of -1 means no link, so the clear button is hidden; a Link of 3 would show
            // "Link (3)".
            if (cajas.cajas[IdCaja].Link == -1){
                lLink.Text = config.Localize.Text("Sin link");
                bLink.Visible = false;
            }
            else lLink.Text = "Link (" + cajas.cajas[IdCaja].Link.ToString() + ")";
        }

        private void Localize()
        {
            SuspendLayout();
            // Localised
            this.Text = config.Localize.Text("Información");
            bExit.Text = config.Localize.Text("Salir");
            bHelp.Text = config.Localize.Text("Ayuda");
            lID.Text = config.Localize.Text("ID");
            lVersion.Text = config.Localize.Text("Versión");
            lDriver.Text = config.Localize.Text("Controlador");
            lGrupo.Text = config.Localize.Text("Grupo");
            bPDF.Text = config.Localize.Text("PDF");
            bReload.Text = config.Localize.Text("Reload");
            ResumeLayout();
        }

        /// <summary>
        /// The setter also repaints the form through Invalidate.
        /// </summary>
        [Description("Cancel")]
        public Boolean Cancel
        {
            get { return m_Cancel; }
            set { m_Cancel = value; Invalidate(); }
        }

        private void bID_Click(object sender, EventArgs e)
        {
            DSP_Caja_ID frm = new DSP_Caja_ID(ref config, 1, cajas.cajas[IdCaja].Hardware_ID);
            frm.ShowDialog();
            if (!frm.Cancel)
            {
                cajas.cajas[IdCaja].Hardware_ID = frm.Nombre;
                eID.Text = frm.Nombre;
                // The open network driver, if any, is closed and set to null after the ID changes.
                if (cajas.cajas[IdCaja].Drv_NET != null) { cajas.cajas[IdCaja].Drv_NET.Close(); cajas.cajas[IdCaja].Drv_NET = null; }
            }
        }
        private void bExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void bHelp_Click(object sender, EventArgs e)
        {
            Jalvodor.winAjuda frm = new Jalvodor.winAjuda(config.Localize.Text("Ayuda"));
            frm.Link = cajas.Modelo_Help(cajas.cajas[IdCaja].Model);
            // Help pages are read from the folder for the current language, so the path needs a
            // trailing slash.
            frm.Path = config.Localize.Path + config.Localize.Localize + "/";
            frm.ShowDialog();
        }
        private void bPDF_Click(object sender, EventArgs e)
        {
            Jalvodor.winAjuda frm = new Jalvodor.winAjuda(config.Localize.Text("Ayuda"));
            frm.Link = cajas.Modelo_PDF(cajas.cajas[IdCaja].Model);
            // PDFs come from the data folder, not the language folder used for help pages.
            frm.Path = config.Path + config.DataPath;
            frm.ShowDialog();
        }
        private void bGrupo_Click(object sender, EventArgs e)
        {
            DSP_Grupos frm = new DSP_Grupos(ref config, ref cajas, cajas.cajas[IdCaja].Group, IdCaja);
            frm.ShowDialog();
            if (!frm.Cancel) cajas.Assign_Group(IdCaja, frm.Grupo);
            // The group box is refreshed even on cancel, showing whatever group is stored.
            eGrupo.Text = cajas.cajas[IdCaja].Group;
        }
        private void bReload_Click(object sender, EventArgs e)
        {
            cajas.Reload_Mem(IdCaja);
        }
        private void bLink_Click(object sender, EventArgs e)
        {
            if (IdCaja != -1){
            // Clearing sets Link to -1, then applies the constructor's display rule, which shows
            // "Sin link" and hides this button.
            cajas.cajas[IdCaja].Link = -1;
            if (cajas.cajas[IdCaja].Link == -1){
                lLink.Text = config.Localize.Text("Sin link");
                bLink.Visible = false;
            }
            else lLink.Text = "Link (" + cajas.cajas[IdCaja].Link.ToString() + ")";
            
            }
        }

        private void bID_DEL_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(config.Localize.Text("¿Quiere eliminar la IP del elemento?"),
                                config.Localize.Text("¡Atención!"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Answering Yes writes "0" as the cleared ID and drops the network driver; No
                // leaves the entry unchanged.
                cajas.cajas[IdCaja].Hardware_ID = "0";
                eID.Text = "0";
                if (cajas.cajas[IdCaja].Drv_NET != null) { cajas.cajas[IdCaja].Drv_NET.Close(); cajas.cajas[IdCaja].Drv_NET = null; }
            }
        }
    }
}
