namespace DSP_Studio
{
    #region USING_DIRECTIVES

    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.IO;
    using System.Media;

    #endregion


    // Atención: si modifica el nombre de esta clase, también debe modificar
    //           la propiedad 'Nombre de clase' de la utilidad de compilación de recursos
    //           'Administrador de recursos gestionados' para todos los archivos
    //           de recursos localizados de los que depende esta clase. De no
    //           hacerlo, no se podrá diseñar de forma correcta la IU asociada
    //           a este formulario.
    public partial class wizSave : Form
    {
        #region VARIABLES

        public Configuracion config;
        private bool m_ModoExit;
        private string m_File, m_Respuesta;
        private bool moure;
        private int basex, basey, cX, cY;

        #endregion

        /// <summary>
        /// Reply starts as "cancel", so closing the form any way other than the four buttons
        /// reports cancel to the caller.
        /// </summary>
        public wizSave(ref Configuracion _config, bool _exit)
        {
            config = _config;
            m_ModoExit = _exit;
            m_File = "";
            m_Respuesta = "cancel";

            moure = false;
            cY = 0;
            cX = 0;

            // Controls must exist before bExit and Localize use them.
            InitializeComponent();

            // Double buffering is skipped in fast mode.
            if (!config.Modo_Fast)
            {                
                this.SetStyle(ControlStyles.DoubleBuffer, true);
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            }

            // Outside exit mode the button is hidden and disabled, so "exit" can only come back
            // when _exit is true.
            if (!m_ModoExit)
            {
                bExit.Enabled = false;
                bExit.Visible = false;
            }

            // Localitza el entorn del usuari
            Localize();
        }

        /// <summary>
        /// Esta funció localitza l'entorn del formulari segons l'idioma del sistema. 
        /// </summary> 
        public void Localize()
        {
            this.SuspendLayout();

            // Localitza el texts dels controls
            bSave.Title = config.Localize.Text("Guardar");
            bSave.Description = config.Localize.Text("Guardar el proyecto");

            bSaveAs.Title = config.Localize.Text("Guardar como...");
            bSaveAs.Description = config.Localize.Text("Guardar el proyecto y preguntar el nombre");

            bCancel.Title = config.Localize.Text("Cancelar");
            bCancel.Description = config.Localize.Text("Volver sin grabar");

            if (m_ModoExit)
            {
                bExit.Title = config.Localize.Text("Salir");
                bExit.Description = config.Localize.Text("Continuar y salir sin ningún cambio");
            }

            this.ResumeLayout();
        }

        
        #region PROPIEDADES

        // Nom de l'arxiu
        [Description("File")]
        public string File
        {
            get { return m_File; }
            // Repaints only when the value changes.
            set { if (m_File != value) { m_File = value; Invalidate(); } }
        }

        // Resposta triada per l'usuari
        [Description("Respuesta")]
        public string Respuesta
        {
            get { return m_Respuesta; }
            set { if (m_Respuesta != value) { m_Respuesta = value; Invalidate(); } }
        }

        #endregion


        #region EVENTS CONTROLS FORMULARI

        #region MOURE
        private void ObjetoControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Movem el formulari
            cX = e.X;
            cY = e.Y;

            // The grab point is taken only on the first press; MouseUp clears the flag so the next
            // press takes a new one.
            if (moure == false)
            {
                moure = true;
                basex = e.X;
                basey = e.Y;
            }
            BringToFront();
        }

        /// <summary>
        /// Mouse MOVE
        /// </summary>
        private void ObjetoControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Movem el formulari
            cX = e.X;
            cY = e.Y;

            if (moure)
            {
                // The grab point is in client coordinates, and the form follows the cursor, so
                // this is the offset since the grab; grabbed at (40,20), cursor now at (45,18),
                // the form moves 5 right and 2 up.
                int xradi = basex - e.X;
                int yradi = basey - e.Y;
                Left -= xradi;
                Top -= yradi;
            }
        }

        /// <summary>
        /// Mouse UP
        /// </summary>
        private void ObjetoControl_MouseUp(object sender, MouseEventArgs e)
        {
            moure = false;
        }
        #endregion


        private void bExit_Click(object sender, EventArgs e)
        {
            // Replies are "save", "saveas", "cancel" or "exit".
            m_Respuesta = "exit";
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            m_Respuesta = "cancel";
            Close();
        }

        private void bSaveAs_Click(object sender, EventArgs e)
        {
            m_Respuesta = "saveas";
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Title = config.Localize.Text("Guardar como...");
            saveFileDialog1.FileName = "";
            saveFileDialog1.DefaultExt = "*.dspstudio";
            saveFileDialog1.Filter = "DSP Studio|*.dspstudio";
            saveFileDialog1.ShowDialog();

            // An empty name means the file dialog was cancelled; the form stays open so the user
            // can choose again.
            if (saveFileDialog1.FileName == "") // Indica que s'ha cancel·lat l'acció
                return;

            // The caller reads File after the form closes.
            m_File = saveFileDialog1.FileName;

            Close();
        }

        private void bSave_Click(object sender, EventArgs e)
        {
            m_Respuesta = "save";
            Close();
        }
        #endregion
    }
}
