/*
 * Produces and checks RSA PKCS#1 v1.5 signature blocks, and makes this nested RSA subclass usable
 * through the standard RSA API. Signing hashes the data, builds a block padded to the key size,
 * and runs it through the private-key operation. Verifying runs the signature through the
 * public-key operation and parses the recovered block. The hash kind decides the block layout: raw
 * hashes, SHA-1 behind a 15-byte prefix, or the MD family behind a shared 18-byte prefix whose
 * byte 13 carries the kind. The key fields, keySizeBytes and the big-number and XML helpers are
 * shared with the other parts of LicenseLoader, and the object-typed static wrappers near the end
 * forward to library calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Xml;

namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal partial class HashProcessor : RSA
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] EncodePkcs1SignatureBlock(byte[] hash, HashKind kind)
            {
                // Builds a keySizeBytes-long block laid out as 00 01, a run of 0xFF bytes, a 00
                // separator, an optional digest prefix, then the hash, and returns the private-key
                // result of that block. For a 1024-bit key (128 bytes) and SHA-1, padding is
                // 128-3-35 = 90, so bytes 2..91 hold 0xFF, byte 92 is zero, the prefix fills
                // 93..107 and the hash fills 108..127.
                int hashLength = hash.Length;
                int paddingLength = 0;
                switch (kind)
                {
                    case HashKind.None:
                        // With no prefix the hash fills everything after the three fixed bytes, so
                        // any hash length is accepted here and only the padding check below limits
                        // it.
                        paddingLength = keySizeBytes - 3 - hashLength;
                        break;
                    case HashKind.Sha1:
                        if (hashLength != 20)
                        {
                            throw new ArgumentException(ResourceStrings.StringTable.GetString(11574));
                        }
                        // The 35 is the 15-byte prefix plus the 20-byte SHA-1 hash.
                        paddingLength = keySizeBytes - 3 - 35;
                        break;
                    case HashKind.Md2:
                    case HashKind.Md4:
                    case HashKind.Md5:
                        if (hashLength != 16)
                        {
                            throw new ArgumentException(ResourceStrings.StringTable.GetString(11506));
                        }
                        // The 34 is the 18-byte prefix plus the 16-byte hash. For a 128-byte key
                        // that gives 91 padding bytes and puts the hash at 112..127.
                        paddingLength = keySizeBytes - 3 - 34;
                        break;
                }
                // Requires at least eight 0xFF bytes, which also rejects keys too small to hold
                // the hash and prefix, since a negative length fails here too.
                if (paddingLength < 8)
                {
                    throw new ArgumentException(ResourceStrings.StringTable.GetString(11644));
                }
                byte[] block = new byte[keySizeBytes];
                block[0] = 0;
                block[1] = 1;
                for (int i = 0; i < paddingLength; i++)
                {
                    block[i + 2] = 255;
                }
                // The zero separator is what the verifier scans for to find where the padding
                // ends.
                block[paddingLength + 2] = 0;
                switch (kind)
                {
                    case HashKind.None:
                        CopyBytes(hash, 0, block, paddingLength + 3, hashLength);
                        break;
                    case HashKind.Sha1:
                        CopyBytes(sha1DigestPrefix, 0, block, paddingLength + 3, 15);
                        CopyBytes(hash, 0, block, paddingLength + 3 + 15, hashLength);
                        break;
                    case HashKind.Md2:
                    case HashKind.Md4:
                    case HashKind.Md5:
                        CopyBytes(md5DigestPrefix, 0, block, paddingLength + 3, 18);
                        // One prefix table serves MD2, MD4 and MD5. Only byte 13 of the copied
                        // prefix changes, and it is set to the numeric value of the kind, so the
                        // three hashes produce different blocks.
                        block[paddingLength + 3 + 13] = (byte)kind;
                        CopyBytes(hash, 0, block, paddingLength + 3 + 18, hashLength);
                        break;
                }
                // The private-key operation on the padded block is what makes the result a
                // signature, and VerifyPkcs1Signature undoes it with the public-key operation.
                return PrivateDecrypt(block);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifySignatureForHashName(byte[] hash, string hashName, byte[] signature)
            {
                // Turns the hash name into a HashKind first, so the same block parser serves
                // callers that identify the hash by name.
                HashKind kind = ParseHashKind(hashName);
                return VerifyPkcs1Signature(hash, signature, kind);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyPkcs1Signature(byte[] hash, byte[] signature, HashKind kind)
            {
                // A signature of any other length is rejected before any key operation is done.
                if (signature.Length != keySizeBytes)
                {
                    return false;
                }
                // The public-key operation should give back the block built by
                // EncodePkcs1SignatureBlock, which is then parsed byte by byte.
                byte[] block = PublicEncrypt(signature);
                if (block[0] != 0)
                {
                    return false;
                }
                if (block[1] != 1)
                {
                    return false;
                }
                int length = block.Length;
                int index = 2;
                // Walks the 0xFF run from index 2 until the first zero byte. Any other byte makes
                // it fail. A block with no separator before the last byte ends the loop and
                // returns false.
                while (index < length - 1)
                {
                    byte value = block[index];
                    if (value == 0)
                    {
                        index++;
                        // The number of bytes after the separator picks the layout. For a 128-byte
                        // block, an MD-family layout has its separator at 93 and leaves 34 bytes,
                        // and SHA-1 has it at 92 and leaves 35.
                        int remaining = length - index;
                        if (remaining == 34)
                        {
                            if (block[index + 13] != (byte)kind)
                            {
                                return false;
                            }
                            // The kind byte has already been checked against the kind, so it is
                            // cleared before the shared prefix is compared. A match then also
                            // needs the table's own byte 13 to be zero.
                            block[index + 13] = 0;
                            if (!BytesEqualAtOffsets(block, index, (byte[])md5DigestPrefix, 0, 18))
                            {
                                return false;
                            }
                            return BytesEqualAtOffsets(block, index + 18, hash, 0, 16);
                        }
                        if (remaining == 35 && kind == HashKind.Sha1)
                        {
                            if (!BytesEqualAtOffsets(block, index, (byte[])sha1DigestPrefix, 0, 15))
                            {
                                return false;
                            }
                            return BytesEqualAtOffsets(block, index + 15, hash, 0, 20);
                        }
                        // In the raw layout, the bytes after the separator must be exactly the
                        // hash, and the caller must have asked for HashKind.None.
                        if (remaining != hash.Length)
                        {
                            return false;
                        }
                        if (kind != HashKind.None)
                        {
                            return false;
                        }
                        return BytesEqualAtOffsets(block, index, hash, 0, remaining);
                    }
                    if (value != 255)
                    {
                        return false;
                    }
                    index++;
                }
                return false;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] SignDataWithHash(byte[] data, HashAlgorithm hashAlgorithm)
            {
                // The hash kind is taken from the algorithm's exact type before hashing, so an
                // unsupported algorithm throws before any work is done.
                HashKind kind = GetHashPaddingKind(hashAlgorithm);
                byte[] hash = (byte[])ComputeHashBytes(hashAlgorithm, data);
                byte[] signature = EncodePkcs1SignatureBlock(hash, kind);
                return signature;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyDataWithHash(byte[] data, HashAlgorithm hashAlgorithm, byte[] signature)
            {
                HashKind kind = GetHashPaddingKind(hashAlgorithm);
                byte[] hash = (byte[])ComputeHashBytes(hashAlgorithm, data);
                return VerifyPkcs1Signature(hash, signature, kind);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] EncryptValue(byte[] rgb)
            {
                // Raw RSA primitive overrides: EncryptValue uses the public-key operation and
                // DecryptValue uses the private-key operation, with no padding added.
                return PublicEncrypt(rgb);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] DecryptValue(byte[] rgb)
            {
                return PrivateDecrypt(rgb);
            }

            public override string KeyExchangeAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return ResourceStrings.StringTable.GetString(11676);
                }
            }

            public override string SignatureAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return ResourceStrings.StringTable.GetString(11710);
                }
            }

            public override int KeySize
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // The size is reported from the fixed byte length of the key, for example 128
                    // bytes gives 1024 bits.
                    return keySizeBytes * 8;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // The key size cannot be changed through this property, so any assignment
                    // throws.
                    throw new ArgumentException();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void Dispose(bool disposing)
            {
                // Drops this instance's references to its key parts so they are no longer
                // reachable through it after disposal.
                keyHolder7 = null;
                inverseQ = null;
                exponentQ = null;
                exponentP = null;
                keyHolder3 = null;
                keyHolder2 = null;
                keyHolder1 = null;
                keyHolder0 = null;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool BytesEqualAtOffsets(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
            {
                // Compares count bytes starting at the two offsets and returns at the first
                // difference. Both ranges must lie inside their arrays, or the indexing throws.
                for (int i = 0; i < count; i++)
                {
                    if (first[i + firstOffset] != second[i + secondOffset])
                    {
                        return false;
                    }
                }
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private byte[] ZeroPadToLength(byte[] data, int length)
            {
                // Left-pads with zeros, so the value of a big-endian number is unchanged. For
                // example, three bytes padded to five become 00 00 b0 b1 b2. Data that is already
                // long enough is returned as the same array and is not cut.
                int dataLength = data.Length;
                if (dataLength < length)
                {
                    byte[] padded = new byte[length];
                    int padLength = length - dataLength;
                    for (int i = 0; i < padLength; i++)
                    {
                        padded[i] = 0;
                    }
                    CopyBytes(data, 0, padded, padLength, dataLength);
                    return padded;
                }
                return data;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string FormatXmlKeyPart(BigNumber value)
            {
                // Writes a key part as its bytes run through EncodeKeyBytes, the counterpart of
                // the decoding done in TryReadXmlKeyPart.
                byte[] bytes = (byte[])BigNumberToBytes(value);
                return (string)EncodeKeyBytes(bytes);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool TryReadXmlKeyPart(XmlReader reader, string elementName, string expectedName, ref BigNumber value)
            {
                // The element name is matched without regard to case. On a mismatch nothing is
                // read and value keeps its old contents, so a caller can try each expected name in
                // turn.
                if (CompareStrings(elementName, expectedName, true) != 0)
                {
                    return false;
                }
                // Reads the element's text content, decodes it to bytes and builds the number from
                // them.
                string text = (string)ReadXmlReaderString(reader);
                byte[] bytes = (byte[])DecodeKeyString(text);
                BigNumber number = new BigNumber(bytes);
                value = number;
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private HashKind GetHashPaddingKind(HashAlgorithm hashAlgorithm)
            {
                // Matches by reference on the runtime Type, so only these two exact provider
                // classes are accepted. Subclasses and other MD5 or SHA-1 implementations fall
                // through to the exception.
                Type hashType = hashAlgorithm.GetType();
                if (AreSameReference(hashType, typeof(MD5CryptoServiceProvider)))
                {
                    return HashKind.Md5;
                }
                if (AreSameReference(hashType, typeof(SHA1CryptoServiceProvider)))
                {
                    return HashKind.Sha1;
                }
                throw new ArgumentException(ResourceStrings.StringTable.GetString(11798));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void EnsureBackendInitialized()
            {
                // Hands start-up work to the bootstrapper. Nothing else happens here.
                Bootstrap.Bootstrapper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ReturnTrue()
            {
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ReturnFalse()
            {
                return false;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static XmlNodeType MoveXmlReaderToContent(object reader)
            {
                // The static helpers from here down take and return object and cast inside, so a
                // value of the wrong type throws InvalidCastException at the cast instead of at
                // the caller.
                return ((XmlReader)reader).MoveToContent();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetXmlReaderName(object reader)
            {
                return ((XmlReader)reader).Name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadXmlReaderString(object reader)
            {
                return ((XmlReader)reader).ReadString();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ReadXmlEndElement(object reader)
            {
                ((XmlReader)reader).ReadEndElement();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AreSameReference(object first, object second)
            {
                return object.ReferenceEquals(first, second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object BigNumberToBytes(object value)
            {
                return ((BigNumber)value).GetBytes();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsBigNumberAtLeast(object first, object second)
            {
                // These wrap BigNumber arithmetic and comparisons, taking boxed operands. The
                // BigNumber operators decide the results and the behaviour on a zero modulus.
                return (BigNumber)first >= (BigNumber)second;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ModPowBigNumber(object value, object exponent, object modulus)
            {
                return ((BigNumber)value).ModPow((BigNumber)exponent, (BigNumber)modulus);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object MultiplyBigNumbers(object first, object second)
            {
                return (BigNumber)first * (BigNumber)second;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool BigNumbersNotEqual(object first, object second)
            {
                return (BigNumber)first != (BigNumber)second;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object IntToBigNumber(int value)
            {
                return (BigNumber)value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object SubtractBigNumbers(object first, object second)
            {
                return (BigNumber)first - (BigNumber)second;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ModBigNumber(object value, object modulus)
            {
                return ((BigNumber)value).Mod((BigNumber)modulus);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool BigNumberNotEqualToUInt(object value, uint other)
            {
                return (BigNumber)value != other;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void FillRandomBytes(object generator, object buffer)
            {
                ((RandomNumberGenerator)generator).GetBytes((byte[])buffer);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CopyBytes(object source, int sourceIndex, object destination, int destinationIndex, int length)
            {
                // Array.Copy throws if either range runs past its array, so callers must size the
                // destination first, as EncodePkcs1SignatureBlock does with keySizeBytes.
                Array.Copy((Array)source, sourceIndex, (Array)destination, destinationIndex, length);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object MapHashNameToOid(object name)
            {
                // CryptoConfig.MapNameToOID returns null when the name is not a known hash name.
                return CryptoConfig.MapNameToOID((string)name);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int CompareStrings(object first, object second, bool ignoreCase)
            {
                // Returns zero when the strings are equal under the chosen case rule.
                // TryReadXmlKeyPart relies on that zero.
                return string.Compare((string)first, (string)second, ignoreCase);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ComputeHashBytes(object hashAlgorithm, object data)
            {
                // Hashes the whole array in one call. The result's length depends on the
                // algorithm, for example 16 bytes for MD5 and 20 for SHA-1.
                return ((HashAlgorithm)hashAlgorithm).ComputeHash((byte[])data);
            }
        }
    }
}
