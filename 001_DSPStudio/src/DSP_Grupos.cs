using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// Picks the group of a unit. Declared with the members its callers use; issue INFO-GROUPS
    /// gives it its behaviour.
    /// </summary>
    public class DSP_Grupos : Form
    {
        private Configuracion config;
        private Cajas cajas;

        public bool Cancel = true;

        public string Grupo;

        public DSP_Grupos(ref Configuracion _config, ref Cajas _cajas, string _grupo, int _idCaja)
        {
            config = _config;
            cajas = _cajas;
            Grupo = _grupo;
        }
    }
}
