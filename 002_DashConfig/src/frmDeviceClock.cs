using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmDeviceClock : ChildForm
    {
        public frmDeviceClock(ref ptcNG dev, DashConfig.Services.RemoteDataService remoteDataService) { LinkDevice(ref dev); }
        public void RefreshClock() { }
    }
}
