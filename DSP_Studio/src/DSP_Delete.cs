/*
 * Yes/No confirmation dialog that shows a localized message passed in as the title. Cancel starts
 * true and only the Yes button sets it false before closing, so No, Escape or closing the window
 * all count as a refusal.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace DSP_Studio
{
	public partial class DSP_Delete : Form
	{
		#region | Variables Publicas |
		public Configuracion config;
		#endregion
		#region | Variables Privadas |
		private string m_Titulo;
		private bool m_Cancel;
		#endregion
		
		public DSP_Delete(ref Configuracion _config, string _titulo)
		{
			//Retorna las Variable de configuracion del Form1
			config = _config;

			//Inicializar variables
			m_Cancel = true;
			m_Titulo = _titulo;

			InitializeComponent();

			//Traducir el viewer
			Localize();
		}

		private void Localize()
		{
			this.SuspendLayout();
			// The window heading is a fixed text, and the caller's text goes into the label.
			this.Text = config.Localize.Text("¡Atención!");
			lName.Text = config.Localize.Text(m_Titulo);
			bCancel.Text = config.Localize.Text("No");
			bOK.Text = config.Localize.Text("Si");
			this.ResumeLayout();
		}

		
		#region | Propiedades |
		/// <summary>
		/// Changing this after construction only stores the value and repaints; lName keeps the
		/// text Localize set.
		/// </summary>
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
			this.Close();
		}

		private void DSP_Delete_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//Escape
			if (e.KeyChar == (char)27)
			{
				this.Close();
				return;
			}
		}
	}
}
