/*
 * Shows the users the library last read from the device. It lets the selected user's name and
 * password be rewritten and sends a login. RefreshUsersList rebuilds the list, keeps each user
 * struct in its item's Tag, and then runs the selection handler so the edit fields and Save button
 * match. btnSave_Click reads the user back from Tag to build SET_USER. btnRefresh asks the device
 * for the list again, and btnLogin sends the login fields with AUTHENTICATE.
 */
using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// The device's users and their access; changes a user's name and password and logs in on
    /// the device.
    /// </summary>
    public class frmUsers : ChildForm
    {
        public frmUsers(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);
        }

        public override void LoadConfiguration()
        {
            RefreshUsersList();
        }

        /// <summary>
        /// Lists the users the library last read from the device (PTC_UPDATE_LIST_USERS).
        /// </summary>
        public void RefreshUsersList()
        {
            lvwUsers.BeginUpdate();
            lvwUsers.Items.Clear();
            // The list is read only when the device is ready; otherwise the view is left empty.
            ptcNG.userList[] users = Utils.DeviceIsReady(_dev) ? _dev.users_list : null;
            if (users != null)
            {
                foreach (ptcNG.userList user in users)
                {
                    // The mask column shows access as eight hex digits, so 255 becomes 0x000000FF.
                    var item = new ListViewItem(new[] { user.n_user.ToString(), user.username, AccessName(user.access), "0x" + user.access.ToString("X8") });
                    item.Tag = user;
                    lvwUsers.Items.Add(item);
                }
            }
            lvwUsers.EndUpdate();
            // Called with nulls to reset the name field, the password field and the Save button
            // for the rebuilt list.
            lvwUsers_SelectedIndexChanged(null, null);
        }

        private static string AccessName(uint access)
        {
            // Admin is tested first, so a mask holding both the admin and tech bits shows as
            // Administrador. Each test needs every bit of its mask set.
            if ((access & (uint)ptcDef.AccessMask.ADMIN_MASK) == (uint)ptcDef.AccessMask.ADMIN_MASK) return "Administrador";
            if ((access & (uint)ptcDef.AccessMask.TECH_MASK) == (uint)ptcDef.AccessMask.TECH_MASK) return "Técnico";
            return "Usuario";
        }

        public override void enableDeviceComponents(bool enabled)
        {
            btnRefresh.Enabled = btnLogin.Enabled = enabled;
            // Save also needs exactly one selected user, the same rule the selection handler
            // applies.
            btnSave.Enabled = enabled && lvwUsers.SelectedItems.Count == 1;
        }

        private void lvwUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool selected = lvwUsers.SelectedItems.Count == 1;
            txtName.Text = selected ? ((ptcNG.userList)lvwUsers.SelectedItems[0].Tag).username : "";
            // The stored password isn't shown, so it must be typed again for each save.
            txtPassword.Text = "";
            btnSave.Enabled = selected && Utils.DeviceIsReady(_dev);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (Utils.DeviceCheckConnection(_dev))
                _dev.ProcessCmd(ptcNG.CmdRxCodes.GET_LIST_USERS, null);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (lvwUsers.SelectedItems.Count != 1 || !Utils.DeviceCheckConnection(_dev)) return;
            ptcNG.userList user = (ptcNG.userList)lvwUsers.SelectedItems[0].Tag;
            if (txtName.Text == "" || txtPassword.Text == "")
            {
                MessageBox.Show("Ingrese el nombre y la contraseña del usuario.", "Usuarios", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Only the password changes when the name is the same; the access is kept as it is.
            var setUser = new ptcNG.setUserTaldavo();
            setUser.num = user.n_user;
            // For example, keeping the name and typing a new password sends onlyPassword true;
            // changing the name sends false.
            setUser.onlyPassword = txtName.Text == user.username;
            setUser.info.username = txtName.Text;
            setUser.info.password = txtPassword.Text;
            setUser.info.access = user.access;
            _dev.ProcessCmd(ptcNG.CmdRxCodes.SET_USER, setUser);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (!Utils.DeviceCheckConnection(_dev)) return;
            var user = new ptcNG.userTaldavo();
            user.username = txtLoginUser.Text;
            user.password = txtLoginPassword.Text;
            _dev.ProcessCmd(ptcNG.CmdRxCodes.AUTHENTICATE, user);
            // The login password is cleared right after sending, while the user name stays.
            txtLoginPassword.Text = "";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lvwUsers = new ListView();
            colNumber = new ColumnHeader();
            colName = new ColumnHeader();
            colAccess = new ColumnHeader();
            colMask = new ColumnHeader();
            btnRefresh = new Button();
            gboxEdit = new GroupBox();
            lblName = new Label();
            txtName = new TextBox();
            lblPassword = new Label();
            txtPassword = new TextBox();
            btnSave = new Button();
            gboxLogin = new GroupBox();
            lblLoginUser = new Label();
            txtLoginUser = new TextBox();
            lblLoginPassword = new Label();
            txtLoginPassword = new TextBox();
            btnLogin = new Button();
            btnClose = new Button();
            gboxEdit.SuspendLayout();
            gboxLogin.SuspendLayout();
            SuspendLayout();
            // 
            // lvwUsers
            // 
            lvwUsers.Columns.AddRange(new ColumnHeader[] { colNumber, colName, colAccess, colMask });
            lvwUsers.FullRowSelect = true;
            lvwUsers.GridLines = true;
            lvwUsers.HideSelection = false;
            lvwUsers.Location = new System.Drawing.Point(12, 12);
            lvwUsers.MultiSelect = false;
            lvwUsers.Name = "lvwUsers";
            lvwUsers.Size = new System.Drawing.Size(376, 110);
            lvwUsers.UseCompatibleStateImageBehavior = false;
            lvwUsers.View = View.Details;
            lvwUsers.SelectedIndexChanged += lvwUsers_SelectedIndexChanged;
            // 
            // colNumber
            // 
            colNumber.Text = "Nº";
            colNumber.Width = 35;
            // 
            // colName
            // 
            colName.Text = "Usuario";
            colName.Width = 130;
            // 
            // colAccess
            // 
            colAccess.Text = "Acceso";
            colAccess.Width = 100;
            // 
            // colMask
            // 
            colMask.Text = "Permisos";
            colMask.Width = 90;
            // 
            // btnRefresh
            // 
            btnRefresh.Location = new System.Drawing.Point(313, 128);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(75, 25);
            btnRefresh.Text = "Actualizar";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // gboxEdit
            // 
            gboxEdit.Controls.Add(lblName);
            gboxEdit.Controls.Add(txtName);
            gboxEdit.Controls.Add(lblPassword);
            gboxEdit.Controls.Add(txtPassword);
            gboxEdit.Controls.Add(btnSave);
            gboxEdit.Location = new System.Drawing.Point(12, 159);
            gboxEdit.Name = "gboxEdit";
            gboxEdit.Size = new System.Drawing.Size(376, 80);
            gboxEdit.Text = "Usuario seleccionado";
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new System.Drawing.Point(10, 24);
            lblName.Name = "lblName";
            lblName.Text = "Nombre:";
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(85, 21);
            txtName.MaxLength = 15;
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(150, 20);
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new System.Drawing.Point(10, 50);
            lblPassword.Name = "lblPassword";
            lblPassword.Text = "Contraseña:";
            // 
            // txtPassword
            // 
            txtPassword.Location = new System.Drawing.Point(85, 47);
            txtPassword.MaxLength = 12;
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new System.Drawing.Size(150, 20);
            txtPassword.UseSystemPasswordChar = true;
            // 
            // btnSave
            // 
            btnSave.Location = new System.Drawing.Point(291, 45);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(75, 25);
            btnSave.Text = "Guardar";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // gboxLogin
            // 
            gboxLogin.Controls.Add(lblLoginUser);
            gboxLogin.Controls.Add(txtLoginUser);
            gboxLogin.Controls.Add(lblLoginPassword);
            gboxLogin.Controls.Add(txtLoginPassword);
            gboxLogin.Controls.Add(btnLogin);
            gboxLogin.Location = new System.Drawing.Point(12, 245);
            gboxLogin.Name = "gboxLogin";
            gboxLogin.Size = new System.Drawing.Size(376, 80);
            gboxLogin.Text = "Iniciar sesión en el dispositivo";
            // 
            // lblLoginUser
            // 
            lblLoginUser.AutoSize = true;
            lblLoginUser.Location = new System.Drawing.Point(10, 24);
            lblLoginUser.Name = "lblLoginUser";
            lblLoginUser.Text = "Usuario:";
            // 
            // txtLoginUser
            // 
            txtLoginUser.Location = new System.Drawing.Point(85, 21);
            txtLoginUser.MaxLength = 15;
            txtLoginUser.Name = "txtLoginUser";
            txtLoginUser.Size = new System.Drawing.Size(150, 20);
            // 
            // lblLoginPassword
            // 
            lblLoginPassword.AutoSize = true;
            lblLoginPassword.Location = new System.Drawing.Point(10, 50);
            lblLoginPassword.Name = "lblLoginPassword";
            lblLoginPassword.Text = "Contraseña:";
            // 
            // txtLoginPassword
            // 
            txtLoginPassword.Location = new System.Drawing.Point(85, 47);
            txtLoginPassword.MaxLength = 12;
            txtLoginPassword.Name = "txtLoginPassword";
            txtLoginPassword.Size = new System.Drawing.Size(150, 20);
            txtLoginPassword.UseSystemPasswordChar = true;
            // 
            // btnLogin
            // 
            btnLogin.Location = new System.Drawing.Point(291, 45);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new System.Drawing.Size(75, 25);
            btnLogin.Text = "Ingresar";
            btnLogin.UseVisualStyleBackColor = true;
            btnLogin.Click += btnLogin_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(313, 334);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmUsers
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(400, 368);
            Controls.Add(lvwUsers);
            Controls.Add(btnRefresh);
            Controls.Add(gboxEdit);
            Controls.Add(gboxLogin);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmUsers";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Usuarios";
            gboxEdit.ResumeLayout(false);
            gboxEdit.PerformLayout();
            gboxLogin.ResumeLayout(false);
            gboxLogin.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private ListView lvwUsers;
        private ColumnHeader colNumber;
        private ColumnHeader colName;
        private ColumnHeader colAccess;
        private ColumnHeader colMask;
        private Button btnRefresh;
        private GroupBox gboxEdit;
        private Label lblName;
        private TextBox txtName;
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnSave;
        private GroupBox gboxLogin;
        private Label lblLoginUser;
        private TextBox txtLoginUser;
        private Label lblLoginPassword;
        private TextBox txtLoginPassword;
        private Button btnLogin;
        private Button btnClose;
    }
}
