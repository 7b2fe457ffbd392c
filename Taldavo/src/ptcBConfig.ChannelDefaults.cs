/*
 * Builds the default configuration for each kind of device channel, checks and sums the serialized
 * configuration sizes, and reads or writes the GPS references held in special channels. Each Init
 * method takes a channel id, fills the channel structure passed by reference with defaults chosen
 * from the id's two-digit index and the current model in _n_model, and returns the byte size that
 * structure takes when serialized. Most of them also report through sts_cnf whether that default
 * starts enabled. UpdateSizeCfg walks the shared block of groups, subgroups and channels,
 * serializes each channel through SaveConfigCh and its per-subgroup SaveData methods, and adds up
 * the sizes at every level. Failures are recorded in _exception.
 */
using System;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {
        /// <summary>
        /// Returns the serialized size of an RS232 channel, which is the config payload plus 3
        /// bytes of header. The master channel gives 4 + 3 = 7 and any other id gives 0 + 3 = 3.
        /// Both branches set sts_cnf to true.
        /// </summary>
        ushort InitRS232(string id, ref CHRS232 cnf, ref bool sts_cnf)
        {  
            cnf.ch_id = id;
            sts_cnf = false;

            // Only the exact master id gets a config object; every other RS232 id becomes a data
            // channel with no payload.
            if (id == ID_CH_RS232_MASTER)
            {
                cnf.type = (char)RS232_TYPE_MASTER;
                CHRS232_Master tmp_cnf = new CHRS232_Master();
                // The master defaults to the last entry of RS232_BPS.
                tmp_cnf.velocidad = RS232_BPS[RS232_BPS.Length - 1];
                cnf.config = tmp_cnf;
                sts_cnf = true;
                cnf.tam_cnf = 4;
            }
            else
            {
                cnf.type = (char)RS232_TYPE_CH_DATA;
                cnf.tam_cnf = 0;
                sts_cnf = true;
                cnf.config = null;
            }            

            // The +3 here, as in InitODB and InitCAN, is larger than the +2 the system, shift,
            // dash and driver initialisers add.
            return (ushort)(cnf.tam_cnf + 3);
        }

        /// <summary>
        /// The id must have at least three characters with digits at positions 1 and 2, otherwise
        /// Substring or Convert throws. Index 00 is the OBD2 master and any other index is a
        /// sub-channel. sts_cnf is reset to false and never set back to true, so no OBD2 channel
        /// starts enabled.
        /// </summary>
        ushort InitODB(string id, ref CHOBD2 cnf, ref bool sts_cnf)
        {         
            cnf.ch_id = id;
            sts_cnf = false;

            if (Convert.ToInt32(id.Substring(1, 2)) == 0)
            {
                cnf.type = (char)OBD2_TYPE_MASTER;
                CHOBD2_Master tmp_cnf = new CHOBD2_Master();
                tmp_cnf.protocol = (byte)OBD2_PROT_KW1281;
                CHOBD2_KW1281 tmp_kw = new CHOBD2_KW1281();                
                // The 32 block bytes are zeroed explicitly, and their count is stored as the inner
                // protocol config size.
                tmp_kw.bloques = new byte[32];
                for (int i = 0; i < 32; i++)
                    tmp_kw.bloques[i] = 0;
                tmp_cnf.tam_cnf = 32;
                tmp_cnf.config = tmp_kw;
                // The master payload nests the protocol config: 3 + 32 = 35 bytes, so the method
                // returns 35 + 3 = 38.
                cnf.tam_cnf = (ushort)(3 + tmp_cnf.tam_cnf);
                cnf.config = tmp_cnf;
            }
            else
            {
                cnf.type = (char)OBD2_TYPE_SUB_CH;
                CHOBD2_SubCH tmp_cnf = new CHOBD2_SubCH();
                tmp_cnf.pid = 0;
                // Sub-channels default to PID 0, a timeout of 2000 and no conversion. Their
                // 13-byte payload gives a return value of 16.
                tmp_cnf.timeout = 2000;
                tmp_cnf.type_conv = 0;
                tmp_cnf.aux_c = 0.0F;
                tmp_cnf.aux_d = 0.0F;
                cnf.tam_cnf = 13;
                cnf.config = tmp_cnf;
            }

            return (ushort)(cnf.tam_cnf + 3);
        }

        /// <summary>
        /// Picks the system-channel type by comparing the id's two-digit index with the SYS_TYPE
        /// constants and returns the payload size + 2. Gear returns 111, RPM limit 6, lap-time
        /// reference 4, lap-time difference 2 and lambda 22. If no constant matches, type, tam_cnf
        /// and config keep whatever the caller's cnf already held, and the return is based on that
        /// old tam_cnf. Only the RPM limit and the two lap-time branches set sts_cnf to true.
        /// </summary>
        ushort InitSystem(string id, ref CHSystem cnf, ref bool sts_cnf) 
        {
            cnf.ch_id = id;
            sts_cnf = false;

            int tmp = Convert.ToInt32(id.Substring(1, 2));

            if (tmp == (int)SYS_TYPE_GEAR)
            {
                cnf.type = (byte)SYS_TYPE_GEAR;
                CHSystem_Gear tmp_cnf = new CHSystem_Gear();                
                tmp_cnf.cant_gear = 6;
                tmp_cnf.ch_in = null;
                tmp_cnf.v_tolerance = 0.0F;
                // Ten gear slots are allocated even though cant_gear says 6. The slots are filled
                // with index minus one, so slot 0 gets value -1 as an sbyte and number 255 after
                // the unchecked byte cast, and slot 1 gets 0. Every ratio and vin/vout default is
                // 1.
                tmp_cnf.gears = new CHSystem_GearItem[10];
                for (int i = 0; i < 10; i++)
                {
                    tmp_cnf.gears[i].number = (byte)(i - 1);
                    tmp_cnf.gears[i].value = (sbyte)(i - 1);
                    tmp_cnf.gears[i].ratio = 1.0F;
                    tmp_cnf.gears[i].vin = 1;
                    tmp_cnf.gears[i].vout = 1;
                }                
                cnf.tam_cnf = 109;
                cnf.config = tmp_cnf;
            }
            else if (tmp == (int)SYS_TYPE_RPM_LIMIT)
            {
                cnf.type = (byte)SYS_TYPE_RPM_LIMIT;
                CHSystem_RPMLimit tmp_cnf = new CHSystem_RPMLimit();
                tmp_cnf.value = 0;
                cnf.tam_cnf = 4;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else if (tmp == (int)SYS_TYPE_LAPTIME_REF)
            {
                cnf.type = (int)SYS_TYPE_LAPTIME_REF;
                CHSystem_LapTimeRef tmp_cnf = new CHSystem_LapTimeRef();
                // The lap-time reference defaults to a tolerance of 10 with upd_ref off.
                tmp_cnf.tolerancia = 10;
                tmp_cnf.upd_ref = 0;
                cnf.tam_cnf = 2;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else if (tmp == (int)SYS_TYPE_LAPTIME_DIF)
            {
                cnf.type = (int)SYS_TYPE_LAPTIME_DIF;
                cnf.tam_cnf = 0;
                cnf.config = null;
                sts_cnf = true;
            }
            else if (tmp == (int)SYS_TYPE_LAMBDA)
            {
                cnf.type = (int)SYS_TYPE_LAMBDA;
                CHSystem_Lambda tmp_cnf = new CHSystem_Lambda();
                tmp_cnf.ch_in = null;
                tmp_cnf.central = 0.0F;
                tmp_cnf.low_limit = 0.0F;
                tmp_cnf.high_limit = 0.0F;
                tmp_cnf.tolerance = 0.0F;
                cnf.tam_cnf = 20;
                cnf.config = tmp_cnf;
            }

            return (ushort)(cnf.tam_cnf + 2);
        }

        /// <summary>
        /// Sorts shift channels by the id's index. The PSHF_TYPE_MASTER index gets the master
        /// settings, any other index below 5 gets shift settings, and everything else gets valve
        /// settings. The master comparison runs first, so the master keeps its own type even when
        /// its index is below 5. Only valve channels set sts_cnf to true. The return value is the
        /// payload + 2: 16 for the master, 50 for shifts, 143 for valves.
        /// </summary>
        ushort InitPShift(string id, ref CHPShift cnf, ref bool sts_cnf)
        {
            cnf.ch_id = id;
            sts_cnf = false;

            int tmp = Convert.ToInt32(id.Substring(1, 2));

            if (tmp == (int)PSHF_TYPE_MASTER)
            {
                cnf.type = (byte)PSHF_TYPE_MASTER;
                CHPShift_Master tmp_cnf = new CHPShift_Master();
                tmp_cnf.modo = 0;
                // The master defaults to a fault delay of 800 and an inhibit delay of 100. There
                // is no fault channel and the comparison is '=' against 0.
                tmp_cnf.delay_afault = 800;
                tmp_cnf.delay_inh = 100;
                tmp_cnf.ch_fault = null;
                tmp_cnf.cmp_fault = '=';
                tmp_cnf.value_fault = 0.0F;
                cnf.tam_cnf = 14;
                cnf.config = tmp_cnf;
            }
            else if (tmp < 5)
            {
                cnf.type = (byte)PSHF_TYPE_SHIFTS;
                CHPShift_Shifts tmp_cnf = new CHPShift_Shifts();
                tmp_cnf.ch_in        = null;
                tmp_cnf.type_activ   = '=';
                tmp_cnf.value_activ  = 0;
                tmp_cnf.retention    = 0;

                // Of the shift channels, only the downshift id starts with a retention of 200; all
                // the others stay at 0.
                if (id == ID_CH_PSHF_SHF_DOWN)
                    tmp_cnf.retention = 200;

                tmp_cnf.delay_inh    = 0;
                tmp_cnf.reint_up     = 0;
                tmp_cnf.reint_down   = 0;

                tmp_cnf.ch_in2       = null;
                tmp_cnf.type_activ2  = '=';
                tmp_cnf.value_activ2 = 0;
                tmp_cnf.retention2   = 0;

                // Each shift channel carries two inhibit conditions, both emptied to no channel
                // and '=' 0 with no delay.
                tmp_cnf.inh = new CHPShift_ShiftsItem[2];
                for(int i = 0; i < 2; i++)
                {
                    tmp_cnf.inh[i].ch_in = null;
                    tmp_cnf.inh[i].delay = 0;
                    tmp_cnf.inh[i].type_cmp = '=';
                    tmp_cnf.inh[i].value = 0;
                }
                
                cnf.tam_cnf = 48;
                cnf.config = tmp_cnf;
            }
            else
            {
                cnf.type = (byte)PSHF_TYPE_VALVES;
                CHPShift_Valves tmp_cnf = new CHPShift_Valves();
                // The up and spark valve ids share function 0. Any other id that reaches this
                // branch gets function 1.
                if (id == ID_CH_PSHF_VALVE_UP || id == ID_CH_PSHF_VALVE_SPARK)
                    tmp_cnf.function = 0;   //ValveUp y Spark
                else
                    tmp_cnf.function = 1;   //ValveDown
                // Ten per-gear valve entries, all zero with no inhibit channel, make up the
                // 141-byte payload.
                tmp_cnf.gears = new CHPShift_ValvesItem[10];
                for(int i = 0; i < 10; i++)
                {
                    tmp_cnf.gears[i].delay = 0;
                    tmp_cnf.gears[i].duration = 0;
                    tmp_cnf.gears[i].ch_inh = null;
                    tmp_cnf.gears[i].type_comp = '=';
                    tmp_cnf.gears[i].value = 0;
                    tmp_cnf.gears[i].mode = 0;
                }
                cnf.tam_cnf = 141;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }

            return (ushort)(cnf.tam_cnf + 2);
        }

        /// <summary>
        /// Chooses the dash channel type from the id's index. The three equality checks against the
        /// master, tachometer and lap-time-difference constants run first. After them, indices 3 to
        /// 29 become generic items and anything else becomes a screen event. The return value is
        /// the payload + 2, for example 5 for the master and 106 for a generic item. Only the
        /// master and lap-time-difference branches set sts_cnf to true.
        /// </summary>
        ushort InitDash(string id, ref CHDash cnf, ref bool sts_cnf)
        {
            cnf.ch_id = id;
            sts_cnf = false;
            
            int tmp = Convert.ToInt32(id.Substring(1, 2));

            if (tmp == (int)DASH_TYPE_MASTER)
            {
                cnf.type = (byte)DASH_TYPE_MASTER;
                CHDash_Master tmp_cnf = new CHDash_Master();
                // The master defaults to backlight 80, an inter-message delay of 10 and main
                // screen 0.
                tmp_cnf.backlight = 80;
                tmp_cnf.inter_msg_delay = 10;
                tmp_cnf.main_screen = 0;
                cnf.tam_cnf = 3;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else if (tmp == (int)DASH_TYPE_TACH)
            {
                cnf.type = (byte)DASH_TYPE_TACH;
                CHDash_Tachometer tmp_cnf = new CHDash_Tachometer();
                tmp_cnf.method = (byte)0;
                tmp_cnf.color_base = 0;
                tmp_cnf.color_limit = 0;
                // The tachometer holds four colours and a 10 × 4 table of per-gear values, all
                // left at zero by the allocation.
                tmp_cnf.color = new uint[4];
                tmp_cnf.gears = new ushort[10][];
                for (int i = 0; i < 10; i++)
                    tmp_cnf.gears[i] = new ushort[4];
                cnf.tam_cnf = 105;
                cnf.config = tmp_cnf;
            }
            else if (tmp == (int)DASH_TYPE_LAPTIME_DIF)
            {
                cnf.type = (int)DASH_TYPE_LAPTIME_DIF;
                CHDash_LapTimeDiff tmp_cnf = new CHDash_LapTimeDiff();
                tmp_cnf.time_tol = 0;
                tmp_cnf.refresh = 0;
                tmp_cnf.flags = 0;
                cnf.tam_cnf = 5;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else if (tmp >= 3 && tmp < 30)
            {
                cnf.type = (byte)DASH_TYPE_GENERIC;
                CHDash_Generic tmp_cnf = new CHDash_Generic();
                tmp_cnf.ch_in = null;
                tmp_cnf.point = 0;
                tmp_cnf.color = 0;
                tmp_cnf.flash_time = 0;
                // Each generic item has two display conditions. Each starts with no channel, '='
                // 0, no icon and an empty message.
                tmp_cnf.cond = new CHDash_GenericCond[2];
                for(int i = 0; i < 2; i++)
                {
                    tmp_cnf.cond[i].ch_in = null;
                    tmp_cnf.cond[i].cmp = '=';
                    tmp_cnf.cond[i].color = 0;
                    tmp_cnf.cond[i].icon = 0;
                    tmp_cnf.cond[i].time = 0;
                    tmp_cnf.cond[i].value = 0;
                    tmp_cnf.cond[i].msg = "";
                    tmp_cnf.cond[i].msg_time = 0;
                }
                cnf.tam_cnf = 104;
                cnf.config = tmp_cnf;
            }   
            else
            {
                cnf.type = (byte)DASH_TYPE_SCREEN;
                CHDash_ScreenEvent tmp_cnf = new CHDash_ScreenEvent();
                tmp_cnf.ch_in = null;
                tmp_cnf.duration = 0;
                tmp_cnf.type_comp = '=';
                tmp_cnf.value = 0.0F;
                tmp_cnf.function = 0;
                cnf.tam_cnf = 12;
                cnf.config = tmp_cnf;
            }

            return (ushort)(cnf.tam_cnf + 2);
        }

        /// <summary>
        /// Maps driver channel indices to types by range: 0 is control, 1–2 state, 3–7 generator,
        /// 8–12 manual, 13–17 simulation and 18 upward source. Every branch sets sts_cnf to true.
        /// The return value is the payload + 2, for example 38 for control and 23 for simulation.
        /// </summary>
        ushort InitMDriver(string id, ref CHMotoDriver cnf, ref bool sts_cnf)
        {
            cnf.ch_id = id;
            sts_cnf = false;

            int tmp = Convert.ToInt32(id.Substring(1, 2));

            if (tmp >= 0 && tmp < 1)    // Master
            {
                cnf.type = (byte)MDRV_TYPE_CTRL;
                CHMotoDriver_Ctrl tmp_cnf = new CHMotoDriver_Ctrl();

                // The four control triggers (start, pause, stop, emergency) each start with an
                // empty channel and '=' 0.0, for a payload of 36.
                tmp_cnf.start.ch = "";
                tmp_cnf.start.value = 0.0F;
                tmp_cnf.start.type_cmp = '=';

                tmp_cnf.pause.ch = "";
                tmp_cnf.pause.value = 0.0F;
                tmp_cnf.pause.type_cmp = '=';

                tmp_cnf.stop.ch = "";
                tmp_cnf.stop.value = 0.0F;
                tmp_cnf.stop.type_cmp = '=';

                tmp_cnf.emergency.ch = "";
                tmp_cnf.emergency.value = 0.0F;
                tmp_cnf.emergency.type_cmp = '=';

                cnf.tam_cnf = 36;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else if (tmp >= 1 && tmp < 3)
            {
                cnf.type = (byte)MDRV_TYPE_STATE;
                cnf.tam_cnf = 0;
                cnf.config = null;
                sts_cnf = true;
            }
            else if (tmp >= 3 && tmp < 8)
            {
                cnf.type = (byte)MDRV_TYPE_GEN;
                CHMotoDriver_Gen tmp_cnf = new CHMotoDriver_Gen();
                // Generator channels default to type 1 with a 0.0 to 1.0 range.
                tmp_cnf.type = 1;
                tmp_cnf.min = 0.0F;
                tmp_cnf.max = 1.0F;
                cnf.tam_cnf = 9;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else if (tmp >= 8 && tmp < 13)
            {
                cnf.type = (int)MDRV_TYPE_MAN;
                cnf.tam_cnf = 0;
                cnf.config = null;
                sts_cnf = true;
            }
            else if (tmp >= 13 && tmp < 18)
            {
                cnf.type = (int)MDRV_TYPE_SIM;
                CHMotoDriver_Sim tmp_cnf = new CHMotoDriver_Sim();
                tmp_cnf.type = 3;
                // Each simulation channel points at the source channel five indices above it.
                // Index 13 gives 13 − 13 + 18 = 18, so ch_source becomes the id's first character
                // followed by "18".
                int num_ch = tmp - 13 + 18;
                tmp_cnf.ch_source = id.Substring(0, 1) + num_ch.ToString("00");
                // The calibration starts as an identity line, mapping reference 0 to 0 and
                // reference 1 to 1.
                tmp_cnf.calib_init.reference = 0.0F;
                tmp_cnf.calib_init.value = 0.0F;
                tmp_cnf.calib_end.reference = 1.0F;
                tmp_cnf.calib_end.value = 1.0F;
                cnf.tam_cnf = 21;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else
            {
                cnf.type = (int)MDRV_TYPE_SOURCE;
                CHMotoDriver_Source tmp_cnf = new CHMotoDriver_Source();
                tmp_cnf.ch_ref = "";
                // A source channel links back to its generator and manual channels by offset.
                // Index 18 gives 18 − 18 + 3 = 03 for ch_gen and 18 − 18 + 8 = 08 for ch_man, both
                // prefixed with the id's first character.
                int num_ch = tmp - 18 + 3;
                tmp_cnf.ch_gen = id.Substring(0, 1) + num_ch.ToString("00");
                num_ch = tmp - 18 + 8;
                tmp_cnf.ch_man = id.Substring(0, 1) + num_ch.ToString("00");
                cnf.tam_cnf = 12;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }

            return (ushort)(cnf.tam_cnf + 2);
        }

        /// <summary>
        /// Index 0 is the CAN master, 1 to 16 are sub-id channels and 17 upward are channel sub-ids
        /// with no payload. The return value is the payload + 3: 5 for the master, 19 or 20 for a
        /// sub-id, and 3 otherwise. Sub-id channels are the only ones left with sts_cnf false.
        /// </summary>
        ushort InitCAN(string id, ref CHCANBus cnf, ref bool sts_cnf)
        {
            cnf.ch_id = id;
            sts_cnf = false;

            int tmp = Convert.ToInt32(id.Substring(1, 2));
            
            if (tmp == 0)
            {
                cnf.type = (char)CAN_TYPE_MASTER;
                CHCANBus_Master tmp_cnf = new CHCANBus_Master();
                // The master defaults to the last entry of CAN_BPS.
                tmp_cnf.velocidad = CAN_BPS[CAN_BPS.Length - 1];
                cnf.tam_cnf = 2;
                cnf.config = tmp_cnf;
                sts_cnf = true;
            }
            else if (tmp < 17)
            {
                cnf.type = (char)CAN_TYPE_SUBID;
                CHCANBus_SubCH tmp_cnf = new CHCANBus_SubCH();
                tmp_cnf.type_dir    = 0;
                tmp_cnf.modo        = 0;
                tmp_cnf.device      = 0;
                // The mask has every bit set, and the receive timeout defaults to 2200.
                tmp_cnf.mask        = 0xFFFFFFFF;
                tmp_cnf.type        = 0;
                tmp_cnf.align       = 0;                
                tmp_cnf.timeout     = 2200;
                tmp_cnf.tx_rate     = 0;
                tmp_cnf.cant_list   = 0;
                tmp_cnf.ch_list     = null;

                // The sub-id payload is one byte longer for the moto driver model (17 against 16),
                // so the size reported here depends on _n_model.
                if (_n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_MOTO_DRIVER_IDX)
                    cnf.tam_cnf = 17;
                else
                    cnf.tam_cnf = 16;

                cnf.config = tmp_cnf;
            }
            else
            {
                cnf.type = (char)CAN_TYPE_CH_SID;
                cnf.tam_cnf = 0;
                cnf.config = null;
                sts_cnf = true;
            }

            return (ushort)(cnf.tam_cnf + 3);
        }

        /// <summary>
        /// Calendar channels start with no input and no dates. The size is 10 fixed bytes plus 7
        /// per date, which is 10 here. There is no sts_cnf parameter.
        /// </summary>
        ushort InitDate(string id, ref CHCalendar cnf) 
        {
            cnf.ch_id = id;
            cnf.ch_input = "";
            cnf.value_in = 0.0F;
            cnf.type_comp = '=';
            cnf.n_date = 0;        
            return (ushort)(10 + (cnf.n_date * 7));
        }

        /// <summary>
        /// Peripheral channels only get a range of 6. Their serialized size is a fixed 1 byte.
        /// </summary>
        ushort InitPer(string id, ref CHPeripherical cnf)
        {
            cnf.ch_id = id;
            cnf.range = 6;
            return 1;
        }

        /// <summary>
        /// Points the GPS lap timing at new channels. Latitude and longitude go into the
        /// run-lap-time channel's first two references. The beacon channel then gets the speed
        /// channel as reference 1 and the run-lap-time channel as reference 2. It returns false as
        /// soon as any GetConfig or SetConfig fails. If the beacon step fails, the run-lap-time
        /// change has already been written.
        /// </summary>
        public bool SetCH_Gps(string id_latitude, string id_longitude, string id_speed)
        {
            object tmp_obj = null;

            if (GetConfig(ID_CH_RUN_LAP_TIME, ref tmp_obj) == false)
                return false;

            CHSpecial cnf = new CHSpecial();
            // The object from GetConfig is cast to CHSpecial, edited, and the changed value is
            // handed back through SetConfig.
            cnf = (CHSpecial) tmp_obj;
            cnf.ch_ref1 = id_latitude;
            cnf.ch_ref2 = id_longitude;
            if (SetConfig(ID_CH_RUN_LAP_TIME, cnf) == false)
                return false;

            tmp_obj = null;
            if (GetConfig(ID_CH_BEACON, ref tmp_obj) == false)
                return false;

            cnf = new CHSpecial();
            cnf = (CHSpecial) tmp_obj;
            cnf.ch_ref1 = id_speed;
            cnf.ch_ref2 = ID_CH_RUN_LAP_TIME;
            if (SetConfig(ID_CH_BEACON, cnf) == false)
                return false;

            return true;
        }

        //Pedir la configuracion del canal de la velocidad GPS
        public string GetCH_GpsSpeed()
        {
            object tmp_obj = null;

            // Returns an empty string when the beacon channel's configuration cannot be read.
            if (GetConfig(ID_CH_BEACON, ref tmp_obj))
                return ((CHSpecial)tmp_obj).ch_ref1;

            return "";
        }

        //Pedir la clave de referencia de la latitud de posicion de salida o partida
        public float GetCH_GpsLatRef()
        {
            object tmp_obj = null;

            // Returns 0 when the configuration cannot be read. The value comes from value_ref1,
            // which InitSpecial sets to 0 for this channel.
            if (GetConfig(ID_CH_RUN_LAP_TIME, ref tmp_obj))
                return ((CHSpecial)tmp_obj).value_ref1;

            return 0;
        }

        //Pedir la clave de referencia de la longitud de posicion de salida o partida
        public float GetCH_GpsLongRef()
        {
            object tmp_obj = null;

            // Mirrors GetCH_GpsLatRef but reads value_ref2 of the same run-lap-time channel.
            if (GetConfig(ID_CH_RUN_LAP_TIME, ref tmp_obj))
                return ((CHSpecial)tmp_obj).value_ref2;

            return 0;
        }

        /// <summary>
        /// Clears all three references of a special channel to no channel, 0 and '=', then fills in
        /// per-id defaults. The returned size is always 27, whatever the id. sts_cnf is not reset
        /// here, so for an id that no case sets, the caller's value stands.
        /// </summary>
        ushort InitSpecial(string id, ref CHSpecial cnf, ref bool sts_cnf)
        {
            cnf.ch_id = id;
            cnf.ch_ref1 = "";
            cnf.ch_ref2 = "";
            cnf.ch_ref3 = "";
            cnf.value_ref1 = 0;
            cnf.value_ref2 = 0;
            cnf.value_ref3 = 0;
            cnf.type_cmp1 = '=';
            cnf.type_cmp2 = '=';
            cnf.type_cmp3 = '=';

            switch (id)
            {
                case ID_CH_RUN_LAP_TIME:   //Inicio de la marcha o inicio del cronometro

                    // The moto driver model gets no GPS references and is not enabled here. Other
                    // models link the latitude, longitude and time channels.
                    if (_n_model != (int)ptcDef.SUPPORT_MODEL_TALDAVO_MOTO_DRIVER_IDX)
                    {
                        cnf.ch_ref1 = ID_CH_GPS_LATITUDE;
                        cnf.ch_ref2 = ID_CH_GPS_LONGITUDE;
                        cnf.ch_ref3 = ID_CH_GPS_TIME;
                        sts_cnf = true;
                    }
                    break;

                case ID_CH_BEACON:         //Deteccion de partida

                    // The default beacon condition is GPS speed > 5 together with the run-lap-time
                    // channel > 3.
                    if (_n_model != (int)ptcDef.SUPPORT_MODEL_TALDAVO_MOTO_DRIVER_IDX)
                    {
                        cnf.ch_ref1 = ID_CH_GPS_SPEED;
                        cnf.type_cmp1 = '>';
                        cnf.value_ref1 = 5;
                        cnf.ch_ref2 = ID_CH_RUN_LAP_TIME;
                        cnf.type_cmp2 = '>';
                        cnf.value_ref2 = 3;
                        sts_cnf = true;
                    }
                    break;

                case ID_CH_STS_DEVICE:     //Valor para el Periodo de envio de Heartbeat sobre RS232 por defecto

                    // The heartbeat period default is stored in value_ref1 as 2000.
                    cnf.value_ref1 = 2000;
                    sts_cnf = true;
                    break;

                // These ids need no references; they are only marked as enabled.
                case "S13":                        
                case ID_CH_ALARMA_LEVE:    //Alarmas de GPS para M1     
                case ID_CH_ALARMA_GRAVE:
                case ID_CH_ALARMA_MUY_GRAVE:
                case ID_CH_LAP_TIME:       //Marcas de tiempo registrados
                case ID_CH_LAP_NUMBER:
                case "S14":
                case ID_CH_DISTANCE:    //Para auxiliar el uso del GPS en recorrido de curvas
                case "S12":             //Conteo de vueltas para disparo de Foto Blitz
                    sts_cnf = true;
                    break;
            }

            return 27;
        }

        /// <summary>
        /// Alarm channels start with no input, no reference and no items. The size is 10 + 17 per
        /// item, which is 10 here.
        /// </summary>
        ushort InitAlarms(string id, ref CHAlarm cnf)
        {
            cnf.ch_id = id;
            cnf.ch_input = "";
            cnf.ch_ref = "";
            cnf.type = 0;
            cnf.nitems = 0;
            cnf.items = null; 
            return (ushort)(10 + cnf.nitems * 17);
        }

        /// <summary>
        /// Error channels take a predefined input from ERRORS_PREDEF_CH_IN, which is a list of [id,
        /// input] pairs searched in order until the first pair whose id matches. The AD dash model
        /// and model 6 skip that lookup. The returned size is always 13.
        /// </summary>
        ushort InitErros(string id, ref CHErrores cnf, ref bool sts_cnf)
        {
            sts_cnf = false;

            cnf.ch_id = id;
            cnf.ch_input = "";

            if (_n_model != (int)ptcDef.SUPPORT_MODEL_AD_DASH_IDX && _n_model != 6)
            {
                for (int i = 0; i < ERRORS_PREDEF_CH_IN.Length; i++)
                {
                    if (ERRORS_PREDEF_CH_IN[i][0] == id)
                    {
                        cnf.ch_input = ERRORS_PREDEF_CH_IN[i][1];
                        break;
                    }
                }
            }

            cnf.limit = 0;
            cnf.low_value = 0;
            cnf.high_value = 0;

            // On the BT model, the cycles and time error ids are rewired to input "S12" with
            // limits 2 and 1, and they are the only ones this method enables.
            if (_n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_BT_IDX)
            {
                if (id == ID_CH_BT_CYCLES)
                {
                    cnf.ch_input = "S12";
                    cnf.limit = 2;
                    sts_cnf = true;
                }
                else if (id == ID_CH_BT_TIME)
                {
                    cnf.ch_input = "S12";
                    cnf.limit = 1;
                    sts_cnf = true;
                }
            }

            return 13;
        }

        /// <summary>
        /// Finds the error channel that watches a given input. Subgroup 6 of the own-channels group
        /// is translated by GetOffConfigRev, and its channel count comes from CONFIG_NCH_SUBG for
        /// the current model. The method returns the ch_id of the first channel whose ch_input
        /// equals id, or an empty string when none does.
        /// </summary>
        public string GetDiagnosticCH(string id)
        {
            int n = 6;
            GetOffConfigRev((int)CONFIG_PROPIOS, ref n);
            int tam_cmp = CONFIG_NCH_SUBG[_n_model][(int)CONFIG_PROPIOS][n];

            CHErrores err = new CHErrores();
            for (byte j = 0; j < tam_cmp; j++)
            {
                err = (CHErrores)block.value_cmp[(int)CONFIG_PROPIOS].str[n].lst_chn[j].ch_cfg;

                if (err.ch_input == id)
                {
                    return err.ch_id;
                }
            }
            return "";
        }

        /// <summary>
        /// Event index 0 on the listed models becomes an evaluation event. Index 0 on other models
        /// and indices 1 to 8 become internal evaluations with no payload, which return 3. Indices
        /// 9 and above are logic events. The returned size is the body + 3.
        /// </summary>
        ushort InitEvents(string id, ref CHEvent cnf, ref bool sts_cnf)
        {
            cnf.ch_id = id;
            sts_cnf = false;

            int index = Convert.ToInt32(id.Substring(1, 2));

            if (index == 0)
            {
                if (_n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_NG_IDX ||
                    _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_BT_IDX ||
                    _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_SHIFT_PTC_IDX ||
                    _n_model == (int)ptcDef.SUPPORT_MODEL_AD_DASH_IDX ||
                    _n_model == 6)
                {
                    cnf.condicion = (char)EVENT_TYPE_EVAL;
                    CHEventEval tmp_str = new CHEventEval();
                    tmp_str.n_band = 0;
                    tmp_str.ch_in = "";
                    tmp_str.value_in = 0;
                    tmp_str.type_cmp = '=';
                    // n_band is 0, so the band array is empty and the loop body does not run.
                    // tam_str is 10 + 0 × 12 = 10, and the method returns 13.
                    tmp_str.bandas = new CHEventEvalBand[tmp_str.n_band];
                    int n = 2;
                    GetOffConfigRev((int)CONFIG_PROPIOS, ref n);
                    for (byte i = 1; i < 1 + tmp_str.n_band; i++)
                    {
                        tmp_str.bandas[i - 1].ch_out = CONFIG_IDCH_SUBG[_n_model][(int)CONFIG_PROPIOS][n] + i.ToString("00");
                        tmp_str.bandas[i - 1].limite = 0;
                        tmp_str.bandas[i - 1].peso = 0;
                    }
                    cnf.str = tmp_str;
                    cnf.tam_str = (ushort)(10 + tmp_str.n_band * 12);
                    return (ushort)(cnf.tam_str + 3);
                }
            }

            if (index < 9)
            {
                cnf.condicion = (char)EVENT_TYPE_EVAL_INT;
                cnf.str = null;
                cnf.tam_str = 0;
                sts_cnf = true;
            }
            else
            {
                cnf.condicion = (char)EVENT_TYPE_LOGIC;
                CHEventLogic tmp_str = new CHEventLogic();
                tmp_str.n_oper = 0;
                tmp_str.oper = null;
                // A logic body starts at 2 bytes, and each operation group adds 45 further down.
                cnf.tam_str = 2;

                if (index < 13)
                {
                    // Indices 9 to 12 use the up-time result with no operations and return 2 + 3 =
                    // 5.
                    tmp_str.result = (char)_EVENT_LOGIC_RESULT_UP_TIME;
                }
                else if (index < 17)
                {
                    tmp_str.result = (char)EVENT_LOGIC_RESULT_MON_OFF;
                    tmp_str.n_oper = 1;
                    // Indices 13 to 16 get one group of three operations. This gives tam_str = 2 +
                    // 1 × 45 = 47, and the method returns 50.
                    tmp_str.oper = new CHEventLogicOper[tmp_str.n_oper][];
                    tmp_str.oper[0] = new CHEventLogicOper[3];
                    for (int i = 0; i < 3; i++)
                    {
                        tmp_str.oper[0][i].ch_oper_1 = "";
                        tmp_str.oper[0][i].ch_oper_2 = "";
                        tmp_str.oper[0][i].value_2 = 0.0F;
                        tmp_str.oper[0][i].type_comp = '=';
                        tmp_str.oper[0][i].time = 0;

                        if (i == 0)    //Comparacion con la fecha
                        {
                            // Only on these four models does the first operation compare
                            // ID_CH_DATE against the event's own index, for example 13.0 for index
                            // 13. This model list differs from the index-0 list: it adds the moto
                            // driver and omits the AD dash and model 6.
                            if (_n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_NG_IDX ||
                                _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_BT_IDX ||
                                _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_MOTO_DRIVER_IDX ||
                                _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_SHIFT_PTC_IDX)
                            {
                                tmp_str.oper[0][i].ch_oper_1 = ID_CH_DATE;
                                tmp_str.oper[0][i].value_2 = (float)index;
                            }
                        }
                    }
                    if (_n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_NG_IDX ||
                        _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_BT_IDX ||
                        _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_MOTO_DRIVER_IDX ||
                        _n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_SHIFT_PTC_IDX)
                    {                        
                        // The same four models are the only ones where these date-based events
                        // start enabled.
                        sts_cnf = true;
                    }
                }
                else
                {
                    // Indices 17 and above use the MON_OFF result with no operations and return 5.
                    tmp_str.result = (char)EVENT_LOGIC_RESULT_MON_OFF;
                }

                cnf.str = tmp_str;
                cnf.tam_str += (ushort)(tmp_str.n_oper * 45);
            }

            return (ushort)(cnf.tam_str + 3);
        }

        ushort InitModule(string id, ref CHModule cnf, ref bool sts_cnf)
        {
            cnf.ch_id = id;
            sts_cnf = false;

            int tmp = Convert.ToInt32(id.Substring(1, 2));

            // Any index other than 0 keeps this empty module, so it returns 3 with sts_cnf false.
            cnf.type = 0;
            cnf.config = null;
            cnf.tam_cnf = 0;

            if (tmp == 0)
            {
                cnf.type = (byte)MOD_TYPE_SHIFTLIGHT;
                CHModule_ShiftLight tmp_cnf = new CHModule_ShiftLight();
                // Index 0 is a shift-light module with revision 3, brightness 80, CAN address
                // 0x182 and the 12 × 4 bar model.
                tmp_cnf.revision = 0x03;    //Revision de Modulos de Shift light E3
                tmp_cnf.brightness = 80;
                tmp_cnf.can_address = 0x182;
                tmp_cnf.model = 0;          // Tipo 0 = 12 X 4 LED bar
                // 0xFF channel selectors and an all-ones limit colour are the initial vumeter
                // values; LED colours and bands start zeroed.
                tmp_cnf.vumeter.ch_a = 0xFF;
                tmp_cnf.vumeter.ch_b = 0xFF;
                tmp_cnf.vumeter.ch_mode = 0xFF;
                tmp_cnf.vumeter.mode = 0;
                tmp_cnf.vumeter.limit_color = 0xFFFFFFFF;
                tmp_cnf.vumeter.leds_color = new uint[12];
                tmp_cnf.vumeter.comp_leds_color = new uint[12];
                tmp_cnf.vumeter.band_leds = new ushort[4];
                tmp_cnf.vumeter.time_on_b4 = 0;
                tmp_cnf.vumeter.time_off_b4 = 0;
                tmp_cnf.vumeter.items = new CHModule_ShiftLight_VU_Item[0];
                tmp_cnf.groups = new CHModule_ShiftLight_Group[0];
                cnf.config = tmp_cnf;
                // The size is 99 fixed bytes + 10 per vumeter item + 13 per group. With both lists
                // empty that is 99, and the method returns 102.
                cnf.tam_cnf = (ushort)(99 + (tmp_cnf.vumeter.items.Length * 10) + (13 * tmp_cnf.groups.Length));
                sts_cnf = true;
            }
            return (ushort)(cnf.tam_cnf + 3);
        }

        /// <summary>
        /// The calibration starts as a two-point table mapping 0 to 0 and 5 to 5. The size is 8
        /// bytes per point + 5, so 2 × 8 + 5 = 21.
        /// </summary>
        ushort InitCalib(string id, ref CHCalibration cnf)
        {
            cnf.ch_id = id;
            cnf.ch_input = "";
            cnf.n_tabla = 2;
            cnf.tabla = new float[cnf.n_tabla][];

            for(int i = 0; i < cnf.n_tabla; i++)
            {
                cnf.tabla[i] = new float[2];
            }
            cnf.tabla[0][0] = 0;
            cnf.tabla[0][1] = 0;

            cnf.tabla[1][0] = 5;
            cnf.tabla[1][1] = 5;

            return (ushort)((cnf.n_tabla * 8) + 5);
        }

        /// <summary>
        /// Recomputes every size in the block by serializing every channel. Each group adds 29 to
        /// tam_block. Each subgroup adds 27 to its group's tam_cmp. Each channel adds 31 plus its
        /// own serialized size to its subgroup's tam. Every counter starts at 1. For one group with
        /// one subgroup holding two channels of 5 bytes each: subgroup tam = 1 + 31 + 5 + 31 + 5 =
        /// 73, tam_cmp = 1 + 27 + 73 = 101, tam_block = 1 + 29 + 101 = 131.
        /// </summary>
        ReturnCodes UpdateSizeCfg(byte align, ConfigIdentNumber info)
        {
            try
            {
                byte n_cmp = block.n_campos;

                // Five groups are cut to four on every model except the AD dash and model 6 when
                // the firmware is below 3.1 or in [4.0, 4.1). For example, 3.0 and 4.05 both get
                // four, while 3.5 keeps five. The cut is also written back into block.n_campos.
                if (n_cmp == 5 && info.n_model != (int)ptcDef.SUPPORT_MODEL_AD_DASH_IDX &&
                                  info.n_model != 6)
                {
                    if (info.n_firm < 3.1F || ((info.n_firm >= 4.0F) && (info.n_firm < 4.1F)))
                        n_cmp = block.n_campos = 4;
                }

                block.tam_block = 1;

                for (int i = 0; i < n_cmp; i++)
                {
                    block.tam_block += 29;
                    byte n_subg = block.value_cmp[i].n_subg;

                    block.tam_cmp[i] = 1;

                    // For some model and firmware combinations, fewer subgroups are counted than
                    // the block holds, so their channels are neither sized nor serialized. The NG
                    // model below firmware 7.0 counts only two communication subgroups.
                    if (info.n_model == (int)ptcDef.SUPPORT_MODEL_TALDAVO_NG_IDX)
                    {
                        if (info.n_firm < 7.0F && i == (int)CONFIG_COMUNICACION)
                            n_subg = 2;
                    }
                    //Modificacion temporal para omitir los canales de pulso.
                    else if (info.n_model == (int)ptcDef.SUPPORT_MODEL_AD_DASH_IDX && info.n_firm < 3.0F)
                    {
                        if (i == (int)CONFIG_ENTRADAS)
                            n_subg = 0;      //Ignorar todos los canales de pulso
                        else if (i == (int)CONFIG_PROPIOS)
                            n_subg = 7;      //Ignorar el ultimo subgrupo
                    }

                    for (int j = 0; j < n_subg; j++)
                    {
                        block.tam_cmp[i] += 27;
                        byte n_ch = block.value_cmp[i].str[j].n_ch;
                        // On the AD dash model below firmware 3.0, subgroup 6 of the own-channels
                        // group drops its last four channels from the count, but only when it has
                        // more than 30.
                        if(info.n_model == (int)ptcDef.SUPPORT_MODEL_AD_DASH_IDX && info.n_firm < 3.0F &&
                            i == (int)CONFIG_PROPIOS && j == 6 && block.value_cmp[i].str[j].n_ch > 30)
                        {
                            n_ch -= 4;   //Ignorar ultimo canales lógicos
                        }
                        block.value_cmp[i].str[j].tam = 1;

                        for (int k = 0; k < n_ch; k++)
                        {
                            block.value_cmp[i].str[j].tam += 31;
                            Channel ch = block.value_cmp[i].str[j].lst_chn[k];
                            // SaveConfigCh fills ch.config and ch.tam through ref. An Invalid
                            // result stops the whole walk with ERR, which leaves the sizes already
                            // added in place.
                            ConfigCodes sts = SaveConfigCh(ch.id, ch.ch_cfg, ref ch.config, ref ch.tam, align, info);
                            if (sts == ConfigCodes.Invalid)
                                return ReturnCodes.ERR;

                            // A disabled channel stays in the block and is still sized, but its
                            // sampling, status and configured flag are cleared.
                            if (sts == ConfigCodes.Disable)
                            {
                                ch.f_muestreo = 0;
                                ch.status = 0;
                                ch.sts_cfg = false;
                            }

                            // The updated channel is stored back into the list before its size is
                            // added.
                            block.value_cmp[i].str[j].lst_chn[k] = ch;
                            block.value_cmp[i].str[j].tam += ch.tam;
                        }

                        block.tam_cmp[i] += block.value_cmp[i].str[j].tam;
                    }

                    block.tam_block += block.tam_cmp[i];
                }

                return ReturnCodes.OK;
            }
            catch (Exception ex)
            {
                // Any exception, such as an id that fails to parse or a cast to the wrong channel
                // type, is kept in _exception and reported as ERR.
                _exception = ex;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Serializes one channel's configuration object into cnf_buf and cnf_tam by dispatching on
        /// its group and subgroup. A null id, an id that GetCH_Ids cannot resolve, or a
        /// group/subgroup pair with no case returns Invalid. Only the last of these sets _exception
        /// with the channel id. cnf_str must be of the structure type for its subgroup, otherwise
        /// the cast throws.
        /// </summary>
        ConfigCodes SaveConfigCh(string id, object cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align, ConfigIdentNumber info)
        {
            ConfigCodes sts = ConfigCodes.Invalid;
            
            if(id == null)
                return sts;

            int[] val = null;

            if (GetCH_Ids(id, ref val) == false)
                return sts;

            // val[0] is the group and val[1] the subgroup position. GetOffConfig rewrites the
            // position in place before it is matched against the subgroup constants.
            int n = val[1];
            GetOffConfig(val[0], ref n);

            switch (val[0])
            {
                case (int)CONFIG_ENTRADAS:
                    switch (n)
                    {
                        case (int)CONFIG_ENTRADAS_MIX_IN: 
                            sts = SaveDataMixIn((CHMixerIN)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                        case (int)CONFIG_ENTRADAS_PULSE:
                            sts = SaveDataPulseIn((CHPulseIN)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                        case (int)CONFIG_ENTRADAS_LOGIC:
                            sts = SaveDataLogicIn((CHLogicIN)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                    }
                    break;

                case (int)CONFIG_SALIDAS:
                    switch (n)
                    {
                        case (int)CONFIG_SALIDAS_LOG: 
                            sts = SaveDataLogOut((CHOutLog)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                        case (int)CONFIG_SALIDAS_PWM:
                            sts = SaveDataPWMOut((CHOutPWM)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                    }
                    break;

                case (int)CONFIG_COMUNICACION:
                    switch (n)
                    {
                        case (int)CONFIG_COMUNICACION_CAN: 
                            sts = SaveDataCAN((CHCANBus)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_COMUNICACION_RS232:
                            sts = SaveDataRS232((CHRS232)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_COMUNICACION_OBD2:
                            sts = SaveDataOBD2((CHOBD2)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                    }
                    break;

                case (int)CONFIG_PROPIOS:
                    switch (n)
                    {
                        case (int)CONFIG_PROPIOS_ALARM:
                            sts = SaveDataAlarm((CHAlarm)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                        case (int)CONFIG_PROPIOS_DATE: 
                            sts = SaveDataCalendar((CHCalendar)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_PROPIOS_ERR:
                            sts = SaveDataErrors((CHErrores)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                        case (int)CONFIG_PROPIOS_EVT:
                            // Event serialization is the only one here that also receives the
                            // device identification info.
                            sts = SaveDataEvents((CHEvent)cnf_str, ref cnf_buf, ref cnf_tam, align, info);
                            break;
                        case (int)CONFIG_PROPIOS_MON: 
                            sts = SaveDataEmpty((CHEmpty)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                        case (int)CONFIG_PROPIOS_PER: 
                            sts = SaveDataPeripheral((CHPeripherical)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                        case (int)CONFIG_PROPIOS_SPE:
                            sts = SaveDataSpecial((CHSpecial)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_PROPIOS_SYS: 
                            sts = SaveDataSystem((CHSystem)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_PROPIOS_PSHIFT: 
                            sts = SaveDataPShift((CHPShift)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_PROPIOS_MDRIVER: 
                            sts = SaveDataMDriver((CHMotoDriver)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_PROPIOS_DASH: 
                            sts = SaveDataDash((CHDash)cnf_str, ref cnf_buf, ref cnf_tam, align); 
                            break;
                        case (int)CONFIG_PROPIOS_CALIB:
                            sts = SaveDataCalib((CHCalibration)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                    }
                    break;

                case (int)CONFIG_MODULOS:

                    switch (n)
                    {
                        case (int)CONFIG_MODULOS_MODULO: 
                            sts = SaveDataMod((CHModule)cnf_str, ref cnf_buf, ref cnf_tam, align);
                            break;
                    }
                    break;
            }
            if (sts == ConfigCodes.Invalid)
                _exception = new Exception(id + ": Configuración Inválida");

            return sts;
        }

        /// <summary>
        /// Returns the index of the first name in ptcDef.SUPPORT_MODELS_NAME that equals model
        /// exactly, or -1 when there is none.
        /// </summary>
        int GetIdxModel(string model)
        {
            int idx = -1;

            for (int i = 0; i < ptcDef.SUPPORT_MODELS_NAME.Length; i++)
            {
                if (ptcDef.SUPPORT_MODELS_NAME[i] == model)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

    }
}
