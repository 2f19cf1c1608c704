/*
 * Encrypts and decrypts license bytes with Rijndael in CBC mode, gathers a machine description
 * from WMI classes, hashes text, and writes serialized license data to disk. EncryptBytes and
 * DecryptStream take the key from the caller but build the IV from the passphrase field, so a
 * buffer made by one can be read back by the other only with the same key. TransformStream instead
 * takes both key and IV from stored fields, picked by a flag. The hash helpers share one path:
 * encode with GetUnicodeEncoding, hash with the algorithm from CreateSha256, then format the
 * result.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Management;
using System.IO;

namespace Licensing {
    internal sealed partial class LicenseLoader {
        /// <summary>
        /// Encrypt a byte array with the given key and return the encrypted byte array.
        /// </summary>
        /// <param name="plainBytes">Bytes to be encrypted</param>
        /// <param name="key">Key to use for encryption</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] EncryptBytes(byte[] plainBytes, byte[] key) {
            try {
                // First we need to turn the passphrase into a byte array.
                //
                string phrase = (string)passphrase;
                // Each character is cut to its low byte, so the IV is exactly as long as the
                // passphrase. For example, 'A' (U+0041) gives 0x41, and U+0141 also gives 0x41.
                // Rijndael's default 128-bit block needs a 16-byte IV, and any other length makes
                // CreateEncryptor throw, which ends in the catch.
                byte[] iv = new byte[phrase.Length];
                for (int index = 0; index < phrase.Length; index++) {
                    iv[index] = (byte)phrase[index];
                }

                // Padding stays at the default PKCS7, so the output is the input rounded up to the
                // next multiple of 16 bytes. A full block is added when the input is already
                // aligned: 20 bytes give 32, and 16 bytes also give 32.
                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;
                //
                // Write Data to the Stream.
                //    
                ICryptoTransform encryptor = symmetricKey.CreateEncryptor(key, iv);

                MemoryStream memoryStream = new MemoryStream();

                CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

                cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                // FlushFinalBlock writes the padded last block. Reading memoryStream before this
                // call would miss that final block.
                cryptoStream.FlushFinalBlock();

                byte[] cipherBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                return cipherBytes;
            }
            catch {
                // Any exception yields a one-byte array instead of being thrown. This includes a
                // null plainBytes, a null passphrase, or a key that is not 16, 24 or 32 bytes.
                // Real ciphertext is always a multiple of 16 bytes, so callers can tell the two
                // apart by length.
                return new byte[1];
            }
        }

        /// <summary>
        /// Decrypt the content of a stream with the given key and return the decrypted byte array.
        /// </summary>
        /// <param name="encryptedStream">Stream holding the encrypted bytes.</param>
        /// <param name="key">Key to use for decryption.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] DecryptStream(MemoryStream encryptedStream, byte[] key) {
            try {
                // First we need to turn the passphrase into a byte array.
                string phrase = (string)passphrase;
                // The IV is derived exactly as in EncryptBytes, which is what lets this method
                // reverse that method's output when given the same key.
                byte[] iv = new byte[phrase.Length];
                for (int index = 0; index < phrase.Length; index++) {
                    iv[index] = (byte)phrase[index];
                }

                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;

                // ToArray copies the whole buffer regardless of the stream's Position, so callers
                // need not rewind encryptedStream first.
                byte[] encryptedBytes = encryptedStream.ToArray();

                // Write Data to the Stream.
                //
                ICryptoTransform decryptor = symmetricKey.CreateDecryptor(key, iv);

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);
                cryptoStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                // FlushFinalBlock checks and strips the PKCS7 padding. A ciphertext length that is
                // not a multiple of 16, or in most cases a wrong key, makes it throw, which lands
                // in the catch.
                cryptoStream.FlushFinalBlock();

                byte[] plainBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                return plainBytes;
            }
            catch {
                // Failure returns a one-byte array, not null, as EncryptBytes does.
                return new byte[1];
            }
        }

        /// <summary>
        /// Decrypt a stream with the stored key and initialization vector.
        /// </summary>
        /// <param name="encryptedStream">Encrypted byte stream to decrypt.</param>
        /// <param name="useAlternate">Use the alternate key and initialization vector.</param>
        /// <returns>The stream holding the decrypted bytes, or null on failure.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemoryStream TransformStream(MemoryStream encryptedStream, bool useAlternate) {
            try {
                // By default the key comes from password and the IV from passphrase, the same IV
                // the two methods above use. useAlternate swaps both together for alternateKey and
                // alternateIv, so one value from each pair is never mixed.
                string keyText = (string)password;
                string ivText = (string)passphrase;
                if (useAlternate) {
                    keyText = (string)alternateKey;
                    ivText = (string)alternateIv;
                }

                // Both texts are cut to their low bytes as above. keyText must therefore be 16, 24
                // or 32 characters and ivText 16 for CreateDecryptor to accept them.
                byte[] keyBytes = new byte[keyText.Length];
                for (int index = 0; index < keyText.Length; index++) {
                    keyBytes[index] = (byte)keyText[index];
                }

                byte[] ivBytes = new byte[ivText.Length];
                for (int index = 0; index < ivText.Length; index++) {
                    ivBytes[index] = (byte)ivText[index];
                }

                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;

                ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, ivBytes);

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);

                byte[] encryptedBytes = encryptedStream.ToArray();
                cryptoStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                cryptoStream.FlushFinalBlock();

                memoryStream.Close();
                cryptoStream.Close();

                return memoryStream;
            }
            catch {
            }
            // This line is reached only after an exception, so null marks failure here, unlike the
            // one-byte array returned by the two methods above.
            return null;
        }

        /// <summary>
        /// This procedure retreive the current machine hardware specification
        /// </summary>
        /// <returns>The collected information as a byte array</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] CollectSystemInfo() {
            // One LicenseSource gathers every record, and each of the three queries below adds at
            // most one.
            LicenseSource source = new LicenseSource();

            // If the class has no instances, the loop body never runs and no record is added for
            // that class.
            ManagementClass managementClass = new ManagementClass(v.ResourceKeys.abj(5536));
            ManagementObjectCollection instances = managementClass.GetInstances();

            // Only the first instance of each class is used.
            foreach (ManagementObject managementObject in instances) {
                LicenseRecord record = new LicenseRecord(v.ResourceKeys.abj(5560));
                // When a property's Value is null, the else branch still sets an entry with empty
                // text, so a missing value never reaches ToString and never throws.
                if (managementObject.Properties[v.ResourceKeys.abj(5572)].Value != null) {
                    InvokeSetValue(record, v.ResourceKeys.abj(5600), managementObject.Properties[v.ResourceKeys.abj(5628)].Value.ToString(), "");
                }
                else {
                    InvokeSetValue(record, v.ResourceKeys.abj(5656), "", "");
                }
                if (managementObject.Properties[v.ResourceKeys.abj(5684)].Value != null) {
                    InvokeSetValue(record, v.ResourceKeys.abj(5702), managementObject.Properties[v.ResourceKeys.abj(5720)].Value.ToString(), "");
                }
                else {
                    InvokeSetValue(record, v.ResourceKeys.abj(5738), "", "");
                }
                if (managementObject.Properties[v.ResourceKeys.abj(5756)].Value != null) {
                    InvokeSetValue(record, v.ResourceKeys.abj(5794), managementObject.Properties[v.ResourceKeys.abj(5832)].Value.ToString(), "");
                }
                else {
                    InvokeSetValue(record, v.ResourceKeys.abj(5870), "", "");
                }
                // The record is added only after all its properties are set, so the source never
                // receives a half-filled record.
                InvokeItemHandle(InvokeGetResult(source), record);
                break;
            }

            // The second query follows the same first-instance pattern but reads a single
            // property.
            managementClass = new ManagementClass(v.ResourceKeys.abj(5908));
            instances = managementClass.GetInstances();

            foreach (ManagementObject managementObject in instances) {
                LicenseRecord record = new LicenseRecord(v.ResourceKeys.abj(5942));
                if (managementObject.Properties[v.ResourceKeys.abj(5956)].Value != null) {
                    InvokeSetValue(record, v.ResourceKeys.abj(5984), managementObject.Properties[v.ResourceKeys.abj(6012)].Value.ToString(), "");
                }
                else {
                    InvokeSetValue(record, v.ResourceKeys.abj(6040), "", "");
                }
                InvokeItemHandle(InvokeGetResult(source), record);
                break;
            }

            // The third query reads three properties, in the same way as the first.
            managementClass = new ManagementClass(v.ResourceKeys.abj(6068));
            instances = managementClass.GetInstances();

            foreach (ManagementObject managementObject in instances) {
                LicenseRecord record = new LicenseRecord(v.ResourceKeys.abj(6102));
                if (managementObject.Properties[v.ResourceKeys.abj(6124)].Value != null) {
                    InvokeSetValue(record, v.ResourceKeys.abj(6152), managementObject.Properties[v.ResourceKeys.abj(6180)].Value.ToString(), "");
                }
                else {
                    InvokeSetValue(record, v.ResourceKeys.abj(6208), "", "");
                }
                if (managementObject.Properties[v.ResourceKeys.abj(6236)].Value != null) {
                    InvokeSetValue(record, v.ResourceKeys.abj(6248), managementObject.Properties[v.ResourceKeys.abj(6260)].Value.ToString(), "");
                }
                else {
                    InvokeSetValue(record, v.ResourceKeys.abj(6272), "", "");
                }
                if (managementObject.Properties[v.ResourceKeys.abj(6284)].Value != null) {
                    InvokeSetValue(record, v.ResourceKeys.abj(6310), managementObject.Properties[v.ResourceKeys.abj(6336)].Value.ToString(), "");
                }
                else {
                    InvokeSetValue(record, v.ResourceKeys.abj(6362), "", "");
                }
                InvokeItemHandle(InvokeGetResult(source), record);
                break;
            }

            MemoryStream memoryStream = new MemoryStream();
            StreamWriter writer = new StreamWriter(memoryStream);

            // The report is written through a StreamWriter over memoryStream. The returned bytes
            // are whatever memoryStream holds once InvokeWriteReport returns.
            InvokeWriteReport(source, writer);

            return memoryStream.ToArray();
        }

        #region Hashing

        /// <summary>
        /// Encode the given text and return its hash as a string.
        /// </summary>
        /// <param name="value">Text to hash</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ComputeHashString(object value) {
            // The text is encoded, hashed, and then turned into a string by GetHashValue.
            byte[] bytes = (byte[])GetEncodedBytes(GetUnicodeEncoding(), value);
            HashAlgorithm hash = (HashAlgorithm)CreateSha256();
            byte[] hashBytes = (byte[])ComputeHash2(hash, bytes);
            return (string)GetHashValue(hashBytes);
        }

        /// <summary>
        /// Encode the given text and return its hash as a byte array.
        /// </summary>
        /// <param name="value">Text to hash</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ComputeHashBytes(object value) {
            // This uses the same pipeline as ComputeHashString but returns the raw digest, so both
            // methods carry the same hash in different forms.
            byte[] bytes = (byte[])GetEncodedBytes(GetUnicodeEncoding(), value);
            HashAlgorithm hash = (HashAlgorithm)CreateSha256();
            return (byte[])ComputeHash2(hash, bytes);
        }

        /// <summary>
        /// Encode the given text, reverse the bytes and return their hash as a byte array.
        /// </summary>
        /// <param name="value">Text to hash</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ComputeHashBytesChecked(object value) {
            byte[] bytes = (byte[])GetEncodedBytes(GetUnicodeEncoding(), value);
            // The encoded bytes are reversed in place before hashing. For example, encoded bytes
            // 01 02 are hashed as 02 01, so the digest differs from ComputeHashBytes for the same
            // text unless the encoded bytes read the same both ways.
            ReverseArray(bytes);
            HashAlgorithm hash = (HashAlgorithm)CreateSha256();
            return (byte[])ComputeHash2(hash, bytes);
        }

        /// <summary>
        /// Encode the given text, hash it and return the hash
        /// as a base64 encoded string.
        /// </summary>
        /// <param name="value">Text to hash</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ComputeHashHexString(object value) {
            byte[] bytes = (byte[])GetEncodedBytes(GetUnicodeEncoding(), value);
            HashAlgorithm hash = (HashAlgorithm)CreateSha256();
            byte[] hashBytes = (byte[])ComputeHash2(hash, bytes);
            // The digest is formatted with ToBase64String. A 32-byte digest gives a 44-character
            // string ending in one '='.
            return (string)ToBase64String(hashBytes);
        }

        /// <summary>
        /// Save the license data to disk
        /// </summary>
        /// <param name="filePath">The location to save the data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteEncryptedFile(object filePath) {
            // The data comes from GetAhfValue. The file receives exactly the bytes
            // GetSerializedValue returns for it.
            LicenseSource source = (LicenseSource)GetAhfValue();

            byte[] bytes = (byte[])GetSerializedValue(source);
            // FileMode.Create makes a new file or truncates an existing one, so earlier content at
            // filePath is replaced, not appended to.
            FileStream fileStream = new FileStream((string)filePath, FileMode.Create, FileAccess.ReadWrite);
            fileStream.Write(bytes, 0, bytes.Length);
            fileStream.Close();
        }
        #endregion Hashing

        /// <summary>
        /// Build a text from the parts that are selected, joined by separators.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildDescription(bool first, bool second, bool third, bool fourth) {
            // The result starts empty, so a call with all four flags false returns an empty
            // string.
            string result = "";
            if (first) {
                result = (string)GetAgtValue();
            }
            if (second) {
                // A separator is added only when something already precedes it, so the result
                // never starts with one. With first false and second and third true, the result is
                // the second part, a separator, then the third. A selected part that comes back
                // empty also suppresses the separator before the next part.
                if (result.Length > 0) {
                    result += v.ResourceKeys.abj(6388);
                }
                result += (string)GetAgvValue();
            }
            if (third) {
                if (result.Length > 0) {
                    result += v.ResourceKeys.abj(6394);
                }
                result += (string)GetAgxValue();
            }
            if (fourth) {
                if (result.Length > 0) {
                    result += v.ResourceKeys.abj(6400);
                }
                result += (string)GetAguValue();
            }

            return result;
        }
    }
}
