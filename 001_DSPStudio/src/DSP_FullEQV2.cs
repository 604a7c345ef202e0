using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Full-screen EQ window. Declared with the members its callers use; issue EDIT gives it its
    /// behaviour.
    /// </summary>
    public class DSP_FullEQV2 : Form
    {
        private Configuracion config;
        private Cajas cajas;

        public DSP_FullEQV2(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
        }

        public void Actualizar()
        {
        }
    }
}
