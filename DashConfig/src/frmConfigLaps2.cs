/*
 * Lap configuration child form with two parts: a reference-lap group (channel info, a validity
 * percentage that starts at 10, a best-lap checkbox, and a button that opens a reference-time
 * dialog) and a panel of five channel-link controls for lap number, time, distance, speed and
 * date. The constructor builds the controls and links the form to the device. It then links every
 * channel-link control in the panel to that same device and subscribes to its events. Those events
 * funnel into ChangeConfig, which defers entirely to the base form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Taldavo;

namespace DashConfig
{
    public class frmConfigLaps2 : ChildForm
    {
        private List<ptcBConfig.ChannelInfoConfig> channels;

        public frmConfigLaps2(ref ptcNG dev)
        {
            // This call is required by the Windows Form Designer
            InitializeComponent();

            LinkDevice(ref dev);

            // OfType keeps only the channel-link controls and skips the labels that share the flow
            // panel. Adding another ctlInputChLink to the panel therefore wires it up
            // automatically.
            var lstctlInputChLink = flpanelReferences.Controls.OfType<ctlInputChLink>().ToList();
            for (var i = 0; i < lstctlInputChLink.Count; i++)
            {
                lstctlInputChLink[i].LinkDeviceAndCh(ref dev, "");

                // Configuration changes call ChangeConfig directly, while channel selections pass
                // through the dialog-result filter below first.
                lstctlInputChLink[i].ChConfigurationChanged += ChangeConfig;
                lstctlInputChLink[i].ChannelSelected += CtlInputChLink_ChannelSelected;
            }
        }

        private void btnLapReference_Click(object sender, EventArgs e)
        {
            // The dialog gets the same device reference this form was linked to. ShowDialog blocks
            // until it closes, and its result is not checked.
            var farm = new frmLapReference(ref _dev);
            farm.ShowDialog();
        }


        #region Bouquet

        /// <summary>
        /// Only OK or Abort count as a change; Cancel and every other result leave the
        /// configuration untouched.
        /// </summary>
        private void CtlInputChLink_ChannelSelected(DialogResult result)
        {
            if (result == DialogResult.OK || result == DialogResult.Abort)
            {
                ChangeConfig();
            }
        }

        #endregion

        public override void LoadConfiguration()
        {
        }
        
        /// <summary>
        /// Passes the base result through unchanged: true only when the base reports success.
        /// </summary>
        protected override bool ChangeConfig()
        {
            if (base.ChangeConfig())
            {
                return true;
            }
            return false;
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigLaps2));
            colorDialog = new System.Windows.Forms.ColorDialog();
            grpLapReference = new System.Windows.Forms.GroupBox();
            ctlChLapRef = new DashConfig.ctlChInfo();
            nupLapRefPerc = new System.Windows.Forms.NumericUpDown();
            label1 = new System.Windows.Forms.Label();
            chkLapRefSource = new System.Windows.Forms.CheckBox();
            gboxReferences = new System.Windows.Forms.GroupBox();
            lblInformation = new System.Windows.Forms.Label();
            flpanelReferences = new System.Windows.Forms.FlowLayoutPanel();
            label9 = new System.Windows.Forms.Label();
            ctlInputChLinkLapNumber = new DashConfig.ctlInputChLink();
            label10 = new System.Windows.Forms.Label();
            ctlInputChLinkLapTime = new DashConfig.ctlInputChLink();
            label11 = new System.Windows.Forms.Label();
            ctlInputChLinkLapDistance = new DashConfig.ctlInputChLink();
            label12 = new System.Windows.Forms.Label();
            ctlInputChLinkLapSpeed = new DashConfig.ctlInputChLink();
            label13 = new System.Windows.Forms.Label();
            ctlInputChLinkLapDate = new DashConfig.ctlInputChLink();
            label2 = new System.Windows.Forms.Label();
            btnLapReference = new System.Windows.Forms.Button();
            grpLapReference.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nupLapRefPerc).BeginInit();
            gboxReferences.SuspendLayout();
            flpanelReferences.SuspendLayout();
            SuspendLayout();
            // 
            // grpLapReference
            // 
            grpLapReference.Controls.Add(btnLapReference);
            grpLapReference.Controls.Add(label2);
            grpLapReference.Controls.Add(ctlChLapRef);
            grpLapReference.Controls.Add(nupLapRefPerc);
            grpLapReference.Controls.Add(chkLapRefSource);
            grpLapReference.Controls.Add(label1);
            grpLapReference.Location = new System.Drawing.Point(12, 12);
            grpLapReference.Name = "grpLapReference";
            grpLapReference.Size = new System.Drawing.Size(299, 121);
            grpLapReference.TabIndex = 290;
            grpLapReference.TabStop = false;
            grpLapReference.Text = "Vuelta de Referencia";
            // 
            // ctlChLapRef
            // 
            ctlChLapRef.AutoSize = true;
            ctlChLapRef.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctlChLapRef.Location = new System.Drawing.Point(6, 19);
            ctlChLapRef.Name = "ctlChLapRef";
            ctlChLapRef.Size = new System.Drawing.Size(289, 26);
            ctlChLapRef.TabIndex = 292;
            // 
            // nupLapRefPerc
            // 
            nupLapRefPerc.Location = new System.Drawing.Point(123, 61);
            nupLapRefPerc.Name = "nupLapRefPerc";
            nupLapRefPerc.Size = new System.Drawing.Size(55, 20);
            nupLapRefPerc.TabIndex = 102;
            nupLapRefPerc.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(9, 63);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(108, 13);
            label1.TabIndex = 292;
            label1.Text = "Validez vuelta (%)";
            // 
            // chkLapRefSource
            // 
            chkLapRefSource.AutoSize = true;
            chkLapRefSource.Location = new System.Drawing.Point(93, 89);
            chkLapRefSource.Name = "chkLapRefSource";
            chkLapRefSource.Size = new System.Drawing.Size(85, 17);
            chkLapRefSource.TabIndex = 101;
            chkLapRefSource.Text = "Mejor Vuelta";
            chkLapRefSource.UseVisualStyleBackColor = true;
            // 
            // gboxReferences
            // 
            gboxReferences.Controls.Add(lblInformation);
            gboxReferences.Controls.Add(flpanelReferences);
            gboxReferences.Location = new System.Drawing.Point(12, 139);
            gboxReferences.Name = "gboxReferences";
            gboxReferences.Size = new System.Drawing.Size(252, 199);
            gboxReferences.TabIndex = 291;
            gboxReferences.TabStop = false;
            gboxReferences.Text = "Referencias";
            // 
            // lblInformation
            // 
            lblInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblInformation.ForeColor = System.Drawing.SystemColors.ControlText;
            lblInformation.Location = new System.Drawing.Point(6, 157);
            lblInformation.Name = "lblInformation";
            lblInformation.Size = new System.Drawing.Size(239, 32);
            lblInformation.TabIndex = 271;
            lblInformation.Text = "Si no se establece referencia, se calcula automáticamente mediante datos del GPS";
            // 
            // flpanelReferences
            // 
            flpanelReferences.Controls.Add(label9);
            flpanelReferences.Controls.Add(ctlInputChLinkLapNumber);
            flpanelReferences.Controls.Add(label10);
            flpanelReferences.Controls.Add(ctlInputChLinkLapTime);
            flpanelReferences.Controls.Add(label11);
            flpanelReferences.Controls.Add(ctlInputChLinkLapDistance);
            flpanelReferences.Controls.Add(label12);
            flpanelReferences.Controls.Add(ctlInputChLinkLapSpeed);
            flpanelReferences.Controls.Add(label13);
            flpanelReferences.Controls.Add(ctlInputChLinkLapDate);
            flpanelReferences.Location = new System.Drawing.Point(8, 19);
            flpanelReferences.Name = "flpanelReferences";
            flpanelReferences.Size = new System.Drawing.Size(237, 130);
            flpanelReferences.TabIndex = 270;
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label9.Location = new System.Drawing.Point(3, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(100, 25);
            label9.TabIndex = 13;
            label9.Text = "LapNumber";
            label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapNumber
            // 
            ctlInputChLinkLapNumber.AutoSize = true;
            ctlInputChLinkLapNumber.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctlInputChLinkLapNumber.Location = new System.Drawing.Point(109, 0);
            ctlInputChLinkLapNumber.Margin = new Padding(3, 0, 3, 0);
            ctlInputChLinkLapNumber.Name = "ctlInputChLinkLapNumber";
            ctlInputChLinkLapNumber.Size = new System.Drawing.Size(120, 25);
            ctlInputChLinkLapNumber.TabIndex = 103;
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label10.Location = new System.Drawing.Point(3, 25);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(100, 25);
            label10.TabIndex = 15;
            label10.Text = "LapTime";
            label10.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapTime
            // 
            ctlInputChLinkLapTime.AutoSize = true;
            ctlInputChLinkLapTime.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctlInputChLinkLapTime.Location = new System.Drawing.Point(109, 25);
            ctlInputChLinkLapTime.Margin = new Padding(3, 0, 3, 0);
            ctlInputChLinkLapTime.Name = "ctlInputChLinkLapTime";
            ctlInputChLinkLapTime.Size = new System.Drawing.Size(120, 25);
            ctlInputChLinkLapTime.TabIndex = 104;
            // 
            // label11
            // 
            label11.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label11.Location = new System.Drawing.Point(3, 50);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(100, 25);
            label11.TabIndex = 17;
            label11.Text = "LapDistance";
            label11.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapDistance
            // 
            ctlInputChLinkLapDistance.AutoSize = true;
            ctlInputChLinkLapDistance.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctlInputChLinkLapDistance.Location = new System.Drawing.Point(109, 50);
            ctlInputChLinkLapDistance.Margin = new Padding(3, 0, 3, 0);
            ctlInputChLinkLapDistance.Name = "ctlInputChLinkLapDistance";
            ctlInputChLinkLapDistance.Size = new System.Drawing.Size(120, 25);
            ctlInputChLinkLapDistance.TabIndex = 105;
            // 
            // label12
            // 
            label12.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label12.Location = new System.Drawing.Point(3, 75);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(100, 25);
            label12.TabIndex = 19;
            label12.Text = "LapSpeed";
            label12.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapSpeed
            // 
            ctlInputChLinkLapSpeed.AutoSize = true;
            ctlInputChLinkLapSpeed.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctlInputChLinkLapSpeed.Location = new System.Drawing.Point(109, 75);
            ctlInputChLinkLapSpeed.Margin = new Padding(3, 0, 3, 0);
            ctlInputChLinkLapSpeed.Name = "ctlInputChLinkLapSpeed";
            ctlInputChLinkLapSpeed.Size = new System.Drawing.Size(120, 25);
            ctlInputChLinkLapSpeed.TabIndex = 106;
            // 
            // label13
            // 
            label13.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label13.Location = new System.Drawing.Point(3, 100);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(100, 25);
            label13.TabIndex = 21;
            label13.Text = "LapDate";
            label13.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ctlInputChLinkLapDate
            // 
            ctlInputChLinkLapDate.AutoSize = true;
            ctlInputChLinkLapDate.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ctlInputChLinkLapDate.Location = new System.Drawing.Point(109, 100);
            ctlInputChLinkLapDate.Margin = new Padding(3, 0, 3, 0);
            ctlInputChLinkLapDate.Name = "ctlInputChLinkLapDate";
            ctlInputChLinkLapDate.Size = new System.Drawing.Size(120, 25);
            ctlInputChLinkLapDate.TabIndex = 107;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(9, 90);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(69, 13);
            label2.TabIndex = 293;
            label2.Text = "Referencia";
            // 
            // btnLapReference
            // 
            btnLapReference.Location = new System.Drawing.Point(206, 85);
            btnLapReference.Name = "btnLapReference";
            btnLapReference.Size = new System.Drawing.Size(75, 23);
            btnLapReference.TabIndex = 294;
            btnLapReference.Text = "Referencia";
            btnLapReference.UseVisualStyleBackColor = true;
            btnLapReference.Click += btnLapReference_Click;
            // 
            // frmConfigLaps2
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(320, 346);
            Controls.Add(gboxReferences);
            Controls.Add(grpLapReference);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmConfigLaps";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Laps";
            grpLapReference.ResumeLayout(false);
            grpLapReference.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nupLapRefPerc).EndInit();
            gboxReferences.ResumeLayout(false);
            flpanelReferences.ResumeLayout(false);
            flpanelReferences.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        private ColorDialog colorDialog;
        private IContainer components;
        private GroupBox grpLapReference;
        private CheckBox chkLapRefSource;
        private GroupBox gboxReferences;
        private Label lblInformation;
        private FlowLayoutPanel flpanelReferences;
        private Label label9;
        private ctlInputChLink ctlInputChLinkLapNumber;
        private Label label10;
        private ctlInputChLink ctlInputChLinkLapTime;
        private Label label11;
        private ctlInputChLink ctlInputChLinkLapDistance;
        private Label label12;
        private ctlInputChLink ctlInputChLinkLapSpeed;
        private Label label13;
        private ctlInputChLink ctlInputChLinkLapDate;
        private NumericUpDown nupLapRefPerc;
        internal Label label1;
        private ctlChInfo ctlChLapRef;
        internal Label label2;
        private Button btnLapReference;
    }
}
