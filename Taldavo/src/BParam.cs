/*
 * Builds a fixed two-field plot parameter block holding a time base and a distance base, and
 * serializes it to bytes. The constructor fills the BParam struct with IDs, names, per-field sizes
 * and default values and totals them into tam_block. GenBlock then allocates a new buffer and
 * writes a 10-byte block ID, the 4-byte size, the field count, and each field's header and value,
 * passing the caller's align flag to the Convertion helpers. A write failure is caught and kept in
 * exception until ClearException resets it.
 */
using System;
using System.Windows.Forms;

namespace Taldavo
{
    /// <summary>
    /// Plot resolution block holding two fields, time base and distance base, each stored as a
    /// 4-byte uint.
    /// </summary>
    public class ptcBParam : ICloneable
    {
        /// <summary>
        /// Sizes every per-field array and bounds the constructor loop, so it must match the length
        /// of PARAM_ID_CMP and PARAM_NAME_CMP or indexing throws.
        /// </summary>
        public const byte CANT_PARAM_CAMPOS = 2;

        public enum ReturnCodes { OK, ERR }

        /// <summary>
        /// Because this is a struct, MemberwiseClone copies its scalar fields by value, but its
        /// array fields still point at the original's arrays until Clone replaces them.
        /// </summary>
        public struct BParam
        {
            public string ID_Block;
            public uint tam_block;
            public byte n_campos;
            public string[] id_cmp;
            public string[] name_cmp;
            public uint[] tam_cmp;
            public byte[][] data_cmp;
            /// <summary>
            /// The field values live in these two members, not in data_cmp, which the constructor
            /// leaves null.
            /// </summary>
            public uint d_btime;
            public uint d_bdistance;
        }
        /// <summary>
        /// The order here is the wire order. GenBlock switches on this array rather than on
        /// block.id_cmp.
        /// </summary>
        public static readonly string[] PARAM_ID_CMP = new string[] {PARAM_ID_CMP_BTIME, PARAM_ID_CMP_BDISTANCE};
        public static readonly string[] PARAM_NAME_CMP = new string[] { "Resol Tiempo", "ResolDistancia" };

        /// <summary>
        /// These must be constants to serve as case labels in the switches; each fits the 10-byte
        /// ID slot GenBlock writes.
        /// </summary>
        public const string PARAM_ID_CMP_BTIME = "B_TIME";
        public const string PARAM_ID_CMP_BDISTANCE = "B_DISTANC";
        public const uint BASE_TIME_DEFAULT = 1000;
        public const uint BASE_DISTANCE_DEFAULT = 1;
        private BParam block;

        private Exception _exception;
        public Exception exception { get { return _exception; } }
        public void ClearException() { _exception = null; }

        public object
            Clone()
        {
            // The outer data_cmp array is copied, but the inner byte arrays stay shared with the
            // original.
            ptcBParam clone = (ptcBParam)this.MemberwiseClone();
            if (this.block.id_cmp != null) clone.block.id_cmp = (string[])this.block.id_cmp.Clone();
            if (this.block.name_cmp != null) clone.block.name_cmp = (string[])this.block.name_cmp.Clone();
            if (this.block.tam_cmp != null) clone.block.tam_cmp = (uint[])this.block.tam_cmp.Clone();
            if (this.block.data_cmp != null) clone.block.data_cmp = (byte[][])this.block.data_cmp.Clone();
            return clone;
        }

        public ptcBParam()
        {
            _exception = null;
            this.block.ID_Block = "PARAMPLOT";
            this.block.n_campos = CANT_PARAM_CAMPOS;
            this.block.id_cmp = new string[this.block.n_campos];
            this.block.name_cmp = new string[this.block.n_campos];
            this.block.tam_cmp = new uint[this.block.n_campos];
            this.block.data_cmp = new byte[this.block.n_campos][];
            // 1 byte for n_campos, then 29 bytes of per-field header (10 + 15 + 4) and 4 data
            // bytes per field. 1 + 2 × 33 = 67.
            this.block.tam_block = 1;
            for (int i = 0; i < CANT_PARAM_CAMPOS; i++)
            {
                this.block.tam_block += 29;
                this.block.id_cmp[i] = PARAM_ID_CMP[i];
                this.block.name_cmp[i] = PARAM_NAME_CMP[i];
                this.block.data_cmp[i] = null;
                this.block.tam_cmp[i] = 0;

                // An ID with no matching case adds nothing to tam_cmp, so that field would count
                // only its 29 header bytes.
                switch (PARAM_ID_CMP[i])
                {
                    case PARAM_ID_CMP_BTIME:
                        this.block.d_btime = BASE_TIME_DEFAULT;
                        this.block.tam_cmp[i] += sizeof(uint);
                        break;
                    case PARAM_ID_CMP_BDISTANCE:
                        this.block.d_bdistance = BASE_DISTANCE_DEFAULT;
                        this.block.tam_cmp[i] += sizeof(uint);
                        break;
                }
                this.block.tam_block += this.block.tam_cmp[i];
            }
        }

        /// <summary>
        /// This size excludes the 14-byte ID and size header that GenBlock adds in front.
        /// </summary>
        public uint block_tam { get { return this.block.tam_block; } }
        
        public ReturnCodes GenBlock(ref byte[] buf_dst, byte align)
        {
            int index = 0;

            // 14 header bytes plus 67 gives an 81-byte buffer by default.
            buf_dst = new byte[14 + this.block.tam_block];
            try
            {
                Convertion.String_to_Byte(this.block.ID_Block, ref buf_dst, index, 10);
                index += 10;
                // The size written is tam_block, 67 by default, which does not count these first
                // 14 bytes.
                Convertion.UInt32_to_Byte(this.block.tam_block, ref buf_dst, index, align);
                index += 4;
                byte n_cmp = this.block.n_campos;
                buf_dst[index] = n_cmp;
                index++;

                // Offsets run 10 + 4 + 1 = 15, then 33 per field, ending at 15 + 66 = 81, exactly
                // the buffer length; a larger tam_cmp would overrun it.
                for (byte i = 0; i < n_cmp; i++)
                {
                    Convertion.String_to_Byte(this.block.id_cmp[i], ref buf_dst, index, 10);
                    index += 10;
                    Convertion.String_to_Byte(this.block.name_cmp[i], ref buf_dst, index, 15);
                    index += 15;
                    Convertion.UInt32_to_Byte(this.block.tam_cmp[i], ref buf_dst, index, align);
                    index += 4;
                    switch (PARAM_ID_CMP[i])
                    {
                        case PARAM_ID_CMP_BTIME:
                            Convertion.UInt32_to_Byte(this.block.d_btime, ref buf_dst, index, align);
                            break;
                        case PARAM_ID_CMP_BDISTANCE:
                            Convertion.UInt32_to_Byte(this.block.d_bdistance, ref buf_dst, index, align);
                            break;
                    }
                    // Advances by the declared field size whether or not the switch wrote data.
                    index += (int)this.block.tam_cmp[i];
                }

                return ReturnCodes.OK;
            }
            catch (Exception ex)
            {
                // The caught exception stays stored until ClearException is called, and a later
                // failure overwrites it.
                this._exception = ex;
                return ReturnCodes.ERR;
            }
        }
    }
}
