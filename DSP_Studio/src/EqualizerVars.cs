/*
 * Edits one band of an Equalizer, eq.eq[Subset], using a filter-type list, an order list, numeric
 * boxes for gain, frequency and Q, and reset and bypass buttons. Set_Globals or Sets bind the
 * control to a band and copy its values into the widgets. Each widget handler writes its value
 * back to the band, then UpdateSets redraws the curve and passes the band to the Cajas editor. The
 * counter modosetup separates user edits from programmatic ones. Code that fills the widgets
 * raises it first, so the guarded handlers skip their write-back and UpdateSets skips its refresh
 * until the counter is back to zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
	public class EqualizerVars : UserControl
	{
		public Cajas cajas;
		public Configuracion config;
		public Equalizer eq;
		/// <summary>
		/// Depth of nested programmatic updates; zero means the next widget event came from the
		/// user.
		/// </summary>
		private int modosetup;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NumericUpDown gnFq;
		private System.Windows.Forms.NumericUpDown gnQ;
		private System.Windows.Forms.ToolTip ttBotones;
		private System.Windows.Forms.NumericUpDown gnG;
		private System.Windows.Forms.ComboBox orden;
		private System.Windows.Forms.ComboBox filtro;
		private System.Windows.Forms.Label lTitle;
		private Ctrl_IconButtonSwitch bMute;
		private Ctrl_IconButton bReset;
		
		/// <summary>
		/// Leaves config and cajas null, so Set_Globals must supply them before Localize or any
		/// band editing.
		/// </summary>
		public EqualizerVars()
		{
			config = null;
			cajas = null;
			InitializeComponent();
		}
		
		public EqualizerVars(ref Configuracion _config, ref Cajas _cajas)
		{
			config = _config;
			cajas = _cajas;
			// Starts raised so the initial widget values below are not treated as edits; eq is
			// still null anyway.
			modosetup = 1;
			eq = null;
			m_Subset = 0;
			
			InitializeComponent();
			
			// The AllPass entry is listed only when the configuration allows it; the item order
			// must match Equalizer.Filtro, because the handlers cast SelectedIndex straight to
			// that enum.
			if (config.allPass)
			{
				filtro.Items.Clear();
				filtro.Items.AddRange(
					new object[] { "PEQ",
					"Butterworth LP",
					"Butterworth HP",
					"Linkwitz-Riley LP",
					"Linkwitz-Riley HP",
					"Low Shelf",
					"High Shelf",
					"AllPass"});
			}
			else
			{
				filtro.Items.Clear();
				filtro.Items.AddRange(
					new object[] { "PEQ",
					"Butterworth LP",
					"Butterworth HP",
					"Linkwitz-Riley LP",
					"Linkwitz-Riley HP",
					"Low Shelf",
					"High Shelf"});
			}
		
			filtro.SelectedIndex = 0;
			orden.SelectedIndex = 0;
			
			gnFq.Value = 1000;
			gnG.Value = 0;
			gnQ.Value = 0.5m;
			
			// Drops the guard before UpdateSets, which with eq still null only resets the counter.
			modosetup = 0;
			UpdateSets();
		}
		
		// Nos pasan la conf, las cajas y el EQ. Actualizamos nuestros Parametros y los de la interface //
		public void Set_Globals(ref Configuracion _config, ref Cajas _cajas, ref Equalizer _eq, int _subset)
		{
			config = _config;
			cajas = _cajas;
			
			if (config.allPass)
			{
				filtro.Items.Clear();
				filtro.Items.AddRange(
					new object[] { "PEQ",
					"Butterworth LP",
					"Butterworth HP",
					"Linkwitz-Riley LP",
					"Linkwitz-Riley HP",
					"Low Shelf",
					"High Shelf",
					"AllPass"});
			}
			else
			{
				filtro.Items.Clear();
				filtro.Items.AddRange(
					new object[] { "PEQ",
					"Butterworth LP",
					"Butterworth HP",
					"Linkwitz-Riley LP",
					"Linkwitz-Riley HP",
					"Low Shelf",
					"High Shelf"});
			}

			// Sets then reselects the band's filter in the rebuilt list and loads the rest of the
			// band.
			Sets(ref _eq, _subset);
		}
		
		public void Localize()
		{
			// Needs config set, since both tooltip texts come from config.Localize.
			this.SuspendLayout();
			
			ttBotones.SetToolTip(this.bReset, config.Localize.Text("Valores originales"));
			ttBotones.SetToolTip(this.bMute, config.Localize.Text("Bypass ON/OFF"));
			
			this.ResumeLayout();
			
		}
		
		#region PROPIEDADES
		// Subset //
		private int m_Subset;
		[System.ComponentModel.Description("Subset")]
		public int Subset
		{
			get { return m_Subset; }
			// Only repaints; unlike Sets it does not reload the widgets from the new band.
			set { m_Subset = value;  this.Invalidate(); }
		}
		#endregion
		
		// Actualiza las cajas, grafica y EQ //
		private void UpdateSets()
		{
			// Works only when no reload is running; the Cajas editor id is 12 plus the band, so
			// band 2 passes idVars value 14.
			if (modosetup <= 0)
			{
				if (eq != null)
				{
					eq.Grafica((double)m_Subset);
					eq.Refresh();
					
					bMute.OnOff = eq.eq[m_Subset].Bypass;
					
					cajas.Control_Vars_Editor((Cajas.idVars)(12+m_Subset), eq.eq[m_Subset]);
				}
				// Resets the counter to zero even when no band is bound.
				modosetup = 0;
			}
		}
		
		// Actualiza nuestros parametros y los de la interfaz //
		public void Sets(ref Equalizer _eq, int _subset)
		{
			// While raised, the filter handler skips its write-back, UpdateSets does nothing, and
			// the frequency handler returns at once so the stored Fq is not snapped; the gain, Q
			// and order handlers still write, but only the values just read.
			modosetup++;
			
			eq = _eq;
			m_Subset = _subset;
			
			lTitle.Text = "Equalizer " + (m_Subset + 1).ToString();
			// Color_Set checks bypass through m_Subset, so m_Subset must be assigned before this
			// call.
			lTitle.ForeColor = Color_Set(m_Subset);
			
			if (eq != null)
			{
				filtro.SelectedIndex = eq.eq[m_Subset].Filter;
			
				// Order is stored 1-based and the list is 0-based, so Order 2 selects index 1.
				orden.SelectedIndex = eq.eq[m_Subset].Order - 1;
			
				gnFq.Value = (decimal)eq.eq[m_Subset].Fq;
				gnG.Value = (decimal)eq.eq[m_Subset].Gain;	
				gnQ.Value = (decimal)eq.eq[m_Subset].Q;
				
				bMute.OnOff = eq.eq[m_Subset].Bypass;
			}
			modosetup--;
			
			// Only repaints; the graph and the Cajas editor are not refreshed here.
			this.Invalidate();
		}
		
		// Actualiza la interfaz //
		public void Refresh_Sets()
		{
			// Same reload as Sets without rebinding, retitling or touching the bypass button.
			modosetup++;
			if (eq != null)
			{
				filtro.SelectedIndex = eq.eq[m_Subset].Filter;
			
				orden.SelectedIndex = eq.eq[m_Subset].Order - 1;
			
				gnFq.Value = (decimal)eq.eq[m_Subset].Fq;
				gnG.Value = (decimal)eq.eq[m_Subset].Gain;	
				gnQ.Value = (decimal)eq.eq[m_Subset].Q;
			}
			modosetup--;
		}
		
		#region BOTONES
		
		// Combo Filtro cambia //
		private void filtro_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The counter is 1 here only when no reload was running, which is how a user change is
			// told from one made by Sets, Refresh_Sets or reset.
			modosetup++;

			Equalizer.Filtro f = (Equalizer.Filtro)filtro.SelectedIndex;
			
			// Shows only the widgets the chosen type uses; frequency stays visible for all. Types
			// that show the order list also copy its current choice into the band.
			switch(f)
			{
				case Equalizer.Filtro.PEQ:
					orden.Visible = false;
					gnG.Visible = true;
					gnQ.Visible = true;
					
					if (modosetup == 1 && eq != null) {eq.eq[m_Subset].Filter = (int)f; }
					break;
					
				case Equalizer.Filtro.ButterworthLP:
				case Equalizer.Filtro.ButterworthHP:
					orden.Visible = true;
					gnG.Visible = false;
					gnQ.Visible = false;
					
					if (modosetup == 1)
					{
						if (eq != null) {eq.eq[m_Subset].Filter = (int)f; }
						if (eq != null) {eq.eq[m_Subset].Order = orden.SelectedIndex + 1; }
					}
					break;					
					
				case Equalizer.Filtro.LinkwitzLP:
				case Equalizer.Filtro.LinkwitzHP:
					orden.Visible = false;
					gnG.Visible = false;
					gnQ.Visible = false;
					
					if (modosetup == 1 && eq != null) {eq.eq[m_Subset].Filter = (int)f; }
					break;						
					
				case Equalizer.Filtro.LowShelf:
				case Equalizer.Filtro.HighShelf:
					orden.Visible = true;
					gnG.Visible = true;
					gnQ.Visible = false;
					
					if (modosetup == 1)
					{
						if (eq != null) {eq.eq[m_Subset].Filter = (int)f; }
						if (eq != null) {eq.eq[m_Subset].Order = orden.SelectedIndex + 1; }
					}
					break;		
					
				case Equalizer.Filtro.AllPass:
					
					orden.Visible = true;
					gnG.Visible = false;
					gnQ.Visible = true;
					
					if (modosetup == 1)
					{
						if (eq != null) {eq.eq[m_Subset].Filter = (int)f; }
						if (eq != null) {eq.eq[m_Subset].Order = orden.SelectedIndex + 1; }
					}
					break;
			}
			
			modosetup--;

			UpdateSets();
		}
		// Combo orden cambia //
		private void orden_SelectedIndexChanged(object sender, EventArgs e)
		{
			modosetup++;
			// Writes even during a reload, when it stores the order that was just read back.
			if (eq != null) {eq.eq[m_Subset].Order = orden.SelectedIndex + 1; }
			modosetup--;
			
			UpdateSets();
		}
		
		
		
		// Color para el texto del Titulo del equalizador N //
		private Color Color_Set(int _s)
		{
			Color c;
			// Fixed title colour for bands 0 to 4, white beyond; a bypassed band is drawn gray
			// instead.
			switch (_s)
			{
				case 0: c = Color.FromArgb(0xFF,0xFF,0x80); break;
				case 1: c = Color.FromArgb(0xFF,0xC5,0x8A); break;
				case 2: c = Color.FromArgb(0xFF,0xCE,0xFF); break;
				case 3: c = Color.FromArgb(0xFF,0xCE,0xFF); break;
				case 4: c = Color.FromArgb(0xB3,0xFF,0xB3); break;
				default: c = Color.White; break;
			}
			
			if (eq != null && eq.eq[m_Subset].Bypass) { c = Color.Gray; }
			
			return c;
		}
		#endregion
		
		#region GANANCIA
		// Parametros Q, Ganancia y Fq //
		private void gnG_ValueChanged(object sender, EventArgs e)
		{
			modosetup++;
			// Writes even during a reload, when it stores the gain that was just read back.
			if (eq != null) {eq.eq[m_Subset].Gain = (double)gnG.Value; }
			modosetup--;
			
			UpdateSets();
		}
		#endregion
		
		#region FACTOR Q
		private void gnQ_ValueChanged(object sender, EventArgs e)
		{
			modosetup++;
			if (eq != null) {eq.eq[m_Subset].Q = (double)gnQ.Value; }
			modosetup--;
			
			UpdateSets();
		}
		#endregion

		#region FRECUENCIA
		// Ajustar Fq //
		private double Ajustar_Fq_Rango(double ini, double vcons)
		{	
			// Snaps a new frequency to a grid whose step grows with the value: 500 above 10000,
			// 100 above 1000, 10 above 100 and 2 above 20. An unchanged value is returned as is.
			if (ini == vcons) {return vcons;}
			
			// Clamped before rounding and again after it, because rounding up can pass 20000:
			// 19802 / 500 = 39.6, cut to 39, plus one is 40, times 500 gives 20000.
			if (vcons > 20000.0) {vcons = 20000.0;}
			if (vcons < 20.0) {vcons = 20.0;}
			
			// Moving down truncates to the grid: from 1000 a spin to 998 gives 99.8, cut to 99, so
			// 990.
			if (ini - vcons > 0.0)
			{
				if (vcons > 10000.0)
				{
					vcons = vcons / 500.0;
					vcons = (int)vcons;
					vcons = vcons * 500.0;
				}
				else if (vcons > 1000.0)
				{
					vcons = vcons / 100.0;
					vcons = (int)vcons;
					vcons = vcons * 100.0;
				}
				else if (vcons > 100.0)
				{
					vcons = vcons / 10.0;
					vcons = (int)vcons;
					vcons = vcons * 10.0;
				}
				else if (vcons > 20.0)
				{
					vcons = vcons / 2.0;
					vcons = (int)vcons;
					vcons = vcons * 2.0;
				}
			}
			else
			{
				// Moving up goes to the next grid point: from 1000 a spin to 1002 gives 10.02, cut
				// to 10, plus one, so 1100.
				if (vcons >= 10000.0)
				{
					vcons = vcons / 500.0;
					vcons = (int)vcons + 1.0;
					vcons = vcons * 500.0;
				}
				else if (vcons >= 1000.0)
				{
					vcons = vcons / 100.0;
					vcons = (int)vcons + 1.0;
					vcons = vcons * 100.0;
				}
				else if (vcons >= 100.0)
				{
					vcons = vcons / 10.0;
					vcons = (int)vcons + 1.0;
					vcons = vcons * 10.0;
				}
				else if (vcons >= 20.0)
				{
					vcons = vcons / 2.0;
					vcons = (int)vcons + 1.0;
					vcons = vcons * 2.0;	
				}
			}
			if (vcons > 20000.0) {vcons = 20000.0;}
			if (vcons < 20.0) {vcons = 20.0;}

			return (vcons);
		}

		private void gnFq_ValueChanged(object sender, EventArgs e)
		{
			// Returns at once during reloads and when its own write below raises ValueChanged
			// again, so each user change is snapped once against the band's previous Fq.
			if (modosetup > 0) {return;} else {modosetup++;}
			
			if (eq != null) 
			{gnFq.Value = (decimal)Ajustar_Fq_Rango(eq.eq[m_Subset].Fq,(double)gnFq.Value); 
			eq.eq[m_Subset].Fq = (double)gnFq.Value; }
			modosetup--;
			
			UpdateSets();
		}
		#endregion

		#region BOTONES AUXILIARES
		// Boton Reset //
		private void bReset_Click(object sender, EventArgs e)
		{
			if (eq != null)
			{
				modosetup++;
				
				eq.eq[m_Subset].Filter = 0;
				// Default frequency per band; beyond band 4 it is 250 plus 100 per band, so band 6
				// gets 850.
				switch (m_Subset)
				{
					case 0: eq.eq[m_Subset].Fq = 125; break;
					case 1: eq.eq[m_Subset].Fq = 1000; break;
					case 2: eq.eq[m_Subset].Fq = 4000; break;
					case 3: eq.eq[m_Subset].Fq = 6300; break;
					case 4: eq.eq[m_Subset].Fq = 6000; break;
					
					default: eq.eq[m_Subset].Fq = 250 + (m_Subset*100); break;
				}
				eq.eq[m_Subset].Gain = 0.0;
				if (eq.eq[m_Subset].Filter == 0) {eq.eq[m_Subset].Q = 0.7;} else {eq.eq[m_Subset].Q = 0.5;}
				eq.eq[m_Subset].Order = 1;
				eq.eq[m_Subset].Bypass = false;
				
				// Widgets are refilled while the counter is raised, so the filter and frequency
				// handlers neither write nor snap; UpdateSets then refreshes once.
				filtro.SelectedIndex = eq.eq[m_Subset].Filter;
			
				orden.SelectedIndex = eq.eq[m_Subset].Order - 1;
			
				gnFq.Value = (decimal)eq.eq[m_Subset].Fq;
				gnG.Value = (decimal)eq.eq[m_Subset].Gain;	
				gnQ.Value = (decimal)eq.eq[m_Subset].Q;
				
				modosetup--;
				
				UpdateSets();
			}
		}
		// Bypass del equalizador N //
		private void bMute_Click(object sender, EventArgs e)
		{
			if (eq != null)
			{
				
				modosetup++;
				
				if (eq.eq[m_Subset].Bypass == false)
				{
					eq.eq[m_Subset].Bypass = true;
					
				}
				else
				{
					eq.eq[m_Subset].Bypass = false;
				}

				modosetup--;
				
				// The button image follows the new state before UpdateSets refreshes the graph and
				// the Cajas editor.
				bMute.OnOff = eq.eq[m_Subset].Bypass;
				
				UpdateSets();
			}
		}
		#endregion
		
		#region Eliminar Return de los parametros
		/// <summary>
		/// Return is marked handled and its key press suppressed so it goes no further; the next
		/// two handlers do the same for the other boxes.
		/// </summary>
		void gnG_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}
		
		void gnFq_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}
		
		void gnQ_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}
		#endregion
		
		#region DISEÑO
		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip and both icon buttons, so disposing it releases them.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Frequency spans 20 to 20000 with step 2, Q spans 0.50 to 20 with step 0.1, gain spans
		/// -12 to +12 with step 0.25; the eight-item filter list is replaced by the configuring
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EqualizerVars));
			this.gnFq = new System.Windows.Forms.NumericUpDown();
			this.gnQ = new System.Windows.Forms.NumericUpDown();
			this.ttBotones = new System.Windows.Forms.ToolTip(this.components);
			this.gnG = new System.Windows.Forms.NumericUpDown();
			this.orden = new System.Windows.Forms.ComboBox();
			this.filtro = new System.Windows.Forms.ComboBox();
			this.lTitle = new System.Windows.Forms.Label();
			this.bReset = new Ctrl_IconButton(this.components);
			this.bMute = new Ctrl_IconButtonSwitch(this.components);
			((System.ComponentModel.ISupportInitialize)(this.gnFq)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gnQ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gnG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bReset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bMute)).BeginInit();
			this.SuspendLayout();
			// 
			// gnFq
			// 
			this.gnFq.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gnFq.DecimalPlaces = 2;
			this.gnFq.Increment = new decimal(new int[] { 2, 0, 0, 0 });
			this.gnFq.Location = new System.Drawing.Point(296, 4);
			this.gnFq.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
			this.gnFq.Minimum = new decimal(new int[] { 20, 0, 0, 0 });
			this.gnFq.Name = "gnFq";
			this.gnFq.Size = new System.Drawing.Size(71, 20);
			this.gnFq.TabIndex = 20;
			this.gnFq.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.gnFq.Value = new decimal(new int[] { 20, 0, 0, 0 });
			this.gnFq.ValueChanged += new System.EventHandler(this.gnFq_ValueChanged);
			this.gnFq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gnFq_KeyDown);
			// 
			// gnQ
			// 
			this.gnQ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gnQ.DecimalPlaces = 2;
			this.gnQ.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.gnQ.Location = new System.Drawing.Point(375, 4);
			this.gnQ.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
			this.gnQ.Minimum = new decimal(new int[] { 50, 0, 0, 131072 });
			this.gnQ.Name = "gnQ";
			this.gnQ.Size = new System.Drawing.Size(68, 20);
			this.gnQ.TabIndex = 19;
			this.gnQ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.gnQ.Value = new decimal(new int[] { 50, 0, 0, 131072 });
			this.gnQ.ValueChanged += new System.EventHandler(this.gnQ_ValueChanged);
			this.gnQ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gnQ_KeyDown);
			// 
			// gnG
			// 
			this.gnG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gnG.DecimalPlaces = 2;
			this.gnG.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
			this.gnG.Location = new System.Drawing.Point(217, 4);
			this.gnG.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
			this.gnG.Minimum = new decimal(new int[] { 12, 0, 0, -2147483648 });
			this.gnG.Name = "gnG";
			this.gnG.Size = new System.Drawing.Size(71, 20);
			this.gnG.TabIndex = 18;
			this.gnG.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.gnG.ValueChanged += new System.EventHandler(this.gnG_ValueChanged);
			this.gnG.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gnG_KeyDown);
			// 
			// orden
			// 
			this.orden.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.orden.FormattingEnabled = true;
			this.orden.Items.AddRange(new object[] { "Order 1", "Order 2" });
			this.orden.Location = new System.Drawing.Point(451, 4);
			this.orden.Name = "orden";
			this.orden.Size = new System.Drawing.Size(65, 21);
			this.orden.TabIndex = 12;
			this.orden.SelectedIndexChanged += new System.EventHandler(this.orden_SelectedIndexChanged);
			// 
			// filtro
			// 
			this.filtro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.filtro.FormattingEnabled = true;
			this.filtro.Items.AddRange(new object[] { "PEQ",
				"Butterworth LP",
				"Butterworth HP",
				"Linkwitz-Riley LP",
				"Linkwitz-Riley HP",
				"Low Shelf",
				"High Shelf",
				"AllPass"});
			this.filtro.Location = new System.Drawing.Point(98, 4);
			this.filtro.Name = "filtro";
			this.filtro.Size = new System.Drawing.Size(111, 21);
			this.filtro.TabIndex = 11;
			this.filtro.SelectedIndexChanged += new System.EventHandler(this.filtro_SelectedIndexChanged);
			// 
			// lTitle
			// 
			this.lTitle.AutoSize = true;
			this.lTitle.ForeColor = System.Drawing.Color.White;
			this.lTitle.Location = new System.Drawing.Point(3, 8);
			this.lTitle.Name = "lTitle";
			this.lTitle.Size = new System.Drawing.Size(59, 13);
			this.lTitle.TabIndex = 23;
			this.lTitle.Text = "Equalizer 1";
			// 
			// bReset
			// 
			this.bReset.BackColor = System.Drawing.Color.Transparent;
			this.bReset.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.bReset.Image = ((System.Drawing.Image)(resources.GetObject("bReset.Image")));
			this.bReset.Img = ((System.Drawing.Bitmap)(resources.GetObject("bReset.Img")));
			this.bReset.Img_Disabled = ((System.Drawing.Bitmap)(resources.GetObject("bReset.Img_Disabled")));
			this.bReset.Img_Over = ((System.Drawing.Bitmap)(resources.GetObject("bReset.Img_Over")));
			this.bReset.Location = new System.Drawing.Point(529, 2);
			this.bReset.Margin = new System.Windows.Forms.Padding(0);
			this.bReset.Name = "bReset";
			this.bReset.Size = new System.Drawing.Size(26, 25);
			this.bReset.TabIndex = 25;
			this.bReset.TabStop = false;
			this.bReset.Click += new System.EventHandler(this.bReset_Click);
			// 
			// bMute
			// 
			this.bMute.BackColor = System.Drawing.Color.Transparent;
			this.bMute.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.bMute.Image = ((System.Drawing.Image)(resources.GetObject("bMute.Image")));
			this.bMute.Img_0 = ((System.Drawing.Bitmap)(resources.GetObject("bMute.Img_0")));
			this.bMute.Img_0_Over = ((System.Drawing.Bitmap)(resources.GetObject("bMute.Img_0_Over")));
			this.bMute.Img_1 = ((System.Drawing.Bitmap)(resources.GetObject("bMute.Img_1")));
			this.bMute.Img_1_Over = ((System.Drawing.Bitmap)(resources.GetObject("bMute.Img_1_Over")));
			this.bMute.Img_Disabled = ((System.Drawing.Bitmap)(resources.GetObject("bMute.Img_Disabled")));
			this.bMute.Location = new System.Drawing.Point(558, 2);
			this.bMute.Margin = new System.Windows.Forms.Padding(0);
			this.bMute.Name = "bMute";
			this.bMute.OnOff = false;
			this.bMute.Size = new System.Drawing.Size(26, 25);
			this.bMute.TabIndex = 24;
			this.bMute.TabStop = false;
			this.bMute.Click += new System.EventHandler(this.bMute_Click);
			// 
			// EqualizerVars
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
			this.Controls.Add(this.bReset);
			this.Controls.Add(this.bMute);
			this.Controls.Add(this.lTitle);
			this.Controls.Add(this.gnFq);
			this.Controls.Add(this.gnQ);
			this.Controls.Add(this.gnG);
			this.Controls.Add(this.orden);
			this.Controls.Add(this.filtro);
			this.Name = "EqualizerVars";
			this.Size = new System.Drawing.Size(585, 28);
			((System.ComponentModel.ISupportInitialize)(this.gnFq)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gnQ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gnG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bReset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bMute)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		#region FQ_NUMERIC
		/// <summary>
		/// Spin steps follow the grid of Ajustar_Fq_Rango: up adds 2 below 100, 10 below 1000, 100
		/// below 10000 and 500 from there, so 1000 goes to 1100; under 2 it does not move.
		/// </summary>
		public class FQNumericUpDown : NumericUpDown
		{
			public override void Change_Up()
			{
				decimal dValue = this.Value;
				if ((dValue >= 2) && (dValue < 100))			{dValue = dValue + 2;}
				else if ((dValue >= 100) && (dValue < 1000))	{dValue = dValue + 10;}
				else if ((dValue >= 1000) && (dValue < 10000))	{dValue = dValue + 100;}
				else if ((dValue >= 10000))						{dValue = dValue + 500;}
				this.Value = dValue;
			}
			
			/// <summary>
			/// Down takes the lower step at a boundary, so 1000 goes to 990 and 10000 to 9900; at
			/// 10 or below it stays.
			/// </summary>
			public override void Change_Down()
			{
				decimal dValue = this.Value;
				if ((dValue <= 20000) && (dValue > 10000))		{dValue = dValue - 500;}
				else if ((dValue <= 10000) && (dValue > 1000))	{dValue = dValue - 100;}
				else if ((dValue <= 1000) && (dValue > 100))	{dValue = dValue - 10;}
				else if ((dValue > 10))							{dValue = dValue - 2;}
				this.Value = dValue;
			}

		}
		#endregion
	}
}
