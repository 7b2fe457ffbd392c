/*
 * The chosen image is redrawn onto a new bitmap of LogoSize, kept in _logo and shown in picLogo.
 * btnSend writes _logo to a temporary PNG and passes that file's path to the library with
 * SEND_LOGO. btnSend is enabled only while the device is ready and a logo is loaded, and this is
 * worked out again after every load attempt. The form owns _logo and disposes it when a new image
 * replaces it and in Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Sends a logo image chosen by the user to the dash. The library takes an image of exactly
    /// the screen size of the model (800 x 480 for the AdDash, 170 x 85 for the ADZ), so the
    /// chosen image is scaled to it before sending.
    /// </summary>
    public class frmConfigDashLogo : ChildForm
    {
        /// <summary>
        /// Null until the first image loads, and btnSend does nothing while it is null.
        /// </summary>
        private Bitmap _logo;

        public frmConfigDashLogo(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);
        }

        /// <summary>
        /// Logo size the connected model takes.
        /// </summary>
        private Size LogoSize
        {
            // Any model other than the ADZ gets 800 x 480, and the model is read from _dev.info at
            // each call.
            get { return _dev.info.model == ptcDevice.NAME_MODEL_ADZ ? new Size(170, 85) : new Size(800, 480); }
        }

        public override void LoadConfiguration()
        {
            lblSize.Text = LogoSize.Width + " x " + LogoSize.Height + " píxeles";
            enableDeviceComponents(Utils.DeviceIsReady(_dev));
        }

        public override void enableDeviceComponents(bool enabled)
        {
            // btnOpen stays enabled, so an image can be chosen and previewed with no device
            // connected.
            btnSend.Enabled = enabled && _logo != null;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = "Imágenes (*.bmp;*.png;*.jpg;*.gif)|*.bmp;*.png;*.jpg;*.jpeg;*.gif";
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                LoadImage(dialog.FileName);
            }
        }

        /// <summary>
        /// Scales the image to the logo size and shows it.
        /// </summary>
        private void LoadImage(string filename)
        {
            try
            {
                // Disposing the source releases the file that Image.FromFile keeps open, and the
                // drawn bitmap does not depend on it.
                using (Image image = Image.FromFile(filename))
                {
                    Size size = LogoSize;
                    var logo = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
                    using (Graphics g = Graphics.FromImage(logo))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        // Drawing into the full width and height stretches without keeping
                        // proportions: a 1000 x 1000 image becomes 800 x 480, scaled by 0.8 across
                        // and 0.48 down.
                        g.DrawImage(image, 0, 0, size.Width, size.Height);
                    }
                    // The old bitmap is swapped out only after the new one is drawn, so a failure
                    // keeps the previous logo and file name.
                    _logo?.Dispose();
                    _logo = logo;
                }
                txtFile.Text = filename;
                picLogo.Image = _logo;
            }
            catch (Exception)
            {
                // Any failure ends here, such as a missing file or one that is not an image.
                MessageBox.Show("No se pudo abrir la imagen.", "Logo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Runs after both success and failure, enabling btnSend only with a logo and a ready
            // device.
            enableDeviceComponents(Utils.DeviceIsReady(_dev));
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Access to GRAPHICS is checked only after the connection check passes.
            if (_logo == null || !Utils.DeviceCheckConnection(_dev) || !Utils.ValidateAccess(_dev, ptcDef.AccessMask.GRAPHICS)) return;

            // The library reads the image from a file while it sends it, and keeps that file
            // open, so each sending gets a file of its own.
            string filename = Path.Combine(Path.GetTempPath(), "dashconfig_logo_" + Guid.NewGuid().ToString("N") + ".png");
            // Saved as PNG whatever the source format was.
            _logo.Save(filename, ImageFormat.Png);
            _dev.ProcessCmd(ptcNG.CmdRxCodes.SEND_LOGO, new ptcDef.Logo { logo = Convert.ToByte(1), filename = filename });
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal, and the bitmap is released before the base form.
            if (disposing)
                _logo?.Dispose();
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblFile = new Label();
            txtFile = new TextBox();
            btnOpen = new Button();
            lblSizeTitle = new Label();
            lblSize = new Label();
            picLogo = new PictureBox();
            btnSend = new Button();
            btnClose = new Button();
            ((System.ComponentModel.ISupportInitialize)picLogo).BeginInit();
            SuspendLayout();
            // 
            // lblFile
            // 
            lblFile.AutoSize = true;
            lblFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblFile.Location = new System.Drawing.Point(12, 15);
            lblFile.Name = "lblFile";
            lblFile.Text = "Imagen:";
            // 
            // txtFile
            // 
            txtFile.Location = new System.Drawing.Point(75, 12);
            txtFile.Name = "txtFile";
            txtFile.ReadOnly = true;
            txtFile.Size = new System.Drawing.Size(277, 20);
            // 
            // btnOpen
            // 
            btnOpen.Location = new System.Drawing.Point(358, 10);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new System.Drawing.Size(30, 23);
            btnOpen.Text = "...";
            btnOpen.UseVisualStyleBackColor = true;
            btnOpen.Click += btnOpen_Click;
            // 
            // lblSizeTitle
            // 
            lblSizeTitle.AutoSize = true;
            lblSizeTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblSizeTitle.Location = new System.Drawing.Point(12, 42);
            lblSizeTitle.Name = "lblSizeTitle";
            lblSizeTitle.Text = "Tamaño:";
            // 
            // lblSize
            // 
            lblSize.AutoSize = true;
            lblSize.Location = new System.Drawing.Point(75, 42);
            lblSize.Name = "lblSize";
            // 
            // picLogo
            // 
            picLogo.BackColor = System.Drawing.Color.Black;
            picLogo.BorderStyle = BorderStyle.FixedSingle;
            picLogo.Location = new System.Drawing.Point(12, 64);
            picLogo.Name = "picLogo";
            picLogo.Size = new System.Drawing.Size(376, 226);
            picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // btnSend
            // 
            btnSend.Location = new System.Drawing.Point(232, 300);
            btnSend.Name = "btnSend";
            btnSend.Size = new System.Drawing.Size(75, 25);
            btnSend.Text = "Enviar";
            btnSend.UseVisualStyleBackColor = true;
            btnSend.Click += btnSend_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(313, 300);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmConfigDashLogo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(400, 335);
            Controls.Add(lblFile);
            Controls.Add(txtFile);
            Controls.Add(btnOpen);
            Controls.Add(lblSizeTitle);
            Controls.Add(lblSize);
            Controls.Add(picLogo);
            Controls.Add(btnSend);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmConfigDashLogo";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Logo";
            ((System.ComponentModel.ISupportInitialize)picLogo).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblFile;
        private TextBox txtFile;
        private Button btnOpen;
        private Label lblSizeTitle;
        private Label lblSize;
        private PictureBox picLogo;
        private Button btnSend;
        private Button btnClose;
    }
}
