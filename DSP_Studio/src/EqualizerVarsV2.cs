/*
 * Provides one row of controls for editing a single band, eq.eq[m_Subset], of an EqualizerV2:
 * filter type, order, frequency, gain, Q and bypass. Sets, or Set_Globals, which also stores
 * config and cajas, binds the row to an equalizer and a band and copies the band's values into the
 * controls. Each user edit then writes the changed field back into the band and calls UpdateSets,
 * which hands the equalizer to cajas and redraws its graph. The shared counter modosetup tells
 * user edits apart from assignments made by code. Handlers raise it around their own writes,
 * UpdateSets acts only when it is zero, a filter change resets band defaults only at depth one,
 * and the frequency handler ignores changes while it is positive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public class EqualizerVarsV2 : UserControl
    {

        /// <summary>
        /// Spin box whose arrow buttons step by an amount that grows with the value, using the same
        /// tiers as Ajustar_Fq_Rango: 2 below 100, 10 up to 1000, 100 up to 10000, then 500. Each
        /// press assigns Value directly, so the result must lie within Minimum and Maximum, as
        /// NumericUpDown throws otherwise.
        /// </summary>
        public class FQNumericUpDown : System.Windows.Forms.NumericUpDown
        {

            public override void UpButton()
            {
                Decimal i = Value;
                // The tier is picked from the current value: 98 goes to 100, then 100 goes to 110,
                // and 1000 goes to 1100. A value below 2 is left unchanged.
                if ((i >= 2) && (i < 100)) i+=2;
                else
                    if ((i >= 100) && (i < 1000)) i+=10;
                else
                        if ((i >= 1000) && (i < 10000)) i+=100;
                else
                            if (i >= 10000) i+=500;
                Value = i;
            }
            public override void DownButton()
            {
                Decimal i = Value;
                // The bounds are inclusive at the top, so stepping down mirrors stepping up: 1100
                // goes to 1000, then 1000 to 990, and 100 to 98. Values of 10 or less are left
                // unchanged.
                if ((i <= 20000) && (i > 10000)) i-=500;
                else
                    if ((i <= 10000) && (i > 1000)) i-=100;
                else
                        if ((i <= 1000) && (i > 100)) i-=10;
                else
                    if (i > 10) i-=2;
                Value = i;
            }
        }
        #region ClassGlobal
        public Cajas cajas;
        public Configuracion config;
        public EqualizerV2 eq;


        /// <summary>
        /// Number of grid steps added when a rising frequency is snapped in Ajustar_Fq_Rango.
        /// Pressing Enter in any of the three spin boxes sets it to 0, and each snap restores it to
        /// 1.
        /// </summary>
        int autoinc = 1;
        int m_Subset;
        /// <summary>
        /// Nesting counter for changes made by code. While it is positive, the handlers that check
        /// it skip default resets, frequency snapping and the push to cajas. Methods raise and
        /// lower it in pairs around their own control writes.
        /// </summary>
        public int modosetup;
        #endregion
        public EqualizerVarsV2()
        {
            // Held at 1 while the designer controls get their starting values, so the change
            // handlers fired by these assignments neither reset defaults nor push anything.
            modosetup = 1;
            eq = null;
            m_Subset = 0;
            InitializeComponent();
            filtro.SelectedIndex = 0;
            orden.SelectedIndex = 0;
            gnFq.Value = 1000;
            gnG.Value = 0;
            gnQ.Value = 0.5M;
            modosetup = 0;

            // No equalizer is bound yet, so this only resets modosetup to 0.
            UpdateSets();
        }

        /// <summary>
        /// Only the references are kept. cajas must be set through here before any edit, because
        /// UpdateSets calls into it whenever an equalizer is bound.
        /// </summary>
        public void Set_Globals(ref Configuracion _config, ref Cajas _cajas, ref EqualizerV2 _eq, int _subset)
        {
            config = _config;
            cajas = _cajas;
            Sets(ref _eq, _subset);
        }

        public void Localize()
        {
            this.SuspendLayout();
            this.ResumeLayout();
        }

        [Description("Subset")]
        public int Subset
        {
            get { return m_Subset; }
            // Stores the band index and repaints only. Unlike Sets, it neither reloads the
            // controls nor checks the index against eq.eq.
            set
            {
                m_Subset = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Pushes the bound band outward. It mirrors the band's Bypass flag on the mute button,
        /// locks the editing inputs while bypassed, passes the whole equalizer to cajas under the
        /// EQ id, then redraws this band's graph. It does nothing while modosetup is positive, so
        /// nested changes push only once, when the outermost handler finishes.
        /// </summary>
        public void UpdateSets()
        {
            if (modosetup <= 0)
            {
                if (eq != null)
                {
                    bMute.OnOff = eq.eq[m_Subset].Bypass;
                    orden.Enabled = gnFq.Enabled = gnG.Enabled = gnQ.Enabled = filtro.Enabled = !bMute.OnOff;

                    cajas.Control_Vars_EditorV2(Cajas.idVars.EQ, eq);
                    eq.Grafica(m_Subset);
                    eq.Refresh();
                }
                // Clamps the counter back to zero, even when no equalizer is bound.
                modosetup = 0;
            }
        }

        /// <summary>
        /// Binds the row to an equalizer and band index and loads the band into the controls; the
        /// raised counter stops the change handlers from resetting defaults, snapping or pushing.
        /// Fq and Q must lie within the spin boxes' ranges and Order must be 1 or 2, as
        /// out-of-range assignments throw; only Gain is guarded. A null eq just sets the title.
        /// </summary>
        public void Sets(ref EqualizerV2 _eq, int _subset)
        {
            modosetup++;
            eq = _eq;
            m_Subset = _subset;
            lTitle.Text = ("Equalizer " + (m_Subset + 1));
            lTitle.ForeColor = Color_Set(m_Subset);
            if (eq != null)
            {
                // A bypassed band gets a dark gray title in place of the Gray that Color_Set
                // returns.
                if (eq.eq[m_Subset].Bypass) lTitle.ForeColor = Color.DarkGray;
                int id = eq.eq[m_Subset].Filter;
                // Filter 7 is shown as list entry 6, because filtro_SelectedIndexChanged stores
                // the entry at index 6 as the list index plus one.
                if (id == 7) id = 6;
                filtro.SelectedIndex = id;
                // Order 1 or 2 maps to list index 0 or 1.
                orden.SelectedIndex = eq.eq[m_Subset].Order - 1;
                gnFq.Value = (decimal)eq.eq[m_Subset].Fq;
                // A gain outside the spin box range makes this assignment throw. The box then
                // shows 0, and if it was not already 0, its ValueChanged handler writes 0 into the
                // band's Gain.
                try
                {
                    gnG.Value = (decimal)eq.eq[m_Subset].Gain;
                }
                catch
                {
                    gnG.Value = 0;
                }
                gnQ.Value = (decimal)eq.eq[m_Subset].Q;
                bMute.OnOff=eq.eq[m_Subset].Bypass;
                orden.Enabled = gnFq.Enabled = gnG.Enabled = gnQ.Enabled = filtro.Enabled = !bMute.OnOff;
            }
            modosetup--;
            Invalidate();
        }

        /// <summary>
        /// Reloads the controls from the band that is already bound. Unlike Sets, it leaves the
        /// title text, the mute button and the enabled states as they are, and it colors a bypassed
        /// title black.
        /// </summary>
        public void Refresh_Sets()
        {
            modosetup++;
            if (eq != null)
            {
                lTitle.ForeColor = Color_Set(m_Subset);

                if (eq.eq[m_Subset].Bypass) lTitle.ForeColor = Color.Black;
                int id = eq.eq[m_Subset].Filter;
                if (id == 7) id = 6;
                filtro.SelectedIndex = id;
                orden.SelectedIndex = eq.eq[m_Subset].Order - 1;
                gnFq.Value = (decimal)eq.eq[m_Subset].Fq;
                try
                {
                    gnG.Value = (decimal)eq.eq[m_Subset].Gain;
                }
                catch
                {
                    gnG.Value = 0;
                }
                gnQ.Value = (decimal)eq.eq[m_Subset].Q;
            }
            modosetup--;
        }


        /// <summary>
        /// Shows only the inputs that apply to the chosen filter type; Fq is visible for every type
        /// except OFF. When the user makes the change, the band is first reset through Set_Def_EQ
        /// and then given the new filter type. Butterworth, shelf and AllPass types also take the
        /// order currently picked in orden.
        /// </summary>
        private void filtro_SelectedIndexChanged(object sender, EventArgs e)
        {
            modosetup++;
            EqualizerV2.Filtro id = (EqualizerV2.Filtro)filtro.SelectedIndex;
            gnFq.Visible = true;
            switch (id)
            {
                case (EqualizerV2.Filtro.OFF):
                    orden.Visible = false;
                    gnFq.Visible = false;
                    gnG.Visible = false;
                    gnQ.Visible = false;
                    // A count of 1 means only this handler has raised modosetup, so the user
                    // picked the entry. During Sets, Refresh_Sets, bReset_Click or the constructor
                    // the count is higher, and only visibility changes. Set_Def_EQ runs before
                    // Filter is stored, so its Q choice follows the band's previous filter value.
                    if (modosetup == 1)
                    {
                        Set_Def_EQ();
                        if (eq != null) eq.eq[m_Subset].Filter = (int)id;
                    }
                    break;
                case (EqualizerV2.Filtro.UNUSED):
                case (EqualizerV2.Filtro.AllPass):
                    orden.Visible = false;
                    gnG.Visible = false;
                    gnQ.Visible = true;
                    if (modosetup == 1)
                    {
                        Set_Def_EQ();
                        // These two choices are stored as the list index plus one, so list index 6
                        // is saved as 7, the value Sets maps back to 6.
                        if (eq != null) eq.eq[m_Subset].Filter = (int)id+1;
                        if (eq != null) eq.eq[m_Subset].Order = orden.SelectedIndex + 1;
                    }
                    break;
                case (EqualizerV2.Filtro.PEQ):
                    orden.Visible = false;
                    gnG.Visible = true;
                    gnQ.Visible = true;

                    if (modosetup == 1)
                    {
                        Set_Def_EQ();
                        if (eq != null) eq.eq[m_Subset].Filter = (int)id;
                    }
                    break;
                case (EqualizerV2.Filtro.ButterworthLP):
                case (EqualizerV2.Filtro.ButterworthHP):
                    orden.Visible = true;
                    gnG.Visible = false;
                    gnQ.Visible = false;
                    if (modosetup == 1)
                    {
                        Set_Def_EQ();
                        if (eq != null) eq.eq[m_Subset].Filter = (int)id;
                        // Set_Def_EQ has just set Order to 1. This line overwrites it with the
                        // order shown in orden, which Set_Def_EQ leaves unchanged.
                        if (eq != null) eq.eq[m_Subset].Order = orden.SelectedIndex + 1;
                    }
                    break;
                case (EqualizerV2.Filtro.LinkwitzLP):
                case (EqualizerV2.Filtro.LinkwitzHP):
                    orden.Visible = false;
                    gnG.Visible = false;
                    gnQ.Visible = false;
                    if (modosetup == 1)
                    {
                        Set_Def_EQ();
                        if (eq != null) eq.eq[m_Subset].Filter = (int)id;
                    }
                    break;
                case (EqualizerV2.Filtro.LowShelf):
                case (EqualizerV2.Filtro.HighShelf):
                    orden.Visible = true;
                    gnG.Visible = true;
                    gnQ.Visible = false;
                    if (modosetup == 1)
                    {
                        Set_Def_EQ();
                        if (eq != null) eq.eq[m_Subset].Filter = (int)id;
                        if (eq != null) eq.eq[m_Subset].Order = orden.SelectedIndex + 1;
                    }
                    break;

            }
            modosetup--;
            UpdateSets();
        }

        /// <summary>
        /// Writes the order without checking modosetup, so it also runs when Sets, Refresh_Sets or
        /// bReset_Click set orden. The push through UpdateSets still waits for the outermost
        /// change.
        /// </summary>
        private void orden_SelectedIndexChanged(object sender, EventArgs e)
        {
            modosetup++;
            if (eq != null) eq.eq[m_Subset].Order = orden.SelectedIndex + 1;
            modosetup--;
            UpdateSets();
        }

        /// <summary>
        /// Gives the title color for a band index: six fixed tints for bands 0 to 5, where 2 and 3
        /// share one, and white beyond that. Gray overrides any tint when the bound band is
        /// bypassed.
        /// </summary>
        Color Color_Set(int _s)
        {
            Color v = Color.White;
            switch (_s)
            {
                case 0:
                    v = Color.FromArgb(255, 255, 128);
                    break;
                case 1:
                    v = Color.FromArgb(255, 197, 138);
                    break;
                case 2:
                    v = Color.FromArgb(255, 206, 255);
                    break;
                case 3:
                    v = Color.FromArgb(255, 206, 255);
                    break;
                case 4:
                    v = Color.FromArgb(179, 255, 179);
                    break;
                case 5:
                    v = Color.FromArgb(179, 200, 179);
                    break;
                default:
                    v = Color.White;
                    break;
            }
            // The bypass test reads the bound band m_Subset, not the _s argument.
            if (eq != null)
                if (eq.eq[m_Subset].Bypass) v = Color.Gray;

            return v;


        }

        /// <summary>
        /// Unlike gnFq_ValueChanged, this writes the gain even while modosetup is positive. Values
        /// loaded by Sets or Set_Def_EQ are therefore written back unchanged, and only the
        /// UpdateSets push is held back.
        /// </summary>
        private void gnG_ValueChanged(object sender, EventArgs e)
        {
            modosetup++;
            if (eq != null) eq.eq[m_Subset].Gain = (double)gnG.Value;
            modosetup--;
            UpdateSets();


        }


        /// <summary>
        /// Same pattern as gnG_ValueChanged, applied to Q.
        /// </summary>
        private void gnQ_ValueChanged(object sender, EventArgs e)
        {
            modosetup++;
            if (eq != null) eq.eq[m_Subset].Q = (double)gnQ.Value;
            modosetup--;
            UpdateSets();
        }

        /// <summary>
        /// Clamps a new frequency vcons to 20–20000, then snaps it to a grid whose step is 2 up to
        /// 100, 10 up to 1000, 100 up to 10000 and 500 above. ini is the band's previous frequency
        /// and sets the direction. Falling values are rounded down to the grid; rising ones are
        /// rounded down and then moved up by autoinc steps, so a spin press of 2 still reaches the
        /// next grid point.
        /// </summary>
        double Ajustar_Fq_Rango(double ini, double vcons)
        {
            if (ini == vcons) return vcons;
            if (vcons > 20000) vcons = 20000;
            if (vcons < 20) vcons = 20;

            // Bajada
            if ((ini - vcons) > 0.0)
            {
                // Example: the spin box steps 1000 down by 2 to 998. 998 is in the 100–1000 tier,
                // and 998/10 = 99.8 truncates to 99, giving 990. At a boundary, 10000 reached from
                // above falls in the 100 tier and stays 10000.
                if (vcons > 10000)
                {
                    vcons = vcons / 500; vcons = Math.Truncate(vcons);
                    vcons = (vcons * 500);

                }
                else
                    if (vcons > 1000)
                    {
                        vcons = vcons / 100; vcons = Math.Truncate(vcons);
                        vcons = (vcons * 100);
                    }
                    else
                        if (vcons > 100)
                        {
                            vcons = vcons / 10; vcons = Math.Truncate(vcons);
                            vcons = (vcons * 10);
                        }
                        else
                            if (vcons > 20)
                            {
                                vcons = vcons / 2; vcons = Math.Truncate(vcons);
                                vcons = (vcons * 2);
                            }
            }
            else
            {
                // Subida
                if (vcons >= 10000)
                {
                    // Example: 1000 stepped up to 1002 gives 1002/100 = 10.02, truncated to 10,
                    // plus autoinc 1 makes 11, so 1100. With autoinc 0 after Enter, a typed 1234
                    // becomes 1200.
                    vcons = vcons / 500; vcons = Math.Truncate(vcons) + autoinc;
                    vcons = (vcons * 500);
                }
                else
                    if (vcons >= 1000)
                    {
                        vcons = vcons / 100; vcons = Math.Truncate(vcons) + autoinc;
                        vcons = (vcons * 100);
                    }
                    else
                        if (vcons >= 100)
                        {
                            vcons = vcons / 10; vcons = Math.Truncate(vcons) + autoinc;
                            vcons = (vcons * 10);
                        }
                        else
                            if (vcons >= 20)
                            {
                                vcons = vcons / 2; vcons = Math.Truncate(vcons) + autoinc;
                                vcons = (vcons * 2);
                            }
            }

            // A rise to 20000 computes 41 × 500 = 20500, so the range is clamped again.
            if (vcons > 20000) vcons = 20000;
            if (vcons < 20) vcons = 20;
            // autoinc applies to one snap only.
            autoinc = 1;
            return vcons;

        }

        /// <summary>
        /// Ignores changes made by code, including its own rewrite of gnFq.Value below, which
        /// raises this event again while modosetup is 1. The stored Fq is read as the previous
        /// value before it is replaced with the snapped one.
        /// </summary>
        private void gnFq_ValueChanged(object sender, EventArgs e)
        {
            if (modosetup > 0) return;
            modosetup++;
            if (eq != null)
            {

                gnFq.Value = (decimal)Ajustar_Fq_Rango(eq.eq[m_Subset].Fq, (double)gnFq.Value);
                eq.eq[m_Subset].Fq = (double)gnFq.Value;
            }
            modosetup--;
            UpdateSets();

        }

        /// <summary>
        /// Resets the bound band to its per-index default frequency, gain 0, order 1 and not
        /// bypassed, and copies these into the spin boxes. Filter is left as it is, and the raised
        /// counter keeps gnFq from snapping the new value. Its UpdateSets pushes only when it is
        /// entered with modosetup at 0; from filtro_SelectedIndexChanged, the caller's closing
        /// UpdateSets does the push.
        /// </summary>
        void Set_Def_EQ()
        {
            if (eq != null)
            {
                modosetup++;

                switch (m_Subset)
                {
                    case 0:
                        eq.eq[m_Subset].Fq = 125;
                        break;
                    case 1:
                        eq.eq[m_Subset].Fq = 250;
                        break;
                    case 2:
                        eq.eq[m_Subset].Fq = 1000;
                        break;
                    case 3:
                        eq.eq[m_Subset].Fq = 4000;
                        break;
                    case 4:
                        eq.eq[m_Subset].Fq = 6300;
                        break;
                    case 5:
                        eq.eq[m_Subset].Fq = 10000;
                        break;
                    default:
                        // Bands past the sixth get 250 plus 100 per index; for example, index 6
                        // gives 850.
                        eq.eq[m_Subset].Fq = (250 + (m_Subset * 100));
                        break;

                };

                eq.eq[m_Subset].Gain = 0;
                // Filter values of 1 or less get Q 0.7, and all others get 0.5.
                if (eq.eq[m_Subset].Filter <= 1)
                    eq.eq[m_Subset].Q = 0.7;
                else
                    eq.eq[m_Subset].Q = 0.5;
                eq.eq[m_Subset].Order = 1;
                eq.eq[m_Subset].Bypass = false;
                gnFq.Value = (decimal)eq.eq[m_Subset].Fq;
                gnG.Value = (decimal)eq.eq[m_Subset].Gain;
                gnQ.Value = (decimal)eq.eq[m_Subset].Q;
                modosetup--;
                UpdateSets();
            }
        }

        /// <summary>
        /// Returns the band to filter 0 with the same defaults as Set_Def_EQ. Because Filter is
        /// cleared first, Q is always 0.7 here. Setting filtro and orden with the counter raised
        /// only updates visibility and rewrites Order, and the closing UpdateSets pushes once.
        /// </summary>
        private void bReset_Click(object sender, EventArgs e)
        {
            if (eq != null)
            {
                modosetup++;
                eq.eq[m_Subset].Filter = 0;
                switch (m_Subset)
                {
                    case 0:
                        eq.eq[m_Subset].Fq = 125;
                        break;
                    case 1:
                        eq.eq[m_Subset].Fq = 250;
                        break;
                    case 2:
                        eq.eq[m_Subset].Fq = 1000;
                        break;
                    case 3:
                        eq.eq[m_Subset].Fq = 4000;
                        break;
                    case 4:
                        eq.eq[m_Subset].Fq = 6300;
                        break;
                    case 5:
                        eq.eq[m_Subset].Fq = 10000;
                        break;
                    default:
                        eq.eq[m_Subset].Fq = (250 + (m_Subset * 100));
                        break;

                };

                eq.eq[m_Subset].Gain = 0;
                if (eq.eq[m_Subset].Filter <= 1)
                    eq.eq[m_Subset].Q = 0.7; 
                else 
                    eq.eq[m_Subset].Q = 0.5;
                eq.eq[m_Subset].Order = 1;
                eq.eq[m_Subset].Bypass = false;
                filtro.SelectedIndex = eq.eq[m_Subset].Filter;
                orden.SelectedIndex = eq.eq[m_Subset].Order - 1;
                gnFq.Value = (decimal)eq.eq[m_Subset].Fq;
                gnG.Value = (decimal)eq.eq[m_Subset].Gain;
                gnQ.Value = (decimal)eq.eq[m_Subset].Q;
                modosetup--;
                UpdateSets();
            }
        }


        /// <summary>
        /// Toggles the band's Bypass, mirrors it on the mute button and disables the five editing
        /// inputs while bypassed. UpdateSets then repeats that sync and pushes the change.
        /// </summary>
        private void bMute_Click(object sender, EventArgs e)
        {
            if (eq != null)
            {
                modosetup++;
                if (eq.eq[m_Subset].Bypass == false)
                    eq.eq[m_Subset].Bypass = true;
                else eq.eq[m_Subset].Bypass = false;
                modosetup--;
                bMute.OnOff = eq.eq[m_Subset].Bypass;
                if (bMute.OnOff)
                {
                    orden.Enabled = false;
                    gnFq.Enabled = false;
                    gnG.Enabled = false;
                    gnQ.Enabled = false;
                    filtro.Enabled = false;

                }
                else
                {
                    orden.Enabled = true;
                    gnFq.Enabled = true;
                    gnG.Enabled = true;
                    gnQ.Enabled = true;
                    filtro.Enabled = true;
                }

                UpdateSets();
            }
        }

        /// <summary>
        /// Enter zeroes autoinc, so the next rising frequency snap rounds down to the grid without
        /// an extra step. The key is also consumed, so no KeyPress follows. The gnFq and gnQ
        /// handlers do the same.
        /// </summary>
        private void gnG_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                autoinc = 0;
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void gnFq_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                autoinc = 0;
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void gnQ_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                autoinc = 0;
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseńador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseńador. No se puede modificar 
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gnFq = new System.Windows.Forms.NumericUpDown();
            this.gnQ = new System.Windows.Forms.NumericUpDown();
            this.ttBotones = new System.Windows.Forms.ToolTip(this.components);
            this.gnG = new System.Windows.Forms.NumericUpDown();
            this.orden = new System.Windows.Forms.ComboBox();
            this.filtro = new System.Windows.Forms.ComboBox();
            this.lTitle = new System.Windows.Forms.Label();
            this.bReset = new Ctrl_IconButton(this.components);
            this.bMute = new Ctrl_IconButtonSwitch(this.components);
            this.gnFq.BeginInit();
            this.gnQ.BeginInit();
            this.gnG.BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bReset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMute)).BeginInit();
            this.SuspendLayout();
            // 
            // gnFq
            // 
            this.gnFq.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gnFq.DecimalPlaces = 2;
            this.gnFq.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.gnFq.Location = new System.Drawing.Point(296, 4);
            this.gnFq.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.gnFq.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.gnFq.Name = "gnFq";
            this.gnFq.Size = new System.Drawing.Size(71, 20);
            this.gnFq.TabIndex = 20;
            this.gnFq.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.gnFq.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.gnFq.ValueChanged += new System.EventHandler(this.gnFq_ValueChanged);
            this.gnFq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gnFq_KeyDown);
            // 
            // gnQ
            // 
            this.gnQ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gnQ.DecimalPlaces = 2;
            this.gnQ.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.gnQ.Location = new System.Drawing.Point(375, 4);
            this.gnQ.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.gnQ.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            131072});
            this.gnQ.Name = "gnQ";
            this.gnQ.Size = new System.Drawing.Size(68, 20);
            this.gnQ.TabIndex = 19;
            this.gnQ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.gnQ.Value = new decimal(new int[] {
            50,
            0,
            0,
            131072});
            this.gnQ.ValueChanged += new System.EventHandler(this.gnQ_ValueChanged);
            this.gnQ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gnQ_KeyDown);
            // 
            // gnG
            // 
            this.gnG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gnG.DecimalPlaces = 2;
            this.gnG.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.gnG.Location = new System.Drawing.Point(217, 4);
            this.gnG.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.gnG.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            -2147483648});
            this.gnG.Name = "gnG";
            this.gnG.Size = new System.Drawing.Size(71, 20);
            this.gnG.TabIndex = 18;
            this.gnG.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.gnG.ValueChanged += new System.EventHandler(this.gnG_ValueChanged);
            this.gnG.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gnG_KeyDown);
            // 
            // orden
            // 
            this.orden.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.orden.FormattingEnabled = true;
            this.orden.Items.AddRange(new object[] {
            "Order 1",
            "Order 2"});
            this.orden.Location = new System.Drawing.Point(451, 4);
            this.orden.Name = "orden";
            this.orden.Size = new System.Drawing.Size(65, 21);
            this.orden.TabIndex = 12;
            this.orden.SelectedIndexChanged += new System.EventHandler(this.orden_SelectedIndexChanged);
            // 
            // filtro
            // 
            this.filtro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filtro.FormattingEnabled = true;
            this.filtro.Items.AddRange(new object[] {
            "OFF",
            "PEQ",
            "Low Shelf",
            "High Shelf",
            "Butterworth LP",
            "Butterworth HP",
            "AllPass"});
            this.filtro.Location = new System.Drawing.Point(98, 4);
            this.filtro.Name = "filtro";
            this.filtro.Size = new System.Drawing.Size(111, 21);
            this.filtro.TabIndex = 11;
            this.filtro.SelectedIndexChanged += new System.EventHandler(this.filtro_SelectedIndexChanged);
            // 
            // lTitle
            // 
            this.lTitle.AutoSize = true;
            this.lTitle.ForeColor = System.Drawing.Color.White;
            this.lTitle.Location = new System.Drawing.Point(3, 8);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(59, 13);
            this.lTitle.TabIndex = 23;
            this.lTitle.Text = "Equalizer 1";
            // 
            // bReset
            // 
            this.bReset.BackColor = System.Drawing.Color.Transparent;
            this.bReset.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.bReset.Image = global::DSP_Studio.Properties.Resources.Sync_normal;
            this.bReset.Img = global::DSP_Studio.Properties.Resources.Sync_normal;
            this.bReset.Img_Disabled = global::DSP_Studio.Properties.Resources.Sync_off;
            this.bReset.Img_Over = global::DSP_Studio.Properties.Resources.Sync_click;
            this.bReset.Location = new System.Drawing.Point(529, 2);
            this.bReset.Margin = new System.Windows.Forms.Padding(0);
            this.bReset.Name = "bReset";
            this.bReset.Size = new System.Drawing.Size(26, 25);
            this.bReset.TabIndex = 25;
            this.bReset.TabStop = false;
            this.bReset.Click += new System.EventHandler(this.bReset_Click);
            // 
            // bMute
            // 
            this.bMute.BackColor = System.Drawing.Color.Transparent;
            this.bMute.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.bMute.Image = global::DSP_Studio.Properties.Resources.Mute_on_normal;
            this.bMute.Img_0 = global::DSP_Studio.Properties.Resources.Mute_on_normal;
            this.bMute.Img_0_Over = global::DSP_Studio.Properties.Resources.Mute_on_over;
            this.bMute.Img_1 = global::DSP_Studio.Properties.Resources.Mute_off_normal;
            this.bMute.Img_1_Over = global::DSP_Studio.Properties.Resources.Mute_off_over;
            this.bMute.Img_Disabled = global::DSP_Studio.Properties.Resources.Mute_on_off;
            this.bMute.Location = new System.Drawing.Point(558, 2);
            this.bMute.Margin = new System.Windows.Forms.Padding(0);
            this.bMute.Name = "bMute";
            this.bMute.OnOff = false;
            this.bMute.Size = new System.Drawing.Size(26, 25);
            this.bMute.TabIndex = 24;
            this.bMute.TabStop = false;
            this.bMute.Click += new System.EventHandler(this.bMute_Click);
            // 
            // EqualizerVars
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.Controls.Add(this.bReset);
            this.Controls.Add(this.bMute);
            this.Controls.Add(this.lTitle);
            this.Controls.Add(this.gnFq);
            this.Controls.Add(this.gnQ);
            this.Controls.Add(this.gnG);
            this.Controls.Add(this.orden);
            this.Controls.Add(this.filtro);
            this.Name = "EqualizerVars";
            this.Size = new System.Drawing.Size(585, 28);
            this.gnFq.EndInit();
            this.gnQ.EndInit();
            this.gnG.EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bReset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bMute)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its range of 20 to 20000 matches the clamp in Ajustar_Fq_Rango, and with Increment 2 a
        /// spin press moves 2 before snapping.
        /// </summary>
        private System.Windows.Forms.NumericUpDown gnFq;
        private System.Windows.Forms.NumericUpDown gnQ;
        private System.Windows.Forms.ToolTip ttBotones;
        private System.Windows.Forms.NumericUpDown gnG;
        private System.Windows.Forms.ComboBox orden;
        private System.Windows.Forms.ComboBox filtro;
        private System.Windows.Forms.Label lTitle;
        private Ctrl_IconButtonSwitch bMute;
        private Ctrl_IconButton bReset;
    }
}
