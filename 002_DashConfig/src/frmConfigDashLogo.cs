using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmConfigDashLogo : ChildForm
    {
        public frmConfigDashLogo(ref ptcNG dev) { LinkDevice(ref dev); }
    }
}
