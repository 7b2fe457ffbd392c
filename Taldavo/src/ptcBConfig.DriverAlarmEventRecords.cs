/*
 * Writes channel configuration records into byte arrays, and reads alarm, error, special,
 * peripheral, empty, calendar and event records back out of them. Each method lays out fields in a
 * fixed order. Channel names take 4-byte slots, and multi-byte numbers go through the Convertion
 * helpers with the caller's align byte passed on unchanged. Every method reports its length
 * through cnf_tam and returns Enable, Disable or Invalid. Disable marks a record whose item count
 * is zero, and Invalid marks a length that does not match the layout. The class field _n_model
 * changes two things: the width of the CAN tx_rate field and the channel numbers accepted for 'B'
 * events.
 */
using System;

namespace Taldavo
{
    public partial class ptcBConfig : System.ICloneable
    {
        #region Generales

        /// <summary>
        /// Writes a 2-byte header of type and tam_cnf, then a body that depends on the type. The
        /// array is sized from the declared tam_cnf, not from what the body case writes. So tam_cnf
        /// must be at least that body size: 36 for Ctrl, 9 for Gen, 21 for Sim and 12 for Source.
        /// On return cnf_tam holds the bytes actually written, header included.
        /// </summary>
        ConfigCodes SaveDataMDriver(CHMotoDriver cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {

            cnf_buf = new byte[2];
            cnf_tam = 0;

            cnf_buf[cnf_tam++] = cnf_str.type;
            cnf_buf[cnf_tam++] = cnf_str.tam_cnf;

            // tam_cnf is a single byte here, so the body of a motor-driver record can be at most
            // 255 bytes.
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.tam_cnf);

            switch (cnf_str.type)
            {

                #region Ctrl

                // Four blocks in the order start, pause, stop, emergency. Each block is a 4-byte
                // channel, a 1-byte comparison type and a 4-byte float, 9 bytes each, for 36 bytes
                // of body.
                case MDRV_TYPE_CTRL:
                    {
                        CHMotoDriver_Ctrl cnf_m = new CHMotoDriver_Ctrl();

                        cnf_m = (CHMotoDriver_Ctrl)cnf_str.config;


                        // The channel name always takes four bytes, and the offset is advanced by
                        // hand after each helper call.
                        Convertion.String_to_Byte(cnf_m.start.ch, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;
                        cnf_buf[cnf_tam++] = (byte)cnf_m.start.type_cmp;
                        Convertion.Single_to_Byte(cnf_m.start.value, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        Convertion.String_to_Byte(cnf_m.pause.ch, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;
                        cnf_buf[cnf_tam++] = (byte)cnf_m.pause.type_cmp;
                        Convertion.Single_to_Byte(cnf_m.pause.value, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        Convertion.String_to_Byte(cnf_m.stop.ch, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;
                        cnf_buf[cnf_tam++] = (byte)cnf_m.stop.type_cmp;
                        Convertion.Single_to_Byte(cnf_m.stop.value, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        Convertion.String_to_Byte(cnf_m.emergency.ch, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;
                        cnf_buf[cnf_tam++] = (byte)cnf_m.emergency.type_cmp;
                        Convertion.Single_to_Byte(cnf_m.emergency.value, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        cnf_str.config = cnf_m;
                    }
                    break;

                #endregion


                #region Gen

                // Body is one type byte followed by the min and max floats: 1 + 4 + 4 = 9 bytes.
                case MDRV_TYPE_GEN:
                    {
                        CHMotoDriver_Gen cnf_g = new CHMotoDriver_Gen();

                        cnf_g = (CHMotoDriver_Gen)cnf_str.config;


                        cnf_buf[cnf_tam++] = cnf_g.type;
                        Convertion.Single_to_Byte(cnf_g.min, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        Convertion.Single_to_Byte(cnf_g.max, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        cnf_str.config = cnf_g;
                    }
                    break;

                #endregion


                #region Simulacion

                // Body is a type byte, a 4-byte source channel, then the reference/value pairs of
                // the start and end calibration points: 1 + 4 + 16 = 21 bytes.
                case MDRV_TYPE_SIM:
                    {
                        CHMotoDriver_Sim cnf_s = new CHMotoDriver_Sim();

                        cnf_s = (CHMotoDriver_Sim)cnf_str.config;


                        cnf_buf[cnf_tam++] = cnf_s.type;

                        Convertion.String_to_Byte(cnf_s.ch_source, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;

                        Convertion.Single_to_Byte(cnf_s.calib_init.reference, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;
                        Convertion.Single_to_Byte(cnf_s.calib_init.value, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        Convertion.Single_to_Byte(cnf_s.calib_end.reference, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;
                        Convertion.Single_to_Byte(cnf_s.calib_end.value, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 4;

                        cnf_str.config = cnf_s;
                    }
                    break;


                #endregion


                #region Source

                // Body is three 4-byte channel names, reference, generator and manual, in that
                // order: 12 bytes.
                case MDRV_TYPE_SOURCE:
                    {
                        CHMotoDriver_Source cnf_s = new CHMotoDriver_Source();

                        cnf_s = (CHMotoDriver_Source)cnf_str.config;


                        Convertion.String_to_Byte(cnf_s.ch_ref, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;

                        Convertion.String_to_Byte(cnf_s.ch_gen, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;

                        Convertion.String_to_Byte(cnf_s.ch_man, ref cnf_buf, cnf_tam, 4);
                        cnf_tam += 4;

                        cnf_str.config = cnf_s;
                    }
                    break;


                #endregion

            }
            // A type that matches no case still returns Enable, with the header followed by
            // tam_cnf zero bytes.
            return ConfigCodes.Enable;

        }

        #endregion


        #region CAN

        /// <summary>
        /// Same scheme as the motor-driver writer, but the header is 3 bytes because tam_cnf is
        /// written as a UInt16. The array is sized 3 + tam_cnf.
        /// </summary>
        ConfigCodes SaveDataCAN(CHCANBus cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {

            cnf_buf = new byte[3];
            cnf_tam = 0;

            cnf_buf[cnf_tam++] = (byte)cnf_str.type;
            Convertion.UInt16_to_Byte(cnf_str.tam_cnf, ref cnf_buf, cnf_tam, align);
            cnf_tam += 2;
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.tam_cnf);


            switch (cnf_str.type)
            {
                // Fixed part: type_dir, modo, device (4), mask (4), type, align, timeout (2),
                // tx_rate (1 or 2) and cant_list. That is 16 bytes, or 17 when _n_model is 4. The
                // list entries follow it.
                case CAN_TYPE_SUBID:
                    CHCANBus_SubCH cnf_m = new CHCANBus_SubCH();

                    cnf_m = (CHCANBus_SubCH)cnf_str.config;

                    cnf_buf[cnf_tam++] = cnf_m.type_dir;
                    cnf_buf[cnf_tam++] = cnf_m.modo;
                    Convertion.UInt32_to_Byte(cnf_m.device, ref cnf_buf, cnf_tam, align);
                    cnf_tam += (UInt16)4;
                    Convertion.UInt32_to_Byte(cnf_m.mask, ref cnf_buf, cnf_tam, align);
                    cnf_tam += 4;

                    cnf_buf[cnf_tam++] = cnf_m.type;
                    // This writes the align field of the sub-channel config as a data byte. The
                    // align parameter only controls how the multi-byte values are converted.
                    cnf_buf[cnf_tam++] = cnf_m.align;

                    Convertion.UInt16_to_Byte(cnf_m.timeout, ref cnf_buf, cnf_tam, align);
                    cnf_tam += 2;

                    // Only model 4 stores tx_rate as two bytes. Other models store one byte, and
                    // Convert.ToByte throws OverflowException when the value is above 255.
                    if (_n_model == 4)
                    {
                        Convertion.UInt16_to_Byte(cnf_m.tx_rate, ref cnf_buf, cnf_tam, align);
                        cnf_tam += (UInt16)2;
                    }
                    else
                    {
                        cnf_buf[cnf_tam++] = Convert.ToByte(cnf_m.tx_rate);
                    }

                    cnf_buf[cnf_tam++] = cnf_m.cant_list;

                    // An empty list returns Disable after the fixed part is written. The array
                    // keeps its 3 + tam_cnf size.
                    if (cnf_m.cant_list == 0)
                    {
                        return ConfigCodes.Disable;
                    }

                    // Each entry is offset, sub_id and mask (2 bytes each) plus n_ch (1 byte),
                    // followed by n_ch channels of 14 bytes each. For one entry with two channels
                    // that is 7 + 28 = 35 bytes, so tam_cnf would be 16 + 35 = 51 on a non-4
                    // model.
                    for (int i = 0; i < cnf_m.cant_list; i++)
                    {
                        Convertion.UInt16_to_Byte(cnf_m.ch_list[i].offset, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 2;

                        Convertion.UInt16_to_Byte(cnf_m.ch_list[i].sub_id, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 2;

                        Convertion.UInt16_to_Byte(cnf_m.ch_list[i].mask, ref cnf_buf, cnf_tam, align);
                        cnf_tam += 2;

                        cnf_buf[cnf_tam++] = cnf_m.ch_list[i].n_ch;

                        for (int j = 0; j < cnf_m.ch_list[i].n_ch; j++)
                        {
                            // Channel layout: name (4), length (1), offset (1), mask (2), then
                            // signed multiplier, divisor and adder (2 bytes each).
                            Convertion.String_to_Byte(cnf_m.ch_list[i].lst_ch[j].ch_in, ref cnf_buf, cnf_tam, 4);
                            cnf_tam += 4;

                            cnf_buf[cnf_tam++] = cnf_m.ch_list[i].lst_ch[j].length;

                            cnf_buf[cnf_tam++] = cnf_m.ch_list[i].lst_ch[j].offset;

                            Convertion.UInt16_to_Byte(cnf_m.ch_list[i].lst_ch[j].mask, ref cnf_buf, cnf_tam, align);
                            cnf_tam += 2;

                            Convertion.Int16_to_Byte(cnf_m.ch_list[i].lst_ch[j].multiplier, ref cnf_buf, cnf_tam, align);
                            cnf_tam += 2;

                            Convertion.Int16_to_Byte(cnf_m.ch_list[i].lst_ch[j].divisor, ref cnf_buf, cnf_tam, align);
                            cnf_tam += 2;

                            Convertion.Int16_to_Byte(cnf_m.ch_list[i].lst_ch[j].adder, ref cnf_buf, cnf_tam, align);
                            cnf_tam += 2;
                        }
                    }

                    break;


                // The master body is only the 2-byte velocidad, so tam_cnf is expected to be 2.
                case CAN_TYPE_MASTER:

                    Convertion.UInt16_to_Byte(((CHCANBus_Master)cnf_str.config).velocidad, ref cnf_buf, cnf_tam, align);
                    cnf_tam += 2;

                    break;

            }

            return ConfigCodes.Enable;
        }


        #endregion


        #region Alarma

        /// <summary>
        /// Parses the layout that SaveDataAlarm writes: a 10-byte header, then nitems items of 17
        /// bytes. Fields are stored into cnf_str as they are read, so an Invalid result can leave
        /// the header fields already overwritten.
        /// </summary>
        ConfigCodes LoadDataAlarm(byte[] cnf_buf, UInt16 cnf_tam, ref CHAlarm cnf_str, Byte align)
        {

            int index = 0;

            // Ten bytes is the header alone: two 4-byte channels plus the type and count bytes.
            if (cnf_tam < 10)
            {
                return ConfigCodes.Invalid;
            }


            // Only three characters are taken from each 4-byte channel slot; the fourth byte is
            // skipped by the index advance.
            cnf_str.ch_input = Convertion.Byte_to_String(cnf_buf, index, 3);
            index += 4;
            cnf_str.ch_ref = Convertion.Byte_to_String(cnf_buf, index, 3);
            index += 4;
            cnf_str.type = cnf_buf[index++];
            cnf_str.nitems = cnf_buf[index++];

            // At most five items. The count must also fill the rest of the buffer exactly: for
            // example nitems = 2 needs cnf_tam = 10 + 2 * 17 = 44.
            if (cnf_str.nitems > 5) return ConfigCodes.Invalid;
            if ((cnf_str.nitems * 17) != cnf_tam - index) return ConfigCodes.Invalid;

            // items is cleared before the count branch, so a zero-item record always comes back
            // with a null items array.
            cnf_str.items = null;


            if (cnf_str.nitems == 0x00)
            {
                // The length check above already forces cnf_tam to be 10 here, so a zero count
                // returns Disable.
                if (cnf_tam != index) return ConfigCodes.Invalid;
                return ConfigCodes.Disable;
            }

            cnf_str.items = new CHAlarmItem[cnf_str.nitems];

            for (int j = 0; j < cnf_str.nitems; j++)
            {
                // Item layout: mode (1), vref, activation and deactivation floats (4 each), then
                // activation and deactivation times (2 each): 17 bytes.
                cnf_str.items[j].mode = cnf_buf[index++];
                Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.items[j].vref, align);
                index += 4;
                Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.items[j].vcomp_act, align);
                index += 4;
                Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.items[j].vcomp_deact, align);
                index += 4;
                Convertion.Byte_to_UInt16(cnf_buf, index, ref cnf_str.items[j].tcomp_act, align);
                index += 2;
                Convertion.Byte_to_UInt16(cnf_buf, index, ref cnf_str.items[j].tcomp_deact, align);
                index += 2;
            }


            if (cnf_tam != index) return ConfigCodes.Invalid;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Writes the layout that LoadDataAlarm reads. The header is always written, even when the
        /// count is zero. items must hold at least nitems entries.
        /// </summary>
        ConfigCodes SaveDataAlarm(CHAlarm cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {

            cnf_buf = new byte[10];
            cnf_tam = 0;

            Convertion.String_to_Byte(cnf_str.ch_input, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            Convertion.String_to_Byte(cnf_str.ch_ref, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            cnf_buf[cnf_tam++] = cnf_str.type;
            cnf_buf[cnf_tam++] = cnf_str.nitems;

            // With no items the result is a 10-byte record and cnf_tam is 10.
            if (cnf_str.nitems == 0x00)
            {
                return ConfigCodes.Disable;
            }


            // The array is grown to exactly 10 + 17 * nitems, so each item write has a fixed slot;
            // for example 3 items give 61 bytes.
            Array.Resize(ref cnf_buf, cnf_tam + (17 * cnf_str.nitems));


            for (int j = 0; j < cnf_str.nitems; j++)
            {
                cnf_buf[cnf_tam] = cnf_str.items[j].mode;

                cnf_tam += 1;
                Convertion.Single_to_Byte(cnf_str.items[j].vref, ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
                Convertion.Single_to_Byte(cnf_str.items[j].vcomp_act, ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
                Convertion.Single_to_Byte(cnf_str.items[j].vcomp_deact, ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
                Convertion.UInt16_to_Byte(cnf_str.items[j].tcomp_act, ref cnf_buf, cnf_tam, align);
                cnf_tam += 2;
                Convertion.UInt16_to_Byte(cnf_str.items[j].tcomp_deact, ref cnf_buf, cnf_tam, align);
                cnf_tam += 2;
            }

            return ConfigCodes.Enable;

        }

        #endregion


        #region Control

        /// <summary>
        /// Accepts only the fixed 13-byte layout: channel (4), limit (1), low float (4), high float
        /// (4).
        /// </summary>
        ConfigCodes LoadDataErrors(byte[] cnf_buf, UInt16 cnf_tam, ref CHErrores cnf_str, Byte align)
        {
            int index = 0;

            if (cnf_tam != 13)
            {
                return ConfigCodes.Invalid;
            }

            cnf_str.ch_input = Convertion.Byte_to_String(cnf_buf, index, 3);

            index += 4;

            cnf_str.limit = cnf_buf[index++];

            Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.low_value, align);

            index += 4;

            Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.high_value, align);

            index += 4;

            // With the fixed-length guard and the fixed reads, index always ends at 13, so this
            // check only repeats the guard.
            if (cnf_tam != index) return ConfigCodes.Invalid;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Mirror of LoadDataErrors: always produces 13 bytes and returns Enable.
        /// </summary>
        ConfigCodes SaveDataErrors(CHErrores cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {

            cnf_buf = new byte[13];
            cnf_tam = 0;

            Convertion.String_to_Byte(cnf_str.ch_input, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;

            cnf_buf[cnf_tam++] = cnf_str.limit;

            Convertion.Single_to_Byte(cnf_str.low_value, ref cnf_buf, cnf_tam, align);
            cnf_tam += 4;

            Convertion.Single_to_Byte(cnf_str.high_value, ref cnf_buf, cnf_tam, align);
            cnf_tam += 4;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Fixed 27-byte layout: three 4-byte channel slots, three floats, then three comparison
        /// bytes (12 + 12 + 3).
        /// </summary>
        ConfigCodes LoadDataSpecial(byte[] cnf_buf, UInt16 cnf_tam, ref CHSpecial cnf_str, Byte align)
        {
            int index = 0;

            if (cnf_tam != 27)
            {
                return ConfigCodes.Invalid;
            }


            // Reads from literal offset 0, which equals index at this point. The later slots use
            // index.
            cnf_str.ch_ref1 = Convertion.Byte_to_String(cnf_buf, 0, 3);

            index += 4;

            cnf_str.ch_ref2 = Convertion.Byte_to_String(cnf_buf, index, 3);

            index += 4;

            cnf_str.ch_ref3 = Convertion.Byte_to_String(cnf_buf, index, 3);

            index += 4;



            Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.value_ref1, align);

            index += 4;


            Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.value_ref2, align);

            index += 4;


            Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.value_ref3, align);

            index += 4;


            // Each comparison type is one byte widened straight to a char.
            cnf_str.type_cmp1 = (char)cnf_buf[index++];

            cnf_str.type_cmp2 = (char)cnf_buf[index++];

            cnf_str.type_cmp3 = (char)cnf_buf[index++];


            if (cnf_tam != index) return ConfigCodes.Invalid;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Mirror of LoadDataSpecial, always 27 bytes.
        /// </summary>
        ConfigCodes SaveDataSpecial(CHSpecial cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {

            cnf_buf = new byte[27];
            cnf_tam = 0;

            Convertion.String_to_Byte(cnf_str.ch_ref1, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            Convertion.String_to_Byte(cnf_str.ch_ref2, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            Convertion.String_to_Byte(cnf_str.ch_ref3, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;



            Convertion.Single_to_Byte(cnf_str.value_ref1, ref cnf_buf, cnf_tam, align);
            cnf_tam += 4;

            Convertion.Single_to_Byte(cnf_str.value_ref2, ref cnf_buf, cnf_tam, align);
            cnf_tam += 4;

            Convertion.Single_to_Byte(cnf_str.value_ref3, ref cnf_buf, cnf_tam, align);
            cnf_tam += 4;

            // Casting a char to byte keeps only its low 8 bits, so a comparison char above 255
            // does not survive a save followed by a load.
            cnf_buf[cnf_tam++] = (byte)cnf_str.type_cmp1;
            cnf_buf[cnf_tam++] = (byte)cnf_str.type_cmp2;
            cnf_buf[cnf_tam++] = (byte)cnf_str.type_cmp3;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// The peripheral record is exactly one byte, the range; any other length is Invalid.
        /// </summary>
        ConfigCodes LoadDataPeripheral(byte[] cnf_buf, UInt16 cnf_tam, ref CHPeripherical cnf_str, Byte align)
        {
            int index = 0;

            if (cnf_tam != 1)
            {
                return ConfigCodes.Invalid;
            }

            cnf_str.range = cnf_buf[index++];

            if (index != cnf_tam) return ConfigCodes.Invalid;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Writes the single range byte and reports a length of 1.
        /// </summary>
        ConfigCodes SaveDataPeripheral(CHPeripherical cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {

            cnf_buf = new byte[1];
            cnf_tam = 0;

            cnf_buf[cnf_tam++] = cnf_str.range;

            return ConfigCodes.Enable;
        }

        #endregion


        #region Eventos

        /// <summary>
        /// Accepts only a zero-length record and leaves cnf_str untouched.
        /// </summary>
        ConfigCodes LoadDataEmpty(byte[] cnf_buf, UInt16 cnf_tam, ref object cnf_str, Byte align)
        {
            if (cnf_tam != 0)
            {
                return ConfigCodes.Invalid;
            }

            return ConfigCodes.Enable;
        }

        ConfigCodes SaveDataEmpty(object cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {

            // The empty record is a null array with length 0, so callers must handle a null
            // buffer.
            cnf_buf = null;
            cnf_tam = 0;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Parses a 10-byte header of channel (4), value_in float (4), comparison char (1) and
        /// n_date (1). Dates of 7 bytes each follow.
        /// </summary>
        ConfigCodes LoadDataCalendar(byte[] cnf_buf, UInt16 cnf_tam, ref CHCalendar cnf_str, Byte align)
        {
            int index = 0;

            int x;

            if (cnf_tam < 10)
            {
                return ConfigCodes.Invalid;
            }

            cnf_str.ch_input = Convertion.Byte_to_String(cnf_buf, 0, 3);
            index += 4;
            Convertion.Byte_to_Single(cnf_buf, index, ref cnf_str.value_in, align);
            index += 4;
            cnf_str.type_comp = (char)cnf_buf[index++];
            cnf_str.n_date = cnf_buf[index++];

            // At most 60 dates, and the count must fill the rest exactly: 3 dates need cnf_tam =
            // 10 + 21 = 31.
            if (cnf_str.n_date > 60) return ConfigCodes.Invalid;
            if ((cnf_str.n_date * 7) != (cnf_tam - index)) return ConfigCodes.Invalid;

            // Zero dates gives a null dias array and Disable.
            if (cnf_str.n_date == 0x00)
            {
                cnf_str.dias = null;
                if (cnf_tam != index) return ConfigCodes.Invalid;
                return ConfigCodes.Disable;
            }


            cnf_str.dias = new CHCalendarDate[cnf_str.n_date];

            for (x = 0; x < cnf_str.n_date; x++)
            {
                // Each date is the 4-byte value converted by Byte_to_Fecha, a tipo byte and a
                // 2-byte time.
                Convertion.Byte_to_Fecha(cnf_buf, index, ref cnf_str.dias[x].fecha, align);
                index += 4;
                cnf_str.dias[x].tipo = cnf_buf[index++];
                Convertion.Byte_to_UInt16(cnf_buf, index, ref cnf_str.dias[x].time, align);
                index += 2;

            }


            if (cnf_tam != index) return ConfigCodes.Invalid;

            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Mirror of LoadDataCalendar. It returns Disable with the 10-byte header when there are no
        /// dates. dias must hold at least n_date entries.
        /// </summary>
        ConfigCodes SaveDataCalendar(CHCalendar cnf_str, ref byte[] cnf_buf, ref UInt16 cnf_tam, Byte align)
        {

            cnf_buf = new byte[10];
            cnf_tam = 0;

            int x;

            Convertion.String_to_Byte(cnf_str.ch_input, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            Convertion.Single_to_Byte(cnf_str.value_in, ref cnf_buf, cnf_tam, align);
            cnf_tam += 4;
            cnf_buf[cnf_tam++] = (byte)cnf_str.type_comp;
            cnf_buf[cnf_tam++] = cnf_str.n_date;

            if (cnf_str.n_date == 0x00)
            {
                return ConfigCodes.Disable;
            }


            // The array is sized to exactly 10 + 7 * n_date before the dates are written.
            Array.Resize(ref cnf_buf, cnf_tam + (7 * cnf_str.n_date));

            for (x = 0; x < cnf_str.n_date; x++)
            {
                Convertion.Fecha_to_Byte(cnf_str.dias[x].fecha, ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
                cnf_buf[cnf_tam++] = cnf_str.dias[x].tipo;
                Convertion.UInt16_to_Byte(cnf_str.dias[x].time, ref cnf_buf, cnf_tam, align);
                cnf_tam += 2;
            }


            return ConfigCodes.Enable;

        }
        /// <summary>
        /// Parses an event record: a condition char, a 2-byte tam_str, then tam_str body bytes
        /// whose layout depends on the condition. cnf_str.ch_id is not read from the buffer. It
        /// must already be set by the caller, because the 'E', 'B' and 'L' cases check it.
        /// </summary>
        ConfigCodes LoadDataEvents(byte[] cnf_buf, UInt16 cnf_tam, ref CHEvent cnf_str, Byte align)
        {

            int index = 0;
            int prev = 0;

            int x, y;


            // Three bytes is the minimum: the condition byte plus the 2-byte tam_str.
            if (cnf_tam < 3)
            {
                return ConfigCodes.Invalid;
            }

            cnf_str.condicion = (char)cnf_buf[index++];

            Convertion.Byte_to_UInt16(cnf_buf, index, ref cnf_str.tam_str, align);
            index += 2;



            // The declared body length must equal the bytes left after the 3-byte prefix. So in
            // each branch, index - prev == tam_str means the body ended exactly at cnf_tam.
            if (cnf_str.tam_str != (cnf_tam - index)) return ConfigCodes.Invalid;

            switch (cnf_str.condicion)
            {
                // 'E' (evaluation) bodies: channel (4), value_in (4), comparison (1), band count
                // (1), then 12 bytes per band.
                case 'E':

                    prev = index;

                    // Evaluation bodies are accepted only for the channel whose id equals
                    // ID_CH_SCORING.
                    if (cnf_str.ch_id != ID_CH_SCORING) { return ConfigCodes.Invalid; }

                    if (cnf_str.tam_str < 10)
                    {
                        return ConfigCodes.Invalid;
                    }

                    CHEventEval evalv;

                    evalv = new CHEventEval();

                    evalv.ch_in = Convertion.Byte_to_String(cnf_buf, index, 3);
                    index += 4;
                    Convertion.Byte_to_Single(cnf_buf, index, ref evalv.value_in, align);
                    index += 4;
                    evalv.type_cmp = (char)cnf_buf[index++];
                    evalv.n_band = cnf_buf[index++];

                    // At most 8 bands. The band count is only compared with the length after the
                    // bands are read.
                    if (evalv.n_band > 8) return ConfigCodes.Invalid;

                    evalv.bandas = null;

                    // With no bands the body must be exactly the 10 fixed bytes; the record is
                    // stored and Disable is returned.
                    if (evalv.n_band == 0x00)
                    {
                        cnf_str.str = evalv;

                        if (cnf_tam != index) return ConfigCodes.Invalid;

                        if ((index - prev) != cnf_str.tam_str) return ConfigCodes.Invalid;

                        return ConfigCodes.Disable;
                    }


                    evalv.bandas = new CHEventEvalBand[evalv.n_band];

                    // Each band is peso (4), limite (4) and output channel (4). For example 2
                    // bands need tam_str = 10 + 24 = 34, so cnf_tam is 37.
                    for (x = 0; x < evalv.n_band; x++)
                    {
                        Convertion.Byte_to_Single(cnf_buf, index, ref evalv.bandas[x].peso, align);
                        index += 4;
                        Convertion.Byte_to_Single(cnf_buf, index, ref evalv.bandas[x].limite, align);
                        index += 4;
                        evalv.bandas[x].ch_out = Convertion.Byte_to_String(cnf_buf, index, 3);
                        index += 4;
                    }

                    cnf_str.str = evalv;

                    if ((index - prev) != cnf_str.tam_str) return ConfigCodes.Invalid;


                    break;


                // 'B' records carry no body; only the channel number taken from ch_id is checked.
                case 'B':

                    prev = index;


                    // The second and third characters of ch_id are parsed as a number. For example
                    // "05" gives 5. A non-numeric pair throws from Convert.ToUInt16, and an id
                    // shorter than three characters throws from Substring.
                    y = Convert.ToUInt16(cnf_str.ch_id.Substring(1, 2));

                    // Models 0, 2, 3, 5 and 6 reject channel number 0. Every model rejects 9 and
                    // above, so 'B' allows 1–8, or 0–8 on other models.
                    if (_n_model == 0 || _n_model == 2 || _n_model == 3 || _n_model == 5 || _n_model == 6)
                        if (y < 1) return ConfigCodes.Invalid;

                    if (y >= 9) return ConfigCodes.Invalid;

                    // tam_str must be 0, so a valid 'B' record is exactly 3 bytes long.
                    if (cnf_str.tam_str != 0) return ConfigCodes.Invalid;

                    cnf_str.str = null;

                    break;

                // 'L' (logic) records require channel number 9 or higher. Their body starts with a
                // result byte and an operation count.
                case 'L':

                    prev = index;

                    y = Convert.ToUInt16(cnf_str.ch_id.Substring(1, 2));

                    if (y < 9) return ConfigCodes.Invalid;

                    CHEventLogic logicv = new CHEventLogic();

                    // Channels 9–12 force result 'U' and channels 13–16 force 'L'; in both cases
                    // the stored result byte is skipped. From 17 up the result is read from the
                    // buffer.
                    if (y < 13)
                    {
                        logicv.result = 'U';
                        index++;
                    }
                    else if (y < 17)
                    {
                        logicv.result = 'L';
                        index++;
                    }
                    else
                    {
                        logicv.result = (char)cnf_buf[index++];
                    }

                    logicv.n_oper = cnf_buf[index++];

                    // At most 4 operations. With none, the body must be just the 2 bytes of result
                    // and count.
                    if (logicv.n_oper > 4) return ConfigCodes.Invalid;

                    if (logicv.n_oper == 0x00)
                    {
                        cnf_str.str = logicv;

                        if (cnf_tam != index) return ConfigCodes.Invalid;

                        if ((index - prev) != cnf_str.tam_str) return ConfigCodes.Invalid;

                        return ConfigCodes.Disable;
                    }


                    // Each operation holds exactly 3 entries of 15 bytes. So tam_str = 2 + 45 *
                    // n_oper: for example 2 operations need 92, and cnf_tam is 95.
                    logicv.oper = new CHEventLogicOper[logicv.n_oper][];

                    for (x = 0; x < logicv.n_oper; x++)
                    {
                        logicv.oper[x] = new CHEventLogicOper[3];

                        // y is reused here as the entry counter; the channel number has already
                        // been used in full above.
                        for (y = 0; y < 3; y++)
                        {

                            // Entry layout: two 4-byte channels, a comparison byte and a 4-byte
                            // value, then 2 more bytes whose meaning depends on the result.
                            logicv.oper[x][y].ch_oper_1 = Convertion.Byte_to_String(cnf_buf, index, 3);
                            index += 4;
                            logicv.oper[x][y].ch_oper_2 = Convertion.Byte_to_String(cnf_buf, index, 3);
                            index += 4;
                            logicv.oper[x][y].type_comp = (char)cnf_buf[index++];
                            Convertion.Byte_to_Single(cnf_buf, index, ref logicv.oper[x][y].value_2, align);
                            index += 4;

                            // Only a result read from the buffer (channel 17 and up) can be 'M'.
                            // Its last two bytes are two chars and time is set to 0; any other
                            // result reads them as a UInt16 time.
                            if (logicv.result == 'M')
                            {
                                logicv.oper[x][y].item_operl = (char)cnf_buf[index++];
                                logicv.oper[x][y].group_operh = (char)cnf_buf[index++];
                                logicv.oper[x][y].time = 0;
                            }
                            else
                            {
                                Convertion.Byte_to_UInt16(cnf_buf, index, ref logicv.oper[x][y].time, align);
                                index += 2;
                            }

                        }
                    }

                    cnf_str.str = logicv;

                    if ((index - prev) != cnf_str.tam_str) return ConfigCodes.Invalid;

                    break;

                // Any condition other than 'E', 'B' or 'L' makes the record Invalid.
                default:
                    return ConfigCodes.Invalid;
            }



            // Every branch that reaches here has consumed exactly the declared body, so this also
            // confirms nothing trails after it.
            if (cnf_tam != index) return ConfigCodes.Invalid;

            return ConfigCodes.Enable;

        }
        #endregion

    }
}
