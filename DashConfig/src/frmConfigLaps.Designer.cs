namespace DashConfig
{
    partial class frmConfigLaps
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigLaps));
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.zgcGraph = new ZedGraph.ZedGraphControl();
            this.btnImportCircuit = new System.Windows.Forms.Button();
            this.gboxLapCut = new System.Windows.Forms.GroupBox();
            this.btnSetDevCircuit = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtLongitudeRef = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtLatitudeRef = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDevCircuitName = new System.Windows.Forms.TextBox();
            this.btnGetDevCircuit = new System.Windows.Forms.Button();
            this.cmbDevCircuits = new System.Windows.Forms.ComboBox();
            this.btnGetGPSValue = new System.Windows.Forms.Button();
            this.lblInformation = new System.Windows.Forms.Label();
            this.flpanelReferences = new System.Windows.Forms.FlowLayoutPanel();
            this.label9 = new System.Windows.Forms.Label();
            this.ctlInputChLinkLapNumber = new ctlInputChLink();
            this.label10 = new System.Windows.Forms.Label();
            this.ctlInputChLinkLapTime = new ctlInputChLink();
            this.label11 = new System.Windows.Forms.Label();
            this.ctlInputChLinkLapDistance = new ctlInputChLink();
            this.label12 = new System.Windows.Forms.Label();
            this.ctlInputChLinkLapSpeed = new ctlInputChLink();
            this.label13 = new System.Windows.Forms.Label();
            this.ctlInputChLinkLapDate = new ctlInputChLink();
            this.gboxReferences = new System.Windows.Forms.GroupBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.grpLapReference = new System.Windows.Forms.GroupBox();
            this.mtxtLapRefValue = new System.Windows.Forms.MaskedTextBox();
            this.btnGetLapRef = new System.Windows.Forms.Button();
            this.btnLapReference = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlChLapRef = new ctlChInfo();
            this.nupLapRefPerc = new System.Windows.Forms.NumericUpDown();
            this.chkLapRefUpdate = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.lblGPSConfig = new System.Windows.Forms.Label();
            this.btnClearLaps = new System.Windows.Forms.Button();
            this.cmbCircuits = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnUpdateCircuits = new System.Windows.Forms.Button();
            this.btnLoadCircuits = new System.Windows.Forms.Button();
            this.gboxLapCut.SuspendLayout();
            this.flpanelReferences.SuspendLayout();
            this.gboxReferences.SuspendLayout();
            this.grpLapReference.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupLapRefPerc)).BeginInit();
            this.SuspendLayout();
            // 
            // zgcGraph
            // 
            this.zgcGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zgcGraph.AutoScroll = true;
            this.zgcGraph.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zgcGraph.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.zgcGraph.Enabled = false;
            this.zgcGraph.IsAutoScrollRange = true;
            this.zgcGraph.IsPrintFillPage = false;
            this.zgcGraph.IsScrollY2 = true;
            this.zgcGraph.IsShowCopyMessage = false;
            this.zgcGraph.IsShowHScrollBar = true;
            this.zgcGraph.IsShowPointValues = true;
            this.zgcGraph.IsShowVScrollBar = true;
            this.zgcGraph.IsZoomOnMouseCenter = true;
            this.zgcGraph.Location = new System.Drawing.Point(313, 57);
            this.zgcGraph.Name = "zgcGraph";
            this.zgcGraph.PanButtons = System.Windows.Forms.MouseButtons.None;
            this.zgcGraph.PanButtons2 = System.Windows.Forms.MouseButtons.None;
            this.zgcGraph.ScrollGrace = 0D;
            this.zgcGraph.ScrollMaxX = 0D;
            this.zgcGraph.ScrollMaxY = 0D;
            this.zgcGraph.ScrollMaxY2 = 0D;
            this.zgcGraph.ScrollMinX = 0D;
            this.zgcGraph.ScrollMinY = 0D;
            this.zgcGraph.ScrollMinY2 = 0D;
            this.zgcGraph.Size = new System.Drawing.Size(592, 426);
            this.zgcGraph.TabIndex = 266;
            this.zgcGraph.UseExtendedPrintDialog = true;
            this.zgcGraph.MouseClick += new System.Windows.Forms.MouseEventHandler(this.zgcGraph_MouseClick);
            this.zgcGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.zgcGraph_MouseMove);
            // 
            // btnImportCircuit
            // 
            this.btnImportCircuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnImportCircuit.Enabled = false;
            this.btnImportCircuit.Location = new System.Drawing.Point(317, 489);
            this.btnImportCircuit.Name = "btnImportCircuit";
            this.btnImportCircuit.Size = new System.Drawing.Size(105, 23);
            this.btnImportCircuit.TabIndex = 267;
            this.btnImportCircuit.Text = "Importar Circuito";
            this.btnImportCircuit.UseVisualStyleBackColor = true;
            this.btnImportCircuit.Click += new System.EventHandler(this.btnImportCircuit_Click);
            // 
            // gboxLapCut
            // 
            this.gboxLapCut.Controls.Add(this.btnSetDevCircuit);
            this.gboxLapCut.Controls.Add(this.label5);
            this.gboxLapCut.Controls.Add(this.txtLongitudeRef);
            this.gboxLapCut.Controls.Add(this.label4);
            this.gboxLapCut.Controls.Add(this.txtLatitudeRef);
            this.gboxLapCut.Controls.Add(this.label3);
            this.gboxLapCut.Controls.Add(this.txtDevCircuitName);
            this.gboxLapCut.Controls.Add(this.btnGetDevCircuit);
            this.gboxLapCut.Controls.Add(this.cmbDevCircuits);
            this.gboxLapCut.Controls.Add(this.btnGetGPSValue);
            this.gboxLapCut.Enabled = false;
            this.gboxLapCut.Location = new System.Drawing.Point(12, 315);
            this.gboxLapCut.Name = "gboxLapCut";
            this.gboxLapCut.Size = new System.Drawing.Size(295, 171);
            this.gboxLapCut.TabIndex = 268;
            this.gboxLapCut.TabStop = false;
            this.gboxLapCut.Text = "Corte de Vuelta";
            // 
            // btnSetDevCircuit
            // 
            this.btnSetDevCircuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetDevCircuit.Enabled = false;
            this.btnSetDevCircuit.Location = new System.Drawing.Point(14, 142);
            this.btnSetDevCircuit.Name = "btnSetDevCircuit";
            this.btnSetDevCircuit.Size = new System.Drawing.Size(100, 23);
            this.btnSetDevCircuit.TabIndex = 305;
            this.btnSetDevCircuit.Text = "Establecer";
            this.btnSetDevCircuit.UseVisualStyleBackColor = true;
            this.btnSetDevCircuit.Click += new System.EventHandler(this.btnSetDevCircuit_Click);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(11, 102);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 26);
            this.label5.TabIndex = 10;
            this.label5.Text = "Longitud (ºC)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLongitudeRef
            // 
            this.txtLongitudeRef.Location = new System.Drawing.Point(117, 105);
            this.txtLongitudeRef.MaxLength = 15;
            this.txtLongitudeRef.Name = "txtLongitudeRef";
            this.txtLongitudeRef.TextChanged += new System.EventHandler(this.UpdateLapCutValues);
            this.txtLongitudeRef.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LapTxtKeyPress);
            this.txtLongitudeRef.Size = new System.Drawing.Size(100, 20);
            this.txtLongitudeRef.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(11, 76);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 26);
            this.label4.TabIndex = 303;
            this.label4.Text = "Latitud (ºC)";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLatitudeRef
            // 
            this.txtLatitudeRef.Location = new System.Drawing.Point(117, 79);
            this.txtLatitudeRef.MaxLength = 15;
            this.txtLatitudeRef.Name = "txtLatitudeRef";
            this.txtLatitudeRef.TextChanged += new System.EventHandler(this.UpdateLapCutValues);
            this.txtLatitudeRef.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LapTxtKeyPress);
            this.txtLatitudeRef.Size = new System.Drawing.Size(100, 20);
            this.txtLatitudeRef.TabIndex = 304;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(11, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 26);
            this.label3.TabIndex = 301;
            this.label3.Text = "Nombre";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDevCircuitName
            // 
            this.txtDevCircuitName.Location = new System.Drawing.Point(117, 53);
            this.txtDevCircuitName.MaxLength = 31;
            this.txtDevCircuitName.Name = "txtDevCircuitName";
            this.txtDevCircuitName.Size = new System.Drawing.Size(148, 20);
            this.txtDevCircuitName.TabIndex = 302;
            // 
            // btnGetDevCircuit
            // 
            this.btnGetDevCircuit.Location = new System.Drawing.Point(207, 14);
            this.btnGetDevCircuit.Name = "btnGetDevCircuit";
            this.btnGetDevCircuit.Size = new System.Drawing.Size(82, 23);
            this.btnGetDevCircuit.TabIndex = 300;
            this.btnGetDevCircuit.Text = "Actualizar";
            this.btnGetDevCircuit.UseVisualStyleBackColor = true;
            this.btnGetDevCircuit.Click += new System.EventHandler(this.btnGetDevCircuit_Click);
            // 
            // cmbDevCircuits
            // 
            this.cmbDevCircuits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDevCircuits.FormattingEnabled = true;
            this.cmbDevCircuits.Location = new System.Drawing.Point(8, 16);
            this.cmbDevCircuits.Name = "cmbDevCircuits";
            this.cmbDevCircuits.Size = new System.Drawing.Size(184, 21);
            this.cmbDevCircuits.TabIndex = 300;
            this.cmbDevCircuits.SelectedIndexChanged += new System.EventHandler(this.cmbDevCircuits_SelectedIndexChanged);
            // 
            // btnGetGPSValue
            // 
            this.btnGetGPSValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetGPSValue.Enabled = false;
            this.btnGetGPSValue.Location = new System.Drawing.Point(179, 142);
            this.btnGetGPSValue.Name = "btnGetGPSValue";
            this.btnGetGPSValue.Size = new System.Drawing.Size(100, 23);
            this.btnGetGPSValue.TabIndex = 268;
            this.btnGetGPSValue.Text = "Leer GPS";
            this.btnGetGPSValue.UseVisualStyleBackColor = true;
            this.btnGetGPSValue.Click += new System.EventHandler(this.btnGetGPSValue_Click);
            // 
            // lblInformation
            // 
            this.lblInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInformation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInformation.Location = new System.Drawing.Point(9, 489);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new System.Drawing.Size(295, 28);
            this.lblInformation.TabIndex = 269;
            this.lblInformation.Text = "Información";
            // 
            // flpanelReferences
            // 
            this.flpanelReferences.Controls.Add(this.label9);
            this.flpanelReferences.Controls.Add(this.ctlInputChLinkLapNumber);
            this.flpanelReferences.Controls.Add(this.label10);
            this.flpanelReferences.Controls.Add(this.ctlInputChLinkLapTime);
            this.flpanelReferences.Controls.Add(this.label11);
            this.flpanelReferences.Controls.Add(this.ctlInputChLinkLapDistance);
            this.flpanelReferences.Controls.Add(this.label12);
            this.flpanelReferences.Controls.Add(this.ctlInputChLinkLapSpeed);
            this.flpanelReferences.Controls.Add(this.label13);
            this.flpanelReferences.Controls.Add(this.ctlInputChLinkLapDate);
            this.flpanelReferences.Location = new System.Drawing.Point(8, 19);
            this.flpanelReferences.Name = "flpanelReferences";
            this.flpanelReferences.Size = new System.Drawing.Size(251, 131);
            this.flpanelReferences.TabIndex = 270;
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(3, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 25);
            this.label9.TabIndex = 13;
            this.label9.Text = "LapNumber";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapNumber
            // 
            this.ctlInputChLinkLapNumber.AutoSize = true;
            this.ctlInputChLinkLapNumber.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkLapNumber.Location = new System.Drawing.Point(109, 0);
            this.ctlInputChLinkLapNumber.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.ctlInputChLinkLapNumber.Name = "ctlInputChLinkLapNumber";
            this.ctlInputChLinkLapNumber.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkLapNumber.TabIndex = 12;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(3, 25);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 25);
            this.label10.TabIndex = 15;
            this.label10.Text = "LapTime";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapTime
            // 
            this.ctlInputChLinkLapTime.AutoSize = true;
            this.ctlInputChLinkLapTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkLapTime.Location = new System.Drawing.Point(109, 25);
            this.ctlInputChLinkLapTime.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.ctlInputChLinkLapTime.Name = "ctlInputChLinkLapTime";
            this.ctlInputChLinkLapTime.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkLapTime.TabIndex = 14;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(3, 50);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 25);
            this.label11.TabIndex = 17;
            this.label11.Text = "LapDistance";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapDistance
            // 
            this.ctlInputChLinkLapDistance.AutoSize = true;
            this.ctlInputChLinkLapDistance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkLapDistance.Location = new System.Drawing.Point(109, 50);
            this.ctlInputChLinkLapDistance.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.ctlInputChLinkLapDistance.Name = "ctlInputChLinkLapDistance";
            this.ctlInputChLinkLapDistance.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkLapDistance.TabIndex = 16;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(3, 75);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 25);
            this.label12.TabIndex = 19;
            this.label12.Text = "LapSpeed";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapSpeed
            // 
            this.ctlInputChLinkLapSpeed.AutoSize = true;
            this.ctlInputChLinkLapSpeed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkLapSpeed.Location = new System.Drawing.Point(109, 75);
            this.ctlInputChLinkLapSpeed.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.ctlInputChLinkLapSpeed.Name = "ctlInputChLinkLapSpeed";
            this.ctlInputChLinkLapSpeed.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkLapSpeed.TabIndex = 18;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(3, 100);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 25);
            this.label13.TabIndex = 21;
            this.label13.Text = "LapDate";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapDate
            // 
            this.ctlInputChLinkLapDate.AutoSize = true;
            this.ctlInputChLinkLapDate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkLapDate.Location = new System.Drawing.Point(109, 100);
            this.ctlInputChLinkLapDate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.ctlInputChLinkLapDate.Name = "ctlInputChLinkLapDate";
            this.ctlInputChLinkLapDate.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLinkLapDate.TabIndex = 20;
            // 
            // gboxReferences
            // 
            this.gboxReferences.Controls.Add(this.flpanelReferences);
            this.gboxReferences.Location = new System.Drawing.Point(12, 156);
            this.gboxReferences.Name = "gboxReferences";
            this.gboxReferences.Size = new System.Drawing.Size(295, 153);
            this.gboxReferences.TabIndex = 271;
            this.gboxReferences.TabStop = false;
            this.gboxReferences.Text = "Referencias";
            // 
            // grpLapReference
            // 
            this.grpLapReference.Controls.Add(this.mtxtLapRefValue);
            this.grpLapReference.Controls.Add(this.btnGetLapRef);
            this.grpLapReference.Controls.Add(this.btnLapReference);
            this.grpLapReference.Controls.Add(this.label2);
            this.grpLapReference.Controls.Add(this.ctlChLapRef);
            this.grpLapReference.Controls.Add(this.nupLapRefPerc);
            this.grpLapReference.Controls.Add(this.chkLapRefUpdate);
            this.grpLapReference.Controls.Add(this.label14);
            this.grpLapReference.Location = new System.Drawing.Point(12, 12);
            this.grpLapReference.Name = "grpLapReference";
            this.grpLapReference.Size = new System.Drawing.Size(295, 138);
            this.grpLapReference.TabIndex = 291;
            this.grpLapReference.TabStop = false;
            this.grpLapReference.Text = "Vuelta de Referencia";
            // 
            // mtxtLapRefValue
            // 
            this.mtxtLapRefValue.Location = new System.Drawing.Point(59, 106);
            this.mtxtLapRefValue.Mask = "00:00.000";
            this.mtxtLapRefValue.Name = "mtxtLapRefValue";
            this.mtxtLapRefValue.Size = new System.Drawing.Size(60, 20);
            this.mtxtLapRefValue.TabIndex = 345;
            // 
            // btnGetLapRef
            // 
            this.btnGetLapRef.Location = new System.Drawing.Point(133, 104);
            this.btnGetLapRef.Name = "btnGetLapRef";
            this.btnGetLapRef.Size = new System.Drawing.Size(75, 23);
            this.btnGetLapRef.TabIndex = 295;
            this.btnGetLapRef.Text = "Obtener";
            this.btnGetLapRef.UseVisualStyleBackColor = true;
            this.btnGetLapRef.Click += new System.EventHandler(this.btnGetLapRef_Click);
            // 
            // btnLapReference
            // 
            this.btnLapReference.Location = new System.Drawing.Point(214, 104);
            this.btnLapReference.Name = "btnLapReference";
            this.btnLapReference.Size = new System.Drawing.Size(75, 23);
            this.btnLapReference.TabIndex = 294;
            this.btnLapReference.Text = "Establecer";
            this.btnLapReference.UseVisualStyleBackColor = true;
            this.btnLapReference.Click += new System.EventHandler(this.btnLapReference_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(11, 86);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 293;
            this.label2.Text = "Referencia";
            // 
            // ctlChLapRef
            // 
            this.ctlChLapRef.AutoSize = true;
            this.ctlChLapRef.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlChLapRef.Location = new System.Drawing.Point(6, 19);
            this.ctlChLapRef.Name = "ctlChLapRef";
            this.ctlChLapRef.Size = new System.Drawing.Size(285, 26);
            this.ctlChLapRef.TabIndex = 292;
            // 
            // nupLapRefPerc
            // 
            this.nupLapRefPerc.Location = new System.Drawing.Point(137, 55);
            this.nupLapRefPerc.Name = "nupLapRefPerc";
            this.nupLapRefPerc.Size = new System.Drawing.Size(55, 20);
            this.nupLapRefPerc.TabIndex = 102;
            this.nupLapRefPerc.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nupLapRefPerc.Visible = false;
            // 
            // chkLapRefUpdate
            // 
            this.chkLapRefUpdate.AutoSize = true;
            this.chkLapRefUpdate.Location = new System.Drawing.Point(14, 57);
            this.chkLapRefUpdate.Name = "chkLapRefUpdate";
            this.chkLapRefUpdate.Size = new System.Drawing.Size(131, 17);
            this.chkLapRefUpdate.TabIndex = 101;
            this.chkLapRefUpdate.Text = "Mantener mejor vuelta";
            this.chkLapRefUpdate.UseVisualStyleBackColor = true;
            this.chkLapRefUpdate.CheckedChanged += new System.EventHandler(this.chkLapRefUpdate_CheckedChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(11, 57);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(108, 13);
            this.label14.TabIndex = 292;
            this.label14.Text = "Validez vuelta (%)";
            this.label14.Visible = false;
            // 
            // lblGPSConfig
            // 
            this.lblGPSConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblGPSConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGPSConfig.ForeColor = System.Drawing.Color.Blue;
            this.lblGPSConfig.Location = new System.Drawing.Point(690, 475);
            this.lblGPSConfig.Name = "lblGPSConfig";
            this.lblGPSConfig.Size = new System.Drawing.Size(196, 39);
            this.lblGPSConfig.TabIndex = 292;
            this.lblGPSConfig.Text = "Configure el GPS para establecer el corte de vuelta.";
            // 
            // btnClearLaps
            // 
            this.btnClearLaps.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearLaps.Location = new System.Drawing.Point(441, 489);
            this.btnClearLaps.Name = "btnClearLaps";
            this.btnClearLaps.Size = new System.Drawing.Size(92, 23);
            this.btnClearLaps.TabIndex = 295;
            this.btnClearLaps.Text = "Borrar Vueltas";
            this.btnClearLaps.UseVisualStyleBackColor = true;
            this.btnClearLaps.Click += new System.EventHandler(this.btnClearLaps_Click);
            // 
            // cmbCircuits
            // 
            this.cmbCircuits.FormattingEnabled = true;
            this.cmbCircuits.Location = new System.Drawing.Point(385, 21);
            this.cmbCircuits.Name = "cmbCircuits";
            this.cmbCircuits.Size = new System.Drawing.Size(352, 21);
            this.cmbCircuits.TabIndex = 297;
            this.cmbCircuits.DropDown += new System.EventHandler(this.cmbCircuits_DropDown);
            this.cmbCircuits.SelectedIndexChanged += new System.EventHandler(this.cmbCircuits_SelectedIndexChanged);
            this.cmbCircuits.TextUpdate += new System.EventHandler(this.cmbCircuits_TextUpdate);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(314, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 25);
            this.label1.TabIndex = 298;
            this.label1.Text = "Circuitos";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnUpdateCircuits
            // 
            this.btnUpdateCircuits.Location = new System.Drawing.Point(749, 20);
            this.btnUpdateCircuits.Name = "btnUpdateCircuits";
            this.btnUpdateCircuits.Size = new System.Drawing.Size(82, 23);
            this.btnUpdateCircuits.TabIndex = 299;
            this.btnUpdateCircuits.Text = "Actualizar";
            this.btnUpdateCircuits.UseVisualStyleBackColor = true;
            this.btnUpdateCircuits.Click += new System.EventHandler(this.btnUpdateCircuits_Click);
            // 
            // btnLoadCircuits
            // 
            this.btnLoadCircuits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLoadCircuits.Location = new System.Drawing.Point(553, 489);
            this.btnLoadCircuits.Name = "btnLoadCircuits";
            this.btnLoadCircuits.Size = new System.Drawing.Size(92, 23);
            this.btnLoadCircuits.TabIndex = 300;
            this.btnLoadCircuits.Text = "Cargar Circuitos";
            this.btnLoadCircuits.UseVisualStyleBackColor = true;
            this.btnLoadCircuits.Click += new System.EventHandler(this.btnLoadCircuits_Click);
            // 
            // frmConfigLaps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(921, 523);
            this.Controls.Add(this.btnLoadCircuits);
            this.Controls.Add(this.btnUpdateCircuits);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbCircuits);
            this.Controls.Add(this.btnClearLaps);
            this.Controls.Add(this.lblGPSConfig);
            this.Controls.Add(this.grpLapReference);
            this.Controls.Add(this.gboxReferences);
            this.Controls.Add(this.lblInformation);
            this.Controls.Add(this.gboxLapCut);
            this.Controls.Add(this.btnImportCircuit);
            this.Controls.Add(this.zgcGraph);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigLaps";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Laps";
            this.gboxLapCut.ResumeLayout(false);
            this.gboxLapCut.PerformLayout();
            this.flpanelReferences.ResumeLayout(false);
            this.flpanelReferences.PerformLayout();
            this.gboxReferences.ResumeLayout(false);
            this.grpLapReference.ResumeLayout(false);
            this.grpLapReference.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupLapRefPerc)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ColorDialog colorDialog;
        internal ZedGraph.ZedGraphControl zgcGraph;
        private System.Windows.Forms.Button btnImportCircuit;
        private System.Windows.Forms.GroupBox gboxLapCut;
        private System.Windows.Forms.Label lblInformation;
        private System.Windows.Forms.FlowLayoutPanel flpanelReferences;
        private System.Windows.Forms.GroupBox gboxReferences;
        private System.Windows.Forms.Label label9;
        private ctlInputChLink ctlInputChLinkLapNumber;
        private System.Windows.Forms.Label label10;
        private ctlInputChLink ctlInputChLinkLapTime;
        private System.Windows.Forms.Label label11;
        private ctlInputChLink ctlInputChLinkLapDistance;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label label12;
        private ctlInputChLink ctlInputChLinkLapSpeed;
        private System.Windows.Forms.Label label13;
        private ctlInputChLink ctlInputChLinkLapDate;
        private System.Windows.Forms.GroupBox grpLapReference;
        private System.Windows.Forms.Button btnLapReference;
        internal System.Windows.Forms.Label label2;
        private ctlChInfo ctlChLapRef;
        private System.Windows.Forms.NumericUpDown nupLapRefPerc;
        private System.Windows.Forms.CheckBox chkLapRefUpdate;
        internal System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblGPSConfig;
        private System.Windows.Forms.Button btnGetLapRef;
        private System.Windows.Forms.MaskedTextBox mtxtLapRefValue;
        private System.Windows.Forms.Button btnGetGPSValue;
        private System.Windows.Forms.Button btnClearLaps;
        private System.Windows.Forms.ComboBox cmbCircuits;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnUpdateCircuits;
        private System.Windows.Forms.ComboBox cmbDevCircuits;
        private System.Windows.Forms.Button btnSetDevCircuit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtLongitudeRef;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtLatitudeRef;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDevCircuitName;
        private System.Windows.Forms.Button btnGetDevCircuit;
        private System.Windows.Forms.Button btnLoadCircuits;
    }
}
