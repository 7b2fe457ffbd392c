/*
 * Exercises the dash configuration through its public calls. Each test builds a default
 * configuration for a device model and edits channels with GetConfig/SetConfig and the name, unit
 * and status calls. It then checks what SetConfig refuses and what survives a file round trip.
 * Round trips save from one instance and load into a second, fresh instance of the same model, so
 * a difference shows up either as a changed channel field or as different bytes when the loaded
 * copy is saved again. Each test works in its own temporary directory, made by the constructor and
 * deleted with its contents by Dispose.
 */
using System;
using System.IO;
using System.Linq;
using Taldavo;
using Xunit;
using Cfg = Taldavo.ptcBConfig;

namespace Tests.Taldavo
{
    public class ConfigTests : IDisposable
    {
        /// <summary>
        /// The directory name is unique per test class instance, and xUnit creates a new instance
        /// for each test, so files written by different tests never collide.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "cfgtest_" + Guid.NewGuid().ToString("N"));

        public ConfigTests() { Directory.CreateDirectory(dir); }
        /// <summary>
        /// The delete is recursive, so the "b" subdirectory made by the round-trip tests goes too.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Each call gives an independent default AD_DASH configuration. The tests rely on its
        /// default channels, such as C01, C09, C17..C20, U00..U33 and the named system channel IDs.
        /// </summary>
        static Cfg NewDash() { return new Cfg(ptcDevice.DevCodes.AD_DASH); }

        /// <summary>
        /// The Assert makes an unknown ID fail the test at this point instead of failing later when
        /// the result is cast.
        /// </summary>
        static T Get<T>(Cfg c, string id)
        {
            object o = null;
            Assert.True(c.GetConfig(id, ref o));
            return (T)o;
        }

        /// <summary>
        /// Fetches a channel's descriptive record (id, name, unit, status, sts_cfg, type) the same
        /// way Get fetches its configuration.
        /// </summary>
        static Cfg.ChannelInfo Info(Cfg c, string id)
        {
            Cfg.ChannelInfo i = new Cfg.ChannelInfo();
            Assert.True(c.GetInfoCH(id, ref i));
            return i;
        }

        // C01 receiving into the given channel-ID slots, one list.
        static Cfg.CHCANBus RxDevice(Cfg c, params string[] slots)
        {
            // Starts from C01's current configuration, so every field not set below keeps its
            // default.
            Cfg.CHCANBus can = Get<Cfg.CHCANBus>(c, "C01");
            Cfg.CHCANBus_SubCH sub = (Cfg.CHCANBus_SubCH)can.config;
            sub.device = 0x120;
            sub.cant_list = 1;
            // Builds one list with sub_id 2 and one entry per slot. Entry i reads 2 bytes at
            // offset 2*i, so for ("C17", "C18") the offsets are 0 and 2. Each entry uses mask
            // 0xFFFF, multiplier 1 and divisor 10.
            sub.ch_list = new[] { new Cfg.CHCANBus_SubCHList { sub_id = 2, mask = 0xFF, n_ch = (byte)slots.Length,
                lst_ch = slots.Select((s, i) => new Cfg.CHCANBus_SID { ch_in = s, length = 2, offset = (byte)(2 * i), mask = 0xFFFF, multiplier = 1, divisor = 10 }).ToArray() } };
            // The edited sub-config is assigned back so that the returned CHCANBus carries the
            // edits.
            can.config = sub;
            // SetConfig recomputes tam_cnf instead of keeping this 0: with two entries the tests
            // read back 16 + 7 + 2 * 14 = 51.
            can.tam_cnf = 0;
            return can;
        }

        [Fact]
        public void NewDashConfigSavedAndLoadedKeepsChannels()
        {
            Cfg a = NewDash();
            Cfg.CHSystem rpm = Get<Cfg.CHSystem>(a, Cfg.ID_CH_RPM_LIMIT);
            // Replaces the RPM-limit config with a new one of value 7250, checked again after
            // loading.
            rpm.config = new Cfg.CHSystem_RPMLimit { value = 7250 };
            Assert.True(a.SetConfig(Cfg.ID_CH_RPM_LIMIT, rpm));
            // C17 is named and then used as the only receive slot of C01, which is also named.
            // After UpdateCANSubStatus both read status 1 in the loaded copy.
            Assert.True(a.ChangeName("C17", "OilTemp"));
            Assert.True(a.SetConfig("C01", RxDevice(a, "C17")));
            Assert.True(a.ChangeName("C01", "ECU"));
            a.UpdateCANSubStatus();
            // Scoring bands E01..E08 follow the scoring channel, as a load re-applies it.
            Assert.True(a.SetConfig(Cfg.ID_CH_SCORING, Get<Cfg.CHEvent>(a, Cfg.ID_CH_SCORING)));

            string f1 = Path.Combine(dir, "race.cfg");
            // Save and load take the same second argument. On failure, the assertion shows the
            // message of the exception the instance stored.
            Assert.True(a.SaveFile(f1, 1), a.exception?.Message);
            // A fresh instance, so every value checked below can only have come from the file.
            Cfg b = NewDash();
            Assert.True(b.LoadFile(f1, 1), b.exception?.Message);

            Assert.Equal(7250f, ((Cfg.CHSystem_RPMLimit)Get<Cfg.CHSystem>(b, Cfg.ID_CH_RPM_LIMIT).config).value);
            Assert.Equal("C17", ((Cfg.CHCANBus_SubCH)Get<Cfg.CHCANBus>(b, "C01").config).ch_list[0].lst_ch[0].ch_in);
            Assert.Equal(1, Info(b, "C17").status);
            Assert.Equal(1, Info(b, "C01").status);
            // Compares every channel by index, including channels the test never touched.
            for (int n = 0; n < a.n_channel; n++)
            {
                Cfg.ChannelInfo x = new Cfg.ChannelInfo(), y = new Cfg.ChannelInfo();
                Assert.True(a.GetInfoCH(n, ref x) && b.GetInfoCH(n, ref y));
                Assert.Equal((x.id, x.name, x.unidad, x.status, x.sts_cfg, x.type_ch),
                             (y.id, y.name, y.unidad, y.status, y.sts_cfg, y.type_ch));
            }
            // Saved again under the same name, the loaded copy gives the same bytes.
            string f2 = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "b")).FullName, "race.cfg");
            // Byte equality also covers what the field comparison above does not read, such as
            // each channel's stored configuration.
            Assert.True(b.SaveFile(f2, 1));
            Assert.Equal(File.ReadAllBytes(f1), File.ReadAllBytes(f2));
        }

        [Fact]
        public void ChannelConfigExportedAndImported()
        {
            Cfg a = NewDash();
            Assert.True(a.ChangeName("C17", "OilTemp"));
            Assert.True(a.ChangeUnidad("C17", "degC"));
            Assert.True(a.SetConfig("C01", RxDevice(a, "C17", "C18")));
            string f = Path.Combine(dir, "ecu.ch");
            // Exports C01's configuration alone to a channel file.
            Assert.True(a.SaveCnfFile(f, "C01", "", Get<Cfg.CHCANBus>(a, "C01"), null), a.exception?.Message);

            Cfg b = NewDash();
            string id = "", unit = "";
            object cnf = null, extra = null;
            // The channel ID, unit, configuration and extra data come back through refs. For this
            // CAN device the extra is a ConfigExtraCANBus array whose first element holds C17's
            // name and unit, so those travel with the file.
            Assert.True(b.LoadCnfFile(f, ref id, ref unit, ref cnf, ref extra), b.exception?.Message);
            Assert.Equal("C01", id);
            Cfg.CHCANBus_SubCH sub = (Cfg.CHCANBus_SubCH)((Cfg.CHCANBus)cnf).config;
            Assert.Equal(new[] { "C17", "C18" }, sub.ch_list[0].lst_ch.Select(s => s.ch_in));
            Assert.Equal((uint)0x120, sub.device);
            Cfg.ConfigExtraCANBus[] ex = (Cfg.ConfigExtraCANBus[])extra;
            Assert.Equal(("OilTemp", "degC"), (ex[0].name, ex[0].unidad));
            // Applying the imported config to another instance recomputes tam_cnf: 16 + 7 + 2 * 14
            // = 51 for one list of two entries.
            Assert.True(b.SetConfig(id, cnf));
            Assert.Equal(16 + 7 + 2 * 14, Get<Cfg.CHCANBus>(b, "C01").tam_cnf);
        }

        [Fact]
        public void ChannelListExportedAndImported()
        {
            Cfg a = NewDash();
            Cfg.CHSystem gear = Get<Cfg.CHSystem>(a, Cfg.ID_CH_GEAR);
            Cfg.CHSystem_Gear g = (Cfg.CHSystem_Gear)gear.config;
            // Gear reads input S00 with 7 gears.
            g.ch_in = "S00"; g.cant_gear = 7;
            gear.config = g;
            Assert.True(a.SetConfig(Cfg.ID_CH_GEAR, gear));
            Cfg.CHDash gen = Get<Cfg.CHDash>(a, "U05");
            Cfg.CHDash_Generic dg = (Cfg.CHDash_Generic)gen.config;
            // Generic dash channel U05 gets input Y00 and a second condition (index 1) that shows
            // SHIFT when S00 > 9000.
            dg.ch_in = "Y00"; dg.cond[1].msg = "SHIFT"; dg.cond[1].ch_in = "S00"; dg.cond[1].cmp = '>'; dg.cond[1].value = 9000;
            gen.config = dg;
            Assert.True(a.SetConfig("U05", gen));
            // Packs one system, one dash and one module channel, each with its name, unit, status
            // and config, into a single list file.
            Cfg.ChannelCnf[] lst = new[] { Cfg.ID_CH_GEAR, "U05", Cfg.ID_CH_MOD_SHIFTLIGHT }.Select(id =>
                { object o = null; a.GetConfig(id, ref o); Cfg.ChannelInfo i = Info(a, id);
                  return new Cfg.ChannelCnf { id = id, name = i.name, unidad = i.unidad, status = i.status, ch_cfg = o }; }).ToArray();
            string f = Path.Combine(dir, "list.chl");
            Assert.True(a.SaveListCnfFile(f, lst), a.exception?.Message);

            Cfg.ChannelCnf[] back = null;
            // The list loads back in the saved order, which the index-based casts below rely on.
            Assert.True(NewDash().LoadListCnfFile(f, ref back));
            Assert.Equal(lst.Select(c => (c.id, c.name, c.status)), back.Select(c => (c.id, c.name, c.status)));
            Cfg.CHSystem_Gear g2 = (Cfg.CHSystem_Gear)((Cfg.CHSystem)back[0].ch_cfg).config;
            Assert.Equal(("S00", 7), (g2.ch_in, (int)g2.cant_gear));
            Cfg.CHDash_Generic dg2 = (Cfg.CHDash_Generic)((Cfg.CHDash)back[1].ch_cfg).config;
            Assert.Equal(("Y00", "SHIFT", "S00", '>', 9000f), (dg2.ch_in, dg2.cond[1].msg, dg2.cond[1].ch_in, dg2.cond[1].cmp, dg2.cond[1].value));
            Cfg.CHModule_ShiftLight sl = (Cfg.CHModule_ShiftLight)((Cfg.CHModule)back[2].ch_cfg).config;
            // The shift-light module was never edited, so 80 is the value its default config
            // carried through the file.
            Assert.Equal((byte)80, sl.brightness);
            Cfg c2 = NewDash();
            // Every imported config must also be accepted by SetConfig on a further fresh
            // instance.
            Assert.All(back, c => Assert.True(c2.SetConfig(c.id, c.ch_cfg)));
        }

        [Fact]
        public void CorruptConfigFileIsRefused()
        {
            Cfg a = NewDash();
            string f = Path.Combine(dir, "bad.cfg");
            Assert.True(a.SaveFile(f, 1));
            byte[] b = File.ReadAllBytes(f);
            // Flips bits in the middle byte with no checksum repair, so LoadFile must return false
            // instead of loading altered data.
            b[b.Length / 2] ^= 0x5A;
            File.WriteAllBytes(f, b);
            Assert.False(NewDash().LoadFile(f, 1));
        }

        [Fact]
        public void InvalidCanDeviceIsRefusedAndSizeFixedUp()
        {
            Cfg a = NewDash();
            // The edits below change sub.ch_list, the same array object that can.config holds.
            // Each SetConfig therefore sees them without can.config being reassigned.
            Cfg.CHCANBus can = RxDevice(a, "C17");
            Cfg.CHCANBus_SubCH sub = (Cfg.CHCANBus_SubCH)can.config;
            sub.ch_list[0].n_ch = 0;               // empty list: LoadDataCAN would refuse it
            Assert.False(a.SetConfig("C01", can));
            sub.ch_list[0].n_ch = 1;
            sub.ch_list[0].lst_ch[0].ch_in = "C99"; // no such channel
            Assert.False(a.SetConfig("C01", can));
            Cfg.CHCANBus rx = Get<Cfg.CHCANBus>(a, "C09");
            Cfg.CHCANBus_SubCH rsub = (Cfg.CHCANBus_SubCH)rx.config;
            rsub.type_dir = Cfg.CAN_DIR_SALIDA;     // C09..C16 only receive
            rx.config = rsub;
            Assert.False(a.SetConfig("C09", rx));
            // With valid slots C17 and C20 the device is accepted, even though C20 is neither
            // named nor enabled.
            Assert.True(a.SetConfig("C01", RxDevice(a, "C17", "C20")));
            Assert.Equal(16 + 7 + 2 * 14, Get<Cfg.CHCANBus>(a, "C01").tam_cnf);
            // After a valid set, sts_cfg reports C01 as configured.
            Assert.True(Info(a, "C01").sts_cfg);
        }

        [Fact]
        public void DashChannelRules()
        {
            Cfg a = NewDash();
            Cfg.CHDash gen = Get<Cfg.CHDash>(a, "U05");
            gen.tam_cnf = 0;
            Assert.True(a.SetConfig("U05", gen));                      // no input: kept but disabled
            // tam_cnf reads 104 although 0 was passed in, and sts_cfg is false for the channel
            // without an input.
            Assert.Equal((104, false), (Get<Cfg.CHDash>(a, "U05").tam_cnf, Info(a, "U05").sts_cfg));
            gen.type = Cfg.DASH_TYPE_MASTER;                            // master type outside U00
            Assert.False(a.SetConfig("U05", gen));
            Cfg.CHDash m = Get<Cfg.CHDash>(a, "U00");
            // A master config with backlight 101 is refused.
            m.config = new Cfg.CHDash_Master { backlight = 101 };
            Assert.False(a.SetConfig("U00", m));
        }

        [Fact]
        public void MonitorAndSimulatorListsFollowEnabledChannels()
        {
            Cfg a = NewDash();
            string[] ids = null, sim = null;
            // The returned count equals the array length. U02 is absent by default; once it is
            // named and its status set, it appears and the count rises by one.
            byte n = a.GetListCHMonitor(ref ids);
            Assert.Equal(n, ids.Length);
            Assert.DoesNotContain("U02", ids);
            Assert.True(a.ChangeName("U02", "LapDiff") && a.ChangeStatus("U02", true));
            Assert.Equal(n + 1, a.GetListCHMonitor(ref ids));
            Assert.Contains("U02", ids);
            Assert.Equal(a.GetListCHSimulator(ref sim), sim.Length);
            // Every monitored ID is also in the simulator list.
            Assert.Subset(ids.ToHashSet(), sim.ToHashSet());

            Cfg.ChannelInfo[] dash = null;
            // The typed overload returns ChannelInfo records: 34 dash channels, with U33 at index
            // 33.
            Assert.Equal(34, a.GetListCHMonitor(Cfg.TYPE_CH_DASH, ref dash));
            Assert.Equal("U33", dash[33].id);
            Assert.Equal(a.GetCantCh(Cfg.TYPE_CH_ALARM), a.GetListCHMonitor(Cfg.TYPE_CH_ALARM, ref dash));
            // SetValuesCH stores a value and time that the next monitor listing reports with
            // sts_mon true. Only the first float is checked.
            Assert.True(a.SetValuesCH("U01", 3.5f, 3.5f, 42));
            a.GetListCHMonitor(Cfg.TYPE_CH_DASH, ref dash);
            Assert.Equal((true, 3.5f, 42u), (dash[1].sts_mon, dash[1].value, dash[1].time));
        }

        [Fact]
        public void CanSlotsFreeUntilReferenced()
        {
            Cfg a = NewDash();
            // A default dash has 17 free CAN slots, and C17 is the first free receive ID.
            // Referencing C17 and C18 from C01 moves the first free ID to C19.
            Assert.Equal(17, a.GetCAN_SlotAvailable());
            Assert.Equal("C17", a.GetCAN_SidRXFree());
            Assert.True(a.SetConfig("C01", RxDevice(a, "C17", "C18")));
            Assert.Equal("C19", a.GetCAN_SidRXFree());
            Assert.True(a.ChangeName("C18", "Boost") && a.ChangeName("C01", "ECU") && a.ChangeName("C20", "Old"));
            Assert.True(a.ChangeStatus("C20", true));
            a.UpdateCANSubStatus();
            // After UpdateCANSubStatus, the named channels in C01's receive setup (C01 and C18)
            // have status 1. C17 is referenced but unnamed and stays 0. C20 is named and enabled
            // but unreferenced, and reads 0.
            Assert.Equal((1, 1, 0, 0), (Info(a, "C01").status, Info(a, "C18").status, Info(a, "C17").status, Info(a, "C20").status));
        }

        // Models with paddle-shift, system and motor-driver channels: the defaults of the channel
        // kinds validated by ValidCAN/Sytem/PShift/MDriver keep their state across save and load.
        [Theory]
        [InlineData(ptcDevice.DevCodes.TALDAVO_SHIFT)]
        [InlineData(ptcDevice.DevCodes.TALDAVO_SHIFT_PTC)]
        [InlineData(ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)]
        public void OtherModelsDefaultsSurviveSaveAndLoad(ptcDevice.DevCodes model)
        {
            // Instance a is saved untouched, so the file holds only the model's defaults.
            Cfg a = new Cfg(model), b = new Cfg(model);
            string f = Path.Combine(dir, "m.cfg");
            Assert.True(a.SaveFile(f, 1), a.exception?.Message);
            Assert.True(b.LoadFile(f, 1), b.exception?.Message);
            // Channels are compared by index within each kind, using the kind-filtered GetInfoCH
            // overload.
            string[] kinds = { Cfg.TYPE_CH_CAN, Cfg.TYPE_CH_SYSTEM, Cfg.TYPE_CH_PSHIFT, Cfg.TYPE_CH_MDRIVER };
            foreach (string k in kinds)
                for (int n = 0; n < a.GetCantCh(k); n++)
                {
                    Cfg.ChannelInfo x = new Cfg.ChannelInfo(), y = new Cfg.ChannelInfo();
                    Assert.True(a.GetInfoCH(n, k, ref x) && b.GetInfoCH(n, k, ref y));
                    Assert.Equal((x.id, x.status, x.sts_cfg), (y.id, y.status, y.sts_cfg));
                }
            string f2 = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "b")).FullName, "m.cfg");
            Assert.True(b.SaveFile(f2, 1), b.exception?.Message);
            // Re-saving the loaded copy must reproduce the first file byte for byte, so loading
            // leaves the defaults unchanged.
            Assert.Equal(File.ReadAllBytes(f), File.ReadAllBytes(f2));
        }
    }
}
