using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ZedGraph;

namespace DashConfig
{
    partial class frmConfigAlarm
    {
        // <summary>
        // Variable del diseñador necesaria.
        // </summary>
        private IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigAlarm));
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkInterpolation = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlChRef = new DashConfig.ctlInputChLink();
            this.label4 = new System.Windows.Forms.Label();
            this.ctlChInput = new DashConfig.ctlInputChLink();
            this.zgcGraph = new ZedGraph.ZedGraphControl();
            this.gridCalib = new System.Windows.Forms.DataGridView();
            this.colCompare = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRefValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActionCompare = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInput = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ctlMainCh = new DashConfig.ctlChInfo();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlDiagChActiv = new ctlDiagCh();
            this.ctlDiagChDeactiv = new ctlDiagCh();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCalib)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkInterpolation);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.ctlChRef);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.ctlChInput);
            this.groupBox2.Controls.Add(this.zgcGraph);
            this.groupBox2.Controls.Add(this.gridCalib);
            this.groupBox2.Location = new System.Drawing.Point(12, 97);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(886, 341);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Calibración";
            // 
            // chkInterpolation
            // 
            this.chkInterpolation.AutoSize = true;
            this.chkInterpolation.Location = new System.Drawing.Point(267, 53);
            this.chkInterpolation.Name = "chkInterpolation";
            this.chkInterpolation.Size = new System.Drawing.Size(70, 17);
            this.chkInterpolation.TabIndex = 101;
            this.chkInterpolation.Text = "Interpolar";
            this.chkInterpolation.UseVisualStyleBackColor = true;
            this.chkInterpolation.CheckedChanged += new System.EventHandler(this.chkInterpolation_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 99;
            this.label1.Text = "Referencia";
            // 
            // ctlChRef
            // 
            this.ctlChRef.AutoSize = true;
            this.ctlChRef.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlChRef.Location = new System.Drawing.Point(75, 48);
            this.ctlChRef.Name = "ctlChRef";
            this.ctlChRef.Size = new System.Drawing.Size(125, 25);
            this.ctlChRef.TabIndex = 100;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Entrada";
            // 
            // ctlChInput
            // 
            this.ctlChInput.AutoSize = true;
            this.ctlChInput.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlChInput.Location = new System.Drawing.Point(75, 19);
            this.ctlChInput.Name = "ctlChInput";
            this.ctlChInput.Size = new System.Drawing.Size(125, 25);
            this.ctlChInput.TabIndex = 6;
            // 
            // zgcGraph
            // 
            this.zgcGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zgcGraph.AutoScroll = true;
            this.zgcGraph.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zgcGraph.BackColor = System.Drawing.SystemColors.Control;
            this.zgcGraph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.zgcGraph.IsPrintFillPage = false;
            this.zgcGraph.IsShowCopyMessage = false;
            this.zgcGraph.IsShowPointValues = true;
            this.zgcGraph.Location = new System.Drawing.Point(343, 19);
            this.zgcGraph.Name = "zgcGraph";
            this.zgcGraph.ScrollGrace = 0D;
            this.zgcGraph.ScrollMaxX = 0D;
            this.zgcGraph.ScrollMaxY = 0D;
            this.zgcGraph.ScrollMaxY2 = 0D;
            this.zgcGraph.ScrollMinX = 0D;
            this.zgcGraph.ScrollMinY = 0D;
            this.zgcGraph.ScrollMinY2 = 0D;
            this.zgcGraph.Size = new System.Drawing.Size(534, 316);
            this.zgcGraph.TabIndex = 98;
            this.zgcGraph.UseExtendedPrintDialog = true;
            // 
            // gridCalib
            // 
            this.gridCalib.AllowUserToAddRows = false;
            this.gridCalib.AllowUserToDeleteRows = false;
            this.gridCalib.AllowUserToResizeColumns = false;
            this.gridCalib.AllowUserToResizeRows = false;
            this.gridCalib.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridCalib.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridCalib.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCalib.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCompare,
            this.colRefValue,
            this.colAction,
            this.colActionCompare,
            this.colInput,
            this.colTime});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridCalib.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridCalib.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridCalib.Location = new System.Drawing.Point(12, 78);
            this.gridCalib.MultiSelect = false;
            this.gridCalib.Name = "gridCalib";
            this.gridCalib.RowHeadersVisible = false;
            this.gridCalib.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.gridCalib.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridCalib.Size = new System.Drawing.Size(325, 256);
            this.gridCalib.TabIndex = 5;
            this.gridCalib.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCalib_CellClick);
            this.gridCalib.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridCalib_CellValidating);
            this.gridCalib.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCalib_CellValueChanged);
            this.gridCalib.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.gridCalib_EditingControlShowing);
            // 
            // colCompare
            // 
            this.colCompare.HeaderText = "";
            this.colCompare.Name = "colCompare";
            this.colCompare.ReadOnly = true;
            this.colCompare.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colCompare.Width = 15;
            // 
            // colRefValue
            // 
            dataGridViewCellStyle3.Format = "N4";
            this.colRefValue.DefaultCellStyle = dataGridViewCellStyle3;
            this.colRefValue.HeaderText = "Referencia";
            this.colRefValue.MaxInputLength = 10;
            this.colRefValue.Name = "colRefValue";
            this.colRefValue.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colRefValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colRefValue.Width = 70;
            // 
            // colAction
            // 
            this.colAction.HeaderText = "";
            this.colAction.Name = "colAction";
            this.colAction.ReadOnly = true;
            this.colAction.Width = 80;
            // 
            // colActionCompare
            // 
            this.colActionCompare.HeaderText = "";
            this.colActionCompare.Name = "colActionCompare";
            this.colActionCompare.ReadOnly = true;
            this.colActionCompare.Width = 15;
            // 
            // colInput
            // 
            dataGridViewCellStyle4.Format = "N4";
            this.colInput.DefaultCellStyle = dataGridViewCellStyle4;
            this.colInput.HeaderText = "Entrada";
            this.colInput.MaxInputLength = 10;
            this.colInput.Name = "colInput";
            this.colInput.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colInput.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colInput.Width = 70;
            // 
            // colTime
            // 
            this.colTime.HeaderText = "Tiempo(seg)";
            this.colTime.Name = "colTime";
            this.colTime.Width = 70;
            // 
            // ctlMainCh
            // 
            this.ctlMainCh.AutoSize = true;
            this.ctlMainCh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlMainCh.Location = new System.Drawing.Point(10, 6);
            this.ctlMainCh.Name = "ctlMainCh";
            this.ctlMainCh.Size = new System.Drawing.Size(411, 32);
            this.ctlMainCh.TabIndex = 6;
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(16, 67);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(128, 21);
            this.cmbType.TabIndex = 8;
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(14, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Tipo";
            // 
            // ctlDiagChActiv
            // 
            this.ctlDiagChActiv.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlDiagChActiv.Location = new System.Drawing.Point(355, 44);
            this.ctlDiagChActiv.Margin = new System.Windows.Forms.Padding(0);
            this.ctlDiagChActiv.Name = "ctlDiagChActiv";
            this.ctlDiagChActiv.Size = new System.Drawing.Size(233, 55);
            this.ctlDiagChActiv.TabIndex = 9;
            // 
            // ctlDiagChDeactiv
            // 
            this.ctlDiagChDeactiv.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlDiagChDeactiv.Location = new System.Drawing.Point(665, 44);
            this.ctlDiagChDeactiv.Margin = new System.Windows.Forms.Padding(0);
            this.ctlDiagChDeactiv.Name = "ctlDiagChDeactiv";
            this.ctlDiagChDeactiv.Size = new System.Drawing.Size(233, 55);
            this.ctlDiagChDeactiv.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(153, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(196, 44);
            this.label3.TabIndex = 11;
            this.label3.Text = "La alarma no se activará si el canal de entrada tiene un canal de diagnóstico asoc" +
                "iado y este indica error de sensor";
            // 
            // frmConfigAlarm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(915, 442);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ctlDiagChDeactiv);
            this.Controls.Add(this.ctlDiagChActiv);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ctlMainCh);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigAlarm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Canal Alarma";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCalib)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.GroupBox groupBox2;
        internal ZedGraph.ZedGraphControl zgcGraph;
        internal System.Windows.Forms.DataGridView gridCalib;
        private System.Windows.Forms.Label label4;
        private ctlInputChLink ctlChInput;
        private ctlChInfo ctlMainCh;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Label label2;
        private const string activeText = "Activar";
        private const string noActiveText = "No activar";
        private const string deactiveText = "Desactivar";
        private const string noDeactiveText = "No desactivar";
        private System.Windows.Forms.Label label1;
        private ctlInputChLink ctlChRef;
        private CheckBox chkInterpolation;
        private DataGridViewTextBoxColumn colCompare;
        private DataGridViewTextBoxColumn colRefValue;
        private DataGridViewTextBoxColumn colAction;
        private DataGridViewTextBoxColumn colActionCompare;
        private DataGridViewTextBoxColumn colInput;
        private DataGridViewTextBoxColumn colTime;
        private int currentRow;
        private int currentColumn;
        private PointPairList activePoints = new PointPairList();
        private PointPairList deactivePoints = new PointPairList();
        private ctlDiagCh ctlDiagChActiv;
        private ctlDiagCh ctlDiagChDeactiv;
        private System.Windows.Forms.Label label3;
    }
}
