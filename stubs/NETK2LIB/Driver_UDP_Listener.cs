// Stand-in for NETK2LIB.Driver_UDP_Listener, the outside library's LAN discovery listener, which
// these machines lack. Written from its callers (DSP Update Firmware MainForm, DSP Studio
// Control_V2). Datagram format of this stand-in, one ASCII announcement a datagram:
//   DEV=<MAC>,<IP>,<MODEL>,<VSW>,<VPR>,<SN>,<DANTE>
// An empty <IP> takes the sender's address. Announcements wait in a queue; the oldest is shown in
// the fields while NouEquip is true. Setting NouEquip false keeps the fields as they are; the next
// announcement comes into them when the caller asks NouEquip again.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NETK2LIB
{
    public class Modelos
    {
        public string Modelo;
        public int USB;
    }

    public class Driver_UDP_Listener
    {
        public List<Modelos> ModelosList = new List<Modelos> { new Modelos { Modelo = "X212AF", USB = 1 } };
        public string SN, IP, MAC, MODEL, VSW, VPR;
        public int DANTE;

        private readonly int port;
        private UdpClient udp;
        private Thread thread;
        private readonly Queue<string[]> pending = new Queue<string[]>();
        private bool nouEquip;

        public Driver_UDP_Listener(int _port) { port = _port; }

        public bool IsOpen { get { return udp != null; } }

        public bool NouEquip
        {
            get { lock (pending) { if (!nouEquip) Next(); return nouEquip; } }
            set { lock (pending) nouEquip = value; }
        }

        public void Open()
        {
            try
            {
                udp = new UdpClient();
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(IPAddress.Any, port));
            }
            catch (SocketException) { udp = null; return; }
            thread = new Thread(Listen) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            UdpClient u = udp;
            udp = null;
            if (u != null) u.Close();
        }

        private void Listen()
        {
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            while (udp != null)
            {
                byte[] data;
                try { data = udp.Receive(ref from); }
                catch (Exception) { continue; }
                string text = Encoding.ASCII.GetString(data).Trim();
                if (!text.StartsWith("DEV=")) continue;
                string[] f = text.Substring(4).Split(',');
                if (f.Length < 7) continue;
                if (f[1] == "") f[1] = from.Address.ToString();
                lock (pending) pending.Enqueue(f);
            }
        }

        private void Next()
        {
            if (nouEquip || pending.Count == 0) return;
            string[] f = pending.Dequeue();
            MAC = f[0]; IP = f[1]; MODEL = f[2]; VSW = f[3]; VPR = f[4]; SN = f[5];
            int.TryParse(f[6], out DANTE);
            nouEquip = true;
        }
    }
}
