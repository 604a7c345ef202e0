using System;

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

        // Declared with the members their callers use; issue ONLINE gives them their behaviour.

        public void Control()
        {
        }

        public void Control_Version_Read(int _hid)
        {
        }

        public void Control_Modelo_Read(int _hid)
        {
        }

        public void Control_MemList(int _hid)
        {
        }

        public void Control_OperandRead(int _hid)
        {
        }

        public void Control_SyncEdit(int _hid)
        {
        }

        public void Memorias_Sincronizar(int _hid, int _pos)
        {
        }

        public void Memorias_Sincronizar_Copy(int _dst, int _src)
        {
        }

        public void Memorias_Sincronizar_Copy_Link(int _dst, int _src)
        {
        }
    }
}
