/*
 * Converts device channel records between in-memory structs and byte buffers. The record families
 * are modules (shift light), dash items, PShift entries and motor-driver channels. Each record
 * starts with a type byte and a length field that counts only the payload after it; the payload
 * layout then depends on the type. Loaders walk the buffer with a running offset, check each
 * declared length against the bytes present and against the fields that must fit, and return
 * ConfigCodes.Invalid on any mismatch. Savers allocate the header, compute the payload size,
 * resize the buffer to header plus payload, then write the fields in a fixed order. The align
 * argument is passed to every multi-byte Convertion helper.
 */
#region LIBRARIES

using System;
using System.Runtime;

using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using Gavaghan.Geodesy;
using static Gavaghan.Geodesy.Ellipsoid;

#endregion

using Microsoft.Win32;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {
        /// <summary>
        /// Parses a module record from cnf_buf into cnf_str and returns Invalid, Disable or Enable.
        /// The layout is a type byte, a 2-byte payload length, then the payload. i is an absolute
        /// offset into cnf_buf that advances after every field, so each read depends on the fields
        /// before it being read in this exact order.
        /// </summary>
        private ConfigCodes LoadDataMod(byte[] cnf_buf, ushort cnf_tam, ref CHModule cnf_str, byte align)
        {
            int i = 0;

            // Three bytes are needed just for the type byte and the 2-byte length, so anything
            // shorter cannot even hold the header.
            if (cnf_tam < 3)
                return ConfigCodes.Invalid;

            cnf_str.type = cnf_buf[i++];
            Convertion.Byte_to_UInt16(cnf_buf, i, ref cnf_str.tam_cnf, align); i += 2;
            // The declared length must equal exactly the bytes after the 3-byte header; for
            // example, cnf_tam 65 requires tam_cnf 62.
            if (cnf_str.tam_cnf != (ushort)(cnf_tam - i))
                return ConfigCodes.Invalid;
            if (cnf_str.type == (byte)MOD_TYPE_SHIFTLIGHT)
            {
                CHModule_ShiftLight shift;
                ushort tam_min;

                shift = new CHModule_ShiftLight();

                // Leitura do shift-light
                tam_min = 26;
                // The value 26 is the smallest shift-light payload, with zero LEDs. It is made of
                // 16 fixed bytes from revision through the LED count byte, 8 bytes for four
                // band_leds, and one count byte each for items and groups.
                if (cnf_str.tam_cnf < tam_min)
                    return ConfigCodes.Invalid;

                shift.revision = cnf_buf[i++];
                if (shift.revision < 2) // Valores de configuracao antes da versão de revisão no ballisticTool
                {
                    // These records are not parsed any further: defaults replace the payload, and
                    // the method returns Disable instead of Enable.
                    shift.revision = 3;
                    shift.brightness = 80;
                    shift.can_address = 386;
                    shift.model = 0;

                    shift.vumeter.ch_a = 0xFF;
                    shift.vumeter.ch_b = 0xFF;
                    shift.vumeter.ch_mode = 0xFF;
                    shift.vumeter.mode = 0;
                    shift.vumeter.limit_color = 0;
                    shift.vumeter.leds_color = new uint[12];
                    shift.vumeter.band_leds = new ushort[4];
                    shift.vumeter.comp_leds_color = new uint[12];
                    shift.vumeter.time_on_b4 = 0;
                    shift.vumeter.time_off_b4 = 0;
                    shift.vumeter.items = new CHModule_ShiftLight_VU_Item[0];

                    shift.groups = new CHModule_ShiftLight_Group[0];

                    cnf_str.config = shift;
                    // The value 99 is the size SaveDataMod computes for 12 LEDs with no items and
                    // no groups: 19 + 3*12*2 + 8 = 99. This keeps tam_cnf consistent with what
                    // will be written back.
                    cnf_str.tam_cnf = (ushort)(99 + (shift.vumeter.items.Length * 10) + (13 * shift.groups.Length));

                    return ConfigCodes.Disable;
                }
                else
                {
                    shift.model = cnf_buf[i++]; ;
                    shift.brightness = cnf_buf[i++];
                    // Brightness above MDRV_LIMIT_PWM_HIGH rejects the whole record.
                    if (shift.brightness > MDRV_LIMIT_PWM_HIGH)
                        return ConfigCodes.Invalid;
                    Convertion.Byte_to_UInt16(cnf_buf, i, ref shift.can_address, align); i += 2;

                    shift.vumeter.ch_a = cnf_buf[i++];
                    shift.vumeter.ch_b = cnf_buf[i++];
                    shift.vumeter.mode = cnf_buf[i++];
                    // Each color uses three bytes. ORing with 0xFF000000 sets the top byte of the
                    // 32-bit value, as is done for every color read in this method.
                    Convertion.Byte_To_Color(cnf_buf, i, ref shift.vumeter.limit_color); shift.vumeter.limit_color |= 0xFF000000; i += 3;
                    Convertion.Byte_to_UInt16(cnf_buf, i, ref shift.vumeter.time_on_b4, align); i += 2;
                    Convertion.Byte_to_UInt16(cnf_buf, i, ref shift.vumeter.time_off_b4, align); i += 2;

                    // This LED count sizes both leds_color and comp_leds_color, and it must not
                    // exceed 12.
                    byte tam = cnf_buf[i++];
                    if (tam > 12)
                        return ConfigCodes.Invalid;
                    shift.vumeter.leds_color = new uint[tam];
                    shift.vumeter.comp_leds_color = new uint[tam];
                    // Once the LED count L is known, the minimum payload is 26 + 3L bytes; for
                    // example, 12 LEDs need 62.
                    if (cnf_str.tam_cnf < (uint)(18+3*shift.vumeter.leds_color.Length+8))
                        return ConfigCodes.Invalid;
                    for (int j = 0; j < shift.vumeter.leds_color.Length; j++)
                    {
                        Convertion.Byte_To_Color(cnf_buf, i, ref shift.vumeter.leds_color[j]); shift.vumeter.leds_color[j] |= 0xFF000000; i += 3;
                    }
                    shift.vumeter.band_leds = new ushort[4];
                    for (int j = 0; j < shift.vumeter.band_leds.Length; j++)
                    {
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref shift.vumeter.band_leds[j], align); i += 2;
                    }
                    // The item count comes from one byte. Each item takes 10 bytes: a 2-byte value
                    // plus four 2-byte band values.
                    shift.vumeter.items = new CHModule_ShiftLight_VU_Item[cnf_buf[i++]];
                    tam_min = (ushort)(18+3 * shift.vumeter.leds_color.Length+8 + (shift.vumeter.items.Length * 10));
                    if (cnf_str.tam_cnf < tam_min)
                        return ConfigCodes.Invalid;
                    for (int j = 0; j < shift.vumeter.items.Length; j++)
                    {
                        Convertion.Byte_to_Int16(cnf_buf, i, ref shift.vumeter.items[j].value, align); i += 2;
                        shift.vumeter.items[j].band = new short[4];
                        for (int k = 0; k < shift.vumeter.items[j].band.Length; k++)
                        {
                            Convertion.Byte_to_Int16(cnf_buf, i, ref shift.vumeter.items[j].band[k], align); i += 2;
                        }
                    }

                    // The group count comes from one byte. Each group takes 13 bytes: ch 1,
                    // flash_on 2, flash_off 2, color_on 3, color_off 3 and leds 2.
                    shift.groups = new CHModule_ShiftLight_Group[cnf_buf[i++]];
                    tam_min = (ushort)(18 + 3 * shift.vumeter.leds_color.Length + 8 + (shift.vumeter.items.Length * 10) + (13 * shift.groups.Length));
                    if (cnf_str.tam_cnf < tam_min)
                        return ConfigCodes.Invalid;
                    for (int j = 0; j < shift.groups.Length; j++)
                    {
                        ref CHModule_ShiftLight_Group g = ref shift.groups[j];
                        g.ch = cnf_buf[i++];
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref shift.groups[j].flash_on, align); i += 2;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref shift.groups[j].flash_off, align); i += 2;
                        Convertion.Byte_To_Color(cnf_buf, i, ref shift.groups[j].color_on); shift.groups[j].color_on |= 0xFF000000; i += 3;
                        Convertion.Byte_To_Color(cnf_buf, i, ref shift.groups[j].color_off); shift.groups[j].color_off |= 0xFF000000; i += 3;
                        Convertion.Byte_to_UInt16(cnf_buf, i, ref shift.groups[j].leds, align); i += 2;
                    }
                    // A revision 2 payload ends after the groups. It is upgraded in memory to
                    // revision 3 by adding ch_mode 0xFF and zeroed complementary colors. tam_cnf
                    // grows by 1 + 3L so that it equals the revision 3 size SaveDataMod writes;
                    // for example, 12 LEDs add 37.
                    if (shift.revision < 3) // Valores de configuracao da versão simplificada
                    {
                        shift.revision = 3;
                        shift.vumeter.ch_mode = 0xFF;
                        shift.vumeter.comp_leds_color = new uint[shift.vumeter.leds_color.Length];
                        cnf_str.tam_cnf += (ushort)(1 + 3 * shift.vumeter.leds_color.Length);
                    }
                    else
                    {
                        // Revision 3 adds one ch_mode byte and 3L complementary color bytes. That
                        // is why 18 becomes 19 and 3L becomes 3L*2 compared with the earlier
                        // checks.
                        if (cnf_str.tam_cnf < (uint)(19 + 3 * shift.vumeter.leds_color.Length*2 + 8 + (shift.vumeter.items.Length * 10) + (13 * shift.groups.Length)))
                            return ConfigCodes.Invalid;
                        shift.vumeter.ch_mode= cnf_buf[i++];
                        for (int j = 0; j < shift.vumeter.comp_leds_color.Length; j++)
                        {
                            Convertion.Byte_To_Color(cnf_buf, i, ref shift.vumeter.comp_leds_color[j]); shift.vumeter.comp_leds_color[j] |= 0xFF000000; i += 3;
                        }
                    }

                    cnf_str.config = shift;
                }
            }
            else if (cnf_str.tam_cnf > 0) return ConfigCodes.Invalid;
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Writes a module record in the same field order LoadDataMod reads. The shift-light
        /// payload always follows the revision 3 layout, including ch_mode and the complementary
        /// colors, while the revision byte is written as stored. On return, cnf_tam holds the total
        /// number of bytes written.
        /// </summary>
        private ConfigCodes SaveDataMod(CHModule cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            // These three bytes hold the type and the 2-byte payload length. The buffer is
            // enlarged once the size is known.
            cnf_buf = new byte[3];
            cnf_tam = 0;
            cnf_buf[cnf_tam++] = cnf_str.type;

            if (cnf_str.type == (byte)MOD_TYPE_SHIFTLIGHT)
            {
                CHModule_ShiftLight shift;



                shift = (CHModule_ShiftLight)cnf_str.config;

                // For example, 12 LEDs, 2 items and 1 group give 19 + 72 + 8 + 20 + 13 = 132
                // payload bytes, for a 135-byte buffer. The formula counts four band_leds, four
                // bands per item, and comp_leds_color as long as leds_color, which are the lengths
                // LoadDataMod creates.
                cnf_str.tam_cnf = (ushort)(19 + 3*shift.vumeter.leds_color.Length * 2 + 8 + (shift.vumeter.items.Length * 10) + (13 * shift.groups.Length));
                Convertion.UInt16_to_Byte(cnf_str.tam_cnf, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                // Array.Resize keeps the header already written and zero-fills the new payload
                // bytes.
                Array.Resize(ref cnf_buf, (int)cnf_tam + cnf_str.tam_cnf);

                cnf_buf[cnf_tam++] = shift.revision;
                cnf_buf[cnf_tam++] = shift.model;
                cnf_buf[cnf_tam++] = shift.brightness;
                Convertion.UInt16_to_Byte(shift.can_address, ref cnf_buf, cnf_tam, align); cnf_tam += 2;

                cnf_buf[cnf_tam++] = shift.vumeter.ch_a;
                cnf_buf[cnf_tam++] = shift.vumeter.ch_b;
                cnf_buf[cnf_tam++] = shift.vumeter.mode;
                Convertion.Color_to_Byte(shift.vumeter.limit_color, ref cnf_buf, cnf_tam); cnf_tam += 3;
                Convertion.UInt16_to_Byte(shift.vumeter.time_on_b4, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                Convertion.UInt16_to_Byte(shift.vumeter.time_off_b4, ref cnf_buf, cnf_tam, align); cnf_tam += 2;

                // Counts are stored as single bytes, and LoadDataMod rejects LED counts above 12.
                cnf_buf[cnf_tam++] = (byte)shift.vumeter.leds_color.Length;
                for (int j = 0; j < shift.vumeter.leds_color.Length; j++)
                {
                    Convertion.Color_to_Byte(shift.vumeter.leds_color[j], ref cnf_buf, cnf_tam);
                    cnf_tam += 3;
                }

                for (int j = 0; j < shift.vumeter.band_leds.Length; j++)
                {
                    Convertion.UInt16_to_Byte(shift.vumeter.band_leds[j], ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                }
                cnf_buf[cnf_tam++] = (byte)shift.vumeter.items.Length;
                for (int j = 0; j < shift.vumeter.items.Length; j++)
                {
                    Convertion.Int16_to_Byte(shift.vumeter.items[j].value, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    for (int k = 0; k < shift.vumeter.items[j].band.Length; k++)
                    {
                        Convertion.Int16_to_Byte(shift.vumeter.items[j].band[k], ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    }
                }
                cnf_buf[cnf_tam++] = (byte)shift.groups.Length;
                for (int j = 0; j < shift.groups.Length; j++)
                {
                    cnf_buf[cnf_tam++] = shift.groups[j].ch;
                    Convertion.UInt16_to_Byte(shift.groups[j].flash_on, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    Convertion.UInt16_to_Byte(shift.groups[j].flash_off, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    Convertion.Color_to_Byte(shift.groups[j].color_on, ref cnf_buf, cnf_tam); cnf_tam += 3;
                    Convertion.Color_to_Byte(shift.groups[j].color_off, ref cnf_buf, cnf_tam); cnf_tam += 3;
                    Convertion.UInt16_to_Byte(shift.groups[j].leds, ref cnf_buf, cnf_tam, align); cnf_tam += 2;

                }
                // These last fields are written for every record, which matches the revision 3
                // branch of LoadDataMod.
                cnf_buf[cnf_tam++] = shift.vumeter.ch_mode;
                for (int j = 0; j < shift.vumeter.comp_leds_color.Length; j++)
                {
                    Convertion.Color_to_Byte(shift.vumeter.comp_leds_color[j], ref cnf_buf, cnf_tam);
                    cnf_tam += 3;
                }

            }
            else
            {
                // A module of any other type becomes a 3-byte record with length 0, which
                // LoadDataMod accepts as Enable.
                cnf_str.tam_cnf = 0;
                Convertion.UInt16_to_Byte(cnf_str.tam_cnf, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
            }
            return ConfigCodes.Enable;

        }
        /// <summary>
        /// Writes a dash record with a 2-byte header: the type and a single-byte payload length.
        /// The length is fixed per type, and each branch must write exactly that many bytes into
        /// the resized buffer.
        /// </summary>
        private ConfigCodes SaveDataDash(CHDash cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[2];
            cnf_tam = 0;

            // The fixed sizes follow from the fields each branch writes. Master writes three
            // bytes; lap-time difference writes 2 + 2 + 1; screen writes 4 + 1 + 4 + 2 + 1. Tach
            // writes 9 fixed bytes, which leaves 96 for its 4-byte colors and 2-byte gear values.
            if (cnf_str.type == (byte)DASH_TYPE_MASTER) cnf_str.tam_cnf = 3;
            else if (cnf_str.type == (byte)DASH_TYPE_TACH) cnf_str.tam_cnf = 105;
            else if (cnf_str.type == (byte)DASH_TYPE_LAPTIME_DIF) cnf_str.tam_cnf = 5;
            else if (cnf_str.type == (byte)DASH_TYPE_SCREEN) cnf_str.tam_cnf = 12;
            else cnf_str.tam_cnf = 104;

            cnf_buf[cnf_tam++] = cnf_str.type;
            cnf_buf[cnf_tam++] = cnf_str.tam_cnf;
            Array.Resize(ref cnf_buf, (int)cnf_tam + cnf_str.tam_cnf);

            switch (cnf_str.type)
            {
                case DASH_TYPE_MASTER:
                    CHDash_Master dash_master;

                    dash_master = (CHDash_Master)cnf_str.config;

                    cnf_buf[cnf_tam++] = dash_master.backlight;
                    cnf_buf[cnf_tam++] = dash_master.inter_msg_delay;
                    cnf_buf[cnf_tam++] = dash_master.main_screen;
                    break;
                case DASH_TYPE_TACH:
                    CHDash_Tachometer dash_tach;

                    dash_tach = (CHDash_Tachometer)cnf_str.config;

                    cnf_buf[cnf_tam++] = dash_tach.method;
                    // Colors here are written as full 4-byte UInt32 values, unlike the 3-byte
                    // colors in module records.
                    Convertion.UInt32_to_Byte(dash_tach.color_base, ref cnf_buf, cnf_tam, align); cnf_tam +=4;
                    Convertion.UInt32_to_Byte(dash_tach.color_limit, ref cnf_buf, cnf_tam, align); cnf_tam +=4;

                    for(int i=0;i<dash_tach.color.Length;i++)
                    {
                        Convertion.UInt32_to_Byte(dash_tach.color[i], ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                    }
                    for (int j = 0; j < dash_tach.gears.Length;j++ )
                    {
                        for (int x = 0; x < dash_tach.gears[j].Length; x++)
                        {
                            Convertion.UInt16_to_Byte(dash_tach.gears[j][x], ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                        }
                    }

                    break;
                case DASH_TYPE_LAPTIME_DIF:
                    CHDash_LapTimeDiff dash_ltd;

                    dash_ltd = (CHDash_LapTimeDiff)cnf_str.config;

                    Convertion.UInt16_to_Byte(dash_ltd.refresh, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    Convertion.UInt16_to_Byte(dash_ltd.time_tol, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    cnf_buf[cnf_tam++] = dash_ltd.flags;

                    break;
                case DASH_TYPE_SCREEN:
                    CHDash_ScreenEvent dash_scr;

                    dash_scr = (CHDash_ScreenEvent)cnf_str.config;


                    // String_to_Byte writes a fixed-width field, here 4 bytes, and the offset
                    // advances by that width.
                    Convertion.String_to_Byte(dash_scr.ch_in, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                    cnf_buf[cnf_tam++] = (byte)dash_scr.type_comp;
                    Convertion.Single_to_Byte(dash_scr.value, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                    Convertion.UInt16_to_Byte(dash_scr.duration, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    cnf_buf[cnf_tam++] = (byte)dash_scr.function;
                    break;

                // Every type not matched above is written as a generic dash item. It has 12 fixed
                // bytes plus 46 per condition, and 104 = 12 + 2*46, so cond must hold two entries.
                default:
                    CHDash_Generic dash_gen;

                    dash_gen = (CHDash_Generic)cnf_str.config;

                    Convertion.String_to_Byte(dash_gen.ch_in, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                    cnf_buf[cnf_tam++] = dash_gen.point;

                    Convertion.UInt32_to_Byte(dash_gen.color, ref cnf_buf, cnf_tam, align); cnf_tam += 4;

                    cnf_buf[cnf_tam++] = dash_gen.method;
                    Convertion.UInt16_to_Byte(dash_gen.flash_time, ref cnf_buf, cnf_tam, align); cnf_tam += 2;

                    for (int i = 0; i < dash_gen.cond.Length; i++)
                    {
                        Convertion.UInt32_to_Byte(dash_gen.cond[i].color, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        Convertion.String_to_Byte(dash_gen.cond[i].ch_in, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                        cnf_buf[cnf_tam++] = (byte)dash_gen.cond[i].cmp;
                        Convertion.Single_to_Byte(dash_gen.cond[i].value, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        Convertion.UInt16_to_Byte(dash_gen.cond[i].time, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                        Convertion.UInt32_to_Byte(dash_gen.cond[i].icon, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        // The message occupies a fixed 25-byte field.
                        Convertion.String_to_Byte(dash_gen.cond[i].msg, ref cnf_buf, cnf_tam, 25); cnf_tam += 25;
                        Convertion.UInt16_to_Byte(dash_gen.cond[i].msg_time, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    }

                    
                    break;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// Writes a PShift record with a type byte and a single-byte payload length, followed by
        /// the fields of the matching case.
        /// </summary>
        private ConfigCodes SaveDataPShift(CHPShift cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[2];
            cnf_tam = 0;

            // Shifts 48 = 15 fixed bytes + 2 inhibits × 11 + 11 for the second input; valves 141 =
            // 1 + 10 gears × 14. No size is set for the master type, so the incoming tam_cnf sizes
            // the buffer while that branch writes 14 bytes. Unmatched types get only the header
            // and a zeroed payload.
            if (cnf_str.type == (byte)PSHF_TYPE_SHIFTS) cnf_str.tam_cnf = 48;
            else if (cnf_str.type == (byte)PSHF_TYPE_VALVES) cnf_str.tam_cnf = 141;

            cnf_buf[cnf_tam++] = cnf_str.type;
            cnf_buf[cnf_tam++] = cnf_str.tam_cnf;
            Array.Resize(ref cnf_buf, (int)cnf_tam + cnf_str.tam_cnf);
            switch (cnf_str.type)
            {
                case PSHF_TYPE_MASTER:
                    CHPShift_Master pshift_master;

                    pshift_master = (CHPShift_Master)cnf_str.config;

                    cnf_buf[cnf_tam++] = pshift_master.modo;
                    Convertion.UInt16_to_Byte(pshift_master.delay_inh, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    Convertion.UInt16_to_Byte(pshift_master.delay_afault, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    Convertion.String_to_Byte(pshift_master.ch_fault, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                    cnf_buf[cnf_tam++] = (byte)pshift_master.cmp_fault;
                    Convertion.Single_to_Byte(pshift_master.value_fault, ref cnf_buf, cnf_tam, align); cnf_tam += 4;

                    break;
                case PSHF_TYPE_SHIFTS:
                    CHPShift_Shifts pshift_shifts;

                    pshift_shifts = (CHPShift_Shifts)cnf_str.config;

                    Convertion.String_to_Byte(pshift_shifts.ch_in, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                    cnf_buf[cnf_tam++] = (byte)pshift_shifts.type_activ;
                    Convertion.Single_to_Byte(pshift_shifts.value_activ, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                    Convertion.UInt16_to_Byte(pshift_shifts.retention, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    Convertion.UInt16_to_Byte(pshift_shifts.delay_inh, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    cnf_buf[cnf_tam++] = pshift_shifts.reint_up;
                    cnf_buf[cnf_tam++] = pshift_shifts.reint_down;
                    // Exactly two inhibit entries are written, each 4 + 1 + 4 + 2 bytes.
                    for (int i = 0; i < 2; i++)
                    {
                        Convertion.String_to_Byte(pshift_shifts.inh[i].ch_in, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                        cnf_buf[cnf_tam++] = (byte)pshift_shifts.inh[i].type_cmp;
                        Convertion.Single_to_Byte(pshift_shifts.inh[i].value, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        Convertion.UInt16_to_Byte(pshift_shifts.inh[i].delay, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    }
                    Convertion.String_to_Byte(pshift_shifts.ch_in2, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                    cnf_buf[cnf_tam++] = (byte)pshift_shifts.type_activ2;
                    Convertion.Single_to_Byte(pshift_shifts.value_activ2, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                    Convertion.UInt16_to_Byte(pshift_shifts.retention2, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                    break;

                case PSHF_TYPE_VALVES:
                    CHPShift_Valves pshift_valves;

                    pshift_valves = (CHPShift_Valves)cnf_str.config;

                    cnf_buf[cnf_tam++] = pshift_valves.function;
                    // Exactly ten gear entries are written, each 2 + 2 + 4 + 1 + 4 + 1 = 14 bytes.
                    for (int i = 0; i < 10; i++)
                    {
                        Convertion.UInt16_to_Byte(pshift_valves.gears[i].delay, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                        Convertion.UInt16_to_Byte(pshift_valves.gears[i].duration, ref cnf_buf, cnf_tam, align); cnf_tam += 2;
                        Convertion.String_to_Byte(pshift_valves.gears[i].ch_inh, ref cnf_buf, cnf_tam, 4); cnf_tam += 4;
                        cnf_buf[cnf_tam++] = (byte)pshift_valves.gears[i].type_comp;
                        Convertion.Single_to_Byte(pshift_valves.gears[i].value, ref cnf_buf, cnf_tam, align); cnf_tam += 4;
                        cnf_buf[cnf_tam++] = pshift_valves.gears[i].mode;
                    }
                    break;
            }
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Parses a motor-driver record: a type byte, a single-byte payload length, then a payload
        /// whose fixed size depends on the type. cnf_str.ch_id must already be set by the caller,
        /// because each type is checked against the channel number taken from it.
        /// </summary>
        private ConfigCodes LoadDataMDriver(byte[] cnf_buf, ushort cnf_tam, ref CHMotoDriver cnf_str, byte align)
        {
            int i = 0;

            if (cnf_tam < 2)
                return ConfigCodes.Invalid;

            cnf_str.type = cnf_buf[i++];
            cnf_str.tam_cnf = cnf_buf[i++];
            // The payload length must match the bytes remaining after the 2-byte header.
            if (cnf_str.tam_cnf != (ushort)(cnf_tam - i))
                return ConfigCodes.Invalid;
            // Characters 1 and 2 of ch_id are parsed as the channel number; for example, if they
            // are "07", tmp is 7. Substring throws if ch_id has fewer than three characters, and
            // Convert.ToInt16 throws FormatException if they are not numeric. This runs before the
            // type switch, for every type.
            int tmp= Convert.ToInt16(cnf_str.ch_id.Substring(1, 2));
            switch (cnf_str.type)
            {
                case MDRV_TYPE_CTRL:
                    // The control record is accepted only on the single channel ID_CH_MDRV_CTRL.
                    // Its 36 bytes are four conditions × 9 (a 4-byte name, a 1-byte comparison and
                    // a 4-byte float).
                    if(cnf_str.ch_id != ID_CH_MDRV_CTRL)
                        return ConfigCodes.Invalid;

                    if(cnf_str.tam_cnf!=36)
                        return ConfigCodes.Invalid;
                    
                    CHMotoDriver_Ctrl strMdrvCtlCfg;
                    strMdrvCtlCfg = default(CHMotoDriver_Ctrl);
                    // Three characters are read from each 4-byte name field, and i skips all four
                    // bytes.
                    strMdrvCtlCfg.start.ch = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                    strMdrvCtlCfg.start.type_cmp = (char)cnf_buf[i++];
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvCtlCfg.start.value, align); i += 4;

                    strMdrvCtlCfg.pause.ch = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                    strMdrvCtlCfg.pause.type_cmp = (char)cnf_buf[i++];
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvCtlCfg.pause.value, align); i += 4;

                    strMdrvCtlCfg.stop.ch = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                    strMdrvCtlCfg.stop.type_cmp = (char)cnf_buf[i++];
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvCtlCfg.stop.value, align); i += 4;

                    strMdrvCtlCfg.emergency.ch = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                    strMdrvCtlCfg.emergency.type_cmp = (char)cnf_buf[i++];
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvCtlCfg.emergency.value, align); i += 4;

                    cnf_str.config = strMdrvCtlCfg;
                    break;
                case MDRV_TYPE_STATE:
                    // Each range check accepts tmp in [OFF, OFF + CANT); for example, an offset of
                    // 10 and a count of 4 would accept 10 through 13.
                    if (tmp < (int)CONFIG_OFF_MDRV_STATE)
                        return ConfigCodes.Invalid;
                    if (tmp >= ((int)CONFIG_OFF_MDRV_STATE + (int)CONFIG_CANT_MDRV_STATE))
                        return ConfigCodes.Invalid;
                    // State channels carry no payload and leave config null.
                    if (cnf_str.tam_cnf != 0)
                        return ConfigCodes.Invalid;

                    cnf_str.config = null;
                        break;
                case MDRV_TYPE_GEN:
                    if (tmp < (int)CONFIG_OFF_MDRV_GEN)
                        return ConfigCodes.Invalid;
                    if (tmp >= ((int)CONFIG_OFF_MDRV_GEN + (int)CONFIG_CANT_MDRV_GEN))
                        return ConfigCodes.Invalid;
                    // The 9 bytes are the type byte plus the 4-byte min and max floats.
                    if (cnf_str.tam_cnf != 9)
                        return ConfigCodes.Invalid;
                    
                    CHMotoDriver_Gen strMdrvGenCfg;
                    strMdrvGenCfg = default(CHMotoDriver_Gen);
                    strMdrvGenCfg.type = cnf_buf[i++];

                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvGenCfg.min, align); i += 4;

                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvGenCfg.max, align); i += 4;

                    cnf_str.config = strMdrvGenCfg;
                    break;
                case MDRV_TYPE_MAN:
                    if (tmp < (int)CONFIG_OFF_MDRV_MAN)
                        return ConfigCodes.Invalid;
                    if (tmp >= ((int)CONFIG_OFF_MDRV_MAN + (int)CONFIG_CANT_MDRV_MAN))
                        return ConfigCodes.Invalid;
                    if (cnf_str.tam_cnf != 0)
                        return ConfigCodes.Invalid;

                    cnf_str.config= null;
                    break;
                case MDRV_TYPE_SIM:
                    if (tmp < (int)CONFIG_OFF_MDRV_SIM)
                        return ConfigCodes.Invalid;
                    if (tmp >= ((int)CONFIG_OFF_MDRV_SIM + (int)CONFIG_CANT_MDRV_SIM))
                        return ConfigCodes.Invalid;
                    // The 21 bytes are the type byte, a 4-byte source name and four 4-byte
                    // calibration floats.
                    if (cnf_str.tam_cnf!=21)
                        return ConfigCodes.Invalid;

                    CHMotoDriver_Sim strMdrvSimCfg;

                    strMdrvSimCfg = default(CHMotoDriver_Sim);
                    strMdrvSimCfg.type = cnf_buf[i++];
                    strMdrvSimCfg.ch_source = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvSimCfg.calib_init.reference, align); i += 4;
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvSimCfg.calib_init.value, align); i += 4;
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvSimCfg.calib_end.reference, align); i += 4;
                    Convertion.Byte_to_Single(cnf_buf, i, ref strMdrvSimCfg.calib_end.value, align); i += 4;

                    cnf_str.config = strMdrvSimCfg;
                    break;
                case MDRV_TYPE_SOURCE:

                    if(tmp<(int)CONFIG_OFF_MDRV_SOURCE)
                        return ConfigCodes.Invalid;
                    if(tmp>=((int)CONFIG_OFF_MDRV_SOURCE+(int)CONFIG_CANT_MDRV_SOURCE))
                        return ConfigCodes.Invalid;
                    // The 12 bytes are three 4-byte channel names.
                    if(cnf_str.tam_cnf!=12)
                        return ConfigCodes.Invalid;

                    CHMotoDriver_Source strMdrvSrcCfg;

                    strMdrvSrcCfg = default(CHMotoDriver_Source);
                    strMdrvSrcCfg.ch_ref = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                    strMdrvSrcCfg.ch_gen = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;
                    strMdrvSrcCfg.ch_man = Convertion.Byte_to_String(cnf_buf, i, 3); i += 4;

                    cnf_str.config = strMdrvSrcCfg;
                    break;
                default:
                    // Any unknown motor-driver type rejects the record.
                    return ConfigCodes.Invalid;
            }
            // i also counts the 2 header bytes, so this confirms the branch consumed the whole
            // buffer. For example, a GEN record ends with i = 2 + 9 = 11, and a zero-payload type
            // ends with i = 2.
            if(cnf_tam!=i)
                return ConfigCodes.Invalid;

            return ConfigCodes.Enable;
        }
    }
}
