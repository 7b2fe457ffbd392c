using System;
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Canal digital que se fija con una barra: cada posición es un paso desde el mínimo, sin
    /// pasar del máximo.
    /// </summary>
    public class ctlSimChSlider : ctlSimCh
    {
        private TrackBar trkValue;

        public ctlSimChSlider(string id, string name, decimal minimum, decimal maximum, decimal step) : base(id, name)
        {
            this.minimum = minimum; this.maximum = maximum; this.step = step;

            this.trkValue = new TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trkValue)).BeginInit();
            this.trkValue.AutoSize = false;
            this.trkValue.Location = new System.Drawing.Point(3, 28);
            this.trkValue.Name = "trkValue";
            this.trkValue.Size = new System.Drawing.Size(110, 28);
            this.trkValue.TabIndex = 4;
            this.trkValue.TickStyle = TickStyle.None;
            this.trkValue.ValueChanged += new EventHandler(this.trkValue_ValueChanged);
            ((System.ComponentModel.ISupportInitialize)(this.trkValue)).EndInit();
            this.Controls.Add(this.trkValue);

            UpdateValue(minimum);
        }

        /// <summary>
        /// Also fits the bar to the current limits and step (they change when the channel is
        /// edited).
        /// </summary>
        public override void UpdateValue(decimal value)
        {
            trkValue.Value = 0;
            trkValue.Maximum = (int)Math.Ceiling((maximum - minimum) / step);
            int pos = (int)Math.Round((value - minimum) / step);
            trkValue.Value = Math.Min(Math.Max(pos, 0), trkValue.Maximum);
            ShowValue();
        }

        public override float GetValue()
        {
            return (float)Math.Min(minimum + trkValue.Value * step, maximum);
        }

        private void trkValue_ValueChanged(object sender, EventArgs e)
        {
            ShowValue();
        }
    }
}
