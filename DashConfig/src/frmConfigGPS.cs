/*
 * Shows and saves the GPS settings of the linked device. The constructor wires the master channel
 * control, the three reference links and the speed list. LoadConfiguration reads the RS232 master
 * config and two special channels into those controls. Any change calls ChangeConfig, which writes
 * the speed and all three references back in one pass and then reloads.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Edits the GPS: its serial port, the RS232 master channel "R00" (a CHRS232 whose config is a
    /// CHRS232_Master with the speed), and the channels the lap timing takes latitude, longitude
    /// (S01) and speed (S03) from, written with SetReferenceCH_Gps.
    /// </summary>
    public class frmConfigGPS : ChildForm
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private ctlChInfo ctlMainChInfo;
        private Label label1;
        private ComboBox cmbSpeed;
        private GroupBox groupBox2;
        private Label label2;
        private ctlInputChLink ctlInputChLinkLatitude;
        private Label label3;
        private ctlInputChLink ctlInputChLinkLongitude;
        private Label label4;
        private ctlInputChLink ctlInputChLinkSpeed;

        public frmConfigGPS(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);

            // Its chConfig is what LoadConfiguration and ChangeConfig cast to CHRS232.
            ctlMainChInfo.LinkDeviceAndCh(ref dev, ptcBConfig.ID_CH_RS232_MASTER);
            ctlMainChInfo.ChConfigurationChanged += ChangeConfig;
            ctlMainChInfo.ChListConfigurationChanged += ListLoadConfiguracion;

            foreach (ctlInputChLink link in new[] { ctlInputChLinkLatitude, ctlInputChLinkLongitude, ctlInputChLinkSpeed })
            {
                // Each link starts with an empty channel id; LoadConfiguration sets the real one
                // through RefreshChData.
                link.LinkDeviceAndCh(ref dev, "");
                link.ChConfigurationChanged += ChangeConfig;
                link.ChannelSelected += CtlInputChLink_ChannelSelected;
            }

            // The items are boxed uint values, so the (uint) unboxing in ChangeConfig matches
            // them. The list must be filled before LoadConfiguration selects the stored speed.
            foreach (uint bps in ptcBConfig.RS232_BPS)
                cmbSpeed.Items.Add(bps);
        }

        void CtlInputChLink_ChannelSelected(DialogResult result)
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
            // The flags are raised on the form and all four child controls before anything is
            // refreshed, and lowered only after everything is. Change events fired by the refresh,
            // such as SelectedIndexChanged from setting SelectedItem, therefore see the flags set.
            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLinkLatitude.loadingConfig =
                ctlInputChLinkLongitude.loadingConfig = ctlInputChLinkSpeed.loadingConfig = true;

            ctlMainChInfo.RefreshChData();
            ptcBConfig.CHRS232_Master master = (ptcBConfig.CHRS232_Master)((ptcBConfig.CHRS232)ctlMainChInfo.chConfig).config;
            cmbSpeed.SelectedItem = master.velocidad;

            object cnf = null;
            // cnf is reused for both reads. The lap time channel gives latitude (ch_ref1) and
            // longitude (ch_ref2), then the beacon channel gives speed (ch_ref1).
            _dev.GetConfigCH(ptcBConfig.ID_CH_RUN_LAP_TIME, ref cnf);
            ctlInputChLinkLatitude.RefreshChData(((ptcBConfig.CHSpecial)cnf).ch_ref1);
            ctlInputChLinkLongitude.RefreshChData(((ptcBConfig.CHSpecial)cnf).ch_ref2);
            _dev.GetConfigCH(ptcBConfig.ID_CH_BEACON, ref cnf);
            ctlInputChLinkSpeed.RefreshChData(((ptcBConfig.CHSpecial)cnf).ch_ref1);

            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLinkLatitude.loadingConfig =
                ctlInputChLinkLongitude.loadingConfig = ctlInputChLinkSpeed.loadingConfig = false;
        }

        protected override bool ChangeConfig()
        {
            if (base.ChangeConfig())
            {
                ptcBConfig.CHRS232 chConfig = (ptcBConfig.CHRS232)ctlMainChInfo.chConfig;
                ptcBConfig.CHRS232_Master master = (ptcBConfig.CHRS232_Master)chConfig.config;
                master.velocidad = (uint)cmbSpeed.SelectedItem;
                // Writing master back is what carries the new speed into ChangeConfiguration.
                chConfig.config = master;
                ctlMainChInfo.ChangeConfiguration(chConfig);

                // The three ids are written together, so changing one link also rewrites the other
                // two with their current ids.
                _dev.SetReferenceCH_Gps(ctlInputChLinkLatitude.chId, ctlInputChLinkLongitude.chId, ctlInputChLinkSpeed.chId);
                // Laps keeps S01 and enables its lap cut by the GPS, so an open Laps reloads.
                if (MdiParent != null)
                    Utils.LoadChildFormConfig(_dev, MdiParent.MdiChildren, "", "frmConfigLaps");

                // LoadConfiguration returns at once while _savingConfig is set, so it is cleared
                // first to let the reload run.
                _savingConfig = false;
                LoadConfiguration();
                return true;
            }
            return false;
        }

        private void cmbSpeed_SelectedIndexChanged(object sender, EventArgs e)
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
            this.cmbSpeed = new ComboBox();
            this.groupBox2 = new GroupBox();
            this.label2 = new Label();
            this.ctlInputChLinkLatitude = new DashConfig.ctlInputChLink();
            this.label3 = new Label();
            this.ctlInputChLinkLongitude = new DashConfig.ctlInputChLink();
            this.label4 = new Label();
            this.ctlInputChLinkSpeed = new DashConfig.ctlInputChLink();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ctlMainChInfo);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cmbSpeed);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(306, 87);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "GPS";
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
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Velocidad (bps)";
            // 
            // cmbSpeed
            // 
            this.cmbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpeed.Location = new System.Drawing.Point(123, 55);
            this.cmbSpeed.Name = "cmbSpeed";
            this.cmbSpeed.Size = new System.Drawing.Size(90, 21);
            this.cmbSpeed.TabIndex = 3;
            this.cmbSpeed.SelectedIndexChanged += new System.EventHandler(this.cmbSpeed_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.ctlInputChLinkLatitude);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.ctlInputChLinkLongitude);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.ctlInputChLinkSpeed);
            this.groupBox2.Location = new System.Drawing.Point(12, 105);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(306, 115);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Referencias";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Latitud";
            // 
            // ctlInputChLinkLatitude
            // 
            this.ctlInputChLinkLatitude.AutoSize = true;
            this.ctlInputChLinkLatitude.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkLatitude.Location = new System.Drawing.Point(123, 19);
            this.ctlInputChLinkLatitude.Name = "ctlInputChLinkLatitude";
            this.ctlInputChLinkLatitude.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkLatitude.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(10, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Longitud";
            // 
            // ctlInputChLinkLongitude
            // 
            this.ctlInputChLinkLongitude.AutoSize = true;
            this.ctlInputChLinkLongitude.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkLongitude.Location = new System.Drawing.Point(123, 50);
            this.ctlInputChLinkLongitude.Name = "ctlInputChLinkLongitude";
            this.ctlInputChLinkLongitude.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkLongitude.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(10, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Velocidad";
            // 
            // ctlInputChLinkSpeed
            // 
            this.ctlInputChLinkSpeed.AutoSize = true;
            this.ctlInputChLinkSpeed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkSpeed.Location = new System.Drawing.Point(123, 81);
            this.ctlInputChLinkSpeed.Name = "ctlInputChLinkSpeed";
            this.ctlInputChLinkSpeed.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkSpeed.TabIndex = 10;
            // 
            // frmConfigGPS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 232);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigGPS";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GPS";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
