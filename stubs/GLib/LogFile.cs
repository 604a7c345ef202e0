// Stand-in for GLib.LogFile, the outside logging library DSP Studio uses (Cajas, Driver_NET,
// Driver_NET2), which these machines lack. Written from its callers: a log file named with the
// time of its creation, to which Log appends one time-stamped line a call.
using System;
using System.IO;

namespace GLib
{
    public class LogFile
    {
        private readonly string file;

        public LogFile(string file)
        {
            this.file = file;
        }

        public static string LogFile_Timestamp(string prefix)
        {
            return prefix + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
        }

        public void Log(string line)
        {
            lock (this)
            {
                File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line + Environment.NewLine);
            }
        }
    }
}
