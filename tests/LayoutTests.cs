using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;

namespace Tests
{
    // The DISEÑO panel (DSP_Menu_Layout) and the workplace clicks it arms.
    public class LayoutTests
    {
        // MainForm as Program.Main makes it, with a blank project in the layout view.
        static MainForm Studio()
        {
            // Settings are read from one fixed folder under the temp path, so every test of this
            // class and every run share it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "dspstudio-layout"));
            var config = new Configuracion();
            config.Load();
            config.asistente = 0;
            var fm = new MainForm(ref config, false);
            fm.SetMain(ref fm);
            fm.Show();
            // Lets the shown form handle its pending messages before the test acts on it.
            Application.DoEvents();
            return fm;
        }

        // Closes as a user who chose not to save.
        static void Close(MainForm fm)
        {
            // Clears every tile's changed flag as well as the project's.
            foreach (Cajas.Caja c in fm.cajas.cajas) c.Modificado = false;
            fm.config.modificado = false;
            fm.Close();
        }

        static void Call(object o, string method, params object[] args)
        {
            // Only non-public instance methods are found. For a public or misspelled name
            // GetMethod returns null and Invoke throws a NullReferenceException.
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        // Press and release on the workplace, on tile n (x, y from its corner).
        static void Click(MainForm fm, int n, int x = 30, int y = 50)
        {
            // The point is relative to the tile's corner: a tile at (200, 100) with the default
            // offsets is clicked at (230, 150).
            var e = new MouseEventArgs(MouseButtons.Left, 1, fm.cajas.cajas[n].X + x, fm.cajas.cajas[n].Y + y, 0);
            // The press and the release go to the same point, as one click.
            Call(UpdaterTests.Field<Workplace>(fm, "cWorkplace"), "Workplace_MouseDown", null, e);
            Call(UpdaterTests.Field<Workplace>(fm, "cWorkplace"), "Workplace_MouseUp", null, e);
        }

        // Chooses the row of a list whose slot matches.
        static bool Choose(DSP_Menu_Layout layout, string grid, int row)
        {
            var g = UpdaterTests.Field<DataGridView>(layout, grid);
            // FindIndex and IndexOf give -1 when nothing matches, so the grid is left as it is and
            // the caller can poll on the false result.
            if (row < 0) return false;
            g.CurrentCell = g.Rows[row].Cells[0];
            g.Rows[row].Selected = true;
            return true;
        }

        // The detect row of a unit once it answers the ping (Add_Detect_In_Project refuses it before).
        static bool Detected(MainForm fm, string ip)
        {
            Cajas c = fm.cajas;
            // ldetect holds, for each row of lDetect, an index into cajasDetect. The row found is
            // the first whose unit has this address and an Accesible value of 1.
            return Choose(fm.sMenu.pDSP_Layout, "lDetect", Array.FindIndex(UpdaterTests.Field<int[]>(fm.sMenu.pDSP_Layout, "ldetect"),
                d => c.cajasDetect[d].Hardware_ID == ip && c.cajasDetect[d].Accesible == 1));
        }

        static int Add_Model(MainForm fm, string model)
        {
            DSP_Menu_Layout layout = fm.sMenu.pDSP_Layout;
            Choose(layout, "lModelos", Array.IndexOf(UpdaterTests.Field<string[]>(layout, "lmodelos"), model));
            Call(layout, "bAdd_Click", null, EventArgs.Empty);
            // The newest tile is taken to be the last in the array with a position other than -1.
            int n = fm.cajas.cajas.ToList().FindLastIndex(k => k.Pos != -1);
            // A tile keeps X at -100000 until it has a place. The helper pumps up to 5 s for that,
            // and the outcome is not asserted here.
            StandIn.Pump(() => fm.cajas.cajas[n].X != -100000, 5);
            return n;
        }

        [Fact]
        public void Detected_unit_is_added_removed_assigned_and_unassigned()
        {
            using (StandIn unit = StandIn.Unit("--ip 127.0.0.75 --model X212AF --dante 1"))
            {
                MainForm fm = Studio();
                DSP_Menu_Layout layout = fm.sMenu.pDSP_Layout;
                layout.Remote_Start_Detect();
                // Detection runs in the background, so the test pumps messages for up to 20 s
                // until the unit's row appears.
                Assert.True(StandIn.Pump(() => Detected(fm, "127.0.0.75"), 20));
                Call(layout, "bAdd_D_Click", null, EventArgs.Empty);
                Cajas.Caja c = fm.cajas.cajas.First(k => k.Pos != -1);
                Assert.Equal(new[] { "127.0.0.75", "X212AF", "SN00075" }, new[] { c.Hardware_ID, c.Model, c.SN });
                // Once the unit is in the project, its detect row no longer matches.
                Assert.False(Detected(fm, "127.0.0.75"));

                fm.cajas.Select(c.Pos, true);
                Call(layout, "bSub_Click", null, EventArgs.Empty);
                // Removal sets the tile's position to -1 and leaves no tile focused.
                Assert.Equal(-1, c.Pos);
                Assert.Equal(-1, fm.cajas.Focus);

                // Found again, its address goes to a tile of its model by a click, the unit is read,
                // and the address goes away; the second time the unit is read again.
                int n = Add_Model(fm, "X212AF");
                // The second pass checks that a unit that was assigned and then unassigned can be
                // assigned and read again.
                for (int i = 0; i < 2; i++)
                {
                    layout.Remote_Start_Detect();
                    Assert.True(StandIn.Pump(() => Detected(fm, "127.0.0.75"), 20));
                    Call(layout, "bAssign_Click", null, EventArgs.Empty);
                    Click(fm, n);
                    Assert.Equal("127.0.0.75", fm.cajas.cajas[n].Hardware_ID);
                    Assert.True(StandIn.Pump(() => fm.cajas.cajas[n].MemoriasLeidas, 10));
                    Call(layout, "bUnassign_Click", null, EventArgs.Empty);
                    Click(fm, n);
                    Assert.Equal("0", fm.cajas.cajas[n].Hardware_ID);
                }
                Close(fm);
            }
        }

        [Fact]
        public void Linked_unit_takes_the_focused_units_memories()
        {
            MainForm fm = Studio();
            int a = Add_Model(fm, "X212AF"), b = Add_Model(fm, "X212AF");
            Cajas.Caja ca = fm.cajas.cajas[a], cb = fm.cajas.cajas[b];
            ca.MemoriasLeidas = cb.MemoriasLeidas = true;   // as once read from the units
            ca.Memorias[3].Free = ca.MemoriasDisk[3].Free = false;
            ca.Memorias[3].Sets.Name = ca.MemoriasDisk[3].Sets.Name = "LIVE";

            fm.cajas.Select(b, true);   // the last tile dragged stays selected
            Call(fm.sMenu.pDSP_Layout, "bLink_Click", null, EventArgs.Empty);
            Click(fm, a);
            string sync = null;
            // Clicking b opens modal dialogs. This timer, running inside their message loops,
            // records the sync dialog's progress text and closes it, and answers message boxes
            // with their first button.
            var t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f is DSP_Sync_Projecte) { sync = ((DSP_Sync_Projecte)f).lProgress.Text; f.Close(); }
                    else if (f.GetType().Name.Contains("MessageBox")) UpdaterTests.Field<Button[]>(f, "buttons")[0].PerformClick();
            };
            t.Start();
            Click(fm, b);
            t.Stop();
            // Both tiles end up with the same positive link number.
            Assert.True(ca.Link > 0);
            Assert.Equal(ca.Link, cb.Link);
            Assert.Equal("LIVE", cb.Memorias[3].Sets.Name);
            Assert.Equal("LIVE", cb.MemoriasDisk[3].Sets.Name);
            Assert.Contains("memorias", sync);
            Close(fm);
        }

        // Units announcing together are each listed once, with their own address and serial.
        [Fact]
        public void Detect_lists_every_announcing_unit_with_its_own_serial()
        {
            string[] ips = { "127.0.0.76", "127.0.0.77", "127.0.0.78" };
            // Each unit is its own process run under mono, with its own loopback address.
            StandIn[] units = ips.Select(ip => new StandIn("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DspUnit.exe") + " --ip " + ip)).ToArray();
            try
            {
                foreach (StandIn u in units) u.WaitFor("listening", 10);
                MainForm fm = Studio();
                fm.sMenu.pDSP_Layout.Remote_Start_Detect();
                Assert.True(StandIn.Pump(() => ips.All(ip => fm.cajas.cajasDetect.Count(d => d.Hardware_ID == ip && d.SN == "SN000" + ip.Substring(8)) == 1), 20));
                Close(fm);
            }
            finally
            {
                foreach (StandIn u in units) u.Dispose();
            }
        }

        // X218 is not in cabinets.models, so its tile has no standby button; the X212AF tile's
        // button lies under it.
        [Fact]
        public void Standby_button_under_another_tile_focuses_its_own_tile()
        {
            MainForm fm = Studio();
            // b = a + 1 relies on the next tile added taking the slot right after a.
            int a = Add_Model(fm, "X212AF"), b = a + 1;
            fm.cajas.Add_In_Project("X218", "0", "Desktop");
            // Tile b starts 96 px right of a, so it covers a's right side.
            fm.cajas.cajas[b].X = fm.cajas.cajas[a].X + 96;
            fm.cajas.cajas[b].Y = fm.cajas.cajas[a].Y;
            fm.cajas.UnSelectAll(true);
            // The click at offset (130, 10) on a lands 34 px into tile b, at the spot of a's
            // standby button.
            Click(fm, a, 130, 10);
            Assert.Equal(a, fm.cajas.Focus);
            Close(fm);
        }
    }
}
