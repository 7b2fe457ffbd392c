/*
 * A small dialog with one option. The caller sets SaveOtcFile before showing the dialog and reads
 * it back after OK; the value lives only in the checkbox.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Program settings: whether the original device files (.otc) are kept beside each recording
    /// downloaded.
    /// </summary>
    public class frmSettings : Form
    {
        private ptcNG _dev;

        public frmSettings(ref ptcNG dev)
        {
            _dev = dev;
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the checkbox directly; there is no separate field.
        /// </summary>
        public bool SaveOtcFile
        {
            get { return chkSaveOtc.Checked; }
            set { chkSaveOtc.Checked = value; }
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            chkSaveOtc = new CheckBox();
            btnOK = new Button();
            SuspendLayout();
            // 
            // chkSaveOtc
            // 
            chkSaveOtc.AutoSize = true;
            chkSaveOtc.Location = new System.Drawing.Point(12, 16);
            chkSaveOtc.Name = "chkSaveOtc";
            chkSaveOtc.Text = "Conservar archivos originales (.otc) al descargar";
            chkSaveOtc.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(219, 48);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 25);
            btnOK.Text = "Aceptar";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // frmSettings
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(306, 84);
            Controls.Add(chkSaveOtc);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSettings";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Ajustes";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private CheckBox chkSaveOtc;
        private Button btnOK;
    }
}
