/*
 * Talks to a DSP unit over a socket using a framed ASCII-hex protocol. Command builds each
 * request, writes it, and records real-time parameter and operand writes in a small retry journal.
 * A request frame is a command byte, two hex length characters, a payload and two hex checksum
 * characters. Parser is polled: it drains the socket buffer, checks each frame's length and
 * checksum, and applies each reply to the shared Cajas.Caja object and to this driver's public
 * state fields. Replies find their journal entry by command byte: an ERR reply resends the entry
 * and a good reply removes it. After each parse pass, expired entries are resent with a timeout
 * that adapts to which timeout has produced the most acknowledgements.
 */
namespace DSP_Studio
{
    using System;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Not thread-aware: Parser, Command and the journaling methods all read and write the same
    /// stack, ACK and caja fields without locking, so they are expected to run on one thread.
    /// </summary>
    public class Driver_NET
    {
        /// <summary>
        /// Request codes go in byte 0 of a frame, and a reply carries the same code with RESPONSE
        /// (0x40) ORed in, so a LINK request 0xA1 is answered by 0xE1. The value 0 is never sent;
        /// the journal uses a command byte of 0 to mark a free slot.
        /// </summary>
        public enum Commands_NET : int
        {
            DESCONOCIDO = 0,
            ACK = (byte)'\x0F',            
            NACK = (byte)'\xF0',
            LINK = (byte)'\xA1',
            SET = (byte)'\xAE',
            VERSION = (byte)'\xAD',
            STATUS = (byte)'\xA3',
            LIST = (byte)'\xA4',
            MEM_DATA = (byte)'\xAF',
            RT_PARAM_W = (byte)'\xA2',
            RT_PARAM_R = (byte)'\xA6',
            RT_OPERAND_W = (byte)'\xA5',
            RT_OPERAND_R = (byte)'\xA7',
            MEM_SAVE = (byte)'\xA8',
            MEM_LOAD = (byte)'\xA9',
            MEM_COPY = (byte)'\xAA',
            MEM_DEL = (byte)'\xAB',
            MEM_REN = (byte)'\xAC',            
        }
    
        /// <summary>
        /// Log written by Command and by the retry path; its file name is built by
        /// GLib.LogFile.LogFile_Timestamp when the driver is constructed.
        /// </summary>
        public GLib.LogFile _logSocket;

        /// <summary>
        /// Shared device model that Parser updates from replies and that Command uses to record
        /// forced mute, standby and memory requests.
        /// </summary>
        public Cajas.Caja caja;
        
        /// <summary>
        /// Set by Open and cleared by Close; Close only closes the socket while this is true.
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// Four-hex-digit value from the last STATUS reply, range 0 to 0xFFFF.
        /// </summary>
        public int Status;
        /// <summary>
        /// Progress marker for memory listing and memory data requests. Parser reads the value 2
        /// and writes 1, 3, 4, 5 or 6 depending on the reply; the other values are set elsewhere.
        /// </summary>
        public byte MemList;
        /// <summary>
        /// Trimmed name from the last LIST entry; starts as "*", the same name that Parser treats
        /// as a free user memory.
        /// </summary>
        public string Memoria;
        /// <summary>
        /// Slot number (0 to 31) decoded from the last LIST entry.
        /// </summary>
        public int MemoriaID;
        /// <summary>
        /// Flag bits of the last LIST entry: 0x80 user memory, 0x40 protected preset, 0x20 in use.
        /// </summary>
        public int MemoriaTipus;
        public byte MemListPos;
        public int MemListPosTop;
        public byte MemListTry;
        public long MemListTimeout;
        /// <summary>
        /// Two-hex-digit value from the last STATUS reply, range 0 to 255.
        /// </summary>
        public int Temp;
        /// <summary>
        /// Set by Parser whenever a recognised reply arrives; nothing in this class clears it.
        /// </summary>
        public bool Activa;
        /// <summary>
        /// Cleared by every send and by a retry; set by a write or memory reply unless its data
        /// starts with "ERR".
        /// </summary>
        public bool ACK;
        public int MemoriaSelect;
        public Port_Socket cSocket;
        /// <summary>
        /// Retry journal of 16 slots; a slot whose cmd is 0 is free.
        /// </summary>
        private Cmd_Journaling_Item[] stack;
        /// <summary>
        /// Histogram of acknowledged journaled writes per timeout: bucket i counts acks received
        /// while jtimeout was 250 * (i + 1). Journaling_Ack fills buckets 0 to 11 and BestTimeOut
        /// reads only 0 to 9.
        /// </summary>
        private int[] estadTimeOut = new int[15];
        /// <summary>
        /// Current wait before a journaled write is retried, compared against values from
        /// Jalvodor.CommonTools.EncodeTick; always a multiple of 250 between 250 and 2500 once set
        /// by BestTimeOut.
        /// </summary>
        public int jtimeout = 250;
        
        /// <summary>
        /// Smallest possible frame: command byte, two length characters and two checksum
        /// characters.
        /// </summary>
        private static int MIN_PCK = 5;
        private static int POS_CMD = 0;
        /// <summary>
        /// Payload offset, just after the command byte and the two length characters.
        /// </summary>
        private static int POS_DATA = 3;
        // Las respuestas llevan el código del comando con el bit 0x40 activo
        private const int RESPONSE = 0x40;

        /// <summary>
        /// Builds the driver without opening the socket; Open must be called before Parser returns
        /// anything but false. Seeding bucket 0 of the histogram with 1 makes BestTimeOut return
        /// 250 until another timeout has collected more acknowledgements.
        /// </summary>
        public Driver_NET(ref Cajas.Caja _caja, string _ip, int _port)
        {
            _logSocket = new GLib.LogFile(GLib.LogFile.LogFile_Timestamp("Socket") + ".log");
            this.caja = _caja;
            Enabled = false;
            Temp = 0;
            Status = 0;
            Activa = false;
            ACK = false;
            Memoria = "*";
            MemoriaID = 0;
            MemoriaTipus = 0;
            MemList = 0;
            MemListTry = 0;
            MemListPos = 0;
            MemListTimeout = 0;
            jtimeout = 250;
            for (int i = 0; i < estadTimeOut.Length; i++) estadTimeOut[i] = 0;
            estadTimeOut[0] = 1;
            // Must run before the first Journaling_Add, Journaling_Ack or Journaling_Timeout, all
            // of which index stack without a null check.
            Inici_Journaling();
            cSocket = new Port_Socket(_ip, _port);
        }

        /// <summary>
        /// Opens the socket and marks the driver enabled; always returns true, whatever
        /// Port_Socket.Open does.
        /// </summary>
        public bool Open()
        {
            Enabled = true;
            cSocket.Open();
            // Inici_Journaling only allocates when stack is null, so entries pending from before a
            // Close are kept and may be retried after reopening.
            Inici_Journaling();
            return true;
        }

        /// <summary>
        /// Closes the socket only if Open was called; calling it twice is harmless and always
        /// returns true.
        /// </summary>
        public bool Close()
        {
            if (Enabled)
            {
                if (cSocket != null) cSocket.Close();
                Enabled = false;
                Inici_Journaling();
            }
            return true;
        }

        /// <summary>
        /// Reads what the socket has buffered and consumes complete frames one at a time, leaving
        /// any partial frame for the next call. The length field holds the frame length minus one,
        /// so a field of "0D" (13) means a 14-byte frame. A frame whose checksum fails is skipped
        /// one byte at a time until a valid frame start lines up. Returns false only when the
        /// socket is not open.
        /// </summary>
        public bool Parser()
        {
            if (!cSocket.IsOpen)
                return false;

            cSocket.PoolRead();
            bool salir = false;
            // Loop ends when fewer than MIN_PCK bytes remain or when the announced frame is not
            // fully buffered yet.
            while (cSocket.Bytes >= MIN_PCK && !salir)
            {
                // Only the first three bytes are needed here, to read the length field; MIN_PCK
                // bytes are available by the loop condition.
                byte[] header = cSocket.CopyFlat(MIN_PCK);
                // VMida returns the length field, which excludes the command byte, hence the +1.
                // For "0D" this gives 14.
                int payLoad = (VMida(ref header) + 1);
                // Incomplete frame: stop and wait for more bytes without purging, so the frame is
                // parsed again on a later call.
                if (payLoad > cSocket.Bytes)
                {
                    salir = true; break;
                }
                byte[] pck = cSocket.CopyFlat(payLoad);                
                // Timestamp stored in caja.UltimaActividad by every handled reply, giving callers
                // the time of the last contact.
                long tActual = Jalvodor.CommonTools.EncodeDateInt(DateTime.Now);
                if (VCheckSum(ref pck))
                {
                    byte[] HardMod = new byte[8];
                    string sHardMod = "";
                    int estado = 0;
                    int memoria = 0;
                    // Unknown command bytes fall through without effect, but the frame is still
                    // purged below.
                    switch (pck[POS_CMD]) {
                        #region LINK - Contestación a PING
                        // Ping reply: the unit is marked active even if the model name is missing;
                        // with 8 data characters the trimmed ASCII name becomes
                        // caja.HardwareModelo.
                        case (byte)Commands_NET.LINK | RESPONSE:                            
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            if (!HasData(pck, 8)) break;
                            System.Array.Copy(pck, POS_DATA, HardMod, 0, 8);
                            sHardMod = System.Text.Encoding.ASCII.GetString(HardMod);
                            string _mod = sHardMod.Trim();
                            caja.HardwareModelo = _mod;
                            caja.Sync = 0;
                            caja.ModeloIdentificado = Cajas.TIPO_CONEXION.NET;
                            break;
                        #endregion
                        #region STATUS
                        // Status reply carries 8 hex characters: four for Status, two for Temp and
                        // two for the selected memory. For example "12AB0305" gives Status 0x12AB
                        // (4779), Temp 3 and MemoriaSelect 5.
                        case (byte)Commands_NET.STATUS | RESPONSE:
                            if (!HasData(pck, 8)) break;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            // Each CharHToByte call yields one nibble; shifting by 12, 8, 4 and 0
                            // assembles a big-endian 16-bit value.
                            int _value = (CharHToByte(pck[POS_DATA])) << 12;
                            _value |= (CharHToByte(pck[POS_DATA + 1]) << 8);
                            _value |= (CharHToByte(pck[POS_DATA + 2]) << 4);
                            _value |= (CharHToByte(pck[POS_DATA + 3]));
                            estado = (CharHToByte(pck[POS_DATA + 4])) << 4;
                            estado |= (CharHToByte(pck[POS_DATA + 5]));
                            memoria = (CharHToByte(pck[POS_DATA + 6])) << 4;
                            memoria |= (CharHToByte(pck[POS_DATA + 7]));
                            Status = _value;
                            Temp = estado;
                            caja.MemoriaSelect = memoria;
                            caja.Sync = 0;
                            break;
                        #endregion
                        #region VERSION
                        // Version reply with four characters. The firmware part copies the first
                        // two characters as-is, and the EEPROM part splits the hex byte from
                        // characters 2 and 3 into two decimal digits. For example "2113" gives
                        // "Firmware v2.1, EEPROM v1.3".
                        case (byte)Commands_NET.VERSION | RESPONSE:
                            if (!HasData(pck, 4)) break;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            int _MN = (CharHToByte(pck[POS_DATA])) << 4;
                            int _SN = (CharHToByte(pck[POS_DATA + 1]));
                            int _EE = (CharHToByte(pck[POS_DATA + 2])) << 4;
                            _EE |= (CharHToByte(pck[POS_DATA + 3]));
                            caja.FirmwareVersion = "Firmware v" + Convert.ToChar(pck[POS_DATA]).ToString() + "." + Convert.ToChar(pck[POS_DATA + 1]).ToString() + ", EEPROM v" + (_EE >> 4).ToString() + "." + (_EE & 0x0F).ToString(); 
                            caja.FirmwareIdentificado = Cajas.TIPO_CONEXION.NET;
                            caja.Sync = 0;
                            break;
                        #endregion
                        #region RT_OPERAND_R
                        // Operand read reply: "ERR" in the first three data characters marks
                        // failure. Otherwise the operand code in data characters 2 and 3 picks the
                        // decoder, and codes not listed are not decoded. This reply type is never
                        // journaled.
                        case (byte)Commands_NET.RT_OPERAND_R | RESPONSE:
                            if (!HasData(pck, 4)) break;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            caja.Sync = 0;
                            ACK = true;
                            #region ACK - El comando se ha ejecutado correctamente
                            if (pck[POS_DATA] == (byte)Convert.ToChar("E") && pck[POS_DATA + 1] == (byte)Convert.ToChar("R") && pck[POS_DATA + 2] == (byte)Convert.ToChar("R"))
                                ACK = false;
                            else
                            {
                                // Operand code as a hex byte, e.g. characters "12" give 0x12,
                                // which takes the 14-character equaliser branch.
                                memoria = (CharHToByte(pck[POS_DATA + 2])) << 4;
                                memoria |= (CharHToByte(pck[POS_DATA + 1 + 2]));
                                int _o1 = 0, _o2 = 0, _o3 = 0;
                                double _val1 = 0, _val2 = 0, _val3 = 0;
                                byte[] _raw = new byte[14];
                                switch (memoria)
                                {
                                    // Operand codes 0x10 to 0x14 carry 14 characters and are read
                                    // by Cajas.Decode_Operand_EQ; the bare break inside skips
                                    // decoding when the frame is shorter.
                                    case 0x10:
                                    case 0x11:
                                    case 0x12:
                                    case 0x13:
                                    case 0x14:
                                        if (!HasData(pck, 14)) break;
                                        System.Array.Copy(pck, POS_DATA, _raw, 0, 14);
                                        sHardMod = System.Text.Encoding.ASCII.GetString(_raw);
                                        Cajas.Decode_Operand_EQ(sHardMod, ref _o1, ref _o2, ref _o3, ref _val1, ref _val2, ref _val3);
                                        break;
                                    // Single-value operands carry 6 characters and are read by
                                    // Cajas.Decode_Operand_Val.
                                    case 0x01:
                                    case 0x50:
                                    case 0x51:
                                    case 0x60:
                                    case 0x61:
                                    case 0x70:
                                    case 0x90:
                                        if (!HasData(pck, 6)) break;
                                        System.Array.Copy(pck, POS_DATA, _raw, 0, 6);
                                        sHardMod = System.Text.Encoding.ASCII.GetString(_raw);
                                        Cajas.Decode_Operand_Val(sHardMod, ref _o1, ref _o2);
                                        break;
                                }
                               
                            }
                            #endregion
                            break;
                        #endregion
                        #region RT_OPERAND_W
                        // Operand write reply. An "ERR" reply makes Journaling_NAck resend the
                        // pending write or drop it after its last attempt. A good reply removes
                        // the journal entry and clears ForceMLCommand, which the MEM_OP_WRITE_MUTE
                        // request sets.
                        case (byte)Commands_NET.RT_OPERAND_W | RESPONSE:
                            if (!HasData(pck, 3)) break;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            ACK = true;
                            if (pck[POS_DATA] == (byte)Convert.ToChar("E") && pck[POS_DATA + 1] == (byte)Convert.ToChar("R") && pck[POS_DATA + 2] == (byte)Convert.ToChar("R"))
                            {
                                ACK = false;
                                Journaling_NAck((byte)Commands_NET.RT_OPERAND_W);
                            }
                            else
                            {
                                Journaling_Ack((byte)Commands_NET.RT_OPERAND_W);
                                caja.ForceMLCommand = false;
                            }
                            break;
                        #endregion
                        #region RT_PARAM_W
                        // Parameter write reply; same ERR and acknowledgement handling as the
                        // operand write reply, without touching the mute flag.
                        case (byte)Commands_NET.RT_PARAM_W | RESPONSE:
                            if (!HasData(pck, 3)) break;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            ACK = true;
                            #region ACK - El comando se ha ejecutado correctamente
                            if (pck[POS_DATA] == (byte)Convert.ToChar("E") && pck[POS_DATA + 1] == (byte)Convert.ToChar("R") && pck[POS_DATA + 2] == (byte)Convert.ToChar("R"))
                            {
                                ACK = false;
                                Journaling_NAck((byte)Commands_NET.RT_PARAM_W);
                            }
                            else
                                Journaling_Ack((byte)Commands_NET.RT_PARAM_W);
                            #endregion
                            break;
                        #endregion
                        #region MEM_DATA
                        // Memory data reply. Either outcome sets MemList to 5 so a waiting caller
                        // can move on, but only a good reply with 120 data characters stores a
                        // memory description.
                        case (byte)Commands_NET.MEM_DATA | RESPONSE:
                            if (!HasData(pck, 3)) break;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            ACK = true;
                            #region ACK - El comando se ha ejecutado correctamente
                            if (pck[POS_DATA] == (byte)Convert.ToChar("E") && pck[POS_DATA + 1] == (byte)Convert.ToChar("R") && pck[POS_DATA + 2] == (byte)Convert.ToChar("R"))
                            {
                                MemList = 5;
                                ACK = false;
                            }
                            else
                            {
                                if (HasData(pck, 2 + 118))
                                {
                                    // Slot index from the first two data characters, kept in 0 to
                                    // 31 by the 0x1F mask: "1A" gives 26, while "25" (0x25) gives
                                    // 5.
                                    int _pos = (CharHToByte(pck[POS_DATA + 1]) | CharHToByte(pck[POS_DATA + 0]) << 4) & 0x1F;
                                    byte[] _raw = new byte[118];
                                    // The 118 characters after the slot index become the raw
                                    // description of that user memory.
                                    System.Array.Copy(pck, POS_DATA + 2, _raw, 0, 118);
                                    caja.Memorias[_pos].RawInfo = System.Text.Encoding.ASCII.GetString(_raw);
                                }
                                MemList = 5;
                            }
                            #endregion
                            break;
                        #endregion
                        #region MEM_SAVE - MEM_COPY - MEM_DEL - MEM_REN
                        // Memory save, copy, delete and rename replies only set ACK; none of these
                        // requests is journaled, so no retry happens on "ERR".
                        case (byte)Commands_NET.MEM_SAVE | RESPONSE:
                        case (byte)Commands_NET.MEM_COPY | RESPONSE:
                        case (byte)Commands_NET.MEM_DEL | RESPONSE:
                        case (byte)Commands_NET.MEM_REN | RESPONSE:
                            if (!HasData(pck, 3)) break;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            ACK = true;
                            if (pck[POS_DATA] == (byte)Convert.ToChar("E") && pck[POS_DATA + 1] == (byte)Convert.ToChar("R") && pck[POS_DATA + 2] == (byte)Convert.ToChar("R"))
                                ACK = false;
                            break;
                        #endregion
                        #region MEM_LOAD
                        // Memory load reply: ForceMemoryCommand, set when the MEM_LOAD request was
                        // built, is cleared before the ERR check, so a failed load is not retried
                        // from this flag either.
                        case (byte)Commands_NET.MEM_LOAD | RESPONSE:
                            if (!HasData(pck, 3)) break;
                            caja.ForceMemoryCommand = false;
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            ACK = true;
                            #region ACK - El comando se ha ejecutado correctamente
                            if (pck[POS_DATA] == (byte)Convert.ToChar("E") && pck[POS_DATA + 1] == (byte)Convert.ToChar("R") && pck[POS_DATA + 2] == (byte)Convert.ToChar("R"))
                                ACK = false;
                            #endregion
                            break;
                        #endregion
                        #region LIST
                        // List reply. An 8-byte frame (three data characters) carries no entry and
                        // moves MemList to 3 or 6. A longer frame describes one memory and moves
                        // MemList to 1 or 4. In both cases the choice depends on whether MemList
                        // was 2 beforehand.
                        case (byte)Commands_NET.LIST | RESPONSE:
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            if (payLoad == 8)
                            {
                                if(MemList == 2)
                                    MemList = 3;
                                else
                                    MemList = 6;

                            }
                            else
                            {
                                // An entry needs two flag and slot characters followed by an
                                // 8-character name.
                                if (!HasData(pck, 2 + 8)) break;
                                memoria = (CharHToByte(pck[POS_DATA + 1]));
                                estado = (CharHToByte(pck[POS_DATA]));
                                // Slot number is the second character's nibble plus bit 0 of the
                                // first character's nibble as bit 4. For example "B5" gives 5 |
                                // 0x10 = 21, while "A5" gives 5.
                                MemoriaID = (CharHToByte(pck[POS_DATA + 1]) | (((CharHToByte(pck[POS_DATA])) << 4) & 0x10));
                                // Flags are the first character's nibble moved to the high half:
                                // 'B' gives 0xB0, meaning user memory (0x80) and in use (0x20).
                                MemoriaTipus = ((CharHToByte(pck[POS_DATA + 0])) << 4);
                                System.Array.Copy(pck, POS_DATA + 2, HardMod, 0, 8);
                                sHardMod = System.Text.Encoding.ASCII.GetString(HardMod);
                                string _mem = sHardMod.Trim();
                                Memoria = _mem.Trim();
                                caja.Sync = 0;
                                if (MemList == 2)
                                    MemList = 1;
                                else
                                    MemList = 4;
                                int _p = MemoriaID & 0x1F;
                                // Flag 0x40 marks a protected preset, recorded in MemoriasPS and
                                // never shown as free.
                                if ((MemoriaTipus & 0x40) == 0x40)
                                {
                                    caja.MemoriasPS[_p].Enabled = true;
                                    caja.MemoriasPS[_p].Sets.Name = Memoria;
                                    caja.MemoriasPS[_p].Pos = MemoriaID;
                                    caja.MemoriasPS[_p].Free = false;
                                    caja.MemoriasPS[_p].Protect = true;
                                }
                                // Flag 0x80 marks a user memory. It is free when its name is "*"
                                // or when the in-use flag 0x20 is clear, and it is never
                                // protected. One entry can set both 0x40 and 0x80 and so update
                                // both tables at the same slot.
                                if ((MemoriaTipus & 0x80) == 0x80)
                                {
                                    caja.Memorias[_p].Enabled = true;
                                    caja.Memorias[_p].Sets.Name = Memoria;
                                    caja.Memorias[_p].Pos = MemoriaID;
                                    if (Memoria == "*")
                                        caja.Memorias[_p].Free = true;
                                    else
                                        caja.Memorias[_p].Free = (((MemoriaTipus & 0x20) == 0x20) ? false : true);
                                    caja.Memorias[_p].Protect = false;
                                }                                
                            }
                            break;
                        #endregion
                        #region SET
                        // Set reply confirms standby or mute, clearing the pending flags that
                        // Command raised for STANDBY_ON, STANDBY_OFF, MUTE_ON and MUTE_OFF.
                        case (byte)Commands_NET.SET | RESPONSE:
                            Activa = true;
                            caja.UltimaActividad = tActual;
                            caja.Sync = 0;
                            caja.ForceSBCommand = false;
                            caja.ForceMuteCommand = false;
                            break;
                        #endregion
                    }
                    // Only reached after a valid checksum, so exactly the parsed frame is removed
                    // and the next frame starts at offset 0.
                    cSocket.Purge(payLoad); // Eliminar los datos que ya se han analizado
                }
                else
                    cSocket.Purge(1); // Si el checksum no es válido, se descarta un byte.
            }
            // Runs once per Parser call, even when no frame arrived, so pending writes are retried
            // on schedule.
            Journaling_Timeout();
            return true;
        }

        #region Common
        /// <summary>
        /// Writes the frame checksum into the last two bytes. The checksum is the byte sum of
        /// everything before them, truncated to 8 bits, as two uppercase hex characters. For a LINK
        /// frame A1 '0' '4' the sum 0xA1 + 0x30 + 0x34 = 0x105 truncates to 0x05, giving "05". The
        /// frame must already be complete, because the sum covers the length field and payload.
        /// </summary>
        private void CheckSum(ref byte[] _pck)
        {
            byte _ch;
            byte[] _chs;
            _ch = _pck[0];
            for (int q = 1; q < (_pck.Length - 2); q++)
                _ch += _pck[q];
            _chs = System.Text.Encoding.ASCII.GetBytes(string.Format("{0:X2}", _ch));
            _pck[_pck.Length - 2] = _chs[0];
            _pck[_pck.Length - 1] = _chs[1];
        }

        /// <summary>
        /// Recomputes the same 8-bit sum over all but the last two bytes and compares it with their
        /// hex value. Lowercase hex is accepted because CharHToByte decodes both cases. Frames
        /// shorter than three bytes are rejected outright.
        /// </summary>
        private bool VCheckSum(ref byte[] _pck)
        {
            if (_pck.Length < 3) return false;
            byte _ch = _pck[0];
            byte _chv;
            for (int q = 1; q < (_pck.Length - 2); q++)
                _ch += _pck[q];
            _chv = (byte)(CharHToByte(_pck[_pck.Length - 2]) << 4);
            _chv += CharHToByte(_pck[_pck.Length - 1]);
            return (_ch == _chv);
        }

        /// <summary>
        /// Converts one ASCII hex digit to 0 to 15. Any other character, including a space or NUL,
        /// yields 0 rather than an error, so malformed fields decode as zeros.
        /// </summary>
        private byte CharHToByte(byte _c)
        {
            int _b = 0;
            if (_c >= 48 && _c <= 57) _b = (_c) - 48;
            if (_c >= 97 && _c <= 102) _b = (_c - 97) + 10;
            if (_c >= 65 && _c <= 70) _b = (_c - 65) + 10;
            return (byte)_b;
        }

        /// <summary>
        /// Converts 0 to 15 to an uppercase ASCII hex digit. Out-of-range values produce '0', which
        /// keeps frames printable.
        /// </summary>
        private byte ByteToCharH(int _v)
        {
            byte _c = (byte)48;
            if (_v >= 0 && _v <= 9) _c = (byte)(48 + _v);
            if (_v >= 10 && _v <= 15) _c = (byte)(65 + (_v - 10));
            return _c;
        }

        /// <summary>
        /// Writes the low four bits of the value as one hex character at the given offset.
        /// </summary>
        private void EncodeNibble(ref byte[] _pck, int _pos, byte _v)
        {
            _pck[_pos] = ByteToCharH(_v & 0xF);
        }

        /// <summary>
        /// Writes a byte as two hex characters, high nibble first: 0xFA becomes "FA". Both offsets
        /// must lie within the array.
        /// </summary>
        private void EncodeByte(ref byte[] _pck, int _pos, byte _v)
        {
            _pck[_pos] = ByteToCharH(((_v >> 4) & 0xF));
            _pck[_pos + 1] = ByteToCharH(_v & 0xF);
        }

        /// <summary>
        /// Writes a 32-bit value as eight hex characters, most significant byte first, e.g.
        /// 0x0102A0FF becomes "0102A0FF".
        /// </summary>
        private void EncodeUInt32(ref byte[] _pck, int _pos, uint _v)
        {
            EncodeByte(ref _pck, _pos, (byte)((_v >> 24) & 0xFF));
            EncodeByte(ref _pck, _pos + 2, (byte)((_v >> 16) & 0xFF));
            EncodeByte(ref _pck, _pos + 4, (byte)((_v >> 8) & 0xFF));
            EncodeByte(ref _pck, _pos + 6, (byte)((_v >> 0) & 0xFF));
        }

        /// <summary>
        /// Reads the length field from characters 1 and 2, e.g. "0D" gives 13, the frame length
        /// minus one.
        /// </summary>
        private int VMida(ref byte[] _pck)
        {
            return (CharHToByte(_pck[1]) << 4) + CharHToByte(_pck[2]);
        }

        /// <summary>
        /// True when the frame holds at least _len bytes from the data offset on. The two checksum
        /// bytes count toward the length, since the frame passed in still includes them.
        /// </summary>
        private bool HasData(byte[] _pck, int _len)
        {
            return _pck.Length >= POS_DATA + _len;
        }
        #endregion

        #region Journaling
        /// <summary>
        /// One pending write: its command byte (0 when free), the exact frame sent, the remaining
        /// attempts and the tick of the last send.
        /// </summary>
        private class Cmd_Journaling_Item
        {
            public byte cmd;
            public byte[] pck;
            public int intent;
            public long time;

            public Cmd_Journaling_Item()
            {
                cmd = 0;
                pck = null;
                intent = 0;
                time = 0;
            }
        }

        /// <summary>
        /// Allocates the 16 journal slots once; later calls leave existing entries untouched.
        /// </summary>
        public void Inici_Journaling()
        {
            if (stack == null)
            {
                stack = new Cmd_Journaling_Item[16];
                for (int i = 0; i < stack.Length; i++)
                    stack[i] = new Cmd_Journaling_Item();
            }
        }

        /// <summary>
        /// Removes the pending entry for this command byte and counts one acknowledgement in the
        /// histogram bucket of the timeout currently in use. Timeouts not listed, such as 3250, are
        /// not counted. Returns false when nothing for that command was pending.
        /// </summary>
        public bool Journaling_Ack(byte _cmd)
        {
            for (int i = 0; i < stack.Length; i++)
            {
                if (stack[i].cmd == _cmd)
                {
                    stack[i].intent = 0;
                    stack[i].time = 0;
                    stack[i].pck = null;
                    stack[i].cmd = 0;
                    switch (jtimeout)
                    {
                        case 250: estadTimeOut[0]++; break;
                        case 500: estadTimeOut[1]++; break;
                        case 750: estadTimeOut[2]++; break;
                        case 1000: estadTimeOut[3]++; break;
                        case 1250: estadTimeOut[4]++; break;
                        case 1500: estadTimeOut[5]++; break;
                        case 1750: estadTimeOut[6]++; break;
                        case 2000: estadTimeOut[7]++; break;
                        case 2250: estadTimeOut[8]++; break;
                        case 2500: estadTimeOut[9]++; break;
                        case 2750: estadTimeOut[10]++; break;
                        case 3000: estadTimeOut[11]++; break;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handles a failed or timed-out write for this command byte by spending one attempt. When
        /// attempts reach zero the entry is dropped. Otherwise the stored frame is sent again with
        /// a fresh timestamp and ACK is cleared. An entry added with 10 attempts is therefore
        /// resent at most 9 times before it is dropped.
        /// </summary>
        public bool Journaling_NAck(byte _cmd)
        {
            for (int i = 0; i < stack.Length; i++)
            {
                if (stack[i].cmd == _cmd)
                {
                    stack[i].intent--;
                    if (stack[i].intent == 0)
                    {
                        stack[i].intent = 0;
                        stack[i].time = 0;
                        stack[i].pck = null;
                        stack[i].cmd = 0;
                        return true;
                    }
                    else
                    {
                        long tc = Jalvodor.CommonTools.EncodeTick(DateTime.Now);
                        stack[i].time = tc;
                        _logSocket.Log("Retry: " + stack[i].cmd.ToString());
                        cSocket.Write(stack[i].pck);
                        ACK = false;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the timeout whose bucket has the most acknowledgements among the first ten (250 to
        /// 2500). Ties go to the shorter timeout because only a strictly greater count moves the
        /// choice. Counts {1, 3, 3, 0, ...} give index 1 and so 500.
        /// </summary>
        private int BestTimeOut()
        {
            int _t = 0;
            for (int i = 0; i < 10; i++)
            {
                if(estadTimeOut[i] > estadTimeOut[_t])
                    _t= i;
            }
            return (250 + _t * 250);
        }

        /// <summary>
        /// Journals only parameter and operand writes; any other command returns true without an
        /// entry. Before storing, the timeout is reset from the histogram. With _opc 0 and an odd
        /// tick it is lowered by one step, but never below 250. Slot choice is: the slot already
        /// holding this command byte, else the first free slot, else the slot with the oldest time.
        /// Each command byte therefore holds at most one slot, and a newer write replaces an
        /// unacknowledged one with a fresh count of 10 attempts.
        /// </summary>
        public bool Journaling_Add(ref byte[] _pck, int _opc = 1)
        {
            long tc = Jalvodor.CommonTools.EncodeTick(DateTime.Now);
            byte _cmd = _pck[0];
            switch (_cmd)
            {
                case ((byte)Commands_NET.RT_PARAM_W):
                case ((byte)Commands_NET.RT_OPERAND_W):
                    jtimeout = BestTimeOut();
                    if (_opc == 0 && (tc & 0x01) == 0x01)
                    {
                        jtimeout -= 250;
                        if (jtimeout <= 250) jtimeout = 250;
                    }
                    _logSocket.Log("Set Timeout: " + jtimeout.ToString());
                    for (int i = 0; i < stack.Length; i++)
                    {
                        if (stack[i].cmd == _cmd)
                        {
                            stack[i].cmd = _cmd;
                            stack[i].intent = 10;
                            stack[i].time = tc;
                            stack[i].pck = _pck;
                            return true;
                        }
                    }
                    for (int i = 0; i < stack.Length; i++)
                    {
                        if (stack[i].cmd == 0)
                        {
                            stack[i].cmd = _cmd;
                            stack[i].intent = 10;
                            stack[i].time = tc;
                            stack[i].pck = _pck;
                            return true;
                        }
                    }
                    // Fallback when no slot matches or is free: the oldest entry is overwritten.
                    // If every time equals the current tick, none is older and false is returned.
                    long tptiempo = tc; int tpid = -1;
                    for (int i = 0; i < stack.Length; i++)
                    {
                        if (stack[i].time < tptiempo) { tptiempo = stack[i].time; tpid = i; }
                    }
                    if (tpid != -1)
                    {
                        stack[tpid].cmd = _cmd;
                        stack[tpid].intent = 10;
                        stack[tpid].time = tc;
                        stack[tpid].pck = _pck;
                        return true;
                    }
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the first occupied slot whose last send is more than jtimeout ticks old and passes
        /// it to Journaling_NAck, which retries or drops it. At most one entry is handled per call,
        /// so other expired entries wait for later Parser passes.
        /// </summary>
        public bool Journaling_Timeout()
        {
            long tc = Jalvodor.CommonTools.EncodeTick(DateTime.Now);
            for (int i = 0; i < stack.Length; i++)
            {
                if (stack[i].cmd != 0 && tc > (stack[i].time + jtimeout))
                {
                    return Journaling_NAck(stack[i].pck[0]);
                }
            }
            return true;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Builds the frame for one device command from the given values, checksums it, sends it
        /// and clears ACK until a reply arrives. Parameter and operand writes are also journaled
        /// for retry. Commands that are not handled return false without sending anything. Each
        /// frame's length field is its size minus one, written as two hex characters at offset 1.
        /// </summary>
        public bool Command(Cajas.Command_DSP _cmd, byte _val, byte _val2, ref byte[] _vars, string _dump)
        {
            byte[] _pck;
            switch (_cmd)
            {
                case Cajas.Command_DSP.LINK:
                    _pck = new byte[5];
                    _pck[0] = (byte)Commands_NET.LINK;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    break;
                case Cajas.Command_DSP.VERSION:
                    _pck = new byte[5];
                    _pck[0] = (byte)Commands_NET.VERSION;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    break;
                case Cajas.Command_DSP.ACK:
                    _pck = new byte[5];
                    _pck[0] = (byte)Commands_NET.ACK;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    break;
                case Cajas.Command_DSP.MEM_LOAD:
                    // 223 is 0xDF, so bit 0x20 of the slot number is cleared before the load
                    // request; the result is also kept in caja.ForceMemory with ForceMemoryCommand
                    // set until the load reply arrives.
                    uint _mem = ((uint)(_val & 223));
                    caja.ForceMemory = (byte)(_mem);
                    caja.ForceMemoryCommand = true;

                    _pck = new byte[7];
                    _pck[0] = (byte)Commands_NET.MEM_LOAD;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, (byte)(_mem));
                    break;
                case Cajas.Command_DSP.MEM_DEL:
                    _pck = new byte[7];
                    _pck[0] = (byte)Commands_NET.MEM_DEL;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    // Delete and save address user memories, so bit 0x80 is set on the slot
                    // number: slot 5 is sent as "85".
                    EncodeByte(ref _pck, 3, (byte)(_val | 0x80));
                    break;
                case Cajas.Command_DSP.MEM_SAVE:
                    _pck = new byte[7];
                    _pck[0] = (byte)Commands_NET.MEM_SAVE;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, (byte)(_val | 0x80));
                    break;
                case Cajas.Command_DSP.MEM_COPY:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.MEM_COPY;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    // Copy sends the source slot unchanged and the destination with bit 0x80 set;
                    // the 9-byte frame holds both as hex pairs.
                    EncodeByte(ref _pck, 3, _val);
                    EncodeByte(ref _pck, 5, (byte)(_val2 | 0x80));
                    break;
                case Cajas.Command_DSP.MEM_REN:
                    // Rename frame: slot at offset 3, then exactly 8 name characters. Shorter
                    // names are padded with spaces and longer ones are cut to 8; the whole frame
                    // is 3 + 2 + 8 + 2 = 15 bytes.
                    _pck = new byte[15];
                    _pck[0] = (byte)Commands_NET.MEM_REN;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, (byte)(_val | 0x80));
                    for (int i = 0; i < 8; i++)
                    {
                        if (i < _dump.Length) _pck[5 + i] = (byte)_dump[i];
                        else _pck[5 + i] = 0x20;
                    }
                    break;
                case Cajas.Command_DSP.MEM_LIST:
                    _pck = new byte[7];
                    _pck[0] = (byte)Commands_NET.LIST;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, _val);
                    break;
                case Cajas.Command_DSP.MEM_OP_READ:
                    _pck = new byte[7];
                    _pck[0] = (byte)Commands_NET.RT_OPERAND_R;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, _val);
                    break;
                case Cajas.Command_DSP.MEM_OP_WRITE:
                    // 17-byte operand write carrying only the operand code; the payload after
                    // offset 4 stays as zero bytes.
                    _pck = new byte[17];
                    _pck[0] = (byte)Commands_NET.RT_OPERAND_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, _val);
                    break;
                case Cajas.Command_DSP.MEM_OP_WRITE_EQ1:
                case Cajas.Command_DSP.MEM_OP_WRITE_EQ2:
                case Cajas.Command_DSP.MEM_OP_WRITE_EQ3:
                case Cajas.Command_DSP.MEM_OP_WRITE_EQ4:
                case Cajas.Command_DSP.MEM_OP_WRITE_EQ5:
                    _pck = new byte[17];
                    _pck[0] = (byte)Commands_NET.RT_OPERAND_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    // Converts the command's numeric enum value into an operand code: 25 becomes
                    // 0x10 and 27 becomes 0x12. Up to 10 characters of _dump follow at offset 5.
                    EncodeByte(ref _pck, 3, (byte)(((((int)_cmd) - 25) + 0x10)));
                    for (int i = 0; i < _dump.Length && i < 10; i++)
                    {
                        _pck[5 + i] = (byte)_dump[i];
                    }
                    break;
                case Cajas.Command_DSP.MEM_OP_WRITE_GAINL:
                case Cajas.Command_DSP.MEM_OP_WRITE_GAINH:
                case Cajas.Command_DSP.MEM_OP_WRITE_LIML:
                case Cajas.Command_DSP.MEM_OP_WRITE_LIMH:
                case Cajas.Command_DSP.MEM_OP_WRITE_DELAY:
                case Cajas.Command_DSP.MEM_OP_WRITE_POLARITY:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_OPERAND_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    // These operand writes carry a ready-made 4-character operand text from _dump
                    // directly after the length field.
                    for (int i = 0; i < _dump.Length && i < 4; i++)
                    {
                        _pck[3 + i] = (byte)_dump[i];
                    }
                    break;
                case Cajas.Command_DSP.MEM_OP_WRITE_PRESET:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_OPERAND_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    for (int i = 0; i < _dump.Length && i < 4; i++)
                    {
                        _pck[3 + i] = (byte)_dump[i];
                    }
                    break;
                case Cajas.Command_DSP.MEM_OP_WRITE_MUTE:
                    // Mute operand write. The finished frame is checksummed early and kept in
                    // caja.ForceML, with ForceMLCommand set until the operand write reply clears
                    // it. The common CheckSum below recomputes the same value.
                    caja.ForceMLCommand = true;
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_OPERAND_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    for (int i = 0; i < _dump.Length && i < 4; i++)
                    {
                        _pck[3 + i] = (byte)_dump[i];
                    }
                    CheckSum(ref _pck);
                    caja.ForceML = _pck;
                    break;
                case Cajas.Command_DSP.STANDBY_ON:
                    // Standby requests are a one-character SET payload ('5' on, '1' off);
                    // ForceSBCommand stays set until the SET reply arrives.
                    caja.ForceSB = true;
                    caja.ForceSBCommand = true;
                    _pck = new byte[6];
                    _pck[0] = (byte)Commands_NET.SET;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    _pck[3] = (byte)'5';
                    break;
                case Cajas.Command_DSP.STANDBY_OFF:
                    caja.ForceSB = false;
                    caja.ForceSBCommand = true;
                    _pck = new byte[6];
                    _pck[0] = (byte)Commands_NET.SET;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    _pck[3] = (byte)'1';
                    break;
                case Cajas.Command_DSP.MEM_DATA:
                    _pck = new byte[7];
                    _pck[0] = (byte)Commands_NET.MEM_DATA;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, _val);
                    break;
                // Mute requests reuse the SET frame with payload 'A' on or '2' off, tracked by
                // ForceMuteCommand until the SET reply.
                case Cajas.Command_DSP.MUTE_ON:
                    caja.ForceMute = true;
                    caja.ForceMuteCommand = true;
                    _pck = new byte[6];
                    _pck[0] = (byte)Commands_NET.SET;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    _pck[3] = (byte)'A';
                    break;
                case Cajas.Command_DSP.MUTE_OFF:
                    caja.ForceMute = false;
                    caja.ForceMuteCommand = true;
                    _pck = new byte[6];
                    _pck[0] = (byte)Commands_NET.SET;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    _pck[3] = (byte)'2';
                    break;
                case Cajas.Command_DSP.NACK:
                    _pck = new byte[5];
                    _pck[0] = (byte)Commands_NET.NACK;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    break;
                case Cajas.Command_DSP.PING:
                    _pck = new byte[5];
                    _pck[0] = (byte)Commands_NET.LINK;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    break;
                case Cajas.Command_DSP.STATUS:
                    _pck = new byte[5];
                    _pck[0] = (byte)Commands_NET.STATUS;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    break;
                // Channel mute parameter: code "F0" followed by three characters, one per mute.
                // Only the addressed position carries '1' + _val, so _val 1 sends '2' there. The
                // frame is 3 + 2 + 3 + 2 = 10 bytes.
                case Cajas.Command_DSP.MUTE1_DSP:
                    _pck = new byte[10];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xF0);
                    _pck[5] = (byte)('1' + _val); // MUTE 1
                    _pck[6] = 0x30;
                    _pck[7] = 0x30;
                    break;
                case Cajas.Command_DSP.MUTE2_DSP:
                    _pck = new byte[10];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xF0);
                    _pck[5] = 0x30;
                    _pck[6] = (byte)('1' + _val); // MUTE 2
                    _pck[7] = 0x30;
                    break;
                case Cajas.Command_DSP.MUTE3_DSP:
                    _pck = new byte[10];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xF0);
                    _pck[5] = 0x30;
                    _pck[6] = 0x30;
                    _pck[7] = (byte)('1' + _val); // MUTE 3
                    break;
                case Cajas.Command_DSP.PRESET_DSP:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_OPERAND_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    // Preset selection is sent as an operand write whose text comes from
                    // Cajas.Encode_Operand_Val; at most its first 4 characters fit.
                    string _tpv = Cajas.Encode_Operand_Val(1, _val);
                    for (int i = 0; i < _tpv.Length && i < 4; i++)
                    {
                        _pck[3 + i] = (byte)_tpv[i];
                    }
                    break;
                case Cajas.Command_DSP.POLARITY_DSP:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    // Single-value parameters send a code byte and a value byte as two hex pairs:
                    // polarity uses code 0x01, delay 0xFA and the limiters 0xD6 and 0xD7. For
                    // example, delay 10 is sent as "FA0A".
                    EncodeByte(ref _pck, 3, 0x01);
                    EncodeByte(ref _pck, 5, _val);
                    break;
                case Cajas.Command_DSP.DELAY_DSP:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xFA);
                    EncodeByte(ref _pck, 5, _val);
                    break;
                case Cajas.Command_DSP.LIM1_DSP:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xD6);
                    EncodeByte(ref _pck, 5, _val);
                    break;
                case Cajas.Command_DSP.LIM2_DSP:
                    _pck = new byte[9];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xD7);
                    EncodeByte(ref _pck, 5, _val);
                    break;
                case Cajas.Command_DSP.VOLC1_DSP:
                    // The initializer's length and code fields are overwritten by the EncodeByte
                    // calls below; 0xA2 at offset 0 is the parameter write code. Volume channel 1
                    // uses parameter code 0xF2 and channel 2 uses 0xF4.
                    _pck = new byte[9] { 0xA2, 0x30, 0x38, 0x30, 0x30, 0x30, 0x30, 0x00, 0x00 };
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xF2);
                    EncodeByte(ref _pck, 5, _val);
                    break;
                case Cajas.Command_DSP.VOLC2_DSP:
                    _pck = new byte[9] { 0xA2, 0x00, 0x00, 0x30, 0x30, 0x30, 0x30, 0x00, 0x00 };
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    EncodeByte(ref _pck, 3, 0xF4);
                    EncodeByte(ref _pck, 5, _val);
                    break;
                case Cajas.Command_DSP.EQ1_DSP:
                case Cajas.Command_DSP.EQ2_DSP:
                case Cajas.Command_DSP.EQ3_DSP:
                case Cajas.Command_DSP.EQ4_DSP:
                case Cajas.Command_DSP.EQ5_DSP:
                    // Equaliser parameter frame of 47 bytes. The sub-code character is sent as the
                    // hex of its ASCII value, so '4' (0x34) appears as "34". _dump fills from
                    // offset 5, and the last two bytes are then overwritten by the checksum.
                    _pck = new byte[47];
                    _pck[0] = (byte)Commands_NET.RT_PARAM_W;
                    EncodeByte(ref _pck, 1, (byte)(_pck.Length - 1));
                    byte _cmdsub = (byte)'4';
                    switch (_cmd)
                    {
                        case Cajas.Command_DSP.EQ1_DSP:
                            _cmdsub = (byte)'4';
                            break;
                        case Cajas.Command_DSP.EQ2_DSP:
                            _cmdsub = (byte)'5';
                            break;
                        case Cajas.Command_DSP.EQ3_DSP:
                            _cmdsub = (byte)'6';
                            break;
                        case Cajas.Command_DSP.EQ4_DSP:
                            _cmdsub = (byte)'7';
                            break;
                        case Cajas.Command_DSP.EQ5_DSP:
                            _cmdsub = (byte)'Z';
                            break;
                    }
                    EncodeByte(ref _pck, 3, _cmdsub);                     
                    for (int i = 0; i < _dump.Length; i++) _pck[5 + i] = (byte)_dump[i];
                    break;
                default:
                    return false;
            }
            // Checksum goes in last, after all fields are set, since it covers the whole frame.
            CheckSum(ref _pck);
            cSocket.Write(_pck);
            _logSocket.Log(_cmd.ToString());
            // Cleared before the reply can be parsed, so a caller watching ACK sees only the
            // answer to this request.
            ACK = false;
            // STATUS is passed with _opc 0, but Journaling_Add ignores commands other than
            // parameter and operand writes.
            if (_cmd == Cajas.Command_DSP.STATUS)
                Journaling_Add(ref _pck, 0);
            else
                Journaling_Add(ref _pck, 1);
            return true;
        }

        /// <summary>
        /// Sends a frame the caller has already built and checksummed, such as the one kept in
        /// caja.ForceML, without changing it. The frame is journaled when its first byte is a
        /// parameter or operand write code.
        /// </summary>
        public bool Command(byte[] _pck)
        {
            cSocket.Write(_pck);
            _logSocket.Log(_pck.ToString());
            ACK = false;
            Journaling_Add(ref _pck, 1);
            return true;
        }

        /// <summary>
        /// Convenience overloads fill unused arguments with zero values, an empty byte array and a
        /// null dump string before calling the full Command.
        /// </summary>
        public bool Command(Cajas.Command_DSP _cmd)
        {
            byte[] _cdump = new byte[0];
            return Command(_cmd, 0, 0, ref _cdump, null);
        }

        public bool Command(Cajas.Command_DSP _cmd, byte _val)
        {
            byte[] _cdump = new byte[0];
            return Command(_cmd, _val, 0, ref _cdump, null);
        }

        public bool Command(Cajas.Command_DSP _cmd, byte _val, byte _val2)
        {
            byte[] _cdump = new byte[0];
            return Command(_cmd, _val, _val2, ref _cdump, null);
        }

        public bool Command(Cajas.Command_DSP _cmd, ref byte[] _vars)
        {
            return Command(_cmd, 0, 0, ref _vars, null);
        }

        public bool Command(Cajas.Command_DSP _cmd, string _dump)
        {
            byte[] _cdump = new byte[0];
            return Command(_cmd, 0, 0, ref _cdump, _dump);
        }

        public bool Command(Cajas.Command_DSP _cmd, byte _val, string _dump)
        {
            byte[] _cdump = new byte[0];
            return Command(_cmd, _val, 0, ref _cdump, _dump);
        }
        #endregion
    }
}
