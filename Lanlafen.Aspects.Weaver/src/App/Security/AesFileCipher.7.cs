/*
 * Builds and checks PKCS#1 v1.5-style RSA signatures using the raw key operations of KeyHolder, a
 * custom RSA subclass. Signing lays out a block of blockSize bytes (00 01, a run of FF padding
 * bytes, 00, an optional digest prefix, then the hash) and passes it to DecryptPrivate.
 * Verification runs the signature through EncryptWithPublicKey and parses the same layout back
 * out. SignDataWithHash and VerifyDataWithHash hash the data first and map the HashAlgorithm
 * instance to a HashAlgorithmId, while VerifyHash maps a name instead. The other members complete
 * the RSA base contract and supply helpers for byte comparison, left zero-padding and Base64
 * conversion of BigNumber values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.SymbolStore;
using System.Resources;
using System.Security.Cryptography;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml.Schema;
using System.ComponentModel.Design;

namespace App.Security
{
    internal sealed partial class AesFileCipher
    {
        internal partial class KeyHolder : System.Security.Cryptography.RSA
        {
            /// <summary>
            /// The hash must already be computed, and kind must describe it. The block is filled
            /// the same way DecryptValue's input would be, so the signature is DecryptPrivate
            /// applied to the encoded block.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] SignHashValue(byte[] hash, AesFileCipher.HashAlgorithmId kind)
            {
                int hashLength = hash.Length;
                int paddingLength = 0;
                // Each case reserves 3 bytes for the 00, 01 and 00 markers and sizes the FF run so
                // the block fills exactly blockSize. With a 128-byte block, Sha1 gives 128-3-35 =
                // 90 and the Md cases give 128-3-34 = 91. A kind not listed leaves paddingLength
                // at 0, which the check below rejects.
                switch (kind)
                {
                    case AesFileCipher.HashAlgorithmId.None:
                        // With None the raw hash follows the separator directly, so a hash longer
                        // than blockSize-11 makes this less than 8 and is rejected.
                        paddingLength = blockSize - 3 - hashLength;
                        break;
                    case AesFileCipher.HashAlgorithmId.Sha1:
                        if (hashLength != 20)
                        {
                            throw new ArgumentException(ResourceLookup.MessageTable.GetString(8748));
                        }
                        // 35 is the 15-byte sha1DigestPrefix plus the 20-byte hash.
                        paddingLength = blockSize - 3 - 35;
                        break;
                    case AesFileCipher.HashAlgorithmId.Md2:
                    case AesFileCipher.HashAlgorithmId.Md4:
                    case AesFileCipher.HashAlgorithmId.Md5:
                        if (hashLength != 16)
                        {
                            throw new ArgumentException(ResourceLookup.MessageTable.GetString(8680));
                        }
                        // 34 is the 18-byte md5DigestPrefix plus the 16-byte hash.
                        paddingLength = blockSize - 3 - 34;
                        break;
                }
                // Requires at least 8 FF bytes. This also catches negative values from an
                // oversized hash and unmatched kinds.
                if (paddingLength < 8)
                {
                    throw new ArgumentException(ResourceLookup.MessageTable.GetString(8818));
                }
                byte[] block = new byte[blockSize];
                block[0] = 0;
                block[1] = 1;
                for (int i = 0; i < paddingLength; i++)
                {
                    block[i + 2] = 255;
                }
                // Marks the end of the FF run at index paddingLength+2, so the payload starts at
                // paddingLength+3. For Sha1 with a 128-byte block: FF at 2..91, 00 at 92, prefix
                // at 93..107, hash at 108..127.
                block[paddingLength + 2] = 0;
                switch (kind)
                {
                    case AesFileCipher.HashAlgorithmId.None:
                        Array.Copy(hash, 0, block, paddingLength + 3, hashLength);
                        break;
                    case AesFileCipher.HashAlgorithmId.Sha1:
                        Array.Copy((Array)sha1DigestPrefix, 0, block, paddingLength + 3, 15);
                        Array.Copy(hash, 0, block, paddingLength + 3 + 15, hashLength);
                        break;
                    case AesFileCipher.HashAlgorithmId.Md2:
                    case AesFileCipher.HashAlgorithmId.Md4:
                    case AesFileCipher.HashAlgorithmId.Md5:
                        Array.Copy((Array)md5DigestPrefix, 0, block, paddingLength + 3, 18);
                        // One prefix table serves MD2, MD4 and MD5. The byte at prefix offset 13
                        // is overwritten with the numeric value of kind, and
                        // VerifyEncodedSignature checks that byte.
                        block[paddingLength + 3 + 13] = (byte)kind;
                        Array.Copy(hash, 0, block, paddingLength + 3 + 18, hashLength);
                        break;
                }
                return this.DecryptPrivate(block);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyHash(byte[] hash, string hashName, byte[] signature)
            {
                AesFileCipher.HashAlgorithmId kind = this.ParseHashKind(hashName);
                return this.VerifyEncodedSignature(hash, signature, kind);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyEncodedSignature(byte[] hash, byte[] signature, AesFileCipher.HashAlgorithmId kind)
            {
                // Only signatures exactly one block long are considered. Any other length returns
                // false instead of throwing.
                int signatureLength = signature.Length;
                if (signatureLength != this.blockSize)
                {
                    return false;
                }
                byte[] block = this.EncryptWithPublicKey(signature);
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
                // Skips FF bytes until the first 00. Any other byte, or reaching the last index
                // without a 00, fails the check.
                while (index < length - 1)
                {
                    byte value = block[index];
                    if (value == 0)
                    {
                        index++;
                        int remaining = length - index;
                        // A 34-byte payload is read as the Md layout whatever kind is, so the kind
                        // byte at offset 13 has to match.
                        if (remaining == 34)
                        {
                            if (block[index + 13] != (byte)kind)
                            {
                                return false;
                            }
                            // Clears the kind byte in the recovered block before the 18-byte
                            // comparison with md5DigestPrefix, reversing the substitution made
                            // when signing.
                            block[index + 13] = 0;
                            if (this.RangeEquals(block, index, (byte[])md5DigestPrefix, 0, 18))
                            {
                                return this.RangeEquals(block, index + 18, hash, 0, 16);
                            }
                            return false;
                        }
                        // The 35-byte Sha1 layout is accepted only when the caller asked for Sha1.
                        if (remaining == 35 && kind == AesFileCipher.HashAlgorithmId.Sha1)
                        {
                            if (this.RangeEquals(block, index, (byte[])sha1DigestPrefix, 0, 15))
                            {
                                return this.RangeEquals(block, index + 15, hash, 0, 20);
                            }
                            return false;
                        }
                        // Every other payload is accepted only as a raw hash of exactly the same
                        // length under kind None.
                        if (remaining != hash.Length)
                        {
                            return false;
                        }
                        if (kind != AesFileCipher.HashAlgorithmId.None)
                        {
                            return false;
                        }
                        return this.RangeEquals(block, index, hash, 0, remaining);
                    }
                    if (value != 255)
                    {
                        return false;
                    }
                    index++;
                }
                return false;
            }
            /// <summary>
            /// GetHashAlgorithmId runs before hashing, so an unsupported algorithm throws before
            /// any data is processed.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] SignDataWithHash(byte[] data, System.Security.Cryptography.HashAlgorithm hashAlgorithm)
            {
                AesFileCipher.HashAlgorithmId kind = this.GetHashAlgorithmId(hashAlgorithm);
                byte[] hash = hashAlgorithm.ComputeHash(data);
                byte[] signature = this.SignHashValue(hash, kind);
                return signature;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyDataWithHash(byte[] data, System.Security.Cryptography.HashAlgorithm hashAlgorithm, byte[] signature)
            {
                AesFileCipher.HashAlgorithmId kind = this.GetHashAlgorithmId(hashAlgorithm);
                byte[] hash = hashAlgorithm.ComputeHash(data);
                return this.VerifyEncodedSignature(hash, signature, kind);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] EncryptValue(byte[] e)
            {
                return this.EncryptWithPublicKey(e);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] DecryptValue(byte[] e)
            {
                return this.DecryptPrivate(e);
            }
            /// <summary>
            /// The name comes from the resource message table, not from a literal.
            /// </summary>
            public override string KeyExchangeAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return ResourceLookup.MessageTable.GetString(8850);
                }
            }
            public override string SignatureAlgorithm
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return ResourceLookup.MessageTable.GetString(8884);
                }
            }
            /// <summary>
            /// Key size follows from blockSize (128 bytes gives 1024 bits). The setter always
            /// throws, so the size cannot be changed through this property.
            /// </summary>
            public override int KeySize
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.blockSize * 8;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    throw new ArgumentException();
                }
            }
            /// <summary>
            /// Drops the references held in these eight fields. Other fields and the base class are
            /// left untouched.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void Dispose(bool e)
            {
                this.privateExponent = null;
                this.crtCoefficient = null;
                this.primeExponentQ = null;
                this.p = null;
                this.primeQ = null;
                this.dp = null;
                this.dq = null;
                this.inverseQ = null;
            }
            /// <summary>
            /// Returns at the first differing byte, and count 0 yields true. Offsets are not
            /// range-checked, so callers must keep offset plus count inside both arrays, or
            /// indexing throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool RangeEquals(byte[] left, int leftOffset, byte[] right, int rightOffset, int count)
            {
                for (int i = 0; i < count; i++)
                {
                    if (left[i + leftOffset] != right[i + rightOffset])
                    {
                        return false;
                    }
                }
                return true;
            }
            /// <summary>
            /// Left-pads with zeros: 3 bytes with size 5 become 00 00 b0 b1 b2. Data that is
            /// already size or longer is returned as the same array, not truncated.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private byte[] PadToLength(byte[] data, int size)
            {
                int length = data.Length;
                if (length >= size)
                {
                    return data;
                }
                byte[] padded = new byte[size];
                int offset = size - length;
                for (int i = 0; i < offset; i++)
                {
                    padded[i] = 0;
                }
                Array.Copy(data, 0, padded, offset, length);
                return padded;
            }
            /// <summary>
            /// Produces the Base64 text of the number's bytes, the form TryReadXmlBigNumber
            /// decodes.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private string BigNumberToText(AesFileCipher.BigNumber e)
            {
                byte[] o = e.GetBytes();
                return Convert.ToBase64String(o);
            }
            /// <summary>
            /// The element name is compared with expectedName ignoring case. On a mismatch the
            /// method returns false without reading from the reader or touching value. On a match
            /// it consumes the element text, and invalid Base64 makes Convert.FromBase64String
            /// throw.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private bool TryReadXmlBigNumber(System.Xml.XmlReader reader, string name, string expectedName, ref AesFileCipher.BigNumber value)
            {
                if (string.Compare(name, expectedName, true) != 0)
                {
                    return false;
                }
                string text = reader.ReadString();
                byte[] bytes = Convert.FromBase64String(text);
                AesFileCipher.BigNumber number = new AesFileCipher.BigNumber(bytes);
                value = number;
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private AesFileCipher.HashAlgorithmId GetHashAlgorithmId(System.Security.Cryptography.HashAlgorithm e)
            {
                // Compares exact runtime types, so only these two provider classes are accepted.
                // Subclasses and other MD5 or SHA-1 implementations reach the exception.
                System.Type type = e.GetType();
                if (type == typeof(System.Security.Cryptography.MD5CryptoServiceProvider))
                {
                    return AesFileCipher.HashAlgorithmId.Md5;
                }
                if (type == typeof(System.Security.Cryptography.SHA1CryptoServiceProvider))
                {
                    return AesFileCipher.HashAlgorithmId.Sha1;
                }
                throw new ArgumentException(ResourceLookup.MessageTable.GetString(8972));
            }
        }
    }
}
