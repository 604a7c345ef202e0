using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs a program of stubs/ (the stand-in unit, socat) for one test and keeps what it prints.
    public sealed class StandIn : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();

        public StandIn(string file, string args)
        {
            process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        // The stand-in unit: mono DspUnit.exe with its options.
        public static StandIn Unit(string args)
        {
            var unit = new StandIn("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DspUnit.exe") + " " + args);
            unit.WaitFor("listening", 10);
            return unit;
        }

        // The first line printed that holds text, waiting up to the given seconds while the forms run.
        public string WaitFor(string text, int seconds)
        {
            string found = null;
            Pump(() => { lock (lines) found = lines.FirstOrDefault(l => l.Contains(text)); return found != null; }, seconds);
            return found;
        }

        // How many lines printed so far hold text.
        public int Count(string text) { lock (lines) return lines.Count(l => l.Contains(text)); }

        // Runs the message loop until the condition holds or the time is out.
        public static bool Pump(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public void Dispose()
        {
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit(2000);
        }
    }
}
