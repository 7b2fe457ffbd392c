/*
 * Converts between .NET values and raw byte buffers at a given offset, and does geodesic distance
 * and angle arithmetic on the WGS84 ellipsoid through Gavaghan.Geodesy. The writers (*_to_Byte)
 * and most readers (Byte_to_*) take a buffer, an offset and usually an align byte that picks the
 * byte order. They report a short buffer or an exception by returning false instead of throwing.
 * Strings are fixed-size, zero-terminated fields in code page 1252. Dates are packed
 * year/month/day(/hour/minute/second) fields, and the date readers rebuild text and hand it to
 * CheckDate for parsing. Every member is static and the only shared data are the constants.
 */
using System;
using System.Text;

using Gavaghan.Geodesy;//libreria para calcular posiciones GPS



namespace Taldavo
{
    public class Convertion
    {
        /// <summary>
        /// Byte-order selector passed as align. Every method tests only for FMT_MOTOROLA, so
        /// FMT_INTEL and any other value take the branch that keeps BitConverter's host order,
        /// which is least significant byte first on a little-endian host.
        /// </summary>
        public const byte FMT_INTEL = 0;
        /// <summary>
        /// Selects reversed byte order. On a little-endian host this yields most significant byte
        /// first; for example 0x1234 is stored as 0x12 0x34.
        /// </summary>
        public const byte FMT_MOTOROLA = 1;
        /// <summary>
        /// Code page 1252 is single-byte, so one character encodes to one byte; String_to_Byte
        /// relies on this when it copies len bytes for len characters.
        /// </summary>
        public const int  CODE_PAGE = 1252; //identificador para el standar de character para la conversion:  http://msdn.microsoft.com/en-us/library/ms776446.aspx

        /// <summary>
        /// Writes the two bytes of src at dst[of_dst] in the order chosen by align. It returns
        /// false when dst has fewer than of_dst + 2 bytes, or when an exception is swallowed (null
        /// dst, negative offset). dst is passed by ref but is never replaced here.
        /// </summary>
        public static bool Int16_to_Byte(Int16 src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[2];
            try
            {
                // Checking length before writing means a too-short buffer is rejected with nothing
                // written.
                if (dst.Length < (2 + of_dst))
                {
                    return false;
                }
                
                dw = BitConverter.GetBytes(src);
                if (align == FMT_MOTOROLA)
                {
                    // Maps dst[of_dst] = dw[1] and dst[of_dst + 1] = dw[0]. Example: 0x1234 gives
                    // host bytes 0x34 0x12, which are written as 0x12 0x34.
                    for (i = 1; i >= 0; i--) //desde 1 hasta 0
                    {
                        dst[of_dst + i] = dw[1 - i]; //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 1; i++)//desde 0 hasta 1
                    { 
                        dst[of_dst + i] = dw[i];//recupera el byte
                    }
                }
                return true;
            }
            catch
            {
            }
            // Reached only when the catch above swallowed an exception.
            return false;
        }
        /// <summary>
        /// Same layout and failure rules as Int16_to_Byte; the two differ only in the accepted
        /// type.
        /// </summary>
        public static bool UInt16_to_Byte(UInt16 src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[2];
            try
            {
                if (dst.Length < (2 + of_dst))
                {
                    return false;
                }

                dw = BitConverter.GetBytes(src);
                if (align == FMT_MOTOROLA)
                {
                    for (i = 1; i >= 0; i--)  //desde 1 hasta 0
                    {
                        dst[of_dst + i] = dw[1 - i]; //recuepera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 1; i++)//desde 0 hasta 1
                    { 
                        dst[of_dst + i] = dw[i]; //recuepera el byte
                    }
                }
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Writes the 4 IEEE 754 bytes of src. Example: 1.0f has host bytes 00 00 80 3F;
        /// FMT_MOTOROLA writes 3F 80 00 00 and any other align keeps 00 00 80 3F.
        /// </summary>
        public static bool Single_to_Byte(Single src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[4];
            try
            {
                if (dst.Length < (4 + of_dst))
                {
                    return false;
                }
                dw = BitConverter.GetBytes(src);
                if (align == FMT_MOTOROLA)
                {
                    // dst[of_dst + i] takes dw[3 - i], reversing all four bytes.
                    for (i = 3; i >= 0; i--) //desde 3 hasta 0
                    { 
                        dst[of_dst + i] = dw[3 - i];//recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)//desde 0 hasta 3
                    { 
                        dst[of_dst + i] = dw[i];//recupera el byte
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the 8 bytes of a double with the same reversal rule. Example: 1.0 in FMT_MOTOROLA
        /// becomes 3F F0 followed by six zero bytes.
        /// </summary>
        public static bool Double_to_Byte(Double src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[8];
            try
            {
                if (dst.Length < (8 + of_dst))
                {
                    return false;
                }
                dw = BitConverter.GetBytes(src);
                if (align == FMT_MOTOROLA)
                {
                    for (i = 7; i >= 0; i--) //desde 7 hasta 0
                    {
                        dst[of_dst + i] = dw[7 - i];//recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 7; i++)//desde 0 hasta 7
                    { 
                        dst[of_dst + i] = dw[i];//recupera el byte
                    }    
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Stores src as a zero-terminated field of tam bytes at dst[of_dst], holding at most tam -
        /// 1 characters. When dst is null a tam-byte array is created and handed back through ref.
        /// With of_dst &gt; 0 that new array fails the length check, so the caller gets false
        /// together with the new array.
        /// </summary>
        public static bool String_to_Byte(string src, ref byte[] dst, int of_dst, int tam)
        {
            System.Text.Encoding srtEncoding = System.Text.Encoding.GetEncoding(CODE_PAGE);
            try
            {
                int len = 0;
                // At least one byte is needed for the terminator, so tam of 0 or less is rejected.
                if (tam < 1)
                {
                    return false;
                }
                if(dst== null)
                {
                    dst = new byte[tam];

                }
                
                if (dst.Length < (tam + of_dst))
                {
                    return false;
                }
                // A null or empty src is stored as just the terminator.
                if (String.IsNullOrEmpty(src))
                {
                    len = 0;
                }
                else
                {
                    len = src.Length;
                }
                // Truncates to leave room for the terminator. Example: tam = 5 and src = "HELLO!"
                // gives len = 4, so "HELL" plus a zero byte is written.
                if (len > (tam - 1))
                {
                    len = (tam - 1);
                }
                if (len > 0)
                {
                    // The whole string is encoded, then only its first len bytes are copied.
                    Buffer.BlockCopy(srtEncoding.GetBytes(src), 0, dst, of_dst, len); //copia desde Source la cantidad indicada de bytes en el destino con el arity indicado of_dr
                }
                // Terminator placed right after the copied text; bytes after it up to tam keep
                // their previous contents.
                dst[len + of_dst] = 0;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes a 4-byte signed integer. Example: 0x01020304 in FMT_MOTOROLA becomes 01 02 03 04;
        /// any other align writes 04 03 02 01 on a little-endian host.
        /// </summary>
        public static bool Int32_to_Byte(Int32 src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[4];
            try
            {
                if (dst.Length < (4 + of_dst))
                {
                    return false;
                }
                dw = BitConverter.GetBytes(src);
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--) //desde 3 hasta 0
                    {
                        dst[of_dst + i] = dw[3 - i];//recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)//desde 0 hasta 3
                    {
                        dst[of_dst + i] = dw[i];//recupera el byte
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Unsigned counterpart of Int32_to_Byte with identical layout and failure rules.
        /// </summary>
        public static bool UInt32_to_Byte(UInt32 src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[4];
            try
            {
                if (dst.Length < (4 + of_dst))
                {
                    return false;
                }
                dw = BitConverter.GetBytes(src);
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--)//desde 3 hasta 0
                    {
                        dst[of_dst + i] = dw[3 - i];//recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)//desde 0 hasta 3
                    {
                        dst[of_dst + i] = dw[i];//recupera el byte
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes 8 bytes, fully reversed for FMT_MOTOROLA.
        /// </summary>
        public static bool UInt64_to_Byte(UInt64 src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[8];
            try
            {
                if (dst.Length < (8 + of_dst))
                {
                    return false;
                }
                dw = BitConverter.GetBytes(src);
                if (align == FMT_MOTOROLA)
                {
                    for (i = 7; i >= 0; i--)//desde 7 hasta 0
                    {
                        dst[of_dst + i] = dw[7 - i];//recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 7; i++)//desde 0 hasta 7
                    {
                        dst[of_dst + i] = dw[i]; //recupera el byte
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Packs a date into 4 bytes: year as a 2-byte field in align order, then one byte each for
        /// month and day. The time of day is dropped. Byte_to_Fecha reads this layout back.
        /// </summary>
        public static bool Fecha_to_Byte(DateTime src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[4];
            try
            {
                if (dst.Length < (4 + of_dst))
                {
                    return false;
                }
                // DateTime years lie in 1..9999, so the cast to UInt16 loses nothing.
                UInt16 year = (UInt16)src.Year;
                dw = BitConverter.GetBytes(year);
                if (align == FMT_MOTOROLA)
                {
                    for (i = 1; i >= 0; i--)//desde 1 hasta 0
                    {
                        dst[of_dst + i] = dw[1 - i];//recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 1; i++)//desde 0 hasta 1
                    {
                        dst[of_dst + i] = dw[i];//recupera el byte
                    }
                }
                // Moves the local offset past the year field; the caller's offset is unaffected.
                of_dst += 2;
                dst[of_dst] = (byte)src.Month;
                dst[of_dst + 1] = (byte)src.Day;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Packs a date and time into 7 bytes: year (2 bytes in align order), then month, day,
        /// hour, minute and second as single bytes. Milliseconds are dropped. Byte_to_FH reads this
        /// layout back.
        /// </summary>
        public static bool FH_to_Byte(DateTime src, ref byte[] dst, int of_dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[2];
            try
            {
                // All 7 bytes are checked before any write, so a short buffer is never partly
                // filled.
                if (dst.Length < (7 + of_dst))
                {
                    return false;
                }
                UInt16 year = (UInt16)src.Year;
                dw = BitConverter.GetBytes(year);
                if (align == FMT_MOTOROLA)
                {
                    for (i = 1; i >= 0; i--)//desde 1 hasta 0
                    {
                        dst[of_dst + i] = dw[1 - i]; //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 1; i++)//desde 0 hasta 1
                    {
                        dst[of_dst + i] = dw[i];//recupera el byte
                    }
                }
                of_dst += 2;
                dst[of_dst] = (byte)src.Month;
                dst[of_dst+1] = (byte)src.Day;
                dst[of_dst+2] = (byte)src.Hour;
                dst[of_dst+3] = (byte)src.Minute;
                dst[of_dst+4] = (byte)src.Second;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Stores the low 24 bits of src as three bytes, most significant first, whatever the host
        /// order. Example: 0x00AABBCC becomes AA BB CC, and bits 24 to 31 are ignored.
        /// </summary>
        public static bool Color_to_Byte(uint src, ref byte[] dst, int of_dst)
        {
            try
            {
                if (dst.Length < (3 + of_dst))
                {
                    return false;
                }
                dst[of_dst++] = (byte)((src & 0x00FF0000) >> 16);
                dst[of_dst++] = (byte)((src & 0x0000FF00) >> 8);
                dst[of_dst++] = (byte)(src & 0x000000FF);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Reads a 2-byte signed value at src[of_src]. FMT_MOTOROLA reverses the bytes, so 0x12
        /// 0x34 reads as 0x1234. Any other align reads them in host order (0x3412 on a
        /// little-endian host) and also rewrites those two source bytes in reverse order. A second
        /// such read of the same buffer therefore gives 0x1234. Byte_to_UInt16_NO_Swap leaves src
        /// unchanged.
        /// </summary>
        public static bool Byte_to_Int16(byte[] src, int of_src, ref Int16 dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[2];
            try
            {
                if (src.Length < (2 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 1; i >= 0; i--) //desde 1 hasta 0
                    {
                        dw[1 - i] = src[of_src + i]; //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 1; i++)
                    { 
                        dw[i] = src[of_src + i];  //recupera el byte
                    }
                    // Writes the reversed pair back into src, so the caller's buffer is changed by
                    // this call.
                    for (i = 1; i >= 0; i--)    //desde 1 hasta 0
                    {
                        src[of_src + i] = dw[1 - i];//recupera el byte
                    }
                }
                // BitConverter decodes dw in host order, which is why the reversal above yields a
                // big-endian reading.
                dst = BitConverter.ToInt16(dw, 0);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Reads a 2-byte unsigned value. The non-Motorola branch rewrites the two source bytes in
        /// reverse order, as in Byte_to_Int16. The date readers call this for their year field, so
        /// they change src the same way.
        /// </summary>
        public static bool Byte_to_UInt16(byte[] src, int of_src, ref UInt16 dst, byte align)
        {
            byte[] dw = new byte[2];
            int i = 0;
            try
            {
                if (src.Length < (2 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 1; i >= 0; i--)
                    {
                        dw[1 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 1; i++)
                    {
                        dw[i] = src[of_src + i];    //recupera el byte
                    }
                    for (i = 1; i >= 0; i--)
                    {
                        src[of_src + i] = dw[1 - i];  //recupera el byte
                    }
                }
                dst = BitConverter.ToUInt16(dw, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Same decoding as Byte_to_UInt16, but src is only read. Repeated calls on one buffer
        /// always return the same value.
        /// </summary>
        public static bool Byte_to_UInt16_NO_Swap(byte[] src, int of_src, ref UInt16 dst, byte align)
        {
            byte[] dw = new byte[2];
            int i = 0;
            try
            {
                if (src.Length < (2 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 1; i >= 0; i--)
                    {
                        dw[1 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 1; i++)
                    {
                        dw[i] = src[of_src + i];    //recupera el byte
                    }
                }
                dst = BitConverter.ToUInt16(dw, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Reads 4 bytes as UInt32. FMT_MOTOROLA decodes 01 02 03 04 as 0x01020304. Any other align
        /// decodes host order and then writes the four source bytes back reversed.
        /// </summary>
        public static bool Byte_to_UInt32(byte[] src, int of_src, ref UInt32 dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[4];

            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--)
                    {
                        dw[3 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)
                    {
                        dw[i] = src[of_src + i];    //recupera el byte
                    }

                    // Reverses src[of_src..of_src + 3] in place after they were copied to dw.
                    for (i = 3; i >= 0; i--)
                    {
                        src[of_src + i] = dw[3 - i];  //recupera el byte
                    }
                }
                dst = BitConverter.ToUInt32(dw, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// UInt32 read without changing src; the result matches Byte_to_UInt32 for the same bytes
        /// and align.
        /// </summary>
        public static bool Byte_to_UInt32_NO_Swap(byte[] src, int of_src, ref UInt32 dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[4];

            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--)
                    {
                        dw[3 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)
                    {
                        dw[i] = src[of_src + i];    //recupera el byte
                    }
                }
                dst = BitConverter.ToUInt32(dw, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Int32 read without changing src.
        /// </summary>
        public static bool Byte_to_Int32_NO_Swap(byte[] src, int of_src, ref Int32 dst, byte align)
        {
            int i = 0;
            byte[] dw = new byte[4];

            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--)
                    {
                        dw[3 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)
                    {
                        dw[i] = src[of_src + i];    //recupera el byte
                    }
                }
                dst = BitConverter.ToInt32(dw, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Int32 read with the same in-place reversal of src in the non-Motorola branch as
        /// Byte_to_UInt32.
        /// </summary>
        public static bool Byte_to_Int32(byte[] src, int of_src, ref Int32 dst, byte align)
        {
            int i = 0;
            byte[] double_word = new byte[4];
            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--)
                    {
                        double_word[3 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)
                    {
                        double_word[i] = src[of_src + i];  //recupera el byte
                    }

                    for (i = 3; i >= 0; i--)
                    {
                        src[of_src + i] = double_word[3 - i];    //recupera el byte
                    }
                }
                dst = BitConverter.ToInt32(double_word, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
         /// <summary>
         /// Reads a 4-byte IEEE 754 float. With FMT_MOTOROLA, 3F 80 00 00 decodes to 1.0f. The
         /// other branch also reverses the source bytes in place.
         /// </summary>
         public static bool Byte_to_Single(byte[] src, int of_src, ref Single dst, byte align)
        {
            int i = 0;
            byte[] double_word = new byte[4];
            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--)
                    {
                        double_word[3 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)
                    {
                        double_word[i] = src[of_src + i];  //recupera el byte
                    }

                    for (i = 3; i >= 0; i--)
                    {
                        src[of_src + i] = double_word[3 - i];    //recupera el byte
                    }
                }
                dst = BitConverter.ToSingle(double_word, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
         /// <summary>
         /// Float read that leaves src unchanged.
         /// </summary>
         public static bool Byte_to_Single_NO_Swap(byte[] src, int of_src, ref Single dst, byte align)
        {
            int i = 0;
            byte[] double_word = new byte[4];
            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 3; i >= 0; i--)
                    {
                        double_word[3 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 3; i++)
                    {
                        double_word[i] = src[of_src + i];  //recupera el byte
                    }
                }
                dst = BitConverter.ToSingle(double_word, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Reads an 8-byte double without changing src. FMT_MOTOROLA decodes 3F F0 00 00 00 00 00
        /// 00 as 1.0.
        /// </summary>
        public static bool Byte_to_Double_NO_Swap(byte[] src, int of_src, ref Double dst, byte align)
        {
            int i = 0;
            byte[] double_word = new byte[8];
            try
            {
                if (src.Length < (8 + of_src))
                {
                    return false;
                }
                if (align == FMT_MOTOROLA)
                {
                    for (i = 7; i >= 0; i--)
                    {
                        double_word[7 - i] = src[of_src + i];  //recupera el byte
                    }
                }
                else
                {
                    for (i = 0; i <= 7; i++)
                    {
                        double_word[i] = src[of_src + i];  //recupera el byte
                    }
                }
                dst = BitConverter.ToDouble(double_word, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Decodes a zero-terminated code page 1252 field of at most tam_src bytes starting at
        /// src[of_src]. Unlike the other readers, it reports failure by returning an empty string,
        /// for an offset at or past the end or any exception.
        /// </summary>
        public static string Byte_to_String(byte[] src, int of_src, int tam_src)
        {
            System.Text.Encoding srtEncoding = System.Text.Encoding.GetEncoding(CODE_PAGE);
            int i = 0;
            int len = 0;
            try
            {
                len = src.Length;
                if (of_src >= len)
                {
                    return "";
                }
                // Stops at the first zero byte. If none is found, i ends at len - of_src, the
                // number of bytes left in the array.
                for (i = 0; i <= (len - of_src - 1); i++)
                {
                    if ((src[of_src + i]) == 0)
                    {
                        break;
                    }
                }
                // Caps the length at the field size. Example: bytes "ABCDEF" with no zero and
                // tam_src = 4 give "ABCD"; "AB" followed by a zero gives "AB".
                if (i > tam_src)
                {
                    i = tam_src;
                }
                return srtEncoding.GetString(src, of_src , i); //devuelve el texto
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Reads the 7-byte layout of FH_to_Byte. The year goes through Byte_to_UInt16, so in the
        /// non-Motorola branch the two year bytes of src are reversed in place. The fields are
        /// joined as "year/month/day hour:minute:second" and parsed by CheckDate. A field out of
        /// range, such as month 13, makes the result false.
        /// </summary>
        public static bool Byte_to_FH(byte[] src, int of_src, ref DateTime dst, byte align)
        {
            UInt16 w = 0;
            try
            {
                // Checks all 7 bytes up front, which also covers the year read.
                if (src.Length < (7 + of_src))
                {
                    return false;
                }
                //conversion de fechas --> toma el primer campo de 2bytes correspondiente al anio
                Convertion.Byte_to_UInt16(src, of_src, ref w, align);
                //derecha a izquierda
                return (Convertion.CheckDate(
                        w.ToString() + "/" +
                        Convert.ToString(src[2 + of_src]) + "/" +
                        Convert.ToString(src[3 + of_src]) + " " +
                        Convert.ToString(src[4 + of_src]) + ":" +
                        Convert.ToString(src[5 + of_src]) + ":" +
                        Convert.ToString(src[6 + of_src]), ref dst));
            }
            catch
            {
            }
            // Reached only after a swallowed exception.
            return false;
        }
        /// <summary>
        /// Same as Byte_to_FH, but reads the year with Byte_to_UInt16_NO_Swap, so src is left
        /// unchanged.
        /// </summary>
        public static bool Byte_to_FH_NO_Swap(byte[] src, int of_src, ref DateTime dst, byte align)
        {
            UInt16 w = 0;
            try
            {
                if (src.Length < (7 + of_src))
                {
                    return false;
                }
                //conversion de fechas --> toma el primer campo de 2bytes correspondiente al anio
                Convertion.Byte_to_UInt16_NO_Swap(src, of_src, ref w, align);
                //derecha a izquierda
                return (Convertion.CheckDate(
                        w.ToString() + "/" +
                        Convert.ToString(src[2 + of_src]) + "/" +
                        Convert.ToString(src[3 + of_src]) + " " +
                        Convert.ToString(src[4 + of_src]) + ":" +
                        Convert.ToString(src[5 + of_src]) + ":" +
                        Convert.ToString(src[6 + of_src]), ref dst));
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Reads the 4-byte layout of Fecha_to_Byte as "year/month/day" text and parses it with
        /// CheckDate. The resulting time of day is midnight, and the year bytes in src are reversed
        /// in place for non-Motorola align.
        /// </summary>
        public static bool Byte_to_Fecha(byte[] src, int of_src, ref DateTime dst, byte align)
        {
            UInt16 w = 0;
            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                //conversion de fechas --> toma el primer campo de 2bytes correspondiente al anio
                Convertion.Byte_to_UInt16(src, of_src, ref w, align);
                //derecha a izquierda
                return (Convertion.CheckDate(
                        w.ToString() + "/" +
                        Convert.ToString(src[2 + of_src]) + "/" +
                        Convert.ToString(src[3 + of_src]), ref dst));
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Date-only reader that leaves src unchanged.
        /// </summary>
        public static bool Byte_to_Fecha_NO_Swap(byte[] src, int of_src, ref DateTime dst, byte align)
        {
            UInt16 w = 0;
            try
            {
                if (src.Length < (4 + of_src))
                {
                    return false;
                }
                //conversion de fechas --> toma el primer campo de 2bytes correspondiente al anio
                Convertion.Byte_to_UInt16_NO_Swap(src, of_src, ref w, align);
                //derecha a izquierda
                return (Convertion.CheckDate(
                        w.ToString() + "/" +
                        Convert.ToString(src[2 + of_src]) + "/" +
                        Convert.ToString(src[3 + of_src]), ref dst));
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Rebuilds a 24-bit color from three bytes, most significant first. Bits are OR-ed into
        /// the existing dst, so dst should be zero on entry to get exactly those bits. Example:
        /// from zero, AA BB CC gives 0x00AABBCC.
        /// </summary>
        public static bool Byte_To_Color(byte[] src, int of_src, ref uint dst)
        {
            try
            {
                if (src.Length < (3 + of_src))
                {
                    return false;
                }
                dst |= (((UInt32)src[of_src++]) << 16);
                dst |= (((UInt32)src[of_src++]) << 8);
                dst |= (((UInt32)src[of_src]));
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Parses with DateTime.TryParse under the current culture. On failure TryParse sets dout
        /// to DateTime.MinValue, and that value reaches the caller through ref even though false is
        /// returned.
        /// </summary>
        public static bool CheckDate(string date, ref DateTime dout)
        {
            if (DateTime.TryParse(date, out dout))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Metodo que convierte la distancias a partir de dos puntos.
        /// </summary>
        /// <param name="lat1">Latitud inicial</param>
        /// <param name="long1">Longitud inicial</param>
        /// <param name="lat2">Latitud final</param>
        /// <param name="long2">Longitud final</param>
        /// <returns>entrega la distancia en Metros</returns>
        public static double PointsToMeter(double lat1, double long1, double lat2, double long2)
        {
            
            // Solves the inverse geodesic problem between the two points on the WGS84 ellipsoid,
            // with Angle values taken as degrees. EllipsoidalDistance is in meters.
            GeodeticCalculator geoCalc = new GeodeticCalculator();
            Ellipsoid reference = Ellipsoid.WGS84;

            GlobalCoordinates cor1 = new GlobalCoordinates(new Angle(lat1), new Angle(long1));
            GlobalCoordinates cor2 = new GlobalCoordinates(new Angle(lat2), new Angle(long2));
            // A new calculator is made on every call, so concurrent calls share no state.
            GeodeticCurve geoCurve = geoCalc.CalculateGeodeticCurve(reference, cor1, cor2);

            return(geoCurve.EllipsoidalDistance);
           
        }

        /// <summary>
        /// Metodo que convierte Angulo a partir de dos puntos.
        /// </summary>
        /// <param name="lat1">Latitud inicial</param>
        /// <param name="long1">Longitud inicial</param>
        /// <param name="lat2">Latitud final</param>
        /// <param name="long2">Longitud final</param>
        /// <returns>entrega el valor absoluto del azimut en grados</returns>
        public static double PointsToBearing(double lat1, double long1, double lat2, double long2)
        {

            GeodeticCalculator geoCalc = new GeodeticCalculator();
            Ellipsoid reference = Ellipsoid.WGS84;

            GlobalCoordinates cor1 = new GlobalCoordinates(new Angle(lat1), new Angle(long1));
            GlobalCoordinates cor2 = new GlobalCoordinates(new Angle(lat2), new Angle(long2));
            // Returns the absolute value of the curve's azimuth in degrees, so a negative azimuth
            // comes back positive.
            return Math.Abs(geoCalc.CalculateGeodeticCurve(reference, cor1, cor2).Azimuth.Degrees);

        }
        
         /// <summary>
        /// Convierte de metos hacia delta de grados
        /// </summary>
        /// <param name="distance">distancia en metros</param>
        /// <returns>devuelve los delta de grados</returns>
        public static double MeterToABSDegree(double distance)
        {

            // Solves the direct geodesic problem: starting from a GlobalCoordinates built by its
            // parameterless constructor, it travels distance meters along the bearing of a
            // parameterless Angle. The absolute latitude of the end point, in degrees, is the
            // result.
            GeodeticCalculator geoCalc = new GeodeticCalculator();
            Ellipsoid reference = Ellipsoid.WGS84;
            GlobalCoordinates cor;
            GlobalCoordinates ins_cord = new GlobalCoordinates();
            Angle ins_ang = new Angle();

            cor = geoCalc.CalculateEndingGlobalCoordinates(reference, ins_cord, ins_ang, distance);
            ins_ang = cor.Latitude;
            // Only latitude is returned, so any change in longitude along the path is ignored.
            return  Math.Abs(ins_ang.Degrees);
        }
        
         /// <summary>
        /// Convierte los deltas de grados en metros
        /// </summary>
        /// <param name="degree">delta de grados</param>
        /// <returns>El valor en Metro</returns>
        public static double ABSDegreeToMeter(double degree)
        {
            // Goes the other way from MeterToABSDegree. It measures the ellipsoidal distance from
            // a point at parameterless angles to a point degree degrees away in latitude, with
            // longitude kept the same.
            GeodeticCalculator geoCalc = new GeodeticCalculator();
            Ellipsoid reference = Ellipsoid.WGS84;

            GlobalCoordinates cor1 = new GlobalCoordinates(new Angle(), new Angle());
            // Only latitude differs between the two points, so the measured curve follows a
            // meridian.
            GlobalCoordinates cor2 = new GlobalCoordinates(new Angle(degree), new Angle());
            GeodeticCurve geoCurve = geoCalc.CalculateGeodeticCurve(reference, cor1, cor2);
            return geoCurve.EllipsoidalDistance;
        }

        /// <summary>
        /// Convierte la distancia en metros en grados al cuadrado
        /// </summary>
        /// <param name="distance">distancia en metros</param>
        /// <returns>grados al cuadrado</returns>
        public static double MeterToDegreeDegree(double distance)
        {
            // Travels distance meters from the same start as MeterToABSDegree and returns latitude
            // squared plus longitude squared of the end point, in degrees squared. Example: an end
            // point at latitude 0.1 and longitude 0 gives 0.01. This lets distances be compared as
            // squared degrees without a square root.
            GeodeticCalculator geoCalc = new GeodeticCalculator();
            Ellipsoid reference = Ellipsoid.WGS84;
            GlobalCoordinates cor;
            GlobalCoordinates inc_cord = new GlobalCoordinates();
            Angle ins_ang = new Angle();

            cor = geoCalc.CalculateEndingGlobalCoordinates(reference, inc_cord, ins_ang, distance);
            ins_ang = cor.Latitude;
            double tmp = ins_ang.Degrees;
            ins_ang = cor.Latitude;
            // Latitude times itself, which is the squared latitude term.
            double dis_lat = tmp * ins_ang.Degrees;
            ins_ang = cor.Longitude;
            tmp = ins_ang.Degrees;
            ins_ang = cor.Longitude;
            double dis_lon = tmp * ins_ang.Degrees;
           // Sum of the two squared terms; no square root is taken.
           return((( dis_lat) + ( dis_lon)));
        }
        /// <summary>
        /// Metodo que convierte grado cuadrado en distancia
        /// </summary>
        /// <param name="degree_2">grados al cuadrado</param>
        /// <returns>distancia en metros</returns>
        public static double DegreeDegreeToMeter(double degree_2)
        {
            // Turns a squared-degree value back into meters by assuming equal latitude and
            // longitude deltas.
            GeodeticCalculator geoCalc = new GeodeticCalculator();
            Ellipsoid reference = Ellipsoid.WGS84;

            // If lat² + lon² = x with lat = lon = d, then d = sqrt(x / 2). Example: 0.02 gives d =
            // 0.1.
            degree_2 = Math.Sqrt(degree_2/2);
            // Measures from a fixed point at latitude -34, longitude -64. A degree of longitude
            // spans fewer meters farther from the equator, so the result depends on this choice of
            // latitude.
            GlobalCoordinates cor1 = new GlobalCoordinates(new Angle(-34.0), new Angle(-64.0));
            GlobalCoordinates cor2 = new GlobalCoordinates(new Angle(-34.0 + degree_2), new Angle(-64.0 + degree_2));
            // Example: d = 0.1 measures from (-34, -64) to (-33.9, -63.9) and returns that
            // ellipsoidal distance in meters.
            GeodeticCurve geoCurve = geoCalc.CalculateGeodeticCurve(reference, cor1, cor2);
             return  geoCurve.EllipsoidalDistance;
        }

    }

}
