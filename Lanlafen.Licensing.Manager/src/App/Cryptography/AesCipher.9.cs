/*
 * KeyProtector holds the key material used by AesCipher: a 32-byte symmetric key in keyBytes, an
 * asymmetric signer in keySource, and XML key text in licenseName. ParseSettings fills these
 * fields from a settings string, picking a format by the trimmed string's length or shape; a
 * failure while decoding falls back to a fresh random key. SaveToFile, ToString and
 * ExportPublicKey turn the same fields back into base64-key-plus-XML text. Signing and verifying
 * go through static helpers that create a hash algorithm by name and call the signer, and most
 * other members are thin typed wrappers over framework calls. Crc32 keeps a static 256-entry
 * lookup table that BuildTable fills once for a reflected polynomial, guarded by a shared
 * isInitialized flag.
 */
namespace App.Cryptography
{
	using System;
	using System.IO;
	using System.Security.Cryptography;

	internal sealed partial class AesCipher
	{
		internal sealed partial class KeyProtector
		{
			/// <summary>
			/// Picks one of four decodings. An empty string makes a new random key. Exactly 32
			/// characters map one character to one byte. Exactly 96 characters are read as 32
			/// three-digit decimal groups. Anything else is read as base64 key and XML text split
			/// on '|'. Fields that a branch does not assign keep their earlier values.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void ParseSettings(string settings)
			{
				RNGCryptoServiceProvider rng = default;
				string[] parts = default;
				// The outer catch swallows everything, so a null settings string makes TrimString
				// throw and the call returns without changing any field.
				try
				{
					settings = (string)TrimString(settings);
					try
					{
						// The empty string comparison happens after trimming, so a settings string
						// of only whitespace also gets a fresh random key and a new signer.
						if (StringEquals(settings, string.Empty))
						{
							rng = new RNGCryptoServiceProvider();
							keyBytes = new byte[32];
							FillRandomBytes(rng, keyBytes);
							keySource = new PortableRsa();
							hasBinaryKey = false;
						}
						else if (GetStringLength(settings) == 32)
						{
							// Each char is cast straight to byte, which keeps only its low eight
							// bits, so 'A' (65) becomes byte 65. This branch leaves hasBinaryKey
							// and the signer as they were.
							keyBytes = new byte[32];
							for (int index = 0; index < 32; ++index)
							{
								((byte[])keyBytes)[index] = (byte)((char[])GetCharArray(settings))[index];
							}
						}
						else if (GetStringLength(settings) == 96)
						{
							// Each three-character slice at offset index*3 is parsed as a decimal
							// number, so "065066..." gives bytes 65, 66. A slice such as "256" or
							// "0x1" makes Convert.ToByte throw, which sends control to the
							// random-key fallback below.
							keyBytes = new byte[32];
							for (int index = 0; index < 32; ++index)
							{
								((byte[])keyBytes)[index] = ParseByte(SubstringOf(settings, index * 3, 3));
							}

							// This is the only branch that sets hasBinaryKey to true, which is the
							// value GetIsProtected reports.
							hasBinaryKey = true;
						}
						else
						{
							// Input with no '|' gives a one-element array, so parts[1] throws and
							// control goes to the fallback. Bad base64 in parts[0] and XML that
							// FromXmlString rejects also throw and end up there.
							hasBinaryKey = false;
							parts = (string[])SplitString(settings, new char[] { '|' });
							keyBytes = DecodeBase64(parts[0]);
							licenseName = parts[1];
							keySource = new PortableRsa();
							ImportXmlKey(GetSigner(), licenseName);
							// If the stored XML differs in length from the signer's public-only
							// export, it is taken to hold more than the public key, and it is
							// replaced with the full export including private parameters, so
							// licenseName is always in the signer's own XML form.
							if (GetStringLength(licenseName) != GetStringLength(ExportXmlKey(GetSigner(), false)))
							{
								licenseName = ExportXmlKey(GetSigner(), true);
							}
						}
					}
					catch
					{
						// The fallback re-imports whatever licenseName holds at this point. That
						// may be text from the failed split or an earlier value. If that import
						// throws, the outer catch swallows it, leaving the new random key and
						// signer but hasBinaryKey unchanged.
						RNGCryptoServiceProvider fallbackRng = new RNGCryptoServiceProvider();
						keyBytes = new byte[32];
						FillRandomBytes(fallbackRng, keyBytes);
						keySource = new PortableRsa();
						ImportXmlKey(GetSigner(), licenseName);
						hasBinaryKey = false;
					}
				}
				catch
				{
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void SaveToFile(string path)
			{
				try
				{
					// StreamWriter(string) creates the file or overwrites an existing one, so each
					// save replaces the whole file contents.
					StreamWriter writer = new StreamWriter(path);
					try
					{
						// The file holds key and XML in the same order that ParseSettings'
						// delimited branch splits them. Write failures are passed on to the
						// caller.
						WriteText(writer, ConcatStrings(EncodeBase64(keyBytes), Native.Interop.IntegrityGuard.DecodeStringTable(10644), licenseName));
					}
					finally
					{
						if (writer != null)
						{
							DisposeObject(writer);
						}
					}
				}
				catch
				{
					// The bare rethrow keeps the original exception and stack trace, so callers
					// see I/O errors unchanged.
					throw;
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				// Builds the same key-then-XML layout as SaveToFile from the current fields, with
				// no file involved. keyBytes must be non-null for the base64 step to succeed.
				return (string)ConcatStrings(EncodeBase64(keyBytes), Native.Interop.IntegrityGuard.DecodeStringTable(10650), licenseName);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string ExportPublicKey()
			{
				try
				{
					// Unlike ToString, the XML part is exported fresh from the signer with private
					// parameters excluded, so the stored licenseName text is not used here.
					return (string)ConcatStrings(EncodeBase64(keyBytes), Native.Interop.IntegrityGuard.DecodeStringTable(10656), ExportXmlKey(GetSigner(), false));
				}
				catch
				{
					// If the signer cannot export, for example because it holds no key, the result
					// is just the base64 key with no separator or XML.
					return (string)EncodeBase64(keyBytes);
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public byte[] GetKeyData()
			{
				// Returns the field's own array, so callers that change its bytes change the key
				// held here.
				return (byte[])keyBytes;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetKeyData(byte[] value)
			{
				// Stores the given array reference as is, with no length check. A null value makes
				// later base64 encoding in ToString and SaveToFile throw.
				keyBytes = value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool GetIsProtected()
			{
				// True only after ParseSettings took the 96-character decimal branch or
				// SetIsProtected(true) was called.
				return hasBinaryKey;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetIsProtected(bool value)
			{
				hasBinaryKey = value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private static byte[] ReadFileBytes(object path)
			{
				try
				{
					byte[] data = null;
					// FileShare.Read lets other readers keep the file open while it is read, but
					// blocks writers.
					FileStream stream = (FileStream)OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read);
					try
					{
						// The buffer is sized from the stream length and filled with a single Read
						// call starting at offset 0.
						data = new byte[GetStreamLength(stream)];
						ReadStream(stream, data, 0, data.Length);
					}
					finally
					{
						CloseStream(stream);
					}

					return data;
				}
				catch
				{
					// A missing, locked or unreadable file yields an empty array instead of an
					// exception, so callers must treat zero length as failure.
					return new byte[0];
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public KeyProtector(PortableRsa signer)
			{
				// Fields are reset before the null check, so even a rejected signer leaves an
				// empty key and empty XML text rather than nulls.
				RunComponentInitializer();
				keyBytes = new byte[0];
				licenseName = "";
				try
				{
					// The ArgumentNullException is caught by this constructor's own catch, so a
					// null signer leaves keySource unset, and GetSigner later creates a new one.
					if (signer == null)
					{
						throw new ArgumentNullException(Native.Interop.IntegrityGuard.DecodeStringTable(10662));
					}

					SetSigner(signer);
					hasBinaryKey = false;
				}
				catch
				{
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public PortableRsa GetSigner()
			{
				try
				{
					// Lazily creates a signer on first use, so callers always get a PortableRsa
					// instance unless its constructor throws, in which case the stored value
					// (possibly null) is returned.
					if (keySource == null)
					{
						keySource = new PortableRsa();
					}
				}
				catch
				{
				}

				return (PortableRsa)keySource;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetSigner(PortableRsa signer)
			{
				keySource = signer;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static byte[] ComputeSignature(object signer, object data)
			{
				try
				{
					// The hash algorithm is created by name through HashAlgorithm.Create. Any
					// failure while signing yields an empty array, so an empty result means no
					// signature.
					return (byte[])SignWithHash(signer, data, CreateHashAlgorithm(Native.Interop.IntegrityGuard.DecodeStringTable(10672)));
				}
				catch
				{
					return new byte[0];
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool VerifySignature(object signer, object data, object signature)
			{
				try
				{
					// Any exception during verification is reported as false, the same as a
					// signature that does not match.
					return VerifyWithHash(signer, data, CreateHashAlgorithm(Native.Interop.IntegrityGuard.DecodeStringTable(10682)), signature);
				}
				catch
				{
					return false;
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void RunComponentInitializer()
			{
				// Called first in the constructor, before any field is set.
				Initialization.ComponentInitializer.Prepare();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void FillRandomBytes(object generator, object buffer)
			{
				((RandomNumberGenerator)generator).GetBytes((byte[])buffer);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetReaderBaseStream(object reader)
			{
				return ((BinaryReader)reader).BaseStream;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static long GetStreamLength(object stream)
			{
				return ((Stream)stream).Length;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReadBinaryBytes(object reader, int count)
			{
				return ((BinaryReader)reader).ReadBytes(count);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void CloseReader(object reader)
			{
				((BinaryReader)reader).Close();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void CloseStream(object stream)
			{
				((Stream)stream).Close();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReadTextLine(object reader)
			{
				return ((TextReader)reader).ReadLine();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object SplitString(object text, object separators)
			{
				return ((string)text).Split((char[])separators);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object DecodeBase64(object text)
			{
				return Convert.FromBase64String((string)text);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ImportXmlKey(object algorithm, object xml)
			{
				((AsymmetricAlgorithm)algorithm).FromXmlString((string)xml);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int GetStringLength(object text)
			{
				return ((string)text).Length;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ExportXmlKey(object algorithm, bool includePrivateParameters)
			{
				return ((AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object disposable)
			{
				((IDisposable)disposable).Dispose();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object TrimString(object text)
			{
				return ((string)text).Trim();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool StringEquals(object left, object right)
			{
				// Uses the string == operator, which compares ordinally and treats two nulls as
				// equal.
				return (string)left == (string)right;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetCharArray(object text)
			{
				return ((string)text).ToCharArray();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object SubstringOf(object text, int startIndex, int length)
			{
				return ((string)text).Substring(startIndex, length);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static byte ParseByte(object text)
			{
				// Convert.ToByte(string) parses decimal text in the range 0 to 255 and throws for
				// anything else, which ParseSettings relies on to reach its fallback.
				return Convert.ToByte((string)text);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object EncodeBase64(object data)
			{
				return Convert.ToBase64String((byte[])data);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object first, object second, object third)
			{
				// String + treats a null part as empty, so a null XML text still yields the key
				// and separator.
				return ((string)first) + ((string)second) + ((string)third);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void WriteText(object writer, object text)
			{
				((TextWriter)writer).Write((string)text);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object OpenFile(object path, FileMode mode, FileAccess access, FileShare share)
			{
				return File.Open((string)path, mode, access, share);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ReadStream(object stream, object buffer, int offset, int count)
			{
				return ((Stream)stream).Read((byte[])buffer, offset, count);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object CreateHashAlgorithm(object name)
			{
				return HashAlgorithm.Create((string)name);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object SignWithHash(object signer, object data, object hash)
			{
				return ((PortableRsa)signer).s8DIXDs4lS((byte[])data, (HashAlgorithm)hash);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool VerifyWithHash(object signer, object data, object hash, object signature)
			{
				return ((PortableRsa)signer).EwfI4sC1pt((byte[])data, (HashAlgorithm)hash, (byte[])signature);
			}
		}

		internal sealed partial class Crc32
		{
			/// <summary>
			/// One entry for each possible byte value, 0 through 255.
			/// </summary>
			public const Int32 TableSize = 256;

			/// <summary>
			/// The reflected form of the standard CRC-32 polynomial, used as the default by the
			/// static constructor and ProcessDefaultChecksum.
			/// </summary>
			[System.CLSCompliant(false)]
			public const UInt32 Polynomial = 0xEDB88320;
			/// <summary>
			/// Typed as object but allocated as a UInt32 array of TableSize entries in the static
			/// constructor.
			/// </summary>
			private static object crcTable;
			private static UInt32 tablePolynomial;

			/// <summary>
			/// Shared by all callers; once BuildTable sets it, later BuildTable calls return
			/// without changes, even with a different polynomial.
			/// </summary>
			private static bool isInitialized;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private Crc32()
			{
				// The private constructor stops outside code from creating instances, so the class
				// is used only through its static members.
				EnsureInitialized();
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			static Crc32()
			{
				// The static constructor allocates the empty table and records the default
				// polynomial; BuildTable fills the entries later.
				EnsureInitialized();
				crcTable = new UInt32[TableSize];
				tablePolynomial = Polynomial;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[System.Runtime.CompilerServices.SpecialName]
			public static bool GetIsTableBuilt()
			{
				return isInitialized;
			}

			[System.CLSCompliant(false)]
			public static UInt32 TablePolynomial
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return tablePolynomial;
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			[System.CLSCompliant(false)]
			public static void BuildTable(UInt32 polynomial)
			{
				UInt32 index, bit, value;
				// Only the first call fills the table, so the polynomial passed to the first call
				// is the one that stays in effect.
				if (isInitialized)
				{
					return;
				}

				tablePolynomial = polynomial;
				// For each byte value, eight shift steps run, and a step XORs in the polynomial
				// whenever the bit shifted out is 1. Index 0 stays 0. Index 1 becomes 0xEDB88320
				// after the first step and 0x77073096 after all eight, the usual CRC-32 table
				// entry.
				for (index = 0; index < TableSize; ++index)
				{
					value = index;
					for (bit = 8; bit > 0; --bit)
					{
						if ((value & 1u) == 0u)
						{
							value >>= 1;
						}
						else
						{
							value = value >> 1 ^ tablePolynomial;
						}
					}

					((Int32[])crcTable)[index] = (Int32)value;
				}

				// Set only after every entry is written, so GetIsTableBuilt does not report true
				// for a partly filled table.
				isInitialized = true;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public static void UpdateChecksum(Int32 value)
			{
				// The int is turned into bytes and read back as an unsigned 32-bit value before it
				// is stored.
				Byte[] bytes = (Byte[])IntToBytes(value);
				UInt32 crc = BytesToUInt32(bytes, 0);
				StoreCrc(crc);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public static void StoreCrcFromInt64(Int64 value)
			{
				// Keeps only the low 32 bits, so 0x1_00000005 is stored as 5.
				UInt32 crc = (UInt32)(value & 0xffffffffu);
				StoreCrc(crc);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public static void ProcessDefaultChecksum()
			{
				// Stores the polynomial constant itself as the checksum value.
				StoreCrc(Polynomial);
			}
		}
	}
}
