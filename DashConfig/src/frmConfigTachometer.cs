/*
 * A settings form for a dash tachometer channel. It links to a device, binds its channel-info
 * control to channel U01, and mirrors that channel's tachometer config into the controls: four
 * flag bits, six colours and four band starts. The RPM limit is read from and sent to the device
 * separately. Each edit ends in ChangeConfig, which, when the base allows, packs the controls back
 * into the config, clamps band starts to the limit, hands the config to the channel control, sends
 * the limit, and then refills the form through LoadConfiguration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig {
    public class frmConfigTachometer : ChildForm {
        private List<Taldavo.ptcBConfig.ChannelInfoConfig> channels;
        private IContainer components;
        internal GroupBox GroupBox1;
        internal Label Label6;
        internal Button btnColorBarLimit;
        internal Label Label4;
        internal Button btnColorBar;
        private GroupBox groupBox8;
        private CheckBox chkSL_Screen;
        private CheckBox chkSL_Bar;
        private CheckBox chkSL_Center;
        internal GroupBox GroupBox2;
        internal Button btnColorSec4;
        internal Button btnColorSec3;
        internal Button btnColorSec2;
        internal Button btnColorSec1;
        private ColorDialog colorDialog;
        internal TableLayoutPanel tableLayoutPanel3;
        internal Label label2;
        internal Label label5;
        internal Label label8;
        internal NumericTextBox txtBand1;
        internal Label lblBandRpm1;
        internal Label lblBandRpm2;
        internal Label lblBandRpm3;
        internal Label lblBandRpm4;
        internal Label label9;
        internal Label label10;
        internal Label label11;
        internal NumericTextBox txtBand2;
        internal NumericTextBox txtBand3;
        internal NumericTextBox txtBand4;
        internal NumericUpDown nupRPMLimit;
        internal Label Label7;
        GroupBox groupBox3;
        private ctlChInfo ctlMainChInfo;
        private Label label1;
        private CheckBox chkTach_Extend;

        #region Constructor
        /// <summary>
        /// Crear un Formulario 
        /// </summary>
        /// <param name="dev"></param>
        public frmConfigTachometer(ref Taldavo.ptcNG dev)
        {
            // Must come first: ctlMainChInfo and the band boxes only exist after this call.
            InitializeComponent();

            //Establecer el dispõsitivo principal.
            LinkDevice(ref dev);
            // The chConfig this control exposes is what LoadConfiguration and ChangeConfig cast to
            // CHDash and CHDash_Tachometer.
            ctlMainChInfo.LinkDeviceAndCh(ref dev, "U01");
            // Edits made inside the channel control are saved through this form's ChangeConfig
            // too.
            ctlMainChInfo.ChConfigurationChanged += ChangeConfig;

            // Same ceiling as nupRPMLimit, so the band values and the limit fit the Int16 and
            // UInt16 conversions.
            txtBand1.Maximum = 20000;
            txtBand2.Maximum = 20000;
            txtBand3.Maximum = 20000;
            txtBand4.Maximum = 20000;
        }
        #endregion

        /// <summary>
        /// Shared by all six colour buttons; the button's BackColor is the stored colour. Cancel
        /// changes and sends nothing.
        /// </summary>
        private void btnColor_Click(object sender, EventArgs e)
        {
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                ((Button)sender).BackColor = colorDialog.Color;
                // The new colour is only held in BackColor until ChangeConfig reads it back.
                ChangeConfig();
            }
        }

        /// <summary>
        /// Raised by the limit and by all four band inputs.
        /// </summary>
        private void UpdateBands(object sender, EventArgs e)
        {
            // The limit box allows whole values from 0 to 20000, so the Int16 conversion fits.
            var rl = Convert.ToInt16(nupRPMLimit.Value);

            // The label shows limit minus band value. With limit 8000 and band 1500 it reads 6500.
            // All inputs top out at 20000, so Int16 cannot overflow, but the result goes negative
            // when a band exceeds the limit.
            lblBandRpm1.Text = (rl - Convert.ToInt16(txtBand1.Value)).ToString();
            lblBandRpm2.Text = (rl - Convert.ToInt16(txtBand2.Value)).ToString();
            lblBandRpm3.Text = (rl - Convert.ToInt16(txtBand3.Value)).ToString();
            lblBandRpm4.Text = (rl - Convert.ToInt16(txtBand4.Value)).ToString();

            // The band assignments in LoadConfiguration also reach this call while _loadingConfig
            // is set.
            ChangeConfig();
        }

        /// <summary>
        /// Wired to all four check boxes; the bits are rebuilt in ChangeConfig from every box at
        /// once.
        /// </summary>
        private void UpdateFlags(object sender, EventArgs e)
        {
            ChangeConfig();
        }

        public override void LoadConfiguration()
        {
            // Skipped while a save is in progress. ChangeConfig clears _savingConfig before
            // calling this.
            if (_savingConfig) return;
            // Both this form and the channel control keep the flag raised for the whole refill and
            // lower it together at the end.
            _loadingConfig = ctlMainChInfo.loadingConfig = true;

            // Refreshes the channel data before chConfig is read, so the controls show current
            // values.
            ctlMainChInfo.RefreshChData();
            Taldavo.ptcBConfig.CHDash c = (Taldavo.ptcBConfig.CHDash)ctlMainChInfo.chConfig;
            Taldavo.ptcBConfig.CHDash_Tachometer t = (Taldavo.ptcBConfig.CHDash_Tachometer)c.config;

            // The bit layout matches the packing in ChangeConfig. For example, method 5 checks
            // Centro and Pantalla Completa.
            chkSL_Center.Checked = (t.method & 1) != 0;
            chkSL_Bar.Checked = (t.method & 2) != 0;
            chkSL_Screen.Checked = (t.method & 4) != 0;
            chkTach_Extend.Checked = (t.method & 8) != 0;

            // Colours are stored as uint and cast to int for FromArgb. Saving turns them back with
            // Utils.ColorToUInt32.
            btnColorBar.BackColor = Color.FromArgb((int)t.color_base);
            btnColorBarLimit.BackColor = Color.FromArgb((int)t.color_limit);
            btnColorSec1.BackColor = Color.FromArgb((int)t.color[0]);
            btnColorSec2.BackColor = Color.FromArgb((int)t.color[1]);
            btnColorSec3.BackColor = Color.FromArgb((int)t.color[2]);
            btnColorSec4.BackColor = Color.FromArgb((int)t.color[3]);

            // The limit is the one UpdateRPMLimit keeps in the RPM channel (S00).
            object rpm = null;
            _dev.GetConfigCH(Taldavo.ptcBConfig.ID_CH_RPM, ref rpm);
            // NumericUpDown throws when given a value outside its 0 to 20000 range, so the stored
            // limit must lie in it.
            nupRPMLimit.Value = Convert.ToInt32(((Taldavo.ptcBConfig.CHSpecial)rpm).value_ref1);

            // Only the four entries of gears row 0 are shown and edited here.
            txtBand1.Value = t.gears[0][0];
            txtBand2.Value = t.gears[0][1];
            txtBand3.Value = t.gears[0][2];
            txtBand4.Value = t.gears[0][3];
            // Band start labels, even when no value above changed.
            UpdateBands(this, EventArgs.Empty);

            _loadingConfig = ctlMainChInfo.loadingConfig = false;
        }

        protected override bool ChangeConfig()
        {
            // When the base refuses, nothing is written or sent and false is returned.
            if (base.ChangeConfig())
            {
                // Unsigned, so it can be compared directly with the ushort band entries in the
                // clamp loop.
                ushort rl = Convert.ToUInt16(nupRPMLimit.Value);
                Taldavo.ptcBConfig.CHDash c = (Taldavo.ptcBConfig.CHDash)ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHDash_Tachometer t = (Taldavo.ptcBConfig.CHDash_Tachometer)c.config;

                //Recibiendo configuracion de ShiftLights
                t.method = 0;
                if (chkSL_Center.Checked)
                    t.method |= 1;
                if (chkSL_Bar.Checked)
                    t.method |= 2;
                if (chkSL_Screen.Checked)
                    t.method |= 4;
                if (chkTach_Extend.Checked)
                    t.method |= 8;

                t.color_base = Utils.ColorToUInt32(btnColorBar.BackColor);
                t.color_limit = Utils.ColorToUInt32(btnColorBarLimit.BackColor);
                t.color[0] = Utils.ColorToUInt32(btnColorSec1.BackColor);
                t.color[1] = Utils.ColorToUInt32(btnColorSec2.BackColor);
                t.color[2] = Utils.ColorToUInt32(btnColorSec3.BackColor);
                t.color[3] = Utils.ColorToUInt32(btnColorSec4.BackColor);

                // Only row 0 of gears is taken from the form; other rows keep their stored values
                // apart from the clamp below.
                t.gears[0][0] = Convert.ToUInt16(txtBand1.Value);
                t.gears[0][1] = Convert.ToUInt16(txtBand2.Value);
                t.gears[0][2] = Convert.ToUInt16(txtBand3.Value);
                t.gears[0][3] = Convert.ToUInt16(txtBand4.Value);
                // Each row of gears must hold at least four entries for the inner loop.
                for (int i = 0; i < t.gears.Length; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // Every row of gears is clamped, not only row 0, so no stored band start
                        // exceeds the limit. With limit 7000, a band of 7500 is sent as 7000.
                        if (t.gears[i][j] > rl)
                        {
                            t.gears[i][j] = rl;
                        }
                    }
                }

                // The edited t is written back into c before c is handed to the channel control.
                c.config = t;
                // Hands over the whole CHDash, with the updated tachometer part, to the channel
                // control.
                ctlMainChInfo.ChangeConfiguration(c);

                //mandamos el rpm limit.
                _dev.UpdateRPMLimit(Convert.ToSingle(rl));

                // The reload shows the clamped values. For example, a band typed as 7500 under a
                // limit of 7000 comes back as 7000, and its label as 0.
                _savingConfig = false;
                LoadConfiguration();
                return true;
            }

            return false;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The designer's components are only released on an explicit dispose. The base call
            // then releases the form itself.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmConfigTachometer));
            GroupBox1 = new GroupBox();
            chkTach_Extend = new CheckBox();
            Label6 = new Label();
            btnColorBarLimit = new Button();
            Label4 = new Label();
            btnColorBar = new Button();
            groupBox8 = new GroupBox();
            chkSL_Screen = new CheckBox();
            chkSL_Bar = new CheckBox();
            chkSL_Center = new CheckBox();
            GroupBox2 = new GroupBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            label2 = new Label();
            label5 = new Label();
            btnColorSec4 = new Button();
            label8 = new Label();
            txtBand1 = new NumericTextBox();
            lblBandRpm1 = new Label();
            lblBandRpm2 = new Label();
            lblBandRpm3 = new Label();
            lblBandRpm4 = new Label();
            btnColorSec3 = new Button();
            btnColorSec1 = new Button();
            btnColorSec2 = new Button();
            label9 = new Label();
            label10 = new Label();
            label11 = new Label();
            txtBand2 = new NumericTextBox();
            txtBand3 = new NumericTextBox();
            txtBand4 = new NumericTextBox();
            label1 = new Label();
            colorDialog = new ColorDialog();
            nupRPMLimit = new NumericUpDown();
            Label7 = new Label();
            groupBox3 = new GroupBox();
            ctlMainChInfo = new ctlChInfo();
            GroupBox1.SuspendLayout();
            groupBox8.SuspendLayout();
            GroupBox2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nupRPMLimit).BeginInit();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(chkTach_Extend);
            GroupBox1.Controls.Add(Label6);
            GroupBox1.Controls.Add(btnColorBarLimit);
            GroupBox1.Controls.Add(Label4);
            GroupBox1.Controls.Add(btnColorBar);
            GroupBox1.Location = new Point(11, 106);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new Size(289, 78);
            GroupBox1.TabIndex = 286;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "Dial";
            // 
            // chkTach_Extend
            // 
            chkTach_Extend.AutoSize = true;
            chkTach_Extend.Location = new Point(9, 53);
            chkTach_Extend.Name = "chkTach_Extend";
            chkTach_Extend.Size = new Size(108, 17);
            chkTach_Extend.TabIndex = 287;
            chkTach_Extend.Text = "Escala Extendida";
            chkTach_Extend.UseVisualStyleBackColor = true;
            chkTach_Extend.CheckedChanged += this.UpdateFlags;
            // 
            // Label6
            // 
            Label6.AutoSize = true;
            Label6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label6.Location = new Point(126, 25);
            Label6.Name = "Label6";
            Label6.Size = new Size(81, 13);
            Label6.TabIndex = 286;
            Label6.Text = "Color OverRPM";
            // 
            // btnColorBarLimit
            // 
            btnColorBarLimit.BackColor = Color.White;
            btnColorBarLimit.FlatStyle = FlatStyle.Flat;
            btnColorBarLimit.Location = new Point(218, 20);
            btnColorBarLimit.Name = "btnColorBarLimit";
            btnColorBarLimit.Size = new Size(55, 23);
            btnColorBarLimit.TabIndex = 285;
            btnColorBarLimit.UseVisualStyleBackColor = false;
            btnColorBarLimit.Click += btnColor_Click;
            // 
            // Label4
            // 
            Label4.AutoSize = true;
            Label4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Label4.Location = new Point(6, 25);
            Label4.Name = "Label4";
            Label4.Size = new Size(31, 13);
            Label4.TabIndex = 284;
            Label4.Text = "Color";
            // 
            // btnColorBar
            // 
            btnColorBar.BackColor = Color.White;
            btnColorBar.FlatStyle = FlatStyle.Flat;
            btnColorBar.Location = new Point(43, 20);
            btnColorBar.Name = "btnColorBar";
            btnColorBar.Size = new Size(55, 23);
            btnColorBar.TabIndex = 246;
            btnColorBar.UseVisualStyleBackColor = false;
            btnColorBar.Click += btnColor_Click;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(chkSL_Screen);
            groupBox8.Controls.Add(chkSL_Bar);
            groupBox8.Controls.Add(chkSL_Center);
            groupBox8.Location = new Point(12, 190);
            groupBox8.Name = "groupBox8";
            groupBox8.Size = new Size(289, 46);
            groupBox8.TabIndex = 298;
            groupBox8.TabStop = false;
            groupBox8.Text = "Shift Light";
            // 
            // chkSL_Screen
            // 
            chkSL_Screen.AutoSize = true;
            chkSL_Screen.Location = new Point(174, 22);
            chkSL_Screen.Name = "chkSL_Screen";
            chkSL_Screen.Size = new Size(111, 17);
            chkSL_Screen.TabIndex = 2;
            chkSL_Screen.Text = "Pantalla Completa";
            chkSL_Screen.UseVisualStyleBackColor = true;
            chkSL_Screen.CheckedChanged += this.UpdateFlags;
            // 
            // chkSL_Bar
            // 
            chkSL_Bar.AutoSize = true;
            chkSL_Bar.Location = new Point(72, 22);
            chkSL_Bar.Name = "chkSL_Bar";
            chkSL_Bar.Size = new Size(95, 17);
            chkSL_Bar.TabIndex = 1;
            chkSL_Bar.Text = "Barra de LEDs";
            chkSL_Bar.UseVisualStyleBackColor = true;
            chkSL_Bar.CheckedChanged += this.UpdateFlags;
            // 
            // chkSL_Center
            // 
            chkSL_Center.AutoSize = true;
            chkSL_Center.Location = new Point(12, 22);
            chkSL_Center.Name = "chkSL_Center";
            chkSL_Center.Size = new Size(57, 17);
            chkSL_Center.TabIndex = 0;
            chkSL_Center.Text = "Centro";
            chkSL_Center.UseVisualStyleBackColor = true;
            chkSL_Center.CheckedChanged += this.UpdateFlags;
            // 
            // GroupBox2
            // 
            GroupBox2.Controls.Add(tableLayoutPanel3);
            GroupBox2.Location = new Point(12, 242);
            GroupBox2.Name = "GroupBox2";
            GroupBox2.Size = new Size(288, 129);
            GroupBox2.TabIndex = 299;
            GroupBox2.TabStop = false;
            GroupBox2.Text = "Centro/Shift";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 4;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 59F));
            tableLayoutPanel3.Controls.Add(label2, 0, 1);
            tableLayoutPanel3.Controls.Add(label5, 1, 0);
            tableLayoutPanel3.Controls.Add(btnColorSec4, 3, 4);
            tableLayoutPanel3.Controls.Add(label8, 2, 0);
            tableLayoutPanel3.Controls.Add(txtBand1, 1, 1);
            tableLayoutPanel3.Controls.Add(lblBandRpm1, 2, 1);
            tableLayoutPanel3.Controls.Add(lblBandRpm2, 2, 2);
            tableLayoutPanel3.Controls.Add(lblBandRpm3, 2, 3);
            tableLayoutPanel3.Controls.Add(lblBandRpm4, 2, 4);
            tableLayoutPanel3.Controls.Add(btnColorSec3, 3, 3);
            tableLayoutPanel3.Controls.Add(btnColorSec1, 3, 1);
            tableLayoutPanel3.Controls.Add(btnColorSec2, 3, 2);
            tableLayoutPanel3.Controls.Add(label9, 0, 2);
            tableLayoutPanel3.Controls.Add(label10, 0, 3);
            tableLayoutPanel3.Controls.Add(label11, 0, 4);
            tableLayoutPanel3.Controls.Add(txtBand2, 1, 2);
            tableLayoutPanel3.Controls.Add(txtBand3, 1, 3);
            tableLayoutPanel3.Controls.Add(txtBand4, 1, 4);
            tableLayoutPanel3.Controls.Add(label1, 3, 0);
            tableLayoutPanel3.Location = new Point(8, 19);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 5;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.Size = new Size(267, 101);
            tableLayoutPanel3.TabIndex = 301;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(3, 23);
            label2.Name = "label2";
            label2.Size = new Size(47, 13);
            label2.TabIndex = 1;
            label2.Text = "Banda 1";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label5.AutoSize = true;
            label5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            label5.Location = new Point(56, 0);
            label5.Name = "label5";
            label5.Size = new Size(74, 20);
            label5.TabIndex = 2;
            label5.Text = "RPM Limit";
            label5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnColorSec4
            // 
            btnColorSec4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnColorSec4.BackColor = Color.White;
            btnColorSec4.FlatStyle = FlatStyle.Flat;
            btnColorSec4.Location = new Point(211, 83);
            btnColorSec4.Name = "btnColorSec4";
            btnColorSec4.Size = new Size(53, 15);
            btnColorSec4.TabIndex = 295;
            btnColorSec4.UseVisualStyleBackColor = false;
            btnColorSec4.Click += btnColor_Click;
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label8.AutoSize = true;
            label8.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            label8.Location = new Point(136, 0);
            label8.Name = "label8";
            label8.Size = new Size(69, 20);
            label8.TabIndex = 3;
            label8.Text = "Inicio RPM";
            label8.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtBand1
            // 
            txtBand1.Location = new Point(56, 23);
            txtBand1.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            txtBand1.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand1.Name = "txtBand1";
            txtBand1.Size = new Size(64, 20);
            txtBand1.TabIndex = 2;
            txtBand1.Text = "0";
            txtBand1.Value = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand1.ValueChanged += UpdateBands;
            // 
            // lblBandRpm1
            // 
            lblBandRpm1.Anchor = AnchorStyles.Left;
            lblBandRpm1.AutoSize = true;
            lblBandRpm1.Location = new Point(136, 23);
            lblBandRpm1.Name = "lblBandRpm1";
            lblBandRpm1.Size = new Size(13, 13);
            lblBandRpm1.TabIndex = 4;
            lblBandRpm1.Text = "0";
            lblBandRpm1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBandRpm2
            // 
            lblBandRpm2.Anchor = AnchorStyles.Left;
            lblBandRpm2.AutoSize = true;
            lblBandRpm2.Location = new Point(136, 43);
            lblBandRpm2.Name = "lblBandRpm2";
            lblBandRpm2.Size = new Size(13, 13);
            lblBandRpm2.TabIndex = 5;
            lblBandRpm2.Text = "0";
            lblBandRpm2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBandRpm3
            // 
            lblBandRpm3.Anchor = AnchorStyles.Left;
            lblBandRpm3.AutoSize = true;
            lblBandRpm3.Location = new Point(136, 63);
            lblBandRpm3.Name = "lblBandRpm3";
            lblBandRpm3.Size = new Size(13, 13);
            lblBandRpm3.TabIndex = 6;
            lblBandRpm3.Text = "0";
            lblBandRpm3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBandRpm4
            // 
            lblBandRpm4.Anchor = AnchorStyles.Left;
            lblBandRpm4.AutoSize = true;
            lblBandRpm4.Location = new Point(136, 84);
            lblBandRpm4.Name = "lblBandRpm4";
            lblBandRpm4.Size = new Size(13, 13);
            lblBandRpm4.TabIndex = 7;
            lblBandRpm4.Text = "0";
            lblBandRpm4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnColorSec3
            // 
            btnColorSec3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnColorSec3.BackColor = Color.White;
            btnColorSec3.FlatStyle = FlatStyle.Flat;
            btnColorSec3.Location = new Point(211, 63);
            btnColorSec3.Name = "btnColorSec3";
            btnColorSec3.Size = new Size(53, 14);
            btnColorSec3.TabIndex = 292;
            btnColorSec3.UseVisualStyleBackColor = false;
            btnColorSec3.Click += btnColor_Click;
            // 
            // btnColorSec1
            // 
            btnColorSec1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnColorSec1.BackColor = Color.White;
            btnColorSec1.FlatStyle = FlatStyle.Flat;
            btnColorSec1.Location = new Point(211, 23);
            btnColorSec1.Name = "btnColorSec1";
            btnColorSec1.Size = new Size(53, 14);
            btnColorSec1.TabIndex = 286;
            btnColorSec1.UseVisualStyleBackColor = false;
            btnColorSec1.Click += btnColor_Click;
            // 
            // btnColorSec2
            // 
            btnColorSec2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnColorSec2.BackColor = Color.White;
            btnColorSec2.FlatStyle = FlatStyle.Flat;
            btnColorSec2.Location = new Point(211, 43);
            btnColorSec2.Name = "btnColorSec2";
            btnColorSec2.Size = new Size(53, 14);
            btnColorSec2.TabIndex = 289;
            btnColorSec2.UseVisualStyleBackColor = false;
            btnColorSec2.Click += btnColor_Click;
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.Left;
            label9.AutoSize = true;
            label9.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            label9.Location = new Point(3, 43);
            label9.Name = "label9";
            label9.Size = new Size(47, 13);
            label9.TabIndex = 8;
            label9.Text = "Banda 2";
            label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Left;
            label10.AutoSize = true;
            label10.Location = new Point(3, 63);
            label10.Name = "label10";
            label10.Size = new Size(47, 13);
            label10.TabIndex = 9;
            label10.Text = "Banda 3";
            label10.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            label11.Anchor = AnchorStyles.Left;
            label11.AutoSize = true;
            label11.Location = new Point(3, 84);
            label11.Name = "label11";
            label11.Size = new Size(47, 13);
            label11.TabIndex = 10;
            label11.Text = "Banda 4";
            label11.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtBand2
            // 
            txtBand2.Location = new Point(56, 43);
            txtBand2.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            txtBand2.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand2.Name = "txtBand2";
            txtBand2.Size = new Size(64, 20);
            txtBand2.TabIndex = 11;
            txtBand2.Text = "0";
            txtBand2.Value = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand2.ValueChanged += UpdateBands;
            // 
            // txtBand3
            // 
            txtBand3.Location = new Point(56, 63);
            txtBand3.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            txtBand3.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand3.Name = "txtBand3";
            txtBand3.Size = new Size(64, 20);
            txtBand3.TabIndex = 12;
            txtBand3.Text = "0";
            txtBand3.Value = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand3.ValueChanged += UpdateBands;
            // 
            // txtBand4
            // 
            txtBand4.Location = new Point(56, 83);
            txtBand4.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            txtBand4.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand4.Name = "txtBand4";
            txtBand4.Size = new Size(64, 20);
            txtBand4.TabIndex = 13;
            txtBand4.Text = "0";
            txtBand4.Value = new decimal(new int[] { 0, 0, 0, 0 });
            txtBand4.ValueChanged += UpdateBands;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
            label1.Location = new Point(211, 0);
            label1.Name = "label1";
            label1.Size = new Size(53, 20);
            label1.TabIndex = 296;
            label1.Text = "Color";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // nupRPMLimit
            // 
            nupRPMLimit.Location = new Point(53, 19);
            nupRPMLimit.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            nupRPMLimit.Name = "nupRPMLimit";
            nupRPMLimit.Size = new Size(68, 20);
            nupRPMLimit.TabIndex = 300;
            nupRPMLimit.ValueChanged += UpdateBands;
            // 
            // Label7
            // 
            Label7.AutoSize = true;
            Label7.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            Label7.Location = new Point(9, 21);
            Label7.Name = "Label7";
            Label7.Size = new Size(38, 13);
            Label7.TabIndex = 302;
            Label7.Text = "RPM:";
            Label7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(Label7);
            groupBox3.Controls.Add(nupRPMLimit);
            groupBox3.Location = new Point(12, 53);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(288, 47);
            groupBox3.TabIndex = 303;
            groupBox3.TabStop = false;
            groupBox3.Text = "Límite de RPM";
            // 
            // ctlMainChInfo
            // 
            ctlMainChInfo.AutoSize = true;
            ctlMainChInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctlMainChInfo.Location = new Point(12, 12);
            ctlMainChInfo.Name = "ctlMainChInfo";
            ctlMainChInfo.Size = new Size(285, 26);
            ctlMainChInfo.TabIndex = 304;
            // 
            // frmConfigTachometer
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(307, 386);
            Controls.Add(ctlMainChInfo);
            Controls.Add(groupBox3);
            Controls.Add(GroupBox2);
            Controls.Add(groupBox8);
            Controls.Add(GroupBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmConfigTachometer";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Tacómetro";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            GroupBox2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nupRPMLimit).EndInit();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

    }
}
