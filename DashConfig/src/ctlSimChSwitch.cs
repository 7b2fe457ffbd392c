/*
 * On/off simulated channel built on a checkbox drawn as a button labelled ON or OFF. UpdateValue
 * and GetValue apply the same XOR with polarity, so a value that is set is read back unchanged.
 */
using System;
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Canal encendido/apagado: ON envía 1 y OFF 0, o al revés con polaridad invertida.
    /// </summary>
    public class ctlSimChSwitch : ctlSimCh
    {
        private CheckBox chkSwitch;

        public ctlSimChSwitch(string id, string name, bool polarity) : base(id, name)
        {
            this.polarity = polarity;
            minimum = 0; maximum = 1; step = 1;

            this.chkSwitch = new CheckBox();
            this.chkSwitch.Appearance = Appearance.Button;
            this.chkSwitch.Location = new System.Drawing.Point(8, 28);
            this.chkSwitch.Name = "chkSwitch";
            this.chkSwitch.Size = new System.Drawing.Size(60, 26);
            this.chkSwitch.TabIndex = 4;
            this.chkSwitch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkSwitch.UseVisualStyleBackColor = true;
            this.chkSwitch.CheckedChanged += new EventHandler(this.chkSwitch_CheckedChanged);
            this.Controls.Add(this.chkSwitch);

            UpdateValue(0);
        }

        public override void UpdateValue(decimal value)
        {
            // With polarity true, value 1 leaves the box unchecked (showing OFF), yet GetValue
            // still returns 1.
            chkSwitch.Checked = (value != 0) != polarity;
            // ShowSwitch is called directly because CheckedChanged fires only on a change. Without
            // this call, the first UpdateValue(0) with polarity false would leave the button with
            // no text.
            ShowSwitch();
        }

        public override float GetValue()
        {
            return chkSwitch.Checked != polarity ? 1 : 0;
        }

        private void chkSwitch_CheckedChanged(object sender, EventArgs e)
        {
            ShowSwitch();
        }

        private void ShowSwitch()
        {
            chkSwitch.Text = chkSwitch.Checked ? "ON" : "OFF";
            ShowValue();
        }
    }
}
