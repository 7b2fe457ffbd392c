namespace DashConfig
{
    partial class frmSimulatorChType
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSimulatorChType));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gboxParameters = new System.Windows.Forms.GroupBox();
            this.chkPolarity = new System.Windows.Forms.CheckBox();
            this.nupStep = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nupMinimum = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nupMaximum = new System.Windows.Forms.NumericUpDown();
            this.rbtnOnOff = new System.Windows.Forms.RadioButton();
            this.rbtnDigitalUpDown = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbtnAnalogic = new System.Windows.Forms.RadioButton();
            this.rbtnDigitalSlider = new System.Windows.Forms.RadioButton();
            this.gboxParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupStep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMaximum)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(220, 147);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(12, 147);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gboxParameters
            // 
            this.gboxParameters.Controls.Add(this.chkPolarity);
            this.gboxParameters.Controls.Add(this.nupStep);
            this.gboxParameters.Controls.Add(this.label3);
            this.gboxParameters.Controls.Add(this.nupMinimum);
            this.gboxParameters.Controls.Add(this.label2);
            this.gboxParameters.Controls.Add(this.label1);
            this.gboxParameters.Controls.Add(this.nupMaximum);
            this.gboxParameters.Location = new System.Drawing.Point(161, 12);
            this.gboxParameters.Name = "gboxParameters";
            this.gboxParameters.Size = new System.Drawing.Size(134, 129);
            this.gboxParameters.TabIndex = 5;
            this.gboxParameters.TabStop = false;
            this.gboxParameters.Text = "Parámetros";
            // 
            // chkPolarity
            // 
            this.chkPolarity.AutoSize = true;
            this.chkPolarity.Location = new System.Drawing.Point(10, 106);
            this.chkPolarity.Name = "chkPolarity";
            this.chkPolarity.Size = new System.Drawing.Size(106, 17);
            this.chkPolarity.TabIndex = 6;
            this.chkPolarity.Text = "Polaridad Normal";
            this.chkPolarity.UseVisualStyleBackColor = true;
            this.chkPolarity.CheckedChanged += new System.EventHandler(this.chkPolarity_CheckedChanged);
            // 
            // nupStep
            // 
            this.nupStep.DecimalPlaces = 2;
            this.nupStep.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nupStep.Location = new System.Drawing.Point(62, 71);
            this.nupStep.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nupStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nupStep.Name = "nupStep";
            this.nupStep.Size = new System.Drawing.Size(59, 20);
            this.nupStep.TabIndex = 5;
            this.nupStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Paso";
            // 
            // nupMinimum
            // 
            this.nupMinimum.Location = new System.Drawing.Point(62, 45);
            this.nupMinimum.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nupMinimum.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.nupMinimum.Name = "nupMinimum";
            this.nupMinimum.Size = new System.Drawing.Size(59, 20);
            this.nupMinimum.TabIndex = 3;
            this.nupMinimum.ValueChanged += new System.EventHandler(this.nupMinimum_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Mínimo";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Máximo";
            // 
            // nupMaximum
            // 
            this.nupMaximum.Location = new System.Drawing.Point(62, 19);
            this.nupMaximum.Maximum = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.nupMaximum.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.nupMaximum.Name = "nupMaximum";
            this.nupMaximum.Size = new System.Drawing.Size(59, 20);
            this.nupMaximum.TabIndex = 0;
            this.nupMaximum.ValueChanged += new System.EventHandler(this.nupMaximum_ValueChanged);
            // 
            // rbtnOnOff
            // 
            this.rbtnOnOff.AutoSize = true;
            this.rbtnOnOff.Location = new System.Drawing.Point(6, 19);
            this.rbtnOnOff.Name = "rbtnOnOff";
            this.rbtnOnOff.Size = new System.Drawing.Size(72, 17);
            this.rbtnOnOff.TabIndex = 7;
            this.rbtnOnOff.TabStop = true;
            this.rbtnOnOff.Text = "ON / OFF";
            this.rbtnOnOff.UseVisualStyleBackColor = true;
            this.rbtnOnOff.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtnDigitalUpDown
            // 
            this.rbtnDigitalUpDown.AutoSize = true;
            this.rbtnDigitalUpDown.Location = new System.Drawing.Point(6, 42);
            this.rbtnDigitalUpDown.Name = "rbtnDigitalUpDown";
            this.rbtnDigitalUpDown.Size = new System.Drawing.Size(116, 17);
            this.rbtnDigitalUpDown.TabIndex = 8;
            this.rbtnDigitalUpDown.TabStop = true;
            this.rbtnDigitalUpDown.Text = "Digital (Up / Down)";
            this.rbtnDigitalUpDown.UseVisualStyleBackColor = true;
            this.rbtnDigitalUpDown.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbtnAnalogic);
            this.groupBox2.Controls.Add(this.rbtnDigitalSlider);
            this.groupBox2.Controls.Add(this.rbtnOnOff);
            this.groupBox2.Controls.Add(this.rbtnDigitalUpDown);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(134, 129);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Tipo";
            // 
            // rbtnAnalogic
            // 
            this.rbtnAnalogic.AutoSize = true;
            this.rbtnAnalogic.Location = new System.Drawing.Point(6, 88);
            this.rbtnAnalogic.Name = "rbtnAnalogic";
            this.rbtnAnalogic.Size = new System.Drawing.Size(72, 17);
            this.rbtnAnalogic.TabIndex = 10;
            this.rbtnAnalogic.TabStop = true;
            this.rbtnAnalogic.Text = "Analógico";
            this.rbtnAnalogic.UseVisualStyleBackColor = true;
            this.rbtnAnalogic.Visible = false;
            this.rbtnAnalogic.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtnDigitalSlider
            // 
            this.rbtnDigitalSlider.AutoSize = true;
            this.rbtnDigitalSlider.Location = new System.Drawing.Point(6, 65);
            this.rbtnDigitalSlider.Name = "rbtnDigitalSlider";
            this.rbtnDigitalSlider.Size = new System.Drawing.Size(89, 17);
            this.rbtnDigitalSlider.TabIndex = 9;
            this.rbtnDigitalSlider.TabStop = true;
            this.rbtnDigitalSlider.Text = "Digital (Slider)";
            this.rbtnDigitalSlider.UseVisualStyleBackColor = true;
            this.rbtnDigitalSlider.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // frmSimulatorChType
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(308, 182);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gboxParameters);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSimulatorChType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tipo";
            this.Load += new System.EventHandler(this.frmSimulatorChType_Load);
            this.gboxParameters.ResumeLayout(false);
            this.gboxParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupStep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMaximum)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gboxParameters;
        private System.Windows.Forms.NumericUpDown nupStep;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nupMinimum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nupMaximum;
        private System.Windows.Forms.RadioButton rbtnOnOff;
        private System.Windows.Forms.RadioButton rbtnDigitalUpDown;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbtnAnalogic;
        private System.Windows.Forms.RadioButton rbtnDigitalSlider;
        private System.Windows.Forms.CheckBox chkPolarity;
    }
}
