/*
 * A Windows Forms side panel for groups of units kept in a shared Cajas object. It has a
 * hand-drawn gain slider in sGain, a grid of group names, and buttons that create or delete
 * groups, switch assign and remove modes, and send mute and standby to the selected units.
 * Set_Globals must run before the handlers, because most of them dereference cajas and config
 * without checks. The mouse handlers turn x into a step through Calc and, on a change, push the
 * step to Set_Group_Gain and RelGain. The grid is refilled from cajas.lgrupos by
 * Iniciar_Datos_Grupos, and the link mode lives in cajas.ModoLinkGrup (-1 off, 1 assign, 2 remove)
 * together with ModoLinkGrupID.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace DSP_Studio
{
	public class DSP_Menu_Grup : UserControl
	{
		/// <summary>
		/// While this is 1, the slider does not paint and ignores mouse input. The constructor sets
		/// it after InitializeComponent.
		/// </summary>
		private int nopaint= 0;
		/// <summary>
		/// The last Focus value Actualizar saw. It is compared with the current Focus to tell when
		/// the focus moved.
		/// </summary>
		private int upos = -1;
		/// <summary>
		/// Name of the chosen group, where empty or null means none. It is set from the grid, from
		/// bAdd_Click, or from cajas.Grup during a list rebuild. Calc and bSub_E_Click do nothing
		/// without it, and bAdd_E_Click refuses with a message.
		/// </summary>
		private string m_Grupo;
		/// <summary>
		/// Centre step of the gain slider. The shown value is (step - vmig) * 0.5 dB, so steps 0 to
		/// 24 cover -6.0 to +6.0 dB.
		/// </summary>
		private int vmig= 12;
		/// <summary>
		/// Top step, where Calc pins clicks right of x 268. With vmig 12 and 0.5 dB per step it
		/// gives +6.0 dB, so changing it also needs vpas changed to keep the 242 px span.
		/// </summary>
		private int vmax = 24;
		
		/// <summary>
		/// Knob image, drawn with its left edge at 4 + m_Pos * vpas.
		/// </summary>
		private Bitmap _img_slider;
		/// <summary>
		/// sbTitle and sbInfo colour the header text and the dB readout. sbCell_S (orange) and
		/// sbCell_N (white) colour selected and unselected grid rows.
		/// </summary>
		private SolidBrush sbTitle;
		private SolidBrush sbInfo;
		private SolidBrush sbCell_S;
		private SolidBrush sbCell_N;
		/// <summary>
		/// Bold Arial 10, shared by both headers and the dB readout.
		/// </summary>
		private Font ftitle;
		
		/// <summary>
		/// Background stretched over every painted grid cell.
		/// </summary>
		private Bitmap img_ms;
		
		/// <summary>
		/// True while Iniciar_Datos_Grupos refills the table, so grupos_CellEnter returns early.
		/// </summary>
		private bool listvar= false;
		
		/// <summary>
		/// Shared model of units, groups and link mode, set only by Set_Globals.
		/// </summary>
		public Cajas cajas;
		
		/// <summary>
		/// Source of every shown string through Localize.Text. The pGain and pOpcions paint
		/// handlers use it unchecked, so they need Set_Globals to have run.
		/// </summary>
		public Configuracion config;
		
		public int IdCaja;
		
    /// <summary>
    /// Created lazily in eEQ_MouseDoubleClick, refreshed by Iniciar_Datos, Update_Info and
    /// SelectCaja when not null, and cleared by Set_Globals.
    /// </summary>
    public DSP_FullEQ fullEQ;
	public DSP_FullEQV2 fullEQV2;

    /// <summary>
    /// Current slider step from 0 to vmax. Set_Group_Gain gets the step itself, while RelGain gets
    /// m_Pos * 0.5, so step 12 sends 6.0 even though the readout shows 0.0 dB.
    /// </summary>
    private int m_Pos;
		
		/// <summary>
		/// 1 from a press that landed in the hit box until MouseUp. MouseMove acts only while it is
		/// set.
		/// </summary>
		private int slider;
		/// <summary>
		/// Set by Detectar_Slider on each press. Calc returns 0 unless it is 1.
		/// </summary>
		private int son;
		/// <summary>
		/// Last mouse position seen by the sGain mouse handlers.
		/// </summary>
		private int mX;
		private int mY;
		/// <summary>
		/// Pixels per slider step. 24 steps * 10.08 = 242 px, the span between x 26 and 268 that
		/// Calc uses.
		/// </summary>
		private double vpas= 10.08;
								
		/// <summary>
		/// Owns the image lists, the tooltip and the icon buttons, and is disposed in Dispose.
		/// </summary>
		private IContainer components;

		private Ctrl_IconButton bAdd;

		private Ctrl_IconButton bMute_Off;

		private Ctrl_IconButton bMute_On;

		private Ctrl_IconButton bSB_Off;

		private Ctrl_IconButton bSB_On;

		private PictureBox pGain;

		private PictureBox sGain;

		private PictureBox pOpcions;

		private PictureBox mOpcions;

		private ImageList Img;

		private ImageList ImgB;

		/// <summary>
		/// DataSet that the grid binds to through DataMember "Grupos". Only the "nombre" column of
		/// its table is filled.
		/// </summary>
		private DataSet datosGrupos;

		private DataTable tablaGrupos;

		private DataColumn dataGrupoID;

		private DataColumn dataGrupoNombre;

		private DataColumn dataGruposColor;

		/// <summary>
		/// Drawn by grupos_CellPainting. Its Click and DoubleClick share one handler, and its
		/// MouseDoubleClick opens the EQ windows.
		/// </summary>
		private DataGridView grupos;

		private DataGridViewTextBoxColumn idDataGridViewTextBoxColumn1;

		private DataGridViewTextBoxColumn nombreDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn colorDataGridViewTextBoxColumn;

		private PictureBox pBottom;

		private Ctrl_IconButton bDel;

		private ToolTip ttMenu;

		/// <summary>
		/// Switch buttons whose OnOff shows whether assign or remove mode is on.
		/// </summary>
		private Ctrl_IconButtonSwitch bAdd_E;

		private Ctrl_IconButtonSwitch bSub_E;

		private Ctrl_IconButton bSB_Auto;

		private Label lSB;

		public DSP_Menu_Grup()
		{
            config = null;
			cajas = null;
			// The slider starts at the centre step, which is 0 dB.
			this.m_Pos = this.vmig;
			this.listvar = false;
			this.ftitle = new Font("Arial", 10f, FontStyle.Bold);
			this.sbTitle = new SolidBrush(Color.FromArgb(51, 51, 51));
			this.sbInfo = new SolidBrush(Color.White);
			this.sbCell_S = new SolidBrush(Color.Orange);
			this.sbCell_N = new SolidBrush(Color.White);
			this.img_ms = global::DSP_Studio.Properties.Resources.Group_cell;
			this._img_slider = global::DSP_Studio.Properties.Resources.Slider_Grup;
			this.InitializeComponent();
			// The designer image is dropped, so only sGain_Paint draws the slider area.
			this.sGain.Image = null;
			this.sGain.Enabled = false;
			this.nopaint = 1;
		}

		/// <summary>
		/// Needs config. Without it the tooltips keep their design-time text.
		/// </summary>
		public void Localize()
		{
			if (!(this.config == null))
			{
				this.SuspendLayout();
				this.ttMenu.SetToolTip(this.bSub_E, this.config.Localize.Text("Quitar del grupo"));
				this.ttMenu.SetToolTip(this.bAdd_E, this.config.Localize.Text("Asignar al grupo"));
				this.ttMenu.SetToolTip(this.bDel, this.config.Localize.Text("Borrar grupo"));
				this.ttMenu.SetToolTip(this.bAdd, this.config.Localize.Text("Crear grupo"));
				this.ttMenu.SetToolTip(this.bMute_Off, this.config.Localize.Text("MUTE OFF"));
				this.ttMenu.SetToolTip(this.bMute_On, this.config.Localize.Text("MUTE ON"));
				this.ttMenu.SetToolTip(this.bSB_Off, this.config.Localize.Text("Standby Inactivo"));
				this.ttMenu.SetToolTip(this.bSB_On, this.config.Localize.Text("Standby Activo"));
				this.ResumeLayout(false);
			}
		}

		/// <summary>
		/// EQ windows tied to the previous globals are dropped, so new ones are built on the next
		/// double click.
		/// </summary>
		public void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
		{
			// Both references are shared with the caller. Later changes made by cajas methods are
			// seen here and by the EQ windows built from them.
			this.config = _config;
			this.cajas = _cajas;
			this.fullEQ = null;
			this.fullEQV2 = null;
			// Iniciar_Datos ends in an unguarded Update_Botons, so _cajas must not be null here.
			this.Iniciar_Datos();
			this.Localize();
		}

		/// <summary>
		/// Does nothing while assign or remove mode is on (ModoLinkGrup &gt;= 0), because those
		/// modes set the buttons themselves. Outside them, assign and remove need a group ID.
		/// </summary>
		public void Update_Botons()
		{
			this.SuspendLayout();
			if (this.cajas.ModoLinkGrup < 0)
			{
				this.bAdd_E.OnOff = false;
				this.bSub_E.OnOff = false;
				if (this.cajas.ModoLinkGrupID == "")
				{
					this.bAdd_E.Enabled = false;
					this.bSub_E.Enabled = false;
				}
				else
				{
					this.bAdd_E.Enabled = true;
					this.bSub_E.Enabled = true;
				}
				// Every other action button is enabled again, which undoes what bAdd_E_Click and
				// bSub_E_Click turned off.
				this.bAdd.Enabled = true;
				this.bDel.Enabled = true;
				this.bMute_Off.Enabled = true;
				this.bMute_On.Enabled = true;
				this.bSB_Off.Enabled = true;
				this.bSB_On.Enabled = true;
				this.bSB_Auto.Enabled = true;
			}
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Refreshes the EQ windows, the unit checks and then the group list. Update_Botons runs
		/// again at the end because Iniciar_Datos_Grupos rewrites ModoLinkGrupID, and that ID
		/// decides whether the assign and remove buttons are enabled.
		/// </summary>
		public void Iniciar_Datos()
		{
			this.SuspendLayout();
			if (!(this.fullEQ == null))
			{
				this.fullEQ.Actualizar();
			}
			if (!(this.fullEQV2 == null))
			{
				this.fullEQV2.Actualizar();
			}
			// Resyncs the slider with the current focus before the group list is rebuilt.
			this.Actualizar(this, null);
			if (!(this.cajas == null))
			{
				this.cajas.Check_Correcto();
			}
			// This guarded call runs only when link mode is off. The last call runs in any mode,
			// but Update_Botons leaves the buttons alone while a mode is active.
			if (!(this.cajas == null) && this.cajas.ModoLinkGrup == -1)
			{
				this.Update_Botons();
			}
			this.Iniciar_Datos_Grupos();
			this.sGain.Invalidate();
			this.grupos.Invalidate();
			this.ResumeLayout(false);
			this.Update_Botons();
		}

		/// <summary>
		/// Refreshes any open EQ windows and then the button states. Used after mute and standby
		/// changes and after a group is selected.
		/// </summary>
		public void Update_Info()
		{
			if (!(this.fullEQ == null))
			{
				this.fullEQ.Actualizar();
			}
			if (!(this.fullEQV2 == null))
			{
				this.fullEQV2.Actualizar();
			}
			this.Update_Botons();
		}

		/// <summary>
		/// Attached to both EQ windows. Whichever closes shows the panel again, and Actualizar
		/// resyncs the slider with the focus that may have changed meanwhile.
		/// </summary>
		public void DSP_FullEQ_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.Visible = true;
			this.Actualizar(this, null);
		}

		/// <summary>
		/// The panel stays hidden while the EQ windows are open modally, one after the other. Their
		/// FormClosing handler shows it again.
		/// </summary>
		private void eEQ_MouseDoubleClick(object sender, MouseEventArgs e)
		{
      // A window is rebuilt when missing or when its Actiu is false. Otherwise it is reused and
      // its FormClosing handler is not attached a second time.
      if (this.fullEQ == null || !this.fullEQ.Actiu)
      {
        this.fullEQ = new DSP_FullEQ(ref this.config, ref this.cajas);
        this.fullEQ.FormClosing += new FormClosingEventHandler(this.DSP_FullEQ_FormClosing);
      }
			if (this.fullEQV2 == null || !this.fullEQV2.Actiu)
			{
				this.fullEQV2 = new DSP_FullEQV2(ref this.config, ref this.cajas);
				this.fullEQV2.FormClosing += new FormClosingEventHandler(this.DSP_FullEQ_FormClosing);
			}
			// ShowDialog blocks until the first window closes. Its FormClosing then makes the
			// panel visible again before the second window opens.
			this.Visible = false;
      this.fullEQ.Actualizar();
      this.fullEQ.ShowDialog();
	  this.fullEQV2.Actualizar();
      this.fullEQV2.ShowDialog();
		}

		public event HandledEventHandler Draw_Workplace;

		/// <summary>
		/// Raises Draw_Workplace with a new HandledEventArgs rather than passing e on, so nothing
		/// the subscriber sets on it is seen by the original sender.
		/// </summary>
		private void OnEventHandle(object sender, HandledEventArgs e)
		{
			if (this.Draw_Workplace != null)
			{
				this.Draw_Workplace(this, new HandledEventArgs());
			}
		}

		/// <summary>
		/// Ignores _ss and returns the same fixed text on every call.
		/// </summary>
		public string Update_Info_EQ(int _ss)
		{
			return "NOT AVAILABLE";
		}

		/// <summary>
		/// Resets the slider to 0 dB when nothing has focus. It also resets when the focus moved
		/// between units that are not both in a selection of more than one unit, so a shared group
		/// gain is kept only while both units stay in the same selection.
		/// </summary>
		public void Actualizar(object sender, HandledEventArgs e)
		{
			if (this.cajas == null)
			{
				return;
			}
			if (this.cajas.Focus != -1)
			{
				if (this.upos != this.cajas.Focus)
				{
					int[] array = this.cajas.Selected_Workspace(false);
					// Example: with selection [3,5], upos 3 and Focus 5 the count is 2 and m_Pos
					// is kept. With selection [3,5,7], upos 1 and Focus 5 the count is 1 and m_Pos
					// resets. A single-unit selection never resets here.
					int inSelection = 0;
					for (int i = 0; i < array.Length; i++)
					{
						if (array[i] == this.upos)
						{
							inSelection++;
						}
						if (array[i] == this.cajas.Focus)
						{
							inSelection++;
						}
					}
					if (inSelection < 2 && array.Length > 1)
					{
						this.m_Pos = this.vmig;
					}
                    this.sGain.Invalidate();
				}
				// upos is only updated while something has focus, so after focus -1 it still holds
				// the last focused unit.
				this.upos = this.cajas.Focus;
			}
			else
			{
				this.m_Pos = this.vmig;
				this.sGain.Invalidate();
			}
			// Runs on every call, in the no-focus branch too.
			this.cajas.Check_Select_Models();
		}

		/// <summary>
		/// Refreshes only the open EQ windows, not the slider or the list. Does nothing while cajas
		/// is null.
		/// </summary>
		public void SelectCaja()
		{
			if (!(this.cajas == null))
			{
				if (!(this.fullEQ == null))
				{
					this.fullEQ.Actualizar();
				}
				if (!(this.fullEQV2 == null))
				{
					this.fullEQV2.Actualizar();
				}
			}
		}

		/// <summary>
		/// The hit box for starting a drag is x 12 to 279 and y 56 to 90 inside sGain.
		/// </summary>
		private void Detectar_Slider(int _x, int _y)
		{
			int hit = 0;
			if ((_x > 11 && _x < 280) && (_y > 55 && _y < 91))
			{
				hit = 1;
			}
			// Overwritten on every press, so a press outside the box clears an earlier hit.
			this.son = hit;
		}

		/// <summary>
		/// Maps a mouse x to a slider step from 0 to vmax, and only while a press began inside the
		/// slider and a group is chosen. Clicks left of 26 pin it to 0 and clicks right of 268 pin
		/// it to vmax. Example: x 147 gives (147 - 26) / 10.08 = 12.0, which is step 12 or 0.0 dB.
		/// Returns 1 only when the step changed, so callers send the gain only on a real change.
		/// </summary>
		private int Calc(int _x)
		{
			if (this.son == 1 && !string.IsNullOrEmpty(this.m_Grupo))
			{
				int pos = this.m_Pos;
				if (_x < 26)
				{
					this.m_Pos = 0;
				}
				else if (_x > 268)
				{
					this.m_Pos = vmax;
				}
				else
				{
					double step = (double)(_x - 26) / this.vpas;
					// The cast truncates, so x 36 gives 0.99 and stays step 0, while x 268 gives
					// 24.008 and becomes step 24. The result therefore always lands in 0 to 24.
					this.m_Pos = (int)step;
				}
				if (pos != this.m_Pos)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Draws the gain bar out from the 0 dB centre at x = 148 and then the knob. Example: m_Pos
		/// 6 gives a bar 60 px wide from x 88 to 148, the knob at x 4 + 60 = 64, and the text "-3.0
		/// dB".
		/// </summary>
		private void sGain_Paint(object sender, PaintEventArgs e)
		{
            if (this.nopaint == 1)
                return;
            int pixels;
            if (this.m_Pos <= vmig)
            {
                // Below the centre the bar grows leftwards from x 148, and above it grows
                // rightwards. Its width is the step distance from vmig times vpas.
                pixels = (int)(((double)(vmig - this.m_Pos)) * this.vpas);
                e.Graphics.DrawImageUnscaledAndClipped(this.Img.Images[0], new Rectangle(148 - pixels, 64, pixels, 19));
            }
            else
            {
                pixels = (int)(((double)(this.m_Pos - vmig)) * this.vpas);
                e.Graphics.DrawImageUnscaledAndClipped(this.Img.Images[0], new Rectangle(148, 64, pixels, 19));
            }
            // The knob moves from x 4 at step 0 to x 245 at step 24, since 24 * 10.08 = 241.92
            // truncates to 241.
            pixels = (int)(((double)this.m_Pos) * this.vpas);
			e.Graphics.DrawImageUnscaled((Image)this._img_slider, 4 + pixels, 48, 39, 41);
			// Example: step 17 gives (17 - 12) * 0.5 = 2.5, shown as "2.5 dB" with the current
			// culture's decimal separator.
			string s = string.Format("{0:0.0} dB", (double)(this.m_Pos - this.vmig)*0.5);
			e.Graphics.DrawString(s, this.ftitle, this.sbInfo, 24f, 10f, StringFormat.GenericDefault);
		}

		private void sGain_MouseDown(object sender, MouseEventArgs e)
		{
			if (this.nopaint == 1)
			{
				return;
			}
			this.mX = e.X;
			this.mY = e.Y;
			// Detection and Calc both run on the press, so a click makes the knob jump straight to
			// the pointer.
			this.Detectar_Slider(e.X, e.Y);
			if (this.son == 1)
			{
				if (this.Calc(e.X) == 1 && !string.IsNullOrEmpty(this.m_Grupo))
				{
					if (this.cajas != null)
					{
						this.cajas.Set_Group_Gain(this.m_Grupo, this.m_Pos);
						this.cajas.Control_Vars_Editor(Cajas.idVars.RelGain, (float)(this.m_Pos * 0.5));
					}
					this.sGain.Invalidate();
				}
				// The drag starts even when the step did not change or no group is chosen. In the
				// second case Calc keeps returning 0, so moves send nothing.
				this.slider = 1;
			}
		}

		private void sGain_MouseMove(object sender, MouseEventArgs e)
		{
            if (this.nopaint == 1)
            {
                return;
            }
            this.mX = e.X;
            this.mY = e.Y;
            // Each move that crosses into a new step sends one gain update. Moves within the same
            // step send nothing.
            if (this.slider == 1 && (this.Calc(e.X) == 1))
            {
                if (this.cajas != null)
                {
					this.cajas.Set_Group_Gain(this.m_Grupo, this.m_Pos);
					this.cajas.Control_Vars_Editor(Cajas.idVars.RelGain, (float)(this.m_Pos * 0.5));
                }
                this.sGain.Invalidate();
            }
		}

		private void sGain_MouseUp(object sender, MouseEventArgs e)
		{
      if (this.nopaint == 1)
      {
        return;
      }
      this.mX = e.X;
      this.mY = e.Y;
      if (this.slider == 1)
      {
        // A last Calc takes the release position, in case it differs from the last move.
        if (this.Calc(e.X) == 1)
        {
          if (this.cajas != null)
          {
							this.cajas.Control_Vars_Editor(Cajas.idVars.RelGain, (float) (this.m_Pos*0.5));
							this.cajas.Set_Group_Gain(this.m_Grupo, this.m_Pos);
          }
          this.sGain.Invalidate();
        }
        // Clearing both flags means moves after release do nothing until a new press lands in the
        // hit box.
        this.slider = 0;
        this.son = 0;
      }
		}

		private void pGain_Paint(object sender, PaintEventArgs e)
		{
			// Needs config. An empty translation skips the header text.
			string text = this.config.Localize.Text("GANANCIA DE GRUPO");
			if (!string.IsNullOrEmpty(text))
			{
				e.Graphics.DrawString(text, this.ftitle, this.sbTitle, 4f, 2f);
			}
		}

		private void pOpcions_Paint(object sender, PaintEventArgs e)
		{
			string text = this.config.Localize.Text("GRUPO");
			if (!string.IsNullOrEmpty(text))
			{
				e.Graphics.DrawString(text, this.ftitle, this.sbTitle, 4f, 2f);
			}
			// Image 0 of ImgB is drawn while the list is shown and image 1 while it is hidden, 30
			// px from the right edge.
			e.Graphics.DrawImageUnscaled(this.grupos.Visible ? this.ImgB.Images[0] : this.ImgB.Images[1], this.pOpcions.Width - 30, 1);
		}

		/// <summary>
		/// Wired to both Click and DoubleClick. The arrow drawn in pOpcions_Paint follows the
		/// list's visibility.
		/// </summary>
		private void pOpcions_Click(object sender, EventArgs e)
		{
			if (this.grupos.Visible)
			{
				this.grupos.Visible = false;
			}
			else
			{
				this.grupos.Visible = true;
			}
			this.pOpcions.Invalidate();
		}

		/// <summary>
		/// Rebuilds the list from lgrupos after each placed unit's group is registered. Units with
		/// Pos -1, an empty group or "#" are left out.
		/// </summary>
		public void Iniciar_Datos_Grupos()
		{
			// Rows added to a bound grid raise CellEnter. listvar makes grupos_CellEnter ignore
			// them, so the rebuild does not overwrite m_Grupo.
			this.listvar = true;
			(this.tablaGrupos as DataTable).Clear();
			if (this.cajas == null)
			{
				return;
			}
			// Every placed unit's group is registered in lgrupos first, so groups found only on
			// units also get a row.
			for (int i = 0; i < this.cajas.cajas.Length; i++)
			{
				if (this.cajas.cajas[i].Pos != -1 && !(this.cajas.cajas[i].Group == "") && !(this.cajas.cajas[i].Group == "#"))
				{
					this.cajas.Add_GrupList_En_Llista(this.cajas.cajas[i].Group);
				}
			}
			// Table index of the row whose name equals m_Grupo, or -1 when it is absent.
			int row = -1;
			for (int j = 0; j < this.cajas.lgrupos.Length; j++)
			{
				// Empty lgrupos entries are skipped, so a table row index can be lower than its
				// lgrupos index.
				if (!(this.cajas.lgrupos[j] == ""))
				{
					DataRow dataRow = (this.tablaGrupos as DataTable).NewRow();
					dataRow["nombre"] = this.cajas.lgrupos[j];
					if (this.cajas.lgrupos[j] == this.m_Grupo)
					{
						// Rows.Count taken before Add is the index the new row will get.
						row = (this.tablaGrupos as DataTable).Rows.Count;
					}
					(this.tablaGrupos as DataTable).Rows.Add(dataRow);
				}
			}
			this.listvar = false;
			// The group stored in cajas wins over the one held here, and link mode is pointed at
			// it.
			this.m_Grupo = this.cajas.Grup;
			this.cajas.ModoLinkGrupID = this.m_Grupo;
			// With no group chosen, every row is deselected. When the name has no row, the grid
			// keeps whatever selection it has.
			if (string.IsNullOrEmpty(this.m_Grupo))
			{
				for (int k = 0; k < this.grupos.Rows.Count; k++)
				{
					this.grupos.Rows[k].Selected = false;
				}
			}
			else if (row != -1)
			{
				this.grupos.Rows[row].Selected = true;
			}
		}

		/// <summary>
		/// Appends m_Grupo, not _new, so callers must set m_Grupo to the new name first. A new
		/// group starts at the centre step, which is 0 dB.
		/// </summary>
		private void Insertar_Grupos(string _new)
		{
			// lgrupos grows by one with no duplicate check, so an existing name is listed twice.
			Array.Resize<string>(ref this.cajas.lgrupos, this.cajas.lgrupos.Length + 1);
			this.cajas.lgrupos[this.cajas.lgrupos.Length - 1] = this.m_Grupo;
			this.cajas.Add_Group_Gain(_new, vmig);
			// The rebuild selects the new group because bAdd_Click already stored it in
			// cajas.Grup.
			this.Iniciar_Datos();
		}

		/// <summary>
		/// Only Yes purges the group. No and Cancel leave everything as it was. The name is cleared
		/// here and in cajas before the list is rebuilt, so the rebuild does not select the purged
		/// group again.
		/// </summary>
		private void bDel_Click(object sender, EventArgs e)
		{
      if (MessageBox.Show(this.config.Localize.Text("¿Desea eliminar las referencias al grupo") + " '" + this.m_Grupo + "'?", this.config.Localize.Text("¡Atención!"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes)
      {
        // Every reference to the group is purged through cajas before the local name is cleared.
        this.cajas.Purge_Grup(this.m_Grupo);
        this.m_Grupo = "";
        this.cajas.ModoLinkGrupID = this.m_Grupo;
        this.cajas.Grup = this.m_Grupo;
        // Clears the unit selection, so no units stay picked under a group that no longer exists.
        this.cajas.UnSelectAll(true);
        this.Iniciar_Datos();
      }
		}

		/// <summary>
		/// A cancelled dialog or an empty name creates nothing.
		/// </summary>
		private void bAdd_Click(object sender, EventArgs e)
		{
			// DSP_Rename serves as a name prompt. Its Cancel and Nombre are read after ShowDialog
			// returns.
			DSP_Rename dSP_New = new DSP_Rename(ref this.config, this.config.Localize.Text("Nombre del grupo"));
			dSP_New.ShowDialog();
			if (!dSP_New.Cancel && !(dSP_New.Nombre == ""))
			{
				this.m_Grupo = dSP_New.Nombre;
				this.cajas.ModoLinkGrupID = this.m_Grupo;
				// Storing the name in cajas.Grup keeps it chosen when Iniciar_Datos_Grupos later
				// copies cajas.Grup back into m_Grupo.
				this.cajas.Grup = this.m_Grupo;
                this.Insertar_Grupos(this.m_Grupo);
			}
		}

		/// <summary>
		/// Selects the grid row at the same index as the first lgrupos entry equal to txt. A
		/// missing name selects nothing. The index matches the table only when no empty entries
		/// come before it.
		/// </summary>
		private void posicionar(string txt)
		{
			for (int i = 0; i < this.cajas.lgrupos.Length; i++)
			{
				if (!(this.cajas.lgrupos[i] == "") && txt == this.cajas.lgrupos[i])
				{
          this.grupos.Rows[i].Selected = true;
					break;
				}
			}
		}

		/// <summary>
		/// Paints each row by hand and sets Handled, so the grid draws nothing itself. Header cells
		/// (row -1) are skipped. The top is snapped to the 39 px row height. The name goes at +4
		/// and the Group_Format text at +20. Orange text marks the selected row.
		/// </summary>
		private void grupos_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			e.Handled = true;
			if (e.RowIndex < 0)
			{
				return;
			}
			Font font = new Font("Arial", 8f);
			int rowIndex = e.RowIndex;
			Rectangle cellBounds = e.CellBounds;
			// Example: a cell whose Top is 80 is drawn at 80 / 39 * 39 = 78.
			int top = cellBounds.Top / 39 * 39;
			int left = cellBounds.Left;
			cellBounds.Height = 39;
			SolidBrush solidBrush;
			if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
			{
				solidBrush = this.sbCell_S;
			}
			else
			{
				solidBrush = this.sbCell_N;
			}
			e.Graphics.DrawImage(this.img_ms, left, top, cellBounds.Width, cellBounds.Height);
			// The text comes from the table row at the same index, so the grid and the table must
			// keep the same order.
			string text = (string)(this.tablaGrupos as DataTable).Rows[rowIndex]["nombre"];
			e.Graphics.DrawString(text, font, solidBrush, (float)(left + 8), (float)(top + 4), StringFormat.GenericDefault);
			// The second line shows whatever Group_Format returns for the name.
			text = this.cajas.Group_Format(text);
			e.Graphics.DrawString(text, font, solidBrush, (float)(left + 8), (float)(top + 20), StringFormat.GenericDefault);
			e.Handled = true;
		}

		/// <summary>
		/// This handler is also wired to CellClick, so a single click selects the group's units.
		/// Gestio_Missatges_Select returning 0 means the group cannot be used. 3 turns on the
		/// reduced edit mode. Any non-zero result ends link mode and loads the group's stored gain
		/// onto the slider.
		/// </summary>
		private void grupos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
			{
				return;
			}
			this.m_Grupo = (this.tablaGrupos as DataTable).Rows[e.RowIndex]["nombre"].ToString();
			this.cajas.ModoLinkGrupID = this.m_Grupo;
			// Same enable rule as Update_Botons, applied at once so the assign and remove buttons
			// follow the new group.
			if (this.cajas.ModoLinkGrup < 0)
			{
				if (this.cajas.ModoLinkGrupID == "")
				{
					this.bAdd_E.Enabled = false;
					this.bSub_E.Enabled = false;
				}
				else
				{
					this.bAdd_E.Enabled = true;
					this.bSub_E.Enabled = true;
				}
			}
			// Indices into cajas.cajas of the group's units.
			int[] array = this.cajas.Preview_Select_Group(this.m_Grupo);
			// Only the first unit of the group is checked for read memories. The warning is not
			// shown while Grafset is set.
			if (array.Length >= 1 && !this.cajas.cajas[array[0]].MemoriasLeidas && !this.cajas.Grafset)
			{
				MessageBox.Show(this.config.Localize.Text("Aún no se puede utilizar correctamente el grupo selecionado, posiblemente algún elemento no está conectado"), this.config.Localize.Text("¡Atención!"));
			}
			// The second argument is true when the group has at most one unit.
			int answer = this.cajas.Gestio_Missatges_Select(-1, array.Length <= 1, array, true);
			if (answer != 0)
			{
				this.cajas.ModoLinkGrup = -1;
				this.cajas.ModoEditReduit = false;
				if (answer == 3)
				{
					this.cajas.ModoEditReduit = true;
				}
				this.cajas.Select_Group(this.m_Grupo);
				this.cajas.Update_Cajas();
				this.Update_Info();
				// The stored gain is truncated to a whole step and put on the slider, so the
				// readout shows the group's own gain.
				this.m_Pos = (int)this.cajas.Get_Group_Gain(this.m_Grupo);
				this.cajas.Control_Vars_Editor(Cajas.idVars.RelGain, (float)(this.m_Pos * 0.5));
				this.sGain.Invalidate();
			}
			else
			{
				MessageBox.Show(this.config.Localize.Text("Aún no se puede utilizar el grupo, posiblemente algún elemento no está disponible"), this.config.Localize.Text("¡Atención!"));
			}
			// Storing the focus that results from the selection stops the next Actualizar from
			// treating it as a focus move and resetting the loaded gain.
			this.upos = this.cajas.Focus;
		}

		/// <summary>
		/// Only records the group name and updates the link buttons. Selecting the units is left to
		/// the click handler.
		/// </summary>
		private void grupos_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (this.listvar)
			{
				return;
			}
			if (e.RowIndex < 0)
			{
				return;
			}
			this.m_Grupo = (this.tablaGrupos as DataTable).Rows[e.RowIndex]["nombre"].ToString();
			this.cajas.ModoLinkGrupID = this.m_Grupo;
			if (this.cajas.ModoLinkGrup < 0)
			{
				if (this.cajas.ModoLinkGrupID == "")
				{
					this.bAdd_E.Enabled = false;
					this.bSub_E.Enabled = false;
				}
				else
				{
					this.bAdd_E.Enabled = true;
					this.bSub_E.Enabled = true;
				}
			}
		}

		/// <summary>
		/// NET units get a DSP command and NET2 units get their driver variable pushed. Units with
		/// any other driver only change the stored Mute. An empty selection only refreshes.
		/// </summary>
		private void bMute_Off_Click(object sender, EventArgs e)
		{
			// Indices into cajas.cajas of the selected units.
			int[] array = this.cajas.Selected(true, false);
			if (array.Length != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					// The stored Mute is set for every unit, whatever its driver. A unit with a
					// null driver gets only this.
					this.cajas.cajas[array[i]].Mute = 0;
					string driver = this.cajas.cajas[array[i]].Driver;
					if (driver != null)
					{
						if (!(driver == "NET"))
						{
							if (driver == "NET2")
							{
								if (this.cajas.cajas[array[i]].Drv_NETV2 != null)
								{
									this.cajas.cajas[array[i]].Drv_NETV2.Mute = 0;
									this.cajas.cajas[array[i]].Drv_NETV2.Vars_Update();
								}
							}
						}
						else if (this.cajas.cajas[array[i]].Drv_NET != null)
						{
							this.cajas.cajas[array[i]].Drv_NET.Command(Cajas.Command_DSP.MUTE_OFF);
						}
					}
				}
			}
			this.Update_Info();
		}

		/// <summary>
		/// Mirrors bMute_Off_Click with Mute 1 and MUTE_ON.
		/// </summary>
		private void bMute_On_Click(object sender, EventArgs e)
		{
			int[] array = this.cajas.Selected(true, false);
			if (array.Length != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					this.cajas.cajas[array[i]].Mute = 1;
					string driver = this.cajas.cajas[array[i]].Driver;
					if (driver != null)
					{
						if (!(driver == "NET"))
						{
							if (driver == "NET2")
							{
								if (this.cajas.cajas[array[i]].Drv_NETV2 != null)
								{
									this.cajas.cajas[array[i]].Drv_NETV2.Mute = 1;
									this.cajas.cajas[array[i]].Drv_NETV2.Vars_Update();
								}
							}
						}
						else if (this.cajas.cajas[array[i]].Drv_NET != null)
						{
							this.cajas.cajas[array[i]].Drv_NET.Command(Cajas.Command_DSP.MUTE_ON);
						}
					}
				}
			}
			this.Update_Info();
		}

		/// <summary>
		/// NET units keep standby in Standby and the others in SetEco (0 off, 1 on, 2 eco, matching
		/// the "Off / On / Eco" label).
		/// </summary>
		private void bSB_Off_Click(object sender, EventArgs e)
		{
			int[] array = this.cajas.Selected(true, false);
			if (array.Length != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					// A null Driver is not "NET", so such a unit gets SetEco.
					if (this.cajas.cajas[array[i]].Driver == "NET")
					{
						this.cajas.cajas[array[i]].Standby = 0;
					}
					else
					{
						this.cajas.cajas[array[i]].SetEco = 0;
					}
					// NET2 units only get Vars_Update here. No field is set on their driver
					// object, unlike the mute handlers.
					string driver = this.cajas.cajas[array[i]].Driver;
					if (driver != null)
					{
						if (!(driver == "NET"))
						{
							if (driver == "NET2")
							{
								if (this.cajas.cajas[array[i]].Drv_NETV2 != null)
								{
									this.cajas.cajas[array[i]].Drv_NETV2.Vars_Update();
								}
							}
						}
						else if (this.cajas.cajas[array[i]].Drv_NET != null)
						{
							this.cajas.cajas[array[i]].Drv_NET.Command(Cajas.Command_DSP.STANDBY_OFF);
						}
					}
				}
			}
			this.Update_Info();
		}

		/// <summary>
		/// Mirrors bSB_Off_Click with 1 and STANDBY_ON.
		/// </summary>
		private void bSB_On_Click(object sender, EventArgs e)
		{
			int[] array = this.cajas.Selected(true, false);
			if (array.Length != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					if (this.cajas.cajas[array[i]].Driver == "NET")
					{
						this.cajas.cajas[array[i]].Standby = 1;
					}
					else
					{
						this.cajas.cajas[array[i]].SetEco = 1;
					}
					string driver = this.cajas.cajas[array[i]].Driver;
					if (driver != null)
					{
						if (!(driver == "NET"))
						{
							if (driver == "NET2")
							{
								if (this.cajas.cajas[array[i]].Drv_NETV2 != null)
								{
									this.cajas.cajas[array[i]].Drv_NETV2.Vars_Update();
								}
							}
						}
						else if (this.cajas.cajas[array[i]].Drv_NET != null)
						{
							this.cajas.cajas[array[i]].Drv_NET.Command(Cajas.Command_DSP.STANDBY_ON);
						}
					}
				}
			}
			this.Update_Info();
		}

		/// <summary>
		/// Toggles assign mode (ModoLinkGrup 1) for the chosen group. While it is on, every other
		/// button stays disabled. Leaving the mode clears ModoLinkGrupID.
		/// </summary>
		private void bAdd_E_Click(object sender, EventArgs e)
		{
			if (this.cajas.ModoLinkGrup >= 0)
			{
				// Any active mode is left, including remove mode started from bSub_E.
				// ModoLinkGrupID is cleared, so the next Update_Botons disables assign and remove
				// until Iniciar_Datos_Grupos or a grid pick sets it again.
				this.cajas.ModoLinkGrup = -1;
				this.cajas.ModoLinkGrupID = "";
				this.Cursor = Cursors.Arrow;
				this.bAdd_E.OnOff = false;
				this.bSub_E.Enabled = true;
				this.bAdd.Enabled = true;
				this.bDel.Enabled = true;
				this.bMute_Off.Enabled = true;
				this.bMute_On.Enabled = true;
				this.bSB_Off.Enabled = true;
				this.bSB_On.Enabled = true;
				this.bSB_Auto.Enabled = true;
				this.grupos.Invalidate();
				this.Invalidate();
			}
			else
			{
				if (string.IsNullOrEmpty(this.m_Grupo))
				{
					// With no group chosen, the message is shown and nothing changes.
					MessageBox.Show(this.config.Localize.Text("Seleccione un grupo de la lista o cree uno nuevo"), this.config.Localize.Text("¡Atención"));
					return;
				}
				this.cajas.ModoLinkGrup = 1;
				this.cajas.ModoLinkGrupID = this.m_Grupo;
				this.Cursor = Cursors.Arrow;
				this.bAdd_E.OnOff = true;
				this.bSub_E.Enabled = false;
				this.bAdd.Enabled = false;
				this.bDel.Enabled = false;
				this.bMute_Off.Enabled = false;
				this.bMute_On.Enabled = false;
				this.bSB_Off.Enabled = false;
				this.bSB_On.Enabled = false;
				this.bSB_Auto.Enabled = false;
			}
		}

		/// <summary>
		/// Toggles remove mode (ModoLinkGrup 2) and does nothing when no group is chosen. Its own
		/// button stays enabled so the mode can be left.
		/// </summary>
		private void bSub_E_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(this.m_Grupo))
			{
				// Leaving works for either mode, but only while a group name is held. With m_Grupo
				// empty the button does nothing at all.
				if (this.cajas.ModoLinkGrup >= 0)
				{
					this.cajas.ModoLinkGrup = -1;
					this.cajas.ModoLinkGrupID = "";
					this.bSub_E.OnOff = false;
					this.bAdd_E.Enabled = true;
					this.bSub_E.Enabled = true;
					this.bAdd.Enabled = true;
					this.bDel.Enabled = true;
					this.bMute_Off.Enabled = true;
					this.bMute_On.Enabled = true;
					this.bSB_Off.Enabled = true;
					this.bSB_On.Enabled = true;
					this.bSB_Auto.Enabled = true;
					this.grupos.Invalidate();
					this.Invalidate();
				}
				else
				{
					this.cajas.ModoLinkGrup = 2;
					this.cajas.ModoLinkGrupID = this.m_Grupo;
					this.bSub_E.OnOff = true;
					this.bAdd_E.Enabled = false;
					this.bSub_E.Enabled = true;
					this.bAdd.Enabled = false;
					this.bDel.Enabled = false;
					this.bMute_Off.Enabled = false;
					this.bMute_On.Enabled = false;
					this.bSB_Off.Enabled = false;
					this.bSB_On.Enabled = false;
					this.bSB_Auto.Enabled = false;
					this.grupos.Invalidate();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// A double click puts the gain back at 0 dB and ends any drag.
		/// </summary>
		private void sGain_DoubleClick(object sender, EventArgs e)
		{
			if (this.cajas != null)
			{
				// Resets to the centre step and sends it even when m_Grupo is empty. This handler
				// does not check nopaint.
				this.m_Pos = this.vmig;
				this.cajas.Control_Vars_Editor(Cajas.idVars.RelGain, (float)(this.m_Pos * 0.5));
				this.cajas.Set_Group_Gain(this.m_Grupo, this.m_Pos);
            }
            this.sGain.Invalidate();
			this.slider = 0;
			this.son = 0;
		}

		/// <summary>
		/// Eco applies to the units that are not NET. NET units get the same Standby 1 and
		/// STANDBY_ON as bSB_On.
		/// </summary>
		private void bSB_Auto_Click(object sender, EventArgs e)
		{
			int[] array = this.cajas.Selected(true, false);
			if (array.Length != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					if (this.cajas.cajas[array[i]].Driver == "NET")
					{
						this.cajas.cajas[array[i]].Standby = 1;
					}
					else
					{
						this.cajas.cajas[array[i]].SetEco = 2;
					}
					// Same driver dispatch as bSB_On_Click. Only the stored field differs for
					// units that are not NET.
					string driver = this.cajas.cajas[array[i]].Driver;
					if (driver != null)
					{
						if (!(driver == "NET"))
						{
							if (driver == "NET2")
							{
								if (this.cajas.cajas[array[i]].Drv_NETV2 != null)
								{
									this.cajas.cajas[array[i]].Drv_NETV2.Vars_Update();
								}
							}
						}
						else if (this.cajas.cajas[array[i]].Drv_NET != null)
						{
							this.cajas.cajas[array[i]].Drv_NET.Command(Cajas.Command_DSP.STANDBY_ON);
						}
					}
				}
			}
			this.Update_Info();
		}

		/// <summary>
		/// The container disposes the image lists, the tooltip and the icon buttons, and
		/// base.Dispose disposes the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and binds the grid to tablaGrupos. The Top-docked panels stack in
		/// reverse order of adding: pGain at y 0, sGain at 21, pOpcions at 163, mOpcions at 184,
		/// the grid at 224 and pBottom at 424. The undocked buttons at y 186 sit over mOpcions.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DSP_Menu_Grup));
			this.Img = new ImageList(this.components);
			this.ImgB = new ImageList(this.components);
			this.datosGrupos = new DataSet();
			this.tablaGrupos = new DataTable();
			this.dataGrupoID = new DataColumn();
			this.dataGrupoNombre = new DataColumn();
			this.dataGruposColor = new DataColumn();
			this.grupos = new DataGridView();
			this.idDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
			this.nombreDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.colorDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			this.ttMenu = new ToolTip(this.components);
			this.bSB_Auto = new Ctrl_IconButton(this.components);
			this.bSB_On = new Ctrl_IconButton(this.components);
			this.bSB_Off = new Ctrl_IconButton(this.components);
			this.bSub_E = new Ctrl_IconButtonSwitch(this.components);
			this.bAdd_E = new Ctrl_IconButtonSwitch(this.components);
			this.bMute_On = new Ctrl_IconButton(this.components);
			this.bMute_Off = new Ctrl_IconButton(this.components);
			this.bDel = new Ctrl_IconButton(this.components);
			this.bAdd = new Ctrl_IconButton(this.components);
			this.lSB = new Label();
			this.pBottom = new PictureBox();
			this.mOpcions = new PictureBox();
			this.pOpcions = new PictureBox();
			this.sGain = new PictureBox();
			this.pGain = new PictureBox();
			((ISupportInitialize)this.datosGrupos).BeginInit();
			((ISupportInitialize)this.tablaGrupos).BeginInit();
			((ISupportInitialize)this.grupos).BeginInit();
			((ISupportInitialize)this.bSB_Auto).BeginInit();
			((ISupportInitialize)this.bSB_On).BeginInit();
			((ISupportInitialize)this.bSB_Off).BeginInit();
			((ISupportInitialize)this.bSub_E).BeginInit();
			((ISupportInitialize)this.bAdd_E).BeginInit();
			((ISupportInitialize)this.bMute_On).BeginInit();
			((ISupportInitialize)this.bMute_Off).BeginInit();
			((ISupportInitialize)this.bDel).BeginInit();
			((ISupportInitialize)this.bAdd).BeginInit();
			((ISupportInitialize)this.pBottom).BeginInit();
			((ISupportInitialize)this.mOpcions).BeginInit();
			((ISupportInitialize)this.pOpcions).BeginInit();
			((ISupportInitialize)this.sGain).BeginInit();
			((ISupportInitialize)this.pGain).BeginInit();
			this.SuspendLayout();
			// 
			// Img
			// 
			this.Img.ImageStream = (ImageListStreamer)resources.GetObject("Img.ImageStream");
			this.Img.TransparentColor = Color.Transparent;
			this.Img.Images.SetKeyName(0, "Increase bar-full.png");
			// 
			// ImgB
			// 
			this.ImgB.ImageStream = (ImageListStreamer)resources.GetObject("ImgB.ImageStream");
			this.ImgB.TransparentColor = Color.Transparent;
			this.ImgB.Images.SetKeyName(0, "Button_close bar.png");
			this.ImgB.Images.SetKeyName(1, "Button_open bar.png");
			// 
			// datosGrupos
			// 
			this.datosGrupos.DataSetName = "tablaListaModelos";
			this.datosGrupos.Tables.AddRange(new DataTable[] { this.tablaGrupos });
			// 
			// tablaGrupos
			// 
			this.tablaGrupos.Columns.AddRange(new DataColumn[] { this.dataGrupoID, this.dataGrupoNombre, this.dataGruposColor });
			this.tablaGrupos.TableName = "Grupos";
			// 
			// dataGrupoID
			// 
			this.dataGrupoID.Caption = "id";
			this.dataGrupoID.ColumnName = "id";
			// 
			// dataGrupoNombre
			// 
			this.dataGrupoNombre.Caption = "nombre";
			this.dataGrupoNombre.ColumnName = "nombre";
			// 
			// dataGruposColor
			// 
			this.dataGruposColor.Caption = "color";
			this.dataGruposColor.ColumnName = "color";
			// 
			// grupos
			// 
			this.grupos.AllowUserToAddRows = false;
			this.grupos.AllowUserToDeleteRows = false;
			this.grupos.AllowUserToResizeColumns = false;
			this.grupos.AllowUserToResizeRows = false;
			this.grupos.AutoGenerateColumns = false;
			this.grupos.BackgroundColor = Color.FromArgb(63, 63, 63);
			this.grupos.BorderStyle = BorderStyle.None;
			this.grupos.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.grupos.ColumnHeadersHeight = 39;
			this.grupos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.grupos.ColumnHeadersVisible = false;
			this.grupos.Columns.AddRange(new DataGridViewColumn[] { this.idDataGridViewTextBoxColumn1, this.nombreDataGridViewTextBoxColumn, this.colorDataGridViewTextBoxColumn });
			this.grupos.DataMember = "Grupos";
			this.grupos.DataSource = this.datosGrupos;
			this.grupos.Dock = DockStyle.Top;
			this.grupos.GridColor = Color.Black;
			this.grupos.Location = new Point(0, 224);
			this.grupos.MultiSelect = false;
			this.grupos.Name = "grupos";
			this.grupos.ReadOnly = true;
			this.grupos.RowHeadersVisible = false;
			this.grupos.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.grupos.RowTemplate.DefaultCellStyle.ForeColor = Color.Black;
			this.grupos.RowTemplate.Height = 39;
			this.grupos.RowTemplate.ReadOnly = true;
			this.grupos.ScrollBars = ScrollBars.Vertical;
			this.grupos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.grupos.Size = new Size(297, 200);
			this.grupos.TabIndex = 0;
			this.grupos.CellClick += new DataGridViewCellEventHandler(this.grupos_CellDoubleClick);
			this.grupos.CellDoubleClick += new DataGridViewCellEventHandler(this.grupos_CellDoubleClick);
			this.grupos.CellEnter += new DataGridViewCellEventHandler(this.grupos_CellEnter);
			this.grupos.MouseDoubleClick += new MouseEventHandler(this.eEQ_MouseDoubleClick);
			this.grupos.CellPainting += new DataGridViewCellPaintingEventHandler(this.grupos_CellPainting);
			// 
			// idDataGridViewTextBoxColumn1
			// 
			this.idDataGridViewTextBoxColumn1.DataPropertyName = "id";
			this.idDataGridViewTextBoxColumn1.HeaderText = "id";
			this.idDataGridViewTextBoxColumn1.Name = "idDataGridViewTextBoxColumn1";
			this.idDataGridViewTextBoxColumn1.ReadOnly = true;
			this.idDataGridViewTextBoxColumn1.Visible = false;
			// 
			// nombreDataGridViewTextBoxColumn
			// 
			this.nombreDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.nombreDataGridViewTextBoxColumn.DataPropertyName = "nombre";
			this.nombreDataGridViewTextBoxColumn.HeaderText = "nombre";
			this.nombreDataGridViewTextBoxColumn.Name = "nombreDataGridViewTextBoxColumn";
			this.nombreDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// colorDataGridViewTextBoxColumn
			// 
			this.colorDataGridViewTextBoxColumn.DataPropertyName = "color";
			this.colorDataGridViewTextBoxColumn.HeaderText = "color";
			this.colorDataGridViewTextBoxColumn.Name = "colorDataGridViewTextBoxColumn";
			this.colorDataGridViewTextBoxColumn.ReadOnly = true;
			this.colorDataGridViewTextBoxColumn.Visible = false;
			// 
			// bSB_Auto
			// 
			this.bSB_Auto.BackColor = Color.FromArgb(63, 63, 63);
			this.bSB_Auto.BackgroundImageLayout = ImageLayout.None;
			this.bSB_Auto.Image = global::DSP_Studio.Properties.Resources.Stand_by_eco_click;
			this.bSB_Auto.Img = global::DSP_Studio.Properties.Resources.Stand_by_eco_click;
			this.bSB_Auto.Img_Disabled = global::DSP_Studio.Properties.Resources.Stand_by_on_off;
			this.bSB_Auto.Img_Over = global::DSP_Studio.Properties.Resources.Stand_by_eco_click;
			this.bSB_Auto.Location = new Point(117, 186);
			this.bSB_Auto.Margin = new Padding(0);
			this.bSB_Auto.Name = "bSB_Auto";
			this.bSB_Auto.Size = new Size(26, 25);
			this.bSB_Auto.TabIndex = 36;
			this.bSB_Auto.TabStop = false;
			this.ttMenu.SetToolTip(this.bSB_Auto, "Eco Mode on");
			this.bSB_Auto.Click += new EventHandler(this.bSB_Auto_Click);
			// 
			// bSB_On
			// 
			this.bSB_On.BackColor = Color.FromArgb(63, 63, 63);
			this.bSB_On.BackgroundImageLayout = ImageLayout.None;
			this.bSB_On.Image = global::DSP_Studio.Properties.Resources.Stand_by_on_click1;
			this.bSB_On.Img = global::DSP_Studio.Properties.Resources.Stand_by_on_click1;
			this.bSB_On.Img_Disabled = global::DSP_Studio.Properties.Resources.Stand_by_on_off;
			this.bSB_On.Img_Over = global::DSP_Studio.Properties.Resources.Stand_by_on_click1;
			this.bSB_On.Location = new Point(91, 186);
			this.bSB_On.Margin = new Padding(0);
			this.bSB_On.Name = "bSB_On";
			this.bSB_On.Size = new Size(26, 25);
			this.bSB_On.TabIndex = 32;
			this.bSB_On.TabStop = false;
			this.ttMenu.SetToolTip(this.bSB_On, "Standby on");
			this.bSB_On.Click += new EventHandler(this.bSB_On_Click);
			// 
			// bSB_Off
			// 
			this.bSB_Off.BackColor = Color.FromArgb(63, 63, 63);
			this.bSB_Off.BackgroundImageLayout = ImageLayout.None;
			this.bSB_Off.Image = global::DSP_Studio.Properties.Resources.Stand_by_on_normal;
			this.bSB_Off.Img = global::DSP_Studio.Properties.Resources.Stand_by_on_normal;
			this.bSB_Off.Img_Disabled = global::DSP_Studio.Properties.Resources.Stand_by_on_off;
			this.bSB_Off.Img_Over = global::DSP_Studio.Properties.Resources.Stand_by_on_normal;
			this.bSB_Off.Location = new Point(65, 186);
			this.bSB_Off.Margin = new Padding(0);
			this.bSB_Off.Name = "bSB_Off";
			this.bSB_Off.Size = new Size(26, 25);
			this.bSB_Off.TabIndex = 31;
			this.bSB_Off.TabStop = false;
			this.ttMenu.SetToolTip(this.bSB_Off, "Standby off");
			this.bSB_Off.Click += new EventHandler(this.bSB_Off_Click);
			// 
			// bSub_E
			// 
			this.bSub_E.BackColor = Color.FromArgb(63, 63, 63);
			this.bSub_E.BackgroundImageLayout = ImageLayout.None;
			this.bSub_E.Image = global::DSP_Studio.Properties.Resources.Remove_from_grup_normal;
			this.bSub_E.Img_0 = global::DSP_Studio.Properties.Resources.Remove_from_grup_normal;
			this.bSub_E.Img_0_Over = global::DSP_Studio.Properties.Resources.Remove_from_grup_over;
			this.bSub_E.Img_1 = global::DSP_Studio.Properties.Resources.Remove_from_grup_click;
			this.bSub_E.Img_1_Over = global::DSP_Studio.Properties.Resources.Remove_from_grup_over;
			this.bSub_E.Img_Disabled = global::DSP_Studio.Properties.Resources.Remove_from_grup_off;
			this.bSub_E.Location = new Point(239, 186);
			this.bSub_E.Margin = new Padding(0);
			this.bSub_E.Name = "bSub_E";
			this.bSub_E.OnOff = false;
			this.bSub_E.Size = new Size(26, 25);
			this.bSub_E.TabIndex = 35;
			this.bSub_E.TabStop = false;
			this.ttMenu.SetToolTip(this.bSub_E, "Remove group");
			this.bSub_E.Click += new EventHandler(this.bSub_E_Click);
			// 
			// bAdd_E
			// 
			this.bAdd_E.BackColor = Color.FromArgb(63, 63, 63);
			this.bAdd_E.BackgroundImageLayout = ImageLayout.None;
			this.bAdd_E.Image = global::DSP_Studio.Properties.Resources.Add_to_grup_normal;
			this.bAdd_E.Img_0 = global::DSP_Studio.Properties.Resources.Add_to_grup_normal;
			this.bAdd_E.Img_0_Over = global::DSP_Studio.Properties.Resources.Add_to_grup_cover;
			this.bAdd_E.Img_1 = global::DSP_Studio.Properties.Resources.Add_to_grup_click;
			this.bAdd_E.Img_1_Over = global::DSP_Studio.Properties.Resources.Add_to_grup_cover;
			this.bAdd_E.Img_Disabled = global::DSP_Studio.Properties.Resources.Add_to_grup_off;
			this.bAdd_E.Location = new Point(213, 186);
			this.bAdd_E.Margin = new Padding(0);
			this.bAdd_E.Name = "bAdd_E";
			this.bAdd_E.OnOff = false;
			this.bAdd_E.Size = new Size(26, 25);
			this.bAdd_E.TabIndex = 34;
			this.bAdd_E.TabStop = false;
			this.ttMenu.SetToolTip(this.bAdd_E, "Assign to group");
			this.bAdd_E.Click += new EventHandler(this.bAdd_E_Click);
			// 
			// bMute_On
			// 
			this.bMute_On.BackColor = Color.FromArgb(63, 63, 63);
			this.bMute_On.BackgroundImageLayout = ImageLayout.None;
			this.bMute_On.Image = global::DSP_Studio.Properties.Resources.Mute_off_normal;
			this.bMute_On.Img = global::DSP_Studio.Properties.Resources.Mute_off_normal;
			this.bMute_On.Img_Disabled = global::DSP_Studio.Properties.Resources.Mute_off_off;
			this.bMute_On.Img_Over = global::DSP_Studio.Properties.Resources.Mute_off_over;
			this.bMute_On.Location = new Point(31, 186);
			this.bMute_On.Margin = new Padding(0);
			this.bMute_On.Name = "bMute_On";
			this.bMute_On.Size = new Size(26, 25);
			this.bMute_On.TabIndex = 30;
			this.bMute_On.TabStop = false;
			this.ttMenu.SetToolTip(this.bMute_On, "Mute on");
			this.bMute_On.Click += new EventHandler(this.bMute_On_Click);
			// 
			// bMute_Off
			// 
			this.bMute_Off.BackColor = Color.FromArgb(63, 63, 63);
			this.bMute_Off.BackgroundImageLayout = ImageLayout.None;
			this.bMute_Off.Image = global::DSP_Studio.Properties.Resources.Mute_on_normal;
			this.bMute_Off.Img = global::DSP_Studio.Properties.Resources.Mute_on_normal;
			this.bMute_Off.Img_Disabled = global::DSP_Studio.Properties.Resources.Mute_on_off;
			this.bMute_Off.Img_Over = global::DSP_Studio.Properties.Resources.Mute_on_over;
			this.bMute_Off.Location = new Point(5, 186);
			this.bMute_Off.Margin = new Padding(0);
			this.bMute_Off.Name = "bMute_Off";
			this.bMute_Off.Size = new Size(26, 25);
			this.bMute_Off.TabIndex = 29;
			this.bMute_Off.TabStop = false;
			this.ttMenu.SetToolTip(this.bMute_Off, "Mute off");
			this.bMute_Off.Click += new EventHandler(this.bMute_Off_Click);
			// 
			// bDel
			// 
			this.bDel.BackColor = Color.FromArgb(63, 63, 63);
			this.bDel.BackgroundImageLayout = ImageLayout.None;
			this.bDel.Image = (Image)resources.GetObject("bDel.Image");
			this.bDel.Img = (Bitmap)resources.GetObject("bDel.Img");
			this.bDel.Img_Disabled = (Bitmap)resources.GetObject("bDel.Img_Disabled");
			this.bDel.Img_Over = (Bitmap)resources.GetObject("bDel.Img_Over");
			this.bDel.Location = new Point(179, 186);
			this.bDel.Margin = new Padding(0);
			this.bDel.Name = "bDel";
			this.bDel.Size = new Size(26, 25);
			this.bDel.TabIndex = 28;
			this.bDel.TabStop = false;
			this.ttMenu.SetToolTip(this.bDel, "Delete group");
			this.bDel.Click += new EventHandler(this.bDel_Click);
			// 
			// bAdd
			// 
			this.bAdd.BackColor = Color.FromArgb(63, 63, 63);
			this.bAdd.BackgroundImageLayout = ImageLayout.None;
			this.bAdd.Image = (Image)resources.GetObject("bAdd.Image");
			this.bAdd.Img = (Bitmap)resources.GetObject("bAdd.Img");
			this.bAdd.Img_Disabled = (Bitmap)resources.GetObject("bAdd.Img_Disabled");
			this.bAdd.Img_Over = (Bitmap)resources.GetObject("bAdd.Img_Over");
			this.bAdd.Location = new Point(153, 186);
			this.bAdd.Margin = new Padding(0);
			this.bAdd.Name = "bAdd";
			this.bAdd.Size = new Size(26, 25);
			this.bAdd.TabIndex = 21;
			this.bAdd.TabStop = false;
			this.ttMenu.SetToolTip(this.bAdd, "Create group");
			this.bAdd.Click += new EventHandler(this.bAdd_Click);
			// 
			// lSB
			// 
			this.lSB.AutoSize = true;
			this.lSB.BackColor = Color.FromArgb(63, 63, 63);
			this.lSB.Font = new Font("Microsoft Sans Serif", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lSB.ForeColor = Color.White;
			this.lSB.Location = new Point(69, 209);
			this.lSB.Name = "lSB";
			this.lSB.Size = new Size(71, 13);
			this.lSB.TabIndex = 37;
			this.lSB.Text = "Off / On / Eco";
			// 
			// pBottom
			// 
			this.pBottom.Dock = DockStyle.Top;
			this.pBottom.Image = (Image)resources.GetObject("pBottom.Image");
			this.pBottom.Location = new Point(0, 424);
			this.pBottom.Name = "pBottom";
			this.pBottom.Size = new Size(297, 21);
			this.pBottom.TabIndex = 22;
			this.pBottom.TabStop = false;
			// 
			// mOpcions
			// 
			this.mOpcions.BackColor = Color.FromArgb(63, 63, 63);
			this.mOpcions.Dock = DockStyle.Top;
			this.mOpcions.Image = (Image)resources.GetObject("mOpcions.Image");
			this.mOpcions.Location = new Point(0, 184);
			this.mOpcions.Name = "mOpcions";
			this.mOpcions.Size = new Size(297, 40);
			this.mOpcions.TabIndex = 19;
			this.mOpcions.TabStop = false;
			// 
			// pOpcions
			// 
			this.pOpcions.BackColor = Color.FromArgb(63, 63, 63);
			this.pOpcions.Dock = DockStyle.Top;
			this.pOpcions.Image = (Image)resources.GetObject("pOpcions.Image");
			this.pOpcions.Location = new Point(0, 163);
			this.pOpcions.Name = "pOpcions";
			this.pOpcions.Size = new Size(297, 21);
			this.pOpcions.TabIndex = 18;
			this.pOpcions.TabStop = false;
			this.pOpcions.Click += new EventHandler(this.pOpcions_Click);
			this.pOpcions.Paint += new PaintEventHandler(this.pOpcions_Paint);
			this.pOpcions.DoubleClick += new EventHandler(this.pOpcions_Click);
			// 
			// sGain
			// 
			this.sGain.BackColor = Color.FromArgb(63, 63, 63);
			this.sGain.Dock = DockStyle.Top;
			this.sGain.Image = (Image)resources.GetObject("sGain.Image");
			this.sGain.Location = new Point(0, 21);
			this.sGain.Name = "sGain";
			this.sGain.Size = new Size(297, 142);
			this.sGain.TabIndex = 17;
			this.sGain.TabStop = false;
			this.sGain.Paint += new PaintEventHandler(this.sGain_Paint);
			this.sGain.DoubleClick += new EventHandler(this.sGain_DoubleClick);
			this.sGain.MouseDown += new MouseEventHandler(this.sGain_MouseDown);
			this.sGain.MouseMove += new MouseEventHandler(this.sGain_MouseMove);
			this.sGain.MouseUp += new MouseEventHandler(this.sGain_MouseUp);
			// 
			// pGain
			// 
			this.pGain.BackColor = Color.FromArgb(63, 63, 63);
			this.pGain.Dock = DockStyle.Top;
			this.pGain.Image = (Image)resources.GetObject("pGain.Image");
			this.pGain.Location = new Point(0, 0);
			this.pGain.Name = "pGain";
			this.pGain.Size = new Size(297, 21);
			this.pGain.TabIndex = 16;
			this.pGain.TabStop = false;
			this.pGain.Paint += new PaintEventHandler(this.pGain_Paint);
			// 
			// DSP_Menu_Grup
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.FromArgb(255, 164, 1);
			this.BackgroundImageLayout = ImageLayout.None;
			this.Controls.Add(this.bSB_Auto);
			this.Controls.Add(this.bSB_On);
			this.Controls.Add(this.bSB_Off);
			this.Controls.Add(this.lSB);
			this.Controls.Add(this.bSub_E);
			this.Controls.Add(this.bAdd_E);
			this.Controls.Add(this.pBottom);
			this.Controls.Add(this.grupos);
			this.Controls.Add(this.bMute_On);
			this.Controls.Add(this.bMute_Off);
			this.Controls.Add(this.bDel);
			this.Controls.Add(this.bAdd);
			this.Controls.Add(this.mOpcions);
			this.Controls.Add(this.pOpcions);
			this.Controls.Add(this.sGain);
			this.Controls.Add(this.pGain);
			this.DoubleBuffered = true;
			this.Name = "DSP_Menu_Grup";
			this.Size = new Size(297, 445);
			((ISupportInitialize)this.datosGrupos).EndInit();
			((ISupportInitialize)this.tablaGrupos).EndInit();
			((ISupportInitialize)this.grupos).EndInit();
			((ISupportInitialize)this.bSB_Auto).EndInit();
			((ISupportInitialize)this.bSB_On).EndInit();
			((ISupportInitialize)this.bSB_Off).EndInit();
			((ISupportInitialize)this.bSub_E).EndInit();
			((ISupportInitialize)this.bAdd_E).EndInit();
			((ISupportInitialize)this.bMute_On).EndInit();
			((ISupportInitialize)this.bMute_Off).EndInit();
			((ISupportInitialize)this.bDel).EndInit();
			((ISupportInitialize)this.bAdd).EndInit();
			((ISupportInitialize)this.pBottom).EndInit();
			((ISupportInitialize)this.mOpcions).EndInit();
			((ISupportInitialize)this.pOpcions).EndInit();
			((ISupportInitialize)this.sGain).EndInit();
			((ISupportInitialize)this.pGain).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
