using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmDeviceDetail : ChildForm
    {
        public frmDeviceDetail(ref ptcNG dev, bool boot) { LinkDevice(ref dev); }
    }
}
