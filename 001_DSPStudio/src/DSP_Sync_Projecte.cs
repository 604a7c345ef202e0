using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Dialog shown after two units are linked. Declared with the members its callers use; issue
    /// LAYOUT gives it its behaviour.
    /// </summary>
    public class DSP_Sync_Projecte : Form
    {
        private Configuracion config;
        private Cajas cajas;

        public DSP_Sync_Projecte(ref Configuracion _config, ref Cajas _cajas, int _pos, bool _modo, int _focus)
        {
            config = _config;
            cajas = _cajas;
        }
    }
}
