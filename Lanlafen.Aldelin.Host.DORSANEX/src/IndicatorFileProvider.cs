/*
 * Persists time-stamped indicator values to binary hour files laid out as
 * root/indicatorId/yyyyMMdd/HH.dat, with both date and hour in UTC, and reads them back as ranges
 * or as the nearest value before or after a point. AddValue, under a lock, keeps one
 * IndicatorStreamInfo open and replaces it when a value falls in another local hour or the folder
 * setting changes. Each file starts with one type byte. Records follow, each a 4-byte local
 * time-of-day offset in milliseconds, whose bit 28 marks a null value, then the value bytes.
 * GetValues walks the hour files from start to end and seeds the range with the last earlier value
 * found by the folder searches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DORSANEX.Core.Settings.Model;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class IndicatorFileProvider : IIndicatorProvider
	{
		/// <summary>
		/// Flag bit in a record's offset word that marks a null value. Its value is 268,435,456,
		/// above the largest offset a day can give (86,399,999 ms, below 2^27), so it never
		/// collides with a time; readers mask it off before using the offset.
		/// </summary>
		private const int ObjectIsNullBit = 1 << 28;
		private readonly IndicatorSimpleModel indicator;
		private readonly IStringSetting indicatorLogFolder;
		private readonly IDisposable logFolderSubscription;
		private bool isDisposed;
		/// <summary>
		/// Writer for the hour last written. It is null before the first write, after a folder
		/// change, or when Create declined to make one; AddValue replaces it.
		/// </summary>
		private IndicatorStreamInfo streamInfo;
		/// <summary>
		/// Serialises AddValue and Dispose so the current writer is not swapped or closed in the
		/// middle of a write.
		/// </summary>
		private readonly object locker = new object();

		public IndicatorFileProvider(IndicatorSimpleModel indicator, IStringSetting indicatorLogFolder)
		{
			this.indicator = indicator;
			this.indicatorLogFolder = indicatorLogFolder;
			// A change of the log folder disposes the open writer and clears it, so the next
			// AddValue opens a file under the new folder.
			this.logFolderSubscription = indicatorLogFolder.AsObservable().Subscribe(_ =>
			{
				this.streamInfo?.Dispose();
				this.streamInfo = null;
			});
		}

		/// <summary>
		/// A local 03:15 at offset +05:00 is 22:15 UTC on the previous day, so it lands in that
		/// day's folder as "22.dat". The zero-padded fixed widths let the ordinal name comparisons
		/// below sort folders and files chronologically.
		/// </summary>
		public static string GetFolderName(DateTimeOffset timestamp) => timestamp.UtcDateTime.ToString("yyyyMMdd");
		public static string GetFileName(DateTimeOffset timestamp) => timestamp.UtcDateTime.ToString("HH") + ".dat";

		public IndicatorSimpleModel Indicator => indicator;

		/// <summary>
		/// Appends one value to its hour file. A new writer is made when none is open or the open
		/// one reports that the value belongs to another local hour.
		/// </summary>
		public void AddValue(IndicatorValue value)
		{


			lock (locker)
			{
				var watch = new Stopwatch();
				watch.Start();

				var rootFolder = GetRootFolder();
				// The timestamp is made local because records store the local time of day and
				// writers group values by local hour.
				value.TimeStamp = value.TimeStamp.ToLocalTime();
				if (!isDisposed)
				{
					// WriteValue returns false only for a different hour. The old writer is then
					// closed, and Create opens or creates the new hour's file and writes this
					// value itself, so the value is not written twice. Create can return null for
					// a null value of unknown type, which leaves no writer until the next call.
					if (this.streamInfo == null || !this.streamInfo.WriteValue(value))
					{
						this.streamInfo?.Dispose();
						this.streamInfo = IndicatorStreamInfo.Create(value, indicator, rootFolder);
					}
				}

				watch.Stop();
				// RawValue is overwritten, so this counter shows only the latest write's duration,
				// in ticks.
				FileIndicatorPerformanceCounters.WriteTime.RawValue = watch.Elapsed.Ticks;
			}
		}

		public void Dispose()
		{
			lock (locker)
			{
				this.logFolderSubscription?.Dispose();
				this.streamInfo?.Dispose();
				this.isDisposed = true;
			}
		}

		/// <summary>
		/// The flag is ignored; both overloads perform the same full dispose.
		/// </summary>
		public void Dispose(bool weak) => Dispose();

		/// <summary>
		/// The setting is read on every call, so reads and new writers follow changes to it.
		/// </summary>
		public string GetRootFolder() => indicatorLogFolder.Value;

		/// <summary>
		/// Returns a first point at startDate carrying the value in effect then, followed by each
		/// stored record after startDate up to endDate. Unbounded or empty ranges give an empty
		/// list.
		/// </summary>
		public List<IndicatorValue> GetValues(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken = new CancellationToken())
		{
			var result = new List<IndicatorValue>();
			if (startDate == DateTimeOffset.MinValue || endDate == DateTimeOffset.MaxValue)
				return result;
			if (startDate >= endDate)
				return result;

			// Starts one hour early because the loop adds an hour before first use, so the first
			// file read is the one for startDate's own hour.
			var timeStamp = startDate.AddHours(-1);
			object value = null;
			IndicatorValueType indicatorValueType = IndicatorValueType.Unknown;
			// Repeats until the stepped time is in the same local hour as endDate or has reached
			// it.
			do
			{
				timeStamp = timeStamp.AddHours(1);
				var fPath = Path.Combine(GetRootFolder(), indicator.Id.ToString(), GetFolderName(timeStamp), GetFileName(timeStamp));
				if (System.IO.File.Exists(fPath))
				{
					// Record offsets are local times of day, so they count from the local midnight.
					var eventDate = timeStamp.ToLocalTime().Date;
					using (var stream = System.IO.File.Open(fPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						// The type byte decides how every following record is decoded. It is kept
						// outside the loop so a later missing hour can pass it to GetPrevValue.
						indicatorValueType = (IndicatorValueType)stream.ReadByte();
						FileIndicatorPerformanceCounters.ReadByteCount.IncrementBy(1);
						FileIndicatorPerformanceCounters.ReadBytePerSecond.IncrementBy(1);
						var readTime = new Stopwatch();
						readTime.Start();
						while (true)
						{
							// Only the first record read while the result is empty goes through
							// the seeding branch; later records are filtered by time alone.
							if (!ReadIndicatorRecord(stream, indicatorValueType, eventDate, out var valueTimeStamp, out value))
								break;
							if (result.Count == 0)
							{
								bool isStartPointFound = false;
								object prevValue = value;
								// When startDate precedes this file's first record, the value in
								// effect at startDate lies in an earlier file. The folder search
								// supplies it, and this first record becomes the first real point.
								if (startDate < valueTimeStamp)
								{
									//find last value before start time
									prevValue = GetPrevValue(startDate, indicatorValueType);
									isStartPointFound = true;
								}
								else
								{
									// Scans forward, keeping the last value at or before
									// startDate. Example: with records at 10:00, 10:20 and 10:40
									// and startDate 10:30, the seed is the 10:20 value and 10:40
									// is the first point. If the file runs out first, only the
									// seed is added.
									while (ReadIndicatorRecord(stream, indicatorValueType, eventDate, out valueTimeStamp, out value))
									{
										if (startDate >= valueTimeStamp)
										{
											prevValue = value;
										}
										else
										{
											isStartPointFound = true;
											break;
										}
									}
								}

								// A null seed, from no earlier data or a null-flagged record, adds
								// no point at startDate.
								if (prevValue != null)
									result.Add(new IndicatorValue(startDate, prevValue, indicatorValueType));

								if (isStartPointFound)
								{
									if (valueTimeStamp > endDate)
										break;
									result.Add(new IndicatorValue(valueTimeStamp, value, indicatorValueType));
								}
							}
							else if (startDate <= valueTimeStamp)
							{
								// Records at or before startDate were already folded into the
								// seed; the first record past endDate ends this file.
								if (valueTimeStamp > endDate)
									break;
								result.Add(new IndicatorValue(valueTimeStamp, value, indicatorValueType));
							}
							readTime.Stop();
							FileIndicatorPerformanceCounters.ReadTime.RawValue = readTime.Elapsed.Ticks;
							readTime.Start();
						}

						readTime.Stop();
					}
				}
				else if (value == null)
				{
					// A missing hour with no value yet makes the code search earlier files for a
					// fallback. The type can still be Unknown here and is only copied into the
					// result.
					value = GetPrevValue(startDate, indicatorValueType);
				}
			} while (!IsSameHour(timeStamp, endDate) && timeStamp < endDate);

			// When no record fell in range, the fallback found for a missing hour becomes the
			// single point at startDate.
			if (result.Count == 0 && value != null)
			{
				result.Add(new IndicatorValue(startDate, value, indicatorValueType));
			}

			return result;
		}

		/// <summary>
		/// When the offset read fails, the value is not read at all. When the offset carries the
		/// null bit, the value bytes are still consumed, which keeps the stream on record
		/// boundaries, but null is returned.
		/// </summary>
		private bool ReadIndicatorRecord(FileStream stream, IndicatorValueType indicatorValueType, DateTimeOffset dateOffset, out DateTimeOffset timeStamp, out object value)
		{
			value = null;
			var result = ReadTimeStamp(stream, dateOffset, out timeStamp, out var isValueNull) && ReadValue(stream, indicatorValueType, out value);
			if (isValueNull)
				value = null;
			return result;
		}

		/// <summary>
		/// A short read of the 4 offset bytes counts as end of file and yields MinValue. Otherwise
		/// the masked offset is added to dateOffset as milliseconds, so 49,530,250 gives
		/// 13:45:30.250 on that day.
		/// </summary>
		private bool ReadTimeStamp(FileStream stream, DateTimeOffset dateOffset, out DateTimeOffset timeStamp, out bool isValueNull)
		{
			var offsets = GetOffsetSize();
			var readTimeBuffer = new byte[offsets];
			var eof = stream.Read(readTimeBuffer, 0, offsets) != offsets;
			var value = BitConverter.ToInt32(readTimeBuffer, 0);
			var isNullFlag = value & ObjectIsNullBit;
			var normalizedValue = value & ~ObjectIsNullBit;
			timeStamp = eof ? DateTimeOffset.MinValue : dateOffset.AddMilliseconds(normalizedValue);
			isValueNull = isNullFlag != 0;
			return !eof;
		}

		private static bool ReadValue(Stream stream, IndicatorValueType indicatorValueType, out object value)
		{
			value = null;
			var eof = false;
			// Fixed types need no read to learn their size; for strings, the 2-byte length prefix
			// is read here.
			var valueSize = GetReadValueSize(indicatorValueType, stream, ref eof);
			if (!eof)
			{
				var readValueBuffer = new byte[valueSize];
				// A short read still decodes the zero-padded buffer but makes the method return
				// false, and callers then drop the record.
				eof = stream.Read(readValueBuffer, 0, valueSize) != valueSize;
				ReadCounter(valueSize);
				
				switch (indicatorValueType)
				{
					case IndicatorValueType.Char:
						value = BitConverter.ToChar(readValueBuffer, 0);
						break;
					case IndicatorValueType.Short:
						value = BitConverter.ToInt16(readValueBuffer, 0);
						break;
					case IndicatorValueType.Int:
						value = BitConverter.ToInt32(readValueBuffer, 0);
						break;
					case IndicatorValueType.Float:
						value = BitConverter.ToSingle(readValueBuffer, 0);
						break;
					case IndicatorValueType.Long:
						value = BitConverter.ToInt64(readValueBuffer, 0);
						break;
					case IndicatorValueType.Double:
						value = BitConverter.ToDouble(readValueBuffer, 0);
						break;
					case IndicatorValueType.String:
						value = Encoding.UTF8.GetString(readValueBuffer);
						break;
					case IndicatorValueType.Bool:
						value = BitConverter.ToBoolean(readValueBuffer, 0);
						break;
					case IndicatorValueType.UShort:
						value = BitConverter.ToUInt16(readValueBuffer, 0);
						break;
					case IndicatorValueType.UInt:
						value = BitConverter.ToUInt32(readValueBuffer, 0);
						break;
					case IndicatorValueType.ULong:
						value = BitConverter.ToUInt64(readValueBuffer, 0);
						break;
					case IndicatorValueType.Byte:
						value = readValueBuffer[0];
						break;
					default:
						throw new NotSupportedException();
				}
			}

			return !eof;
		}

		/// <summary>
		/// Passes GetValueSize a callback that reads the string length prefix and reports a short
		/// read through eof. For fixed types the callback never runs and eof stays false.
		/// </summary>
		private static int GetReadValueSize(IndicatorValueType indicatorValueType, Stream stream, ref bool eof)
		{
			var innerEof = false;
			var result = GetValueSize(indicatorValueType, () =>
			{
				var readValueBuffer = new byte[sizeof(short)];
				innerEof = stream.Read(readValueBuffer, 0, sizeof(short)) != sizeof(short);
				FileIndicatorPerformanceCounters.ReadByteCount.IncrementBy(readValueBuffer.Length);
				var length = BitConverter.ToInt16(readValueBuffer, 0);
				readValueBuffer = null;
				return length;
			});
			eof = innerEof;
			return result;
		}

		/// <summary>
		/// Gives the byte size of each value type, for example 2 for Char and 1 for Bool. The
		/// String size comes from the callback, which readers and writers supply differently.
		/// </summary>
		private static int GetValueSize(IndicatorValueType indicatorValueType, Func<int> stringValueSizeExtractor)
		{
			switch (indicatorValueType)
			{
				case IndicatorValueType.Int:
					return sizeof(int);
				case IndicatorValueType.Double:
					return sizeof(double);
				case IndicatorValueType.Float:
					return sizeof(float);
				case IndicatorValueType.Char:
					return sizeof(char);
				case IndicatorValueType.Long:
					return sizeof(long);
				case IndicatorValueType.String:
					return stringValueSizeExtractor();
				case IndicatorValueType.Bool:
					return sizeof(bool);
				case IndicatorValueType.Short:
					return sizeof(short);
				case IndicatorValueType.Byte:
					return sizeof(byte);
				case IndicatorValueType.UShort:
					return sizeof(ushort);
				case IndicatorValueType.UInt:
					return sizeof(uint);
				case IndicatorValueType.ULong:
					return sizeof(ulong);
				default:
					throw new NotSupportedException();
			}
		}

		private static int GetOffsetSize() => sizeof(int);

		/// <summary>
		/// Sizes a whole record: a 4-byte offset plus the value, where a string counts its 2-byte
		/// prefix and UTF-8 bytes. "abc" therefore takes 4 + 2 + 3 = 9 bytes and an Int takes 8.
		/// </summary>
		private static int GetBufferSize(IndicatorValueType indicatorValueType, object value)
		{
			var offsetSize = GetOffsetSize();
			var valueSize = GetValueSize(indicatorValueType, () => 2 + Encoding.UTF8.GetByteCount((value as string ?? string.Empty).ToCharArray()));
			var buffSize = offsetSize + valueSize;
			return buffSize;
		}

		/// <summary>
		/// Uses the folder search, so the result's timestamp is the file's last write time and its
		/// type is Unknown; the file for timePoint's own hour is excluded.
		/// </summary>
		public IndicatorValue GetLastValue(DateTimeOffset timePoint, CancellationToken cancellationToken = new CancellationToken())
		{
			return GetPrevIndicatorValue(timePoint, IndicatorValueType.Unknown);
		}

		public IndicatorValue GetLastValue(CancellationToken cancellationToken = new CancellationToken())
		{
			// The hour is shifted ahead so the current hour's file counts as earlier: at 14:20 UTC
			// the search name is "15.dat", and "14.dat" qualifies.
			return GetLastValue(DateTimeOffset.Now.AddHours(1), cancellationToken);
		}

		public IndicatorValue GetFirstValue(DateTimeOffset timePoint, CancellationToken cancellationToken = new CancellationToken())
		{
			return GetNextIndicatorValue(timePoint);
		}

		private IndicatorValue GetFirstValFromFile(FileInfo fInfo)
		{
			// The folder name supplies the UTC date and the first two characters of the file name
			// supply the hour; a name in any other form throws.
			var folderName = fInfo.Directory?.Name;
			if (folderName == null)
				return null;

			IndicatorValue result = null;
			// The folder name is the yyyyMMdd UTC date and the file name the UTC hour. Record offsets
			// are local times of day, so they are added to the local midnight of that hour.
			var date = new DateTime(int.Parse(folderName.Substring(0, 4)), int.Parse(folderName.Substring(4, 2)), int.Parse(folderName.Substring(6, 2)), int.Parse(fInfo.Name.Substring(0, 2)), 0, 0, DateTimeKind.Utc).ToLocalTime().Date;
			var watch = new Stopwatch();
			watch.Start();
			using (var stream = fInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				var indicatorValueType = (IndicatorValueType)stream.ReadByte();
				FileIndicatorPerformanceCounters.ReadByteCount.IncrementBy(1);
				FileIndicatorPerformanceCounters.ReadBytePerSecond.IncrementBy(1);
				// Only the first record is read; a file with nothing past its type byte yields
				// null.
				if (ReadIndicatorRecord(stream, indicatorValueType, date, out var valueTimeStamp, out var value))
				{
					result = new IndicatorValue(valueTimeStamp, value, indicatorValueType);
				}
				else
				{
					result = null;
				}
				watch.Stop();
				FileIndicatorPerformanceCounters.ReadTime.RawValue = watch.Elapsed.Ticks;
			}
			return result;
		}

		/// <summary>
		/// Returns the value of the file's last complete record, or null when there is none or that
		/// record is null-flagged.
		/// </summary>
		private object GetLastValFromFile(FileInfo fInfo)
		{
			object result = null;
			var watch = new Stopwatch();
			watch.Start();
			using (var stream = fInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				var indicatorValueType = (IndicatorValueType)stream.ReadByte();
				FileIndicatorPerformanceCounters.ReadByteCount.IncrementBy(1);
				FileIndicatorPerformanceCounters.ReadBytePerSecond.IncrementBy(1);
				var eof = false;

				switch (indicatorValueType)
				{
					case IndicatorValueType.Int:
					case IndicatorValueType.Long:
					case IndicatorValueType.Float:
					case IndicatorValueType.Double:
					case IndicatorValueType.Char:
					case IndicatorValueType.Bool:
					case IndicatorValueType.Short:
					case IndicatorValueType.Byte:
					case IndicatorValueType.UShort:
					case IndicatorValueType.UInt:
					case IndicatorValueType.ULong:
						//calculate position
						var recSize = GetOffsetSize() + GetReadValueSize(indicatorValueType, stream, ref eof);
						if ((fInfo.Length - 1) % recSize == 0 && fInfo.Length >= recSize)
						{
							stream.Seek(fInfo.Length - recSize, SeekOrigin.Begin);
						}
						result = ReadLastValue(stream, indicatorValueType, ref eof);
						break;
					// String records vary in length, so the file is always scanned from the start.
					case IndicatorValueType.String:
						result = ReadLastValue(stream, indicatorValueType, ref eof);
						break;
					default:
						throw new NotSupportedException(indicatorValueType.GetName());
				}

				watch.Stop();
				FileIndicatorPerformanceCounters.ReadTime.RawValue = watch.Elapsed.Ticks;
			}

			return result;
		}

		private object ReadLastValue(FileStream stream, IndicatorValueType indicatorValueType, ref bool eof)
		{
			object value = null;
			// Timestamps are discarded, so any base date works; only the last decoded value is
			// kept.
			var date = DateTime.Today;
			while (ReadIndicatorRecord(stream, indicatorValueType, date, out _, out var curValue))
			{
				value = curValue;
			}

			return value;
		}

		private object GetPrevValue(DateTimeOffset datetime, IndicatorValueType indicatorValueType) => GetPrevIndicatorValue(datetime, indicatorValueType)?.Value;
		/// <summary>
		/// Finds the latest hour file before datetime's UTC hour, first in the same date folder and
		/// then in the single latest earlier date folder. An earlier folder with no .dat files ends
		/// the search with null. The result carries the file's last write time and the passed type,
		/// not a record's own timestamp.
		/// </summary>
		private IndicatorValue GetPrevIndicatorValue(DateTimeOffset datetime, IndicatorValueType indicatorValueType)
		{
			var rootFolder = Path.Combine(GetRootFolder(), indicator.Id.ToString());
			var dateName = GetFolderName(datetime);
			var hhName = GetFileName(datetime);

			var curDateFolder = new DirectoryInfo(Path.Combine(rootFolder, dateName));
			var file = curDateFolder.Exists ? curDateFolder.GetFiles()
									.Where(f => f.Extension == ".dat" && string.Compare(f.Name, hhName, StringComparison.Ordinal) < 0)
									.OrderByDescending(f=>f.Name).FirstOrDefault()
									: null; //поиск только в рамках дня

			if (file != null)
			{
				return new IndicatorValue(file.LastWriteTime, GetLastValFromFile(file), indicatorValueType);
			}

			var indicatorRootFolder = new DirectoryInfo(rootFolder);
			if (indicatorRootFolder.Exists)
			{
				//we're looking for a folder with a name that is less than dateName
				var prevDateFolder = indicatorRootFolder.GetDirectories().Where(f => string.Compare(f.Name, dateName, StringComparison.Ordinal) < 0).OrderByDescending(f=>f.Name).FirstOrDefault();
				if (prevDateFolder != null)
				{
					file = prevDateFolder.GetFiles().Where(f => f.Extension == ".dat").OrderByDescending(f => f.Name).FirstOrDefault();
					if (file != null)
					{
						return new IndicatorValue(file.LastWriteTime, GetLastValFromFile(file), indicatorValueType);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Finds the earliest file at or after datetime's UTC hour in the same date folder, or else
		/// the earliest file of the earliest later date folder, and returns its first record.
		/// </summary>
		private IndicatorValue GetNextIndicatorValue(DateTimeOffset datetime)
		{
			var rootFolder = Path.Combine(GetRootFolder(), indicator.Id.ToString());
			var dateName = GetFolderName(datetime);
			var hhName = GetFileName(datetime);

			var curDateFolder = new DirectoryInfo(Path.Combine(rootFolder, dateName));
			var file = curDateFolder.Exists ? curDateFolder.GetFiles()
				.Where(f => f.Extension == ".dat" && !(string.Compare(f.Name, hhName, StringComparison.Ordinal) < 0))
				.OrderBy(f => f.Name).FirstOrDefault()
				: null; //ищем файл за день со временем не ранее datetime

			if (file == null)
			{
				var indicatorRootFolder = new DirectoryInfo(rootFolder);
				//we're looking for a folder with a name that is greater than dateName				
				var prevDateFolder = indicatorRootFolder.Exists ? indicatorRootFolder.GetDirectories()
					.Where(f => string.Compare(f.Name, dateName, StringComparison.Ordinal) > 0).OrderBy(f => f.Name).FirstOrDefault()
					: null;
				if (prevDateFolder != null)
				{
					file = prevDateFolder.GetFiles().Where(f => f.Extension == ".dat").OrderBy(f => f.Name).FirstOrDefault();					
				}
			}
			if (file == null)
				return null;
			
			return GetFirstValFromFile(file);
		}

		/// <summary>
		/// Compares in local time: two instants match when they fall in the same clock hour of the
		/// same local day.
		/// </summary>
		private static bool IsSameHour(DateTimeOffset d1, DateTimeOffset d2)
		{
			d1 = d1.ToLocalTime();
			d2 = d2.ToLocalTime();
			return d1.Year == d2.Year && d1.DayOfYear == d2.DayOfYear && d1.Hour == d2.Hour;
		}

		/// <summary>
		/// Counts one decoded record and its value bytes; the offset bytes are not included.
		/// </summary>
		private static void ReadCounter(int size)
		{
			FileIndicatorPerformanceCounters.ReadRecordCount.Increment();
			FileIndicatorPerformanceCounters.ReadRecordPerSecond.Increment();
			FileIndicatorPerformanceCounters.ReadByteCount.IncrementBy(size);
			FileIndicatorPerformanceCounters.ReadBytePerSecond.IncrementBy(size);
		}

		/// <summary>
		/// Counts one written record with its full buffer size, offset included.
		/// </summary>
		private static void WriteCounter(int size)
		{
			FileIndicatorPerformanceCounters.WriteRecordCount.Increment();
			FileIndicatorPerformanceCounters.WriteRecordPerSecond.Increment();
			FileIndicatorPerformanceCounters.WriteByteCount.IncrementBy(size);
			FileIndicatorPerformanceCounters.WriteBytePerSecond.IncrementBy(size);
		}

		/// <summary>
		/// Keeps one hour file open for appending and flushes it on a timer. Locking the instance
		/// keeps the stream from being used by writes, the flush callback and Dispose at the same
		/// time.
		/// </summary>
		private class IndicatorStreamInfo : IDisposable
		{
			/// <summary>
			/// Start of the local hour this writer accepts, which WriteValue compares against.
			/// </summary>
			private readonly DateTimeOffset date;
			private readonly IndicatorValueType indicatorValueType;
			private readonly FileStream stream;
			private Timer FlushTimer;
			private bool isDisposed;


			/// <summary>
			/// Stops any pending flush before the final flush and close. The flag stops a timer
			/// callback that is already waiting on the lock from touching the closed stream.
			/// </summary>
			public void Dispose()
			{
				lock (this)
				{
					FlushTimer?.Dispose();
					FlushTimer = null;
					this.stream.Flush();
					this.stream.Dispose();
					this.isDisposed = true;
				}
			}

			/// <summary>
			/// A value from this hour is appended and yields true, even when it could not be
			/// encoded.
			/// </summary>
			public bool WriteValue(IndicatorValue value)
			{
				if (!IsSameHour(date, value.TimeStamp))
					return false;

				if (indicatorValueType != IndicatorValueType.Unknown)
					WriteEventInternal(value.TimeStamp, value.Value);
				
				return true;
			}


			/// <summary>
			/// Builds one record. A null value gets its type's default bytes plus the null flag, so
			/// fixed-size records keep their length. Null is returned, and the record skipped, for
			/// unsupported types or when unboxing fails; for example, a boxed long given to an Int
			/// file throws InvalidCastException here.
			/// </summary>
			private static byte[] GetWriteBuffer(DateTimeOffset dt, IndicatorValueType indicatorValueType, object value)
			{
				var offsetSize = GetOffsetSize();
				var buffSize = GetBufferSize(indicatorValueType, value);
				var buff = new byte[buffSize];
				var isNullFlag = value == null ? ObjectIsNullBit : 0;
				// Example: 13:45:30.250 local time gives 49,530,250 milliseconds, and the null
				// flag is ORed in above that range.
				Buffer.BlockCopy(BitConverter.GetBytes((int)dt.TimeOfDay.TotalMilliseconds | isNullFlag), 0, buff, 0, offsetSize);
				try
				{

					switch (indicatorValueType)
					{
						case IndicatorValueType.Int:
							if (value == null)
								value = default(int);

							Buffer.BlockCopy(BitConverter.GetBytes((int)value), 0, buff, offsetSize, sizeof(int));
							break;
						case IndicatorValueType.Long:
							if (value == null)
								value = default(long);
							Buffer.BlockCopy(BitConverter.GetBytes((long)value), 0, buff, offsetSize, sizeof(long));
							break;
						case IndicatorValueType.Float:
							if (value == null)
								value = default(float);
							Buffer.BlockCopy(BitConverter.GetBytes((float)value), 0, buff, offsetSize, sizeof(float));
							break;
						case IndicatorValueType.Double:
							if (value == null)
								value = default(double);
							Buffer.BlockCopy(BitConverter.GetBytes((double)value), 0, buff, offsetSize, sizeof(double));
							break;
						case IndicatorValueType.Char:
							if (value == null)
								value = '\0';
							Buffer.BlockCopy(BitConverter.GetBytes((char)value), 0, buff, offsetSize, sizeof(char));
							break;
						case IndicatorValueType.String:
							var str = value?.ToString() ?? string.Empty;
							var stringBytes = Encoding.UTF8.GetBytes(str.ToCharArray());
							// The length is written as a short, matching the 2 bytes counted by
							// GetBufferSize.
							Buffer.BlockCopy(BitConverter.GetBytes((short)stringBytes.Length), 0, buff, offsetSize, sizeof(short));
							Buffer.BlockCopy(stringBytes, 0, buff, offsetSize + sizeof(short), stringBytes.Length);
							break;
						case IndicatorValueType.Bool:
							if (value == null)
								value = default(bool);
							Buffer.BlockCopy(BitConverter.GetBytes((bool)value), 0, buff, offsetSize, sizeof(bool));
							break;
						case IndicatorValueType.Short:
							if (value == null)
								value = default(short);
							Buffer.BlockCopy(BitConverter.GetBytes((short)value), 0, buff, offsetSize, sizeof(short));
							break;
						case IndicatorValueType.Byte:
							if (value == null)
								value = default(byte);
							buff[offsetSize] = (byte)value;
							break;
						case IndicatorValueType.UShort:
							if (value == null)
								value = default(ushort);							
							Buffer.BlockCopy(BitConverter.GetBytes((ushort)value), 0, buff, offsetSize, sizeof(ushort));
							break;
						case IndicatorValueType.UInt:
							if (value == null)
								value = default(uint);
							Buffer.BlockCopy(BitConverter.GetBytes((uint)value), 0, buff, offsetSize, sizeof(uint));
							break;
						case IndicatorValueType.ULong:
							if (value == null)
								value = default(ulong);
							Buffer.BlockCopy(BitConverter.GetBytes((ulong)value), 0, buff, offsetSize, sizeof(ulong));
							break;						
						default:
							return null;
					}
				}
				catch (Exception )
				{
					return null;
				}
				return buff;
			}

			/// <summary>
			/// Arms a one-shot 5-second flush when none is pending. The callback flushes and clears
			/// the timer, so the next write arms a new one, and data reaches the file about 5
			/// seconds after the first unflushed write.
			/// </summary>
			private void WriteEventInternal(DateTimeOffset dt, object value)
			{
				var buff = GetWriteBuffer(dt, this.indicatorValueType, value);
				if (buff != null)
				{
					lock (this)
					{
						this.stream.Write(buff, 0, buff.Length);
						WriteCounter(buff.Length);
						if (this.FlushTimer == null)
						{
							this.FlushTimer = new Timer(state =>
							{
								lock (this)
								{
									if (!isDisposed)
									{
										this.stream.Flush();
										this.FlushTimer?.Dispose();
										this.FlushTimer = null;
									}
								}
							}, null, 5000, Timeout.Infinite);
						}

					}
				}
			}

			/// <summary>
			/// A new file gets its type byte and first record through a short-lived stream. For an
			/// existing file, the record goes through WriteEventInternal, which also arms the flush
			/// timer.
			/// </summary>
			private IndicatorStreamInfo(string fPath, IndicatorValueType indicatorValueType, object value, DateTimeOffset eventDate)
			{
				// Create passes Unknown only when a non-null value's type cannot be found, so that
				// AddValue call ends in this exception.
				if (indicatorValueType == IndicatorValueType.Unknown)
				{
					throw new NotSupportedException($"Unsupported type {value?.GetType()}");
				}

				this.indicatorValueType = indicatorValueType;
				this.date = eventDate.Date.AddHours(eventDate.Hour);
				var existsFile = System.IO.File.Exists(fPath);

				if (!existsFile)
				{
					using (var curStream = System.IO.File.Create(fPath))
					{
						FileIndicatorPerformanceCounters.WriteByteCount.IncrementBy(1);
						FileIndicatorPerformanceCounters.WriteBytePerSecond.IncrementBy(1);
						curStream.WriteByte((byte)indicatorValueType);
						
						var buff = GetWriteBuffer(eventDate, indicatorValueType, value);
						if (buff != null)
						{
							curStream.Write(buff, 0, buff.Length);
							WriteCounter(buff.Length);
						}
					}
				}

				// FileShare.Read lets readers, which open with FileShare.ReadWrite, read the file
				// while this writer holds it.
				stream = System.IO.File.Open(fPath, FileMode.Append, FileAccess.Write, FileShare.Read);

				if (existsFile)
				{
					WriteEventInternal(eventDate, value);					
				}
			}

			/// <summary>
			/// Prefers the value's own type. For a null or unrecognised value, the type byte is
			/// taken from the target file, else from the newest .dat in its folder, else from the
			/// newest .dat in the sibling date folders scanned newest name first. Unknown is
			/// returned when none exists.
			/// </summary>
			private static IndicatorValueType IdentifyIndicatorType(string fPath, object value)
			{
				var type = IndicatorHelper.GetIndicatorValueType(value?.GetType());
				if (type != IndicatorValueType.Unknown)
					return type;

				if (!System.IO.File.Exists(fPath))
				{
					var rootPath = Path.GetDirectoryName(fPath);
					if (string.IsNullOrEmpty(rootPath))
					{
						return IndicatorValueType.Unknown;
					}
					fPath = Directory.GetFiles(rootPath,"*.dat")
						.OrderByDescending(fileName=>fileName)
						.FirstOrDefault();
					if (string.IsNullOrEmpty(fPath))
					{
						fPath = Directory.GetParent(rootPath)?.GetDirectories()
							.OrderByDescending(dir => dir.Name)
							.SelectMany(dir => dir.GetFiles("*.dat").OrderByDescending(file => file.Name))
							.FirstOrDefault()?.FullName;

						if (fPath == null)
						{
							return IndicatorValueType.Unknown;
						}
					}
				}

				using (var curStream = System.IO.File.Open(fPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					return (IndicatorValueType)curStream.ReadByte();
				}

			}

			internal static IndicatorStreamInfo Create(IndicatorValue indicatorValue, IndicatorSimpleModel indicator, string rootFolder)
			{
				return Create(rootFolder, indicator.Id, indicatorValue.TimeStamp, indicatorValue.Value);
			}

			/// <summary>
			/// Creates the root, indicator and UTC date folders when they are missing. A non-null
			/// value of Unknown type still reaches the constructor, which throws.
			/// </summary>
			private static IndicatorStreamInfo Create(string rootFolder, long indicatorId, DateTimeOffset timeStamp, object value)
			{
				var dInfo = new DirectoryInfo(rootFolder);
				if (!dInfo.Exists)
				{
					dInfo.Create();
				}

				var rootCatalogPath = Path.Combine(dInfo.FullName, indicatorId.ToString());
				dInfo = new DirectoryInfo(rootCatalogPath);
				if (!dInfo.Exists)
				{
					dInfo.Create();
				}

				var curCatalogPath = Path.Combine(rootCatalogPath, GetFolderName(timeStamp));
				dInfo = new DirectoryInfo(curCatalogPath);
				if (!dInfo.Exists)
				{
					dInfo.Create();
				}

				var fPath = Path.Combine(curCatalogPath, GetFileName(timeStamp));
				var type = IdentifyIndicatorType(fPath, value);

				//create empty file but should not ignore object with null value 
				return (type != IndicatorValueType.Unknown || value!=null) ? new IndicatorStreamInfo(fPath, type, value, timeStamp): null;
			}
		}
	}
}
