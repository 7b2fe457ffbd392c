/*
 * The three buttons carry fixed DialogResult values, so no code of its own is needed. Enter picks
 * loading a file, while Esc or closing the window gives Cancel.
 */
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Asks what to do with the dash category: ShowDialog returns Yes to load a category file, No
    /// to disable the category and Cancel to leave it as it is.
    /// </summary>
    public class frmConfigCategory : Form
    {
        public frmConfigCategory()
        {
            InitializeComponent();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            lblMessage = new Label();
            btnLoad = new Button();
            btnDisable = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lblMessage
            // 
            lblMessage.Location = new System.Drawing.Point(12, 12);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new System.Drawing.Size(296, 42);
            lblMessage.Text = "Cargue un archivo de categoría en el Dash o deshabilite la categoría que tiene cargada.";
            // 
            // btnLoad
            // 
            btnLoad.DialogResult = DialogResult.Yes;
            btnLoad.Location = new System.Drawing.Point(12, 64);
            btnLoad.Name = "btnLoad";
            btnLoad.Size = new System.Drawing.Size(95, 25);
            btnLoad.Text = "Cargar archivo";
            btnLoad.UseVisualStyleBackColor = true;
            // 
            // btnDisable
            // 
            btnDisable.DialogResult = DialogResult.No;
            btnDisable.Location = new System.Drawing.Point(113, 64);
            btnDisable.Name = "btnDisable";
            btnDisable.Size = new System.Drawing.Size(95, 25);
            btnDisable.Text = "Deshabilitar";
            btnDisable.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(233, 64);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.Text = "Cancelar";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmConfigCategory
            // 
            AcceptButton = btnLoad;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(320, 101);
            Controls.Add(lblMessage);
            Controls.Add(btnLoad);
            Controls.Add(btnDisable);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmConfigCategory";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Categorías";
            ResumeLayout(false);
        }

        #endregion

        private Label lblMessage;
        private Button btnLoad;
        private Button btnDisable;
        private Button btnCancel;
    }
}
