/*
 * Parses and builds the byte records that hold per-channel settings for CAN, dash, PShift and
 * system channels, and builds OBD2 records. Each loader reads a short header (a type code and a
 * declared payload length) and checks that the declared length equals the bytes that follow. It
 * then uses the type, and the channel number taken from the ch_id the caller filled in, to pick a
 * payload layout and fill a typed config object. At the end the read index must land exactly on
 * cnf_tam. The savers work the other way: they write the header, grow the buffer to the header
 * plus tam_cnf, then write the fields in the order the loaders read them, and report the outcome
 * as a ConfigCodes value.
 */
namespace Taldavo
{
    using System;
    using System.Windows.Forms;

    public partial class ptcBConfig : ICloneable
    {
        #region Configuración CAN
        /// <summary>
        /// Decodes one CAN channel record into cnf_str, whose ch_id the caller must set first. The
        /// layout is a 1-byte type char, a 2-byte tam_cnf, then tam_cnf payload bytes, so cnf_tam
        /// must equal 3 + tam_cnf. nmodel selects the sub-channel layout, and -1 means use the
        /// current _n_model. align is passed to every multi-byte conversion.
        /// </summary>
        private ConfigCodes LoadDataCAN(Byte[] cnf_buf, UInt16 cnf_tam, ref CHCANBus cnf_str, Byte align, Int32 nmodel = -1)
        {
            // i is the read cursor; every branch moves it by exactly the bytes it consumes, so the
            // final comparison with cnf_tam catches leftover or missing bytes.
            int i = 0; //INDICE
            //Encabezado = bloque + 3
            if (cnf_tam < 3) { return ConfigCodes.Invalid; }
            // The type byte is read as a character: 'M' for master, 'C' for sub-channel, and 'I'
            // is the only other value accepted.
            cnf_str.type = (Char)cnf_buf[i]; i++;
            // tam_cnf takes two bytes here, while the dash, PShift and system records use one
            // byte.
            Convertion.Byte_to_UInt16(cnf_buf, i, ref cnf_str.tam_cnf, align); i += 2;
            //Valido el tamaño total
            if (cnf_str.tam_cnf != (cnf_tam - i)) { return ConfigCodes.Invalid; }
            //Es el ID correcto?
            Int16 n_ch = Convert.ToInt16(cnf_str.ch_id.Substring(1, 2));
            // n_ch just above is parsed from the second and third characters of ch_id, so ch_id
            // needs at least three characters with digits there, or Substring or Convert.ToInt16
            // throws.
            int ini;
            //Master? Channel normal?
            switch (cnf_str.type)
            {
                // A master record is valid only under ID_CH_CAN_MASTER and carries exactly one
                // 2-byte value, velocidad.
                case 'M':
                    {
                        if (cnf_str.ch_id != ptcBConfig.ID_CH_CAN_MASTER) { return ConfigCodes.Invalid; }
                        if(cnf_str.tam_cnf!=2) { return ConfigCodes.Invalid; }
                        CHCANBus_Master str = new CHCANBus_Master();
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.velocidad, align); i += 2;
                        cnf_str.config = str;
                        break;
                    }
                case 'C':
                    {
                        // ini marks where the payload starts, so that the variable-length lists
                        // can be checked against tam_cnf after parsing.
                        ini = i;
                        // Sub-channels are numbered 1 to 16; numbers 17 and up belong to the 'I'
                        // branch.
                        if (n_ch < 1) { return ConfigCodes.Invalid; }
                        if (n_ch >= 17) { return ConfigCodes.Invalid; }
                        // Model 4 stores tx_rate in two bytes and other models in one, so the
                        // fixed part is 1+1+4+4+1+1+2+tx_rate+1 = 17 or 16 bytes.
                        if (nmodel == -1) { nmodel = _n_model; }
                        if (nmodel == 4 ) {if (cnf_str.tam_cnf < 17) { return ConfigCodes.Invalid; }}
                        else if (cnf_str.tam_cnf < 16) { return ConfigCodes.Invalid; }
                        CHCANBus_SubCH str = new CHCANBus_SubCH();
                        // The fixed part is read in this order: type_dir, modo, device, mask,
                        // type, align, timeout, tx_rate, cant_list.
                        str.type_dir = cnf_buf[i]; i++;
                        str.modo = cnf_buf[i]; i++;
                        Convertion.Byte_to_UInt32(cnf_buf, i, ref str.device, align); i += 4;
                        Convertion.Byte_to_UInt32(cnf_buf, i, ref str.mask, align); i += 4;
                        str.type = cnf_buf[i]; i++;
                        str.align = cnf_buf[i]; i++;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.timeout, align); i += 2;
                        // The clamp applies only when parsing as model 4 while the current
                        // _n_model differs; tx_rate is then capped at the last entry of CAN_TX_HZ.
                        if (nmodel == 4) { Convertion.Byte_to_UInt16(cnf_buf, i, ref str.tx_rate, align); i += 2; 
                            if(_n_model!=nmodel && str.tx_rate > CAN_TX_HZ[CAN_TX_HZ.Length - 1])
                            {
                                str.tx_rate = CAN_TX_HZ[CAN_TX_HZ.Length - 1];
                            }
                        }
                        else { str.tx_rate = cnf_buf[i]; i++; }
                        // At most 4 lists are accepted; more makes the record Invalid.
                        str.cant_list = cnf_buf[i]; i++;
                        if (str.cant_list > 4) { return ConfigCodes.Invalid; }
                        str.ch_list = null;
                        // An empty list is still stored in cnf_str.config, but once both size
                        // checks pass the record is reported as Disable rather than Enable.
                        if (str.cant_list == 0)
                        {
                            if(cnf_tam!=(i)) { return ConfigCodes.Invalid; }
                            cnf_str.config = str;
                            if(((i - ini) != cnf_str.tam_cnf)) { return ConfigCodes.Invalid; }
                            return ConfigCodes.Disable;
                        }
                        // Each list entry takes 7 bytes (offset, sub_id, mask, n_ch) plus 14 bytes
                        // per channel. For example, model 4 with one list of two channels gives 17
                        // + 7 + 2×14 = 52 payload bytes, so cnf_tam must be 55.
                        str.ch_list = new CHCANBus_SubCHList[str.cant_list];
                        for (int idx = 0; idx < str.cant_list; idx++)
                        {
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.ch_list[idx].offset, align); i += 2;
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.ch_list[idx].sub_id, align); i += 2;
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.ch_list[idx].mask, align); i += 2;
                            str.ch_list[idx].n_ch = cnf_buf[i]; i += 1;
                            // Each list must hold 1 to 16 channels; a count of zero is rejected
                            // rather than read as an empty list.
                            if(str.ch_list[idx].n_ch > 16) { return ConfigCodes.Invalid; }
                            str.ch_list[idx].lst_ch = null;
                            if(str.ch_list[idx].n_ch == 0) { return ConfigCodes.Invalid; }
                            str.ch_list[idx].lst_ch = new CHCANBus_SID[str.ch_list[idx].n_ch];
                            for (int idx2 = 0; idx2 < str.ch_list[idx].n_ch; idx2++)
                            {
                                // ch_in takes 4 bytes in the record, of which 3 are read as text.
                                str.ch_list[idx].lst_ch[idx2].ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                                str.ch_list[idx].lst_ch[idx2].length = cnf_buf[i]; i += 1;
                                str.ch_list[idx].lst_ch[idx2].offset = cnf_buf[i]; i += 1;
                                Convertion.Byte_to_UInt16(cnf_buf, i, ref str.ch_list[idx].lst_ch[idx2].mask, align); i += 2;
                                Convertion.Byte_to_Int16(cnf_buf, i, ref str.ch_list[idx].lst_ch[idx2].multiplier, align); i += 2;
                                Convertion.Byte_to_Int16(cnf_buf, i, ref str.ch_list[idx].lst_ch[idx2].divisor, align); i += 2;
                                Convertion.Byte_to_Int16(cnf_buf, i, ref str.ch_list[idx].lst_ch[idx2].adder, align); i += 2;
                            }
                        }
                        cnf_str.config = str;
                        // List sizes come from the data itself, so this check is what ties the
                        // declared tam_cnf to the content actually parsed.
                        if (((i - ini) != cnf_str.tam_cnf)) { return ConfigCodes.Invalid; }
                        break;
                    }
                default:
                    {
                        // Any type other than 'M' or 'C' must be 'I', which is allowed only for
                        // channel numbers 17 and up, with no payload and a null config.
                        if (cnf_str.type != 'I') { return ConfigCodes.Invalid; }
                        if (n_ch < 17) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf != 0) { return ConfigCodes.Invalid; }
                        cnf_str.config = null;
                        break;
                    }
            }
            // The cursor counts from the start of the header, so it must end exactly at cnf_tam.
            if (cnf_tam != i) { return ConfigCodes.Invalid; }
            return ConfigCodes.Enable;
        }
        #endregion

        #region Configuración OBD 2
        /// <summary>
        /// Writes an OBD2 channel into a new buffer: a 1-byte type char, a 2-byte tam_cnf, then the
        /// payload. The buffer is sized from cnf_str.tam_cnf, so that value must cover every byte
        /// written below: 35 for the master (protocol, its own 2-byte tam_cnf, 32 block bytes) and
        /// 13 for a channel.
        /// </summary>
        private ConfigCodes SaveDataOBD2(CHOBD2 cnf_str, ref Byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {
            //Reservo sizeof(cabecera)
            cnf_buf = new Byte[3]; cnf_tam = 0;
            cnf_buf[cnf_tam++] = (Byte)cnf_str.type;
            Convertion.UInt16_to_Byte(cnf_str.tam_cnf, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
            // Array.Resize keeps the three header bytes already written and fills the new bytes
            // with zero.
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.tam_cnf); //INICIALIZO BUFFER DESTINO
            switch (cnf_str.type)
            {
                //Master
                case 'M':
                    {
                        CHOBD2_Master strm = (CHOBD2_Master)cnf_str.config;
                        cnf_buf[cnf_tam++] = strm.protocol;
                        Convertion.UInt16_to_Byte(strm.tam_cnf, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                        // Only protocols 0, 1 and 2 are handled, and all three use the KW1281
                        // block list; any other protocol yields Invalid.
                        if (strm.protocol == 0 || strm.protocol == 1 || strm.protocol == 2)
                        {
                            CHOBD2_KW1281 str = (CHOBD2_KW1281)strm.config;
                            // au becomes 1 once any of the 32 block bytes is nonzero. If all are
                            // zero the bytes are still written, but the result is Disable.
                            int au = 0;
                            for (int idx = 0; idx < 32; idx++)
                            {
                                cnf_buf[cnf_tam++] = str.bloques[idx];
                                if (str.bloques[idx] != 0) { au = 1; }
                            }
                            if (au == 0) { return ConfigCodes.Disable; }
                        }
                        else { return ConfigCodes.Invalid; }
                        break;
                    }
                //Canales
                default:
                    {
                        // Every type other than 'M' is written as a channel: timeout 2, pid 2,
                        // type_conv 1 and two 4-byte floats, 13 bytes in all.
                        CHOBD2_SubCH str = (CHOBD2_SubCH)cnf_str.config;
                        Convertion.UInt16_to_Byte(str.timeout, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                        Convertion.UInt16_to_Byte(str.pid, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                        cnf_buf[cnf_tam++] = str.type_conv;
                        Convertion.Single_to_Byte(str.aux_c, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        Convertion.Single_to_Byte(str.aux_d, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        break;
                    }
            }
            return ConfigCodes.Enable;
        }
        #endregion

        #region Configuración DASH
        /// <summary>
        /// Decodes one dash record with a 2-byte header (a type byte and a 1-byte tam_cnf), so
        /// tam_cnf is at most 255 and cnf_tam must be 2 + tam_cnf. The caller must set ch_id first,
        /// for the ID checks and the n_ch parse.
        /// </summary>
        private ConfigCodes LoadDataDash(Byte[] cnf_buf, UInt16 cnf_tam, ref CHDash cnf_str, Byte align)
        {
            int i = 0; //INDICE
            if (cnf_tam < 2) { return ConfigCodes.Invalid; }
            cnf_str.type = cnf_buf[i]; i++;
            cnf_str.tam_cnf = cnf_buf[i]; i++;
            //Valido el tamaño total
            if (cnf_str.tam_cnf != (cnf_tam - i)) { return ConfigCodes.Invalid; }
            //Es el ID correcto?
            Int16 n_ch = Convert.ToInt16(cnf_str.ch_id.Substring(1, 2));
            switch (cnf_str.type)
            {
                // The master accepts 1 to 3 payload bytes. backlight is always read;
                // inter_msg_delay and main_screen are read only when the length reaches them, and
                // otherwise keep the values a new CHDash_Master has.
                case 0: //Master
                    {
                        if (cnf_str.ch_id != ID_CH_DASH_MASTER) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf < 1) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf > 3) { return ConfigCodes.Invalid; }
                        CHDash_Master str = new CHDash_Master();
                        str.backlight = (cnf_buf[i]); i++;
                        if (cnf_str.tam_cnf > 1)
                        {
                            str.inter_msg_delay = (cnf_buf[i]); i++;
                        }
                        if (cnf_str.tam_cnf > 2)
                        {
                            str.main_screen = (cnf_buf[i]); i++;
                        }
                        cnf_str.config = str;
                        break;
                    }
                // 105 bytes: method 1, color_base and color_limit 8, four colors 16, and 10 gears
                // × 4 values × 2 bytes = 80.
                case 1: //Tacho
                    {
                        if (cnf_str.ch_id != ID_CH_DASH_TACH) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf != 105) { return ConfigCodes.Invalid; }
                        CHDash_Tachometer str = new CHDash_Tachometer();
                        str.method = (cnf_buf[i]); i++;
                        Convertion.Byte_to_UInt32(cnf_buf, i, ref str.color_base, align); i += 4;
                        Convertion.Byte_to_UInt32(cnf_buf, i, ref str.color_limit, align); i += 4;
                        str.color = new UInt32[4];
                        for (int idx = 0; idx < str.color.Length; idx++)
                        {
                            Convertion.Byte_to_UInt32(cnf_buf, i, ref str.color[idx], align); i += 4;
                        }
                        str.gears = new UInt16[10][];
                        for (int idx = 0; idx < str.gears.Length; idx++)
                        {
                            str.gears[idx] = new UInt16[4];
                            for (int idx2 = 0; idx2 < str.gears[idx].Length; idx2++)
                            {
                                Convertion.Byte_to_UInt16(cnf_buf, i, ref str.gears[idx][idx2], align); i += 2;
                            }
                        }
                        cnf_str.config = str;
                        break;
                    }
                // 5 bytes: refresh 2, time_tol 2, flags 1.
                case 2: //Diferencia vuelta
                    {
                        if (cnf_str.ch_id != ID_CH_DASH_LTIME_DIFF) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf != 5) { return ConfigCodes.Invalid; }
                        CHDash_LapTimeDiff str = new CHDash_LapTimeDiff();
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.refresh, align); i += 2;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.time_tol, align); i += 2;
                        str.flags = cnf_buf[i]; i += 1;
                        cnf_str.config = str;
                        break;
                    }
                // Screen events have no ch_id check. The 12 bytes are ch_in 4, type_comp 1, value
                // 4, duration 2, function 1.
                case 4: //Eventos de pantalla
                    {
                        if (cnf_str.tam_cnf != 12) { return ConfigCodes.Invalid; }
                        CHDash_ScreenEvent str = new CHDash_ScreenEvent();
                        str.ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                        str.type_comp = (Char)cnf_buf[i]; i += 1;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.value, align); i += 4;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.duration, align); i += 2;
                        str.function = cnf_buf[i]; i += 1;
                        cnf_str.config = str;
                        break;
                    }
                // Every other type, including 3 and anything above 4, is parsed as a generic item
                // of 104 bytes: 12 fixed bytes plus two conditions of 46 bytes each.
                default:
                    {
                        if (cnf_str.tam_cnf != 104) { return ConfigCodes.Invalid; }
                        CHDash_Generic str = new CHDash_Generic();
                        str.ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                        str.point = (Byte)cnf_buf[i]; i += 1;
                        Convertion.Byte_to_UInt32(cnf_buf, i, ref str.color, align); i += 4;
                        str.method = (Byte)cnf_buf[i]; i += 1;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.flash_time, align); i += 2;
                        str.cond = new CHDash_GenericCond[2];
                        for (int idx = 0; idx < str.cond.Length; idx++)
                        {
                            Convertion.Byte_to_UInt32(cnf_buf, i, ref str.cond[idx].color, align); i += 4;
                            str.cond[idx].ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                            str.cond[idx].cmp = (Char)cnf_buf[i]; i += 1;
                            Convertion.Byte_to_Single(cnf_buf, i, ref str.cond[idx].value, align); i += 4;
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.cond[idx].time, align); i += 2;
                            Convertion.Byte_to_UInt32(cnf_buf, i, ref str.cond[idx].icon, align); i += 4;
                            // msg takes 25 bytes, 24 of them read as text. With color 4, ch_in 4,
                            // cmp 1, value 4, time 2, icon 4 and msg_time 2, this makes the 46
                            // bytes per condition.
                            str.cond[idx].msg = Convertion.Byte_to_String(cnf_buf, i, 24); i += 25;
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.cond[idx].msg_time, align); i += 2;
                        }
                        cnf_str.config = str;
                        break;
                    }
            }
            // This confirms that the chosen layout used up exactly the declared bytes.
            if (cnf_tam != i) { return ConfigCodes.Invalid; }
            return ConfigCodes.Enable;
        }
        #endregion

        #region Configuración P.SHIFT
        /// <summary>
        /// Decodes a PShift record with the same 2-byte header as the dash loader. Type 0 is the
        /// master, type 1 the shifts on channels 1 to 4 and type 2 the valves on channels 5 to 8;
        /// any other type is Invalid.
        /// </summary>
        private ConfigCodes LoadDataPShift(Byte[] cnf_buf, UInt16 cnf_tam, ref CHPShift cnf_str, Byte align)
        {
            int i = 0; //INDICE
            if (cnf_tam < 2) { return ConfigCodes.Invalid; }
            cnf_str.type = cnf_buf[i]; i++;
            cnf_str.tam_cnf = cnf_buf[i]; i++;
            //Valido el tamaño total
            if (cnf_str.tam_cnf != (cnf_tam - i)) { return ConfigCodes.Invalid; }
            //Es el ID correcto?
            Int16 n_ch = Convert.ToInt16(cnf_str.ch_id.Substring(1, 2));
            switch (cnf_str.type)
            {
                case 0: //Master
                    {
                        if (cnf_str.ch_id != ID_CH_PSHF_MASTER) { return ConfigCodes.Invalid; }
                        // 14 bytes: modo 1, two 2-byte delays, ch_fault 4, cmp_fault 1,
                        // value_fault 4.
                        if (cnf_str.tam_cnf != 14) { return ConfigCodes.Invalid; }
                        CHPShift_Master str = new CHPShift_Master();
                        str.modo = cnf_buf[i]; i += 1;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.delay_inh, align); i += 2;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.delay_afault, align); i += 2;
                        str.ch_fault = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                        str.cmp_fault = (Char)cnf_buf[i]; i += 1;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.value_fault, align); i += 4;
                        cnf_str.config = str;
                        break;
                    }
                case 1:
                    {
                        //Shifts 1- 4
                        if (n_ch < 1) { return ConfigCodes.Invalid; }
                        if (n_ch >= 5) { return ConfigCodes.Invalid; }
                        // Two lengths are accepted: 37 bytes (15 fixed plus two 11-byte inhibit
                        // items) and 48, which adds an 11-byte second activation block.
                        if (cnf_str.tam_cnf != 37 && cnf_str.tam_cnf != 48) { return ConfigCodes.Invalid; }
                        CHPShift_Shifts str = new CHPShift_Shifts();
                        str.ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                        str.type_activ = (Char)cnf_buf[i]; i += 1;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.value_activ, align); i += 4;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.retention, align); i += 2;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref str.delay_inh, align); i += 2;
                        str.reint_up = cnf_buf[i]; i += 1;
                        str.reint_down = cnf_buf[i]; i += 1;
                        str.inh = new CHPShift_ShiftsItem[2];
                        for (int idx = 0; idx < 2; idx++)
                        {
                            str.inh[idx].ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                            str.inh[idx].type_cmp = (Char)cnf_buf[i]; i += 1;
                            Convertion.Byte_to_Single(cnf_buf, i, ref str.inh[idx].value, align); i += 4;
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.inh[idx].delay, align); i += 2;
                        }
                        if (cnf_str.tam_cnf == 48)
                        {
                            str.ch_in2 = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                            str.type_activ2 = (Char)cnf_buf[i]; i += 1;
                            Convertion.Byte_to_Single(cnf_buf, i, ref str.value_activ2, align); i += 4;
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.retention2, align); i += 2;
                        }
                        else
                        {
                            // A 37-byte record has no second activation, so it gets an empty
                            // channel, an '=' comparison and zeros.
                            str.ch_in2 = "";
                            str.type_activ2 = '=';
                            str.value_activ2 = 0;
                            str.retention2 = 0;
                        }
                        cnf_str.config = str;
                        break;
                    }
                default: //Valves
                    {
                        if (cnf_str.type != 2) { return ConfigCodes.Invalid; }
                        if (n_ch < 5) { return ConfigCodes.Invalid; }
                        if (n_ch >= 9) { return ConfigCodes.Invalid; }
                        // 131 bytes is function 1 plus 10 gears × 13; 141 adds a mode byte to each
                        // gear (1 + 10 × 14).
                        if (cnf_str.tam_cnf != 131 && cnf_str.tam_cnf != 141) { return ConfigCodes.Invalid; }
                        CHPShift_Valves str = new CHPShift_Valves();
                        str.function = cnf_buf[i]; i += 1;
                        str.gears = new CHPShift_ValvesItem[10];
                        for (int idx = 0; idx < 10; idx++)
                        {
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.gears[idx].delay, align); i += 2;
                            Convertion.Byte_to_UInt16(cnf_buf, i, ref str.gears[idx].duration, align); i += 2;
                            str.gears[idx].ch_inh = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                            str.gears[idx].type_comp = (Char)cnf_buf[i]; i += 1;
                            Convertion.Byte_to_Single(cnf_buf, i, ref str.gears[idx].value, align); i += 4;
                            if (cnf_str.tam_cnf == 141)
                            {
                                str.gears[idx].mode = cnf_buf[i]; i += 1;
                            } else
                            {
                                // Without the mode byte, every gear's mode is 0.
                                str.gears[idx].mode = 0;
                            }


                        }
                        cnf_str.config = str;
                        break;
                    }
            }
            if (cnf_tam != i) { return ConfigCodes.Invalid; }
            return ConfigCodes.Enable;
        }
        #endregion

        #region Configuración SYSTEM
        /// <summary>
        /// Decodes a system record with the same 2-byte header. Each of types 0 to 4 is tied to one
        /// fixed ch_id and an exact length, and any other type is Invalid.
        /// </summary>
        private ConfigCodes LoadDataSystem(Byte[] cnf_buf, UInt16 cnf_tam, ref CHSystem cnf_str, Byte align)
        {
            int i = 0; //INDICE
            if (cnf_tam < 2) { return ConfigCodes.Invalid; }
            cnf_str.type = cnf_buf[i]; i++;
            cnf_str.tam_cnf = cnf_buf[i]; i++;
            //Valido el tamaño total
            if (cnf_str.tam_cnf != (cnf_tam - i)) { return ConfigCodes.Invalid; }
            //Es el ID correcto?
            Int16 n_ch = Convert.ToInt16(cnf_str.ch_id.Substring(1, 2));
            switch (cnf_str.type)
            {
                case 0://Gears
                    {
                        if (cnf_str.ch_id != ID_CH_GEAR) { return ConfigCodes.Invalid; }
                        // 109 bytes: ch_in 4, cant_gear 1, v_tolerance 4, and 10 gear entries of
                        // 10 bytes each (value 4, vin 1, vout 1, ratio 4).
                        if (cnf_str.tam_cnf != 109) { return ConfigCodes.Invalid; }
                        CHSystem_Gear str = new CHSystem_Gear();
                        str.ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                        str.cant_gear = cnf_buf[i]; i += 1;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.v_tolerance, align); i += 4;
                        str.gears = new CHSystem_GearItem[10];
                        for (int idx = 0; idx < 10; idx++)
                        {
                            // Gear numbers come from the slot and are not read from the data: slot
                            // 0 gets -1 and slot 9 gets 8.
                            str.gears[idx].number = idx - 1;
                            Convertion.Byte_to_Single(cnf_buf, i, ref str.gears[idx].value, align); i += 4;
                            str.gears[idx].vin = cnf_buf[i]; i += 1;
                            str.gears[idx].vout = cnf_buf[i]; i += 1;
                            Convertion.Byte_to_Single(cnf_buf, i, ref str.gears[idx].ratio, align); i += 4;
                        }
                        cnf_str.config = str;
                        break;
                    }
                case 1://RPM-Limit
                    {
                        if (cnf_str.ch_id != ID_CH_RPM_LIMIT) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf != 4) { return ConfigCodes.Invalid; }
                        CHSystem_RPMLimit str = new CHSystem_RPMLimit();
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.value, align); i += 4;
                        cnf_str.config = str;
                        break;
                    }
                case 2://Lap-Time-Ref
                    {
                        if (cnf_str.ch_id != ID_CH_LAP_TIME_REF) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf != 2) { return ConfigCodes.Invalid; }
                        CHSystem_LapTimeRef str = new CHSystem_LapTimeRef();
                        str.tolerancia = cnf_buf[i]; i += 1;
                        str.upd_ref = cnf_buf[i]; i += 1;
                        cnf_str.config = str;
                        break;
                    }
                // This type has no payload and leaves cnf_str.config as it was.
                case 3://Lap Time DIf
                    {
                        if (cnf_str.ch_id != ID_CH_LAP_TIME_DIF) { return ConfigCodes.Invalid; }
                        if (cnf_str.tam_cnf != 0) { return ConfigCodes.Invalid; }
                        break;
                    }
                case 4://Lambda
                    {
                        if (cnf_str.ch_id != ID_CH_LAMBDA) { return ConfigCodes.Invalid; }
                        // 20 bytes: ch_in 4 plus four 4-byte floats.
                        if (cnf_str.tam_cnf != 20) { return ConfigCodes.Invalid; }
                        CHSystem_Lambda str = new CHSystem_Lambda();
                        str.ch_in = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.central, align); i += 4;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.low_limit, align); i += 4;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.high_limit, align); i += 4;
                        Convertion.Byte_to_Single(cnf_buf, i, ref str.tolerance, align); i += 4;
                        cnf_str.config = str;
                        break;
                    }
                default:
                    {
                        return ConfigCodes.Invalid;
                    }
            }
            if (cnf_tam != i) { return ConfigCodes.Invalid; }
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Writes a system record in the layout LoadDataSystem reads. The buffer is sized to 2 +
        /// cnf_str.tam_cnf, so tam_cnf must already hold the length for the type (109, 4, 2 or 20)
        /// for the writes to fit.
        /// </summary>
        private ConfigCodes SaveDataSystem(CHSystem cnf_str, ref Byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {
            //Reservo sizeof(cabecera)
            cnf_buf = new Byte[2]; cnf_tam = 0;
            cnf_buf[cnf_tam++] = (Byte)cnf_str.type;
            cnf_buf[cnf_tam++] = (Byte)cnf_str.tam_cnf;
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.tam_cnf); //INICIALIZO BUFFER DESTINO
            // Type 3 and unknown types write only the header, and the result is Enable in every
            // case.
            switch (cnf_str.type)
            {
                case 0: //Gears
                    {
                        CHSystem_Gear str = new CHSystem_Gear();
                        str = (CHSystem_Gear)cnf_str.config;
                        // ch_in is written into a 4-byte field, matching the 4 bytes the loader
                        // steps over.
                        Convertion.String_to_Byte(str.ch_in, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                        cnf_buf[cnf_tam++] = str.cant_gear;
                        Convertion.Single_to_Byte(str.v_tolerance, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        // All 10 gear slots are written even when cant_gear is smaller, because
                        // the loader requires the full 109 bytes.
                        for (int idx = 0; idx < 10; idx++)
                        {
                            Convertion.Single_to_Byte(str.gears[idx].value, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                            cnf_buf[cnf_tam++] = str.gears[idx].vin;
                            cnf_buf[cnf_tam++] = str.gears[idx].vout;
                            Convertion.Single_to_Byte(str.gears[idx].ratio, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        }
                        break;
                    }
                case 1: //RPM lin
                    {
                        CHSystem_RPMLimit str = new CHSystem_RPMLimit();
                        str = (CHSystem_RPMLimit)cnf_str.config;
                        Convertion.Single_to_Byte(str.value, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        break;
                    }
                case 2: //Laptime Ref
                    {
                        CHSystem_LapTimeRef str = new CHSystem_LapTimeRef();
                        str = (CHSystem_LapTimeRef)cnf_str.config;
                        cnf_buf[cnf_tam++] = str.tolerancia;
                        cnf_buf[cnf_tam++] = str.upd_ref;
                        break;
                    }
                case 4: //Lambda
                    {
                        // The Lambda payload fills exactly the 20 bytes the loader requires.
                        CHSystem_Lambda str = (CHSystem_Lambda)cnf_str.config;
                        Convertion.String_to_Byte(str.ch_in, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                        Convertion.Single_to_Byte(str.central, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        Convertion.Single_to_Byte(str.low_limit, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        Convertion.Single_to_Byte(str.high_limit, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        Convertion.Single_to_Byte(str.tolerance, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        break;
                    }
            }
            return ConfigCodes.Enable;
        }
        #endregion
    }
}
