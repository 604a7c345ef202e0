/*
 * Draws every device box of the current tab from the shared Cajas model and turns mouse input on
 * those boxes into selection, dragging, link and group operations, and button actions for presets,
 * mute, standby and info. Set_Globals must run before the first mouse event: Redraw skips painting
 * while cajas is null, but the mouse handlers do not. Painting flows Workplace_Paint → Redraw →
 * Draw_Box, which picks the narrow V1 layout (122 px) for driver "NET" and the wide V2 layout (160
 * px) for any other driver. The pointer position cX/cY, the hit index pos and the drag state are
 * written by the mouse handlers and read both by the hit tests and by painting, which uses them
 * for hover icons. Other views learn of changes through ActualizarPresets, ActualizarLista and
 * ActualizarLinks.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace DSP_Studio
{
    /// <summary>
    /// The control keeps only bitmaps and mouse-tracking state. Box positions, states, focus and
    /// selection are read from cajas and written back to it.
    /// </summary>
    public class Workplace : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Shared model. Every loop here scans indices 0 to Cajas.MAX_CAJAS - 1 of cajas.cajas and
        /// skips slots whose Pos is -1. Tab names the tab being shown, and Focus is the focused box
        /// index, or -1 when no box has focus.
        /// </summary>
        public Cajas cajas;
        /// <summary>
        /// Used here for its modificado flag, which every edit, move, link and unlink sets, and for
        /// Localize, which translates the link confirmation texts.
        /// </summary>
        public Configuracion config;

        /// <summary>
        /// Used to switch the info panel mode after a click and to forward a double-click to the
        /// matching editor.
        /// </summary>
        public MainForm mainf;

        // Nuevo motor
        private Bitmap _ibg;
        /// <summary>
        /// V1 backgrounds for the offline, mute and standby states. _ibg, together with these,
        /// forms the plain set drawn for a box that has no focus and whose Select flag is not 1.
        /// </summary>
        private Bitmap _ibg_off;
        private Bitmap _ibg_mute;
        private Bitmap _ibg_sandby;

        /// <summary>
        /// V2 backgrounds for the same four states. Draw_BoxV2 picks among them exactly as
        /// Draw_BoxV1 picks among the V1 set.
        /// </summary>
        private Bitmap _ibg2;
        private Bitmap _ibg2_off;
        private Bitmap _ibg2_mute;
        private Bitmap _ibg2_sandby;

        /// <summary>
        /// The _g variants are drawn when a box's Select flag is 1 but it does not have focus.
        /// </summary>
        private Bitmap _ibg_g;
        private Bitmap _ibg_off_g;
        private Bitmap _ibg_mute_g;
        private Bitmap _ibg_sandby_g;

        /// <summary>
        /// V2 counterparts of the _g backgrounds, used the same way.
        /// </summary>
        private Bitmap _ibg2_g;
        private Bitmap _ibg2_off_g;
        private Bitmap _ibg2_mute_g;
        private Bitmap _ibg2_sandby_g;

        /// <summary>
        /// The _s variants are drawn for the focused box. Focus overrides Select when both apply.
        /// </summary>
        private Bitmap _ibg_s;
        private Bitmap _ibg_off_s;
        private Bitmap _ibg_mute_s;
        private Bitmap _ibg_sandby_s;

        /// <summary>
        /// V2 counterparts of the _s backgrounds.
        /// </summary>
        private Bitmap _ibg2_s;
        private Bitmap _ibg2_off_s;
        private Bitmap _ibg2_mute_s;
        private Bitmap _ibg2_sandby_s;

        /// <summary>
        /// Each button icon has an _o variant. It is drawn only when the pointer is over that
        /// button on the focused box, as reported by the Detectar_MouseOver_* methods.
        /// </summary>
        private Bitmap _ic_mute_off;
        private Bitmap _ic_mute_off_o;
        private Bitmap _ic_mute_on;
        private Bitmap _ic_mute_on_o;

        private Bitmap _ic_info;
        private Bitmap _ic_info_o;

        /// <summary>
        /// Drawn for the preset button. Its position must match the hit rectangles in
        /// Detectar_MouseOver_Boton_Memoria and Detectar_Boton_Memoria.
        /// </summary>
        private Bitmap _ic_preset;
        private Bitmap _ic_preset_o;

        /// <summary>
        /// Standby icons. V1 draws on or off from Standby, while V2 draws on, eco or off from the
        /// Eco value 1, 2 or anything else.
        /// </summary>
        private Bitmap _ic_sb_on;
        private Bitmap _ic_sb_on_o;

        private Bitmap _ic_sb_eco;
        private Bitmap _ic_sb_eco_o;

        private Bitmap _ic_sb_off;
        private Bitmap _ic_sb_off_o;

        /// <summary>
        /// _ic_link is shown with "-" when a box has no link number (Link == -1). The _s icon is
        /// shown beside the number when Link is set.
        /// </summary>
        private Bitmap _ic_link;
        private Bitmap _ic_link_o;

        private Bitmap _ic_link_s;
        private Bitmap _ic_link_s_o;

        /// <summary>
        /// V1 meter segments, 23 × 6 px each, in off and on forms for up to three positions.
        /// _iv_temp_1 to _iv_temp_3 are the temperature backgrounds, chosen by the thresholds above
        /// 70 and above 50.
        /// </summary>
        private Bitmap _iv_off_1;
        private Bitmap _iv_off_2;
        private Bitmap _iv_off_3;
        private Bitmap _iv_on_1;
        private Bitmap _iv_on_2;
        private Bitmap _iv_on_3;
        private Bitmap _iv_y;
        private Bitmap _iv_r;
        private Bitmap _iv_temp_1;
        private Bitmap _iv_temp_2;
        private Bitmap _iv_temp_3;

        /// <summary>
        /// V2 meter LEDs. _lo1 is the unlit LED. _lo2, _lo3 and _lo4 are the lit LEDs for positions
        /// 0–3, 4 and 5. _ll1 and _ll2 are the limit indicator off and on.
        /// </summary>
        private Bitmap _lo1;
        private Bitmap _lo2;
        private Bitmap _lo3;
        private Bitmap _lo4;
        private Bitmap _ll1;
        private Bitmap _ll2;

        /// <summary>
        /// Input-source icons, drawn only in V2 and only when a box's Dante flag is 1. Which icon
        /// appears depends on Dante_Source and Dante_FlowStatus.
        /// </summary>
        private Bitmap _analog;
        private Bitmap _analog_f;
        private Bitmap _dante;
        private Bitmap _dante_f;


        /// <summary>
        /// Raised after this control changes the model so that other views can refresh. Every raise
        /// checks for null first. Several raises are wrapped in cajas.SetupVars++ and -- so that
        /// the counter stays raised while the handlers run.
        /// </summary>
        public event System.ComponentModel.HandledEventHandler ActualizarPresets;
        public event System.ComponentModel.HandledEventHandler ActualizarLista;
        public event System.ComponentModel.HandledEventHandler ActualizarLinks;
        /// <summary>
        /// Re-raises any HandledEventHandler notification as ActualizarPresets, with this control
        /// as sender and a fresh HandledEventArgs.
        /// </summary>
        private void OnEventHandle(object sender, System.ComponentModel.HandledEventArgs e)
        {
            if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs());
        }
        // Fin nuevo motor

        int cX, cY; //Posicion del raton

        /// <summary>
        /// Pointer position at the last applied drag step. Each drag update moves the boxes by the
        /// distance from this point, then resets it, so the moves add up to the total pointer
        /// travel.
        /// </summary>
        int basex, basey;
        /// <summary>
        /// Set when a drag begins while more than one box is selected. It is cleared at the start
        /// of each MouseDown.
        /// </summary>
        public bool mouregrup;
        /// <summary>
        /// True while a drag is in progress. It is set only in MouseDown, and cleared by MouseUp,
        /// MouseLeave and after the preset or info dialogs, which take the button release.
        /// </summary>
        public bool moure;
        /// <summary>
        /// Box index grabbed when the drag started. MouseMove uses it instead of hit testing, so
        /// the drag continues when the pointer moves ahead of the box.
        /// </summary>
        public int mourepos;
        /// <summary>
        /// Box index last hit by MouseDown, MouseMove or DoubleClick, or -1 for empty space.
        /// MouseUp and MouseHover act on this value without hit testing again.
        /// </summary>
        public int pos;

        private IContainer components = null;

        /// <summary>
        /// Leaves cajas and config null until Set_Globals runs, so any paint before then returns
        /// from Redraw without drawing.
        /// </summary>
        public Workplace()
        {
            config = null;
            cajas = null;

            InitializeComponent();

            // Every paint redraws all boxes from scratch. Double buffering with
            // AllPaintingInWmPaint avoids flicker, ResizeRedraw repaints the whole area on resize,
            // and Selectable lets the control take keyboard focus.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);


            // Nuevo motor
            _ibg = Properties.Resources.System_online;
            // The resource bitmaps are loaded once here and reused on every paint. The draw
            // methods only reference them by field.
            _ibg_off = Properties.Resources.System_offline;
            _ibg_mute = Properties.Resources.System_mute;
            _ibg_sandby = Properties.Resources.System_standby;

            _ibg2 = Properties.Resources.System_online2;
            _ibg2_off = Properties.Resources.System_offline2;
            _ibg2_mute = Properties.Resources.System_mute2;
            _ibg2_sandby = Properties.Resources.System_standby2;

            _ibg_s = Properties.Resources.System_online_s;
            _ibg_off_s = Properties.Resources.System_offline_s;
            _ibg_mute_s = Properties.Resources.System_mute_s;
            _ibg_sandby_s = Properties.Resources.System_standby_s;

            _ibg2_s = Properties.Resources.System_online_s2;
            _ibg2_off_s = Properties.Resources.System_offline_s2;
            _ibg2_mute_s = Properties.Resources.System_mute_s1;
            _ibg2_sandby_s = Properties.Resources.System_standby_s2;

            _ibg_g = Properties.Resources.System_online_s_g;
            _ibg_off_g = Properties.Resources.System_offline_s_g;
            _ibg_mute_g = Properties.Resources.System_mute_s_g;
            _ibg_sandby_g = Properties.Resources.System_standby_s_g;

            _ibg2_g = Properties.Resources.System_online_s_g2;
            _ibg2_off_g = Properties.Resources.System_offline_s_g2;
            _ibg2_mute_g = Properties.Resources.System_mute_s_g2;
            _ibg2_sandby_g = Properties.Resources.System_standby_s_g2;

            // Mute icons. The on or off form follows the box's Mute flag, and the _o form is used
            // while the pointer is over the button of the focused box.
            _ic_mute_off = Properties.Resources.Mute_off;
            _ic_mute_off_o = Properties.Resources.Mute_off_o;
            _ic_mute_on = Properties.Resources.Mute_on;
            _ic_mute_on_o = Properties.Resources.Mute_on_o;

            _ic_preset = Properties.Resources.Preset;
            _ic_preset_o = Properties.Resources.Preset_o;

            _ic_info = Properties.Resources.Info;
            _ic_info_o = Properties.Resources.Info_o;

            _ic_sb_eco  = Properties.Resources.Stand_by_eco;
            _ic_sb_eco_o = Properties.Resources.Stand_by_eco;
            _ic_sb_on   = Properties.Resources.Stand_by_on;
            _ic_sb_on_o = Properties.Resources.Stand_by_on_o;
            _ic_sb_off   = Properties.Resources.Stand_by_off;
            _ic_sb_off_o = Properties.Resources.Stand_by_off_o;
            _ic_link   = Properties.Resources.Link;
            _ic_link_o = Properties.Resources.Link_o;
            _ic_link_s   = Properties.Resources.Link_s;
            _ic_link_s_o = Properties.Resources.Link_s_o;

            // V1 meter parts. The "off" set is always drawn first as the empty meter, and the "on"
            // set is then painted over the lit segments.
            _iv_off_1 = Properties.Resources.VU_off_1;
            _iv_off_2 = Properties.Resources.VU_off_2;
            _iv_off_3 = Properties.Resources.VU_off_3;

            _iv_on_1 = Properties.Resources.VU_on_1;
            _iv_on_2 = Properties.Resources.VU_on_2;
            _iv_on_3 = Properties.Resources.VU_on_3;

            _iv_y = Properties.Resources.V_Y;
            _iv_r = Properties.Resources.V_Red;

            _iv_temp_1 = Properties.Resources.Temperature_0_40;
            _iv_temp_2 = Properties.Resources.Temperature_50_70;
            _iv_temp_3 = Properties.Resources.Temperature_70_90;

            // V2 LED bitmaps, assigned from the Led and LLed resources described at the field
            // declarations.
            _lo1 = Properties.Resources.Led1;
            _lo2 = Properties.Resources.Led2;
            _lo3 = Properties.Resources.Led3;
            _lo4 = Properties.Resources.Led4;
            _ll1 = Properties.Resources.LLed1;
            _ll2 = Properties.Resources.LLed2;

            _dante = Properties.Resources.dante;
            _dante_f = Properties.Resources.dante_f;
            _analog = Properties.Resources.analog;
            _analog_f = Properties.Resources.analog_f;
            // fin nuevo motor
        }

        /// <summary>
        /// Stores references to the caller's model, configuration and main form. Although the
        /// parameters are ref, only the current references are copied, so if the caller later
        /// assigns a new object to its variable, this control keeps the old one.
        /// </summary>
        public void Set_Globals(ref Configuracion _config, ref Cajas _cajas, ref MainForm _mainf)
        {
            config = _config;
            cajas = _cajas;
            mainf = _mainf;
        }

        // *******************************************************************
        // Nuevo Motor
        // *******************************************************************
        // *******************************************************************
        string Get_Last_IP(string _ip)
        {
            // Returns the fourth dot-separated field, so "a.b.c.d" gives "d". A string with fewer
            // than four fields gives "-". Extra fields after the fourth are ignored.
            string[] parts = _ip.Split('.');
            if (parts.Length < 4) return "-";

            return parts[3];
        }

        // *******************************************************************
        private void Draw_Box(PaintEventArgs e, int _id)
        {
            // Only the exact driver string "NET" gets the V1 layout. "NET2" and any other value
            // get V2, which is also the 160 px width that Get_Caja uses for hit testing.
            if (cajas.cajas[_id].Driver == "NET")
            {
                Draw_BoxV1(e, _id);
            }
            else
            {
                Draw_BoxV2(e, _id);
            }
        }
        // *******************************************************************
        private void Draw_BoxV1(PaintEventArgs e, int _id)
        {
            // Boxes on another tab are skipped here as well as in Redraw. This matters because
            // Redraw may pass the focused box while the "Desktop" tab is shown.
            if (cajas.cajas[_id].Tab != cajas.Tab) return;

            // Pixel units make every coordinate below a device pixel offset from the control's
            // top-left corner.
            e.Graphics.PageUnit = GraphicsUnit.Pixel;

            // A slot whose Pos is -1 holds no box and draws nothing.
            if (cajas.cajas[_id].Pos != -1)
            {
                string txt;
                Font llegenda1 = new Font("Arial", 7);
                Font llegenda2 = new Font("Arial", 8, (FontStyle.Bold));

                // X and Y are the box's top-left corner. Every widget below is placed at a fixed
                // offset from it, and the mouse hit tests repeat those offsets.
                int x = cajas.cajas[_id].X;
                int y = cajas.cajas[_id].Y;

                SizeF m;

                // Later assignments win, which sets the precedence. With Connect 1, Mute 1 and
                // Standby 1 the state becomes 3 (standby). Adding Protect 1 turns it into 2, shown
                // as mute. Connect 0 then forces 0 (offline) whatever the other flags say.
                int estat = 0;
                if (cajas.cajas[_id].Connect == 1) estat = 1; // Online
                if (cajas.cajas[_id].Mute == 1) estat = 2; // Mute
                if (cajas.cajas[_id].Standby == 1) estat = 3; // Sandby 

                if (cajas.cajas[_id].Protect == 1) estat = 2; // PROTECT show as mute
                if (cajas.cajas[_id].Connect == 0) estat = 0; // Offline

                // The state picks the bitmap family, and within it Select == 1 picks the _g form
                // and focus the _s form. Focus is tested last, so a focused, selected box always
                // shows _s.
                Bitmap ibg = _ibg_off;
                if (cajas.cajas[_id].Select == 1) ibg = _ibg_off_g;
                if (_id == cajas.Focus)
                {
                    ibg = _ibg_off_s;
                }
                if (estat == 1) // Online
                {
                    ibg = _ibg;
                    if (cajas.cajas[_id].Select == 1) ibg = _ibg_g;
                    if (_id == cajas.Focus)
                    {
                        ibg = _ibg_s;
                    }
                }
                if (estat == 2) // Mute, Protect
                {
                    ibg = _ibg_mute;
                    if (cajas.cajas[_id].Select == 1) ibg = _ibg_mute_g;
                    if (_id == cajas.Focus)
                    {
                        ibg = _ibg_mute_s;
                    }
                }
                if (estat == 3) // Sandby
                {
                    ibg = _ibg_sandby;
                    if (cajas.cajas[_id].Select == 1) ibg = _ibg_sandby_g;
                    if (_id == cajas.Focus)
                    {
                        ibg = _ibg_sandby_s;
                    }
                }

                // Only driver "NET" reaches this method, so the width here is 122. That is the
                // same width Get_Caja uses for this layout.
                int bw = cajas.cajas[_id].Driver == "NET" ? 122 : 160;
                e.Graphics.DrawImage(ibg, x, y, bw, 70);

                Font llegenda3 = new Font("Arial", 10, (FontStyle.Bold));
                // Centres the model name on x + 34. A name 40 px wide is drawn starting at x + 14.
                m = e.Graphics.MeasureString(cajas.cajas[_id].Model, llegenda3);
                e.Graphics.DrawString(cajas.cajas[_id].Model, llegenda3, Brushes.Black, x + 2 + 32 - m.Width / 2, y + 1);

                // Meter geometry: rows start 40 px below the box top and are 9 px apart. The first
                // segment starts 20 px in, and each further segment sits 25 px to the right.
                int w_dwp = 9;

                int l_dw = 25;
                int l_up = 20;
                int f_up = 40;

                // Capability flags (mSignal, mdBClip, mMute, mStandBy, mTemperature) decide which
                // widgets a box draws at all.
                if (cajas.cajas[_id].mSignal)
                {
                    e.Graphics.DrawString("IN", llegenda1, Brushes.White, x + 6, y + f_up - 3);
                    int sc = cajas.cajas[_id].Signal;
                    // The IN row has two segments. SignalOver 1 lights the first segment and shows
                    // the third-colour bitmap in the second slot. Otherwise Signal 1 lights only
                    // the first, Signal 2 or more lights both, and 0 or a negative value leaves
                    // both off.
                    if (cajas.cajas[_id].SignalOver == 1)
                    {
                        e.Graphics.DrawImage(_iv_on_1, x + l_up, y + f_up, 23, 6);
                        e.Graphics.DrawImage(_iv_on_3, x + l_up + l_dw, y + f_up, 23, 6);

                    }
                    else
                    {
                        if (sc >= 1)
                        {
                            if (sc == 1)
                            {
                                e.Graphics.DrawImage(_iv_on_1, x + l_up, y + f_up, 23, 6);
                                e.Graphics.DrawImage(_iv_off_3, x + l_up + l_dw, y + f_up, 23, 6);

                            }
                            else
                            {
                                e.Graphics.DrawImage(_iv_on_1, x + l_up, y + f_up, 23, 6);
                                e.Graphics.DrawImage(_iv_on_2, x + l_up + l_dw, y + f_up, 23, 6);
                            }
                        }
                        else
                        {
                            e.Graphics.DrawImage(_iv_off_1, x + l_up, y + f_up, 23, 6);
                            e.Graphics.DrawImage(_iv_off_3, x + l_up + l_dw, y + f_up, 23, 6);
                        }
                    }

                }

                // The L row first draws all three segments off, then paints lit bitmaps over them
                // according to dB1. 1 lights the first, 2 only the second, 3 the first two, and 4
                // to 7 all three. Any other value leaves the row dark.
                if (cajas.cajas[_id].mdBClip)
                {
                    e.Graphics.DrawString("L", llegenda1, Brushes.White, x + 6, y + (f_up + w_dwp) - 3);
                    e.Graphics.DrawImage(_iv_off_1, x + l_up, y + (f_up + w_dwp), 23, 6);
                    e.Graphics.DrawImage(_iv_off_2, x + l_up + l_dw, y + (f_up + w_dwp), 23, 6);
                    e.Graphics.DrawImage(_iv_off_3, x + l_up + (l_dw * 2), y + (f_up + w_dwp), 23, 6);
                    switch (cajas.cajas[_id].dB1)
                    {
                        case 1:
                            e.Graphics.DrawImage(_iv_on_1, x + l_up, y + (f_up + w_dwp), 23, 6);
                            break;
                        case 2:
                            e.Graphics.DrawImage(_iv_on_2, x + l_up + l_dw, y + (f_up + w_dwp), 23, 6);
                            break;
                        case 3:
                            e.Graphics.DrawImage(_iv_on_1, x + l_up, y + (f_up + w_dwp), 23, 6);
                            e.Graphics.DrawImage(_iv_on_2, x + l_up + l_dw, y + (f_up + w_dwp), 23, 6);
                            break;
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            e.Graphics.DrawImage(_iv_on_1, x + l_up, y + (f_up + w_dwp), 23, 6);
                            e.Graphics.DrawImage(_iv_on_2, x + l_up + l_dw, y + (f_up + w_dwp), 23, 6);
                            e.Graphics.DrawImage(_iv_on_3, x + l_up + (l_dw * 2), y + (f_up + w_dwp), 23, 6);
                            break;
                    }
                    // The H row appears only when mChanels is above 1. It sits 9 px below L and
                    // maps dB2 onto its segments the same way.
                    if (cajas.cajas[_id].mChanels > 1)
                    {
                        e.Graphics.DrawString("H", llegenda1, Brushes.White, x + 6, y + (f_up + (w_dwp * 2)) - 3);
                        e.Graphics.DrawImage(_iv_off_1, x + l_up, y + (f_up + (w_dwp * 2)), 23, 6);
                        e.Graphics.DrawImage(_iv_off_2, x + l_up + l_dw, y + (f_up + (w_dwp * 2)), 23, 6);
                        e.Graphics.DrawImage(_iv_off_3, x + l_up + (l_dw * 2), y + (f_up + (w_dwp * 2)), 23, 6);
                        switch (cajas.cajas[_id].dB2)
                        {
                            case 1:
                                e.Graphics.DrawImage(_iv_on_1, x + l_up, y + (f_up + (w_dwp * 2)), 23, 6);
                                break;
                            case 2:
                                e.Graphics.DrawImage(_iv_on_2, x + l_up + l_dw, y + (f_up + (w_dwp * 2)), 23, 6);
                                break;
                            case 3:
                                e.Graphics.DrawImage(_iv_on_1, x + l_up, y + (f_up + (w_dwp * 2)), 23, 6);
                                e.Graphics.DrawImage(_iv_on_2, x + l_up + l_dw, y + (f_up + (w_dwp * 2)), 23, 6);
                                break;
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                                e.Graphics.DrawImage(_iv_on_1, x + l_up, y + (f_up + (w_dwp * 2)), 23, 6);
                                e.Graphics.DrawImage(_iv_on_2, x + l_up + l_dw, y + (f_up + (w_dwp * 2)), 23, 6);
                                e.Graphics.DrawImage(_iv_on_3, x + l_up + (l_dw * 2), y + (f_up + (w_dwp * 2)), 23, 6);
                                break;
                        }
                    }
                }

                // A Hardware_ID of "0" marks a box with no hardware assigned, which is the value
                // the unlink click writes. Otherwise the last IP field is centred on x + 110.
                if (cajas.cajas[_id].Hardware_ID == "0")
                {
                    txt = "-";
                }
                else
                {
                    txt = Get_Last_IP(cajas.cajas[_id].Hardware_ID);
                }
                m = e.Graphics.MeasureString(txt, llegenda1);
                e.Graphics.DrawString(txt, llegenda1, Brushes.White, x + 99 + 11 - m.Width / 2, y + 22);

                // The preset icon sits at x + 80, which is not the offset x + 82 that the V1
                // preset hit tests use, so the hover and click areas start 2 px right of the icon.
                e.Graphics.DrawImage(Detectar_MouseOver_Boton_Memoria(_id) ? _ic_preset_o : _ic_preset, x + 80, y + 22, 13, 13);

                // MemoriaSelect packs the bank choice. Bit 64 set reads MemoriasPS, and clear
                // reads Memorias, with the low 5 bits as the index. So 70 (64 + 6) reads
                // MemoriasPS[6], and 6 reads Memorias[6]. A negative value becomes 65, that is
                // MemoriasPS[1].
                int bnk = cajas.cajas[_id].MemoriaSelect;
                if (bnk < 0) bnk = 65;
                if ((bnk & 64) == 64)
                {
                    // After masking the index is 0–31. It is then clamped to MAX_MEMORIAS - 1 so
                    // that it stays inside the memory arrays.
                    bnk &= 31;
                    if (bnk < 0) bnk = 0;
                    if (bnk >= Cajas.MAX_MEMORIAS) bnk = Cajas.MAX_MEMORIAS - 1;
                    txt = cajas.cajas[_id].MemoriasPS[bnk].Sets.Name;
                }
                else
                {
                    bnk &= 31;
                    if (bnk < 0) bnk = 0;
                    if (bnk >= Cajas.MAX_MEMORIAS) bnk = Cajas.MAX_MEMORIAS - 1;
                    txt = cajas.cajas[_id].Memorias[bnk].Sets.Name;
                }
                // Until the box's memories are read the name shows "WAIT". The modified marker is
                // added afterwards, so an edited box that is still loading shows "*WAIT".
                if (!cajas.cajas[_id].MemoriasLeidas) txt = "WAIT";

                if (cajas.cajas[_id].Modificado) txt = "*" + txt;
                e.Graphics.DrawString(txt, llegenda2, Brushes.White, x + 6, y + 20);

                if (cajas.cajas[_id].mMute)
                {
                    txt = "MUTE";
                    if (cajas.cajas[_id].Mute == 1)
                    {
                        // Icon position x + 68 and size 17 × 18 must match the rectangle in
                        // Detectar_MouseOver_Boton_Mute and Detectar_Boton_Mute with offset 0.
                        e.Graphics.DrawImage(Detectar_MouseOver_Boton_Mute(_id) ? _ic_mute_on_o : _ic_mute_on, x + 68, y + 1, 17, 18);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Detectar_MouseOver_Boton_Mute(_id) ? _ic_mute_off_o : _ic_mute_off, x + 68, y + 1, 17, 18);
                    }
                }

                if (cajas.cajas[_id].mStandBy)
                {
                    txt = "STANDBY";
                    if (cajas.cajas[_id].Standby == 1)
                    {
                        // Icon position x + 86 must match the standby hit tests with offset 0. V1
                        // shows on or off straight from the Standby flag.
                        e.Graphics.DrawImage(Detectar_MouseOver_Boton_StandBy(_id) ? _ic_sb_on_o : _ic_sb_on, x + 86, y + 1, 17, 18);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Detectar_MouseOver_Boton_StandBy(_id) ? _ic_sb_off_o : _ic_sb_off, x + 86, y + 1, 17, 18);
                    }
                }

                // Picks the temperature text colour: black on the coloured temperature bitmap, or
                // white for "--º", which is shown while the box is in standby or offline.
                int temps = 1;
                if (cajas.cajas[_id].mTemperature)
                {
                    txt = cajas.cajas[_id].Temperature + "º";
                    if (cajas.cajas[_id].Standby == 1 || cajas.cajas[_id].Connect == 0)
                    {
                        temps = 0;
                        txt = "--º";
                    }
                    if (cajas.cajas[_id].Temperature > 0)
                    {
                        e.Graphics.DrawImage(_iv_temp_3, x + 98, y + 36, 23, 15);
                    }
                    if (txt != "--º")
                    {
                        Pen p = new Pen(Color.LightGray, 3);
                        p.DashStyle = DashStyle.Dash;

                        // Thresholds are strict. 71 and above uses range 3, 51–70 uses range 2,
                        // and 50 or below uses range 1, so exactly 70 shows range 2.
                        if (cajas.cajas[_id].Temperature > 70)
                        {
                            e.Graphics.DrawImage(_iv_temp_3, x + 98, y + 36, 23, 15);
                        }
                        else if (cajas.cajas[_id].Temperature > 50)
                        {
                            e.Graphics.DrawImage(_iv_temp_2, x + 98, y + 36, 23, 15);
                        }
                        else
                        {
                            e.Graphics.DrawImage(_iv_temp_1, x + 98, y + 36, 23, 15);
                        }
                    }
                    m = e.Graphics.MeasureString(txt, llegenda1);
                    e.Graphics.DrawString(txt, llegenda1, temps == 1 ? Brushes.Black : Brushes.White, x + 99 + 11 - m.Width / 2, y + 36 + 2);
                }
                
                // The info icon at x + 104 is drawn on every box without a hover variant. Its
                // rectangle matches Detectar_Boton_Info with offset 0.
                e.Graphics.DrawImage(_ic_info, x + 104, y + 1, 17, 18);

                // Link -1 means the box has no link number, so the plain link icon is drawn with
                // "-". Otherwise the number is centred on x + 116, beside the linked icon.
                if (cajas.cajas[_id].Link != -1)
                {
                    txt = cajas.cajas[_id].Link.ToString() ?? "";
                    m = e.Graphics.MeasureString(txt, llegenda1);
                    e.Graphics.DrawImage(_ic_link_s, x + 100, y + 55, 10, 10);
                    e.Graphics.DrawString(txt, llegenda1, Brushes.White, x + 110 + 6 - m.Width / 2, y + 54);
                }
                else
                {
                    txt = "-";
                    m = e.Graphics.MeasureString(txt, llegenda1);
                    e.Graphics.DrawImage(_ic_link, x + 100, y + 55, 10, 10);
                    e.Graphics.DrawString(txt, llegenda1, Brushes.White, x + 110 + 6 - m.Width / 2, y + 54);
                }
            }
        }

        private void Draw_BoxV2(PaintEventArgs e, int _id)
        {
            // In V2, temps is 1 only when the state resolved to standby. It then draws the lit
            // LEDs with the unlit bitmap and keeps the limit LED off.
            int temps = 0;

            if (cajas.cajas[_id].Tab != cajas.Tab) return;

            e.Graphics.PageUnit = GraphicsUnit.Pixel;

            if (cajas.cajas[_id].Pos != -1)
            {
                string txt;
                Font llegenda1 = new Font("Arial", 7);
                Font llegenda2 = new Font("Arial", 8, (FontStyle.Bold));

                int x = cajas.cajas[_id].X;
                int y = cajas.cajas[_id].Y;

                SizeF m;

                // Same state precedence as V1: Connect 0 beats everything, then Protect (shown as
                // mute), then Standby, then Mute.
                int estat = 0;
                if (cajas.cajas[_id].Connect == 1) estat = 1; // Online
                if (cajas.cajas[_id].Mute == 1) estat = 2; // Mute
                if (cajas.cajas[_id].Standby == 1) estat = 3; // Sandby 

                if (cajas.cajas[_id].Protect == 1) estat = 2; // PROTECT show as mute
                if (cajas.cajas[_id].Connect == 0) estat = 0; // Offline

                Bitmap ibg = _ibg2_off;
                if (cajas.cajas[_id].Select == 1) ibg = _ibg2_off_g;
                if (_id == cajas.Focus)
                {
                    ibg = _ibg2_off_s;
                }
                if (estat == 1) // Online
                {
                    ibg = _ibg2;
                    if (cajas.cajas[_id].Select == 1) ibg = _ibg2_g;
                    if (_id == cajas.Focus)
                    {
                        ibg = _ibg2_s;
                    }
                }
                if (estat == 2) // Mute, Protect
                {
                    ibg = _ibg2_mute;
                    if (cajas.cajas[_id].Select == 1) ibg = _ibg2_mute_g;
                    if (_id == cajas.Focus)
                    {
                        ibg = _ibg2_mute_s;
                    }
                }
                if (estat == 3) // Sandby
                {
                    ibg = _ibg2_sandby;
                    if (cajas.cajas[_id].Select == 1) ibg = _ibg2_sandby_g;
                    if (_id == cajas.Focus)
                    {
                        ibg = _ibg2_sandby_s;
                    }
                    temps = 1;
                }

                // V2 boxes are 160 × 70, the size Get_Caja uses for every driver other than "NET".
                e.Graphics.DrawImage(ibg, x, y, 160, 70);

                Font llegenda3 = new Font("Arial", 10, (FontStyle.Bold));
                m = e.Graphics.MeasureString(cajas.cajas[_id].Model, llegenda3);
                e.Graphics.DrawString(cajas.cajas[_id].Model, llegenda3, Brushes.Black, x + 2 + 32 - m.Width / 2, y + 1);

                // w_up (38) shifts the V1 right-hand widget offsets right for the wider box. The
                // LED row starts at x + 38, with six 12 px LEDs 14 px apart, and the limit row
                // sits 12 px below it.
                int w_dw = 14;
                int w_up = 38;
                int w_dwp = 12;

                int f_up = 40;

                if (cajas.cajas[_id].mSignal)
                {
                    e.Graphics.DrawString("IN", llegenda1, Brushes.White, x + 6, y + f_up - 3);
                    e.Graphics.DrawString("LIMIT", llegenda1, Brushes.White, x + 6, y + f_up + w_dwp - 3);

                    Bitmap lo2 = _lo2;
                    Bitmap lo3 = _lo3;
                    Bitmap lo4 = _lo4;
                    if (temps == 1)
                    {
                        lo3 = _lo1;
                        lo2 = _lo1;
                        lo4 = _lo1;
                    }

                    // All six LED positions are first drawn unlit, so the lit LEDs drawn next only
                    // need to overlay the active ones.
                    for (int i = 0; i < 6; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                e.Graphics.DrawImage(_lo1, x + w_up + (w_dw * i), y + f_up, 12, 6);
                                break;
                            case 5:
                                e.Graphics.DrawImage(_lo1, x + w_up + (w_dw * i), y + f_up, 12, 6);
                                break;
                            default:
                                e.Graphics.DrawImage(_lo1, x + w_up + (w_dw * i), y + f_up, 12, 6);
                                break;
                        }
                    }
                    // The number of lit LEDs comes from Signal. When Dante is 1 with source 1 or 2
                    // and a non-zero flow status, Dante_DSP is used instead. With a count of 3,
                    // LEDs 0–2 get _lo2. With 6, LEDs 0–3 get _lo2, LED 4 gets _lo3 and LED 5 gets
                    // _lo4.
                    int to_on = cajas.cajas[_id].Signal;
                    if (cajas.cajas[_id].Dante == 1)
                    {
                        switch (cajas.cajas[_id].Dante_Source)
                        {
                            case 0:
                                break;
                            case 1:
                                if (cajas.cajas[_id].Dante_FlowStatus != 0)
                                {
                                    to_on = cajas.cajas[_id].Dante_DSP;
                                }
                                break;
                            case 2:
                                if (cajas.cajas[_id].Dante_FlowStatus != 0)
                                {
                                    to_on = cajas.cajas[_id].Dante_DSP;
                                }
                                break;
                        }
                    }
                    for (int i = 0; i < to_on; i++)
                    {
                        switch (i)
                        {
                            case 4:
                                e.Graphics.DrawImage(lo3, x + w_up + (w_dw * i), y + f_up, 12, 6);
                                break;
                            case 5:
                                e.Graphics.DrawImage(lo4, x + w_up + (w_dw * i), y + f_up, 12, 6);
                                break;
                            default:
                                e.Graphics.DrawImage(lo2, x + w_up + (w_dw * i), y + f_up, 12, 6);
                                break;
                        }
                    }
                    // The limit LED lights when SignalOver is 1, except in standby, where it
                    // always shows off.
                    if (cajas.cajas[_id].SignalOver == 1 && temps == 0)
                    {
                        e.Graphics.DrawImage(_ll2, x + w_up, y + (f_up + w_dwp), 23, 6);
                    }
                    else
                    {
                        e.Graphics.DrawImage(_ll1, x + w_up, y + (f_up + w_dwp), 23, 6);
                    }
                }

                if (cajas.cajas[_id].Hardware_ID == "0")
                {
                    txt = "-";
                }
                else
                {
                    txt = Get_Last_IP(cajas.cajas[_id].Hardware_ID);
                }
                m = e.Graphics.MeasureString(txt, llegenda1);
                // Same IP text as V1, shifted right by w_up to x + 148.
                e.Graphics.DrawString(txt, llegenda1, Brushes.White, x + 99 + 11 - m.Width / 2 + w_up, y + 22);

                // The preset icon sits at x + 112 (82 + 30). The V2 hover and click tests use the
                // same position with offset 1.
                e.Graphics.DrawImage(Detectar_MouseOver_Boton_Memoria(_id, 1) ? _ic_preset_o : _ic_preset, x + 82 + 30, y + 22, 13, 13);

                // A MemoriaSeleccionada above zero is a 1-based index into Memorias, so 3 shows
                // Memorias[2]. Zero or less shows MemoriasPS[BasePreset]. Either index is clamped
                // to 0..MAX_MEMORIAS - 1 first.
                int bnk = cajas.cajas[_id].BasePreset;
                int sel = 1;
                if (cajas.cajas[_id].MemoriaSeleccionada > 0)
                {
                    sel = 0;
                    bnk = cajas.cajas[_id].MemoriaSeleccionada - 1;
                }
                if (bnk < 0) bnk = 0;
                if (bnk >= Cajas.MAX_MEMORIAS) bnk = Cajas.MAX_MEMORIAS - 1;
                if (sel == 1)
                {
                    txt = cajas.cajas[_id].MemoriasPS[bnk].Sets.Name;
                }
                else
                {
                    txt = cajas.cajas[_id].Memorias[bnk].Sets.Name;
                }
                if (!cajas.cajas[_id].MemoriasLeidas) txt = "WAIT";

                if (cajas.cajas[_id].Modificado) txt = "*" + txt;
                e.Graphics.DrawString(txt, llegenda2, Brushes.White, x + 6, y + 20);

                if (cajas.cajas[_id].mMute)
                {
                    txt = "MUTE";
                    if (cajas.cajas[_id].Mute == 1)
                    {
                        // The mute icon sits at x + 106 (68 + 38), matching the mute hit tests
                        // with offset 1.
                        e.Graphics.DrawImage(Detectar_MouseOver_Boton_Mute(_id, 1) ? _ic_mute_on_o : _ic_mute_on, x + 68 + w_up, y + 1, 17, 18);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Detectar_MouseOver_Boton_Mute(_id, 1) ? _ic_mute_off_o : _ic_mute_off, x + 68 + w_up, y + 1, 17, 18);
                    }
                }

                if (cajas.cajas[_id].mStandBy)
                {
                    txt = "STANDBY";
                    // V2 standby reflects Eco rather than Standby. 1 draws on, 2 draws eco, and
                    // any other value draws off, all at x + 124. A click cycles this value through
                    // SetEco in Detectar_Boton_StandBy.
                    switch (cajas.cajas[_id].Eco)
                    {
                        case 1:
                            e.Graphics.DrawImage(Detectar_MouseOver_Boton_StandBy(_id, 1) ? _ic_sb_on_o : _ic_sb_on, x + 86 + w_up, y + 1, 17, 18);
                            break;
                        case 2:
                            e.Graphics.DrawImage(Detectar_MouseOver_Boton_StandBy(_id, 1) ? _ic_sb_eco_o : _ic_sb_eco, x + 86 + w_up, y + 1, 17, 18);
                            break;
                        default:
                            e.Graphics.DrawImage(Detectar_MouseOver_Boton_StandBy(_id, 1) ? _ic_sb_off_o : _ic_sb_off, x + 86 + w_up, y + 1, 17, 18);
                            break;

                    }
                }

                // Same text-colour rule as V1. The temperature bitmap here is 31 px wide at x +
                // 128 instead of 23 px.
                int temp = 1;
                if (cajas.cajas[_id].mTemperature)
                {
                    txt = cajas.cajas[_id].Temperature + "º";
                    if (cajas.cajas[_id].Standby == 1 || cajas.cajas[_id].Connect == 0)
                    {
                        temp = 0;
                        txt = "--º";
                    }
                    if (cajas.cajas[_id].Temperature > 0)
                    {
                        e.Graphics.DrawImage(_iv_temp_3, x + 98 + w_up - 8, y + 36, 31, 15);
                    }
                    if (txt != "--º")
                    {
                        Pen p = new Pen(Color.LightGray, 3);
                        p.DashStyle = DashStyle.Dash; 
                        
                        if (cajas.cajas[_id].Temperature > 70)
                        {
                            e.Graphics.DrawImage(_iv_temp_3, x + 98 + w_up - 8, y + 36, 31, 15);
                        }
                        else if (cajas.cajas[_id].Temperature > 50)
                        {
                            e.Graphics.DrawImage(_iv_temp_2, x + 98 + w_up - 8, y + 36, 31, 15);
                        }
                        else
                        {
                            e.Graphics.DrawImage(_iv_temp_1, x + 98 + w_up - 8, y + 36, 31, 15);
                        }
                    }
                    m = e.Graphics.MeasureString(txt, llegenda1);
                    e.Graphics.DrawString(txt, llegenda1, temp == 1 ? Brushes.Black : Brushes.White, x + 99 + 11 - m.Width / 2 + w_up, y + 36 + 2);
                }
                
                // The source icon sits at x + 22, y + 36. Source 0 shows analog. Source 1 shows
                // Dante, with the flow form once the flow status is non-zero. Source 2 shows the
                // Dante flow icon only when the flow is active and analog otherwise. Any other
                // source draws nothing.
                if (cajas.cajas[_id].Dante == 1)
                {
                    switch (cajas.cajas[_id].Dante_Source)
                    {
                        case 0:
                            e.Graphics.DrawImage(_analog, x + 22, y + 36, 10, 10);
                            break;
                        case 1:
                            if (cajas.cajas[_id].Dante_FlowStatus == 0)
                            {
                                e.Graphics.DrawImage(_dante, x + 22, y + 36, 10, 10);
                            }
                            else
                            {
                                e.Graphics.DrawImage(_dante_f, x + 22, y + 36, 10, 10);
                            }
                            break;
                        case 2:
                            if (cajas.cajas[_id].Dante_FlowStatus != 0)
                            {
                                e.Graphics.DrawImage(_dante_f, x + 22, y + 36, 10, 10);
                            }
                            else
                            {
                                e.Graphics.DrawImage(_analog, x + 22, y + 36, 10, 10);
                            }
                            break;
                    }
                }
                // The info icon sits at x + 142 (104 + 38), matching Detectar_Boton_Info with
                // offset 1.
                e.Graphics.DrawImage(_ic_info, x + 104 + w_up, y + 1, 17, 18);

                if (cajas.cajas[_id].Link != -1)
                {
                    txt = cajas.cajas[_id].Link.ToString() ?? "";
                    m = e.Graphics.MeasureString(txt, llegenda1);
                    e.Graphics.DrawImage(_ic_link_s, x + 100 + w_up, y + 55, 10, 10);
                    e.Graphics.DrawString(txt, llegenda1, Brushes.White, x + 110 + 6 - m.Width / 2 + w_up, y + 54);
                }
                else
                {
                    txt = "-";
                    m = e.Graphics.MeasureString(txt, llegenda1);
                    e.Graphics.DrawImage(_ic_link, x + 100 + w_up, y + 55, 10, 10);
                    e.Graphics.DrawString(txt, llegenda1, Brushes.White, x + 110 + 6 - m.Width / 2 + w_up, y + 54);
                }
            }
        }
        // *******************************************************************
        private bool Detectar_MouseOver_Boton_Memoria(int _pos, int _off = 0)
        {
            // Offset 1 moves the test 30 px right for the V2 layout. The bounds are strict, so
            // with X = 100 and offset 1 the pointer must be at x 213–224 and y 23–34 relative to
            // the box row. The method returns true only for the focused box, so no other box shows
            // a hover icon.
            int x = cajas.cajas[_pos].X + 82 + ((_off == 1) ? 30 : 0);
            int y = cajas.cajas[_pos].Y + 22;
            if (cX > x && cX < x + 13 && cY > y && cY < y + 13)
            {
                if (_pos == cajas.Focus)
                {
                    return true;
                }
            }
            return false;
        }
        // *******************************************************************
        private bool Detectar_MouseOver_Boton_Mute(int _pos, int _off = 0)
        {
            // Mute hover test. Offset 1 adds 38 px for V2, and the 17 × 18 area matches the icon.
            // Only the focused box reports hover.
            int x = cajas.cajas[_pos].X + 68 + ((_off == 1) ? 38 : 0);
            int y = cajas.cajas[_pos].Y + 1;
            if (cX > x && cX < x + 17 && cY > y && cY < y + 18)
            {
                if (_pos == cajas.Focus)
                {
                    return true;
                }
            }
            return false;
        }
        // *******************************************************************
        private bool Detectar_MouseOver_Boton_StandBy(int _pos, int _off = 0)
        {
            // Standby hover test, 18 px right of the mute one. Offset 1 adds 38 px for V2.
            int x = cajas.cajas[_pos].X + 86 + ((_off == 1) ? 38 : 0);
            int y = cajas.cajas[_pos].Y + 1;
            if (cX > x && cX < x + 17 && cY > y && cY < y + 18)
            {
                if (_pos == cajas.Focus)
                {
                    return true;
                }
            }
            return false;
        }
        // *******************************************************************
        private bool Detectar_Boton_Memoria(int _off = 0)
        {
            // Scans every occupied slot. Once the match equals the focused box it stops being
            // replaced, so the focused box wins. Otherwise the highest overlapping index wins.
            int t = -1;
            for (int i = 0; i < Cajas.MAX_CAJAS; i++)
            {
                if (cajas.cajas[i].Pos != -1)
                {
                    int x = cajas.cajas[i].X + 82 + ((_off == 1) ? 30 : 0);
                    int y = cajas.cajas[i].Y + 22;
                    if (cX > x && cX < x + 13 && cY > y && cY < y + 13)
                    {
                        if (t != cajas.Focus)
                        {
                            t = i;
                        }
                    }
                }
            }
            // The first click on another box's preset button only moves focus there. A click on
            // the focused box opens the memory dialog, but only after its memories are read and
            // hardware is assigned.
            if (t != -1)
            {
                if (t != cajas.Focus)
                {
                    cajas.Focus = t;
                }
                else
                {
                    if ((cajas.cajas[cajas.Focus].MemoriasLeidas) && (cajas.cajas[cajas.Focus].Hardware_ID != "0"))
                    {
                        // The bank is remembered before the dialog so that a change can be
                        // detected afterwards. Only a change loads the new memory into the editor,
                        // syncs the selected group and raises ActualizarPresets.
                        int osel = cajas.cajas[cajas.Focus].MemoriaSelect;

                        DSP_Gestion_Memorias dlg = new DSP_Gestion_Memorias(ref config, ref cajas, t, true, false, false, true, null);
                        dlg.ShowDialog();
                        // The dialog took the button's release, so the drag begun by this click ends.
                        moure = false;

                        if (osel != cajas.cajas[cajas.Focus].MemoriaSelect) // Bank changed!
                        {
                            cajas.Mem_To_Edit(cajas.Focus, true);
                            cajas.Sync_Group(cajas.Selected(true, false), false, false);
                            if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs());
                        }
                    }
                }
                // Returns true whenever any box's preset rectangle was hit, whether that click
                // changed focus or opened the dialog.
                Invalidate();
                return true;
            }
            return false;
        }

        private bool Detectar_Boton_Mute(int _off = 0)
        {
            // Same hit scan and focus precedence as Detectar_Boton_Memoria, using the mute
            // rectangle.
            int t = -1;
            for (int i = 0; i < Cajas.MAX_CAJAS; i++)
            {
                if (cajas.cajas[i].Pos != -1)
                {
                    int x = cajas.cajas[i].X + 68 + ((_off == 1) ? 38 : 0);
                    int y = cajas.cajas[i].Y + 1;
                    if (cX > x && cX < x + 17 && cY > y && cY < y + 18)
                    {
                        if (t != cajas.Focus)
                        {
                            t = i;
                        }
                    }
                }
            }
            if (t != -1)
            {
                // Boxes without mute capability ignore the click, and the method returns false for
                // them.
                if (cajas.cajas[t].mMute)
                {
                    if (t != cajas.Focus)
                    {
                        cajas.Focus = t;
                    }
                    else
                    {
                        // XOR toggles Mute between 0 and 1. A "NET" box is then sent an explicit
                        // MUTE_ON or MUTE_OFF command, while a "NET2" box gets the new value
                        // written to its driver, followed by Vars_Update. Other drivers only
                        // change the model.
                        cajas.cajas[t].Mute ^= 1;
                        switch (cajas.cajas[t].Driver)
                        {
                            case "NET":
                                if (cajas.cajas[t].Drv_NET != null)
                                {
                                    cajas.cajas[t].Drv_NET.Command((cajas.cajas[t].Mute == 1) ? Cajas.Command_DSP.MUTE_ON : Cajas.Command_DSP.MUTE_OFF);
                                }
                                break;
                            case "NET2":
                                if (cajas.cajas[t].Drv_NETV2 != null)
                                {
                                    cajas.cajas[t].Drv_NETV2.Mute = cajas.cajas[t].Mute;
                                    cajas.cajas[t].Drv_NETV2.Vars_Update();
                                }
                                break;
                        }
                    }
                    Invalidate();
                    return true;
                }
            }
            return false;
        }
        private bool Detectar_Boton_StandBy(int _off = 0)
        {
            // Same hit scan and focus precedence as the other buttons, using the standby
            // rectangle.
            int t = -1;
            for (int i = 0; i < Cajas.MAX_CAJAS; i++)
            {
                if (cajas.cajas[i].Pos != -1)
                {
                    int x = cajas.cajas[i].X + 86 + ((_off == 1) ? 38 : 0);
                    int y = cajas.cajas[i].Y + 1;
                    if (cX > x && cX < x + 17 && cY > y && cY < y + 18)
                    {
                        if (t != cajas.Focus)
                        {
                            t = i;
                        }
                    }
                }
            }
            if (t != -1)
            {
                if (cajas.cajas[t].mStandBy)
                {
                    if (t != cajas.Focus)
                    {
                        cajas.Focus = t;
                    }
                    else
                    {
                        // "NET" boxes toggle Standby between 0 and 1. Other drivers cycle the
                        // requested eco mode from the current Eco: 0 requests 1, 1 requests 2, and
                        // any other value requests 0.
                        if (cajas.cajas[t].Driver == "NET")
                        { 
                            cajas.cajas[t].Standby ^= 1;
                        }
                        else
                        {
                            if (cajas.cajas[t].Eco == 0)
                            { 
                                cajas.cajas[t].SetEco = 1;
                            }
                            else if (cajas.cajas[t].Eco == 1)
                            { 
                                cajas.cajas[t].SetEco = 2;
                            }
                            else
                            { 
                                cajas.cajas[t].SetEco = 0;
                            }
                        }
                        // "NET" is sent STANDBY_ON or STANDBY_OFF from the toggled flag. "NET2"
                        // only runs Vars_Update, which happens after SetEco was written above.
                        switch (cajas.cajas[t].Driver)
                        {
                            case "NET":
                                if (cajas.cajas[t].Drv_NET != null)
                                {
                                    cajas.cajas[t].Drv_NET.Command((cajas.cajas[t].Standby == 1) ? Cajas.Command_DSP.STANDBY_ON : Cajas.Command_DSP.STANDBY_OFF);
                                }
                                break;
                            case "NET2":
                                if (cajas.cajas[t].Drv_NETV2 != null)
                                {
                                    cajas.cajas[t].Drv_NETV2.Vars_Update();
                                }
                                break;
                        }
                    }
                    Invalidate();
                    return true;
                }
            }
            return false;
        }
        // *******************************************************************
        private int Detectar_Boton_Info(int _off = 0)
        {
            // Hit scan for the info icon. The method returns the box index, or -1 when no info
            // icon was hit.
            int t = -1;
            for (int i = 0; i < Cajas.MAX_CAJAS; i++)
            {
                if (cajas.cajas[i].Pos != -1)
                {
                    int x = cajas.cajas[i].X + 104 + ((_off == 1) ? 38 : 0);
                    int y = cajas.cajas[i].Y + 1;
                    if (cX > x && cX < x + 17 && cY > y && cY < y + 18)
                    {
                        if (t != cajas.Focus)
                        {
                            t = i;
                        }
                    }
                }
            }
            if (t != -1)
            {
                // Only a selected box that does not have focus gets focus from this click. Every
                // other hit, including an unselected box, opens the info dialog that matches its
                // driver.
                if ((t != cajas.Focus) && (cajas.cajas[t].Select == 1))
                {
                    cajas.Focus = t;
                }
                else 
                {
                    if (cajas.cajas[t].Driver == "NET")
                    {
                        DSP_Caja_Info ci = new DSP_Caja_Info(ref config, ref cajas, t);
                        ci.ShowDialog();
                    }
                    else
                    {
                        // Info Nou Motor
                        DLGS_InfoSetupV2 ci_v2 = new DLGS_InfoSetupV2(ref config, ref cajas, t);
                        ci_v2.ShowDialog();
                    }
                    // The modal dialog took the button release, so a drag started by this click is
                    // cancelled.
                    moure = false;
                }
                Invalidate();
            } 
            return t; 
        }

        // *******************************************************************
        // *******************************************************************
        private void Redraw(PaintEventArgs e)
        {
            if (cajas == null) return;
            
            // The Clear flag is one-shot. It is reset here before the fill, so it applies to this
            // paint only.
            if (cajas.Clear)
            {
                cajas.Clear = false;
                e.Graphics.FillRectangle(Brushes.Transparent, 0, 0, Width, Height);
            }
            // Boxes without focus are painted first in index order, and the focused box last, so
            // it appears on top where boxes overlap. This matches Get_Caja, which prefers the
            // focused box and otherwise the highest index.
            for (int i = 0; i < Cajas.MAX_CAJAS; i++)
            {
                if (cajas.Focus != i)
                {
                    if (cajas.cajas[i].Pos != -1)
                    {
                        int p = 0;
                        if (!string.IsNullOrEmpty(cajas.cajas[i].Tab))
                        {
                            if (cajas.cajas[i].Tab == cajas.Tab)
                            {
                                p = 1;
                            }
                        }
                        if (p == 1)
                        {
                            Draw_Box(e, i);
                        }
                    }
                }
            }
            // When the "Desktop" tab is shown, the focused box is passed to Draw_Box whatever its
            // own tab is. Draw_Box still skips it when its Tab differs from cajas.Tab.
            if (cajas.Focus != -1)
            {
                int p = 0;
                if (cajas.Tab == "Desktop")
                {
                    p = 1;
                }
                if (!string.IsNullOrEmpty(cajas.cajas[cajas.Focus].Tab))
                {
                    if (cajas.cajas[cajas.Focus].Tab == cajas.Tab)
                    {
                        p = 1;
                    }
                }
                if (p == 1)
                {
                    Draw_Box(e, cajas.Focus);
                }
            }
        }
        
        /// <summary>
        /// Returns the box under a point on the current tab, using the same widths as painting: 122
        /// for "NET", 160 otherwise, and height 70. The bounds are strict, so border pixels miss.
        /// The focused box is returned at once, and otherwise the last overlapping index wins.
        /// Empty space gives -1.
        /// </summary>
        private int Get_Caja(int _x, int _y)
        {
            int posB = -1;
            for (int i = 0; i < Cajas.MAX_CAJAS; i++)
            {
                if (cajas.cajas[i].Pos != -1)
                {
                    if (cajas.cajas[i].Tab == cajas.Tab)
                    { 
                        int bwx = cajas.cajas[i].Driver == "NET" ? 122 : 160;
                        if (_x > cajas.cajas[i].X &&
                            _x < cajas.cajas[i].X + bwx &&
                            _y > cajas.cajas[i].Y &&
                            _y < cajas.cajas[i].Y + 70)
                        {
                            posB = i;
                            if (i == cajas.Focus)
                                return i;

                        }
                    }
                }
            }
            return posB;
        }

        private bool Detect_Model_IP_Detect(string _ip, string _model)
        {
            // True when any detected device matches both the ID and the model string exactly. A
            // matching ID with a different model does not count.
            for (int i = 0; i < cajas.cajasDetect.Length; i++)
            {
                if ((cajas.cajasDetect[i].Hardware_ID == _ip) && (cajas.cajasDetect[i].HardwareModelo == _model))
                {
                    return true;
                }
            }
            return false;
        }


        private void Workplace_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores the press point so that the button hit tests below test where the button went
            // down.
            cX = e.X;
            cY = e.Y;
            // Focus before this click, compared at the end to decide whether the control views
            // need refreshing.
            int fa = cajas.Focus;
            bool multi = false;

            pos = Get_Caja(e.X, e.Y);

            // A press on empty space does nothing here. Deselecting on empty space is done by the
            // double-click handler.
            if (pos == -1)
            {
                return;
            }
            if (cajas.cajas[pos].Tab != cajas.Tab)
            { 
                return;
            }

            // Si tenim el motor de detect actiu, Detectar si apretem una caixa vàlida per linkar amb els detectats!
            if (cajas.cajas[pos].Pos != -1)
            {
                // In IP link mode 1, a press on an unassigned box whose model matches the chosen
                // detected device assigns that device to the box. Any other press leaves the mode
                // without assigning anything. Either way the click ends here.
                if (cajas.ModoLinkIP == 1)
                {
                    if (Detect_Model_IP_Detect(cajas.ModoLinkIP_Select, cajas.cajas[pos].Model))
                    {
                        if (cajas.cajas[pos].Hardware_ID == "0")
                        {
                            cajas.Assign_Detect_In_Project(pos, cajas.ModoLinkIP_Select);
                            config.modificado = true;

                            cajas.ModoLinkIP = -1;
                            cajas.ModoLinkIP_Select = "";
                            // SetupVars stays raised while the ActualizarPresets handlers run, and
                            // is lowered again afterwards.
                            cajas.SetupVars++;
                            if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs()); // Actualizam preset of Control View
                            cajas.SetupVars--;
                            this.Cursor = Cursors.Arrow;

                            return;
                        }
                        else
                        {
                            cajas.ModoLinkIP = -1;
                            cajas.ModoLinkIP_Select = "";
                            this.Cursor = Cursors.Arrow;
                            return;
                        }
                    } 
                    else
                    {
                        cajas.ModoLinkIP = -1;
                        cajas.ModoLinkIP_Select = "";
                        this.Cursor = Cursors.Arrow;
                        return;
                    }
                }
                // In IP link mode 2, a press on an assigned box detaches it. The "NET" driver is
                // closed, the ID is reset to "0", the box is marked disconnected and unread, and
                // the mode ends. A press on an unassigned box falls through to normal handling.
                if (cajas.ModoLinkIP == 2) // Unlink amb click!
                {
                    if (cajas.cajas[pos].Hardware_ID != "0")
                    {
                        if (cajas.cajas[pos].Drv_NET != null)
                        {
                            cajas.cajas[pos].Drv_NET.Close();
                            cajas.cajas[pos].Drv_NET = null;
                        }

                        cajas.cajas[pos].Hardware_ID = "0";
                        cajas.cajas[pos].Connect = 0;
                        cajas.cajas[pos].Update = true;
                        cajas.cajas[pos].MemoriasLeidas = false;
                        cajas.cajas[pos].MemoriasSync = false;
                        cajas.cajas[pos].Modificado = true;
                        config.modificado = true;
                        cajas.ModoLinkIP = -1;
                        cajas.ModoLinkIP_Select = "";
                        cajas.SetupVars++;
                        if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs()); // Actualizam preset of Control View
                        cajas.SetupVars--;
                        this.Cursor = Cursors.Arrow;

                        return;
                    }
                }
            }
            
            // Para hacer el LINK con el SHIFT
            bool modelink = false;
            if (cajas.cajas[pos].Pos != -1)
            {
                // Link mode (ModoLink >= 0) acts only on boxes whose memories are read. ModoLink 0
                // clears the clicked box's link number and flags the click to end the mode below.
                if ((cajas.ModoLink >= 0) && (cajas.cajas[pos].MemoriasLeidas))
                {
                    if (cajas.ModoLink == 0)
                    {
                        cajas.cajas[pos].Link = -1;
                        cajas.cajas[pos].Modificado = true;
                        config.modificado = true;
                        modelink = true;
                    }
                    else
                    {
                        cajas.Selected(true, false);
                        // ModoLink 999666 is the source-pick step. The clicked box keeps its link
                        // number, or gets the first free one, and that number and the box's model
                        // become the mode's target. Later clicks then join other boxes to it.
                        if (cajas.ModoLink == 999666)
                        {
                            int lk = cajas.cajas[pos].Link;
                            if (lk < 0)
                            {
                                lk = cajas.Buscar_Primer_Link_LLiure();
                                cajas.cajas[pos].Link = lk;
                            }

                            cajas.ModoLinkModel = cajas.cajas[pos].Model;
                            cajas.ModoLink = lk;
                            cajas.Select(pos, multi);
                        }
                        else
                        {
                            // Only a box of the same model that is not already in this link can
                            // join. After confirmation it takes the link number, copies the
                            // focused box's memories and link memories, loads them into the
                            // editor, runs the project sync dialog and syncs the selected group.
                            if ((cajas.cajas[pos].Model == cajas.ModoLinkModel) &&
                                (cajas.cajas[pos].Link != cajas.ModoLink))
                            {
                                if (MessageBox.Show(config.Localize.Text("Con la unión va a modificar los datos, ¿desea continuar?"), config.Localize.Text("¡Atención!"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                {
                                    cajas.cajas[pos].Modificado = true;
                                    config.modificado = true;
                                    cajas.cajas[pos].Link = (cajas.ModoLink == 0) ? -1 : cajas.ModoLink;

                                    // Update destino con la memorias del origen!
                                    cajas.Memorias_Sincronizar_Copy(pos, cajas.Focus);
                                    cajas.Memorias_Sincronizar_Copy_Link(pos, cajas.Focus);
                                    cajas.Mem_To_Edit(pos, true);

                                    DSP_Sync_Projecte projsync = new DSP_Sync_Projecte(ref config, ref cajas, pos, false, cajas.Focus);
                                    projsync.ShowDialog();

                                    cajas.Sync_Group(cajas.Selected(true, false), false, false);
                                }
                            }
                        }
                        // Once more than one box is selected, link mode ends through the exit
                        // block below.
                        if (cajas.Selected(true, false).Length > 1) // Si mas de una caja seleccionada, sale del modo LINK.
                        {
                            cajas.ModoLink = -1;
                            modelink = true;
                        }
                    }
                }
            }
            // Para hacer Group Maestro
            if (cajas.cajas[pos].Pos != -1)
            {
                // In group unlink mode 2, the clicked box leaves the group. When that empties the
                // group, the group is deleted and the mode ends. The box is then deselected, and
                // if it had focus, focus moves to the first selected box in the workspace, or to
                // -1. The click ends here.
                if (cajas.ModoLinkGrup == 2) // Unlink amb click!
                {
                    cajas.Remove_Group(pos, cajas.ModoLinkGrupID);
                    /* Eliminar el grup maestro si la ultima caja en treballar en grup s'ha desconectat (enlla').*/
                    if (cajas.Grup_Buid(cajas.ModoLinkGrupID))
                    {
                        // Eliminem el grup Maestre
                        cajas.Remove_Group(cajas.ModoLinkGrupID);
                        
                        // Tornem al mode normal de seleccció
                        cajas.ModoLinkGrup = -1;
                        cajas.ModoLinkGrupID = "";
                        this.Cursor = Cursors.Arrow;
                    }

                    cajas.cajas[pos].Select = 0;
                    if (pos == cajas.Focus)
                    {
                        int[] t = cajas.Selected_Workspace(false);
                        if (t.Length > 0)
                        {
                            cajas.Focus = t[0];
                        } else
                        {
                            cajas.Focus = -1;
                        }
                            
                    }

                    if (ActualizarLista != null) ActualizarLista.Invoke(this, new HandledEventArgs());

                    return;
                }
                else if (cajas.ModoLinkGrup >= 0) // Make grup!
                {
                    // Group mode 0 marks this click as a mode-ending click, the same way link mode
                    // 0 does.
                    if (cajas.ModoLinkGrup == 0) // Fa d'anular la unió!
                    {
                        modelink = true;
                    }
                    else
                    {
                        // With a group ID set, the clicked box's gain is selected, the group is
                        // assigned and selected, and half the group gain is applied as relative
                        // gain to the group's boxes. A group gain of 10 is sent as 5.0. The click
                        // ends here.
                        if (cajas.ModoLinkGrupID != "")
                        {
                            // Seleccionem la caixa que lidera i li fem la sincro de nivell amb el group.
                            cajas.Select_Gain(pos, false);

                            // Fem la vinculacio amb level copy del master to child
                            cajas.Assign_Group(cajas.ModoLinkGrupID);

                            // Refresc de lleds
                            cajas.Select_Group(cajas.ModoLinkGrupID);
                            int gvol = cajas.Get_Group_Gain(cajas.ModoLinkGrupID);
                            cajas.Control_Vars_Editor(Cajas.idVars.RelGain, gvol * 0.5f); // Level copy from cursor to all boxes within same group.

                            // Actualiza la ventana del control!
                            if (ActualizarLista != null) ActualizarLista.Invoke(this, new HandledEventArgs());
                            return;
                        }
                    }
                }
            }
            // Si la caja es del modelo con el que se esta haciendo la unión, salimos del modo LINK.
            if ((cajas.ModoLink >= 0) || (cajas.ModoLinkIP >= 0))
            {
                // A mode-ending click ends both link modes together and resets the cursor, then
                // tells the control view to refresh its list.
                if (modelink)
                {
                    cajas.ModoLinkIP = -1;
                    cajas.ModoLinkIP_Select = "";

                    cajas.ModoLink = -1;
                    cajas.ModoLinkModel = "";
                    this.Cursor = Cursors.Arrow;

                    if (ActualizarLista != null) ActualizarLista.Invoke(this, new HandledEventArgs()); // Actualizam preset of Control View
                    return;
                }
            }

            multi = true;
            bool nofocus = false;
            // Seleccion de la caja (con multiple si se pulsa el CTRL)
            int selopt = cajas.Gestio_Missatges_Select(pos, multi);
            if (selopt == 3)
            {
                cajas.ModoEditReduit = true;
            }
            else
            {
                cajas.ModoEditReduit = false;
            }

            // nofocus is always false here, so clicking any box other than the focused one clears
            // every selection first. Clicking the focused box keeps the selection. The clicked box
            // is selected in both cases.
            if ((pos != cajas.Focus) && (!nofocus))
            {
                cajas.UnSelectAll(false);
                multi = true;
            }
            cajas.Select(pos, multi);
            
            // Reset grafic
            if (pos >= 0)
            {
                // Switches the info panel: 0 with no focus, 1 when the focused box uses "NET", and
                // 2 for any other driver.
                if (cajas.Focus < 0)
                {
                    mainf.sMenu.pDSP_Info.Modo(0);
                }
                else
                {
                    if (cajas.cajas[cajas.Focus].Driver == "NET")
                    {
                        mainf.sMenu.pDSP_Info.Modo(1);
                    }
                    else
                    {
                        mainf.sMenu.pDSP_Info.Modo(2);
                    }
                }
            }

            // Movimiento de caja
            int[] selectA = cajas.Selected(true, false);
            // Dragging starts only in Grafset mode, with selopt 1 and the button still down (a
            // link's dialogs above take the release). When more than one box is selected, the
            // whole selection moves together.
            mouregrup = false;
            // The !moure test keeps a second press during a drag from resetting the drag's base
            // point and grabbed box.
            if (!moure)
            {
                if (cajas.Grafset && (Control.MouseButtons & MouseButtons.Left) != 0)
                {
                    if (selopt == 1)
                    {
                        if (selectA.Length > 1)
                        {
                            mouregrup = true;
                        }
                        moure = true;
                        basex = e.X;
                        basey = e.Y;
                        mourepos = pos;
                    }
                }
            }
            // Detectar si deseamos realizar una consulta o cambio de memoria por boton.
            if (selopt > 0)
            {
                // The button offset comes from the focused box's driver: 0 for "NET", 1 otherwise.
                // The buttons are tested one after another, so one press can reach more than one
                // of them if their rectangles overlap.
                Detectar_Boton_Memoria(cajas.cajas[cajas.Focus].Driver == "NET" ? 0 : 1);
            }
            // Detectar si deseamos MUTE o DEMUTE por boton.
            if (selopt > 0)
            {
                Detectar_Boton_Mute(cajas.cajas[cajas.Focus].Driver == "NET" ? 0 : 1);
            }
            // Detectar si deseamos StandBy por boton
            if (selopt > 0)
            {
                Detectar_Boton_StandBy(cajas.cajas[cajas.Focus].Driver == "NET" ? 0 : 1);
            }
            // Detectar si deseamos consultar la información por ventana
            Detectar_Boton_Info(cajas.cajas[cajas.Focus].Driver == "NET" ? 0 : 1);

            // The control view is refreshed when focus changed, when the selected boxes differ in
            // model, or in reduced edit mode. It gets presets if the focused box's memories are
            // read, and links otherwise.
            if ((fa != cajas.Focus) || (!cajas.Check_Select_Models()) || cajas.ModoEditReduit)
            {
                if (cajas.cajas[cajas.Focus].MemoriasLeidas)
                {
                    cajas.SetupVars++;
                    if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs()); // Actualizam preset of Control View
                    cajas.SetupVars--;
                }
                else
                {
                    if (ActualizarLinks != null) ActualizarLinks.Invoke(this, new HandledEventArgs()); // Actualizam Links list of Control View
                }
            }
            Invalidate();
        }

        private void Workplace_MouseEnter(object sender, EventArgs e)
        {
            // ModoLink 0 (unlink) shows the hand cursor when the pointer enters. Link-source
            // picking and the other modes show the arrow until Moure refines it over a box.
            if (cajas.ModoLink >= 0)
            {
                this.Cursor = (cajas.ModoLink == 0) ? Cursors.Hand : Cursors.Arrow;
            }
            else
            {
                if (cajas.ModoLinkIP >= 0)
                {
                    this.Cursor = (cajas.ModoLink == 0) ? Cursors.Hand : Cursors.Arrow;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        private void Workplace_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the control ends a drag. Boxes stay where the last MouseMove put them, and
            // MouseUp then skips both the final delta and the grid snap.
            moure = false;
        }

        private void Moure()
        {
            // Sets only the cursor, for the box under cX/cY. When no box is there the cursor is
            // left as it is.
            int n = Get_Caja(cX, cY);
            if (n != -1)
            {
                // In link mode, a box of another model shows No unless the mode is still picking
                // its source (999666). Otherwise Hand appears only when the box's memories are
                // read, the same condition MouseDown enforces.
                if (cajas.ModoLink >= 0)
                {
                    if ((cajas.cajas[n].Model != cajas.ModoLinkModel) && ((cajas.ModoLink != 999666)))
                    {
                        this.Cursor = Cursors.No;
                    }
                    else 
                    {
                        if (cajas.cajas[n].MemoriasLeidas)
                        { 
                            this.Cursor = Cursors.Hand;
                        }
                        else
                        {
                            this.Cursor = Cursors.No;
                        }
                    }
                }
                else
                {
                    if (cajas.ModoLinkIP >= 0)
                    {
                        // In IP mode 1, Hand appears only on an unassigned box whose model matches
                        // the chosen detected device. In mode 2, it appears only on an assigned
                        // box, the only kind an unlink click acts on.
                        if (cajas.ModoLinkIP == 1)
                        {
                            if (!Detect_Model_IP_Detect(cajas.ModoLinkIP_Select, cajas.cajas[n].Model))
                            {
                                this.Cursor = Cursors.No;
                            }
                            else
                            {
                                this.Cursor = cajas.cajas[n].Hardware_ID != "0" ? Cursors.No : Cursors.Hand;
                            }
                        }
                        if (cajas.ModoLinkIP == 2)
                        {
                            this.Cursor = cajas.cajas[n].Hardware_ID != "0" ? Cursors.Hand : Cursors.No; 
                        }
                    }
                }
            }
        }

        private void Workplace_MouseMove(object sender, MouseEventArgs e)
        {
            cX = e.X;
            cY = e.Y;

            // Without a drag the box under the pointer is found again on every move. During a drag
            // the grabbed box is used, so the pointer may leave it without stopping the drag.
            if (!moure)
            {
                pos = Get_Caja(cX, cY);
                if (pos == -1)
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }
            else
            {
                pos = mourepos;
            }
            Moure();

            if (cajas.cajas[pos].Tab != cajas.Tab)
            {
                return;
            }

            // Moves the boxes by the distance since the last step, then resets the base point.
            // With basex 100 and e.X 107 the boxes move 7 px right and basex becomes 107. Only a
            // non-zero move marks the project modified.
            if (moure && cajas.Grafset)
            {
                int resulx = e.X - basex, resuly = e.Y - basey;
               
                cajas.Moure_Caixes(resulx, resuly);
                if (resulx != 0 || resuly != 0) config.modificado = true;
                basex = e.X; basey = e.Y;

                Invalidate();
            }
        }

        private void Workplace_MouseUp(object sender, MouseEventArgs e)
        {
            cX = e.X; cY = e.Y;
            // pos comes from the last MouseDown or MouseMove. A release over empty space, or over
            // a box on another tab, returns early, so moure stays set until MouseLeave or the next
            // completed release.
            if (pos == -1)
            {
                return;
            }
            if (cajas.cajas[pos].Tab != cajas.Tab)
            {
                return;
            }

            // The last delta of a drag is applied on release, and the boxes snap to the grid
            // afterwards when grid mode is on.
            if (moure && cajas.Grafset)
            {
                int resulx = e.X - basex, resuly = e.Y - basey;
               
                cajas.Moure_Caixes(resulx, resuly);
                // With grid mode on, all boxes snap to the grid after the final delta. Boxes that
                // were left during MouseMove are not snapped.
                if (cajas.config.ModoGrid)
                {
                    cajas.Grid_Caixes();
                }
            }
            moure = false;
            
            Invalidate();
        }

        private void Workplace_Paint(object sender, PaintEventArgs e)
        {
            // Delegates everything to Redraw, which returns when cajas is still null.
            Redraw(e);
        }

        private void Workplace_DoubleClick(object sender, EventArgs e)
        {
            // A double-click first cancels an active IP link mode, then link mode, then group
            // mode. Each cancellation clears all selections, resets the cursor, raises
            // ActualizarPresets and ends the click.
            if (cajas.ModoLinkIP != -1)
            {
                cajas.UnSelectAll(true);
                cajas.ModoLinkIP = -1;
                this.Cursor = Cursors.Arrow;

                if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs()); // Actualizam preset of Control View

                return;
            }

            if (cajas.ModoLink != -1)
            {
                cajas.UnSelectAll(true);

                cajas.ModoLink = -1;
                this.Cursor = Cursors.Arrow;
                if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs()); // Actualizam preset of Control View
                return;
            }

            // Allows cancel current Group Unión

            if (cajas.ModoLinkGrup != -1)
            {
                cajas.UnSelectAll(true);

                cajas.ModoLinkGrup = -1;
                this.Cursor = Cursors.Arrow;
                if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs()); // Actualizam preset of Control View
                return;
            }

            // The hit test uses cX/cY from the preceding mouse events. A double-click on empty
            // space clears every selection and refreshes the control view.
            pos = Get_Caja(cX, cY);
            if (pos == -1)
            {
                /* Si es click en germa, deseleccionar Focus */
                cajas.UnSelectAll(true);
                cajas.SetupVars++;
                if (ActualizarPresets != null) ActualizarPresets.Invoke(this, new HandledEventArgs());
                cajas.SetupVars--;
                this.Cursor = Cursors.Arrow;
                return;
            }

            // Procesar modo double click (abrir la caja seleccionada!.)
            if (mainf != null)
            {
                // The focused box's editor opens only outside group mode and Grafset mode, through
                // the info panel handler that matches its driver.
                if ((!cajas.ModoGrup) && (!cajas.Grafset) && (cajas.Focus >= 0)) // No es puede modificar en modo conjunt.
                {
                        if (cajas.cajas[cajas.Focus].Driver == "NET")
                        {
                            mainf.sMenu.pDSP_Info.eEQ_MouseDoubleClick(null, null);
                        }
                        else
                        {
                            mainf.sMenu.pDSP_Info.eEQV2_MouseDoubleClick(null, null);
                        }
                }
            }
            
            if (cajas.cajas[pos].Tab != cajas.Tab)
            {
                return;
            }
            // Clears link mode and IP link mode again, which keeps their values after the editor
            // has opened.
            cajas.ModoLink = -1;
            /* cancel link mode */
            cajas.ModoLinkIP = -1;
            /* cancel outboard link mode */
            this.Cursor = Cursors.Arrow;
        }

        private void Workplace_MouseHover(object sender, EventArgs e)
        {
            // Refreshes the cursor when the pointer rests over the last hit box, and shows the
            // arrow over empty space.
            if (pos != -1)
            { 
                Moure();
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null in this control, so only the base disposal runs. The resource
            // bitmaps held in fields are not disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Registers the paint and mouse handlers. Without this call the control would neither draw
        /// boxes nor respond to the mouse.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Workplace
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "Workplace";
            this.Size = new System.Drawing.Size(285, 102);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Workplace_Paint);
            this.DoubleClick += new System.EventHandler(this.Workplace_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Workplace_MouseDown);
            this.MouseEnter += new System.EventHandler(this.Workplace_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.Workplace_MouseLeave);
            this.MouseHover += new System.EventHandler(this.Workplace_MouseHover);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Workplace_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Workplace_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
