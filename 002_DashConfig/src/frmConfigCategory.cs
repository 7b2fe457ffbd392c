using System.Windows.Forms;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmConfigCategory : Form
    {
    }
}
