/*
 * Applies editor changes to the selected units (cajas). Each Control_Vars_Editor overload takes a
 * control id and a float, int or bool value, and writes it into each selected unit's MemoriaEdit
 * settings. It then converts the value with an XLAT_ helper and sends it to the unit's driver,
 * either as Drv_NET commands or as Drv_NETV2 fields followed by Vars_Update. A change that alters
 * a stored value marks the unit Modificado and Editant, and most overloads end by calling
 * Sync_Group on the selection. Sum_Group_Gain computes group relative gain, which is added on top
 * of each unit's own gains, while the other methods copy memory slots, test MemoriaEdit against
 * defaults and rebuild it from Drv_NETV2.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Cajas
    {
        /// <summary>
        /// Handles V2 float edits without branching on the Driver string. For LimiterLow and
        /// GainLow the value goes into the V2 settings and is translated into the unit's Limiter or
        /// Gain. When the unit has a Drv_NETV2, that value is copied into it before Vars_Update.
        /// Any id other than the three cases below leaves sels empty, so Sync_Group then gets an
        /// empty selection.
        /// </summary>
        public void Control_Vars_EditorV2(idVars _id, float _v)
        {
            _logEthernet.Log("Control_Vars_Editor :" + _id.ToString() + " " + _v.ToString());
            // Starts empty so that an id not matched below still reaches Sync_Group with no units.
            var sels = new int[0];
                
             switch( _id)
             {
                case idVars.LimiterLow:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        // Moves this unit's PollGetTimer 200 ms past now before the new value is
                        // applied; every case in both V2 overloads does the same for each unit it
                        // edits.
                        cajas[id].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        // The previous value is kept so that only a real change marks the unit as
                        // modified.
                        double Antes = cajas[id].MemoriaEdit.Sets.LimiterLowV2;
                        var LimiterLowV2 = _v;
                        cajas[id].MemoriaEdit.Sets.LimiterLowV2 = LimiterLowV2;

                        // The unit's Limiter is updated even when no Drv_NETV2 is attached; only
                        // the copy into the driver depends on it.
                        cajas[id].Limiter = XLAT_LimiterV2(cajas[id].MemoriaEdit.Sets.LimiterLowV2);

                        if (cajas[id].Drv_NETV2 != null)
                        {
                            cajas[id].Drv_NETV2.Limiter = cajas[id].Limiter;
                            cajas[id].Drv_NETV2.Vars_Update();
                        }
                        // Modificado and Editant are set only when the value changed and SetupVars
                        // is 0. When SetupVars is nonzero the edit is still stored and sent, but
                        // the unit is not flagged.
                        if (Antes != cajas[id].MemoriaEdit.Sets.LimiterLowV2 && SetupVars == 0)
                        {
                            cajas[id].Modificado = true;
                            cajas[id].Editant = true;
                         }
                    }
             

                    break;           
                 case idVars.GainLow:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        cajas[id].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                         double Antes = cajas[id].MemoriaEdit.Sets.GainLowV2;

                        // GainLow and GainLowV2 both receive the value, so the two low gain fields
                        // are equal after this edit.
                        cajas[id].MemoriaEdit.Sets.GainLow = _v;
                        cajas[id].MemoriaEdit.Sets.GainLowV2 = _v;
                        cajas[id].Gain = XLAT_GainV2(cajas[id].MemoriaEdit.Sets.GainLowV2);

                        if (cajas[id].Drv_NETV2 != null)
                        {
                            cajas[id].Drv_NETV2.Gain = cajas[id].Gain;
                            cajas[id].Drv_NETV2.Vars_Update();
                        }
                        if (Antes != cajas[id].MemoriaEdit.Sets.GainLowV2 && SetupVars == 0)
                        {
                            cajas[id].Modificado = true;
                            cajas[id].Editant = true;
                        }
                    }
                        break;

                   case idVars.RelGain:
                    sels = Selected(true, false);

                    foreach (int id in sels)
                    {
                        cajas[id].PollGetTimer = DateTime.Now.AddMilliseconds(200);

                        // For each unit, the sum of that unit's group gains replaces the incoming
                        // _v, so the value passed by the caller plays no part in this case.
                        _v = Sum_Group_Gain(id);

                        var guany = _v;

                        cajas[id].MemoriaEdit.Sets.Gain = _v;

                        var v = cajas[id].MemoriaEdit.Sets.GainLow;
                        var h = cajas[id].MemoriaEdit.Sets.GainHigh;

                             // The group sum is added to the unit's own low and high gains, and
                             // each result is clamped to -12..6. For example, a GainLow of 3 with
                             // a sum of 5 gives 8, which is cut to 6; a GainHigh of -10 with a sum
                             // of -4 gives -14, which is raised to -12. Only local copies change,
                             // not the stored gains.
                             v= v + guany;
                             h = h + guany;

                         if (v > 6.0) v = 6.0;
                         if (h > 6.0) h = 6.0;

                         if (h < -12.0) h = -12.0;
                         if (v < -12.0) v = -12.0;

                        // The high gain is sent as VOLC2_DSP whenever a Drv_NET exists, while the
                        // low gain below is sent only when Driver is also "NET".
                        if (cajas[id].Drv_NET != null)
                        {
                            int t = XLAT_Gain(h);
                            cajas[id].Drv_NET.Command(Command_DSP.VOLC2_DSP, (byte)t);
                        }
                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                if (cajas[id].Drv_NET != null)
                                {
                                    int t = XLAT_Gain(v);
                                    cajas[id].Drv_NET.Command(Command_DSP.VOLC1_DSP, (byte)t);
                                }
                                break;
                        }

                     }


                    break;
             }


             // RelGain is left out of Sync_Group, so the group gain sent above is not passed on
             // through it.
             if (_id != idVars.RelGain)
             {
                 Sync_Group(sels, true, false);
             }
        }

        /// <summary>
        /// Boolean counterpart for V2 units: mute and polarity become 0 or 1 in MemoriaEdit and,
        /// with a Drv_NETV2 present, are copied to both the unit and the driver before Vars_Update.
        /// A changed value flags the unit here regardless of SetupVars.
        /// </summary>
        public void Control_Vars_EditorV2(idVars _id, bool _v)
        {
            _logEthernet.Log("Control_Vars_EditorV2 :" + _id.ToString() + " " + _v.ToString());
            var sels = new int[0];
            switch (_id)
            {
                case idVars.GainMuteLow:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        cajas[id].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        var Antes = cajas[id].MemoriaEdit.Sets.GainMuteLow;
                        cajas[id].MemoriaEdit.Sets.GainMuteLow = (_v == false) ? 0 : 1;
                        if (cajas[id].Drv_NETV2 != null)
                        {
                            // The chained assignment gives the unit's Mute and the driver's Mute
                            // the same 0 or 1; without a Drv_NETV2 the unit's Mute keeps its old
                            // value.
                            cajas[id].Drv_NETV2.Mute = cajas[id].Mute = cajas[id].MemoriaEdit.Sets.GainMuteLow;
                           cajas[id].Drv_NETV2.Vars_Update();
                        }
                        if ( Antes != cajas[id].MemoriaEdit.Sets.GainMuteLow)
                        {
                                cajas[id].Modificado = true;
                                cajas[id].Editant = true;
                         }
                    }
                    break;
               

                case idVars.Polatiry:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        cajas[id].PollGetTimer = DateTime.Now.AddMilliseconds(200);
                        var Antes  = cajas[id].MemoriaEdit.Sets.Polarity;
                        // false maps to 0 and true to 1, the same encoding the stored settings use
                        // elsewhere in this class.
                        cajas[id].MemoriaEdit.Sets.Polarity = (_v == false) ? 0 : 1;
                        if (cajas[id].Drv_NETV2 != null)
                        {
                            cajas[id].Drv_NETV2.Polarity = cajas[id].Polarity = cajas[id].MemoriaEdit.Sets.Polarity;
                            cajas[id].Drv_NETV2.Vars_Update();
                        }
                        if (Antes != cajas[id].MemoriaEdit.Sets.Polarity)
                        {
                              cajas[id].Modificado = true;
                            cajas[id].Editant = true;
                        }
                    }
                    break;

            }
            // Sync_Group runs for every id here, with an empty selection when the id is neither of
            // the two cases.
            Sync_Group(sels, true, false);
        }
        
        /// <summary>
        /// Stores one EQ band into MemoriaEdit.Sets.Sets at pos and flags the unit as modified. It
        /// sends nothing to a driver and does not check SetupVars. pos must be a valid index into
        /// that array.
        /// </summary>
        public void Precalc_Control_Vars_Editor(int id, int pos, SetEQ _v)
        {
            cajas[id].Modificado = true;
            cajas[id].Editant = true;
            cajas[id].MemoriaEdit.Sets.Sets[pos] = _v;
        }
 
         /// <summary>
         /// Adds up the gain of every group named in the unit's Group string, where names are
         /// separated by '#'. Empty pieces from leading, trailing or doubled separators are
         /// skipped, so an empty Group string yields 0. Each group adds half its Get_Group_Gain
         /// value minus 6: a value of 12 adds 0, 16 adds 2 and 4 adds -4.
         /// </summary>
         public float Sum_Group_Gain( int _pos)
        {
            var R = 0f;
            var groups = cajas[_pos].Group.Split(new[] { '#' });
            for (int x = 0; x < groups.Length; x++)
            {
                if (groups[x] != "")
                {
                      R += (float)(Get_Group_Gain(groups[x])*0.5f) - 6.0f;
                }
            }
            return R;
        }
    
        /// <summary>
        /// Driver-aware editor for float controls. For each selected unit it branches on the Driver
        /// string: "NET" units get Drv_NET commands, and "NET2" units get Limiter or Gain updated
        /// plus Vars_Update. Units with any other Driver value are skipped by the inner switch,
        /// although for LimiterHigh and GainHigh the value is still stored first.
        /// </summary>
        public void Control_Vars_Editor(idVars _id, float _v)
        {
            _logEthernet.Log("Control_Vars_Editor :" + _id.ToString() + " " + _v.ToString());
            var sels = new int[0];
            switch (_id)
            {
                case idVars.LimiterLow:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                // For a NET unit the value is stored whether or not a Drv_NET
                                // exists; only the LIM1_DSP command needs the driver.
                                var Antes = cajas[id].MemoriaEdit.Sets.LimiterLow;
                                var LimiterLow = _v;
                                cajas[id].MemoriaEdit.Sets.LimiterLow = LimiterLow;
                                if (cajas[id].Drv_NET != null)
                                {
                                    int t = XLAT_Limiter(cajas[id].MemoriaEdit.Sets.LimiterLow);
                                    // The translated value is cast to byte, which keeps only its
                                    // low 8 bits.
                                    cajas[id].Drv_NET.Command(Command_DSP.LIM1_DSP, (byte)t);
                                }
                                if (Antes != cajas[id].MemoriaEdit.Sets.LimiterLow)
                                {
                                    if (SetupVars == 0)
                                    {
                                        cajas[id].Modificado = true;
                                        cajas[id].Editant = true;
                                    }
                                }                             
                                break;
                            case "NET2":
                                var Antes2 = cajas[id].MemoriaEdit.Sets.LimiterLowV2;
                                var LimiterLowV2 = _v;
                                cajas[id].MemoriaEdit.Sets.LimiterLowV2 = LimiterLowV2;
                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    // For NET2 the unit's Limiter is refreshed, and Vars_Update
                                    // called, only when a Drv_NETV2 is attached; LimiterLowV2
                                    // itself is stored either way.
                                    cajas[id].Limiter = XLAT_LimiterV2(cajas[id].MemoriaEdit.Sets.LimiterLowV2);
                                        cajas[id].Drv_NETV2.Vars_Update();
                                }
                                if (Antes2 != cajas[id].MemoriaEdit.Sets.LimiterLowV2)
                                {
                                    if (SetupVars == 0)
                                    {
                                        cajas[id].Modificado = true;
                                        cajas[id].Editant = true;
                                    }
                                }  
                                break;
                        }

                     
                    }
                    break;
                 case idVars.LimiterHigh:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        var Antes = cajas[id].MemoriaEdit.Sets.LimiterHigh;
                        // LimiterHigh is stored before the driver switch, so it changes even for
                        // units whose Driver is neither NET nor NET2.
                        cajas[id].MemoriaEdit.Sets.LimiterHigh = _v;
                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                if (cajas[id].Drv_NET != null)
                                {
                                    int t = XLAT_Limiter(cajas[id].MemoriaEdit.Sets.LimiterHigh);
                                    cajas[id].Drv_NET.Command(Command_DSP.LIM2_DSP, (byte)t);
                                }

                                break;
                            case "NET2":

                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    // On NET2 the high limiter is translated into the same single
                                    // Limiter field that LimiterLow uses, so whichever of the two
                                    // edits comes last decides the value.
                                    cajas[id].Limiter = XLAT_LimiterV2(cajas[id].MemoriaEdit.Sets.LimiterHigh);
                                        cajas[id].Drv_NETV2.Vars_Update();
                                    
                                }
                                break;
                        }
                        if (Antes != cajas[id].MemoriaEdit.Sets.LimiterHigh )
                        {
                            if (SetupVars == 0)
                            {
                                cajas[id].Modificado = true;
                                cajas[id].Editant = true;
                            }
                        }
                    }
                    break;
               

              case idVars.GainLow:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                var Antes = cajas[id].MemoriaEdit.Sets.GainLow;
                                if (cajas[id].Drv_NET != null)
                                {
                                   
                                    // On NET the new GainLow is stored only when a Drv_NET is
                                    // attached; without one the value is dropped and the change
                                    // check below sees no change.
                                    cajas[id].MemoriaEdit.Sets.GainLow = _v;

                                    int t = XLAT_Gain (cajas[id].MemoriaEdit.Sets.GainLow);
                                    cajas[id].Drv_NET.Command(Command_DSP.VOLC1_DSP, (byte)t);
                                }
                                if (Antes != cajas[id].MemoriaEdit.Sets.GainLow)
                                {
                                    if (SetupVars == 0)
                                    {
                                        cajas[id].Modificado = true;
                                        cajas[id].Editant = true;
                                    }
                                }
                                break;
                            case "NET2":
                                var Antes2 = cajas[id].MemoriaEdit.Sets.GainLowV2;

                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    // NET2 writes the value into both GainLow and GainLowV2, but
                                    // only when a Drv_NETV2 is present.
                                    cajas[id].MemoriaEdit.Sets.GainLow = cajas[id].MemoriaEdit.Sets.GainLowV2 = _v;
                                    cajas[id].Gain = XLAT_GainV2(cajas[id].MemoriaEdit.Sets.GainLowV2);
                                    cajas[id].Drv_NETV2.Vars_Update();
                                }
                                if (Antes2 != cajas[id].MemoriaEdit.Sets.GainLowV2)
                                {
                                    if (SetupVars == 0)
                                    {
                                        cajas[id].Modificado = true;
                                        cajas[id].Editant = true;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case idVars.GainHigh:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        var Antes = cajas[id].MemoriaEdit.Sets.GainHigh;
                        // GainHigh is stored before branching; on NET2 it replaces the shared Gain
                        // field, just as GainLow does.
                        cajas[id].MemoriaEdit.Sets.GainHigh = _v ;
                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                if (cajas[id].Drv_NET != null)
                                {
                                    int t = XLAT_Gain(cajas[id].MemoriaEdit.Sets.GainHigh);
                                    cajas[id].Drv_NET.Command(Command_DSP.VOLC2_DSP, (byte)t);
                                }
                                break;
                            case "NET2":
                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    cajas[id].Gain = XLAT_GainV2(cajas[id].MemoriaEdit.Sets.GainHigh);
                                    cajas[id].Drv_NETV2.Vars_Update();
                                }
                                break;
                        }
                    if (Antes != cajas[id].MemoriaEdit.Sets.GainHigh)
                    {
                        if (SetupVars == 0)
                        {
                            cajas[id].Modificado = true;
                            cajas[id].Editant = true;
                        }
                    }
                }
                    break;

                case idVars.RelGain:
                    sels = Selected(true, false);

                    foreach (int id in sels)
                    {
                        // As in Control_Vars_EditorV2, _v becomes this unit's group sum and the
                        // caller's value is discarded.
                        _v = Sum_Group_Gain(id);

                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                var guany = _v;
                                cajas[id].MemoriaEdit.Sets.Gain = _v;
                                var v = cajas[id].MemoriaEdit.Sets.GainLow;
                                var h = cajas[id].MemoriaEdit.Sets.GainHigh;

                                // NET applies the same add-and-clamp to -12..6 as the V2 method,
                                // then sends the high gain as VOLC2_DSP and the low gain as
                                // VOLC1_DSP.
                                v= v + guany;
                                h = h + guany;

                                if (v > 6.0) v = 6.0;
                                if (h > 6.0) h = 6.0;

                                if (h < -12.0) h = -12.0;
                                if (v < -12.0) v = -12.0;

                                if (cajas[id].Drv_NET != null)
                                {
                                    int t = XLAT_Gain(h);
                                    cajas[id].Drv_NET.Command(Command_DSP.VOLC2_DSP, (byte)t);
                                }
                                if (cajas[id].Drv_NET != null)
                                {
                                    int t = XLAT_Gain(v);
                                    cajas[id].Drv_NET.Command(Command_DSP.VOLC1_DSP, (byte)t);
                                }

                                break;
                            case "NET2":
                                // NET2 gets its gain plus the group sum, which XLAT_GainV2 clamps
                                // to the unit's range.
                                cajas[id].MemoriaEdit.Sets.Gain = _v;

                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    // For example, a GainLowV2 of -3 with a group sum of 2 gives
                                    // XLAT_GainV2(-1); GainLowV2 itself is not changed.
                                    cajas[id].Gain = XLAT_GainV2(cajas[id].MemoriaEdit.Sets.GainLowV2 + _v);
                                    cajas[id].Drv_NETV2.Vars_Update();
                                }
                                break;
                        }

                    }


                    break;
            }


            // As in the V2 method, RelGain skips Sync_Group.
            if (_id != idVars.RelGain)
            {
                Sync_Group(sels, true, false);
            }
        }

        /// <summary>
        /// Recomputes the group gain for a single unit, given by its index _pos rather than by the
        /// selection. It sends the result to every driver the unit has, without looking at the
        /// Driver string: Drv_NET receives the clamped high and low gains, and Drv_NETV2 receives
        /// GainLowV2 plus the sum. It sets no modified flags and does not call Sync_Group. Any id
        /// other than RelGain does nothing beyond the log line.
        /// </summary>
        public void Control_Vars_Editor_RelGain(idVars _id, int _pos)
        {
            _logEthernet.Log("Control_Vars_Editor_RelGain :" + _id.ToString() + " " + _pos.ToString());
            if (_id == idVars.RelGain)
            {
                    
                    float v2 = Sum_Group_Gain( _pos);

                    double v = v2;
                    cajas[_pos].MemoriaEdit.Sets.Gain = v2;

                     var low  =  cajas[_pos].MemoriaEdit.Sets.GainLow;
                     var high =  cajas[_pos].MemoriaEdit.Sets.GainHigh;

                    low = low + v;
                    high = high + v;
                // Same clamp as the other RelGain paths: each sum is limited to -12..6 before
                // XLAT_Gain.
                if (low > 6.0) low = 6.0;
                if (high > 6.0) high = 6.0;
                if (low < -12.0) low = -12.0;
                if (high < -12.0) high = -12.0;

                if (cajas[_pos].Drv_NET != null)
                {
                    int t = XLAT_Gain(high);
                    cajas[_pos].Drv_NET.Command(Command_DSP.VOLC2_DSP, (byte)t);
                }
                if (cajas[_pos].Drv_NET != null)
                {
                    int t = XLAT_Gain(low);
                    cajas[_pos].Drv_NET.Command(Command_DSP.VOLC1_DSP, (byte)t);
                }
                if (cajas[_pos].Drv_NETV2 != null)
                {
                    cajas[_pos].Gain = XLAT_GainV2(cajas[_pos].MemoriaEdit.Sets.GainLowV2 + v);
                    cajas[_pos].Drv_NETV2.Vars_Update();
                }
            }
        }
        
        /// <summary>
        /// Integer controls: Delay applies only to units whose Driver is "NET", while Preset is
        /// sent to any unit with a Drv_NET, whatever its Driver string.
        /// </summary>
        public void Control_Vars_Editor(idVars _id, int _v)
        {
            _logEthernet.Log("Control_Vars_Editor :" + _id.ToString() + " " + _v.ToString());
            var sels = new int[0];
            switch (_id)
            {
                case idVars.Delay:
                    
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        if (cajas[id].Driver == "NET")
                        {
                            var Antes = cajas[id].MemoriaEdit.Sets.Delay;
                            cajas[id].MemoriaEdit.Sets.Delay =  _v;
                            // Delay_Old holds the last delay handled here, so repeating the same
                            // value sends nothing. It is updated after the check for every NET
                            // unit, with or without a driver.
                            if (cajas[id].Drv_NET != null && cajas[id].MemoriaEdit.Sets.Delay_Old != _v)
                            {
                                int t = XLAT_Delay(cajas[id].MemoriaEdit.Sets.Delay);
                                cajas[id].Drv_NET.Command(Command_DSP.DELAY_DSP, (byte)t);
                                // Besides the direct DELAY_DSP command, the same translated delay
                                // is also written through MEM_OP_WRITE_DELAY with operand 0x70,
                                // encoded by Encode_Operand_Val.
                                string s1 = Encode_Operand_Val(0x70, t);
                                cajas[id].Drv_NET.Command(Command_DSP.MEM_OP_WRITE_DELAY, s1);
                            }
                            if (Antes != cajas[id].MemoriaEdit.Sets.Delay)
                            {
                                if (SetupVars == 0)
                                {
                                      cajas[id].Modificado = true;
                                      cajas[id].Editant = true;
                                }
                            }
                            cajas[id].MemoriaEdit.Sets.Delay_Old = _v;
                        }
                    }
                    break;

                case idVars.Preset:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        var Antes = cajas[id].MemoriaEdit.Sets.Preset;
                        // Negative presets are raised to 0; because _v itself is changed, later
                        // units in the loop also get 0.
                        if (_v < 0) _v = 0;
                        cajas[id].MemoriaEdit.Sets.Preset = _v;
                        if (cajas[id].Drv_NET != null)
                        {
                            // Bit 0x40 is set on the preset before it is written, the same bit
                            // that Copy_Memoria and Memorias_Check_Preset_Modificat test; preset 3
                            // goes out as 67.
                            int dato = _v | 64;
                            string dat = Encode_Operand_Val(0x01, dato);
                            cajas[id].Drv_NET.Command(Command_DSP.MEM_OP_WRITE_PRESET, dat);
                        }
                        if (Antes != cajas[id].MemoriaEdit.Sets.Preset)
                        {
                            if (SetupVars == 0)
                            {
                                cajas[id].Modificado = true;
                                cajas[id].Editant = true;
                            }
                        }
                    }
                    break;
            }
            Sync_Group(sels, true, false);
        }

        /// <summary>
        /// Boolean controls on the driver-aware path. Polarity and the two mutes become 0 or 1 in
        /// MemoriaEdit, then go out as Drv_NET commands for NET units or as unit fields plus
        /// Vars_Update for NET2 units. A changed value flags the unit without checking SetupVars.
        /// </summary>
        public void Control_Vars_Editor(idVars _id, bool _v)
        {
            _logEthernet.Log("Control_Vars_Editor :" + _id.ToString() + " " + _v.ToString());
            var sels = new int[0];
            switch (_id)
            {
                case idVars.Polatiry:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        var Antes = cajas[id].MemoriaEdit.Sets.Polarity;
                        cajas[id].MemoriaEdit.Sets.Polarity = (_v == false) ? 0 : 1;
                        switch (cajas[id].Driver)
                        {
                            case "NET":

                                if (cajas[id].Drv_NET != null)
                                {
                                    // NET polarity is sent twice: once as POLARITY_DSP with the
                                    // raw 0 or 1, and once as MEM_OP_WRITE_POLARITY with operand
                                    // 0x90.
                                    cajas[id].Drv_NET.Command(Command_DSP.POLARITY_DSP, (byte)cajas[id].MemoriaEdit.Sets.Polarity);                          

                                    string dat = Encode_Operand_Val(0x90, cajas[id].MemoriaEdit.Sets.Polarity);
                                    cajas[id].Drv_NET.Command(Command_DSP.MEM_OP_WRITE_POLARITY, dat);
                                }
                        
                                break;

                            case "NET2":
                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    cajas[id].Polarity = cajas[id].MemoriaEdit.Sets.Polarity;
                                    cajas[id].Drv_NETV2.Vars_Update();
                                }
                                break;
                        }
                        if (Antes != cajas[id].MemoriaEdit.Sets.Polarity)
                        {
                            cajas[id].Modificado = true;
                            cajas[id].Editant = true;
                        }
                    }
                    break;

                case idVars.GainMuteLow:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        var Antes = cajas[id].MemoriaEdit.Sets.GainMuteLow;
                        cajas[id].MemoriaEdit.Sets.GainMuteLow = (_v == false) ? 0 : 1;
                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                if (cajas[id].Drv_NET != null)
                                {
                                    int dato = cajas[id].MemoriaEdit.Sets.GainMuteLow;
                                    cajas[id].Drv_NET.Command(Command_DSP.MUTE1_DSP, (byte)dato);

                                    // The memory write carries both mutes in one value, with high
                                    // in bit 2 and low in bit 0: high 1 and low 0 give 4, and both
                                    // on give 5.
                                    dato = (cajas[id].MemoriaEdit.Sets.GainMuteHigh << 2) | cajas[id].MemoriaEdit.Sets.GainMuteLow;
                                    string dat = Encode_Operand_Val(0x80, dato);
                                    cajas[id].Drv_NET.Command(Command_DSP.MEM_OP_WRITE_MUTE, dat);
                                }
                                break;
                            case "NET2":
                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    // NET2 units have a single Mute field, so GainMuteLow and
                                    // GainMuteHigh edits overwrite each other there.
                                    cajas[id].Mute = cajas[id].MemoriaEdit.Sets.GainMuteLow;
                                    cajas[id].Drv_NETV2.Vars_Update();
                                }
                                break;

                         }
                        if (Antes != cajas[id].MemoriaEdit.Sets.GainMuteLow)
                            {
                                cajas[id].Modificado = true;
                                cajas[id].Editant = true;
                            }
                     }

                    break;
                case idVars.GainMuteHigh:
                    sels = Selected(true, false);
                    foreach (int id in sels)
                    {
                        var Antes = cajas[id].MemoriaEdit.Sets.GainMuteHigh;
                        cajas[id].MemoriaEdit.Sets.GainMuteHigh = (_v == false) ? 0 : 1;    
                        switch (cajas[id].Driver)
                        {
                            case "NET":
                                if (cajas[id].Drv_NET != null)
                                {
                                    int dato = cajas[id].MemoriaEdit.Sets.GainMuteHigh;
                                    cajas[id].Drv_NET.Command(Command_DSP.MUTE2_DSP, (byte)dato);

                                    // Same combined mute value as the low-mute case, so either
                                    // edit rewrites both bits from the stored settings.
                                    dato = (cajas[id].MemoriaEdit.Sets.GainMuteHigh << 2) | cajas[id].MemoriaEdit.Sets.GainMuteLow;
                                    string dat = Encode_Operand_Val(0x80, dato);
                                    cajas[id].Drv_NET.Command(Command_DSP.MEM_OP_WRITE_MUTE, dat);
                                }
                                break;
                            case "NET2":
                                if (cajas[id].Drv_NETV2 != null)
                                {
                                    cajas[id].Mute = cajas[id].MemoriaEdit.Sets.GainMuteHigh;
                                    cajas[id].Drv_NETV2.Vars_Update();
                                }
                                break;
                         }
                        if (Antes != cajas[id].MemoriaEdit.Sets.GainMuteHigh)
                        {
                            cajas[id].Modificado = true;
                            cajas[id].Editant = true;
                        }

                    }

                    break;
            }
            Sync_Group(sels, true, false);
        }

        /// <summary>
        /// Copies a whole settings set into slot _des of the unit's Memorias. Bit 0x40 of _org
        /// picks the source list: MemoriasPS when set, Memorias otherwise. Both indexes keep only
        /// their low five bits (0 to 31), so _org 0x43 reads MemoriasPS[3] and _des 0x25 writes
        /// Memorias[5]. The source goes through Clone() and a cast to SetsEQ.
        /// </summary>
        public void Copy_Memoria(int _hid, int _org, int _des)
        {
            if (((int)_org & 0x40) == 64)
                cajas[_hid].Memorias[_des & 0x1F].Sets = (SetsEQ)cajas[_hid].MemoriasPS[_org & 0x1F].Sets.Clone();
            else
                cajas[_hid].Memorias[_des & 0x1F].Sets = (SetsEQ)cajas[_hid].Memorias[_org & 0x1F].Sets.Clone();
        }

        /// <summary>
        /// Replaces memory slot _pos, reduced to its low five bits, with a Clone() of the matching
        /// MemoriasDisk slot. It also copies that slot's Free flag and marks the slot SyncDisk.
        /// </summary>
        public void Sincronizar_Memoria(int _hid, int _pos)
        {
            cajas[_hid].Memorias[_pos & 0x1F].Sets = (SetsEQ)cajas[_hid].MemoriasDisk[_pos & 0x1F].Sets.Clone();
            cajas[_hid].Memorias[_pos & 0x1F].Free = cajas[_hid].MemoriasDisk[_pos & 0x1F].Free;
            cajas[_hid].Memorias[_pos & 0x1F].SyncDisk = true;
        }

        /// <summary>
        /// Returns true when the unit's selected memory has bit 0x40 set. Otherwise it returns true
        /// only if every MemoriaEdit value equals its default: limiters, gains and delay 0,
        /// polarity 1, both mutes 0. Each EQ band must have filter 0, order 1, gain 0, Q 0.5, and a
        /// frequency of 250 plus 100 per band index, so band 2 must be at 450. Every check runs
        /// with no early exit, and any mismatch gives false.
        /// </summary>
        public bool Memorias_Check_Preset_Modificat(int _hid)
        {
            var ret = true;
            if (((int)cajas[_hid].MemoriaSelect & 0x40) == 64) return true;
            if (cajas[_hid].MemoriaEdit.Sets.LimiterHigh != (double)0.0)ret = false;
            if (cajas[_hid].MemoriaEdit.Sets.LimiterLow != (double)0.0) ret = false;
            if (cajas[_hid].MemoriaEdit.Sets.Polarity != 1) ret = false;
            if (cajas[_hid].MemoriaEdit.Sets.GainMuteHigh != 0) ret = false;
            if (cajas[_hid].MemoriaEdit.Sets.GainMuteLow != 0) ret = false;
            if (cajas[_hid].MemoriaEdit.Sets.GainHigh != (double)0.0) ret = false;
            if (cajas[_hid].MemoriaEdit.Sets.GainLow != (double)0.0) ret = false;
            if (cajas[_hid].MemoriaEdit.Sets.Delay != 0f) ret = false;
            for (int a = 0; a < cajas[_hid].MemoriaEdit.Sets.Sets.Length; a++)
            {
                if (cajas[_hid].MemoriaEdit.Sets.Sets[a].Filter != 0) ret = false;
                if (cajas[_hid].MemoriaEdit.Sets.Sets[a].Order != 1) ret = false;
                if (cajas[_hid].MemoriaEdit.Sets.Sets[a].Fq != (250 + (a * 100))) ret = false;
                if (cajas[_hid].MemoriaEdit.Sets.Sets[a].Gain != (double)0.0) ret = false;
                if (cajas[_hid].MemoriaEdit.Sets.Sets[a].Q != (double)0.5) ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds MemoriaEdit from the values held by the unit's Drv_NETV2 and records in
        /// MemoriasSync whether MemoriaEditDisk matched them. Drv_NETV2 is read without a null
        /// check, so it must be set before calling. MemoriaEdit is overwritten whatever the
        /// comparison finds.
        /// </summary>
        public void MemoriaEdit_Sincronizar(int _hid)
        {
            // Starts true and is cleared by any mismatch. Disk limiter and gain are passed through
            // XLAT_LimiterV2 and XLAT_GainV2 before being compared with the driver's values.
            var Sincronizat = true;
            if (XLAT_LimiterV2(cajas[_hid].MemoriaEditDisk.Sets.LimiterLow) != cajas[_hid].Drv_NETV2.Limiter) Sincronizat = false;

            if (cajas[_hid].MemoriaEditDisk.Sets.Polarity != cajas[_hid].Drv_NETV2.Polarity) Sincronizat = false;
            if (cajas[_hid].MemoriaEditDisk.Sets.Preset != cajas[_hid].Drv_NETV2.BasePreset) Sincronizat = false;

            if (cajas[_hid].MemoriaEditDisk.Sets.GainMuteLow != cajas[_hid].Drv_NETV2.Mute) Sincronizat = false;
            if (XLAT_GainV2(cajas[_hid].MemoriaEditDisk.Sets.GainLow) != cajas[_hid].Drv_NETV2.Gain) Sincronizat = false;

            if (cajas[_hid].MemoriaEditDisk.Sets.Delay_ms != cajas[_hid].Drv_NETV2.Delay_ms) Sincronizat = false;
            if (cajas[_hid].MemoriaEditDisk.Sets.Delay_mts != cajas[_hid].Drv_NETV2.Delay_mts) Sincronizat = false;


                // Driver values map back to settings as negative halves: a driver Limiter of 8
                // gives -4.0, and that value fills LimiterLow, LimiterLowV2 and LimiterHigh. Gain
                // maps the same way into GainLow, GainLowV2 and GainHigh, and the single Mute
                // fills both mute fields.
                cajas[_hid].MemoriaEdit.Sets.LimiterLow = -cajas[_hid].Drv_NETV2.Limiter / 2.0;
                cajas[_hid].MemoriaEdit.Sets.LimiterLowV2 = cajas[_hid].MemoriaEdit.Sets.LimiterLow;
                cajas[_hid].MemoriaEdit.Sets.LimiterHigh = cajas[_hid].MemoriaEdit.Sets.LimiterLow;
                cajas[_hid].MemoriaEdit.Sets.Polarity = cajas[_hid].Drv_NETV2.Polarity;
                cajas[_hid].MemoriaEdit.Sets.Preset = cajas[_hid].Drv_NETV2.BasePreset;
                cajas[_hid].MemoriaEdit.Sets.GainMuteLow = cajas[_hid].Drv_NETV2.Mute;
                cajas[_hid].MemoriaEdit.Sets.GainMuteHigh = cajas[_hid].Drv_NETV2.Mute;
                cajas[_hid].MemoriaEdit.Sets.GainLow = -(cajas[_hid].Drv_NETV2.Gain / 2.0);
                cajas[_hid].MemoriaEdit.Sets.GainLowV2 = cajas[_hid].MemoriaEdit.Sets.GainLow;
                cajas[_hid].MemoriaEdit.Sets.GainHigh = cajas[_hid].MemoriaEdit.Sets.GainLow;
                cajas[_hid].MemoriaEdit.Sets.Delay_ms = cajas[_hid].Drv_NETV2.Delay_ms;
                cajas[_hid].MemoriaEdit.Sets.Delay_mts = cajas[_hid].Drv_NETV2.Delay_mts;

              // Six EQ bands are compared and copied from the driver's EQ arrays, so SetsV2 and
              // those arrays must each hold at least six entries. EQ_G goes through
              // Convert_To_GainEQ, and EQ_Q is divided by 100, so a raw 100 gives a Q of 1.
              for (int a = 0; a < 6; a++)
            { 
                if (cajas[_hid].MemoriaEditDisk.Sets.SetsV2[a].Filter != cajas[_hid].Drv_NETV2.EQ_F[a]) Sincronizat = false;
                if (cajas[_hid].MemoriaEditDisk.Sets.SetsV2[a].Order != cajas[_hid].Drv_NETV2.EQ_O[a]) Sincronizat = false;
                if (cajas[_hid].MemoriaEditDisk.Sets.SetsV2[a].Fq != cajas[_hid].Drv_NETV2.EQ_Fq[a]) Sincronizat = false;
                if (cajas[_hid].MemoriaEditDisk.Sets.SetsV2[a].Gain != (double)Convert_To_GainEQ(cajas[_hid].Drv_NETV2.EQ_G[a])) Sincronizat = false;
                if (cajas[_hid].MemoriaEditDisk.Sets.SetsV2[a].Q != (cajas[_hid].Drv_NETV2.EQ_Q[a] / 100)) Sincronizat = false;

                cajas[_hid].MemoriaEdit.Sets.SetsV2[a].Filter = cajas[_hid].Drv_NETV2.EQ_F[a];
                cajas[_hid].MemoriaEdit.Sets.SetsV2[a].Order = cajas[_hid].Drv_NETV2.EQ_O[a];
                cajas[_hid].MemoriaEdit.Sets.SetsV2[a].Fq = cajas[_hid].Drv_NETV2.EQ_Fq[a];
                cajas[_hid].MemoriaEdit.Sets.SetsV2[a].Gain = (double)Convert_To_GainEQ(cajas[_hid].Drv_NETV2.EQ_G[a]);
                cajas[_hid].MemoriaEdit.Sets.SetsV2[a].Q = (cajas[_hid].Drv_NETV2.EQ_Q[a] / 100);
            }
            // MemoriasSync ends true only if every compared field, both top-level and per band,
            // matched.
            cajas[_hid].MemoriasSync = Sincronizat;
        }


    }
}
