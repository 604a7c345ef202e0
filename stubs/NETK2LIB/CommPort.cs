// Stand-in for NETK2LIB.Devices.CommPort, the outside library's serial port with a receive buffer,
// which these machines lack. Written from its callers (DSP Update Firmware UpdateUSB and
// Control_UpdateUSB): what the port receives collects by itself; CopyFlat peeks, Read consumes.
using System;
using System.IO.Ports;
using System.Text;

namespace NETK2LIB.Devices
{
    public class CommPort
    {
        private SerialPort port;
        private byte[] buffer = new byte[0];

        public bool IsOpen { get { return port != null && port.IsOpen; } }

        public int Bytes { get { lock (this) return buffer.Length; } }

        public void Open(string name, int baud, Parity parity, int dataBits, StopBits stopBits)
        {
            port = new SerialPort(name, baud, parity, dataBits, stopBits);
            port.Open();
            port.DataReceived += (s, e) => Receive();
        }

        private void Receive()
        {
            SerialPort p = port;
            if (p == null || !p.IsOpen) return;
            int n = p.BytesToRead;
            if (n <= 0) return;
            byte[] data = new byte[n];
            n = p.Read(data, 0, n);
            lock (this)
            {
                int old = buffer.Length;
                Array.Resize(ref buffer, old + n);
                Array.Copy(data, 0, buffer, old, n);
            }
        }

        public void Write(string text) { Write(Encoding.ASCII.GetBytes(text)); }

        public void Write(byte[] data) { if (IsOpen) port.Write(data, 0, data.Length); }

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
            port = null;
            if (p != null) p.Close();
        }
    }
}
