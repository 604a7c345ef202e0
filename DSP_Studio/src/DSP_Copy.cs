/*
 * Modal name dialog for a copy: it shows a localized warning followed by the source memory name,
 * pre-fills the text box with a proposed destination name and lets the user edit it. Cancel starts
 * true and turns false only through the Accept button or Enter, both of which also store the box
 * text in Nombre. Callers therefore read Cancel and Nombre after the form closes.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DSP_Studio
{
	
	public partial class DSP_Copy : Form
	{
		#region | Variables Publicas |
		public Configuracion config;
		#endregion
		#region | Variables Privadas |
		private string m_NombreMem;
		private string m_Aviso;
		private string m_Titulo;
		private string m_Nombre;
		private bool m_Cancel;
		#endregion
		
		/// <summary>
		/// InitializeComponent must run before eNombre.Text is set and before Localize, because
		/// both use controls it creates.
		/// </summary>
		public DSP_Copy(ref Configuracion _config, string _titulo, string _aviso, string _memoria, string _memoriaD)
		{
			//Retorna las Variable de configuracion del Form1
			config = _config;

			//Inicializar variables
			m_Titulo = _titulo;
			m_NombreMem = _memoria;
			m_Nombre = _memoriaD;
			m_Aviso = _aviso;
			m_Cancel = true;

			InitializeComponent();
			eNombre.Text = m_Nombre;

			//Traducir el viewer
			Localize();
		}
		/// <summary>
		/// Runs once, from the constructor. Later changes through the Aviso, Titulo or Nombre
		/// properties only store the value and repaint; they do not rewrite the labels or the text
		/// box.
		/// </summary>
		private void Localize()
		{
			this.SuspendLayout();
			this.Text = config.Localize.Text(m_Titulo);
			lAviso.Text = config.Localize.Text(m_Aviso) + " " + this.m_NombreMem;
			lName.Text = config.Localize.Text("Nombre");
			bCancel.Text = config.Localize.Text("Cancelar");
			bOK.Text = config.Localize.Text("Aceptar");

			if (config.Manufacturer == 1)
				this.Icon = DSP_Studio.Properties.Resources.DSP_Studio_TO;

			this.ResumeLayout();
		}

		
		#region | Propiedades |
		[Description("Aviso")]
		public string Aviso
		{
			get { return m_Aviso; }
			set
			{
				m_Aviso = value;
				this.Invalidate();
			}
		}
		[Description("Nombre")]
		public string Nombre
		{
			get { return m_Nombre; }
			set
			{
				m_Nombre = value;
				this.Invalidate();
			}
		}
		[Description("Titulo")]
		public string Titulo
		{
			get { return m_Titulo; }
			set
			{
				m_Titulo = value;
				this.Invalidate();
			}
		}
		[Description("Cancel")]
		public bool Cancel
		{
			get { return m_Cancel; }
			set
			{
				m_Cancel = value;
				this.Invalidate();
			}
		}
		#endregion

		private void bCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		private void bOK_Click(object sender, System.EventArgs e)
		{
			m_Cancel = false;
			m_Nombre = eNombre.Text;
			this.Close();
		}
		/// <summary>
		/// Filters typing in the name box. Lowercase letters are converted to uppercase; letters,
		/// digits and '-' count as text; Backspace and apostrophe always pass; any other key is
		/// swallowed by setting KeyChar to 0. Text keys are refused once the box holds 8 characters
		/// with nothing selected, so typing 'a' into "ABCDEFGH" does nothing, while Backspace still
		/// deletes.
		/// </summary>
		private void eNombre_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			int accept = 0;

			//Escape
			if (e.KeyChar == (char)27)
			{
				// Escape closes the form with Cancel left true.
				this.Close();
				return;
			}

			//Intro
			if (e.KeyChar == 13)
			{
				// Enter accepts in the same way as the Accept button.
				m_Cancel = false;
				m_Nombre = eNombre.Text;
				this.Close();
				return;
			}

			//Acepta Minusculas
			if (e.KeyChar >= 97 && e.KeyChar <= 122) { e.KeyChar = char.ToUpper(e.KeyChar); accept = 1; }
			//Acepta Mayusculas
			if (e.KeyChar >= 65 && e.KeyChar <= 90) accept = 1;
			//Acepta Numeros
			if (e.KeyChar >= 48 && e.KeyChar <= 57) accept = 1;
			//Acepta Guion
			if (e.KeyChar == '-') accept = 1;
			//Borrar
			if (e.KeyChar == 8) accept = 2;
			//Apostrofo
			if (e.KeyChar == 39) accept = 2;

			if (accept == 1 && this.eNombre.SelectedText == "" && this.eNombre.Text.Length >= 8) accept = 0;
			if (accept == 0) e.KeyChar = (char)0;
		}
	}
}
