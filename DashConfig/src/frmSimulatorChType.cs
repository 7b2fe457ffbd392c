/*
 * A modal dialog for choosing how a simulator channel behaves (on/off, digital up/down, digital
 * slider or analog) and its maximum, minimum, step and polarity. For a new channel the constructor
 * leaves chType null and the Load handler fills in defaults. For an existing channel it loads the
 * given SimulatorType and locks the type choice. The radio handler switches which parameter
 * controls are enabled, and the min/max handlers keep minimum below maximum. Clicking OK builds a
 * new SimulatorType from the controls, which the caller reads back through chType.
 */
using System;
using System.Windows.Forms;

namespace DashConfig
{
    public partial class frmSimulatorChType : Form
    {
        /// <summary>
        /// Holds the value passed to the constructor until OK replaces it with a new instance;
        /// Cancel leaves it as it was, so it stays null for a new channel.
        /// </summary>
        public Utils.SimulatorType chType { get; private set; }

        public frmSimulatorChType(String chId, String unit = null, Utils.SimulatorType ch_type = null)
        {
            InitializeComponent();
            if (ch_type == null)
            {
                this.chType = null;
            }
            else
            {
                this.chType = ch_type;
                // All type buttons are disabled and only the matching one is re-enabled below, so
                // the user can edit parameters but not change an existing channel's type.
                this.rbtnOnOff.Enabled = this.rbtnDigitalUpDown.Enabled = this.rbtnDigitalSlider.Enabled = 
                    this.rbtnAnalogic.Enabled = false;
                
                if (this.chType.type == Utils.SimulatorType.TYPE.DIGITAL_UP_DOWN)
                {
                    this.rbtnDigitalUpDown.Checked = this.rbtnDigitalUpDown.Enabled = true;
                }
                else if (this.chType.type == Utils.SimulatorType.TYPE.DIGITAL_SLIDER)
                {
                    this.rbtnDigitalSlider.Checked = this.rbtnDigitalSlider.Enabled = true;
                }
                else if (this.chType.type == Utils.SimulatorType.TYPE.ANALOGIC)
                {
                    this.rbtnAnalogic.Checked = this.rbtnAnalogic.Enabled = true;
                }
                else
                {
                    this.rbtnOnOff.Checked = this.rbtnOnOff.Enabled = true;
                }

                // Maximum is set before minimum so the range handlers compare against the new
                // maximum.
                this.nupMaximum.Value = (Decimal)this.chType.maximum;
                this.nupMinimum.Value = (Decimal)this.chType.minimum;
                this.nupStep.Value = (Decimal)this.chType.step;
                this.chkPolarity.Checked = this.chType.polarity;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Utils.SimulatorType.TYPE ch_type;

            if (this.rbtnDigitalUpDown.Checked)
            {
                ch_type = Utils.SimulatorType.TYPE.DIGITAL_UP_DOWN;
            }
            else if (this.rbtnDigitalSlider.Checked)
            {
                ch_type = Utils.SimulatorType.TYPE.DIGITAL_SLIDER;
            }
            else if (this.rbtnAnalogic.Checked)
            {
                ch_type = Utils.SimulatorType.TYPE.ANALOGIC;
            }
            else
            {
                // Any state where none of the other three buttons is checked falls back to on/off.
                ch_type = Utils.SimulatorType.TYPE.DIGITAL_ON_OFF;
            }
            
            chType = new Utils.SimulatorType(
                ch_type,
                this.nupMaximum.Value,
                this.nupMinimum.Value,
                this.nupStep.Value,
                this.chkPolarity.Checked
            );
        }

        private void frmSimulatorChType_Load(object sender, EventArgs e)
        {
            if (this.chType == null)
            {
                this.rbtnOnOff.Checked = true;
                // Maximum 1 is assigned before minimum 0, so neither range handler has to adjust
                // anything.
                this.nupMaximum.Value = (Decimal)1;
                this.nupMinimum.Value = (Decimal)0;
                this.nupStep.Value = (Decimal)1;
            }
        }

        private void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            // The range and step apply only to the two digital kinds, and polarity only to the
            // other kinds, so the two enable states are always opposite.
            this.nupMaximum.Enabled = this.nupMinimum.Enabled = this.nupStep.Enabled =
                this.rbtnDigitalUpDown.Checked || this.rbtnDigitalSlider.Checked;
            this.chkPolarity.Enabled = !this.rbtnDigitalUpDown.Checked && !this.rbtnDigitalSlider.Checked;
        }

        private void nupMinimum_ValueChanged(object sender, EventArgs e)
        {
            if (this.nupMinimum.Value >= this.nupMaximum.Value)
            {
                // Example: maximum 10 and the minimum raised to 10 gives maximum 11; that change
                // fires nupMaximum_ValueChanged, which finds 10 < 11 and stops.
                this.nupMaximum.Value = this.nupMinimum.Value + 1;
            }
        }

        private void nupMaximum_ValueChanged(object sender, EventArgs e)
        {
            if (this.nupMinimum.Value >= this.nupMaximum.Value)
            {
                this.nupMinimum.Value = this.nupMaximum.Value - 1;
            }
        }

        private void chkPolarity_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkPolarity.Checked)
            {
                this.chkPolarity.Text = "Polaridad Invertida";
            }
            else
            {
                this.chkPolarity.Text = "Polaridad Normal";
            }
        }
    }
}
