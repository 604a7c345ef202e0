/*
 * Draws a custom title bar with a logo, the file name and minimize, maximize/restore and close
 * buttons, and turns mouse presses on it into actions on the owning MainForm. SetParent must be
 * called before the control is painted or clicked, because the paint and mouse handlers reach
 * mainForm. The mouse handlers store the pointer in cX and cY, MouseOverICO turns that into
 * per-button hover flags, and the Paint handler draws the hover image for any flagged button. A
 * left press on the caption area sets moure, and MouseMove then shifts the form until MouseUp
 * clears it.
 */
using DSP_Studio.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DSP_Studio
{
	public class MainMenu : UserControl
	{
		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		/// <summary>
		/// Hover flags for close, maximize/restore and minimize in that order; a hovered button
		/// holds 1, 2 or 4, so the sum of the three names the button.
		/// </summary>
		private int[] mOverICO;

		/// <summary>
		/// Sum of the hover flags at the last check; starting at -1 means the first check always
		/// repaints, since a real sum is between 0 and 4.
		/// </summary>
		private int uICO = -1;

		private int cX;

		private int cY;

		private int cC;

		/// <summary>
		/// Set while a caption drag is in progress; basex and basey hold the grab point in control
		/// coordinates.
		/// </summary>
		private bool moure;

		private int basex;

		private int basey;

		private MainForm mainForm;

		/// <summary>
		/// Win32 values for the non-client left-button-down message and the caption hit-test
		/// result.
		/// </summary>
		public const int WM_NCLBUTTONDOWN = 161;

		public const int HT_CAPTION = 2;

		public string Titulo;

		private IContainer components = null;

		public MainMenu()
		{
			this.InitializeComponent();
			this.mOverICO = new int[3];
			this.mOverICO[0] = (this.mOverICO[1] = (this.mOverICO[2] = -1));
		}

		public void SetParent(MainForm _main)
		{
			this.mainForm = _main;
		}

		private void MainMenu_Paint(object sender, PaintEventArgs e)
		{
			// The gradient covers the top half plus 5 rows: at the designed height of 77 that is a
			// 43-row band, rows 0 to 42.
			Rectangle rect = new Rectangle(0, 0, base.Width, base.Height / 2 + 5);
			Brush brush = new LinearGradientBrush(rect, Color.FromArgb(128, 128, 128), Color.FromArgb(0, 0, 0), LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(brush, rect);
			Font font = new Font("Arial", 10f);
			SolidBrush solidBrush = new SolidBrush(Color.Gray);
			string fileName = System.IO.Path.GetFileName(this.Titulo);
			// The full title is drawn in yellow, then the file name alone is drawn in white at the
			// same spot, so only the suffix stays yellow.
			e.Graphics.DrawString(fileName + " - DSP Studio 3.1 ®", font, new SolidBrush(Color.Yellow), 87f, 14f);
			e.Graphics.DrawString(fileName, font, new SolidBrush(Color.White), 87f, 14f);
			if (this.mainForm.config.Manufacturer == 0)
			{
				e.Graphics.DrawImage(Resources.Logo, 0, 0, 77, 77);
			}
			else
			{
				e.Graphics.DrawImage(Resources.LogoTO, 0, 0, 77, 77);
			}
			// Buttons sit 32 pixels apart, measured from the right edge, at the same offsets that
			// MouseDown and MouseOverICO test.
			e.Graphics.DrawImageUnscaled((this.mOverICO[2] > 0) ? Resources.Minimize_over : Resources.Minimize, base.Width - 32 - 32 - 32, 4);
			if (this.mainForm != null && this.mainForm.WindowState == FormWindowState.Maximized)
			{
				e.Graphics.DrawImageUnscaled((this.mOverICO[1] > 0) ? Resources.Restore_over : Resources.Restore, base.Width - 32 - 32, 4);
			}
			else
			{
				e.Graphics.DrawImageUnscaled((this.mOverICO[1] > 0) ? Resources.Maximize_over : Resources.Maximize, base.Width - 32 - 32, 4);
			}
			e.Graphics.DrawImageUnscaled((this.mOverICO[0] > 0) ? Resources.Close_over : Resources.Close, base.Width - 32, 4);
		}

		private void MainMenu_MouseDown(object sender, MouseEventArgs e)
		{
			this.cX = e.X;
			this.cY = e.Y;
			this.cC = e.Clicks;
			// There is no return here, so a press at x 33 to 76 in the top 28 rows also reaches
			// the caption handling below.
			if (e.X < 77)
			{
				this.mainForm.winMenu_Click();
				this.Invalidate();
			}
			if (e.Y < 28)
			{
				// Button strip: with Width 512, x from 481 up closes, 449 to 480 toggles maximize,
				// and 417 to 448 minimizes.
				if (e.X > base.Width - 96)
				{
					if (e.X > base.Width - 32)
					{
						this.mainForm.Close();
						return;
					}
					if (e.X > base.Width - 64)
					{
						if (this.mainForm.WindowState == FormWindowState.Normal)
						{
							this.mainForm.WindowState = FormWindowState.Maximized;
							return;
						}
						this.mainForm.WindowState = FormWindowState.Normal;
						return;
					}
					else if (e.X > base.Width - 96)
					{
						this.mainForm.WindowState = FormWindowState.Minimized;
						return;
					}
				}
				else if (e.X > 32 && e.X < base.Width - 96 && e.Button == MouseButtons.Left)
				{
					// A double click on the caption toggles between normal and maximized, as the
					// maximize button does.
					if (e.Clicks == 2)
					{
						if (this.mainForm.WindowState == FormWindowState.Normal)
						{
							this.mainForm.WindowState = FormWindowState.Maximized;
							return;
						}
						this.mainForm.WindowState = FormWindowState.Normal;
						return;
					}
					else
					{
						// The window follows the cursor while the button is held (MouseMove), as
						// wizOpen does; user32's caption move is not there on Mono.
						this.moure = true;
						this.basex = e.X;
						this.basey = e.Y;
					}
				}
			}
		}

		private void MouseOverICO()
		{
			this.mOverICO[0] = 0;
			this.mOverICO[1] = 0;
			this.mOverICO[2] = 0;
			// Uses the same hit regions as MouseDown, applied to the last pointer position stored
			// by the mouse handlers.
			if (this.cY < 28 && this.cX > base.Width - 96)
			{
				if (this.cX > base.Width - 32)
				{
					this.mOverICO[0] = 1;
				}
				else if (this.cX > base.Width - 64)
				{
					this.mOverICO[1] = 2;
				}
				else if (this.cX > base.Width - 96)
				{
					this.mOverICO[2] = 4;
				}
				else
				{
					this.mOverICO[2] = 0;
				}
			}
			// Repaint only when the hovered button changes, for example when moving from close
			// (sum 1) to minimize (sum 4).
			if (this.mOverICO[0] + this.mOverICO[1] + this.mOverICO[2] != this.uICO)
			{
				this.Invalidate();
			}
			this.uICO = this.mOverICO[0] + this.mOverICO[1] + this.mOverICO[2];
		}

		private void MainMenu_MouseEnter(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		private void MainMenu_MouseHover(object sender, EventArgs e)
		{
			this.MouseOverICO();
			this.Invalidate();
		}

		private void MainMenu_MouseLeave(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		private void MainMenu_MouseMove(object sender, MouseEventArgs e)
		{
			this.cX = e.X;
			this.cY = e.Y;
			if (this.moure && e.Button == MouseButtons.Left)
			{
				// Shifting the form by the offset from the grab point also moves this control, so
				// the pointer returns to about basex: a press at x 200 and a move to 210 adds 10
				// to Left.
				this.mainForm.Left -= this.basex - e.X;
				this.mainForm.Top -= this.basey - e.Y;
			}
			this.MouseOverICO();
		}

		private void MainMenu_MouseUp(object sender, MouseEventArgs e)
		{
			this.cX = e.X;
			this.cY = e.Y;
			this.moure = false;
			// Releases in the top 24 rows return without repainting.
			if (e.Y < 24)
			{
				return;
			}
			this.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup: a 77-pixel-high, double-buffered, unscaled control with all paint and
		/// mouse handlers attached.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			base.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Black;
			this.DoubleBuffered = true;
			this.ForeColor = Color.LightGray;
			this.Name = "MainMenu";
			base.Size = new Size(512, 77);
			base.Paint += new PaintEventHandler(this.MainMenu_Paint);
			base.MouseDown += new MouseEventHandler(this.MainMenu_MouseDown);
			base.MouseEnter += new EventHandler(this.MainMenu_MouseEnter);
			base.MouseLeave += new EventHandler(this.MainMenu_MouseLeave);
			base.MouseHover += new EventHandler(this.MainMenu_MouseHover);
			base.MouseMove += new MouseEventHandler(this.MainMenu_MouseMove);
			base.MouseUp += new MouseEventHandler(this.MainMenu_MouseUp);
			this.ResumeLayout(false);
		}
	}
}
