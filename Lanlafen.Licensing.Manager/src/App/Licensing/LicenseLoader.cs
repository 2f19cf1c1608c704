/*
 * Loads, encrypts and decrypts license data with Rijndael in CBC mode. Key and IV text come from a
 * resource string table and are held in two sets, a primary and an alternate, which the caller
 * picks with a boolean. File and text entry points read the whole input into memory and then pass
 * it to a shared encrypt or decrypt routine. Encryption routines report any failure in a message
 * and return a one-byte array instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {
        /// <summary>
        /// Key and IV texts are stored as object and cast back to string at use. They stay empty
        /// until the constructor fills them from the string table.
        /// </summary>
        private object key = "";
        private object altKeyText = "";
        private object iv = "";
        private object altIvText = "";
        private static object cachedDeviceId;
        private static bool cachedKeyPrimaryReady;
        private static object cachedKeyPrimary;
        private static bool altDeviceIdResolved;
        private static object cachedKeySecondary;
        private static bool cachedKeySecondaryReady;
        private static object cachedIvSecondary;
        private static bool cachedIvSecondaryReady;
        private static object cachedDriveLabel;
        private static bool cachedSaltPrimaryReady;
        private static object cachedFirstValue;
        private static bool cachedSaltSecondaryReady;
        private static object cachedBufferPrimary;
        private static bool cachedBufferPrimaryReady;
        private static object cachedBufferSecondary;
        private static bool cachedBufferSecondaryReady;
        private static object cachedHostIdentifier;
        private static bool cachedStreamPrimaryReady;
        private static object cachedStreamSecondary;
        private static bool cachedStreamSecondaryReady;
        private static object cachedDeferredValue;
        private static bool cachedTransformPrimaryReady;
        private static object cachedResolvedValue;
        private static bool cachedTransformSecondaryReady;
        private static object cachedCipherPrimary;
        private static bool cachedCipherPrimaryReady;

        internal void VerifyKeyLength()
        {
            // The result only changes when the first table string is exactly 12 characters long.
            // In that case a second table string is appended, and the combined text stays local to
            // this method.
            string text = ResourceStrings.StringTable.GetString(5888);
            if (GetStringLength(text) == 12)
            {
                text = (string)ConcatStrings(text, ResourceStrings.StringTable.GetString(5940));
            }
        }

        public LicenseLoader()
        {
            // This call runs before any of the four key and IV fields are assigned.
            ResetHelperState();
            // The primary pair is (key, iv) and the alternate pair is (altKeyText, altIvText).
            // Every "useAlternate" flag in this class chooses between these two pairs.
            key = ResourceStrings.StringTable.GetString(5946);
            iv = ResourceStrings.StringTable.GetString(6014);
            altKeyText = ResourceStrings.StringTable.GetString(6050);
            altIvText = ResourceStrings.StringTable.GetString(6118);
        }

        public byte[] EncryptFileBytes(string path, bool useAlternate)
        {
            // FileShare.Read lets other readers open the file while it is being read.
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The buffer is sized to the full stream length, so the whole file is held in memory
            // before encryption.
            byte[] buffer = new byte[GetStreamLength(fileStream)];
            ReadStream(fileStream, buffer, 0, buffer.Length);
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, buffer, 0, buffer.Length);
            // The file is closed before encryption starts, so the memory copy is the only data
            // passed on.
            CloseStream(fileStream);
            return EncryptStreamWithSettings(memoryStream, useAlternate);
        }

        public void EncryptTextToFile(string text, string path)
        {
            // The text is encoded with the encoding returned by GetUnicodeEncoding.
            // DecryptFileToText decodes with the same encoding, so the two methods form a round
            // trip.
            byte[] textBytes = (byte[])EncodingGetBytes(GetUnicodeEncoding(), text);
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, textBytes, 0, textBytes.Length);
            // The alternate key set is always used here, and DecryptFileToText also passes true to
            // match it.
            byte[] encrypted = EncryptStreamWithSettings(memoryStream, true);
            // The target directory is created before the file is opened. FileMode.Create then
            // replaces any existing file at the path.
            CreateDirectory(GetDirectoryName(path));
            FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            WriteStream(fileStream, encrypted, 0, encrypted.Length);
            CloseStream(fileStream);
        }

        public string DecryptFileToText(string path)
        {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[GetStreamLength(fileStream)];
            ReadStream(fileStream, buffer, 0, buffer.Length);
            CloseStream(fileStream);
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, buffer, 0, buffer.Length);
            // Decryption uses the alternate set to mirror EncryptTextToFile. A file written with
            // the primary set would not decode correctly here.
            byte[] decrypted = DecryptFromStream(memoryStream, true);
            return (string)EncodingGetString(GetUnicodeEncoding(), decrypted, 0, decrypted.Length);
        }

        public byte[] DecryptFileWithKey(string path, byte[] keyBytes)
        {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] buffer = new byte[GetStreamLength(fileStream)];
            ReadStream(fileStream, buffer, 0, buffer.Length);
            CloseStream(fileStream);
            // The file bytes and the caller's key go straight to TransformBytes, with no key or IV
            // text from the fields involved.
            return TransformBytes(buffer, keyBytes);
        }

        public byte[] EncryptStreamWithSettings(MemoryStream input, bool useAlternate)
        {
            int step = 0;
            try
            {
                string keyText = (string)key;
                string ivText = (string)iv;
                if (useAlternate)
                {
                    keyText = (string)altKeyText;
                    ivText = (string)altIvText;
                }
                // Each character becomes one byte through ToByteFromChar, so the key length in
                // bytes equals its character count. For example, a 16-character key text gives a
                // 16-byte key.
                byte[] keyBytes = new byte[GetStringLength(keyText)];
                for (int i = 0; i < GetStringLength(keyText); i++)
                {
                    keyBytes[i] = ToByteFromChar(GetCharAt(keyText, i));
                }
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByteFromChar(GetCharAt(ivText, i));
                }
                // Any exception from here on falls into the catch block. That includes a key or IV
                // length the cipher rejects.
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform transform = (ICryptoTransform)CreateEncryptorFor(rijndael, keyBytes, ivBytes);
                MemoryStream output = new MemoryStream();
                // The encrypted bytes go into the "output" memory stream.
                CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                // The whole input stream's content is encrypted, as returned by GetStreamBytes.
                byte[] data = (byte[])GetStreamBytes(input);
                WriteStream(cryptoStream, data, 0, data.Length);
                // The flush has to come before "output" is read. A CryptoStream in write mode
                // holds back the last block until it is finalized, so reading too early would drop
                // the padded tail.
                FlushCryptoStream(cryptoStream);
                // The result is taken before either stream is closed, so closing them afterwards
                // does not affect the returned bytes.
                byte[] result = (byte[])GetStreamBytes(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    // Failures are shown as a message built from two table strings, the step
                    // counter and the exception text. An exception raised while showing the
                    // message is swallowed.
                    ShowMessage(ConcatFourStrings(ResourceStrings.StringTable.GetString(6154), step.ToString(), ResourceStrings.StringTable.GetString(6192), ex.ToString()));
                }
                catch
                {
                }
                // On failure this returns a one-element array rather than null or an exception.
                // Callers receive a non-empty result in both cases and have to tell the two apart
                // themselves.
                return new byte[1];
            }
        }

        /// <summary>
        /// The parameter order is data, IV, key. CreateEncryptorFor below takes key before IV, so
        /// the two arrays are swapped back into place there.
        /// </summary>
        public byte[] EncryptBytes(byte[] data, byte[] ivBytes, byte[] keyBytes)
        {
            int step = 0;
            try
            {
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                // The key and IV are the caller's arrays, used as given, with no lookup in the
                // string table.
                ICryptoTransform transform = (ICryptoTransform)CreateEncryptorFor(rijndael, keyBytes, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushCryptoStream(cryptoStream);
                byte[] result = (byte[])GetStreamBytes(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessage(ConcatFourStrings(ResourceStrings.StringTable.GetString(6198), step.ToString(), ResourceStrings.StringTable.GetString(6236), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        /// <summary>
        /// This does the same job as EncryptStreamWithSettings but takes a byte array, so no stream
        /// has to be read first.
        /// </summary>
        public byte[] EncryptBytesWithSettings(byte[] data, bool useAlternate)
        {
            int step = 0;
            try
            {
                string keyText = (string)key;
                string ivText = (string)iv;
                if (useAlternate)
                {
                    keyText = (string)altKeyText;
                    ivText = (string)altIvText;
                }
                byte[] keyBytes = new byte[GetStringLength(keyText)];
                for (int i = 0; i < GetStringLength(keyText); i++)
                {
                    keyBytes[i] = ToByteFromChar(GetCharAt(keyText, i));
                }
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByteFromChar(GetCharAt(ivText, i));
                }
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform transform = (ICryptoTransform)CreateEncryptorFor(rijndael, keyBytes, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushCryptoStream(cryptoStream);
                byte[] result = (byte[])GetStreamBytes(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessage(ConcatFourStrings(ResourceStrings.StringTable.GetString(6242), step.ToString(), ResourceStrings.StringTable.GetString(6280), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        /// <summary>
        /// The key comes from the caller, while the IV is still chosen from the primary or
        /// alternate field by useAlternate.
        /// </summary>
        public byte[] EncryptStream(MemoryStream input, byte[] keyBytes, bool useAlternate)
        {
            int step = 0;
            try
            {
                string ivText = (string)iv;
                if (useAlternate)
                {
                    ivText = (string)altIvText;
                }
                // The IV text is converted one character per byte, the same way as in the
                // settings-based methods.
                byte[] ivBytes = new byte[GetStringLength(ivText)];
                for (int i = 0; i < GetStringLength(ivText); i++)
                {
                    ivBytes[i] = ToByteFromChar(GetCharAt(ivText, i));
                }
                RijndaelManaged rijndael = new RijndaelManaged();
                SetCipherMode(rijndael, CipherMode.CBC);
                ICryptoTransform transform = (ICryptoTransform)CreateEncryptorFor(rijndael, keyBytes, ivBytes);
                MemoryStream output = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
                byte[] data = (byte[])GetStreamBytes(input);
                WriteStream(cryptoStream, data, 0, data.Length);
                FlushCryptoStream(cryptoStream);
                byte[] result = (byte[])GetStreamBytes(output);
                CloseStream(output);
                CloseStream(cryptoStream);
                return result;
            }
            catch (Exception ex)
            {
                try
                {
                    ShowMessage(ConcatFourStrings(ResourceStrings.StringTable.GetString(6286), step.ToString(), ResourceStrings.StringTable.GetString(6324), ex.ToString()));
                }
                catch
                {
                }
                return new byte[1];
            }
        }

        /// <summary>
        /// This reads a file like EncryptFileBytes, but sends it through DecryptFromStream with the
        /// same key-set flag. It is the reverse of EncryptFileBytes when both get the same
        /// useAlternate value.
        /// </summary>
        public byte[] LoadFileBytes(string path, bool useAlternate)
        {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] buffer = new byte[GetStreamLength(fileStream)];
            ReadStream(fileStream, buffer, 0, buffer.Length);
            MemoryStream memoryStream = new MemoryStream();
            WriteStream(memoryStream, buffer, 0, buffer.Length);
            CloseStream(fileStream);
            return DecryptFromStream(memoryStream, useAlternate);
        }
    }
}
