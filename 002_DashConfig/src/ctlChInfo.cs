using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class ctlChInfo : uctlMainChannel
    {
        public event ChangeConfigurationEventHandler ChListConfigurationChanged;
        public string chId = "";
        public object chConfig;
        public ptcBConfig.ChannelInfo chInfo;
        public void LinkDeviceAndCh(ref ptcNG dev, string chId) { _dev = dev; this.chId = chId; }
        public void RefreshChData() { }
        public void ChangeChannel(string chId) { this.chId = chId; }
        public bool ChangeConfiguration(object config) { return false; }
        public void SetConfig(object config) { }
    }
}
