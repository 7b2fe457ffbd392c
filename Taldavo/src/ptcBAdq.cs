/*
 * Parses recorded acquisition blocks into per-channel arrays indexed by time slot, splits each run
 * into laps, and writes one or more loaded blocks back out in a per-channel float layout that the
 * plot loaders and the filter read again. LoadAcquisition checks the header and the four fields
 * (channels, start date, duration, sample records) in a temporary struct and copies them into
 * block. It then runs InitChannelsData, AddLaps, ReplaceLapChData, LoadDataCH, EndChannelData and
 * CalculeBlockSize in that order, and these steps share block, _chdata, _laps and _param. The
 * channel-id properties and lap_number_offset are read during loading, so they must be set
 * beforehand. GenAcquisition writes this block followed by appended instances, after setting their
 * time, RTC and distance offsets. The remaining methods work on the loaded channels:
 * moving-average and low-pass filters, a windowed FFT, text exports, and several GPS lap-splitting
 * and NMEA simulation routines.
 */
using DSPLib;
using Gavaghan.Geodesy;
using Taldavo;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Taldavo
{
    //---------------------------------------------------------
    public class ptcBAdq : ICloneable
    //---------------------------------------------------------
    {
        //
        // CONSTANTES 
        //

        public const byte CANT_ADQ_CAMPOS = 4;
        /// <summary>
        /// These are the field identifiers in the order a block must carry them. Every loader
        /// compares the id it reads at position i with ADQ_ID_CMP[i], so changing this order
        /// changes which buffers are accepted.
        /// </summary>
        public const string ADQ_ID_CMP_CHANNEL = "CANALES";
        public const string ADQ_ID_CMP_FH = "FH_INICIO";
        public const string ADQ_ID_CMP_DURACION = "DURACION";
        public const string ADQ_ID_CMP_DATOS = "DATOS";

        /// <summary>
        /// The loops over CANT_ADQ_CAMPOS and the switch statements in the loaders and in
        /// GenAcquisition pick a field's parser or writer by its index here, so the array length
        /// must stay equal to CANT_ADQ_CAMPOS.
        /// </summary>
        public static readonly string[] ADQ_ID_CMP = new string[]
                            { ADQ_ID_CMP_CHANNEL,
                              ADQ_ID_CMP_FH,
                              ADQ_ID_CMP_DURACION,
                              ADQ_ID_CMP_DATOS };
        /// <summary>
        /// These are the default display names, at the same indexes as ADQ_ID_CMP. A successful
        /// load replaces them with the names found in the buffer, and GenAcquisition writes
        /// whatever names are current.
        /// </summary>
        public static readonly string[] ADQ_NAME_CMP = new string[]
                            { "Canales",
                              "Fecha-Hora",
                              "Duracion",
                              "Datos" };

        /// <summary>
        /// In this class only LoadAdqSample reads this value. It divides the declared duration by
        /// it to size the record array before parsing.
        /// </summary>
        public const uint TIME_MIN_ACQUISITION = 5; // En segundos


        /// <summary>
        /// SetValueCh compares each rpm sample with _param.rpm_mode_value, which the constructor
        /// sets from this default. A value at or above the threshold switches the following samples
        /// to the working statistics.
        /// </summary>
        public const float VALUE_MODE_RPM_DEFAULT = 2500;
        /// <summary>
        /// The two modes are stored in AdqProcValue.rpm_mode. false sends samples to the plain
        /// per-lap fields, and true sends them to the _h fields.
        /// </summary>
        public const bool MODO_MODERANDO = false;
        public const bool MODO_TRABAJO = true;

        /// <summary>
        /// These are the type codes found in channel descriptors. LoadAdqSample reads 1, 2 or 4
        /// bytes per value according to them. SaveAdqSamples always writes 'F' because every array
        /// it emits is made of floats.
        /// </summary>
        public const char TYPE_DATA_BYTE  = 'B';
        public const char TYPE_DATA_SWORD = 'S';
        public const char TYPE_DATA_FLOAT = 'F';


        //
        // ENUMERADOS
        //

        public enum ADQ_FILTERS
        {
            /// <summary>
            /// FilterCH acts on ADQ_FILTER_AVERAGE_MOVE and ADQ_FILTER_LP. For ADQ_FILTER_NONE, or
            /// any other value, it leaves the samples unchanged.
            /// </summary>
            ADQ_FILTER_NONE, 
            ADQ_FILTER_AVERAGE_MOVE,
            ADQ_FILTER_LP,   
        }

        /// <summary>
        /// These are display strings indexed by the ordinal of ADQ_FILTERS, so an entry must be
        /// added here whenever a filter is added to the enum.
        /// </summary>
        public static readonly string[] ADQ_FILTERS_STR = new string[]
                            { "Ninguno",
                              "AverageMove",
                              "LowPassFilter"
        };

        //
        // CLASES PUBLICAS
        //

        public enum ReturnCodes
        {
            /// <summary>
            /// ERR carries no detail. Many failing paths also store an Exception in _exception,
            /// which callers read through the exception property.
            /// </summary>
            OK, ERR
        }

        //
        // ESTRUCTURAS PUBLICAS
        //

        public struct BAcqIdent
        {
            /// <summary>
            /// model and firmware are passed to ptcBConfig.GetValuesCHPredef when InitChannelsData
            /// adds predefined channels.
            /// </summary>
            public int model;
            public float firmware;
        }

        /// <summary>
        /// n_ch is a byte, so a block can describe at most 255 channels. list_ch is kept at exactly
        /// n_ch entries by LoadAdqChannels and InitChannelsData.
        /// </summary>
        public struct AdqChannel
        {
            /// <summary>
            /// This is the number of entries in list_ch. SaveAdqChannels writes it as the first
            /// byte of the channel field.
            /// </summary>
            public byte             n_ch;
            public AdqChannelData[] list_ch;
        }

        /// <summary>
        /// One channel descriptor. Sample records refer to a channel only by sub_id, while the
        /// configured ids and exports refer to it by the string id.
        /// </summary>
        public struct AdqChannelData
        {
            public string id;
            public byte   sub_id;
            public string name;
            public string unity;
            /// <summary>
            /// This is the sample rate in Hz. LoadAdqChannels accepts 1 to 200, and
            /// InitChannelsData turns it into a period in ms with 1000 / frecuency.
            /// </summary>
            public ushort frecuency;
            public char   type_data;
        }

        /// <summary>
        /// n_chs is set to the channel count before AddLaps runs, because AddLapB sizes every lap's
        /// ch_list from it.
        /// </summary>
        public struct AdqLaps
        {
            public byte          n_laps;
            public byte          n_chs;
            public AdqLapsData[] laps;
        }

        /// <summary>
        /// One lap as built by AddLapB. time_off is the lap's start time, which LoadDataCH compares
        /// with record times to pick the lap of each sample. sample is the record index where the
        /// lap ends.
        /// </summary>
        public struct AdqLapsData
        {
            /// <summary>
            /// AddLaps uses 1 for the first beacon lap, 0 for later beacon laps, 2 for the closing
            /// lap after beacon laps, and 3 for the single lap of a run with no beacon change.
            /// </summary>
            public byte   tipo;
            public uint   sample;
            public uint   time_off;
            public uint   duration_end;
            public uint   duration;
            public float  duration_diff;
            public uint   distance_off;
            public uint   distance;
            public uint   distance_end;
            /// <summary>
            /// This holds one entry per channel, in the same order as the channel list and _chdata,
            /// so SetValueCh can use one index for both.
            /// </summary>
            public AdqLapsData_Ch[] ch_list;
        }

        /// <summary>
        /// Per-lap statistics for one channel. The plain fields collect samples taken while idle,
        /// and the _h fields collect samples taken in working mode. The underscore fields are
        /// running accumulators used by SetValueCh.
        /// </summary>
        public struct AdqLapsData_Ch
        {
            public string id;
            public byte   sub_id;
            public float  max;
            public float  min;
            public float  media;
            public float  dif;
            public float  count;
            public float  max_h;
            public float  min_h;
            public float  media_h;
            public float  dif_h;
            public float  count_h;
            /// <summary>
            /// These are running sums of the values added in each mode.
            /// </summary>
            public float  _acum;
            public float  _acum_h;
            public uint   _nsample;
            public uint   _nsample_h;
            public bool   _count_enable;
            /// <summary>
            /// This is the previous value in each mode, used to detect a change from 0 to 1 for
            /// count.
            /// </summary>
            public float  _value;
            public float  _value_h;
        }

        /// <summary>
        /// Each _sid field holds the sub_id of a configured channel, or 255 when no channel in the
        /// list has that id. InitChannelsData resets and fills them on every load.
        /// </summary>
        public struct AdqParam
        {
            /// <summary>
            /// This is the rpm threshold between the idle and working statistics, set to
            /// VALUE_MODE_RPM_DEFAULT by the constructor.
            /// </summary>
            public float rpm_mode_value;
            public byte  ch_rpm_sid;
            public byte  ch_laptime_sid;
            public byte  ch_latitude_sid;
            public byte  ch_longitude_sid;
            public byte  ch_distance_sid;
            public byte  ch_lapdistance_sid;
            public byte  ch_run_laptime_sid;
            public byte  ch_lapnumber_sid;
            public byte  ch_beacon_sid;
            public byte  ch_laptime_diff_sid;
        }

        /// <summary>
        /// This state is carried between samples in SetValueCh, so a mode set by one rpm sample
        /// applies to every later sample until the next rpm sample.
        /// </summary>
        public struct AdqProcValue
        {
            public bool rpm_mode;
        }

        /// <summary>
        /// n_samples equals samples.Length after LoadAdqSample trims the array.
        /// </summary>
        public struct AdqSample
        {
            public uint            n_samples;
            public AdqSampleData[] samples;
        }

        /// <summary>
        /// One decoded record. time is in ms from the start of the acquisition, and ch holds n_ch
        /// values, each tagged with its sub_id.
        /// </summary>
        public struct AdqSampleData
        {
            public uint              time;
            public byte              n_ch;
            public AdqSampleDataCh[] ch;
        }

        public struct AdqSampleDataCh
        {
            public byte  sub_id;
            public float value;
        }

        /// <summary>
        /// This is a snapshot of one channel's totals taken from _chdata. rate is the sample period
        /// in ms, and cant is the number of time slots.
        /// </summary>
        public struct ChannelInfo
        {
            public string id;
            public byte   sub_id;
            public float  max;
            public float  min;
            public float  acum;
            public float  media;
            /// <summary>
            /// This is the period in ms, not a frequency. For example, a 50 Hz channel has a rate
            /// of 20.
            /// </summary>
            public uint   rate;
            public uint   cant;
        }

        /// <summary>
        /// This is the same as ChannelInfo plus the name and unit from the descriptor, filled by
        /// GetChannelInfoIdx.
        /// </summary>
        public struct ChannelInfoFull
        {
            public string id;
            public string name;
            public string unity;
            public byte   sub_id;
            public float  max;
            public float  min;
            public float  acum;
            public float  media;
            public uint   rate;
            public uint   cant;
        }

        /// <summary>
        /// These totals are filled by GenAcquisition for this block plus any appended blocks, and
        /// gen_block_tam exposes block_tam.
        /// </summary>
        public struct InfoGenAdq
        {
            public uint block_tam;
            public uint distance;
            public uint duration;
        }

        /// <summary>
        /// This is the in-memory form of a block. tam_block counts every byte after the 10-byte
        /// identifier and the 4-byte size, so a whole buffer is tam_block + 14 bytes.
        /// </summary>
        public struct BAcquisition
        {
            public string       ID_Block;
            /// <summary>
            /// LoadAcquisition requires this value plus 14 to equal the size of the buffer given.
            /// </summary>
            public uint         tam_block;
            public byte         n_campos;
            public string[]     id_cmp;
            public string[]     name_cmp;
            public uint[]       tam_cmp;
            /// <summary>
            /// These raw field copies are filled only in the temporary struct while loading. The
            /// persistent block keeps them null.
            /// </summary>
            public byte[][]     data_cmp;
            public AdqChannel   d_channel;
            public DateTime     d_date;
            public uint         d_duration;
            public AdqSample    d_sample;
        }

        /// <summary>
        /// This is one channel as read from the generated plot layout. The values, rtc and distance
        /// arrays each hold cant floats.
        /// </summary>
        public struct ChannelDataPlot
        {
            public byte     sub_id;
            public uint     cant;
            public float    max;
            public float    min;
            public float    media;
            public float[]  values;

            public float[]  rtc;
            public float[]  distance;
        }

        /// <summary>
        /// This chooses which of the four arrays GenChannelData writes: time from time_offset,
        /// values, RTC from rtc_offset, or interpolated distance.
        /// </summary>
        public enum TypeGenDataCh
        {
            TIME, SAMPLE, RTC, DISTANCE
        }

        /// <summary>
        /// For the moving average, value_optional is the window length. For the low-pass filter,
        /// fcutoff and frecuency are in Hz. SetFilterAdqSamplePlot overwrites frecuency with the
        /// channel's own rate.
        /// </summary>
        public struct chFilters
        {
            public ADQ_FILTERS  filter_type;
            /// <summary>
            /// This is the moving-average window in samples. FilterCH ignores a value outside 1 to
            /// 1024.
            /// </summary>
            public int          value_optional;
            public int          fcutoff;
            public int          frecuency;
        }

        /// <summary>
        /// This holds one lap's slice of the track. The lap splitters fill latitude and longitude
        /// and allocate speed with the same length.
        /// </summary>
        public struct gpsLap
        {
            public float[]  latitude;
            public float[]  longitude;
            public float[]  speed;
        }

        /// <summary>
        /// This has the same content as a ChannelInfo entry, plus the values array itself.
        /// GetGPSInfo shares that array with _chdata rather than copying it.
        /// </summary>
        public struct ChannelInfoGps
        {
            public string id;
            public byte sub_id;
            public float max;
            public float min;
            public float media;
            public uint rate;
            public uint cant;
            public float[] values;
        }

        /// <summary>
        /// Latitude and longitude are always present when GetGPSInfo returns true. speed, cog and
        /// time stay default, with null values and cant 0, when their channels are absent. laps is
        /// filled by the CalculeLaps variants.
        /// </summary>
        public struct gpsData
        {
            public ChannelInfoGps latitude;
            public ChannelInfoGps longitude;
            public ChannelInfoGps speed;
            public ChannelInfoGps cog;
            public ChannelInfoGps time;
            public float latitude_ref;
            public float longitude_ref;
            public gpsLap[] laps;
        }

        /// <summary>
        /// This is filled by MergeChannels, which sets values, cant and frequency. dsp is filled by
        /// DSP_FFT.
        /// </summary>
        public struct ChannelInfoMerged
        {
            public string id;
            public byte sub_id;
            public float max;
            public float min;
            public float media;
            public uint frequency;
            public uint cant;
            public double[] times;
            public double[] values;
            public ChannelInfoDSP dsp;
        }

        /// <summary>
        /// freq_max and amp_max describe the highest bin found over every analysed block. idx_max
        /// is its position in the concatenated lmSpec and freqSpan arrays.
        /// </summary>
        public struct ChannelInfoDSP
        {
            public double freq_max;
            public double amp_max;
            public uint idx_max;

            public uint frequency;
            public uint block_len;
            public uint block_len_res;
            /// <summary>
            /// DSP_FFT always uses the Hamming window.
            /// </summary>
            public DSP.Window.Type wnd_type;
            public double[] lmSpec;
            public double[] freqSpan;
        }

        //
        // ATRIBUTOS
        //
        private BAcquisition        block;
        /// <summary>
        /// Failures are recorded here instead of being thrown. The value stays until ClearException
        /// or the next failure replaces it.
        /// </summary>
        private Exception           _exception;
        /// <summary>
        /// This is the time at which this block's time axis starts in the generated output.
        /// GenAcquisition on another instance sets it for appended blocks.
        /// </summary>
        private uint                _time_off;    
        /// <summary>
        /// This is the start of this block's RTC axis. It is like _time_off but also includes the
        /// real gap between start dates.
        /// </summary>
        private uint                _rtc_off;    
        /// <summary>
        /// GetDistanceValue adds this amount to every distance it returns, so appended blocks
        /// continue the distance of the blocks before them.
        /// </summary>
        private uint                _distance_off;    
        /// <summary>
        /// This is the last value read from the distance channel by AddLaps, exposed through
        /// acq_distance.
        /// </summary>
        private double              _distance_total;    
        /// <summary>
        /// This is the time of the latest record processed by LoadDataCH. SetValueCh derives each
        /// sample's slot from it, so it must be updated before the record's values are stored.
        /// </summary>
        private uint                _time_total;    
        /// <summary>
        /// There is one entry per channel, in the same order as block.d_channel.list_ch.
        /// GetChIdx(string) and the lap statistics depend on this shared order.
        /// </summary>
        private ChannelData[]       _chdata;
        /// <summary>
        /// This is rebuilt on every load by AddLaps, and extended by GenAcquisition when blocks are
        /// appended.
        /// </summary>
        private AdqLaps             _laps;
        /// <summary>
        /// This holds the sub_ids resolved from the configured channel ids, plus the rpm threshold.
        /// </summary>
        private AdqParam            _param;
        private AdqProcValue        _pvalue;
        /// <summary>
        /// These are configured channel ids, set through the properties below. An empty string
        /// means not configured, and InitChannelsData stops searching at the first empty id in its
        /// order.
        /// </summary>
        private string              _id_rpm;
        private string              _id_laptime;
        private string              _id_longitude;
        private string              _id_latitude;
        private string              _id_distance;
        private string              _id_lapdistance;
        private string              _id_laptime_diff;
        private string              _id_run_laptime;
        private string              _id_beacon;
        private string              _id_lapnumber;
        private string              _id_speed;
        private string              _id_courseog;
        private string              _id_gps_time;

        /// <summary>
        /// These are the reference point for lap detection, copied into gpsData by GetGPSInfo.
        /// </summary>
        private float               _latitude_ref;
        private float               _longitude_ref;

        private GeodeticCalculator  _geocal;
        private Ellipsoid           _geoellip;

        /// <summary>
        /// These are the totals computed by GenAcquisition. InitData zeroes them on every load.
        /// </summary>
        private InfoGenAdq  _geninfo;
        /// <summary>
        /// This is set once by the constructor and passed to ptcBConfig when predefined channels
        /// are looked up.
        /// </summary>
        private BAcqIdent   _idf;

        /// <summary>
        /// ReplaceLapChData adds this offset to the lap numbers it writes.
        /// </summary>
        private uint    _lap_number_off;
        //
        // PROPIEDADES 
        //

        /// <summary>
        /// Excepcion interna del tipo Exception
        /// </summary>
        public Exception exception
        {
            // This returns the last stored failure. It is null when nothing has failed since
            // construction or the last ClearException.
            get { return _exception; }
        }

        /// <summary>
        /// Elimina la excepcion interna del tipo Exception
        /// </summary>
        public void ClearException()
        {
            // Call this before an operation to tell a new failure apart from an older one.
            _exception = null;
        }

        /// <summary>
        /// This resets only the state derived from a load. The channel ids, the offsets set by
        /// callers (except the time, RTC and distance offsets), the parameters and block are kept.
        /// The loaders call it after copying the new block in, so derived data never mixes two
        /// acquisitions.
        /// </summary>
        private void InitData()
        {
            // The RTC, time and distance offsets are cleared here, so GenAcquisition must set them
            // on appended blocks after those blocks are loaded.
            _rtc_off       = 0;
            _time_off      = 0;
            _distance_off  = 0;
            _distance_total= 0;
            _time_total    = 0;
            _chdata        = null;

            // Laps start empty. AddLaps fills them when the full loader runs, while the plot
            // loader leaves laps.laps null.
            _laps               = new AdqLaps();
            _laps.n_laps        = 0;
            _laps.n_chs         = 0;
            _laps.laps          = null;

            // These totals are recomputed only by GenAcquisition.
            _geninfo.block_tam  = 0;
            _geninfo.distance   = 0;
            _geninfo.duration   = 0;
        }

        /// <summary>
        /// MemberwiseClone copies the fields shallowly, so the clone shares every array with the
        /// original, including block's arrays, _chdata and the lap list. Changing an element
        /// through either object is visible in both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// This holds per-channel accumulated data. values[k] holds the sample for the time slot
        /// from k·_rate to (k+1)·_rate ms, and _last_nsample counts the values stored so far, which
        /// limits how far ahead the next slot may be.
        /// </summary>
        public struct ChannelData
        {
            public byte   sub_id;
            public uint   cant;
            public float  max;
            public float  min;
            public float  _acum;
            public float  media;
            public uint   _rate;
            public uint   _last_nsample;
            /// <summary>
            /// InitChannelsData allocates cant zeros, so slots that are never written stay 0.
            /// </summary>
            public float[] values;
            /// <summary>
            /// rtc and distance are set only by LoadDataCH_Plot. After a full load they are null.
            /// </summary>
            public float[] rtc;
            public float[] distance;
        }

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="n_model">Modelo de dispositivo </param>
        /// <param name="firm">Firmware del dispositivo</param>
        public ptcBAdq(ptcDevice.DevCodes n_model, float firm)
        {
            // The model is stored as an int because that is the form ptcBConfig.GetValuesCHPredef
            // receives.
            _idf.model      = (int)n_model;
            _idf.firmware   = firm;
            _exception      = null;
            // Every id starts empty, so a load done before any id is set leaves every _sid at 255.
            // InitChannelsData then adds no predefined channels.
            _id_laptime     = "";
            _id_latitude    = "";
            _id_longitude   = "";
            _id_distance    = "";
            _id_lapdistance = "";
            _id_laptime_diff= "";
            _id_beacon      = "";
            _id_lapnumber   = "";
            _id_run_laptime = "";
            _id_speed       = "";
            _id_courseog    = "";
            _id_gps_time    = "";

            // A reference point of 0,0 is stored until latitude_ref and longitude_ref are set.
            _latitude_ref   = 0;
            _longitude_ref  = 0;

            // 255 marks an unassigned channel. GetSample returns null for it, ReplaceLapChData
            // skips it, and AddLaps uses it to choose between beacon and closing-lap-only
            // detection.
            _param                  = new AdqParam();
            _param.ch_rpm_sid       = 255;
            _param.ch_laptime_sid   = 255;
            _param.ch_latitude_sid  = 255;
            _param.ch_longitude_sid = 255;
            _param.ch_distance_sid  = 255;
            _param.ch_lapdistance_sid = 255;
            _param.ch_laptime_diff_sid  = 255;
            _param.ch_run_laptime_sid = 255;
            _param.ch_lapnumber_sid = 255;
            _param.ch_beacon_sid    = 255;
            // This threshold is not changed by any member shown here, so every instance uses the
            // default.
            _param.rpm_mode_value   = VALUE_MODE_RPM_DEFAULT;

            _pvalue             = new AdqProcValue();
            // Each load starts counting in idle mode, and LoadDataCH resets this again.
            _pvalue.rpm_mode    = MODO_MODERANDO;

            _geocal = new GeodeticCalculator();
            _geoellip = Ellipsoid.WGS84; 

            // The constructor starts from the same state as a fresh load.
            InitData();

            // Every loader rejects a buffer whose leading string is not exactly this identifier.
            block.ID_Block = "MUESTREO";

            // The field arrays are sized once here. The loaders copy names and sizes into them by
            // index and never resize them.
            block.n_campos = (byte)CANT_ADQ_CAMPOS;
            block.id_cmp   = new string[block.n_campos];
            block.name_cmp = new string[block.n_campos];
            block.tam_cmp  = new uint[block.n_campos];
            block.data_cmp = new byte[block.n_campos][];

            // This example is worked from the constructor's own numbers. The field sizes are 1 + 7
            // + 4 + 0, so the starting value of 15 gives 27 bytes for an empty block.
            // CalculeBlockSize replaces this value once data is loaded.
            block.tam_block = 15;   // El numero del campo (1 byte) y el tamaño del mismo (4 bytes)

            // Each field's size starts at its empty-data size, and the running total forms
            // tam_block.
            for (int i = 0; i < CANT_ADQ_CAMPOS; i++)
            {
                block.id_cmp[i]   = ADQ_ID_CMP[i];
                block.name_cmp[i] = ADQ_NAME_CMP[i];
                block.data_cmp[i] = null;
                block.tam_cmp[i]  = 0;

                switch(ADQ_ID_CMP[i])
                { 
                    case ADQ_ID_CMP_CHANNEL:
                        block.d_channel         = new AdqChannel();
                        block.d_channel.n_ch    = 0;
                        block.d_channel.list_ch = null;
                        // An empty channel list still takes one byte, which is the channel count.
                        block.tam_cmp[i]++;         // El tamaño del campo mas una variable del tamaño
                        break;
                    case ADQ_ID_CMP_FH:
                        block.d_date   = new DateTime();
                        // The date-time field is always 7 bytes. The readers reject any other
                        // size.
                        block.tam_cmp[i] += 7;      // Tamaño de la variable del campo
                        break;
                    case ADQ_ID_CMP_DURACION:
                        block.d_duration = 0;
                        // The duration is a 4-byte millisecond count.
                        block.tam_cmp[i] += 4;      // Tamaño de la variable del campo
                        break;
                    case ADQ_ID_CMP_DATOS:
                        block.d_sample = new AdqSample();
                        block.d_sample.n_samples = 0;
                        block.d_sample.samples   = null;
                        break;
                }
                // This accumulates the data sizes only. The 15 set above stands for the other
                // header bytes.
                block.tam_block += block.tam_cmp[i];
            }
        }

        /// <summary>
        /// Descodificacion de buffer de byte adquisicion en el formato interno
        /// </summary>
        /// <param name="buf_src">buffer de datos de origen</param>
        /// <param name="off_src">Offset in buffer de datos de origen</param>
        /// <param name="tam_src">Tamaño de los datos a descodificar</param>
        /// <param name="align">Alineación de 1, 2 o 4 bytes, 0, 1, 2 </param>
        /// <returns>Retorna OK o ERR</returns>
        public ReturnCodes LoadAcquisition(byte[] buf_src, int off_src, int tam_src, byte align)
        {
            // Parsed values are collected here first. block is overwritten only after every field
            // and the final length check pass.
            BAcquisition block_tmp;

            block_tmp = new BAcquisition();

            // A null buffer, a negative offset, a buffer under 100 bytes or a range past the end
            // of buf_src is refused before any parsing, and _exception is left unchanged.
            if (buf_src == null)
            {
                return ReturnCodes.ERR;
            }
            if (off_src < 0)
            {
                return ReturnCodes.ERR;
            }
            if (tam_src < 100)
            {
                return ReturnCodes.ERR;
            }
            if (buf_src.Length < off_src + tam_src)
            {
                return ReturnCodes.ERR;
            }
            // off_ini marks where the block starts, so off_src - off_ini is the number of bytes
            // consumed.
            int off_ini = off_src;

            try
            {
                // The identifier is read as up to 9 characters from a 10-byte slot, so the read
                // position moves by 10.
                block_tmp.ID_Block = Convertion.Byte_to_String(buf_src, off_src, 9);
                off_src += 10;

                // Nothing is written to block until every field has been checked. A rejected
                // buffer therefore leaves the previously loaded acquisition intact.
                if (block_tmp.ID_Block != block.ID_Block)
                {
                    return ReturnCodes.ERR;
                }

                // The declared size excludes the 14 bytes of identifier and size. For example,
                // tam_block 1000 is accepted only when tam_src is 1014.
                Convertion.Byte_to_UInt32(buf_src, off_src, ref block_tmp.tam_block, align);
                off_src += 4;

                if (block_tmp.tam_block + 14 != tam_src)
                {
                    return ReturnCodes.ERR;
                }

                byte n_campos_rx;

                // The field count is a single byte and must equal CANT_ADQ_CAMPOS.
                n_campos_rx = buf_src[off_src++];
                block_tmp.n_campos = n_campos_rx;

                if (block_tmp.n_campos != block.n_campos)
                {
                    return ReturnCodes.ERR;
                }

                block_tmp.id_cmp   = new string[n_campos_rx];
                block_tmp.name_cmp = new string[n_campos_rx];
                block_tmp.tam_cmp  = new uint[n_campos_rx];
                block_tmp.data_cmp = new byte[n_campos_rx][];

                // Each field header is 29 bytes (10 id, 15 name, 4 size), followed by tam_cmp[i]
                // data bytes.
                for (byte i = 0; i < n_campos_rx; i++)
                {
                    block_tmp.id_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 9);
                    off_src += 10;

                    // Fields must arrive in the ADQ_ID_CMP order. The channel field is first, so
                    // d_channel is known when the data field is parsed.
                    if (block_tmp.id_cmp[i] != block.id_cmp[i])
                    {
                        return ReturnCodes.ERR;
                    }

                    // The name is not checked. It replaces the default display name once the load
                    // succeeds.
                    block_tmp.name_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 14);
                    off_src += 15;

                    Convertion.Byte_to_UInt32(buf_src, off_src, ref block_tmp.tam_cmp[i], align);
                    off_src += 4;

                    // The declared field size must fit in what remains of the buffer. Without this
                    // check, Array.Copy would run past the end of the buffer.
                    if (block_tmp.tam_cmp[i] > tam_src - (off_src - off_ini))
                    {
                        return ReturnCodes.ERR;
                    }

                    // Each field's bytes are copied into their own array, so the field parsers
                    // work from offset 0 and cannot read into the next field.
                    block_tmp.data_cmp[i] = new byte[block_tmp.tam_cmp[i]];
                    Array.Copy(buf_src, off_src, block_tmp.data_cmp[i], 0, (int)block_tmp.tam_cmp[i]);

                    // res starts as ERR. A field case that does not set OK, such as a date field
                    // that is not 7 bytes or a duration field that is not 4 bytes, fails the whole
                    // load.
                    ReturnCodes res = ReturnCodes.ERR;
                    switch (ADQ_ID_CMP[i])
                    {
                        case ADQ_ID_CMP_CHANNEL:
                            res = LoadAdqChannels(block_tmp.data_cmp[i], (int)block_tmp.tam_cmp[i], out block_tmp.d_channel, align);  // Este campo debe estar antes de los datos
                            break;
                        case ADQ_ID_CMP_FH:
                            {
                                block_tmp.d_date = new DateTime();
                                // An unreadable date is replaced by the current time rather than
                                // failing the load. LoadAcquisitionPlot is stricter and rejects
                                // it.
                                if (block_tmp.tam_cmp[i] == 7)
                                {
                                    if (!Convertion.Byte_to_FH(block_tmp.data_cmp[i], 0, ref block_tmp.d_date, align))
                                    {
                                        block_tmp.d_date = DateTime.Now;
                                    }
                                    res = ReturnCodes.OK;
                                }
                            }
                            break;
                        case ADQ_ID_CMP_DURACION:
                            {
                                block_tmp.d_duration = 0;
                                if (block_tmp.tam_cmp[i] == 4)
                                {
                                    // The duration is parsed before the data field, and
                                    // LoadAdqSample uses it both to size the record array and to
                                    // reject records with later times.
                                    Convertion.Byte_to_UInt32(block_tmp.data_cmp[i], 0, ref block_tmp.d_duration, align);
                                    res = ReturnCodes.OK;
                                }
                            }
                            break;
                        case ADQ_ID_CMP_DATOS:
                            {
                                // The records are decoded with the channel list parsed from the
                                // same buffer, because each value's width depends on its channel's
                                // type code.
                                res = LoadAdqSample(block_tmp.data_cmp[i], (int)block_tmp.tam_cmp[i], out block_tmp.d_sample, align, block_tmp.d_channel, block_tmp.d_duration);
                            }
                            break;
                        default:
                            break;
                    }
                    // The position advances by the declared field size, not by what the parser
                    // consumed. The final check below catches any mismatch in the total.
                    off_src += (int)block_tmp.tam_cmp[i];

                    if (res != ReturnCodes.OK)
                    {
                        return ReturnCodes.ERR;
                    }
                }
                // After the last field the read position must land exactly on the end, so trailing
                // or missing bytes are rejected.
                if (block_tmp.tam_block + 14 != (off_src - off_ini))
                {
                    return ReturnCodes.ERR;
                }

                // Only the names and sizes are copied. The ids are already known to match, and
                // block.data_cmp stays null.
                block.tam_block = block_tmp.tam_block;
                for (byte i = 0; i < CANT_ADQ_CAMPOS; i++)
                {
                    block.name_cmp[i] = block_tmp.name_cmp[i];
                    block.tam_cmp[i]  = block_tmp.tam_cmp[i];
                }
                block.d_channel   = block_tmp.d_channel;
                block.d_date      = block_tmp.d_date;
                block.d_duration  = block_tmp.d_duration;
                block.d_sample    = block_tmp.d_sample;

                // The order of these steps matters. InitChannelsData resolves the channel sub_ids
                // that AddLaps and ReplaceLapChData look up. Laps must exist before LoadDataCH,
                // which writes per-lap statistics. EndChannelData divides the sums only after
                // every sample has been added.
                InitData();
                InitChannelsData();

                // n_chs is set after InitChannelsData, so that the predefined channels it appended
                // also get per-lap statistics in AddLapB.
                _laps.n_chs = block.d_channel.n_ch;
                // AddLaps can return ERR when record times decrease, but its result is not checked
                // here. LoadDataCH runs the same time-order check and fails the load in that case.
                AddLaps();
                ReplaceLapChData();

                // By this point block already holds the new data, so an error here does not
                // restore the previous acquisition.
                if (LoadDataCH() != ReturnCodes.OK)
                {
                    return ReturnCodes.ERR;
                }

                EndChannelData();

                // CalculeBlockSize replaces tam_block with the size of the generated layout, so
                // block_size no longer equals the size of the buffer that was read.
                CalculeBlockSize();

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                // The prefix shows which loader failed, but only the message of the inner
                // exception is kept.
                _exception = new Exception("RdAdq: " + e.Message);
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Layout: one count byte, then 30 bytes per channel (4 id + 1 sub_id + 15 name + 7 unit +
        /// 2 frequency + 1 type). A count of zero is rejected.
        /// </summary>
        private ReturnCodes LoadAdqChannels(byte[] buf_src, int tam_src, out AdqChannel chs, byte align)
        {
            // chs is set to an empty list first, so it holds a defined value on every return path.
            chs         = new AdqChannel();
            chs.n_ch    = 0;
            chs.list_ch = null;

            int off_src = 0;

            try
            {
                // tam_src must not exceed the array length, because the reads below are bounded
                // only by tam_src.
                if (buf_src.Length < tam_src)
                {
                    return ReturnCodes.ERR;
                }

                // The first byte is the channel count, and the size check below uses it before any
                // descriptor is read.
                byte n_ch_rx = buf_src[off_src++];
                chs.n_ch = n_ch_rx;
                // This requires room for every 30-byte descriptor. For example, 3 channels need 1
                // + 90 = 91 bytes. Extra bytes after the last descriptor are allowed.
                if (off_src + 30 * n_ch_rx > tam_src)
                {
                    return ReturnCodes.ERR;
                }

                if (chs.n_ch == 0)
                {
                    return ReturnCodes.ERR;
                }

                chs.list_ch = new AdqChannelData[chs.n_ch];
                for (int i = 0; i < chs.n_ch; i++)
                {
                    // The id is read as up to 3 characters from a 4-byte slot, to match the 4-byte
                    // width SaveAdqChannels writes.
                    chs.list_ch[i].id  = Convertion.Byte_to_String(buf_src, off_src, 3);
                    off_src += 4;

                    chs.list_ch[i].sub_id = buf_src[off_src++];
                    // The name is up to 14 characters from 15 bytes, and the unit is up to 6
                    // characters from 7 bytes.
                    chs.list_ch[i].name = Convertion.Byte_to_String(buf_src, off_src, 14);
                    off_src += 15;
                    chs.list_ch[i].unity = Convertion.Byte_to_String(buf_src, off_src, 6);
                    off_src += 7;

                    Convertion.Byte_to_UInt16_NO_Swap(buf_src, off_src, ref chs.list_ch[i].frecuency, align);
                    // Zero is rejected before the division below, which would otherwise throw.
                    if (chs.list_ch[i].frecuency == 0)
                    {
                        return ReturnCodes.ERR;
                    }
                    // Integer division rejects any frequency above 200 Hz. For example, 1000 / 201
                    // = 4, which is less than 5, while 200 Hz gives exactly 5 ms. The sample array
                    // in LoadAdqSample relies on this 5 ms minimum period.
                    if (((1000 / chs.list_ch[i].frecuency) < 5))
                    {
                        return ReturnCodes.ERR;
                    }
                    off_src += 2;
                    // The type code is stored without checking. LoadAdqSample rejects codes other
                    // than 'F', 'S' and 'B' when a record uses that channel.
                    chs.list_ch[i].type_data = (char)buf_src[off_src++];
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
        /// Each record holds a 4-byte time in ms, a 1-byte channel count, and then for each channel
        /// a sub_id byte followed by a value of 4 bytes ('F'), 2 bytes ('S') or 1 byte ('B').
        /// </summary>
        private ReturnCodes LoadAdqSample(byte[] buf_src, int tam_src, out AdqSample smpl, byte align, AdqChannel lchs, uint duration)
        {
            // The bounds below refer to tam_src, which the caller sets to the size of buf_src.
            smpl = new AdqSample();

            smpl.n_samples = 0;
            // Records are at least TIME_MIN_ACQUISITION ms apart, so this is an upper bound on the
            // count. For example, a duration of 10000 ms gives 2001 slots. The array is trimmed to
            // the real count at the end.
            smpl.samples = new AdqSampleData[(duration / TIME_MIN_ACQUISITION) + 1];

            // n_sample is the index of the record being decoded. It becomes the final count when
            // the loop ends.
            int off_src = 0;
            int n_sample = 0;

            try
            {
                // Records follow each other without padding, so each one starts where the previous
                // one ended.
                while (off_src < tam_src)
                {
                    // A record needs at least 5 bytes for its time and channel count. Fewer bytes
                    // left over at the end fail the whole field.
                    if (off_src + 5 > tam_src)
                    {
                        return ReturnCodes.ERR;
                    }

                    Convertion.Byte_to_UInt32(buf_src, off_src, ref smpl.samples[n_sample].time, align);
                    off_src += 4;
                    // A record time beyond the declared duration makes the whole field invalid.
                    if (smpl.samples[n_sample].time > duration)
                    {
                        return ReturnCodes.ERR;
                    }

                    // The channel count of a record can differ from the channel list, and each
                    // record names only the channels it carries.
                    byte n_ch = buf_src[off_src++];
                    smpl.samples[n_sample].n_ch = n_ch;
                    smpl.samples[n_sample].ch = new AdqSampleDataCh[n_ch];
                    // Each channel entry is at least 2 bytes (a sub_id and a 'B' value), so this
                    // rejects counts that cannot fit even in the smallest form.
                    if (off_src + 2 * n_ch > tam_src)
                    {
                        return ReturnCodes.ERR;
                    }

                    bool break_ch = false;
                    for (int i_ch = 0; i_ch < n_ch; i_ch++)
                    {
                        // Checking for 2 bytes before reading the sub_id also covers the single
                        // byte that a 'B' value reads without its own check.
                        if (off_src + 2 > tam_src)
                        {
                            return ReturnCodes.ERR;
                        }
                        smpl.samples[n_sample].ch[i_ch].sub_id = buf_src[off_src++];
                        // The width of the value comes from the channel list, so a sub_id missing
                        // from the list cannot be skipped and ends parsing.
                        char type_src_value = GetValueTypeCh(smpl.samples[n_sample].ch[i_ch].sub_id, lchs);
                        if (type_src_value == '\0')
                        {
                            // An unknown sub_id ends parsing but is not an error. The decrement
                            // cancels the increment after the loop, so the partial record is
                            // dropped and the records already read are kept.
                            n_sample--;
                            off_src = tam_src;
                            break;
                        }
                        float value_f  = 0;


                        switch (type_src_value)
                        {
                            case 'F':
                                if (off_src + 4 > tam_src)
                                {
                                    break_ch = true;
                                }
                                else
                                {
                                    Convertion.Byte_to_Single(buf_src, off_src, ref value_f, align);
                                    off_src += 4;
                                }
                                break;
                            // 'S' values are signed 16-bit integers, widened to float without
                            // scaling.
                            case 'S':
                                if (off_src + 2 > tam_src)
                                {
                                    return ReturnCodes.ERR;
                                }
                                short value_s = 0;
                                Convertion.Byte_to_Int16(buf_src, off_src, ref value_s, align);
                                off_src += 2;
                                value_f = (float)value_s;
                                break;
                            // 'B' values are unsigned bytes, so they range from 0 to 255.
                            case 'B':
                                value_f = (float)buf_src[off_src++];
                                break;
                            // A known sub_id whose descriptor has any other type code fails the
                            // whole field.
                            default:
                                return ReturnCodes.ERR;
                        }
                        // A float cut off by the end of the buffer is handled the same way as an
                        // unknown sub_id: the partial record is dropped and OK is returned.
                        if (break_ch)
                        {
                            n_sample--;
                            off_src = tam_src;
                            break;
                        }

                        // When a record is dropped, the values written before the break stay in
                        // the array slot but are beyond n_samples and are removed by the trim
                        // below.
                        smpl.samples[n_sample].ch[i_ch].value = value_f;
                    }
                    n_sample++;
                }
                // The counted records fill the first n_samples slots, and the resize drops the
                // unused tail of the upper-bound array.
                smpl.n_samples = (uint)n_sample;
                Array.Resize(ref smpl.samples, (int)smpl.n_samples);
                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = e;
                return ReturnCodes.ERR;
            }
        }

        //
        // GetValueTypeCh: Retorna el tipo de datos de la muestra
        // 
        //          sub_id: Id del canal
        //         lch: Lista de canales
        //
        private char GetValueTypeCh(byte sub_id, AdqChannel lchs)
        {
            // This is a linear search returning the first matching descriptor. If two descriptors
            // share a sub_id, the later one is never used.
            for (int i = 0; i < lchs.n_ch; i++)
            {
                if (lchs.list_ch[i].sub_id == sub_id)
                {
                    return lchs.list_ch[i].type_data;
                }
            }
            // '\0' tells LoadAdqSample that the sub_id is not in the list.
            return '\0';
        }


        /// <summary>
        /// This returns the first value of sub_id found at i_sample or any later record. It returns
        /// null when the channel is unassigned (255) or never appears again.
        /// </summary>
        private float? GetSample(int i_sample, int sub_id)
        {
            // The caller's index is used directly. A start at or beyond n_samples returns null
            // without reading.
            if (sub_id == 255)
            {
                return null;
            }

            // Records that do not carry the channel are skipped. The search can therefore scan to
            // the end of the run on every call.
            while (i_sample < block.d_sample.n_samples)
            {
                for (int i = 0; i < block.d_sample.samples[i_sample].n_ch; i++)
                {
                    if (block.d_sample.samples[i_sample].ch[i].sub_id == sub_id)
                    {
                        return block.d_sample.samples[i_sample].ch[i].value;
                    }
                }
                i_sample++;
            }
            return null;
        }

        /// <summary>
        /// This method splits the run into laps each time the beacon channel value changes. When a
        /// lap-time or lap-distance channel reports a value 200 records later, that value replaces
        /// the one derived from the beacon. The laps always end with one closing entry that runs to
        /// the last record: type 2 after beacon laps, or type 3 as the only lap.
        /// </summary>
        private ReturnCodes AddLaps()
        {
            // Each call rebuilds the laps from scratch, so laps from an earlier load do not
            // remain.
            _laps.laps      = new AdqLapsData[0];
            _laps.n_laps    = 0;
            // time is the last record time seen, used to require non-decreasing record times.
            uint time       = 0;
            uint ch_distance= 0;
            // ch_beacon starts at 0, so the first record carrying a non-zero beacon value opens a
            // lap. A beacon that stays 0 for the whole run never opens one.
            uint ch_beacon  = 0;
            // uint.MaxValue marks that no distance value has been read yet. It is replaced by the
            // first distance value.
            uint ant_distance = uint.MaxValue;

            // A return of ERR here leaves the laps added so far in place.
            for (int i = 0; i < block.d_sample.n_samples; i++)
            {
                uint ch_time = block.d_sample.samples[i].time;
                // Record times must not decrease. A decrease aborts lap detection.
                if (ch_time < time)
                {
                    return ReturnCodes.ERR;
                }
                time = ch_time;

                // When a distance channel exists but no beacon, beacon laps are not searched for.
                // Only the single closing lap is produced.
                if (_param.ch_beacon_sid == 255 && _param.ch_distance_sid != 255)
                {
                    continue;
                }

                // Each channel in the record is checked for the distance and beacon sub_ids. An
                // unassigned sub_id of 255 matches only a record entry whose sub_id is also 255.
                for (int i_ch = 0; i_ch < block.d_sample.samples[i].n_ch; i_ch++)
                {
                    try
                    {
                        if (block.d_sample.samples[i].ch[i_ch].sub_id == _param.ch_distance_sid)
                        {
                            ch_distance = (uint)block.d_sample.samples[i].ch[i_ch].value;
                            if (ant_distance == uint.MaxValue)
                            {
                                ant_distance = ch_distance;
                            }
                        }

                        // A lap boundary is any change in the beacon value. The new value becomes
                        // duration_end of the new lap and time_off of the lap after it.
                        if (block.d_sample.samples[i].ch[i_ch].sub_id == _param.ch_beacon_sid && ch_beacon != (uint)block.d_sample.samples[i].ch[i_ch].value)
                        {
                            ch_beacon = (uint)block.d_sample.samples[i].ch[i_ch].value;
                            
                            if (_laps.n_laps > 0)
                            {
                                // The previous lap's end time and end distance become the start of
                                // the lap being added.
                                uint laptime_end    = _laps.laps[_laps.n_laps - 1].duration_end;
                                uint distance_end   = _laps.laps[_laps.n_laps - 1].distance_end;
                                // The lap-time, lap-distance and lap-time-difference channels are
                                // read from the record 200 places later, or from a later one if
                                // that record does not carry the channel.
                                int i_sample        = i + 200;
                                if (i_sample > block.d_sample.samples.Length)
                                {
                                    i_sample = block.d_sample.samples.Length - 1;
                                }
                                float? ch_time_acq  = GetSample(i_sample, _param.ch_laptime_sid);
                                float? ch_dist_acq  = GetSample(i_sample, _param.ch_lapdistance_sid);
                                // Without a non-zero lap-time reading, the beacon value itself
                                // becomes the lap's duration.
                                uint ch_laptime     = ch_beacon;
                                // The default lap distance is the current distance minus the
                                // previous lap's end distance. For example, 8200 − 4100 gives
                                // 4100.
                                uint? lap_distance  = ch_distance - distance_end;
                                float? ch_laptime_diff  = GetSample(i_sample, _param.ch_laptime_diff_sid);

                                if (ch_time_acq != null)
                                {
                                    if (ch_time_acq != 0)
                                    {
                                        // Lap-time channels are in seconds, while lap durations
                                        // are kept in ms. For example, 92.5 s becomes 92500.
                                        ch_laptime = (uint)(ch_time_acq * 1000);
                                    }
                                }

                                if (ch_dist_acq != null && (uint?)ch_dist_acq != 0)
                                {
                                    lap_distance = (uint?)ch_dist_acq;
                                }
                                // AddLapB receives time_offset = previous end, laptime_end =
                                // beacon value and distance_offset = previous end distance. For
                                // example, a previous end of 92500 and a beacon of 185000 give a
                                // lap from 92500 to 185000.
                                AddLapB((uint)i, (float?)ch_laptime_diff, laptime_end, ch_beacon, ch_laptime, distance_end, ch_distance, lap_distance.Value, (Byte)0);
                            }
                            else
                            {
                                // The first lap starts at time 0 and distance 0, so laptime_end
                                // stays 0 on both branches of the check below.
                                uint laptime_end    = 0;
                                if (ant_distance == uint.MaxValue)
                                {
                                    laptime_end     = 0;
                                }
                                int i_sample        = i + 200;
                                if (i_sample > block.d_sample.samples.Length)
                                {
                                    i_sample = block.d_sample.samples.Length - 1;
                                }
                                float? ch_time_acq  = GetSample(i_sample, _param.ch_laptime_sid);
                                float? ch_dist_acq  = GetSample(i_sample, _param.ch_lapdistance_sid);
                                uint ch_laptime     = ch_beacon;
                                uint? lap_distance  = ch_distance - laptime_end;
                                float? ch_laptime_diff  = GetSample(i_sample, _param.ch_laptime_diff_sid);

                                if (ch_time_acq != null && (uint?)ch_time_acq != 0)
                                {
                                    ch_laptime = (uint)(ch_time_acq * 1000);
                                }

                                if (ch_dist_acq != null && (uint?)ch_dist_acq != 0)
                                {
                                    lap_distance = (uint?)ch_dist_acq;
                                }
                                // Type 1 marks the first beacon lap. Its time and distance offsets
                                // are 0.
                                AddLapB((uint)i, (float?)ch_laptime_diff, 0, ch_beacon, ch_laptime, laptime_end, ch_distance, lap_distance.Value, (Byte)1);
                            }
                        }
                    }
                    catch (Exception ex) { throw ex; }
                }
            }
            // When no beacon change was found, one type-3 lap covers the whole run. Its duration
            // is the time of the last record, and its distance is the last distance read.
            if (_laps.n_laps == 0)
            {
                uint laptime_sum  = 0;
                if (ant_distance == uint.MaxValue)
                {
                    laptime_sum = 0;
                }

                // The lap-time difference for a closing lap is read from 200 records before the
                // end, or from record 0 in shorter runs.
                int i_sample        = (int)block.d_sample.n_samples - 200;
                if (i_sample < 0)
                {
                    i_sample = 0;
                }
                float? ch_laptime_diff  = GetSample(i_sample, _param.ch_laptime_diff_sid);

                // sample is n_samples, so ReplaceLapChData and the lap search treat every record
                // as part of this lap.
                AddLapB(block.d_sample.n_samples, (float?)ch_laptime_diff, 0, time, time, laptime_sum, ch_distance, ch_distance - laptime_sum, (Byte)3);
            }
            else
            {
                // The closing lap starts where the last beacon lap ended.
                uint laptime_end  = _laps.laps[_laps.n_laps - 1].duration_end;
                uint distance_end = _laps.laps[_laps.n_laps - 1].distance_end;
                int i_sample      = (int)block.d_sample.n_samples - 200;
                if (i_sample      < 0)
                {
                    i_sample = 0;
                }
                float? ch_laptime_diff = GetSample(i_sample, _param.ch_laptime_diff_sid);
                // For example, a last beacon end of 92500 and a final record at 120000 give a
                // closing lap of 27500 ms.
                AddLapB(block.d_sample.n_samples, (float?)ch_laptime_diff, laptime_end, time, time - laptime_end, distance_end, ch_distance, ch_distance - distance_end, (Byte)2);
            }
            // This is the last distance value the loop read, or 0 when none was read.
            _distance_total = ch_distance;

            return ReturnCodes.OK;
        }

        /// <summary>
        /// The per-channel min and max start at ±1e10, so the first real sample always replaces
        /// them.
        /// </summary>
        private void AddLapB(uint sample, float? laptime_diff, uint time_offset, uint laptime_end, uint laptime, uint distance_offset, uint distance_end, uint distance, byte tipo)
        {
            // The array grows by one entry on each call. n_laps is a byte, so the lap count wraps
            // after 255.
            Array.Resize(ref _laps.laps, _laps.n_laps + 1);
            _laps.laps[_laps.n_laps].tipo = tipo;
            _laps.laps[_laps.n_laps].sample = sample;
            _laps.laps[_laps.n_laps].time_off = time_offset;
            _laps.laps[_laps.n_laps].duration_end = laptime_end;
            _laps.laps[_laps.n_laps].duration = laptime;
            // A missing lap-time difference is stored as 0.
            if (laptime_diff ==  null)
            {
                laptime_diff = 0.0F;
            }
            _laps.laps[_laps.n_laps].duration_diff = (float)(laptime_diff);
            _laps.laps[_laps.n_laps].distance_off = distance_offset;
            _laps.laps[_laps.n_laps].distance_end = distance_end;
            _laps.laps[_laps.n_laps].distance = distance;
            // ch_list follows the order of block.d_channel.list_ch, so index i here matches
            // _chdata[i]. This holds because n_chs was set from the same list.
            _laps.laps[_laps.n_laps].ch_list = new AdqLapsData_Ch[_laps.n_chs];
            for (int i = 0; i < _laps.n_chs; i++)
            {
                _laps.laps[_laps.n_laps].ch_list[i].id = block.d_channel.list_ch[i].id;
                _laps.laps[_laps.n_laps].ch_list[i].sub_id = block.d_channel.list_ch[i].sub_id;

                _laps.laps[_laps.n_laps].ch_list[i].max = -10000000000;
                _laps.laps[_laps.n_laps].ch_list[i].max_h = -10000000000;

                _laps.laps[_laps.n_laps].ch_list[i].min = 10000000000;
                _laps.laps[_laps.n_laps].ch_list[i].min_h = 10000000000;

                _laps.laps[_laps.n_laps].ch_list[i].media = 0;
                _laps.laps[_laps.n_laps].ch_list[i].media_h = 0;

                _laps.laps[_laps.n_laps].ch_list[i].dif = 0;
                _laps.laps[_laps.n_laps].ch_list[i].dif_h = 0;

                _laps.laps[_laps.n_laps].ch_list[i].count = 0;
                _laps.laps[_laps.n_laps].ch_list[i].count_h = 0;

                _laps.laps[_laps.n_laps].ch_list[i]._acum = 0;
                _laps.laps[_laps.n_laps].ch_list[i]._acum_h = 0;

                _laps.laps[_laps.n_laps].ch_list[i]._nsample = 0;
                _laps.laps[_laps.n_laps].ch_list[i]._nsample_h = 0;

                // _count_enable starts true. SetValueCh clears it at the first sample outside [0,
                // 1].
                _laps.laps[_laps.n_laps].ch_list[i]._count_enable = true;

                _laps.laps[_laps.n_laps].ch_list[i]._value = 0;
                _laps.laps[_laps.n_laps].ch_list[i]._value_h = 0;

            }
            // The count is incremented last, so every index above refers to the entry being added.
            _laps.n_laps++;
        }

        //
        // Esta función cambia los valores de las muestras en la vuelta i-ia
        // --> El valor del canal de Distancia Acumulada
        // --> El valor del canal de Tiempo de Vuelta
        // --> El valor del canal de Número de vuelta
        //
        private void ReplaceLapChData()
        {
            // Each lap owns the records from the previous lap's sample index up to, but not
            // including, its own. The first lap starts at record 0.
            for (int i = 0; i < _laps.n_laps; i++)
            {
                float lap_dist  = _laps.laps[i].distance;
                // Durations are kept in ms, while the lap-time channel is written in seconds. For
                // example, 92500 becomes 92.5.
                float lap_time  = (float)(_laps.laps[i].duration / 1000.0);
                float lap_diff  = _laps.laps[i].duration_diff;
                int i_sample = 0;
                if (i > 0)
                {
                    i_sample = (int)_laps.laps[i-1].sample;
                }

                // The closing lap's sample equals n_samples, so the loop reaches the last record
                // and never goes past it.
                while (i_sample < _laps.laps[i].sample)
                {
                    for (int i_ch = 0; i_ch < block.d_sample.samples[i_sample].n_ch; i_ch++)
                    {
                        // Each record entry matches at most one branch, and channels that are not
                        // configured are left as recorded.
                        if (_param.ch_lapdistance_sid != 255 && block.d_sample.samples[i_sample].ch[i_ch].sub_id == _param.ch_lapdistance_sid)
                        {
                            block.d_sample.samples[i_sample].ch[i_ch].value = lap_dist;
                        }
                        else if (_param.ch_laptime_sid != 255 && block.d_sample.samples[i_sample].ch[i_ch].sub_id == _param.ch_laptime_sid)
                        {
                            // Every record in the lap receives the final lap time, not a running
                            // time.
                            block.d_sample.samples[i_sample].ch[i_ch].value = lap_time;
                        }
                        else if (_param.ch_lapnumber_sid != 255 && block.d_sample.samples[i_sample].ch[i_ch].sub_id == _param.ch_lapnumber_sid)
                        {
                            // Lap numbers start at 1 and are shifted by lap_number_offset, so
                            // blocks that are appended continue the count.
                            block.d_sample.samples[i_sample].ch[i_ch].value = i + lap_number_offset + 1;
                        }
                        else if (_param.ch_laptime_diff_sid != 255 && block.d_sample.samples[i_sample].ch[i_ch].sub_id == _param.ch_laptime_diff_sid)
                        {
                            block.d_sample.samples[i_sample].ch[i_ch].value = lap_diff;
                        }
                    }
                    i_sample++;
                }
            }
        }

        /// <summary>
        /// The mean divides by cant, which is the number of time slots, not the number of values
        /// stored. Slots that were never written count as zeros. For example, a sum of 3000 over
        /// 600 slots gives a mean of 5.
        /// </summary>
        private void EndChannelData()
        {
            for (int i_ch = 0; i_ch < block.d_channel.n_ch; i_ch++)
            {
                // A channel with no slots keeps the mean of 0 set by InitChannelsData, which
                // avoids dividing by zero.
                if (_chdata[i_ch].cant > 0)
                {
                    _chdata[i_ch].media = _chdata[i_ch]._acum / (float)_chdata[i_ch].cant;
                }
            }
        }

        /// <summary>
        /// This is run on every load after block is replaced. It may append predefined channels to
        /// block.d_channel, builds _chdata to match the final list, and resolves every configured
        /// id to a sub_id.
        /// </summary>
        private void InitChannelsData()
        {
            // The sub_ids are cleared first, so an id that is absent from this acquisition does
            // not keep a sub_id from the previous one.
            _param.ch_rpm_sid = 255;
            _param.ch_laptime_sid = 255;
            _param.ch_latitude_sid = 255;
            _param.ch_longitude_sid = 255;
            _param.ch_distance_sid = 255;
            _param.ch_lapdistance_sid = 255;
            _param.ch_laptime_diff_sid = 255;
            _param.ch_run_laptime_sid = 255;
            _param.ch_lapnumber_sid = 255;
            _param.ch_beacon_sid = 255;

            // The search stops at the first id that was left empty, so ids later in this order are
            // not added even if they are set.
            int n_ch_pred = 0;
            // The rpm, speed, course and GPS-time ids are not in this search, so they are never
            // added as predefined channels.
            for (int i = 0; i < 9; i++)
            {
                string id_ch_search = "";
                if (i == 0)
                {
                    id_ch_search = _id_laptime;
                }
                else if (i == 1)
                {
                    id_ch_search = _id_latitude;
                }
                else if (i == 2)
                {
                    id_ch_search = _id_longitude;
                }
                else if (i == 3)
                {
                    id_ch_search = _id_distance;
                }
                else if (i == 4)
                {
                    id_ch_search = _id_run_laptime;
                }
                else if (i == 5)
                {
                    id_ch_search = _id_lapnumber;
                }
                else if (i == 6)
                {
                    id_ch_search = _id_beacon;
                }
                else if (i == 7)
                {
                    id_ch_search = _id_lapdistance;
                }
                else if (i == 8)
                {
                    id_ch_search = _id_laptime_diff;
                }
                if (id_ch_search == "")
                {
                    break;
                }
                bool id_ch_exist = false;
                // Ids are compared exactly, with no trimming or case folding.
                for (int j = 0; j < block.d_channel.n_ch; j++)
                {
                    if (block.d_channel.list_ch[j].id == id_ch_search)
                    {
                        id_ch_exist = true;
                        break;
                    }
                }
                // A configured channel that is missing from the recording is added as a 1 Hz float
                // channel with the predefined name and sub_id. Its 30-byte descriptor is counted
                // in the channel field size below.
                if (!id_ch_exist)
                {
                    // GetValuesCHPredef is asked by id for this device model and firmware. A
                    // returned sub_id of 255 means there is no predefined channel, and nothing is
                    // added.
                    ptcBConfig.CHInfoAdq pred = ptcBConfig.GetValuesCHPredef(id_ch_search, _idf.model, _idf.firmware);
                    if (pred.sub_id != 255)
                    {
                        // The channel count is a byte, so the list cannot grow past 255 entries.
                        block.d_channel.n_ch = (byte)(block.d_channel.n_ch + 1);
                        Array.Resize(ref block.d_channel.list_ch, block.d_channel.n_ch);
                        block.d_channel.list_ch[(block.d_channel.n_ch) - 1].frecuency = 1;
                        block.d_channel.list_ch[(block.d_channel.n_ch) - 1].type_data = (char)'F';
                        block.d_channel.list_ch[(block.d_channel.n_ch) - 1].id = id_ch_search;
                        block.d_channel.list_ch[(block.d_channel.n_ch) - 1].name = pred.name;
                        block.d_channel.list_ch[(block.d_channel.n_ch) - 1].sub_id = pred.sub_id;
                        block.d_channel.list_ch[(block.d_channel.n_ch) - 1].unity = pred.unity;
                        n_ch_pred++;
                    }
                }
            }
            if (n_ch_pred > 0)
            {
                // Index 0 is the channel field, so its stored size stays equal to what
                // SaveAdqChannels writes: 1 + 30 × channels.
                block.tam_cmp[0] += (uint)(30 * n_ch_pred);
            }

            // _chdata is allocated after the predefined channels are added, so every channel in
            // the final list has statistics at the same index.
            _chdata = new ChannelData[block.d_channel.n_ch];
            for (int i = 0; i < block.d_channel.n_ch; i++)
            {
                _chdata[i]._acum        = 0;
                // These sentinels are replaced by the first stored value. A channel that receives
                // no value keeps them, and they are reported by GetChannelInfo and written by
                // SaveAdqSamples.
                _chdata[i].max          = -10000000000;
                _chdata[i].min          = 10000000000;
                _chdata[i].media        = 0;
                _chdata[i].sub_id       = block.d_channel.list_ch[i].sub_id;
                _chdata[i]._last_nsample= 0;

                // _rate is the sample period in ms, and cant is the number of slots over the whole
                // duration. For example, 10 Hz over 60000 ms gives a rate of 100 and 600 slots.
                _chdata[i]._rate        = (uint)(1000 / block.d_channel.list_ch[i].frecuency);
                // A duration shorter than one period gives 0 slots, and such a channel stores
                // nothing.
                _chdata[i].cant         = block.d_duration / _chdata[i]._rate;
                _chdata[i].values       = new float[_chdata[i].cant];
                // This is an else-if chain, so an id equal to several configured ids is assigned
                // only to the first one in this order.
                if (block.d_channel.list_ch[i].id == _id_rpm)
                {
                    _param.ch_rpm_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_laptime)
                {
                    _param.ch_laptime_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_latitude)
                {
                    _param.ch_latitude_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_longitude)
                {
                    _param.ch_longitude_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_distance)
                {
                    _param.ch_distance_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_lapdistance)
                {
                    _param.ch_lapdistance_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_laptime_diff)
                {
                    _param.ch_laptime_diff_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_run_laptime)
                {
                    _param.ch_run_laptime_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_lapnumber)
                {
                    _param.ch_lapnumber_sid = block.d_channel.list_ch[i].sub_id;
                }
                else if (block.d_channel.list_ch[i].id == _id_beacon)
                {
                    _param.ch_beacon_sid = block.d_channel.list_ch[i].sub_id;
                }
            }
        }

        /// <summary>
        /// This replays every record in time order, stores each value in its channel's slot, and
        /// adds it to the statistics of the lap whose time range contains the record.
        /// </summary>
        private ReturnCodes LoadDataCH()
        {
            // Each load starts in idle mode, whatever mode the previous load ended in.
            _pvalue.rpm_mode  = MODO_MODERANDO;

            for (int i = 0; i < block.d_sample.n_samples; i++)
            {
                uint time = block.d_sample.samples[i].time;
                // _time_total starts at 0 from InitData. A record earlier than the one before it
                // fails the load, because slots are derived from the latest time.
                if (time < _time_total)
                {
                    return ReturnCodes.ERR;
                }
                _time_total = time;


                //
                // Buscar el numero de vuelta i-ia asociado al tiempo i-ia para poner en el vector 
                // _laps.laps[i]
                //
                int lap = 0;
                // The chosen lap is the last one whose time_off is not after the record time. For
                // example, with time_offs 0, 92500 and 185000, a record at 100000 goes to lap 1.
                for (int i_lap = 0; i_lap < _laps.laps.Length; i_lap++)
                {
                    if (time < _laps.laps[i_lap].time_off)
                    {
                        break;
                    }
                    lap = i_lap;
                }
                
                for (int i_ch = 0; i_ch < block.d_sample.samples[i].n_ch; i_ch++)
                {
                    // Any failure from SetValueCh (an unknown sub_id or a skipped slot) stops the
                    // load at this record.
                    if (!SetValueCh(block.d_sample.samples[i].ch[i_ch].sub_id, block.d_sample.samples[i].ch[i_ch].value, lap))
                    {
                        return ReturnCodes.ERR;
                    }
                }
            }

            return ReturnCodes.OK;
        }

        //
        // SetValueCh: Establece el valor de una muestra 
        //
        //      sub_id: Id del canal
        //      value: Valor de la muestra
        //      lap: Vuelta en la que se registra la muestra
        //
        private bool SetValueCh(byte sub_id, float value, int lap)
        {
            // The same index is used for _chdata and for the lap's ch_list, because both follow
            // the channel list order.
            int ch_idx = GetChIdx(sub_id);
            if (ch_idx < 0)
            {
                return false;
            }

            // The slot is chosen by record time, not by arrival order. For example, time 1250 at a
            // rate of 100 goes to slot 12. Samples past the last slot are silently ignored.
            uint nsample = _time_total / _chdata[ch_idx]._rate;
            // A slot may repeat or follow the count of values stored so far, but may not jump
            // ahead of it. For example, at a rate of 100, records at 0, 100 and 200 fill slots
            // 0–2. A record at 400 gives slot 4, which is more than 3, and fails. A record at 250
            // rewrites slot 2.
            if (nsample > _chdata[ch_idx]._last_nsample)
            {
                return false;
            }
            if (nsample >= _chdata[ch_idx].cant)
            {
                return true;
            }

            _chdata[ch_idx].values[nsample] = value;
            // The counter grows on every stored value, including rewrites of an earlier slot. It
            // therefore counts stored values, not the highest slot used.
            _chdata[ch_idx]._last_nsample++;
            if (value > _chdata[ch_idx].max)
            {
                _chdata[ch_idx].max = value;
            }
            if (value < _chdata[ch_idx].min)
            {
                _chdata[ch_idx].min = value;
            }
            // The sum is divided by the slot count later in EndChannelData.
            _chdata[ch_idx]._acum += value;

            // A channel counts 0→1 transitions only while all its values stay within [0, 1]. Any
            // value outside that range clears _count_enable for the lap.
            if (value < 0 || value > 1)
            {
                // Once cleared, _count_enable stays false for the rest of the lap. Only a new lap
                // entry from AddLapB starts it as true again.
                _laps.laps[lap].ch_list[ch_idx]._count_enable = false;
            }

            // The rpm channel decides whether the following samples go to the idle statistics or
            // to the working statistics (the _h fields). The switch takes effect only after the
            // rpm sample itself has been stored.
            if (_pvalue.rpm_mode == MODO_MODERANDO)
            {
                if (value > _laps.laps[lap].ch_list[ch_idx].max)
                {
                    _laps.laps[lap].ch_list[ch_idx].max = value;
                }
                if (value < _laps.laps[lap].ch_list[ch_idx].min)
                {
                    _laps.laps[lap].ch_list[ch_idx].min = value;
                }
                _laps.laps[lap].ch_list[ch_idx]._acum += value;
                // A count is a change from 0 to 1 between consecutive samples in the same mode.
                // _value starts at 0, so a first sample of 1 counts as one.
                if (value == 1 && _laps.laps[lap].ch_list[ch_idx]._value == 0)
                {
                    _laps.laps[lap].ch_list[ch_idx].count++;
                }
                _laps.laps[lap].ch_list[ch_idx]._value = value;
                _laps.laps[lap].ch_list[ch_idx]._nsample++;
            }
            else
            {
                if (value > _laps.laps[lap].ch_list[ch_idx].max_h)
                {
                    _laps.laps[lap].ch_list[ch_idx].max_h = value;
                }
                if (value < _laps.laps[lap].ch_list[ch_idx].min_h)
                {
                    _laps.laps[lap].ch_list[ch_idx].min_h = value;
                }
                _laps.laps[lap].ch_list[ch_idx]._acum_h += value;
                if (value == 1 && _laps.laps[lap].ch_list[ch_idx]._value_h == 0)
                {
                    _laps.laps[lap].ch_list[ch_idx].count_h++;
                }
                _laps.laps[lap].ch_list[ch_idx]._value_h = value;
                _laps.laps[lap].ch_list[ch_idx]._nsample_h++;
            }

            // The comparison uses the rpm value just stored. For example, with a threshold of
            // 2500, a sample of 3000 sends the next samples to the _h fields.
            if (sub_id == _param.ch_rpm_sid)
            {
                if (value < _param.rpm_mode_value)
                {
                    _pvalue.rpm_mode = MODO_MODERANDO;
                }
                else
                {
                    _pvalue.rpm_mode = MODO_TRABAJO;
                }
            }

            return true;
        }

        //
        // Index del canal en el vector auxiliares _chdata
        //
        private int GetChIdx(byte sub_id)
        {
            // This is a linear search returning the first entry with a matching sub_id. If sub_ids
            // repeat, the later channels cannot be reached this way.
            int idx = -1;
            for (int i = 0; i < _chdata.Length; i++)
            {
                if (_chdata[i].sub_id == sub_id)
                {
                    return i;
                }
            }
            return idx;
        }

        /// <summary>
        /// This returns -1 when the channel list and _chdata are out of step at that index, so
        /// callers never read statistics that belong to another channel.
        /// </summary>
        private int GetChIdx(string id)
        {
            int idx = -1;
            for (int i = 0; i < block.d_channel.n_ch; i++)
            {
                if (block.d_channel.list_ch[i].id == id)
                {
                    // The check compares list_ch with _chdata at the same position, so it only
                    // fails when the two lists are out of step.
                    if (i >= _chdata.Length || block.d_channel.list_ch[i].sub_id != _chdata[i].sub_id)
                    {
                        break;
                    }
                    return i;
                }
            }
            return idx;
        }

        /// <summary>
        /// GenAcquisition sets this on appended blocks to the total duration before them.
        /// GenChannelData(TIME) starts counting from it.
        /// </summary>
        public uint time_offset
        {
            get { return _time_off; }
            set { _time_off = value; }
        }

        /// <summary>
        /// ReplaceLapChData reads this during LoadAcquisition, so it has to be set before the load
        /// for lap numbers to continue across blocks.
        /// </summary>
        public uint lap_number_offset
        {
            get { return _lap_number_off; }
            set { _lap_number_off = value; }
        }

        /// <summary>
        /// GenAcquisition sets this for appended blocks. GenChannelData(RTC) starts counting from
        /// it.
        /// </summary>
        public uint rtc_offset
        {
            get { return _rtc_off; }
            set { _rtc_off = value; }
        }

        /// <summary>
        /// This is the duration field as read, in ms, and it sets each channel's slot count.
        /// </summary>
        public uint acq_duration
        {
            get { return (block.d_duration); }
        }

        public DateTime acq_date
        {
            get { return block.d_date; }
        }

        /// <summary>
        /// The total distance is truncated to a whole number when read through this property.
        /// </summary>
        public uint acq_distance
        {
            get { return (uint)(_distance_total); }
        }

        /// <summary>
        /// GenAcquisition sets this on appended blocks to the total distance before them.
        /// </summary>
        public uint distance_offset
        {
            get { return _distance_off; }
            set { _distance_off = value; }
        }

        /// <summary>
        /// This count includes any predefined channels added by InitChannelsData.
        /// </summary>
        public byte ch_cant
        {
            get { return (block.d_channel.n_ch); }
        }

        /// <summary>
        /// This covers only the four per-sample arrays. For example, two channels of 600 slots give
        /// 2 × 600 × 16 = 19200 bytes.
        /// </summary>
        public uint acq_chs_tam
        {
            get 
            {
                uint tam = 0;
                for (int i = 0; i < _chdata.Length; i++)
                {
                    // Each sample is written as four floats (time, value, RTC, distance), which is
                    // 16 bytes.
                    tam += ((uint)_chdata[i].cant * 16);
                }
                return tam;
            }
        }


        /// <summary>
        /// _chdata.Length equals the channel count after a load, so this is 18 × ch_cant.
        /// </summary>
        public uint enc_chs_tam
        {
            // The per-channel header is 18 bytes: sub_id 1, type 1, count 4, then max, min and
            // mean at 4 each.
            get { return (uint)(_chdata.Length * 18); }
        }

        /// <summary>
        /// After LoadAcquisition this is the size of the generated layout computed by
        /// CalculeBlockSize, not the size of the buffer that was read.
        /// </summary>
        public uint block_size
        {
            get { return block.tam_block; }
        }

        /// <summary>
        /// The lookup is by sub_id, using the first match. On failure, chinfo is left as a default
        /// struct with zero values and a null id.
        /// </summary>
        public bool GetChannelInfo(byte sub_id, out ChannelInfo chinfo)
        {
            chinfo = new ChannelInfo();
            int idx = GetChIdx(sub_id);
            if (idx < 0)
            {
                return false;
            }
            chinfo.id   = block.d_channel.list_ch[idx].id;
            chinfo.sub_id = sub_id;
            chinfo.acum = _chdata[idx]._acum;
            chinfo.min  = _chdata[idx].min;
            chinfo.max  = _chdata[idx].max;
            chinfo.media = _chdata[idx].media;
            chinfo.cant = _chdata[idx].cant;
            chinfo.rate = _chdata[idx]._rate;
            return true;
        }

        /// <summary>
        /// idx is a position in the channel list, and the same position is read from _chdata, which
        /// follows the same order.
        /// </summary>
        public bool GetChannelInfoIdx(byte idx, out ChannelInfoFull chinfo)
        {
            chinfo = new ChannelInfoFull();
            
            if (idx < 0)
            {
                return false;
            }

            if (idx >= block.d_channel.n_ch)
            {
                return false;
            }

            chinfo.id   = block.d_channel.list_ch[idx].id;
            chinfo.name   = block.d_channel.list_ch[idx].name;
            chinfo.unity   = block.d_channel.list_ch[idx].unity;
            chinfo.sub_id = block.d_channel.list_ch[idx].sub_id;
            chinfo.acum = _chdata[idx]._acum;
            chinfo.min = _chdata[idx].min;
            chinfo.max = _chdata[idx].max;
            chinfo.media = _chdata[idx].media;
            chinfo.cant = _chdata[idx].cant;
            chinfo.rate = _chdata[idx]._rate;

            return true;
        }

        /// <summary>
        /// The array is cloned, so callers can change the returned values without affecting stored
        /// data.
        /// </summary>
        public bool GetChannelValue(byte idx, out float[] ch_value)
        {
            ch_value    = null;
            if (idx < 0)
            {
                return false;
            }

            if (idx >= block.d_channel.n_ch)
            {
                return false;
            }

            ch_value    = (float[])_chdata[idx].values.Clone();

            return true;
        }

        /// <summary>
        /// buf is checked only against this channel's size, not against the position in off.
        /// </summary>
        private bool GenChannelData(byte sub_id, TypeGenDataCh fd, byte[] buf, ref int off)
        {
            // An unknown sub_id writes nothing and returns false. SaveAdqSamples ignores that
            // result, which is what happens when an appended block lacks a channel.
            int idx = GetChIdx(sub_id);
            if (idx < 0)
            {
                return false;
            }
            // Each array has cant floats of 4 bytes, written at align 0 whatever the block's own
            // alignment.
            int cant = (int)_chdata[idx].cant;
            if (buf == null)
            {
                return false;
            }
            if (buf.Length < cant * 4)
            {
                return false;
            }

            switch(fd)
            {
                // Times are generated from the slot index, not taken from the records. For
                // example, an offset of 60000 and a rate of 100 give 60000, 60100, 60200 and so
                // on.
                case TypeGenDataCh.TIME:
                    {
                        // The time axis starts at time_offset, so appended blocks continue after
                        // the blocks before them.
                        uint time_ch = _time_off;
                        for (int i = 0; i < cant; i++)
                        {
                            Convertion.Single_to_Byte((float)(time_ch), ref buf, off, 0);
                            off += 4;
                            time_ch += _chdata[idx]._rate;
                        }
                    }
                    break;
                case TypeGenDataCh.RTC:
                    {
                        uint time_ch = _rtc_off;
                        for (int i = 0; i < cant; i++)
                        {
                            Convertion.Single_to_Byte((float)(time_ch), ref buf, off, 0);
                            off += 4;
                            time_ch += _chdata[idx]._rate;
                        }
                    }
                    break;
                // The stored slot values are written in order, including zeros for slots that were
                // never filled.
                case TypeGenDataCh.SAMPLE:
                    {
                        for (int i = 0; i < cant; i++)
                        {
                            Convertion.Single_to_Byte((float)(_chdata[idx].values[i]), ref buf, off, 0);
                            off += 4;
                        }
                    }
                    break;
                // The time used to interpolate distance starts at 0 for each block, because it
                // indexes this block's own distance channel. The block's offset is added inside
                // GetDistanceValue.
                case TypeGenDataCh.DISTANCE:
                    {
                        uint time_ch = 0;
                        for (int i = 0; i < cant; i++)
                        {
                            Convertion.Single_to_Byte((float)(GetDistanceValue(time_ch)), ref buf, off, 0);
                            off += 4;
                            time_ch += _chdata[idx]._rate;
                        }
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// This linearly interpolates the distance channel at a time in ms and adds
        /// distance_offset. For example, at rate 100 and time 250 the index is 2.5, giving
        /// values[2] + 0.5·(values[3] − values[2]). Times beyond the last slot are clamped to the
        /// last value.
        /// </summary>
        private float GetDistanceValue(uint off_time)
        {
            // The result is distance_offset plus the interpolated channel value, so appended
            // blocks continue from the distance before them.
            float distance = (float)_distance_off;
            // Without a distance channel, every point is just the offset.
            int idx_ch_dist= GetChIdx(_param.ch_distance_sid);
            if (idx_ch_dist < 0)
            {
                return distance;
            }

            if (_chdata[idx_ch_dist].cant == 0)
            {
                return distance;
            }
            float value_idx= (float)off_time / (float)_chdata[idx_ch_dist]._rate;
            // Clamping at the last slot also covers times that would index past the array.
            if (value_idx >= (float)(_chdata[idx_ch_dist].cant - 1))
            {
                distance += _chdata[idx_ch_dist].values[_chdata[idx_ch_dist].cant - 1];
                return distance;
            }
            if (value_idx < 0)
            {
                distance += _chdata[idx_ch_dist].values[0];
                return distance;
            }
            uint n_unity_low = (uint)Math.Floor(value_idx);
            uint n_unity_hi  = (uint)Math.Ceiling(value_idx);
            // When the index is whole, the slot value is used directly without interpolation. For
            // example, time 300 at rate 100 gives slot 3.
            if (n_unity_low == n_unity_hi)
            {
                distance += _chdata[idx_ch_dist].values[n_unity_low];
                return distance;
            }
            float value_unity_low   = _chdata[idx_ch_dist].values[n_unity_low];
            float value_unity_hi    = _chdata[idx_ch_dist].values[n_unity_hi];
            float diff_unity        = value_idx - n_unity_low;
            float diff_value        = value_unity_low + ((value_unity_hi - value_unity_low) * diff_unity);
            distance            += diff_value;

            return distance;
        }


        /// <summary>
        /// InitChannelsData matches this id to set the rpm sub_id, so set it before loading.
        /// </summary>
        public string rpm_id
        {
            set { _id_rpm = value; }
            get { return _id_rpm; }
        }

        /// <summary>
        /// The lap-time channel is both read (its value 200 records after a boundary) and rewritten
        /// with each lap's final time.
        /// </summary>
        public string laptime_id
        {
            set { _id_laptime = value; }
            get { return _id_laptime; }
        }

        /// <summary>
        /// GetGPSInfo finds the latitude channel by this id, and InitChannelsData adds a predefined
        /// channel for it when it is missing.
        /// </summary>
        public string latitude_id
        {
            set { _id_latitude = value; }
            get { return _id_latitude; }
        }

        /// <summary>
        /// This is used only by GetGPSInfo. InitChannelsData does not search for it.
        /// </summary>
        public string courseog_id
        {
            set { _id_courseog = value; }
            get { return _id_courseog; }
        }

        /// <summary>
        /// This is used only by GetGPSInfo. GenerateSimGPS converts the channel's values from km/h
        /// to knots.
        /// </summary>
        public string speed_id
        {
            set { _id_speed = value; }
            get { return _id_speed; }
        }

        /// <summary>
        /// This reference point is copied into gpsData by GetGPSInfo, and the CalculeLaps variants
        /// measure distances from it.
        /// </summary>
        public float latitude_ref
        {
            set { _latitude_ref = value; }
            get { return _latitude_ref; }
        }

        public float longitude_ref
        {
            set { _longitude_ref = value; }
            get { return _longitude_ref; }
        }

        public string longitude_id
        {
            set { _id_longitude = value; }
            get { return _id_longitude; }
        }

        /// <summary>
        /// The distance channel drives lap distances, acq_distance and the DISTANCE arrays. When it
        /// exists without a beacon channel, only one closing lap is produced.
        /// </summary>
        public string distance_id
        {
            set { _id_distance = value; }
            get { return _id_distance; }
        }

        /// <summary>
        /// The lap-distance channel is read after each boundary and rewritten with each lap's
        /// distance.
        /// </summary>
        public string lapdistance_id
        {
            set { _id_lapdistance = value; }
            get { return _id_lapdistance; }
        }

        /// <summary>
        /// The lap-time-difference value is read near each boundary and written back to every
        /// record of the lap.
        /// </summary>
        public string laptime_diff_id
        {
            set { _id_laptime_diff = value; }
            get { return _id_laptime_diff; }
        }

        public string run_laptime_id
        {
            set { _id_run_laptime = value; }
            get { return _id_run_laptime; }
        }

        /// <summary>
        /// A change in this channel's value is what splits the run into laps in AddLaps.
        /// </summary>
        public string beacon_id
        {
            set { _id_beacon = value; }
            get { return _id_beacon; }
        }

        /// <summary>
        /// This is used only by GetGPSInfo. GenerateSimGPS and CalculeLaps read its values.
        /// </summary>
        public string gps_time_id
        {
            set { _id_gps_time = value; }
            get { return _id_gps_time; }
        }

        /// <summary>
        /// ReplaceLapChData overwrites this channel with lap numbers counted from lap_number_offset
        /// + 1.
        /// </summary>
        public string lapnumber_id
        {
            set { _id_lapnumber = value; }
            get { return _id_lapnumber; }
        }

        /// <summary>
        /// The block size is one count byte plus, for each field, a 29-byte header (10 id + 15 name
        /// + 4 size) and the field's data. The data field is recomputed as 18 header bytes per
        /// channel plus 16 bytes per sample.
        /// </summary>
        private void CalculeBlockSize()
        {
            // The 1 counts the field-count byte. The identifier and size header of 14 bytes is not
            // part of tam_block.
            uint block_size = 1;

            for (int i = 0; i < block.n_campos; i++)
            {
                block_size += 29;
                if (ADQ_ID_CMP[i] == ADQ_ID_CMP_DATOS)
                {
                    // The stored data field size is replaced so that GenAcquisition can write its
                    // header. For example, 2 channels of 600 slots give 36 + 19200 = 19236 bytes.
                    block.tam_cmp[i] = enc_chs_tam + acq_chs_tam;
                }
                block_size     += block.tam_cmp[i];
            }
            block.tam_block = block_size;
        }

        /// <summary>
        /// This is 0 until GenAcquisition has run, because InitData clears it on every load.
        /// </summary>
        public uint gen_block_tam
        {
            get { return (_geninfo.block_tam); }
        }

        /// <summary>
        /// Blocks in bext are appended after this one. Each gets a time and distance offset equal
        /// to the running totals. The RTC offset also adds the real gap between start dates, capped
        /// at 12 hours (43200000 ms). Their laps are added to this block's lap list.
        /// </summary>
        public ReturnCodes GenAcquisition(ref byte[] buf_dst, ptcBAdq[] bext, string init_dt, byte align)
        {
            // Any exception while writing is stored in _exception, and ERR is returned with
            // buf_dst possibly already replaced by a partly written array.
            try
            {
                int off_dst = 0;
                uint tam_acq = 0;
                // dtime follows the start date of the most recently placed block, so each gap is
                // measured from the previous block's start.
                DateTime dtime = acq_date;
                _geninfo.duration = acq_duration;
                _geninfo.distance = acq_distance;

                if (bext != null)
                {
                    // n_laps marks where the next block's laps are copied into this block's list.
                    byte n_laps = _laps.n_laps;
                    for (int j = 0; j < bext.Length; j++)
                    {
                        // After the resize, this instance keeps the appended laps, so calling
                        // GenAcquisition again with the same blocks adds them a second time.
                        _laps.n_laps += bext[j]._laps.n_laps;
                    }
                    Array.Resize(ref _laps.laps, _laps.n_laps);
                    for (int j = 0; j < bext.Length; j++)
                    {
                        bext[j].time_offset = _geninfo.duration;
                        // A negative gap counts as 0, and any gap over 12 hours is capped. For
                        // example, a block starting 30 minutes later gives 1800000 ms.
                        TimeSpan dist_date = (bext[j].acq_date - dtime);
                        int i_dist_date = 0;
                        if (dist_date.TotalHours > 12)
                        {
                            i_dist_date = 43200000;
                        }
                        else if (dist_date.TotalMilliseconds > 0)
                        {
                            i_dist_date = (int)dist_date.TotalMilliseconds;
                        }
                        dtime = dtime.AddMilliseconds(i_dist_date);
                        // The RTC offset is the time axis so far plus the gap. For example, 60000
                        // + 1800000 gives 1860000.
                        bext[j].rtc_offset = _geninfo.duration + (uint)i_dist_date;

                        _geninfo.duration += bext[j].acq_duration;

                        bext[j].distance_offset = _geninfo.distance;
                        _geninfo.distance += bext[j].acq_distance;

                        // Only the sample arrays of appended blocks are added, because their
                        // channel headers are not written. Their channels are matched into this
                        // block's headers by sub_id.
                        tam_acq += bext[j].acq_chs_tam;

                        for (int k = 0; k < bext[j]._laps.n_laps; k++)
                        {
                            // The shift is written into the appended objects' own lap data, so
                            // their lap times stay shifted after this call.
                            bext[j]._laps.laps[k].time_off += bext[j].time_offset;
                        }
                        // Array.Copy copies the lap structs, but each copy shares its ch_list
                        // array with the appended object.
                        Array.Copy(bext[j]._laps.laps, 0, _laps.laps, n_laps, (int)bext[j]._laps.n_laps);
                        n_laps += bext[j]._laps.n_laps;
                    }
                }
                // For example, a block of 20000 bytes plus appended samples of 9600 bytes gives a
                // total of 29600, and a buffer of 29614 bytes.
                _geninfo.block_tam = block.tam_block + tam_acq;
                
                // tam_acq now holds the full data field: this block's headers and arrays plus the
                // appended arrays.
                tam_acq += enc_chs_tam + acq_chs_tam;
                // The buffer is 14 bytes for the identifier and size, plus the block size.
                buf_dst = new byte[14 + _geninfo.block_tam];

                // The identifier and each field id take 10 bytes, so the layout matches what the
                // loaders read.
                Convertion.String_to_Byte(block.ID_Block, ref buf_dst, off_dst, 10);
                off_dst += 10;

                Convertion.UInt32_to_Byte(_geninfo.block_tam, ref buf_dst, off_dst, align);
                off_dst += 4;

                byte campos = block.n_campos;

                buf_dst[off_dst] = campos;
                off_dst++;

                for (byte i = 0; i < campos; i++)
                {
                    Convertion.String_to_Byte(block.id_cmp[i], ref buf_dst, off_dst, 10);
                    off_dst += 10;

                    Convertion.String_to_Byte(block.name_cmp[i], ref buf_dst, off_dst, 15);
                    off_dst += 15;

                    // Every field other than the data field uses the size stored in block, which
                    // must equal what its writer produces.
                    uint campo_tam = block.tam_cmp[i];
                    if (ADQ_ID_CMP[i] == ADQ_ID_CMP_DATOS)
                    {
                        campo_tam = tam_acq;
                    }

                    Convertion.UInt32_to_Byte(campo_tam, ref buf_dst, off_dst, align);
                    off_dst += 4;

                    ReturnCodes res = ReturnCodes.ERR;
                    switch (ADQ_ID_CMP[i])
                    {
                        case ADQ_ID_CMP_CHANNEL:
                            // SaveAdqChannels writes 1 + 30 × channels bytes, including the
                            // predefined channels, which matches tam_cmp[0] as adjusted by
                            // InitChannelsData.
                            res = SaveAdqChannels(buf_dst, off_dst, align);
                            break;
                        case ADQ_ID_CMP_FH:
                            {
                                DateTime date_time = acq_date;
                                // A non-empty init_dt overrides the recorded start date. It is
                                // parsed with the current culture.
                                if (!string.IsNullOrEmpty(init_dt))
                                {
                                    date_time = Convert.ToDateTime(init_dt);
                                }
                                Convertion.FH_to_Byte(date_time, ref buf_dst, off_dst, align);
                                res = ReturnCodes.OK;
                            }
                            break;
                        case ADQ_ID_CMP_DURACION:
                            {
                                // The duration written is the total of all blocks, so a reader
                                // sizes its axis for the whole concatenated run.
                                Convertion.UInt32_to_Byte(_geninfo.duration, ref buf_dst, off_dst, align);
                                res = ReturnCodes.OK;
                            }
                            break;
                        case ADQ_ID_CMP_DATOS:
                            {
                                // These writes are float arrays with their own fixed byte order.
                                // The align argument passed in is not used for them.
                                res = SaveAdqSamples(buf_dst, off_dst, bext, 0);
                            }
                            break;
                        default:
                            break;
                    }
                    if (res != ReturnCodes.OK)
                    {
                        return ReturnCodes.ERR;
                    }

                    // The position advances by the declared size, so a writer that wrote less
                    // leaves zeros in the remaining bytes of the buffer.
                    off_dst += (int)campo_tam;
                }

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                this._exception = e;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// This mirrors LoadAdqChannels: one count byte, then 4 id, 1 sub_id, 15 name, 7 unit, 2
        /// frequency and 1 type byte per channel.
        /// </summary>
        private ReturnCodes SaveAdqChannels(byte[] buf_dst, int off_dst, byte align)
        {
            try
            {
                buf_dst[off_dst++] = block.d_channel.n_ch;
                for (int i = 0; i < block.d_channel.n_ch; i++)
                {
                    Convertion.String_to_Byte(block.d_channel.list_ch[i].id, ref buf_dst, off_dst, 4);
                    off_dst += 4;

                    buf_dst[off_dst++] = block.d_channel.list_ch[i].sub_id;

                    Convertion.String_to_Byte(block.d_channel.list_ch[i].name, ref buf_dst, off_dst, 15);
                    off_dst += 15;

                    Convertion.String_to_Byte(block.d_channel.list_ch[i].unity, ref buf_dst, off_dst, 7);
                    off_dst += 7;

                    // The frequency is written with align, while LoadAdqChannels reads it with the
                    // no-swap reader.
                    Convertion.UInt16_to_Byte(block.d_channel.list_ch[i].frecuency, ref buf_dst, off_dst, align);
                    off_dst += 2;

                    buf_dst[off_dst++] = (byte)(block.d_channel.list_ch[i].type_data);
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
        /// For each channel this writes the 18-byte header, then all time values, then all sample
        /// values, then RTC, then distance. For each of these arrays, this block comes first,
        /// followed by each appended block. LoadAdqSamplePlot reads the arrays back in the same
        /// order.
        /// </summary>
        private ReturnCodes SaveAdqSamples(byte[] buf_dst, int off_dst, ptcBAdq[] bext, byte align)
        {
            // The headers for all channels are computed first and written afterwards. Each
            // header's counts cover this block plus every appended block.
            try
            {
                int n_ch = block.d_channel.n_ch;
                ChannelInfo[] chinfo = new ChannelInfo[n_ch];

                ChannelInfo ch_tmp = new ChannelInfo();

                // Appended blocks are matched by sub_id. A block without the channel gives a
                // default ChannelInfo, which adds 0 to cant but still takes part in max, min and
                // the mean.
                for (int i = 0; i < n_ch; i++)
                {
                    GetChannelInfo(block.d_channel.list_ch[i].sub_id, out chinfo[i]);
                    if (bext != null)
                    {
                        for (int j = 0; j < bext.Length; j++)
                        {
                            bext[j].GetChannelInfo(block.d_channel.list_ch[i].sub_id, out ch_tmp);
                            // The count written is the total length of the concatenated arrays,
                            // which LoadAdqSamplePlot uses to read each array.
                            chinfo[i].cant += ch_tmp.cant;
                            if (ch_tmp.max > chinfo[i].max)
                            {
                                chinfo[i].max = ch_tmp.max;
                            }
                            if (ch_tmp.min < chinfo[i].min)
                            {
                                chinfo[i].min = ch_tmp.min;
                            }
                            chinfo[i].media += ch_tmp.media;
                        }
                        // The mean written is the plain mean of each block's mean, not weighted by
                        // sample count.
                        chinfo[i].media /= (bext.Length + 1);
                    }
                }
                for (int i = 0; i < n_ch; i++)
                {
                    // The header is 18 bytes: sub_id, type, count, max, min and mean. The type is
                    // always 'F'.
                    buf_dst[off_dst++] = chinfo[i].sub_id;
                    buf_dst[off_dst++] = (byte)'F';

                    Convertion.UInt32_to_Byte(chinfo[i].cant, ref buf_dst, off_dst, align);
                    off_dst += 4;

                    Convertion.Single_to_Byte(chinfo[i].max, ref buf_dst, off_dst, align);
                    off_dst += 4;

                    Convertion.Single_to_Byte(chinfo[i].min, ref buf_dst, off_dst, align);
                    off_dst += 4;

                    Convertion.Single_to_Byte(chinfo[i].media, ref buf_dst, off_dst, align);
                    off_dst += 4;

                    // The arrays are written in the order time, values, RTC, distance. Inside each
                    // array this block comes first, followed by the appended blocks in bext order.
                    GenChannelData(chinfo[i].sub_id, TypeGenDataCh.TIME, buf_dst, ref off_dst);
                    if (bext != null)
                    {
                        for (int j = 0; j < bext.Length; j++)
                        {
                            bext[j].GenChannelData(chinfo[i].sub_id, TypeGenDataCh.TIME, buf_dst, ref off_dst);
                        }
                    }
                    GenChannelData(chinfo[i].sub_id, TypeGenDataCh.SAMPLE, buf_dst, ref off_dst);
                    if (bext != null)
                    {
                        for (int j = 0; j < bext.Length; j++)
                        {
                            bext[j].GenChannelData(chinfo[i].sub_id, TypeGenDataCh.SAMPLE, buf_dst, ref off_dst);
                        }
                    }
                    GenChannelData(chinfo[i].sub_id, TypeGenDataCh.RTC, buf_dst, ref off_dst);
                    if (bext != null)
                    {
                        for (int j = 0; j < bext.Length; j++)
                        {
                            bext[j].GenChannelData(chinfo[i].sub_id, TypeGenDataCh.RTC, buf_dst, ref off_dst);
                        }
                    }
                    GenChannelData(chinfo[i].sub_id, TypeGenDataCh.DISTANCE, buf_dst, ref off_dst);
                    if (bext != null)
                    {
                        for (int j = 0; j < bext.Length; j++)
                        {
                            bext[j].GenChannelData(chinfo[i].sub_id, TypeGenDataCh.DISTANCE, buf_dst, ref off_dst);
                        }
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
        /// This returns a copy of the struct, but the laps array inside it is shared with this
        /// instance.
        /// </summary>
        public AdqLaps gen_laps
        {
            get { return (_laps); }
        }

        /// <summary>
        /// This reads a block written by GenAcquisition. It uses per-channel arrays, and no lap
        /// detection or sample rewriting is done.
        /// </summary>
        public ReturnCodes LoadAcquisitionPlot(byte[] buf_src, int off_src, int tam_src, byte align)
        {
            // This checks the same header and field rules as LoadAcquisition. The data field uses
            // the per-channel layout, and the channel data replaces _chdata.
            BAcquisition block_tmp;

            block_tmp = new BAcquisition();

            // ch_plot is created when the data field is reached, because its length comes from the
            // channel field parsed before it.
            ChannelDataPlot[] ch_plot = null;

            if (buf_src == null)
            {
                return ReturnCodes.ERR;
            }
            if (off_src < 0)
            {
                return ReturnCodes.ERR;
            }
            if (tam_src < 100)
            {
                return ReturnCodes.ERR;
            }
            if (buf_src.Length < off_src + tam_src)
            {
                return ReturnCodes.ERR;
            }
            int off_ini = off_src;

            try
            {
                block_tmp.ID_Block = Convertion.Byte_to_String(buf_src, off_src, 9);
                off_src += 10;

                if (block_tmp.ID_Block != block.ID_Block)
                {
                    return ReturnCodes.ERR;
                }

                // These use the byte-order-aware readers, as LoadAcquisition does, while
                // FilterAcquisitionPlot calls the _NO_Swap readers for the same fields.
                Convertion.Byte_to_UInt32(buf_src, off_src, ref block_tmp.tam_block, align);
                off_src += 4;

                if (block_tmp.tam_block + 14 != tam_src)
                {
                    return ReturnCodes.ERR;
                }

                byte n_campos_rx;

                n_campos_rx = buf_src[off_src++];
                block_tmp.n_campos = n_campos_rx;

                if (block_tmp.n_campos != block.n_campos)
                {
                    return ReturnCodes.ERR;
                }

                block_tmp.id_cmp = new string[n_campos_rx];
                block_tmp.name_cmp = new string[n_campos_rx];
                block_tmp.tam_cmp = new uint[n_campos_rx];
                block_tmp.data_cmp = new byte[n_campos_rx][];

                for (byte i = 0; i < n_campos_rx; i++)
                {
                    block_tmp.id_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 9);
                    off_src += 10;

                    if (block_tmp.id_cmp[i] != block.id_cmp[i])
                    {
                        return ReturnCodes.ERR;
                    }

                    block_tmp.name_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 14);
                    off_src += 15;

                    Convertion.Byte_to_UInt32(buf_src, off_src, ref block_tmp.tam_cmp[i], align);
                    off_src += 4;

                    if (block_tmp.tam_cmp[i] > tam_src - (off_src - off_ini))
                    {
                        return ReturnCodes.ERR;
                    }

                    block_tmp.data_cmp[i] = new byte[block_tmp.tam_cmp[i]];
                    Array.Copy(buf_src, off_src, block_tmp.data_cmp[i], 0, (int)block_tmp.tam_cmp[i]);

                    ReturnCodes res = ReturnCodes.ERR;
                    switch (ADQ_ID_CMP[i])
                    {
                        case ADQ_ID_CMP_CHANNEL:
                            res = LoadAdqChannels(block_tmp.data_cmp[i], (int)block_tmp.tam_cmp[i], out block_tmp.d_channel, align);  // Este campo debe estar antes de los datos
                         break;
                        case ADQ_ID_CMP_FH:
                            {
                                block_tmp.d_date = new DateTime();
                                // Here a date that cannot be decoded fails the load instead of
                                // being replaced.
                                if (block_tmp.tam_cmp[i] == 7 && Convertion.Byte_to_FH(block_tmp.data_cmp[i], 0, ref block_tmp.d_date, align))
                                {
                                    res = ReturnCodes.OK;
                                }
                            }
                            break;
                        case ADQ_ID_CMP_DURACION:
                            {
                                block_tmp.d_duration = 0;
                                if (block_tmp.tam_cmp[i] == 4)
                                {
                                    Convertion.Byte_to_UInt32(block_tmp.data_cmp[i], 0, ref block_tmp.d_duration, align);
                                    res = ReturnCodes.OK;
                                }
                            }
                            break;
                        case ADQ_ID_CMP_DATOS:
                            {
                                ch_plot = new ChannelDataPlot[block_tmp.d_channel.n_ch];
                                // The arrays were written with align 0, so they are read with
                                // align 0 whatever align the caller passed.
                                res = LoadAdqSamplePlot(block_tmp.data_cmp[i], (int)block_tmp.tam_cmp[i], ch_plot, 0);
                            }
                            break;
                        default:
                            break;
                    }
                    off_src += (int)block_tmp.tam_cmp[i];

                    if (res != ReturnCodes.OK)
                    {
                        return ReturnCodes.ERR;
                    }
                }
                if (block_tmp.tam_block + 14 != (off_src - off_ini))
                {
                    return ReturnCodes.ERR;
                }

                // block.d_sample is not changed by this loader, so it still holds the records from
                // any earlier full load.
                block.tam_block = block_tmp.tam_block;
                for (byte i = 0; i < CANT_ADQ_CAMPOS; i++)
                {
                    block.name_cmp[i] = block_tmp.name_cmp[i];
                    block.tam_cmp[i] = block_tmp.tam_cmp[i];
                }
                block.d_channel = block_tmp.d_channel;
                block.d_date = block_tmp.d_date;
                block.d_duration = block_tmp.d_duration;

                InitData();
                // InitChannelsData allocates slots from the duration. LoadDataCH_Plot then
                // replaces them with the arrays read from the file.
                InitChannelsData();

                // No laps are built here, so _laps.laps stays null after this load.
                _laps.n_chs = block.d_channel.n_ch;

                if (LoadDataCH_Plot(ch_plot) != ReturnCodes.OK)
                {
                    return ReturnCodes.ERR;
                }

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = new Exception("RdAdqPlot: " + e.Message);
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// This filters the selected channels in place, so buf_src is overwritten with the filtered
        /// values. Sizes and dates are read without byte swapping, to match the generated format.
        /// </summary>
        public ReturnCodes FilterAcquisitionPlot(byte[] buf_src, int off_src, int tam_src, byte align, ptcAdq.filterChannel[] cfilters)
        {
            // This validates the same header as the plot loader but stores nothing in block. The
            // only output is the filtered data written back into buf_src.
            BAcquisition block_tmp;

            block_tmp = new BAcquisition();

            if (buf_src == null)
            {
                return ReturnCodes.ERR;
            }
            if (off_src < 0)
            {
                return ReturnCodes.ERR;
            }
            if (tam_src < 100)
            {
                return ReturnCodes.ERR;
            }
            if (buf_src.Length < off_src + tam_src)
            {
                return ReturnCodes.ERR;
            }
            int off_ini = off_src;

            try
            {
                block_tmp.ID_Block = Convertion.Byte_to_String(buf_src, off_src, 9);
                off_src += 10;

                if (block_tmp.ID_Block != block.ID_Block)
                {
                    return ReturnCodes.ERR;
                }

                // The sizes, date and duration are read with the no-swap readers in this method,
                // while the channel field is still parsed with align.
                Convertion.Byte_to_UInt32_NO_Swap(buf_src, off_src, ref block_tmp.tam_block, align);
                off_src += 4;

                if (block_tmp.tam_block + 14 != tam_src)
                {
                    return ReturnCodes.ERR;
                }

                byte n_campos_rx;

                n_campos_rx = buf_src[off_src++];
                block_tmp.n_campos = n_campos_rx;

                if (block_tmp.n_campos != block.n_campos)
                {
                    return ReturnCodes.ERR;
                }

                block_tmp.id_cmp   = new string[n_campos_rx];
                block_tmp.name_cmp = new string[n_campos_rx];
                block_tmp.tam_cmp  = new uint[n_campos_rx];
                block_tmp.data_cmp = new byte[n_campos_rx][];

                for (byte i = 0; i < n_campos_rx; i++)
                {
                    block_tmp.id_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 9);
                    off_src += 10;

                    if (block_tmp.id_cmp[i] != block.id_cmp[i])
                    {
                        return ReturnCodes.ERR;
                    }

                    block_tmp.name_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 14);
                    off_src += 15;

                    Convertion.Byte_to_UInt32_NO_Swap(buf_src, off_src, ref block_tmp.tam_cmp[i], align);
                    off_src += 4;

                    if (block_tmp.tam_cmp[i] > tam_src - (off_src - off_ini))
                    {
                        return ReturnCodes.ERR;
                    }

                    block_tmp.data_cmp[i] = new byte[block_tmp.tam_cmp[i]];
                    Array.Copy(buf_src, off_src, block_tmp.data_cmp[i], 0, (int)block_tmp.tam_cmp[i]);

                    ReturnCodes res = ReturnCodes.ERR;
                    switch (ADQ_ID_CMP[i])
                    {
                        case ADQ_ID_CMP_CHANNEL:
                            res = LoadAdqChannels(block_tmp.data_cmp[i], (int)block_tmp.tam_cmp[i], out block_tmp.d_channel, align);  // Este campo debe estar antes de los datos
                            break;
                        case ADQ_ID_CMP_FH:
                            {
                                block_tmp.d_date = new DateTime();
                                if (block_tmp.tam_cmp[i] == 7 && Convertion.Byte_to_FH_NO_Swap(block_tmp.data_cmp[i], 0, ref block_tmp.d_date, align))
                                {
                                    res = ReturnCodes.OK;
                                }
                            }
                            break;
                        case ADQ_ID_CMP_DURACION:
                            {
                                block_tmp.d_duration = 0;
                                if (block_tmp.tam_cmp[i] == 4)
                                {
                                    Convertion.Byte_to_UInt32_NO_Swap(block_tmp.data_cmp[i], 0, ref block_tmp.d_duration, align);
                                    res = ReturnCodes.OK;
                                }
                            }
                            break;
                        case ADQ_ID_CMP_DATOS:
                            {
                                // The filtered field is copied back over the source before res is
                                // checked, so buf_src changes even when SetFilterAdqSamplePlot
                                // reports an error partway through.
                                res = SetFilterAdqSamplePlot(block_tmp.data_cmp[i], (int)block_tmp.tam_cmp[i], 0, block_tmp.d_channel, cfilters);
                                Array.Copy(block_tmp.data_cmp[i], 0, buf_src, off_src, (int)block_tmp.tam_cmp[i]);
                            }
                            break;
                        default:
                            break;
                    }
                    off_src += (int)block_tmp.tam_cmp[i];

                    if (res != ReturnCodes.OK)
                    {
                        return ReturnCodes.ERR;
                    }
                }
                // The length check runs after the data has already been written back.
                if (block_tmp.tam_block + 14 != (off_src - off_ini))
                {
                    return ReturnCodes.ERR;
                }

                return ReturnCodes.OK;
            }
            catch (Exception e)
            {
                _exception = new Exception("FilterAdqPlot: " + e.Message);
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// chplot is a copy of the struct, but values is the same array, so the filtered result
        /// reaches the caller.
        /// </summary>
        public void FilterCH(ChannelDataPlot chplot, chFilters filter)
        {
            if (filter.filter_type == ADQ_FILTERS.ADQ_FILTER_AVERAGE_MOVE)
            {
                // Moving average over value_optional samples (1 to 1024). The first samples are
                // averaged over the i+1 values seen so far. For example, with a window of 4,
                // sample 1 is the mean of samples 0 and 1.
                if (filter.value_optional < 1 || filter.value_optional > 1024)
                {
                    return;
                }

                // _yn_1 is the window. It fills during the first value_optional samples, and after
                // that it shifts one place left for each new sample.
                double[] _yn_1  = new double[filter.value_optional];
                double _yn      = 0;

                for (int i = 0; i < filter.value_optional; i++)
                {
                    _yn_1[i] = 0;
                }
                for(int i = 0; i < chplot.cant; i++)
                {
                    // While the window is still filling, slots above i hold 0, so the sum below
                    // covers only the i + 1 real values.
                    if (i < filter.value_optional)
                    {
                        _yn_1[i] = chplot.values[i];
                    }
                    else
                    {
                        // Shifting moves value_optional − 1 entries per sample, so the cost grows
                        // with the window length.
                        for (int j = 0; j < filter.value_optional - 1; j++)
                        {
                            _yn_1[j] = _yn_1[j+1];
                        }
                        _yn_1[filter.value_optional - 1] = chplot.values[i];
                    }
                    _yn = 0;
                    for (int j = 0; j < filter.value_optional; j++)
                    {
                        _yn += _yn_1[j];
                    }
                    if (i < filter.value_optional)
                    {
                        _yn /= (i + 1);
                    }
                    else
                    {
                        _yn /= filter.value_optional;
                    }
                    // The filtered value replaces the input in place, and the window keeps the
                    // unfiltered inputs, so later averages use original data.
                    chplot.values[i] = (float)_yn;
                }
            }
            else if (filter.filter_type == ADQ_FILTERS.ADQ_FILTER_LP)
            {
                // This is a first-order low-pass with alpha = T/(T+RC), capped at 0.5. For
                // example, at 100 Hz with a cutoff of 10: T = 0.01, RC = 0.1, alpha ≈ 0.091. The
                // output starts from 0, so the first samples rise towards the signal.
                double _T      = (1 / (double)filter.frecuency);
                // A cutoff of 0 makes _RC infinite and alpha 0, so every output stays 0. The
                // frequency is always overwritten with the channel's rate before this is called
                // from SetFilterAdqSamplePlot.
                double _RC     = (1 / (double)filter.fcutoff);
                double _alpha   = _T / (_T + _RC);
                if (_alpha > 0.5)
                {
                    _alpha = 0.5;
                }
                double one_m_alpha  = (1 - _alpha);
                double _yn = 0;
                for (int i = 0; i < chplot.cant; i++)
                {
                    // Each output mixes the new sample with the previous output. For example, with
                    // alpha 0.5 and inputs 4 then 4, the outputs are 2 then 3.
                    _yn = (chplot.values[i] * _alpha) + (_yn * one_m_alpha);
                    chplot.values[i] = (float)_yn;
                }
            }
        }

        /// <summary>
        /// This finds the channel with this sub_id and returns the index of the first filter whose
        /// id_ch equals that channel's id, copying the descriptor into cinfo. If there is no
        /// channel or no filter, it returns -1 and cinfo is left empty.
        /// </summary>
        private int CheckSetFilterCH_pSubId(byte sub_id, AdqChannel clist, ptcAdq.filterChannel[] cfilters, ref AdqChannelData cinfo)
        {
            cinfo = new AdqChannelData();

            for (int i_ch = 0; i_ch < clist.n_ch; i_ch++)
            {
                if (clist.list_ch[i_ch].sub_id == sub_id)
                {
                    for (int i_filter = 0; i_filter < cfilters.Length; i_filter++)
                    {
                        if (cfilters[i_filter].id_ch == clist.list_ch[i_ch].id)
                        {
                            cinfo = clist.list_ch[i_ch];
                            return i_filter;
                        }
                    }
                    return -1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Per channel, the time array is skipped, the values are filtered and written back over
        /// themselves, and the RTC and distance arrays are skipped.
        /// </summary>
        private ReturnCodes SetFilterAdqSamplePlot(byte[] buf_src, int tam_src, byte align, AdqChannel clist, ptcAdq.filterChannel[] cfilters)
        {
            // ch_plot is sized from the channel field, and one block of headers and arrays is read
            // per channel in the order SaveAdqSamples wrote them.
            ChannelDataPlot[] ch_plot = new ChannelDataPlot[clist.n_ch];

            int off_src = 0;
            try
            {
                for (int i = 0; i < ch_plot.Length; i++)
                {
                    // Each channel needs at least the 18-byte header.
                    if (off_src + 18 > tam_src)
                    {
                        return ReturnCodes.ERR;
                    }

                    ch_plot[i].sub_id = buf_src[off_src++];
                    off_src ++; // Se salta el tipo de las muestras
                    Convertion.Byte_to_UInt32_NO_Swap(buf_src, off_src, ref ch_plot[i].cant, align);
                    off_src += 4;

                    Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref ch_plot[i].max, align);
                    off_src += 4;
                    Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref ch_plot[i].min, align);
                    off_src += 4;
                    Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref ch_plot[i].media, align);
                    off_src += 4;

                    // Each channel's four arrays of cant floats must fit in what remains.
                    if (off_src + ch_plot[i].cant * 16 > tam_src)
                    {
                        return ReturnCodes.ERR;
                    }

                    // This skips the time array, which is never filtered.
                    off_src += (int)(ch_plot[i].cant * 4);

                    //
                    // Revisar los filtos de canales
                    //
                    AdqChannelData ch_info = new AdqChannelData();

                    int i_ch = CheckSetFilterCH_pSubId(ch_plot[i].sub_id, clist, cfilters, ref ch_info);
                    if (i_ch != -1)
                    {
                        // The filter uses the channel's own sample rate, not a value supplied by
                        // the caller.
                        cfilters[i_ch].filter.frecuency = ch_info.frecuency;
                        // off_tmp remembers where the values start, so the filtered values
                        // overwrite the same bytes they were read from.
                        int off_tmp = off_src;

                        ch_plot[i].values = new float[ch_plot[i].cant];
                        for (int j = 0; j < ch_plot[i].cant; j++)
                        {
                            Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref ch_plot[i].values[j], align);
                            off_src += 4;
                        }

                        FilterCH(ch_plot[i], cfilters[i_ch].filter);

                        for (int j = 0; j < ch_plot[i].cant; j++)
                        {
                            // Values are written back with align, which FilterAcquisitionPlot
                            // always passes as 0, matching the layout written by SaveAdqSamples.
                            Convertion.Single_to_Byte(ch_plot[i].values[j], ref buf_src, off_tmp, align);
                            off_tmp += 4;
                        }
                    }
                    else
                    {
                        // Channels without a filter skip their values array unchanged.
                        off_src += (int)(ch_plot[i].cant * 4);
                    }

                    // These two steps skip the RTC and distance arrays, so the next channel's
                    // header is reached.
                    off_src += (int)(ch_plot[i].cant * 4);
                    off_src += (int)(ch_plot[i].cant * 4);
                }

                // The channels must consume the field exactly, otherwise the filter reports an
                // error, although the values already written are not undone.
                if (off_src != tam_src)
                {
                    return ReturnCodes.ERR;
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
        /// This reads the per-channel layout from SaveAdqSamples into chplot. The time array is
        /// skipped and the values, RTC and distance arrays are kept.
        /// </summary>
        private ReturnCodes LoadAdqSamplePlot(byte[] buf_src, int tam_src, ChannelDataPlot[] chplot, byte align)
        {
            int off_src = 0;
            try
            {
                for (int i = 0; i < chplot.Length; i++)
                {
                    if (off_src + 18 > tam_src)
                    {
                        return ReturnCodes.ERR;
                    }
                    chplot[i].sub_id = buf_src[off_src++];
                    off_src ++; // Se salta el tipo de las muestras
                    Convertion.Byte_to_UInt32_NO_Swap(buf_src, off_src, ref chplot[i].cant, align);
                    off_src += 4;

                    Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref chplot[i].max, align);
                    off_src += 4;
                    Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref chplot[i].min, align);
                    off_src += 4;
                    Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref chplot[i].media, align);
                    off_src += 4;

                    // This requires room for all four arrays of this channel before allocating.
                    // For example, cant 600 needs 9600 bytes after the header.
                    if (off_src + chplot[i].cant * 16 > tam_src)
                    {
                        return ReturnCodes.ERR;
                    }

                    // The time array is skipped, because time can be rebuilt from the slot index
                    // and rate.
                    off_src += (int)(chplot[i].cant * 4);

                    chplot[i].values = new float[chplot[i].cant];
                    for (int j = 0; j < chplot[i].cant; j++)
                    {
                        Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref chplot[i].values[j], align);
                        off_src += 4;
                    }

                    chplot[i].rtc = new float[chplot[i].cant];
                    for (int j = 0; j < chplot[i].cant; j++)
                    {
                        Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref chplot[i].rtc[j], align);
                        off_src += 4;
                    }

                    chplot[i].distance  = new float[chplot[i].cant];
                    for (int j = 0; j < chplot[i].cant; j++)
                    {
                        Convertion.Byte_to_Single_NO_Swap(buf_src, off_src, ref chplot[i].distance[j], align);
                        off_src += 4;
                    }
                }

                // Bytes left over after the last channel make the field invalid.
                if (off_src != tam_src)
                {
                    return ReturnCodes.ERR;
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
        /// Arrays are matched into _chdata by sub_id and assigned, not copied, so _chdata shares
        /// them with chplot. A channel that has no entry in chplot keeps the zero-filled slots from
        /// InitChannelsData.
        /// </summary>
        private ReturnCodes LoadDataCH_Plot(ChannelDataPlot[] chplot)
        {
            for (int i = 0; i < chplot.Length; i++)
            {
                for (int j = 0; j < _chdata.Length; j++)
                {
                    if (_chdata[j].sub_id == chplot[i].sub_id)
                    {
                        // cant now comes from the file, which after concatenation can exceed
                        // duration / rate for this block.
                        _chdata[j].cant     = chplot[i].cant;
                        _chdata[j].max      = chplot[i].max;
                        _chdata[j].min      = chplot[i].min;
                        _chdata[j].media    = chplot[i].media;
                        _chdata[j].values   = chplot[i].values;

                        _chdata[j].rtc      = chplot[i].rtc;
                        _chdata[j].distance = chplot[i].distance;

                        break;
                    }
                }
            }
            return ReturnCodes.OK;
        }

        /// <summary>
        /// The signal is cut into 2048-sample Hamming-windowed blocks, and a trailing partial block
        /// is dropped. From each block, 1023 bins starting at bin 2 are kept and concatenated, so
        /// the DC component and the first band are excluded from the maximum search. A signal
        /// shorter than one block has no spectrum and gives false.
        /// </summary>
        public bool DSP_FFT(double[] values, uint frequency, ref ChannelInfoDSP dspInfo)
        {
            // The block length is a power of two, as the FFT requires. The window and its scale
            // factor are computed once and reused for every block.
            uint BLOCK_LEN                  = 2048;
            dspInfo.block_len               = BLOCK_LEN;
            dspInfo.wnd_type                = DSP.Window.Type.Hamming;
            double[] windowCoefs            = DSP.Window.Coefficients(dspInfo.wnd_type, BLOCK_LEN);

            double windowScaleFactor        = DSP.Window.ScaleFactor.Signal(windowCoefs);
            int tam                       = values.Length;
            // Instantiate a new FFT
            FFT fft = new FFT();

            // Initialize the FFT - needs to know length of time domain data
            fft.Initialize(BLOCK_LEN);
            int MIN_BAND                    = 1;
            // Half the block gives 1024 usable bins. One band is subtracted, which leaves 1023
            // bins per block.
            int analysis_len                = ((int)BLOCK_LEN / 2) - MIN_BAND;
            // Only whole blocks are counted. For example, 5000 values give 2 blocks and 2046
            // spectrum entries, and the last 904 values are not analysed.
            int analysis_count              = (int)(tam / BLOCK_LEN);
            analysis_count                  *= analysis_len;
            dspInfo.lmSpec                  = new double[analysis_count];
            dspInfo.freqSpan                = new double[analysis_count];

            int idx_block                   = 0;
            int idx_analysis                = 0;

            while (idx_block < tam)
            {
                if (idx_block + BLOCK_LEN > tam)
                {
                    break;
                }

               
                double[] fftReal                = new double[BLOCK_LEN];

                // Each block is copied out of values, so the input array is not changed.
                Array.Copy(values, idx_block, fftReal, 0, BLOCK_LEN);

                double[] fftRealWindowed        = DSP.Math.Multiply(fftReal, windowCoefs);

                // Calculate the FFT, then the magnitude of each complex pair.
                // Use the Scale() method to correct for window function and rescale for dB.
                double[] lmSpecData             = DSP.Math.Multiply(DSP.ConvertComplex.ToMagnitudeSquared(fft.Execute(fftRealWindowed)), windowScaleFactor);

                //
                // Calculo de Frecuencia
                //
                //  Freq = SampleRate * i_tmp / BLOCK_LEN
                //
                double[] freqSpandata = fft.FrequencySpan(frequency);

                Array.Copy(lmSpecData, MIN_BAND + 1, dspInfo.lmSpec, idx_analysis, analysis_len);
                Array.Copy(freqSpandata, MIN_BAND + 1, dspInfo.freqSpan, idx_analysis, analysis_len);

                idx_block += (int)BLOCK_LEN;
                idx_analysis += analysis_len;
            }
            // A signal shorter than one block returns false before the maximum search runs on an
            // empty array.
            if (analysis_count == 0)
            {
                return false;
            }
            // The maximum is searched over all blocks together, so idx_max can point into any
            // block, and freqSpan gives its frequency.
            dspInfo.idx_max         = DSPLib.DSP.Analyze.FindMaxPosition(dspInfo.lmSpec);
            dspInfo.freq_max        = dspInfo.freqSpan[dspInfo.idx_max];
            dspInfo.amp_max         = dspInfo.lmSpec[dspInfo.idx_max];
            dspInfo.frequency       = frequency;
            dspInfo.block_len_res   = (uint)analysis_len;
  
            return true;
        }

        /// <summary>
        /// This writes one text file per id to the current directory, named id + ".txt" and
        /// replacing any existing file. Ids that match no channel are skipped without any error.
        /// </summary>
        public bool ExportChannelsData(string[] chs)
        {
            for (int i = 0; i < chs.Length; i++)
            {
                int idx = GetChIdx(chs[i]);
                if (idx >= 0)
                {
                    uint cant = _chdata[idx].cant;

                    try
                    {
                        FileInfo fi = new FileInfo(chs[i] + ".txt");
                        if (fi.Exists)
                        {
                            fi.Delete();
                        }
                        StreamWriter s_ch = new StreamWriter(fi.FullName);
                        // The file holds an array declaration whose name is the channel id.
                        s_ch.WriteLine("const int16_t " + chs[i] + "[] = {");

                        int freq        = 100;
                        int frech       = (int)_chdata[idx]._rate;
                        int trech       = 0;
                        int n_w         = 0;
                        // The output is decimated to one value per 100 ms. For example, at a rate
                        // of 20 ms every 5th sample is written, 16 values per line.
                        for (int j = 0; j < cant; j++)
                        {
                            trech       += frech;
                            if (trech   >= freq)
                            {
                                trech   %= freq;
                                if (n_w < 16)
                                {
                                    // The cast to Int16 drops the fractional part of each value.
                                    Int16 val = (Int16)(_chdata[idx].values[j]);
                                    s_ch.Write(val.ToString() + ", ");
                                }
                                n_w++;
                                if (n_w >= 16)
                                {
                                    n_w     = 0;
                                    s_ch.WriteLine("");
                                }
                            }
                        }
                        // A line with fewer than 16 values is left open before the closing brace.
                        s_ch.WriteLine("};");
                        s_ch.Close();
                    }
                    catch (Exception e)
                    {
                        _exception = e;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This reads the RTC and distance arrays, which only LoadDataCH_Plot fills.
        /// </summary>
        public bool ExportDataCHDelta()
        {
            // Only these two channel ids are exported. Each one that exists gets its own file.
            string[] ch_id = new string[] { "R04", "S05" };
            for (int i_ch = 0; i_ch < ch_id.Length; i_ch++)
            {
                int idx = GetChIdx(ch_id[i_ch]);
                if (idx >= 0)
                {
                    uint cant = _chdata[idx].cant;

                    try
                    {
                        FileInfo fi = new FileInfo(ch_id[i_ch] + ".csv");
                        if (fi.Exists)
                        {
                            fi.Delete();
                        }
                        StreamWriter s_ch = new StreamWriter(fi.FullName);
                        // Columns are separated by semicolons. The value and distance columns use
                        // the invariant culture, and the RTC column uses the current culture.
                        s_ch.WriteLine("Value;RTC;Distance");
                        for (int j = 0; j < cant; j++)
                        {
                            float s1 = _chdata[idx].values[j];
                            // After a full load the rtc and distance arrays are null, so this
                            // needs data loaded through LoadAcquisitionPlot.
                            float s2 = _chdata[idx].rtc[j];
                            float s3 = _chdata[idx].distance[j];

                            s_ch.WriteLine(s1.ToString(CultureInfo.InvariantCulture) + ";" + s2.ToString() + ";" + s3.ToString(CultureInfo.InvariantCulture));
                        }
                        s_ch.Close();
                    }
                    catch (Exception e)
                    {
                        _exception = e;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This averages, slot by slot, the listed channels whose sample period in ms equals rate.
        /// It returns false when none match.
        /// </summary>
        public bool MergeChannels(out ChannelInfoMerged mergeCh, uint rate, string[] chs)
        {
            uint devide = 0;

            mergeCh = new ChannelInfoMerged();

            mergeCh.cant        = 0;
            mergeCh.frequency   = 0;

            for (int i = 0; i < chs.Length; i++)
            {
                int idx = GetChIdx(chs[i]);
                if (idx >= 0)
                {
                    // Only channels whose period equals rate are averaged. The length is taken
                    // from the last channel that matches.
                    if (_chdata[idx]._rate == rate)
                    {
                        mergeCh.cant = _chdata[idx].cant;
                        // devide counts the matching channels and becomes the divisor of the
                        // average.
                        devide++;
                    }
                }
            }
            if (devide == 0)
            {
                return false;
            }
            // rate is the sample period in ms, so a rate of 10 gives a frequency of 100 Hz.
            mergeCh.frequency = (uint)(1000 / rate);

            // The array is sized from the count of the last matching channel, and all matching
            // channels are summed into it from slot 0.
            double[] oCanalAuxfPromedio = new double[mergeCh.cant];

            for (int ich = 0; ich < chs.Length; ich++)
            {
                int idx = GetChIdx(chs[ich]);
                if (idx >= 0)
                {
                    if (_chdata[idx]._rate == rate)
                    {
                        uint cant = _chdata[idx].cant;
                        for (int i = 0; i < cant; i++)
                        {
                            oCanalAuxfPromedio[i] += _chdata[idx].values[i];
                        }
                    }
                }
            }

            for (int i = 0; i < mergeCh.cant; i++)
            {
                // For example, two channels with values 2 and 4 in the same slot give 3.
                oCanalAuxfPromedio[i] /= devide;
            }

            uint i_ini = 0;

            mergeCh.cant    = mergeCh.cant - i_ini;

            // The averaged values are copied into a new array, so mergeCh does not share storage
            // with _chdata.
            mergeCh.values      = new double[mergeCh.cant];
            Array.Copy(oCanalAuxfPromedio, i_ini, mergeCh.values, 0, (int)mergeCh.cant);

            return true;
        }

        /// <summary>
        /// Latitude and longitude are required. Speed, course and GPS time are optional, and they
        /// stay default with null values and cant 0 when their ids are unset or missing.
        /// </summary>
        public bool GetGPSInfo(out gpsData dgps)
        {
            dgps = new gpsData();

            int ch_idx = GetChIdx(latitude_id);
            if (ch_idx < 0)    
            { 
                return false; 
            }
            // A mean of exactly 0 is taken to mean no GPS fix was recorded.
            if (_chdata[ch_idx].media == 0)
            {
                return false;
            }

            int ch_id2 = GetChIdx(longitude_id);
            if (ch_id2 < 0)
            { 
                return false; 
            }
            if (_chdata[ch_id2].media == 0)
            {
                return false;
            }

            dgps.latitude.id        = latitude_id;
            dgps.latitude.sub_id    = _chdata[ch_idx].sub_id;
            dgps.latitude.max       = _chdata[ch_idx].max;
            dgps.latitude.min       = _chdata[ch_idx].min;
            dgps.latitude.media     = _chdata[ch_idx].media;
            dgps.latitude.cant      = _chdata[ch_idx].cant;
            dgps.latitude.rate      = _chdata[ch_idx]._rate;
            // The values arrays are shared with _chdata. Changing an element through dgps changes
            // the stored channel, while replacing the array, as CicuitFragment does, leaves it
            // alone.
            dgps.latitude.values    = _chdata[ch_idx].values;

            dgps.longitude.id       = longitude_id;
            dgps.longitude.sub_id   = _chdata[ch_id2].sub_id;
            dgps.longitude.max      = _chdata[ch_id2].max;
            dgps.longitude.min      = _chdata[ch_id2].min;
            dgps.longitude.media    = _chdata[ch_id2].media;
            dgps.longitude.cant     = _chdata[ch_id2].cant;
            dgps.longitude.rate     = _chdata[ch_id2]._rate;
            dgps.longitude.values   = _chdata[ch_id2].values;

            
            int ch_id3 = GetChIdx(speed_id);
            if (ch_id3 >= 0)
            {
                dgps.speed.id           = speed_id;
                dgps.speed.sub_id       = _chdata[ch_id3].sub_id;
                dgps.speed.max          = _chdata[ch_id3].max;
                dgps.speed.min          = _chdata[ch_id3].min;
                dgps.speed.media        = _chdata[ch_id3].media;
                dgps.speed.cant         = _chdata[ch_id3].cant;
                dgps.speed.rate         = _chdata[ch_id3]._rate;
                dgps.speed.values       = _chdata[ch_id3].values;
            }
            

            int ch_id4 = GetChIdx(courseog_id);
            if (ch_id4 >= 0)
            {
                dgps.cog.id             = courseog_id;
                dgps.cog.sub_id         = _chdata[ch_id4].sub_id;
                dgps.cog.max            = _chdata[ch_id4].max;
                dgps.cog.min            = _chdata[ch_id4].min;
                dgps.cog.media          = _chdata[ch_id4].media;
                dgps.cog.cant           = _chdata[ch_id4].cant;
                dgps.cog.rate           = _chdata[ch_id4]._rate;
                dgps.cog.values         = _chdata[ch_id4].values;
            }

            int ch_id5 = GetChIdx(gps_time_id);
            if (ch_id5 >= 0)
            {
                dgps.time.id            = gps_time_id;
                dgps.time.sub_id        = _chdata[ch_id5].sub_id;
                dgps.time.max           = _chdata[ch_id5].max;
                dgps.time.min           = _chdata[ch_id5].min;
                dgps.time.media         = _chdata[ch_id5].media;
                dgps.time.cant          = _chdata[ch_id5].cant;
                dgps.time.rate          = _chdata[ch_id5]._rate;
                dgps.time.values        = _chdata[ch_id5].values;
            }

            // The reference point is taken from the properties, not from the recording.
            dgps.latitude_ref           = latitude_ref;
            dgps.longitude_ref          = longitude_ref;

            return true;
        }
        /// <summary>
        /// Example: 3725.5 s gives "010205.500".
        /// </summary>
        public static string SecondsToNmeaTime(double totalSeconds)
        {
            // Redondear para evitar errores de precisión de coma flotante
            totalSeconds = Math.Round(totalSeconds, 3);

            // The whole hours are removed first, then the whole minutes, and the remainder is kept
            // with its fraction. At 100 hours or more the hour part has three digits.
            int hours = (int)(totalSeconds / 3600);
            totalSeconds -= (hours * 3600);

            int minutes = (int)(totalSeconds / 60);
            totalSeconds -= (minutes * 60);

            double seconds = totalSeconds;
            if (seconds >= 60) // Si después del redondeo se pasa a 60 segundos
            {
                seconds = 0;
                minutes++;
            }
            if (minutes >= 60) // Si minutos se pasa a 60
            {
                minutes = 0;
                hours++;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}{2:00.000}", hours, minutes, seconds);
        }

        /// <summary>
        /// This writes one RMC sentence per latitude sample to sim_gps.txt in the current
        /// directory, replacing any existing file. It stops at the shorter of the latitude and
        /// longitude arrays. Exceptions are printed to the console, not stored.
        /// </summary>
        public void GenerateSimGPS(ref gpsData dgps)
        {
            try
            {
                FileInfo fi         = new FileInfo("sim_gps.txt");
                if (fi.Exists)
                {
                    fi.Delete();
                }

                BinaryWriter coord_file = new BinaryWriter(fi.OpenWrite());

                int hour            = 10;
                int minutes         = 0;
                int seconds        = 0;
                int mseconds        = 0;
                // add_mseconds is the position sample period in ms.
                int add_mseconds    = (int)dgps.latitude.rate;
                // This is the number of position samples per GPS-time sample. Between two GPS-time
                // values the time is advanced by rate_time/100 s per sample.
                int rate_time       = (int)dgps.time.rate / add_mseconds;
                int i_rate_time     = 0;
                double time_rate    = 0.0;
                for (int i = 0; i < dgps.latitude.cant; i++)
                {
                    if (i >= dgps.longitude.cant)
                    {
                        break;
                    }
                    string line = "$GPRMC,";

                    if (i_rate_time == 0)
                    {
                        // The time is resynchronised from the GPS-time channel every rate_time
                        // samples. For example, with a position rate of 100 and a time rate of
                        // 1000, rate_time is 10, samples 0, 10 and 20 read time values 0, 1 and 2,
                        // and the samples between them add 0.1 s each. A GPS-time period shorter
                        // than the position period, or a missing GPS-time channel, makes rate_time
                        // 0, so this division throws and the catch reports it.
                        time_rate = dgps.time.values[i / rate_time];
                    }
                    else
                    {
                        time_rate += ((double)rate_time / 100);
                    }
                    i_rate_time++;
                    if (i_rate_time >= rate_time)
                    {
                        i_rate_time = 0;
                    }

                    line += SecondsToNmeaTime(time_rate);

                    double lat  = dgps.latitude.values[i];
                    double lon  = dgps.longitude.values[i];

                    // A position of exactly 0 in either coordinate is written as a void fix, with
                    // status V and empty fields.
                    if (lat != 0 && lon != 0)
                    {
                        line += ",A,";
                        // Decimal degrees are converted to degrees and minutes. For example, 40.5
                        // becomes "40" followed by "30.0000".
                        int p   = (int)lat;
                        lat     -= p;
                        if (lat < 0)
                        {
                            lat *= -1;
                        }
                        lat *= 60;
                        if (p < 0)
                        {
                            line += (p * -1).ToString("00");
                            line += lat.ToString("00.0000", CultureInfo.InvariantCulture);
                            line += ",S,";
                        }
                        else
                        {
                            line += p.ToString("00");
                            line += lat.ToString("00.0000", CultureInfo.InvariantCulture);
                            line += ",N,";
                        }
                        p = (int)lon;
                        lon -= p;
                        if (lon < 0)
                        {
                            lon *= -1;
                        }
                        lon *= 60;
                        // Longitude degrees are written with three digits and latitude degrees
                        // with two, as RMC requires.
                        if (p < 0)
                        {
                            line += (p * -1).ToString("000");
                            line += lon.ToString("00.0000", CultureInfo.InvariantCulture);
                            line += ",W,";
                        }
                        else
                        {
                            line += p.ToString("000");
                            line += lon.ToString("00.0000", CultureInfo.InvariantCulture);
                            line += ",E,";
                        }
                        // Without a speed value for this sample, a fixed 0.1 knots is written.
                        // Without a course value, 0 is written.
                        if (i < (int)dgps.speed.cant)
                        {
                            float speed = dgps.speed.values[i];
                            // km/h is converted to knots, as RMC requires.
                            speed   /= 1.852F;
                            line += speed.ToString("0.00", CultureInfo.InvariantCulture);
                            line += ",";
                        }
                        else
                        {
                            line += "0.1" + ",";
                        }
                        if (i < (int)dgps.cog.cant)
                        {
                            float cog = dgps.cog.values[i];
                            line += cog.ToString("0.00", CultureInfo.InvariantCulture);
                            line += ",";
                        }
                        else
                        {
                            line += "0" + ",";
                        }
                    }
                    else
                    {
                        line += ",V,,,,,,,";
                    }
                    // The RMC date field is filled with a fixed value, followed by the two empty
                    // magnetic-variation fields.
                    line += "151119,,";
                    Encoding encoder = Encoding.GetEncoding(1252);
                    byte[] buf = encoder.GetBytes(line);

                    // The NMEA checksum is the XOR of every byte after '$' up to, but not
                    // including, '*'.
                    byte crc = 0;
                    for (int c = 1; c < buf.Length; c++)
                    {
                        crc = (byte)(crc ^ buf[c]);
                    }
                    // The checksum is written as two uppercase hexadecimal digits, and each
                    // sentence ends with CR LF.
                    line += "*" + crc.ToString("X2") + "\r\n";
                    buf = encoder.GetBytes(line);
                    coord_file.BaseStream.Write(buf, 0, buf.Length);
                    mseconds += add_mseconds;
                    if (mseconds >= 1000)
                    {
                        mseconds -= 1000;
                        seconds++;
                        if (seconds > 59)
                        {
                            seconds = 0;
                            minutes++;
                            if (minutes > 59)
                            {
                                minutes = 0;
                                hour++;
                            }
                        }
                    }
                }
                coord_file.Close();
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// end is exclusive and clamped to the shorter array. An empty or inverted range leaves
        /// dgps unchanged.
        /// </summary>
        public void CicuitFragment(ref gpsData dgps, int start, int end)
        {
            // Validación básica
            if (dgps.latitude.values == null || dgps.longitude.values == null)
                return;

            // Asegurar que los límites están dentro del rango válido
            int maxLength = Math.Min(dgps.latitude.values.Length, dgps.longitude.values.Length);
            // start is clamped to 0 and end to the shorter array. Only latitude and longitude are
            // trimmed, and speed, course and time keep their full length.
            if (start < 0)
                start = 0;
            if (end > maxLength)
                end = maxLength;
            if (end <= start) // Evitar arrays vacíos o con datos incorrectos
                return;

            int newLength = end - start;

            // Crear nuevos arrays con el rango correcto
            float[] newLatitudes = new float[newLength];
            // New arrays are allocated, so the channel arrays shared with _chdata are not
            // modified.
            Array.Copy(dgps.latitude.values, start, newLatitudes, 0, newLength);
            dgps.latitude.values = newLatitudes;
            dgps.latitude.cant = (uint)newLatitudes.Length;

            float[] newLongitudes = new float[newLength];
            Array.Copy(dgps.longitude.values, start, newLongitudes, 0, newLength);
            dgps.longitude.values = newLongitudes;
            dgps.longitude.cant = (uint)newLongitudes.Length;
        }

        /// <summary>
        /// This writes latitude and longitude to circuit_lat.txt and circuit_long.txt in the
        /// current directory, each as one semicolon-separated line in invariant culture. Existing
        /// files are replaced, and a channel with no values gives an empty file.
        /// </summary>
        public void GenerateCircuit(ref gpsData dgps)
        {
            try
            {
                FileInfo fi_lat = new FileInfo("circuit_lat.txt");
                if (fi_lat.Exists)
                {
                    fi_lat.Delete();
                }

                using (StreamWriter writer = new StreamWriter(fi_lat.FullName, false, Encoding.UTF8))
                {
                    if (dgps.latitude.values != null && dgps.latitude.cant > 0)
                    {
                        string line = string.Join(";", dgps.latitude.values.Take((int)dgps.latitude.cant).Select(v => v.ToString(CultureInfo.InvariantCulture)));
                        writer.WriteLine(line);
                    }
                }


                FileInfo fi_long = new FileInfo("circuit_long.txt");
                if (fi_long.Exists)
                {
                    fi_long.Delete();
                }

                using (StreamWriter writer = new StreamWriter(fi_long.FullName, false, Encoding.UTF8))
                {
                    if (dgps.longitude.values != null && dgps.longitude.cant > 0)
                    {
                        string line = string.Join(";", dgps.longitude.values.Take((int)dgps.longitude.cant).Select(v => v.ToString(CultureInfo.InvariantCulture)));
                        writer.WriteLine(line);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// For each track segment, this computes the haversine distance from the reference point
        /// using a 6371000 m radius, and the cross-track and along-track distances to the segment's
        /// great circle. State num goes 0 → 1 within 10 m of the reference, then 1 → 2 on the next
        /// sample, which records a lap start. It returns to 0 once more than 10 m away, so each
        /// pass counts once.
        /// </summary>
        public bool CalculeLaps(ref gpsData dgps, double ref_dir)
        {
            // d_laps holds the sample index where each lap starts, with d_laps[0] = 0, so lap k
            // covers d_laps[k] up to d_laps[k+1]. t_laps holds lap times in seconds, and mint
            // holds the GPS-time value at each boundary.
            int         n_laps      = 0;
            uint[]      d_laps      = new uint[1];
            double[]    t_laps      = new double[0];

            double[]    mint        = new double[0];

            dgps.laps               = null;
            try
            {
                int num             = 0;
                // min is the closest along-track distance seen in the current pass, and it starts
                // at the 10 m gate.
                double min          = 10;
                double distancia_minpre  = 0;
                double thetaprev        = 0;
                double thetaprecur      = 0;
                d_laps[0]           = 0;
                double sum          = 0;

                // Degrees are converted to radians for the spherical formulas.
                double latitudeRefConvert = dgps.latitude_ref * Math.PI / 180;
                double longitudeRefConvert = dgps.longitude_ref * Math.PI / 180;

                // The loop starts at 1, because every step uses the previous point as the start of
                // a segment.
                for (uint i = 1; i < dgps.latitude.cant; i++)
                {
                    double lat1Convert = dgps.latitude.values[i - 1] * Math.PI / 180;
                    double long1Convert = dgps.longitude.values[i - 1] * Math.PI / 180;
                    double lat2Convert = dgps.latitude.values[i] * Math.PI / 180;
                    double long2Convert = dgps.longitude.values[i] * Math.PI / 180;

                    double dLat1 = latitudeRefConvert - lat1Convert;
                    double dLong1 = longitudeRefConvert - long1Convert;
                    double dLat2 = lat2Convert - lat1Convert;
                    double dLong2 = long2Convert - long1Convert;
                    double a1 = Math.Pow(Math.Sin((dLat2) / 2), 2) + Math.Cos(lat1Convert) * Math.Cos(lat2Convert) * Math.Pow(Math.Sin(dLong2 / 2), 2);
                    double c1 = 2 * Math.Atan2(Math.Sqrt(a1), Math.Sqrt(1 - a1));

                    // a2 and c2 give the angular distance from the previous point to the
                    // reference, and dist1_t is that distance in metres.
                    double a2 = Math.Pow(Math.Sin((dLat1) / 2), 2) + Math.Cos(lat1Convert) * Math.Cos(latitudeRefConvert) * Math.Pow(Math.Sin(dLong1 / 2), 2);
                    double c2 = 2 * Math.Atan2(Math.Sqrt(a2), Math.Sqrt(1 - a2));


                    double dist1_t = (6371000 * c2);
                    if (dist1_t < 0)
                    {
                        dist1_t *= -1;
                    }

                    // theta1 is the initial bearing of the segment, and theta2 is the bearing from
                    // the previous point to the reference.
                    double theta1 = Math.Atan2(Math.Sin(long2Convert - long1Convert) * Math.Cos(lat2Convert), Math.Cos(lat1Convert) * Math.Sin(lat2Convert) - Math.Sin(lat1Convert) * Math.Cos(lat2Convert) * Math.Cos(long2Convert - long1Convert));
                    double theta2 = Math.Atan2(Math.Sin(longitudeRefConvert - long1Convert) * Math.Cos(latitudeRefConvert), Math.Cos(lat1Convert) * Math.Sin(latitudeRefConvert) - Math.Sin(lat1Convert) * Math.Cos(latitudeRefConvert) * Math.Cos(longitudeRefConvert - long1Convert));

                    // c3 is the angular cross-track distance from the reference to the segment's
                    // great circle. Its sign shows which side the reference lies on, and dist2 is
                    // its size.
                    double c3 = Math.Asin(Math.Sin(c2) * Math.Sin(theta2 - theta1));
                    double dist3 = 6371000 * c3;
                    double dist2 = dist3;
                    if (dist2 < 0)
                    {
                        dist2 *= -1;
                    }

                    // c4 is the along-track distance from the previous point to the closest point
                    // of the great circle.
                    double c4 = Math.Acos(Math.Cos(c2) / Math.Cos(c3));
                    double distLap = 6371000 * c4;
                    double dist4 = distLap;
                    if (dist4 < 0)
                    {
                        dist4 *= -1;
                    }
                    // A point counts as near the reference while it lies within 10 m and its
                    // along-track distance is lower than the best so far. num < 2 stops a pass
                    // that already recorded a boundary from starting again.
                    if (dist1_t < 10 && dist4 < min && num < 2)
                    {
                        num = 1;
                        min = distLap;
                        sum = 0;
                    }
                    else if (num == 1)
                    {
                        min = 10;
                        num = 2;
                        n_laps++;
                        Array.Resize(ref d_laps, n_laps + 1);
                        d_laps[n_laps] = i;
                        Array.Resize(ref t_laps, n_laps);
                        
                        // Each sample is counted as 0.1 s of lap time.
                        sum += (d_laps[n_laps] - d_laps[n_laps-1]) * 0.1;
                        t_laps[n_laps - 1] = sum;
                        Array.Resize(ref mint, n_laps);
                        // This reads the GPS-time channel at one tenth of the sample index.
                        if (dgps.time.values != null)
                        {
                            mint[n_laps - 1] = dgps.time.values[i / 10];
                        }
                        sum = 0;
                    }
                    else if (num == 2 && distLap > 10)
                    {
                        num = 0;
                    }
                    distancia_minpre = dist3;
                    thetaprev = distLap;
                    thetaprecur = theta2;
                }
                // The last lap always runs to the end of the track, even when no crossing was
                // found.
                n_laps++;

                Array.Resize(ref d_laps, n_laps + 1);
                d_laps[n_laps] = dgps.latitude.cant;

                Array.Resize(ref t_laps, n_laps);
                // The closing lap's time is its sample count times 0.1 s, plus any carried sum.
                sum += (d_laps[n_laps] - d_laps[n_laps - 1]) * 0.1;
                t_laps[n_laps - 1] = sum;
                dgps.laps = new gpsLap[n_laps];

                double[] tlap2 = new double[t_laps.Length];

                for (int laps = 0; laps < n_laps; laps++)
                {
                    double m = t_laps[laps];
                    // The lap time is packed as minutes·100 + seconds. For example, 95 s becomes
                    // 135.
                    tlap2[laps] = (int)(m / 60) * 100 + (m % 60);
                    // tam is the number of samples in the lap, and each lap's latitude and
                    // longitude are copied into new arrays.
                    uint tam = d_laps[laps + 1] - d_laps[laps];
                    dgps.laps[laps].latitude    = new float[tam];
                    dgps.laps[laps].longitude   = new float[tam];
                    dgps.laps[laps].speed       = new float[tam];

                    Array.Copy(dgps.latitude.values, (int)d_laps[laps], dgps.laps[laps].latitude, 0, (int)tam);
                    Array.Copy(dgps.longitude.values, (int)d_laps[laps], dgps.laps[laps].longitude, 0, (int)tam);
                }
            }
            catch
            {
                dgps.laps = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// This uses an equirectangular distance to the reference point. The gate is 10 m whatever
        /// ref_dir holds. Samples at exactly 0,0 are skipped as having no fix.
        /// </summary>
        public bool CalculeLaps4(ref gpsData dgps, double ref_dir)
        {
            // This has the same boundary and state layout as CalculeLaps, but it starts at sample
            // 0 and measures each point only against the reference.
            int n_laps      = 0;
            uint[] d_laps   = new uint[1];
            double[] t_laps = new double[0];
            dgps.laps       = null;

            // Pasamos el nuevo valor a metros
            ref_dir = 10;

            try
            {
                int n = 0;
                double d_min = 10000;
                d_laps[0]       = 0;

                double sum      = 0;

                double latitudeRefConvert = dgps.latitude_ref * Math.PI / 180;
                double longitudeRefConvert = dgps.longitude_ref * Math.PI / 180;

                // Every sample in latitude.cant is visited, so longitude and course values must be
                // at least as long, or the catch returns false.
                for (uint i = 0; i < dgps.latitude.cant; i++)
                {
                    double lat1Convert  = (dgps.latitude.values[i]) * Math.PI / 180;
                    double long1Convert = (dgps.longitude.values[i]) * Math.PI / 180;

                    // Difference in latitude and longitude
                    double dLat     = lat1Convert - latitudeRefConvert;
                    double dLon     = long1Convert - longitudeRefConvert;

                    // Solo si hay distancia de GPS
                    if (lat1Convert != 0 || long1Convert != 0)
                    {
                        // Equirectangular approximation
                        double dLonCos  = dLon * Math.Cos((latitudeRefConvert + lat1Convert) / 2);
                        // The result is an angle in radians, which is multiplied by the Earth
                        // radius below. For example, 0.00001° of latitude is about 1.11 m.
                        double a    = dLat * dLat + dLonCos * dLonCos;

                        // Distance in meters
                        double c        = (Math.Sqrt(a) * 6371000);

                        // Bearing in degrees
                        double bearing  = (dgps.cog.values[i]);

                        double fre      = 0;
                        double dist = c;

                        // Off the axes, the distance to the line through the reference along the
                        // course heading is used, scaled by 0.9. It is never allowed to exceed the
                        // direct distance c.
                        if (bearing % 90 != 0)
                        {
                            // This builds the line through the reference with slope tan(bearing)
                            // in latitude and longitude radians. fre is the signed perpendicular
                            // distance of the point from that line.
                            double t1       = Math.Tan(bearing * Math.PI / 180);
                            double t2       = longitudeRefConvert - t1 * latitudeRefConvert;
                            fre             = t1 * lat1Convert - long1Convert + t2;
                            fre             /= Math.Sqrt(t1 * t1 + 1);
                            dist            = (Math.Abs(fre) * 6371000) * 0.9;
                        }
                        else
                        {
                            dist            = c;
                        }

                        if (c < dist)
                        {
                            dist = c;
                        }


                        // A point inside the 10 m gate and closer than any before it starts or
                        // continues the near state, and it clears any time carried over.
                        if (c < ref_dir && dist < d_min && n < 2)
                        {
                            n = 1;
                            d_min = dist;
                            sum = 0;
                        }
                        else if (n == 1)
                        {
                            d_min = 10000;
                            n = 2;
                            n_laps++;

                            Array.Resize(ref d_laps, n_laps + 1);
                            d_laps[n_laps] = i;

                            Array.Resize(ref t_laps, n_laps);
                            sum += (d_laps[n_laps] - d_laps[n_laps - 1]) * 0.1;
                            t_laps[n_laps - 1] = sum;

                            sum = 0;
                        }
                        else if (n == 2 && c > ref_dir)
                        {
                            n = 0;
                        }
                    }
                }
                // The closing lap always runs to latitude.cant, even when no boundary was found.
                n_laps++;

                Array.Resize(ref d_laps, n_laps + 1);
                d_laps[n_laps] = dgps.latitude.cant;

                Array.Resize(ref t_laps, n_laps);
                sum += (d_laps[n_laps] - d_laps[n_laps - 1]) * 0.1;
                t_laps[n_laps - 1] = sum;
                dgps.laps = new gpsLap[n_laps];

                for (int laps = 0; laps < n_laps; laps++)
                {
                    uint tam = d_laps[laps + 1] - d_laps[laps];
                    dgps.laps[laps].latitude = new float[tam];
                    dgps.laps[laps].longitude = new float[tam];
                    dgps.laps[laps].speed = new float[tam];

                    Array.Copy(dgps.latitude.values, (int)d_laps[laps], dgps.laps[laps].latitude, 0, (int)tam);
                    Array.Copy(dgps.longitude.values, (int)d_laps[laps], dgps.laps[laps].longitude, 0, (int)tam);
                }
            }
            catch
            {
                dgps.laps = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// This works directly in degrees, using each segment's distance to the reference point.
        /// The ref_dir argument is always replaced by the fixed threshold below.
        /// </summary>
        public bool CalculeLaps3(ref gpsData dgps, double ref_dir)
        {
            // This has the same boundary and state layout as the other variants, but the distances
            // are in degrees, not metres.
            int n_laps = 0;
            uint[] d_laps = new uint[1];
            double[] t_laps = new double[0];
            dgps.laps = null;
            ref_dir = 0.0015696123057604772;
            // Comparing squared distances with this value avoids square roots in the gate test
            // below.
            double refdirsquared = Math.Pow(0.0015696123057604772, 2);
            try
            {
                int n = 0;
                double d_min = 10000;
                d_laps[0] = 0;
                double sum = 0;

                for (uint i = 1; i < dgps.latitude.cant; i++)
                {
                    // This is the segment from the previous point to the current one, in degrees.
                    double deltaLat = dgps.latitude.values[i] - dgps.latitude.values[i - 1];
                    double deltaLon = dgps.longitude.values[i] - dgps.longitude.values[i - 1];
                    double refdeltaLat = dgps.latitude_ref - dgps.latitude.values[i - 1];
                    double refdeltaLon = dgps.longitude_ref - dgps.longitude.values[i - 1];

                    // Segments of zero length are skipped, because module would be 0 in the
                    // division below.
                    if (deltaLat != 0 || deltaLon != 0)
                    {
                        double module = Math.Sqrt(deltaLat * deltaLat + deltaLon * deltaLon);
                        // This is the perpendicular distance from the reference to the line
                        // through the segment: the size of the cross product divided by the
                        // segment length.
                        double distance = Math.Abs(deltaLat * refdeltaLon - deltaLon * refdeltaLat) / module;
                        double distancesquared = distance * distance;
                        double refdpCORR = dgps.longitude.values[i - 1] - dgps.longitude_ref;
                        double refdtCORR = dgps.latitude.values[i - 1] - dgps.latitude_ref;
                        double refdistCORR = refdpCORR * refdpCORR + refdtCORR * refdtCORR;

                        double dpCORR = dgps.longitude.values[i] - dgps.longitude_ref;
                        double dtCORR = dgps.latitude.values[i] - dgps.latitude_ref;
                        double distCORR = dpCORR * dpCORR + dtCORR * dtCORR;
                        // By Pythagoras, refdist is the distance along the line from the previous
                        // point to the foot of the perpendicular, and dist is the same for the
                        // current point.
                        double refdist = Math.Sqrt(refdistCORR - distancesquared);
                        double dist = Math.Sqrt(distCORR - distancesquared);


                        // A lap crossing needs the line to pass within the threshold and at least
                        // one end of the segment to lie inside the threshold circle.
                        if (distance < ref_dir && distance < d_min && n < 2)
                        {
                            if (refdistCORR < refdirsquared || distCORR < refdirsquared)
                            {
                                n = 1;
                                d_min = distance;
                                // The part of the segment before the reference point is kept as a
                                // fraction of 0.1 s to start the next lap time.
                                sum = 0.1 * (refdist / module);
                                // continue skips the boundary test, so the boundary is recorded at
                                // a later segment that no longer satisfies the near test.
                                continue;
                            }
                        }
                        // The lap time is the carried fraction plus the sample count times 0.1 s.
                        if (n == 1)
                        {
                            n = 2;
                            n_laps++;

                            Array.Resize(ref d_laps, n_laps + 1);
                            d_laps[n_laps] = i;

                            Array.Resize(ref t_laps, n_laps);
                            sum += (d_laps[n_laps] - d_laps[n_laps - 1]) * 0.1;
                            t_laps[n_laps - 1] = sum;
                        }
                        else if (n == 2 && distance > ref_dir)
                        {
                            n = 0;
                        }
                    }
                }
                n_laps++;

                Array.Resize(ref d_laps, n_laps + 1);
                d_laps[n_laps] = dgps.latitude.cant;

                Array.Resize(ref t_laps, n_laps);
                t_laps[n_laps - 1] = sum;



                dgps.laps = new gpsLap[n_laps];

                for (int laps = 0; laps < n_laps; laps++)
                {
                    uint tam = d_laps[laps + 1] - d_laps[laps];
                    dgps.laps[laps].latitude = new float[tam];
                    dgps.laps[laps].longitude = new float[tam];
                    dgps.laps[laps].speed = new float[tam];

                    Array.Copy(dgps.latitude.values, (int)d_laps[laps], dgps.laps[laps].latitude, 0, (int)tam);
                    Array.Copy(dgps.longitude.values, (int)d_laps[laps], dgps.laps[laps].longitude, 0, (int)tam);
                }
            }
            catch
            {
                dgps.laps = null;
                return false;
            }

            return true;
        }
        /// <summary>
        /// This gates on the sum of absolute degree differences from the reference. A lap boundary
        /// is recorded at the first sample after the minimum inside the gate, or on leaving the
        /// gate while the state is still 1.
        /// </summary>
        public bool CalculeLaps(ref gpsData dgps, float ref_lat, float ref_long, float ref_dir)
        {
            // No lap times are computed here. Only the sample index of each boundary is recorded,
            // and d_laps[0] = 0 starts the first lap.
            int     n_laps  = 0;
            uint[]  d_laps  = new uint[1];            
            dgps.laps   = null;
            
            try
            {
                int     num     = 0;
                double  min     = 10000;
                d_laps[0]       = 0;

                for (uint i = 0; i < dgps.latitude.cant; i++)
                {
                    double derifavlat   = dgps.latitude.values[i] - ref_lat;
                    double derifavlong  = dgps.longitude.values[i] - ref_long;
                    if (derifavlat < 0)
                    {
                        derifavlat *= -1;
                    }
                    if (derifavlong < 0)
                    {
                        derifavlong *= -1;
                    }
                    // The distance used is the sum of the absolute latitude and longitude
                    // differences in degrees. ref_dir is compared with it directly, in the same
                    // units.
                    double derifavsum   = derifavlat + derifavlong;
                    if (derifavsum < ref_dir)
                    {
                        // Each new minimum inside the gate sets the state to 1. This can happen
                        // again after a boundary, so one pass can record more than one boundary.
                        if (derifavsum < min)
                        {
                            min = derifavsum;
                            num = 1;
                        }
                        else if (num == 1)
                        {
                            n_laps++;
                            num = 2;
                            
                            Array.Resize(ref d_laps, n_laps + 1);
                            d_laps[n_laps] = i;
                        }
                    }
                    else
                    {
                        // Leaving the gate while still at state 1 records the exit index as the
                        // boundary.
                        if (num == 1)
                        {
                            n_laps++;
                            Array.Resize(ref d_laps, n_laps + 1);
                            d_laps[n_laps] = i;
                        }
                        // Leaving the gate always resets the minimum and the state, so the next
                        // pass starts fresh.
                        min = 10000;
                        num = 0;
                    }
                }
                // The closing lap always runs to latitude.cant.
                n_laps++;
                Array.Resize(ref d_laps, n_laps + 1);
                d_laps[n_laps] = dgps.latitude.cant;
                dgps.laps = new gpsLap[n_laps];

                for (int laps = 0; laps < n_laps; laps++)
                {
                    uint tam                    = d_laps[laps + 1] - d_laps[laps];
                    dgps.laps[laps].latitude    = new float[tam];
                    dgps.laps[laps].longitude   = new float[tam];
                    dgps.laps[laps].speed       = new float[tam];

                    Array.Copy(dgps.latitude.values, (int)d_laps[laps], dgps.laps[laps].latitude, 0, (int)tam);
                    Array.Copy(dgps.longitude.values, (int)d_laps[laps], dgps.laps[laps].longitude, 0, (int)tam);
                }
            }
            catch
            {
                dgps.laps = null;
                return false;
            }
            
            return true;
        }

    }
}
