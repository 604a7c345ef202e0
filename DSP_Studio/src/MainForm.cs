/*
 * Main window of the application. It builds the cajas model from the shared configuration, hands
 * both to the workplace canvas and the side menu, and keeps them in step by polling the model
 * every 50 ms, redrawing when an entry changes. The polling runs on a timer tick or, while run is
 * true, on a background worker's progress reports. Project commands from the open and save wizards
 * and the window menu all pass through Reload and Save_Project, which ask about unsaved changes,
 * load or reset the model and reapply the view mode. A tab strip groups cajas entries on named
 * tabs, found by the button name "mTAB2_" plus the tab name.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DSP_Studio.Properties;
using Messir.Windows.Forms;


namespace DSP_Studio
{
    public class MainForm : Form
    {
        /// <summary>
        /// Index of the last entry whose selection was pushed to the info panel; -1 means none yet,
        /// so the first focused entry always differs.
        /// </summary>
        private int ultimselect = -1;
        public Cajas cajas;
        public Configuracion config;
        /// <summary>
        /// Starts null and is handed to the workplace as-is until SetMain supplies a reference.
        /// </summary>
        public MainForm mainf;
        private bool safe;
        /// <summary>
        /// View mode: 0 right after construction, 1 after the layout view is enabled, 2 after the
        /// info or group view. Reload uses it to pick which view to restore.
        /// </summary>
        private int modo;
        /// <summary>
        /// Set while a timer tick is running its body, so a nested tick skips the work instead of
        /// running it twice.
        /// </summary>
        private bool enintcomm;
        /// <summary>
        /// Incremented on entry and reset to 0 at the end, so it is nonzero only while a tick body
        /// is running.
        /// </summary>
        private int eninttick;
        /// <summary>
        /// Holds the window menu only while its modal dialog is open; winMenu_Click disposes it and
        /// sets it back to null.
        /// </summary>
        private winMenu wm;

        //para limpiar el workplace
        private int ocnt;
        private IContainer components;
        private Timer pullCOMM;
        private Workplace cWorkplace;
        private MainMenu fMain;
        private TabStrip mTABS2;
        private ToolStripButton mtabMES2;
        private TabStripButton mtabMAIN2;
        public Ctrl_Slider_Main sMenu;
        /// <summary>
        /// Loop condition for the background worker; the constructor leaves it false.
        /// </summary>
        private bool run;
        /// <summary>
        /// Re-entry guard for bPULL_ProgressChanged, the same role enintcomm plays for the timer.
        /// </summary>
        private bool enint;
        public BackgroundWorker bPULL;

        /// <summary>
        /// The order matters: InitializeComponent must create fMain, sMenu and cWorkplace before
        /// they are used, and cajas must exist before Set_Globals passes it on. When asistente is 1
        /// and a last project is stored, it is loaded here, then the same project is loaded again
        /// in MainForm_Load.
        /// </summary>
        public MainForm(ref Configuracion _config, bool _safe)
        {
            config = _config;
            run = false;
            enint = false;
            mainf = null;
            InitializeComponent();
            fMain.SetParent(this);
            // Fast mode skips the double buffering and the full-window background bitmap.
            if (!config.Modo_Fast)
            {
                SetStyle(ControlStyles.DoubleBuffer, true);
                BackColor = Color.Black;
                // Manufacturer 0 gets one background image and any other value gets the alternate
                // one. The relative path is resolved against the process working directory.
                if (config.Manufacturer == 0)
                    BackgroundImage = new Bitmap("data/background_1600x1200.jpg");
                else
                    BackgroundImage = new Bitmap("data/background_1600x1200to.jpg");
                BackgroundImageLayout = ImageLayout.Stretch;
            }
            safe = _safe;
            // Steps after this point assume the model exists. Set_Globals receives it by reference
            // along with the configuration.
            cajas = new Cajas(ref config);
            if (cajas != null)
            {
                if (config.asistente == 1 && config.lastproject != "")
                {
                    cajas.proyecto = config.lastproject;
                    cajas.Load(cajas.proyecto, false);
                    Update_Tabs();
                }
                fMain.Titulo = cajas.proyecto;
            }
            else
            {
                fMain.Titulo = "blank.dspstudio";
            }
            // Starts the 50 ms poll. Ticks are handled on the UI thread, so the first one runs
            // only once the message loop is going.
            pullCOMM.Enabled = true;
            if (cajas != null)
            {
                modo = 0;
            }

            // Layout is suspended while the child controls get their shared state and event
            // handlers, so they are laid out once at ResumeLayout.
            SuspendLayout();

            //set and start ctrl_slider_main
            sMenu.Set_Globals(ref config, ref cajas);
            //set and start workplace
            cWorkplace.Set_Globals(ref config, ref cajas, ref mainf);
            // The workplace raises these events when presets, the entry list or links change; the
            // handlers refresh the matching side-menu panels.
            cWorkplace.ActualizarPresets += Actualizar_Presets;
            cWorkplace.ActualizarLista += Actualizar_Lista;
            cWorkplace.ActualizarLinks += Actualizar_Links;

            ResumeLayout();

            Localize();
        }

        /// <summary>
        /// Stores the form reference and passes it to the workplace again, because the constructor
        /// gave the workplace a null mainf.
        /// </summary>
        public void SetMain(ref MainForm _mainf)
        {
            mainf = _mainf;
            cWorkplace.Set_Globals(ref config, ref cajas, ref mainf);
        }

        /// <summary>
        /// Clears the Win32 WS_CAPTION style bit so the window has no system title bar. Together
        /// with ControlBox = false, the window frame comes only from fMain.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                const int wsCAPTION = 0x00C00000;
                CreateParams cp = base.CreateParams;
                cp.Style &= ~wsCAPTION;
                return cp;
            }
        }

        /// <summary>
        /// Only swaps the window icon, for manufacturer 1; any other value keeps the icon set in
        /// InitializeComponent.
        /// </summary>
        private void Localize()
        {
            SuspendLayout();
            if (config.Manufacturer == 1)
            {
                Icon = Resources.DSP_Studio_TO;
            }
            ResumeLayout();
        }

        /// <summary>
        /// Runs when the form is first shown. asistente 2 opens the open-project wizard before any
        /// work. asistente 1 reloads the last project and routes it through Reload("last"), which
        /// loads it once more and restores the view mode.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (config.asistente == 2)
            {
                var wiz = new wizOpen(ref config, false) { File = cajas.proyecto };
                wiz.ShowDialog();
                Reload(wiz.Respuesta, wiz.File);
            }
            if (config.asistente == 1)
            {
                cajas.proyecto = config.lastproject;
                cajas.Load(cajas.proyecto, false);
                fMain.Titulo = cajas.proyecto;
                Reload("last", config.lastproject);
            }
        }

        /// <summary>
        /// Poll step on the timer. It runs the model's Control pass, refreshes the layout panel
        /// only when Correcto has changed since the last tick, forwards a new focus to the info
        /// panel, and then updates the workplace.
        /// </summary>
        private void pullCOMM_Tick(object sender, EventArgs e)
        {
            if (!enintcomm)
            {
                enintcomm = true;
                eninttick++;
                if (cajas != null)
                {
                    cajas.Control();
                    // Edge-triggered: UltimCorrecto copies Correcto, so the layout panel is
                    // rebuilt once per change and not on every 50 ms tick.
                    if (cajas.UltimCorrecto != cajas.Correcto)
                    {
                        cajas.UltimCorrecto = cajas.Correcto;
                        sMenu.pDSP_Layout.Iniciar_Datos();
                        sMenu.pTab.Invalidate();
                        sMenu.Invalidate();
                    }
                    if (ultimselect != cajas.Focus)
                    {
                        // A focus change is forwarded only in the info view (Grafset false) and
                        // not in group mode.
                        if (cajas.Focus != -1 && cajas.Grafset == false && !cajas.ModoGrup)
                        {
                            // If the entry's memories are not read yet, ultimselect is left
                            // unchanged, so the same focus is retried on the next tick until
                            // MemoriasLeidas becomes true.
                            if (cajas.cajas[cajas.Focus].MemoriasLeidas)
                            {
                                ultimselect = cajas.Focus;
                                // Focus is cleared before Select is called with the stored index;
                                // the info panel is then rebuilt for the new selection.
                                cajas.Focus = -1;
                                cajas.Select(ultimselect, true);
                                sMenu.pDSP_Info.Iniciar_Datos();
                            }
                        }
                    }
                }

                Update_Workplace();
                eninttick = 0;
                enintcomm = false;
            }
        }

        /// <summary>
        /// Handles only the "save" and "saveas" answers, identically: both adopt the chosen file as
        /// the project and last project, update the title bar and save. Other answers do nothing
        /// here, so the same answer can also be passed to Reload.
        /// </summary>
        private void Save_Project(string _res, string _file)
        {
            if (_res == "save")
            {
                cajas.proyecto = _file;
                config.lastproject = cajas.proyecto;
                fMain.Titulo = cajas.proyecto;
                cajas.Save();
            }
            if (_res == "saveas")
            {
                cajas.proyecto = _file;
                config.lastproject = cajas.proyecto;
                fMain.Titulo = cajas.proyecto;
                cajas.Save();
            }
        }

        /// <summary>
        /// Shows the save wizard and saves for "save" or "saveas", putting the file name into the
        /// window Text rather than fMain.Titulo. It returns true only when the wizard answers
        /// "cancel", and callers then abort what they were doing. _exit is passed to the wizard.
        /// </summary>
        private bool Save_Project_Dlg(bool _exit)
        {
            var exit = false;

            var wiz = new wizSave(ref config, _exit) {File = cajas.proyecto};
            wiz.ShowDialog();

            if (wiz.Respuesta == "save")
            {
                cajas.proyecto = wiz.File;
                config.lastproject = cajas.proyecto;
                Text = cajas.proyecto + config.Localize.Text(" - DSP Studio ®");
                cajas.Save();
            }
            if (wiz.Respuesta == "saveas")
            {
                cajas.proyecto = wiz.File;
                config.lastproject = cajas.proyecto;
                Text = cajas.proyecto + config.Localize.Text(" - DSP Studio ®");
                cajas.Save();
            }
            if (wiz.Respuesta == "cancel")
            {
                exit = true;
            }

            return exit;
        }

        /// <summary>
        /// Cancel, or Yes then Cancelar in wizSave, keeps the form open. No closes without saving.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Either the configuration flag or the model's own check marks the project as unsaved.
            if (config.modificado || cajas.Modificado())
            {
                switch (MessageBox.Show(config.Localize.Text("¿Desear guardar las modificaciones?"), config.Localize.Text("¡Atención!"),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
                {
                    case DialogResult.Yes:
                        if (Save_Project_Dlg(true))
                        {
                            e.Cancel = true;
                        }
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            // Shutdown runs only when closing goes ahead. Localization data is saved in debug
            // mode, the model is closed, and then the configuration is persisted.
            if (!e.Cancel)
            {
                if (config.debug) config.Localize.Save_New();
                cajas.Cerrar();
                config.Save();
            }
        }

        /// <summary>
        /// Applies a wizard or menu answer. "new", "last", "load" and "import" first ask about
        /// unsaved changes; a cancel there, or in the save wizard, turns the answer into "cancel",
        /// which matches no case, so nothing is loaded. "exit", "save" and "saveas" skip all of
        /// this, and "continue" only restores the view. Every path ends with Redraw.
        /// </summary>
        private void Reload(string _respuesta, string _file)
        {
            if ((_respuesta != "exit") && (_respuesta != "continue") && _respuesta != "save" && _respuesta != "saveas")
            {
                if (config.modificado)
                {
                    var res = MessageBox.Show(config.Localize.Text("¿Desea guardar las modificaciones antes?"), config.Localize.Text("¡Atención!"),
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res != DialogResult.Cancel)
                    {
                        if (res == DialogResult.Yes)
                        {
                            if (Save_Project_Dlg(false))
                            {
                                _respuesta = "cancel";
                            }
                        }
                    }
                    else
                    {
                        _respuesta = "cancel";
                    }
                }

                // Each loading case rebuilds the info panel, the title and the view, then runs
                // CleanTabs before Update_Tabs, so tab buttons come only from the newly loaded
                // entries.
                switch (_respuesta)
                {
                    case "new":
                        cajas.Reset();
                        sMenu.pDSP_Info.Iniciar_Datos();
                        sMenu.pDSP_Layout.Remote_Start_Detect();
                        cajas.proyecto = "blank.dspstudio";
                        fMain.Titulo = cajas.proyecto;
                        // A new project always opens in the layout view.
                        bGrafset_Click(null, null);
                        cWorkplace.Invalidate();
                        CleanTabs();
                        Update_Tabs();
                        break;
                    case "last":
                        // An empty stored path falls back to the default blank project name.
                        if (string.IsNullOrEmpty(config.lastproject))
                        {
                            config.lastproject = "blank.dspstudio";
                        }
                        cajas.proyecto = config.lastproject;
                        cajas.Load(cajas.proyecto, false);
                        sMenu.pDSP_Info.Iniciar_Datos();
                        fMain.Titulo = cajas.proyecto;
                        // The view the user was in is kept: modo 1 goes back to layout, and any
                        // other value, including 0 at startup, opens the info view.
                        if (modo == 1)
                        {
                            bGrafset_Click(null, null);
                        }
                        else
                        {
                            bEdit_Click(null, null);
                        }
                        CleanTabs();
                        Update_Tabs();
                        break;
                    case "load":
                        cajas.proyecto = _file;
                        config.lastproject = cajas.proyecto;
                        cajas.Load(cajas.proyecto, false);
                        sMenu.pDSP_Info.Iniciar_Datos();
                        fMain.Titulo = cajas.proyecto;
                        if (modo == 1)
                        {
                            bGrafset_Click(null, null);
                        }
                        else
                        {
                            bEdit_Click(null, null);
                        }
                        CleanTabs();
                        Update_Tabs();
                        break;
                    case "import":
                        // The project title is saved before the load and restored after it, so
                        // importing with the true flag keeps the current title. The view choice
                        // here is the opposite of the "load" case: modo 1 opens the info view.
                        var tit = cajas.titulo;
                        cajas.Load(_file, true);
                        sMenu.pDSP_Info.Iniciar_Datos();
                        cajas.titulo = tit;
                        fMain.Titulo = cajas.proyecto;
                        if (modo == 1)
                        {
                            bEdit_Click(null, null);
                        }
                        else
                        {
                            bGrafset_Click(null, null);
                        }
                        CleanTabs();
                        Update_Tabs();
                        break;
                }

            }
            else if (_respuesta == "continue")
            {
                // "continue" keeps the current project and only re-enables a view: modo 2 returns
                // to info, anything else to layout.
                if (modo == 2) bEdit_Click(null, null);
                else bGrafset_Click(null, null);
            }
            Redraw();
        }

        /// <summary>
        /// Forces one workplace poll while layout is suspended; Draw_Workplace ignores its
        /// arguments.
        /// </summary>
        public void Redraw()
        {
            SuspendLayout();
            Draw_Workplace(null, null);
            ResumeLayout();
        }

        public void bLoad_Click(object sender, EventArgs e)
        {
            var wiz = new wizOpen(ref config, false) { File = cajas.proyecto };
            wiz.ShowDialog();
            Reload(wiz.Respuesta, wiz.File);
        }

        /// <summary>
        /// Opens the window menu as a modal dialog offset from the form's top-left corner. Its
        /// answer goes to both Reload and Save_Project; each handles a different set of answers.
        /// For example, "load" is acted on only by Reload and "save" only by Save_Project.
        /// </summary>
        public void winMenu_Click()
        {
            if (wm == null)
            {
                wm = new winMenu(ref config, ref cajas);
                wm.Left = Left + 8;
                wm.Top = Top + 85;
                wm.File = cajas.proyecto;
                wm.ShowDialog();
                Reload(wm.Respuesta, wm.File);
                Save_Project(wm.Respuesta, wm.File);
                wm.Dispose();
                wm = null;
            }
            else
            {
                // Reached only if wm was still set; the leftover menu is disposed instead of
                // opening a new one.
                wm.Dispose();
                wm = null;
            }
        }
        
        
        /// <summary>
        /// Switches to the layout view: it sets the side menu to page 0, then Enable_Layout repeats
        /// the model state changes and reloads the side menu's data.
        /// </summary>
        private void bGrafset_Click(object sender, EventArgs e)
        {
            SuspendLayout();
            cajas.UnSelectAll(false);
            cajas.Grafset = true;
            cajas.ModoGrup = false;
            sMenu.Menu = 0;
            sMenu.Update_Menus();
            Enable_Layout();
            Draw_Workplace(sender, null);
            modo = 1;
            cajas.Grafset_Mode();
            mtabMES2.Visible = true;
            ResumeLayout();
        }

        /// <summary>
        /// Layout view: clears selection, turns Grafset on and group mode off, redraws, and shows
        /// the '+' new-tab button.
        /// </summary>
        public void Enable_Layout()
        {
            SuspendLayout();
            cajas.UnSelectAll(false);
            cajas.Grafset = true;
            cajas.ModoGrup = false;
            Draw_Workplace(this, null);
            modo = 1;
            cajas.Grafset_Mode();
            mtabMES2.Visible = true;
            sMenu.Iniciar_Datos();
            ResumeLayout();
        }

        /// <summary>
        /// Info or group view: Grafset is turned off and the '+' button hidden. ModoGrup is left as
        /// it is, so the caller decides between info and group mode by setting it first.
        /// </summary>
        public void Enable_Info_Group()
        {
            SuspendLayout();
            cajas.UnSelectAll(false);
            cajas.Grafset = false;
            Draw_Workplace(this, null);
            modo = 2;
            cajas.Grafset_Mode();
            mtabMES2.Visible = false;
            sMenu.Iniciar_Datos();
            ResumeLayout();
        }

        /// <summary>
        /// Switches to the info view with group mode off, setting side-menu page 1 before
        /// Enable_Info_Group runs.
        /// </summary>
        private void bEdit_Click(object sender, EventArgs e)
        {
            SuspendLayout();
            cajas.UnSelectAll(false);
            cajas.Grafset = false;
            cajas.ModoGrup = false;
            sMenu.Menu = 1;
            sMenu.Update_Menus();
            Enable_Info_Group();
            Draw_Workplace(sender, null);
            modo = 2;
            cajas.Grafset_Mode();
            mtabMES2.Visible = false;
            ResumeLayout();
        }

        public void bSave_Click(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// The local config is the settings dialog and shadows the field, so the field is written
        /// as this.config. When the dialog reports Reload, the icon is reapplied and the user is
        /// told the language change needs a restart.
        /// </summary>
        private void bConfig_Click(object sender, EventArgs e)
        {
            var config = new DSP_Configuracion(ref this.config, ref cajas);
            config.ShowDialog();
            if (config.Reload)
            {
                Localize();
                MessageBox.Show(this.config.Localize.Text("El cambio de idioma se aplicará correctamente al reiniciar la aplicación"));
            }
        }

        /// <summary>
        /// Saves the configuration before Close. Close then raises FormClosing, which can still
        /// cancel and saves the configuration again on the way out.
        /// </summary>
        private void bExit_Click(object sender, EventArgs e)
        {
            config.Save();
            if (config.debug) config.Localize.Save_New();
            Close();
        }

        /// <summary>
        /// Reopens the splash window as a help screen, with a skin file chosen by manufacturer
        /// under config.Path.
        /// </summary>
        private void bHelp_Click(object sender, EventArgs e)
        {
            Splash splash;
            if (config.Manufacturer == 0)
                splash = new Splash(config.loc, config.Path + "data/splash.skin", false);
            else
                splash = new Splash(config.loc, config.Path + "data/splashTO.skin", false);
            splash.ShowDialog();
        }

        private void SelectCaja(object sender, HandledEventArgs e)
        {
            if (cajas != null)
            {
                cajas.Check_Correcto();
            }
        }

        /// <summary>
        /// Walks every slot up to Cajas.MAX_CAJAS, counting used entries (Pos != -1) on the current
        /// tab. An entry whose X is still -100000 is placed with Locate, using a default footprint
        /// of 122x150, or 170x250 for the NET2 driver. The canvas is invalidated only if some entry
        /// has Update set or the tab has just become empty.
        /// </summary>
        public void Update_Workplace()
        {
            var cnt = 0;
            var redraw = false;

            for(var ind=0; ind<Cajas.MAX_CAJAS; ind++)
            {
                if (cajas.cajas[ind].Pos != -1 && cajas.cajas[ind].Tab == cajas.Tab)
                {
                    //todavia no se ha dicho donde estar
                    var wide = 122;
                    var high = 150;
                    if (cajas.cajas[ind].Driver == "NET2")
                    {
                        wide = 170;
                        high = 250;
                    }
                    if (cajas.cajas[ind].X == -100000)
                        cajas.Locate(ind, Width - wide, Height, cajas.Tab, high);
                    if (cajas.cajas[ind].Update)
                        redraw = true;
                    cnt++;
                }
            }

            // Without this, removing the last entry would leave it painted. For example, 3 entries
            // on the previous poll and 0 now gives redraw = true, while 0 and 0 does not.
            if (cnt == 0 && ocnt != 0) redraw = true;
            ocnt = cnt;

            if (redraw) cWorkplace.Invalidate();
        }

        /// <summary>
        /// Kept with an event-handler signature so it can be called both directly and as a handler;
        /// it just runs one Update_Workplace pass.
        /// </summary>
        public void Draw_Workplace(object sender, HandledEventArgs e)
        {
            Update_Workplace();
        }

        //Llamado cuando se pulsa grabar y las presets han variado.
        public void Actualizar_Presets(object sender, HandledEventArgs e)
        {
            sMenu.Iniciar_Datos();
        }

        public void Actualizar_Links(object sender, HandledEventArgs e)
        {
            sMenu.Actualizar_Links();
        }

        //Llamado cuando se añaden o eliminan caja
        public void Actualizar_Lista(object sender, HandledEventArgs e)
        {
            //iniciar lista
            if (!cajas.Grafset)
            {
                if (!cajas.ModoGrup)
                    sMenu.pDSP_Info.Iniciar_Datos();
                else
                    sMenu.pDSP_Group.Iniciar_Datos();
            }
        }

        /// <summary>
        /// A double-click on empty workplace clears every selection.
        /// </summary>
        private void pWorkplace_DoubleClick(object sender, EventArgs e)
        {
            cajas.UnSelectAll(true);
        }
        
        /// <summary>
        /// Asks for a tab name and adds a button for it just left of the '+' button. It registers
        /// the tab with the model and then syncs the check marks and focus to the model's current
        /// tab.
        /// </summary>
        private void mtabMES_Click(object sender, EventArgs e)
        {
            var name_tab = new DSP_New_Tab(ref config) {NameTab = "New"};
            name_tab.ShowDialog();
            var pos = 0;
            if (!name_tab.Abort)
            {
                if (!string.IsNullOrEmpty(name_tab.NameTab))
                {
                    var namit = name_tab.NameTab;
                    namit.Replace(' ', '_');
                    //search for tab with name
                    for (var i = 0; i < mTABS2.Items.Count; i++)
                    {
                        // Duplicate names are detected by button Name, and the method returns
                        // before anything is added.
                        if (mTABS2.Items[i].Name == "mTAB2_" + namit)
                        {
                            MessageBox.Show(config.Localize.Text("Ya existe la pestaña"), config.Localize.Text("¡Atención!"));
                            return;
                        }
                        if (mTABS2.Items[i].Name == "mtabMES2")
                        {
                            // Remembers where '+' sits; inserting at that index pushes '+' one
                            // place right. If '+' were not found, pos stays 0 and the new tab goes
                            // first.
                            pos = i;
                        }
                    }
                    var tabTAB = new TabStripButton
                    {
                        DisplayStyle = ToolStripItemDisplayStyle.Text,
                        ForeColor = Color.Gray,
                        HotTextColor = Color.Yellow,
                        SelectedTextColor = Color.Yellow,
                        AutoToolTip = false,
                        AutoSize = false,
                        BackColor = Color.Black,
                    };
                    tabTAB.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    // The new button gets the same click, hover, close-icon and paint handlers as
                    // tabs built by Update_Tabs.
                    tabTAB.Click += mtabMAIN_Click;
                    tabTAB.MouseEnter += mtabMAIN2_MouseEnter;
                    tabTAB.MouseLeave += mtabMAIN2_MouseLeave;
                    tabTAB.MouseMove += mtabMAIN2_MouseMove;
                    tabTAB.MouseDown += mtabMAIN2_MouseDown;
                    tabTAB.Paint += mtabUSER_Paint;
                    tabTAB.SelectedFont = new Font("Arial", 9F);
                    tabTAB.Name = "mTAB2_" + namit;
                    tabTAB.Size = new Size(62, 25);
                    tabTAB.Text = name_tab.NameTab;
                    tabTAB.TextAlign = ContentAlignment.MiddleLeft;
                    mTABS2.Items.Insert(pos, tabTAB);

                    cajas.New_Tab(name_tab.NameTab);
                    cajas.Clear = true;
                    for (var i = 0; i < mTABS2.Items.Count; i++)
                    {
                        // After New_Tab the button whose Text equals the model's current tab is
                        // marked checked and every other one unchecked.
                        if (((ToolStripButton)mTABS2.Items[i]).Text == cajas.Tab)
                        {
                            // Get specific tab and set values
                            ((ToolStripButton)mTABS2.Items[i]).Checked = true;
                            ((ToolStripButton)mTABS2.Items[i]).CheckState = CheckState.Checked;
                        }
                        else
                        {
                            ((ToolStripButton)mTABS2.Items[i]).Checked = false;
                            ((ToolStripButton)mTABS2.Items[i]).CheckState = CheckState.Unchecked;
                        }
                    }
                    // The focused entry is dropped if it lives on a different tab from the one now
                    // shown. The same check follows every tab change below.
                    if (cajas.Focus != -1)
                    {
                        if (cajas.cajas[cajas.Focus].Tab != cajas.Tab)
                        {
                            cajas.Focus = -1;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds one button for each distinct non-Desktop tab named by a used entry, inserted from
        /// index 1 onward so they follow the Desktop button. It then makes Desktop the model's
        /// current tab and the selected button.
        /// </summary>
        private void Update_Tabs()
        {
            string tstr;
            var k = 1;
            for (var i = 0; i < Cajas.MAX_CAJAS; i++)
            {
                if (cajas.cajas[i].Pos != -1)
                {
                    if (cajas.cajas[i].Tab != "Desktop")
                    {
                        tstr = cajas.cajas[i].Tab;
                        tstr.Replace(' ', '_');
                        //buscar pestaña
                        var exis = 0;
                        // The existence check by button Name means several entries on the same tab
                        // produce only one button.
                        for (var j = 0; j < mTABS2.Items.Count; j++)
                        {
                            if (mTABS2.Items[j].Name == "mTAB2_" + tstr)
                            {
                                exis = 1;
                            }
                        }
                        if (exis == 0)
                        {
                            //añadir si no esxite
                            tstr = cajas.cajas[i].Tab;
                            tstr.Replace(' ', '_');
                            var tabTAB = new TabStripButton
                            {
                                ForeColor = Color.Gray,
                                HotTextColor = Color.Yellow,
                                SelectedTextColor = Color.Yellow,
                                AutoToolTip = false,
                                AutoSize = false,
                                BackColor = Color.Black,
                            };
                            tabTAB.DisplayStyle = ToolStripItemDisplayStyle.Text;
                            tabTAB.Click += mtabMAIN_Click;
                            tabTAB.MouseEnter += mtabMAIN2_MouseEnter;
                            tabTAB.MouseLeave += mtabMAIN2_MouseLeave;
                            tabTAB.MouseMove += mtabMAIN2_MouseMove;
                            tabTAB.MouseDown += mtabMAIN2_MouseDown;
                            tabTAB.Paint += mtabUSER_Paint;
                            tabTAB.SelectedFont = new Font("Arial", 9F);
                            tabTAB.Name = "mTAB2_" + tstr;
                            tabTAB.Size = new Size(62, 25);
                            tabTAB.Text = cajas.cajas[i].Tab;
                            tabTAB.TextAlign = ContentAlignment.MiddleLeft;
                            mTABS2.Items.Insert(k++, tabTAB);
                        }
                    }
                }
            }
            cajas.Tab = "Desktop";
            mTABS2.SelectedTab = mtabMAIN2;
            mTABS2.Invalidate();
        }

        /// <summary>
        /// Removes every button except Desktop and '+', and is called before Update_Tabs rebuilds
        /// the list after a load.
        /// </summary>
        private void CleanTabs()
        {
            for (var i = 0; i < mTABS2.Items.Count; i++)
            {
                if (mTABS2.Items[i].Name != "mtabMAIN2" && mTABS2.Items[i].Name != "mtabMES2")
                {
                    mTABS2.Items.Remove(mTABS2.Items[i]);
                    // Removing shifts later items down one slot, so the counter is reset and the
                    // item that moved into slot i is not skipped.
                    i = 0;
                }
            }
        }

        /// <summary>
        /// Deletes the current tab after a Yes answer; No and Cancel both leave it. Desktop is
        /// refused up front. The button is found by name and removed, and then the model's
        /// Remove_Tab is called.
        /// </summary>
        private void mtabDELETE_Click(object sender, EventArgs e)
        {
            var delet = 0;
            if (cajas.Tab == "Desktop")
            {
                MessageBox.Show(config.Localize.Text("No se puede eliminar la pestaña 'Desktop'"), config.Localize.Text("¡Atención!"));
                return;
            }
            var res = MessageBox.Show(config.Localize.Text("¿Desear eliminar la pestaña '") + cajas.Tab + config.Localize.Text("'? Los elementos se asignaran a 'Desktop'"), config.Localize.Text("¡Atención!"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            if (res != DialogResult.Cancel)
            {
                if (res == DialogResult.Yes)
                {
                    delet = 1;
                }
            }
            if (delet == 1)
            {
                string stro;
                var pos = -1;
                if (cajas.Tab != "Desktop")
                {
                        stro = cajas.Tab;
                        stro.Replace(' ', '_');
                        for (var i = 0; i < mTABS2.Items.Count; i++)
                        {
                            if (mTABS2.Items[i].Name == "mTAB2_" + stro)
                            {
                                pos = i;
                                break;
                            }
                        }
                }
                if (pos != -1)
                {
                    cajas.Clear = true;
                    mTABS2.Items.Remove(mTABS2.Items[pos]);
                    cajas.Remove_Tab(cajas.Tab);
                }
                if (cajas.Focus != -1)
                {
                    if (cajas.cajas[cajas.Focus].Tab != cajas.Tab)
                    {
                        cajas.Focus = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Shared click handler for Desktop and user tabs. It unchecks all buttons, makes the
        /// clicked button's Text the model's current tab, and ends any pending link mode so the
        /// cursor goes back to the arrow.
        /// </summary>
        private void mtabMAIN_Click(object sender, EventArgs e)
        {
            for (var i = 0; i < mTABS2.Items.Count; i++)
            {
                ((ToolStripButton)mTABS2.Items[i]).Checked = false;
                ((ToolStripButton)mTABS2.Items[i]).CheckState = CheckState.Unchecked;
            }
            cajas.Select_Tab(((ToolStripButton)sender).Text);
            ((ToolStripButton)sender).Checked = true;
            ((ToolStripButton)sender).CheckState = CheckState.Checked;
            cajas.Clear = true;
            if(cajas.ModoLink != -1)
            {
                cajas.ModoLink = -1;
                Cursor = Cursors.Arrow;
            }
            if (cajas.Focus != -1)
            {
                if (cajas.cajas[cajas.Focus].Tab != cajas.Tab)
                {
                    cajas.Focus = -1;
                }
            }
            mTABS2.Invalidate();
        }
        
        /// <summary>
        /// Background loop: raises the whole process to High priority, then asks for a UI-thread
        /// callback through ReportProgress every 50 ms for as long as run stays true.
        /// </summary>
        private void bPULL_DoWork(object sender, DoWorkEventArgs e)
        {
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
            while (run)
            {
                bPULL.ReportProgress(0);
                System.Threading.Thread.Sleep(50);//lectura cada 50mS
            }
        }

        /// <summary>
        /// Runs on the UI thread, because BackgroundWorker posts progress to the thread that
        /// started it. It does the same Control and workplace pass as the timer, under its own
        /// guard.
        /// </summary>
        private void bPULL_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!enint)
            {
                enint = true;
                if (cajas != null)cajas.Control();
                Update_Workplace();
                enint = false;
            }
        }

        private void ctrl_Slider_Main1_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the side menu pinned to the right edge: 318 px wide when Full, 22 px when
        /// collapsed, plus 16. For example, a width of 1038 with the menu full gives Left = 1038 -
        /// 318 - 16 = 704.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            fMain.Invalidate();
            if (sMenu.Full)
            {
                sMenu.Left = Width-318 - 16;
                sMenu.Invalidate();
            }
            else
            {
                sMenu.Left = Width - 22 - 16;
                sMenu.Invalidate();
            }
            ResumeLayout();
        }

        /// <summary>
        /// Side-menu page 0 is the layout view, 1 the info view, and 2 the info view in group mode.
        /// ModoGrup is set before the Enable call because Enable_Info_Group does not change it.
        /// </summary>
        private void sMenu_UserClick(object sender, EventArgs e)
        {
            switch (sMenu.Menu)
            {
                case 0:
                    cajas.ModoGrup = false;
                    Enable_Layout();
                    break;
                case 1:
                    cajas.ModoGrup = false;
                    Enable_Info_Group();
                    break;
                case 2:
                    cajas.ModoGrup = true;
                    Enable_Info_Group();
                    break;
            }
        }

        /// <summary>
        /// Sizes each user tab to its text width + 16 + the close icon width + 4, then paints it.
        /// The tab whose name matches the model's current tab gets a white outline and yellow text;
        /// the others get an inset gray outline. The close icon is swapped when Tag is "1".
        /// </summary>
        private void mtabUSER_Paint(object sender, PaintEventArgs e)
        {
            var name = ((TabStripButton)sender).Text;
            var nameSize = e.Graphics.MeasureString(name, ((TabStripButton)sender).Font);
            ((TabStripButton)sender).Width = (int)nameSize.Width + 16 + (Resources.Close_tab.Width + 4);
            var wide = ((TabStripButton)sender).Width;
            var high = ((TabStripButton)sender).Height;
            string stri = cajas.Tab;
            stri.Replace(' ', '_');
            if (((ToolStripButton)sender).Name != "mTAB2_" + stri)
            {
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, wide, high));
                e.Graphics.DrawLine(Pens.Gray, new Point(2, 2), new Point(2, high));
                e.Graphics.DrawLine(Pens.Gray, new Point(2, 2), new Point(wide - 2, 2));
                e.Graphics.DrawLine(Pens.Gray, new Point(wide - 2, 2), new Point(wide - 2, high));
                e.Graphics.DrawString(name, ((TabStripButton)sender).Font, Brushes.Gray, 8, 4);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, wide, high));
                e.Graphics.DrawLine(Pens.White, new Point(0, 0), new Point(0, high));
                e.Graphics.DrawLine(Pens.White, new Point(0, 0), new Point(wide, 0));
                e.Graphics.DrawLine(Pens.White, new Point(wide - 1, 0), new Point(wide - 1, high));
                e.Graphics.DrawString(name, ((TabStripButton)sender).Font, Brushes.Yellow, 8, 4);
            }
            // The icon sits 8 px from the right edge and 7 px from the top. For example, with an
            // 80 px tab and a 12 px icon it starts at x = 60.
            e.Graphics.DrawImage(((string)((TabStripButton)sender).Tag) == "1" ? Resources.Close_tab_click : Resources.Close_tab, new Rectangle(((TabStripButton)sender).Width - Resources.Close_tab.Width - 8, 7, Resources.Close_tab.Width, Resources.Close_tab.Height));
        }

        /// <summary>
        /// Paints the fixed Desktop tab with the same active and inactive styles but no close icon.
        /// cajas is checked for null, and the tab is drawn as active when the model is not
        /// available yet.
        /// </summary>
        private void mtabMAIN2_Paint(object sender, PaintEventArgs e)
        {
            string name = mtabMAIN2.Text;
            if (name == "Desktop")
                name = config.Localize.Text(config.Localize.Text("Escritorio"));
            var nameSize = e.Graphics.MeasureString(name, mtabMAIN2.Font);
            var wide = mtabMAIN2.Width;
            var high = mtabMAIN2.Height;
            string stri = "Desktop";
            if (cajas != null) stri = cajas.Tab;
            if (stri != "Desktop")
            {
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, wide, high+1));
                e.Graphics.DrawLine(Pens.Gray, new Point(2, 2), new Point(2, high));
                e.Graphics.DrawLine(Pens.Gray, new Point(2, 2), new Point(wide, 2));
                e.Graphics.DrawLine(Pens.Gray, new Point(wide - 2, 2), new Point(wide - 2, high));
                e.Graphics.DrawString(name, mtabMAIN2.Font, Brushes.Gray, 8, 4);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, wide, high+1));
                e.Graphics.DrawLine(Pens.White, new Point(0, 0), new Point(0, high));
                e.Graphics.DrawLine(Pens.White, new Point(0, 0), new Point(wide, 0));
                e.Graphics.DrawLine(Pens.White, new Point(wide - 1, 0), new Point(wide - 1, high));
                e.Graphics.DrawString(name, mtabMAIN2.Font, Brushes.Yellow, 8, 4);
            }
        }

        private void mtabMAIN2_MouseEnter(object sender, EventArgs e)
        {
            ((TabStripButton)sender).Tag = "0";
        }//Mouse enter

        /// <summary>
        /// Marks the pointer as over the close icon when X passes Width - icon width - 10, 2 px
        /// left of where the icon is drawn. For example, 80 - 12 - 10 = 58, so x = 59 counts as
        /// over it. The button is repainted on every move so the icon image follows.
        /// </summary>
        private void mtabMAIN2_MouseMove(object sender, MouseEventArgs e)
        {
            var pos = ((TabStripButton)sender).Width - Resources.Close_tab.Width - 8-2;
            if (e.X > pos)
            {
                ((TabStripButton)sender).Tag = "1";
                ((TabStripButton)sender).Invalidate();
            }
            else
            {
                ((TabStripButton)sender).Tag = "0";
                ((TabStripButton)sender).Invalidate();
            }
        }//Mouse move

        private void mtabMAIN2_MouseLeave(object sender, EventArgs e)
        {
            ((TabStripButton)sender).Tag = "0";
        }//Mouse leave

        /// <summary>
        /// Acts only on a press inside the close-icon area, and only for the tab that is currently
        /// active; presses on inactive tabs return. After a Yes answer, Desktop is checked and
        /// selected before the button is removed, so the strip never ends up with no selected tab.
        /// </summary>
        private void mtabMAIN2_MouseDown(object sender, MouseEventArgs e)
        {
            var pos = ((TabStripButton)sender).Width - Resources.Close_tab.Width - 8 - 2;
            if (e.X > pos)
            {
                var delet = 0;
                var stri = cajas.Tab;
                stri.Replace(' ', '_');
                if (((ToolStripButton)sender).Name != "mTAB2_" + stri) return;
                if (cajas.Tab == "Desktop")
                {
                    MessageBox.Show(config.Localize.Text("No se puede eliminar la pestaña 'Desktop'"), config.Localize.Text("¡Atención!"));
                    return;
                }
                var res = MessageBox.Show(config.Localize.Text("¿Desear eliminar la pestaña '") + cajas.Tab + config.Localize.Text("'? Los elementos se asignaran a 'Desktop'"),
                                              config.Localize.Text("¡Atención!"),
                                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (res != DialogResult.Cancel)
                {
                    if (res == DialogResult.Yes)
                    {
                        delet = 1;
                    }
                }
                if (delet == 1)
                {
                    var position = -1;
                    if (cajas.Tab != "Desktop")
                    {
                        for (var i = 0; i < mTABS2.Items.Count; i++)
                        {
                            if (mTABS2.Items[i].Name == "mTAB2_" + stri)
                            {
                                position = i;
                                break;
                            }
                        }
                    }
                    if (position != -1)
                    {
                        cajas.Clear = true;
                        mtabMAIN2.Checked = true;
                        mtabMAIN2.CheckState = CheckState.Checked;
                        mtabMAIN2.Select();
                        mTABS2.Items.Remove(mTABS2.Items[position]);
                        cajas.Remove_Tab(cajas.Tab);
                        mTABS2.SelectedTab = mtabMAIN2;
                        mTABS2.Invalidate();
                    }
                    if (cajas.Focus != -1)
                    {
                        if (cajas.cajas[cajas.Focus].Tab != cajas.Tab)
                        {
                            cajas.Focus = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the whole strip black under the tab buttons.
        /// </summary>
        private void mTABS2_Paint(object sender, PaintEventArgs e)
        {
            var wide = mTABS2.Width;
            var high = mTABS2.Height;
            e.Graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, wide, high));
        }

        /// <summary>
        /// Disposes the designer container, which owns the pullCOMM timer, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The strip starts with only the Desktop button and the '+' button, named
        /// "mtabMAIN2" and "mtabMES2"; CleanTabs, mtabMES_Click and the delete handlers rely on
        /// those names and that order. The timer's 50 ms interval matches the background worker's
        /// sleep.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pullCOMM = new System.Windows.Forms.Timer(this.components);
            this.bPULL = new System.ComponentModel.BackgroundWorker();
            this.mTABS2 = new Messir.Windows.Forms.TabStrip();
            this.mtabMAIN2 = new Messir.Windows.Forms.TabStripButton();
            this.mtabMES2 = new System.Windows.Forms.ToolStripButton();
            this.fMain = new DSP_Studio.MainMenu();
            this.sMenu = new DSP_Studio.Ctrl_Slider_Main();
            this.cWorkplace = new DSP_Studio.Workplace();
            this.mTABS2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pullCOMM
            // 
            this.pullCOMM.Interval = 50;
            this.pullCOMM.Tick += new System.EventHandler(this.pullCOMM_Tick);
            // 
            // bPULL
            // 
            this.bPULL.WorkerReportsProgress = true;
            this.bPULL.WorkerSupportsCancellation = true;
            this.bPULL.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bPULL_DoWork);
            this.bPULL.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bPULL_ProgressChanged);
            // 
            // mTABS2
            // 
            this.mTABS2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mTABS2.AutoSize = false;
            this.mTABS2.BackColor = System.Drawing.Color.Black;
            this.mTABS2.Dock = System.Windows.Forms.DockStyle.None;
            this.mTABS2.FlipButtons = false;
            this.mTABS2.GripMargin = new System.Windows.Forms.Padding(0);
            this.mTABS2.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.mTABS2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mtabMAIN2,
            this.mtabMES2});
            this.mTABS2.Location = new System.Drawing.Point(77, 43);
            this.mTABS2.Name = "mTABS2";
            this.mTABS2.RenderStyle = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.mTABS2.SelectedTab = this.mtabMAIN2;
            this.mTABS2.ShowItemToolTips = false;
            this.mTABS2.Size = new System.Drawing.Size(945, 25);
            this.mTABS2.TabIndex = 10;
            this.mTABS2.UseVisualStyles = false;
            // 
            // mtabMAIN2
            // 
            this.mtabMAIN2.AutoSize = false;
            this.mtabMAIN2.AutoToolTip = false;
            this.mtabMAIN2.Checked = true;
            this.mtabMAIN2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mtabMAIN2.ForeColor = System.Drawing.Color.Gray;
            this.mtabMAIN2.HotTextColor = System.Drawing.Color.Yellow;
            this.mtabMAIN2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mtabMAIN2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mtabMAIN2.IsSelected = true;
            this.mtabMAIN2.Margin = new System.Windows.Forms.Padding(0);
            this.mtabMAIN2.Name = "mtabMAIN2";
            this.mtabMAIN2.Padding = new System.Windows.Forms.Padding(0);
            this.mtabMAIN2.SelectedFont = new System.Drawing.Font("Arial", 9F);
            this.mtabMAIN2.SelectedTextColor = System.Drawing.Color.Yellow;
            this.mtabMAIN2.Size = new System.Drawing.Size(70, 25);
            this.mtabMAIN2.Text = "Desktop";
            this.mtabMAIN2.Click += new System.EventHandler(this.mtabMAIN_Click);
            this.mtabMAIN2.Paint += new System.Windows.Forms.PaintEventHandler(this.mtabMAIN2_Paint);
            // 
            // mtabMES2
            // 
            this.mtabMES2.BackColor = System.Drawing.Color.White;
            this.mtabMES2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mtabMES2.ForeColor = System.Drawing.Color.Gray;
            this.mtabMES2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mtabMES2.Margin = new System.Windows.Forms.Padding(0);
            this.mtabMES2.Name = "mtabMES2";
            this.mtabMES2.Size = new System.Drawing.Size(23, 25);
            this.mtabMES2.Text = "+";
            this.mtabMES2.ToolTipText = "New Tab";
            this.mtabMES2.Click += new System.EventHandler(this.mtabMES_Click);
            // 
            // fMain
            // 
            this.fMain.BackColor = System.Drawing.Color.Transparent;
            this.fMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.fMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.fMain.ForeColor = System.Drawing.Color.LightGray;
            this.fMain.Location = new System.Drawing.Point(0, 0);
            this.fMain.Name = "fMain";
            this.fMain.Size = new System.Drawing.Size(1022, 77);
            this.fMain.TabIndex = 9;
            // 
            // sMenu
            // 
            this.sMenu.BackColor = System.Drawing.Color.Transparent;
            this.sMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.sMenu.Location = new System.Drawing.Point(704, 79);
            this.sMenu.Margin = new System.Windows.Forms.Padding(6);
            this.sMenu.Name = "sMenu";
            this.sMenu.Size = new System.Drawing.Size(318, 600);
            this.sMenu.TabIndex = 8;
            this.sMenu.UserClick += new DSP_Studio.Ctrl_Slider_Main.UserClickEventHandler(this.sMenu_UserClick);
            this.sMenu.SizeChanged += new System.EventHandler(this.ctrl_Slider_Main1_SizeChanged);
            // 
            // cWorkplace
            // 
            this.cWorkplace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cWorkplace.BackColor = System.Drawing.Color.Transparent;
            this.cWorkplace.Location = new System.Drawing.Point(4, 82);
            this.cWorkplace.Name = "cWorkplace";
            this.cWorkplace.Size = new System.Drawing.Size(693, 679);
            this.cWorkplace.TabIndex = 6;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(1022, 768);
            this.ControlBox = false;
            this.Controls.Add(this.mTABS2);
            this.Controls.Add(this.fMain);
            this.Controls.Add(this.sMenu);
            this.Controls.Add(this.cWorkplace);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DSP Studio 3.1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.mTABS2.ResumeLayout(false);
            this.mTABS2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
