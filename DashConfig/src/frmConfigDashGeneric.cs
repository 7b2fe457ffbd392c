/*
 * Shows and edits the display settings of one dash channel: its input channel, decimals, colour,
 * flash time, alarm mode and two conditional alarms. The constructor links each sub-control to the
 * device and routes its change events to ChangeConfig, while a channel-list change only reloads.
 * LoadConfiguration copies the stored CHDash_Generic into the controls while loading flags are
 * raised. ConditionalMsg turns each stored alarm into the form the alarm controls use.
 * ChangeChannel points the form at another channel id and reloads, and the channel's unit is set
 * only when an input channel is picked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Taldavo;

namespace DashConfig
{
	/// <summary>
	/// Edits one generic dash channel, a CHDash whose config is a CHDash_Generic. Every control
	/// change goes through ChangeConfig, which rewrites all fields from the controls and then
	/// reloads the form.
	/// </summary>
	public class frmConfigDashGeneric : ChildForm
	{
		private System.ComponentModel.IContainer components;
        private ctlChInfo ctlMainChInfo;
        private ctlInputChLink ctlInputChLink1;
        private Label label1;
        internal NumericUpDown nupDecimals;
        private GroupBox gboxVisualization;
        private Label label2;
        internal Button btnColor;
        private GroupBox gboxAlarms;
        internal NumericUpDown nupFlash;
        internal CheckBox chkAlarmMode;
        private Label label3;
        private Label label5;
        private ctlConditionalMsgChLink ctlConditionalMsgChLink2;
        private Label label4;
        private ctlConditionalMsgChLink ctlConditionalMsgChLink1;
        private Label label6;

        /// <summary>
        /// chId selects the channel the form edits. The input link and both alarm links start with
        /// no channel, the first comparator, zero value and time, an empty message and Color.Empty.
        /// </summary>
        public frmConfigDashGeneric(ref ptcNG dev, string chId)
		{
			InitializeComponent();

            LinkDevice(ref dev);

            // chId is only the starting channel. ChangeChannel can point ctlMainChInfo at another
            // channel later without rebuilding the form.
            ctlMainChInfo.LinkDeviceAndCh(ref dev, chId);
            ctlMainChInfo.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ChangeConfig);
            // A change to the channel list reloads the form instead of saving it.
            ctlMainChInfo.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ListLoadConfiguracion);

            ctlInputChLink1.LinkDeviceAndCh(ref dev, "");
            ctlInputChLink1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ChangeConfig);
            ctlInputChLink1.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(CtlInputChLink1_ChannelSelected);

            // Arguments follow the order ConditionalMsg uses: channel id, comparator, value, time,
            // message, colour, message time. Here the comparator is the first entry of
            // GRAL_CNF_CMP and everything else is empty or zero.
            ctlConditionalMsgChLink1.LinkDeviceAndCh(ref dev, new ctlConditionalMsgChLink.ChConditionalMsg("", ptcBConfig.GRAL_CNF_CMP[0], 0.0f, 0, "", Color.Empty, 0));
            ctlConditionalMsgChLink1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ChangeConfig);

            ctlConditionalMsgChLink2.LinkDeviceAndCh(ref dev, new ctlConditionalMsgChLink.ChConditionalMsg("", ptcBConfig.GRAL_CNF_CMP[0], 0.0f, 0, "", Color.Empty, 0));
            ctlConditionalMsgChLink2.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ChangeConfig);
        }

        /// <summary>
        /// OK copies the linked input channel's unit onto this channel. Abort clears the unit to an
        /// empty string. Any other result leaves the unit and config untouched.
        /// </summary>
        void CtlInputChLink1_ChannelSelected(DialogResult result)
        {
            if (result == DialogResult.OK)
            {
                // ChangeConfig in this form never sets the unit, unlike frmConfigControl, so this
                // handler is the only place the unit follows the input channel.
                _dev.SetUnityCH(ctlMainChInfo.chId, ctlInputChLink1.chInfo.unidad);
                // The list is reloaded before saving, so ChangeConfig runs against the updated
                // unit.
                ListLoadConfiguracion();
                ChangeConfig();
            }
            else if (result == DialogResult.Abort)
            {
                _dev.SetUnityCH(ctlMainChInfo.chId, "");
                ListLoadConfiguracion();
                ChangeConfig();
            }
        }

        public override void ChangeChannel(string ch_id)
        {
            // The main control is switched first, so LoadConfiguration reads the new channel's
            // config and refreshes the input and alarm links from it.
            ctlMainChInfo.ChangeChannel(ch_id);
            LoadConfiguration();
        }

        public override void LoadConfiguration()
        {
            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLink1.loadingConfig =
                ctlConditionalMsgChLink1.loadingConfig = ctlConditionalMsgChLink2.loadingConfig = true;

            ctlMainChInfo.RefreshChData();
            // Both casts throw InvalidCastException unless the selected channel is a CHDash whose
            // config is a CHDash_Generic.
            ptcBConfig.CHDash chCnf = (ptcBConfig.CHDash)ctlMainChInfo.chConfig;
            ptcBConfig.CHDash_Generic dash = (ptcBConfig.CHDash_Generic)chCnf.config;

            ctlInputChLink1.RefreshChData(dash.ch_in);
            // The spinner accepts 0..2, so a stored point above 2 makes this assignment throw.
            nupDecimals.Value = dash.point;
            // The stored uint is read as ARGB bits: 0xFFFFFFFF becomes -1, which is opaque white,
            // and a stored 0 gives transparent black.
            btnColor.BackColor = Color.FromArgb((int)dash.color);
            // A new channel holds 0, below the spinner's 50 ms.
            nupFlash.Value = Math.Max(nupFlash.Minimum, dash.flash_time);
            // Any method value other than 1 shows as unchecked, and the next save writes it back
            // as 0.
            chkAlarmMode.Checked = dash.method == 1;

            // cond[0] and cond[1] are read without a null check, so the stored config must already
            // hold both entries when it is loaded.
            ctlConditionalMsgChLink1.conditional = ConditionalMsg(dash.cond[0]);
            ctlConditionalMsgChLink1.RefreshChData();
            ctlConditionalMsgChLink2.conditional = ConditionalMsg(dash.cond[1]);
            ctlConditionalMsgChLink2.RefreshChData();

            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLink1.loadingConfig =
                ctlConditionalMsgChLink1.loadingConfig = ctlConditionalMsgChLink2.loadingConfig = false;
        }

        private static ctlConditionalMsgChLink.ChConditionalMsg ConditionalMsg(ptcBConfig.CHDash_GenericCond cond)
        {
            // Field order matches the constructor calls in frmConfigDashGeneric. The colour goes
            // through the same uint-to-ARGB step as btnColor.
            return new ctlConditionalMsgChLink.ChConditionalMsg(cond.ch_in, cond.cmp, cond.value, cond.time, cond.msg,
                                                                Color.FromArgb((int)cond.color), cond.msg_time);
        }

        protected override bool ChangeConfig()
        {
            // When the base refuses, nothing is written and the caller gets false.
            if (base.ChangeConfig())
            {
                ptcBConfig.CHDash chCnf = (ptcBConfig.CHDash)ctlMainChInfo.chConfig;
                ptcBConfig.CHDash_Generic dash = (ptcBConfig.CHDash_Generic)chCnf.config;
                
                // The input link's chId is stored as it is, and whether it is empty decides the
                // white-colour rule below.
                dash.ch_in = ctlInputChLink1.chId;
                // nupDecimals is limited to 0..2, so the byte conversion cannot overflow.
                dash.point = Convert.ToByte(nupDecimals.Value);
                dash.color = Utils.ColorToUInt32(btnColor.BackColor);
                // A linked channel is never stored with colour 0; white replaces it. With no input
                // channel, 0 is kept.
                if (!string.IsNullOrEmpty(dash.ch_in) && dash.color == 0)
                    dash.color = Utils.ColorToUInt32(Color.White);
                // nupFlash runs from 50 to 30000 ms, which fits a UInt16 (max 65535).
                dash.flash_time = Convert.ToUInt16(nupFlash.Value);
                // 1 when "Modo Continuo" is checked, otherwise 0.
                dash.method = (byte)(chkAlarmMode.Checked ? 1 : 0);
                
                // Created only when missing, always with two entries. An existing array must
                // already hold at least two.
                if (dash.cond == null)
                {
                    dash.cond = new ptcBConfig.CHDash_GenericCond[2];
                    dash.cond[0] = new ptcBConfig.CHDash_GenericCond();
                    dash.cond[1] = new ptcBConfig.CHDash_GenericCond();
                }
                // Alarm 1 maps to cond[0] and Alarm 2 to cond[1]. The label states Alarm 2 is
                // evaluated only while Alarm 1 is inactive.
                dash.cond[0].ch_in = ctlConditionalMsgChLink1.conditional.chId;
                dash.cond[0].cmp = ctlConditionalMsgChLink1.conditional.conditional;
                dash.cond[0].value = ctlConditionalMsgChLink1.conditional.condValue;
                dash.cond[0].time = ctlConditionalMsgChLink1.conditional.condTime;
                dash.cond[0].msg = ctlConditionalMsgChLink1.conditional.message;
                dash.cond[0].msg_time = ctlConditionalMsgChLink1.conditional.messageTime;
                dash.cond[0].color = Utils.ColorToUInt32(ctlConditionalMsgChLink1.conditional.messageColor);
                // Same rule as for the main colour: an alarm with a channel and colour 0 is saved
                // as white, and an alarm with no channel keeps 0.
                if (!string.IsNullOrEmpty(dash.cond[0].ch_in) && dash.cond[0].color == 0)
                    dash.cond[0].color = Utils.ColorToUInt32(Color.White);

                dash.cond[1].ch_in = ctlConditionalMsgChLink2.conditional.chId;
                dash.cond[1].cmp = ctlConditionalMsgChLink2.conditional.conditional;
                dash.cond[1].value = ctlConditionalMsgChLink2.conditional.condValue;
                dash.cond[1].time = ctlConditionalMsgChLink2.conditional.condTime;
                dash.cond[1].msg = ctlConditionalMsgChLink2.conditional.message;
                dash.cond[1].msg_time = ctlConditionalMsgChLink2.conditional.messageTime;
                dash.cond[1].color = Utils.ColorToUInt32(ctlConditionalMsgChLink2.conditional.messageColor);
                if (!string.IsNullOrEmpty(dash.cond[1].ch_in) && dash.cond[1].color == 0)
                    dash.cond[1].color = Utils.ColorToUInt32(Color.White);

                chCnf.config = dash;

                // Called only after both alarms are written, so this one call carries every field.
                ctlMainChInfo.ChangeConfiguration(chCnf);
                // Reload after storing so the controls show what was actually saved, e.g. white in
                // place of colour 0.
                LoadConfiguration();

                // True tells the caller the controls now show the saved config, reloaded just
                // above.
                return true;
            }
            return false;
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            // A new dialog is created on each click and is not given the button's colour, so it
            // opens on its default of black rather than the current choice.
            ColorDialog colorDialog = new ColorDialog();
            // A cancelled dialog leaves the button colour unchanged and saves nothing.
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                ((Button)sender).BackColor = colorDialog.Color;
                ChangeConfig();
            }
        }

        /// <summary>
        /// Shared by decimals, flash time and alarm mode.
        /// </summary>
        private void UpdateParameters(object sender, EventArgs e)
        {
            // These controls also raise their events when LoadConfiguration assigns them a
            // different value, and _loadingConfig is still true at that point.
            ChangeConfig();
        }

        private void gboxAlarms_Paint(object sender, PaintEventArgs e)
		{
            // Both group boxes use the same drawing helper and differ only in the colours passed.
            Utils.DrawGroupBox(sender as GroupBox, e.Graphics, Color.OrangeRed, Color.OrangeRed);
        }

		private void gboxVisualization_Paint(object sender, PaintEventArgs e)
		{
            Utils.DrawGroupBox(sender as GroupBox, e.Graphics, Color.DarkGreen, Color.DarkGreen);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigDashGeneric));
            this.ctlMainChInfo = new DashConfig.ctlChInfo();
            this.label1 = new Label();
            this.ctlInputChLink1 = new DashConfig.ctlInputChLink();
            this.nupDecimals = new NumericUpDown();
            this.gboxVisualization = new GroupBox();
            this.label2 = new Label();
            this.btnColor = new Button();
            this.gboxAlarms = new GroupBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.ctlConditionalMsgChLink2 = new ctlConditionalMsgChLink();
            this.label4 = new Label();
            this.ctlConditionalMsgChLink1 = new ctlConditionalMsgChLink();
            this.label3 = new Label();
            this.nupFlash = new NumericUpDown();
            this.chkAlarmMode = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nupDecimals)).BeginInit();
            this.gboxVisualization.SuspendLayout();
            this.gboxAlarms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupFlash)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlMainChInfo
            // 
            this.ctlMainChInfo.AutoSize = true;
            this.ctlMainChInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlMainChInfo.Location = new System.Drawing.Point(12, 12);
            this.ctlMainChInfo.Name = "ctlMainChInfo";
            this.ctlMainChInfo.Size = new System.Drawing.Size(285, 26);
            this.ctlMainChInfo.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Canal de Entrada";
            // 
            // ctlInputChLink1
            // 
            this.ctlInputChLink1.AutoSize = true;
            this.ctlInputChLink1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLink1.Location = new System.Drawing.Point(101, 16);
            this.ctlInputChLink1.Name = "ctlInputChLink1";
            this.ctlInputChLink1.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLink1.TabIndex = 5;
            // 
            // nupDecimals
            // 
            this.nupDecimals.Location = new System.Drawing.Point(295, 21);
            this.nupDecimals.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nupDecimals.Name = "nupDecimals";
            this.nupDecimals.Size = new System.Drawing.Size(48, 20);
            this.nupDecimals.TabIndex = 246;
            this.nupDecimals.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // gboxVisualization
            // 
            this.gboxVisualization.Controls.Add(this.label2);
            this.gboxVisualization.Controls.Add(this.btnColor);
            this.gboxVisualization.Controls.Add(this.ctlInputChLink1);
            this.gboxVisualization.Controls.Add(this.nupDecimals);
            this.gboxVisualization.Controls.Add(this.label1);
            this.gboxVisualization.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gboxVisualization.Location = new System.Drawing.Point(12, 44);
            this.gboxVisualization.Name = "gboxVisualization";
            this.gboxVisualization.Size = new System.Drawing.Size(456, 57);
            this.gboxVisualization.TabIndex = 247;
            this.gboxVisualization.TabStop = false;
            this.gboxVisualization.Text = "Visualización";
            this.gboxVisualization.Paint += new System.Windows.Forms.PaintEventHandler(this.gboxVisualization_Paint);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(233, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 248;
            this.label2.Text = "Decimales";
            // 
            // btnColor
            // 
            this.btnColor.BackColor = Color.White;
            this.btnColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnColor.Location = new System.Drawing.Point(361, 19);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(75, 23);
            this.btnColor.TabIndex = 247;
            this.btnColor.Text = "Color";
            this.btnColor.UseVisualStyleBackColor = false;
            this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // gboxAlarms
            // 
            this.gboxAlarms.AutoSize = true;
            this.gboxAlarms.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gboxAlarms.Controls.Add(this.label6);
            this.gboxAlarms.Controls.Add(this.label5);
            this.gboxAlarms.Controls.Add(this.ctlConditionalMsgChLink2);
            this.gboxAlarms.Controls.Add(this.label4);
            this.gboxAlarms.Controls.Add(this.ctlConditionalMsgChLink1);
            this.gboxAlarms.Controls.Add(this.label3);
            this.gboxAlarms.Controls.Add(this.nupFlash);
            this.gboxAlarms.Controls.Add(this.chkAlarmMode);
            this.gboxAlarms.Location = new System.Drawing.Point(12, 107);
            this.gboxAlarms.Name = "gboxAlarms";
            this.gboxAlarms.Size = new System.Drawing.Size(458, 226);
            this.gboxAlarms.TabIndex = 248;
            this.gboxAlarms.TabStop = false;
            this.gboxAlarms.Text = "Alarmas";
            this.gboxAlarms.Paint += new System.Windows.Forms.PaintEventHandler(this.gboxAlarms_Paint);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(81, 135);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(217, 13);
            this.label6.TabIndex = 254;
            this.label6.Text = "(Se evalúa mientras Alarma 1 no esté activa)";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(18, 134);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 253;
            this.label5.Text = "Alarma 2";
            // 
            // ctlConditionalMsgChLink2
            // 
            this.ctlConditionalMsgChLink2.AutoSize = true;
            this.ctlConditionalMsgChLink2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlConditionalMsgChLink2.conditional = null;
            this.ctlConditionalMsgChLink2.Location = new System.Drawing.Point(18, 151);
            this.ctlConditionalMsgChLink2.Margin = new System.Windows.Forms.Padding(0);
            this.ctlConditionalMsgChLink2.Name = "ctlConditionalMsgChLink2";
            this.ctlConditionalMsgChLink2.Size = new System.Drawing.Size(437, 59);
            this.ctlConditionalMsgChLink2.TabIndex = 252;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(18, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 251;
            this.label4.Text = "Alarma 1";
            // 
            // ctlConditionalMsgChLink1
            // 
            this.ctlConditionalMsgChLink1.AutoSize = true;
            this.ctlConditionalMsgChLink1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlConditionalMsgChLink1.conditional = null;
            this.ctlConditionalMsgChLink1.Location = new System.Drawing.Point(18, 66);
            this.ctlConditionalMsgChLink1.Margin = new System.Windows.Forms.Padding(0);
            this.ctlConditionalMsgChLink1.Name = "ctlConditionalMsgChLink1";
            this.ctlConditionalMsgChLink1.Size = new System.Drawing.Size(437, 59);
            this.ctlConditionalMsgChLink1.TabIndex = 250;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(186, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 249;
            this.label3.Text = "ms";
            // 
            // nupFlash
            // 
            this.nupFlash.Location = new System.Drawing.Point(122, 17);
            this.nupFlash.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nupFlash.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nupFlash.Name = "nupFlash";
            this.nupFlash.Size = new System.Drawing.Size(58, 20);
            this.nupFlash.TabIndex = 245;
            this.nupFlash.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nupFlash.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // chkAlarmMode
            // 
            this.chkAlarmMode.AutoSize = true;
            this.chkAlarmMode.Location = new System.Drawing.Point(18, 19);
            this.chkAlarmMode.Name = "chkAlarmMode";
            this.chkAlarmMode.Size = new System.Drawing.Size(98, 17);
            this.chkAlarmMode.TabIndex = 244;
            this.chkAlarmMode.Text = "Modo Continuo";
            this.chkAlarmMode.UseVisualStyleBackColor = true;
            this.chkAlarmMode.CheckedChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // frmConfigDashGeneric
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(480, 342);
            this.Controls.Add(this.gboxAlarms);
            this.Controls.Add(this.gboxVisualization);
            this.Controls.Add(this.ctlMainChInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigDashGeneric";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Genéricos";
            ((System.ComponentModel.ISupportInitialize)(this.nupDecimals)).EndInit();
            this.gboxVisualization.ResumeLayout(false);
            this.gboxVisualization.PerformLayout();
            this.gboxAlarms.ResumeLayout(false);
            this.gboxAlarms.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupFlash)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

	}
}
