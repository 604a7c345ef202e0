using System;
using System.IO;
using System.Linq;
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

        // S8: the group "..." of DSP_Caja_Info opens DSP_Grupos; its choice goes into the unit.
        [Fact]
        public void DSP_Grupos_assigns_a_group_to_a_unit()
        {
            Configuracion config;
            var cajas = NewCajas(out config);
            cajas.Add_In_Project("X102", "0", "");
            cajas.lgrupos = new[] { "Front", "Sub" };
            var info = new DSP_Caja_Info(ref config, ref cajas, 0);
            info.Show();
            OnDialog<DSP_Grupos>(g =>
            {
                UpdaterTests.Field<ComboBox>(g, "eGrupo").SelectedIndex = 2;
                UpdaterTests.Field<Button>(g, "bOK").PerformClick();
            });
            UpdaterTests.Field<Button>(info, "bGrupo").PerformClick();
            Assert.Equal("Sub#", cajas.cajas[0].Group);
            Assert.Equal("Sub#", UpdaterTests.Field<TextBox>(info, "eGrupo").Text);
            // The dialog shows the unit's group; OK on it again leaves the unit in it once.
            OnDialog<DSP_Grupos>(g => UpdaterTests.Field<Button>(g, "bOK").PerformClick());
            UpdaterTests.Field<Button>(info, "bGrupo").PerformClick();
            Assert.Equal("Sub#", cajas.cajas[0].Group);
            info.Close();
        }
    }
}
