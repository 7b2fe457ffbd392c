/*
 * Binds the device channel "S00" to an input-channel picker and a limit spinner. The constructor
 * links both controls to the device and routes their change events, including list changes, to
 * ChangeConfig. ChangeConfig writes the picked channel and the limit into the channel's CHSpecial,
 * puts the input channel's unit on "S00", and pushes both the config and the limit. It then
 * reloads. LoadConfiguration works the other way, filling the controls while loading flags are
 * raised on the form and on both controls.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
	/// <summary>
	/// Edits the fixed engine-speed channel "S00" as a CHSpecial. ch_ref1 holds the input channel
	/// and value_ref1 holds the speed limit.
	/// </summary>
	public class frmConfigControl : ChildForm
    {
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColorDialog colorDialog;
        private GroupBox groupBox1;
        private ctlChInfo ctlMainChInfoRPM;
        private Label label1;
        private ctlInputChLink ctlInputChLinkRPMIn;
        internal Label Label7;
        internal NumericUpDown nupRPMLimit;

        public frmConfigControl(ref ptcNG dev)
		{
			InitializeComponent();

            LinkDevice(ref dev);

            ctlMainChInfoRPM.LinkDeviceAndCh(ref dev, "S00");
            ctlMainChInfoRPM.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ChangeConfig);
            // Unlike the generic form, a list change saves rather than only reloading.
            ctlMainChInfoRPM.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ChangeConfig);

            // Starts with no channel. LoadConfiguration later points it at the stored ch_ref1.
            ctlInputChLinkRPMIn.LinkDeviceAndCh(ref dev, "");
            ctlInputChLinkRPMIn.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(ChangeConfig);
            ctlInputChLinkRPMIn.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(CtlInputChLink_ChannelSelected);
        }

        void CtlInputChLink_ChannelSelected(DialogResult result)
        {
            // OK and Abort both save. The unit is then copied from whatever input channel is
            // linked.
            if (result == DialogResult.OK || result == DialogResult.Abort)
            {
                ChangeConfig();
            }
        }

        public override void LoadConfiguration()
        {
            // Skipped while a save is in progress. ChangeConfig clears _savingConfig before
            // calling this.
            if (_savingConfig) return;
            // One chained assignment raises the form's flag and both controls' flags. They stay
            // true until the matching clear at the end of the method, so they cover every refresh
            // and the spinner update below.
            _loadingConfig = ctlMainChInfoRPM.loadingConfig = ctlInputChLinkRPMIn.loadingConfig = true;

            // Must run before chConfig is read below.
            ctlMainChInfoRPM.RefreshChData();

            ptcBConfig.CHSpecial chConfig = (ptcBConfig.CHSpecial)ctlMainChInfoRPM.chConfig;
            // Rounds to nearest, ties to even: 6500.5 gives 6500. The result must lie within
            // 0..20000, or setting Value throws.
            nupRPMLimit.Value = Convert.ToInt32(chConfig.value_ref1);
            // Shows the stored input channel in the picker by its id.
            ctlInputChLinkRPMIn.RefreshChData(chConfig.ch_ref1);

            _loadingConfig = ctlMainChInfoRPM.loadingConfig = ctlInputChLinkRPMIn.loadingConfig = false;
        }

        protected override bool ChangeConfig()
        {
            if (base.ChangeConfig())
            {
                ptcBConfig.CHSpecial chConfig = (ptcBConfig.CHSpecial)ctlMainChInfoRPM.chConfig;
                chConfig.ch_ref1 = ctlInputChLinkRPMIn.chId;
                // Whole spinner values convert exactly, e.g. 6500 becomes 6500f, so saving and
                // then reloading gives back the same number.
                chConfig.value_ref1 = Convert.ToSingle(nupRPMLimit.Value);

                // Runs on every save, so the unit of "S00" follows whichever input channel is
                // currently linked.
                _dev.SetUnityCH(ctlMainChInfoRPM.chId, ctlInputChLinkRPMIn.chInfo.unidad);
                ctlMainChInfoRPM.ChangeConfiguration(chConfig);

                // The limit is also sent to the device separately from the channel configuration.
                _dev.UpdateRPMLimit(Convert.ToSingle(nupRPMLimit.Value));

                // Cleared first, because LoadConfiguration returns at once while it is set.
                _savingConfig = false;
                LoadConfiguration();

                // Tells the caller the config was written and the form reloaded.
                return true;
            }
            return false;
        }

        private void nupRPMLimit_ValueChanged(object sender, EventArgs e)
        {
            // Also raised when LoadConfiguration assigns a different Value, and _loadingConfig is
            // still true at that point.
            ChangeConfig();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigControl));
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.groupBox1 = new GroupBox();
            this.Label7 = new Label();
            this.nupRPMLimit = new NumericUpDown();
            this.label1 = new Label();
            this.ctlMainChInfoRPM = new DashConfig.ctlChInfo();
            this.ctlInputChLinkRPMIn = new DashConfig.ctlInputChLink();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupRPMLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Label7);
            this.groupBox1.Controls.Add(this.nupRPMLimit);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ctlMainChInfoRPM);
            this.groupBox1.Controls.Add(this.ctlInputChLinkRPMIn);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(306, 123);
            this.groupBox1.TabIndex = 353;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "RPM";
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label7.Location = new System.Drawing.Point(10, 93);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(64, 13);
            this.Label7.TabIndex = 356;
            this.Label7.Text = "RPM Limit";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nupRPMLimit
            // 
            this.nupRPMLimit.Location = new System.Drawing.Point(123, 91);
            this.nupRPMLimit.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.nupRPMLimit.Name = "nupRPMLimit";
            this.nupRPMLimit.Size = new System.Drawing.Size(68, 20);
            this.nupRPMLimit.TabIndex = 355;
            this.nupRPMLimit.ValueChanged += new System.EventHandler(this.nupRPMLimit_ValueChanged);            
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(10, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 13);
            this.label1.TabIndex = 354;
            this.label1.Text = "Canal de Entrada";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlMainChInfoRPM
            // 
            this.ctlMainChInfoRPM.AutoSize = true;
            this.ctlMainChInfoRPM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlMainChInfoRPM.Location = new System.Drawing.Point(6, 19);
            this.ctlMainChInfoRPM.Name = "ctlMainChInfoRPM";
            this.ctlMainChInfoRPM.Size = new System.Drawing.Size(285, 26);
            this.ctlMainChInfoRPM.TabIndex = 352;
            // 
            // ctlInputChLinkRPMIn
            // 
            this.ctlInputChLinkRPMIn.AutoSize = true;
            this.ctlInputChLinkRPMIn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkRPMIn.Location = new System.Drawing.Point(123, 56);
            this.ctlInputChLinkRPMIn.Name = "ctlInputChLinkRPMIn";
            this.ctlInputChLinkRPMIn.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkRPMIn.TabIndex = 351;
            // 
            // frmConfigControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 145);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigControl";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Control";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupRPMLimit)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

    }
}
