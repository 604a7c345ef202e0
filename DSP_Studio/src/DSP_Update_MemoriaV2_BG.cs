/*
 * Writes one stored equalizer memory to a DSP box over the box's network driver and shows the
 * progress in a small tool window. When the form opens, a BackgroundWorker starts and calls
 * ReportProgress every 10 ms. Each call makes bgSave_ProgressChanged run on the UI thread as a
 * tick of a state machine held in m_Fase, with m_Fase_Val as the sub-step while sending. Phase 2
 * loads the memory into the shared EqualizerV2 and builds the packets. Phases 17 and 18 send them
 * and poll the driver's acknowledgement flags, 32 updates the local memory record, and 48, 128 or
 * 143 release the box. Closing the form stops the loop and clears the driver's Exclusive flag.
 */
using System;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Keeps all progress of the write in fields between ticks, because each tick handles one phase
    /// and then returns.
    /// </summary>
    public class DSP_Update_MemoriaV2_BG : Form
    {
        public Cajas cajas;
        public Configuracion config;
        /// <summary>
        /// State of the tick machine: 0 and 1 are idle, 2 prepares, 16 to 18 send and wait, 32 and
        /// 48 finish a box, 128 ends the run, 143 is the cancel path and 4 shows an error.
        /// </summary>
        private int m_Fase;
        /// <summary>
        /// Index into selected of the box being written; it also drives the per-box progress bar.
        /// </summary>
        private int m_Pos;
        /// <summary>
        /// Zero-based index into the box's Memorias; the memory packet carries it as m_Mem + 1.
        /// </summary>
        private int m_Mem;
        /// <summary>
        /// Set to true by the constructor, which makes phase 128 close the form by itself.
        /// </summary>
        private bool m_Auto;
        /// <summary>
        /// Index into cajas.cajas, always read from selected[m_Pos].
        /// </summary>
        private int m_Target;
        /// <summary>
        /// Counts activity timeouts while waiting in phase 18. Phase 17 gives up once the count is
        /// above 4, that is, on the fifth timeout.
        /// </summary>
        private int m_Try;
        /// <summary>
        /// Name written into the memory packet and, after success, into the local memory record.
        /// </summary>
        private string m_Name;
        /// <summary>
        /// Box indices to write; the constructor fills it with exactly one entry.
        /// </summary>
        private int[] selected;
        /// <summary>
        /// Sub-step 1 to 7 that phase 17 acts on and phase 18 waits for; 8 means all steps are
        /// done.
        /// </summary>
        private int m_Fase_Val;
        /// <summary>
        /// Public flag set only in phase 128, so code holding the form can read whether the run
        /// reached its end.
        /// </summary>
        public bool Final;
        /// <summary>
        /// Keeps the DoWork loop running; FormClosed clears it.
        /// </summary>
        private bool run;
        /// <summary>
        /// Guard against re-entry: a tick that starts while another is still inside the handler
        /// returns at once.
        /// </summary>
        private bool enint;
        /// <summary>
        /// Shared equalizer that receives the memory's bands and is passed to the packet builders.
        /// </summary>
        private EqualizerV2 eq;
        /// <summary>
        /// Deadline for fixed waits between steps, set to 200 ms or 4000 ms ahead.
        /// </summary>
        private DateTime _TimeOutPausa;
        /// <summary>
        /// Deadline for a reply in phase 18, set timeoutgeneral (4) seconds ahead.
        /// </summary>
        private DateTime _TimeOutActividad;
        /// <summary>
        /// Memory command sent in step 4.
        /// </summary>
        private string PackMem;
        /// <summary>
        /// Single binary picture packet used when MODOUDP is not 1.
        /// </summary>
        private byte[] PackIMG;
        /// <summary>
        /// Picture split into blocks for UDP mode; the driver's ImageACK_B picks the block to send
        /// next.
        /// </summary>
        private byte[][] PackIMG_UDP;

        private System.ComponentModel.IContainer components;
        public System.ComponentModel.BackgroundWorker bgSave;
        public ProgressBar progressBar;
        public Label lProgress;
        public Button bCancel;
        public Button bPause;
        public ProgressBar progressBarMaq;
        public Label lProgressMaq;

        // RED
        private int timeoutgeneral = 4;

        /// <summary>
        /// Copies the references it is given. Assigning the ref parameters to fields never replaces
        /// the caller's variables. Nothing is sent before Load.
        /// </summary>
        public DSP_Update_MemoriaV2_BG(ref Configuracion _config, ref Cajas _cajas, int _caja, int _mem, EqualizerV2 _v, string _name)
        {
            eq = _v;
            config = _config;
            cajas = _cajas;
            m_Auto = true;

            Final = false;
            run = false;

            m_Pos = 0;
            m_Fase = 0;
            m_Fase_Val = 0;
            m_Mem = _mem;
            m_Name = _name;

            selected = new int[1];
            selected[0] = _caja;

            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Sets the title and label text through config.Localize; SuspendLayout and ResumeLayout
        /// group the two changes into one layout pass.
        /// </summary>
        private void Localize()
        {
            SuspendLayout();
            Text = config.Localize.Text("Grabar memoria");
            lProgress.Text = config.Localize.Text("Progreso");
            ResumeLayout();
        }

        /// <summary>
        /// In idle phases 0 and 1 this closes the form. During a write it only requests phase 143,
        /// which releases the box and returns to idle, so a second click is needed to close.
        /// </summary>
        private void opcCancel_Click(object sender, EventArgs e)
        {
            // FASE NO CANCELABLE
            if (m_Fase > 1)
            {
                m_Fase = 143;
                return;
            }
            Close();
        }

        /// <summary>
        /// Ignored while a write is running. In idle phases it sets m_Fase to 2, which repeats the
        /// whole write from preparation. InitializeComponent creates this button hidden.
        /// </summary>
        private void bPause_Click(object sender, EventArgs e)
        {
            // FASE NO CANCELABLE
            if (m_Fase > 1) return;

            // FASE PAUSA
            if (m_Fase == 129)
            {
                m_Try = 0;
                TimeOutActividad_Reset();
                m_Fase = 130;
                return;
            }

            // FASE CONTINUADOR
            m_Fase = 2; // a la espera...
        }

        /// <summary>
        /// The phase is set before the worker starts, so the first tick already prepares the write.
        /// </summary>
        private void DSP_Save_Memoria_BG_Load(object sender, EventArgs e)
        {
            m_Fase = 2; // a la espera...
            run = true; // habilitador de background worker
            bgSave.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a pool thread and does no work of its own. Each ReportProgress queues a
        /// ProgressChanged call to the UI thread, so a tick happens about every 10 ms until run is
        /// cleared.
        /// </summary>
        private void bgSave_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            while (run)
            {
                bgSave.ReportProgress(0);
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Example: at 10:00:00 the deadline becomes 10:00:04.
        /// </summary>
        private void TimeOutActividad_Reset()
        {
            _TimeOutActividad = DateTime.Now.AddSeconds(timeoutgeneral);
        }

        /// <summary>
        /// Short wait used before step 2 and after step 7.
        /// </summary>
        private void TimeOutPausa_Reset_Short()
        {
            _TimeOutPausa = DateTime.Now.AddMilliseconds(200);
        }

        /// <summary>
        /// Long wait used for steps 3 and 5 and after each picture send.
        /// </summary>
        private void TimeOutPausa_Reset()
        {
            _TimeOutPausa = DateTime.Now.AddMilliseconds(4000);
        }

        /// <summary>
        /// Returns true once the deadline has passed and re-arms it at the same time. While a reply
        /// is missing, it therefore fires once every 4 s, and each firing counts one retry.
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

        /// <summary>
        /// Re-arms to 4000 ms after firing, even if the short reset was used last. Phase 17 sets
        /// the deadline again before the next wait, so only the first expiry matters.
        /// </summary>
        private bool TimeOutPausa()
        {
            if (DateTime.Now > _TimeOutPausa)
            {
                TimeOutPausa_Reset();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles one phase per tick. It runs on the UI thread, so it updates the controls
        /// directly.
        /// </summary>
        private void bgSave_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (enint) return;
            enint = true;
            int v, q;

            switch (m_Fase)
            {
                // *********************************************** FINALES DE ERROR
                case 4:
                    // Shows the hardware id of the box at index m_Pos, re-enables writing and
                    // parks in idle phase 1.
                    lProgress.Text = config.Localize.Text("Error en caja: ") + cajas.cajas[m_Pos].Hardware_ID;
                    bPause.Enabled = true;
                    bPause.Text = config.Localize.Text("Grabar");
                    bCancel.Text = config.Localize.Text("Salir");
                    m_Fase = 1;
                    break;
                case 0:
                    // Phase 0 is reached after 128 or 143. It restores the idle button labels and
                    // moves to phase 1, which has no case, so later ticks do nothing.
                    bPause.Enabled = true; // permitir grabar
                    bPause.Text = config.Localize.Text("Grabar");
                    bCancel.Text = config.Localize.Text("Salir");
                    m_Fase = 1;
                    break;
                // *********************************************** INICIO PROGRAMACIÓN
                case 2:
                    bPause.Text = config.Localize.Text("Grabar");
                    bPause.Enabled = false;
                    bCancel.Text = config.Localize.Text("Cancelar");

                    m_Try = 0;
                    // Set before the connection check, so a missing or disconnected box can still
                    // switch to 128 below.
                    m_Fase = 16;

                    m_Fase_Val = 0;

                    m_Pos = 0; // indexador de las que hay que programar
                    m_Target = selected[m_Pos]; // si no tiene selección...
                    lProgressMaq.Text = (m_Pos + 1).ToString() + "/" + selected.Length.ToString();
                    // progressBarMaq counts boxes. progressBar gets 1..24 here, but phase 16
                    // narrows it to 1..8.
                    progressBarMaq.Maximum = selected.Length;
                    progressBarMaq.Minimum = 0;
                    progressBarMaq.Value = m_Pos;
                    progressBar.Maximum = 24;
                    progressBar.Minimum = 1;
                    progressBar.Value = 1;

                    // With no driver or no connection the run skips to 128, which still releases
                    // the box.
                    if (cajas.cajas[m_Target].Drv_NETV2 == null || cajas.cajas[m_Target].Connect == 0)
                    {
                        m_Fase = 128;
                        break;
                    }

                    // ReadyUpdate stays 0 while the target is being written and is set to 1 in
                    // phase 48, or in 128 or 143 when the run ends early.
                    cajas.cajas[m_Target].ReadyUpdate = 0;

                    // Moves the box's three poll deadlines 5 s ahead. Phase 17 repeats this in
                    // most steps while the write goes on.
                    cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000);
                    cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                    cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);

                    // Clears the flags that phase 18 waits on. ImageACK_B = 0 makes the first UDP
                    // send use block 0.
                    cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                    cajas.cajas[m_Target].Drv_NETV2.ImageACK = false;
                    cajas.cajas[m_Target].Drv_NETV2.SaveACK = false;
                    cajas.cajas[m_Target].Drv_NETV2.ImageACK_B = 0;

                    // Copies the six bands of the memory into eq. If reading a Gain throws, that
                    // band's gain is set to 0.
                    if (eq != null)
                    {
                        eq.Visible = true;
                        eq.Mode_Image = false;
                        for (int i = 0; i < 6; i++)
                        {
                            eq.eq[i].Fq = cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Fq;
                            try { eq.eq[i].Gain = cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Gain; }
                            catch { eq.eq[i].Gain = 0; }

                            eq.eq[i].Q = cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Q;
                            eq.eq[i].Filter = cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Filter;
                            eq.eq[i].Order = cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Order;
                            eq.eq[i].Bypass = cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Bypass;
                        }
                    }

                    // Repaints eq after the bands are loaded and before eq is passed to the packet
                    // builders.
                    eq.Grafica(-1);
                    eq.Refresh();
                    eq.Invalidate();

                    v = m_Target;

                    // A memory named "*" gets no picture and is packed with flag 0. In that case
                    // PackIMG and PackIMG_UDP stay null and step 2 is skipped.
                    if (cajas.cajas[m_Target].Memorias[m_Mem].Sets.Name != "*")
                    {
                        // A MODOUDP value other than 1 builds one picture packet; 1 builds the
                        // block array.
                        if (cajas.cajas[m_Target].Drv_NETV2.MODOUDP != 1)
                            PackIMG = cajas.SaveV2_MEM_Image(eq, m_Mem);
                        else
                            PackIMG_UDP = cajas.SaveV2_MEM_Image_UDP(eq, m_Mem);
                    }
                    else
                    {
                        PackIMG = null;
                        PackIMG_UDP = null;
                    }

                    // Builds the memory packet from the memory number (m_Mem 0 becomes 1),
                    // BasePreset minus one, the box's gain, mute, limiter, delays, polarity and
                    // the picture flag.
                    PackMem = cajas.SaveV2_MEM(
                        eq,
                        m_Mem + 1,
                        m_Name,
                        cajas.cajas[v].BasePreset - 1,
                        cajas.cajas[v].Gain,
                        cajas.cajas[v].Mute,
                        cajas.cajas[v].Limiter,
                        cajas.cajas[v].Delay_ms,
                        cajas.cajas[v].Delay_mts,
                        cajas.cajas[v].Polarity,
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.Name == "*" ? 0 : 1);

                    // Flushes the socket, then sets Exclusive, which is cleared only in
                    // FormClosed.
                    cajas.cajas[m_Target].Drv_NETV2.cSocket.Flush();
                    cajas.cajas[m_Target].Drv_NETV2.Exclusive = true;

                    break;
                // *********************************************** BUCLE PRINCIPAL
                case 16:
                    // Starts the send sequence at step 1 with a fresh try count. Phase 48 comes
                    // back here for the next box without repeating phase 2, so the packets built
                    // for the first box are used again.
                    m_Try = 0;
                    m_Fase_Val = 1;
                    m_Target = selected[m_Pos]; // si no tiene selección...
                    progressBar.Maximum = 8;
                    progressBar.Minimum = 1;
                    progressBar.Value = 1;

                    // no poner a cero pq ahora se hace en el anterior

                    if (cajas.cajas[m_Target].Drv_NETV2 == null || cajas.cajas[m_Target].Connect == 0)
                    {
                        m_Fase = 128;
                        break;
                    }

                    m_Fase = 17;
                    // Cleared so that step 2 counts only a stored report that arrives after this
                    // point.
                    cajas.cajas[m_Target].Drv_NETV2.ImageACKStored = false;
                    break;
                // *********************************************** FASE 1 -> ENVIO DE PARAMETROS.
                case 17:

                    // The box stays suspended from here until phase 48, 128 or 143 releases it.
                    cajas.cajas[m_Target].Suspend = true;

                    // After the fifth activity timeout the write stops at 128, which releases the
                    // box.
                    if (m_Try > 4)
                    {
                        m_Fase = 128;
                        break;
                    }

                    // Every send or resend re-arms the 4 s reply deadline.
                    TimeOutActividad_Reset();
                    progressBar.Value = m_Fase_Val;
                    // Example: step 4 of maximum 8 gives 50%. The step text set below replaces
                    // this label text within the same tick.
                    q = (progressBar.Value * 100) / progressBar.Maximum;
                    lProgress.Text = q.ToString() + "%";

                    // Acts on the current step, and phase 18 then waits for it: 1 short wait, 2
                    // picture, 3 long wait, 4 memory packet, 5 long wait, 6 select memory, 7 short
                    // wait.
                    switch (m_Fase_Val)
                    {
                        // Flushes the socket and waits 200 ms before the picture is sent.
                        case 1:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            cajas.cajas[m_Target].Drv_NETV2.cSocket.Flush();
                            cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);

                            TimeOutPausa_Reset_Short();
                            break;
                        // Clears the flags and then sends the picture. With no picture it jumps to
                        // step 3, so phase 18 simply waits 4 s.
                        case 2:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            if (cajas.cajas[m_Target].Drv_NETV2 != null)
                            {
                                cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                                cajas.cajas[m_Target].Drv_NETV2.SaveACK = false;
                                cajas.cajas[m_Target].Drv_NETV2.ImageACK = false;
                                cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);

                                if ((PackIMG != null) || (PackIMG_UDP != null))
                                {
                                    if (cajas.cajas[m_Target].Drv_NETV2.MODOUDP != 1)
                                        cajas.cajas[m_Target].Drv_NETV2.CommandBin(PackIMG);
                                    else
                                    {
                                        // Sends the block that ImageACK_B names; a negative index
                                        // sends nothing and only re-arms the wait.
                                        if (cajas.cajas[m_Target].Drv_NETV2.ImageACK_B >= 0)
                                            cajas.cajas[m_Target].Drv_NETV2.CommandBin(PackIMG_UDP[cajas.cajas[m_Target].Drv_NETV2.ImageACK_B]);
                                        TimeOutPausa_Reset();
                                    }
                                }
                                else
                                    m_Fase_Val = 3;
                            }
                            // Re-arms the long wait in every branch of this step.
                            TimeOutPausa_Reset();
                            break;
                        case 3:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            TimeOutPausa_Reset();
                            break;
                        // Sends the memory packet; phase 18 waits for SaveACK.
                        case 4:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            if (cajas.cajas[m_Target].Drv_NETV2 != null)
                            {
                                cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                                cajas.cajas[m_Target].Drv_NETV2.SaveACK = false;
                                cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);

                                cajas.cajas[m_Target].Drv_NETV2.Send_Command(PackMem, true);
                            }
                            break;
                        // Long wait after saving; phase 18 then moves past step 6 to step 7.
                        case 5:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                            TimeOutPausa_Reset();
                            break;
                        case 6:
                            lProgress.Text = config.Localize.Text("Seleccionando memoria");
                            if (cajas.cajas[m_Target].Drv_NETV2 != null)
                            {
                                cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                                cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);

                                // Example: m_Mem 2 with TopPreset 10 selects memory 13.
                                cajas.cajas[m_Target].Drv_NETV2.Set_Memoria(m_Mem + cajas.cajas[m_Target].TopPreset + 1);

                            }
                            break;
                        // Short wait before the box is counted as done.
                        case 7:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                            TimeOutPausa_Reset_Short(); // RED
                            break;

                    }
                    // Every step, including a resend after a timeout, continues in phase 18.
                    m_Fase = 18; // a la espera...
                    break;
                // *********************************************** FASE 4
                case 18:
                    // When the condition for the current step is met, this advances m_Fase_Val and
                    // returns to 17 to act on the next step.
                    if (cajas.cajas[m_Target].Drv_NETV2 != null)
                    {
                        switch (m_Fase_Val)
                        {
                            case 1:
                                if (TimeOutPausa())
                                {
                                    m_Fase_Val++;
                                    m_Fase = 17; // a la espera...
                                }
                                break;
                            case 2:
                                if (cajas.cajas[m_Target].Drv_NETV2.ImageACK)
                                {
                                    // A picture acknowledged but not reported as stored goes back
                                    // to 16, which restarts at step 1 with m_Try at 0.
                                    if (cajas.cajas[m_Target].Drv_NETV2.ImageACKStored == false)
                                    {
                                        m_Fase = 16; // comprobar reintento
                                        break;
                                    }
                                    // In UDP mode step 2 sends the next image block until all are
                                    // acknowledged (ImageACK_B -1).
                                    if ((cajas.cajas[m_Target].Drv_NETV2.MODOUDP == 1) && (cajas.cajas[m_Target].Drv_NETV2.ImageACK_B != -1))
                                    {
                                        m_Fase = 17;
                                        break;
                                    }
                                    m_Fase_Val++;
                                    m_Fase = 17; // a la espera...
                                }
                                break;
                            case 3:
                                if (TimeOutPausa())
                                {
                                    m_Fase_Val++;
                                    m_Fase = 17; // a la espera...
                                }
                                break;
                            case 4:
                                if (cajas.cajas[m_Target].Drv_NETV2.SaveACK)
                                {
                                    m_Fase_Val++;
                                    m_Fase = 17; // a la espera...
                                }
                                break;
                            case 5:
                                if (TimeOutPausa())
                                {
                                    m_Fase_Val++;
                                    // Two increments move from step 5 to step 7, so step 6 is not
                                    // reached from here.
                                    m_Fase_Val++;
                                    m_Fase = 17; // a la espera...
                                }
                                break;
                            case 6:
                                if (cajas.cajas[m_Target].Drv_NETV2.ACK)
                                {
                                    m_Fase_Val++;
                                    m_Fase = 17; // a la espera...
                                }
                                break;
                            case 7:
                                if (TimeOutPausa())
                                {
                                    // Value 8 is past the last step; the bar is filled and the
                                    // local record is updated next.
                                    m_Fase_Val++;
                                    progressBar.Value = m_Fase_Val;
                                    m_Fase = 32; // a la espera...
                                }
                                break;
                        }
                    }
                    // Checked after the switch. An expired reply deadline sends the run back to 17
                    // to resend the same step and counts a try, and on that tick it takes
                    // precedence over the phase the switch set.
                    if (TimeOutActividad())
                    {
                        m_Try++;
                        m_Fase = 17; // reintentar
                    }
                    break;
                // *********************************************************************** BBDD UPDATE
                case 32:
                    lProgress.Text = config.Localize.Text("Update memoria");

                    // The mask keeps the index within 0..31; for example, 35 becomes 3, and 0..31
                    // stay unchanged.
                    cajas.cajas[m_Target].Memorias[m_Mem & 31].Sets.Name = m_Name;
                    cajas.cajas[m_Target].Memorias[m_Mem & 31].Free = false;
                    // Clears the box's Editant and Modificado flags after a successful write.
                    cajas.cajas[m_Target].Editant = false;
                    cajas.cajas[m_Target].Modificado = false;

                    m_Try = 0;
                    TimeOutActividad_Reset();
                    m_Fase = 48; // FIN - Programar la proxima
                    break;
                case 48:
                    cajas.cajas[m_Target].ReadyUpdate = 1;

                    cajas.cajas[m_Target].Suspend = false;
                    m_Pos++; // avanzar en buscar

                    // Keeps the bar and counter at their maximum once the last box is done, so
                    // Value never exceeds Maximum.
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
                    // More boxes go back to 16; otherwise the run ends at 128.
                    if (m_Pos < selected.Length)
                        m_Fase = 16; // a la espera...
                    else
                        m_Fase = 128;
                    break;
                // *********************************************** FINAL
                case 128:
                    // Also reached on disconnect or after too many tries, so this text appears in
                    // those cases too.
                    lProgress.Text = config.Localize.Text("Programación finalizada");
                    cajas.cajas[m_Target].Suspend = false;
                    cajas.cajas[m_Target].ReadyUpdate = 1;
                    m_Try = 0;
                    TimeOutActividad_Reset();

                    m_Fase_Val = 0;
                    m_Fase = 0;
                    Final = true;
                    // m_Auto is only ever set to true, in the constructor, so the form closes
                    // here.
                    if (m_Auto) Close();
                    break;
                // *********************************************** EXITOS CANCELADOS
                case 143:
                    // The cancel path releases the box and resets the try counter, the activity
                    // timer and the memory index before returning to phase 0.
                    cajas.cajas[m_Target].Suspend = false;
                    cajas.cajas[m_Target].ReadyUpdate = 1;
                    m_Try = 0;
                    TimeOutActividad_Reset();

                    // m_Mem becomes 0, so a later restart through bPause would write memory index
                    // 0.
                    m_Mem = 0;
                    m_Fase = 0; // Edición
                    break;
            }
            enint = false;
        }

        /// <summary>
        /// Clearing Exclusive is wrapped in try because the driver can be null. Setting run to
        /// false ends the DoWork loop.
        /// </summary>
        private void DSP_Save_Memoria_BG_FormClosed(object sender, FormClosedEventArgs e)
        {
            try { cajas.cajas[m_Target].Drv_NETV2.Exclusive = false; }
            catch { }
            run = false; // parar BG
            bgSave.CancelAsync();
        }

        /// <summary>
        /// Releases the designer-created components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two bars, labels and buttons, with bPause hidden. It sets up bgSave to report
        /// progress and allow cancellation, and wires Load and FormClosed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSP_Save_Memoria_BG));
            progressBar = new ProgressBar();
            lProgress = new Label();
            bCancel = new Button();
            bPause = new Button();
            progressBarMaq = new ProgressBar();
            lProgressMaq = new Label();
            bgSave = new System.ComponentModel.BackgroundWorker();
            SuspendLayout();
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(4, 64);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(280, 20);
            progressBar.TabIndex = 7;
            // 
            // lProgress
            // 
            lProgress.AutoSize = true;
            lProgress.Location = new System.Drawing.Point(1, 45);
            lProgress.Name = "lProgress";
            lProgress.Size = new System.Drawing.Size(49, 13);
            lProgress.TabIndex = 6;
            lProgress.Text = "Progreso";
            // 
            // bCancel
            // 
            bCancel.Location = new System.Drawing.Point(209, 90);
            bCancel.Name = "bCancel";
            bCancel.Size = new System.Drawing.Size(75, 23);
            bCancel.TabIndex = 0;
            bCancel.Text = "Cancelar";
            bCancel.UseVisualStyleBackColor = true;
            bCancel.Click += new EventHandler(opcCancel_Click);
            // 
            // bPause
            // 
            bPause.Location = new System.Drawing.Point(128, 90);
            bPause.Name = "bPause";
            bPause.Size = new System.Drawing.Size(75, 23);
            bPause.TabIndex = 1;
            bPause.Text = "Pausa";
            bPause.UseVisualStyleBackColor = true;
            bPause.Visible = false;
            bPause.Click += new EventHandler(bPause_Click);
            // 
            // progressBarMaq
            // 
            progressBarMaq.ForeColor = System.Drawing.Color.YellowGreen;
            progressBarMaq.Location = new System.Drawing.Point(4, 20);
            progressBarMaq.Name = "progressBarMaq";
            progressBarMaq.Size = new System.Drawing.Size(280, 20);
            progressBarMaq.TabIndex = 8;
            // 
            // lProgressMaq
            // 
            lProgressMaq.AutoSize = true;
            lProgressMaq.Location = new System.Drawing.Point(1, 4);
            lProgressMaq.Name = "lProgressMaq";
            lProgressMaq.Size = new System.Drawing.Size(49, 13);
            lProgressMaq.TabIndex = 9;
            lProgressMaq.Text = "Progreso";
            // 
            // bgSave
            // 
            bgSave.WorkerReportsProgress = true;
            bgSave.WorkerSupportsCancellation = true;
            bgSave.DoWork += new System.ComponentModel.DoWorkEventHandler(bgSave_DoWork);
            bgSave.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bgSave_ProgressChanged);
            // 
            // DSP_Update_MemoriaV2_BG
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(288, 119);
            Controls.Add(lProgressMaq);
            Controls.Add(progressBarMaq);
            Controls.Add(bPause);
            Controls.Add(bCancel);
            Controls.Add(progressBar);
            Controls.Add(lProgress);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DSP_Save_Memoria_BG";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += new FormClosedEventHandler(DSP_Save_Memoria_BG_FormClosed);
            Load += new EventHandler(DSP_Save_Memoria_BG_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
