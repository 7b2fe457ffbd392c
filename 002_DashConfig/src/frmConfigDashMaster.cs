using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmConfigDashMaster : ChildForm
    {
        public frmConfigDashMaster(ref ptcNG dev) { LinkDevice(ref dev); }
    }
}
