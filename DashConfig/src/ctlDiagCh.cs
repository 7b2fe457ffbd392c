/*
 * Links an alarm channel to a diagnostic channel for one moment of the alarm, activation or
 * deactivation, through a checkbox and a label. LinkDeviceAndCh must run first, since it sets the
 * device and the limit that every later device call passes. RefreshParentCh takes the alarm id and
 * reads back the linked diagnostic channel. The checkbox handler then writes that channel's
 * configuration, name and status on the device and refreshes again. The refreshing flag keeps the
 * handler idle while RefreshParentCh sets the checkbox.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Canal de diagnóstico de una alarma, al activarse o al desactivarse: marcarlo toma un canal de
    /// diagnóstico libre (H..) y lo enlaza a la alarma; desmarcarlo lo libera.
    /// </summary>
    public class ctlDiagCh : UserControl
    {
        private ptcNG _dev;
        private string parentId = "";
        /// <summary>
        /// Limit of CHErrores that tells the two links of one alarm apart: 1 activation, 2
        /// deactivation.
        /// </summary>
        private byte limit;
        private bool refreshing;

        public ctlDiagCh()
        {
            InitializeComponent();
        }

        public void LinkDeviceAndCh(ref ptcNG dev, bool activation)
        {
            _dev = dev;
            limit = (byte)(activation ? 1 : 2);
            chkDiag.Text = activation ? "Diagnóstico al activar" : "Diagnóstico al desactivar";
        }

        /// <summary>
        /// Shows the diagnostic channel linked to the alarm chId, if any.
        /// </summary>
        public void RefreshParentCh(string chId)
        {
            parentId = chId ?? "";
            // With no alarm id the device isn't asked, and a null diagId means no channel is shown
            // as linked.
            string diagId = parentId == "" ? null : _dev.GetChDiagToAlarm(parentId, limit, true);

            refreshing = true;
            chkDiag.Enabled = parentId != "";
            // Set while refreshing is true, so chkDiag_CheckedChanged ignores this change.
            chkDiag.Checked = diagId != null;
            refreshing = false;

            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            // The label stays empty when nothing is linked or the device has no info for the id.
            if (diagId != null && _dev.GetInfoCH(diagId, ref info))
                lblDiagCh.Text = info.id + " - " + info.name;
            else
                lblDiagCh.Text = "";
        }

        /// <summary>
        /// Linking names the diagnostic channel after the alarm, since the library only switches on
        /// a channel with a name; unlinking clears the name, which switches it off.
        /// </summary>
        private void chkDiag_CheckedChanged(object sender, EventArgs e)
        {
            if (refreshing || _dev == null || parentId == "") return;

            // Checking asks with false and unchecking with true, the same value RefreshParentCh
            // uses to find the linked channel.
            string diagId = _dev.GetChDiagToAlarm(parentId, limit, !chkDiag.Checked);
            if (diagId == null)
            {
                if (chkDiag.Checked)
                    MessageBox.Show("No quedan canales de diagnóstico libres.", "Diagnóstico", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Resets the checkbox to what the device actually holds, undoing the user's click.
                RefreshParentCh(parentId);
                return;
            }

            object cfg = null;
            _dev.GetConfigCH(diagId, ref cfg);
            // The cast expects a diagnostic channel's configuration to be a CHErrores.
            ptcBConfig.CHErrores diag = (ptcBConfig.CHErrores)cfg;
            diag.ch_input = chkDiag.Checked ? parentId : "";
            // Unlinking clears both the input and the limit, so the channel no longer matches this
            // alarm in either moment.
            diag.limit = chkDiag.Checked ? limit : (byte)0;
            _dev.SetConfigCH(diagId, diag);

            if (chkDiag.Checked)
            {
                // For example, alarm A3 at activation gets the name "Diag A3 A".
                _dev.SetNameCH(diagId, "Diag " + parentId + (limit == 1 ? " A" : " D"));
                _dev.SetStatusCH(diagId, true);
            }
            else
            {
                _dev.SetNameCH(diagId, "");
            }
            RefreshParentCh(parentId);
        }

        #region Código generado por el Diseñador de componentes

        private CheckBox chkDiag;
        private Label lblDiagCh;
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
            this.chkDiag = new System.Windows.Forms.CheckBox();
            this.lblDiagCh = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkDiag
            // 
            this.chkDiag.AutoSize = true;
            this.chkDiag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDiag.Location = new System.Drawing.Point(3, 3);
            this.chkDiag.Name = "chkDiag";
            this.chkDiag.Size = new System.Drawing.Size(150, 17);
            this.chkDiag.TabIndex = 0;
            this.chkDiag.Text = "Diagnóstico";
            this.chkDiag.UseVisualStyleBackColor = true;
            this.chkDiag.CheckedChanged += new System.EventHandler(this.chkDiag_CheckedChanged);
            // 
            // lblDiagCh
            // 
            this.lblDiagCh.Location = new System.Drawing.Point(20, 25);
            this.lblDiagCh.Name = "lblDiagCh";
            this.lblDiagCh.Size = new System.Drawing.Size(205, 20);
            this.lblDiagCh.TabIndex = 1;
            // 
            // ctlDiagCh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkDiag);
            this.Controls.Add(this.lblDiagCh);
            this.Name = "ctlDiagCh";
            this.Size = new System.Drawing.Size(233, 55);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
