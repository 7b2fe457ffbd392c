/*
 * Base tile for a simulated channel. Subclasses add the control that sets the value and implement
 * UpdateValue and GetValue, while this class holds the id, the limits and the unit, and formats
 * the shown value. ShowValue reads GetValue, so a subclass must create its control before anything
 * calls ShowValue; the subclasses shown call UpdateValue only at the end of their constructors.
 * The edit and remove buttons raise Edit and Remove with Id.
 */
using System;
using System.Windows.Forms;

namespace DashConfig
{
    /// <summary>
    /// Recuadro del simulador para un canal: nombre, valor a enviar con su unidad y botones para
    /// editar el tipo o quitarlo. Cada tipo de canal pone su propio control para fijar el valor;
    /// GetValue es lo que el simulador envía al dispositivo.
    /// </summary>
    public abstract class ctlSimCh : UserControl
    {
        public delegate void ChEventHandler(string reference);
        public event ChEventHandler Remove;
        public event ChEventHandler Edit;

        public string Id { get; protected set; }

        private string _unit = "";
        public string unit
        {
            get { return _unit; }
            // A null unit is stored as empty, and the new unit shows at once through ShowValue.
            set { _unit = value ?? ""; ShowValue(); }
        }

        /// <summary>
        /// Limits, step and polarity as chosen in frmSimulatorChType; UpdateValue applies them.
        /// </summary>
        public decimal minimum, maximum, step;
        public bool polarity;

        /// <summary>
        /// Sets the control so that GetValue returns value, kept within the limits.
        /// </summary>
        public abstract void UpdateValue(decimal value);
        public abstract float GetValue();

        protected ctlSimCh(string id, string name)
        {
            InitializeComponent();
            Id = id;
            lblName.Text = name;
        }

        protected void ShowValue()
        {
            // The value is shown with at most two decimals, followed by the unit. Trim drops the
            // trailing space when there is no unit: 2.5 with unit "V" shows "2.5 V", and 3 with no
            // unit shows "3".
            lblValue.Text = (GetValue().ToString("0.##") + " " + _unit).Trim();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            Edit?.Invoke(Id);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Remove?.Invoke(Id);
        }

        #region Código generado por el Diseñador de componentes

        private Label lblName;
        private Label lblValue;
        private Button btnEdit;
        private Button btnRemove;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoEllipsis = true;
            this.lblName.Location = new System.Drawing.Point(5, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(150, 15);
            this.lblName.TabIndex = 0;
            // 
            // lblValue
            // 
            this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue.Location = new System.Drawing.Point(110, 30);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(108, 24);
            this.lblValue.TabIndex = 1;
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(170, 3);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(24, 21);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "...";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(196, 3);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(24, 21);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "x";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // ctlSimCh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnRemove);
            this.Name = "ctlSimCh";
            this.Size = new System.Drawing.Size(224, 62);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
