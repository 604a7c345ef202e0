using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
    // Issue MEMORIES: the memory manager on a stand-in unit, as the edit panel opens it, and the library.
    public class MemoriesTests
    {
        Configuracion config = new Configuracion();
        Cajas cajas;
        DSP_Gestion_Memorias manager;
        readonly StringBuilder log = new StringBuilder();
        string name;        // what the next name prompt is answered with
        int copyTo;         // the memory the nested copy picker chooses
        string file;        // the file the next file dialog picks

        // Runs a test on a thread of its own as the program's UI thread, with a project of one unit of the given model
        // online (stand-in at 127.0.0.110, NET at .111), or none; the test awaits it, so that the pool keeps threads free for the save
        // dialogs' BackgroundWorkers (Mono adds pool threads slowly).
        Task UI(string model, Action test)
        {
            var done = new TaskCompletionSource<bool>();
            Jobs.Add(() =>
            {
                string home = Path.Combine(Path.GetTempPath(), "dspstudio-memories-" + Guid.NewGuid().ToString("N")), old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                Process unit = null;
                Timer poll = new Timer { Interval = 50 };
                try
                {
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
                    Directory.CreateDirectory(home);
                    config.Load();
                    File.WriteAllText("cabinets.models", "<models><model name=\"X212AF\" model=\"X212AF\" driver=\"NET2\"/><model name=\"X102\" model=\"X102\" driver=\"NET\"/></models>");
                    Cajas.HashFile("cabinets.models", true);
                    cajas = new Cajas(ref config);
                    if (model != null)
                    {
                        string ip = model == "X102" ? "127.0.0.111" : "127.0.0.110";
                        unit = Unit("--ip " + ip + " --model " + model);
                        File.WriteAllText(Path.Combine(home, "m.dspstudio"), "<cabinets><cabinet model=\"" + model + "\" hid=\"" + ip + "\"></cabinet></cabinets>");
                        Assert.True(cajas.Load(Path.Combine(home, "m.dspstudio"), false), cajas.error);
                        poll.Tick += (s, e) => cajas.Control();   // MainForm's pullCOMM
                        poll.Start();
                        Assert.True(StandIn.Pump(() => cajas.cajas[0].MemoriasLeidas, 30));
                        cajas.Select(0, true);
                    }
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    var answer = new Timer { Interval = 100 };
                    answer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Tag == null && Prompt(f)) f.Tag = "answered"; };
                    answer.Start();
                    test();
                    answer.Stop();
                    done.SetResult(true);
                }
                catch (Exception e) { done.SetException(e); }
                finally
                {
                    poll.Stop();
                    cajas.Cerrar();
                    if (unit != null) { unit.Kill(); unit.WaitForExit(); }
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                    Directory.Delete(home, true);
                }
            });
            return done.Task;
        }

        // One thread for all of them: on Mono the timers of a second such thread did not fire once the first had ended.
        static readonly System.Collections.Concurrent.BlockingCollection<Action> Jobs = NewUIThread();
        static System.Collections.Concurrent.BlockingCollection<Action> NewUIThread()
        {
            var jobs = new System.Collections.Concurrent.BlockingCollection<Action>();
            var t = new Thread(() => { foreach (Action job in jobs.GetConsumingEnumerable()) job(); }) { IsBackground = true };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            return jobs;
        }

        // The stand-in unit, its output kept in log by a thread of its own (not the pool's), once it listens.
        Process Unit(string args)
        {
            var p = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DspUnit.exe") + " " + args) { UseShellExecute = false, RedirectStandardOutput = true });
            var up = new ManualResetEvent(false);
            new Thread(() => { string l; while ((l = p.StandardOutput.ReadLine()) != null) { lock (log) log.AppendLine(l); if (l.Contains("listening")) up.Set(); } }) { IsBackground = true }.Start();
            up.WaitOne(10000);
            return p;
        }

        // Answers what the program asks in modal dialogs: names, yes, the copy target, a file; closes a finished save.
        bool Prompt(Form f)
        {
            if (f is DSP_Rename) { UpdaterTests.Field<TextBox>(f, "eNombre").Text = name; Click(f, "bRename"); }
            else if (f is DSP_Copy) { UpdaterTests.Field<TextBox>(f, "eNombre").Text = name; Click(f, "bOK"); }
            else if (f is DSP_Delete) Click(f, "bOK");
            else if (f.GetType().Name == "MessageBoxForm") f.DialogResult = DialogResult.Yes;
            else if (f is DSP_Gestion_Memorias && f != manager) { Row((DSP_Gestion_Memorias)f, copyTo); Click(f, "bOk"); }
            else if ((f as DSP_Save_MemoriaV2_BG)?.Final == true || (f as DSP_Save_Memoria_BG)?.Final == true) f.Close();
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

        [Fact]
        public Task NET2_save_rename_copy_and_delete_show_in_the_list_read_back_from_the_unit() => UI("X212AF", () =>
        {
            Cajas.Caja c = cajas.cajas[0];
            cajas.Control_Vars_EditorV2(Cajas.idVars.GainLow, -6f);
            StandIn.Pump(() => false, 1);
            // Save mode lists the memories only: row 1 is memory 1.
            manager = new DSP_Gestion_Memorias(ref config, ref cajas, cajas.Focus, false, true, false, false);
            manager.Show();
            Row(manager, 1);
            name = "LIVE";
            Click(manager, "bOk");
            manager.Close();
            ReadBack();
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
            Row(manager, 8);
            Click(manager, "bDelete");
            manager.Close();
            ReadBack();
            Assert.True(c.Memorias[5].Free);
            Assert.Equal("STAGE", c.Memorias[1].Sets.Name);
        });

        [Fact]
        public Task NET_save_writes_the_edit_memory_into_the_unit() => UI("X102", () =>
        {
            Cajas.Caja c = cajas.cajas[0];
            c.MemoriaEdit.Sets.GainLow = -3;
            c.MemoriaEdit.Sets.GainMuteHigh = 1;
            manager = new DSP_Gestion_Memorias(ref config, ref cajas, cajas.Focus, false, true, false, false);
            manager.Show();
            Row(manager, 2);
            name = "LIVE";
            Click(manager, "bOk");
            manager.Close();
            ReadBack();
            Assert.Equal("LIVE", c.Memorias[2].Sets.Name);
            Assert.Equal(-3, c.Memorias[2].Sets.GainLow);
            // Its last steps, the mutes, went too.
            lock (log) Assert.Contains("<< V1 A2 09F0020", log.ToString());
        });

        [Fact]
        public Task Library_memory_exported_and_imported_again_holds_its_values() => UI(null, () =>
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
                typeof(DSP_Lib).GetMethod("listaMemorias_CellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lib, new object[] { null, new DataGridViewCellEventArgs(0, n) });
                file = Path.Combine(dir, "b.dspstudiolib3");
                Click(lib, "bExport");
                Click(lib, "bDelete");
                Assert.Equal(n, cajas.MemoriasLib.Length);
                Click(lib, "bImport");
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
