using System.Windows.Forms;

namespace DSP_Studio
{
    /// <summary>
    /// EDITAR panel of the side menu. Declared with the members its callers use; issue EDIT gives
    /// it its behaviour.
    /// </summary>
    public class DSP_Menu_Info : UserControl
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

        public void Actualizar_Links()
        {
        }

        public void Modo(int _modo)
        {
        }

        public void eEQ_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        public void eEQV2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
    }
}
