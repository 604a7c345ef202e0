/*
 * A borderless menu form without a control box that offers project actions (last, new, load,
 * import, continue, save, save as), program options and help. Each action handler stores a
 * lowercase answer in m_Respuesta and closes the form; load, import and save as first store the
 * path picked in a file dialog in m_File. The caller can then read the choice through Respuesta
 * and File. Localize fills the button captions from config.Localize after InitializeComponent, and
 * runs again when the options dialog sets Reload. Options and help open modal dialogs and leave
 * this menu open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace DSP_Studio
{
    public class winMenu : System.Windows.Forms.Form
    {
        //Variables
        public Configuracion config;
        public Cajas cajas;

        /// <summary>
        /// Variables del módulo.
        /// </summary>

        private string m_File;
        /// <summary>
        /// Starts as "continue", the same answer the continue button gives, so a menu closed by any
        /// other path reports no change.
        /// </summary>
        private string m_Respuesta;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private IconButtonVista bImport;
        private IconButtonVista bExit;
        private IconButtonVista bLoad;
        private IconButtonVista bNew;
        private IconButtonVista bLast;
        private IconButtonVista bSave;
        private IconButtonVista bSaveAs;
        private IconButtonVista bConfig;
        private IconButtonVista bHelp;

        /// <summary>
        /// Designer constructor: it only builds the controls. It leaves config, cajas, m_File and
        /// m_Respuesta unset and does not call Localize.
        /// </summary>
        public winMenu()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        public winMenu(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;

            m_File = "";
            m_Respuesta = "continue";

            // InitializeComponent must run before Localize, because Localize writes to the buttons
            // that InitializeComponent creates.
            InitializeComponent();
            Localize();
        }

        public void Localize()
        {
            // Layout is suspended while the captions change, so the form lays out once at
            // ResumeLayout.
            this.SuspendLayout();
            bLast.Title = config.Localize.Text("Último");
            bLast.Description = config.Localize.Text("Abrir el último proyecto");
            bNew.Title = config.Localize.Text("Nuevo");
            bNew.Description = config.Localize.Text("Crear un nuevo proyecto");
            bLoad.Title = config.Localize.Text("Recuperar");
            bLoad.Description = config.Localize.Text("Recuperar un proyecto de disco");
            bImport.Title = config.Localize.Text("Importar");
            bImport.Description = config.Localize.Text("Crear un nuevo proyecto basado en uno anterior");

            bExit.Title = config.Localize.Text("Continuar");
            bExit.Description = config.Localize.Text("Continuar sin ningún cambio");
            bSave.Title = config.Localize.Text("Guardar");
            bSave.Description = config.Localize.Text("Guardar el proyecto");
            bSaveAs.Title = config.Localize.Text("Guardar como...");
            bSaveAs.Description = config.Localize.Text("Guardar el proyecto y preguntar el nombre");

            bConfig.Title = config.Localize.Text("Opciones");
            bConfig.Description = config.Localize.Text("Opciones del programa");

            // When config.Manufacturer is zero the first help caption is used, and any other value
            // picks the second; bHelp_Click splits the help page on the same test.
            if(config.Manufacturer==0)
            {
                bHelp.Title = config.Localize.Text("Rennofen Audio");
            }
            else
            {
                bHelp.Title = config.Localize.Text("CalvoVex");
            }
            bHelp.Description = config.Localize.Text("DSP Studio 3");

            this.ResumeLayout();
        }

        /// <summary>
        /// Propiedades del formulario
        /// </summary>
        [DescriptionAttribute("File")]
        public string File
        {
            get
            {
                return m_File;
            }
            set
            {
                // The form repaints only when the value actually changes.
                if (m_File != value)
                {
                    m_File = value;
                    this.Invalidate();
                }
            }
        }

        [DescriptionAttribute("Respuesta")]
        public string Respuesta
        {
            get
            {
                return m_Respuesta;
            }
            set
            {
                if (m_Respuesta != value)
                {
                    m_Respuesta = value;
                    this.Invalidate();
                }
            }
        }


        private void ObjetoControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void ObjetoControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void ObjetoControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Eventos del módulo
        /// </summary>
        private void bLast_Click(object sender, System.EventArgs e)
        {
            m_Respuesta = "last";
            this.Close ();
        }

        private void bNew_Click(object sender, System.EventArgs e)
        {
            m_Respuesta = "new";
            this.Close();
        }

        private void bLoad_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog diag_open= new OpenFileDialog ();
            diag_open.Title= config.Localize.Text("Recuperar");
            // FileName is cleared before the dialog opens, so an empty name afterwards means the
            // dialog was cancelled; the ShowDialog result itself is not read.
            diag_open.FileName="";
            diag_open.DefaultExt="*.dspstudio";
            diag_open.Filter="DSP Studio|*.dspstudio";
            diag_open.ShowDialog ();
            // After a cancel the menu stays open and keeps its previous answer and file.
            if(diag_open.FileName=="")
            {
                return;
            }
            m_File= diag_open.FileName;
            m_Respuesta= "load";
            this.Close ();
            return;
        }

        /// <summary>
        /// This handler follows the same flow as bLoad_Click but answers "import". It runs only
        /// once bImport is made visible, because the designer hides that button.
        /// </summary>
        private void bImport_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog diag_open= new OpenFileDialog ();
            diag_open.Title= config.Localize.Text("Importar");
            diag_open.FileName="";
            diag_open.DefaultExt="*.dspstudio";
            diag_open.Filter="DSP Studio|*.dspstudio";
            diag_open.ShowDialog ();
            if(diag_open.FileName=="")
            {
                return;
            }
            m_File= diag_open.FileName;
            m_Respuesta= "import";
            this.Close ();
            return;
        }

        private void bExit_Click(object sender, System.EventArgs e)
        {
            m_Respuesta = "continue";
            this.Close();
        }

        private void bSaveAs_Click(object sender, System.EventArgs e)
        {
            // The answer is set before the dialog opens. If the dialog is cancelled, the menu
            // stays open with Respuesta already "saveas" and File unchanged.
            m_Respuesta = "saveas";

            SaveFileDialog diag_save = new SaveFileDialog();
            diag_save.Title = config.Localize.Text("Guardar como...");
            diag_save.FileName = "";
            diag_save.DefaultExt = "*.dspstudio";
            diag_save.Filter = "DSP Studio|*.dspstudio";
            diag_save.ShowDialog();
            if (diag_save.FileName == "")
            {
                return;
            }
            m_File = diag_save.FileName;

            this.Close();
        }

        private void bSave_Click(object sender, System.EventArgs e)
        {
            // Plain save closes at once without asking for a name, and m_File keeps whatever it
            // held.
            m_Respuesta = "save";

            this.Close();
        }

        private void bHelp_Click(object sender, System.EventArgs e)
        {
            Jalvodor.winAjuda win = new Jalvodor.winAjuda(config.Localize.Text("Ayuda"));
            if (config.Manufacturer == 0)
            {
                win.Link = @"help.html";
            }
            else
            {
                win.Link = @"helpto.html";
            }
            // The help folder is the localization path plus the language folder and a trailing
            // slash. For example, "lang/" and "esES" give "lang/esES/".
            win.Path = config.Localize.Path + config.Localize.Localize + "/";
            win.ShowDialog();
        }

        private void bConfig_Click(object sender, System.EventArgs e)
        {
            // Abrimos la configuración
            DSP_Configuracion frm= new DSP_Configuracion (ref config, ref cajas);
            // The options dialog receives the same config and cajas by reference, so changes it
            // makes to those objects are visible here after ShowDialog returns.
            frm.ShowDialog ();

            // When Reload is set, the captions are rebuilt at once, the user is told that the
            // language change applies fully after a restart, and Refresh repaints the menu.
            if (frm.Reload)
            {
                Localize();
                MessageBox.Show(config.Localize.Text("El cambio de idioma se aplicará correctamente al reiniciar la aplicación"));
                this.Refresh();
            }
        }

        private void winMenu_Deactivate(object sender, System.EventArgs e)
        {
        }

        private void winMenu_Load(object sender, EventArgs e)
        {
            // Brings the menu to the foreground and gives it focus as soon as it loads.
            this.Activate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates nine IconButtonVista buttons with normal, clicked, disabled and hover images and
        /// places them on a 580 by 418 client area. It hides bImport and wires each Click to its
        /// handler, plus Load, Deactivate and MouseDown on the form. Titles start empty until
        /// Localize fills them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(winMenu));
            this.bHelp = new DSP_Studio.IconButtonVista();
            this.bConfig = new DSP_Studio.IconButtonVista();
            this.bSave = new DSP_Studio.IconButtonVista();
            this.bSaveAs = new DSP_Studio.IconButtonVista();
            this.bImport = new DSP_Studio.IconButtonVista();
            this.bExit = new DSP_Studio.IconButtonVista();
            this.bLoad = new DSP_Studio.IconButtonVista();
            this.bNew = new DSP_Studio.IconButtonVista();
            this.bLast = new DSP_Studio.IconButtonVista();
            this.SuspendLayout();
            //
            // bHelp
            //
            this.bHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bHelp.BackColor = System.Drawing.Color.Transparent;
            this.bHelp.Description = "";
            this.bHelp.FlatAppearance.BorderSize = 0;
            this.bHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bHelp.Icono_Transparent = true;
            this.bHelp.Img = global::DSP_Studio.Properties.Resources.Help_normal;
            this.bHelp.ImgChecked = null;
            this.bHelp.ImgClicked = global::DSP_Studio.Properties.Resources.Help_click;
            this.bHelp.ImgDisabled = global::DSP_Studio.Properties.Resources.Help_off;
            this.bHelp.ImgMouseOver = global::DSP_Studio.Properties.Resources.Help_over;
            this.bHelp.Location = new System.Drawing.Point(213, 315);
            this.bHelp.Name = "bHelp";
            this.bHelp.Size = new System.Drawing.Size(154, 46);
            this.bHelp.Solo_Imagen = false;
            this.bHelp.TabIndex = 16;
            this.bHelp.Title = "";
            this.bHelp.UseVisualStyleBackColor = true;
            this.bHelp.Click += new System.EventHandler(this.bHelp_Click);
            //
            // bConfig
            //
            this.bConfig.BackColor = System.Drawing.Color.Transparent;
            this.bConfig.Description = "";
            this.bConfig.FlatAppearance.BorderSize = 0;
            this.bConfig.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bConfig.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bConfig.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bConfig.Icono_Transparent = true;
            this.bConfig.Img = global::DSP_Studio.Properties.Resources.Options_normal;
            this.bConfig.ImgChecked = null;
            this.bConfig.ImgClicked = global::DSP_Studio.Properties.Resources.Options_click;
            this.bConfig.ImgDisabled = global::DSP_Studio.Properties.Resources.Options_off;
            this.bConfig.ImgMouseOver = global::DSP_Studio.Properties.Resources.Options_over;
            this.bConfig.Location = new System.Drawing.Point(27, 315);
            this.bConfig.Name = "bConfig";
            this.bConfig.Size = new System.Drawing.Size(154, 46);
            this.bConfig.Solo_Imagen = false;
            this.bConfig.TabIndex = 15;
            this.bConfig.Title = "";
            this.bConfig.UseVisualStyleBackColor = true;
            this.bConfig.Click += new System.EventHandler(this.bConfig_Click);
            //
            // bSave
            //
            this.bSave.BackColor = System.Drawing.Color.Transparent;
            this.bSave.Description = "";
            this.bSave.FlatAppearance.BorderSize = 0;
            this.bSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSave.Icono_Transparent = true;
            this.bSave.Img = global::DSP_Studio.Properties.Resources.Save_normal;
            this.bSave.ImgChecked = null;
            this.bSave.ImgClicked = global::DSP_Studio.Properties.Resources.Save_click;
            this.bSave.ImgDisabled = global::DSP_Studio.Properties.Resources.Save_off;
            this.bSave.ImgMouseOver = global::DSP_Studio.Properties.Resources.Save_over;
            this.bSave.Location = new System.Drawing.Point(27, 229);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(154, 46);
            this.bSave.Solo_Imagen = false;
            this.bSave.TabIndex = 14;
            this.bSave.Title = "";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            //
            // bSaveAs
            //
            this.bSaveAs.BackColor = System.Drawing.Color.Transparent;
            this.bSaveAs.Description = "";
            this.bSaveAs.FlatAppearance.BorderSize = 0;
            this.bSaveAs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bSaveAs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSaveAs.Icono_Transparent = true;
            this.bSaveAs.Img = global::DSP_Studio.Properties.Resources.Save_as_normal;
            this.bSaveAs.ImgChecked = null;
            this.bSaveAs.ImgClicked = global::DSP_Studio.Properties.Resources.Save_as_click;
            this.bSaveAs.ImgDisabled = global::DSP_Studio.Properties.Resources.Save_as_off;
            this.bSaveAs.ImgMouseOver = global::DSP_Studio.Properties.Resources.Save_as_over;
            this.bSaveAs.Location = new System.Drawing.Point(213, 229);
            this.bSaveAs.Name = "bSaveAs";
            this.bSaveAs.Size = new System.Drawing.Size(154, 46);
            this.bSaveAs.Solo_Imagen = false;
            this.bSaveAs.TabIndex = 13;
            this.bSaveAs.Title = "";
            this.bSaveAs.UseVisualStyleBackColor = true;
            this.bSaveAs.Click += new System.EventHandler(this.bSaveAs_Click);
            //
            // bImport
            //
            this.bImport.BackColor = System.Drawing.Color.Transparent;
            this.bImport.Description = "";
            this.bImport.FlatAppearance.BorderSize = 0;
            this.bImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bImport.Icono_Transparent = true;
            this.bImport.Img = global::DSP_Studio.Properties.Resources.Import_normal;
            this.bImport.ImgChecked = null;
            this.bImport.ImgClicked = global::DSP_Studio.Properties.Resources.Import_click;
            this.bImport.ImgDisabled = global::DSP_Studio.Properties.Resources.Import_click_off;
            this.bImport.ImgMouseOver = global::DSP_Studio.Properties.Resources.Import_over;
            this.bImport.Location = new System.Drawing.Point(401, 57);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(154, 46);
            this.bImport.Solo_Imagen = false;
            this.bImport.TabIndex = 12;
            this.bImport.Title = "";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Visible = false;
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            //
            // bExit
            //
            this.bExit.BackColor = System.Drawing.Color.Transparent;
            this.bExit.Description = "";
            this.bExit.FlatAppearance.BorderSize = 0;
            this.bExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bExit.Icono_Transparent = true;
            this.bExit.Img = global::DSP_Studio.Properties.Resources.Continue_normal;
            this.bExit.ImgChecked = null;
            this.bExit.ImgClicked = global::DSP_Studio.Properties.Resources.Continue_click;
            this.bExit.ImgDisabled = global::DSP_Studio.Properties.Resources.Continue_off;
            this.bExit.ImgMouseOver = global::DSP_Studio.Properties.Resources.Continue_over;
            this.bExit.Location = new System.Drawing.Point(27, 57);
            this.bExit.Name = "bExit";
            this.bExit.Size = new System.Drawing.Size(154, 46);
            this.bExit.Solo_Imagen = false;
            this.bExit.TabIndex = 11;
            this.bExit.Title = "";
            this.bExit.UseVisualStyleBackColor = true;
            this.bExit.Click += new System.EventHandler(this.bExit_Click);
            //
            // bLoad
            //
            this.bLoad.BackColor = System.Drawing.Color.Transparent;
            this.bLoad.Description = "";
            this.bLoad.FlatAppearance.BorderSize = 0;
            this.bLoad.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bLoad.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bLoad.Icono_Transparent = true;
            this.bLoad.Img = global::DSP_Studio.Properties.Resources.Load_project_normal;
            this.bLoad.ImgChecked = null;
            this.bLoad.ImgClicked = global::DSP_Studio.Properties.Resources.Load_project_click;
            this.bLoad.ImgDisabled = global::DSP_Studio.Properties.Resources.Load_project_off;
            this.bLoad.ImgMouseOver = global::DSP_Studio.Properties.Resources.Load_project_over;
            this.bLoad.Location = new System.Drawing.Point(213, 143);
            this.bLoad.Name = "bLoad";
            this.bLoad.Size = new System.Drawing.Size(154, 46);
            this.bLoad.Solo_Imagen = false;
            this.bLoad.TabIndex = 10;
            this.bLoad.Title = "";
            this.bLoad.UseVisualStyleBackColor = true;
            this.bLoad.Click += new System.EventHandler(this.bLoad_Click);
            //
            // bNew
            //
            this.bNew.BackColor = System.Drawing.Color.Transparent;
            this.bNew.Description = "";
            this.bNew.FlatAppearance.BorderSize = 0;
            this.bNew.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bNew.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bNew.Icono_Transparent = true;
            this.bNew.Img = global::DSP_Studio.Properties.Resources.New_project_normal;
            this.bNew.ImgChecked = null;
            this.bNew.ImgClicked = global::DSP_Studio.Properties.Resources.New_project_add;
            this.bNew.ImgDisabled = global::DSP_Studio.Properties.Resources.New_project_off;
            this.bNew.ImgMouseOver = global::DSP_Studio.Properties.Resources.New_project_over;
            this.bNew.Location = new System.Drawing.Point(213, 57);
            this.bNew.Name = "bNew";
            this.bNew.Size = new System.Drawing.Size(154, 46);
            this.bNew.Solo_Imagen = false;
            this.bNew.TabIndex = 9;
            this.bNew.Title = "";
            this.bNew.UseVisualStyleBackColor = true;
            this.bNew.Click += new System.EventHandler(this.bNew_Click);
            //
            // bLast
            //
            this.bLast.BackColor = System.Drawing.Color.Transparent;
            this.bLast.Description = "";
            this.bLast.FlatAppearance.BorderSize = 0;
            this.bLast.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bLast.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.bLast.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bLast.Icono_Transparent = true;
            this.bLast.Img = global::DSP_Studio.Properties.Resources.Last_project_normal;
            this.bLast.ImgChecked = null;
            this.bLast.ImgClicked = global::DSP_Studio.Properties.Resources.Last_project_click;
            this.bLast.ImgDisabled = global::DSP_Studio.Properties.Resources.Last_project_off;
            this.bLast.ImgMouseOver = global::DSP_Studio.Properties.Resources.Last_project_over;
            this.bLast.Location = new System.Drawing.Point(27, 143);
            this.bLast.Name = "bLast";
            this.bLast.Size = new System.Drawing.Size(154, 46);
            this.bLast.Solo_Imagen = false;
            this.bLast.TabIndex = 8;
            this.bLast.Title = "";
            this.bLast.UseVisualStyleBackColor = false;
            this.bLast.Click += new System.EventHandler(this.bLast_Click);
            //
            // winMenu
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(580, 418);
            this.ControlBox = false;
            this.Controls.Add(this.bHelp);
            this.Controls.Add(this.bConfig);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bSaveAs);
            this.Controls.Add(this.bImport);
            this.Controls.Add(this.bExit);
            this.Controls.Add(this.bLoad);
            this.Controls.Add(this.bNew);
            this.Controls.Add(this.bLast);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "winMenu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Deactivate += new System.EventHandler(this.winMenu_Deactivate);
            this.Load += new System.EventHandler(this.winMenu_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ObjetoControl_MouseDown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
