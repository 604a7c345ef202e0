/*
 * Tests pieces of DSP_Studio: the settings round trip, the locale lookup, IP checks, equalizer
 * band edges, the single-copy rule and the main window's build-up. Settings are redirected through
 * XDG_CONFIG_HOME, an environment variable shared by the whole test process, so each test that
 * changes it restores it in finally. The assembly turns off parallel test runs, so no other test
 * sees the redirected value. The single-copy test starts DSPStudio.exe under mono as separate
 * processes, each given its own XDG_CONFIG_HOME.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DSP_Studio;
using Xunit;

namespace Tests
{
    public class StudioTests
    {
        [Fact]
        public void Configuracion_Save_then_Load_keeps_the_values()
        {
            // A fresh directory per run means Load finds no saved file, so the first asserts see
            // the defaults: an empty Path and a Grid of 16.
            string home = Path.Combine(Path.GetTempPath(), "dspstudio-cfg-" + Guid.NewGuid().ToString("N"));
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            try
            {
                var c = new Configuracion();
                c.Load();
                Assert.Equal("", c.Path);
                Assert.Equal(16, c.Grid);
                c.lastproject = @"C:\p\x.dspstudio"; c.Grid = 24; c.ModoGrid = true; c.asistente = 1;
                c.net_ip_start = "127.0.0.2"; c.net_socket = 5000; c.splash = false;
                c.Save();
                // A second, new instance shows the values come back from the saved file and not
                // from the first object's state.
                var d = new Configuracion();
                d.Load();
                Assert.Equal(@"C:\p\x.dspstudio", d.lastproject);
                Assert.Equal(24, d.Grid);
                Assert.True(d.ModoGrid);
                Assert.Equal(1, d.asistente);
                Assert.Equal("127.0.0.2", d.net_ip_start);
                Assert.Equal(5000, d.net_socket);
                Assert.False(d.splash);
            }
            finally
            {
                // Restored even when an assert fails, since later tests in the same process read
                // the same variable.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }

        [Fact]
        public void Localize_translates_and_falls_back_to_the_key()
        {
            // The locale folder must exist before Localizacion is constructed, because the next
            // assert expects xxXX among Locs right after construction; texts.txt holds a
            // tab-separated key and translation.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang", "xxXX");
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "texts.txt"), new[] { "Ayuda\tHelp" });
            var l = new Localizacion();
            Assert.Contains("xxXX", l.Translation.Locs);
            l.Localize = "xxXX";
            Assert.Equal("Help", l.Text("Ayuda"));
            // A key missing from the table comes back unchanged.
            Assert.Equal("Sin traducir", l.Text("Sin traducir"));
            // On the base locale the key itself is returned, even where the xxXX table has a
            // translation.
            l.Localize = l.Translation.BaseLoc;
            Assert.Equal("Ayuda", l.Text("Ayuda"));
        }

        [Fact]
        public void IP_Valid_and_IP_Format()
        {
            // Leading zeros and a trailing space are accepted, and formatting drops them: 001
            // becomes 1, 010 becomes 10.
            Assert.True(Cajas.IP_Valid("192.168.001.010 "));
            Assert.Equal("192.168.1.10", Cajas.IP_Format("192.168.001.010 "));
            // Refused in turn: three parts only, a part above 255, and a part that is not a
            // number.
            Assert.False(Cajas.IP_Valid("192.168.1"));
            Assert.False(Cajas.IP_Valid("1.2.3.256"));
            Assert.False(Cajas.IP_Valid("1.2.x.4"));
        }

        [Fact]
        public void Equalizer_PEQ_band_edges()
        {
            var e = new Equalizer();
            e.eq[0].Filter = (int)Equalizer.Filtro.PEQ;
            e.eq[0].Fq = 1000;
            e.eq[0].Q = 1;
            // For Fq 1000 and Q 1, the expected edges 618 and 1618 are 1000 apart (Fq / Q) and
            // their product is about 1000², so they sit evenly around 1000 on a log scale;
            // precision 0 compares them rounded to whole numbers.
            e.Grafica(0, e.Fs);
            Assert.Equal(618, e.eq[0].c_QL, 0);
            Assert.Equal(1618, e.eq[0].c_QR, 0);
        }

        // With the unique setting, a copy started while another runs quits before any window.
        [Fact]
        public void With_unique_on_a_second_copy_quits()
        {
            string home = Path.Combine(Path.GetTempPath(), "dspstudio-unique-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "DSPStudio"));
            // The file lies only under home, so only the second copy, started with home, reads
            // unique as true; the first copy starts from home/first.
            File.WriteAllText(Path.Combine(home, "DSPStudio", "Configuracion.xml"), "<Configuracion><unique>true</unique><splash>false</splash></Configuracion>");
            Func<string, Process> start = settings =>
            {
                var info = new ProcessStartInfo("mono", "DSPStudio.exe") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false };
                info.EnvironmentVariables["XDG_CONFIG_HOME"] = settings;
                return Process.Start(info);
            };
            Process first = start(Path.Combine(home, "first"));
            try
            {
                // A fixed two seconds for the first copy to start before the second is launched.
                Thread.Sleep(2000);
                // The second copy must exit within 20 seconds while the first one is still
                // running.
                Assert.True(start(home).WaitForExit(20000));
                Assert.False(first.HasExited);
            }
            finally
            {
                // The first copy keeps running until it is killed here.
                first.Kill();
                Directory.Delete(home, true);
            }
        }

        // MainForm as Program.Main makes it, from the loaded settings, with a blank project.
        [Fact]
        public void MainForm_builds_its_tabs_side_panel_and_workplace()
        {
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // A fixed folder, reused across runs and never deleted.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "dspstudio-start"));
            try
            {
                var config = new Configuracion();
                config.Load();
                config.asistente = 0;
                var fm = new MainForm(ref config, false);
                // SetMain is passed the form itself, which the assert below reads back as mainf.
                fm.SetMain(ref fm);
                fm.Show();
                // Lets the messages queued by Show run before the form's controls are checked.
                System.Windows.Forms.Application.DoEvents();
                Assert.Same(fm, fm.mainf);
                // Field reads a private instance field through reflection; mTABS2's first tab is
                // expected to be named Desktop.
                Assert.Equal("Desktop", UpdaterTests.Field<Messir.Windows.Forms.TabStrip>(fm, "mTABS2").Items[0].Text);
                Assert.NotNull(fm.sMenu.pDSP_Layout);
                Assert.NotNull(fm.sMenu.pDSP_Info);
                Assert.True(UpdaterTests.Field<Workplace>(fm, "cWorkplace").Visible);
                fm.Close();
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
            }
        }
    }
}
