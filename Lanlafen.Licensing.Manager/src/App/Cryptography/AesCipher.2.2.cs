/*
 * Keeps the key material for a license: a byte key, a string field that holds an XML key, an
 * RSA-style key source, and a flag for which file format supplied the key. The constructor starts
 * from a random 32-byte key and a new key source. LoadLicenseFile then replaces them from a file
 * that is either exactly 32 raw bytes or a text line of two parts split by '|'. Exceptions in
 * either are swallowed, so the fields keep whatever values were set before the throw.
 */
using System.Windows.Forms;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        internal sealed partial class KeyProtector
        {
            private object keySource;

            private object keyBytes;

            private object licenseName;

            /// <summary>
            /// True only after LoadLicenseFile has read a raw 32-byte file; the constructor and the
            /// text path both set it false.
            /// </summary>
            private bool hasBinaryKey;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public KeyProtector()
            {
                InitializeModule();
                // Empty defaults are set before the try block so the fields are non-null even if
                // key generation throws.
                keyBytes = new byte[0];
                licenseName = "";
                InitializeInstance(this);
                try
                {
                    System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider();
                    keyBytes = new byte[32];
                    FillRandomBytes(random, keyBytes);
                    keySource = new AesCipher.PortableRsa();
                    hasBinaryKey = false;
                }
                catch
                {
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void LoadLicenseFile(string path)
            {
                string[] parts;

                try
                {
                    System.IO.Stream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                    System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                    bool loaded = false;
                    // Exactly 32 bytes selects the raw key format; a 31-byte or 33-byte file goes
                    // to the text path below instead.
                    if (GetStreamLength(GetReaderBaseStream(reader)) == 32L)
                    {
                        SetKeyData(new byte[GetStreamLength(GetReaderBaseStream(reader))]);
                        SetKeyData((byte[])ReadBinaryBytes(reader, (int)GetStreamLength(GetReaderBaseStream(reader))));
                        loaded = true;
                        hasBinaryKey = true;
                    }
                    CloseReader(reader);
                    CloseStream(stream);
                    if (!loaded)
                    {
                        hasBinaryKey = false;
                        // The same file is reopened as text, and only its first line is read.
                        System.IO.StreamReader textReader = new System.IO.StreamReader(path);
                        try
                        {
                            string line = (string)ReadTextLine(textReader);
                            // For a line "AAAA|<RSAKeyValue>…", part 0 is decoded into the key
                            // bytes and part 1 is kept as the XML key string; a line without '|'
                            // makes parts[1] throw after keyBytes has already been replaced.
                            parts = (string[])SplitString(line, new char[] { '|' });
                            keyBytes = DecodeKeyBytes(parts[0]);
                            licenseName = parts[1];
                            keySource = new AesCipher.PortableRsa();
                            ImportXmlKey(GetRsa(), licenseName);
                            // Lengths are compared, not contents: if the stored string differs in
                            // length from the result of ExportXmlKey with false, it is replaced by
                            // the result with true.
                            if (GetStringLength(licenseName) != GetStringLength(ExportXmlKey(GetRsa(), false)))
                            {
                                licenseName = ExportXmlKey(GetRsa(), true);
                            }
                        }
                        finally
                        {
                            if (textReader != null)
                            {
                                DisposeReader(textReader);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
