/*
 * Implements RSA on a multi-word unsigned number type, with key components held as DerBuffer
 * values. SignHash and VerifyHash check the hash type, hash the data and pass the digest to
 * SignDigestInfo or VerifyDigestInfo, while the raw EncryptValue and DecryptValue calls go to
 * ApplyPublicKey and ApplyPrivateKey. XML key import and export move each component through Base64
 * text. DerBuffer stores a number as 32-bit words, least significant word first, with length
 * counting the words in use.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Xml;

namespace App.Cryptography
{
	internal sealed partial class AesCipher
	{
		internal partial class PortableRsa : RSA
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] SignHash(byte[] data, HashAlgorithm hashAlgorithm)
			{
				// The hash kind is resolved first, so an unsupported hash type throws before any
				// hashing is done.
				HashAlgorithmKind kind = GetHashKind(hashAlgorithm);
				byte[] hash = hashAlgorithm.ComputeHash(data);
				return SignDigestInfo(hash, kind);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool VerifyHash(byte[] data, HashAlgorithm hashAlgorithm, byte[] signature)
			{
				// As in SignHash, an unsupported hash type is rejected before the data is hashed.
				HashAlgorithmKind kind = GetHashKind(hashAlgorithm);
				byte[] hash = hashAlgorithm.ComputeHash(data);
				return VerifyDigestInfo(hash, signature, kind);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override byte[] EncryptValue(byte[] rgb)
			{
				return ApplyPublicKey(rgb);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override byte[] DecryptValue(byte[] rgb)
			{
				return ApplyPrivateKey(rgb);
			}

			public override string KeyExchangeAlgorithm
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return Native.Interop.IntegrityGuard.DecodeStringTable(10198);
				}
			}

			public override string SignatureAlgorithm
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return Native.Interop.IntegrityGuard.DecodeStringTable(10232);
				}
			}

			public override int KeySize
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Reports bits from the stored byte count, e.g. 128 bytes gives 1024.
					return KeySizeBytes * 8;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					// The key size comes from the loaded key, so any attempt to set it throws.
					throw new ArgumentException();
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void Dispose(bool disposing)
			{
				// Clears the reference to every key component whatever the disposing flag is.
				PrivateDBytes = null;
				InverseQBytes = null;
				DqBytes = null;
				DpBytes = null;
				PrimeQBytes = null;
				PrimePBytes = null;
				ExponentBytes = null;
				ModulusBytes = null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private bool MatchBytesAt(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
			{
				// There is no bounds check, so the caller must keep both ranges inside their
				// arrays or indexing throws.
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
			private byte[] PadToLength(byte[] data, int length)
			{
				int dataLength = data.Length;
				// Input at or over the length comes back as the same array, neither truncated nor
				// copied.
				if (dataLength >= length)
				{
					return data;
				}
				byte[] padded = new byte[length];
				// Left-pads with zeros so the big-endian value is unchanged: 3 bytes padded to 5
				// gives offset 2, with the data at indices 2 to 4.
				int offset = length - dataLength;
				for (int i = 0; i < offset; i++)
				{
					padded[i] = 0;
				}
				Array.Copy(data, 0, padded, offset, dataLength);
				return padded;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private string ExportKeyBase64(DerBuffer value)
			{
				byte[] array = value.GetBytes();
				return Convert.ToBase64String(array);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private bool ReadXmlKey(XmlReader reader, string name, string expectedName, ref DerBuffer value)
			{
				// The name match ignores case. On a match the element text is Base64-decoded into
				// a new DerBuffer. Otherwise value is left untouched.
				if (string.Compare(name, expectedName, true) == 0)
				{
					string text = reader.ReadString();
					byte[] array = Convert.FromBase64String(text);
					DerBuffer parsed = new DerBuffer(array);
					value = parsed;
					return true;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private HashAlgorithmKind GetHashKind(HashAlgorithm hashAlgorithm)
			{
				// This is an exact type match, so any other class, including a subclass, falls
				// through to the exception.
				Type type = hashAlgorithm.GetType();
				if (type == typeof(MD5CryptoServiceProvider))
				{
					return HashAlgorithmKind.MD5;
				}
				if (type == typeof(SHA1CryptoServiceProvider))
				{
					return HashAlgorithmKind.SHA1;
				}
				throw new ArgumentException(Native.Interop.IntegrityGuard.DecodeStringTable(10320));
			}
		}

		internal partial class DerBuffer
		{
			/// <summary>
			/// Defaults to one word, which the single-uint constructor relies on.
			/// </summary>
			internal uint length = 1u;

			internal object digits;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DerBuffer(MagnitudeSource sign, uint size)
			{
				digits = new uint[(long)size];
				length = size;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DerBuffer(DerBuffer source)
			{
				digits = (uint[])CloneArray(source.digits);
				length = source.length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DerBuffer(DerBuffer source, uint size)
			{
				// Capacity is size but length stays at the source's, so size must be at least
				// source.length.
				digits = new uint[(long)size];
				for (uint i = 0u; i < source.length; i++)
				{
					((uint[])digits)[i] = ((uint[])source.digits)[i];
				}
				length = source.length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DerBuffer(byte[] data)
			{
				// The word count is the byte count divided by four and rounded up: 6 bytes give
				// one full word plus 2 leftover bytes, so length is 2.
				length = (uint)(data.Length >> 2);
				int leftover = data.Length & 3;
				if (leftover != 0)
				{
					length++;
				}
				digits = new uint[(long)length];
				int position = data.Length - 1;
				int index = 0;
				// The input is big-endian, so it is read from its end backward: the last four
				// bytes become word 0.
				while (position >= 3)
				{
					((uint[])digits)[index] = (uint)(data[position - 3] << 24 | data[position - 2] << 16 | data[position - 1] << 8 | data[position]);
					position -= 4;
					index++;
				}
				// Leftover leading bytes fill the top word. For 6 bytes, word 1 is data[0] shifted
				// left 8 ORed with data[1].
				switch (leftover)
				{
				case 1:
					((uint[])digits)[length - 1u] = data[0];
					break;
				case 2:
					((uint[])digits)[length - 1u] = (uint)(data[0] << 8 | data[1]);
					break;
				case 3:
					((uint[])digits)[length - 1u] = (uint)(data[0] << 16 | data[1] << 8 | data[2]);
					break;
				}
				// Leading zero bytes in data can leave high words zero, so Normalize is called
				// after filling.
				Normalize();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public DerBuffer(uint value)
			{
				// Holds one word, and length keeps its default of 1.
				digits = new uint[] { value };
			}
		}
	}
}
