/*
 * Drives one networked device, represented by the shared caja object, over a TCP_SocketV2 link
 * that works in TCP or UDP mode. Outgoing commands are text frames of the form
 * SN=xx#DES=serial#key=value#..., where xx is a rolling two-digit hex sequence number, usually
 * padded with zero bytes to a multiple of 32. The last frame is kept in PCK, and the reader thread
 * resends it after each TimeOutCMD-second deadline until a reply clears pck_OK. That thread,
 * started by Open, polls the socket every 50 ms, cuts the received text at DEV= and ACK= markers,
 * reassembles chunked memory listings and decodes each reply into this object's public fields and
 * into caja. Local edits go the other way: Vars_Update and PollSendEQ flag caja.ReadyUpdate and
 * push caja.PollGetTimer 500 ms ahead so incoming status does not overwrite them, and
 * Vars_Update_Poll later sends them, while PCK, pck_OK, TimeousSend and rcv_cmd are shared by the
 * reader thread and callers' threads without any lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static DSP_Studio.Cajas;
using GLib;
using System.Threading;


namespace DSP_Studio
{
    /// <summary>
    /// One instance serves one device. Both the reader thread and the threads that call the public
    /// send methods read and write its fields and the referenced caja directly, so a change to the
    /// order of assignments in one path can be seen half-done by the other.
    /// </summary>
    public class Driver_NET2
    {
        public LogFile _logSocket;

        /// <summary>
        /// Device model shared with the rest of the program. The reader thread writes identity,
        /// memories and readings into it, and the poll methods read the pending settings and flags
        /// (ReadyUpdate, PollGetTimer, the Set* values) from it when building frames.
        /// </summary>
        public Caja caja;
        public int ncaja;
        /// <summary>
        /// Number of seconds Command_Retry adds to the current time to set TimeousSend; once that
        /// deadline passes with pck_OK still 1, the reader thread resends PCK.
        /// </summary>
        private const int TimeOutCMD = 5;

        /// <summary>
        /// Passed to TCP_SocketV2 when Connect creates the socket. Command_Retry chooses its
        /// reconnect branch from the socket's ModoUDP, where 1 selects the UDP path.
        /// </summary>
        public int MODOUDP;
        /// <summary>
        /// Copied into cSocket.IP at the start of each send attempt in Command_Retry, and also
        /// printed with the delay values when an RDALL reply is decoded.
        /// </summary>
        public string IP;
        /// <summary>
        /// Set true by the WGRAF and WGRAFD reply handlers; after the constructor nothing in this
        /// class sets it back to false, so a waiter has to clear it before the next image reply.
        /// </summary>
        public bool ImageACK;
        /// <summary>
        /// Set true when a WMEM reply arrives; like ImageACK it is only reset to false by the
        /// constructor within this class.
        /// </summary>
        public bool SaveACK;
        /// <summary>
        /// Outcome of the last image reply: true after OK or OK ALL, false after BUSY or
        /// INCOMPLETE.
        /// </summary>
        public bool ImageACKStored;
        /// <summary>
        /// Number of the next image block expected in a WGRAFD OK reply. A matching OK increments
        /// it, OK ALL sets it to -1, and once it is -1 the BUSY and INCOMPLETE branches are
        /// ignored.
        /// </summary>
        public int ImageACK_B;
        /// <summary>
        /// True between Open and Close; Close only stops the reader thread when this is set.
        /// </summary>
        public bool Enabled;
        public int Status;
        private int desSN;
        /// <summary>
        /// Low byte of the hex number carried in the third field of an ACK=SN reply, compared with
        /// pck_SN to decide whether the device saw the latest frame.
        /// </summary>
        private int ack_SN;
        /// <summary>
        /// Sequence counter kept in 0..255 by masking with 0xff. Send_Command and Dummy_Command
        /// increment it and embed it as two hex digits; CommandBin increments it without embedding
        /// it.
        /// </summary>
        private int pck_SN;

        /// <summary>
        /// 1 while the frame in PCK is waiting for a reply. Command_Retry sets it before sending,
        /// most reply handlers set it to 0, and the reader thread resends PCK when it is still 1
        /// after TimeousSend.
        /// </summary>
        private int pck_OK;

        /// <summary>
        /// Cleared by Connect when it creates the socket; no other code in this class reads or sets
        /// it.
        /// </summary>
        public bool Reconnect;

        /// <summary>
        /// Set true after RDALL, RINFO and the three single-value replies so other code can pick up
        /// new readings; this class never sets it back to false.
        /// </summary>
        public bool newVars;
        /// <summary>
        /// The most recent outgoing frame. Command_Retry writes exactly these bytes, so every new
        /// Send_Command, Dummy_Command or CommandBin replaces it and only the newest command can be
        /// resent.
        /// </summary>
        private byte[] PCK;
        /// <summary>
        /// Deadline after which the reader thread resends PCK if pck_OK is still 1; Command_Retry
        /// moves it TimeOutCMD seconds ahead on every attempt.
        /// </summary>
        public DateTime TimeousSend;

        private string Memories;


        /// <summary>
        /// Null until StartReadTCP creates it; StopReadTCP sets it back to null, so a later Open
        /// builds a fresh thread.
        /// </summary>
        private Thread ThreadReadTCP;
        /// <summary>
        /// Together with Fase this gates the reader loop: unless it is true and Fase is Run, the
        /// loop only sleeps.
        /// </summary>
        private bool ThreadReadTCP_Run;
        private FASES Fase;
        /// <summary>
        /// Run lets the reader loop poll the socket; Stop makes it idle. StartReadTCP and
        /// StopReadTCP set it together with ThreadReadTCP_Run.
        /// </summary>
        private enum FASES
        {
            Stop,
            Run
        }

        /// <summary>
        /// Received text not yet consumed. Each pass of the inner loop trims it so it starts at the
        /// next DEV= or ACK= marker, and text containing no marker is kept and extended by the next
        /// read.
        /// </summary>
        private string rcv_cmd = "";
        /// <summary>
        /// Collects a chunked reply. Chunk 0 stores the text before its CHUNK= header, every
        /// accepted chunk appends what follows its header, and the FI chunk triggers header
        /// stripping and dispatch of the whole buffer.
        /// </summary>
        private string chunk_buffer;
        /// <summary>
        /// Number of the last accepted chunk, or -1 when no sequence is open; a chunk with this
        /// same number is treated as a repeat and skipped.
        /// </summary>
        private int chunk_last = -1;
        /// <summary>
        /// Number the next chunk must carry; any other number is discarded. A CHUNK=FI reply takes
        /// this number as its own.
        /// </summary>
        private int chunk_next=0;
        /// <summary>
        /// 1 after Vars_Update_Poll sent only a pending EQ command; while set, the poll methods
        /// send nothing until caja.PollGetTimer passes or a WMEM reply sets it back to 0.
        /// </summary>
        private int ReadyNextCMD = 0;

        /// <summary>
        /// Nonzero while Command_Retry is running; a second call that starts during that time
        /// returns false without sending. It is a plain counter, not a lock.
        /// </summary>
        private int enRetry;

        // Memoria Vars
        public int Temp;
        /// <summary>
        /// Filled from fields 11 and 12 of both RDALL and RINFO replies, counting the reply name as
        /// field 0.
        /// </summary>
        public int Temp1, Temp2;
        /// <summary>
        /// RDALL field 15, written only when no local edit is pending (see the PollGetTimer and
        /// ReadyUpdate check in the RDALL handler).
        /// </summary>
        public int Mute;
        public int Protect;
        /// <summary>
        /// Level 0 to 6 obtained by passing field 2 of an RDALL or RINFO reply through
        /// Convert_Model_Limiter.
        /// </summary>
        public int Signal;
        public int SignalOver;
        /// <summary>
        /// RDALL field 29 while no local edit is pending, or RINFO field 15, which is copied
        /// without that check.
        /// </summary>
        public int Standby;
        /// <summary>
        /// RDALL field 17; Eco below comes from RDALL field 16.
        /// </summary>
        public int Leds;
        public int Eco;
        /// <summary>
        /// RINFO field 13.
        /// </summary>
        public int VAC;
        /// <summary>
        /// Text such as "-3.5°" built from field 1 of RDALL or RINFO; the device's single-value
        /// tilt reply goes into caja.Tilt instead.
        /// </summary>
        public string Tilt;
        /// <summary>
        /// Output1 to Output4 come from fields 3, 5, 7 and 9, in the same positions for RDALL and
        /// RINFO.
        /// </summary>
        public int Output1;
        public int Output2;
        public int Output3;
        public int Output4;
        /// <summary>
        /// GainReduction1 to GainReduction4 come from fields 4, 6, 8 and 10 of RDALL and RINFO.
        /// </summary>
        public int GainReduction1;
        public int GainReduction2;
        public int GainReduction3;
        public int GainReduction4;
        /// <summary>
        /// RDALL fields 68 to 71 or RINFO fields 19 to 22, in the order Source, ALC, FlowStatus,
        /// DSP.
        /// </summary>
        public int Dante_Source;
        public int Dante_FlowStatus;
        public int Dante_DSP;
        public int Dante_ALC;

        /// <summary>
        /// Set true by the DEV= handler and by most ACK handlers, as a sign that the device
        /// answered; this class never sets it back to false after the constructor.
        /// </summary>
        public bool Activa;
        /// <summary>
        /// RDALL field 21, written only when no local edit is pending.
        /// </summary>
        public int Limiter;
        /// <summary>
        /// Field 14 in both RDALL and RINFO.
        /// </summary>
        public int LedLimiter;
        /// <summary>
        /// LimiterLf, LimiterMf and LimiterHf come from RINFO fields 16, 17 and 18.
        /// </summary>
        public int LimiterLf;
        public int LimiterMf;
        public int LimiterHf;
        /// <summary>
        /// RDALL field 23 divided by 100, for example 1250 becomes 12.5; Delay_mts below is field
        /// 25 divided the same way.
        /// </summary>
        public float Delay_ms;
        public float Delay_mts;
        /// <summary>
        /// RDALL field 19; Polarity below is RDALL field 27. Both are written only when no local
        /// edit is pending.
        /// </summary>
        public int Gain;
        public int Polarity;
        /// <summary>
        /// One-based preset index: RDALL field 18 plus one.
        /// </summary>
        public int BasePreset;
        /// <summary>
        /// RDALL field 67 plus one, except that when field 18 is below caja.TopPreset field 18 is
        /// used instead, so it then equals BasePreset.
        /// </summary>
        public int BasePresetSeleccionat;
        /// <summary>
        /// Zero when RDALL field 18 points at a base preset (below caja.TopPreset), otherwise the
        /// one-based memory number field18 - TopPreset + 1.
        /// </summary>
        public int MemoriaSeleccionada;
        /// <summary>
        /// Six entries each, one per EQ band, reset by Vars_Reset and overwritten as a whole from
        /// RDALL fields 31 to 66 when no band frequency there is zero.
        /// </summary>
        public int[] EQ_F;
        public int[] EQ_Fq;
        public int[] EQ_G;
        public int[] EQ_O;
        public int[] EQ_Q;
        public int[] EQ_SB;


        // DRIVER VARS
        public bool ACK;
        public int MemoriaSelect;
        /// <summary>
        /// When 1, Command_Retry skips the UDP reconnect attempt.
        /// </summary>
        public int UdpConnect;
        /// <summary>
        /// When true, almost every send path in this class returns without sending and Vars_Update
        /// and PollSendEQ do not flag local edits; Command(string), Send_Command, Set_Memoria and
        /// Vars_Build_Recuperacio ignore it.
        /// </summary>
        public bool Exclusive = false;

        // MEMORIA
        public byte MemList;
        public string Memoria;
        public int MemoriaID;
        public int MemoriaTipus;
        public byte MemListPos;
        public int MemListPosTop;
        public byte MemListTry;
        public long MemListTimeout;
        /// <summary>
        /// Created lazily by Connect, which Command_Retry calls when this is null; Close closes it
        /// but leaves the reference set.
        /// </summary>
        public TCP_SocketV2 cSocket;
        
        /// <summary>
        /// Pending EQ command body, without the DES= prefix. Vars_Update_Poll and
        /// Vars_Build_Recuperacio send it and then set it back to empty.
        /// </summary>
        public string LastEQ = "";
        /// <summary>
        /// Copy of the last EQ command given to PollSendEQ; unlike LastEQ it is not cleared when
        /// the command is sent.
        /// </summary>
        public string RecoveryEQ = "";
        
        /// <summary>
        /// Requests accepted by the Command overloads. Each maps to a key=value body; the device's
        /// reply is then dispatched by the reply name in ControlReadTCP, for example STATUS to
        /// RDALL and INFO to RINFO.
        /// </summary>
        public enum Commands
        {
            STATUS,
            INFO,
            READ_MEMORIAS,
            RI,
            IDENTIFY,
            VAC,
            DELETE_MEM,
            SWEEP,
            SWEEPSTOP
        }


        /// <summary>
        /// Sets the initial state only; it neither creates the socket nor starts the reader thread.
        /// Callers go on to Connect (or let the first send create the socket) and Open.
        /// </summary>
        public Driver_NET2(int _ncaja,ref Caja _caja, string _ip, int _port, int _modoudp=0)
        {
            // Each instance gets its own log file whose name starts with the timestamp produced by
            // LogFile.LogFile_Timestamp for "Socket".
            _logSocket = new LogFile(LogFile.LogFile_Timestamp("Socket")+".log");
            ncaja = _ncaja;
            caja = _caja;
            Enabled = false;
            Temp = 0;
            ImageACK_B = 0;
            ImageACK = false;
            SaveACK = false;
            Status = 0;
            
            Limiter = 0;
            Activa = false;
            ACK = false;
            Memoria = "*";
            MemoriaID = 0;
            MemoriaTipus = 0;
            MemList = 0;
            MemListTry = 0;
            MemListPos = 0;
            MemListTimeout = 0;
            MODOUDP = _modoudp;
            IP = _ip;
            // Gives the EQ arrays their defaults before any reply has arrived, so they are never
            // null.
            Vars_Reset();
        }


        /// <summary>
        /// Replaces the six EQ arrays with new ones, so code holding a reference to an old array
        /// stops seeing later updates. Defaults per band: frequency 125, 250, 1000, 4000, 6300 and
        /// 10000, gain value 48, order 1, Q value 70, F and SB 0; the RDALL handler uses the same
        /// numbers as defaults for missing fields.
        /// </summary>
        public void Vars_Reset()
        {
            EQ_F = new int[6];
            EQ_Fq = new int[6] { 125, 250, 1000, 4000, 6300, 10000 };
            EQ_G = new int[6] { 48, 48, 48, 48, 48, 48 };
            EQ_O = new int[6] { 1, 1, 1, 1, 1, 1 };
            EQ_Q = new int[6] { 70, 70, 70, 70, 70, 70 };
            EQ_SB = new int[6];
        }


        /// <summary>
        /// Only starts the reader thread; the socket is opened by Connect or by the first send. It
        /// returns true whatever happens.
        /// </summary>
        public bool Open()
        {
            Enabled = true;
            StartReadTCP();
            return true;
        }

        /// <summary>
        /// Stops the reader thread if Open was called, then closes the socket. Because cSocket
        /// stays assigned, a later Connect call returns without creating a new socket.
        /// </summary>
        public bool Close()
        {
            if (Enabled)
            {
                Enabled = false;
                StopReadTCP();
            }
            if (cSocket != null)
                cSocket.Close();
            return true;
        }


        /// <summary>
        /// Maps a raw level to a step from 0 to 6 against the thresholds 32, 63, 125, 250, 500 and
        /// 1000, returning the number of thresholds the value reaches. For example 300 reaches 250
        /// but not 500 and gives 4, 1000 or more gives 6, and anything below 32, including
        /// negatives, gives 0.
        /// </summary>
        private int Convert_Model_Limiter(string _model, int _lim)
        {
            int salida = 0;
            int[] hl_xx = new int[6] { 32, 63, 125, 250, 500, 1000 };
            // Tested from the highest threshold down, so the first match is the highest step
            // reached.
            if (_lim >= hl_xx[5])
            {
                salida = 6;
            }
            else
            {
                if (_lim >= hl_xx[4])
                {
                    salida = 5;
                }
                else
                {
                    if (_lim >= hl_xx[3])
                    {
                        salida = 4;
                    }
                    else
                    {
                        if (_lim >= hl_xx[2])
                        {
                            salida = 3;
                        }
                        else
                        {
                            if (_lim >= hl_xx[1])
                            {
                                salida = 2;
                            }
                            else
                            {
                                if (_lim >= hl_xx[0])
                                {
                                    salida = 1;
                                }
                            }
                        }
                    }
                }
            }
            return salida;

        }

        /// <summary>
        /// Reader loop run on ThreadReadTCP. Each 50 ms pass reads any available bytes, appends
        /// them to rcv_cmd, decodes every complete marker in it, then resends PCK if the reply
        /// deadline has passed. It calls Command_Retry and Command itself, so sends can come from
        /// this thread as well as from callers.
        /// </summary>
        private void ControlReadTCP() // Thread
        {
             

            // The loop has no exit; StopReadTCP ends it by aborting the thread.
            while (true)
            {

                if (ThreadReadTCP_Run)
                {
                    if (Fase == FASES.Run)
                    {
                        if (cSocket != null)
                        {
                            // PoolRead lets the socket gather incoming data; Bytes then tells how
                            // much is buffered.
                            cSocket.PoolRead();
                            if (cSocket.Bytes > 0)
                            {

                                // Copies all buffered bytes and purges the same count, so they are
                                // consumed once.
                                byte[] _msg = cSocket.CopyFlat(cSocket.Bytes);
                                cSocket.Purge(cSocket.Bytes);

                                // Bytes are decoded as UTF-8 and appended, so a reply split over
                                // several reads is joined before decoding.
                                rcv_cmd += Encoding.UTF8.GetString(_msg, 0, _msg.Length);

                                Console.WriteLine("O:" + rcv_cmd);

                                bool fi_loop = false;
                                // Each pass decodes the message at the head of rcv_cmd, then moves
                                // rcv_cmd on to the next marker; the loop ends when no marker is
                                // left.
                                while (!fi_loop)
                                {
                                    // Snapshot used for decoding; the chunk handler may replace it
                                    // with the reassembled buffer without touching rcv_cmd.
                                    string _rcv_cmd = rcv_cmd;
                                    Console.WriteLine("B:" + _rcv_cmd);
                                    // Identity announcement. Contains looks anywhere in the text,
                                    // so a DEV= later in the buffer is also decoded here.
                                    if (_rcv_cmd.Contains("DEV="))
                                    {
                                        // Split on '=' so that _txt[1] is the text between the
                                        // first and second '=', which is then split on commas into
                                        // MAC, hardware ID, model, firmware version, processor
                                        // version and serial number.
                                        string[] _txt = rcv_cmd.Split('=');
                                        if (_txt.Length > 1)
                                        {

                                            string[] _txtX = _txt[1].Split(',');

                                            string _mac = "";
                                            string _model = "";
                                            Int32 _chg = 0;
                                            // Split always returns at least one element, so the
                                            // MAC is always taken.
                                            if (_txtX.Length >= 1)
                                                _mac = _txtX[0];
                                            // A different MAC or model sets _chg, which later
                                            // raises caja.NewModel. With fewer than three fields
                                            // the model compared is the empty string.
                                            if (_mac != caja.MAC)
                                            {
                                                caja.MAC = _mac;
                                                _chg = 1;
                                            }
                                            if (_txtX.Length >= 2)
                                                caja.Hardware_ID = _txtX[1];
                                            if (_txtX.Length >= 3)
                                                _model = _txtX[2];
                                            if (_model != caja.Model)
                                            {
                                                caja.Model = _model;
                                                _chg = 1;
                                            }
                                            if (_txtX.Length >= 4)
                                            {
                                                // Strips the versionSW tags and inserts dots after
                                                // the second and then the first character, so "123"
                                                // becomes "12.3" and then "1.2.3".
                                                string _fw_version = _txtX[3].Replace("<versionSW>", "");
                                                _fw_version = _fw_version.Replace("</versionSW>", "");
                                                _fw_version = _fw_version.Insert(2, ".");
                                                _fw_version = _fw_version.Insert(1, ".");
                                                caja.FirmwareVersion = _fw_version;
                                            }

                                            if (_txtX.Length >= 5)
                                            {
                                                string _proc_version = _txtX[4].Replace("<VersionProc>", "");
                                                _proc_version = _proc_version.Replace("</VersionProc>", "");
                                                caja.ProcVersion = _proc_version;
                                            }

                                            if (_txtX.Length >= 6)
                                                caja.SN = _txtX[5];
                                            // Tells the rest of the program that the device
                                            // identity changed.
                                            if (_chg == 1)
                                                caja.NewModel = 1;
                                        }


                                        // A DEV= announcement counts as an answer: the retry is
                                        // cleared and a full status read (RDALL) is requested at
                                        // once.
                                        pck_OK = 0;
                                        Activa = true;
                                        ACK = true;
                                        Command(Commands.STATUS);

                                    }
                                    // Reply to a command. The name is the first comma field after
                                    // "ACK=", and the same message may also have gone through the
                                    // DEV= branch above.
                                    if (_rcv_cmd.Contains("ACK="))
                                    {
                                        string[] _txt = _rcv_cmd.Split('=');
                                        int _break = 0;
                                        if (_txt.Length > 1)
                                        {
                                            // _ack holds the fields between the first and second
                                            // '=', while _arch splits the whole text on commas so
                                            // that _arch[2] holds the CHUNK=nn part.
                                            string[] _ack = _txt[1].Split(',');
                                            string[] _arch = _rcv_cmd.Split(',');
                                            // Chunked reply, for example "ACK=RMEM,0,CHUNK= 3,..."
                                            // gives _ack = RMEM, 0, CHUNK and _arch[2] = "CHUNK=
                                            // 3". Chunk numbers are two characters wide,
                                            // space-padded, and the last part uses FI.
                                            if ( (_ack.Length >= 3) && (_ack[2] == "CHUNK"))
                                            {
                                                Console.WriteLine("DATA:" + _rcv_cmd);
                                                string[] _archX = _arch[2].Split('=');
                                                int chunk = 0;

                                                Boolean fi_sequencia = false;
                                                // The final part carries no number, so it takes the
                                                // number expected next.
                                                if (_archX[1] == "FI") {
                                                    chunk = chunk_next;
                                                    fi_sequencia = true;
                                                } else
                                                    chunk = int.Parse(_archX[1]);
                                                Console.WriteLine("B:" + chunk.ToString());
                                                // A chunk equal to chunk_last is a repeat and one
                                                // not equal to chunk_next is out of order; both set
                                                // _break so nothing is dispatched.
                                                if (chunk != chunk_last)
                                                {
                                                    if (chunk == chunk_next)
                                                    {
                                                        string _myCHUNK = chunk.ToString();
                                                        // Rebuilds the padded form used in the header so
                                                        // IndexOf finds, for example, "CHUNK= 3".
                                                        if (_myCHUNK.Length < 2)
                                                            _myCHUNK = " " + chunk.ToString();
                                                        int p1=_rcv_cmd.IndexOf("CHUNK=" + _myCHUNK);
                                                        // For chunk 0 the text before the header, such as
                                                        // "ACK=RMEM,0,", starts the buffer so the
                                                        // reassembled text still begins with the reply name.
                                                        // If the header is not found, Substring throws and
                                                        // the buffer is left as it was.
                                                        if (chunk == 0)
                                                        {
                                                            try
                                                            {
                                                                chunk_buffer = _rcv_cmd.Substring(0, p1);
                                                            }
                                                            catch
                                                            {

                                                            }
                                                        }
                                                        // Skips "CHUNK=" plus the two-character number and
                                                        // its comma, 9 characters in all. With the header at
                                                        // index 11 in "ACK=RMEM,0,CHUNK= 0,P=..." the
                                                        // payload starts at index 20.
                                                        p1 += "CHUNK=".Length + 3;
                                                        chunk_buffer += _rcv_cmd.Substring(p1);
                                                        chunk_last = chunk;
                                                        chunk_next = chunk + 1;
                                                        // Only the FI part leads to dispatch; earlier parts
                                                        // set _break and wait for more.
                                                        if (fi_sequencia)
                                                        {
                                                            Console.WriteLine("EB:" + chunk.ToString());
                                                            int _pos = -1;
                                                            // The appended text can contain headers of following
                                                            // chunks; each "ACK=RMEM,0,CHUNK=" plus its three
                                                            // following characters is removed until none is
                                                            // left.
                                                            do
                                                            {
                                                                _pos = chunk_buffer.IndexOf("ACK=RMEM,0,CHUNK=");
                                                                if (_pos >= 0)
                                                                {
                                                                    chunk_buffer = chunk_buffer.Remove(_pos, "ACK=RMEM,0,CHUNK=".Length + 3);
                                                                }
                                                            } while (_pos >= 0);
                                                            Console.WriteLine("Total CHUNK:" + chunk_buffer);
                                                            // The reassembled buffer replaces the message and is
                                                            // split again, so the switch below sees the original
                                                            // reply name (RMEM) and the RMEM handler walks the
                                                            // whole listing.
                                                            _rcv_cmd = chunk_buffer;
                                                            _txt = _rcv_cmd.Split('=');
                                                            _ack = _txt[1].Split(',');
                                                        }
                                                        else
                                                        {
                                                            _break = 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        _break = 1;
                                                    }
                                                }
                                                else
                                                {
                                                    _break = 1;
                                                }
                                            }
                                            // Any dispatched reply, chunked or not, resets the
                                            // chunk state, so an unrelated ACK arriving between
                                            // chunks discards a partial sequence.
                                            if (_break == 0)
                                            {
                                                chunk_buffer = "";
                                                chunk_last = -1;
                                                chunk_next = 0;
                                                string _cmd = _ack[0];
                                                Int32 _t1=0, _t2=0, _t3 = 0,_t4 = 0;
                                                Int32 val1 = 0;
                                                Int32 val2 = 0;
                                                Int32 val3 = 0;
                                                switch (_cmd)
                                                {
                                                    // Sequence echo. The third field is read as hex and
                                                    // masked to one byte; on a parse failure TryParse
                                                    // leaves 0. A match clears the pending flag, a
                                                    // mismatch resends PCK at once, and with fewer than
                                                    // three fields the previous ack_SN is compared.
                                                    case "SN":
                                                        if (_ack.Length >= 3)
                                                        {
                                                            ack_SN = 0;
                                                            Int32.TryParse(_ack[2], System.Globalization.NumberStyles.HexNumber, null, out ack_SN);
                                                            ack_SN = ack_SN & 0x0ff;
                                                        }
                                                        if (ack_SN == pck_SN)
                                                        {
                                                            pck_OK = 0;
                                                        }
                                                        else
                                                        {
                                                            Command_Retry();
                                                        }
                                                        Activa = true;
                                                        ACK = true;
                                                        break;
                                                    case "CAPTUREVAC":
                                                        pck_OK = 0;
                                                        Activa = true;
                                                        ACK = true;
                                                        break;
                                                    // Full status reply, decoded by position with the
                                                    // reply name as field 0. TryParse sets its result to
                                                    // 0 when the text is not a number, but a missing
                                                    // field throws before TryParse runs and the catch
                                                    // keeps the initial value, so the band defaults
                                                    // below only survive when the reply is too short.
                                                    case "RDALL":
                                                        pck_OK = 0;
                                                        val1 = 0;
                                                        val2 = 0;
                                                        val3 = 0;
                                                        _t1 = 0;
                                                        _t2 = 0;
                                                        _t3 = 0;
                                                        _t4 = 0;
                                                        Int32 _t5 = 0;
                                                        Int32 _t6 = 0;
                                                        Int32 _t7 = 0;
                                                        Int32 _t8 = 0;
                                                        Int32 _t9 = 0;
                                                        Int32 _t10 = 0;
                                                        Int32 _t11 = 0;
                                                        Int32 _t12 = 0;
                                                        Int32 _t13 = 0;
                                                        Int32 _t14 = 0;
                                                        Int32 _t15 = 0;
                                                        Int32 _t16 = 0;
                                                        Int32 _t17 = 0;
                                                        Int32 _t18 = 0;
                                                        Int32 _t19 = 0;
                                                        Int32 _t20 = 0;
                                                        Int32 _t21 = 0;
                                                        Int32 _t22 = 0;
                                                        Int32 _t23 = 0;
                                                        Int32 _t24 = 0;
                                                        Int32 _t25 = 0;
                                                        Int32 _t26 = 0;
                                                        Int32 _t27 = 0;

                                                        Int32 _t28 = 0;
                                                        // These initial values equal the Vars_Reset band
                                                        // defaults, so a reply that stops before the band
                                                        // fields still passes the zero-frequency check and
                                                        // writes the defaults into the EQ arrays.
                                                        Int32 _t29 = 125;
                                                        Int32 _t30 = 0;
                                                        Int32 _t31 = 70;
                                                        Int32 _t32 = 1;
                                                        Int32 _t33 = 0;
                                                        Int32 _t34 = 0;
                                                        Int32 _t35 = 250;
                                                        Int32 _t36 = 0;
                                                        Int32 _t37 = 70;
                                                        Int32 _t38 = 1;
                                                        Int32 _t39 = 0;
                                                        Int32 _t40 = 0;
                                                        Int32 _t41 = 1000;
                                                        Int32 _t42 = 0;
                                                        Int32 _t43 = 70;
                                                        Int32 _t44 = 1;
                                                        Int32 _t45 = 0;
                                                        Int32 _t46 = 0;
                                                        Int32 _t47 = 4000;
                                                        Int32 _t48 = 0;
                                                        Int32 _t49 = 70;
                                                        Int32 _t50 = 1;
                                                        Int32 _t51 = 0;
                                                        Int32 _t52 = 0;
                                                        Int32 _t53 = 6300;
                                                        Int32 _t54 = 0;
                                                        Int32 _t55 = 70;
                                                        Int32 _t56 = 1;
                                                        Int32 _t57 = 0;
                                                        Int32 _t58 = 0;
                                                        Int32 _t59 = 10000;
                                                        Int32 _t60 = 0;
                                                        Int32 _t61 = 70;
                                                        Int32 _t62 = 1;
                                                        Int32 _t63 = 0;

                                                        Int32 _t64 = 0;
                                                        Int32 _t65 = 0;
                                                        Int32 _t66 = 0;
                                                        Int32 _t67 = 0;
                                                        Int32 _t68 = 0;
                                                        Int32 _t69 = 0;
                                                        Int32 _t70 = 0;
                                                        Int32 _t85 = 0;
                                                        // Fields 1 to 3: tilt, signal level and first output
                                                        // reading.
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[1], out val1);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[2], out val2);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[3], out val3);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        // Fields 4 to 30 follow one by one into _t1.._t27;
                                                        // only some of them are copied to fields below.
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[4], out _t1);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[5], out _t2);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[6], out _t3);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[7], out _t4);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[8], out _t5);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[9], out _t6);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[10], out _t7);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[11], out _t8);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[12], out _t9);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[13], out _t10);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[14], out _t11);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[15], out _t12);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[16], out _t13);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[17], out _t14);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[18], out _t15);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[19], out _t16);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[20], out _t17);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[21], out _t18);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[22], out _t19);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[23], out _t20);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[24], out _t21);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[25], out _t22);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[26], out _t23);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[27], out _t24);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[28], out _t25);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[29], out _t26);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[30], out _t27);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        // From field 31 on, the six EQ bands follow with six
                                                        // fields each, in the order F, Fq, G, Q, O, SB,
                                                        // ending at field 66.
                                                        Int32 pos = 31;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t28);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t29);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t30);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t31);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t32);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t33);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t34);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t35);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t36);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t37);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t38);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t39);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t40);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t41);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t42);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t43);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t44);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t45);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t46);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t47);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t48);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t49);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t50);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t51);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t52);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t53);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t54);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t55);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t56);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t57);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t58);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t59);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t60);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t61);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t62);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t63);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;

                                                        // Field 67; it starts at 1 so a reply too short to
                                                        // carry it still yields a one-based value of 2 in
                                                        // BasePresetSeleccionat, unless the next check
                                                        // overrides it.
                                                        Int32 _tt1 = 1;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _tt1);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        // When field 18 points at a base preset it also
                                                        // becomes the selected preset.
                                                        if (_t15 < caja.TopPreset)
                                                            _tt1 = _t15;
                                                        // Fields 68 to 71 carry the four Dante_* values,
                                                        // then fields 72 and 73 follow.
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t64);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t65);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t66);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t67);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t68);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[pos], out _t69);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;
                                                        // Field 74 may be the END marker, which is not
                                                        // parsed.
                                                        try
                                                        {
                                                            if (_ack[pos].ToUpper() != "END")
                                                            {
                                                                Int32.TryParse(_ack[pos], out _t70);
                                                            }
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        pos++;


                                                        // Integer division by -2 truncates toward zero and
                                                        // the low bit adds ".5"; for example 7 gives -3 and
                                                        // an odd bit, so "-3.5°", and 8 gives "-4.0°".
                                                        Tilt = "" + (val1 / (-2)) + "." + (((val1 & 0x01) == 0) ? 0 : 5) + "°";
                                                        // Passes field 2 through the 0 to 6 step mapping;
                                                        // the model string does not change the thresholds.
                                                        Signal = Convert_Model_Limiter(caja.Model, val2);
                                                        // Readings from here down to Dante_DSP are copied on
                                                        // every RDALL reply, whether or not a local edit is
                                                        // pending.
                                                        Temp = _t10;
                                                        LedLimiter = _t11;
                                                        Leds = _t14;
                                                        Eco = _t13;
                                                        Output1 = val3;   //141225_remotecontrol.doc
                                                        Output2 = _t2;   //141225_remotecontrol.doc
                                                        Output3 = _t4;   //141225_remotecontrol.doc
                                                        Output4 = _t6;   //141225_remotecontrol.doc
                                                        GainReduction1 = _t1;    //141225_remotecontrol.doc
                                                        GainReduction2 = _t3;      //141225_remotecontrol.doc
                                                        GainReduction3 = _t5;     //141225_remotecontrol.doc
                                                        GainReduction4 = _t7;      //141225_remotecontrol.doc
                                                        Temp1 = _t8;        //141225_remotecontrol.doc
                                                        Temp2 = _t9;        //141225_remotecontrol.doc
                                                        Dante_Source = _t64;
                                                        Dante_ALC = _t65;
                                                        Dante_FlowStatus = _t66;
                                                        Dante_DSP = _t67;
                                                        if (DateTime.Now > caja.PollGetTimer)  // si hay cambios en caja a enviar no cambiamos el vars.
                                                        {
                                                            // ReadyUpdate stays 1 from Vars_Update or PollSendEQ
                                                            // until Vars_Update_Poll has sent the edit, and
                                                            // PollGetTimer keeps settings frozen for a further
                                                            // 500 ms after each local change or send.
                                                            if (caja.ReadyUpdate == 0)
                                                            {
                                                                Mute = _t12;
                                                                Standby = _t26;

                                                                Gain = _t16;
                                                                Limiter = _t18;
                                                                // The device sends hundredths, so 1250 becomes 12.5
                                                                // and 37 becomes 0.37.
                                                                Delay_ms = (float)(_t20) / 100;
                                                                Delay_mts = (float)(_t22) / 100;
                                                                Console.WriteLine(String.Format("({0}) D:{1:0.00}, {2:0.00}", IP, Delay_ms, Delay_mts));
                                                                Polarity = _t24;
                                                                // Preset fields become one-based. With TopPreset 4,
                                                                // field 18 = 2 gives BasePreset 3 and
                                                                // MemoriaSeleccionada 0, while field 18 = 5 gives
                                                                // BasePreset 6 and MemoriaSeleccionada 2, the
                                                                // reverse of the PS value Vars_Update_Poll computes
                                                                // for memory 2.
                                                                BasePreset = _t15+1;
                                                                BasePresetSeleccionat = _tt1+1;
                                                                MemoriaSeleccionada = _t15 - caja.TopPreset + 1;
                                                                if (_t15 < caja.TopPreset)
                                                                    MemoriaSeleccionada = 0;
                                                                // XO
                                                                _t85 = 0;
                                                                // A zero in any band frequency makes _t85 1 and
                                                                // leaves all six bands unchanged.
                                                                if ((_t29 == 0) || (_t35 == 0) || (_t41 == 0) || (_t47 == 0) || (_t53 == 0) || (_t59 == 0))
                                                                    _t85 = 1;
                                                                if (_t85 == 0)
                                                                {
                                                                    // The wire order is Q before O, hence EQ_O takes the
                                                                    // fifth field of each band and EQ_Q the fourth.
                                                                    EQ_F[0] = _t28;
                                                                    EQ_Fq[0] = _t29;
                                                                    EQ_G[0] = _t30;
                                                                    EQ_O[0] = _t32;
                                                                    EQ_Q[0] = _t31;
                                                                    EQ_SB[0] =_t33;
                                                                    EQ_F[1] = _t34;
                                                                    EQ_Fq[1] = _t35;
                                                                    EQ_G[1] = _t36;
                                                                    EQ_O[1] = _t38;
                                                                    EQ_Q[1] = _t37;
                                                                    EQ_SB[1] = _t39;
                                                                    EQ_F[2] = _t40;
                                                                    EQ_Fq[2] = _t41;
                                                                    EQ_G[2] = _t42;
                                                                    EQ_O[2] = _t44;
                                                                    EQ_Q[2] =  _t43;
                                                                    EQ_SB[2] = _t45;
                                                                    EQ_F[3] = _t46;
                                                                    EQ_Fq[3] = _t47;
                                                                    EQ_G[3] = _t48;
                                                                    EQ_O[3] = _t50; 
                                                                    EQ_Q[3] = _t49;
                                                                    EQ_SB[3] = _t51;


                                                                    EQ_F[4] = _t52;
                                                                    EQ_Fq[4] = _t53;
                                                                    EQ_G[4] = _t54;
                                                                    EQ_O[4] = _t56;
                                                                    EQ_Q[4] = _t55;
                                                                    EQ_SB[4] = _t57;

                                                                    EQ_F[5] = _t58;
                                                                    EQ_Fq[5] = _t59;
                                                                    EQ_G[5] = _t60;
                                                                    EQ_O[5] = _t62;
                                                                    EQ_Q[5] = _t61;
                                                                    EQ_SB[5] = _t63;

                                                                }
                                                            }
                                                        }

                                                        Activa = true;
                                                        newVars = true;
                                                        ACK = true;
                                                        break;
                                                    // Short status reply. Its positions 1 to 12 match
                                                    // RDALL, except that field 13 is VAC here rather
                                                    // than the temperature; every value starts at 0, so
                                                    // missing fields read as 0.
                                                    case "RINFO":
                                                        pck_OK = 0;
                                                        _t1 = 0;
                                                        _t2 = 0;
                                                        _t3 = 0;
                                                        _t4 = 0;
                                                        _t5 = 0;

                                                        _t6 = 0;
                                                        _t7 = 0;
                                                        _t8 = 0;
                                                        _t9 = 0;
                                                        _t10 = 0;
                                                        _t11 = 0;
                                                        _t12 = 0;
                                                        _t13 = 0;
                                                        _t14 = 0;
                                                        _t15 = 0;
                                                        _t16 = 0;
                                                        _t17 = 0;
                                                        _t18 = 0;
                                                        _t19 = 0;
                                                        _t20 = 0;
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[1], out val1);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[2], out val2);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[3], out _t1);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[4], out _t2);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[5], out _t3);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[6], out _t4);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[7], out _t5);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[8], out _t6);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[9], out _t7);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[10], out _t8);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[11], out _t9);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[12], out _t10);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[13], out _t11);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[14], out _t12);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[15], out _t13);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[16], out _t14);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[17], out _t15);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[18], out _t16);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[19], out _t17);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[20], out _t18);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[21], out _t19);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                        try
                                                        {
                                                            Int32.TryParse(_ack[22], out _t20);
                                                        }
                                                        catch
                                                        {

                                                        }

                                                        // Same tilt text rule as in RDALL, for example 7
                                                        // gives "-3.5°".
                                                        Tilt = "" + (val1 / (-2)) + "." + (((val1 & 0x01) == 0) ? 0 : 5) + "°";
                                                        Signal = Convert_Model_Limiter(caja.Model, val2);
                                                        LedLimiter = _t12;
                                                        LimiterLf = _t14;
                                                        LimiterMf = _t15;
                                                        LimiterHf = _t16;
                                                        // Unlike RDALL, Standby here is copied without
                                                        // checking for a pending local edit.
                                                        Standby = _t13;
                                                        Output1 = _t1;   //141225_remotecontrol.doc
                                                        Output2 = _t3;   //141225_remotecontrol.doc
                                                        Output3 = _t5;   //141225_remotecontrol.doc
                                                        Output4 = _t7;   //141225_remotecontrol.doc
                                                        GainReduction1 = _t2;    //141225_remotecontrol.doc
                                                        GainReduction2 = _t4;      //141225_remotecontrol.doc
                                                        GainReduction3 = _t6;     //141225_remotecontrol.doc
                                                        GainReduction4 = _t8;      //141225_remotecontrol.doc
                                                        Temp1 = _t9;        //141225_remotecontrol.doc
                                                        Temp2 = _t10;        //141225_remotecontrol.doc
                                                        VAC = _t11;
                                                        Dante_Source = _t17;
                                                        Dante_ALC = _t18;
                                                        Dante_FlowStatus = _t19;
                                                        Dante_DSP = _t20;
                                                        // NO CHANGE VOLUM FROM GET
                                                        Activa = true;
                                                        newVars = true;
                                                        ACK = true;
                                                        break;
                                                    // A WMEM reply also lets the poll methods send again
                                                    // by clearing ReadyNextCMD.
                                                    case "WMEM":
                                                        pck_OK = 0;
                                                        ReadyNextCMD = 0;
                                                        SaveACK = true;
                                                        Activa = true;
                                                        ACK = true;
                                                        break;
                                                    case "WBOARDSN":
                                                        pck_OK = 0;
                                                        Activa = true;
                                                        ACK = true;
                                                        break;
                                                    // Image block reply. With ImageACK_B = 3, "OK,3"
                                                    // advances it to 4 and marks the block stored, while
                                                    // a stale "OK,2" leaves the counter unchanged but
                                                    // still sets ImageACK.
                                                    case "WGRAFD":
                                                        if (_ack[1] == "OK")
                                                        {
                                                            string _sImageACK_B = ImageACK_B.ToString();
                                                            if (_ack[2] == _sImageACK_B)
                                                            {
                                                                ImageACK_B++;
                                                                ImageACKStored = true;
                                                            }
                                                            pck_OK = 0;
                                                            ImageACK = true;
                                                            ACK = true;
                                                        }
                                                        // OK ALL ends the image transfer; setting ImageACK_B
                                                        // to -1 makes later BUSY and INCOMPLETE replies be
                                                        // ignored.
                                                        if ((_ack[1] == "OK ALL") && (ImageACK_B != -1))
                                                        {
                                                            ImageACK_B = -1;
                                                            ImageACKStored = true;
                                                            pck_OK = 0;
                                                            ImageACK = true;
                                                            Activa = true;
                                                            ACK = true;
                                                        }
                                                        if ((_ack[1] == "BUSY") && (ImageACK_B != -1))
                                                        {
                                                            ImageACKStored = false;
                                                            pck_OK = 0;
                                                            ImageACK = true;
                                                            Activa = true;
                                                            ACK = true;
                                                        }
                                                        if ((_ack[1] == "INCOMPLETE") && (ImageACK_B != -1))
                                                        {
                                                            ImageACKStored = false;
                                                            pck_OK = 0;
                                                            ImageACK = true;
                                                            Activa = true;
                                                            ACK = true;
                                                        }
                                                        break;
                                                    // Single image reply: OK marks it stored, BUSY or
                                                    // INCOMPLETE marks it not stored, and any other
                                                    // status leaves ImageACKStored as it was.
                                                    case "WGRAF":
                                                        if (_ack[1] == "OK")
                                                        {
                                                            ImageACKStored = true;
                                                        }
                                                        if (_ack[1] == "BUSY")
                                                        {
                                                            ImageACKStored = false;
                                                        }
                                                        if (_ack[1] == "INCOMPLETE")
                                                        {
                                                            ImageACKStored = false;
                                                        }
                                                        pck_OK = 0;
                                                        ImageACK = true;
                                                        Activa = true;
                                                        ACK = true;
                                                        break;
                                                    // Memory listing, possibly reassembled from chunks.
                                                    // The whole text is split on commas and walked by
                                                    // token: "P=" tokens are preset entries followed by
                                                    // a name, "M=" tokens start a 48-token memory
                                                    // record, and anything else is skipped one token at
                                                    // a time.
                                                    case "RMEM":
                                                        string[] _myrcv = _rcv_cmd.Split(',');
                                                        Console.WriteLine(_rcv_cmd);

                                                        // Preset slots are filled from index 1, so
                                                        // MemoriasPS[0] is not set here.
                                                        int jj = 1;
                                                        Memories = "";
                                                        // Preset count and memory slots are cleared first so
                                                        // entries absent from this listing do not survive.
                                                        caja.TopPreset = 0;
                                                        caja.ResetMems();
                                                        for (int i = 0; i < _myrcv.Length;)
                                                        {
                                                            // A preset entry is counted in TopPreset only when
                                                            // its name token exists and a slot is free; both
                                                            // tokens are skipped either way.
                                                            if (_myrcv[i].Contains("P="))
                                                            {
                                                                if ((i + 1 < _myrcv.Length) && (jj < caja.MemoriasPS.Count()))
                                                                {
                                                                    caja.TopPreset++;
                                                                    caja.MemoriasPS[jj].Enabled = true;
                                                                    caja.MemoriasPS[jj].Sets.Name = _myrcv[i + 1];
                                                                    jj++;
                                                                }
                                                                i += 2;
                                                            }
                                                            else
                                                            {
                                                                // A memory record: the M= token carries the slot
                                                                // number, then LED, name, GAINLOW, GAINHIGH, LILO,
                                                                // LIHI, DELAYms, DanteMute, BASEPRESET, polaritat
                                                                // and Reserved, then six bands of F, FQ, G, Q, O and
                                                                // B, 48 tokens in all.
                                                                if (_myrcv[i].Contains("M="))
                                                                {
                                                                    // -1 until parsed, so a record without a number
                                                                    // fails the slot range check below.
                                                                    int M = -1;
                                                                    try
                                                                    {
                                                                        // Every field is read only while tokens remain, so a
                                                                        // truncated record keeps 0 defaults (and "-" as the
                                                                        // name) instead of throwing.
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i].Split('=')[1], out M);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int LED = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out LED);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    string NameMem = "-";
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            NameMem = _myrcv[i].Trim();
                                                                    }
                                                                    catch { }
                                                                    i++;

                                                                    int GAINLOW = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out GAINLOW);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int GAINHIGH = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out GAINHIGH);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int LILO = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out LILO);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int LIHI = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out LIHI);
                                                                    }
                                                                    catch { }
                                                                    i++;

                                                                    int DELAYms = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out DELAYms);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int DanteMute = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out DanteMute);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int BASEPRESET = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out BASEPRESET);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int polaritat = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out polaritat);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int Reserved = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out Reserved);
                                                                    }
                                                                    catch { }

                                                                    // INICIALIZAR XO
                                                                    i++;
                                                                    int _1_F = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _1_F);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _1_FQ = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _1_FQ);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _1_G = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _1_G);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _1_Q = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _1_Q);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _1_O = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _1_O);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _1_B = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _1_B);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _2_F = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _2_F);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _2_FQ = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _2_FQ);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _2_G = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _2_G);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _2_Q = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _2_Q);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _2_O = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _2_O);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _2_B = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _2_B);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _3_F = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _3_F);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _3_FQ = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _3_FQ);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _3_G = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _3_G);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _3_Q = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _3_Q);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _3_O = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _3_O);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _3_B = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _3_B);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _4_F = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _4_F);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _4_FQ = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _4_FQ);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _4_G = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _4_G);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _4_Q = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _4_Q);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _4_O = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _4_O);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _4_B = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _4_B);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _5_F = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _5_F);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _5_FQ = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _5_FQ);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _5_G = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _5_G);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _5_Q = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _5_Q);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _5_O = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _5_O);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _5_B = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _5_B);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _6_F = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _6_F);
                                                                    }
                                                                    catch { }

                                                                    i++;
                                                                    int _6_FQ = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _6_FQ);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _6_G = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _6_G);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _6_Q = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _6_Q);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _6_O = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _6_O);
                                                                    }
                                                                    catch { }
                                                                    i++;
                                                                    int _6_B = 0;
                                                                    try
                                                                    {
                                                                        if (i < _myrcv.Length)
                                                                            Int32.TryParse(_myrcv[i], out _6_B);
                                                                    }
                                                                    catch { }

                                                                    i++;

                                                                    // The slot must also lie in range of caja.Memorias;
                                                                    // an out-of-range or unnumbered record is skipped
                                                                    // after its tokens are consumed.
                                                                    if ((LED == 1) && (M >= 0) && (M < caja.Memorias.Count())) // Si es buit no fer res
                                                                    {
                                                                        Console.WriteLine(String.Format("M:{0}, {1}, GL:{2},GH:{3},LL:{4},LH:{5},Dms:{6},BP:{7},P:{8},",
                                                                                M, NameMem, GAINLOW, GAINHIGH, LILO, LIHI, DELAYms, BASEPRESET + 1, polaritat));
                            
                                                                        caja.Memorias[M].Enabled = true;
                                                                        caja.Memorias[M].Free = false;
                                                                        caja.Memorias[M].Protect = false;
                                                                        caja.Memorias[M].Sets.Name = NameMem;

                                                                        caja.Memorias[M].Sets.Polarity = polaritat;

                                                                        // Raw gain and limiter numbers are converted by the
                                                                        // Cajas helpers, which also convert the band gains
                                                                        // below.
                                                                        caja.Memorias[M].Sets.GainLowV2 = Cajas.XLAT_GainV2_Decimal(GAINLOW);
                                                                        caja.Memorias[M].Sets.LimiterLowV2 = Cajas.XLAT_LimiterV2_Decimal(LILO);
                                                                        // Hundredths again, so 250 gives 2.5; the distance
                                                                        // value is derived from it by
                                                                        // Cajas.V2_Convertir_Delay_ms_a_mts.
                                                                        caja.Memorias[M].Sets.Delay = (float)DELAYms / 100f;
                                                                        caja.Memorias[M].Sets.Delay_ms = (float)DELAYms / 100f;
                                                                        caja.Memorias[M].Sets.Delay_mts = Cajas.V2_Convertir_Delay_ms_a_mts(caja.Memorias[M].Sets.Delay_ms);
                                                                        // Stored one-based, as elsewhere in this class.
                                                                        caja.Memorias[M].Sets.Preset = BASEPRESET+1;

                                                                        caja.Memorias[M].Sets.SetsV2[0].Filter = (Int32)_1_F;
                                                                        caja.Memorias[M].Sets.SetsV2[0].Fq = (Int32)_1_FQ;
                                                                        caja.Memorias[M].Sets.SetsV2[0].Gain = (double)Cajas.Convert_To_GainEQ((Int32)_1_G);
                                                                        caja.Memorias[M].Sets.SetsV2[0].Order = (Int32)_1_O;
                                                                        // Q arrives in hundredths, so 70 becomes 0.70, and
                                                                        // any nonzero bypass field counts as bypassed.
                                                                        caja.Memorias[M].Sets.SetsV2[0].Q = (Int32)_1_Q / 100d;
                                                                        caja.Memorias[M].Sets.SetsV2[0].Bypass = (_1_B == 0) ? false : true;

                                                                        caja.Memorias[M].Sets.SetsV2[1].Filter = (Int32)_2_F;
                                                                        caja.Memorias[M].Sets.SetsV2[1].Fq = (Int32)_2_FQ;
                                                                        caja.Memorias[M].Sets.SetsV2[1].Gain = (double)Cajas.Convert_To_GainEQ((Int32)_2_G);
                                                                        caja.Memorias[M].Sets.SetsV2[1].Order = (Int32)_2_O;
                                                                        caja.Memorias[M].Sets.SetsV2[1].Q = (Int32)_2_Q / 100d;
                                                                        caja.Memorias[M].Sets.SetsV2[1].Bypass = (_2_B == 0) ? false : true;

                                                                        caja.Memorias[M].Sets.SetsV2[2].Filter = (Int32)_3_F;
                                                                        caja.Memorias[M].Sets.SetsV2[2].Fq = (Int32)_3_FQ;
                                                                        caja.Memorias[M].Sets.SetsV2[2].Gain = (double)Cajas.Convert_To_GainEQ((Int32)_3_G);
                                                                        caja.Memorias[M].Sets.SetsV2[2].Order = (Int32)_3_O;
                                                                        caja.Memorias[M].Sets.SetsV2[2].Q = (Int32)_3_Q / 100d;
                                                                        caja.Memorias[M].Sets.SetsV2[2].Bypass = (_3_B == 0) ? false : true;

                                                                        caja.Memorias[M].Sets.SetsV2[3].Filter = (Int32)_4_F;
                                                                        caja.Memorias[M].Sets.SetsV2[3].Fq = (Int32)_4_FQ;
                                                                        caja.Memorias[M].Sets.SetsV2[3].Gain = (double)Cajas.Convert_To_GainEQ((Int32)_4_G);
                                                                        caja.Memorias[M].Sets.SetsV2[3].Order = (Int32)_4_O;
                                                                        caja.Memorias[M].Sets.SetsV2[3].Q = (Int32)_4_Q / 100d;
                                                                        caja.Memorias[M].Sets.SetsV2[3].Bypass = (_4_B == 0) ? false : true;

                                                                        caja.Memorias[M].Sets.SetsV2[4].Filter = (Int32)_5_F;
                                                                        caja.Memorias[M].Sets.SetsV2[4].Fq = (Int32)_5_FQ;
                                                                        caja.Memorias[M].Sets.SetsV2[4].Gain = (double)Cajas.Convert_To_GainEQ((Int32)_5_G);
                                                                        caja.Memorias[M].Sets.SetsV2[4].Order = (Int32)_5_O;
                                                                        caja.Memorias[M].Sets.SetsV2[4].Q = (Int32)_5_Q / 100d;
                                                                        caja.Memorias[M].Sets.SetsV2[4].Bypass = (_5_B == 0) ? false : true;

                                                                        caja.Memorias[M].Sets.SetsV2[5].Filter = (Int32)_6_F;
                                                                        caja.Memorias[M].Sets.SetsV2[5].Fq = (Int32)_6_FQ;
                                                                        caja.Memorias[M].Sets.SetsV2[5].Gain = (double)Cajas.Convert_To_GainEQ((Int32)_6_G);
                                                                        caja.Memorias[M].Sets.SetsV2[5].Order = (Int32)_6_O;
                                                                        caja.Memorias[M].Sets.SetsV2[5].Q = (Int32)_6_Q / 100d;
                                                                        caja.Memorias[M].Sets.SetsV2[5].Bypass = (_6_B == 0) ? false : true;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    i++;
                                                                }
                                                            }
                                                        }
                                                        // Marks the memory list as read and clears caja.Sync
                                                        // once the listing has been walked.
                                                        caja.MemoriasIdentificadas = 1;
                                                        caja.Sync = 0;
                                                        Activa = true;
                                                        pck_OK = 0;
                                                        ACK = true;
                                                        break;
                                                    case "RPARAM":
                                                        ACK = true;
                                                        Activa = true;
                                                        pck_OK = 0;
                                                        break;
                                                    // These three single-value replies set ACK but leave
                                                    // pck_OK unchanged, so a pending resend still
                                                    // happens when the deadline passes.
                                                    case "12050A00":
                                                        ACK = true;
                                                        Int32.TryParse(_ack[2], out caja.Temp1);
                                                        Activa = true;
                                                        newVars = true;
                                                        break;
                                                    case "12050B00":
                                                        ACK = true;
                                                        Int32.TryParse(_ack[2], out caja.Temp2);
                                                        Activa = true;
                                                        newVars = true;
                                                        break;
                                                    case "12000000":
                                                        ACK = true;
                                                        Int32 pp = 0;
                                                        Int32.TryParse(_ack[2], out pp);
                                                        // Unlike the RDALL tilt text this divides by +2, so
                                                        // 9 gives "4.5°".
                                                        caja.Tilt = "" + (pp / 2) + "." + (((pp & 0x01) == 0) ? 0 : 5) + "°";
                                                        Activa = true;
                                                        newVars = true;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    // Picks up bytes that arrived during decoding so the next pass
                                    // can use them.
                                    if (cSocket.Bytes > 0)
                                    {
                                        _msg = cSocket.CopyFlat(cSocket.Bytes);
                                        cSocket.Purge(cSocket.Bytes);
                                        rcv_cmd += Encoding.UTF8.GetString(_msg, 0, _msg.Length);
                                        Console.WriteLine("A:" + rcv_cmd);
                                    }
                                    // Moves past the current message. The first four characters,
                                    // the current marker, are dropped so it is not found again;
                                    // the next DEV= anywhere in the rest is taken if present,
                                    // otherwise the next ACK=, otherwise the buffer is emptied.
                                    if (rcv_cmd.Contains("DEV=") || rcv_cmd.Contains("ACK="))
                                    {
                                     
                                        string __rcv_cmd = rcv_cmd.Substring(4);
                                        if (__rcv_cmd.Contains("DEV="))
                                        {

                                            rcv_cmd = __rcv_cmd.Substring(__rcv_cmd.IndexOf("DEV="));
                                        }
                                        else
                                        {
                                            if (__rcv_cmd.Contains("ACK="))
                                            {
                                                rcv_cmd = __rcv_cmd.Substring(__rcv_cmd.IndexOf("ACK="));
                                            }
                                            else
                                            {
                                                rcv_cmd = "";
                                                fi_loop = true;
                                            }
                                        }
                                    }
                                    else fi_loop = true;
                                }
                            }
                            // Retry check: runs once per pass even when nothing was received, so
                            // an unanswered frame is resent once its deadline passes.
                            if (DateTime.Now > TimeousSend)
                            {
                                if (pck_OK == 1)
                                {
                                    Command_Retry();
                                }
                            }
                        }
                    }
                }
                // 50 ms pause between passes, also while stopped.
                Thread.Sleep(new TimeSpan(0, 0, 0, 0, 50));
            }
        }

        /// <summary>
        /// Creates the thread only if none exists, then sets the run flags before starting it so
        /// the first pass already reads.
        /// </summary>
        public void StartReadTCP()
        {
            if (ThreadReadTCP == null)
            {
                ThreadReadTCP = new Thread(ControlReadTCP);
            }


            Fase = FASES.Run;
            ThreadReadTCP_Run = true;
            ThreadReadTCP.Start();
        }

        /// <summary>
        /// Clears the run flags, then aborts the thread repeatedly until it is no longer alive and
        /// drops the reference, so StartReadTCP can build a new one.
        /// </summary>
        public void StopReadTCP()
        {
            Fase = FASES.Stop;
            ThreadReadTCP_Run = false;
            if (ThreadReadTCP != null)
            {
                while (ThreadReadTCP.IsAlive == true)
                {
                    ThreadReadTCP.Abort();
                }
                ThreadReadTCP = null;
            }
        }

        /// <summary>
        /// Creates and opens the socket only when none exists; the port given is the literal 1984,
        /// with the mode from MODOUDP.
        /// </summary>
        public void Connect()
        {
            if (cSocket == null)
            {
                cSocket = new TCP_SocketV2(IP, 1984, MODOUDP);
                cSocket.Open();
                Reconnect = false;
            }
        }

        /// <summary>
        /// False until a socket exists, then whatever the socket reports.
        /// </summary>
        public bool Is_Open()
        {
            if (cSocket == null)
            {
                return false;
            }
            else
            {
                return cSocket.IsOpen;
            }
        }

        /// <summary>
        /// Sends or resends the frame in PCK, reconnecting first when the socket looks closed.
        /// Returns true only when the bytes were handed to an open socket.
        /// </summary>
        public bool Command_Retry()
        {
            // Guard against overlapping calls from the reader thread and a sender thread; the
            // skipped call leaves the current deadline in place.
            if (enRetry > 0) {
                Console.WriteLine("{0}!!",enRetry);
                return false;
            }
            enRetry++;
            Console.WriteLine(enRetry);
            // The deadline and pending flag are set before any send, so even a failed attempt is
            // retried by the reader thread after TimeOutCMD seconds.
            TimeousSend = System.DateTime.Now.AddSeconds(TimeOutCMD);
            pck_OK = 1;
            if (cSocket == null)
            {
                // First send without Connect: the socket is created and opened here.
                Connect();
            }
            else
            {


                // IP is copied in case it changed since the socket was created.
                cSocket.IP = IP;
                // UDP: reconnect only when UdpConnect is not 1, the socket is not already trying
                // to open and its inner client exists.
                if (cSocket.ModoUDP == 1)
                {
                    if (cSocket.udpclient != null)
                    {
                        if ((UdpConnect != 1) && (cSocket.TryOpen == false))
                        {
                            if (cSocket.udpclient.Client != null)
                            {
                                cSocket.Reconnect();
                            }
                        }
                    }
                }
                else
                {
                    // TCP: reconnect only when both the client and its inner socket report not
                    // connected and no open attempt is running.
                    if (cSocket.client != null)
                    {
                        if ((cSocket.client.Connected == false) && (cSocket.TryOpen == false))
                        {
                            if (cSocket.client.Client != null && cSocket.client.Client.Connected == false)
                            {
                                cSocket.Reconnect();
                            }
                        }
                    }
                }
            }
            if (cSocket != null)
            {
                if (cSocket.IsOpen)
                {
                    // enRetry is decremented on both exits so the next call is not blocked.
                    cSocket.Write(PCK);
                    enRetry--;
                    Console.WriteLine(enRetry);
                    return true;
                }
            }
            enRetry--;
            Console.WriteLine(enRetry);
            return false;
        }

        /// <summary>
        /// Builds the frame "SN=xx#" + _pck from the next sequence number, stores it in PCK and
        /// sends it through Command_Retry, whose result is returned.
        /// </summary>
        public bool Send_Command(string _pck, bool align = true)
        {
            pck_SN++;
            // Keeps the counter in one byte: 255 + 1 becomes 0.
            pck_SN = pck_SN & 0x0ff;

            // For example pck_SN 26 and body "DES=123#RI=0" give "SN=1A#DES=123#RI=0".
            string pckSN = String.Format("SN={0:X2}#{1}", pck_SN, _pck);
            if (align)
            {
                // Aligned frames are padded to whole 32-byte blocks, always adding one block: 40
                // characters give 1 + 1 = 2 blocks, 64 bytes, and a 32-character frame also takes
                // 64 bytes.
                int bl = pckSN.Length / 32;
                bl++;
                PCK = new byte[bl * 32];
                for (int i = 0; i < PCK.Length; i++)
                {
                    PCK[i] = 0;
                }
                // ASCII encoding turns characters outside ASCII into '?'.
                byte[] PCK_P = System.Text.Encoding.ASCII.GetBytes(pckSN);
                for (int i = 0; i < PCK_P.Length; i++)
                {
                    PCK[i] = PCK_P[i];

                }
            }
            else
            {
                PCK = System.Text.Encoding.ASCII.GetBytes(pckSN);
            }
            try
            {
                // Any exception from Flush is ignored, including the one raised while cSocket is
                // still null; Command_Retry then creates the socket.
                cSocket.Flush();
            }
            catch { }
            return Command_Retry();
        }


        /// <summary>
        /// Same framing as Send_Command with the fixed body "ORG=0", so it consumes a sequence
        /// number and replaces PCK.
        /// </summary>
        public bool Dummy_Command(bool align = true)
        {
            pck_SN++;
            pck_SN = pck_SN & 0x0ff;

            string pckSN = String.Format("SN={0:X2}#ORG=0", pck_SN);
            if (align)
            {
                int bl = pckSN.Length / 32;
                bl++;
                PCK = new byte[bl * 32];
                for (int i = 0; i < PCK.Length; i++)
                {
                    PCK[i] = 0;
                }
                byte[] PCK_P = System.Text.Encoding.ASCII.GetBytes(pckSN);
                for (int i = 0; i < PCK_P.Length; i++)
                {
                    PCK[i] = PCK_P[i];

                }
            }
            else
            {
                PCK = System.Text.Encoding.ASCII.GetBytes(pckSN);
            }
            try
            {
                cSocket.Flush();
            }
            catch { }

            return Command_Retry();
        }


        /// <summary>
        /// Sends caller-built bytes unchanged. The sequence counter still advances although the
        /// bytes do not carry it, so a later ACK=SN check compares against the new value.
        /// </summary>
        public bool CommandBin(byte[] _pck)
        {
            pck_SN++;
            pck_SN = pck_SN & 0x0ff;
            PCK = _pck;
            try
            {
                cSocket.Flush();
            }
            catch { }


            return Command_Retry();
        }



        /// <summary>
        /// Records that caja holds local changes: ReadyUpdate makes Vars_Update_Poll send them and
        /// makes the RDALL handler leave settings alone, and PollGetTimer keeps incoming status
        /// from overwriting them for 500 ms.
        /// </summary>
        public void Vars_Update()
        {
            if (Exclusive)
                return;
            caja.ReadyUpdate = 1;
            caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
        }

        /// <summary>
        /// Queues an EQ command body for the next Vars_Update_Poll and flags a pending update the
        /// same way as Vars_Update.
        /// </summary>
        public void PollSendEQ(string _cmd)
        {
            if (Exclusive)
                return;
            caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
            LastEQ = _cmd;
            RecoveryEQ = _cmd;
            caja.ReadyUpdate = 1;
        
        }
        /// <summary>
        /// Sends the tilt setting at once instead of queueing it. Clearing ReadyUpdate means a
        /// following Vars_Update_Poll sends nothing until Vars_Update or PollSendEQ sets it again.
        /// </summary>
        public void Tilt_Cfg()
        {
            if (Exclusive)
                return;

            string _str="";
            _str = "DES=" + caja.SN + "#";
            _str = _str + "11000000=" +  caja.SetTilt.ToString();
            Send_Command(_str,true);

            caja.ReadyUpdate = 0;
            caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
        }
        /// <summary>
        /// Sends pending local changes, meant to be called repeatedly. A queued EQ command goes out
        /// alone first; the next call waits until caja.PollGetTimer passes (or a WMEM reply) and
        /// clears ReadyNextCMD, and the call after that sends the remaining settings.
        /// </summary>
        public void Vars_Update_Poll()
        {
            if (Exclusive)
                return;
            if (caja.ReadyUpdate == 0)
                return;
            // Waiting after an EQ-only send: once the timer passes the flag is cleared, but this
            // call still returns without sending.
            if (ReadyNextCMD == 1)
            {
                if (DateTime.Now > caja.PollGetTimer)
                {
                    ReadyNextCMD = 0;
                }
                return;
            }

            string _str = "";
            _str = "DES=" + caja.SN + "#";
            // Each key=value pair ends with '#'. The value after the caja.Mute key is sent on
            // every poll.
            _str = _str + "11010000=" + caja.Mute.ToString() + "#";
            // -1 in a Set* field or in caja.Polarity means nothing to send for that value.
            if (caja.SetDanteSource != -1)
            {
                _str = _str + "SETSOURCE=" + caja.SetDanteSource.ToString() + "#";
            }
            if (caja.SetDanteALC != -1)
            {
                _str = _str + "SETALC=" + caja.SetDanteALC.ToString() + "#";
            }
            if (caja.SetLeds != -1)
            {
                _str = _str + "11030001=" + caja.SetLeds.ToString() + "#";
            }
            if (caja.SetEco != -1)
            {
                _str = _str + "11030000=" + caja.SetEco.ToString() + "#";
            }
            if (caja.Polarity != -1)
            {
                _str = _str + "11020100=" + caja.Polarity.ToString() + "#";
            }
            // Scales the value to percent of 48 plus 2, with integer division: 24 gives 2400 / 48
            // + 2 = 52, 48 gives 102 and 0 gives 2. Limiter uses the same formula.
            int a = (caja.Gain * 100) / 48 + 2;
            _str = _str + "11040100=" + a.ToString() + "#";
            a = (caja.Limiter * 100) / 48 + 2;
            _str = _str + "110E0A00=" + a.ToString() + "#";
            // Sent in hundredths, truncated: 1.257 becomes 125.
            int b = ((int)(((float)caja.Delay_mts) * 100.0f));
            _str = _str + "11060101=" + b.ToString() + "#";
            Int32 hi_p = 0;
            // A new base preset is sent zero-based, so BasePreset_New 3 gives PS=2, and the
            // request is cleared once queued.
            if (caja.BasePreset_New != 0)
            {
                
                hi_p = 1;
                _str = _str + "PS=" + (caja.BasePreset_New - 1).ToString();
                caja.BasePreset_New = 0;
                Console.WriteLine("caja.BasePreset_New:" + caja.BasePreset_New.ToString());
            }
            // A new memory is sent as its preset index, memory + TopPreset - 1: with TopPreset 4,
            // memory 2 gives PS=5, which the RDALL handler turns back into memory 2.
            if ((caja.MemoriaSeleccionada_New != 0) && (caja.MemoriaSeleccionada!=caja.MemoriaSeleccionada_New))
            {
                hi_p = 1;
                _str = _str + "PS=" + (caja.MemoriaSeleccionada_New + caja.TopPreset - 1).ToString();
                caja.MemoriaSeleccionada = caja.MemoriaSeleccionada_New;
                caja.MemoriaSeleccionada_New = 0;
                Console.WriteLine("caja.MemoriaSeleccionada_New:" + caja.MemoriaSeleccionada_New.ToString());
            }
            // With an EQ change queued and no preset change, only the EQ command is sent;
            // ReadyUpdate stays 1 and the Set* values stay set so the rest goes out on a later
            // call.
            if ((LastEQ != "") && (hi_p == 0))
            {
                ReadyNextCMD = 1;
                Send_Command(("DES=" + caja.SN + "#" + LastEQ),true);
                LastEQ = "";
                caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
                cSocket.Flush();
                return;
            }

            // Sends the whole settings frame, then clears the one-shot Set* requests. Polarity is
            // not reset, so it is sent again on every poll while it is not -1.
            Send_Command(_str,true);
            caja.SetDanteSource = caja.SetDanteALC = caja.SetLeds = caja.SetEco = -1;
            caja.ReadyUpdate = 0;
            caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
        }

        /// <summary>
        /// Sends a queued LastEQ command directly, without the Exclusive, ReadyUpdate and
        /// ReadyNextCMD checks used by Vars_Update_Poll, and restarts the 500 ms hold on incoming
        /// settings.
        /// </summary>
        public void Vars_Build_Recuperacio()
        {
            string _str = "";
            _str = _str + "11010000=" + caja.Mute.ToString() + "#";
            if (caja.Polarity != -1)
            {
                _str = _str + "11020100=" + caja.Polarity.ToString() + "#";
            }
            int a = (caja.Gain * 100) / 48 + 2;
            _str = _str + "11040100=" + a.ToString() + "#";
            a = (caja.Limiter * 100) / 48 + 2;
            _str = _str + "110E0A00=" + a.ToString() + "#";
            int b = ((int)(((float)caja.Delay_mts) * 100.0f));
            _str = _str + "11060101=" + b.ToString() + "#";
            if (LastEQ != "")
            {
                Send_Command("DES=" + caja.SN + "#" + LastEQ, true);
                LastEQ = "";
                caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
                cSocket.Flush();
                return;
            }
        }

        /// <summary>
        /// Lighter poll that sends only the LEDs and Eco requests. If neither is set, the frame
        /// carries only the DES= prefix.
        /// </summary>
        public void Vars_Update_Poll_Info()
        {
            if (Exclusive)
                return;
            if (caja.ReadyUpdate == 0)
                return;

            string _str = "";
            _str = "DES=" + caja.SN + "#";
            if (caja.SetLeds != -1)
            {
                _str = _str + "11030001=" + caja.SetLeds.ToString() + "#";
            }
            if (caja.SetEco != -1)
            {
                _str = _str + "11030000=" + caja.SetEco.ToString() + "#";
            }
            // The frame is built before this check, but nothing is sent while an EQ-only send is
            // still waiting; the call that sees the timer expire still returns without sending.
            if (ReadyNextCMD == 1)
            {
                if (DateTime.Now > caja.PollGetTimer)
                {
                    ReadyNextCMD = 0;
                }
                return;
            }
            else
            {
                Send_Command(_str,true);
                caja.SetLeds = caja.SetEco = -1;
                caja.ReadyUpdate = 0;
                caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
            }
        }

        /// <summary>
        /// Selects a base preset immediately, one-based: _mem 3 is sent as PS=2. It records the
        /// choice in caja.BasePreset and holds off incoming settings for 500 ms, but does not check
        /// Exclusive.
        /// </summary>
        public void Set_Memoria(int _mem)
        {
            caja.BasePreset = _mem;
            string _str = "";
            _str = "DES=" + caja.SN + "#";
            _str = _str + "PS=" + (_mem - 1).ToString();
            Send_Command(_str, true);
            caja.PollGetTimer = DateTime.Now.AddMilliseconds(500);
        }

        /// <summary>
        /// Turns a request into one DES-addressed frame, for example STATUS into "RDALL=1" and VAC
        /// into "CAPTUREVAC=0". In exclusive mode nothing is sent but true is still returned.
        /// </summary>
        public bool Command(Commands _cmd)
        {
            switch (_cmd)
            {
                case Commands.STATUS:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "RDALL=1", true);
                    }
                    return true;
                case Commands.INFO:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "RINFO=1", true);
                    }
                    return true;
                case Commands.READ_MEMORIAS:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "RMEM=0", true);
                    }
                    return true;
                case Commands.RI:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "RI=0", true);
                    }
                    return true;
                case Commands.IDENTIFY:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "IDENTIFY=0", true);
                    }
                    return true;
                case Commands.SWEEP:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "SWEEP=1", true);
                    }
                    return true;
                case Commands.SWEEPSTOP:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "SWEEP=0", true);
                    }
                    return true;

                case Commands.VAC:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "CAPTUREVAC=0", true);
                    }
                    return true;
            }
            // Reached for DELETE_MEM, which only the two-argument overload handles, and for values
            // outside the enum.
            return false;
        }

        /// <summary>
        /// Only DELETE_MEM is handled here, sending a frame whose value is _mem; other requests
        /// return false without sending.
        /// </summary>
        public bool Command(Commands _cmd, Int32 _mem) {
            switch (_cmd) {
                case Commands.DELETE_MEM:
                    if (Exclusive == false)
                    {
                        Send_Command("DES=" + caja.SN + "#" + "RDALL=" + _mem.ToString(), true);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sends a raw command body addressed to the device, bypassing Exclusive, and returns
        /// whether Command_Retry got the frame onto an open socket.
        /// </summary>
        public bool Command(string _cmd)
        {
            return Send_Command("DES=" + caja.SN + "#" + _cmd, true);
        }

        private static Int32 MIN_PCK = 5;
        private static Int32 POS_CMD = 0;
        private static Int32 POS_DATA = 3;
    }
}
