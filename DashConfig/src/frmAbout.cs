/*
 * About box that shows the program name, a fixed description and the version read from
 * Application.ProductVersion at construction. btnOK carries DialogResult.OK, so it closes the box
 * when it is shown as a dialog.
 */
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Program name and version.
    /// </summary>
    public class frmAbout : Form
    {
        public frmAbout()
        {
            InitializeComponent();
            lblVersion.Text = "Versión " + Application.ProductVersion;
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblName = new Label();
            lblVersion = new Label();
            lblDescription = new Label();
            btnOK = new Button();
            SuspendLayout();
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            lblName.Location = new System.Drawing.Point(12, 12);
            lblName.Name = "lblName";
            lblName.Text = "DashConfig";
            // 
            // lblVersion
            // 
            lblVersion.AutoSize = true;
            lblVersion.Location = new System.Drawing.Point(14, 40);
            lblVersion.Name = "lblVersion";
            // 
            // lblDescription
            // 
            lblDescription.Location = new System.Drawing.Point(14, 62);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new System.Drawing.Size(280, 30);
            lblDescription.Text = "Configuración del dashboard y adquisición de datos por USB.";
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(219, 100);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 25);
            btnOK.Text = "Aceptar";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // frmAbout
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(306, 136);
            Controls.Add(lblName);
            Controls.Add(lblVersion);
            Controls.Add(lblDescription);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmAbout";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Acerca de...";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label lblName;
        private Label lblVersion;
        private Label lblDescription;
        private Button btnOK;
    }
}
