/*
 * Checks and normalizes channel configuration records and serializes event records into bytes for
 * a device configuration. Each Valid* method takes its record by ref, may rewrite fields (null
 * strings become "", short tables get a default, size fields are recomputed), and returns
 * ConfigCodes: Invalid for a broken record, Disable for one that is consistent but has nothing to
 * act on, Enable otherwise. Links to other channels are checked through CheckCH_Exists, so the set
 * of known channels must be in place before these checks run. ValidEvents computes tam_str, and
 * SaveDataEvents uses that value to size the event's output buffer.
 */
using System;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {
        /// <summary>
        /// Serializes one event as a 3-byte header (condition byte, then tam_str as 16 bits)
        /// followed by the body, and grows the buffer to exactly 3 + tam_str bytes before writing
        /// the body. The body layout matches what ValidEvents counts: an evaluation event takes 10
        /// bytes plus 12 per band, so 3 bands give tam_str 46 and a 49-byte buffer. A logic event
        /// takes 2 bytes plus 45 per operation, so 4 operations give 182 and a 185-byte buffer. A
        /// 'B' event has tam_str 0 and stays at 3 bytes. The align argument is passed to the
        /// Convertion helpers for every multi-byte value.
        /// </summary>
        private ConfigCodes SaveDataEvents(CHEvent cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, byte align, ConfigIdentNumber info)
        {
            // Starts at Enable and changes only in the firmware check inside the math-result
            // branch. The early return for an empty band list is the other way to end with a
            // different code.
            ConfigCodes	status = ConfigCodes.Enable;

            // cnf_tam is both the write cursor and, at the end, the number of bytes used. Each
            // helper call writes at the cursor and is followed by a manual advance of the value's
            // width.
            cnf_buf = new byte[3];	cnf_tam = 0;
            cnf_buf[cnf_tam++]	= (byte)cnf_str.condicion;
            Convertion.UInt16_to_Byte(cnf_str.tam_str, ref cnf_buf, cnf_tam, align);	cnf_tam += 2;
            // From here on, every write must fit inside tam_str, so tam_str has to agree with the
            // fields written below.
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.tam_str);
            switch (cnf_str.condicion)
            {
                // Basic events carry only the header.
                case 'B':
                    break;
                // Evaluation body: input channel name in 4 bytes, input value, comparison type,
                // band count, then weight, limit and output channel for each band.
                case 'E':
                {
                    CHEventEval	evEval = new CHEventEval();
                    evEval = (CHEventEval)cnf_str.str;
                    Convertion.String_to_Byte(evEval.ch_in, ref cnf_buf, cnf_tam, 4);			cnf_tam += 4;
                    Convertion.Single_to_Byte(evEval.value_in, ref cnf_buf, cnf_tam, align);	cnf_tam += 4;
                    cnf_buf[cnf_tam++]	= (byte)evEval.type_cmp;
                    cnf_buf[cnf_tam++]	= evEval.n_band;
                    // With no bands, the header and the fixed part have already been written, but
                    // the event is reported as Disable.
                    if (evEval.n_band == 0)
                    {
                        return ConfigCodes.Disable;
                    }
                    for (int	i = 0 ; i < evEval.n_band ; i++)
                    {
                        Convertion.Single_to_Byte(evEval.bandas[i].peso, ref cnf_buf, cnf_tam, align);		cnf_tam += 4;
                        Convertion.Single_to_Byte(evEval.bandas[i].limite, ref cnf_buf, cnf_tam, align);	cnf_tam += 4;
                        Convertion.String_to_Byte(evEval.bandas[i].ch_out, ref cnf_buf, cnf_tam, 4);		cnf_tam += 4;
                    }
                }
                    break;
                // Every condition other than 'B' and 'E' is written as a logic event. Each
                // operation always holds 3 items of 15 bytes: two 4-byte channel names, a
                // comparison byte, a 4-byte value, and then either two item/group bytes for result
                // 'M' or a 16-bit time for the other results.
                default:
                {
                    CHEventLogic	evLogic = new CHEventLogic();
                    evLogic = (CHEventLogic)cnf_str.str;
                    cnf_buf[cnf_tam++]	= (byte)evLogic.result;
                    cnf_buf[cnf_tam++]	= evLogic.n_oper;
                    for (int i = 0 ; i < evLogic.n_oper ; i++)
                    {
                        for (int j = 0 ; j < 3 ; j++)
                        {
                            Convertion.String_to_Byte(evLogic.oper[i][j].ch_oper_1, ref cnf_buf, cnf_tam, 4);	cnf_tam += 4;
                            Convertion.String_to_Byte(evLogic.oper[i][j].ch_oper_2, ref cnf_buf, cnf_tam, 4);	cnf_tam += 4;
                            cnf_buf[cnf_tam++]	= (byte)evLogic.oper[i][j].type_comp;
                            Convertion.Single_to_Byte(evLogic.oper[i][j].value_2, ref cnf_buf, cnf_tam, align);	cnf_tam += 4;
                            if (evLogic.result == 'M')
                            {
                                cnf_buf[cnf_tam++]	= (byte)evLogic.oper[i][j].item_operl;
                                cnf_buf[cnf_tam++]	= (byte)evLogic.oper[i][j].group_operh;
                                // Model 0 math results are marked Disable on firmware below 5.15
                                // or in the range 6 to below 7.02. For example, 5.10 and 6.50 give
                                // Disable, while 5.20 and 7.02 stay Enable. Serialization still
                                // finishes, so the buffer is complete whatever the status.
                                if (info.n_model == 0)
                                {
                                    if (info.n_firm < 5.15f)
                                    {
                                        status = ConfigCodes.Disable;
                                    }
                                    else if (info.n_firm >= 6f && info.n_firm < 7.02f)
                                    {
                                        status = ConfigCodes.Disable;
                                    }
                                }
                            }
                            else
                            {
                                Convertion.UInt16_to_Byte(evLogic.oper[i][j].time, ref cnf_buf, cnf_tam, align);	cnf_tam += 2;
                            }
                        }
                    }
                }
                    break;
            }
            return status;
        }

        /// <summary>
        /// Validates a mixer input: polarity must be 0 or 1, resistor 0 to 2, and the table 20
        /// points at most. Because the default table is installed before the mode check, an 'L'
        /// record also ends up with a valid table.
        /// </summary>
        private ConfigCodes ValidMixin(string id, ref CHMixerIN cnf)
        {
            if (cnf.polaridad != 0 && cnf.polaridad != 1)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.resistor < 0)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.resistor > 2)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.n_tabla > 20)
            {
                return ConfigCodes.Invalid;
            }
            // A table with fewer than 2 points, including 0, is replaced by the identity line
            // through (0,0) and (5,5). Any existing table array is discarded and n_tabla is set to
            // 2.
            if (cnf.n_tabla < 2)
            {
                cnf.n_tabla = 2;
                cnf.tabla = new float[cnf.n_tabla][];
                for (int i = 0 ; i < cnf.n_tabla ; i++)
                {
                    cnf.tabla[i] = new float[2];
                }
                cnf.tabla[0][0] = 0.0f;
                cnf.tabla[0][1] = 0.0f;
                cnf.tabla[1][0] = 5.0f;
                cnf.tabla[1][1] = 5.0f;
            }
            // Mode 'L' needs no table consistency check and is accepted here.
            if (cnf.mode == 'L')
            {
                return ConfigCodes.Enable;
            }
            if (cnf.tabla == null)
            {
                return ConfigCodes.Invalid;
            }
            else if (cnf.n_tabla != cnf.tabla.Length)
            {
                return ConfigCodes.Invalid;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Uses the same table rules as ValidMixin: more than 20 points is Invalid, and fewer than
        /// 2 points get the default (0,0)-(5,5) line. A calibration with no input channel name is
        /// Disable rather than Invalid.
        /// </summary>
        private ConfigCodes ValidCalib(string id, ref CHCalibration cnf)
        {
            if (cnf.n_tabla > 20)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.n_tabla < 2)
            {
                cnf.n_tabla = 2;
                cnf.tabla = new float[cnf.n_tabla][];
                for (int i = 0 ; i < cnf.n_tabla ; i++)
                {
                    cnf.tabla[i] = new float[2];
                }
                cnf.tabla[0][0] = 0.0f;
                cnf.tabla[0][1] = 0.0f;
                cnf.tabla[1][0] = 5.0f;
                cnf.tabla[1][1] = 5.0f;
            }
            if (cnf.tabla == null)
            {
                return ConfigCodes.Invalid;
            }
            else if (cnf.n_tabla != cnf.tabla.Length)
            {
                return ConfigCodes.Invalid;
            }
            // Turning null into "" lets the single empty check below cover both cases, and leaves
            // the stored record holding "".
            if (cnf.ch_input == null)
            {
                cnf.ch_input = "";
            }
            if (cnf.ch_input == "")
            {
                return ConfigCodes.Disable;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// A logic input is accepted on polarity alone, which must be 0 or 1.
        /// </summary>
        private ConfigCodes ValidLogicin(string id, ref CHLogicIN cnf)
        {
            if (cnf.polaridad != 0 && cnf.polaridad != 1)
            {
                return ConfigCodes.Invalid;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// The pulse type decides which parameters are required. 'L' needs none, 'R' needs at least
        /// 1 pulse per turn, and 'V' also needs a diameter of at least 1. A missing parameter gives
        /// Disable, while an unknown type gives Invalid.
        /// </summary>
        private ConfigCodes ValidPulsein(string id, ref CHPulseIN cnf)
        {
            if (cnf.polarity != 0 && cnf.polarity != 1)
            {
                return ConfigCodes.Invalid;
            }
            switch (cnf.type)
            {
                case 'L':
                    break;
                case 'R':
                    if (cnf.pvuelta < 1)
                    {
                        return ConfigCodes.Disable;
                    }
                    break;
                case 'V':
                    if (cnf.pvuelta < 1)
                    {
                        return ConfigCodes.Disable;
                    }
                    if (cnf.diametro < 1)
                    {
                        return ConfigCodes.Disable;
                    }
                    break;
                default:
                    return ConfigCodes.Invalid;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// A logic output must point at another existing channel. An empty reference disables it,
        /// and a reference to its own id or to an unknown channel is Invalid.
        /// </summary>
        private ConfigCodes ValidLogicOut(string id, ref CHOutLog cnf)
        {
            if (cnf.polarity != 0 && cnf.polarity != 1)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.ch_ref == null)
            {
                cnf.ch_ref = "";
            }
            if (cnf.ch_ref == "")
            {
                return ConfigCodes.Disable;
            }
            else if (cnf.ch_ref == id)
            {
                return ConfigCodes.Invalid;
            }
            else if (CheckCH_Exists(cnf.ch_ref) == true)
            {
                return ConfigCodes.Enable;
            }
            return ConfigCodes.Invalid;
        }

        /// <summary>
        /// The missing active channel is not returned at once; it is only remembered in status.
        /// This way every later check still runs, and any Invalid finding takes priority over
        /// Disable.
        /// </summary>
        private ConfigCodes ValidPWMOut(string id, ref CHOutPWM cnf)
        {
            if (cnf.polarity != 0 && cnf.polarity != 1)
            {
                return ConfigCodes.Invalid;
            }
            ConfigCodes	status = ConfigCodes.Enable;
            if (cnf.ch_active == null)
            {
                cnf.ch_active = "";
            }
            if (cnf.ch_active == "")
            {
                status = ConfigCodes.Disable;
            }
            else
            {
                if (cnf.ch_active == id)
                {
                    return ConfigCodes.Invalid;
                }
                else if (CheckCH_Exists(cnf.ch_active) == false)
                {
                    return ConfigCodes.Invalid;
                }
            }
            // The duty channel is optional. When present it follows the same rules as the active
            // channel: not the output itself, and it must exist.
            if (cnf.ch_duty == null)
            {
                cnf.ch_duty = "";
            }
            if (cnf.ch_duty != "")
            {
                if (cnf.ch_duty == id)
                {
                    return ConfigCodes.Invalid;
                }
                else if (CheckCH_Exists(cnf.ch_duty) == false)
                {
                    return ConfigCodes.Invalid;
                }
            }
            // Linear membership test. The loop breaks on a match, so i reaching the table length
            // means the value was not found. The same pattern is used for every lookup table in
            // this file.
            int	i;
            for (i = 0 ; i < GRAL_CNF_CMP.Length ; i++)
            {
                if (cnf.type_comp == GRAL_CNF_CMP[i])
                {
                    break;
                }
            }
            if (i >= GRAL_CNF_CMP.Length)
            {
                return ConfigCodes.Invalid;
            }
            // A zero divisor is rejected outright.
            if (cnf.divisor == 0)
            {
                return ConfigCodes.Invalid;
            }
            // Frequency is accepted in the inclusive range 0 to 50000.
            if (cnf.frecuency < 0)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.frecuency > 50000)
            {
                return ConfigCodes.Invalid;
            }
            for (i = 0 ; i < PWM_OUT_TYPE.Length ; i++)
            {
                if (cnf.type == PWM_OUT_TYPE[i])
                {
                    break;
                }
            }
            if (i >= PWM_OUT_TYPE.Length)
            {
                return ConfigCodes.Invalid;
            }
            return status;
        }

        /// <summary>
        /// The master RS232 channel must be type 'M' with a 4-byte configuration whose speed
        /// appears in RS232_BPS. Every other id must be type 'C' with no configuration at all and
        /// tam_cnf 0.
        /// </summary>
        private ConfigCodes ValidRS232(string id, ref CHRS232 cnf)
        {
            if (id == ID_CH_RS232_MASTER)
            {
                if (cnf.type != 'M')
                {
                    return ConfigCodes.Invalid;
                }
                if (cnf.config == null)
                {
                    return ConfigCodes.Invalid;
                }
                if (cnf.tam_cnf != 4)
                {
                    return ConfigCodes.Invalid;
                }
                // The earlier null check guarantees there is a configuration object to cast here.
                CHRS232_Master	cnRS232 = (CHRS232_Master)cnf.config;
                for (int i = 0 ; i < RS232_BPS.Length ; i++)
                {
                    if (cnRS232.velocidad == RS232_BPS[i])
                    {
                        return ConfigCodes.Enable;
                    }
                }
                return ConfigCodes.Invalid;
            }
            if (cnf.type != 'C')
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.tam_cnf != 0)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.config != null)
            {
                return ConfigCodes.Invalid;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Special channels share common checks: up to three optional channel references that must
        /// exist when set, and three comparison types that must appear in GRAL_CNF_CMP. The id then
        /// decides which references are required for the channel to be active.
        /// </summary>
        private ConfigCodes ValidSpecial(string id, ref CHSpecial cnf)
        {
            if (cnf.ch_ref1 == null)
            {
                cnf.ch_ref1 = "";
            }
            if (cnf.ch_ref2 == null)
            {
                cnf.ch_ref2 = "";
            }
            if (cnf.ch_ref3 == null)
            {
                cnf.ch_ref3 = "";
            }
            if (cnf.ch_ref1 != "" && CheckCH_Exists(cnf.ch_ref1) == false)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.ch_ref2 != "" && CheckCH_Exists(cnf.ch_ref2) == false)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.ch_ref3 != "" && CheckCH_Exists(cnf.ch_ref3) == false)
            {
                return ConfigCodes.Invalid;
            }
            int	i;
            for (i = 0 ; i < GRAL_CNF_CMP.Length ; i++)
            {
                if (cnf.type_cmp1 == GRAL_CNF_CMP[i])
                {
                    break;
                }
            }
            if (i >= GRAL_CNF_CMP.Length)
            {
                return ConfigCodes.Invalid;
            }
            for (i = 0 ; i < GRAL_CNF_CMP.Length ; i++)
            {
                if (cnf.type_cmp2 == GRAL_CNF_CMP[i])
                {
                    break;
                }
            }
            if (i >= GRAL_CNF_CMP.Length)
            {
                return ConfigCodes.Invalid;
            }
            for (i = 0 ; i < GRAL_CNF_CMP.Length ; i++)
            {
                if (cnf.type_cmp3 == GRAL_CNF_CMP[i])
                {
                    break;
                }
            }
            if (i >= GRAL_CNF_CMP.Length)
            {
                return ConfigCodes.Invalid;
            }
            // These checks come after the generic ones, so a bad reference or comparison is
            // Invalid for any id. RPM and alarm control need ref1, operation start needs ref1 or
            // ref2, and beacon needs both. The listed fixed channels are always enabled, and any
            // unlisted id is Disable.
            switch (id)
            {
                case ID_CH_RPM:
                case ID_CH_CTRL_ALARMA:
                    if (cnf.ch_ref1 == "")
                    {
                        return ConfigCodes.Disable;
                    }
                    break;
                case ID_CH_INIT_OPER:
                    if (cnf.ch_ref1 == "" && cnf.ch_ref2 == "")
                    {
                        return ConfigCodes.Disable;
                    }
                    break;
                case ID_CH_BEACON:
                    if (cnf.ch_ref1 == "" || cnf.ch_ref2 == "")
                    {
                        return ConfigCodes.Disable;
                    }
                    break;
                case ID_CH_ALARMA_LEVE:
                case ID_CH_ALARMA_GRAVE:
                case ID_CH_ALARMA_MUY_GRAVE:
                case ID_CH_LAP_NUMBER:
                case ID_CH_DISTANCE:
                case ID_CH_LAP_TIME:
                case ID_CH_STS_DEVICE:
                case "S12":
                case "S13":
                case "S14":
                    break;
                case ID_CH_RUN_LAP_TIME:
                    break;
                default:
                    return ConfigCodes.Disable;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// An input reference that is set must exist. An empty input gives Disable.
        /// </summary>
        private ConfigCodes ValidErrors(string id, ref CHErrores cnf)
        {
            if (cnf.ch_input == null)
            {
                cnf.ch_input = "";
            }
            if (cnf.ch_input != "" && CheckCH_Exists(cnf.ch_input) == false)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.ch_input == "")
            {
                return ConfigCodes.Disable;
            }
            // Only the low four bits of limit count here. For example, 0x30 gives Disable and 0x31
            // gives Enable.
            if ((cnf.limit & 0x0F) == 0)
            {
                return ConfigCodes.Disable;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Checks an event by its number and computes tam_str, the body size that SaveDataEvents
        /// later writes.
        /// </summary>
        private ConfigCodes ValidEvents(string id, ref CHEvent cnf)
        {
            // The event number is read as the two decimal characters after the first character of
            // id, so "E12" gives 12. Convert.ToInt16 throws if those characters are not digits,
            // and Substring throws if id is shorter than 3 characters.
            int	n_event = Convert.ToInt16(id.Substring(1, 2));
            int	i;
            // Event 0 is an evaluation event only on models 0, 2, 3, 5 and 6. On any other model
            // it falls through to the basic-event rule below and must be 'B'.
            if (n_event == 0)
            {
                if (_n_model == 0 ||
                    _n_model == 2 ||
                    _n_model == 3 ||
                    _n_model == 5 ||
                    _n_model == 6)
                {
                    if (cnf.condicion != 'E')
                    {
                        return ConfigCodes.Invalid;
                    }
                    CHEventEval	evEval = (CHEventEval)cnf.str;
                    // 10 bytes is the fixed part: channel name 4, value 4, comparison 1, band
                    // count 1.
                    cnf.tam_str = 10;
                    for (i = 0 ; i < GRAL_CNF_CMP.Length ; i++)
                    {
                        if (evEval.type_cmp == GRAL_CNF_CMP[i])
                        {
                            break;
                        }
                    }
                    if (i >= GRAL_CNF_CMP.Length)
                    {
                        return ConfigCodes.Invalid;
                    }
                    // At most 8 bands are allowed. The limit is checked before the input channel,
                    // so a count over 8 is Invalid even when the event has no input.
                    if (evEval.n_band > 8)
                    {
                        return ConfigCodes.Invalid;
                    }
                    if (evEval.ch_in == null)
                    {
                        evEval.ch_in = "";
                    }
                    if (evEval.ch_in != "")
                    {
                        if (CheckCH_Exists(evEval.ch_in) == false)
                        {
                            return ConfigCodes.Invalid;
                        }
                        if (evEval.n_band == 0)
                        {
                            return ConfigCodes.Disable;
                        }
                        // bandas must hold exactly n_band entries, because SaveDataEvents loops
                        // n_band times over it.
                        if (evEval.bandas == null)
                        {
                            return ConfigCodes.Invalid;
                        }
                        else if (evEval.bandas.Length != evEval.n_band)
                        {
                            return ConfigCodes.Invalid;
                        }
                        for (int j = 0 ; j < evEval.n_band ; j++)
                        {
                            if (CheckCH_Exists(evEval.bandas[j].ch_out) == false)
                            {
                                return ConfigCodes.Invalid;
                            }
                        }
                        // Each band adds 12 bytes (weight 4, limit 4, output name 4). For example,
                        // 3 bands give 10 + 36 = 46.
                        cnf.tam_str += (UInt16)(evEval.n_band * (2 * 4 + 4));
                        return ConfigCodes.Enable;
                    }
                    return ConfigCodes.Disable;
                }
            }
            // Events 1 to 8, and event 0 on the other models, are basic events with an empty body.
            if (n_event < 9)
            {
                if (cnf.condicion != 'B')
                {
                    return ConfigCodes.Invalid;
                }
                cnf.tam_str = 0;
                return ConfigCodes.Enable;
            }
            // Events 9 and above are logic events. Their fixed body of 2 bytes holds the result
            // byte and the operation count.
            if (cnf.condicion != 'L')
            {
                return ConfigCodes.Invalid;
            }
            CHEventLogic	evLogic = (CHEventLogic)cnf.str;
            cnf.tam_str = 2;
            // The event number fixes or limits the result. Events 9 to 12 are forced to 'U' and 13
            // to 16 to 'L', whatever was stored. Events 17 to 24 must use a value from
            // EVENT_LOGIC_ADV_RESULT, and 25 and above one from EVENT_LOGIC_RESULT.
            if (n_event < 13)
            {
                evLogic.result = 'U';
            }
            else if (n_event < 17)
            {
                evLogic.result = 'L';
            }
            else if (n_event < 25)
            {
                for (i = 0 ; i < EVENT_LOGIC_ADV_RESULT.Length ; i++)
                {
                    if (evLogic.result == EVENT_LOGIC_ADV_RESULT[i])
                    {
                        break;
                    }
                }
                if (i >= EVENT_LOGIC_ADV_RESULT.Length)
                {
                    return ConfigCodes.Invalid;
                }
            }
            else
            {
                for (i = 0 ; i < EVENT_LOGIC_RESULT.Length ; i++)
                {
                    if (evLogic.result == EVENT_LOGIC_RESULT[i])
                    {
                        break;
                    }
                }
                if (i >= EVENT_LOGIC_RESULT.Length)
                {
                    return ConfigCodes.Invalid;
                }
            }
            if (evLogic.n_oper > 4)
            {
                return ConfigCodes.Invalid;
            }
            // An event with no operations is stored with oper cleared and reported as Disable.
            // cnf.str is updated here because this return skips the store at the end.
            if (evLogic.n_oper == 0)
            {
                evLogic.oper = null;
                cnf.str = evLogic;
                return ConfigCodes.Disable;
            }
            else if (evLogic.oper == null)
            {
                return ConfigCodes.Invalid;
            }
            else if (evLogic.n_oper != evLogic.oper.Length)
            {
                return ConfigCodes.Invalid;
            }
            // Each operation adds 45 bytes (3 items of 15 bytes). For example, 4 operations give 2
            // + 180 = 182.
            cnf.tam_str += (UInt16)(45 * evLogic.n_oper);
            // The event becomes Enable only when at least one operand names a channel. For math
            // results either operand counts; for other results only the first operand does.
            ConfigCodes	status = ConfigCodes.Disable;
            for (int j = 0 ; j < evLogic.n_oper ; j++)
            {
                if (evLogic.oper[j].Length != 3)
                {
                    return ConfigCodes.Invalid;
                }
                // Math results check comparison and item codes against EVENT_L_MATH_OP_ITEM and
                // the group code against EVENT_L_MATH_OP_GROUP. Other results check only the
                // comparison, against GRAL_CNF_CMP.
                if (evLogic.result == 'M')
                {
                    for (int k = 0 ; k < 3 ; k++)
                    {
                        if (evLogic.oper[j][k].ch_oper_1 == null)
                        {
                            evLogic.oper[j][k].ch_oper_1 = "";
                        }
                        if (evLogic.oper[j][k].ch_oper_1 != "")
                        {
                            if (CheckCH_Exists(evLogic.oper[j][k].ch_oper_1) == false)
                            {
                                return ConfigCodes.Invalid;
                            }
                            status = ConfigCodes.Enable;
                        }
                        if (evLogic.oper[j][k].ch_oper_2 == null)
                        {
                            evLogic.oper[j][k].ch_oper_2 = "";
                        }
                        if (evLogic.oper[j][k].ch_oper_2 != "")
                        {
                            if (CheckCH_Exists(evLogic.oper[j][k].ch_oper_2) == false)
                            {
                                return ConfigCodes.Invalid;
                            }
                            status = ConfigCodes.Enable;
                        }
                        for (i = 0 ; i < EVENT_L_MATH_OP_ITEM.Length ; i++)
                        {
                            if (evLogic.oper[j][k].type_comp == EVENT_L_MATH_OP_ITEM[i])
                            {
                                break;
                            }
                        }
                        if (i >= EVENT_L_MATH_OP_ITEM.Length)
                        {
                            return ConfigCodes.Invalid;
                        }
                        for (i = 0 ; i < EVENT_L_MATH_OP_ITEM.Length ; i++)
                        {
                            if (evLogic.oper[j][k].item_operl == EVENT_L_MATH_OP_ITEM[i])
                            {
                                break;
                            }
                        }
                        if (i >= EVENT_L_MATH_OP_ITEM.Length)
                        {
                            return ConfigCodes.Invalid;
                        }
                        for (i = 0 ; i < EVENT_L_MATH_OP_GROUP.Length ; i++)
                        {
                            if (evLogic.oper[j][k].group_operh == EVENT_L_MATH_OP_GROUP[i])
                            {
                                break;
                            }
                        }
                        if (i >= EVENT_L_MATH_OP_GROUP.Length)
                        {
                            return ConfigCodes.Invalid;
                        }
                    }
                }
                else
                {
                    for (int k = 0 ; k < 3 ; k++)
                    {
                        if (evLogic.oper[j][k].ch_oper_1 == null)
                        {
                            evLogic.oper[j][k].ch_oper_1 = "";
                        }
                        if (evLogic.oper[j][k].ch_oper_1 != "")
                        {
                            if (CheckCH_Exists(evLogic.oper[j][k].ch_oper_1) == false)
                            {
                                return ConfigCodes.Invalid;
                            }
                            status = ConfigCodes.Enable;
                        }
                        if (evLogic.oper[j][k].ch_oper_2 == null)
                        {
                            evLogic.oper[j][k].ch_oper_2 = "";
                        }
                        if (evLogic.oper[j][k].ch_oper_2 != "")
                        {
                            if (CheckCH_Exists(evLogic.oper[j][k].ch_oper_2) == false)
                            {
                                return ConfigCodes.Invalid;
                            }
                        }
                        for (i = 0 ; i < GRAL_CNF_CMP.Length ; i++)
                        {
                            if (evLogic.oper[j][k].type_comp == GRAL_CNF_CMP[i])
                            {
                                break;
                            }
                        }
                        if (i >= GRAL_CNF_CMP.Length)
                        {
                            return ConfigCodes.Invalid;
                        }
                    }
                }
            }
            // Writing evLogic back into cnf.str keeps the forced result and the "" replacements in
            // the stored record.
            cnf.str = evLogic;
            return status;
        }

        /// <summary>
        /// A calendar has at most 60 dates. An empty input gives Disable, and a set input must
        /// exist. The comparison type must be known before the date list is looked at.
        /// </summary>
        private ConfigCodes ValidCalendar(string id, ref CHCalendar cnf)
        {
            if (cnf.n_date > 60)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.ch_input == null)
            {
                cnf.ch_input = "";
            }
            if (cnf.ch_input == "")
            {
                return ConfigCodes.Disable;
            }
            if (CheckCH_Exists(cnf.ch_input) == false)
            {
                return ConfigCodes.Invalid;
            }
            int	i;
            for (i = 0 ; i < GRAL_CNF_CMP.Length ; i++)
            {
                if (cnf.type_comp == GRAL_CNF_CMP[i])
                {
                    break;
                }
            }
            if (i >= GRAL_CNF_CMP.Length)
            {
                return ConfigCodes.Invalid;
            }
            // No dates means Disable. Otherwise dias must hold exactly n_date entries.
            if (cnf.n_date == 0)
            {
                return ConfigCodes.Disable;
            }
            else if (cnf.dias == null)
            {
                return ConfigCodes.Invalid;
            }
            else if (cnf.dias.Length != cnf.n_date)
            {
                return ConfigCodes.Invalid;
            }
            // Each date type must lie in the inclusive range 0 to 35.
            for (i = 0 ; i < cnf.n_date ; i++)
            {
                if (cnf.dias[i].tipo < 0)
                {
                    return ConfigCodes.Invalid;
                }
                if (cnf.dias[i].tipo > 35)
                {
                    return ConfigCodes.Invalid;
                }
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Input and reference channels are optional but must exist when set, and at most 5 items
        /// are allowed.
        /// </summary>
        private ConfigCodes ValidAlarms(string id, ref CHAlarm cnf)
        {
            if (cnf.ch_input == null)
            {
                cnf.ch_input = "";
            }
            if (cnf.ch_ref == null)
            {
                cnf.ch_ref = "";
            }
            if (cnf.ch_input != "" && CheckCH_Exists(cnf.ch_input) == false)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.ch_ref != "" && CheckCH_Exists(cnf.ch_ref) == false)
            {
                return ConfigCodes.Invalid;
            }
            if (cnf.nitems > 5)
            {
                return ConfigCodes.Invalid;
            }
            // An alarm with no input or no items is reduced to an empty item list and reported as
            // Disable. Its stored record is cleared even when items were present.
            if (cnf.ch_input == "" || cnf.nitems == 0)
            {
                cnf.nitems = 0;
                cnf.items = null;
                return ConfigCodes.Disable;
            }
            else if (cnf.items == null)
            {
                return ConfigCodes.Invalid;
            }
            else if (cnf.items.Length != cnf.nitems)
            {
                return ConfigCodes.Invalid;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// OBD2 channel 00 is the master and must be type 'M'. Any other channel number must be
        /// type 'C' with a fixed 13-byte configuration.
        /// </summary>
        private ConfigCodes ValidOBD2(string id, ref CHOBD2 cnf)
        {
            int	nroCh = Convert.ToInt16(id.Substring(1, 2));
            if (nroCh == 0)
            {
                if (cnf.type != 'M')
                {
                    return ConfigCodes.Invalid;
                }
                CHOBD2_Master	cnOBD2 = (CHOBD2_Master)cnf.config;
                // 3 bytes is the master's own part. The protocol part is added below, giving 3 +
                // 32 = 35 for protocols 0 to 2.
                cnf.tam_cnf = 3;
                if (cnOBD2.protocol >= 3)
                {
                    return ConfigCodes.Invalid;
                }
                int	i = 0;
                if (cnOBD2.protocol == 0 || cnOBD2.protocol == 1 || cnOBD2.protocol == 2)
                {
                    if (cnOBD2.config == null)
                    {
                        return ConfigCodes.Invalid;
                    }
                    CHOBD2_KW1281	cnKW = (CHOBD2_KW1281)cnOBD2.config;
                    if (cnKW.bloques == null)
                    {
                        return ConfigCodes.Invalid;
                    }
                    // Protocols 0 to 2 need exactly 32 block entries. The master is enabled only
                    // when at least one block is nonzero, and an all-zero list gives Disable.
                    if (cnKW.bloques.Length != 32)
                    {
                        return ConfigCodes.Invalid;
                    }
                    for (int j = 0 ; j < 32 ; j++)
                    {
                        if (cnKW.bloques[j] != 0)
                        {
                            i = 1;
                            break;
                        }
                    }
                    cnOBD2.tam_cnf = 32;
                }
                cnf.tam_cnf += cnOBD2.tam_cnf;
                if (i != 0)
                {
                    return ConfigCodes.Enable;
                }
                return ConfigCodes.Disable;
            }
            if (cnf.type != 'C')
            {
                return ConfigCodes.Invalid;
            }
            // Casting cnf.config to CHOBD2_SubCH throws if the stored object is of another type,
            // so a wrong configuration object stops validation here.
            CHOBD2_SubCH	cnSubCH = (CHOBD2_SubCH)cnf.config;
            cnf.tam_cnf = 13;
            return ConfigCodes.Enable;
        }
    }
}
