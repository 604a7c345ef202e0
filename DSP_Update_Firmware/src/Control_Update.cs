/*
 * Runs a firmware update of one networked device, addressed by its MAC, as a state machine on a
 * worker thread. Start sets Estat to 1 and starts the thread. On each pass, Control reads any DEV=
 * or ACK= text from the socket into per-command flags, then performs one step of Estat. The steps
 * go in order: identify with RI, open with FUO, send each block as FUB followed by its chunks as
 * FUS frames, then verify with FUV and apply with FUA, both carrying Firmware.HashPIC. The flags
 * are the only link between receiving and the steps: each send resets its flag to -1, and the
 * matching wait step acts on 1, on 0 or on its deadline. Callers follow Info, ErrorCode and Estat,
 * and Stop moves the thread through the Close and Stop phases so that an unfinished update gets
 * FUX before the socket closes.
 */
using System;
using System.Threading;
using DSP_Studio;
using System.Text;


namespace DSP_Update_Firmware
{
    /// <summary>
    /// Same update state machine as the serial version, but over TCP_SocketV2, and every command is
    /// addressed by MAC. The chunk size depends on whether the socket runs in UDP mode.
    /// </summary>
    class Control_Update
    {
        /// <summary>
        /// Thread-level phases, separate from Estat. StartUp and StartUp_Wait each take one pass
        /// before Run, Close sends FUX, and Stop closes the socket. Idle has no case, so the loop
        /// spins there until Stop() ends it.
        /// </summary>
        enum FASES
        {
            Stop, StartUp, StartUp_Wait, Close, Idle, Run
        }

        /// <summary>
        /// Step code read in the Run phase. 0 does nothing, 1 starts a new run, 1101 to 120 are the
        /// protocol steps and 666 means applied. A negative value is the error code stored by
        /// ErrorClose. Codes with no case, such as -6, -10 or -11, also leave the step switch doing
        /// nothing.
        /// </summary>
        public int Estat;
        public string IP;
        public int Port;
        public string MAC;
        /// <summary>
        /// Supplies the image bytes and HashPIC. Datos must hold at least _totalBlocks × MIDABLOCK
        /// bytes, which is 63 × 16384 = 1,032,192, or the chunk copy in state 4 indexes past its
        /// end.
        /// </summary>
        public Models_List Firmware;

        #region "**** VARIABLES DINAMA ****"
        
        public string VersioSW;
        public string VersioEE;
        public string VersioHW;
        public string Info;
        public int DANTE;
        public int ErrorCode;           // 0:ok , error
        public string ErrorDescripcio;  //Descripcion

        /// <summary>
        /// Current block (0 to _totalBlocks - 1) and current chunk within it. Both feed Perc and
        /// the byte position in Firmware.Datos.
        /// </summary>
        private int _blockActual;
        private int _offsetActual;
        private int _crcBlockActual;
        private int _intentActual;

        /// <summary>
        /// _timeOutPacket is the 45-second reply deadline tested by IsTimeOut, _timeOutApply the
        /// 60-second deadline for the FUA reply, and _timeOutAck the 4-second chunk retry deadline
        /// of state 104.
        /// </summary>
        private DateTime _timeOutPacket;    
        private DateTime _timeOutApply;
        private DateTime _timeOutAck;

        #endregion  // "**** VARIABLES DINAMA ****"

        #region "**** CONFIGURACIO ****"

        private TCP_SocketV2 socket;

        #endregion   // "**** CONFIGURACIO ****"

        #region "**** CONSTANTS ****"

        private const int TimeOutCMD = 45;         // 45 seconds

        /// <summary>
        /// The FU constants are matched against the first field of ACK replies, while the commands
        /// written in Control spell the same prefixes as literals.
        /// </summary>
        private const string CMD_Info = "RI";
        private const string CMD_FU_Open = "FUO";
        private const string CMD_FU_New_Block = "FUB";
        private const string CMD_FU_Send_Block = "FUS";
        private const string CMD_FU_Check_Block = "FUC";
        private const string CMD_FU_Verify = "FUV";
        private const string CMD_FU_Apply = "FUA";      
        private const string CMD_FU_Cancel = "FUX";

        /// <summary>
        /// MIDAOFFSET × _totalOffset must equal MIDABLOCK so the chunks exactly tile a block: 2048
        /// × 8 = 16384 over TCP and 256 × 64 = 16384 over UDP. State 1 copies the TCP or UDP pair
        /// into MIDAOFFSET and _totalOffset.
        /// </summary>
        public int MIDABLOCK = (1024 * 16);         // Tamaño del Bloque para USB/TCP/UDP
        public int MIDAOFFSET = 2048;               // Tamaño del bloque ( asignado en funcion si esta por TCP o UDP)
        public int MIDAOFFSET_TCP = 2048;           // Tamaño del bloque cuando va por TCP
        public int MIDAOFFSET_UDP = 256;           // Tamaño del bloque cuando va por UDP        

        #endregion // "**** CONSTANTS ****"

        #region "**** FIRMWARE ****"

        /// <summary>
        /// With 63 blocks, a run sends 63 × 8 = 504 FUS frames over TCP, or 63 × 64 = 4032 over
        /// UDP.
        /// </summary>
        private int _totalBlocks = 63;  // Numero de blocks de firmware  30 ,,,,  31, 63       ALERTA ARXIU HEX s'ha de PADEJAR a MULTIPLE DE 1024*16
        private int _totalOffset = 8;   // Numero de offsets del bloques  (MIDABLOCK/MIDAOFFSET)
        private int _totalOffset_tcp = 8;   // Numero de offsets del bloques  (MIDABLOCK/MIDAOFFSET) per TCP
        private int _totalOffset_udp = 64;   // Numero de offsets del bloques  (MIDABLOCK/MIDAOFFSET) per UDP
        /// <summary>
        /// One flag per command. -1 means no usable reply yet, 1 means accepted for this MAC, and 0
        /// means rejected or answered for another MAC. FUC, FUV and FUA can also hold whatever
        /// numeric status the device sent. Each flag is reset to -1 just before its command is
        /// written, so an earlier reply is not taken for the new one.
        /// </summary>
        private int _DEV_ACK = -1;
        private int _FUO_ACK = -1;
        private int _FUB_ACK = -1;
        private int _FUS_ACK = -1;
        private int _FUC_ACK = -1;
        private int _FUV_ACK = -1;
        private int _FUA_ACK = -1;
        private int _FUX_ACK = -1;

        /// <summary>
        /// Filled from the last DEV= reply. deviceMAC is what every later ACK is compared with,
        /// because the ACK parsing reads no MAC from the ACK itself; field 1 of an ACK only
        /// overwrites deviceSN.
        /// </summary>
        private string deviceSN;
        private string deviceMAC;
        private string deviceIP;
        private string deviceMODEL;
        private string deviceSW;
        private string deviceHW;

        #endregion // "**** FIRMWARE ****"

        #region "**** THREAD PART ****"
        /// <summary>
        /// Written by Start() and Stop() on the caller's thread and read and advanced by Control on
        /// the worker, so it is the shutdown handshake between them.
        /// </summary>
        private FASES Fase;

        private Thread ThreadServer;

        /// <summary>
        /// Start sets it true before starting the thread. Control's loops run while it is true, and
        /// Control clears it on exit.
        /// </summary>
        public bool run;        

        /// <summary>
        /// Only stores settings: nothing is opened until Start, and Estat 0 keeps the Run phase
        /// idle. DANTE is passed to TCP_SocketV2 when state 1 creates the socket.
        /// </summary>
        public Control_Update(string _ip, int _port, string _mac, Models_List _fw,int _dante)
        { 
            Estat = 0;
            Fase = FASES.Stop;
            Info = "";

            IP = _ip;
            Port = _port;
            MAC = _mac;
            DANTE = _dante;
            Firmware = _fw;

            VersioSW = "";
            VersioEE = "";
            VersioHW = "";

            run = false;            // inicialitzat NO Thread en execució
            ThreadServer = null;    // Object del Thread
        }

        /// <summary>
        /// While the thread runs, the Close and Stop phases run before run is cleared, so FUX is sent.
        /// Abort is repeated until the thread is no longer alive.
        /// </summary>
        public void Stop()
        {
            // When run is already false or no thread exists, the wait below ends at once and the
            // Close phase is not waited for.
            Fase = FASES.Close;
            while (run && ThreadServer != null && ThreadServer.IsAlive && Fase != FASES.Idle) Thread.Sleep(1);
            // Clearing run makes Control leave its loop; the Abort loop then ends the thread if it
            // is still inside a pass.
            run = false;        // demanant parar el thread
            if (ThreadServer != null)
            {
                while (ThreadServer.IsAlive) ThreadServer.Abort();  // s'esta executant
                ThreadServer = null;            //Tanquem thread
            }
        }
        /// <summary>
        /// Estat is set to 1 before the new thread exists, so its first Run pass begins a fresh
        /// update at state 1.
        /// </summary>
        public void Start()
        {
            Estat = 1;      // demanant iniciar communicacions
            if (ThreadServer != null || (run == true))
            {
                // Because run is cleared before Stop is called, Stop's wait, which requires run to
                // be true, ends at once and the old thread is aborted instead of being waited
                // through Close.
                run = false;        // demanant parar el thread
                this.Stop();        // hi havia un thread executant-se dones el parem i creem l'altre!!
                while (ThreadServer != null && ThreadServer.IsAlive) ThreadServer.Abort();  // s'esta executant
                ThreadServer = null;            //Tanquem thread
            }
            // run must be true and Fase must be StartUp before the thread starts; otherwise
            // Control would sit in its start wait or carry on with the old Fase.
            ThreadServer = new Thread(Control);      
            run = true;      // iniciat el thread en execució
            Fase = FASES.StartUp;
            ThreadServer.Start();
        }

        #endregion

        
        /// <summary>
        /// Records the error, closes and drops the socket, and parks Estat at the negative code,
        /// where no step runs. With socket null, a later Close phase writes no FUX, and Start is
        /// needed to try again.
        /// </summary>
        private void ErrorClose(int _err,string _desc)
        {
            ErrorCode = _err;
            ErrorDescripcio = _desc;
            Info = "Firmware update aborted: " + ErrorDescripcio;
            socket.Close();
            socket = null;
            Estat = ErrorCode;
        }

        /// <summary>
        /// Once the 45-second reply deadline has passed, this calls ErrorClose(-2) and returns
        /// true. Callers ignore the result because the change of Estat is what ends the wait.
        /// </summary>
        private bool IsTimeOut()
        {
            if (DateTime.Now > _timeOutPacket)
            {
                ErrorClose(-2, "Timeout in communications");
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same check for the apply phase, giving error -3 against the 60-second _timeOutApply
        /// deadline armed when FUA is sent.
        /// </summary>
        private bool IsTimeOutApply()
        {
            if (DateTime.Now > _timeOutApply)
            {
                ErrorClose(-3, "Timeout in applying update");
                return true;
            }
            return false;
        }


        /// <summary>
        /// Progress is counted as chunks sent out of all chunks, with an integer percent. Over TCP
        /// at block 2, chunk 3: the total is 63 × 8 = 504, done is 2 × 8 + 3 = 19, and 1900 / 504 =
        /// 3, giving " 3% [19/504]".
        /// </summary>
        private string Perc()
        {
            int _totalSend = _totalBlocks * (_totalOffset);     // bloques * offset 
            int _Actual = ((_blockActual * _totalOffset) + _offsetActual);

            return (string.Format(" {0}% [{1}/{2}]", (((_Actual * 100) / _totalSend)).ToString(), _Actual, _totalSend));
        }

        /// <summary>
        /// Each Run pass first turns received text into ACK flags, then takes one step of Estat.
        /// The Close and Stop phases run instead of the protocol only after Stop() changes Fase.
        /// The Run branch has no sleep, so the socket is polled continuously.
        /// </summary>
        private void Control()
        {

            // Start sets run before starting the thread, so this normally ends on the first check.
            while (run == false)    // Esperem Notificacio d'inici
            {
                System.Threading.Thread.Sleep(0);
            }


            while (run == true)
            {
                if (run == false) return; // ens demanen finalitzar

                switch (Fase)
                {
                    case FASES.Run:
                        Int32 _port;
                        byte[] bufer;
                        string _txt;
                        string[] _cmd;
                        string[] _values;
                        string[] _ack;

                        // socket is null before state 1 and after success or ErrorClose, so
                        // receiving is skipped then.
                        if (socket != null)
                        {
                            // Everything buffered is copied, decoded as UTF-8 and purged in one
                            // go, so one pass treats all received text as a single message.
                            socket.PoolRead();
                            if (socket.Bytes > 0)
                            {
                                _port = -1;
                                bufer = socket.CopyFlat(socket.Bytes);
                                _txt = System.Text.Encoding.UTF8.GetString(bufer, 0, bufer.Length); ;

                                // Identification reply. _DEV_ACK ends as 1 when the reported MAC
                                // equals MAC ignoring case. It ends as 0 when the MACs differ, or
                                // when the comparison throws, for example because MAC is null.
                                if (_txt.Contains("DEV="))
                                {
                                    _port = -1;
                                    // Splits on every '=', so only the text between the first and
                                    // second '=' is parsed.
                                    _cmd = _txt.Split('=');
                                    if (_cmd.Length > 1)
                                    { 
                                        _values = _cmd[1].Split(',');
                                        try
                                        {
                                            // Fields are taken by position: MAC, IP, model, SW,
                                            // HW, SN. A reply with only three fields sets MAC, IP
                                            // and model and leaves the older SW, HW and SN values
                                            // in place.
                                            if (_values.Length >= 6) deviceSN = _values[5];
                                            if (_values.Length >= 1) deviceMAC = _values[0];
                                            if (_values.Length >= 2) deviceIP = _values[1];
                                            if (_values.Length >= 3) deviceMODEL = _values[2];
                                            if (_values.Length >= 4) deviceSW = _values[3];
                                            if (_values.Length >= 5) deviceHW = _values[4];
                                            _port = 0;
                                            if(deviceMAC.ToLower()==MAC.ToLower())
                                                _port=1;
                                        }
                                        catch (Exception)
                                        {
                                            _port = 0;
                                        }
                                    }
                                    _DEV_ACK = _port;
                                }

                                // Field 0 names the acknowledged command and field 1 is stored as
                                // deviceSN. Open, block, send and cancel ACKs count as accepted
                                // whenever deviceMAC from the last DEV reply matches MAC; nothing
                                // else in them is read.
                                if (_txt.Contains("ACK="))
                                {
                                    _cmd = _txt.Split('=');
                                    if (_cmd.Length > 1)
                                    {
                                        _ack = _cmd[1].Split(',');
                                        switch (_ack[0])
                                        {
                                            case CMD_FU_Open:
                                                _port = -1;
                                                if (_ack.Length >= 2) deviceSN = _ack[1];
                                                _port = 0;
                                                // These ACKs compare the MAC ignoring case, like the
                                                // DEV check.
                                                if (string.Equals(deviceMAC, MAC, StringComparison.OrdinalIgnoreCase))
                                                    _port = 1;
                                                _FUO_ACK = _port;
                                                break;
                                            case CMD_FU_New_Block:
                                                _port = -1;
                                                if (_ack.Length >= 2) deviceSN = _ack[1];
                                                _port = 0;
                                                if (string.Equals(deviceMAC, MAC, StringComparison.OrdinalIgnoreCase))
                                                    _port = 1;
                                                _FUB_ACK = _port;
                                                break;
                                            case CMD_FU_Send_Block:
                                            // Three FUS prefixes are accepted, so the chunk ACK is
                                            // recognised whether the device echoes plain FUS or a
                                            // sized form such as FUS256, which state 4 sends in
                                            // UDP mode.
                                            case CMD_FU_Send_Block+"128":
                                            case CMD_FU_Send_Block+"256":                                              
                                                _port = -1;
                                                if (_ack.Length >= 2) deviceSN = _ack[1];
                                                _port = 0;
                                                if (string.Equals(deviceMAC, MAC, StringComparison.OrdinalIgnoreCase))
                                                    _port = 1;
                                                _FUS_ACK = _port;
                                                break;
                                            // These ACKs carry a status in field 2, and TryParse
                                            // stores the number itself: 1 counts as success and 0
                                            // as failure. Any other number leaves the wait step
                                            // waiting until its deadline, and with fewer than
                                            // three fields the flag stays -1. A MAC mismatch
                                            // forces 0.
                                            case CMD_FU_Check_Block:
                                                _port = -1;
                                                if (_ack.Length >= 2) deviceSN = _ack[1];
                                                // A non-numeric status field is treated as no
                                                // reply (-1).
                                                if (_ack.Length >= 3 && !Int32.TryParse(_ack[2], out _port)) _port = -1;
                                                if (!string.Equals(deviceMAC, MAC, StringComparison.OrdinalIgnoreCase)) _port=0;
                                                _FUC_ACK = _port;
                                                break;
                                            case CMD_FU_Verify:
                                                _port = -1;
                                                if (_ack.Length >= 2) deviceSN = _ack[1];
                                                if (_ack.Length >= 3 && !Int32.TryParse(_ack[2], out _port)) _port = -1;
                                                if (!string.Equals(deviceMAC, MAC, StringComparison.OrdinalIgnoreCase)) _port = 0;
                                                _FUV_ACK = _port;
                                                break;
                                            // State 120 acts only on 1, so a 0 here is not handled
                                            // as a rejection: the run waits out the 60-second
                                            // apply deadline and ends with -3.
                                            case CMD_FU_Apply:
                                                _port = -1;
                                                if (_ack.Length >= 2) deviceSN = _ack[1];
                                                if (_ack.Length >= 3 && !Int32.TryParse(_ack[2], out _port)) _port = -1;
                                                if (!string.Equals(deviceMAC, MAC, StringComparison.OrdinalIgnoreCase)) _port = 0;
                                                _FUA_ACK = _port;
                                                break;
                                            case CMD_FU_Cancel:
                                                _port = -1;
                                                if (_ack.Length >= 2) deviceSN = _ack[1];
                                                _port = 0;
                                                if (string.Equals(deviceMAC, MAC, StringComparison.OrdinalIgnoreCase))
                                                    _port = 1;
                                                _FUX_ACK = _port;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                // Removes exactly the bytes that were copied, so nothing received
                                // is carried over to the next pass.
                                socket.Purge(socket.Bytes);
                            }
                        }

                        // One step per pass. Most send steps n reset their flag, write the
                        // command, arm the deadline and move to 100 + n. That wait step goes on
                        // when the flag is 1, calls ErrorClose when it is 0, and otherwise checks
                        // the deadline.
                        switch (Estat)
                        {
                            // Negative states are errors parked by ErrorClose; nothing happens
                            // until Start sets Estat to 1 again.
                            case -5:
                                break;
                            case -4:
                                //ERROR protocol.
                                break;
                            case -3:
                                //ERROR protocol.
                                break;
                            case -2:
                                //ERROR protocol.
                                break;
                            case -1:
                                //ERROR protocol.
                                break;
                            case 0:
                                break;
                            // Counters are reset and any open socket is replaced, so every run
                            // starts at block 0 on a new connection.
                            case 1:         // Iniciem = Check Firmware on Device 
                                Info = "Checking " + MAC+" ...";
                                ErrorCode = 0;
                                ErrorDescripcio = "";
                                _blockActual = 0;
                                _offsetActual = 0;
                                _crcBlockActual = 0;
                                _intentActual = 0;

                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);                    // Estem esperant ACK , definim TimeOut

                                if (socket != null)
                                {
                                    socket.Close();
                                    socket = null;
                                }
                                socket = new TCP_SocketV2(IP, Port, DANTE);
                                socket.Open();
                                // The chunk size is chosen once per run from the socket's mode:
                                // UDP gives 256-byte chunks, 64 per block, and otherwise 2048-byte
                                // chunks, 8 per block. Both cover the same 16384-byte block.
                                MIDAOFFSET = MIDAOFFSET_TCP;
                                _totalOffset = _totalOffset_tcp;
                                if (socket.ModoUDP == 1) {
                                    MIDAOFFSET = MIDAOFFSET_UDP;
                                    _totalOffset = _totalOffset_udp;
                                }                                
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);         // Ponemos un timeout para la respuesta

                                Estat = 1101;
                                break;
                            // RI is sent only after the connection reports open; the 45-second
                            // deadline armed in state 1 bounds this wait.
                            case 1101:      // Esperamos la conexion abierta y pedimos identificacion
                                if (socket.IsOpen)
                                {
                                    _DEV_ACK = -1;
                                    // _DEV_ACK is cleared just before the request, so only a reply
                                    // processed after this write can move state 101 on.
                                    socket.Write("RI=" + MAC);
                                    _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);
                                    Estat = 101;
                                }
                                else
                                    IsTimeOut();
                                break;
                            case 101:
                                //Esperar a que llegue RDEV
                                if (_DEV_ACK == 1)                           // ACK de IDENTIFICACIO
                                {
                                    _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);         // connectat i inicialitzat bé , tornem a posar el TimeOut
                                    Estat = 2;
                                }
                                else if (_DEV_ACK == 0)                           // INCORRECT !!
                                {
                                    ErrorClose(-6, "Device is nor valid");
                                }
                                else
                                    IsTimeOut();
                                break;
                            // Opens the update session; the FUO reply is matched through deviceMAC
                            // in the ACK parsing.
                            case 2:         // Enviamos FUO   OPEN
                                Info = "Initializing " + MAC + " ...";
                                _FUO_ACK = -1;
                                socket.Write("FUO="+MAC);
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);                    // Estem esperant ACK , definim TimeOut
                                Estat = 102;
                                break;
                            case 102:         // Esperamos Ready OPEN
                                if (_FUO_ACK == 1)
                                {
                                    _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);         // connectat i inicialitzat bé , tornem a posar el TimeOut
                                    Estat = 3;
                                }
                                else if (_FUO_ACK == 0)                           // INCORRECT !!
                                {
                                    ErrorClose(-10, "Not accepted open");
                                }
                                else
                                    IsTimeOut();
                                break;
                            // Announces block _blockActual and resets the chunk index, so every
                            // entry here, including a retry from 104, restarts the block at its
                            // first chunk.
                            case 3:         // Enviamos FUB+Numbloc   NEW BLOCK
                                _FUB_ACK = -1;
                                _offsetActual = 0;
                                Info = Perc();
                                socket.Write("FUB="+MAC+"," + _blockActual.ToString());
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);                    // Estem esperant ACK , definim TimeOut
                                Estat = 103;
                                break;
                            case 103:         //Esperamos Ready  NEW BLOCK
                                if (_FUB_ACK == 1)
                                {
                                    _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);         // connectat i inicialitzat bé , tornem a posar el TimeOut
                                    Estat = 4;
                                }
                                else if (_FUB_ACK == 0)                           // INCORRECT !!
                                {
                                    ErrorClose(-11, "Block not accepted");
                                }
                                else
                                    IsTimeOut();
                                break;
                            // Each frame is an ASCII header "FUS=<MAC>,<block>,<chunk>,"
                            // ("FUS256=" in UDP mode) followed directly by MIDAOFFSET raw bytes
                            // from Datos at block × 16384 + chunk × MIDAOFFSET. Over TCP with a
                            // 17-character MAC, block 5, chunk 2: the header is 4 + 17 + 5 = 26
                            // bytes, the frame is 2074 bytes, and the data starts at 81920 + 4096
                            // = 86016.
                            case 4:         // Enviamos los datos del los blocs necesarios                            
                                _FUS_ACK = -1;
                                Info = Perc();
                                byte[] _idComanda;
                                if (socket.ModoUDP == 1)
                                {
                                    _idComanda = ASCIIEncoding.ASCII.GetBytes("FUS256=" + MAC + "," + _blockActual.ToString() + "," + _offsetActual.ToString() + ",");
                                } else {
                                    _idComanda = ASCIIEncoding.ASCII.GetBytes("FUS=" + MAC + "," + _blockActual.ToString() + "," + _offsetActual.ToString() + ",");
                                }

                                byte[] _trama = new byte[MIDAOFFSET+ _idComanda.Length];
                                for (int _D = 0; _D <_idComanda.Length; _D++) _trama[_D] = _idComanda[_D];
                                for (int _D = 0; _D < MIDAOFFSET; _D++) _trama[_D + _idComanda.Length] = Firmware.Datos[(_blockActual * MIDABLOCK) + (_offsetActual * MIDAOFFSET) + _D];
                                socket.Write(_trama);
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);                    // Estem esperant ACK , definim TimeOut
                                // If no chunk ACK arrives within 4 seconds, state 104 goes back to
                                // state 3.
                                _timeOutAck = DateTime.Now.AddSeconds(4);                               // Retransmission Timeout
                                Estat = 104;
                                break;
                            // Success moves to the next chunk, or to state 6 once _offsetActual
                            // reaches _totalOffset. A rejection, or 4 seconds of silence, restarts
                            // the whole block through state 3 with a new FUB, and _intentActual
                            // counts these retries. Because the 4-second deadline passes first,
                            // silence here leads back to state 3 rather than ending the run with
                            // -2.
                            case 104:         //Esperamos Ready  // mirar respuesta
                                if (_FUS_ACK == 1)
                                {
                                    _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);         // connectat i inicialitzat bé , tornem a posar el TimeOut
                                    _intentActual = 0;
                                    _offsetActual++;
                                    if (_offsetActual >= _totalOffset) 
                                        Estat = 6;
                                    else                           
                                        Estat = 4;    //Next , torna a enviar dades
                                }
                                else if (_FUS_ACK == 0)                           // INCORRECT !!
                                {
                                    _intentActual++;
                                    Estat = 3;      //ENviem de nou los datos
                                }
                                else if (DateTime.Now > _timeOutAck)
                                {
                                    _intentActual++;
                                    Estat = 3;  //Enviem de nou los datos
                                }
                                else
                                    IsTimeOut();
                                break;
                            // Goes straight on to 106 without writing anything or waiting for a
                            // reply.
                            case 6:
                                _FUC_ACK = -1;
                                Estat = 106;
                                break;
                            // Moves to the next block or, after the last one, to verification. For
                            // example, _blockActual 62 becomes 63, which is at least 63, so Estat
                            // becomes 10.
                            case 106:
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);
                                _intentActual = 0;
                                _blockActual++;
                                if (_blockActual >= _totalBlocks) 
                                    Estat = 10;
                                else
                                    Estat = 3;   // Reiniciamos el envio del bloque , ojo si tenemos un numero excesivo de intentos => error!! Actualmente no lo controlamos puede ser un valor muy alto de reenviar.
                                break;
                            // Sends FUV with Firmware.HashPIC. In 110, a status of 1 moves on to
                            // apply, 0 fails with -1, and anything else waits out the 45-second
                            // deadline.
                            case 10:
                                _FUV_ACK = -1;
                                Info = "Verifiying ...";
                                socket.Write("FUV="+MAC+"," + Firmware.HashPIC);
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);         
                                Estat = 110;
                                break;
                            case 110:
                                if (_FUV_ACK == 1)
                                {
                                    _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);
                                    _timeOutApply = DateTime.Now.AddSeconds(60);
                                    Estat = 20;
                                }
                                else if (_FUV_ACK == 0)
                                    ErrorClose(-1, "Firmware sended is not valid");
                                else
                                    IsTimeOut();
                                break;
                            // Sends FUA with the same hash and starts the 60-second apply
                            // deadline. _timeOutPacket is also set, but state 120 tests only the
                            // apply deadline.
                            case 20:
                                _FUA_ACK = -1;
                                Info = "Applying ...";
                                socket.Write("FUA="+MAC+"," + Firmware.HashPIC);
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);
                                _timeOutApply = DateTime.Now.AddSeconds(60);
                                Estat = 120;
                                break;                           
                            // Success closes the socket here, so a later Stop() writes no FUX. 666
                            // is the final state and does nothing.
                            case 120:
                                if (_FUA_ACK == 1)
                                {
                                    ErrorCode = 0;
                                    ErrorDescripcio = "OK";
                                    Info = "Firmware updated";
                                    socket.Close();
                                    socket = null;
                                    Estat = 666;
                                }
                                else
                                {
                                    IsTimeOutApply();
                                }
                                break;
                            case 666:
                                break;
                        }

                        break;
                    case FASES.StartUp:     // Esperem un temps que arrenqui el thread y liberem resource
                        Fase = FASES.StartUp_Wait;
                        break;
                    case FASES.StartUp_Wait:
                        Fase = FASES.Run;
                        break;
                    // FUX is written only while the socket is still open, that is, when no success
                    // or error has closed it.
                    case FASES.Close:   // Tanquem     
                        if (socket != null)
                        {
                            socket.Write("FUX="+MAC);
                        }
                        Fase = FASES.Stop;
                        break;
                    // Reaching Idle here is what Stop() waits for before clearing run.
                    case FASES.Stop:    // Tanquem ,  idle!!
                        if (socket != null)
                        {
                            socket.Close();
                            socket = null;
                        }
                        Fase = FASES.Idle; 
                        break;
                }
            }
            // Reached once run is cleared; the worker is finished.
            run = false;
        }
     
    }
}
