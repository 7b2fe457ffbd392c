using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class ctlDiagCh : UserControl
    {
        public void LinkDeviceAndCh(ref ptcNG dev, bool activation) { }
        public void RefreshParentCh(string chId) { }
    }
}
