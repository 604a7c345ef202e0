using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Asks the authorization code of AllPass. Declared with the members its callers use; issue
    /// OPTIONS gives it its behaviour.
    /// </summary>
    public class DLG_AuthCode : Form
    {
        private Configuracion config;

        public bool Cancel = true;

        public string Nombre = "";

        public DLG_AuthCode(ref Configuracion _config, string _title)
        {
            config = _config;
            Text = _title;
        }
    }
}
