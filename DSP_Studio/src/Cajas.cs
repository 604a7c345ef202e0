/*
 * Holds the editor's state for a fixed table of audio units: which slots are placed, which are
 * selected, which one has Focus, how units are tied by link numbers and by '#'-terminated group
 * strings, and which memory each unit is editing. Selection calls such as Select, Select_Group and
 * Select_Link first clear or set each unit's Select flag and Focus. They then call Sync_Group,
 * which copies the focused unit's edit sets to the rest of the selection and raises each target's
 * SyncMem flag. Group strings are parsed by Token_Read_Value, which Find_Group,
 * Sub_GrupList_En_Llista and Add_GrupList_En_Llista build on, and lgrupos is rebuilt from the
 * units' strings once a group has no members left. Grafset stops syncing and, like ModoGrup, stops
 * Selected from pulling linked units into the selection; Gestio_Missatges_Select asks the user
 * before data go to a mixed selection.
 */
using DSP_Studio;
using GLib;
using System;

namespace DSP_Studio
{
    public partial class Cajas
    {
        /// <summary>
        /// When false, Check_Correcto_Load sets Correcto to true and returns without scanning the
        /// units.
        /// </summary>
        public bool VeureCheck;
        public bool FullEQ;

        public Configuracion config;

        public string titulo;
        public string proyecto;

        /// <summary>
        /// Index into cajas of the main unit whose edit data Sync_Group copies to the rest of the
        /// selection; -1 means there is none, and Sync_Group and Force_Update_Sync_Group then do
        /// nothing.
        /// </summary>
        public int Focus;
        public bool Clear;
        public int SetupVars;

        public string error;

        /// <summary>
        /// While true, Sync_Group, Force_Update_Sync_Group and Gestio_Missatges_Select return at
        /// once, and Selected returns the plain selection without adding linked units unless
        /// forced. Grafset_Mode syncs the selection when this flag turns from true to false.
        /// </summary>
        public bool Grafset;
        /// <summary>
        /// While true, Selected returns the plain workspace selection and does not add linked
        /// units, unless it is called with _forcelink set.
        /// </summary>
        public bool ModoGrup;

        /* ETHERNET */
        public Port_Socket scanNET;        
        public string scanNET_IP;
        public Int64 scanNET_Timeout;
        public int ultimscanNET;   
        /// <summary>
        /// Distinct group names without their '#' separators, appended by Add_Grup_En_Llista;
        /// Remove_Group and Group_List_Rebuild empty it and refill it from every unit's Group
        /// string.
        /// </summary>
        public string[] lgrupos;

        public bool modoscanNET;

        public string Tab;
        public bool Correcto;
        public bool UltimCorrecto;
        public string Grup;

        /// <summary>
        /// While true, Sync_Group still marks the first entry of a multi-unit selection as Editant
        /// but copies nothing to the other units.
        /// </summary>
        public bool ModoEditReduit;

        /* 485 */
        public bool modoidentificar485;
        public int ultimscan485;
        public int timeout485;
        public bool modoscan485;

        /* CAJA */
        public Caja[] cajas;
        /// <summary>
        /// Built with the same MAX_CAJAS size as cajas, and every slot gets its own Caja in the
        /// constructor.
        /// </summary>
        public Caja[] cajasDetect;
        public Cajas_Modelos[] modelos;

        /* MEMORIAS HD */
        public SetsEQ[] MemoriasLib;

        /// <summary>
        /// Filled with MAX_GROUPS fresh GGroups entries in the constructor, so no slot is null
        /// afterwards.
        /// </summary>
        public GGroups[] groups;
        
        /* V2 Slave <--> Master COMMS */
        public Control_V2 V2_Control;

        #region DEFINICION_CLASES
        /* PARAMETROS CAJA */
        public int jtimeout;

        
        public LogFile _logEthernet;

        public int ModoLinkIP;
        public string ModoLinkIP_Select;
        public int ModoLink;

        public string ModoLinkModel;
        public int ModoLinkGrup;
        public string ModoLinkGrupID;        
      
        #endregion

        /// <summary>
        /// Grafset value seen by the previous Grafset_Mode call. It starts true, so the first
        /// switch of Grafset to false is detected as a change.
        /// </summary>
        private bool UltimGrafsetMode;
        /// <summary>
        /// Written by Detectar_Modo_Edicion: 1 when every selected unit shares the model of the
        /// given unit, otherwise 0, and 0 when no unit is given.
        /// </summary>
        public int Modo_Edicio;
        public int Error_Grupo;
        private int intentstart;

        /// <summary>
        /// Sets every flag to its starting value, builds all unit, model and group tables, and then
        /// loads models, the default library and the reset state, in that order.
        /// </summary>
        public Cajas( ref Configuracion _config )
        {
            config                      = _config;            
            // The command log is opened while the object is built, under a name from
            // GLib.LogFile.LogFile_Timestamp with ".log" appended.
            _logEthernet                = new LogFile(GLib.LogFile.LogFile_Timestamp("Commands") + ".log");
            jtimeout                    = config.jtimeout;
            VeureCheck                  = false;
            modoscanNET                 = false;
            modoscan485                 = false;
            scanNET                     = null;
            ultimscan485                = 0;
            ultimscanNET                = 0;
            timeout485                  = 0;
            Error_Grupo                 = 0;
            Correcto                    = true;
            ModoLink                    = -1;
            ModoLinkGrup                = -1;
            ModoLinkGrupID              = "";
            ModoGrup                    = false;
            ModoLinkIP                  = -1;
            ModoLinkIP_Select           = "";
            Modo_Edicio                 = 0;
            FullEQ                      = false;
            Clear                       = true;
            SetupVars                   = 0;
            ModoEditReduit              = false;
            UltimGrafsetMode            = true;
            Grafset                     = true;
            Grup                        = "";
            Tab                         = "Desktop";
            modoidentificar485          = false;
            // The default project path is blank.dspstudio in the user's Personal folder, joined
            // with a '/' separator.
            proyecto                    = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/blank.dspstudio";
            MemoriasLib                 = new SetsEQ[0];

            titulo                      = "Proyecto en blanco";
            Focus                       = -1;                       
       

            lgrupos = new string[0];

            /* PARAMETROS CAJA */            
            cajas = new Caja[MAX_CAJAS];

            // Every slot gets its own Caja, so later code indexes cajas[n] for any n below
            // MAX_CAJAS without a null check. Whether a slot is in use is judged by its Pos: most
            // methods below skip slots whose Pos is -1, and a few test Pos >= 0 instead.
            for (int gc = 0; gc < MAX_CAJAS; gc++)
            {
                cajas[gc] = new Caja();
            }           

            /* CAJAS DETECTADAS */
            cajasDetect = new Caja[MAX_CAJAS];

            for (int gc = 0; gc < MAX_CAJAS; gc++)
            {
                cajasDetect[gc] = new Caja();
            }          

            /* PARAMETROS MODELO */
            modelos    = new Cajas_Modelos[MAX_MODELOS];

            for (int gm = 0; gm < MAX_MODELOS; gm++)
            {
                modelos[gm] = new Cajas_Modelos();
            }          

            groups = new GGroups[MAX_GROUPS];
            for (int ig = 0; ig < MAX_GROUPS; ig++)
            {
                groups[ig] = new GGroups();
            }           

            // All four tables are filled before Load_Models, Load_Lib and Reset run. Control_V2 is
            // built last, so it receives this instance after those three calls.
            Load_Models();
            Load_Lib("Default.dspstudiolib3", false);            
            Reset();

            #region V2_CONTROL
            V2_Control = new Control_V2(ref config, this);
            #endregion
        }
        
        /// <summary>
        /// Counts the other placed units that share _id's link number, leaving _id itself out. For
        /// example, with units 0, 3 and 7 all on link 2, Count_Links(3) returns 2. It returns 0
        /// when the table is null, when _id has Pos -1, or when its Link is -1.
        /// </summary>
        public int Count_Links(int _id)
        {
            if (cajas == null) return 0;
            if (cajas[_id].Pos == -1) return 0;          
            
            int _cnt    = 0;
            int _link   = 0;

            _link       = cajas[_id].Link;

            if (cajas[_id].Pos == -1 || _link == -1) return 0;
            
            for (int n = 0; n < MAX_CAJAS; n++)
            {
                if (cajas[n].Pos != -1)
                {
                    if (cajas[n].Link == _link)
                    {
                        if (n != _id)
                        {
                            _cnt++;
                        }
                    }
                }
            }

            return _cnt;
        }

        /// <summary>
        /// Only switches the current tab and marks the configuration as modified; no unit is moved
        /// or changed.
        /// </summary>
        public void New_Tab( string _tab )
        {
            Tab = _tab;            
            config.modificado = true;
        }

        /// <summary>
        /// Returns to the Desktop tab and moves each placed unit of the removed tab onto Desktop,
        /// writing -100000 into both its X and Y. The configuration is marked as modified.
        /// </summary>
        public void Remove_Tab( string _tab )
        {
            Tab = "Desktop";
            config.modificado = true;

            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (cajas[c].Pos != -1)
                {
                    if (cajas[c].Tab == _tab)
                    {
                        cajas[c].Tab    = "Desktop";
                        cajas[c].X      = -100000;
                        cajas[c].Y      = -100000;
                    }

                    // A placed unit with an empty Tab is also put on Desktop, whichever tab is
                    // being removed.
                    if (cajas[c].Tab == "")
                    {
                        cajas[c].Tab    = "Desktop";
                    }
                }
            }
        }

        /// <summary>
        /// Unlike New_Tab, this leaves config.modificado untouched, so changing tabs does not mark
        /// the project as modified.
        /// </summary>
        public void Select_Tab( string _tab )
        {
            Tab = _tab;            
        }

        /// <summary>
        /// Adds _grp to each unit of the plain workspace selection; linked units are not added,
        /// because Selected_No_Link skips link expansion.
        /// </summary>
        public void Assign_Group(string _grp)
        {
            int[]       _sel;

            _sel = Selected_No_Link();

            if (_sel.Length > 0)
            {
                for (int s = 0; s < _sel.Length; s++ )
                {
                    // A unit whose string already contains _grp is skipped, so the name appears at
                    // most once in that unit's string.
                    if (Find_Group(cajas[_sel[s]].Group, _grp) == false)
                    {
                        Sub_GrupList_En_Llista(cajas[_sel[s]].Group, _grp);
                        cajas[_sel[s]].Group += _grp + "#";
                    }
                }
            }
        }

        /// <summary>
        /// EN CASO DE HACER CLICK DETECTAMOS EL GRUPO DE SELECCION
        /// </summary>
        /// <param name="_c"></param>
        /// <param name="_grp"></param>
        public void Assign_Group(int _c, string _grp)
        {
            // The group is removed first and then appended, so it ends up last and appears exactly
            // once. For example, "A#B#" with "A" becomes "B#A#".
            cajas[_c].Group = Sub_GrupList_En_Llista(cajas[_c].Group, _grp);
            cajas[_c].Group += _grp + "#";
        }

        /// <summary>
        /// BUSCAMOS SI HAY ALGUN COMPONENTE CON EL GRUPO
        /// </summary>
        /// <param name="_grp"></param>
        /// <returns></returns>
        public bool Grup_Buid( string _grp )
        {
            // Returns false at the first slot whose Group string contains _grp, and true when no
            // slot has it. Remove_Group and Purge_Grup use the true result to decide that lgrupos
            // must be rebuilt.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (Find_Group(cajas[c].Group, _grp) == true)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// CONSTRUIMOS EL NUMERO POR NOMBRE DE MODELO
        /// </summary>
        /// <param name="_grp"></param>
        /// <returns></returns>
        public string Group_Format(string _grp)
        {
            // Builds a text that counts the group's members per model, in the order in which each
            // model is first met. For example, members with models X, Y and X give "X (2) Y (1) ",
            // with a trailing space; a group with no members gives "".
            string _tmp     = "";

            int _cnt        = 0;
            int[] _check    = new int[MAX_CAJAS];

            // The first pass packs the member indices into the front of _check. Each entry is
            // reset to -1 as the scan reaches it, and because _cnt never passes c, every index
            // written lands at or before the current position.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                _check[c] = -1;
                if (Find_Group(cajas[c].Group, _grp) == true)
                {
                    _check[_cnt++] = c;
                }
            }

            if (_cnt > 0)
            {
                for (int c = 0; c < _cnt; c++)
                {
                    if (_check[c] != -1)
                    {
                        string _md  = cajas[_check[c]].Model;
                        int _id     = 1;
                        // Setting an entry to -1 marks that unit as counted, so the outer loop
                        // skips the later members that the inner loop has already added to this
                        // model's count.
                        _check[c]   = -1;

                        for (int i = 0; i < _cnt; i++)
                        {
                            if (_check[i] != -1)
                            {
                                if (cajas[_check[i]].Model == _md)
                                {
                                    _id++;
                                    _check[i] = -1;
                                }
                            }
                        }

                        _tmp += _md + " (" + _id.ToString() + ") ";
                    }
                }
            }

            return _tmp;
        }

        /// <summary>
        /// DESASIGNAR GRUP A LAS CAJAS SELECCIONADAS
        /// </summary>
        /// <param name="_grp"></param>
        public void Remove_Group(string _grp)
        {
            // Takes the selection as Selected returns it, which includes linked units unless
            // Grafset or ModoGrup is on.
            int[] _sel = Selected(true,false );

            if (_sel.Length == 0)
            {
                // With nothing selected, the group is removed from every placed unit.
                _sel = Select_All();
            }

            if( _sel.Length > 0 )
            {
                for (int s = 0; s < _sel.Length; s++)
                {                    
                    if (Find_Group(cajas[_sel[s]].Group, _grp) == true)
                    {
                        cajas[_sel[s]].Group = Sub_GrupList_En_Llista(cajas[_sel[s]].Group, _grp);
                    }
                }
            }
            

            // Once no unit carries the group, lgrupos is built again from every non-empty Group
            // string; strings equal to "#" are skipped as well.
            if (Grup_Buid(_grp) == true)
            {
                lgrupos = new string[0];
                for (int c = 0; c < cajas.Length; c++)
                {
                    if (cajas[c].Group != "")
                    {
                        if (cajas[c].Group != "#")
                        {
                            Add_GrupList_En_Llista(cajas[c].Group);
                        }
                    }
                }
            }       
        }

        /// <summary>
        /// Empties lgrupos and collects every name from all Group strings. Because the list starts
        /// empty, Add_Grup_En_Llista calls Add_Group_Gain_New once for each distinct name found.
        /// </summary>
        public void Group_List_Rebuild()
        {
            lgrupos = new string[0];
            for (int c = 0; c < cajas.Length; c++)
            {
                if (cajas[c].Group != "")
                {
                    if (cajas[c].Group != "#")
                    {
                        Add_GrupList_En_Llista(cajas[c].Group);
                    }
                }
            }
        }

        /// <summary>
        /// Changes a single unit, and only if it holds the group; Restore_Gain then resends that
        /// unit's gains, so a unit that was not in the group keeps its gains untouched.
        /// </summary>
        public void Remove_Group(int _c,string _grp)
        {
            if (Find_Group(cajas[_c].Group, _grp) == true)
            {                
                cajas[_c].Group = Sub_GrupList_En_Llista(cajas[_c].Group, _grp);                
                Restore_Gain(_c);
            }
        }

        /// <summary>
        /// Runs Remove_Group on every slot, empty ones included, so Restore_Gain runs for each unit
        /// that held the group.
        /// </summary>
        public void Purge_Grup( string _grp )
        {
            // Tots els dispositius amb el grup llevem el grup.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                Remove_Group(c, _grp);                
            }

            // Si és l'últim grup que ens queda reconstruim el recompte.
            if (Grup_Buid(_grp))
            {
                Group_List_Rebuild();
            }
        }

        /// <summary>
        /// Re-sends this unit's low and high gains plus what its remaining groups add, so an
        /// ungrouped unit gets its stored gains back. Only this unit is sent to, not the selection.
        /// </summary>
        public void Restore_Gain( int _pos )
        {
            Control_Vars_Editor_RelGain(idVars.RelGain, _pos);
        }

        /// <summary>
        /// TOKENEADOR PARA MIRAR SI EXISTE UN GRUPO
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static string Token_Read_Value(string ch, int pos)
        {
            // Returns the token at index pos from a '#'-terminated list. For "A#B#", pos 0 returns
            // "A" and pos 1 returns "B"; for pos 2 no further '#' is found and the result is "".
            // Text after the last '#' is never returned, so "A#B" yields "A" and then "". An empty
            // segment, as in "A##B#", yields "" at pos 1, and callers that stop at "" therefore
            // never reach "B".
            int tctype,
                cnt,
                k,
                l;

            string tmp;


            tctype = 0;
            cnt    = 0;
            k      = 0;
            l      = 0;
            tmp    = "";
           
            // A leading '|' is skipped, so "|A#" reads as "A#".
            if (ch.IndexOf("|", 0) == 0)
            {
                l++;
            }

            do
            {
                k = ch.IndexOf("#", l);

                if (k != -1)
                {
                    tmp = ch.Substring(l, k - l);
                    l = k + 1;

                    if (cnt == pos)
                    {
                        tctype = 1;
                    }
                    cnt++;
                }
                else
                {
                    // tctype 2 means the list ran out before reaching pos. It also turns a token
                    // that was read before the end into "", so the caller's stop condition holds.
                    tctype = 2;
                }
            } while (tctype == 0);

            if (tctype == 2)
            {
                tmp = "";
            }

            return tmp;
        }

        /// <summary>
        /// Compares with ==, which is an exact, case-sensitive match on the whole name.
        /// </summary>
        public bool Grup_En_Llista(string _g)
        {
            for (int i = 0; i < lgrupos.Length; i++)
            {
                if (lgrupos[i] == _g)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false and changes nothing when the name is already listed. Otherwise it grows
        /// the array by one, appends the name and registers a gain entry for it through
        /// Add_Group_Gain_New with 0.
        /// </summary>
        public bool Add_Grup_En_Llista(string _g)
        {
            for (int i = 0; i < lgrupos.Length; i++)
            {
                if (lgrupos[i] == _g)
                {
                    return false;
                }
            }
            
            Array.Resize(ref lgrupos, lgrupos.Length + 1);
            lgrupos[lgrupos.Length - 1] = _g;
            Add_Group_Gain_New(_g, 0);

            return true;
        }

        /// <summary>
        /// Adds each token of a unit's Group string to lgrupos and stops at the first empty token.
        /// It returns true in every case, including when nothing new was added.
        /// </summary>
        public bool Add_GrupList_En_Llista(string _g)
        {
            int _c  = 0;
            string _tmp = "";

            do
            {
                _tmp = Token_Read_Value(_g, _c);
                if (_tmp != "")
                {
                    Add_Grup_En_Llista(_tmp);
                }

                _c++;
            } while (_tmp != "");

            return true;
        }

        /// <summary>
        /// Rebuilds the list without _g, removing every occurrence of it. For example,
        /// ("FOH#MON#FOH#", "FOH") gives "MON#". The result is either empty or ends with '#', and
        /// tokens after an empty segment are dropped.
        /// </summary>
        public string Sub_GrupList_En_Llista(string _ll, string _g)
        {
            int _c  = 0;
            string _tmp = "";
            string _ret = "";

            do
            {
                _tmp = Token_Read_Value(_ll, _c);
                if (_tmp != _g)
                {
                    if (_tmp != "")
                    {
                        _ret += _tmp + "#";
                    }
                }

                _c++;
            } while (_tmp != "");

            return _ret;
        }

        /// <summary>
        /// True when any token of _lg equals _g exactly. An empty _g never matches, because an
        /// empty token ends the scan first.
        /// </summary>
        public bool Find_Group(string _lg, string _g)
        {
            int _ct = 0;
            string _tk = "";

            do
            {
                _tk = Token_Read_Value(_lg, _ct);

                if (_tk != "")
                {
                    if (_tk == _g)
                    {
                        return true;
                    }
                }

                _ct++;
            } while (_tk != "");


            return false;
        }

        /// <summary>
        /// SELECCIONA LOS GRUPOS
        /// </summary>
        /// <param name="_grp"></param>
        public void Select_Group( string _grp )
        {
            // Records the group name, clears every selection flag and Focus, selects each member,
            // and then updates Correcto.
            Grup = _grp;

            // Fora totes les seleccions.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                cajas[c].Select = 0;
            }

            Focus = -1;

            // Fixem el grup seleccionat.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (Find_Group(cajas[c].Group, _grp) == true)
                {
                    // Select_Gain only sets Select and Focus, with no memory load or Sync_Group.
                    // The first member becomes Focus because the selection is still empty when it
                    // is reached.
                    Select_Gain(c, false);
                }
            }

            // Comprovació de l'estat del missatge.
            Check_Correcto();
        }

        /// <summary>
        /// Clears every selection and selects each unit with link number _lnk through Select, which
        /// may load its memory into the edit set and sync the selection.
        /// </summary>
        public void Select_Link( int _lnk )
        {
            // FORA TOTES LES SELECCIONS.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                cajas[c].Select = 0;
            }

            Focus = -1;

            // FIXEM EL GRUP SELECCIONAT.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (cajas[c].Link == _lnk)
                {
                    Select(c, false);
                }
            }

            // FORÇEM EL ASPECTE DEL FOCUS.
            int[] _s = Selected(true, false);
            // Selecting the first entry again with _unica set makes it Focus; because
            // Selected(true, ...) puts Focus first, this is the unit that was already focused.
            Select(_s[0], true);

            // COMPROVEM ESTAT DEL MISSATGE
            Check_Correcto();
        }

        /// <summary>
        /// Lists the group's members in slot order without touching Select, Focus or Grup.
        /// </summary>
        public int[] Preview_Select_Group(string _grp)
        {
            int[] _ret = new int[0];

            // FIXEM EL GRUP SELECCIONAT.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (Find_Group(cajas[c].Group, _grp) == true)
                {
                   int _pos =  _ret.Length;
                   Array.Resize(ref _ret, _ret.Length + 1);
                   _ret[_pos] = c;
                }
            }

            return _ret;
        }

        /// <summary>
        /// ESTABLECE SI TODOS LOS EQUIPOS DETECTADOS TIENEN EL MISMO GRUPO PARA ASIGNAR EN EL BOTON "#"
        /// </summary>
        /// <returns></returns>
        public string Check_Select_Group()
        {
            // Forçem buit Grup.
            string _c = "";

            // Agafem el grup comú.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                // Compares the full Group strings of the selected units, so "A#B#" and "B#A#"
                // count as different and give "". An unselected or empty selection also gives "".
                if (cajas[c].Select != 0)
                {
                    if( _c == "" )
                    {
                        _c = cajas[c].Group;
                    }

                    if (cajas[c].Group != _c)
                    {
                        return "";
                    }
                }
            }

            // A lone "#" is returned as "", the same as having no group.
            if (_c == "#")
            {
                _c = "";
            }

            return _c;
        }

        /// <summary>
        /// A negative position is ignored. Clearing MemoriasLeidas makes Gestio_Missatges_Select
        /// return 0 for this unit and makes Select skip loading its edit set until the memories are
        /// read again.
        /// </summary>
        public void Reload_Mem( int _pos )
        {
            if (_pos >= 0)
            {
                cajas[_pos].MemoriasIdentificadas = 0;
                cajas[_pos].OperandosIdentificados = 0;

                cajas[_pos].MemoriasLeidas = false;
            }  
        }        

        /// <summary>
        /// Calls Sync_Group only on the step from Grafset true to Grafset false, and then records
        /// the current value for the next call.
        /// </summary>
        public void Grafset_Mode()
        {
            if (Grafset == false)
            {
                if (UltimGrafsetMode == true)
                {
                    int[] _Sel = Selected(true, false);
                    Sync_Group(_Sel, false, false);
                }
            }

            UltimGrafsetMode = Grafset;
        }

        /// <summary>
        /// MIRAMOS QUE TODAS LAS CAJAS SEAN DEL MISMO MODELO SELECCIONADAS
        /// </summary>
        /// <returns></returns>
        public bool Check_Select_Models()
        {
            // Uses Selected, so linked units pulled into the selection also take part in the model
            // check. It returns false for an empty selection.
            int[] _Selected = Selected(true, false);

            if (_Selected.Length == 0) return false;

            string _Model = "";
            for (int c = 0; c < _Selected.Length; c++)
            {
                if (_Model == "")
                {
                    _Model = cajas[_Selected[c]].Model;
                }
                if (cajas[_Selected[c]].Model != _Model)
                {
                    return false;
                }                
            }

            return true;
        }

        /// <summary>
        /// MIRAMOS QUE TODAS LAS CAJAS SEAN DEL MISMO MODELO SELECCIONADAS
        /// </summary>
        /// <returns></returns>
        public bool Check_Select_Models( int[] s )
        {
            // Same check over the indices passed in, without consulting or changing the selection.
            int[] _Selected = s;

            if (_Selected.Length == 0) return false;

            string _Model = "";
            for (int c = 0; c < _Selected.Length; c++)
            {
                if (_Model == "")
                {
                    _Model = cajas[_Selected[c]].Model;
                }
                if (cajas[_Selected[c]].Model != _Model)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// SINCRONIZA LOS PARAMETROS DE 1 DISPOSITIVO MASTER >< A UN SET DE DISPOSITIVOS ESCLAVOS
        /// </summary>
        /// <param name="sel"></param>
        public void Force_Update_Sync_Group(int[] sel)
        {
            // Stops when Grafset is on, when sel is empty or when there is no Focus. Otherwise it
            // flags sel[0] for update and passes each of its edit sets to Control_Vars_Editor.
            if (Grafset == true) return;

            if (sel.Length == 0) return;
            if (Focus == -1) return;                     

            cajas[sel[0]].Update = true;

            if (cajas[sel[0]].Driver == "NET")
            {
                for (int ff = 0; ff < cajas[sel[0]].MemoriaEdit.Sets.Sets.Length; ff++)
                {
                    // Set ff goes out under idVars.EQ1 + ff, so set 0 maps to EQ1 and set 2 to the
                    // id two places after it.
                    Control_Vars_Editor( (idVars)( (int)idVars.EQ1 + ff), cajas[sel[0]].MemoriaEdit.Sets.Sets[ff] );                
                }
            }
            else
            {
                for (int ff = 0; ff < cajas[sel[0]].MemoriaEdit.Sets.Sets.Length; ff++)
                {
                    Control_Vars_Editor((idVars)((int)idVars.EQ1 + ff), cajas[sel[0]].MemoriaEdit.Sets.Sets[ff]);
                }
            }         
        }

        /// <summary>
        /// SINCRONIZA LOS PARAMETROS DE 1 DISPOSITIVO MASTER >< A UN SET DE DISPOSITIVOS ESCLAVOS
        /// </summary>
        /// <param name="sel"></param>
        public void Sync_Group(int[] sel, bool _edit, bool force = false )
        {   
            // Stops when Grafset is on, when sel is empty or when there is no Focus. The model of
            // Focus decides which units get a full copy and which get only levels and delay.
            if (Grafset == true) return;
            
            if (sel.Length == 0) return;            
            if (Focus == -1) return;

            #region SINCRONIZAR EL ABSOLUTE VALUE ARRAY
            // Sacamos el modelo de la caja principal, esta funcion se llama cuando la caja principal se actualiza.
            string _Model = cajas[Focus].Model;

            // Primero la caja principal necesita actualizar la parte abs del array.
            if ((sel.Length > 1 && sel[0] == Focus) || force == true)
            {
                // Sets
                for (int c = 0; c < 5; c++)
                {
                    // Only the first five sets of the focused unit have AB_Array recalculated,
                    // using Equalizer.Calcula_Abs with 48000 as its last argument. This happens
                    // when Focus heads a multi-unit selection, or when force is set.
                    cajas[Focus].MemoriaEdit.Sets.Sets[c].AB_Array =
                        Equalizer.Calcula_Abs(
                        (Equalizer.Filtro)cajas[Focus].MemoriaEdit.Sets.Sets[c].Filter,
                        cajas[Focus].MemoriaEdit.Sets.Sets[c].Gain,
                        cajas[Focus].MemoriaEdit.Sets.Sets[c].Fq,
                        cajas[Focus].MemoriaEdit.Sets.Sets[c].Q,
                        cajas[Focus].MemoriaEdit.Sets.Sets[c].Order,
                        48000);
                }                
            }
            #endregion

            #region SINCRONIZAR EL RESTO DE CAJAS
            // In a multi-unit selection the first entry is only marked Editant. The other entries
            // are skipped when they equal Focus, and the rest receive copies from it.
            for (int c = 0; c < sel.Length; c++)
            {
                if (c == 0 && sel.Length > 1)
                {
                    cajas[sel[c]].Editant = true;
                }
                else if (sel[c] != Focus)
                {
                    if (cajas[sel[c]].Model == _Model)
                    {
                        // Si el modo reducido esta activado detectamos si es modo grupo por si estabamos editando limiters o ganancias
                        if (ModoEditReduit == false)
                        {
                            cajas[sel[c]].Editant = true;
                            // A unit of the same model takes a Clone of the focused unit's whole
                            // set, then has preset, limiters, gains, delay, polarity and mutes
                            // written over again from Focus.
                            cajas[sel[c]].MemoriaEdit.Sets = (SetsEQ)cajas[Focus].MemoriaEdit.Sets.Clone();

                            #region REASIGNAR PRESETS

                            cajas[sel[c]].MemoriaEdit.Sets.Preset = cajas[Focus].MemoriaEdit.Sets.Preset;
                            // A preset of 0 or below is stored as 1, so a copied unit always ends
                            // with a preset of at least 1.
                            if (cajas[sel[c]].MemoriaEdit.Sets.Preset <= 0)
                            {
                                cajas[sel[c]].MemoriaEdit.Sets.Preset = 1;
                            }

                            #endregion

                            cajas[sel[c]].MemoriaEdit.Sets.LimiterLow = cajas[Focus].MemoriaEdit.Sets.LimiterLow;
                            cajas[sel[c]].MemoriaEdit.Sets.LimiterLowV2 = cajas[Focus].MemoriaEdit.Sets.LimiterLowV2;
                            cajas[sel[c]].MemoriaEdit.Sets.LimiterHigh = cajas[Focus].MemoriaEdit.Sets.LimiterHigh;
                            cajas[sel[c]].MemoriaEdit.Sets.GainLow = cajas[Focus].MemoriaEdit.Sets.GainLow;
                            cajas[sel[c]].MemoriaEdit.Sets.GainLowV2 = cajas[Focus].MemoriaEdit.Sets.GainLowV2;
                            cajas[sel[c]].MemoriaEdit.Sets.GainHigh = cajas[Focus].MemoriaEdit.Sets.GainHigh;
                            cajas[sel[c]].MemoriaEdit.Sets.Delay = cajas[Focus].MemoriaEdit.Sets.Delay;
                            cajas[sel[c]].MemoriaEdit.Sets.Delay_ms = cajas[Focus].MemoriaEdit.Sets.Delay_ms;
                            cajas[sel[c]].MemoriaEdit.Sets.Delay_mts = cajas[Focus].MemoriaEdit.Sets.Delay_mts;
                            cajas[sel[c]].MemoriaEdit.Sets.Polarity = cajas[Focus].MemoriaEdit.Sets.Polarity;
                            cajas[sel[c]].MemoriaEdit.Sets.GainMuteLow = cajas[Focus].MemoriaEdit.Sets.GainMuteLow;
                            cajas[sel[c]].MemoriaEdit.Sets.GainMuteHigh = cajas[Focus].MemoriaEdit.Sets.GainMuteHigh;

                            // SyncMem is cleared, given phase 0 and then set again, so a sync that
                            // is already running for this unit starts over from that phase.
                            cajas[sel[c]].SyncMem = false;
                            cajas[sel[c]].SyncMemFase = 0;
                            cajas[sel[c]].SyncMem = true;
                        }
                    }
                    else
                    {
                        // Si el modo reducido esta activado detectamos si es modo grupo por si estabamos editando limiters o ganancias
                        if (ModoEditReduit == false)
                        {
                            cajas[sel[c]].Editant = true;
                            // A unit of another model receives no EQ sets or preset, only
                            // limiters, gains, delay, polarity and mutes, and its sync starts at
                            // phase 10.
                            cajas[sel[c]].MemoriaEdit.Sets.LimiterLow = cajas[Focus].MemoriaEdit.Sets.LimiterLow;
                            cajas[sel[c]].MemoriaEdit.Sets.LimiterLowV2 = cajas[Focus].MemoriaEdit.Sets.LimiterLowV2;
                            cajas[sel[c]].MemoriaEdit.Sets.LimiterHigh = cajas[Focus].MemoriaEdit.Sets.LimiterHigh;
                            cajas[sel[c]].MemoriaEdit.Sets.GainLow = cajas[Focus].MemoriaEdit.Sets.GainLow;
                            cajas[sel[c]].MemoriaEdit.Sets.GainLowV2 = cajas[Focus].MemoriaEdit.Sets.GainLowV2;
                            cajas[sel[c]].MemoriaEdit.Sets.GainHigh = cajas[Focus].MemoriaEdit.Sets.GainHigh;
                            cajas[sel[c]].MemoriaEdit.Sets.Delay = cajas[Focus].MemoriaEdit.Sets.Delay;
                            cajas[sel[c]].MemoriaEdit.Sets.Delay_ms = cajas[Focus].MemoriaEdit.Sets.Delay_ms;
                            cajas[sel[c]].MemoriaEdit.Sets.Delay_mts = cajas[Focus].MemoriaEdit.Sets.Delay_mts;
                            cajas[sel[c]].MemoriaEdit.Sets.Polarity = cajas[Focus].MemoriaEdit.Sets.Polarity;
                            cajas[sel[c]].MemoriaEdit.Sets.GainMuteLow = cajas[Focus].MemoriaEdit.Sets.GainMuteLow;
                            cajas[sel[c]].MemoriaEdit.Sets.GainMuteHigh = cajas[Focus].MemoriaEdit.Sets.GainMuteHigh;

                            cajas[sel[c]].SyncMem = false;
                            cajas[sel[c]].SyncMemFase = 10;
                            cajas[sel[c]].SyncMem = true;
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// GESTIONA LA SINCRONIZACION DEL BOTON CON1-CON2-CON3 AL CAMBIO DE MEMORIA
        /// </summary>
        /// <param name="_pos"></param>
        /// <param name="_mem"></param>
        public void Mem_To_Edit(int _pos, bool _mem)
        {
            // Bit 0x40 of MemoriaSelect chooses MemoriasPS over Memorias, and the low five bits
            // give the index. For example, 0x43 loads MemoriasPS[3] and 0x05 loads Memorias[5].
            int mem = cajas[_pos].MemoriaSelect;

            if ((mem & 0x40) == 0x40)
            {
                // With _mem true, Editant is cleared before the load; with _mem false, as Select
                // uses it, Editant keeps its value.
                if (_mem == true)
                {
                    cajas[_pos].Editant = false;
                }                

                mem &= 0x1F;
                cajas[_pos].MemoriaEdit.Sets = (SetsEQ)cajas[_pos].MemoriasPS[mem].Sets.Clone();
            }
            else
            {
                mem &= 0x1F;

                if (_mem == true)
                {
                    cajas[_pos].Editant = false;
                }

                cajas[_pos].MemoriaEdit.Sets = (SetsEQ)cajas[_pos].Memorias[mem].Sets.Clone();
            }
        }

        /// <summary>
        /// CONVERTI MEMORIA DISCO EN EDICION -> PASA UNA MEMORIA ESPRESADA EN IND A UNA MEMORA DE TRABAJO
        /// </summary>
        /// <param name="_base"></param>
        /// <param name="_pos"></param>
        /// <param name="_mem"></param>
        public void MemDisk_N_To_Edit(int _base, int _pos, int _mem )
        {
            // Copies Free and a Clone of the disk memory _mem of unit _base into the edit memory
            // of unit _pos; _base and _pos can be different units.
            cajas[_pos].MemoriaEdit.Free                    = cajas[_base].MemoriasDisk[_mem].Free;            

            // Copiem les dades de la memoria base en la set del modelo editat.
            switch (cajas[_pos].Driver)
            {
                case "NET":
                    cajas[_pos].MemoriaEdit.Sets = (SetsEQ)cajas[_base].MemoriasDisk[_mem].Sets.Clone();
                    break;

                default:
                    cajas[_pos].MemoriaEdit.Sets = (SetsEQ)cajas[_base].MemoriasDisk[_mem].Sets.Clone();                
                    break;
            }            
        }

        public void MemoriasDisk_To_Memorias(int[] _sel)
        {
            // For each selected unit, replaces all MAX_MEMORIAS working memories with Clones of
            // its own disk memories and their Free values.
            for (int s = 0; s < _sel.Length; s++)
            {
                for (int m = 0; m < MAX_MEMORIAS; m++)
                {
                    cajas[_sel[s]].Memorias[m].Sets = (SetsEQ)cajas[_sel[s]].MemoriasDisk[m].Sets.Clone();
                    cajas[_sel[s]].Memorias[m].Free = cajas[_sel[s]].MemoriasDisk[m].Free;                   
                }
            }
        }

        /// <summary>
        /// CONVERTI MEMORIA DISCO EN EDICION -> PASA UNA MEMORIA ESPRESADA EN IND A UNA MEMORA DE TRABAJO
        /// </summary>
        /// <param name="_pos"></param>
        /// <param name="_mem"></param>
        public void Mem_N_To_Edit(int _base, int _pos, int _mem)
        {
            // Works like MemDisk_N_To_Edit, but the source is the working memory _mem of unit
            // _base.
            cajas[_pos].MemoriaEdit.Free                    = cajas[_base].Memorias[_mem].Free;
            string cajaDriver = cajas[_pos].Driver;

           
            // Copiem les dades de la memoria base en la set del modelo editat.
            switch ( cajaDriver )
            {
                case "NET":
                    cajas[_pos].MemoriaEdit.Sets = (SetsEQ)cajas[_base].Memorias[_mem].Sets.Clone();
                    break;

                default:
                    cajas[_pos].MemoriaEdit.Sets = (SetsEQ)cajas[_base].Memorias[_mem].Sets.Clone();              
                    break;
            }            
        }

        /// <summary>
        /// Returns 1 to go on and 0 to stop, which covers unread memories and Cancel. It returns 2
        /// for Yes and 3 for No in the confirmation dialog, and 1 at once when Grafset is on.
        /// </summary>
        public int Gestio_Missatges_Select(int _pos, bool _unica,int[] sel, bool _grup )
        {
            if (Grafset == true) return 1;

            // Si no hi han dispositius return 1.
            if (sel.Length == 0)
            {
                // With nothing selected, only the memory state of _pos matters: 0 when its
                // memories are unread, otherwise 1, and 1 when there is no _pos.
                if (_pos >= 0)
                {                    
                    if (cajas[_pos].MemoriasLeidas == false)
                    {
                        return 0;
                    }
                    
                    // Proces a continuar.
                    return 1;
                }
                else
                {
                    return 1;
                }                           
            }

            // Revisem si treballem amb una selecció única
            if (_unica == true)
            {
                // For a single selection the answer again depends only on whether _pos has read
                // its memories.
                if (_pos < 0)
                {                    
                    return 1;
                }

                // Revisar si les dades son vàlides.
                if (cajas[_pos].MemoriasLeidas == false)
                {
                    return 0;
                }

                // Proces a continuar.
                return 1;
            }

            string deviceModel;
            // Si hi han més d'un dispositiu.
            bool _posinsel = false;
            // The dialog is shown only when _pos is outside the selection and _grup is false. When
            // _pos is inside the selection, control goes straight to the final memory check.
            if (_pos != -1)
            {
                for (int s = 0; s < sel.Length; s++)
                {
                    if (sel[s] == _pos)
                    {
                        _posinsel = true;
                    }
                }
            }

            if (_posinsel == false)
            {
                if (sel.Length > 0)
                {
                    deviceModel = cajas[sel[0]].Model;
                    if (_pos >= 0) deviceModel = cajas[_pos].Model;

                    if (_grup == false)
                    {
                        // The warning text is chosen by whether the models are mixed: either the
                        // selection is not all one model, or its first unit differs from _pos's
                        // model. Closing the dialog in any other way falls through to the memory
                        // check below.
                        if (!Check_Select_Models(sel) || cajas[sel[0]].Model != deviceModel)
                        {
                            switch(System.Windows.Forms.MessageBox.Show(config.Localize.Text("Los datos de EQ y preset no se enviarán a los modelos diferentes al principal"), config.Localize.Text("¡Atención!"),  System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning))
                            {
                                case System.Windows.Forms.DialogResult.Yes:
                                    return 2;
                                case System.Windows.Forms.DialogResult.No:
                                    return 3;
                                case System.Windows.Forms.DialogResult.Cancel:                                                                    
                                    return 0;                                                                                        
                            }                           
                        }
                        else
                        {
                            switch (System.Windows.Forms.MessageBox.Show(config.Localize.Text("Se enviarán los datos actuales a toda la selección"), config.Localize.Text("¡Atención!"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning))
                            {
                                case System.Windows.Forms.DialogResult.Yes:
                                    return 2;
                                case System.Windows.Forms.DialogResult.No:
                                    return 3;
                                case System.Windows.Forms.DialogResult.Cancel:
                                    return 0;
                            }
                        }
                    }
                }
            }

            // Mirar si los datos son válidos.
            if (_pos >= 0)
            {
                // Even after Yes or No was not returned, a _pos whose memories are unread still
                // stops the process with 0.
                if (cajas[_pos].MemoriasLeidas == false)
                {
                    return 0;
                }
            }

            // proceso:
            return 1;            
        }

        public int Gestio_Missatges_Select(int _pos, bool _unica)
        {
            // Uses the current selection with Focus first and linked units added as Selected
            // decides, and treats the call as not coming from a group.
            return Gestio_Missatges_Select(_pos, _unica, Selected(true, false), false);
        }

        /// <summary>
        /// DEFINIENDO QUE INDICA SI SE HAN SELECCIONADO MAS CAJAS DEL MISMO TIPO
        /// </summary>
        /// <param name="_pos"></param>
        public void Detectar_Modo_Edicion(int _pos)
        {
            // With an empty selection, Modo_Edicio becomes 1, since there is no unit of another
            // model.
            if (_pos == -1)
            {
                Modo_Edicio = 0;
                return;
            }

            int[] _s    = Selected(true, false);
            string _m   = cajas[_pos].Model;
            int _fb     = 1;
            
            for (int c = 0; c < _s.Length; c++)
            {
                if (cajas[_s[c]].Model != _m)
                {
                    _fb = 0;
                }
            }

            Modo_Edicio = 0;
            if (_fb == 1)
            {
                Modo_Edicio = 1;
            }
        }

        /// <summary>
        /// SELECCIONA UNA CAJA O LISTA DE CAJAS
        /// </summary>
        /// <param name="_pos"></param>
        /// <param name="_unica"></param>
        public void Select(int _pos, bool _unica)
        {            
            // When the unit is new to Focus, is not being edited and has read its memories, its
            // current memory is loaded into the edit set and the edit mode is updated.
            if (_pos != Focus)
            {
                if (cajas[_pos].Editant == false && cajas[_pos].MemoriasLeidas == true)
                {
                    this.Mem_To_Edit(_pos, false);
                    this.Detectar_Modo_Edicion(_pos);
                }
            }

            // The selection is read before this unit's Select flag is set, so the first unit
            // selected, or any unit selected with _unica, becomes Focus.
            if (Selected(true, false).Length == 0 || _unica == true)
            {
                Focus = _pos;
            }
            cajas[_pos].Select = 1;

            // After the flag is set, the whole selection is synced to Focus, but only if this
            // unit's memories have been read.
            if (cajas[_pos].MemoriasLeidas == true)
            {
                Sync_Group(Selected(true, false), false, false);                    
            }
        }

        /// <summary>
        /// Sets Select and Focus the same way as Select, but with no memory load, mode update or
        /// Sync_Group.
        /// </summary>
        public void Select_Gain(int _pos, bool _unica)
        {            
            if (this.Selected(true, false).Length == 0 || _unica == true)
            {
                Focus = _pos;
            }            

            cajas[_pos].Select = 1;

        }

        /// <summary>
        /// DEVUELVE LAS CAJAS SELECCIONADAS EN EL ESPACIO DE TRABAJO
        /// </summary>
        /// <returns></returns>
        public int[] Selected_Workspace( bool _primerfocus )
        {
            // Collects slots whose Select is 1 and whose Pos is not -1, in slot order.
            int[] _s = new int[0];

            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (cajas[c].Select == 1)
                {
                    if (cajas[c].Pos != -1)
                    {
                        int _pos = _s.Length;
                        Array.Resize(ref _s, _s.Length + 1);
                        _s[_pos] = c;
                    }                    
                }
            }

            // With _primerfocus, Focus is swapped into index 0. For example, [2,5,7] with Focus 5
            // becomes [5,2,7]. Nothing changes when Focus is not selected.
            if (_primerfocus)
            {
                if (_s.Length > 0)
                {
                    if (_s[0] != Focus && Focus != -1)
                    {
                        for (int n = 0; n < _s.Length; n++)
                        {
                            if (_s[n] == Focus)
                            {
                                _s[n] = _s[0];
                                _s[0] = Focus;
                                break;
                            }
                        }
                    }
                }
            }

            return _s;
        }

        /// <summary>
        /// DEVUELVE TODAS LAS CAJAS: RETURN: ARRAY Y LO UTILIZA EN LA ASIGNACION DE GRUPOS CUANDO NO HAY SELECCION.
        /// </summary>
        public int[] Select_All()
        {
            // Returns every placed slot, selected or not, in slot order.
            int[] _s = new int[0];

            for (int c = 0; c < MAX_CAJAS; c++)
            {                
                if (cajas[c].Pos != -1)
                {
                    int _pos = _s.Length;
                    Array.Resize(ref _s, _s.Length + 1);
                    _s[_pos] = c;                    
                }                
            }

            return _s;            
        }

        /// <summary>
        /// True when every slot has Pos -1.
        /// </summary>
        public bool IsEmpty()
        {
            bool _ret = true;
            
            for (int n = 0; n < MAX_CAJAS; n++)
            {
                if (cajas[n].Pos != -1)
                {
                    _ret = false;
                }
            }

            return _ret;
        }

        /// <summary>
        /// PASA DATOS DEL DISCO A LOS CAMPOS DE TRABAJO
        /// </summary>
        public void Update_LinkGroup()
        {
            // Copies the stored link and group of every placed unit into the working fields,
            // overwriting any changes made in the editor.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (cajas[c].Pos != -1)
                {
                    cajas[c].Link = cajas[c].DiskLink;
                    cajas[c].Group = cajas[c].DiskGroup;
                }
            }
        }

        /// <summary>
        /// ENCUENTRA EL PRIMER LNK LIBRE, PARA PODER AGRUPARLO
        /// </summary>
        /// <returns></returns>
        public int Buscar_Primer_Link_LLiure()
        {
            // Returns the smallest link number from 1 upward that no placed unit uses. For
            // example, with links 1, 2 and 4 in use it returns 3; links on units with Pos below 0
            // are not counted.
            int _cnt    = -1;
            int _lnk    = 1;

            do
            {
                _cnt = 0;
                for (int c = 0; c < MAX_CAJAS; c++)
                {
                    if (cajas[c].Pos >= 0)
                    {
                        if (cajas[c].Link == _lnk)
                        {
                            _cnt++;
                        }
                    }
                }

                if (_cnt > 0)
                {
                    _lnk++;
                }

            } while (_cnt > 0);

            return _lnk;
        }

        public int[] Linked( int _id )
        {
            int[] _s    = new int[0];
            // An unlinked unit returns only itself. Otherwise the result holds every placed unit
            // on the same link, _id included, in slot order.
            int _lnk    = cajas[_id].Link;

            if (_lnk == -1)
            {

                int _pos = _s.Length;
                Array.Resize(ref _s, _s.Length + 1);
                _s[_pos] = _id;

                return _s;
            }

            for (int x = 0; x < MAX_CAJAS; x++)
            {
                if (cajas[x].Pos != -1)
                {
                    if (cajas[x].Link == _lnk)
                    {
                        int _pos = _s.Length;
                        Array.Resize(ref _s, _s.Length + 1);
                        _s[_pos] = x;
                    }
                }
            }

            return _s;            
        }

        private string Get_Last_IP( string _ip )
        {
            // Returns the part after the third '.', so "a.b.c.d" gives "d", and any string with
            // fewer than four parts gives "-".
            string[] _s = _ip.Split('.');
            if (_s.Length < 4)
            {
                return "-";
            }

            return _s[3];
        }

        public string Titol_Link()
        {
            // Builds "Model  (d1,d2,...)" from the model of the first selected unit and the last
            // part of each selected unit's Hardware_ID. Focus is not moved to the front, and "" is
            // returned for an empty selection.
            int[] _s = Selected(false, false);
            if (_s.Length < 1)
            {
                return "";
            }

            string _ret = "";

            _ret = cajas[_s[0]].Model + "  (" + Get_Last_IP(cajas[_s[0]].Hardware_ID);
            for (int x = 1; x < _s.Length; x++)
            {
                _ret += "," + Get_Last_IP(cajas[_s[x]].Hardware_ID);
            }
            _ret += ")";

            return _ret;
        }

        public string[] List_Link()
        {
            // Makes one line per distinct link number. Each line holds the link number, the model
            // of the first unit found on it, and the last address parts of all its placed units.
            string[] _ret   = new string[0];
            int[] _ll       = new int[0];

            
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (cajas[c].Pos != -1)
                {
                    if (cajas[c].Link != -1)
                    {
                        int _cll    = 0;
                        for (int t = 0; t < _ll.Length; t++)
                        {                            
                            if( _ll[t] == cajas[c].Link )
                            {
                                _cll = 1;   
                            }
                        }

                        if (_cll != 1)
                        {
                            string _tmp = cajas[c].Link.ToString() + "  " + cajas[c].Model + "  (" + Get_Last_IP(cajas[c].Hardware_ID);
                            int _pos = _ll.Length;
                            Array.Resize(ref _ll, _ll.Length + 1);
                            _ll[_pos] = cajas[c].Link;

                            for (int x = c + 1; x < MAX_CAJAS; x++)
                            {
                                if (cajas[x].Pos != -1)
                                {
                                    if (cajas[x].Link == cajas[c].Link)
                                    {

                                        _tmp += "," + Get_Last_IP(cajas[x].Hardware_ID);

                                    }
                                }
                            }

                            _tmp += ")";

                            int _tr = _ret.Length;
                            Array.Resize(ref _ret, _ret.Length + 1);
                            _ret[_tr] = _tmp;                        
                        }
                    }
                }
            }

            // The lines are sorted as text, so the order depends on the leading digits: link 10
            // comes before link 2.
            Array.Sort(_ret);
            return _ret;
        }

        public int[] Selected(bool _primerfocus, bool _forcelink)
        {
            // The result starts as the plain selection. Only when linking applies is it grown with
            // every placed unit that shares a link with a selected unit.
            int[] _s = Selected_Workspace(_primerfocus);
            int[] _r = _s;

            if (_forcelink == false)
            {
                if (Grafset == true || ModoGrup == true)
                {
                    return _r;
                }
            }

            // Array.Resize gives _r a new array, so this loop walks only the original selection
            // and expands links one level from it.
            for (int c = 0; c < _s.Length; c++)
            {
                int _lnk = cajas[_s[c]].Link;
                if (_lnk != -1)
                {
                    for (int n = 0; n < MAX_CAJAS; n++)
                    {
                        // Mirar si estan al mapa
                        if (cajas[n].Pos != -1)
                        {
                            // Buscar el mateix link
                            if (cajas[n].Link == _lnk)
                            {

                                // Comprovar que no estigui a la selección estàndard
                                int _add = 1;
                                for (int d = 0; d < _r.Length; d++)
                                {
                                    if (_r[d] == n)
                                    {
                                        _add = 0;
                                        break;
                                    }
                                }

                                // Si no està en la lista afegir
                                if (_add == 1)
                                {
                                    // Units added through a link also get their Select flag set,
                                    // so the expansion persists in the workspace selection.
                                    cajas[n].Select = 1;
                                    int _fpos = _r.Length;
                                    Array.Resize(ref _r, _r.Length + 1);
                                    _r[_fpos] = n;
                                }

                            }
                        }
                    }
                }
            }

            return _r;
        }

        public int[] Selected_No_Link()
        {
            // The plain workspace selection, without linked units and without moving Focus to the
            // front.
            return Selected_Workspace(false);
        }

        /// <summary>
        /// Clears Focus, the Select flag of every placed unit and the Grup name, then recomputes
        /// Correcto.
        /// </summary>
        public void UnSelectAll(bool _update)
        {          
            // Anul·lem el focus.
            Focus = -1;

            // Fora totes les seleccions.
            for (int c = 0; c < MAX_CAJAS; c++)
            {
                if (cajas[c].Pos >= 0)
                {
                    if (cajas[c].Select == 1)
                    {
                        cajas[c].Select = 0;
                    }
                }
            }

            // Posar la V al Grup.
            Grup = "";

            // Comprovació de l'estat del missatge.
            Check_Correcto();
        }

        /// <summary>
        /// Focus goes to the first placed unit that was not yet selected; if every placed unit was
        /// already selected, Focus stays -1.
        /// </summary>
        public void SelectAll()
        {           
            // Anul·lem el focus.
            Focus = -1;

            int _foc = -1;
            // Totes les seleccions.
            for (int c = 0; c < MAX_CAJAS; c++)
            {               
                if (cajas[c].Pos >= 0)
                {
                    if (cajas[c].Select == 0)
                    {
                        cajas[c].Select = 1;
                        if (_foc == -1)
                        {
                            Focus = c;
                            _foc = c;
                        }
                    }                    
                }
            }

            // Posar la V al Grup.
            Grup = "";

            // Comprovació de l'estat del missatge.            
            Check_Correcto();            
        }

        public void Solicitar_Actualizar_Operandos(int _id, int _mem)
        {            
            // Only a unit with a NET driver gets the request fields set: list mode 4, 3 tries, the
            // current time as timeout base, and the memory index masked to its low five bits. The
            // identification flags are set for every unit.
            if (cajas[_id].Drv_NET != null)
            {
                cajas[_id].Drv_NET.MemList      = 4;
                cajas[_id].Drv_NET.MemListTry   = 3;
                cajas[_id].Drv_NET.MemListTimeout = Jalvodor.CommonTools.EncodeDateInt(System.DateTime.Now);
                cajas[_id].Drv_NET.MemListPos   = (byte)(_mem & 0x1F);                
                cajas[_id].Drv_NET.MemListPosTop    = (_mem & 0x1F);                
            }

            cajas[_id].OperandosIdentificados   = 1;
            cajas[_id].Itentificando            = true;
        }

        public void Check_Correcto()
        {          
            // COMPROVACIÓ DE L'ESTAT DEL MISSATGE DE CÀRREGA
            Check_Correcto_Load();            
        }

        public void Check_Correcto_Load()
        {
            // Correcto is reset to true first, so with VeureCheck off it stays true and
            // UltimCorrecto keeps its old value.
            Correcto = true;
            
            if (VeureCheck == false)
            {
                return;
            }

            int[] s = this.Select_All();
            for (int c = 0; c < s.Length; c++)
            {
                if (cajas[s[c]].MemoriasSync == false)
                {                    
                    // A placed unit whose memories have been read but are not in sync makes
                    // Correcto false; units whose memories are unread are not counted.
                    if (cajas[s[c]].MemoriasLeidas == true)
                    {
                        Correcto = false;
                    }                    
                }
            }

            // UltimCorrecto is always the opposite of the Correcto computed just above.
            UltimCorrecto = !Correcto;            
            
        }

        public static string DecToHex( double _v )
        {
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour, and throws OverflowException outside the int range. X4 pads to at least
            // four uppercase digits, so 255.0 gives "00FF" and 2.5 gives "0002", while -1 gives
            // "FFFFFFFF".
            int _i = Convert.ToInt32(_v);
            string _s = "";

            _s = String.Format("{0:X4}",_i);

            return _s;
        }
    }
}
