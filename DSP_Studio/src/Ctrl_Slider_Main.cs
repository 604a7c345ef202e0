/*
 * Side panel with a clickable left strip that slides it open or shut and a three-tab header
 * switching between layout, edit and group panels. Set_Globals passes the shared Configuracion and
 * Cajas to the three child panels, and Iniciar_Datos asks each to load its data. Clicking the
 * strip toggles Full and Draw_Slider resizes the control between 318 and 22 pixels while moving
 * Left by 296 so the right edge stays put. Clicking the header sets Menu from the x position and
 * Update_Menus shows one child and raises UserClick. While cajas.FullEQ is set, strip and tabs
 * ignore clicks and the open state follows the edit panel's visibility.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DSP_Studio.Properties;

namespace DSP_Studio
{
    public partial class Ctrl_Slider_Main : UserControl
    {
// Divide the window for each element ==========
        public DSP_Menu_Info pDSP_Info;

        public DSP_Menu_Layout pDSP_Layout;
        public Panel pTab;

        public DSP_Menu_Grup pDSP_Group;
        /// <summary>
        /// True means open (318 wide); the strip shows _bclose while open and _bopen while shut.
        /// </summary>
        public bool Full = true;

        public Cajas cajas = null;
        public Configuracion config = null;

        public int IdCaja = 0;

        // Load images 
        private readonly Bitmap _bopen;
        private readonly Bitmap _bclose;

        // Globals 
        private readonly SolidBrush sbWarning;

        private readonly SolidBrush sbTitle;
        private readonly SolidBrush sbTitle_S;
        private readonly Font ftitle;

        // Variables 
        public int Menu = 0;

        public Ctrl_Slider_Main()
        {
            Full = true;
            Menu = 0;
            config = null; cajas = null;

            ftitle = new Font("Arial", 10, FontStyle.Bold);
            sbTitle = new SolidBrush(Color.FromArgb(255, 255, 255));
            sbTitle_S = new SolidBrush(Color.FromArgb(51, 51, 51));

            sbWarning = new SolidBrush(Color.Yellow);

            InitializeComponent();

            // The designer leaves the children at scattered offsets; all three are moved to
            // pMenu's origin so they overlap and only Visible decides which one shows.
            pDSP_Layout.Left = pDSP_Layout.Top = 0;
            pDSP_Info.Left = pDSP_Info.Top = 0;
            pDSP_Group.Left = pDSP_Group.Top = 0;

            _bopen = Resources.Slider_background_open;
            _bclose = Resources.Slider_background_close;

            // Full is true here, so the strip starts with the close image and the designer width
            // of 318 matches the open state.
            pSlider.BackgroundImage = Full ? _bclose : _bopen;
        }

        // Establecemos los ajustes privados 
        public void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;

            // The children get the same shared references this control holds.
            pDSP_Layout.Set_Globals(ref config, ref cajas);
            pDSP_Info.Set_Globals(ref config, ref cajas);
            pDSP_Group.Set_Globals(ref config, ref cajas);
        }

        public void Iniciar_Datos()
        {
            pDSP_Group.Iniciar_Datos();
            pDSP_Info.Iniciar_Datos();
            pDSP_Layout.Iniciar_Datos();
        }

        public void Actualizar_Links()
        {
            pDSP_Info.Actualizar_Links();
        }

        // How and what to show 
        private void Draw_Slider()
        {
            SuspendLayout();

            if (Full)
            {
                // Example: shut at Left 1000 and width 22, opening gives Left 704 and width 318;
                // shutting reverses it, the right edge staying at 1022. Each call shifts Left, so
                // it must follow a change of Full.
                Left -= 296;
                Width = 296 + 22;
            }
            else
            {
                Width = 22;
                Left += 296;
            }

            pSlider.BackgroundImage = Full ? _bclose : _bopen;
            pSlider.Invalidate();

            ResumeLayout();
        }

        // Events of the main object, show/hide full EQ
        private void pSlider_Click(object sender, EventArgs e)
        {
            // Requires Set_Globals to have run; in full-EQ mode the strip ignores clicks.
            if (cajas.FullEQ)
                return;
            Full = !Full;
            Draw_Slider();
        }

        
        private void pTab_Paint(object sender, PaintEventArgs e)
        {
            // Draw the images 
            e.Graphics.DrawImageUnscaled(ImgM.Images[3], 0, 0);
            // Tabs are 99 pixels wide at x 0, 99 and 198; all three off images are drawn, then the
            // selected tab's on image over it.
            e.Graphics.DrawImageUnscaled(ImgM.Images[4], 99, 0);
            e.Graphics.DrawImageUnscaled(ImgM.Images[5], 198, 0);
            if (Menu == 0)
                e.Graphics.DrawImageUnscaled(ImgM.Images[0], 0, 0);
            if (Menu == 1)
                e.Graphics.DrawImageUnscaled(ImgM.Images[1], 99, 0);
            if (Menu == 2)
                e.Graphics.DrawImageUnscaled(ImgM.Images[2], 198, 0);

            // Requires config to be set; labels are localized on every paint.
            var tMessage = config.Localize.Text("DISEÑO");
            if (!string.IsNullOrEmpty(tMessage))
            {
                // The design tab carries a warning icon while cajas reports the setup as not
                // correct.
                if ((cajas != null) && (!cajas.Correcto)) 
                {
                    e.Graphics.DrawImage(Resources.Warning, new RectangleF(4, 4, 14, 14));
                }
                // Labels are centred on 50, 149 and 248, the middles of the three tabs; the
                // selected tab uses the dark brush.
                e.Graphics.DrawString(tMessage, ftitle, (Menu == 0 ? sbTitle_S : sbTitle),
                    50f - (e.Graphics.MeasureString(tMessage, ftitle).Width/2), 3);
            }

            tMessage = config.Localize.Text("EDITAR");
            if (!string.IsNullOrEmpty(tMessage))
            {
                e.Graphics.DrawString(tMessage, ftitle, (Menu == 1 ? sbTitle_S : sbTitle),
                    149f - (e.Graphics.MeasureString(tMessage, ftitle).Width/2), 3);
            }

            tMessage = config.Localize.Text("GRUPOS");
            if (!string.IsNullOrEmpty(tMessage))
            {
                e.Graphics.DrawString(tMessage, ftitle, (Menu == 2 ? sbTitle_S : sbTitle),
                    248f - (e.Graphics.MeasureString(tMessage, ftitle).Width/2), 3);
            }
        }

        private void pTab_MouseDown(object sender, MouseEventArgs e)
        {
            // Cambiar la pestaña 
            if (!cajas.FullEQ)
            {
                byte tMenu = 0;
                // Example: x 50 picks tab 0, x 150 tab 1, x 250 tab 2; x exactly 99 or 198 still
                // belongs to the left tab.
                if (e.X > 198) { tMenu = 2; }
                else if (e.X > 99) { tMenu = 1; }
                Menu = tMenu;
                Update_Menus();
            }
        }

        public void Update_Menus()
        {
            SuspendLayout();

            switch (Menu)
            {
                case 0:
                    pDSP_Layout.Visible = true;
                    pDSP_Info.Visible = false;
                    pDSP_Group.Visible = false;
                    UserClick(this, null);
                    break;
                case 1:
                    if (cajas != null)
                    {
                        // Edit panel mode: 0 with no cajas or no focused box, 1 when the focused
                        // box's Driver is "NET", 2 otherwise.
                        if (cajas.Focus < 0)
                        { pDSP_Info.Modo(0); }
                        else if (cajas.cajas[cajas.Focus].Driver == "NET")
                        { pDSP_Info.Modo(1); }
                        else
                        { pDSP_Info.Modo(2); }
                    }
                    else { pDSP_Info.Modo(0); }
                    
                    pDSP_Layout.Visible = false;
                    pDSP_Info.Visible = true;
                    pDSP_Group.Visible = false;
                    UserClick(this, null);
                    break;
                case 2:
                    pDSP_Layout.Visible = false;
                    pDSP_Info.Visible = false;
                    pDSP_Group.Visible = true;
                    UserClick(this, null);
                    break;

            }

            // Repaints the header so the highlighted tab matches Menu.
            pTab.Invalidate();
            ResumeLayout();
        }

        // Events
        public event UserClickEventHandler UserClick;

        public delegate void UserClickEventHandler(object sender, EventArgs e);

        private void OnUserClick(object sender, EventArgs e)
        {
            UserClick?.Invoke(this, EventArgs.Empty);
        }

        private void pDSP_Info_VisibleChanged(object sender, EventArgs e)
        {
            // Only in full-EQ mode does the edit panel's visibility drive the slider: it opens
            // when the panel shows and shuts when hidden.
            if ((cajas == null) || (!cajas.FullEQ)) return;
            // Skipped when already in step, because Draw_Slider moves Left on every call.
            if (Full == pDSP_Info.Visible) return;
            Full = pDSP_Info.Visible;
            Draw_Slider();
        }
    }
}
