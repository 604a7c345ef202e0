/*
 * A small fixed dialog that prompts for one code, with labels taken from the settings' translation
 * table; the caller reads the outcome from its public fields after it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Asks the authorization code of AllPass. Aceptar stores the text typed in Nombre and sets
    /// Cancel false; Cancelar, Esc or closing the window leave Cancel true. The caller checks the
    /// code.
    /// </summary>
    public class DLG_AuthCode : Form
    {
        private Configuracion config;

        /// <summary>
        /// Starts true, so every way of closing other than bOK counts as a cancel.
        /// </summary>
        public bool Cancel = true;

        public string Nombre = "";

        private Label lCode;
        private TextBox eCode;
        private Button bOK;
        private Button bCancel;

        public DLG_AuthCode(ref Configuracion _config, string _title)
        {
            config = _config;
            InitializeComponent();
            Text = _title;
            lCode.Text = config.Localize.Text("Código");
            bOK.Text = config.Localize.Text("Aceptar");
            bCancel.Text = config.Localize.Text("Cancelar");
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            Nombre = eCode.Text;
            Cancel = false;
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// AcceptButton and CancelButton make Enter press bOK and Esc press bCancel; eCode has the
        /// first tab stop, so typing goes straight into it.
        /// </summary>
        private void InitializeComponent()
        {
            lCode = new Label { Name = "lCode", AutoSize = true, Location = new Point(12, 10) };
            eCode = new TextBox { Name = "eCode", Location = new Point(12, 27), Size = new Size(360, 20), TabIndex = 0 };
            bOK = new Button { Name = "bOK", Location = new Point(212, 55), Size = new Size(75, 23), TabIndex = 1 };
            bCancel = new Button { Name = "bCancel", Location = new Point(293, 55), Size = new Size(75, 23), TabIndex = 2 };
            bOK.Click += bOK_Click;
            bCancel.Click += bCancel_Click;
            AcceptButton = bOK;
            CancelButton = bCancel;
            ClientSize = new Size(380, 90);
            Controls.AddRange(new Control[] { lCode, eCode, bOK, bCancel });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
