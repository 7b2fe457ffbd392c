/*
 * Runs the device commands of ptcNG against the emulated device through a DeviceSession and
 * asserts both the returned ProcCodes and what the device or ng holds afterwards. Most tests call
 * s.Run and check state at once. Where a command reports later, the test reads s.Mark first and
 * then waits for the matching event. Reinitialise resets the device and waits until it is ready
 * again, so values written before it are read back from the device rather than from ng's memory.
 * Small helpers make temporary folders and list recording names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Taldavo;
using Xunit;
using static Taldavo.ptcNG;

namespace Tests.Device
{
    /// <summary>Every device job of ptcNG, run on the emulated AdDash as a caller runs it.</summary>
    [Collection("Device")]
    public class DeviceJobTests
    {
        /// <summary>
        /// The shared UI thread, on which every session in these tests is opened.
        /// </summary>
        private readonly UiThread _ui;
        public DeviceJobTests(UiThread ui) { _ui = ui; }

        /// <summary>
        /// Opens a session with the constructor's defaults; the absent-device test passes attached:
        /// false itself.
        /// </summary>
        private DeviceSession Open() => new DeviceSession(_ui);

        private static string TempDir()
        {
            // The trailing separator lets callers build file paths by plain concatenation, as in
            // dir + name + ".pla".
            string dir = Path.Combine(Path.GetTempPath(), "taldavo-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static string[] Files(DeviceSession s)
        {
            filesAdqList[] list = null;
            s.Ng.GetListFiles(ref list);
            // A null list becomes an empty array, so callers can compare and index the result
            // without a null check.
            return list?.Select(f => f.name).ToArray() ?? new string[0];
        }

        private static void Reinitialise(DeviceSession s)
        {
            // The mark is read before the reset, so WaitReady is tied to the readiness that
            // follows it.
            int from = s.Mark;
            Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.RESET_DEVICE));
            s.WaitReady(from);
        }

        [Fact]
        public void ConnectsAndInitialisesToComplete()
        {
            using (var s = Open())
            {
                // These values are the emulated device's identity; the test expects the session to
                // be connected and initialised when Open returns.
                Assert.Equal("AdDash", s.Ng.info.model);
                Assert.Equal("AD000001", s.Ng.info.serie);
                Assert.Equal("5.00", s.Ng.info.firmware);
                Assert.Equal("DEMO-BOARD", s.Ng.info.nplaca);
                Assert.Equal("admin", s.Ng.info.username);
                Assert.Equal(ptcDef.StatusCodes.OK, s.Ng.dev_status_code);
                Assert.Equal(ptcDef.ModeCodes.NORMAL, s.Ng.dev_mode_code);
                Assert.Equal("V3", s.Ng.bios_version);
            }
        }

        [Fact]
        public void GetsTheConfiguration()
        {
            using (var s = Open())
            {
                Assert.True(s.Ng.SetNameCH("R04", "Local"));                 // replaced by the device's
                int from = s.Mark;
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_CONFIG));
                // GET_CONFIG returns before the configuration is in ng; the local name is replaced
                // only once the PTC_CHANGE_CONFIG event has arrived.
                s.WaitFor(CmdCodes.PTC_CHANGE_CONFIG, from);
                string name = null;
                Assert.True(s.Ng.GetCHName("R04", ref name));
                Assert.Equal("GPS Speed", name);
            }
        }

        private static string SendRenamedSpeedChannel(DeviceSession s)
        {
            string name = null;
            // Renames R04 locally, sends the configuration, wipes ng's copy with NEW_CONFIG and
            // fetches it again, so the returned name can only have come back from the device.
            Assert.True(s.Ng.SetNameCH("R04", "Velocidad"));
            Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_CONFIG));
            Assert.Equal(ProcCodes.OK, s.Ng.ProcessCmd(CmdRxCodes.NEW_CONFIG, null));   // forget it here
            Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_CONFIG));
            s.Ng.GetCHName("R04", ref name);
            return name;
        }

        [Fact]
        public void SendsTheConfigurationAndGetsItBack()
        {
            using (var s = Open())
                Assert.Equal("Velocidad", SendRenamedSpeedChannel(s));
        }

        [Fact]
        public void RestoresTheFactoryConfiguration()
        {
            using (var s = Open())
            {
                SendRenamedSpeedChannel(s);
                // The rename is already on the device, so reading GPS Speed after the factory
                // restore shows that the restore overwrote it.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_DEV_DEFAULT_CONFIG));
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_CONFIG));
                string name = null;
                s.Ng.GetCHName("R04", ref name);
                Assert.Equal("GPS Speed", name);
            }
        }

        [Fact]
        public void SendsTheInfoBlockAndGetsItBack()
        {
            using (var s = Open())
            {
                Assert.True(s.Ng.SetInfoParam("PILOTO", "Juan Perez"));
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_INFO_GRAL));
                // The same round trip as for the configuration: send the info block, clear ng's
                // copy, then fetch it again.
                Assert.Equal(ProcCodes.OK, s.Ng.ProcessCmd(CmdRxCodes.NEW_INFO_GRAL, null));
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_INFO_GRAL));
                var item = new ptcBInfo.InfoItem();
                Assert.True(s.Ng.GetInfoParam("PILOTO", ref item));
                Assert.Equal("Juan Perez", item.value);
                // MODELO EQ is filled in by the device with its model, not by the test.
                Assert.True(s.Ng.GetInfoParam("MODELO EQ", ref item));
                Assert.Equal("AdDash", item.value);
            }
        }

        [Fact]
        public void ListsUsers()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_LIST_USERS));
                // The emulated device starts with two users, in this order.
                Assert.Equal(new[] { "admin", "tecnico" }, s.Ng.users_list.Select(u => u.username));
            }
        }

        [Fact]
        public void SetsAUser_AndAPassword()
        {
            using (var s = Open())
            {
                var user = new userTaldavo { username = "mecanico", password = "abcd", access = 0xFFFF };
                // num 1 selects the second slot, and the new user replaces it with access 0xFFFF.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_USER, new setUserTaldavo { num = 1, info = user }));
                Assert.Equal("mecanico", s.Ng.users_list[1].username);
                Assert.Equal(0xFFFFu, s.Ng.users_list[1].access);
                // onlyPassword changes just the password of slot 0, so info carries no username;
                // afterwards the old admin password is refused.
                var password = new setUserTaldavo { num = 0, onlyPassword = true, info = new userTaldavo { password = "9999" } };
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_USER, password));
                Assert.Equal(ProcCodes.DENY_ACCESS, s.Run(CmdRxCodes.AUTHENTICATE, new userTaldavo { username = "admin", password = "1234" }));
            }
        }

        [Fact]
        public void AuthenticatesAUser()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.AUTHENTICATE, new userTaldavo { username = "tecnico", password = "1234" }));
                Assert.Equal("tecnico", s.Ng.info.username);
                Assert.Equal(0xFFFFu, s.Ng.info.access);
            }
        }

        [Fact]
        public void WrongPasswordAndMissingRightAreDenied()
        {
            using (var s = Open())
            {
                var wrong = new userTaldavo { username = "admin", password = "nope" };
                Assert.Equal(ProcCodes.DENY_ACCESS, s.Run(CmdRxCodes.AUTHENTICATE, wrong));
                // A failed login leaves the logged-in user as it was.
                Assert.Equal("admin", s.Ng.info.username);
                var tech = new userTaldavo { username = "tecnico", password = "1234" };
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.AUTHENTICATE, tech));
                // Logged in as the technician, both the board name change and the user change are
                // expected to be denied.
                Assert.Equal(ProcCodes.DENY_ACCESS, s.Run(CmdRxCodes.SET_NPLACA, "OTRA"));
                Assert.Equal(ProcCodes.DENY_ACCESS, s.Run(CmdRxCodes.SET_USER, new setUserTaldavo { num = 0, info = tech }));
            }
        }

        [Fact]
        public void SetsTheClock_PlainDateAndEncryptedForm()
        {
            using (var s = Open())
            {
                Assert.Equal(2024, s.Ng.dev_rtc.Year);                 // never set since reset
                const string enc = "00112233445566778899AABBCCDDEEFF";
                // The hex string is sent as given, and the device is expected to hold the 16 bytes
                // that its hex pairs parse to.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_RTC, enc));
                Assert.Equal(Enumerable.Range(0, 16).Select(i => Convert.ToByte(enc.Substring(2 * i, 2), 16)), DeviceSession.Device.EncryptedClock);
                // With no argument the clock is set from the PC; after the next PTC_RTC event,
                // ng's copy must be within 5 seconds of now.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_RTC, null));
                int from = s.Mark;
                s.WaitFor(CmdCodes.PTC_RTC, from);
                Assert.InRange((s.Ng.dev_rtc - DateTime.Now).TotalSeconds, -5, 5);
            }
        }

        [Fact]
        public void SetsTheSerialNumber()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.ERR, s.Run(CmdRxCodes.SET_SERIAL, "SHORT"));      // refused by the library
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_SERIAL, "AD765432"));
                // The serial is read when the device initialises, so a reset is needed to see the
                // new value.
                Reinitialise(s);
                Assert.Equal("AD765432", s.Ng.info.serie);
            }
        }

        [Fact]
        public void SetsTheBoardName()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_NPLACA, "PLACA-7"));
                Reinitialise(s);
                Assert.Equal("PLACA-7", s.Ng.info.nplaca);
            }
        }

        [Fact]
        public void SetsTheSettings()
        {
            using (var s = Open())
            {
                // Settings travel as a uint; 0x55 must survive a reset to show that the device
                // stored it.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_SETTINGS, 0x55u));
                Reinitialise(s);
                Assert.Equal(0x55u, s.Ng.settings);
            }
        }

        [Fact]
        public void SendsAndGetsTheLapReferenceParameter()
        {
            using (var s = Open())
            {
                var lapRef = new ptcDef.ParamInfo { ident = ptcDef.ParamIdent.LAP_REFERENCE, value = 83125 };
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_PARAM, lapRef));
                // The value is in ng at once, and again after a reset and GET_PARAM, which shows
                // that the device kept it.
                Assert.Equal(83125, s.Ng.parameters.Single().value);
                Reinitialise(s);
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_PARAM));
                Assert.Equal(83125, s.Ng.parameters.Single().value);
            }
        }

        [Fact]
        public void ClearsLaps()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_LAP_CMD, new ptcDef.CmdLap { ident = ptcDef.ParamCmdLap.CLEAR }));
                // The emulated device counts clear commands; exactly one must have arrived.
                Assert.Equal(1, DeviceSession.Device.LapClears);
            }
        }

        [Fact]
        public void Calibrates()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_CALIB, new ptcDef.CalibInfo { ident = ptcDef.CalibIdent.VIN, value = 12.5f }));
                Assert.Equal(12.5f, DeviceSession.Device.Calibration);
            }
        }

        [Fact]
        public void SendsAScreenEvent()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_SCREEN_EVT, (byte)3));
                Assert.Equal((byte)3, DeviceSession.Device.ScreenEvent);
            }
        }

        [Fact]
        public void GetsAndSetsCircuits()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_CIRCUITS));
                Assert.Equal("Circuito Demo", s.Ng.circuits.Single().name);
                // Sent with reference 0, the new circuit is expected to come back with reference
                // 2, next to the demo circuit.
                var circuit = new circuitDev { reference = 0, name = "Nuevo", latitude = -31.5, longitude = -64.25 };
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_CIRCUIT, new List<circuitDev> { circuit }));
                circuitDev added = s.Ng.circuits.Single(c => c.name == "Nuevo");
                Assert.Equal(2, added.reference);
                // The longitude is compared to 4 decimal places, not exactly.
                Assert.Equal(-64.25, added.longitude, 4);
            }
        }

        [Fact]
        public void ListsModules()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_MODULES));
                // The device is expected to report four features, the first one enabled, and two
                // functions.
                Assert.Equal(4, s.Ng.features.Length);
                Assert.Equal(ptcDef.FeatureState.ENABLED, s.Ng.features[0].state);
                Assert.Equal(2, s.Ng.functions.Length);
            }
        }

        [Fact]
        public void RefusesEveryActivationOrMembershipCode()
        {
            using (var s = Open())
            {
                // Each code is refused with ERR; afterwards no function is active and feature 1 is
                // still disabled.
                Assert.Equal(ProcCodes.ERR, s.Run(CmdRxCodes.SET_CODE, "0123456789ABCDEF"));
                Assert.Equal(ProcCodes.ERR, s.Run(CmdRxCodes.SET_MEMBERSHIP, new string('0', 32)));
                Assert.Equal(ProcCodes.ERR, s.Run(CmdRxCodes.SET_MEMBERSHIP, "FFEEDDCCBBAA99887766554433221100"));
                Assert.All(s.Ng.functions, f => Assert.False(f.active));
                Assert.Equal(ptcDef.FeatureState.DISABLED, s.Ng.features[1].state);
            }
        }

        [Fact]
        public void MonitorsLiveChannelValues()
        {
            using (var s = Open())
            {
                // Channel values are read only after a channel read event has been awaited; M00 is
                // expected at 12.6.
                s.WaitFor(CmdCodes.PTC_READ_CHANNELS, s.Mark);
                Assert.True(s.Ng.GetValueCH("M00", out float volts, out _, out _));
                Assert.Equal(12.6f, volts);
            }
        }

        [Fact]
        public void SimulatesChannelValuesInTestMode()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_MODE_TESTING, true));
                Assert.Equal(ptcDef.ModeCodes.TEST, s.Ng.dev_mode_code);
                var values = new[] { new ptcBConfig.ChMonitorValue { id = "R04", value = 123.5f } };
                // In test mode the value list overrides R04, and the override shows on the next
                // channel read; leaving test mode returns the mode to NORMAL.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_CH_VALUE_LIST, values));
                s.WaitFor(CmdCodes.PTC_READ_CHANNELS, s.Mark);
                Assert.True(s.Ng.GetValueCH("R04", out float speed, out _, out _));
                Assert.Equal(123.5f, speed);
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_MODE_TESTING, false));
                Assert.Equal(ptcDef.ModeCodes.NORMAL, s.Ng.dev_mode_code);
            }
        }

        [Fact]
        public void ListsAndDownloadsARecordingAsPla()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_LIST_FILES));
                // The device lists two recordings, in this order.
                Assert.Equal(new[] { "240517-103000-00000001_001", "240518-090000-00000001_002" }, Files(s));
                string dir = TempDir();
                var file = new fileDownload { name = Files(s)[0], path = dir };
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.GET_FILE, file));
                var adq = new ptcAdq.fileADQ();
                // The download is stored as dir + name + ".pla", and ptcAdq.LoadFileAdqPlot must
                // be able to read it.
                Assert.Equal(ptcAdq.ReturnCodes.OK, ptcAdq.LoadFileAdqPlot(dir + file.name + ".pla", ref adq, 0));
                filesAdqList[] list = null;
                s.Ng.GetListFiles(ref list);
                Assert.Equal(new DateTime(2024, 5, 17, 10, 30, 0), list[0].date);      // the listed "Fecha", whatever the culture
                // The file's acquisition date and duration must match the date and duration of the
                // listing.
                Assert.Equal((new DateTime(2024, 5, 17, 10, 30, 0), list[0].duration), (adq.b_adq.cnf.acq_date, adq.b_adq.cnf.acq_duration));
                var both = Files(s).Select(n => new fileDownload { name = n, path = dir }).ToArray();
                int from = s.Mark;
                // GET_MULTIPLE_FILES returns WAIT at once; the result comes later in a PTC_PROCESS
                // event whose status must be OK, after which both .pla files exist.
                Assert.Equal(ProcCodes.WAIT, s.Ng.ProcessCmd(CmdRxCodes.GET_MULTIPLE_FILES, both));
                var done = s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.GET_MULTIPLE_FILES, from);
                Assert.Equal(ProcCodes.OK, done.status);
                Assert.All(both, f => Assert.True(File.Exists(dir + f.name + ".pla")));
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CancelsADownload()
        {
            using (var s = Open())
            {
                // The hook cancels from inside the first download progress event, so the download
                // is stopped while it runs and GET_FILE returns ERR.
                s.Hook = e => { if (e.cmd == CmdCodes.PTC_DOWNLOAD_PROGRESS) s.Ng.ProcessCmd(CmdRxCodes.CANCEL_DOWNLOAD, null); };
                string dir = TempDir();
                Assert.Equal(ProcCodes.ERR, s.Run(CmdRxCodes.GET_FILE, new fileDownload { name = Files(s)[0], path = dir }));
                // The hook is cleared so that later events in this session are not answered with
                // cancels.
                s.Hook = null;
                Assert.Equal(1, DeviceSession.Device.Cancels);
                // Exactly one cancel reached the device, and no partial .pla file is left behind.
                Assert.False(File.Exists(dir + Files(s)[0] + ".pla"));
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DeletesARecording()
        {
            using (var s = Open())
            {
                string[] names = Files(s);
                // DEL_FILE needs only the name; only the second recording remains.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.DEL_FILE, new fileDownload { name = names[0] }));
                Assert.Equal(new[] { names[1] }, Files(s));
            }
        }

        [Fact]
        public void DeletesSeveralRecordings()
        {
            using (var s = Open())
            {
                var both = Files(s).Select(n => new fileDownload { name = n }).ToArray();
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.DELETE_MULTIPLE_FILES, both));
                Assert.Empty(Files(s));
            }
        }

        [Fact]
        public void DeletesAllRecordings()
        {
            using (var s = Open())
            {
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.DEL_ALL_FILES));
                Assert.Empty(Files(s));
            }
        }

        [Fact]
        public void UploadsGraphics()
        {
            using (var s = Open())
            {
                string path = Path.GetTempFileName();
                // 40000 bytes of a repeating 0 to 255 pattern are sent; the device counts every
                // byte it receives.
                File.WriteAllBytes(path, Enumerable.Range(0, 40000).Select(i => (byte)i).ToArray());
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_GRAPHICS_DATA, path));
                Assert.Equal(40000, DeviceSession.Device.GraphicsBytes);
                File.Delete(path);
            }
        }

        /// <summary>
        /// A solid 800 by 480 PNG for the logo tests; the device is expected to receive it decoded,
        /// at 3 bytes per pixel.
        /// </summary>
        private static byte[] Png800x480()
        {
            using (var bmp = new Bitmap(800, 480))
            using (var ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.SteelBlue);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        [Fact]
        public void UploadsALogo()
        {
            using (var s = Open())
            {
                string path = Path.GetTempFileName();
                File.WriteAllBytes(path, Png800x480());
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_LOGO, new ptcDef.Logo { logo = 2, filename = path }));
                // 800 * 480 * 3 = 1,152,000 bytes are expected in logo slot 2.
                Assert.Equal(800 * 480 * 3, DeviceSession.Device.LogoBytes[2]);
                File.Delete(path);
            }
        }

        [Fact]
        public void UploadsAnEncryptedCategoryFileAndDisablesIt()
        {
            using (var s = Open())
            {
                string path = Path.GetTempFileName();
                // The category image is encrypted with RijndaelManaged in CBC mode with PKCS7
                // padding before the upload; slot 1 still ends up with 800 * 480 * 3 bytes, so the
                // bytes arrive decrypted and decoded.
                using (var aes = new RijndaelManaged { Key = new byte[16], IV = new byte[16], Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    byte[] png = Png800x480();
                    File.WriteAllBytes(path, enc.TransformFinalBlock(png, 0, png.Length));
                }
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_CATEGORY, new ptcDef.Logo { logo = 1, filename = path }));
                Assert.Equal(800 * 480 * 3, DeviceSession.Device.LogoBytes[1]);
                // The second call disables the category: slot 0 is expected to hold no bytes.
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SET_CATEGORY, new ptcDef.Logo { logo = 0, filename = "" }));
                Assert.Equal(0, DeviceSession.Device.LogoBytes[0]);
                File.Delete(path);
            }
        }

        [Fact]
        public void UpgradesFirmwareThroughBootMode()
        {
            using (var s = Open())
            {
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".fadsr");
                // The image is 16 leading bytes followed by 20000 more; the device is expected to
                // store only the bytes after the first 16.
                byte[] image = Enumerable.Range(0, 16 + 20000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(path, image);
                Assert.Equal(ProcCodes.OK, s.Run(CmdRxCodes.SEND_FIRMWARE, path));      // UPGRADE mode accepted
                int from = s.Mark;
                s.WaitFor(e => e.cmd == CmdCodes.PTC_DETECT && e.code == 1, from);    // re-attached in boot mode
                // Completion is a later PTC_PROCESS event for SEND_FIRMWARE, awaited from the same
                // mark as the boot-mode detection.
                var done = s.WaitFor(e => e.cmd == CmdCodes.PTC_PROCESS && e.code == (int)CmdRxCodes.SEND_FIRMWARE, from);
                Assert.Equal(ProcCodes.OK, done.status);
                Assert.Equal(image.Skip(16), DeviceSession.Device.Firmware);
                s.WaitReady(s.Mark);                                                   // back in normal mode
                File.Delete(path);
            }
        }

        [Fact]
        public void WaitsForAnAbsentDevice_ThenConnectsWhenPlugged_AndSeesTheRemoval()
        {
            // The session is opened with no device, so it first sees a removal, is not ready, and
            // refuses commands with ERR.
            using (var s = new DeviceSession(_ui, attached: false))
            {
                s.WaitFor(CmdCodes.PTC_REMOVE);
                Assert.False(s.Ng.NormalIsReady());
                Assert.Equal(ProcCodes.ERR, s.Ng.ProcessCmd(CmdRxCodes.GET_CONFIG, null));
                int from = s.Mark;
                // Plugging in raises a detection, after which the session becomes ready;
                // unplugging raises a removal and makes it not ready again.
                DeviceSession.Device.Plug();
                s.WaitFor(CmdCodes.PTC_DETECT, from);
                s.WaitReady(from);
                from = s.Mark;
                DeviceSession.Device.Unplug();
                s.WaitFor(CmdCodes.PTC_REMOVE, from);
                Assert.False(s.Ng.NormalIsReady());
            }
        }
    }
}
