/*
 * Fills a two-column list with name/value pairs read from the linked device, rebuilding it whole
 * on each LoadConfiguration. The constructor's boot flag, or the device's own boot_mode, cuts the
 * list to the four values the boot loader gives. A ready device gets the full list, and any other
 * state gets a single disconnected row. UpdateMode reloads the list on every mode change.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// Identity of the connected device: model, serial, firmware, BIOS, board, memory and the user
    /// logged in on it.
    /// </summary>
    public class frmDeviceDetail : ChildForm
    {
        // Opened for a device in boot mode: only what the boot loader reports is listed.
        private readonly bool _boot;

        public frmDeviceDetail(ref ptcNG dev, bool boot)
        {
            InitializeComponent();

            LinkDevice(ref dev);
            _boot = boot;
        }

        /// <summary>
        /// Lists the values the library holds for the device; called again when the device
        /// connects or is reset to its factory values.
        /// </summary>
        public override void LoadConfiguration()
        {
            // BeginUpdate and EndUpdate bracket the clear and the refill so the list repaints
            // once, not once per row.
            lvwDetail.BeginUpdate();
            lvwDetail.Items.Clear();
            bool ready = Utils.DeviceIsReady(_dev);
            // Either the flag passed to the constructor or the device's current boot_mode selects
            // the short list.
            bool boot = _boot || (_dev != null && _dev.boot_mode);
            if (ready || boot)
            {
                AddItem("Modelo", _dev.GetModel());
                AddItem("Número de serie", _dev.info.serie);
                AddItem("Firmware", _dev.info.firmware);
                AddItem("BIOS", _dev.bios_version);
                if (!boot)
                {
                    AddItem("Protocolo", _dev.info.protocol);
                    // The hardware version is shown as four upper-case hex digits, e.g. 258 shows
                    // as 0x0102.
                    AddItem("Versión de hardware", "0x" + _dev.info.version.ToString("X4"));
                    AddItem("Nombre de placa", _dev.info.nplaca);
                    AddItem("Memoria disponible", _dev.GetMemory());
                    AddItem("Usuario", _dev.info.username);
                    AddItem("Estado", _dev.dev_status);
                    AddItem("Modo", _dev.dev_mode);
                    AddItem("Configuración", _dev.dev_name_config_full);
                }
            }
            else
            {
                AddItem("Dispositivo", "Desconectado");
            }
            lvwDetail.EndUpdate();
        }

        private void AddItem(string name, string value)
        {
            lvwDetail.Items.Add(new ListViewItem(new[] { name, value }));
        }

        public override void UpdateMode(ptcDef.ModeCodes mode)
        {
            // A mode change can move the device into or out of boot mode or readiness, so the
            // whole list is rebuilt.
            LoadConfiguration();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lvwDetail = new ListView();
            colName = new ColumnHeader();
            colValue = new ColumnHeader();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lvwDetail
            // 
            lvwDetail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvwDetail.Columns.AddRange(new ColumnHeader[] { colName, colValue });
            lvwDetail.FullRowSelect = true;
            lvwDetail.GridLines = true;
            lvwDetail.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvwDetail.Location = new System.Drawing.Point(12, 12);
            lvwDetail.MultiSelect = false;
            lvwDetail.Name = "lvwDetail";
            lvwDetail.Size = new System.Drawing.Size(360, 250);
            lvwDetail.UseCompatibleStateImageBehavior = false;
            lvwDetail.View = View.Details;
            // 
            // colName
            // 
            colName.Text = "Dato";
            colName.Width = 130;
            // 
            // colValue
            // 
            colValue.Text = "Valor";
            colValue.Width = 210;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Location = new System.Drawing.Point(297, 271);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmDeviceDetail
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(384, 305);
            Controls.Add(lvwDetail);
            Controls.Add(btnClose);
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmDeviceDetail";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Detalle del dispositivo";
            ResumeLayout(false);
        }

        #endregion

        private ListView lvwDetail;
        private ColumnHeader colName;
        private ColumnHeader colValue;
        private Button btnClose;
    }
}
