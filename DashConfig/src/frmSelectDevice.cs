/*
 * Lists the models in MODELS by their display names and returns the chosen one through
 * SelectedDevice when the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Chooses the device model to work with; the session is opened for that model.
    /// </summary>
    public class frmSelectDevice : Form
    {
        /// <summary>
        /// The models appear in this order, and the first is preselected.
        /// </summary>
        private static readonly ptcDevice.DevCodes[] MODELS = { ptcDevice.DevCodes.AD_DASH, ptcDevice.DevCodes.ADZ };

        public ptcDevice.DevCodes SelectedDevice { get; private set; } = ptcDevice.DevCodes.AD_DASH;

        public frmSelectDevice()
        {
            InitializeComponent();
            foreach (ptcDevice.DevCodes model in MODELS)
                lstDevices.Items.Add(new Utils.ItemBIdName((byte)model, ptcDef.SUPPORT_MODELS_NAME[(int)model]));
            lstDevices.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A double-click on the list also runs this handler.
            SelectedDevice = (ptcDevice.DevCodes)((Utils.ItemBIdName)lstDevices.SelectedItem).id;
            DialogResult = DialogResult.OK;
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblDevice = new Label();
            lstDevices = new ListBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblDevice
            // 
            lblDevice.AutoSize = true;
            lblDevice.Location = new System.Drawing.Point(12, 12);
            lblDevice.Name = "lblDevice";
            lblDevice.Text = "Dispositivo:";
            // 
            // lstDevices
            // 
            lstDevices.Location = new System.Drawing.Point(12, 32);
            lstDevices.Name = "lstDevices";
            lstDevices.Size = new System.Drawing.Size(236, 69);
            lstDevices.DoubleClick += btnOK_Click;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(92, 112);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 25);
            btnOK.Text = "Aceptar";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(173, 112);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.Text = "Cancelar";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSelectDevice
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(260, 148);
            Controls.Add(lblDevice);
            Controls.Add(lstDevices);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSelectDevice";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Seleccionar dispositivo";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblDevice;
        private ListBox lstDevices;
        private Button btnOK;
        private Button btnCancel;
    }
}
