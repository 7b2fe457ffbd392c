using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class ctlInputChLink : uctlMainChannel
    {
        public delegate void SelectedChEventHandler(DialogResult result);
        public event SelectedChEventHandler ChannelSelected;
        public string chId = "";
        public ptcBConfig.ChannelInfo chInfo;
        public void LinkDeviceAndCh(ref ptcNG dev, string chId = "") { _dev = dev; this.chId = chId; }
        public void RefreshChData(string chId) { this.chId = chId; }
    }
}
