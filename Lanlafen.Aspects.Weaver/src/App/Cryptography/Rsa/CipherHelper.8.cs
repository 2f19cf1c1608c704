/*
 * Performs raw RSA with BigNumber arithmetic on top of the RSA base class. Key components are held
 * in BigNumber fields that ImportParameters fills and ExportParameters reads back, and
 * keySizeBytes sets the block length that every operation checks. DecryptBlock raises a block to
 * the public exponent and EncryptBlock raises it to the private exponent D, each modulo the
 * modulus kept in exponentCache. PadPkcs1 builds a PKCS#1 v1.5 type 2 block and runs it through
 * DecryptBlock, while UnpadPkcs1 runs EncryptBlock and strips the type 2 padding. SignHash builds
 * a type 1 block around a DigestInfo and applies EncryptBlock, and VerifyHash passes the check to
 * VerifyPkcs1Signature.
 */
#pragma warning disable 1591

namespace App.Cryptography.Rsa
{
    using System;
    using System.Runtime;
    using System.Security;
    using System.Security.Permissions;
    using System.Security.Cryptography;
    using Microsoft.Win32;

    internal sealed partial class CipherHelper
    {
        internal partial class KeyHolder : RSA
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public KeyHolder()
            {
                // With no size given, the block length defaults to 128 bytes, which matches a
                // 1024-bit modulus.
                EnsureInitialized();
                keySizeBytes = 128;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public KeyHolder(int keySize)
            {
                EnsureInitialized();
                // Converts bits to bytes with integer division, so 2048 gives 256 and 1025 gives
                // 128.
                keySizeBytes = keySize / 8;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override void ImportParameters(RSAParameters parameters)
            {
                // The modulus is stored in exponentCache and the public exponent in exponent, and
                // both are wrapped without a null check. Every other component is optional and
                // stays null when absent, so a public-only key leaves keyCache null and
                // EncryptBlock then refuses to run.
                exponentCache = new BigNumber(parameters.Modulus);
                exponent = new BigNumber(parameters.Exponent);
                prime1 = !IsSameReference(parameters.P, null) ? new BigNumber(parameters.P) : null;
                prime2 = !IsSameReference(parameters.Q, null) ? new BigNumber(parameters.Q) : null;
                exponent1 = !IsSameReference(parameters.DP, null) ? new BigNumber(parameters.DP) : null;
                coefficientCache = !IsSameReference(parameters.DQ, null) ? new BigNumber(parameters.DQ) : null;
                coefficient = !IsSameReference(parameters.InverseQ, null) ? new BigNumber(parameters.InverseQ) : null;
                keyCache = !IsSameReference(parameters.D, null) ? new BigNumber(parameters.D) : null;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override RSAParameters ExportParameters(bool includePrivateParameters)
            {
                RSAParameters parameters = default(RSAParameters);
                // Modulus and Exponent are always exported, and the private components are added
                // only when includePrivateParameters is true.
                parameters.Modulus = (byte[])GetBigNumberBytes(exponentCache);
                parameters.Exponent = (byte[])GetBigNumberBytes(exponent);
                if (!includePrivateParameters)
                {
                    return parameters;
                }
                parameters.P = (byte[])GetBigNumberBytes(prime1);
                parameters.Q = (byte[])GetBigNumberBytes(prime2);
                parameters.DP = (byte[])GetBigNumberBytes(exponent1);
                parameters.DQ = (byte[])GetBigNumberBytes(coefficientCache);
                parameters.InverseQ = (byte[])GetBigNumberBytes(coefficient);
                parameters.D = (byte[])GetBigNumberBytes(keyCache);
                return parameters;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] DecryptBlock(byte[] data)
            {
                // The input must be exactly one block long, for example 128 bytes for the default
                // key size, and it must be numerically below the modulus.
                if (data.Length != keySizeBytes)
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7460));
                }
                if (IsSameReference(exponentCache, null))
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7532));
                }
                BigNumber value = new BigNumber(data);
                if (IsGreaterOrEqual(value, exponentCache))
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7558));
                }
                // Computes value^exponent mod modulus using only the public parts. The result can
                // have fewer bytes than the modulus, so ResizeBuffer brings it back to
                // keySizeBytes.
                value = (BigNumber)ModPow(value, exponent, exponentCache);
                byte[] result = (byte[])GetBigNumberBytes(value);
                return ResizeBuffer(result, keySizeBytes);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] EncryptBlock(byte[] data)
            {
                if (data.Length != keySizeBytes)
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7604));
                }
                // This operation needs the private exponent D in keyCache, so it fails on a key
                // imported without private parameters.
                if (IsSameReference(keyCache, null))
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7676));
                }
                BigNumber value = new BigNumber(data);
                if (IsGreaterOrEqual(value, exponentCache))
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7718));
                }
                // Computes value^D mod modulus. PadPkcs1, UnpadPkcs1 and BuildDigestInfo all
                // depend on this direction.
                value = (BigNumber)ModPow(value, keyCache, exponentCache);
                byte[] result = (byte[])GetBigNumberBytes(value);
                return ResizeBuffer(result, keySizeBytes);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool ValidateKeyParameters()
            {
                // The key is accepted only if P times Q equals the stored modulus and e times D
                // leaves remainder 1 modulo (P-1)(Q-1).
                BigNumber product = (BigNumber)Multiply(prime1, prime2);
                if (IsNotEqual(product, exponentCache))
                {
                    return false;
                }
                BigNumber firstMinusOne = (BigNumber)Subtract(prime1, FromInt(1));
                BigNumber secondMinusOne = (BigNumber)Subtract(prime2, FromInt(1));
                BigNumber phi = (BigNumber)Multiply(firstMinusOne, secondMinusOne);
                BigNumber remainder = (BigNumber)Modulo(Multiply(exponent, keyCache), phi);
                if (IsNotEqualWord(remainder, 1u))
                {
                    return false;
                }
                return true;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] PadPkcs1(byte[] data, bool useOaep)
            {
                if (useOaep)
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7764));
                }
                int dataLength = data.Length;
                // The block is laid out as 0x00, 0x02, then at least 8 padding bytes, then 0x00,
                // then the data. With 128-byte blocks this caps data at 128-3-8 = 117 bytes; a
                // 20-byte input gives 105 padding bytes.
                int paddingLength = keySizeBytes - 3 - dataLength;
                if (paddingLength < 8)
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7834));
                }
                byte[] block = new byte[keySizeBytes];
                block[0] = 0;
                block[1] = 2;
                byte[] padding = new byte[paddingLength];
                RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
                FillRandomBytes(random, padding);
                // Makes every padding byte nonzero so that the first zero after the header marks
                // the separator. A random zero at position i becomes the low byte of i, and any
                // position whose low byte is 0 (0, 256, ...) is set to 1.
                for (int i = 0; i < paddingLength; i++)
                {
                    if (padding[i] == 0)
                    {
                        padding[i] = (byte)i;
                    }
                    if ((byte)i == 0)
                    {
                        padding[i] = 1;
                    }
                }
                CopyArray(padding, 0, block, 2, paddingLength);
                block[paddingLength + 2] = 0;
                CopyArray(data, 0, block, paddingLength + 3, dataLength);
                // The padded block goes through DecryptBlock, the public-exponent operation.
                return DecryptBlock(block);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] UnpadPkcs1(byte[] data, bool useOaep)
            {
                if (useOaep)
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7866));
                }
                // Undoes the public-exponent operation from PadPkcs1 by applying the private
                // exponent, then requires the 0x00 0x02 header.
                byte[] block = EncryptBlock(data);
                if (block[0] != 0 || block[1] != 2)
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(7936));
                }
                int length = block.Length;
                int index = 2;
                while (true)
                {
                    // Looks for the zero separator from index 2 onward. The check comes before
                    // each read, so the separator can be no later than the second-to-last byte and
                    // the result is never empty. In a 128-byte block with the separator at index
                    // 107, index stops at 108 and 20 bytes are returned.
                    if (index >= length - 1)
                    {
                        throw new System.ArgumentException(ResourceStrings.Strings.GetString(7986));
                    }
                    if (block[index++] == 0)
                    {
                        break;
                    }
                }
                int count = length - index;
                byte[] result = new byte[count];
                CopyArray(block, index, result, 0, count);
                return result;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public HashAlgorithmKind ParseHashAlgorithm(string name)
            {
                // The name is compared against object identifiers mapped from two resource
                // strings. Only Md5 and Sha1 can be returned, and any other name throws.
                if (CompareStrings(name, MapNameToOid(ResourceStrings.Strings.GetString(8020)), true) == 0)
                {
                    return HashAlgorithmKind.Md5;
                }
                if (CompareStrings(name, MapNameToOid(ResourceStrings.Strings.GetString(8030)), true) == 0)
                {
                    return HashAlgorithmKind.Sha1;
                }
                throw new System.ArgumentException(ResourceStrings.Strings.GetString(8042));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] SignHash(byte[] hash, string algorithmName)
            {
                HashAlgorithmKind algorithm = ParseHashAlgorithm(algorithmName);
                // Despite its name, this method returns the finished signature, because
                // BuildDigestInfo ends with the private-exponent operation.
                return BuildDigestInfo(hash, algorithm);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] BuildDigestInfo(byte[] hash, HashAlgorithmKind algorithm)
            {
                int hashLength = hash.Length;
                int paddingLength = 0;
                switch (algorithm)
                {
                    case HashAlgorithmKind.None:
                        // The padding length is the block length minus the three fixed bytes minus
                        // the payload. The payload is 35 bytes for SHA-1 (a 15-byte prefix plus a
                        // 20-byte hash) and 34 bytes for the MD family (an 18-byte prefix plus a
                        // 16-byte hash). With 128-byte blocks that gives 90 and 91.
                        paddingLength = keySizeBytes - 3 - hashLength;
                        break;
                    case HashAlgorithmKind.Sha1:
                        if (hashLength != 20)
                        {
                            throw new System.ArgumentException(ResourceStrings.Strings.GetString(8166));
                        }
                        paddingLength = keySizeBytes - 3 - 35;
                        break;
                    case HashAlgorithmKind.Md2:
                    case HashAlgorithmKind.Md4:
                    case HashAlgorithmKind.Md5:
                        if (hashLength != 16)
                        {
                            throw new System.ArgumentException(ResourceStrings.Strings.GetString(8098));
                        }
                        paddingLength = keySizeBytes - 3 - 34;
                        break;
                }
                // An algorithm value not handled above leaves paddingLength at 0, so it fails
                // here, as does a key too short to hold 8 padding bytes.
                if (paddingLength < 8)
                {
                    throw new System.ArgumentException(ResourceStrings.Strings.GetString(8236));
                }
                byte[] block = new byte[keySizeBytes];
                block[0] = 0;
                // A signature block uses type 1, with 0xFF filler bytes ending in a 0x00
                // separator.
                block[1] = 1;
                for (int i = 0; i < paddingLength; i++)
                {
                    block[i + 2] = 255;
                }
                block[paddingLength + 2] = 0;
                switch (algorithm)
                {
                    case HashAlgorithmKind.None:
                        CopyArray(hash, 0, block, paddingLength + 3, hashLength);
                        break;
                    case HashAlgorithmKind.Sha1:
                        CopyArray(digestPrefixShort, 0, block, paddingLength + 3, 15);
                        CopyArray(hash, 0, block, paddingLength + 3 + 15, hashLength);
                        break;
                    case HashAlgorithmKind.Md2:
                    case HashAlgorithmKind.Md4:
                    case HashAlgorithmKind.Md5:
                        CopyArray(digestPrefixLong, 0, block, paddingLength + 3, 18);
                        // The MD variants share one prefix, and the byte at offset 13 within it is
                        // overwritten with the enum value of the chosen algorithm.
                        block[paddingLength + 3 + 13] = (byte)algorithm;
                        CopyArray(hash, 0, block, paddingLength + 3 + 18, hashLength);
                        break;
                }
                // The finished block is signed with the private exponent D, so this throws if the
                // key holds no private part.
                return EncryptBlock(block);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool VerifyHash(byte[] hash, string algorithmName, byte[] signature)
            {
                HashAlgorithmKind algorithm = ParseHashAlgorithm(algorithmName);
                // The same name parsing as SignHash applies, so only the two recognised names
                // reach the verification.
                return VerifyPkcs1Signature(hash, signature, algorithm);
            }
        }
    }
}
