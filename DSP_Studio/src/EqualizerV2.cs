/*
 * Draws an interactive six-band equalizer response and lets the user drag band handles to change
 * frequency, gain and Q. Calcula_Abs turns each band's settings in eq into biquad coefficients.
 * Grafica then evaluates that biquad's magnitude at 297 log-spaced points from 20 Hz to 20 kHz
 * into datosC, and also rewrites slot 6 as the sum of bands 0–5. The Paint handler draws the grid,
 * the curves and the handles, and records each handle's hit box in marcas. The mouse handlers
 * hit-test those boxes, turn pointer positions back into Fq, Gain or Q, recompute the band and
 * repaint; Grafica(double) also packs the coefficients into fixed-point hex strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DSP_Studio
{
    public partial class EqualizerV2 : UserControl
    {
        /// <summary>
        /// eq[].Filter stores these as plain ints and the code casts both ways, so the numeric
        /// values, not the names, select the branches in Calcula_Abs, Grafica and Paint.
        /// Calcula_Abs has no case for UNUSED, so that value yields a flat passthrough.
        /// </summary>
        public enum Filtro
        {
            OFF = 0,
            PEQ = 1,
            LowShelf = 2,
            HighShelf = 3,
            ButterworthLP = 4,
            ButterworthHP = 5,
            UNUSED = 6,
            AllPass = 7,
            LinkwitzLP = 8,
            LinkwitzHP = 9
        };

        /// <summary>
        /// Set by Set_Globals; while it is null, drag edits still change eq but are not reported
        /// anywhere.
        /// </summary>
        public Cajas cajas;
        public Configuracion config;
        /// <summary>
        /// Seven slots: indexes 0–5 are the editable bands and index 6 is the slot drawn as the
        /// total response. The constructor and Reset fill every slot.
        /// </summary>
        public Cajas.SetEQV2[] eq;
        public Image SnapShot;

        public decimal Limiter;
        public decimal Gain;
        public float Delay_ms;
        public float Delay_mts;
        public int Polarity;
        public int Mute;
        public int BasePreset;


        /// <summary>
        /// Points per curve, one per pixel column at EscalaX 1. Index 0 is 20 Hz and index 296 is
        /// 20 kHz, and each step multiplies the frequency by 10^(3/296), about 1.0236.
        /// </summary>
        public const int N_punts_const = 297;
        /// <summary>
        /// Passed to Grafica by Actualitzar and by the drag handler; curve and coefficient formulas
        /// themselves use a fixed 48 kHz.
        /// </summary>
        private double m_Fs;
        private int m_Preset;
        private bool m_Mode_Image;
        private string m_Image = "";
        private int m_EscalaX;
        private int m_EscalaY;
        private bool m_ModoFull;
        /// <summary>
        /// A 10-digit approximation of π, used by every coefficient and curve formula in place of
        /// Math.PI.
        /// </summary>
        private const double pi = 3.141592654;

        /// <summary>
        /// [slot, point, 0] holds the grid frequency in Hz and [slot, point, 1] the response in dB;
        /// slot 6 holds the sum of slots 0–5.
        /// </summary>
        private double[,,] datosC;
        /// <summary>
        /// True while a handle is being dragged: MouseDown sets it on a hit and MouseUp clears it.
        /// </summary>
        public bool moure = false;
        /// <summary>
        /// Pixel origin of the plot: basex is the x of the 20 Hz point and basey the y of the 0 dB
        /// line.
        /// </summary>
        private int basex, basey;
        /// <summary>
        /// [band, handle, 0/1] is the top-left x/y of a handle's hit box, written during Paint.
        /// Handle 0 is the gain/frequency circle; handles 1 and 2 are the left and right Q crosses.
        /// </summary>
        private int[,,] marcas;
        /// <summary>
        /// Handle being dragged, packed as (band &lt;&lt; 4) | handle, or -1 when the press hit
        /// nothing.
        /// </summary>
        private int setmarca;
        private Bitmap image;
        /// <summary>
        /// Last mouse position (by is the y), read by Identificar_Marca for hit-testing.
        /// </summary>
        private int bx;
        private int by;

        /// <summary>
        /// Builds default settings for all seven slots and computes every curve before the first
        /// paint, so datosC holds data and handles have positions from the start.
        /// </summary>
        public EqualizerV2()
        {
            marcas = new int[6, 3, 2];

            BackColor = Color.FromArgb(0,65,128);

            datosC = new double[7, N_punts_const, 2];
            eq = new Cajas.SetEQV2[7];
            for (int i = 0; i < 7; i++)
            {
                eq[i] = new Cajas.SetEQV2(i);
            }

            m_Preset = 1;

            m_Fs = 48000;
            // Computes each slot's curve; every call also rewrites slot 6 point by point as the
            // sum of slots 0–5, so after slot 6 is computed its own values are replaced by that
            // sum.
            Grafica(0, m_Fs);
            Grafica(1, m_Fs);
            Grafica(2, m_Fs);
            Grafica(3, m_Fs);
            Grafica(4, m_Fs);
            Grafica(5, m_Fs);
            Grafica(6, m_Fs);

            m_Mode_Image = false;
            m_Image="";
            image = null;
            // Full mode, one pixel column per point and 4 px per dB unless the scale properties
            // change later.
            m_ModoFull = true;
            m_EscalaX = 1;
            m_EscalaY = 4;
            // Width gives one column per grid point per EscalaX. Height spans 36 dB at EscalaY px
            // per dB, matching the ±18 dB guides.
            Width = N_punts_const * m_EscalaX;
            Height = 36 * m_EscalaY;

            basex = 0;
            // 0 dB sits at mid-height, for example y = 72 when the height is 144 px.
            basey = Height / 2;
            InitializeComponent();

        }

        /// <summary>
        /// Replaces every slot with fresh default settings, then recomputes and repaints through
        /// Actualitzar.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < 7; i++)
            {
                eq[i] = new Cajas.SetEQV2(i);
            }

            Actualitzar();
        }

        /// <summary>
        /// Recomputes coefficients and hex strings for bands 0–5, then every curve including the
        /// sum slot, and schedules a repaint. It is needed after eq is changed from outside the
        /// mouse handlers, so that curves, handles and AB_Array_String all match the settings.
        /// </summary>
        public void Actualitzar()
        {
            Grafica(m_Fs);
            Grafica(0, m_Fs);
            Grafica(1, m_Fs);
            Grafica(2, m_Fs);
            Grafica(3, m_Fs);
            Grafica(4, m_Fs);
            Grafica(5, m_Fs);
            Grafica(6, m_Fs);
            Invalidate();
        }

        /// <summary>
        /// Stores the shared configuration and the cajas object that receives change notifications
        /// during drags.
        /// </summary>
        public void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
        }

        /// <summary>
        /// Re-derives size and plot origin from the current scales and repaints. Curves keep their
        /// dB values; only the drawing scale changes.
        /// </summary>
        public void ReSize()
        {
            Width = N_punts_const * m_EscalaX;
            Height = 36 * m_EscalaY;
            basex = 0;
            basey = Height / 2;
            Invalidate();
        }

        /// <summary>
        /// Linear search over slot s's grid for the interval [f_i, f_i+1] that contains fc,
        /// returning its lower index. Frequencies below 20 Hz or above 20 kHz fall through to 0.
        /// Example: 1000 Hz lies about 167.6 steps above 20 Hz, so 167 is returned.
        /// </summary>
        private int Buscar_fc(int s, double fc)
        {
            int i;
            for (i = 0; i < N_punts_const; i++)
            {
                // Stops before the last point, since each test also reads index i + 1.
                if (i + 1 >= N_punts_const)
                    break;

                if (fc >= datosC[s, i, 0] && fc <= datosC[s, i + 1, 0])
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// In image mode only the bitmap is drawn. Otherwise full mode draws the frequency and dB
        /// grid and then all seven curves with handles. Compact mode starts at t = 6 on a black
        /// background, so only the summed curve is drawn and no handles appear.
        /// </summary>
        private void DSP_Equalizer_Paint(object sender, PaintEventArgs e)
        {
            int b;
            if (m_Mode_Image)
            {
                // The fill goes first so that a missing bitmap still leaves a solid background.
                e.Graphics.FillRectangle(Brushes.GreenYellow, new Rectangle(0, 0, Width, Height));
                if (image!=null) e.Graphics.DrawImage(image, 0, 0, Width, Height);
                return;
            }

            // A disabled control only gets a grey background; grid and curves are still drawn over
            // it.
            if (!Enabled)
                e.Graphics.FillRectangle(Brushes.DarkGray, new Rectangle(0, 0, Width, Height));
        
            int j, k;
            Pen g;
            Pen q, r;
            
            int u = 0, w;
            Color s;
            int t = 0;
            if (!m_ModoFull)
            {
                t = 6;
            }

            if (!m_ModoFull)
            {
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, Width, Height));
            }
            else
            {
                if (m_ModoFull)
                {
                    // Minor guides at 30–90 Hz, 200–900 Hz and 2–9 kHz are white; major guides at
                    // 100 Hz, 1 kHz and 10 kHz are grey. Each x comes from the grid through
                    // Buscar_fc, so a guide sits on a curve column rather than at the exact
                    // frequency.
                    for (int f = 30; f < 100; f += 10)
                        DrawGuideV(e, 0, f);
                }

                DrawGuideV(e, 1, 100);

                if (m_ModoFull)
                {
                    for (int f = 200; f < 1000; f += 100)
                        DrawGuideV(e, 0, f);
                }

                DrawGuideV(e, 1, 1000);

                if (m_ModoFull)
                {
                    for (int f = 2000; f < 10000; f += 1000)
                        DrawGuideV(e, 0, f);
                }


                DrawGuideV(e, 1, 10000);
                // Horizontal guides every 3 dB from −18 to +18; the 0 dB line uses DarkGray and
                // the rest Gray.
                for (int f = -18; f <= 18; f += 3)
                    DrawGuideH(e, f);
            }

            for (b = t; b < 7; b++)
            {
                // A bypassed slot draws nothing, not even its handle. Bands 0–5 are also skipped
                // when their filter is OFF, while the sum slot (b = 6) is drawn whatever its
                // Filter value.
                if (!eq[b].Bypass)
                {
                    if ((eq[b].Filter != (int)Filtro.OFF)||(b>=6))
                    {
                        switch (b)
                        {
                            case 0:
                                s = Color.FromArgb(255, 255, 128);
                                break;
                            case 1:
                                s = Color.FromArgb(255, 197, 138);
                                break;
                            case 2:
                                s = Color.FromArgb(255, 206, 255);
                                break;
                            case 3:
                                s = Color.FromArgb(198, 255, 255);
                                break;
                            case 4:
                                s = Color.FromArgb(179, 255, 179);
                                break;
                            case 5:
                                s = Color.FromArgb(179, 200, 179);
                                break;
                            default:
                                s = Color.White;
                                break;
                        }
                        // q outlines the handle circle, r (2 px) draws the Q crosses, and g draws
                        // the curve.
                        q = new Pen(s, 1);
                        r = new Pen(s, 2);
                        
                        if (b < 6)
                        {
                            // Band curves are dotted (1 px on, 4 px off) so the solid 3 px sum
                            // curve stands out.
                            float[] dashValues = { 1, 4 };

                            g = new Pen(s, 1);
                            g.DashPattern = dashValues;
                            // Joins the 297 points with 296 segments. Screen y grows downward, so
                            // positive dB is subtracted from the 0 dB baseline.
                            for (j = 0; j < 296; j++)
                            {
                                e.Graphics.DrawLine(g, basex + j * m_EscalaX, basey - (float)datosC[b, j, 1] * m_EscalaY, basex + j * m_EscalaX + m_EscalaX, basey - (float)datosC[b, j+1, 1] * m_EscalaY);
                            }
                        }
                        else
                        {
                            g = new Pen(s, 3);
                            for (j = 0; j < 296; j++)
                            {
                                e.Graphics.DrawLine(g, basex + j * m_EscalaX, basey - (float)datosC[b, j, 1] * m_EscalaY, basex + j * m_EscalaX + m_EscalaX, basey - (float)datosC[b, j + 1, 1] * m_EscalaY);
                            }
                        }

                        if (b < 6)
                        {
                            Brush bl;
                            Font fo;
                            SizeF tam;


                            // The circle is placed at column c_G and at the band's Gain setting,
                            // not at the curve's own value in that column.
                            j = basex + (int)(eq[b].c_G) * m_EscalaX;
                            k = (int)(basey - eq[b].Gain * m_EscalaY);
                            e.Graphics.DrawEllipse(q, j - 5, k - 5, 10, 10);
                            bl = new SolidBrush(s);
                            fo = new Font("Arial", 8);
                            // The label shows the band number counting from 1, centred 20 px above
                            // the circle.
                            string stri = (b + 1).ToString() ?? "";
                            tam = e.Graphics.MeasureString(stri, fo);
                            e.Graphics.DrawString(stri, fo, bl, j - tam.Width / 2, k - 20);

                            // Stores the box's top-left 3 px up and left of the centre;
                            // Identificar_Marca accepts points up to +6, so the box covers about 3
                            // px around the centre.
                            marcas[b, 0, 0] = j - 3;
                            marcas[b, 0, 1] = k - 3;

                            switch ((Filtro)eq[b].Filter)
                            {
                                case Filtro.OFF:
                                case Filtro.PEQ:
                                    // With zero gain no Q crosses are drawn and their boxes in
                                    // marcas are not updated.
                                    if (eq[b].Gain != 0)
                                    {
                                        // c_QL and c_QR are the lower and upper band edges set by
                                        // Grafica, and Buscar_fc maps each to a column. Both
                                        // crosses use the curve height at the left edge column u.
                                        u = Buscar_fc(b, eq[b].c_QL);
                                        j = basex + (int)(u * m_EscalaX);
                                        k = (int)(basey - datosC[b, u, 1] * m_EscalaY);
                                        marcas[b, 1, 0] = j - 3;
                                        marcas[b, 1, 1] = k - 3;
                                        e.Graphics.DrawLine(r, j - 4, k - 4, j + 4, k + 4);
                                        e.Graphics.DrawLine(r, j + 4, k - 4, j - 4, k + 4);
                                        w = Buscar_fc(b, eq[b].c_QR);
                                        j = basex + (int)(w * m_EscalaX);
                                        e.Graphics.DrawLine(r, j - 4, k - 4, j + 4, k + 4);
                                        e.Graphics.DrawLine(r, j + 4, k - 4, j - 4, k + 4);

                                        marcas[b, 2, 0] = j - 3;
                                        marcas[b, 2, 1] = k - 3;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// _pen 0 gives a white minor guide and any other value a grey major one. The column comes
        /// from the sum slot's grid, which has the same frequencies as every band's grid.
        /// </summary>
        private void DrawGuideV(PaintEventArgs e, int _pen, int _col)
        {
            int x;
            Pen p;

            x = basex + Buscar_fc(6, _col) * m_EscalaX;

            if (_pen == 0)
                p = new Pen(Brushes.White, 1);
            else
                p = new Pen(Brushes.Gray, 1);

            p.DashStyle = DashStyle.Dash;
            p.DashOffset = 4;

            e.Graphics.DrawLine(p, x, 0, x, Height);
        }

        private void DrawGuideH(PaintEventArgs e, int _fil)
        {
            Pen p;
            int y;

            if (_fil != 0)
                p = new Pen(Brushes.Gray, 1);
            else
                p = new Pen(Brushes.DarkGray, 1);

            p.DashStyle = DashStyle.Dash;
            p.DashOffset = 4;

            y = basey + _fil * m_EscalaY;

            e.Graphics.DrawLine(p, basex, y, Width, y);
        }

        /// <summary>
        /// Returns six biquad coefficients laid out as a0, a1, a2, b0, b1, b2 for sample rate _fs.
        /// For PEQ, both Butterworth types, AllPass and the shelves, the two feedback terms come
        /// back sign-flipped (−a1, −a2); the Linkwitz types return them unflipped. Grafica undoes
        /// the flip only for the first group. Filter values without a matching case fall back to
        /// the passthrough defaults.
        /// </summary>
        public static double[] Calcula_Abs(Filtro _filtro, double _guain, double _fc, double _q, int _order, double _fs)
        {
            double[] ab = new double[6];
            double m_Np = 300;
            double x = 20000;
            double fs = _fs;
            double guain = _guain;
            double fc = _fc;
            double _f_fq = Math.Log(x) / Math.Log(10.0) - Math.Log(20.0) / Math.Log(10.0);
            double _a_fq = Math.Pow(10, (1.0 / (m_Np - 1)) * _f_fq);
            double q = _q;
            int order = _order;

            // The defaults form a passthrough, with a0 = b0 = 1 and every other term 0. A branch
            // that sets only some terms leaves the rest at these values.
            double q3 = 1;

            double q4 = 0;
            double q5 = 0;

            double q6 = 1;
            double q7 = 0;
            double q8 = 0;
            double freq_sq = 20;


            switch (_filtro)
            {
                case Filtro.OFF:
                    q3 = 1;
                    q4 = 0;
                    q5 = 0;
                    q6 = 1;
                    q7 = 0;
                    q8 = 0;
                    break;

                // Peaking biquad with A = 10^(gain/40) and α = sin(ω0)/(2Q); the other five terms
                // are divided by a0, but ab[0] keeps the raw a0. Example: 6 dB at 1 kHz, Q 1, fs
                // 48 kHz gives ω0 ≈ 0.1309, A ≈ 1.413 and α ≈ 0.0653, so a0 ≈ 1.046 and b0 ≈
                // 1.044. At 0 dB, A = 1 and the filter is flat.
                case Filtro.PEQ:
                    {
                        double _ang_x = (2 * pi) * fc / fs;
                        double _A = Math.Pow(10.0, (guain / 40.0));
                        double _alpha = Math.Sin(_ang_x) / (2.0 * q);

                        q3 = (1 + _alpha / _A);
                        q4 = 2 * Math.Cos(_ang_x) / q3;
                        q5 = -1 * (1 - _alpha / _A) / q3;
                        q6 = (1 + _alpha * _A) / q3;
                        q7 = -1 * (2 * Math.Cos(_ang_x)) / q3;
                        q8 = (1 - _alpha * _A) / q3;
                    }
                    break;
                case Filtro.ButterworthLP:
                case Filtro.ButterworthHP:
                    // First order uses the bilinear transform with prewarping: _y is the analogue
                    // cutoff in rad/s and _y_f the transform constant. Example: at fc = fs/4,
                    // tan(π/4) = 1, so _y_f = _y, which gives b0 = b1 = 0.5 and a1 = 0 for the
                    // low-pass.
                    if (order == 1)
                    {
                        double _y = (2 * pi) * fc;
                        double _y_f = (2 * pi) * fc / Math.Tan(pi * fc / fs);

                        if (_filtro == Filtro.ButterworthLP)//PASO_BAJO
                        {
                            q6 = _y / (_y_f + _y);
                            q7 = _y / (_y_f + _y);
                        }

                        if (_filtro == Filtro.ButterworthHP)//PASO_ALTO
                        {
                            q6 = _y_f / (_y_f + _y);
                            q7 = -1 * _y_f / (_y_f + _y);
                        }

                        q4 = (_y - _y_f) / (_y_f + _y);
                    }
                    // Second order applies the same transform to a Butterworth section with
                    // damping term √2·_y·_y_f. At fc = fs/4 the low-pass gives b ≈ [0.293, 0.586,
                    // 0.293], a1 = 0 and a2 ≈ 0.172. Orders other than 1 or 2 keep the passthrough
                    // values.
                    if (order == 2)//2 ORDEN
                    {
                        double _y = (2 * pi) * fc;
                        double _y_f = (2 * pi) * fc / Math.Tan(pi * fc / fs);

                        if (_filtro == Filtro.ButterworthLP)//PASO_BAJO
                        {
                            q6 = Math.Pow(_y, 2) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                            q7 = 2 * Math.Pow(_y, 2) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                            q8 = Math.Pow(_y, 2) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                        }

                        if (_filtro == Filtro.ButterworthHP)//PASO_ALTO
                        {
                            q6 = Math.Pow(_y_f, 2) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                            q7 = -2 * Math.Pow(_y_f, 2) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                            q8 = Math.Pow(_y_f, 2) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                        }

                        q4 = (2 * Math.Pow(_y, 2) - 2 * Math.Pow(_y_f, 2)) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                        q5 = (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) - Math.Sqrt(2) * _y * _y_f) / (Math.Pow(_y, 2) + Math.Pow(_y_f, 2) + Math.Sqrt(2) * _y * _y_f);
                    }
                    // Flips the feedback terms for every order, including the passthrough case
                    // where both are 0.
                    q4 = -q4;
                    q5 = -q5;
                    break;

                case Filtro.LinkwitzLP:
                case Filtro.LinkwitzHP:
                    {
                        // Same shape as the second-order Butterworth branch, but the damping is
                        // 2·_y·_y_f, so the denominator is (_y + _y_f)². Order is not read here.
                        // At fc = fs/4 the low-pass gives b = [0.25, 0.5, 0.25] with a1 = a2 = 0.
                        double _y = 2 * pi * fc;
                        double _y_f = 2 * pi * fc / Math.Tan(pi * fc / fs);
                        if (_filtro == Filtro.LinkwitzLP)//PASO_BAJO
                        {
                            q6 = Math.Pow(_y, 2) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                            q7 = 2 * Math.Pow(_y, 2) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                            q8 = Math.Pow(_y, 2) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                        }

                        if (_filtro == Filtro.LinkwitzHP)//PASO_ALTO
                        {
                            q6 = Math.Pow(_y_f, 2) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                            q7 = -2 * Math.Pow(_y_f, 2) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                            q8 = Math.Pow(_y_f, 2) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                        }

                        q4 = (-2 * Math.Pow(_y_f, 2) + 2 * Math.Pow(_y, 2)) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                        q5 = (-2 * _y * _y_f + Math.Pow(_y_f, 2) + Math.Pow(_y, 2)) / (Math.Pow(_y_f, 2) + Math.Pow(_y, 2) + 2 * _y * _y_f);
                    }
                    break;

                // Second-order all-pass: the numerator is the denominator reversed, so the
                // magnitude is 0 dB at every frequency and only the phase changes. ab[0] keeps 1 +
                // α, while the other terms are divided by it.
                case Filtro.AllPass:
                    {
                        double _ang_x = (2 * pi) * fc / fs;
                        double _alpha = Math.Sin(_ang_x) / (2.0 * q);
                        double _cos = Math.Cos(_ang_x);

                        q6 = 1 - _alpha;
                        q7 = -2 * _cos;
                        q8 = 1 + _alpha;
                        q3 = 1 + _alpha;
                        q4 = -2 * _cos;
                        q5 = 1 - _alpha;

                        q8 = q8 / q3;
                        q7 = q7 / q3;
                        q6 = q6 / q3;
                        q4 = q4 / q3;
                        q5 = q5 / q3;
                        q4 = -q4;
                        q5 = -q5;
                        Console.WriteLine(q8.ToString() + "/" + q7.ToString() + "/" + q6.ToString() + "/" + q5.ToString() + "/" + q4.ToString() + "/" + q3.ToString() + "/");
                    }
                    break;

                case Filtro.AllPass + 770:
                    if (order == 1)
                    {
                        double _c = (Math.Tan(pi * fc / fs) - 1) / (Math.Tan(pi * fc / fs) + 1);
                        q6 = _c;
                        q7 = 1;
                        q8 = 0;
                        q3 = 1;
                        q4 = _c;
                        q5 = 0;
                    }
                    else
                    {
                        double _bw = fc / q;
                        double _c = (Math.Tan(pi * _bw / fs) - 1) / (Math.Tan(pi * _bw / fs) + 1);
                        double _cos = -Math.Cos((2 * pi) * fc / fs);
                        q6 = -_c;
                        q7 = (1 - _c) * _cos;
                        q8 = 1;
                        q3 = 1;
                        q4 = (1 - _c) * _cos;
                        q5 = -_c;
                    }
                    break;

                // The shelf slope S is 1 for order 2 and 0.5 otherwise. It feeds α =
                // sin(ω0)/2·√((A + 1/A)(1/S − 1) + 2), which for S = 1 reduces to sin(ω0)/√2.
                case Filtro.LowShelf:
                case Filtro.LowShelf + 100000000:
                    if (order == 2)
                    {
                        freq_sq =1;
                    }else
                    {
                        freq_sq = 0.5;
                    }

                    {
                        double _ang_x = (2 * pi) * fc / fs;
                        double _A = Math.Pow(10.0, (guain / 40.0));//A = 10^(dBgain/40)

                        double _alpha = Math.Sin(_ang_x) / 2 * Math.Sqrt((_A + 1 / _A) * (1 / freq_sq - 1) + 2);//alpha = sin(w0)/2 * sqrt( (A + 1/A) * (1/s - 1) + 2 )

                        q6 = _A * (_A + 1 - (_A - 1) * Math.Cos(_ang_x) + 2 * Math.Sqrt(_A) * _alpha);
                        q7 = 2 * _A * (_A - 1 - (_A + 1) * Math.Cos(_ang_x));
                        q8 = _A * (_A + 1 - (_A - 1) * Math.Cos(_ang_x) - 2 * Math.Sqrt(_A) * _alpha);
                        q3 = (_A + 1 + (_A - 1) * Math.Cos(_ang_x) + 2 * Math.Sqrt(_A) * _alpha);
                        q4 = -2 * (_A - 1 + (_A + 1) * Math.Cos(_ang_x));
                        q5 = (_A + 1 + (_A - 1) * Math.Cos(_ang_x) - 2 * Math.Sqrt(_A) * _alpha);

                        // Divides by a0 so ab[0] ends as exactly 1, and flips a1 and a2 in the
                        // same step.
                        double _max = q3;
                        q3 = q3 / _max;
                        q4 = -q4 / _max;
                        q5 = -q5 / _max;
                        q6 = q6 / _max;
                        q7 = q7 / _max;
                        q8 = q8 / _max;
                    }
                    break;

                // Mirrors the low-shelf formulas with the signs of the cosine terms swapped; the
                // slope choice and normalisation are the same.
                case Filtro.HighShelf:
                case Filtro.PEQ + 100000000:
                    if (order == 2)
                    {
                        freq_sq = 1;
                    }
                    else
                    {
                        freq_sq = 0.5;
                    }

                    {
                        double _ang_x = (2 * pi) * fc / fs;
                        double _A = Math.Pow(10.0, (guain / 40.0));//A = 10^(dBgain/40)

                        double _alpha = Math.Sin(_ang_x) / 2 * Math.Sqrt((_A + 1 / _A) * (1 / freq_sq - 1) + 2);//alpha = sin(w0)/2 * sqrt( (A + 1/A) * (1/s - 1) + 2 )

                        q6 = _A * (_A + 1 + (_A - 1) * Math.Cos(_ang_x) + 2 * Math.Sqrt(_A) * _alpha);
                        q7 = -2 * _A * (_A - 1 + (_A + 1) * Math.Cos(_ang_x));
                        q8 = _A * (_A + 1 + (_A - 1) * Math.Cos(_ang_x) - 2 * Math.Sqrt(_A) * _alpha);
                        q3 = (_A + 1 - (_A - 1) * Math.Cos(_ang_x) + 2 * Math.Sqrt(_A) * _alpha);
                        q4 = 2 * (_A - 1 - (_A + 1) * Math.Cos(_ang_x));
                        q5 = (_A + 1 - (_A - 1) * Math.Cos(_ang_x) - 2 * Math.Sqrt(_A) * _alpha);

                        double _max = q3;
                        q3 = q3 / _max;
                        q4 = -q4 / _max;
                        q5 = -q5 / _max;
                        q6 = q6 / _max;
                        q7 = q7 / _max;
                        q8 = q8 / _max;
                    }
                    break;

                case Filtro.OFF + 100000000:
                    {
                        double _A = Math.Pow(10.0, (guain / 40.0));
                        if (order == 1)
                        {
                            if (_A > 1)
                            {
                                q4 = (Math.Tan(pi * fc / fs) - 1) / (Math.Tan(pi * fc / fs) + 1);
                                if (_filtro == Filtro.LowShelf)
                                {
                                    q6 = 1 + (1 + q4) * (_A - 1) / 2;
                                    q7 = q4 + (1 + q4) * (_A - 1) / 2;
                                }

                                if (_filtro == Filtro.HighShelf)
                                {
                                    q6 = 1 + (1 - q4) * (_A - 1) / 2;
                                    q7 = q4 + (q4 - 1) * (_A - 1) / 2;
                                }
                            }
                            else
                            {
                                if (_filtro == Filtro.LowShelf)
                                {
                                    q4 = (Math.Tan(pi * fc / fs) - _A) / (Math.Tan(pi * fc / fs) + _A);
                                    q6 = 1 + (1 + q4) * (_A - 1) / 2;
                                    q7 = q4 + (1 + q4) * (_A - 1) / 2;
                                }

                                if (_filtro == Filtro.HighShelf)
                                {
                                    q4 = (_A * Math.Tan(pi * fc / fs) - 1) / (_A * Math.Tan(pi * fc / fs) + 1);

                                    q6 = 1 + (1 - q4) * (_A - 1) / 2;
                                    q7 = q4 + (q4 - 1) * (_A - 1) / 2;
                                }
                            }
                            q8 = 0;
                            q5 = 0;
                        }

                        if ((order == 2) && (_A != 1))
                        {
                            double sqrt2 = Math.Sqrt(2) / 2;
                            double g_fc_fs = fc / fs;
                            double beta = 0;

                            if ((_A > 0.5) & (_A < 2))
                            {
                                freq_sq = Math.Sqrt(_A);
                            }
                            else if (_A > 1)
                            {
                                freq_sq = _A / Math.Sqrt(2);
                            }
                            else
                            {
                                freq_sq = _A * Math.Sqrt(2);
                            }

                            beta = Math.Pow((Math.Pow(freq_sq, 2) - 1) / (Math.Pow(_A, 2) - Math.Pow(freq_sq, 2)), 0.25);
                            double gamma = Math.Sqrt(_A) * beta;
                            double g = Math.Tan(pi * (g_fc_fs - 0.25));
                            double denom = 0;
                            if (_filtro == Filtro.LowShelf)
                            {
                                denom = 2 * sqrt2 * beta + 1 - 2 * sqrt2 * beta * Math.Pow(g, 2) + Math.Pow(beta, 2) * Math.Pow(g, 2) + 2 * Math.Pow(beta, 2) * g + Math.Pow(g, 2) + Math.Pow(beta, 2) - 2 * g;
                                q6 = -1 * (-1 - Math.Pow(gamma, 2) * Math.Pow(g, 2) - Math.Pow(g, 2) - 2 * Math.Pow(gamma, 2) * g - Math.Pow(gamma, 2) - 2 * sqrt2 * gamma + 2 * sqrt2 * gamma * Math.Pow(g, 2) + 2 * g) / denom;
                                q7 = -(2 - 4 * g - 4 * Math.Pow(gamma, 2) * g - 2 * Math.Pow(gamma, 2) * Math.Pow(g, 2) - 2 * Math.Pow(gamma, 2) + 2 * Math.Pow(g, 2)) / denom;
                                q8 = (1 + 2 * sqrt2 * gamma * Math.Pow(g, 2) - 2 * g + Math.Pow(gamma, 2) - 2 * sqrt2 * gamma + 2 * Math.Pow(gamma, 2) * g + Math.Pow(g, 2) + Math.Pow(gamma, 2) * Math.Pow(g, 2)) / denom;
                                q3 = 1;
                                q4 = (-2 + 2 * Math.Pow(beta, 2) * Math.Pow(g, 2) + 4 * Math.Pow(beta, 2) * g - 2 * Math.Pow(g, 2) + 2 * Math.Pow(beta, 2) + 4 * g) / denom;
                                q5 = (Math.Pow(beta, 2) * Math.Pow(g, 2) - 2 * g + 1 + 2 * Math.Pow(beta, 2) * g - 2 * sqrt2 * beta + Math.Pow(g, 2) + 2 * sqrt2 * beta * Math.Pow(g, 2) + Math.Pow(beta, 2)) / denom;
                            }

                            if (_filtro == Filtro.HighShelf)
                            {
                                denom = 1 + Math.Pow(beta, 2) + 2 * sqrt2 * beta - 2 * sqrt2 * beta * Math.Pow(g, 2) + Math.Pow(beta, 2) * Math.Pow(g, 2) - 2 * Math.Pow(beta, 2) * g + Math.Pow(g, 2) + 2 * g;
                                q6 = (Math.Pow(gamma, 2) * Math.Pow(g, 2) + 2 * sqrt2 * gamma - 2 * Math.Pow(gamma, 2) * (g) + 1 - 2 * sqrt2 * gamma * Math.Pow(g, 2) + Math.Pow(g, 2) + Math.Pow(gamma, 2) + 2 * (g)) / denom;
                                q7 = (2 - 2 * Math.Pow(gamma, 2) * Math.Pow(g, 2) + 4 * Math.Pow(gamma, 2) * (g) + 4 * (g) - 2 * Math.Pow(gamma, 2) + 2 * Math.Pow(g, 2)) / denom;
                                q8 = (1 + 2 * sqrt2 * gamma * Math.Pow(g, 2) - 2 * sqrt2 * gamma + 2 * (g) + Math.Pow(g, 2) + Math.Pow(gamma, 2) - 2 * Math.Pow(gamma, 2) * (g) + Math.Pow(gamma, 2) * Math.Pow(g, 2)) / denom;
                                q3 = 1;
                                q4 = (2 - 2 * Math.Pow(beta, 2) * Math.Pow(g, 2) + 4 * Math.Pow(beta, 2) * (g) + 2 * Math.Pow(g, 2) - 2 * Math.Pow(beta, 2) + 4 * (g)) / denom;
                                q5 = (1 - 2 * Math.Pow(beta, 2) * (g) + 2 * (g) + Math.Pow(beta, 2) - 2 * sqrt2 * beta + Math.Pow(g, 2) + Math.Pow(beta, 2) * Math.Pow(g, 2) + 2 * sqrt2 * beta * Math.Pow(g, 2)) / denom;
                            }
                        }
                    }
                    break;
            }

            // Output order is the a terms in ab[0..2], then the b terms in ab[3..5]. Grafica and
            // the hex packing both index into this layout.
            ab[0] = q3;
            ab[1] = q4;
            ab[2] = q5;
            ab[3] = q6;
            ab[4] = q7;
            ab[5] = q8;
            

            return ab;
        }

        /// <summary>
        /// Rounds to the nearest int, with halves going to the even integer, and prints hex with at
        /// least four digits. Negative values print as eight-digit two's complement, so −1 becomes
        /// FFFFFFFF. Values outside the Int32 range make Convert.ToInt32 throw OverflowException.
        /// </summary>
        public static string DecToHex(double _v)
        {
            int i = Convert.ToInt32(_v);
            return (string.Format("{0:X4}", i));
        }

        /// <summary>
        /// Recomputes curves and coefficients for bands 0–5 without repainting or rebuilding the
        /// hex strings.
        /// </summary>
        public void Calc()
        {
            for (int i = 0; i < 6; i++)
            {
                Grafica(i, 48000);
            }
        }

        /// <summary>
        /// Recomputes bands 0–5, then packs each band's coefficients as fixed point scaled by 2^24:
        /// 1.0 becomes 01000000 and 0.5 becomes 00800000.
        /// </summary>
        public void Grafica(double _fqbase)
        {
            int i;
            for (i = 0; i < 6; i++)
            {
                Grafica(i, _fqbase);
            }

            for (i = 0; i < 6; i++)
            {
                string v1_Hex = DecToHex(eq[i].AB_Array[1] * Math.Pow(2, 24));
                string v2_Hex = DecToHex(eq[i].AB_Array[2] * Math.Pow(2, 24));
                string v3_Hex = DecToHex(eq[i].AB_Array[3] * Math.Pow(2, 24));
                string v4_Hex = DecToHex(eq[i].AB_Array[4] * Math.Pow(2, 24));
                string v5_Hex = DecToHex(eq[i].AB_Array[5] * Math.Pow(2, 24));

                // The order is b2, b1, b0, a2, a1 (ab[5] down to ab[1]), with a0 left out. a1 and
                // a2 carry whatever sign Calcula_Abs returned for that filter type. Negative
                // values are already eight digits, so PadLeft leaves them unchanged.
                eq[i].AB_Array_String = string.Format("{0},{1},{2},{3},{4}", v5_Hex.PadLeft(8, '0'), v4_Hex.PadLeft(8, '0'), v3_Hex.PadLeft(8, '0'), v2_Hex.PadLeft(8, '0'), v1_Hex.PadLeft(8, '0'));
            }
        }

        /// <summary>
        /// Computes one slot's coefficients into AB_Array and fills datosC for that slot with the
        /// response in dB at each of the 297 grid frequencies; a bypassed slot gets 0 dB
        /// everywhere. It also sets c_G, the column of Fq, and for PEQ and OFF bands the edge
        /// frequencies c_QL and c_QR.
        /// </summary>
        public void Grafica(int _subset, double _fqbase)
        {
            int i;
            int n = N_punts_const;
            double[,] module = new double[7, N_punts_const + 1];

            int sub = _subset;
            double num_real;
            double num_img;

            int[] datosQ = new int[3];//0-Bell 1-PL 2-PH

            double[] arrAB;
            double x = 20000;
            double k = 20;
            // Curves are evaluated at this fixed 48 kHz rate.
            double fs = 48000;
            double m_Np = N_punts_const;
            // _a_fq is the ratio between neighbouring points, 10^(3/296) ≈ 1.0236, so point 296
            // lands on 20 kHz.
            double _f_fq = Math.Log(x) / Math.Log(10.0) - Math.Log(k) / Math.Log(10.0);
            double _a_fq = Math.Pow(10, (1.0 / (m_Np - 1)) * _f_fq);

            double q;
            double f_fq = k;

            // Coefficients are computed the same way whether or not the band is bypassed. A
            // bypassed band's curve is flat, so it adds nothing to the sum.
            if (!eq[sub].Bypass)
            {
                arrAB = Calcula_Abs((Filtro)eq[sub].Filter, eq[sub].Gain, eq[sub].Fq, eq[sub].Q, eq[sub].Order, fs);
            }
            else
            {
                arrAB = Calcula_Abs((Filtro)eq[sub].Filter, eq[sub].Gain, eq[sub].Fq, eq[sub].Q, eq[sub].Order, fs);
            }


            double y_fq = arrAB[0];
            double y1 = arrAB[1];
            double y2 = arrAB[2];
            double y3 = arrAB[3];
            double y4 = arrAB[4];
            double y5 = arrAB[5];
            double _alpha_dB = 10.0 / Math.Log(10.0);
            eq[sub].AB_Array = arrAB;

            if ((eq[sub].Filter == (int)Filtro.PEQ) || (eq[sub].Filter == (int)Filtro.OFF))
            {
                // Band edges of the peaking filter: c_QL · c_QR = Fq² and c_QR − c_QL = Fq/Q.
                // Example: Fq 1000 Hz with Q 1 gives about 618 Hz and 1618 Hz.
                eq[sub].c_QL = (double)(eq[sub].Fq * (-1 / (2 * eq[sub].Q) + Math.Pow(1 + Math.Pow(1 / (2 * eq[sub].Q), 2), 0.5)));
                eq[sub].c_QR = (double)(eq[sub].Fq * (1 / (2 * eq[sub].Q) + Math.Pow(1 + Math.Pow(1 / (2 * eq[sub].Q), 2), 0.5)));

                // Undoes the sign flip from Calcula_Abs and forces a0 to 1, restoring the
                // denominator 1 + a1·z⁻¹ + a2·z⁻²; Linkwitz coefficients are used as returned.
                y_fq = 1;
                y1 = -y1;
                y2 = -y2;
            }
            if ((eq[sub].Filter == (int)Filtro.LowShelf) ||
                (eq[sub].Filter == (int)Filtro.HighShelf) ||
                (eq[sub].Filter == (int)Filtro.ButterworthLP) ||
                (eq[sub].Filter == (int)Filtro.ButterworthHP) ||
                (eq[sub].Filter == (int)Filtro.AllPass))
            {
                y_fq = 1;
                y1 = -y1;
                y2 = -y2;
            }


            for (i = 0; i <= n - 1; i++)
            {
                // ω = 2π·f/fs for this point. num_real gets |a0 + a1·e^(−jω) + a2·e^(−2jω)|², and
                // num_img the same quantity for b0..b2.
                q = 2 * pi * f_fq / fs;
                num_real = Math.Pow(y_fq + y1 * Math.Cos(q) + y2 * Math.Cos(2 * q), 2) + Math.Pow(-y1 * Math.Sin(q) - y2 * Math.Sin(2 * q), 2);
                num_img = Math.Pow(y3 + y4 * Math.Cos(q) + y5 * Math.Cos(2 * q), 2) + Math.Pow(-y4 * Math.Sin(q) - y5 * Math.Sin(2 * q), 2);
                // Multiplying by 10/ln 10 turns the log ratio of squared magnitudes into
                // 20·log10|H| in dB. Example: a passthrough gives 1/1, which is 0 dB.
                module[sub, i] = eq[sub].Bypass ? 0 : (Math.Log(num_img) - Math.Log(num_real)) * _alpha_dB;
                datosC[sub, i, 0] = f_fq;
                datosC[sub, i, 1] = module[sub, i];

                // Every call rewrites slot 6 as the sum of whatever slots 0–5 last stored. One
                // band can therefore be recomputed alone and the total curve still stays current.
                if (sub < 7)
                {
                    datosC[6, i, 0] = f_fq;
                    datosC[6, i, 1] = datosC[0, i, 1] + datosC[1, i, 1] + datosC[2, i, 1] + datosC[3, i, 1] + datosC[4, i, 1] + datosC[5, i, 1];
                }
                f_fq = f_fq * _a_fq;
                // c_G ends as the last column whose frequency is at or below Fq, for example 167
                // for 1000 Hz; Paint draws the handle circle there.
                if (eq[sub].Fq >= datosC[sub, i, 0])
                    eq[sub].c_G = i;
            }
        }

        /// <summary>
        /// Refreshes only AB_Array for bands 0–5 at 48 kHz. Curves, c_G, band edges and hex strings
        /// keep their previous values.
        /// </summary>
        public void Grafica_Only_Calc()
        {
            double fs = 48000;

            for (int sub = 0; sub < 6; sub++)
            {
                eq[sub].AB_Array = Calcula_Abs((Filtro)eq[sub].Filter, eq[sub].Gain, eq[sub].Fq, eq[sub].Q, eq[sub].Order, fs);
            }

        }


        [DescriptionAttribute("Preset")]
        public int Preset
        {
            get { return m_Preset; }
            set
            {
                m_Preset = value;
            }
        }

        /// <summary>
        /// Setting Fs recomputes nothing; the new value is only passed on at the next Actualitzar
        /// or drag.
        /// </summary>
        [DescriptionAttribute("Fs")]
        public double Fs
        {
            get { return m_Fs; }
            set
            {
                m_Fs = value;
            }
        }

        /// <summary>
        /// Takes effect at the next paint, because the setter does not invalidate the control.
        /// </summary>
        [DescriptionAttribute("ModoFull")]
        public bool ModoFull
        {
            get { return m_ModoFull; }
            set
            {
                m_ModoFull = value;
            }
        }

        /// <summary>
        /// Negative values become 1 and the control is resized at once. Mouse x positions are
        /// divided by this scale to find a grid column.
        /// </summary>
        [DescriptionAttribute("EscalaX")]
        public int EscalaX
        {
            get { return m_EscalaX; }
            set
            {
                int v = value;
                if (v < 0) v = 1;
                m_EscalaX = v;
                ReSize();
            }
        }

        /// <summary>
        /// When true, Paint shows only the Image bitmap, stretched over a GreenYellow fill.
        /// </summary>
        [DescriptionAttribute("Mode_Image")]
        public bool Mode_Image
        {
            get { return m_Mode_Image; }
            set
            {
                m_Mode_Image = value;
            }
        }

        /// <summary>
        /// Setting a path disposes the previous bitmap, then tries to load the new file. An empty
        /// path or a failed load leaves no bitmap, so image mode shows only the fill, while the
        /// getter still returns the path.
        /// </summary>
        [DescriptionAttribute("Image")]
        public string Image
        {
            get { return m_Image; }
            set
            {
                m_Image = value;
                if (image != null) image.Dispose();
                image = null;
                if (m_Image != "")
                {
                    try
                    {
                        image = (Bitmap)System.Drawing.Image.FromFile(m_Image);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Pixels per dB. Negative values become 1, and the resize moves the 0 dB line to the new
        /// mid-height.
        /// </summary>
        [DescriptionAttribute("EscalaY")]
        public int EscalaY
        {
            get { return m_EscalaY; }
            set
            {
                int v = value;
                if (v < 0) v = 1;
                m_EscalaY = v;
                ReSize();
            }
        }


        /// <summary>
        /// Clamps to 20 Hz–20 kHz and snaps to a step that grows with frequency: 500 Hz above 10
        /// kHz, 100 Hz above 1 kHz, 10 Hz above 100 Hz and 2 Hz above 20 Hz. Math.Round sends
        /// halves to even, so 1234 Hz becomes 1200 and 125 Hz becomes 120.
        /// </summary>
        private double Ajustar_Fq_Rango(double vini, double vcons)
        {
            if (vcons > 20000)
                vcons = 20000;
            if (vcons < 20)
                vcons = 20;

            if (vcons > 10000)
            {
                vcons = vcons / 500;
                vcons = Math.Round(vcons);
                vcons = vcons * 500;
            }
            else if (vcons > 1000)
            {
                vcons = vcons / 100;
                vcons = Math.Round(vcons);
                vcons = vcons * 100;
            }
            else if (vcons > 100)
            {
                vcons = vcons / 10;
                vcons = Math.Round(vcons);
                vcons = vcons * 10;
            }
            else if (vcons > 20)
            {
                vcons = vcons / 2;
                vcons = Math.Round(vcons);
                vcons = vcons * 2;
            }
            return vcons;
        }

        /// <summary>
        /// Horizontal drag: handle 0 moves the band's centre frequency, and handles 1 and 2 set Q
        /// from the frequency under the pointer. ind is decoded as band = ind &gt;&gt; 4 and handle
        /// = ind &amp; 3. cajas is notified only when the value actually changes.
        /// </summary>
        private void Calc_Moviment_IncH(bool inc, int ind, int x, int delta)
        {
            int i = ind >> 4;
            int j = ind & 3;

            if (j == 0)
            {
                if (x < 0) x = 0;

                var ddf = eq[i].Fq;

                // Converts pixel x to a grid column, clamped to the last column 296, then reads
                // the frequency from the band's own grid before snapping it.
                x = x / this.EscalaX;
                if (x > 296) x = 296;

                var FRQ = datosC[i, x, 0];
                FRQ = Ajustar_Fq_Rango(ddf, FRQ);
                if (eq[i].Fq != FRQ)
                {
                    eq[i].Fq = FRQ;
                    if (cajas != null)
                        cajas.Control_Vars_EditorV2(Cajas.idVars.EQ, this);
                }

            }
            else if ((j == 1) || (j == 2))
            {
                double offset = Math.Log(20.0) / Math.Log(10.0) / 3 * (this.Right - this.Left);
                // Maps three decades across the control width: 20 Hz at x = 0 and 20 kHz at the
                // right edge.
                double frq = Math.Pow(10.0, 3 * (x + offset) / (this.Right - this.Left));
                if (frq > 20000) frq = 20000;
                if (frq < 20) frq = 20;

                double nuevoq;
                double fcenter = eq[i].Fq;
                // Inverts the band-edge formula: for an edge frequency f, Q = Fq·f/|Fq² − f²|.
                // Example: Fq 1000 Hz with the pointer at 1618 Hz gives Q ≈ 1.00005 before
                // truncation.
                if (frq < fcenter)
                    nuevoq = fcenter * frq / (Math.Pow(fcenter, 2) - Math.Pow(frq, 2));
                else
                    nuevoq = fcenter * frq / (Math.Pow(frq, 2) - Math.Pow(fcenter, 2));

                // Keeps one decimal by truncating rather than rounding, so 2.47 becomes 2.4.
                nuevoq = Math.Truncate(nuevoq) * 10 + Math.Truncate((nuevoq - Math.Truncate(nuevoq)) * 10);
                nuevoq = nuevoq / 10;
                // Q is limited to the range 0.5–20.
                if (nuevoq < 0.5) nuevoq = 0.5;
                if (nuevoq > 20) nuevoq = 20;
                if (eq[i].Q != nuevoq)
                {
                    eq[i].Q = nuevoq;

                    if (cajas != null)
                        cajas.Control_Vars_EditorV2(Cajas.idVars.EQ, this);
                }
            }
        }

        /// <summary>
        /// Vertical drag: only handle 0 changes the gain, so the Q handles ignore vertical
        /// movement. cajas is notified only when the gain changes.
        /// </summary>
        private void Calc_Moviment_IncV(bool inc, int ind, int y, int delta)
        {
            int i, j;
            i = ind >> 4;
            j = ind & 3;

            if (j == 0) //subindex 0?
            {
                // The pointer y is clamped to the control. The integer division in the formula
                // below truncates toward zero before the 0.25 dB step is applied, so at EscalaY 8,
                // 3 px above centre gives only 0.25 dB.
                if (y < 0) y = 0;
                if (y > Height) y = Height;

                // Gain moves in 0.25 dB steps at the drawn scale of EscalaY px per dB: at EscalaY
                // 8, a point 16 px above the centre gives +2 dB. The result is clamped to ±12 dB.
                double nuevog = ((y - Height / 2) * 4 / m_EscalaY * -0.25);
                if (nuevog < -12) nuevog = -12;
                if (nuevog > 12) nuevog = 12;

                if (eq[i].Gain != nuevog)
                {
                    try
                    {
                        eq[i].Gain = nuevog;
                    }
                    catch
                    {

                    }

                    if (cajas != null)
                        cajas.Control_Vars_EditorV2(Cajas.idVars.EQ, this);
                }
            }
        }

        /// <summary>
        /// Hit-tests the last mouse position against the three boxes of each non-bypassed band and
        /// returns the first match as (band &lt;&lt; 4) | handle, or -1. Bands are checked 0–5 and
        /// handles 0–2, so overlapping handles resolve to the lower band and handle. The cursor is
        /// set as a side effect.
        /// </summary>
        private int Identificar_Marca()
        {
            int i, j;
            bool b = false;
            int _setmarca = -1;

            for (i = 0; ((i < 6)&&(b!=true)); i++)
            {
                if (!eq[i].Bypass)
                {
                    for (j = 0; ((j < 3)&&(b!=true)); j++)
                    {
                        // The box runs from the stored corner to corner + 6 inclusive, 7 px in
                        // each direction.
                        if ((bx >= marcas[i, j, 0]) && (bx <= marcas[i, j, 0] + 6) && (by >= marcas[i, j, 1]) && (by <= marcas[i, j, 1] + 6))
                        {
                            Cursor = Cursors.Hand;
                            b = true;
                            _setmarca = (i << 4) | j;
                        }
                        else
                        {
                            Cursor = Cursors.Default;
                        }
                    }
                }
            }

            return _setmarca;
        }

        /// <summary>
        /// A drag starts only when the press lands on a handle. setmarca stays fixed for the whole
        /// drag, so the pointer can leave the handle's box without losing it.
        /// </summary>
        private void Equalizer_MouseDown(object sender, MouseEventArgs e)
        {
            by = e.Y;
            bx = e.X;

            if (!moure)
            {
                setmarca = Identificar_Marca();
                if (setmarca != -1)
                {
                    moure = true;
                }
            }
        }

        /// <summary>
        /// While dragging, applies the horizontal and then the vertical edit for the held handle,
        /// recomputes that band and repaints, which also moves its hit boxes. Otherwise it only
        /// updates the hover cursor.
        /// </summary>
        private void DSP_Equalizer_MouseMove(object sender, MouseEventArgs e)
        {
            int c, d;

            if (moure)
            {
                c = bx - e.X;
                d = by - e.Y;

                by = e.Y;
                bx = e.X;

                Calc_Moviment_IncH(false, setmarca, e.X, c);
                Calc_Moviment_IncV(false, setmarca, e.Y, d);
                // setmarca >> 4 is the band index. Grafica runs after both edits so the curve and
                // the sum reflect the new Fq, Q and Gain together.
                Grafica(setmarca>>4, Fs);
                Invalidate();

                by = e.Y;
                bx = e.X;
            }
            else
            {
                by = e.Y;
                bx = e.X;
                if (Identificar_Marca()!= -1)
                {
                    Cursor = Cursors.Hand;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Ends any drag; the settings keep the values from the last move.
        /// </summary>
        private void Equalizer_MouseUp(object sender, MouseEventArgs e)
        {
            by = e.Y;
            bx = e.X;
            moure = false;
        }

        /// <summary>
        /// A hover event carries no coordinates, so this uses the position stored by the last mouse
        /// event.
        /// </summary>
        private void Equalizer_MouseHover(object sender, EventArgs e)
        {
            if (Identificar_Marca() != -1)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
