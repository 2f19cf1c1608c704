/*
 * Loads, stores and exports a key made of 32 raw bytes plus an XML-serialized asymmetric key, and
 * computes CRC-32 checksums over byte data. BinaryPayload.ParseKeyEntry turns one text entry into
 * keyBytes, keyXml and isValid. SaveToFile, ToString and ExportKeyString write that pair back as
 * base64 text, a separator and XML. The KeyHolder returned by GetKeyMaterial serves as the
 * asymmetric algorithm for XML import and export and for signing and verifying data. ByteCodec
 * keeps one static lookup table that must be built through BuildTable, UpdateWithInt,
 * UpdateWithLong or ResetCrc before ComputeCrc runs. Many members are thin wrappers that take
 * Object and cast it.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using v;


namespace Licensing
{
	internal sealed partial class LicenseLoader
	{
		internal sealed partial class BinaryPayload
		{
			/// <summary>
			/// Chooses the format by the trimmed length: empty gives a fresh random key, 32
			/// characters are raw bytes, 96 characters are decimal triplets, and anything else is
			/// read as base64 and XML split on '|'. Any failure inside falls back to a random key.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ParseKeyEntry(String text)
			{
				try
				{
					// Whitespace is removed before the length checks, so a 32-character key with a
					// trailing newline still takes the 32-character branch.
					text = (String)TrimText(text);
					try
					{
						// An empty entry yields 32 random bytes and a new KeyHolder, and the key
						// is marked invalid.
						if (TextEquals(text, String.Empty))
						{
							RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
							keyBytes = new Byte[32];
							FillRandomBytes(random, keyBytes);
							keyHolder = new KeyHolder();
							isValid = false;
						}
						else if (GetStringLength(text) == 32)
						{
							keyBytes = new Byte[32];
							for (Int32 i = 0; i < 32; i++)
							{
								((Byte[])keyBytes)[i] = (Byte)((Char[])ToCharBuffer(text))[i];
							}
						}
						else if (GetStringLength(text) == 96)
						{
							// Each byte comes from three decimal digits, so "065255000" begins 65,
							// 255, 0. A group above 255 or a non-digit throws, and control passes
							// to the catch below.
							keyBytes = new Byte[32];
							for (Int32 i = 0; i < 32; i++)
							{
								((Byte[])keyBytes)[i] = ParseByte(SubstringOf(text, i * 3, 3));
							}
							isValid = true;
						}
						else
						{
							// Lengths other than 0, 32 and 96 are read as "base64|xml". Input
							// without a '|' makes parts[1] throw, and invalid base64 makes
							// DecodeBase64 throw.
							isValid = false;
							String[] parts = (String[])SplitText(text, new Char[] { '|' });
							keyBytes = DecodeBase64(parts[0]);
							keyXml = parts[1];
							keyHolder = new KeyHolder();
							ImportXmlKey(GetKeyMaterial(), keyXml);
							// When the stored XML length differs from the public-only export, the
							// stored text is replaced by the full export with private parameters.
							// When the lengths match, the text is kept as given.
							if (GetStringLength(keyXml) != GetStringLength(ExportXmlKey(GetKeyMaterial(), false)))
							{
								keyXml = ExportXmlKey(GetKeyMaterial(), true);
							}
						}
					}
					catch
					{
						// The fallback uses random key bytes and a new KeyHolder, then imports
						// keyXml as it stood when the failure occurred, which is either its
						// earlier value or parts[1]. If that import throws too, the outer catch
						// leaves the fields as they are at that point.
						RNGCryptoServiceProvider fallbackRandom = new RNGCryptoServiceProvider();
						keyBytes = new Byte[32];
						FillRandomBytes(fallbackRandom, keyBytes);
						keyHolder = new KeyHolder();
						ImportXmlKey(GetKeyMaterial(), keyXml);
						isValid = false;
					}
				}
				catch
				{
				}
			}


			/// <summary>
			/// Writes base64 of keyBytes, a separator taken from the resources, and keyXml. Write
			/// adds no trailing newline.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void SaveToFile(String path)
			{
				try
				{
					// StreamWriter replaces an existing file, and any I/O failure is passed on to
					// the caller.
					using (StreamWriter writer = new StreamWriter(path))
					{
						WriteText(writer, JoinStrings(EncodeBase64(keyBytes), ResourceKeys.GetString(11328), keyXml));
					}
				}
				catch
				{
					throw;
				}
			}


			/// <summary>
			/// Uses the stored keyXml, which may include private parameters when ParseKeyEntry
			/// replaced it.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override String ToString()
			{
				return (String)JoinStrings(EncodeBase64(keyBytes), ResourceKeys.GetString(11334), keyXml);
			}


			/// <summary>
			/// Regenerates public-only XML from the KeyHolder instead of using keyXml. If that
			/// export fails, only the base64 key bytes are returned.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public String ExportKeyString()
			{
				try
				{
					return (String)JoinStrings(EncodeBase64(keyBytes), ResourceKeys.GetString(11340), ExportXmlKey(GetKeyMaterial(), false));
				}
				catch
				{
					return (String)EncodeBase64(keyBytes);
				}
			}


			/// <summary>
			/// Returns the stored array itself, so a caller that changes it changes the stored key.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Byte[] GetKeyBytes()
			{
				return (Byte[])keyBytes;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetKeyBytes(Byte[] value)
			{
				keyBytes = value;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			public Boolean GetKeyValid()
			{
				return isValid;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetKeyValid(Boolean value)
			{
				isValid = value;
			}


			/// <summary>
			/// Sizes the buffer to the stream length, fills it with a single Read and closes the
			/// stream in finally. Any exception, such as a missing file, yields a zero-length
			/// array.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static Byte[] ReadFileBytes(Object path)
			{
				try
				{
					Byte[] buffer = null;
					FileStream stream = (FileStream)OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read);
					try
					{
						buffer = new Byte[GetStreamLength(stream)];
						ReadStreamBytes(stream, buffer, 0, buffer.Length);
					}
					finally
					{
						CloseStream(stream);
					}
					return buffer;
				}
				catch
				{
					return new Byte[0];
				}
			}


			/// <summary>
			/// A null keyMaterial throws inside the try and the empty catch absorbs it, so
			/// keyHolder is not set here. GetKeyMaterial then creates one on first use.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public BinaryPayload(KeyHolder keyMaterial)
			{
				keyBytes = new Byte[0];
				keyXml = "";
				AttachInstance(this);
				try
				{
					if (keyMaterial == null)
					{
						throw new ArgumentNullException(ResourceKeys.GetString(11346));
					}
					SetKeyMaterial(keyMaterial);
					isValid = false;
				}
				catch
				{
				}
			}


			/// <summary>
			/// Creates a KeyHolder on first call when none is held, so later callers share that
			/// same instance.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public KeyHolder GetKeyMaterial()
			{
				try
				{
					if (keyHolder == null)
					{
						keyHolder = new KeyHolder();
					}
				}
				catch
				{
				}
				return (KeyHolder)keyHolder;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetKeyMaterial(KeyHolder value)
			{
				keyHolder = value;
			}


			/// <summary>
			/// Signs data with the holder using the hash algorithm named in the resources and
			/// returns the signature. Any exception gives an empty array.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Byte[] ComputeKeyHash(Object holder, Object data)
			{
				try
				{
					return (Byte[])HashKeyMaterial(holder, data, CreateHashAlgorithm(ResourceKeys.GetString(11356)));
				}
				catch
				{
					return new Byte[0];
				}
			}


			/// <summary>
			/// Any exception during verification is reported as false, the same result as a
			/// mismatched signature.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Boolean VerifyKeyHash(Object holder, Object data, Object signature)
			{
				try
				{
					return VerifyKeyMaterial(holder, data, CreateHashAlgorithm(ResourceKeys.GetString(11366)), signature);
				}
				catch
				{
					return false;
				}
			}


			/// <summary>
			/// The helpers from here cast their Object arguments to the stated types, so a wrong
			/// type throws InvalidCastException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FillRandomBytes(Object generator, Object buffer)
			{
				((RandomNumberGenerator)generator).GetBytes((Byte[])buffer);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object GetReaderStream(Object reader)
			{
				return ((BinaryReader)reader).BaseStream;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Int64 GetStreamLength(Object stream)
			{
				return ((Stream)stream).Length;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object ReadReaderBytes(Object reader, Int32 count)
			{
				return ((BinaryReader)reader).ReadBytes(count);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseReader(Object reader)
			{
				((BinaryReader)reader).Close();
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(Object stream)
			{
				((Stream)stream).Close();
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object ReadTextLine(Object reader)
			{
				return ((TextReader)reader).ReadLine();
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object SplitText(Object text, Object separators)
			{
				return ((String)text).Split((Char[])separators);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object DecodeBase64(Object text)
			{
				return Convert.FromBase64String((String)text);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ImportXmlKey(Object algorithm, Object xml)
			{
				((AsymmetricAlgorithm)algorithm).FromXmlString((String)xml);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Int32 GetStringLength(Object text)
			{
				return ((String)text).Length;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object ExportXmlKey(Object algorithm, Boolean includePrivateParameters)
			{
				return ((AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeObject(Object value)
			{
				((IDisposable)value).Dispose();
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object TrimText(Object text)
			{
				return ((String)text).Trim();
			}


			/// <summary>
			/// String == compares contents ordinally, and two nulls are equal.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Boolean TextEquals(Object firstString, Object secondString)
			{
				return (String)firstString == (String)secondString;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object ToCharBuffer(Object text)
			{
				return ((String)text).ToCharArray();
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object SubstringOf(Object text, Int32 startIndex, Int32 length)
			{
				return ((String)text).Substring(startIndex, length);
			}


			/// <summary>
			/// Parses decimal text. Values above 255 throw OverflowException, and non-numeric text
			/// throws FormatException.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Byte ParseByte(Object text)
			{
				return Convert.ToByte((String)text);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object EncodeBase64(Object data)
			{
				return Convert.ToBase64String((Byte[])data);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object JoinStrings(Object first, Object second, Object third)
			{
				return String.Concat((String)first, (String)second, (String)third);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteText(Object writer, Object text)
			{
				((TextWriter)writer).Write((String)text);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object OpenFile(Object path, FileMode mode, FileAccess access, FileShare share)
			{
				return File.Open((String)path, mode, access, share);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Int32 ReadStreamBytes(Object stream, Object buffer, Int32 offset, Int32 count)
			{
				return ((Stream)stream).Read((Byte[])buffer, offset, count);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object CreateHashAlgorithm(Object name)
			{
				return HashAlgorithm.Create((String)name);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object HashKeyMaterial(Object holder, Object data, Object algorithm)
			{
				return ((KeyHolder)holder).SignData((Byte[])data, (HashAlgorithm)algorithm);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Boolean VerifyKeyMaterial(Object holder, Object data, Object algorithm, Object signature)
			{
				return ((KeyHolder)holder).VerifyData((Byte[])data, (HashAlgorithm)algorithm, (Byte[])signature);
			}
		}


		internal sealed partial class ByteCodec
		{
			/// <summary>
			/// One table entry for each possible byte value.
			/// </summary>
			public const Int32 TableSize = 256;
			[CLSCompliant(false)]
			public const UInt32 DefaultPolynomial = 0xEDB88320;  // Reversed 0x04C11DB7.
			/// <summary>
			/// Shared by all callers. It holds zeros until BuildTable fills it.
			/// </summary>
			private static UInt32[] crcTable;
			private static UInt32 activePolynomial;
			/// <summary>
			/// Once true, BuildTable returns at once, so the first polynomial used stays in effect.
			/// </summary>
			private static Boolean tableBuilt;


			[MethodImpl(MethodImplOptions.NoInlining)]
			private ByteCodec()
			{
				AttachInstance(this);
			}


			/// <summary>
			/// Allocates the zeroed table and selects the default polynomial without building, so
			/// tableBuilt stays false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			static ByteCodec()
			{
				crcTable = new UInt32[TableSize];
				activePolynomial = DefaultPolynomial;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			public static Boolean IsTableBuilt()
			{
				return tableBuilt;
			}


			[CLSCompliant(false)]
			public static UInt32 Polynomial
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return activePolynomial;
				}
			}


			/// <summary>
			/// For each byte value, eight shift steps XOR in the polynomial whenever the low bit is
			/// 1. For i = 0x80, seven shifts reach 1, and the eighth step gives 0 ^ poly, so with
			/// the default crcTable[128] = 0xEDB88320. Returns without any change once a table
			/// exists.
			/// </summary>
			[CLSCompliant(false)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void BuildTable(UInt32 newPoly)
			{
				UInt32 i, j, k;

				if (tableBuilt)
				{
					return;
				}

				activePolynomial = newPoly;

				for (i = 0; i < TableSize; i++)
				{
					k = i;
					for (j = 8; j > 0; j--)
					{
						if ((k & 1) == 0)
						{
							k >>= 1;
						}
						else
						{
							k = (k >> 1) ^ activePolynomial;
						}
					}
					crcTable[i] = k;
				}
				tableBuilt = true;
			}


			/// <summary>
			/// Reinterprets the Int32 bits as UInt32 through a byte round trip, so -1 becomes
			/// 0xFFFFFFFF.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void UpdateWithInt(Int32 newPoly)
			{
				Byte[] b = (Byte[])IntToBytes(newPoly);
				UInt32 k = BytesToUInt(b, 0);

				UpdateCrc(k);
			}


			/// <summary>
			/// Keeps only the low 32 bits: 0x1EDB88320 becomes 0xEDB88320.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void UpdateWithLong(Int64 newPoly)
			{
				UInt32 k = (UInt32)(newPoly & 0xFFFFFFFFL);

				UpdateCrc(k);
			}


			/// <summary>
			/// Builds with the default polynomial only if no table exists yet. After a build it
			/// changes nothing.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void ResetCrc()
			{
				UpdateCrc(DefaultPolynomial);
			}


			/// <summary>
			/// Computes a reflected CRC-32 with initial value 0xFFFFFFFF and a final XOR. With the
			/// default table, ASCII "123456789" gives 0xCBF43926. The result is returned as four
			/// bytes in BitConverter's machine byte order, which is 26 39 F4 CB on little-endian
			/// hardware.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static Byte[] ComputeCrc(Object data)
			{
				Byte[] result;
				UInt32 magic_number, k, length;

				if (!tableBuilt)
				{
					throw new InvalidOperationException(ResourceKeys.GetString(11376));
				}

				Byte[] b = (Byte[])data;
				length = (UInt32)b.Length;

				k = 0xFFFFFFFF;

				for (UInt32 i = 0; i < length; i++)
				{
					// Indexes the table with the next byte XORed with the low byte of the running
					// value, and shifts the rest down by 8.
					k = (k >> 8) ^ crcTable[b[i] ^ (k & 0xff)];
				}

				// For empty input, k stays 0xFFFFFFFF, so the result is 0 and four zero bytes are
				// returned.
				magic_number = k ^ 0xFFFFFFFF;

				result = (Byte[])UIntToBytes(magic_number);

				return result;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			public static Byte[] CrcAsciiBytes(Object s)
			{
				return (Byte[])EncodeCrc(s, GetAsciiEncoding());
			}


			/// <summary>
			/// Formats each of the four CRC bytes with a resource format string and concatenates
			/// the pieces in array order.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static String CrcToHexString(Object s)
			{
				String result = "";
				Byte[] b = (Byte[])EncodeCrc(s, GetAsciiEncoding());

				for (Int32 i = 0; i < b.Length; i++)
				{
					result = (String)ConcatStrings(result, b[i].ToString(ResourceKeys.GetString(11546)));
				}

				return result;
			}


			/// <summary>
			/// Encodes the string, then passes the bytes through ComputeCrcOf to ComputeCrc, so the
			/// table must already be built. With ASCII encoding, non-ASCII characters become '?'
			/// before hashing.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static Byte[] CrcBytes(Object s, Object encoding)
			{
				Byte[] b = (Byte[])EncodeString(encoding, s);
				return (Byte[])ComputeCrcOf(b);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object IntToBytes(Int32 i)
			{
				return BitConverter.GetBytes(i);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static UInt32 BytesToUInt(Object b, Int32 startIndex)
			{
				return BitConverter.ToUInt32((Byte[])b, startIndex);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void UpdateCrc(UInt32 newPoly)
			{
				BuildTable(newPoly);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object UIntToBytes(UInt32 i)
			{
				return BitConverter.GetBytes(i);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object GetAsciiEncoding()
			{
				return System.Text.Encoding.ASCII;
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object EncodeCrc(Object s, Object encoding)
			{
				return CrcBytes(s, encoding);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object ConcatStrings(Object first, Object second)
			{
				return String.Concat((String)first, (String)second);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object EncodeString(Object encoding, Object s)
			{
				return ((System.Text.Encoding)encoding).GetBytes((String)s);
			}


			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Object ComputeCrcOf(Object b)
			{
				return ComputeCrc(b);
			}
		}


		internal sealed partial class IndexedContainer
		{
			private object itemValue;
		}
	}
}
