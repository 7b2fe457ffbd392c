/*
 * Edits two system channels on a linked device from one form: the gear channel "Y00" and the RPM
 * limit channel "Y01". A grid holds one row per gear, and one of three radio modes (In/Out, Ratio,
 * RPM Drop) decides which columns the user types into. UpdateParameters opens the columns for the
 * chosen mode and then calls gridCalibration_CellEndEdit, which derives the other columns. Unless
 * _loadingConfig is set, that chain ends in ChangeConfig. ChangeConfig copies the combo, the
 * tolerance and the grid into the gear config and writes it, then writes the RPM limit to "Y01"
 * and reloads the form. The ratio cells' Tag values carry the ratios that are sent to the device,
 * kept apart from the rounded values shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Taldavo;
using System.Xml.Serialization;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading;

namespace DashConfig
{
    public partial class frmConfigRPMGearVumeter : ChildForm
    {
        /// <summary>
        /// Set true by gridCalibration_CellBeginEdit and set back to false at the end of
        /// gridCalibration_CellEndEdit.
        /// </summary>
        bool isCellEditing;

        private System.Windows.Forms.Label label1;
        private ctlInputChLink ctlInputChLink1;
        internal System.Windows.Forms.ComboBox cmbGear;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Label Label7;
        /// <summary>
        /// Accepts 0 to 20000. It drives both the drop and limit formulas in the grid and the value
        /// written to channel "Y01".
        /// </summary>
        internal System.Windows.Forms.NumericUpDown nupRPMLimit;
        internal System.Windows.Forms.GroupBox gb1;
        /// <summary>
        /// Rows 0 and 1 are the two fixed rows, and gear rows follow from index 2. Columns are read
        /// by name, so renaming a column breaks every lookup in this form.
        /// </summary>
        internal DataGridView gridCalibration;
        internal TextBox txtTolerance;
        internal Label Label12;
        internal RadioButton optRatio;
        internal RadioButton optDrop;
        internal RadioButton optInOut;
        private DataGridViewTextBoxColumn colNumber;
        private DataGridViewTextBoxColumn colCalibration;
        private DataGridViewTextBoxColumn colIn;
        private DataGridViewTextBoxColumn colOut;
        /// <summary>
        /// Each cell's Tag holds the ratio that ChangeConfig sends, which can differ from the
        /// rounded Value shown in the cell.
        /// </summary>
        private DataGridViewTextBoxColumn colRatio;
        private DataGridViewTextBoxColumn colDrop;
        private DataGridViewTextBoxColumn colLimit;
        internal Label lblToleranceUnit;
        private GroupBox gboxGear;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private GroupBox gboxRPM;
        internal Button btnGetValue;
        internal Label lblValorActual;
        internal Label lbluni;
        private Label label2;
        private ctlChInfo ctlMainChInfoRPM;
        private ctlInputChLink ctlInputChLinkRPMIn;
        internal Label label3;
        internal NumericUpDown numericUpDown1;
        internal TableLayoutPanel tlayVumeter;
        private Label lable12;
        internal Label lblVUGear0;
        internal Label label5;
        internal Button btnColorSec1;
        internal NumericUpDown nupBand1;
        internal Label label9;
        internal Button btnColorSec2;
        internal NumericUpDown nupBand2;
        internal Label label10;
        internal Button btnColorSec3;
        internal NumericUpDown nupBand3;
        internal Label label6;
        internal Button btnColorSec4;
        internal NumericUpDown nupBand4;
        private IContainer components;
        /// <summary>
        /// Linked to "Y00". Its chConfig is the gear configuration that ChangeConfig casts and
        /// edits.
        /// </summary>
        private ctlChInfo ctlMainChInfo;
        
        /// <summary>
        /// The device is passed by reference to the form and to both channel controls, so all of
        /// them work on the same device.
        /// </summary>
        public frmConfigRPMGearVumeter(ref ptcNG dev)
        {
            InitializeComponent();
    
            this.LinkDevice(ref dev);
            // Items are gear counts 4 to 8. ChangeConfig and cmbGear_SelectedIndexChanged turn the
            // selected index into a row count of item + 2.
            for (int i = 4; i < 9; i++) this.cmbGear.Items.Add(i);
            
            ctlMainChInfo.LinkDeviceAndCh(ref dev, "Y00");
            // Configuration changes from the gear channel control and the input link both end in
            // ChangeConfig. A change to the channel list reloads the list instead.
            ctlMainChInfo.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
            ctlMainChInfo.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ListLoadConfiguracion);
            ctlInputChLink1.LinkDeviceAndCh(ref dev, "");
            ctlInputChLink1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
            ctlInputChLink1.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(CtlInputChLink1_ChannelSelected);

            // Checking optDrop fires UpdateParameters and then CellEndEdit. The flag stops that
            // chain from writing config while the form is still being built.
            _loadingConfig = true;
            this.optDrop.Checked = true; 
            // After this point, mode, cell and combo changes write to the device.
            _loadingConfig = false;
        }

        private void CtlInputChLink1_ChannelSelected(DialogResult result)
        {
            // OK copies the input channel's unit onto the gear channel and Abort clears it. Any
            // other result changes nothing.
            if (result == DialogResult.OK)
            {
                // The unit is written to the device first, so the list reload and ChangeConfig
                // that follow already see it.
                this._dev.SetUnityCH(ctlMainChInfo.chId, ctlInputChLink1.chInfo.unidad);
                ListLoadConfiguracion();
                ChangeConfig();
            }
            else if (result == DialogResult.Abort)
            {
                this._dev.SetUnityCH(ctlMainChInfo.chId, "");
                ListLoadConfiguracion();
                ChangeConfig();
            }
        }
        /// <summary>
        /// Switches the main control to another channel id and then reloads the whole form from the
        /// device.
        /// </summary>
        public override void ChangeChannel(string ch_id)
        {
            this.ctlMainChInfo.ChangeChannel(ch_id);
            LoadConfiguration();
        }

        /// <summary>
        /// Stops the timer before the grid fill and disposes it afterward, so the tick handler runs
        /// only once for each timer.
        /// </summary>
        private void tmrOnce_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Stop();
            UpdateCalibrationGrid();
            ((System.Windows.Forms.Timer)sender).Dispose();
        }

        private void UpdateCalibrationGrid()
        {
            // The RPM limit is passed as an integer, and the grid is filled from the device's
            // stored gear data for the current channel.
            frmConfigGear.FillCalibrationGrid(this._dev, this.ctlMainChInfo.chId, this.gridCalibration, Convert.ToInt32(this.nupRPMLimit.Value));
        }

        /// <summary>
        /// Actualiza las variables según la configuración actual, 
        /// y escribe configuración al dispositivo.
        /// </summary>
        protected override bool ChangeConfig()
        {
            //Si el form se está cargando, no vale nada
            if (!base.ChangeConfig())
                return false;

            //Obtiene config de Channel con CH_SYSTEM
            ptcBConfig.CHSystem cfg = (ptcBConfig.CHSystem)this.ctlMainChInfo.chConfig;
            // Assumes the channel's config is a CHSystem that holds a CHSystem_Gear. Any other
            // type makes these casts throw InvalidCastException.
            ptcBConfig.CHSystem_Gear configGear = (ptcBConfig.CHSystem_Gear)cfg.config;

            //Actualiza channel seleccionado para input
            configGear.ch_in = this.ctlInputChLink1.chId;
            // The combo lists gear counts 4 to 8 from index 0, and the two fixed rows are added on
            // top, so index 0 gives 6 gears and index 4 gives 10. The +6 here must stay in step
            // with the items added in the constructor and with cmbGear_SelectedIndexChanged.
            configGear.cant_gear = (Byte)(this.cmbGear.SelectedIndex + 6);
            Single tolerance;
            // If the text does not parse, the tolerance already stored in the config is kept.
            if (Single.TryParse(this.txtTolerance.Text, out tolerance))
                configGear.v_tolerance = tolerance;

            // Rows[i] needs the grid to hold at least cant_gear rows, or the indexer throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < configGear.cant_gear; i++)
            {
                // The ratio is copied into Tag so the drop-mode pass can rewrite ratios for the
                // device without changing the displayed cell values.
                this.gridCalibration.Rows[i].Cells["colRatio"].Tag =
                    this.gridCalibration.Rows[i].Cells["colRatio"].Value;
            }

            //Calcula proporcion en caso de que se calcule ratio por RPM Drop
            if (this.optDrop.Checked)
            {
                Int32 limitRPM = Convert.ToInt32(this.nupRPMLimit.Value);
                // The loop runs from the top row down, because row i sets the ratio of row i-1
                // from the ratio of row i. Going downward means each step uses a Tag already
                // updated by the row above. It stops at 3, so the last row it writes is row 2.
                for (int i = this.gridCalibration.RowCount - 1; i >= 3; i--)
                {
                    // This pass walks every grid row, not only the first cant_gear rows.
                    Int32 rpm_drop = limitRPM - Convert.ToInt32(this.gridCalibration.Rows[i].Cells["colDrop"].Value);
                    // When the drop reaches or passes the limit, row i-1 keeps the ratio copied
                    // into its Tag above. The grid instead shows 1.0 in that case.
                    if (rpm_drop > 0)
                    {
                        // Example: limit 8000, drop 2000 and a ratio of 1.0 on row i give 8000 *
                        // 1.0 / 6000 = 1.3333 for row i-1. This value is stored unrounded, while
                        // CellEndEdit shows it rounded to 4 places.
                        Single ratio = ((limitRPM * Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Tag)) / (rpm_drop));
                        this.gridCalibration.Rows[i - 1].Cells["colRatio"].Tag = ratio;
                    }
                }
            }

            //Actualiza las marchas
            for (int i = 0; i < configGear.cant_gear; i++)
            {
                // Number and calibration are sent for every row, including the two fixed rows.
                configGear.gears[i].number = Convert.ToInt32(this.gridCalibration.Rows[i].Cells["colNumber"].Value);
                configGear.gears[i].value = Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colCalibration"].Value);

                // Rows 0 and 1 are always sent as 1/1 with ratio 1.0, whatever the grid holds.
                if (i < 2)
                {
                    //Las dos marchas paradas siempre se establecen con In / Out = 1
                    configGear.gears[i].vin = 1;
                    configGear.gears[i].vout = 1;
                    configGear.gears[i].ratio = 1.0f;
                }
                else
                {
                    //Actualiza según propiedad de la celda
                    configGear.gears[i].vin = Convert.ToByte(this.gridCalibration.Rows[i].Cells["colIn"].Value);
                    configGear.gears[i].vout = Convert.ToByte(this.gridCalibration.Rows[i].Cells["colOut"].Value);
                    // In drop mode this is the unrounded ratio computed above. In the other modes
                    // it is the cell value copied into Tag.
                    configGear.gears[i].ratio = Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Tag);
                }
            }
            // The edited gear block is stored back into cfg before cfg is sent.
            cfg.config = configGear;

            //Actualiza channel
            this.ctlMainChInfo.ChangeConfiguration(cfg);

            //Obtiene el canal de RPM
            ptcBConfig.ChannelInfoConfig chRPM = new ptcBConfig.ChannelInfoConfig("Y01");
            // The RPM limit channel is read back from the device, and only its value is replaced
            // before it is written.
            this._dev.GetConfigCH(chRPM.id, ref chRPM.config);
            //Obtiene config de Channel con CH_SYSTEM
            cfg = (ptcBConfig.CHSystem)chRPM.config;
            // The same cast assumption applies to "Y01": it must hold a CHSystem wrapping a
            // CHSystem_RPMLimit.
            ptcBConfig.CHSystem_RPMLimit configRPM = (ptcBConfig.CHSystem_RPMLimit)cfg.config;

            configRPM.value = Convert.ToSingle(this.nupRPMLimit.Value);

            cfg.config = configRPM;
            // Writes the RPM limit channel through the base form, separately from the gear channel
            // write made by ctlMainChInfo.
            ChangeChConfig(chRPM.id, cfg);
            this._savingConfig = false;

            // The form is refreshed from the device after both writes, so the controls show what
            // was stored.
            this.LoadConfiguration();
            
            return true;
        }

        /// <summary>
        /// Handles CheckedChanged of the three mode buttons and ValueChanged of nupRPMLimit.
        /// Switching modes fires CheckedChanged on both the old and the new button, so this runs
        /// twice and writes config twice.
        /// </summary>
        void UpdateParameters(object sender, EventArgs e)
        {
            // Every column is first made read-only with no divider. Then only the columns of the
            // chosen mode are opened, and a width-3 divider marks their edges.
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
            // colCalibration keeps its ReadOnly state, so it can be edited in every mode.
            // colNumber is never touched here.
            this.gridCalibration.Columns["colCalibration"].DividerWidth = 0;

            if (this.optInOut.Checked)
            {
                this.gridCalibration.Columns["colIn"].ReadOnly = false;                
                this.gridCalibration.Columns["colOut"].ReadOnly = false;
                // A divider sits on a column's right edge, so dividers on Calibration and Out
                // frame the In and Out columns.
                this.gridCalibration.Columns["colCalibration"].DividerWidth = 3;
                this.gridCalibration.Columns["colOut"].DividerWidth = 3;                
            }
            else if (this.optRatio.Checked)
            {
                this.gridCalibration.Columns["colRatio"].ReadOnly = false;
                // The dividers on Out and Ratio frame the editable Ratio column.
                this.gridCalibration.Columns["colOut"].DividerWidth = 3;
                this.gridCalibration.Columns["colRatio"].DividerWidth = 3;                
            }
            else
            {
                this.gridCalibration.Columns["colDrop"].ReadOnly = false;
                // The dividers on Ratio and Drop frame the editable Drop column.
                this.gridCalibration.Columns["colRatio"].DividerWidth = 3;
                this.gridCalibration.Columns["colDrop"].DividerWidth = 3;
            }
            // Both arguments are unused by the handler. This call recomputes the derived columns
            // for the new mode, and it also writes config unless loading. Because of this, a mode
            // change or an RPM limit change reaches the device.
            this.gridCalibration_CellEndEdit(null, null);
        }

        private void filterKeyDecimalNumber(object sender, KeyPressEventArgs e)
        {
            // Filters keystrokes in txtTolerance through the shared decimal filter.
            Utils.filterKeyDecimalNumber(sender, e);
        }

        /// <summary>
        /// Runs on every TextChanged of txtTolerance, so each valid keystroke writes the whole
        /// configuration.
        /// </summary>
        private void UpdateTextParams(object sender, EventArgs e)
        {
            if (!this._loadingConfig)
            {
                TextBox txt = (TextBox)sender;

                // ChangeConfig parses txtTolerance as a Single, so only non-empty valid
                // decimal text is passed on.
                if (Utils.validateDecimalChanged(txt.Text) && txt.Text != "")
                {
                    ChangeConfig();
                }
            }
        }
        
        /// <summary>
        /// Setting e.Cancel keeps the cell in edit mode until its text parses. Read-only colNumber
        /// and colLimit fall through with no check.
        /// </summary>
        private void gridCalibration_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (this.gridCalibration.Columns[e.ColumnIndex].Name == "colCalibration" ||
                this.gridCalibration.Columns[e.ColumnIndex].Name == "colRatio")
            {
                Single number = 0;
                // Empty text is accepted. In In/Out mode, CellEndEdit then puts 1 into an empty In
                // or Out.
                if (Convert.ToString(e.FormattedValue) == "")
                {
                    return;
                }
                else if (!Single.TryParse(Convert.ToString(e.FormattedValue), out number))
                {
                    // Calibration and ratio must parse as Single. Text such as "1.2.3" is rejected
                    // here even if the key filter let it through.
                    e.Cancel = true;
                    return;
                }
            }
            else if (this.gridCalibration.Columns[e.ColumnIndex].Name == "colIn" ||
                     this.gridCalibration.Columns[e.ColumnIndex].Name == "colOut")
            {
                // In and Out must fit a byte (0 to 255), because ChangeConfig converts them with
                // Convert.ToByte.
                Byte number = 0;
                if (Convert.ToString(e.FormattedValue) == "")
                {
                    return;
                }
                else if (!Byte.TryParse(Convert.ToString(e.FormattedValue), out number))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (this.gridCalibration.Columns[e.ColumnIndex].Name == "colDrop")
            {
                // The drop must fit 0 to 65535.
                UInt16 number = 0;
                if (Convert.ToString(e.FormattedValue) == "")
                {
                    return;
                }
                else if (!UInt16.TryParse(Convert.ToString(e.FormattedValue), out number))
                {
                    // Values above 65535 or negative drops are rejected, which matches the UInt16
                    // range.
                    e.Cancel = true;
                }
            }
        }

        private void gridCalibration_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only text box editors get a key filter, and any other editor type is left as it is.
            if (e.Control.GetType() == typeof(DataGridViewTextBoxEditingControl))
            {
                DataGridViewTextBoxEditingControl txt = (DataGridViewTextBoxEditingControl)e.Control;

                // Calibration and Ratio take decimals. In, Out, Drop and any other column take
                // natural numbers only.
                if (this.gridCalibration.Columns[this.gridCalibration.CurrentCell.ColumnIndex].Name == "colCalibration" ||
                    this.gridCalibration.Columns[this.gridCalibration.CurrentCell.ColumnIndex].Name == "colRatio")
                {
                    // The editing control is reused between cells. Both filters are removed before
                    // one is added, so handlers never stack and a decimal filter never stays on an
                    // integer column.
                    txt.KeyPress -= new KeyPressEventHandler(Utils.filterKeyNaturalNumber);
                    txt.KeyPress -= new KeyPressEventHandler(Utils.filterKeyDecimalNumber);
                    txt.KeyPress += new KeyPressEventHandler(Utils.filterKeyDecimalNumber);
                }
                else
                {
                    txt.KeyPress -= new KeyPressEventHandler(Utils.filterKeyDecimalNumber);
                    txt.KeyPress -= new KeyPressEventHandler(Utils.filterKeyNaturalNumber);
                    txt.KeyPress += new KeyPressEventHandler(Utils.filterKeyNaturalNumber);
                }
            }
        }

        /// <summary>
        /// Also called with null arguments from UpdateParameters. Neither sender nor e is read, so
        /// it always recomputes the whole grid.
        /// </summary>
        private void gridCalibration_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            Int32 limitRPM = Convert.ToInt32(this.nupRPMLimit.Value);

            //Calcula los valores según el tipo de configuración
            //Si la configuración es por RPM Drop, recalcula ratio a partir del RPMDrop, y RPM Limit. En todo caso ratio y rpm drop
            if (this.optDrop.Checked)
            {
                // Runs downward, so row i uses the ratio just written to it by row i+1. Example
                // with limit 8000: a top row with ratio 1.0 and drop 2000 gives 1.3333 for the row
                // below. If that row also has drop 2000, the next row gets 8000 * 1.3333 / 6000 =
                // 1.7777.
                for (int i = this.gridCalibration.RowCount - 1; i >= 3; i--)
                {
                    if (this.gridCalibration.Rows[i].Cells["colDrop"].Value == null || this.gridCalibration.Rows[i].Cells["colDrop"].Value.ToString() == "")
                    {
                        // An empty drop becomes 0, so rpm_drop equals the limit and row i-1 gets
                        // the same ratio as row i. If the limit is 0, it falls back to 1.0.
                        this.gridCalibration.Rows[i].Cells["colDrop"].Value = 0;
                    }
                    Int32 rpm_drop = limitRPM - Convert.ToInt32(this.gridCalibration.Rows[i].Cells["colDrop"].Value);
                    Single ratio = 1.0f;
                    // When the drop reaches or passes the limit, the row shows 0 and row i-1 falls
                    // back to a ratio of 1.0.
                    if (rpm_drop <= 0)
                    {
                        rpm_drop = 0;
                    }
                    else
                    {
                        ratio = ((limitRPM * Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Value)) / rpm_drop);
                    }
                    // colLimit shows the limit minus the drop, held at 0 or above.
                    this.gridCalibration.Rows[i].Cells["colLimit"].Value = rpm_drop;
                    this.gridCalibration.Rows[i - 1].Cells["colRatio"].Value = Math.Round(ratio, 4);
                }
            }
            else
            {
                //Si la configuración es por In/Out o Ratio
                for(int i = 2; i < this.gridCalibration.RowCount; i++)
                {
                    // In Ratio mode this block is skipped, and the typed ratios are used as they
                    // are.
                    if (this.optInOut.Checked)
                    {
                        if (this.gridCalibration.Rows[i].Cells["colIn"].Value == null || this.gridCalibration.Rows[i].Cells["colIn"].Value.ToString() == "")
                        {
                            // An empty In becomes 1, so the ratio below always has a numerator.
                            this.gridCalibration.Rows[i].Cells["colIn"].Value = 1;
                        }
                        // An Out of 0 is forced to 1 so the division below never divides by zero.
                        // Example: In 13 and Out 39 give 0.3333.
                        if (this.gridCalibration.Rows[i].Cells["colOut"].Value == null || this.gridCalibration.Rows[i].Cells["colOut"].Value.ToString() == "" ||
                            Convert.ToByte(this.gridCalibration.Rows[i].Cells["colOut"].Value) == 0)
                        {
                            this.gridCalibration.Rows[i].Cells["colOut"].Value = 1;
                        }

                        Single ratio = Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colIn"].Value) / Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colOut"].Value);
                        this.gridCalibration.Rows[i].Cells["colRatio"].Value = Math.Round(ratio, 4);
                    }
                    //Debe calcular RPM Drop y RPM Limit, debido a que se cambio el ratio (primera marcha no se toma en cuenta)
                    if (i > 2)
                    {
                        // Row 2 is skipped, so its Drop and Limit cells are never written in these
                        // modes.
                        Single rpmDrop = Convert.ToSingle(this.gridCalibration.Rows[i - 1].Cells["colRatio"].Value);
                        // Here rpmDrop holds the previous row's ratio, and a value of 0 or less is
                        // replaced by 1. Example: limit 8000 with ratios 0.75 and 1.0 gives a
                        // limit of 6000 and a drop of 2000. This is the inverse of the drop-mode
                        // formula.
                        Int32 limit = (Int32)(limitRPM * Convert.ToSingle(this.gridCalibration.Rows[i].Cells["colRatio"].Value) / (rpmDrop > 0 ? rpmDrop : 1));
                        // The cast truncates the result. If the current ratio is above the
                        // previous one, the limit exceeds limitRPM. Example: limit 8000, current
                        // 1.0 and previous 0.75 give 10666. The drop is then held at 0 below.
                        Int32 drop = limitRPM - limit;
                        if (drop < 0) drop = 0;
                            this.gridCalibration.Rows[i].Cells["colDrop"].Value = drop;
                           this.gridCalibration.Rows[i].Cells["colLimit"].Value = limit;
                    }
                }
            }

            // During loading the grid is recomputed but nothing is written.
            if(!this._loadingConfig)
            {
                // ChangeConfig ends by calling LoadConfiguration, so the grid is reloaded from the
                // device after each edit.
                this.ChangeConfig();
            }
            this.isCellEditing = false;
        }

        private void cmbGear_SelectedIndexChanged(object sender, EventArgs e)
        { 
            // While loading, a change of the index neither adds rows nor writes config.
            if (!this._loadingConfig)
            {
                // Example: selecting item 6 (index 2) needs 8 rows. Growing from 6 to 8 adds rows
                // 6 and 7, numbered 5 and 6.
                int index = this.cmbGear.SelectedIndex + 6;
                //Agrega las filas que falten
                for (int i = this.gridCalibration.RowCount; i < index; i++)
                {
                    // Rows are only ever added, never removed, so the grid can hold more rows than
                    // cant_gear. ChangeConfig sends only the first cant_gear rows, but the ratio
                    // loops cover every row. A new row at index i is numbered and calibrated i-1,
                    // with In, Out and ratio at 1 and drop and limit at 0.
                    this.gridCalibration.Rows.Add(i - 1, i - 1, 1, 1, 1, 0, 0);
                }
                
                // Recomputes the grid, including the new rows, and writes config. That write
                // stores the new cant_gear.
                this.UpdateParameters(sender, e);
            }
        }

        private void gridCalibration_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Marks that a cell edit has started. CellEndEdit clears the flag.
            this.isCellEditing = true;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the components container when disposing is true and the container exists, then
        /// disposes the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places all controls and wires the handlers. The combo, the RPM limit, the
        /// three mode buttons, the tolerance box and four grid events are wired here. The grid does
        /// not let users add or delete rows, so rows change only from code. colIn, colRatio,
        /// colDrop and colLimit start read-only and colOut does not, until UpdateParameters sets
        /// the mode. The editor length limits are 3 for In and Out, 5 for Calibration and Drop, and
        /// 6 for Ratio.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigRPMGearVumeter));
            this.ctlMainChInfo = new ctlChInfo();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlInputChLink1 = new ctlInputChLink();
            this.cmbGear = new System.Windows.Forms.ComboBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label7 = new System.Windows.Forms.Label();
            this.nupRPMLimit = new System.Windows.Forms.NumericUpDown();
            this.gb1 = new System.Windows.Forms.GroupBox();
            this.lblToleranceUnit = new System.Windows.Forms.Label();
            this.lblValorActual = new System.Windows.Forms.Label();
            this.lbluni = new System.Windows.Forms.Label();
            this.btnGetValue = new System.Windows.Forms.Button();
            this.optRatio = new System.Windows.Forms.RadioButton();
            this.optDrop = new System.Windows.Forms.RadioButton();
            this.optInOut = new System.Windows.Forms.RadioButton();
            this.txtTolerance = new System.Windows.Forms.TextBox();
            this.Label12 = new System.Windows.Forms.Label();
            this.gridCalibration = new System.Windows.Forms.DataGridView();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCalibration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRatio = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDrop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gboxGear = new System.Windows.Forms.GroupBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.gboxRPM = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlMainChInfoRPM = new ctlChInfo();
            this.ctlInputChLinkRPMIn = new ctlInputChLink();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.tlayVumeter = new System.Windows.Forms.TableLayoutPanel();
            this.lable12 = new System.Windows.Forms.Label();
            this.lblVUGear0 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnColorSec1 = new System.Windows.Forms.Button();
            this.nupBand1 = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.btnColorSec2 = new System.Windows.Forms.Button();
            this.nupBand2 = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.btnColorSec3 = new System.Windows.Forms.Button();
            this.nupBand3 = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.btnColorSec4 = new System.Windows.Forms.Button();
            this.nupBand4 = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nupRPMLimit)).BeginInit();
            this.gb1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCalibration)).BeginInit();
            this.gboxGear.SuspendLayout();
            this.gboxRPM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.tlayVumeter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand4)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlMainChInfo
            // 
            this.ctlMainChInfo.AutoSize = true;
            this.ctlMainChInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlMainChInfo.Location = new System.Drawing.Point(8, 19);
            this.ctlMainChInfo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ctlMainChInfo.Name = "ctlMainChInfo";
            this.ctlMainChInfo.Size = new System.Drawing.Size(332, 26);
            this.ctlMainChInfo.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(10, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Canal de Entrada";
            // 
            // ctlInputChLink1
            // 
            this.ctlInputChLink1.AutoSize = true;
            this.ctlInputChLink1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLink1.Location = new System.Drawing.Point(121, 57);
            this.ctlInputChLink1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ctlInputChLink1.Name = "ctlInputChLink1";
            this.ctlInputChLink1.Size = new System.Drawing.Size(146, 25);
            this.ctlInputChLink1.TabIndex = 5;
            // 
            // cmbGear
            // 
            this.cmbGear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGear.FormattingEnabled = true;
            this.cmbGear.Location = new System.Drawing.Point(121, 88);
            this.cmbGear.Name = "cmbGear";
            this.cmbGear.Size = new System.Drawing.Size(70, 21);
            this.cmbGear.TabIndex = 311;
            this.cmbGear.SelectedIndexChanged += new System.EventHandler(this.cmbGear_SelectedIndexChanged);
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label4.Location = new System.Drawing.Point(10, 91);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(55, 13);
            this.Label4.TabIndex = 310;
            this.Label4.Text = "Marchas";
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label7.Location = new System.Drawing.Point(10, 122);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(95, 13);
            this.Label7.TabIndex = 302;
            this.Label7.Text = "Límite de RPM:";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nupRPMLimit
            // 
            this.nupRPMLimit.Location = new System.Drawing.Point(121, 120);
            this.nupRPMLimit.Maximum = new decimal(new int[] {20000,0,0,0});
            this.nupRPMLimit.Name = "nupRPMLimit";
            this.nupRPMLimit.Size = new System.Drawing.Size(70, 20);
            this.nupRPMLimit.TabIndex = 300;
            this.nupRPMLimit.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // gb1
            // 
            this.gb1.Controls.Add(this.lblToleranceUnit);
            this.gb1.Controls.Add(this.lblValorActual);
            this.gb1.Controls.Add(this.lbluni);
            this.gb1.Controls.Add(this.btnGetValue);
            this.gb1.Controls.Add(this.optRatio);
            this.gb1.Controls.Add(this.optDrop);
            this.gb1.Controls.Add(this.optInOut);
            this.gb1.Controls.Add(this.txtTolerance);
            this.gb1.Controls.Add(this.Label12);
            this.gb1.Controls.Add(this.gridCalibration);
            this.gb1.Location = new System.Drawing.Point(392, 12);
            this.gb1.Name = "gb1";
            this.gb1.Size = new System.Drawing.Size(501, 278);
            this.gb1.TabIndex = 312;
            this.gb1.TabStop = false;
            this.gb1.Text = "Gears";
            // 
            // lblToleranceUnit
            // 
            this.lblToleranceUnit.AutoSize = true;
            this.lblToleranceUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblToleranceUnit.Location = new System.Drawing.Point(256, 321);
            this.lblToleranceUnit.Name = "lblToleranceUnit";
            this.lblToleranceUnit.Size = new System.Drawing.Size(23, 13);
            this.lblToleranceUnit.TabIndex = 315;
            this.lblToleranceUnit.Text = "    ";
            // 
            // lblValorActual
            // 
            this.lblValorActual.AutoSize = true;
            this.lblValorActual.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValorActual.Location = new System.Drawing.Point(91, 22);
            this.lblValorActual.Name = "lblValorActual";
            this.lblValorActual.Size = new System.Drawing.Size(0, 13);
            this.lblValorActual.TabIndex = 314;
            // 
            // lbluni
            // 
            this.lbluni.AutoSize = true;
            this.lbluni.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbluni.Location = new System.Drawing.Point(316, 322);
            this.lbluni.Name = "lbluni";
            this.lbluni.Size = new System.Drawing.Size(0, 13);
            this.lbluni.TabIndex = 299;
            // 
            // btnGetValue
            // 
            this.btnGetValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnGetValue.Location = new System.Drawing.Point(6, 16);
            this.btnGetValue.Name = "btnGetValue";
            this.btnGetValue.Size = new System.Drawing.Size(79, 24);
            this.btnGetValue.TabIndex = 298;
            this.btnGetValue.Text = "&Obtener";
            this.btnGetValue.UseVisualStyleBackColor = true;
            this.btnGetValue.Visible = false;
        
            // 
            // optRatio
            // 
            this.optRatio.AutoSize = true;
            this.optRatio.Location = new System.Drawing.Point(351, 18);
            this.optRatio.Name = "optRatio";
            this.optRatio.Size = new System.Drawing.Size(50, 17);
            this.optRatio.TabIndex = 297;
            this.optRatio.TabStop = true;
            this.optRatio.Text = "Ratio";
            this.optRatio.UseVisualStyleBackColor = true;
            this.optRatio.CheckedChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // optDrop
            // 
            this.optDrop.AutoSize = true;
            this.optDrop.Location = new System.Drawing.Point(420, 18);
            this.optDrop.Name = "optDrop";
            this.optDrop.Size = new System.Drawing.Size(75, 17);
            this.optDrop.TabIndex = 296;
            this.optDrop.TabStop = true;
            this.optDrop.Text = "RPM Drop";
            this.optDrop.UseVisualStyleBackColor = true;
            this.optDrop.CheckedChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // optInOut
            // 
            this.optInOut.AutoSize = true;
            this.optInOut.Location = new System.Drawing.Point(273, 18);
            this.optInOut.Name = "optInOut";
            this.optInOut.Size = new System.Drawing.Size(62, 17);
            this.optInOut.TabIndex = 295;
            this.optInOut.TabStop = true;
            this.optInOut.Text = "In / Out";
            this.optInOut.UseVisualStyleBackColor = true;
            this.optInOut.CheckedChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // txtTolerance
            // 
            this.txtTolerance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.txtTolerance.Location = new System.Drawing.Point(176, 252);
            this.txtTolerance.MaxLength = 8;
            this.txtTolerance.Name = "txtTolerance";
            this.txtTolerance.Size = new System.Drawing.Size(74, 20);
            this.txtTolerance.TabIndex = 294;
            this.txtTolerance.TextChanged += new System.EventHandler(this.UpdateTextParams);
            this.txtTolerance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterKeyDecimalNumber);
            // 
            // Label12
            // 
            this.Label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.Label12.AutoSize = true;
            this.Label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label12.Location = new System.Drawing.Point(8, 256);
            this.Label12.Name = "Label12";
            this.Label12.Size = new System.Drawing.Size(163, 13);
            this.Label12.TabIndex = 293;
            this.Label12.Text = "Tolerancia Calibración (+/-)";
            // 
            // gridCalibration
            // 
            this.gridCalibration.AllowUserToAddRows = false;
            this.gridCalibration.AllowUserToDeleteRows = false;
            this.gridCalibration.AllowUserToResizeColumns = false;
            this.gridCalibration.AllowUserToResizeRows = false;
            this.gridCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCalibration.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCalibration.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colCalibration,
            this.colIn,
            this.colOut,
            this.colRatio,
            this.colDrop,
            this.colLimit});
            this.gridCalibration.Location = new System.Drawing.Point(6, 47);
            this.gridCalibration.Name = "gridCalibration";
            this.gridCalibration.RowHeadersVisible = false;
            this.gridCalibration.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridCalibration.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridCalibration.Size = new System.Drawing.Size(489, 201);
            this.gridCalibration.TabIndex = 5;
            this.gridCalibration.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gridCalibration_CellBeginEdit);
            this.gridCalibration.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCalibration_CellEndEdit);
            this.gridCalibration.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridCalibration_CellValidating);
            this.gridCalibration.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.gridCalibration_EditingControlShowing);
            // 
            // colNumber
            // 
            this.colNumber.HeaderText = "N°";
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colNumber.Width = 30;
            // 
            // colCalibration
            // 
            this.colCalibration.HeaderText = "Calibración";
            this.colCalibration.MaxInputLength = 5;
            this.colCalibration.Name = "colCalibration";
            this.colCalibration.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colCalibration.Width = 105;
            // 
            // colIn
            // 
            this.colIn.HeaderText = "In";
            this.colIn.MaxInputLength = 3;
            this.colIn.Name = "colIn";
            this.colIn.ReadOnly = true;
            this.colIn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colIn.Width = 60;
            // 
            // colOut
            // 
            this.colOut.HeaderText = "Out";
            this.colOut.MaxInputLength = 3;
            this.colOut.Name = "colOut";
            this.colOut.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colOut.Width = 60;
            // 
            // colRatio
            // 
            this.colRatio.HeaderText = "Ratio";
            this.colRatio.MaxInputLength = 6;
            this.colRatio.Name = "colRatio";
            this.colRatio.ReadOnly = true;
            this.colRatio.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colRatio.Width = 60;
            // 
            // colDrop
            // 
            this.colDrop.HeaderText = "RPM Drop";
            this.colDrop.MaxInputLength = 5;
            this.colDrop.Name = "colDrop";
            this.colDrop.ReadOnly = true;
            this.colDrop.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colDrop.Width = 90;
            // 
            // colLimit
            // 
            this.colLimit.HeaderText = "RPM Limit";
            this.colLimit.MaxInputLength = 5;
            this.colLimit.Name = "colLimit";
            this.colLimit.ReadOnly = true;
            this.colLimit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colLimit.Width = 80;
            // 
            // gboxGear
            // 
            this.gboxGear.Controls.Add(this.ctlMainChInfo);
            this.gboxGear.Controls.Add(this.label1);
            this.gboxGear.Controls.Add(this.Label7);
            this.gboxGear.Controls.Add(this.nupRPMLimit);
            this.gboxGear.Controls.Add(this.Label4);
            this.gboxGear.Controls.Add(this.cmbGear);
            this.gboxGear.Controls.Add(this.ctlInputChLink1);
            this.gboxGear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gboxGear.Location = new System.Drawing.Point(12, 138);
            this.gboxGear.Name = "gboxGear";
            this.gboxGear.Size = new System.Drawing.Size(344, 152);
            this.gboxGear.TabIndex = 313;
            this.gboxGear.TabStop = false;
            this.gboxGear.Text = "GEAR";
            // 
            // gboxRPM
            // 
            this.gboxRPM.Controls.Add(this.label3);
            this.gboxRPM.Controls.Add(this.numericUpDown1);
            this.gboxRPM.Controls.Add(this.label2);
            this.gboxRPM.Controls.Add(this.ctlMainChInfoRPM);
            this.gboxRPM.Controls.Add(this.ctlInputChLinkRPMIn);
            this.gboxRPM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gboxRPM.Location = new System.Drawing.Point(12, 12);
            this.gboxRPM.Name = "gboxRPM";
            this.gboxRPM.Size = new System.Drawing.Size(344, 120);
            this.gboxRPM.TabIndex = 314;
            this.gboxRPM.TabStop = false;
            this.gboxRPM.Text = "RPM";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(11, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 13);
            this.label2.TabIndex = 357;
            this.label2.Text = "Canal de Entrada";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlMainChInfoRPM
            // 
            this.ctlMainChInfoRPM.AutoSize = true;
            this.ctlMainChInfoRPM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlMainChInfoRPM.Location = new System.Drawing.Point(8, 19);
            this.ctlMainChInfoRPM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ctlMainChInfoRPM.Name = "ctlMainChInfoRPM";
            this.ctlMainChInfoRPM.Size = new System.Drawing.Size(332, 26);
            this.ctlMainChInfoRPM.TabIndex = 356;
            // 
            // ctlInputChLinkRPMIn
            // 
            this.ctlInputChLinkRPMIn.AutoSize = true;
            this.ctlInputChLinkRPMIn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLinkRPMIn.Location = new System.Drawing.Point(124, 59);
            this.ctlInputChLinkRPMIn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ctlInputChLinkRPMIn.Name = "ctlInputChLinkRPMIn";
            this.ctlInputChLinkRPMIn.Size = new System.Drawing.Size(146, 25);
            this.ctlInputChLinkRPMIn.TabIndex = 355;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(11, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 13);
            this.label3.TabIndex = 359;
            this.label3.Text = "Límite de RPM";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(124, 90);
            this.numericUpDown1.Maximum = new decimal(new int[] {20000,0,0,0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(68, 20);
            this.numericUpDown1.TabIndex = 358;
           
            // 
            // tlayVumeter
            // 
            this.tlayVumeter.ColumnCount = 3;
            this.tlayVumeter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlayVumeter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tlayVumeter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlayVumeter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlayVumeter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlayVumeter.Controls.Add(this.lable12, 1, 0);
            this.tlayVumeter.Controls.Add(this.lblVUGear0, 2, 0);
            this.tlayVumeter.Controls.Add(this.label5, 0, 1);
            this.tlayVumeter.Controls.Add(this.btnColorSec1, 1, 1);
            this.tlayVumeter.Controls.Add(this.nupBand1, 2, 1);
            this.tlayVumeter.Controls.Add(this.label9, 0, 2);
            this.tlayVumeter.Controls.Add(this.btnColorSec2, 1, 2);
            this.tlayVumeter.Controls.Add(this.nupBand2, 2, 2);
            this.tlayVumeter.Controls.Add(this.label10, 0, 3);
            this.tlayVumeter.Controls.Add(this.btnColorSec3, 1, 3);
            this.tlayVumeter.Controls.Add(this.nupBand3, 2, 3);
            this.tlayVumeter.Controls.Add(this.label6, 0, 4);
            this.tlayVumeter.Controls.Add(this.btnColorSec4, 1, 4);
            this.tlayVumeter.Controls.Add(this.nupBand4, 2, 4);
            this.tlayVumeter.Location = new System.Drawing.Point(20, 333);
            this.tlayVumeter.Name = "tlayVumeter";
            this.tlayVumeter.RowCount = 5;
            this.tlayVumeter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlayVumeter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlayVumeter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlayVumeter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlayVumeter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlayVumeter.Size = new System.Drawing.Size(156, 100);
            this.tlayVumeter.TabIndex = 315;
            // 
            // lable12
            // 
            this.lable12.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lable12.AutoSize = true;
            this.lable12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))));
            this.lable12.Location = new System.Drawing.Point(56, 0);
            this.lable12.Name = "lable12";
            this.lable12.Size = new System.Drawing.Size(38, 20);
            this.lable12.TabIndex = 301;
            this.lable12.Text = "Gear";
            this.lable12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVUGear0
            // 
            this.lblVUGear0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVUGear0.AutoSize = true;
            this.lblVUGear0.Location = new System.Drawing.Point(100, 3);
            this.lblVUGear0.Name = "lblVUGear0";
            this.lblVUGear0.Size = new System.Drawing.Size(54, 13);
            this.lblVUGear0.TabIndex = 10;
            this.lblVUGear0.Text = "Todas";
            this.lblVUGear0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(3, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Banda 1";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnColorSec1
            // 
            this.btnColorSec1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnColorSec1.BackColor = System.Drawing.Color.White;
            this.btnColorSec1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnColorSec1.Location = new System.Drawing.Point(56, 23);
            this.btnColorSec1.Name = "btnColorSec1";
            this.btnColorSec1.Size = new System.Drawing.Size(38, 14);
            this.btnColorSec1.TabIndex = 286;
            this.btnColorSec1.UseVisualStyleBackColor = false;
            // 
            // nupBand1
            // 
            this.nupBand1.Location = new System.Drawing.Point(100, 23);
            this.nupBand1.Maximum = new decimal(new int[] {20000,0,0,0});
            this.nupBand1.Name = "nupBand1";
            this.nupBand1.Size = new System.Drawing.Size(54, 20);
            this.nupBand1.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(3, 43);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 13);
            this.label9.TabIndex = 8;
            this.label9.Text = "Banda 2";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnColorSec2
            // 
            this.btnColorSec2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnColorSec2.BackColor = System.Drawing.Color.White;
            this.btnColorSec2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnColorSec2.Location = new System.Drawing.Point(56, 43);
            this.btnColorSec2.Name = "btnColorSec2";
            this.btnColorSec2.Size = new System.Drawing.Size(38, 14);
            this.btnColorSec2.TabIndex = 289;
            this.btnColorSec2.UseVisualStyleBackColor = false;
            // 
            // nupBand2
            // 
            this.nupBand2.Location = new System.Drawing.Point(100, 43);
            this.nupBand2.Maximum = new decimal(new int[] {20000,0,0,0});
            this.nupBand2.Name = "nupBand2";
            this.nupBand2.Size = new System.Drawing.Size(54, 20);
            this.nupBand2.TabIndex = 11;
            // 
            // label10
            // 
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 63);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(47, 13);
            this.label10.TabIndex = 9;
            this.label10.Text = "Banda 3";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnColorSec3
            // 
            this.btnColorSec3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnColorSec3.BackColor = System.Drawing.Color.White;
            this.btnColorSec3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnColorSec3.Location = new System.Drawing.Point(56, 63);
            this.btnColorSec3.Name = "btnColorSec3";
            this.btnColorSec3.Size = new System.Drawing.Size(38, 14);
            this.btnColorSec3.TabIndex = 292;
            this.btnColorSec3.UseVisualStyleBackColor = false;
            // 
            // nupBand3
            // 
            this.nupBand3.Location = new System.Drawing.Point(100, 63);
            this.nupBand3.Maximum = new decimal(new int[] {20000,0,0,0});
            this.nupBand3.Name = "nupBand3";
            this.nupBand3.Size = new System.Drawing.Size(54, 20);
            this.nupBand3.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(3, 83);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 13);
            this.label6.TabIndex = 302;
            this.label6.Text = "Banda 4";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnColorSec4
            // 
            this.btnColorSec4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnColorSec4.BackColor = System.Drawing.Color.White;
            this.btnColorSec4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnColorSec4.Location = new System.Drawing.Point(56, 83);
            this.btnColorSec4.Name = "btnColorSec4";
            this.btnColorSec4.Size = new System.Drawing.Size(38, 14);
            this.btnColorSec4.TabIndex = 295;
            this.btnColorSec4.UseVisualStyleBackColor = false;
            // 
            // nupBand4
            // 
            this.nupBand4.Location = new System.Drawing.Point(100, 83);
            this.nupBand4.Maximum = new decimal(new int[] {20000,0,0,0});
            this.nupBand4.Name = "nupBand4";
            this.nupBand4.Size = new System.Drawing.Size(54, 20);
            this.nupBand4.TabIndex = 13;
            // 
            // frmConfigRPMGear
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(905, 449);
            this.Controls.Add(this.tlayVumeter);
            this.Controls.Add(this.gboxRPM);
            this.Controls.Add(this.gb1);
            this.Controls.Add(this.gboxGear);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigRPMGear";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RPM - Gear";
            ((System.ComponentModel.ISupportInitialize)(this.nupRPMLimit)).EndInit();
            this.gb1.ResumeLayout(false);
            this.gb1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCalibration)).EndInit();
            this.gboxGear.ResumeLayout(false);
            this.gboxGear.PerformLayout();
            this.gboxRPM.ResumeLayout(false);
            this.gboxRPM.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.tlayVumeter.ResumeLayout(false);
            this.tlayVumeter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupBand4)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
                
    }
}
