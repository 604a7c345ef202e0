// Stand-in for NETK2LIB.Devices.CommPort, the outside library's serial port with a receive buffer,
// which these machines lack. Written from its callers (DSP Update Firmware UpdateUSB and
// Control_UpdateUSB): what the port receives collects by itself; CopyFlat peeks, Read consumes.
// Mono never raises DataReceived, so a thread collects what arrives; a pseudo-terminal (the stand-in
// unit's end, see stubs/DspUnit), which Mono's SerialPort cannot open, is used as a file.
using System;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace NETK2LIB.Devices
{
    public class CommPort
    {
        private SerialPort port;
        private FileStream pty;
        private byte[] buffer = new byte[0];

        public bool IsOpen { get { return (port != null && port.IsOpen) || pty != null; } }

        public int Bytes { get { lock (this) return buffer.Length; } }

        public void Open(string name, int baud, Parity parity, int dataBits, StopBits stopBits)
        {
            port = new SerialPort(name, baud, parity, dataBits, stopBits);
            try { port.Open(); }
            catch (IOException)
            {
                pty = new FileStream(name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                port = null;
            }
            new Thread(Receive) { IsBackground = true }.Start();
        }

        [DllImport("libc")] private static extern int ioctl(int fd, int request, ref int count);

        private void Receive()
        {
            SerialPort p = port;
            FileStream f = pty;
            try
            {
                while ((p != null && p.IsOpen) || (f != null && f == pty))
                {
                    int n = 0;
                    if (p != null) n = p.BytesToRead;
                    else ioctl((int)f.SafeFileHandle.DangerousGetHandle(), 0x541B, ref n);   // FIONREAD
                    if (n <= 0) { Thread.Sleep(5); continue; }
                    byte[] data = new byte[n];
                    n = p != null ? p.Read(data, 0, n) : f.Read(data, 0, n);
                    lock (this)
                    {
                        int old = buffer.Length;
                        Array.Resize(ref buffer, old + n);
                        Array.Copy(data, 0, buffer, old, n);
                    }
                }
            }
            catch (Exception) { }
        }

        public void Write(string text) { Write(Encoding.ASCII.GetBytes(text)); }

        public void Write(byte[] data)
        {
            if (!IsOpen) return;
            if (pty == null) port.Write(data, 0, data.Length);
            else { pty.Write(data, 0, data.Length); pty.Flush(); }
        }

        public byte[] CopyFlat(int n)
        {
            lock (this)
            {
                byte[] r = new byte[Math.Min(n, buffer.Length)];
                Array.Copy(buffer, r, r.Length);
                return r;
            }
        }

        public byte[] Read(int n)
        {
            lock (this)
            {
                byte[] r = CopyFlat(n);
                byte[] rest = new byte[buffer.Length - r.Length];
                Array.Copy(buffer, r.Length, rest, 0, rest.Length);
                buffer = rest;
                return r;
            }
        }

        public void Close()
        {
            SerialPort p = port;
            FileStream f = pty;
            port = null;
            pty = null;
            if (p != null) p.Close();
            if (f != null) f.Close();
        }
    }
}
