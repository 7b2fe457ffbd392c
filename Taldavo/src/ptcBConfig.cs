/*
 * Collects the named values the configuration code works with: type tag strings and one-letter
 * family prefixes for channels, group and sub-group numbers, slot counts and offsets for each
 * channel type's settings, fixed channel IDs, and the codes, list positions and bit masks used
 * inside individual settings, followed by the instance fields. For CAN, OBD, events, paddle
 * shifter, Motor Driver and dash, the offsets and counts lay out one flat run of settings slots
 * per channel type, each block starting where the previous one ends. The per-type total is the sum
 * of its block counts. Constants ending in _IDX give the 0-based position that matches a stored
 * code, which can differ from the code itself, and byte-typed sums are checked at compile time to
 * fit in 0 to 255.
 */
using System;

namespace Taldavo
{
    public partial class ptcBConfig : System.ICloneable
    {
        #region .- Tipos y constantes

        public const byte CANT_CONFIG_CAMPOS = 5;           // Cantidad de campos que se reservan para configurar por canal

        // Tipos de Datos SLC
        public const string   TYPE_CH_MIXER_IN = "MIXER_IN";        // Mixer de entrada
        /// <summary>
        /// The stored tag strings do not always echo the constant names (IONOFF for logic inputs,
        /// PERIPHER, ERRORES, OBD2, CHALARM), so comparisons should go through these constants
        /// rather than through text built from the names.
        /// </summary>
        public const string   TYPE_CH_COUNT = "COUNT";              // Canales de conteo y pulsos de entrada
        public const string   TYPE_CH_LOGIC_IN = "IONOFF";          // Canales logicos de entrada
        public const string   TYPE_CH_LOGICOS = "LOGICOS";          // Canales logicos de salida
        public const string   TYPE_CH_PWM = "PWM";                  // Canales PWM de salida
        public const string   TYPE_CH_RS232 = "RS232";              // Interface RS232
        public const string   TYPE_CH_CAN = "CAN";                  // Interface de CAN
        public const string   TYPE_CH_OBD = "OBD2";                 // Interface OBD
        public const string   TYPE_CH_MONITOR = "MONITOR";          // Parámetros de la placa
        public const string   TYPE_CH_PERIPHERICAL = "PERIPHER";    // Canales de periféricos
        public const string   TYPE_CH_EVENTOS = "EVENTOS";          // Eventos calculados
        public const string   TYPE_CH_DATE = "DATE";                // Fecha y hora
        public const string   TYPE_CH_SPECIAL = "SPECIAL";          // Especiales
        public const string   TYPE_CH_ALARM = "CHALARM";            // Alarmas
        public const string   TYPE_CH_ERRORS = "ERRORES";           // Detección de errores de canales
        public const string   TYPE_CH_SYSTEM = "SYSTEM";            // Sistema
        public const string   TYPE_CH_PSHIFT = "PSHIFT";            // Paddle Shifter
        public const string   TYPE_CH_MDRIVER = "MDRIVER";          // Motor Drive
        public const string   TYPE_CH_DASH = "DASH";                // Dash
        public const string   TYPE_CH_CALIB = "CALIB";              // Calibración
        public const string   TYPE_CH_MODULE = "MODULE";            // Módulos

        /// <summary>
        /// Top-level group numbers run 0 to 4 (inputs, outputs, communication, own channels,
        /// modules), and each group's sub-indices restart at 0, so a setting is located by the
        /// pair; for example CAN is group 2, sub-index 1. CONFIG_ENTRADAS and
        /// CONFIG_ENTRADAS_MIX_IN are both 0 but belong to different levels.
        /// </summary>
        public const byte CONFIG_ENTRADAS = 0;
        public const byte CONFIG_ENTRADAS_MIX_IN = 0;
        public const byte CONFIG_ENTRADAS_PULSE = 1;
        public const byte CONFIG_ENTRADAS_LOGIC = 2;
        public const byte CONFIG_SALIDAS = 1;
        public const byte CONFIG_SALIDAS_LOG = 0;
        public const byte CONFIG_SALIDAS_PWM = 1;
        public const byte CONFIG_COMUNICACION = 2;
        public const byte CONFIG_COMUNICACION_RS232 = 0;
        public const byte CONFIG_COMUNICACION_CAN = 1;
        public const byte CONFIG_COMUNICACION_OBD2= 2;
        /// <summary>
        /// Own-channel sub-indices 0 to 11 follow the same order as the type tags from MONITOR to
        /// CALIB above, e.g. PSHIFT is the ninth tag and has sub-index 8.
        /// </summary>
        public const byte CONFIG_PROPIOS = 3;
        public const byte CONFIG_PROPIOS_MON = 0;
        public const byte CONFIG_PROPIOS_PER = 1;
        public const byte CONFIG_PROPIOS_EVT = 2;
        public const byte CONFIG_PROPIOS_DATE = 3;
        public const byte CONFIG_PROPIOS_SPE = 4;
        public const byte CONFIG_PROPIOS_ALARM  = 5;
        public const byte CONFIG_PROPIOS_ERR = 6;
        public const byte CONFIG_PROPIOS_SYS = 7;
        public const byte CONFIG_PROPIOS_PSHIFT = 8;
        public const byte CONFIG_PROPIOS_MDRIVER = 9;
        public const byte CONFIG_PROPIOS_DASH = 10;
        public const byte CONFIG_PROPIOS_CALIB = 11;
        /// <summary>
        /// The module group has a single sub-index, 0.
        /// </summary>
        public const byte CONFIG_MODULOS = 4;
        public const byte CONFIG_MODULOS_MODULO = 0;

        /// <summary>
        /// One-letter prefixes per channel family; every ID_CH_ string further down is such a
        /// letter plus two digits, e.g. D00 under CHAR_ID_CH_DATE. All letters in this list are
        /// distinct, so the first character alone picks the family.
        /// </summary>
        public const char CHAR_ID_CH_IN_MINX = 'A';
        public const char CHAR_ID_CH_IN_DIG = 'N';
        public const char CHAR_ID_CH_IN_LOG = 'I';
        public const char CHAR_ID_CH_OUT_LOG = 'L';
        public const char CHAR_ID_CH_OUT_PULSE = 'O';
        public const char CHAR_ID_CH_RS232 = 'R';
        public const char CHAR_ID_CH_CAN = 'C';
        public const char CHAR_ID_CH_OBD	= 'B';
        public const char CHAR_ID_CH_MONITOR = 'M';
        public const char CHAR_ID_CH_PER = 'P';
        public const char CHAR_ID_CH_EVENT = 'E';
        public const char CHAR_ID_CH_DATE = 'D';
        public const char CHAR_ID_CH_SPECIAL = 'S';
        public const char CHAR_ID_CH_ALARM = 'K';
        /// <summary>
        /// 'H' is the prefix of the error-detection family tagged ERRORES, and it is the letter
        /// used by ID_CH_BT_CYCLES and ID_CH_BT_TIME below.
        /// </summary>
        public const char CHAR_ID_CH_DIAG = 'H';
        public const char CHAR_ID_CH_SYSTEM = 'Y';
        public const char CHAR_ID_CH_PSHIFT = 'F';
        public const char CHAR_ID_CH_MDRIVER = 'T';
        public const char CHAR_ID_CH_DASH = 'U';
        public const char CHAR_ID_CH_CALIB = 'Q';
        public const char CHAR_ID_CH_MODULE = 'X';

        // Config - Canal CAN
        public const byte CONFIG_OFF_CAN_MASTER = 0;                // Offset del config del canal maestro CAN
        /// <summary>
        /// The RX/TX half starts at 1, the same slot as CONFIG_OFF_CAN_SUBID, and the RX half
        /// starts 8 slots later at 9, so together they fill the 16 sub-ID slots 1 to 16.
        /// </summary>
        public const byte CONFIG_OFF_CAN_SUBID = 1;                 // Offset del config del Sub ID CAN
        public const byte CONFIG_OFF_CAN_SUBID_RXTX = 1;            // Offset de la parte de RX/TX
        public const byte CONFIG_OFF_CAN_SUBID_RX = 1 + 8;          // Offset de la parte RX
        /// <summary>
        /// 1 + 2 * 8 = 17: the master slot plus both 8-slot sub-ID halves; with 58 ID slots the CAN
        /// layout ends at index 74.
        /// </summary>
        public const byte CONFIG_OFF_CAN_CH_ID = 1 + 2 * 8;         // Offset del config del canal ID CAN

        // Config - Canal OBD
        public const byte CONFIG_OFF_OBD_MASTER = 0;                // Offset del config del canal maestro OBD
        /// <summary>
        /// OBD sub-channels follow the single master slot at 0 and run from 1 to 29.
        /// </summary>
        public const byte CONFIG_OFF_OBD_SUBCH = 1;                 // Offset del config de los canal OBD

        #region .- Event´s offsets
        // Config - Canal EVENTOS
        public const byte CONFIG_OFF_EVT_SCORING =                   0;                            // Offset del configurador de Scoring
        /// <summary>
        /// Derived from the scoring offset, so the 8 band slots sit at 1 to 8; the time block below
        /// is written as the literal 9, which equals 1 + 8.
        /// </summary>
        public const byte CONFIG_OFF_EVT_SCOR_BAND =                CONFIG_OFF_EVT_SCORING + 1;     // Offset de las bandas de Scoring

        /// <summary>
        /// Time slots 9 to 12 (count 4); the calendar block follows at 13 = 9 + 4.
        /// </summary>
        public const byte CONFIG_OFF_EVT_TIME =                     9;      // Offset del configurador de Eventos de Tiempo
        /// <summary>
        /// Calendar slots 13 to 16 (count 4); the reserved block follows at 17 = 13 + 4.
        /// </summary>
        public const byte CONFIG_OFF_EVT_CALENDAR =                 13;      // Offset del configurador de Eventos de Calendario

        /// <summary>
        /// Reserved slots 17 to 24 (count 8); the public block follows at 25 = 17 + 8.
        /// </summary>
        public const byte CONFIG_OFF_EVT_RSV =                      17;     // Offset del configurador de Eventos Reservados
        /// <summary>
        /// Public slots 25 to 34 (count 10), ending at the last of the 35 event slots counted by
        /// CONFIG_CANT_EVTS. These offsets from 9 on are literals, so they must be shifted by hand
        /// if an earlier block count changes.
        /// </summary>
        public const byte CONFIG_OFF_EVT_PUBLIC =                   25;     // Offset del configurador de Eventos Publicos
        #endregion
        #region .- Sistem´s offsets
        // Config - Canal Sistema
        public const byte CONFIG_OFF_SYS_GEAR = 0;                  // Offset del configurador de cambios
        /// <summary>
        /// Each system setting takes one slot, 0 to 4, the same numbers as the SYS_TYPE_ constants
        /// and the Y00 to Y04 IDs further down.
        /// </summary>
        public const byte CONFIG_OFF_SYS_RPM_LIMIT = 1;             // Offset de la configuración del Limitador de RPM
        public const byte CONFIG_OFF_SYS_LAP_TIME_REF = 2;          // Offset de la configuración del LapTime de Referencia
        public const byte CONFIG_OFF_SYS_LAP_TIME_DIF = 3;          // Offset de la configuración de la diferencia de LapTime
        public const byte CONFIG_OFF_SYS_LAMBDA = 4;                // Offset de la configuración de Lambda
        #endregion
        #region .- Paddle Shifter´s offsets
        // Proteccion Shifter
        public const byte CONFIG_OFF_SHF_MASTER = 0;                // Offset del Master de la proteccion
        /// <summary>
        /// Shift slots 1 to 4 and valve slots 5 to 8 (counts 4 and 4), so master, shifts and valves
        /// fill the 9 slots given by CONFIG_CANT_PSHFS.
        /// </summary>
        public const byte CONFIG_OFF_SHF_SHIFTS = 1;                // Offset de los cambios de la proteccion
        public const byte CONFIG_OFF_SHF_VALVES = 5;                // Offset de las válvulas de la proteccion
        #endregion
        #region .- Motor Driver´s offsets
        // Offsets MotorDriver
        public const byte CONFIG_OFF_MDRV_CTRL      = 0;    // Offset del canal maestro MotorDriver

        /// <summary>
        /// Starts at 1 because the control block has one slot; each later offset adds the previous
        /// block's count, which C# allows even though those counts are declared further down.
        /// Traced: STATE 1, GEN 1 + 2 = 3, MAN 3 + 5 = 8, SIM 8 + 5 = 13, SOURCE 13 + 5 = 18, and
        /// the 5 source slots end at 22.
        /// </summary>
        public const byte CONFIG_OFF_MDRV_STATE     = 1;    // Offset de los eventos
        public const byte CONFIG_OFF_MDRV_GEN       = CONFIG_OFF_MDRV_STATE     + CONFIG_CANT_MDRV_STATE;
        public const byte CONFIG_OFF_MDRV_MAN       = CONFIG_OFF_MDRV_GEN       + CONFIG_CANT_MDRV_GEN;
        public const byte CONFIG_OFF_MDRV_SIM       = CONFIG_OFF_MDRV_MAN       + CONFIG_CANT_MDRV_MAN;
        public const byte CONFIG_OFF_MDRV_SOURCE    = CONFIG_OFF_MDRV_SIM       + CONFIG_CANT_MDRV_SIM;
        #endregion
        #region .- Dash´s offsets
        // Offsets Dash
        public const byte CONFIG_OFF_DSH_MASTER = 0;                    // Offset del canal maestro DASH
        /// <summary>
        /// Tachometer and time difference take one slot each, at 1 and 2.
        /// </summary>
        public const byte CONFIG_OFF_DSH_TACO = 1;                      // Offset del configurador del tacómetro
        public const byte CONFIG_OFF_DSH_TIME_DIF = 2;                  // Offset del configurador de la diferencia de tiempo
        /// <summary>
        /// Generic slots run from 3 to 29 (27 = 9 * 3).
        /// </summary>
        public const byte CONFIG_OFF_DSH_GENERIC = 3;                   // Offset del configurador de genéricos
        /// <summary>
        /// The literal 30 equals 3 + 27, the end of the generic block; screen slots are 30 to 33,
        /// and this value must be moved by hand if an earlier dash count changes.
        /// </summary>
        public const byte CONFIG_OFF_DSH_SCREEN                     = 30; // Offset del configurador de Screen Events
        #endregion

        public const byte CONFIG_CANT_CAN_MASTER = 1;               // Cantidad de configuraciones del canal maestro CAN
        /// <summary>
        /// 16 = 8 RX/TX slots plus 8 RX slots, matching the two sub-ID offsets 1 and 9.
        /// </summary>
        public const byte CONFIG_CANT_CAN_SUBID = 16;               // Cantidad de configuraciones de los canal CAN
        public const byte CONFIG_CANT_CAN_SUBID_RXTX = 8;           // Cantidad de configuraciones de los canal CAN de RX/TX
        public const byte CONFIG_CANT_CAN_SUBID_RX = 8;             // Cantidad de configuraciones de los canal CAN de RX
        /// <summary>
        /// The 58 ID slots occupy indices 17 to 74.
        /// </summary>
        public const byte CONFIG_CANT_CAN_CH_ID = 58;               // Cantidad de configuraciones de los ID's
        /// <summary>
        /// 1 + 16 + 58 = 75. Adding byte constants gives an int constant expression, which compiles
        /// into a byte constant only while the sum stays at or below 255.
        /// </summary>
        public const byte CONFIG_CANT_CANS = CONFIG_CANT_CAN_MASTER + CONFIG_CANT_CAN_SUBID + CONFIG_CANT_CAN_CH_ID; // Cantidad de configuraciones del canal CAN

        public const byte CONFIG_CANT_OBD_MASTER = 1;               // Cantidad de configuraciones del canal maestro OBD
        /// <summary>
        /// 1 * 29 = 29 sub-channel slots.
        /// </summary>
        public const byte CONFIG_CANT_OBD_SUBCH = 1 * 29;                // Cantidad de configuraciones de los canal OBD
        /// <summary>
        /// 1 + 29 = 30 slots, indices 0 to 29.
        /// </summary>
        public const byte CONFIG_CANT_OBDS = CONFIG_CANT_OBD_MASTER + CONFIG_CANT_OBD_SUBCH; // Cantidad de configuraciones del canal OBD

        public const byte CONFIG_CANT_EVT_SCORING   =   1;  // Cantidad de configuraciones del canal Scoring
        public const byte CONFIG_CANT_EVT_SCOR_BAND =   8;  // Cantidad de configuraciones de las bandas de Scoring

        public const byte CONFIG_CANT_EVT_TIME = 4;                // Cantidad de configuraciones de tiempo
        public const byte CONFIG_CANT_EVT_CALENDAR = 4;                // Cantidad de configuraciones del calendario

        public const byte CONFIG_CANT_EVT_RESERV = 8;                // Cantidad de configuraciones de eventos reservados
        public const byte CONFIG_CANT_EVT_PUBLIC = 10;                // Cantidad de configuraciones de eventos públicos

        /// <summary>
        /// 1 + 8 + 4 + 4 + 8 + 10 = 35, matching the end of the public block at 25 + 10.
        /// </summary>
        public const byte CONFIG_CANT_EVTS = CONFIG_CANT_EVT_SCORING + CONFIG_CANT_EVT_SCOR_BAND +
            CONFIG_CANT_EVT_TIME + CONFIG_CANT_EVT_CALENDAR +
            CONFIG_CANT_EVT_RESERV + CONFIG_CANT_EVT_PUBLIC;         // Cantidad de configuraciones del evento
        /// <summary>
        /// 4 * 3 = 12 mixer-input settings.
        /// </summary>
        public const byte CONFIG_CANT_MIX_IN = 4 * 3;               // Cantidad de configuraciones del mixer de entrada

        /// <summary>
        /// 20 = 12 mixer-input error settings plus 8 general ones.
        /// </summary>
        public const byte CONFIG_CANT_DIAG = 20;                    // Cantidad de configuraciones del canal de errores
        public const byte CONFIG_CANT_DIAG_MIN_IN = 4 * 3;                    // Cantidad de configuraciones de errores del mixer de entrada
        public const byte CONFIG_CANT_DIAG_GRAL = 4 * 2;                    // Cantidad de configuraciones generales de errores
        /// <summary>
        /// General error settings start right after the 12 mixer-input ones, at 12, and end at 19,
        /// the last of the 20 in CONFIG_CANT_DIAG.
        /// </summary>
        public const byte CONFIG_OFF_DIAG_GRAL = CONFIG_CANT_DIAG_MIN_IN;                    // Offset de las configuraciones generales de errores
        public const byte CONFIG_CANT_LOGIC_IN = 4;                 // Cantidad de configuraciones de la lógica de entrada

        public const byte CONFIG_CANT_PSHF_MASTER = 1;              // Cantidad de configuraciones de la proteccion Shifter
        public const byte CONFIG_CANT_PSHF_SHIFTS = 4;              // Cantidad de configuraciones de la proteccion Shifter
        public const byte CONFIG_CANT_PSHF_VALVES = 4;              // Cantidad de configuraciones de la proteccion Shifter
        /// <summary>
        /// The literal 9 equals 1 + 4 + 4 from the three counts above; it does not follow them if
        /// they change.
        /// </summary>
        public const byte CONFIG_CANT_PSHFS = 9;

        public const byte CONFIG_CANT_MDRV_CTRL = 1;
        public const byte CONFIG_CANT_MDRV_STATE = 2;
        public const byte CONFIG_CANT_MDRV_GEN = 5;
        /// <summary>
        /// 2 + 3 = 5 manual slots, indices 8 to 12.
        /// </summary>
        public const byte CONFIG_CANT_MDRV_MAN = 2 + 3;
        public const byte CONFIG_CANT_MDRV_SIM = 5;
        public const byte CONFIG_CANT_MDRV_SOURCE = 5;
        /// <summary>
        /// 1 + 2 + 5 + 5 + 5 + 5 = 23 slots, the last one being 22 at the end of the source block.
        /// </summary>
        public const byte CONFIG_CANT_MDRIVER = CONFIG_CANT_MDRV_CTRL + CONFIG_CANT_MDRV_STATE + 
            CONFIG_CANT_MDRV_GEN + CONFIG_CANT_MDRV_MAN + CONFIG_CANT_MDRV_SIM + CONFIG_CANT_MDRV_SOURCE;

        public const byte CONFIG_CANT_DSH_MASTER = 1;                    // Cantidad de configuraciones del canal maestro Dash
        public const byte CONFIG_CANT_DSH_TACO = 1;                    // Cantidad de configuraciones del tacómetro
        public const byte CONFIG_CANT_DSH_TIME_DIF = 1;                    // Cantidad de configuraciones de la diferencia de tiempo
        /// <summary>
        /// 9 * 3 = 27 generic slots.
        /// </summary>
        public const byte CONFIG_CANT_DSH_GENERIC = 9 * 3; 
        public const byte CONFIG_CANT_DSH_SCREEN = 4;
        /// <summary>
        /// 1 + 1 + 1 + 27 + 4 = 34 slots, indices 0 to 33.
        /// </summary>
        public const byte CONFIG_CANT_DASH = CONFIG_CANT_DSH_MASTER + CONFIG_CANT_DSH_TACO  + CONFIG_CANT_DSH_TIME_DIF +
            CONFIG_CANT_DSH_GENERIC + CONFIG_CANT_DSH_SCREEN;

        public const byte CONFIG_CANT_CALIB = 10;                   // Cantidad de configuraciones de la calibracion de canales

        public const byte CONFIG_CANT_MODULE = 5;

        // Tipos de campos dentro de los canal - Eventos
        public const string TYPE_CH_EVENTOS_SCORING = "EVT_SCOR";
        /// <summary>
        /// Six field tags, as many as the six event blocks laid out above.
        /// </summary>
        public const string TYPE_CH_EVENTOS_BANDAS_SCORING = "EVT_SCORBAND";
        public const string TYPE_CH_EVENTOS_COUNTER = "EVT_COUNT";
        public const string TYPE_CH_EVENTOS_DATE = "EVT_DATE";
        public const string TYPE_CH_EVENTOS_RESERV = "EVT_RESERV";
        public const string TYPE_CH_EVENTOS_PUBLIC = "EVT_PUBLIC";

        // Tipos de campos dentro de los canales - CAN
        public const string TYPE_CH_CAN_MASTER = "CAN_MASTER";
        /// <summary>
        /// Two device tags, one for each sub-ID half (RX/TX at offset 1 and RX-only at offset 9).
        /// </summary>
        public const string TYPE_CH_CAN_DEVICE_TR = "CAN_DEVICE_TXRX";
        public const string TYPE_CH_CAN_DEVICE_R = "CAN_DEVICE_RX";
        public const string TYPE_CH_CAN_CHANNEL = "CAN_CHANNEL";

        // Tipos de campos dentro de los canales - OBD
        public const string TYPE_CH_OBD_MASTER  = "OBD2_MASTER";
        public const string TYPE_CH_OBD_CHANNEL = "OBD2_CHANNEL";

        // Tipos de campos dentro de los canal - Proteccion de Paddle Shifter
        public const string TYPE_CH_SHF_MASTER = "PSHF_MASTER";
        /// <summary>
        /// Tags for the shift and valve blocks; with the master tag they follow PSHF_TYPE_ values 0
        /// to 2.
        /// </summary>
        public const string TYPE_CH_SHF_SHIFTS = "PSHF_SHIFTS";
        public const string TYPE_CH_SHF_VALVES = "PSHF_VALVES";

        // Tipos de campos dentro de los canal - Motor Drive
        public const string TYPE_CH_MDRV_CTRL   = "MDRV_CTRL";
        /// <summary>
        /// Six tags in the same order as the six Motor Driver blocks and the MDRV_TYPE_ values 0 to
        /// 5.
        /// </summary>
        public const string TYPE_CH_MDRV_STATE   = "MDRV_STATES";
        public const string TYPE_CH_MDRV_GEN    = "MDRV_GEN";
        public const string TYPE_CH_MDRV_MAN    = "MDRV_MAN";
        public const string TYPE_CH_MDRV_SIM    = "MDRV_SIM";
        public const string TYPE_CH_MDRV_SOURCE = "MDRV_SRC";

        // Tipos de campos dentro de los canal - Dash
        public const string TYPE_CH_DASH_MASTER = "DSH_MASTER";
        /// <summary>
        /// Five tags in the same order as the dash blocks and the DASH_TYPE_ values 0 to 4.
        /// </summary>
        public const string TYPE_CH_DASH_TACH   = "DSH_TACH";
        public const string TYPE_CH_DASH_LTIME_DIFF = "DSH_LTIMEREF";
        public const string TYPE_CH_DASH_GENERIC = "DSH_GENERIC";
        public const string TYPE_CH_DASH_SCREEN = "DSH_SCREEN";

        public const string ID_CH_DATE       = "D00";

        /// <summary>
        /// Special-channel IDs use the S prefix of CHAR_ID_CH_SPECIAL; the numbers S00 to S14 are
        /// spread over several groups below, not in declaration order.
        /// </summary>
        public const string ID_CH_RPM        = "S00";
        public const string ID_CH_INIT_OPER  = "S02";
        public const string ID_CH_BEACON     = "S03";
        public const string ID_CH_DISTANCE   = "S05";
        public const string ID_CH_CTRL_ALARMA = "S10";

        public const string ID_CH_STS_DEVICE = "S11";
        public const string ID_CH_STS_SYSTEM = "S12";

        /// <summary>
        /// Lap-related special channels: S01, S04, S06, S13 and S14.
        /// </summary>
        public const string ID_CH_RUN_LAP_TIME = "S01";
        public const string ID_CH_LAP_NUMBER = "S04";
        public const string ID_CH_LAP_TIME = "S06";
        public const string ID_CH_LAP_DISTANCE = "S13";
        public const string ID_CH_LAP_SPEED = "S14";

        public const string ID_CH_ALARMA_LEVE = "S07";
        public const string ID_CH_ALARMA_GRAVE = "S08";
        public const string ID_CH_ALARMA_MUY_GRAVE = "S09";

        /// <summary>
        /// Slot 00 of CAN, OBD and events is the master or scoring entry, in line with
        /// CONFIG_OFF_CAN_MASTER, CONFIG_OFF_OBD_MASTER and CONFIG_OFF_EVT_SCORING all being 0.
        /// </summary>
        public const string ID_CH_CAN_MASTER = "C00";
        public const string ID_CH_OBD_MASTER = "B00";
        public const string ID_CH_SCORING    = "E00";

        /// <summary>
        /// R00 is the RS232 master and R01 to R08 are the GPS fields read through it.
        /// </summary>
        public const string ID_CH_RS232_MASTER = "R00";
        public const string ID_CH_GPS_TIME = "R01";
        public const string ID_CH_GPS_LATITUDE = "R02";
        public const string ID_CH_GPS_LONGITUDE = "R03";
        public const string ID_CH_GPS_SPEED = "R04";
        public const string ID_CH_GPS_COURSE_OG = "R05";
        public const string ID_CH_GPS_DATE = "R06";
        public const string ID_CH_GPS_SATS = "R07";
        public const string ID_CH_GPS_ALTITUDE = "R08";

        /// <summary>
        /// Monitor IDs M00 to M04 cover supply voltages and the RTC status.
        /// </summary>
        public const string ID_CH_VIN = "M00";
        public const string ID_CH_3V3 = "M01";
        public const string ID_CH_5V_INT = "M02";
        public const string ID_CH_5V_EXT = "M03";
        public const string ID_CH_RTC_STS = "M04";

        /// <summary>
        /// System IDs Y00 to Y04 carry the same numbers as the CONFIG_OFF_SYS_ offsets and
        /// SYS_TYPE_ values, e.g. Y01 with offset 1 for the RPM limit.
        /// </summary>
        public const string ID_CH_GEAR      = "Y00";
        public const string ID_CH_RPM_LIMIT = "Y01";
        public const string ID_CH_LAP_TIME_REF = "Y02";
        public const string ID_CH_LAP_TIME_DIF = "Y03";
        public const string ID_CH_LAMBDA    = "Y04";

        /// <summary>
        /// F00 to F08 follow the paddle-shifter layout: master at 0, shifts at 1 to 4, valves at 5
        /// to 8, as in the CONFIG_OFF_SHF_ offsets.
        /// </summary>
        public const string ID_CH_PSHF_MASTER       = "F00";
        public const string ID_CH_PSHF_SHF_UP       = "F01";    // Canal de Salida a la apertura de válvulas
        public const string ID_CH_PSHF_SHF_DOWN     = "F02";
        public const string ID_CH_PSHF_SHF_NEUTRAL  = "F03";
        public const string ID_CH_PSHF_SHF_REVERSE  = "F04";
        public const string ID_CH_PSHF_VALVE_UP     = "F05";    // Canal de Entrada del Sensor de Posicion de Válvulas
        public const string ID_CH_PSHF_VALVE_SPARK  = "F06";
        public const string ID_CH_PSHF_VALVE_DOWN   = "F07";
        public const string ID_CH_PSHF_VALVE_BLIP   = "F08";

        /// <summary>
        /// Accelerometer axes X, Y and Z as P00 to P02.
        /// </summary>
        public const string ID_CH_ACCEL_X           = "P00";
        public const string ID_CH_ACCEL_Y           = "P01";
        public const string ID_CH_ACCEL_Z           = "P02";

        public const string ID_CH_MDRV_CTRL    = "T00";
        public const string ID_CH_MDRV_CYCLES  = "T01";
        public const string ID_CH_MDRV_TIME    = "T02";

        /// <summary>
        /// U00 to U02 line up with dash offsets 0 to 2 (master, tachometer, time difference).
        /// </summary>
        public const string ID_CH_DASH_MASTER   = "U00";
        public const string ID_CH_DASH_TACH     = "U01";
        public const string ID_CH_DASH_LTIME_DIFF = "U02";

        /// <summary>
        /// Z is not one of the CHAR_ID_ letters above, so this ID shares no prefix with any channel
        /// family.
        /// </summary>
        public const string RSV_ID_CH_CANBUS = "Z00";

        public const string ID_CH_MOD_SHIFTLIGHT = "X00";

        /// <summary>
        /// S12, S13 and S14 repeat the strings of ID_CH_STS_SYSTEM, ID_CH_LAP_DISTANCE and
        /// ID_CH_LAP_SPEED, so a string comparison against one of these also matches the other
        /// name.
        /// </summary>
        public const string ID_CH_BT_STS            = "S12";
        public const string ID_CH_BT_VIRT_POT       = "S13";
        public const string ID_CH_BT_CH_SIG         = "S14";
        /// <summary>
        /// O00 uses the pulse-output prefix 'O', and H18 and H19 use the diagnosis prefix 'H'.
        /// </summary>
        public const string ID_CH_BT_GEN_SIGNAL     = "O00";
        public const string ID_CH_BT_CYCLES         = "H18";
        public const string ID_CH_BT_TIME           = "H19";

        /// <summary>
        /// Private, so these names are reachable only from inside this class.
        /// </summary>
        private const string COMM_NAME_MDRIVER_MAN = "DrvCtrlMan";
        private const string COMM_NAME_MDRIVER_SOURCE = "DrvSource";

        /// <summary>
        /// Monitor modes: 0 read-only, 1 write, 2 calibration.
        /// </summary>
        public const byte                       MODE_MONITOR_READ_ONLY = 0;
        public const byte                       MODE_MONITOR_WRITE = 1;
        public const byte                       MODE_MONITOR_CALIB = 2;

        // Tipos y constantes usadas en las configuraciones
        public const byte GRAL_CNF_POLARIDAD_LOW = 0;
        /// <summary>
        /// For polarity the stored values and their _IDX positions are the same numbers, 0 and 1.
        /// </summary>
        public const byte GRAL_CNF_POLARIDAD_HIGH = 1;
        public const byte GRAL_CNF_POLARIDAD_LOW_IDX = 0;
        public const byte GRAL_CNF_POLARIDAD_HIGH_IDX = 1;

        /// <summary>
        /// Comparison operators are stored as their symbol characters, '!' meaning not equal; their
        /// list positions are 0 to 3 in the _IDX constants below.
        /// </summary>
        public const char GRAL_CNF_CMP_IGUAL = '=';
        public const char GRAL_CNF_CMP_DISTINTO = '!';
        public const char GRAL_CNF_CMP_MENOR = '<';
        public const char GRAL_CNF_CMP_MAYOR = '>';
        public const byte GRAL_CNF_CMP_IGUAL_IDX = 0;
        public const byte GRAL_CNF_CMP_DISTINTO_IDX = 1;
        public const byte GRAL_CNF_CMP_MENOR_IDX = 2;
        public const byte GRAL_CNF_CMP_MAYOR_IDX = 3;

        /// <summary>
        /// Mixer input types are stored as letters A, T and L, with positions 0 to 2.
        /// </summary>
        public const char MIXIN_TYPE_ANALOG_SIN = 'A';
        public const char MIXIN_TYPE_TEMPERATURE = 'T';
        public const char MIXIN_TYPE_LOGIC = 'L';
        public const byte MIXIN_TYPE_ANALOG_SIN_IDX = 0;
        public const byte MIXIN_TYPE_TEMPERATURE_IDX = 1;
        public const byte MIXIN_TYPE_LOGIC_IDX = 2;
        /// <summary>
        /// Input voltage range 0.0 to 5.0, as float.
        /// </summary>
        public const float MIXIN_VIN_MIN = 0.0f;
        public const float MIXIN_VIN_MAX = 5.0f;

        /// <summary>
        /// Resistor settings none, up and down are 0 to 2, the same numbers as their positions.
        /// </summary>
        public const byte MIXIN_RESISTOR_NONE = 0;
        public const byte MIXIN_RESISTOR_UP = 1;
        public const byte MIXIN_RESISTOR_DOWN = 2;
        public const byte MIXIN_RESISTOR_NONE_IDX = 0;
        public const byte MIXIN_RESISTOR_UP_IDX = 1;
        public const byte MIXIN_RESISTOR_DOWN_IDX = 2;

        public const byte MIXIN_MAX_TABLE = 20;

        /// <summary>
        /// Pulse input types are stored as letters L, R and V, with positions 0 to 2.
        /// </summary>
        public const char PULSEIN_TYPE_LOGIC = 'L';
        public const char PULSEIN_TYPE_RPM = 'R';
        public const char PULSEIN_TYPE_VELOCIDAD = 'V';
        public const byte PULSEIN_TYPE_LOGIC_IDX = 0;
        public const byte PULSEIN_TYPE_RPM_IDX = 1;
        public const byte PULSEIN_TYPE_VELOCIDAD_IDX = 2;

        /// <summary>
        /// The range 0 to 50000 fits in ushort, whose maximum is 65535.
        /// </summary>
        public const ushort OUTPWM_FRECUENCY_MIN = 0;
        public const ushort OUTPWM_FRECUENCY_MAX = 50000;

        /// <summary>
        /// PWM output types are plain numbers 0 to 2, with no separate position constants.
        /// </summary>
        public const byte OUTPWM_TYPE_PWM = 0;
        public const byte OUTPWM_TYPE_LOGIC = 1;
        public const byte OUTPWM_TYPE_FRECUENCIA = 2;

        /// <summary>
        /// 'M' and 'C' are reused as CAN and OBD2 type markers too, so the letter's meaning depends
        /// on the channel family it belongs to.
        /// </summary>
        public const char RS232_TYPE_MASTER = 'M';
        public const char RS232_TYPE_CH_DATA = 'C';

        public const char CAN_TYPE_MASTER = 'M';
        public const char CAN_TYPE_SUBID = 'C';
        public const char CAN_TYPE_CH_SID = 'I';

        public const byte CAN_DIR_ENTRADA = 0;
        public const byte CAN_DIR_SALIDA = 1;
        public const byte CAN_DIR_ENTRADA_IDX = 0;
        public const byte CAN_DIR_SALIDA_IDX = 1;

        /// <summary>
        /// Motorola order is the big-endian signal layout in CAN frames and Intel the little-endian
        /// one.
        /// </summary>
        public const byte CAN_ALIGN_MOTOROLA = 0;
        public const byte CAN_ALIGN_INTEL = 1;
        public const byte CAN_ALIGN_MOTOROLA_IDX = 0;
        public const byte CAN_ALIGN_INTEL_IDX = 1;

        /// <summary>
        /// Standard CAN frames carry 11-bit identifiers and extended frames 29-bit ones.
        /// </summary>
        public const byte CAN_MODE_STANDARD = 0;
        public const byte CAN_MODE_EXTENDED = 1;
        public const byte CAN_MODE_STANDARD_IDX = 0;
        public const byte CAN_MODE_EXTENDED_IDX = 1;

        /// <summary>
        /// Seven data kinds, 0 to 6, but the _IDX positions cover only 0 to 5;
        /// CAN_TDATA_SHIFT_LIGHTS has no position constant.
        /// </summary>
        public const byte CAN_TDATA_SIMPLE      = 0;
        public const byte CAN_TDATA_MOTEC_S1    = 1;
        public const byte CAN_TDATA_MOTEC_S2    = 2;
        public const byte CAN_TDATA_COMPUESTO   = 3;
        public const byte CAN_TDATA_SECUENCIAL  = 4;
        public const byte CAN_TDATA_ADDASH      = 5;
        public const byte CAN_TDATA_SHIFT_LIGHTS = 6;
        public const byte CAN_TDATA_SIMPLE_IDX = 0;
        public const byte CAN_TDATA_MOTEC_S1_IDX = 1;
        public const byte CAN_TDATA_MOTEC_S2_IDX = 2;
        public const byte CAN_TDATA_COMPUESTO_IDX = 3;
        public const byte CAN_TDATA_SECUENCIAL_IDX = 4;
        public const byte CAN_TDATA_ADDASH_IDX = 5;

        /// <summary>
        /// Up to 4 lists and 16 SIDs per sub-ID, and 75 SIDs in total.
        /// </summary>
        public const byte CAN_MAX_LIST_PER_SUBID = 4;
        public const byte CAN_MAX_SID_PER_SUBID = 16;
        public const byte CAN_MAX_SID = 75;

        public const byte CANBUS_MON_STS_NONE    = 0;
        public const byte CANBUS_MON_STS_NEW     = 1;
        public const byte CANBUS_MON_STS_OWRITE  = 2;
        /// <summary>
        /// 255, the byte maximum, is set well apart from the defined states 0 to 2.
        /// </summary>
        public const byte CANBUS_MON_STS_UNK     = 255;

        public const byte OBD2_CANT_BLOQUES = 32;

        public const char OBD2_TYPE_MASTER      = 'M';
        public const char OBD2_TYPE_SUB_CH      = 'C';

        public const byte OBD2_PROT_KW1281      = 0;
        public const byte OBD2_PROT_CAN_J2284   = 1;
        public const byte OBD2_PROT_KW2000      = 2;
        public const byte OBD2_PROT_KW1281_IDX      = 0;
        public const byte OBD2_PROT_CAN_J2284_IDX   = 1;
        public const byte OBD2_PROT_KW2000_IDX      = 2;
        /// <summary>
        /// Count of protocols, derived as the last position plus 1 = 3; a new protocol needs its
        /// own _IDX constant and this line updated.
        /// </summary>
        public const byte OBD2_PROT_CANT            = OBD2_PROT_KW2000_IDX + 1;

        public const byte CALENDAR_MAX_DATE = 60;
        public const byte CALENDAR_LINK_EVT_MAX = 35;

        /// <summary>
        /// Severity uses bits 0 to 2 (LEVE 0x01, GRAVE 0x02, MUY_GRAVE 0x04), and TIPO_MASK 0x07 is
        /// their union; the 0x10 and 0x20 flags sit above, so they combine. Example: 0x12 is grave
        /// with increment, and 0x12 &amp; 0x07 gives 0x02.
        /// </summary>
        public const byte ALARM_TYPE_NONE = 0x00;
        public const byte ALARM_TYPE_LEVE_MASK = 0x01;
        public const byte ALARM_TYPE_GRAVE_MASK = 0x02;
        public const byte ALARM_TYPE_MUY_GRAVE_MASK = 0x04;
        public const byte ALARM_TYPE_TIPO_MASK = 0x07;
        public const byte ALARM_TYPE_INCREMENTO_MASK = 0x10;
        public const byte ALARM_TYPE_INTERPOLAR_MASK = 0x20;

        /// <summary>
        /// OFF is 0, so it means no bit is set rather than a bit to test. Activation and
        /// deactivation enables are 0x01 and 0x02, and their increment variants 0x10 and 0x20; for
        /// example 0x11 enables the activation compare with increment.
        /// </summary>
        public const byte ALARM_MODE_OFF_MASK = 0x00;
        public const byte ALARM_MODE_ON_ACTIV_MASK = 0x01;
        public const byte ALARM_MODE_ON_DEACT_MASK = 0x02;
        public const byte ALARM_MODE_ON_ACTIV_INC_MASK = 0x10;
        public const byte ALARM_MODE_ON_DEACT_INC_MASK = 0x20;
        public const byte ALARM_MAX_ITEMS = 5;

        // Alarm type and item mode flags, as the alarm screen names them.
        public enum eAlarmType : byte { ref_is_max = ALARM_TYPE_INCREMENTO_MASK, interpolate_active_limits = ALARM_TYPE_INTERPOLAR_MASK }
        /// <summary>
        /// Byte enums that reuse the alarm masks above, so casting a member gives the mask value,
        /// e.g. (byte)eAlarmItemMode.compare_active_is_max is 0x10.
        /// </summary>
        public enum eAlarmItemMode : byte
        {
            compare_active_enable = ALARM_MODE_ON_ACTIV_MASK, comapre_deactive_enable = ALARM_MODE_ON_DEACT_MASK,
            compare_active_is_max = ALARM_MODE_ON_ACTIV_INC_MASK, compare_deactive_is_max = ALARM_MODE_ON_DEACT_INC_MASK
        }

        /// <summary>
        /// The low nibble holds the check mode (0 off, 1 low, 2 high) and the high nibble the alarm
        /// level (0x10, 0x20, 0x30). Since 0x30 has both 0x10 and 0x20 set, the level is read by
        /// masking with 0xF0 and comparing for equality, not by testing single bits. Example: 0x21
        /// gives check 0x01 and alarm 0x20.
        /// </summary>
        public const byte ERRORS_CHECK_OFF = 0x00;
        public const byte ERRORS_CHECK_LOW = 0x01;
        public const byte ERRORS_CHECK_HIGH = 0x02;
        public const byte ERRORS_CHECK_MASK = 0x0F;
        public const byte ERRORS_ALARM_MASK = 0xF0;
        public const byte ERRORS_ALARM_LIGHT = 0x10;
        public const byte ERRORS_ALARM_DANGER = 0x20;
        public const byte ERRORS_ALARM_SEVERE = 0x30;

        public const char EVENT_TYPE_LOGIC = 'L';
        public const char EVENT_TYPE_EVAL = 'E';
        public const char EVENT_TYPE_EVAL_INT = 'B';
        /// <summary>
        /// Eight scoring bands, the same number as the CONFIG_CANT_EVT_SCOR_BAND slots.
        /// </summary>
        public const byte EVENT_SCORING_BANDS_MAX = 8;

        /// <summary>
        /// The six result kinds without a leading underscore have an _IDX position 0 to 5; the
        /// underscore-prefixed 'U' and 'I' have none.
        /// </summary>
        public const char EVENT_LOGIC_RESULT_MON_OFF = 'L';
        public const char _EVENT_LOGIC_RESULT_UP_TIME = 'U';
        public const char EVENT_LOGIC_RESULT_UP_COUNT = 'C';
        public const char EVENT_LOGIC_RESULT_CRV = 'V';
        public const char _EVENT_LOGIC_RESULT_IOF = 'I';
        public const char EVENT_LOGIC_RESULT_MATH = 'M';
        public const char EVENT_LOGIC_RESULT_DOWN_COUNT = 'D';
        public const char EVENT_LOGIC_RESULT_UP_TIME_RST = 'B';
        public const byte EVENT_LOGIC_RESULT_MON_OFF_IDX = 0;
        public const byte EVENT_LOGIC_RESULT_UP_COUNT_IDX = 1;
        public const byte EVENT_LOGIC_RESULT_CRV_IDX = 2;
        public const byte EVENT_LOGIC_RESULT_MATH_IDX = 3;
        public const byte EVENT_LOGIC_RESULT_DOWN_COUNT_IDX = 4;
        public const byte EVENT_LOGIC_RESULT_UP_TIME_RST_IDX = 5;

        /// <summary>
        /// Math operator codes are small char values 0 to 6, not printable symbols; 0 means no
        /// operator.
        /// </summary>
        public const char EVENT_L_MATH_OP_ITEM_NONE     = (char)0;
        public const char EVENT_L_MATH_OP_ITEM_ADD      = (char)1;
        public const char EVENT_L_MATH_OP_ITEM_SUB      = (char)2;
        public const char EVENT_L_MATH_OP_ITEM_MULT     = (char)3;
        public const char EVENT_L_MATH_OP_ITEM_DIV      = (char)4;
        public const char EVENT_L_MATH_OP_ITEM_MOD      = (char)5;
        public const char EVENT_L_MATH_OP_ITEM_BINARY_MASK  = (char)6;

        /// <summary>
        /// Group operator codes are char values 0 to 5, with 0 meaning none.
        /// </summary>
        public const char EVENT_L_MATH_OP_GROUP_NONE        = (char)0;
        public const char EVENT_L_MATH_OP_GROUP_ABS         = (char)1;
        public const char EVENT_L_MATH_OP_GROUP_MIN         = (char)2;
        public const char EVENT_L_MATH_OP_GROUP_MAX         = (char)3;
        public const char EVENT_L_MATH_OP_GROUP_NATURAL     = (char)4;
        public const char EVENT_L_MATH_OP_GROUP_INTEGER     = (char)5;

        /// <summary>
        /// At most 4 OR terms with 3 AND comparisons each, so up to 12 comparisons in total.
        /// </summary>
        public const byte EVENT_LOGIC_MAX_CMPS_OR = 4;
        public const byte EVENT_LOGIC_CMPS_AND_PER_OR = 3;

        /// <summary>
        /// Allowed gear count runs from 6 to 10.
        /// </summary>
        public const byte SYS_GEARS_CANT_MIN = 6;
        public const byte SYS_GEARS_CANT_MAX = 10;

        public const byte SYS_TYPE_GEAR = 0;
        public const byte SYS_TYPE_RPM_LIMIT = 1;
        public const byte SYS_TYPE_LAPTIME_REF = 2;
        public const byte SYS_TYPE_LAPTIME_DIF = 3;
        public const byte SYS_TYPE_LAMBDA = 4;

        /// <summary>
        /// Paddle-shifter types 0 to 2 match the master, shifts and valves blocks in layout order.
        /// </summary>
        public const byte PSHF_TYPE_MASTER                  = 0;
        public const byte PSHF_TYPE_SHIFTS                  = 1;
        public const byte PSHF_TYPE_VALVES                  = 2;

        public const byte PSHF_MASTER_MODE_NONE             = 0x00;
        public const byte PSHF_MASTER_MODE_AUTO             = 0x01;

        public const byte PSHF_VALVE_MODE_NONE              = 0x00;
        public const byte PSHF_VALVE_MODE_CLOSELOOP         = 0x01;

        public const byte PSHF_SHIFTS_INH_CANT              = 2;
        public const byte PSHF_SHIFTS_REINT_MAX             = 5;

        public const byte PSHF_VALVES_FUNC_UP               = 0x00;
        public const byte PSHF_VALVES_FUNC_DOWN             = 0x01;

        public const byte BT_STS_STOP                       = 0x00;
        public const byte BT_STS_RUN                        = 0x01;
        public const byte BT_STS_PAUSE                      = 0x02;

        /// <summary>
        /// Sources 1 to 3 pick a channel; 4 and 5 pick the generated signal and the virtual
        /// potentiometer, whose IDs are O00 and S13.
        /// </summary>
        public const byte BT_SRC_NONE                       = 0x00;
        public const byte BT_SRC_CH_1                       = 0x01;
        public const byte BT_SRC_CH_2                       = 0x02;
        public const byte BT_SRC_CH_3                       = 0x03;
        public const byte BT_SRC_GSIG                       = 0x04;
        public const byte BT_SRC_VIRT_POT                   = 0x05;

        /// <summary>
        /// Motor Driver types 0 to 5 match the block order CTRL, STATE, GEN, MAN, SIM, SOURCE.
        /// </summary>
        public const byte MDRV_TYPE_CTRL                    = 0;
        public const byte MDRV_TYPE_STATE                   = 1;
        public const byte MDRV_TYPE_GEN                     = 2;
        public const byte MDRV_TYPE_MAN                     = 3;
        public const byte MDRV_TYPE_SIM                     = 4;
        public const byte MDRV_TYPE_SOURCE                  = 5;

        public const byte MDRV_CTRL_STOP                    = 0;
        public const byte MDRV_CTRL_EMERGENCY               = 1;
        public const byte MDRV_CTRL_RUN                     = 2;
        public const byte MDRV_CTRL_PAUSE                   = 3;

        public const byte MDRV_SIM_TYPE_ONOFF               = 0;
        public const byte MDRV_SIM_TYPE_PWM                 = 1;
        public const byte MDRV_SIM_TYPE_FREC                = 2;
        public const byte MDRV_SIM_TYPE_ANALOG              = 3;

        public const byte MDRV_GEN_TYPE_DIGITAL             = 0;
        public const byte MDRV_GEN_TYPE_ANALOG              = 1;

        public const byte MDRV_SOURCE_NONE                  = 0x00;
        public const byte MDRV_SOURCE_MANUAL                = 0x01;
        public const byte MDRV_SOURCE_REFERENCE             = 0x02;
        public const byte MDRV_SOURCE_GEN                   = 0x03;

        /// <summary>
        /// Limits per simulation type, as int: on/off 0 to 1, PWM 0 to 100, frequency 0 to 20000.
        /// </summary>
        public const int MDRV_LIMIT_ONOFF_LOW               = 0;
        public const int MDRV_LIMIT_ONOFF_HIGH              = 1;
        public const int MDRV_LIMIT_PWM_LOW                 = 0;
        public const int MDRV_LIMIT_PWM_HIGH                = 100;
        public const int MDRV_LIMIT_FREC_LOW                = 0;
        public const int MDRV_LIMIT_FREC_HIGH               = 20000;

        /// <summary>
        /// Dash types 0 to 4 match the dash block order; 255 is set apart from them.
        /// </summary>
        public const byte DASH_TYPE_MASTER                  = 0;
        public const byte DASH_TYPE_TACH                    = 1;
        public const byte DASH_TYPE_LAPTIME_DIF             = 2;
        public const byte DASH_TYPE_GENERIC                 = 3;
        public const byte DASH_TYPE_SCREEN                  = 4;
        public const byte DASH_TYPE_RSV                     = 255;

        public const byte DASH_GEAR_SECTOR_CANT_MAX = 4;

        /// <summary>
        /// The dial flags are powers of two, so they combine: CENTER | SHIFT is 3, and adding LOG
        /// gives 11; OFF, 0, means none set.
        /// </summary>
        public const byte DASH_TACH_DIAL_FLAG_OFF           = 0;
        public const byte DASH_TACH_DIAL_FLAG_CENTER        = 1;
        public const byte DASH_TACH_DIAL_FLAG_SHIFT         = 2;
        public const byte DASH_TACH_DIAL_FLAG_SCREEN        = 4;
        public const byte DASH_TACH_DIAL_FLAG_LOG           = 8;

        public const byte DASH_GENERIC_METHOD_SINGLE        = 0;
        public const byte DASH_GENERIC_METHOD_FLASH         = 1;

        public const byte DASH_SCREEN_EVT_NONE              = 0;
        public const byte DASH_SCREEN_EVT_CHANGE            = 1;
        public const byte DASH_SCREEN_EVT_SET               = 2;
        public const byte DASH_SCREEN_EVT_SCROLL            = 3;
        public const byte DASH_SCREEN_EVT_ERASE             = 4;

        public const byte MOD_TYPE_NONE                     = 0;
        public const byte MOD_TYPE_SHIFTLIGHT               = 1;

        /// <summary>
        /// There are 26 shift-light channels, indices 0 to 25, so DISABLED at 255 never matches a
        /// valid index.
        /// </summary>
        public const byte MOD_SHIFTLIGHTS_VU_BANDS          = 4;
        public const byte MOD_SHIFTLIGHTS_VU_ITEMS_MAX      = 10;
        public const byte MOD_SHIFTLIGHTS_VU_LEDS_MAX       = 12;
        public const byte MOD_SHIFTLIGHTS_GROUP_MAX         = 32;
        public const byte MOD_SHIFTLIGHTS_CH_MAX            = 26;
        public const byte MOD_SHIFTLIGHTS_CH_DISABLED       = 255;

        public const string SL_MODEL_CLUB = "SLC";
        public const string SL_MODEL_PRO    = "SL Pro";

        /// <summary>
        /// Two name-length sizes, 5 and 54 characters.
        /// </summary>
        public const int TAM_NAME_FILE_END      = 5;
        public const int TAM_NAME_FILE_TEXT     = 54;

        #endregion

        #region .- Atributos

        /// <summary>
        /// Settings block of type BConfig held by this instance.
        /// </summary>
        BConfig block;
        /// <summary>
        /// Stored as a byte, so it can only hold 0 to 255.
        /// </summary>
        byte _n_ch;
        Exception _exception;
        ptcDef.HeaderFiles _header;
        /// <summary>
        /// Held as uint, so it never goes below 0.
        /// </summary>
        uint _time_mon;
        ListCHAdq _listadq;
        CHCalendarMon _calendar;
        CHCANBusMon _canbus;
        /// <summary>
        /// Stored as int, unlike the byte-typed channel number.
        /// </summary>
        int _n_model;
        #endregion
    }
}
