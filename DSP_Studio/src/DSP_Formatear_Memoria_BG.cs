/*
 * Clears the memories of one or more units in a modal dialog that shows progress. A
 * BackgroundWorker does nothing but report progress about every 10 ms. The real work is a phase
 * state machine, held in m_Fase, that runs in the ProgressChanged handler on the UI thread. For
 * each selected unit it sends MEM_LOAD, then deletes and re-lists each memory in turn. It waits
 * for the unit's Memorias entry to show Free, and retries after a timeout. Buttons move the
 * machine between idle (0, 1), running (128–132), finishing (133) and abort (143). Closing the
 * form stops the worker loop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DSP_Studio
{
    public class DSP_Formatear_Memoria_BG : System.Windows.Forms.Form
    {
        public Cajas cajas;
        public Configuracion config;

        /// <summary>
        /// Current phase. 0 and 1 are idle, 128 starts a unit, 130–132 delete one memory, 133
        /// finishes a unit and 143 aborts.
        /// </summary>
        private int m_Fase;
        /// <summary>
        /// Index into selected of the unit now being processed.
        /// </summary>
        private int m_Pos;
        /// <summary>
        /// Number of the memory now being deleted. It counts from 1.
        /// </summary>
        private int m_Mem;
        /// <summary>
        /// Index into cajas.cajas of the unit now being processed, taken from selected[m_Pos].
        /// </summary>
        private int m_Target;
        /// <summary>
        /// Send attempts for the current memory. Phase 130 allows five attempts, while m_Try goes
        /// from 0 to 4.
        /// </summary>
        private int m_Try;
        private int[] selected;
        /// <summary>
        /// Seconds to wait for a memory to report Free before phase 131 resends.
        /// </summary>
        private int timeoutgeneral = 4;
        /// <summary>
        /// Keeps the worker loop alive. FormClosed clears it.
        /// </summary>
        private bool run;
        /// <summary>
        /// Re-entrancy guard. Application.DoEvents in phase 1 can dispatch another ProgressChanged
        /// while one is still running, and this flag makes that nested call do nothing.
        /// </summary>
        private bool enint;

        private void Localize()
        {
            this.SuspendLayout();

            Text = config.Localize.Text("Borrar e iniciar memorias");

            lProgress.Text = config.Localize.Text("Progreso");
            bCancel.Text = config.Localize.Text("Cancelar");
            bOk.Text = config.Localize.Text("Borrar");

            this.ResumeLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Label lProgress;
        private System.Windows.Forms.ProgressBar progressBar;
        public BackgroundWorker bgFormat;

        public DSP_Formatear_Memoria_BG(ref Configuracion _config, ref Cajas _cajas, int _ids)
        {
            config = _config;
            cajas = _cajas;
            run = false;
            m_Pos = 0;
            m_Fase = 0;
            // -2 selects every unit and -1 selects the units Cajas.Selected returns. Any other
            // value is taken as a single unit index.
            switch (_ids)
            {
                case -2: selected = cajas.Select_All();
                    break;
                case -1: selected = cajas.Selected(true, false);
                    break;
                default: selected = new int[1];
                    selected[0] = _ids;
                    break;
            }

            InitializeComponent();
            Localize();
        }

        private void opcCancel_Click(object sender, EventArgs e)
        {
            // During a run, Cancel only requests an abort through phase 143, which is handled on
            // the next tick. When idle it closes the dialog.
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
            // Acts only while idle. Setting phase 128 starts a new pass on the next tick.
            if (m_Fase <= 1)
            {
                switch (m_Fase)
                {
                    case 129:
                        m_Try = 0;
                        TimeOutActividad_Reset();
                        m_Fase = 130;
                        break;
                    default: m_Fase = 128;
                        break;
                }
            }
        }

        private void DSP_Formatear_Memoria_BG_Load(object sender, EventArgs e)
        {
            // The run starts as soon as the dialog loads, so the constructor's phase 0 never takes
            // effect.
            m_Fase = 128;
            run = true;
            bgFormat.RunWorkerAsync();
        }

        private void bgFormat_DoWork(object sender, DoWorkEventArgs e)
        {
            while (run)
            {
                // The worker only paces the state machine. ProgressChanged is raised on the UI
                // thread, which lets the handler use controls and the shared Cajas safely.
                bgFormat.ReportProgress(0);
                Thread.Sleep(10);
            }
        }
        
        private DateTime _TimeOutActividad;
        #region TimeOutActividad
        private void TimeOutActividad_Reset()
        {
            _TimeOutActividad = DateTime.Now.AddSeconds(timeoutgeneral);
        }
        /// <summary>
        /// Returns true once the deadline set by TimeOutActividad_Reset has passed. It then rearms
        /// the deadline for another timeoutgeneral seconds, so a wait that keeps failing fires
        /// every 4 seconds.
        /// </summary>
        private bool TimeOutActividad()
        {
            if (DateTime.Now > _TimeOutActividad)
            {
                TimeOutActividad_Reset();
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        private void bgFormat_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (enint == false)
            {
                enint = true;
                switch (m_Fase)
                {
                    // Entering idle resets m_Pos, so a later Borrar starts again from the first
                    // selected unit.
                    case 0: progressBar.Invalidate();
                        bOk.Enabled = true;
                        bOk.Visible = true;
                        bCancel.Visible = true;
                        bCancel.Enabled = true;
                        bOk.Text = config.Localize.Text("Borrar");
                        bCancel.Text = config.Localize.Text("Salir");
                        m_Fase = 1;
                        m_Pos = 0;
                        break;
                    case 1: Application.DoEvents();
                        break;
                    case 128: bOk.Enabled = false;
                        bCancel.Enabled = true;
                        bCancel.Text = config.Localize.Text("Cancelar");
                        m_Try = 0;
                        m_Fase = 130;
                        m_Mem = 1;
                        m_Target = selected[m_Pos];
                        // The bar runs from 1 to the unit's memory count. For example, 32 memories
                        // give a range of 1..32, and phase 133 fills it whatever count was
                        // reached.
                        progressBar.Maximum = cajas.cajas[m_Target].Memorias.Length;
                        progressBar.Minimum = 1;
                        progressBar.Value = 1;
                        progressBar.Invalidate();
                        TimeOutActividad_Reset();
                        // A unit with no network driver cannot be sent commands, so it goes
                        // straight to abort. That also ends the remaining units.
                        if (cajas.cajas[m_Target].Drv_NET == null)
                        {
                            m_Fase = 143;
                        }
                        else
                        {
                            // Suspend stays true until phase 133 or 143 clears it.
                            cajas.cajas[m_Target].Suspend = true;
                            cajas.cajas[m_Target].MemoriaSelect = 65;
                            cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_LOAD, (byte)cajas.cajas[m_Target].MemoriaSelect);
                        }
                        break;
                    case 129: m_Try = 0;
                        break;
                    case 130:
                        if (m_Mem <= cajas.cajas[m_Target].Memorias.Length)
                        {
                            if (m_Try <= 4)
                            {
                                progressBar.Value = m_Mem;
                                progressBar.Invalidate();
                                TimeOutActividad_Reset();
                                m_Try++;
                                cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_DEL, (byte)m_Mem);
                                // The phase changes to 131 before MEM_LIST is sent. The list
                                // request sets bit 7 on the memory number, so memory 5 is sent as
                                // 133.
                                m_Fase = 131;
                                cajas.cajas[m_Target].Drv_NET.Command(Cajas.Command_DSP.MEM_LIST, (byte)(m_Mem | 128));
                            }
                            else
                            {
                                // Running out of attempts ends this unit through the normal finish
                                // in phase 133, not through abort.
                                m_Fase = 133;
                            }
                        }
                        else
                        {
                            m_Fase = 133;
                        }

                        break;
                    case 131:
                        // m_Mem & 31 maps the memory number to an index from 0 to 31. Phase 132
                        // stops after 31, so the indices used here are 1–31.
                        if (cajas.cajas[m_Target].Memorias[m_Mem & 31].Free)
                        {
                            m_Fase = 132;
                        }
                        // This check runs after the Free check. If both are true on the same tick,
                        // the phase ends as 130 and the memory is sent again.
                        if (TimeOutActividad())
                        {
                            m_Fase = 130;
                        }
                        break;
                    case 132:
                        m_Mem++;
                        if (m_Mem <= cajas.cajas[m_Target].Memorias.Length)
                        {
                            // At most memories 1 to 31 are handled, even when Memorias is longer.
                            // With 40 entries the unit still finishes after memory 31.
                            if (m_Mem <= 31)
                            {
                                m_Fase = 130;
                                m_Try = 0;
                            }
                            else
                            {
                                m_Fase = 133;
                            }
                        }
                        else
                        {
                            m_Fase = 133;
                        }
                        break;
                    // Finishing fills the bar, releases Suspend and zeroes both identification
                    // counts, then starts the next selected unit or returns to idle through phase 0.
                    case 133:
                        m_Try = 0;
                        m_Mem = 0;
                        m_Fase = 0;
                        progressBar.Value = progressBar.Maximum;
                        progressBar.Invalidate();
                        cajas.cajas[m_Target].Suspend = false;
                        cajas.cajas[m_Target].MemoriasIdentificadas = 0;
                        cajas.cajas[m_Target].OperandosIdentificados = 0;
                        m_Pos++;
                        // Example: with three selected units, m_Pos becomes 1 and then 2, and each
                        // restarts at phase 128. At 3 the phase stays 0 and the dialog returns to
                        // idle.
                        if (m_Pos < selected.Length)
                        {
                            m_Fase = 128;
                        }
                        break;
                    // Abort resets the bar to its minimum, releases Suspend and returns to idle.
                    case 143: progressBar.Value = progressBar.Minimum;
                        progressBar.Invalidate();
                        // Unlike phase 133, this leaves the identification counts and m_Pos alone.
                        // Phase 0 resets m_Pos on the next tick.
                        cajas.cajas[m_Target].Suspend = false;
                        m_Try = 0;
                        m_Mem = 0;
                        m_Fase = 0;
                        break;
                    default:
                        break;
                }

                enint = false;
            }
        }
        /// <summary>
        /// The dialog is shown modally and so is not disposed on closing; the worker loop ends
        /// here, when run is cleared.
        /// </summary>
        private void DSP_Formatear_Memoria_BG_FormClosed(object sender, FormClosedEventArgs e)
        {
            run = false;
        }
        #region Codigo generado por el Diseñador de Windows Forms
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Formatear_Memoria_BG));
            this.bCancel = new System.Windows.Forms.Button();
            this.bOk = new System.Windows.Forms.Button();
            this.lProgress = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.bgFormat = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(209, 46);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 0;
            this.bCancel.Text = "Cancelar";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.opcCancel_Click);
            // 
            // bOk
            // 
            this.bOk.Location = new System.Drawing.Point(128, 46);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 1;
            this.bOk.Text = "Pausa";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Visible = false;
            this.bOk.Click += new System.EventHandler(this.bPause_Click);
            // 
            // lProgress
            // 
            this.lProgress.AutoSize = true;
            this.lProgress.Location = new System.Drawing.Point(4, 4);
            this.lProgress.Name = "lProgress";
            this.lProgress.Size = new System.Drawing.Size(49, 13);
            this.lProgress.TabIndex = 3;
            this.lProgress.Text = "Progreso";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(4, 20);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(280, 20);
            this.progressBar.TabIndex = 4;
            // 
            // bgFormat
            // 
            this.bgFormat.WorkerReportsProgress = true;
            this.bgFormat.WorkerSupportsCancellation = true;
            this.bgFormat.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgFormat_DoWork);
            this.bgFormat.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgFormat_ProgressChanged);
            // 
            // DSP_Formatear_Memoria_BG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(290, 75);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.lProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSP_Formatear_Memoria_BG";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.DSP_Formatear_Memoria_BG_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DSP_Formatear_Memoria_BG_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

    }
}
