/*
 * Modal dialog, opened from the laps form, that reads a lap reference time typed into a mask of
 * the form mm:ss.fff. On Set it converts the time with Utils.convertTimeToInt, sends it to the
 * device as a parameter with ident 0, and closes. Cancel closes without sending anything.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Taldavo;

namespace DashConfig
{
    public class frmLapReference : ChildForm
    {
        public frmLapReference(ref ptcNG dev)
        {
            // This call is required by the Windows Form Designer
            InitializeComponent();

            LinkDevice(ref dev);

        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // Empty or incomplete text returns without sending anything and leaves the dialog open.
            if (!mtxtLapRefValue.MaskCompleted) return;
            
            var infoConfig = new ptcDef.ParamInfo();
            // MaskCompleted guarantees all seven digits are present, so the text has the full
            // shape such as "01:23.456", including the literal colon and point.
            var lapRefTime = Utils.convertTimeToInt(mtxtLapRefValue.Text);

            infoConfig.ident = 0;
            infoConfig.value = lapRefTime;

            _dev.ProcessCmd(ptcNG.CmdRxCodes.SEND_PARAM, infoConfig);

            // The dialog closes right after the command is handed to the device, whatever the
            // device does with it.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLapReference));
            colorDialog = new System.Windows.Forms.ColorDialog();
            btnSet = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            mtxtLapRefValue = new System.Windows.Forms.MaskedTextBox();
            label1 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // btnSet
            // 
            btnSet.Location = new System.Drawing.Point(117, 65);
            btnSet.Name = "btnSet";
            btnSet.Size = new System.Drawing.Size(75, 25);
            btnSet.TabIndex = 289;
            btnSet.Text = "Establecer";
            btnSet.UseVisualStyleBackColor = true;
            btnSet.Click += btnSet_Click;
            // 
            // btnCancel
            // 
            btnCancel.Location = new System.Drawing.Point(15, 65);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 25);
            btnCancel.TabIndex = 290;
            btnCancel.Text = "Cancelar";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // mtxtLapRefValue
            // 
            mtxtLapRefValue.Location = new System.Drawing.Point(132, 15);
            mtxtLapRefValue.Mask = "00:00.000";
            mtxtLapRefValue.Name = "mtxtLapRefValue";
            mtxtLapRefValue.Size = new System.Drawing.Size(60, 20);
            mtxtLapRefValue.TabIndex = 344;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(7, 18);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(120, 13);
            label1.TabIndex = 345;
            label1.Text = "Valor de Referencia";
            // 
            // frmLapReference
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(209, 95);
            Controls.Add(mtxtLapRefValue);
            Controls.Add(label1);
            Controls.Add(btnCancel);
            Controls.Add(btnSet);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmLapReference";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Lap Reference";
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private ColorDialog colorDialog;
        private IContainer components;
        private Button btnSet;
        private Button btnCancel;
        private MaskedTextBox mtxtLapRefValue;
        internal Label label1;
    }
}
