using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace Taldavo
{
    public partial class ptcNG : IDisposable
    {
        /// <summary>
        /// Returns the first pending exception found in a fixed order: this object's own
        /// _exception, then devPtc, then iPtc.bconfig, iPtc.bcfg_dev and iPtc.binfo. With clear
        /// set, only the source that supplied the result is cleared, so repeated calls with clear
        /// drain the sources one at a time. A null result means none of them holds an exception.
        /// </summary>
        public System.Exception GetException(bool clear)
        {
            Exception exc = null;
            if (_exception != null)
            {
                exc = _exception;
                if (clear) _exception = null;
            }
            else if (devPtc.dev_exception != null)
            {
                exc = devPtc.dev_exception;
                if (clear) devPtc.ClearException();
            }
            else if (iPtc.bconfig.exception != null)
            {
                exc = iPtc.bconfig.exception;
                if (clear) iPtc.bconfig.ClearException();
            }
            else if (iPtc.bcfg_dev.exception != null)
            {
                exc = iPtc.bcfg_dev.exception;
                if (clear) iPtc.bcfg_dev.ClearException();
            }
            else if (iPtc.binfo.exception != null)
            {
                exc = iPtc.binfo.exception;
                if (clear) iPtc.binfo.ClearException();
            }
            return exc;
        }
        public DateTime dev_rtc { get { return iPtc.rtc; } }
        /// <summary>
        /// The format has no culture argument, so the "/" and ":" in it are replaced by the current
        /// culture's date and time separators rather than appearing literally.
        /// </summary>
        public string dev_rtc_str { get { return dev_rtc.ToString("yyyy/MM/dd HH:mm:ss"); } }
        /// <summary>
        /// Maps iPtc.status to its text by finding its index in STATUS_CODES and reading the same
        /// index of STATUS_CODES_STR. Both tables must stay in the same order, and the text table
        /// must be at least as long as the code table.
        /// </summary>
        public string dev_status
        {
            get
            {
                for (int i = 0; i < ptcDef.STATUS_CODES.Length; i++)
                {
                    if (iPtc.status == ptcDef.STATUS_CODES[i])
                    {
                        return ptcDef.STATUS_CODES_STR[i];
                    }
                }
                // A status that is not in the table falls back to the text at index 0.
                return ptcDef.STATUS_CODES_STR[0];
            }
        }
        public ptcDef.StatusCodes dev_status_code { get { return iPtc.status; } }
        /// <summary>
        /// Uses the same parallel-table lookup as dev_status, over MODE_CODES and MODE_CODES_STR,
        /// with index 0 as the fallback text for an unknown mode.
        /// </summary>
        public string dev_mode
        {
            get
            {
                for (int i = 0; i < ptcDef.MODE_CODES.Length; i++)
                {
                    if (iPtc.mode == ptcDef.MODE_CODES[i])
                    {
                        return ptcDef.MODE_CODES_STR[i];
                    }
                }
                return ptcDef.MODE_CODES_STR[0];
            }
        }
        public ptcDef.ModeCodes dev_mode_code { get { return iPtc.mode; } }
        public InitializeCodes dev_init { get { return iPtc.init_sts; } }
        public bool boot_mode { get { return devPtc.mode_boot; } }
        /// <summary>
        /// Sends a TEST write (command 1) carrying a name/value field pair for each channel that
        /// bcfg_dev knows and that is not read-only, then waits for the reply and returns its
        /// result. strTx and strRx are shared by every command in this class, so each command
        /// rewrites the header fields it relies on before sending.
        /// </summary>
        private ReturnCodes SetCmdValueCH(ptcBConfig.ChMonitorValue[] chs)
        {
            // n_msg is bumped once per request, even when the method then returns ERR_PARAM
            // without sending anything.
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.TEST;
            strTx.cmd = 1;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            foreach (ptcBConfig.ChMonitorValue ch in chs)
            {
                ptcBConfig.ChannelInfo ci = new ptcBConfig.ChannelInfo();
                // Channels unknown to bcfg_dev, or in MODE_MONITOR_READ_ONLY, add nothing to the
                // frame.
                if (iPtc.bcfg_dev.GetInfoCH(ch.id, ref ci))
                {
                    if (ci.mode_mon != ptcBConfig.MODE_MONITOR_READ_ONLY)
                    {
                        // i is the first slot of the new pair, and the array grows by two per
                        // accepted channel. Two accepted channels give n_cmp 4, laid out as name1,
                        // value1, name2, value2. Fields left over from an earlier command are
                        // trimmed by the first resize, and every kept slot is overwritten.
                        int i = strTx.n_cmp;
                        strTx.n_cmp += 2;
                        System.Array.Resize<ptcDef.ProtocolField>(ref strTx.campos, strTx.n_cmp);
                        //Nombre del canal
                        strTx.campos[i].tam = 4;
                        strTx.campos[i].dato = new byte[strTx.campos[i].tam];
                        Convertion.String_to_Byte(ch.id, ref strTx.campos[i].dato, 0, 4);
                        i++;
                        //Valor del canal
                        strTx.campos[i].tam = 4;
                        strTx.campos[i].dato = new byte[strTx.campos[i].tam];
                        Convertion.Single_to_Byte(ch.value, ref strTx.campos[i].dato, 0, devPtc.alignment);
                    }
                }
            }
            // When no channel is accepted, nothing is sent.
            if (strTx.n_cmp == 0) return ReturnCodes.ERR_PARAM;
            // Runs after the last field is added, so it is given the complete field list.
            ProtUpdTamData(ref strTx);
            //
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) return ret;
            //
            ret = ptcRxDialog(ref strRx);
            return ret;
        }
        /// <summary>
        /// Sends a TEST write (command 4) whose single one-byte field is screenEvt, and returns the
        /// reply's result.
        /// </summary>
        private ReturnCodes SetCmdDisplayCH(byte screenEvt)
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.TEST;
            strTx.cmd = 4;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            //
            strTx.n_cmp = 1;
            strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
            strTx.campos[0].tam = 1;
            strTx.campos[0].dato = new byte[strTx.campos[0].tam];
            strTx.campos[0].dato[0] = screenEvt;
            ProtUpdTamData(ref strTx);
            //
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) return ret;
            //
            ret = ptcRxDialog(ref strRx);
            return ret;
        }
        //
        private ReturnCodes GetCmdListFiles()
        {
            // Reads the device's file list with ACQUISITION read command 1, repeating the request
            // while the reply carries the CONTINUE flag, then groups the raw records into
            // iPtc.files. Each raw record is one part, and adjacent parts with the same file
            // number and the same date prefix form one file.
            int it_id = 0;
            filesAdqComm[] fc = null;
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.ACQUISITION;
            strTx.cmd = 1;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            // The list is cleared first, so an error during the exchange leaves iPtc.files null.
            iPtc.files = null;
            //
            do
            {
                ReturnCodes ret = ptcTxDialog(strTx);
                if (ret != ReturnCodes.OK) return ret;
                //
                ret = ptcRxDialog(ref strRx);
                if (ret != ReturnCodes.OK) return ret;
                // A reply with no fields ends the listing, even if it carries CONTINUE.
                if (strRx.n_cmp == 0) break;

                // id is where this reply's records start in fc. If the first reply holds 3 records
                // and the second holds 2, the second reply writes fc[3] and fc[4].
                int id = it_id;
                it_id += strRx.n_cmp;
                Array.Resize<filesAdqComm>(ref fc, it_id);
                for (int i = 0; i < strRx.n_cmp; i++)
                {
                    // Record layout: bytes 0..3 hold the part size, 4..19 the 16-byte name, 20..23
                    // the duration, and 24..27 the full size when the field is at least 28 bytes.
                    // A record under 24 bytes fails the whole listing.
                    if (strRx.campos[i].tam < 24) return ReturnCodes.ERR_FORMAT;
                    try
                    {
                        //Tamaño del archivo
                        Convertion.Byte_to_UInt32_NO_Swap(strRx.campos[i].dato, 0, ref fc[id + i].tam, devPtc.alignment);
                        //Nombre del archivo
                        fc[id + i].name = new byte[16];
                        Array.Copy(strRx.campos[i].dato, 4, fc[id + i].name, 0, 16);
                        //Información del archivo
                        Convertion.Byte_to_UInt32_NO_Swap(strRx.campos[i].dato, 20, ref fc[id + i].duration, devPtc.alignment);
                        // Shorter records leave full_size at 0, which GetCmdFile later treats as a
                        // signal to use tam for progress.
                        if (strRx.campos[i].tam >= (20 + sizeof(UInt32) + sizeof(UInt32)))
                        {
                            Convertion.Byte_to_UInt32_NO_Swap(strRx.campos[i].dato, 24, ref fc[id + i].full_size, devPtc.alignment);
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                        _exception = exc;
                        return ReturnCodes.ERR_FORMAT;
                    }
                }
                //
                strTx.flag_2 = ptcDef.FlagCodes.CONTINUE;
                if (strRx.flag_2 == ptcDef.FlagCodes.CONTINUE) strTx.n_msg++;
            } while (strRx.flag_2 == ptcDef.FlagCodes.CONTINUE);
            //Une los archivos
            if (fc == null) return ReturnCodes.OK;
            ReturnCodes ret_new = ReturnCodes.OK;
            try
            {
                string f_name = "";
                byte f_part = 0;
                //
                it_id = 0;
                // Builds a text key, f_date, for each record and either starts a new group in
                // iPtc.files or appends the record as another part of the last group.
                for (int i = 0; i < fc.Length; i++)
                {
                    // Name bytes 0..2 give yyMMdd and bytes 3..5 give HHmmss, each as a two-digit
                    // number. Bytes 6..13 hold an 8-character text left-padded with '0', byte 14
                    // the part number and byte 15 the file number, so f_date reads like
                    // "240517-103000-" plus that text plus "_003".
                    byte f_num = fc[i].name[15];
                    byte p_num = fc[i].name[14];
                    string f_date = "";
                    for (int j = 0; j < 3; j++) f_date += fc[i].name[j].ToString("00");
                    f_date += "-";
                    for (int j = 3; j < 6; j++) f_date += fc[i].name[j].ToString("00");
                    f_date += "-";
                    f_date += Convertion.Byte_to_String(fc[i].name, 6, 8).PadLeft(8, '0');
                    f_date += "_" + f_num.ToString("000");
                    //
                    if (f_date.Length < (6 + 1 + 6 + 1 + 8)) { ret_new = ReturnCodes.ERR_FORMAT; break; }
                    //
                    if (f_name.Length < (6 + 1 + 6 + 1 + 8)) f_name = "                         ";
                    // A record joins the previous group only when its file number equals the
                    // previous record's and the first 7 characters (yyMMdd-) match. For example,
                    // file number 3 at 240517-103000 followed by file number 3 at 240517-104500
                    // make one group of two parts, while file number 4 or a different day starts a
                    // new group.
                    if (!(f_num == f_part && f_date.Substring(0, (6 + 1)) == f_name.Substring(0, (6 + 1))))
                    {
                        Array.Resize<filesAdq>(ref iPtc.files, it_id + 1);
                        // The group name is the first part's key cut to 22 characters, plus "_"
                        // and the three-digit file number.
                        iPtc.files[it_id].name = f_date.Substring(0, (6 + 1 + 6 + 1 + 8)) + "_" + f_num.ToString("000");
                        iPtc.files[it_id].tam = fc[i].tam;
                        iPtc.files[it_id].full_size = fc[i].full_size;
                        iPtc.files[it_id].duration = fc[i].duration;
                        iPtc.files[it_id].n_sec = f_num;
                        //
                        iPtc.files[it_id].date = DateTime.Now;
                        try
                        {
                            // Builds "dd/MM/yyyy HH:mm:ss" from "yyMMdd-HHmmss" with the year
                            // based at 2000. For example, "240517-103000" becomes "17/05/2024
                            // 10:30:00". The text is parsed with this exact format, whatever the
                            // current culture.
                            string str_dt = f_date.Substring(4, 2) + "/" + f_date.Substring(2, 2) + "/";
                            str_dt += Convert.ToString(Convert.ToInt16(f_date.Substring(0, 2)) + 2000);
                            str_dt += " " + f_date.Substring(7, 2) + ":";
                            str_dt += f_date.Substring(9, 2) + ":" + f_date.Substring(11, 2);
                            iPtc.files[it_id].date = DateTime.ParseExact(str_dt, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch { }
                        //
                        iPtc.files[it_id].files = new fileAdqInt[1];
                        iPtc.files[it_id].files[0].name = f_date;
                        iPtc.files[it_id].files[0].name_byte = fc[i].name;
                        iPtc.files[it_id].files[0].tam = fc[i].tam;
                        iPtc.files[it_id].files[0].full_size = fc[i].full_size;
                        iPtc.files[it_id].files[0].duration = fc[i].duration;
                        iPtc.files[it_id].files[0].n_part = p_num;
                        //
                        it_id++;
                    }
                    else
                    {
                        // tam and duration accumulate over all parts, while full_size and the date
                        // stay those of the first part.
                        iPtc.files[it_id - 1].tam += fc[i].tam;
                        iPtc.files[it_id - 1].duration += fc[i].duration;
                        int n = iPtc.files[it_id - 1].files.Length;
                        Array.Resize<fileAdqInt>(ref iPtc.files[it_id - 1].files, n + 1);
                        iPtc.files[it_id - 1].files[n].name = f_date;
                        iPtc.files[it_id - 1].files[n].name_byte = fc[i].name;
                        iPtc.files[it_id - 1].files[n].tam = fc[i].tam;
                        iPtc.files[it_id - 1].files[n].full_size = fc[i].full_size;
                        iPtc.files[it_id - 1].files[n].duration = fc[i].duration;
                        iPtc.files[it_id - 1].files[n].n_part = p_num;
                    }
                    // The comparison is always against the previous record, not the group's first
                    // one, so only adjacent records are merged.
                    f_name = f_date;
                    f_part = f_num;
                }
                if (iPtc.files != null)
                {
                    // Sets the display size: above 1048576 bytes it is shown in MB, above 1024 in
                    // KB, both with three decimals in the current culture's format. For example,
                    // 1536000 bytes gives 1.465 MB, and exactly 1024 gives "1024 B".
                    for (int i = 0; i < iPtc.files.Length; i++)
                    {
                        float fsize = iPtc.files[i].tam;
                        if (iPtc.files[i].tam > 1048576)
                        {
                            fsize = fsize / 1048576;
                            iPtc.files[i].tam_unid = fsize.ToString("0.000") + " MB";
                        }
                        else if (iPtc.files[i].tam > 1024)
                        {
                            fsize = fsize / 1024;
                            iPtc.files[i].tam_unid = fsize.ToString("0.000") + " KB";
                        }
                        else
                        {
                            iPtc.files[i].tam_unid = iPtc.files[i].tam.ToString("0") + " B";
                        }
                    }
                }
                // The result is OK, or ERR_FORMAT when a short key stopped the grouping.
                return ret_new;
            }
            catch (Exception exc)
            {
                // Any exception while grouping discards the whole list.
                log.Error(exc);
                _exception = exc;
                iPtc.files = null;
                return ReturnCodes.ERR_FORMAT;
            }
        }
        /// <summary>
        /// Downloads every part of the group in iPtc.files whose name equals ifile.name, chunk by
        /// chunk with ACQUISITION read command 2, reporting progress as it goes. It then writes the
        /// group to ifile.path + name + ".pla" through ptcAdq.SaveFile. GetCmdListFiles must have
        /// filled iPtc.files first; otherwise, or when no group matches, the result is ERR_PARAM.
        /// </summary>
        private ReturnCodes GetCmdFile(fileDownload ifile, string file_dt)
        {
            int id_file = 0;
            if (iPtc.files == null) return ReturnCodes.ERR_PARAM;
            int i_file = 0;
            for (; i_file < iPtc.files.Length; i_file++)
            {
                if (iPtc.files[i_file].name == ifile.name)
                {
                    id_file = i_file;
                    break;
                }
            }
            if (i_file == iPtc.files.Length) return ReturnCodes.ERR_PARAM;

            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.READ;
            strTx.g_cmd = ptcDef.GroupCmdCodes.ACQUISITION;
            strTx.cmd = 2;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.tam_data = 0;
            //
            strTx.n_cmp = 1;
            strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
            //Nombre del archivo
            strTx.campos[0].tam = 16;
            // The single field is refilled for each part with that part's stored 16 name bytes.
            strTx.campos[0].dato = new byte[strTx.campos[0].tam];
            //
            ProtUpdTamData(ref strTx);
            // size_rx counts the bytes received over all parts. Progress is size_rx * 100 /
            // full_size, or / tam when full_size is 0, so 512000 of 2048000 bytes reports 25. When
            // both are 0, the division throws and the outer catch returns ERR_UNK.
            UInt32 size_rx = 0, per_rx = 0;
            try
            {
                for (int i = 0; i < iPtc.files[id_file].files.Length; i++)
                {
                    Array.Copy(iPtc.files[id_file].files[i].name_byte, strTx.campos[0].dato, 16);
                    strTx.flag_2 = ptcDef.FlagCodes.NONE;
                    int pos = 0;
                    // The buffer holds exactly the listed tam bytes. A chunk that runs past it
                    // makes Array.Copy throw, which ends in ERR_UNK.
                    iPtc.files[id_file].files[i].data = new byte[iPtc.files[id_file].files[i].tam];
                    ReturnCodes ret = ReturnCodes.OK;
                    int n_no_answer = 0;
                    do
                    {
                        // After OK_NO_ANSWER nothing is resent; the loop only waits for another
                        // reply.
                        if (ret != ReturnCodes.OK_NO_ANSWER)
                        {
                            // A pending cancel is consumed here, checked before each request that
                            // is actually sent, and ends the download with ERR_CANCEL.
                            if (_cancel_down_up)
                            {
                                _cancel_down_up = false;
                                return ReturnCodes.ERR_CANCEL;
                            }
                            ret = ptcTxDialog(strTx);
                            if (ret != ReturnCodes.OK) return ret;
                        }
                        //
                        if (iPtc.files[id_file].full_size > 0) per_rx = ((size_rx * 100) / iPtc.files[id_file].full_size);
                        else per_rx = ((size_rx * 100) / iPtc.files[id_file].tam);
                        if (per_rx > 100) per_rx = 100;
                        sendProgressStatus(CmdCodes.PTC_DOWNLOAD_PROGRESS, (int)per_rx, ifile.name);
                        //
                        ret = ptcRxDialog(ref strRx);
                        // Failed receives are counted per part and never reset. The first two
                        // failures set CONTINUE and retry, but `continue` goes to the while test,
                        // so the retry happens only while strRx.flag_2 is not I_ERR. The third
                        // failure is returned.
                        if (!((ret == ReturnCodes.OK) || (ret == ReturnCodes.OK_NO_ANSWER)))
                        {
                            n_no_answer++;
                            if (n_no_answer > 2) return ret;
                            strTx.flag_2 = ptcDef.FlagCodes.CONTINUE;
                            continue;
                        }
                        //
                        pos += strRx.campos[0].tam;
                        size_rx += strRx.campos[0].tam;
                        // pos already includes this chunk, so the copy starts at its old value,
                        // and chunks are appended in arrival order.
                        Array.Copy(strRx.campos[0].dato, 0, iPtc.files[id_file].files[i].data, pos - strRx.campos[0].tam, strRx.campos[0].tam);
                        // A reply flagged I_ERR marks the last chunk of the part, and its data has
                        // still been kept above. Otherwise, the next request asks to continue
                        // under a new message number.
                        if (strRx.flag_2 != ptcDef.FlagCodes.I_ERR)
                        {
                            strTx.flag_2 = ptcDef.FlagCodes.CONTINUE;
                            strTx.n_msg++;
                        }
                    } while (strRx.flag_2 != ptcDef.FlagCodes.I_ERR);
                    // Progress is sent once more after each part completes.
                    if (iPtc.files[id_file].full_size > 0) per_rx = ((size_rx * 100) / iPtc.files[id_file].full_size);
                    else per_rx = ((size_rx * 100) / iPtc.files[id_file].tam);
                    if (per_rx > 100) per_rx = 100;
                    sendProgressStatus(CmdCodes.PTC_DOWNLOAD_PROGRESS, (int)per_rx, ifile.name);
                }
                string path_name = ifile.name;
                // The path is joined by plain concatenation, so ifile.path must already end with a
                // directory separator.
                string pla_file_name = ifile.path + path_name + ".pla";
                // When this is enabled, each part's raw bytes go to name_000.otc, name_001.otc and
                // so on, replacing any existing files. A write error is logged and stored but does
                // not stop the .pla save.
                if (_cnfdll.save_orig_file)
                {
                    string orig_file_name = ifile.path + ifile.name;
                    try
                    {
                        for (int i = 0; i < iPtc.files[id_file].files.Length; i++)
                        {
                            FileInfo f = new FileInfo(orig_file_name + "_" + i.ToString("000") + ".otc");
                            if (f.Exists) f.Delete();
                            BinaryWriter b = new BinaryWriter(f.OpenWrite());
                            b.BaseStream.Write(iPtc.files[id_file].files[i].data, 0, (int)iPtc.files[id_file].files[i].tam);
                            b.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                        _exception = exc;
                    }
                }
                //
                if (ptcAdq.SaveFile(pla_file_name, iPtc.files[id_file], iPtc.bifo_adq, file_dt, devPtc.alignment) != ptcAdq.ReturnCodes.OK)
                {
                    // SaveFile failed. The raw parts are written as .otc files whatever
                    // save_orig_file says, and ERR_INVALID_FILE is returned even if those writes
                    // succeed.
                    string orig_file_name = ifile.path + ifile.name;
                    try
                    {
                        for (int i = 0; i < iPtc.files[id_file].files.Length; i++)
                        {
                            FileInfo f = new FileInfo(orig_file_name + "_" + i.ToString("000") + ".otc");
                            if (f.Exists) f.Delete();
                            BinaryWriter b = new BinaryWriter(f.OpenWrite());
                            b.BaseStream.Write(iPtc.files[id_file].files[i].data, 0, (int)iPtc.files[id_file].files[i].tam);
                            b.Close();
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc);
                        _exception = exc;
                    }
                    return ReturnCodes.ERR_INVALID_FILE;
                }
                return ReturnCodes.OK;
            }
            catch (Exception exc)
            {
                // Exceptions during transfer or saving, including an oversized chunk or a zero
                // divisor, are stored and reported as ERR_UNK.
                log.Error(exc);
                _exception = exc;
                return ReturnCodes.ERR_UNK;
            }
        }
        /// <summary>
        /// Asks the device to delete all its files with ACQUISITION write command 3, which has no
        /// fields, and returns the reply's result. iPtc.files is not changed.
        /// </summary>
        private ReturnCodes SetCmdFilesAllDel()
        {
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.ACQUISITION;
            strTx.cmd = 3;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.n_cmp = 0;
            strTx.tam_data = 0;
            //            
            ReturnCodes ret = ptcTxDialog(strTx);
            if (ret != ReturnCodes.OK) return ret;
            //
            ret = ptcRxDialog(ref strRx);
            return ret;
        }
        /// <summary>
        /// Deletes the group named ifile.name by sending ACQUISITION write command 4 once per part,
        /// each time with that part's 16 name bytes. The lookup rules match GetCmdFile.
        /// </summary>
        private ReturnCodes SetCmdFileDel(fileDownload ifile)
        {
            int id_file = 0;
            if (iPtc.files == null) return ReturnCodes.ERR_PARAM;
            int i_file = 0;
            for (; i_file < iPtc.files.Length; i_file++)
            {
                if (iPtc.files[i_file].name == ifile.name)
                {
                    id_file = i_file;
                    break;
                }
            }
            if (i_file == iPtc.files.Length) return ReturnCodes.ERR_PARAM;
            //
            strTx.n_msg++;
            strTx.dir = ptcDef.DirCodes.WRITE;
            strTx.g_cmd = ptcDef.GroupCmdCodes.ACQUISITION;
            strTx.cmd = 4;
            strTx.flag_1 = ptcDef.FlagCodes.NONE;
            strTx.flag_2 = ptcDef.FlagCodes.NONE;
            strTx.tam_data = 0;
            //
            strTx.n_cmp = 1;
            strTx.campos = new ptcDef.ProtocolField[strTx.n_cmp];
            //Nombre del archivo
            strTx.campos[0].tam = 16;
            strTx.campos[0].dato = new byte[strTx.campos[0].tam];
            //
            ProtUpdTamData(ref strTx);
            // Stops at the first failed exchange. Parts deleted before it stay deleted, and
            // iPtc.files is not updated either way.
            for (int i = 0; i < iPtc.files[id_file].files.Length; i++)
            {
                Array.Copy(iPtc.files[id_file].files[i].name_byte, strTx.campos[0].dato, 16);
                //
                ReturnCodes ret = ptcTxDialog(strTx);
                if (ret != ReturnCodes.OK) return ret;
                //
                ret = ptcRxDialog(ref strRx);
                if (ret != ReturnCodes.OK) return ret;
            }
            return ReturnCodes.OK;
        }
    }
}
