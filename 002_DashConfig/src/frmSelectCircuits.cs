using System.Collections.Generic;
using System.Windows.Forms;
using DashConfig.Repositories;
using Taldavo;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class frmSelectCircuits : Form
    {
        public frmSelectCircuits(List<Circuit> circuits, RepositoryManager repositoryManager, ref ptcNG dev) { }
    }
}
