using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
    // The memory manager on a stand-in unit, as the edit panel opens it, and the library.
    public class MemoriesTests
    {
        Configuracion config = new Configuracion();
        Cajas cajas;
        DSP_Gestion_Memorias manager;
        StandIn unit;
        string name;        // what the next name prompt is answered with
        int copyTo;         // the memory the nested copy picker chooses
        string file;        // the file the next file dialog picks

        // Runs a test with a project of one unit of the given model online (Dante stand-in at 127.0.0.110, NET at .111), or none.
        // The project keeps memory 3, which the unit has not.
        void UI(string model, Action test)
        {
            string home = Path.Combine(Path.GetTempPath(), "dspstudio-memories-" + Guid.NewGuid().ToString("N")), old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // The thread's message queue, without which Mono starts no timer of it; the save dialogs' workers report to it.
            Application.DoEvents();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Timer poll = new Timer { Interval = 50 }, answer = new Timer { Interval = 100 };
            try
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
                Directory.CreateDirectory(home);
                config.Load();
                cajas = new Cajas(ref config);
                poll.Tick += (s, e) => cajas.Control();   // MainForm's pullCOMM
                poll.Start();
                answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Tag == null && Prompt(f)) f.Tag = "answered"; };
                answer.Start();
                if (model == null) { test(); return; }
                string ip = model == "X102" ? "127.0.0.111" : "127.0.0.110", dante = model == "X102" ? "0" : "1";
                using (unit = StandIn.Unit("--ip " + ip + " --model " + model + " --dante " + dante))
                {
                    File.WriteAllText(Path.Combine(home, "m.dspstudio"), "<cabinets><cabinet model=\"" + model + "\" hid=\"" + ip + "\" dante=\"" + dante + "\"><memories><memory Name=\"DISK\" Pos=\"3\" Preset=\"1\"></memory></memories></cabinet></cabinets>");
                    Assert.True(cajas.Load(Path.Combine(home, "m.dspstudio"), false), cajas.error);
                    Assert.True(StandIn.Pump(() => cajas.cajas[0].MemoriasLeidas, 30));
                    cajas.Select(0, true);
                    test();
                }
            }
            finally
            {
                poll.Stop();
                answer.Stop();
                cajas.Cerrar();
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                Directory.Delete(home, true);
            }
        }

        // Answers what the program asks in modal dialogs: names, yes, the copy target, a file; closes a finished save.
        bool Prompt(Form f)
        {
            if (f is DSP_Rename) { UpdaterTests.Field<TextBox>(f, "eNombre").Text = name; Click(f, "bRename"); }
            else if (f is DSP_Copy) { UpdaterTests.Field<TextBox>(f, "eNombre").Text = name; Click(f, "bOK"); }
            else if (f is DSP_Delete) Click(f, "bOK");
            else if (f is DSP_Lib && f.Modal) Click(f, "bOk");
            else if (f.GetType().Name == "MessageBoxForm") f.DialogResult = DialogResult.Yes;
            else if (f is DSP_Gestion_Memorias && f != manager) { Row((DSP_Gestion_Memorias)f, copyTo); Click(f, "bOk"); }
            else if ((f as DSP_Save_MemoriaV2_BG)?.Final == true || (f as DSP_Save_Memoria_BG)?.Final == true) f.Close();
            else if (f is DSP_Save_MemoriaV2_BG || f is DSP_Save_Memoria_BG || f is DSP_Update_MemoriaV2_BG)
            {
                // The report of the save's worker, which the test host's pool may give no thread for a long time.
                f.GetType().GetMethod("bgSave_ProgressChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, null });
                return false;
            }
            else if (f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
            {
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                f.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            }
            else return false;
            return true;
        }

        static void Click(object form, string button) { UpdaterTests.Field<Button>(form, button).PerformClick(); }

        static void Row(DSP_Gestion_Memorias dlg, int row)
        {
            typeof(DSP_Gestion_Memorias).GetMethod("Select_Cell", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { row });
        }

        // The memory list as the unit gives it again.
        void ReadBack()
        {
            Cajas.Caja c = cajas.cajas[0];
            Assert.True(StandIn.Pump(() => c.Driver == "NET2" || !c.Itentificando, 20));
            cajas.Reload_Mem(0);
            Assert.True(StandIn.Pump(() => c.Driver == "NET2" ? c.MemoriasIdentificadas == 1 : c.MemoriasLeidas, 30));
        }

        // Save mode, as the edit panel opens it, lists the memories only: the memory of the row takes the unit's settings as "LIVE".
        void Save(int row)
        {
            manager = new DSP_Gestion_Memorias(ref config, ref cajas, cajas.Focus, false, true, false, false);
            manager.Show();
            Row(manager, row);
            name = "LIVE";
            Click(manager, "bOk");
            manager.Close();
            ReadBack();
        }

        [Fact]
        public void NET2_save_rename_copy_sync_delete_and_update_show_in_the_list_read_back_from_the_unit() => UI("X212AF", () =>
        {
            Cajas.Caja c = cajas.cajas[0];
            cajas.Control_Vars_EditorV2(Cajas.idVars.GainLow, -6f);
            StandIn.Pump(() => false, 1);
            Save(1);
            Assert.Equal("LIVE", c.Memorias[1].Sets.Name);
            Assert.Equal(-6, c.Memorias[1].Sets.GainLowV2);

            // Manage mode: the 3 presets, then memory 0, 1, ...
            manager = new DSP_Gestion_Memorias(ref config, ref cajas, cajas.Focus, false, false, false, false);
            manager.Show();
            Row(manager, 4);
            name = "STAGE";
            Click(manager, "bRename");
            copyTo = 5;
            name = "COPY";
            Click(manager, "bCopy");
            ReadBack();
            Assert.Equal(new[] { "STAGE", "COPY" }, new[] { c.Memorias[1].Sets.Name, c.Memorias[5].Sets.Name });
            Assert.Equal(-6, c.Memorias[5].Sets.GainLowV2);
            // Sync: memory 3 takes the project's copy.
            Row(manager, 6);
            Click(manager, "bSync");
            System.Data.DataRow row = UpdaterTests.Field<System.Data.DataTable>(manager, "tablaLista").Rows[6];
            Assert.Equal(new object[] { "DISK", "M", "1" }, new[] { row["name"], row["val"], row["syncdisk"] });
            // Sync of memory 5, which the project keeps free: the unit's memory is cleared, not stored as "*".
            Row(manager, 8);
            Click(manager, "bSync");
            Assert.NotNull(unit.WaitFor("memory 5 cleared", 10));
            Row(manager, 8);
            Click(manager, "bDelete");
            manager.Close();
            ReadBack();
            Assert.True(c.Memorias[5].Free);
            Assert.Equal(new[] { "STAGE", "DISK" }, new[] { c.Memorias[1].Sets.Name, c.Memorias[3].Sets.Name });

            // The edit panel's library entry: the memory picked goes to the unit's settings.
            var m = new Cajas.SetsEQ { Name = "LIB", GainLow = -4.5 };
            m.SetsV2[2].Fq = 2000;
            cajas.Inserta_Memoria_Lib(m);
            var panel = new DSP_Menu_Info();
            panel.Set_Globals(ref config, ref cajas);
            panel.Iniciar_Datos();
            UpdaterTests.Field<ContextMenuStrip>(panel, "mMemorias").Items[3].PerformClick();
            Assert.Equal(2000, c.MemoriaEdit.Sets.SetsV2[2].Fq);
            Assert.NotNull(unit.WaitFor("11040100=20#", 10));
            Assert.NotNull(unit.WaitFor("live settings written", 10));

            // Update of the loaded memory over UDP: its picture goes in every block, then the memory.
            // The loaded memory is not offered for deletion.
            manager = new DSP_Gestion_Memorias(ref config, ref cajas, cajas.Focus, false, false, false, false);
            manager.Show();
            Row(manager, 4);
            Click(manager, "bOk");
            Assert.True(StandIn.Pump(() => c.MemoriaSeleccionada == 2, 10));
            Assert.Equal("STAGE", c.CurrentName);
            manager = new DSP_Gestion_Memorias(ref config, ref cajas, cajas.Focus, false, false, false, false);
            manager.Show();
            Row(manager, 4);
            Assert.False(UpdaterTests.Field<Button>(manager, "bDelete").Enabled);
            manager.Close();
            int pictures = unit.Count("ACK=WGRAFD,OK ALL");
            UpdaterTests.Field<ContextMenuStrip>(panel, "mMemorias").Items[2].PerformClick();
            Assert.True(StandIn.Pump(() => unit.Count("ACK=WGRAFD,OK ALL") > pictures, 10));
            // An update cancelled half-way gives the unit back to polling.
            var update = new DSP_Update_MemoriaV2_BG(ref config, ref cajas, 0, 1, UpdaterTests.Field<EqualizerV2>(panel, "eEQV2"), "STAGE");
            update.Show();
            Assert.True(StandIn.Pump(() => c.Suspend, 10));
            update.bCancel.PerformClick();
            Assert.True(StandIn.Pump(() => !c.Suspend && c.ReadyUpdate == 1, 10));
            update.Close();
        });

        [Fact]
        public void NET_save_writes_the_edit_memory_into_the_unit() => UI("X102", () =>
        {
            Cajas.Caja c = cajas.cajas[0];
            c.MemoriaEdit.Sets.GainLow = -3;
            c.MemoriaEdit.Sets.GainMuteHigh = 1;
            Save(2);
            Assert.Equal("LIVE", c.Memorias[2].Sets.Name);
            Assert.Equal(-3, c.Memorias[2].Sets.GainLow);
            // Its last steps, the mutes, went too.
            Assert.NotNull(unit.WaitFor("<< V1 A2 09F0020", 10));
            // A save cancelled half-way gives the unit back to polling.
            var dlg = new DSP_Save_Memoria_BG(ref config, ref cajas, 0, 2, 0, false);
            dlg.Show();
            Assert.True(StandIn.Pump(() => c.Suspend, 10));
            dlg.bCancel.PerformClick();
            Assert.True(StandIn.Pump(() => !c.Suspend, 10));
            dlg.Close();
        });

        [Fact]
        public void Library_memory_exported_and_imported_again_holds_its_values() => UI(null, () =>
        {
            string def = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Default.dspstudiolib3"), dir = Path.GetDirectoryName(typeof(MemoriesTests).Assembly.Location);
            byte[] kept = File.ReadAllBytes(def);
            try
            {
                File.WriteAllText(Path.Combine(dir, "a.dspstudiolib3"), "<memories><memory Name=\"LIBMEM\" Preset=\"2\" Delay=\"1.5\" GainLow=\"-4.5\" LimiterLow=\"-3\">"
                    + "<EQ Channel=\"3\" Filter=\"1\" Fq=\"2000\" Gain=\"3.25\" Q=\"1.4\" Order=\"2\" Bypass=\"False\"/></memory></memories>");
                var lib = new DSP_Lib(ref config, ref cajas);
                lib.Show();
                int n = cajas.MemoriasLib.Length;
                file = Path.Combine(dir, "a.dspstudiolib3");
                Click(lib, "bImport");
                Assert.Equal(n + 1, cajas.MemoriasLib.Length);
                Action pick = () => typeof(DSP_Lib).GetMethod("listaMemorias_CellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lib, new object[] { null, new DataGridViewCellEventArgs(0, n) });
                pick();
                file = Path.Combine(dir, "b.dspstudiolib3");
                Click(lib, "bExport");
                Click(lib, "bDelete");
                Assert.Equal(n, cajas.MemoriasLib.Length);
                Click(lib, "bImport");
                pick();
                name = "RENAMED";
                Click(lib, "bRename");
                lib.Close();
                // Import and rename are kept: the library the next start loads has it.
                Cajas again = new Cajas(ref config);
                again.Cerrar();
                Cajas.SetsEQ m = again.MemoriasLib.Last();
                Assert.Equal("RENAMED", m.Name);
                Assert.Equal(new double[] { 2, 1.5, -4.5, -3 }, new double[] { m.Preset, m.Delay_mts, m.GainLow, m.LimiterLow });
                Cajas.SetEQV2 b = m.SetsV2[2];
                Assert.Equal(new double[] { 1, 2000, 3.25, 1.4, 2, 0 }, new double[] { b.Filter, b.Fq, b.Gain, b.Q, b.Order, b.Bypass ? 1 : 0 });
            }
            finally { File.WriteAllBytes(def, kept); }
        });
    }
}
