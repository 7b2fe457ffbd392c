/*
 * Exercises the gear, rpm-gear, control and lambda forms. Tests write a gear, rpm or lambda
 * configuration into ng, open the form on the UI thread, and check its controls and calibration
 * grid through reflection. Most then make an edit and send the configuration through SaveNewLoad
 * before reading it back. SetGears gives the gear tests one shared set of rows and ratios and an
 * 8000 rpm limit, from which the grid's limit and drop columns are worked out. One test attaches
 * the device to read a live input value, and another follows the rpm-gear form's timer-deferred
 * grid refill.
 */
using System;
using System.Windows.Forms;
using DashConfig;
using Taldavo;
using Tests.Device;
using Xunit;
using static Taldavo.ptcBConfig;

namespace Tests.DashConfig
{
    /// <summary>Gear, RPM-gear, control (S00) and lambda.</summary>
    public class EngineScreensTests : Screen
    {
        public EngineScreensTests(UiThread ui) : base(ui) { }

        /// <summary>Y00 with 7 rows (5 gears) and ratios 3, 2, 1.5 for gears 1 to 3, limit 8000.</summary>
        private static void SetGears(ptcNG ng, string input = "M00")
        {
            // 8000 is the limit that the calibration grid works its per-gear limits and drops
            // from.
            ng.UpdateRPMLimit(8000);
            CHSystem c = Config<CHSystem>(ng, ID_CH_GEAR);
            var g = (CHSystem_Gear)c.config;
            g.ch_in = input;
            // Seven rows are the seven grid rows, so RowCount is expected to be 7 on both gear
            // forms.
            g.cant_gear = 7;
            g.v_tolerance = 0.25f;
            // The gear numbers lag the row indexes by one: rows 2, 3 and 4 hold gears 1, 2 and 3,
            // with ratios 3, 2 and 1.5.
            g.gears[2].ratio = 3; g.gears[3].ratio = 2; g.gears[4].ratio = 1.5f;
            g.gears[2].value = 1.1f;
            c.config = g;
            SetConfig(ng, ID_CH_GEAR, c);
        }

        [Fact]
        public void GearShowsY00InItsGridAndSavesACalibrationEdit()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                SetGears(ng);
                Ui(() =>
                {
                    var f = new frmConfigGear(ref ng);
                    f.LoadConfiguration();
                    DataGridView grid = F<DataGridView>(f, "gridCalibration");
                    Assert.Equal(7, grid.RowCount);
                    Assert.Equal(1, F<ComboBox>(f, "cmbGear").SelectedIndex);
                    Assert.Equal(0.25f.ToString(), F<TextBox>(f, "txtTolerance").Text);
                    // Row 2, gear 1, shows the calibration value 1.1 set in SetGears.
                    Assert.Equal(1.1f, Convert.ToSingle(grid.Rows[2].Cells["colCalibration"].Value));

                    F<TextBox>(f, "txtTolerance").Text = "";                // an emptied box keeps the stored tolerance
                    grid.Rows[3].Cells["colCalibration"].Value = 2.2f;
                    // The handler is called by name with two null arguments to match its two
                    // parameters, because no real grid edit is running; it is what stores the
                    // edited cell in the gear config.
                    Call(f, "gridCalibration_CellEndEdit", null, null);
                });
                SaveNewLoad(ng);
                var g = (CHSystem_Gear)Config<CHSystem>(ng, ID_CH_GEAR).config;
                Assert.Equal(2.2f, g.gears[3].value);
                Assert.Equal(7, g.cant_gear);
                // The emptied tolerance box did not overwrite the stored value, so 0.25 still
                // reads back after the round trip.
                Assert.Equal(0.25f, g.v_tolerance);
            }
        }

        [Fact]
        public void CalibrationGridWorksDropAndLimitOutFromTheRatios()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                SetGears(ng);
                // The form is returned from the UI thread so that its grid cells can be read
                // outside Ui.
                var f = Ui(() => { var form = new frmConfigGear(ref ng); form.LoadConfiguration(); return form; });
                DataGridView grid = F<DataGridView>(f, "gridCalibration");
                // gear 2 (row 3): 8000 * 2 / 3 = 5333, a drop of 2667; gear 3: 8000 * 1.5 / 2 = 6000
                Assert.Equal(5333, grid.Rows[3].Cells["colLimit"].Value);
                Assert.Equal(2667, grid.Rows[3].Cells["colDrop"].Value);
                Assert.Equal(6000, grid.Rows[4].Cells["colLimit"].Value);
                // Row 2, the first gear with a ratio, is expected to show a drop of 0.
                Assert.Equal(0, grid.Rows[2].Cells["colDrop"].Value);

                // Drop mode (the default): a drop cell the user empties counts as no drop.
                Ui(() => { grid.Rows[4].Cells["colDrop"].Value = DBNull.Value; Call(f, "gridCalibration_CellEndEdit", grid, null); });
                // With row 4's drop emptied, its limit is expected to be the full 8000 again
                // instead of 6000.
                Assert.Equal(8000, grid.Rows[4].Cells["colLimit"].Value);
            }
        }

        [Fact]
        public void GearShowsTheLiveInputValueAndEstablecerPutsItInTheSelectedGear()
        {
            using (var s = Session(attached: true))
            {
                ptcNG ng = s.Ng;
                // Pointing the gear input at the GPS latitude channel gives the live label a known
                // device value.
                SetGears(ng, ID_CH_GPS_LATITUDE);
                // Waiting for a channel read first means ng holds a value for UpdateChannelsValue
                // to show.
                s.WaitFor(ptcNG.CmdCodes.PTC_READ_CHANNELS, s.Mark);
                Ui(() =>
                {
                    var f = new frmConfigGear(ref ng);
                    f.LoadConfiguration();
                    f.UpdateChannelsValue();
                    Assert.Equal((-34.6f).ToString(), F<Label>(f, "lblGearValue").Text);     // R02 on the device

                    DataGridView grid = F<DataGridView>(f, "gridCalibration");
                    // The current cell picks the row, gear row 5, that the set button writes the
                    // live value into.
                    grid.CurrentCell = grid.Rows[5].Cells["colCalibration"];
                    Call(f, "btnSetValue_Click", null, EventArgs.Empty);
                });
                // The value is read straight from ng without a save, so the click stores -34.6 in
                // gears[5].value at once.
                Assert.Equal(-34.6f, ((CHSystem_Gear)Config<CHSystem>(ng, ID_CH_GEAR).config).gears[5].value);
            }
        }

        [Fact]
        public void RpmGearShowsS00AndY00AndSavesEdits()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                SetGears(ng);
                CHSpecial rpm = Config<CHSpecial>(ng, ID_CH_RPM);
                rpm.ch_ref1 = "M00";
                // value_ref2 of the RPM channel is what the form shows as the cutoff filter: 20
                // here, and 35 after the edit.
                rpm.value_ref2 = 20;
                SetConfig(ng, ID_CH_RPM, rpm);

                frmConfigRPMGear f = Ui(() =>
                {
                    var form = new frmConfigRPMGear(ref ng);
                    form.LoadConfiguration();
                    Assert.Equal(8000, F<NumericUpDown>(form, "nupRPMLimit").Value);
                    Assert.Equal(20, F<NumericUpDown>(form, "nupCutoffFilter").Value);
                    Assert.Equal("M00", F<ctlInputChLink>(form, "ctlInputChLinkRPMIn").chId);
                    Assert.Equal(7, F<DataGridView>(form, "gridCalibration").RowCount);

                    F<NumericUpDown>(form, "nupCutoffFilter").Value = 35;
                    F<TextBox>(form, "txtTolerance").Text = "";             // an emptied box keeps the stored tolerance
                    // a cell edit as the grid runs it: the reload inside CellEndEdit waits for the timer
                    DataGridView grid = F<DataGridView>(form, "gridCalibration");
                    Call(form, "gridCalibration_CellBeginEdit", grid, null);
                    grid.Rows[4].Cells["colCalibration"].Value = 3.3f;
                    grid.Rows[2].Cells["colLimit"].Value = 999;             // nothing writes it but a refill
                    Call(form, "gridCalibration_CellEndEdit", grid, null);
                    // The 999 is still there right after CellEndEdit, which shows that the grid
                    // has not been refilled yet.
                    Assert.Equal(999, grid.Rows[2].Cells["colLimit"].Value);
                    return form;
                });
                object limit = null;                                        // until the timer's refill
                // Each poll reads the cell on the UI thread and keeps it in limit; polling stops
                // once the timer's refill has put 0 back into row 2's limit cell.
                Forms.WaitUntil(() => Equals(0, limit = Ui(() => F<DataGridView>(f, "gridCalibration").Rows[2].Cells["colLimit"].Value)));
                Assert.Equal(0, limit);

                SaveNewLoad(ng);
                Assert.Equal(35, Config<CHSpecial>(ng, ID_CH_RPM).value_ref2);
                var g = (CHSystem_Gear)Config<CHSystem>(ng, ID_CH_GEAR).config;
                Assert.Equal(3.3f, g.gears[4].value);
                // The emptied tolerance box again leaves the stored 0.25 in place.
                Assert.Equal(0.25f, g.v_tolerance);
            }
        }

        [Fact]
        public void ControlShowsTheRpmLimitAndSavesIt()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                ng.UpdateRPMLimit(6500);
                Ui(() =>
                {
                    var f = new frmConfigControl(ref ng);
                    f.LoadConfiguration();
                    Assert.Equal(6500, F<NumericUpDown>(f, "nupRPMLimit").Value);
                    F<NumericUpDown>(f, "nupRPMLimit").Value = 7200;
                });
                SaveNewLoad(ng);
                // A single edit of the limit is expected in two places: value_ref1 of the RPM
                // channel and the value of the RPM-limit system channel.
                Assert.Equal(7200, Config<CHSpecial>(ng, ID_CH_RPM).value_ref1);
                Assert.Equal(7200, ((CHSystem_RPMLimit)Config<CHSystem>(ng, ID_CH_RPM_LIMIT).config).value);
            }
        }

        [Fact]
        public void LambdaShowsY04AndSavesAnEdit()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                CHSystem c = Config<CHSystem>(ng, ID_CH_LAMBDA);
                // The lambda config is replaced by a whole new object rather than edited field by
                // field.
                c.config = new CHSystem_Lambda { ch_in = "M00", central = 1, low_limit = 0.85f, high_limit = 1.15f, tolerance = 0.02f };
                SetConfig(ng, ID_CH_LAMBDA, c);
                Ui(() =>
                {
                    var f = new frmConfigLambda(ref ng);
                    f.LoadConfiguration();
                    Assert.Equal("M00", F<ctlInputChLink>(f, "ctlInputChLink1").chId);
                    // The stored floats show as decimals in the NumericUpDown boxes, so 0.85f is
                    // expected as 0.85m.
                    Assert.Equal(0.85m, F<NumericUpDown>(f, "nupLowLimit").Value);
                    Assert.Equal(0.02m, F<NumericUpDown>(f, "nupTolerance").Value);
                    F<NumericUpDown>(f, "nupHighLimit").Value = 1.2m;
                });
                SaveNewLoad(ng);
                var l = (CHSystem_Lambda)Config<CHSystem>(ng, ID_CH_LAMBDA).config;
                // The 1.2m typed into the box reads back as 1.2f after the round trip, and the
                // input channel is kept.
                Assert.Equal(1.2f, l.high_limit);
                Assert.Equal("M00", l.ch_in);
            }
        }
    }
}
