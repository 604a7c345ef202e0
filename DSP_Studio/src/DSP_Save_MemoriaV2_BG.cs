/*
 * Writes one memory preset to one or more DSP units and shows progress in a small window. Load
 * starts a BackgroundWorker whose loop only reports progress every 10 ms, so all the work runs on
 * the UI thread inside bgSave_ProgressChanged, as a state machine on m_Fase with sub-steps in
 * m_Fase_Val. State 2 builds the image and data packages once, state 16 starts each unit, and 17
 * and 18 alternate between sending a step's command and waiting for its acknowledgement or a
 * timer. States 32 and 48 record the result and move to the next unit, and 128 finishes. Cancel
 * and Pause only change m_Fase, which the next tick acts on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace DSP_Studio
{
    public partial class DSP_Save_MemoriaV2_BG : Form
    {
        /// <summary>
        /// Shared unit collection; every unit is addressed as cajas.cajas[index], with indices
        /// taken from selected or cajas.Focus.
        /// </summary>
        public Cajas cajas;
        public Configuracion config;
        /// <summary>
        /// State of the machine run by bgSave_ProgressChanged; the switch handles 0, 1, 2, 4, 16,
        /// 17, 18, 32, 48, 128 and 143, and values 0 and 1 mean idle.
        /// </summary>
        private int m_Fase;
        /// <summary>
        /// Position in selected of the unit being written; m_Target is selected[m_Pos].
        /// </summary>
        private int m_Pos;
        /// <summary>
        /// Memory slot index; the data command carries m_Mem + 1 and the select command carries
        /// m_Mem + TopPreset + 1.
        /// </summary>
        private int m_Mem;
        /// <summary>
        /// When true, the window closes itself as soon as state 128 is reached.
        /// </summary>
        private bool m_Auto;
        private int m_Origen;
        private int m_Target;
        /// <summary>
        /// Counts activity timeouts while waiting in state 18; it is reset whenever a unit starts
        /// or an image chunk is acknowledged.
        /// </summary>
        private int m_Try;
        /// <summary>
        /// Seconds of silence allowed before the activity watchdog in state 18 fires.
        /// </summary>
        private int timeoutgeneral = 4;
        private string m_Name;
        private int[] selected;
        /// <summary>
        /// Sub-step 1 to 7 of the current unit; odd steps are timed pauses, even steps send a
        /// command and wait for its ACK flag. It also drives progressBar, whose maximum is 8.
        /// </summary>
        private int m_Fase_Val = 0;

        /// <summary>
        /// Set in state 128 so a caller can tell, after the window closes, that the run reached its
        /// end.
        /// </summary>
        public bool Final;
        /// <summary>
        /// Keeps the DoWork loop alive; it is set before the worker starts and cleared when the
        /// form closes.
        /// </summary>
        bool run;
        /// <summary>
        /// Re-entry guard so one tick's handler never runs inside another.
        /// </summary>
        bool enint;
        EqualizerV2 eq;
        /// <summary>
        /// Deadline for the pauses of odd sub-steps, 200 ms or 4000 ms ahead.
        /// </summary>
        DateTime _TimeOutPausa;
        /// <summary>
        /// Deadline of the activity watchdog, timeoutgeneral seconds ahead.
        /// </summary>
        DateTime _TimeOutActividad;
        int modo_copy; // Utilizado para clonar sólo valores de PEQ i XO. Les valors es dejen al procesador destino (=0)
        /// <summary>
        /// Memory data command built once in state 2 and sent in sub-step 4 to every selected unit.
        /// </summary>
        string PackMem;
        /// <summary>
        /// Whole binary image, sent in one CommandBin call in sub-step 2 when the unit is not in
        /// UDP mode.
        /// </summary>
        byte[] PackIMG;
        /// <summary>
        /// Image split into chunks for UDP mode; the driver's ImageACK_B picks the next chunk to
        /// send, and -1 means all chunks are done.
        /// </summary>
        Byte[][] PackIMG_UDP;

        /// <summary>
        /// _ids selects the targets: -2 for all units, -1 for the current selection, and any other
        /// value for that single unit index. _mc is stored as modo_copy.
        /// </summary>
        public DSP_Save_MemoriaV2_BG(ref Configuracion _config, ref Cajas _cajas, int _ids, int _mem, int _org, bool _auto, EqualizerV2 _v, string _name, int _mc = 0)
        {
            eq = _v;
            modo_copy = _mc;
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

            m_Name = _name;

            if (_ids == -2)
                selected = cajas.Select_All();
            else
                if (_ids == -1)
                selected = cajas.Selected(true,false);
            else
            {
                selected = new int[1];
                selected[0] = _ids;
            }

            // Must run before Localize, which writes into the controls created here.
            InitializeComponent();

            Localize();
        }

        /// <summary>
        /// Sets the window title and progress label from the localized text table.
        /// </summary>
        private void Localize()
        {
            SuspendLayout();
            Text = config.Localize.Text("Grabar memoria");
            lProgress.Text = config.Localize.Text("Progreso");
            ResumeLayout();
        }


        /// <summary>
        /// During a run (state above 1), this switches to state 143, which releases the current
        /// unit on the next tick. When idle, it closes the window.
        /// </summary>
        private void opcCancel_Click(object sender, EventArgs e)
        {
            if (m_Fase > 1)
            {
                m_Fase = 143;
                return;
            }
            Close();
        }


        /// <summary>
        /// Acts only when idle (state 0 or 1): it moves to state 2, which restarts the whole save
        /// from the first selected unit.
        /// </summary>
        private void bPause_Click(object sender, EventArgs e)
        {
            if (m_Fase > 1)
                return;
            if (m_Fase == 129)
            {
                m_Try = 0;
                TimeOutActividad_Reset();
                m_Fase = 130;
            }
            else
                m_Fase = 2;
        }

        /// <summary>
        /// State 2 and run must be set before the worker starts, or the first ticks would do
        /// nothing or the loop would exit at once.
        /// </summary>
        private void DSP_Save_Memoria_BG_Load(object sender, EventArgs e)
        {
            m_Fase = 2;
            run = true;
            bgSave.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread and does no work itself. Each ReportProgress call raises
        /// ProgressChanged on the UI thread, giving one state-machine tick about every 10 ms.
        /// </summary>
        private void bgSave_DoWork(object sender, DoWorkEventArgs e)
        {
            while (run)
            {
                bgSave.ReportProgress(0);
                Thread.Sleep(10);
            }
        }

        private void TimeOutActividad_Reset()
        {
            _TimeOutActividad = DateTime.Now.AddSeconds(timeoutgeneral);
        }

        private void TimeOutPausa_Reset_Short()
        {
            _TimeOutPausa = DateTime.Now.AddMilliseconds(200);
        }

        private void TimeOutPausa_Reset()
        {
            _TimeOutPausa = DateTime.Now.AddMilliseconds(4000);
        }

        /// <summary>
        /// Returns true once per expired period and re-arms itself, so a stalled wait fires again
        /// every timeoutgeneral seconds.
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
        /// After firing, it always re-arms with the long 4000 ms pause, whatever pause was set
        /// before.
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
        /// One tick of the save state machine. Each state does its work and sets the next state, so
        /// every action runs exactly once per entry into that state.
        /// </summary>
        private void bgSave_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (enint == true)
                return;

            enint = true;

            switch (m_Fase)
            {
                // Shows an error for the unit at m_Pos and goes idle with the Grabar and Salir
                // buttons offered.
                case 4:
                    lProgress.Text = config.Localize.Text("Error en caja: ") + cajas.cajas[m_Pos].Hardware_ID;
                    bPause.Enabled = true;
                    bPause.Text = config.Localize.Text("Grabar");
                    bCancel.Text = config.Localize.Text("Salir");
                    m_Fase = 1;
                    break;
                // Idle entry, reached after a finish or a cancel; it moves to 1 so the buttons are
                // set only once.
                case 0:
                    bPause.Enabled = true;
                    bPause.Text = config.Localize.Text("Grabar");
                    bCancel.Text = config.Localize.Text("Salir");
                    m_Fase = 1;
                    break;
                // Run start: it resets counters and both progress bars and prepares the packages
                // every selected unit will receive.
                case 2:
                    bPause.Text = config.Localize.Text("Grabar");
                    bPause.Enabled = false;
                    bCancel.Text = config.Localize.Text("Cancelar");
                    m_Try = 0;
                    m_Fase = 16;
                    m_Fase_Val = 0;
                    m_Pos = 0;
                    m_Target = selected[m_Pos];
                    lProgressMaq.Text = (m_Pos + 1).ToString() + "/" + selected.Length.ToString();
                    progressBarMaq.Maximum = selected.Length;
                    progressBarMaq.Minimum = 0;
                    progressBarMaq.Value = m_Pos;
                    progressBar.Maximum = 24;
                    progressBar.Minimum = 1;
                    progressBar.Value = 1;
                    // If the first unit has no driver or is offline, the run jumps straight to the
                    // finish state without visiting the other units.
                    if ((cajas.cajas[m_Target].Drv_NETV2 == null) || (cajas.cajas[m_Target].Connect == 0))
                    {
                        m_Fase = 128;
                        break;
                    }
                    // Pushing the poll timers 5 s ahead and clearing the ACK flags keeps regular
                    // polling off the unit and stops stale acknowledgements from advancing the
                    // waits.
                    cajas.cajas[m_Target].ReadyUpdate = 0;
                    cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000); //ya no sera necesario con el Suspend
                    cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                    cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                    cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                    cajas.cajas[m_Target].Drv_NETV2.ImageACK = false;
                    cajas.cajas[m_Target].Drv_NETV2.SaveACK = false;
                    cajas.cajas[m_Target].Drv_NETV2.ImageACK_B = 0;

                    // With modo_copy 0, the focused unit's live settings are copied into the
                    // target's memory slot first. Q is stored in hundredths, so EQ_Q 141 becomes
                    // 1.41, and a band counts as bypassed when EQ_SB is 1.
                    if (modo_copy == 0)
                    {
                        cajas.cajas[m_Target].CurrentName = m_Name;
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.Name = m_Name;

                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.Preset = cajas.cajas[cajas.Focus].BasePreset;
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.GainMuteLow = cajas.cajas[cajas.Focus].Mute;
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.GainLow = cajas.cajas[cajas.Focus].Drv_NETV2.Gain;
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.LimiterLow = cajas.cajas[cajas.Focus].Drv_NETV2.Limiter;
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.Delay_ms = cajas.cajas[cajas.Focus].Drv_NETV2.Delay_ms;
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.Delay_mts = cajas.cajas[cajas.Focus].Drv_NETV2.Delay_mts;
                        cajas.cajas[m_Target].Memorias[m_Mem].Sets.Polarity = cajas.cajas[cajas.Focus].Polarity;
                        for (int i = 0; i < 6; i++)
                        {
                            cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Fq = cajas.cajas[cajas.Focus].Drv_NETV2.EQ_Fq[i];
                            cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Gain = (double)Cajas.Convert_To_GainEQ(cajas.cajas[cajas.Focus].Drv_NETV2.EQ_G[i]);
                            cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Q = cajas.cajas[cajas.Focus].Drv_NETV2.EQ_Q[i] / 100.0d;
                            cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Filter = cajas.cajas[cajas.Focus].Drv_NETV2.EQ_F[i];
                            cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Order = cajas.cajas[cajas.Focus].Drv_NETV2.EQ_O[i];
                            cajas.cajas[m_Target].Memorias[m_Mem].Sets.SetsV2[i].Bypass = cajas.cajas[cajas.Focus].Drv_NETV2.EQ_SB[i] == 1 ? true : false;
                        }
                    }

                    // Loads the EQ graph from the focused unit's memory m_Mem, since the packages
                    // below are built from eq. A gain that cannot be read falls back to 0 dB.
                    if (eq != null)
                    {
                        eq.Visible = true;
                        eq.Mode_Image = false;
                        for (int i = 0; i < 6; i++)
                        {
                            eq.eq[i].Fq = cajas.cajas[cajas.Focus].Memorias[m_Mem].Sets.SetsV2[i].Fq;

                            try
                            {
                                eq.eq[i].Gain = cajas.cajas[cajas.Focus].Memorias[m_Mem].Sets.SetsV2[i].Gain;
                            }
                            catch
                            {
                                eq.eq[i].Gain = 0.0d;
                            }

                            eq.eq[i].Q = cajas.cajas[cajas.Focus].Memorias[m_Mem].Sets.SetsV2[i].Q;
                            eq.eq[i].Filter = cajas.cajas[cajas.Focus].Memorias[m_Mem].Sets.SetsV2[i].Filter;
                            eq.eq[i].Order = cajas.cajas[cajas.Focus].Memorias[m_Mem].Sets.SetsV2[i].Order;
                            eq.eq[i].Bypass = cajas.cajas[cajas.Focus].Memorias[m_Mem].Sets.SetsV2[i].Bypass;
                        }
                    }
                    eq.Grafica(-1);
                    eq.Refresh();
                    eq.Invalidate();

                    // The unit whose driver values (preset, gain, mute, limiter, delay, polarity)
                    // go into PackMem is the focused unit, or the first target when modo_copy is
                    // nonzero. The packages are built only here, so every selected unit receives
                    // the same content.
                    int datosqerenviar = cajas.Focus;
                    if (modo_copy != 0)
                        datosqerenviar = m_Target;

                    // The packing follows the transport of the first target; UDP mode gets a chunk
                    // array, and any other mode gets one image.
                    if (cajas.cajas[m_Target].Drv_NETV2.MODOUDP == 1)

                        PackIMG_UDP = cajas.SaveV2_MEM_Image_UDP(eq, m_Mem);
                    else

                        PackIMG = cajas.SaveV2_MEM_Image(eq, m_Mem);

                    PackMem = cajas.SaveV2_MEM(eq, m_Mem + 1, m_Name, (cajas.cajas[datosqerenviar].Drv_NETV2.BasePresetSeleccionat - 1), cajas.cajas[datosqerenviar].Drv_NETV2.Gain, cajas.cajas[datosqerenviar].Drv_NETV2.Mute, cajas.cajas[datosqerenviar].Drv_NETV2.Limiter, cajas.cajas[datosqerenviar].Drv_NETV2.Delay_ms, cajas.cajas[datosqerenviar].Drv_NETV2.Delay_mts, cajas.cajas[datosqerenviar].Drv_NETV2.Polarity, 1);

                    // Leftover input is flushed and the driver is marked exclusive before the
                    // first command goes out.
                    cajas.cajas[m_Target].Drv_NETV2.cSocket.Flush();
                    cajas.cajas[m_Target].Drv_NETV2.Exclusive = true;
                    break;
                // Per-unit start: it restarts at sub-step 1 with an 8-step progress bar. An
                // offline unit ends the whole run in state 128.
                case 16:
                    m_Try = 0;
                    m_Fase_Val = 1;
                    m_Target = selected[m_Pos];
                    progressBar.Maximum = 8;
                    progressBar.Minimum = 1;
                    progressBar.Value = 1;
                    if ((cajas.cajas[m_Target].Drv_NETV2 == null) || (cajas.cajas[m_Target].Connect == 0))
                        m_Fase = 128;
                    else
                    {
                        m_Fase = 17;
                        // Sub-step 2 accepts an image ACK only after the driver has set this flag;
                        // otherwise it restarts the unit from here.
                        cajas.cajas[m_Target].Drv_NETV2.ImageACKStored = false;
                    }
                    break;
                // Issues the action of the current sub-step, then hands over to state 18 to wait.
                // Each entry marks the unit suspended and re-arms the activity watchdog.
                case 17:
                    cajas.cajas[m_Target].Suspend = true;
                    TimeOutActividad_Reset();
                    progressBar.Value = m_Fase_Val;
                    // Worked example: at sub-step 4 of a maximum of 8, the value is 4 * 100 / 8 =
                    // 50.
                    int percent = progressBar.Value * 100 / progressBar.Maximum;
                    lProgress.Text = (percent).ToString() + "%";
                    switch (m_Fase_Val)
                    {
                        // Short 200 ms settle pause after flushing the socket, before the image is
                        // sent.
                        case 1:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            cajas.cajas[m_Target].Drv_NETV2.cSocket.Flush();
                            cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000); //ya no sera necesario con el Suspend
                            cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].Drv_NETV2.ImageACK_B = 0;
                            TimeOutPausa_Reset_Short();
                            break;
                        case 2:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            if (cajas.cajas[m_Target].Drv_NETV2 != null)
                            {
                                cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                                cajas.cajas[m_Target].Drv_NETV2.SaveACK = false;
                                cajas.cajas[m_Target].Drv_NETV2.ImageACK = false;
                                cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000); //ya no sera necesario con el Suspend
                                cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                                // In UDP mode, only the chunk at index ImageACK_B is sent. State
                                // 18 loops back here for each acknowledged chunk, and a negative
                                // index sends nothing.
                                if (cajas.cajas[m_Target].Drv_NETV2.MODOUDP == 1)
                                {
                                    if (cajas.cajas[m_Target].Drv_NETV2.ImageACK_B >= 0)

                                        cajas.cajas[m_Target].Drv_NETV2.CommandBin(PackIMG_UDP[cajas.cajas[m_Target].Drv_NETV2.ImageACK_B]);

                                    TimeOutPausa_Reset();

                                }
                                else
                                cajas.cajas[m_Target].Drv_NETV2.CommandBin(PackIMG);

                            }
                            // ACK desde Drv_NETV2.cs
                            break;
                        // 4 s pause after the image before the data is sent.
                        case 3:
                            lProgress.Text = config.Localize.Text("Saving IMAGE done");
                            TimeOutPausa_Reset();
                            break;
                        // Sends the memory data; state 18 waits for SaveACK.
                        case 4:
                            lProgress.Text = config.Localize.Text("Saving DATA");
                            if (cajas.cajas[m_Target].Drv_NETV2 != null)
                            {
                                cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                                cajas.cajas[m_Target].Drv_NETV2.SaveACK = false;
                                cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000); //ya no sera necesario con el Suspend
                                cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].Drv_NETV2.Send_Command(PackMem, true);
                            }

                            break;
                        // 4 s pause after the data.
                        case 5:
                            lProgress.Text = config.Localize.Text("Saving DATA done");
                            cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000); //ya no sera necesario con el Suspend
                            cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                            TimeOutPausa_Reset();
                            break;
                        // Selects the written memory on the unit. The number uses the focused
                        // unit's TopPreset; for example, m_Mem 2 with TopPreset 10 sends 13.
                        case 6:
                            lProgress.Text = config.Localize.Text("Seleccionando memoria");
                            if (cajas.cajas[m_Target].Drv_NETV2 != null)
                            {
                                cajas.cajas[m_Target].Drv_NETV2.ACK = false;
                                cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000); //ya no sera necesario con el Suspend
                                cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                                cajas.cajas[m_Target].Drv_NETV2.Set_Memoria(m_Mem + cajas.cajas[cajas.Focus].TopPreset + 1);
                            }
                            break;
                        // Final 200 ms pause before the result is recorded.
                        case 7:
                            lProgress.Text = config.Localize.Text("Grabando Memoria");
                            cajas.cajas[m_Target].PollTimer = DateTime.Now.AddMilliseconds(5000); //ya no sera necesario con el Suspend
                            cajas.cajas[m_Target].PollUpdateTimer = DateTime.Now.AddMilliseconds(5000);
                            cajas.cajas[m_Target].PollGetTimer = DateTime.Now.AddMilliseconds(5000);
                            TimeOutPausa_Reset_Short();
                            break;
                    }
                    // Every sub-step goes on to state 18, so the command above is sent once per
                    // entry into 17.
                    m_Fase = 18;
                    break;
                // Waits for the current sub-step to complete. Odd steps advance when their pause
                // expires, and even steps advance when the driver sets the matching ACK flag.
                case 18:
                    if (cajas.cajas[m_Target].Drv_NETV2 != null)
                    {
                        switch (m_Fase_Val)
                        {
                            case 1:
                                if (TimeOutPausa() == true)
                                {
                                    Console.WriteLine("TO->TimeOutPausa (1)");
                                    m_Fase_Val++;
                                    m_Fase = 17;
                                }
                                break;
                            case 2:
                                if (cajas.cajas[m_Target].Drv_NETV2.ImageACK)
                                {
                                    if (!cajas.cajas[m_Target].Drv_NETV2.ImageACKStored)
                                    {
                                        // An image acknowledged but not reported as stored
                                        // restarts this unit from sub-step 1.
                                        m_Fase = 16;
                                        break;
                                    }
                                    if (cajas.cajas[m_Target].Drv_NETV2.MODOUDP == 1)
                                    {
                                        lProgress.Text = config.Localize.Text("Saving IMAGE");
                                        // ImageACK_B of -1 means the last chunk was acknowledged.
                                        // Any other value stays in sub-step 2 and goes back to
                                        // state 17 to send the chunk at that index.
                                        if (cajas.cajas[m_Target].Drv_NETV2.ImageACK_B == -1)
                                        {
                                            m_Fase_Val++;
                                            m_Fase = 17;
                                            m_Try = 0;
                                        }
                                        else
                                        {
                                            m_Try = 0;
                                            m_Fase = 17;
                                            TimeOutPausa_Reset();
                                        }
                                    }
                                    else
                                    {
                                        m_Fase_Val++;
                                        m_Fase = 17;
                                    }
                                }
                                break;
                            case 3:
                                if (TimeOutPausa() == true)
                                {
                                    Console.WriteLine("TO->TimeOutPausa (3)");
                                    m_Fase_Val++;
                                    m_Fase = 17;
                                }
                                break;
                            case 4:
                                if (cajas.cajas[m_Target].Drv_NETV2.SaveACK)
                                {
                                    m_Fase_Val++;
                                    m_Fase = 17;
                                }
                                break;
                            case 5:
                                if (TimeOutPausa() == true)
                                {
                                    Console.WriteLine("TO->TimeOutPausa (5)");
                                    m_Fase_Val++;
                                    // With modo_copy 1, sub-step 6 (selecting the memory) is
                                    // skipped, going from 5 straight to 7.
                                    if (modo_copy == 1)
                                    {
                                        m_Fase_Val++;
                                    }
                                    m_Fase = 17;
                                }
                                break;
                            case 6:
                                if (cajas.cajas[m_Target].Drv_NETV2.ACK)
                                {
                                    m_Fase_Val++;
                                    m_Fase = 17;
                                }
                                break;
                            case 7:
                                if (TimeOutPausa() == true)
                                {
                                    Console.WriteLine("TO->TimeOutPausa (7)");
                                    m_Fase_Val++;
                                    progressBar.Value = m_Fase_Val;
                                    m_Fase = 32;
                                }
                                break;
                        }
                    }
                    // Watchdog for any sub-step: the first expiry sends a dummy command to the
                    // unit. Each later expiry returns to state 17, which repeats the current
                    // sub-step's action.
                    if (TimeOutActividad() == true)
                    {
                        Console.WriteLine("TO->TimeOutActividad");
                        if (m_Try == 0)
                        {
                            cajas.cajas[m_Target].Drv_NETV2.Dummy_Command(true);
                            m_Try++;
                        }
                        else
                        {
                                m_Try++;
                                m_Fase = 17;
                        }
                    }
                    break;
                // Records the result in the local model; the slot index is masked with & 31, so
                // m_Mem 33 writes slot 1. The slot is named, marked used and cleared of its edit
                // and modified flags.
                case 32:
                    lProgress.Text = config.Localize.Text("Update memoria");
                    cajas.cajas[m_Target].Memorias[m_Mem & 31].Sets.Name = m_Name;
                    cajas.cajas[m_Target].Memorias[m_Mem & 31].Free = false;
                    cajas.cajas[m_Target].Editant = false;
                    cajas.cajas[m_Target].Modificado = false;
                    m_Try = 0;
                    TimeOutActividad_Reset();
                    m_Fase = 48;
                    break;
                // Releases the unit back to regular polling and moves to the next one. With 3
                // units, after the third m_Pos is 3, the bar shows 3/3 and the run goes to state
                // 128.
                case 48:
                    cajas.cajas[m_Target].ReadyUpdate = 1;
                    cajas.cajas[m_Target].Suspend = false;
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
                        m_Fase = 16;
                    else
                        m_Fase = 128;
                    break;
                // Fills both bars and sets Final. Returning to state 0 makes the next tick show
                // the idle buttons, unless m_Auto closes the window first.
                case 128:
                    progressBarMaq.Value = progressBarMaq.Maximum;
                    progressBar.Value = progressBar.Maximum;
                    lProgress.Text = config.Localize.Text("Programación finalizada");
                    m_Try = 0;
                    TimeOutActividad_Reset();
                    m_Fase_Val = 0;
                    m_Fase = 0;
                    Final = true;
                    if (m_Auto == true)
                        Close();
                    break;

                // Cancel path: it releases the current unit to polling and goes idle. The skipped
                // state 32 means the slot is not recorded as written.
                case 143:
                    m_Try = 0;
                    TimeOutActividad_Reset();
                    cajas.cajas[m_Target].Suspend = false;
                    cajas.cajas[m_Target].ReadyUpdate = 1;
                    m_Fase = 0;
                    break;
            }
            // Cleared at the end of every tick so the next tick can run.
            enint = false;
        }

        /// <summary>
        /// Stops the tick loop by clearing run. CancelAsync also raises the worker's cancellation
        /// request.
        /// </summary>
        private void DSP_Save_Memoria_BG_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Exclusive is cleared on the first selected unit, where state 2 set it. Any
                // error there is ignored, so closing always completes.
                cajas.cajas[selected[0]].Drv_NETV2.Exclusive = false;
            }
            catch { };
            run = false;
            bgSave.CancelAsync();
        }
    }
}
