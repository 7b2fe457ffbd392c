using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Taldavo;
using Xunit;

namespace Tests.Taldavo
{
    /// <summary>
    /// Builds a raw AdDash recording (one part as the device stores it, ptcAdq.CheckFileAdq):
    /// "$$" | u32 total | u8 4 | INFO block | CONFIG block | MUESTREO block | RESULT block | "$$",
    /// little-endian, each block a 10-byte id and a u32 size in front of its payload. The info and
    /// configuration blocks come from the library (GenInfo, GenConfig).
    /// </summary>
    static class AcqFileBuilder
    {
        /// <summary>AdDash byte order (ptcDevice ALIGNMENT_MODEL), what the program passes as devPtc.alignment.</summary>
        public const byte Align = 0;
        const string Firmware = "5.00";

        public struct Ch { public string Id; public ushort Hz; public Func<double, float> Value; }

        /// <summary>A float channel sampled at hz; value gets the time in seconds.</summary>
        public static Ch Channel(string id, ushort hz, Func<double, float> value) { return new Ch { Id = id, Hz = hz, Value = value }; }

        /// <summary>The channel's number in the AdDash channel table, which the recording uses as sub_id.</summary>
        public static byte SubId(string id)
        {
            byte sub = ptcBConfig.GetValuesCHPredef(id, (int)ptcDevice.DevCodes.AD_DASH, 5f).sub_id;
            Assert.True(sub != 255, id + " is no AdDash channel");
            return sub;
        }

        public static byte[] Recording(DateTime start, uint durationMs, Ch[] chs, ptcBConfig cfg = null)
        {
            // MUESTREO: 4 fields, each id(10) name(15) u32 size data
            var list = new List<byte> { (byte)chs.Length };
            foreach (Ch c in chs)
                list.AddRange(Fixed(c.Id, 4).Concat(new[] { SubId(c.Id) }).Concat(Fixed(c.Id + " name", 15)).Concat(Fixed("u", 7))
                    .Concat(BitConverter.GetBytes(c.Hz)).Concat(new[] { (byte)'F' }));
            var fh = new byte[7];
            Convertion.FH_to_Byte(start, ref fh, 0, Align);
            // One record every shortest period, holding the channels due at that time.
            uint step = chs.Min(c => 1000u / c.Hz);
            var data = new List<byte>();
            for (uint t = 0; t < durationMs; t += step)
            {
                Ch[] due = chs.Where(c => t % (1000u / c.Hz) == 0).ToArray();
                data.AddRange(BitConverter.GetBytes(t));
                data.Add((byte)due.Length);
                foreach (Ch c in due) { data.Add(SubId(c.Id)); data.AddRange(BitConverter.GetBytes(c.Value(t / 1000.0))); }
            }
            var adq = new List<byte> { 4 };
            adq.AddRange(Field("CANALES", list)); adq.AddRange(Field("FH_INICIO", fh));
            adq.AddRange(Field("DURACION", BitConverter.GetBytes(durationMs))); adq.AddRange(Field("DATOS", data));

            byte[] info = null;
            new ptcBInfo().GenInfo(ref info, Align);
            // MODELO EQ and FIRMWARE are read-only for the setters: write them into the block as the device does.
            SetInfo(info, ptcBInfo.INFO_GRAL_ID_MODEL, ptcDevice.NAME_MODEL_AD_DASH);
            SetInfo(info, ptcBInfo.INFO_GRAL_ID_FIRMWARE, Firmware);
            byte[] config = null;
            var ident = new ptcBConfig.ConfigIdent { model = ptcDevice.NAME_MODEL_AD_DASH, firmware = Firmware };
            Assert.Equal(ptcBConfig.ReturnCodes.OK, (cfg ?? new ptcBConfig(ptcDevice.DevCodes.AD_DASH)).GenConfig(ref config, Align, ident));

            var blocks = new List<byte>(info);
            blocks.AddRange(config.Take(config.Length - 62));                 // less CRC and name
            blocks.AddRange(Fixed("MUESTREO", 10)); blocks.AddRange(BitConverter.GetBytes((uint)adq.Count)); blocks.AddRange(adq);
            blocks.AddRange(Fixed("RESULT", 10)); blocks.AddRange(BitConverter.GetBytes(1u)); blocks.Add(0);
            var file = new List<byte> { (byte)'$', (byte)'$' };
            file.AddRange(BitConverter.GetBytes((uint)blocks.Count + 9)); file.Add(4);
            file.AddRange(blocks); file.Add((byte)'$'); file.Add((byte)'$');
            return file.ToArray();
        }

        public static ptcNG.filesAdq Parts(params byte[][] parts)
        {
            return new ptcNG.filesAdq { files = parts.Select(p => new ptcNG.fileAdqInt { data = p, tam = (uint)p.Length }).ToArray() };
        }

        /// <summary>Joins the parts into a .pla as the download does (ptcNG.StatusAndFiles.cs SaveFile call).</summary>
        public static ptcAdq.ReturnCodes SavePla(string path, ptcBInfo change, params byte[][] parts)
        {
            return ptcAdq.SaveFile(path, Parts(parts), change ?? new ptcBInfo(), "", Align);
        }

        public static ptcAdq.fileADQ Load(string path)
        {
            var f = new ptcAdq.fileADQ();
            Assert.Equal(ptcAdq.ReturnCodes.OK, ptcAdq.LoadFileAdqPlot(path, ref f, Align));
            return f;
        }

        /// <summary>Values of a channel of a loaded .pla, found by id.</summary>
        public static float[] Values(ptcBAdq adq, string id)
        {
            for (byte i = 0; i < adq.ch_cant; i++)
            {
                ptcBAdq.ChannelInfoFull ci;
                float[] v;
                if (adq.GetChannelInfoIdx(i, out ci) && ci.id == id && adq.GetChannelValue(i, out v)) return v;
            }
            throw new KeyNotFoundException(id);
        }

        static void SetInfo(byte[] info, string id, string value)
        {
            int i = Array.IndexOf(ptcBInfo.INFO_GRAL_ID_CMP, id);
            // 15-byte head (id 10, size 4, count 1), then 89 bytes a field: id 10, name 15, size 4, value 60
            Convertion.String_to_Byte(value, ref info, 15 + 89 * i + 29, ptcBInfo.FADQ_BINFO_TAM_CMP);
        }

        static IEnumerable<byte> Field(string id, IEnumerable<byte> data)
        {
            byte[] d = data.ToArray();
            return Fixed(id, 10).Concat(Fixed(id, 15)).Concat(BitConverter.GetBytes((uint)d.Length)).Concat(d);
        }

        static byte[] Fixed(string s, int size)
        {
            var b = new byte[size];
            Encoding.ASCII.GetBytes(s, 0, Math.Min(s.Length, size - 1), b, 0);
            return b;
        }
    }
}
