using System.Drawing;
using System.Windows.Forms;

namespace DashConfig
{
    // SKELETON: to be completed.
    public class ctlMonitorCh : UserControl
    {
        public delegate void RemoveEventHandler(string reference);
        public event RemoveEventHandler Remove;
        public Color color;
        public int borderWidth;
        public ctlMonitorCh(string id, string name, string value) { Tag = id; }
        public void UpdateName(string name) { }
    }
}
