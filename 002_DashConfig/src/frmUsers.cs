using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmUsers : ChildForm
    {
        public frmUsers(ref ptcNG dev) { LinkDevice(ref dev); }
        public void RefreshUsersList() { }
    }
}
