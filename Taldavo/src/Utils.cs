/*
 * Static helpers that share no state and work only on their arguments. One reads a line number out
 * of an exception's stack trace text. One computes a 32-bit CRC over a byte array. Two flatten a
 * bitmap, loaded from a file path or from encoded image bytes, into a packed BGR or BGRA byte
 * array. Two run AES in CBC mode with PKCS7 padding over a whole in-memory buffer. The bitmap
 * loaders return null on any failure, while the CRC and AES methods let exceptions reach the
 * caller.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace Taldavo
{
    public class Utils
    {
        public static int GetLineNumber(Exception ex)
        {
            var lineNumber = 0;
            const string lineSearch = ":line ";
            var index = ex.StackTrace.LastIndexOf(lineSearch);
            if (index == -1)
            {
                // Tried only when the English marker is absent, for stack traces formatted in
                // Spanish.
                const string lineSearchSpanish = ":línea ";
                index = ex.StackTrace.LastIndexOf(lineSearchSpanish);
            }
            if (index != -1)
            {
                var lineNumberText = ex.StackTrace.Substring(index + lineSearch.Length);
                // TryParse sets lineNumber to 0 when parsing fails, and that 0 is what gets
                // returned.
                int.TryParse(lineNumberText, out lineNumber);
            }
            return lineNumber;
        }

        /// <summary>
        /// Bitwise CRC-32 with the generator polynomial 0x04C11DB7, processed most-significant bit
        /// first. The register starts at all ones, each byte is XORed into its top 8 bits, and then
        /// 8 shift steps run. There is no bit reflection and no final inversion, so results differ
        /// from the reflected CRC-32 variant. An empty array returns 0xFFFFFFFF, and a null array
        /// throws.
        /// </summary>
        public static UInt32 CRC_Calculate(byte[] data)
        {
            UInt32 crc = UInt32.MaxValue;
            for (int i = 0; i < data.Length; i++)
            {
                crc ^= ((UInt32)data[i]) << 24;
                for (int j = 0; j < 8; j++)
                {
                    // Bit 31 is about to be shifted out; when it is 1 the polynomial is XORed in
                    // after the shift, which is the modulo-2 division step.
                    if ((crc & 0x80000000) != 0)
                    {
                        crc = (crc << 1) ^ 0x04C11DB7;
                    }
                    else
                    {
                        crc <<= 1;
                    }

                }
            }
            return crc;
        }

        /// <summary>
        /// Loads the image file and copies every pixel into a packed row-major array, top row
        /// first, with no row padding. Each pixel takes 3 bytes in B,G,R order, or 4 bytes B,G,R,A
        /// when A8888 is true. Pixel (w,h) starts at (h*width+w)*bytesPerPixel, e.g. in a
        /// 10-pixel-wide image pixel (3,2) starts at (2*10+3)*3 = 69. Any exception yields null,
        /// and the finally block disposes the bitmap on both paths. GetPixel is called once per
        /// pixel, so time grows with the pixel count.
        /// </summary>
        public static byte[] getBitmapColor(string filePath, bool A8888 = false)
        {
            Bitmap bmp = null;
            byte[] bits;
            try
            {
                bmp = new Bitmap(filePath);

                int height = bmp.Height;
                int width = bmp.Width;

                if (A8888) bits = new byte[height * width * 4];
                else bits = new byte[height * width * 3];

                for (int h = 0; h < bmp.Height; h++)
                {
                    for (int w = 0; w < bmp.Width; w++)
                    {
                        Color c = bmp.GetPixel(w, h);
                        if (A8888)
                        {
                            bits[((h * bmp.Width) + w) * 4] = c.B;
                            bits[((h * bmp.Width) + w) * 4 + 1] = c.G;
                            bits[((h * bmp.Width) + w) * 4 + 2] = c.R;
                            bits[((h * bmp.Width) + w) * 4 + 3] = c.A;
                        }
                        else
                        {
                            bits[((h * bmp.Width) + w) * 3] = c.B;
                            bits[((h * bmp.Width) + w) * 3 + 1] = c.G;
                            bits[((h * bmp.Width) + w) * 3 + 2] = c.R;
                        }


                    }
                }
                return bits;
            }
            catch
            {
                return null;
            }
            finally
            {
                bmp?.Dispose();
            }
        }

        /// <summary>
        /// Same layout and A8888 rule as the file overload, but decodes the image from encoded file
        /// contents held in a byte array. Returns null on any exception, including a null or
        /// undecodable array.
        /// </summary>
        public static byte[] getBitmapColor(byte[] byteArrayIn, bool A8888 = false)
        {
            Bitmap bmp;
            byte[] bits;
            try
            {

                MemoryStream mStream = new MemoryStream(byteArrayIn, 0, byteArrayIn.Length);
                mStream.Write(byteArrayIn, 0, byteArrayIn.Length);
                // The decoded Image is wrapped in a new Bitmap so that GetPixel can read it.
                bmp = new Bitmap(Image.FromStream(mStream, true));

                int height = bmp.Height;
                int width = bmp.Width;

                if (A8888) bits = new byte[height * width * 4];
                else bits = new byte[height * width * 3];

                for (int h = 0; h < bmp.Height; h++)
                {
                    for (int w = 0; w < bmp.Width; w++)
                    {
                        Color c = bmp.GetPixel(w, h);
                        if (A8888)
                        {
                            bits[((h * bmp.Width) + w) * 4] = c.B;
                            bits[((h * bmp.Width) + w) * 4 + 1] = c.G;
                            bits[((h * bmp.Width) + w) * 4 + 2] = c.R;
                            bits[((h * bmp.Width) + w) * 4 + 3] = c.A;
                        }
                        else
                        {
                            bits[((h * bmp.Width) + w) * 3] = c.B;
                            bits[((h * bmp.Width) + w) * 3 + 1] = c.G;
                            bits[((h * bmp.Width) + w) * 3 + 2] = c.R;
                        }
                    }
                }
                return bits;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Encrypts the whole buffer and returns the ciphertext. PKCS7 always adds 1 to 16 bytes of
        /// padding, so 20 input bytes give 32 output bytes and 32 give 48. The IV must be 16 bytes
        /// to match the 128-bit block. Assigning a key of another valid AES length overrides the
        /// KeySize set just before it. AES_Decrypt needs the same key and IV.
        /// </summary>
        public static Byte[] AES_Encrypt(Byte[] bytesToBeEncrypted, Byte[] key,Byte[] iv)
        {
            Byte[] encryptedBytes = null;
            
            using (MemoryStream ms = new MemoryStream())
            {
                using (RijndaelManaged AES = new RijndaelManaged())
                {
                    AES.KeySize = 128;
                    AES.BlockSize = 128;

                    AES.Key = key;
                    AES.IV = iv;

                    AES.Mode = CipherMode.CBC;
                    AES.Padding = PaddingMode.PKCS7;

                    using (var cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                        // Closing the CryptoStream flushes the final padded block into ms, so
                        // ToArray must come after it or the last block would be missing.
                        cs.Close();
                    }
                    encryptedBytes = ms.ToArray();
                }
            }

            return encryptedBytes;

        }

        /// <summary>
        /// Reverses AES_Encrypt with the same CBC/PKCS7 settings, so the output is shorter than the
        /// input by the padding length. A wrong key, or input whose length is not a multiple of 16,
        /// normally ends in a CryptographicException when the padding check fails.
        /// </summary>
        public static Byte[] AES_Decrypt(Byte[] bytesToBeDecrypted, Byte[] key, Byte[] iv)
        {
            Byte[] decryptedBytes = null;

            using (MemoryStream ms = new MemoryStream())
            {
                using (RijndaelManaged AES = new RijndaelManaged())
                {
                    AES.KeySize = 128;
                    AES.BlockSize = 128;

                    AES.Key = key;
                    AES.IV = iv;

                    AES.Mode = CipherMode.CBC;
                    AES.Padding = PaddingMode.PKCS7;

                    using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                        // Close processes the final block and checks the padding, so decryption
                        // errors are thrown here rather than by Write.
                        cs.Close();
                    }
                    decryptedBytes = ms.ToArray();
                }
            }

            return decryptedBytes;

        }

    }
}
