using System;
using Jalvodor;

namespace DSP_Studio
{
    public partial class Cajas
    {
        /// <summary>
        /// Identification state a NET unit's reply sets (see Refresh_NETV1): 2 = answered.
        /// </summary>
        public static class TIPO_CONEXION
        {
            public const int NET = 2;
        }

        /// <summary>
        /// A dotted IPv4 address: four parts of 1 to 3 digits, each 0..255, spaces around a part
        /// allowed. "192.168.1.10" and "192.168.001.010" are valid, "192.168.1" and "1.2.3.256" not.
        /// </summary>
        public static bool IP_Valid(string _ip)
        {
            if (_ip == null) return false;
            string[] parts = _ip.Split('.');
            if (parts.Length != 4) return false;
            foreach (string p in parts)
            {
                string t = p.Trim();
                if (t.Length < 1 || t.Length > 3) return false;
                foreach (char c in t) if (c < '0' || c > '9') return false;
                if (Convert.ToInt32(t) > 255) return false;
            }
            return true;
        }

        /// <summary>
        /// The address of a valid IP_Valid text in the form units are stored and announced in:
        /// no spaces, no leading zeros ("192.168.001.010 " gives "192.168.1.10").
        /// </summary>
        public static string IP_Format(string _ip)
        {
            string[] parts = _ip.Split('.');
            for (int i = 0; i < parts.Length; i++) parts[i] = Convert.ToInt32(parts[i].Trim()).ToString();
            return string.Join(".", parts);
        }

        /// <summary>
        /// Frees a NET2 memory slot: writes the curve of _v with its values under _name, marked not
        /// active (as DSP_Update_MemoriaV2_BG does for a "*" memory).
        /// </summary>
        public String SaveV2_MEM(EqualizerV2 _v, int _num, String _name)
        {
            return SaveV2_MEM(_v, _num, _name, _v.BasePreset, (int)_v.Gain, _v.Mute, (int)_v.Limiter, _v.Delay_ms, _v.Delay_mts, _v.Polarity, 0);
        }

        /// <summary>
        /// A NET2 memory as it is kept (name, bands, base preset, gain, limiter, delay, polarity),
        /// written active into slot _num (1-based); _v takes its bands.
        /// </summary>
        public String SaveV2_MEM(EqualizerV2 _v, int _num, SetsEQ _s)
        {
            for (int i = 0; i < 6; i++) _v.eq[i] = (SetEQV2)_s.SetsV2[i].Clone();
            return SaveV2_MEM(_v, _num, _s.Name, _s.Preset - 1, XLAT_GainV2(_s.GainLowV2), _s.GainMuteLow, XLAT_LimiterV2(_s.LimiterLowV2), _s.Delay_ms, _s.Delay_mts, _s.Polarity);
        }

        /// <summary>
        /// The poll MainForm.pullCOMM runs every 50 ms. Each unit with an address gets the driver its
        /// Driver names, opened once: "NET" a Driver_NET on config.net_socket, pumped by Parser and
        /// Refresh_NETV1; "NET2" a Driver_NET2 on 1984 (UDP for Dante units), run by Refresh_NETV2. A
        /// unit that lost its address has its driver closed. A unit Control_V2 found is handed on
        /// with the model it announced, so that it can be assigned to a tile of that model.
        /// </summary>
        public void Control()
        {
            for (int _hid = 0; _hid < MAX_CAJAS; _hid++)
            {
                Caja c = cajas[_hid];
                if (c.Hardware_ID == "0")
                {
                    if (c.Drv_NET != null) { c.Drv_NET.Close(); c.Drv_NET = null; }
                    if (c.Drv_NETV2 != null) { c.Drv_NETV2.Close(); c.Drv_NETV2 = null; }
                    continue;
                }
                switch (c.Driver)
                {
                    case "NET":
                        if (c.Drv_NET == null)
                        {
                            // The link counts its 30 s of silence from its opening.
                            c.Drv_NET = new Driver_NET(ref cajas[_hid], c.Hardware_ID, config.net_socket);
                            c.Drv_NET.jtimeout = jtimeout;
                            c.UltimaActividad = CommonTools.EncodeDateInt(DateTime.Now);
                            c.Connect = 0;
                            c.Drv_NET.Open();
                        }
                        c.Drv_NET.Parser();
                        Refresh_NETV1(_hid);
                        break;
                    case "NET2":
                        if (c.Drv_NETV2 == null)
                        {
                            c.Drv_NETV2 = new Driver_NET2(_hid, ref cajas[_hid], c.Hardware_ID, 1984, c.Dante);
                            c.Connect = 0;
                            c.Drv_NETV2.Open();
                        }
                        Refresh_NETV2(_hid);
                        break;
                }
            }
            for (int _d = 0; _d < cajasDetect.Length; _d++)
            {
                if (cajasDetect[_d].Hardware_ID != "0" && cajasDetect[_d].Itentificando && cajasDetect[_d].ModeloIdentificado == 3)
                {
                    cajasDetect[_d].Model = cajasDetect[_d].HardwareModelo;
                    cajasDetect[_d].Itentificando = false;
                }
            }
        }

        /// <summary>
        /// The pending request of a read step of a NET unit (model, firmware, list, operands) goes
        /// out once a second, timed from MemListTimeout (0: at once), until its answer comes
        /// (Driver_NET.Parser). After MemListTry requests the step goes back to 0, and
        /// Refresh_NETV1 starts it over.
        /// </summary>
        private void Control_Read(int _hid, Command_DSP _cmd, int _val, ref int _paso)
        {
            Driver_NET d = cajas[_hid].Drv_NET;
            long _ahora = CommonTools.EncodeDateInt(DateTime.Now);
            if (CommonTools.EncodeDateDifInt(_ahora, d.MemListTimeout) == 0) return;
            if (d.MemListTry == 0)
            {
                _paso = 0;
                cajas[_hid].Itentificando = false;
                d.MemList = 0;
                d.MemListTry = 3;
                return;
            }
            d.MemListTry--;
            d.MemListTimeout = _ahora;
            d.Command(_cmd, (byte)_val);
        }

        public void Control_Version_Read(int _hid)
        {
            Control_Read(_hid, Command_DSP.VERSION, 0, ref cajas[_hid].FirmwareIdentificado);
        }

        public void Control_Modelo_Read(int _hid)
        {
            Control_Read(_hid, Command_DSP.LINK, 0, ref cajas[_hid].ModeloIdentificado);
        }

        /// <summary>
        /// The memory list of a NET unit: LIST of each preset (0x40 | n, n from 1 as the presets
        /// panel and cabinets.models number them) until the unit answers the end of the bank, then
        /// of each memory (0x80 | n), 32 at most each. Driver_NET.Parser puts the entries in
        /// MemoriasPS and Memorias and sets MemList 4 (entry) or 6 (end); 7 waits.
        /// </summary>
        public void Control_MemList(int _hid)
        {
            Driver_NET d = cajas[_hid].Drv_NET;
            switch (d.MemList)
            {
                case 7:
                    Control_Read(_hid, Command_DSP.MEM_LIST, d.MemListPos, ref cajas[_hid].MemoriasIdentificadas);
                    return;
                case 4:
                case 6:
                    if (d.MemList == 4 && (d.MemListPos & 0x1F) < 0x1F)
                    {
                        d.MemListPos++;
                        break;
                    }
                    if (d.MemListPos >= 0x80)
                    {
                        d.MemList = 0;
                        d.MemListTry = 3;
                        d.MemListTimeout = 0;
                        cajas[_hid].MemoriasIdentificadas = 2;
                        return;
                    }
                    d.MemListPos = 0x80;
                    break;
                default:
                    d.MemListPos = 0x41;
                    break;
            }
            d.MemList = 7;
            d.MemListTry = 3;
            d.MemListTimeout = 0;
            Control_Read(_hid, Command_DSP.MEM_LIST, d.MemListPos, ref cajas[_hid].MemoriasIdentificadas);
        }

        /// <summary>
        /// Reads the settings of the memories of a NET unit, from MemListPos up to MemListPosTop
        /// (Refresh_NETV1: all, from MemList 2; Solicitar_Actualizar_Operandos: one, from 4). In 2
        /// the memory is listed (1 an entry, 3 the end); a used one is read with MEM_DATA in 4 (5 its
        /// answer), and Decode_Operand_Mem puts its data in its Sets.
        /// </summary>
        public void Control_OperandRead(int _hid)
        {
            Caja c = cajas[_hid];
            Driver_NET d = c.Drv_NET;
            switch (d.MemList)
            {
                case 2:
                    Control_Read(_hid, Command_DSP.MEM_LIST, 0x80 | d.MemListPos, ref c.OperandosIdentificados);
                    return;
                case 4:
                    Control_Read(_hid, Command_DSP.MEM_DATA, 0x80 | d.MemListPos, ref c.OperandosIdentificados);
                    return;
                case 1:
                    if (!c.Memorias[d.MemListPos & 0x1F].Free)
                    {
                        d.MemList = 4;
                        d.MemListTry = 3;
                        d.MemListTimeout = 0;
                        return;
                    }
                    break;
                case 5:
                    Memoria_Caja m = c.Memorias[d.MemListPos & 0x1F];
                    if (m.RawInfo != null) Decode_Operand_Mem(m.RawInfo, ref m.Sets);
                    break;
                case 3:
                    d.MemListPos = (byte)c.Memorias.Length;
                    break;
                default:
                    // A driver opened again in the middle of the walk starts it over.
                    c.OperandosIdentificados = 0;
                    c.Itentificando = false;
                    d.MemListTry = 3;
                    return;
            }
            d.MemListPos++;
            d.MemListTry = 3;
            d.MemListTimeout = 0;
            if (d.MemListPos > d.MemListPosTop || d.MemListPos >= c.Memorias.Length)
            {
                d.MemList = 0;
                c.OperandosIdentificados = 2;
                return;
            }
            d.MemList = 2;
        }

        /// <summary>
        /// Sends to a NET unit the edit memory Sync_Group gave it (SyncMem), one value a tick: from
        /// phase 0 the five EQ bands and the preset, then, as from phase 10, gains, limiters, delay,
        /// polarity and mutes, as the editors send them.
        /// </summary>
        public void Control_SyncEdit(int _hid)
        {
            Caja c = cajas[_hid];
            if (!c.SyncMem || c.Suspend) return;
            SetsEQ s = c.MemoriaEdit.Sets;
            Driver_NET d = c.Drv_NET;
            int f = c.SyncMemFase++;
            switch (f)
            {
                case 0: case 1: case 2: case 3: case 4:
                    string p = "";
                    for (int i = 1; i <= 5; i++) p += DecToHex(s.Sets[f].AB_Array[i] * Math.Pow(2, 23) * (i < 3 ? -1 : 1)).PadLeft(8, '0');
                    d.Command((Command_DSP)((int)Command_DSP.EQ1_DSP + f), p);
                    break;
                case 5:
                    d.Command(Command_DSP.MEM_OP_WRITE_PRESET, Encode_Operand_Val(0x01, s.Preset | 64));
                    c.SyncMemFase = 10;
                    break;
                case 10: d.Command(Command_DSP.VOLC1_DSP, (byte)XLAT_Gain(s.GainLow)); break;
                case 11: d.Command(Command_DSP.VOLC2_DSP, (byte)XLAT_Gain(s.GainHigh)); break;
                case 12: d.Command(Command_DSP.LIM1_DSP, (byte)XLAT_Limiter(s.LimiterLow)); break;
                case 13: d.Command(Command_DSP.LIM2_DSP, (byte)XLAT_Limiter(s.LimiterHigh)); break;
                case 14:
                    d.Command(Command_DSP.DELAY_DSP, (byte)XLAT_Delay(s.Delay));
                    d.Command(Command_DSP.MEM_OP_WRITE_DELAY, Encode_Operand_Val(0x70, XLAT_Delay(s.Delay)));
                    break;
                case 15:
                    d.Command(Command_DSP.POLARITY_DSP, (byte)s.Polarity);
                    d.Command(Command_DSP.MEM_OP_WRITE_POLARITY, Encode_Operand_Val(0x90, s.Polarity));
                    break;
                default:
                    d.Command(Command_DSP.MUTE1_DSP, (byte)s.GainMuteLow);
                    d.Command(Command_DSP.MUTE2_DSP, (byte)s.GainMuteHigh);
                    d.Command(Command_DSP.MEM_OP_WRITE_MUTE, Encode_Operand_Val(0x80, (s.GainMuteHigh << 2) | s.GainMuteLow));
                    c.SyncMem = false;
                    break;
            }
        }

        /// <summary>
        /// Marks each memory of unit _hid that equals the disk copy (the project) of unit _pos as
        /// in sync with disk, over the memories a project keeps (Save: 1..31 for NET, 0..30 else).
        /// For a NET unit MemoriasSync tells whether all are; a NET2 unit has it from
        /// MemoriaEdit_Sincronizar.
        /// </summary>
        public void Memorias_Sincronizar(int _hid, int _pos)
        {
            int n0 = (cajas[_hid].Driver == "NET") ? 1 : 0;
            bool _todas = true;
            for (int n = n0; n < n0 + MAX_MEMORIAS - 1; n++)
            {
                cajas[_hid].Memorias[n].SyncDisk = Firma(_hid, cajas[_hid].Memorias[n]) == Firma(_hid, cajas[_pos].MemoriasDisk[n]);
                _todas &= cajas[_hid].Memorias[n].SyncDisk;
            }
            if (cajas[_hid].Driver == "NET") cajas[_hid].MemoriasSync = _todas;
        }

        /// <summary>
        /// The values of a memory that a project file keeps, as one text; every free memory is "*".
        /// </summary>
        private string Firma(int _hid, Memoria_Caja _m)
        {
            if (_m.Free) return "*";
            SetsEQ s = _m.Sets;
            string f = String.Join("|", s.Name, s.Preset, s.Polarity, s.Delay, s.GainLow, s.GainHigh, s.GainMuteLow, s.GainMuteHigh, s.LimiterLow, s.LimiterHigh);
            if (cajas[_hid].Driver == "NET")
                foreach (SetEQ b in s.Sets) f += String.Join(",", "", b.Filter, b.Fq, b.Gain, b.Q, b.Order, b.Bypass);
            else
                foreach (SetEQV2 b in s.SetsV2) f += String.Join(",", "", b.Filter, b.Fq, b.Gain, b.Q, b.Order, b.Bypass);
            return f;
        }

        private static void Copiar_Memorias(Memoria_Caja[] _dst, Memoria_Caja[] _src)
        {
            for (int n = 0; n < _dst.Length; n++)
            {
                _dst[n].Sets = (SetsEQ)_src[n].Sets.Clone();
                _dst[n].Free = _src[n].Free;
            }
        }

        /// <summary>
        /// A unit linked to _src takes its memories.
        /// </summary>
        public void Memorias_Sincronizar_Copy(int _dst, int _src)
        {
            Copiar_Memorias(cajas[_dst].Memorias, cajas[_src].Memorias);
            Memorias_Sincronizar(_dst, _dst);
        }

        /// <summary>
        /// A unit linked to _src takes its project data: the disk memories and the disk edit memory.
        /// </summary>
        public void Memorias_Sincronizar_Copy_Link(int _dst, int _src)
        {
            Copiar_Memorias(cajas[_dst].MemoriasDisk, cajas[_src].MemoriasDisk);
            cajas[_dst].MemoriaEditDisk.Sets = (SetsEQ)cajas[_src].MemoriaEditDisk.Sets.Clone();
            Memorias_Sincronizar(_dst, _dst);
        }
    }
}
