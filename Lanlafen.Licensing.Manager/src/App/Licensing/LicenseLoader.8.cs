/*
 * Implements textbook RSA over BigNumber values, with PKCS#1 v1.5 type-2 padding layered on top.
 * Key material enters through ImportParameters and is stored as BigNumber fields, which every
 * later operation reads. EncryptPkcs1 builds a padded block and hands it to PublicEncrypt, while
 * DecryptPkcs1 runs PrivateDecrypt and then strips that padding. A small helper class also returns
 * the length of an object cast to string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace App.Licensing
{
    sealed partial class LicenseLoader
    {
        internal partial class ColorConverter
        {
            /// <summary>
            /// The cast throws InvalidCastException for a non-string argument, and dereferencing a
            /// null argument throws NullReferenceException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetStringLength(object e)
            {
                return ((string)e).Length;
            }
        }

		internal partial class HashProcessor : RSA
		{
			private const int StepOne = 1;

			private const int StepTwo = 2;

			private static object md5DigestPrefix;

			private static object sha1DigestPrefix;

			/// <summary>
			/// Block width in bytes, which every raw input must match exactly. The default 128
			/// corresponds to a 1024-bit key, and a 2048-bit key gives 2048 / 8 = 256.
			/// </summary>
			private int keySizeBytes;

			/// <summary>
			/// keyHolder0 is the modulus, keyHolder1 the public exponent, keyHolder2 and keyHolder3
			/// the primes P and Q, and keyHolder7 the private exponent D, all as assigned in
			/// ImportParameters.
			/// </summary>
			private object keyHolder0;

			private object keyHolder1;

			private object keyHolder2;

			private object keyHolder3;

			private object exponentP;

			private object exponentQ;

			private object inverseQ;

			private object keyHolder7;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public HashProcessor()
			{
				keySizeBytes = 128;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public HashProcessor(int keySize)
			{
				keySizeBytes = keySize / 8;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void ImportParameters(RSAParameters parameters)
			{
				// Modulus and Exponent are always wrapped. Each private component stays null when
				// absent, so a public-only import leaves PrivateDecrypt rejecting its input.
				keyHolder0 = new BigNumber(parameters.Modulus);
				keyHolder1 = new BigNumber(parameters.Exponent);
				keyHolder2 = ((parameters.P != null) ? new BigNumber(parameters.P) : null);
				keyHolder3 = ((parameters.Q != null) ? new BigNumber(parameters.Q) : null);
				exponentP = ((parameters.DP != null) ? new BigNumber(parameters.DP) : null);
				exponentQ = ((parameters.DQ != null) ? new BigNumber(parameters.DQ) : null);
				inverseQ = ((parameters.InverseQ != null) ? new BigNumber(parameters.InverseQ) : null);
				keyHolder7 = ((parameters.D != null) ? new BigNumber(parameters.D) : null);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override RSAParameters ExportParameters(bool includePrivateParameters)
			{
				RSAParameters result = default(RSAParameters);
				result.Modulus = (byte[])BigNumberToBytes(keyHolder0);
				result.Exponent = (byte[])BigNumberToBytes(keyHolder1);
				if (includePrivateParameters)
				{
					result.P = (byte[])BigNumberToBytes(keyHolder2);
					result.Q = (byte[])BigNumberToBytes(keyHolder3);
					result.DP = (byte[])BigNumberToBytes(exponentP);
					result.DQ = (byte[])BigNumberToBytes(exponentQ);
					result.InverseQ = (byte[])BigNumberToBytes(inverseQ);
					result.D = (byte[])BigNumberToBytes(keyHolder7);
				}
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] PublicEncrypt(byte[] data)
			{
				// The value must be below the modulus, so RSA is only defined for inputs that fit
				// the block. The result is m^e mod n, padded back to the fixed block width.
				if (data.Length != keySizeBytes)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(10868));
				}
				if (keyHolder0 == null)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(10940));
				}
				BigNumber value = new BigNumber(data);
				if (IsBigNumberAtLeast(value, keyHolder0))
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(10966));
				}
				value = (BigNumber)ModPowBigNumber(value, keyHolder1, keyHolder0);
				byte[] result = (byte[])BigNumberToBytes(value);
				return ZeroPadToLength(result, keySizeBytes);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] PrivateDecrypt(byte[] data)
			{
				if (data.Length != keySizeBytes)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11012));
				}
				// D is null unless a private key was imported.
				if (keyHolder7 == null)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11084));
				}
				BigNumber value = new BigNumber(data);
				if (IsBigNumberAtLeast(value, keyHolder0))
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11126));
				}
				value = (BigNumber)ModPowBigNumber(value, keyHolder7, keyHolder0);
				byte[] result = (byte[])BigNumberToBytes(value);
				return ZeroPadToLength(result, keySizeBytes);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool CheckPrivateKeyConsistency()
			{
				// The key is consistent when p*q equals n and e*d mod (p-1)(q-1) equals 1. For
				// example, p=3 and q=11 give n=33 and phi=20, and with e=3 and d=7 the product 21
				// mod 20 is 1. This check needs P, Q and D to have been imported.
				BigNumber product = (BigNumber)MultiplyBigNumbers(keyHolder2, keyHolder3);
				if (BigNumbersNotEqual(product, keyHolder0))
				{
					return false;
				}
				BigNumber pMinusOne = (BigNumber)SubtractBigNumbers(keyHolder2, IntToBigNumber(1));
				BigNumber qMinusOne = (BigNumber)SubtractBigNumbers(keyHolder3, IntToBigNumber(1));
				BigNumber phi = (BigNumber)MultiplyBigNumbers(pMinusOne, qMinusOne);
				BigNumber remainder = (BigNumber)ModBigNumber(MultiplyBigNumbers(keyHolder1, keyHolder7), phi);
				if (BigNumberNotEqualToUInt(remainder, 1u))
				{
					return false;
				}
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] EncryptPkcs1(byte[] data, bool useOaep)
			{
				if (useOaep)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11172));
				}
				int dataLength = data.Length;
				// The three fixed bytes are the leading 00 02 and the 00 separator, and at least 8
				// padding bytes are required. With a 128-byte block, 100 data bytes give 25
				// padding bytes, and 118 data bytes would give 7 and throw, so 117 is the largest
				// payload.
				int paddingLength = keySizeBytes - 3 - dataLength;
				if (paddingLength < 8)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11242));
				}
				byte[] block = new byte[keySizeBytes];
				block[0] = 0;
				block[1] = 2;
				byte[] padding = new byte[paddingLength];
				RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
				FillRandomBytes(random, padding);
				// After this loop no padding byte is zero, so the separator scan in DecryptPkcs1
				// cannot stop early. A random zero is replaced by its index. Where that index
				// truncates to 0 as a byte (i = 0, 256, …), the byte is forced to 1.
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
				CopyBytes(padding, 0, block, 2, paddingLength);
				// The resulting layout is 00 02 PS 00 data, filling exactly keySizeBytes.
				block[paddingLength + 2] = 0;
				CopyBytes(data, 0, block, paddingLength + 3, dataLength);
				return PublicEncrypt(block);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] DecryptPkcs1(byte[] data, bool useOaep)
			{
				if (useOaep)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11274));
				}
				byte[] block = PrivateDecrypt(data);
				if (block[0] != 0)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11344));
				}
				if (block[1] != 2)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11344));
				}
				int length = block.Length;
				int index;
				// The scan finds the first zero separator after the 00 02 header. A separator that
				// is missing, or that sits at the last byte, is rejected. For a 128-byte block
				// whose separator is at index 120, the payload is the 7 bytes at 121–127.
				for (index = 2; index < length - 1; index++)
				{
					if (block[index] == 0)
					{
						break;
					}
				}
				if (index >= length - 1)
				{
					throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11394));
				}
				index++;
				int count = length - index;
				byte[] result = new byte[count];
				CopyBytes(block, index, result, 0, count);
				return result;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public HashKind ParseHashKind(string oid)
			{
				// Each accepted name is mapped to an OID and compared with the caller's OID,
				// case-insensitively. Only the SHA-1 and MD5 kinds are recognised, and anything
				// else throws.
				if (CompareStrings(oid, MapHashNameToOid(ResourceStrings.StringTable.oKmsK9LhMR(11428)), true) == 0)
				{
					return HashKind.Sha1;
				}
				if (CompareStrings(oid, MapHashNameToOid(ResourceStrings.StringTable.oKmsK9LhMR(11438)), true) == 0)
				{
					return HashKind.Md5;
				}
				throw new ArgumentException(ResourceStrings.StringTable.oKmsK9LhMR(11450));
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] DecryptOaep(byte[] data, string hashOid)
			{
				// The hash kind is resolved first, so an unsupported OID fails before any block
				// work happens.
				HashKind padding = ParseHashKind(hashOid);
				return EncodePkcs1SignatureBlock(data, padding);
			}
		}
    }
}
