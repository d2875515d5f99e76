/*
 * Wraps .NET Rijndael to encrypt strings and decrypt byte arrays with caller-chosen padding, mode,
 * key size and block size. Encryption writes the text plus a line break through a CryptoStream
 * into memory; decryption pushes the ciphertext through a decrypting CryptoStream and reads the
 * bytes back as ASCII. Keys and IVs shorter than 32 bytes are zero-extended, and the string and
 * Base64 overloads only convert arguments before delegating.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace DigitalContent
{
    public static class PridelioCrypto
    {
        /// <summary>
        /// Converts the key to ASCII bytes and fixes both sizes at 256 bits; any null or empty
        /// argument returns null before the cipher is touched.
        /// </summary>
        public static byte[] EncryptRIJNDAEL(string text, string key, string iv, PaddingMode paddingMode, CipherMode cipherMode)
        {
            if ((key == null) || (key == "")
                || (iv == null) || (iv == "")
                || (text == null) || (text == ""))
            {
                return null;
            }

            return EncryptRIJNDAEL256(text, Encoding.ASCII.GetBytes(key), iv, paddingMode, cipherMode, 256, 256);
        }

        /// <summary>
        /// Returns null for missing arguments or on a CryptographicException, such as when a key or
        /// IV longer than 32 bytes is rejected by the Key or IV setter.
        /// </summary>
        public static byte[] EncryptRIJNDAEL256(string text, byte[] key, string iv, PaddingMode paddingMode, CipherMode cipherMode, int keySize, int blockSize)
        {
            if ((key == null) 
                || (iv == null) || (iv == "")
                || (text == null) || (text == "")
                || (keySize == 0) || (blockSize == 0))
            {
                return null;
            }

            try
            {
                // Init Rijndael needed data
                //
                byte[] ivBytes = null;
                byte[] keyBytes = null;
                try
                {
                    ivBytes  = Encoding.ASCII.GetBytes(iv);
                    keyBytes = key;
                }
                catch (FormatException) // catch any exception that is encoding.ascii.getbytes can cause due to faulty format
                {
                    return null;
                }

                // whatever the key or IV, it must be padded to blocksize or it will throw an exception. (should be blocksize bytes long)
                //
                if (keyBytes.Length < 32)
                {
                    // A 10-character ASCII key becomes its 10 bytes followed by 22 zero bytes; 32
                    // bytes equals the 256-bit key and block size.
                    byte[] tmp = new byte[32];
                    keyBytes.CopyTo(tmp, 0);
                    keyBytes = tmp;
                }

                if (ivBytes.Length < 32)
                {
                    byte[] tmp = new byte[32];
                    ivBytes.CopyTo(tmp, 0);
                    ivBytes = tmp;
                }

                // get Rijndael crypto class
                //
                Rijndael rijndaelCrypto = Rijndael.Create();
                rijndaelCrypto.Padding   = paddingMode;
                rijndaelCrypto.Mode      = cipherMode;
                rijndaelCrypto.KeySize   = keySize;
                rijndaelCrypto.BlockSize = blockSize;
                rijndaelCrypto.Key       = keyBytes;
                // The IV length must equal BlockSize/8, which is 32 bytes at a 256-bit block size.
                rijndaelCrypto.IV        = ivBytes;

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, rijndaelCrypto.CreateEncryptor(), CryptoStreamMode.Write);

                // string ---> encrypted stream (!! This method is only designed to encode string information)
                //
                StreamWriter streamReader = new StreamWriter(cryptoStream);
                // WriteLine appends a line break, so with Zeros padding a 10-character text (12
                // bytes including the break) gives a 32-byte cipher.
                streamReader.WriteLine(text);
                streamReader.Close();

                cryptoStream.Close();
                byte[] cipher = memoryStream.ToArray();
                memoryStream.Close();

                return cipher;
            }
            catch (CryptographicException e)
            {
                System.Diagnostics.Trace.WriteLine("EncryptRIJNDAEL256 Error: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// All three arguments must be Base64; any failure, in decoding or decrypting, gives an
        /// empty string instead of an exception.
        /// </summary>
        public static string DecryptBase64RIJNDAEL256(string cipherText, string key, string iv, PaddingMode paddingMode, CipherMode cipherMode)
        {
            try
            {
                byte[] cipherBytes = System.Convert.FromBase64String(cipherText);
                byte[] ivBytes     = System.Convert.FromBase64String(iv);
                byte[] keyBytes    = System.Convert.FromBase64String(key);

                return DecryptRIJNDAEL(cipherBytes, keyBytes, ivBytes, paddingMode, cipherMode, 256, 256);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Unlike the encrypt path, it has no argument checks or catch, so null arrays and cipher
        /// errors reach the caller, and the result keeps zero padding and the trailing line break.
        /// </summary>
        public static string DecryptRIJNDAEL(byte[] cipherBytes, byte[] keyBytes, byte[] ivBytes, PaddingMode paddingMode, CipherMode cipherMode, int keySize, int blockSize)
        {
            // whatever the key or IV, it must be padded to blocksize or it will throw an exception. (should be blocksize bytes long)
            //
            if (keyBytes.Length < 32)
            {
                byte[] tmp = new byte[32];
                keyBytes.CopyTo(tmp, 0);
                keyBytes = tmp;
            }

            if (ivBytes.Length < 32)
            {
                byte[] tmp = new byte[32];
                ivBytes.CopyTo(tmp, 0);
                ivBytes = tmp;
            }
            
            Rijndael rijndaelCrypto = Rijndael.Create();
            rijndaelCrypto.Padding   = paddingMode;
            rijndaelCrypto.Mode      = cipherMode;
            rijndaelCrypto.KeySize   = keySize;
            rijndaelCrypto.BlockSize = blockSize;
            rijndaelCrypto.Key       = keyBytes;
            rijndaelCrypto.IV        = ivBytes;

            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, rijndaelCrypto.CreateDecryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
            // Closing flushes the final block held back by the decryptor; reading the memory
            // stream earlier would lose the last 32 bytes.
            cryptoStream.Close();

            byte[] plainTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            // ASCII decoding turns any byte above 127 into '?'.
            return Encoding.ASCII.GetString(plainTextBytes);
        }
    }
}
