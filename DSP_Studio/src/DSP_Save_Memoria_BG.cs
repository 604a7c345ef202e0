/*
 * Copies the edited memory of one source unit into a memory slot on one or more target units, and
 * shows the progress in a small tool window. Loading the form starts bgSave, whose worker thread
 * only calls ReportProgress about every 10 ms. Each report runs bgSave_ProgressChanged on the UI
 * thread, which moves a state machine held in m_Fase forward by one step. For each unit in
 * selected, it sends up to 26 parameter commands and waits for Drv_NET.ACK or a timeout after each
 * one. It then saves and renames the memory and, unless m_Auto is set, loads it, updates the local
 * Cajas model and moves on to the next unit. The Cancel button and form closing change the same
 * fields that the machine reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DSP_Studio
{
	public class DSP_Save_Memoria_BG : Form
	{
		public Cajas cajas;

		public Configuracion config;

		/// <summary>
		/// Current phase of the state machine: 0 and 1 are idle, 2 starts a run, 128 to 139 handle
		/// one unit, 143 cancels, 144 finishes and 4 reports an error.
		/// </summary>
		private int m_Fase;

		/// <summary>
		/// Index into selected of the unit being written.
		/// </summary>
		private int m_Pos;

		/// <summary>
		/// Memory number sent to the unit with bit 0x80 set; its low five bits index Memorias.
		/// </summary>
		private int m_Mem;

		/// <summary>
		/// When true, the MEM_LOAD step is skipped and the form closes itself when the run ends.
		/// </summary>
		private bool m_Auto;

		/// <summary>
		/// Index of the unit whose MemoriaEdit.Sets supplies every value sent.
		/// </summary>
		private int m_Origen;

		/// <summary>
		/// Unit currently being written, taken from selected[m_Pos].
		/// </summary>
		private int m_Target;

		/// <summary>
		/// Timeout count for the pending command.
		/// </summary>
		private int m_Try;

		private int[] selected;

		/// <summary>
		/// Parameter step 0 to 25 used by phases 130 to 132.
		/// </summary>
		private int m_Fase_Val;

		/// <summary>
		/// Set only in phase 144, after every selected unit has been written or skipped.
		/// </summary>
		public bool Final;

		/// <summary>
		/// Keeps bgSave_DoWork looping; cleared when the form closes.
		/// </summary>
		private bool run;

		/// <summary>
		/// Guard that makes a tick return at once while an earlier tick is still being handled.
		/// </summary>
		private bool enint;

		private DateTime _TimeOutActividad;

		/// <summary>
		/// Seconds that each wait lasts before TimeOutActividad reports expiry.
		/// </summary>
		private int timeoutgeneral = 4;

		private IContainer components;

		public BackgroundWorker bgSave;

		public ProgressBar progressBar;

		public Label lProgress;

		public Button bCancel;

		public Button bPause;

		public ProgressBar progressBarMaq;

		public Label lProgressMaq;

		/// <summary>
		/// _ids selects the targets: -2 takes Select_All, -1 takes cajas.Selected(true, false), and
		/// any other value is a single unit index. Nothing is sent until Load starts bgSave.
		/// </summary>
		public DSP_Save_Memoria_BG(ref Configuracion _config, ref Cajas _cajas, int _ids, int _mem, int _org, bool _auto)
		{
			config = _config;
			cajas = _cajas;
			m_Auto = _auto;
			Final = false;
			run = false;
			m_Pos = 0;
			m_Fase = 0;
			m_Fase_Val = 0;
			m_Origen = _org;
			m_Mem = _mem;
			switch (_ids)
			{
			case -2:
				selected = cajas.Select_All();
				break;
			case -1:
				selected = cajas.Selected(true, false);
				break;
			default:
				selected = new int[1]
				{
					_ids
				};
				break;
			}
			InitializeComponent();
			Localize();
		}

		/// <summary>
		/// Only the title and label are translated here; the button texts are set later by the
		/// phases.
		/// </summary>
		private void Localize()
		{
			SuspendLayout();
			Text = config.Localize.Text("Grabar memoria");
			lProgress.Text = config.Localize.Text("Progreso");
			ResumeLayout();
		}

		/// <summary>
		/// During a run (phase above 1), the click only requests phase 143 and keeps the form open;
		/// when idle, it closes the form, which stops the worker.
		/// </summary>
		private void opcCancel_Click(object sender, EventArgs e)
		{
			if (m_Fase > 1)
			{
				m_Fase = 143;
			}
			else
			{
				Close();
			}
		}

		private void bPause_Click(object sender, EventArgs e)
		{
			// Only while idle (phase 0 or 1, after finishing, cancelling or an error) does a click
			// restart the whole run at phase 2, first unit included.
			if (m_Fase <= 1)
			{
				if (m_Fase == 129)
				{
					m_Try = 0;
					TimeOutActividad_Reset();
					m_Fase = 130;
				}
				else
				{
					m_Fase = 2;
				}
			}
		}

		private void DSP_Save_Memoria_BG_Load(object sender, EventArgs e)
		{
			// Phase 2 must be set before the worker starts so that the first tick starts the first
			// unit.
			m_Fase = 2;
			run = true;
			bgSave.RunWorkerAsync();
		}

		/// <summary>
		/// The only work is the tick; all device commands and control updates happen in
		/// bgSave_ProgressChanged.
		/// </summary>
		private void bgSave_DoWork(object sender, DoWorkEventArgs e)
		{
			while (run)
			{
				bgSave.ReportProgress(0);
				System.Threading.Thread.Sleep(10);
			}
		}

		private void TimeOutActividad_Reset()
		{
			_TimeOutActividad = DateTime.Now.AddSeconds(timeoutgeneral);
		}

		/// <summary>
		/// Returns true at most once per expiry because it re-arms the deadline itself, so a
		/// waiting phase sees one expiry every timeoutgeneral seconds.
		/// </summary>
		private bool TimeOutActividad()
		{
			if (DateTime.Now > _TimeOutActividad)
			{
				TimeOutActividad_Reset();
				return true;
			}
			return false;
		}

		private void bgSave_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (enint)
			{
				return;
			}
			enint = true;
			switch (m_Fase)
			{
			// Error after a failed wait: releases the unit, shows its Hardware_ID and stops in
			// phase 1 with the remaining units left unwritten.
			case 4:
			{
				cajas.cajas[m_Target].Suspend = false;
				lProgress.Text = config.Localize.Text("Error en caja: ") + cajas.cajas[m_Target].Hardware_ID;
				bPause.Enabled = true;
				bPause.Text = config.Localize.Text("Grabar");
				bCancel.Text = config.Localize.Text("Salir");
				m_Fase = 1;
				break;
			}
			// Idle after finishing or cancelling: offers Grabar to restart and Salir to close,
			// then waits in phase 1.
			case 0:
				bPause.Enabled = true;
				bPause.Text = config.Localize.Text("Grabar");
				bCancel.Text = config.Localize.Text("Salir");
				m_Fase = 1;
				break;
			// Start of a run; selected must hold at least one index here. A unit with no driver,
			// or with Connect equal to 0, goes straight to phase 139, so it is counted but nothing
			// is sent to it.
			case 2:
			{
				bPause.Text = config.Localize.Text("Grabar");
				bPause.Enabled = false;
				bCancel.Text = config.Localize.Text("Cancelar");
				m_Try = 0;
				m_Fase = 130;
				m_Fase_Val = 0;
				m_Pos = 0;
				m_Target = selected[m_Pos];
				lProgressMaq.Text = (m_Pos + 1).ToString() + "/" + selected.Length.ToString();
				progressBarMaq.Maximum = selected.Length;
				progressBarMaq.Minimum = 0;
				progressBarMaq.Value = m_Pos;
				progressBar.Maximum = 26;
				progressBar.Minimum = 1;
				progressBar.Value = 1;
				if (cajas.cajas[m_Target].Drv_NET == null || cajas.cajas[m_Target].Connect == 0)
				{
					m_Fase = 139;
				}
				break;
			}
			// Next unit: the same as phase 2, but it leaves the per-unit bar alone, which phase
			// 139 has already moved on.
			case 128:
			{
				m_Try = 0;
				m_Fase = 130;
				m_Fase_Val = 0;
				m_Target = selected[m_Pos];
				progressBar.Maximum = 26;
				progressBar.Minimum = 1;
				progressBar.Value = 1;
				if (cajas.cajas[m_Target].Drv_NET == null || cajas.cajas[m_Target].Connect == 0)
				{
					m_Fase = 139;
				}
				break;
			}
			case 129:
				m_Try = 0;
				TimeOutActividad_Reset();
				break;
			case 130:
			{
				// Suspend stays set on this unit until phase 139, or until the error or cancel phase.
				cajas.cajas[m_Target].Suspend = true;
				// A memory number beyond the unit's Memorias length, or a step retried more than
				// four times (m_Try reaching 5), skips the remaining steps and goes straight to
				// the save in phase 133.
				if (m_Mem > cajas.cajas[m_Target].Memorias.Length)
				{
					m_Fase = 133;
					break;
				}
				if (m_Try > 4)
				{
					m_Fase = 133;
					break;
				}
				TimeOutActividad_Reset();
				// ACK is cleared before sending so that phase 131 waits for a fresh
				// acknowledgement.
				if (cajas.cajas[m_Target].Drv_NET != null)
				{
					cajas.cajas[m_Target].Drv_NET.ACK = false;
				}
				progressBar.Value = m_Fase_Val + 1;
				// For example, step 11 gives Value 12, and 12 * 100 / 26 = 46%.
				int percent = progressBar.Value * 100 / progressBar.Maximum;
				lProgress.Text = percent.ToString() + "%";
				switch (m_Fase_Val)
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				{
					// Steps 0 to 4 send band 0 to 4 as a1, a2, b0, b1 and b2 from AB_Array indexes
					// 1 to 5, each scaled by 2^23 with a1 and a2 negated; a b0 of 0.5 becomes
					// 4194304 before DecToHex. Each hex string is left-padded to 8 characters,
					// giving 40 in all, and the command code is 55 plus the band.
					int band = m_Fase_Val;
					string a1 = Cajas.DecToHex(cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].AB_Array[1] * Math.Pow(2.0, 23.0) * -1.0);
					string a2 = Cajas.DecToHex(cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].AB_Array[2] * Math.Pow(2.0, 23.0) * -1.0);
					string b0 = Cajas.DecToHex(cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].AB_Array[3] * Math.Pow(2.0, 23.0));
					string b1 = Cajas.DecToHex(cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].AB_Array[4] * Math.Pow(2.0, 23.0));
					string b2 = Cajas.DecToHex(cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].AB_Array[5] * Math.Pow(2.0, 23.0));
					string coefficients = new StringBuilder().Append(a1.PadLeft(8, '0')).Append(a2.PadLeft(8, '0')).Append(b0.PadLeft(8, '0'))
						.Append(b1.PadLeft(8, '0'))
						.Append(b2.PadLeft(8, '0'))
						.ToString();
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command((Cajas.Command_DSP)(55 + band), coefficients);
					}
					break;
				}
				case 5:
				{
					// Steps 5 to 10 send the gains, limiters, polarity and delay as one-byte
					// commands, after the XLAT translations where they apply.
					int gain = Cajas.XLAT_Gain(cajas.cajas[m_Origen].MemoriaEdit.Sets.GainLow);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.VOLC1_DSP, (byte)gain);
					}
					break;
				}
				case 6:
				{
					int gain = Cajas.XLAT_Gain(cajas.cajas[m_Origen].MemoriaEdit.Sets.GainHigh);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.VOLC2_DSP, (byte)gain);
					}
					break;
				}
				case 7:
				{
					int limiter = Cajas.XLAT_Limiter(cajas.cajas[m_Origen].MemoriaEdit.Sets.LimiterLow);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.LIM1_DSP, (byte)limiter);
					}
					break;
				}
				case 8:
				{
					int limiter = Cajas.XLAT_Limiter(cajas.cajas[m_Origen].MemoriaEdit.Sets.LimiterHigh);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.LIM2_DSP, (byte)limiter);
					}
					break;
				}
				case 9:
				{
					int polarity = cajas.cajas[m_Origen].MemoriaEdit.Sets.Polarity;
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.POLARITY_DSP, (byte)polarity);
					}
					break;
				}
				case 10:
				{
					int delay = Cajas.XLAT_Delay(cajas.cajas[m_Origen].MemoriaEdit.Sets.Delay);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.DELAY_DSP, (byte)delay);
					}
					break;
				}
				case 11:
				{
					// Bit 0x40 is added to the preset, so preset 2 is sent as 66; step 23 sends
					// the same command again.
					int preset = cajas.cajas[m_Origen].MemoriaEdit.Sets.Preset | 0x40;
					string operand = Cajas.Encode_Operand_Val(1, preset);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_PRESET, operand);
					}
					break;
				}
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				{
					// Steps 12 to 16 send each band's Filter, Order, Fq, Gain and Q as one operand
					// under command code 25 plus the band.
					int band = m_Fase_Val - 12;
					string operand = Cajas.Encode_Operand_EQ(band, cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].Filter, cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].Order, cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].Fq, cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].Gain, cajas.cajas[m_Origen].MemoriaEdit.Sets.Sets[band].Q);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command((Cajas.Command_DSP)(25 + band), operand);
					}
					break;
				}
				case 17:
				{
					// Steps 17 to 22 send the values of steps 5 to 10 again, this time as
					// Encode_Operand_Val operands, each with its own first argument (80, 81, 96,
					// 97, 144, 112) and its own MEM_OP_WRITE command.
					int gain = Cajas.XLAT_Gain(cajas.cajas[m_Origen].MemoriaEdit.Sets.GainLow);
					string operand = Cajas.Encode_Operand_Val(80, gain);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_GAINL, operand);
					}
					break;
				}
				case 18:
				{
					int gain = Cajas.XLAT_Gain(cajas.cajas[m_Origen].MemoriaEdit.Sets.GainHigh);
					string operand = Cajas.Encode_Operand_Val(81, gain);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_GAINH, operand);
					}
					break;
				}
				case 19:
				{
					int limiter = Cajas.XLAT_Limiter(cajas.cajas[m_Origen].MemoriaEdit.Sets.LimiterLow);
					string operand = Cajas.Encode_Operand_Val(96, limiter);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_LIML, operand);
					}
					break;
				}
				case 20:
				{
					int limiter = Cajas.XLAT_Limiter(cajas.cajas[m_Origen].MemoriaEdit.Sets.LimiterHigh);
					string operand = Cajas.Encode_Operand_Val(97, limiter);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_LIMH, operand);
					}
					break;
				}
				case 21:
				{
					int polarity = cajas.cajas[m_Origen].MemoriaEdit.Sets.Polarity;
					string operand = Cajas.Encode_Operand_Val(144, polarity);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_POLARITY, operand);
					}
					break;
				}
				case 22:
				{
					int delay = Cajas.XLAT_Delay(cajas.cajas[m_Origen].MemoriaEdit.Sets.Delay);
					string operand = Cajas.Encode_Operand_Val(112, delay);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_DELAY, operand);
					}
					break;
				}
				case 23:
				{
					int preset = cajas.cajas[m_Origen].MemoriaEdit.Sets.Preset | 0x40;
					string operand = Cajas.Encode_Operand_Val(1, preset);
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_OP_WRITE_PRESET, operand);
					}
					break;
				}
				case 24:
				{
					// Steps 24 and 25 send the two mute values as bytes without translation.
					int gainMuteLow2 = cajas.cajas[m_Origen].MemoriaEdit.Sets.GainMuteLow;
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MUTE1_DSP, (byte)gainMuteLow2);
					}
					break;
				}
				case 25:
				{
					int gainMuteHigh2 = cajas.cajas[m_Origen].MemoriaEdit.Sets.GainMuteHigh;
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MUTE2_DSP, (byte)gainMuteHigh2);
					}
					break;
				}
				}
				// Every step, sent or not, waits in phase 131; with no driver the ACK never comes,
				// so only timeouts move it on.
				m_Fase = 131;
				break;
			}
			case 131:
				// If the deadline also passes in the same tick, the timeout branch runs last and
				// sends the step again.
				if (cajas.cajas[m_Target].Drv_NET != null && cajas.cajas[m_Target].Drv_NET.ACK)
				{
					m_Fase = 132;
				}
				if (TimeOutActividad())
				{
					m_Try++;
					m_Fase = 130;
				}
				break;
			case 132:
				m_Fase_Val++;
				// Steps 0 to 25 are sent, matching the 1 to 26 range of progressBar. After the
				// last acknowledged step the memory save begins.
				if (m_Fase_Val > 25)
				{
					m_Fase = 133;
				}
				else
				{
					m_Fase = 130;
					m_Try = 0;
				}
				break;
			case 133:
				// Saves into memory m_Mem | 0x80, so memory 3 is sent as 131.
				progressBar.Value = progressBar.Maximum;
				if (cajas.cajas[m_Target].Drv_NET != null)
				{
					cajas.cajas[m_Target].Drv_NET.ACK = false;
					cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_SAVE, (byte)((uint)m_Mem | 0x80u));
				}
				lProgress.Text = config.Localize.Text("Grabando Memoria");
				m_Try = 0;
				TimeOutActividad_Reset();
				m_Fase = 134;
				break;
			case 134:
				if (cajas.cajas[m_Target].Drv_NET != null && cajas.cajas[m_Target].Drv_NET.ACK)
				{
					m_Fase = 135;
				}
				// Each expiry goes back to phase 133, which sends MEM_SAVE again.
				if (TimeOutActividad())
				{
					m_Try++;
					if (m_Try > 2)
					{
						m_Fase = 4;
					}
					else
					{
						m_Fase = 133;
					}
				}
				break;
			case 135:
				if (cajas.cajas[m_Target].Drv_NET != null)
				{
					cajas.cajas[m_Target].Drv_NET.ACK = false;
					// Renames the saved memory with the source's Sets.Name, using the same memory
					// byte with 0x80 set.
					cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_REN, (byte)((uint)m_Mem | 0x80u), cajas.cajas[m_Origen].MemoriaEdit.Sets.Name);
				}
				lProgress.Text = config.Localize.Text("Actualizando nombre");
				m_Try = 0;
				TimeOutActividad_Reset();
				m_Fase = 136;
				break;
			case 136:
				if (cajas.cajas[m_Target].Drv_NET != null && cajas.cajas[m_Target].Drv_NET.ACK)
				{
					m_Fase = 137;
				}
				// Each expiry goes back to phase 135, which sends the rename again.
				if (TimeOutActividad())
				{
					m_Try++;
					if (m_Try > 2)
					{
						m_Fase = 4;
					}
					else
					{
						m_Fase = 135;
					}
				}
				break;
			case 137:
				if (m_Auto)
				{
					// Mirrors the write into the local model: Memorias[m_Mem & 0x1F] and
					// MemoriaEdit each receive their own Clone of the source Sets (m_Mem 35
					// indexes slot 3), and both are marked as used and unmodified.
					cajas.cajas[m_Target].Memorias[m_Mem & 0x1F].Sets = (Cajas.SetsEQ)cajas.cajas[m_Origen].MemoriaEdit.Sets.Clone();
					cajas.cajas[m_Target].MemoriaEdit.Sets = (Cajas.SetsEQ)cajas.cajas[m_Origen].MemoriaEdit.Sets.Clone();
					cajas.cajas[m_Target].Memorias[m_Mem & 0x1F].Free = false;
					cajas.cajas[m_Target].MemoriaEdit.Free = false;
					cajas.cajas[m_Target].Editant = false;
					cajas.cajas[m_Target].Modificado = false;
					m_Try = 0;
					TimeOutActividad_Reset();
					m_Fase = 139;
				}
				else
				{
					if (cajas.cajas[m_Target].Drv_NET != null)
					{
						cajas.cajas[m_Target].Drv_NET.ACK = false;
						// Without m_Auto, the unit is also told to load the memory, and phase 138
						// waits for that.
						cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_LOAD, (byte)((uint)m_Mem | 0x80u));
					}
					lProgress.Text = config.Localize.Text("Seleccionando memoria");
					cajas.cajas[m_Target].Memorias[m_Mem & 0x1F].Sets = (Cajas.SetsEQ)cajas.cajas[m_Origen].MemoriaEdit.Sets.Clone();
					cajas.cajas[m_Target].MemoriaEdit.Sets = (Cajas.SetsEQ)cajas.cajas[m_Origen].MemoriaEdit.Sets.Clone();
					cajas.cajas[m_Target].Memorias[m_Mem & 0x1F].Free = false;
					cajas.cajas[m_Target].MemoriaEdit.Free = false;
					cajas.cajas[m_Target].Editant = false;
					cajas.cajas[m_Target].Modificado = false;
					m_Try = 0;
					TimeOutActividad_Reset();
					m_Fase = 138;
				}
				break;
			case 138:
				if (cajas.cajas[m_Target].Drv_NET != null && cajas.cajas[m_Target].Drv_NET.ACK)
				{
					m_Fase = 139;
				}
				// Nothing is sent again while waiting, and m_Try is not reset, so the third expiry
				// (about 12 seconds with timeoutgeneral 4) goes to phase 4.
				if (TimeOutActividad())
				{
					m_Try++;
					if (m_Try > 2)
					{
						m_Fase = 4;
					}
					else
					{
						m_Fase = 138;
					}
				}
				break;
			case 139:
				// Ends one unit, written or skipped: releases Suspend, asks Cajas to refresh the
				// operands of a connected unit, and moves the per-unit bar on, holding it at its
				// Maximum of selected.Length.
				cajas.cajas[m_Target].Suspend = false;
				if (cajas.cajas[m_Target].Connect > 0)
				{
					cajas.Solicitar_Actualizar_Operandos(m_Target, m_Mem);
				}
				m_Pos++;
				if (m_Pos >= progressBarMaq.Maximum)
				{
					progressBarMaq.Value = progressBarMaq.Maximum;
					lProgressMaq.Text = progressBarMaq.Maximum.ToString() + "/" + selected.Length.ToString();
				}
				else
				{
					progressBarMaq.Value = m_Pos;
					lProgressMaq.Text = (m_Pos + 1).ToString() + "/" + selected.Length.ToString();
				}
				if (m_Pos < selected.Length)
				{
					m_Fase = 128;
				}
				else
				{
					m_Fase = 144;
				}
				break;
			case 144:
				// With m_Auto set, the form closes itself; otherwise the next tick's phase 0
				// offers a restart or exit.
				lProgress.Text = config.Localize.Text("Programación finalizada");
				m_Try = 0;
				TimeOutActividad_Reset();
				m_Fase_Val = 0;
				m_Fase = 0;
				Final = true;
				if (m_Auto)
				{
					Close();
				}
				break;
			case 143:
				// Cancel during a run: releases the current unit and returns to the idle phases,
				// leaving the remaining units untouched.
				cajas.cajas[m_Target].Suspend = false;
				m_Try = 0;
				TimeOutActividad_Reset();
				m_Fase = 0;
				break;
			// Waiting phases with nothing to do on a tick.
			case 1:
			case 3:
			case 140:
			case 141:
			case 142:
				break;
			}
			enint = false;
		}

		private void DSP_Save_Memoria_BG_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Clearing run ends the DoWork loop, which does not read CancellationPending.
			run = false;
			bgSave.CancelAsync();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; bgSave needs WorkerReportsProgress for ReportProgress to work, and
		/// bPause starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Save_Memoria_BG));
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lProgress = new System.Windows.Forms.Label();
			this.bCancel = new System.Windows.Forms.Button();
			this.bPause = new System.Windows.Forms.Button();
			this.progressBarMaq = new System.Windows.Forms.ProgressBar();
			this.lProgressMaq = new System.Windows.Forms.Label();
			this.bgSave = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(4, 64);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(280, 20);
			this.progressBar.TabIndex = 7;
			// 
			// lProgress
			// 
			this.lProgress.AutoSize = true;
			this.lProgress.Location = new System.Drawing.Point(1, 45);
			this.lProgress.Name = "lProgress";
			this.lProgress.Size = new System.Drawing.Size(49, 13);
			this.lProgress.TabIndex = 6;
			this.lProgress.Text = "Progreso";
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(209, 90);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 0;
			this.bCancel.Text = "Cancelar";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new System.EventHandler(this.opcCancel_Click);
			// 
			// bPause
			// 
			this.bPause.Location = new System.Drawing.Point(128, 90);
			this.bPause.Name = "bPause";
			this.bPause.Size = new System.Drawing.Size(75, 23);
			this.bPause.TabIndex = 1;
			this.bPause.Text = "Pausa";
			this.bPause.UseVisualStyleBackColor = true;
			this.bPause.Visible = false;
			this.bPause.Click += new System.EventHandler(this.bPause_Click);
			// 
			// progressBarMaq
			// 
			this.progressBarMaq.ForeColor = System.Drawing.Color.YellowGreen;
			this.progressBarMaq.Location = new System.Drawing.Point(4, 20);
			this.progressBarMaq.Name = "progressBarMaq";
			this.progressBarMaq.Size = new System.Drawing.Size(280, 20);
			this.progressBarMaq.TabIndex = 8;
			// 
			// lProgressMaq
			// 
			this.lProgressMaq.AutoSize = true;
			this.lProgressMaq.Location = new System.Drawing.Point(1, 4);
			this.lProgressMaq.Name = "lProgressMaq";
			this.lProgressMaq.Size = new System.Drawing.Size(49, 13);
			this.lProgressMaq.TabIndex = 9;
			this.lProgressMaq.Text = "Progreso";
			// 
			// bgSave
			// 
			this.bgSave.WorkerReportsProgress = true;
			this.bgSave.WorkerSupportsCancellation = true;
			this.bgSave.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgSave_DoWork);
			this.bgSave.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgSave_ProgressChanged);
			// 
			// DSP_Save_Memoria_BG
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(288, 119);
			this.Controls.Add(this.lProgressMaq);
			this.Controls.Add(this.progressBarMaq);
			this.Controls.Add(this.bPause);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lProgress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DSP_Save_Memoria_BG";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DSP_Save_Memoria_BG_FormClosed);
			this.Load += new System.EventHandler(this.DSP_Save_Memoria_BG_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
