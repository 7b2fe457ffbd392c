/*
 * Shows and saves the lambda settings of the linked device. LoadConfiguration copies the
 * CHSystem_Lambda fields from the main channel control into the input link and four spinners. A
 * change to any of them calls ChangeConfig, which writes all five fields back through
 * ChangeConfiguration and then reloads.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Edits the lambda channel "Y04", a CHSystem whose config is a CHSystem_Lambda: the input
    /// channel, its central value, the low and high limits and the tolerance.
    /// </summary>
    public class frmConfigLambda : ChildForm
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private ctlChInfo ctlMainChInfo;
        private Label label1;
        private ctlInputChLink ctlInputChLink1;
        private Label label2;
        internal NumericUpDown nupCentral;
        private Label label3;
        internal NumericUpDown nupLowLimit;
        private Label label4;
        internal NumericUpDown nupHighLimit;
        private Label label5;
        internal NumericUpDown nupTolerance;

        public frmConfigLambda(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);

            ctlMainChInfo.LinkDeviceAndCh(ref dev, ptcBConfig.ID_CH_LAMBDA);
            ctlMainChInfo.ChConfigurationChanged += ChangeConfig;
            ctlMainChInfo.ChListConfigurationChanged += ListLoadConfiguracion;

            // The link starts with an empty channel id; LoadConfiguration sets lambda.ch_in
            // through RefreshChData.
            ctlInputChLink1.LinkDeviceAndCh(ref dev, "");
            ctlInputChLink1.ChConfigurationChanged += ChangeConfig;
            ctlInputChLink1.ChannelSelected += CtlInputChLink1_ChannelSelected;
        }

        void CtlInputChLink1_ChannelSelected(DialogResult result)
        {
            // OK links the chosen channel and Abort unlinks it; both save.
            if (result == DialogResult.OK || result == DialogResult.Abort)
            {
                ChangeConfig();
            }
        }

        public override void LoadConfiguration()
        {
            if (_savingConfig) return;
            // The flags stay set across every refresh, including the four Value assignments whose
            // ValueChanged events reach UpdateParameters.
            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLink1.loadingConfig = true;

            ctlMainChInfo.RefreshChData();
            ptcBConfig.CHSystem_Lambda lambda = (ptcBConfig.CHSystem_Lambda)((ptcBConfig.CHSystem)ctlMainChInfo.chConfig).config;
            ctlInputChLink1.RefreshChData(lambda.ch_in);
            // The spinners accept only 0 to 100, with Minimum left at its default 0. A stored
            // value outside that range makes the Value setter throw ArgumentOutOfRangeException.
            nupCentral.Value = Convert.ToDecimal(lambda.central);
            nupLowLimit.Value = Convert.ToDecimal(lambda.low_limit);
            nupHighLimit.Value = Convert.ToDecimal(lambda.high_limit);
            nupTolerance.Value = Convert.ToDecimal(lambda.tolerance);

            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLink1.loadingConfig = false;
        }

        protected override bool ChangeConfig()
        {
            if (base.ChangeConfig())
            {
                ptcBConfig.CHSystem chConfig = (ptcBConfig.CHSystem)ctlMainChInfo.chConfig;
                ptcBConfig.CHSystem_Lambda lambda = (ptcBConfig.CHSystem_Lambda)chConfig.config;
                lambda.ch_in = ctlInputChLink1.chId;
                // Values make a float round trip. For example, 0.985 is stored as the nearest
                // float and comes back as 0.985, because Convert.ToDecimal keeps 7 significant
                // digits.
                lambda.central = Convert.ToSingle(nupCentral.Value);
                lambda.low_limit = Convert.ToSingle(nupLowLimit.Value);
                lambda.high_limit = Convert.ToSingle(nupHighLimit.Value);
                lambda.tolerance = Convert.ToSingle(nupTolerance.Value);
                chConfig.config = lambda;
                ctlMainChInfo.ChangeConfiguration(chConfig);

                // LoadConfiguration skips its work while _savingConfig is set, so the flag is
                // cleared before the reload.
                _savingConfig = false;
                LoadConfiguration();
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the shared ValueChanged handler of all four spinners. Each edit saves every
        /// lambda field, not only the one changed.
        /// </summary>
        private void UpdateParameters(object sender, EventArgs e)
        {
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
            this.groupBox1 = new GroupBox();
            this.ctlMainChInfo = new DashConfig.ctlChInfo();
            this.label1 = new Label();
            this.ctlInputChLink1 = new DashConfig.ctlInputChLink();
            this.label2 = new Label();
            this.nupCentral = new NumericUpDown();
            this.label3 = new Label();
            this.nupLowLimit = new NumericUpDown();
            this.label4 = new Label();
            this.nupHighLimit = new NumericUpDown();
            this.label5 = new Label();
            this.nupTolerance = new NumericUpDown();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupCentral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupLowLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupHighLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupTolerance)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ctlMainChInfo);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ctlInputChLink1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.nupCentral);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.nupLowLimit);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nupHighLimit);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.nupTolerance);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(306, 201);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Lambda";
            // 
            // ctlMainChInfo
            // 
            this.ctlMainChInfo.AutoSize = true;
            this.ctlMainChInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlMainChInfo.Location = new System.Drawing.Point(6, 19);
            this.ctlMainChInfo.Name = "ctlMainChInfo";
            this.ctlMainChInfo.Size = new System.Drawing.Size(285, 26);
            this.ctlMainChInfo.TabIndex = 1;
            // 
            // ctlInputChLink1
            // 
            this.ctlInputChLink1.AutoSize = true;
            this.ctlInputChLink1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLink1.Location = new System.Drawing.Point(123, 56);
            this.ctlInputChLink1.Name = "ctlInputChLink1";
            this.ctlInputChLink1.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLink1.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(10, 63);
            this.label1.Name = "label1";
            this.label1.TabIndex = 2;
            this.label1.Text = "Canal de Entrada";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 93);
            this.label2.Name = "label2";
            this.label2.TabIndex = 4;
            this.label2.Text = "Central";
            // 
            // nupCentral
            // 
            this.nupCentral.DecimalPlaces = 3;
            this.nupCentral.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nupCentral.Location = new System.Drawing.Point(123, 91);
            this.nupCentral.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nupCentral.Name = "nupCentral";
            this.nupCentral.Size = new System.Drawing.Size(68, 20);
            this.nupCentral.TabIndex = 5;
            this.nupCentral.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(10, 119);
            this.label3.Name = "label3";
            this.label3.TabIndex = 6;
            this.label3.Text = "Límite inferior";
            // 
            // nupLowLimit
            // 
            this.nupLowLimit.DecimalPlaces = 3;
            this.nupLowLimit.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nupLowLimit.Location = new System.Drawing.Point(123, 117);
            this.nupLowLimit.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nupLowLimit.Name = "nupLowLimit";
            this.nupLowLimit.Size = new System.Drawing.Size(68, 20);
            this.nupLowLimit.TabIndex = 7;
            this.nupLowLimit.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(10, 145);
            this.label4.Name = "label4";
            this.label4.TabIndex = 8;
            this.label4.Text = "Límite superior";
            // 
            // nupHighLimit
            // 
            this.nupHighLimit.DecimalPlaces = 3;
            this.nupHighLimit.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nupHighLimit.Location = new System.Drawing.Point(123, 143);
            this.nupHighLimit.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nupHighLimit.Name = "nupHighLimit";
            this.nupHighLimit.Size = new System.Drawing.Size(68, 20);
            this.nupHighLimit.TabIndex = 9;
            this.nupHighLimit.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(10, 171);
            this.label5.Name = "label5";
            this.label5.TabIndex = 10;
            this.label5.Text = "Tolerancia";
            // 
            // nupTolerance
            // 
            this.nupTolerance.DecimalPlaces = 3;
            this.nupTolerance.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nupTolerance.Location = new System.Drawing.Point(123, 169);
            this.nupTolerance.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nupTolerance.Name = "nupTolerance";
            this.nupTolerance.Size = new System.Drawing.Size(68, 20);
            this.nupTolerance.TabIndex = 11;
            this.nupTolerance.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // frmConfigLambda
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 225);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigLambda";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lambda";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupCentral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupLowLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupHighLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupTolerance)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
