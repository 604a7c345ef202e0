/*
 * Runs the same firmware update as a state machine on a worker thread, but over a serial port,
 * with every command addressed as device 0 instead of by MAC. Start sets Estat to 1 and starts the
 * thread. Each pass of Control sleeps 10 ms, turns whatever the port has buffered into per-command
 * ACK flags, and performs one step of Estat. The steps are: identify with RI, open with FUO, send
 * each block as FUB plus eight 2048-byte FUS frames, then verify and apply with FUV and FUA
 * carrying Firmware.HashPIC. Commands are echoed to the console, and Stop moves the thread through
 * the Close and Stop phases, which send FUX to an unfinished update and close the port.
 */
using System;
using System.IO.Ports;
using NETK2LIB.Devices;
using System.Threading;
using System.Text;


namespace DSP_Update_Firmware
{
    class Control_UpdateUSB
    {
        /// <summary>
        /// StartUp and StartUp_Wait each take one pass before Run, Close writes FUX, and Stop
        /// closes the port. Idle has no case, so the loop spins there until Stop() ends it.
        /// </summary>
        enum FASES
        {
            Stop, StartUp, StartUp_Wait, Close, Idle, Run
        }

        /// <summary>
        /// 0 does nothing, 1 starts a run, 1101 to 120 are the protocol steps and 666 means
        /// applied. A negative value is the error code parked by ErrorClose; codes with no case,
        /// such as -6, also do nothing.
        /// </summary>
        public int Estat;
        public string Port;
        /// <summary>
        /// Datos must hold at least 31 × 16384 = 507,904 bytes, or the chunk copy in state 4
        /// indexes past its end.
        /// </summary>
        public Models_List Firmware;

        #region "**** VARIABLES DINAMA ****"

        public string VersioSW;
        public string VersioEE;
        public string VersioHW;
        public string Info;
        public int ErrorCode;           // 0:ok , error
        public string ErrorDescripcio;  //Descripcion

        private int _blockActual;
        private int _offsetActual;
        private int _crcBlockActual;
        private int _intentActual;

        /// <summary>
        /// 45-second reply deadline, 60-second apply deadline and 4-second chunk retry deadline,
        /// used by IsTimeOut, IsTimeOutApply and state 104 respectively.
        /// </summary>
        private DateTime _timeOutPacket;
        private DateTime _timeOutApply;
        private DateTime _timeOutAck;

        #endregion  // "**** VARIABLES DINAMA ****"

        #region "**** CONFIGURACIO ****"

        private CommPort comm;

        #endregion   // "**** CONFIGURACIO ****"

        #region "**** CONSTANTS ****"

        private const int TimeOutCMD = 45;         // 45 seconds

        private const string CMD_Info = "RI";
        private const string CMD_FU_Open = "FUO";
        private const string CMD_FU_New_Block = "FUB";
        private const string CMD_FU_Send_Block = "FUS";
        private const string CMD_FU_Check_Block = "FUC";
        private const string CMD_FU_Verify = "FUV";
        private const string CMD_FU_Apply = "FUA";
        private const string CMD_FU_Cancel = "FUX";

        /// <summary>
        /// 2048 × 8 = 16384, so the chunks exactly tile a block. Nothing here switches the size, so
        /// these values hold for the whole run.
        /// </summary>
        public int MIDABLOCK = (1024 * 16);         // Tamaño del Bloque para USB
        public int MIDAOFFSET = 2048;               // Tamaño de cada envio dentro del bloque

        #endregion // "**** CONSTANTS ****"

        #region "**** FIRMWARE ****"

        /// <summary>
        /// 31 blocks of 8 chunks make 248 FUS frames per run.
        /// </summary>
        private int _totalBlocks = 31;  // Numero de blocks de firmware  30 ,,,,  31, 63       ALERTA ARXIU HEX s'ha de PADEJAR a MULTIPLE DE 1024*16
        private int _totalOffset = 8;   // Numero de offsets del bloques  (MIDABLOCK/MIDAOFFSET)        
        /// <summary>
        /// Here the FUO, FUB, FUS and FUX ACKs always set 1 on arrival, and DEV sets 1 unless
        /// reading its fields throws. Only FUC, FUV and FUA carry a status that can be 0 or another
        /// number. Each flag is reset to -1 before its command is written.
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
        /// Filled from the DEV reply and not compared with anything; no MAC or serial number is
        /// kept.
        /// </summary>
        private string deviceMODEL;
        private string deviceSW;
        private string deviceHW;

        #endregion // "**** FIRMWARE ****"

        #region "**** THREAD PART ****"
        private FASES Fase;

        private Thread ThreadServer;

        public bool run;

        /// <summary>
        /// Stores the port name and image only; the port is opened in state 1.
        /// </summary>
        public Control_UpdateUSB(string _port, Models_List _fw)
        {
            Estat = 0;
            Fase = FASES.Stop;
            Info = "";

            Port = _port;
            Firmware = _fw;

            VersioSW = "";
            VersioEE = "";
            VersioHW = "";

            run = false;            // inicialitzat NO Thread en execució
            ThreadServer = null;    // Object del Thread
        }

        /// <summary>
        /// Sets Close and waits for the thread to pass the Close and Stop phases, which send FUX
        /// and close the port, before clearing run. Abort is repeated until the thread is no longer alive.
        /// </summary>
        public void Stop()
        {
            // This wait does not depend on run, so it lasts until the worker reaches Idle or
            // exits, with a 10 ms pause per check.
            Fase = FASES.Close;
            while (ThreadServer != null && ThreadServer.IsAlive && Fase != FASES.Idle) Thread.Sleep(10);  // esperem Close i Stop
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
        /// Estat is set to 1 before the thread starts, so its first Run pass begins at state 1
        /// after the two start-up passes.
        /// </summary>
        public void Start()
        {
            Estat = 1;      // demanant iniciar communicacions
            if (ThreadServer != null || (run == true))
            {
                // With run cleared first, the old worker leaves its loop at its next check of run,
                // and that also ends Stop's wait, which lasts only while the thread is alive.
                run = false;        // demanant parar el thread
                this.Stop();        // hi havia un thread executant-se dones el parem i creem l'altre!!
                while (ThreadServer != null && ThreadServer.IsAlive) ThreadServer.Abort();  // s'esta executant
                ThreadServer = null;            //Tanquem thread
            }
            // run and Fase are set before the thread starts, so Control skips its start wait and
            // begins in StartUp.
            ThreadServer = new Thread(Control);
            run = true;      // iniciat el thread en execució
            Fase = FASES.StartUp;
            ThreadServer.Start();
        }

        #endregion


        /// <summary>
        /// Records the error, closes and drops the port, and parks Estat at the negative code. With
        /// comm null, the Close phase later writes no FUX.
        /// </summary>
        private void ErrorClose(int _err, string _desc)
        {
            ErrorCode = _err;
            ErrorDescripcio = _desc;
            Info = "Firmware update aborted: " + ErrorDescripcio;
            comm.Close();
            comm = null;
            Estat = ErrorCode;
        }

        /// <summary>
        /// Calls ErrorClose(-2) once the 45-second reply deadline has passed. Callers ignore the
        /// result because the change of Estat ends the wait.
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
        /// Error -3 once the 60-second apply deadline armed with FUA has passed.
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
        /// For example, at block 10, chunk 4: the total is 31 × 8 = 248, done is 84, and 8400 / 248
        /// = 33, giving " 33% [84/248]".
        /// </summary>
        private string Perc()
        {
            int _totalSend = _totalBlocks * (_totalOffset);     // bloques * offset 
            int _Actual = ((_blockActual * _totalOffset) + _offsetActual);

            return (string.Format(" {0}% [{1}/{2}]",(((_Actual * 100) / _totalSend)).ToString(),_Actual,_totalSend));
        }


        /// <summary>
        /// Each Run pass turns buffered text into ACK flags and then takes one step of Estat; the
        /// Close and Stop phases replace this only after Stop() changes Fase.
        /// </summary>
        private void Control()
        {

            while (run == false)    // Esperem Notificacio d'inici
            {
                System.Threading.Thread.Sleep(0);
            }
            

            while (run==true)
            {
                if (run == false) return; // ens demanen finalitzar
                // One dot per pass on the console; the 10 ms sleep sets the polling rate and gives
                // the start-up phases their delay.
                Console.Write(".");
                System.Threading.Thread.Sleep(10);

                switch(Fase)
                {
                    case FASES.Run:
                        Int32 _port;
                        byte[] bufer;
                        string _txt;
                        string[] _cmd;
                        string[] _values;
                        string[] _ack;

                        // Everything buffered is decoded as one UTF-8 message and then removed
                        // with comm.Read, so nothing is carried over to the next pass. comm is
                        // null before state 1 and after success or ErrorClose.
                        if ((comm != null) && (comm.Bytes > 0))
                        {
                            _port = -1;
                            bufer = comm.CopyFlat(comm.Bytes);
                            _txt = System.Text.Encoding.UTF8.GetString(bufer, 0, bufer.Length); ;

                            // The identification reply is accepted without any identity check.
                            // _DEV_ACK is 1 unless reading the fields throws, in which case the
                            // message is printed and it is 0. Fields 2 to 4 are model, SW and HW.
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
                                        if (_values.Length >= 3) deviceMODEL = _values[2];
                                        if (_values.Length >= 4) deviceSW = _values[3];
                                        if (_values.Length >= 5) deviceHW = _values[4];
                                        _port = 1;
                                    }
                                    catch (Exception e)
                                    {
                                        _port = 0;
                                        Console.WriteLine(e.Message);
                                    }
                                }
                                _DEV_ACK = _port;
                            }

                            if (_txt.Contains("ACK="))
                            {
                                _cmd = _txt.Split('=');
                                if (_cmd.Length > 1)
                                {
                                    _ack = _cmd[1].Split(',');
                                    // Field 0 names the acknowledged command. Only plain "FUS" is
                                    // recognised for chunks, and an unknown command changes no
                                    // flag.
                                    switch (_ack[0])
                                    {
                                        case CMD_FU_Open:
                                            _port = 1;
                                            _FUO_ACK = _port;
                                            break;
                                        case CMD_FU_New_Block:
                                            _port = 1;
                                            _FUB_ACK = _port;
                                            break;
                                        case CMD_FU_Send_Block:
                                            _port = 1;
                                            _FUS_ACK = _port;
                                            break;
                                        case CMD_FU_Check_Block:
                                            _port = -1;
                                            // FUC, FUV and FUA carry a status number in field 2. A
                                            // non-numeric field is treated as no reply (-1).
                                            if (_ack.Length >= 3 && !Int32.TryParse(_ack[2], out _port)) _port = -1;
                                            _FUC_ACK = _port;
                                            break;
                                        case CMD_FU_Verify:
                                            _port = -1;
                                            if (_ack.Length >= 3 && !Int32.TryParse(_ack[2], out _port)) _port = -1;
                                            _FUV_ACK = _port;
                                            break;
                                        case CMD_FU_Apply:
                                            _port = -1;
                                            if (_ack.Length >= 3 && !Int32.TryParse(_ack[2], out _port)) _port = -1;
                                            _FUA_ACK = _port;
                                            break;
                                        case CMD_FU_Cancel:
                                            _port = 1;
                                            _FUX_ACK = _port;
                                            break;
                                        default:
                                            _port = -1;
                                            break;
                                    }
                                }
                            }
                            // Discards exactly the bytes that were copied and parsed above.
                            comm.Read(comm.Bytes);
                        }

                        // One step per pass. Most send steps n move to a wait step 100 + n, which
                        // goes on when the flag is 1, calls ErrorClose when it is 0, and otherwise
                        // checks the deadline.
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
                            // Resets the counters and reopens the port, so every run starts at
                            // block 0.
                            case 1:         // Iniciem = Check Firmware on Device 
                                Info = "Checking device ...";
                                ErrorCode = 0;
                                ErrorDescripcio = "";
                                _blockActual = 0;
                                _offsetActual = 0;
                                _crcBlockActual = 0;
                                _intentActual = 0;

                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);                    // Estem esperant ACK , definim TimeOut

                                if (comm != null)
                                {
                                    comm.Close();
                                    comm = null;
                                }
                                comm = new CommPort();
                                // The serial settings are 115200 baud, no parity, 8 data bits and
                                // one stop bit. RI=0 is written once here and again in 1101 after
                                // _DEV_ACK is cleared, so the DEV reply that counts is one
                                // processed after that clearing.
                                comm.Open(Port, 115200, Parity.None, 8, StopBits.One);
                                comm.Write("RI=0");
                                Console.WriteLine("RI=0");
                                System.Threading.Thread.Sleep(100);

                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);         // Ponemos un timeout para la respuesta

                                Estat = 1101;
                                break;
                            // The 45-second deadline armed in state 1 bounds the wait for the port
                            // to report open.
                            case 1101:      // Esperamos el puerto abierto y pedimos identificacion
                                if (comm.IsOpen)
                                {
                                    _DEV_ACK = -1;
                                    comm.Write("RI=0");
                                    Console.WriteLine("RI=0");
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
                            // Opens the update session; any FUO ACK sets the flag to 1.
                            case 2:         // Enviamos FUO=0   OPEN
                                Info = "Initializing  ...";
                                _FUO_ACK = -1;
                                comm.Write("FUO=0");
                                Console.WriteLine("FUO=0");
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
                            // entry here, including a retry from 104, restarts the block at chunk
                            // 0. The console line is printed twice.
                            case 3:         // Enviamos FUB+Numbloc   NEW BLOCK
                                _FUB_ACK = -1;
                                _offsetActual = 0;
                                Info = Perc();
                                comm.Write("FUB=0," + _blockActual.ToString());
                                Console.WriteLine("FUB=0," + _blockActual.ToString());
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);                    // Estem esperant ACK , definim TimeOut
                                Estat = 103;
                                Console.WriteLine("FUB=0," + _blockActual.ToString());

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
                            // Each frame is the ASCII header "FUS=0,<block>,<chunk>," followed
                            // directly by 2048 raw bytes from Datos at block × 16384 + chunk ×
                            // 2048. For block 5, chunk 2: the header "FUS=0,5,2," is 10 bytes, the
                            // frame is 2058 bytes, and the data starts at 86016.
                            case 4:         // Enviamos los datos del los blocs necesarios
                                _FUS_ACK = -1;
                                Info = Perc();
                                byte[] _idComanda = ASCIIEncoding.ASCII.GetBytes("FUS=0," + _blockActual.ToString() + "," + _offsetActual.ToString() + ",");
                                Console.WriteLine("FUS=0," + _blockActual.ToString() + "," + _offsetActual.ToString() + ",");
                                byte[] _trama = new byte[MIDAOFFSET + _idComanda.Length];
                                for (int _D = 0; _D < _idComanda.Length; _D++)
                                    _trama[_D] = _idComanda[_D];
                                for (int _D = 0; _D < MIDAOFFSET; _D++)
                                    _trama[_D + _idComanda.Length] = Firmware.Datos[(_blockActual * MIDABLOCK) + (_offsetActual * MIDAOFFSET) + _D];
                                comm.Write(_trama);
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);                    // Estem esperant ACK , definim TimeOut
                                // If no chunk ACK arrives within 4 seconds, state 104 goes back to
                                // state 3.
                                _timeOutAck = DateTime.Now.AddSeconds(4);                               // Retransmission Timeout
                                Estat = 104;
                                break;
                            // Success moves to the next chunk, or to state 6 after chunk 7.
                            // Silence for 4 seconds restarts the block through state 3 with a new
                            // FUB, before the 45-second deadline here can fire. _intentActual
                            // counts these retries.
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
                            // example, _blockActual 30 becomes 31, which is at least 31, so Estat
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
                                comm.Write("FUV=0," + Firmware.HashPIC);
                                Console.WriteLine("\r\nFUV=0," + Firmware.HashPIC);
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
                                else if(_FUV_ACK == 0)
                                    ErrorClose(-1, "Firmware sended is not valid");
                                else
                                    IsTimeOut();
                                break;
                            // Sends FUA with the same hash and starts the 60-second deadline.
                            // State 120 checks only that deadline, so any status other than 1
                            // waits until it ends with -3.
                            case 20:
                                _FUA_ACK = -1;
                                Info = "Applying ...";
                                comm.Write("FUA=0," + Firmware.HashPIC);
                                Console.WriteLine("\r\nFUA=0," + Firmware.HashPIC);
                                _timeOutPacket = DateTime.Now.AddSeconds(TimeOutCMD);
                                _timeOutApply = DateTime.Now.AddSeconds(60);
                                Estat = 120;
                                break;                           
                            // Success closes the port, so a later Stop() writes no FUX. 666 is the
                            // final state and does nothing.
                            case 120:
                                if (_FUA_ACK == 1)
                                {
                                    ErrorCode = 0;
                                    ErrorDescripcio = "OK";
                                    Info = "Firmware updated";
                                    comm.Close();
                                    comm = null;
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
                    case FASES.Close:   // Tanquem     
                        // FUX is sent only while a port is still open, meaning an update that has
                        // neither finished nor failed. Info keeps the progress it had.
                        if (comm != null)
                        {
                            comm.Write("FUX=0");
                            Console.WriteLine("\r\nFUX=0");
                        }
                        Fase = FASES.Stop;
                        break;
                    // Reaching Idle here is what Stop() waits for before clearing run.
                    case FASES.Stop:    // Tanquem ,  idle!!
                        if (comm != null)
                        {
                            comm.Close();
                            comm = null;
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
