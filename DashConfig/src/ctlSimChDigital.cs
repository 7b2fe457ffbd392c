/*
 * Simulated channel whose value moves by step between minimum and maximum with minus and plus
 * buttons. The value is held as a decimal, clamped by UpdateValue on every change, and converted
 * to float only when GetValue reads it.
 */
using System;
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Canal digital que sube y baja de a un paso entre el mínimo y el máximo.
    /// </summary>
    public class ctlSimChDigital : ctlSimCh
    {
        private decimal value;
        private Button btnDown;
        private Button btnUp;

        public ctlSimChDigital(string id, string name, decimal minimum, decimal maximum, decimal step) : base(id, name)
        {
            this.minimum = minimum; this.maximum = maximum; this.step = step;

            this.btnDown = new Button();
            this.btnDown.Location = new System.Drawing.Point(8, 28);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(40, 26);
            this.btnDown.TabIndex = 4;
            this.btnDown.Text = "-";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            this.btnUp = new Button();
            this.btnUp.Location = new System.Drawing.Point(52, 28);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(40, 26);
            this.btnUp.TabIndex = 5;
            this.btnUp.Text = "+";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);

            // The channel starts at minimum. This call comes after the limits are set and the
            // buttons exist, because UpdateValue clamps against the limits and ShowValue reads
            // GetValue.
            UpdateValue(minimum);
        }

        public override void UpdateValue(decimal value)
        {
            // The value is clamped to the range minimum to maximum. With limits 0 and 10 and step
            // 3, pressing plus at 9 gives 12, which is held at 10. Pressing minus at 10 then gives
            // 7, so the steps no longer line up with 9.
            this.value = Math.Min(Math.Max(value, minimum), maximum);
            ShowValue();
        }

        public override float GetValue()
        {
            return (float)value;
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            UpdateValue(value + step);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            UpdateValue(value - step);
        }
    }
}
