/*
 * Builds configuration and test-channel commands for the device, sends them and decodes the
 * replies. Each method fills the shared strTx frame: it advances n_msg, sets direction, command
 * group and command code, clears both flags, and lays the payload out in campos with multi-byte
 * values written in the byte order given by devPtc.alignment. ProtUpdTamData runs once the fields
 * are in place, ptcTxDialog sends the frame, and ptcRxDialog fills strRx. Writes return the reply
 * status without reading its content. Reads decode strRx.campos at fixed byte offsets into iPtc
 * lists or values. All methods share strTx and strRx, so one exchange has to finish before the
 * next one is built.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using log4net;
using Gavaghan.Geodesy;
using System.Windows.Forms;

namespace Taldavo
{
    //============================================================================================================
    public partial class ptcNG: IDisposable {
        #region Write Commands
        //==============================================================================
        private ReturnCodes SetCmdCalib(ptcDef.CalibIdent ident, float value) {

            // SetCmdCalib sends one 5-byte field: byte 0 holds the calibration identifier and
            // bytes 1 to 4 hold the float. n_msg advances on every message. The header fields
            // below are all reset because strTx is shared and would otherwise keep values from the
            // previous command.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.CALIB;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            // n_cmp and tam_data start at zero and are set again once the payload is built, so a
            // command without a payload leaves them at zero.
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            this.strTx.campos[0].tam = 5;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            this.strTx.campos[0].dato[0] = (byte)ident;
            // Example: ident lands in dato[0] and the four bytes of value fill dato[1] to dato[4],
            // which is exactly the 5 bytes allocated.
            Convertion.Single_to_Byte(value, ref this.strTx.campos[0].dato, 1, devPtc.alignment);

            // ProtUpdTamData runs only after campos is complete, so it sees the final field list
            // and not the zeroed tam_data set above.
            ProtUpdTamData(ref this.strTx);

            // If the send fails, the method returns at once without waiting for a reply. Otherwise
            // its result is whatever ptcRxDialog reports, and the reply data left in strRx is not
            // examined.
            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        //==============================================================================
        private ReturnCodes SetCmdLap(ptcDef.ParamCmdLap ident, int value) {

            // SetCmdLap uses the same 5-byte layout as SetCmdCalib under the LAPS command, but the
            // four bytes after the identifier hold a 32-bit integer.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.LAPS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            this.strTx.campos[0].tam = 5;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            this.strTx.campos[0].dato[0] = (byte)ident;
            Convertion.Int32_to_Byte(value, ref this.strTx.campos[0].dato, 1, devPtc.alignment);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        //==============================================================================
        private ReturnCodes SetCmdParam(ptcDef.ParamIdent ident, int value) {

            // SetCmdParam writes one parameter as an identifier byte followed by an Int32 at
            // offset 1. GetCmdParam decodes each reply field with this same layout.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.PARAM;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            this.strTx.campos[0].tam = 5;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            this.strTx.campos[0].dato[0] = (byte)ident;
            Convertion.Int32_to_Byte(value, ref this.strTx.campos[0].dato, 1, devPtc.alignment);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        /// <summary>
        /// Reads all parameters with a request that has no fields. list_params is cleared before
        /// sending, so any failure, including a field that fails conversion, leaves it null instead
        /// of holding the previous read.
        /// </summary>
        private ReturnCodes GetCmdParam() {
            iPtc.list_params = null;

            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.READ;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.PARAM;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            Proc = ptcRxDialog(ref this.strRx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            // One ParamInfo is built per reply field. If campos has length zero the loop does
            // nothing and an empty array is stored.
            int lng = this.strRx.campos.Length;
            ptcDef.ParamInfo[] df = new ptcDef.ParamInfo[lng];
            for (int icmp = 0; icmp < lng; icmp++) {

                df[icmp].ident = (ptcDef.ParamIdent)this.strRx.campos[icmp].dato[0];
                df[icmp].value = 0;
                // If Byte_to_Int32_NO_Swap returns false, the method ends with ERR_FORMAT before
                // list_params is assigned, so partly decoded results are thrown away.
                if (!Convertion.Byte_to_Int32_NO_Swap(this.strRx.campos[icmp].dato, 1, ref df[icmp].value, this.devPtc.alignment))
                    return ReturnCodes.ERR_FORMAT;
            }
            // list_params is assigned only after every field has decoded.
            iPtc.list_params = (ptcDef.ParamInfo[])df.Clone();
            // Devuelve los valores
            return ReturnCodes.OK;
        }
        //==============================================================================
        private ReturnCodes SetCmdSettings(uint settings) {
            // SetCmdSettings sends a single 4-byte field with no identifier byte, and the whole
            // uint goes at offset 0. GetCmdSettings reads it back from the same position.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.SETTINGS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            this.strTx.campos[0].tam = 4;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            Convertion.UInt32_to_Byte(settings, ref this.strTx.campos[0].dato, 0, devPtc.alignment);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }

        /// <summary>
        /// iPtc.settings is zeroed before the exchange, so a send, receive or format failure leaves
        /// it at 0. The reply must carry exactly one field, which is read as a UInt32 from offset
        /// 0.
        /// </summary>
        private ReturnCodes GetCmdSettings() {

            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.READ;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.SETTINGS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            iPtc.settings = 0;

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            Proc = ptcRxDialog(ref this.strRx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            // A reply with no field or with several fields counts as malformed, and settings stays
            // 0.
            if (this.strRx.campos.Length != 1)
                return ReturnCodes.ERR_FORMAT;
            Convertion.Byte_to_UInt32(this.strRx.campos[0].dato, 0, ref iPtc.settings, this.devPtc.alignment);
            // Devuelve los valores
            return ReturnCodes.OK;
        }
        //==============================================================================
        private ReturnCodes SetCmdDefault() {

            // The S_DEFAULT command code is the whole request. n_cmp and tam_data stay 0 and
            // ProtUpdTamData is not called, as in the other requests that carry no payload.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.S_DEFAULT;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        //==============================================================================
        private ReturnCodes SetCmdSerial(string serial) {
            // The serial string is written into a fixed 9-byte field by String_to_Byte with length
            // 9.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.SET_SERIAL;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            this.strTx.campos[0].tam = 9;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            Convertion.String_to_Byte(serial, ref this.strTx.campos[0].dato, 0, 9);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        //==============================================================================
        private ReturnCodes SetCmdPlaca(string nplaca) {

            // The nplaca string is written into a fixed 23-byte field, with the length passed to
            // String_to_Byte matching the buffer size.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.SET_NPLACA;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            this.strTx.campos[0].tam = 23;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            Convertion.String_to_Byte(nplaca, ref this.strTx.campos[0].dato, 0, 23);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        //==============================================================================
        private ReturnCodes SetCmdCode(string code) {
            // The text is read as pairs of hexadecimal digits, so "0A1F" gives a 2-byte field
            // {0x0A, 0x1F}. tam is code.Length / 2, so with an odd length the last character is
            // never read.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.CODIGOS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            // Every exception inside the try becomes ERR_PARAM. That includes a null string, a
            // non-hex pair rejected by Convert.ToByte, and exceptions raised by the send and
            // receive calls.
            try {
                this.strTx.campos[0].tam = (ushort)(code.Length / 2);
                this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
                for (int i = 0; i < this.strTx.campos[0].tam; i++)
                    this.strTx.campos[0].dato[i] = Convert.ToByte(code.Substring(i * 2, 2), 16);
                ProtUpdTamData(ref this.strTx);

                ReturnCodes Proc = ptcTxDialog(strTx);
                if (Proc != ReturnCodes.OK)
                    return Proc;
                return ptcRxDialog(ref this.strRx);
            } catch (Exception) {
                return ReturnCodes.ERR_PARAM;
            }
        }
        //==============================================================================
        private ReturnCodes SetCmdCode(byte number, byte state, byte[] code) {
            // This overload builds the record in binary. number goes at byte 0 and state at byte
            // 1. Bytes 2 to 9 hold the current UTC time as Unix seconds in a UInt64, and the code
            // bytes start at byte 10.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.CODIGOS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;
            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];

            // The size is cast to byte, so 10 + code.Length must stay within 255 for tam to match
            // the bytes copied below. Example: a 6-byte code gives tam 16, with code in dato[10]
            // to dato[15].
            this.strTx.campos[0].tam = (byte)(10 + code.Length);
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];

            this.strTx.campos[0].dato[0] = number;
            this.strTx.campos[0].dato[1] = state;

            // The timestamp is taken at the moment the frame is built, not when it is sent.
            Convertion.UInt64_to_Byte((UInt64)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ref this.strTx.campos[0].dato, 2, devPtc.alignment);

            Array.Copy(code, 0, this.strTx.campos[0].dato, 10, code.Length);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        //==============================================================================
        private ReturnCodes SetCmdCircuit(circuitDev circuit) {
            // SetCmdCircuit builds a 49-byte record: byte 0 is reference, bytes 1 to 32 are name,
            // bytes 33 to 40 are latitude and bytes 41 to 48 are longitude. GetCmdCirtuits reads
            // back at these same offsets.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.CIRCUITS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;
            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];

            this.strTx.campos[0].tam = 49;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];

            this.strTx.campos[0].dato[0] = circuit.reference;
            Convertion.String_to_Byte(circuit.name, ref this.strTx.campos[0].dato, 1, 32);
            Convertion.Double_to_Byte(Convert.ToSingle(circuit.latitude), ref this.strTx.campos[0].dato, 33, devPtc.alignment);
            Convertion.Double_to_Byte(Convert.ToSingle(circuit.longitude), ref this.strTx.campos[0].dato, 41, devPtc.alignment);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            return ptcRxDialog(ref this.strRx);
        }
        //==============================================================================
        private ReturnCodes GetCmdCirtuits() {
            // Each reply field is one circuit record laid out as SetCmdCircuit writes it.
            // lst_circuits is cleared before sending, so a failed exchange leaves it null.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.READ;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.CIRCUITS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            iPtc.lst_circuits = null;

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            Proc = ptcRxDialog(ref this.strRx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            // One circuitDev is built per reply field. A reply with zero fields stores an empty
            // array.
            circuitDev[] df = new circuitDev[this.strRx.campos.Length];
            for (int icmp = 0; icmp < this.strRx.campos.Length; icmp++) {
                df[icmp].reference= this.strRx.campos[icmp].dato[0];
                df[icmp].name = Convertion.Byte_to_String(this.strRx.campos[icmp].dato, 1, 32);

                // Offsets 33 and 41 give each coordinate an 8-byte slot after the 32-byte name,
                // which starts at byte 1.
                Convertion.Byte_to_Double_NO_Swap(this.strRx.campos[icmp].dato, 33, ref df[icmp].latitude, this.devPtc.alignment);
                Convertion.Byte_to_Double_NO_Swap(this.strRx.campos[icmp].dato, 41, ref df[icmp].longitude, this.devPtc.alignment);
            }
            iPtc.lst_circuits = (circuitDev[])df.Clone();
            // Devuelve los valores
            return ReturnCodes.OK;
        }
        //==============================================================================
        private ReturnCodes GetCmdFeatures() {
            // Each reply field describes one feature. Byte 0 is the feature code, byte 1 the state
            // and byte 2 the mode. Bytes 3 to 6 hold available_time as an Int32, and bytes 7 to 10
            // and 11 to 14 hold the start and end times as UInt32 Unix seconds.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.READ;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.FEATURES;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            iPtc.lst_features = null;

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            Proc = ptcRxDialog(ref this.strRx);
            if (Proc != ReturnCodes.OK)
                return Proc;
            featuresDev[] df = new featuresDev[this.strRx.campos.Length];
            for (int icmp = 0; icmp < this.strRx.campos.Length; icmp++) {
                df[icmp].feature = (ptcDef.FeatureCodeAdz)this.strRx.campos[icmp].dato[0];
                // A code that is not an index into FEATURES_ADZ_STR leaves description unset
                // instead of reading past the table.
                if ((byte)df[icmp].feature < ptcDef.FEATURES_ADZ_STR.Length)
                    df[icmp].description = ptcDef.FEATURES_ADZ_STR[(byte)df[icmp].feature];
                df[icmp].state = (ptcDef.FeatureState)this.strRx.campos[icmp].dato[1];
                df[icmp].mode= (ptcDef.FeatureMode)this.strRx.campos[icmp].dato[2];
                Convertion.Byte_to_Int32_NO_Swap(this.strRx.campos[icmp].dato, 3, ref df[icmp].available_time, this.devPtc.alignment);

                UInt32 tmp = 0;
                // tmp is reused for both timestamps, and each read overwrites it before it is
                // converted.
                Convertion.Byte_to_UInt32_NO_Swap(this.strRx.campos[icmp].dato, 7, ref tmp, this.devPtc.alignment);
                // FromUnixTimeSeconds yields a value at offset zero, and .DateTime drops the
                // offset, so the stored time is the UTC clock reading.
                df[icmp].start_time= DateTimeOffset.FromUnixTimeSeconds(tmp).DateTime;
                Convertion.Byte_to_UInt32_NO_Swap(this.strRx.campos[icmp].dato, 11, ref tmp, this.devPtc.alignment);
                df[icmp].end_time = DateTimeOffset.FromUnixTimeSeconds(tmp).DateTime;
            }
            iPtc.lst_features = (featuresDev[])df.Clone();
            // Devuelve los valores
            return ReturnCodes.OK;
        }
        //==============================================================================
        private ReturnCodes GetCmdCode() {

            // Decodes the function list from one reply field whose layout depends on
            // iPtc.ident.n_protocol. lst_functions is cleared first, so a failed exchange or a
            // reply without exactly one field leaves it null.
            iPtc.lst_functions  = null;

            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.READ;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            this.strTx.cmd = (int)ptcDef.CmdCnfCodes.CODIGOS;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            Proc = ptcRxDialog(ref this.strRx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            if (this.strRx.campos.Length != 1)
                return ReturnCodes.ERR_FORMAT;

            functionTaldavo[] fdc = null;
            int cnt = 0;
            // ncode starts as the field size in bytes, and the protocol branch below turns it into
            // an entry count.
            Int32 ncode = (int)this.strRx.campos[0].tam;
            // From protocol 7 on, each function takes 5 bytes: a status byte and then a UInt32 at
            // +1. Example: tam 23 gives ncode 4, and the last 3 bytes are ignored. The count is
            // then capped to the ADZ or PTC function table, depending on the model string.
            if (iPtc.ident.n_protocol >= 7) {
                ncode /= 5;
                if (iPtc.ident.model == "ADZ"){
                    if (ncode > ptcDef.FUNCTIONS_ADZ.Length)
                        ncode = ptcDef.FUNCTIONS_ADZ.Length;
                }else{
                    if (ncode > ptcDef.FUNCTIONS_PTC.Length)
                        ncode = ptcDef.FUNCTIONS_PTC.Length;
                }
                // Array.Resize on a null array allocates a new one, so ncode 0 yields an empty
                // array and lst_functions is set to that empty array in this branch.
                Array.Resize(ref fdc, ncode);
                for (int i = 0; i < ncode; i++){
                    // The function number is the entry's position in the payload, not a value read
                    // from it.
                    fdc[i].funcion = (byte)i;
                    if (iPtc.ident.model == "ADZ"){
                        fdc[i].description = ptcDef.FUNCTIONS_ADZ_STR[i];
                    }else{
                        fdc[i].description = ptcDef.FUNCTIONS_PTC_STR[i];
                    }
                    // Status 1 sets test_mode and status 2 sets active. Any other value leaves
                    // both false.
                    byte val= this.strRx.campos[0].dato[i * 5];
                    fdc[i].test_mode = (val == 1);
                    fdc[i].active = (val == 2);
                    uint ltmp = 0;
                    Convertion.Byte_to_UInt32_NO_Swap(this.strRx.campos[0].dato, i * 5 + 1, ref ltmp, this.devPtc.alignment);
                    fdc[i].timetest_min = ltmp;
                }
                if (fdc != null)
                    iPtc.lst_functions  = (functionTaldavo[])fdc.Clone();
                return ReturnCodes.OK;
            }

            // In older protocols each byte is one entry. From 3.02 on, the field is split in two
            // halves, flag bytes first and test times second. Example: tam 6 gives ncode 3, with
            // flags in bytes 0 to 2 and times in bytes 3 to 5.
            if (iPtc.ident.n_protocol >= 3.02f) ncode /= 2;
            for (int i = 0; i < ncode; i++) {
                // Bit 0x80 marks an entry in use, the low 6 bits give the function number and bit
                // 0x40 marks it active. Numbers outside FUNCTIONS_PTC are skipped, so cnt can end
                // below ncode. This branch uses the PTC tables whatever the model is.
                if ((this.strRx.campos[0].dato[i] & 0x80) != 0) {
                    byte tmp = (byte)(this.strRx.campos[0].dato[i] & 0x3F);
                    if (tmp < ptcDef.FUNCTIONS_PTC.Length) {
                        // The array grows by one for each accepted entry, so fdc holds exactly cnt
                        // items.
                        System.Array.Resize(ref fdc, cnt + 1);
                        fdc[cnt].funcion = tmp;
                        fdc[cnt].description = ptcDef.FUNCTIONS_PTC_STR[tmp];
                        fdc[cnt].timetest_min = 0;
                        fdc[cnt].test_mode = false;
                        if ((this.strRx.campos[0].dato[i] & 0x40) != 0) {
                            fdc[cnt].active = true;
                        }else {
                            fdc[cnt].active = false;
                        }

                        if (iPtc.ident.n_protocol >= 3.02f) {
                            // version 3.02 en adelantes
                            fdc[cnt].timetest_min = this.strRx.campos[0].dato[ncode + i];
                            fdc[cnt].timetest_min *= 2;
                            if (!fdc[cnt].active && (fdc[cnt].timetest_min != 0)) {
                                fdc[cnt].active = true;
                                fdc[cnt].test_mode = true;
                            }
                        }
                        cnt++;
                    }
                }
            }
            // When no entry passes the checks, fdc stays null and lst_functions stays null.
            if (fdc != null)
                iPtc.lst_functions  = (functionTaldavo[])fdc.Clone();
            return ReturnCodes.OK;
        }
        //==============================================================================
        private ReturnCodes GetCmdValueCH(string id) {
            // Reads one channel. The request carries the 4-byte channel id. Reply field 0 starts
            // with a UInt32 time_mon, which is stored in bcfg_dev before anything else, and the
            // second field is optional.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.READ;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.TEST;
            this.strTx.cmd = (int)ptcDef.CmdTestCodes.RTCHN;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.tam_data = 0;
            this.strTx.n_cmp = 1;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
            this.strTx.campos[0].tam = 4;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            Convertion.String_to_Byte(id, ref this.strTx.campos[0].dato, 0, 4);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc= ptcTxDialog(strTx);
            if (Proc!= ReturnCodes.OK)
                return Proc;

            Proc = ptcRxDialog(ref this.strRx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            UInt32 time_mon = 0;
            Convertion.Byte_to_UInt32_NO_Swap(this.strRx.campos[0].dato, 0, ref time_mon, this.devPtc.alignment);
            iPtc.bcfg_dev.time_mon = time_mon;

            // A reply with a single field updates only time_mon.
            if (this.strRx.n_cmp < 2) {
                return ReturnCodes.OK;    // no hubo respuesta
            }
            try {
                int pos = 0;
                // The channel name takes 3 characters, and pos then jumps to 4, so byte 3 is
                // skipped. Byte 4 selects the payload type.
                string sid = Convertion.Byte_to_String(this.strRx.campos[1].dato, 0, 3); //canal
                pos += 4;
                // Only type 0x50 is decoded. Any other type returns OK with nothing more stored.
                if (this.strRx.campos[1].dato[pos++] == 0x50) {         // CANBUS
                    // A count byte is followed by 18-byte entries: canId in 4 bytes, size in 1,
                    // time in 4, sim in 1 and data in 8. Example: a count of 2 puts the entries at
                    // bytes 6 and 24, so the field needs at least 42 bytes.
                    byte cntid = this.strRx.campos[1].dato[pos++];
                    for (int i = 0; i < cntid; i++) {
                        uint canId = 0;
                        Convertion.Byte_to_UInt32_NO_Swap(this.strRx.campos[1].dato, pos, ref canId, this.devPtc.alignment);
                        pos += 4;
                        byte size = this.strRx.campos[1].dato[pos++];
                        uint time_mon2 = 0;
                        Convertion.Byte_to_UInt32_NO_Swap(this.strRx.campos[1].dato, pos, ref time_mon2, this.devPtc.alignment);
                        pos += 4;
                        byte sim = this.strRx.campos[1].dato[pos++];
                        byte[] data = new byte[8];
                        Array.Copy(this.strRx.campos[1].dato, pos, data, 0, 8);
                        pos += 8;
                        // Each entry is stored and the UI is then notified through paramUi and
                        // UiInvoke with PTC_READ_CHANNEL, once per entry.
                        iPtc.bcfg_dev.SetValueCanBus(canId, size, time_mon2, sim, data);
                        this.paramUi.code = 0;
                        this.paramUi.cmd = ptcNG.CmdCodes.PTC_READ_CHANNEL;
                        this.paramUi.data = null;
                        this.paramUi.d_object = null;
                        this.paramUi.msg = "";
                        this.paramUi.status = ptcNG.ProcCodes.OK;
                        UiInvoke();
                    }
                }
                return ReturnCodes.OK;
            } catch (Exception ex) {
                // A field shorter than its count implies makes the indexing throw. The exception
                // is logged and kept in _exception, and ERR_FORMAT is returned. Entries decoded
                // before that point are already stored and reported.
                log.Error(ex);
                this._exception = ex;
                return ReturnCodes.ERR_FORMAT;
            }
        }
        //==============================================================================
        private ReturnCodes GetCmdValueCHs() {
            // Reads all channels with a request that has no fields. Reply field 0 carries
            // time_mon, and each further field describes one channel.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.READ;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.TEST;
            this.strTx.cmd = (int)ptcDef.CmdTestCodes.RTCHN;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            Proc = ptcRxDialog(ref this.strRx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            UInt32 time_mon = 0;
            Convertion.Byte_to_UInt32_NO_Swap(this.strRx.campos[0].dato, 0, ref time_mon, this.devPtc.alignment);
            iPtc.bcfg_dev.time_mon = time_mon;

            if (this.strRx.n_cmp < 2)
                return ReturnCodes.OK;


            // The loop is driven by n_cmp from the received header and starts at 1 to skip the
            // time_mon field.
            for (int i = 1; i < this.strRx.n_cmp; i++) {
                try {
                    int pos = 0;
                    string id = Convertion.Byte_to_String(this.strRx.campos[i].dato, 0, 3); //canal
                    pos += 4;
                    // The mode character at byte 4 selects how the payload is read. An unlisted
                    // mode leaves val and valb at 0, and the channel is still stored with those
                    // values.
                    char mode = (char)this.strRx.campos[i].dato[pos++];
                    float val = 0, valb = 0;
                    switch (mode) {
                        // 'F' carries one float at byte 5, which is used for both val and valb.
                        case 'F':       // comparacion
                            Convertion.Byte_to_Single_NO_Swap(this.strRx.campos[i].dato, pos, ref val, this.devPtc.alignment);
                            pos += 4;
                            valb = val; // Voltaje Out
                            break;
                        // 'M' carries two floats, at bytes 5 and 9.
                        case 'M':       // medicion
                            Convertion.Byte_to_Single_NO_Swap(this.strRx.campos[i].dato, pos, ref val, this.devPtc.alignment);
                            pos += 4;
                            Convertion.Byte_to_Single_NO_Swap(this.strRx.campos[i].dato, pos, ref valb, this.devPtc.alignment);
                            pos += 4;
                            break;
                        // 'B' carries one byte value, which is copied into valb.
                        case 'B':
                            val = this.strRx.campos[i].dato[pos++];
                            valb = val; // Voltaje Out
                            break;
                        // 'H' carries one byte value plus a calendar block only if the field has
                        // more bytes. The block holds a 4-byte date, a state byte and two UInt16
                        // counters, and ntrigger becomes valb. Without the block, valb stays 0.
                        case 'H':
                            val = this.strRx.campos[i].dato[pos++];
                            if (pos < this.strRx.campos[i].tam) {
                                DateTime vdate= new DateTime();
                                Convertion.Byte_to_Fecha(this.strRx.campos[i].dato, pos, ref vdate, this.devPtc.alignment);
                                pos += 4;
                                byte state = this.strRx.campos[i].dato[pos];
                                pos++;
                                UInt16 cnt_ev = 0;
                                Convertion.Byte_to_UInt16_NO_Swap(this.strRx.campos[i].dato, pos, ref cnt_ev, this.devPtc.alignment);
                                pos += 2;
                                UInt16 ntrigger = 0;
                                Convertion.Byte_to_UInt16_NO_Swap(this.strRx.campos[i].dato, pos, ref ntrigger, this.devPtc.alignment);
                                pos += 2;
                                valb = ntrigger;
                                iPtc.bcfg_dev.SetValueCalendar(vdate, state, cnt_ev, ntrigger);
                            }
                            break;
                    }
                    // Each decoded channel is stored with the time_mon read from field 0.
                    iPtc.bcfg_dev.SetValuesCH(id, val, valb, iPtc.bcfg_dev.time_mon);
                } catch (Exception ex) {
                    log.Error(ex);
                    this._exception = ex;
                    return ReturnCodes.ERR_FORMAT;
                }
            }
            return ReturnCodes.OK;
        }

        //==============================================================================
        private ReturnCodes SetCmdValueBArrayCH(string id, byte[] value) {

            // Before anything is sent, the channel must be known to bcfg_dev and have a non-zero
            // mode_mon, otherwise the method returns ERR_PARAM. n_msg has already advanced by
            // then.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.TEST;
            this.strTx.cmd = (int)ptcDef.CmdTestCodes.RTCHN;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            ptcBConfig.ChannelInfo chinfo= new ptcBConfig.ChannelInfo();
            if (!iPtc.bcfg_dev.GetInfoCH(id, ref chinfo))
                return ReturnCodes.ERR_PARAM;
            if (chinfo.mode_mon == 0)
                return ReturnCodes.ERR_PARAM;

            // The bytes go out in chunks of at most 8, each in its own exchange with an id field
            // and a chunk field. Example: 20 bytes go as 8, 8 and 4. n_msg advances once above, so
            // every chunk carries the same number. An empty array sends nothing and returns OK.
            int cnt = 0;
            while (cnt < value.Length) {
                this.strTx.n_cmp = 2;
                this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];
                this.strTx.campos[0].tam = 4;
                this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
                Convertion.String_to_Byte(id, ref this.strTx.campos[0].dato, 0, 4);

                int cntb = value.Length- cnt;
                if (cntb > 8) cntb = 8;
                
                this.strTx.campos[1].tam = (UInt16)cntb;
                this.strTx.campos[1].dato = new byte[this.strTx.campos[1].tam];
                Array.Copy(value, cnt, this.strTx.campos[1].dato, 0, cntb);

                ProtUpdTamData(ref this.strTx);

                ReturnCodes Proc= ptcTxDialog(strTx);
                if (Proc!= ReturnCodes.OK)
                    return Proc;

                Proc = ptcRxDialog(ref this.strRx);
                if (Proc != ReturnCodes.OK)
                    return Proc;

                // cnt advances only after the reply is OK. A failure midway returns with the
                // earlier chunks already sent.
                cnt += cntb;
            }
            return ReturnCodes.OK;
        }
        //==============================================================================
        private ReturnCodes SetCmdValueCH(string id, float value) {
            // Runs the same channel check as SetCmdValueBArrayCH, then sends the 4-byte id field
            // and a 4-byte float field in one message.
            this.strTx.n_msg++;
            this.strTx.dir = ptcDef.DirCodes.WRITE;
            this.strTx.g_cmd = ptcDef.GroupCmdCodes.TEST;
            this.strTx.cmd = (int)ptcDef.CmdTestCodes.RTCHN;
            this.strTx.flag_1 = ptcDef.FlagCodes.NONE;
            this.strTx.flag_2 = ptcDef.FlagCodes.NONE;
            this.strTx.n_cmp = 0;
            this.strTx.tam_data = 0;

            ptcBConfig.ChannelInfo chinfo= new ptcBConfig.ChannelInfo();
            if (!iPtc.bcfg_dev.GetInfoCH(id, ref chinfo))
                return ReturnCodes.ERR_PARAM;
            if (chinfo.mode_mon == 0)
                return ReturnCodes.ERR_PARAM;

            this.strTx.n_cmp = 2;
            this.strTx.campos = new ptcDef.ProtocolField[this.strTx.n_cmp];

            this.strTx.campos[0].tam = 4;
            this.strTx.campos[0].dato = new byte[this.strTx.campos[0].tam];
            Convertion.String_to_Byte(id, ref this.strTx.campos[0].dato, 0, 4);

            this.strTx.campos[1].tam = 4;
            this.strTx.campos[1].dato = new byte[this.strTx.campos[1].tam];
            Convertion.Single_to_Byte(value, ref this.strTx.campos[1].dato, 0, devPtc.alignment);

            ProtUpdTamData(ref this.strTx);

            ReturnCodes Proc = ptcTxDialog(strTx);
            if (Proc != ReturnCodes.OK)
                return Proc;

            return ptcRxDialog(ref this.strRx);
        }

        #endregion
    }
}
