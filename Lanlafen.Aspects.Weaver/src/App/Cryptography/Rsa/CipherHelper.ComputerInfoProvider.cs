/*
 * Wraps common library calls (hashing through a key holder, random fill, binary and text reading,
 * string, Base64 and XML key operations) in static methods that take and return object, and
 * implements a table-driven CRC-32 over byte arrays and encoded strings. ComputeHash and
 * VerifyHash create a hash algorithm by a name taken from the string table and hand it, with the
 * data, to CipherHelper.KeyHolder, turning any exception into an empty array or false. Crc32 keeps
 * its lookup table and polynomial in static fields: the static constructor allocates the table,
 * and BuildTable must run, directly or through AddInt, AddLong or ResetCrc, before ComputeChecksum
 * or the helpers built on it, which otherwise throw.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace App.Cryptography.Rsa
{
	internal sealed partial class CipherHelper
	{
		internal sealed partial class ComputerInfoProvider
		{
			[MethodImpl(MethodImplOptions.NoInlining), SpecialName]
			public void SetHashVerifier(CipherHelper.KeyHolder e)
			{
				// Stores the key holder on this instance; the static hashing methods below take
				// their key holder as an argument instead of reading this field.
				cotgUBNBSk = e;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static byte[] ComputeHash(object e, object o)
			{
				try
				{
					// The algorithm name comes from the string table, so the digest type is
					// decided there; e is cast to CipherHelper.KeyHolder and o to byte[] inside
					// InvokeComputeHash.
					return (byte[])InvokeComputeHash(e, o, CreateHashAlgorithm(StringTables.Strings.Get(8742)));
				}
				catch
				{
					// Any failure (wrong argument types, unknown algorithm name, an exception in
					// the key holder) yields a zero-length array, so callers must treat an empty
					// result as failure rather than as a digest.
					return new byte[0];
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool VerifyHash(object e, object o, object r)
			{
				try
				{
					return InvokeVerifyHash(e, o, CreateHashAlgorithm(StringTables.Strings.Get(8752)), r);
				}
				catch
				{
					// Any exception is reported as a failed verification, so callers cannot tell a
					// bad signature from bad input.
					return false;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeRuntime()
			{
				global::Bootstrap.StartupRegistry.Initialize();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FillRandomBytes(object e, object o)
			{
				((RandomNumberGenerator)e).GetBytes((byte[])o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AlwaysTrue()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool AlwaysFalse()
			{
				return false;
			}

			/// <summary>
			/// Each wrapper below only casts its object arguments to the library type and forwards
			/// the call, so a wrong argument type surfaces as InvalidCastException at the cast.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetBaseStream(object e)
			{
				return ((BinaryReader)e).BaseStream;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static long GetStreamLength(object e)
			{
				return ((Stream)e).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReadBytes2(object e, int o)
			{
				return ((BinaryReader)e).ReadBytes(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseReader(object e)
			{
				((BinaryReader)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseStream(object e)
			{
				((Stream)e).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReadTextLine(object e)
			{
				return ((TextReader)e).ReadLine();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SplitString(object e, object o)
			{
				return ((string)e).Split((char[])o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object DecodeBase64(object e)
			{
				// Throws FormatException when the text is not valid Base64; nothing here catches
				// it.
				return Convert.FromBase64String((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void ImportXmlKey(object e, object o)
			{
				((AsymmetricAlgorithm)e).FromXmlString((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetStringLength(object e)
			{
				return ((string)e).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ExportXmlKey(object e, bool o)
			{
				return ((AsymmetricAlgorithm)e).ToXmlString(o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object e)
			{
				((IDisposable)e).Dispose();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object TrimString(object e)
			{
				return ((string)e).Trim();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool StringEquals(object e, object o)
			{
				return (string)e == (string)o;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object StringToCharArray(object e)
			{
				return ((string)e).ToCharArray();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SubstringOf(object e, int o, int r)
			{
				return ((string)e).Substring(o, r);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static byte ParseByte(object e)
			{
				// Parses decimal text through Convert.ToByte, which throws OverflowException for
				// values outside 0 to 255.
				return Convert.ToByte((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EncodeBase64(object e)
			{
				return Convert.ToBase64String((byte[])e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatThreeStrings(object e, object o, object r)
			{
				return string.Concat((string)e, (string)o, (string)r);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteText(object e, object o)
			{
				((TextWriter)e).Write((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object OpenFile(object e, FileMode o, FileAccess r, FileShare t)
			{
				return File.Open((string)e, o, r, t);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ReadStream(object e, object o, int r, int t)
			{
				return ((Stream)e).Read((byte[])o, r, t);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CreateHashAlgorithm(object e)
			{
				return HashAlgorithm.Create((string)e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object InvokeComputeHash(object e, object o, object r)
			{
				return ((CipherHelper.KeyHolder)e).ComputePkcs1Digest((byte[])o, (HashAlgorithm)r);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool InvokeVerifyHash(object e, object o, object r, object t)
			{
				return ((CipherHelper.KeyHolder)e).VerifyHashSignature((byte[])o, (HashAlgorithm)r, (byte[])t);
			}
		}

		internal sealed partial class Crc32
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			private Crc32()
			{
				// Instances run the same startup hook as the static constructor before
				// per-instance setup.
				Crc32.EnsureInitialized();
				Crc32.InitializeInstance(this);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			static Crc32()
			{
				Crc32.EnsureInitialized();
				// Allocates the 256-entry table but leaves it empty and tableBuilt false, so
				// ComputeChecksum throws until BuildTable fills it.
				Crc32.crcTable = new uint[Crc32.TableSize];
				Crc32.currentCrc = Crc32.Polynomial;
			}

			[MethodImpl(MethodImplOptions.NoInlining), SpecialName]
			public static bool IsTableBuilt()
			{
				return Crc32.tableBuilt;
			}

			[CLSCompliant(false)]
			public static uint CurrentCrc
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return Crc32.currentCrc;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining), CLSCompliant(false)]
			public static void BuildTable(uint e)
			{
				// Only the first BuildTable call takes effect; later calls, including those from
				// AddInt, AddLong and ResetCrc, return here and keep both the table and currentCrc
				// unchanged.
				if (Crc32.tableBuilt)
				{
					return;
				}
				Crc32.currentCrc = e;
				// Builds the reflected table: each byte value is shifted right eight times, XORing
				// in the polynomial whenever the bit shifted out is 1. For example, entry 128
				// shifts down to 1 after seven steps, and the eighth step gives 0 XOR polynomial,
				// so table[128] equals the polynomial; entry 0 stays 0.
				for (uint num = 0u; num < 256u; num += 1u)
				{
					uint num2 = num;
					for (uint num3 = 8u; num3 > 0u; num3 -= 1u)
					{
						if ((num2 & 1u) == 1u)
						{
							num2 = (num2 >> 1 ^ Crc32.currentCrc);
						}
						else
						{
							num2 >>= 1;
						}
					}
					((int[])Crc32.crcTable)[(int)num] = (int)num2;
				}
				Crc32.tableBuilt = true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void AddInt(int e)
			{
				// Converting to bytes and back keeps the same 32 bits, so a negative int maps to a
				// large uint; for example, -1 becomes 4294967295 and is used as the polynomial.
				byte[] array = (byte[])Crc32.IntToBytes(e);
				uint e2 = Crc32.BytesToUInt32(array, 0);
				Crc32.AddUInt(e2);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void AddLong(long e)
			{
				// Keeps only the low 32 bits; for example, 4294967296 becomes 0.
				uint e2 = (uint)(e & 4294967295L);
				Crc32.AddUInt(e2);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void ResetCrc()
			{
				// Passes the Polynomial value through AddUInt, so it can only set up the table
				// when none has been built yet.
				Crc32.AddUInt(3988292384u);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static byte[] ComputeChecksum(object e)
			{
				if (!Crc32.tableBuilt)
				{
					throw new InvalidOperationException(StringTables.Strings.Get(8762));
				}
				// The argument must be a byte[]; the Array cast gives its length and the byte[]
				// cast below reads it.
				uint num = (uint)((Array)e).Length;
				uint num4 = uint.MaxValue;
				for (uint num3 = 0u; num3 < num; num3 += 1u)
				{
					// Standard table step: the low byte of the running value XOR the input byte
					// selects an entry, which is XORed into the value shifted right by eight.
					num4 = (num4 >> 8 ^ ((uint[])Crc32.crcTable)[((byte[])e)[num3] ^ num4 & 255u]);
				}
				// The final inversion makes empty input produce 0, i.e. four zero bytes. The
				// result is in BitConverter byte order, which follows the machine's endianness.
				return (byte[])Crc32.UIntToBytes(num4 ^ uint.MaxValue);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static byte[] ComputeAsciiChecksum(object e)
			{
				return Crc32.ComputeEncodedChecksum(e, Encoding.ASCII);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static string ComputeChecksumText(object e)
			{
				string text = "";
				// ASCII encoding replaces characters above 127 with a substitute byte before
				// hashing, so different strings can share a checksum text.
				byte[] array = (byte[])Crc32.InvokeEncodedChecksum(e, Crc32.GetAsciiEncoding());
				for (int i = 0; i < array.Length; i++)
				{
					// Each of the four checksum bytes is formatted with a format string from the
					// string table and appended in array order; the text is only as wide as that
					// format makes it.
					text = (string)Crc32.ConcatStrings(text, array[i].ToString(StringTables.Strings.Get(8932)));
				}
				return text;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static byte[] ComputeEncodedChecksum(object e, object o)
			{
				byte[] bytes = ((Encoding)o).GetBytes((string)e);
				// Routes through ComputeChecksumBytes to ComputeChecksum, so the table must
				// already be built.
				return (byte[])ComputeChecksumBytes(bytes);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void EnsureInitialized()
			{
				global::Bootstrap.StartupRegistry.Initialize();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsTrue()
			{
				return true;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsFalse()
			{
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object IntToBytes(int e)
			{
				return BitConverter.GetBytes(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static uint BytesToUInt32(object e, int o)
			{
				return BitConverter.ToUInt32((byte[])e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddUInt(uint e)
			{
				// Forwards to BuildTable, so the value only becomes the polynomial if no table
				// exists yet.
				Crc32.BuildTable(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object UIntToBytes(uint e)
			{
				return BitConverter.GetBytes(e);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetAsciiEncoding()
			{
				return Encoding.ASCII;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object InvokeEncodedChecksum(object e, object o)
			{
				return Crc32.ComputeEncodedChecksum(e, o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object e, object o)
			{
				return string.Concat((string)e, (string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEncodedBytes(object e, object o)
			{
				return ((Encoding)e).GetBytes((string)o);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ComputeChecksumBytes(object e)
			{
				return Crc32.ComputeChecksum(e);
			}

			public const int TableSize = 256;

			[CLSCompliant(false)]
			public const uint Polynomial = 3988292384u;

			/// <summary>
			/// Held as object although it holds a uint[]; BuildTable writes it through an int[]
			/// view and ComputeChecksum reads it as uint[], which works because the runtime lets
			/// the two array types alias.
			/// </summary>
			private static object crcTable;

			private static uint currentCrc;

			/// <summary>
			/// Set once by BuildTable and never cleared, which makes the first polynomial permanent
			/// for the process.
			/// </summary>
			private static bool tableBuilt;
		}

		internal sealed partial class IndexedBuffer
		{
			private object buffer;
		}
	}
}
