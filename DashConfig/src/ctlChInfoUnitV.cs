using System.Drawing;
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// ctlChInfo en vertical: estado e id, nombre y unidad en tres filas, para los espacios angostos
    /// (canal de un SID en la pantalla de CAN Bus).
    /// </summary>
    public class ctlChInfoUnitV : ctlChInfo
    {
        private Label lblName;

        public ctlChInfoUnitV()
        {
            this.SuspendLayout();
            this.lblName = new Label();
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(3, 32);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Nombre";
            this.Controls.Add(this.lblName);
            this.txtName.Location = new Point(55, 29);
            this.txtName.Size = new Size(118, 20);
            this.lblUnit.Location = new Point(3, 58);
            this.txtUnit.Location = new Point(55, 55);
            this.txtUnit.Size = new Size(60, 20);
            this.Name = "ctlChInfoUnitV";
            this.Size = new Size(177, 79);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
