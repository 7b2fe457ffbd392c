/*
 * Declares, inside the partial class ptcBConfig, the enums and plain data types that other code
 * fills in and reads; apart from one constructor, nothing here sets any values. The types nest:
 * BConfig holds GroupCH entries, each GroupCH holds SubGroupCH entries, and each SubGroupCH holds
 * Channel and ChMonitor arrays. Many channel kinds (CHMotoDriver, CHModule, CHSystem, CHPShift,
 * CHRS232, CHCANBus, CHOBD2, CHDash) carry an untyped object config field for a nested settings
 * struct. Every type except ChannelInfoConfig is a struct, so assigning one copies its fields,
 * while the arrays and objects inside stay shared between the copies.
 */
using System;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {
        /// <summary>
        /// ReturnCodes has no explicit values, so OK is 0 and ERR is 1; ptcBInfo declares its own
        /// enum with the same members, and the two are distinct types that cannot be compared
        /// without a cast.
        /// </summary>
        public enum ReturnCodes { OK, ERR }

        /// <summary>
        /// Being private, ConfigCodes is usable only inside ptcBConfig; Enable is 0, Disable 1 and
        /// Invalid 2.
        /// </summary>
        private enum ConfigCodes { Enable, Disable, Invalid }

        /// <summary>
        /// A default instance has status 0 and both strings null.
        /// </summary>
        public struct ConfigExtraCANBus
        {
            public byte status;
            public string name;
            public string unidad;
        }
        /// <summary>
        /// Both strings are null in a default instance.
        /// </summary>
        public struct ConfigIdent
        {
            public string model;
            public string firmware;
        }
        /// <summary>
        /// n_model is int and n_firm is float, so a default instance holds 0 and 0.0f.
        /// </summary>
        public struct ConfigIdentNumber
        {
            public int n_model;
            public float n_firm;
        }

        /// <summary>
        /// ChannelInfoConfig is the only class here, so copying a reference shares one instance,
        /// while its info field is a struct that is copied whenever it is read into a local.
        /// </summary>
        public class ChannelInfoConfig
        {
            public string id;
            public ChannelInfo info;
            public object config;

            /// <summary>
            /// The constructor sets id from ch_id, gives info a default ChannelInfo (numbers 0,
            /// strings and type_cnf null) and gives config a bare new object. Because config is
            /// therefore never null after construction, a null test cannot show whether real
            /// settings were stored, and readers must check its runtime type before casting.
            /// </summary>
            public ChannelInfoConfig(string ch_id)
            {
                id = ch_id;
                info = new ChannelInfo();
                config = new object();
            }
        }
        /// <summary>
        /// CODE is 0 and CONFIG is 1, so a default ChBArrayValue has type CODE.
        /// </summary>
        public enum BArray_Type { CODE = 0, CONFIG = 1 }
        /// <summary>
        /// Four arrays sit next to n_campos, but nothing here ties their lengths to n_campos or to
        /// each other, and in a default instance every array is null.
        /// </summary>
        public struct BConfig
        {
            public string ID_Block;
            public uint tam_block;
            public byte n_campos;
            public string[] id_cmp;
            public string[] name_cmp;
            public uint[] tam_cmp;
            /// <summary>
            /// value_cmp entries are GroupCH structs, so an element read into a local is a copy,
            /// and changes to it reach the array only if written back.
            /// </summary>
            public GroupCH[] value_cmp;
        }
        /// <summary>
        /// n_ch is a byte, so it can count at most 255 entries even though list_ch itself may be
        /// longer.
        /// </summary>
        public struct ListCHAdq
        {
            public byte n_ch;
            public CHAdq[] list_ch;
            public uint kb_min;
        }
        /// <summary>
        /// n_subg is also a byte, topping out at 255.
        /// </summary>
        public struct GroupCH
        {
            public byte n_subg;
            public SubGroupCH[] str;
        }
        /// <summary>
        /// lst_chn and monitor are separate arrays beside n_ch; nothing here requires them to share
        /// a length or to match n_ch.
        /// </summary>
        public struct SubGroupCH
        {
            public string id;
            public string name;
            public ushort tam;
            public byte n_ch;
            public Channel[] lst_chn;
            public ChMonitor[] monitor;
        }
        /// <summary>
        /// Channel can carry a raw byte[] config and an object ch_cfg side by side; keeping the two
        /// consistent is left to the code that fills them.
        /// </summary>
        public struct Channel
        {
            public string id;
            public byte status; //hab/deshab
            public string pin;
            public ushort f_muestreo;
            public string name;
            public string unidad;
            public ushort tam;
            public byte[] config;
            public object ch_cfg;
            public bool sts_cfg;
        }
        /// <summary>
        /// ChannelCnf keeps a subset of Channel's fields, with no pin, f_muestreo, tam or raw
        /// config bytes.
        /// </summary>
        public struct ChannelCnf
        {
            public string id;
            public byte status; //hab/deshab
            public string name;
            public string unidad;
            public object ch_cfg;
        }
        /// <summary>
        /// ChannelInfo combines Channel's descriptive fields with values also found in ChMonitor
        /// (value, value_real, time, plus sts_mon and mode_mon), and adds a System.Type in type_cnf
        /// that is null by default.
        /// </summary>
        public struct ChannelInfo
        {
            public string id;
            public byte status; //hab/deshab
            public string pin;
            public ushort f_muestreo;
            public string name;
            public string unidad;
            public bool sts_cfg;
            public float value;
            public float value_real;
            public uint time;
            public bool sts_mon;
            public byte mode_mon;
            public Type type_cnf;
            public string type_ch;
        }
        public struct ChannelRefIDName
        {
            public byte refCh;
            public string id;
            public string name;
        }
        /// <summary>
        /// buf and str can both be set at once; tam_str is a ushort, so it can record at most
        /// 65535, and nothing here compares it with buf.Length.
        /// </summary>
        public struct CHEvent
        {
            public string ch_id;
            public char condicion;
            public ushort tam_str;
            public byte[] buf;
            public object str;
        }

        public struct CHEmpty
        {
            public string ch_id;
        }

        public struct CHInfoAdq
        {
            public string id;
            public byte sub_id;
            public string name;
            public string unity;
        }
        public struct CHAdq
        {
            public string id;
            public string name;
            public string type_ch;
            public ushort f_muestreo;
        }

        /// <summary>
        /// char fields such as type default to '\0' in a new instance.
        /// </summary>
        public struct CHPulseIN
        {
            public string ch_id;
            public char type;
            public byte polarity;
            public ushort diametro;
            public byte pvuelta;
        }

        /// <summary>
        /// tabla is jagged (float[][]), so each row may have its own length; n_tabla is a byte,
        /// capping the counted rows at 255.
        /// </summary>
        public struct CHMixerIN
        {
            public string ch_id;
            public char mode;
            public byte polaridad;
            public byte resistor;
            public byte n_tabla;
            public float[][] tabla;
        }

        public struct CHLogicIN
        {
            public string ch_id;
            public byte polaridad;
        }

        public struct CHPeripherical
        {
            public string ch_id;
            public byte range;
        }

        /// <summary>
        /// Same jagged table shape as CHMixerIN, paired with a ch_input string.
        /// </summary>
        public struct CHCalibration
        {
            public string ch_id;
            public string ch_input;
            public byte n_tabla;
            public float[][] tabla;
        }

        /// <summary>
        /// nitems sits beside items with no enforced link to items.Length.
        /// </summary>
        public struct CHAlarm
        {
            public string ch_id;
            public string ch_input;
            public string ch_ref;
            public byte type;
            public byte nitems;
            public CHAlarmItem[] items;
        }
        /// <summary>
        /// The two time fields are ushort and so range from 0 to 65535.
        /// </summary>
        public struct CHAlarmItem
        {
            public byte mode;
            public float vref;
            public float vcomp_act;
            public float vcomp_deact;
            public ushort tcomp_act;
            public ushort tcomp_deact;
        }

        /// <summary>
        /// dias holds CHCalendarDate entries counted by the byte n_date.
        /// </summary>
        public struct CHCalendar
        {
            public string ch_id;
            public string ch_input;
            public char type_comp;
            public float value_in;
            public byte n_date;
            public CHCalendarDate[] dias;
        }

        /// <summary>
        /// fecha defaults to DateTime.MinValue in a new instance.
        /// </summary>
        public struct CHCalendarDate
        {
            public DateTime fecha;
            public byte tipo;
            public ushort time;
        }
        public struct CHCalendarMon
        {
            public DateTime fecha;
            public float value;
            public ushort time_set;
            public ushort avail_time;
        }
        /// <summary>
        /// Because config is object, any struct stored there is boxed, and casting it back yields a
        /// copy; changes to that copy are lost unless it is boxed and stored again.
        /// </summary>
        public struct CHMotoDriver
        {
            public string ch_id;
            public byte type;
            /// <summary>
            /// tam_cnf is a byte here (max 255), as in CHSystem, CHPShift and CHDash, while
            /// CHModule, CHRS232, CHCANBus and CHOBD2 use ushort.
            /// </summary>
            public byte tam_cnf;
            public object config;
        }

        /// <summary>
        /// The four conditions are inline structs rather than an array, so a default instance holds
        /// four conditions with null ch, zero value and '\0' type_cmp.
        /// </summary>
        public struct CHMotoDriver_Ctrl
        {
            public CHMotoDriver_Condition start;
            public CHMotoDriver_Condition pause;
            public CHMotoDriver_Condition stop;
            public CHMotoDriver_Condition emergency;
        }

        public struct CHMotoDriver_Condition
        {
            public string ch;
            public float value;
            public char type_cmp;
        }

        public struct CHMotoDriver_Source
        {
            public string ch_ref;
            public string ch_gen;
            public string ch_man;
        }
        public struct CHMotoDriver_Gen
        {
            public byte type;
            public float min;
            public float max;
        }
        /// <summary>
        /// calib_init and calib_end are stored inline as CHMotodriver_Calib values.
        /// </summary>
        public struct CHMotoDriver_Sim
        {
            public byte type;
            public string ch_source;
            public CHMotodriver_Calib calib_init;
            public CHMotodriver_Calib calib_end;
        }
        public struct CHMotoDriver_SimRefs
        {
            public string ch_ref;
            public string ch_gen;
            public string ch_man;
            public string ch_source;
        }
        public struct CHMotodriver_Calib
        {
            public float reference;
            public float value;
        }

        public struct CHModule
        {
            public string ch_id;
            public byte type;
            public ushort tam_cnf;
            public object config;
        }

        /// <summary>
        /// vumeter is a single inline struct while groups is an array with no stored count.
        /// </summary>
        public struct CHModule_ShiftLight
        {
            public byte revision;
            public byte model;
            public byte brightness;
            public ushort can_address;
            public CHModule_ShiftLight_VU vumeter;
            public CHModule_ShiftLight_Group[] groups;
        }
        /// <summary>
        /// None of the arrays here has a count field; their lengths are the only count.
        /// </summary>
        public struct CHModule_ShiftLight_VU
        {
            public byte ch_a;
            public byte ch_b;
            public byte ch_mode;
            public byte mode;
            public uint limit_color;
            public ushort time_on_b4;
            public ushort time_off_b4;
            public uint[] leds_color;
            public uint[] comp_leds_color;
            public ushort[] band_leds;
            public CHModule_ShiftLight_VU_Item[] items;
        }
        /// <summary>
        /// value and each band entry are short, ranging from -32768 to 32767.
        /// </summary>
        public struct CHModule_ShiftLight_VU_Item
        {
            public short value;
            public short[] band;
        }
        public struct CHModule_ShiftLight_Group
        {
            public byte ch;
            public ushort flash_on;
            public ushort flash_off;
            public uint color_on;
            public uint color_off;
            public ushort leds;
        }

        /// <summary>
        /// The three reference slots are separate numbered fields, each pairing a string, a float
        /// and a char, rather than an array.
        /// </summary>
        public struct CHSpecial
        {
            public string ch_id;
            public string ch_ref1;
            public string ch_ref2;
            public string ch_ref3;
            public float value_ref1;
            public float value_ref2;
            public float value_ref3;
            public char type_cmp1;
            public char type_cmp2;
            public char type_cmp3;
        }
        public struct CHSystem
        {
            public string ch_id;
            public byte type;
            public byte tam_cnf;
            public object config;
        }

        public struct CHSystem_LapTimeRef
        {
            public byte tolerancia;
            public byte upd_ref;
        }
        public struct CHSystem_RPMLimit
        {
            public float value;
        }
        /// <summary>
        /// gears sits beside the byte count cant_gear with no enforced link.
        /// </summary>
        public struct CHSystem_Gear
        {
            public string ch_in;
            public byte cant_gear;
            public float v_tolerance;
            public CHSystem_GearItem[] gears;
        }
        /// <summary>
        /// number is int, unlike most counters here, which are byte.
        /// </summary>
        public struct CHSystem_GearItem
        {
            public int number;
            public float value;
            public byte vin;
            public byte vout;
            public float ratio;
        }
        public struct CHSystem_Lambda
        {
            public string ch_in;
            public float central;
            public float low_limit;
            public float high_limit;
            public float tolerance;
        }
        public struct CHPShift
        {
            public string ch_id;
            public byte type;
            public byte tam_cnf;
            public object config;
        }
        public struct CHPShift_Master
        {
            public byte modo;
            public ushort delay_inh;
            public ushort delay_afault;
            public string ch_fault;
            public char cmp_fault;
            public float value_fault;
        }
        /// <summary>
        /// Two activation sets sit inline (the second with a 2 suffix), while inh is an array of
        /// CHPShift_ShiftsItem with no stored count.
        /// </summary>
        public struct CHPShift_Shifts
        {
            public string ch_in;
            public char type_activ;
            public float value_activ;
            public ushort retention;
            public string ch_in2;
            public char type_activ2;
            public float value_activ2;
            public ushort retention2;
            public ushort delay_inh;
            public byte reint_up;
            public byte reint_down;
            public CHPShift_ShiftsItem[] inh;
        }
        public struct CHPShift_ShiftsItem
        {
            public string ch_in;
            public char type_cmp;
            public float value;
            public ushort delay;
        }
        public struct CHPShift_Valves
        {
            public byte function;
            public CHPShift_ValvesItem[] gears;
        }
        public struct CHPShift_ValvesItem
        {
            public ushort delay;
            public ushort duration;
            public string ch_inh;
            public char type_comp;
            public float value;
            public byte mode;
        }

        public struct CHErrores
        {
            public string ch_id;
            public string ch_input;
            public byte limit;
            public float low_value;
            public float high_value;
        }

        public struct CHRS232
        {
            public string ch_id;
            public char type;
            public ushort tam_cnf;
            public object config;
        }

        public struct CHRS232_Master
        {
            public uint velocidad;
        }

        public struct CHCANBus
        {
            public string ch_id;
            public char type;
            public ushort tam_cnf;
            public object config;
        }
        public struct CHCANBus_Master
        {
            public ushort velocidad;
        }
        /// <summary>
        /// ch_list entries are CHCANBus_SubCHList counted by cant_list, and each of those holds
        /// CHCANBus_SID entries counted by n_ch, giving two nested levels.
        /// </summary>
        public struct CHCANBus_SubCH
        {
            public byte type_dir;
            public byte modo;
            public uint device;
            public uint mask;
            public byte type;
            public byte align;
            public ushort timeout;
            public ushort tx_rate;
            public byte cant_list;
            public CHCANBus_SubCHList[] ch_list;
        }
        public struct CHCANBus_SubCHList
        {
            public ushort offset;
            public ushort sub_id;
            public ushort mask;
            public byte n_ch;
            public CHCANBus_SID[] lst_ch;
        }

        /// <summary>
        /// multiplier, divisor and adder are short, and a default instance has divisor 0, so code
        /// that divides by it has to check first.
        /// </summary>
        public struct CHCANBus_SID
        {
            public string ch_in;
            public byte length;
            public byte offset;
            public ushort mask;
            public short multiplier;
            public short divisor;
            public short adder;
        }
        /// <summary>
        /// len is a byte stored separately from data, so it is not updated when data changes.
        /// </summary>
        public struct CHCANBusMon
        {
            public uint time;
            public byte status;
            public uint id;
            public byte len;
            public byte[] data;
        }

        public struct CHOBD2
        {
            public string ch_id;
            public char type;
            public ushort tam_cnf;
            public object config;
        }
        /// <summary>
        /// CHOBD2_Master carries its own object config, so reaching it takes two casts: first
        /// CHOBD2.config, then this field.
        /// </summary>
        public struct CHOBD2_Master
        {
            public byte protocol;
            public ushort tam_cnf;
            public object config;
        }
        public struct CHOBD2_KW1281
        {
            public byte[] bloques;
        }
        public struct CHOBD2_SubCH
        {
            public ushort timeout;
            public ushort pid;
            public byte type_conv;
            public float aux_c;
            public float aux_d;
        }
        public struct CHDash
        {
            public string ch_id;
            public byte type;
            public byte tam_cnf;
            public object config;
        }

        public struct CHDash_Master
        {
            public byte backlight;
            public byte inter_msg_delay;
            public byte main_screen;
        }
        public struct CHDash_LapTimeDiff
        {
            public ushort refresh;
            public ushort time_tol;
            public byte flags;
        }
        public struct CHDash_ScreenEvent
        {
            public string ch_in;
            public char type_comp;
            public float value;
            public ushort duration;
            public byte function;
        }
        /// <summary>
        /// cond holds CHDash_GenericCond entries with no stored count.
        /// </summary>
        public struct CHDash_Generic
        {
            public string ch_in;
            public byte point;
            public uint color;
            public byte method;
            public ushort flash_time;
            public CHDash_GenericCond[] cond;
        }
        public struct CHDash_GenericCond
        {
            public uint color;
            public string ch_in;
            public char cmp;
            public float value;
            public ushort time;
            public uint icon;
            public string msg;
            public ushort msg_time;
        }
        /// <summary>
        /// color is a uint[] and gears a jagged ushort[][], and nothing ties their lengths
        /// together.
        /// </summary>
        public struct CHDash_Tachometer
        {
            public byte method;
            public uint color_base;
            public uint color_limit;
            public uint[] color;
            public ushort[][] gears;
        }
        
        public struct CHOutLog
        {
            public string ch_id;
            public string ch_ref;
            public byte polarity;
        }
        /// <summary>
        /// The short multiplier, divisor and adder trio repeats the one in CHCANBus_SID, with the
        /// same 0 default for divisor.
        /// </summary>
        public struct CHOutPWM
        {
            public string ch_id;
            public string ch_active;
            public float value_in;
            public char type_comp;
            public string ch_duty;
            public ushort frecuency;
            public short multiplier;
            public short divisor;
            public short adder;
            public byte polarity;
            public byte type;
        }

        /// <summary>
        /// status is bool here, while Channel, ChannelCnf and ChannelInfo use a byte status.
        /// </summary>
        public struct ChMonitor
        {
            public bool status;
            public float value;
            public float value_real;
            public byte mode;
            public uint time;
        }
        public struct ChMonitorValue
        {
            public string id;
            public float value;
        }
        /// <summary>
        /// mask is a 64-bit ulong.
        /// </summary>
        public struct ChBArrayValue
        {
            public string id;
            public string data;
            public BArray_Type type;
            public ulong mask;
        }

        /// <summary>
        /// oper is jagged, so each group of operands can have its own length; n_oper is a byte.
        /// </summary>
        public struct CHEventLogic
        {
            public char result;
            public byte n_oper;
            public CHEventLogicOper[][] oper;
        }
        public struct CHEventLogicOper
        {
            public string ch_oper_1;
            public string ch_oper_2;
            public char type_comp;
            public float value_2;
            public ushort time;
            public char group_operh;
            public char item_operl;
        }

        /// <summary>
        /// bandas holds CHEventEvalBand entries counted by the byte n_band.
        /// </summary>
        public struct CHEventEval
        {
            public string ch_in;
            public float value_in;
            public char type_cmp;
            public byte n_band;
            public CHEventEvalBand[] bandas;
        }
        public struct CHEventEvalBand
        {
            public float peso;
            public float limite;
            public string ch_out;
        }
    }
}
