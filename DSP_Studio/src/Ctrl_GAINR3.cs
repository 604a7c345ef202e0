/*
 * Draws a level meter of up to three six-row columns of LED images, lit from the top row downward.
 * SetValues stores three counts and invalidates the control. The Paint handler, wired in
 * InitializeComponent, then draws every slot with _led_gray and lays lit images over them. The
 * public Modo field picks the layout: 1 shows only the middle column with the first value, 2 shows
 * the first and third values side by side, and 3 shows all three values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Ctrl_GAINR3 : UserControl
    {
        /// <summary>
        /// Row count per column; the image choice at indices 4 and 5 in the paint handler assumes
        /// six rows.
        /// </summary>
        private Int32 _m_dots = 6;
        private Int32 _m_dotsX = 13;
        private Int32 _m_dotsY = 8;

        /// <summary>
        /// Gaps added to the LED size: columns step 13 + 6 = 19 pixels and rows step 8 + 2 = 10
        /// pixels.
        /// </summary>
        private Int32 _m_dotsSX = 6;
        private Int32 _m_dotsSY = 2;

        /// <summary>
        /// Read only while painting, so a change shows at the next repaint. Values other than 1, 2
        /// and 3 show just the middle column with the second value.
        /// </summary>
        public Int32 Modo = 3;

        private Image _led_red;
        private Image _led_green;

        private Image _led_orange;
        private Image _led_gray;

        private Int32 _m_value1;
        private Int32 _m_value2;
        private Int32 _m_value3;

        /// <summary>
        /// Images are loaded before InitializeComponent attaches the paint handler; double
        /// buffering keeps the full redraw from flickering.
        /// </summary>
        public Ctrl_GAINR3()
        {
            DoubleBuffered = true;
            _led_red = Properties.Resources.InfoLedRed;
            _led_green = Properties.Resources.InfoLedGreen;
            _led_orange = Properties.Resources.InfoLedOrage;
            _led_gray = Properties.Resources.InfoLedGray;
            InitializeComponent();
        }

        /// <summary>
        /// Counts from 0 to 6 light that many LEDs in a column; zero or negative counts light none.
        /// </summary>
        public void SetValues(Int32 _l, Int32 _m, Int32 _h)
        {
            _m_value1 = _l; _m_value2 = _m; _m_value3 = _h;
            Invalidate();
        }

        private void Ctrl_IN_Paint(object sender, PaintEventArgs e)
        {
            Int32 iLow, iMid, iHigh;

            // Grey pass. With Width 100, three columns start at 50 - 57/2 = 22, giving x = 22, 41,
            // 60; two columns start at 50 - 19 = 31, giving x = 31, 50. With Height 130 the rows
            // run from y = 35 to 85.
            for (Int32 i = 0; i < _m_dots; i++)
            {
                if (Modo == 2)
                    e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                else if (Modo == 3)
                    e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                // The column one pitch to the right is drawn in every mode: the middle column for
                // three columns, the right one for two.
                e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX) * (Modo == 2 ? 2 : 3) / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                if (Modo == 3)
                    e.Graphics.DrawImage(_led_gray, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
            }

            iLow = _m_value1;
            iMid = _m_value2;
            iHigh = _m_value3;
            // In Modo 1 the middle column shows the first value, and the second value is ignored.
            if (Modo==1)
            {
                iMid = iLow;
            }

            // Lit images cover the grey ones at the same coordinates. Row i counts from the top:
            // indices 0 to 3 use _led_green, 4 uses _led_orange and 5 uses _led_red.
            if (Modo == 2)
            {
                for (Int32 i = 0; i < iLow; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else if (i==5) e.Graphics.DrawImage(_led_red, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                }

                for (Int32 i = 0; i < iHigh; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_red, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 2 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                }
            }
            else if (Modo == 3)
            {
                for (Int32 i = 0; i < iLow; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_red, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + 0, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                }
            }

            // Modo 2 has no middle column, so this pass is skipped there.
            if (Modo != 2)
            {
                for (Int32 i = 0; i < iMid; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_red, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + _m_dotsX + _m_dotsSX, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                }
            }

            if (Modo == 3)
            {
                for (Int32 i = 0; i < iHigh; i++)
                {
                    if (i == 4) e.Graphics.DrawImage(_led_orange, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else if (i == 5) e.Graphics.DrawImage(_led_red, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                    else e.Graphics.DrawImage(_led_green, (Width / 2) - (_m_dotsX + _m_dotsSX) * 3 / 2 + (_m_dotsX + _m_dotsSX) * 2, Height / 2 - _m_dots * (_m_dotsY + _m_dotsSY) / 2 + (i * (_m_dotsY + _m_dotsSY)));
                }

            }
        }
    }
}
