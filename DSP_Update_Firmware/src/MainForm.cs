/*
 * Discovers devices over UDP and lists them in a grid. It loads firmware packages from zip files,
 * checks each package's SHA-1 hash, and runs a network firmware update on every checked device.
 * The constructor opens the UDP listener and starts timerUDP. Each tick does three things: it
 * pulses the status indicator, polls each device's Control_Update for an error or for completion,
 * and adds or refreshes at most one device reported by the listener. Equips[i] and grid row i are
 * treated as the same device, because a device and its table row are appended in the same step.
 * Parser_Versio and the selected package's model decide which checked devices may stay checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Compression;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Net;
using System.Data;

using NETK2LIB;
using System.Drawing;
using DSP_Update_Firmware.Properties;

namespace DSP_Update_Firmware
{
	/// <summary>
	/// CLASS: main
	/// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// UDP port handed to Driver_UDP_Listener when the form is built.
        /// </summary>
        const int Port = 30303;
   		/// <summary>
        /// NETK2 MANUFACTURER ID
        /// </summary>
        const int Manufacturer = 0;
		/// <summary>
        /// CONTROL ADVANCEDMODE
        /// </summary>
        int AdvancedMode;
        /// <summary>
        /// Polled by timerUDP_Tick. It reports one pending device at a time, through NouEquip and
        /// the SN, IP, MAC, VSW, MODEL and DANTE values.
        /// </summary>
        Driver_UDP_Listener discover;
        /// <summary>
        /// Holds one entry per discovered device, in discovery order. Index i is used directly as
        /// grid row i everywhere in this form.
        /// </summary>
        Control_Equips[] Equips;
        /// <summary>
        /// True from a successful bSTART_Click until every running updater reports an error or
        /// completion, or until bSTOP_Click. It controls button enabling and the stUPDATE icon.
        /// </summary>
        bool Update_Run;
        /// <summary>
        /// Result of the last finished run: 0 means none yet, -1 means at least one device failed,
        /// and 1 means all succeeded. Only stUPDATE_Paint reads it.
        /// </summary>
        int Update_Run_Error;
        const int kbFlash = 1048576;
        const int paginaMida = 16384;
        const int blockMida = 64;
        /// <summary>
        /// Holds the loaded firmware packages in load order. A combo item is added only after a
        /// successful load, so listFW item k describes Models[k].
        /// </summary>
        Models_List[] Models;
        /// <summary>
        /// Copy of listFW.SelectedIndex, refreshed on a selection change and on a grid cell click.
        /// It is -1 when nothing is selected.
        /// </summary>
        int CurrentModel;

        IContainer components;
        ToolStrip MENU;
        ToolStripButton bSTART;
        ToolStripButton bSTOP;
        ToolStripButton bEXIT;
        DataGridView dvLIST;
        DataSet ds_EQUIPS;
        DataTable taula_EQUIPS;
        DataColumn taula_ID;
        DataColumn taula_UPDATE;
        DataColumn taula_IP;
        DataColumn taula_SN;
        DataColumn taula_MAC;
        DataColumn taula_MODELO;
        DataColumn taula_VER;
        DataColumn taula_ESTADO;
        DataColumn taula_COMENTARIO;
        Timer timerUDP;
        StatusStrip STATUS;
        ToolStripStatusLabel beatUDP;
        ToolStripButton bLOAD;
        ToolStripButton bHELP;
        OpenFileDialog oFW;
        ToolStripComboBox listFW;
        DataGridViewTextBoxColumn tID;
        DataGridViewCheckBoxColumn tUPDATE;
        DataGridViewTextBoxColumn tSN;
        DataGridViewTextBoxColumn tIP;
        DataGridViewTextBoxColumn tMAC;
        DataGridViewTextBoxColumn tMODELO;
        DataGridViewTextBoxColumn tVER;
        DataGridViewTextBoxColumn tESTADO;
        DataGridViewTextBoxColumn tCOMENTARIO;
        ToolStripStatusLabel stUPDATE;
        ToolStripButton bUSB;

        public MainForm(int _adv = 0)
        {
            // The arrays are created empty before InitializeComponent and Load_Last. This matters
            // because selecting a combo item during Load_Last fires listFW_SelectedIndexChanged,
            // which loops over Equips.
            AdvancedMode = _adv;
            Equips = new Control_Equips[0];
            Models = new Models_List[0];
            InitializeComponent();
            if (AdvancedMode == 1)
            {
                Text += " (Advanced Mode)";
                MENU.BackColor = System.Drawing.Color.Red;
            }
            beatUDP.Text = " ";
            // The listener is opened before the timer is enabled, so the first tick finds discover
            // open instead of leaving early.
            discover = new Driver_UDP_Listener(Port);
            discover.Open();
            taula_EQUIPS.Clear();
            timerUDP.Enabled = true;
            Load_Last();
            // bSTART starts disabled in InitializeComponent. It is enabled only if a package was
            // loaded at startup.
            if (Models.Length != 0) bSTART.Enabled = true;
        }
        /// <summary>
        /// FUNCTION LoadLAST: LoadLAST firmware
        /// </summary>
        void Load_Last()
        {
            // Package names are resolved against the current directory. Missing files are skipped
            // without a message.
            string[] Fwl = {"Firmware X212AF (Current).zip"};
            listFW.Items.Clear();
			
            for (int c = 0; c < Fwl.Length; c++)
            {
                if (File.Exists(Fwl[c]))
                {
                    // On success, Load_Modelo appends to Models, so the last element is the
                    // package just read and its label becomes "Model | Version".
                    if (Load_Modelo(Fwl[c]))
                        listFW.Items.Add(Models[Models.Length - 1].Model + " | " + Models[Models.Length - 1].Version);
                }
            }
            if (Models.Length != 0 )
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which sets CurrentModel and
                // applies the model and version filter to the grid.
                listFW.SelectedIndex = 0;
                listFW.Invalidate();
            }
        }
        void bEXIT_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        // chekear nombre de device seleccionado en multiview
        // doble check y actualizar
        void bSTART_Click(object sender, System.EventArgs e)
        {
            // Outside advanced mode, the first pass unchecks every device whose model differs from
            // the selected package or whose version Parser_Versio refuses. It counts the checked
            // devices that survive. If none survive, the start is cancelled. Advanced mode skips
            // this check.
            int validos = 0;
            if (AdvancedMode == 0)
            {
                for (int i = 0; i < Equips.Length; i++)
                {
                    if (Equips[i].Model != Models[CurrentModel].Model)
                    {
                        dvLIST.Rows[i].Cells["tUPDATE"].Value = false;
                        Equips[i].Selected = 0;
                    }
                    else
                    {
                        bool test = Parser_Versio((string)dvLIST.Rows[i].Cells["tVER"].Value, Models[CurrentModel].VersionsSi, Models[CurrentModel].VersionsNo, AdvancedMode);
                        if (!test)
                        {
                            dvLIST.Rows[i].Cells["tUPDATE"].Value = false;
                            Equips[i].Selected = 0;
                        }
                        // The cast to bool holds because the UPDATE table column is non-nullable
                        // with a default of false.
                        if ((bool)dvLIST.Rows[i].Cells["tUPDATE"].Value == true)
                        {
                            if (test == true) validos++;
                        }
                    }
                }
            }
            else validos = 1;
            if (validos <= 0)
            {
                MessageBox.Show("Operation cancelled, invalid devices selected!");
                return;
            }
            // Ticks slow to one per second while updates run. The completion block and bSTOP_Click
            // put the interval back to 100 ms.
            timerUDP.Interval = 1000;
            validos = 0;
            // The grid checkboxes are the source of truth: Selected is rewritten from them for
            // every device before any updater starts.
            for (int i = 0; i < Equips.Length; i++)
            {
                if ((bool)dvLIST.Rows[i].Cells["tUPDATE"].Value == true)
                {
                    Equips[i].Selected = 1;
                    validos = 1;
                }
                else
                {
                    Equips[i].Selected = 0;
                }
            }

            for (int i = 0; i < Equips.Length; i++)
            {
                if (Equips[i].Selected == 1)
                {
                    validos = 1;
                    dvLIST.Rows[i].Cells["tESTADO"].Value = "Updating";
                    // An existing updater is stopped and dropped before a new one is created.
                    // Reconnect also forces this path; it is set on new devices, on an IP change
                    // and after an abort.
                    if (Equips[i].Updater != null || Equips[i].Reconnect)
                    {
                        if (Equips[i].Updater != null) Equips[i].Updater.Stop();
                        Equips[i].Updater = null;
                    }
                    // Device port 1984 and the package at the combo's selected index are passed to
                    // the updater, together with the device's IP, MAC and DANTE value.
                    Equips[i].Updater = new Control_Update(Equips[i].IP, 1984, Equips[i].MAC, Models[listFW.SelectedIndex], Equips[i].DANTE);
                    Equips[i].Updater.Start();
                    Equips[i].Reconnect = false;
                    Equips[i].EstatUpdate = 1;
                }
            }
            dvLIST.Invalidate();
            // validos is 1 only if at least one row was checked. Only then are the controls locked
            // and the run marked as active.
            if (validos == 1)
            {
                Update_Run_Error = 0;
                Update_Run = true;
                bSTART.Enabled = false;
                bSTOP.Enabled = true;
                bLOAD.Enabled = false;
                listFW.Enabled = false;
            }
            else MessageBox.Show("Select devices to update from list");
        }
        /// <summary>
        /// Restarts the first device that is selected and has EstatUpdate 1, using the same
        /// stop-and-replace steps as bSTART_Click. It handles one device per call and returns 1 if
        /// one was found, otherwise 0.
        /// </summary>
        int NextUpdate()
        {
            int hayNext = 0;
            for (int i = 0; i < Equips.Length; i++)
            {
                if (Equips[i].Selected == 1 && Equips[i].EstatUpdate == 1)
                {
                    dvLIST.Rows[i].Cells["tESTADO"].Value = "Updating";
                    if (Equips[i].Updater != null || Equips[i].Reconnect)
                    {
                        if (Equips[i].Updater != null) Equips[i].Updater.Stop();
                        Equips[i].Updater = null;
                    }
                    Equips[i].Updater = new Control_Update(Equips[i].IP, 1984, Equips[i].MAC, Models[listFW.SelectedIndex], Equips[i].DANTE);
                    Equips[i].Updater.Start();
                    Equips[i].Reconnect = false;
                    Equips[i].EstatUpdate = 1;
                    hayNext = 1;
                    break;
                }
            }
            if (hayNext == 0) return 0;
            return 1;
        }
        void timerUDP_Tick(System.Object sender, System.EventArgs e)
        {
            // Without a listener, the beat label turns orange-red and nothing else happens on this
            // tick.
            if (discover == null)
            {
                beatUDP.BackColor = System.Drawing.Color.OrangeRed;
                return;
            }
            if (!discover.IsOpen) return;

            // -- pulsing beat
            if (beatUDP.Text == "¤") beatUDP.Text = " "; else beatUDP.Text = "¤";
            beatUDP.Invalidate();
            // -- update eqipos selected
            int updating = 0;
            // updatient counts devices with an updater, and updating counts those that reported an
            // error or completion on this tick. When the two are equal, every active update has
            // ended.
            int updatient = 0;
            int error = 0;
            for (int i = 0; i < Equips.Length; i++)
            {
                if (Equips[i].Updater != null)
                {
                    updatient++;
                    // Row values are applied only when the grid row's SN matches the device's,
                    // which guards the index pairing.
                    if (dvLIST.Rows[i].Cells["tSN"].Value.ToString() == Equips[i].SN)
                    {
                        if (Equips[i].Updater.ErrorCode != 0)
                        {
                            dvLIST.Rows[i].Cells["tESTADO"].Value = "ERROR";
                            updating++;
                            error++;
                            Equips[i].Updater.Stop();
                        }
                        // The code treats an Estat of 666 as a finished update and marks the row
                        // OK.
                        if (Equips[i].Updater.Estat == 666)
                        {
                            dvLIST.Rows[i].Cells["tESTADO"].Value = "OK";
                            updating++;
                            Equips[i].Updater.Stop();
                        }
                        dvLIST.Rows[i].Cells["tCOMENTARIO"].Value = Equips[i].Updater.Info;
                        dvLIST.Invalidate();
                    }
                }
            }
            // For example, with three updaters where two report 666 and one reports an error code,
            // updating and updatient are both 3, so the run ends with Update_Run_Error set to -1.
            if (updating == updatient && Update_Run == true)
            {
                if (error > 0) Update_Run_Error = -1; else Update_Run_Error = 1;
                timerUDP.Interval = 100;
                bSTOP.Enabled = false;
                if (Models.Length != 0 ) bSTART.Enabled = true;
                bLOAD.Enabled = true;
                listFW.Enabled = true;
                Update_Run = false;

                // Updaters are stopped and cleared so that later ticks count zero running devices
                // until the next start.
                for (int i = 0; i < Equips.Length; i++)
                {
                    if (Equips[i].Updater != null)
                    {
                        Equips[i].Updater.Stop();
                        Equips[i].Updater = null;
                    }
                }
            }
            // -- add new equip to find list
            if (discover.NouEquip == true)
            {
                int i, t;
                DataRow R;

                t = Equips.Length;
                for (i = 0; i < t; i++)
                {
                    // A device already in the list is matched by SN. A changed IP sets Reconnect
                    // so the next start rebuilds the updater. The early return skips adding a
                    // duplicate row.
                    if (Equips[i].SN == discover.SN)
                    {
                        if (Equips[i].IP != discover.IP) Equips[i].Reconnect = true;
                        Equips[i].IP = discover.IP;
                        Equips[i].VSW = discover.VSW;
                        dvLIST.Rows[i].Cells["tIP"].Value = Equips[i].IP;
                        dvLIST.Rows[i].Cells["tVER"].Value = Equips[i].VSW;
                        discover.NouEquip = false;
                        dvLIST.Invalidate();
                        return;
                    }
                }

                t = Equips.Length;
                // The array grows by one and a table row is added in the same tick. This keeps
                // Equips[t] and grid row t paired, and the device's ID is its position t.
                Array.Resize(ref Equips, t + 1);
                Equips[t] = new Control_Equips(t);

                Equips[t].SN         = discover.SN;
                Equips[t].IP         = discover.IP;
                Equips[t].MAC        = discover.MAC;
                Equips[t].VSW        = discover.VSW;
                Equips[t].Model      = discover.MODEL;
                Equips[t].DANTE      = discover.DANTE;

                R = taula_EQUIPS.NewRow();
                R["SN"] = Equips[t].SN;
                R["MAC"] = Equips[t].MAC;
                R["ID"] = Equips[t].ID;
                R["IP"] = Equips[t].IP;
                R["VER"] = Equips[t].VSW;
                R["MODELO"] = Equips[t].Model;
                // A new device always starts unchecked and must be ticked by the user.
                R["UPDATE"] = false;
                taula_EQUIPS.Rows.Add(R);
                discover.NouEquip = false;
                dvLIST.Invalidate();
                Invalidate();
            }
        }
        // -- get ID in grid
        int GetGridIndex(string _sn)
        {
            // Linear search of the grid by SN text. It returns the first matching row index, or -1
            // when no row matches.
            for (int t = 0; t < dvLIST.Rows.Count; t++)
            {
                if (dvLIST.Rows[t].Cells["tSN"].Value.ToString() == _sn) return t;
            }
            return (-1);
        }
        void dvLIST_CellContentClick(System.Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            int indexCol = e.ColumnIndex;
            int indexRow = e.RowIndex;
            // Clicks on headers arrive with index -1 and are ignored.
            if (indexRow < 0 || indexCol < 0) return;

            SuspendLayout();
            // The grid is set to programmatic edit mode, so the checkbox is flipped here by hand
            // instead of by the grid.
            if (dvLIST.Columns[indexCol].Name == "tUPDATE")
            {
              	if ((bool)dvLIST.Rows[indexRow].Cells["tUPDATE"].Value == true)
                {
                    dvLIST.Rows[indexRow].Cells["tUPDATE"].Value = false;
                }
                else
                {
                    dvLIST.Rows[indexRow].Cells["tUPDATE"].Value = true;
                }
            }
      		// when update checkbox is checked react ...

            CurrentModel = listFW.SelectedIndex;
            // After any click, the model and version filter runs again over all rows. Checking an
            // incompatible device is therefore undone immediately. The filter does not run when no
            // package is selected or in advanced mode.
            if (CurrentModel >= 0 && AdvancedMode == 0)
            {
                for (int i = 0; i < Equips.Length; i++)
                {
                    if (Equips[i].Model != Models[CurrentModel].Model)
                    {
                        dvLIST.Rows[i].Cells["tUPDATE"].Value = false;
                        Equips[i].Selected = 0;
                    }
                    else
                    {
                        bool test = Parser_Versio((string)dvLIST.Rows[i].Cells["tVER"].Value, Models[CurrentModel].VersionsSi, Models[CurrentModel].VersionsNo, AdvancedMode);
                        if (test == false)
                        {
                            dvLIST.Rows[i].Cells["tUPDATE"].Value = false;
                            Equips[i].Selected = 0;
                        }
                    }
                }
            }
            ResumeLayout();
        }
        // -- stop service
        void Stop_All()
        {
            // The timer is disabled first so that no tick polls or replaces updaters while they
            // are being stopped.
            timerUDP.Enabled = false;
            for (int X = 0; X < Equips.Length; X++)
            {
                if (Equips[X].Updater != null) Equips[X].Updater.Stop();
            }
        }
        void MainForm_FormClosed(System.Object sender, FormClosedEventArgs e)
        {
            this.Stop_All();
        }
        /// <summary>
        /// Downloads "_web/_file" into data\firmware under the current directory. Any exception is
        /// shown in a message box and reported as false.
        /// </summary>
        static bool Web_GetFirmware(string _web, string _file)
        {
            try
            {
                WebClient wc = new WebClient();
                // get file
                wc.DownloadFile(_web + "/" + _file, Environment.CurrentDirectory + "\\data\\firmware\\" + _file);
            }
            catch (System.Net.HttpListenerException E1)
            {
                MessageBox.Show(E1.Message);
                return false;
            }
            catch (Exception E2)
            {
                MessageBox.Show(E2.Message);
                return false;
            }
            return true;
        }
        // -- Calcula hash de datos con CRC de aplicacio
        public string Create_Hash(byte[] _dades)
        {
            byte[] encryptedBytes;
            StringBuilder hasjcode;
            int t;
            byte[] nsalt = new byte[32];
            SHA1CryptoServiceProvider SHA1CryptoProvider = new SHA1CryptoServiceProvider();
            t = _dades.Length;
            // The hashed buffer is the input followed by the 32 bytes of nsalt. For example, 100
            // bytes of firmware produce a 132-byte buffer.
            byte[] data = new byte[t + nsalt.Length];

            for (int x = 0; x < t; x++)
            {
                data[x] = 0xFF;
            }
            Array.Copy(_dades, data, _dades.Length);
            Array.Copy(nsalt, 0, data, t, nsalt.Length);
            encryptedBytes = SHA1CryptoProvider.ComputeHash(data);
            hasjcode = new StringBuilder();
            for (int i = 0; i < encryptedBytes.Length; i++)
            {
                // A byte below 0x10 gets a leading "0" so that each byte gives exactly two hex
                // digits. The 20 SHA-1 bytes therefore become 40 characters, the same length as
                // HashPC.
                if (encryptedBytes[i] < 0x10) hasjcode.Append("0");
                hasjcode.Append(encryptedBytes[i].ToString("x"));
            }
            return hasjcode.ToString().ToUpper();
        }
        // --Loadestem el firmware de fitxer
        public bool Load_Modelo(string _file)
        {
            int t;
            string file;
            string hx;
            file = _file;
            
            if (File.Exists(file) == true)
            {
                Models_List M = new Models_List();
                ZipStorer Zip = ZipStorer.Open(file, FileAccess.Read);
                List<ZipStorer.ZipFileEntry> l = Zip.ReadCentralDir();
                int t1 = 0;

                foreach (ZipStorer.ZipFileEntry entry in l)
                {
                    // -- load firmware
                    if (Path.GetFileName(entry.FilenameInZip) == "firmware.bin")
                    {
                        t1++;
                        Stream memoryStream = new MemoryStream();
                        Zip.ExtractFile(entry, memoryStream);
                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                        BinaryReader br = new BinaryReader(memoryStream);
                        M.Datos = new byte[memoryStream.Length];
                        br.Read(M.Datos, 0, (int)memoryStream.Length);

                    }
                    // -- load hash
                    if (Path.GetFileName(entry.FilenameInZip) == "firmware.txt")
                    {
                        t1++;
                        Stream memoryStream = new MemoryStream();
                        Zip.ExtractFile(entry, memoryStream);
                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                        StreamReader reader = new StreamReader(memoryStream);
                        M.Hash = reader.ReadLine();
                        // The first line of firmware.txt must hold at least 80 characters.
                        // Characters 0 to 39 are compared with the computed hash, and characters
                        // 40 to 79 are kept as HashPIC.
                        M.HashPC  = M.Hash.Substring(0, 40);
                        M.HashPIC = M.Hash.Substring(40, 40);
                    }
                    // -- load version
                    if (Path.GetFileName(entry.FilenameInZip) == "version.txt")
                    {
                        t1++;
                        Stream memoryStream = new MemoryStream();
                        Zip.ExtractFile(entry, memoryStream);
                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                        StreamReader reader = new StreamReader(memoryStream);
                        M.Version = reader.ReadLine();
                    }
                    // -- load model
                    if (Path.GetFileName(entry.FilenameInZip) == "model.txt")
                    {
                        t1++;
                        Stream memoryStream = new MemoryStream();
                        Zip.ExtractFile(entry, memoryStream);
                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                        StreamReader reader = new StreamReader(memoryStream);
                        M.Model = reader.ReadLine();
                    }
                    // -- load created
                    if (Path.GetFileName(entry.FilenameInZip) == "created.txt")
                    {
                        t1++;
                        Stream memoryStream = new MemoryStream();
                        Zip.ExtractFile(entry, memoryStream);
                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                        StreamReader reader = new StreamReader(memoryStream);
                        M.Created = reader.ReadLine();
                    }
                    // -- load info
                    if (Path.GetFileName(entry.FilenameInZip) == "version.info")
                    {
                        t1++;
                        Stream memoryStream = new MemoryStream();
                        Zip.ExtractFile(entry, memoryStream);
                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                        StreamReader reader = new StreamReader(memoryStream);
                        M.Info = reader.ReadLine();
                        // The first line of version.info must split on ';' into at least six
                        // fields. Fields 0, 2, 4 and 5 are used, and fields 4 and 5 are the
                        // comma-separated allow and deny lists for Parser_Versio.
                        M.Descripcio = M.Info.Split(';')[2];
                        M.Codi = M.Info.Split(';')[0];
                        M.VersionsSi = M.Info.Split(';')[4];
                        M.VersionsNo = M.Info.Split(';')[5];
                    }
                }
                Zip.Close();

                hx = "-";
                // If fewer than six entries matched, hx stays "-", which cannot equal a
                // 40-character HashPC, so the package is rejected.
                if (t1 == 6)
                {
                    hx = Create_Hash(M.Datos);
                }
                if (hx != M.HashPC)
                {
                    MessageBox.Show("Datos incorrectos");
                    return false;
                }
                // The package is appended only after its hash matches, so Models holds no rejected
                // packages.
                M.Valid = true;
                t = Models.Length;
                Array.Resize(ref Models, t + 1);
                Models[t] = M;
                return true;
            }
            return false;
        }
        //Check versio de firmware en el dispositiu
        public bool Parser_Versio(string _ver, string _versi, string _verno, int _adv)
        {
            string[] split1 = _versi.Split(',');
            string[] split2 = _verno.Split(',');
            if (_adv == 1) return true;

            for (int i = 0; i < split1.Length; i++)
            {
                if (split1[i] == _ver) return true;
            }
            for (int i = 0; i < split2.Length; i++)
            {
                if (split2[i] == _ver) return false;
                if (split2[i].Contains("*"))
                {
                    // Only the first two dot-separated parts are compared, so deny entries and the
                    // device version need at least two parts. For example, "*.9" refuses "3.9"
                    // because u1 and u2 are both 1.
                    string[] split3 = split2[i].Split('.');
                    string[] split4 = _ver.Split('.');
                    int u1 = 0, u2 = 0;
                    if (split3[0] == "*") u1 = 1;
                    else if (split3[0] == split4[0]) u1 = 1;

                    if (split3[1] == "*") u2 = 1;
                    else if (split3[1] == split4[1]) u2 = 1;

                    if ((u1 + u2) == 2) return false;
                }
            }
            for (int i = 0; i < split1.Length; i++)
            {
                if (split1[i] == _ver) return true;
                if (split1[i].Contains("-"))
                {
                    // "a.b-c.d" allows every version whose major.minor lies from a.b to c.d
                    string[] r = split1[i].Split('-');
                    // Range ends and the device version must parse as System.Version. Only major
                    // and minor are compared, inclusively, so "2.3.7" lies within "2.0-2.3".
                    Version v = new Version(_ver), lo = new Version(r[0]), hi = new Version(r[1]);
                    v = new Version(v.Major, v.Minor);
                    if (v >= new Version(lo.Major, lo.Minor) && v <= new Version(hi.Major, hi.Minor)) return true;
                }
                if (split1[i].Contains("-") || (split1[i].Contains("*")))
                {
                    string[] split3 = split1[i].Split('.');
                    string[] split4 = _ver.Split('.');
                    int u1 = 0, u2 = 0;
                    if (split3[0] == "*") u1 = 1;
                    else if (split3[0] == split4[0]) u1 = 1;

                    if (split3[1] == "*") u2 = 1;
                    else if (split3[1] == split4[1]) u2 = 1;

                    if ((u1 + u2) == 2) return true;
                }
            }
            return false;
        }
        // -- load firmware
        void bLOAD_Click(Object sender, System.EventArgs e)
        {
            // A successful load appends the package and selects it. The selection change then
            // filters the grid against the new package's model and versions.
            if (oFW.ShowDialog() == DialogResult.OK)
            {
                if (!Load_Modelo(oFW.FileName)) return;
                listFW.Items.Add(Models[Models.Length - 1].Model + " | " + Models[Models.Length-1].Version);
                listFW.SelectedIndex = Models.Length - 1;
                if (Models.Length != 0 ) bSTART.Enabled = true;
            }
        }
        // -- Stop progress
        void bSTOP_Click(Object sender, System.EventArgs e)
        {
            // Updaters are stopped but kept. Reconnect makes the next start discard them, and
            // clearing Update_Run keeps the tick's completion block from running.
            timerUDP.Interval = 100;
            for (int i = 0; i < Equips.Length; i++)
            {
                if (Equips[i].Selected == 1)
                {
                    dvLIST.Rows[i].Cells["tESTADO"].Value = "Abort";
                    if (Equips[i].Updater != null) Equips[i].Updater.Stop();
                    Equips[i].Reconnect = true;
                }
            }
            if (Models.Length != 0 ) bSTART.Enabled = true;
            bLOAD.Enabled = true;
            listFW.Enabled = true;
            bSTOP.Enabled = false;
            Update_Run = false;
        }
        void beatUDP_Paint(Object sender, PaintEventArgs e)
        {
   			// Clears the label with the form's back colour and draws the search icon only on the
   			// "¤" phase, so the icon blinks while ticks continue.
   			SolidBrush hBrush = new SolidBrush(BackColor);
   			e.Graphics.FillRectangle(hBrush, e.ClipRectangle);
            if (beatUDP.Text == "¤") e.Graphics.DrawImage(Properties.Resources.ico16_find, new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top + 2, 12, 12));
        }
        void stUPDATE_Paint(Object sender, PaintEventArgs e)
        {
   			SolidBrush hBrush = new SolidBrush(BackColor);
   			e.Graphics.FillRectangle(hBrush, e.ClipRectangle);
            // During a run, the run icon appears only on the non-"¤" phase, so it blinks. After a
            // run, the error or OK icon is drawn on both phases, so it stays steady. Nothing is
            // drawn while Update_Run_Error is 0.
            if (beatUDP.Text != "¤")
            {
                if (Update_Run)
                {
                    e.Graphics.DrawImage(Properties.Resources.ico16_run, new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top + 2, 12, 12));
                    return;
                }
                if (Update_Run_Error == -1)
                {
                    e.Graphics.DrawImage(Properties.Resources.ico16_error, new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top + 2, 12, 12));
                }
                if (Update_Run_Error == 1)
                {
                    e.Graphics.DrawImage(Properties.Resources.ico16_ok, new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top + 2, 12, 12));
                    return;
                }
            }
            else
            {
                if (!Update_Run)
                {
                    if (Update_Run_Error == -1)
                    {
                        e.Graphics.DrawImage(Properties.Resources.ico16_error, new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top + 2, 12, 12));
                    }
                    if (Update_Run_Error == 1)
                    {
                        e.Graphics.DrawImage(Properties.Resources.ico16_ok, new Rectangle(e.ClipRectangle.Left + 2, e.ClipRectangle.Top + 2, 12, 12));
                    }
                }
            }
        }
        // -- refresh list
        void listFW_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            CurrentModel = listFW.SelectedIndex;
            // Leaves early when no item is selected or in advanced mode. Otherwise it applies the
            // same model and version filter as a cell click.
            if (CurrentModel < 0 || AdvancedMode == 1) return;

            SuspendLayout();
            for (int i = 0; i < Equips.Length; i++)
            {
                if (Equips[i].Model != Models[CurrentModel].Model)
                {
                    dvLIST.Rows[i].Cells["tUPDATE"].Value = false;
                    Equips[i].Selected = 0;
                }
                else
                {
                    bool test = Parser_Versio((string)dvLIST.Rows[i].Cells["tVER"].Value, Models[CurrentModel].VersionsSi, Models[CurrentModel].VersionsNo, AdvancedMode);
                    if (test == false)
                    {
                        dvLIST.Rows[i].Cells["tUPDATE"].Value = false;
                        Equips[i].Selected = 0;
                    }
                }
            }
            ResumeLayout();
        }
        bool IsModelUSB(string _m)
        {
            // Looks up the model in the listener's model list by name, ignoring case. The model
            // counts as USB-capable when the entry's USB flag is 1.
            if (discover.ModelosList.Find(x => x.Modelo.ToUpper() == _m.ToUpper()).USB == 1) return true;
            else return false;
        }
        void bUSB_Click(Object sender, System.EventArgs e)
        {
            // Opens the UpdateUSB dialog modally for the package selected in the combo, but only
            // when that package's model is USB-capable.
            if (Models != null)
            {
                if (Models.Length != 0 )
                {
                    if (IsModelUSB(Models[listFW.SelectedIndex].Model))
                    {
                        UpdateUSB f = new UpdateUSB(Models[listFW.SelectedIndex]);
                        f.ShowDialog();
                    }
                    else
                        MessageBox.Show("This firmware is not a USB model compatible");
                }
                else
                    MessageBox.Show("No firmware is selected");
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// The grid is bound to taula_EQUIPS through ds_EQUIPS, and each grid column's
        /// DataPropertyName points to a table column, so writing a grid cell changes the bound row.
        /// The UPDATE column is a non-null bool defaulting to false, which the handlers' bool casts
        /// rely on.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            MENU = new ToolStrip();
            bSTART = new ToolStripButton();
            bSTOP = new ToolStripButton();
            bEXIT = new ToolStripButton();
            bLOAD = new ToolStripButton();
            bHELP = new ToolStripButton();
            listFW = new ToolStripComboBox();
            bUSB = new ToolStripButton();
            dvLIST = new DataGridView();
            tID = new DataGridViewTextBoxColumn();
            tUPDATE = new DataGridViewCheckBoxColumn();
            tSN = new DataGridViewTextBoxColumn();
            tIP = new DataGridViewTextBoxColumn();
            tMAC = new DataGridViewTextBoxColumn();
            tMODELO = new DataGridViewTextBoxColumn();
            tVER = new DataGridViewTextBoxColumn();
            tESTADO = new DataGridViewTextBoxColumn();
            tCOMENTARIO = new DataGridViewTextBoxColumn();
            ds_EQUIPS = new DataSet();
            taula_EQUIPS = new DataTable();
            taula_ID = new DataColumn();
            taula_IP = new DataColumn();
            taula_SN = new DataColumn();
            taula_VER = new DataColumn();
            taula_ESTADO = new DataColumn();
            taula_MAC = new DataColumn();
            taula_UPDATE = new DataColumn();
            taula_COMENTARIO = new DataColumn();
            taula_MODELO = new DataColumn();
            timerUDP = new Timer(components);
            STATUS = new StatusStrip();
            beatUDP = new ToolStripStatusLabel();
            stUPDATE = new ToolStripStatusLabel();
            oFW = new OpenFileDialog();
            MENU.SuspendLayout();
            ((ISupportInitialize)dvLIST).BeginInit();
            ((ISupportInitialize)ds_EQUIPS).BeginInit();
            ((ISupportInitialize)taula_EQUIPS).BeginInit();
            STATUS.SuspendLayout();
            SuspendLayout();
            // -- MENU
            MENU.AutoSize = false;
            MENU.GripStyle = ToolStripGripStyle.Hidden;
            MENU.ImageScalingSize = new Size(32, 32);
            MENU.Items.AddRange(new ToolStripItem[] { bSTART, bSTOP, bEXIT, bLOAD, bHELP, listFW, bUSB });
            MENU.Location = new Point(0, 0);
            MENU.Name = "MENU";
            MENU.Size = new Size(800, 38);
            MENU.TabIndex = 1;
            // -- bSTART
            bSTART.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bSTART.Enabled = false;
            bSTART.Image = Properties.Resources.ico_run;
            bSTART.ImageScaling = ToolStripItemImageScaling.None;
            bSTART.ImageTransparentColor = Color.Magenta;
            bSTART.Name = "bSTART";
            bSTART.Size = new Size(28, 35);
            bSTART.Text = "Start update firmware";
            bSTART.Click += bSTART_Click;
            // -- bSTOP
            bSTOP.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bSTOP.Enabled = false;
            bSTOP.Image = Properties.Resources.ico_stop;
            bSTOP.ImageScaling = ToolStripItemImageScaling.None;
            bSTOP.ImageTransparentColor = Color.Magenta;
            bSTOP.Name = "bSTOP";
            bSTOP.Size = new Size(28, 35);
            bSTOP.Text = "Stop Firmware update";
            bSTOP.Click += bSTOP_Click;
            // -- bEXIT
            bEXIT.Alignment = ToolStripItemAlignment.Right;
            bEXIT.AutoSize = false;
            bEXIT.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bEXIT.Image = Properties.Resources.CLOSE;
            bEXIT.ImageScaling = ToolStripItemImageScaling.None;
            bEXIT.ImageTransparentColor = Color.Magenta;
            bEXIT.Name = "bEXIT";
            bEXIT.Size = new Size(36, 35);
            bEXIT.Text = "Exit";
            bEXIT.Click += bEXIT_Click;
            // -- bLOAD
            bLOAD.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bLOAD.Image = Properties.Resources.ico_load;
            bLOAD.ImageScaling = ToolStripItemImageScaling.None;
            bLOAD.ImageTransparentColor = Color.Magenta;
            bLOAD.Name = "bLOAD";
            bLOAD.Size = new Size(28, 35);
            bLOAD.Text = "Load Firmware";
            bLOAD.Click += bLOAD_Click;
            // -- bHELP
            bHELP.Alignment = ToolStripItemAlignment.Right;
            bHELP.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bHELP.Image = Properties.Resources.help;
            bHELP.ImageScaling = ToolStripItemImageScaling.None;
            bHELP.ImageTransparentColor = Color.Magenta;
            bHELP.Name = "bHELP";
            bHELP.Size = new Size(28, 35);
            bHELP.Text = "Help";
            bHELP.Visible = false;
            // -- listFW
            listFW.DropDownStyle = ComboBoxStyle.DropDownList;
            listFW.FlatStyle = FlatStyle.Flat;
            listFW.Font = new Font("Segoe UI", 9f);
            listFW.MaxDropDownItems = 16;
            listFW.Name = "listFW";
            listFW.Size = new Size(130, 38);
            listFW.SelectedIndexChanged += listFW_SelectedIndexChanged;
            // -- bUSB
            bUSB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            bUSB.Image = (Image)resources.GetObject("bUSB.Image");
            bUSB.ImageTransparentColor = Color.Magenta;
            bUSB.Name = "bUSB";
            bUSB.Size = new Size(36, 35);
            bUSB.Text = "Find Usb";
            bUSB.Click += bUSB_Click;
            // -- dvLIST
            dvLIST.AllowUserToAddRows = false;
            dvLIST.AllowUserToDeleteRows = false;
            dvLIST.AllowUserToResizeRows = false;
            dvLIST.AutoGenerateColumns = false;
            dvLIST.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dvLIST.Columns.AddRange(new DataGridViewColumn[] { tID, tUPDATE, tSN, tIP, tMAC, tMODELO, tVER, tESTADO, tCOMENTARIO });
            dvLIST.DataMember = "taula_EQUIPS";
            dvLIST.DataSource = ds_EQUIPS;
            dvLIST.Dock = DockStyle.Fill;
            dvLIST.EditMode = DataGridViewEditMode.EditProgrammatically;
            dvLIST.Location = new Point(0, 38);
            dvLIST.Margin = new Padding(2);
            dvLIST.Name = "dvLIST";
            dvLIST.RowHeadersVisible = false;
            dvLIST.RowTemplate.Height = 28;
            dvLIST.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dvLIST.Size = new Size(800, 390);
            dvLIST.TabIndex = 5;
            dvLIST.CellContentClick += dvLIST_CellContentClick;
            // -- tID
            tID.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            tID.DataPropertyName = "ID";
            tID.FillWeight = 32f;
            tID.HeaderText = "ID";
            tID.Name = "tID";
            tID.Resizable = DataGridViewTriState.False;
            tID.SortMode = DataGridViewColumnSortMode.NotSortable;
            tID.Visible = false;
            tID.Width = 32;
            // -- tUPDATE
            tUPDATE.DataPropertyName = "UPDATE";
            tUPDATE.FillWeight = 30f;
            tUPDATE.HeaderText = "U";
            tUPDATE.Name = "tUPDATE";
            tUPDATE.Width = 30;
            // -- tSN
            tSN.DataPropertyName = "SN";
            tSN.HeaderText = "SN";
            tSN.Name = "tSN";
            tSN.ReadOnly = true;
            tSN.SortMode = DataGridViewColumnSortMode.NotSortable;
            // -- tIP
            tIP.DataPropertyName = "IP";
            tIP.HeaderText = "IP";
            tIP.Name = "tIP";
            tIP.ReadOnly = true;
            tIP.SortMode = DataGridViewColumnSortMode.NotSortable;
            // -- tMAC
            tMAC.DataPropertyName = "MAC";
            tMAC.HeaderText = "MAC";
            tMAC.Name = "tMAC";
            tMAC.ReadOnly = true;
            tMAC.SortMode = DataGridViewColumnSortMode.NotSortable;
            tMAC.ToolTipText = "MAC del equipo";
            // -- tMODELO
            tMODELO.DataPropertyName = "MODELO";
            tMODELO.HeaderText = "MODEL";
            tMODELO.Name = "tMODELO";
            tMODELO.ReadOnly = true;
            tMODELO.SortMode = DataGridViewColumnSortMode.NotSortable;
            tMODELO.ToolTipText = "Modelo";
            // -- tVER
            tVER.DataPropertyName = "VER";
            tVER.HeaderText = "VERSION";
            tVER.Name = "tVER";
            tVER.ReadOnly = true;
            tVER.SortMode = DataGridViewColumnSortMode.NotSortable;
            // -- tESTADO
            tESTADO.DataPropertyName = "ESTADO";
            tESTADO.HeaderText = "STATUS";
            tESTADO.Name = "tESTADO";
            tESTADO.ReadOnly = true;
            tESTADO.SortMode = DataGridViewColumnSortMode.NotSortable;
            // -- tCOMENTARIO
            tCOMENTARIO.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            tCOMENTARIO.DataPropertyName = "COMENTARIO";
            tCOMENTARIO.HeaderText = "INFORMATION";
            tCOMENTARIO.MinimumWidth = 100;
            tCOMENTARIO.Name = "tCOMENTARIO";
            tCOMENTARIO.SortMode = DataGridViewColumnSortMode.NotSortable;
            tCOMENTARIO.ToolTipText = "Informacion";
            // -- ds_EQUIPS
            ds_EQUIPS.DataSetName = "LLISTA_EQUIPS";
            ds_EQUIPS.Tables.AddRange(new DataTable[] { taula_EQUIPS });
            // -- taula_EQUIPS
            taula_EQUIPS.Columns.AddRange(new DataColumn[] { taula_ID, taula_IP, taula_SN, taula_VER, taula_ESTADO, taula_MAC, taula_UPDATE, taula_COMENTARIO, taula_MODELO });
            taula_EQUIPS.TableName = "taula_EQUIPS";
            taula_ID.Caption = "ID";
            taula_ID.ColumnName = "ID";
            taula_IP.Caption = "IP";
            taula_IP.ColumnName = "IP";
            taula_SN.Caption = "SN";
            taula_SN.ColumnName = "SN";
            taula_VER.Caption = "VER";
            taula_VER.ColumnName = "VER";
            taula_ESTADO.Caption = "ESTADO";
            taula_ESTADO.ColumnName = "ESTADO";
            taula_MAC.Caption = "MAC";
            taula_MAC.ColumnName = "MAC";
            taula_UPDATE.AllowDBNull = false;
            taula_UPDATE.Caption = "UPDATE";
            taula_UPDATE.ColumnName = "UPDATE";
            taula_UPDATE.DataType = typeof(bool);
            taula_UPDATE.DefaultValue = false;
            taula_COMENTARIO.Caption = "COMENTARIO";
            taula_COMENTARIO.ColumnName = "COMENTARIO";
            taula_MODELO.Caption = "MODELO";
            taula_MODELO.ColumnName = "MODELO";
            // -- timerUDP
            timerUDP.Tick += timerUDP_Tick;
            // -- STATUS
            STATUS.ImageScalingSize = new Size(24, 24);
            STATUS.Items.AddRange(new ToolStripItem[] { beatUDP, stUPDATE });
            STATUS.Location = new Point(0, 428);
            STATUS.Name = "STATUS";
            STATUS.Size = new Size(800, 22);
            STATUS.TabIndex = 6;
            STATUS.Text = "statusStrip1";
            // -- beatUDP
            beatUDP.AutoSize = false;
            beatUDP.Name = "beatUDP";
            beatUDP.Size = new Size(16, 17);
            beatUDP.Text = "#";
            beatUDP.Paint += beatUDP_Paint;
            // -- stUPDATE
            stUPDATE.AutoSize = false;
            stUPDATE.Name = "stUPDATE";
            stUPDATE.Size = new Size(16, 17);
            stUPDATE.Text = "#";
            stUPDATE.Paint += stUPDATE_Paint;
            // -- oFW
            oFW.DefaultExt = "*.zip";
            oFW.Filter = "Firmware (*.zip)|*.zip";
            oFW.Title = "Select Firmware to update ...";
            // -- MainForm
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(dvLIST);
            Controls.Add(MENU);
            Controls.Add(STATUS);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "MainForm";
            Text = "Firmware Updater 3.3";
            FormClosed += MainForm_FormClosed;
            MENU.ResumeLayout(false);
            MENU.PerformLayout();
            ((ISupportInitialize)dvLIST).EndInit();
            ((ISupportInitialize)ds_EQUIPS).EndInit();
            ((ISupportInitialize)taula_EQUIPS).EndInit();
            STATUS.ResumeLayout(false);
            STATUS.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        // -- Clase de control de cada Device NetK2 a actualitzar
        class Control_Equips
        {
            // -- constructor
            public Control_Equips(int _id)
            {
                ID = _id;
                Selected = 0;
                // A new device starts with Reconnect set, so its first start always builds a fresh
                // updater.
                Reconnect = true;
                EstatUpdate = 0;
                DANTE = 0;
            }
            // -- variables
            public int ID;				// -- numero del process
            public int Selected;		// -- si aquest equipo esta seleccionat per update
            public int Fase;			// -- estat de configuracio

            public string IP;		    // -- IP del equipo
            public string MAC;			// -- MAC del equipo
            public string SN;			// -- SN del equipo
            public string VSW;			// -- Version Software del equipo
            public string VHW;			// -- Version Hardware del equipo
            public string Estat;    	// -- estado update 
            public string Info;    		// -- informacion de error
            public string Model;
            /// <summary>
            /// Passed unchanged to Control_Update when an update starts.
            /// </summary>
            public int DANTE;
            /// <summary>
            /// Set when the device's IP changes or its update is aborted. It makes the next start
            /// stop and discard any existing updater.
            /// </summary>
            public bool Reconnect;
            /// <summary>
            /// Set to 1 when an update is started for the device. NextUpdate looks for selected
            /// devices with this value.
            /// </summary>
            public int EstatUpdate;
            /// <summary>
            /// Non-null from an update start until the run completes. The tick counts only devices
            /// with an updater when deciding whether the run is over.
            /// </summary>
            public Control_Update Updater;
        }
    }
}
