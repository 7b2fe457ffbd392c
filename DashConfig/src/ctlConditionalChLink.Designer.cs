namespace DashConfig
{
    partial class ctlConditionalChLink
    {
        /// <summary> 
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbCompareType = new System.Windows.Forms.ComboBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblCompareUnit = new System.Windows.Forms.Label();
            this.nupTime = new System.Windows.Forms.NumericUpDown();
            this.lblTime = new System.Windows.Forms.Label();
            this.ctlInputChLink1 = new DashConfig.ctlInputChLink();
            ((System.ComponentModel.ISupportInitialize)(this.nupTime)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbCompareType
            // 
            this.cmbCompareType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCompareType.FormattingEnabled = true;
            this.cmbCompareType.Location = new System.Drawing.Point(134, 6);
            this.cmbCompareType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.cmbCompareType.Name = "cmbCompareType";
            this.cmbCompareType.Size = new System.Drawing.Size(38, 21);
            this.cmbCompareType.TabIndex = 2;
            this.cmbCompareType.SelectedIndexChanged += new System.EventHandler(this.cmbCompareType_SelectedIndexChanged);
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(178, 7);
            this.txtValue.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(61, 20);
            this.txtValue.TabIndex = 3;
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            this.txtValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtValue_KeyPress);
            // 
            // lblCompareUnit
            // 
            this.lblCompareUnit.AutoSize = true;
            this.lblCompareUnit.Location = new System.Drawing.Point(245, 9);
            this.lblCompareUnit.Name = "lblCompareUnit";
            this.lblCompareUnit.Size = new System.Drawing.Size(13, 13);
            this.lblCompareUnit.TabIndex = 7;
            this.lblCompareUnit.Text = "()";
            // 
            // nupTime
            // 
            this.nupTime.Location = new System.Drawing.Point(292, 7);
            this.nupTime.Margin = new System.Windows.Forms.Padding(0);
            this.nupTime.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.nupTime.Name = "nupTime";
            this.nupTime.Size = new System.Drawing.Size(51, 20);
            this.nupTime.TabIndex = 9;
            this.nupTime.ValueChanged += new System.EventHandler(this.nupTime_ValueChanged);
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(349, 10);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(20, 13);
            this.lblTime.TabIndex = 10;
            this.lblTime.Text = "ms";
            // 
            // ctlInputChLink1
            // 
            this.ctlInputChLink1.AutoSize = true;
            this.ctlInputChLink1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLink1.Location = new System.Drawing.Point(3, 3);
            this.ctlInputChLink1.Name = "ctlInputChLink1";
            this.ctlInputChLink1.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLink1.TabIndex = 12;
            // 
            // ctlConditionalChLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.ctlInputChLink1);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.nupTime);
            this.Controls.Add(this.lblCompareUnit);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.cmbCompareType);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ctlConditionalChLink";
            this.Size = new System.Drawing.Size(372, 31);
            ((System.ComponentModel.ISupportInitialize)(this.nupTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbCompareType;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label lblCompareUnit;
        private System.Windows.Forms.NumericUpDown nupTime;
        private System.Windows.Forms.Label lblTime;
        private ctlInputChLink ctlInputChLink1;
    }
}
