/*
 * Reads a storage device's serial number by opening numbered device paths in turn and sending a
 * property query through DeviceIoControl, returning a string-table fallback when no device yields
 * a non-empty serial. Each marshalling and string step goes through a small non-inlined wrapper
 * over Marshal, Environment or string. ComputerInfoProvider holds a key byte array and an entry
 * name alongside a KeyHolder. It fills them from random bytes, a file or a text form, and writes
 * them back as joined text. isModified records which loading path was taken.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace App.Cryptography.Rsa
{
	internal sealed partial class CipherHelper
	{
		internal partial class DiskIoControl
		{
			/// <summary>
			/// Tries device indexes 0 through 15 and returns the first non-empty serial, freeing
			/// both buffers and the handle before returning or moving to the next index; an
			/// exception ends the search and the fallback string is returned.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static string GetDeviceSerial()
			{
				try
				{
					int deviceCount = 16;
					for (int index = 0; index < deviceCount; index++)
					{
						// The index is appended to a fixed prefix, so each pass opens a different
						// device path, e.g. prefix plus "3" on the fourth pass.
						string devicePath = (string)ConcatStrings(StringTables.Strings.Get(8630), index.ToString());
						IntPtr device;
						// On platforms other than Win32NT a single fixed path is opened with
						// different share and creation arguments, so every pass targets the same
						// device.
						if (GetPlatform(GetOsVersion()) != PlatformID.Win32NT)
							device = CreateFile(StringTables.Strings.Get(8668), 0U, 0, IntPtr.Zero, 1, 0, IntPtr.Zero);
						else
							device = CreateFile(devicePath, 0U, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);

						// A handle that casts to -1 marks a failed open, and that index is
						// skipped.
						if (HandleToInt(device) == -1)
						{
							CloseHandle(device);
							continue;
						}

						StorageQuery query = default(StorageQuery);
						query.PropertyId = QueryType.StorageDeviceProperty;
						query.Kind = QueryKind.PropertyStandardQuery;
						// The query buffer is sized from the marshalled size of StorageQuery, so
						// it matches the struct's layout rather than a fixed count.
						uint querySize = (uint)SizeOfType(TypeOf(typeof(StorageQuery).TypeHandle));
						IntPtr queryBuffer = AllocateBuffer((int)querySize);
						WriteStructure(query, queryBuffer, true);
						// The reply goes into a fixed 1024-byte buffer, and the same size is
						// passed to DeviceIoControl as the output length.
						IntPtr outBuffer = AllocateBuffer(1024);
						uint bytesReturned = 0U;

						if (DeviceIoControl(device, 2954240U, queryBuffer, querySize, outBuffer, 1024U, ref bytesReturned, IntPtr.Zero))
						{
							// The header is read from the start of the reply, and the serial
							// offset counts from that start; with the buffer at address 0x1000 and
							// an offset of 0x40, the ANSI string is read at 0x1040.
							QueryHeader header = (QueryHeader)ReadStructure(outBuffer, TypeOf(typeof(QueryHeader).TypeHandle));
							long bufferAddress = outBuffer.ToInt64();
							string serialNumber = string.Empty;
							// An offset of zero means the reply carries no serial, so serialNumber
							// stays empty and the next index is tried.
							if (header.SerialNumberOffset != 0U)
								serialNumber = (string)ReadAnsiString(ToIntPtr(bufferAddress + header.SerialNumberOffset));

							if (serialNumber != null && GetStringLength(serialNumber) > 0)
							{
								FreeBuffer(outBuffer);
								FreeBuffer(queryBuffer);
								CloseHandle(device);
								return serialNumber;
							}
						}

						FreeBuffer(outBuffer);
						FreeBuffer(queryBuffer);
						CloseHandle(device);
					}
				}
				catch
				{
				}

				return StringTables.Strings.Get(8696);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object first, object second)
			{
				return string.Concat((string)first, (string)second);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetOsVersion()
			{
				return Environment.OSVersion;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static PlatformID GetPlatform(object version)
			{
				return ((OperatingSystem)version).Platform;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int HandleToInt(IntPtr handle)
			{
				return (int)handle;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static Type TypeOf(RuntimeTypeHandle handle)
			{
				return Type.GetTypeFromHandle(handle);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int SizeOfType(Type type)
			{
				return Marshal.SizeOf(type);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static IntPtr AllocateBuffer(int size)
			{
				return Marshal.AllocHGlobal(size);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteStructure(object structure, IntPtr buffer, bool deleteOld)
			{
				Marshal.StructureToPtr(structure, buffer, deleteOld);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReadStructure(IntPtr buffer, Type type)
			{
				return Marshal.PtrToStructure(buffer, type);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static IntPtr ToIntPtr(long value)
			{
				return (IntPtr)value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReadAnsiString(IntPtr pointer)
			{
				return Marshal.PtrToStringAnsi(pointer);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetStringLength(object text)
			{
				return ((string)text).Length;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void FreeBuffer(IntPtr buffer)
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		internal sealed partial class ComputerInfoProvider
		{
			/// <summary>
			/// Fields are typed object and cast at each use. Where this code assigns them, keyBytes
			/// holds a byte[] and entryName a string. keyHolder is created lazily by GetKeyHolder
			/// while it is null.
			/// </summary>
			private object keyHolder;
			private object keyBytes;
			private object entryName;
			private bool isModified;

			/// <summary>
			/// Starts from an empty key and name, then replaces them with 32 random bytes and a new
			/// KeyHolder; if that throws, the empty values remain.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ComputerInfoProvider()
			{
				keyBytes = new byte[0];
				entryName = "";
				try
				{
					RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
					keyBytes = new byte[32];
					FillRandom(provider, keyBytes);
					keyHolder = new KeyHolder();
					isModified = false;
				}
				catch
				{
				}
			}

			/// <summary>
			/// A null holder raises an exception that the catch swallows, leaving the empty key and
			/// name and no holder.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ComputerInfoProvider(KeyHolder holder)
			{
				keyBytes = new byte[0];
				entryName = "";
				try
				{
					if (holder == null)
						throw new ArgumentNullException(StringTables.Strings.Get(8732));
					SetKeyHolder(holder);
					isModified = false;
				}
				catch
				{
				}
			}

			/// <summary>
			/// A file of exactly 32 bytes is taken as the raw key and sets isModified; any other
			/// length is read again as text of the form encoded key, '|', entry name.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void LoadFromFile(string path)
			{
				try
				{
					Stream input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
					BinaryReader binaryReader = new BinaryReader(input);
					bool loaded = false;
					if (GetStreamLength(GetBaseStream(binaryReader)) == 32L)
					{
						// The array set here is replaced at once by the bytes read on the next
						// line.
						SetKeyBytes(new byte[GetStreamLength(GetBaseStream(binaryReader))]);
						SetKeyBytes((byte[])ReadBytes(binaryReader, (int)GetStreamLength(GetBaseStream(binaryReader))));
						loaded = true;
						isModified = true;
					}
					CloseReader(binaryReader);
					CloseStream(input);
					if (loaded)
						return;

					isModified = false;
					StreamReader streamReader = new StreamReader(path);
					try
					{
						string text = (string)ReadToEnd(streamReader);
						string[] parts = (string[])SplitText(text, new char[] { '|' });
						keyBytes = DecodeBytes(parts[0]);
						entryName = parts[1];
						keyHolder = new KeyHolder();
						ImportKey(GetKeyHolder(), entryName);
						// If the name's length differs from the holder's export made with false,
						// the name is replaced by the export made with true.
						if (GetTextLength(entryName) != GetTextLength(ExportKey(GetKeyHolder(), false)))
							entryName = ExportKey(GetKeyHolder(), true);
					}
					finally
					{
						if (streamReader != null)
							DisposeObject(streamReader);
					}
				}
				catch
				{
				}
			}

			/// <summary>
			/// Chooses the form by trimmed length: empty gives a fresh random key, 32 characters
			/// give one byte per character, 96 characters give 32 three-character groups parsed as
			/// bytes, and anything else is split on '|'.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void LoadFromString(string text)
			{
				try
				{
					text = (string)TrimText(text);
					try
					{
						if (TextEquals(text, string.Empty) || GetTextLength(text) == 0)
						{
							RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
							keyBytes = new byte[32];
							FillRandom(provider, keyBytes);
							keyHolder = new KeyHolder();
							isModified = false;
						}
						else if (GetTextLength(text) == 32)
						{
							keyBytes = new byte[32];
							for (int index = 0; index < 32; index++)
								((byte[])keyBytes)[index] = (byte)((char[])GetChars(text))[index];
						}
						else if (GetTextLength(text) == 96)
						{
							keyBytes = new byte[32];
							for (int index = 0; index < 32; index++)
								((byte[])keyBytes)[index] = ParseByte(GetSubstring(text, index * 3, 3));
							isModified = true;
						}
						else
						{
							isModified = false;
							string[] parts = (string[])SplitText(text, new char[] { '|' });
							keyBytes = DecodeBytes(parts[0]);
							entryName = parts[1];
							keyHolder = new KeyHolder();
							ImportKey(GetKeyHolder(), entryName);
							if (GetTextLength(entryName) != GetTextLength(ExportKey(GetKeyHolder(), false)))
								entryName = ExportKey(GetKeyHolder(), true);
						}
					}
					catch
					{
						// A parse failure, such as text without '|' making parts[1] out of range,
						// falls back to a random key and imports the current entryName into a new
						// holder.
						RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
						keyBytes = new byte[32];
						FillRandom(provider, keyBytes);
						keyHolder = new KeyHolder();
						ImportKey(GetKeyHolder(), entryName);
						isModified = false;
					}
				}
				catch
				{
				}
			}

			/// <summary>
			/// Unlike the loaders, this method rethrows failures to the caller.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void SaveToFile(string path)
			{
				try
				{
					StreamWriter writer = new StreamWriter(path);
					try
					{
						// The encoded key and entryName are joined with a separator taken from the
						// string table.
						WriteText(writer, JoinParts(EncodeBytes(keyBytes), StringTables.Strings.Get(8714), entryName));
					}
					finally
					{
						if (writer != null)
							DisposeObject(writer);
					}
				}
				catch
				{
					throw;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				return (string)JoinParts(EncodeBytes(keyBytes), StringTables.Strings.Get(8720), entryName);
			}

			/// <summary>
			/// Joins the key with the holder's export made with false; if that throws, only the
			/// encoded key is returned.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public string ProtectToString()
			{
				try
				{
					return (string)JoinParts(EncodeBytes(keyBytes), StringTables.Strings.Get(8726), ExportKey(GetKeyHolder(), false));
				}
				catch
				{
					return (string)EncodeBytes(keyBytes);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] GetKeyBytes()
			{
				return (byte[])keyBytes;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetKeyBytes(byte[] value)
			{
				keyBytes = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool GetModified()
			{
				return isModified;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetModified(bool value)
			{
				isModified = value;
			}

			/// <summary>
			/// Returns a buffer the full length of the file, or an empty array if opening or
			/// reading fails.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			private static byte[] ReadFileBytes(object path)
			{
				try
				{
					byte[] buffer = null;
					FileStream stream = (FileStream)OpenFileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
					try
					{
						buffer = new byte[GetStreamLength(stream)];
						ReadStream(stream, buffer, 0, buffer.Length);
					}
					finally
					{
						CloseStream(stream);
					}
					return buffer;
				}
				catch
				{
					return new byte[0];
				}
			}

			/// <summary>
			/// Creates the holder on first use, so a provider whose constructor failed still yields
			/// an instance, unless KeyHolder's constructor throws, in which case null is returned.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public KeyHolder GetKeyHolder()
			{
				try
				{
					if (keyHolder == null)
						keyHolder = new KeyHolder();
				}
				catch
				{
				}
				return (KeyHolder)keyHolder;
			}
		}
	}
}
