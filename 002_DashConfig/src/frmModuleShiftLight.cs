using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmModuleShiftLight : ChildForm
    {
        public frmModuleShiftLight(ref ptcNG dev) { LinkDevice(ref dev); }
    }
}
