/*
 * Child window that lists the acquisition channels of the device object in _dev in a read-only
 * grid. It lets the user change the selected channel's sampling frequency to one of the values in
 * ptcBConfig.ADQ_SAMPLING. Each change goes to the device object through SetFrecuencyCH, and then
 * LoadConfiguration rebuilds the grid from that object, keeps the selected channel, refreshes the
 * totals and resyncs the combo. enableDeviceComponents only refreshes the totals.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// The channels the configuration records, with their sampling frequency, and the recording
    /// time the device memory allows at those frequencies.
    /// </summary>
    public class frmAcqChannels : ChildForm
    {
        public frmAcqChannels(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);
            foreach (ushort f in ptcBConfig.ADQ_SAMPLING)
                cmbFrequency.Items.Add(f);
        }

        public override void LoadConfiguration()
        {
            // The selected id is saved before Clear so the same channel can be selected again
            // after the rebuild. It is null when no row is current.
            string selected = dgvChannels.CurrentRow?.Cells[colId.Index].Value.ToString();
            dgvChannels.Rows.Clear();
            ptcBConfig.CHAdq[] channels = _dev.list_ch_adq;
            for (int i = 0; channels != null && i < _dev.n_ch_adq; i++)
            {
                int r = dgvChannels.Rows.Add(channels[i].id, channels[i].name, channels[i].type_ch, channels[i].f_muestreo.ToString());
                if (channels[i].id == selected)
                    dgvChannels.CurrentCell = dgvChannels.Rows[r].Cells[colId.Index];
            }
            UpdateTotals();
            // This handler is called directly so the combo and its enabled state follow the row
            // now current, or are cleared when the grid is empty.
            dgvChannels_SelectionChanged(null, null);
        }

        private void UpdateTotals()
        {
            lblChannels.Text = _dev.n_ch_adq.ToString();
            lblKbMin.Text = _dev.kb_min_adq.ToString() + " Kb/min";
            // The available time needs the device memory, known only with a device.
            lblTime.Text = Utils.DeviceIsReady(_dev) ? _dev.time_available_adq_str : "--";
        }

        public override void enableDeviceComponents(bool enabled)
        {
            UpdateTotals();
        }

        private void dgvChannels_SelectionChanged(object sender, EventArgs e)
        {
            // The frequency shown is the selected channel's.
            DataGridViewRow row = dgvChannels.CurrentRow;
            cmbFrequency.Enabled = row != null;
            // The cell holds the frequency as text, but the combo items are boxed ushort values,
            // so the text is converted to ushort to match one. For example, "100" selects item
            // 100.
            cmbFrequency.SelectedItem = row == null ? null : (object)Convert.ToUInt16(row.Cells[colFrequency.Index].Value);
        }

        private void cmbFrequency_SelectionChangeCommitted(object sender, EventArgs e)
        {
            DataGridViewRow row = dgvChannels.CurrentRow;
            if (row == null || cmbFrequency.SelectedItem == null) return;
            if (!_dev.SetFrecuencyCH(row.Cells[colId.Index].Value.ToString(), (ushort)cmbFrequency.SelectedItem))
                MessageBox.Show("La frecuencia no es válida para el canal.", "Canales de adquisición", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            // The grid is reloaded whether or not SetFrecuencyCH accepted the value, so the grid
            // and the combo show the frequency the device object now holds.
            LoadConfiguration();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            dgvChannels = new DataGridView();
            colId = new DataGridViewTextBoxColumn();
            colName = new DataGridViewTextBoxColumn();
            colType = new DataGridViewTextBoxColumn();
            colFrequency = new DataGridViewTextBoxColumn();
            lblFrequency = new Label();
            cmbFrequency = new ComboBox();
            lblChannelsTitle = new Label();
            lblChannels = new Label();
            lblKbMinTitle = new Label();
            lblKbMin = new Label();
            lblTimeTitle = new Label();
            lblTime = new Label();
            btnClose = new Button();
            ((System.ComponentModel.ISupportInitialize)dgvChannels).BeginInit();
            SuspendLayout();
            // 
            // dgvChannels
            // 
            dgvChannels.AllowUserToAddRows = false;
            dgvChannels.AllowUserToDeleteRows = false;
            dgvChannels.AllowUserToResizeRows = false;
            dgvChannels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvChannels.Columns.AddRange(new DataGridViewColumn[] { colId, colName, colType, colFrequency });
            dgvChannels.Location = new System.Drawing.Point(12, 12);
            dgvChannels.MultiSelect = false;
            dgvChannels.Name = "dgvChannels";
            dgvChannels.ReadOnly = true;
            dgvChannels.RowHeadersVisible = false;
            dgvChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvChannels.Size = new System.Drawing.Size(400, 250);
            dgvChannels.SelectionChanged += dgvChannels_SelectionChanged;
            // 
            // colId
            // 
            colId.HeaderText = "Id";
            colId.Name = "colId";
            colId.ReadOnly = true;
            colId.Width = 45;
            // 
            // colName
            // 
            colName.HeaderText = "Canal";
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.Width = 140;
            // 
            // colType
            // 
            colType.HeaderText = "Tipo";
            colType.Name = "colType";
            colType.ReadOnly = true;
            colType.Width = 100;
            // 
            // colFrequency
            // 
            colFrequency.HeaderText = "Frecuencia (Hz)";
            colFrequency.Name = "colFrequency";
            colFrequency.ReadOnly = true;
            colFrequency.Width = 95;
            // 
            // lblFrequency
            // 
            lblFrequency.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblFrequency.AutoSize = true;
            lblFrequency.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblFrequency.Location = new System.Drawing.Point(12, 272);
            lblFrequency.Name = "lblFrequency";
            lblFrequency.Text = "Frecuencia (Hz):";
            // 
            // cmbFrequency
            // 
            cmbFrequency.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmbFrequency.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFrequency.Location = new System.Drawing.Point(150, 269);
            cmbFrequency.Name = "cmbFrequency";
            cmbFrequency.Size = new System.Drawing.Size(80, 21);
            cmbFrequency.SelectionChangeCommitted += cmbFrequency_SelectionChangeCommitted;
            // 
            // lblChannelsTitle
            // 
            lblChannelsTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblChannelsTitle.AutoSize = true;
            lblChannelsTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblChannelsTitle.Location = new System.Drawing.Point(12, 302);
            lblChannelsTitle.Name = "lblChannelsTitle";
            lblChannelsTitle.Text = "Canales:";
            // 
            // lblChannels
            // 
            lblChannels.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblChannels.AutoSize = true;
            lblChannels.Location = new System.Drawing.Point(150, 302);
            lblChannels.Name = "lblChannels";
            // 
            // lblKbMinTitle
            // 
            lblKbMinTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblKbMinTitle.AutoSize = true;
            lblKbMinTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblKbMinTitle.Location = new System.Drawing.Point(12, 322);
            lblKbMinTitle.Name = "lblKbMinTitle";
            lblKbMinTitle.Text = "Memoria por minuto:";
            // 
            // lblKbMin
            // 
            lblKbMin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblKbMin.AutoSize = true;
            lblKbMin.Location = new System.Drawing.Point(150, 322);
            lblKbMin.Name = "lblKbMin";
            // 
            // lblTimeTitle
            // 
            lblTimeTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblTimeTitle.AutoSize = true;
            lblTimeTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblTimeTitle.Location = new System.Drawing.Point(12, 342);
            lblTimeTitle.Name = "lblTimeTitle";
            lblTimeTitle.Text = "Tiempo disponible:";
            // 
            // lblTime
            // 
            lblTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblTime.AutoSize = true;
            lblTime.Location = new System.Drawing.Point(150, 342);
            lblTime.Name = "lblTime";
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Location = new System.Drawing.Point(337, 336);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmAcqChannels
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(424, 370);
            Controls.Add(dgvChannels);
            Controls.Add(lblFrequency);
            Controls.Add(cmbFrequency);
            Controls.Add(lblChannelsTitle);
            Controls.Add(lblChannels);
            Controls.Add(lblKbMinTitle);
            Controls.Add(lblKbMin);
            Controls.Add(lblTimeTitle);
            Controls.Add(lblTime);
            Controls.Add(btnClose);
            KeyPreview = true;
            Name = "frmAcqChannels";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Canales de adquisición";
            ((System.ComponentModel.ISupportInitialize)dgvChannels).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private DataGridView dgvChannels;
        private DataGridViewTextBoxColumn colId;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colFrequency;
        private Label lblFrequency;
        private ComboBox cmbFrequency;
        private Label lblChannelsTitle;
        private Label lblChannels;
        private Label lblKbMinTitle;
        private Label lblKbMin;
        private Label lblTimeTitle;
        private Label lblTime;
        private Button btnClose;
    }
}
