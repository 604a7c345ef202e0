/*
 * Keeps a list of network units heard through a UDP listener on port 30303 and feeds each newly
 * seen one into the first free detection slot of the shared Cajas object. A Windows Forms timer,
 * started in the constructor, polls the listener on the UI thread. Each tick takes at most one
 * pending announcement and then retries the ping test on slots that are assigned but not yet
 * reachable, once their retry time has passed. Close stops the listener and sets it to null, which
 * makes every later tick do nothing.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using NETK2LIB;

namespace DSP_Studio
{
    public class Control_V2
    {
        /// <summary>
        /// One discovered unit, matched by serial number; ID is the index it got in Equips when it
        /// was added.
        /// </summary>
        private class Control_Equips
        {
            public int ID;
            public int Selected;
            public string IP;
            public string MAC;
            public string SN;
            public string VSW;
            public string VPR;
            public string Model;
            public Control_Equips(int _id) { ID = _id; }
        }
        private const int TimeOutCMD = 10000;
        private const int PortUDP = 30303;
        public Cajas cajas;
        public Configuracion config;
        private System.Windows.Forms.Timer timerUDP;
        /// <summary>
        /// Grows by one entry for each new serial number and only empties again through
        /// Reset_Buscar.
        /// </summary>
        private Control_Equips[] Equips;

        private Driver_UDP_Listener discover;

        public Control_V2(ref Configuracion _config, Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
            Equips = new Control_Equips[0];
            discover = new Driver_UDP_Listener(PortUDP);
            discover.Open();
            timerUDP = new System.Windows.Forms.Timer();
            timerUDP.Tick += new EventHandler(Control_Timer);
            timerUDP.Enabled = true;
        }

        /// <summary>
        /// Forgets the known serial numbers, so the next announcement of each is treated as new;
        /// slots already filled in cajas.cajasDetect are left as they are.
        /// </summary>
        public void Reset_Buscar()
        {
            Equips = new Control_Equips[0];
        }

        /// <summary>
        /// Reopens the listener only when it exists but is closed; after Close has set it to null
        /// this does nothing.
        /// </summary>
        public void Start_Buscar()
        {
            if (discover != null)
            {
                if (!discover.IsOpen)
                {
                    discover = new Driver_UDP_Listener(PortUDP);
                    discover.Open();
                }
            }
        }

        public void Close()
        {
            if (discover != null)
            {
                discover.Stop();
                discover = null;
            }
        }

        public void Control_Timer(object sender, EventArgs e)
        {
            if (discover != null)
            {
                if (discover.IsOpen)
                {
                    // NouEquip marks one pending announcement; it is cleared on both paths below
                    // so the listener can report the next one.
                    if (discover.NouEquip)
                    {
                        for (int i = 0; i < Equips.Length; i++)
                        {
                            // A known serial number only refreshes its address and versions; the
                            // return also skips the ping retry loop for this tick.
                            if (Equips[i].SN == discover.SN)
                            {
                                Equips[i].IP = discover.IP;
                                Equips[i].VSW = discover.VSW;
                                Equips[i].VPR = discover.VPR;
                                Equips[i].MAC = discover.MAC;
                                discover.NouEquip = false;
                                return;
                            }
                        }

                        int p = Equips.Length;
                        Array.Resize<Control_Equips>(ref Equips, p + 1);
                        Equips[p] = new Control_Equips(p);
                        Equips[p].SN = discover.SN;
                        Equips[p].IP = discover.IP;
                        Equips[p].MAC = discover.MAC;
                        Equips[p].VSW = discover.VSW;
                        Equips[p].VPR = discover.VPR;
                        Equips[p].Model = discover.MODEL;
                        discover.NouEquip = false;

                        // A slot whose Hardware_ID is "0" is free. Only the first free slot is
                        // considered: if the IP already appears as a Hardware_ID in cajas.cajas,
                        // the loop stops and no slot is filled.
                        for (int i = 0; i < cajas.cajas.Length; i++)
                        {
                            if (cajas.cajasDetect[i].Hardware_ID == "0")
                            {
                                int cnt = 0;
                                for (int k = 0; k < cajas.cajas.Length; k++)
                                {
                                    if (discover.IP == cajas.cajas[k].Hardware_ID)
                                    {
                                        cnt++;
                                    }
                                }
                                if (cnt > 0)
                                {
                                    break;
                                }
                                // Accesible starts at 0, so the retry loop below keeps calling
                                // PingTest on this slot each time its AccesibleTry passes while it
                                // stays at 0.
                                cajas.cajasDetect[i].Hardware_ID = discover.IP;
                                cajas.cajasDetect[i].Accesible = 0;
                                cajas.cajasDetect[i].Tipo = 2;
                                cajas.cajasDetect[i].MX = 170;
                                cajas.cajasDetect[i].Driver = "NET2";
                                cajas.cajasDetect[i].Connect = 0;
                                cajas.cajasDetect[i].SN = discover.SN;
                                cajas.cajasDetect[i].HardwareModelo = discover.MODEL;
                                cajas.cajasDetect[i].FirmwareVersion = discover.VSW;
                                cajas.cajasDetect[i].MAC = discover.MAC;
                                cajas.cajasDetect[i].ProcVersion = discover.VPR;
                                cajas.cajasDetect[i].Itentificando = true;
                                cajas.cajasDetect[i].ModeloIdentificado = 3;
                                cajas.cajasDetect[i].PingTest();
                                break;
                            }
                        }
                    }
                    // Retries every assigned slot still marked 0 in Accesible once DateTime.Now is
                    // past its AccesibleTry; the loop is bounded by cajas.cajas.Length.
                    for (int i = 0; i < cajas.cajas.Length; i++)
                    {
                        if (cajas.cajasDetect[i].Hardware_ID != "0")
                        {
                            if (cajas.cajasDetect[i].Accesible == 0)
                            {
                                if (DateTime.Now > cajas.cajasDetect[i].AccesibleTry)
                                {
                                    cajas.cajasDetect[i].PingTest();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
