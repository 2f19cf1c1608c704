/*
 * Implements RSA signing and verification for MD5 and SHA-1 hashes, plus a simple big-number
 * holder. VerifySignature and CreateSignature hash the data and map the algorithm to a HashKind.
 * Verification transforms the signature with the same call EncryptValue uses, then checks the
 * PKCS#1 type 1 layout: leading 00 01, a run of FF bytes, a 00 separator, then the prefixed
 * digest. XML key reading and writing go through TryReadNumber and NumberToBase64, both of which
 * use BigNumber.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Runtime.CompilerServices;
using Startup;
using StringLookup;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        internal partial class ChecksumVerifier : RSA
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifyPkcs1Signature(byte[] hash, byte[] signature, HashKind kind) 
            {
                int signatureLength = signature.Length;

                // Signatures must have exactly this byte length, which is also the length KeySize
                // reports in bytes.
                if (signatureLength != jrirR1qUMR)
                    return false;

                byte[] block = t3prt1jYeE(signature);

                if (block[0] != 0 || block[1] != 1)
                    return false;
                
                int blockLength = block.Length, index;
                
                // Scans the FF padding until the first 00. Any byte other than FF or 00 rejects
                // the signature. The last byte is never taken as the separator, so at least one
                // digest byte remains.
                for (index = 2; index < blockLength - 1; index ++)
                {
                    if (block[index] == 0)
                        break;

                    if (block[index] != 255)
                        return false;
                }

                if (index >= blockLength - 1)
                    return false;

                // Skips the 00 separator. For a 128-byte block whose separator is at 92, index
                // becomes 93 and digestLength is 128 - 93 = 35.
                index ++;

                int digestLength = blockLength - index;

                // 34 bytes is an 18-byte prefix plus a 16-byte MD5 hash.
                if (digestLength == 34) 
                {
                    // The prefix byte at offset 13 must equal the numeric value of kind. It is
                    // then set to 0 in place so the fixed md5Prefix comparison ignores it. Any
                    // kind whose byte matches is accepted here.
                    if (block[index + 13] != (byte)kind)
                        return false;

                    block[index + 13] = 0;

                    if (MatchBytesAt(block, index, (byte[])md5Prefix, 0, 18))
                        return MatchBytesAt(block, index + 18, hash, 0, 16);
                    else
                        return false;
                }

                // 35 bytes is a 15-byte prefix plus a 20-byte SHA-1 hash, and is accepted only for
                // Sha1.
                if (digestLength == 35 && kind == HashKind.Sha1)
                {
                    if (MatchBytesAt(block, index, (byte[])sha1Prefix, 0, 15))
                        return MatchBytesAt(block, index + 15, hash, 0, 20);
                    else
                        return false;
                }

                // Otherwise the remaining bytes must be the bare hash, and only when kind is None.
                if (digestLength != hash.Length)
                    return false;

                if (kind != HashKind.None)
                    return false;

                return MatchBytesAt(block, index, hash, 0, digestLength);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public byte[] CreateSignature(byte[] data, HashAlgorithm algorithm) 
            {
                // Throws ArgumentException before any hashing for algorithms other than the two
                // supported types.
                HashKind kind = GetHashKind(algorithm);
                byte[] hash = algorithm.ComputeHash(data);
                byte[] signature = DFLrZjbCbO(hash, kind);

                return signature;
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool VerifySignature(byte[] data, HashAlgorithm algorithm, byte[] signature) 
            {
                HashKind kind = GetHashKind(algorithm);
                byte[] hash = algorithm.ComputeHash(data);

                return VerifyPkcs1Signature(hash, signature, kind);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] EncryptValue(byte[] data) 
            {
                return t3prt1jYeE(data);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] DecryptValue(byte[] data)
            {
                return fACrinS4Cf(data);
            }

            public override string KeyExchangeAlgorithm 
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get 
                {
                    return StringLookup.LiteralTable.GetString(10158);
                }
            }

            public override string SignatureAlgorithm 
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get 
                {
                    return StringLookup.LiteralTable.GetString(10192);
                }
            }

            public override int KeySize
            {
                [MethodImpl(MethodImplOptions.NoInlining)] 
                get 
                { 
                    return jrirR1qUMR * 8; 
                }
                [MethodImpl(MethodImplOptions.NoInlining)] 
                set 
                { 
                    // The key size is fixed, so any attempt to set it throws.
                    throw new ArgumentException();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void Dispose(bool disposing) 
            {
                // Drops references to all key parts and ignores the disposing flag.
                modulus = privateExponent = primeP = primeQ = exponentP = exponentQ = coefficient = publicExponent = null;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            bool MatchBytesAt(byte[] left, int leftOffset, byte[] right, int rightOffset, int count) 
            {
                for (int i = 0; i < count; i ++)
                {
                    if (left[i + leftOffset] != right[i + rightOffset])
                        return false;
                }

                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            byte[] PadToSize(byte[] data, int size)
            {
                int length = data.Length;

                if (length < size) 
                {
                    byte[] padded = new byte[size];
                    int padding;

                    padding = size - length;

                    for (int i = 0; i < padding; i ++)
                        padded[i] = 0;

                    Array.Copy(data, 0, padded, padding, length);

                    return padded;
                }

                return data;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            string NumberToBase64(AesCodec.BigNumber number)
            {
                byte[] bytes = number.Oqrb9bSAIb();

                return Convert.ToBase64String(bytes);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            bool TryReadNumber(XmlReader reader, string name, string expectedName, ref AesCodec.BigNumber value)
            {
                if ((String.Compare(name, expectedName, true)) != 0)
                    return false;

                string text = reader.ReadString();
                
                byte[] bytes = Convert.FromBase64String(text);
                
                AesCodec.BigNumber number = new AesCodec.BigNumber(bytes);
                
                value = number;

                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            HashKind GetHashKind(HashAlgorithm algorithm) 
            {
                Type type = algorithm.GetType();

                if (type == typeof(MD5CryptoServiceProvider))
                    return HashKind.Md5;

                if (type == typeof(SHA1CryptoServiceProvider))
                    return HashKind.Sha1;

                throw new ArgumentException(StringLookup.LiteralTable.GetString(10280));
            }
        }
        internal partial class BigNumber
        {
            /// <summary>
            /// Length starts at 1 and counts the words in use, which can be fewer than the capacity
            /// of Words.
            /// </summary>
            internal uint Length = 1u;
            /// <summary>
            /// Holds a uint[] that every constructor creates and that is cast back to uint[] when
            /// used.
            /// </summary>
            internal object Words;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(BigNumberSeed seed, uint length)
            {
                // The seed argument is unused. The array starts zeroed with Length equal to its
                // capacity.
                Words = new uint[length];

                Length = length;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(BigNumber other)
            {
                Words = (uint[])LThgYFevoj5CFD124aC(other.Words);

                Length = other.Length;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public BigNumber(BigNumber other, uint length)
            {
                // Capacity comes from length, but only other.Length words are copied and Length
                // keeps the source count. Copying 3 words into capacity 8 leaves Length 3 and
                // words 3 to 7 zero. A capacity below other.Length throws
                // IndexOutOfRangeException.
                Words = new uint[length];

                for (uint i = 0u; i < other.Length; i ++)
                    ((uint[])Words)[i] = ((uint[])other.Words)[i];

                Length = other.Length;
            }
        }
    }
}
