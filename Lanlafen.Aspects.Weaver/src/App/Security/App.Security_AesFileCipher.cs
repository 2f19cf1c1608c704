/*
 * Runs in-memory data through Rijndael in CBC mode with the default block size and padding,
 * building the IV, and in one method the key, from string fields by casting each char to a byte.
 * Three methods decrypt: two take the key from the caller and one takes it from fields.
 * EncryptBytes is the only one that encrypts. Every method builds its transform, writes all input
 * through a CryptoStream into a fresh MemoryStream and closes it before reading the result.
 * Failures are caught, and the method returns a one-byte array or null instead of throwing.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace App.Security
{
    internal sealed partial class AesFileCipher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] TransformStreamToBytes(MemoryStream input, byte[] key, bool useAlternateIv)
        {
            try
            {
                string ivSource = (string)primaryIv;
                // When useAlternateIv is set, only the IV changes to oOhqLior9S. The caller's key
                // is still used.
                if (useAlternateIv)
                {
                    ivSource = (string)oOhqLior9S;
                }
                byte[] keyBytes = key;
                // Each char keeps only its low 8 bits. A 16-char string gives the 16-byte IV that
                // a 128-bit block needs, and any other length makes CreateDecryptor throw, which
                // lands in the catch.
                byte[] iv = new byte[ivSource.Length];

                int index;
                for (index = 0; index < ivSource.Length; index++)
                {
                    iv[index] = (byte)ivSource[index];
                }

                RijndaelManaged rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                // The key must be 16, 24 or 32 bytes long. Any other length throws here.
                ICryptoTransform transform = rijndael.CreateDecryptor(keyBytes, iv);

                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output,
                transform, CryptoStreamMode.Write);

                byte[] data = (byte[])input.ToArray();
                cryptoStream.Write(data, 0, data.Length);
                // Close flushes the final block and strips the padding. Reading output before it
                // would lose the last block.
                cryptoStream.Close();

                return (byte[])output.ToArray();
            }
            catch
            {
            }
            // Reached only after an exception. The single zero byte marks failure, so callers must
            // not treat it as decrypted data.
            return new byte[1];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] EncryptBytes(byte[] data, byte[] key)
        {
            // Stays null only if the catch exits early, so success always returns the ciphertext.
            byte[] result = null;
            try
            {
                string ivSource = (string)primaryIv;
                byte[] iv = new byte[ivSource.Length];

                int index = 0;
                while (index < ivSource.Length)
                {
                    iv[index] = (byte)ivSource[index];
                    index++;
                }

                RijndaelManaged rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;

                ICryptoTransform transform = rijndael.CreateEncryptor(key, iv);
                MemoryStream output = new MemoryStream();

                CryptoStream cryptoStream = new CryptoStream(output,
                transform, CryptoStreamMode.Write);
                cryptoStream.Write(data, 0, data.Length);
                cryptoStream.Close();

                result = (byte[])output.ToArray();
            }
            catch
            {
                // The same one-byte failure marker as the decrypting methods, so a caller cannot
                // tell a failed encryption from a failed decryption.
                return new byte[1];
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] DecryptStreamToBytes(MemoryStream input, byte[] key)
        {
            byte[] result = null;
            try
            {
                // Unlike TransformStreamToBytes, this always uses primaryIv.
                string ivSource = (string)primaryIv;
                byte[] iv = new byte[ivSource.Length];

                int index;
                for (index = 0; index < ivSource.Length; index++)
                {
                    iv[index] = (byte)ivSource[index];
                }

                RijndaelManaged rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;
                ICryptoTransform transform = rijndael.CreateDecryptor(key, iv);

                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output,
                transform, CryptoStreamMode.Write);

                byte[] data = (byte[])input.ToArray();
                cryptoStream.Write(data, 0, data.Length);
                cryptoStream.Close();

                result = (byte[])output.ToArray();
            }
            catch
            {
                return new byte[1];
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemoryStream EncryptToStream(MemoryStream input, bool useAlternateKey)
        {
            try
            {
                // The key also comes from fields here. The flag swaps both values together:
                // keyText with primaryIv by default, or ivText with oOhqLior9S.
                string keySource = (string)keyText;
                string ivSource = (string)primaryIv;
                if (useAlternateKey)
                {
                    keySource = (string)ivText;
                    ivSource = (string)oOhqLior9S;
                }

                byte[] keyBytes = new byte[keySource.Length];

                int keyIndex;
                for (keyIndex = 0; keyIndex < keySource.Length; keyIndex++)
                {
                    keyBytes[keyIndex] = (byte)keySource[keyIndex];
                }

                byte[] iv = new byte[ivSource.Length];

                int ivIndex;
                for (ivIndex = 0; ivIndex < ivSource.Length; ivIndex++)
                {
                    iv[ivIndex] = (byte)ivSource[ivIndex];
                }

                RijndaelManaged rijndael = new RijndaelManaged();
                rijndael.Mode = CipherMode.CBC;

                // A decryptor, so the returned stream holds decrypted input.
                ICryptoTransform transform = rijndael.CreateDecryptor(keyBytes, iv);

                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output,
                transform, CryptoStreamMode.Write);

                byte[] data = (byte[])input.ToArray();
                cryptoStream.Write(data, 0, data.Length);
                // Closing the CryptoStream also closes output. Callers can still call ToArray on
                // it, but reading or seeking throws.
                cryptoStream.Close();

                return output;
            }
            catch
            {
            }
            // Null, rather than the one-byte marker, signals failure from this method.
            return null;
        }
    }
}
