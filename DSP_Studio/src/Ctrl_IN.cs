/*
 * Draws one column of six LED images as a meter filled from the bottom up. Setting Value stores
 * the count and invalidates the control, and the Paint handler draws all slots grey before laying
 * the lit images over them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class Ctrl_IN : UserControl
    {
        private Int32 _m_dots = 6;
        private Int32 _m_dotsX = 13;
        private Int32 _m_dotsY=8;

        private Image _led_red;
        private Image _led_green;

        private Image _led_orange;
        private Image _led_yelow;
        private Image _led_gray;

        private Int32 _m_value;

        public Ctrl_IN()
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
        /// Counts from 0 to 6 light that many LEDs; zero or negative counts light none.
        /// </summary>
        public Int32 Value
        {
            set
            {
                _m_value = value;Invalidate();
            }
            get
            {
                return _m_value;
            }
        }

        private void Ctrl_IN_Paint(object sender, PaintEventArgs e)
        {
            for (Int32 i = 0; i < _m_dots; i++)
            {
                // x is Width/2 - 6, because 13/2 rounds down; rows step 10 pixels down from
                // Height/2 - 30.
                e.Graphics.DrawImage(_led_gray, (Width/2) - _m_dotsX/2, Height/2 - _m_dots*(_m_dotsY+2) / 2 + (i * (_m_dotsY+2)));
            }

            // Row 5 - i puts index 0 at the bottom. With Value 5, rows 5 to 2 get _led_green and
            // row 1 gets _led_yelow; only Value 6 reaches row 0 with _led_red.
            for (Int32 i = 0; i < _m_value; i++)
            {
                if (i == 4) e.Graphics.DrawImage(_led_yelow, (Width / 2) - _m_dotsX / 2, Height / 2 - _m_dots * (_m_dotsY+2) / 2 + ((5- i) * (_m_dotsY+2)));
                else if (i == 5) e.Graphics.DrawImage(_led_red, (Width / 2) - _m_dotsX / 2, Height / 2 - _m_dots * (_m_dotsY+2) / 2 + ((5 - i) * (_m_dotsY+2)));
                else e.Graphics.DrawImage(_led_green, (Width / 2) - _m_dotsX / 2, Height / 2 - _m_dots * (_m_dotsY+2) / 2 + ((5 - i) * (_m_dotsY+2)));
            }
        }
    }
}
