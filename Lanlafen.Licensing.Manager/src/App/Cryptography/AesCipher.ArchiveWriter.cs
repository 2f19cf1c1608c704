/*
 * Turns encrypted license data, read from a file or given as bytes, into parsed license state on
 * this ArchiveWriter. Each byte-based path writes the ciphertext into a MemoryStream, decrypts it
 * with a new AesCipher, copies the plaintext into a second MemoryStream rewound to position zero,
 * and wraps that in a CompressionStream. ReadLicense, ReadLicense2 or the caller then reads that
 * stream. DecryptPayload adds a signed layer: with compressed set, it pulls a content value and a
 * signature value out of a named section, checks them with the owner's key protector, and on
 * success feeds the content back into itself with compressed cleared. The sSNNbTPHO3 key protector
 * is shared state: a failed check, or an exception caught in the two catching wrappers, clears its
 * asymmetric algorithm and replaces it with a new KeyProtector.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        internal sealed partial class ArchiveWriter
        {
            /// <summary>
            /// Reads the whole file into memory, decrypts it, parses it with ReadLicense, then
            /// post-processes the text fields that parsing filled in. The file length goes through
            /// Convert.ToInt32, so a file longer than int.MaxValue bytes throws OverflowException,
            /// and nothing in this method catches it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadAndTransformFile(string path)
            {
                FileStream fileStream = new FileStream(path,
                    FileMode.Open, FileAccess.Read);
                fileStream.Position = 0;
                byte[] buffer = new byte[
                    System.Convert.ToInt32(fileStream.Length)];
                fileStream.Read(buffer, 0, buffer.Length);
                fileStream.Close();

                // Finalmente desciframos el MemoryStream con la clave.
                byte[] data = buffer;
                // The ciphertext is handed to Decrypt as a stream rather than as the array, and
                // every Decrypt call in this file passes true as the second argument.
                MemoryStream encrypted = new MemoryStream();
                encrypted.Write(data, 0, data.Length);
                AesCipher cipher =
                    new AesCipher();
                byte[] decryptedData = (byte[])cipher.Decrypt(
                    encrypted, true);
                // The plaintext stream is pre-sized to the decrypted length. It is rewound after
                // writing because Write leaves Position at the end, and without the second
                // Position = 0 the CompressionStream would start reading past the data.
                MemoryStream decrypted =
                    new MemoryStream(decryptedData.Length);
                decrypted.Position = 0;
                decrypted.Write(decryptedData, 0, decryptedData.Length);
                decrypted.Position = 0;
                AesCipher.CompressionStream archive =
                    new AesCipher.CompressionStream(decrypted);
                decrypted.Close();
                ReadLicense(archive);

                // Each of the six text fields is rewritten through StripPathPrefix with the source
                // path only when ReadLicense left it non-null and non-empty. Null and empty values
                // are kept as they are.
                if (this.Notes != null)
                    if (((string)this.Notes).Length > 0)
                        this.Notes = StripPathPrefix(path,
                            (string)this.Notes);
                if (this.HeaderText != null)
                    if (((string)this.HeaderText).Length > 0)
                        this.HeaderText = StripPathPrefix(path,
                            (string)this.HeaderText);
                if (this.Description != null)
                    if (((string)this.Description).Length > 0)
                        this.Description = StripPathPrefix(path,
                            (string)this.Description);
                if (this.BodyText != null)
                    if (((string)this.BodyText).Length > 0)
                        this.BodyText = StripPathPrefix(path,
                            (string)this.BodyText);
                if (this.SeparatorText != null)
                    if (((string)this.SeparatorText).Length > 0)
                        this.SeparatorText = StripPathPrefix(path,
                            (string)this.SeparatorText);
                if (this.Header != null)
                    if (((string)this.Header).Length > 0)
                        this.Header = StripPathPrefix(path,
                            (string)this.Header);
            }

            /// <summary>
            /// Runs the same decrypt-and-parse pipeline as LoadAndTransformFile, but starts from
            /// bytes already in memory. There is no path here, so the StripPathPrefix pass is
            /// skipped.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void TransformBytes(byte[] payload)
            {
                byte[] data = payload;
                byte[] source = data;
                MemoryStream encrypted = new MemoryStream();
                encrypted.Write(source, 0, source.Length);
                AesCipher cipher =
                    new AesCipher();
                byte[] decryptedData = (byte[])cipher.Decrypt(encrypted, true);

                MemoryStream decrypted =
                    new MemoryStream(decryptedData.Length);
                decrypted.Position = 0;
                decrypted.Write(decryptedData, 0, decryptedData.Length);
                decrypted.Position = 0;

                AesCipher.CompressionStream archive =
                    new AesCipher.CompressionStream(decrypted);
                decrypted.Close();
                ReadLicense(archive);
            }

            /// <summary>
            /// The compressed flag chooses between two branches. With compressed set, the payload
            /// is treated as a signed outer envelope. With it cleared, the payload is an inner body
            /// that is decrypted and read directly by ReadLicense2.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptPayload(byte[] payload, bool compressed,
                AesCipher.ArchiveWriter owner)
            {
                if (compressed)
                {
                    MemoryStream encrypted = new MemoryStream();
                    encrypted.Write(payload, 0, payload.Length);
                    AesCipher cipher = new AesCipher();
                    byte[] decryptedData =
                        (byte[])cipher.Decrypt(encrypted, true);

                    MemoryStream decrypted =
                        new MemoryStream(decryptedData.Length);
                    decrypted.Position = 0;
                    decrypted.Write(decryptedData, 0, decryptedData.Length);
                    decrypted.Position = 0;
                    AesCipher.CompressionStream archive =
                        new AesCipher.CompressionStream(decrypted);
                    decrypted.Close();

                    // The archive's sections are listed and one is picked by a name from
                    // DecodeStringTable. Two values from that section, fetched the same way and
                    // passed through DecodeValue, become the signed content and its signature.
                    AesCipher.ReportSection section =
                        (AesCipher.ReportSection)GetSection(
                            GetSections(archive),
                            Native.Interop.IntegrityGuard.DecodeStringTable(
                                33058));

                    byte[] content = (byte[])DecodeValue(
                        GetSectionValue(section,
                            Native.Interop.IntegrityGuard.DecodeStringTable(
                                33106)));
                    byte[] signature = (byte[])DecodeValue(
                        GetSectionValue(section,
                            Native.Interop.IntegrityGuard.DecodeStringTable(
                                33136)));

                    // The signature is checked with the algorithm held by the owner's key
                    // protector, not by this instance's. On success, the content goes back through
                    // DecryptPayload with compressed false, so it is decrypted a second time and
                    // then parsed by ReadLicense2.
                    if (VerifySignature(
                        ((AesCipher.KeyProtector)owner.sSNNbTPHO3).GetAlgorithm(),
                        content, signature))
                    {
                        DecryptPayload(content, false, owner);
                    }
                    else
                    {
                        // On a failed check, this instance's algorithm is cleared if present,
                        // which releases its resources. A new KeyProtector then replaces it, so
                        // the old key is no longer held.
                        if (this.sSNNbTPHO3 != null)
                            if (((AesCipher.KeyProtector)this.sSNNbTPHO3)
                                .GetAlgorithm() != null)
                                ((AsymmetricAlgorithm)
                                    ((AesCipher.KeyProtector)this.sSNNbTPHO3)
                                    .GetAlgorithm()).Clear();
                        this.sSNNbTPHO3 =
                            new AesCipher.KeyProtector();
                    }

                    // This assignment runs after the recursive call returns. For a valid envelope,
                    // the inner call first sets IsCompressed to false and this line then sets it
                    // back to true. A failed check also ends with true.
                    this.IsCompressed = compressed;
                }
                else
                {
                    MemoryStream encrypted = new MemoryStream();
                    encrypted.Write(payload, 0, payload.Length);
                    AesCipher cipher = new AesCipher();
                    byte[] decryptedData =
                        (byte[])cipher.Decrypt(encrypted, true);

                    MemoryStream decrypted =
                        new MemoryStream(decryptedData.Length);
                    decrypted.Position = 0;
                    decrypted.Write(decryptedData, 0, decryptedData.Length);
                    decrypted.Position = 0;
                    AesCipher.CompressionStream archive =
                        new AesCipher.CompressionStream(decrypted);
                    decrypted.Close();

                    // This branch parses with ReadLicense2 rather than ReadLicense, and it checks
                    // no signature.
                    ReadLicense2(archive);
                    this.IsCompressed = compressed;
                }
            }

            /// <summary>
            /// Runs only the decrypt step and returns the rewound CompressionStream to the caller.
            /// Nothing is parsed and no fields are changed, so reading the stream is left to the
            /// caller.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public AesCipher.CompressionStream WrapBytesAsStream(
                byte[] payload)
            {
                MemoryStream encrypted = new MemoryStream();
                encrypted.Write(payload, 0,
                    payload.Length);
                AesCipher cipher =
                    new AesCipher();
                byte[] data = (byte[])cipher.Decrypt(
                    encrypted, true);
                MemoryStream decrypted =
                    new MemoryStream(data.Length);
                decrypted.Position = 0;
                decrypted.Write(data, 0, data.Length);
                decrypted.Position = 0;
                return new AesCipher.CompressionStream(decrypted);
            }

            /// <summary>
            /// File-based entry point to DecryptPayload. Any exception is swallowed, whether it
            /// comes from opening the file, the size conversion, decryption, parsing or the
            /// signature step. The visible effect is the same key-protector reset that a failed
            /// signature check performs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptFile(string path,
                bool compressed,
                AesCipher.ArchiveWriter owner)
            {
                try
                {
                    FileStream fileStream = new FileStream(
                        path, FileMode.Open, FileAccess.Read);
                    fileStream.Position = 0;
                    byte[] buffer = new byte[
                        System.Convert.ToInt32(fileStream.Length)];
                    fileStream.Read(buffer, 0,
                        buffer.Length);
                    fileStream.Close();
                    DecryptPayload(buffer, compressed, owner);
                }
                catch
                {
                    // If the exception is thrown before DecryptPayload sets IsCompressed, that
                    // field keeps its earlier value and only the key protector is reset.
                    if (this.sSNNbTPHO3 != null)
                        if (((AesCipher.KeyProtector)this.sSNNbTPHO3)
                            .GetAlgorithm() != null)
                            ((AsymmetricAlgorithm)
                                ((AesCipher.KeyProtector)this.sSNNbTPHO3)
                                .GetAlgorithm()).Clear();
                    this.sSNNbTPHO3 =
                        new AesCipher.KeyProtector();
                }
            }

            /// <summary>
            /// Byte-array counterpart of DecryptFile, with the same catch-all handling. A caller
            /// can notice a failure through the replaced key protector or through fields that
            /// stayed unchanged.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptBytesSafely(byte[] payload,
                bool compressed,
                AesCipher.ArchiveWriter owner)
            {
                try
                {
                    DecryptPayload(payload, compressed,
                        owner);
                }
                catch
                {
                    if (this.sSNNbTPHO3 != null)
                        if (((AesCipher.KeyProtector)this.sSNNbTPHO3)
                            .GetAlgorithm() != null)
                            ((AsymmetricAlgorithm)
                                ((AesCipher.KeyProtector)this.sSNNbTPHO3)
                                .GetAlgorithm()).Clear();
                    this.sSNNbTPHO3 =
                        new AesCipher.KeyProtector();
                }
            }

            /// <summary>
            /// Reads the file whole and delegates to WrapBytesAsStream, so the caller gets an
            /// unparsed reader over the decrypted bytes. Unlike DecryptFile, this method lets
            /// exceptions propagate.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public AesCipher.CompressionStream OpenArchive(
                string path)
            {
                FileStream fileStream = new FileStream(path,
                    FileMode.Open, FileAccess.Read);
                fileStream.Position = 0;
                byte[] buffer =
                    new byte[ System.Convert.ToInt32(fileStream.Length)];
                fileStream.Read(buffer, 0,
                    buffer.Length);
                fileStream.Close();
                return this.WrapBytesAsStream(
                    buffer);
            }

            /// <summary>
            /// Unlike LoadAndTransformFile, this method passes the path straight to the
            /// CompressionStream constructor, so no AesCipher decryption happens here. The same
            /// null-and-empty guarded StripPathPrefix pass over the six text fields follows the
            /// parse.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AppendFieldValues(string path)
            {
                ReadLicense(new AesCipher.CompressionStream(path));

                if (this.Notes != null)
                    if (((string)this.Notes).Length > 0)
                        this.Notes = StripPathPrefix(path,
                            (string)this.Notes);
                if (this.HeaderText != null)
                    if (((string)this.HeaderText).Length > 0)
                        this.HeaderText = StripPathPrefix(path,
                            (string)this.HeaderText);
                if (this.Description != null)
                    if (((string)this.Description).Length > 0)
                        this.Description = StripPathPrefix(path,
                            (string)this.Description);
                if (this.BodyText != null)
                    if (((string)this.BodyText).Length > 0)
                        this.BodyText = StripPathPrefix(path,
                            (string)this.BodyText);
                if (this.SeparatorText != null)
                    if (((string)this.SeparatorText).Length > 0)
                        this.SeparatorText = StripPathPrefix(path,
                            (string)this.SeparatorText);
                if (this.Header != null)
                    if (((string)this.Header).Length > 0)
                        this.Header = StripPathPrefix(path,
                            (string)this.Header);
            }
        }
    }
}
