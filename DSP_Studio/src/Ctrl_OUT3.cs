/*
 * Draws a level meter of up to three six-row LED columns, filled from the bottom up. SetValues
 * stores low, mid and high counts and invalidates the control. The Paint handler, wired in
 * InitializeComponent, paints every slot with _led_gray and then lays lit images over the grey
 * ones for each count. Modo picks the layout: 1 shows only the middle column with the low value, 2
 * shows low and high side by side, and 3 shows all three.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DSP_Studio
{
    /// <summary>
    /// Led panel 3x6 segments ( Low, Mid and High audio levels )
    /// </summary>
    public partial class Ctrl_OUT3 : UserControl
    {
        /// <summary>
        /// The (5 - i) row index and the image choice at indices 4 and 5 in the paint handler
        /// assume this value is six.
        /// </summary>
        private Int32 _m_dots = 6;
        private Int32 _m_dotsX=13;
        private Int32 _m_dotsY=8;

        /// <summary>
        /// Gaps that give a 19-pixel column pitch (13 + 6) and a 10-pixel row pitch (8 + 2).
        /// </summary>
        private Int32 _m_dotsSX = 6;
        private Int32 _m_dotsSY = 2;

        /// <summary>
        /// Read only while painting, so a change shows at the next repaint. Values other than 1, 2
        /// and 3 show just the middle column with the mid value.
        /// </summary>
        public Int32 Modo = 3;

        private Image _led_yelow;
        private Image _led_red;
        private Image _led_green;

        private Image _led_orange;
        private Image _led_gray;

        /// <summary>
        /// Lit counts for the low, mid and high columns, written only by SetValues.
        /// </summary>
        private Int32 _m_value1;
        private Int32 _m_value2;
        private Int32 _m_value3;

        /// <summary>
        /// Images are loaded before InitializeComponent attaches the paint handler; double
        /// buffering keeps the full redraw from flickering.
        /// </summary>
        public Ctrl_OUT3()
        {
            DoubleBuffered = true;
            _led_red = Properties.Resources.InfoLedRed;
            _led_green = Properties.Resources.InfoLedGreen;
            _led_orange = Properties.Resources.InfoLedOrage;
            _led_yelow = Properties.Resources.InfoLedYellow;
            _led_gray = Properties.Resources.InfoLedGray;
            InitializeComponent();
        }

        /// <summary>
        /// Counts from 0 to 6 light that many LEDs in a column; zero or negative counts light none.
        /// A single Invalidate covers all three counts.
        /// </summary>
        public void SetValues(Int32 _l,Int32 _m,Int32 _h)
        {
            _m_value1 = _l;_m_value2 = _m;_m_value3 = _h;
            Invalidate();
        }

        private void Ctrl_IN_Paint(object sender, PaintEventArgs e)
        {
            Int32 iLow, iMid, iHigh;

            // Grey pass. With Width 100, three columns sit at x = 22, 41, 60, since 50 - 57/2 =
            // 22, and two columns sit at x = 31, 50. With Height 130 the rows run from y = 35 to
            // 85.
            for (Int32 i = 0; i < _m_dots; i++)
            {
                if(Modo==2)
                    e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2/2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY)/2+ (i * (_m_dotsY + _m_dotsSY)));
                else if(Modo==3)
                    e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                // This column is drawn in every mode: the middle column for three columns, the
                // right one for two.
                e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX)*(Modo == 2 ? 2 : 3)/2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY)/2 + (i * (_m_dotsY + _m_dotsSY)));
                if(Modo==3)
                    e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
            }

            iLow = _m_value1 ;
            iMid = _m_value2 ;
            iHigh = _m_value3 ;

            // In Modo 1 the middle column shows the low value, and the mid value is ignored.
            if(Modo==1)
            {
                iMid = iLow;
            }

            // Row (5 - i) puts index 0 at the bottom. With a count of 6, rows 5 to 2 get
            // _led_green, row 1 gets _led_yelow and row 0 gets _led_orange.
            if(Modo==2)
            {
                for (Int32 i = 0; i < iLow; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_yelow, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                }

                for (Int32 i = 0; i < iHigh; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_yelow, (Width / 2) - (_m_dotsX + _m_dotsSX)*2/2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                }
                // Returning here keeps the middle-column loop below, whose x positions use the
                // three-column layout, from drawing in Modo 2.
                return;
            }
            else if(Modo==3)
            {
                for (Int32 i = 0; i < iLow; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_yelow, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX)* 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                }
            }

            // Reached in every mode except 2; in Modo 1 this loop shows the low value.
            for (Int32 i = 0; i < iMid; i++)
            {
                if (i == 4) e.Graphics.DrawImage(_led_yelow, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                else if (i == 5) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
            }

            // The right column exists only in the three-column layout.
            if(Modo==3)
            {
                for (Int32 i = 0; i < iHigh; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_yelow, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + ((5 - i) * (_m_dotsY + _m_dotsSY)));
                }
            }
        }
    }
}
