/*
 * Edits one conditional rule on a device channel: a comparison operator taken from
 * Taldavo.ptcBConfig.GRAL_CNF_CMP, a threshold value, and a time in milliseconds, for the channel
 * picked in the embedded ctlInputChLink. LinkDeviceAndCh must run first. It attaches the device
 * and the ChConditional object, which the control then edits in place. RefreshChData copies that
 * object into the controls. Each edit handler writes its field straight back into the shared
 * object and calls NotifyChConfigurationChange unless loadingConfig is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DashConfig
{
    public partial class ctlConditionalChLink : uctlMainChannel
    {
        /// <summary>
        /// The control keeps a reference to this object, so every edit lands directly in the
        /// caller's instance.
        /// </summary>
        public class ChConditional
        {
            public string chId { get; set; }
            public Char conditional { get; set; }
            public Single value { get; set; }
            public UInt16 time { get; set; }

            public ChConditional(string cmp_id, Char cmp_conditional, Single cmp_value, UInt16 cmp_time)
            {
                this.chId = cmp_id;
                this.conditional = cmp_conditional;
                this.value = cmp_value;
                this.time = cmp_time;
            }
        }
        public ChConditional conditional { get; set; }

        bool showTime = true;
        [Description("Mostrar tiempo.")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Visible)]
        public bool ShowTime
        {
            get
            {
                return showTime;
            }
            set
            {
                showTime = value;
                // The spinner and its ms label are shown or hidden together, and the stored time
                // is left untouched.
                nupTime.Visible =
                lblTime.Visible = showTime;
            }
        }

        public ctlConditionalChLink()
        {
            // Llamada necesaria para el diseñador.
            this.InitializeComponent();

            this.ctlInputChLink1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(base.NotifyChConfigurationChange);
            this.ctlInputChLink1.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(this.CtlInputCh1_ChannelSelected);

            // Each operator entry becomes a combo item whose id is the entry cast to byte, and
            // RefreshChData matches conditional.conditional against these ids.
            for (int i = 0; i < Taldavo.ptcBConfig.GRAL_CNF_CMP.Length; i++)
                this.cmbCompareType.Items.Add(new Utils.ItemBIdName(((byte)Taldavo.ptcBConfig.GRAL_CNF_CMP[i]), "  " + Taldavo.ptcBConfig.GRAL_CNF_CMP[i].ToString()));
        }

        private void CtlInputCh1_ChannelSelected(DialogResult result)
        {
            // OK copies the picked channel id and Abort clears it; any other result leaves chId
            // unchanged. Both handled cases notify even while loadingConfig is set.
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

        public void LinkDeviceAndCh(ref Taldavo.ptcNG dev, ChConditional ch_conditional, Int32 time_step = 1)
        {
            this._dev = dev;
            this.conditional = ch_conditional;
            this.chData = new Taldavo.ptcBConfig.ChannelInfoConfig("");
            this.ctlInputChLink1.LinkDeviceAndCh(ref dev, conditional.chId);
            // time_step sets the spinner's arrow step; for example, 10 makes each click move the
            // time by 10 ms.
            this.nupTime.Increment = (Decimal)time_step;
        }

        public void RefreshChData()
        {
            this.ctlInputChLink1.RefreshChData(this.conditional.chId);
            // Editing is enabled only when the picker reports channel status 1.
            EnableComponents(this.ctlInputChLink1.chInfo.status == 1);

            // The value is shown rounded to four decimals, so 2.345678 shows as 2.3457. Setting
            // these controls fires their change handlers, which write back and notify unless
            // loadingConfig is true.
            this.txtValue.Text = Math.Round(this.conditional.value, 4).ToString("");
            // A stored time above the spinner's 60000 maximum makes the Value setter throw.
            this.nupTime.Value = this.conditional.time;
            this.lblCompareUnit.Text = this.ctlInputChLink1.chInfo.unidad;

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
            Single setVal = this.conditional.value;

            // Empty text, or text that Utils.isValueDecimalChanged rejects, leaves
            // conditional.value as it was.
            if (txtValue.Text != "" && Utils.isValueDecimalChanged(ref setVal, txtValue.Text))
            {
                this.conditional.value = setVal;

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
            this.conditional.time = Convert.ToUInt16(nupTime.Value);

            if (this.loadingConfig == false)
                NotifyChConfigurationChange();
        }

        void EnableComponents(bool enabled)
        {
            // The channel picker is not included here, so another channel can still be chosen
            // while the rest is disabled.
            cmbCompareType.Enabled = txtValue.Enabled = nupTime.Enabled = enabled;
        }
    }
}
