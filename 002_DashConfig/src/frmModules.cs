using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmModules : ChildForm
    {
        public frmModules(ref ptcNG dev) { LinkDevice(ref dev); }
        public void RefreshModuleList() { }
    }
}
