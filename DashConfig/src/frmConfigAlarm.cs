/*
 * Edits an alarm channel's configuration in a form that pairs a grid of activation and
 * deactivation thresholds with a ZedGraph plot of them. LoadConfiguration copies the CHAlarm held
 * by ctlMainCh into the combo, the checkbox and the grid. ChangeConfig goes the other way: it
 * rebuilds the CHAlarm from the form, hands it to ctlMainCh, then reloads so the grid shows the
 * compacted, sorted result. Grid rows come in pairs, an even activation row followed by an odd
 * deactivation row of one item, and the handlers use that parity to tell them apart. Cell edits,
 * clicks, the combo and the checkbox all lead into ChangeConfig, and UpdatePlot draws its points
 * from the grid cells.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZedGraph;
using Taldavo;

namespace DashConfig
{
    public partial class frmConfigAlarm : ChildForm
    {
        /// <summary>
        /// Links the three channel pickers and both diagnostic controls to one device. The input
        /// and reference pickers start with an empty channel id and get their real ids in
        /// LoadConfiguration. The loading flag is raised before InitializeComponent, which attaches
        /// the combo and checkbox handlers, and it is lowered only at the end of LoadConfiguration.
        /// </summary>
        public frmConfigAlarm(ref ptcNG dev, string chId)
        {
            _loadingConfig = true;
            // -1 means there is no grid cell to restore; LoadConfiguration restores the current
            // cell only when both values are set.
            currentRow = currentColumn = -1;

            InitializeComponent();

            LinkDevice(ref dev);

            ctlMainCh.LinkDeviceAndCh(ref dev, chId);
            // Edits in any of the three channel controls go to ChangeConfig, so the whole CHAlarm
            // is rebuilt from the form whichever part changed.
            ctlMainCh.ChConfigurationChanged += ChangeConfig;
            ctlMainCh.ChListConfigurationChanged += ListLoadConfiguracion;

            ctlChInput.LinkDeviceAndCh(ref dev, "");
            ctlChInput.ChConfigurationChanged += ChangeConfig;
            ctlChInput.ChannelSelected += ctlChInput_ChannelSelected;

            ctlChRef.LinkDeviceAndCh(ref dev, "");
            ctlChRef.ChConfigurationChanged += ChangeConfig;
            ctlChRef.ChannelSelected += CtlChRef_ChannelSelected;

            // Both diagnostic controls share the device and differ only by the flag passed here;
            // LoadConfiguration points both at the main channel again each time it runs.
            ctlDiagChActiv.LinkDeviceAndCh(ref dev, true);
            ctlDiagChDeactiv.LinkDeviceAndCh(ref dev, false);

            Utils.LoadAlarmsCombo(_dev, cmbType);

            // The graph only displays data: it is disabled so it takes no mouse input, and
            // UpdatePlot refreshes it from the grid.
            zgcGraph.Enabled = false;
        }

        /// <summary>
        /// Keeps the reference column header and the X axis title in step with the unit of the
        /// chosen reference channel. OK shows the new unit and Abort clears it to "()", and both
        /// then call ChangeConfig. Any other result changes nothing and skips ChangeConfig.
        /// </summary>
        private void CtlChRef_ChannelSelected(DialogResult result)
        {
            if (result == DialogResult.OK)
            {
                gridCalib.Columns["colRefValue"].HeaderText = "Ref (" + ctlChRef.chInfo.unidad + ")";
                zgcGraph.GraphPane.XAxis.Title.Text = "Referencia (" + ctlChRef.chInfo.unidad + ")";
                zgcGraph.Refresh();
                ChangeConfig();
            }
            else if (result == DialogResult.Abort)
            {
                gridCalib.Columns["colRefValue"].HeaderText = "Ref ()";
                zgcGraph.GraphPane.XAxis.Title.Text = "Referencia ()";
                zgcGraph.Refresh();
                ChangeConfig();
            }
        }

        /// <summary>
        /// Does for the input channel what CtlChRef_ChannelSelected does for the reference; here
        /// the unit labels the input column and the Y axis.
        /// </summary>
        private void ctlChInput_ChannelSelected(DialogResult result)
        {
            if (result == DialogResult.OK)
            {
                gridCalib.Columns["colInput"].HeaderText = "Entrada (" + ctlChInput.chInfo.unidad + ")";
                zgcGraph.GraphPane.YAxis.Title.Text = "Entrada (" + ctlChInput.chInfo.unidad + ")";
                zgcGraph.Refresh();
                ChangeConfig();
            }
            else if (result == DialogResult.Abort)
            {
                gridCalib.Columns["colInput"].HeaderText = "Entrada ()";
                zgcGraph.GraphPane.YAxis.Title.Text = "Entrada ()";
                zgcGraph.Refresh();
                ChangeConfig();
            }
        }

        /// <summary>
        /// Copies the stored CHAlarm into the form. Writing cells, the combo selection and the
        /// checkbox raises the same events that user edits raise, so the four loading flags stay
        /// raised until all the writes are done and are lowered together at the end.
        /// </summary>
        public override void LoadConfiguration()
        {
            _loadingConfig = ctlMainCh.loadingConfig = ctlChInput.loadingConfig = ctlChRef.loadingConfig = true;

            ctlDiagChActiv.RefreshParentCh(ctlMainCh.chId);
            ctlDiagChDeactiv.RefreshParentCh(ctlMainCh.chId);
            Utils.LoadAlarmsCombo(_dev, cmbType);
            ctlMainCh.RefreshChData();

            // The cast throws InvalidCastException if chConfig does not hold a CHAlarm.
            Taldavo.ptcBConfig.CHAlarm calib = (Taldavo.ptcBConfig.CHAlarm)ctlMainCh.chConfig;
            ctlChInput.RefreshChData(calib.ch_input);
            
            // The reference picker and the grid become usable only once an input channel is set.
            // The check runs after RefreshChData has applied ch_input.
            ctlChRef.Enabled = gridCalib.Enabled = ctlChInput.chId != "";
            ctlChRef.RefreshChData(calib.ch_ref);

            // Combo ids are matched against the low three bits of type only, because ChangeConfig
            // ORs flag bits on top of the id. For example, a type of 13 (binary 1101) selects the
            // item with id 5. With no match, the previous selection stays.
            for (int i = 0; i < cmbType.Items.Count; i++)
            {
                if (((Utils.ItemBIdName)cmbType.Items[i]).id == (calib.type & 7))
                {
                    cmbType.SelectedIndex = i;
                    break;
                }
            }

            chkInterpolation.Checked = (calib.type & (byte)ptcBConfig.eAlarmType.interpolate_active_limits) != 0;

            // Without a reference channel the grid has one row pair and hides the reference
            // columns. With one, it shows five pairs together with the reference and comparison
            // columns.
            gridCalib.Columns["colRefValue"].Visible = false;
            gridCalib.Columns["colCompare"].Visible = false;

            gridCalib.Columns["colRefValue"].HeaderText = "Ref (" + ctlChRef.chInfo.unidad + ")";
            gridCalib.Columns["colInput"].HeaderText = "Entrada (" + ctlChInput.chInfo.unidad + ")";
            gridCalib.Rows.Clear();
            if (calib.ch_ref == "")
            {
                gridCalib.Rows.Add(2);

                // Only as many items can be shown as there are row pairs, so nitems is capped at 1
                // here and at 5 below; the cap looks at the length of the items array.
                if (calib.items?.Length > 1)
                    calib.nitems = 1;
            }
            else
            {
                gridCalib.Columns["colRefValue"].Visible = true;
                gridCalib.Columns["colCompare"].Visible = true;
                gridCalib.Rows.Add(10);

                if (calib.items?.Length > 5)
                    calib.nitems = 5;
            }

            // Shared by both loops below; it holds whichever item was read last.
            ptcBConfig.CHAlarmItem item = new ptcBConfig.CHAlarmItem();
            // This first pass gives every pair default cells. Pairs beyond nitems then show
            // disabled actions and comparison signs that ChangeConfig and UpdatePlot can read
            // without meeting null cells.
            for (int i = 0; i < gridCalib.Rows.Count; i += 2)
            {
                int activeRow = i, deactiveRow = i + 1;

                // Only the even activation row carries the reference sign. Odd rows leave
                // colCompare empty, and that also makes CellClick ignore them.
                if ((calib.type & (byte)ptcBConfig.eAlarmType.ref_is_max) > 0)
                    gridCalib.Rows[activeRow].Cells["colCompare"].Value = ">";
                else
                    gridCalib.Rows[activeRow].Cells["colCompare"].Value = "<";

                // Because i steps by 2, (i & 1) is 0 on each pass. So when nitems is above 0 every
                // pair takes its activation sign from items[0]; otherwise it uses the fresh item.
                if ((i & 1) == 0 && calib.nitems > 0)
                    item = calib.items[0];
                else if ((i & 1) != 0 && calib.nitems > 1)
                    item = calib.items[1];

                if ((item.mode & (byte)ptcBConfig.eAlarmItemMode.compare_active_is_max) > 0)
                    gridCalib.Rows[activeRow].Cells["colActionCompare"].Value = ">";
                else
                    gridCalib.Rows[activeRow].Cells["colActionCompare"].Value = "<";

                gridCalib.Rows[activeRow].Cells["colAction"].Value = noActiveText;
                // The deactivation row's comparison defaults to ">" whatever the item holds.
                gridCalib.Rows[deactiveRow].Cells["colActionCompare"].Value = ">";
                gridCalib.Rows[deactiveRow].Cells["colAction"].Value = noDeactiveText;
            }

            // This second pass overwrites the first nitems pairs with stored values. Item i fills
            // rows 2i and 2i+1, so item 2 lands in rows 4 and 5.
            for (int i = 0; i < calib.nitems; i++)
            {
                int activeRow = 2 * i, deactiveRow = 2 * i + 1;

                if ((calib.type & (byte)ptcBConfig.eAlarmType.ref_is_max) > 0)
                    gridCalib.Rows[activeRow].Cells["colCompare"].Value = ">";
                else
                    gridCalib.Rows[activeRow].Cells["colCompare"].Value = "<";

                item = calib.items[i];

                gridCalib.Rows[activeRow].Cells["colRefValue"].Value = item.vref;

                // Each mode bit maps to one cell: the enable bits choose the action text and the
                // is_max bits choose ">" over "<". Values and times are written even when their
                // action is disabled.
                if ((item.mode & (byte)ptcBConfig.eAlarmItemMode.compare_active_enable) > 0)
                    gridCalib.Rows[activeRow].Cells["colAction"].Value = activeText;
                else
                    gridCalib.Rows[activeRow].Cells["colAction"].Value = noActiveText;

                if ((item.mode & (byte)ptcBConfig.eAlarmItemMode.compare_active_is_max) > 0)
                    gridCalib.Rows[activeRow].Cells["colActionCompare"].Value = ">";
                else
                    gridCalib.Rows[activeRow].Cells["colActionCompare"].Value = "<";

                gridCalib.Rows[activeRow].Cells["colInput"].Value = item.vcomp_act;

                gridCalib.Rows[activeRow].Cells["colTime"].Value = item.tcomp_act;

                if ((item.mode & (byte)ptcBConfig.eAlarmItemMode.comapre_deactive_enable) > 0)
                    gridCalib.Rows[deactiveRow].Cells["colAction"].Value = deactiveText;
                else
                    gridCalib.Rows[deactiveRow].Cells["colAction"].Value = noDeactiveText;

                if ((item.mode & (byte)ptcBConfig.eAlarmItemMode.compare_deactive_is_max) > 0)
                    gridCalib.Rows[deactiveRow].Cells["colActionCompare"].Value = ">";
                else
                    gridCalib.Rows[deactiveRow].Cells["colActionCompare"].Value = "<";

                gridCalib.Rows[deactiveRow].Cells["colInput"].Value = item.vcomp_deact;

                gridCalib.Rows[deactiveRow].Cells["colTime"].Value = item.tcomp_deact;
            }

            // Restores the cell that was current before ChangeConfig started this reload. It is
            // skipped when that row no longer exists, for example when the grid shrank from 10
            // rows to 2 after the reference channel was removed, or when its column is hidden.
            if (currentRow != -1 && currentColumn != -1 && currentRow < gridCalib.Rows.Count && gridCalib.Columns[currentColumn].Visible)
                gridCalib.CurrentCell = gridCalib.Rows[currentRow].Cells[currentColumn];

            // The plot is rebuilt after the grid is filled, because UpdatePlot reads its points
            // from the grid cells.
            InitializePlot(ctlChInput.chInfo.unidad, ctlChRef.chInfo.unidad);
            UpdatePlot();

            _loadingConfig = ctlMainCh.loadingConfig = ctlChInput.loadingConfig = ctlChRef.loadingConfig = false;

        }

        /// <summary>
        /// Points the main control at the new channel first, so LoadConfiguration reads that
        /// channel's CHAlarm.
        /// </summary>
        public override void ChangeChannel(string ch_id)
        {
            ctlMainCh.ChangeChannel(ch_id);
            LoadConfiguration();
        }

        /// <summary>
        /// When the base call allows a change, rebuilds the CHAlarm from the form, stores it and
        /// reloads, then returns true. When the base call refuses, returns false and changes
        /// nothing.
        /// </summary>
        protected override bool ChangeConfig()
        {
            if (base.ChangeConfig())
            {
                //--------------- Cargar nueva configuración -----------------
                Taldavo.ptcBConfig.CHAlarm calib = ((Taldavo.ptcBConfig.CHAlarm)ctlMainCh.chConfig);
                calib.ch_input = ctlChInput.chId;
                calib.ch_ref = ctlChRef.chId;
                // type is built from scratch: the combo id fills the low bits and the flags are
                // ORed on, so any flag bit the form does not set is dropped.
                calib.type = ((Utils.ItemBIdName)cmbType.SelectedItem).id;
                calib.type |= (byte)(chkInterpolation.Checked ? (byte)ptcBConfig.eAlarmType.interpolate_active_limits : 0);

                // Row 0 stands for the reference sign of every pair, since CellClick writes the
                // same sign into every even row. LoadConfiguration's first pass fills this cell,
                // so it can be read without a null check.
                if (gridCalib.Rows[0].Cells["colCompare"].Value.ToString() == ">")
                    calib.type |= (byte)ptcBConfig.eAlarmType.ref_is_max;

                calib.nitems = 0;
                calib.items = new Taldavo.ptcBConfig.CHAlarmItem[0];
                // A pair becomes an item when either of its rows is enabled; pairs with both rows
                // disabled are dropped. After the reload the remaining items move up into the
                // first pairs: with only pair 2 enabled, nitems becomes 1 and the item shows in
                // rows 0 and 1.
                for (int i = 0; i < gridCalib.Rows.Count; i += 2)
                {
                    int activeRow = i, deactiveRow = i + 1;

                    if (gridCalib.Rows[activeRow].Cells["colAction"].Value.ToString() == activeText
                        ||
                        gridCalib.Rows[deactiveRow].Cells["colAction"].Value.ToString() == deactiveText)
                    {
                        // vref is always read from the activation row, even when only deactivation
                        // is enabled.
                        Taldavo.ptcBConfig.CHAlarmItem item = new ptcBConfig.CHAlarmItem();

                        // Referencía
                        if (gridCalib.Rows[activeRow].Cells["colRefValue"].Value != null)
                            item.vref = Convert.ToSingle(gridCalib.Rows[activeRow].Cells["colRefValue"].Value);
                        else item.vref = 0;

                        // The fields of a disabled side keep the new item's initial values, so
                        // values typed into a disabled row are not stored.
                        if (gridCalib.Rows[activeRow].Cells["colAction"].Value.ToString() == activeText)
                        {
                            item.mode |= (byte)ptcBConfig.eAlarmItemMode.compare_active_enable;

                            if (gridCalib.Rows[activeRow].Cells["colActionCompare"].Value?.ToString() == ">")
                                item.mode |= (byte)ptcBConfig.eAlarmItemMode.compare_active_is_max;

                            if (gridCalib.Rows[activeRow].Cells["colInput"].Value != null)
                                item.vcomp_act = Convert.ToSingle(gridCalib.Rows[activeRow].Cells["colInput"].Value);
                            else item.vcomp_act = 0;

                            // CellValidating rejects typed times that do not parse as UInt16,
                            // which keeps this conversion within 0 to 65535.
                            if (gridCalib.Rows[activeRow].Cells["colTime"].Value != null)
                                item.tcomp_act = Convert.ToUInt16(gridCalib.Rows[activeRow].Cells["colTime"].Value);
                            else item.tcomp_act = 0;
                        }

                        if (gridCalib.Rows[deactiveRow].Cells["colAction"].Value.ToString() == deactiveText)
                        {
                            item.mode |= (byte)ptcBConfig.eAlarmItemMode.comapre_deactive_enable;

                            if (gridCalib.Rows[deactiveRow].Cells["colActionCompare"].Value?.ToString() == ">")
                                item.mode |= (byte)ptcBConfig.eAlarmItemMode.compare_deactive_is_max;

                            if (gridCalib.Rows[deactiveRow].Cells["colInput"].Value != null)
                                item.vcomp_deact = Convert.ToSingle(gridCalib.Rows[deactiveRow].Cells["colInput"].Value);
                            else item.vcomp_deact = 0;

                            if (gridCalib.Rows[deactiveRow].Cells["colTime"].Value != null)
                                item.tcomp_deact = Convert.ToUInt16(gridCalib.Rows[deactiveRow].Cells["colTime"].Value);
                            else item.tcomp_deact = 0;
                        }

                        // The array grows by one for each accepted pair, which keeps nitems equal
                        // to items.Length.
                        calib.nitems++;
                        Array.Resize(ref calib.items, (int)calib.nitems);
                        calib.items[calib.items.Length-1] = item;
                    }
                }

                // Sorts by vref in descending order, then reverses to ascending unless ref_is_max
                // is set. For vref values 3, 1, 2 the order becomes 3, 2, 1 with the flag, or 1,
                // 2, 3 without it. Items with equal vref keep no fixed order, because Array.Sort
                // is not stable.
                Array.Sort(calib.items, (x, y) => { return y.vref.CompareTo(x.vref); });

                if ((calib.type & (byte)ptcBConfig.eAlarmType.ref_is_max) == 0)
                    Array.Reverse(calib.items);

                // The rebuilt config is handed over before the reload, and the reload reads it
                // back through chConfig.
                ctlMainCh.ChangeConfiguration(calib);
                // LoadConfiguration clears and rebuilds the rows, so the current cell is recorded
                // here and restored at the end of the reload. A typed value is committed while the
                // grid is still moving its current cell (Enter, Tab), so then the reload waits for
                // the move to end.
                Action reload = () =>
                {
                    // CurrentCell is read when the reload runs, so a deferred reload records the
                    // cell the grid moved to.
                    currentRow = gridCalib.CurrentCell.RowIndex;
                    currentColumn = gridCalib.CurrentCell.ColumnIndex;
                    LoadConfiguration();
                };
                if (gridCalib.IsCurrentCellInEditMode)
                    BeginInvoke(reload);
                else
                    reload();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Resets the pane's titles, fonts, grids and backgrounds and attaches the two curves
        /// again. The curves are bound to activePoints and deactivePoints, which UpdatePlot clears
        /// and refills in place, so new data shows up without adding the curves again.
        /// </summary>
        void InitializePlot(string inputUnit, string refUnit)
        {
            // get a reference to the GraphPane
            GraphPane pane = zgcGraph.GraphPane;

            pane.Title.Text = "";
            pane.YAxis.Title.Text = "Entrada (" + inputUnit + ")";
            pane.XAxis.Title.Text = "Referencia (" + refUnit + ")";

            pane.Title.FontSpec.Size = 14;
            pane.XAxis.Title.FontSpec.Size = 12;
            pane.YAxis.Title.FontSpec.Size = 12;
            pane.XAxis.Scale.FontSpec.Size = 12;
            pane.YAxis.Scale.FontSpec.Size = 12;

            // With no grace, the X axis ends at the data; UpdatePlot adds its own padding.
            pane.XAxis.Scale.MaxGrace = 0;
            pane.XAxis.Scale.MinGrace = 0;

            pane.XAxis.Scale.MaxAuto = true;
            pane.XAxis.Scale.MinAuto = true;

            pane.XAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.IsVisible = true;
            
            // CurveList is cleared before the curves are added, so repeated loads keep exactly two
            // curves.
            pane.CurveList.Clear();
            activePoints.Clear();
            deactivePoints.Clear();
            // Line.Fill shades each curve. UpdatePlot closes each curve into a band, so the
            // shading falls on the side chosen in colActionCompare.
            pane.AddCurve("Activación", activePoints, Color.Red, SymbolType.Circle).Line.Fill = new Fill(Color.Red);
            pane.AddCurve("Desactivación", deactivePoints, Color.Green, SymbolType.Circle).Line.Fill = new Fill(Color.Green);

            pane.Chart.Fill = new Fill(Color.White, Color.White, 0.0f);
            pane.Fill = new Fill(Color.White, Color.White, 0.0f);

            // AxisChange recomputes the scales after the pane changes and before the redraw.
            zgcGraph.AxisChange();
            zgcGraph.Refresh();
        }

        /// <summary>
        /// Redraws both curves from the grid cells. Activation rows feed the red curve and
        /// deactivation rows the green one, each as (reference, input) points. Each curve is then
        /// extended and closed into a band, and the axes are fitted to all the points.
        /// </summary>
        void UpdatePlot()
        {
            Taldavo.ptcBConfig.CHAlarm calib = ((Taldavo.ptcBConfig.CHAlarm)ctlMainCh.chConfig);
            activePoints.Clear();
            deactivePoints.Clear();
            string state;
            PointPairList curve;
            // refValue lives outside the loop, so a deactivation row reuses the reference read
            // last from an activation row. Without a reference channel it stays 0, and every point
            // read from the grid sits at X = 0.
            float refValue = 0;
            for (int i = 0; i < gridCalib.Rows.Count; i++)
            {
                float compareValue = 0;

                int row = i;
                // With ref_is_max, the pairs are walked from last to first while activation still
                // comes before deactivation inside each pair. For 10 rows, i = 0, 1, 2, 3 map to
                // rows 8, 9, 6, 7, and i = 8, 9 map to rows 0, 1. With 2 rows the mapping leaves
                // every row in place.
                if ((calib.type & (byte)ptcBConfig.eAlarmType.ref_is_max) != 0)
                {
                    if ((i & 1) == 0)
                        row = gridCalib.Rows.Count - i - 2;
                    else
                        row = gridCalib.Rows.Count - i;
                }

                if ((row & 1) == 0)
                {
                    state = activeText;
                    curve = activePoints;
                }
                else
                {
                    state = deactiveText;
                    curve = deactivePoints;
                }

                // A row whose action is disabled adds no point and leaves refValue unchanged.
                if (gridCalib.Rows[row].Cells["colAction"].Value.ToString() == state)
                {
                    if (ctlChRef.chId != "" && (row & 1) == 0 && gridCalib.Rows[row].Cells["colRefValue"].Value != null)
                        refValue = Convert.ToSingle(gridCalib.Rows[row].Cells["colRefValue"].Value);

                    if (gridCalib.Rows[row].Cells["colInput"].Value != null)
                        compareValue = Convert.ToSingle(gridCalib.Rows[row].Cells["colInput"].Value);

                    // Without interpolation, a corner point goes in before each new point, so the
                    // line becomes a staircase. Without ref_is_max, after (1,10) a new (3,20) adds
                    // (1,20) and then (3,20). With ref_is_max, after (3,20) a new (1,10) adds
                    // (1,20) and then (1,10).
                    if (curve.Count > 0 && (calib.type & (byte)ptcBConfig.eAlarmType.interpolate_active_limits) == 0)
                    {
                        if ((calib.type & (byte)ptcBConfig.eAlarmType.ref_is_max) == 0)
                        {
                            curve.Add(curve[curve.Count - 1].X, compareValue);
                        }
                        else
                        {
                            curve.Add(refValue, curve[curve.Count - 1].Y);
                        }
                    }

                    curve.Add(refValue, compareValue);
                }
            }

            // Only costado 0 and 1 run: 0 closes the activation curve and 1 the deactivation
            // curve. Each uses the sign in its own row of the first pair, and CellClick keeps that
            // sign equal across all rows of the same parity.
            for (int costado = 0; costado < gridCalib.Rows.Count; costado++)
            {
                if (costado > 1)
                    // hay ambos costados
                    break;
                // activo x=0->costado derecho | x=1-> costado izquierdo
                if ((costado & 1) == 0)
                    curve = activePoints;
                else
                    curve = deactivePoints;

                if (curve.Count > 0)
                {
                    // A single point is widened into a level segment 10 units to the right, so the
                    // fill has some width. Exactly two points are left as they are.
                    if (curve.Count == 1)
                    {
                        // unico punto hacer el vecino X=10 al lado derecho..
                        curve.Add(curve[0].X + 10, curve[0].Y);
                    }
                    // por las moscas, si es interpolativo hago solo 02, sino hago todos
                    else if ((calib.type & (byte)ptcBConfig.eAlarmType.interpolate_active_limits) == 0 && curve.Count > 2)
                    {
                        // Si solo tengo dos puntos no lo hago(se ve pariendo :o). Sino segun el multiple del valor de la curva
                        // que determina max y min extremos (antes y ultimo) calcularo cual es el incremento para hacer
                        // 2X y +-Y, siendo esto hasta el proximo punto. Asi queda bonito.
                        double xincrement = (curve[curve.Count - 1].X - curve[0].X) / (curve.Count);
                        // Only X is extended; with yincrement at 0 the added point is level with
                        // its neighbour. For X from 0 to 8 over 5 points, xincrement is 8 / 5 =
                        // 1.6. With ref_is_max a point is appended at X = 9.6; without it, one is
                        // inserted at X = -1.6.
                        double yincrement = 0;
                        //es positivo maxima a la derecha, hago max.x + inc y max.y +inc
                        if ((calib.type & (byte)ptcBConfig.eAlarmType.ref_is_max) != 0)
                        {
                            curve.Add(curve[curve.Count - 1].X + xincrement, curve[curve.Count - 1].Y + yincrement);
                        }
                        //es negativo maxima a la izquierda, hago min.x - inc y min.y -inc
                        else
                        {
                            curve.Insert(0, curve[0].X - xincrement, curve[0].Y - yincrement);
                        }
                    }

                    // Start and end are taken after the extension, so the closing edge spans the
                    // whole curve.
                    PointPair ppStart = curve[0];
                    PointPair ppEnd = curve[curve.Count - 1];
                    double vrefmax = -10000;
                    double vrefmin = 10000;
                    for (int i = 0; i < curve.Count; i++)
                    {
                        if (curve[i].Y < vrefmin) vrefmin = curve[i].Y;
                        if (curve[i].Y > vrefmax) vrefmax = curve[i].Y;
                    }

                    // The band closes 5 units below the lowest Y for "<" and 5 units above the
                    // highest Y otherwise. For Y values 10 and 20 with "<", the points (endX, 5)
                    // and (startX, 5) are appended, leading back to the start edge.
                    if (gridCalib.Rows[costado].Cells["colActionCompare"].Value.ToString() == "<")
                    {
                        curve.Add(ppEnd.X, vrefmin - 5);
                        curve.Add(ppStart.X, vrefmin - 5);
                    }
                    else
                    {
                        curve.Add(ppEnd.X, vrefmax + 5);
                        curve.Add(ppStart.X, vrefmax + 5);
                    }
                }
            }

            // The axis limits fit both curves, closing points included, so Y runs exactly from the
            // bottom of the lowest band to the top of the highest.
            GraphPane ap = zgcGraph.GraphPane;

            double minx = 10000;
            double maxx = -10000;
            double miny = 10000;
            double maxy = -10000;
            for (int i = 0; i < activePoints.Count; i++)
            {
                if (activePoints[i].X < minx) minx = activePoints[i].X;
                if (activePoints[i].X > maxx) maxx = activePoints[i].X;
                if (activePoints[i].Y < miny) miny = activePoints[i].Y;
                if (activePoints[i].Y > maxy) maxy = activePoints[i].Y;
            }

            for (int i = 0; i < deactivePoints.Count; i++)
            {
                if (deactivePoints[i].X < minx) minx = deactivePoints[i].X;
                if (deactivePoints[i].X > maxx) maxx = deactivePoints[i].X;
                if (deactivePoints[i].Y < miny) miny = deactivePoints[i].Y;
                if (deactivePoints[i].Y > maxy) maxy = deactivePoints[i].Y;
            }

            ap.YAxis.Scale.Min = miny;
            ap.YAxis.Scale.Max = maxy;

            // Without interpolation, X gets 2% padding on each side, so 0 to 10 becomes -0.2 to
            // 10.2. With interpolation, X keeps its exact span.
            if ((calib.type & (byte)ptcBConfig.eAlarmType.interpolate_active_limits) == 0)
            {
                double rango = (maxx - minx) * 0.02;
                minx -= rango; maxx += rango;
            }
            ap.XAxis.Scale.Min = minx;
            ap.XAxis.Scale.Max = maxx;
            zgcGraph.AxisChange();
            zgcGraph.Refresh();
            this.Refresh();
        }

        /// <summary>
        /// Runs for every committed cell value, including values written by LoadConfiguration and
        /// CellClick. Action cells are recoloured: red for activate, green for deactivate, black
        /// for the no-action texts. Data cells and comparison cells lead to ChangeConfig.
        /// </summary>
        private void gridCalib_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            string val = gridCalib.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString();
            if (val == null) return;

            string colName = gridCalib.Columns[e.ColumnIndex].Name;
            if (colName == "colAction")
            {
                DataGridViewCellStyle cs = gridCalib.Rows[e.RowIndex].Cells[e.ColumnIndex].Style;
                if (val == activeText)
                    cs.ForeColor = Color.Red;
                else if (val == deactiveText)
                    cs.ForeColor = Color.Green;
                else
                    cs.ForeColor = Color.Black;
                gridCalib.Rows[e.RowIndex].Cells[e.ColumnIndex].Style = cs;
                ChangeConfig();
                return;
            }
            else if (colName == "colCompare")
            {
                // CellClick writes the new sign into the even rows in ascending order, and the
                // last even row is Count - 2 (row 8 of 10, or row 0 of 2). So the config is
                // rebuilt once, after all those rows hold the same sign.
                if (e.RowIndex == gridCalib.Rows.Count - 2)
                {
                    ChangeConfig();
                    return;
                }   
            }
            else if (colName == "colInput" ||
                colName == "colRefValue" ||
                colName == "colTime" ||
                colName == "colActionCompare")
            {
                ChangeConfig();
            }
        }

        /// <summary>
        /// Blank text is accepted, so a cell can be cleared. Any other text must parse as UInt16
        /// for times or as float for values; otherwise Cancel keeps the cell in edit mode.
        /// </summary>
        private void gridCalib_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex < 0) return;

            string colName = gridCalib.Columns[e.ColumnIndex].Name;
            if (colName == "colTime")
            {
                if (Convert.ToString(e.FormattedValue) == "") return;
                UInt16 val = 0;
                if (!UInt16.TryParse(Convert.ToString(e.FormattedValue), out val))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (colName == "colInput" || colName == "colRefValue")
            {
                if (Convert.ToString(e.FormattedValue) == "") return;
                float val = 0;
                if (!float.TryParse(Convert.ToString(e.FormattedValue), out val))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// The editor control can be reused from cell to cell, so all three key filters are
        /// detached before the one for the current cell is attached; detaching a filter that is not
        /// attached does nothing. Times accept natural numbers and values accept decimals. The
        /// reference cell of a deactivation row takes no keys, because ChangeConfig reads vref only
        /// from the activation row.
        /// </summary>
        private void gridCalib_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control.GetType() == typeof(DataGridViewTextBoxEditingControl))
            {
                DataGridViewTextBoxEditingControl cell = (DataGridViewTextBoxEditingControl)e.Control;
                cell.KeyPress -= Utils.filterKeyNaturalNumber;
                cell.KeyPress -= Utils.filterKeyDecimalNumber;
                cell.KeyPress -= Utils.filterKeyNone;
                int colindex = gridCalib.CurrentCell.ColumnIndex;
                int rowindex = gridCalib.CurrentCell.RowIndex;
                if (colindex >= 0)
                {
                    if (gridCalib.Columns[colindex].Name == "colTime")
                    {
                        cell.KeyPress += Utils.filterKeyNaturalNumber;
                    }
                    else
                    {
                        // Para permitir el "activo" se necesita una referencia                                
                        if (gridCalib.Columns[colindex].Name == "colRefValue" && (rowindex & 1) != 0)
                        {
                            cell.KeyPress += Utils.filterKeyNone;
                        }
                        else cell.KeyPress += Utils.filterKeyDecimalNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new alarm type first, then runs ListLoadConfiguracion, which the main channel
        /// control's list event also calls.
        /// </summary>
        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeConfig();
            ListLoadConfiguracion();
        }

        /// <summary>
        /// ChangeConfig rewrites the interpolate flag and reloads, and the reload redraws the plot
        /// in the new style.
        /// </summary>
        private void chkInterpolation_CheckedChanged(object sender, EventArgs e)
        {
            ChangeConfig();
        }

        /// <summary>
        /// Toggles the read-only marker cells on a click. The sign columns copy the new sign into
        /// all rows of the same kind, while an action cell toggles only its own row. Each write
        /// raises CellValueChanged, which decides whether to call ChangeConfig.
        /// </summary>
        private void gridCalib_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || gridCalib.Rows.Count < 2) return;
            if (e.RowIndex < 0) return;

            string val = gridCalib.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString();
            // Empty cells are ignored; this covers colCompare on odd rows, which is never filled.
            if (val == null) return;

            if (gridCalib.Columns[e.ColumnIndex].Name == "colCompare")
            {
                val = val == ">" ? "<" : ">" ;
                for (int i = 0; i < gridCalib.Rows.Count; i += 2)
                    gridCalib.Rows[i].Cells[e.ColumnIndex].Value = val;
            }
            else if (gridCalib.Columns[e.ColumnIndex].Name == "colActionCompare")
            {
                val = val == ">" ? "<" : ">";
                // Starts at row 1 for a deactivation row and at row 0 for an activation row, then
                // steps by 2. Clicking row 3, for example, updates rows 1, 3, 5, 7 and 9.
                for (int i = ((e.RowIndex & 1) != 0) ? 1 : 0; i < gridCalib.Rows.Count; i += 2)
                    gridCalib.Rows[i].Cells[e.ColumnIndex].Value = val;
            }
            else if (gridCalib.Columns[e.ColumnIndex].Name == "colAction")
            {
                // Even rows switch between activate and no-activate, odd rows between deactivate
                // and no-deactivate.
                if ((e.RowIndex & 1) == 0)
                    gridCalib.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = (val == activeText) ? noActiveText : activeText ;
                else
                    gridCalib.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = (val == deactiveText) ? noDeactiveText : deactiveText;
            }
        }
    }
}
