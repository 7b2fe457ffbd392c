/*
 * These tests check that settings saved through one AppSettingsManager are read back by a new
 * manager built over the same database file, as if the application had been started again. Each
 * test instance gets its own temporary database path, and Dispose removes that file afterwards.
 * Start builds a fresh RepositoryManager on every call, so the second manager can only see what
 * the first one stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DashConfig;
using DashConfig.Repositories;
using DashConfig.Services;
using Xunit;
using static DashConfig.Models.AppSettings;

namespace Tests.DashConfig
{
    public class AppSettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, and the Guid makes the path unique, so no
        /// test reads another's settings.
        /// </summary>
        private readonly string _db = Path.Combine(Path.GetTempPath(), "dashconfig-test-" + Guid.NewGuid() + ".db");

        public void Dispose() { File.Delete(_db); }

        /// <summary>
        /// The second manager's values come from the database file, not from the first manager,
        /// because each call builds a new repository.
        /// </summary>
        private AppSettingsManager Start() { return new AppSettingsManager(new RepositoryManager(_db).Settings); }

        [Fact]
        public void RecentFilesAndWindowLayoutAreKeptAcrossStarts()
        {
            AppSettingsManager first = Start();
            first.SaveConfigFiles(new List<Files> { new Files { Name = "race", Filename = "/tmp/race.cadsh" } });
            first.SaveForms(new List<FormSetting> { new FormSetting { Reference = "frmMonitor", Location = new Point(10, 20), Size = new Size(300, 200), State = FormWindowState.Maximized } });

            AppSettingsManager next = Start();
            Assert.Equal("/tmp/race.cadsh", Assert.Single(next.ConfigFilesList).Filename);
            FormSetting form = Assert.Single(next.Forms);
            // Comparing tuples makes one assertion cover all four fields, element by element.
            Assert.Equal(("frmMonitor", new Point(10, 20), new Size(300, 200), FormWindowState.Maximized), (form.Reference, form.Location, form.Size, form.State));
        }

        [Fact]
        public void MonitorAndSimulatorChannelsSurviveOtherSaves()
        {
            AppSettingsManager first = Start();
            first.SaveSimulator(new SimulatorSetting { Channels = new List<Utils.SimChannel> {
                new Utils.SimChannel("S00", "S00 - RPM", new Utils.SimulatorType(Utils.SimulatorType.TYPE.DIGITAL_SLIDER, 9000, 0, 100, false)) } });
            first.SaveMonitor(new MonitorSetting { Channels = new List<Utils.ItemIdNameValue> { new Utils.ItemIdNameValue("M00", "M00 - Bateria", "-", true) } });
            // The acquisition path is saved after the simulator and monitor sections, so the reads
            // below also show that one section's save leaves the others in place.
            first.SaveAcquisition(new AcquisitionSetting { Path = "/tmp/adq" });

            AppSettingsManager next = Start();
            Utils.SimChannel sim = Assert.Single(next.Simulator.Channels);
            // The second and fourth constructor arguments come back as maximum and step, compared
            // as decimals (9000m, 100m).
            Assert.Equal((Utils.SimulatorType.TYPE.DIGITAL_SLIDER, 9000m, 100m), (sim.config.type, sim.config.maximum, sim.config.step));
            Assert.Equal("M00", Assert.Single(next.Monitor.Channels).id);
            Assert.Equal("/tmp/adq", next.Acquisition.Path);
        }
    }
}
