/*
 * Holds the static lookup tables that describe each device configuration ptcBConfig supports:
 * which components exist, which channel subgroups each component has, how many channels each
 * subgroup holds, and which letter starts their IDs. The per-configuration tables share one outer
 * row order (LDR3, LDR2, ATIKA, SPARK ECU CONV, MOTO, ShiftLights, DashDisplay, as their inline
 * comments label them) and one component order taken from CONFIG_ID_CMP. A channel ID is a
 * subgroup letter plus a two-digit number, such as "A00" or "E34". Count/offset array pairs split
 * a subgroup's numbers into typed ranges, and code arrays are paired index for index with string
 * arrays of display labels.
 */
using Gavaghan.Geodesy;
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Taldavo
{
    /// <summary>
    /// Defines a configuration of BaseCE.
    /// </summary>
    public partial class ptcBConfig : ICloneable
    {
        #region Constants

        /// <summary>
        /// Component keys in the fixed order used as the second index of CANT_CONFIG_SUBG,
        /// CONFIG_NAME_SUBG, CONFIG_NCH_SUBG and CONFIG_IDCH_SUBG: 0 inputs, 1 outputs, 2
        /// communication, 3 the device's own channels, 4 modules. Reordering this array without
        /// reordering those tables would pair components with the wrong subgroup rows.
        /// </summary>
        public static readonly string[] CONFIG_ID_CMP =  {
    "ENTRADAS",
    "SALIDAS",
    "COMUNICA",
    "PROPIOS",
    "MODULOS"
}; //# All Complenets

/// <summary>
/// Display names paired index for index with CONFIG_ID_CMP, so entry 2, "Comunicación", labels
/// "COMUNICA"; both arrays must keep five entries in the same order.
/// </summary>
public static readonly string[] CONFIG_NAME_CMP = { "Entradas", "Salidas", "Comunicación", "Propios", "Modulos" }; //# All Names of Complenets
        /// <summary>
        /// Number of subgroups per component, one row per configuration and one column per
        /// CONFIG_ID_CMP entry. In each row shown, the value equals the length of the matching
        /// arrays in CONFIG_NAME_SUBG, CONFIG_NCH_SUBG and CONFIG_IDCH_SUBG. For example, row 4
        /// (MOTO) is {2,2,1,8,0}: communication has one subgroup, matching the single "CAN" name,
        /// the single count 75 and the single letter 'C'. Row 5 (ShiftLights) has 0 output
        /// subgroups and 1 module subgroup, which matches its empty output arrays.
        /// </summary>
        public static readonly Byte[][] CANT_CONFIG_SUBG = {
     //         Mixt, Pulse,     Logic< Pwm,   RS232, CAN,   OBD2,     Moni,  Perf, Evt,   Date, Espe, Alar,  Erro,<| Gener,  Dash,  Date,    >Moni,  Peri,  Evts,  Calib, Special...
     new Byte[]{ 2,    2,       3,        7,    0 },
     new Byte[]{ 2,    2,       2,        8,    0 },
     new Byte[]{ 2,    2,       2,        7,    0 },
     new Byte[]{ 2,    2,       2,        9,    0 },
     new Byte[]{ 2,    2,       1,        8,    0 },
     new Byte[]{ 1,    0,       2,        8,    1 },
     new Byte[]{ 1,    0,       2,        8,    1 }
};  //# Quantity in types

        /// <summary>
        /// Twenty-one channel type keys. LIST_TYPE_CH_STR gives the label for each one at the same
        /// index, so "MIXER_IN" at 0 pairs with "Entradas mixtas" and "MODULE" at 20 pairs with
        /// "Modulos". The two arrays must be extended together.
        /// </summary>
        public static string[] LIST_TYPE_CH = {
                    "MIXER_IN", "COUNT", "IONOFF", "LOGICOS", "PWM", "RS232", "CAN", "OBD2", "MONITOR",
                    "PERIPHER", "EVENTOS", "DATE", "SPECIAL", "CHALARM", "ERRORES", "SYSTEM", "PSHIFT", "MDRIVER", "DASH", "CALIB", "MODULE"
                };

        /// <summary>
        /// Spanish display labels for LIST_TYPE_CH, one per key and in the same order, so both
        /// arrays have 21 entries. An index taken from one array is valid in the other only while
        /// the counts stay equal.
        /// </summary>
        public static string[] LIST_TYPE_CH_STR = {
                    "Entradas mixtas", "Entradas de pulso", "Entradas lógicas", "Salidas lógicas", "Salidas PWM", "RS-232", "CAN Bus", "OBD2", "Monitor",
                    "Periféricos", "Eventos", "Calendario", "Especiales", "Alarma", "Diagnóstico", "Sistema", "Paddle Shift", "Moto Driver", "Dashboard", "Calibración",
                    "Modulos"
                };
        //   CONFIG_NAME_SUBG[CONFIG][Components][Subgroup]
        public static readonly string[][][] CONFIG_NAME_SUBG =
        {
            new string [][] //CONFIG-LDR3
            {
                new string[]{ "Mixtas", "Pulsos"},                             //Mixer y Count
                new string[]{ "Lógicos", "PWM"},                               //Salidas-Lógicas y Salidas-PWM
                new string[]{ "RS232", "CAN", "OBD2"},                         //Comunicación-RS232, CAN y OBD2
                new string[]{ "Monitoreo", "Periféricos", "Eventos", "Calendario", "Especiales", "Alarmas", "Errores"},      //Propios
                new string[]{},                                                //Modulos
            },
            new string [][] //CONFIG-LDR2
            {
                new string[]{ "Mixtas", "Pulsos"},                             //Mixer y Count
                new string[]{ "Lógicos", "PWM"},                               //Salidas-Lógicas y Salidas-PWM
                new string[]{ "RS232", "CAN"},                                 //Comunicación
                new string[]{ "Monitoreo", "Periféricos", "Eventos", "Especiales", "Alarmas", "Errores", "Sistema", "PaddleShift"},      //Propios
                new string[]{ },                                               //Modulos
            },
            new string [][] //CONFIG-ATIKA
            {
                new string[]{ "Mixtas", "Pulsos"},                             //Mixer y Count
                new string[]{ "Lógicos", "PWM"},                               //Salidas-Lógicas y Salidas-PWM
                new string[]{ "RS232", "CAN"},                                 //Comunicación
                new string[]{ "Monitoreo", "Periféricos", "Eventos", "Calendario", "Especiales", "Alarmas", "Errores"},      //Propios
                new string[]{ },                                               //Modulos
            },
            new string [][] //CONFIG-SPARK ECU CONV
            {
                new string[]{ "Mixtas", "Pulsos"},                             //Mixer y Count
                new string[]{ "Lógicos", "PWM"},                               //Salidas-Lógicas y Salidas-PWM
                new string[]{ "RS232", "CAN"},                                 //Comunicación
                new string[]{ "Monitoreo", "Periféricos", "Eventos", "Calendario", "Especiales", "Alarmas", "Errores", "Sistema", "PaddleShift"},      //Propios
                new string[]{ },                                               //Modulos
            },
            new string [][] //CONFIG-MOTO
            {
                new string[]{ "Mixtas", "Pulsos"},                             //Mixer y Count
                new string[]{ "Lógicos", "PWM"},                               //Salidas-Lógicas y Salidas-PWM
                new string[]{ "CAN"},                                          //Comunicación
                new string[]{ "Monitoreo", "Periféricos", "Eventos", "Calendario", "Especiales", "Alarmas", "Errores","MotoDriver"}, //Propios
                new string[]{ },                                               //Modulos
            },
            new string [][] //CONFIG-ShiftLights
            {
                new string[]{ "Lógicas" },                                     //Mixer y Count     -> Valor Fijo en 0 para el LOGIC_IN
                new string[]{},                                                //Salidas-Lógicas y Salidas-PWM
                new string[]{ "RS232", "CAN"},                                 //Comunicación
                new string[]{ "Monitoreo", "Eventos", "Especiales", "Alarmas", "Errores","Sistema", "Dashboard", "Calibration" }, //Propios
                new string[]{ "Modulos" },                                     //Modulos
            },
            new string [][] //CONFIG-DashDisplay
            {
                new string[]{ "Lógicas" },                                     //Mixer y Count     -> Valor Fijo en 0 para el LOGIC_IN
                new string[]{},                                                //Salidas-Lógicas y Salidas-PWM
                new string[]{ "RS232", "CAN"},                                 //Comunicación
                new string[]{ "Monitoreo", "Eventos", "Especiales", "Alarmas", "Errores","Sistema", "Dashboard", "Calibration" }, //Propios
                new string[]{ "Modulos" },                                     //Modulos
            }

        }; //#   'Componente','Tipo'

        /// <summary>
        /// Channel count per subgroup, indexed [configuration][component][subgroup] like
        /// CONFIG_NAME_SUBG. Combined with the letter from CONFIG_IDCH_SUBG, a count gives the ID
        /// range. LDR3's 12 mixed inputs are A00..A11, the same twelve IDs that CH_PIN_NAME maps to
        /// pins. Its 2 pulse inputs are N00..N01. Several counts are the sum of a type split
        /// further down: 75 CAN channels = 1+8+8+58 from CONFIG_CANT_CAN_TYPE, and 35 events =
        /// 1+8+4+4+8+10 from LDR3's CONFIG_CANT_EVENTS_TYPE row. Every count here is below 100, so
        /// two digits cover each subgroup.
        /// </summary>
        public static readonly Byte[][][] CONFIG_NCH_SUBG =
        {
            new Byte[][] //CONFIG-LDR3
            {
                new Byte[]{  12,    2},                                        //Mixer y Count
                new Byte[]{  2,     2},                                        //Salidas-Lógicas y Salidas-PWM
                new Byte[]{  9, 75, 30},                                       //Comunicación-RS232, CAN y OBD2
                new Byte[]{  5,  3, 35, 1, 15, 20, 20},                        //Propios
                new Byte[]{},                                                  //Modulos
            },
            new Byte[][] //CONFIG-LDR2
            {
                new Byte[]{  12,    2},                                        //Mixer y Count
                new Byte[]{  3,     2},                                        //Salidas-Lógicas y Salidas-PWM
                new Byte[]{  9, 75},                                           //Comunicación
                new Byte[]{  5,  3, 35,  15, 20, 20,  2,  9},                  //Propios
                new Byte[]{},                                                  //Modulos
            },
            new Byte[][] //CONFIG-ATIKA
            {
                new Byte[]{  12,    2},                                     //Mixer y Count
                new Byte[]{  2,     2},                                     //Salidas-Lógicas y Salidas-PWM
                new Byte[]{  9, 75},                                        //Comunicación
                new Byte[]{  5,  3, 35, 1, 15, 20, 20},                     //Propios
                new Byte[]{},                                               //Modulos
            },
            new Byte[][] //CONFIG-SPARK-ECU-CONV
            {
                new Byte[]{  12,    2},                                        //Mixer y Count
                new Byte[]{  3,     2},                                        //Salidas-Lógicas y Salidas-PWM
                new Byte[]{  9, 75},                                           //Comunicación RS232 y CAN
                new Byte[]{  5,  3, 35, 1, 15, 20, 20,  2,  9},                //Propios
                new Byte[]{},                                                  //Modulos
            },
            new Byte[][] //CONFIG-MOTO
            {
                new Byte[]{  12, 2},                                           //Mixer y Count
                new Byte[]{  3,  2},                                           //Salidas-Lógicas y Salidas-PWM
                new Byte[]{  75},                                              //Comunicación CAN
                new Byte[]{  5,  3, 35, 1, 15, 20, 20,  23},                   //Propios
                new Byte[]{},                                                  //Modulos
            },
            new Byte[][] //CONFIG-SHIFTLIGHTS
            {
                new Byte[]{  4},                                               //Mixer y Count  ->Dummy
                new Byte[]{},                                                  //Salidas-Lógicas y Salidas-PWM
                new Byte[]{  9, 75},                                           //Comunicación
                new Byte[]{  4, 35, 15, 20, 20, 5, 34, 10 },                   //Propios
                new Byte[]{ 5 }                                                //Modulos
            },
            new Byte[][] //CONFIG-DASHDISPLAY
        {
            new Byte[]{  4},                                               //Mixer y Count  ->Dummy
            new Byte[]{},                                                  //Salidas-Lógicas y Salidas-PWM
            new Byte[]{  9, 75},                                           //Comunicación
            new Byte[]{  4, 35, 15, 20, 20, 5, 34, 10 },                   //Propios
            new Byte[]{ 5 }                                                //Modulos
        }

        }; //Quantity in subgroup

        /// <summary>
        /// ID letter for each subgroup, in the same [configuration][component][subgroup] layout as
        /// CONFIG_NCH_SUBG. The IDs in CH_PREDEF_NAME use these letters: for LDR3, 'M' gives "M00"
        /// Ptc BatVolt, 'P' gives "P00" Ptc Acel X, and 'D' (count 1) gives the single "D00"
        /// Calendario. No letter repeats within any configuration shown, so the letter alone
        /// identifies the subgroup of an ID. The same letter can mean different subgroups in
        /// different configurations, such as 'I' for the ShiftLights input.
        /// </summary>
        public static readonly Char[][][] CONFIG_IDCH_SUBG =
        {
            new char[][]//CONFIG-LDR3
            {
                new Char[]{ 'A', 'N' },                                        //Mixer y Count
                new Char[]{ 'L', 'O' },                                        //Salidas-Lógicas y Salidas-PWM
                new Char[]{ 'R', 'C', 'B' },                                   //Comunicación-RS232, CAN y OBD2
                new Char[]{ 'M', 'P', 'E', 'D', 'S', 'K', 'H' },               //Evento-Monitoreo, Periféricos, Eventos,CAlendario, Especiales, Alarmas y Errores
                new Char[]{}                                                   //Modulos
            },
            new Char[][]//CONFIG-LDR2
            {
                new Char[]{ 'A', 'N' },                                        //Mixer y Count
                new Char[]{ 'L', 'O' },                                        //Salidas-Lógicas y Salidas-PWM
                new Char[]{ 'R', 'C' },                                        //Comunicación RS232 y CAN
                new Char[]{ 'M', 'P', 'E', 'S', 'K', 'H', 'Y', 'F' },          //Propios
                new Char[]{}                                                   //Modulos
            },
            new Char[][]//CONFIG-ATIKA
            {
                new Char[]{ 'A', 'N' },                                       //Mixer y Count
                new Char[]{ 'L', 'O' },                                       //Salidas-Lógicas y Salidas-PWM
                new Char[]{ 'R', 'C' },                                       //Comunicación RS232 y CAN
                new Char[]{ 'M', 'P', 'E', 'D', 'S', 'K', 'H' },              //Propios
                new char[]{}                                                  //Modulos
            },
            new char[][]//CONFIG-SPARK-ECU-CONV
            {
                new Char[]{ 'A', 'N' },                                        //Mixer y Count
                new Char[]{ 'L', 'O' },                                        //Salidas-Lógicas y Salidas-PWM
                new Char[]{ 'R', 'C' },                                        //Comunicación RS232 y CAN
                new Char[]{ 'M', 'P', 'E', 'D', 'S', 'K', 'H', 'Y', 'F' },     //Propios
                new Char[]{}                                                   //Modulos
            },
            new char[][]//CONFIG-MOTO
            {
                new Char[]{ 'A', 'N' },                                        //Mixer y Count
                new Char[]{ 'L', 'O' },                                        //Salidas-Lógicas y Salidas-PWM
                new Char[]{ 'C' },                                             //Comunicación CAN
                new Char[]{ 'M', 'P', 'E', 'D', 'S', 'K', 'H', 'T' },          //Propios
                new Char[]{}                                                   //Modulos
            },
            new char[][]//CONFIG-ShiftLights
            {
                new Char[]{ 'I' },                                             //Mixer y Count
                new Char[]{},                                                  //Salidas-Lógicas y Salidas-PWM
                new Char[]{ 'R', 'C' },                                        //Comunicación RS232 y CAN
                new Char[]{ 'M', 'E', 'S', 'K', 'H', 'Y', 'U', 'Q'},           //Propios
                new Char[]{ 'X' }                                              //Modulos
            },
             new char[][]//CONFIG-DashDisplay
            {
                new Char[]{ 'I' },                                             //Mixer y Count
                new Char[]{},                                                  //Salidas-Lógicas y Salidas-PWM
                new Char[]{ 'R', 'C' },                                        //Comunicación RS232 y CAN
                new Char[]{ 'M', 'E', 'S', 'K', 'H', 'Y', 'U', 'Q'},           //Propios
                new Char[]{ 'X' }                                              //Modulos
            }
        }; //First ID inserted in ini
        /// <summary>
        /// Six event channel types. Their indexes select the columns of CONFIG_CANT_EVENTS_TYPE and
        /// CONFIG_OFF_EVENTS_TYPE, so "EVT_COUNT" at index 2 uses the count and offset in column 2
        /// of those tables.
        /// </summary>
        public static string[] LIST_TYPE_EVT_CH = {
                    "EVT_SCOR", "EVT_SCORBAND", "EVT_COUNT", "EVT_DATE", "EVT_RESERV", "EVT_PUBLIC"
        };
        /// <summary>
        /// Events of each LIST_TYPE_EVT_CH type, one row per configuration. A zero means the
        /// configuration has no event of that type: MOTO has no score or score-band events, and the
        /// ShiftLights and DashDisplay rows have no EVT_DATE events. The LDR3 row sums to 35, which
        /// equals LDR3's 'E' count in CONFIG_NCH_SUBG. The LDR2 row sums to 0+0+0+0+2+10 = 12.
        /// </summary>
        public static byte[][] CONFIG_CANT_EVENTS_TYPE = { //Size for each CONFIG
            new Byte[] { 1, 8, 4, 4, 8, 10}, //LDR3
            new Byte[] { 0, 0, 0, 0, 2, 10}, //LDR2
            new Byte[] { 1, 8, 4, 4, 8, 10}, //ATIKA-METRICA Time Cap in Date
            new Byte[] { 1, 8, 4, 4, 8, 10}, //SPARK-ECU-CON
            new Byte[] { 0, 0, 4, 4, 8, 10}, //MOTO
            new Byte[] { 1, 8, 4, 0, 8, 10}, //ShiftLights
            new Byte[] { 1, 8, 4, 0, 8, 10}  //DashDisplay
        };
        /// <summary>
        /// First event number of each type. It is the running sum of the LDR3 count row: 0, 0+1=1,
        /// 1+8=9, 9+4=13, 13+4=17, 17+8=25. For example, EVT_SCORBAND starts at 1 with 8 events,
        /// which gives E01..E08, the "1 ScorBand".."8 ScorBand" entries in CH_PREDEF_NAME.
        /// EVT_COUNT covers E09..E12, where MotorUnderLoad and MotorUse sit. A single row serves
        /// every configuration.
        /// </summary>
        public static byte[] CONFIG_OFF_EVENTS_TYPE = {0, 1, 9, 13, 17, 25 };

        /// <summary>
        /// Alarm quantity for each configuration, in the same row order as the other
        /// per-configuration tables, from 20 for LDR3 down to 4 for LDR2.
        /// </summary>
        public static byte[] CONFIG_CANT_ALARMS = {20, 4, 10, 20, 20, 20, 20};
        /// <summary>
        /// The four CAN channel types. Their indexes select entries of CONFIG_CANT_CAN_TYPE and
        /// CONFIG_OFF_CAN_TYPE.
        /// </summary>
        public static string[] LIST_TYPE_CAN_CH = {
                    "CAN_MASTER", "CAN_DEVICE_TXRX", "CAN_DEVICE_RX", "CAN_CHANNEL"
        };
        /// <summary>
        /// CAN channels of each type: one master, eight devices that transmit and receive, eight
        /// receive-only devices and 58 plain channels. The total, 1+8+8+58 = 75, is the CAN count
        /// in CONFIG_NCH_SUBG for every configuration that has CAN.
        /// </summary>
        public static byte[] CONFIG_CANT_CAN_TYPE = {1, 8, 8, 58 };
        /// <summary>
        /// Running sums of CONFIG_CANT_CAN_TYPE, so the master is C00, TX/RX devices are C01..C08,
        /// RX devices are C09..C16 and channels are C17..C74. C00 is the entry CH_PREDEF_NAME names
        /// "Ptc CAN" or "Ad CAN-0".
        /// </summary>
        public static byte[] CONFIG_OFF_CAN_TYPE = {0, 1, 9, 17 };

        /// <summary>
        /// The two OBD2 channel types, indexing CONFIG_CANT_OBD_TYPE and CONFIG_OFF_OBD_TYPE.
        /// </summary>
        public static string[] LIST_TYPE_OBD_CH = {
                    "OBD2_MASTER", "OBD2_CHANNEL"
        };
        /// <summary>
        /// One OBD2 master plus 29 channels. The total of 30 matches LDR3's OBD2 count, and LDR3 is
        /// the only configuration with an OBD2 subgroup ('B').
        /// </summary>
        public static byte[] CONFIG_CANT_OBD_TYPE = { 1, 29 };
        /// <summary>
        /// The master is B00, predefined as "Ptc OBD2", and channels run from B01 to B29, the
        /// running sum of the counts above.
        /// </summary>
        public static byte[] CONFIG_OFF_OBD_TYPE = { 0, 1 };
        /// <summary>
        /// Paddle-shift channel types in the order master, shifts, valves. PSHF_TYPE and
        /// PSHF_TYPE_STR use the same order.
        /// </summary>
        public static string[] LIST_TYPE_SHF_CH = {
                    "PSHF_MASTER", "PSHF_SHIFTS", "PSHF_VALVES"
        };
        /// <summary>
        /// One master, four shift channels and four valve channels. The total of 9 matches the 'F'
        /// count in the LDR2 and SPARK-ECU-CONV rows of CONFIG_NCH_SUBG.
        /// </summary>
        public static byte[] CONFIG_CANT_SHF_TYPE = { 1, 4, 4 };
        /// <summary>
        /// The offsets place the master at F00 ("PShift Status"), shifts at F01..F04 (Up, Down,
        /// Neutral and Reverse Shift) and valves at F05..F08, matching the predefined names for
        /// LDR2 and SPARK-ECU-CONV.
        /// </summary>
        public static byte[] CONFIG_OFF_SHF_TYPE = { 0, 1, 5 };
        /// <summary>
        /// Motor-driver channel types. MDRV_TYPE and MDRV_TYPE_STR list the same six in the same
        /// order, from Control to Source.
        /// </summary>
        public static string[] LIST_TYPE_MDRV_CH = {
                    "MDRV_CTRL", "MDRV_STATES", "MDRV_GEN", "MDRV_MAN", "MDRV_SIM", "MDRV_SRC"
        };
        /// <summary>
        /// Sizes per motor-driver type. The total, 1+2+5+5+5+5 = 23, equals MOTO's 'T' count in
        /// CONFIG_NCH_SUBG.
        /// </summary>
        public static byte[] CONFIG_CANT_MDRV_TYPE = { 1, 2, 5, 5, 5, 5 };
        /// <summary>
        /// Running sums of CONFIG_CANT_MDRV_TYPE. Control is T00 ("MD Ctrl"), states are T01..T02,
        /// generators T03..T07, manual T08..T12, simulator T13..T17 and sources T18..T22.
        /// </summary>
        public static byte[] CONFIG_OFF_MDRV_TYPE = { 0, 1, 3, 8, 13, 18  };

        /// <summary>
        /// Dashboard channel types. The first five codes of DASH_TYPE follow this order, with
        /// master 0, tachometer 1, lap-time reference 2, generic 3 and screen 4.
        /// </summary>
        public static string[] LIST_TYPE_DSH_CH = {
            "DSH_MASTER", "DSH_TACH", "DSH_LTIMEREF", "DSH_GENERIC", "DSH_SCREEN"
        };
        /// <summary>
        /// One master, one tachometer, one lap-time reference, 27 generic items and 4 screen
        /// events. The total of 34 equals the 'U' count for ShiftLights and DashDisplay.
        /// </summary>
        public static byte[] CONFIG_CANT_DSH_TYPE = { 1, 1, 1, 27, 4 };
        /// <summary>
        /// Running sums of CONFIG_CANT_DSH_TYPE: master U00 ("AdDisplay"), tachometer U01
        /// ("AdTach"), reference U02, generic U03..U29 and screen events U30..U33.
        /// </summary>
        public static byte[] CONFIG_OFF_DSH_TYPE = { 0, 1, 2, 3, 30 };

        /// <summary>
        /// Predefined Name For eache one .ini (defined channels)
        /// </summary>
        static readonly string[][][] CH_PREDEF_NAME = {
        new string[][] { //LDR3
            new string[]{"D00", "Calendario","" },
            new string[]{"S00", "Ptc RPM","RPM"},
            new string[]{"S01", "PtcRunLapTime","seg"},
            new string[]{"S02", "Ptc InitOper","" },
            new string[]{"S03", "Ptc Beacon","" },
            new string[]{"S04", "Ptc LapNumber","" },
            new string[]{"S05", "Ptc Distance","m"},
            new string[]{"S06", "Ptc LapTime","seg"},
            new string[]{"S07", "Pres.Aceite", ""},
            new string[]{"S08", "Temperaturas", ""},
            new string[]{"S09", "Muy Grave", ""},
            new string[]{"S10", "ControlAlarmas", ""},
            new string[]{"S11", "Ptc Status", ""},
            new string[]{"S12", "Ptc System", ""},
            new string[]{"C00", "Ptc CAN", ""},
            new string[]{"B00", "Ptc OBD2", ""},
            new string[]{"R00", "Ptc RS232 0", ""},
            new string[]{"R01", "GPS Time","seg"},
            new string[]{"R02", "GPS Latitude", "º"},
            new string[]{"R03", "GPS Longitude","º"},
            new string[]{"R04", "GPS Speed", "km/h"},
            new string[]{"R05", "GPS CourseOG","º"},
            new string[]{"R06", "GPS Date", "date"},
            new string[]{"R07", "GPS Sats Used", ""},
            new string[]{"R08", "GPS Altitude", "m"},
            new string[]{"E00", "Scoring","%"},
            new string[]{"M00", "Ptc BatVolt", "V"},
            new string[]{"M01", "Ptc 3.3V Int", "V"},
            new string[]{"M02", "Ptc 5V Int", "V"},
            new string[]{"M03", "Ptc 5V Ext", "V"},
            new string[]{"M04", "Ptc StsBatInt", ""},
            new string[]{"P00", "Ptc Acel X", "g"},
            new string[]{"P01", "Ptc Acel Y", "g"},
            new string[]{"P02", "Ptc Acel Z", "g"},
            new string[]{"E09", "MotorUnderLoad", "seg"},
            new string[]{"E10", "MotorUse", "seg"},
            new string[]{"E11", "", "seg"},
            new string[]{"E12", "", "seg"},
            new string[]{"E17", "RPM Status", ""},
            new string[]{"E18", "RPM Control", ""},
            new string[]{"E19", "RPM Off Alarm", ""},
            new string[]{"E20", "RTC Alarm", ""},
            new string[]{"E21", "LimitCalendar", ""},
            new string[]{"E22", "Date Evt", ""},
            new string[]{"E01", "1 ScorBand", ""},
            new string[]{"E02", "2 ScorBand", ""},
            new string[]{"E03", "3 ScorBand", ""},
            new string[]{"E04", "4 ScorBand", ""},
            new string[]{"E05", "5 ScorBand", ""},
            new string[]{"E06", "6 ScorBand", ""},
            new string[]{"E07", "7 ScorBand", ""},
            new string[]{"E08", "8 ScorBand", ""},
            new string[]{"L00", "Corte Motor", ""},
            new string[]{"O00", "Led Azul", ""},
            new string[]{"O01", "Led Rojo", ""}
        },
        new string[][] { //LDR2
            new string[]{"S00", "Ptc RPM","RPM"},
            new string[]{"S01", "PtcRunLapTime","seg"},
            new string[]{"S02", "Ptc InitOper","" },
            new string[]{"S03", "Ptc Beacon","" },
            new string[]{"S04", "Ptc LapNumber","" },
            new string[]{"S05", "Ptc Distance","m"},
            new string[]{"S06", "Ptc LapTime","seg"},
            new string[]{"S07", "Alm Leve", ""},
            new string[]{"S08", "Alm Grave", ""},
            new string[]{"S09", "Alm MuyGrave", ""},
            new string[]{"S10", "ControlAlarmas", ""},
            new string[]{"S11", "Ptc Status", ""},
            new string[]{"S12", "Ptc System", ""},
            new string[]{"C00", "Ptc CAN", ""},
            new string[]{"M00", "Ptc BatVolt", "V"},
            new string[]{"M01", "Ptc 3.3V Int", "V"},
            new string[]{"M02", "Ptc 5V Int", "V"},
            new string[]{"M03", "Ptc 5V Ext", "V"},
            new string[]{"M04", "Ptc StsBatInt", ""},
            new string[]{"P00", "Ptc Acel X", "g"},
            new string[]{"P01", "Ptc Acel Y", "g"},
            new string[]{"P02", "Ptc Acel Z", "g"},
            new string[]{"Y00", "Gear", ""},
            new string[]{"Y01", "RPM Limit","RPM"},
            new string[]{"F00", "PShift Status", ""},
            new string[]{"F01", "Up Shift", ""},
            new string[]{"F02", "Down Shift", ""},
            new string[]{"F03", "Neutral Shift", ""},
            new string[]{"F04", "Reverse Shift", ""},
            new string[]{"F05", "UP Valve", ""},
            new string[]{"F06", "Spark Cut", ""},
            new string[]{"F07", "DOWN Valve", ""},
            new string[]{"F08", "BLIP Valve", ""}
        },
        new string[][] { //ATIKA
            new string[]{"D00", "Calendario","" },
            new string[]{"S00", "Ptc RPM","RPM"},
            new string[]{"S01", "PtcRunLapTime","seg"},
            new string[]{"S02", "Ptc InitOper","" },
            new string[]{"S03", "Ptc Beacon","" },
            new string[]{"S04", "Ptc LapNumber","" },
            new string[]{"S05", "Ptc Distance","m"},
            new string[]{"S06", "Ptc LapTime","seg"},
            new string[]{"S07", "Pres.Aceite", ""},
            new string[]{"S08", "Temperaturas", ""},
            new string[]{"S09", "Muy Grave", ""},
            new string[]{"S10", "ControlAlarmas", ""},
            new string[]{"S11", "Ptc Status", ""},
            new string[]{"C00", "Ptc CAN", ""},
            new string[]{"R00", "Ptc RS232 0", ""},
            new string[]{"R01", "GPS Time","seg"},
            new string[]{"R02", "GPS Latitude", "º"},
            new string[]{"R03", "GPS Longitude","º"},
            new string[]{"R04", "GPS Speed", "km/h"},
            new string[]{"R05", "GPS CourseOG","º"},
            new string[]{"R06", "GPS Date", "date"},
            new string[]{"R07", "GPS Sats Used", ""},
            new string[]{"R08", "GPS Altitude", "m"},
            new string[]{"E00", "Scoring","%"},
            new string[]{"M00", "Ptc BatVolt", "V"},
            new string[]{"M01", "Ptc 3.3V Int", "V"},
            new string[]{"M02", "Ptc 5V Int", "V"},
            new string[]{"M03", "Ptc 5V Ext", "V"},
            new string[]{"M04", "Ptc StsBatInt", ""},
            new string[]{"P00", "Ptc Acel X", "g"},
            new string[]{"P01", "Ptc Acel Y", "g"},
            new string[]{"P02", "Ptc Acel Z", "g"},
            new string[]{"E09", "MotorUnderLoad", "seg"},
            new string[]{"E10", "MotorUse", "seg"},
            new string[]{"E11", "", "seg"},
            new string[]{"E12", "", "seg"},
            new string[]{"E17", "RPM Status", ""},
            new string[]{"E18", "RPM Control", ""},
            new string[]{"E19", "RPM Off Alarm", ""},
            new string[]{"E20", "RTC Alarm", ""},
            new string[]{"E21", "LimitCalendar", ""},
            new string[]{"E22", "Date Evt", ""},
            new string[]{"E01", "1 ScorBand", ""},
            new string[]{"E02", "2 ScorBand", ""},
            new string[]{"E03", "3 ScorBand", ""},
            new string[]{"E04", "4 ScorBand", ""},
            new string[]{"E05", "5 ScorBand", ""},
            new string[]{"E06", "6 ScorBand", ""},
            new string[]{"E07", "7 ScorBand", ""},
            new string[]{"E08", "8 ScorBand", ""},
            new string[]{"L00", "Corte Motor", ""},
            new string[]{"O01", "Led Rojo", ""},
            new string[]{"S12", "BT Status", ""},
            new string[]{"S13", "BT VirtualPot", "%"},
            new string[]{"S14", "BT ChSource", "" },
            new string[]{ "O00", "GenSignal", "%"},
            new string[]{"H18", "BT Cycles", ""},
            new string[]{"H19", "BT Time", "seg"}
        },
        new string[][] { //SPARK-ECU-CONV
            new string[]{"D00", "Calendario","" },
            new string[]{"S00", "Ptc RPM","RPM"},
            new string[]{"S01", "PtcRunLapTime","seg"},
            new string[]{"S02", "Ptc InitOper","" },
            new string[]{"S03", "Ptc Beacon","" },
            new string[]{"S04", "Ptc LapNumber","" },
            new string[]{"S05", "Ptc Distance","m"},
            new string[]{"S06", "Ptc LapTime","seg"},
            new string[]{"S07", "Alm Leve", ""},
            new string[]{"S08", "Alm Grave", ""},
            new string[]{"S09", "Alm MuyGrave", ""},
            new string[]{"S10", "ControlAlarmas", ""},
            new string[]{"S11", "Ptc Status", ""},
            new string[]{"S12", "Ptc System", ""},
            new string[]{"C00", "Ptc CAN", ""},
            new string[]{"R00", "Ptc RS232 0", ""},
            new string[]{"R01", "GPS Time","seg"},
            new string[]{"R02", "GPS Latitude", "º"},
            new string[]{"R03", "GPS Longitude","º"},
            new string[]{"R04", "GPS Speed", "km/h"},
            new string[]{"R05", "GPS CourseOG","º"},
            new string[]{"R06", "GPS Date", "date"},
            new string[]{"R07", "GPS Sats Used", ""},
            new string[]{"R08", "GPS Altitude", "m"},
            new string[]{"E00", "Scoring","%"},
            new string[]{"M00", "Ptc BatVolt", "V"},
            new string[]{"M01", "Ptc 3.3V Int", "V"},
            new string[]{"M02", "Ptc 5V Int", "V"},
            new string[]{"M03", "Ptc 5V Ext", "V"},
            new string[]{"M04", "Ptc StsBatInt", ""},
            new string[]{"P00", "Ptc Acel X", "g"},
            new string[]{"P01", "Ptc Acel Y", "g"},
            new string[]{"P02", "Ptc Acel Z", "g"},
            new string[]{"Y00", "Gear", ""},
            new string[]{"Y01", "RPM Limit","RPM"},
            new string[]{"F00", "PShift Status", ""},
            new string[]{"F01", "Up Shift", ""},
            new string[]{"F02", "Down Shift", ""},
            new string[]{"F03", "Neutral Shift", ""},
            new string[]{"F04", "Reverse Shift", ""},
            new string[]{"F05", "UP Valve", ""},
            new string[]{"F06", "Spark Cut", ""},
            new string[]{"F07", "DOWN Valve", ""},
            new string[]{"F08", "BLIP Valve", ""}
        },
         new string[][] { //MOTO
            new string[]{"D00", "Calendario","" },
            new string[]{"S00", "Ptc RPM","RPM" },
            new string[]{"S02", "Ptc InitOper","" },
            new string[]{"S07", "Alm Leve", "" },
            new string[]{"S08", "Alm Grave", "" },
            new string[]{"S09", "Alm MuyGrave", "" },
            new string[]{"S10", "ControlAlarmas", "" },
            new string[]{"S11", "Ptc Status", "" },
            new string[]{"C00", "Ptc CAN", "" },
            new string[]{"M00", "Ptc BatVolt", "V" },
            new string[]{"M01", "Ptc 3.3V Int", "V" },
            new string[]{"M02", "Ptc 5V Int", "V" },
            new string[]{"M03", "Ptc 5V Ext", "V" },
            new string[]{"M04", "Ptc StsBatInt", "" },
            new string[]{"P00", "Ptc Acel X", "g" },
            new string[]{"P01", "Ptc Acel Y", "g" },
            new string[]{"P02", "Ptc Acel Z", "g" },
            new string[]{"T00", "MD Ctrl", "" },
            new string[]{"T01", "MT Cycles", "" },
            new string[]{"T02", "MD Time", "seg" }
        },
        new string[][] { //ShiftLights
            new string[]{"S00", "Ad RPM", "RPM" },
            new string[]{"S01", "Ad RunLapTime", "seg" },
            new string[]{"S02", "Ad InitOper", "" },
            new string[]{"S03", "Ad Beacon", "" },
            new string[]{"S04", "Ad LapNumber", "" },
            new string[]{"S05", "Ad Distance", "m" },
            new string[]{"S06", "Ad LapTime", "seg" },
            new string[]{"S07", "Alm Leve", "" },
            new string[]{"S08", "Alm Grave", "" },
            new string[]{"S09", "Alm MuyGrave", "" },
            new string[]{"S13", "Ad LapDist", "m" },
            new string[]{"S14", "Ad LapSpeed","km/h"},
            new string[]{"S10", "ControlAlarmas", "" },
            new string[]{"S11", "Ad Status", "" },
            new string[]{"S12", "Ad System", "" },
            new string[]{"C00", "Ad CAN-0", "" },
            new string[]{"R00", "Ad RS232-0", "" },
            new string[]{"R01", "GPS Time", "seg" },
            new string[]{"R02", "GPS Latitude", "º" },
            new string[]{"R03", "GPS Longitude", "º" },
            new string[]{"R04", "GPS Speed", "km/h" },
            new string[]{"R05", "GPS CourseOG", "º" },
            new string[]{"R06", "GPS Date", "date" },
            new string[]{"R07", "GPS Sats Used", "" },
            new string[]{"R08", "GPS Altitude", "m" },
            new string[]{"E00", "Scoring", "%" },
            new string[]{"M00", "Ad BatVolt", "V" },
            new string[]{"M01", "Ad 3.3V Int", "V" },
            new string[]{"M02", "Ad 5V Int", "V" },
            new string[]{"M03", "Ad 5V Ext", "V" },
            new string[]{"E01", "1 ScorBand", "" },
            new string[]{"E02", "2 ScorBand", "" },
            new string[]{"E03", "3 ScorBand", "" },
            new string[]{"E04", "4 ScorBand", "" },
            new string[]{"E05", "5 ScorBand", "" },
            new string[]{"E06", "6 ScorBand", "" },
            new string[]{"E07", "7 ScorBand", "" },
            new string[]{"E08", "8 ScorBand", "" },
            new string[]{"Y00", "Gear", "" },
            new string[]{"Y01", "RPM Limit", "RPM" },
            new string[]{"Y02", "AdLapTimeRef", "seg" },
            new string[]{"Y03", "AdLapTimeDif", "seg" },
            new string[]{"Y04", "AdLambda", "" },
            new string[]{"U00", "AdDisplay", "" },
            new string[]{"U01", "AdTach", "" },
            new string[]{"X00", "SLModule", "" }
        },
        new string[][] { //DashDisplay
            new string[]{"S00", "Ad RPM", "RPM" },
            new string[]{"S01", "Ad RunLapTime", "seg" },
            new string[]{"S02", "Ad InitOper", "" },
            new string[]{"S03", "Ad Beacon", "" },
            new string[]{"S04", "Ad LapNumber", "" },
            new string[]{"S05", "Ad Distance", "m" },
            new string[]{"S06", "Ad LapTime", "seg" },
            new string[]{"S07", "Alm Leve", "" },
            new string[]{"S08", "Alm Grave", "" },
            new string[]{"S09", "Alm MuyGrave", "" },
            new string[]{"S13", "Ad LapDist", "m" },
            new string[]{"S14", "Ad LapSpeed","km/h" },
            new string[]{"S10", "ControlAlarmas", "" },
            new string[]{"S11", "Ad Status", "" },
            new string[]{"S12", "Ad System", "" },
            new string[]{"C00", "Ad CAN-0", "" },
            new string[]{"R00", "Ad RS232-0", "" },
            new string[]{"R01", "GPS Time", "seg" },
            new string[]{"R02", "GPS Latitude", "º" },
            new string[]{"R03", "GPS Longitude", "º" },
            new string[]{"R04", "GPS Speed", "km/h" },
            new string[]{"R05", "GPS CourseOG", "º" },
            new string[]{"R06", "GPS Date", "date" },
            new string[]{"R07", "GPS Sats Used", "" },
            new string[]{"R08", "GPS Altitude", "m" },
            new string[]{"E00", "Scoring", "%" },
            new string[]{"M00", "Ad BatVolt", "V" },
            new string[]{"M01", "Ad 3.3V Int", "V" },
            new string[]{"M02", "Ad 5V Int", "V" },
            new string[]{"M03", "Ad 5V Ext", "V" },
            new string[]{"E01", "1 ScorBand", "" },
            new string[]{"E02", "2 ScorBand", "" },
            new string[]{"E03", "3 ScorBand", "" },
            new string[]{"E04", "4 ScorBand", "" },
            new string[]{"E05", "5 ScorBand", "" },
            new string[]{"E06", "6 ScorBand", "" },
            new string[]{"E07", "7 ScorBand", "" },
            new string[]{"E08", "8 ScorBand", "" },
            new string[]{"Y00", "Gear", "" },
            new string[]{"Y01", "RPM Limit", "RPM" },
            new string[]{"Y02", "AdLapTimeRef", "seg" },
            new string[]{"Y03", "AdLapTimeDif", "seg" },
            new string[]{"Y04", "AdLambda", "" },
            new string[]{"U00", "AdDisplay", "" },
            new string[]{"U01", "AdTach", "" },
            new string[]{"X00", "SLModule", "" }
        }

    }; //#   CH_PREDEF_NAME[CONFIG][ID_CHANNEL]

      
        /// <summary>
        /// ID-PIN for predefinded thal not permit to edit 
        /// </summary>
        public static readonly string[][] CH_PIN_NAME =
    {
            new string[] {"A00", "A4"},
            new string[] {"A01", "B4"},
            new string[] {"A02", "C4"},
            new string[] {"A03", "D4"},
            new string[] {"A04", "E4"},
            new string[] {"A05", "F4"},
            new string[] {"A06", "A3"},
            new string[] {"A07", "B3"},
            new string[] {"A08", "C3"},
            new string[] {"A09", "D3"},
            new string[] {"A10", "E3"},
            new string[] {"A11", "F3"},
            new string[] {"N00", "G4-G3"},
            new string[] {"N01", "H4-H3"},
            new string[] {"L00", "J4"},
            new string[] {"L01", "J3"},
            new string[] {"O00", "K4"},
            new string[] {"O01", "K3"},
            new string[] {"C00", "A2-A1"},
            new string[] {"R00", "D2-D1"},
            new string[] {"B00", "H2"},
            new string[] {"L02", "H2"}
        };

        /// <summary>
        /// Allowed sampling choices, kept in ascending order from 0 to 200. UInt16 leaves room for
        /// values above 255.
        /// </summary>
        public static readonly UInt16[] ADQ_SAMPLING = { 0, 1, 2, 5, 10, 20, 25, 50, 100, 200 };

        /// <summary>
        /// Polarity codes. GRAL_CNF_POLARIDAD_STR labels each one at the same index.
        /// </summary>
        public static readonly Byte[] GRAL_CNF_POLARIDAD = { 0, 1};
        /// <summary>
        /// Labels for the polarity codes: 0 is "Bajo" (low) and 1 is "Alto" (high).
        /// </summary>
        public static readonly string[] GRAL_CNF_POLARIDAD_STR = { "Bajo", "Alto"};

        /// <summary>
        /// Comparison operators as single characters: equal, not equal, less than and greater than.
        /// </summary>
        public static readonly Char[] GRAL_CNF_CMP = {'=','!','<','>'};  //Comparadores

        /// <summary>
        /// Input type codes stored as characters. MIXIN_TYPE_STR holds the label at the same index,
        /// so 'T' at 1 is shown as "Temperatura".
        /// </summary>
        public static readonly Char[] MIXIN_TYPE = { 'A', 'T', 'L' }; // 'A'=Analogica, 'L'=Logica, 'T'=Temperatura----."IN_TYPE=A"
        /// <summary>
        /// Labels for MIXIN_TYPE. Its third entry, 'L', is labelled "Digital".
        /// </summary>
        public static readonly string[] MIXIN_TYPE_STR = { "Analógica", "Temperatura", "Digital" };
        /// <summary>
        /// Resistor setting codes. Each code equals its own index, so it also indexes
        /// MIXIN_RESISTOR_STR directly.
        /// </summary>
        public static readonly Byte[] MIXIN_RESISTOR = {0,1,2};     //0=Ninguno, 1=Pull_Up, 2=Pull_Down ----"RESIS=A"
        /// <summary>
        /// Labels for MIXIN_RESISTOR: none, pull-up, pull-down.
        /// </summary>
        public static readonly string[] MIXIN_RESISTOR_STR = { "Ninguno", "Pull-Up", "Pull-Down" };
        /// <summary>
        /// Pulse input type codes. PULSE_IN_TYPE_STR labels them by index, so 'R' at 1 is "RPM".
        /// </summary>
        public static readonly Char[] PULSE_IN_TYPE = { 'L', 'R', 'V'}; // 'L'=Logica, 'R'=RPM, 'V'=Velocidad ----    "IN_TYPE=L"
        /// <summary>
        /// Labels for PULSE_IN_TYPE, in the same order.
        /// </summary>
        public static readonly string[] PULSE_IN_TYPE_STR = { "Lógico", "RPM", "Velocidad" };

        /// <summary>
        /// PWM output type codes 0..2. Each code equals its index in PWM_OUT_TYPE_STR.
        /// </summary>
        public static readonly Byte[] PWM_OUT_TYPE = { 0, 1, 2}; // '0'=Pwm, '1'=Logica, '2'=Frecuencia----    "IN_TYPE=L"
        /// <summary>
        /// Labels for PWM_OUT_TYPE: PWM, logic output and frequency.
        /// </summary>
        public static readonly string[] PWM_OUT_TYPE_STR = { "PWM", "Lógico", "Frecuencia"};

        /// <summary>
        /// Serial bit rates. They are stored as uint because 115200 is larger than the UInt16 limit
        /// of 65535.
        /// </summary>
        public static readonly uint[] RS232_BPS = { 4800, 9600, 14400, 19200, 38400, 57600, 115200 };
        /// <summary>
        /// CAN direction codes. Each code is its index in CAN_DIR_STR.
        /// </summary>
        public static readonly Byte[]   CAN_DIR = { 0, 1}; // '0'=Recepción, '1'=Transmisión
        /// <summary>
        /// Labels for CAN_DIR: reception and transmission.
        /// </summary>
        public static readonly string[] CAN_DIR_STR = { "Recepción", "Transmisión"};
        /// <summary>
        /// Signal byte order codes. Motorola means big-endian and Intel means little-endian, the
        /// usual CAN signal conventions.
        /// </summary>
        public static readonly Byte[]   CAN_ALIGN = { 0, 1}; // '0'=Motorola, '1'=Intel
        /// <summary>
        /// Labels for CAN_ALIGN, in the same index order.
        /// </summary>
        public static readonly string[] CAN_ALIGN_STR = { "Motorola", "Intel" };
        /// <summary>
        /// CAN identifier mode codes: standard and extended frames.
        /// </summary>
        public static readonly Byte[]   CAN_MODE = { 0, 1}; // '0'=Estandar, '1'=Extendido
        /// <summary>
        /// Labels for CAN_MODE, in the same index order.
        /// </summary>
        public static readonly string[] CAN_MODE_STR = { "Estandar", "Extendido" };
        /// <summary>
        /// CAN data layout codes 0..6. Each code indexes CAN_TDATA_STR.
        /// </summary>
        public static readonly Byte[]   CAN_TDATA = { 0, 1, 2, 3, 4, 5, 6}; // Uso reservado--> Debe estar  de acuerdo a denifición del firmware del lm3s8962
        /// <summary>
        /// Seven labels, one for each CAN_TDATA code. Both arrays must keep the same length.
        /// </summary>
        public static readonly string[] CAN_TDATA_STR = { "Simple", "Motec Set1", "Motec Set2", "Compuesto", "Secuencial", "AdDash", "Shift-Ligths" }; // Strring Desnormalizado
        /// <summary>
        /// Transmit rate choices that fit in a byte; the largest is 100.
        /// </summary>
        public static readonly Byte[]   CAN_TX_HZ = { 0, 1, 5, 10, 25, 50, 100 };
        /// <summary>
        /// Extended transmit rate list. It repeats CAN_TX_HZ and adds 200, 500 and 1000, so UInt16
        /// is needed because 1000 exceeds the byte limit of 255.
        /// </summary>
        public static readonly UInt16[] CAN_TX_HIGH_HZ = { 0, 1, 5, 10, 25, 50, 100, 200, 500, 1000 };
        /// <summary>
        /// CAN bus rates in kbit/s. The full rate of 1,000,000 bit/s would not fit in UInt16, but
        /// 1000 does.
        /// </summary>
        public static readonly UInt16[] CAN_BPS = { 125, 250, 500, 1000 };

        /// <summary>
        /// OBD2 protocol codes 0..2. Each code indexes OBD2_PROT_STR.
        /// </summary>
        public static readonly Byte[]   OBD2_PROT = { 0, 1, 2}; // '0'=KWP1281, '1'=CAN J2284, '2'=KW2000 Std
        /// <summary>
        /// Labels for OBD2_PROT, in the same order.
        /// </summary>
        public static readonly string[] OBD2_PROT_STR = { "KW1281", "CAN J2284", "KW2000" };
        /// <summary>
        /// Ten conversion formulas for raw OBD2 data, selected by their index 0..9. The trailing
        /// comments show A and B as raw bytes, A2 and B2 as later bytes, and C and D as
        /// coefficients. For example, formula 1 with A=1, B=0, C=0.013889 and D=-40 gives
        /// (1*256+0)*0.013889-40 = -36.444416. Formula 2 is the same with the two bytes swapped, so
        /// B is the high byte.
        /// </summary>
        public static readonly string[] OBD2_TCONV_STR = {                                  // Funcion con coeficientes originales de Datos-Crudos
            "(A * B * C) + D",                                                              //(0)Func1   -> (peeAsc[0]*256+peeAsc[1])*0.2
            "[((A * 256) + B) * C] + D",                                                    //(1)Func2   -> (peeAsc[0]*256+peeAsc[1])*0.013889-40.0
            "[((B * 256) + A) * C] + D",                                                    //(2)Func3   -> (peeAsc[1]*256+peeAsc[0])*0.013889-40.0
            "A * (B - C) * D",                                                              //(3)Func4   -> (peeAsc[0]-128)*100.0/128.0
            "B * (A - C) * D",                                                              //(4)Func5   -> (peeAsc[1]-128)*200.0/128.0
            "(A * C) + (B * D)",                                                            //(5)Func6   -> peeAsc[0]/200.0*255.0+peeAsc[1]*255.0/256.0
            "(C * B) / A",                                                                  //(6)Func7   -> (255.0*peeAsc[1])/peeAsc[0]
            "[((A2 * 256) + B2) * C] + D",                                                  //(7)Func8   -> (peeAsc[2]*2569+peeAsc[3])*0.1
            "(A * 65536) + (B * 256) + A2",                                                 //(8)Func9   -> (peeAsc[0]*65536+peeAsc[1]*256+peeAsc[0])
            "(B * 65536) + (A2 * 256) + B2"                                                 //(9)Func10  -> (peeAsc[1]*65536+peeAsc[2]*256+peeAsc[1])
        };

        /// <summary>
        /// Links each error channel to the mixed input with the same number: H00 goes with A00,
        /// through H11 with A11. These twelve pairs cover the twelve mixed inputs A00..A11.
        /// </summary>
        public static readonly string[][] ERRORS_PREDEF_CH_IN = { 
            new string[]{"H00", "A00"},new string[]{"H01", "A01"}, new string[]{"H02", "A02"},new string[]{"H03", "A03"},new string[]{"H04", "A04"},new string[]{"H05", "A05"},
            new string[]{"H06", "A06"},new string[]{"H07", "A07"}, new string[]{"H08", "A08"},new string[]{"H09", "A09"},new string[]{"H10", "A10"},new string[]{"H11", "A11"}
        };
        /// <summary>
        /// Result modes for a logic event, stored as characters. EVENT_LOGIC_RESULT_STR labels them
        /// by index.
        /// </summary>
        public static readonly Char[] EVENT_LOGIC_RESULT = { 'L', 'C', 'V', 'M' }; //='L'=ResultadoLogico, 'C'=Cuenta, 'V'=Cuenta-ResteAuto 'M'-Matematica
        /// <summary>
        /// Labels for EVENT_LOGIC_RESULT: logic, counter, auto-reset counter and math.
        /// </summary>
        public static readonly string[] EVENT_LOGIC_RESULT_STR = { "Lógico", "Contador", "Contador Auto-Reset", "Matemático"};
        /// <summary>
        /// Extended result modes. The first four entries are identical to EVENT_LOGIC_RESULT, so
        /// indexes 0..3 mean the same in both arrays. 'D' and 'B' are added at 4 and 5.
        /// </summary>
        public static readonly Char[] EVENT_LOGIC_ADV_RESULT = { 'L', 'C', 'V', 'M', 'D', 'B' }; //='L'=ResultadoLogico, 'C'=Cuenta, 'V'=Cuenta-ResteAuto 'M'-Matematica
        /// <summary>
        /// Labels for EVENT_LOGIC_ADV_RESULT. The last two are a decrementing timer and an
        /// auto-reset timer.
        /// </summary>
        public static readonly string[] EVENT_LOGIC_ADV_RESULT_STR = { "Lógico", "Contador", "Contador Auto-Reset", "Matemático", "Tiempo Decremental", "Tiempo Auto-reset" };
        /// <summary>
        /// Operator codes for math items. The character values 0..6 equal their indexes, so code 3
        /// selects "*" in EVENT_L_MATH_OP_ITEM_STR.
        /// </summary>
        public static readonly Char[] EVENT_L_MATH_OP_ITEM = {(Char)0, (Char)1, (Char)2, (Char)3, (Char)4, (Char)5, (Char)6 };
        /// <summary>
        /// Operator symbols by code. Code 0 maps to an empty string, which is the "no operator"
        /// slot.
        /// </summary>
        public static readonly string[] EVENT_L_MATH_OP_ITEM_STR = {"", "+", "-", "*", "/", "MOD", "AND"};
        /// <summary>
        /// Group function codes 0..5. As with the item operators, each code equals its index.
        /// </summary>
        public static readonly Char[] EVENT_L_MATH_OP_GROUP = {(Char)0, (Char)1, (Char)2, (Char)3, (Char)4, (Char)5};
        /// <summary>
        /// Group function names by code. Code 0 is empty, then ABS, MIN, MAX, NAT and INT.
        /// </summary>
        public static readonly string[] EVENT_L_MATH_OP_GROUP_STR = {"", "ABS", "MIN", "MAX", "NAT", "INT" };

        /// <summary>
        /// Codes for system-channel kinds, 0..4. The order of SYS_TYPE_STR matches the predefined
        /// Y00..Y04 names: Gear, RPM Limit, AdLapTimeRef, AdLapTimeDif and AdLambda.
        /// </summary>
        public static readonly Byte[]   SYS_TYPE = { 0, 1, 2, 3, 4}; // 'N'=Ninguna, 'R'=RPM limit, 'T'=Tiempo de Vuelta Ref, 'L'=Lapso de Tiempo reference, 'G'=Cambio en Caja
        /// <summary>
        /// Labels for SYS_TYPE, indexed by code.
        /// </summary>
        public static readonly string[] SYS_TYPE_STR = { "Gear", "RPM Limit", "LapTime Reference", "LapTime Difference", "Lambda" };

        /// <summary>
        /// Paddle-shift kinds, in the same order as LIST_TYPE_SHF_CH.
        /// </summary>
        public static readonly Byte[]   PSHF_TYPE = { 0, 1, 2}; // '0'=Master, '1'=Cambios, '2'=Valvulas
        /// <summary>
        /// Labels for PSHF_TYPE: master, shifts and valves.
        /// </summary>
        public static readonly string[] PSHF_TYPE_STR = { "Master", "Shifts", "Valves" };

        /// <summary>
        /// Master operating modes for the paddle shift: none or automatic.
        /// </summary>
        public static readonly Byte[]   PSHF_MASTER_MODE = { 0, 1}; // '0'=None, '1'=Automatico
        /// <summary>
        /// Labels for PSHF_MASTER_MODE, indexed by code.
        /// </summary>
        public static readonly string[] PSHF_MASTER_MODE_STR = { "Ninguno", "Automatico" };

        /// <summary>
        /// Valve control modes: none, or the timing control labelled "Close Loop".
        /// </summary>
        public static readonly Byte[]   PSHF_VALVE_MODE = { 0, 1}; // '0'=None, '1'=Control-Timing
        /// <summary>
        /// Labels for PSHF_VALVE_MODE, indexed by code.
        /// </summary>
        public static readonly string[] PSHF_VALVE_MODE_STR = { "Ninguno", "Close Loop" };

        /// <summary>
        /// Valve direction codes: up and down.
        /// </summary>
        public static readonly Byte[]   PSHF_VALVES_FUNC = { 0, 1}; // '0'=UP, '1'=DOWN
        /// <summary>
        /// Labels for PSHF_VALVES_FUNC, indexed by code.
        /// </summary>
        public static readonly string[] PSHF_VALVES_FUNC_STR = { "Up", "Down" };

        /// <summary>
        /// Status codes 0..2. They have no paired string array in this file. Only ATIKA's
        /// predefined list has the matching "BT Status" channel, S12.
        /// </summary>
        public static readonly Byte[]   BT_STS = { 0, 1, 2 }; // '0'=Apagado, '1'=Activado, '2'=Manual
        /// <summary>
        /// Source codes 0..5. ATIKA's predefined "BT ChSource" channel, S14, is the one that
        /// carries this choice.
        /// </summary>
        public static readonly Byte[]   BT_SOURCE = { 0, 1, 2, 3, 4, 5 };  // '0'=None, '1'=Rpm, '2'=Gb Speed, '3'=Km/h Speed, '4'=Log_EventIndex, '5'=Log_Aux, 6..255 = Ch-156 
        /// <summary>
        /// Motor-driver kind codes 0..5, in the same order as LIST_TYPE_MDRV_CH.
        /// </summary>
        public static readonly Byte[]   MDRV_TYPE = { 0, 1, 2, 3, 4, 5 };
        /// <summary>
        /// Labels for MDRV_TYPE, indexed by code.
        /// </summary>
        public static readonly string[] MDRV_TYPE_STR = { "Control", "State", "Generator", "Manual", "Simulator", "Source" };

        /// <summary>
        /// Control mode codes 0..3 for the motor driver. They have no label array here.
        /// </summary>
        public static readonly Byte[]   MDRV_CTRL = { 0, 1, 2, 3 };

        /// <summary>
        /// Simulator type codes 0..3. Each code equals its index.
        /// </summary>
        public static readonly Byte[]   MDRV_SIM_TYPE = { 0, 1, 2, 3 };
        /// <summary>
        /// Generator type codes: two choices, 0 and 1.
        /// </summary>
        public static readonly Byte[]   MDRV_GEN_TYPE = { 0, 1 };
        /// <summary>
        /// Source codes 0..3 for the motor driver's source channels.
        /// </summary>
        public static readonly Byte[]   MDRV_SOURCE = { 0, 1, 2, 3 };

        /// <summary>
        /// Dashboard kind codes. They are not all equal to their indexes: index 5 holds 255 for
        /// "Reservado". A code must therefore be found by searching this array before it is used
        /// with DASH_TYPE_STR, not used directly as an index.
        /// </summary>
        public static readonly Byte[]   DASH_TYPE = { 0, 1, 2, 3, 4, 255 };
        /// <summary>
        /// Labels for DASH_TYPE by position, with position 5 labelling code 255.
        /// </summary>
        public static readonly string[] DASH_TYPE_STR = { "Master", "Tacometro", "Lap Time Dif.", "Generico", "Screen Event", "Reservado" };
        /// <summary>
        /// Display method codes for generic dashboard items: simple or flashing.
        /// </summary>
        public static readonly Byte[]   DASH_GENERIC_METHOD = { 0, 1 };
        /// <summary>
        /// Labels for DASH_GENERIC_METHOD, indexed by code.
        /// </summary>
        public static readonly string[] DASH_GENERIC_METHOD_STR = { "Simple", "Flash" };
        /// <summary>
        /// Screen event codes 0..4. Each code indexes DASH_SCREEN_EVT_STR.
        /// </summary>
        public static readonly Byte[]   DASH_SCREEN_EVT = { 0, 1, 2, 3, 4 };
        /// <summary>
        /// Labels for DASH_SCREEN_EVT: none, change screen, lap cut, scroll and clear data.
        /// </summary>
        public static readonly string[] DASH_SCREEN_EVT_STR = { "Ninguno", "Cambio Pantalla", "Corte Vuelta", "Scroll", "Borrar datos" };

        /// <summary>
        /// Module type codes. Only the ShiftLights and DashDisplay rows have a module subgroup
        /// ('X', 5 channels), and X00 is predefined as "SLModule".
        /// </summary>
        public static readonly Byte[]   MOD_TYPE = { 0, 1 };
        /// <summary>
        /// Labels for MOD_TYPE: none and Shift-Lights.
        /// </summary>
        public static readonly string[] MOD_TYPE_STR = { "Ninguno", "Shift-Lights" };

        #endregion //Constants
    }
}
