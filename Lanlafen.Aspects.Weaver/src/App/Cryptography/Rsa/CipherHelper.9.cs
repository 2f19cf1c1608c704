/*
 * Implements the RSA key class's signature checks and conversion helpers, plus the copy
 * constructors of the big-number type. VerifyHashSignature and ComputePkcs1Digest first classify
 * the hash algorithm and hash the data. The first then checks a signature through
 * VerifyPkcs1Signature, and the second builds a digest block. VerifyPkcs1Signature passes the
 * signature through DecryptBlock and parses PKCS #1 v1.5 type 1 padding (00 01 FF… 00) before
 * comparing the embedded hash. The many small static methods cast their object arguments to
 * concrete types and forward to one library or BigNumber operation, so an argument of the wrong
 * type throws InvalidCastException.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
#pragma warning disable 1591

namespace App.Cryptography.Rsa
{
	internal sealed partial class CipherHelper
	{
		internal partial class KeyHolder : RSA
		{
			/// <summary>
			/// Returns false rather than throwing on any length or padding mismatch, and accepts
			/// three trailer layouts: 34 bytes (18-byte prefix plus 16-byte hash), 35 bytes for
			/// Sha1 (15-byte prefix plus 20-byte hash), or a bare hash when kind is None.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool VerifyPkcs1Signature(byte[] hash, byte[] signature, CipherHelper.HashAlgorithmKind kind)
			{
				// sDFDT0718K is the key length in bytes, as KeySize shows, so a signature that is
				// even one byte shorter or longer is rejected before any arithmetic.
				if (signature.Length != this.sDFDT0718K)
				{
					return false;
				}
				byte[] block = this.DecryptBlock(signature);
				if (block[0] != 0 || block[1] != 1)
				{
					return false;
				}
				int length = block.Length;
				int index = 2;
				while (true)
				{
					// Stops one byte before the end, so a block of FF bytes with no 00 separator
					// fails.
					if (index >= length - 1)
					{
						return false;
					}
					byte value = block[index];
					// Zero FF bytes are accepted here, so 00 01 00 followed by the payload parses.
					if (value == 0)
					{
						break;
					}
					if (value != 255)
					{
						return false;
					}
					index++;
				}
				// Steps past the 00 separator. Example: with a 128-byte block holding 91 FF bytes,
				// the scan stops at index 93, moves to 94, and remaining is 128 - 94 = 34.
				index++;
				int remaining = length - index;
				if (remaining == 34)
				{
					// Byte 13 of the prefix carries the algorithm kind and is checked on its own.
					// It is then zeroed in the local block so that the rest can be compared
					// against the fixed 18-byte table.
					if (block[index + 13] != (byte)kind)
					{
						return false;
					}
					block[index + 13] = 0;
					if (!this.BytesEqual(block, index, (byte[])nfqDn1GgBZ, 0, 18))
					{
						return false;
					}
					return this.BytesEqual(block, index + 18, hash, 0, 16);
				}
				if (remaining == 35 && kind == CipherHelper.HashAlgorithmKind.Sha1)
				{
					if (!this.BytesEqual(block, index, (byte[])k0CDj4rL9Y, 0, 15))
					{
						return false;
					}
					return this.BytesEqual(block, index + 15, hash, 0, 20);
				}
				// The raw case is reached only when kind is None. Through VerifyHashSignature it
				// never is, because GetHashAlgorithmKind returns only Md5 or Sha1.
				if (remaining != hash.Length)
				{
					return false;
				}
				if (kind != CipherHelper.HashAlgorithmKind.None)
				{
					return false;
				}
				return this.BytesEqual(block, index, hash, 0, remaining);
			}

			/// <summary>
			/// Classifies the algorithm before hashing, so an unsupported algorithm throws
			/// ArgumentException before any data is hashed. BuildDigestInfo then wraps the hash
			/// according to that kind.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] ComputePkcs1Digest(byte[] data, System.Security.Cryptography.HashAlgorithm hashAlgorithm)
			{
				CipherHelper.HashAlgorithmKind kind = this.GetHashAlgorithmKind(hashAlgorithm);
				byte[] hash = (byte[])ComputeHashBytes(hashAlgorithm, data);
				return this.BuildDigestInfo(hash, kind);
			}

			/// <summary>
			/// Same hashing path as ComputePkcs1Digest, but the result is handed to
			/// VerifyPkcs1Signature together with the kind.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool VerifyHashSignature(byte[] data, System.Security.Cryptography.HashAlgorithm hashAlgorithm, byte[] signature)
			{
				CipherHelper.HashAlgorithmKind kind = this.GetHashAlgorithmKind(hashAlgorithm);
				byte[] hash = (byte[])ComputeHashBytes(hashAlgorithm, data);
				return this.VerifyPkcs1Signature(hash, signature, kind);
			}

			/// <summary>
			/// Delegates to DecryptBlock, the same block operation that VerifyPkcs1Signature
			/// applies to signatures.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override byte[] EncryptValue(byte[] rgb)
			{
				return this.DecryptBlock(rgb);
			}

			/// <summary>
			/// Delegates to EncryptBlock.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override byte[] DecryptValue(byte[] rgb)
			{
				return this.EncryptBlock(rgb);
			}

			public override string KeyExchangeAlgorithm
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return StringTables.Strings.GetString(8268);
				}
			}

			public override string SignatureAlgorithm
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return StringTables.Strings.GetString(8302);
				}
			}

			public override int KeySize
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					// Converts the byte count to bits, for example 128 bytes gives 1024.
					return this.sDFDT0718K * 8;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				set
				{
					// The key size is fixed by the loaded key, so every assignment throws.
					throw new ArgumentException();
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void Dispose(bool disposing)
			{
				// Drops the instance's references to eight fields by setting them all to null in a
				// single chained assignment.
				this.CTXDWbBSrB = this.VUPD3w1Zk6 = this.Nu1DafYllG = this.JFNDvQnQJt = this.U7BDzTeHwU = this.yEHChXYTNi = this.ghpCdPAQx9 = this.KQUCxIwkU4 = null;
			}

			/// <summary>
			/// Compares count bytes from the two offsets and returns true when count is 0. Ranges
			/// past either array's end throw IndexOutOfRangeException.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private bool BytesEqual(byte[] left, int leftOffset, byte[] right, int rightOffset, int count)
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
			/// Returns the same array, neither copied nor truncated, when it is already at least
			/// size bytes long. Otherwise it right-aligns the data in a new array. Example: 3 bytes
			/// with size 5 gives offset 2 and the result [0, 0, d0, d1, d2].
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private byte[] PadLeft(byte[] data, int size)
			{
				int length = data.Length;
				if (length >= size)
				{
					return data;
				}
				byte[] result = new byte[size];
				int offset = size - length;
				for (int i = 0; i < offset; i++)
				{
					result[i] = 0;
				}
				CopyArray(data, 0, result, offset, length);
				return result;
			}

			/// <summary>
			/// Serialises a number as the Base64 text of its GetBytes output, which is the inverse
			/// of what TryReadNumber decodes.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private string EncodeNumber(CipherHelper.BigNumber value)
			{
				byte[] bytes = (byte[])GetBigNumberBytes(value);
				return (string)EncodeBase64(bytes);
			}

			/// <summary>
			/// The name match ignores case. On a mismatch nothing is read and value is left
			/// unchanged, so the caller can try the next expected name against the same reader
			/// position. On a match the element text is consumed, and invalid Base64 throws
			/// FormatException.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private bool TryReadNumber(System.Xml.XmlReader reader, string name, string expectedName, ref CipherHelper.BigNumber value)
			{
				if (CompareStrings(name, expectedName, true) != 0)
				{
					return false;
				}
				string text = (string)ReadElementText(reader);
				byte[] bytes = (byte[])DecodeBase64(text);
				value = new CipherHelper.BigNumber(bytes);
				return true;
			}

			/// <summary>
			/// Matches the exact runtime type by reference, so a subclass of either provider is
			/// rejected with ArgumentException just as any other algorithm is.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private CipherHelper.HashAlgorithmKind GetHashAlgorithmKind(System.Security.Cryptography.HashAlgorithm hashAlgorithm)
			{
				Type type = hashAlgorithm.GetType();
				if (IsSameReference(type, TypeOf(typeof(MD5CryptoServiceProvider).TypeHandle)))
				{
					return CipherHelper.HashAlgorithmKind.Md5;
				}
				if (IsSameReference(type, TypeOf(typeof(SHA1CryptoServiceProvider).TypeHandle)))
				{
					return CipherHelper.HashAlgorithmKind.Sha1;
				}
				throw new ArgumentException(StringTables.Strings.GetString(8390));
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void EnsureInitialized()
			{
				Bootstrap.StartupRegistry.Initialize();
			}

			/// <summary>
			/// AlwaysTrue and AlwaysFalse return constants, and NoInlining keeps each of them as a
			/// real call.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysTrue()
			{
				return true;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysFalse()
			{
				return false;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static System.Xml.XmlNodeType MoveToContentNode(object e)
			{
				return ((System.Xml.XmlReader)e).MoveToContent();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetReaderName(object e)
			{
				return ((System.Xml.XmlReader)e).Name;
			}

			/// <summary>
			/// XmlReader.ReadString concatenates the text content of the current element.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReadElementText(object e)
			{
				return ((System.Xml.XmlReader)e).ReadString();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ConsumeEndElement(object e)
			{
				((System.Xml.XmlReader)e).ReadEndElement();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool IsSameReference(object e, object o)
			{
				return object.ReferenceEquals(e, o);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetBigNumberBytes(object e)
			{
				return ((CipherHelper.BigNumber)e).GetBytes();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool IsGreaterOrEqual(object e, object o)
			{
				return (CipherHelper.BigNumber)e >= (CipherHelper.BigNumber)o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ModPow(object e, object o, object r)
			{
				return ((CipherHelper.BigNumber)e).ModPow((CipherHelper.BigNumber)o, (CipherHelper.BigNumber)r);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object Multiply(object e, object o)
			{
				return (CipherHelper.BigNumber)e * (CipherHelper.BigNumber)o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool IsNotEqual(object e, object o)
			{
				return (CipherHelper.BigNumber)e != (CipherHelper.BigNumber)o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object FromInt(int e)
			{
				return (CipherHelper.BigNumber)e;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object Subtract(object e, object o)
			{
				return (CipherHelper.BigNumber)e - (CipherHelper.BigNumber)o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object Modulo(object e, object o)
			{
				return ((CipherHelper.BigNumber)e).Mod((CipherHelper.BigNumber)o);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool IsNotEqualWord(object e, uint o)
			{
				return (CipherHelper.BigNumber)e != o;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void FillRandomBytes(object e, object o)
			{
				((System.Security.Cryptography.RandomNumberGenerator)e).GetBytes((byte[])o);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void CopyArray(object e, int o, object r, int t, int ak)
			{
				System.Array.Copy((System.Array)e, o, (System.Array)r, t, ak);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object MapNameToOid(object e)
			{
				return System.Security.Cryptography.CryptoConfig.MapNameToOID((string)e);
			}

			/// <summary>
			/// The third argument is string.Compare's ignoreCase flag, and a result of 0 means
			/// equal.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int CompareStrings(object e, object o, bool r)
			{
				return string.Compare((string)e, (string)o, r);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ComputeHashBytes(object e, object o)
			{
				return ((System.Security.Cryptography.HashAlgorithm)e).ComputeHash((byte[])o);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object EncodeBase64(object e)
			{
				return System.Convert.ToBase64String((byte[])e);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object DecodeBase64(object e)
			{
				return System.Convert.FromBase64String((string)e);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static System.Type TypeOf(System.RuntimeTypeHandle e)
			{
				return System.Type.GetTypeFromHandle(e);
			}

			/// <summary>
			/// Fills the array in place from the static data of the field the handle refers to, and
			/// the array type must match that data's layout.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void InitializeArrayFromField(object e, System.RuntimeFieldHandle o)
			{
				System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray((System.Array)e, o);
			}
		}

		internal partial class BigNumber
		{
			/// <summary>
			/// Holds the number of words in use, which can be lower than the length of Words.
			/// </summary>
			internal uint WordCount = 1u;

			/// <summary>
			/// Holds a uint[] typed as object, so every access casts it back to uint[].
			/// </summary>
			internal object Words;

			/// <summary>
			/// Allocates length zeroed words and counts all of them as used. The token argument
			/// only selects this overload.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public BigNumber(CipherHelper.ConstructionToken token, uint length)
			{
				this.Words = new uint[(long)length];
				this.WordCount = length;
			}

			/// <summary>
			/// Clones the word array, so the copy and the source never share storage.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public BigNumber(CipherHelper.BigNumber other)
			{
				this.Words = (uint[])((uint[])other.Words).Clone();
				this.WordCount = other.WordCount;
			}

			/// <summary>
			/// Reserves length words but copies, and counts as used, only other.WordCount of them.
			/// length must be at least other.WordCount, or the loop throws. Example: a 3-word
			/// source with length 8 gives 8 slots, 3 copied words and a WordCount of 3.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public BigNumber(CipherHelper.BigNumber other, uint length)
			{
				this.Words = new uint[(long)length];
				for (uint i = 0u; i < other.WordCount; i++)
				{
					((uint[])this.Words)[i] = ((uint[])other.Words)[i];
				}
				this.WordCount = other.WordCount;
			}
		}
	}
}
