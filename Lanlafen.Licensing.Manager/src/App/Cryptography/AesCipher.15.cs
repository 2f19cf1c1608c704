/*
 * Reads license settings out of a named section and, in a separate path, decrypts a byte array and
 * hands the result to the license reader. ReadLicense2 gets the section list from a
 * CompressionStream, picks one section, and copies its entries into properties of this
 * ArchiveWriter instance. Nearly every property is parsed inside its own try/catch, so a missing
 * or malformed entry gives a fixed default instead of stopping the read. Decompress copies the
 * input into a MemoryStream, decrypts it with a new AesCipher, wraps the plaintext in a
 * CompressionStream, and passes that to ReadLicense.
 */
using System;
using System.IO;
using Native.Interop;

namespace App.Cryptography
{
	internal sealed partial class AesCipher
	{
		internal sealed partial class ArchiveWriter
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void ReadLicense2(CompressionStream reader)
			{
				// Every section name and entry key in this method comes from
				// IntegrityGuard.DecodeStringTable with an integer argument.
				ReportSection section = GetSection(GetSections(reader), IntegrityGuard.DecodeStringTable(30956));

				// IsActivated is set only when the entry is present and non-empty; otherwise it
				// keeps its earlier value. A parse failure sets it to false.
				try
				{
					if (section[IntegrityGuard.DecodeStringTable(30992)] != null
						&& section[IntegrityGuard.DecodeStringTable(31034)].Length > 0)
					{
						IsActivated = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(31076)]);
					}
				}
				catch
				{
					IsActivated = false;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(31118)] != null)
					{
						// The date is cut from fixed positions: characters 0–3 are the year, 4–5
						// the month and 6–7 the day. A value shorter than eight characters or an
						// invalid date throws, and the empty catch leaves CreatedDate unchanged.
						string year = section[IntegrityGuard.DecodeStringTable(31178)].Substring(0, 4);
						string month = section[IntegrityGuard.DecodeStringTable(31238)].Substring(4, 2);
						string day = section[IntegrityGuard.DecodeStringTable(31298)].Substring(6, 2);
						CreatedDate = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
					}
				}
				catch
				{
				}

				// This call has no try/catch, so an exception here leaves the method and none of
				// the later properties are read.
				ApplyValue(sSNNbTPHO3, section[IntegrityGuard.DecodeStringTable(31358)]);

				// A missing entry and an unparseable value both produce the default.
				// Convert.ToBoolean accepts only "True" or "False" in any letter case; other text
				// throws FormatException and is caught.
				try
				{
					if (section[IntegrityGuard.DecodeStringTable(31380)] != null)
					{
						IsOnline = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(31430)]);
					}
					else
					{
						IsOnline = false;
					}
				}
				catch
				{
					IsOnline = false;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(31480)] != null)
					{
						AllowsOffline = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(31518)]);
					}
					else
					{
						AllowsOffline = false;
					}
				}
				catch
				{
					AllowsOffline = false;
				}

				try
				{
					// IsEnabled, IsAnimated, IsDeleted and IsHidden2 default to true; the other
					// flags in this method default to false.
					if (section[IntegrityGuard.DecodeStringTable(31556)] != null)
					{
						IsEnabled = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(31594)]);
					}
					else
					{
						IsEnabled = true;
					}
				}
				catch
				{
					IsEnabled = true;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(31632)] != null)
					{
						IsAnimated = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(31674)]);
					}
					else
					{
						IsAnimated = true;
					}
				}
				catch
				{
					IsAnimated = true;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(31716)] != null)
					{
						IsDeleted = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(31754)]);
					}
					else
					{
						IsDeleted = true;
					}
				}
				catch
				{
					IsDeleted = true;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(31792)] != null)
					{
						IsCommercial = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(31846)]);
					}
					else
					{
						IsCommercial = false;
					}
				}
				catch
				{
					IsCommercial = false;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(31900)] != null)
					{
						// Enum.Parse is case-sensitive here and also accepts numeric strings. An
						// unknown name throws, and the catch falls back to Trial_Days.
						EvaluationKind = (License.EvaluationType)Enum.Parse(typeof(License.EvaluationType), section[IntegrityGuard.DecodeStringTable(31950)]);
					}
					else
					{
						EvaluationKind = License.EvaluationType.Trial_Days;
					}
				}
				catch
				{
					EvaluationKind = License.EvaluationType.Trial_Days;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(32000)] != null)
					{
						Version = Convert.ToInt32(section[IntegrityGuard.DecodeStringTable(32050)]);
					}
					else
					{
						Version = 1;
					}
				}
				catch
				{
					Version = 1;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(32100)] != null)
					{
						IsHardwareLocked = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(32162)]);
					}
					else
					{
						IsHardwareLocked = false;
					}
				}
				catch
				{
					IsHardwareLocked = false;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(32224)] != null)
					{
						IsHidden2 = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(32296)]);
					}
					else
					{
						IsHidden2 = true;
					}
				}
				catch
				{
					IsHidden2 = true;
				}

				// This step must follow the IsHidden2 parse. Because it has no try/catch, a
				// failure in GetKeyData or DecodeBuffer propagates out of the method.
				if (IsHidden2)
				{
					Buffer = new KeyProtector().GetKeyData();
				}
				else
				{
					Buffer = DecodeBuffer(section[IntegrityGuard.DecodeStringTable(32368)]);
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(32416)] != null)
					{
						IsArchived = Convert.ToBoolean(section[IntegrityGuard.DecodeStringTable(32496)]);
					}
					else
					{
						IsArchived = false;
					}
				}
				catch
				{
					IsArchived = false;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(32576)] != null)
					{
						MaxUsers = Convert.ToInt32(section[IntegrityGuard.DecodeStringTable(32624)]);
					}
					else
					{
						MaxUsers = 1;
					}
				}
				catch
				{
					MaxUsers = 1;
				}

				try
				{
					if (section[IntegrityGuard.DecodeStringTable(32672)] != null)
					{
						Margin = Convert.ToInt32(section[IntegrityGuard.DecodeStringTable(32730)]);
					}
					else
					{
						Margin = 5;
					}
				}
				catch
				{
					Margin = 5;
				}

				try
				{
					// The result is whatever the indexer returns, which can be null. The empty
					// string is used only when the lookup throws.
					Owner = section[IntegrityGuard.DecodeStringTable(32788)];
				}
				catch
				{
					Owner = "";
				}

				try
				{
					// Certificate is reset first, so a missing or malformed entry leaves it null
					// instead of holding the previous value.
					Certificate = null;
					if (section[IntegrityGuard.DecodeStringTable(32832)] != null)
					{
						string encoded = section[IntegrityGuard.DecodeStringTable(32872)];
						// Each byte is stored as three decimal digits, and a trailing partial
						// group is dropped. For example, "072101" gives the bytes 72 and 101. A
						// group above 255 makes Convert.ToByte throw, which leaves Certificate
						// null.
						byte[] bytes = new byte[encoded.Length / 3];
						for (int i = 0; i < bytes.Length; i++)
						{
							string chunk = encoded.Substring(i * 3, 3);
							bytes[i] = Convert.ToByte(chunk);
						}
						MemoryStream certificateStream = new MemoryStream();
						certificateStream.Write(bytes, 0, bytes.Length);
						// The stream is rewound so that the CompressionStream reads from the first
						// written byte.
						certificateStream.Position = 0L;
						Certificate = new CompressionStream(certificateStream);
					}
				}
				catch
				{
				}

				try
				{
					// Metadata is cleared before parsing. If the entry is missing, Split throws on
					// null, the exception is caught, and Metadata stays empty.
					ClearMetadata(Metadata);
					string raw = section[IntegrityGuard.DecodeStringTable(32912)];
					string[] parts = raw.Split(new char[] { '|' });
					// The parts alternate key, value, and an odd trailing part is ignored. For
					// example, "a|1|b|2|c" yields the two pairs (a,1) and (b,2). Each key and
					// value goes through two string replacements before it is stored.
					for (int i = 0; i < parts.Length / 2; i++)
					{
						string key = parts[i * 2]
							.Replace(IntegrityGuard.DecodeStringTable(32970), IntegrityGuard.DecodeStringTable(32986))
							.Replace(IntegrityGuard.DecodeStringTable(32992), IntegrityGuard.DecodeStringTable(33008));
						string value = parts[i * 2 + 1]
							.Replace(IntegrityGuard.DecodeStringTable(33014), IntegrityGuard.DecodeStringTable(33030))
							.Replace(IntegrityGuard.DecodeStringTable(33036), IntegrityGuard.DecodeStringTable(33052));
						AddMetadata(Metadata, key, value);
					}
				}
				catch
				{
				}
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Decompress(byte[] data)
			{
				MemoryStream input = new MemoryStream();
				input.Write(data, 0, data.Length);

				AesCipher cipher = new AesCipher();
				byte[] plain = DecryptStream(cipher, input, true);

				// The buffer is sized to the plaintext and rewound after the write, so the reader
				// starts at offset 0.
				MemoryStream output = new MemoryStream(plain.Length);
				output.Position = 0L;
				output.Write(plain, 0, plain.Length);
				output.Position = 0L;

				CompressionStream reader = new CompressionStream(output);
				// FinishStream runs on the plaintext stream after the reader wraps it and before
				// ReadLicense consumes it.
				FinishStream(output);
				ReadLicense(reader);
			}
		}
	}
}
