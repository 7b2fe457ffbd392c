using System.Drawing;
using System.Windows.Forms;

namespace DashConfig
{
    partial class frmConfigCANBus
    {
        private System.ComponentModel.IContainer components;
        private ctlChInfo ctlMainChInfo;
        private GroupBox groupBox1;
        internal ComboBox cmbAddressType;
        internal Label Label27;
        internal ComboBox cmbTxFreq;
        internal Label Label12;
        internal Label Label11;
        internal ComboBox cmbAlignment;
        internal Label Label6;
        internal Label Label4;
        internal ComboBox cmbType;
        internal Label Label3;
        internal Label label1;
        private NumericUpDown nupRxTimeout;
        private TextBox txtAddress;
        private GroupBox gboxGroup;
        private Button btnGroupRemove;
        private Button btnGroupAdd;
        private GroupBox gboxChannels;
        private Button btnChRemove;
        private Button btnChAdd;
        internal DataGridView gridGroup;
        internal DataGridView gridChannels;
        private GroupBox gboxChannel;
        private NumericUpDown nupChOffset;
        internal Label label7;
        private NumericUpDown nupChLength;
        internal Label label5;
        private TextBox txtChMask;
        internal Label label8;
        private NumericUpDown nupChAdder;
        internal Label label13;
        private NumericUpDown nupChDivider;
        internal Label label10;
        private NumericUpDown nupChMultiplier;
        internal Label label9;
        private ctlInputChLink ctlInputChLink1;
        private ctlChInfoUnitV ctlChInfoUnitV1;
        private DataGridViewTextBoxColumn colChId;
        private DataGridViewTextBoxColumn colChName;
        private DataGridViewTextBoxColumn colChState;
        private DataGridViewTextBoxColumn colGroupIndex;
        private DataGridViewTextBoxColumn colGroupOffset;
        private DataGridViewTextBoxColumn colGroupId;
        private DataGridViewTextBoxColumn colGroupMask;
        private Label lblInformation;
        internal ComboBox cmbDirection;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigCANBus));
            this.ctlMainChInfo = new ctlChInfo();
            this.groupBox1 = new GroupBox();
            this.txtAddress = new TextBox();
            this.nupRxTimeout = new NumericUpDown();
            this.label1 = new Label();
            this.cmbAddressType = new ComboBox();
            this.Label27 = new Label();
            this.cmbTxFreq = new ComboBox();
            this.Label12 = new Label();
            this.Label11 = new Label();
            this.cmbAlignment = new ComboBox();
            this.Label6 = new Label();
            this.Label4 = new Label();
            this.cmbType = new ComboBox();
            this.Label3 = new Label();
            this.gboxGroup = new GroupBox();
            this.gridGroup = new DataGridView();
            this.colGroupIndex = new DataGridViewTextBoxColumn();
            this.colGroupOffset = new DataGridViewTextBoxColumn();
            this.colGroupId = new DataGridViewTextBoxColumn();
            this.colGroupMask = new DataGridViewTextBoxColumn();
            this.btnGroupRemove = new Button();
            this.btnGroupAdd = new Button();
            this.gboxChannels = new GroupBox();
            this.gboxChannel = new GroupBox();
            this.ctlInputChLink1 = new ctlInputChLink();
            this.ctlChInfoUnitV1 = new ctlChInfoUnitV();
            this.nupChAdder = new NumericUpDown();
            this.label13 = new Label();
            this.nupChDivider = new NumericUpDown();
            this.label10 = new Label();
            this.nupChMultiplier = new NumericUpDown();
            this.label9 = new Label();
            this.txtChMask = new TextBox();
            this.label8 = new Label();
            this.nupChOffset = new NumericUpDown();
            this.label7 = new Label();
            this.nupChLength = new NumericUpDown();
            this.label5 = new Label();
            this.gridChannels = new DataGridView();
            this.colChId = new DataGridViewTextBoxColumn();
            this.colChName = new DataGridViewTextBoxColumn();
            this.colChState = new DataGridViewTextBoxColumn();
            this.btnChRemove = new Button();
            this.btnChAdd = new Button();
            this.lblInformation = new Label();
            this.cmbDirection = new ComboBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupRxTimeout)).BeginInit();
            this.gboxGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroup)).BeginInit();
            this.gboxChannels.SuspendLayout();
            this.gboxChannel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupChAdder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChDivider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChMultiplier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridChannels)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlMainChInfo
            // 
            this.ctlMainChInfo.AutoSize = true;
            this.ctlMainChInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ctlMainChInfo.Location = new Point(12, 12);
            this.ctlMainChInfo.Name = "ctlMainChInfo";
            this.ctlMainChInfo.Size = new Size(285, 26);
            this.ctlMainChInfo.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbDirection);
            this.groupBox1.Controls.Add(this.txtAddress);
            this.groupBox1.Controls.Add(this.nupRxTimeout);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cmbAddressType);
            this.groupBox1.Controls.Add(this.Label27);
            this.groupBox1.Controls.Add(this.cmbTxFreq);
            this.groupBox1.Controls.Add(this.Label12);
            this.groupBox1.Controls.Add(this.Label11);
            this.groupBox1.Controls.Add(this.cmbAlignment);
            this.groupBox1.Controls.Add(this.Label6);
            this.groupBox1.Controls.Add(this.Label4);
            this.groupBox1.Controls.Add(this.cmbType);
            this.groupBox1.Controls.Add(this.Label3);
            this.groupBox1.Location = new Point(12, 44);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(224, 215);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Configuración";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new Point(102, 103);
            this.txtAddress.MaxLength = 10;
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(106, 20);
            this.txtAddress.TabIndex = 2;
            this.txtAddress.TextChanged += new System.EventHandler(this.txtAddress_TextChanged);
            this.txtAddress.KeyPress += new KeyPressEventHandler(this.FilterHexValue);
            // 
            // nupRxTimeout
            // 
            this.nupRxTimeout.Location = new Point(131, 157);
            this.nupRxTimeout.Margin = new Padding(0);
            this.nupRxTimeout.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.nupRxTimeout.Name = "nupRxTimeout";
            this.nupRxTimeout.Size = new Size(78, 20);
            this.nupRxTimeout.TabIndex = 11;
            this.nupRxTimeout.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(10, 23);
            this.label1.Name = "label1";
            this.label1.Size = new Size(96, 13);
            this.label1.TabIndex = 225;
            this.label1.Text = "Funcionamiento";
            // 
            // cmbAddressType
            // 
            this.cmbAddressType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAddressType.FormattingEnabled = true;
            this.cmbAddressType.ItemHeight = 13;
            this.cmbAddressType.Location = new Point(102, 75);
            this.cmbAddressType.Name = "cmbAddressType";
            this.cmbAddressType.Size = new Size(106, 21);
            this.cmbAddressType.TabIndex = 224;
            this.cmbAddressType.Tag = "0";
            this.cmbAddressType.SelectedIndexChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // Label27
            // 
            this.Label27.AutoSize = true;
            this.Label27.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Label27.Location = new Point(10, 78);
            this.Label27.Name = "Label27";
            this.Label27.Size = new Size(56, 13);
            this.Label27.TabIndex = 223;
            this.Label27.Text = "Tipo Dir.";
            // 
            // cmbTxFreq
            // 
            this.cmbTxFreq.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbTxFreq.FormattingEnabled = true;
            this.cmbTxFreq.Location = new Point(130, 184);
            this.cmbTxFreq.Name = "cmbTxFreq";
            this.cmbTxFreq.Size = new Size(78, 21);
            this.cmbTxFreq.TabIndex = 215;
            this.cmbTxFreq.Tag = "0";
            this.cmbTxFreq.SelectedIndexChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // Label12
            // 
            this.Label12.AutoSize = true;
            this.Label12.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Label12.Location = new Point(10, 187);
            this.Label12.Name = "Label12";
            this.Label12.Size = new Size(101, 13);
            this.Label12.TabIndex = 222;
            this.Label12.Text = "Transmisión (Hz)";
            // 
            // Label11
            // 
            this.Label11.AutoSize = true;
            this.Label11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Label11.Location = new Point(10, 159);
            this.Label11.Name = "Label11";
            this.Label11.Size = new Size(79, 13);
            this.Label11.TabIndex = 221;
            this.Label11.Text = "Timeout (ms)";
            // 
            // cmbAlignment
            // 
            this.cmbAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAlignment.FormattingEnabled = true;
            this.cmbAlignment.Location = new Point(102, 129);
            this.cmbAlignment.Name = "cmbAlignment";
            this.cmbAlignment.Size = new Size(107, 21);
            this.cmbAlignment.TabIndex = 212;
            this.cmbAlignment.Tag = "0";
            this.cmbAlignment.SelectedIndexChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // Label6
            // 
            this.Label6.AutoSize = true;
            this.Label6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Label6.Location = new Point(10, 132);
            this.Label6.Name = "Label6";
            this.Label6.Size = new Size(66, 13);
            this.Label6.TabIndex = 219;
            this.Label6.Text = "Alineación";
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Label4.Location = new Point(10, 106);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(86, 13);
            this.Label4.TabIndex = 218;
            this.Label4.Text = "Dirección (0x)";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.ItemHeight = 13;
            this.cmbType.Location = new Point(102, 47);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new Size(106, 21);
            this.cmbType.TabIndex = 217;
            this.cmbType.Tag = "0";
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Label3.Location = new Point(10, 50);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(32, 13);
            this.Label3.TabIndex = 216;
            this.Label3.Text = "Tipo";
            // 
            // gboxGroup
            // 
            this.gboxGroup.Controls.Add(this.gridGroup);
            this.gboxGroup.Controls.Add(this.btnGroupRemove);
            this.gboxGroup.Controls.Add(this.btnGroupAdd);
            this.gboxGroup.Location = new Point(13, 265);
            this.gboxGroup.Name = "gboxGroup";
            this.gboxGroup.Size = new Size(223, 206);
            this.gboxGroup.TabIndex = 2;
            this.gboxGroup.TabStop = false;
            this.gboxGroup.Text = "Canales Compuestos";
            // 
            // gridGroup
            // 
            this.gridGroup.AllowUserToAddRows = false;
            this.gridGroup.AllowUserToDeleteRows = false;
            this.gridGroup.AllowUserToResizeColumns = false;
            this.gridGroup.AllowUserToResizeRows = false;
            this.gridGroup.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gridGroup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridGroup.Columns.AddRange(new DataGridViewColumn[] {
            this.colGroupIndex,
            this.colGroupOffset,
            this.colGroupId,
            this.colGroupMask});
            this.gridGroup.EditMode = DataGridViewEditMode.EditOnEnter;
            this.gridGroup.Location = new Point(12, 19);
            this.gridGroup.MultiSelect = false;
            this.gridGroup.Name = "gridGroup";
            this.gridGroup.RowHeadersVisible = false;
            this.gridGroup.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridGroup.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.gridGroup.Size = new Size(196, 152);
            this.gridGroup.TabIndex = 12;
            this.gridGroup.CellClick += new DataGridViewCellEventHandler(this.gridGroup_CellClick);
            this.gridGroup.CellValidating += new DataGridViewCellValidatingEventHandler(this.gridGroup_CellValidating);
            this.gridGroup.CellValueChanged += new DataGridViewCellEventHandler(this.gridGroup_CellValueChanged);
            this.gridGroup.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.gridGroup_EditingControlShowing);
            // 
            // colGroupIndex
            // 
            this.colGroupIndex.FillWeight = 80F;
            this.colGroupIndex.Frozen = true;
            this.colGroupIndex.HeaderText = "";
            this.colGroupIndex.MaxInputLength = 5;
            this.colGroupIndex.Name = "colGroupIndex";
            this.colGroupIndex.ReadOnly = true;
            this.colGroupIndex.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colGroupIndex.Width = 40;
            // 
            // colGroupOffset
            // 
            this.colGroupOffset.Frozen = true;
            this.colGroupOffset.HeaderText = "Offset";
            this.colGroupOffset.MaxInputLength = 1;
            this.colGroupOffset.Name = "colGroupOffset";
            this.colGroupOffset.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colGroupOffset.Width = 45;
            // 
            // colGroupId
            // 
            this.colGroupId.Frozen = true;
            this.colGroupId.HeaderText = "Id";
            this.colGroupId.MaxInputLength = 5;
            this.colGroupId.Name = "colGroupId";
            this.colGroupId.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colGroupId.Width = 45;
            // 
            // colGroupMask
            // 
            this.colGroupMask.Frozen = true;
            this.colGroupMask.HeaderText = "Mask (0x)";
            this.colGroupMask.MaxInputLength = 4;
            this.colGroupMask.Name = "colGroupMask";
            this.colGroupMask.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colGroupMask.Width = 60;
            // 
            // btnGroupRemove
            // 
            this.btnGroupRemove.Location = new Point(133, 177);
            this.btnGroupRemove.Name = "btnGroupRemove";
            this.btnGroupRemove.Size = new Size(75, 23);
            this.btnGroupRemove.TabIndex = 1;
            this.btnGroupRemove.Text = "Remover";
            this.btnGroupRemove.UseVisualStyleBackColor = true;
            // 
            // btnGroupAdd
            // 
            this.btnGroupAdd.Location = new Point(12, 177);
            this.btnGroupAdd.Name = "btnGroupAdd";
            this.btnGroupAdd.Size = new Size(75, 23);
            this.btnGroupAdd.TabIndex = 0;
            this.btnGroupAdd.Text = "Agregar";
            this.btnGroupAdd.UseVisualStyleBackColor = true;
            this.btnGroupAdd.Click += new System.EventHandler(this.btnGroupAdd_Click);
            // 
            // gboxChannels
            // 
            this.gboxChannels.Controls.Add(this.gboxChannel);
            this.gboxChannels.Controls.Add(this.gridChannels);
            this.gboxChannels.Controls.Add(this.btnChRemove);
            this.gboxChannels.Controls.Add(this.btnChAdd);
            this.gboxChannels.Location = new Point(257, 44);
            this.gboxChannels.Name = "gboxChannels";
            this.gboxChannels.Size = new Size(475, 427);
            this.gboxChannels.TabIndex = 3;
            this.gboxChannels.TabStop = false;
            this.gboxChannels.Text = "Canales";
            // 
            // gboxChannel
            // 
            this.gboxChannel.Controls.Add(this.ctlInputChLink1);
            this.gboxChannel.Controls.Add(this.ctlChInfoUnitV1);
            this.gboxChannel.Controls.Add(this.nupChAdder);
            this.gboxChannel.Controls.Add(this.label13);
            this.gboxChannel.Controls.Add(this.nupChDivider);
            this.gboxChannel.Controls.Add(this.label10);
            this.gboxChannel.Controls.Add(this.nupChMultiplier);
            this.gboxChannel.Controls.Add(this.label9);
            this.gboxChannel.Controls.Add(this.txtChMask);
            this.gboxChannel.Controls.Add(this.label8);
            this.gboxChannel.Controls.Add(this.nupChOffset);
            this.gboxChannel.Controls.Add(this.label7);
            this.gboxChannel.Controls.Add(this.nupChLength);
            this.gboxChannel.Controls.Add(this.label5);
            this.gboxChannel.Location = new Point(268, 19);
            this.gboxChannel.Name = "gboxChannel";
            this.gboxChannel.Size = new Size(195, 293);
            this.gboxChannel.TabIndex = 17;
            this.gboxChannel.TabStop = false;
            this.gboxChannel.Text = "Canal";
            // 
            // ctlInputChLink1
            // 
            this.ctlInputChLink1.AutoSize = true;
            this.ctlInputChLink1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ctlInputChLink1.Location = new Point(18, 20);
            this.ctlInputChLink1.Name = "ctlInputChLink1";
            this.ctlInputChLink1.Size = new Size(125, 25);
            this.ctlInputChLink1.TabIndex = 18;
            // 
            // ctlChInfoUnitV1
            // 
            this.ctlChInfoUnitV1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ctlChInfoUnitV1.Location = new Point(13, 19);
            this.ctlChInfoUnitV1.Name = "ctlChInfoUnitV1";
            this.ctlChInfoUnitV1.Size = new Size(177, 79);
            this.ctlChInfoUnitV1.TabIndex = 234;
            // 
            // nupChAdder
            // 
            this.nupChAdder.Location = new Point(115, 250);
            this.nupChAdder.Margin = new Padding(0);
            this.nupChAdder.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nupChAdder.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.nupChAdder.Name = "nupChAdder";
            this.nupChAdder.Size = new Size(67, 20);
            this.nupChAdder.TabIndex = 232;
            this.nupChAdder.ValueChanged += new System.EventHandler(this.ChangeSIDChannel);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new Point(15, 252);
            this.label13.Name = "label13";
            this.label13.Size = new Size(56, 13);
            this.label13.TabIndex = 233;
            this.label13.Text = "Sumador";
            // 
            // nupChDivider
            // 
            this.nupChDivider.Location = new Point(115, 222);
            this.nupChDivider.Margin = new Padding(0);
            this.nupChDivider.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nupChDivider.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.nupChDivider.Name = "nupChDivider";
            this.nupChDivider.Size = new Size(67, 20);
            this.nupChDivider.TabIndex = 230;
            this.nupChDivider.ValueChanged += new System.EventHandler(this.ChangeSIDChannel);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(15, 224);
            this.label10.Name = "label10";
            this.label10.Size = new Size(46, 13);
            this.label10.TabIndex = 231;
            this.label10.Text = "Divisor";
            // 
            // nupChMultiplier
            // 
            this.nupChMultiplier.Location = new Point(115, 195);
            this.nupChMultiplier.Margin = new Padding(0);
            this.nupChMultiplier.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nupChMultiplier.Minimum = new decimal(new int[] { 32768, 0, 0, -2147483648 });
            this.nupChMultiplier.Name = "nupChMultiplier";
            this.nupChMultiplier.Size = new Size(67, 20);
            this.nupChMultiplier.TabIndex = 228;
            this.nupChMultiplier.ValueChanged += new System.EventHandler(this.ChangeSIDChannel);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new Point(15, 197);
            this.label9.Name = "label9";
            this.label9.Size = new Size(79, 13);
            this.label9.TabIndex = 229;
            this.label9.Text = "Multiplicador";
            // 
            // txtChMask
            // 
            this.txtChMask.Location = new Point(115, 166);
            this.txtChMask.MaxLength = 4;
            this.txtChMask.Name = "txtChMask";
            this.txtChMask.Size = new Size(67, 20);
            this.txtChMask.TabIndex = 226;
            this.txtChMask.TextChanged += new System.EventHandler(this.txtChMask_TextChanged);
            this.txtChMask.KeyPress += new KeyPressEventHandler(this.FilterHexValue);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new Point(15, 169);
            this.label8.Name = "label8";
            this.label8.Size = new Size(80, 13);
            this.label8.TabIndex = 227;
            this.label8.Text = "Máscara (0x)";
            // 
            // nupChOffset
            // 
            this.nupChOffset.Location = new Point(115, 140);
            this.nupChOffset.Margin = new Padding(0);
            this.nupChOffset.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
            this.nupChOffset.Name = "nupChOffset";
            this.nupChOffset.Size = new Size(67, 20);
            this.nupChOffset.TabIndex = 224;
            this.nupChOffset.ValueChanged += new System.EventHandler(this.ChangeSIDChannel);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new Point(15, 142);
            this.label7.Name = "label7";
            this.label7.Size = new Size(83, 13);
            this.label7.TabIndex = 225;
            this.label7.Text = "Offset (bytes)";
            // 
            // nupChLength
            // 
            this.nupChLength.Location = new Point(115, 113);
            this.nupChLength.Margin = new Padding(0);
            this.nupChLength.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.nupChLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nupChLength.Name = "nupChLength";
            this.nupChLength.Size = new Size(67, 20);
            this.nupChLength.TabIndex = 222;
            this.nupChLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nupChLength.ValueChanged += new System.EventHandler(this.ChangeSIDChannel);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(15, 115);
            this.label5.Name = "label5";
            this.label5.Size = new Size(94, 13);
            this.label5.TabIndex = 223;
            this.label5.Text = "Tamaño (bytes)";
            // 
            // gridChannels
            // 
            this.gridChannels.AllowUserToAddRows = false;
            this.gridChannels.AllowUserToResizeColumns = false;
            this.gridChannels.AllowUserToResizeRows = false;
            this.gridChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridChannels.Columns.AddRange(new DataGridViewColumn[] {
            this.colChId,
            this.colChName,
            this.colChState});
            this.gridChannels.Location = new Point(6, 19);
            this.gridChannels.MultiSelect = false;
            this.gridChannels.Name = "gridChannels";
            this.gridChannels.RowHeadersVisible = false;
            this.gridChannels.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridChannels.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridChannels.Size = new Size(250, 373);
            this.gridChannels.TabIndex = 15;
            this.gridChannels.CellClick += new DataGridViewCellEventHandler(this.gridChannels_CellClick);
            // 
            // colChId
            // 
            this.colChId.Frozen = true;
            this.colChId.HeaderText = "ID";
            this.colChId.Name = "colChId";
            this.colChId.ReadOnly = true;
            this.colChId.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colChId.Width = 45;
            // 
            // colChName
            // 
            this.colChName.Frozen = true;
            this.colChName.HeaderText = "Nombre";
            this.colChName.Name = "colChName";
            this.colChName.ReadOnly = true;
            this.colChName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colChName.Width = 120;
            // 
            // colChState
            // 
            this.colChState.Frozen = true;
            this.colChState.HeaderText = "Estado";
            this.colChState.Name = "colChState";
            this.colChState.ReadOnly = true;
            this.colChState.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // btnChRemove
            // 
            this.btnChRemove.Location = new Point(181, 398);
            this.btnChRemove.Name = "btnChRemove";
            this.btnChRemove.Size = new Size(75, 23);
            this.btnChRemove.TabIndex = 3;
            this.btnChRemove.Text = "Remover";
            this.btnChRemove.UseVisualStyleBackColor = true;
            this.btnChRemove.Click += new System.EventHandler(this.btnChRemove_Click);
            // 
            // btnChAdd
            // 
            this.btnChAdd.Location = new Point(6, 398);
            this.btnChAdd.Name = "btnChAdd";
            this.btnChAdd.Size = new Size(75, 23);
            this.btnChAdd.TabIndex = 2;
            this.btnChAdd.Text = "Agregar";
            this.btnChAdd.UseVisualStyleBackColor = true;
            this.btnChAdd.Click += new System.EventHandler(this.btnChAdd_Click);
            // 
            // lblInformation
            // 
            this.lblInformation.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblInformation.ForeColor = SystemColors.ControlText;
            this.lblInformation.Location = new Point(330, 18);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new Size(402, 16);
            this.lblInformation.TabIndex = 270;
            this.lblInformation.Text = "Información";
            // 
            // cmbDirection
            // 
            this.cmbDirection.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDirection.FormattingEnabled = true;
            this.cmbDirection.ItemHeight = 13;
            this.cmbDirection.Location = new Point(103, 20);
            this.cmbDirection.Name = "cmbDirection";
            this.cmbDirection.Size = new Size(106, 21);
            this.cmbDirection.TabIndex = 271;
            this.cmbDirection.Tag = "0";
            this.cmbDirection.SelectedIndexChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // frmConfigCANBus
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(737, 477);
            this.Controls.Add(this.lblInformation);
            this.Controls.Add(this.gboxChannels);
            this.Controls.Add(this.gboxGroup);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ctlMainChInfo);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigCANBus";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CAN Bus";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupRxTimeout)).EndInit();
            this.gboxGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridGroup)).EndInit();
            this.gboxChannels.ResumeLayout(false);
            this.gboxChannel.ResumeLayout(false);
            this.gboxChannel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupChAdder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChDivider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChMultiplier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupChLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridChannels)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
