/*
 * Edits a conditional message rule for a device channel. The condition part is a channel picked in
 * the embedded ctlInputChLink, an operator from Taldavo.ptcBConfig.GRAL_CNF_CMP, a threshold and a
 * time in ms. The message part is a text, a color and a display time in seconds. LinkDeviceAndCh
 * attaches the device and the ChConditionalMsg object, which is then edited in place.
 * RefreshChData copies that object into the controls. Every edit handler writes its field back to
 * the shared object and calls NotifyChConfigurationChange unless loadingConfig is set. A message
 * time of 0 is shown as a Duración button in place of the seconds spinner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DashConfig
{
    public partial class ctlConditionalMsgChLink : uctlMainChannel
    {
        public class ChConditionalMsg
        {
            public string chId { get; set; }
            public Char conditional { get; set; }
            public Single condValue { get; set; }
            public UInt16 condTime { get; set; }
            public string message { get; set; }
            public Color messageColor { get; set; }
            public UInt16 messageTime { get; set; }

            /// <summary>
            /// Only the channel id and operator are required; the color defaults to default(Color),
            /// and the value and both times default to 0.
            /// </summary>
            public ChConditionalMsg(string cmp_id, Char cmp_conditional, Single cmp_value = 0.0f, UInt16 cmp_time = 0, string msg = "", Color msg_color = new Color(), UInt16 msg_time = 0)
            {
                this.chId = cmp_id;
                this.conditional = cmp_conditional;
                this.condValue = cmp_value;
                this.condTime = cmp_time;
                this.message = msg;
                this.messageColor = msg_color;
                this.messageTime = msg_time;
            }
        }
        public ChConditionalMsg conditional { get; set; }

        public ctlConditionalMsgChLink()
        {
            // Llamada necesaria para el diseñador.
            this.InitializeComponent();

            this.ctlInputChLink1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(base.NotifyChConfigurationChange);
            this.ctlInputChLink1.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(this.CtlInputCh1_ChannelSelected);

            // This builds the same operator list as ctlConditionalChLink, with each item's id
            // being the entry cast to byte.
            for (int i = 0; i < Taldavo.ptcBConfig.GRAL_CNF_CMP.Length; i++)
                this.cmbCompareType.Items.Add(new Utils.ItemBIdName(((byte)Taldavo.ptcBConfig.GRAL_CNF_CMP[i]), "  " + Taldavo.ptcBConfig.GRAL_CNF_CMP[i].ToString()));
        }

        private void CtlInputCh1_ChannelSelected(DialogResult result)
        {
            // OK copies the picked channel id and Abort clears it; other results change nothing.
            // Both handled cases notify regardless of loadingConfig.
            if (result == DialogResult.OK)
            {
                this.conditional.chId = this.ctlInputChLink1.chId;
                base.NotifyChConfigurationChange();
            }
            else if (result == DialogResult.Abort)
            {
                this.conditional.chId = "";
                base.NotifyChConfigurationChange();
            }
        }

        public void LinkDeviceAndCh(ref Taldavo.ptcNG dev, ChConditionalMsg ch_conditional)
        {
            this._dev = dev;
            this.conditional = ch_conditional;
            // There is no time step parameter here, so the condition spinner keeps its default
            // increment of 1.
            this.ctlInputChLink1.LinkDeviceAndCh(ref dev, conditional.chId);
        }

        public void RefreshChData()
        {
            this.ctlInputChLink1.RefreshChData(this.conditional.chId);
            EnableComponents(this.ctlInputChLink1.chInfo.status == 1);

            // The value is rounded to four decimals for display, so 2.345678 shows as 2.3457. Each
            // assignment below fires its change handler, which writes back and notifies unless
            // loadingConfig is true.
            this.txtCondValue.Text = Math.Round(this.conditional.condValue, 4).ToString("");
            this.nupCondTime.Value = this.conditional.condTime;
            this.lblCompareUnit.Text = this.ctlInputChLink1.chInfo.unidad;
            this.txtMsg.Text = this.conditional.message;
            // Both spinners have a 60000 maximum, and a larger stored time makes the Value setter
            // throw.
            this.nupMsgTime.Value = this.conditional.messageTime;
            this.btnMsgColor.BackColor = this.conditional.messageColor;
            // Value is assigned first, so this test reads the stored time. A value of 0 hides the
            // spinner and its seg. label and shows the Duración button in the same spot. A value
            // of 5 shows the spinner at 5 and hides the button.
            this.nupMsgTime.Visible = this.lblMsgTime.Visible = this.nupMsgTime.Value != 0;
            this.btnMsgTime.Visible = !this.nupMsgTime.Visible;

            // If no item id equals the stored operator, the previous selection stays.
            for (int i = 0; i < this.cmbCompareType.Items.Count; i++)
            {
                if (((Utils.ItemBIdName)this.cmbCompareType.Items[i]).id == this.conditional.conditional)
                {
                    this.cmbCompareType.SelectedIndex = i;
                    break;
                }
            }
        }

        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            Single setVal = this.conditional.condValue;

            // Empty or rejected text leaves condValue unchanged.
            if (txtCondValue.Text != "" && Utils.isValueDecimalChanged(ref setVal, txtCondValue.Text))
            {
                this.conditional.condValue = setVal;

                if (this.loadingConfig == false)
                    NotifyChConfigurationChange();
            }
        }

        private void txtValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utils.filterKeyDecimalNumber(sender, e);
        }

        private void cmbCompareType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This guard also covers a selection change before LinkDeviceAndCh has set
            // conditional.
            if (this.cmbCompareType.SelectedIndex >= 0 && this.conditional != null)
            {
                this.conditional.conditional = (Char)((Utils.ItemBIdName)cmbCompareType.SelectedItem).id;

                if (this.loadingConfig == false)
                    NotifyChConfigurationChange();
            }
        }

        private void nupTime_ValueChanged(object sender, EventArgs e)
        {
            this.conditional.condTime = Convert.ToUInt16(nupCondTime.Value);

            if (this.loadingConfig == false)
                NotifyChConfigurationChange();
        }

        private void btnMsgColor_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves messageColor as it was. btnMsgColor takes its background
            // from messageColor in RefreshChData.
            ColorDialog colorDlg = new ColorDialog();

            if (colorDlg.ShowDialog() == DialogResult.OK)
            {
                this.conditional.messageColor = colorDlg.Color;

                if (this.loadingConfig == false)
                    NotifyChConfigurationChange();
            }
        }

        private void nupMsgTime_ValueChanged(object sender, EventArgs e)
        {
            // These null checks, and the one in txtMsg_TextChanged, let the handler run before
            // LinkDeviceAndCh has set conditional.
            if (this.conditional != null)
            {
                this.conditional.messageTime = Convert.ToUInt16(nupMsgTime.Value);

                if (this.loadingConfig == false)
                    NotifyChConfigurationChange();
            }
        }

        private void txtMsg_TextChanged(object sender, EventArgs e)
        {
            if (this.conditional != null)
            {
                // The designer caps txtMsg at 24 characters, which bounds the stored message.
                this.conditional.message = txtMsg.Text;

                if (this.loadingConfig == false)
                    NotifyChConfigurationChange();
            }
        }

        void EnableComponents(bool enabled)
        {
            // The channel picker is left out here, so a channel can still be chosen while the rest
            // is disabled.
            btnMsgColor.Enabled = btnMsgTime.Enabled = nupMsgTime.Enabled =
            txtMsg.Enabled = nupCondTime.Enabled = txtCondValue.Enabled = cmbCompareType.Enabled = enabled;
        }

        /// <summary>
        /// This swaps the Duración button for the spinner. When the value was 0, setting it to 1
        /// fires nupMsgTime_ValueChanged, which stores messageTime = 1 and notifies unless
        /// loadingConfig is set.
        /// </summary>
        private void btnDuration_Click(object sender, EventArgs e)
        {
            nupMsgTime.Visible = lblMsgTime.Visible = true;
            nupMsgTime.Value = 1;
            btnMsgTime.Visible = false;
        }
    }
}
