using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;

namespace Tests
{
    public class InfoGroupsTests
    {
        static Cajas NewCajas(out Configuracion config)
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "dspstudio-infogroups"));
            config = new Configuracion();
            config.Load();
            return new Cajas(ref config);
        }

        // Closes the next modal dialog of type T once it shows, after act has worked on it.
        static void OnDialog<T>(Action<T> act) where T : Form
        {
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (f == null) return;
                t.Stop();
                act(f);
            };
            t.Start();
        }

        // The group "..." of DSP_Caja_Info opens DSP_Grupos; its choice goes into the unit.
        [Fact]
        public void DSP_Grupos_assigns_a_group_to_a_unit()
        {
            Configuracion config;
            var cajas = NewCajas(out config);
            cajas.Add_In_Project("X102", "0", "");
            cajas.cajas[0].Group = "REAR#";
            cajas.lgrupos = new[] { "Front", "Sub" };
            var info = new DSP_Caja_Info(ref config, ref cajas, 0);
            info.Show();
            // No group chosen: Aceptar changes nothing.
            OnDialog<DSP_Grupos>(g => UpdaterTests.Field<Button>(g, "bOK").PerformClick());
            UpdaterTests.Field<Button>(info, "bGrupo").PerformClick();
            Assert.Equal("REAR#", cajas.cajas[0].Group);
            OnDialog<DSP_Grupos>(g =>
            {
                UpdaterTests.Field<ComboBox>(g, "eGrupo").SelectedIndex = 1;
                UpdaterTests.Field<Button>(g, "bOK").PerformClick();
            });
            UpdaterTests.Field<Button>(info, "bGrupo").PerformClick();
            Assert.Equal("REAR#Sub#", cajas.cajas[0].Group);
            Assert.Equal("REAR#Sub#", UpdaterTests.Field<TextBox>(info, "eGrupo").Text);
            // The dialog shows the unit's group; OK on it again leaves the unit in it once.
            OnDialog<DSP_Grupos>(g => UpdaterTests.Field<Button>(g, "bOK").PerformClick());
            UpdaterTests.Field<Button>(info, "bGrupo").PerformClick();
            Assert.Equal("REAR#Sub#", cajas.cajas[0].Group);
            info.Close();
            cajas.Cerrar();
        }
        // A unit of the model at the address, in the group, online through Cajas.Control (MainForm's poll).
        static void Online(Cajas cajas, params string[] units)
        {
            for (int i = 0; i < units.Length; i += 2)
            {
                cajas.Add_In_Project(units[i], units[i + 1], "");
                cajas.Assign_Group(i / 2, "G");
            }
            Assert.True(Poll(cajas, () => cajas.cajas.Take(units.Length / 2).All(c => c.MemoriasLeidas && c.Connect == 1)));
        }

        static bool Poll(Cajas cajas, Func<bool> ok, int s = 20) { return StandIn.Pump(() => { cajas.Control(); return ok(); }, s); }

        // A click on a control, as the form raises it.
        static void Click(Control c, string on, EventArgs e)
        {
            c.GetType().GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        // A click on the group in GRUPOS selects its units and sends its gain (-4 dB added to each
        // unit's gain), MUTE ON mutes them; their next status shows it. A unit taken out of the group
        // gets its own gain back and leaves the others' group gain alone.
        [Fact]
        public void A_groups_mute_reaches_two_units()
        {
            Configuracion config;
            var cajas = NewCajas(out config);
            using (StandIn u1 = StandIn.Unit("--ip 127.0.0.94 --model X102"), u2 = StandIn.Unit("--ip 127.0.0.95 --dante 1"))
            try
            {
                Online(cajas, "X102", "127.0.0.94", "X212AF", "127.0.0.95");
                cajas.Add_Group_Gain("G", 4);
                var menu = new DSP_Menu_Grup();
                var f = new Form();
                f.Controls.Add(menu);
                f.Show();
                menu.Set_Globals(ref config, ref cajas);
                Click(UpdaterTests.Field<DataGridView>(menu, "grupos"), "OnCellClick", new DataGridViewCellEventArgs(0, 0));
                Assert.Equal(new[] { 0, 1 }, cajas.Selected(true, false));
                Assert.True(Poll(cajas, () => u1.Count("<< V1 A2 08F210") > 0 && u2.Count("11040100=18#") > 0));   // VOLC1 and gain at -4 dB
                Click(UpdaterTests.Field<Ctrl_IconButton>(menu, "bMute_On"), "OnClick", EventArgs.Empty);
                Assert.True(Poll(cajas, () => u1.Count(">> V1 E3 0C8") > 0 && u2.Count("11010000=1#") > 0 && cajas.cajas[1].Mute == 1));
                int own = u2.Count("11040100=2#");
                cajas.Remove_Group(1, "G");
                Assert.True(Poll(cajas, () => u2.Count("11040100=2#") > own));
                Assert.False(Poll(cajas, () => u1.Count("<< V1 A2 08F218") > 0, 1));
                f.Close();
            }
            finally
            {
                cajas.Cerrar();
            }
        }

        // The V2 info dialog's ECO, and on an X102FD its Dante source and ALC, go to the unit, and
        // its next status shows them.
        [Fact]
        public void The_V2_info_dialogs_ECO_source_and_ALC_reach_the_unit()
        {
            Configuracion config;
            var cajas = NewCajas(out config);
            using (StandIn u = StandIn.Unit("--ip 127.0.0.96 --model X102FD --dante 1"))
            try
            {
                Online(cajas, "X102FD", "127.0.0.96");
                var dlg = new DLGS_InfoSetupV2(ref config, ref cajas, 0);
                dlg.Show();
                UpdaterTests.Field<RadioButton>(dlg, "oECO_ON").Checked = true;
                Assert.True(Poll(cajas, () => u.Count("11030000=1#") > 0 && cajas.cajas[0].Eco == 1));
                Assert.True(UpdaterTests.Field<GroupBox>(dlg, "gSource").Visible && UpdaterTests.Field<GroupBox>(dlg, "gALC").Visible);
                UpdaterTests.Field<RadioButton>(dlg, "oDANTE_Dante").Checked = true;
                Assert.True(Poll(cajas, () => u.Count("SETSOURCE=1#") > 0 && cajas.cajas[0].Dante_Source == 1));
                UpdaterTests.Field<RadioButton>(dlg, "oALC_Auto").Checked = true;
                Assert.True(Poll(cajas, () => u.Count("SETALC=1#") > 0 && cajas.cajas[0].Dante_ALC == 1));
                dlg.Close();
            }
            finally
            {
                cajas.Cerrar();
            }
        }
    }
}
