/*
 * Nested types of AesCodec for reading sectioned key/value text: a serializable exception that
 * records a line and column taken from an InputSource, an entry record holding section, key, kind
 * and comment, and InputSource, a stateful reader over a TextReader. InputSource advances one item
 * per ReadValue through ReadNext. ReadEntry and ReadSection loop over ReadValue until a given
 * entry kind appears. The exception's static helpers take object arguments and cast them to
 * concrete types.
 */
namespace Checksums
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Text;

	internal sealed partial class AesCodec
	{
		internal sealed partial class ConfigException : SystemException
		{
			/// <summary>
			/// Deserialization constructor: the serialized data goes to the base constructor, and
			/// detail is set to an empty string.
			/// </summary>
			protected ConfigException(SerializationInfo info, StreamingContext context)
				: base(info, context)
			{
				detail = "";
			}

			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				base.GetObjectData(info, context);
				// Line and column are written only when a location is set, and both are read by
				// casting it to InputSource.
				if (location != null)
				{
					AddValue2(info, StringLookup.LiteralTable.GetString(11064), GetLineNumber(location));
					AddValue2(info, StringLookup.LiteralTable.GetString(11088), GetColumnNumber(location));
				}
			}

			/// <summary>
			/// Throws InvalidCastException if source is not an InputSource.
			/// </summary>
			internal static int GetColumnNumber(object source)
			{
				return ((AesCodec.InputSource)source).ColumnNumber;
			}

			internal static int GetLineNumber(object source)
			{
				return ((AesCodec.InputSource)source).LineNumber;
			}

			internal static object GetExceptionMessage(object exception)
			{
				return ((Exception)exception).Message;
			}

			internal static object GetInvariantCulture()
			{
				return CultureInfo.InvariantCulture;
			}

			/// <summary>
			/// format must be a string and args an object array, or the casts throw.
			/// </summary>
			internal static object FormatMessage(object provider, object format, object args)
			{
				return string.Format((IFormatProvider)provider, (string)format, (object[])args);
			}

			internal static void AddValue2(object info, object name, int value)
			{
				((SerializationInfo)info).AddValue((string)name, value);
			}
		}

		internal class ConfigEntry
		{
			private AesCodec.EntryKind kind = AesCodec.EntryKind.Empty;

			private string section = "";

			private string key = "";

			private string comment;

			public AesCodec.EntryKind Kind
			{
				get { return kind; }
				set { kind = value; }
			}

			public string Key2
			{
				get { return key; }
				set { key = value; }
			}

			public string Section
			{
				get { return section; }
			}

			public string Comment
			{
				get { return comment; }
				set { comment = value; }
			}

			/// <summary>
			/// Stores the arguments as given; Section has no setter, so the section is fixed from
			/// here on.
			/// </summary>
			protected internal ConfigEntry(string section, string key, AesCodec.EntryKind kind, string comment)
			{
				this.section = section;
				this.key = key;
				this.kind = kind;
				this.comment = comment;
			}
		}

		internal partial class InputSource : IDisposable
		{
			/// <summary>
			/// Line and column counts start at 1, not 0.
			/// </summary>
			private int lineNumber = 1;

			private int columnNumber = 1;

			private AesCodec.EntryKind currentKind = AesCodec.EntryKind.Empty;

			private TextReader source;

			private bool isDone;

			private StringBuilder keyBuilder = new StringBuilder();

			private StringBuilder valueBuilder = new StringBuilder();

			private StringBuilder commentBuilder = new StringBuilder();

			private AesCodec.ReadState state = AesCodec.ReadState.Initial;

			private bool hasComment;

			private bool disposed;

			private bool inValue;

			private bool endOfLine = true;

			private char[] separators = new char[] { ';' };

			private char[] keyValueSeparator = new char[] { '=' };

			public string KeyText
			{
				get { return keyBuilder.ToString(); }
			}

			public string ValueText
			{
				get { return valueBuilder.ToString(); }
			}

			public AesCodec.EntryKind CurrentKind
			{
				get { return currentKind; }
			}

			/// <summary>
			/// Returns null rather than an empty string when no comment was recorded, so a missing
			/// comment can be told apart from a blank one.
			/// </summary>
			public string CommentText
			{
				get
				{
					if (!hasComment)
					{
						return null;
					}
					return commentBuilder.ToString();
				}
			}

			public int LineNumber
			{
				get { return lineNumber; }
			}

			public int ColumnNumber
			{
				get { return columnNumber; }
			}

			public bool IsDone
			{
				get { return isDone; }
				set { isDone = value; }
			}

			public AesCodec.ReadState State
			{
				get { return state; }
			}

			public bool InValue
			{
				get { return inValue; }
				set { inValue = value; }
			}

			public bool EndOfLine
			{
				get { return endOfLine; }
				set { endOfLine = value; }
			}

			public InputSource(string filePath)
			{
				source = new StreamReader(filePath);
			}

			public InputSource(TextReader reader)
			{
				source = reader;
			}

			/// <summary>
			/// Once the state is EndOfFile or Closed, this returns false without reading; otherwise
			/// the state becomes Interactive before ReadNext runs.
			/// </summary>
			public bool ReadValue()
			{
				bool result = false;
				if (state != AesCodec.ReadState.EndOfFile && state != AesCodec.ReadState.Closed)
				{
					state = AesCodec.ReadState.Interactive;
					result = ReadNext();
				}
				return result;
			}

			/// <summary>
			/// Returns the last ReadValue result. For items Key, Key, Section it reads three times
			/// and stops with CurrentKind equal to Section.
			/// </summary>
			public bool ReadEntry()
			{
				bool result = false;
				while (true)
				{
					result = ReadValue();
					if (currentKind == AesCodec.EntryKind.Section || !result)
					{
						break;
					}
				}
				return result;
			}

			/// <summary>
			/// Stops at the next Key and returns true. Reaching a Section first returns false, so
			/// items Comment, Key give true, and Comment, Section give false.
			/// </summary>
			public bool ReadSection()
			{
				bool result = false;
				while (true)
				{
					result = ReadValue();
					if (currentKind == AesCodec.EntryKind.Section)
					{
						result = false;
						break;
					}
					if (currentKind == AesCodec.EntryKind.Key || !result)
					{
						break;
					}
				}
				return result;
			}

			public void CloseSource()
			{
				// Reset runs before the state becomes Closed, and the Closed state makes later
				// ReadValue calls return false.
				Reset();
				state = AesCodec.ReadState.Closed;
				if (source != null)
				{
					CloseReader(source);
				}
			}

			public void Dispose()
			{
				InvokeDispose(this, true);
			}

			public char[] IgnoredChars()
			{
				return new char[0];
			}

			public void SetIgnoredChars(char[] chars)
			{
			}

			public char[] KeyValueSeparator()
			{
				// Allocates a new array of the same length and passes both arrays to CopyArray.
				char[] result = new char[keyValueSeparator.Length];
				CopyArray(keyValueSeparator, 0, result, 0, keyValueSeparator.Length);
				return result;
			}

			public void SetKeyValueSeparator(char[] separator)
			{
				// An empty array is rejected. Otherwise the caller's own array is stored, so later
				// changes to it are seen by this reader.
				if (separator.Length < 1)
				{
					throw new ArgumentException(StringLookup.LiteralTable.GetString(11116));
				}
				keyValueSeparator = separator;
			}

			protected virtual void Dispose(bool disposing)
			{
				// The disposed flag makes a second call do nothing, so CloseReader runs at most
				// once through this method.
				if (!disposed)
				{
					CloseReader(source);
					disposed = true;
					if (disposing)
					{
						SuppressFinalization(this);
					}
				}
			}
		}
	}
}
