/*
 * Runs a borderless memory-library dialog for one unit, cajas.cajas[IdCaja]. The unit's presets
 * and memory slots are listed as rows of tablaLista and drawn by hand in listaMemorias. The chosen
 * row is previewed on eEQ for units whose Driver is "NET", or on eEQV2 for every other driver. The
 * constructor flags fix the mode: select loads a preset or memory into the unit, save writes the
 * unit's current EQ into a slot, copy only picks a slot for the caller, and select-only hides the
 * editing buttons. On load, the unit's current selection becomes the starting row, Insert_Memorias
 * fills the table and Update_List selects that row. Select_Cell stores the row in m_Focus, m_Val
 * and m_Name, which every button reads, and each action edits the cajas model, sends the matching
 * Drv_NET or Drv_NETV2 command and, with m_EnGrupo, repeats it for every unit in cajas.Selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Threading;

namespace DSP_Studio
{
    /// <summary>
    /// The caller reads the result after ShowDialog through Cancel, Memoria and Seleccionado.
    /// bCopy_Click opens a second instance of this form in copy mode to pick a destination slot.
    /// </summary>
    public class DSP_Gestion_Memorias : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView listaMemorias;
        private System.Data.DataSet datosLista;
        /// <summary>
        /// Table behind the grid. Each row holds pos (the preset index or memory slot), name, val
        /// ("P" for a preset, "M" for a used memory, "F" for a free memory), preset (the name of
        /// the preset a memory is based on) and syncdisk ("0" when the slot's SyncDisk flag is
        /// off). The id column is never filled here.
        /// </summary>
        private System.Data.DataTable tablaLista;
        private System.Data.DataColumn datosLista_id;
        private System.Data.DataColumn datosLista_pos;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Windows.Forms.Button bOk;
        /// <summary>
        /// Five-band preview for "NET" units. eEQV2 sits at the same position for every other
        /// driver, and Select_Cell shows one of the two and hides the other.
        /// </summary>
        private Equalizer eEQ;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bRename;
        private System.Windows.Forms.Button bDelete;
        private System.Windows.Forms.Button bCopy;
        private System.Data.DataColumn dataColumn3;
        /// <summary>
        /// Shared model of all units, passed in by ref. This dialog edits it directly and also
        /// sends commands through each unit's driver.
        /// </summary>
        public Cajas cajas;
        public Configuracion config;
        private EqualizerV2 m_eq;
        private Cajas.SetsEQ m_Seleccionado;
        /// <summary>
        /// Save mode: OK writes into the focused slot and keeps the dialog open, and presets are
        /// not listed.
        /// </summary>
        private bool m_ModoSave;
        /// <summary>
        /// Copy mode: OK only clears Cancel and closes, and presets are not listed, so every row is
        /// a memory slot.
        /// </summary>
        private bool m_ModoCopy;
        /// <summary>
        /// Group mode: rename, delete, copy and load also act on every unit from cajas.Selected,
        /// and Format is hidden.
        /// </summary>
        private bool m_EnGrupo;
        /// <summary>
        /// Kind of the selected row ("P", "M" or "F"). It stays empty until Select_Cell runs.
        /// </summary>
        private string m_Val;
        /// <summary>
        /// The pos value of the selected row, a preset index or a memory slot. It is masked with
        /// &amp; 31 to index slot arrays and raised by 1 for 1-based "NET2" slots. Memoria returns
        /// it.
        /// </summary>
        private int m_Focus;
        /// <summary>
        /// Starts as true. Only bOk_Click sets it to false, in copy and select modes, so closing
        /// any other way reports a cancel.
        /// </summary>
        private bool m_Cancel;
        /// <summary>
        /// Name of the selected row as listed, which becomes the default name in save mode and the
        /// source name when copying.
        /// </summary>
        private string m_Name;
        /// <summary>
        /// True between a mouse press and release on the form, while pointer moves drag the
        /// borderless window.
        /// </summary>
        private bool moure;
        private int basex;
        private int basey;
        /// <summary>
        /// Last pointer position seen by the form's mouse handlers.
        /// </summary>
        private int cX;
        private int cY;
        /// <summary>
        /// Index into cajas.cajas of the unit being managed. A negative value leaves the list
        /// empty.
        /// </summary>
        private int IdCaja;
        /// <summary>
        /// Row index of the selection in tablaLista. m_Focus is the slot that row stands for.
        /// </summary>
        private int m_Pos;
        /// <summary>
        /// Number of preset rows at the top of the list. Insert_Memorias counts it only in select
        /// modes, so in save and copy modes it stays at its last value, 0 on a fresh dialog. Memory
        /// rows start at this index.
        /// </summary>
        private int presetcnt;
        /// <summary>
        /// Select-only mode: only the select and cancel buttons are shown, but OK still loads the
        /// row as in select mode.
        /// </summary>
        private bool m_ModoSelectOnly;
        private DataGridViewTextBoxColumn idDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn posDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn valDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn preset;
        private DataGridViewTextBoxColumn syncdisk;
        private DataColumn dataColumn4;
        private Button bSync;
        private Button bFormat;
        /// <summary>
        /// Six-band preview for units that are not "NET". Its bands are also what SaveV2_MEM
        /// receives whenever this dialog writes a memory to a "NET2" unit.
        /// </summary>
        private EqualizerV2 eEQV2;
        private bool iniinfo = true;

        /// <summary>
        /// _pos is the unit index, not a row. The mode flags are stored before InitializeComponent
        /// and Localize run, because Localize reads them to label and hide the buttons. Both
        /// previews then start in image mode with an empty image until Select_Cell gives them
        /// content. _eq is only kept in m_eq.
        /// </summary>
        public DSP_Gestion_Memorias(ref Configuracion _config, ref Cajas _cajas, int _pos, bool _engrupo, bool _modosave, bool _modocopy, bool _modoSelectOnly, EqualizerV2 _eq = null)
        {
            this.config = _config;
            this.cajas = _cajas;
            

            this.m_eq = _eq;
            iniinfo = true;
            m_Cancel = true;
            m_Focus = 0;
            m_Pos = 0;
            m_Val = "";
            m_Name = "";
            m_Seleccionado = null;
            m_ModoSave = _modosave;
            m_ModoCopy = _modocopy;
            m_ModoSelectOnly = _modoSelectOnly;
            m_EnGrupo = _engrupo;
            moure = false;
            presetcnt = 0;
            cY = 0;
            cX = 0;
            IdCaja = _pos;
            InitializeComponent();
            // Double buffering with user painting reduces flicker while the grid and previews
            // redraw.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            Localize();
            eEQV2.Visible = true;
            eEQ.Image = "";
            eEQ.Mode_Image = true;
            eEQV2.Visible = false;
            eEQV2.Image = "";
            eEQV2.Mode_Image = true;
        }

        /// <summary>
        /// Labels the buttons in the configured language and hides those the mode does not allow.
        /// The blocks run in order, so a later one wins. When copy and save are both off, the last
        /// block sets the cancel label to "Salir", replacing the "Cancelar" set by the select-only
        /// block. In plain select mode all editing buttons stay visible. Delete's label is set
        /// whatever the mode.
        /// </summary>
        private void Localize()
        {
            this.SuspendLayout();
            // Main title
            this.Text = config.Localize.Text("Libreria");
            bRename.Text = config.Localize.Text("Renombrar");
            bCopy.Text = config.Localize.Text("Copiar en");
            bSync.Text = config.Localize.Text("Sync");
            bFormat.Text = config.Localize.Text("Format");
            if (m_ModoSelectOnly)
            {
                bOk.Text = config.Localize.Text("Seleccionar");
                bCancel.Text = config.Localize.Text("Cancelar");
                bCopy.Visible = false;
                bDelete.Visible = false;
                bRename.Visible = false;
                bSync.Visible = false;
                bFormat.Visible = false;
            }
            if (m_ModoCopy)
            {
                bOk.Text = config.Localize.Text("Seleccionar");
                bCancel.Text = config.Localize.Text("Cancelar");
                bCopy.Visible = false;
                bDelete.Visible = false;
                bRename.Visible = false;
                bSync.Visible = false;
                bFormat.Visible = false;
            }
            if (m_ModoSave)
            {
                bOk.Text = config.Localize.Text("Grabar");
                bCancel.Text = config.Localize.Text("Salir");
				bSync.Visible = false;
				bFormat.Visible = false;
				bRename.Visible = false;
                bCopy.Visible = false;
                bDelete.Visible = false;
            }
            if (!m_ModoCopy && !m_ModoSave)
            {
                bOk.Text = config.Localize.Text("Seleccionar");
                bCancel.Text = config.Localize.Text("Salir");
            }
            // Format acts only on IdCaja, so it is hidden in group mode.
            if (m_EnGrupo)
            {
                bFormat.Visible = false;
            }
            bDelete.Text = config.Localize.Text("Eliminar");
            this.ResumeLayout();
        }

        /// <summary>
        /// Returns m_Seleccionado, which the constructor sets to null.
        /// </summary>
        [Description("Seleccionado")]
        public Cajas.SetsEQ Seleccionado
        {
            get { return m_Seleccionado; }
        }

        /// <summary>
        /// True unless OK was accepted in copy or select mode. Callers check it after ShowDialog,
        /// as bCopy_Click does.
        /// </summary>
        [Description("Cancel")]
        public bool Cancel
        {
            set { m_Cancel = value; }
            get { return m_Cancel; }
        }

        /// <summary>
        /// Slot or preset index (m_Focus) of the last selected row. In copy mode this is the
        /// destination slot chosen by the user.
        /// </summary>
        [Description("Memoria")]
        public int Memoria
        {
            get { return m_Focus; }
        }

        /// <summary>
        /// Starts a window drag. The press point, in client coordinates, becomes the anchor and is
        /// kept while moure is true.
        /// </summary>
        private void ObjetoControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            cX = e.X;
            cY = e.Y;
            if (!moure)
            {
                moure = true;
                basex = e.X;
                basey = e.Y;
            }
            this.BringToFront();
        }

        /// <summary>
        /// Moves the window by the pointer's offset from the anchor. Because the form follows the
        /// pointer, the client point comes back near the anchor, so the offset stays small. For
        /// example, anchor (10,10) and pointer (15,12) shift the form 5 px right and 2 px down.
        /// </summary>
        private void ObjetoControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            cX = e.X;
            cY = e.Y;
            if (moure)
            {
                int accX = basex - e.X;
                int accY = basey - e.Y;
                this.Left = this.Left - accX;
                this.Top = this.Top - accY;
            }
        }

        /// <summary>
        /// Ends the drag, so the next press sets a new anchor.
        /// </summary>
        private void ObjetoControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            moure = false;
        }

        /// <summary>
        /// Renames the focused memory after a name dialog and a Yes answer; No or Cancel leave it
        /// unchanged. The slot is m_Focus &amp; 31 in each unit's Memorias. Grid row m_Pos is
        /// updated from the model, so the list shows the new name without a rebuild.
        /// </summary>
        private void bRename_Click(object sender, EventArgs e)
        {
            DSP_Rename dlgRename = new DSP_Rename(ref config, config.Localize.Text("Cambiar nombre por ..."), cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets.Name);
            dlgRename.ShowDialog();
            if (!dlgRename.Cancel)
            {
                if (System.Windows.Forms.MessageBox.Show(config.Localize.Text("¿Desea cambiar el nombre de esta ecualización por '") + dlgRename.Nombre + "'?", config.Localize.Text("¡Atención!"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
                {
                    // In group mode every unit from Selected(true, false) gets the new name in the
                    // model, and "NET" units with a driver also receive a MEM_REN command.
                    int[] _select = cajas.Selected(true, false);
                    if (m_EnGrupo)
                    {
                        for (int n = 0; n < _select.Length; n++)
                        {
                            cajas.cajas[_select[n]].Memorias[m_Focus & 31].Sets.Name = dlgRename.Nombre;
                            if (cajas.cajas[_select[n]].Drv_NET != null)
                            {
                                cajas.cajas[_select[n]].Drv_NET.Command(Cajas.Command_DSP.MEM_REN, (byte)m_Focus, dlgRename.Nombre);
                            }
                            tablaLista.Rows[m_Pos]["name"] = cajas.cajas[_select[n]].Memorias[m_Focus & 31].Sets.Name;
                        }
                    }
                    // In group mode this runs only when the focused unit is not the first selected
                    // one; outside group mode it always runs.
                    if (IdCaja != _select[0] || !m_EnGrupo)
                    {
                        cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets.Name = dlgRename.Nombre;
                        if (cajas.cajas[IdCaja].Drv_NET != null)
                        {
                            cajas.cajas[IdCaja].Drv_NET.Command(Cajas.Command_DSP.MEM_REN, (byte)m_Focus, dlgRename.Nombre);
                        }
                        // A "NET2" unit has the whole memory rewritten through SaveV2_MEM with a
                        // 1-based slot, so m_Focus 3 is sent as slot 4.
                        if (cajas.cajas[IdCaja].Drv_NETV2 != null)
                        {
                            cajas.cajas[IdCaja].Drv_NETV2.Send_Command(cajas.SaveV2_MEM(eEQV2, (m_Focus & 31) + 1, cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets), true);
                        }
                        tablaLista.Rows[m_Pos]["name"] = cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets.Name;
                    }
                    // m_Name follows, so a later copy or save uses the new name.
                    m_Name = dlgRename.Nombre;
                    listaMemorias.Invalidate();
                }
            }
        }

        /// <summary>
        /// Brings the grid selection in line with m_Pos. An index past the last row moves back by
        /// one and a negative index is raised to 0. When rows exist, that row is selected and
        /// scrolled to the top. Both previews are redrawn, and Select_Cell then reloads m_Focus,
        /// m_Val, m_Name, the buttons and the preview for that row.
        /// </summary>
        private void Update_List()
        {
            this.SuspendLayout();
            if (m_Pos > listaMemorias.RowCount - 1)
            {
                m_Pos--;
            }
            if (m_Pos < 0 ) m_Pos = 0;
            if (listaMemorias.RowCount > 0)
            {
                listaMemorias.Rows[m_Pos].Selected = true;
                listaMemorias.FirstDisplayedScrollingRowIndex = m_Pos;
            }
			// eEQ starts from the first five bands of the first library memory, when the library
			// has any.
			if (cajas.MemoriasLib.Length > 0)
			{
				for (int n = 0; n < 5; n++)
				{
					eEQ.eq[n] = (Cajas.SetEQ)cajas.MemoriasLib[0].Sets[n].Clone();
				}
			}
            eEQ.Grafica(eEQ.Fs);
            eEQ.Refresh();
            eEQ.Invalidate();
            eEQV2.Grafica(eEQV2.Fs);
            eEQV2.Refresh();
            eEQV2.Invalidate();
            Select_Cell(m_Pos);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Frees the focused memory after a confirmation dialog. Any unit whose loaded memory is
        /// the one being deleted is first switched to that memory's preset. The list is rebuilt at
        /// the end.
        /// </summary>
        private void bDelete_Click(object sender, EventArgs e)
        {
            DSP_Delete dlgDelete = new DSP_Delete(ref config, "¿Desea eliminar esta memoria?");
            dlgDelete.ShowDialog();
            if (!dlgDelete.Cancel)
            {
                int[] _select = cajas.Selected(true, false);
                if (m_EnGrupo)
                {
                    int ini, val;
					string Drv;
                    for (int n = 0; n < _select.Length; n++)
                    {
                        // MemoriaSelect holds the unit's current selection: bit 64 set means a
                        // preset is loaded, otherwise the low five bits give the memory. A
                        // negative value becomes 65, which has bit 64 set, so it counts as a
                        // preset and is left alone.
                        ini = cajas.cajas[_select[n]].MemoriaSelect;
                        if (ini < 0) { ini = 65; };
                        if ((ini & 64) != 64)
                        {
                            ini = (ini & 31);
                            if (ini == m_Focus)
                            {
                                // The unit falls back to 64 plus the preset of the deleted memory,
                                // read from the first selected unit. A memory based on preset 2
                                // gives 66.
                                cajas.cajas[_select[n]].MemoriaSelect = 64 + cajas.cajas[_select[0]].Memorias[m_Focus & 31].Sets.Preset;
                            }
                        }
						Drv = cajas.cajas[_select[n]].Driver;
						switch (Drv)
                        {
                            // "NET" units: the slot is deleted on the unit and marked free under
                            // the name "*". Pending window messages are then let through, and the
                            // unit reloads whatever MemoriaSelect now names.
                            case "NET":
                                if (cajas.cajas[_select[n]].Drv_NET != null)
                                {
                                    cajas.cajas[_select[n]].Drv_NET.Command(Cajas.Command_DSP.MEM_DEL, (byte)m_Focus);
                                }
                                cajas.cajas[_select[n]].Memorias[m_Focus & 31].Free = true;
                                cajas.cajas[_select[n]].Memorias[m_Focus & 31].Sets.Name = "*";
                                Application.DoEvents();
                                if (cajas.cajas[_select[n]].Drv_NET != null)
                                {
                                    cajas.cajas[_select[n]].Drv_NET.Command(Cajas.Command_DSP.MEM_LOAD, (byte)cajas.cajas[_select[n]].MemoriaSelect);
                                }
                                break;
                            case "NET2":
								
								// A "NET2" unit is blanked by writing slot m_Focus + 1 through
								// SaveV2_MEM with the name " ".
								string _save = cajas.SaveV2_MEM(eEQV2, (m_Focus + 1), " ");
                                // The three poll deadlines move 5 s ahead and the ACK and SaveACK
                                // flags are cleared just before the write is sent.
                                cajas.cajas[_select[n]].PollTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[_select[n]].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[_select[n]].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[_select[n]].Drv_NETV2.ACK = false;
                                cajas.cajas[_select[n]].Drv_NETV2.SaveACK = false;
                                cajas.cajas[_select[n]].Drv_NETV2.Send_Command(_save,true);
                                cajas.cajas[_select[n]].Memorias[m_Focus].Free = true;
                                // In the model, the freed slot takes the name of the unit's base
                                // preset.
                                cajas.cajas[_select[n]].Memorias[m_Focus].Sets.Name = cajas.cajas[_select[n]].MemoriasPS[cajas.cajas[_select[n]].BasePreset].Sets.Name;
                                // MemoriaSeleccionada is 1-based, so this matches when the deleted
                                // slot is the loaded one. After a 2 s wait the unit is switched to
                                // its base preset, its driver variables are reset, and its live
                                // bands are copied into eEQV2.
                                if (cajas.cajas[_select[n]].MemoriaSeleccionada - 1 == m_Focus)
                                {
                                    Thread.Sleep(2000); // Waiting ACK
                                    cajas.Control_Vars_EditorV2(Cajas.idVars.Preset, cajas.cajas[_select[n]].BasePreset, 0);
									cajas.cajas[_select[n]].Drv_NETV2.Vars_Reset();
                                    for (val = 0; val < 6; val++)
                                    {
                                        eEQV2.eq[val].Fq = cajas.cajas[_select[n]].Drv_NETV2.EQ_Fq[val];
                                        eEQV2.eq[val].Gain = (double)Cajas.Convert_To_GainEQ(cajas.cajas[_select[n]].Drv_NETV2.EQ_G[val]);
                                        // Gain goes through Convert_To_GainEQ, and Q arrives in
                                        // hundredths, so a raw 141 becomes 1.41.
                                        eEQV2.eq[val].Q = (double)cajas.cajas[_select[n]].Drv_NETV2.EQ_Q[val] / 100.0d;
                                        eEQV2.eq[val].Filter = cajas.cajas[_select[n]].Drv_NETV2.EQ_F[val]; ;
                                        eEQV2.eq[val].Order = cajas.cajas[_select[n]].Drv_NETV2.EQ_O[val];
                                        eEQV2.eq[val].Bypass = (cajas.cajas[_select[n]].Drv_NETV2.EQ_SB[val] == 1);
                                    }
                                    eEQV2.Grafica(eEQV2.Fs);
                                    eEQV2.Refresh();
                                    eEQV2.Invalidate();
                                }
                                break;
                        }
                    }
                }
                // Same steps for the focused unit, skipped in group mode when it was the first
                // selected unit. Its "NET2" write and model name use "*", and it neither waits nor
                // reloads a preset.
                if (IdCaja != _select[0] || !m_EnGrupo)
                {
					int ini;
					string Drv;
					ini = cajas.cajas[IdCaja].MemoriaSelect;
                    if (ini < 0) { ini = 65; };
                    if ((ini & 64) != 64)
                    {
                        ini = (ini & 31);
                        if (ini == m_Focus)
                        {
                            cajas.cajas[IdCaja].MemoriaSelect = 64 + cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets.Preset;
                        }
                    }
                    Drv = cajas.cajas[IdCaja].Driver;
                    switch (Drv)
                    {
                        case "NET":
                            if (cajas.cajas[IdCaja].Drv_NET != null)
                            {
                                cajas.cajas[IdCaja].Drv_NET.Command(Cajas.Command_DSP.MEM_DEL, (byte)m_Focus);
                            }
                            cajas.cajas[IdCaja].Memorias[m_Focus & 31].Free = true;
                            cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets.Name = "*";
                            Application.DoEvents();
                            if (cajas.cajas[IdCaja].Drv_NET != null)
                            {
                                cajas.cajas[IdCaja].Drv_NET.Command(Cajas.Command_DSP.MEM_LOAD, (byte)cajas.cajas[IdCaja].MemoriaSelect);
                            }
                            break;
                        case "NET2":								
								string _save = cajas.SaveV2_MEM(eEQV2, (m_Focus + 1), "*");
                                if (cajas.cajas[IdCaja].Drv_NETV2 != null)
                                {
                                    cajas.cajas[IdCaja].PollTimer = DateTime.Now.AddMilliseconds(5000);
                                    cajas.cajas[IdCaja].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                    cajas.cajas[IdCaja].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                                    cajas.cajas[IdCaja].Drv_NETV2.ACK = false;
                                    cajas.cajas[IdCaja].Drv_NETV2.SaveACK = false;
                                    cajas.cajas[IdCaja].Drv_NETV2.Send_Command(_save,true);
                                }
                                cajas.cajas[IdCaja].Memorias[m_Focus & 31].Free = true;
                                cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets.Name = "*";
                                break;
                    }
                }
                // The rebuild makes the freed row show as "F".
                Insert_Memorias(false);
            }
        }

        /// <summary>
        /// Closes without changing m_Cancel.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Acts by mode. Copy mode accepts the row and closes. Save mode writes the unit's current
        /// EQ into the focused slot, rebuilds the list and stays open. Select mode (copy and save
        /// both off) loads the row into the unit and closes.
        /// </summary>
        private void bOk_Click(object sender, EventArgs e)
        {
            if (m_ModoCopy)
            {
                m_Cancel = false;
                this.Close();
            }
            if (m_ModoSave)
            {
                string _name = m_Name;
                // A free slot has no usable name, so the user must type one. Cancelling, or
                // keeping "*", aborts the save.
                if (_name == "--FREE--" || m_Val == "F")
                {
                    _name = "*";
                }
                if (_name == "*")
                {
                    DSP_Rename dlgRename = new DSP_Rename(ref config, config.Localize.Text("Nombre de la memoria"), _name);
                    dlgRename.ShowDialog();
                    if (!dlgRename.Cancel && dlgRename.Nombre != "*" )
                    {
                        _name = dlgRename.Nombre;
                    }
                    else
                    {
                        return;
                    }
                }
                // The name goes on both the edit memory and the slot before the save dialog runs.
                cajas.cajas[IdCaja].MemoriaEdit.Sets.Name = cajas.cajas[IdCaja].Memorias[m_Focus].Sets.Name = _name;
                // "NET" units save through DSP_Save_Memoria_BG, which names the memory after the
                // edit memory. Every other driver first copies the live 6-band EQ from the
                // unit's driver into eEQV2, and that curve is what gets saved.
                if (cajas.cajas[IdCaja].Driver == "NET")
                {
                    DSP_Save_Memoria_BG dlgSave = new DSP_Save_Memoria_BG(ref config, ref cajas, -1, m_Focus, IdCaja, false);
                    dlgSave.ShowDialog();
                }
                else
                {
                    for (int n = 0; n < 6; n++)
                    {
                        eEQV2.eq[n].Fq = cajas.cajas[IdCaja].Drv_NETV2.EQ_Fq[n];
                        eEQV2.eq[n].Gain = (double)Cajas.Convert_To_GainEQ(cajas.cajas[IdCaja].Drv_NETV2.EQ_G[n]);
                        eEQV2.eq[n].Q = (double)cajas.cajas[IdCaja].Drv_NETV2.EQ_Q[n] / 100.0d;
                        eEQV2.eq[n].Filter = cajas.cajas[IdCaja].Drv_NETV2.EQ_F[n];
                        eEQV2.eq[n].Order = cajas.cajas[IdCaja].Drv_NETV2.EQ_O[n];
                        eEQV2.eq[n].Bypass = (cajas.cajas[IdCaja].Drv_NETV2.EQ_SB[n] == 1);
                    }
                    eEQV2.Grafica(eEQV2.Fs);
                    eEQV2.Refresh();
                    eEQV2.Invalidate();
                    DSP_Save_MemoriaV2_BG dlgSave = new DSP_Save_MemoriaV2_BG(ref config, ref cajas, -1, m_Focus, IdCaja, false, eEQV2, _name);
                    dlgSave.ShowDialog();
                }
                Insert_Memorias(false);
            }
            if (!m_ModoCopy && !m_ModoSave)
            {
                m_Cancel = false;
                int pos = -1;
                // The load code carries the row's kind: 64 + index for a preset, 128 + slot for a
                // memory, so memory slot 3 gives 131. A free row leaves -1, so nothing is sent,
                // but the dialog still closes with Cancel false.
                if (m_Val == "P")
                {
                    pos = 64 + m_Focus;
                }
                if (m_Val == "M")
                {
                    pos = 128 + m_Focus;
                }
                if (pos != -1)
                {
                    // Units here come from Selected(true, true), not the (true, false) used by
                    // rename, delete and copy.
                    int[] _select = cajas.Selected(true, true);
                    if (m_EnGrupo)
                    {
                        for (int n = 0; n < _select.Length; n++)
                        {
                            cajas.cajas[_select[n]].MemoriaSelect = pos;
                            // A "NET" unit receives MEM_LOAD with the code as one byte.
                            if (cajas.cajas[_select[n]].Driver == "NET")
                            {
                                if (cajas.cajas[_select[n]].Drv_NET != null)
                                {
                                    cajas.cajas[_select[n]].Drv_NET.Command(Cajas.Command_DSP.MEM_LOAD, (byte)pos);
                                }
                            }
                            else
                            {
                                // Other drivers load through Control_Vars_EditorV2. A memory goes
                                // by its 1-based slot, and its name is copied to CurrentName and
                                // the edit memory. A preset goes by its 0-based index, with
                                // ForceResetEQ set to index + 1, the name shown as "-" and LastEQ
                                // cleared.
                                if (m_Val == "M")
                                {
                                    if (cajas.cajas[_select[n]].Drv_NETV2 != null)
                                    {
                                        cajas.Control_Vars_EditorV2(Cajas.idVars.PresetMemoria, m_Focus + 1, 0);
                                    }
                                    cajas.cajas[_select[n]].CurrentName = cajas.cajas[_select[n]].MemoriaEdit.Sets.Name = cajas.cajas[_select[n]].Memorias[m_Focus].Sets.Name;
                                }
                                else
                                {
                                    cajas.cajas[_select[n]].ForceResetEQ = m_Focus + 1;
                                    cajas.cajas[_select[n]].CurrentName = cajas.cajas[_select[n]].MemoriaEdit.Sets.Name = "-";
                                    if (cajas.cajas[_select[n]].Drv_NETV2 != null)
                                    {
                                        cajas.cajas[_select[n]].Drv_NETV2.LastEQ = "";
                                        cajas.Control_Vars_EditorV2(Cajas.idVars.Preset, m_Focus, 0);
                                    }
                                }
                            }
                            // The unit now matches what was loaded, so it is no longer marked as
                            // modified.
                            cajas.cajas[_select[n]].Modificado = false;
                        }
                    }
                    // Focused unit, unless group mode already handled it as the first selected
                    // one. On this path a preset load neither sets ForceResetEQ nor clears LastEQ,
                    // and CurrentName changes only for memories.
                    if (IdCaja != _select[0] || !m_EnGrupo)
                    {
                        cajas.cajas[IdCaja].MemoriaSelect = pos;
                        if (cajas.cajas[IdCaja].Driver == "NET")
                        {
                            if (cajas.cajas[IdCaja].Drv_NET != null)
                            {
                                cajas.cajas[IdCaja].Drv_NET.Command(Cajas.Command_DSP.MEM_LOAD, (byte)pos);
                            }
                        }
                        else
                        {
                            if (m_Val == "P")
                            {
                                if (cajas.cajas[IdCaja].Drv_NETV2 != null)
                                {
                                    cajas.Control_Vars_EditorV2(Cajas.idVars.Preset, m_Focus, 0);
                                }
                            }
                            if (m_Val == "M")
                            {
                                if (cajas.cajas[IdCaja].Drv_NETV2 != null)
                                {
                                    cajas.Control_Vars_EditorV2(Cajas.idVars.PresetMemoria, m_Focus + 1, 0);
                                }
                                cajas.cajas[IdCaja].CurrentName = cajas.cajas[IdCaja].MemoriaEdit.Sets.Name = cajas.cajas[IdCaja].Memorias[m_Focus].Sets.Name;
                            }
                        }
                        cajas.cajas[IdCaja].Modificado = false;
                    }
                }
                this.Close();
            }
        }

		/// <summary>
		/// Double-clicking either preview acts as OK, but only when the library holds at least one
		/// memory.
		/// </summary>
		private void eEQ_DoubleClick(object sender, System.EventArgs e)
		{
			if (cajas.MemoriasLib.Length > 0)
			{
				bOk_Click(sender, e);
			}
		}

		private void listaMemorias_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Draws every row itself from tablaLista. e.Handled is set first, so the grid paints
        /// nothing of its own, header cells included. Each row is a 32 px white-framed box.
        /// Unselected presets are filled dark grey, other rows use the cell background, and
        /// selected rows use the selection colours.
        /// </summary>
        private void listaMemorias_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.Handled = true;
            if (e.RowIndex < 0)
            {
                return;
            }
            Font myFont = new Font("Arial", 8);
            Font myFont2 = new Font("System", 6);
            int row = e.RowIndex;
            System.Drawing.SolidBrush myBrush, mySelectionBrush, myFontBrush;
            Pen pencil = new Pen(Color.Black, 1);
            // Values are read from the table by row index, so the grid's row order must match
            // tablaLista's.
            string _name = (string)tablaLista.Rows[row]["name"];
            string _val = (string)tablaLista.Rows[row]["val"];
            string _preset = "PRESET: " + (string)tablaLista.Rows[row]["preset"];
            string _sync = (string)tablaLista.Rows[row]["syncdisk"];

            Rectangle rCelda = e.CellBounds;
            rCelda.Height = 32;
            e.Graphics.FillRectangle(Brushes.White, rCelda);
            e.Graphics.DrawRectangle(pencil, rCelda);
            if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                myBrush = new System.Drawing.SolidBrush(e.CellStyle.SelectionBackColor);
                mySelectionBrush = new System.Drawing.SolidBrush(e.CellStyle.SelectionBackColor);
                myFontBrush = new System.Drawing.SolidBrush(e.CellStyle.SelectionForeColor);
            }
            else
            {
                myBrush = new System.Drawing.SolidBrush(Color.FromArgb(48, 48, 48));
                mySelectionBrush = new System.Drawing.SolidBrush(e.CellStyle.BackColor);
                myFontBrush = new System.Drawing.SolidBrush(e.CellStyle.ForeColor);
            }
            if (_val == "P")
            {
                e.Graphics.FillRectangle(myBrush, rCelda.Left + 1, rCelda.Top + 1, rCelda.Width - 1, rCelda.Height - 1);
            }
            else
            {
                e.Graphics.FillRectangle(mySelectionBrush, rCelda.Left + 1, rCelda.Top + 1, rCelda.Width - 1, rCelda.Height - 1);
            }
			// Memory rows take two lines, the name and then its preset. Preset and free rows take
			// one line set lower in the box.
			int linecnt = 0;
			if (_val == "P")
			{
				linecnt = 0;
			}
			if (_val == "M")
			{
				linecnt = 1;
			}
			// Free slots show "[*]" in place of any name.
			if (_val == "F")
            {
                _name = "[*]";
				linecnt = 0;
            }
			// A memory whose syncdisk is "0" gets the "[!] " prefix. Preset rows are always listed
			// with "1", so they are never flagged.
			if (_sync == "0")
			{
				_name = "[!] " + _name;
			}
			if (linecnt==0)
            {
                e.Graphics.DrawString(_name, myFont, myFontBrush, rCelda.X + 4, rCelda.Y + 10, StringFormat.GenericDefault);
            }
            else
            {
                e.Graphics.DrawString(_name, myFont, myFontBrush, rCelda.X + 4, rCelda.Y + 4, StringFormat.GenericDefault);
                e.Graphics.DrawString(_preset, myFont2, myFontBrush, rCelda.X + 4, rCelda.Y + 18, StringFormat.GenericDefault);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Rebuilds tablaLista from the model after calling cajas.Memorias_Sincronizar for the
        /// unit. In select modes presets come first, then every enabled memory follows, so a
        /// memory's row is presetcnt plus its place among enabled memories. _ft is true only from
        /// Load and skips the grid Invalidate. A negative IdCaja leaves the table empty.
        /// </summary>
        private void Insert_Memorias(bool _ft)
        {
            this.SuspendLayout();
            tablaLista.Clear();
            cajas.Memorias_Sincronizar(IdCaja, IdCaja);
            if (IdCaja < 0)
            {
                this.ResumeLayout(false);
                return;
            }
            if (!m_ModoSave && !m_ModoCopy)
            {
                presetcnt = 0;
                for (int n = 0; n < cajas.cajas[IdCaja].MemoriasPS.Length; n++)
                {
                    if (cajas.cajas[IdCaja].MemoriasPS[n & 31].Enabled)
                    {
                        presetcnt++;
                        DataRow dr = tablaLista.NewRow();
                        dr["name"] = cajas.cajas[IdCaja].MemoriasPS[n & 31].Sets.Name;
                        dr["pos"] = cajas.cajas[IdCaja].MemoriasPS[n & 31].Pos;
                        dr["syncdisk"] = "1";
                        dr["val"] = "P";
                        dr["preset"] = "";
                        tablaLista.Rows.Add(dr);
                    }
                }
            }
            for (int n = 0; n < cajas.cajas[IdCaja].Memorias.Length; n++)
            {
                if (cajas.cajas[IdCaja].Memorias[n & 31].Enabled)
                {
                    DataRow dr = tablaLista.NewRow();
                    dr["name"] = cajas.cajas[IdCaja].Memorias[n & 31].Sets.Name;
                    dr["pos"] = cajas.cajas[IdCaja].Memorias[n & 31].Pos;
                    int _preset = cajas.cajas[IdCaja].Memorias[n & 31].Sets.Preset;
                    // The preset column holds the name of the preset this memory is based on,
                    // indexed with & 31.
                    dr["preset"] = cajas.cajas[IdCaja].MemoriasPS[_preset & 31].Sets.Name;
                    if (cajas.cajas[IdCaja].Memorias[n & 31].Free)
                    {
                        dr["val"] = "F";
                    }
                    else
                    {
                        dr["val"] = "M";
                    }
                    dr["syncdisk"] = "1";
                    // syncdisk is "0" when the slot's SyncDisk flag is off, which enables Sync and
                    // draws the "[!]" mark.
                    if (!cajas.cajas[IdCaja].Memorias[n & 31].SyncDisk) { dr["syncdisk"] = "0"; }
                    tablaLista.Rows.Add(dr);
                   
                }
            }
            if (!_ft) { listaMemorias.Invalidate(); }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Allows a copy only for text data over a row that is not a preset, so presets can never
        /// be a drop target.
        /// </summary>
        private void listaMemorias_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // Current mouse position in the control.
                Point cp = listaMemorias.PointToClient(new Point(e.X, e.Y));

                // Row and ccolumn where the mouse is
                DataGridView.HitTestInfo hittest = listaMemorias.HitTest(cp.X, cp.Y);

                if (hittest.RowIndex >= 0)
                {
                    if (tablaLista.Rows[hittest.RowIndex]["val"].ToString() == "P")
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
                e.Effect = DragDropEffects.None;
                return;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void listaMemorias_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Copies source _org into memory _des under _name, then updates grid row _indx in place.
        /// Both codes carry the caller's flags, and _des &amp; 31 strips them for the slot arrays
        /// (133 &amp; 31 = 5). In group mode each selected unit receives MEM_COPY and MEM_REN
        /// through Drv_NET, and Copy_Memoria mirrors the copy in the model.
        /// </summary>
        private void Copy_Mem(int _indx, int _org, int _des, string _name)
        {
            int[] _select = cajas.Selected(true, false);
            if (m_EnGrupo)
            {
                for (int n = 0; n < _select.Length; n++)
                {
                    cajas.cajas[_select[n]].Drv_NET.Command(Cajas.Command_DSP.MEM_COPY, (byte)_org, (byte)_des);
                    cajas.cajas[_select[n]].Memorias[_des & 31].Sets.Name = _name;
                    cajas.cajas[_select[n]].Drv_NET.Command(Cajas.Command_DSP.MEM_REN, (byte)_des, _name);
                    cajas.cajas[_select[n]].Memorias[_des & 31].Free = false;
                    cajas.Copy_Memoria(_select[n], _org, _des);
                }
            }
            // For the focused unit, unless group mode covered it as the first selected one: a unit
            // with Drv_NETV2 writes slot (_des & 31) + 1 whole, while any other unit receives the
            // "NET" copy and rename commands.
            if ((IdCaja != _select[0] || !m_EnGrupo) && cajas.cajas[IdCaja].Drv_NETV2 != null)
            {
                // A "NET2" unit has no copy command: the copy is written as a memory of its own.
                cajas.Copy_Memoria(IdCaja, _org, _des);
                cajas.cajas[IdCaja].Memorias[_des & 31].Sets.Name = _name;
                cajas.cajas[IdCaja].Drv_NETV2.Send_Command(cajas.SaveV2_MEM(eEQV2, (_des & 31) + 1, cajas.cajas[IdCaja].Memorias[_des & 31].Sets), true);
                cajas.cajas[IdCaja].Memorias[_des & 31].Free = false;
            }
            else if (IdCaja != _select[0] || !m_EnGrupo)
            {
                cajas.cajas[IdCaja].Drv_NET.Command(Cajas.Command_DSP.MEM_COPY, (byte)_org, (byte)_des);
                cajas.cajas[IdCaja].Memorias[_des & 31].Sets.Name = _name;
                cajas.cajas[IdCaja].Drv_NET.Command(Cajas.Command_DSP.MEM_REN, (byte)_des, _name);
                cajas.cajas[IdCaja].Memorias[_des & 31].Free = false;
            }
            // The row becomes a used memory marked unsynced ("0"), so it shows "[!]" and allows
            // Sync until resynced.
            tablaLista.Rows[_indx]["name"] = _name;
            tablaLista.Rows[_indx]["val"] = "M";
            tablaLista.Rows[_indx]["pos"] = cajas.cajas[IdCaja].Memorias[_des & 31].Pos;
            tablaLista.Rows[_indx]["syncdisk"] = "0";
            listaMemorias.Invalidate();
            // cajas.Solicitar_Actualizar_Operandos is then called with the unit and the flagged
            // destination code.
            cajas.Solicitar_Actualizar_Operandos(IdCaja, _des);
        }

        private void listaMemorias_DragDrop(object sender, DragEventArgs e)
        {
            // The dragged text is read as the source row index. Drops outside any row, on a preset
            // or back onto the source row are refused.
            int n = Convert.ToInt32(e.Data.GetData(DataFormats.Text).ToString());
            Point cp = listaMemorias.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hittest = listaMemorias.HitTest(cp.X, cp.Y);

            if (hittest.RowIndex < 0 || tablaLista.Rows[hittest.RowIndex]["val"].ToString() == "P" || hittest.RowIndex == n)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (hittest.RowIndex >= 0)
            {
                DSP_Copy dlgtmp = null;
                switch (tablaLista.Rows[hittest.RowIndex]["val"].ToString())
                {
                    case "F":
                        // A free target asks to make a copy, and a used target asks to replace the
                        // named memory. The dialog returns the name to use.
                        dlgtmp = new DSP_Copy(ref config,config.Localize.Text("Copiar memoria"), config.Localize.Text("Quiere hacer una copia de la memoria: "), tablaLista.Rows[n]["name"].ToString(), "");
                        break;
                    case "M":
                        dlgtmp = new DSP_Copy(ref config, config.Localize.Text("Copiar memoria"), config.Localize.Text("Quiere sustituir con la memoria: "), tablaLista.Rows[n]["name"].ToString(), tablaLista.Rows[hittest.RowIndex]["name"].ToString());
                        break;
                }
                if (dlgtmp != null)
                {
                    dlgtmp.ShowDialog();
                    if (!dlgtmp.Cancel)
                    {
                        // A preset source becomes pos | 64, a memory source pos | 128, and the
                        // destination is always pos | 128. Dragging memory 2 onto slot 5 gives
                        // Copy_Mem(row, 130, 133, name).
                        int _org = Convert.ToInt32(tablaLista.Rows[n]["pos"].ToString());
                        if (tablaLista.Rows[n]["val"].ToString() == "P") { _org = _org | 64; }
                        int _des = Convert.ToInt32(tablaLista.Rows[hittest.RowIndex]["pos"].ToString());
                        if (tablaLista.Rows[n]["val"].ToString() != "P") { _org = _org | 128; }
                        Copy_Mem(hittest.RowIndex, _org, _des | 128, dlgtmp.Nombre);
                    }
                }                
                e.Effect = DragDropEffects.None;
            }
        }

        private void listaMemorias_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void listaMemorias_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Copies the selected row into a slot picked in a second instance of this dialog, opened
        /// in copy mode for the same unit. That instance lists memories only and returns the slot
        /// through Memoria. The prompt offers to copy into a free slot or to replace a used one.
        /// The destination row here is taken as presetcnt + slot, so with 3 presets listed, slot 2
        /// is row 5.
        /// </summary>
        private void bCopy_Click(object sender, EventArgs e)
        {
            DSP_Gestion_Memorias dlgSelect = new DSP_Gestion_Memorias(ref config, ref cajas, IdCaja, false, false, true, false);
            dlgSelect.ShowDialog();
            if (!dlgSelect.Cancel)
            {
                DSP_Copy dlgtmp = null;
                int org = dlgSelect.Memoria;
                if (cajas.cajas[IdCaja].Memorias[org & 31].Free)
                {
                    dlgtmp = new DSP_Copy(ref config, config.Localize.Text("Copiar memoria"), config.Localize.Text("Quiere hacer una copia de la memoria: "), m_Name, "");
                }
                else
                {
                    dlgtmp = new DSP_Copy(ref config, config.Localize.Text("Copiar memoria"), config.Localize.Text("Quiere sustituir con la memoria: "), m_Name, cajas.cajas[IdCaja].Memorias[org & 31].Sets.Name);
                }
                if (dlgtmp != null)
                {
                    dlgtmp.ShowDialog();
                    if (!dlgtmp.Cancel)
                    {
                        // Source flags follow the drag-and-drop rule: preset | 64, memory | 128.
                        int _org = Convert.ToInt32(tablaLista.Rows[m_Pos]["pos"].ToString());
                        if (tablaLista.Rows[m_Pos]["val"].ToString() == "P") { _org = _org | 64; }
                        if (tablaLista.Rows[m_Pos]["val"].ToString() != "P") { _org = _org | 128; }
                        Copy_Mem(presetcnt + org, _org, org | 128, dlgtmp.Nombre);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the unit's focused memory with the stored disk copy (a free copy clears it),
        /// then resyncs and rebuilds the list.
        /// </summary>
        private void bSync_Click(object sender, EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show(config.Localize.Text(config.Localize.Text("¿Desea sobreescribir la memoria del elemento con los parámetros guardados en disco?")), config.Localize.Text("¡Atención!"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
            {
				cajas.Sincronizar_Memoria(IdCaja, m_Focus);
				// The unit takes the disk copy: a "NET2" unit as a memory of its own, a "NET" unit
				// through the save of its edit memory. A free copy clears the memory, as a delete does.
				Cajas.SetsEQ s = cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets;
				bool free = cajas.cajas[IdCaja].Memorias[m_Focus & 31].Free;
				if (cajas.cajas[IdCaja].Drv_NETV2 != null)
				{
					cajas.cajas[IdCaja].Drv_NETV2.Send_Command(free ? cajas.SaveV2_MEM(eEQV2, (m_Focus & 31) + 1, "*") : cajas.SaveV2_MEM(eEQV2, (m_Focus & 31) + 1, s), true);
				}
				if (cajas.cajas[IdCaja].Drv_NET != null && free)
				{
					cajas.cajas[IdCaja].Drv_NET.Command(Cajas.Command_DSP.MEM_DEL, (byte)m_Focus);
				}
				else if (cajas.cajas[IdCaja].Drv_NET != null)
				{
					// The edit memory gets its own clone. The AB_Array of the five bands is
					// recomputed by Equalizer.Calcula_Abs, with a fixed 96000 argument, before
					// DSP_Save_Memoria_BG writes it.
					cajas.cajas[IdCaja].MemoriaEdit.Sets = s = (Cajas.SetsEQ)s.Clone();
					for (int n = 0; n < 5; n++) s.Sets[n].AB_Array = Equalizer.Calcula_Abs((Equalizer.Filtro)s.Sets[n].Filter, s.Sets[n].Gain, s.Sets[n].Fq, s.Sets[n].Q, s.Sets[n].Order, 96000);
					new DSP_Save_Memoria_BG(ref config, ref cajas, IdCaja, m_Focus, IdCaja, true).ShowDialog();
				}
				// The unit is resynced and the list rebuilt, so the row reflects the model after
				// the write.
				cajas.Memorias_Sincronizar(IdCaja, IdCaja);
				Insert_Memorias(false);
			}
        }

		/// <summary>
		/// Blanks every memory of the focused unit through DSP_Formatear_Memoria_BG after a Yes,
		/// then rebuilds the list.
		/// </summary>
		private void bFormat_Click(object sender, EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show(config.Localize.Text(config.Localize.Text("¿Desea poner en blanco todas las memorias?")), config.Localize.Text("¡Atención!"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
			{
				DSP_Formatear_Memoria_BG dlgFormat = new DSP_Formatear_Memoria_BG(ref config, ref cajas, IdCaja);
				dlgFormat.ShowDialog();
				Insert_Memorias(false);
			}
		}


		private void listaMemorias_KeyPress(object sender, KeyPressEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Return acts as OK by calling bOk_Click with a null sender and null args, which that
        /// handler never reads. Escape closes the form.
        /// </summary>
        private void listaMemorias_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                bOk_Click(null, null);
            }
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        /// <summary>
        /// Escape also closes when the key reaches the form itself.
        /// </summary>
        private void DSP_Gestion_Memorias_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        /// <summary>
        /// Picks the starting row from the unit's current selection, then fills the list and
        /// selects that row. Presets come first, so a memory row is offset by the number of enabled
        /// presets, counted here in a local that hides the presetcnt field. For "NET",
        /// MemoriaSelect is 1-based: with 4 presets, 131 (memory 3) gives row 3 - 1 + 4 = 6 and 66
        /// (preset 2) gives row 1. For "NET2", MemoriaSeleccionada 0 means a preset at row
        /// BasePreset - 1. Other drivers use MemoriaSelect &amp; 31 as it is.
        /// </summary>
        private void DSP_Gestion_Memorias_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();
            if (cajas != null)
            {
                if (IdCaja >= 0)
                {
                    int presetcnt = 0;
                    for (int n = 0; n < cajas.cajas[IdCaja].MemoriasPS.Length; n++)
                    {
                        if (cajas.cajas[IdCaja].MemoriasPS[n & 31].Enabled)
                        {
                            presetcnt++;
                        }
                    }
                    int ptr = (cajas.cajas[IdCaja].MemoriaSelect & 31);
                    switch (cajas.cajas[IdCaja].Driver)
                    {
                        case "NET":
                            if ((cajas.cajas[IdCaja].MemoriaSelect & 64) == 64)
                            {
                                ptr=ptr - 1;
                            }
                            else
                            {
                                ptr = ptr - 1 + presetcnt;
                            }
                            break;
                        case "NET2":
                            if (cajas.cajas[IdCaja].MemoriaSeleccionada == 0)
                            {
                                ptr = cajas.cajas[IdCaja].BasePreset-1;
                            }
                            else
                            {
                                ptr = cajas.cajas[IdCaja].MemoriaSeleccionada - 1 + presetcnt;
                            }
                            break;
                    }
                    m_Pos = ptr;
                }
            }
            this.ResumeLayout(false);
            // Insert_Memorias runs with _ft true, so it skips its Invalidate, and Update_List then
            // clamps m_Pos to the rows that exist.
            Insert_Memorias(true);
            Update_List();
        }

        /// <summary>
        /// Makes row _pos current: stores its pos, kind and name, then sets Sync, Rename, Delete
        /// and the preview for that kind. Every click handler and Update_List go through here. An
        /// empty table leaves all state unchanged.
        /// </summary>
        private void Select_Cell(int _pos)
        {
            if (tablaLista.Rows.Count <= 0)
            {
                return;
            }
            m_Pos = _pos;
            m_Focus = Convert.ToInt32(tablaLista.Rows[_pos]["pos"].ToString());
            m_Val = tablaLista.Rows[_pos]["val"].ToString();
            m_Name = tablaLista.Rows[_pos]["name"].ToString();
			// Sync is offered only for memory rows whose syncdisk is "0".
			if (tablaLista.Rows[_pos]["syncdisk"].ToString() == "0" && m_Val !="P")
			{
				bSync.Enabled = true;
			}
			else
			{
				bSync.Enabled = false;
			}
			            // Control visibilidad DELETE
            bool _del = true;
            // Delete is refused for the memory the unit has loaded. As in bDelete_Click, a
            // negative MemoriaSelect becomes 65, and bit 64 set means a preset is loaded, so no
            // memory is protected.
            int ini = cajas.cajas[IdCaja].MemoriaSelect;
            if (ini < 0)
            {
                ini = 65;
            }
            if ((ini & 64) != 64)
            {
                ini = (ini & 31);
                string Drv = cajas.cajas[IdCaja].Driver;
                switch (Drv)
                {
                    case "NET2":
						// On "NET2" the loaded memory is MemoriaSeleccionada (1-based, 0 for none),
						// not the low bits of MemoriaSelect.
						ini = cajas.cajas[IdCaja].MemoriaSeleccionada - 1;
						break;
                }
                if (ini == m_Focus)
                {
                    _del = false;
                }
            }
            // Presets show the image at config.Path plus the preset's Imagen, in the previewer for
            // the unit's driver. They cannot be renamed or deleted.
            if (m_Val == "P")
            {
                if (cajas.cajas[IdCaja].Driver == "NET")
                {
                    eEQV2.Visible = false;
                    eEQ.Visible = true;
                    eEQ.Mode_Image = true;
                    eEQ.Image = config.Path + cajas.cajas[IdCaja].Presets[m_Focus].Imagen;
                    eEQ.Refresh();
                }
                else
                {
                    eEQ.Visible = false;
                    eEQV2.Visible = true;
                    eEQV2.Mode_Image = true;
                    eEQV2.Image = config.Path + cajas.cajas[IdCaja].Presets[m_Focus].Imagen;
                    eEQV2.Refresh();
                    eEQV2.Invalidate();

                }
                bRename.Enabled = false;
                bDelete.Enabled = false;
            }
            // Used memories are plotted from their bands. For "NET", five bands are cloned into
            // eEQ. For other drivers, six bands are copied into eEQV2, read from the unit at index
            // cajas.Focus rather than IdCaja.
            if (m_Val == "M")
            {
                if (cajas.cajas[IdCaja].Driver == "NET")
                {
                    eEQV2.Visible = false;
                    eEQ.Visible = true;
                    eEQ.Mode_Image = false;
                    for (int n = 0; n < 5; n++)
                    {
                        eEQ.eq[n] = (Cajas.SetEQ)cajas.cajas[IdCaja].Memorias[m_Focus & 31].Sets.Sets[n].Clone();
                    }
                    eEQ.Grafica(eEQ.Fs);
                    eEQ.Refresh();
                    eEQ.Invalidate();
                }
                else
                {
                    eEQ.Visible = false;
                    eEQV2.Visible = true;
                    eEQV2.Mode_Image = false;
                    for (int n = 0; n < 6; n++)
                    {
                        eEQV2.eq[n].Fq = cajas.cajas[cajas.Focus].Memorias[m_Focus & 31].Sets.SetsV2[n].Fq;
                        eEQV2.eq[n].Gain = cajas.cajas[cajas.Focus].Memorias[m_Focus & 31].Sets.SetsV2[n].Gain;
                        eEQV2.eq[n].Q = cajas.cajas[cajas.Focus].Memorias[m_Focus & 31].Sets.SetsV2[n].Q;
                        eEQV2.eq[n].Filter = cajas.cajas[cajas.Focus].Memorias[m_Focus & 31].Sets.SetsV2[n].Filter;
                        eEQV2.eq[n].Order = cajas.cajas[cajas.Focus].Memorias[m_Focus & 31].Sets.SetsV2[n].Order;
                        eEQV2.eq[n].Bypass = cajas.cajas[cajas.Focus].Memorias[m_Focus & 31].Sets.SetsV2[n].Bypass;
                    }
                    eEQV2.Grafica(eEQV2.Fs);
                    eEQV2.Refresh();
                    eEQV2.Invalidate();


                }
                bDelete.Enabled = _del;
                bRename.Enabled = true;
            }
            // Free slots show data/free.jpg under config.Path and allow neither rename nor delete.
            if (m_Val == "F")
            {
                if (cajas.cajas[IdCaja].Driver == "NET")
                {
                    eEQV2.Visible = false;
                    eEQ.Visible = true;
                    eEQ.Mode_Image = true;
                    eEQ.Image = config.Path + "data/free.jpg";
                    eEQ.Grafica(eEQ.Fs);
                    eEQ.Refresh();
                    eEQ.Invalidate();
               }
                else
                {
                    eEQ.Visible = false;
                    eEQV2.Visible = true;
                    eEQV2.Mode_Image = true;
                    eEQV2.Image = config.Path + "data/free.jpg";
                    eEQV2.Grafica(eEQV2.Fs);
                    eEQV2.Refresh();
                    eEQV2.Invalidate();

                }
                bDelete.Enabled = false;
                bRename.Enabled = false;
            }
        }

        /// <summary>
        /// All three grid click events lead to Select_Cell, and header clicks (row -1) are ignored.
        /// </summary>
        private void listaMemorias_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            Select_Cell(e.RowIndex);
        }

        private void listaMemorias_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            Select_Cell(e.RowIndex);
        }

        private void listaMemorias_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            Select_Cell(e.RowIndex);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls. The grid is bound to tablaLista through datosLista, and only the id
        /// column is visible, at fill width, while CellPainting draws all row content. The two
        /// previews share one location and size. The form's own mouse events drive the window drag.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Gestion_Memorias));
            this.listaMemorias = new System.Windows.Forms.DataGridView();
            this.idDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.posDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.preset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.syncdisk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.datosLista = new System.Data.DataSet();
            this.tablaLista = new System.Data.DataTable();
            this.datosLista_id = new System.Data.DataColumn();
            this.datosLista_pos = new System.Data.DataColumn();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.bOk = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.bRename = new System.Windows.Forms.Button();
            this.bDelete = new System.Windows.Forms.Button();
            this.bCopy = new System.Windows.Forms.Button();
            this.bSync = new System.Windows.Forms.Button();
            this.bFormat = new System.Windows.Forms.Button();
            this.eEQ = new DSP_Studio.Equalizer();
            this.eEQV2 = new DSP_Studio.EqualizerV2();
            ((System.ComponentModel.ISupportInitialize)(this.listaMemorias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datosLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLista)).BeginInit();
            this.SuspendLayout();
            // 
            // listaMemorias
            // 
            this.listaMemorias.AllowUserToAddRows = false;
            this.listaMemorias.AllowUserToDeleteRows = false;
            this.listaMemorias.AllowUserToResizeColumns = false;
            this.listaMemorias.AllowUserToResizeRows = false;
            this.listaMemorias.AutoGenerateColumns = false;
            this.listaMemorias.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.listaMemorias.CausesValidation = false;
            this.listaMemorias.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.listaMemorias.ColumnHeadersVisible = false;
            this.listaMemorias.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idDataGridViewTextBoxColumn,
            this.posDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.valDataGridViewTextBoxColumn,
            this.preset,
            this.syncdisk});
            this.listaMemorias.DataMember = "tablaLista";
            this.listaMemorias.DataSource = this.datosLista;
            this.listaMemorias.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.listaMemorias.Location = new System.Drawing.Point(327, 24);
            this.listaMemorias.MultiSelect = false;
            this.listaMemorias.Name = "listaMemorias";
            this.listaMemorias.ReadOnly = true;
            this.listaMemorias.RowHeadersVisible = false;
            this.listaMemorias.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            this.listaMemorias.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.listaMemorias.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.listaMemorias.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.listaMemorias.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Black;
            this.listaMemorias.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Orange;
            this.listaMemorias.RowTemplate.Height = 32;
            this.listaMemorias.RowTemplate.ReadOnly = true;
            this.listaMemorias.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.listaMemorias.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.listaMemorias.Size = new System.Drawing.Size(238, 146);
            this.listaMemorias.TabIndex = 0;
            this.listaMemorias.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listaMemorias_CellClick);
            this.listaMemorias.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listaMemorias_CellContentClick);
            this.listaMemorias.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.listaMemorias_CellMouseClick);
            this.listaMemorias.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.listaMemorias_CellPainting);
            this.listaMemorias.DragDrop += new System.Windows.Forms.DragEventHandler(this.listaMemorias_DragDrop);
            this.listaMemorias.DragEnter += new System.Windows.Forms.DragEventHandler(this.listaMemorias_DragEnter);
            this.listaMemorias.DragOver += new System.Windows.Forms.DragEventHandler(this.listaMemorias_DragOver);
            this.listaMemorias.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listaMemorias_KeyDown);
            this.listaMemorias.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listaMemorias_KeyPress);
            this.listaMemorias.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listaMemorias_MouseDown);
            // 
            // idDataGridViewTextBoxColumn
            // 
            this.idDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.idDataGridViewTextBoxColumn.DataPropertyName = "id";
            this.idDataGridViewTextBoxColumn.HeaderText = "id";
            this.idDataGridViewTextBoxColumn.Name = "idDataGridViewTextBoxColumn";
            this.idDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // posDataGridViewTextBoxColumn
            // 
            this.posDataGridViewTextBoxColumn.DataPropertyName = "pos";
            this.posDataGridViewTextBoxColumn.HeaderText = "pos";
            this.posDataGridViewTextBoxColumn.Name = "posDataGridViewTextBoxColumn";
            this.posDataGridViewTextBoxColumn.ReadOnly = true;
            this.posDataGridViewTextBoxColumn.Visible = false;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.Visible = false;
            // 
            // valDataGridViewTextBoxColumn
            // 
            this.valDataGridViewTextBoxColumn.DataPropertyName = "val";
            this.valDataGridViewTextBoxColumn.HeaderText = "val";
            this.valDataGridViewTextBoxColumn.Name = "valDataGridViewTextBoxColumn";
            this.valDataGridViewTextBoxColumn.ReadOnly = true;
            this.valDataGridViewTextBoxColumn.Visible = false;
            // 
            // preset
            // 
            this.preset.DataPropertyName = "preset";
            this.preset.HeaderText = "preset";
            this.preset.Name = "preset";
            this.preset.ReadOnly = true;
            this.preset.Visible = false;
            // 
            // syncdisk
            // 
            this.syncdisk.DataPropertyName = "syncdisk";
            this.syncdisk.HeaderText = "syncdisk";
            this.syncdisk.Name = "syncdisk";
            this.syncdisk.ReadOnly = true;
            this.syncdisk.Visible = false;
            // 
            // datosLista
            // 
            this.datosLista.DataSetName = "tablaLista";
            this.datosLista.Tables.AddRange(new System.Data.DataTable[] {
            this.tablaLista});
            // 
            // tablaLista
            // 
            this.tablaLista.Columns.AddRange(new System.Data.DataColumn[] {
            this.datosLista_id,
            this.datosLista_pos,
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4});
            this.tablaLista.TableName = "tablaLista";
            // 
            // datosLista_id
            // 
            this.datosLista_id.Caption = "id";
            this.datosLista_id.ColumnName = "id";
            // 
            // datosLista_pos
            // 
            this.datosLista_pos.Caption = "pos";
            this.datosLista_pos.ColumnName = "pos";
            // 
            // dataColumn1
            // 
            this.dataColumn1.Caption = "Name";
            this.dataColumn1.ColumnName = "name";
            // 
            // dataColumn2
            // 
            this.dataColumn2.Caption = "Val";
            this.dataColumn2.ColumnName = "val";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "preset";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "syncdisk";
            // 
            // bOk
            // 
            this.bOk.Location = new System.Drawing.Point(415, 185);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(70, 23);
            this.bOk.TabIndex = 2;
            this.bOk.Text = "Select";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(495, 185);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(70, 23);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bRename
            // 
            this.bRename.Location = new System.Drawing.Point(263, 185);
            this.bRename.Name = "bRename";
            this.bRename.Size = new System.Drawing.Size(70, 23);
            this.bRename.TabIndex = 4;
            this.bRename.Text = "Rename";
            this.bRename.UseVisualStyleBackColor = true;
            this.bRename.Click += new System.EventHandler(this.bRename_Click);
            // 
            // bDelete
            // 
            this.bDelete.Location = new System.Drawing.Point(339, 185);
            this.bDelete.Name = "bDelete";
            this.bDelete.Size = new System.Drawing.Size(70, 23);
            this.bDelete.TabIndex = 3;
            this.bDelete.Text = "Delete";
            this.bDelete.UseVisualStyleBackColor = true;
            this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
            // 
            // bCopy
            // 
            this.bCopy.Location = new System.Drawing.Point(187, 185);
            this.bCopy.Name = "bCopy";
            this.bCopy.Size = new System.Drawing.Size(70, 23);
            this.bCopy.TabIndex = 5;
            this.bCopy.Text = "Copiar en";
            this.bCopy.UseVisualStyleBackColor = true;
            this.bCopy.Click += new System.EventHandler(this.bCopy_Click);
            // 
            // bSync
            // 
            this.bSync.Location = new System.Drawing.Point(111, 185);
            this.bSync.Name = "bSync";
            this.bSync.Size = new System.Drawing.Size(70, 23);
            this.bSync.TabIndex = 6;
            this.bSync.Text = "Sync";
            this.bSync.UseVisualStyleBackColor = true;
            this.bSync.Click += new System.EventHandler(this.bSync_Click);
            // 
            // bFormat
            // 
            this.bFormat.Location = new System.Drawing.Point(35, 185);
            this.bFormat.Name = "bFormat";
            this.bFormat.Size = new System.Drawing.Size(70, 23);
            this.bFormat.TabIndex = 7;
            this.bFormat.Text = "Format";
            this.bFormat.UseVisualStyleBackColor = true;
            this.bFormat.Click += new System.EventHandler(this.bFormat_Click);
            // 
            // eEQ
            // 
            this.eEQ.AutoSize = true;
            this.eEQ.BackColor = System.Drawing.Color.Black;
            this.eEQ.EscalaX = 1;
            this.eEQ.EscalaY = 4;
            this.eEQ.Fs = 48000;
            this.eEQ.Image = "";
            this.eEQ.Location = new System.Drawing.Point(24, 24);
            this.eEQ.Mode_Image = false;
            this.eEQ.ModoFull = false;
            this.eEQ.Name = "eEQ";
            this.eEQ.Preset = 1;
            this.eEQ.Size = new System.Drawing.Size(297, 144);
            this.eEQ.TabIndex = 17;
            this.eEQ.TabStop = false;
            this.eEQ.DoubleClick += new System.EventHandler(this.eEQ_DoubleClick);
            // 
            // eEQV2
            // 
            this.eEQV2.AutoSize = true;
            this.eEQV2.BackColor = System.Drawing.Color.Black;
            this.eEQV2.EscalaX = 1;
            this.eEQV2.EscalaY = 4;
            this.eEQV2.Fs = 48000;
            this.eEQV2.Image = "";
            this.eEQV2.Location = new System.Drawing.Point(24, 24);
            this.eEQV2.Mode_Image = false;
            this.eEQV2.ModoFull = false;
            this.eEQV2.Name = "eEQV2";
            this.eEQV2.Preset = 1;
            this.eEQV2.Size = new System.Drawing.Size(297, 144);
            this.eEQV2.TabIndex = 18;
            this.eEQV2.TabStop = false;
            this.eEQV2.DoubleClick += new System.EventHandler(this.eEQ_DoubleClick);
            // 
            // DSP_Gestion_Memorias
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::DSP_Studio.Properties.Resources.DLG_Memories_background;
            this.ClientSize = new System.Drawing.Size(593, 237);
            this.Controls.Add(this.eEQV2);
            this.Controls.Add(this.bFormat);
            this.Controls.Add(this.bSync);
            this.Controls.Add(this.bCopy);
            this.Controls.Add(this.listaMemorias);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.eEQ);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bRename);
            this.Controls.Add(this.bDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DSP_Gestion_Memorias";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DSP_Gestion_Memorias";
            this.Load += new System.EventHandler(this.DSP_Gestion_Memorias_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DSP_Gestion_Memorias_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.listaMemorias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datosLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLista)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
