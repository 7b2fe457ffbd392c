/*
 * Tests the laps and GPS forms. The laps form is built on a repository over a temporary database
 * file; the tests check that it shows the lap channels, takes a lap cut from a click on the
 * plotted track, and plots a track imported from a recording downloaded off the emulated device.
 * For the import, the files window performs the download, and then ng's command and its
 * PTC_REQUEST_DATA event deliver the GPS data, which the test hands to UpdateCircuit. The GPS form
 * test checks the port speed and the channel links, and how they are stored after a save and
 * reload.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DashConfig;
using DashConfig.Repositories;
using Taldavo;
using Tests.Device;
using Xunit;
using ZedGraph;
using static Taldavo.ptcBConfig;

namespace Tests.DashConfig
{
    /// <summary>Laps (lap cut and references) and GPS.</summary>
    public class LapsGpsScreensTests : Screen
    {
        public LapsGpsScreensTests(UiThread ui) : base(ui) { }

        /// <summary>
        /// Builds the laps form on a repository backed by the given database file and loads ng's
        /// configuration into it; callers run it on the UI thread.
        /// </summary>
        private frmConfigLaps Laps(ptcNG ng, string db)
        {
            var repo = new RepositoryManager(db);
            var f = new frmConfigLaps(ref ng, ref repo);
            f.LoadConfiguration();
            return f;
        }

        [Fact]
        public void LapsShowsTheLapChannelsAndSavesAnEdit()
        {
            // A temporary file serves as the repository database and is deleted once the session
            // has ended.
            string db = Path.GetTempFileName();
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                CHSpecial cut = Config<CHSpecial>(ng, ID_CH_RUN_LAP_TIME);
                // The lap cut point is held in value_ref1 and value_ref2 of the lap-time channel,
                // latitude first and longitude second.
                cut.value_ref1 = -34.6f; cut.value_ref2 = -58.4f;
                SetConfig(ng, ID_CH_RUN_LAP_TIME, cut);
                CHSpecial number = Config<CHSpecial>(ng, ID_CH_LAP_NUMBER);
                number.ch_ref1 = "M00";
                SetConfig(ng, ID_CH_LAP_NUMBER, number);

                Ui(() =>
                {
                    frmConfigLaps f = Laps(ng, db);
                    Assert.Equal(-34.6f, Convert.ToSingle(F<TextBox>(f, "txtLatitudeRef").Text));
                    Assert.Equal(-58.4f, Convert.ToSingle(F<TextBox>(f, "txtLongitudeRef").Text));
                    Assert.Equal("M00", F<ctlInputChLink>(f, "ctlInputChLinkLapNumber").chId);
                    Assert.True(F<GroupBox>(f, "gboxLapCut").Enabled);          // the GPS is configured

                    // Both edits come before the reload below, yet the saved configuration still
                    // has them, so the form writes them into ng as they are made.
                    F<CheckBox>(f, "chkLapRefUpdate").Checked = true;
                    F<TextBox>(f, "txtLongitudeRef").Text = "-58.5";

                    ng.SetStatusCH(ID_CH_RS232_MASTER, false);                    // no GPS port, no lap cut
                    // LoadConfiguration runs again so that the form reads the changed port status.
                    f.LoadConfiguration();
                    Assert.False(F<GroupBox>(f, "gboxLapCut").Enabled);
                });
                SaveNewLoad(ng);
                // The checked box is expected as upd_ref 1 of the lap-time reference channel.
                Assert.Equal(1, ((CHSystem_LapTimeRef)Config<CHSystem>(ng, ID_CH_LAP_TIME_REF).config).upd_ref);
                Assert.Equal(-58.5f, Config<CHSpecial>(ng, ID_CH_RUN_LAP_TIME).value_ref2);
                Assert.Equal("M00", Config<CHSpecial>(ng, ID_CH_LAP_NUMBER).ch_ref1);
            }
            File.Delete(db);
        }

        [Fact]
        public void AClickOnTheTrackSetsTheLapCutAtTheNearestTrackPoint()
        {
            string db = Path.GetTempFileName();
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                Ui(() =>
                {
                    frmConfigLaps f = Laps(ng, db);
                    ZedGraphControl graph = F<ZedGraphControl>(f, "zgcGraph");
                    // The track has three points; the second, at -34.61 and -58.42, is the one
                    // nearest the pointer.
                    f.UpdateCircuit(new ptcBAdq.gpsData
                    {
                        latitude = new ptcBAdq.ChannelInfoGps { cant = 3, values = new[] { -34.60f, -34.61f, -34.62f } },
                        longitude = new ptcBAdq.ChannelInfoGps { cant = 3, values = new[] { -58.40f, -58.42f, -58.40f } }
                    });
                    // the mouse a little off the second point
                    PointF near = graph.GraphPane.GeneralTransform(-58.419, -34.611, CoordType.AxisXYScale);
                    // MouseMove is sent first, in the order a real pointer produces them, and then
                    // a left click at the same pixel.
                    Call(f, "zgcGraph_MouseMove", graph, new MouseEventArgs(MouseButtons.None, 0, (int)near.X, (int)near.Y, 0));
                    Call(f, "zgcGraph_MouseClick", graph, new MouseEventArgs(MouseButtons.Left, 1, (int)near.X, (int)near.Y, 0));
                });
                CHSpecial cut = Config<CHSpecial>(ng, ID_CH_RUN_LAP_TIME);
                // No save happens here: the click wrote the nearest point's coordinates, not the
                // pointer's, straight into the lap-time channel.
                Assert.Equal(-34.61f, cut.value_ref1);
                Assert.Equal(-58.42f, cut.value_ref2);
            }
            File.Delete(db);
        }

        [Fact]
        public void ImportCircuitPlotsTheTrackOfADownloadedRecordingWithItsLaps()
        {
            string db = Path.GetTempFileName();
            // A new folder receives the download; Single() at the import needs it to hold exactly
            // one file.
            string dir = Path.Combine(Path.GetTempPath(), "acq-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (var s = Session(true))
                {
                    ptcNG ng = s.Ng;
                    // Adquisición > Archivos: the first recording downloaded into the folder as .pla
                    Form files = Ui(() => { var w = new frmAcqFiles(ref ng, dir); w.Show(); return w; });
                    int mark = s.Mark;
                    Ui(() =>
                    {
                        // The first listed recording is selected and the download button pressed,
                        // as a user would do.
                        Forms.Named<ListView>(files, "lvwFiles").Items[0].Selected = true;
                        Forms.Named<Button>(files, "btnDownload").PerformClick();
                    });
                    // The download finishes later; its PTC_PROCESS event for GET_FILE must carry
                    // status OK before the window is closed.
                    Assert.Equal(ptcNG.ProcCodes.OK, s.WaitFor(e => e.cmd == ptcNG.CmdCodes.PTC_PROCESS && e.code == (int)ptcNG.CmdRxCodes.GET_FILE, mark).status);
                    Ui(files.Close);

                    Ui(() =>
                    {
                        frmConfigLaps f = Laps(ng, db);
                        // "Importar Circuito" with the .pla chosen; the main window hands the GPS data
                        // (PTC_REQUEST_DATA) to the laps window
                        mark = s.Mark;
                        // The command only starts the work: the GPS data arrives as the d_object
                        // of a later PTC_REQUEST_DATA event, which is awaited and cast to gpsData.
                        Assert.Equal(ptcNG.ProcCodes.OK, ng.ProcessCmd(ptcNG.CmdRxCodes.GET_ACQFILE_GPS_DATA, Directory.GetFiles(dir).Single()));
                        var gps = (ptcBAdq.gpsData)s.WaitFor(e => e.cmd == ptcNG.CmdCodes.PTC_REQUEST_DATA && e.code == (int)ptcNG.CmdRxCodes.GET_ACQFILE_GPS_DATA, mark).d_object;
                        f.UpdateCircuit(gps);

                        // The Circuito curve gets one point for each latitude sample.
                        Assert.Equal((int)gps.latitude.cant, F<ZedGraphControl>(f, "zgcGraph").GraphPane.CurveList["Circuito"].Points.Count);
                        // cut at the recording's lap cut: the out-lap, its three laps of one length, the in-lap
                        Assert.Equal(5, gps.laps.Length);
                        // Laps 1 and 3 may differ by at most one sample, which is what laps of one
                        // length allow.
                        Assert.InRange(gps.laps[3].latitude.Length - gps.laps[1].latitude.Length, -1, 1);
                    });
                }
            }
            finally
            {
                // Cleanup runs in finally, so the folder and the database go even when an
                // assertion fails.
                Directory.Delete(dir, true);
                File.Delete(db);
            }
        }

        [Fact]
        public void GpsShowsItsPortAndReferencesAndSavesEdits()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                Ui(() =>
                {
                    var f = new frmConfigGPS(ref ng);
                    f.LoadConfiguration();
                    // The speed items are uint, so the expected value is 115200u rather than an
                    // int.
                    Assert.Equal(115200u, F<ComboBox>(f, "cmbSpeed").SelectedItem);
                    Assert.Equal(ID_CH_GPS_LATITUDE, F<ctlInputChLink>(f, "ctlInputChLinkLatitude").chId);
                    Assert.Equal(ID_CH_GPS_SPEED, F<ctlInputChLink>(f, "ctlInputChLinkSpeed").chId);

                    F<ComboBox>(f, "cmbSpeed").SelectedItem = 9600u;
                    // RefreshChData points the speed link at M00, and the one-argument handler is
                    // then called with OK, as the channel dialog would close, so that the choice
                    // is stored.
                    F<ctlInputChLink>(f, "ctlInputChLinkSpeed").RefreshChData("M00");
                    Call(f, "CtlInputChLink_ChannelSelected", DialogResult.OK);
                });
                SaveNewLoad(ng);
                Assert.Equal(9600u, ((CHRS232_Master)Config<CHRS232>(ng, ID_CH_RS232_MASTER).config).velocidad);
                // The speed link's choice is stored as ch_ref1 of the beacon channel, while the
                // lap-time channel keeps the GPS longitude in ch_ref2.
                Assert.Equal("M00", Config<CHSpecial>(ng, ID_CH_BEACON).ch_ref1);
                Assert.Equal(ID_CH_GPS_LONGITUDE, Config<CHSpecial>(ng, ID_CH_RUN_LAP_TIME).ch_ref2);
            }
        }
    }
}
