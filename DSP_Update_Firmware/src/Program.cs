using System;
using System.Linq;
using System.Windows.Forms;

namespace DSP_Update_Firmware
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            string[] ArgsL = Environment.GetCommandLineArgs();

            // "/a" starts the advanced mode, which skips the model and version checks.
            int adv = ((ArgsL.Count() > 1) && (ArgsL[1].ToLower() == @"/a")) ? 1 : 0;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(adv));
        }
    }
}
