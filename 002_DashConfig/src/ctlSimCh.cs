using System.Windows.Forms;

namespace DashConfig
{
    // SKELETON: to be completed.
    public abstract class ctlSimCh : UserControl
    {
        public delegate void ChEventHandler(string reference);
        public event ChEventHandler Remove;
        public event ChEventHandler Edit;
        public string Id { get; protected set; }
        public string unit;
        public decimal minimum, maximum, step;
        public bool polarity;
        public abstract void UpdateValue(decimal value);
        public abstract float GetValue();
    }

    // SKELETON: to be completed.
    public class ctlSimChSwitch : ctlSimCh
    {
        public ctlSimChSwitch(string id, string name, bool polarity) { Id = id; }
        public override void UpdateValue(decimal value) { }
        public override float GetValue() { return 0; }
    }

    // SKELETON: to be completed.
    public class ctlSimChDigital : ctlSimCh
    {
        public ctlSimChDigital(string id, string name, decimal minimum, decimal maximum, decimal step) { Id = id; }
        public override void UpdateValue(decimal value) { }
        public override float GetValue() { return 0; }
    }

    // SKELETON: to be completed.
    public class ctlSimChSlider : ctlSimCh
    {
        public ctlSimChSlider(string id, string name, decimal minimum, decimal maximum, decimal step) { Id = id; }
        public override void UpdateValue(decimal value) { }
        public override float GetValue() { return 0; }
    }
}
