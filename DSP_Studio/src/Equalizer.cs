/*
 * Draws the frequency response of five equalizer bands and their sum on a 297-point logarithmic
 * axis from 20 Hz to 20 kHz, and lets the user drag each band's handles to change its frequency, Q
 * and gain. Calcula_Abs turns one band's settings into six biquad coefficients. Grafica evaluates
 * that biquad's magnitude at every axis point, stores frequency and dB pairs in datosC, and
 * refreshes row 5 as the sum of rows 0 to 4. The Paint handler plots datosC and records each
 * handle's position in marcas. The mouse handlers hit-test those positions, edit the band,
 * recompute its curve and repaint. Edits reach cajas only after Set_Globals has supplied it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace DSP_Studio
{
    public partial class Equalizer : UserControl
    {
        // DSP affines
        public Cajas cajas;
        /// <summary>
        /// config and cajas are assigned only in Set_Globals. Until then cajas is null, and drag
        /// edits change eq without being forwarded.
        /// </summary>
        public Configuracion config;
        /// <summary>
        /// One record per curve row. Bands 0 to 4 are the editable ones. Paint reads only the
        /// Bypass flag of entry 5, to decide whether the sum curve is drawn. Entry 6 feeds the
        /// reference row used for guide positions.
        /// </summary>
        public Cajas.SetEQ[] eq;

        /// <summary>
        /// Values are cast to and from the int kept in each band's Filter, so the numbers must
        /// match what the band records store.
        /// </summary>
        public enum Filtro
        {
            PEQ = 0,
            ButterworthLP = 1,
            ButterworthHP = 2,
            LinkwitzLP = 3,
            LinkwitzHP = 4,
            LowShelf = 5,
            HighShelf = 6,
            AllPass = 7
        }

        // Variables

        public bool moure;
        /// <summary>
        /// Points per curve. At EscalaX 1 it is also the graph width in pixels.
        /// </summary>
        public const int N_punts_const = 297;
        /// <summary>
        /// Grafica only tells 48000 apart from every other rate. Any other value is computed as
        /// 96000.
        /// </summary>
        private double m_Fs;
        private int m_Preset;
        private bool m_Mode_Image;
        private string m_Image;
        private int m_EscalaX;
        private int m_EscalaY;
        /// <summary>
        /// When false, Paint draws only the sum curve and leaves out the minor frequency guides.
        /// </summary>
        bool m_ModoFull;
        private const double pi = 3.141592654;
        /// <summary>
        /// The index order is [row, point, field]. Field 0 is frequency in Hz and field 1 is gain
        /// in dB. Rows 0-4 are bands, row 5 is their sum, and row 6 supplies the axis frequencies
        /// for the guide lines.
        /// </summary>
        private double[,,] datosC; // DATABASE

        /// <summary>
        /// basey is the vertical middle of the control, which is the 0 dB line. Positive gains are
        /// drawn above it.
        /// </summary>
        private int basex;
        private int basey;

        /// <summary>
        /// [band, handle, x/y] holds the top-left corner of a 6x6 pixel hit box. Handle 0 is the
        /// gain dot, and handles 1 and 2 are the left and right Q marks. Paint fills it, so hit
        /// tests use the last drawn positions.
        /// </summary>
        private int[,,] marcas;
        /// <summary>
        /// The handle being dragged, coded as band &lt;&lt; 4 | handle, or -1 when none was hit.
        /// </summary>
        private int setmarca;

        private Bitmap image;
        /// <summary>
        /// Last mouse position, read by Identificar_Marca for hit testing.
        /// </summary>
        private int bx, by;

        /// <summary>
        /// Builds seven band records and computes curves 0-4 and 6 at 96 kHz before any painting.
        /// Paint and Buscar_fc need the frequency column of datosC filled in.
        /// </summary>
        public Equalizer()
        {
            marcas = new int[5, 3, 2];
            this.BackColor = Color.FromArgb(0, 65, 128);

            datosC = new double[7, N_punts_const, 2];

            eq = new Cajas.SetEQ[7];

            for (int i = 0; i < 7; i++)
                eq[i] = new Cajas.SetEQ(i);

            m_Preset = 1;

            m_Fs = 96000;
            // Each band call also rewrites row 5 from rows 0-4. Rows not yet computed are still
            // zero, so the sum is complete only after band 4.
            Grafica(0, m_Fs);//0
            Grafica(1, m_Fs);//1
            Grafica(2, m_Fs);//2
            Grafica(3, m_Fs);//3
            Grafica(4, m_Fs);//4
            // Row 6 is not part of the sum. Only its frequencies are used, to place the vertical
            // guides.
            Grafica(6, m_Fs);

            m_Mode_Image = false;
            m_Image = "";
            image = null;
            m_ModoFull = true;

            m_EscalaX = 1;
            m_EscalaY = 4;

            // 297 x 144 pixels at the default scales. 36 dB at 4 px per dB gives the ±18 dB range
            // that the horizontal guides cover.
            this.Width = N_punts_const * m_EscalaX;
            this.Height = 36 * m_EscalaY;

            basex = 0;
            basey = this.Height / 2;

            moure = false;


            InitializeComponent();
            Localize();
        }
        private void Localize()
        {

        }
        /// <summary>
        /// Stores the shared objects. Drag edits are sent to cajas only after this call.
        /// </summary>
        public void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
        }
        /// <summary>
        /// Called by the EscalaX and EscalaY setters. It recomputes the size from the scales and
        /// moves the 0 dB line to the new middle.
        /// </summary>
        public void ReSize()
        {
            this.Width = N_punts_const * m_EscalaX;
            this.Height = 36 * m_EscalaY;

            basex = 0;
            basey = this.Height / 2;

            this.Invalidate();
        }

        /// <summary>
        /// Scans row s for the pair of neighbouring points whose frequencies enclose fc and returns
        /// the lower index. It returns 0 when fc is outside the row's range. For example, fc = 1000
        /// lies between points 167 (about 985 Hz) and 168 (about 1009 Hz), so it returns 167.
        /// </summary>
        private int Buscar_fc(int s, double fc)
        {
            for (int a = 0; a < N_punts_const; a++)
            {
                // Stops at the last point so that a + 1 never reads past index 296.
                if (a + 1 >= N_punts_const)
                    break;
                if (fc >= datosC[s, a, 0] && fc <= datosC[s, a + 1, 0])
                {
                    return a;
                }
            }
            return 0;
        }

        private void DSP_Equalizer_Paint(object sender, PaintEventArgs e)
        {

            // Image mode replaces the whole graph with the bitmap stretched to the control. If no
            // bitmap is loaded, only the GreenYellow fill shows.
            if (m_Mode_Image)
            {
                e.Graphics.FillRectangle(Brushes.GreenYellow, new Rectangle(0, 0, this.Width, this.Height));

                if (image != null)
                    e.Graphics.DrawImage(image, 0, 0, this.Width, this.Height);
                return;
            }

            if (!this.Enabled)
                e.Graphics.FillRectangle(Brushes.DarkGray, new Rectangle(0, 0, this.Width, this.Height));


            // PEN
            Pen p, brushmarca;
            Color colorgraf;

            // GUIDE //

            int a;
            int y;

            // With inir at 5, the curve loop below draws only row 5, the sum.
            int inir = 0;
            if (!m_ModoFull)
                inir = 5;

            // Minor guides are white and sit at 30-90 Hz, 200-900 Hz and 2-9 kHz. The decade lines
            // at 100 Hz, 1 kHz and 10 kHz are gray and drawn in both modes.
            if (m_ModoFull)
                for (int j = 30; j < 100; j += 10) DrawGuideV(e, 0, j);

            DrawGuideV(e, 1, 100);

            if (m_ModoFull)
                for (int j = 200; j < 1000; j += 100) DrawGuideV(e, 0, j);

            DrawGuideV(e, 1, 1000);

            if (m_ModoFull)
                for (int j = 2000; j < 10000; j += 1000) DrawGuideV(e, 0, j);

            DrawGuideV(e, 1, 10000);

            // Thirteen dashed lines every 3 dB from -18 to +18.
            for (int gd = -18; gd <= 18; gd += 3)
                DrawGuideH(e, gd);

            //DRAW GRAFICA//

            for (int i = inir; i < 6; i++)
            {
                // A bypassed band gets no curve, dot or marks. Identificar_Marca also skips it, so
                // its old marcas entries cannot be hit.
                if (!eq[i].Bypass)
                {

                    if (i == 0)
                        colorgraf = Color.FromArgb(255, 255, 128);
                    else if (i == 1)
                        colorgraf = Color.FromArgb(255, 197, 138);
                    else if (i == 2)
                        colorgraf = Color.FromArgb(255, 206, 255);
                    else if (i == 3)
                        colorgraf = Color.FromArgb(198, 255, 255);
                    else if (i == 4)
                        colorgraf = Color.FromArgb(179, 255, 179);
                    else
                        colorgraf = Color.White;

                    // Band curves are 1 px wide and the sum curve is 2 px wide.
                    if (i < 5)
                        p = new Pen(colorgraf, 1);
                    else
                        p = new Pen(colorgraf, 2);

                    brushmarca = new Pen(colorgraf, 2);

                    // GRAFICA //
                    for (a = 0; a < N_punts_const - 1; a++)
                    {
                        // Joins point a to point a + 1. The y position is basey minus dB times
                        // EscalaY, so +6 dB at EscalaY 4 is drawn 24 px above the middle.
                        e.Graphics.DrawLine(p, basex + a * m_EscalaX, basey - (float)datosC[i, a, 1] * m_EscalaY, basex + a * m_EscalaX + m_EscalaX, basey - (float)datosC[i, a + 1, 1] * m_EscalaY);
                    }

                    if (i < 5)
                    {
                        //DRAW DOT
                        a = basex + (int)eq[i].c_G * m_EscalaX;

                        y = (int)(basey - eq[i].Gain * m_EscalaY);
                        e.Graphics.DrawEllipse(p, a - 5, y - 5, 10, 10);

                        //DRAW NUMBER
                        Brush myBrush = new SolidBrush(colorgraf);
                        Font myFont = new Font("Arial", 8);
                        // Labels the dot with the band number 1-5, centred 20 px above it.
                        string num_string = (i + 1).ToString();
                        SizeF num_StringSize;
                        num_StringSize = e.Graphics.MeasureString(num_string, myFont);
                        e.Graphics.DrawString(num_string, myFont, myBrush, a - (num_StringSize.Width / 2), y - 20);

                        //REFERENCIES TO MARK IN THE CANVAS
                        marcas[i, 0, 0] = a - 3;
                        marcas[i, 0, 1] = y - 3;

                        //MARKS
                        //Cut
                        if (eq[i].Filter == (int)Filtro.PEQ && eq[i].Gain != 0)
                        {
                            //LEFT
                            int k = Buscar_fc(i, eq[i].c_QL);
                            a = basex + k * m_EscalaX;
                            y = (int)(basey - datosC[i, k, 1] * m_EscalaY);

                            marcas[i, 1, 0] = a - 3;
                            marcas[i, 1, 1] = y - 3;

                            e.Graphics.DrawLine(brushmarca, a - 4, y - 4, a + 4, y + 4);
                            e.Graphics.DrawLine(brushmarca, a + 4, y - 4, a - 4, y + 4);


                            //RIGHT
                            k = Buscar_fc(i, eq[i].c_QR);
                            a = basex + k * m_EscalaX;

                            e.Graphics.DrawLine(brushmarca, a - 4, y - 4, a + 4, y + 4);
                            e.Graphics.DrawLine(brushmarca, a + 4, y - 4, a - 4, y + 4);

                            marcas[i, 2, 0] = a - 3;
                            marcas[i, 2, 1] = y - 3;
                        }
                    }
                }
            }
        }
        // Dibuja
        private void DrawGuideV(PaintEventArgs e, int _pen, int _col)
        {
            // The x position comes from row 6, whose frequencies are the fixed axis points. Guide
            // placement therefore does not depend on any band's settings.
            int a = basex + Buscar_fc(6, _col) * m_EscalaX;
            Pen p;

            if (_pen == 0)
                p = new Pen(Brushes.White, 1);
            else
                p = new Pen(Brushes.Gray, 1);

            p.DashStyle = DashStyle.Dash;
            p.DashOffset = 4;
            e.Graphics.DrawLine(p, a, 0, a, this.Height);
        }
        private void DrawGuideH(PaintEventArgs e, int _fil)
        {
            Pen p;
            // The 0 dB line is darker gray than the others. y = basey + _fil*EscalaY, and callers
            // pass a range symmetric about zero.
            if (_fil != 0)
                p = new Pen(Brushes.Gray, 1);
            else
                p = new Pen(Brushes.DarkGray, 1); //DarkGray
            p.DashStyle = DashStyle.Dash;
            p.DashOffset = 4;
            int y = basey + _fil * m_EscalaY;
            e.Graphics.DrawLine(p, basex, y, this.Width, y);
        }

        //DSP

        public static double[] Calcula_Abs(Filtro _filtro, double _guain, double _fc, double _q, int _order, double _fs)
        {
            //Y[n] = a0'*X[n]  // EXPRESIÓN BÁSICA DE UN FILTRO BIQUADRÁTICO
            //     + a1'*X[n-1]   
            //     + a2'*X[n-2]
            //     + b1'*Y[n-1]
            //     + b2'*Y[n-2] */
            double Fmax = 20000, Fmin = 20d;
            int Nf = N_punts_const; //300

            double Fs;
            double k = Math.Pow(10, (Math.Log(Fmax) / Math.Log(10) - Math.Log(Fmin) / Math.Log(10)) / (Nf - 1));
            double f = Fmin;

            Fs = _fs;


            double a0 = (double)1, a1 = (double)0, a2 = (double)0;
            double b0 = (double)1, b1 = (double)0, b2 = (double)0;

            double x, x0, x1, x2, x3;

            //Variables CALCULA1

            double wp, k0;

            double[] ret = new double[6];

            double Gain = _guain;
            double Fc = _fc;
            double Qval = _q;
            int Order = _order;


            switch (_filtro)
            {
                // wp = Fc / Q is the bandwidth in Hz, capped at 20 kHz. k0 is linear gain, for
                // example +6 dB gives about 1.995. For a cut, k0 enters the bandwidth coefficient
                // x so that cuts and boosts of equal size have the same width.
                case Filtro.PEQ:
                    wp = Fc / Qval;
                    if (wp > 20000)
                        wp = 20000;

                    k0 = Math.Pow(10, Gain / 20);

                    if (k0 < 1)
                        x = (Math.Tan(pi * wp / Fs) - k0) / (Math.Tan(pi * wp / Fs) + k0);
                    else
                        x = (Math.Tan(pi * wp / Fs) - 1) / (Math.Tan(pi * wp / Fs) + 1);

                    // At Gain 0, k0 is 1 and x0 is 0, so b equals a and the band is flat. At DC,
                    // b0 + b1 + b2 and 1 + a1 + a2 both reduce to 1 + x1(1 - x) - x, so the gain
                    // there is always 0 dB.
                    x0 = k0 - 1;
                    x1 = -Math.Cos(2 * pi * Fc / Fs);

                    b0 = 1 + (1 + x) * x0 / 2;
                    b1 = x1 * (1 - x);
                    a1 = b1;
                    b2 = -x - (1 + x) * x0 / 2;
                    a2 = -x;
                    break;
                case Filtro.ButterworthLP:
                case Filtro.ButterworthHP:
                    // x1 is the analog corner 2πFc. x2 is the bilinear constant pre-warped so that
                    // Fc maps exactly. In the first-order low pass, b0 + b1 equals 1 + a1, which
                    // gives unity at DC.
                    if (Order == 1)
                    {
                        x1 = 2 * pi * Fc;
                        x2 = 2 * pi * Fc / Math.Tan(pi * Fc / Fs);

                        if (_filtro == Filtro.ButterworthLP)
                        {
                            b0 = x1 / (x2 + x1);
                            b1 = x1 / (x2 + x1);
                        }
                        if (_filtro == Filtro.ButterworthHP)
                        {
                            b0 = x2 / (x2 + x1);
                            b1 = -x2 / (x2 + x1);
                        }
                        a1 = (x1 - x2) / (x2 + x1);
                    }
                    // The √2·x1·x2 term is the Butterworth damping. Orders other than 1 and 2 fall
                    // through with the flat defaults.
                    if (Order == 2)
                    {
                        x1 = 2 * pi * Fc;
                        x2 = 2 * pi * Fc / Math.Tan(pi * Fc / Fs);

                        if (_filtro == Filtro.ButterworthLP)
                        {
                            b0 = Math.Pow(x1, 2) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                            b1 = 2 * Math.Pow(x1, 2) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                            b2 = Math.Pow(x1, 2) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                        }
                        if (_filtro == Filtro.ButterworthHP)
                        {
                            b0 = Math.Pow(x2, 2) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                            b1 = -2 * Math.Pow(x2, 2) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                            b2 = Math.Pow(x2, 2) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                        }
                        a1 = (2 * Math.Pow(x1, 2) - 2 * Math.Pow(x2, 2)) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                        a2 = (Math.Pow(x1, 2) + Math.Pow(x2, 2) - Math.Sqrt(2) * x1 * x2) / (Math.Pow(x1, 2) + Math.Pow(x2, 2) + Math.Sqrt(2) * x1 * x2);
                    }
                    break;
                // Order is ignored here. The shared denominator is (x1 + x2)², and these
                // coefficients equal the first-order Butterworth section squared, which puts the
                // response at Fc at -6 dB.
                case Filtro.LinkwitzLP:
                case Filtro.LinkwitzHP:
                    x1 = 2 * pi * Fc;
                    x2 = 2 * pi * Fc / Math.Tan(pi * Fc / Fs);

                    if (_filtro == Filtro.LinkwitzLP)
                    {
                        b0 = Math.Pow(x1, 2) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                        b1 = 2 * Math.Pow(x1, 2) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                        b2 = Math.Pow(x1, 2) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                    }
                    if (_filtro == Filtro.LinkwitzHP)
                    {
                        b0 = Math.Pow(x2, 2) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                        b1 = -2 * Math.Pow(x2, 2) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                        b2 = Math.Pow(x2, 2) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                    }

                    a1 = (-2 * Math.Pow(x2, 2) + 2 * Math.Pow(x1, 2)) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                    a2 = (-2 * x1 * x2 + Math.Pow(x2, 2) + Math.Pow(x1, 2)) / (Math.Pow(x2, 2) + Math.Pow(x1, 2) + 2 * x1 * x2);
                    break;
                case Filtro.AllPass:
                    // The numerator x + z^-1 is the denominator 1 + x·z^-1 reversed, so the
                    // magnitude is 1 at every frequency and the drawn curve is flat.
                    if (Order == 1)
                    {
                        k0 = Math.Pow(10, Gain / 20);
                        x = (Math.Tan(pi * Fc / Fs) - 1) / (Math.Tan(pi * Fc / Fs) + 1);

                        b0 = x;
                        b1 = 1;
                        a1 = x;
                        b2 = 0;
                        a0 = 1;
                        a2 = 0;
                    }
                    else
                    {
                        // Second-order all-pass centred at Fc with bandwidth Fc / Q. b0, b1, b2
                        // mirror a2, a1, a0, so the magnitude again stays at 1. k0 is computed but
                        // takes no part in the coefficients.
                        k0 = Math.Pow(10, Gain / 20);
                        wp = Fc / Qval;
                        x = (Math.Tan(pi * wp / Fs) - 1) / (Math.Tan(pi * wp / Fs) + 1);
                        x1 = -Math.Cos(2 * pi * Fc / Fs);

                        b0 = -x;
                        b1 = (1 - x) * x1;
                        a1 = (1 - x) * x1;
                        b2 = 1;
                        a0 = 1;
                        a2 = -x;
                    }
                    break;
                case Filtro.LowShelf:
                case Filtro.HighShelf:
                    k0 = Math.Pow(10, Gain / 20);

                    // First-order shelf. A boost builds x from Fc alone, and a cut moves k0 into
                    // the tangent term, in different places for the low and the high shelf.
                    if (Order == 1)
                    {
                        if (k0 > 1)
                            x = (Math.Tan(pi * Fc / Fs) - 1) / (Math.Tan(pi * Fc / Fs) + 1);
                        else
                        {
                            if (_filtro == Filtro.LowShelf)
                                x = (Math.Tan(pi * Fc / Fs) - k0) / (Math.Tan(pi * Fc / Fs) + k0);
                            else
                                x = (k0 * Math.Tan(pi * Fc / Fs) - 1) / (k0 * Math.Tan(pi * Fc / Fs) + 1);
                        }

                        // Low shelf: b0 + b1 = (1 + x)k0 against 1 + a1 = 1 + x, so the DC gain is
                        // k0. At Nyquist, b0 - b1 = 1 - x matches 1 - a1, giving unity.
                        if (_filtro == Filtro.LowShelf)
                        {
                            b0 = 1 + (1 + x) * (k0 - 1) / 2;
                            b1 = x + (1 + x) * (k0 - 1) / 2;
                        }
                        // High shelf mirrors this: unity at DC and k0 at Nyquist, since b0 - b1 =
                        // k0(1 - x).
                        if (_filtro == Filtro.HighShelf)
                        {
                            b0 = 1 + (1 - x) * (k0 - 1) / 2;
                            b1 = x + (x - 1) * (k0 - 1) / 2;
                        }

                        a1 = x;
                        b2 = 0;
                        a2 = 0;
                    }

                    // Skipped at 0 dB, which leaves the flat defaults. Q is fixed at √2/2.
                    if (Order == 2 && k0 != 1)
                    {
                        double _ss;
                        double x_fc_fm = Fc / Fs;
                        double Q = Math.Sqrt(2) / 2;

                        // For gains strictly between about -6 and +6 dB, _ss is √k0, the half-way
                        // gain. Otherwise it lies 3 dB short of the full gain, on the side toward
                        // 0 dB.
                        if ((k0 > 0.5) & (k0 < 2))
                            _ss = Math.Sqrt(k0);
                        else
                        {
                            if (k0 > 1)
                                _ss = k0 / Math.Sqrt(2);
                            else
                                _ss = k0 * Math.Sqrt(2);
                        }
                        // When _ss = √k0 this reduces to x1 = k0^-1/4 and x2 = k0^1/4. For
                        // example, +3 dB (k0 ≈ 1.413) gives x1 ≈ 0.917 and x2 ≈ 1.090.
                        x1 = Math.Pow((Math.Pow(_ss, 2) - 1) / (Math.Pow(k0, 2) - Math.Pow(_ss, 2)), 0.25);
                        x2 = Math.Sqrt(k0) * x1;

                        // k0 is overwritten here with the frequency-warping term tan(π(Fc/Fs -
                        // 1/4)). From this point on it no longer holds the gain.
                        k0 = Math.Tan(pi * (Fc / Fs - 0.25));

                        if (_filtro == Filtro.LowShelf)
                        {
                            b0 = -(-1 - Math.Pow(x2, 2) * Math.Pow(k0, 2) - Math.Pow(k0, 2) - 2 * Math.Pow(x2, 2) * k0 - Math.Pow(x2, 2) - 2 * Q * x2 + 2 * Q * x2 * Math.Pow(k0, 2) + 2 * k0) / (2 * Q * x1 + 1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) + 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + Math.Pow(x1, 2) - 2 * k0);
                            b1 = -(2 - 4 * k0 - 4 * Math.Pow(x2, 2) * k0 - 2 * Math.Pow(x2, 2) * Math.Pow(k0, 2) - 2 * Math.Pow(x2, 2) + 2 * Math.Pow(k0, 2)) / (2 * Q * x1 + 1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) + 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + Math.Pow(x1, 2) - 2 * k0);
                            b2 = (1 + 2 * Q * x2 * Math.Pow(k0, 2) - 2 * k0 + Math.Pow(x2, 2) - 2 * Q * x2 + 2 * Math.Pow(x2, 2) * k0 + Math.Pow(k0, 2) + Math.Pow(x2, 2) * Math.Pow(k0, 2)) / (2 * Q * x1 + 1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) + 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + Math.Pow(x1, 2) - 2 * k0);
                            a0 = 1;
                            a1 = (-2 + 2 * Math.Pow(x1, 2) * Math.Pow(k0, 2) + 4 * Math.Pow(x1, 2) * k0 - 2 * Math.Pow(k0, 2) + 2 * Math.Pow(x1, 2) + 4 * k0) / (2 * Q * x1 + 1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) + 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + Math.Pow(x1, 2) - 2 * k0);
                            a2 = (Math.Pow(x1, 2) * Math.Pow(k0, 2) - 2 * k0 + 1 + 2 * Math.Pow(x1, 2) * k0 - 2 * Q * x1 + Math.Pow(k0, 2) + 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2)) / (2 * Q * x1 + 1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) + 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + Math.Pow(x1, 2) - 2 * k0);
                        }
                        if (_filtro == Filtro.HighShelf)
                        {
                            b0 = (Math.Pow(x2, 2) * Math.Pow(k0, 2) + 2 * Q * x2 - 2 * Math.Pow(x2, 2) * k0 + 1 - 2 * Q * x2 * Math.Pow(k0, 2) + Math.Pow(k0, 2) + Math.Pow(x2, 2) + 2 * k0) / (1 + Math.Pow(x1, 2) + 2 * Q * x1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) - 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + 2 * k0);
                            b1 = (2 - 2 * Math.Pow(x2, 2) * Math.Pow(k0, 2) + 4 * Math.Pow(x2, 2) * k0 + 4 * k0 - 2 * Math.Pow(x2, 2) + 2 * Math.Pow(k0, 2)) / (1 + Math.Pow(x1, 2) + 2 * Q * x1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) - 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + 2 * k0);
                            b2 = (1 + 2 * Q * x2 * Math.Pow(k0, 2) - 2 * Q * x2 + 2 * k0 + Math.Pow(k0, 2) + Math.Pow(x2, 2) - 2 * Math.Pow(x2, 2) * k0 + Math.Pow(x2, 2) * Math.Pow(k0, 2)) / (1 + Math.Pow(x1, 2) + 2 * Q * x1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) - 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + 2 * k0);
                            a0 = 1;
                            a1 = (2 - 2 * Math.Pow(x1, 2) * Math.Pow(k0, 2) + 4 * Math.Pow(x1, 2) * k0 + 2 * Math.Pow(k0, 2) - 2 * Math.Pow(x1, 2) + 4 * k0) / (1 + Math.Pow(x1, 2) + 2 * Q * x1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) - 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + 2 * k0);
                            a2 = (1 - 2 * Math.Pow(x1, 2) * k0 + 2 * k0 + Math.Pow(x1, 2) - 2 * Q * x1 + Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) + 2 * Q * x1 * Math.Pow(k0, 2)) / (1 + Math.Pow(x1, 2) + 2 * Q * x1 - 2 * Q * x1 * Math.Pow(k0, 2) + Math.Pow(x1, 2) * Math.Pow(k0, 2) - 2 * Math.Pow(x1, 2) * k0 + Math.Pow(k0, 2) + 2 * k0);
                        }
                    }
                    break;
            }

            // This order is how Grafica and the AB_Array readers unpack the result.
            ret[0] = a0;
            ret[1] = a1;
            ret[2] = a2;
            ret[3] = b0;
            ret[4] = b1;
            ret[5] = b2;

            return ret;
        }

        /// <summary>
        /// Recomputes every editable band. Row 5 ends up as the full sum once band 4 is done.
        /// </summary>
        public void Grafica(double _fqbase)
        {
            for (int i = 0; i < 5; i++)
                Grafica(i, _fqbase);
        }
        /// <summary>
        /// Rewrites row _subset of datosC with frequency and dB for each axis point. It also stores
        /// the band's coefficients, Q edge frequencies and dot column on its record, and refreshes
        /// the sum row.
        /// </summary>
        public void Grafica(int _subset, double _fqbase)
        {
            //Genera Datos de una determinada Curva
            int Nf = N_punts_const;

            //Dibuja la grafica del DSP!!!
            double[,] abs = new double[7, Nf + 1];
            int sub = _subset;
            int i = 0;
            double a1 = 0, a2 = 0;
            double ss = 0;
            int[] Q_punts = new int[3];

            double[] rc_C;

            // Simulador
            double Fmax = 20000, Fmin = 20d;

            // Only an exact 48000 selects 48 kHz. Every other value, including the 96000 default,
            // uses 96 kHz.
            double Fs = 96000d;
            if (_fqbase == 48000) Fs = 48000d;

            // k is the ratio between neighbouring points: (20000/20)^(1/296) = 10^(3/296) ≈
            // 1.02361. f therefore runs from 20 Hz at i = 0 to 20 kHz at i = 296.
            double k = Math.Pow(10, (Math.Log(Fmax) / Math.Log(10) -
               Math.Log(Fmin) / Math.Log(10)) / (Nf - 1));
            double f = Fmin;


            if (!eq[sub].Bypass)
                rc_C = Calcula_Abs((Filtro)eq[sub].Filter, eq[sub].Gain, eq[sub].Fq, eq[sub].Q, eq[sub].Order, Fs);
            else
                rc_C = Calcula_Abs((Filtro)eq[sub].Filter, eq[sub].Gain, eq[sub].Fq, eq[sub].Q, eq[sub].Order, Fs);

            double a0 = (double)rc_C[0], a1c = (double)rc_C[1], a2c = (double)rc_C[2];
            double b0c = (double)rc_C[3], b1c = (double)rc_C[4], b2c = (double)rc_C[5];

            // 10/ln 10 ≈ 4.343 turns a difference of natural logs of squared magnitudes into dB.
            double b = 10 / Math.Log(10);

            // The coefficients travel with the band record, which is what Calc_Moviment_IncH and
            // Calc_Moviment_IncV pass to cajas.
            eq[sub].AB_Array = rc_C;

            if (eq[sub].Filter == (int)Filtro.PEQ)
            {
                // c_QL and c_QR are the edge frequencies whose product is Fq² and whose difference
                // is Fq / Q. With Fq = 1000 and Q = 1 they are about 618 Hz and 1618 Hz. The Q
                // handles are drawn at these frequencies.
                eq[sub].c_QL = (double)((eq[sub].Fq) * (-1 / ((2 * eq[sub].Q)) + Math.Pow((1 + (Math.Pow((((1 / ((2 * eq[sub].Q))))), 2))), 0.5)));
                eq[sub].c_QR = (double)((eq[sub].Fq) * (1 / ((2 * eq[sub].Q)) + Math.Pow((1 + (Math.Pow((((1 / ((2 * eq[sub].Q))))), 2))), 0.5)));
            }
            for (i = 0; i <= Nf - 1; i++)
            {
                // y is the angular frequency of f, normalised to the sample rate.
                double y = 2 * pi * f / Fs;

                // a1 is |A|², the squared magnitude of the denominator. a2 is |B|², the squared
                // magnitude of the numerator.
                a1 = Math.Pow((a0 + a1c * Math.Cos(y) + a2c * Math.Cos(2 * y)), 2) + Math.Pow((-a1c * Math.Sin(y) - a2c * Math.Sin(2 * y)), 2);
                a2 = Math.Pow((b0c + b1c * Math.Cos(y) + b2c * Math.Cos(2 * y)), 2) + Math.Pow((-b1c * Math.Sin(y) - b2c * Math.Sin(2 * y)), 2);

                // This is 10*log10(|B|²/|A|²), which equals 20*log10|H|, the band's gain in dB at
                // frequency f. For example, |B|²/|A|² = 4 gives about 6.02 dB. A bypassed band is
                // flat, so it adds nothing to the sum.
                abs[sub, i] = eq[sub].Bypass ? 0 : (Math.Log(a2) - Math.Log(a1)) * b;

                datosC[sub, i, 0] = f;
                datosC[sub, i, 1] = abs[sub, i];

                // The sum at point i reads all five band rows. Bands other than this one keep the
                // values from their last Grafica call.
                if (sub < 5)
                {
                    datosC[5, i, 0] = f;
                    datosC[5, i, 1] = datosC[0, i, 1] + datosC[1, i, 1] + datosC[2, i, 1] + datosC[3, i, 1] + datosC[4, i, 1];
                }

                // The test reads the frequency already stored for point i, so c_G ends as the last
                // index whose frequency is at or below Fq. For Fq = 1000 that is 167. Below 20 Hz,
                // c_G is not changed.
                f *= k;
				if(eq[sub].Fq >= datosC[sub,i,0])
									eq[sub].c_G = i;
            }
        }

        [Description("Preset")]
        public int Preset
        {
            get { return m_Preset; }
            set { m_Preset = value; }
        }

        /// <summary>
        /// Setting this does not recompute the curves. They change only on the next Grafica call.
        /// </summary>
        [Description("Fs")]
		public double Fs
		{
			get { return m_Fs; }
			set { m_Fs = value; }
		}

        /// <summary>
        /// Read on the next Paint. The setter does not repaint.
        /// </summary>
        [Description("ModoFull")]
        public bool ModoFull
        {
            get { return m_ModoFull; }
            set { m_ModoFull = value; }
        }

        [Description("EscalaX")]
        public int EscalaX
        {
            get { return m_EscalaX; }
            // Values below 1 are clamped to 1, then the control is resized and repainted.
            set
            {
                int _valor = value;

                if (_valor < 1)
                    _valor = 1;
                m_EscalaX = _valor;
                ReSize();
            }
        }

        [Description("Mode_Image")]
        public bool Mode_Image
        {
            get { return m_Mode_Image; }
            set { m_Mode_Image = value; }
        }
        [Description("Image")]
        public string Image
        {
            get { return m_Image; }
            // Any previous bitmap is disposed first. An empty path or a file that fails to load
            // leaves image null, and image mode then paints only the background fill.
            set
            {
                m_Image = value;
                if (image != null)
                    image.Dispose();

                image = null;
                if (m_Image != "")
                {
                    try
                    {
                        image = (Bitmap)Bitmap.FromFile(m_Image);
                    }
                    catch (Exception)
                    {
                    }

                }
            }
        }
        [Description("EscalaY")]
        public int EscalaY
        {
            get { return m_EscalaY; }
            // Same clamping and resize as EscalaX, for the vertical pixels per dB.
            set
            {
                int _valor = value;

                if (_valor < 1)
                    _valor = 1;
                m_EscalaY = _valor;
                ReSize();
            }
        }

        /// <summary>
        /// Clamps to 20-20000 Hz, then snaps to a step that grows with frequency: 500 Hz above 10
        /// kHz, 100 Hz above 1 kHz, 10 Hz above 100 Hz and 2 Hz above 20 Hz. For example, 1234.5
        /// becomes 1200 and 15260 becomes 15500. vini is not read.
        /// </summary>
        private double Ajustar_Fq_Rango(double vini, double vcons)
        {// limitar frecuencia F entre 20-20000

            if (vcons > 20000)
                vcons = 20000;
            if (vcons < 20)
                vcons = 20;


            if (vcons > 10000)
            {
                vcons /= 500;
                vcons = Math.Round(vcons);
                vcons *= 500;
            }
            else if (vcons > 1000)
            {
                vcons /= 100;
                vcons = Math.Round(vcons);
                vcons *= 100;
            }
            else if (vcons > 100)
            {
                vcons /= 10;
                vcons = Math.Round(vcons);
                vcons *= 10;
            }
            else if (vcons > 20)
            {
                vcons /= 2;
                vcons = Math.Round(vcons);
                vcons *= 2;
            }
            return vcons;
        }
        private void Calc_Moviment_IncH(bool inc, int ind, int x, int delta)
        {
            // Unpacks the code built by Identificar_Marca: the band in the high bits and the
            // handle (0-2) in the low bits.
            int subset = ind >> 4;
            int set = ind & 0x3;
            double fq_A, fq_B;
            double fq_C;

            if (set == 0) //FQcentral
            {
                // For the gain dot, the pixel x is turned into an axis column, clamped to 0-296,
                // and that column's frequency is snapped to a round value. A change is sent only
                // when the snapped frequency differs.
                if (x < 0)
                    x = 0;

                fq_A = eq[subset].Fq;
                x = x / EscalaX;
                if (x > N_punts_const - 1)
                    x = N_punts_const - 1;
                fq_B = datosC[subset, x, 0];

                fq_C = Ajustar_Fq_Rango(fq_A, fq_B);

                if (eq[subset].Fq != fq_C)
                {
                    eq[subset].Fq = fq_C;

                    // The band's id is EQ1 offset by the band index. Frequency, Q and gain
                    // changes all send the whole band record under that id.
                    if (cajas != null) cajas.Control_Vars_Editor(Cajas.idVars.EQ1 + subset, eq[subset]);
                }
            }
            else if (set == 1 || set == 2)
            {
                //Calcula Q en funció de la posició x i la Fq central:
                double xp = Math.Log(20) / Math.Log(10) / 3 * (Right - Left);
                // Since xp equals log10(20)/3 times the width, this reduces to f1 =
                // 20·10^(3x/width). That gives 20 Hz at x = 0 and 20 kHz at the full width.
                double f1 = Math.Pow(10.0, (3 * (x + xp) / (Right - Left)));

                if (f1 > 20000)
                    f1 = 20000;
                if (f1 < 20)
                    f1 = 20;

                double Q, l;
                l = eq[subset].Fq;

                // Inverts the edge-frequency formula from Grafica: Q = Fq·f / |Fq² - f²|. With Fq
                // = 1000 and a mark dragged to 618 Hz this gives Q ≈ 1.0. When f equals Fq, the
                // infinite result becomes 20.
                if (f1 < l)
                    Q = (l * f1) / (Math.Pow(l, 2) - Math.Pow(f1, 2));
                else
                    Q = (l * f1) / (Math.Pow(f1, 2) - Math.Pow(l, 2));
                if (double.IsInfinity(Q))
                    Q = 20;

                // Truncates Q to one decimal, for example 1.37 becomes 1.3, before clamping it to
                // 0.5-20.
                Q = Math.Truncate(Q / 1) * 10 + Math.Truncate((Q - Math.Truncate(Q / 1)) * 10 / 1);
                Q /= 10;

                if (Q < 0.5)
                    Q = 0.5;
                if (Q > 20)
                    Q = 20;

                if (eq[subset].Q != Q)
                {
                    eq[subset].Q = Q;
                    if (cajas != null) cajas.Control_Vars_Editor(Cajas.idVars.EQ1 + subset, eq[subset]);
                }
            }
        }
        private void Calc_Moviment_IncV(bool inc, int ind, int y, int delta)
        {
            int subset = ind >> 4;
            int set = ind & 0x3;

            // Only the gain dot changes gain. The Q marks move only horizontally.
            if (set != 0) //!FQcentral // GUAIN
                return;

            if (y < 0)
                y = 0;
            if (y > this.Height)
                y = this.Height;

            double gain;
            // The arithmetic is integer, so gain moves in 0.25 dB steps at the drawn scale of
            // EscalaY px per dB. It is positive above the middle. With EscalaY 8 and Height 288,
            // y = 128 gives +2 and y = 145 gives 0.
            gain = (y - this.Height / 2) * 4 / m_EscalaY;
            gain *= -0.25;

            // Gain is limited to ±12 dB, even though the grid shows ±18 dB.
            if (gain < -12) gain = -12;
            if (gain > +12) gain = +12;

            if (eq[subset].Gain != gain)
            {
                eq[subset].Gain = gain;

                if (cajas != null) cajas.Control_Vars_Editor(Cajas.idVars.EQ1 + subset, eq[subset]);
            }
        }
        /// <summary>
        /// Checks bx, by against the 6x6 boxes of the non-bypassed bands 0-4 in band order, and the
        /// first hit wins. It returns (band &lt;&lt; 4) | handle, so band 2's right mark gives 34,
        /// or -1 when nothing is hit. It also sets the cursor as a side effect.
        /// </summary>
        private int Identificar_Marca()
        {
            bool trobat = false;
            int ret = -1;
            for (int i = 0; i < 5 && !trobat; i++)
            {
                if (!eq[i].Bypass)
                {
                    for (int j = 0; j < 3 && !trobat; j++)
                    {
                        if (bx >= marcas[i, j, 0] && bx <= marcas[i, j, 0] + 6 && by >= marcas[i, j, 1] && by <= marcas[i, j, 1] + 6)
                        {
                            this.Cursor = System.Windows.Forms.Cursors.Hand;
                            trobat = true;
                            ret = (i << 4) | j;
                        }
                        else
                            this.Cursor = System.Windows.Forms.Cursors.Default;
                    }
                }
            }
            return ret;
        }

        private void Equalizer_MouseDown(object sender, MouseEventArgs e)
        {

            by = e.Y;
            bx = e.X;

            // A drag starts only when the press lands on a handle. setmarca then keeps that handle
            // for the whole drag.
            if (!moure)
            {
                setmarca = Identificar_Marca();
                if (setmarca != -1)
                {
                    moure = true;
                }
            }
        }

        private void DSP_Equalizer_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, it applies the horizontal and then the vertical change to the held
            // handle. It then recomputes only that band's row (plus the sum) at the current Fs and
            // repaints.
            if (moure)
            {
                int deltax, deltay;
                deltax = bx - e.X;
                deltay = by - e.Y;

                by = e.Y;
                bx = e.X;

                Calc_Moviment_IncH(false, setmarca, e.X, deltax);
                Calc_Moviment_IncV(false, setmarca, e.Y, deltay);
                Grafica(setmarca >> 4, Fs);
                Invalidate();


                by = e.Y;
                bx = e.X;
            }
            else
            {
                by = e.Y;
                bx = e.X;
                int pmoure = Identificar_Marca();
                if (pmoure != -1)
                { this.Cursor = System.Windows.Forms.Cursors.Hand; }
                else { this.Cursor = System.Windows.Forms.Cursors.Default; }
            }
        }

        private void Equalizer_MouseUp(object sender, MouseEventArgs e)
        {
            by = e.Y;
            bx = e.X;

            // Ends the drag. Further moves no longer edit the band until a handle is pressed
            // again.
            moure = false;

        }

        private void Equalizer_MouseHover(object sender, EventArgs e)
        {
            // Uses bx and by from the last mouse event, since the hover event carries no position.
            int pmoure = Identificar_Marca();
            if (pmoure != -1)
            { this.Cursor = System.Windows.Forms.Cursors.Hand; }
            else { this.Cursor = System.Windows.Forms.Cursors.Default; }
        }
    }
}
