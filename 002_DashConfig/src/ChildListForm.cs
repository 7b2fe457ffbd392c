using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class ChildListForm : MainChildForm
    {
        public ChildListForm(ref ptcNG dev, string chType) { _dev = dev; }
    }
}
