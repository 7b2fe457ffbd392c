using System.Windows.Forms;

namespace DashConfig
{
    // SKELETON: members to be completed in their own files; this file goes when they are.
    public partial class frmConfigGear { private void UpdateCalibrationGrid() { } }
    public partial class frmConfigRPMGear { private void UpdateCalibrationGrid() { } }
    public partial class frmConfigRPMGearVumeter { private void UpdateCalibrationGrid() { } }
    public partial class frmConfigCANBus { private void UpdateChannelList(int group) { } private void UpdateCh(int group, int ch) { } }
    public partial class frmDashGUI { private void configCHValue(Label lbl, string chId) { } }
    public partial class frmConfigLaps { private void zgcGraph_MouseClick(object sender, MouseEventArgs e) { } private void zgcGraph_MouseMove(object sender, MouseEventArgs e) { } }
}
