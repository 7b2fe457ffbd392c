/*
 * Edits a gear channel's configuration on a device: the input channel, the gear count, a
 * calibration tolerance, the rev limit and a per-gear calibration grid. In the grid, ratio, drop
 * and limit can be entered in one of three modes. LoadConfiguration reads the device into the
 * controls with _loadingConfig set, so the handlers it triggers recompute the grid but do not
 * save. Otherwise a finished cell edit, a mode or limit change, a gear-count change, the tolerance
 * box or the Set button ends in ChangeConfig. ChangeConfig copies the grid back into the gear
 * settings, sends them and the rev limit to the device, and reloads. The flags _loadingConfig,
 * _savingConfig and isCellEditing keep these calls from saving half-loaded values or rebuilding
 * the grid inside its own edit event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Taldavo;




namespace DashConfig
{
    public partial class frmConfigGear : ChildForm
    {
        /// <summary>
        /// Set by CellBeginEdit and cleared at the end of CellEndEdit. LoadConfiguration reads it
        /// to decide whether the grid can be rebuilt now or must wait for a one-shot timer.
        /// </summary>
        private bool isCellEditing;

        public frmConfigGear(ref ptcNG dev)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call.

            LinkDevice(ref dev);

            // Adds five items, 4 to 8. The stored gear count is the selected index plus 6, so item
            // 4 at index 0 stores 6 rows, and each item is two less than the row count it stores.
            for (System.Int32 i = 4; i < 9; i++)
            {
                cmbGear.Items.Add(i);
            }

            // Binds the main info control to channel "Y00". Its configuration events either save
            // through ChangeConfig or call ListLoadConfiguracion.
            ctlMainChInfo.LinkDeviceAndCh(ref dev, "Y00");
            ctlMainChInfo.ChConfigurationChanged += ChangeConfig;
            ctlMainChInfo.ChListConfigurationChanged += ListLoadConfiguracion;

            // The input link starts with no channel. LoadConfiguration later points it at the
            // gear's stored ch_in.
            ctlInputChLink1.LinkDeviceAndCh(ref dev, "");
            ctlInputChLink1.ChConfigurationChanged += ChangeConfig;
            ctlInputChLink1.ChannelSelected += CtlInputChLink1_ChannelSelected;

            // The flag stops the CheckedChanged chain (UpdateParameters, then CellEndEdit) from
            // saving before any configuration is loaded.
            this._loadingConfig = true;
            // Drop is the starting entry mode, so colDrop is the editable column until another
            // option is picked. The grid is still empty here, so the recompute loops do nothing.
            optDrop.Checked = true;
            this._loadingConfig = false;

        }

        /// <summary>
        /// OK copies the input channel's unit to the gear channel, and Abort clears it. In both
        /// cases the list is reloaded and the configuration reapplied.
        /// </summary>
        private void CtlInputChLink1_ChannelSelected(DialogResult result)
        {
            // Any other result changes neither the unit nor the configuration.
            if (result == DialogResult.OK)
            {
                this._dev.SetUnityCH(ctlMainChInfo.chId, ctlInputChLink1.chInfo.unidad);
                this.ListLoadConfiguracion();
                this.ChangeConfig();
            }
            else if (result == DialogResult.Abort)
            {
                this._dev.SetUnityCH(ctlMainChInfo.chId, "");
                this.ListLoadConfiguracion();
                this.ChangeConfig();
            }
        }

        /// <summary>
        /// Points the main info control at another channel, then rereads everything from it.
        /// </summary>
        public override void ChangeChannel(string ch_id)
        {
            ctlMainChInfo.ChangeChannel(ch_id);
            LoadConfiguration();
        }

        public override void LoadConfiguration()
        {
            // Skipped while a save is in progress. ChangeConfig clears _savingConfig before
            // calling this.
            if (_savingConfig) return;
            // Read first: the nupRPMLimit change below clears it through CellEndEdit.
            bool editing = isCellEditing;
            // All three flags are raised together, so the form and both controls know a load is
            // running while the controls are filled.
            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLink1.loadingConfig = true;

            ctlMainChInfo.RefreshChData();
            // The channel's config must be a CHSystem whose config is a CHSystem_Gear, or the
            // casts throw.
            var gear = (ptcBConfig.CHSystem_Gear)((ptcBConfig.CHSystem)ctlMainChInfo.chConfig).config;
            ctlInputChLink1.RefreshChData(gear.ch_in);
            lblToleranceUnit.Text = ctlInputChLink1.chInfo.unidad;
            // Setting the index raises SelectedIndexChanged, which does nothing while loading.
            // cant_gear must lie between 6 and 10 for the index to exist; for example, 8 gears
            // selects index 2, the item 6.
            cmbGear.SelectedIndex = gear.cant_gear - 6;
            LoadTolerance(txtTolerance, gear.v_tolerance);

            object rpm = null;
            // The rev limit is read from the RPM channel's value_ref1, not from the gear config,
            // and ChangeConfig sends it separately through UpdateRPMLimit.
            _dev.GetConfigCH(ptcBConfig.ID_CH_RPM, ref rpm);
            // The control accepts only 0 to 20000, as set in the designer. A changed value raises
            // ValueChanged, which runs UpdateParameters and CellEndEdit on the old grid rows
            // without saving.
            nupRPMLimit.Value = Convert.ToInt32(((ptcBConfig.CHSpecial)rpm).value_ref1);

            // A reload from a cell edit runs inside CellEndEdit, where the grid cannot drop its
            // rows, so the grid waits for the timer.
            if (editing)
            {
                // A Windows Forms timer ticks on the UI thread after the current handler has
                // returned (the default interval is 100 ms), so the rebuild happens once the edit
                // event is over.
                Timer tmrOnce = new Timer();
                tmrOnce.Tick += tmrOnce_Tick;
                tmrOnce.Start();
            }
            else
                UpdateCalibrationGrid();

            _loadingConfig = ctlMainChInfo.loadingConfig = ctlInputChLink1.loadingConfig = false;
        }

        /// <summary>
        /// Rebuilds the grid from the device's stored gear config, using the rev limit currently in
        /// nupRPMLimit.
        /// </summary>
        private void UpdateCalibrationGrid()
        {
            FillCalibrationGrid(_dev, ctlMainChInfo.chId, gridCalibration, Convert.ToInt32(nupRPMLimit.Value));
        }

        /// <summary>
        /// Fills a gear calibration grid (RPM-Gear screens) from the gear channel: one row per
        /// gear (the first two are reverse and neutral), with drop and limit worked out from the
        /// ratios as CellEndEdit does in the Ratio mode.
        /// </summary>
        internal static void FillCalibrationGrid(ptcNG dev, string chId, DataGridView grid, int rpmLimit)
        {
            object cnf = null;
            dev.GetConfigCH(chId, ref cnf);
            var gear = (ptcBConfig.CHSystem_Gear)((ptcBConfig.CHSystem)cnf).config;

            // Clearing drops every row, including extra rows appended for a larger gear count, so
            // the grid ends with exactly cant_gear rows. gear.gears must hold at least that many
            // items.
            grid.Rows.Clear();
            for (int i = 0; i < gear.cant_gear; i++)
            {
                ptcBConfig.CHSystem_GearItem item = gear.gears[i];
                int limit = 0, drop = 0;
                // Limit and drop stay 0 for rows 0 to 2. From row 3 on, rpmLimit 8000 and ratio
                // 1.2 after 1.5 give limit 6400 and drop 1600. A previous ratio of 0 or less
                // counts as 1.
                if (i > 2)
                {
                    float prevRatio = gear.gears[i - 1].ratio;
                    limit = (int)(rpmLimit * item.ratio / (prevRatio > 0 ? prevRatio : 1));
                    drop = Math.Max(rpmLimit - limit, 0);
                }
                // Values are added in the grid's column order: Number, Calibration, In, Out,
                // Ratio, Drop, Limit.
                grid.Rows.Add(item.number, item.value, item.vin, item.vout, Math.Round(item.ratio, 4), drop, limit);
            }
        }

        /// <summary>
        /// The text is set only when it does not already read as the value, so a reload while
        /// typing (e.g. "0.") leaves the text alone.
        /// </summary>
        internal static void LoadTolerance(TextBox txt, float value)
        {
            float shown;
            // Text that does not parse, an empty box included, is always replaced.
            if (!float.TryParse(txt.Text, out shown) || shown != value)
                txt.Text = value.ToString();
        }

        /// <summary>
        /// Shows the live value of the gear input channel, which btnSetValue copies into the grid.
        /// </summary>
        public override void UpdateChannelsValue()
        {
            float value;
            string unit, type;
            // When the read fails, the label keeps its last text. Unit and type are not used.
            if (_dev.GetValueCH(ctlInputChLink1.chId, out value, out unit, out type))
                lblGearValue.Text = value.ToString();
        }

        /// <summary>
        /// One-shot timer: it is stopped first so the grid refresh runs once, then disposed.
        /// </summary>
        private void tmrOnce_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)(sender)).Stop();
            UpdateCalibrationGrid();
            ((System.Windows.Forms.Timer)(sender)).Dispose();
        }

        protected override bool ChangeConfig()
        {
            // Nothing is written unless the base check passes; in that case the method returns
            // false.
            if (base.ChangeConfig())
            {
                // The edits go into the configuration held by the main info control and are handed
                // back to it through ChangeConfiguration below.
                var track = (ptcBConfig.CHSystem)(ctlMainChInfo.chConfig);
                var gear = (ptcBConfig.CHSystem_Gear)(track.config);
                // The channel chosen in the input link becomes the gear's source channel.
                gear.ch_in = ctlInputChLink1.chId;
                // The gear count is the combo index plus 6, so index 0 stores 6 gears. The loops
                // below need at least that many grid rows.
                gear.cant_gear = Convert.ToByte(cmbGear.SelectedIndex + 6);
                float fTolerance;
                // Text that does not parse keeps the previous tolerance.
                if (float.TryParse(txtTolerance.Text, out fTolerance))
                    gear.v_tolerance = fTolerance;

                for (int i = 0; i < gear.cant_gear; i++)
                {
                    // Tag holds a working copy of each ratio. The drop recomputation below and the
                    // stored gear.ratio read Tag and leave the displayed Value alone.
                    gridCalibration.Rows[i].Cells["colRatio"].Tag = gridCalibration.Rows[i].Cells["colRatio"].Value;
                }

                if (optDrop.Checked)
                {
                    // With a limit of 0, every nTemp below is 0 or less, so no Tag changes.
                    int nMax = Convert.ToInt32(nupRPMLimit.Value);
                    // Walks up from the last row because each row's ratio is built from the row
                    // below it, which is already recomputed. The last row's ratio is the anchor.
                    // Row i-1 gets max * ratio[i] / (max - drop[i]), e.g. 10000 * 1.0 / (10000 -
                    // 2000) = 1.25.
                    for (int i = gridCalibration.RowCount - 1; i >= 3; i--)
                    {

                        int nTemp = nMax - Convert.ToInt32(gridCalibration.Rows[i].Cells["colDrop"].Value);
                        // When the drop is at or above the limit, row i-1 keeps the ratio copied
                        // into its Tag, while CellEndEdit shows 1 there.
                        if (nTemp > 0)
                        {
                            float nTempRatio = nMax * Convert.ToSingle(gridCalibration.Rows[i].Cells["colRatio"].Tag) / nTemp;
                            gridCalibration.Rows[i - 1].Cells["colRatio"].Tag = nTempRatio;
                        }

                    }
                }

                for (int i = 0; i < gear.cant_gear; i++)
                {
                    // Numbers and calibration values are taken from every row, reverse and neutral
                    // included.
                    gear.gears[i].number = Convert.ToInt32(gridCalibration.Rows[i].Cells["colNumber"].Value);
                    gear.gears[i].value = Convert.ToSingle(gridCalibration.Rows[i].Cells["colCalibration"].Value);
                    // The first two rows always store In, Out and Ratio as 1. Only rows from index
                    // 2 take grid values.
                    if (i < 2)
                    {
                        gear.gears[i].vin = 1;
                        gear.gears[i].vout = 1;
                        gear.gears[i].ratio = 1;
                    }
                    else
                    {
                        // Convert.ToByte throws above 255, and CellValidating keeps In and Out
                        // inside that range.
                        gear.gears[i].vin = Convert.ToByte(gridCalibration.Rows[i].Cells["colIn"].Value);
                        gear.gears[i].vout = Convert.ToByte(gridCalibration.Rows[i].Cells["colOut"].Value);
                        gear.gears[i].ratio = Convert.ToSingle(gridCalibration.Rows[i].Cells["colRatio"].Tag);
                    }
                }

                // The edited gear settings are put back into track, which is what
                // ChangeConfiguration receives.
                track.config = gear;

                ctlMainChInfo.ChangeConfiguration(track);

                // The rev limit is sent to the device separately from the channel configuration.
                this._dev.UpdateRPMLimit(Convert.ToSingle(nupRPMLimit.Value));

                _savingConfig = false;

                // The reload shows what is now stored. When a cell edit started this save,
                // isCellEditing is still set, so the timer rebuilds the grid instead of this call.
                this.LoadConfiguration();

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Handles CheckedChanged of all three option buttons and ValueChanged of nupRPMLimit.
        /// Switching options raises CheckedChanged on both the old and the new button, so this runs
        /// twice per switch. colCalibration is never locked, so calibration stays editable in every
        /// mode.
        /// </summary>
        private void UpdateParameters(Object sender, EventArgs e)
        {
            // Every column is locked first, then only the columns of the chosen entry mode are
            // opened. Dividers of width 3 frame the editable group.
            gridCalibration.Columns["colIn"].ReadOnly = true;
            gridCalibration.Columns["colIn"].DividerWidth = 0;
            gridCalibration.Columns["colOut"].ReadOnly = true;
            gridCalibration.Columns["colOut"].DividerWidth = 0;
            gridCalibration.Columns["colRatio"].ReadOnly = true;
            gridCalibration.Columns["colRatio"].DividerWidth = 0;
            gridCalibration.Columns["colDrop"].ReadOnly = true;
            gridCalibration.Columns["colDrop"].DividerWidth = 0;
            gridCalibration.Columns["colLimit"].ReadOnly = true;
            gridCalibration.Columns["colLimit"].DividerWidth = 0;
            gridCalibration.Columns["colCalibration"].DividerWidth = 0;


            if (optInOut.Checked)
            {
                gridCalibration.Columns["colIn"].ReadOnly = false;
                gridCalibration.Columns["colOut"].ReadOnly = false;
                gridCalibration.Columns["colCalibration"].DividerWidth = 3;
                gridCalibration.Columns["colOut"].DividerWidth = 3;
            }
            else if (optRatio.Checked)
            {
                gridCalibration.Columns["colRatio"].ReadOnly = false;
                gridCalibration.Columns["colOut"].DividerWidth = 3;
                gridCalibration.Columns["colRatio"].DividerWidth = 3;
            }
            else
            {
                gridCalibration.Columns["colDrop"].ReadOnly = false;
                gridCalibration.Columns["colRatio"].DividerWidth = 3;
                gridCalibration.Columns["colDrop"].DividerWidth = 3;
            }
            // Recomputes the derived columns for the new mode or rev limit. The handler does not
            // use its arguments.
            gridCalibration_CellEndEdit(null, null);
        }

        /// <summary>
        /// KeyPress filter for the tolerance box, passed on to the shared Utils filter.
        /// </summary>
        private void filterKeyDecimalNumber(Object sender, KeyPressEventArgs e)
        {
            Utils.filterKeyDecimalNumber(sender, e);
        }

        private void UpdateTextParams(Object sender, EventArgs e)
        {
            // Text set by LoadTolerance during a load is ignored here.
            if (!_loadingConfig)
            {
                TextBox txt = (TextBox)sender;
                // Only non-empty, valid decimal text is applied, so an emptied box leaves the
                // stored tolerance unchanged.
                if (Utils.validateDecimalChanged(txt.Text) && txt.Text != "")
                    ChangeConfig();
            }
        }

        private void gridCalibration_CellValidating(Object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Number and Limit match none of the branches, so their edits are never cancelled.
            if (
                gridCalibration.Columns[e.ColumnIndex].Name == "colCalibration" ||
                gridCalibration.Columns[e.ColumnIndex].Name == "colRatio"
                )
            {
                float result = 0;
                // Empty text is accepted. Otherwise Calibration and Ratio must parse as float, In
                // and Out as byte (0-255), and Drop as UInt16 (0-65535). Cancelling keeps the cell
                // in edit mode.
                if (Convert.ToString(e.FormattedValue) == "")
                    return;
                if (!float.TryParse(Convert.ToString(e.FormattedValue), out result))
                {
                    e.Cancel = true;
                }
            }
            else if (
                gridCalibration.Columns[e.ColumnIndex].Name == "colIn" ||
                gridCalibration.Columns[e.ColumnIndex].Name == "colOut"
                )
            {
                byte result = 0;
                if (Convert.ToString(e.FormattedValue) == "")
                    return;
                if (!byte.TryParse(Convert.ToString(e.FormattedValue), out result))
                {
                    e.Cancel = true;
                }
            }
            else if (
                gridCalibration.Columns[e.ColumnIndex].Name == "colDrop"
                )
            {
                UInt16 result = 0;
                if (Convert.ToString(e.FormattedValue) == "")
                    return;
                if (!UInt16.TryParse(Convert.ToString(e.FormattedValue), out result))
                {
                    e.Cancel = true;
                }
            }
        }

        private void gridCalibration_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            Type tp = e.Control.GetType();
            // Only text box editors get a filter, and every grid column is a text box column.
            if (tp.Equals(typeof(DataGridViewTextBoxEditingControl)))
            {
                DataGridViewTextBoxEditingControl tb = (DataGridViewTextBoxEditingControl)e.Control;
                // The event carries no cell, so the column is read from CurrentCell. Calibration
                // and Ratio take decimals, and In, Out and Drop get the natural-number filter.
                if (gridCalibration.Columns[gridCalibration.CurrentCell.ColumnIndex].Name == "colCalibration" ||
                    gridCalibration.Columns[gridCalibration.CurrentCell.ColumnIndex].Name == "colRatio")
                {
                    // The editing control is reused between cells, so both filters are removed
                    // before one is added. Otherwise handlers would stack up, or the other
                    // column's filter would stay attached.
                    tb.KeyPress -= Utils.filterKeyNaturalNumber;
                    tb.KeyPress -= Utils.filterKeyDecimalNumber;
                    tb.KeyPress += Utils.filterKeyDecimalNumber;
                }
                else
                {
                    tb.KeyPress -= Utils.filterKeyDecimalNumber;
                    tb.KeyPress -= Utils.filterKeyNaturalNumber;
                    tb.KeyPress += Utils.filterKeyNaturalNumber;
                }
            }
        }

        /// <summary>
        /// Recomputes the derived columns for the current mode, then saves unless a load is
        /// running. UpdateParameters calls it with null arguments, so it reads neither sender nor
        /// e.
        /// </summary>
        private void gridCalibration_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            int nMaxGear = Convert.ToInt32(nupRPMLimit.Value);
            if (optDrop.Checked)
            {
                // This is the same bottom-up chain as in ChangeConfig, but on the displayed
                // values, rounded to 4 places. Limit = max - drop. When the drop reaches or passes
                // max, the limit shows 0 and the row above gets ratio 1.
                for (int i = gridCalibration.RowCount - 1; i >= 3; i--)
                {
                    // An emptied drop counts as 0 and is written back into the cell.
                    if (gridCalibration.Rows[i].Cells["colDrop"].Value == null || gridCalibration.Rows[i].Cells["colDrop"].Value.ToString() == "")
                        gridCalibration.Rows[i].Cells["colDrop"].Value = 0;

                    int nTemp = nMaxGear - Convert.ToInt32(gridCalibration.Rows[i].Cells["colDrop"].Value);
                    float nTempRatio = 1;

                    //Este caso ocurre cuando se alcanza el maximo rpm en esa marcha, el calculo anterior da 0 o negativo
                    if (nTemp <= 0)
                    {
                        nTemp = 0;
                    }
                    else
                    {
                        // For example, max 8000, drop 1600 and ratio 1.2 give limit 6400 and ratio
                        // 8000 * 1.2 / 6400 = 1.5 for the row above. Row 3 sets row 2's ratio, and
                        // rows 0 and 1 are never written.
                        nTempRatio = nMaxGear * Convert.ToSingle(gridCalibration.Rows[i].Cells["colRatio"].Value) / nTemp;
                    }

                    gridCalibration.Rows[i].Cells["colLimit"].Value = nTemp;
                    gridCalibration.Rows[i - 1].Cells["colRatio"].Value = Math.Round(nTempRatio, 4);

                }

            }
            else
            {
                // Ratio and In/Out modes run the inverse: limit = max * ratio[i] / ratio[i-1] and
                // drop = max - limit, e.g. 10000 * 1.0 / 1.25 = 8000, drop 2000. Rows 0 and 1 are
                // skipped, and row 2 only gets its ratio.
                for (int i = 2; i < gridCalibration.RowCount; i++)
                {
                    if (optInOut.Checked)
                    {
                        // Empty In becomes 1, and empty or zero Out becomes 1, so the division
                        // below never divides by zero.
                        if (gridCalibration.Rows[i].Cells["colIn"].Value == null || gridCalibration.Rows[i].Cells["colIn"].Value.ToString() == "")
                            gridCalibration.Rows[i].Cells["colIn"].Value = 1;

                        if (gridCalibration.Rows[i].Cells["colOut"].Value == null || gridCalibration.Rows[i].Cells["colOut"].Value.ToString() == "" ||
                            Convert.ToByte(gridCalibration.Rows[i].Cells["colOut"].Value) == 0)
                            gridCalibration.Rows[i].Cells["colOut"].Value = 1;

                        // For example, In 13 and Out 40 give ratio 0.325. Row 2 is computed here
                        // too, so it feeds row 3's limit.
                        float nTempRatio = Convert.ToSingle(gridCalibration.Rows[i].Cells["colIn"].Value) / Convert.ToSingle(gridCalibration.Rows[i].Cells["colOut"].Value);
                        gridCalibration.Rows[i].Cells["colRatio"].Value = Math.Round(nTempRatio, 4);
                    }
                    if (i > 2)
                    {

                        float nPrevRatio = Convert.ToSingle(gridCalibration.Rows[i - 1].Cells["colRatio"].Value);
                        // A previous ratio of zero or less is treated as 1 to keep the division
                        // defined.
                        int nTemp = (int)(nMaxGear * Convert.ToSingle(gridCalibration.Rows[i].Cells["colRatio"].Value) / (nPrevRatio > 0 ? nPrevRatio : 1));

                        int nDrop = nMaxGear - nTemp;
                        // The drop is clamped at 0 when this gear's ratio is higher than the
                        // previous one, since the limit then exceeds max.
                        if (nDrop < 0) nDrop = 0;

                        gridCalibration.Rows[i].Cells["colDrop"].Value = nDrop;
                        gridCalibration.Rows[i].Cells["colLimit"].Value = nTemp;
                    }

                }
            }

            // While loading, edits only refresh the grid. Otherwise each finished edit is applied
            // at once.
            if (!_loadingConfig)
            {
                ChangeConfig();
            }

            // Cleared only after ChangeConfig, so the reload inside it still sees the edit and
            // leaves the grid rebuild to the timer.
            isCellEditing = false;
        }

        private void cmbGear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_loadingConfig)
            {
                // The same mapping as ChangeConfig: the selected index plus 6 rows.
                int nCantMin = cmbGear.SelectedIndex + 6;

                // Rows are only appended up to the selected count and are never removed. A new row
                // at index i gets number and calibration i - 1, In, Out and Ratio 1, and Drop and
                // Limit 0.
                for (int i = gridCalibration.RowCount; i < nCantMin; i++)
                {
                    // For example, with 6 rows and index 2 selected, rows 6 and 7 are added with
                    // numbers 5 and 6.
                    gridCalibration.Rows.Add(i - 1, i - 1, 1, 1, 1, 0, 0);
                }

                // No load is running, so this recomputes and saves. The reload after saving
                // rebuilds the grid with Rows.Clear, which also drops rows beyond the new count.
                UpdateParameters(sender, e);

            }

        }

        private void gridCalibration_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // LoadConfiguration reads this to defer the grid rebuild while the edit is running.
            isCellEditing = true;
        }

        private void btnSetValue_Click(object sender, EventArgs e)
        {
            // Writes the live input value shown in lblGearValue into the grid's Calibration column
            // through the Utils helper, then saves at once.
            Utils.SetGridViewCellValue(gridCalibration, "colCalibration", lblGearValue.Text);
            ChangeConfig();
        }
        #region  Windows Form Designer generated code 
        /// <summary>
        /// Disposes the designer's component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows and edits the gear channel itself. Its chConfig holds the CHSystem being edited.
        /// </summary>
        private ctlChInfo ctlMainChInfo;
        private Label label1;
        /// <summary>
        /// Selects the channel the gear reads from. Its chId becomes gear.ch_in.
        /// </summary>
        private ctlInputChLink ctlInputChLink1;
        internal ComboBox cmbGear;
        internal Label Label4;
        internal Label Label7;
        /// <summary>
        /// The rev limit behind every drop and limit figure, from 0 to 20000.
        /// </summary>
        internal NumericUpDown nupRPMLimit;
        internal GroupBox gb1;
        internal Label lblValorActual;
        internal Label lbluni;
        internal Button btnSetValue;
        internal RadioButton optRatio;
        internal RadioButton optDrop;
        internal RadioButton optInOut;
        internal TextBox txtTolerance;
        internal Label Label12;
        /// <summary>
        /// Seven text columns. FillCalibrationGrid and cmbGear_SelectedIndexChanged add rows in
        /// this column order.
        /// </summary>
        internal DataGridView gridCalibration;
        private DataGridViewTextBoxColumn colNumber;
        private DataGridViewTextBoxColumn colCalibration;
        private DataGridViewTextBoxColumn colIn;
        private DataGridViewTextBoxColumn colOut;
        private DataGridViewTextBoxColumn colRatio;
        private DataGridViewTextBoxColumn colDrop;
        private DataGridViewTextBoxColumn colLimit;
        internal Label lblToleranceUnit;
        private Label lblGearValue;
        private Label label2;

        /// <summary>
        /// Builds the controls and wires their events. The three option buttons and nupRPMLimit go
        /// to UpdateParameters, the tolerance box goes to UpdateTextParams and the decimal filter,
        /// and the grid's begin-edit, end-edit, validating and editor events go to this form's
        /// handlers. Users cannot add or delete grid rows.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigGear));
            this.ctlMainChInfo = new DashConfig.ctlChInfo();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlInputChLink1 = new DashConfig.ctlInputChLink();
            this.cmbGear = new System.Windows.Forms.ComboBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label7 = new System.Windows.Forms.Label();
            this.nupRPMLimit = new System.Windows.Forms.NumericUpDown();
            this.gb1 = new System.Windows.Forms.GroupBox();
            this.lblToleranceUnit = new System.Windows.Forms.Label();
            this.lblValorActual = new System.Windows.Forms.Label();
            this.lbluni = new System.Windows.Forms.Label();
            this.btnSetValue = new System.Windows.Forms.Button();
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
            this.label2 = new System.Windows.Forms.Label();
            this.lblGearValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nupRPMLimit)).BeginInit();
            this.gb1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCalibration)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlMainChInfo
            // 
            this.ctlMainChInfo.AutoSize = true;
            this.ctlMainChInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlMainChInfo.Location = new System.Drawing.Point(9, 12);
            this.ctlMainChInfo.Name = "ctlMainChInfo";
            this.ctlMainChInfo.Size = new System.Drawing.Size(285, 26);
            this.ctlMainChInfo.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Canal de Entrada";
            // 
            // ctlInputChLink1
            // 
            this.ctlInputChLink1.AutoSize = true;
            this.ctlInputChLink1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ctlInputChLink1.Location = new System.Drawing.Point(123, 68);
            this.ctlInputChLink1.Name = "ctlInputChLink1";
            this.ctlInputChLink1.Size = new System.Drawing.Size(125, 25);
            this.ctlInputChLink1.TabIndex = 5;
            // 
            // cmbGear
            // 
            this.cmbGear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGear.FormattingEnabled = true;
            this.cmbGear.Location = new System.Drawing.Point(123, 99);
            this.cmbGear.Name = "cmbGear";
            this.cmbGear.Size = new System.Drawing.Size(70, 21);
            this.cmbGear.TabIndex = 311;
            this.cmbGear.SelectedIndexChanged += new System.EventHandler(this.cmbGear_SelectedIndexChanged);
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label4.Location = new System.Drawing.Point(12, 102);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(55, 13);
            this.Label4.TabIndex = 310;
            this.Label4.Text = "Marchas";
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label7.Location = new System.Drawing.Point(12, 128);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(95, 13);
            this.Label7.TabIndex = 302;
            this.Label7.Text = "Límite de RPM:";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nupRPMLimit
            // 
            this.nupRPMLimit.Location = new System.Drawing.Point(123, 126);
            this.nupRPMLimit.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.nupRPMLimit.Name = "nupRPMLimit";
            this.nupRPMLimit.Size = new System.Drawing.Size(70, 20);
            this.nupRPMLimit.TabIndex = 300;
            this.nupRPMLimit.ValueChanged += new System.EventHandler(this.UpdateParameters);
            // 
            // gb1
            // 
            this.gb1.Controls.Add(this.lblGearValue);
            this.gb1.Controls.Add(this.label2);
            this.gb1.Controls.Add(this.lblToleranceUnit);
            this.gb1.Controls.Add(this.lblValorActual);
            this.gb1.Controls.Add(this.lbluni);
            this.gb1.Controls.Add(this.btnSetValue);
            this.gb1.Controls.Add(this.optRatio);
            this.gb1.Controls.Add(this.optDrop);
            this.gb1.Controls.Add(this.optInOut);
            this.gb1.Controls.Add(this.txtTolerance);
            this.gb1.Controls.Add(this.Label12);
            this.gb1.Controls.Add(this.gridCalibration);
            this.gb1.Location = new System.Drawing.Point(314, 12);
            this.gb1.Name = "gb1";
            this.gb1.Size = new System.Drawing.Size(501, 344);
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
            // btnSetValue
            // 
            this.btnSetValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSetValue.Location = new System.Drawing.Point(135, 14);
            this.btnSetValue.Name = "btnSetValue";
            this.btnSetValue.Size = new System.Drawing.Size(79, 24);
            this.btnSetValue.TabIndex = 298;
            this.btnSetValue.Text = "Establecer";
            this.btnSetValue.UseVisualStyleBackColor = true;
            this.btnSetValue.Click += new System.EventHandler(this.btnSetValue_Click);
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
            this.txtTolerance.Location = new System.Drawing.Point(176, 318);
            this.txtTolerance.MaxLength = 8;
            this.txtTolerance.Name = "txtTolerance";
            this.txtTolerance.Size = new System.Drawing.Size(74, 20);
            this.txtTolerance.TabIndex = 294;
            this.txtTolerance.TextChanged += new System.EventHandler(this.UpdateTextParams);
            this.txtTolerance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.filterKeyDecimalNumber);
            // 
            // Label12
            // 
            this.Label12.AutoSize = true;
            this.Label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label12.Location = new System.Drawing.Point(8, 322);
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
            this.gridCalibration.Size = new System.Drawing.Size(489, 267);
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
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 313;
            this.label2.Text = "Valor:";
            // 
            // lblGearValue
            // 
            this.lblGearValue.AutoSize = true;
            this.lblGearValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblGearValue.Location = new System.Drawing.Point(54, 20);
            this.lblGearValue.Name = "lblGearValue";
            this.lblGearValue.Size = new System.Drawing.Size(16, 13);
            this.lblGearValue.TabIndex = 316;
            this.lblGearValue.Text = "...";
            // 
            // frmConfigGear
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(826, 366);
            this.Controls.Add(this.gb1);
            this.Controls.Add(this.Label7);
            this.Controls.Add(this.nupRPMLimit);
            this.Controls.Add(this.ctlMainChInfo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ctlInputChLink1);
            this.Controls.Add(this.cmbGear);
            this.Controls.Add(this.Label4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigGear";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gear";
            ((System.ComponentModel.ISupportInitialize)(this.nupRPMLimit)).EndInit();
            this.gb1.ResumeLayout(false);
            this.gb1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCalibration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
