/*
 * Shows the device's feature list, or its function list when it has no features, and sends
 * activation codes to the device. LoadConfiguration and RefreshModuleList rebuild the view from
 * what the library holds, and btnRefresh only asks the device for the list again. When a code is
 * sent to a model other than the ADZ, the view's cells are saved in _stateBeforeCode. The next
 * RefreshModuleList compares the rebuilt view with that copy, reports whether anything changed,
 * and clears the copy.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// The device's features (or, on devices without them, its functions) with their state, and
    /// the entry of an activation code, which goes to the device as typed: the device decides.
    /// </summary>
    public class frmModules : ChildForm
    {
        // State of the list when a code was sent, to tell the user whether the device took it
        // once the library has read the list again.
        private string _stateBeforeCode;

        public frmModules(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);
        }

        public override void LoadConfiguration()
        {
            RefreshModuleList();
        }

        /// <summary>
        /// Lists what the library last read from the device (PTC_UPDATE_MODULES_LIST).
        /// </summary>
        public void RefreshModuleList()
        {
            lvwModules.BeginUpdate();
            lvwModules.Items.Clear();
            // Features take priority. The function list is shown only when the device is ready and
            // has no feature list; with neither list, the view stays empty.
            if (Utils.DeviceIsReady(_dev) && _dev.features != null)
            {
                foreach (ptcNG.featuresDev f in _dev.features)
                {
                    // A time of zero or less shows as an empty cell. Only demo and membership
                    // modes fill the end column, as year/month/day.
                    string time = f.available_time > 0 ? f.available_time.ToString() : "";
                    string end = f.mode == ptcDef.FeatureMode.DEMO || f.mode == ptcDef.FeatureMode.MEMBERSHIP ? f.end_time.ToString("yyyy/MM/dd") : "";
                    lvwModules.Items.Add(new ListViewItem(new[] { f.description,
                        f.state == ptcDef.FeatureState.ENABLED ? "Habilitado" : "Deshabilitado", ModeName(f.mode), time, end }));
                }
            }
            else if (Utils.DeviceIsReady(_dev) && _dev.functions != null)
            {
                foreach (ptcNG.functionTaldavo f in _dev.functions)
                {
                    // Functions fill the same five columns. The state combines the active and test
                    // flags, so an active function in test mode reads "Modo prueba". The mode
                    // column marks test mode, the time column holds the test minutes, and the end
                    // column stays empty.
                    lvwModules.Items.Add(new ListViewItem(new[] { f.description,
                        f.active ? (f.test_mode ? "Modo prueba" : "Activo") : "Inactivo", f.test_mode ? "Prueba" : "",
                        f.timetest_min > 0 ? f.timetest_min.ToString() : "", "" }));
                }
            }
            lvwModules.EndUpdate();

            // The comparison happens only on the first refresh after a code was sent. The copy is
            // cleared at once, so later refreshes, such as the one btnRefresh leads to, report
            // nothing.
            if (_stateBeforeCode != null)
            {
                // Any change in any cell after the name counts as accepted. For example, one
                // module going from "Deshabilitado" to "Habilitado" changes the joined string.
                bool accepted = ListState() != _stateBeforeCode;
                _stateBeforeCode = null;
                lblCodeResult.ForeColor = accepted ? System.Drawing.Color.Green : System.Drawing.Color.Red;
                lblCodeResult.Text = accepted ? "Código aceptado: el estado de los módulos cambió." : "El dispositivo no aceptó el código: ningún módulo cambió de estado.";
            }
        }

        /// <summary>
        /// Any mode other than the three listed shows as "Deshabilitado".
        /// </summary>
        private static string ModeName(ptcDef.FeatureMode mode)
        {
            switch (mode)
            {
                case ptcDef.FeatureMode.DEMO: return "Demo";
                case ptcDef.FeatureMode.MEMBERSHIP: return "Membresía";
                case ptcDef.FeatureMode.PERMANENT: return "Permanente";
            }
            return "Deshabilitado";
        }

        /// <summary>
        /// Joins every cell except the first (the name), each followed by '|'. For example, a row
        /// with "Habilitado", "Permanente", "", "" gives "Habilitado|Permanente|||". An empty view
        /// gives "".
        /// </summary>
        private string ListState()
        {
            string state = "";
            foreach (ListViewItem item in lvwModules.Items)
                for (int i = 1; i < item.SubItems.Count; i++)
                    state += item.SubItems[i].Text + "|";
            return state;
        }

        public override void enableDeviceComponents(bool enabled)
        {
            btnRefresh.Enabled = btnActivate.Enabled = enabled;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // GET_MODULES only sends the request; the view is not redrawn here.
            if (Utils.DeviceCheckConnection(_dev))
                _dev.ProcessCmd(ptcNG.CmdRxCodes.GET_MODULES, null);
        }

        private void txtCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys are filtered to hex digits, and the box upper-cases what is typed.
            Utils.filterKeyHexNumber(sender, e);
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            if (!Utils.DeviceCheckConnection(_dev)) return;
            string code = txtCode.Text.Trim();
            // The code must be a whole number of hex digit pairs. "ABC" is refused; "ABCD" passes.
            if (code == "" || code.Length % 2 != 0)
            {
                MessageBox.Show("Ingrese el código completo (dígitos hexadecimales).", "Módulos", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The ADZ activates its features with a membership code; the other models with a
            // module code, after which the library reads the list again.
            if (_dev.info.model == ptcDevice.NAME_MODEL_ADZ)
            {
                // No copy of the list is saved on this path, so no accepted/refused message
                // follows for the ADZ.
                _dev.ProcessCmd(ptcNG.CmdRxCodes.SET_MEMBERSHIP, code);
            }
            else
            {
                // Clears the previous result so an old verdict isn't left showing while this one
                // is pending.
                lblCodeResult.Text = "";
                // The copy is taken before the command, so the refresh that follows compares
                // against the list as it was before the code.
                _stateBeforeCode = ListState();
                // Only a WAIT result leaves the copy in place. Any other result drops it, so no
                // later refresh reports a verdict for a code that is not pending.
                if (_dev.ProcessCmd(ptcNG.CmdRxCodes.SET_CODE, code) != ptcNG.ProcCodes.WAIT)
                    _stateBeforeCode = null;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lvwModules = new ListView();
            colName = new ColumnHeader();
            colState = new ColumnHeader();
            colMode = new ColumnHeader();
            colTime = new ColumnHeader();
            colEnd = new ColumnHeader();
            btnRefresh = new Button();
            lblCode = new Label();
            txtCode = new TextBox();
            btnActivate = new Button();
            lblCodeResult = new Label();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lvwModules
            // 
            lvwModules.Columns.AddRange(new ColumnHeader[] { colName, colState, colMode, colTime, colEnd });
            lvwModules.FullRowSelect = true;
            lvwModules.GridLines = true;
            lvwModules.Location = new System.Drawing.Point(12, 12);
            lvwModules.MultiSelect = false;
            lvwModules.Name = "lvwModules";
            lvwModules.Size = new System.Drawing.Size(456, 150);
            lvwModules.UseCompatibleStateImageBehavior = false;
            lvwModules.View = View.Details;
            // 
            // colName
            // 
            colName.Text = "Módulo";
            colName.Width = 140;
            // 
            // colState
            // 
            colState.Text = "Estado";
            colState.Width = 90;
            // 
            // colMode
            // 
            colMode.Text = "Modo";
            colMode.Width = 80;
            // 
            // colTime
            // 
            colTime.Text = "Tiempo disp.";
            colTime.Width = 70;
            // 
            // colEnd
            // 
            colEnd.Text = "Vence";
            colEnd.Width = 70;
            // 
            // btnRefresh
            // 
            btnRefresh.Location = new System.Drawing.Point(393, 168);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(75, 25);
            btnRefresh.Text = "Actualizar";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // lblCode
            // 
            lblCode.AutoSize = true;
            lblCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblCode.Location = new System.Drawing.Point(12, 209);
            lblCode.Name = "lblCode";
            lblCode.Text = "Código de activación:";
            // 
            // txtCode
            // 
            txtCode.CharacterCasing = CharacterCasing.Upper;
            txtCode.Location = new System.Drawing.Point(150, 206);
            txtCode.MaxLength = 64;
            txtCode.Name = "txtCode";
            txtCode.Size = new System.Drawing.Size(237, 20);
            txtCode.KeyPress += txtCode_KeyPress;
            // 
            // btnActivate
            // 
            btnActivate.Location = new System.Drawing.Point(393, 204);
            btnActivate.Name = "btnActivate";
            btnActivate.Size = new System.Drawing.Size(75, 25);
            btnActivate.Text = "Activar";
            btnActivate.UseVisualStyleBackColor = true;
            btnActivate.Click += btnActivate_Click;
            // 
            // lblCodeResult
            // 
            lblCodeResult.AutoSize = true;
            lblCodeResult.Location = new System.Drawing.Point(12, 240);
            lblCodeResult.Name = "lblCodeResult";
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(393, 240);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmModules
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(480, 275);
            Controls.Add(lvwModules);
            Controls.Add(btnRefresh);
            Controls.Add(lblCode);
            Controls.Add(txtCode);
            Controls.Add(btnActivate);
            Controls.Add(lblCodeResult);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmModules";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Módulos";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private ListView lvwModules;
        private ColumnHeader colName;
        private ColumnHeader colState;
        private ColumnHeader colMode;
        private ColumnHeader colTime;
        private ColumnHeader colEnd;
        private Button btnRefresh;
        private Label lblCode;
        private TextBox txtCode;
        private Button btnActivate;
        private Label lblCodeResult;
        private Button btnClose;
    }
}
