/*
 * Reads and writes a binary RESULT block made of up to five fields (scoring, date, counter, alarm,
 * laps) and keeps the parsed contents in one BResult struct. The constructor lays out the five
 * fields in the fixed order of RESULT_ID_CMP, each sized for an empty payload. LoadResult checks a
 * received buffer and hands each field's bytes to its LoadResult* reader. It copies into the
 * stored block only once the whole buffer has passed. GenResults goes the other way: it takes lap
 * statistics from a ptcBAdq.AdqLaps, recomputes sizes with CalculeBlockSize, then writes the
 * header and calls one SaveResult* writer per field, while ExportLaps writes the stored laps to a
 * semicolon separated CSV file.
 */
using System;
using System.Text;

namespace Taldavo
{
    public class ptcBResult : ICloneable
    {
        #region CONSTANT DEFINITIONS
        /// <summary>
        /// Field ids in wire order: index i here is the i-th field in both the loader and the
        /// generator, and RESULT_NAME_CMP holds the matching label at the same index. The switch
        /// statements test RESULT_ID_CMP[i] against the const strings below, because case labels
        /// must be constants, so those consts have to stay equal to these entries.
        /// </summary>
        public static readonly string[] RESULT_ID_CMP = new string[] { "SCORING", "DATE", "COUNTER", "ALARM", "LAPS" };
        public const byte CANT_RESULT_CAMPOS = 5;
        public const byte CANT_RESULT_CAMPOS_CHECK = 4; // no checkeo los labels

        public static readonly string[] RESULT_NAME_CMP = new string[] { "Scoring", "Calendario", "Contadores", "Alarmas", "Vueltas" };

        public const string RESULT_ID_CMP_SCORING = "SCORING";
        public const string RESULT_ID_CMP_DATE = "DATE";
        public const string RESULT_ID_CMP_COUNTER = "COUNTER";
        public const string RESULT_ID_CMP_ALARM = "ALARM";
        public const string RESULT_ID_CMP_LAPS = "LAPS";

        /// <summary>
        /// Indices of the per-channel lap statistics, in the order SaveResultLaps writes them after
        /// each channel id: max, min, average, difference and count, then the same five with the _h
        /// suffix. CANT_LAPS_REPORTS is how many there are, and GenResults stores it as n_reports.
        /// </summary>
        public static byte REPORT_LAPS_MAX = 0;
        public static byte REPORT_LAPS_MIN = 1;
        public static byte REPORT_LAPS_AVG = 2;
        public static byte REPORT_LAPS_DIF = 3;
        public static byte REPORT_LAPS_COUNT = 4;
        public static byte REPORT_LAPS_MAX_H = 5;
        public static byte REPORT_LAPS_MIN_H = 6;
        public static byte REPORT_LAPS_AVG_H = 7;
        public static byte REPORT_LAPS_DIF_H = 8;
        public static byte REPORT_LAPS_COUNT_H = 9;

        public static byte CANT_LAPS_REPORTS = 10;
        #endregion CONSTANT DEFINITIONS

        #region STRUCTS
        /// <summary>
        /// Loaders and generators report only OK or ERR; the exception property carries detail only
        /// when an exception was caught.
        /// </summary>
        public enum ReturnCodes
        {
            OK = 0,
            ERR = 1,
        }

        /// <summary>
        /// In-memory form of the whole block. The per-field arrays are indexed like RESULT_ID_CMP,
        /// and one decoded struct per field type holds the parsed contents.
        /// </summary>
        public struct BResult
        {
            public String ID_Block;
            /// <summary>
            /// Bytes after the 14-byte header (10 for ID_Block, 4 for this size): the field count
            /// byte plus, per field, 29 header bytes and tam_cmp payload bytes.
            /// </summary>
            public UInt32 tam_block;
            public byte n_campos;
            public String[] id_cmp;
            public String[] name_cmp;
            public UInt32[] tam_cmp;
            /// <summary>
            /// Raw payload of each field. LoadResult fills these in its working copy and hands each
            /// one to the matching reader.
            /// </summary>
            public byte[][] data_cmp;
            public RltScoring rlt_scoring;
            public RltDate rlt_date;
            public RltCounter rlt_counter;
            public RltAlarm rlt_alarm;
            public RltLaps rlt_lap;
        }

        public struct RltScoring
        {
            public byte n_report;
            public RltScoringReport[] report;
        };
        public struct RltScoringReport
        {
            public string id_ch;			// Identificador del Canal
            public float result;			// Resultado (sin unidades)
            public byte n_items;			// Cantidad de items (formulas x scoring)
            public ushort[] value_item;		// Valor de cada item para formar la formula
        };
        public struct RltDate
        {
            public byte n_date;
            public string id_ch;				// Identificador del Canal
            public RltDateReport[] report;
        };

        public struct RltDateReport
        {
            public DateTime date;				// Fecha
            public ushort time_set;				// Tiempo Seteado
            public ushort time_use;				// Tiempo Usado
        };
        public struct RltCounter
        {
            public byte n_count;
            public RltCounterReport[] report;
        };
        public struct RltCounterReport
        {
            public string id_ch;				// Identificador del Canal
            public UInt32 time;					// Resultado (tiempo)
        };

        public struct RltLaps
        {
            public Byte n_laps;
            public Byte n_chs;
            /// <summary>
            /// Count of 4-byte values stored per channel after its 4-byte id; GenResults sets it to
            /// CANT_LAPS_REPORTS.
            /// </summary>
            public Byte n_reports;
            public RltLaps_Lap[] laps;
        }

        /// <summary>
        /// Per-lap values kept from the LAPS field. LoadResultLap skips the type word and the
        /// channel statistics that follow them in the stream.
        /// </summary>
        public struct RltLaps_Lap
        {
            public uint off_time;
            public uint time;
            public uint distance;
        }

        public struct RltAlarm
        {
            public byte n_alarm;
            public RltAlarmReport[] report;
        };
        public struct RltAlarmReport
        {
            public string id_ch;				// Identificador del Canal
            public byte status;					// Estado
        };
        #endregion STRUCTS

        #region COMMON MEMBERS
        /// <summary>
        /// Stored block. LoadResult replaces its contents only after a full successful parse, and
        /// GenResults serializes from it.
        /// </summary>
        BResult block;

        /// <summary>
        /// Last caught exception from any load, save or export. It stays set through later
        /// successful calls until ClearException, and validation failures that return ERR do not
        /// touch it.
        /// </summary>
        private Exception _exception;
        public Exception exception
        {
            get { return _exception; }
        }

        /// <summary>
        /// Only this method and the constructor clear the stored exception.
        /// </summary>
        public void ClearException()
        {
            _exception = null;
        }

        /// <summary>
        /// Size of the block without its 14-byte header, so the serialized length is block_tam +
        /// 14; right after construction it is 154.
        /// </summary>
        public uint block_tam
        {
            get
            {
                return block.tam_block;
            }
        }

        /// <summary>
        /// MemberwiseClone copies the block struct by value but would leave its arrays shared, so
        /// the four per-field arrays are copied. The inner byte arrays of data_cmp and the report
        /// arrays inside the rlt_ structs are still shared between original and clone.
        /// </summary>
        public object Clone()
        {
            ptcBResult _cp = (ptcBResult)this.MemberwiseClone();
            if (block.id_cmp != null) _cp.block.id_cmp = (string[])block.id_cmp.Clone();
            if (block.name_cmp != null) _cp.block.name_cmp = (string[])block.name_cmp.Clone();
            if (block.tam_cmp != null) _cp.block.tam_cmp = (uint[])block.tam_cmp.Clone();
            if (block.data_cmp != null) _cp.block.data_cmp = (byte[][])block.data_cmp.Clone();
            return _cp;
        }
        #endregion COMMON MEMBERS

        #region CONSTRUCTOR
        public ptcBResult()
        {
            _exception = null;
            block.ID_Block = "RESULT";
            block.n_campos = CANT_RESULT_CAMPOS;
            block.id_cmp = new string[block.n_campos];
            block.name_cmp = new string[block.n_campos];
            block.tam_cmp = new uint[block.n_campos];
            block.data_cmp = new byte[block.n_campos][];
            // The leading 1 counts the field count byte. Each field adds 29 header bytes plus the
            // size of its empty payload, so a new block totals 1 + 5 × 29 + (1 + 5 + 1 + 1 + 0) =
            // 154.
            block.tam_block = 1 + 0;//cantidad de campos

            for (byte i = 0; i < CANT_RESULT_CAMPOS; i++)
            {
                // 29 = 10 bytes of id + 15 of name + 4 of size, matching what GenResults writes
                // and LoadResult steps over for each field.
                block.tam_block += 29;// id + nombre + tam
                block.id_cmp[i] = RESULT_ID_CMP[i];
                block.name_cmp[i] = RESULT_NAME_CMP[i];
                block.data_cmp[i] = null;
                block.tam_cmp[i] = 0;

                // Empty payload sizes: one count byte for scoring, counter and alarm, and the
                // count plus a 4-byte channel id for date. Laps gets nothing until
                // CalculeBlockSize sets its size from the lap data.
                switch (RESULT_ID_CMP[i])
                {
                    case RESULT_ID_CMP_SCORING:
                        block.rlt_scoring = new RltScoring();
                        block.rlt_scoring.n_report = 0;
                        block.rlt_scoring.report = null;
                        block.tam_cmp[i] += 1;//cantidad de canales
                        break;
                    case RESULT_ID_CMP_DATE:
                        block.rlt_date = new RltDate();
                        block.rlt_date.id_ch = "";
                        block.rlt_date.n_date = 0;
                        block.rlt_date.report = null;
                        block.tam_cmp[i] += 1 + 4;// n_date(1 byte) + id_ch(4 bytes)
                        break;
                    case RESULT_ID_CMP_COUNTER:
                        block.rlt_counter = new RltCounter();
                        block.rlt_counter.n_count = 0;
                        block.rlt_counter.report = null;
                        block.tam_cmp[i] += 1;//cantidad de canales
                        break;
                    case RESULT_ID_CMP_ALARM:
                        block.rlt_alarm = new RltAlarm();
                        block.rlt_alarm.n_alarm = 0;
                        block.rlt_alarm.report = null;
                        block.tam_cmp[i] += 1;//cantidad de canales
                        break;
                    case RESULT_ID_CMP_LAPS:
                        block.rlt_lap = new RltLaps();
                        break;
                }
                block.tam_block += block.tam_cmp[i];
            }
        }
        #endregion CONSTRUCTOR

        #region FUNCIONES PUBLICAS
        /// <summary>
        /// Parses a RESULT block of tam_src bytes starting at off_src in buf_src: a 10-byte id, a
        /// 4-byte size and a count byte, then per field a 10-byte id, a 15-byte name, a 4-byte size
        /// and that many payload bytes. Everything goes into the local _block first, so a failed
        /// parse leaves the stored block as it was. align is passed through to every multi-byte
        /// conversion.
        /// </summary>
        public ReturnCodes LoadResult(byte[] buf_src, int off_src, int tam_src, byte align)
        {
            BResult _block = new BResult();
            if (buf_src == null)
                return ReturnCodes.ERR;
            if (off_src < 0)
                return ReturnCodes.ERR;
            // 15 is the smallest possible block: 10 bytes of id, 4 of size and the count byte.
            if (tam_src < 15)
                return ReturnCodes.ERR;
            if (buf_src.Length < (off_src + tam_src))
                return ReturnCodes.ERR;
            // off_ini keeps the start, so the length consumed can be checked against the declared
            // sizes as off_src advances.
            int off_ini = off_src;
            try
            {
                // The id is read with a length of 9 but takes 10 bytes, the slot GenResults writes
                // it into. Field ids and names below use the same 9/10 and 14/15 pairs.
                _block.ID_Block = Convertion.Byte_to_String(buf_src, off_src, 9);
                off_src += 10;
                if (_block.ID_Block != block.ID_Block)
                    return ReturnCodes.ERR;

                Convertion.Byte_to_UInt32(buf_src, off_src, ref _block.tam_block, align);
                off_src += 4;
                // The declared size leaves out the 14 header bytes, so a buffer with tam_src 168
                // must declare 154.
                if ((_block.tam_block + 14) != tam_src)
                    return ReturnCodes.ERR;

                // More than five fields are rejected. Fewer are accepted, but they must form a
                // prefix of RESULT_ID_CMP in order, because each id is compared with the
                // constructor's id at the same index.
                byte _cant_campos = buf_src[off_src++];
                _block.n_campos = _cant_campos;
                if (_block.n_campos > CANT_RESULT_CAMPOS)
                    return ReturnCodes.ERR;
                _block.id_cmp = new string[_cant_campos];
                _block.name_cmp = new string[_cant_campos];
                _block.tam_cmp = new uint[_cant_campos];
                _block.data_cmp = new byte[_cant_campos][];

                for (byte j = 0; j < _cant_campos; j++)
                {
                    _block.id_cmp[j] = Convertion.Byte_to_String(buf_src, off_src, 9);
                    off_src += 10;
                    if (_block.id_cmp[j] != block.id_cmp[j])
                        return ReturnCodes.ERR;

                    // Names are not checked, and on success the received names replace the stored
                    // ones.
                    _block.name_cmp[j] = Convertion.Byte_to_String(buf_src, off_src, 14);
                    off_src += 15;

                    Convertion.Byte_to_UInt32(buf_src, off_src, ref _block.tam_cmp[j], align);
                    off_src += 4;
                    // Rejects a field size larger than what is left of tam_src after this field's
                    // header, before any payload is copied.
                    if (_block.tam_cmp[j] > (tam_src - (off_src - off_ini)))
                        return ReturnCodes.ERR;
                    _block.data_cmp[j] = new byte[_block.tam_cmp[j]];

                    Array.Copy(buf_src, off_src, _block.data_cmp[j], 0, _block.tam_cmp[j]);

                    ReturnCodes ret = ReturnCodes.ERR;
                    // Each reader gets only this field's copied bytes and their size, and starts
                    // from a fresh struct. A field that is absent from the buffer therefore keeps
                    // the empty default struct in _block.
                    switch (RESULT_ID_CMP[j])
                    {
                        case RESULT_ID_CMP_SCORING:
                            ret = LoadResultScoring(_block.data_cmp[j], (int)_block.tam_cmp[j], ref _block.rlt_scoring, align);
                            break;
                        case RESULT_ID_CMP_DATE:
                            ret = LoadResultDate(_block.data_cmp[j], (int)_block.tam_cmp[j], ref _block.rlt_date, align);
                            break;
                        case RESULT_ID_CMP_COUNTER:
                            ret = LoadResultCounter(_block.data_cmp[j], (int)_block.tam_cmp[j], ref _block.rlt_counter, align);
                            break;
                        case RESULT_ID_CMP_ALARM:
                            ret = LoadResultAlarm(_block.data_cmp[j], (int)_block.tam_cmp[j], ref _block.rlt_alarm, align);
                            break;
                        case RESULT_ID_CMP_LAPS:
                            ret = LoadResultLap(_block.data_cmp[j], (int)_block.tam_cmp[j], ref _block.rlt_lap, align);
                            break;
                    }
                    // The offset moves past the payload before the reader's result is checked; the
                    // reader's own length checks decide whether the payload was well formed.
                    off_src += (int)_block.tam_cmp[j];
                    if (ret != ReturnCodes.OK)
                        return ReturnCodes.ERR;
                }

                // Final cross-check that the header and all fields consumed exactly the declared
                // size, so any bytes left after the last field are rejected.
                if ((_block.tam_block + 14) != (off_src - off_ini))
                    return ReturnCodes.ERR;

                // Commit step: it copies the size and, for the fields received, their names and
                // payload sizes. The tam_cmp values copied here are what GenResults later uses to
                // place the scoring, date, counter and alarm payloads.
                block.tam_block = _block.tam_block;
                for (byte j = 0; j < _cant_campos; j++)
                {
                    block.name_cmp[j] = _block.name_cmp[j];
                    block.tam_cmp[j] = _block.tam_cmp[j];
                }
                // All five decoded structs are taken over, so the structs of fields missing from
                // the buffer become empty defaults.
                block.rlt_scoring = _block.rlt_scoring;
                block.rlt_date = _block.rlt_date;
                block.rlt_counter = _block.rlt_counter;
                block.rlt_alarm = _block.rlt_alarm;
                block.rlt_lap = _block.rlt_lap;

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                // Any exception thrown while parsing becomes ERR, and its message is kept under a
                // RdResult prefix.
                _exception = new Exception("RdResult: " + e.Message);
                return ReturnCodes.ERR;
            }
        }
        /// <summary>
        /// Writes the stored laps as CSV: a header line, then one row per lap numbered from 1 with
        /// off_time, time and distance separated by semicolons. Returns false with a message in
        /// exception when there are no laps or when writing throws.
        /// </summary>
        public bool ExportLaps()
        {
            try
            {
                // LoadResultLap allocates the laps array even for zero laps, so the count is
                // tested as well as the reference.
                if (block.rlt_lap.laps == null || block.rlt_lap.n_laps == 0)
                {
                    _exception = new Exception("No hay datos de vueltas para exportar");
                    return false;
                }

                // Crear StringBuilder para construir el CSV
                StringBuilder csvContent = new StringBuilder();

                // Encabezado del CSV
                csvContent.AppendLine("Lap;OffTime(ms);Duration(ms);Distance(m)");

                // Datos de cada vuelta
                for (int i = 0; i < block.rlt_lap.n_laps; i++)
                {
                    // A lap at index 0 with off_time 0, time 61250 and distance 1200 gives the row
                    // 1;0;61250;1200.
                    csvContent.Append((i + 1).ToString());
                    csvContent.Append(";");
                    csvContent.Append(block.rlt_lap.laps[i].off_time.ToString());
                    csvContent.Append(";");
                    csvContent.Append(block.rlt_lap.laps[i].time.ToString());
                    csvContent.Append(";");
                    csvContent.Append(block.rlt_lap.laps[i].distance.ToString());
                    csvContent.AppendLine();
                }

                // Generar nombre de archivo con fecha y hora
                string fileName = "Laps_Export_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv";

                // Guardar archivo
                System.IO.File.WriteAllText(fileName, csvContent.ToString(), Encoding.UTF8);

                // The file name is relative, so the file lands in the process's current directory.
                // A second export within the same second gets the same name, and WriteAllText
                // replaces the earlier file.
                return true;
            }
            catch (Exception e)
            {
                _exception = new Exception("ExportLaps: " + e.Message);
                return false;
            }
        }
        #endregion FUNCIONES PUBLICAS

        #region FUNCIONES PROTEGIDAS
        /// <summary>
        /// Decodes the SCORING payload: a report count byte, then per report a 4-byte channel id, a
        /// 4-byte float result, an item count byte and that many 2-byte values. One report with two
        /// items takes 1 + 4 + 4 + 1 + 2 × 2 = 14 bytes.
        /// </summary>
        ReturnCodes LoadResultScoring(byte[] buf_src, int tam_src, ref RltScoring scor, byte align)
        {
            // The ref struct is reset before reading, so nothing from a previous call survives.
            scor = new RltScoring();
            scor.n_report = 0;
            scor.report = null;
            int off_src = 0;

            try
            {
                if (buf_src.Length < tam_src)
                    return ReturnCodes.ERR;

                // This early check only rejects report counts too large for the payload. The
                // per-report item check and the final offset comparison enforce the exact length.
                scor.n_report = buf_src[off_src++];
                if ((off_src + (scor.n_report * (1 + 4 + 1))) > tam_src)	// 1 del ID + 4 del dato + 1 del tamaño
                    return ReturnCodes.ERR;

                if (scor.n_report > 0)
                {
                    scor.report = new RltScoringReport[scor.n_report];
                    for (int i = 0; i < scor.n_report; i++)
                    {
                        // The channel id is read with length 3 from a 4-byte slot, the slot
                        // SaveResultScoring writes it into.
                        scor.report[i].id_ch = Convertion.Byte_to_String(buf_src, off_src, 3);
                        off_src += 4;
                        Convertion.Byte_to_Single(buf_src, off_src, ref scor.report[i].result, align);
                        off_src += 4;
                        scor.report[i].n_items = buf_src[off_src++];
                        scor.report[i].value_item = null;
                        if ((off_src + (2 * scor.report[i].n_items)) > tam_src)	// 2 del elemento
                            return ReturnCodes.ERR;

                        if (scor.report[i].n_items > 0)
                        {
                            scor.report[i].value_item = new UInt16[scor.report[i].n_items];
                            for (int j = 0; j < scor.report[i].n_items; j++)
                            {
                                Convertion.Byte_to_UInt16(buf_src, off_src, ref scor.report[i].value_item[j], align);
                                off_src += 2;
                            }
                        }
                    }
                }
                // Every byte must be consumed; a payload with extra bytes after the last report is
                // rejected.
                if (off_src != tam_src)
                    return ReturnCodes.ERR;

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Decodes the DATE payload: a count byte and one 4-byte channel id shared by all entries,
        /// then per entry a 4-byte date and two 2-byte times. Two entries take 5 + 2 × 8 = 21
        /// bytes.
        /// </summary>
        ReturnCodes LoadResultDate(byte[] buf_src, int tam_src, ref RltDate date, byte align)
        {
            date = new RltDate();
            date.n_date = 0;
            date.id_ch = "";
            date.report = null;
            int off_src = 0;
            // 5 is the fixed part (count plus channel id), the same size the constructor gives an
            // empty date field.
            if (tam_src < 5)
                return ReturnCodes.ERR;
            try
            {
                if (buf_src.Length < tam_src)
                    return ReturnCodes.ERR;

                date.n_date = buf_src[off_src++];
                date.id_ch = Convertion.Byte_to_String(buf_src, off_src, 3);
                off_src += 4;
                if ((off_src + (date.n_date * 8)) > tam_src)	// (4 de la fecha, 2 del tiempo inicial y 2 del tiempo de operacion)
                    return ReturnCodes.ERR;

                if (date.n_date > 0)
                {
                    date.report = new RltDateReport[date.n_date];
                    for (int i = 0; i < date.n_date; i++)
                    {
                        Convertion.Byte_to_Fecha(buf_src, off_src, ref date.report[i].date, align);
                        off_src += 4;
                        Convertion.Byte_to_UInt16(buf_src, off_src, ref date.report[i].time_set, align);
                        off_src += 2;
                        Convertion.Byte_to_UInt16(buf_src, off_src, ref date.report[i].time_use, align);
                        off_src += 2;
                    }
                }
                // As in the other readers, extra bytes after the last entry make the payload
                // invalid.
                if (off_src != tam_src)
                    return ReturnCodes.ERR;

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Decodes the COUNTER payload: a count byte, then per counter a 4-byte channel id and a
        /// 4-byte time. Three counters take 1 + 3 × 8 = 25 bytes, and the length must match
        /// exactly.
        /// </summary>
        ReturnCodes LoadResultCounter(byte[] buf_src, int tam_src, ref RltCounter counter, byte align)
        {
            counter = new RltCounter();
            counter.n_count = 0;
            counter.report = null;
            int off_src = 0;
            if (tam_src < 1)
                return ReturnCodes.ERR;
            try
            {
                if (buf_src.Length < tam_src)
                    return ReturnCodes.ERR;

                counter.n_count = buf_src[off_src++];
                if ((off_src + (counter.n_count * 8)) > tam_src)	// (4 del ID + 4 del dato)
                    return ReturnCodes.ERR;

                if (counter.n_count > 0)
                {
                    counter.report = new RltCounterReport[counter.n_count];
                    for (int i = 0; i < counter.n_count; i++)
                    {
                        counter.report[i].id_ch = Convertion.Byte_to_String(buf_src, off_src, 3);
                        off_src += 4;
                        Convertion.Byte_to_UInt32(buf_src, off_src, ref counter.report[i].time, align);
                        off_src += 4;
                    }
                }
                if (off_src != tam_src)
                    return ReturnCodes.ERR;

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Decodes the LAPS payload that SaveResultLaps writes: lap count, channel count, report
        /// count and one more byte, then per lap 16 bytes of lap values and, per channel, a 4-byte
        /// id plus n_reports 4-byte values. Only off_time, time and distance are kept; everything
        /// else is stepped over by offset.
        /// </summary>
        ReturnCodes LoadResultLap(byte[] buf_src, int tam_src, ref RltLaps laps, byte align)
        {
            laps = new RltLaps();
            laps.n_laps = 0;
            laps.n_reports = 0;
            laps.n_chs = 0;

            int off_src = 0;
            // At least the three count bytes must be present.
            if (tam_src < 3)
                return ReturnCodes.ERR;
            try
            {
                if (buf_src.Length < tam_src)
                    return ReturnCodes.ERR;

                laps.n_laps = buf_src[off_src++];
                laps.n_chs = buf_src[off_src++];
                laps.n_reports = buf_src[off_src++];
                // Steps over the byte SaveResultLaps writes as the size of each report value (4);
                // its value is not read.
                off_src++;

                // Allocated even when n_laps is 0, so after a successful read laps is an empty
                // array, not null.
                laps.laps = new RltLaps_Lap[laps.n_laps];

                for (int lap = 0; lap < laps.n_laps; ++lap)
                {
                    laps.laps[lap] = new RltLaps_Lap();
                    Convertion.Byte_to_UInt32_NO_Swap(buf_src, off_src, ref laps.laps[lap].off_time, align);
                    off_src += 4;
                    Convertion.Byte_to_UInt32_NO_Swap(buf_src, off_src, ref laps.laps[lap].time, align);
                    off_src += 4;
                    Convertion.Byte_to_UInt32_NO_Swap(buf_src, off_src, ref laps.laps[lap].distance, align);
                    off_src += 4;
                    // Steps over the 4-byte lap type that SaveResultLaps writes after distance.
                    off_src += 4;
                    // Steps over every channel of this lap. Each channel has a 4-byte id and
                    // n_reports 4-byte values, which makes 4 × (n_reports + 1) bytes per channel;
                    // 3 channels with 10 reports take 4 × 3 × 11 = 132 bytes.
                    off_src += 4 * laps.n_chs * (laps.n_reports + 1);
                }


                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Decodes the ALARM payload: a count byte, then per alarm a 4-byte channel id and a status
        /// byte. Two alarms take 1 + 2 × 5 = 11 bytes.
        /// </summary>
        ReturnCodes LoadResultAlarm(byte[] buf_src, int tam_src, ref RltAlarm alarm, byte align)
        {
            alarm = new RltAlarm();
            alarm.n_alarm = 0;
            alarm.report = null;
            int off_src = 0;
            if (tam_src < 1)
                return ReturnCodes.ERR;
            try
            {
                if (buf_src.Length < tam_src)
                    return ReturnCodes.ERR;

                alarm.n_alarm = buf_src[off_src++];
                if ((off_src + (alarm.n_alarm * 5)) > tam_src)	// (4 del ID + 1 del estado)
                    return ReturnCodes.ERR;

                if (alarm.n_alarm > 0)
                {
                    alarm.report = new RltAlarmReport[alarm.n_alarm];
                    for (int i = 0; i < alarm.n_alarm; i++)
                    {
                        alarm.report[i].id_ch = Convertion.Byte_to_String(buf_src, off_src, 3);
                        off_src += 4;
                        alarm.report[i].status = buf_src[off_src++];
                    }
                }
                if (off_src != tam_src)
                    return ReturnCodes.ERR;

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }
        #endregion FUNCIONES PROTEGIDAS

        #region generacion de reportes
        /// <summary>
        /// Recomputes tam_block with the same 1 + 29-per-field layout as the constructor,
        /// refreshing only the LAPS size from the current lap counts. The other fields keep the
        /// sizes set by the constructor or by the last LoadResult.
        /// </summary>
        void CalculeBlockSize()
        {
            uint tam = 1 + 0;
            for (byte i = 0; i < block.n_campos; i++)
            {
                tam += 29;// id + nombre + tam
                // LAPS size = 4 header bytes + per lap (16 bytes of lap values + per channel a
                // 4-byte id and n_reports 4-byte values). For 2 laps, 3 channels and 10 reports: 4
                // + 2 × (16 + 3 × 44) = 300.
                if (RESULT_ID_CMP[i] == RESULT_ID_CMP_LAPS)
                    block.tam_cmp[i] = (uint)(4 + block.rlt_lap.n_laps * (16 + block.rlt_lap.n_chs * (4 * block.rlt_lap.n_reports + 4)));

                tam += block.tam_cmp[i];
            }
            block.tam_block = tam;
        }
        /// <summary>
        /// Serializes the block into a new buffer assigned to buf_dst, taking the LAPS field from
        /// laps and the other fields from the stored rlt_ structs. Each payload starts where the
        /// previous field's tam_cmp says it ends, so the stored scoring, date, counter and alarm
        /// data must match their tam_cmp values.
        /// </summary>
        public ReturnCodes GenResults(ref byte[] buf_dst, ptcBAdq.AdqLaps laps, byte align)
        {
            try
            {
                int off_dst = 0;


                // The lap and channel counts are copied from laps before sizing, because
                // CalculeBlockSize and SaveResultLaps both read them from block.rlt_lap.
                block.rlt_lap.n_chs = laps.n_chs;
                block.rlt_lap.n_laps = laps.n_laps;
                // SaveResultLaps always writes ten values per channel. n_reports must therefore be
                // CANT_LAPS_REPORTS (10) for the computed size to match what is written.
                block.rlt_lap.n_reports = CANT_LAPS_REPORTS;

                CalculeBlockSize();
                // 14 extra bytes for the id and size header, which tam_block leaves out.
                buf_dst = new byte[14 + block.tam_block];
                Convertion.String_to_Byte(block.ID_Block, ref buf_dst, off_dst, 10);
                off_dst += 10;

                Convertion.UInt32_to_Byte(block.tam_block, ref buf_dst, off_dst, align);

                off_dst += 4;

                byte cant_campos = block.n_campos;

                buf_dst[off_dst] = cant_campos;
                off_dst++;

                for (byte i = 0; i < cant_campos; i++)
                {
                    Convertion.String_to_Byte(block.id_cmp[i], ref buf_dst, off_dst, 10);
                    off_dst += 10;
                    Convertion.String_to_Byte(block.name_cmp[i], ref buf_dst, off_dst, 15);
                    off_dst += 15;

                    // The size written here is tam_cmp, which LoadResult later checks against the
                    // bytes its readers consume.
                    Convertion.UInt32_to_Byte(block.tam_cmp[i], ref buf_dst, off_dst, align);
                    off_dst += 4;
                    ReturnCodes ret = ReturnCodes.ERR;
                    switch (RESULT_ID_CMP[i])
                    {
                        case RESULT_ID_CMP_SCORING:
                            ret = SaveResultScoring(buf_dst, off_dst, align);
                            break;
                        case RESULT_ID_CMP_DATE:
                            ret = SaveResultDate(buf_dst, off_dst, align);
                            break;
                        case RESULT_ID_CMP_COUNTER:
                            ret = SaveResultCounter(buf_dst, off_dst, align);
                            break;
                        case RESULT_ID_CMP_ALARM:
                            ret = SaveResultAlarm(buf_dst, off_dst, align);
                            break;
                        case RESULT_ID_CMP_LAPS:
                            ret = SaveResultLaps(buf_dst, off_dst, ref laps, align);
                            break;
                    }
                    if (ret != ReturnCodes.OK)
                        return ReturnCodes.ERR;

                    // Advancing by tam_cmp, not by the bytes the writer used, keeps each field
                    // header at the position the size fields announce.
                    off_dst += (int)block.tam_cmp[i];
                }
                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Writes the stored scoring reports in the layout LoadResultScoring reads. report and
        /// value_item must hold at least n_report and n_items entries; otherwise the index
        /// exception is caught and gives ERR.
        /// </summary>
        ReturnCodes SaveResultScoring(byte[] buf_dst, int off_dst, byte align)
        {
            try
            {
                buf_dst[off_dst++] = block.rlt_scoring.n_report;
                for (int i = 0; i < block.rlt_scoring.n_report; i++)
                {
                    // The id goes into a 4-byte slot, the one the reader takes 3 characters from.
                    Convertion.String_to_Byte(block.rlt_scoring.report[i].id_ch, ref buf_dst, off_dst, 4);
                    off_dst += 4;
                    Convertion.Single_to_Byte(block.rlt_scoring.report[i].result, ref buf_dst, off_dst, align);
                    off_dst += 4;
                    buf_dst[off_dst++] = block.rlt_scoring.report[i].n_items;
                    for (int j = 0; j < block.rlt_scoring.report[i].n_items; j++)
                    {
                        Convertion.UInt16_to_Byte(block.rlt_scoring.report[i].value_item[j], ref buf_dst, off_dst, align);
                        off_dst += 2;
                    }
                }
                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Writes the count byte, the shared 4-byte channel id and 8 bytes per date entry,
        /// mirroring LoadResultDate.
        /// </summary>
        ReturnCodes SaveResultDate(byte[] buf_dst, int off_dst, byte align)
        {
            try
            {
                buf_dst[off_dst++] = block.rlt_date.n_date;
                Convertion.String_to_Byte(block.rlt_date.id_ch, ref buf_dst, off_dst, 4);
                off_dst += 4;
                for (int i = 0; i < block.rlt_date.n_date; i++)
                {
                    Convertion.Fecha_to_Byte(block.rlt_date.report[i].date, ref buf_dst, off_dst, align);
                    off_dst += 4;
                    Convertion.UInt16_to_Byte(block.rlt_date.report[i].time_set, ref buf_dst, off_dst, align);
                    off_dst += 2;
                    Convertion.UInt16_to_Byte(block.rlt_date.report[i].time_use, ref buf_dst, off_dst, align);
                    off_dst += 2;
                }
                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Writes the count byte and 8 bytes per counter, mirroring LoadResultCounter.
        /// </summary>
        ReturnCodes SaveResultCounter(byte[] buf_dst, int off_dst, byte align)
        {
            try
            {
                buf_dst[off_dst++] = block.rlt_counter.n_count;
                for (int i = 0; i < block.rlt_counter.n_count; i++)
                {
                    Convertion.String_to_Byte(block.rlt_counter.report[i].id_ch, ref buf_dst, off_dst, 4);
                    off_dst += 4;
                    Convertion.UInt32_to_Byte(block.rlt_counter.report[i].time, ref buf_dst, off_dst, align);
                    off_dst += 4;
                }
                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Writes the count byte and 5 bytes per alarm, mirroring LoadResultAlarm.
        /// </summary>
        ReturnCodes SaveResultAlarm(byte[] buf_dst, int off_dst, byte align)
        {
            try
            {
                buf_dst[off_dst++] = block.rlt_alarm.n_alarm;
                for (int i = 0; i < block.rlt_alarm.n_alarm; i++)
                {
                    Convertion.String_to_Byte(block.rlt_alarm.report[i].id_ch, ref buf_dst, off_dst, 4);
                    off_dst += 4;
                    buf_dst[off_dst++] = block.rlt_alarm.report[i].status;
                }
                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Writes the LAPS payload from the acquisition laps: four header bytes, then per lap four
        /// 4-byte values and, per channel, an id and ten floats. The counts come from block.rlt_lap
        /// as set by GenResults, and laps.laps and each ch_list need at least n_laps and n_chs
        /// entries.
        /// </summary>
        ReturnCodes SaveResultLaps(byte[] buf_dst, int off_dst, ref ptcBAdq.AdqLaps laps, byte align)
        {
            try
            {
                int off_n_laps = off_dst;
                byte n_laps = block.rlt_lap.n_laps;

                buf_dst[off_dst++] = block.rlt_lap.n_laps;
                buf_dst[off_dst++] = block.rlt_lap.n_chs;
                buf_dst[off_dst++] = block.rlt_lap.n_reports;
                // Size in bytes of each report value; LoadResultLap steps over this byte.
                buf_dst[off_dst++] = (byte)4;	// 4 bytes por reporte


                for (int lap = 0; lap < block.rlt_lap.n_laps; ++lap)
                {
                    Convertion.UInt32_to_Byte(laps.laps[lap].time_off, ref buf_dst, off_dst, align);
                    off_dst += 4;
                    Convertion.UInt32_to_Byte(laps.laps[lap].duration, ref buf_dst, off_dst, align);
                    off_dst += 4;
                    Convertion.UInt32_to_Byte(laps.laps[lap].distance, ref buf_dst, off_dst, align);
                    off_dst += 4;
                    // tipo fills the fourth 4-byte lap slot, which LoadResultLap does not keep.
                    Convertion.UInt32_to_Byte(laps.laps[lap].tipo, ref buf_dst, off_dst, align);
                    off_dst += 4;

                    // Each channel takes 44 bytes: a 4-byte id followed by ten 4-byte floats, the
                    // size CalculeBlockSize assumes for n_reports 10.
                    for (int ch = 0; ch < block.rlt_lap.n_chs; ++ch)
                    {
                        Convertion.String_to_Byte(laps.laps[lap].ch_list[ch].id, ref buf_dst, off_dst, 4);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].max, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].min, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].media, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].dif, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].count, ref buf_dst, off_dst, align);
                        off_dst += 4;

                        // The _h set follows the first five values, giving the order of the
                        // REPORT_LAPS_ indices 0 to 9.
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].max_h, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].min_h, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].media_h, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].dif_h, ref buf_dst, off_dst, align);
                        off_dst += 4;
                        Convertion.Single_to_Byte(laps.laps[lap].ch_list[ch].count_h, ref buf_dst, off_dst, align);
                        off_dst += 4;
                    }
                }
                buf_dst[off_n_laps] = n_laps;
                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }
        #endregion generacion de reportes
    }
}
