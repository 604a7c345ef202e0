/*
 * Manages the cabinet table, group gains and a shared library of EQ memories. Load calls Reset
 * first, then walks the project XML once. It builds each cabinet through Add and stores that
 * cabinet's memories, through Inserta_Memoria_Disk or Inserta_Memoria_EditDisk, into the slot Add
 * returned. Load_Lib and Save_Lib read and write the library kept in MemoriasLib, and
 * Borrar_Memoria_Lib saves the default library file again after each removal. Parse and write
 * failures are caught, their message is kept in error, and the method returns false.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DSP_Studio
{
    public partial class Cajas
    {
        /// <summary>
        /// Unbinds the selected cabinets from their hardware, but only while a cabinet has focus
        /// (Focus is not -1). Each selected slot gets Pos -1, Hardware_ID "0" and driver "NET", and
        /// any open network driver objects are closed and dropped. It returns true in every case,
        /// including when nothing is selected or nothing has focus.
        /// </summary>
        public bool Sub_In_Project()
        {
            if (this.Focus != -1)
            {
                // Each value Selected returns is used directly as an index into cajas; an empty
                // result leaves every cabinet untouched.
                int[] selected = this.Selected(true, false);
                if (selected.Length != 0)
                {
                    for (int index = 0; index < selected.Length; ++index)
                    {
                        int id = selected[index];
                        cajas[id].Update = true;
                        // Pos -1 is the value Locate, HiHaIP and Reset test to skip a slot, so
                        // after this the cabinet no longer counts as placed.
                        cajas[id].Pos = -1;
                        // Hardware_ID "0" is the value HiHaIP treats as having no hardware.
                        cajas[id].Hardware_ID = "0";
                        cajas[id].Model = "?";
                        cajas[id].HardwareModelo = "?";
                        cajas[id].Connect = 0;
                        cajas[id].Name = "";
                        cajas[id].Sync = 0;
                        cajas[id].Driver = "NET";
                        cajas[id].FirmwareVersion = "?";
                        cajas[id].IDSocket = -1;
                        cajas[id].Group = "";
                        cajas[id].Tab = "";
                        cajas[id].Alias = "";
                        cajas[id].Link = -1;
                        cajas[id].DiskGroup = "";
                        cajas[id].DiskLink = -1;
                        if (cajas[id].Drv_NET != null)
                        {
                            cajas[id].Drv_NET.Close();
                            cajas[id].Drv_NET = null;
                        }
                        // V2_Control.Reset_Buscar runs once for each V2 driver closed, and only
                        // for cabinets that had one.
                        if (cajas[id].Drv_NETV2 != null)
                        {
                            cajas[id].Drv_NETV2.Close();
                            cajas[id].Drv_NETV2 = null;
                            V2_Control.Reset_Buscar();
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gives cabinet pos a position on tab _tab, but only while X or Y still holds -100000;
        /// otherwise it returns false and leaves the coordinates alone. The new spot is derived
        /// from the highest-indexed cabinet already placed on that tab. It goes to the right of
        /// that cabinet if it fits inside maxx minus twice _off, otherwise onto the next row,
        /// otherwise back to the top-left grid corner. It returns true whenever it places the
        /// cabinet.
        /// </summary>
        public bool Locate(int pos, int maxx, int maxy, string _tab, int _off = 150)
        {
            // The test passes on to placement when either coordinate alone still holds -100000.
            if (cajas[pos].X != -100000 && cajas[pos].Y != -100000)
                return false;
            int last = -1;
            // grid and top start at config.Grid and only shrink, so the left margin used when
            // wrapping to a new row is never greater than one grid step.
            int grid = config.Grid;
            int top = config.Grid;
            // Update is set before the position is chosen, so the cabinet is flagged in every
            // branch below.
            cajas[pos].Update = true;
            for (int index = 0; index < MAX_CAJAS; ++index)
            {
                // last ends as the highest-indexed placed cabinet on this tab, not the right-most
                // or bottom-most one on screen.
                if (cajas[index].Pos != -1 && index != pos && cajas[index].Tab == _tab && cajas[index].X != -100000)
                {
                    // Only cabinets with a lower X than the current grid value pull it down, so
                    // grid ends as min(Grid, smallest X on the tab).
                    if (cajas[index].X < grid)
                        grid = cajas[index].X;
                    if (cajas[index].Y < top)
                        top = cajas[index].Y;
                    last = index;
                }
            }
            // With no other placed cabinet on the tab, the cabinet goes to (Grid, Grid).
            if (last == -1)
            {
                cajas[pos].X = config.Grid;
                cajas[pos].Y = config.Grid;
                return true;
            }
            if (last >= 0)
            {
                // Both edges snap to the next grid line past the last cabinet's extent. With Grid
                // 10, X 35 and MX 122, the integer division gives (157 / 10 + 1) * 10 = 160. An
                // edge already on a grid line still moves one step further, so X + MX = 160 gives
                // 170.
                int right = ((cajas[last].X + cajas[last].MX) / config.Grid + 1) * config.Grid;
                int below = ((cajas[last].Y + cajas[last].MY) / config.Grid + 1) * config.Grid;
                // The right-hand spot is used only while it stays below maxx - 2 * _off. With maxx
                // 1000 and the default _off of 150, that limit is 700.
                if (right < maxx - _off * 2)
                {
                    cajas[pos].X = right;
                    cajas[pos].Y = cajas[last].Y;
                }
                else if (below < maxy - 160)
                {
                    // A new row starts at grid, the left-most X on the tab capped at Grid, and at
                    // below, as long as below stayed under maxy - 160.
                    cajas[pos].X = grid;
                    cajas[pos].Y = below;
                }
                else
                {
                    // When neither a new column nor a new row fits, the cabinet takes the same
                    // spot used for the first cabinet on a tab.
                    cajas[pos].X = config.Grid;
                    cajas[pos].Y = config.Grid;
                }
            }
            return true;
        }

        /// <summary>
        /// Reports whether any placed cabinet (Pos not -1) carries a hardware ID other than "0". It
        /// stops at the first match and returns false when no slot qualifies.
        /// </summary>
        public bool HiHaIP()
        {
            for (int index = 0; index < MAX_CAJAS; ++index)
            {
                if (cajas[index].Pos != -1 && cajas[index].Hardware_ID != "0")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the whole project. It drops the group name list, closes the drivers of cabinets
        /// bound to hardware, and replaces every cabinet, detect and group slot with a new object.
        /// It then writes explicit defaults into every cabinet. It always returns false. Load calls
        /// it first, so a loaded project never mixes with the previous one.
        /// </summary>
        public bool Reset()
        {
            this.lgrupos = new string[0];
            for (int index = 0; index < MAX_CAJAS; ++index)
            {
                // Only slots with a hardware ID other than "0" have their drivers closed. The
                // driver objects of an unbound slot are discarded with the slot object.
                if (cajas[index] != null && cajas[index].Hardware_ID != "0")
                {
                    if (cajas[index].Drv_NET != null)
                    {
                        cajas[index].Drv_NET.Close();
                        cajas[index].Drv_NET = null;
                    }
                    if (cajas[index].Drv_NETV2 != null)
                    {
                        cajas[index].Drv_NETV2.Close();
                        cajas[index].Drv_NETV2 = null;
                    }
                }
                // The slot is replaced rather than cleared field by field, so nothing held by the
                // old object survives apart from what was closed above.
                cajas[index] = null;
                cajas[index] = new Cajas.Caja();
                // For detect slots only the Drv_NET driver is closed, and again only when the slot
                // is bound to hardware.
                if (cajasDetect[index] != null && cajasDetect[index].Hardware_ID != "0" && cajasDetect[index].Drv_NET != null)
                {
                    cajasDetect[index].Drv_NET.Close();
                    cajasDetect[index].Drv_NET = null;
                }
                cajasDetect[index] = null;
                cajasDetect[index] = new Cajas.Caja();
            }
            // Every group slot is replaced, so group gains start over and Get_Group_Gain returns
            // 36 for any name until groups are added again.
            for (int index = 0; index < MAX_GROUPS; ++index)
            {
                groups[index] = null;
                groups[index] = new Cajas.GGroups();
            }
            // This pass reads the objects just created above, not the cabinets whose drivers were
            // closed earlier.
            for (int index = 0; index < MAX_CAJAS; ++index)
            {
                if (cajas[index].Pos != -1 && cajas[index].Drv_NET != null && (cajas[index].Drv_NET.cSocket != null && cajas[index].Drv_NET.cSocket.IsOpen))
                    cajas[index].Drv_NET.cSocket.Close();
            }
            // These defaults match the unbound state Sub_In_Project writes, except that Driver
            // becomes "?" here instead of "NET".
            for (int index = 0; index < MAX_CAJAS; ++index)
            {
                cajas[index].Pos = -1;
                cajas[index].Model = "?";
                cajas[index].Driver = "?";
                cajas[index].Hardware_ID = "0";
                cajas[index].Update = true;
                cajas[index].HardwareModelo = "?";
                cajas[index].Connect = 0;
                cajas[index].Name = "";
                cajas[index].Sync = 0;
                cajas[index].FirmwareVersion = "?";
                cajas[index].IDSocket = -1;
                cajas[index].Group = "";
                cajas[index].Tab = "";
                cajas[index].Alias = "";
                cajas[index].Link = -1;
                cajas[index].DiskGroup = "";
                cajas[index].DiskLink = -1;
            }
            // Focus -1 makes Sub_In_Project do nothing until a cabinet has focus again.
            this.Focus = -1;
            this.VeureCheck = false;
            this.Clear = true;
            return false;
        }
        /// <summary>
        /// Looks up a group by exact, case-sensitive name and returns its gain. With duplicate
        /// names, the lowest slot wins.
        /// </summary>
        public int Get_Group_Gain(string _id)
        {
            for (int index = 0; index < MAX_GROUPS; ++index)
            {
                if (groups[index].Name == _id)
                    return groups[index].Gain;
            }
            // An unknown name, including one removed by Reset, yields 36.
            return 36;
        }
        /// <summary>
        /// Changes the gain of the first group named _id and returns 1. When no group has that name
        /// it changes nothing and returns 0, so it never creates a group.
        /// </summary>
        public int Set_Group_Gain(string _id, int _gain)
        {
            int found = 0;
            for (int index = 0; index < MAX_GROUPS; ++index)
            {
                if (groups[index].Name == _id)
                {
                    groups[index].Gain = _gain;
                    found = 1;
                    break;
                }
            }
            return found;
        }
        /// <summary>
        /// Upserts a group gain. The first group named _id gets the new gain; otherwise the first
        /// slot with an empty name is claimed for _id. It returns 0 only when the name is absent
        /// and no slot is empty. Load calls it for each named groups element.
        /// </summary>
        public int Add_Group_Gain(string _id, int _gain)
        {
            int free = -1;
            int found = 0;
            for (int index = 0; index < MAX_GROUPS; ++index)
            {
                // free only records empty slots seen before a match, but it is read only when
                // there is no match, so at that point it holds the lowest empty slot.
                if (groups[index].Name == "" && free == -1)
                    free = index;
                if (groups[index].Name == _id)
                {
                    groups[index].Gain = _gain;
                    found = 1;
                    break;
                }
            }
            // When the name is absent and every slot is named, nothing is stored and the caller
            // gets 0.
            if (found == 0 && free != -1)
            {
                groups[free].Name = _id;
                groups[free].Gain = _gain;
                found = 1;
            }
            return found;
        }
        /// <summary>
        /// Works like Add_Group_Gain, except that an existing group keeps its gain. _gain is
        /// applied only when a new slot is claimed. It returns 1 both when the name already exists
        /// and when it was added.
        /// </summary>
        public int Add_Group_Gain_New(string _id, int _gain)
        {
            int free = -1;
            int found = 0;
            for (int index = 0; index < MAX_GROUPS; ++index)
            {
                if (groups[index].Name == "" && free == -1)
                    free = index;
                if (groups[index].Name == _id)
                {
                    found = 1;
                    break;
                }
            }
            if (found == 0 && free != -1)
            {
                groups[free].Name = _id;
                groups[free].Gain = _gain;
                found = 1;
            }
            return found;
        }
        /// <summary>
        /// Creates a cabinet in the slot New returns and fills it from the arguments. It returns
        /// that index, which Load uses to store the cabinet's memories. Link and DiskLink both take
        /// _idlink, and Group and DiskGroup both take _grp. Select is always set to 0, while
        /// _select is stored in MemoriaSelectDisk.
        /// </summary>
        public int Add(string _id, int _x, int _y, string _mod, string _grp, int _tipo, string _drv, string _hid, int _idlink, string _alias, string _tab, int _select, int _dante)
        {
            int index = this.New();
            // Presets and the display name are both derived from the model string passed in.
            cajas[index].Presets = Modelo_Presets(_mod);
            cajas[index].Name = Modelo_Nombre(_mod);
            // When Modelo_Nombre gives "?", the raw model string becomes the name, so an unknown
            // model such as "X9" shows as "X9".
            if (cajas[index].Name == "?")
                cajas[index].Name = _mod;
            cajas[index].Model = _mod;
            cajas[index].X = _x;
            cajas[index].Y = _y;
            // Pos equals the slot index, which is what marks the slot as placed for Locate and
            // HiHaIP.
            cajas[index].Pos = index;
            cajas[index].Select = 0;
            cajas[index].Link = _idlink;
            cajas[index].Group = _grp;
            cajas[index].DiskLink = _idlink;
            cajas[index].Alias = _alias;
            cajas[index].DiskGroup = _grp;
            // A null or empty tab is stored as "Desktop", so cabinets loaded without a tab
            // attribute land there.
            if (string.IsNullOrEmpty(_tab))
                _tab = "Desktop";
            cajas[index].Tab = _tab;
            cajas[index].Tipo = _tipo;
            cajas[index].Dante = _dante;
            cajas[index].Driver = _drv;
            // MX is the width Locate adds to X when placing the next cabinet. "NET" gives 122, and
            // every other driver string, including "NET2" and "?", gives 170.
            if (cajas[index].Driver == "NET")
                cajas[index].MX = 122;
            else
                cajas[index].MX = 170;
            cajas[index].Hardware_ID = _hid;
            cajas[index].Update = true;
            cajas[index].MemoriaSelectDisk = _select;
            // Set_Model is skipped for "?", which is also what Load passes when a cabinet has no
            // model attribute.
            if (_mod != "?")
                this.Set_Model(index, _mod);
            return index;
        }

        /// <summary>
        /// Stores a Clone of _s as the cabinet's edit memory and marks it enabled and not free.
        /// Load calls it at each edit end tag with the settings object built for that element. It
        /// always returns true.
        /// </summary>
        public bool Inserta_Memoria_EditDisk(int _id, Cajas.SetsEQ _s)
        {
            cajas[_id].MemoriaEditDisk.Enabled = true;
            cajas[_id].MemoriaEditDisk.Sets = (Cajas.SetsEQ)_s.Clone();
            cajas[_id].MemoriaEditDisk.Free = false;
            return true;
        }
        /// <summary>
        /// Stores a Clone of _s in the disk memory slot chosen by the low five bits of _mem, so the
        /// index is always 0 to 31: 33 lands in slot 1 and -1 in slot 31. It always returns true.
        /// </summary>
        public bool Inserta_Memoria_Disk(int _id, int _mem, Cajas.SetsEQ _s)
        {
            cajas[_id].MemoriasDisk[_mem & 31].Enabled = true;
            cajas[_id].MemoriasDisk[_mem & 31].Sets = (Cajas.SetsEQ)_s.Clone();
            cajas[_id].MemoriasDisk[_mem & 31].Free = false;
            // A memory named "*" or "--FREE--" is stored and enabled but still flagged Free.
            if (cajas[_id].MemoriasDisk[_mem & 31].Sets.Name == "*")
                cajas[_id].MemoriasDisk[_mem & 31].Free = true;
            if (cajas[_id].MemoriasDisk[_mem & 31].Sets.Name == "--FREE--")
                cajas[_id].MemoriasDisk[_mem & 31].Free = true;
            return true;
        }
        /// <summary>
        /// Appends a Clone of _s to MemoriasLib by growing the array by one element, so every call
        /// reallocates. It returns false. Load_Lib calls it once for each memory end tag.
        /// </summary>
        public bool Inserta_Memoria_Lib(Cajas.SetsEQ _s)
        {
            // Array.Resize copies the existing entries into the larger array and replaces the
            // field, so other holders of the old array reference do not see the new entry.
            Array.Resize<Cajas.SetsEQ>(ref this.MemoriasLib, this.MemoriasLib.Length + 1);
            this.MemoriasLib[this.MemoriasLib.Length - 1] = (Cajas.SetsEQ)_s.Clone();
            return false;
        }
        /// <summary>
        /// Reads a library file from the path exactly as given, rather than from the common
        /// application data folder, and appends its memories to MemoriasLib. It returns true even
        /// when Load_Lib failed.
        /// </summary>
        public bool Import_Memoria_Lib(string _file)
        {
            this.Load_Lib(_file, true);
            return true;
        }
        /// <summary>
        /// Returns true whatever Save_Lib_Export produced.
        /// </summary>
        public bool Export_Memoria_Lib(int pos, string _file)
        {
            this.Save_Lib_Export(_file, pos);
            return true;
        }
        /// <summary>
        /// Removes the library memory at pos by copying every other entry into an array one element
        /// shorter, then saves Default.dspstudiolib3 in the common application data folder through
        /// Save_Lib. With three entries and pos 1, entries 0 and 2 become entries 0 and 1, and
        /// their saved Pos attributes renumber to match.
        /// </summary>
        public bool Borrar_Memoria_Lib(int pos)
        {
            Cajas.SetsEQ[] setsEqArray = new Cajas.SetsEQ[this.MemoriasLib.Length - 1];
            int destinationIndex = 0;
            for (int index = 0; index < this.MemoriasLib.Length; ++index)
            {
                if (index != pos)
                    Array.Copy((Array)this.MemoriasLib, index, (Array)setsEqArray, destinationIndex++, 1);
            }
            this.MemoriasLib = setsEqArray;
            // The library file is written again after each removal, so the deletion persists at
            // once; the result of Save_Lib is not checked.
            this.Save_Lib("Default.dspstudiolib3");
            return true;
        }

        /// <summary>
        /// Writes or checks a SHA-1 digest of _file, stored next to it in _file + ".ver". It
        /// returns false when _file does not exist. With _create it writes the digest and returns
        /// true; otherwise it returns true only when every byte of the stored digest matches.
        /// </summary>
        public static bool HashFile(string _file, bool _create)
        {
            if (!File.Exists(_file))
                return false;
            string path2 = _file + ".ver";
            System.Security.Cryptography.HashAlgorithm hashAlgorithm = (System.Security.Cryptography.HashAlgorithm)new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] buffer1 = null;
            // The file is opened read-only with FileShare.Read, so other readers may keep it open
            // while it is hashed.
            using (FileStream fileStream = File.Open(_file, FileMode.Open, FileAccess.Read, FileShare.Read))
                buffer1 = hashAlgorithm.ComputeHash((Stream)fileStream);
            // Every digest byte is XORed with the same constant before it is written or compared,
            // so the .ver file holds the masked digest, not the plain SHA-1 value.
            for (int index = 0; index < buffer1.Length; ++index)
                buffer1[index] ^= (byte)123;
            if (_create)
            {
                // File.OpenWrite creates the .ver file when absent and writes from its start when
                // present.
                FileStream fileStream = File.OpenWrite(path2);
                fileStream.Write(buffer1, 0, buffer1.Length);
                fileStream.Close();
                return true;
            }
            // When the .ver file is absent, File.Open throws here, and the exception leaves this
            // method.
            byte[] buffer2 = new byte[buffer1.Length];
            using (FileStream fileStream = File.Open(path2, FileMode.Open, FileAccess.Read, FileShare.Read))
                fileStream.Read(buffer2, 0, buffer1.Length);
            // Only buffer1.Length bytes (20 for SHA-1) are compared, so any bytes after them in
            // the .ver file do not affect the result.
            for (int index = 0; index < buffer1.Length; ++index)
            {
                if ((int)buffer2[index] != (int)buffer1[index])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the current project with the cabinets, groups and memories in the XML file
        /// _file, in one forward pass that uses the flags below to track its position. When _sinip
        /// is true, each hid attribute is ignored and the cabinet is loaded with Hardware_ID "0".
        /// On a parse failure it returns false and keeps the exception message in error. Cabinets
        /// and groups read before the failure stay in the table.
        /// </summary>
        public bool Load(string _file, bool _sinip)
        {
            this.Reset();
            // VeureCheck is set after Reset, which clears it, so the flag stays on for the loaded
            // project.
            this.VeureCheck = true;
            // level tracks nesting: 0 outside cabinets, 1 inside cabinets, 2 inside a cabinet.
            // inMemories is 1 inside memories and inMemory is 1 inside a memory or edit element.
            int level = 0;
            int inMemories = 0;
            int inMemory = 0;
            int tipo = 0;
            string _id = "?";
            string _mod = "?";
            string _hid = "0";
            string _tab = "";
            string _alias = "";
            int _x = this.config.Grid;
            int _y = this.config.Grid;
            int _idlink = -1;
            // _select starts at 65 and goes back to 65 at each cabinet start, so a cabinet without
            // a select attribute gets MemoriaSelectDisk 65.
            int _select = 65;
            string _grp = "*";
            string _drv = "NET";
            bool added = false;
            // _pos restarts at 1 for each memory or edit element, so a memory without a Pos
            // attribute goes into disk slot 1.
            int _pos = 0;
            int band = 0;
            int _gain = 0;
            int _id1 = 0;
            int _dante = 0;
            // Each memory or edit element starts from a fresh settings object, so values absent
            // from it (memories carry no Delayms/Delaymts) keep their defaults.
            Cajas.SetsEQ sets = new Cajas.SetsEQ();
            try
            {
                // Element and attribute names are compared after ToLower, so their casing in the
                // file does not matter; attribute values are taken as written.
                XmlTextReader xmlTextReader = new XmlTextReader(_file);
                // With XmlResolver set to null, the reader does not fetch external resources such
                // as DTDs or entities referenced by the file.
                xmlTextReader.XmlResolver = null;
                while (xmlTextReader.Read())
                {
                    if (xmlTextReader.NodeType == XmlNodeType.Element)
                    {
                        // Only the cabinets element raises level to 1, and cabinet elements are
                        // read only at that level.
                        if (xmlTextReader.Name.ToLower() == "cabinets")
                            level = 1;
                        // A memories element counts only inside a cabinet (level 2); anywhere else
                        // it is ignored.
                        if (xmlTextReader.Name.ToLower() == "memories" && level == 2)
                        {
                            inMemories = 1;
                            // The cabinet must exist before its memories are stored, because the
                            // memories go into slot _id1; added stops it from being added again at
                            // the cabinet end tag.
                            if (!added && level == 2)
                            {
                                _id1 = this.Add(_id, _x, _y, _mod, _grp, tipo, _drv, _hid, _idlink, _alias, _tab, _select, _dante);
                                added = true;
                            }
                        }
                        // memory and edit elements share the same attribute parsing. The slot
                        // their settings go to is chosen at their end tag.
                        if (xmlTextReader.Name.ToLower() == "memory" || xmlTextReader.Name.ToLower() == "edit")
                        {
                            if (inMemories == 1)
                            {
                                inMemory = 1;
                                sets = new Cajas.SetsEQ();
                                _pos = 1;
                                if (xmlTextReader.HasAttributes)
                                {
                                    xmlTextReader.MoveToFirstAttribute();
                                    for (int index = 0; index < xmlTextReader.AttributeCount; ++index)
                                    {
                                        xmlTextReader.MoveToAttribute(index);
                                        if (xmlTextReader.Name.ToLower() == "name")
                                            sets.Name = xmlTextReader.Value.ToString();
                                        else if (xmlTextReader.Name.ToLower() == "pos")
                                        {
                                            if (xmlTextReader.Value != "")
                                                _pos = Convert.ToInt32(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "preset")
                                        {
                                            if (xmlTextReader.Value != "")
                                            {
                                                int preset = 0;
                                                try
                                                {
                                                    // A non-numeric Preset becomes 0 instead of failing.
                                                    // A malformed value in the other numeric attributes
                                                    // throws, and the outer catch ends the whole load.
                                                    preset = Convert.ToInt32(xmlTextReader.Value);
                                                }
                                                catch { }
                                                sets.Preset = preset;
                                            }
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "delay")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.Delay = (float)Convert.ToDecimal(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "delayms")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.Delay_ms = (float)Convert.ToDecimal(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "delaymts")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.Delay_mts = (float)Convert.ToDecimal(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "polarity")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.Polarity = Convert.ToInt32(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "gainmutelow")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.GainMuteLow = Convert.ToInt32(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "gainmutehigh")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.GainMuteHigh = Convert.ToInt32(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "gainlow")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.GainLow = Convert.ToDouble(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "gainhigh")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.GainHigh = Convert.ToDouble(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "limiterlow")
                                        {
                                            if (xmlTextReader.Value != "")
                                                sets.LimiterLow = Convert.ToDouble(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "limiterhigh" && xmlTextReader.Value != "")
                                            sets.LimiterHigh = Convert.ToDouble(xmlTextReader.Value);
                                    }
                                    xmlTextReader.MoveToElement();
                                }
                            }
                        }
                        // eq elements are read only inside a memory or edit element. band restarts
                        // at 0, so attributes listed before Channel write into band 0.
                        if (xmlTextReader.Name.ToLower() == "eq" && inMemory == 1)
                        {
                            band = 0;
                            if (xmlTextReader.HasAttributes)
                            {
                                xmlTextReader.MoveToFirstAttribute();
                                for (int index = 0; index < xmlTextReader.AttributeCount; ++index)
                                {
                                    xmlTextReader.MoveToAttribute(index);
                                    if (xmlTextReader.Name.ToLower() == "channel")
                                    {
                                        if (xmlTextReader.Value != "")
                                            band = Convert.ToInt32(xmlTextReader.Value);
                                        // Channel numbers are 1-based, so Channel "3" gives band
                                        // 2. An empty Channel leaves band at -1, which the clamp
                                        // below turns into 0.
                                        --band;
                                        // NET cabinets clamp the band to 0..4 in Sets, and any
                                        // other driver clamps it to 0..6 in SetsV2. Channel "9" on
                                        // a NET cabinet therefore writes band 4.
                                        if (_drv == "NET")
                                        {
                                            if (band < 0)
                                                band = 0;
                                            if (band > 4)
                                                band = 4;
                                        }
                                        else
                                        {
                                            if (band < 0)
                                                band = 0;
                                            if (band > 6)
                                                band = 6;
                                        }
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "fq")
                                    {
                                        if (xmlTextReader.Value != "")
                                        {
                                            // The choice between Sets and SetsV2 follows the
                                            // driver attribute of the enclosing cabinet, as read
                                            // at its start tag.
                                            if (_drv == "NET")
                                                sets.Sets[band].Fq = Convert.ToDouble(xmlTextReader.Value);
                                            else
                                                sets.SetsV2[band].Fq = Convert.ToDouble(xmlTextReader.Value);
                                        }
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "gain")
                                    {
                                        if (xmlTextReader.Value != "")
                                        {
                                            if (_drv == "NET")
                                                sets.Sets[band].Gain = Convert.ToDouble(xmlTextReader.Value);
                                            else
                                                sets.SetsV2[band].Gain = Convert.ToDouble(xmlTextReader.Value);
                                        }
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "q")
                                    {
                                        if (xmlTextReader.Value != "")
                                        {
                                            if (_drv == "NET")
                                                sets.Sets[band].Q = Convert.ToDouble(xmlTextReader.Value);
                                            else
                                                sets.SetsV2[band].Q = Convert.ToDouble(xmlTextReader.Value);
                                        }
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "filter")
                                    {
                                        if (xmlTextReader.Value != "")
                                        {
                                            if (_drv == "NET")
                                                sets.Sets[band].Filter = Convert.ToInt32(xmlTextReader.Value);
                                            else
                                                sets.SetsV2[band].Filter = Convert.ToInt32(xmlTextReader.Value);
                                        }
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "order")
                                    {
                                        if (xmlTextReader.Value != "")
                                        {
                                            if (_drv == "NET")
                                                sets.Sets[band].Order = Convert.ToInt32(xmlTextReader.Value);
                                            else
                                                sets.SetsV2[band].Order = Convert.ToInt32(xmlTextReader.Value);
                                        }
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "bypass" && xmlTextReader.Value != "")
                                    {
                                        // Convert.ToBoolean accepts "True" or "False" in any
                                        // casing; other text throws and aborts the load.
                                        if (_drv == "NET")
                                            sets.Sets[band].Bypass = Convert.ToBoolean(xmlTextReader.Value);
                                        else
                                            sets.SetsV2[band].Bypass = Convert.ToBoolean(xmlTextReader.Value);
                                    }
                                }
                                xmlTextReader.MoveToElement();
                            }
                        }
                        // A groups element registers its name and gain through Add_Group_Gain
                        // unless the name is "*" or missing, and one without attributes registers
                        // nothing. If it appears inside a cabinet before that cabinet is added,
                        // its name also becomes that cabinet's group.
                        if (xmlTextReader.Name.ToLower() == "groups")
                        {
                            _grp = "*";
                            _gain = 0;
                            if (xmlTextReader.HasAttributes)
                            {
                                xmlTextReader.MoveToFirstAttribute();
                                for (int index = 0; index < xmlTextReader.AttributeCount; ++index)
                                {
                                    xmlTextReader.MoveToAttribute(index);
                                    if (xmlTextReader.Name.ToLower() == "name")
                                        _grp = xmlTextReader.Value.ToString();
                                    else if (xmlTextReader.Name.ToLower() == "gain" && xmlTextReader.Value != "")
                                        _gain = Convert.ToInt32(xmlTextReader.Value);
                                }
                                xmlTextReader.MoveToElement();
                                if (_grp != "*")
                                    this.Add_Group_Gain(_grp, _gain);
                            }
                        }
                        // A cabinet start resets the per-cabinet values assigned below before
                        // reading its attributes, so those values do not carry over from the
                        // previous cabinet.
                        if (xmlTextReader.Name.ToLower() == "cabinet" && level == 1)
                        {
                            level = 2;
                            // added is cleared so the cabinet is created exactly once, either at
                            // its memories start or at its end tag.
                            added = false;
                            _id = "?";
                            _mod = "?";
                            _hid = "0";
                            _tab = "";
                            tipo = 0;
                            _select = 65;
                            _x = this.config.Grid;
                            _y = this.config.Grid;
                            _grp = "*";
                            _drv = "NET";
                            _idlink = -1;
                            _alias = "";
                            if (xmlTextReader.HasAttributes)
                            {
                                xmlTextReader.MoveToFirstAttribute();
                                for (int index = 0; index < xmlTextReader.AttributeCount; ++index)
                                {
                                    xmlTextReader.MoveToAttribute(index);
                                    if (xmlTextReader.Name.ToLower() == "name")
                                        _id = xmlTextReader.Value.ToString();
                                    else if (xmlTextReader.Name.ToLower() == "model")
                                        _mod = xmlTextReader.Value.ToString();
                                    else if (xmlTextReader.Name.ToLower() == "select")
                                    {
                                        if (xmlTextReader.Value != "")
                                            _select = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "x")
                                    {
                                        if (xmlTextReader.Value != "")
                                            _x = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "y")
                                    {
                                        if (xmlTextReader.Value != "")
                                            _y = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "group")
                                        _grp = xmlTextReader.Value.ToString();
                                    else if (xmlTextReader.Name.ToLower() == "tab")
                                        _tab = xmlTextReader.Value.ToString();
                                    else if (xmlTextReader.Name.ToLower() == "alias")
                                        _alias = xmlTextReader.Value.ToString();
                                    else if (xmlTextReader.Name.ToLower() == "idlink")
                                    {
                                        if (xmlTextReader.Value != "")
                                            _idlink = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else
                                    {
                                        // A non-numeric Type leaves tipo at 0 instead of failing.
                                        if (xmlTextReader.Name.ToLower() == "type")
                                        {
                                            tipo = 0;
                                            try
                                            {
                                                tipo = Convert.ToInt32(xmlTextReader.Value);
                                                continue;
                                            }
                                            catch { }
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "driver")
                                            _drv = xmlTextReader.Value.ToString();
                                        else if (xmlTextReader.Name.ToLower() == "dante")
                                        {
                                            if (xmlTextReader.Value != "")
                                                _dante = Convert.ToInt32(xmlTextReader.Value);
                                        }
                                        else if (xmlTextReader.Name.ToLower() == "hid")
                                        {
                                            // With _sinip the stored hid is replaced by "0", the
                                            // value HiHaIP treats as having no hardware.
                                            if (_sinip)
                                                _hid = "0";
                                            else
                                                _hid = xmlTextReader.Value.ToString();
                                        }
                                    }
                                }
                                xmlTextReader.MoveToElement();
                            }
                        }
                    }
                    if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (xmlTextReader.Name.ToLower() == "cabinet")
                        {
                            // A cabinet with no memories element is added here, at its end tag;
                            // one with memories was already added when its memories started.
                            if (level == 2 && !added)
                            {
                                _id1 = this.Add(_id, _x, _y, _mod, _grp, tipo, _drv, _hid, _idlink, _alias, _tab, _select, _dante);
                                added = true;
                            }
                            level = 1;
                        }
                        if (xmlTextReader.Name.ToLower() == "edit")
                        {
                            // An edit element is stored only inside memories, and only for the
                            // "NET" and "NET2" drivers. MemoriaEditDisk.Pos of _id1 is then set
                            // from the parsed Pos after the switch.
                            if (inMemories == 1)
                            {
                                switch (_drv)
                                {
                                    case "NET":
                                        this.Inserta_Memoria_EditDisk(_id1, sets);
                                        break;
                                    case "NET2":
                                        this.Inserta_Memoria_EditDisk(_id1, sets);
                                        break;
                                }
                                this.cajas[_id1].MemoriaEditDisk.Pos = _pos;
                            }
                            inMemory = 0;
                        }
                        if (xmlTextReader.Name.ToLower() == "memory")
                        {
                            // A memory goes into disk slot _pos & 31 only for the "NET" and "NET2"
                            // drivers; for any other driver value it is not stored.
                            if (inMemories == 1)
                            {
                                switch (_drv)
                                {
                                    case "NET":
                                        this.Inserta_Memoria_Disk(_id1, _pos, sets);
                                        break;
                                    case "NET2":
                                        this.Inserta_Memoria_Disk(_id1, _pos, sets);
                                        break;
                                }
                            }
                            inMemory = 0;
                        }
                        // Ending memories clears inMemories, so memory and edit tags after it are
                        // not parsed.
                        if (xmlTextReader.Name.ToLower() == "memories")
                            inMemories = 0;
                        if (xmlTextReader.Name.ToLower() == "cabinets")
                            level = 0;
                    }
                }
                xmlTextReader.Close();
            }
            catch (Exception ex)
            {
                // The reader is left as it is. The caller sees only false, with the message in
                // error.
                this.error = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads library memories and appends them to MemoriasLib. Without _import, _file is a name
        /// under the common application data folder; with _import it is used as the full path. It
        /// first opens the file and reads one node as a probe. If that fails, it tries to copy
        /// _file from the current directory to the target path, ignores any copy error, and returns
        /// false without loading.
        /// </summary>
        public bool Load_Lib(string _file, bool _import)
        {
            // The folder and the name are joined with "/", so _file must be a bare file name when
            // _import is false.
            string path2 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + _file;
            if (_import)
            {
                path2 = _file;
            }
            try
            {
                XmlTextReader xmlTextReader1 = new XmlTextReader(path2);
                xmlTextReader1.XmlResolver = null;
                // The probe covers a missing or unreadable file and an invalid first node; later
                // parse errors are caught by the second try.
                xmlTextReader1.Read();
                xmlTextReader1.Close();
            }
            catch (Exception)
            {
                // The copy source is _file under the process's current directory. With _import
                // true, path2 is _file itself, so the copy goes from that name to itself.
                string sourceFileName = Environment.CurrentDirectory + "/" + _file;
                try
                {
                    File.Copy(sourceFileName, path2);
                }
                catch { }
                return false;
            }
            // Library memories always go into SetsV2 with bands clamped to 0..6, whatever device
            // they came from; unlike Load, there is no driver choice here.
            int inMemories = 0;
            int inMemory = 0;
            int band = 0;
            Cajas.SetsEQ sets = new Cajas.SetsEQ();
            try
            {
                XmlTextReader xmlTextReader = new XmlTextReader(path2);
                xmlTextReader.XmlResolver = null;
                while (xmlTextReader.Read())
                {
                    if (xmlTextReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlTextReader.Name.ToLower() == "memories")
                            inMemories = 1;
                        if (xmlTextReader.Name.ToLower() == "memory" && inMemories == 1)
                        {
                            inMemory = 1;
                            if (xmlTextReader.HasAttributes)
                            {
                                xmlTextReader.MoveToFirstAttribute();
                                for (int index = 0; index < xmlTextReader.AttributeCount; ++index)
                                {
                                    xmlTextReader.MoveToAttribute(index);
                                    if (xmlTextReader.Name.ToLower() == "name")
                                        sets.Name = xmlTextReader.Value.ToString();
                                    else if (xmlTextReader.Name.ToLower() == "preset")
                                    {
                                        if (xmlTextReader.Value != "")
                                        {
                                            int preset = 0;
                                            try
                                            {
                                                preset = Convert.ToInt32(xmlTextReader.Value);
                                            }
                                            catch { }
                                            sets.Preset = preset;
                                        }
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "delay")
                                    {
                                        // The library's Delay attribute maps to Delay_mts, which
                                        // is the field Save_Lib writes under that name, so the
                                        // value survives a save and load. Load maps a cabinet
                                        // memory's "delay" to Delay instead.
                                        if (xmlTextReader.Value != "")
                                            sets.Delay_mts = (float)Convert.ToDecimal(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "polarity")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.Polarity = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "gainmutelow")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.GainMuteLow = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "gainmutehigh")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.GainMuteHigh = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "gainlow")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.GainLow = Convert.ToDouble(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "gainhigh")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.GainHigh = Convert.ToDouble(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "limiterlow")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.LimiterLow = Convert.ToDouble(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "limiterhigh" && xmlTextReader.Value != "")
                                        sets.LimiterHigh = Convert.ToDouble(xmlTextReader.Value);
                                }
                                xmlTextReader.MoveToElement();
                            }
                        }
                        if (xmlTextReader.Name.ToLower() == "eq" && inMemory == 1)
                        {
                            band = 0;
                            if (xmlTextReader.HasAttributes)
                            {
                                xmlTextReader.MoveToFirstAttribute();
                                for (int index = 0; index < xmlTextReader.AttributeCount; ++index)
                                {
                                    xmlTextReader.MoveToAttribute(index);
                                    if (xmlTextReader.Name.ToLower() == "channel")
                                    {
                                        if (xmlTextReader.Value != "")
                                            band = Convert.ToInt32(xmlTextReader.Value);
                                        // Channel is 1-based as in Load: Channel "1" gives band 0,
                                        // and an empty value gives -1, which is clamped to 0.
                                        --band;
                                        if (band < 0)
                                            band = 0;
                                        if (band > 6)
                                            band = 6;
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "fq")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.SetsV2[band].Fq = Convert.ToDouble(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "gain")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.SetsV2[band].Gain = Convert.ToDouble(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "q")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.SetsV2[band].Q = Convert.ToDouble(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "filter")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.SetsV2[band].Filter = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "order")
                                    {
                                        if (xmlTextReader.Value != "")
                                            sets.SetsV2[band].Order = Convert.ToInt32(xmlTextReader.Value);
                                    }
                                    else if (xmlTextReader.Name.ToLower() == "bypass" && xmlTextReader.Value != "")
                                        sets.SetsV2[band].Bypass = Convert.ToBoolean(xmlTextReader.Value);
                                }
                                xmlTextReader.MoveToElement();
                            }
                        }
                    }
                    if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (xmlTextReader.Name.ToLower() == "memory")
                        {
                            // Each memory end tag inside memories appends a Clone of the current
                            // settings through Inserta_Memoria_Lib.
                            if (inMemories == 1)
                                this.Inserta_Memoria_Lib(sets);
                            inMemory = 0;
                        }
                        if (xmlTextReader.Name.ToLower() == "memories")
                            inMemories = 0;
                    }
                }
                // On success the method returns true even when the file held no memories.
                xmlTextReader.Close();
            }
            catch (Exception ex)
            {
                this.error = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes MemoriasLib to _file under the common application data folder as indented ASCII
        /// XML. The file has a memories root, one memory element per entry and one EQ child per
        /// band up to MAX_SETS_EQV2, with Channel numbered from 1. The XML goes to a .tmp file
        /// first. The target file is replaced by a copy of it only after writing succeeded, and the
        /// .tmp file is then removed.
        /// </summary>
        public bool Save_Lib(string _file)
        {
            string path2_1 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + _file;
            string path2_2 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + _file + ".tmp";
            // The writer is created outside the try, so a failure to create the .tmp file throws
            // to the caller instead of setting error.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(path2_2, Encoding.ASCII);
            xmlTextWriter.Formatting = Formatting.Indented;
            xmlTextWriter.WriteStartDocument();
            try
            {
                xmlTextWriter.WriteStartElement("memories");
                for (int memory = 0; memory < this.MemoriasLib.Length; ++memory)
                {
                    xmlTextWriter.WriteStartElement("memory");
                    xmlTextWriter.WriteAttributeString("Name", Convert.ToString(this.MemoriasLib[memory].Name));
                    // Pos is the array index, so after Borrar_Memoria_Lib removes an entry the
                    // saved positions renumber from 0.
                    xmlTextWriter.WriteAttributeString("Pos", memory.ToString());
                    xmlTextWriter.WriteAttributeString("Preset", Convert.ToString(this.MemoriasLib[memory].Preset));
                    xmlTextWriter.WriteAttributeString("Polarity", Convert.ToString(this.MemoriasLib[memory].Polarity));
                    // Delay_mts is written under the name Delay, which Load_Lib reads back into
                    // Delay_mts.
                    xmlTextWriter.WriteAttributeString("Delay", Convert.ToString(this.MemoriasLib[memory].Delay_mts));
                    xmlTextWriter.WriteAttributeString("GainLow", Convert.ToString(this.MemoriasLib[memory].GainLow));
                    xmlTextWriter.WriteAttributeString("GainHigh", Convert.ToString(this.MemoriasLib[memory].GainHigh));
                    xmlTextWriter.WriteAttributeString("GainMuteLow", Convert.ToString(this.MemoriasLib[memory].GainMuteLow));
                    xmlTextWriter.WriteAttributeString("GainMuteHigh", Convert.ToString(this.MemoriasLib[memory].GainMuteHigh));
                    xmlTextWriter.WriteAttributeString("LimiterLow", Convert.ToString(this.MemoriasLib[memory].LimiterLow));
                    xmlTextWriter.WriteAttributeString("LimiterHigh", Convert.ToString(this.MemoriasLib[memory].LimiterHigh));
                    for (int band = 0; band < SetsEQ.MAX_SETS_EQV2; ++band)
                    {
                        xmlTextWriter.WriteStartElement("EQ");
                        xmlTextWriter.WriteAttributeString("Channel", (band + 1).ToString());
                        xmlTextWriter.WriteAttributeString("Filter", Convert.ToString(this.MemoriasLib[memory].SetsV2[band].Filter));
                        xmlTextWriter.WriteAttributeString("Fq", Convert.ToString(this.MemoriasLib[memory].SetsV2[band].Fq));
                        xmlTextWriter.WriteAttributeString("Gain", Convert.ToString(this.MemoriasLib[memory].SetsV2[band].Gain));
                        xmlTextWriter.WriteAttributeString("Q", Convert.ToString(this.MemoriasLib[memory].SetsV2[band].Q));
                        xmlTextWriter.WriteAttributeString("Order", Convert.ToString(this.MemoriasLib[memory].SetsV2[band].Order));
                        // Bypass is written as "True" or "False", which Convert.ToBoolean in
                        // Load_Lib reads back.
                        xmlTextWriter.WriteAttributeString("Bypass", Convert.ToString(this.MemoriasLib[memory].SetsV2[band].Bypass));
                        xmlTextWriter.WriteEndElement();
                    }
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();
            }
            catch (Exception ex)
            {
                // On failure the .tmp file is closed and left in place, and the existing library
                // file is not touched.
                this.error = ex.Message;
                xmlTextWriter.Close();
                return false;
            }
            xmlTextWriter.Close();
            // File.Delete does not throw when the file is absent, so the first save works the same
            // as later ones.
            File.Delete(path2_1);
            File.Copy(path2_2, path2_1);
            File.Delete(path2_2);
            return true;
        }
    }
}
