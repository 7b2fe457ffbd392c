/*
 * Drives the device windows against an emulated device on a shared UI thread. Each test opens a
 * form through Show and presses or edits its controls. It then waits with WaitFor for the command
 * that the action produces, counting only commands after a mark taken just before the action.
 * Last, it checks the form, the session's ptcNG and the emulated device. When a window changes
 * only through a callback, the test runs the matching Refresh member itself once the wait returns.
 * The private helpers answer confirmation dialogs, read ListView columns and write temporary PNG
 * files.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DashConfig;
using Newtonsoft.Json;
using Taldavo;
using Tests.Device;
using Xunit;
using static Taldavo.ptcNG;

namespace Tests.DashConfig
{
    /// <summary>The device windows on the emulated AdDash, as the main window runs them: each form
    /// is created with the session's ptcNG and shown on the UI thread, its buttons are pressed,
    /// and the test then does what the main window's callback does (the Refresh* member) before
    /// it checks the window and the device.</summary>
    [Collection("Device")]
    public class DeviceWindowTests : Screen
    {
        public DeviceWindowTests(UiThread ui) : base(ui) { }

        /// <summary>
        /// Creating and showing the form happen in one Invoke, so the form and its handle belong to
        /// the UI thread. The returned form is then used from the test thread only through
        /// _ui.Invoke or Ui.
        /// </summary>
        private T Show<T>(Func<T> create) where T : Form
        {
            return _ui.Invoke(() => { T f = create(); f.Show(); return f; });
        }

        /// <summary>
        /// The button is looked up by its control name and clicked on the UI thread, so its Click
        /// handler runs as it would for a user.
        /// </summary>
        private void Click(Form f, string button) { Ui(() => Forms.Named<Button>(f, button).PerformClick()); }

        /// <summary>Presses the button of the next modal dialog (a confirmation) with that result.</summary>
        private static void Answer(DialogResult result)
        {
            // This is a Windows Forms timer, so Tick runs on the thread that started it, and only
            // while a message loop runs there. It has to be started on the UI thread just before
            // the click that opens the dialog. The dialog's own modal loop then keeps the ticks
            // coming while the click handler is blocked.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                // No modal form is open yet, so the timer keeps polling every 50 ms.
                if (dialog == null) return;
                // The timer is disposed before the answer is given, so at most one dialog gets
                // answered. Setting DialogResult on a modal form closes it and makes ShowDialog
                // return that value.
                timer.Dispose();
                dialog.DialogResult = result;
            };
            timer.Start();
        }

        private static string[] Items(ListView lvw, int column = 0)
        {
            // Column 0 is the item's own text and higher columns are its subitems. For example,
            // column 1 of lvwUsers gives the user names.
            return lvw.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        private static string PngFile(int width, int height)
        {
            // A GUID name in the temp folder keeps runs from sharing a file. The caller deletes
            // the file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (var bmp = new Bitmap(width, height))
            {
                // The image is filled with one colour so it has defined pixels. Only its size
                // matters to the logo test.
                using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.SteelBlue);
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void DetailShowsTheConnectedDevice()
        {
            using (var s = new DeviceSession(_ui))
            {
                // The form constructors take the ptcNG by ref, so it is passed through this local.
                ptcNG ng = s.Ng;
                var f = Show(() => new frmDeviceDetail(ref ng, false));
                // Column 1 of lvwDetail holds the values. The strings checked below are values
                // that the emulated device reports.
                string[] values = _ui.Invoke(() => Items(Forms.Named<ListView>(f, "lvwDetail"), 1));
                Assert.Contains("AD000001", values);
                Assert.Contains("5.00", values);
                Assert.Contains("V3", values);
                Assert.Contains("DEMO-BOARD", values);
                Assert.Contains("admin", values);
                Ui(f.Close);
            }
        }

        [Fact]
        public void ClockShowsTheDeviceClockAndSetsItFromTheComputer()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                var f = Show(() => new frmDeviceClock(ref ng, null));
                // The mark is taken before the click, so WaitFor ignores any SET_RTC that was
                // processed earlier.
                int mark = s.Mark;
                Click(f, "btnSetPC");
                Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.SET_RTC, mark).status);

                // The test waits for the next PTC_RTC after the set, so dev_rtc holds the new time
                // before RefreshClock copies it to the label.
                s.WaitFor(CmdCodes.PTC_RTC, s.Mark);
                Ui(f.RefreshClock);
                Assert.Equal(s.Ng.dev_rtc_str, _ui.Invoke(() => Forms.Named<Label>(f, "lblDeviceClock").Text));
                // The device clock must be within 5 seconds of the computer's clock, as it was
                // just set from it.
                Assert.True(Math.Abs((s.Ng.dev_rtc - DateTime.Now).TotalSeconds) < 5);
                Ui(f.Close);
            }
        }

        [Fact]
        public async Task ClockSetFromTheServerAnswerAsReceived()
        {
            using (var remote = new RemoteSession())
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                // The server path goes through remote.Remote, which needs a logged-in session.
                Assert.True(await remote.Auth.LoginAsync("demo", "demo"));
                var f = Show(() => new frmDeviceClock(ref ng, remote.Remote));
                int mark = s.Mark;
                Click(f, "btnSetServer");
                Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.SET_RTC, mark).status);
                // The emulated device received the server's clock as a 16-byte encrypted value.
                Assert.Equal(16, DeviceSession.Device.EncryptedClock.Length);
                s.WaitFor(CmdCodes.PTC_RTC, s.Mark);
                Assert.InRange((s.Ng.dev_rtc - DateTime.Now).TotalSeconds, -5, 5);
                Ui(f.Close);
            }
        }

        [Fact]
        public void UsersListedAndOneRenamedThenLoggedIn()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                var f = Show(() => new frmUsers(ref ng));
                ListView users = Forms.Named<ListView>(f, "lvwUsers");
                Assert.Equal(new[] { "admin", "tecnico" }, _ui.Invoke(() => Items(users, 1)));

                int mark = s.Mark;
                Ui(() =>
                {
                    // Selecting the second user ("tecnico") makes the save overwrite that entry.
                    // The list afterwards still has two names.
                    users.Items[1].Selected = true;
                    Forms.Named<TextBox>(f, "txtName").Text = "mecanico";
                    Forms.Named<TextBox>(f, "txtPassword").Text = "9999";
                    Forms.Named<Button>(f, "btnSave").PerformClick();
                });
                s.WaitFor(CmdCodes.PTC_UPDATE_LIST_USERS, mark);
                // The main window's callback runs after PTC_UPDATE_LIST_USERS, so the test calls
                // RefreshUsersList itself before reading the list again.
                Ui(f.RefreshUsersList);
                Assert.Equal(new[] { "admin", "mecanico" }, _ui.Invoke(() => Items(users, 1)));

                mark = s.Mark;
                Ui(() =>
                {
                    Forms.Named<TextBox>(f, "txtLoginUser").Text = "mecanico";
                    Forms.Named<TextBox>(f, "txtLoginPassword").Text = "9999";
                    Forms.Named<Button>(f, "btnLogin").PerformClick();
                });
                Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.AUTHENTICATE, mark).status);
                // The login with the new name and password succeeds and becomes the session's
                // user. This shows the rename stored both values on the device.
                Assert.Equal("mecanico", s.Ng.info.username);
                Ui(f.Close);
            }
        }

        [Fact]
        public void ModulesListedAndTheRefusedCodeShown()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                var f = Show(() => new frmModules(ref ng));
                ListView modules = Forms.Named<ListView>(f, "lvwModules");
                // Column 0 lists the modules in the order of ptcDef.FEATURES_ADZ_STR.
                Assert.Equal(ptcDef.FEATURES_ADZ_STR, _ui.Invoke(() => Items(modules)));
                // The states are kept so the test can show that a refused code leaves every module
                // unchanged.
                string[] states = _ui.Invoke(() => Items(modules, 1));

                int mark = s.Mark;
                Ui(() =>
                {
                    Forms.Named<TextBox>(f, "txtCode").Text = "00112233445566778899AABBCCDDEEFF";
                    Forms.Named<Button>(f, "btnActivate").PerformClick();
                });
                // The module list update still arrives after a refused code, and the refresh is
                // run as the callback would run it.
                s.WaitFor(CmdCodes.PTC_UPDATE_MODULES_LIST, mark);
                Ui(f.RefreshModuleList);
                // The device answers SET_CODE with ERR, and the form reports the refusal in
                // lblCodeResult.
                Assert.Equal(ProcCodes.ERR, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.SET_CODE, mark).status);
                Assert.StartsWith("El dispositivo no aceptó el código", _ui.Invoke(() => Forms.Named<Label>(f, "lblCodeResult").Text));
                Assert.Equal(states, _ui.Invoke(() => Items(modules, 1)));
                Ui(f.Close);
            }
        }

        [Fact]
        public void AcquisitionFrequencyChangedAndRecordingTimeShown()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                var f = Show(() => new frmAcqChannels(ref ng));
                DataGridView grid = Forms.Named<DataGridView>(f, "dgvChannels");
                Assert.Equal(s.Ng.n_ch_adq, _ui.Invoke(() => grid.Rows.Count));

                Ui(() =>
                {
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "R02");
                    grid.CurrentCell = row.Cells[0];
                    // SelectedItem is compared with Equals, so the value must be a boxed ushort
                    // like the combo's items; a boxed int 10 would not match. Setting it in code
                    // does not raise SelectionChangeCommitted, so the handler is called directly.
                    Forms.Named<ComboBox>(f, "cmbFrequency").SelectedItem = (ushort)10;
                    Call(f, "cmbFrequency_SelectionChangeCommitted", null, EventArgs.Empty);
                });
                // The handler writes the frequency into the R02 channel and recomputes the kB per
                // minute. It also updates the available-time text in lblTime and column 3 of the
                // current grid row.
                Assert.Equal(10, s.Ng.list_ch_adq.First(c => c.id == "R02").f_muestreo);
                Assert.True(s.Ng.kb_min_adq > 0);
                Assert.Equal(s.Ng.time_available_adq_str, _ui.Invoke(() => Forms.Named<Label>(f, "lblTime").Text));
                Assert.Equal("10", _ui.Invoke(() => grid.CurrentRow.Cells[3].Value));
                Ui(f.Close);
            }
        }

        [Fact]
        public void FilesDownloadedIntoTheFolderAsPla()
        {
            // A unique folder is used so that the test can count exactly the files the download
            // writes.
            string dir = Path.Combine(Path.GetTempPath(), "acq-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (var s = new DeviceSession(_ui))
                {
                    ptcNG ng = s.Ng;
                    var f = Show(() => new frmAcqFiles(ref ng, dir));
                    ListView files = Forms.Named<ListView>(f, "lvwFiles");
                    string[] names = _ui.Invoke(() => Items(files));
                    // The emulated device holds two acquisition files.
                    Assert.Equal(2, names.Length);

                    int mark = s.Mark;
                    Ui(() =>
                    {
                        // Both files are selected, so a single GET_MULTIPLE_FILES request fetches
                        // them together.
                        foreach (ListViewItem item in files.Items) item.Selected = true;
                        Forms.Named<Button>(f, "btnDownload").PerformClick();
                    });
                    Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.GET_MULTIPLE_FILES, mark).status);
                    // Each file is saved as its listed name plus ".pla". Both sides are sorted so
                    // the order of writing does not matter.
                    Assert.Equal(names.Select(n => n + ".pla").OrderBy(n => n), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
                    Ui(f.Close);
                }
            }
            finally
            {
                // The folder and whatever was downloaded are removed even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FilesDeletedOneThenAll()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                // No download takes place here, so an empty folder path is passed.
                var f = Show(() => new frmAcqFiles(ref ng, ""));
                ListView files = Forms.Named<ListView>(f, "lvwFiles");
                string[] names = _ui.Invoke(() => Items(files));

                int mark = s.Mark;
                Ui(() =>
                {
                    files.Items[0].Selected = true;
                    // The answer is armed on the UI thread before the click, so the timer is
                    // running when the confirmation opens.
                    Answer(DialogResult.Yes);
                    Forms.Named<Button>(f, "btnDelete").PerformClick();
                });
                Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.DEL_FILE, mark).status);
                Ui(f.RefreshFilesList);
                // Only the first file was selected, so after the refresh just the second name is
                // left.
                Assert.Equal(new[] { names[1] }, _ui.Invoke(() => Items(files)));

                mark = s.Mark;
                Ui(() => { Answer(DialogResult.Yes); Forms.Named<Button>(f, "btnDeleteAll").PerformClick(); });
                Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.DEL_ALL_FILES, mark).status);
                Ui(f.RefreshFilesList);
                Assert.Empty(_ui.Invoke(() => Items(files)));
                Ui(f.Close);
            }
        }

        /// <summary>The edit goes into the module's configuration; "Enviar al Shift-Light" sends it
        /// to the module wrapped in one 8-byte block before (16 and the output mask) and one after
        /// (57), and the record between them reads back, through the library, as the edited module.</summary>
        [Fact]
        public void ShiftLightEditStoredAndSentToTheModule()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                var f = Show(() => new frmModuleShiftLight(ref ng));
                // The configuration is read right after this, so the form must store the
                // brightness as soon as the value changes.
                Ui(() => Forms.Named<NumericUpDown>(f, "nupBrightness").Value = 55);
                object cnf = new object();
                // GetConfigCH puts a CHModule into cnf, and its config field holds the shift-light
                // settings.
                s.Ng.GetConfigCH(ptcBConfig.ID_CH_MOD_SHIFTLIGHT, ref cnf);
                var edited = (ptcBConfig.CHModule_ShiftLight)((ptcBConfig.CHModule)cnf).config;
                Assert.Equal(55, edited.brightness);

                int mark = s.Mark;
                Click(f, "btnSend");
                Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.SEND_CONFIG_SHIFT_LIGHTS, mark).status);
                // These are all the bytes that the emulated device received for the shift-light
                // module, in order.
                byte[] got = DeviceSession.Device.ModuleBytes[ptcBConfig.ID_CH_MOD_SHIFTLIGHT].ToArray();
                // The first byte of the leading 8-byte block must be 16 and the first byte of the
                // trailing block must be 57. For 40 bytes received, the second of these is
                // got[32].
                Assert.Equal(new byte[] { 16, 57 }, new[] { got[0], got[got.Length - 8] });
                // The record is what lies between the two 8-byte blocks. For example, 40 bytes
                // give a record of 24 bytes starting at index 8.
                byte[] record = got.Skip(8).Take(got.Length - 16).ToArray();
                object sent = null;
                // The length given is the ushort in record bytes 1–2 plus 3, which covers byte 0
                // and the two length bytes. A stored 21 gives 24.
                Assert.True(new ptcBConfig(ptcDevice.DevCodes.AD_DASH).LoadConfigCh(ptcBConfig.ID_CH_MOD_SHIFTLIGHT,
                    record, (ushort)(3 + BitConverter.ToUInt16(record, 1)), ref sent, Convertion.FMT_INTEL));
                // Comparing the JSON forms compares every serialized field by value rather than by
                // reference.
                Assert.Equal(JsonConvert.SerializeObject(edited), JsonConvert.SerializeObject(((ptcBConfig.CHModule)sent).config));
                Ui(f.Close);
            }
        }

        [Fact]
        public void LogoScaledToTheScreenSizeAndSent()
        {
            // At 320×200 the image does not match the screen, so the test relies on the window
            // scaling it.
            string png = PngFile(320, 200);
            try
            {
                using (var s = new DeviceSession(_ui))
                {
                    ptcNG ng = s.Ng;
                    var f = Show(() => new frmConfigDashLogo(ref ng));
                    // The file is loaded by path through the form's LoadImage member.
                    Ui(() => Call(f, "LoadImage", png));
                    int mark = s.Mark;
                    Click(f, "btnSend");
                    Assert.Equal(ProcCodes.OK, s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.SEND_LOGO, mark).status);
                    // 800 × 480 pixels at 3 bytes each is 1,152,000 bytes, whatever the size of
                    // the source image.
                    Assert.Equal(800 * 480 * 3, DeviceSession.Device.LogoBytes[1]);
                    Ui(f.Close);
                }
            }
            finally
            {
                File.Delete(png);
            }
        }
    }
}
