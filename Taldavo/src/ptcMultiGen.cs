/*
 * Holds up to five named output channels, their timing limits and per-channel min/max, plus a list
 * of time/value samples for each channel, and serializes both to byte blocks and to a single file.
 * The constructor fixes the channel ids: SetConfig accepts only the same channel count and ids in
 * the same order, and LoadConfig keeps the constructor's ids whatever the stored ones are. Sample
 * lists are set and read per channel id through SetDataCH and GetDataCH, which copy the arrays,
 * and every change to them recalculates estimate_size. SaveCnfFile writes a header, the SaveConfig
 * block and the SaveData block under one running CRC. LoadCnfFile checks that CRC and calls
 * LoadConfig before LoadData, since LoadData fills the channel slots that the configuration sized.
 */
using System;
using System.IO;

namespace Taldavo
{
    public class ptcMultiGen : ICloneable
    {
        /// <summary>
        /// Upper bound on channels: extra ids passed to the constructor are dropped, and the data
        /// block reserves one size slot per possible channel.
        /// </summary>
        public const int MGEN_CHANNELS_MAX = 5;

        public const UInt16 MGEN_TIMEBASE_MIN = 1;
        public const UInt16 MGEN_TIMEBASE_MAX = 1000;
        public const int MGEN_VERTICAL_RESOLUTION = 0x10000;

        public const UInt16 MGEN_CYCLES_MIN = 1;
        public const UInt16 MGEN_CYCLES_MAX = 65000;

        public const UInt32 MGEN_TIME_SIGNAL_MIN = 100;
        public const UInt32 MGEN_TIME_SIGNAL_MAX = 4 * 3600 * 1000; /* 14.400.000 mS */

        /// <summary>
        /// Upper limit checked against duration: 23 × 3600 × 1000 = 82,800,000.
        /// </summary>
        public const UInt32 MGEN_DURATION_MAX = 23 * 3600 * 1000;

        public const UInt32 MGEN_SAMPLE_MAX_PER_CH = MGEN_TIME_SIGNAL_MAX;

        struct MultiGen_Sample
        {
            public UInt32 time;
            public UInt16[] sample;
        }
        /// <summary>
        /// One channel's identity and range; the id ties the channel to its sample list and is
        /// stored in a 4-byte field.
        /// </summary>
        public struct MultiGen_Ch
        {
            public string id;
            public Single min;
            public Single max;
        }

        public struct MultiGen_Config
        {
            public UInt16 time_base;
            public UInt32 time_signal;
            public UInt16 cycles;
            public UInt32 duration;
            public byte n_ch;
            public MultiGen_Ch[] chs;
        }
        /// <summary>
        /// One sample of a channel; it occupies 8 bytes in the data block, 4 for time and 4 for
        /// value.
        /// </summary>
        public struct MultiGen_ChSample
        {
            public UInt32 time;
            public Single value;
        }

        private ptcMultiGen.MultiGen_Config _cnf;
        private string _name_cnf;
        private UInt16 _cnf_crc;
        /// <summary>
        /// _chs_smp[i] is the sample list of _cnf.chs[i]; a null entry means the channel has no
        /// data.
        /// </summary>
        private ptcMultiGen.MultiGen_ChSample[][] _chs_smp;
        /// <summary>
        /// Byte count of all samples, at 8 per sample, kept current by UpdateEstimateSize.
        /// </summary>
        private UInt32 _estimate_size;


        /// <summary>
        /// Takes the channel count from lst_id, capped at 5; null or empty input gives zero
        /// channels with empty arrays. Each channel starts with range 0..1 and no samples; for
        /// example, seven ids keep only the first five.
        /// </summary>
        public ptcMultiGen(string[] lst_id)
        {
            _cnf.time_signal = ptcMultiGen.MGEN_TIME_SIGNAL_MIN;
            _cnf.duration = 0;
            _cnf.cycles = 0;
            _cnf.time_base = ptcMultiGen.MGEN_TIMEBASE_MIN;
            _cnf.n_ch = 0;
            _cnf.chs = null;
            _name_cnf = "None";
            _cnf_crc = 0;

            if (lst_id != null)
            {
                if (lst_id.Length >= MGEN_CHANNELS_MAX)
                {
                    _cnf.n_ch = (byte)MGEN_CHANNELS_MAX;
                }
                else if (lst_id.Length > 0)
                {
                    _cnf.n_ch = (byte)lst_id.Length;
                }
            }

            // Both arrays are sized to the capped count, so their lengths agree with n_ch from the
            // start.
            _chs_smp = new MultiGen_ChSample[_cnf.n_ch][];
            _cnf.chs = new MultiGen_Ch[_cnf.n_ch];

            for (int i = 0; i < _cnf.n_ch; i++)
            {
                _cnf.chs[i].id = lst_id[i];
                _cnf.chs[i].min = 0.0f;
                _cnf.chs[i].max = 1.0f;
                _chs_smp[i] = null;
            }

            UpdateEstimateSize();
        }

        /// <summary>
        /// Sums 8 bytes per sample over the non-null channels: 100 and 50 samples give 1200. The
        /// same 8-byte figure is the per-sample size SaveData writes.
        /// </summary>
        private void UpdateEstimateSize()
        {
            _estimate_size = 0;

            if (_chs_smp == null)
            {
                return;
            }

            int ch_max = _chs_smp.Length;
            for (int ch = 0; ch < ch_max; ch++)
            {
                if (_chs_smp[ch] == null)
                {
                    continue;
                }

                _estimate_size += (UInt32)_chs_smp[ch].Length * sizeof(UInt32) * 2; 
            }
        }
        public UInt32 estimate_size
        {
            get { return _estimate_size; }
        }


        #region Configuracion
        public String name_cnf
        {
            get { return _name_cnf; }
        }
        public String name_config_full
        {
            get { return _name_cnf + "_" + _cnf_crc.ToString("X4"); }
        }

        /// <summary>
        /// Only the timing fields and per-channel min and max are copied. n_ch and the ids stay as
        /// they are, and ValidateConfig has already required them to match.
        /// </summary>
        public Boolean SetConfig(ptcMultiGen.MultiGen_Config cnf)
        {
            if (!ValidateConfig(cnf))
            {
                return false;
            }

            _cnf.duration = cnf.duration;
            _cnf.cycles = cnf.cycles;
            _cnf.time_base = cnf.time_base;
            _cnf.time_signal = cnf.time_signal;

            for (int i = 0; i < _cnf.n_ch; i++)
            {
                _cnf.chs[i].min = cnf.chs[i].min;
                _cnf.chs[i].max = cnf.chs[i].max;
            }

            return true;
        }

        /// <summary>
        /// Builds new arrays, so the caller receives values and not references to _cnf.chs.
        /// </summary>
        public void GetConfig(ref ptcMultiGen.MultiGen_Config cnf)
        {
            cnf = new MultiGen_Config();
            cnf.duration = _cnf.duration;
            cnf.cycles = _cnf.cycles;
            cnf.time_base = _cnf.time_base;
            cnf.time_signal = _cnf.time_signal;

            cnf.n_ch = _cnf.n_ch;
            cnf.chs = new MultiGen_Ch[_cnf.n_ch];
            for (int i = 0; i < _cnf.n_ch; i++)
            {
                cnf.chs[i].id = _cnf.chs[i].id;
                cnf.chs[i].min = _cnf.chs[i].min;
                cnf.chs[i].max = _cnf.chs[i].max;
            }
        }

        /// <summary>
        /// Accepts duration up to 82,800,000, cycles up to 65000 with no lower check, time_base
        /// 1..1000 and time_signal 100..14,400,000. n_ch must equal the current count, and each id
        /// must equal the current id at the same index, using ordinal string comparison.
        /// </summary>
        private Boolean ValidateConfig(ptcMultiGen.MultiGen_Config cnf)
        {

            if (cnf.duration > MGEN_DURATION_MAX)
            {
                return false;
            }
            
            if (cnf.cycles > MGEN_CYCLES_MAX)
            {
                return false;
            }

            if (cnf.time_base < MGEN_TIMEBASE_MIN)
            {
                return false;
            }
            if (cnf.time_base > MGEN_TIMEBASE_MAX)
            {
                return false;
            }
            if (cnf.time_signal < MGEN_TIME_SIGNAL_MIN)
            {
                return false;
            }
            if (cnf.time_signal > MGEN_TIME_SIGNAL_MAX)
            {
                return false;
            }
            if (cnf.n_ch != _cnf.n_ch)
            {
                return false;
            }
            // A null channel array is accepted only when this instance has no channels and itself
            // holds a null array.
            if (cnf.chs == null)
                {
                if (_cnf.n_ch != 0)
                {
                    return false;
                }
                if (_cnf.chs != null)
                {
                    return false;
                }
                return true;
            }
            if (cnf.chs.Length != _cnf.n_ch)
            {
                return false;
            }
            for (int i = 0; i < _cnf.n_ch; i++)
            {
                if (_cnf.chs[i].id != cnf.chs[i].id)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the first channel whose id matches exactly; an unknown id returns false and changes
        /// nothing. Because MultiGen_ChSample is a struct, cloning copies every element, so later
        /// edits to the caller's array do not reach the stored data. Null clears the channel.
        /// </summary>
        public Boolean SetDataCH(string id, ptcMultiGen.MultiGen_ChSample[] samples)
        {
            int ch = -1;
            for (int i = 0; i < _cnf.n_ch; i++)
            {
                if (_cnf.chs[i].id != id)
                {
                    continue;
                }
                ch = i;
                break;
            }
            if (ch == -1)
            {
                return false;
            }
            if (samples == null)
            {
                _chs_smp[ch] = null;
            }
            else
            {
                _chs_smp[ch] = (MultiGen_ChSample[])samples.Clone();
            }
            UpdateEstimateSize();
            return true;
        }

        /// <summary>
        /// Returns true for any known id, even one with no data, in which case samples is set to
        /// null; otherwise the caller gets a copy.
        /// </summary>
        public Boolean GetDataCH(string id, ref ptcMultiGen.MultiGen_ChSample[] samples)
        {
            int ch = -1;
            for (int i = 0; i < _cnf.n_ch; i++)
            {
                if (_cnf.chs[i].id != id)
                {
                    continue;
                }
                ch = i;
                break;
            }
            if (ch == -1)
            {
                return false;
            }
            if (_chs_smp[ch] == null)
            {
                samples = null;
            }
            else
            {
                samples = (MultiGen_ChSample[])_chs_smp[ch].Clone();
            }
            return true;
        }

        /// <summary>
        /// The outer sample array and the channel array are cloned, while the per-channel sample
        /// arrays stay shared. The shown methods only replace a slot with a new array and never
        /// write into an existing one, so neither copy's samples change through the other.
        /// </summary>
        public object Clone()
        {
            ptcMultiGen obj = (ptcMultiGen)this.MemberwiseClone();
            if (_chs_smp != null)
            {
                obj._chs_smp = (MultiGen_ChSample[][])_chs_smp.Clone();
            }
            if (_cnf.chs != null)
            {
                obj._cnf.chs = (MultiGen_Ch[])_cnf.chs.Clone();
            }
            return obj;
        }
        #endregion

        #region Configuracion - Carga / Salva
        /// <summary>
        /// Masks that split a 32-bit word into an 8-bit channel field at bit 24 and a 24-bit time
        /// field.
        /// </summary>
        private const UInt32 MGEN_CH_MASK = 0xff000000;
        private const UInt32 MGEN_CH_MASK_LOW = 0x000000ff;
        private const UInt32 MGEN_TIME_MASK = 0x00ffffff;
        private const int MGEN_CH_OFFSET = 24;

        /// <summary>
        /// Fixed words that LoadData expects as the first and last 4 bytes of a data block.
        /// </summary>
        private const UInt32 MGEN_DATA_MARK_INIT = 0x8FEA30BF;
        private const UInt32 MGEN_DATA_MARK_END = 0x93D8A318;

        private const int MGEN_TAM_NAME_CONFIG = 32;

        /// <summary>
        /// Per-channel record: a 4-byte id field, then min and max as 4-byte floats.
        /// </summary>
        private const int MGEN_SIZE_CONFIG_CH = 12;
        /// <summary>
        /// 52 is the 32-byte name plus five 4-byte fields, and the 4 bytes after them hold the CRC;
        /// with five channels the maximum is 56 + 60 = 116.
        /// </summary>
        private const int MGEN_SIZE_CONFIG_MIN = 52 + 4;    // Cantidad de canales = 0 + CRC
        private const int MGEN_SIZE_CONFIG_MAX = MGEN_SIZE_CONFIG_MIN + (MGEN_CHANNELS_MAX * MGEN_SIZE_CONFIG_CH);   // Maxima cantidad de canales = 5 + CRC

        /// <summary>
        /// 32 bytes: start mark, total data length, one size word for each of the 5 possible
        /// channels, and end mark.
        /// </summary>
        private const int MGEN_SIZE_DATA_MIN = (sizeof(UInt32) * (3 + MGEN_CHANNELS_MAX));
        private const int MGEN_SIZE_DATA_CHS_MAX = 345600000;
        private const int MGEN_SIZE_DATA_MAX = MGEN_SIZE_DATA_MIN + MGEN_SIZE_DATA_CHS_MAX;

        private const UInt16 MGEN_VERSION = 1;

        /// <summary>
        /// The layout read here must match SaveConfig: name, then time_base, time_signal, cycles,
        /// duration and n_ch as 4-byte fields from byte 32, then 12 bytes per channel, with the CRC
        /// in the last 4 bytes of tam. The CRC over the bytes before it is checked before anything
        /// is parsed.
        /// </summary>
        public Boolean LoadConfig(byte[] buff, UInt16 tam, byte align)
        {
            int pos;
            uint nro = 0;
            MultiGen_Config cnf = new MultiGen_Config();

            if (buff == null)
            {
                return false;
            }
            if (tam < MGEN_SIZE_CONFIG_MIN)
            {
                return false;
            }
            if (buff.Length < tam)
            {
                return false;
            }
            try
            {
                UInt32 crcTmp = 0;

                // The CRC is 16 bits stored in a 4-byte field, so only the low half is compared.
                Convertion.Byte_to_UInt32(buff, tam - 4, ref crcTmp, align);
                _cnf_crc = (UInt16)crcTmp;

                // Calculo del CRC
                UInt16 calc_crc = 0xFFFF;
                ptcDef.CalculeCRC(buff, 0, tam - 4, ref calc_crc);

                // Compara CRC
                if (_cnf_crc != calc_crc)
                {
                    return false;
                }

                // ok
                pos = 0;
                string name_cnf = Convertion.Byte_to_String(buff, pos, MGEN_TAM_NAME_CONFIG -1 );
                pos += MGEN_TAM_NAME_CONFIG;

                Convertion.Byte_to_UInt32(buff, pos, ref nro, align);
                cnf.time_base = (UInt16)nro;
                pos += sizeof(UInt32);
                Convertion.Byte_to_UInt32(buff, pos, ref cnf.time_signal, align);
                pos += sizeof(UInt32);
                Convertion.Byte_to_UInt32(buff, pos, ref nro, align);
                cnf.cycles = (UInt16)nro;
                pos += sizeof(UInt32);
                Convertion.Byte_to_UInt32(buff, pos, ref cnf.duration, align);
                pos += sizeof(UInt32);
                Convertion.Byte_to_UInt32(buff, pos, ref nro, align);
                cnf.n_ch = (byte)nro;
                pos += sizeof(UInt32);
                if (cnf.n_ch > MGEN_SIZE_CONFIG_MAX)
                {
                    return false;
                }
                // Expected size for the stored channel count; for example, 2 channels need 56 + 24
                // = 80 bytes.
                int tam_exp = MGEN_SIZE_CONFIG_MIN + (cnf.n_ch * MGEN_SIZE_CONFIG_CH);
                if (tam < tam_exp)
                {
                    return false;
                }
                if (cnf.n_ch == 0)
                {
                    cnf.chs = null;
                }
                else
                {
                    cnf.chs = new MultiGen_Ch[cnf.n_ch];
                    for (int i = 0; i < cnf.n_ch; i++)
                    {
                        // The id field is 4 bytes wide, but only 3 characters are read.
                        cnf.chs[i].id = Convertion.Byte_to_String(buff, pos, 3);
                        pos += sizeof(UInt32);
                        // Channels are matched by position: a differing stored id is replaced by
                        // the current one, so ids in the file do not fail the id check in
                        // ValidateConfig. A stored count above the current one makes the _cnf.chs
                        // index throw, which ends in the catch.
                        if (_cnf.chs[i].id != cnf.chs[i].id)
                        {
                            cnf.chs[i].id = _cnf.chs[i].id;
                        }
                        Convertion.Byte_to_Single(buff, pos, ref cnf.chs[i].min, align);
                        pos += sizeof(Single);
                        Convertion.Byte_to_Single(buff, pos, ref cnf.chs[i].max, align);
                        pos += sizeof(Single);
                    }
                }

                if (!ValidateConfig(cnf))
                {
                    return false;
                }

                _cnf = cnf;
                // Existing sample lists survive when the channel count is unchanged. A new slot
                // array, with every channel empty, is made only when there was none or its length
                // differs.
                if (_cnf.chs == null)
                {
                    _chs_smp = null;
                }
                else
                {
                    if (_chs_smp == null)
                    {
                        _chs_smp = new MultiGen_ChSample[_cnf.n_ch][];
                    }
                    else if (_cnf.chs.Length != _chs_smp.Length)
                    {
                        _chs_smp = new MultiGen_ChSample[_cnf.n_ch][];
                    }
                }

                _name_cnf = name_cnf;
                // An empty stored name falls back to the default "None".
                if (_name_cnf == "")
                {
                    _name_cnf = "None";
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces 56 + 12 × n_ch bytes (for example, 92 for three channels) and records the CRC
        /// in _cnf_crc, so name_config_full reflects the block just written. Each id goes into a
        /// 4-byte field.
        /// </summary>
        public void SaveConfig(ref byte[] buff, byte align)
        {
            int pos, tam; ;

            tam = MGEN_SIZE_CONFIG_MIN + (_cnf.n_ch * MGEN_SIZE_CONFIG_CH);
            buff = new byte[tam];
            pos = 0;
            Convertion.String_to_Byte(_name_cnf, ref buff, pos, MGEN_TAM_NAME_CONFIG);
            pos += MGEN_TAM_NAME_CONFIG;
            Convertion.UInt32_to_Byte((UInt32)_cnf.time_base, ref buff, pos, align);
            pos += sizeof(UInt32);
            Convertion.UInt32_to_Byte(_cnf.time_signal, ref buff, pos, align);
            pos += sizeof(UInt32);
            Convertion.UInt32_to_Byte((UInt32)_cnf.cycles, ref buff, pos, align);
            pos += sizeof(UInt32);
            Convertion.UInt32_to_Byte(_cnf.duration, ref buff, pos, align);
            pos += sizeof(UInt32);
            Convertion.UInt32_to_Byte((UInt32)_cnf.n_ch, ref buff, pos, align);
            pos += sizeof(UInt32);
            for (int i = 0; i < _cnf.n_ch; i++)
            {
                Convertion.String_to_Byte(_cnf.chs[i].id, ref buff, pos, sizeof(UInt32));
                pos += sizeof(UInt32);
                Convertion.Single_to_Byte(_cnf.chs[i].min, ref buff, pos, align);
                pos += sizeof(Single);
                Convertion.Single_to_Byte(_cnf.chs[i].max, ref buff, pos, align);
                pos += sizeof(Single);
            }
            // CRC
            UInt16 crc = 0xFFFF;
            // The CRC covers everything except the final 4 bytes, where pos now points, since 52 +
            // 12 × n_ch equals tam − 4.
            ptcDef.CalculeCRC(buff, 0, tam - sizeof(UInt32), ref crc);
            _cnf_crc = crc;
            Convertion.UInt32_to_Byte(_cnf_crc, ref buff, pos, align);
        }
        #endregion


        #region Datos    
        /* Form de Datos 
                Cantidad_Canales 4 bytes
                Cantidad_total_de_muestras_por_cada_canal_activo ...
                Datos con formato: tiempo:(4 bytes), dato/tipo2byte_bajo:(2 bytes), tipo/paquetes_fisicos1byta_alto : (1 byte), tipo2byte_alto: (1 byte)
        */

        public void SaveData(ref byte[] buff, byte align)
        {
            // Writes the start mark, the total sample byte count, and one byte count per channel
            // (8 per sample, 0 for a channel without data), then each channel's samples in channel
            // order, with the end mark in the last 4 bytes. The size is 32 plus the sample bytes,
            // so with fewer than five channels the unused size slots become zero bytes just before
            // the end mark. For example, two channels with 3 samples and none give 56 bytes: sizes
            // 24 and 0 at offsets 8 and 12, samples at 16..39, zeros at 40..51, and the end mark
            // at 52.
            int tam_ch_max, tam_tot, pos;

            tam_ch_max = 0;
            if (_chs_smp != null)
            {
                tam_ch_max = _chs_smp.Length;
            }

            tam_tot = 0;
            for (int i = 0; i < tam_ch_max; i++)
            {
                if (_chs_smp[i] == null)
                {
                    continue;
                }
                tam_tot += (sizeof(UInt32) + sizeof(Single)) * _chs_smp[i].Length;
            }
            int n_tam = MGEN_SIZE_DATA_MIN + tam_tot;
            // When the samples would exceed MGEN_SIZE_DATA_MAX, an empty 32-byte block is written
            // instead, with total 0 and no channel sizes.
            if (n_tam > MGEN_SIZE_DATA_MAX)
            {
                n_tam = MGEN_SIZE_DATA_MIN;
                tam_ch_max = 0;
                tam_tot = 0;
            }

            buff = new byte[n_tam];
            pos = 0;
            Convertion.UInt32_to_Byte(MGEN_DATA_MARK_INIT, ref buff, pos, align);
            pos += sizeof(UInt32);
            Convertion.UInt32_to_Byte((UInt32)tam_tot, ref buff, pos, align);
            pos += sizeof(UInt32);
            for (int i = 0; i < tam_ch_max; i++)
            {
                if (_chs_smp[i] == null)
                {
                    Convertion.UInt32_to_Byte(0, ref buff, pos, align);
                }
                else
                {
                    Convertion.UInt32_to_Byte((UInt32)((sizeof(UInt32) + sizeof(Single)) * _chs_smp[i].Length), ref buff, pos, align);
                }
                pos += sizeof(UInt32);
            }
            for (int i = 0; i < tam_ch_max; i++)
            {
                if (_chs_smp[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < _chs_smp[i].Length; j++)
                {
                    Convertion.UInt32_to_Byte(_chs_smp[i][j].time, ref buff, pos, align);
                    pos += sizeof(UInt32);
                    Convertion.Single_to_Byte(_chs_smp[i][j].value, ref buff, pos, align);
                    pos += sizeof(Single);
                }
            }
            Convertion.UInt32_to_Byte(MGEN_DATA_MARK_END, ref buff, n_tam - sizeof(UInt32), align);
        }

        /// <summary>
        /// Needs the start and end marks and a total equal to tam − 32, then reads one size per
        /// current channel slot. Each size must be a multiple of 8, and together they must equal
        /// the total. Each channel then gets an array of size / 8 samples filled in order, so a
        /// channel saved without data comes back as an empty array, not null. With no channel
        /// slots, it returns true after the header checks. For example, the 56-byte block from
        /// SaveData gives sizes 24 and 0, so three samples and one empty list.
        /// </summary>
        public Boolean LoadData(byte[] buff, int tam, byte align)
        {
            UInt32 nro = 0;
            int pos, chs;

            if (buff == null)
            {
                return false;
            }
            if (tam < MGEN_SIZE_DATA_MIN)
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
                Convertion.Byte_to_UInt32(buff, pos, ref nro, align);
                if (nro != MGEN_DATA_MARK_INIT)
                {
                    return false;
                }
                Convertion.Byte_to_UInt32(buff, tam - sizeof(UInt32), ref nro, align);
                if (nro != MGEN_DATA_MARK_END)
                {
                    return false;
                }
                pos = sizeof(UInt32);
                UInt32 tam_tot = 0, tam_tot_i;
                Convertion.Byte_to_UInt32(buff, pos, ref tam_tot, align);
                pos += sizeof(UInt32);
                if ((tam_tot) != (tam - MGEN_SIZE_DATA_MIN))
                {
                    return false;
                }
                chs = 0;
                if (_chs_smp != null)
                {
                    chs = _chs_smp.Length;
                }
                if (chs == 0)
                {
                    return true;
                }

                tam_tot_i = 0;
                for (int i = 0; i < chs; i++)
                {
                    // Old data is dropped as each slot is reached, before the remaining sizes are
                    // checked.
                    _chs_smp[i] = null;
                    UInt32 size = 0;
                    Convertion.Byte_to_UInt32(buff, pos, ref size, align);
                    pos += sizeof(UInt32);
                    // Rejects sizes that are not whole 8-byte samples, such as 20.
                    if ((size & 0x7) != 0)
                    {
                        return false;
                    }
                    tam_tot_i += size;
                    if (tam_tot_i > MGEN_SIZE_DATA_MAX)
                    {
                        return false;
                    }
                    _chs_smp[i] = new MultiGen_ChSample[size / (sizeof(UInt32) + sizeof(Single))];
                }
                if (tam_tot_i != tam_tot)
                {
                    return false;
                }
                // Carga los datos
                for (int i = 0; i < chs; i++)
                {
                    if (_chs_smp[i] == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < _chs_smp[i].Length; j++)
                    {
                        Convertion.Byte_to_UInt32(buff, pos, ref _chs_smp[i][j].time, align);
                        pos += sizeof(UInt32);
                        Convertion.Byte_to_Single(buff, pos, ref _chs_smp[i][j].value, align);
                        pos += sizeof(Single);
                    }
                }

                UpdateEstimateSize();
            }
            catch
            {
                // On an exception, every channel is cleared rather than left half filled.
                int chs_load = 0;

                if (_chs_smp != null)
                {
                    chs_load = _chs_smp.Length;
                }
                for (int i = 0; i < chs_load; i++)
                {
                    _chs_smp[i] = null;
                }
                UpdateEstimateSize();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the total sample byte count at offset 4 into tam_data and returns the full data
        /// block size by adding the 32 fixed bytes; for example, 24 gives 56. The read uses the
        /// NO_Swap conversion, unlike LoadData.
        /// </summary>
        public UInt32 GetTamData(byte[] buff, ref UInt32 tam_data, byte align)
        {
            Convertion.Byte_to_UInt32_NO_Swap(buff, sizeof(UInt32), ref tam_data, align);
            return tam_data + MGEN_SIZE_DATA_MIN;
        }

        #endregion

        #region + Archivo Complet

        /// <summary>
        /// Writes a 12-byte header, the SaveConfig block, the SaveData block and a 2-byte CRC. The
        /// header holds version 1 (2 bytes), config plus data length (4), config length (2) and
        /// data length (4); its size reuses MGEN_SIZE_CONFIG_CH, which is also 12. For example, two
        /// channels with 3 samples put 80 + 56 = 136 in the length field and make a 150-byte file.
        /// </summary>
        public Boolean SaveCnfFile(string fullname)
        {
            try
            {

                FileInfo fi = new FileInfo(fullname);
                // The file name without its extension becomes the configuration name before
                // SaveConfig stores it.
                _name_cnf = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);

                // Deleting first matters because OpenWrite does not truncate, so a longer old file
                // would keep its trailing bytes.
                if (fi.Exists)
                {
                    fi.Delete();
                }
                BinaryWriter bw = new BinaryWriter(fi.OpenWrite());

                byte[] buff_cnf = null, buff_data = null;

                SaveConfig(ref buff_cnf, 1);
                SaveData(ref buff_data, 1);

                // Cabacera
                byte[] buffer = new byte[MGEN_SIZE_CONFIG_CH];

                Convertion.UInt16_to_Byte((UInt16)1, ref buffer, 0, 1);
                Convertion.UInt32_to_Byte((UInt32)(buff_cnf.Length + buff_data.Length), ref buffer, 2, 1);

                Convertion.UInt16_to_Byte((UInt16)buff_cnf.Length, ref buffer, 6, 1);
                Convertion.UInt32_to_Byte((UInt32)buff_data.Length, ref buffer, 8, 1);
                
                // One CRC runs through the header, config and data in file order, passed by ref
                // between calls, matching the single pass LoadCnfFile makes over all bytes before
                // the final two.
                UInt16 crc = 0xFFFF;
                ptcDef.CalculeCRC(buffer, 0, MGEN_SIZE_CONFIG_CH, ref crc);

                // Guarda Cabecera
                bw.BaseStream.Write(buffer, 0, MGEN_SIZE_CONFIG_CH);
                // Configuracion

                ptcDef.CalculeCRC(buff_cnf, 0, buff_cnf.Length, ref crc);
                bw.BaseStream.Write(buff_cnf, 0, buff_cnf.Length);
                // Datos
                ptcDef.CalculeCRC(buff_data, 0, buff_data.Length, ref crc);
                bw.BaseStream.Write(buff_data, 0, buff_data.Length);

                Convertion.UInt16_to_Byte(crc, ref buffer, 0, 1);
                bw.BaseStream.Write(buffer, 0, sizeof(UInt16));

                bw.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Requires at least 56 + 32 + 12 + 2 = 102 bytes, a matching trailing CRC, and a version
        /// no higher than 1. The combined length must equal file size − 14, and the config and data
        /// lengths must add up to it.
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

                if (tam < (MGEN_SIZE_CONFIG_MIN + MGEN_SIZE_DATA_MIN + MGEN_SIZE_CONFIG_CH + sizeof(UInt16)))
                {
                    return false;
                }

                byte[] buffer = new byte[tam];
                br.BaseStream.Read(buffer, 0, tam);
                br.Close();

                UInt16 crc_read = 0;
                Convertion.Byte_to_UInt16(buffer, tam - 2, ref crc_read, 1);

                UInt16 crc_calc = 0xFFFF;
                ptcDef.CalculeCRC(buffer, 0, tam - 2, ref crc_calc);

                if (crc_calc != crc_read)
                {
                    return false;
                }

                int buffer_pos = 0;

                UInt16 version = 0;
                Convertion.Byte_to_UInt16(buffer, buffer_pos, ref version, 1);
                buffer_pos += sizeof(UInt16);

                if (version > MGEN_VERSION)
                {
                    return false;
                }

                UInt32 tam_readed = 0;
                Convertion.Byte_to_UInt32(buffer, buffer_pos, ref tam_readed, 1);
                buffer_pos += sizeof(UInt32);

                // The combined length excludes the 12-byte header and the 2-byte CRC.
                if (tam_readed != (tam - MGEN_SIZE_CONFIG_CH - sizeof(UInt16)))
                {
                    return false;
                }

                UInt16 tam_cnf = 0;
                Convertion.Byte_to_UInt16(buffer, buffer_pos, ref tam_cnf, 1);
                buffer_pos += sizeof(UInt16);

                UInt32 tam_data = 0;
                Convertion.Byte_to_UInt32(buffer, buffer_pos, ref tam_data, 1);
                buffer_pos += sizeof(UInt32);

                if (tam_readed != (tam_cnf + tam_data))
                {
                    return false;
                }

                byte[] buff_tmp = new byte[tam_cnf];
                Array.Copy(buffer, buffer_pos, buff_tmp, 0, tam_cnf);

                // LoadConfig runs first so the channel slots exist with the configured count
                // before LoadData fills them; if LoadData then fails, the loaded configuration
                // stays in place.
                if (!LoadConfig(buff_tmp, tam_cnf, 1))
                {
                    return false;
                }

                buff_tmp = null;
                buffer_pos += tam_cnf;

                byte[] buff_data = new byte[tam_data];
                Array.Copy(buffer, buffer_pos, buff_data, 0, tam_data);

                if (!LoadData(buff_data, (int)tam_data, 1))
                {
                    return false;
                }

                buff_data = null;
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
