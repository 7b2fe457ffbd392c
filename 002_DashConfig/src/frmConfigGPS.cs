using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmConfigGPS : ChildForm
    {
        public frmConfigGPS(ref ptcNG dev) { LinkDevice(ref dev); }
    }
}
