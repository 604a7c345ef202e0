using System;
using System.IO;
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
            byte[] data = new byte[1032192];
            new Random(7).NextBytes(data);
            string hash;
            using (SHA1 sha = SHA1.Create())
            {
                byte[] padded = new byte[data.Length + 32];
                Array.Copy(data, padded, data.Length);
                hash = BitConverter.ToString(sha.ComputeHash(padded)).Replace("-", "");
            }
            if (!goodHash) hash = hash.Replace(hash[0], hash[0] == 'A' ? 'B' : 'A');
            string file = Path.Combine(dir, "Firmware " + model + " (Test).zip");
            File.Delete(file);
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                Action<string, byte[]> add = (name, bytes) => { using (Stream s = zip.CreateEntry("fw/" + name).Open()) s.Write(bytes, 0, bytes.Length); };
                add("firmware.bin", data);
                add("firmware.txt", Encoding.ASCII.GetBytes(hash + new string('C', 40) + "\r\n"));
                add("version.txt", Encoding.ASCII.GetBytes(version + "\r\n"));
                add("model.txt", Encoding.ASCII.GetBytes(model + "\r\n"));
                add("created.txt", Encoding.ASCII.GetBytes("2026-12-14\r\n"));
                add("version.info", Encoding.ASCII.GetBytes(model + "-130;x;Test firmware;x;1.2.0,1.*;0.*\r\n"));
            }
            return file;
        }

        // The program never closes its listener; a test closes it so the next form gets the announcements.
        static DSP_Update_Firmware.MainForm NewForm()
        {
            var form = new DSP_Update_Firmware.MainForm();
            form.Disposed += (s, e) => { object d = Field<object>(form, "discover"); d.GetType().GetMethod("Stop").Invoke(d, null); };
            return form;
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // Closes the first message box that opens and returns its text.
        static string CloseMessageBox(Action action)
        {
            string text = null;
            Timer t = new Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        text = fi != null ? (string)fi.GetValue(f) : f.Text;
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
            using (var form = NewForm())
            {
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
            using (var form = NewForm())
            {
                Assert.Equal(allowed, form.Parser_Versio(version, "1.2.0,1.*,3.0-3.2", "0.*", 0));
                Assert.True(form.Parser_Versio(version, "1.2.0,1.*,3.0-3.2", "0.*", 1));
            }
        }

        [Fact]
        public void Announced_unit_is_listed()
        {
            using (var form = NewForm())
            using (var udp = new UdpClient())
            {
                form.Show();
                byte[] dev = Encoding.ASCII.GetBytes("DEV=00:11:22:33:44:55,127.0.0.1,X212AF,1.2.0,1.0,SN4711,0");
                udp.Send(dev, dev.Length, "127.0.0.1", 30303);
                DataGridView grid = Field<DataGridView>(form, "dvLIST");
                for (int i = 0; i < 50 && grid.Rows.Count == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
                Assert.Equal("SN4711", grid.Rows[0].Cells["tSN"].Value);
                Assert.Equal("X212AF", grid.Rows[0].Cells["tMODELO"].Value);
                Assert.Equal("1.2.0", grid.Rows[0].Cells["tVER"].Value);
            }
        }
    }
}
