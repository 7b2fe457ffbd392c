using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmConfigLambda : ChildForm
    {
        public frmConfigLambda(ref ptcNG dev) { LinkDevice(ref dev); }
    }
}
