/*
 * Holds one generator waveform of 2048 points, each limited to 10000, together with an optional
 * list of marked point indices and some timing and unit fields. It moves this waveform between
 * memory, a fixed 4164-byte block and a file on disk. SetConfig and LoadConfig both pass through
 * ValidateConfig before anything is stored, and arrays are cloned on the way in and out, so
 * callers never share them with the instance. SaveConfig packs the marks into bit 15 of each point
 * through MergePointMark, and LoadConfig splits them back out through DividePointMark. Both record
 * a CRC of the block in _cnf_crc, which name_config_full appends to the name, and SaveCnfFile and
 * LoadCnfFile wrap the block with a version, a length and a trailing CRC.
 */
using System;
using System.IO;

namespace Taldavo
{
    public class ptcGenSignal : ICloneable
    {
        /// <summary>
        /// Fixed length of every points array: ValidateConfig rejects any other length, and the
        /// serialized block holds exactly this many 16-bit words.
        /// </summary>
        public const UInt16 GEN_SIGNAL_POINTS_CANT = 2048;
        public const UInt16 GEN_PERIOD_MIN = 1;
        public const UInt16 GEN_PERIOD_MAX = 1000;
        /// <summary>
        /// Upper bound for a point value; since it is below 0x8000, bit 15 of a stored word is free
        /// to carry the mark flag.
        /// </summary>
        public const UInt16 GEN_VALUE_MAX = 10000;

        /// <summary>
        /// Full waveform settings, as passed to SetConfig and returned by GetConfig; points must
        /// hold exactly GEN_SIGNAL_POINTS_CANT values, and marks, when not null, holds indices into
        /// points.
        /// </summary>
        public struct GenSignalCnf
        {
            public UInt16 period;
            public float v_conv;
            public string unidad;
            public UInt16 ciclos;
            public UInt32 duration;
            public UInt16 n_points;
            public UInt16[] points;
            public UInt16[] marks;
        };

        /// <summary>
        /// Subset of GenSignalCnf filled by GetParam, without period, points or marks.
        /// </summary>
        public struct paramGenSignal
        {
            public float v_conv;
            public string unidad;
            public UInt16 ciclos;
            public UInt32 duration;
        };
        
        private const int GEN_TAM_NAME_CONFIG = 32;
        private const int GEN_TAM_UNIDAD_CONFIG = 16;
        /// <summary>
        /// Byte length of the block SaveConfig writes: 32 name + 16 unit + five 4-byte fields (68)
        /// + 2048 two-byte points (4096) = 4164.
        /// </summary>
        private const int GEN_SIZE_CONFIG = 4164;

        private const UInt16 GEN_VERSION = 1;
        /// <summary>
        /// Bit 15 of a serialized point word flags that index as a mark; GEN_VALUE_POINT masks the
        /// 15 value bits back out.
        /// </summary>
        private const UInt16 GEN_MARK_POINT = 0x8000;
        private const UInt16 GEN_VALUE_POINT = 0x7fff;

        /// <summary>
        /// _cnf owns its arrays: every path that stores or hands out the struct clones points and
        /// marks first.
        /// </summary>
        GenSignalCnf _cnf;
        string _name_cnf;
        /// <summary>
        /// CRC of the last block written by SaveConfig or read by LoadConfig; it stays 0 until one
        /// of them runs.
        /// </summary>
        UInt16 _cnf_crc;

        public object Clone()
        {
            // MemberwiseClone copies the _cnf struct, but its two arrays would still refer to this
            // instance's data, so they are cloned separately.
            ptcGenSignal obj = (ptcGenSignal)this.MemberwiseClone();
            if (_cnf.marks != null)
            {
                obj._cnf.marks = (UInt16[])_cnf.marks.Clone();
            }
            if (_cnf.points != null)
            {
                obj._cnf.points = (UInt16[])_cnf.points.Clone();
            }
            return obj;
        }

        /// <summary>
        /// Starts from a configuration that ValidateConfig accepts: minimum period, unit factor
        /// 1.0, 2048 zero points and no marks.
        /// </summary>
        public ptcGenSignal()
        {
            _cnf.period = GEN_PERIOD_MIN;
            _cnf.v_conv = 1.0f;
            _cnf.unidad = "";
            _cnf.ciclos = 1;
            _cnf.duration = 0;
            _cnf.n_points = GEN_SIGNAL_POINTS_CANT;
            _cnf.points = new UInt16[GEN_SIGNAL_POINTS_CANT]; ;
            _cnf.marks = null;
            _name_cnf = "None";
            _cnf_crc = 0;
            for (int i = 0; i < GEN_SIGNAL_POINTS_CANT; i++)
            {
                _cnf.points[i] = 0;
            }
        }

        public String name_cnf
        {
            get { return _name_cnf; }
        }
        public String name_config_full
        {
            // Name followed by the CRC as four upper-case hex digits; for example, name "ramp"
            // with CRC 0x03A7 gives "ramp_03A7".
            get { return _name_cnf + "_" + _cnf_crc.ToString("X4"); }
        }

        /* -------- Manejo de Configurcion -------------*/
        public Boolean SetConfig(GenSignalCnf cnf)
        {
            // Rejected input leaves the current configuration untouched.
            if (!ValidateConfig(cnf))
            {
                return false;
            }

            // Struct assignment copies only the array references, so both arrays are replaced by
            // clones right after, keeping the caller's arrays out of this instance.
            _cnf = cnf;
            if (cnf.marks != null)
            {
                _cnf.marks = (UInt16[])cnf.marks.Clone();
            }
            if (cnf.points != null)
            {
                _cnf.points = (UInt16[])cnf.points.Clone();
            }

            return true;
        }

        public void GetConfig(ref GenSignalCnf cnf)
        {

            // Clones are handed out so that edits by the caller cannot reach _cnf.
            cnf = _cnf;
            if (_cnf.marks != null)
            {
                cnf.marks = (UInt16[])_cnf.marks.Clone();
            }
            if (_cnf.points != null)
            {
                cnf.points = (UInt16[])_cnf.points.Clone();
            }
        }

        /// <summary>
        /// Accepts period 1..1000 and n_points up to 2048. points must be non-null with exactly
        /// 2048 values, each at most 10000. marks, if present, may hold at most 2048 entries, each
        /// below 2048. v_conv, unidad, ciclos and duration are not checked, and n_points is not
        /// compared with the array length.
        /// </summary>
        private Boolean ValidateConfig(GenSignalCnf cnf)
        {
            if (cnf.period < GEN_PERIOD_MIN)
            {
                return false;
            }
            if (cnf.period > GEN_PERIOD_MAX)
            {
                return false;
            }
            if (cnf.n_points > GEN_SIGNAL_POINTS_CANT)
            {
                return false;
            }
            if (cnf.points == null)
            {
                return false;
            }
            if (cnf.points.Length != GEN_SIGNAL_POINTS_CANT)
            {
                return false;
            }
            for (int i = 0; i < GEN_SIGNAL_POINTS_CANT; i++)
            {
                if (cnf.points[i] > GEN_VALUE_MAX)
                {
                    return false;
                }
            }
            // A null marks array means no marks and passes.
            if (cnf.marks != null)
            {
                if (cnf.marks.Length > GEN_SIGNAL_POINTS_CANT)
                {
                    return false;
                }
                for (int i = 0; i < cnf.marks.Length; i++)
                {
                    if (cnf.marks[i] >= GEN_SIGNAL_POINTS_CANT)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces buff with a new 4164-byte array, so any array passed in is dropped. Field order
        /// must match LoadConfig: name, unit, then period, v_conv, ciclos, duration and n_points,
        /// each widened to 4 bytes, then the 2048 merged point words.
        /// </summary>
        public void SaveConfig(ref byte[] buff, byte align)
        {
            UInt16 nro;
            int pos = 0;

            buff = new byte[GEN_SIZE_CONFIG];

            // Fixed-width text fields keep the numeric fields at constant offsets, starting at
            // byte 48.
            Convertion.String_to_Byte(_name_cnf, ref buff, pos, GEN_TAM_NAME_CONFIG);
            pos += GEN_TAM_NAME_CONFIG;
             
            Convertion.String_to_Byte(_cnf.unidad, ref buff, pos, GEN_TAM_UNIDAD_CONFIG);
            pos += GEN_TAM_UNIDAD_CONFIG;
            
            Convertion.UInt32_to_Byte(_cnf.period, ref buff, pos, align);
            pos += sizeof(UInt32);
            
            Convertion.Single_to_Byte(_cnf.v_conv, ref buff, pos, align);
            pos += sizeof(float);
            
            Convertion.UInt32_to_Byte(_cnf.ciclos, ref buff, pos, align);
            pos += sizeof(UInt32);
            
            Convertion.UInt32_to_Byte(_cnf.duration, ref buff, pos, align);
            pos += sizeof(UInt32);
            
            Convertion.UInt32_to_Byte(_cnf.n_points, ref buff, pos, align);
            pos += sizeof(UInt32);
            
            // Marks travel inside the point words rather than as a separate list.
            UInt16[] merge_values = null;
            MergePointMark(ref merge_values);
            for (int i = 0; i < GEN_SIGNAL_POINTS_CANT; i++)
            {
                Convertion.UInt16_to_Byte(merge_values[i], ref buff, pos, align);
                pos += sizeof(UInt16);
            }
            // The CRC covers the whole block, name included, and becomes the suffix shown by
            // name_config_full.
            nro = 0xFFFF;
            ptcDef.CalculeCRC(buff, 0, GEN_SIZE_CONFIG, ref nro);
            _cnf_crc = nro;
        }

        /// <summary>
        /// Works on a copy, so _cnf.points keeps plain values. For example, points[5] = 1200 with a
        /// mark at 5 gives 0x8000 | 1200 = 33968. Indices at or past 2048 are skipped, and a
        /// repeated index just sets the same bit again.
        /// </summary>
        private void MergePointMark(ref UInt16[] pmerge)
        {
            pmerge = (UInt16[])_cnf.points.Clone();
            if (_cnf.marks == null)
            {
                return;
            }
            for (int i = 0; i < _cnf.marks.Length; i++)
            {
                UInt16 pos = _cnf.marks[i];
                if (pos >= GEN_SIGNAL_POINTS_CANT)
                {
                    continue;
                }
                pmerge[pos] |= GEN_MARK_POINT;
            }
        }
        /// <summary>
        /// Inverse of MergePointMark: 33968 splits into point 1200 and a mark at that index. Marks
        /// come out in ascending index order with no repeats, and stay null when no word has bit 15
        /// set. A null input leaves 2048 zero points and no marks.
        /// </summary>
        private void DividePointMark(UInt16[] values, ref GenSignalCnf cnf)
        {
            cnf.marks = null;
            cnf.points = new UInt16[GEN_SIGNAL_POINTS_CANT];
            if (values == null)
            {
                return;
            }
            int j = 0;
            for (UInt16 i = 0; i < GEN_SIGNAL_POINTS_CANT; i++)
            {
                UInt16 val = values[i];
                cnf.points[i] = (UInt16)(val & GEN_VALUE_POINT);
                if ((val & GEN_MARK_POINT) == 0)
                {
                    continue;
                }
                j++;
                // Grows by one element per flagged point, so marks ends up exactly as long as the
                // number of flagged points.
                Array.Resize(ref cnf.marks, j);
                cnf.marks[j - 1] = i;
            }
        }
        /// <summary>
        /// tam must be at least the 4164-byte block and no longer than buff; only the first 4164
        /// bytes are parsed and hashed. The result is built in a local struct and copied into the
        /// instance only after ValidateConfig passes. Any exception from the byte helpers returns
        /// false.
        /// </summary>
        public Boolean LoadConfig(byte[] buff, UInt16 tam, byte align)
        {
            int pos;
            UInt32 nro = 0;
            GenSignalCnf cnf = new GenSignalCnf();
            UInt16 calc_crc;

            if (buff == null)
            {
                return false;
            }
            if (tam < GEN_SIZE_CONFIG)
            {
                return false;
            }
            if (buff.Length < tam)
            {
                return false;
            }
            try
            {
                pos = 0;

                // Reads 31 of the 32 name bytes, while the offset still advances by the full field
                // width.
                String name_cnf = Convertion.Byte_to_String(buff, pos, GEN_TAM_NAME_CONFIG - 1);
                pos += GEN_TAM_NAME_CONFIG;

                cnf.unidad = Convertion.Byte_to_String(buff, pos, GEN_TAM_UNIDAD_CONFIG - 1);
                pos += GEN_TAM_UNIDAD_CONFIG;
                
                Convertion.Byte_to_UInt32(buff, pos, ref nro, align);
                // The cast keeps the low 16 bits of the 4-byte field, and ValidateConfig then
                // checks the range.
                cnf.period = (UInt16)nro;
                pos += sizeof(UInt32);
                
                Convertion.Byte_to_Single(buff, pos, ref cnf.v_conv, align);
                pos += sizeof(Single);
                
                Convertion.Byte_to_UInt32(buff, pos, ref nro, align);
                cnf.ciclos = (UInt16)nro;
                pos += sizeof(UInt32);
                
                Convertion.Byte_to_UInt32(buff, pos, ref cnf.duration, align);
                pos += sizeof(UInt32);
                
                Convertion.Byte_to_UInt32(buff, pos, ref nro, align);
                cnf.n_points = (UInt16)nro;
                pos += sizeof(UInt32);
                
                UInt16[] merge_values = new UInt16[GEN_SIGNAL_POINTS_CANT];
                for (int i = 0; i < GEN_SIGNAL_POINTS_CANT; i++)
                {
                    Convertion.Byte_to_UInt16(buff, pos, ref merge_values[i], align);
                    pos += sizeof(UInt16);
                }
                // Restores points without the flag bit and rebuilds marks, so ValidateConfig sees
                // plain values.
                DividePointMark(merge_values, ref cnf);

                if (!ValidateConfig(cnf))
                {
                    return false;
                }
                _cnf = cnf;
                // This is the same CRC that SaveConfig computes over the same bytes, so
                // name_config_full matches after a save and reload.
                calc_crc = 0xFFFF;
                ptcDef.CalculeCRC(buff, 0, GEN_SIZE_CONFIG, ref calc_crc);
                _cnf_crc = calc_crc;
                _name_cnf = name_cnf;
            }
            catch
            {
                return false;
            }
            return true;
        }

        public void GetParam(ref paramGenSignal param)
        {
            param = new paramGenSignal();
            param.ciclos = _cnf.ciclos;
            param.duration = _cnf.duration;
            param.v_conv = _cnf.v_conv;
            param.unidad = _cnf.unidad;
        }

        /// <summary>
        /// Writes a 4170-byte file: version 1 (2 bytes), block length 4164 (2 bytes), the
        /// SaveConfig block, and a 2-byte CRC over the preceding 4168 bytes. Any I/O or conversion
        /// exception returns false.
        /// </summary>
        public Boolean SaveCnfFile(string fullname)
        {
            try
            {
                
                FileInfo fi = new FileInfo(fullname);
                // The file name without its extension becomes the configuration name before
                // SaveConfig runs, so the name is stored in the block; for example, "ramp.gsg"
                // gives "ramp".
                _name_cnf = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);

                // Deleting first matters because OpenWrite does not truncate, so a longer old file
                // would keep its trailing bytes.
                if (fi.Exists)
                {
                    fi.Delete();
                }
                BinaryWriter bw = new BinaryWriter(fi.OpenWrite());

                int tam = GEN_SIZE_CONFIG + 6;
                byte[] buff = new byte[tam];

                int pos = 0;
                Convertion.UInt16_to_Byte(1, ref buff, pos, 1);
                pos += sizeof(UInt16);

                Convertion.UInt16_to_Byte(GEN_SIZE_CONFIG, ref buff, pos, 1);
                pos += sizeof(UInt16);

                byte[] new_buff = null;
                SaveConfig(ref new_buff, 1); 

                Array.Copy(new_buff, 0, buff, pos, GEN_SIZE_CONFIG);
                pos += GEN_SIZE_CONFIG;

                // CRC
                UInt16 crc = 0xFFFF;
                ptcDef.CalculeCRC(buff, 0, pos, ref crc);
                Convertion.UInt16_to_Byte(crc, ref buff, pos, 1);
                pos += sizeof(UInt16);

                bw.BaseStream.Write(buff, 0, tam);
                bw.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks, in order: the file exists, it has at least 4170 bytes, the trailing CRC matches
        /// all earlier bytes, the version is not above GEN_VERSION, and the stored length equals
        /// file size minus 6. Only then does LoadConfig parse the block.
        /// </summary>
        public Boolean LoadCnfFile(string fullname)
        {
            try
            {
                FileInfo fi = new FileInfo(fullname);

                if (!fi.Exists)
                {
                    return false;
                }

                BinaryReader br = new BinaryReader(fi.OpenRead());
                int tam = (int)br.BaseStream.Length;

                if (tam < (GEN_SIZE_CONFIG + 6))
                {
                    return false;
                }

                byte[] buff = new byte[tam];
                br.BaseStream.Read(buff, 0, tam);
                br.Close();

                UInt16 crc_read = 0;
                // The CRC sits in the last two bytes of the file, whatever its length.
                Convertion.Byte_to_UInt16(buff, tam - 2, ref crc_read, 1);

                UInt16 crc_calc = 0xFFFF;
                ptcDef.CalculeCRC(buff, 0, tam - 2, ref crc_calc);

                if (crc_calc != crc_read)
                {
                    return false;
                }

                int pos = 0;

                UInt16 version = 0;
                Convertion.Byte_to_UInt16(buff, pos, ref version, 1);
                pos += sizeof(UInt16);

                if (version > GEN_VERSION)
                {
                    return false;
                }

                UInt16 n_tam = 0;
                Convertion.Byte_to_UInt16(buff, pos, ref n_tam, 1);
                pos += sizeof(UInt16);
                if (n_tam != (tam - 6))
                {
                    return false;
                }

                byte[] new_buff = new byte[n_tam];
                Array.Copy(buff, pos, new_buff, 0, n_tam);

                if (!LoadConfig(new_buff, n_tam, 1))
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
