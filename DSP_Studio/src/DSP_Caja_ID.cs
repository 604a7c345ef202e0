/*
 * A small dialog that edits one identifier: a number from 1 to 127, or an IP address when the mode
 * is 1. Both constructors set the mode, result fields and controls, then apply localized captions.
 * The Change button or Enter in the text box runs the same validation. A valid value clears Cancel
 * and stores the text in Nombre. Esc, the Cancel button or an invalid value just close the form,
 * so after it closes, Cancel and Nombre hold the outcome.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Studio
{
	/// <summary>
	/// Dialog that edits a numeric identifier (Modo 0) or an IP address (Modo 1). Cancel stays true
	/// unless an accepted value is stored in Nombre.
	/// </summary>
	public class DSP_Caja_ID : Form
	{
		/// <summary>
		/// Localize reads config.Localize for every caption, so a null config fails during
		/// construction.
		/// </summary>
		public Configuracion config;

		private int m_Modo;

		/// <summary>
		/// Holds the starting name, or "" from the first constructor, and is replaced only when
		/// input passes validation.
		/// </summary>
		private string m_Nombre;

		/// <summary>
		/// Starts true in both constructors, and only a passing validation sets it false.
		/// </summary>
		private bool m_Cancel;

		private IContainer components = null;

		private Button bRename;

		private Button bCancel;

		private TextBox eNombre;

		private Label lName;

		public DSP_Caja_ID(ref Configuracion _config, int _modo)
		{
			this.config = _config;
			this.m_Nombre = "";
			this.m_Cancel = true;
			this.m_Modo = _modo;
			this.InitializeComponent();
			this.Localize();
		}

		public DSP_Caja_ID(ref Configuracion _config, int _modo, string _name)
		{
			this.config = _config;
			// Seeding m_Nombre with _name means a cancelled dialog still reports the original
			// name.
			this.m_Nombre = _name;
			this.m_Cancel = true;
			this.m_Modo = _modo;
			this.InitializeComponent();
			base.SuspendLayout();
			this.eNombre.Text = _name;
			base.ResumeLayout(false);
			this.Localize();
		}

		private void Localize()
		{
			base.SuspendLayout();
			// Modo is read here, so it must be set before this runs, as both constructors do.
			if (this.Modo == 0)
			{
				base.Text = this.config.Localize.Text("Cambiar identificador");
			}
			else
			{
				base.Text = this.config.Localize.Text("Cambiar identificador de la IP");
			}
			this.lName.Text = this.config.Localize.Text("Identificador");
			this.bCancel.Text = this.config.Localize.Text("Cancelar");
			this.bRename.Text = this.config.Localize.Text("Cambiar");
			base.ResumeLayout();
		}

		[Description("Modo")]
		public int Modo
		{
			get
			{
				return this.m_Modo;
			}
			set
			{
				this.m_Modo = value;
				// Only repaints: Localize is not run again, so the title keeps the mode given at
				// construction.
				this.Invalidate();
			}
		}

		[Description("Nombre")]
		public string Nombre
		{
			get
			{
				return this.m_Nombre;
			}
			set
			{
				this.m_Nombre = value;
				this.Invalidate();
			}
		}

		[Description("Cancel")]
		public bool Cancel
		{
			get
			{
				return this.m_Cancel;
			}
			set
			{
				this.m_Cancel = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Modo 1 accepts a valid IP, reformatted with Cajas.IP_Format before it is stored.
		/// Otherwise only integers 1 to 127 are accepted; empty, non-numeric or overflowing text
		/// makes Convert throw and is rejected. Invalid input still closes the dialog, with Cancel
		/// true and no message.
		/// </summary>
		private void bRename_Click(object sender, EventArgs e)
		{
			bool valid = false;
			if (this.Modo == 1)
			{
				valid = Cajas.IP_Valid(this.eNombre.Text);
				if (valid)
				{
					// The formatted text is written back into the box, so Nombre receives the
					// formatted IP, not what was typed.
					this.eNombre.Text = Cajas.IP_Format(this.eNombre.Text);
                }
            }
            else
			{
				try
				{
					int id = Convert.ToInt32(this.eNombre.Text);
					// Example: "0" and "128" fail, "127" passes, and "-5" parses but fails the
					// lower bound.
					if (id >= 1 && id < 128)
					{
						valid = true;
					}
				}
                catch (Exception)
                {
                    valid = false;
				}
			}
			if (valid)
			{
				this.m_Cancel = false;
				this.m_Nombre = this.eNombre.Text;
			}
			base.Close();
		}

		private void bCancel_Click(object sender, EventArgs e)
		{
			// Leaves m_Cancel true and m_Nombre as it was.
			base.Close();
		}

		/// <summary>
		/// Esc closes with Cancel left true. Enter repeats the validation in bRename_Click, so the
		/// two must be kept in step. Any other key not in the list below is swallowed by setting
		/// KeyChar to '\0'.
		/// </summary>
		private void eNombre_KeyPress(object sender, KeyPressEventArgs e)
		{
			bool valid = false;
			if (e.KeyChar == '\u001b')
			{
				base.Close();
                return;
			}
			if (e.KeyChar == '\r')
			{
				valid = false;
				if (this.Modo == 1)
				{
					valid = Cajas.IP_Valid(this.eNombre.Text);
					if (valid)
					{
						this.eNombre.Text = Cajas.IP_Format(this.eNombre.Text);
                    }
                }
                else
				{
					try
					{
						int id = Convert.ToInt32(this.eNombre.Text);
						if (id >= 1 && id < 128)
						{
							valid = true;
						}
					}
                    catch (Exception)
                    {
                        valid = false;
                    }
				}
				if (valid)
				{
					this.m_Cancel = false;
					this.m_Nombre = this.eNombre.Text;
				}
                base.Close();
                return;
			}
			valid = false;
			// The filter never admits letters, in either mode, but admits signs and separators
			// that the numeric check later rejects, such as "1.5".
			if (e.KeyChar >= '0' && e.KeyChar <= '9')
			{
				valid = true;
			}
			if (e.KeyChar == '.')
			{
				valid = true;
			}
			if (e.KeyChar == '-')
			{
				valid = true;
			}
			if (e.KeyChar == '(')
			{
				valid = true;
			}
			if (e.KeyChar == ')')
			{
				valid = true;
			}
			if (e.KeyChar == '=')
			{
				valid = true;
			}
			if (e.KeyChar == ':')
			{
				valid = true;
			}
			if (e.KeyChar == ',')
			{
				valid = true;
			}
			if (e.KeyChar == ';')
			{
				valid = true;
			}
			// Backspace must pass here, or the user could not delete characters.
			if (e.KeyChar == '\b')
			{
				valid = true;
			}
			if (e.KeyChar == '\u0013')
			{
				valid = true;
			}
			if (e.KeyChar == '\'')
			{
				valid = true;
			}
			if (this.Modo == 1 && e.KeyChar == '.')
			{
				valid = true;
			}
			if (!valid)
			{
				e.KeyChar = '\0';
			}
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
		/// The hard-coded captions here are replaced by Localize right after this runs. Tab order
		/// puts the text box first, then Cancel, then Change.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DSP_Caja_ID));
			this.bRename = new Button();
			this.bCancel = new Button();
			this.eNombre = new TextBox();
			this.lName = new Label();
			base.SuspendLayout();
			this.bRename.Location = new Point(212, 55);
			this.bRename.Name = "bRename";
			this.bRename.Size = new Size(75, 23);
			this.bRename.TabIndex = 2;
			this.bRename.Text = "Change";
			this.bRename.UseVisualStyleBackColor = true;
			this.bRename.Click += new EventHandler(this.bRename_Click);
			this.bCancel.Location = new Point(293, 55);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new Size(75, 23);
			this.bCancel.TabIndex = 1;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new EventHandler(this.bCancel_Click);
			this.eNombre.Location = new Point(12, 27);
			this.eNombre.Name = "eNombre";
			this.eNombre.Size = new Size(360, 20);
			this.eNombre.TabIndex = 0;
			this.eNombre.KeyPress += new KeyPressEventHandler(this.eNombre_KeyPress);
			this.lName.AutoSize = true;
			this.lName.Location = new Point(12, 10);
			this.lName.Name = "lName";
			this.lName.Size = new Size(0, 13);
			this.lName.TabIndex = 16;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(380, 90);
			base.Controls.Add(this.bRename);
			base.Controls.Add(this.bCancel);
			base.Controls.Add(this.eNombre);
			base.Controls.Add(this.lName);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DSP_Caja_ID";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
    }
}
