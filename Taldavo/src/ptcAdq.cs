/*
 * Reads, checks, merges and rewrites a binary acquisition file. The file has a 7-byte header
 * ("$$", a 4-byte total size and a block count), then four or five blocks, each with a 14-byte
 * header (10-byte id and 4-byte payload size), and ends with "$$". CheckFileAdq walks the blocks
 * in order, maps the block at position i to mask bit 1<<i, and copies the header plus payload of
 * each selected block into a fileADQ struct passed by ref. SaveFile, SetFilterChannel and
 * LoadFileAdqPlot call it and then give the copied buffers to block parsers in a fixed order: info
 * first (ReadModel takes model and firmware from it), then config, whose GPS channel ids the
 * acquisition parser needs. SaveFile joins the acquisition blocks of several files into one
 * output, and SetFilterChannel rewrites only the acquisition payload into a copy whose name has
 * "_F" added.
 */
namespace Taldavo
{
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Holds only static routines, the result enum and the structs that carry parsed blocks; all
    /// state travels in fileADQ values passed by ref.
    /// </summary>
    public class ptcAdq
    {
        /// <summary>
        /// Smallest accepted total file size, 4000 bytes; CheckFileAdq returns ERR_TAM for a
        /// declared size below this.
        /// </summary>
        private const uint FADQ_TAM_MIN = 0xfa0;
        /// <summary>
        /// Selection bits for the mcopy argument of CheckFileAdq: the block at position i in the
        /// file is copied only if bit 1&lt;&lt;i is set, so INFO is position 0, CONFIG 1, ADQ 2,
        /// RESULT 3 and PARAM 4, and ALL (0x1f) sets all five.
        /// </summary>
        private const byte COPY_BLOCK_ADQ = 4;
        private const byte COPY_BLOCK_ALL = 0x1f;
        private const byte COPY_BLOCK_CONFIG = 2;
        private const byte COPY_BLOCK_INFO = 1;
        private const byte COPY_BLOCK_NONE = 0;
        private const byte COPY_BLOCK_PARAM = 0x10;
        private const byte COPY_BLOCK_RESULT = 8;
        /// <summary>
        /// Allowed range for the block count byte: a file holds four or five blocks, so the PARAM
        /// block at position 4 may be absent.
        /// </summary>
        private const byte CANT_BLOCK_CHECK_MAX = 5;
        private const byte CANT_BLOCK_CHECK_MIN = 4;

        /// <summary>
        /// Checks src_buf as one file of src_tam bytes and fills strAdq with the blocks selected by
        /// mcopy. It returns OK only when the markers, declared size, block count and every block
        /// size agree. Blocks that are not selected are still walked and size-checked but leave
        /// strAdq untouched, so SaveFile can call it once per file on the same struct and keep
        /// blocks copied earlier. Any exception, such as an index past the buffer, becomes
        /// ERR_EXCEPTION.
        /// </summary>
        private static ReturnCodes CheckFileAdq(byte[] src_buf, uint src_tam, ref fileADQ strAdq, byte mcopy, byte align)
        {
            // Read cursor into src_buf; it only moves forward, and after each block it points at
            // the next block's 14-byte header.
            int off = 0;
            try
            {
                // Checks
                if (src_tam < FADQ_TAM_MIN) return ReturnCodes.ERR_TAM;
                // The buffer must also be at least 4000 bytes and at least src_tam long, which
                // keeps the end-marker reads at src_tam - 2 and src_tam - 1 inside the array.
                if (src_buf.Length < 4000) return ReturnCodes.ERR_TAM;
                if (src_buf.Length < src_tam) return ReturnCodes.ERR_TAM;

                // ## inicio
                if (src_buf[0] != '$' || src_buf[1] != '$') return ReturnCodes.ERR_FORMAT_FILE;
                off += 2;

                // ## fin
                if (src_buf[src_tam - 2] != '$' || src_buf[src_tam - 1] != '$') return ReturnCodes.ERR_FORMAT_FILE;

                // TAM FILE
                strAdq.tam_file = 0;
                // The total size is read at offset 2, right after the leading marker, and must
                // equal src_tam or the result is ERR_TAM.
                Convertion.Byte_to_UInt32(src_buf, off, ref strAdq.tam_file, align);
                if (strAdq.tam_file != src_tam)
                {
                    Convertion.Byte_to_UInt32(src_buf, off, ref strAdq.tam_file, align);
                    if (strAdq.tam_file != src_tam) return ReturnCodes.ERR_TAM;
                }
                off += 4;

                // CANTIDAD BLOCKS
                strAdq.n_block = src_buf[off++];
                // The count byte at offset 6 must be 4 or 5; after it, off is 7, the start of the
                // first block header.
                if (strAdq.n_block < CANT_BLOCK_CHECK_MIN) return ReturnCodes.ERR_FORMAT_FILE;
                if (strAdq.n_block > CANT_BLOCK_CHECK_MAX) return ReturnCodes.ERR_FORMAT_FILE;

                // Running total that must end equal to the declared size: 9 covers the 7-byte file
                // header and the 2-byte closing marker, and each block adds 14 for its header plus
                // its payload size. Example: five blocks with payloads 400, 600, 2800, 150 and 100
                // give 9 + 70 + 4050 = 4129.
                uint acu_tam = 9;

                // ciclo de los bloques
                for (int i = 0; i < strAdq.n_block; i++)
                {
                    uint tam_block;

                    // HEADER GENERICO
                    acu_tam += 14;
                    // The block's position picks its bit, so the first block is handled as INFO,
                    // the second as CONFIG and so on; the ids read from the file do not choose the
                    // case.
                    byte mblock = (byte)(1 << i);
                    // BLOQUE ANULADO
                    if ((mblock & mcopy) == 0)
                    {
                        // Unselected block: skip its 10-byte id to read the payload size, then
                        // jump over the payload so the walk stays aligned for the blocks that
                        // follow.
                        off += 10;
                        tam_block = 0;
                        Convertion.Byte_to_UInt32_NO_Swap(src_buf, off, ref tam_block, align);
                        if (tam_block < 1)
                        {
                            return ReturnCodes.ERR_BLOCK;
                        }
                        off += 4;
                        // The payload must end strictly before src_tam, which leaves at least the
                        // closing marker after it; a size that runs past the file gives ERR_BLOCK.
                        if ((off + tam_block) >= src_tam)
                        {
                            return ReturnCodes.ERR_BLOCK;
                        }
                        off += (int)tam_block;
                        acu_tam += tam_block;
                        continue;
                    }

                    // BLOQUSE ACTIVOS
                    switch (mblock)
                    {
                        case 0: // COPY_BLOCK_NONE
                            break;

                        case 1: // COPY_BLOCK_INFO
                            strAdq.b_info = new fileADQBlock_Info();
                            // The id is read as 9 characters from the 10-byte id field, then off
                            // moves on to the 4-byte size field.
                            strAdq.b_info.id = Convertion.Byte_to_String(src_buf, off, 9);
                            off += 10;
                            Convertion.Byte_to_UInt32_NO_Swap(src_buf, off, ref strAdq.b_info.tam, align);
                            if (strAdq.b_info.tam < 1)
                            {
                                return ReturnCodes.ERR_BLOCK;
                            }
                            off += 4;
                            if ((off + strAdq.b_info.tam) >= src_tam)
                            {
                                return ReturnCodes.ERR_BLOCK;
                            }
                            // off records where the payload starts in the source file;
                            // SetFilterChannel uses b_adq.off to write a changed payload back at
                            // the same place.
                            strAdq.b_info.off = (uint)off;
                            // The copy starts 14 bytes before the payload, so buf holds the block
                            // header followed by the payload. Parsers are then given length tam +
                            // 14, and SaveFile writes from index 14 when it rebuilds the header
                            // itself.
                            strAdq.b_info.buf = new byte[14 + strAdq.b_info.tam];
                            Array.Copy(src_buf, off - 14, strAdq.b_info.buf, 0, strAdq.b_info.tam + 14);
                            off += (int)strAdq.b_info.tam;
                            acu_tam += strAdq.b_info.tam;
                            break;
                        case 2: // COPY_BLOCK_CONFIG
                            strAdq.b_config = new fileADQBlock_Config();
                            strAdq.b_config.id = Convertion.Byte_to_String(src_buf, off, 9);
                            off += 10;
                            Convertion.Byte_to_UInt32_NO_Swap(src_buf, off, ref strAdq.b_config.tam, align);
                            if (strAdq.b_config.tam < 1)
                            {
                                return ReturnCodes.ERR_BLOCK;
                            }
                            off += 4;
                            if ((off + strAdq.b_config.tam) >= src_tam)
                            {
                                return ReturnCodes.ERR_BLOCK;
                            }
                            strAdq.b_config.off = (uint)off;
                            strAdq.b_config.buf = new byte[14 + strAdq.b_config.tam];
                            Array.Copy(src_buf, off - 14, strAdq.b_config.buf, 0, strAdq.b_config.tam + 14);
                            off += (int)strAdq.b_config.tam;
                            acu_tam += strAdq.b_config.tam;
                            break;

                        case 4: // COPY_BLOCK_ADQ
                            // While b_adq_e is null the acquisition goes into b_adq, a struct
                            // field that needs no allocation. SaveFile allocates b_adq_e only
                            // after the first file, so acquisitions from later files reach the
                            // loop below.
                            if (strAdq.b_adq_e == null)
                            {
                                strAdq.b_adq.id = Convertion.Byte_to_String(src_buf, off, 9);
                                off += 10;
                                Convertion.Byte_to_UInt32_NO_Swap(src_buf, off, ref strAdq.b_adq.tam, align);
                                if (strAdq.b_adq.tam < 1)
                                {
                                    return ReturnCodes.ERR_BLOCK;
                                }
                                off += 4;
                                if ((off + strAdq.b_adq.tam) >= src_tam)
                                {
                                    return ReturnCodes.ERR_BLOCK;
                                }
                                strAdq.b_adq.off = (uint)off;
                                strAdq.b_adq.buf = new byte[strAdq.b_adq.tam + 14];
                                Array.Copy(src_buf, off - 14, strAdq.b_adq.buf, 0, strAdq.b_adq.tam + 14);
                                off += (int)strAdq.b_adq.tam;
                                acu_tam += strAdq.b_adq.tam;
                                break;
                            }

                            // Each later file fills the first slot whose id is still null or
                            // empty, so the slot index equals the file index minus one, which
                            // SaveFile relies on when it reads b_adq_e[iFiles - 1].
                            for (int j = 0; j < strAdq.b_adq_e.Length; j++)
                            {
                                if (strAdq.b_adq_e[j].id == null || strAdq.b_adq_e[j].id == "")
                                {
                                    strAdq.b_adq_e[j].id = Convertion.Byte_to_String(src_buf, off, 9);
                                    off += 10;
                                    Convertion.Byte_to_UInt32_NO_Swap(src_buf, off, ref strAdq.b_adq_e[j].tam, align);
                                    if (strAdq.b_adq_e[j].tam < 1)
                                    {
                                        return ReturnCodes.ERR_BLOCK;
                                    }
                                    off += 4;
                                    if ((off + strAdq.b_adq_e[j].tam) >= src_tam)
                                    {
                                        return ReturnCodes.ERR_BLOCK;
                                    }
                                    strAdq.b_adq_e[j].off = (uint)off;
                                    strAdq.b_adq_e[j].buf = new byte[strAdq.b_adq_e[j].tam + 14];
                                    Array.Copy(src_buf, off - 14, strAdq.b_adq_e[j].buf, 0, strAdq.b_adq_e[j].tam + 14);
                                    off += (int)strAdq.b_adq_e[j].tam;
                                    acu_tam += strAdq.b_adq_e[j].tam;
                                    break;
                                }
                            }
                            break;

                        case 8: // COPY_BLOCK_RESULT
                            // Result block, copied with its header like the others; no minimum
                            // payload size is checked for this block, so a size of zero passes.
                            strAdq.b_result = new fileADQBlock_Result();
                            strAdq.b_result.id = Convertion.Byte_to_String(src_buf, off, 9);
                            off += 10;
                            Convertion.Byte_to_UInt32_NO_Swap(src_buf, off, ref strAdq.b_result.tam, align);
                            off += 4;
                            if ((off + strAdq.b_result.tam) >= src_tam)
                            {
                                return ReturnCodes.ERR_BLOCK;
                            }
                            strAdq.b_result.off = (uint)off;
                            strAdq.b_result.buf = new byte[strAdq.b_result.tam + 14];
                            Array.Copy(src_buf, off - 14, strAdq.b_result.buf, 0, strAdq.b_result.tam + 14);
                            off += (int)strAdq.b_result.tam;
                            acu_tam += strAdq.b_result.tam;
                            break;

                        case 16: // COPY_BLOCK_PARAM
                            strAdq.b_param = new fileADQBlock_Param();
                            strAdq.b_param.id = Convertion.Byte_to_String(src_buf, off, 9);
                            off += 10;
                            Convertion.Byte_to_UInt32_NO_Swap(src_buf, off, ref strAdq.b_param.tam, align);
                            if (strAdq.b_param.tam < 1)
                            {
                                return ReturnCodes.ERR_BLOCK;
                            }
                            off += 4;
                            if ((off + strAdq.b_param.tam) >= src_tam)
                            {
                                return ReturnCodes.ERR_BLOCK;
                            }
                            strAdq.b_param.off = (uint)off;
                            strAdq.b_param.buf = new byte[strAdq.b_param.tam + 14];
                            Array.Copy(src_buf, off - 14, strAdq.b_param.buf, 0, strAdq.b_param.tam + 14);
                            off += (int)strAdq.b_param.tam;
                            acu_tam += strAdq.b_param.tam;
                            break;
                    }
                }

                // Control TAMAÑO
                if (acu_tam != strAdq.tam_file) return ReturnCodes.ERR_TAM;

                // Reaching here means the sum of file header, trailer and every block, selected or
                // not, equals the declared size, so no bytes sit between the last block and the
                // closing marker.
                return ReturnCodes.OK;
            }
            catch
            {
                return ReturnCodes.ERR_EXCEPTION;
            }
        }

        /// <summary>
        /// Joins the acquisition files in adqfile.files, in order, into one file at fullname. Info
        /// and config come from the first file and results from the last, and every file's
        /// acquisition block is loaded. All acquisitions are then merged into one generated block
        /// and written with regenerated results and a param block from a new ptcBParam. The first
        /// failing code is returned, and nothing is written until every input has parsed.
        /// </summary>
        public static ReturnCodes SaveFile(string fullname, ptcNG.filesAdq adqfile, ptcBInfo binfo_chg, string init_dt, byte align)
        {
            ptcAdq.ReturnCodes ret = ReturnCodes.ERR_UNK;
            fileADQ strAdq = new fileADQ();
            // With b_adq_e null, CheckFileAdq puts the first file's acquisition into b_adq.
            strAdq.b_adq_e = null; // opcion archivos desacoplados lectura
            ptcDevice.DevCodes model = ptcDevice.DevCodes.UNK;
            float firmware = 0;

            for (int iFiles = 0; iFiles < adqfile.files.Length; iFiles++)
            {
                // check adq file
                byte mcopy = COPY_BLOCK_ADQ;
                // Every file gives its acquisition; only the first adds info and config, and only
                // the last adds results, so a single file selects all four. Example: three files
                // give masks 0x07, 0x04 and 0x0C.
                if (iFiles == 0)
                    mcopy |= COPY_BLOCK_INFO | COPY_BLOCK_CONFIG;
                if (iFiles == (adqfile.files.Length - 1))
                    mcopy |= COPY_BLOCK_RESULT;
                // The same strAdq is passed for every file, so blocks copied from earlier files
                // stay in place and each call fills only its selected blocks.
                ret = CheckFileAdq(adqfile.files[iFiles].data, adqfile.files[iFiles].tam, ref strAdq, mcopy, align);
                if (ret != ReturnCodes.OK)
                {
                    return ret;
                }
                // info
                if ((mcopy & COPY_BLOCK_INFO) != 0)
                {
                    // info
                    strAdq.b_info.cnf = new ptcBInfo();
                    // binfo_chg is passed through to LoadInfo for the first file's info block; a
                    // nonzero result gives ERR_BINFO.
                    if (strAdq.b_info.cnf.LoadInfo(strAdq.b_info.buf, 0, (int)strAdq.b_info.tam + 14, align, binfo_chg) != 0)
                        return ReturnCodes.ERR_BINFO;
                    // Model and firmware read here are reused by every acquisition parser built
                    // below.
                    if (ReadModel(strAdq.b_info.cnf, ref model, ref firmware) == false)
                        return ReturnCodes.ERR_BINFO;
                }
                // config
                if ((mcopy & COPY_BLOCK_CONFIG) != 0)
                {
                    // ReadModel can succeed without matching any model and leave UNK, so this is
                    // checked before the config parser is built.
                    if (model == ptcDevice.DevCodes.UNK)
                        return ReturnCodes.ERR_BINFO;
                    // Config is parsed before any acquisition because the acquisition parsers take
                    // their speed and GPS reference channel ids from it.
                    strAdq.b_config.cnf = new ptcBConfig(model);
                    if (strAdq.b_config.cnf.LoadConfig(strAdq.b_config.buf, 0, (int)strAdq.b_config.tam + 14, align, align) != 0)
                        return ReturnCodes.ERR_BCONFIG;
                }
                // results
                if ((mcopy & COPY_BLOCK_RESULT) != 0)
                {
                    // results
                    strAdq.b_result.cnf = new ptcBResult();
                    if (strAdq.b_result.cnf.LoadResult(strAdq.b_result.buf, 0, (int)strAdq.b_result.tam + 14, align) != 0)
                        return ReturnCodes.ERR_BRESULT;
                }
                // registros
                if ((mcopy & COPY_BLOCK_ADQ) != 0)
                {
                    if (iFiles == 0)
                    {
                        // acquisition
                        if (model == ptcDevice.DevCodes.UNK)
                            return ReturnCodes.ERR_BINFO;
                        // The first file's acquisition parser is built from model and firmware,
                        // then given fixed channel ids and the GPS channels named by the config
                        // block before it loads.
                        strAdq.b_adq.cnf = new ptcBAdq(model, firmware);
                        strAdq.b_adq.cnf.rpm_id = "S00";
                        strAdq.b_adq.cnf.laptime_id = "S06";
                        strAdq.b_adq.cnf.latitude_id = "R02";
                        strAdq.b_adq.cnf.longitude_id = "R03";
                        strAdq.b_adq.cnf.distance_id = "S05";
                        strAdq.b_adq.cnf.lapdistance_id = "S13";
                        strAdq.b_adq.cnf.laptime_diff_id = "Y03";
                        strAdq.b_adq.cnf.beacon_id = "S03";
                        strAdq.b_adq.cnf.run_laptime_id = "S01";
                        strAdq.b_adq.cnf.lapnumber_id = "S04";
                        strAdq.b_adq.cnf.courseog_id = "R05";
                        strAdq.b_adq.cnf.gps_time_id = "R01";
                        strAdq.b_adq.cnf.speed_id = strAdq.b_config.cnf.GetCH_GpsSpeed();
                        strAdq.b_adq.cnf.latitude_ref = strAdq.b_config.cnf.GetCH_GpsLatRef();
                        strAdq.b_adq.cnf.longitude_ref = strAdq.b_config.cnf.GetCH_GpsLongRef();
                        if (strAdq.b_adq.cnf.LoadAcquisition(strAdq.b_adq.buf, 0, (int)strAdq.b_adq.tam + 14, align) != 0)
                            return ReturnCodes.ERR_BADQ;
                        // creo buffer para archivos expandidos
                        if (adqfile.files.Length > 1)
                        {
                            // One raw slot and one parser per remaining file are allocated now,
                            // after the first CheckFileAdq call, so the next calls send their
                            // acquisitions into b_adq_e.
                            strAdq.b_adq_e = new fileADQBlock_AdqExp[(adqfile.files.Length - 1)];
                            strAdq.b_cnf_e = new ptcBAdq[(adqfile.files.Length - 1)];
                            for (int j = 0; j < (adqfile.files.Length - 1); j++)
                            {
                                strAdq.b_adq_e[j] = new fileADQBlock_AdqExp();
                                strAdq.b_cnf_e[j] = new ptcBAdq(model, firmware);
                            }
                        }
                    }
                    else
                    {
                        // Slot index for this file: file 1 uses slot 0.
                        int off = iFiles - 1;
                        // adq_exp
                        strAdq.b_cnf_e[off].rpm_id = "S00";
                        strAdq.b_cnf_e[off].laptime_id = "S06";
                        strAdq.b_cnf_e[off].latitude_id = "R02";
                        strAdq.b_cnf_e[off].longitude_id = "R03";
                        strAdq.b_cnf_e[off].distance_id = "S05";
                        strAdq.b_cnf_e[off].lapdistance_id = "S13";
                        strAdq.b_cnf_e[off].laptime_diff_id = "Y03";
                        strAdq.b_cnf_e[off].beacon_id = "S03";
                        strAdq.b_cnf_e[off].run_laptime_id = "S01";
                        strAdq.b_cnf_e[off].lapnumber_id = "S04";
                        strAdq.b_cnf_e[off].courseog_id = "R05";
                        strAdq.b_cnf_e[off].gps_time_id = "R01";
                        strAdq.b_cnf_e[off].speed_id = strAdq.b_config.cnf.GetCH_GpsSpeed();
                        strAdq.b_cnf_e[off].latitude_ref = strAdq.b_config.cnf.GetCH_GpsLatRef();
                        strAdq.b_cnf_e[off].longitude_ref = strAdq.b_config.cnf.GetCH_GpsLongRef();
                        // Lap numbering runs on across files. The first extra file starts after
                        // the first file's laps, and each later one starts at the previous offset
                        // plus the previous file's laps. Example: with 5, 3 and 4 laps, the second
                        // and third files get offsets 5 and 8.
                        if (off == 0)
                        {
                            strAdq.b_cnf_e[off].lap_number_offset = strAdq.b_adq.cnf.gen_laps.n_laps;
                        }
                        else
                        {
                            strAdq.b_cnf_e[off].lap_number_offset = strAdq.b_cnf_e[off - 1].lap_number_offset + strAdq.b_cnf_e[off - 1].gen_laps.n_laps;
                        }
                        if (strAdq.b_cnf_e[off].LoadAcquisition(strAdq.b_adq_e[off].buf, 0, (int)strAdq.b_adq_e[off].tam + 14, align) != 0)
                            return ReturnCodes.ERR_BADQ;
                        // Each extra acquisition must report the same channel count as the first
                        // file's, or ERR_BADQ is returned.
                        if (strAdq.b_cnf_e[off].ch_cant != strAdq.b_adq.cnf.ch_cant)
                            return ReturnCodes.ERR_BADQ;
                    }
                }
            }

            // create chil
            strAdq.b_param.cnf = new ptcBParam();

            // INICIO - Calculo Tam de Archivo
            strAdq.n_block = 5;
            // The output size starts at 9 bytes for file header and closing marker plus 14 per
            // block for five blocks, 79 in all, and each payload size is then added.
            strAdq.tam_file = 9 + ((uint)strAdq.n_block * 14);

            // INFO
            strAdq.tam_file += strAdq.b_info.tam;

            // CONFIG
            strAdq.tam_file += strAdq.b_config.tam;

            // ADQ
            if (strAdq.b_adq.cnf.GenAcquisition(ref strAdq.b_adq.buf, strAdq.b_cnf_e, init_dt, 1) != 0)
                return ReturnCodes.ERR_BADQ;
            // GenAcquisition rebuilds b_adq.buf from the first parser and the extra parsers, so
            // the new size comes from gen_block_tam and not from any input block.
            strAdq.b_adq.tam = strAdq.b_adq.cnf.gen_block_tam;
            strAdq.tam_file += strAdq.b_adq.tam;

            // RESULT
            if (strAdq.b_result.cnf.GenResults(ref strAdq.b_result.buf, strAdq.b_adq.cnf.gen_laps, 1) != 0)
                return ReturnCodes.ERR_BADQ;
            // Results are regenerated from the laps of the merged acquisition instead of being
            // copied from the last file's block.
            strAdq.b_result.tam = strAdq.b_result.cnf.block_tam;
            strAdq.tam_file += strAdq.b_result.tam;

            // PARAM
            strAdq.tam_file += strAdq.b_param.cnf.block_tam;
            // FIN - Calculo Tam de Archivo

            try
            {
                // Any existing file is deleted first, because OpenWrite does not cut off old bytes
                // past the new end.
                FileInfo ofi = new FileInfo(fullname);
                if (ofi.Exists) ofi.Delete();
                BinaryWriter bw = new BinaryWriter(ofi.OpenWrite());

                byte[] obuf = new byte[7];
                obuf[0] = (byte)'$';
                obuf[1] = (byte)'$';
                // The total size goes in at offset 2, with the last argument set to 1 as in every
                // size written here.
                Convertion.UInt32_to_Byte(strAdq.tam_file, ref obuf, 2, 1);
                obuf[6] = strAdq.n_block;
                bw.BaseStream.Write(obuf, 0, 7);

                obuf = new byte[14];
                // Info and config headers are rebuilt from the stored id and size, and only the
                // payload after the copied 14-byte header is written.
                Convertion.String_to_Byte(strAdq.b_info.id, ref obuf, 0, 10);
                Convertion.UInt32_to_Byte(strAdq.b_info.tam, ref obuf, 10, 1);
                bw.BaseStream.Write(obuf, 0, 14);
                bw.BaseStream.Write(strAdq.b_info.buf, 14, (int)strAdq.b_info.tam);

                // The same 14-byte array is reused; the config id and size are written into it
                // before it is written out again.
                Convertion.String_to_Byte(strAdq.b_config.id, ref obuf, 0, 10);
                Convertion.UInt32_to_Byte(strAdq.b_config.tam, ref obuf, 10, 1);
                bw.BaseStream.Write(obuf, 0, 14);
                bw.BaseStream.Write(strAdq.b_config.buf, 14, (int)strAdq.b_config.tam);

                // Acquisition and result buffers come from the generators and are written whole,
                // header included, as tam + 14 bytes.
                bw.BaseStream.Write(strAdq.b_adq.buf, 0, (int)strAdq.b_adq.tam + 14);
                bw.BaseStream.Write(strAdq.b_result.buf, 0, (int)strAdq.b_result.tam + 14);

                // no es necesario que guarde chil porque no viene capturado en config
                obuf = null;
                // GenBlock fills obuf with the param block, which is written at the array's own
                // length.
                if (strAdq.b_param.cnf.GenBlock(ref obuf, 1) != 0)
                    return ReturnCodes.ERR_BPARAM;
                bw.BaseStream.Write(obuf, 0, obuf.Length);

                // Closing marker, which CheckFileAdq requires in the last two bytes.
                obuf = new byte[2];
                obuf[0] = (byte)'$';
                obuf[1] = (byte)'$';
                bw.BaseStream.Write(obuf, 0, 2);

                bw.Close();
            }
            catch
            {
                // An I/O failure here returns ERR_FILE; by then the old file has been deleted and
                // part of the new one may already be written.
                return ReturnCodes.ERR_FILE;
            }
            return ReturnCodes.OK;
        }

        /// <summary>
        /// Applies filter_ch to the acquisition block of the file at fullname and writes the result
        /// to a sibling file with "_F" before the extension, leaving the source file unchanged.
        /// Blocks are read with alignment 1, while align reaches only LoadConfig. Result and param
        /// blocks are copied but not parsed.
        /// </summary>
        public static ReturnCodes SetFilterChannel(string fullname, byte align, filterChannel[] filter_ch)
        {
            try
            {
                FileInfo ofi = new FileInfo(fullname);
                if (ofi.Exists == false)
                {
                    return ReturnCodes.ERR_FILE;
                }
                // The whole file is read into memory; its length is the size that CheckFileAdq
                // must find in the header.
                BinaryReader br = new BinaryReader(ofi.OpenRead());
                uint tam_file = (uint)br.BaseStream.Length;
                byte[] file_buff = new byte[tam_file];
                br.Read(file_buff, 0, (int)tam_file);
                br.Close();

                fileADQ strAdq = new fileADQ();

                ReturnCodes ret = CheckFileAdq(file_buff, tam_file, ref strAdq, COPY_BLOCK_ALL, 1);
                if (ret != ReturnCodes.OK)
                {
                    return ret;
                }
                // info
                strAdq.b_info.cnf = new ptcBInfo();
                if (strAdq.b_info.cnf.LoadInfo(strAdq.b_info.buf, 0, (int)strAdq.b_info.tam + 14, 1, null) != 0)
                    return ReturnCodes.ERR_BINFO;
                ptcDevice.DevCodes model = ptcDevice.DevCodes.UNK;
                float firmware = 0;
                if (ReadModel(strAdq.b_info.cnf, ref model, ref firmware) == false)
                    return ReturnCodes.ERR_BINFO;
                // config
                strAdq.b_config.cnf = new ptcBConfig(model);
                // Here LoadConfig gets 1 and align, where SaveFile passes align twice.
                if (strAdq.b_config.cnf.LoadConfig(strAdq.b_config.buf, 0, (int)strAdq.b_config.tam + 14, 1, align) != 0)
                    return ReturnCodes.ERR_BCONFIG;
                // The acquisition parser gets the same fixed channel ids and config-based GPS
                // channels as in SaveFile before filtering.
                strAdq.b_adq.cnf = new ptcBAdq(model, firmware);
                strAdq.b_adq.cnf.rpm_id = "S00";
                strAdq.b_adq.cnf.laptime_id = "S06";
                strAdq.b_adq.cnf.latitude_id = "R02";
                strAdq.b_adq.cnf.longitude_id = "R03";
                strAdq.b_adq.cnf.distance_id = "S05";
                strAdq.b_adq.cnf.lapdistance_id = "S13";
                strAdq.b_adq.cnf.laptime_diff_id = "Y03";
                strAdq.b_adq.cnf.beacon_id = "S03";
                strAdq.b_adq.cnf.run_laptime_id = "S01";
                strAdq.b_adq.cnf.lapnumber_id = "S04";
                strAdq.b_adq.cnf.courseog_id = "R05";
                strAdq.b_adq.cnf.gps_time_id = "R01";
                strAdq.b_adq.cnf.speed_id = strAdq.b_config.cnf.GetCH_GpsSpeed();
                strAdq.b_adq.cnf.latitude_ref = strAdq.b_config.cnf.GetCH_GpsLatRef();
                strAdq.b_adq.cnf.longitude_ref = strAdq.b_config.cnf.GetCH_GpsLongRef();

                // The filter gets the copied block buffer, header included; the payload written
                // back below is taken from b_adq.buf, so the filtered data must end up in that
                // buffer with its length unchanged.
                if (strAdq.b_adq.cnf.FilterAcquisitionPlot(strAdq.b_adq.buf, 0, (int)strAdq.b_adq.tam + 14, 1, filter_ch) != 0)
                    return ReturnCodes.ERR_BADQ;

                // The file is read again, and only the acquisition payload, tam bytes at
                // b_adq.off, is replaced, so every size field and the other blocks keep their
                // bytes.
                BinaryReader br2 = new BinaryReader(ofi.OpenRead());
                tam_file = (uint)br2.BaseStream.Length;
                file_buff = new byte[tam_file];
                br2.Read(file_buff, 0, (int)tam_file);
                br2.Close();
                Array.Copy(strAdq.b_adq.buf, 14, file_buff, strAdq.b_adq.off, (int)strAdq.b_adq.tam);

                // Output name: the extension is removed and "_F" plus the extension is appended,
                // so "run.adq" becomes "run_F.adq", and a name with no extension, "run", becomes
                // "run_F".
                fullname = fullname.Remove(fullname.Length - ofi.Extension.Length, ofi.Extension.Length);
                fullname = fullname + "_F" + ofi.Extension;
                FileInfo ofidest = new FileInfo(fullname);
                // An existing output is deleted first, because OpenWrite does not truncate.
                if (ofidest.Exists) ofidest.Delete();
                BinaryWriter bwr = new BinaryWriter(ofidest.OpenWrite());
                bwr.BaseStream.Write(file_buff, 0, (int)tam_file);
                bwr.Close();
                return ReturnCodes.OK;
            }
            catch
            {
                // Any exception, including I/O errors on either file, gives ERR_EXCEPTION;
                // ERR_FILE is returned only when the source does not exist.
                return ReturnCodes.ERR_EXCEPTION;
            }
        }

        /// <summary>
        /// Loads the file at fullname into a new fileADQ for display. All blocks are copied, then
        /// info, config, results and the acquisition are parsed in that order, the acquisition
        /// through LoadAcquisitionPlot. strAdq is replaced before parsing, so after a failure the
        /// caller holds a partly filled struct.
        /// </summary>
        public static ReturnCodes LoadFileAdqPlot(string fullname, ref fileADQ strAdq, byte align)
        {
            try
            {
                FileInfo ofi = new FileInfo(fullname);
                if (ofi.Exists == false)
                {
                    return ReturnCodes.ERR_FILE;
                }
                BinaryReader br = new BinaryReader(ofi.OpenRead());
                uint tam_file = (uint)br.BaseStream.Length;
                byte[] file_buff = new byte[tam_file];
                br.Read(file_buff, 0, (int)tam_file);
                br.Close();

                strAdq = new fileADQ();

                // The file header and block sizes are read with alignment 1 whatever align is;
                // align reaches only LoadConfig.
                ReturnCodes ret = CheckFileAdq(file_buff, tam_file, ref strAdq, COPY_BLOCK_ALL, 1);
                if (ret != ReturnCodes.OK)
                {
                    return ret;
                }
                // info
                strAdq.b_info.cnf = new ptcBInfo();
                if (strAdq.b_info.cnf.LoadInfo(strAdq.b_info.buf, 0, (int)strAdq.b_info.tam + 14, 1, null) != 0)
                    return ReturnCodes.ERR_BINFO;
                ptcDevice.DevCodes model = ptcDevice.DevCodes.UNK;
                float firmware = 0;
                // A model left at UNK by ReadModel is passed on as is to the config and
                // acquisition parsers.
                if (ReadModel(strAdq.b_info.cnf, ref model, ref firmware) == false)
                    return ReturnCodes.ERR_BINFO;
                // config
                strAdq.b_config.cnf = new ptcBConfig(model);
                if (strAdq.b_config.cnf.LoadConfig(strAdq.b_config.buf, 0, (int)strAdq.b_config.tam + 14, 1, align) != 0)
                    return ReturnCodes.ERR_BCONFIG;
                // result
                strAdq.b_result.cnf = new ptcBResult();
                if (strAdq.b_result.cnf.LoadResult(strAdq.b_result.buf, 0, (int)strAdq.b_result.tam + 14, 1) != 0)
                    return ReturnCodes.ERR_BRESULT;
                // acq
                strAdq.b_adq.cnf = new ptcBAdq(model, firmware);
                strAdq.b_adq.cnf.rpm_id = "S00";
                strAdq.b_adq.cnf.laptime_id = "S06";
                strAdq.b_adq.cnf.latitude_id = "R02";
                strAdq.b_adq.cnf.longitude_id = "R03";
                strAdq.b_adq.cnf.distance_id = "S05";
                strAdq.b_adq.cnf.lapdistance_id = "S13";
                strAdq.b_adq.cnf.laptime_diff_id = "Y03";
                strAdq.b_adq.cnf.beacon_id = "S03";
                strAdq.b_adq.cnf.run_laptime_id = "S01";
                strAdq.b_adq.cnf.lapnumber_id = "S04";
                strAdq.b_adq.cnf.courseog_id = "R05";
                strAdq.b_adq.cnf.gps_time_id = "R01";
                strAdq.b_adq.cnf.speed_id = strAdq.b_config.cnf.GetCH_GpsSpeed();
                strAdq.b_adq.cnf.latitude_ref = strAdq.b_config.cnf.GetCH_GpsLatRef();
                strAdq.b_adq.cnf.longitude_ref = strAdq.b_config.cnf.GetCH_GpsLongRef();
                if (strAdq.b_adq.cnf.LoadAcquisitionPlot(strAdq.b_adq.buf, 0, (int)strAdq.b_adq.tam + 14, 1) != 0)
                    return ReturnCodes.ERR_BADQ;

                return ReturnCodes.OK;
            }
            catch
            {
                return ReturnCodes.ERR_EXCEPTION;
            }
        }

        /// <summary>
        /// Finds the model by comparing the "MODELO EQ" info item with the first seven entries of
        /// ptcDef.SUPPORT_MODELS_NAME, taking the matching index as the DevCodes value, then parses
        /// "FIRMWARE" as a float. It returns false when either item is missing or the firmware does
        /// not parse. A model name with no match still returns true and leaves model as the caller
        /// set it.
        /// </summary>
        public static bool ReadModel(ptcBInfo binfo, ref ptcDevice.DevCodes model, ref float firmware)
        {
            ptcBInfo.InfoItem item = new ptcBInfo.InfoItem();
            if (binfo.GetItem("MODELO EQ", ref item) == false)
            {
                return false;
            }
            // The index is cast straight to DevCodes, so entry i of SUPPORT_MODELS_NAME must match
            // enum value i; the comparison is exact string equality.
            for (byte imodel = 0; imodel < 7; imodel++)
            {
                if (item.value == ptcDef.SUPPORT_MODELS_NAME[imodel])
                {
                    model = (ptcDevice.DevCodes)imodel;
                    break;
                }
            }
            if (binfo.GetItem("FIRMWARE", ref item) == false)
            {
                return false;
            }
            try
            {
                // The invariant culture makes the period the decimal separator on any locale, so
                // "2.10" parses to 2.1; when parsing fails, model may already have been set.
                firmware = Convert.ToSingle(item.value, CultureInfo.InvariantCulture.NumberFormat);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Results of the file routines; OK is 0 and the others follow in declaration order.
        /// </summary>
        public enum ReturnCodes
        {
            OK,
            ERR_EXCEPTION,
            ERR_TAM,
            ERR_FORMAT_FILE,
            ERR_BLOCK,
            ERR_CMP,
            ERR_BINFO,
            ERR_BCONFIG,
            ERR_BADQ,
            ERR_BRESULT,
            ERR_BPARAM,
            ERR_FILE,
            ERR_UNK
        }

        /// <summary>
        /// Value type: callers pass it by ref so the block fields set by CheckFileAdq stay visible
        /// to them, and assigning a new block struct to a field throws away what was there.
        /// </summary>
        public struct fileADQ
        {
            public uint tam_file;
            public byte n_block;
            public fileADQBlock_Info b_info;
            public fileADQBlock_Config b_config;
            /// <summary>
            /// Never created with new; as a struct field it already exists, and CheckFileAdq fills
            /// it directly.
            /// </summary>
            public fileADQBlock_Adq b_adq;
            /// <summary>
            /// Raw acquisition blocks of the extra files in SaveFile, with b_cnf_e holding their
            /// parsers at the same index; both stay null when there is only one file.
            /// </summary>
            public fileADQBlock_AdqExp[] b_adq_e;
            public ptcBAdq[] b_cnf_e;
            public fileADQBlock_Result b_result;
            public fileADQBlock_Param b_param;
        }

        /// <summary>
        /// Layout shared by the block structs below: id is the 9-character block id, tam the
        /// payload size without the 14-byte header, off the payload offset in the source file, and
        /// buf the header followed by the payload.
        /// </summary>
        public struct fileADQBlock_Adq
        {
            public string id;
            public uint tam;
            public uint off;
            public byte[] buf;
            public ptcBAdq cnf;
        }

        /// <summary>
        /// Raw acquisition block of an extra file; its parser is in fileADQ.b_cnf_e and not in a
        /// field here, and an empty id marks the slot as free for CheckFileAdq.
        /// </summary>
        public struct fileADQBlock_AdqExp
        {
            public string id;
            public uint tam;
            public uint off;
            public byte[] buf;
        }

        public struct fileADQBlock_Config
        {
            public string id;
            public uint tam;
            public uint off;
            public byte[] buf;
            public ptcBConfig cnf;
        }

        public struct fileADQBlock_Info
        {
            public string id;
            public uint tam;
            public uint off;
            public byte[] buf;
            public ptcBInfo cnf;
        }

        public struct fileADQBlock_Param
        {
            public string id;
            public uint tam;
            public uint off;
            public byte[] buf;
            public ptcBParam cnf;
        }

        public struct fileADQBlock_Result
        {
            public string id;
            public uint tam;
            public uint off;
            public byte[] buf;
            public ptcBResult cnf;
        }

        /// <summary>
        /// Pairs a channel id with the filter that FilterAcquisitionPlot applies to that channel.
        /// </summary>
        public struct filterChannel
        {
            public string id_ch;
            public ptcBAdq.chFilters filter;
        }
    }
}
