namespace DashConfig
{
    partial class frmDashGUI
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDashGUI));
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.lblCH1 = new System.Windows.Forms.Label();
            this.lblCH2 = new System.Windows.Forms.Label();
            this.lblCH3 = new System.Windows.Forms.Label();
            this.lblCH4 = new System.Windows.Forms.Label();
            this.lblCH5 = new System.Windows.Forms.Label();
            this.lblLambda = new System.Windows.Forms.Label();
            this.lblTach = new System.Windows.Forms.Label();
            this.lblGear = new System.Windows.Forms.Label();
            this.lblCH6 = new System.Windows.Forms.Label();
            this.lblCH1_Val = new System.Windows.Forms.Label();
            this.lblCH2_Val = new System.Windows.Forms.Label();
            this.lblCH3_Val = new System.Windows.Forms.Label();
            this.lblCH4_Val = new System.Windows.Forms.Label();
            this.lblCH5_Val = new System.Windows.Forms.Label();
            this.lblCH6_Val = new System.Windows.Forms.Label();
            this.lblBat_Val = new System.Windows.Forms.Label();
            this.lblGear_Val = new System.Windows.Forms.Label();
            this.lblLambda_Val = new System.Windows.Forms.Label();
            this.picLambda = new System.Windows.Forms.PictureBox();
            this.picTime = new System.Windows.Forms.PictureBox();
            this.picGear = new System.Windows.Forms.PictureBox();
            this.picTach = new System.Windows.Forms.PictureBox();
            this.picCH6 = new System.Windows.Forms.PictureBox();
            this.picCH5 = new System.Windows.Forms.PictureBox();
            this.picCH4 = new System.Windows.Forms.PictureBox();
            this.picCH3 = new System.Windows.Forms.PictureBox();
            this.picCH2 = new System.Windows.Forms.PictureBox();
            this.picCH1 = new System.Windows.Forms.PictureBox();
            this.picBackground = new System.Windows.Forms.PictureBox();
            this.picEngineCut_Val = new System.Windows.Forms.PictureBox();
            this.picEngineCut = new System.Windows.Forms.PictureBox();
            this.picLap = new System.Windows.Forms.PictureBox();
            this.btnNextScreen = new System.Windows.Forms.Button();
            this.btnUpScreen = new System.Windows.Forms.Button();
            this.btnDownScreen = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picLambda)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picGear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackground)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEngineCut_Val)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEngineCut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLap)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCH1
            // 
            this.lblCH1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH1.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCH1.Location = new System.Drawing.Point(38, 119);
            this.lblCH1.Name = "lblCH1";
            this.lblCH1.Size = new System.Drawing.Size(154, 29);
            this.lblCH1.TabIndex = 2;
            this.lblCH1.Text = "CH1";
            this.lblCH1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCH2
            // 
            this.lblCH2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH2.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCH2.Location = new System.Drawing.Point(26, 219);
            this.lblCH2.Name = "lblCH2";
            this.lblCH2.Size = new System.Drawing.Size(154, 29);
            this.lblCH2.TabIndex = 3;
            this.lblCH2.Text = "CH1";
            this.lblCH2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCH3
            // 
            this.lblCH3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH3.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCH3.Location = new System.Drawing.Point(601, 119);
            this.lblCH3.Name = "lblCH3";
            this.lblCH3.Size = new System.Drawing.Size(154, 29);
            this.lblCH3.TabIndex = 4;
            this.lblCH3.Text = "CH1";
            this.lblCH3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCH4
            // 
            this.lblCH4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH4.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCH4.Location = new System.Drawing.Point(635, 219);
            this.lblCH4.Name = "lblCH4";
            this.lblCH4.Size = new System.Drawing.Size(154, 29);
            this.lblCH4.TabIndex = 5;
            this.lblCH4.Text = "CH1";
            this.lblCH4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCH5
            // 
            this.lblCH5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH5.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCH5.Location = new System.Drawing.Point(620, 318);
            this.lblCH5.Name = "lblCH5";
            this.lblCH5.Size = new System.Drawing.Size(154, 29);
            this.lblCH5.TabIndex = 6;
            this.lblCH5.Text = "CH1";
            this.lblCH5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLambda
            // 
            this.lblLambda.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLambda.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLambda.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLambda.Location = new System.Drawing.Point(329, 90);
            this.lblLambda.Name = "lblLambda";
            this.lblLambda.Size = new System.Drawing.Size(140, 29);
            this.lblLambda.TabIndex = 7;
            this.lblLambda.Text = "CH1";
            this.lblLambda.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTach
            // 
            this.lblTach.BackColor = System.Drawing.SystemColors.Control;
            this.lblTach.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTach.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTach.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTach.Location = new System.Drawing.Point(329, 186);
            this.lblTach.Name = "lblTach";
            this.lblTach.Size = new System.Drawing.Size(140, 29);
            this.lblTach.TabIndex = 8;
            this.lblTach.Text = "CH1";
            this.lblTach.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblGear
            // 
            this.lblGear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGear.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblGear.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGear.Location = new System.Drawing.Point(329, 318);
            this.lblGear.Name = "lblGear";
            this.lblGear.Size = new System.Drawing.Size(140, 29);
            this.lblGear.TabIndex = 9;
            this.lblGear.Text = "CH1";
            this.lblGear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCH6
            // 
            this.lblCH6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH6.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCH6.ForeColor = System.Drawing.Color.Black;
            this.lblCH6.Location = new System.Drawing.Point(329, 403);
            this.lblCH6.Name = "lblCH6";
            this.lblCH6.Size = new System.Drawing.Size(154, 29);
            this.lblCH6.TabIndex = 10;
            this.lblCH6.Text = "CH1";
            this.lblCH6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCH1_Val
            // 
            this.lblCH1_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH1_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH1_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 38F);
            this.lblCH1_Val.ForeColor = System.Drawing.Color.Black;
            this.lblCH1_Val.Location = new System.Drawing.Point(26, 149);
            this.lblCH1_Val.Name = "lblCH1_Val";
            this.lblCH1_Val.Size = new System.Drawing.Size(166, 66);
            this.lblCH1_Val.TabIndex = 20;
            this.lblCH1_Val.Text = "0";
            this.lblCH1_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCH2_Val
            // 
            this.lblCH2_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH2_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH2_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 38F);
            this.lblCH2_Val.ForeColor = System.Drawing.Color.Black;
            this.lblCH2_Val.Location = new System.Drawing.Point(12, 251);
            this.lblCH2_Val.Name = "lblCH2_Val";
            this.lblCH2_Val.Size = new System.Drawing.Size(168, 59);
            this.lblCH2_Val.TabIndex = 21;
            this.lblCH2_Val.Text = "0";
            this.lblCH2_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCH3_Val
            // 
            this.lblCH3_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH3_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH3_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 38F);
            this.lblCH3_Val.ForeColor = System.Drawing.Color.Black;
            this.lblCH3_Val.Location = new System.Drawing.Point(601, 150);
            this.lblCH3_Val.Name = "lblCH3_Val";
            this.lblCH3_Val.Size = new System.Drawing.Size(154, 65);
            this.lblCH3_Val.TabIndex = 22;
            this.lblCH3_Val.Text = "0";
            this.lblCH3_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCH4_Val
            // 
            this.lblCH4_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH4_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH4_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 38F);
            this.lblCH4_Val.ForeColor = System.Drawing.Color.Black;
            this.lblCH4_Val.Location = new System.Drawing.Point(635, 251);
            this.lblCH4_Val.Name = "lblCH4_Val";
            this.lblCH4_Val.Size = new System.Drawing.Size(154, 59);
            this.lblCH4_Val.TabIndex = 23;
            this.lblCH4_Val.Text = "0";
            this.lblCH4_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCH5_Val
            // 
            this.lblCH5_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH5_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH5_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 38F);
            this.lblCH5_Val.ForeColor = System.Drawing.Color.Black;
            this.lblCH5_Val.Location = new System.Drawing.Point(620, 350);
            this.lblCH5_Val.Name = "lblCH5_Val";
            this.lblCH5_Val.Size = new System.Drawing.Size(157, 62);
            this.lblCH5_Val.TabIndex = 24;
            this.lblCH5_Val.Text = "0";
            this.lblCH5_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCH6_Val
            // 
            this.lblCH6_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCH6_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCH6_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 32F);
            this.lblCH6_Val.ForeColor = System.Drawing.Color.Black;
            this.lblCH6_Val.Location = new System.Drawing.Point(343, 353);
            this.lblCH6_Val.Name = "lblCH6_Val";
            this.lblCH6_Val.Size = new System.Drawing.Size(151, 50);
            this.lblCH6_Val.TabIndex = 25;
            this.lblCH6_Val.Text = "0";
            this.lblCH6_Val.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblBat_Val
            // 
            this.lblBat_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBat_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblBat_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 32F);
            this.lblBat_Val.ForeColor = System.Drawing.Color.Black;
            this.lblBat_Val.Location = new System.Drawing.Point(38, 360);
            this.lblBat_Val.Name = "lblBat_Val";
            this.lblBat_Val.Size = new System.Drawing.Size(130, 52);
            this.lblBat_Val.TabIndex = 26;
            this.lblBat_Val.Text = "0";
            this.lblBat_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblGear_Val
            // 
            this.lblGear_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGear_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblGear_Val.Font = new System.Drawing.Font("MS Reference Sans Serif", 120F);
            this.lblGear_Val.ForeColor = System.Drawing.Color.Black;
            this.lblGear_Val.Location = new System.Drawing.Point(350, 180);
            this.lblGear_Val.Name = "lblGear_Val";
            this.lblGear_Val.Size = new System.Drawing.Size(117, 173);
            this.lblGear_Val.TabIndex = 27;
            this.lblGear_Val.Text = "0";
            this.lblGear_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLambda_Val
            // 
            this.lblLambda_Val.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLambda_Val.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLambda_Val.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
            this.lblLambda_Val.Location = new System.Drawing.Point(329, 58);
            this.lblLambda_Val.Name = "lblLambda_Val";
            this.lblLambda_Val.Size = new System.Drawing.Size(140, 35);
            this.lblLambda_Val.TabIndex = 28;
            this.lblLambda_Val.Text = "0.00";
            this.lblLambda_Val.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // picLambda
            // 
            this.picLambda.BackColor = System.Drawing.Color.Transparent;
            this.picLambda.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLambda.Image = global::DashConfig.Properties.Resources.setting2;
            this.picLambda.Location = new System.Drawing.Point(276, 57);
            this.picLambda.Name = "picLambda";
            this.picLambda.Size = new System.Drawing.Size(32, 32);
            this.picLambda.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLambda.TabIndex = 19;
            this.picLambda.TabStop = false;
            this.picLambda.Click += new System.EventHandler(this.picLambda_Click);
            // 
            // picTime
            // 
            this.picTime.BackColor = System.Drawing.Color.Transparent;
            this.picTime.Cursor = System.Windows.Forms.Cursors.Default;
            this.picTime.Image = global::DashConfig.Properties.Resources.dash_time;
            this.picTime.Location = new System.Drawing.Point(0, 0);
            this.picTime.Name = "picTime";
            this.picTime.Size = new System.Drawing.Size(796, 90);
            this.picTime.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picTime.TabIndex = 29;
            this.picTime.TabStop = false;
            // 
            // picGear
            // 
            this.picGear.BackColor = System.Drawing.Color.Transparent;
            this.picGear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picGear.Image = global::DashConfig.Properties.Resources.setting2;
            this.picGear.Location = new System.Drawing.Point(317, 266);
            this.picGear.Name = "picGear";
            this.picGear.Size = new System.Drawing.Size(32, 32);
            this.picGear.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picGear.TabIndex = 17;
            this.picGear.TabStop = false;
            this.picGear.Click += new System.EventHandler(this.picGear_Click);
            // 
            // picTach
            // 
            this.picTach.BackColor = System.Drawing.Color.Transparent;
            this.picTach.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picTach.Image = global::DashConfig.Properties.Resources.setting2;
            this.picTach.Location = new System.Drawing.Point(384, 157);
            this.picTach.Name = "picTach";
            this.picTach.Size = new System.Drawing.Size(32, 32);
            this.picTach.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTach.TabIndex = 18;
            this.picTach.TabStop = false;
            this.picTach.Click += new System.EventHandler(this.picTach_Click);
            // 
            // picCH6
            // 
            this.picCH6.BackColor = System.Drawing.Color.Transparent;
            this.picCH6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCH6.Image = global::DashConfig.Properties.Resources.setting2;
            this.picCH6.Location = new System.Drawing.Point(491, 389);
            this.picCH6.Name = "picCH6";
            this.picCH6.Size = new System.Drawing.Size(32, 32);
            this.picCH6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCH6.TabIndex = 16;
            this.picCH6.TabStop = false;
            this.picCH6.Click += new System.EventHandler(this.picCH6_Click);
            // 
            // picCH5
            // 
            this.picCH5.BackColor = System.Drawing.Color.Transparent;
            this.picCH5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCH5.Image = global::DashConfig.Properties.Resources.setting2;
            this.picCH5.Location = new System.Drawing.Point(615, 350);
            this.picCH5.Name = "picCH5";
            this.picCH5.Size = new System.Drawing.Size(32, 32);
            this.picCH5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCH5.TabIndex = 15;
            this.picCH5.TabStop = false;
            this.picCH5.Click += new System.EventHandler(this.picCH5_Click);
            // 
            // picCH4
            // 
            this.picCH4.BackColor = System.Drawing.Color.Transparent;
            this.picCH4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCH4.Image = global::DashConfig.Properties.Resources.setting2;
            this.picCH4.Location = new System.Drawing.Point(633, 251);
            this.picCH4.Name = "picCH4";
            this.picCH4.Size = new System.Drawing.Size(32, 32);
            this.picCH4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCH4.TabIndex = 14;
            this.picCH4.TabStop = false;
            this.picCH4.Click += new System.EventHandler(this.picCH4_Click);
            // 
            // picCH3
            // 
            this.picCH3.BackColor = System.Drawing.Color.Transparent;
            this.picCH3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCH3.Image = global::DashConfig.Properties.Resources.setting2;
            this.picCH3.Location = new System.Drawing.Point(594, 151);
            this.picCH3.Name = "picCH3";
            this.picCH3.Size = new System.Drawing.Size(32, 32);
            this.picCH3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCH3.TabIndex = 13;
            this.picCH3.TabStop = false;
            this.picCH3.Click += new System.EventHandler(this.picCH3_Click);
            // 
            // picCH2
            // 
            this.picCH2.BackColor = System.Drawing.Color.Transparent;
            this.picCH2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCH2.Image = global::DashConfig.Properties.Resources.setting2;
            this.picCH2.Location = new System.Drawing.Point(150, 251);
            this.picCH2.Name = "picCH2";
            this.picCH2.Size = new System.Drawing.Size(32, 32);
            this.picCH2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCH2.TabIndex = 12;
            this.picCH2.TabStop = false;
            this.picCH2.Click += new System.EventHandler(this.picCH2_Click);
            // 
            // picCH1
            // 
            this.picCH1.BackColor = System.Drawing.Color.Transparent;
            this.picCH1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCH1.Image = global::DashConfig.Properties.Resources.setting2;
            this.picCH1.Location = new System.Drawing.Point(162, 151);
            this.picCH1.Name = "picCH1";
            this.picCH1.Size = new System.Drawing.Size(32, 32);
            this.picCH1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCH1.TabIndex = 11;
            this.picCH1.TabStop = false;
            this.picCH1.Click += new System.EventHandler(this.picCH1_Click);
            // 
            // picBackground
            // 
            this.picBackground.Cursor = System.Windows.Forms.Cursors.Default;
            this.picBackground.Image = global::DashConfig.Properties.Resources.dash;
            this.picBackground.Location = new System.Drawing.Point(0, 0);
            this.picBackground.Name = "picBackground";
            this.picBackground.Size = new System.Drawing.Size(796, 476);
            this.picBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picBackground.TabIndex = 0;
            this.picBackground.TabStop = false;
            // 
            // picEngineCut_Val
            // 
            this.picEngineCut_Val.BackColor = System.Drawing.Color.Transparent;
            this.picEngineCut_Val.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picEngineCut_Val.Image = global::DashConfig.Properties.Resources.CorteMotor;
            this.picEngineCut_Val.Location = new System.Drawing.Point(509, 350);
            this.picEngineCut_Val.Name = "picEngineCut_Val";
            this.picEngineCut_Val.Size = new System.Drawing.Size(52, 33);
            this.picEngineCut_Val.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picEngineCut_Val.TabIndex = 30;
            this.picEngineCut_Val.TabStop = false;
            // 
            // picEngineCut
            // 
            this.picEngineCut.BackColor = System.Drawing.Color.Transparent;
            this.picEngineCut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picEngineCut.Image = global::DashConfig.Properties.Resources.setting2;
            this.picEngineCut.Location = new System.Drawing.Point(561, 351);
            this.picEngineCut.Name = "picEngineCut";
            this.picEngineCut.Size = new System.Drawing.Size(32, 32);
            this.picEngineCut.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picEngineCut.TabIndex = 31;
            this.picEngineCut.TabStop = false;
            this.picEngineCut.Click += new System.EventHandler(this.picEngineCut_Click);
            // 
            // picLap
            // 
            this.picLap.BackColor = System.Drawing.Color.Transparent;
            this.picLap.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLap.Image = global::DashConfig.Properties.Resources.setting2;
            this.picLap.Location = new System.Drawing.Point(490, 6);
            this.picLap.Name = "picLap";
            this.picLap.Size = new System.Drawing.Size(32, 32);
            this.picLap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLap.TabIndex = 32;
            this.picLap.TabStop = false;
            this.picLap.Click += new System.EventHandler(this.picLap_Click);
            // 
            // btnNextScreen
            // 
            this.btnNextScreen.Location = new System.Drawing.Point(620, 444);
            this.btnNextScreen.Name = "btnNextScreen";
            this.btnNextScreen.Size = new System.Drawing.Size(78, 23);
            this.btnNextScreen.TabIndex = 33;
            this.btnNextScreen.Text = "SIGUIENTE";
            this.btnNextScreen.UseVisualStyleBackColor = true;
            this.btnNextScreen.Click += new System.EventHandler(this.btnNextScreen_Click);
            // 
            // btnUpScreen
            // 
            this.btnUpScreen.Location = new System.Drawing.Point(724, 415);
            this.btnUpScreen.Name = "btnUpScreen";
            this.btnUpScreen.Size = new System.Drawing.Size(62, 23);
            this.btnUpScreen.TabIndex = 34;
            this.btnUpScreen.Text = "SUBIR";
            this.btnUpScreen.UseVisualStyleBackColor = true;
            this.btnUpScreen.Click += new System.EventHandler(this.btnUpScreen_Click);
            // 
            // btnDownScreen
            // 
            this.btnDownScreen.Location = new System.Drawing.Point(724, 444);
            this.btnDownScreen.Name = "btnDownScreen";
            this.btnDownScreen.Size = new System.Drawing.Size(62, 23);
            this.btnDownScreen.TabIndex = 35;
            this.btnDownScreen.Text = "BAJAR";
            this.btnDownScreen.UseVisualStyleBackColor = true;
            this.btnDownScreen.Click += new System.EventHandler(this.btnDownScreen_Click);
            // 
            // frmDashGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(798, 477);
            this.Controls.Add(this.btnDownScreen);
            this.Controls.Add(this.btnUpScreen);
            this.Controls.Add(this.btnNextScreen);
            this.Controls.Add(this.picLap);
            this.Controls.Add(this.picEngineCut);
            this.Controls.Add(this.picEngineCut_Val);
            this.Controls.Add(this.lblLambda);
            this.Controls.Add(this.lblLambda_Val);
            this.Controls.Add(this.picLambda);
            this.Controls.Add(this.picTime);
            this.Controls.Add(this.lblTach);
            this.Controls.Add(this.lblGear_Val);
            this.Controls.Add(this.lblGear);
            this.Controls.Add(this.picGear);
            this.Controls.Add(this.lblBat_Val);
            this.Controls.Add(this.lblCH6_Val);
            this.Controls.Add(this.lblCH5_Val);
            this.Controls.Add(this.lblCH4_Val);
            this.Controls.Add(this.lblCH3_Val);
            this.Controls.Add(this.lblCH2_Val);
            this.Controls.Add(this.lblCH1_Val);
            this.Controls.Add(this.picTach);
            this.Controls.Add(this.picCH6);
            this.Controls.Add(this.picCH5);
            this.Controls.Add(this.picCH4);
            this.Controls.Add(this.picCH3);
            this.Controls.Add(this.picCH2);
            this.Controls.Add(this.picCH1);
            this.Controls.Add(this.lblCH6);
            this.Controls.Add(this.lblCH5);
            this.Controls.Add(this.lblCH4);
            this.Controls.Add(this.lblCH3);
            this.Controls.Add(this.lblCH2);
            this.Controls.Add(this.lblCH1);
            this.Controls.Add(this.picBackground);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmDashGUI";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GUI";
            ((System.ComponentModel.ISupportInitialize)(this.picLambda)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picGear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCH1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackground)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEngineCut_Val)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEngineCut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLap)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.PictureBox picBackground;
        private System.Windows.Forms.Label lblCH1;
        private System.Windows.Forms.Label lblCH2;
        private System.Windows.Forms.Label lblCH3;
        private System.Windows.Forms.Label lblCH4;
        private System.Windows.Forms.Label lblCH5;
        private System.Windows.Forms.Label lblLambda;
        private System.Windows.Forms.Label lblTach;
        private System.Windows.Forms.Label lblGear;
        private System.Windows.Forms.Label lblCH6;
        private System.Windows.Forms.PictureBox picCH1;
        private System.Windows.Forms.PictureBox picCH2;
        private System.Windows.Forms.PictureBox picCH3;
        private System.Windows.Forms.PictureBox picCH4;
        private System.Windows.Forms.PictureBox picCH5;
        private System.Windows.Forms.PictureBox picCH6;
        private System.Windows.Forms.PictureBox picGear;
        private System.Windows.Forms.PictureBox picTach;
        private System.Windows.Forms.PictureBox picLambda;
        private System.Windows.Forms.Label lblCH1_Val;
        private System.Windows.Forms.Label lblCH2_Val;
        private System.Windows.Forms.Label lblCH3_Val;
        private System.Windows.Forms.Label lblCH4_Val;
        private System.Windows.Forms.Label lblCH5_Val;
        private System.Windows.Forms.Label lblCH6_Val;
        private System.Windows.Forms.Label lblBat_Val;
        private System.Windows.Forms.Label lblGear_Val;
        private System.Windows.Forms.Label lblLambda_Val;
        private System.Windows.Forms.PictureBox picTime;
        private System.Windows.Forms.PictureBox picEngineCut_Val;
        private System.Windows.Forms.PictureBox picEngineCut;
        private System.Windows.Forms.PictureBox picLap;
        private System.Windows.Forms.Button btnNextScreen;
        private System.Windows.Forms.Button btnUpScreen;
        private System.Windows.Forms.Button btnDownScreen;
    }
}
