/*
 * Builds, sends, receives and checks framed binary messages for a device link, and wraps each
 * device command in a request/response exchange. ptcTxDialog turns a Protocol record into a frame
 * with start bytes, header, optional fields, an XOR check and end bytes. ptcRxDialog gathers
 * received chunks into one frame, validates it and maps the reply flags to a ReturnCodes value.
 * Each Get/Set command fills the shared strTx, bumps its n_msg counter, sends it, then reads strRx
 * into iPtc state. Because every command reuses strTx and strRx, exchanges run one after another,
 * and NotifierProcess reports progress to the UI through paramUi and UiInvoke.
 */
using System;
using System.Timers;
using System.Windows.Forms;

namespace Taldavo
{
    //====NG===
	public partial class ptcNG : IDisposable
	{
		// --------- UI METODOS (actualizar UI o comando de usuario) -------------

		private void NotifierProcess(ProcCodes sts, CmdRxCodes cmd, string msg = "", byte[] data = null,
			object dobj = null)
		{
			// Packs a process notification into paramUi under the PTC_PROCESS command, with the
			// received command code as an int, before handing it to the UI.
			paramUi.cmd = CmdCodes.PTC_PROCESS;
			paramUi.code = (int)cmd;
            paramUi.msg = msg;
			paramUi.data = data;
			paramUi.d_object = dobj;
			paramUi.status = sts;
			// receivUi is reset to NONE/OK before UiInvoke, so values left by an earlier
			// notification are not carried into this one.
			receivUi.cmd = CmdRxCodes.NONE; receivUi.status = ProcCodes.OK;
			UiInvoke();
		}

        // -------------------- METODOS TALDAVO ------------------

        private ReturnCodes ptcTxDialog(ptcDef.Protocol tx_str)
        {
            // Serializes tx_str into one frame and sends it in a single SendData call. The layout
            // is 3 start bytes, n_msg (2), dir, g_cmd, cmd, flag_1, flag_2 (1 each), tam_data (2),
            // the tam_data payload, the 2-byte check value and 3 end bytes.
            ushort tam_buff;

            // 12 header bytes + payload + 2 check bytes + 3 end bytes = 17 + tam_data; for
            // example, SetCmdMode's payload of 4 gives a 21-byte frame.
            tam_buff =(ushort)(17 + tx_str.tam_data);
            byte[] buff_tx = new byte[tam_buff];

            // tam_data and n_cmp must be both zero or both non-zero; a payload without fields, or
            // fields without a payload, is rejected before anything is written.
            if(Convert.ToBoolean(tx_str.tam_data) ^ Convert.ToBoolean(tx_str.n_cmp))
            { return ReturnCodes.ERR_PARAM; }

            try
            {
                // Fixed start sequence that ptcRxDialog checks byte by byte on the receiving side.
                buff_tx[0] = 42;
                buff_tx[1] = 42;
                buff_tx[2] = 35;
                // Multi-byte values are written in the order given by devPtc.alignment, and the
                // receiver reads them with the same alignment.
                Convertion.UInt16_to_Byte(tx_str.n_msg, ref buff_tx, 3, devPtc.alignment);
                buff_tx[5] = Convert.ToByte(tx_str.dir);
                buff_tx[6] = Convert.ToByte(tx_str.g_cmd);
                buff_tx[7] = Convert.ToByte(tx_str.cmd);
                buff_tx[8] = Convert.ToByte(tx_str.flag_1);
                buff_tx[9] = Convert.ToByte(tx_str.flag_2);
                Convertion.UInt16_to_Byte(tx_str.tam_data, ref buff_tx, 10, devPtc.alignment);
                ushort index = 12;
                // The whole payload must fit the device's per-frame data limit; larger data has to
                // be split by the caller, as SetCmdBInfoGral does.
                if(tx_str.tam_data > devPtc.data_all_cmp_tx_max)
                { return ReturnCodes.ERR_LIMIT_MAX; }
                if (tx_str.tam_data > 0)
                {
                    // campos must hold exactly n_cmp entries, or the loop below would read past it
                    // or leave entries unsent.
                    if (tx_str.campos.Length != tx_str.n_cmp)
                    { return ReturnCodes.ERR_PARAM; }
                    // Payload layout: one count byte, then for each field a 2-byte size followed
                    // by that many data bytes.
                    buff_tx[index++] = tx_str.n_cmp;
                    for (int i = 0; i < tx_str.n_cmp; i++)
                    {
                        Convertion.UInt16_to_Byte(tx_str.campos[i].tam,
                            ref buff_tx, index, devPtc.alignment);
                        index += 2;
                        // If the field sizes add up to more than tam_data, the copy runs past
                        // buff_tx and throws, which the catch turns into ERR_UNK.
                        Buffer.BlockCopy(tx_str.campos[i].dato, 0,
                            buff_tx, index, tx_str.campos[i].tam);
                        index += tx_str.campos[i].tam;
                    }
                }
                // The check value covers every byte from the first start byte through the last
                // payload byte, which is the same span ptcRxDialog recomputes.
                tx_str.crc = Calcule_CRC_Xor(buff_tx, index, 0);
                Convertion.UInt16_to_Byte(tx_str.crc, ref buff_tx, index,
                    devPtc.alignment);
                index += 2;
                // Fixed end sequence that ptcRxDialog checks as the last three bytes.
                buff_tx[index++] = 35;
                buff_tx[index++] = 42;
                buff_tx[index++] = 42;

                // control errores
                if(index != tam_buff)
                { return ReturnCodes.ERR_PARAM; }
                // Reaching this point means the written length matched 17 + tam_data, so a
                // tam_data smaller than the real field sizes has already been turned into
                // ERR_PARAM.
                if (!devPtc.SendData(buff_tx, tam_buff))
                {
                    return ReturnCodes.ERR_SEND;
                }
                return ReturnCodes.OK;
            }
            catch
            { return ReturnCodes.ERR_UNK; }
        }

        /// <summary>
        /// Reads one reply frame into a fresh rx_str, checks its framing, check value, direction
        /// and field sizes, and then turns the reply flags into a return code. Every command method
        /// calls this right after a successful ptcTxDialog.
        /// </summary>
        private ReturnCodes ptcRxDialog(ref ptcDef.Protocol rx_str)
        {
            byte[] buff_rx = null;
            int tam_rx = 0;
			rx_str = new ptcDef.Protocol();
            int tam_new;
            int tam_recibido = 0;
            byte[] resp = null;
			ushort tam_data_rx = 0;
			bool tam_con = false;

			// 65600 bytes holds the largest possible frame: the maximum ushort tam_data of 65535
			// plus 17 gives 65552.
			buff_rx = new byte[65600];
			// Bounded to 2000 reads. Any single read that fails ends the exchange with
			// ERR_TIMEOUT, and running out of reads falls through to the length check below.
			for (int i = 0; i < 2000; i++)
			{
				if (!devPtc.ReceivData(ref resp, ref tam_recibido))
				{
					return ReturnCodes.ERR_TIMEOUT;
				}
				Array.Copy(resp, 0, buff_rx, tam_rx, tam_recibido);
				tam_rx += tam_recibido;
				// obtiene largo esperado de la respuesta
				if((tam_rx >= 17)&&(!tam_con))
				{
					// Once 17 bytes are present, the header is complete and the tam_data at offset
					// 10 gives the expected frame length. It is read only once, guarded by
					// tam_con.
					if (!Convertion.Byte_to_UInt16_NO_Swap(buff_rx, 10, ref tam_data_rx,
						devPtc.alignment)) { return ReturnCodes.ERR_FORMAT; }
					tam_con = true;
				}
				// busca finalización de la respuesta
				if (tam_data_rx + 17 <= tam_rx)
				{
					// When more than one frame's worth has arrived, tam_rx is cut to the expected
					// length, so only the first frame is parsed and the extra bytes are not used
					// here.
					if (tam_data_rx + 17 != tam_rx)
					{
						// si el resto tiene el final de trama acepta la trama tomándola como la trama válida
						// y lo que sigue debe ser data de la siguiente trama
						tam_new = tam_data_rx + 17;
						tam_rx = tam_new;
					}						
					break;
				}
			}
			// If the loop ended without a complete frame, the length still differs from 17 +
			// tam_data and the reply is refused.
			if (tam_data_rx + 17 != tam_rx)
			{
				return ReturnCodes.ERR_FORMAT;
			}
            
            // control mínimamente completa la trama
            if (tam_rx < 17) { return ReturnCodes.ERR_RECEIV; }   

            // obtiene parámetros

            // start, start, delimiter
            if(buff_rx[0] != 42) { return ReturnCodes.ERR_FORMAT; }
            if (buff_rx[1] != 42) { return ReturnCodes.ERR_FORMAT; }
            if (buff_rx[2] != 35) { return ReturnCodes.ERR_FORMAT; }
            // end, start, start
            if (buff_rx[tam_rx - 3] != 35) { return ReturnCodes.ERR_FORMAT; }
            if (buff_rx[tam_rx - 2] != 42) { return ReturnCodes.ERR_FORMAT; }
            if (buff_rx[tam_rx - 1] != 42) { return ReturnCodes.ERR_FORMAT; }
            // CRC
            if (!Convertion.Byte_to_UInt16_NO_Swap(buff_rx, tam_rx - 5,
                    ref rx_str.crc, devPtc.alignment)) 
            { return ReturnCodes.ERR_FORMAT; }
            // The XOR over everything before the CRC field is computed here, and a CRC mismatch
            // rejects the frame.
            if (Calcule_CRC_Xor(buff_rx, tam_rx - 5, 0) != rx_str.crc)
            { return ReturnCodes.ERR_FORMAT; }

			// n_msg
			if (!Convertion.Byte_to_UInt16_NO_Swap(buff_rx, 3, ref rx_str.n_msg,
				devPtc.alignment)) { return ReturnCodes.ERR_FORMAT; }
            // dir
            rx_str.dir = (ptcDef.DirCodes)buff_rx[5];
            // Only READ and WRITE are valid directions; any other byte at offset 5 rejects the
            // frame.
            if ((rx_str.dir != ptcDef.DirCodes.READ) &&
                (rx_str.dir != ptcDef.DirCodes.WRITE))
            { return ReturnCodes.ERR_FORMAT; }
            // grupo cmd
            rx_str.g_cmd = (ptcDef.GroupCmdCodes)buff_rx[6];
            // cmd
            rx_str.cmd = buff_rx[7];
            // flag1 y flag2
            rx_str.flag_1 = (ptcDef.FlagCodes)buff_rx[8];
            // tam_data is read again from the frame itself and checked against the received
            // length, the same rule the receive loop used.
            rx_str.flag_2 = (ptcDef.FlagCodes)buff_rx[9];
			// tam_data
			if (!Convertion.Byte_to_UInt16_NO_Swap(buff_rx, 10, ref rx_str.tam_data,
				devPtc.alignment)) { return ReturnCodes.ERR_FORMAT; }
			// control tamaño trama recibida
			if (((int)rx_str.tam_data + 17) != tam_rx)
			{ return ReturnCodes.ERR_FORMAT; }
            // campos
            int k = 12;
            // With a non-empty payload there must be at least one field. Each field is read as a
            // 2-byte size plus data, following the layout ptcTxDialog writes.
            if (rx_str.tam_data > 0)
            {
                rx_str.n_cmp = buff_rx[k++];
                if (rx_str.n_cmp < 1) { return ReturnCodes.ERR_FORMAT; }
                rx_str.campos = new ptcDef.ProtocolField[rx_str.n_cmp];
                for (int i = 0; i < rx_str.n_cmp; i++)
                {
                    if (!Convertion.Byte_to_UInt16_NO_Swap(buff_rx, k,
                        ref rx_str.campos[i].tam, devPtc.alignment))
                    { return ReturnCodes.ERR_FORMAT; }
                    k += 2;
                    // A field whose data would reach the end of the received frame is refused, so
                    // every copy stays inside buff_rx.
                    if( (k + rx_str.campos[i].tam) >= tam_rx)
                    { return ReturnCodes.ERR_FORMAT; }
                    rx_str.campos[i].dato = new byte[rx_str.campos[i].tam];
                    Buffer.BlockCopy(buff_rx, k, rx_str.campos[i].dato, 0,
                        (int)rx_str.campos[i].tam);
                    k += rx_str.campos[i].tam;
                }
            }
            // control flags
            if (rx_str.flag_1 == ptcDef.FlagCodes.I_FAIL)
            { return ReturnCodes.ERR_REJECT; }
            // rx_str is fully filled in before the flags are examined, so callers hold the parsed
            // reply even when a rejection code is returned.
            if (rx_str.flag_1 == ptcDef.FlagCodes.I_ERR)
            { return ReturnCodes.ERR_REJECT; }
            if ((rx_str.flag_1 == ptcDef.FlagCodes.I_DENY) &&
                (rx_str.flag_2 == ptcDef.FlagCodes.ACK))
            { return ReturnCodes.ERR_NO_ACCESS; }
            // An ACK with MULTIPLE gives OK_NO_ANSWER. Command methods continue only on OK, so
            // they return this code to their caller like an error.
            if ((rx_str.flag_1 == ptcDef.FlagCodes.ACK) &&
                (rx_str.flag_2 == ptcDef.FlagCodes.MULTIPLE))
            { return ReturnCodes.OK_NO_ANSWER; }
            return ReturnCodes.OK;
        }

        /// <summary>
        /// XORs the first tam bytes into init. Since each byte only changes the low 8 bits, with
        /// init 0 the result stays below 256; for example, the bytes 42, 42 and 35 give 35.
        /// </summary>
        private ushort Calcule_CRC_Xor(byte[] buf, int tam, ushort init)
        {
            ushort crc;

            crc = init;
            for(int i = 0; i < tam; i++)
            { crc ^= buf[i]; }
            return crc;
        }

        /// <summary>
        /// Recomputes tam_data from the field list in the same layout ptcTxDialog writes: 1 count
        /// byte plus 2 size bytes per field plus the data sizes. For example, SetCmdAccess's fields
        /// of 16 and 12 bytes give 1 + 4 + 28 = 33. With no fields, tam_data stays 0.
        /// </summary>
        private void ProtUpdTamData(ref ptcDef.Protocol pTx)
        {
            pTx.tam_data = 0;
            if (pTx.n_cmp > 0)
            {
                pTx.tam_data = (ushort)(1 + (2 * pTx.n_cmp));
                
                for (int i = 0; i < pTx.n_cmp; i++)
                {
                    pTx.tam_data += pTx.campos[i].tam;
                }
            }
        }

        /// <summary>
        /// Requests the device status with GENERAL command 1 and stores the first byte of the
        /// single reply field in iPtc.status.
        /// </summary>
        private ReturnCodes GetCmdStatus()
        {
            // n_msg is bumped before each request, so every frame carries a new sequence number.
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.GENERAL;
            strTx.cmd = 1;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            // Any reply not made of exactly one field is treated as a format error, and
            // iPtc.status is left unchanged.
            if (strRx.campos.Length != 1)
            { return ReturnCodes.ERR_FORMAT; }
            iPtc.status = (ptcDef.StatusCodes)strRx.campos[0].dato[0];
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Reads the current mode with GENERAL command 2 and stores the first byte of the single
        /// reply field in iPtc.mode.
        /// </summary>
        private ReturnCodes GetCmdMode()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.GENERAL;
            strTx.cmd = 2;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length != 1)
            { return ReturnCodes.ERR_FORMAT; }
            iPtc.mode = (ptcDef.ModeCodes)strRx.campos[0].dato[0];
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Writes a mode with GENERAL command 2 and treats the device's echoed mode as the result.
        /// </summary>
        private ReturnCodes SetCmdMode(ptcDef.ModeCodes mode)
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.GENERAL;
            strTx.cmd = 2;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 1;
            strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
            strTx.campos[0].tam = 1;
            strTx.campos[0].dato = new byte[strTx.campos[0].tam];
            strTx.campos[0].dato[0] = (byte)mode;
            // One 1-byte field gives tam_data = 1 + 2 + 1 = 4.
            ProtUpdTamData(ref strTx);
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length != 1)
            { return ReturnCodes.ERR_FORMAT; }
            // iPtc.mode takes the echoed value even when it differs from the request, and a
            // mismatch is then reported as ERR_REJECT.
            iPtc.mode = (ptcDef.ModeCodes)strRx.campos[0].dato[0];
            if(iPtc.mode != mode)
            { return ReturnCodes.ERR_REJECT; }
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Sends GENERAL command 4 with no fields and returns the reply code as is, without looking
        /// at any reply fields.
        /// </summary>
        private ReturnCodes SetCmdCancel()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.GENERAL;
            strTx.cmd = 4;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            return ret;
        }

        /// <summary>
        /// Reads the logged-in identity with CONNECTION command 2. The reply must have exactly two
        /// fields: a name, of which up to 15 bytes are converted, and a 4-byte access value.
        /// </summary>
        private ReturnCodes GetCmdAccess()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONNECTION;
            strTx.cmd = 2;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length != 2)
            { return ReturnCodes.ERR_FORMAT; }
            // armar datos
            iPtc.ident.access = 0;
            // access is reset to 0 before parsing. A failed parse returns ERR_FORMAT after
            // username has already been replaced.
            iPtc.ident.username = Convertion.Byte_to_String(strRx.campos[0].dato, 0, 15);
            if (!Convertion.Byte_to_UInt32_NO_Swap(strRx.campos[1].dato, 0, 
                    ref iPtc.ident.access, devPtc.alignment))
            { return ReturnCodes.ERR_FORMAT; }
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Sends the credentials from iPtc.user as a 16-byte name field and a 12-byte password
        /// field, so tam_data = 1 + 4 + 28 = 33 and the frame is 50 bytes. The single-field reply
        /// is only counted, not read.
        /// </summary>
        private ReturnCodes SetCmdAccess()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONNECTION;
            strTx.cmd = 2;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            // campos
            strTx.n_cmp = 2;
            strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
            strTx.campos[0].tam = 16;
            strTx.campos[0].dato = new byte[strTx.campos[0].tam];
            Convertion.String_to_Byte(iPtc.user.username, ref strTx.campos[0].dato, 0, 16);
            strTx.campos[1].tam = 12;
            strTx.campos[1].dato = new byte[strTx.campos[1].tam];
            Convertion.String_to_Byte(iPtc.user.password, ref strTx.campos[1].dato, 0, 12);
            ProtUpdTamData(ref strTx);
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length != 1)
            { return ReturnCodes.ERR_FORMAT; }
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Reads the user table with CONFIG command 7. The reply holds a 1-byte count followed by a
        /// 16-byte name field and a 4-byte access field for each user.
        /// </summary>
        private ReturnCodes GetCmdListUser()
        {
            // lst_user is cleared first and assigned only after every entry parses, so any failure
            // leaves it null.
            iPtc.lst_user = null;
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            strTx.cmd = 7;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            // Fewer than 3 fields means not even one name/access pair, so a count of 0 is also
            // refused.
            if (strRx.campos.Length < 3)
            { return ReturnCodes.ERR_FORMAT; }
            if (strRx.campos[0].tam != 1)
            { return ReturnCodes.ERR_FORMAT; }
            byte cant_user = strRx.campos[0].dato[0];
            // The field count must be 2 × users + 1; for example, 2 users need 5 fields: count,
            // name0, access0, name1, access1.
            if ((cant_user * 2) + 1 != strRx.campos.Length)
            { return ReturnCodes.ERR_FORMAT; }
            userList[] buff_usr = new userList[cant_user];
            for(int i = 0; i < cant_user; i++)
            {
                // n_user is the position in the reply, starting at 0.
                buff_usr[i].n_user = (byte)i;
                // User i's name is field 2i + 1 and its access is field 2i + 2.
                if(strRx.campos[(i * 2) + 1].tam != 16)
                { return ReturnCodes.ERR_FORMAT; }
                buff_usr[i].username = Convertion.Byte_to_String(
                    strRx.campos[(i * 2) + 1].dato, 0, 15);
                if (strRx.campos[(i * 2) + 2].tam != 4)
                { return ReturnCodes.ERR_FORMAT; }
                buff_usr[i].access = 0;
                if (!Convertion.Byte_to_UInt32_NO_Swap(strRx.campos[(i * 2) + 2].dato, 0,
                    ref buff_usr[i].access, devPtc.alignment))
                { return ReturnCodes.ERR_FORMAT; }
            }
            iPtc.lst_user = (userList[])buff_usr.Clone();
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Writes user nuser with CONFIG command 7. With onlyPassword it sends the index and a
        /// 12-byte password (tam_data 18). Otherwise it sends the index, a 16-byte name, a 12-byte
        /// password and a 4-byte access value (tam_data 42).
        /// </summary>
        private ReturnCodes SetCmdUser(byte nuser, bool onlyPassword, userTaldavo uinfo)
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            strTx.cmd = 7;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            if(onlyPassword)
            {
                // campos
                strTx.n_cmp = 2;
                strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
                strTx.campos[0].tam = 1;
                strTx.campos[0].dato = new byte[strTx.campos[0].tam];
                strTx.campos[0].dato[0] = nuser;
                strTx.campos[1].tam = 12;
                strTx.campos[1].dato = new byte[strTx.campos[1].tam];
                Convertion.String_to_Byte(uinfo.password, ref strTx.campos[1].dato, 0, 12);
            }
            else
            {
                // campos
                strTx.n_cmp = 4;
                strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
                strTx.campos[0].tam = 1;
                strTx.campos[0].dato = new byte[strTx.campos[0].tam];
                strTx.campos[0].dato[0] = nuser;
                strTx.campos[1].tam = 16;
                strTx.campos[1].dato = new byte[strTx.campos[1].tam];
                Convertion.String_to_Byte(uinfo.username, ref strTx.campos[1].dato, 0, 16);
                strTx.campos[2].tam = 12;
                strTx.campos[2].dato = new byte[strTx.campos[2].tam];
                Convertion.String_to_Byte(uinfo.password, ref strTx.campos[2].dato, 0, 12);
                strTx.campos[3].tam = 4;
                strTx.campos[3].dato = new byte[strTx.campos[3].tam];
                Convertion.UInt32_to_Byte(uinfo.access, ref strTx.campos[3].dato, 0,
                    devPtc.alignment);
            }
            ProtUpdTamData(ref strTx);
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            return ret;
        }

        /// <summary>
        /// Reads protocol, model, serial and firmware strings with CONNECTION command 3, plus
        /// nplaca when a fifth field exists. It then checks the model and version numbers against
        /// the supported-model tables.
        /// </summary>
        private ReturnCodes GetCmdIdentification()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONNECTION;
            strTx.cmd = 3;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length < 4)
            { return ReturnCodes.ERR_FORMAT; }
            // The strings are stored in iPtc.ident before any check, so they stay set even when
            // the result is ERR_INCOMPATIBLE.
            iPtc.ident.protocol = Convertion.Byte_to_String(strRx.campos[0].dato, 0, 29);
            iPtc.ident.model = Convertion.Byte_to_String(strRx.campos[1].dato, 0, 29);
            iPtc.ident.serie = Convertion.Byte_to_String(strRx.campos[2].dato, 0, 29);
            iPtc.ident.firmware = Convertion.Byte_to_String(strRx.campos[3].dato, 0, 29);
            if (strRx.campos.Length > 4)
            {
                iPtc.ident.nplaca = Convertion.Byte_to_String(strRx.campos[4].dato, 0, 29);
            }
            // comprueba formato
            try
            {
                // InvariantCulture makes "1.5" parse as 1.5 whatever the PC's locale is. A string
                // that isn't a number throws and is reported as ERR_FORMAT.
                iPtc.ident.n_protocol = Convert.ToSingle(iPtc.ident.protocol,
                    System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                iPtc.ident.n_firmware = Convert.ToSingle(iPtc.ident.firmware,
                    System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                // Only the first 7 table entries are searched. An exact model-name match must then
                // have protocol and firmware within the inclusive range [i][0]..[i][2], and an
                // unmatched model is incompatible.
                for (int i = 0; i < 7; i++)
                {
                    if (iPtc.ident.model == ptcDef.SUPPORT_MODELS_NAME[i])
                    {
                        if ((iPtc.ident.n_protocol < ptcDef.SUPPORT_MODELS_PROTOCOL[i][0])
                            || (iPtc.ident.n_protocol >
                                    ptcDef.SUPPORT_MODELS_PROTOCOL[i][2]))
                        { return ReturnCodes.ERR_INCOMPATIBLE; }
                        if ((iPtc.ident.n_firmware < ptcDef.SUPPORT_MODELS_FIRMWARE[i][0])
                            || (iPtc.ident.n_firmware >
                                    ptcDef.SUPPORT_MODELS_FIRMWARE[i][2]))
                        { return ReturnCodes.ERR_INCOMPATIBLE; }
                        return ReturnCodes.OK;
                    }
                }
                return ReturnCodes.ERR_INCOMPATIBLE;
            }
            catch
            { return ReturnCodes.ERR_FORMAT; }
        }

        /// <summary>
        /// Reads memory status with ACQUISITION command 5 into iPtc.memory. The reply has exactly 7
        /// fields: total and healthy size, the invalid-block count, the invalid-block list, first
        /// and last block, and available size.
        /// </summary>
        private ReturnCodes GetCmdMemoryStatus()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.ACQUISITION;
            strTx.cmd = 5;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
			ReturnCodes ret = ptcTxDialog(strTx);
			if (ret != ReturnCodes.OK) { return ret; }
			ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length != 7)
            { return ReturnCodes.ERR_FORMAT; }
            // graba datos
            Convertion.Byte_to_UInt32(strRx.campos[0].dato,
                0, ref iPtc.memory.tam_all, devPtc.alignment);
            Convertion.Byte_to_UInt32(strRx.campos[1].dato,
                0, ref iPtc.memory.tam_healthy, devPtc.alignment);
            ushort cant_block = 0;
            Convertion.Byte_to_UInt16(strRx.campos[2].dato,
                0, ref cant_block, devPtc.alignment);
            // invalid_blocks stays null when the count is 0.
            iPtc.memory.invalid_blocks = null;
            if (cant_block > 0)
            {
                iPtc.memory.invalid_blocks = new ushort[cant_block];
                int index = 0;
                for (int i = 0; i < cant_block; i++)
                {
                    // The list is read two bytes per block only while field 3 has data. For
                    // example, a count of 3 with a 4-byte field fills two entries and leaves the
                    // third at 0.
                    if ((index + 2) > strRx.campos[3].tam)
                    { break; }
                    Convertion.Byte_to_UInt16(strRx.campos[3].dato,
                        index, ref iPtc.memory.invalid_blocks[i], devPtc.alignment);
                    index += 2;
                }
            }
            Convertion.Byte_to_UInt16(strRx.campos[4].dato,
                0, ref iPtc.memory.init_block, devPtc.alignment);
            Convertion.Byte_to_UInt16(strRx.campos[5].dato,
                0, ref iPtc.memory.end_block, devPtc.alignment);
            Convertion.Byte_to_UInt32(strRx.campos[6].dato,
              0, ref iPtc.memory.tam_available, devPtc.alignment);
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Reads the general info block with CONFIG command 2, parses its single field with
        /// binfo.LoadInfo, and copies the resulting item list into bifo_adq.
        /// </summary>
        private ReturnCodes GetCmdBInfoGral()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            strTx.cmd = 2;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length != 1)
            { return ReturnCodes.ERR_FORMAT; }
			if (iPtc.binfo.LoadInfo(strRx.campos[0].dato, 0,
				strRx.campos[0].tam, devPtc.alignment, null) != ptcBInfo.ReturnCodes.OK)
			{ return ReturnCodes.ERR_FORMAT; }
			ptcBInfo.InfoItem[] item = null;
            iPtc.binfo.GetList(ref item);
			iPtc.bifo_adq.SetList(item);
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Sends the info block built by binfo.GenInfo with CONFIG command 2, split into one-field
        /// frames of at most data_cmp_tx_max bytes each.
        /// </summary>
        private ReturnCodes SetCmdBInfoGral()
        {
			strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            strTx.cmd = 2;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            // campos  
            strTx.n_cmp = 1;
            strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
			byte[] data = null;
			if (iPtc.binfo.GenInfo(ref data, devPtc.alignment) != ptcBInfo.ReturnCodes.OK)
			{ return ReturnCodes.ERR_PARAM; }
			// si no entra en una trama se debe mandar en fragmentos
			int len_total = data.Length;
			int index_data = 0;
			// The first frame is marked INIT and every later one CONTINUE. For example, 2500 bytes
			// with a 1000-byte limit go out as 1000 (INIT), 1000 (CONTINUE) and 500 (CONTINUE).
			strTx.flag_2 = ptcDef.FlagCodes.INIT;
			ReturnCodes ret;
			// Each chunk's reply must be OK before the next is sent. Empty data skips the loop and
			// returns OK without sending anything.
			while (len_total > 0)
			{
				// cantidad de parámetros de la trama
				strTx.n_msg++;
				if (len_total > devPtc.data_cmp_tx_max)
				{
					strTx.campos[0].tam =
						(ushort)devPtc.data_cmp_tx_max;
				}
				else
				{
					strTx.campos[0].tam = (ushort)len_total;
				}
				strTx.campos[0].dato = new byte[
					strTx.campos[0].tam];
				Buffer.BlockCopy(data, index_data, strTx.campos[0].dato, 0,
					strTx.campos[0].tam);
				ProtUpdTamData(ref strTx);
				ret = ptcTxDialog(strTx);
				if (ret != ReturnCodes.OK) { return ret; }
				ret = ptcRxDialog(ref strRx);
				if (ret != ReturnCodes.OK) { return ret; }
				// actualiza parámetros
				strTx.flag_2 = ptcDef.FlagCodes.CONTINUE;
				index_data += strTx.campos[0].tam;
				len_total -= strTx.campos[0].tam;
			}
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Reads the full configuration with CONFIG command 1. The single reply field ends with a
        /// 62-byte trailer: a 2-byte check value followed by a 60-byte name.
        /// </summary>
        private ReturnCodes GetCmdBConfig()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.CONFIG;
            strTx.cmd = 1;
			strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) { return ret; }
            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK) { return ret; }
            if (strRx.campos.Length != 1)
            { return ReturnCodes.ERR_FORMAT; }
            // resta cabecera
            ptcDef.HeaderFiles data_head = new ptcDef.HeaderFiles();
            // For a 562-byte field, the check value sits at offset 500 and the name at offsets 502
            // to 561.
            Convertion.Byte_to_UInt16_NO_Swap(strRx.campos[0].dato,
                    strRx.campos[0].tam - 62, ref data_head.crc, devPtc.alignment);
            data_head.name = Convertion.Byte_to_String(strRx.campos[0].dato,
                strRx.campos[0].tam - 60, 60);
            // The last 5 characters of the name are dropped; a name of 5 characters or fewer
            // becomes "Default". For example, "ABCDEFGH" becomes "ABC".
            if(data_head.name.Length > 5)
            {
                data_head.name = data_head.name.Substring(0, data_head.name.Length - 5);
            }
            else
            {
                data_head.name = "Default";
            }
            // Shrinking tam by 62 means LoadConfigFull only sees the configuration body without
            // the trailer.
            strRx.campos[0].tam -= 62;
            // se guardan vs actual
            data_head.model = iPtc.ident.model;
			data_head.firmware = iPtc.ident.firmware;
            if (!iPtc.bcfg_dev.LoadConfigFull(strRx.campos[0].dato, 0,
                strRx.campos[0].tam, devPtc.alignment,
				data_head))
			{ return ReturnCodes.ERR_FORMAT; }
            string nombre = iPtc.bconfig.name_config_full;
            return ReturnCodes.OK;
        }
    }
}
