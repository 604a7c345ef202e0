using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DSP_Studio;
using Xunit;

namespace Tests
{
    public class OptionsTests
    {
        // The options set in DSP_Configuracion go through OK into Configuracion and hold on the next start.
        [Fact]
        public void Options_OK_saves_them_and_they_hold_after_a_restart()
        {
            WithConfig((config, cajas) =>
            {
                var dlg = new DSP_Configuracion(ref config, ref cajas);
                dlg.Show();
                Ctl<ComboBox>(dlg, "cLanguage").SelectedItem = "enGB";
                Ctl<RadioButton>(dlg, "rUltimo").Checked = true;
                Ctl<CheckBox>(dlg, "cFast").Checked = true;
                Ctl<CheckBox>(dlg, "cSplash").Checked = false;
                Ctl<CheckBox>(dlg, "cGrid").Checked = true;
                Ctl<TextBox>(dlg, "eGrid").Text = "20";
                Ctl<CheckBox>(dlg, "cAutoNet").Checked = false;
                Ctl<TextBox>(dlg, "eSocket").Text = "2000";
                Ctl<TextBox>(dlg, "eIPStart").Text = "300.1.1.1";
                Ctl<TextBox>(dlg, "eIPEnd").Text = "127.0.0.050";
                Ctl<TextBox>(dlg, "eTimeout").Text = "500";
                Ctl<Button>(dlg, "opcOK").PerformClick();
                Assert.True(dlg.Reload);

                var c = new Configuracion();
                c.Load();
                Assert.Equal("Options", c.Localize.Text("Opciones"));
                Assert.Equal(new[] { "DETECTED UNITS", "Desktop" }, new[] { c.Localize.Text("EQUIPOS DETECTADOS"), c.Localize.Text("Escritorio") });
                Assert.Equal(new object[] { "enGB", 1, true, false, true, 20, false, 2000, "127.0.0.1", "127.0.0.50" },
                    new object[] { c.loc, c.asistente, c.Modo_Fast, c.splash, c.ModoGrid, c.Grid, c.net_auto, c.net_socket, c.net_ip_start, c.net_ip_end });
                // The NET driver the poll makes for a unit takes it.
                var cj = new Cajas(ref c);
                cj.Add_In_Project("X102", "127.0.0.9", "");
                cj.Control();
                Assert.Equal(500, cj.cajas[0].Drv_NET.jtimeout);
                cj.Cerrar();
                // A socket that is not a number keeps the one set, and OK still saves and closes.
                dlg = new DSP_Configuracion(ref c, ref cj);
                dlg.Show();
                Ctl<TextBox>(dlg, "eSocket").Text = "";
                Ctl<CheckBox>(dlg, "cGrid").Checked = false;
                Ctl<Button>(dlg, "opcOK").PerformClick();
                Assert.True(dlg.IsDisposed);
                c.Load();
                Assert.Equal(new object[] { 2000, false }, new object[] { c.net_socket, c.ModoGrid });
            });
        }

        // The AllPass licence check: a wrong code, or Cancel, in DLG_AuthCode leaves the option off.
        [Theory]
        [InlineData("bOK")]
        [InlineData("bCancel")]
        public void AllPass_stays_off_on_a_wrong_code_and_on_Cancel(string button)
        {
            WithConfig((config, cajas) =>
            {
                var dlg = new DSP_Configuracion(ref config, ref cajas);
                dlg.Show();
                OnOpen<DLG_AuthCode>(auth => { Ctl<TextBox>(auth, "eCode").Text = "1234"; Ctl<Button>(auth, button).PerformClick(); });
                // As a click does: on Mono setting Checked raises no CheckStateChanged, setting CheckState does.
                Ctl<CheckBox>(dlg, "cAllPass").CheckState = CheckState.Checked;
                Assert.False(Ctl<CheckBox>(dlg, "cAllPass").Checked);
                Ctl<Button>(dlg, "opcOK").PerformClick();
                var c = new Configuracion();
                c.Load();
                Assert.False(c.allPass);
            });
        }

        // The help button of winMenu opens winAjuda on the help page of the current language.
        [Fact]
        public void Help_opens_the_page_of_the_current_language()
        {
            WithConfig((config, cajas) =>
            {
                config.Localize.Localize = "enGB";
                var menu = new winMenu(ref config, ref cajas);
                menu.Show();
                Uri url = null;
                OnOpen<Jalvodor.winAjuda>(help => { url = new Uri(UpdaterTests.Field<Uri>(help, "m_Ayuda"), help.Link); help.Close(); });
                Ctl<Button>(menu, "bHelp").PerformClick();
                // StartupPath is the program's folder (here the test host's), where the lang/ files are copied.
                Assert.Equal(Path.Combine(Application.StartupPath, "lang/enGB/help.html"), url.LocalPath);
                Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang/enGB/help.html")));
                menu.Close();
            });
        }

        static T Ctl<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        // Acts on the first form of type T that opens (a modal dialog) from a timer of the message loop.
        static void OnOpen<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (f == null) return;
                timer.Stop();
                act(f);
            };
            timer.Start();
        }

        // Settings in a folder of their own, loaded as at a first start.
        static void WithConfig(Action<Configuracion, Cajas> test)
        {
            string home = Path.Combine(Path.GetTempPath(), "dspstudio-options-" + Guid.NewGuid().ToString("N"));
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            try
            {
                var config = new Configuracion();
                config.Load();
                test(config, new Cajas(ref config));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }
    }
}
