namespace DashConfig
{
    partial class ctlConditionalMsgChLink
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
            this.txtCondValue = new System.Windows.Forms.TextBox();
            this.lblCompareUnit = new System.Windows.Forms.Label();
            this.nupCondTime = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.ctlInputChLink1 = new DashConfig.ctlInputChLink();
            this.nupMsgTime = new System.Windows.Forms.NumericUpDown();
            this.Label8 = new System.Windows.Forms.Label();
            this.txtMsg = new System.Windows.Forms.TextBox();
            this.btnMsgColor = new System.Windows.Forms.Button();
            this.lblMsgTime = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnMsgTime = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nupCondTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMsgTime)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbCompareType
            // 
            this.cmbCompareType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCompareType.FormattingEnabled = true;
            this.cmbCompareType.Location = new System.Drawing.Point(199, 6);
            this.cmbCompareType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.cmbCompareType.Name = "cmbCompareType";
            this.cmbCompareType.Size = new System.Drawing.Size(44, 21);
            this.cmbCompareType.TabIndex = 2;
            this.cmbCompareType.SelectedIndexChanged += new System.EventHandler(this.cmbCompareType_SelectedIndexChanged);
            // 
            // txtCondValue
            // 
            this.txtCondValue.Location = new System.Drawing.Point(249, 6);
            this.txtCondValue.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.txtCondValue.Name = "txtCondValue";
            this.txtCondValue.Size = new System.Drawing.Size(61, 20);
            this.txtCondValue.TabIndex = 3;
            this.txtCondValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            this.txtCondValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtValue_KeyPress);
            // 
            // lblCompareUnit
            // 
            this.lblCompareUnit.AutoSize = true;
            this.lblCompareUnit.Location = new System.Drawing.Point(316, 8);
            this.lblCompareUnit.Name = "lblCompareUnit";
            this.lblCompareUnit.Size = new System.Drawing.Size(13, 13);
            this.lblCompareUnit.TabIndex = 7;
            this.lblCompareUnit.Text = "()";
            // 
            // nupCondTime
            // 
            this.nupCondTime.Location = new System.Drawing.Point(357, 7);
            this.nupCondTime.Margin = new System.Windows.Forms.Padding(0);
            this.nupCondTime.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.nupCondTime.Name = "nupCondTime";
            this.nupCondTime.Size = new System.Drawing.Size(51, 20);
            this.nupCondTime.TabIndex = 9;
            this.nupCondTime.ValueChanged += new System.EventHandler(this.nupTime_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(414, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "ms";
            // 
            // ctlInputChLink1
            // 
            this.ctlInputChLink1.AutoSize = true;
            this.ctlInputChLink1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLink1.Location = new System.Drawing.Point(68, 3);
            this.ctlInputChLink1.Name = "ctlInputChLink1";
            this.ctlInputChLink1.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLink1.TabIndex = 12;
            // 
            // nupMsgTime
            // 
            this.nupMsgTime.Location = new System.Drawing.Point(249, 35);
            this.nupMsgTime.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.nupMsgTime.Name = "nupMsgTime";
            this.nupMsgTime.Size = new System.Drawing.Size(58, 20);
            this.nupMsgTime.TabIndex = 253;
            this.nupMsgTime.ValueChanged += new System.EventHandler(this.nupMsgTime_ValueChanged);
            // 
            // Label8
            // 
            this.Label8.AutoSize = true;
            this.Label8.Location = new System.Drawing.Point(8, 38);
            this.Label8.Name = "Label8";
            this.Label8.Size = new System.Drawing.Size(47, 13);
            this.Label8.TabIndex = 252;
            this.Label8.Text = "Mensaje";
            // 
            // txtMsg
            // 
            this.txtMsg.Location = new System.Drawing.Point(68, 35);
            this.txtMsg.MaxLength = 24;
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.Size = new System.Drawing.Size(175, 20);
            this.txtMsg.TabIndex = 251;
            this.txtMsg.TextChanged += new System.EventHandler(this.txtMsg_TextChanged);
            // 
            // btnMsgColor
            // 
            this.btnMsgColor.BackColor = System.Drawing.Color.White;
            this.btnMsgColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMsgColor.Location = new System.Drawing.Point(357, 32);
            this.btnMsgColor.Name = "btnMsgColor";
            this.btnMsgColor.Size = new System.Drawing.Size(55, 23);
            this.btnMsgColor.TabIndex = 250;
            this.btnMsgColor.Text = "Color";
            this.btnMsgColor.UseVisualStyleBackColor = false;
            this.btnMsgColor.Click += new System.EventHandler(this.btnMsgColor_Click);
            // 
            // lblMsgTime
            // 
            this.lblMsgTime.AutoSize = true;
            this.lblMsgTime.Location = new System.Drawing.Point(313, 37);
            this.lblMsgTime.Name = "lblMsgTime";
            this.lblMsgTime.Size = new System.Drawing.Size(27, 13);
            this.lblMsgTime.TabIndex = 254;
            this.lblMsgTime.Text = "seg.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 255;
            this.label1.Text = "Condición";
            // 
            // btnMsgTime
            // 
            this.btnMsgTime.Location = new System.Drawing.Point(249, 33);
            this.btnMsgTime.Name = "btnMsgTime";
            this.btnMsgTime.Size = new System.Drawing.Size(75, 23);
            this.btnMsgTime.TabIndex = 256;
            this.btnMsgTime.Text = "Duración";
            this.btnMsgTime.UseVisualStyleBackColor = true;
            this.btnMsgTime.Click += new System.EventHandler(this.btnDuration_Click);
            // 
            // ctlConditionalMsgChLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.btnMsgTime);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblMsgTime);
            this.Controls.Add(this.nupMsgTime);
            this.Controls.Add(this.Label8);
            this.Controls.Add(this.txtMsg);
            this.Controls.Add(this.btnMsgColor);
            this.Controls.Add(this.ctlInputChLink1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.nupCondTime);
            this.Controls.Add(this.lblCompareUnit);
            this.Controls.Add(this.txtCondValue);
            this.Controls.Add(this.cmbCompareType);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ctlConditionalMsgChLink";
            this.Size = new System.Drawing.Size(437, 59);
            ((System.ComponentModel.ISupportInitialize)(this.nupCondTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMsgTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbCompareType;
        private System.Windows.Forms.TextBox txtCondValue;
        private System.Windows.Forms.Label lblCompareUnit;
        private System.Windows.Forms.NumericUpDown nupCondTime;
        private System.Windows.Forms.Label label3;
        private ctlInputChLink ctlInputChLink1;
        internal System.Windows.Forms.NumericUpDown nupMsgTime;
        internal System.Windows.Forms.Label Label8;
        internal System.Windows.Forms.TextBox txtMsg;
        internal System.Windows.Forms.Button btnMsgColor;
        internal System.Windows.Forms.Label lblMsgTime;
        internal System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnMsgTime;
    }
}
