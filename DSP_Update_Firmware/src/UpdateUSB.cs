/*
 * A firmware-update window for one device model. Find starts a BackgroundWorker that opens each
 * listed serial port at 115200 baud, sends a probe and keeps the port whose reply contains "DEV=".
 * Update then hands that port and the model to a Control_UpdateUSB, which does the transfer. The
 * worker and the UI thread share only plain fields (taskDone, Port, echo), and a WinForms timer on
 * the UI thread polls them to write the log and switch buttons. The Updater's Info text and Estat
 * code are polled the same way, and Stop cancels both the search and any running update.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using NETK2LIB.Devices;
using System.Threading;
using DSP_Update_Firmware.Properties;



namespace DSP_Update_Firmware
{
    public partial class UpdateUSB : Form
    {

        Models_List Model;
        private int taskDone;
        private string Port;
        private string fport;
        private CommPort comm;
        private string echo = "";
        /// <summary>
        /// Starts at -2, a value taskDone never takes, so the first tick after a search starts
        /// always sees a change.
        /// </summary>
        private int oldtaskDone = -2;
        Control_UpdateUSB Updater;

        public UpdateUSB()
        {
            InitializeComponent();
        }

        public UpdateUSB(Models_List _model)
        {
            Model = _model;
            // Inicialització del formulari
            InitializeComponent();
            // The title reads Model, so this constructor needs a non-null Models_List; the
            // parameterless one leaves Model null.
            this.Text = "Firmware for " + Model.Model + " Version " + Model.Version;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread and reports only through taskDone, which
        /// timerUpdate_Tick polls: 1 searching, 2 next port, 3 opened, 4 closing, 100 all ports
        /// tried and one answered, -1 none answered or no ports listed.
        /// </summary>
        private void taskUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            // Stays null if GetPortNames throws, and the check below turns that into -1.
            string[] ports = null;

            taskDone = 1;

            try
            {
                ports = System.IO.Ports.SerialPort.GetPortNames();
            }
            catch (Exception E)
            {
                Console.WriteLine("taskUpdate_DoWork (1) Catch: " + E.Message);
            }

            if (ports == null)
            {
                taskDone = -1;
                return;
            }

            if (ports.Length == 0)
            {
                taskDone = -1;
                return;
            }

            Thread.Sleep(500);

            // The scan also stops between ports once CancellationPending is set by Stop or by
            // closing the form.
            for (int i = 0; i < ports.Length && !taskUpdate.CancellationPending; i++)
            {
                taskDone = 2; // Canvi de port

                comm = new CommPort();

                fport = ports[i];

                try
                {
                    // If Open throws, the error is only logged and the steps below run anyway.
                    comm.Open(fport, 115200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
                }
                catch (Exception E)
                {
                    Console.WriteLine("taskUpdate_DoWork Open Catch: " + E.Message);
                }
                Thread.Sleep(500);
                taskDone = 3; //Obert


                // A single zero byte goes out first; after 500 ms whatever is pending is read and
                // dropped, so the loop below sees only later replies.
                comm.Write(new byte[1]);

                int ok1 = 0;
                int ok2 = 0;
                Thread.Sleep(500);
                comm.Read(comm.Bytes);

                // Five-second idle deadline. Each reply pushes it forward another five seconds, so
                // a port that keeps sending is read until it says "DEV=" or goes quiet.
                DateTime threadtimenow = DateTime.Now.AddSeconds(5);
                do
                {
                    if (comm.Bytes > 0)
                    {
                        byte[] answer = comm.Read(comm.Bytes);
                        echo = System.Text.UTF8Encoding.UTF8.GetString(answer);

                        threadtimenow = DateTime.Now.AddSeconds(5);
                        if (echo.Contains("DEV="))
                        {
                            Port = fport;
                        }
                    }
                    else
                    {
                        // "RI=0" is sent at most once per port, the first time no bytes are
                        // waiting; ok2 records that it was sent.
                        if (ok2 == 0)
                        {
                            comm.Write("RI=0");
                            Thread.Sleep(200);
                            ok2 = 1;
                        }

                    }
                    // Port is not reset between ports, so once one has answered, each later port
                    // leaves this loop on its first pass.
                    if (DateTime.Now > threadtimenow || taskUpdate.CancellationPending) ok1 = 1;
                    else
                    {
                        if (!string.IsNullOrEmpty(Port)) ok1 = 1;
                    }
                } while (ok1 == 0);
                Thread.Sleep(500);

                taskDone = 4; //Close
                try
                {
                    comm.Close();
                }
                catch (Exception E)
                {
                    Console.WriteLine("taskUpdate_DoWork Close Catch: " + E.Message);
                }
            }
            // Set only after the last Close, so the timer reports Found or Not found once the port
            // is released.
            taskDone = string.IsNullOrEmpty(Port) ? -1 : 100; // Tancament Final
        }

        private void bExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void bUpdate_Click(object sender, EventArgs e)
        {
            bUpdate.Enabled = false;
            bFind.Enabled = false;
            bExit.Enabled = false;
            bSTOP.Enabled = true;
            timerUpdate.Enabled = true;
            // Any earlier Updater is stopped and dropped before a new one is built with the port
            // from the last search.
            if (Updater != null)
            {
                Updater.Stop(); //Si hi havia algo encara l'aturm
                Updater = null;
            }
            Updater = new Control_UpdateUSB(Port, Model);
            Updater.Start();

        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Only changes of taskDone are acted on; codes 0, 2, 3 and 4 add nothing to the log.
            if (taskDone != oldtaskDone)
            {
                switch (taskDone)
                {
                    case 1:
                        log.Text += "Searching...\r\n";
                        break;
                    case 100:
                        log.Text += "Found!\r\n";
                        bFind.Enabled = true;
                        bSTOP.Enabled = false;
                        bExit.Enabled = true;
                        if (!string.IsNullOrEmpty(Port)) bUpdate.Enabled = true; // Nomes si ha detectat la unitat 
                        break;
                    case -1:
                        log.Text += "Not found\r\n";
                        bFind.Enabled = true;
                        bExit.Enabled = true;
                        bSTOP.Enabled = false;
                        if (!string.IsNullOrEmpty(Port)) bUpdate.Enabled = true; // Nomes si ha detectat la unitat 

                        break;
                    case 0:
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                }

                oldtaskDone = taskDone;
            }
            if (Updater != null)
            {
                // While an Updater exists, its Info text replaces the whole log, search messages
                // included.
                if (log.Text != Updater.Info)
                {
                    log.Text = Updater.Info;
                }
                
                // Estat 666 and any negative Estat both end the update. The repeated null checks
                // matter because the first block may already have set Updater to null.
                if (Updater != null)
                    if (Updater.Estat == 666)
                    {
                        bUpdate.Enabled = true;
                        bFind.Enabled = true;
                        bExit.Enabled = true;
                        bSTOP.Enabled = false;
                        Updater.Stop();
                        Updater = null;
                    }
                if (Updater != null)
                    if (Updater.Estat < 0)
                    {
                        bUpdate.Enabled = true;
                        bFind.Enabled = true;
                        bExit.Enabled = true;
                        bSTOP.Enabled = false;
                        Updater.Stop();
                        Updater = null;
                    }
            }

            // Cleared on every tick, so echo holds at most the latest reply the worker read.
            if (!string.IsNullOrEmpty(echo)) echo = "";
        }

        private void bFind_Click(object sender, EventArgs e)
        {
            bUpdate.Enabled = false;
            bFind.Enabled = false;
            bExit.Enabled = false;
            bSTOP.Enabled = true;
            timerUpdate.Enabled = true;
            // Cleared so that a port from an earlier search can't enable Update or end the probe
            // loop early.
            Port = null;
            taskUpdate.WorkerSupportsCancellation = true;
            taskUpdate.RunWorkerAsync();
        }

        private void UpdateUSB_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer stops first so no tick touches controls while the form closes; CancelAsync
            // only asks the worker to stop at its next CancellationPending check.
            timerUpdate.Enabled = false;
            try
            {
                taskUpdate.CancelAsync();
            }
            catch
            {
            }
        }

        private void bSTOP_Click(object sender, EventArgs e)
        {
            bUpdate.Enabled = true;
            // Find stays disabled while the worker is still busy, since CancelAsync only requests
            // cancellation and RunWorkerAsync on a busy worker throws.
            bFind.Enabled = !taskUpdate.IsBusy;
            bExit.Enabled = true;
            bSTOP.Enabled = false;
            try
            {
                taskUpdate.CancelAsync();
            }
            catch
            {
            }
            if (Updater != null)
            {
                // The Updater is stopped but kept, so the timer goes on mirroring its Info and
                // reacting to its Estat.
                Updater.Stop();
            }
        }
    }
}
