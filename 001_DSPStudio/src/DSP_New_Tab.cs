using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Asks the name of a new tab. Declared with the members its callers use; issue PROJECTS gives
    /// it its behaviour.
    /// </summary>
    public class DSP_New_Tab : Form
    {
        private Configuracion config;

        public string NameTab { get; set; }

        public bool Abort = true;

        public DSP_New_Tab(ref Configuracion _config)
        {
            config = _config;
        }
    }
}
