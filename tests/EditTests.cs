using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;

namespace Tests
{
    // The EDITAR panel (DSP_Menu_Info) and the full EQ windows, on stand-in units brought online
    // by MainForm's poll; the panel's controls are worked with the mouse events they handle.
    public class EditTests
    {
        static void Mouse(Control c, string ev, int x, int y)
        {
            typeof(Control).GetMethod("On" + ev, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        static void Click(Control c, int x, int y)
        {
            Mouse(c, "MouseDown", x, y);
            Mouse(c, "MouseUp", x, y);
        }

        static void Drag(Control c, int x, int y, int y2)
        {
            Mouse(c, "MouseDown", x, y);
            Mouse(c, "MouseMove", x, y2);
            Mouse(c, "MouseUp", x, y2);
        }

        // Picks a row of a presets list as a click and a double-click do, answering Yes to its question.
        static void Pick(Control presets, int row)
        {
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f.GetType().Name == "MessageBoxForm") { f.DialogResult = DialogResult.Yes; return; } };
            t.Start();
            foreach (string ev in new[] { "listaMemorias_CellEnter", "listaMemorias_CellDoubleClick" })
                presets.GetType().GetMethod(ev, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(presets, new object[] { null, new DataGridViewCellEventArgs(0, row) });
            t.Stop();
        }

        // The main window with one unit of the driver online at the address, focused in EDITAR, for the body.
        static void Editar(string driver, string ip, Action<DSP_Menu_Info, StandIn, Cajas.Caja> body)
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "dspstudio-edit"));
            var config = new Configuracion();
            config.Load();
            config.asistente = 0;
            var fm = new MainForm(ref config, false);
            fm.SetMain(ref fm);
            fm.Show();
            Cajas.Cajas_Modelos model = Array.Find(fm.cajas.modelos, m => m != null && m.Driver == driver);
            Cajas.Caja c = fm.cajas.cajas[0];
            using (StandIn unit = StandIn.Unit("--ip " + ip + " --model " + model.Id + " --dante " + model.Dante))
            {
                try
                {
                    fm.cajas.Add_In_Project(model.Id, ip, "Desktop");
                    Assert.True(StandIn.Pump(() => c.MemoriasLeidas, 30));
                    fm.sMenu.Menu = 1;
                    fm.sMenu.Update_Menus();
                    // As a click on its tile: selected; the poll then loads it into the panel.
                    fm.cajas.Select(0, true);
                    StandIn.Pump(() => false, 1);
                    if (driver == "NET2") c.MemoriaEdit.Sets.SetsV2[1].Filter = (int)EqualizerV2.Filtro.PEQ;
                    fm.sMenu.pDSP_Info.Iniciar_Datos();
                    StandIn.Pump(() => false, 1);
                    body(fm.sMenu.pDSP_Info, unit, c);
                    Assert.True(c.Modificado);
                }
                finally
                {
                    c.Modificado = false;
                    fm.Close();
                }
            }
        }

        // The base preset is picked from the presets list (SPEECH, then FLAT again), and the EQ edit
        // between carries it; the polarity shown is the one the unit gets.
        [Fact]
        public void Gain_delay_EQ_band_preset_and_polarity_from_the_panel_reach_a_NET2_unit()
        {
            Editar("NET2", "127.0.0.81", (p, unit, c) =>
            {
                Click(UpdaterTests.Field<Ctrl_GainV2>(p, "cGainV2"), 30, 109);        // step 19: -9.5 dB
                Click(UpdaterTests.Field<Ctrl_DelayV2>(p, "cDelayV2"), 89, 50);       // 50 m
                Ctrl_PresetsV2 presets = UpdaterTests.Field<Ctrl_PresetsV2>(p, "cPresetsV2");
                Pick(presets, 1);                                                     // SPEECH
                Assert.NotNull(unit.WaitFor("PS=1", 10));
                Assert.True(StandIn.Pump(() => c.BasePreset == 2, 10));                // as the unit's next status gives it
                EqualizerV2 eq = UpdaterTests.Field<EqualizerV2>(p, "eEQV2");
                Drag(eq, (int)eq.eq[1].c_G, 36, 32);                                  // band 2 to +2 dB (2 px per dB)
                c.SetLeds = 0;                                                        // asked for while the band waits to go
                Assert.NotNull(unit.WaitFor("11030001=0#", 10));
                Assert.NotNull(unit.WaitFor("11040100=41#", 10));
                Assert.NotNull(unit.WaitFor("11060101=5000#", 10));
                Assert.NotNull(unit.WaitFor("live settings written", 10));
                // WMEM=len,num,activa,name,g,g,l,l,ms,ms,m,m,ps: the live settings on base preset 1.
                string wmem = unit.WaitFor("WMEM=", 10);
                Assert.Equal("1", wmem.Substring(wmem.IndexOf("WMEM=")).Split(',')[12]);
                Pick(presets, 0);                                                     // FLAT
                Assert.NotNull(unit.WaitFor("PS=0", 10));
                Assert.Equal("FLAT", c.MemoriasPS[eq.Preset].Sets.Name);
                Ctrl_PolarityV2 polarity = UpdaterTests.Field<Ctrl_PolarityV2>(p, "cPolarityV2");
                Button sw = UpdaterTests.Field<Button>(polarity, "bSwitch");
                sw.PerformClick();
                polarity.Refresh();
                int positive = polarity.Positive ? 1 : 0;
                Assert.Equal(positive, c.Polarity);
                Assert.NotNull(unit.WaitFor("11020100=" + positive + "#", 10));
                // Positive is drawn as the V1 control draws it: switch to the left.
                Assert.Equal(positive == 1 ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight, sw.ImageAlign);
                // The unit's next status shows the band.
                Assert.True(StandIn.Pump(() => Cajas.Convert_To_GainEQ(c.Drv_NETV2.EQ_G[1]) == 2, 10));
                Assert.Equal(-9.5, c.MemoriaEdit.Sets.GainLowV2);
            });
        }

        // The preset picked from the presets list is the one highlighted.
        [Fact]
        public void Gain_delay_EQ_band_and_preset_from_the_panel_reach_a_NET_unit()
        {
            Editar("NET", "127.0.0.82", (p, unit, c) =>
            {
                Click(UpdaterTests.Field<Ctrl_Gain>(p, "cGain"), 30, 95);             // low to +1 dB: step 26
                Ctrl_Delay delay = UpdaterTests.Field<Ctrl_Delay>(p, "cDelay");
                Click(delay, 100, 50);                                                // 2.5 m: 25
                Equalizer eq = UpdaterTests.Field<Equalizer>(p, "eEQ");
                Drag(eq, (int)eq.eq[0].c_G, 36, 32);                                  // band 1 to +2 dB (2 px per dB)
                Assert.NotNull(unit.WaitFor("<< V1 A2 08F21A", 10));
                Assert.NotNull(unit.WaitFor("<< V1 A2 08FA19", 10));
                Assert.NotNull(unit.WaitFor("<< V1 A2 2E34", 10));
                // A drag released where it last moved sends that step: 3.5 m.
                Mouse(delay, "MouseDown", 100, 50);
                Mouse(delay, "MouseMove", 130, 50);
                Mouse(delay, "MouseUp", 130, 50);
                Assert.NotNull(unit.WaitFor("<< V1 A2 08FA23", 10));
                Assert.Equal(2, c.MemoriaEdit.Sets.Sets[0].Gain);
                Ctrl_Presets presets = UpdaterTests.Field<Ctrl_Presets>(p, "cPresets");
                Pick(presets, 1);
                Assert.NotNull(unit.WaitFor("<< V1 A5 080142", 10));
                Assert.Equal("SPEECH", UpdaterTests.Field<System.Data.DataTable>(presets, "tablaLista").Rows[eq.Preset - 1]["name"]);
            });
        }

        // A double-click on the panel's EQ (as Workplace makes it) opens the full EQ window; a band's
        // gain typed there reaches the unit, and the panel shows it once the window closes.
        [Fact]
        public void The_full_EQ_window_edits_a_band()
        {
            Editar("NET2", "127.0.0.83", (p, unit, c) =>
            {
                var t = new Timer { Interval = 200 };
                t.Tick += (s, e) =>
                {
                    t.Stop();
                    Form w = Application.OpenForms[Application.OpenForms.Count - 1];
                    try { UpdaterTests.Field<System.Windows.Forms.NumericUpDown>(UpdaterTests.Field<EqualizerVarsV2[]>(w, "eVars")[1], "gnG").Value = 3; }
                    finally { w.Close(); }
                };
                t.Start();
                p.eEQV2_MouseDoubleClick(null, null);
                Assert.NotNull(unit.WaitFor("live settings written", 10));
                Assert.True(StandIn.Pump(() => Cajas.Convert_To_GainEQ(c.Drv_NETV2.EQ_G[1]) == 3, 10));
                Assert.Equal(3, UpdaterTests.Field<EqualizerV2>(p, "eEQV2").eq[1].Gain);
                Assert.True(p.Visible);
            });
        }
    }
}
