/*
 * Moves configuration, graphics, signal-generator and clock data between the host and a connected
 * device, and loads firmware through a separate boot-level link. Most methods fill the shared
 * strTx frame, split the payload into chunks of at most devPtc.data_cmp_tx_max bytes, send each
 * chunk with ptcTxDialog and wait for its reply in the shared strRx through ptcRxDialog before
 * sending the next. The first chunk is flagged INIT, later chunks are flagged CONTINUE, and n_msg
 * rises by one per message. Read methods send one request and load the reply fields into objects
 * held by iPtc. GetInfoBios and SendFirmware build raw byte frames for devPtc.BootSendData and
 * BootReceivData. Progress goes out through sendProgressStatus, and each method overwrites strTx
 * and strRx, so one transfer's frame state is replaced by the next.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Gavaghan.Geodesy;
using static Taldavo.ptcDef;
using System.Windows.Forms;

using log4net;

namespace Taldavo
{
	public partial class ptcNG : IDisposable
	{

        #region ComConfiguracion

        /// <summary>
        /// Sends the structure built by iPtc.bconfig.GenConfig as a chain of WRITE/CONFIG/STRUCT
        /// messages, each carrying one field with the next slice of the buffer. Returns ERR_PARAM
        /// if generation fails, the first non-OK send or reply code, or OK once every slice has
        /// been answered. An empty buffer sends nothing and returns OK.
        /// </summary>
        ReturnCodes SetCmdBConfig()
		{

            strTx.dir = DirCodes.WRITE;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.STRUCT;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            strTx.n_cmp = 1;
            // The single field is reused for every chunk, and its size and data are replaced on
            // each pass.
            strTx.campos = new ProtocolField[strTx.n_cmp]; // campo de la base almacenado en RAM
            byte[] ram_bconfig = null;

            // GenConfig receives the stored model and firmware identity together with the link's
            // alignment, and fills ram_bconfig by reference.
            ptcBConfig.ConfigIdent cid = new ptcBConfig.ConfigIdent();
            cid.model = iPtc.ident.model;
            cid.firmware = iPtc.ident.firmware;
            if (iPtc.bconfig.GenConfig(ref ram_bconfig, devPtc.alignment, cid) != ptcBConfig.ReturnCodes.OK)
            {
                return ReturnCodes.ERR_PARAM;
            }
            int tam;
            tam = ram_bconfig.Length;
            int offset = 0;
            // Only the first chunk carries INIT. After its reply the flag is switched to CONTINUE
            // for every later chunk.
            strTx.flag_2 = FlagCodes.INIT;
            while (tam > 0)
            {
                strTx.n_msg++;

                // Example: a 2500-byte buffer with data_cmp_tx_max of 1024 goes out as 1024, 1024
                // and 452 bytes in three messages, with n_msg rising by one for each.
                if (tam > devPtc.data_cmp_tx_max)
                    strTx.campos[0].tam = (UInt16)devPtc.data_cmp_tx_max;
                else
                    strTx.campos[0].tam = (UInt16)tam;

                strTx.campos[0].dato = new byte[strTx.campos[0].tam];

                Buffer.BlockCopy(ram_bconfig, offset, strTx.campos[0].dato, 0, strTx.campos[0].tam);

                // Called on every chunk after the field is refilled and before ptcTxDialog sends
                // the frame.
                ProtUpdTamData(ref strTx);

                ReturnCodes ret1;
                ret1 = ptcTxDialog(strTx);
                if (ret1 != ReturnCodes.OK)
                    return ret1;

                // Each chunk waits for its reply before the next is sent. Any reply code other
                // than OK aborts the transfer and leaves the rest unsent.
                ret1 = ptcRxDialog(ref strRx);
                if (ret1 != ReturnCodes.OK)
                {
                    return ret1;
                }

                strTx.flag_2 = FlagCodes.CONTINUE;

                offset += strTx.campos[0].tam;
                tam -= strTx.campos[0].tam;
            }

            return ReturnCodes.OK;
        }
		#endregion

		#region InterfazSerie

		/// <summary>
		/// Asks the boot interface for its identity with a fixed three-byte frame. A reply whose
		/// first two bytes are 0x24 and 0x05 fills the firmware version and serial in iPtc.ident.
		/// Returns ERR_SEND, ERR_RECEIV or ERR_REJECT at whichever step fails.
		/// </summary>
		private ReturnCodes GetInfoBios()
        {
            //GetInfoBios
            byte[] tx = new byte[] { 0x24, 0x04, 0x00 };

            if (!devPtc.BootSendData(tx, tx.Length))
            {
                return ReturnCodes.ERR_SEND;
            }

            if (!devPtc.BootReceivData(out byte[] rx, out int rx_len))
            {
                return ReturnCodes.ERR_RECEIV;
            }

            if ((rx == null) || (rx.Length < 2))
            {
                return ReturnCodes.ERR_RECEIV;
            }

            if ((rx[0] != 0x24) || (rx[1] != 0x05))
            {
                return ReturnCodes.ERR_REJECT;
            }

            // The firmware text is the decimal values of bytes 2 and 3 joined by a dot, so bytes 3
            // and 10 give "3.10".
            iPtc.ident.firmware = rx[2].ToString() + "." + rx[3].ToString();

            UInt64 temp;
            // Bytes 4 to 11 are packed most significant first into a 64-bit value, each shift
            // making room for the next byte. For example, bytes 00 00 00 00 00 00 01 2A give
            // 0x12A.
            temp = rx[4]; temp <<= 8; temp += rx[5]; temp <<= 8; temp += rx[6];
            temp <<= 8; temp += rx[7]; temp <<= 8; //Llenas los espacios anteriores
            temp += rx[8]; temp <<= 8; temp += rx[9]; temp <<= 8; temp += rx[10]; temp <<= 8; temp += rx[11];
            // Formatted as uppercase hex with no leading zeros, so the example value becomes
            // "12A".
            iPtc.ident.serie = temp.ToString("X");

            return ReturnCodes.OK;
        }

        /// <summary>
        /// Loads a firmware file through the boot link in three stages: an opening frame with
        /// identification and image length, a run of addressed and checksummed data packets, and a
        /// closing frame with the packet count and CRC. Each stage must be answered before the next
        /// begins. A missing file gives ERR_PARAM, and any failed send, receive or reply stops the
        /// transfer with the matching code.
        /// </summary>
        ReturnCodes SendFirmware(String fname)
        {

            FileInfo fi = new FileInfo(fname);

            if (fi.Exists == false)
            {
                return ReturnCodes.ERR_PARAM;
            }

            // The first 16 bytes of the file are read as an identification header and the rest as
            // the image. Only header bytes 1 and 2 are sent, in the opening frame, next to the
            // image length.
            BinaryReader br = new BinaryReader(fi.OpenRead());
             uint tam_firm;
            tam_firm = (UInt32)br.BaseStream.Length;

            byte[] id_firm = new byte[16]; br.Read(id_firm, 0, id_firm.Length);
            byte[] firm = new byte[tam_firm - id_firm.Length]; br.Read(firm, 0, firm.Length);
            br.Close();
            // BitConverter writes the length in the machine's byte order.
            byte[] bytes_test = BitConverter.GetBytes((Int32)firm.Length);

            byte[] tx = new byte[] { 0x24, 0x01, id_firm[1], id_firm[2], bytes_test[0], bytes_test[1], bytes_test[2], bytes_test[3] };

            if (!devPtc.BootSendData(tx, tx.Length))
            {
                return ReturnCodes.ERR_SEND;
            }

            if (!devPtc.BootReceivData(out byte[] rx, out int rx_len))
            {
                return ReturnCodes.ERR_RECEIV;
            }

            if ((rx == null) || (rx.Length < 2))
            {
                return ReturnCodes.ERR_RECEIV;
            }

            // The opening frame must be answered with 0x24 then 0x00 before any image data is
            // sent.
            if ((rx[0] != 0x24) || (rx[1] != 0x00))
            {
                return ReturnCodes.ERR_REJECT;
            }

            // 0xFFFFFFFF marks the first data packet, which carries 64 bytes. After it is
            // answered, dir_mem switches to a start address chosen by model and boot version, and
            // each later packet advances the address by its own length.
            UInt32 dir_mem;
            dir_mem = 0xFFFFFFFF;
            int tam = firm.Length;
            // Packets after the first carry up to 16 KiB. For example, a 40,000-byte image goes
            // out as 64, 16384, 16384 and 7168 bytes.
            int tam_cmp = 16 * 1024;
            int n_msg = 0;
            int cont = 0;
            while (cont < tam)
            {
                int tam_paq;
                tam_paq = tam - cont;

                if (dir_mem == 0xFFFFFFFF)
                {
                    tam_paq = 64;
                }
                else
                {
                    if (tam_paq > tam_cmp)
                        tam_paq = tam_cmp;
                }

                byte[] bytes_dir_mem = BitConverter.GetBytes((UInt32)dir_mem);
                byte[] bytes_tam_paq = BitConverter.GetBytes((UInt16)tam_paq);

                // Frame layout is two header bytes, four address bytes, two length bytes, the
                // payload, then three check bytes, so a 64-byte packet makes a 75-byte frame.
                tx = new byte[11 + tam_paq];

                tx[0] = 0x24;
                tx[1] = 0x02;

                tx[2] = bytes_dir_mem[0];
                tx[3] = bytes_dir_mem[1];
                tx[4] = bytes_dir_mem[2];
                tx[5] = bytes_dir_mem[3];

                tx[6] = bytes_tam_paq[0];
                tx[7] = bytes_tam_paq[1];

                // CS1 is the XOR and CS2 the 16-bit wrapping sum of every byte from the address
                // through the end of the payload. Header bytes 0 and 1 are left out of both.
                byte CS1 = 0x00;
                UInt16 CS2 = 0x0000;

                for (int i = 0; i < 6; i++)
                {
                    byte dato = tx[2 + i];
                    CS1 ^= dato;
                    CS2 += dato;
                }

                // cont advances here, so it counts image bytes already placed in frames and drives
                // both the loop end and the progress value.
                for (int i = 0; i < tam_paq; i++)
                {
                    byte d;

                    d = firm[cont++];

                    tx[8 + i] = d;
                    CS1 ^= d;
                    CS2 += d;
                }

                byte[] bytes_CS2 = BitConverter.GetBytes(CS2);
                tx[tx.Length - 3] = CS1;
                tx[tx.Length - 2] = bytes_CS2[0];
                tx[tx.Length - 1] = bytes_CS2[1];

                if (!devPtc.BootSendData(tx, tx.Length))
                {
                    return ReturnCodes.ERR_SEND;
                }

                if (!devPtc.BootReceivData(out rx, out rx_len))
                {
                    return ReturnCodes.ERR_RECEIV;
                }

                if ((rx == null) || (rx.Length < 2))
                {
                    return ReturnCodes.ERR_RECEIV;
                }

                // For data packets only the second reply byte is checked.
                if (rx[1] != 0x00)
                {
                    return ReturnCodes.ERR_REJECT;
                }

                // The address is updated only after the packet is answered. Following the first
                // packet, ADZ and boot versions "V3" and "V4" continue at 0x08020000 and all
                // others at 0x08008000.
                if (dir_mem == 0xFFFFFFFF)
                {
					if(_model == ptcDevice.DevCodes.ADZ){
						dir_mem = 0x08020000;
					}else if ((bios_version == "V3") || (bios_version == "V4"))
                    {
                        dir_mem = 0x08020000;
                    }
                    else
                    {
                        dir_mem = 0x08008000;
                    }
                }
                else
                {
                    dir_mem += (UInt32)tam_paq;
                }

                n_msg++;
                int p = 0;

                // Progress is the share of image bytes framed so far. For example, 20,544 of
                // 40,000 gives 51.
                p = (100 * cont) / tam;

                if (p > 100)
                    p = 100;

                sendProgressStatus(CmdCodes.PTC_UPGRADE_PROGRESS, p, "");
            } // Fin del while

            // The closing frame carries the number of data packets and Utils.CRC_Calculate over
            // the whole image, both in machine byte order.
            byte[] bytes_numpaq = BitConverter.GetBytes((UInt16)(n_msg));
            byte[] bytes_crc32 = BitConverter.GetBytes(Utils.CRC_Calculate(firm));

            tx = new byte[] { 0x24, 0x03, bytes_numpaq[0], bytes_numpaq[1], bytes_crc32[0], bytes_crc32[1], bytes_crc32[2], bytes_crc32[3] };

            if (!devPtc.BootSendData(tx, tx.Length))
            {
                return ReturnCodes.ERR_SEND;
            }
            // Up to 50 receive attempts are made, stopping at the first that succeeds. The reply
            // is then checked for 0x24 then 0x00.
            for (int intentos = 0; intentos < 50; intentos++)
            {
                if (!devPtc.BootReceivData(out rx, out rx_len))
                {
                }
                else
                {
                    break;
                }
            }
            if ((rx == null) || (rx.Length < 2))
            {
                return ReturnCodes.ERR_RECEIV;
            }

            if ((rx[0] != 0x24) || (rx[1] != 0x00))
            {
                return ReturnCodes.ERR_REJECT;
            }

            // Progress reaches 100 only after the closing frame is accepted.
            sendProgressStatus(CmdCodes.PTC_UPGRADE_PROGRESS, 100, "");

            return ReturnCodes.OK;
        }
        #endregion

        #region Comconfiguration
        /// <summary>
        /// Streams a file's raw bytes as GRAPHICS messages, then sends an empty closing message
        /// flagged I_ERR and returns that message's reply code. A missing file gives ERR_PARAM.
        /// </summary>
        ReturnCodes SetCmdGraphicsData(String fname)
        {
            strTx.dir = DirCodes.WRITE;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.GRAPHICS;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            strTx.n_cmp = 1;
            strTx.campos = new ProtocolField[strTx.n_cmp]; // campo de la base almacenado en RAM
            byte[] ram_bconfig = null;
           
            FileInfo fi = new FileInfo(fname);

            if (fi.Exists == false)
            {
                return ReturnCodes.ERR_PARAM;
            }

            BinaryReader br = new BinaryReader(fi.OpenRead());
            uint tam_file;
            tam_file = (UInt32)br.BaseStream.Length;

            // The whole file is read into memory. An empty file skips the chunk loop and goes
            // straight to the closing message.
            ram_bconfig = new byte[tam_file];
            br.Read(ram_bconfig, 0, (Int32)tam_file);
            br.Close();


            int tam;
            tam = ram_bconfig.Length;
            int offset = 0;
            strTx.flag_2 = FlagCodes.INIT;
            while (tam > 0)
            {
                strTx.n_msg++;

                if (tam > devPtc.data_cmp_tx_max)
                    strTx.campos[0].tam = (UInt16)devPtc.data_cmp_tx_max;
                else
                    strTx.campos[0].tam = (UInt16)tam;

                strTx.campos[0].dato = new byte[strTx.campos[0].tam];

                Buffer.BlockCopy(ram_bconfig, offset, strTx.campos[0].dato, 0, strTx.campos[0].tam);

                ProtUpdTamData(ref strTx);

                ReturnCodes ret1;
                ret1 = ptcTxDialog(strTx);
                if (ret1 != ReturnCodes.OK)
                    return ret1;
                
                // A 100 ms pause comes before each reply read. A reply of ERR_FORMAT is accepted
                // like OK and the transfer continues, while any other failure stops it.
                System.Threading.Thread.Sleep(100);
                ret1 = ptcRxDialog(ref strRx);
                if (ret1 != ReturnCodes.OK && ret1 != ReturnCodes.ERR_FORMAT)
                {
                    //Si la lectura es OK o ERROR de formato, continuamos..
                    return ret1;
                }
                strTx.flag_2 = FlagCodes.CONTINUE;

                offset += strTx.campos[0].tam;
                tam -= strTx.campos[0].tam;
                // Progress is bytes sent over file size. For example, 2048 of 5000 gives 40.
                int p = (100 * offset) / (int)tam_file;
                if (p > 100)
                    p = 100;

                sendProgressStatus(CmdCodes.PTC_GRAPHICS_PROGRESS, p, "");

            }
            // The closing message gets its own message number, the I_ERR flag and a zero-length
            // field. A send failure is returned at once. Otherwise progress is set to 100 and the
            // reply code is returned, whatever it is.
            strTx.n_msg++;
            strTx.flag_2 = FlagCodes.I_ERR;
            strTx.campos[0].tam = 0;
            strTx.campos[0].dato = new byte[0];


            ProtUpdTamData(ref strTx);

            ReturnCodes ret;
            ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK)
                return ret;
            ret = ptcRxDialog(ref strRx);
            sendProgressStatus(CmdCodes.PTC_GRAPHICS_PROGRESS, 100, "");

            return ret;
        }

        /// <summary>
        /// Sends a converted bitmap for a logo slot. Field 0 carries the logo byte in every message
        /// and field 1 carries the next slice of image data. With an empty fname no image is read
        /// and only the closing I_ERR message goes out. encrypted makes the file's bytes pass
        /// through Utils.AES_Decrypt before conversion.
        /// </summary>
        ReturnCodes SetCmdGraphicsRsvData(byte logo, String fname, Boolean encrypted = false)
        {
            strTx.dir = DirCodes.WRITE;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.GRAPHICS_RSV;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.tam_data = 0;
            strTx.n_cmp = 2;
            strTx.campos = new ProtocolField[strTx.n_cmp]; // campo de la base almacenado en RAM
            byte[] ram_bconfig = new byte[0];

            int tam = 0;
            int size_graphic = 0;

            if (fname != "")
            {
                FileInfo fi = new FileInfo(fname);

                if (fi.Exists == false)
                {
                    return ReturnCodes.ERR_PARAM;
                }

                
                

                if (encrypted == true) //Significa que fname es un archivo rutb cifrado
                {
                    //Chequeamos que el archivo esté bien cargado y luego cargamos el archivo, descifrándolo con AES y luego obtenemos la imagen en rutmcu
                    byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                    BinaryReader br = new BinaryReader(fi.OpenRead());
                    byte[] data = new byte[br.BaseStream.Length];
                    br.Read(data, 0, data.Length);
                    br.Close();

                    // Both paths convert through Utils.getBitmapColor, with a flag set when the
                    // model is ADZ. A null result gives ERR_INVALID_FILE.
                    ram_bconfig = Utils.getBitmapColor(Utils.AES_Decrypt(data, key, iv), _model == ptcDevice.DevCodes.ADZ);
                }
                else
                    ram_bconfig = Utils.getBitmapColor(fname, _model == ptcDevice.DevCodes.ADZ);

                if (ram_bconfig == null)
                {
                    return ReturnCodes.ERR_INVALID_FILE;
                }

                size_graphic = ram_bconfig.Length;

                // The converted data must have an exact length, 57800 bytes for ADZ and 1152000
                // for other models. Any other length is rejected before anything is sent.
                if (_model == ptcDevice.DevCodes.ADZ) {
                    if (size_graphic != 57800) {
                        return ReturnCodes.ERR_INVALID_FILE;
                    }
                } else {
                    if (size_graphic != 1152000)
                    {
                        return ReturnCodes.ERR_INVALID_FILE;
                    }
                }
                

                tam = size_graphic;


            }

            
            

            int offset = 0;
            strTx.flag_2 = FlagCodes.INIT;

            // The logo field is set once and stays in every chunk and in the closing message.
            strTx.campos[0].dato = new byte[] { logo };
            strTx.campos[0].tam = 1;

            while (tam > 0)
            {
                strTx.n_msg++;

                if (tam > devPtc.data_cmp_tx_max)
                    strTx.campos[1].tam = (UInt16)devPtc.data_cmp_tx_max;
                else
                    strTx.campos[1].tam = (UInt16)tam;

                strTx.campos[1].dato = new byte[strTx.campos[1].tam];

                Buffer.BlockCopy(ram_bconfig, offset, strTx.campos[1].dato, 0, strTx.campos[1].tam);

                ProtUpdTamData(ref strTx);

                ReturnCodes ret1;
                ret1 = ptcTxDialog(strTx);
                if (ret1 != ReturnCodes.OK)
                    return ret1;

                System.Threading.Thread.Sleep(100);
                ret1 = ptcRxDialog(ref strRx);
                if (ret1 != ReturnCodes.OK && ret1 != ReturnCodes.ERR_FORMAT)
                {
                    //Si la lectura es OK o ERROR de formato, continuamos..
                    return ret1;
                }
                strTx.flag_2 = FlagCodes.CONTINUE;

                offset += strTx.campos[1].tam;
                tam -= strTx.campos[1].tam;
                int p = 100;

                if (size_graphic > 0)
                {
                    // For example, an ADZ image of 57800 bytes shows 1 after the first 1024 bytes
                    // are sent.
                    p = (100 * offset) / size_graphic;

                    if (p > 100)
                        p = 100;
                }
                

                sendProgressStatus(CmdCodes.PTC_GRAPHICS_PROGRESS, p, "");
            }
            // As in SetCmdGraphicsData, a closing message with an empty field 1 ends the transfer,
            // and its reply code is returned.
            strTx.n_msg++;
            strTx.flag_2 = FlagCodes.I_ERR;
            strTx.campos[1].tam = 0;
            strTx.campos[1].dato = new byte[0];


            ProtUpdTamData(ref strTx);

            ReturnCodes ret;
            ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK)
                return ret;
            ret = ptcRxDialog(ref strRx);
            sendProgressStatus(CmdCodes.PTC_GRAPHICS_PROGRESS, 100, "");

            return ret;
        }
        #endregion

        #region ConfigMultiGenerador

        /// <summary>
        /// Serialises iPtc.gsignal with SaveConfig and sends it as GEN_SIGNAL chunks using the same
        /// INIT/CONTINUE scheme, stopping at the first failed send or reply. No closing message
        /// follows the last chunk.
        /// </summary>
        ReturnCodes SetCmdGenSignal()
        {
            strTx.dir = DirCodes.WRITE;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.GEN_SIGNAL;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            strTx.n_cmp = 1;
            strTx.campos = new ProtocolField[strTx.n_cmp]; // campo de la base almacenado en RAM
            byte[] ram_gsignal = null;

            iPtc.gsignal.SaveConfig(ref ram_gsignal, devPtc.alignment);

            int tam;
            tam = ram_gsignal.Length;
            int offset = 0;
            strTx.flag_2 = FlagCodes.INIT;
            while (tam > 0)
            {
                strTx.n_msg++;

                if (tam > devPtc.data_cmp_tx_max)
                    strTx.campos[0].tam = (UInt16)devPtc.data_cmp_tx_max;
                else
                    strTx.campos[0].tam = (UInt16)tam;

                strTx.campos[0].dato = new byte[strTx.campos[0].tam];

                Buffer.BlockCopy(ram_gsignal, offset, strTx.campos[0].dato, 0, strTx.campos[0].tam);

                ProtUpdTamData(ref strTx);

                ReturnCodes ret1;
                ret1 = ptcTxDialog(strTx);
                if (ret1 != ReturnCodes.OK)
                    return ret1;

                ret1 = ptcRxDialog(ref strRx);
                if (ret1 != ReturnCodes.OK)
                {
                    return ret1;
                }

                strTx.flag_2 = FlagCodes.CONTINUE;
                offset += strTx.campos[0].tam;
                tam -= strTx.campos[0].tam;

            }

            return ReturnCodes.OK;
        }

        /// <summary>
        /// Sends one READ request with no fields and expects a reply with exactly one field. That
        /// field is loaded into iPtc.gsig_dev, not into the gsignal object that the write side
        /// sends from. A wrong field count or a failed load gives ERR_FORMAT.
        /// </summary>
        ReturnCodes GetCmdGenSignal()
        {
            // n_msg is raised before the request is built, so each read uses a new message number.
            strTx.n_msg++;
            strTx.dir = DirCodes.READ;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.GEN_SIGNAL;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;

            ReturnCodes ret;

            ret = ptcTxDialog(strTx);

            if (ret != ReturnCodes.OK)
                return ret;

            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK)
            {
                return ret;
            }
            if (strRx.campos.Length != 1)
                return ReturnCodes.ERR_FORMAT;

            if (iPtc.gsig_dev.LoadConfig(strRx.campos[0].dato, strRx.campos[0].tam, devPtc.alignment) == false)
                return ReturnCodes.ERR_FORMAT;

            return ReturnCodes.OK;
        }

        /// <summary>
        /// Sends the configuration block serialised by iPtc.mgen.SaveConfig as CONFIG_MULTIGEN
        /// chunks, with one reply awaited per chunk and no closing message.
        /// </summary>
        ReturnCodes SetCmdConfigMultiGen()
        {
            strTx.dir = DirCodes.WRITE;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.CONFIG_MULTIGEN;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            strTx.n_cmp = 1;
            strTx.campos = new ProtocolField[strTx.n_cmp]; // campo de la base almacenado en RAM
            byte[] ram_multiGen = null;

            iPtc.mgen.SaveConfig(ref ram_multiGen, devPtc.alignment);

            int tam;
            tam = ram_multiGen.Length;
            int offset = 0;
            strTx.flag_2 = FlagCodes.INIT;
            while (tam > 0)
            {
                strTx.n_msg++;

                if (tam > devPtc.data_cmp_tx_max)
                    strTx.campos[0].tam = (UInt16)devPtc.data_cmp_tx_max;
                else
                    strTx.campos[0].tam = (UInt16)tam;

                strTx.campos[0].dato = new byte[strTx.campos[0].tam];

                Buffer.BlockCopy(ram_multiGen, offset, strTx.campos[0].dato, 0, strTx.campos[0].tam);

                ProtUpdTamData(ref strTx);

                ReturnCodes ret1;
                ret1 = ptcTxDialog(strTx);
                if (ret1 != ReturnCodes.OK)
                    return ret1;

                ret1 = ptcRxDialog(ref strRx);
                if (ret1 != ReturnCodes.OK)
                {
                    return ret1;
                }

                strTx.flag_2 = FlagCodes.CONTINUE;
                offset += strTx.campos[0].tam;
                tam -= strTx.campos[0].tam;

            }

            return ReturnCodes.OK;
        }

        /// <summary>
        /// Reads the multigenerator configuration in one reply and loads it into iPtc.mgen_dev. A
        /// reply with other than one field, or a failed load, gives ERR_FORMAT.
        /// </summary>
        ReturnCodes GetCmdConfigMultiGen()
        {
            strTx.n_msg++;
            strTx.dir = DirCodes.READ;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.CONFIG_MULTIGEN;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;

            ReturnCodes ret;

            ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK)
                return ret;

            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK)
            {
                return ret;
            }
            if (strRx.campos.Length != 1)
                return ReturnCodes.ERR_FORMAT;
            if (iPtc.mgen_dev.LoadConfig(strRx.campos[0].dato, strRx.campos[0].tam, devPtc.alignment) == false)
                return ReturnCodes.ERR_FORMAT;


            return ReturnCodes.OK;
        }
        
        /// <summary>
        /// Sends the signal data serialised by iPtc.mgen.SaveData as MULTIGEN_SIG chunks, reporting
        /// upload progress and honouring cancellation between chunks.
        /// </summary>
        ReturnCodes SetCmdDataMultiGen()
        {
            strTx.dir = DirCodes.WRITE;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.MULTIGEN_SIG;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            strTx.n_cmp = 1;
            strTx.campos = new ProtocolField[strTx.n_cmp]; // campo de la base almacenado en RAM
            byte[] ram_multiGen = null;

            iPtc.mgen.SaveData(ref ram_multiGen, devPtc.alignment);

            int tam;
            tam = ram_multiGen.Length;
            int offset = 0;

            int tam_1 = tam;

            strTx.flag_2 = FlagCodes.INIT;
            while (tam > 0)
            {
                // Progress is reported before each chunk, so it shows bytes already answered. It
                // is 0 before the first chunk, and 50 before the third chunk of a 4096-byte buffer
                // sent in 1024-byte slices.
                int p = (offset * 100) / tam_1;
                if (p > 100) { 
                    p = 100;
                }
                sendProgressStatus(CmdCodes.PTC_UPLOAD_PROGRESS, p, "");
                strTx.n_msg++;

                if (tam > devPtc.data_cmp_tx_max)
                    strTx.campos[0].tam = (UInt16)devPtc.data_cmp_tx_max;
                else
                    strTx.campos[0].tam = (UInt16)tam;

                strTx.campos[0].dato = new byte[strTx.campos[0].tam];

                Buffer.BlockCopy(ram_multiGen, offset, strTx.campos[0].dato, 0, strTx.campos[0].tam);

                ProtUpdTamData(ref strTx);

                ReturnCodes ret1;
                ret1 = ptcTxDialog(strTx);
                if (ret1 != ReturnCodes.OK)
                    return ret1;

                ret1 = ptcRxDialog(ref strRx);
                if (ret1 != ReturnCodes.OK)
                {
                    return ret1;
                }

                strTx.flag_2 = FlagCodes.CONTINUE;
                offset += strTx.campos[0].tam;
                tam -= strTx.campos[0].tam;
                
                // _cancel_down_up is checked only after a chunk has been answered. It is cleared
                // before ERR_CANCEL is returned, so the next transfer does not start cancelled.
                if (_cancel_down_up)
                {
                    _cancel_down_up = false;
                    return ReturnCodes.ERR_CANCEL;
                }

            }
            sendProgressStatus(CmdCodes.PTC_UPLOAD_PROGRESS, 100, "");

            return ReturnCodes.OK;
        }

        /// <summary>
        /// Downloads multigenerator signal data over as many replies as the device sends. Each
        /// reply's field is appended to a buffer sized from the first reply, and the result is
        /// loaded into iPtc.mgen_dev. Cancellation is honoured before each request.
        /// </summary>
        ReturnCodes GetCmdDataMultiGen()
        {
            strTx.n_msg++;
            strTx.dir = DirCodes.READ;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.MULTIGEN_SIG;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;

            // tam starts at 100, which keeps the progress division valid before the real size is
            // known. With offset 0 the first pass reports 0.
            int tam=100;
            int offset = 0;
            int p = 0;
            byte[] ram_multiGen=null;
            try
            {
                strTx.flag_2 = FlagCodes.NONE;
                ReturnCodes ret = ReturnCodes.OK;
                while (true)
                {
                    // After OK_NO_ANSWER no new request is sent and the loop reads again, which
                    // also skips the cancel check. After OK, the cancel flag is tested and the
                    // next request is sent.
                    if (ret != ReturnCodes.OK_NO_ANSWER)
                    {
                        if (_cancel_down_up)
                        {
                            _cancel_down_up = false;
                            return ReturnCodes.ERR_CANCEL;
                        }
                        ret = ptcTxDialog(strTx);
                        if (ret != ReturnCodes.OK)
                            return ret;
                    }

                    p = (offset * 100) / tam;
                    if (p > 100)
                        p = 100;
                    
                    sendProgressStatus(CmdCodes.PTC_DOWNLOAD_PROGRESS, p, "");
                    ret = ptcRxDialog(ref strRx);

                    if (ret == ReturnCodes.OK || ret == ReturnCodes.OK_NO_ANSWER)
                    {
                        // The total size is taken from the first reply's data through
                        // mgen.GetTamData, and the buffer is resized to it before any copy.
                        if (offset == 0)
                        {
                            UInt32 p1 = 0;
                            tam = (int)iPtc.mgen.GetTamData(strRx.campos[0].dato, ref p1, devPtc.alignment);
                            Array.Resize(ref ram_multiGen, tam); // ajustar el tamaño de lectura
                        }

                        // Each reply is appended at offset. If the replies total more than the
                        // size read from the first one, Array.Copy throws and the catch turns this
                        // into ERR_UNK.
                        Array.Copy(strRx.campos[0].dato, 0, ram_multiGen, offset, strRx.campos[0].tam);
                        offset += strRx.campos[0].tam;

                        // Until a reply carries I_ERR, the next request is flagged CONTINUE with a
                        // new message number. The I_ERR reply ends the loop after its data is
                        // stored.
                        if (strRx.flag_2 != FlagCodes.I_ERR)
                        {
                            strTx.flag_2 = FlagCodes.CONTINUE;
                            strTx.n_msg++;
                        }

                        if (strRx.flag_2 == FlagCodes.I_ERR)
                        {
                            break;
                        }
                    }
                    else
                    {
                        return ret;
                    }
                }
                sendProgressStatus(CmdCodes.PTC_DOWNLOAD_PROGRESS, 100, "");

                if (iPtc.mgen_dev.LoadData(ram_multiGen, tam, devPtc.alignment) == false)
                    return ReturnCodes.ERR_FORMAT;

                return ReturnCodes.OK;
            }
            catch(Exception ex)
            {
                // Any exception is logged, kept in _exception and reported as ERR_UNK.
                log.Error(ex);
                _exception = ex;
                return ReturnCodes.ERR_UNK;
            }
        }
        #endregion

        #region ComunicacionConProtector

        /// <summary>
        /// Reads the device clock with a single READ request. Exactly one reply field is expected,
        /// and Convertion.Byte_to_FH converts it from offset 0 into iPtc.rtc. A wrong field count
        /// or a failed conversion gives ERR_FORMAT.
        /// </summary>
        ReturnCodes GetCmdRTC()
        {
            strTx.n_msg++;
            strTx.dir = DirCodes.READ;
            strTx.g_cmd = GroupCmdCodes.CONFIG;
            strTx.cmd = (byte)CmdCnfCodes.RTC;
            strTx.flag_1 = FlagCodes.NONE;
            strTx.flag_2 = FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;

            ReturnCodes ret;

            ret = ptcTxDialog(strTx);

            if (ret != ReturnCodes.OK)
                return ret;

            ret = ptcRxDialog(ref strRx);
            if (ret != ReturnCodes.OK)
            {
                return ret;
            }

            if (strRx.campos.Length != 1)
                return ReturnCodes.ERR_FORMAT;
            
            if (Convertion.Byte_to_FH(strRx.campos[0].dato, 0, ref iPtc.rtc, devPtc.alignment) == false)
                return ReturnCodes.ERR_FORMAT;

            return ReturnCodes.OK;
        }

        /// <summary>
        /// Sends a membership value as one field and returns the reply code. Other strings are
        /// parsed as hex pairs, so "0A1B" gives bytes 0x0A and 0x1B, and an odd final character is
        /// dropped by the integer halving. Any exception, including bad hex or one raised during
        /// sending or receiving, returns ERR_PARAM.
        /// </summary>
        ReturnCodes SetCmdMembership(String membership){
          strTx.n_msg++;
          strTx.dir = DirCodes.WRITE;
          strTx.g_cmd = GroupCmdCodes.CONFIG;
          strTx.cmd = (byte)CmdCnfCodes.MEMBERSHIP;
          strTx.flag_1 = FlagCodes.NONE;
          strTx.flag_2 = FlagCodes.NONE;
          strTx.n_cmp = 0;
          strTx.tam_data = 0;
          strTx.n_cmp = 1;
          strTx.campos = new ProtocolField[strTx.n_cmp];

          try{
            // This one all-zero 32-character input is handled apart from the hex parsing. It is
            // copied with Convertion.String_to_Byte into a 32-byte field, and the last byte is
            // then set to 48.
            if(membership=="00000000000000000000000000000000"){//workaround for a protector's membership = 0
              strTx.campos[0].tam = 32;
              strTx.campos[0].dato = new byte[strTx.campos[0].tam];
              Convertion.String_to_Byte(membership, ref strTx.campos[0].dato, 0, 32);
              strTx.campos[0].dato[31]=48;
            }else{
              strTx.campos[0].tam = (UInt16) (membership.Length/2);
              strTx.campos[0].dato = new byte[strTx.campos[0].tam];
              for(int i=0;i<strTx.campos[0].tam;i++){
                strTx.campos[0].dato[i]=Convert.ToByte(membership.Substring(i*2,2),16);
              }
            }

            ProtUpdTamData(ref strTx);


            ReturnCodes ret1;
            ret1 = ptcTxDialog(strTx);
            if(ret1 != ReturnCodes.OK){
                return ret1;
            }
            return ptcRxDialog(ref strRx);
          }catch(Exception){
            return ReturnCodes.ERR_PARAM;
          }

        }

        /// <summary>
        /// Sets the device clock in one of two forms. With a null or empty encRTC, dtime is encoded
        /// into 7 bytes by Convertion.FH_to_Byte with the link's alignment. Otherwise the first 32
        /// characters of encRTC are parsed as 16 hex bytes, so "00112233…" gives 0x00, 0x11, 0x22,
        /// 0x33 and so on. A shorter or non-hex string makes Substring or ToByte throw, which
        /// returns ERR_PARAM. On success the reply code is returned.
        /// </summary>
        ReturnCodes SetCmdRTC(DateTime dtime, String encRTC)
        {
          strTx.n_msg++;
          strTx.dir = DirCodes.WRITE;
          strTx.g_cmd = GroupCmdCodes.CONFIG;
          strTx.cmd = (byte)CmdCnfCodes.RTC;
          strTx.flag_1 = FlagCodes.NONE;
          strTx.flag_2 = FlagCodes.NONE;
          strTx.n_cmp = 0;
          strTx.tam_data = 0;
          strTx.n_cmp = 1;
          strTx.campos = new ProtocolField[strTx.n_cmp];

          try{
            if(string.IsNullOrEmpty(encRTC)){
              strTx.campos[0].tam = 7;
              strTx.campos[0].dato = new byte[strTx.campos[0].tam];
              Convertion.FH_to_Byte(dtime, ref strTx.campos[0].dato, 0, devPtc.alignment);

            }else{
              strTx.campos[0].tam = 16;
              strTx.campos[0].dato = new byte[strTx.campos[0].tam];
              for(int i=0;i<16;i++){ //16 is the fixed RTC length
                strTx.campos[0].dato[i]=Convert.ToByte(encRTC.Substring(i*2,2),16);
              }
            }

            ProtUpdTamData(ref strTx);


            ReturnCodes ret1;
            ret1 = ptcTxDialog(strTx);
            if(ret1 != ReturnCodes.OK){
                return ret1;
            }
            return ptcRxDialog(ref strRx);

          }catch(Exception){
            return ReturnCodes.ERR_PARAM;
          }
        }

        #endregion
    }
}
