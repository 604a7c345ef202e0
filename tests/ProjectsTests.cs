/*
 * Exercises project handling against a settings folder of its own: the constructor points
 * XDG_CONFIG_HOME at a fresh temporary folder before Configuracion.Load, and Dispose restores the
 * old value and deletes the folder. Some tests drive Cajas directly to save, reset, reload and
 * edit tabs. Others build a MainForm and reach its private handlers through reflection. The exit
 * test answers modal dialogs from a WinForms timer that ticks inside the dialogs' own message
 * loops.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;

namespace Tests
{
    // Project files, tabs and the exit prompt, on Cajas and MainForm as the program builds them.
    public class ProjectsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, so each test's folder is new; xUnit builds one class instance
        /// per test.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "dspstudio-projects-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read in the field initializer, which runs before the constructor replaces the variable,
        /// so Dispose can put the earlier value back.
        /// </summary>
        readonly string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        Configuracion config = new Configuracion();

        public ProjectsTests()
        {
            // Must come before config.Load so that the settings are read from, and written to, the
            // empty folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Directory.CreateDirectory(home);
            config.Load();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
            // Guarded because Directory.Delete throws on a folder that does not exist.
            if (Directory.Exists(home)) Directory.Delete(home, true);
        }

        [Fact]
        public void Save_then_Load_gives_back_units_tabs_group_and_memory()
        {
            var c = new Cajas(ref config);
            try
            {
                c.Add_In_Project("X212AF", "0", "Desktop");
                c.Add_In_Project("X102", "0", "Sala 2");
                c.cajas[0].X = 16; c.cajas[0].Y = 32; c.cajas[1].X = 266; c.cajas[1].Y = 166;
                // The unit's Group keeps the trailing "#", while the gain is stored under "FOH";
                // both forms are checked after the reload.
                c.cajas[1].Group = "FOH#";
                c.Add_Group_Gain("FOH", 14);
                c.cajas[1].MemoriaEdit.Sets.Delay_ms = 5;
                c.cajas[1].Memorias[3].Sets.Name = "SALA";
                c.cajas[1].Memorias[3].Sets.GainLow = -3;
                c.cajas[1].Memorias[4].Sets.GainLow = 3;
                c.proyecto = Path.Combine(home, "p.dspstudio");
                // Save writes to the path in c.proyecto set just above; c.error carries the reason
                // when it returns false.
                Assert.True(c.Save(), c.error);
                // The disk copy keeps a NET gain above 0 dB.
                Assert.Equal(3, c.cajas[1].MemoriasDisk[4].Sets.GainLow);

                // Reset empties the project, so every value asserted below has to come back from
                // the file.
                c.Reset();
                Assert.True(c.Load(c.proyecto, false), c.error);
                Assert.Equal(new[] { "X212AF", "X102" }, new[] { c.cajas[0].Model, c.cajas[1].Model });
                Assert.Equal(new[] { "Desktop", "Sala 2" }, new[] { c.cajas[0].Tab, c.cajas[1].Tab });
                Assert.Equal(new[] { 16, 32, 266, 166 }, new[] { c.cajas[0].X, c.cajas[0].Y, c.cajas[1].X, c.cajas[1].Y });
                // The test expects a slot at index 2 after the load, with Pos -1, so that no third
                // unit comes from a file that holds two.
                Assert.Equal(-1, c.cajas[2].Pos);
                Assert.Equal("FOH#", c.cajas[1].Group);
                Assert.Equal(14, c.Get_Group_Gain("FOH"));
                Assert.Equal(5, c.cajas[1].MemoriaEditDisk.Sets.Delay_ms);
                Assert.Equal("SALA", c.cajas[1].MemoriasDisk[3].Sets.Name);
                Assert.Equal(-3, c.cajas[1].MemoriasDisk[3].Sets.GainLow);
                // A memory has no delay of its own in the file: it must not take the edit's.
                Assert.Equal(0, c.cajas[1].MemoriasDisk[3].Sets.Delay_ms);
            }
            finally { c.Cerrar(); }
        }

        [Fact]
        public void New_Tab_then_Remove_Tab_sends_its_units_to_Desktop()
        {
            var c = new Cajas(ref config);
            try
            {
                c.Add_In_Project("X102", "0", c.Tab);
                c.New_Tab("Sala 2");
                Assert.Equal("Sala 2", c.Tab);
                c.Add_In_Project("X212AF", "0", c.Tab);
                c.cajas[0].X = 40; c.cajas[1].X = 50;
                // The unit already on Desktop keeps X = 40, while the unit moved from the removed
                // tab gets X = -100000.
                c.Remove_Tab("Sala 2");
                Assert.Equal("Desktop", c.Tab);
                Assert.Equal(new[] { "Desktop", "Desktop" }, new[] { c.cajas[0].Tab, c.cajas[1].Tab });
                Assert.Equal(40, c.cajas[0].X);
                Assert.Equal(-100000, c.cajas[1].X);
            }
            finally { c.Cerrar(); }
        }

        [Fact]
        public void New_tab_dialog_takes_a_name_but_not_an_empty_one()
        {
            // With an empty name, OK leaves the dialog open with Abort still true; the second
            // click, with a name, clears Abort.
            var d = new DSP_New_Tab(ref config) { NameTab = "" };
            d.Show();
            UpdaterTests.Field<Button>(d, "bOK").PerformClick();
            Assert.True(d.Visible);
            Assert.True(d.Abort);
            d.NameTab = "Sala 2";
            UpdaterTests.Field<Button>(d, "bOK").PerformClick();
            Assert.False(d.Abort);
            Assert.Equal("Sala 2", d.NameTab);
        }

        [Fact]
        public void Import_takes_the_units_without_their_addresses_and_keeps_the_project()
        {
            var c = new Cajas(ref config);
            c.Add_In_Project("X102", "127.0.0.60", "Sala 2");
            c.proyecto = Path.Combine(home, "i.dspstudio");
            c.Save();
            c.Cerrar();
            config.asistente = 0;
            var fm = new MainForm(ref config, false);
            fm.SetMain(ref fm);
            fm.Show();
            string name = fm.cajas.proyecto;
            // Reload is private, so it is invoked with the "import" mode. The expected results are
            // the unit with Hardware_ID "0", an unchanged project name, and "Sala 2" as the second
            // tab.
            typeof(MainForm).GetMethod("Reload", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fm, new object[] { "import", c.proyecto });
            Assert.Equal("X102", fm.cajas.cajas[0].Model);
            Assert.Equal("0", fm.cajas.cajas[0].Hardware_ID);
            Assert.Equal(name, fm.cajas.proyecto);
            Assert.Equal("Sala 2", UpdaterTests.Field<Messir.Windows.Forms.TabStrip>(fm, "mTABS2").Items[1].Text);
            fm.Close();
        }

        [Fact]
        public void Closing_with_changes_saves_through_wizSave_then_closes()
        {
            config.asistente = 0;
            var fm = new MainForm(ref config, false);
            fm.SetMain(ref fm);
            fm.Show();
            // A unit of the first model added from the layout panel.
            DSP_Menu_Layout layout = fm.sMenu.pDSP_Layout;
            UpdaterTests.Field<DataGridView>(layout, "lModelos").Rows[0].Selected = true;
            // The handler is private; a null sender is enough because the selected row of lModelos
            // gives the model.
            typeof(DSP_Menu_Layout).GetMethod("bAdd_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(layout, new object[] { null, EventArgs.Empty });
            fm.cajas.proyecto = Path.Combine(home, "c.dspstudio");
            // Answers Yes to the prompt, then Guardar in wizSave.
            var t = new Timer { Interval = 100 };
            // Ticks run inside the modal loops that fm.Close opens. Returning after one action
            // means OpenForms is not enumerated again after a click has changed it.
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is wizSave)
                    {
                        typeof(wizSave).GetMethod("bSave_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
                        return;
                    }
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        foreach (Control b in f.Controls)
                            if (b is Button && b.Text == "Yes") ((Button)b).PerformClick();
                        return;
                    }
                }
            };
            t.Start();
            // Close blocks in the exit prompt until the timer answers Yes and then saves in
            // wizSave; only then is the timer stopped.
            fm.Close();
            t.Stop();
            Assert.True(fm.IsDisposed);
            // The saved file must name X102, the model of the layout panel's first row.
            Assert.Contains("model=\"X102\"", File.ReadAllText(Path.Combine(home, "c.dspstudio")));
        }
    }
}
