/*
 * Round-trips three file kinds: a single signal-generator configuration, a multi-channel generator
 * with per-channel samples, and an info block of ID/value items written with a file header. Each
 * kind is saved by one instance, loaded into a fresh one and compared field by field. Refusal
 * tests alter a saved file and expect the load to return false. Edit recomputes the trailing CRC,
 * so a deliberate change is refused for its content alone; FlipByte leaves the CRC stale, so the
 * check itself is exercised.
 */
using System;
using System.IO;
using System.Linq;
using Taldavo;
using Xunit;

namespace Tests.Taldavo
{
    /// <summary>
    /// Signal-generator, multi-generator and info-block files, as ProcessCmd's LOAD/SAVE_FILE_GEN_SIGNAL,
    /// LOAD/SAVE_FILE_MULTIGEN and LOAD/SAVE_FILE_INFO_GRAL (ptcNG.PublicApi.cs) and the info accessors
    /// (ptcNG.PublicApi.cs) use them.
    /// </summary>
    public class GeneratorInfoFileTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "gentest_" + Guid.NewGuid().ToString("N"));

        public GeneratorInfoFileTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        string PathOf(string name) { return Path.Combine(dir, name); }

        // Rewrites a file's trailing CRC-16 (big-endian) after an edit, so only the edit is refused.
        static void Edit(string file, Action<byte[]> edit)
        {
            byte[] b = File.ReadAllBytes(file);
            edit(b);
            ushort crc = 0xFFFF;
            // The CRC starts at 0xFFFF and covers every byte except the last two, which hold the
            // checksum itself. The result is written back into those two bytes.
            ptcDef.CalculeCRC(b, 0, b.Length - 2, ref crc);
            Convertion.UInt16_to_Byte(crc, ref b, b.Length - 2, 1);
            File.WriteAllBytes(file, b);
        }

        static void FlipByte(string file, int at)
        {
            byte[] b = File.ReadAllBytes(file);
            // XOR with 0x20 changes one bit and leaves the saved CRC stale, so the load must
            // detect the mismatch.
            b[at] ^= 0x20;
            File.WriteAllBytes(file, b);
        }

        static ptcGenSignal.GenSignalCnf Signal()
        {
            // 2048 points of a sine centred on 5000 with amplitude 4000, so the values run from
            // 1000 to 9000. The angle i*PI/1024 covers one full period over the 2048 points. Point
            // 7 is overwritten in the refusal test.
            return new ptcGenSignal.GenSignalCnf
            {
                period = 20, v_conv = 2.5f, unidad = "bar", ciclos = 3, duration = 60000, n_points = 2048,
                points = Enumerable.Range(0, 2048).Select(i => (ushort)(5000 + 4000 * Math.Sin(i * Math.PI / 1024))).ToArray(),
                marks = new ushort[] { 5, 100 },
            };
        }

        [Fact]
        public void GenSignalConfigFileSavedAndLoaded()
        {
            var a = new ptcGenSignal();
            Assert.True(a.SetConfig(Signal()));
            Assert.True(a.SaveCnfFile(PathOf("pump.gsg")));
            var b = new ptcGenSignal();
            Assert.True(b.LoadCnfFile(PathOf("pump.gsg")));

            var x = new ptcGenSignal.GenSignalCnf();
            var y = new ptcGenSignal.GenSignalCnf();
            a.GetConfig(ref x);
            b.GetConfig(ref y);
            Assert.Equal((x.period, x.v_conv, x.unidad, x.ciclos, x.duration, x.n_points), (y.period, y.v_conv, y.unidad, y.ciclos, y.duration, y.n_points));
            Assert.Equal(x.points, y.points);
            Assert.Equal(x.marks, y.marks);
            // The loaded name_cnf is the file name without directory or extension ("pump"), and
            // the full name matches the saving instance's.
            Assert.Equal(("pump", a.name_config_full), (b.name_cnf, b.name_config_full));
        }

        [Fact]
        public void GenSignalFileRefusedOnCrcVersionAndValues()
        {
            var a = new ptcGenSignal();
            Assert.True(a.SetConfig(Signal()));
            Assert.True(a.SaveCnfFile(PathOf("pump.gsg")));
            FlipByte(PathOf("pump.gsg"), 10);
            // One flipped bit at offset 10 with a stale CRC is refused.
            Assert.False(new ptcGenSignal().LoadCnfFile(PathOf("pump.gsg")));
            // The file is saved afresh so the version check starts from an intact file.
            Assert.True(a.SaveCnfFile(PathOf("pump.gsg")));
            Edit(PathOf("pump.gsg"), b => b[1] = 2);                       // version 2, newer than the library
            Assert.False(new ptcGenSignal().LoadCnfFile(PathOf("pump.gsg")));

            ptcGenSignal.GenSignalCnf c = Signal();
            // A single point above GEN_VALUE_MAX makes SetConfig refuse the whole configuration.
            c.points[7] = ptcGenSignal.GEN_VALUE_MAX + 1;
            Assert.False(a.SetConfig(c));
        }

        static ptcMultiGen.MultiGen_ChSample[] Ramp(int n, float k)
        {
            // Gives n samples at times 10*i with value k*i; for example, Ramp(3, 0.25f) gives (0,
            // 0), (10, 0.25), (20, 0.5).
            return Enumerable.Range(0, n).Select(i => new ptcMultiGen.MultiGen_ChSample { time = (uint)(10 * i), value = k * i }).ToArray();
        }

        [Fact]
        public void MultiGenConfigFileSavedAndLoaded()
        {
            string[] ids = { "S00", "I00" };
            // The channels are fixed by the ID array passed to the constructor. GetConfig runs
            // first, so chs already has one entry per channel before its limits are edited.
            var a = new ptcMultiGen(ids);
            var cnf = new ptcMultiGen.MultiGen_Config();
            a.GetConfig(ref cnf);
            cnf.time_base = 10; cnf.time_signal = 5000; cnf.cycles = 4; cnf.duration = 20000;
            cnf.chs[0].min = 0; cnf.chs[0].max = 9000; cnf.chs[1].min = -1.5f; cnf.chs[1].max = 4.5f;
            Assert.True(a.SetConfig(cnf));
            Assert.True(a.SetDataCH("S00", Ramp(50, 100)));
            Assert.True(a.SetDataCH("I00", Ramp(20, 0.25f)));
            Assert.True(a.SaveCnfFile(PathOf("lap.mgn")));

            var b = new ptcMultiGen(ids);
            Assert.True(b.LoadCnfFile(PathOf("lap.mgn")));
            var got = new ptcMultiGen.MultiGen_Config();
            b.GetConfig(ref got);
            Assert.Equal((cnf.time_base, cnf.time_signal, cnf.cycles, cnf.duration, cnf.n_ch), (got.time_base, got.time_signal, got.cycles, got.duration, got.n_ch));
            // chs is compared element by element, so both channels' min and max must survive.
            Assert.Equal(cnf.chs, got.chs);
            ptcMultiGen.MultiGen_ChSample[] s = null;
            Assert.True(b.GetDataCH("S00", ref s));
            Assert.Equal(Ramp(50, 100), s);
            Assert.True(b.GetDataCH("I00", ref s));
            Assert.Equal(Ramp(20, 0.25f), s);
            // The name comes from the file name, and the loaded estimate_size matches the saving
            // instance's.
            Assert.Equal(("lap", a.estimate_size), (b.name_cnf, b.estimate_size));
        }

        [Fact]
        public void MultiGenFileRefusedOnCrcVersionAndChannels()
        {
            var a = new ptcMultiGen(new[] { "S00", "I00" });
            Assert.True(a.SetDataCH("S00", Ramp(5, 1)));
            Assert.True(a.SaveCnfFile(PathOf("lap.mgn")));
            Assert.False(new ptcMultiGen(new[] { "S00" }).LoadCnfFile(PathOf("lap.mgn")));   // other channel count
            Edit(PathOf("lap.mgn"), b => b[1] = 2);                                           // version 2
            Assert.False(new ptcMultiGen(new[] { "S00", "I00" }).LoadCnfFile(PathOf("lap.mgn")));
            // Saved again before the CRC test, so the flipped byte is the only difference.
            Assert.True(a.SaveCnfFile(PathOf("lap.mgn")));
            FlipByte(PathOf("lap.mgn"), 20);
            Assert.False(new ptcMultiGen(new[] { "S00", "I00" }).LoadCnfFile(PathOf("lap.mgn")));
        }

        [Fact]
        public void InfoBlockFileSavedAndLoaded()
        {
            var a = new ptcBInfo();
            // PILOTO is set through a plain string ID.
            Assert.True(a.SetValueByID("PILOTO", "Ana Gil"));
            Assert.True(a.SetValueByID(ptcBInfo.INFO_GRAL_ID_COMMENT, "wet track"));
            Assert.False(a.SetValueByID(ptcBInfo.INFO_GRAL_ID_MODEL, "Other"));              // read-only
            // After SetList, GetItem(2) returns CIRCUITO with write true.
            Assert.True(a.SetList(new[] { new ptcBInfo.InfoItem { id = "CIRCUITO", value = "Jarama" } }));
            var header = new ptcDef.HeaderFiles { model = ptcDevice.NAME_MODEL_AD_DASH, firmware = "5.00" };
            // Save and load use the same alignment value, and the header supplies the model and
            // firmware.
            Assert.True(a.SaveFile(PathOf("s1.inf"), AcqFileBuilder.Align, header), a.exception?.Message);

            var b = new ptcBInfo();
            Assert.True(b.LoadFile(PathOf("s1.inf"), AcqFileBuilder.Align), b.exception?.Message);
            ptcBInfo.InfoItem[] x = null, y = null;
            a.GetList(ref x);
            b.GetList(ref y);
            // The whole list must match item by item.
            Assert.Equal(x, y);
            var item = new ptcBInfo.InfoItem();
            Assert.True(b.GetItem(2, ref item));
            Assert.Equal(("CIRCUITO", "Jarama", true), (item.id, item.value, item.write));
        }

        [Fact]
        public void InfoFileRefusedOnCrcAndSize()
        {
            var a = new ptcBInfo();
            Assert.True(a.SetValueByID("PILOTO", "Ana"));
            Assert.True(a.SaveFile(PathOf("s1.inf"), AcqFileBuilder.Align, new ptcDef.HeaderFiles { model = "AdDash", firmware = "5.00" }));
            // Byte 60 is flipped while the saved CRC is left stale.
            FlipByte(PathOf("s1.inf"), 60);
            Assert.False(new ptcBInfo().LoadFile(PathOf("s1.inf"), AcqFileBuilder.Align));
            // A file of only 122 bytes is refused on size.
            File.WriteAllBytes(PathOf("short.inf"), new byte[122]);
            Assert.False(new ptcBInfo().LoadFile(PathOf("short.inf"), AcqFileBuilder.Align));
            // A block whose declared size disagrees with the file is refused even with a good CRC.
            Assert.True(a.SaveFile(PathOf("s1.inf"), AcqFileBuilder.Align, new ptcDef.HeaderFiles { model = "AdDash", firmware = "5.00" }));
            // Byte 10 is incremented and the CRC rewritten, so the size mismatch is the only
            // possible reason for the refusal.
            Edit(PathOf("s1.inf"), b => b[10]++);
            Assert.False(new ptcBInfo().LoadFile(PathOf("s1.inf"), AcqFileBuilder.Align));
        }
    }
}
