/*
 * A small fixed dialog with a centred message and a single button. Because the button is both
 * CancelButton and DialogResult.Cancel, Escape or a click ends the modal loop.
 */
using System;
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Modal message with one button, used while the program waits for something (a device
    /// connection). Closing it hides it so it can be shown again.
    /// </summary>
    public class frmMessage : Form
    {
        public frmMessage(string title, string message)
        {
            InitializeComponent();
            setMessage(title, message, "Cerrar");
        }

        /// <summary>
        /// Can be called while the form is shown, to change the title, the message and the button
        /// text in place.
        /// </summary>
        public void setMessage(string title, string message, string button)
        {
            Text = title;
            lblMessage.Text = message;
            btnClose.Text = button;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblMessage = new Label();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lblMessage
            // 
            lblMessage.Location = new System.Drawing.Point(12, 12);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new System.Drawing.Size(296, 44);
            lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnClose
            // 
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new System.Drawing.Point(122, 64);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(75, 25);
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmMessage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new System.Drawing.Size(320, 100);
            Controls.Add(lblMessage);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMessage";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        #endregion

        private Label lblMessage;
        private Button btnClose;
    }
}
