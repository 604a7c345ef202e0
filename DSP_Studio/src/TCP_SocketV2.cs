/*
 * Keeps one client connection to IP:Port, over UDP when ModoUDP is 1 and over TCP otherwise, and
 * stores received bytes in an 8192-byte ring buffer. Open returns at once and starts a background
 * thread that retries the connection until Fase_Connect reaches 4 or the attempt is cancelled.
 * Close stops that thread and releases the sockets. Callers poll: PoolRead pulls pending data into
 * the ring, Bytes and CopyFlat look at it, and Read or Purge consume it, while Write sends
 * directly. Failures are recorded in error and error_msg rather than thrown, and lCmd names the
 * last operation.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;

namespace DSP_Studio
{
    public class TCP_SocketV2
    {
        /// <summary>
        /// All ring indices are wrapped with `&amp; (buffer_size - 1)`, so this must stay a power
        /// of two; with 8192 the mask is 8191, and index 8191 + 1 wraps to 0.
        /// </summary>
        public static int buffer_size = 8192;

        public string IP;
        public int Port;

        public bool Activa;
        public bool TimeOutConnect;
        public bool InTryOpen;

        public TcpClient client = null;
        public UdpClient udpclient = null;
        /// <summary>
        /// 1 selects UDP; any other value, including the default 0, selects TCP.
        /// </summary>
        public int ModoUDP = 0;

        public NetworkStream stream = null;

        public string error;
        public string error_msg;
        public string lCmd;

        /// <summary>
        /// Connection phase: 0 idle or failed, 1 connect requested, 2 socket connected, 4 ready;
        /// IsOpen and the write and read paths require 4.
        /// </summary>
        public int Fase_Connect;

        /// <summary>
        /// Ring state: buffer_inici is the next byte to read, buffer_final the next slot to write,
        /// and buffer_bytes the count stored between them.
        /// </summary>
        public int buffer_inici;
        public int buffer_final;
        public int buffer_bytes;
        public byte[] buffer;

        Thread m_Thread_Open;
        /// <summary>
        /// m_Thread_TryOpen keeps the connect loop alive; TryOpen stays set while a connection is
        /// still wanted, and the loop ends once it is cleared and no connect is pending.
        /// </summary>
        public bool m_Thread_TryOpen;
        public bool TryOpen;

        /// <summary>
        /// Deadline for UDP liveness: IsOpen reports false once the current time passes it, and
        /// each received datagram pushes it forward.
        /// </summary>
        private DateTime udp_activitat;

        public TCP_SocketV2(string _ip, int _port, int _mudp = 0) // _mudp: 1 -> UDP, otherwise TCP
        {
            this.Port = _port;
            this.IP = _ip;

            this.Activa = false;
            this.TryOpen = false;
            this.TimeOutConnect = false;
            this.Fase_Connect = 0;
            this.ModoUDP = _mudp;

            this.client = null;
            this.udpclient = null;
            this.stream = null;

            this.error = "";
            this.error_msg = "";
            this.lCmd = "NEW";

            buffer = new byte[buffer_size];
            buffer_inici = 0;
            buffer_final = 0;
            buffer_bytes = 0;            
        }

        public void Flush()
        {
            // UDP has no stream; in TCP mode stream must already exist.
            if (ModoUDP != 1)
                stream.Flush();
        }

        /// <summary>
        /// Reconnects synchronously on the caller's thread, unlike Open. Fase_Connect is dropped to
        /// 0 first, so IsOpen is false during the attempt, and it becomes 4 only if every step
        /// succeeds; on failure it stays 0 and the error is only written to the console, not to
        /// error.
        /// </summary>
        public void Reconnect()
        {
            if(ModoUDP == 1)
            {
                try
                {
                    // Gives a fresh UDP link a 5 second window to receive something before IsOpen
                    // treats it as dead.
                    udp_activitat = DateTime.Now.AddSeconds(5);
                    Fase_Connect = 0;

                    if (udpclient != null)
                        udpclient.Close();

                    udpclient = new UdpClient();
                    // For UDP, Connect only fixes the default remote endpoint; no packet is
                    // exchanged, so it succeeds without the device answering, and liveness comes
                    // from udp_activitat instead.
                    udpclient.Connect(IP, Port);
                    Fase_Connect = 4;
                }
                catch (Exception E)
                {
                    System.Console.WriteLine("UDP Reconnect:" + E.Message);
                }


            }
            else
            {
                try
                {
                    Fase_Connect = 0;

                    if (stream != null)
                        stream.Close();

                    if (client != null)
                        client.Close();

                    client = new TcpClient();
                    client.Connect(IP, Port);
                    stream = client.GetStream();
                    Fase_Connect = 4;
                }
                catch (Exception E)
                {
                    System.Console.WriteLine("TCP Reconnect:" + E.Message);
                }
            }
        }
        // Async Open
        void ThreadOpen()
        {
            if (ModoUDP == 1)
                ThreadOpenUDP(); // - UDP
            else
                ThreadOpenTCP();
        }
        /// <summary>
        /// Runs on the background thread started by Open. While Fase_Connect is 1 it discards any
        /// previous stream and client, then connects a new client and gets its stream. On success
        /// it sets Fase_Connect to 4, sets Activa and clears TryOpen, which makes the next pass end
        /// the loop. Any failure leaves Fase_Connect at 1 for another attempt after a 100 ms pause.
        /// </summary>
        void ThreadOpenTCP()
        {
            while (m_Thread_TryOpen)
            {
                // Abre conexió 
                if (Fase_Connect == 1)
                {
                    if (client != null)
                    {
                        if(stream != null)
                        {
                            try
                            {
                                stream.Close();
                                stream = null;
                            }
                            catch (Exception _e)
                            {
                                Fase_Connect = 1;
                                stream = null;

                                error = "[Read/Close/Stream]: ERR CLOSE";
                                error_msg = _e.Message;
                                // The retry below still runs after this, because the loop retries
                                // on Fase_Connect being 1, not on TryOpen.
                                TryOpen = false;

                                System.Console.WriteLine("ThreadOpen 1:" + _e.Message);
                            }
                        }

                        try
                        {
                            client.Close();
                        }
                        catch (Exception _e)
                        {
                            Fase_Connect = 1;
                            
                            error = "[Read/Close/Client]: ERR CLOSE";
                            error_msg = _e.Message;
                            TryOpen = false;

                            System.Console.WriteLine("ThreadOpen 2:" + _e.Message);
                        }
                    }

                    try
                    {
                        Activa = false;
                        TimeOutConnect = false;

                        client = new TcpClient();
                        try
                        {
                            client.Connect(IP, Port);
                        
                            try
                            {
                                Fase_Connect = 2;
                                stream = client.GetStream();

                                Fase_Connect = 4;

                                error = "[ThreadOpen]: Done";

                                this.Activa = true;
                                this.TryOpen = false;
                            }
                            catch (Exception _e)
                            {
                                Fase_Connect = 0;

                                error = "[Read/Client/Connect/Stream]: ERR GETSTREAM";
                                error_msg = _e.Message;

                                System.Console.WriteLine("ThreadOpen3:" + _e.Message);

                                try
                                {
                                    client.Close();
                                }
                                catch
                                {
                                    Console.WriteLine("ThreadOpen4:" + _e.Message);
                                }
                            }
                        }
                        catch (Exception _e)
                        {
                            Fase_Connect = 0;

                            error = "[Read/Client/Connect]: ERR CONNECT";
                            error_msg = _e.Message;

                            System.Console.WriteLine("ThreadOpen5:" + _e.Message);
                        }
                    }
                    catch (Exception _e)
                    {
                        Fase_Connect = 0;

                        error = "[Read/Client]: NEW";
                        error_msg = _e.Message;

                        System.Console.WriteLine("ThreadOpen6:" + _e.Message);
                    }

                    // Each failing path set the phase to 0; it is put back to 1 so the next pass
                    // retries. An unreachable host is tried again about every 100 ms plus the time
                    // Connect itself takes to fail.
                    if (Fase_Connect != 4)
                    {
                        Fase_Connect = 1;
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 100));
                    }
                }
                else
                {
                    // Try reopen
                    if (TryOpen)
                    {
                        // Any phase other than 1 lands here: the thread waits while TryOpen is set
                        // and ends once it is cleared, as after a successful connect or a Close.
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 50));
                    }
                    else
                    {
                        m_Thread_TryOpen = false;
                    }
                }
            }

            // The thread clears its own handle as it ends, so a later Close finds null and skips
            // the Join.
            this.m_Thread_Open = null;
        }
        /// <summary>
        /// Same loop as the TCP variant, but UDP has no stream, so a successful Connect moves the
        /// phase straight from 2 to 4.
        /// </summary>
        void ThreadOpenUDP()
        {
            while (m_Thread_TryOpen)
            {
                // Abre conexió 
                if (Fase_Connect == 1)
                {
                    if (udpclient != null)
                        try
                        {
                            udpclient.Close();
                        }
                        catch (Exception _e)
                        {
                            Fase_Connect = 1;

                            error = "[Read/Close/Client]: ERR CLOSE";
                            error_msg = _e.Message;
                            TryOpen = false;

                            Console.WriteLine("ThreadOpen 2:" + _e.Message);
                        }
                    

                    try
                    {
                        Activa = false;
                        TimeOutConnect = false;

                        udpclient = new UdpClient();

                        try
                        {
                            udpclient.Connect(IP, Port);

                            try
                            {
                                Fase_Connect = 2;
                            }
                            catch (Exception _e)
                            {
                                Fase_Connect = 0;

                                error = "[Read/Client/Connect/Stream]: ERR GETSTREAM";
                                error_msg = _e.Message;

                                Console.WriteLine("ThreadOpen3:" + _e.Message);

                                try
                                {
                                    udpclient.Close();
                                }
                                catch
                                {
                                    Console.WriteLine("ThreadOpen4:" + _e.Message);
                                }
                            }

                            Fase_Connect = 4;

                            error = "[ThreadOpen]: Done";

                            this.Activa = true;
                            this.TryOpen = false;
                        }
                        catch (Exception _e)
                        {
                            Fase_Connect = 0;

                            error = "[Read/Client/Connect]: ERR CONNECT";
                            error_msg = _e.Message;

                            Console.WriteLine("ThreadOpen5:" + _e.Message);
                        }
                    }
                    catch (Exception _e)
                    {
                        Fase_Connect = 0;

                        error = "[Read/Client]: NEW";
                        error_msg = _e.Message;

                        Console.WriteLine("ThreadOpen6:" + _e.Message);
                    }

                    if (Fase_Connect != 4)
                    {
                        Fase_Connect = 1;
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 100));
                    }
                }
                else
                {
                    // Try reopen
                    if (TryOpen)
                    {
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 50));
                    }
                    else
                    {
                        m_Thread_TryOpen = false;
                    }
                }
            }

            this.m_Thread_Open = null;
        }

        public bool IsOpen
        {
            get
            {
                DateTime Tnow = DateTime.Now;

                // A UDP link also counts as closed once udp_activitat has passed. For example,
                // after Open the deadline is 30 s away, and each datagram moves it to 10 s after
                // its arrival.
                if (ModoUDP == 1)
                {
                    if (udpclient == null) return false;
                    if (udpclient.Client == null) return false;
                    if (Tnow > udp_activitat) return false; // Udp tiene config de conectar si hay cambio, en caso contrario da por muerta la conexion
                    if ((this.Fase_Connect != 4) || (!udpclient.Client.Connected)) return false;
                }
                else
                {
                    // TCP needs the client, its stream and its socket to exist, the phase at 4,
                    // and both Connected flags true.
                    if (client == null) return false;
                    if (this.stream == null) return false;
                    if (client.Client == null) return false;
                    if ((this.Fase_Connect != 4) 
                        || (!client.Connected)
                        || (!client.Client.Connected)) return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Returns true as soon as the connect thread is running, not when the link is up; callers
        /// poll IsOpen. IP "0" is refused without starting anything. An open link is closed first.
        /// If a connect thread is still running, no second one is started and that thread carries
        /// on.
        /// </summary>
        public bool Open()
        {
            HiHaActivitat = 0;
            udp_activitat = DateTime.Now.AddSeconds(30);

            if (this.IP == "0")
            {
                error = "[Open]: ERR IP";
                error_msg = "No tiene una IP valida o asignada: " + this.IP;
                return false;
            }

            if (this.IsOpen)
            {
                this.Close();
            }

            error = "";
            lCmd = "OPEN";

            // Obre un proces asyncron per la conexio
            if (!this.m_Thread_TryOpen)
            {
                // These flags must be set before Start: with m_Thread_TryOpen false the loop would
                // exit at once, and with Fase_Connect not 1 it would never try to connect.
                this.TryOpen = true;

                this.Fase_Connect = 1;
                this.m_Thread_TryOpen = true;
                this.m_Thread_Open = new Thread(this.ThreadOpen);
                // As a background thread it does not keep the process alive at exit.
                this.m_Thread_Open.IsBackground = true;
                this.m_Thread_Open.Start();
            }

            return true;
        }

        public bool Close()
        {
            if (ModoUDP == 1)
                return CloseUDP(); // - UDP
            else
                return CloseTCP();
        }

        /// <summary>
        /// Clears the loop flags first, so the connect thread ends after its current pass. Closing
        /// errors are recorded, not thrown, and the method always returns true.
        /// </summary>
        public bool CloseTCP()
        {
            error = "";
            lCmd = "CLOSE";

            this.Fase_Connect = 0;
            this.Activa = false;
            this.m_Thread_TryOpen = false;
            this.TryOpen = false;
            
            if (this.stream != null)
            {
                try
                {
                    stream.Close();
                }
                catch (Exception _e)
                {
                    error = "[Close/Stream]: ERR CLOSE";
                    error_msg = _e.Message;
                    Console.WriteLine("Close1:" + _e.Message);
                }

                stream = null;
            }

            if (this.client != null)
            {
                try
                {
                    client.Close();
                }
                catch (Exception _e)
                {
                    error = "[Close/Client]: ERR CLOSE";
                    error_msg = _e.Message;
                    Console.WriteLine("Close2:" + _e.Message);
                }

                client = null;
            }

            if (m_Thread_Open != null)
            {
                m_Thread_TryOpen = false;
                // Waits at most 2 seconds; a thread still blocked in Connect after that is left to
                // finish alone, and its handle is dropped anyway.
                m_Thread_Open.Join(2000);
                m_Thread_Open = null;
            }

            return true;

        }

        /// <summary>
        /// Same sequence as CloseTCP, with only the UdpClient to release.
        /// </summary>
        public bool CloseUDP()
        {
            error = "";
            lCmd = "CLOSE";

            this.Fase_Connect = 0;
            this.Activa = false;
            this.m_Thread_TryOpen = false;
            this.TryOpen = false;

            if (this.udpclient != null)
            {                
                try
                {
                    udpclient.Close();
                }
                catch (Exception _e)
                {
                    error = "[Close/Client]: ERR CLOSE";
                    error_msg = _e.Message;
                    Console.WriteLine("Close2:" + _e.Message);
                }

                udpclient = null;
            }

            if (m_Thread_Open != null)
            {
                m_Thread_TryOpen = false;
                m_Thread_Open.Join(2000);
                m_Thread_Open = null;
            }

            return true;

        }

        public bool Write(byte[] data)
        {
            return _Write(data);
        }

        public bool Write(string data)
        {
            // Encoding.ASCII turns any character outside ASCII into '?'.
            return _Write(Encoding.ASCII.GetBytes(data));
        }

        private bool _Write(byte[] data)
        {
            if (ModoUDP == 1)
                return _WriteUDP(data);
            else
                return _WriteTCP(data);
        }

        /// <summary>
        /// Writes the whole array synchronously to the stream. An exception sets the phase to 1, so
        /// IsOpen turns false. After a write that does not throw, the Connected flags are checked
        /// again, so a dropped socket still yields false.
        /// </summary>
        private bool _WriteTCP(byte[] data)
        {
            if (!IsOpen) return false;

            error = "";
            lCmd = "WRITE";

            if (this.Fase_Connect != 4)
            {
                error = "[Write]: ERR CLOSED";
                error_msg = "El socket esta cerrado";
                // Reintenta conectar
                Open();
                return false;
            }

            try
            {
                if (this.client != null)
                {
                    if (this.stream != null)
                        this.stream.Write(data, 0, data.Length);
                }
            }
            catch (Exception _e)
            {
                this.Fase_Connect = 1; // Close i open

                error = "[Write]: ERR WRITE";
                error_msg = _e.Message;
                Console.WriteLine("_Write: " + _e.Message);
                return false;
            }

            if (!client.Connected || (!client.Client.Connected)) return false;

            return true;
        }

        /// <summary>
        /// Sends the array as one datagram. The payload is first printed to the console as UTF-8
        /// text. An exception sets the phase to 1, as on the TCP path.
        /// </summary>
        private bool _WriteUDP(byte[] data)
        {
            if (!IsOpen) return false;

            System.Console.WriteLine(Encoding.UTF8.GetString(data, 0, data.Length)); // - Log

            error = "";
            lCmd = "WRITE";


            if (this.Fase_Connect != 4)
            {
                error = "[Write]: ERR CLOSED";
                error_msg = "El socket esta cerrado";                
                // Reintenta conectar
                Open();
                return false;
            }

            try
            {
                if (this.udpclient != null)
                {
                    udpclient.Send(data, data.Length);
                }
            }
            catch (Exception _e)
            {                
                this.Fase_Connect = 1; // Close i open

                error = "[Write]: ERR WRITE";
                error_msg = _e.Message;
                Console.WriteLine("_Write: " + _e.Message);
                return false;
            }

            if (!udpclient.Client.Connected) return false;

            return true;
        }

        // Purge then used data
        public void Purge(int len)
        {
                buffer_inici += len;
                buffer_inici &= TCP_SocketV2.buffer_size - 1;
                buffer_bytes -= len;

                if (buffer_bytes <= 0)
                {
                    buffer_bytes = 0;
                    buffer_inici = 0;
                    buffer_final = 0;
                }
        }
        // Copia datos al array de salida sin eliminar
        public byte[] CopyFlat(int len)
        {
            byte[] _data = new byte[len];

            for (int x = 0; x < len; x++)
            {
                int indx = buffer_inici + x;
                indx &= TCP_SocketV2.buffer_size - 1;
                _data[x] = this.buffer[indx];
            }
            return _data;
        }
        // Get n bytes
        public int Bytes
        {
            get
            {
                return this.buffer_bytes;
            }
            // Only zero or negative values act, emptying the ring; positive values are ignored.
            set
            {
                if (value <= 0)
                {
                    buffer_bytes = 0;
                    buffer_inici = 0;
                    buffer_final = 0;
                }
            }
        }

        /// <summary>
        /// Consumes mida bytes from the front of the ring. When the link is not open, it returns an
        /// empty array and leaves the ring as it was. If the count drops below zero during the
        /// loop, the ring is reset to empty and the rest of the copy continues from index 0.
        /// </summary>
        public byte[] Read(int mida)
        {
            byte[] _Temp;

            if (IsOpen)
            {
                _Temp = new byte[mida];

                for (int x = 0; x < mida; x++)
                {
                    _Temp[x] = buffer[buffer_inici];
                    buffer_inici++;
                    buffer_inici &= TCP_SocketV2.buffer_size - 1;
                    buffer_bytes--;

                    if (buffer_bytes < 0)
                    {
                        buffer_bytes = 0;
                        buffer_inici = 0;
                        buffer_final = 0;
                    }
                }
            }
            else
            {
                _Temp = new byte[0];
            }

            return _Temp;
        }

        /// <summary>
        /// Poll waits up to 1000 microseconds. A socket that reports readable while Available is 0
        /// means the peer has closed the connection. Otherwise the answer falls back to Connected.
        /// </summary>
        public bool SocketConnected(Socket s)
        {
            bool part1 = s.Poll(1000, SelectMode.SelectRead);
            bool part2 = (s.Available == 0);
            if (part1 & part2) return false;

            if (!s.Connected)
                return false;
            else
                return true;
        }

        private void UDPStartListening()
        {
            try
            {
                // UDPReceive does not start a new receive, so each call here yields at most one
                // datagram; errors starting the receive are ignored.
                udpclient.BeginReceive(new AsyncCallback(UDPReceive), new object());
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Completion of BeginReceive, or with ar null a plain receive of one waiting datagram
        /// (PoolRead). It changes the same ring fields as Read and Purge.
        /// </summary>
        private void UDPReceive(IAsyncResult ar)
        {
            System.Net.IPEndPoint RemoteIpEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Any, this.Port);

            try
            {
                byte[] r = new byte[0];

                try
                {
                    // With ar null, Receive blocks until a datagram arrives; PoolRead only calls
                    // it when Available is above 0. In both cases RemoteIpEndPoint is overwritten
                    // with the sender.
                    r = ar == null ? udpclient.Receive(ref RemoteIpEndPoint) : udpclient.EndReceive(ar, ref RemoteIpEndPoint);
                }
                catch
                {
                    // A failed receive returns without marking activity, so udp_activitat is not
                    // extended.
                    return;
                }

                HiHaActivitat = 1;
                udp_activitat = DateTime.Now.AddSeconds(10);

                for (int x = 0; x < r.Length; x++)
                {
                    buffer[buffer_final] = r[x];
                    buffer_final++;
                    buffer_final &= TCP_SocketV2.buffer_size - 1;
                    buffer_bytes++;

                    // When the ring is already full, the read index is moved just past the write
                    // position so that the oldest data is dropped and the count stays at
                    // buffer_size.
                    if (buffer_bytes > TCP_SocketV2.buffer_size)
                    {
                        buffer_inici = buffer_final + 1;
                        buffer_inici &= TCP_SocketV2.buffer_size - 1;
                        buffer_bytes--;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set to 0 by Open and to 1 by each received UDP datagram; it is never changed on the TCP
        /// path.
        /// </summary>
        public int HiHaActivitat;

        /// <summary>
        /// Pulls pending data into the ring and returns how many bytes it read. TCP drains
        /// everything available one byte at a time. UDP takes the waiting datagrams whole and
        /// returns 0.
        /// </summary>
        public int PoolRead()
        {
            // This guard returns 0 before any read when the link is not in phase 4.
            if (this.Fase_Connect != 4)
            {
                error = "[Write]: ERR CLOSED";
                error_msg = "El socket esta cerrado";
                return 0;
            }

            error = "";
            lCmd = "READSOCKET";

            int LenRead = 0;

            if (this.Fase_Connect == 4)
            {
                try
                {
                    byte[] _ByteArray = new byte[1];

                    // Configuracion TCP:
                    if (ModoUDP != 1)
                    {
                        // Reads one byte per call until the stream reports nothing pending, so
                        // LenRead equals the bytes added; the ring overwrites its oldest data
                        // exactly as in UDPReceive.
                        while (stream.DataAvailable)
                        {
                            stream.Read(_ByteArray, 0, 1);
                            LenRead++;

                            buffer[buffer_final] = _ByteArray[0];
                            buffer_final++;
                            buffer_final &= TCP_SocketV2.buffer_size - 1;
                            buffer_bytes++;

                            if (buffer_bytes > TCP_SocketV2.buffer_size)
                            {
                                buffer_inici = buffer_final + 1;
                                buffer_inici &= TCP_SocketV2.buffer_size - 1;
                                buffer_bytes--;
                            }

                        }
                    }
                    else
                    {
                        // Whole datagrams are taken here, on the caller's thread, so the ring is
                        // never written while the caller reads it.
                        while (udpclient.Available > 0) UDPReceive(null);
                    }
                }
                catch (Exception _e)
                {
                    // A read failure sets the phase to 0, which makes IsOpen false. Nothing here
                    // restarts the connection, so the caller has to call Open.
                    this.Fase_Connect = 0;

                    error = "[ReadSocket]: ERR READ";
                    error_msg = _e.Message;
                    Console.WriteLine("PoolRead: " + _e.Message);
                }
            }
            else
            {
                error = "[ReadSocket]: ERR CLOSED";
                error_msg = "El socket esta cerrado";
            }

            return LenRead;
        }
    }
}
