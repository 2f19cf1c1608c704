/*
 * Encrypts and decrypts byte arrays, memory streams and files with Rijndael in CBC mode for the
 * licensing code. The constructor loads two key/IV string pairs from ResourceKeys. Each stream
 * method picks the default pair, or the alternate pair when useAlternate is true, turns each
 * character into one byte, and writes the data through a CryptoStream into a fresh MemoryStream.
 * The file methods read the whole file into memory and pass it to those stream methods, so
 * EncryptFile and DecryptFileToString form a round trip over the alternate pair and the same
 * Unicode encoding. On failure, every cryptographic method returns a one-byte array instead of
 * throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Licensing
{
    internal sealed partial class LicenseLoader
    {
        /// <summary>
        /// Default key text, used together with passphrase, which serves as the default IV text.
        /// All four strings start empty and the constructor replaces them.
        /// </summary>
        private object password = "";
        /// <summary>
        /// Alternate key text, used with alternateIv when a caller passes useAlternate as true.
        /// </summary>
        private object alternateKey = "";
        private object passphrase = "";
        private object alternateIv = "";

        private static object CipherKeyText;
        private static bool CipherKeySet;
        private static object SaltText;
        private static bool SaltSet;
        private static object IvText;
        private static bool IvSet;
        private static object PassphraseText;
        private static bool PassphraseSet;
        private static object FileNameText;
        private static bool FileNameSet;
        private static object PayloadText;
        private static bool PayloadSet;
        private static object ResultText;
        private static bool ResultSet;
        private static object OutputText;
        private static bool OutputSet;
        private static object InputText;
        private static bool InputSet;
        private static object KeyText;
        private static bool KeySet;
        private static object TempText;
        private static bool TempSet;
        private static object ErrorText;
        private static bool ErrorSet;
        private static object BufferText;
        private static bool BufferSet;

        internal void InitializeKeyMaterial()
        {
            // Reads one resource string and, only when it is exactly 12 characters long, appends a
            // second resource string to it.
            string text = ResourceKeys.GetString(5094);
            if (GetStringLength(text) == 12)
            {
                text = (string)ConcatPair(text, ResourceKeys.GetString(5146));
            }
        }

        public LicenseLoader()
        {
            // InitializeBootstrapper runs before the four key strings are read, so those fields
            // hold their empty defaults until it returns.
            InitializeBootstrapper();
            password = ResourceKeys.GetString(5152);
            passphrase = ResourceKeys.GetString(5220);
            alternateKey = ResourceKeys.GetString(5256);
            alternateIv = ResourceKeys.GetString(5324);
        }

        public byte[] EncryptFileToBytes(string fileName, bool useAlternate)
        {
            // FileShare.Read lets other readers keep the file open. The buffer is sized from the
            // stream length and filled by a single read call.
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] buffer = new byte[GetStreamLength(file)];
            ReadStream(file, buffer, 0, buffer.Length);
            MemoryStream memory = new MemoryStream();
            WriteStream(memory, buffer, 0, buffer.Length);
            // The file is closed before any cipher work starts, so it is not held open during
            // encryption.
            CloseStream(file);
            // The memory stream is passed on without rewinding. EncryptStream takes its contents
            // through ToByteArray rather than reading from the stream.
            return EncryptStream(memory, useAlternate);
        }

        public void EncryptFile(string content, string fileName)
        {
            // The text is encoded with the encoding returned by GetUnicodeEncoding.
            // DecryptFileToString must decode with that same encoding to get the text back.
            byte[] plain = (byte[])GetEncodedBytes(GetUnicodeEncoding(), content);
            MemoryStream memory = new MemoryStream();
            WriteStream(memory, plain, 0, plain.Length);
            // Always uses the alternate pair, matching DecryptFileToString. If encryption fails,
            // the one-byte failure array is what gets written to the file.
            byte[] encrypted = EncryptStream(memory, true);
            // The parent folder is created first so that FileMode.Create can open the path. Create
            // also replaces any existing file of that name.
            CreateDirectory(GetDirectoryName(fileName));
            FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            WriteStream(file, encrypted, 0, encrypted.Length);
            CloseStream(file);
        }

        public string DecryptFileToString(string fileName)
        {
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[GetStreamLength(file)];
            ReadStream(file, buffer, 0, buffer.Length);
            CloseStream(file);
            MemoryStream memory = new MemoryStream();
            WriteStream(memory, buffer, 0, buffer.Length);
            // Uses the alternate pair, the same one EncryptFile uses for writing.
            byte[] decrypted = DecryptStream(memory, true);
            return (string)DecodeBytes(GetUnicodeEncoding(), decrypted, 0, decrypted.Length);
        }

        public byte[] ReadFileTransformed(string fileName, byte[] key)
        {
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] buffer = new byte[GetStreamLength(file)];
            ReadStream(file, buffer, 0, buffer.Length);
            CloseStream(file);
            // The file is closed before its raw bytes and the caller's key are passed to
            // EncryptBytes.
            return EncryptBytes(buffer, key);
        }

        public byte[] EncryptStream(MemoryStream input, bool useAlternate)
        {
            // Stays 0 throughout and only appears in the failure message.
            int errorCode = 0;
            try
            {
                string keyText = (string)password;
                string ivText = (string)passphrase;
                if (useAlternate)
                {
                    keyText = (string)alternateKey;
                    ivText = (string)alternateIv;
                }
                // ToByte turns each character into one byte, so the key's byte count equals its
                // character count. A 16-character key text gives a 16-byte key, and Rijndael
                // accepts only 16-, 24- or 32-byte keys.
                byte[] keyBytes = new byte[GetStringLength(keyText)];
                for (int i = 0; i < GetStringLength(keyText); i++)
                {
                    keyBytes[i] = ToByte(GetCharAt(keyText, i));
                }
                // The IV length must equal the block size, which is 16 bytes for the default
                // 128-bit block.
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByte(GetCharAt(ivText, i));
                }
                RijndaelManaged rijndael = new RijndaelManaged();
                // Only the mode is set, so padding stays at the default PKCS7 and the output is
                // always whole 16-byte blocks. For example, 20 input bytes become 32, so a real
                // ciphertext can never be the one-byte failure result.
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform encryptor = (ICryptoTransform)CreateEncryptor2(rijndael, keyBytes, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
                byte[] data = (byte[])ToByteArray(input);
                WriteStream(cryptoStream, data, 0, data.Length);
                // The flush comes before the output is read so that the last padded block is
                // included in result.
                FlushFinalBlock2(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    // The message combines resource text, errorCode and the exception. It sits in
                    // its own try so that a failure to display it still lets the method return.
                    ShowMessageBox(Concat4(ResourceKeys.GetString(5360), errorCode.ToString(), ResourceKeys.GetString(5398), ex.ToString()));
                }
                catch
                {
                }
                // A one-byte array marks failure. Callers receive it in place of an exception.
                return new byte[1];
            }
        }

        /// <summary>
        /// The parameters come in the order data, iv, key, while the helper receives key before iv.
        /// Keep the two in step when changing either signature.
        /// </summary>
        public byte[] EncryptBytesWithKey(byte[] data, byte[] iv, byte[] key)
        {
            int errorCode = 0;
            try
            {
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                // Both the key and the IV come from the caller. No stored pair is used here.
                ICryptoTransform encryptor = (ICryptoTransform)CreateEncryptor2(rijndael, key, iv);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushFinalBlock2(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessageBox(Concat4(ResourceKeys.GetString(5404), errorCode.ToString(), ResourceKeys.GetString(5442), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        /// <summary>
        /// Same steps as EncryptStream, but takes the plaintext bytes directly instead of a stream.
        /// </summary>
        public byte[] EncryptBytes(byte[] data, bool useAlternate)
        {
            int errorCode = 0;
            try
            {
                string keyText = (string)password;
                string ivText = (string)passphrase;
                if (useAlternate)
                {
                    keyText = (string)alternateKey;
                    ivText = (string)alternateIv;
                }
                byte[] keyBytes = new byte[GetStringLength(keyText)];
                for (int i = 0; i < GetStringLength(keyText); i++)
                {
                    keyBytes[i] = ToByte(GetCharAt(keyText, i));
                }
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByte(GetCharAt(ivText, i));
                }
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform encryptor = (ICryptoTransform)CreateEncryptor2(rijndael, keyBytes, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
                // data is written whole, so a null data array fails at data.Length and ends in the
                // catch below.
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushFinalBlock2(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessageBox(Concat4(ResourceKeys.GetString(5448), errorCode.ToString(), ResourceKeys.GetString(5486), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        /// <summary>
        /// The caller supplies the key, and only the IV comes from the stored pair chosen by
        /// useAlternate.
        /// </summary>
        public byte[] EncryptStreamWithKey(MemoryStream input, byte[] key, bool useAlternate)
        {
            int errorCode = 0;
            try
            {
                // The IV text comes from the default pair unless useAlternate is set. Decrypting
                // with DecryptStreamWithKey needs the same key and the same flag.
                string ivText = (string)passphrase;
                if (useAlternate)
                {
                    ivText = (string)alternateIv;
                }
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByte(GetCharAt(ivText, i));
                }
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform encryptor = (ICryptoTransform)CreateEncryptor2(rijndael, key, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
                byte[] data = (byte[])ToByteArray(input);
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushFinalBlock2(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessageBox(Concat4(ResourceKeys.GetString(5492), errorCode.ToString(), ResourceKeys.GetString(5530), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        public byte[] DecryptFileToBytes(string fileName, bool useAlternate)
        {
            // Reads the whole file into memory and closes it before decrypting, the same way
            // EncryptFileToBytes does.
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] buffer = new byte[GetStreamLength(file)];
            ReadStream(file, buffer, 0, buffer.Length);
            MemoryStream memory = new MemoryStream();
            WriteStream(memory, buffer, 0, buffer.Length);
            CloseStream(file);
            return DecryptStream(memory, useAlternate);
        }

        /// <summary>
        /// Reverses EncryptStream. The same useAlternate value must be passed, or the wrong pair is
        /// used and decryption fails.
        /// </summary>
        public byte[] DecryptStream(MemoryStream input, bool useAlternate)
        {
            try
            {
                string keyText = (string)password;
                string ivText = (string)passphrase;
                if (useAlternate)
                {
                    keyText = (string)alternateKey;
                    ivText = (string)alternateIv;
                }
                byte[] keyBytes = new byte[GetStringLength(keyText)];
                for (int i = 0; i < GetStringLength(keyText); i++)
                {
                    keyBytes[i] = ToByte(GetCharAt(keyText, i));
                }
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByte(GetCharAt(ivText, i));
                }
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform decryptor = (ICryptoTransform)CreateDecryptor2(rijndael, keyBytes, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
                byte[] data = (byte[])ToByteArray(input);
                WriteStream(cryptoStream, data, 0, data.Length);
                // A wrong key, a wrong pair, or input that is not whole blocks makes the padding
                // check fail here. The exception then falls into the empty catch below.
                FlushFinalBlock2(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch
            {
            }
            // Reached only after a failure. Unlike the encrypt methods, no message is shown.
            return new byte[1];
        }

        /// <summary>
        /// Reverses EncryptStreamWithKey. It needs the same caller key and the same useAlternate
        /// flag to pick the matching IV.
        /// </summary>
        public byte[] DecryptStreamWithKey(MemoryStream input, byte[] key, bool useAlternate)
        {
            try
            {
                string ivText = (string)passphrase;
                if (useAlternate)
                {
                    ivText = (string)alternateIv;
                }
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByte(GetCharAt(ivText, i));
                }
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform decryptor = (ICryptoTransform)CreateDecryptor2(rijndael, key, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
                byte[] data = (byte[])ToByteArray(input);
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushFinalBlock2(cryptoStream);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch
            {
                // Any failure, including bad padding from a wrong key, returns the one-byte array
                // without a message.
                return new byte[1];
            }
        }
    }
}
