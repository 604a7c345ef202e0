/*
 * A borderless, draggable setup dialog for one unit, picked by index from a shared Cajas
 * collection. The constructor shows or hides control groups by the unit's model string, fills the
 * four address fields from Hardware_ID and loads the unit's state through Update_Info. User
 * changes write a Set* field on the unit and ask its Drv_NETV2 driver to send it with Vars_Update,
 * while timerUPDATE re-reads the unit's state into the controls every tick. The noupdate counter
 * is the guard they all share: code that sets Checked raises it first, so the CheckedChanged
 * handlers return at once instead of writing back to the unit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DSP_Studio
{
    public partial class DLGS_InfoSetupV2 : Form
    {
        /// <summary>
        /// True from the first MouseDown until MouseUp, while the form is being dragged.
        /// </summary>
        private bool moure = false;
        /// <summary>
        /// Pointer position inside the form when the drag began; MouseMove shifts the form by the
        /// offset from this point.
        /// </summary>
        private int basex;
        private int basey;
        private int cX;
        private int cY;        
        /// <summary>
        /// Index of the edited unit in cajas.cajas, used by every handler.
        /// </summary>
        private int IdCaja;
        /// <summary>
        /// Re-entry guard counter: above zero, every CheckedChanged handler, bTILT_Click and the
        /// timer tick return without acting.
        /// </summary>
        private int noupdate = 0;

        public Cajas cajas;
        public Configuracion config;

        /// <summary>
        /// Set to true only by bIP_Click, just before it closes the dialog after applying a new
        /// address.
        /// </summary>
        public bool ForceClose;

        /// <summary>
        /// The ref parameters are only read; the fields hold the same object references the caller
        /// passed.
        /// </summary>
        public DLGS_InfoSetupV2(ref Configuracion _config, ref Cajas _cajas,int _pos)
        {
            config = _config;
            cajas = _cajas;
            IdCaja = _pos;
            ForceClose = false;

            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.DoubleBuffered = true;
            // Back color and transparency key are the same color, so bare areas of the form are
            // drawn transparent.
            this.BackColor = System.Drawing.Color.FromArgb(0, 0, 1, 0);
            this.TransparencyKey = System.Drawing.Color.FromArgb(0, 0, 1, 0);

            InitializeComponent();

            // Source and ALC groups start hidden; the switch below reveals controls per model, and
            // any model not listed keeps this default plus visible tilt and LED controls.
            gSource.Visible = false;
            gALC.Visible = false;


            switch (cajas.cajas[IdCaja].Model)
            {
                case "X218WF":
                    lTILT.Visible = false;
                    bTILT.Visible = false;
                    eTILT.Visible = false;
                    vTILT.Visible = false;
                    break;
                case "X212AFD":
                    gSource.Visible = true;
                    oLEDS.Visible = false;
                    break;
                case "X218WFD":
                    gSource.Visible = true;
                    oLEDS.Visible = false;
                    lTILT.Visible = false;
                    bTILT.Visible = false;
                    eTILT.Visible = false;
                    vTILT.Visible = false;
                    break;
                case "X102FD":
                    gSource.Visible = true;
                    gALC.Visible = true;
                    oLEDS.Visible = false;
                    break;
                case "X14FD":
                    gSource.Visible = true;
                   gALC.Visible = false;
                    oLEDS.Visible = false;
                    break;
                case "XLA2":
                    gALC.Visible = true;
                    break;
            }

            Localize();

            // Hardware_ID holds a dotted address; "0" is replaced by a fixed default before
            // splitting.
            string ip = cajas.cajas[IdCaja].Hardware_ID;
            if (ip == "0")
            {
                ip = "192.168.0.19";
            }
            // Expects four dot-separated parts, each within the fields' 0–255 range; a part that
            // fails to parse leaves IP at 0, since TryParse sets its out value to 0 on failure.
            string[] vIP = ip.Split('.');
            int IP = 0;
            Int32.TryParse(vIP[0], out IP);
            eIP1.Value = IP;
            Int32.TryParse(vIP[1], out IP);
            eIP2.Value = IP;
            Int32.TryParse(vIP[2], out IP);
            eIP3.Value = IP;
            Int32.TryParse(vIP[3], out IP);
            eIP4.Value = IP;

            // When Connect is 1 the address fields and the IP button are disabled, so bIP_Click
            // cannot be reached.
            if (cajas.cajas[IdCaja].Connect == 1)
            {
                eIP1.Enabled = false;
                eIP2.Enabled = false;
                eIP3.Enabled = false;
                eIP4.Enabled = false;
                bIP.Enabled = false;
            }

            iMODEL.Text = cajas.cajas[IdCaja].Model;
            // Raised so the Checked assignments in Update_Info don't run the handlers and send
            // values back to the unit.
            noupdate++;
            Update_Info();
            noupdate--;
        }

        /// <summary>
        /// Copies the unit's reported state into the controls. It is only called with noupdate
        /// raised, so the change handlers do not act on it.
        /// </summary>
        private void Update_Info()
        {
            // Inverted mapping: Leds 1 leaves the box unchecked, because checking the box disables
            // the LEDs.
            if (cajas.cajas[IdCaja].Leds == 1)
            {
                oLEDS.Checked = false;
            }
            else
            {
                oLEDS.Checked = true;
            }

            // Eco 1 selects oECO_ON, 2 selects oECO_AUTO, and any other value selects oECO_OFF;
            // these match the SetEco values the ECO handlers write.
            switch (cajas.cajas[IdCaja].Eco)
            {
                case 1:
                    oECO_ON.Checked = true;
                    oECO_AUTO.Checked = false;
                    oECO_OFF.Checked = false;
                    break;
                case 2:
                    oECO_ON.Checked = false;
                    oECO_AUTO.Checked = true;
                    oECO_OFF.Checked = false;
                    break;
                default:
                    oECO_ON.Checked = false;
                    oECO_AUTO.Checked = false;
                    oECO_OFF.Checked = true;
                    break;
            }

            // Values other than 0, 1 or 2 leave the source buttons as they were; the same holds
            // below for ALC values other than 0 or 1.
            switch(cajas.cajas[IdCaja].Dante_Source)
            {
                case 0:
                    oDANTE_Analog.Checked = true;
                    oDANTE_Dante.Checked = false;
                    oDANTE_Auto.Checked = false;
                    break;
                case 1:
                    oDANTE_Analog.Checked = false;
                    oDANTE_Dante.Checked = true;
                    oDANTE_Auto.Checked = false;
                    break;
                case 2:
                    oDANTE_Analog.Checked = false;
                    oDANTE_Dante.Checked = false;
                    oDANTE_Auto.Checked = true;
                    break;
            }

            switch (cajas.cajas[IdCaja].Dante_ALC)
            {
                case 0:
                    oALC_Off.Checked = true;
                    oALC_Auto.Checked = false;
                    break;
                case 1:
                    oALC_Off.Checked = false;
                    oALC_Auto.Checked = true;
                    break;
            }

            vTILT.Text = "TILT " + cajas.cajas[IdCaja].Tilt;
        }

        /// <summary>
        /// Replaces the designer texts with translations looked up by their Spanish key in
        /// config.Localize.
        /// </summary>
        private void Localize()
        {
            this.SuspendLayout();

            bOK.Text = config.Localize.Text("OK");

            oLEDS.Text = config.Localize.Text("Apagar LEDs señal");
            lECO.Text = config.Localize.Text("Modo ECO");
            oECO_OFF.Text = config.Localize.Text("MARCHA");
            oECO_ON.Text = config.Localize.Text("REPOSO");
            oECO_AUTO.Text = config.Localize.Text("AUTO");
            lTILT.Text = config.Localize.Text("Calibración");
            bTILT.Text = config.Localize.Text("CALIBRAR");
            lIP.Text = config.Localize.Text("IP Actual ");
            bIP.Text = config.Localize.Text("IP");

            lDANTE.Text = config.Localize.Text("Entrada");
            oDANTE_Dante.Text = config.Localize.Text("DANTE");
            oDANTE_Auto.Text = config.Localize.Text("AUTO");
            oDANTE_Analog.Text = config.Localize.Text("ANALOGICA");
            lALC.Text = config.Localize.Text("ALC");
            oALC_Off.Text = config.Localize.Text("APAGADO");
            oALC_Auto.Text = config.Localize.Text("AUTO");

            this.ResumeLayout();
        }

        #region Mover el formulario "pincha y arrastra"
        /// <summary>
        /// Starts a drag only if one isn't already running, so repeated MouseDown events keep the
        /// first anchor point.
        /// </summary>
        private void ObjetoControl_MouseDown(object sender, MouseEventArgs e)
        {
            cX = e.X;
            cY = e.Y;
            if (moure == false)
            {
                this.moure = true;
                basex = e.X;
                basey = e.Y;
            }
            this.BringToFront();
        }

        private void ObjetoControl_MouseMove(object sender, MouseEventArgs e)
        {
            cX = e.X;
            cY = e.Y;
            if (this.moure == true)
            {
                // Pointer positions are relative to the form, so moving it by the offset keeps the
                // grabbed spot under the cursor; grabbed at (50,20) and moved to (60,25) gives dx
                // -10, dy -5, so the form moves 10 right and 5 down.
                int dx = this.basex - e.X;
                int dy = this.basey - e.Y;
                this.Left = this.Left - dx;
                this.Top = this.Top - dy;
            }
        }

        private void ObjetoControl_MouseUp(object sender, MouseEventArgs e)
        {
            this.moure = false;
        }
        #endregion

        private void listaMemorias_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Escape closes the dialog and marks the key handled.
        /// </summary>
        private void DSP_Gestion_Memorias_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Polling starts only once the form has loaded; before that the constructor's single
        /// Update_Info call sets the controls.
        /// </summary>
        private void DSP_Gestion_Memorias_Load(object sender, EventArgs e)
        {
            timerUPDATE.Enabled = true;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void bUPDATE_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Converts the entered angle and asks the driver to apply it; the field runs from -90 to
        /// 90 in steps of 0.5.
        /// </summary>
        private void bTILT_Click(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;

            // Angle times -2 plus 20: 5.0 gives 10, -2.5 gives 25, and the field's range maps to
            // 200 down to -160; half steps doubled are whole numbers, so the cast drops nothing.
            cajas.cajas[IdCaja].SetTilt = (int)(eTILT.Value*-2)+20;

            try
            {
                // Any exception from the driver is swallowed, so the dialog stays open and the
                // timer keeps polling.
                cajas.cajas[IdCaja].Drv_NETV2.Tilt_Cfg();
            }
            catch
            {
            }

            noupdate--;
            timerUPDATE.Interval = 100;
        }

        /// <summary>
        /// Skips a tick while a handler has noupdate raised; otherwise refreshes every control from
        /// the unit and puts the period back to 100 ms.
        /// </summary>
        private void timerUPDATE_Tick(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            Update_Info();

            ResumeLayout();
            noupdate--;
            timerUPDATE.Interval = 100;
        }

        /// <summary>
        /// Checked writes SetLeds 0 and unchecked writes 1, the inverse of the mapping in
        /// Update_Info; the poll period is then stretched to 1000 ms until the next tick resets it.
        /// </summary>
        private void oLEDS_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            if (oLEDS.Checked)
            {
                cajas.cajas[IdCaja].SetLeds = 0;
            }
            else
            {
                cajas.cajas[IdCaja].SetLeds = 1;
            }
            try
            {
                // Vars_Update is skipped when there is no driver, leaving the Set* value stored on
                // the unit; driver exceptions are swallowed.
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 1000;
            noupdate--;
        }

        /// <summary>
        /// Runs whenever this button's Checked changes, on gaining or losing it, and always forces
        /// this button checked and the other two unchecked with noupdate raised so the sibling
        /// handlers return early.
        /// </summary>
        private void oECO_OFF_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oECO_AUTO.Checked = false;
            oECO_OFF.Checked = true;
            oECO_ON.Checked = false;

            // SetEco 0 pairs with the default case in Update_Info; the 2000 ms period below holds
            // off the next refresh until the following tick resets it.
            cajas.cajas[IdCaja].SetEco = 0;

            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }

        /// <summary>
        /// Same pattern as oECO_OFF_CheckedChanged, selecting AUTO and writing SetEco 2.
        /// </summary>
        private void oECO_AUTO_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oECO_AUTO.Checked = true;
            oECO_OFF.Checked = false;
            oECO_ON.Checked = false;

            cajas.cajas[IdCaja].SetEco = 2;
            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }

        /// <summary>
        /// Same pattern, selecting oECO_ON and writing SetEco 1, which Update_Info maps back to
        /// this button.
        /// </summary>
        private void oECO_ON_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oECO_AUTO.Checked = false;
            oECO_OFF.Checked = false;
            oECO_ON.Checked = true;

            cajas.cajas[IdCaja].SetEco = 1;
            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }

        private void bIP_Click(object sender, EventArgs e)
        {
            string ip;
            ip = String.Format("{0}.{1}.{2}.{3}", eIP1.Value, eIP2.Value, eIP3.Value,eIP4.Value);
            cajas.cajas[IdCaja].Hardware_ID = ip;
            
            // Connect is set to -2 and the existing driver is closed and dropped, so no driver
            // remains tied to the old address.
            cajas.cajas[IdCaja].Connect = -2;

            if (cajas.cajas[IdCaja].Drv_NETV2 != null)
                cajas.cajas[IdCaja].Drv_NETV2.Close();
            cajas.cajas[IdCaja].Drv_NETV2 = null;

            ForceClose = true;
            Close();
        }

        /// <summary>
        /// Input source handlers follow the ECO pattern, writing SetDanteSource 0 for analog, 1 for
        /// Dante and 2 for auto, the values Update_Info reads from Dante_Source.
        /// </summary>
        private void oDANTE_Analog_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oDANTE_Auto.Checked = false;
            oDANTE_Dante.Checked = false;
            oDANTE_Analog.Checked = true;

            cajas.cajas[IdCaja].SetDanteSource = 0;
            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }

        private void oDANTE_Dante_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oDANTE_Auto.Checked = false;
            oDANTE_Dante.Checked = true;
            oDANTE_Analog.Checked = false;

            cajas.cajas[IdCaja].SetDanteSource = 1;
            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }

        private void oDANTE_Auto_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oDANTE_Auto.Checked = true;
            oDANTE_Dante.Checked = false;
            oDANTE_Analog.Checked = false;

            cajas.cajas[IdCaja].SetDanteSource = 2;
            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }

        /// <summary>
        /// ALC handlers follow the same pattern with two buttons, writing SetDanteALC 0 for off and
        /// 1 for auto.
        /// </summary>
        private void oALC_Off_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oALC_Off.Checked = true;
            oALC_Auto.Checked = false;

            cajas.cajas[IdCaja].SetDanteALC = 0;
            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }

        private void oALC_Auto_CheckedChanged(object sender, EventArgs e)
        {
            if (noupdate > 0) return;
            noupdate++;
            SuspendLayout();

            oALC_Off.Checked = false;
            oALC_Auto.Checked = true;

            cajas.cajas[IdCaja].SetDanteALC = 1;
            try
            {
                if (cajas.cajas[IdCaja].Drv_NETV2 != null) cajas.cajas[IdCaja].Drv_NETV2.Vars_Update();
            }
            catch
            {
            }

            ResumeLayout();
            timerUPDATE.Interval = 2000;
            noupdate--;
        }
    }
}
