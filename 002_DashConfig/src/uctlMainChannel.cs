using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class uctlMainChannel : UserControl
    {
        public delegate bool ChangeConfigurationEventHandler();
        public event ChangeConfigurationEventHandler ChConfigurationChanged;
        protected ptcNG _dev;
        protected ptcBConfig.ChannelInfoConfig chData;
        public bool loadingConfig;
        protected bool NotifyChConfigurationChange() { return ChConfigurationChanged?.Invoke() ?? false; }
    }
}
