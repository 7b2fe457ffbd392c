/*
 * ctlMainChInfo is bound to the master channel and holds its config. LoadConfiguration copies the
 * three master fields into the spinners. Any spinner change, or a channel edit raised by the
 * control, calls ChangeConfig, which writes the fields back through
 * ctlMainChInfo.ChangeConfiguration. Setting the spinners raises ValueChanged, so
 * LoadConfiguration marks _loadingConfig on both the form and the control while it does so.
 * base.ChangeConfig decides whether each change goes ahead.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Edits the dash master channel "U00", a CHDash whose config is a CHDash_Master: backlight
    /// (percent), the delay between messages and the main screen.
    /// </summary>
    public class frmConfigDashMaster : ChildForm
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private ctlChInfo ctlMainChInfo;
        private Label label1;
        internal NumericUpDown nupBacklight;
        private Label label2;
        internal NumericUpDown nupMsgDelay;
        private Label label3;
        internal NumericUpDown nupMainScreen;

        public frmConfigDashMaster(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);

            ctlMainChInfo.LinkDeviceAndCh(ref dev, ptcBConfig.ID_CH_DASH_MASTER);
            ctlMainChInfo.ChConfigurationChanged += ChangeConfig;
            ctlMainChInfo.ChListConfigurationChanged += ListLoadConfiguracion;
        }

        public override void LoadConfiguration()
        {
            // Skipped while a save is under way, so a reload cannot overwrite the values being
            // written.
            if (_savingConfig) return;
            _loadingConfig = ctlMainChInfo.loadingConfig = true;

            ctlMainChInfo.RefreshChData();
            // The channel config must be a CHDash holding a CHDash_Master, or the casts throw.
            ptcBConfig.CHDash_Master master = (ptcBConfig.CHDash_Master)((ptcBConfig.CHDash)ctlMainChInfo.chConfig).config;
            // A value outside a spinner's range makes Value throw: backlight must be 0 to 100 and
            // the other two 0 to 255.
            nupBacklight.Value = master.backlight;
            nupMsgDelay.Value = master.inter_msg_delay;
            nupMainScreen.Value = master.main_screen;

            _loadingConfig = ctlMainChInfo.loadingConfig = false;
        }

        protected override bool ChangeConfig()
        {
            if (base.ChangeConfig())
            {
                ptcBConfig.CHDash chConfig = (ptcBConfig.CHDash)ctlMainChInfo.chConfig;
                ptcBConfig.CHDash_Master master = (ptcBConfig.CHDash_Master)chConfig.config;
                // The spinners' limits keep the values within a byte, and backlight within 100.
                master.backlight = Convert.ToByte(nupBacklight.Value);
                master.inter_msg_delay = Convert.ToByte(nupMsgDelay.Value);
                master.main_screen = Convert.ToByte(nupMainScreen.Value);
                chConfig.config = master;
                ctlMainChInfo.ChangeConfiguration(chConfig);

                // LoadConfiguration returns at once while _savingConfig is set, so the flag is
                // cleared first to let the reload read the stored values back into the spinners.
                _savingConfig = false;
                LoadConfiguration();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared ValueChanged handler of all three spinners.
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
            this.nupBacklight = new NumericUpDown();
            this.label2 = new Label();
            this.nupMsgDelay = new NumericUpDown();
            this.label3 = new Label();
            this.nupMainScreen = new NumericUpDown();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupBacklight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMsgDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMainScreen)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ctlMainChInfo);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nupBacklight);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.nupMsgDelay);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.nupMainScreen);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(306, 141);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dash";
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
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(10, 58);
            this.label1.Name = "label1";
            this.label1.TabIndex = 2;
            this.label1.Text = "Brillo (%)";
            // 
            // nupBacklight
            // 
            this.nupBacklight.Location = new System.Drawing.Point(171, 56);
            this.nupBacklight.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nupBacklight.Name = "nupBacklight";
            this.nupBacklight.Size = new System.Drawing.Size(68, 20);
            this.nupBacklight.TabIndex = 3;
            this.nupBacklight.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 84);
            this.label2.Name = "label2";
            this.label2.TabIndex = 4;
            this.label2.Text = "Retardo entre mensajes";
            // 
            // nupMsgDelay
            // 
            this.nupMsgDelay.Location = new System.Drawing.Point(171, 82);
            this.nupMsgDelay.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nupMsgDelay.Name = "nupMsgDelay";
            this.nupMsgDelay.Size = new System.Drawing.Size(68, 20);
            this.nupMsgDelay.TabIndex = 5;
            this.nupMsgDelay.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(10, 110);
            this.label3.Name = "label3";
            this.label3.TabIndex = 6;
            this.label3.Text = "Pantalla principal";
            // 
            // nupMainScreen
            // 
            this.nupMainScreen.Location = new System.Drawing.Point(171, 108);
            this.nupMainScreen.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nupMainScreen.Name = "nupMainScreen";
            this.nupMainScreen.Size = new System.Drawing.Size(68, 20);
            this.nupMainScreen.TabIndex = 7;
            this.nupMainScreen.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // frmConfigDashMaster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 165);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigDashMaster";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Master";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupBacklight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMsgDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMainScreen)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
