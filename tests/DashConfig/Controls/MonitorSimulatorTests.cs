/*
 * These tests check frmMonitor and frmSimulator against the session's ptcNG, and then the
 * simulator tiles on their own. The monitor test waits for a channel read, so ptcNG holds device
 * values, and then pushes them into the tiles through Utils.UpdateChildFormChannelsValue. The
 * simulator test turns test mode on, sets each tile, and presses Simulate. It then waits for
 * PTC_CHANGE_MODE, passes the mode to the form with UpdateChildFormMode, and polls ptcNG until the
 * device reports the simulated values back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DashConfig;
using DashConfig.Models;
using Taldavo;
using Tests.Device;
using Xunit;
using Utils = global::DashConfig.Utils;

namespace Tests.DashConfig
{
    [Collection("Device")]
    public class MonitorSimulatorTests
    {
        private readonly UiThread _ui;
        public MonitorSimulatorTests(UiThread ui) { _ui = ui; }

        /// <summary>The tiles show what the main window hands over on each channel read (M00 is
        /// 12.6 V on the emulated device); a channel the device doesn't report shows "-".</summary>
        [Fact]
        public void MonitorTilesShowTheValuesReadFromTheDevice()
        {
            using (var s = new DeviceSession(_ui))
            {
                // Waiting for a PTC_READ_CHANNELS sent after the mark ensures ptcNG holds read
                // values before the tiles are filled.
                s.WaitFor(ptcNG.CmdCodes.PTC_READ_CHANNELS, s.Mark);
                ptcNG ng = s.Ng;
                string[] values = _ui.Invoke(() =>
                {
                    var settings = new AppSettings.MonitorSetting { Channels = new List<Utils.ItemIdNameValue> {
                        new Utils.ItemIdNameValue("M00", "M00 - Ad BatVolt", "-", true),
                        new Utils.ItemIdNameValue("S08", "S08 - Alm Grave", "-", true) } };
                    using (frmMonitor monitor = new frmMonitor(ref ng, settings))
                    {
                        monitor.Show();
                        Utils.UpdateChildFormChannelsValue(ng, new Form[] { monitor }, "frmDashGUI");
                        // Each tile's lblValue text is read in tile order, matching the order of
                        // the settings channels.
                        return Forms.All<ctlMonitorCh>(monitor).Select(t => t.Controls["lblValue"].Text).ToArray();
                    }
                });
                Assert.Equal(new[] { "12.6 V", "-" }, values);
            }
        }

        /// <summary>Channels of each kind, test mode on, and their values reach the device, which
        /// answers them back in its channel reads.</summary>
        [Fact]
        public void SimulatorSendsTheValueOfEachKindOfTileInTestMode()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                frmSimulator sim = null;
                int mark = s.Mark;
                _ui.Invoke(() =>
                {
                    var settings = new AppSettings.SimulatorSetting { Channels = new List<Utils.SimChannel> {
                        new Utils.SimChannel("M01", "M01", new Utils.SimulatorType(Utils.SimulatorType.TYPE.DIGITAL_ON_OFF, 1, 0, 1, false)),
                        new Utils.SimChannel("M02", "M02", new Utils.SimulatorType(Utils.SimulatorType.TYPE.DIGITAL_UP_DOWN, 10, 0, 1, false)),
                        new Utils.SimChannel("M03", "M03", new Utils.SimulatorType(Utils.SimulatorType.TYPE.DIGITAL_SLIDER, 100, 0, 5, false)) } };
                    sim = new frmSimulator(ref ng, settings);
                    sim.Show();
                    // The form's only checkbox turns test mode on.
                    Forms.All<CheckBox>(sim).Single().Checked = true;
                    Button up = Forms.Named<Button>(sim, "btnUp");
                    // Three clicks on M02's up button with step 1 move it from 0 to 3, below its
                    // maximum of 10.
                    up.PerformClick(); up.PerformClick(); up.PerformClick();
                    // M03 has step 5, so position 12 is expected to give 12 × 5 = 60, within its
                    // maximum of 100.
                    Forms.All<TrackBar>(sim).Single().Value = 12;
                    Forms.Named<Button>(sim, "btnSimulate").PerformClick();
                });
                // The mode change must reach the device before the form is told about it.
                s.WaitFor(ptcNG.CmdCodes.PTC_CHANGE_MODE, mark);
                _ui.Invoke(() => Utils.UpdateChildFormMode(ng, new Form[] { sim }));

                float[] read = null;
                // Each pass reads all three channels and keeps them in read, and polling stops
                // once M03 reports 60.
                bool sent = Forms.WaitUntil(() => (read = new[] { Read(ng, "M01"), Read(ng, "M02"), Read(ng, "M03") })[2] == 60);
                // The form is closed before the assertions, so it is gone even when the wait timed
                // out.
                _ui.Invoke(() => { sim.Close(); sim.Dispose(); });
                Assert.True(sent);
                Assert.Equal(new float[] { 1, 3, 60 }, read);
            }
        }

        private static float Read(ptcNG ng, string id)
        {
            // A failed read gives NaN, so it cannot match an expected value by accident.
            return ng.GetValueCH(id, out float value, out string unit, out string type) ? value : float.NaN;
        }

        [Fact]
        public void SimulatorTilesKeepTheirValueWithinLimitsAndPolarity()
        {
            // No device session is used here, because the tiles keep their values themselves.
            float[] values = _ui.Invoke(() =>
            {
                var inverted = new ctlSimChSwitch("M01", "M01", true);
                // With a minimum of 0, a maximum of 2 and a step of 1, three up clicks go 1, 2, 2.
                var digital = new ctlSimChDigital("M02", "M02", 0, 2, 1);
                // With a range of 0 to 12 and a step of 5, the value 7 lands on 5, and the
                // positions give 0, 5, 10 and then 12, so position 3 gives 12.
                var slider = new ctlSimChSlider("M03", "M03", 0, 12, 5);
                inverted.UpdateValue(0);
                Button up = Forms.Named<Button>(digital, "btnUp");
                up.PerformClick(); up.PerformClick(); up.PerformClick();
                slider.UpdateValue(7);
                float atSeven = slider.GetValue();
                Forms.All<TrackBar>(slider).Single().Value = 3;
                return new[] { inverted.GetValue(), digital.GetValue(), atSeven, slider.GetValue() };
            });
            // Inverted switch set to 0 is ON; up/down stops at its maximum; the slider takes the
            // nearest step and its last position is the maximum.
            Assert.Equal(new[] { 0f, 2f, 5f, 12f }, values);
        }
    }
}
