using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Base de los controles que muestran o enlazan un canal de la configuración del dispositivo.
    /// Los formularios se suscriben a ChConfigurationChanged (ChangeConfig o ListLoadConfiguracion)
    /// para guardar o recargar cuando el usuario cambia algo en el control.
    /// </summary>
    public class uctlMainChannel : UserControl
    {
        public delegate bool ChangeConfigurationEventHandler();
        public event ChangeConfigurationEventHandler ChConfigurationChanged;

        protected ptcNG _dev;
        protected ptcBConfig.ChannelInfoConfig chData;

        /// <summary>
        /// Set by the form while it fills the controls, so the control's own change handlers do not
        /// notify a change.
        /// </summary>
        public bool loadingConfig;

        /// <summary>
        /// False when nobody listens.
        /// </summary>
        protected bool NotifyChConfigurationChange()
        {
            return ChConfigurationChanged?.Invoke() ?? false;
        }
    }
}
