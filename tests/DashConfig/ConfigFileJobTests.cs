/*
 * These tests drive ptcNG's file commands through ProcessCmd, with a DeviceSession that is not
 * attached to a device. They judge each result by the returned ProcCodes and by reading channel
 * names back. Each instance works in its own temporary directory, which Dispose deletes with its
 * contents. Every call that changes ptcNG goes through Ui so it runs on the shared UI thread. Sent
 * commands are checked by taking the session's Mark before a step and waiting for the expected
 * command after it.
 */
using System;
using System.IO;
using Taldavo;
using Tests.Device;
using Tests.Taldavo;
using Xunit;

namespace Tests.DashConfig
{
    /// <summary>The main window's file jobs, through the commands it sends to ptcNG.</summary>
    [Collection("Device")]
    public class ConfigFileJobTests : IDisposable
    {
        private readonly UiThread _ui;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "dashconfig-files-" + Guid.NewGuid());

        /// <summary>
        /// UiThread comes in through the constructor, and every form or ptcNG call is handed to it.
        /// </summary>
        public ConfigFileJobTests(UiThread ui) { _ui = ui; Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// Runs f on the UI thread and returns its result to the test thread.
        /// </summary>
        private T Ui<T>(Func<T> f) => _ui.Invoke(f);

        private static string Name(ptcNG ng, string id) { return Forms.Info(ng, id).name; }

        [Fact]
        public void NewConfigurationSavedAndOpenedBack()
        {
            using (var s = new DeviceSession(_ui, attached: false))
            {
                string file = Path.Combine(_dir, "race.cadsh");
                // NEW_CONFIG names no file, so its argument is null.
                Assert.Equal(ptcNG.ProcCodes.OK, Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.NEW_CONFIG, null)));
                // The default name is kept so the test can later show that NEW_CONFIG brings it
                // back.
                string original = Name(s.Ng, "K00");
                Assert.True(Ui(() => s.Ng.SetNameCH("K00", "Aceite")));
                Assert.Equal(ptcNG.ProcCodes.OK, Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.SAVE_FILE_CONFIG, file)));
                // Saving "race.cadsh" sets name_config to "race": the directory and extension are
                // dropped.
                Assert.Equal("race", s.Ng.name_config);

                Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.NEW_CONFIG, null));
                Assert.Equal(original, Name(s.Ng, "K00"));
                // With the mark taken just before loading, WaitFor accepts only a
                // PTC_CHANGE_CONFIG sent by the load and ignores earlier ones.
                int from = s.Mark;
                Assert.Equal(ptcNG.ProcCodes.OK, Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.LOAD_FILE_CONFIG, file)));
                Assert.Equal("Aceite", Name(s.Ng, "K00"));
                s.WaitFor(ptcNG.CmdCodes.PTC_CHANGE_CONFIG, from);
            }
        }

        [Fact]
        public void AcquisitionAndRawRecordingOpenForTheirConfiguration()
        {
            using (var s = new DeviceSession(_ui, attached: false))
            {
                // The recording carries its own configuration, with K01 renamed, so the later
                // check can tell it apart from the session's new configuration.
                ptcBConfig cfg = new ptcBConfig(ptcDevice.DevCodes.AD_DASH);
                cfg.ChangeName("K01", "Frenos");
                byte[] part = AcqFileBuilder.Recording(new DateTime(2024, 5, 17, 10, 0, 0), 2000,
                    new[] { AcqFileBuilder.Channel("S00", 10, t => 1000f) }, cfg);
                // The test expects "run_000.otc" to yield "run.pla", with the "_000" part dropped.
                string raw = Path.Combine(_dir, "run_000.otc");
                File.WriteAllBytes(raw, part);

                // A raw device file is joined into run.pla beside it, which opens for its configuration.
                Assert.Equal(ptcNG.ProcCodes.OK, Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.LOAD_ORIGINAL_FILE, raw)));
                string pla = Path.Combine(_dir, "run.pla");
                Assert.True(File.Exists(pla));
                Assert.Equal(ptcNG.ProcCodes.OK, Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.LOAD_FILE_CONFIG, pla)));
                // "Frenos" can only come from the configuration stored in the recording.
                Assert.Equal("Frenos", Name(s.Ng, "K01"));
            }
        }

        [Fact]
        public void UndoRestoresTheConfigurationBeforeTheEdit()
        {
            using (var s = new DeviceSession(_ui, attached: false))
            {
                string original = Name(s.Ng, "K02");
                // The save comes before the edit, so it captures the state that undo returns to.
                // Ui takes a Func, so each step returns a value that the test ignores.
                Ui(() => { s.Ng.ConfigHistorySave(); return s.Ng.SetNameCH("K02", "Agua"); });
                Assert.True(s.Ng.ConfigHistoryAvailableUndo());
                Ui(() => { s.Ng.ConfigHistoryUndo(); return 0; });
                Assert.Equal(original, Name(s.Ng, "K02"));

                // A full history, then a window opened with nothing changed: undo still works.
                for (int i = 0; i < 20; i++)
                    Ui(() => { s.Ng.SetNameCH("K02", "Agua " + i); s.Ng.ConfigHistorySave(); return 0; });
                // The loop's last pass left "Agua 19" and saved it. This save records "Agua 19"
                // again before the edit to "Aceite", so the undo below returns to "Agua 19".
                Ui(() => { s.Ng.ConfigHistorySave(); return s.Ng.SetNameCH("K02", "Aceite"); });
                Ui(() => { s.Ng.ConfigHistoryUndo(); return 0; });
                Assert.Equal("Agua 19", Name(s.Ng, "K02"));
            }
        }

        [Fact]
        public void OpeningAMissingOrForeignFileFails()
        {
            using (var s = new DeviceSession(_ui, attached: false))
            {
                string foreign = Path.Combine(_dir, "notes.cadsh");
                File.WriteAllText(foreign, "not a configuration");
                // The file exists but its contents are not a configuration, so ERR is expected.
                Assert.Equal(ptcNG.ProcCodes.ERR, Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.LOAD_FILE_CONFIG, foreign)));
                // The path does not exist, and the result is also ERR.
                Assert.Equal(ptcNG.ProcCodes.ERR, Ui(() => s.Ng.ProcessCmd(ptcNG.CmdRxCodes.LOAD_FILE_CONFIG, Path.Combine(_dir, "none.pla"))));
            }
        }
    }
}
