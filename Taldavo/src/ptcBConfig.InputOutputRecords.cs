/*
 * Converts channel configuration records between byte buffers and typed objects. LoadConfigCh
 * turns a channel id into a group number and a type index through GetCH_Ids and GetOffConfig. It
 * then creates the matching record, stamps it with the id, and hands the buffer to that type's
 * LoadData routine. Each LoadData routine walks the buffer with a running position and checks the
 * declared length against the bytes it consumed. It reports Enable, Disable or Invalid. Each
 * SaveData routine writes the same layout in the same order, allocating the buffer itself and
 * returning its length in cnf_tam. The align byte is passed to every Convertion call for
 * multi-byte values, and the PWM layout also depends on the shared _n_model field.
 */
using Taldavo;
using System;
using System.Windows.Forms;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {

        /// <summary>
        /// Returns true when the buffer parses as Enable or Disable, and false when the id is null,
        /// cannot be resolved, or the load reports Invalid. The caller's cnf_str is replaced only
        /// on success, except in the empty-record case. A group or type index with no case here
        /// leaves ret at Invalid, so the call fails and sets _exception. The nmodel argument
        /// reaches only the CAN loader; the PWM loader reads the _n_model field instead.
        /// </summary>
        public bool LoadConfigCh(string id, byte[] cnf_buf, ushort cnf_tam, ref Object cnf_str, byte align, int nmodel = -1)
        {
            // A null id returns false without setting _exception, unlike a failed load.
            if (id == null)
            {
                return false;
            }

            int[] ids = null;
            // ids[0] chooses the outer case, and ids[1] is the starting type index, which may be
            // adjusted below.
            if (!GetCH_Ids(id, ref ids))
            {
                return false;
            }

            // Starting from Invalid means any combination not matched by the switches fails at the
            // final check.
            ConfigCodes ret = ConfigCodes.Invalid;
            int config_type = ids[1];
            // GetOffConfig can rewrite config_type through the ref, so the inner cases match the
            // adjusted value, not the raw ids[1].
            GetOffConfig(ids[0], ref config_type);

            switch (ids[0])
            {
                case 0:
                    switch (config_type)
                    {
                        case 0:
                            var cnf_io = new CHMixerIN();
                            // The id is set before loading because some loaders, such as RS232 and
                            // OBD2, validate the record against its own ch_id.
                            cnf_io.ch_id = id;
                            ret = LoadDataMixIn(cnf_buf, cnf_tam, ref cnf_io, align);
                            // Disable is not Invalid, so a disabled channel still hands its record
                            // back and the method returns true.
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_io;
                            break;
                        case 1:
                            var cnf_pi = new CHPulseIN();
                            cnf_pi.ch_id = id;
                            ret = LoadDataPulseIn(cnf_buf, cnf_tam, ref cnf_pi, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_pi;
                            break;
                        case 2:
                            var cnf_li = new CHLogicIN();
                            cnf_li.ch_id = id;
                            ret = LoadDataLogicIn(cnf_buf, cnf_tam, ref cnf_li, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_li;
                            break;
                    }
                    break;
                case 1:
                    switch (config_type)
                    {
                        case 0:
                            var cnf_ol = new CHOutLog();
                            cnf_ol.ch_id = id;
                            ret = LoadDataLogOut(cnf_buf, cnf_tam, ref cnf_ol, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_ol;
                            break;
                        case 1:
                            var cnf_pw = new CHOutPWM();
                            cnf_pw.ch_id = id;
                            ret = LoadDataPWMOut(cnf_buf, cnf_tam, ref cnf_pw, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_pw;
                            break;
                    }
                    break;
                case 2:
                    switch (config_type)
                    {

                        case 1:
                            var cnf_cm = new CHCANBus();
                            cnf_cm.ch_id = id;
                            // The CAN loader is the only one that receives the model argument.
                            ret = LoadDataCAN(cnf_buf, cnf_tam, ref cnf_cm, align, nmodel);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_cm;
                            break;
                        case 0:
                            var cnf_r2 = new CHRS232();
                            cnf_r2.ch_id = id;
                            ret = LoadDataRS232(cnf_buf, cnf_tam, ref cnf_r2, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_r2;
                            break;
                        case 2:
                            var cnf_o2 = new CHOBD2();
                            cnf_o2.ch_id = id;
                            ret = LoadDataOBD2(cnf_buf, cnf_tam, ref cnf_o2, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_o2;
                            break;
                    }
                    break;
                case 3:
                    switch (config_type)
                    {
                        case 5:
                            var cnf_al = new CHAlarm();
                            cnf_al.ch_id = id;
                            ret = LoadDataAlarm(cnf_buf, cnf_tam, ref cnf_al, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_al;
                            break;
                        case 3:
                            var cnf_ca = new CHCalendar();
                            cnf_ca.ch_id = id;
                            ret = LoadDataCalendar(cnf_buf, cnf_tam, ref cnf_ca, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_ca;
                            break;
                        case 6:
                            var cnf_ef = new CHErrores();
                            cnf_ef.ch_id = id;
                            ret = LoadDataErrors(cnf_buf, cnf_tam, ref cnf_ef, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_ef;
                            break;
                        case 2:
                            var cnf_ev = new CHEvent();
                            cnf_ev.ch_id = id;
                            ret = LoadDataEvents(cnf_buf, cnf_tam, ref cnf_ev, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_ev;
                            break;
                        case 0:
                            var cnf_em = new CHEmpty();
                            // The empty record is assigned to the caller's reference before
                            // loading, because LoadDataEmpty takes the Object itself. cnf_str
                            // therefore changes even when the load fails. On success the result is
                            // cast back, given the id, and stored again.
                            cnf_str = cnf_em;
                            ret = LoadDataEmpty(cnf_buf, cnf_tam, ref cnf_str, align);
                            if (ret != ConfigCodes.Invalid)
                            {
                                cnf_em = (CHEmpty)cnf_str;
                                cnf_em.ch_id = id;
                                cnf_str = cnf_em;
                            }
                            break;
                        case 1:
                            var cnf_pp = new CHPeripherical();
                            cnf_pp.ch_id = id;
                            ret = LoadDataPeripheral(cnf_buf, cnf_tam, ref cnf_pp, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_pp;
                            break;
                        case 4:
                            var cnf_sg = new CHSpecial();
                            cnf_sg.ch_id = id;
                            ret = LoadDataSpecial(cnf_buf, cnf_tam, ref cnf_sg, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_sg;
                            break;
                        case 7:
                            var cnf_sy = new CHSystem();
                            cnf_sy.ch_id = id;
                            ret = LoadDataSystem(cnf_buf, cnf_tam, ref cnf_sy, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_sy;
                            break;
                        case 8:
                            var cnf_sw = new CHPShift();
                            cnf_sw.ch_id = id;
                            ret = LoadDataPShift(cnf_buf, cnf_tam, ref cnf_sw, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_sw;
                            break;
                        case 9:
                            var cnf_md = new CHMotoDriver();
                            cnf_md.ch_id = id;
                            ret = LoadDataMDriver(cnf_buf, cnf_tam, ref cnf_md, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_md;
                            break;
                        case 10:
                            var cnf_ud = new CHDash();
                            cnf_ud.ch_id = id;
                            ret = LoadDataDash(cnf_buf, cnf_tam, ref cnf_ud, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_ud;
                            break;
                        case 11:
                            var cnf_cb = new CHCalibration();
                            cnf_cb.ch_id = id;
                            ret = LoadDataCalib(cnf_buf, cnf_tam, ref cnf_cb, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_cb;
                            break;
                    }
                    break;
                case 4:
                    switch (config_type)
                    {
                        case 0:
                            var cnf_mo = new CHModule();
                            cnf_mo.ch_id = id;
                            ret = LoadDataMod(cnf_buf, cnf_tam, ref cnf_mo, align);
                            if (ret != ConfigCodes.Invalid) cnf_str = cnf_mo;
                            break;
                    }
                    break;
            }
            // Disable and Enable both pass this check. The stored exception carries the id
            // followed by a fixed Spanish message.
            if (ret == ConfigCodes.Invalid)
            {
                _exception = new Exception(id + ": Configuración Inválida");
                return false;
            }
            return true;
        }

        #region
        /// <summary>
        /// Layout: mode, polarity, resistor and row count, one byte each, then that many rows of
        /// two 4-byte singles. For example, n_tabla = 3 needs 4 + 3*8 = 28 bytes, and any other
        /// length is Invalid. At most 20 rows are accepted. A table with no rows gives Enable only
        /// for mode 'L' and Disable otherwise. A table with rows always gives Enable.
        /// </summary>
        private ConfigCodes LoadDataMixIn(byte[] cnf_buf, ushort cnf_tam, ref CHMixerIN cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (cnf_tam < 4) return ConfigCodes.Invalid;
            //Modo de trabajo
            cnf_str.mode = (char)cnf_buf[pos++];
            //Polaridad
            cnf_str.polaridad = cnf_buf[pos++];
            //inclucir resistencia
            cnf_str.resistor = cnf_buf[pos++];
            //Número de datos de la Tabla
            cnf_str.n_tabla = cnf_buf[pos++];
            //máximo 20
            if (cnf_str.n_tabla > 20)
                return ConfigCodes.Invalid;
            //correspondencia de datos especificados y esperados (pares de números single)
            if (cnf_str.n_tabla * 2 * 4 != cnf_tam - pos)
                return ConfigCodes.Invalid;
            //Entrada No Configurada
            if (cnf_str.n_tabla < 1)
            {
                // The size check above already forced cnf_tam to 4 here, so a table with no rows
                // is described by the header alone.
                cnf_str.tabla = null;
                if (cnf_tam != pos) return ConfigCodes.Invalid;
                if (cnf_str.mode != 'L')
                    return ConfigCodes.Disable;
                return ConfigCodes.Enable;
            }
            //Tabla de Valores
            cnf_str.tabla = new float[cnf_str.n_tabla][];
            // Row i occupies offsets 4 + 8i and 8 + 8i, the two singles read in the same order
            // SaveDataMixIn writes them.
            for (int i = 0; i < cnf_str.n_tabla; i++)
            {
                cnf_str.tabla[i] = new float[2];
                Convertion.Byte_to_Single(cnf_buf, pos, ref cnf_str.tabla[i][0], align);
                pos += 4;
                Convertion.Byte_to_Single(cnf_buf, pos, ref cnf_str.tabla[i][1], align);
                pos += 4;
            }
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            //Entrada Configurada
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Writes the 4-byte header, then grows the buffer for the table. n_tabla comes from the
        /// record and sizes both the resize and the loop, so tabla must hold at least n_tabla
        /// two-element rows. The loader rejects more than 20 rows, so a larger count saved here
        /// will not load back. With no rows the buffer stays 4 bytes, and the return code follows
        /// the same 'L' rule as the loader.
        /// </summary>
        private ConfigCodes SaveDataMixIn(CHMixerIN cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[4];
            cnf_tam = 0;
            //Modo de trabajo
            cnf_buf[cnf_tam++] = (byte)cnf_str.mode;
            //Polaridad
            cnf_buf[cnf_tam++] = cnf_str.polaridad;
            //Resistor
            cnf_buf[cnf_tam++] = cnf_str.resistor;
            //Número de datos de la Tabla
            cnf_buf[cnf_tam++] = cnf_str.n_tabla;
            //Entrada No Configurada
            if (cnf_str.n_tabla < 1)
            {
                if (cnf_str.mode != 'L')
                    return ConfigCodes.Disable;
                return ConfigCodes.Enable;
            }
            // The header is 4 bytes, so the final size is 4 + 8 * n_tabla. For example, 2 rows
            // give 20 bytes.
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.n_tabla * 8);
            //Tabla de Valores
            for (int i = 0; i < cnf_str.n_tabla; i++)
            {
                Convertion.Single_to_Byte(cnf_str.tabla[i][0], ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
                Convertion.Single_to_Byte(cnf_str.tabla[i][1], ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
            }
            //Entrada Configurada
            return ConfigCodes.Enable;
        }
        #endregion
        #region 
        /// <summary>
        /// Exactly 5 bytes: a type character, a polarity byte, a 16-bit diameter at offsets 1 to 2,
        /// and a pulses-per-revolution byte at offset 3. Any other length is Invalid before any
        /// field is read.
        /// </summary>
        private ConfigCodes LoadDataPulseIn(byte[] cnf_buf, ushort cnf_tam, ref CHPulseIN cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (cnf_tam != 5) return ConfigCodes.Invalid;
            //Tipo de Señal
            cnf_str.type = (char)cnf_buf[pos++];
            //Polaridad
            cnf_str.polarity = cnf_buf[pos++];
            //Diámetro de Rueda Motriz
            Convertion.Byte_to_UInt16(cnf_buf, pos, ref cnf_str.diametro, align);
            // The diameter is two bytes wide, so the pulse count that follows sits at offset 3.
            pos += 2;
            //Pulsos por vuelta
            cnf_str.pvuelta = cnf_buf[pos++];
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Mirrors LoadDataPulseIn in the same order and 5-byte layout, and always reports Enable.
        /// </summary>
        private ConfigCodes SaveDataPulseIn(CHPulseIN cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[5];
            cnf_tam = 0;
            //Tipo de Señal
            cnf_buf[cnf_tam++] = (byte)cnf_str.type;
            //Polaridad
            cnf_buf[cnf_tam++] = cnf_str.polarity;
            //Diámetro de Rueda
            Convertion.UInt16_to_Byte(cnf_str.diametro, ref cnf_buf, cnf_tam, align);
            cnf_tam += 2;
            //Pulsos por vuelta
            cnf_buf[cnf_tam++] = cnf_str.pvuelta;
            return ConfigCodes.Enable;
        }
        #endregion
        #region
        /// <summary>
        /// Writes only the polarity byte, producing the 1-byte record that LoadDataLogicIn
        /// requires.
        /// </summary>
        private ConfigCodes SaveDataLogicIn(CHLogicIN cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[1];
            cnf_tam = 0;
            //Polaridad
            cnf_buf[cnf_tam++] = cnf_str.polaridad;
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Accepts exactly one byte, the polarity. The trailing position check cannot fail once the
        /// length is 1.
        /// </summary>
        private ConfigCodes LoadDataLogicIn(byte[] cnf_buf, ushort cnf_tam, ref CHLogicIN cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (cnf_tam != 1) return ConfigCodes.Invalid;
            //Polaridad
            cnf_str.polaridad = cnf_buf[pos++];
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            return ConfigCodes.Enable;
        }
        #endregion
        #region
        /// <summary>
        /// Exactly 5 bytes: a 4-byte reference-channel field followed by a polarity byte at offset
        /// 4.
        /// </summary>
        private ConfigCodes LoadDataLogOut(byte[] cnf_buf, int cnf_tam, ref CHOutLog cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (cnf_tam != 5) return ConfigCodes.Invalid;
            //Canal Referencia
            cnf_str.ch_ref = Convertion.Byte_to_String(cnf_buf, 0, 3);
            // Only three characters of the channel field are read, but the position skips all four
            // bytes that SaveDataLogOut writes, so polarity is read from offset 4.
            pos += 4;
            //Polaridad
            cnf_str.polarity = cnf_buf[pos++];
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Writes the reference channel into a 4-byte field and the polarity at offset 4, giving
        /// the 5 bytes the loader expects.
        /// </summary>
        private ConfigCodes SaveDataLogOut(CHOutLog cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[5];
            cnf_tam = 0;
            //Canal Referencia
            Convertion.String_to_Byte(cnf_str.ch_ref, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            //Polaridad
            cnf_buf[cnf_tam] = cnf_str.polarity;
            cnf_tam += 1;
            return ConfigCodes.Enable;
        }
        #endregion
        #region
        /// <summary>
        /// The expected size depends on the _n_model field: 23 bytes when it is 4, otherwise 22.
        /// The layout is: active channel (4 bytes), duty channel (4), input value single at offset
        /// 8, compensation type byte at 12, frequency uint16 at 13, multiplier, divisor and adder
        /// int16 at 15, 17 and 19, and polarity at 21. That sums to 22 bytes, and model 4 adds a
        /// type byte at 22.
        /// </summary>
        private ConfigCodes LoadDataPWMOut(byte[] cnf_buf, int cnf_tam, ref CHOutPWM cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (_n_model == 4)
            {
                if (cnf_tam != 23) return ConfigCodes.Invalid;
            }
            else
            {
                if (cnf_tam != 22) return ConfigCodes.Invalid;
            }
            //Canal de Control (Activacion)
            cnf_str.ch_active = Convertion.Byte_to_String(cnf_buf, 0, 3);
            // The active-channel field is read from offset 0 as three characters, but all four
            // bytes are skipped so the duty channel starts at offset 4.
            pos += 4;
            //Canal de Control (Duty)
            cnf_str.ch_duty = Convertion.Byte_to_String(cnf_buf, pos, 3);
            pos += 4;
            //Valor de Entrada
            Convertion.Byte_to_Single(cnf_buf, pos, ref cnf_str.value_in, align);
            pos += 4;
            //Tipo de Compensación
            cnf_str.type_comp = (char)cnf_buf[pos++];
            //Frecuencia de Modulación
            Convertion.Byte_to_UInt16(cnf_buf, pos, ref cnf_str.frecuency, align);
            pos += 2;
            //Multiplier
            Convertion.Byte_to_Int16(cnf_buf, pos, ref cnf_str.multiplier, align);
            pos += 2;
            //Divisor
            Convertion.Byte_to_Int16(cnf_buf, pos, ref cnf_str.divisor, align);
            pos += 2;
            //Adder
            Convertion.Byte_to_Int16(cnf_buf, pos, ref cnf_str.adder, align);
            pos += 2;
            //Polarity
            cnf_str.polarity = cnf_buf[pos++];
            //Type
            cnf_str.type = 0;
            // For any model other than 4, type stays at the 0 set above, since the buffer carries
            // no type byte.
            if (_n_model == 4)
                cnf_str.type = cnf_buf[pos++];
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Writes the same field order as LoadDataPWMOut. _n_model must hold the same value when
        /// saving and loading, or the 22-byte and 23-byte layouts will not match.
        /// </summary>
        private ConfigCodes SaveDataPWMOut(CHOutPWM cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            if (_n_model == 4)
            {
                cnf_buf = new byte[23];
            }
            else
            {
                cnf_buf = new byte[22];
            }
            cnf_tam = 0;
            //Canal de control (Activacion)
            Convertion.String_to_Byte(cnf_str.ch_active, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            //Canal de control (Duty)
            Convertion.String_to_Byte(cnf_str.ch_duty, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            //Valor de Entrada
            Convertion.Single_to_Byte(cnf_str.value_in, ref cnf_buf, cnf_tam, align);
            cnf_tam += 4;
            //Tipo de Compensación
            cnf_buf[cnf_tam++] = (byte)cnf_str.type_comp;
            //Frecuencia de Modulación.
            Convertion.UInt16_to_Byte(cnf_str.frecuency, ref cnf_buf, cnf_tam, align);
            cnf_tam += 2;
            //Amplitud - Resolución => Multiplier, Divisor
            Convertion.Int16_to_Byte(cnf_str.multiplier, ref cnf_buf, cnf_tam, align);
            cnf_tam += 2;
            Convertion.Int16_to_Byte(cnf_str.divisor, ref cnf_buf, cnf_tam, align);
            cnf_tam += 2;
            //Offset
            Convertion.Int16_to_Byte(cnf_str.adder, ref cnf_buf, cnf_tam, align);
            cnf_tam += 2;
            //Polarity
            cnf_buf[cnf_tam++] = cnf_str.polarity;
            // The extra type byte fills the 23rd position only for model 4, matching the larger
            // allocation above.
            if (_n_model == 4)
            {
                cnf_buf[cnf_tam++] = cnf_str.type;
            }
            return ConfigCodes.Enable;
        }
        #endregion
        #region
        /// <summary>
        /// Layout: a 4-byte input-channel field, a row-count byte at offset 4, then that many pairs
        /// of singles. For example, 2 rows need 5 + 16 = 21 bytes. At most 20 rows are accepted.
        /// Unlike the mixer input, a table with no rows always gives Disable, since there is no
        /// mode byte.
        /// </summary>
        private ConfigCodes LoadDataCalib(byte[] cnf_buf, ushort cnf_tam, ref CHCalibration cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (cnf_tam < 5) return ConfigCodes.Invalid;
            //Canal de Entrada
            cnf_str.ch_input = Convertion.Byte_to_String(cnf_buf, 0, 3);
            pos += 4;
            //Número de datos de la Tabla
            cnf_str.n_tabla = cnf_buf[pos++];
            //máximo 20
            if (cnf_str.n_tabla > 20)
                return ConfigCodes.Invalid;
            //correspondencia de datos especificados y esperados (pares de números single)
            if (cnf_str.n_tabla * 2 * 4 != cnf_tam - pos)
                return ConfigCodes.Invalid;
            //Entrada No Configurada
            if (cnf_str.n_tabla < 1)
            {
                // The row count is 0, so the size check above already required cnf_tam to be
                // exactly 5.
                cnf_str.tabla = null;
                if (cnf_tam != pos) return ConfigCodes.Invalid;
                return ConfigCodes.Disable;
            }
            //Tabla de Valores
            cnf_str.tabla = new float[cnf_str.n_tabla][];
            for (int i = 0; i < cnf_str.n_tabla; i++)
            {
                cnf_str.tabla[i] = new float[2];
                Convertion.Byte_to_Single(cnf_buf, pos, ref cnf_str.tabla[i][0], align);
                pos += 4;
                Convertion.Byte_to_Single(cnf_buf, pos, ref cnf_str.tabla[i][1], align);
                pos += 4;
            }
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            //Entrada Configurada
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Writes the 5-byte header and stops there when the table has no rows. Otherwise it
        /// resizes to 5 + 8 * n_tabla and writes the rows, so tabla must hold at least n_tabla
        /// rows.
        /// </summary>
        private ConfigCodes SaveDataCalib(CHCalibration cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[5];
            cnf_tam = 0;
            //Canal de Entrada
            Convertion.String_to_Byte(cnf_str.ch_input, ref cnf_buf, cnf_tam, 4);
            cnf_tam += 4;
            //Número de datos de la Tabla
            cnf_buf[cnf_tam++] = cnf_str.n_tabla;
            //Entrada No Configurada
            if (cnf_str.n_tabla < 1)
                return ConfigCodes.Disable;
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.n_tabla * 8);
            //Tabla de Valores
            for (int i = 0; i < cnf_str.n_tabla; i++)
            {
                Convertion.Single_to_Byte(cnf_str.tabla[i][0], ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
                Convertion.Single_to_Byte(cnf_str.tabla[i][1], ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
            }
            return ConfigCodes.Enable;
        }
        #endregion
        #region
        /// <summary>
        /// Layout: a type character, a uint16 size, then exactly that many bytes of specialised
        /// configuration. Type 'M' must be on ID_CH_RS232_MASTER and carry exactly 4 bytes, a
        /// uint32 speed, for 7 bytes in all. Any other type must be on a different channel and
        /// carry no extra bytes, which leaves config null. The channel checks depend on
        /// LoadConfigCh setting ch_id before this call.
        /// </summary>
        private ConfigCodes LoadDataRS232(byte[] cnf_buf, ushort cnf_tam, ref CHRS232 cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (cnf_tam < 3) return ConfigCodes.Invalid;
            //Modo Perisférico\Master
            cnf_str.type = (char)cnf_buf[pos++];
            //Tamaño de la configuración Especializada
            Convertion.Byte_to_UInt16(cnf_buf, pos, ref cnf_str.tam_cnf, align);
            pos += 2;
            //Localización de errores
            if (cnf_str.tam_cnf != cnf_tam - pos) return ConfigCodes.Invalid;
            //Configuracion Especializada
            if (cnf_str.type == 'M')
            {
                // Records where the specialised block starts, so the bytes consumed can be
                // compared with tam_cnf after loading.
                int pos_ini = pos;
                //No se puede tener en un Master en otro canal que no sea "R00"
                if (cnf_str.ch_id != ID_CH_RS232_MASTER) return ConfigCodes.Invalid;
                //Verificar Coherencia de datos
                if (cnf_str.tam_cnf != 4) return ConfigCodes.Invalid;
                //Cargar
                CHRS232_Master cnf_dt = new CHRS232_Master();
                Convertion.Byte_to_UInt32(cnf_buf, pos, ref cnf_dt.velocidad, align);
                pos += 4;
                cnf_str.config = cnf_dt;
                if (pos - pos_ini != cnf_str.tam_cnf) return ConfigCodes.Invalid;
            }
            else
            {
                //No se puede un perisférico en R00
                if (cnf_str.ch_id == ID_CH_RS232_MASTER) return ConfigCodes.Invalid;
                //Verificar coherencia de datos
                if (cnf_str.tam_cnf != 0) return ConfigCodes.Invalid;
                cnf_str.config = null;
            }
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Allocates 3 + tam_cnf bytes, using tam_cnf from the record. For a master, config must be
        /// a CHRS232_Master and tam_cnf should be 4, so the speed fills the block exactly as the
        /// loader requires. For other types nothing follows the header.
        /// </summary>
        private ConfigCodes SaveDataRS232(CHRS232 cnf_str, ref byte[] cnf_buf, ref ushort cnf_tam, byte align)
        {
            cnf_buf = new byte[3];
            cnf_tam = 0;
            //Tipo de conexión
            cnf_buf[cnf_tam++] = (byte)cnf_str.type;
            //Tamaño de la conexión especializada
            Convertion.UInt16_to_Byte(cnf_str.tam_cnf, ref cnf_buf, cnf_tam, align);
            cnf_tam += 2;
            Array.Resize(ref cnf_buf, cnf_tam + cnf_str.tam_cnf);
            //Configuración especializada
            if (cnf_str.type == 'M')
            {
                CHRS232_Master cnf_dtm = (CHRS232_Master)cnf_str.config;
                Convertion.UInt32_to_Byte(cnf_dtm.velocidad, ref cnf_buf, cnf_tam, align);
                cnf_tam += 4;
            }
            return ConfigCodes.Enable;
        }
        /// <summary>
        /// Uses the same 3-byte header as RS232. A master on ID_CH_OBD_MASTER carries a protocol
        /// byte below 3, a uint16 that must equal 32, and 32 block bytes. Because the final
        /// position check must pass, its tam_cnf is effectively 35, for 38 bytes in all. A
        /// subchannel must use a different id and carry exactly 13 bytes: timeout and pid as
        /// uint16, a conversion byte, then two singles, 16 bytes in all.
        /// </summary>
        private ConfigCodes LoadDataOBD2(byte[] cnf_buf, ushort cnf_tam, ref CHOBD2 cnf_str, byte align)
        {
            int pos = 0;
            //Tamaño mínimo
            if (cnf_tam < 3) return ConfigCodes.Invalid;
            //Modo Perisférico\Master
            cnf_str.type = (char)cnf_buf[pos++];
            //Tamaño de la configuración Especializada
            Convertion.Byte_to_UInt16(cnf_buf, pos, ref cnf_str.tam_cnf, align);
            pos += 2;
            //Localización de errores
            if (cnf_str.tam_cnf != cnf_tam - pos) return ConfigCodes.Invalid;
            //Configuracion Especializada
            int binding = Convert.ToInt16(cnf_str.ch_id.Substring(1, 2));
            if (cnf_str.type == 'M')
            {
                //No se puede tener en un Master en otro canal que no sea "B00"
                if (cnf_str.ch_id != ID_CH_OBD_MASTER) return ConfigCodes.Invalid;
                //Tamaño mínimo de la configuración del Master
                if (cnf_str.tam_cnf < 3) return ConfigCodes.Invalid;
                //Cargar
                CHOBD2_Master cnf_md = new CHOBD2_Master();
                cnf_md.protocol = cnf_buf[pos++];
                // Protocol values 3 and above are rejected here, so only 0, 1 and 2 reach the
                // block loader below.
                if (cnf_md.protocol >= 3) return ConfigCodes.Invalid;
                Convertion.Byte_to_UInt16(cnf_buf, pos, ref cnf_md.tam_cnf, align);
                pos += 2;
                if ((cnf_md.protocol == 0) || (cnf_md.protocol == 1) || (cnf_md.protocol == 2))
                {
                    //El tamaño de la configuración del protocolo es 32
                    if (cnf_md.tam_cnf != 32) return ConfigCodes.Invalid;
                    // The outer block must have room for its own 3 header bytes plus the 32
                    // protocol bytes, that is, at least 35.
                    if (cnf_str.tam_cnf - 3 < cnf_md.tam_cnf) return ConfigCodes.Invalid;
                    //Cargar
                    CHOBD2_KW1281 cnf_m2 = new CHOBD2_KW1281();
                    cnf_m2.bloques = new byte[32];
                    for (int i = 0; i < 32; i++)
                    {
                        // The 32 bytes are copied one by one without conversion, so the align byte
                        // does not affect them.
                        cnf_m2.bloques[i] = cnf_buf[pos++];
                    }
                    cnf_md.config = cnf_m2;
                }
                cnf_str.config = cnf_md;
            }
            else
            {
                //No se puede tener un subcanal en "B00"
                if (cnf_str.ch_id == ID_CH_OBD_MASTER) return ConfigCodes.Invalid;
                //Tamaño coherente de la data
                if (cnf_str.tam_cnf != 13) return ConfigCodes.Invalid;
                //Estructura de datos del subcanal
                CHOBD2_SubCH cnf_sb2 = new CHOBD2_SubCH();
                // The subchannel fields add up to 2 + 2 + 1 + 4 + 4 = 13 bytes, which matches the
                // required tam_cnf.
                Convertion.Byte_to_UInt16(cnf_buf, pos, ref cnf_sb2.timeout, align);
                pos += 2;
                Convertion.Byte_to_UInt16(cnf_buf, pos, ref cnf_sb2.pid, align);
                pos += 2;
                cnf_sb2.type_conv = cnf_buf[pos++];
                Convertion.Byte_to_Single(cnf_buf, pos, ref cnf_sb2.aux_c, align);
                pos += 4;
                Convertion.Byte_to_Single(cnf_buf, pos, ref cnf_sb2.aux_d, align);
                pos += 4;
                cnf_str.config = cnf_sb2;
            }
            //Localización de errores
            if (cnf_tam != pos) return ConfigCodes.Invalid;
            return ConfigCodes.Enable;
        }
        #endregion
    }
}
