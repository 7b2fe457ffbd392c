/*
 * Shows the linked device's clock next to the computer's and sets it, either from the computer's
 * time or from a value the remote data service returns. ChildForm supplies _dev through
 * LinkDevice. LoadConfiguration and RefreshClock only repaint the two labels, while the two set
 * buttons send SET_RTC to the device. enableDeviceComponents gates both set buttons, and the
 * server button is also turned off for the length of its request.
 */
using System;
using System.Windows.Forms;
using DashConfig.Services;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Shows the device clock, read by the library once a second, and sets it from the computer's
    /// clock or from the device clock the remote service issues for this device.
    /// </summary>
    public class frmDeviceClock : ChildForm
    {
        private readonly RemoteDataService _remoteDataService;

        /// <summary>
        /// _dev is bound by LinkDevice; the service is used only by btnSetServer.
        /// </summary>
        public frmDeviceClock(ref ptcNG dev, RemoteDataService remoteDataService)
        {
            InitializeComponent();

            LinkDevice(ref dev);
            _remoteDataService = remoteDataService;
        }

        public override void LoadConfiguration()
        {
            RefreshClock();
        }

        /// <summary>
        /// Called on every clock reading of the device (PTC_RTC).
        /// </summary>
        public void RefreshClock()
        {
            // Shows "--" whenever Utils.DeviceIsReady reports the device not ready, so a time from
            // an earlier connection is not left on screen.
            lblDeviceClock.Text = Utils.DeviceIsReady(_dev) ? _dev.dev_rtc_str : "--";
            // The computer's time advances only when RefreshClock runs; the form has no timer of
            // its own.
            lblPCClock.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }

        public override void enableDeviceComponents(bool enabled)
        {
            btnSetPC.Enabled = btnSetServer.Enabled = enabled;
        }

        private void btnSetPC_Click(object sender, EventArgs e)
        {
            // Without data the library sets the device clock to the computer's clock.
            if (Utils.DeviceCheckConnection(_dev))
                _dev.ProcessCmd(ptcNG.CmdRxCodes.SET_RTC, null);
        }

        private async void btnSetServer_Click(object sender, EventArgs e)
        {
            // Returns before touching the button, so a failed connection check leaves its state as
            // it was.
            if (!Utils.DeviceCheckConnection(_dev)) return;

            btnSetServer.Enabled = false;
            string rtc = await _remoteDataService.GetDeviceRtcAsync(_dev.info.model, _dev.info.serie);
            // Re-enabled from the device state rather than set to true, since the device may have
            // dropped while the request ran.
            btnSetServer.Enabled = Utils.DeviceIsReady(_dev);

            // A null or empty answer only brings up the warning, and nothing is sent to the
            // device.
            if (string.IsNullOrEmpty(rtc))
            {
                MessageBox.Show("No se pudo obtener el reloj desde el servidor. Verifique la conexión y que haya iniciado sesión.",
                    "Reloj del dispositivo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The server's answer goes to the device as it was received.
            _dev.ProcessCmd(ptcNG.CmdRxCodes.SET_RTC, rtc);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblDeviceTitle = new Label();
            lblDeviceClock = new Label();
            lblPCTitle = new Label();
            lblPCClock = new Label();
            btnSetPC = new Button();
            btnSetServer = new Button();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lblDeviceTitle
            // 
            lblDeviceTitle.AutoSize = true;
            lblDeviceTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDeviceTitle.Location = new System.Drawing.Point(12, 18);
            lblDeviceTitle.Name = "lblDeviceTitle";
            lblDeviceTitle.Text = "Dispositivo:";
            // 
            // lblDeviceClock
            // 
            lblDeviceClock.AutoSize = true;
            lblDeviceClock.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDeviceClock.Location = new System.Drawing.Point(100, 14);
            lblDeviceClock.Name = "lblDeviceClock";
            lblDeviceClock.Text = "--";
            // 
            // lblPCTitle
            // 
            lblPCTitle.AutoSize = true;
            lblPCTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblPCTitle.Location = new System.Drawing.Point(12, 48);
            lblPCTitle.Name = "lblPCTitle";
            lblPCTitle.Text = "PC:";
            // 
            // lblPCClock
            // 
            lblPCClock.AutoSize = true;
            lblPCClock.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblPCClock.Location = new System.Drawing.Point(100, 44);
            lblPCClock.Name = "lblPCClock";
            lblPCClock.Text = "--";
            // 
            // btnSetPC
            // 
            btnSetPC.Location = new System.Drawing.Point(12, 80);
            btnSetPC.Name = "btnSetPC";
            btnSetPC.Size = new System.Drawing.Size(145, 25);
            btnSetPC.Text = "Establecer hora del PC";
            btnSetPC.UseVisualStyleBackColor = true;
            btnSetPC.Click += btnSetPC_Click;
            // 
            // btnSetServer
            // 
            btnSetServer.Location = new System.Drawing.Point(163, 80);
            btnSetServer.Name = "btnSetServer";
            btnSetServer.Size = new System.Drawing.Size(145, 25);
            btnSetServer.Text = "Establecer desde servidor";
            btnSetServer.UseVisualStyleBackColor = true;
            btnSetServer.Click += btnSetServer_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(233, 115);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmDeviceClock
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(320, 150);
            Controls.Add(lblDeviceTitle);
            Controls.Add(lblDeviceClock);
            Controls.Add(lblPCTitle);
            Controls.Add(lblPCClock);
            Controls.Add(btnSetPC);
            Controls.Add(btnSetServer);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmDeviceClock";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Reloj";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblDeviceTitle;
        private Label lblDeviceClock;
        private Label lblPCTitle;
        private Label lblPCClock;
        private Button btnSetPC;
        private Button btnSetServer;
        private Button btnClose;
    }
}
