/*
 * Collects a user name and password and passes them to AuthService.LoginAsync when btnOK is
 * clicked, or when Enter is pressed, since btnOK is the AcceptButton. The button stays disabled
 * and the cursor shows a wait state for the whole await, so the button cannot start a second
 * sign-in while one is pending. A false result and an exception end in different messages. Cancel
 * closes the dialog through the button's DialogResult.
 */
using System;
using System.Windows.Forms;
using DashConfig.Services;
using log4net;

namespace DashConfig
{
    /// <summary>
    /// Sign-in to the remote API. Closes with OK once the token is stored; a refused user or a
    /// failed connection is shown on the form, which stays open to try again.
    /// </summary>
    public class frmLogin : Form
    {
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly AuthService _authService;

        public frmLogin(AuthService authService)
        {
            InitializeComponent();
            _authService = authService;
        }

        private async void btnOK_Click(object sender, EventArgs e)
        {
            // The user name is trimmed both for this test and for sending. The password is used as
            // typed, so spaces in it count.
            if (txtUser.Text.Trim() == "" || txtPassword.Text == "")
            {
                lblError.Text = "Introduzca usuario y contraseña.";
                return;
            }

            btnOK.Enabled = false;
            lblError.Text = "";
            Cursor = Cursors.WaitCursor;
            try
            {
                if (await _authService.LoginAsync(txtUser.Text.Trim(), txtPassword.Text))
                {
                    // Setting DialogResult closes the modal form; the finally block still runs and
                    // restores the button and cursor.
                    DialogResult = DialogResult.OK;
                    return;
                }
                lblError.Text = "Usuario o contraseña incorrectos.";
                txtPassword.SelectAll();
                txtPassword.Focus();
            }
            catch (Exception ex)
            {
                // Only exceptions reach this branch; a refused login returns false above and is
                // not logged.
                log.Error("Error al iniciar sesión", ex);
                lblError.Text = "No se pudo conectar con el servidor.";
            }
            finally
            {
                btnOK.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblUser = new Label();
            txtUser = new TextBox();
            lblPassword = new Label();
            txtPassword = new TextBox();
            lblError = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblUser
            // 
            lblUser.AutoSize = true;
            lblUser.Location = new System.Drawing.Point(12, 18);
            lblUser.Name = "lblUser";
            lblUser.Text = "Usuario:";
            // 
            // txtUser
            // 
            txtUser.Location = new System.Drawing.Point(100, 15);
            txtUser.Name = "txtUser";
            txtUser.Size = new System.Drawing.Size(188, 20);
            txtUser.TabIndex = 0;
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new System.Drawing.Point(12, 48);
            lblPassword.Name = "lblPassword";
            lblPassword.Text = "Contraseña:";
            // 
            // txtPassword
            // 
            txtPassword.Location = new System.Drawing.Point(100, 45);
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new System.Drawing.Size(188, 20);
            txtPassword.TabIndex = 1;
            txtPassword.UseSystemPasswordChar = true;
            // 
            // lblError
            // 
            lblError.ForeColor = System.Drawing.Color.Red;
            lblError.Location = new System.Drawing.Point(12, 74);
            lblError.Name = "lblError";
            lblError.Size = new System.Drawing.Size(276, 18);
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(106, 98);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 25);
            btnOK.TabIndex = 2;
            btnOK.Text = "Iniciar sesión";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(202, 98);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(86, 25);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancelar";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmLogin
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(300, 135);
            Controls.Add(lblUser);
            Controls.Add(txtUser);
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            Controls.Add(lblError);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmLogin";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Iniciar sesión";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblUser;
        private TextBox txtUser;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblError;
        private Button btnOK;
        private Button btnCancel;
    }
}
