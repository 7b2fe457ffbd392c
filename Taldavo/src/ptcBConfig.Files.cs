/*
 * Saves and loads configurations as binary files and edits the shift-light channel lists of a CAN
 * device channel. Every file written here ends with a 122-byte trailer: the model in 60 bytes, the
 * firmware in 60 bytes and a 2-byte CRC. The CRC is seeded with 0xFFFF and covers all bytes before
 * it. There are three file kinds: a full configuration (GenConfig / LoadConfigFull), a list of
 * channel configurations, and a single-channel workspace with an optional extra block. Channel
 * offsets are remapped per model by GetOffConfig, and edited CAN configurations are stored back
 * through SetConfig. Save and load methods catch exceptions, keep them in _exception and return
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {
        /// <summary>
        /// Writes the bytes from GenConfig followed by the trailer. The file's base name without
        /// extension becomes name_config before anything is generated. Returns false if GenConfig
        /// does not report OK or anything throws.
        /// </summary>
        public bool SaveFile(string fullname, byte align)
        {
            try
            {
                byte[] chcf = null;

                System.IO.FileInfo f_info = new System.IO.FileInfo(fullname);
                // For a file named "setup.cfg", Name is "setup.cfg" and Extension is ".cfg", so
                // name_config becomes "setup".
                name_config = f_info.Name.Substring(0, f_info.Name.Length - f_info.Extension.Length);
                ConfigIdent cfg;
                cfg.model = _header.model;
                cfg.firmware = _header.firmware;
                ReturnCodes code = GenConfig(ref chcf, align, cfg);
                if (code != ReturnCodes.OK)
                    return false;
                
                // An existing file is deleted first because OpenWrite does not truncate, and a
                // longer old file would keep stale bytes after the new data.
                if (f_info.Exists)
                    f_info.Delete();
                System.IO.BinaryWriter bw_file = new System.IO.BinaryWriter(f_info.OpenWrite());
                int off = chcf.Length;

                // Grows the buffer by 122 bytes for the trailer while off still marks the end of
                // the generated data. Example: 500 config bytes give a 622-byte file.
                System.Array.Resize(ref chcf, off + 60 + 60 + 2);

                Convertion.String_to_Byte(_header.model, ref chcf, off, 60);
                off += 60;
                Convertion.String_to_Byte(_header.firmware, ref chcf, off, 60);
                off += 60;

                //calculo del CRC
                ushort crc = 0xFFFF;
                // The CRC covers the config and both 60-byte fields, that is every byte before the
                // CRC itself. LoadFile recomputes it the same way.
                ptcDef.CalculeCRC(chcf, 0, off, ref crc);
                Convertion.UInt16_to_Byte(crc, ref chcf, off, 1);
                off += 2;
                bw_file.BaseStream.Write(chcf, 0, off);
                bw_file.Close();
                return true;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Reverses SaveFile. It splits the file into the config body and the 122-byte trailer,
        /// checks the model and the CRC, then passes the body to LoadConfigFull. Returns false for
        /// a missing file, a file of 122 bytes or less, a refused model, a CRC mismatch, a failed
        /// LoadConfigFull or an exception.
        /// </summary>
        public bool LoadFile(string fullname, byte align)
        {
            try
            {
                System.IO.FileInfo f_info = new System.IO.FileInfo(fullname);
                if (!f_info.Exists)
                    return false;
                System.IO.BinaryReader br_file = new System.IO.BinaryReader(f_info.OpenRead());
                int tot = (int)br_file.BaseStream.Length;
                // At least one byte must precede the trailer, so a file of exactly 122 bytes is
                // rejected.
                if (tot <= (60 + 60 + 2))
                    return false;
                byte[] chcf = new byte[tot - (60 + 60 + 2)];
                br_file.BaseStream.Read(chcf, 0, tot - (60 + 60 + 2));

                byte[] extra_info = null;
                extra_info = new byte[60 + 60 + 2];
                br_file.BaseStream.Read(extra_info, 0, 60 + 60 + 2);
                br_file.Close();
                int off_convert = 0;
                // Model and firmware sit at offsets 0 and 60 of the trailer, and the stored CRC at
                // offset 120.
                string file_model = Convertion.Byte_to_String(extra_info, off_convert, 59);
                off_convert += 60;
                string file_firm = Convertion.Byte_to_String(extra_info, off_convert, 59);
                off_convert += 60;
                ushort extra_crc = 0;
                Convertion.Byte_to_UInt16(extra_info, off_convert, ref extra_crc, 1);
                // Loading is refused only when the file model differs from the current one and
                // neither model is "AdDash" or "ADZ". Example: a current model of "ADZ" accepts
                // any file model, while two different other names are rejected.
                if (_header.model != file_model)
                    if (_header.model != "AdDash")
                        if (_header.model != "ADZ")
                            if (file_model != "AdDash")
                                if (file_model != "ADZ")
                                    return false;

                //calculo del CRC
                ushort crc = 0xFFFF;
                // Chaining the two calls through crc gives the same value as one pass over every
                // byte before the stored CRC, which is what SaveFile wrote.
                ptcDef.CalculeCRC(chcf, 0, tot - (60 + 60 + 2), ref crc);
                ptcDef.CalculeCRC(extra_info, 0, (60) + (60), ref crc);
                
                if (crc != extra_crc)
                    return false;

                int off = tot - (60 + 60 + 2);
                ptcDef.HeaderFiles f_header = new ptcDef.HeaderFiles();
                // The body ends with a 2-byte value followed by a 60-byte name. Both are read back
                // from the body's end, and then off -= 62 cuts them off. The 2-byte value is read
                // with NO_Swap and the caller's alignment, unlike the trailer CRC.
                Convertion.Byte_to_UInt16_NO_Swap(chcf, off - 2 - 60, ref f_header.crc, align);
                f_header.name = Convertion.Byte_to_String(chcf, off - 60, 60);

                // A name longer than 5 characters loses its last 5 characters, so a 12-character
                // name keeps its first 7. A name of 5 characters or fewer becomes "Default".
                if (f_header.name.Length > 5)
                    f_header.name = (f_header.name).Substring(0, f_header.name.Length - 5);
                else
                    f_header.name = "Default";
                off -= (60 + 2);

                f_header.firmware = file_firm;
                // The header handed on takes its firmware from the file but keeps this instance's
                // model. An accepted file of another model is therefore loaded under the current
                // model.
                f_header.model = this._header.model;
                return this.LoadConfigFull(chcf, 0, off, align, f_header);
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
        }
        /// <summary>
        /// Maps an offset inside a channel group to the position the current model (_n_model) uses;
        /// GetOffConfigRev undoes the mapping. Groups and models not listed leave off unchanged.
        /// </summary>
        private void GetOffConfig(int group, ref int off)
        {
            switch (group)
            {
                // Group 2 on model 4 moves every non-negative offset up by one, so 0 becomes 1.
                // The break runs whatever the ifs decide, so nothing falls through.
                case 2:
                    {
                        //canbus
                        if (_n_model == 4)
                            if (off >= 0)
                                off++;
                                break;
                    }
                case 3:
                    {
                        // Model 1 skips one position from offset 3 on (3 -> 4). Model 4 skips two
                        // positions from offset 7 on (7 -> 9).
                        if (_n_model == 1)
                        {
                            if (off >= 3)
                                off++;
                            break;
                        }
                        if (_n_model == 4)
                        {
                            if (off >= 7)
                                off += 2;
                            break;
                        }
                        // Models 5 and 6 apply three steps in order, and each step tests the
                        // already shifted value. Traces: 1 -> 2; 2 -> 3 -> 4; 5 -> 6 -> 7; 6 -> 7
                        // -> 8 -> 10. The results 3, 8 and 9 never occur.
                        if (_n_model == 5 || _n_model == 6)
                        {
                            if (off >= 1)
                                off++;
                            if (off >= 3)
                                off++;
                            if (off >= 8)
                                off += 2;
                            break;
                        }
                        break;
                    }
                // Group 0 on models 5 and 6 moves only offset 0, which becomes 2.
                case 0: //outputs
                    {
                        if (_n_model == 5 || _n_model == 6)
                        {
                            if (off == 0)
                                off = 2;
                        }
                        break;
                    }

            }

        }
        /// <summary>
        /// Inverts GetOffConfig for the same group and model, applied to an offset that is already
        /// mapped.
        /// </summary>
        private void GetOffConfigRev(int group, ref int off)
        {
            switch (group)
            {
                case 2:
                    {
                        if (_n_model == 4)
                            if (off >= 0)
                                off--;
                            break;
                    }
                case 3:
                    {

                        if (_n_model == 1)
                        {
                            if (off >= 3)
                                off--;
                            break;
                        }
                        if (_n_model == 4)
                        {
                            if (off >= 7)
                                off -= 2;
                            break;
                        }
                        // A single branch is chosen by the range of the mapped value, undoing the
                        // forward cascade: 10 -> 6, 7 -> 5, 4 -> 2, 2 -> 1, and 0 stays 0.
                        if (_n_model == 5 || _n_model == 6)
                        {
                            if (off >= 8)
                                off -= 4;
                            else if (off >= 3)
                                off -= 2;
                            else if (off >= 1)
                                off -= 1;
                            break;
                        }
                        break;
                    }

                case 0: //outputs
                    {
                        if (_n_model == 5 || _n_model == 6)
                            if (off == 2)
                                off = 0;
                        break;
                    }
            }
        }
        /// <summary>
        /// Parses the firmware string as a float with the invariant culture, so a dot is the
        /// decimal separator on any machine. The model is accepted only if it equals one of the
        /// first 7 entries of SUPPORT_MODELS_NAME. A missing match or a parse exception gives
        /// false, and the exception is not stored in _exception.
        /// </summary>
        private bool ConvertConfigIdent(ConfigIdent str_info, ref ConfigIdentNumber n_info)
        {
            try
            {
                n_info = new ConfigIdentNumber();
                n_info.n_firm = Convert.ToSingle(str_info.firmware, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                for (int i = 0; i < 7; i++)
                {
                    if (str_info.model == ptcDef.SUPPORT_MODELS_NAME[i])
                    {
                        // n_model takes the instance's _n_model, not the loop index i.
                        n_info.n_model = _n_model;
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes several channel configurations into one file. The file starts with a count byte,
        /// then holds one record per channel: id (4 bytes), name (15), unit (7), status (1), a
        /// 2-byte length and the SaveConfigCh bytes. The trailer follows. The count must be 1 to
        /// 255 because it is stored in one byte.
        /// </summary>
        public bool SaveListCnfFile(string fullname, ChannelCnf[] chlist)
        {
            try
            {
                if (chlist == null)
                    return false;
                if (chlist.Length < 1)
                    return false;
                if (chlist.Length >0xff)
                    return false;

                ConfigIdent cfg;
                cfg.model = _header.model;
                cfg.firmware = _header.firmware;
                ConfigIdentNumber id_number = new ConfigIdentNumber();
                // Fails before any file is touched if the header's model or firmware cannot be
                // identified. The resulting id_number is passed to every SaveConfigCh call.
                if (!ConvertConfigIdent(cfg, ref id_number))
                    return false;

                byte[] hall = new byte[1];
                int off = 1;
                hall[0] = (byte)(chlist.Length);

                for(int idx=0;idx< chlist.Length;idx++)
                {
                    // Reserves 29 bytes for the fixed part of a record: 4 + 15 + 7 text bytes, the
                    // status and the 2-byte length. The payload gets a second resize once its
                    // length is known. Example: two channels with 10-byte configs give 1 + 2 × 39
                    // + 122 = 201 bytes.
                    System.Array.Resize(ref hall, off + (4 + 15 + 7) + 3);
                    Convertion.String_to_Byte(chlist[idx].id, ref hall, off, 4);
                    off += 4;
                    Convertion.String_to_Byte(chlist[idx].name, ref hall, off, 15);
                    off += 15;
                    Convertion.String_to_Byte(chlist[idx].unidad, ref hall, off, 7);
                    off += 7;
                    hall[off++] = chlist[idx].status;

                    byte[] hch = null;
                    ushort l_hch = 0;
                    // Uses alignment 1. Only ConfigCodes.Invalid aborts; other codes are accepted,
                    // and a zero length stores an empty payload.
                    ConfigCodes code = SaveConfigCh(chlist[idx].id, chlist[idx].ch_cfg, ref hch, ref l_hch, 1, id_number);
                    if (code == ConfigCodes.Invalid)
                        return false;
                    Convertion.UInt16_to_Byte(l_hch, ref hall, off, 1);
                    off += 2;
                    if(l_hch > 0)
                    {
                        System.Array.Resize(ref hall, off + l_hch);
                        System.Array.Copy(hch, 0, hall, off, l_hch);
                        off += l_hch;
                    }
                }
                System.Array.Resize(ref hall, off +60 + 60 + 2);
                //copia de header
                Convertion.String_to_Byte(cfg.model, ref hall, off, 60);
                off += 60;
                Convertion.String_to_Byte(cfg.firmware, ref hall, off, 60);
                off += 60;

                //calculo del CRC
                ushort crc = 0xFFFF;
                // The CRC is computed over the count, the records and both trailer text fields,
                // matching what LoadListCnfFile checks.
                ptcDef.CalculeCRC(hall, 0, off, ref crc);
                Convertion.UInt16_to_Byte(crc, ref hall, off, 1);
                off += 2;

                System.IO.FileInfo fs = new System.IO.FileInfo(fullname);
                // The existing file is deleted for the same reason as in SaveFile.
                if (fs.Exists)
                    fs.Delete();
                System.IO.BinaryWriter bw_file = new System.IO.BinaryWriter(fs.OpenWrite());
                bw_file.BaseStream.Write(hall, 0, off);
                bw_file.Close();
                return true;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
        }
        /// <summary>
        /// Reads a file written by SaveListCnfFile. It needs more than 123 bytes (count byte plus
        /// trailer), a CRC match over all but the last 2 bytes and a non-zero count. The model and
        /// firmware fields are read but, unlike in LoadFile, not compared. chlist is set to null
        /// first and later becomes a new array sized by the count byte.
        /// </summary>
        public bool LoadListCnfFile(string fullname, ref ChannelCnf[] chlist)
        {
            try
            {
                chlist = null;
                System.IO.FileInfo f_info = new System.IO.FileInfo(fullname);
                if (!f_info.Exists)
                    return false;
                System.IO.BinaryReader br_file = new System.IO.BinaryReader(f_info.OpenRead());
                int tot = (int)br_file.BaseStream.Length;
                if (tot <= (1 + 60 + 60 + 2))
                    return false;
                byte[] hall = new byte[tot];
                br_file.BaseStream.Read(hall, 0, tot);
                br_file.Close();

                int off = tot - (60 + 60 + 2);
                string file_model = Convertion.Byte_to_String(hall, off, 59);
                off += 60;
                string file_firm = Convertion.Byte_to_String(hall, off, 59);
                off += 60;
                ushort crc_h = 0;
                Convertion.Byte_to_UInt16(hall, off, ref crc_h, 1);
                
                //calculo del CRC
                ushort crc = 0xFFFF;
                ptcDef.CalculeCRC(hall, 0, tot - (2), ref crc);

                if (crc != crc_h)
                    return false;

                byte n_lst = hall[0];
                if (n_lst == 0)
                    return false;
                chlist = new ChannelCnf[n_lst];

                off = 1;
                for (int idx = 0; idx < n_lst; idx++)
                {
                    // Text fields are read with lengths 3, 14 and 6 inside their 4, 15 and 7-byte
                    // slots, while off steps over each full slot.
                    chlist[idx].id = Convertion.Byte_to_String(hall, off, 3);
                    off += 4;
                    chlist[idx].name = Convertion.Byte_to_String(hall, off, 14);
                    off += 15;
                    chlist[idx].unidad = Convertion.Byte_to_String(hall, off, 6);
                    off += 7;
                    chlist[idx].status = hall[off++];
                    ushort ll = 0;

                    // The 2-byte length gives the number of config bytes that follow. They are
                    // copied out and parsed by LoadConfigCh with alignment 1 and model index -1.
                    // If any channel fails, the whole load returns false.
                    Convertion.Byte_to_UInt16(hall, off, ref ll, 1);
                    off += 2;

                    byte[] cfg_ch = new byte[ll];
                    System.Array.Copy(hall, off, cfg_ch, 0, ll);
                    if (!LoadConfigCh(chlist[idx].id, cfg_ch, (ushort)ll, ref chlist[idx].ch_cfg, 1, -1))
                        return false;
                    off += ll;

                }
                return true;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
        }
        /// <summary>
        /// Metodo utilizado para guardar un WorkSpace de CHSENS
        /// </summary>
        /// <param name="fullname">path donde se almacenara el canal</param>
        /// <param name="id">identidad del canal en formato T##</param>
        /// <param name="unidad">unidad maxima del canal </param>
        /// <param name="cnf"> objeto con la configuracion del canal</param>
        /// <param name="extra"> objeto con la configuracion extra del canal</param>
        public bool SaveCnfFile(string fullname, string id, string unidad, object cnf, object extra)
        {
            try
            {
                byte[] hch = null;
                ushort l_hch = 0;

                ushort l_extra = 0;
                byte[] hextra = null;

                ConfigIdent cfg;
                cfg.model = _header.model;
                cfg.firmware = _header.firmware;
                ConfigIdentNumber id_number = new ConfigIdentNumber();
                if (!ConvertConfigIdent(cfg, ref id_number))
                    return false;
                                
                // The channel bytes come from SaveConfigCh with alignment 1. The extra block comes
                // from SaveConfigExtra, whose length is 0 when no extra data applies.
                ConfigCodes code = SaveConfigCh(id, cnf, ref hch, ref l_hch, 1, id_number);
                if (code == ConfigCodes.Invalid)
                    return false;
                l_extra = (ushort)SaveConfigExtra(id, cnf, ref hextra,extra);

                System.IO.FileInfo fs = new System.IO.FileInfo(fullname);
                if (fs.Exists)
                    fs.Delete();

                System.IO.BinaryWriter bw_file = new System.IO.BinaryWriter(fs.OpenWrite());

                // Total size is id 4 + unit 7 + config length 2 + config + extra length 2 + extra
                // + trailer 122. The literal 2 and the 13 from 3+4+2+2+2 together cover the four
                // fixed header fields. Example: 20 config bytes and 46 extra bytes give 203 bytes.
                int tot_h = l_hch + l_extra + 2 + (60 + 60 + 2) + (3+4+2+2+2);
                byte[] hall = new byte[tot_h];
                int off_convert = 0;
                Convertion.String_to_Byte(id, ref hall, off_convert, 4);
                off_convert += 4;
                Convertion.String_to_Byte(unidad, ref hall, off_convert, 7);
                off_convert += 7;
                Convertion.UInt16_to_Byte(l_hch, ref hall, off_convert, 1);
                off_convert += 2;
                if (l_hch > 0)
                {
                    System.Array.Copy(hch, 0, hall, off_convert, l_hch);
                    off_convert += l_hch;
                }

                // The extra length is always written, even when it is 0, so LoadCnfFile can read
                // it and check that the file ends exactly after the block and the trailer.
                Convertion.UInt16_to_Byte(l_extra, ref hall, off_convert, 1);
                off_convert += 2;
                if (l_extra > 0)
                {
                    System.Array.Copy(hextra, 0, hall, off_convert, l_extra);
                    off_convert += l_extra;
                }

                //copia de header
                Convertion.String_to_Byte(cfg.model, ref hall, off_convert, 60);
                off_convert += 60;
                Convertion.String_to_Byte(cfg.firmware, ref hall, off_convert, 60);
                off_convert += 60;

                //calculo del CRC
                ushort crc = 0xFFFF;
                ptcDef.CalculeCRC(hall, 0, off_convert, ref crc);
                Convertion.UInt16_to_Byte(crc, ref hall, off_convert, 1);
                off_convert += 2;



                // Writes tot_h bytes. This equals off_convert at this point because tot_h counted
                // every field written above.
                bw_file.BaseStream.Write(hall, 0, tot_h);
                bw_file.Close();

                return true;
            }
            catch(Exception ex)
            {
                this._exception = ex;
                return false;
            }
            
        }
        /// <summary>
        /// Metodo utilizado para leer un workspace de CHSENS
        /// Los workspace de CHSENS almacenan una configuracion por canal 
        /// </summary>
        /// <param name="fullname">path donde se encuentra el archivo a leer</param>
        /// <param name="id">identidad del canal en formato T##</param>
        /// <param name="unidad">unidad del canal</param>
        /// <param name="cnf">objeto para cargar la configuracion del canal</param>
        ///<param name="extra">objeto para cargar la configuacion extra del canal</param>
        public bool LoadCnfFile(string fullname, ref string id, ref string unidad, ref object cnf, ref object extra)
        {
            try
            {
                extra = null;
                System.IO.FileInfo f_info = new System.IO.FileInfo(fullname);
                if (!f_info.Exists)
                    return false;
                System.IO.BinaryReader br_file = new System.IO.BinaryReader(f_info.OpenRead());
                int tot = (int)br_file.BaseStream.Length;
                // The minimum of 135 bytes is id, unit, config length and trailer, and the file
                // must be longer than that.
                if (tot <= (4 + 7 + 2 + 60 + 60 + 2))
                    return false;
                byte[] hall = new byte[tot];
                br_file.BaseStream.Read(hall, 0, tot);
                br_file.Close();


                int off = tot - (60 + 60 + 2);
                string file_model = Convertion.Byte_to_String(hall, off, 59);
                

                off += 60;
                string file_firm = Convertion.Byte_to_String(hall, off, 59);
                off += 60;
                ushort crc_h = 0;
                Convertion.Byte_to_UInt16(hall, off, ref crc_h, 1);

                //calculo del CRC
                ushort crc = 0xFFFF;
                // The CRC covers every byte except the final two and must match before any field
                // is parsed.
                ptcDef.CalculeCRC(hall, 0, tot - (2), ref crc);
                if (crc != crc_h)
                    return false;

                // The id and unit are read with lengths 3 and 6 inside their 4 and 7-byte slots.
                id = Convertion.Byte_to_String(hall, 0, 3);
                int off_convert = (3+1);
                unidad = Convertion.Byte_to_String(hall, off_convert, 6);
                off_convert += 7;

                ushort l_hch = 0;

                Convertion.Byte_to_UInt16(hall, off_convert, ref l_hch, 1);
                off_convert += 2;

                //verificar validez del tamaño del arreglo
                if (l_hch + (60 + 60 + 2) + (3+4+2+2+2) > tot)
                    return false;

                // The check above rejects a config length that cannot fit between the 13 header
                // bytes and the trailer. Example: in a 140-byte file l_hch may be at most 5.
                byte[] hch = new byte[l_hch];
                System.Array.Copy(hall, off_convert, hch, 0, l_hch);

                // Unlike LoadListCnfFile, the model index given to LoadConfigCh comes from the
                // model stored in the file, through GetIdxModel.
                if (!LoadConfigCh(id, hch, (ushort)l_hch, ref cnf, 1, GetIdxModel(file_model)))
                    return false;
                off_convert += l_hch;

                // The extra block is optional. If bytes remain before the trailer, its length is
                // read and the file must end exactly after the block and the trailer, or the load
                // returns false. Without such bytes extra stays null and the load succeeds.
                if (off_convert + (60 + 60 + 2) < tot)
                {
                    ushort l_extra = 0;
                    Convertion.Byte_to_UInt16(hall, off_convert, ref l_extra, 1);
                    off_convert += 2;
                    if (off_convert + l_extra + (60 + 60 + 2) != tot)
                    {
                        return false;
                    }

                    if (l_extra > 0)
                    {
                        byte[] hextra = new byte[l_extra];
                        System.Array.Copy(hall, off_convert, hextra, 0, l_extra);
                        // A zero-length extra block skips LoadConfigExtra and leaves extra null.
                        if (!LoadConfigExtra(id, cnf, hextra, ref extra))
                            return false;
                    }
                }
                
                return true;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
        }

        //bdata byte arreglo donde se almacenaran los datos
        private ushort SaveConfigExtra(string id, object cnf, ref byte[] bdata, object extra)
        {
            // Extra data is produced in one CAN bus case only: group 2 (code[0]) whose offset maps
            // to 1 for this model, with code[2] from 1 to 16 and type_dir 0. In every other case,
            // and when GetCH_Ids fails, the result is 0 and bdata is not assigned.
            int[] code = null;
            
            if (!GetCH_Ids(id, ref code))
            {
                return 0;
            }
            try
            {
                int off = code[1];

                GetOffConfig(code[0], ref off);
                
                // code[1] is remapped with GetOffConfig before the test, so the same raw offset
                // can qualify on one model and not on another. On model 4, group 2, raw offset 0
                // maps to 1 and qualifies.
                if ((code[0] == 2) && off == 1 && code[2] >= 1 && code[2] < 17)
                {
                    ptcBConfig.CHCANBus_SubCH config = (CHCANBus_SubCH)((ptcBConfig.CHCANBus)cnf).config;

                    if (config.type_dir == 0) //Solo para CAN_RECIVE se hace esto
                    {

                        ushort sz = 0;
                        bdata = null;

                        // Writes one 23-byte entry per sub-channel of every list: name 15, unit 7,
                        // status 1, all from GetInfoCH for the sub-channel's ch_in. bdata starts
                        // null, and Array.Resize creates it on the first pass. Example: two lists
                        // of 3 sub-channels give 138 bytes. A failed lookup returns 0.
                        for (int idx = 0; idx < config.cant_list; idx++)
                        {
                            for (int idy = 0; idy < config.ch_list[idx].n_ch; idy++)
                            {
                                System.Array.Resize(ref bdata, sz + 15 + 7 + 1);
                                ChannelInfo ch_info = new ChannelInfo();
                                if (!this.GetInfoCH(config.ch_list[idx].lst_ch[idy].ch_in, ref ch_info))
                                    return 0;
                                Convertion.String_to_Byte(ch_info.name, ref bdata, sz, 15);
                                sz += 15;
                                Convertion.String_to_Byte(ch_info.unidad, ref bdata, sz, 7);
                                sz += 7;
                                bdata[sz++] = ch_info.status;
                            }
                        }
                        // Returns the number of bytes used. If no sub-channel exists this is 0 and
                        // bdata stays null.
                        return sz;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return 0;
            }
        }

        /// <summary>
        /// Reads the extra block, sized 22 bytes per entry without status or 23 with status. The
        /// 23-byte test runs first, so a length divisible by both, such as 506, is read as 22
        /// entries of 23 bytes.
        /// </summary>
        private bool LoadConfigExtra(string id, object cnf, byte[] bdata, ref object extra)
        {
            int[] code = null;
            extra = null;
            if (bdata == null)
                return false;
            if (bdata.Length == 0)
                return false;

            if (!GetCH_Ids(id, ref code))
                return false;

            try
            {
                int off = code[1];

                GetOffConfig(code[0], ref off);

                // Uses the same group, mapped offset and code[2] test as SaveConfigExtra. The
                // type_dir test is not repeated here.
                if ((code[0] == 2) && off == 1 && code[2] >= 1 && code[2] < 17)
                {
                    int l_extra = bdata.Length;
                    bool with_status = false;
                    if (l_extra % 23 != 0)
                    {
                        if (l_extra % 22 != 0)
                            return false;
                        l_extra /= 22;
                    }
                    else
                    {
                        with_status = true;
                        l_extra /= 23;
                    }

                    if (l_extra == 0)
                        return false;

                    ConfigExtraCANBus[] cfge = new ConfigExtraCANBus[l_extra];
                    int off_data = 0;
                    for(int idc =0; idc < l_extra;idc++)
                    {
                        // In the 22-byte form, status keeps its default value. Names and units are
                        // read with lengths 14 and 6 inside 15 and 7-byte slots.
                        cfge[idc].name = Convertion.Byte_to_String(bdata, off_data, 14);
                        off_data += 15;
                        cfge[idc].unidad = Convertion.Byte_to_String(bdata, off_data, 6);
                        off_data += 7;
                        if (with_status)
                            cfge[idc].status = bdata[off_data++];
                    }
                    extra = cfge;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
            
        }
        
        /// <summary>
        /// Rebuilds _listadq, which the three properties below only read, from channels with a
        /// non-zero status and sts_cfg set. The storage per minute is 5 times each listed channel's
        /// f_muestreo, plus 5 times the fastest channel's rate once more, divided by 17.
        /// </summary>
        private void UpdateListAdq()
        {
            _listadq = new ListCHAdq();
            _listadq.kb_min = 0;
            _listadq.n_ch = 0;
            CHAdq[] chlist = new CHAdq[n_channel];
            ChannelInfo p_info = new ChannelInfo();
            byte cant = 0;
            ushort fmax_cant = 0;
            uint kb_min = 0;
            for (int idx = 0; idx < n_channel; idx++)
            {
                this.GetInfoCH(idx, ref p_info);
                if (p_info.status != 0)
                    if (p_info.sts_cfg)
                    {
                        chlist[cant].id = p_info.id;
                        chlist[cant].f_muestreo = p_info.f_muestreo;
                        chlist[cant].name = p_info.name;
                        chlist[cant].type_ch = p_info.type_ch;
                        cant++;
                        kb_min += p_info.f_muestreo * 5u;
                        if (p_info.f_muestreo > fmax_cant)
                            fmax_cant = p_info.f_muestreo;
                    }
            }
            _listadq.list_ch = new CHAdq[cant];
            // chlist is sized for every channel, and only the first cant entries are copied into
            // the stored list.
            System.Array.Copy(chlist, _listadq.list_ch, cant);
            _listadq.n_ch = cant;
            // Example: channels at 100 and 50 give 500 + 250 = 750, plus 100 × 5 = 1250, and 1250
            // / 17 = 73 after integer division. With no listed channel the result is 0.
            kb_min += fmax_cant * 5u; //muestras por el tamaño de bloque
            _listadq.kb_min = kb_min / 17u;
        }
        /// <summary>
        /// Retorna un conjunto con todos los canales que entran dentro de los parámetros de ADQ del display.
        /// </summary>
        public CHAdq[] list_ch_adq
        {
            get
            {
                // The value comes from the last UpdateListAdq run and does not refresh by itself.
                return _listadq.list_ch;
            }
        }
        /// <summary>
        /// Retorna la cantidad de canales dentro de los parámetros de ADQ
        /// </summary>
        public byte n_ch_adq
        {
            get
            {
                return _listadq.n_ch;
            }
        }
        /// <summary>
        /// Retorna la cantidad de Kb que se guardarán por cada minuto que se ejecute la adquisición.
        /// </summary>
        public uint kb_min_adq
        {
            get
            {
                return _listadq.kb_min;
            }
        }

        /// <summary>
        /// Flattens the jagged table CONFIG_ID_SUBG[_n_model] into one array. The first loop counts
        /// all entries, and the second copies them in group order. Example: groups of 3 and 2 names
        /// give a 5-element array.
        /// </summary>
        public string[] list_ch_types 
        { 
            get
            {
                int len = 0;

                for (int idx = 0; idx < CONFIG_ID_SUBG[_n_model].Length; idx++)
                {
                    len += CONFIG_ID_SUBG[_n_model][idx].Length;
                }
                string[] lst = new string[len];
                int off = 0;
                for (int idd = 0; idd < CONFIG_ID_SUBG[_n_model].Length; idd++)
                {
                    for (int idx = 0; idx < CONFIG_ID_SUBG[_n_model][idd].Length; idx++)
                    {
                        lst[off++] = CONFIG_ID_SUBG[_n_model][idd][idx];
                    }
                    
                }
                    return lst;
            }
        }

        /// <summary>
        /// For ids T13 to T17, returns the references stored in the matching source channel T18 to
        /// T22; for example T15 gives 15 - 13 + 18 = T20. That channel's config is read as a
        /// CHMotoDriver holding a CHMotoDriver_Source. Any other id, an id shorter than 3
        /// characters or a failed GetConfig returns all four fields as empty strings.
        /// </summary>
        public CHMotoDriver_SimRefs GetMDriver_CHSim_refs (string id)
        {
            CHMotoDriver_SimRefs refs = new CHMotoDriver_SimRefs();

            refs.ch_gen = "";
            refs.ch_ref = "";
            refs.ch_man = "";
            refs.ch_source = "";

            if (id.Length < 3)
                return refs;
            if (id.Substring(0, 1) == "T")
            {
                // Only the two characters after the prefix are parsed, so "T150" is read as 15.
                int ch = System.Convert.ToInt16(id.Substring(1, 2));
                if (ch >= 13 && ch <18)
                {
                    int ref_ch = ch - 13;
                    ref_ch += 18;
                    string name_ch = "T" + ref_ch.ToString("00");
                    object cnf = new object();
                    if (!this.GetConfig(name_ch, ref cnf))
                        return refs;

                    CHMotoDriver_Source cnf_ch = (CHMotoDriver_Source)((CHMotoDriver)cnf).config;

                    refs.ch_source = name_ch;
                    refs.ch_gen = cnf_ch.ch_gen;
                    refs.ch_man = cnf_ch.ch_man;
                    refs.ch_ref = cnf_ch.ch_ref;
                }
            }
            return refs;
        }

        /// <summary>
        /// Adds chId as a sub-channel of the CAN device output channel found by
        /// GetShiftLigthsOutputChannel, in the first free slot from 2 upward. It returns the id,
        /// name and slot of the new entry. If chId is already listed, that entry is returned
        /// unchanged. If chId is empty, no output channel exists, slot 26 would be needed or no
        /// room is left, the returned entry has a null id.
        /// </summary>
        public ChannelRefIDName GetAddShiftLigthsOutputChannel(string chId)
        {
            List<ChannelRefIDName> chList = new List<ChannelRefIDName>();
            string chCfgIdName = this.GetShiftLigthsOutputChannel(ref chList);
            ChannelRefIDName ret = chList.FirstOrDefault(item => item.id == chId);

            // Verificar si ya se encuentra la configuración para ese canal, entonces no guardar. Solo enviar lo encontrado.
            if(chId != "" && chCfgIdName != null && ret.id == null)
            {
                // Obtener configuración
                object cfg = new object();
                // The casts below expect this configuration to be a CHCANBus holding a
                // CHCANBus_SubCH.
                this.GetConfig(chCfgIdName, ref cfg);

                // Buscar si el canal ya se encuentra en la lista
                CHCANBus e_cfgC = (CHCANBus)cfg;
                CHCANBus_SubCH e_sub = (CHCANBus_SubCH)e_cfgC.config;
                // Slots 0 and 1 are never handed out, because the search for a free slot starts at
                // 2.
                int maxEncontradoCh = 2;

                // 3 es la base del indice en 0 del canal donde comienza el can_device
                for (int chIdx = 0; chIdx < e_sub.ch_list.Length; chIdx++)
                {
                    int sub_id = 0;

                    // A slot is derived from sub_id and offset. With sub_id 0, offsets 0-1 map to
                    // slot 0, offsets 2-3 to slot 1, and higher offsets to offset - 3. With sub_id
                    // n > 0 the slot is 5 + (n - 1) × 7 + offset - 1. Example: sub_id 2 and offset
                    // 3 give 5 + 7 + 2 = 14.
                    if (e_sub.ch_list[chIdx].sub_id > 0)
                        sub_id = 5 + ((e_sub.ch_list[chIdx].sub_id - 1) * 7);

                    for (int idx = 0; idx < e_sub.ch_list[chIdx].lst_ch.Length; idx++)
                    {
                        int offset = e_sub.ch_list[chIdx].lst_ch[idx].offset;
                        int chIdxF = sub_id;
                        if (chIdxF == 0)
                        {
                            if (offset < 2)
                                chIdxF = 0;
                            else if (offset < 4)
                                chIdxF = 1;
                            else
                                chIdxF = offset - 3;
                        }
                        else
                            chIdxF = chIdxF + e_sub.ch_list[chIdx].lst_ch[idx].offset - 1;

                        // maxEncontradoCh advances while slots turn up in ascending order. A slot
                        // beyond it ends the scan of the current list only, and the next list
                        // continues the search, so the result depends on list and entry order.
                        if (chIdxF == maxEncontradoCh)
                            ++maxEncontradoCh;
                        else if (chIdxF > maxEncontradoCh)
                            break;
                    }

                }
                if (maxEncontradoCh < 26)
                {
                    ushort sub_id = 0;
                    byte ofs = 0;
                    // Inverts the slot mapping. Slots 2-4 use sub_id 0 with offset slot + 3, so
                    // slot 3 gets offset 6. Higher slots use sub_id 1 + (slot - 5) / 7 and offset
                    // 1 + the remainder. Slot 12 gives sub_id 2 and offset 1, and 5 + 7 + 1 - 1 =
                    // 12 confirms it. The limit of 26 keeps sub_id at 3 or below.
                    if (maxEncontradoCh < 5)
                    {
                        sub_id = 0;
                        ofs = (byte)(maxEncontradoCh + 3);
                    }
                    else
                    {
                        sub_id = (ushort)(1 + (maxEncontradoCh - 5) / 7);
                        ofs = (byte)(1 + (maxEncontradoCh - 5) - ((sub_id - 1) * 7));
                    }


                    // If a list with this sub_id exists, the method ends inside this loop. It
                    // appends when the list has fewer than 7 entries and otherwise returns without
                    // adding.
                    for (int idx = 0; idx < e_sub.ch_list.Length; idx++)
                    {
                        if (e_sub.ch_list[idx].sub_id == sub_id)
                        {
                            if (e_sub.ch_list[idx].lst_ch.Length < 7)
                            {
                                int arrSze = e_sub.ch_list[idx].lst_ch.Length;
                                Array.Resize(ref e_sub.ch_list[idx].lst_ch, arrSze + 1);
                                e_sub.ch_list[idx].n_ch++;

                                e_sub.ch_list[idx].lst_ch[arrSze].ch_in = chId;
                                // New sub-channels get neutral scaling (adder 0, divisor 1,
                                // multiplier 1), mask 65535 and length 1.
                                e_sub.ch_list[idx].lst_ch[arrSze].adder = 0;
                                e_sub.ch_list[idx].lst_ch[arrSze].divisor = 1;
                                e_sub.ch_list[idx].lst_ch[arrSze].multiplier = 1;
                                e_sub.ch_list[idx].lst_ch[arrSze].offset = ofs;
                                e_sub.ch_list[idx].lst_ch[arrSze].mask = 65535;
                                e_sub.ch_list[idx].lst_ch[arrSze].length = 1;

                                // Guardar al final
                                e_cfgC.config = e_sub;
                                // The edited sub-configuration is put back into the channel object
                                // before SetConfig. The returned entry is filled only if SetConfig
                                // succeeds, and its name comes from GetInfoCH.
                                cfg = e_cfgC;
                                if (this.SetConfig(chCfgIdName, cfg))
                                {
                                    // Retornar estructura
                                    ChannelInfo cInfo = new ChannelInfo();

                                    this.GetInfoCH(chId, ref cInfo);

                                    ret.id = chId;
                                    ret.name = cInfo.name;
                                    ret.refCh = (byte)maxEncontradoCh;
                                }
                            }

                            return ret;
                        }
                    }

                    // If no list has this sub_id, a new one is added (at most 4 lists) with a
                    // single entry, mask 255 and offset 0. cant_list and n_ch are raised along
                    // with the arrays.
                    if (e_sub.ch_list.Length < 4)
                    {
                        int chListSize = e_sub.ch_list.Length;
                        Array.Resize(ref e_sub.ch_list, chListSize + 1);
                        e_sub.cant_list++;
                        e_sub.ch_list[chListSize].n_ch = 1;
                        e_sub.ch_list[chListSize].mask = 255;
                        e_sub.ch_list[chListSize].offset = 0;
                        e_sub.ch_list[chListSize].sub_id = sub_id;
                        e_sub.ch_list[chListSize].lst_ch = new CHCANBus_SID[1]
                        {
                            new CHCANBus_SID
                            {
                                ch_in = chId,
                                adder = 0,
                                divisor = 1,
                                multiplier = 1,
                                offset = ofs,
                                mask = 65535,
                                length = 1
                            }
                        };

                        // Guardar al final
                        e_cfgC.config = e_sub;
                        cfg = e_cfgC;
                        if (this.SetConfig(chCfgIdName, cfg))
                        {
                            // Retornar estructura
                            ChannelInfo cInfo = new ChannelInfo();

                            this.GetInfoCH(chId, ref cInfo);

                            ret.id = chId;
                            ret.name = cInfo.name;
                            ret.refCh = (byte)maxEncontradoCh;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Scans CAN channels C01, C02 and onward, up to GetCantCANCh(TYPE_CH_CAN_DEVICE_TR), and
        /// stops at the first with status 1 whose config has type 6 and type_dir 1. It fills chList
        /// with one entry per slot 0 to 25 from that channel's sub-channels, using the same slot
        /// mapping as GetAddShiftLigthsOutputChannel. It returns that channel's id, or null if none
        /// matches. chList is cleared first, so it is empty on a null return.
        /// </summary>
        public string GetShiftLigthsOutputChannel(ref List<ChannelRefIDName> chList)
        {
            chList.Clear();
            for (int idx = 0; idx < GetCantCANCh(TYPE_CH_CAN_DEVICE_TR); idx++)
            {
                // Ids are "C" plus a two-digit 1-based number, so idx 0 gives "C01" and idx 9
                // gives "C10".
                string id = "C" + (idx + 1).ToString("D2");
                ChannelInfo cInfo = new ChannelInfo();
                this.GetInfoCH(id, ref cInfo);
                if (cInfo.status == 1)
                {
                    object cnfG = new object();
                    this.GetConfig(id, ref cnfG);

                    CHCANBus e_cfgC = (CHCANBus)cnfG;
                    CHCANBus_SubCH cnfC = (CHCANBus_SubCH)e_cfgC.config;

                    if(cnfC.type == 6 && cnfC.type_dir == 1) // CAN device
                    {
                        // 3 es la base del indice en 0 del canal donde comienza el can_device
                        for (int chIdx = 0; chIdx < cnfC.ch_list.Length; chIdx++)
                        {
                            int sub_id = 0;

                            if (cnfC.ch_list[chIdx].sub_id > 0)
                                sub_id = 5 + ((cnfC.ch_list[chIdx].sub_id - 1) * 7);

                            for (int cnfChIdx = 0; cnfChIdx < cnfC.ch_list[chIdx].lst_ch.Length; cnfChIdx++)
                            {
                                int offset = cnfC.ch_list[chIdx].lst_ch[cnfChIdx].offset;
                                int chIdxF = sub_id;
                                if (chIdxF == 0)
                                {
                                    if (offset < 2)
                                        chIdxF = 0;
                                    else if (offset < 4)
                                        chIdxF = 1;
                                    else
                                        chIdxF = offset - 3;
                                }
                                else
                                    chIdxF = chIdxF + cnfC.ch_list[chIdx].lst_ch[cnfChIdx].offset - 1;
                                
                                // Slots outside 0 to 25 are skipped. When two sub-channels map to
                                // the same slot, the first one found is kept; the test treats an
                                // entry read back with a null id as not present.
                                if (chIdxF >= 0 && chIdxF < 26 && chList.FirstOrDefault(item => item.refCh == chIdxF).id == null)
                                {
                                    ChannelInfo cInfo_t = new ChannelInfo();
                                    this.GetInfoCH(cnfC.ch_list[chIdx].lst_ch[cnfChIdx].ch_in, ref cInfo_t);
                                    chList.Add(new ChannelRefIDName
                                    {
                                        refCh = (byte)chIdxF,
                                        id = cnfC.ch_list[chIdx].lst_ch[cnfChIdx].ch_in,
                                        name = cInfo_t.name
                                    });
                                }
                            }
                        }

                        return id;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes chId from the sub-channel lists of CAN device output channels (type 6, type_dir
        /// 1) and stores the change with SetConfig. Unlike the other two scans, it does not check
        /// the channel status. Only the first list holding chId is changed, since the method
        /// returns right after saving. If chId is not found, nothing happens.
        /// </summary>
        public void RemoveShiftLigthsOutputChannel(string chId)
        {
            for (int idx = 0; idx < GetCantCANCh(TYPE_CH_CAN_DEVICE_TR); idx++)
            {
                string id = "C" + (idx + 1).ToString("D2");
                ChannelInfo cInfo = new ChannelInfo();
                this.GetInfoCH(id, ref cInfo);
                object cnfG = new object();
                this.GetConfig(id, ref cnfG);

                CHCANBus e_cfgC = (CHCANBus)cnfG;
                CHCANBus_SubCH cnfC = (CHCANBus_SubCH)e_cfgC.config;

                if (cnfC.type == 6 && cnfC.type_dir == 1) // CAN device
                {
                    // 3 es la base del indice en 0 del canal donde comienza el can_device
                    for (int chIdx = 0; chIdx < cnfC.ch_list.Length; chIdx++)
                    {
                        for (int cnfChIdx = 0; cnfChIdx < cnfC.ch_list[chIdx].lst_ch.Length; cnfChIdx++)
                        {
                            // Encontrar el indice y eliminar de la lista
                            if (cnfC.ch_list[chIdx].lst_ch[cnfChIdx].ch_in == chId)
                            {
                                // Entries whose ch_in equals chId are filtered out and n_ch drops
                                // by one. A list whose n_ch reaches 0 is removed from ch_list, and
                                // cant_list is lowered.
                                cnfC.ch_list[chIdx].lst_ch = cnfC.ch_list[chIdx].lst_ch.Where(it => it.ch_in != chId).ToArray();
                                cnfC.ch_list[chIdx].n_ch--;

                                if (cnfC.ch_list[chIdx].n_ch == 0)
                                {
                                    cnfC.ch_list = cnfC.ch_list.Where((it, i) => i != chIdx).ToArray();
                                    cnfC.cant_list--;
                                }

                                // Guardar
                                e_cfgC.config = cnfC;
                                cnfG = e_cfgC;

                                this.SetConfig(id, cnfG);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id of the first CAN channel with status 1 whose config has type 6 and
        /// type_dir 0, the direction that SaveConfigExtra labels CAN receive. Returns null if none
        /// matches.
        /// </summary>
        public string GetShiftLigthsInputChannel()
        {
            for (int idx = 0; idx < GetCantCANCh(TYPE_CH_CAN_DEVICE_TR); idx++)
            {
                string id = "C" + (idx + 1).ToString("D2");
                ChannelInfo cInfo = new ChannelInfo();
                this.GetInfoCH(id, ref cInfo);
                if (cInfo.status == 1)
                {
                    object cnfG = new object();
                    this.GetConfig(id, ref cnfG);

                    CHCANBus e_cfgC = (CHCANBus)cnfG;
                    CHCANBus_SubCH cnfC = (CHCANBus_SubCH)e_cfgC.config;

                    if (cnfC.type == 6 && cnfC.type_dir == 0) // CAN device
                        return id;
                }
            }
            return null;
        }
    }
}
