using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// DISEÑO panel of the side menu. Declared with the members its callers use; issue LAYOUT
    /// gives it its behaviour.
    /// </summary>
    public class DSP_Menu_Layout : UserControl
    {
        private Configuracion config;
        private Cajas cajas;

        public void Set_Globals(ref Configuracion _config, ref Cajas _cajas)
        {
            config = _config;
            cajas = _cajas;
        }

        public void Iniciar_Datos()
        {
        }

        public void Remote_Start_Detect()
        {
        }
    }
}
