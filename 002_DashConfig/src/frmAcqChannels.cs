using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmAcqChannels : ChildForm
    {
        public frmAcqChannels(ref ptcNG dev) { LinkDevice(ref dev); }
    }
}
