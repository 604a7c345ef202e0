/*
 * Converts DSP parameters between editor values and the device's encodings, which are hex operand
 * strings and integer step counts, and pushes editor changes to the selected units. The editor
 * entry points take unit indices from Selected(true, false). When SetupVars is 0 they flag each
 * unit as modified, and they copy the new values into MemoriaEdit, the unit and its driver. They
 * then ask the driver to transmit through Vars_Update, Command or PollSendEQ, and most finish with
 * Sync_Group on the same list. Send_EQ and SaveV2_MEM build a comma-separated WMEM text whose
 * total length replaces a placeholder. BMP_To_BW_BIN and the two image methods turn a drawn
 * EqualizerV2 into a 192x120 one-bit bitmap framed as WGRAF or WGRAFD messages.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using GLib;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace DSP_Studio
{
    public partial class Cajas
    {
        /// <summary>
        /// Produces position then value, each as uppercase hex padded to two digits, so _pos 3 and
        /// _val 26 give "031A". Values above 0xFF keep all their digits, which makes the string
        /// longer than four characters.
        /// </summary>
        public static string Encode_Operand_Val(int _pos, int _val)
        {
            string f = string.Format("{0:X}", _pos);
            string t = string.Format("{0:X}", _val);
            return string.Format("{0:X}{1:X}", f.PadLeft(2, '0'), t.PadLeft(2, '0'));
        }

        /// <summary>
        /// Packs one band as filter digit, order digit, four hex digits of frequency, gain in
        /// quarter-dB steps offset by 12 dB, and Q in tenths. Convert.ToInt32 rounds to nearest,
        /// halves to even. Example: _f 1, _o 2, _fq 1000, _g -3, _q 1.4 gives fq 0x3E8, g
        /// (12-3)/0.25 = 36 = 0x24 and q 14 = 0x0E, so the result is "1203E8240E". A filter or
        /// order above 15 takes two digits and shifts every later field.
        /// </summary>
        public static string Encode_Operand_EQ(int _pos, int _f, int _o, double _fq, double _g, double _q)
        {
            int fq = Convert.ToInt32(_fq);
            int g = Convert.ToInt32((12 + _g) / 0.25);
            int q = Convert.ToInt32(_q * 10);

            string v_fq = string.Format("{0:X}", fq);
            string v_g = string.Format("{0:X}", g);
            string v_q = string.Format("{0:X}", q);

            return string.Format("{0:X}{1:X}{2}{3}{4}", _f, _o, v_fq.PadLeft(4, '0'), v_g.PadLeft(2, '0'), v_q.PadLeft(2, '0'));
        }

        /// <summary>
        /// Reads fixed character offsets: the position byte at 2-3, filter at 4, order at 5,
        /// frequency at 6-9, gain at 10-11 and Q at 12-13. The band fields therefore sit in the
        /// same order Encode_Operand_EQ writes them, after four leading characters. Gain 0x24
        /// decodes to 36*0.25-12 = -3 dB and Q 0x0E to 1.4. A string shorter than 14 characters
        /// makes Substring throw.
        /// </summary>
        public static void Decode_Operand_EQ(string _v, ref int _pos, ref int _f, ref int _o, ref double _fq, ref double _g, ref double _q)
        {
            // Only the low four bits of the position byte are kept, so 0x13 yields 3.
            _pos = Convert.ToInt32(_v.Substring(2, 2), 16) & 0x0F;
            _f = Convert.ToInt32(_v.Substring(4, 1), 16);
            _o = Convert.ToInt32(_v.Substring(5, 1), 16);
            _fq = Convert.ToInt32(_v.Substring(6, 4), 16);
            _g = (Convert.ToInt32(_v.Substring(10, 2), 16) * 0.25) - 12;
            _q = Convert.ToInt32(_v.Substring(12, 2), 16) / 10.0;
        }

        /// <summary>
        /// Parses a hex memory dump of at least 118 characters. The preset comes from characters
        /// 4-5 with its low five bits kept. Five 14-character band blocks start at offset 6. Gains,
        /// limiters, delay, mute flags and polarity are read at fixed offsets from 80 to 117.
        /// _sets.Sets must already hold five entries.
        /// </summary>
        public static void Decode_Operand_Mem(string _v, ref SetsEQ _sets)
        {
            _sets.Preset = Convert.ToInt32(_v.Substring(4, 2), 16) & 0x1F;
            // Gains are half-dB steps above -12 dB, so a byte of 0x10 (16) becomes -12 + 8 = -4
            // dB. The limiter fields below use the same step from -20 dB, so 0x28 (40) is 0 dB.
            double h = Convert.ToInt32(_v.Substring(80, 2), 16);
            _sets.GainLow = -12d + (h / 2);
            h = Convert.ToInt32(_v.Substring(86, 2), 16);
            _sets.GainHigh = -12d + (h / 2);
            h = Convert.ToInt32(_v.Substring( 92, 2), 16);
            _sets.LimiterLow = -20d + (h / 2);
            h = Convert.ToInt32(_v.Substring(98, 2), 16);
            _sets.LimiterHigh = -20d + (h / 2);
            _sets.Delay = Convert.ToInt32(_v.Substring(104, 2), 16);
            // Bit 0 of the mute byte mutes the low gain and bit 1 the high gain, so a value of 3
            // sets both flags to 1.
            int m = Convert.ToInt32(_v.Substring(110, 2), 16);
            _sets.GainMuteLow = ((m & 0x01) == 0x01) ? 1 : 0;
            _sets.GainMuteHigh = ((m & 0x02) == 0x02) ? 1 : 0;
            _sets.Polarity = Convert.ToInt32(_v.Substring(116, 2), 16);
            for (int i = 0; i < 5; i++)
            {
                // Each band block starts at 6 + 14*i and its first four characters are skipped, so
                // band 0 is read from 10 and band 4 from 66. The ten characters read use the same
                // layout and scaling as Decode_Operand_EQ.
                int pos = 6 + (i * 14) + 4;
                _sets.Sets[i].Filter = Convert.ToInt32(_v.Substring(pos, 1), 16);
                _sets.Sets[i].Order = Convert.ToInt32(_v.Substring(pos+1, 1), 16);
                _sets.Sets[i].Fq = Convert.ToInt32(_v.Substring(pos+2, 4), 16);
                _sets.Sets[i].Gain = (Convert.ToInt32(_v.Substring(pos+6, 2), 16) * 0.25) - 12;
                _sets.Sets[i].Q = Convert.ToInt32(_v.Substring(pos+8, 2), 16) / 10.0;
            }
        }

        /// <summary>
        /// The position is the low nibble of characters 2-3, and characters 4-15 are parsed
        /// together as one base-16 number.
        /// </summary>
        public static void Decode_Operand_Val(string _v, ref int _pos, ref int _rd)
        {
            _pos = Convert.ToInt32(_v.Substring(2, 2), 16) & 0x0F;
            _rd = Convert.ToInt32(_v.Substring(4, 12), 16);
        }

        /// <summary>
        /// Maps dB to half-dB steps from -12 dB, capped at 36. For example, -3 dB gives (9)*2 = 18.
        /// There is no lower bound, so inputs below -12 dB yield negative steps.
        /// </summary>
        public static int XLAT_Gain(double _v)
        {
            int g = Convert.ToInt32((12 + _v) * 2); 
            if (g > 36)
                g = 36;
            return g;
        }

        /// <summary>
        /// Maps dB to half-dB steps from -20 dB, so -6 dB gives 28. Inputs below -20 dB give
        /// negative results because only the top is capped.
        /// </summary>
        public static int XLAT_Limiter(double _v)
        {
            int l = Convert.ToInt32((20 + _v) * 2);
            if (l > 40) // 0dB max
                l = 40;
            return l;
        }

        /// <summary>
        /// Rounds the delay to the nearest integer, halves to even, and caps it at 43. Negative
        /// input passes through unchanged.
        /// </summary>
        public static int XLAT_Delay(double _v)
        {
            int d = Convert.ToInt32(_v);
            if (d > 43)
                d = 43;
            return d;
        }

        /// <summary>
        /// Turns a V2 attenuation step count back into dB, so 6 steps become -3.0. For 0..48 this
        /// reverses XLAT_GainV2.
        /// </summary>
        public static double XLAT_GainV2_Decimal(int _v)
        {
            return (_v * (-0.5));
        }

        /// <summary>
        /// Converts dB into V2 attenuation steps of 0.5 dB counted down from 0 dB. For -3 dB,
        /// (24-3)*2 = 42 and 48-42 = 6. Clamping keeps the result in 0..48, so 0 dB or more gives 0
        /// and -24 dB or less gives 48.
        /// </summary>
        public static int XLAT_GainV2(double _v)
        {
            int g = Convert.ToInt32((24 + _v) * 2);
            g = 48 - g;
            if (g > 48)
                g = 48;
            if (g < 0)
                g = 0;
            return g;
        }

        /// <summary>
        /// Converts EQ band gain in dB to quarter-dB steps offset by 12 dB. The int cast truncates
        /// toward zero, so -3 gives 36 but -3.1 gives 8.9/0.25 = 35.6, which becomes 35. Send_EQ
        /// and SaveV2_MEM use this for every band gain.
        /// </summary>
        public int Convert_GainEQ(double _val)
        {
            _val = _val + 12;
            int temp = (int)(_val / 0.25);
            return temp;

        }


        /// <summary>
        /// Reverses Convert_GainEQ in decimal arithmetic so quarter steps come out exact. For
        /// example, 36 gives 36/4 - 12 = -3.
        /// </summary>
        public static decimal Convert_To_GainEQ(int _val)
        {
            decimal val = (decimal)_val;
            decimal decimal_final = (val / (decimal)4) - 12;
            return decimal_final;

        }


        /// <summary>
        /// Uses the same half-dB scale as XLAT_GainV2_Decimal, so 10 steps read as -5 dB.
        /// </summary>
        public static double XLAT_LimiterV2_Decimal(int _v)
        {
            return (_v * (-0.5));
        }

        /// <summary>
        /// Converts a delay in ms to the metre figure by dividing by 2.9411. For example, 10 ms
        /// gives about 3.4.
        /// </summary>
        public static float V2_Convertir_Delay_ms_a_mts(float _v)
        {
            return _v / 2.9411f;
        }

        /// <summary>
        /// Reverses V2_Convertir_Delay_ms_a_mts by multiplying by the same factor.
        /// </summary>
        public static float V2_Convertir_Delay_mts_a_ms(float _v)
        {
            return _v * 2.9411f;
        }

        /// <summary>
        /// Uses the same mapping and 0..48 clamp as XLAT_GainV2, so -6 dB gives 48 - 36 = 12.
        /// </summary>
        public static int XLAT_LimiterV2(double _v)
        {
            int l = Convert.ToInt32((24 + _v) * 2);
            l = 48 - l;
            if (l > 48)
                l = 48;
            if (l < 0)
                l = 0;
            return l;
        }

        /// <summary>
        /// Gives the delay in hundredths with the fraction truncated. Converting the float to
        /// decimal first keeps about seven significant digits, so float noise below that precision
        /// does not lower the truncated result.
        /// </summary>
        public static int XLAT_DelayV2(float _v)
        {
            decimal temp = (decimal)_v * (decimal)100;
            return (int)temp;
        }

        /// <summary>
        /// Handles only the five EQ band ids. For those, it stores _v as the band of each selected
        /// unit's MemoriaEdit and sends that band's coefficients to every unit that has a Drv_NET
        /// driver. Any other id leaves _list empty, and the method still ends by calling Sync_Group
        /// with that empty list.
        /// </summary>
        public void Control_Vars_Editor(idVars _id, SetEQ _v)
        {
            int[] _list = new int[0];

            switch (_id)
            {
                case idVars.EQ1:
                case idVars.EQ2:
                case idVars.EQ3:
                case idVars.EQ4:
                case idVars.EQ5:

                    // The band index is the id minus 12. EQ1 maps to band 0 only if its enum value
                    // is 12 and the EQ2..EQ5 values follow it consecutively.
                    int eq = (int)_id - 12;
                    _list = Selected(true, false);
                    for (int i = 0; i < _list.Length; i++)
                    {
                        // With SetupVars at 0 the unit is flagged as modified and being edited.
                        // Any other value changes the data without setting these flags. The other
                        // editor methods repeat this pattern.
                        if (SetupVars == 0)
                        {
                            cajas[_list[i]].Modificado = true;
                            cajas[_list[i]].Editant = true;
                        }

                        this.cajas[_list[i]].MemoriaEdit.Sets.Sets[eq] = _v;

                        string params_nex9 = "";

                        // Coefficients 1 to 5 of AB_Array are scaled by 2^23 into fixed-point
                        // integers before DecToHex, and entries 1 and 2 are negated first. For
                        // example, a coefficient of 0.5 becomes 4194304.
                        string _b2 = DecToHex(this.cajas[_list[i]].MemoriaEdit.Sets.Sets[eq].AB_Array[1] * Math.Pow(2, 23) * -1); 
                        string _b1 = DecToHex(this.cajas[_list[i]].MemoriaEdit.Sets.Sets[eq].AB_Array[2] * Math.Pow(2, 23) * -1); 
                        string _a2 = DecToHex(this.cajas[_list[i]].MemoriaEdit.Sets.Sets[eq].AB_Array[3] * Math.Pow(2, 23)); 
                        string _a1 = DecToHex(this.cajas[_list[i]].MemoriaEdit.Sets.Sets[eq].AB_Array[4] * Math.Pow(2, 23)); 
                        string _b0 = DecToHex(this.cajas[_list[i]].MemoriaEdit.Sets.Sets[eq].AB_Array[5] * Math.Pow(2, 23));

                        if (cajas[_list[i]].Drv_NET != null)
                        {
                            // Joins five fields of eight hex digits into 40 characters in the
                            // order b2, b1, a2, a1, b0. PadLeft only adds digits, so a field
                            // longer than eight characters stays long and moves the ones after it.
                            params_nex9 = _b2.PadLeft(8, '0') + _b1.PadLeft(8, '0') + _a2.PadLeft(8, '0') + _a1.PadLeft(8, '0') + _b0.PadLeft(8, '0');

                            // The command is picked by offsetting from EQ1_DSP, so the EQn_DSP
                            // values must also be consecutive.
                            cajas[_list[i]].Drv_NET.Command((Command_DSP)(int)((int)Command_DSP.EQ1_DSP + eq), params_nex9);
                        }
                    }
                    break;
            }
            // The group sync runs once, after every selected unit has been updated.
            Sync_Group(_list, true, false);
        }

        /// <summary>
        /// Gives each selected unit's V2 driver the band identifier _eq as LastEQ and then has it
        /// push its variables. Units without a V2 driver are skipped.
        /// </summary>
        public void Control_Vars_Refresh(String _eq)
        {
            int[] _list = new int[0];
            
            _list = Selected(true, false);
            for (int i = 0; i < _list.Length; i++)
            {

                if (cajas[_list[i]].Drv_NETV2 != null)
                {
                    cajas[_list[i]].Drv_NETV2.LastEQ = _eq;
                    cajas[_list[i]].Drv_NETV2.Vars_Update();
                }
            }
        }

        /// <summary>
        /// Syncs the selected group first, then has each selected unit with a V2 driver push its
        /// current variables.
        /// </summary>
        public void Control_Vars_EditorV2_Sync()
        {
            int[] _list = new int[0];

            _list = Selected(true, false);
            
                    Sync_Group(_list, true, false);
            for (int i = 0; i < _list.Length; i++)
            {

                if (cajas[_list[i]].Drv_NETV2 != null)
                {
                    cajas[_list[i]].Drv_NETV2.Vars_Update();
                }
            }

        }

        /// <summary>
        /// _nomesaquestacaixa set to -1 applies the change to all selected units and then syncs the
        /// group. Any other value is used directly as a unit index, and that unit alone is changed,
        /// without a group sync. _v2 is not read by any of the handled cases.
        /// </summary>
        public void Control_Vars_EditorV2(idVars _id, int _v, int _v2, int _nomesaquestacaixa = -1)
        {
            _logEthernet.Log("Control_Vars_Editor :" + _id.ToString() + " " + _v.ToString());
            int[] _list = new int[0];

            if (_nomesaquestacaixa == -1)
            {
                _list = Selected(true, false);
            }
            else
            {
                _list = new int[1];
                _list[0] = _nomesaquestacaixa;
            }



            switch (_id)
            {
                case idVars.Preset:
                    // A negative preset is treated as preset 0.
                    if (_v < 0) _v = 0;
                    for (int i = 0; i < _list.Length; i++)
                    {

                        // A unit is flagged as modified only when the requested preset differs
                        // from the one already in its MemoriaEdit.
                        if (_v != cajas[_list[i]].MemoriaEdit.Sets.Preset)
                        {
                            if (SetupVars == 0)
                            {
                                cajas[_list[i]].Modificado = true;
                                cajas[_list[i]].Editant = true;
                            }
                        }

                        // Each unit's PollGetTimer is moved to 200 ms after now. The other cases
                        // in this method and in the float and EqualizerV2 overloads do the same.
                        cajas[_list[i]].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        // Picking a base preset sets the pending memory selection to 0.
                        cajas[_list[i]].BasePreset_New = _v;
                        cajas[_list[i]].MemoriaSeleccionada_New = 0;
                        cajas[_list[i]].MemoriaEdit.Sets.Preset = _v;
                        if (cajas[_list[i]].Drv_NETV2 != null)
                        {
                            cajas[_list[i]].Drv_NETV2.Vars_Update();
                        }
                    }
                    Console.WriteLine("PS:" + _v.ToString());
                    break;
                // After the clamp, a _v of 0 makes Memorias[_v - 1] index -1 and throw, so callers
                // must pass a memory number of 1 or more.
                case idVars.PresetMemoria:
                    if (_v < 0) _v = 0;
                    for (int i = 0; i < _list.Length; i++)
                    {

                        if (_v != cajas[_list[i]].MemoriaEdit.Sets.Preset)
                        {
                            if (SetupVars == 0)
                            {
                                cajas[_list[i]].Modificado = true;
                                cajas[_list[i]].Editant = true;
                            }
                        }
                       cajas[_list[i]].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        cajas[_list[i]].MemoriaSeleccionada_New = _v;
                        // BasePreset and BasePreset_Old are both taken from the chosen memory's
                        // preset; _v is 1-based, like MemoriaSeleccionada.
                        cajas[_list[i]].BasePreset_Old = cajas[_list[i]].BasePreset = cajas[_list[i]].Memorias[_v - 1].Sets.Preset;
                        if (cajas[_list[i]].Drv_NETV2 != null)
                        {
                            cajas[_list[i]].Drv_NETV2.Vars_Update();
                        }
                    }
                    Console.WriteLine("PSM:" + _v.ToString());
                    break;
                // The new polarity is written to the unit, its MemoriaEdit and, when present, its
                // V2 driver before that driver pushes its variables.
                case idVars.Polatiry:
                    for (int i = 0; i < _list.Length; i++)
                    {
                        cajas[_list[i]].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        if (_v != cajas[_list[i]].Polarity)
                        {
                            if (SetupVars == 0)
                            {
                                cajas[_list[i]].Modificado = true;
                                cajas[_list[i]].Editant = true;
                            }
                        }
                        cajas[_list[i]].Polarity = _v;
                        cajas[_list[i]].MemoriaEdit.Sets.Polarity = _v;
                        if (cajas[_list[i]].Drv_NETV2 != null)
                        {
                            cajas[_list[i]].Drv_NETV2.Polarity = _v;
                            cajas[_list[i]].Drv_NETV2.Vars_Update();
                        }
                    }
                    break;
            }
            // A call for a single unit never triggers a group sync.
            if (_nomesaquestacaixa == -1)
            {
                Sync_Group(_list, true, false);
            }

        }

        /// <summary>
        /// Copies the focused unit's edit to the other selected units: name, preset, limiter, gain,
        /// both delays, polarity, mute and the six V2 bands. For each target it builds a WMEM text
        /// with Send_EQ and queues it through PollSendEQ. The loop starts at index 1, so _list[0]
        /// is not written. Drv_NETV2 is used without a null check on the focus unit and on every
        /// target.
        /// </summary>
        public void Send_Current_Focus_Edit_To_Group()
        {
            int[] _list = new int[0];

            _list = Selected(true, false);
    
            cajas[Focus].Drv_NETV2.Exclusive = false;
            for (int i = 1; i < _list.Length; i++)
            {
                cajas[_list[i]].Drv_NETV2.Exclusive = false;
                cajas[_list[i]].MemoriaEdit.Sets.Name = cajas[Focus].MemoriaEdit.Sets.Name;
                cajas[_list[i]].Drv_NETV2.BasePreset = cajas[_list[i]].Drv_NETV2.BasePresetSeleccionat =
                    cajas[_list[i]].MemoriaEdit.Sets.Preset = cajas[Focus].MemoriaEdit.Sets.Preset;
                // The focus unit's V2 limiter in dB is stored in both limiter fields. It is then
                // translated into V2 steps for the unit and its driver, so -6 dB becomes 12.
                cajas[_list[i]].MemoriaEdit.Sets.LimiterLowV2 =
                    cajas[_list[i]].MemoriaEdit.Sets.LimiterLow = cajas[Focus].MemoriaEdit.Sets.LimiterLowV2;
                cajas[_list[i]].Drv_NETV2.Limiter = cajas[_list[i]].Limiter = XLAT_LimiterV2(cajas[_list[i]].MemoriaEdit.Sets.LimiterLowV2);
                cajas[_list[i]].MemoriaEdit.Sets.GainLowV2 = 
                    cajas[_list[i]].MemoriaEdit.Sets.GainLow = (double)cajas[Focus].MemoriaEdit.Sets.GainLowV2;
                // Gain follows the same route through XLAT_GainV2, so -3 dB becomes 6 steps on
                // both the unit and its driver.
                cajas[_list[i]].Drv_NETV2.Gain = cajas[_list[i]].Gain = XLAT_GainV2(cajas[_list[i]].MemoriaEdit.Sets.GainLowV2);
                cajas[_list[i]].MemoriaEdit.Sets.Delay_ms = cajas[Focus].MemoriaEdit.Sets.Delay_ms;
                cajas[_list[i]].Drv_NETV2.Delay_ms = cajas[_list[i]].Delay_ms =
                    cajas[_list[i]].MemoriaEdit.Sets.Delay_ms;
                cajas[_list[i]].MemoriaEdit.Sets.Delay_mts = cajas[Focus].MemoriaEdit.Sets.Delay_mts;
                cajas[_list[i]].Drv_NETV2.Delay_mts = cajas[_list[i]].Delay_mts =
                    cajas[_list[i]].MemoriaEdit.Sets.Delay_mts;
                cajas[_list[i]].MemoriaEdit.Sets.Polarity = cajas[Focus].MemoriaEdit.Sets.Polarity;
                cajas[_list[i]].Drv_NETV2.Polarity = cajas[_list[i]].Polarity =
                    cajas[_list[i]].MemoriaEdit.Sets.Polarity;
                cajas[_list[i]].MemoriaEdit.Sets.GainMuteLow = cajas[Focus].MemoriaEdit.Sets.GainMuteLow;
                // The chain sets GainMuteLow to its own value, so the driver and the unit both end
                // with the focus unit's mute.
                cajas[_list[i]].Drv_NETV2.Mute =
                    cajas[_list[i]].MemoriaEdit.Sets.GainMuteLow =
                    cajas[_list[i]].Mute = cajas[_list[i]].MemoriaEdit.Sets.GainMuteLow;
                for (int j = 0; j < 6; j++)
                {
                    cajas[_list[i]].MemoriaEdit.Sets.SetsV2[j] = cajas[Focus].MemoriaEdit.Sets.SetsV2[j];
                }                
                // A new EqualizerV2 carries the target's values into Send_EQ. Grafica_Only_Calc
                // runs once the bands and gain values are in place. BasePreset is then made
                // zero-based with a floor of 0, so 1 and 0 both become 0.
                EqualizerV2 _v = new EqualizerV2();
                for (int j = 0; j < 6; j++)
                {
                    _v.eq[j] = cajas[_list[i]].MemoriaEdit.Sets.SetsV2[j];
                }
                _v.Gain = (Decimal)cajas[_list[i]].Gain;
                _v.Limiter = (Decimal)cajas[_list[i]].Limiter;
                _v.Delay_ms = cajas[_list[i]].Delay_ms;
                _v.Delay_mts = cajas[_list[i]].Delay_mts;
                _v.Polarity = cajas[_list[i]].Polarity;
                _v.Mute = cajas[_list[i]].Mute;
                _v.Grafica_Only_Calc();
                _v.BasePreset = cajas[_list[i]].BasePreset - 1;
                if (_v.BasePreset < 0)
                {
                    _v.BasePreset = 0;
                }
                // Every target's message uses the focus unit's name.
                String texto_a_enviar = Send_EQ(_v, cajas[Focus].MemoriaEdit.Sets.Name);
                cajas[_list[i]].Drv_NETV2.PollSendEQ(texto_a_enviar);
            }
        }

        /// <summary>
        /// Replaces the unit's edit sets with the sets loaded from disk and pushes preset, limiter,
        /// gain, delays, polarity and mute to the V2 driver as step values. It then sends the full
        /// curve as one WMEM text. The unit must have a Drv_NETV2, which is used without a check.
        /// </summary>
        public void Send_MemoriaEditDisk_To_MemoriaEdit(int _idcaja)
        {


            cajas[_idcaja].MemoriaEdit.Sets = cajas[_idcaja].MemoriaEditDisk.Sets;
            
            cajas[_idcaja].Drv_NETV2.Exclusive = false;
            cajas[_idcaja].Drv_NETV2.BasePreset = cajas[_idcaja].Drv_NETV2.BasePresetSeleccionat = 
                cajas[_idcaja].MemoriaEdit.Sets.Preset;
            cajas[_idcaja].Drv_NETV2.Limiter = cajas[_idcaja].Limiter = 
                XLAT_LimiterV2(cajas[_idcaja].MemoriaEdit.Sets.LimiterLowV2);
            cajas[_idcaja].Drv_NETV2.Gain = cajas[_idcaja].Gain = 
                XLAT_GainV2(cajas[_idcaja].MemoriaEdit.Sets.GainLowV2);
            cajas[_idcaja].Drv_NETV2.Delay_ms = cajas[_idcaja].Delay_ms =
                cajas[_idcaja].MemoriaEdit.Sets.Delay_ms;
            cajas[_idcaja].Drv_NETV2.Delay_mts = cajas[_idcaja].Delay_mts =
                cajas[_idcaja].MemoriaEdit.Sets.Delay_mts;
                    cajas[_idcaja].Drv_NETV2.Polarity = cajas[_idcaja].Polarity =
                        cajas[_idcaja].MemoriaEdit.Sets.Polarity;
                    cajas[_idcaja].Drv_NETV2.Mute =
                        cajas[_idcaja].MemoriaEdit.Sets.GainMuteLow =
                        cajas[_idcaja].Mute = cajas[_idcaja].MemoriaEdit.Sets.GainMuteLow;
                
                // The EqualizerV2 is filled from the unit's V2 bands and its translated values,
                // the same way Send_Current_Focus_Edit_To_Group builds it.
                EqualizerV2 _v = new EqualizerV2();
                for (int j = 0; j < 6; j++)
                {
                    _v.eq[j] = cajas[_idcaja].MemoriaEdit.Sets.SetsV2[j];
                }
                _v.Gain = (Decimal)cajas[_idcaja].Gain;
                _v.Limiter = (Decimal)cajas[_idcaja].Limiter;
                _v.Delay_ms = cajas[_idcaja].Delay_ms;
                _v.Delay_mts = cajas[_idcaja].Delay_mts;
                _v.Polarity = cajas[_idcaja].Polarity;
                _v.Mute = cajas[_idcaja].Mute;
                _v.Grafica_Only_Calc();
                _v.BasePreset = cajas[_idcaja].BasePreset - 1;
                if (_v.BasePreset < 0)
                {
                    _v.BasePreset = 0;
                }

                // A memory number above 0 is one-based into Memorias. Otherwise the name comes
                // from the preset at BasePreset's index.
                if (cajas[_idcaja].MemoriaSeleccionada > 0)
                {
                    cajas[_idcaja].MemoriaEdit.Sets.Name =
                        cajas[_idcaja].Memorias[cajas[_idcaja].MemoriaSeleccionada - 1].Sets.Name;
                }
                else
                {
                    cajas[_idcaja].MemoriaEdit.Sets.Name =
                        cajas[_idcaja].MemoriasPS[cajas[_idcaja].BasePreset].Sets.Name;
                }

                // The name chosen just above goes into the WMEM text.
                String texto_a_enviar = Send_EQ(_v, cajas[_idcaja].MemoriaEdit.Sets.Name);
                cajas[_idcaja].Drv_NETV2.PollSendEQ(texto_a_enviar);
        

        }

        /// <summary>
        /// Works in the reverse direction: reads the focused unit's live V2 driver values back into
        /// its MemoriaEdit, converting device steps into editor units.
        /// </summary>
        public void Valor_Actuals_A_MemoriaEdit()
        {
            int[] _list = new int[0];

            _list = Selected(true, false);

            cajas[Focus].Drv_NETV2.Exclusive = false;
            if (cajas[Focus].MemoriaSeleccionada > 0)
            {
                cajas[Focus].CurrentName = cajas[Focus].MemoriaEdit.Sets.Name =
                    cajas[Focus].Memorias[cajas[Focus].MemoriaSeleccionada - 1].Sets.Name;
            }
            else
            {
                // Without a selected memory the edit name becomes "-", and CurrentName keeps its
                // previous value.
                cajas[Focus].MemoriaEdit.Sets.Name = "-";
            }
                cajas[Focus].MemoriaEdit.Sets.Delay_ms = cajas[Focus].Drv_NETV2.Delay_ms;
                cajas[Focus].MemoriaEdit.Sets.Delay_mts = cajas[Focus].Drv_NETV2.Delay_mts;
                cajas[Focus].MemoriaEdit.Sets.Polarity = cajas[Focus].Drv_NETV2.Polarity;
                cajas[Focus].MemoriaEdit.Sets.GainMuteLow = cajas[Focus].Drv_NETV2.Mute;
                // Step counts become dB by halving and negating, so a limiter of 12 steps reads as
                // -6 dB. Gain uses the same rule.
                cajas[Focus].MemoriaEdit.Sets.LimiterLow =
                    cajas[Focus].MemoriaEdit.Sets.LimiterLowV2 = -(cajas[Focus].Drv_NETV2.Limiter / 2d);
                cajas[Focus].MemoriaEdit.Sets.GainLow =
                    cajas[Focus].MemoriaEdit.Sets.GainLowV2 = -(cajas[Focus].Drv_NETV2.Gain / 2d);
                for (int j = 0; j < 6; j++)
                {
                    if (cajas[Focus].Drv_NETV2 != null)
                    {
                        cajas[Focus].MemoriaEdit.Sets.SetsV2[j].Fq = cajas[Focus].Drv_NETV2.EQ_Fq[j];
                        // Band gain goes from quarter steps back to dB, so 36 reads as -3. Q is
                        // stored in hundredths, so 140 becomes 1.4.
                        cajas[Focus].MemoriaEdit.Sets.SetsV2[j].Gain = (Double)Convert_To_GainEQ(cajas[Focus].Drv_NETV2.EQ_G[j]);
                        cajas[Focus].MemoriaEdit.Sets.SetsV2[j].Q = (Double)cajas[Focus].Drv_NETV2.EQ_Q[j] / 100.0;
                        cajas[Focus].MemoriaEdit.Sets.SetsV2[j].Filter = cajas[Focus].Drv_NETV2.EQ_F[j];
                        cajas[Focus].MemoriaEdit.Sets.SetsV2[j].Order = cajas[Focus].Drv_NETV2.EQ_O[j];
                        // The bypass flag is true only when EQ_SB holds exactly 1.
                        cajas[Focus].MemoriaEdit.Sets.SetsV2[j].Bypass = (cajas[Focus].Drv_NETV2.EQ_SB[j] == 1 ? 1 : 0) == 1 ? true : false;
                    }
                }


        }

        /// <summary>
        /// Handles only Delay, where _v is the delay in ms and _v2 is its metre value. Units
        /// without a V2 driver get only Delay_ms_Old updated. Every selected unit gets that field,
        /// and the group is synced afterwards.
        /// </summary>
        public void Control_Vars_EditorV2(idVars _id, float _v,float _v2)
        {
            _logEthernet.Log("Control_Vars_Editor :" + _id.ToString() + " " + _v.ToString());
            Console.WriteLine(String.Format("CVE2:{0:0.00}, {1:0.00}",_v,_v2));
            int[] _list = new int[0];
            switch (_id)
            {
                case idVars.Delay:
                    _list = Selected(true, false);
                    for (int i = 0; i < _list.Length; i++)
                    {

                        cajas[_list[i]].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        // A unit is flagged as modified only when the new ms delay differs from
                        // the one in its MemoriaEdit.
                        if (_v != cajas[_list[i]].MemoriaEdit.Sets.Delay_ms)
                        {
                            if (SetupVars == 0)
                            {
                                cajas[_list[i]].Modificado = true;
                                cajas[_list[i]].Editant = true;
                            }
                        }

                        if (cajas[_list[i]].Drv_NETV2 != null)
                        {
                            cajas[_list[i]].MemoriaEdit.Sets.Delay_ms =
                                cajas[_list[i]].Drv_NETV2.Delay_ms = cajas[_list[i]].Delay_ms = _v;
                            cajas[_list[i]].MemoriaEdit.Sets.Delay_mts =
                                cajas[_list[i]].Drv_NETV2.Delay_mts = cajas[_list[i]].Delay_mts = _v2;
                            cajas[_list[i]].Drv_NETV2.Vars_Update();
                        }
                        cajas[_list[i]].MemoriaEdit.Sets.Delay_ms_Old = _v;
                    }
                    break;

            }
            Sync_Group(_list, true, false); 
        }

        /// <summary>
        /// Builds the WMEM text sent to a unit's driver. The header fields are: the length
        /// placeholder, the literals 0 and 1, the name, gain twice, limiter twice, delay ms twice,
        /// delay metres twice, base preset, and polarity twice. Each band then adds filter,
        /// frequency, quarter-dB gain, Q in hundredths, order, bypass and its coefficient string,
        /// and a final 0 closes the text. Actualitzar is called on _v after the header is formatted
        /// and before the band fields are read.
        /// </summary>
        public String Send_EQ(EqualizerV2 _v,String _name)
        {

            // Delays are sent in hundredths with the fraction truncated, so 12.345 ms becomes
            // 1234.
            Int32 ms = (Int32)(_v.Delay_ms * 100F);
            Int32 mts = (Int32)(_v.Delay_mts * 100F);
            string grafica_memoria =
                String.Format("WMEM=@??@,0,1,{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},", _name,
                    _v.Gain, _v.Gain, _v.Limiter, _v.Limiter, ms, ms, mts, mts, _v.BasePreset, _v.Polarity, 
                    _v.Polarity);
            _v.Actualitzar();
            for (int i = 0; i < 6; i++)
            {
                int _b1;
                _b1 = _v.eq[i].Bypass ? 1 : 0;
                int _f;
                _f = _v.eq[i].Filter;
                int _q;
                // Q is sent in hundredths with the fraction truncated, so 0.707 becomes 70.
                _q = (int)(_v.eq[i].Q * 100);
                grafica_memoria = grafica_memoria
                    + String.Format("{0},{1},{2},{3},{4},{5},", _f,
                    _v.eq[i].Fq, Convert_GainEQ(_v.eq[i].Gain), _q, _v.eq[i].Order, _b1);
                grafica_memoria = grafica_memoria + _v.eq[i].AB_Array_String + ",";
            }
            grafica_memoria = grafica_memoria + "0";
            // The length is measured while the four-character placeholder is still in the text,
            // and below 10000 the padded length is also four characters. The total therefore stays
            // correct: a 350-character text gets " 350".
            String mida = String.Format("{0}", grafica_memoria.Length);
            Console.WriteLine("Send_EQ,mida=" + mida);
            grafica_memoria = grafica_memoria.Replace("@??@", mida.PadLeft(4, ' '));
            return grafica_memoria;
          
        }

        /// <summary>
        /// Packs a bitmap into 2880 bytes, which is 192*120/8, at eight pixels per byte with the
        /// most significant bit first. Every byte starts as 0xFF, and each non-black pixel clears
        /// its bit, so black pixels stay 1 and all other pixels become 0. The caller must pass no
        /// more than 192*120 pixels, or p runs past the buffer.
        /// </summary>
        public byte[] BMP_To_BW_BIN(Bitmap Bmp)
        { 
            byte[] Al1024BMAP = new byte[(120*192) / 8];

            byte Bit = 0;
            int p = 0;

            for (int i = 0; i < Al1024BMAP.Length; i++)
                Al1024BMAP[i] = 0xFF;

            for (int Lin = 0; Lin < Bmp.Height; Lin++)
            {
                // Bit restarts at 0 on each row, but p moves on only after eight pixels. Rows stay
                // byte-aligned only when the width is a multiple of 8, which holds for the
                // 192-pixel images passed in here.
                Bit = 0;
                for (int Col = 0; Col < Bmp.Width; Col++)
                {
                    Color color = Bmp.GetPixel(Col, Lin);
                    if (!(color.R == 0x00 && color.G == 0x00 && color.B == 0x00))
                    {
                        int b = Al1024BMAP[p];
                        switch (Bit)
                        {
                            case 0:
                                // Each mask clears one bit of the low byte: case 0 clears 0x80 and
                                // case 7 clears 0x01. For example, clearing bit 2 of 0xFF leaves
                                // 0xDF.
                                b = b & 0xFF7F;
                                break;
                            case 1:
                                b = b & 0xFFBF;
                                break;
                            case 2:
                                b = b & 0xFFDF;
                                break;

                            case 3:
                                b = b & 0xFFEF;
                                break;
                            case 4:
                                b = b & 0xFFF7;
                                break;
                            case 5:
                                b = b & 0xFFFB;
                                break;
                            case 6:
                                b = b & 0xFFFD;
                                break;
                            case 7:
                                b = b & 0xFFFE;
                                break;
                        }
                        Al1024BMAP[p] = (byte)(b & 0xFF);
                    }
                    Bit++;
                    if (Bit >= 8)
                    {
                        Bit = 0;
                        p++;
                    }
                }
            }
            return Al1024BMAP;
        }
        
        /// <summary>
        /// Draws the equalizer control at its own size, scales it to 192x120, packs it to 2880
        /// bytes, and prefixes "WGRAF=NN," with _num as two digits. For example, _num 5 gives
        /// "WGRAF=05," followed by the image, 2889 bytes in all.
        /// </summary>
        public byte[] SaveV2_MEM_Image(EqualizerV2 _v,int _num)
        {
            Bitmap GraficaBMP = new Bitmap(_v.Width, _v.Height);
            if (_v != null)
            {
                _v.DrawToBitmap(GraficaBMP, _v.ClientRectangle);
            }
            System.Drawing.Bitmap originalImage = new System.Drawing.Bitmap(GraficaBMP,new System.Drawing.Size(192, 120));
                
            byte[] al1024 = BMP_To_BW_BIN(originalImage);

            byte[] v_previ = System.Text.Encoding.ASCII.GetBytes(String.Format("WGRAF={0:00},", _num));

            byte[] data = new byte[v_previ.Length + al1024.Length];
            int i;
            for (i = 0; i < v_previ.Length;i++ )
            {
                data[i] = v_previ[i];
            }
            int pi = v_previ.Length;
            int pj = 0;
            // The copy runs until data is full, which takes exactly al1024.Length bytes.
            while (pi < data.Length)
            {
                data[pi] = al1024[pj];
                pi++;
                pj++;
            }

            Console.WriteLine("SaveV2_MEM_Image,mida");

           
            return (data);

        }

        /// <summary>
        /// Splits the packed 2880-byte image into 24 chunks of 120 bytes. Each chunk gets a 13-byte
        /// prefix "WGRAFD=nn,tt,", where the unit number and chunk index are space-padded to two
        /// characters. For example, _num 3 and chunk 7 give "WGRAFD= 3, 7,", followed by image
        /// bytes 840 to 959.
        /// </summary>
        public byte[][] SaveV2_MEM_Image_UDP(EqualizerV2 _v, int _num)
        {
            Bitmap GraficaBMP = new Bitmap(_v.Width, _v.Height);
            if (_v != null)
            {
                _v.DrawToBitmap(GraficaBMP, _v.ClientRectangle);
            }
            System.Drawing.Bitmap originalImage = new System.Drawing.Bitmap(GraficaBMP,new System.Drawing.Size(192, 120));
                
             byte[] _byteimatge = BMP_To_BW_BIN(originalImage);
            int v_trosos_mida = 120;
             int _Incrementa = "WGRAFD=00,00,".Length;
             int número_de_trossos=(2880/v_trosos_mida);

            byte[][] _arraylistbytes = new byte[número_de_trossos][];
            for (int t = 0; t < número_de_trossos; t++)
            {
                _arraylistbytes[t] = new byte[_Incrementa + v_trosos_mida];
                string s_trosnum= String.Format("{0}",_num);
                if (s_trosnum.Length == 1) s_trosnum=" " + s_trosnum;
                string s_troscount = String.Format("{0}",t);
                if (s_troscount.Length == 1) s_troscount = " " + s_troscount;
                byte[] v_previ = System.Text.Encoding.ASCII.GetBytes("WGRAFD=" + s_trosnum + "," + s_troscount + ",");
                // Only the first 13 prefix bytes are copied, so _num and the chunk index must each
                // fit in two characters.
                for (int j = 0; j < _Incrementa; j++)
                {
                    _arraylistbytes[t][j] = v_previ[j];
                }
                int i = _Incrementa;
                for (int k = 0; k < v_trosos_mida; k++)
                {
                    _arraylistbytes[t][i] = _byteimatge[k + (t * v_trosos_mida)];
                    i++;
                }

            }

            Console.WriteLine("SaveV2_MEM_Image,mida");


            return (_arraylistbytes);

        }
        /// <summary>
        /// Builds the WMEM text that stores a memory slot. It uses the same layout and length
        /// placeholder as Send_EQ, but the slot number and active flag replace Send_EQ's fixed 0
        /// and 1. Gain, limiter, delays, preset and polarity come from the parameters rather than
        /// from _v.
        /// </summary>
        public String SaveV2_MEM(EqualizerV2 _v, int _num,String _name, int _ps, int _gain,int _mute,int _limiter,float _delay_ms,
            float _delay_mts,int _polarity,int _activa=1)
        {
            // Delays are converted to hundredths with truncation, as in Send_EQ.
            Int32 ms = (Int32)(_delay_ms * 100);
            Int32 mts = (Int32)(_delay_mts * 100);
            string grafica_memoria =
                String.Format("WMEM=@??@,{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},", _num, _activa, 
                _name, 
                _gain, _gain, _limiter, _limiter, ms, ms, mts, mts, _ps, _polarity,  
                
                _polarity) ;
            
            _v.Actualitzar();
            for (int i = 0; i < 6; i++)
            {
                int _b1;
                _b1 = _v.eq[i].Bypass ? 1 : 0;
                int _f;
                _f = _v.eq[i].Filter;
                int _q;
                _q = (int)(_v.eq[i].Q * 100);
                grafica_memoria = grafica_memoria
                    + String.Format("{0},{1},{2},{3},{4},{5},", _f,
                    _v.eq[i].Fq, Convert_GainEQ(_v.eq[i].Gain), _q, _v.eq[i].Order, _b1);
                grafica_memoria = grafica_memoria + _v.eq[i].AB_Array_String + ",";
            }
            grafica_memoria = grafica_memoria + "0";
            String mida = String.Format("{0}", grafica_memoria.Length);
            grafica_memoria = grafica_memoria.Replace("@??@", mida.PadLeft(4, ' '));

            Console.WriteLine("SaveV2_MEM,mida:" + mida);

            return grafica_memoria;
        }
       
        /// <summary>
        /// Sends one EQ curve to all selected units. Gain, limiter, delay, polarity, mute, base
        /// preset and name come from the first selected unit. At least one unit must be selected,
        /// or _list[0] throws.
        /// </summary>
        public void Control_Vars_EditorV2(idVars _id, EqualizerV2 _v)
        {
            int[] _list = new int[0];
            switch (_id)
            {
                case idVars.EQ:
                    _list = Selected(true, false);
                    // The equalizer takes its non-band values from the first selected unit and
                    // gets its base preset made zero-based with a floor of 0.
                    _v.Gain= (Decimal) cajas[_list[0]].Gain;
                    _v.Limiter= (Decimal)cajas[_list[0]].Limiter ;
                    _v.Delay_ms = cajas[_list[0]].Delay_ms ;
                    _v.Delay_mts = cajas[_list[0]].Delay_mts ;
                    _v.Polarity = cajas[_list[0]].Polarity ; 
                    _v.Mute =  cajas[_list[0]].Mute ;
                    _v.BasePreset = cajas[_list[0]].BasePreset - 1;
                    if (_v.BasePreset < 0)
                    {
                        _v.BasePreset = 0;
                    }
                    // Only the first selected unit's MemoriaEdit receives the new bands.
                    for (int j = 0; j < 6; j++)
                    {
                        cajas[_list[0]].MemoriaEdit.Sets.SetsV2[j] = _v.eq[j];
                    }
                    // The text is built once from the first unit's CurrentName and is sent
                    // unchanged to every selected unit that has a V2 driver.
                    String texto_a_enviar = Send_EQ(_v, cajas[_list[0]].CurrentName);
                    for (int i = 0; i < _list.Length; i++)
                    {
                        
                        cajas[_list[i]].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        // Unlike the other cases, units are flagged as modified here without
                        // checking whether their values changed.
                        if (SetupVars == 0)
                        {
                            cajas[_list[i]].Modificado = true;
                            cajas[_list[i]].Editant = true;
                        }

                        if (cajas[_list[i]].Drv_NETV2 != null)
                        {
                            cajas[_list[i]].Drv_NETV2.PollSendEQ(texto_a_enviar);
                        }
                    }
                    
                    break;
                 

            }
            // The group sync runs with the same list after all sends are queued.
            Sync_Group(_list, true, false);
        }

    }
}
