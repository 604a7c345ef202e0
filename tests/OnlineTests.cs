using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;

namespace Tests
{
    public class OnlineTests
    {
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

        // The NET silence rule counts seconds across a month's end, and from "never" (0).
        [Fact]
        public void Seconds_between_activity_stamps_cross_the_month_end()
        {
            Assert.Equal(1, Jalvodor.CommonTools.EncodeDateDifInt(20270101000000, 20261231235959));
            Assert.True(Jalvodor.CommonTools.EncodeDateDifInt(20261214120000, 0) > 30);
        }

        [Fact]
        public void Units_of_a_project_go_online_are_read_and_take_the_tile_mute()
        {
            Cajas cajas = null;
            using (StandIn u2 = StandIn.Unit("--ip 127.0.0.101"), u1 = StandIn.Unit("--ip 127.0.0.102 --model X102"))
            try
            {
                string prj = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dspstudio");
                File.WriteAllText(prj, "<cabinets><cabinet name=\"A\" model=\"X212AF\" hid=\"127.0.0.101\"></cabinet>"
                    + "<cabinet name=\"B\" model=\"X102\" x=\"300\" hid=\"127.0.0.102\"></cabinet></cabinets>");
                Configuracion config = new Configuracion();
                config.Load();
                cajas = new Cajas(ref config);
                Assert.True(cajas.Load(prj, false));
                File.Delete(prj);
                Cajas.Caja a = cajas.cajas[0], b = cajas.cajas[1];
                Assert.True(Poll(cajas, () => a.MemoriasLeidas && b.MemoriasLeidas && a.Connect == 1));
                Assert.Equal("1.2.0", a.FirmwareVersion);
                Assert.Equal("SPEECH", a.MemoriasPS[2].Sets.Name);
                Assert.Equal("X102", b.HardwareModelo);
                Assert.Equal("Firmware v1.2, EEPROM v1.0", b.FirmwareVersion);
                Assert.Equal("SPEECH", b.MemoriasPS[2].Sets.Name);

                // A memory the NET unit stores is read with its settings once the memories are reloaded.
                b.Drv_NET.Command(Cajas.Command_DSP.MEM_SAVE, 2);
                b.Drv_NET.Command(Cajas.Command_DSP.MEM_REN, 2, "LIVE");
                Assert.True(Poll(cajas, () => u1.Count(">> V1 EC") > 0));
                cajas.Reload_Mem(1);
                Assert.True(Poll(cajas, () => b.MemoriasLeidas));
                Assert.Equal("LIVE", b.Memorias[2].Sets.Name);
                Assert.False(b.Memorias[2].Free);
                Assert.Equal(1000, b.Memorias[2].Sets.Sets[2].Fq);

                // A click on each focused tile's mute button; the units' next status shows it.
                var wp = new Workplace();
                MainForm mf = null;
                wp.Set_Globals(ref config, ref cajas, ref mf);
                for (int t = 0; t < 2; t++)
                {
                    int off = cajas.cajas[t].Driver == "NET" ? 0 : 1;
                    cajas.Focus = wp.pos = t;
                    typeof(Workplace).GetField("cX", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wp, cajas.cajas[t].X + 70 + 38 * off);
                    typeof(Workplace).GetField("cY", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wp, cajas.cajas[t].Y + 5);
                    typeof(Workplace).GetMethod("Detectar_Boton_Mute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wp, new object[] { off });
                }
                Assert.True(Poll(cajas, () => u2.Count("11010000=1#") > 0 && u1.Count(">> V1 E3 0C8") > 0));
                Poll(cajas, () => false, 1);
                Assert.Equal(1, a.Mute);
                Assert.Equal(1, b.Mute);
                // Sent once: the unit's ACK echoes the sequence number as sent (hex), which must not trigger a resend.
                Assert.Equal(1, u2.Count("11010000=1#"));

                // A click on the NET2 tile takes its address away, and its link to the unit is closed.
                cajas.ModoLinkIP = 2;
                typeof(Workplace).GetMethod("Workplace_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wp, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, a.X + 30, a.Y + 50, 0) });
                Assert.Equal("0", a.Hardware_ID);
                Assert.True(Poll(cajas, () => u2.Count("closed") > 0, 5));
            }
            finally
            {
                if (cajas != null) cajas.Cerrar();
            }
        }

        // A Dante unit that stops goes offline and stays so, and is online again once it is back.
        [Fact]
        public void A_stopped_Dante_unit_goes_offline_and_comes_back()
        {
            Configuracion config = new Configuracion();
            config.Load();
            Cajas cajas = new Cajas(ref config);
            try
            {
                cajas.Add_In_Project("X212AF", "127.0.0.103", "");
                Cajas.Caja a = cajas.cajas[0];
                using (StandIn.Unit("--ip 127.0.0.103 --dante 1"))
                    Assert.True(Poll(cajas, () => a.MemoriasLeidas && a.Connect == 1));
                Assert.True(Poll(cajas, () => a.Connect == 0));
                Assert.False(Poll(cajas, () => a.Connect != 0, 2));
                using (StandIn.Unit("--ip 127.0.0.103 --dante 1"))
                    Assert.True(Poll(cajas, () => a.Connect == 1));
            }
            finally
            {
                cajas.Cerrar();
            }
        }
    }
}
