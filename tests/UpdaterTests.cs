using System;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class UpdaterTests
    {
        // A firmware zip as Load_Modelo reads it: the hash is SHA-1 of the image and 32 zero bytes.
        public static string MakeFirmware(string dir, string model, string version, bool goodHash)
        {
            // Hashes the whole image and discards the resulting SHA-1.
            string sha;
            return MakeFirmware(dir, model, version, goodHash, 1032192, out sha);
        }

        public static string MakeFirmware(string dir, string model, string version, bool goodHash, int size, out string sha)
        {
            // The image is always 1032192 bytes, the same on every call because of seed 7; size
            // only sets how many leading bytes go into sha, the count a unit is expected to
            // report.
            byte[] data = new byte[1032192];
            new Random(7).NextBytes(data);
            string hash;
            using (SHA1 h = SHA1.Create())
            {
                // The new array is zero-filled, so padded is the image followed by 32 zero bytes.
                byte[] padded = new byte[data.Length + 32];
                Array.Copy(data, padded, data.Length);
                hash = BitConverter.ToString(h.ComputeHash(padded)).Replace("-", "");
            }
            using (SHA1 h = SHA1.Create()) sha = BitConverter.ToString(h.ComputeHash(data, 0, size)).Replace("-", "");
            // Every occurrence of the first character becomes A, or B when it is already A, so the
            // first character always changes; for example, a hash starting with 3F has every 3
            // turned into A.
            if (!goodHash) hash = hash.Replace(hash[0], hash[0] == 'A' ? 'B' : 'A');
            string file = Path.Combine(dir, "Firmware " + model + " (Test).zip");
            // ZipFile.Open in Create mode fails on an existing file, and the folders are reused
            // between runs.
            File.Delete(file);
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                Action<string, byte[]> add = (name, bytes) => { using (Stream s = zip.CreateEntry("fw/" + name).Open()) s.Write(bytes, 0, bytes.Length); };
                add("firmware.bin", data);
                // firmware.txt holds the hash, then 40 'C' characters and CRLF.
                add("firmware.txt", Encoding.ASCII.GetBytes(hash + new string('C', 40) + "\r\n"));
                add("version.txt", Encoding.ASCII.GetBytes(version + "\r\n"));
                add("model.txt", Encoding.ASCII.GetBytes(model + "\r\n"));
                add("created.txt", Encoding.ASCII.GetBytes("2026-12-14\r\n"));
                // The last two fields have the form of the allowed and refused lists in
                // Parser_Versio_rules; the LAN test expects units at 1.2.0 and 1.4.1 to be updated
                // and one at 0.9.0 to be refused.
                add("version.info", Encoding.ASCII.GetBytes(model + "-130;x;Test firmware;x;1.2.0,1.*;0.*\r\n"));
            }
            return file;
        }

        static DataGridViewRow Row(DataGridView grid, string sn)
        {
            // Returns null until a row with that serial exists, so it can serve as a Pump
            // condition.
            return grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells["tSN"].Value == sn);
        }

        public static T Field<T>(object o, string name)
        {
            // GetField returns null for an unknown name, so a wrong name ends in a
            // NullReferenceException here.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // Closes the first message box that opens and returns its text.
        static string CloseMessageBox(Action action)
        {
            string text = null;
            // A Windows Forms timer: its ticks still run while the modal box is open, because the
            // box runs its own message loop.
            Timer t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        // Takes the private msgbox_text field when the box type has one, and the
                        // window text otherwise.
                        text = fi != null ? (string)fi.GetValue(f) : f.Text;
                        // Stopped before closing, so only the first box is answered; the result is
                        // null if none opened.
                        t.Stop();
                        f.Close();
                        return;
                    }
            };
            t.Start();
            action();
            t.Stop();
            return text;
        }

        [Fact]
        public void Firmware_zip_loads_and_wrong_hash_is_refused()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fwtest");
            Directory.CreateDirectory(dir);
            using (var form = new DSP_Update_Firmware.MainForm())
            {
                // A zip with the right hash loads; the second one has a changed hash, returns
                // false and shows a box containing "Datos incorrectos".
                Assert.True(form.Load_Modelo(MakeFirmware(dir, "X212AF", "1.3.0", true)));
                string msg = CloseMessageBox(() => Assert.False(form.Load_Modelo(MakeFirmware(dir, "X212AF", "1.3.1", false))));
                Assert.Contains("Datos incorrectos", msg);
            }
        }

        [Theory]
        [InlineData("1.2.0", true)]   // exact match in the allowed list
        [InlineData("1.7.3", true)]   // wildcard 1.*
        [InlineData("0.9.0", false)]  // wildcard in the refused list
        [InlineData("2.0.0", false)]  // in neither list
        [InlineData("3.1.4", true)]   // in the range 3.0-3.2
        [InlineData("3.3.0", false)]  // past the range
        public void Parser_Versio_rules(string version, bool allowed)
        {
            using (var form = new DSP_Update_Firmware.MainForm())
            {
                // With a last argument of 0 the lists apply, for example 3.1.4 falls inside
                // 3.0-3.2; with 1 every version passes.
                Assert.Equal(allowed, form.Parser_Versio(version, "1.2.0,1.*,3.0-3.2", "0.*", 0));
                Assert.True(form.Parser_Versio(version, "1.2.0,1.*,3.0-3.2", "0.*", 1));
            }
        }

        [Fact]
        public void Announced_unit_is_listed()
        {
            using (var form = new DSP_Update_Firmware.MainForm())
            using (var udp = new UdpClient())
            {
                form.Show();
                // An announcement as a unit would send it; the asserts check that the serial,
                // model and version end up in the grid.
                byte[] dev = Encoding.ASCII.GetBytes("DEV=00:11:22:33:44:55,127.0.0.1,X212AF,1.2.0,1.0,SN4711,0");
                udp.EnableBroadcast = true;
                // A loopback broadcast to port 30303, where the form is expected to listen.
                udp.Send(dev, dev.Length, "127.255.255.255", 30303);
                DataGridView grid = Field<DataGridView>(form, "dvLIST");
                Assert.True(StandIn.Pump(() => Row(grid, "SN4711") != null, 5));
                Assert.Equal("X212AF", Row(grid, "SN4711").Cells["tMODELO"].Value);
                Assert.Equal("1.2.0", Row(grid, "SN4711").Cells["tVER"].Value);
            }
        }

        // Three units announce themselves: one over TCP, one Dante unit over UDP, and one whose
        // version the firmware refuses. Start unticks the refused one and updates the others.
        [Fact]
        public void LAN_update_writes_the_whole_image_over_TCP_and_UDP()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fwlan");
            Directory.CreateDirectory(dir);
            string sha, old = Environment.CurrentDirectory;
            File.Copy(MakeFirmware(dir, "X212AF", "1.3.0", true, 1032192, out sha), Path.Combine(dir, "Firmware X212AF (Current).zip"), true);
            // The form is built while the current directory holds the copied "(Current)" zip; the
            // directory is restored right after.
            Environment.CurrentDirectory = dir;
            using (var tcp = StandIn.Unit("--ip 127.0.0.41 --version 1.2.0"))
            using (var udp = StandIn.Unit("--ip 127.0.0.42 --version 1.4.1 --dante 1"))
            using (var refused = StandIn.Unit("--ip 127.0.0.43 --version 0.9.0"))
            using (var form = new DSP_Update_Firmware.MainForm())
            {
                Environment.CurrentDirectory = old;
                form.Show();
                DataGridView grid = Field<DataGridView>(form, "dvLIST");
                Func<string, DataGridViewRow> row_ = sn => Row(grid, sn);
                string[] sns = { "SN00041", "SN00042", "SN00043" };
                Assert.True(StandIn.Pump(() => sns.All(sn => row_(sn) != null), 10));
                // All three are ticked, including the one whose version is refused.
                foreach (string sn in sns) row_(sn).Cells["tUPDATE"].Value = true;
                Field<ToolStripButton>(form, "bSTART").PerformClick();
                // The refused unit is unticked already during the Start click.
                Assert.False((bool)row_("SN00043").Cells["tUPDATE"].Value);
                Assert.True(StandIn.Pump(() => (string)row_("SN00041").Cells["tESTADO"].Value == "OK" && (string)row_("SN00042").Cells["tESTADO"].Value == "OK", 120));
                // Both units must report the full 1032192 bytes with the image's SHA-1.
                Assert.Contains("1032192 bytes, SHA-1 " + sha, tcp.WaitFor("firmware received", 10));
                Assert.Contains("1032192 bytes, SHA-1 " + sha, udp.WaitFor("firmware received", 10));
                // No "FUO" line may reach the refused unit.
                Assert.Null(refused.WaitFor("FUO", 1));
                // Stop during an update closes its connection.
                Field<ToolStripButton>(form, "bSTART").PerformClick();
                // The counts are taken before the second start, so only new lines show progress
                // and the closing.
                int sent = tcp.Count("<< FUS="), closed = tcp.Count(" closed");
                Assert.True(StandIn.Pump(() => tcp.Count("<< FUS=") > sent, 20));
                Field<ToolStripButton>(form, "bSTOP").PerformClick();
                Assert.True(StandIn.Pump(() => tcp.Count(" closed") > closed, 10));
                // One more second of pumping lets late status updates land before the row comment
                // is read.
                StandIn.Pump(() => false, 1);
                Assert.NotEqual("Firmware updated", row_("SN00041").Cells["tCOMENTARIO"].Value);
            }
        }

        // The USB path: Find locates the unit on a pseudo-terminal, Update writes 31 blocks.
        [Fact]
        public void USB_update_finds_the_unit_and_writes_31_blocks()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fwusb");
            Directory.CreateDirectory(dir);
            string sha;
            using (var pty = new StandIn("socat", "pty,raw,echo=0,link=/tmp/ttyUNIT pty,raw,echo=0,link=/dev/ttyS9"))
            {
                Assert.True(StandIn.Pump(() => File.Exists("/tmp/ttyUNIT") && File.Exists("/dev/ttyS9"), 5));
                using (var unit = StandIn.Unit("--ip 127.0.0.44 --serial /tmp/ttyUNIT"))
                using (var form = new DSP_Update_Firmware.MainForm())
                {
                    form.Show();
                    // 507904 bytes are 31 blocks of 16384; the full 1032192-byte image would be 63
                    // blocks.
                    Assert.True(form.Load_Modelo(MakeFirmware(dir, "X212AF", "1.3.0", true, 507904, out sha)));
                    // UpdateUSB takes the first entry of the private Models array that Load_Modelo
                    // fills.
                    var usb = new DSP_Update_Firmware.UpdateUSB(Field<DSP_Update_Firmware.Models_List[]>(form, "Models")[0]);
                    usb.Show();
                    TextBox log = Field<TextBox>(usb, "log");
                    Field<Button>(usb, "bFind").PerformClick();
                    // The log text is the failure message, so a timeout shows how far Find got.
                    Assert.True(StandIn.Pump(() => log.Text.Contains("Found!"), 60), log.Text);
                    Field<Button>(usb, "bUpdate").PerformClick();
                    Assert.True(StandIn.Pump(() => log.Text.Contains("Firmware updated"), 60), log.Text);
                    Assert.Contains("507904 bytes, SHA-1 " + sha, unit.WaitFor("firmware received", 10));
                    usb.Close();
                }
            }
        }
    }
}
