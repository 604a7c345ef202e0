using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Full-screen EQ window. Declared with the members its callers use; issue EDIT gives it its
    /// behaviour.
    /// </summary>
    public class DSP_FullEQ : Form
    {
        private Configuracion config;
        private Cajas cajas;

        public bool Actiu;

        public DSP_FullEQ(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
        }

        public void Actualizar()
        {
        }
    }
}
