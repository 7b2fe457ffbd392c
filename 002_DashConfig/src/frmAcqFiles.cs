using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmAcqFiles : ChildForm
    {
        public frmAcqFiles(ref ptcNG dev, string path) { LinkDevice(ref dev); SavePath = path; }
        public string SavePath { get; set; }
        public void RefreshFilesList() { }
    }
}
