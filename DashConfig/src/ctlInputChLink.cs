/*
 * Shows one linked input channel and lets the user replace it from a modal list of the device's
 * channels whose status isn't 0. chData holds the linked id and its info. RefreshChData fills the
 * info from the device and ShowChannel formats the label. The button opens frmSelectChannel and
 * maps OK to the chosen id and Abort to no channel. It then raises ChannelSelected and, unless
 * loadingConfig is set, NotifyChConfigurationChange. Cancel or closing the dialog changes nothing
 * and raises no event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Enlace a un canal de entrada: muestra el canal enlazado (id - nombre (unidad)) y con el botón
    /// abre la lista de canales habilitados del dispositivo para elegir otro o desvincularlo.
    /// ChannelSelected recibe OK al enlazar y Abort al desvincular.
    /// </summary>
    public class ctlInputChLink : uctlMainChannel
    {
        public delegate void SelectedChEventHandler(DialogResult result);
        public event SelectedChEventHandler ChannelSelected;

        public string chId { get { return chData != null ? chData.id : ""; } }
        public ptcBConfig.ChannelInfo chInfo { get { return chData != null ? chData.info : new ptcBConfig.ChannelInfo(); } }

        public ctlInputChLink()
        {
            InitializeComponent();
            // chData exists before any device is linked, so chId and ShowChannel work at once and
            // the label reads "Sin canal".
            chData = new ptcBConfig.ChannelInfoConfig("");
            ShowChannel();
        }

        public void LinkDeviceAndCh(ref ptcNG dev, string chId = "")
        {
            _dev = dev;
            RefreshChData(chId);
        }

        /// <summary>
        /// Links chId (empty: no channel) and shows it. An id the configuration doesn't know keeps
        /// an empty info, with the id shown alone.
        /// </summary>
        public void RefreshChData(string chId)
        {
            chData.id = chId ?? "";
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo { id = chData.id, name = "", unidad = "" };
            // Without a device or with an empty id the device isn't asked, and the prefilled info
            // is kept.
            if (_dev != null && chData.id != "")
                _dev.GetInfoCH(chData.id, ref info);
            chData.info = info;
            ShowChannel();
        }

        private void ShowChannel()
        {
            // For example, id A1, name Temp and unit C give "A1 - Temp (C)", and with no unit "A1
            // - Temp".
            if (chData.id == "")
                lblChannel.Text = "Sin canal";
            else if (string.IsNullOrEmpty(chData.info.unidad))
                lblChannel.Text = chData.id + " - " + chData.info.name;
            else
                lblChannel.Text = chData.id + " - " + chData.info.name + " (" + chData.info.unidad + ")";
            // The label cuts long text with an ellipsis, so the tooltip carries the whole text.
            toolTip.SetToolTip(lblChannel, lblChannel.Text);
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (_dev == null) return;

            // The dialog is disposed when the block ends, after selectedId has been read.
            using (frmSelectChannel frm = new frmSelectChannel(_dev, chData.id))
            {
                DialogResult result = frm.ShowDialog(this.FindForm());
                if (result == DialogResult.OK)
                    RefreshChData(frm.selectedId);
                else if (result == DialogResult.Abort)
                    RefreshChData("");
                else
                    return;

                // The form's handler reads chId/chInfo first, then the change is notified.
                ChannelSelected?.Invoke(result);
                // While loadingConfig is set, only ChannelSelected is raised.
                if (!loadingConfig) NotifyChConfigurationChange();
            }
        }

        #region Código generado por el Diseñador de componentes

        private Label lblChannel;
        private Button btnSelect;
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
            this.lblChannel = new System.Windows.Forms.Label();
            this.btnSelect = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblChannel
            // 
            this.lblChannel.AutoEllipsis = true;
            this.lblChannel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblChannel.Location = new System.Drawing.Point(3, 3);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(94, 20);
            this.lblChannel.TabIndex = 0;
            this.lblChannel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(99, 2);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(24, 22);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.Text = "...";
            this.toolTip.SetToolTip(this.btnSelect, "Elegir canal");
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // ctlInputChLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblChannel);
            this.Controls.Add(this.btnSelect);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ctlInputChLink";
            this.Size = new System.Drawing.Size(125, 25);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Lista de los canales habilitados de la configuración, con búsqueda por id o nombre.
        /// Aceptar = OK con selectedId, Desvincular = Abort, Cancelar = Cancel.
        /// </summary>
        private class frmSelectChannel : Form
        {
            /// <summary>
            /// Holds every listed channel, while the list box shows only those matching the search
            /// text.
            /// </summary>
            private readonly List<Utils.ItemIdValue> chList = new List<Utils.ItemIdValue>();
            public string selectedId { get; private set; }

            public frmSelectChannel(ptcNG dev, string chId)
            {
                InitializeComponent();
                ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
                // Channels are read by index up to cant_ch, and any index the device has no info
                // for is skipped.
                for (int n = 0; n < dev.cant_ch; n++)
                {
                    if (dev.GetInfoCH(n, ref info) && info.status != 0)
                        chList.Add(new Utils.ItemIdValue(info.id, info.id + " - " + info.name));
                }
                RefreshList();
                // The search box is still empty here, so list box indexes match chList. An id that
                // is empty or not listed gives -1, which leaves nothing selected and OK disabled.
                lstChannels.SelectedIndex = chList.FindIndex((it) => it.id == chId);
                // Unlinking is offered only when a channel is already linked.
                btnUnlink.Enabled = chId != "";
            }

            private void RefreshList()
            {
                // Matching is a case-insensitive substring test on "id - name", so "tem" finds "A1
                // - Temp".
                string searchText = txtSearch.Text.Trim().ToLower();
                lstChannels.Items.Clear();
                lstChannels.Items.AddRange(chList.FindAll((it) => it.value.ToLower().Contains(searchText)).ToArray());
            }

            private void txtSearch_TextChanged(object sender, EventArgs e) { RefreshList(); }

            private void lstChannels_SelectedIndexChanged(object sender, EventArgs e)
            {
                btnOK.Enabled = lstChannels.SelectedItem != null;
            }

            private void btnOK_Click(object sender, EventArgs e)
            {
                // btnOK's DialogResult is OK, so the dialog closes after this sets selectedId.
                selectedId = ((Utils.ItemIdValue)lstChannels.SelectedItem).id;
            }

            private void lstChannels_DoubleClick(object sender, EventArgs e)
            {
                if (lstChannels.SelectedItem != null)
                {
                    btnOK_Click(sender, e);
                    // A double click on an item does what OK does.
                    DialogResult = DialogResult.OK;
                }
            }

            private TextBox txtSearch;
            private ListBox lstChannels;
            private Button btnOK;
            private Button btnUnlink;
            private Button btnCancel;

            private void InitializeComponent()
            {
                this.txtSearch = new System.Windows.Forms.TextBox();
                this.lstChannels = new System.Windows.Forms.ListBox();
                this.btnOK = new System.Windows.Forms.Button();
                this.btnUnlink = new System.Windows.Forms.Button();
                this.btnCancel = new System.Windows.Forms.Button();
                this.SuspendLayout();
                // 
                // txtSearch
                // 
                this.txtSearch.Location = new System.Drawing.Point(12, 12);
                this.txtSearch.MaxLength = 15;
                this.txtSearch.Name = "txtSearch";
                this.txtSearch.Size = new System.Drawing.Size(250, 20);
                this.txtSearch.TabIndex = 0;
                this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
                // 
                // lstChannels
                // 
                this.lstChannels.FormattingEnabled = true;
                this.lstChannels.Location = new System.Drawing.Point(12, 38);
                this.lstChannels.Name = "lstChannels";
                this.lstChannels.Size = new System.Drawing.Size(250, 264);
                this.lstChannels.TabIndex = 1;
                this.lstChannels.SelectedIndexChanged += new System.EventHandler(this.lstChannels_SelectedIndexChanged);
                this.lstChannels.DoubleClick += new System.EventHandler(this.lstChannels_DoubleClick);
                // 
                // btnOK
                // 
                this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnOK.Enabled = false;
                this.btnOK.Location = new System.Drawing.Point(12, 312);
                this.btnOK.Name = "btnOK";
                this.btnOK.Size = new System.Drawing.Size(80, 25);
                this.btnOK.TabIndex = 2;
                this.btnOK.Text = "Aceptar";
                this.btnOK.UseVisualStyleBackColor = true;
                this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
                // 
                // btnUnlink
                // 
                this.btnUnlink.DialogResult = System.Windows.Forms.DialogResult.Abort;
                this.btnUnlink.Location = new System.Drawing.Point(97, 312);
                this.btnUnlink.Name = "btnUnlink";
                this.btnUnlink.Size = new System.Drawing.Size(80, 25);
                this.btnUnlink.TabIndex = 3;
                this.btnUnlink.Text = "Desvincular";
                this.btnUnlink.UseVisualStyleBackColor = true;
                // 
                // btnCancel
                // 
                this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.btnCancel.Location = new System.Drawing.Point(182, 312);
                this.btnCancel.Name = "btnCancel";
                this.btnCancel.Size = new System.Drawing.Size(80, 25);
                this.btnCancel.TabIndex = 4;
                this.btnCancel.Text = "Cancelar";
                this.btnCancel.UseVisualStyleBackColor = true;
                // 
                // frmSelectChannel
                // 
                this.AcceptButton = this.btnOK;
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.btnCancel;
                this.ClientSize = new System.Drawing.Size(274, 349);
                this.Controls.Add(this.txtSearch);
                this.Controls.Add(this.lstChannels);
                this.Controls.Add(this.btnOK);
                this.Controls.Add(this.btnUnlink);
                this.Controls.Add(this.btnCancel);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "frmSelectChannel";
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "Canal de entrada";
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }
    }
}
