/*
 * Provides a table-driven CRC checksum, a parser that turns an argument array into a name-to-value
 * table, a settings holder and a signature-check forwarder. Crc32 keeps its table and polynomial
 * in static state. One of its Initialize-style calls must run before any hash is computed, and
 * only the first such call takes effect. PackageSettings creates an empty buffer and line list,
 * and all but its parameterless constructor then pass their input to Load.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Checksums
{
	internal sealed partial class AesCodec
	{
		internal sealed partial class ResourceHandle
		{
			internal static bool Verify(object verifier, object data, object hashAlgorithm, object signature)
			{
				// Each argument is cast to its concrete type, so an argument of the wrong type
				// throws InvalidCastException before VerifySignature runs.
				return ((ChecksumVerifier)verifier).VerifySignature((byte[])data, (HashAlgorithm)hashAlgorithm, (byte[])signature);
			}
		}

		internal sealed class Crc32
		{
			public const int TableSize = 256;

			[CLSCompliant(false)]
			public const uint Polynomial = 3988292384u;

			private static uint[] crcTable;
			private static uint crcSeed;
			private static bool isInitialized;

			private Crc32()
			{
			}

			/// <summary>
			/// The seed is set here, but isInitialized stays false and the table stays all zero
			/// until Initialize runs.
			/// </summary>
			static Crc32()
			{
				crcTable = new uint[TableSize];
				crcSeed = Polynomial;
			}

			public static bool IsInitialized()
			{
				return isInitialized;
			}

			[CLSCompliant(false)]
			public static uint Seed
			{
				get { return crcSeed; }
			}

			[CLSCompliant(false)]
			public static void Initialize(uint polynomial)
			{
				// Initialization happens once: a later call with another polynomial returns here
				// and the first table stays in use.
				if (isInitialized)
				{
					return;
				}

				crcSeed = polynomial;
				// For each byte value, eight shift steps run, and the polynomial is xored in
				// whenever the bit shifted out is 1.
				for (uint index = 0u; index < 256u; index++)
				{
					uint value = index;
					for (uint bit = 8u; bit > 0u; bit--)
					{
						if ((value & 1u) == 0u)
						{
							value >>= 1;
						}
						else
						{
							value = value >> 1 ^ crcSeed;
						}
					}
					crcTable[index] = value;
				}
				isInitialized = true;
			}

			public static void HashInt(int value)
			{
				byte[] bytes = BitConverter.GetBytes(value);
				// This reinterprets the int's bits as a uint, so -1 becomes 4294967295.
				uint polynomial = BitConverter.ToUInt32(bytes, 0);
				Initialize(polynomial);
			}

			public static void HashInt64(long value)
			{
				uint polynomial = (uint)(value & 4294967295L);
				Initialize(polynomial);
			}

			public static void HashPolynomial()
			{
				Initialize(Polynomial);
			}

			public static byte[] ComputeHash2(object data)
			{
				if (!isInitialized)
				{
					throw new InvalidOperationException(StringLookup.LiteralTable.GetString(10652));
				}

				byte[] bytes = (byte[])data;
				uint length = (uint)bytes.Length;
				// The running value starts at all ones and is inverted at the end, so empty input
				// yields 0 and returns four zero bytes in machine byte order.
				uint crc = uint.MaxValue;
				for (uint index = 0u; index < length; index++)
				{
					crc = crc >> 8 ^ crcTable[bytes[index] ^ crc & 255u];
				}
				uint result = crc ^ uint.MaxValue;
				return BitConverter.GetBytes(result);
			}

			public static byte[] ComputeStringHash(object text)
			{
				return ComputeEncodedHash(text, Encoding.ASCII);
			}

			public static string ComputeHexHash(object text)
			{
				string hex = "";
				byte[] hash = ComputeEncodedHash(text, Encoding.ASCII);
				for (int index = 0; index < hash.Length; index++)
				{
					hex = string.Concat(hex, hash[index].ToString(StringLookup.LiteralTable.GetString(10822)));
				}
				return hex;
			}

			public static byte[] ComputeEncodedHash(object text, object encoding)
			{
				byte[] bytes = ((Encoding)encoding).GetBytes((string)text);
				return ComputeHash2(bytes);
			}
		}

		internal sealed class SettingsMap
		{
			private Hashtable entries;

			public SettingsMap(string[] args)
			{
				entries = new Hashtable();
				Regex splitter = new Regex(StringLookup.LiteralTable.GetString(10830), RegexOptions.Compiled);
				Regex remover = new Regex(StringLookup.LiteralTable.GetString(10862), RegexOptions.Compiled);
				string parameter = null;

				foreach (string text in args)
				{
					// At most three pieces come back. One piece is a bare value, two pieces name a
					// parameter, and three pieces carry a name with an inline value.
					string[] parts = splitter.Split(text, 3);
					switch (parts.Length)
					{
						case 1:
							// A bare value is kept only when a name is waiting for it; otherwise
							// it is dropped.
							if (parameter != null)
							{
								// The first occurrence wins, so a repeated name keeps its earlier
								// value.
								if (!entries.Contains(parameter))
								{
									parts[0] = remover.Replace(parts[0], StringLookup.LiteralTable.GetString(10900));
									entries.Add(parameter, parts[0]);
								}
								parameter = null;
							}
							break;
						case 2:
							// A name followed directly by another name gets a fixed default value
							// from the literal table.
							if (parameter != null && !entries.Contains(parameter))
							{
								entries.Add(parameter, StringLookup.LiteralTable.GetString(10908));
							}
							parameter = parts[1];
							break;
						case 3:
							if (parameter != null && !entries.Contains(parameter))
							{
								entries.Add(parameter, StringLookup.LiteralTable.GetString(10920));
							}
							parameter = parts[1];
							if (!entries.Contains(parameter))
							{
								parts[2] = remover.Replace(parts[2], StringLookup.LiteralTable.GetString(10932));
								entries.Add(parameter, parts[2]);
							}
							parameter = null;
							break;
					}
				}

				// A name still pending after the last argument also gets a default value.
				if (parameter != null && !entries.Contains(parameter))
				{
					entries.Add(parameter, StringLookup.LiteralTable.GetString(10940));
				}
			}

			public string GetValue(string key)
			{
				// The Hashtable indexer returns null for an absent key, so an unknown name yields
				// null.
				return (string)entries[key];
			}
		}

		internal sealed partial class PackageSettings
		{
			private Node buffer;
			private ArrayList lines;

			public PackageSettings(TextReader reader)
				: this(reader, default(ReadOptions))
			{
			}

			public PackageSettings(TextReader reader, ReadOptions options)
			{
				buffer = new Node();
				lines = new ArrayList();
				Load(CreateSource(reader, options));
			}

			public PackageSettings(InputSource source)
			{
				buffer = new Node();
				lines = new ArrayList();
				Load(source);
			}

			public PackageSettings()
			{
				buffer = new Node();
				lines = new ArrayList();
			}

			public Node Buffer()
			{
				return buffer;
			}
		}
	}
}
