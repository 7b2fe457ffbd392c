/*
 * Keeps a fixed block of 15 text fields, each with an id, display name, value, byte size and write
 * flag, and converts it to and from a byte layout and a file. The constructor builds the default
 * layout, and the Get and Set methods read or change values by id or position, refusing writes to
 * ids in INFO_GRAL_ID_RO. GenInfo writes the block into a buffer in the same layout LoadInfo
 * reads. SaveFile and LoadFile wrap that buffer in a 122-byte trailer holding two 60-byte strings
 * and a CRC. Failures come back as return values, and a caught exception is kept in the exception
 * property.
 */
using System;
using System.IO;

namespace Taldavo
{
    public class ptcBInfo : ICloneable
    {
        public const string INFO_GRAL_ID_N_CONF = "N_CONFIG";
        public const string INFO_GRAL_ID_MODEL = "MODELO EQ";
        public const string INFO_GRAL_ID_N_SERIE = "N_SERIE";
        public const string INFO_GRAL_ID_FIRMWARE = "FIRMWARE";
        public const string INFO_GRAL_ID_PROT = "PROTOCOLO";
        public const string INFO_GRAL_ID_SESION = "SESION";
        public const string INFO_GRAL_ID_COMMENT = "COMENT";

        /// <summary>
        /// Must match the length of INFO_GRAL_ID_CMP and INFO_GRAL_NAME_CMP, since the constructor
        /// indexes both for every i below it.
        /// </summary>
        public const byte CANT_INFO_PARAM = 15;
        /// <summary>
        /// 14: LoadInfo also accepts a block with one field fewer, and in that case the last entry,
        /// N_CONFIG, keeps its current values.
        /// </summary>
        public const byte CANT_INFO_PARAM_VALID = (CANT_INFO_PARAM - 1);
        /// <summary>
        /// Default value size in bytes; with it, each field takes 10 (id) + 15 (name) + 4 (size) +
        /// 60 = 89 bytes.
        /// </summary>
        public const ushort FADQ_BINFO_TAM_CMP = 60;

        public enum ReturnCodes { OK, ERR }

        public struct BInfoGral
        {
            public string ID_Block;
            public uint tam_block;
            public byte n_campos;
            public string[] id_cmp;
            public string[] name_cmp;
            public uint[] tam_cmp;
            public string[] value_cmp;
            public bool[] write_cmp;
        }

        public struct InfoItem
        {
            public string id;
            public string name;
            public string value;
            public bool write;
        } 

        /// <summary>
        /// Order matters, because LoadInfo requires each id in the data to match the entry at the
        /// same position here.
        /// </summary>
        public static readonly string[] INFO_GRAL_ID_CMP = new string[] { "PILOTO", "MOTOR", "CIRCUITO", "VEHI ID", "VEHI DESC", "MODELO EQ", "N_SERIE", "FIRMWARE", "PROTOCOLO", "VUELTAS", "SESION", "LUGAR", "EVENTO", "COMENT", "N_CONFIG" };
        public static readonly string[] INFO_GRAL_NAME_CMP = new string[] { "Piloto", "Motor", "Circuito", "ID Vehículo", "Desc. Vehíc.", "Modelo", "Nº Serie", "Firmware", "Protocolo", "Vueltas", "Sesión", "Lugar", "Evento", "Comentarios", "Configuración" };
        /// <summary>
        /// The constructor clears the write flag for these ids, so SetValueByID, SetList and the
        /// bchg path of LoadInfo leave them unchanged.
        /// </summary>
        public static readonly string[] INFO_GRAL_ID_RO = new string[] { "MODELO EQ", "N_SERIE", "FIRMWARE", "PROTOCOLO", "N_CONFIG" };
        
        private BInfoGral block;

        /// <summary>
        /// Holds the last exception caught by LoadInfo, GenInfo, SaveFile or LoadFile; a later
        /// success does not clear it, and only ClearException resets it.
        /// </summary>
        private Exception _exception;
        public Exception exception { get { return _exception; } }
        public void ClearException() { _exception = null; }

        /// <summary>
        /// MemberwiseClone copies the block struct, but its arrays would still be shared, so each
        /// array is cloned to let the copy's values change independently; the stored exception
        /// reference stays shared.
        /// </summary>
        public object Clone()
        {
            ptcBInfo clone = (ptcBInfo)this.MemberwiseClone();
            if (this.block.id_cmp != null) clone.block.id_cmp = (string[])this.block.id_cmp.Clone();
            if (this.block.name_cmp != null) clone.block.name_cmp = (string[])this.block.name_cmp.Clone();
            if (this.block.tam_cmp != null) clone.block.tam_cmp = (uint[])this.block.tam_cmp.Clone();
            if (this.block.value_cmp != null) clone.block.value_cmp = (string[])this.block.value_cmp.Clone();
            if (this.block.write_cmp != null) clone.block.write_cmp = (bool[])this.block.write_cmp.Clone();
            return clone;
        }

        public ptcBInfo()
        {
            _exception = null;
            this.block.ID_Block = "INFO GRAL";
            this.block.n_campos = CANT_INFO_PARAM;
            this.block.id_cmp = new string[this.block.n_campos];
            this.block.name_cmp = new string[this.block.n_campos];
            this.block.tam_cmp = new uint[this.block.n_campos];
            this.block.value_cmp = new string[this.block.n_campos];
            this.block.write_cmp = new bool[this.block.n_campos];
            for (int i = 0; i < CANT_INFO_PARAM; i++)
            {
                this.block.tam_cmp[i] = FADQ_BINFO_TAM_CMP;
                this.block.id_cmp[i] = INFO_GRAL_ID_CMP[i];
                this.block.name_cmp[i] = INFO_GRAL_NAME_CMP[i];
                this.block.value_cmp[i] = "";
                this.block.write_cmp[i] = true;
                for (int w = 0; w < INFO_GRAL_ID_RO.Length; w++)
                {
                    if (INFO_GRAL_ID_CMP[i] == INFO_GRAL_ID_RO[w])
                    {
                        this.block.write_cmp[i] = false;
                        break;
                    }
                }
            }
            // 15 fields of 89 bytes plus the 1-byte count give 15 × 89 + 1 = 1336; GenInfo adds
            // the 14-byte header (10 id + 4 size) for a total of 1350 bytes.
            this.block.tam_block = 1336;
        }
        /// <summary>
        /// Empties every value but keeps ids, names, sizes and write flags.
        /// </summary>
        public void ClearValues()
        {
            for (int i = 0; i < CANT_INFO_PARAM; i++)
                this.block.value_cmp[i] = "";
        }
        /// <summary>
        /// Linear, case-sensitive search over the 15 ids; info is reset first, so on a miss the
        /// caller gets an empty InfoItem and false.
        /// </summary>
        public bool GetItem(string id, ref InfoItem info)
        {
            info = new InfoItem();
            for (byte i = 0; i < CANT_INFO_PARAM; i++)
            {
                if (this.block.id_cmp[i] == id)
                {
                    info.id = id;
                    info.name = block.name_cmp[i];
                    info.value = block.value_cmp[i];
                    info.write = block.write_cmp[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Always returns a new array of all 15 entries in block order, read-only ones included.
        /// </summary>
        public void GetList(ref InfoItem[] lstinfo)
        {
            lstinfo = new InfoItem[CANT_INFO_PARAM];
            for (byte i = 0; i < CANT_INFO_PARAM; i++)
            {
                lstinfo[i].id = this.block.id_cmp[i];
                lstinfo[i].name = block.name_cmp[i];
                lstinfo[i].value = block.value_cmp[i];
                lstinfo[i].write = block.write_cmp[i];
            }
        }
        /// <summary>
        /// Rejects only a null list or one longer than 15; unknown ids are ignored and the call
        /// still returns true. A matching id has its value written only when its write flag is set;
        /// otherwise the inner search stops. If the list repeats an id, the later entry wins.
        /// </summary>
        public bool SetList(InfoItem[] lstinfo)
        {
            if (lstinfo == null) return false;
            if (lstinfo.Length > CANT_INFO_PARAM) return false;
            for (int i = 0; i < lstinfo.Length; i++)
            {
                for (byte j = 0; j < CANT_INFO_PARAM; j++)
                {
                    if (this.block.id_cmp[j] == lstinfo[i].id)
                    {
                        if (!block.write_cmp[j]) break;
                        block.value_cmp[j] = lstinfo[i].value;
                    }
                }

            }
            return true;
        }
        /// <summary>
        /// num of 15 or more returns false; on success all four fields of info are overwritten.
        /// </summary>
        public bool GetItem(int num, ref InfoItem info)
        {
            if (num >= CANT_INFO_PARAM) return false;
            info.id = this.block.id_cmp[num];
            info.name = block.name_cmp[num];
            info.value = block.value_cmp[num];
            info.write = block.write_cmp[num];
            return true;
        }

        /// <summary>
        /// value is left untouched when the id is not found.
        /// </summary>
        public bool GetStsWrite_fID(string id_param, ref bool value)
        {
            for (byte i = 0; i < CANT_INFO_PARAM; i++)
            {
                if (this.block.id_cmp[i] == id_param)
                {
                    value = block.write_cmp[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false both for an unknown id and for a read-only one, so the result alone cannot
        /// tell the two apart.
        /// </summary>
        public bool SetValueByID(string id_param, string value)
        {
            for (byte i = 0; i < CANT_INFO_PARAM; i++)
            {
                if (this.block.id_cmp[i] == id_param)
                {
                    if (!block.write_cmp[i]) return false;
                    block.value_cmp[i] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses tam_src bytes of buf_src from off_src into a local BInfoGral and copies it into
        /// this.block only after every field is read, so an ERR return leaves stored values
        /// unchanged. The layout is a 10-byte id, a 4-byte size in the given align and a 1-byte
        /// count, then per field a 10-byte id, 15-byte name, 4-byte size and that many value bytes.
        /// When bchg is given, its writable values replace the parsed ones and are also written
        /// back into buf_src.
        /// </summary>
        public ReturnCodes LoadInfo(byte[] buf_src, int off_src, int tam_src, byte align, ptcBInfo bchg = null)
        {
            BInfoGral info;

            info = new BInfoGral();
            int off_ini = off_src;

            if (buf_src == null) return ReturnCodes.ERR;
            if (off_src < 0) return ReturnCodes.ERR;
            // Checks that the whole region lies inside the buffer before any read.
            if (buf_src.Length < (off_src + tam_src)) return ReturnCodes.ERR;

            try
            {
                // Reads with length 9 from a 10-byte slot, then the offset skips all 10.
                info.ID_Block = Convertion.Byte_to_String(buf_src, off_src, 9);
                off_src += 10;
                if (info.ID_Block != this.block.ID_Block) return ReturnCodes.ERR;
                Convertion.Byte_to_UInt32(buf_src, off_src, ref info.tam_block, align);
                off_src += 4;
                // The stored size counts everything after the 14-byte header; for the default
                // block, 1336 + 14 must equal tam_src, so tam_src is 1350.
                if ((info.tam_block + 14) != tam_src) return ReturnCodes.ERR;
                byte n_campos = buf_src[off_src];
                info.n_campos = n_campos;
                off_src++;

                if ((n_campos != CANT_INFO_PARAM) && (n_campos != CANT_INFO_PARAM_VALID)) return ReturnCodes.ERR;

                info.id_cmp = new string[n_campos];
                info.name_cmp = new string[n_campos];
                info.tam_cmp = new uint[n_campos];
                info.value_cmp = new string[n_campos];
                for (byte i = 0; i < n_campos; i++)
                {
                    info.id_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 9);
                    off_src += 10;
                    // Field ids must come in the same order as this.block.id_cmp, so reordered
                    // data is rejected.
                    if (info.id_cmp[i] != this.block.id_cmp[i]) return ReturnCodes.ERR;
                    info.name_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 14);
                    off_src += 15;
                    Convertion.Byte_to_UInt32(buf_src, off_src, ref info.tam_cmp[i], align);
                    off_src += 4;
                    // Limits a field's size to the bytes left in the region; for the first field
                    // with off_ini 0 and tam_src 1350, off_src here is 15 + 10 + 15 + 4 = 44,
                    // leaving 1306 bytes.
                    if (info.tam_cmp[i] > (off_ini + tam_src - off_src)) return ReturnCodes.ERR;
                    info.value_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, (int)info.tam_cmp[i] - 1);
                    if (bchg != null)
                    {
                        InfoItem item;
                        item = new InfoItem();
                        // Only writable entries of bchg apply; read-only ones keep the value taken
                        // from the buffer.
                        if (bchg.GetItem(info.id_cmp[i], ref item))
                        {
                            if (item.write == true)
                            {
                                info.value_cmp[i] = item.value;
                                // Rewrites the value slot in buf_src in place, at the field's
                                // stored size, before off_src moves past it, so the caller's
                                // buffer changes.
                                Convertion.String_to_Byte(info.value_cmp[i], ref buf_src, off_src, (int)info.tam_cmp[i]);
                            }
                        }
                    }
                    off_src += (int)info.tam_cmp[i];
                }
                //Salvar la información
                this.block.tam_block = info.tam_block;
                // Names, sizes and values are replaced, while ids and write flags stay as the
                // constructor built them; with 14 fields, the 15th entry keeps its previous
                // values.
                for (byte i = 0; i < n_campos; i++)
                {
                    this.block.name_cmp[i] = info.name_cmp[i];
                    this.block.tam_cmp[i] = info.tam_cmp[i];
                    this.block.value_cmp[i] = info.value_cmp[i];
                }
                return ReturnCodes.OK;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Writes the layout LoadInfo reads into a new buffer of 14 + tam_block bytes. tam_block
        /// must equal the field sizes plus 1 for the count; otherwise the writes either run past
        /// the end, which is caught and returned as ERR, or leave unused bytes at the end.
        /// </summary>
        public ReturnCodes GenInfo(ref byte[] buf_dst, byte align)
        {
            int index = 0;

            buf_dst = new byte[14 + this.block.tam_block];
            try
            {
                // The widths 10, 15 and 4 match the offsets LoadInfo skips.
                Convertion.String_to_Byte(this.block.ID_Block, ref buf_dst, index, 10);
                index += 10;
                Convertion.UInt32_to_Byte(this.block.tam_block, ref buf_dst, index, align);
                index += 4;
                byte n_cmp = this.block.n_campos;
                buf_dst[index] = n_cmp;
                index++;

                for (byte i = 0; i < n_cmp; i++)
                {
                    Convertion.String_to_Byte(this.block.id_cmp[i], ref buf_dst, index, 10);
                    index += 10;
                    Convertion.String_to_Byte(this.block.name_cmp[i], ref buf_dst, index, 15);
                    index += 15;
                    Convertion.UInt32_to_Byte(this.block.tam_cmp[i], ref buf_dst, index, align);
                    index += 4;
                    Convertion.String_to_Byte(this.block.value_cmp[i], ref buf_dst, index, (int)this.block.tam_cmp[i]);
                    index += (int)this.block.tam_cmp[i];
                }

                return ReturnCodes.OK;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Deletes any existing file, then writes the GenInfo buffer followed by 60 bytes of
        /// header.model, 60 bytes of header.firmware and a 2-byte CRC; with the default block, the
        /// file is 1350 + 122 = 1472 bytes.
        /// </summary>
        public bool SaveFile(string fullname, byte align, ptcDef.HeaderFiles header)
        {
            try
            {
                byte[] buffer = null;
                FileInfo file = new FileInfo(fullname);

                if (GenInfo(ref buffer, align) != ReturnCodes.OK) return false;

                if (file.Exists) file.Delete();
                BinaryWriter writer = new BinaryWriter(file.OpenWrite());
                int tam = buffer.Length;
                // 122 = 60 + 60 + 2.
                Array.Resize<byte>(ref buffer, tam + 122);
                
                Convertion.String_to_Byte(header.model, ref buffer, tam, 60);
                tam += 60;
                Convertion.String_to_Byte(header.firmware, ref buffer, tam, 60);
                tam += 60;

                // The CRC starts at 0xFFFF and covers the info block and both header strings, that
                // is, everything before the CRC itself; it is stored with align 1 whatever align
                // was passed, and LoadFile reads it the same way.
                ushort crc = 0xFFFF;
                ptcDef.CalculeCRC(buffer, 0, tam, ref crc);
                Convertion.UInt16_to_Byte(crc, ref buffer, tam, 1);
                tam += 2;

                writer.BaseStream.Write(buffer, 0, tam);
                writer.Close();

                return true;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
        }
        /// <summary>
        /// Splits the file into the info block and its last 122 bytes, checks the CRC, then hands
        /// the block to LoadInfo without bchg; a file of 122 bytes or fewer is rejected.
        /// </summary>
        public bool LoadFile(string fullname, byte align)
        {
            try
            {
                FileInfo file = new FileInfo(fullname);

                if (!file.Exists) return false;

                BinaryReader reader = new BinaryReader(file.OpenRead());
                int x = (int)reader.BaseStream.Length;
                if (x <= 122) return false;
                byte[] buffer = new byte[x - 122];
                reader.BaseStream.Read(buffer, 0, x - 122);
                byte[] bufValid = null;
                bufValid = new byte[122];
                reader.BaseStream.Read(bufValid, 0, 122);

                reader.Close();

                int index = 0;
                string s = Convertion.Byte_to_String(bufValid, index, 59);
                index += 60;
                s = Convertion.Byte_to_String(bufValid, index, 59);
                index += 60;
                // The stored CRC sits at trailer offset 120, after the two 60-byte strings.
                ushort crcValid = 0;
                Convertion.Byte_to_UInt16(bufValid, index, ref crcValid, 1);

                // Running the CRC over the block and then the first 120 trailer bytes from the
                // same start value covers the same bytes in the same order as SaveFile, so an
                // unchanged file matches.
                ushort crc = 0xFFFF;
                ptcDef.CalculeCRC(buffer, 0, x - 122, ref crc);
                ptcDef.CalculeCRC(bufValid, 0, 120, ref crc);
                if (crc != crcValid) return false;
                int len = x - 122;

                // len is the block size, and LoadInfo requires it to equal the stored tam_block +
                // 14.
                if (LoadInfo(buffer, 0, len, align) != ReturnCodes.OK) return false;

                return true;
            }
            catch (Exception ex)
            {
                this._exception = ex;
                return false;
            }
        }
    }
}
