using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
	/// <summary>
	/// DISEÑO panel of the side menu. It lists the units the network detection found (cajasDetect,
	/// filled by Control_V2) and the models of cabinets.models, and holds the buttons that add them
	/// to the project, remove the selected units, arm link mode (ModoLink) and give or take a
	/// detected unit's address (ModoLinkIP 1 and 2). The clicks on the workplace do the rest.
	/// </summary>
	public class DSP_Menu_Layout : UserControl
	{
		private Configuracion config;
		private Cajas cajas;

		private SolidBrush sbTitle;
		private SolidBrush sbCell_S;
		private SolidBrush sbCell_N;
		private Font ftitle;
		private Font fcell;
		private Bitmap img_ms;

		/// <summary>
		/// The cajasDetect slot shown on each row of lDetect and the model id on each row of
		/// lModelos. The detect rows are rebuilt only when the slots or their addresses change.
		/// </summary>
		private int[] ldetect = new int[0];
		private string sdetect = "";
		private string[] lmodelos = new string[0];

		private IContainer components;
		private PictureBox pDetect;
		private PictureBox mDetect;
		private DataGridView lDetect;
		private PictureBox pModelos;
		private PictureBox mModelos;
		private DataGridView lModelos;
		private PictureBox pBottom;
		private Ctrl_IconButton bDetect;
		private Ctrl_IconButton bAdd_D;
		private Ctrl_IconButtonSwitch bAssign;
		private Ctrl_IconButtonSwitch bUnassign;
		private Ctrl_IconButton bAdd;
		private Ctrl_IconButton bSub;
		private Ctrl_IconButtonSwitch bLink;
		private Ctrl_IconButtonSwitch bUnlink;
		private ToolTip ttMenu;
		private Timer tDetect;

		public DSP_Menu_Layout()
		{
			config = null;
			cajas = null;
			this.ftitle = new Font("Arial", 10f, FontStyle.Bold);
			this.fcell = new Font("Arial", 8f);
			this.sbTitle = new SolidBrush(Color.FromArgb(51, 51, 51));
			this.sbCell_S = new SolidBrush(Color.Orange);
			this.sbCell_N = new SolidBrush(Color.White);
			this.img_ms = global::DSP_Studio.Properties.Resources.Product_cell;
			this.InitializeComponent();
		}

		public void Localize()
		{
			if (!(this.config == null))
			{
				this.SuspendLayout();
				this.ttMenu.SetToolTip(this.bDetect, this.config.Localize.Text("Detectar equipos"));
				this.ttMenu.SetToolTip(this.bAdd_D, this.config.Localize.Text("Añadir el equipo detectado al proyecto"));
				this.ttMenu.SetToolTip(this.bAssign, this.config.Localize.Text("Asignar el equipo detectado"));
				this.ttMenu.SetToolTip(this.bUnassign, this.config.Localize.Text("Quitar el equipo asignado"));
				this.ttMenu.SetToolTip(this.bAdd, this.config.Localize.Text("Añadir el modelo al proyecto"));
				this.ttMenu.SetToolTip(this.bSub, this.config.Localize.Text("Eliminar los seleccionados"));
				this.ttMenu.SetToolTip(this.bLink, this.config.Localize.Text("Unir"));
				this.ttMenu.SetToolTip(this.bUnlink, this.config.Localize.Text("Separar"));
				this.ResumeLayout(false);
			}
		}

		public void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
		{
			this.config = _config;
			this.cajas = _cajas;
			this.Iniciar_Datos();
			this.Localize();
		}

		/// <summary>
		/// Fills the model list from the loaded models (ids "?" and "*" are not models), then the
		/// detect list and the buttons.
		/// </summary>
		public void Iniciar_Datos()
		{
			if (this.cajas == null)
			{
				return;
			}
			this.SuspendLayout();
			this.lmodelos = new string[0];
			this.lModelos.Rows.Clear();
			for (int m = 0; m < this.cajas.Modelos_Max; m++)
			{
				string id = this.cajas.modelos[m].Id;
				if (id != "?" && id != "*")
				{
					Array.Resize<string>(ref this.lmodelos, this.lmodelos.Length + 1);
					this.lmodelos[this.lmodelos.Length - 1] = id;
					this.lModelos.Rows.Add(id);
				}
			}
			this.sdetect = null;
			this.Update_Detect();
			this.Update_Botons();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Forgets what was detected and listens again, so every unit announcing itself fills a
		/// cajasDetect slot anew (Control_V2 skips the ones the project already has).
		/// </summary>
		public void Remote_Start_Detect()
		{
			for (int d = 0; d < this.cajas.cajasDetect.Length; d++)
			{
				this.cajas.cajasDetect[d].Hardware_ID = "0";
			}
			this.cajas.V2_Control.Reset_Buscar();
			this.cajas.V2_Control.Start_Buscar();
			this.Update_Detect();
		}

		/// <summary>
		/// Lists the used cajasDetect slots, one row per address, keeping the chosen address chosen.
		/// </summary>
		private void Update_Detect()
		{
			string s = "";
			for (int d = 0; d < this.cajas.cajasDetect.Length; d++)
			{
				if (this.cajas.cajasDetect[d].Hardware_ID != "0")
				{
					s += d + "=" + this.cajas.cajasDetect[d].Hardware_ID + ";";
				}
			}
			if (s == this.sdetect)
			{
				return;
			}
			this.sdetect = s;
			string ip = this.Detect_IP();
			this.ldetect = new int[0];
			this.lDetect.Rows.Clear();
			string vistos = ";";
			for (int d = 0; d < this.cajas.cajasDetect.Length; d++)
			{
				Cajas.Caja c = this.cajas.cajasDetect[d];
				if (c.Hardware_ID != "0" && !vistos.Contains(";" + c.Hardware_ID + ";"))
				{
					vistos += c.Hardware_ID + ";";
					Array.Resize<int>(ref this.ldetect, this.ldetect.Length + 1);
					this.ldetect[this.ldetect.Length - 1] = d;
					this.lDetect.Rows.Add(c.Hardware_ID);
				}
			}
			this.lDetect.ClearSelection();
			for (int r = 0; r < this.ldetect.Length; r++)
			{
				if (this.cajas.cajasDetect[this.ldetect[r]].Hardware_ID == ip)
				{
					this.lDetect.CurrentCell = this.lDetect.Rows[r].Cells[0];
					this.lDetect.Rows[r].Selected = true;
				}
			}
			this.pDetect.Invalidate();
		}

		/// <summary>
		/// The switches follow the modes, which the workplace ends by itself after a click.
		/// </summary>
		public void Update_Botons()
		{
			Estado(this.bAssign, this.cajas.ModoLinkIP == 1);
			Estado(this.bUnassign, this.cajas.ModoLinkIP == 2);
			Estado(this.bLink, this.cajas.ModoLink > 0);
			Estado(this.bUnlink, this.cajas.ModoLink == 0);
		}

		private static void Estado(Ctrl_IconButtonSwitch _b, bool _on)
		{
			if (_b.OnOff != _on)
			{
				_b.OnOff = _on;
			}
		}

		private void tDetect_Tick(object sender, EventArgs e)
		{
			if (this.cajas != null)
			{
				this.Update_Detect();
				this.Update_Botons();
			}
		}

		/// <summary>
		/// The cajasDetect slot of the chosen row, or -1.
		/// </summary>
		private int Detect_Sel()
		{
			if (this.lDetect.SelectedRows.Count == 0 || this.lDetect.SelectedRows[0].Index >= this.ldetect.Length)
			{
				return -1;
			}
			return this.ldetect[this.lDetect.SelectedRows[0].Index];
		}

		private string Detect_IP()
		{
			int d = this.Detect_Sel();
			return (d < 0) ? "" : this.cajas.cajasDetect[d].Hardware_ID;
		}

		private void pTitle_Paint(object sender, PaintEventArgs e)
		{
			string text = this.config.Localize.Text((sender == this.pDetect) ? "EQUIPOS DETECTADOS" : "MODELOS");
			if (!string.IsNullOrEmpty(text))
			{
				if (sender == this.pDetect)
				{
					text += " (" + this.ldetect.Length + ")";
				}
				e.Graphics.DrawString(text, this.ftitle, this.sbTitle, 4f, 2f);
			}
		}

		private void bDetect_Paint(object sender, PaintEventArgs e)
		{
			string text = this.config.Localize.Text("DETECTAR");
			SizeF sz = e.Graphics.MeasureString(text, this.ftitle);
			e.Graphics.DrawString(text, this.ftitle, this.sbCell_N, (this.bDetect.Width - sz.Width) / 2, (this.bDetect.Height - sz.Height) / 2);
		}

		/// <summary>
		/// Rows are painted by hand on the cell image, as in the groups list: a detected unit shows
		/// its model name and address with serial number, a model its name and id.
		/// </summary>
		private void lista_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			e.Handled = true;
			if (e.RowIndex < 0)
			{
				return;
			}
			Rectangle cellBounds = e.CellBounds;
			SolidBrush solidBrush = ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected) ? this.sbCell_S : this.sbCell_N;
			e.Graphics.DrawImage(this.img_ms, cellBounds.Left, cellBounds.Top, cellBounds.Width, cellBounds.Height);
			string name, detail;
			if (sender == this.lDetect)
			{
				Cajas.Caja c = this.cajas.cajasDetect[this.ldetect[e.RowIndex]];
				name = this.cajas.Modelo_Nombre(c.HardwareModelo);
				if (name == "?")
				{
					name = c.HardwareModelo;
				}
				detail = c.Hardware_ID + "   SN " + c.SN;
			}
			else
			{
				name = this.cajas.Modelo_Nombre(this.lmodelos[e.RowIndex]);
				detail = this.lmodelos[e.RowIndex] + "   " + this.cajas.Modelo_Driver(this.lmodelos[e.RowIndex]);
			}
			e.Graphics.DrawString(name, this.fcell, solidBrush, (float)(cellBounds.Left + 8), (float)(cellBounds.Top + 4), StringFormat.GenericDefault);
			e.Graphics.DrawString(detail, this.fcell, solidBrush, (float)(cellBounds.Left + 8), (float)(cellBounds.Top + 20), StringFormat.GenericDefault);
		}

		private void bDetect_Click(object sender, EventArgs e)
		{
			this.Remote_Start_Detect();
		}

		/// <summary>
		/// The chosen detected unit becomes a tile of the model it announced. A unit that does not
		/// answer the ping yet is refused by Add_Detect_In_Project.
		/// </summary>
		private void bAdd_D_Click(object sender, EventArgs e)
		{
			int d = this.Detect_Sel();
			if (d < 0)
			{
				MessageBox.Show(this.config.Localize.Text("Seleccione un equipo de la lista de detectados"), this.config.Localize.Text("¡Atención!"));
				return;
			}
			Cajas.Caja c = this.cajas.cajasDetect[d];
			if (!this.cajas.Add_Detect_In_Project(c.Hardware_ID, c.HardwareModelo, this.cajas.Tab, c.SN, c.FirmwareVersion, c.MAC, c.ProcVersion))
			{
				MessageBox.Show(this.config.Localize.Text("El equipo aún no responde, inténtelo de nuevo"), this.config.Localize.Text("¡Atención!"));
			}
			else this.config.modificado = true;
			this.Update_Detect();
		}

		/// <summary>
		/// Arms hardware assign mode for the chosen detected unit: the next click on a tile of the
		/// same model with no address gives it the address (Workplace). A second press disarms it.
		/// </summary>
		private void bAssign_Click(object sender, EventArgs e)
		{
			if (this.cajas.ModoLinkIP == 1)
			{
				this.cajas.ModoLinkIP = -1;
				this.cajas.ModoLinkIP_Select = "";
			}
			else
			{
				string ip = this.Detect_IP();
				if (ip == "")
				{
					MessageBox.Show(this.config.Localize.Text("Seleccione un equipo de la lista de detectados"), this.config.Localize.Text("¡Atención!"));
					return;
				}
				this.cajas.ModoLink = -1;
				this.cajas.ModoLinkIP = 1;
				this.cajas.ModoLinkIP_Select = ip;
			}
			this.Update_Botons();
		}

		/// <summary>
		/// Arms hardware unassign mode: the next click on a tile with an address takes it away.
		/// </summary>
		private void bUnassign_Click(object sender, EventArgs e)
		{
			if (this.cajas.ModoLinkIP == 2)
			{
				this.cajas.ModoLinkIP = -1;
			}
			else
			{
				this.cajas.ModoLink = -1;
				this.cajas.ModoLinkIP = 2;
			}
			this.cajas.ModoLinkIP_Select = "";
			this.Update_Botons();
		}

		private void bAdd_Click(object sender, EventArgs e)
		{
			if (this.lModelos.SelectedRows.Count == 0)
			{
				MessageBox.Show(this.config.Localize.Text("Seleccione un modelo de la lista"), this.config.Localize.Text("¡Atención!"));
				return;
			}
			this.cajas.Add_In_Project(this.lmodelos[this.lModelos.SelectedRows[0].Index], "0", this.cajas.Tab);
			this.config.modificado = true;
		}

		/// <summary>
		/// Sub_In_Project frees the selected slots; their selection (which a unit added later in
		/// the slot would keep) and the focus go with them.
		/// </summary>
		private void bSub_Click(object sender, EventArgs e)
		{
			int[] sel = this.cajas.Selected(true, false);
			this.cajas.Sub_In_Project();
			for (int i = 0; i < sel.Length; i++)
			{
				this.cajas.cajas[sel[i]].Select = 0;
			}
			this.cajas.UnSelectAll(true);
			this.cajas.Clear = true;
			this.config.modificado = true;
		}

		/// <summary>
		/// 999666 arms link mode: the first tile clicked is the source, each later tile of its
		/// model joins its link and takes its memories (Workplace). The selection is cleared
		/// first, because the workplace ends the mode when the pick leaves more than one tile
		/// selected. A second press disarms it.
		/// </summary>
		private void bLink_Click(object sender, EventArgs e)
		{
			this.cajas.ModoLinkIP = -1;
			this.cajas.ModoLinkModel = "";
			if (this.cajas.ModoLink > 0)
			{
				this.cajas.ModoLink = -1;
			}
			else
			{
				this.cajas.UnSelectAll(true);
				this.cajas.ModoLink = 999666;
			}
			this.Update_Botons();
		}

		/// <summary>
		/// 0 arms unlink mode: the next tile clicked leaves its link.
		/// </summary>
		private void bUnlink_Click(object sender, EventArgs e)
		{
			this.cajas.ModoLinkIP = -1;
			this.cajas.ModoLink = (this.cajas.ModoLink == 0) ? -1 : 0;
			this.Update_Botons();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private static DataGridView Lista(string _name, int _y, int _h)
		{
			DataGridView l = new DataGridView();
			l.AllowUserToAddRows = false;
			l.AllowUserToDeleteRows = false;
			l.AllowUserToResizeColumns = false;
			l.AllowUserToResizeRows = false;
			l.BackgroundColor = Color.FromArgb(63, 63, 63);
			l.BorderStyle = BorderStyle.None;
			l.CellBorderStyle = DataGridViewCellBorderStyle.None;
			l.ColumnHeadersVisible = false;
			l.Columns.Add(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, ReadOnly = true });
			l.Dock = DockStyle.Top;
			l.Location = new Point(0, _y);
			l.MultiSelect = false;
			l.Name = _name;
			l.ReadOnly = true;
			l.RowHeadersVisible = false;
			l.RowTemplate.Height = 39;
			l.ScrollBars = ScrollBars.Vertical;
			l.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			l.Size = new Size(297, _h);
			return l;
		}

		private Ctrl_IconButton Boton(string _name, int _x, int _y, Bitmap _img, Bitmap _over, Bitmap _off, EventHandler _click)
		{
			Ctrl_IconButton b = new Ctrl_IconButton(this.components);
			b.BackColor = Color.FromArgb(63, 63, 63);
			b.BackgroundImageLayout = ImageLayout.None;
			b.Image = _img;
			b.Img = _img;
			b.Img_Over = _over;
			b.Img_Disabled = _off;
			b.Location = new Point(_x, _y);
			b.Margin = new Padding(0);
			b.Name = _name;
			b.Size = _img.Size;
			b.TabStop = false;
			b.Click += _click;
			return b;
		}

		private Ctrl_IconButtonSwitch Switch(string _name, int _x, int _y, Bitmap _img, Bitmap _over, Bitmap _on, Bitmap _off, EventHandler _click)
		{
			Ctrl_IconButtonSwitch b = new Ctrl_IconButtonSwitch(this.components);
			b.BackColor = Color.FromArgb(63, 63, 63);
			b.BackgroundImageLayout = ImageLayout.None;
			b.Image = _img;
			b.Img_0 = _img;
			b.Img_0_Over = _over;
			b.Img_1 = _on;
			b.Img_1_Over = _over;
			b.Img_Disabled = _off;
			b.Location = new Point(_x, _y);
			b.Margin = new Padding(0);
			b.Name = _name;
			b.OnOff = false;
			b.Size = new Size(26, 25);
			b.TabStop = false;
			b.Click += _click;
			return b;
		}

		private static PictureBox Barra(string _name, int _y, int _h, Color _color)
		{
			PictureBox p = new PictureBox();
			p.BackColor = _color;
			p.Dock = DockStyle.Top;
			p.Location = new Point(0, _y);
			p.Name = _name;
			p.Size = new Size(297, _h);
			p.TabStop = false;
			return p;
		}

		/// <summary>
		/// Same colours, sizes and cell image as DSP_Menu_Grup: light title bars, dark button bars
		/// and 39 px rows. From the top: detected units (title, detect/add/assign/unassign bar,
		/// list), then models (title, add/remove/link/unlink bar, list).
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.ttMenu = new ToolTip(this.components);
			this.tDetect = new Timer(this.components);
			Color cTitle = Color.FromArgb(200, 200, 200);
			Color cBar = Color.FromArgb(63, 63, 63);
			this.pDetect = Barra("pDetect", 0, 21, cTitle);
			this.mDetect = Barra("mDetect", 21, 52, cBar);
			this.lDetect = Lista("lDetect", 73, 195);
			this.pModelos = Barra("pModelos", 268, 21, cTitle);
			this.mModelos = Barra("mModelos", 289, 31, cBar);
			this.lModelos = Lista("lModelos", 320, 117);
			this.pBottom = Barra("pBottom", 437, 21, cTitle);
			this.bDetect = Boton("bDetect", 5, 24, global::DSP_Studio.Properties.Resources.Detect_normal, global::DSP_Studio.Properties.Resources.Detect_over, global::DSP_Studio.Properties.Resources.Detect_off, new EventHandler(this.bDetect_Click));
			this.bAdd_D = Boton("bAdd_D", 187, 34, global::DSP_Studio.Properties.Resources.Add_to_grup_normal, global::DSP_Studio.Properties.Resources.Add_to_grup_cover, global::DSP_Studio.Properties.Resources.Add_to_grup_off, new EventHandler(this.bAdd_D_Click));
			this.bAssign = Switch("bAssign", 213, 34, global::DSP_Studio.Properties.Resources.Assign_IP_normal, global::DSP_Studio.Properties.Resources.Assign_IP_over, global::DSP_Studio.Properties.Resources.Assign_IP_click, global::DSP_Studio.Properties.Resources.Assign_IP_off, new EventHandler(this.bAssign_Click));
			this.bUnassign = Switch("bUnassign", 239, 34, global::DSP_Studio.Properties.Resources.Remove_IP_normal, global::DSP_Studio.Properties.Resources.Remove_IP_over, global::DSP_Studio.Properties.Resources.Remove_IP_click, global::DSP_Studio.Properties.Resources.Remove_IP_off, new EventHandler(this.bUnassign_Click));
			this.bAdd = Boton("bAdd", 5, 292, global::DSP_Studio.Properties.Resources.Add_to_grup_normal, global::DSP_Studio.Properties.Resources.Add_to_grup_cover, global::DSP_Studio.Properties.Resources.Add_to_grup_off, new EventHandler(this.bAdd_Click));
			this.bSub = Boton("bSub", 31, 292, global::DSP_Studio.Properties.Resources.Remove_from_grup_normal, global::DSP_Studio.Properties.Resources.Remove_from_grup_over, global::DSP_Studio.Properties.Resources.Remove_from_grup_off, new EventHandler(this.bSub_Click));
			this.bLink = Switch("bLink", 213, 292, global::DSP_Studio.Properties.Resources.Add_to_link_normal, global::DSP_Studio.Properties.Resources.Add_to_link_over, global::DSP_Studio.Properties.Resources.Add_to_link_click, global::DSP_Studio.Properties.Resources.Add_to_link_off, new EventHandler(this.bLink_Click));
			this.bUnlink = Switch("bUnlink", 239, 292, global::DSP_Studio.Properties.Resources.Remove_link_normal, global::DSP_Studio.Properties.Resources.Remove_link_over, global::DSP_Studio.Properties.Resources.Remove_link_click, global::DSP_Studio.Properties.Resources.Remove_link_off, new EventHandler(this.bUnlink_Click));
			this.SuspendLayout();
			this.pDetect.Paint += new PaintEventHandler(this.pTitle_Paint);
			this.pModelos.Paint += new PaintEventHandler(this.pTitle_Paint);
			this.bDetect.Paint += new PaintEventHandler(this.bDetect_Paint);
			this.lDetect.CellPainting += new DataGridViewCellPaintingEventHandler(this.lista_CellPainting);
			this.lModelos.CellPainting += new DataGridViewCellPaintingEventHandler(this.lista_CellPainting);
			this.lDetect.CellDoubleClick += new DataGridViewCellEventHandler((s, e) => this.bAdd_D_Click(s, e));
			this.lModelos.CellDoubleClick += new DataGridViewCellEventHandler((s, e) => this.bAdd_Click(s, e));
			this.tDetect.Interval = 500;
			this.tDetect.Tick += new EventHandler(this.tDetect_Tick);
			this.tDetect.Enabled = true;
			// 
			// DSP_Menu_Layout
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.FromArgb(255, 164, 1);
			this.BackgroundImageLayout = ImageLayout.None;
			this.Controls.Add(this.bDetect);
			this.Controls.Add(this.bAdd_D);
			this.Controls.Add(this.bAssign);
			this.Controls.Add(this.bUnassign);
			this.Controls.Add(this.bAdd);
			this.Controls.Add(this.bSub);
			this.Controls.Add(this.bLink);
			this.Controls.Add(this.bUnlink);
			this.Controls.Add(this.pBottom);
			this.Controls.Add(this.lModelos);
			this.Controls.Add(this.mModelos);
			this.Controls.Add(this.pModelos);
			this.Controls.Add(this.lDetect);
			this.Controls.Add(this.mDetect);
			this.Controls.Add(this.pDetect);
			this.DoubleBuffered = true;
			this.Name = "DSP_Menu_Layout";
			this.Size = new Size(297, 458);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
