using System;
using System.IO;
using System.Linq;
using System.Text;
using Taldavo;
using Xunit;
using static Tests.Taldavo.AcqFileBuilder;

namespace Tests.Taldavo
{
    /// <summary>
    /// Acquisition files through ptcAdq/ptcBAdq/ptcBResult, as the download, LOAD_ORIGINAL_FILE,
    /// GET_MERGE_CHANNELS, SET_FILTERS_CH and GET_ACQFILE_GPS_DATA (ptcNG.StatusAndFiles.cs, ptcNG.PublicApi.cs) call them.
    /// </summary>
    public class AcquisitionTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "adqtest_" + Guid.NewGuid().ToString("N"));
        static readonly DateTime Start = new DateTime(2024, 5, 17, 10, 30, 0);

        public AcquisitionTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        // RPM ramp at 10 Hz: 1000, 1100, ... one step a sample.
        static Ch Rpm(float from) { return Channel("S00", 10, t => from + 1000f * (float)t); }

        string Pla(params byte[][] parts)
        {
            string pla = Path.Combine(dir, "run.pla");
            Assert.Equal(ptcAdq.ReturnCodes.OK, SavePla(pla, null, parts));
            return pla;
        }

        [Fact]
        public void RecordingLoadedAndChannelsRead()
        {
            ptcAdq.fileADQ f = Load(Pla(Recording(Start, 10000, new[] { Rpm(1000) })));

            var item = new ptcBInfo.InfoItem();
            Assert.True(f.b_info.cnf.GetItem(ptcBInfo.INFO_GRAL_ID_MODEL, ref item));
            Assert.Equal("AdDash", item.value);
            Assert.NotNull(f.b_config.cnf);
            ptcBAdq adq = f.b_adq.cnf;
            Assert.Equal((Start, 10000u), (adq.acq_date, adq.acq_duration));

            ptcBAdq.ChannelInfoFull full;
            Assert.True(adq.GetChannelInfoIdx(0, out full));
            Assert.Equal(("S00", SubId("S00"), "S00 name", "u", 100u, 100u), (full.id, full.sub_id, full.name, full.unity, full.rate, full.cant));
            ptcBAdq.ChannelInfo info;
            Assert.True(adq.GetChannelInfo(SubId("S00"), out info));
            Assert.Equal((1000f, 10900f, 5950f), (info.min, info.max, info.media));
            float[] v;
            Assert.True(adq.GetChannelValue(0, out v));
            Assert.Equal(Enumerable.Range(0, 100).Select(k => 1000f + 100 * k), v);
            Assert.False(adq.GetChannelValue(adq.ch_cant, out v));
        }

        [Fact]
        public void FiltersWrittenToFilteredCopy()
        {
            // S00: 0 for 5 s then 1000; I00: constant 100.
            string pla = Pla(Recording(Start, 10000, new[] { Channel("S00", 10, t => t < 5 ? 0f : 1000f), Channel("I00", 10, t => 100f) }));
            var filters = new[]
            {
                new ptcAdq.filterChannel { id_ch = "S00", filter = new ptcBAdq.chFilters { filter_type = ptcBAdq.ADQ_FILTERS.ADQ_FILTER_AVERAGE_MOVE, value_optional = 4 } },
                new ptcAdq.filterChannel { id_ch = "I00", filter = new ptcBAdq.chFilters { filter_type = ptcBAdq.ADQ_FILTERS.ADQ_FILTER_LP, fcutoff = 1 } },
            };
            Assert.Equal(ptcAdq.ReturnCodes.OK, ptcAdq.SetFilterChannel(pla, Align, filters));

            ptcBAdq filtered = Load(Path.Combine(dir, "run_F.pla")).b_adq.cnf;
            Assert.Equal(new[] { 0f, 250f, 500f, 750f, 1000f }, Values(filtered, "S00").Skip(49).Take(5));
            // First-order low-pass at the channel's 10 Hz: alpha = T/(T+RC) = 0.1/1.1, from 0.
            double alpha = 0.1 / 1.1;
            float[] lp = Values(filtered, "I00");
            for (int n = 0; n < 100; n += 33) Assert.Equal(100 * (1 - Math.Pow(1 - alpha, n + 1)), lp[n], 3);
            // The source file is left as it was.
            Assert.Equal(1000f, Values(Load(pla).b_adq.cnf, "S00")[50]);
        }

        [Fact]
        public void MergedChannelsFftPeaksAtSineFrequency()
        {
            // Two 200 Hz channels carrying a 12.5 Hz sine about +1 and -1, and one 10 Hz channel
            // that the merge at 5 ms leaves out; 4096 samples give two 2048-point FFT blocks.
            Func<double, double> sine = t => Math.Sin(2 * Math.PI * 12.5 * t);
            string pla = Pla(Recording(Start, 20480, new[] { Channel("I00", 200, t => (float)(sine(t) + 1)), Channel("I01", 200, t => (float)(sine(t) - 1)), Rpm(1000) }));
            ptcBAdq adq = Load(pla).b_adq.cnf;

            ptcBAdq.ChannelInfoMerged m;
            Assert.True(adq.MergeChannels(out m, 5, new[] { "I00", "I01", "S00" }));
            Assert.Equal((4096u, 200u), (m.cant, m.frequency));
            Assert.Equal(sine(0.1), m.values[20], 5);
            m.dsp = new ptcBAdq.ChannelInfoDSP();
            Assert.True(adq.DSP_FFT(m.values, m.frequency, ref m.dsp));
            Assert.Equal(12.5, m.dsp.freq_max, 3);
            // S00 alone at 100 ms gives 204 samples, less than one 2048-point block: no spectrum.
            Assert.True(adq.MergeChannels(out m, 100, new[] { "S00" }));
            Assert.False(adq.DSP_FFT(m.values, m.frequency, ref m.dsp));
            Assert.False(adq.MergeChannels(out m, 7, new[] { "I00" }));
        }

        [Fact]
        public void SplitRecordingJoinedIntoOnePla()
        {
            byte[] p1 = Recording(Start, 10000, new[] { Rpm(1000) });
            byte[] p2 = Recording(Start.AddSeconds(10), 10000, new[] { Rpm(5000) });
            var change = new ptcBInfo();
            Assert.True(change.SetValueByID("PILOTO", "Ana"));
            string pla = Path.Combine(dir, "run.pla");
            Assert.Equal(ptcAdq.ReturnCodes.OK, SavePla(pla, change, p1, p2));

            ptcAdq.fileADQ f = Load(pla);
            Assert.Equal((Start, 20000u), (f.b_adq.cnf.acq_date, f.b_adq.cnf.acq_duration));
            float[] v = Values(f.b_adq.cnf, "S00");
            Assert.Equal(Enumerable.Range(0, 100).Select(k => 1000f + 100 * k).Concat(Enumerable.Range(0, 100).Select(k => 5000f + 100 * k)), v);
            var item = new ptcBInfo.InfoItem();
            Assert.True(f.b_info.cnf.GetItem("PILOTO", ref item));
            Assert.Equal("Ana", item.value);
        }

        [Fact]
        public void LapsOfJoinedRecordingExported()
        {
            // No beacon: each part closes one lap running to its last sample (9900 ms).
            ptcAdq.fileADQ f = Load(Pla(Recording(Start, 10000, new[] { Rpm(1000) }), Recording(Start.AddSeconds(10), 10000, new[] { Rpm(1000) })));
            string cwd = Directory.GetCurrentDirectory();
            string[] before = Directory.GetFiles(cwd, "Laps_Export_*.csv");
            Assert.True(f.b_result.cnf.ExportLaps(), f.b_result.cnf.exception?.Message);
            string csv = Directory.GetFiles(cwd, "Laps_Export_*.csv").Except(before).Single();   // ExportLaps writes to the working directory
            try
            {
                Assert.Equal(new[] { "Lap;OffTime(ms);Duration(ms);Distance(m)", "1;0;9900;0", "2;10000;9900;0" }, File.ReadAllLines(csv));
            }
            finally { File.Delete(csv); }
            Assert.False(new ptcBResult().ExportLaps());
        }

        [Fact]
        public void BeaconLapsGetTheirOwnStatisticsAndLapDiff()
        {
            // Beacon S03 cuts a lap at 5 s; Y03 holds a lap-time diff, and no lap-number channel is there.
            byte[] rec = Recording(Start, 10000, new[] { Rpm(1000), Channel("S03", 10, t => t < 5 ? 0f : 5000f), Channel("Y03", 10, t => t < 5 ? -1.5f : 2.5f) });
            // The part loaded as ptcAdq.SaveFile loads it for the RESULT block's per-lap statistics.
            var adq = new ptcBAdq(ptcDevice.DevCodes.AD_DASH, 5f) { rpm_id = "S00", beacon_id = "S03", laptime_diff_id = "Y03" };
            int off = Encoding.ASCII.GetString(rec).IndexOf("MUESTREO\0");
            Assert.Equal(ptcBAdq.ReturnCodes.OK, adq.LoadAcquisition(rec, off, (int)BitConverter.ToUInt32(rec, off + 10) + 14, Align));
            ptcBAdq.AdqLapsData_Ch lap1 = adq.gen_laps.laps[0].ch_list[0], lap2 = adq.gen_laps.laps[1].ch_list[0];
            // From 2500 rpm (1.5 s) on, samples count as working (the _h fields).
            Assert.Equal((2, 1000f, 2500f, 2600f, 5900f), (adq.gen_laps.n_laps, lap1.min, lap1.max, lap1.min_h, lap1.max_h));
            Assert.Equal((6000f, 10900f), (lap2.min_h, lap2.max_h));
            // Each lap's samples carry the diff read 200 records after its cut (clamped to the last record), the last lap's from the start.
            Assert.Equal(Enumerable.Repeat(2.5f, 50).Concat(Enumerable.Repeat(-1.5f, 50)), Values(adq, "Y03"));
        }

        [Fact]
        public void JoinedPartsRtcAddsTheGapFromThePreviousPartsStart()
        {
            Func<int, byte[]> part = s => Recording(Start.AddSeconds(s), 10000, new[] { Channel("R04", 10, t => 50f) });
            ptcBAdq adq = Load(Pla(part(0), part(20), part(40))).b_adq.cnf;
            string cwd = Directory.GetCurrentDirectory();
            Assert.True(adq.ExportDataCHDelta());            // writes R04.csv to the working directory
            string[] rtc = File.ReadAllLines(Path.Combine(cwd, "R04.csv")).Skip(1).Select(l => l.Split(';')[1]).ToArray();
            File.Delete(Path.Combine(cwd, "R04.csv"));
            // Each part starts at the duration before it plus the gap from the previous part's start date.
            Assert.Equal(new[] { "0", "30000", "40000" }, new[] { rtc[0], rtc[100], rtc[200] });
        }

        [Fact]
        public void GpsTrackOfRecordingSplitIntoLaps()
        {
            // Three 20 s turns of a 100 m circle at 10 Hz, starting opposite the start/finish point
            // that the configuration holds (S01 references).
            const double lat0 = 40.0, lon0 = -3.0, r = 100.0 / 6371000 * 180 / Math.PI;
            Func<double, double> lat = t => lat0 + r * Math.Cos(Math.PI + 2 * Math.PI * t / 20);
            Func<double, double> lon = t => lon0 + r / Math.Cos(lat0 * Math.PI / 180) * Math.Sin(Math.PI + 2 * Math.PI * t / 20);
            var cfg = new ptcBConfig(ptcDevice.DevCodes.AD_DASH);
            object o = null;
            Assert.True(cfg.GetConfig(ptcBConfig.ID_CH_RUN_LAP_TIME, ref o));
            var start = (ptcBConfig.CHSpecial)o;
            start.value_ref1 = (float)lat(-10);
            start.value_ref2 = (float)lon(-10);
            Assert.True(cfg.SetConfig(ptcBConfig.ID_CH_RUN_LAP_TIME, start));
            string pla = Pla(Recording(Start, 60000, new[] { Channel("R02", 10, t => (float)lat(t)), Channel("R03", 10, t => (float)lon(t)), Channel("R01", 1, t => 103000f + (float)t) }, cfg));

            ptcBAdq.gpsData gps;
            ptcBAdq adq = Load(pla).b_adq.cnf;
            Assert.True(adq.GetGPSInfo(out gps));
            Assert.Equal((start.value_ref1, start.value_ref2, 600u), (gps.latitude_ref, gps.longitude_ref, gps.latitude.cant));
            Assert.True(adq.CalculeLaps(ref gps, 0.0002f));
            // Crossings near 10 s, 30 s and 50 s: an out-lap, two full laps, and the rest.
            Assert.Equal(4, gps.laps.Length);
            Assert.InRange(gps.laps[0].latitude.Length, 100, 105);
            Assert.All(new[] { gps.laps[1], gps.laps[2] }, l => Assert.InRange(l.latitude.Length, 199, 201));
            Assert.Equal(600, gps.laps.Sum(l => l.latitude.Length));
            // The GPS time channel (R01) is optional: the same laps without it.
            gps.time = new ptcBAdq.ChannelInfoGps();
            Assert.True(adq.CalculeLaps(ref gps, 0.0002f));
            Assert.Equal(4, gps.laps.Length);
        }

        [Fact]
        public void RawPartsRefusedOnSizeMarkersAndBlocks()
        {
            byte[] good = Recording(Start, 10000, new[] { Rpm(1000) });
            Func<Action<byte[]>, ptcAdq.ReturnCodes> join = edit =>
            {
                byte[] b = (byte[])good.Clone();
                edit(b);
                return SavePla(Path.Combine(dir, "bad.pla"), null, b);
            };
            Assert.Equal(ptcAdq.ReturnCodes.ERR_TAM, join(b => b[2]++));                     // declared size
            Assert.Equal(ptcAdq.ReturnCodes.ERR_FORMAT_FILE, join(b => b[0] = (byte)'#'));  // opening "$$"
            Assert.Equal(ptcAdq.ReturnCodes.ERR_FORMAT_FILE, join(b => b[6] = 3));          // fewer than 4 blocks
            Assert.Equal(ptcAdq.ReturnCodes.ERR_BLOCK, join(b => b[7 + 10 + 3] = 0x7F));    // info block runs past the end
            Assert.Equal(ptcAdq.ReturnCodes.ERR_TAM, SavePla(Path.Combine(dir, "bad.pla"), null, good.Take(3000).ToArray()));
            // A continuation part must carry the first part's channels.
            byte[] other = Recording(Start, 10000, new[] { Rpm(1000), Channel("I00", 10, t => 1f) });
            Assert.Equal(ptcAdq.ReturnCodes.ERR_BADQ, SavePla(Path.Combine(dir, "bad.pla"), null, good, other));
        }
    }
}
