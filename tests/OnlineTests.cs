using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DSP_Studio;
using Xunit;


namespace Tests
{
    public class OnlineTests
    {
        // The stand-in unit (stubs/DspUnit), built by the solution beside the tests; what it is sent goes to log.
        static Process Unit(string args, StringBuilder log)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "DspUnit", "bin")), "DspUnit.exe");
            var p = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true } };
            p.Start();
            new Thread(() => { string l; while ((l = p.StandardOutput.ReadLine()) != null) lock (log) log.AppendLine(l); }) { IsBackground = true }.Start();
            return p;
        }

        // Cajas.Control as MainForm's pullCOMM timer calls it, until ok holds (s seconds at most).
        static bool Poll(Cajas cajas, Func<bool> ok, int s = 20)
        {
            for (DateTime end = DateTime.Now.AddSeconds(s); DateTime.Now < end; Thread.Sleep(20))
            {
                cajas.Control();
                if (ok()) return true;
            }
            return false;
        }

        static string Text(StringBuilder log) { lock (log) return log.ToString(); }

        [Fact]
        public void Units_of_a_project_go_online_are_read_and_take_the_tile_mute()
        {
            StringBuilder log2 = new StringBuilder(), log1 = new StringBuilder();
            Process u2 = Unit("--ip 127.0.0.101", log2), u1 = Unit("--ip 127.0.0.102 --model X102FD", log1);
            Cajas cajas = null;
            try
            {
                File.WriteAllText("cabinets.models", "<models><model name=\"X212AF\" model=\"X212AF\" driver=\"NET2\" mute=\"true\"/>"
                    + "<model name=\"X102FD\" model=\"X102FD\" driver=\"NET\" mute=\"true\"/></models>");
                Cajas.HashFile("cabinets.models", true);
                string prj = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dspstudio");
                File.WriteAllText(prj, "<cabinets><cabinet name=\"A\" model=\"X212AF\" hid=\"127.0.0.101\"></cabinet>"
                    + "<cabinet name=\"B\" model=\"X102FD\" hid=\"127.0.0.102\"></cabinet></cabinets>");
                Configuracion config = new Configuracion();
                config.Load();
                cajas = new Cajas(ref config);
                Assert.True(cajas.Load(prj, false));
                File.Delete(prj);
                Cajas.Caja a = cajas.cajas[0], b = cajas.cajas[1];
                Assert.True(Poll(cajas, () => a.MemoriasLeidas && b.MemoriasLeidas && a.Connect == 1));
                Assert.Equal("1.2.0", a.FirmwareVersion);
                Assert.Equal("SPEECH", a.MemoriasPS[2].Sets.Name);
                Assert.Equal("X102FD", b.HardwareModelo);
                Assert.Equal("Firmware v1.2, EEPROM v1.0", b.FirmwareVersion);
                Assert.Equal("SPEECH", b.MemoriasPS[1].Sets.Name);

                // A memory the NET unit stores is read with its settings once the memories are reloaded.
                b.Drv_NET.Command(Cajas.Command_DSP.MEM_SAVE, 2);
                b.Drv_NET.Command(Cajas.Command_DSP.MEM_REN, 2, "LIVE");
                Assert.True(Poll(cajas, () => Text(log1).Contains(">> V1 EC")));
                cajas.Reload_Mem(1);
                Assert.True(Poll(cajas, () => b.MemoriasLeidas));
                Assert.Equal("LIVE", b.Memorias[2].Sets.Name);
                Assert.False(b.Memorias[2].Free);
                Assert.Equal(1000, b.Memorias[2].Sets.Sets[2].Fq);

                // The tile's mute button, as Workplace.Detectar_Boton_Mute sends it; the units' next status shows it.
                foreach (Cajas.Caja c in new[] { a, b })
                {
                    c.Mute ^= 1;
                    if (c.Driver == "NET") c.Drv_NET.Command((c.Mute == 1) ? Cajas.Command_DSP.MUTE_ON : Cajas.Command_DSP.MUTE_OFF);
                    else { c.Drv_NETV2.Mute = c.Mute; c.Drv_NETV2.Vars_Update(); }
                }
                Assert.True(Poll(cajas, () => Text(log2).Contains("11010000=1#") && Text(log1).Contains(">> V1 E3 0C8")));
                Poll(cajas, () => false, 1);
                Assert.Equal(1, a.Mute);
                Assert.Equal(1, b.Mute);
                // Sent once: the unit's ACK echoes the sequence number as sent (hex), which must not trigger a resend.
                Assert.Single(Regex.Matches(Text(log2), "11010000=1#"));
            }
            finally
            {
                if (cajas != null) cajas.Cerrar();
                foreach (Process u in new[] { u1, u2 }) if (!u.HasExited) u.Kill();
            }
        }
    }
}
