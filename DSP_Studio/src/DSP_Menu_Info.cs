using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
	/// <summary>
	/// EDITAR panel of the side menu. For the focused unit it shows the EQ, presets, gain, limiter,
	/// delay and polarity controls: the V1 set for a NET unit, the V2 set and the level meters for
	/// the others. The controls send their own changes (Control_Vars_Editor or
	/// Control_Vars_EditorV2) to the selected units; this panel only feeds them the unit's values.
	/// </summary>
	public class DSP_Menu_Info : UserControl
	{
		public Configuracion config;
		public Cajas cajas;

		public DSP_FullEQ fullEQ;
		public DSP_FullEQV2 fullEQV2;

		/// <summary>
		/// 0 shows nothing, 1 the V1 controls and 2 the V2 controls with the meters.
		/// </summary>
		private int m_Modo = 0;

		private IContainer components;
		private ToolTip ttMenu;
		private Timer tVumetros;
		private Label lInfo;
		private Button bMemorias;
		private ContextMenuStrip mMemorias;

		private Equalizer eEQ;
		private Ctrl_Presets cPresets;
		private Ctrl_Gain cGain;
		private Ctrl_Limiter cLimiter;
		private Ctrl_Delay cDelay;
		private Ctrl_Polarity cPolarity;

		private EqualizerV2 eEQV2;
		private Ctrl_PresetsV2 cPresetsV2;
		private Ctrl_GainV2 cGainV2;
		private Ctrl_LimiterV2 cLimiterV2;
		private Ctrl_DelayV2 cDelayV2;
		private Ctrl_PolarityV2 cPolarityV2;
		private Ctrl_IN cIN;
		private Ctrl_OUT3 cOUT3;
		private Ctrl_GAINR3 cGAINR3;

		private Control[] setV1;
		private Control[] setV2;

		public DSP_Menu_Info()
		{
			config = null;
			cajas = null;
			this.InitializeComponent();
			// The preset lists read eq.Preset when they paint, so they get their EQ at once.
			this.cPresets.eq = this.eEQ;
			this.cPresetsV2.eq = this.eEQV2;
			this.Modo(0);
		}

		public void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
		{
			this.config = _config;
			this.cajas = _cajas;
			this.fullEQ = null;
			this.fullEQV2 = null;
			this.eEQ.Set_Globals(ref this.config, ref this.cajas);
			this.cPresets.Set_Globals(ref this.config, ref this.cajas);
			this.cGain.Set_Globals(ref this.config, ref this.cajas);
			this.cLimiter.Set_Globals(ref this.config, ref this.cajas);
			this.cDelay.Set_Globals(ref this.config, ref this.cajas);
			this.cPolarity.Set_Globals(ref this.config, ref this.cajas);
			this.eEQV2.Set_Globals(ref this.config, ref this.cajas);
			this.cPresetsV2.Set_Globals(ref this.config, ref this.cajas);
			this.cGainV2.Set_Globals(ref this.config, ref this.cajas);
			this.cLimiterV2.Set_Globals(ref this.config, ref this.cajas);
			this.cDelayV2.Set_Globals(ref this.config, ref this.cajas);
			this.cPolarityV2.Set_Globals(ref this.config, ref this.cajas);
			this.Localize();
		}

		public void Localize()
		{
			if (this.config == null)
			{
				return;
			}
			this.cDelay.Title = this.config.Localize.Text("DELAY");
			this.cDelay.TextMet = this.config.Localize.Text("Metros");
			this.cDelay.TextMil = this.config.Localize.Text("mSeg");
			this.ttMenu.SetToolTip(this.cIN, this.config.Localize.Text("Entrada"));
			this.ttMenu.SetToolTip(this.cOUT3, this.config.Localize.Text("Salidas"));
			this.ttMenu.SetToolTip(this.cGAINR3, this.config.Localize.Text("Reducción de ganancia"));
			this.bMemorias.Text = this.config.Localize.Text("Memorias");
			this.mMemorias.Items.Clear();
			this.mMemorias.Items.Add(this.config.Localize.Text("Grabar memoria"), null, new EventHandler(this.mGrabar_Click));
			this.mMemorias.Items.Add(this.config.Localize.Text("Gestionar memorias"), null, new EventHandler(this.mGestionar_Click));
			this.mMemorias.Items.Add(this.config.Localize.Text("Actualizar memoria"), null, new EventHandler(this.mActualizar_Click));
			this.mMemorias.Items.Add(this.config.Localize.Text("Libreria"), null, new EventHandler(this.mLibreria_Click));
		}

		/// <summary>
		/// The memories of the focused unit, once they are read from it: save the current settings
		/// into one, manage them, update the loaded one (NET2) and the library (V2 memories).
		/// </summary>
		private void bMemorias_Click(object sender, EventArgs e)
		{
			Cajas.Caja c = this.cajas.cajas[this.cajas.Focus];
			bool leidas = (c.MemoriasLeidas && c.Hardware_ID != "0");
			this.mMemorias.Items[0].Enabled = this.mMemorias.Items[1].Enabled = leidas;
			this.mMemorias.Items[2].Enabled = (leidas && this.m_Modo == 2 && c.MemoriaSeleccionada > 0);
			this.mMemorias.Items[3].Enabled = (leidas && this.m_Modo == 2);
			this.mMemorias.Show(this.bMemorias, 0, this.bMemorias.Height);
		}

		private void mGrabar_Click(object sender, EventArgs e)
		{
			new DSP_Gestion_Memorias(ref this.config, ref this.cajas, this.cajas.Focus, false, true, false, false).ShowDialog();
			this.Iniciar_Datos();
		}

		private void mGestionar_Click(object sender, EventArgs e)
		{
			new DSP_Gestion_Memorias(ref this.config, ref this.cajas, this.cajas.Focus, false, false, false, false).ShowDialog();
			this.Iniciar_Datos();
		}

		/// <summary>
		/// The memory loaded on the unit takes the edited settings.
		/// </summary>
		private void mActualizar_Click(object sender, EventArgs e)
		{
			Cajas.Caja c = this.cajas.cajas[this.cajas.Focus];
			Cajas.SetsEQ s = (Cajas.SetsEQ)c.MemoriaEdit.Sets.Clone();
			s.Name = c.Memorias[c.MemoriaSeleccionada - 1].Sets.Name;
			c.Memorias[c.MemoriaSeleccionada - 1].Sets = s;
			new DSP_Update_MemoriaV2_BG(ref this.config, ref this.cajas, this.cajas.Focus, c.MemoriaSeleccionada - 1, this.eEQV2, s.Name).ShowDialog();
			this.Iniciar_Datos();
		}

		/// <summary>
		/// A library memory picked goes to the focused unit's settings: its EQ, and unless "Solo
		/// EQ" its gain, limiter, delay and polarity, as the panel's controls send them.
		/// </summary>
		private void mLibreria_Click(object sender, EventArgs e)
		{
			DSP_Lib dlgLib = new DSP_Lib(ref this.config, ref this.cajas);
			dlgLib.ShowDialog();
			if (dlgLib.Cancel)
			{
				return;
			}
			Cajas.SetsEQ s = dlgLib.Seleccionado;
			for (int n = 0; n < Cajas.SetsEQ.MAX_SETS_EQV2; n++)
			{
				this.eEQV2.eq[n] = (Cajas.SetEQV2)s.SetsV2[n].Clone();
			}
			this.cajas.Control_Vars_EditorV2(Cajas.idVars.EQ, this.eEQV2);
			if (!dlgLib.EQ_Only)
			{
				this.cajas.Control_Vars_EditorV2(Cajas.idVars.GainLow, (float)s.GainLow);
				this.cajas.Control_Vars_EditorV2(Cajas.idVars.LimiterLow, (float)s.LimiterLow);
				this.cajas.Control_Vars_EditorV2(Cajas.idVars.Delay, Cajas.V2_Convertir_Delay_mts_a_ms(s.Delay_mts), s.Delay_mts);
				this.cajas.Control_Vars_EditorV2(Cajas.idVars.Polatiry, s.Polarity, 0);
			}
			this.Iniciar_Datos();
		}

		/// <summary>
		/// Shows the control set of the mode; callers pick it from the focused unit's driver.
		/// </summary>
		public void Modo(int _modo)
		{
			this.m_Modo = _modo;
			this.SuspendLayout();
			foreach (Control c in this.setV1)
			{
				c.Visible = (_modo == 1);
			}
			foreach (Control c in this.setV2)
			{
				c.Visible = (_modo == 2);
			}
			this.bMemorias.Visible = (_modo != 0);
			this.ResumeLayout();
		}

		/// <summary>
		/// Shows which unit is edited and its link, and the control set for its driver, without
		/// loading its values (Workplace calls it while the unit's memories are still unread).
		/// </summary>
		public void Actualizar_Links()
		{
			if (this.cajas == null || this.cajas.Focus < 0)
			{
				this.lInfo.Text = "";
				this.Modo(0);
				return;
			}
			Cajas.Caja c = this.cajas.cajas[this.cajas.Focus];
			this.lInfo.Text = c.Name + "  " + (c.Hardware_ID == "0" ? "" : c.Hardware_ID) + (c.Link == -1 ? "" : "  Link (" + c.Link.ToString() + ")");
			this.Modo(c.Driver == "NET" ? 1 : 2);
		}

		/// <summary>
		/// Loads the focused unit's edit memory into the controls. Nothing is sent: the setters
		/// used here only draw, and the V2 delay sends only once IsReady is back.
		/// </summary>
		public void Iniciar_Datos()
		{
			if (!(this.fullEQ == null))
			{
				this.fullEQ.Actualizar();
			}
			if (!(this.fullEQV2 == null))
			{
				this.fullEQV2.Actualizar();
			}
			this.Actualizar_Links();
			if (this.m_Modo == 0)
			{
				return;
			}
			Cajas.SetsEQ s = this.cajas.cajas[this.cajas.Focus].MemoriaEdit.Sets;
			this.SuspendLayout();
			if (this.m_Modo == 1)
			{
				for (int n = 0; n < Cajas.SetsEQ.MAX_SETS_EQ; n++)
				{
					this.eEQ.eq[n] = (Cajas.SetEQ)s.Sets[n].Clone();
				}
				this.eEQ.Grafica(this.eEQ.Fs);
				this.eEQ.Invalidate();
				this.cPresets.Sets(ref this.eEQ, s.Preset);
				this.cGain.GainL = s.GainLow;
				this.cGain.GainH = s.GainHigh;
				this.cGain.MuteL = (s.GainMuteLow == 1);
				this.cGain.MuteH = (s.GainMuteHigh == 1);
				this.cLimiter.LimiterL = s.LimiterLow;
				this.cLimiter.LimiterH = s.LimiterHigh;
				this.cDelay.Position = (int)s.Delay;
				this.cPolarity.Positive = (s.Polarity == 1);
			}
			else
			{
				for (int n = 0; n < Cajas.SetsEQ.MAX_SETS_EQV2; n++)
				{
					this.eEQV2.eq[n] = (Cajas.SetEQV2)s.SetsV2[n].Clone();
				}
				this.eEQV2.Actualitzar();
				this.cPresetsV2.Sets(ref this.eEQV2, s.Preset);
				this.cGainV2.Gain = s.GainLowV2;
				this.cGainV2.Mute = (s.GainMuteLow == 1);
				this.cLimiterV2.Limiter = s.LimiterLowV2;
				this.cDelayV2.IsReady = false;
				this.cDelayV2.MilisRaw = s.Delay_ms;
				this.cDelayV2.IsReady = true;
				this.cPolarityV2.Positive = (s.Polarity == 1);
				this.tVumetros_Tick(this, null);
			}
			this.Invalidate(true);
			this.ResumeLayout();
		}

		/// <summary>
		/// The meters follow what Refresh_NETV2 copies from Driver_NET2 (Signal, Output1..3,
		/// GainReduction1..3) into the focused unit.
		/// </summary>
		private void tVumetros_Tick(object sender, EventArgs e)
		{
			if (this.m_Modo != 2 || this.cajas == null || this.cajas.Focus < 0)
			{
				return;
			}
			Cajas.Caja c = this.cajas.cajas[this.cajas.Focus];
			this.cIN.Value = c.Signal;
			this.cOUT3.SetValues(c.Output1, c.Output2, c.Output3);
			this.cGAINR3.SetValues(c.GainReduction1, c.GainReduction2, c.GainReduction3);
		}

		/// <summary>
		/// While the full EQ window is open the panel is hidden, and cajas.FullEQ is set if the
		/// side menu is unfolded (its menu area has a width), so Ctrl_Slider_Main folds it until
		/// the window closes; the panel then shows the values the window edited.
		/// </summary>
		public void DSP_FullEQ_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.Visible = true;
			this.cajas.FullEQ = false;
			this.Iniciar_Datos();
		}

		public void eEQ_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (this.fullEQ == null || !this.fullEQ.Actiu)
			{
				this.fullEQ = new DSP_FullEQ(ref this.config, ref this.cajas);
				this.fullEQ.FormClosing += new FormClosingEventHandler(this.DSP_FullEQ_FormClosing);
			}
			this.cajas.FullEQ = (this.Parent.Width > 0);
			this.Visible = false;
			this.fullEQ.Actualizar();
			this.fullEQ.ShowDialog();
		}

		public void eEQV2_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (this.fullEQV2 == null || !this.fullEQV2.Actiu)
			{
				this.fullEQV2 = new DSP_FullEQV2(ref this.config, ref this.cajas);
				this.fullEQV2.FormClosing += new FormClosingEventHandler(this.DSP_FullEQ_FormClosing);
			}
			this.cajas.FullEQ = (this.Parent.Width > 0);
			this.Visible = false;
			this.fullEQV2.Actualizar();
			this.fullEQV2.ShowDialog();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both sets share the columns: EQ, presets, gain and limiter side by side (the V2 meters
		/// to their right), delay, polarity. The EQ is drawn at 2 px per dB to fit the panel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.ttMenu = new ToolTip(this.components);
			this.tVumetros = new Timer(this.components);
			this.lInfo = new Label();
			this.bMemorias = new Button();
			this.mMemorias = new ContextMenuStrip(this.components);
			this.eEQ = new Equalizer();
			this.cPresets = new Ctrl_Presets();
			this.cGain = new Ctrl_Gain();
			this.cLimiter = new Ctrl_Limiter();
			this.cDelay = new Ctrl_Delay();
			this.cPolarity = new Ctrl_Polarity();
			this.eEQV2 = new EqualizerV2();
			this.cPresetsV2 = new Ctrl_PresetsV2();
			this.cGainV2 = new Ctrl_GainV2();
			this.cLimiterV2 = new Ctrl_LimiterV2();
			this.cDelayV2 = new Ctrl_DelayV2();
			this.cPolarityV2 = new Ctrl_PolarityV2();
			this.cIN = new Ctrl_IN();
			this.cOUT3 = new Ctrl_OUT3();
			this.cGAINR3 = new Ctrl_GAINR3();
			this.SuspendLayout();
			this.lInfo.Font = new Font("Arial", 9f, FontStyle.Bold);
			this.lInfo.ForeColor = Color.FromArgb(51, 51, 51);
			this.lInfo.Location = new Point(4, 1);
			this.lInfo.Size = new Size(290, 16);
			this.bMemorias.Bounds = new Rectangle(216, 0, 80, 18);
			this.bMemorias.Font = new Font("Arial", 7f);
			this.bMemorias.Click += new EventHandler(this.bMemorias_Click);
			this.eEQ.EscalaY = 2;
			this.eEQ.Location = new Point(0, 18);
			this.eEQ.MouseDoubleClick += new MouseEventHandler(this.eEQ_MouseDoubleClick);
			this.eEQV2.EscalaY = 2;
			this.eEQV2.Location = new Point(0, 18);
			this.eEQV2.MouseDoubleClick += new MouseEventHandler(this.eEQV2_MouseDoubleClick);
			this.cPresets.Location = new Point(0, 92);
			this.cGain.Location = new Point(0, 155);
			this.cLimiter.Location = new Point(106, 155);
			this.cDelay.Location = new Point(0, 382);
			this.cPolarity.Location = new Point(0, 469);
			this.cPresetsV2.Location = new Point(0, 92);
			this.cIN.Bounds = new Rectangle(226, 92, 70, 111);
			this.cGainV2.Location = new Point(0, 205);
			this.cLimiterV2.Location = new Point(106, 205);
			this.cOUT3.Bounds = new Rectangle(214, 205, 82, 110);
			this.cGAINR3.Bounds = new Rectangle(214, 320, 82, 110);
			this.cDelayV2.Location = new Point(0, 432);
			this.cPolarityV2.Location = new Point(0, 517);
			this.tVumetros.Interval = 250;
			this.tVumetros.Enabled = true;
			this.tVumetros.Tick += new EventHandler(this.tVumetros_Tick);
			this.setV1 = new Control[] { this.eEQ, this.cPresets, this.cGain, this.cLimiter, this.cDelay, this.cPolarity };
			this.setV2 = new Control[] { this.eEQV2, this.cPresetsV2, this.cGainV2, this.cLimiterV2, this.cDelayV2, this.cPolarityV2, this.cIN, this.cOUT3, this.cGAINR3 };
			this.Controls.Add(this.bMemorias);
			this.Controls.Add(this.lInfo);
			this.Controls.AddRange(this.setV1);
			this.Controls.AddRange(this.setV2);
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.FromArgb(255, 164, 1);
			this.DoubleBuffered = true;
			this.Name = "DSP_Menu_Info";
			this.Size = new Size(297, 600);
			this.ResumeLayout(false);
		}
	}
}
