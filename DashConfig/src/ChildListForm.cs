using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Lista de los canales de un tipo (entradas, calibraciones, CAN, genéricos del dash, eventos de
    /// pantalla, alarmas, eventos públicos) con id, nombre y estado. El estado se cambia con un clic
    /// y el nombre se edita en la celda. Los tipos con pantalla de configuración la abren con
    /// "Configurar", como ventana hija del principal con esta lista como ListParent; la misma
    /// ventana se reutiliza cambiando de canal.
    /// </summary>
    public class ChildListForm : MainChildForm
    {
        private readonly string chType;
        /// <summary>
        /// The configuration window this list opened or took over; it calls back LoadConfiguration
        /// through ListParent.
        /// </summary>
        private MainChildForm configForm;

        public ChildListForm(ref ptcNG dev, string chType)
        {
            _dev = dev;
            this.chType = chType;
            InitializeComponent();
            colConfig.Visible = ConfigFormName() != null;
        }

        /// <summary>
        /// The channels of the list's type, each read by the call that serves it: CAN lists the
        /// devices (TX/RX and RX), the dash and event types are sub-types of their groups, the rest
        /// are groups of their own.
        /// </summary>
        private List<ptcBConfig.ChannelInfo> GetChannels()
        {
            List<ptcBConfig.ChannelInfo> list = new List<ptcBConfig.ChannelInfo>();
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            if (chType == ptcBConfig.TYPE_CH_CAN)
            {
                foreach (string subType in new[] { "CAN_DEVICE_TXRX", "CAN_DEVICE_RX" })
                    for (int n = 0; _dev.GetInfoCANCH(n, subType, ref info); n++) list.Add(info);
            }
            else if (ptcBConfig.LIST_TYPE_DSH_CH.Contains(chType))
            {
                for (int n = 0; _dev.GetInfoDashCH(n, chType, ref info); n++) list.Add(info);
            }
            else if (ptcBConfig.LIST_TYPE_EVT_CH.Contains(chType))
            {
                for (int n = 0; _dev.GetInfoEventsCH(n, chType, ref info); n++) list.Add(info);
            }
            else
            {
                for (int n = 0; _dev.GetInfoCH(n, chType, ref info); n++) list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// Rows are updated in place while their number stays, so a reload asked for from a grid
        /// event or from the configuration window does not rebuild the grid under it.
        /// </summary>
        public override void LoadConfiguration()
        {
            _loadingConfig = true;
            List<ptcBConfig.ChannelInfo> channels = GetChannels();
            if (gridChannels.Rows.Count != channels.Count)
            {
                gridChannels.Rows.Clear();
                if (channels.Count > 0) gridChannels.Rows.Add(channels.Count);
            }
            for (int i = 0; i < channels.Count; i++)
            {
                ptcBConfig.ChannelInfo info = channels[i];
                DataGridViewRow row = gridChannels.Rows[i];
                row.Cells[colStatus.Index].Value = StatusImage(info);
                row.Cells[colId.Index].Value = info.id;
                row.Cells[colName.Index].Value = info.name;
            }
            _loadingConfig = false;
        }

        /// <summary>
        /// Same pictures as ChildForm.UpdateChStatus.
        /// </summary>
        private System.Drawing.Image StatusImage(ptcBConfig.ChannelInfo info)
        {
            if (!info.sts_cfg || !_dev.CheckNameCH(info.id, info.name))
                return Properties.Resources.sw_dis;
            return info.status == 1 ? Properties.Resources.sw_on : Properties.Resources.sw_off;
        }

        /// <summary>
        /// Name (and Tag) of the configuration window of the list's type, null when it has none.
        /// </summary>
        private string ConfigFormName()
        {
            switch (chType)
            {
                case ptcBConfig.TYPE_CH_ALARM: return "frmConfigAlarm";
                case ptcBConfig.TYPE_CH_CAN: return "frmConfigCANBus";
                case "DSH_GENERIC": return "frmConfigDashGeneric";
            }
            return null;
        }

        private MainChildForm CreateConfigForm(string chId)
        {
            switch (chType)
            {
                case ptcBConfig.TYPE_CH_ALARM: return new frmConfigAlarm(ref _dev, chId);
                case ptcBConfig.TYPE_CH_CAN: return new frmConfigCANBus(ref _dev, chId);
                case "DSH_GENERIC": return new frmConfigDashGeneric(ref _dev, chId);
            }
            return null;
        }

        /// <summary>
        /// An open window of that kind (opened here or elsewhere, e.g. from the dash) is switched to
        /// the channel; otherwise a new one is opened beside the list.
        /// </summary>
        private void OpenConfigForm(string chId)
        {
            string name = ConfigFormName();
            Form open = MdiParent != null ? Utils.GetChildForm(MdiParent.MdiChildren, name) : null;
            configForm = open != null ? (MainChildForm)open : CreateConfigForm(chId);
            configForm.ListParent = this;
            if (open != null)
                Utils.OpenExistedForm(MdiParent.MdiChildren, name, chId);
            else
                Utils.CreateChildForm(MdiParent, configForm, name);
        }

        private void gridChannels_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != colConfig.Index) return;
            OpenConfigForm((string)gridChannels.Rows[e.RowIndex].Cells[colId.Index].Value);
        }

        /// <summary>
        /// As ChildForm.ChangeChStatus: a channel that can't be configured is switched off instead of
        /// toggled, and the library refuses to switch on a channel without a name.
        /// </summary>
        private void gridChannels_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != colStatus.Index) return;

            string chId = (string)gridChannels.Rows[e.RowIndex].Cells[colId.Index].Value;
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            _dev.GetInfoCH(chId, ref info);
            _dev.SetStatusCH(chId, info.sts_cfg && info.status == 0);
            ChannelChanged();
        }

        /// <summary>
        /// A name the library refuses (already used by another channel) leaves the old one, with
        /// the reason on the cell.
        /// </summary>
        private void gridChannels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loadingConfig || e.RowIndex < 0 || e.ColumnIndex != colName.Index) return;

            DataGridViewCell cell = gridChannels.Rows[e.RowIndex].Cells[colName.Index];
            string chId = (string)gridChannels.Rows[e.RowIndex].Cells[colId.Index].Value;
            bool ok = _dev.SetNameCH(chId, (string)cell.Value ?? "");
            ChannelChanged();
            cell.ErrorText = ok ? "" : "Nombre repetido";
        }

        /// <summary>
        /// Reloads the list and the open configuration window, which shows the channel's name and
        /// status too.
        /// </summary>
        private void ChannelChanged()
        {
            LoadConfiguration();
            if (configForm != null && !configForm.IsDisposed)
                configForm.LoadConfiguration();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (configForm != null && configForm.ListParent == this)
                configForm.ListParent = null;
            base.OnFormClosed(e);
        }

        #region Código generado por el Diseñador de Windows Forms

        private DataGridView gridChannels;
        private DataGridViewImageColumn colStatus;
        private DataGridViewTextBoxColumn colId;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewButtonColumn colConfig;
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
            this.gridChannels = new System.Windows.Forms.DataGridView();
            this.colStatus = new System.Windows.Forms.DataGridViewImageColumn();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colConfig = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridChannels)).BeginInit();
            this.SuspendLayout();
            // 
            // gridChannels
            // 
            this.gridChannels.AllowUserToAddRows = false;
            this.gridChannels.AllowUserToDeleteRows = false;
            this.gridChannels.AllowUserToResizeRows = false;
            this.gridChannels.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colStatus,
            this.colId,
            this.colName,
            this.colConfig});
            this.gridChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridChannels.Location = new System.Drawing.Point(0, 0);
            this.gridChannels.MultiSelect = false;
            this.gridChannels.Name = "gridChannels";
            this.gridChannels.RowHeadersVisible = false;
            this.gridChannels.Size = new System.Drawing.Size(334, 411);
            this.gridChannels.TabIndex = 0;
            this.gridChannels.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridChannels_CellClick);
            this.gridChannels.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridChannels_CellContentClick);
            this.gridChannels.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridChannels_CellValueChanged);
            // 
            // colStatus
            // 
            this.colStatus.HeaderText = "";
            this.colStatus.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            this.colStatus.ToolTipText = "Habilitar / deshabilitar el canal";
            this.colStatus.Width = 30;
            // 
            // colId
            // 
            this.colId.HeaderText = "Id";
            this.colId.Name = "colId";
            this.colId.ReadOnly = true;
            this.colId.Width = 45;
            // 
            // colName
            // 
            this.colName.HeaderText = "Nombre";
            this.colName.MaxInputLength = 14;
            this.colName.Name = "colName";
            this.colName.Width = 150;
            // 
            // colConfig
            // 
            this.colConfig.HeaderText = "";
            this.colConfig.Name = "colConfig";
            this.colConfig.Text = "Configurar";
            this.colConfig.UseColumnTextForButtonValue = true;
            this.colConfig.Width = 85;
            // 
            // ChildListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 411);
            this.Controls.Add(this.gridChannels);
            this.MaximizeBox = false;
            this.Name = "ChildListForm";
            this.ShowInTaskbar = false;
            this.Text = "Canales";
            ((System.ComponentModel.ISupportInitialize)(this.gridChannels)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
