using System.Windows.Forms;
using DashConfig.Services;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmLogin : Form
    {
        public frmLogin(AuthService authService) { }
    }
}
