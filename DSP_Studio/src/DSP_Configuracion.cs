/*
 * Runs the settings dialog. The constructor copies values from a Configuracion and a Cajas
 * collection into the controls, translates the captions, and only then arms the AllPass
 * authorization check. The OK handler reads the fields back, using defaults or earlier values when
 * the input is bad, and passes the timeout down to every network driver. It sets Reload when the
 * language changes, then saves the settings and closes. Cancel closes the form without writing
 * anything back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class DSP_Configuracion : Form
    {

        public Cajas cajas;
        public Configuracion config;

        /// <summary>
        /// False while the constructor fills the controls, so ticking cAllPass from the stored
        /// setting does not open the authorization dialog. It is set to true once loading is done.
        /// </summary>
        private Boolean noload;

        public DSP_Configuracion(ref Configuracion _config, ref Cajas _cajas)
        {
            cajas = _cajas;
            config = _config;
            m_Reload = false;
            noload = false;
            // The controls exist only after this call, so every assignment to a control has to
            // come after it.
            InitializeComponent();

            cAutoNet.Checked = config.net_auto;
            eIPEnd.Text = config.net_ip_end;
            eIPStart.Text = config.net_ip_start;
            eSocket.Text = config.net_socket.ToString();
            // Replaces the designer's fixed entries with the base language followed by each
            // available translation, in that order.
            cLanguage.Items.Clear();
            cLanguage.Items.Add(config.Localize.Translation.BaseLoc);
            cLanguage.SelectedIndex = 0;
            for (var k = 0; k < config.Localize.Translation.Locs.Length; k++)
            {
                cLanguage.Items.Add(config.Localize.Translation.Locs[k]);
                if (config.loc == config.Localize.Translation.Locs[k])
                {
                    // The index is k + 1 because item 0 is the base language. If config.loc equals
                    // Locs[1], item 2 is selected. If nothing matches, the base language at index
                    // 0 stays selected.
                    cLanguage.SelectedIndex = k + 1;
                }
            }
            // 0 means blank project and 1 means last project. 2, or any other stored value,
            // selects the wizard.
            switch (config.asistente)
            {
                case 0:
                    rBlanc.Checked = true;
                    break;
                case 1:
                    rUltimo.Checked = true;
                    break;
                default:
                    rWizard.Checked = true;
                    break;
            }
            // Modo Rapido
            cFast.Checked = config.Modo_Fast;
            cSplash.Checked = config.splash;
            cGrid.Checked = config.ModoGrid;
            eGrid.Text = config.Grid.ToString();

            // Time cajas
            eTimeout.Text = cajas.jtimeout.ToString();

            cAllPass.Checked = config.allPass;

            // Runs after the designer has set its fixed Spanish texts and overwrites them with the
            // current translation.
            Localize();
            noload = true;
        }


        private void Localize()
        {
            SuspendLayout();
            this.Text = config.Localize.Text("Configuración");
            cFast.Text = config.Localize.Text("Gráficos simples");
            cSplash.Text = config.Localize.Text("Aviso inicial");
            cGrid.Text = config.Localize.Text("Activar Grid");
            lGrid.Text = config.Localize.Text("Separación");
            opcCancel.Text = config.Localize.Text("Cancelar");
            opcOK.Text = config.Localize.Text("Aceptar");
            lLanguage.Text = config.Localize.Text("Idioma");
            rBlanc.Text = config.Localize.Text("Proyecto en blanco");
            rUltimo.Text = config.Localize.Text("Último proyecto");
            rWizard.Text = config.Localize.Text("Asistente");
            tabComs.Text = config.Localize.Text("Comunicaciones");
            tabProgram.Text = config.Localize.Text("Programa");
            gProject.Text = config.Localize.Text("Acción al iniciar");
            cAutoNet.Text = config.Localize.Text("Abrir al iniciar el programa");
            lNET.Text = config.Localize.Text("Puerto de comunicaciones (Socket)");
            lTimeout.Text = config.Localize.Text("Tiempo de espera (ms)");
            gIPS.Text = config.Localize.Text("Búsqueda");
            lIPMIN.Text = config.Localize.Text("Rango IP mínimo");
            lPIMAX.Text = config.Localize.Text("Rango IP máximo");
            gAdvanced.Text = config.Localize.Text("Opciones avanzadas");
            cAllPass.Text = config.Localize.Text("Activar filtro ALLPASS");
            ResumeLayout();
        }


        /// <summary>
        /// Set only by opcOK_Click, and only when the language changed. The caller can read Reload
        /// after the dialog closes.
        /// </summary>
        private bool m_Reload;
        [Description("Forzar reload del entorno")]
        public bool Reload { get { return m_Reload; } set { m_Reload = value; } }

        private void opcCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region EventOK

        private void opcOK_Click(object sender, EventArgs e)
        {
            int _TimeOut;
            try
            {
                // Int32.Parse throws on empty, non-numeric or overflowing text, and then 250 is
                // used. For example, "abc" gives 250.
                _TimeOut = Int32.Parse(eTimeout.Text);
            }
            catch 
            { 
                _TimeOut = 250; }

            // The timeout goes to the settings, the collection and every slot that has a network
            // driver; empty slots are skipped.
            config.jtimeout = _TimeOut;
            if (cajas != null)
            {
                cajas.jtimeout = _TimeOut;
                for (var k = 0; k < cajas.cajas.Length; k++)
                {
                    if (cajas.cajas[k] != null && cajas.cajas[k].Drv_NET != null)
                    {
                        cajas.cajas[k].Drv_NET.jtimeout = _TimeOut;
                    }
                }
            }

            // SelectedIndex is never -1 here: the constructor always selects an item, and the
            // DropDownList style allows no free text.
            if (config.loc != (String)cLanguage.Items[cLanguage.SelectedIndex])
            {
                config.loc = (String)cLanguage.Items[cLanguage.SelectedIndex];
                config.Localize.Localize = (String)cLanguage.Items[cLanguage.SelectedIndex];
                m_Reload = true;
            }

            // The three buttons share one group, so at most one is checked. With none checked,
            // asistente keeps its old value.
            if (rUltimo.Checked) { config.asistente = 1; }
            if (rBlanc.Checked) { config.asistente = 0; }
            if (rWizard.Checked) { config.asistente = 2; }
            config.Modo_Fast = cFast.Checked;
            config.splash = cSplash.Checked;
            config.ModoGrid = cGrid.Checked;
            // 16 is the fallback. Convert.ToInt32 throws on text such as "" or "abc", so the grid
            // stays at 16.
            config.Grid = 16;
            try
            {
                config.Grid = Convert.ToInt32(eGrid.Text);
            }
            catch { }
            config.allPass = cAllPass.Checked;

            // Text that is not an integer keeps the previous socket.
            try
            {
                config.net_socket = Convert.ToInt32(eSocket.Text);
            }
            catch { }
            config.net_auto = cAutoNet.Checked;
            // Invalid text keeps the previous address. Valid text is stored in the form returned
            // by IP_Format.
            if (Cajas.IP_Valid(eIPStart.Text)) config.net_ip_start = Cajas.IP_Format(eIPStart.Text);
            if (Cajas.IP_Valid(eIPEnd.Text)) config.net_ip_end = Cajas.IP_Format(eIPEnd.Text);

            // Every field is written to config before Save, and Load then runs before the form
            // closes.
            config.Save();
            config.Load();
            Close();
        }

        #endregion



        private void DSP_Configuracion_Load(object sender, EventArgs e)
        {

        }

        private void cAllPass_Validating(object sender, CancelEventArgs e)
        {
            
        }

        private void cAllPass_CheckStateChanged(object sender, EventArgs e)
        {

            // Skips the check while the constructor is still setting the box from config.
            if (noload)
            {
                if (cAllPass.Checked)
                {
                    var dlgAuth = new DLG_AuthCode(ref config, config.Localize.Text("Código de autorización"));
                    dlgAuth.ShowDialog();
                    // The box stays ticked only if the dialog was not cancelled and the entered
                    // Nombre equals the expected code.
                    if (dlgAuth.Cancel || dlgAuth.Nombre != "allpassok")
                    {
                        // Cancel or a wrong code unticks the box. This raises CheckStateChanged
                        // again, but with the box unchecked the handler goes no further.
                        cAllPass.Checked = false;
                    }
                }
            }
        }
    }
}
