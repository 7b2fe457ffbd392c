/*
 * Settings dialog that sends a battery-voltage calibration and a board name to the linked device.
 * The constructor links the device and then fills the board-name box from the device info.
 * refreshInfo can be called again later to reload it. Each button sends its own command
 * independently, and Close just closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    public class frmDeviceSetup : ChildForm
    {
        public frmDeviceSetup(ref ptcNG dev)
        {
            // This call is required by the Windows Form Designer
            InitializeComponent();

            LinkDevice(ref dev);

            refreshInfo();
        }

        /// <summary>
        /// Only the calibration button is toggled here; the board-name button stays enabled either
        /// way.
        /// </summary>
        public override void enableDeviceComponents(bool enabled)
        {
            btnSet.Enabled = enabled;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // Empty or invalid text returns without sending. Convert.ToSingle parses using the
            // current culture, so the decimal separator follows the system settings; the default
            // text "12" sends 12.0.
            if (!Utils.validateDecimalChanged(txtBattery.Text) || txtBattery.Text == "") return;

            var _calibInfo = new ptcDef.CalibInfo();

            _calibInfo.ident = 0;
            _calibInfo.value = Convert.ToSingle(txtBattery.Text);

            _dev.ProcessCmd(ptcNG.CmdRxCodes.SEND_CALIB, _calibInfo);
        }

        private void txtBattery_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utils.filterKeyDecimalNumber(sender, (KeyPressEventArgs) e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }


        private void btnSetBoardName_Click(object sender, EventArgs e)
        {
            var textBoardName = (String) txtBoardName.Text;
            // The text is sent as typed, including an empty string, and the box's MaxLength of 23
            // caps its length.
            _dev.ProcessCmd(ptcNG.CmdRxCodes.SET_NPLACA, textBoardName);
        }

        public void refreshInfo()
        {
            // Overwrites whatever the user typed with the name currently held in the device info.
            txtBoardName.Text = _dev.info.nplaca;
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDeviceSetup));
            colorDialog = new System.Windows.Forms.ColorDialog();
            Label5 = new System.Windows.Forms.Label();
            btnSet = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            txtBattery = new System.Windows.Forms.TextBox();
            btnSetBoardName = new System.Windows.Forms.Button();
            txtBoardName = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // Label5
            // 
            Label5.AutoSize = true;
            Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            Label5.Location = new System.Drawing.Point(12, 18);
            Label5.Name = "Label5";
            Label5.Size = new System.Drawing.Size(120, 13);
            Label5.TabIndex = 288;
            Label5.Text = "Nivel de Batería (V)";
            // 
            // btnSet
            // 
            btnSet.Location = new System.Drawing.Point(236, 12);
            btnSet.Name = "btnSet";
            btnSet.Size = new System.Drawing.Size(75, 25);
            btnSet.TabIndex = 289;
            btnSet.Text = "Establecer";
            btnSet.UseVisualStyleBackColor = true;
            btnSet.Click += btnSet_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Location = new System.Drawing.Point(234, 84);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.TabIndex = 290;
            btnCancel.Text = "Cerrar";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // txtBattery
            // 
            txtBattery.Location = new System.Drawing.Point(138, 15);
            txtBattery.MaxLength = 5;
            txtBattery.Name = "txtBattery";
            txtBattery.Size = new System.Drawing.Size(54, 20);
            txtBattery.TabIndex = 343;
            txtBattery.Text = "12";
            txtBattery.KeyPress += txtBattery_KeyPress;
            // 
            // btnSetBoardName
            // 
            btnSetBoardName.Location = new System.Drawing.Point(236, 43);
            btnSetBoardName.Name = "btnSetBoardName";
            btnSetBoardName.Size = new System.Drawing.Size(75, 23);
            btnSetBoardName.TabIndex = 346;
            btnSetBoardName.Text = "Establecer";
            btnSetBoardName.UseVisualStyleBackColor = true;
            btnSetBoardName.Click += btnSetBoardName_Click;
            // 
            // txtBoardName
            // 
            txtBoardName.Location = new System.Drawing.Point(108, 45);
            txtBoardName.MaxLength = 23;
            txtBoardName.Name = "txtBoardName";
            txtBoardName.Size = new System.Drawing.Size(122, 20);
            txtBoardName.TabIndex = 345;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(12, 48);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(90, 13);
            label1.TabIndex = 344;
            label1.Text = "Nombre Placa:";
            // 
            // frmDeviceSetup
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(319, 116);
            Controls.Add(btnSetBoardName);
            Controls.Add(txtBoardName);
            Controls.Add(label1);
            Controls.Add(txtBattery);
            Controls.Add(btnCancel);
            Controls.Add(btnSet);
            Controls.Add(Label5);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmDeviceSetup";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Ajustes";
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private ColorDialog colorDialog;
        private IContainer components;
        internal Label Label5;
        private Button btnSet;
        private Button btnCancel;
        internal TextBox txtBattery;
        private Button btnSetBoardName;
        private TextBox txtBoardName;
        private Label label1;
    }
}
