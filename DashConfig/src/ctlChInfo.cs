using System;
using System.Drawing;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Cabecera de una pantalla de canal: estado (encendido/apagado), id, nombre y unidad del canal,
    /// editables sobre la configuración del dispositivo. chConfig es la configuración del canal que
    /// el formulario modifica y vuelve a escribir con ChangeConfiguration.
    /// </summary>
    public class ctlChInfo : uctlMainChannel
    {
        /// <summary>
        /// Raised when the user changes the channel's name or status, or a written configuration
        /// changes its status, so the channel list reloads.
        /// </summary>
        public event ChangeConfigurationEventHandler ChListConfigurationChanged;

        /// <summary>
        /// True while the controls are being filled from the channel, so their change handlers do
        /// nothing.
        /// </summary>
        private bool refreshing;

        public string chId { get { return chData != null ? chData.id : ""; } }
        public ptcBConfig.ChannelInfo chInfo { get { return chData != null ? chData.info : new ptcBConfig.ChannelInfo(); } }
        public object chConfig { get { return chData?.config; } }

        public ctlChInfo()
        {
            InitializeComponent();
        }

        public void LinkDeviceAndCh(ref ptcNG dev, string chId)
        {
            _dev = dev;
            chData = new ptcBConfig.ChannelInfoConfig(chId);
            RefreshChData();
        }

        /// <summary>
        /// Reads the channel's info and configuration from the device configuration and shows them.
        /// </summary>
        public void RefreshChData()
        {
            if (_dev == null) return;

            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            object cfg = null;
            // An unknown or empty id leaves an empty info and a null configuration.
            if (_dev.GetInfoCH(chData.id, ref info))
                _dev.GetConfigCH(chData.id, ref cfg);
            chData.info = info;
            chData.config = cfg;

            refreshing = true;
            lblId.Text = chData.id;
            txtName.Text = info.name ?? "";
            txtName.ForeColor = Color.Black;
            txtUnit.Text = info.unidad ?? "";
            txtName.Enabled = txtUnit.Enabled = picStatus.Enabled = chData.id != "";
            refreshing = false;

            UpdateStatus();
        }

        public void ChangeChannel(string chId)
        {
            chData.id = chId;
            RefreshChData();
        }

        /// <summary>
        /// Keeps the configuration in the control without writing it to the device.
        /// </summary>
        public void SetConfig(object config)
        {
            chData.config = config;
        }

        /// <summary>
        /// Writes the configuration to the device (the library reports it to the main window). The
        /// library may switch the channel off or mark it invalid for that configuration; only then
        /// is the list told, so a form that reloads on ChListConfigurationChanged stops after one
        /// round.
        /// </summary>
        public bool ChangeConfiguration(object config)
        {
            chData.config = config;
            bool ok = _dev.SetConfigCH(chData.id, config);

            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            _dev.GetInfoCH(chData.id, ref info);
            bool listChanged = info.status != chData.info.status || info.sts_cfg != chData.info.sts_cfg;
            chData.info = info;
            UpdateStatus();

            if (listChanged) ChListConfigurationChanged?.Invoke();
            return ok;
        }

        /// <summary>
        /// Same pictures as ChildForm.UpdateChStatus: disabled when the channel can't be configured
        /// or its name is rejected, otherwise on or off.
        /// </summary>
        private void UpdateStatus()
        {
            ptcBConfig.ChannelInfo info = chData.info;
            if (chData.id == "" || !info.sts_cfg || !_dev.CheckNameCH(info.id, info.name))
                picStatus.Image = Properties.Resources.sw_dis;
            else if (info.status == 1)
                picStatus.Image = Properties.Resources.sw_on;
            else
                picStatus.Image = Properties.Resources.sw_off;
        }

        /// <summary>
        /// A channel that can't be configured is always switched off instead of toggled.
        /// </summary>
        private void picStatus_Click(object sender, EventArgs e)
        {
            if (_dev == null || chData.id == "") return;

            bool on = chData.info.sts_cfg && chData.info.status == 0;
            _dev.SetStatusCH(chData.id, on);
            // Read back: the library refuses to switch on a channel without a name.
            RefreshChData();
            if (!loadingConfig) ChListConfigurationChanged?.Invoke();
        }

        /// <summary>
        /// Shows in red a name another channel already has.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (refreshing || _dev == null) return;
            txtName.ForeColor = txtName.Text == "" || _dev.CheckNameCH(chData.id, txtName.Text) ? Color.Black : Color.Red;
        }

        /// <summary>
        /// As ChildForm.ChangeChName: a refused name keeps the old one, switches the channel off and
        /// stays in the box in red. The library switches off a channel left without a name.
        /// </summary>
        private void txtName_Validated(object sender, EventArgs e)
        {
            if (_dev == null || chData.id == "" || txtName.Text == chData.info.name) return;

            string name = txtName.Text;
            bool refused = !_dev.SetNameCH(chData.id, name);
            if (refused) _dev.SetStatusCH(chData.id, false);
            RefreshChData();
            if (refused)
            {
                refreshing = true;
                txtName.Text = name;
                txtName.ForeColor = Color.Red;
                refreshing = false;
            }
            if (!loadingConfig) ChListConfigurationChanged?.Invoke();
        }

        private void txtUnit_Validated(object sender, EventArgs e)
        {
            if (_dev == null || chData.id == "" || txtUnit.Text == chData.info.unidad) return;

            _dev.SetUnityCH(chData.id, txtUnit.Text);
            RefreshChData();
            // The unit is saved with the form's configuration.
            if (!loadingConfig) NotifyChConfigurationChange();
        }

        /// <summary>
        /// Enter confirms the text as leaving the box does.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (sender == txtName) txtName_Validated(sender, e);
                else txtUnit_Validated(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        #region Código generado por el Diseñador de componentes

        protected PictureBox picStatus;
        protected Label lblId;
        protected TextBox txtName;
        protected Label lblUnit;
        protected TextBox txtUnit;
        private ToolTip toolTip;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.lblId = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblUnit = new System.Windows.Forms.Label();
            this.txtUnit = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // picStatus
            // 
            this.picStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picStatus.Location = new System.Drawing.Point(3, 3);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(20, 20);
            this.picStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picStatus.TabIndex = 0;
            this.picStatus.TabStop = false;
            this.toolTip.SetToolTip(this.picStatus, "Habilitar / deshabilitar el canal");
            this.picStatus.Click += new System.EventHandler(this.picStatus_Click);
            // 
            // lblId
            // 
            this.lblId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblId.Location = new System.Drawing.Point(26, 6);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(32, 13);
            this.lblId.TabIndex = 1;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(60, 3);
            this.txtName.MaxLength = 14;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(110, 20);
            this.txtName.TabIndex = 2;
            this.toolTip.SetToolTip(this.txtName, "Nombre del canal");
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(176, 6);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(41, 13);
            this.lblUnit.TabIndex = 3;
            this.lblUnit.Text = "Unidad";
            // 
            // txtUnit
            // 
            this.txtUnit.Location = new System.Drawing.Point(222, 3);
            this.txtUnit.MaxLength = 6;
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.Size = new System.Drawing.Size(56, 20);
            this.txtUnit.TabIndex = 4;
            this.txtUnit.Validated += new System.EventHandler(this.txtUnit_Validated);
            this.txtUnit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            // 
            // ctlChInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picStatus);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.txtUnit);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ctlChInfo";
            this.Size = new System.Drawing.Size(285, 26);
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
