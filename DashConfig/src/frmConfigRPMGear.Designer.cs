using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
	public partial class frmConfigRPMGear : ChildForm
	{
		private bool isCellEditing;

		public frmConfigRPMGear(ref ptcNG dev)
		{
			this.InitializeComponent();
			this.LinkDevice(ref dev);
			for (int i = 4; i < 9; i++)
			{
				this.cmbGear.Items.Add(i);
			}
			this.ctlMainChInfo.LinkDeviceAndCh(ref dev, "Y00");
			this.ctlMainChInfo.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
			this.ctlMainChInfo.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ListLoadConfiguracion);
			this.ctlInputChLink1.LinkDeviceAndCh(ref dev, "");
			this.ctlInputChLink1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
			this.ctlInputChLink1.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(this.CtlInputChLink1_ChannelSelected);
			this.ctlMainChInfoRPM.LinkDeviceAndCh(ref dev, "S00");
			this.ctlMainChInfoRPM.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
			this.ctlMainChInfoRPM.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
			this.ctlInputChLinkRPMIn.LinkDeviceAndCh(ref dev, "");
			this.ctlInputChLinkRPMIn.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
			this.ctlInputChLinkRPMIn.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(this.CtlInputChLinkRPMIn_ChannelSelected);
			this._loadingConfig = true;
			this.optDrop.Checked = true;
			this._loadingConfig = false;
		}

		private void CtlInputChLinkRPMIn_ChannelSelected(DialogResult result)
		{
			if (result == DialogResult.OK || result == DialogResult.Abort)
			{
				this.ChangeConfig();
			}
		}

		private void CtlInputChLink1_ChannelSelected(DialogResult result)
		{
			if (result == DialogResult.OK)
			{
				this._dev.SetUnityCH(this.ctlMainChInfo.chId, this.ctlInputChLink1.chInfo.unidad);
				this.ListLoadConfiguracion();
				this.ChangeConfig();
			}
			else if (result == DialogResult.Abort)
			{
				this._dev.SetUnityCH(this.ctlMainChInfo.chId, "");
				this.ListLoadConfiguracion();
				this.ChangeConfig();
			}
		}

		public override void ChangeChannel(string ch_id)
		{
			this.ctlMainChInfo.ChangeChannel(ch_id);
			this.LoadConfiguration();
		}

		private void tmrOnce_Tick(object sender, EventArgs e)
		{
			((Timer)sender).Stop();
			this.UpdateCalibrationGrid();
			((Timer)sender).Dispose();
		}

		protected override bool ChangeConfig()
		{
			if (base.ChangeConfig())
			{
				ptcBConfig.CHSpecial chSpecial = (ptcBConfig.CHSpecial)this.ctlMainChInfoRPM.chConfig;
				chSpecial.ch_ref1 = this.ctlInputChLinkRPMIn.chId;
				chSpecial.value_ref1 = Convert.ToSingle(this.nupRPMLimit.Value);
				chSpecial.value_ref2 = Convert.ToSingle(this.nupCutoffFilter.Value);
				this._dev.SetUnityCH(this.ctlMainChInfoRPM.chId, this.ctlInputChLinkRPMIn.chInfo.unidad);
				this.ctlMainChInfoRPM.ChangeConfiguration(chSpecial);
				ptcBConfig.CHSystem chSystem = (ptcBConfig.CHSystem)this.ctlMainChInfo.chConfig;
				ptcBConfig.CHSystem_Gear chSystem_Gear = (ptcBConfig.CHSystem_Gear)chSystem.config;
				chSystem_Gear.ch_in = this.ctlInputChLink1.chId;
				chSystem_Gear.cant_gear = (byte)(this.cmbGear.SelectedIndex + 6);
				float tolerance;
				if (float.TryParse(this.txtTolerance.Text, out tolerance))
				{
					chSystem_Gear.v_tolerance = tolerance;
				}
				for (int i = 0; i < chSystem_Gear.cant_gear; i++)
				{
					this.gridCalibration.Rows[i].Cells["colRatio"].Tag = this.gridCalibration.Rows[i].Cells["colRatio"].Value;
				}
				if (this.optDrop.Checked)
				{
					int maxRpm = Convert.ToInt32(this.nupRPMLimit.Value);
					for (int i = this.gridCalibration.RowCount - 1; i >= 3; i--)
					{
						int limit = maxRpm - Convert.ToInt32(this.gridCalibration.Rows[i].Cells["colDrop"].Value);
						if (limit > 0)
						{
							float ratio = maxRpm * Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Tag) / limit;
							this.gridCalibration.Rows[i - 1].Cells["colRatio"].Tag = ratio;
						}
					}
				}
				for (int i = 0; i < chSystem_Gear.cant_gear; i++)
				{
					chSystem_Gear.gears[i].number = Convert.ToInt32(this.gridCalibration.Rows[i].Cells["colNumber"].Value);
					chSystem_Gear.gears[i].value = Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colCalibration"].Value);
					if (i < 2)
					{
						chSystem_Gear.gears[i].vin = 1;
						chSystem_Gear.gears[i].vout = 1;
						chSystem_Gear.gears[i].ratio = 1f;
					}
					else
					{
						chSystem_Gear.gears[i].vin = Convert.ToByte(this.gridCalibration.Rows[i].Cells["colIn"].Value);
						chSystem_Gear.gears[i].vout = Convert.ToByte(this.gridCalibration.Rows[i].Cells["colOut"].Value);
						chSystem_Gear.gears[i].ratio = Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Tag);
					}
				}
				chSystem.config = chSystem_Gear;
				this.ctlMainChInfo.ChangeConfiguration(chSystem);
				this._dev.UpdateRPMLimit(Convert.ToSingle(this.nupRPMLimit.Value), null);
				this._savingConfig = false;
				this.LoadConfiguration();
				return true;
			}
			return false;
		}

		private void UpdateParameters(object sender, EventArgs e)
		{
			this.gridCalibration.Columns["colIn"].ReadOnly = true;
			this.gridCalibration.Columns["colIn"].DividerWidth = 0;
			this.gridCalibration.Columns["colOut"].ReadOnly = true;
			this.gridCalibration.Columns["colOut"].DividerWidth = 0;
			this.gridCalibration.Columns["colRatio"].ReadOnly = true;
			this.gridCalibration.Columns["colRatio"].DividerWidth = 0;
			this.gridCalibration.Columns["colDrop"].ReadOnly = true;
			this.gridCalibration.Columns["colDrop"].DividerWidth = 0;
			this.gridCalibration.Columns["colLimit"].ReadOnly = true;
			this.gridCalibration.Columns["colLimit"].DividerWidth = 0;
			this.gridCalibration.Columns["colCalibration"].DividerWidth = 0;
			if (this.optInOut.Checked)
			{
				this.gridCalibration.Columns["colIn"].ReadOnly = false;
				this.gridCalibration.Columns["colOut"].ReadOnly = false;
				this.gridCalibration.Columns["colCalibration"].DividerWidth = 3;
				this.gridCalibration.Columns["colOut"].DividerWidth = 3;
			}
			else if (this.optRatio.Checked)
			{
				this.gridCalibration.Columns["colRatio"].ReadOnly = false;
				this.gridCalibration.Columns["colOut"].DividerWidth = 3;
				this.gridCalibration.Columns["colRatio"].DividerWidth = 3;
			}
			else
			{
				this.gridCalibration.Columns["colDrop"].ReadOnly = false;
				this.gridCalibration.Columns["colRatio"].DividerWidth = 3;
				this.gridCalibration.Columns["colDrop"].DividerWidth = 3;
			}
			this.gridCalibration_CellEndEdit(null, null);
		}

		private void filterKeyDecimalNumber(object sender, KeyPressEventArgs e)
		{
			Utils.filterKeyDecimalNumber(sender, e);
		}

		private void UpdateTextParams(object sender, EventArgs e)
		{
			if (!this._loadingConfig)
			{
				TextBox textBox = (TextBox)sender;
				if (Utils.validateDecimalChanged(textBox.Text) && textBox.Text != "")
				{
					this.ChangeConfig();
				}
			}
		}

		private void gridCalibration_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (this.gridCalibration.Columns[e.ColumnIndex].Name == "colCalibration" || this.gridCalibration.Columns[e.ColumnIndex].Name == "colRatio")
			{
				float number;
				if (Convert.ToString(e.FormattedValue) == "")
				{
					return;
				}
				if (!float.TryParse(Convert.ToString(e.FormattedValue), out number))
				{
					e.Cancel = true;
				}
			}
			else if (this.gridCalibration.Columns[e.ColumnIndex].Name == "colIn" || this.gridCalibration.Columns[e.ColumnIndex].Name == "colOut")
			{
				byte number;
				if (Convert.ToString(e.FormattedValue) == "")
				{
					return;
				}
				if (!byte.TryParse(Convert.ToString(e.FormattedValue), out number))
				{
					e.Cancel = true;
				}
			}
			else if (this.gridCalibration.Columns[e.ColumnIndex].Name == "colDrop")
			{
				ushort number;
				if (Convert.ToString(e.FormattedValue) == "")
				{
					return;
				}
				if (!ushort.TryParse(Convert.ToString(e.FormattedValue), out number))
				{
					e.Cancel = true;
				}
			}
		}

		private void gridCalibration_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control.GetType() == typeof(DataGridViewTextBoxEditingControl))
			{
				DataGridViewTextBoxEditingControl editingControl = (DataGridViewTextBoxEditingControl)e.Control;
				if (this.gridCalibration.Columns[this.gridCalibration.CurrentCell.ColumnIndex].Name != "colCalibration" && this.gridCalibration.Columns[this.gridCalibration.CurrentCell.ColumnIndex].Name != "colRatio")
				{
					editingControl.KeyPress -= new KeyPressEventHandler(Utils.filterKeyDecimalNumber);
					editingControl.KeyPress -= new KeyPressEventHandler(Utils.filterKeyNaturalNumber);
					editingControl.KeyPress += new KeyPressEventHandler(Utils.filterKeyNaturalNumber);
				}
				else
				{
					editingControl.KeyPress -= new KeyPressEventHandler(Utils.filterKeyNaturalNumber);
					editingControl.KeyPress -= new KeyPressEventHandler(Utils.filterKeyDecimalNumber);
					editingControl.KeyPress += new KeyPressEventHandler(Utils.filterKeyDecimalNumber);
				}
			}
		}

		private void gridCalibration_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			int maxRpm = Convert.ToInt32(this.nupRPMLimit.Value);
			if (this.optDrop.Checked)
			{
				for (int i = this.gridCalibration.RowCount - 1; i >= 3; i--)
				{
					if (this.gridCalibration.Rows[i].Cells["colDrop"].Value == null || this.gridCalibration.Rows[i].Cells["colDrop"].Value.ToString() == "")
					{
						this.gridCalibration.Rows[i].Cells["colDrop"].Value = 0;
					}
					int limit = maxRpm - Convert.ToInt32(this.gridCalibration.Rows[i].Cells["colDrop"].Value);
					float ratio = 1f;
					if (limit <= 0)
					{
						limit = 0;
					}
					else
					{
						ratio = maxRpm * Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Value) / limit;
					}
					this.gridCalibration.Rows[i].Cells["colLimit"].Value = limit;
					this.gridCalibration.Rows[i - 1].Cells["colRatio"].Value = Math.Round(ratio, 4);
				}
			}
			else
			{
				for (int i = 2; i < this.gridCalibration.RowCount; i++)
				{
					if (this.optInOut.Checked)
					{
						if (this.gridCalibration.Rows[i].Cells["colIn"].Value == null || this.gridCalibration.Rows[i].Cells["colIn"].Value.ToString() == "")
						{
							this.gridCalibration.Rows[i].Cells["colIn"].Value = 1;
						}
						if (this.gridCalibration.Rows[i].Cells["colOut"].Value == null || this.gridCalibration.Rows[i].Cells["colOut"].Value.ToString() == "")
						{
							this.gridCalibration.Rows[i].Cells["colOut"].Value = 1;
						}
						else if (Convert.ToByte(this.gridCalibration.Rows[i].Cells["colOut"].Value) == 0)
						{
							this.gridCalibration.Rows[i].Cells["colOut"].Value = 1;
						}
						float ratio = Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colIn"].Value) / Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colOut"].Value);
						this.gridCalibration.Rows[i].Cells["colRatio"].Value = Math.Round(ratio, 4);
					}
					if (i > 2)
					{
						float previousRatio = Convert.ToSingle(this.gridCalibration.Rows[i - 1].Cells["colRatio"].Value);
						if (previousRatio <= 0f)
						{
							previousRatio = 1f;
						}
						int limit = (int)(maxRpm * Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Value) / previousRatio);
						int drop = maxRpm - limit;
						if (drop < 0)
						{
							drop = 0;
						}
						this.gridCalibration.Rows[i].Cells["colDrop"].Value = drop;
						this.gridCalibration.Rows[i].Cells["colLimit"].Value = limit;
					}
				}
			}
			if (!this._loadingConfig)
			{
				this.ChangeConfig();
			}
			this.isCellEditing = false;
		}

		private void cmbGear_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this._loadingConfig)
			{
				int rowCount = this.cmbGear.SelectedIndex + 6;
				int row = this.gridCalibration.RowCount;
				while (row < rowCount)
				{
					this.gridCalibration.Rows.Add(new object[]
					{
						row - 1,
						row - 1,
						1,
						1,
						1,
						0,
						0
					});
					row++;
				}
				this.UpdateParameters(sender, e);
			}
		}

		private void gridCalibration_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			this.isCellEditing = true;
		}

		private void btnSetValue_Click(object sender, EventArgs e)
		{
			Utils.SetGridViewCellValue(this.gridCalibration, "colCalibration", this.lblGearValue.Text);
			this.ChangeConfig();
		}

		private void gboxRPM_Paint(object sender, PaintEventArgs e)
		{
			Utils.DrawGroupBox(sender as GroupBox, e.Graphics, Color.DarkGreen, Color.DarkGreen);
		}

		private void gboxGear_Paint(object sender, PaintEventArgs e)
		{
			Utils.DrawGroupBox(sender as GroupBox, e.Graphics, Color.OrangeRed, Color.OrangeRed);
		}

		private void nupCutoffFilter_ValueChanged(object sender, EventArgs e)
		{
			this.ChangeConfig();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmConfigRPMGear));
			this.ctlMainChInfo = new ctlChInfo();
			this.label1 = new Label();
			this.ctlInputChLink1 = new ctlInputChLink();
			this.cmbGear = new ComboBox();
			this.Label4 = new Label();
			this.nupRPMLimit = new NumericUpDown();
			this.lblGearValue = new Label();
			this.label2 = new Label();
			this.btnSetValue = new Button();
			this.optRatio = new RadioButton();
			this.optDrop = new RadioButton();
			this.optInOut = new RadioButton();
			this.txtTolerance = new TextBox();
			this.Label12 = new Label();
			this.gridCalibration = new DataGridView();
			this.colNumber = new DataGridViewTextBoxColumn();
			this.colCalibration = new DataGridViewTextBoxColumn();
			this.colIn = new DataGridViewTextBoxColumn();
			this.colOut = new DataGridViewTextBoxColumn();
			this.colRatio = new DataGridViewTextBoxColumn();
			this.colDrop = new DataGridViewTextBoxColumn();
			this.colLimit = new DataGridViewTextBoxColumn();
			this.gboxGear = new GroupBox();
			this.lblToleranceUnit = new Label();
			this.gboxRPM = new GroupBox();
			this.label6 = new Label();
			this.nupCutoffFilter = new NumericUpDown();
			this.label3 = new Label();
			this.label5 = new Label();
			this.ctlMainChInfoRPM = new ctlChInfo();
			this.ctlInputChLinkRPMIn = new ctlInputChLink();
			((ISupportInitialize)this.nupRPMLimit).BeginInit();
			((ISupportInitialize)this.gridCalibration).BeginInit();
			this.gboxGear.SuspendLayout();
			this.gboxRPM.SuspendLayout();
			((ISupportInitialize)this.nupCutoffFilter).BeginInit();
			this.SuspendLayout();
			this.ctlMainChInfo.AutoSize = true;
			this.ctlMainChInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ctlMainChInfo.Location = new Point(6, 19);
			this.ctlMainChInfo.Name = "ctlMainChInfo";
			this.ctlMainChInfo.Size = new Size(285, 26);
			this.ctlMainChInfo.TabIndex = 0;
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label1.Location = new Point(7, 63);
			this.label1.Name = "label1";
			this.label1.Size = new Size(105, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Canal de Entrada";
			this.ctlInputChLink1.AutoSize = true;
			this.ctlInputChLink1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ctlInputChLink1.Location = new Point(118, 56);
			this.ctlInputChLink1.Name = "ctlInputChLink1";
			this.ctlInputChLink1.Size = new Size(125, 25);
			this.ctlInputChLink1.TabIndex = 5;
			this.cmbGear.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbGear.FormattingEnabled = true;
			this.cmbGear.Location = new Point(351, 60);
			this.cmbGear.Name = "cmbGear";
			this.cmbGear.Size = new Size(70, 21);
			this.cmbGear.TabIndex = 311;
			this.cmbGear.SelectedIndexChanged += new EventHandler(this.cmbGear_SelectedIndexChanged);
			this.Label4.AutoSize = true;
			this.Label4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Label4.Location = new Point(280, 63);
			this.Label4.Name = "Label4";
			this.Label4.Size = new Size(55, 13);
			this.Label4.TabIndex = 310;
			this.Label4.Text = "Marchas";
			this.nupRPMLimit.Location = new Point(123, 91);
			this.nupRPMLimit.Maximum = new decimal(new int[]
			{
				20000,
				0,
				0,
				0
			});
			this.nupRPMLimit.Name = "nupRPMLimit";
			this.nupRPMLimit.Size = new Size(70, 20);
			this.nupRPMLimit.TabIndex = 300;
			this.nupRPMLimit.ValueChanged += new EventHandler(this.UpdateParameters);
			this.lblGearValue.AutoSize = true;
			this.lblGearValue.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblGearValue.Location = new Point(53, 110);
			this.lblGearValue.Name = "lblGearValue";
			this.lblGearValue.Size = new Size(16, 13);
			this.lblGearValue.TabIndex = 316;
			this.lblGearValue.Text = "...";
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label2.Location = new Point(7, 110);
			this.label2.Name = "label2";
			this.label2.Size = new Size(40, 13);
			this.label2.TabIndex = 313;
			this.label2.Text = "Valor:";
			this.btnSetValue.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnSetValue.Location = new Point(134, 104);
			this.btnSetValue.Name = "btnSetValue";
			this.btnSetValue.Size = new Size(79, 24);
			this.btnSetValue.TabIndex = 298;
			this.btnSetValue.Text = "Establecer";
			this.btnSetValue.UseVisualStyleBackColor = true;
			this.btnSetValue.Click += new EventHandler(this.btnSetValue_Click);
			this.optRatio.AutoSize = true;
			this.optRatio.Location = new Point(350, 108);
			this.optRatio.Name = "optRatio";
			this.optRatio.Size = new Size(50, 17);
			this.optRatio.TabIndex = 297;
			this.optRatio.TabStop = true;
			this.optRatio.Text = "Ratio";
			this.optRatio.UseVisualStyleBackColor = true;
			this.optRatio.CheckedChanged += new EventHandler(this.UpdateParameters);
			this.optDrop.AutoSize = true;
			this.optDrop.Location = new Point(419, 108);
			this.optDrop.Name = "optDrop";
			this.optDrop.Size = new Size(75, 17);
			this.optDrop.TabIndex = 296;
			this.optDrop.TabStop = true;
			this.optDrop.Text = "RPM Drop";
			this.optDrop.UseVisualStyleBackColor = true;
			this.optDrop.CheckedChanged += new EventHandler(this.UpdateParameters);
			this.optInOut.AutoSize = true;
			this.optInOut.Location = new Point(272, 108);
			this.optInOut.Name = "optInOut";
			this.optInOut.Size = new Size(62, 17);
			this.optInOut.TabIndex = 295;
			this.optInOut.TabStop = true;
			this.optInOut.Text = "In / Out";
			this.optInOut.UseVisualStyleBackColor = true;
			this.optInOut.CheckedChanged += new EventHandler(this.UpdateParameters);
			this.txtTolerance.Location = new Point(174, 390);
			this.txtTolerance.MaxLength = 8;
			this.txtTolerance.Name = "txtTolerance";
			this.txtTolerance.Size = new Size(74, 20);
			this.txtTolerance.TabIndex = 294;
			this.txtTolerance.TextChanged += new EventHandler(this.UpdateTextParams);
			this.txtTolerance.KeyPress += new KeyPressEventHandler(this.filterKeyDecimalNumber);
			this.Label12.AutoSize = true;
			this.Label12.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Label12.Location = new Point(6, 394);
			this.Label12.Name = "Label12";
			this.Label12.Size = new Size(163, 13);
			this.Label12.TabIndex = 293;
			this.Label12.Text = "Tolerancia Calibración (+/-)";
			this.gridCalibration.AllowUserToAddRows = false;
			this.gridCalibration.AllowUserToDeleteRows = false;
			this.gridCalibration.AllowUserToResizeColumns = false;
			this.gridCalibration.AllowUserToResizeRows = false;
			this.gridCalibration.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.gridCalibration.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridCalibration.Columns.AddRange(new DataGridViewColumn[]
			{
				this.colNumber,
				this.colCalibration,
				this.colIn,
				this.colOut,
				this.colRatio,
				this.colDrop,
				this.colLimit
			});
			this.gridCalibration.Location = new Point(5, 137);
			this.gridCalibration.Name = "gridCalibration";
			this.gridCalibration.RowHeadersVisible = false;
			this.gridCalibration.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.gridCalibration.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.gridCalibration.Size = new Size(489, 247);
			this.gridCalibration.TabIndex = 5;
			this.gridCalibration.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.gridCalibration_CellBeginEdit);
			this.gridCalibration.CellEndEdit += new DataGridViewCellEventHandler(this.gridCalibration_CellEndEdit);
			this.gridCalibration.CellValidating += new DataGridViewCellValidatingEventHandler(this.gridCalibration_CellValidating);
			this.gridCalibration.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.gridCalibration_EditingControlShowing);
			this.colNumber.HeaderText = "N°";
			this.colNumber.Name = "colNumber";
			this.colNumber.ReadOnly = true;
			this.colNumber.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colNumber.Width = 30;
			this.colCalibration.HeaderText = "Calibración";
			this.colCalibration.MaxInputLength = 5;
			this.colCalibration.Name = "colCalibration";
			this.colCalibration.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colCalibration.Width = 105;
			this.colIn.HeaderText = "In";
			this.colIn.MaxInputLength = 3;
			this.colIn.Name = "colIn";
			this.colIn.ReadOnly = true;
			this.colIn.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colIn.Width = 60;
			this.colOut.HeaderText = "Out";
			this.colOut.MaxInputLength = 3;
			this.colOut.Name = "colOut";
			this.colOut.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colOut.Width = 60;
			this.colRatio.HeaderText = "Ratio";
			this.colRatio.MaxInputLength = 6;
			this.colRatio.Name = "colRatio";
			this.colRatio.ReadOnly = true;
			this.colRatio.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colRatio.Width = 60;
			this.colDrop.HeaderText = "RPM Drop";
			this.colDrop.MaxInputLength = 5;
			this.colDrop.Name = "colDrop";
			this.colDrop.ReadOnly = true;
			this.colDrop.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colDrop.Width = 90;
			this.colLimit.HeaderText = "RPM Limit";
			this.colLimit.MaxInputLength = 5;
			this.colLimit.Name = "colLimit";
			this.colLimit.ReadOnly = true;
			this.colLimit.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.colLimit.Width = 80;
			this.gboxGear.Controls.Add(this.lblToleranceUnit);
			this.gboxGear.Controls.Add(this.lblGearValue);
			this.gboxGear.Controls.Add(this.ctlMainChInfo);
			this.gboxGear.Controls.Add(this.label2);
			this.gboxGear.Controls.Add(this.txtTolerance);
			this.gboxGear.Controls.Add(this.label1);
			this.gboxGear.Controls.Add(this.Label12);
			this.gboxGear.Controls.Add(this.ctlInputChLink1);
			this.gboxGear.Controls.Add(this.Label4);
			this.gboxGear.Controls.Add(this.btnSetValue);
			this.gboxGear.Controls.Add(this.cmbGear);
			this.gboxGear.Controls.Add(this.optRatio);
			this.gboxGear.Controls.Add(this.gridCalibration);
			this.gboxGear.Controls.Add(this.optDrop);
			this.gboxGear.Controls.Add(this.optInOut);
			this.gboxGear.Location = new Point(333, 10);
			this.gboxGear.Name = "gboxGear";
			this.gboxGear.Size = new Size(501, 417);
			this.gboxGear.TabIndex = 313;
			this.gboxGear.TabStop = false;
			this.gboxGear.Text = "Gear";
			this.gboxGear.Paint += new PaintEventHandler(this.gboxGear_Paint);
			this.lblToleranceUnit.AutoSize = true;
			this.lblToleranceUnit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblToleranceUnit.Location = new Point(254, 394);
			this.lblToleranceUnit.Name = "lblToleranceUnit";
			this.lblToleranceUnit.Size = new Size(40, 13);
			this.lblToleranceUnit.TabIndex = 355;
			this.lblToleranceUnit.Text = "           ";
			this.gboxRPM.Controls.Add(this.label6);
			this.gboxRPM.Controls.Add(this.nupCutoffFilter);
			this.gboxRPM.Controls.Add(this.label3);
			this.gboxRPM.Controls.Add(this.label5);
			this.gboxRPM.Controls.Add(this.ctlMainChInfoRPM);
			this.gboxRPM.Controls.Add(this.ctlInputChLinkRPMIn);
			this.gboxRPM.Controls.Add(this.nupRPMLimit);
			this.gboxRPM.Location = new Point(12, 10);
			this.gboxRPM.Name = "gboxRPM";
			this.gboxRPM.Size = new Size(306, 147);
			this.gboxRPM.TabIndex = 354;
			this.gboxRPM.TabStop = false;
			this.gboxRPM.Text = "RPM";
			this.gboxRPM.Paint += new PaintEventHandler(this.gboxRPM_Paint);
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label6.Location = new Point(10, 119);
			this.label6.Name = "label6";
			this.label6.Size = new Size(62, 13);
			this.label6.TabIndex = 356;
			this.label6.Text = "Filtro (Hz)";
			this.label6.TextAlign = ContentAlignment.MiddleLeft;
			this.nupCutoffFilter.Location = new Point(123, 117);
			this.nupCutoffFilter.Name = "nupCutoffFilter";
			this.nupCutoffFilter.Size = new Size(70, 20);
			this.nupCutoffFilter.TabIndex = 355;
			this.nupCutoffFilter.ValueChanged += new EventHandler(this.nupCutoffFilter_ValueChanged);
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label3.Location = new Point(10, 93);
			this.label3.Name = "label3";
			this.label3.Size = new Size(64, 13);
			this.label3.TabIndex = 356;
			this.label3.Text = "RPM Limit";
			this.label3.TextAlign = ContentAlignment.MiddleLeft;
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label5.Location = new Point(10, 63);
			this.label5.Name = "label5";
			this.label5.Size = new Size(105, 13);
			this.label5.TabIndex = 354;
			this.label5.Text = "Canal de Entrada";
			this.label5.TextAlign = ContentAlignment.MiddleLeft;
			this.ctlMainChInfoRPM.AutoSize = true;
			this.ctlMainChInfoRPM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ctlMainChInfoRPM.Location = new Point(6, 19);
			this.ctlMainChInfoRPM.Name = "ctlMainChInfoRPM";
			this.ctlMainChInfoRPM.Size = new Size(285, 26);
			this.ctlMainChInfoRPM.TabIndex = 352;
			this.ctlInputChLinkRPMIn.AutoSize = true;
			this.ctlInputChLinkRPMIn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ctlInputChLinkRPMIn.Location = new Point(123, 56);
			this.ctlInputChLinkRPMIn.Name = "ctlInputChLinkRPMIn";
			this.ctlInputChLinkRPMIn.Size = new Size(125, 25);
			this.ctlInputChLinkRPMIn.TabIndex = 351;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			base.ClientSize = new Size(846, 432);
			base.Controls.Add(this.gboxRPM);
			base.Controls.Add(this.gboxGear);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.Name = "frmConfigRPMGear";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "RPM - Gear";
			((ISupportInitialize)this.nupRPMLimit).EndInit();
			((ISupportInitialize)this.gridCalibration).EndInit();
			this.gboxGear.ResumeLayout(false);
			this.gboxGear.PerformLayout();
			this.gboxRPM.ResumeLayout(false);
			this.gboxRPM.PerformLayout();
			((ISupportInitialize)this.nupCutoffFilter).EndInit();
			this.ResumeLayout(false);
		}

		private IContainer components;

		private ctlChInfo ctlMainChInfo;

		private Label label1;

		private ctlInputChLink ctlInputChLink1;

		internal ComboBox cmbGear;

		internal Label Label4;

		internal NumericUpDown nupRPMLimit;

		internal Button btnSetValue;

		internal RadioButton optRatio;

		internal RadioButton optDrop;

		internal RadioButton optInOut;

		internal TextBox txtTolerance;

		internal Label Label12;

		internal DataGridView gridCalibration;

		private DataGridViewTextBoxColumn colNumber;

		private DataGridViewTextBoxColumn colCalibration;

		private DataGridViewTextBoxColumn colIn;

		private DataGridViewTextBoxColumn colOut;

		private DataGridViewTextBoxColumn colRatio;

		private DataGridViewTextBoxColumn colDrop;

		private DataGridViewTextBoxColumn colLimit;

		private Label lblGearValue;

		private Label label2;

		private GroupBox gboxGear;

		private GroupBox gboxRPM;

		internal Label label3;

		private Label label5;

		private ctlChInfo ctlMainChInfoRPM;

		private ctlInputChLink ctlInputChLinkRPMIn;

		private Label lblToleranceUnit;

		internal Label label6;

		internal NumericUpDown nupCutoffFilter;
	}
}
