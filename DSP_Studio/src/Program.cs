/*
 * Starts the application. With "/u" as the first argument it hands the file named by the second
 * argument to msiexec to install, then ends without showing any window. Otherwise it loads
 * Configuracion and may stop at once if another copy is already running. It then optionally shows
 * a splash form and runs MainForm as the main message loop. The splash has to close before
 * MainForm is built, because its safe flag chooses whether the main form starts with true and
 * Config.debug turned on.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Jalvodor;
using System.Diagnostics;
using System.Security.Principal;

namespace DSP_Studio
{
    internal static class Program //Classe estàtica no-hereditable
    {
        [STAThread] //Good practice with Windows Forms
        private static void Main()
        {
            string[] ArgsL = Environment.GetCommandLineArgs();
            
            // ArgsL[0] is the program path, so the switch is the first real argument; the
            // comparison ignores case, so "/U" works too.
            if ((ArgsL.Count() > 1) && (ArgsL[1].ToLower() == @"/u"))
            {
                var FitxerUpd = ArgsL[2];
                // The path is wrapped in quotes so that a file path with spaces reaches msiexec as
                // one argument to /i.
                var installProcess = new ProcessStartInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\msiexec.exe", @"/i """ + FitxerUpd + @"""");
                
                Process.Start(installProcess);
                // No message loop is running yet, so returning from Main is what actually ends the
                // process here.
                Application.Exit();

                return;
            }

            // Both calls must come before the first form is created, including the splash.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var Config = new Configuracion();
            Config.Load();

            // With unique off, any number of copies may run side by side.
            if (Config.unique)
            {
                // The count includes this process, so more than one means another copy is already
                // running. Under Mono the other copies run as mono-sgen with this program loaded.
                string name = Assembly.GetExecutingAssembly().GetName().Name;
                if (Process.GetProcessesByName(name).Length + Process.GetProcessesByName("mono-sgen").Count(p => p.Modules.Cast<ProcessModule>().Any(m => m.ModuleName == name + ".exe")) > 1) return;
            }

            if (Config.splash == true)
            {
                Splash spl;
                // Manufacturer 0 selects the standard splash skin; every other value selects the
                // alternative skin file.
                if (Config.Manufacturer == 0)
                {
                    spl = new Splash(Config.loc, Config.Path + "data/splash.skin");
                }
                else
                {
                    spl = new Splash(Config.loc, Config.Path + "data/splashTO.skin");
                    
                }

                // Application.Run blocks until the splash closes itself, so safe is final when it
                // is read below.
                Application.Run(spl);

                // safe is only set when a key was pressed with Ctrl held on the splash; that turns
                // on Config.debug and passes true to MainForm.
                if (spl.safe)
                {
                    Config.debug = true;
                    spl.Dispose();
                    var fm = new MainForm(ref Config, true);
                    fm.SetMain(ref fm);
                    Application.Run(fm);
                }
                else
                {
                    spl.Dispose();
                    var fm = new MainForm(ref Config, false);
                    fm.SetMain(ref fm);
                    Application.Run(fm);
                }
            }
            else
            {
                var fm = new MainForm(ref Config, false);
                fm.SetMain(ref fm);
                Application.Run(fm);
            }
        }
    }
}
