/*
 * Defines the pieces of a reader for key/value configuration text: an exception that can carry a
 * reader as its source, a plain entry record, and the reader itself. ConfigReader wraps a
 * TextReader and is driven through ReadEntry or its two looping variants. It keeps the current
 * key, value and comment in builders that are reused across entries and emptied by FlushEntry.
 * When a ConfigException holds a reader as its source, serialization asks that reader for its line
 * and column through static helpers that take object arguments and cast them. A reader is read
 * until it reports false, then closed with Close2 or Dispose.
 */
namespace Licensing
{
	internal sealed partial class LicenseLoader
	{
		internal sealed partial class ConfigException : System.SystemException
		{
			/// <summary>
			/// With no message, the details come from a fixed resource string rather than from the
			/// base exception message.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ConfigException()
			{
				this.details = ResourceKeys.GetString(11742);
			}
			/// <summary>
			/// Sets only the base message and inner exception and leaves details untouched, unlike
			/// the message-only constructor, which copies the message into details.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ConfigException(string message, System.Exception innerException) : base(message, innerException)
			{
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ConfigException(string message) : base(message)
			{
				this.details = message;
			}
			/// <summary>
			/// Deserialization constructor: the base restores the standard exception fields, but
			/// the line and column written by GetObjectData are not read back here.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected ConfigException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
			{
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				// Base data goes in first so the standard fields are always present; position
				// values are added only when a source was recorded, so an exception without one
				// serializes only the base fields.
				base.GetObjectData(info, context);
				if (this.source != null)
				{
					// Line and column are read from the reader at serialization time, so they show
					// where the reader stands then, not where it stood when the exception was
					// created.
					LicenseLoader.ConfigException.AddSerializedValue(info, ResourceKeys.GetString(11788), LicenseLoader.ConfigException.LineOf(this.source));
					LicenseLoader.ConfigException.AddSerializedValue(info, ResourceKeys.GetString(11812), LicenseLoader.ConfigException.ColumnOf(this.source));
				}
			}
			/// <summary>
			/// Casts the argument, so anything other than a ConfigReader throws
			/// InvalidCastException, and a null argument throws NullReferenceException at the call.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ColumnOf(object reader)
			{
				return ((LicenseLoader.ConfigReader)reader).GetColumnNumber();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int LineOf(object reader)
			{
				return ((LicenseLoader.ConfigReader)reader).GetLineNumber();
			}
			/// <summary>
			/// Casts to Exception, so an argument that is not an exception throws
			/// InvalidCastException.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object MessageOf(object exception)
			{
				return ((System.Exception)exception).Message;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object GetInvariantCulture()
			{
				return System.Globalization.CultureInfo.InvariantCulture;
			}
			/// <summary>
			/// The arguments must really be an IFormatProvider, a string and an object array; for
			/// example, InvariantCulture with "{0}:{1}" and {3, 7} gives "3:7".
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object FormatWith(object provider, object format, object args)
			{
				return string.Format((System.IFormatProvider)provider, (string)format, (object[])args);
			}
			/// <summary>
			/// The name must be a string, and SerializationInfo throws if the same name has already
			/// been added.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void AddSerializedValue(object info, object name, int value)
			{
				((System.Runtime.Serialization.SerializationInfo)info).AddValue((string)name, value);
			}
		}
		internal class ConfigMarkerAttribute : System.Attribute
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ConfigMarkerAttribute(ulong value)
			{
			}
		}
		[LicenseLoader.ConfigMarker(9223372036854775908UL)]
		internal class ConfigEntry
		{
			/// <summary>
			/// Before the constructor body runs, kind is None, name and value are empty strings and
			/// comment is null; the constructor then overwrites all four with what it is given,
			/// null included.
			/// </summary>
			private LicenseLoader.EntryKind kind = LicenseLoader.EntryKind.None;
			private object name = "";
			private object value = "";
			private object comment;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LicenseLoader.EntryKind GetKind()
			{
				return this.kind;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetKind(LicenseLoader.EntryKind kind)
			{
				this.kind = kind;
			}
			/// <summary>
			/// The cast always succeeds because only strings or null are ever stored in value.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string GetValue()
			{
				return (string)this.value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetValue(string value)
			{
				this.value = value;
			}
			/// <summary>
			/// The name has no setter, so only the constructor can set it.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string GetName()
			{
				return (string)this.name;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string GetComment()
			{
				return (string)this.comment;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetComment(string comment)
			{
				this.comment = comment;
			}
			/// <summary>
			/// No argument is checked, so null name, value or comment are stored as given.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected internal ConfigEntry(string name, string value, LicenseLoader.EntryKind kind, string comment)
			{
				this.name = name;
				this.value = value;
				this.kind = kind;
				this.comment = comment;
			}
		}
		internal partial class ConfigReader : System.IDisposable
		{
			private int lineNumber = 1;
			private int columnNumber = 1;
			/// <summary>
			/// The kind of the entry last read; ReadNextEntry and PeekEntry loop on it, and
			/// FlushEntry resets it to None.
			/// </summary>
			private LicenseLoader.EntryKind state = LicenseLoader.EntryKind.None;
			private object reader;
			private bool ignoreBlank;
			private object fieldBuilder = new System.Text.StringBuilder();
			private object valueBuilder = new System.Text.StringBuilder();
			private object commentBuilder = new System.Text.StringBuilder();
			private LicenseLoader.ReaderState readerState = LicenseLoader.ReaderState.Ready;
			/// <summary>
			/// GetCommentText returns the comment only while this is true, and FlushEntry clears
			/// it.
			/// </summary>
			private bool ended;
			private bool isDisposed;
			private bool allowQuotes;
			private bool isDirty = true;
			private object delimiters = new char[]
			{
				';'
			};
			/// <summary>
			/// By default '=' is the only key/value separator; SetKeyValueSeparators refuses an
			/// empty replacement, so at least one separator is always present.
			/// </summary>
			private object keyValueSeparators = new char[]
			{
				'='
			};
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string GetKeyText()
			{
				return this.fieldBuilder.ToString();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string GetValueText()
			{
				return this.valueBuilder.ToString();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LicenseLoader.EntryKind GetState()
			{
				return this.state;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public string GetCommentText()
			{
				// While ended is false, for example right after FlushEntry, this returns null
				// rather than empty or partial comment text.
				if (!this.ended)
				{
					return null;
				}
				return this.commentBuilder.ToString();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public int GetLineNumber()
			{
				return this.lineNumber;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public int GetColumnNumber()
			{
				return this.columnNumber;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool GetIsTrimming()
			{
				return this.ignoreBlank;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetIsTrimming(bool value)
			{
				this.ignoreBlank = value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LicenseLoader.ReaderState GetReaderState()
			{
				return this.readerState;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool GetIsQuoted()
			{
				return this.allowQuotes;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetIsQuoted(bool value)
			{
				this.allowQuotes = value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool GetIsDirty()
			{
				return this.isDirty;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetIsDirty(bool value)
			{
				this.isDirty = value;
			}
			/// <summary>
			/// StreamReader can throw for a missing or unreadable path; if it opens, the reader
			/// owns that stream and closes it in Close2 or Dispose.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ConfigReader(string path)
			{
				ClearSharedState();
				this.reader = new System.IO.StreamReader(path);
			}
			/// <summary>
			/// The given TextReader is kept as it is, and Close2 and Dispose close it, so the
			/// caller should not use it afterwards.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ConfigReader(System.IO.TextReader textReader)
			{
				ClearSharedState();
				this.reader = textReader;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool ReadEntry()
			{
				// Marks the reader as Reading before delegating, so readerState leaves Ready on
				// the first call even if ReadRow then finds nothing.
				this.readerState = LicenseLoader.ReaderState.Reading;
				return this.ReadRow();
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool ReadNextEntry()
			{
				bool result = false;
				// Reads at least once, so a call made while on a section moves on to the next one;
				// true means the reader now sits on a section, and false means the input ran out.
				do
				{
					result = this.ReadEntry();
				}
				while (this.state != LicenseLoader.EntryKind.Section && result);
				return result;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public bool PeekEntry()
			{
				while (true)
				{
					bool result = this.ReadEntry();
					// A section ends the peek with false even though an entry was read, leaving
					// the reader on it with GetState returning Section.
					if (this.state == LicenseLoader.EntryKind.Section)
					{
						return false;
					}
					// A key returns true, running out of input returns false, and any other kind
					// is skipped before the loop reads again.
					if (this.state == LicenseLoader.EntryKind.Key || !result)
					{
						return result;
					}
				}
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Close2()
			{
				// Flushing first means that after closing, GetKeyText and GetValueText return
				// empty text and GetState returns None.
				this.FlushEntry();
				this.readerState = LicenseLoader.ReaderState.Closed;
				if (this.reader != null)
				{
					CloseReader(this.reader);
				}
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void Dispose()
			{
				DisposeInstance(this, true);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public char[] GetSeparators()
			{
				return new char[0];
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetSeparators(char[] separators)
			{
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public char[] GetKeyValueSeparators()
			{
				// Returns a copy, so a caller editing the result cannot change the separators in
				// use; with the defaults the copy is the one-element array '='.
				char[] array = new char[((System.Array)this.keyValueSeparators).Length];
				CopyArray(this.keyValueSeparators, 0, array, 0, ((System.Array)this.keyValueSeparators).Length);
				return array;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void SetKeyValueSeparators(char[] separators)
			{
				// An empty array throws ArgumentException and a null one fails on Length, so the
				// current separators stay in place; a valid array is stored as given, so later
				// edits by the caller take effect here.
				if (separators.Length < 1)
				{
					throw new System.ArgumentException(ResourceKeys.GetString(11840));
				}
				this.keyValueSeparators = separators;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected virtual void Dispose(bool disposing)
			{
				// The flag makes repeat calls do nothing, so this path closes the reader at most
				// once.
				if (!this.isDisposed)
				{
					CloseReader(this.reader);
					this.isDisposed = true;
					// Finalization is suppressed only for an explicit dispose, not when disposing
					// is false.
					if (disposing)
					{
						SuppressFinalization(this);
					}
				}
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private void FlushEntry()
			{
				// Removing from 0 for the full length empties each builder; a field builder
				// holding "key" (length 3) ends with length 0.
				RemoveChars(this.fieldBuilder, 0, GetLength(this.fieldBuilder));
				RemoveChars(this.valueBuilder, 0, GetLength(this.valueBuilder));
				RemoveChars(this.commentBuilder, 0, GetLength(this.commentBuilder));
				// After this reset, GetState reports None and GetCommentText returns null until
				// another entry is read.
				this.state = LicenseLoader.EntryKind.None;
				this.ended = false;
			}
		}
	}
}
