/*
 * Reads INI-style text through a ConfigSource into the enclosing class's root ConfigTable and its
 * lines list, and sets up that source according to ParseOptions. ReadNode builds and configures
 * the source, and WriteNode then consumes it until Read returns false and closes it. Most other
 * members are one-line static wrappers that take Object, cast it to a reader, writer, table,
 * section, entry or enumerator type, and call a single member. A wrong argument type throws
 * InvalidCastException. CsvParseException gets its position from a held ConfigSource, and
 * VersionAttribute is an attribute whose constructor takes a ulong.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Initialization;
using Native.Interop;
namespace App.Cryptography {
  internal sealed partial class AesCipher {
    internal sealed partial class CompressionStream {
      [MethodImpl(MethodImplOptions.NoInlining)]
      private void WriteNode(ConfigSource source)
      {
        // Turns IgnoreComments off so that comment lines reach the loop as entries and can be kept
        // in the output.
        SetEmptyFlag(source, false);
        // Stays false until the first section header has been read. Until then comments go to the
        // lines list and keys are dropped.
        bool sectionFound = false;
        ReportSection section = null;
        while (HasNext(source)) {
          switch (ReadNodeKind(source)) {
            // An Empty entry carries its text in the source's Comment property, which ReadNodeName
            // returns.
            case EntryKind.Empty:
              if (sectionFound) {
                WriteKey(section, ReadNodeName(source));
              } else {
                // Comments that come before any section are kept in the class-level lines list, so
                // they stay in file order ahead of all sections.
                AddToList(lines, ReadNodeName(source));
              }
              break;
            case EntryKind.Section:
              sectionFound = true;
              // When root already holds a section with this name, AddKey removes it first. A
              // repeated header such as two "[db]" blocks therefore replaces the earlier block and
              // its keys instead of merging with it.
              if (FindByKey(root, ReadNodeText(source)) != null) {
                AddKey(root, ReadNodeText(source));
              }
              // The new section takes its name from the source's Name and its comment from
              // Comment, which is the text on the header line.
              section = new ReportSection((string)ReadNodeText(source), (string)ReadNodeName(source));
              AddSection(root, section);
              break;
            // A key is stored only once a section is open, so key lines above the first header are
            // discarded without error.
            case EntryKind.Key:
              if (sectionFound) {
                // SetValue receives the key name, its value and the trailing comment of the
                // current line.
                WriteEntry(section, ReadNodeText(source), ReadNodeValue(source), ReadNodeName(source));
              }
              break;
          }
        }
        // Closes the source after the last entry. The source must not be reused after WriteNode
        // returns.
        SkipNode(source);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private ConfigSource ReadNode(TextReader reader, ParseOptions options)
      {
        ConfigSource source = new ConfigSource(reader);
        // Standard leaves every default of ConfigSource unchanged. An option value not listed here
        // also gets the defaults.
        switch (options) {
          case ParseOptions.Standard:
            break;
          case ParseOptions.ColonDelimited:
            // Both non-standard modes turn AcceptCommentAfterKey off, so text after a key is not
            // split off as a comment.
            SetSkipped(source, false);
            // Replaces the assignment delimiters with a colon only, so "host: example" splits into
            // key "host" and value "example".
            SplitByDelimiter(source, new char[]{':'});
            break;
          case ParseOptions.LineContinuation:
            SetSkipped(source, false);
            // Sets LineContinuation on the source so that it can join a value across physical
            // lines.
            SetReadingValue(source, true);
            break;
        }
        return source;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void Checkpoint()
      {
        // Forwards to ComponentInitializer.Prepare, the same call that TraceStep and TraceEntry
        // make.
        ComponentInitializer.Prepare();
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
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object GetListEnumerator(Object list)
      {
        // Returns the enumerator as Object. Callers advance it with MoveNextItem, read it with
        // GetCurrentItem and release it with DisposeEnumerator.
        return ((ArrayList)list).GetEnumerator();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object GetCurrentItem(Object enumerator)
      {
        return ((IEnumerator)enumerator).Current;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AppendLine(Object writer, Object text)
      {
        ((ConfigWriter)writer).WriteField((string)text);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool MoveNextItem(Object enumerator)
      {
        return ((IEnumerator)enumerator).MoveNext();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void DisposeEnumerator(Object disposable)
      {
        ((IDisposable)disposable).Dispose();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object GetItemAt(Object table, int index)
      {
        // Fetches a section by position. Valid indexes run from 0 to GetCount minus 1.
        return ((ConfigTable)table).GetSectionAt(index);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadNodeKey(Object section)
      {
        // Returns the section's Name. ReadValueText returns its Comment.
        return ((ReportSection)section).Name;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadValueText(Object section)
      {
        return ((ReportSection)section).Comment;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddPair(Object writer, Object name, Object value)
      {
        ((ConfigWriter)writer).WriteAttribute((string)name, (string)value);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object GetPartAt(Object section, int index)
      {
        // Returns the section's key at a position below CountParts, as reported by ItemCount.
        return ((ReportSection)section).GetKeyAt(index);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static EntryKind ReadKind(Object entry)
      {
        // The entry's Type, read here, tells the caller whether Name, Value and Comment are
        // meaningful for that entry.
        return ((ConfigEntry)entry).Type;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadToken(Object entry)
      {
        return ((ConfigEntry)entry).Name;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadValue(Object entry)
      {
        return ((ConfigEntry)entry).Value;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadLabel(Object entry)
      {
        return ((ConfigEntry)entry).Comment;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddEntry(Object writer, Object name, Object value, Object comment)
      {
        ((ConfigWriter)writer).WriteKeyValueWithSuffix((string)name, (string)value, (string)comment);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int CountParts(Object section)
      {
        return ((ReportSection)section).ItemCount;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetCount(Object table)
      {
        return ((ConfigTable)table).Count;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void FinishWriting(Object writer)
      {
        ((ConfigWriter)writer).Close2();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void CloseWriter(Object writer)
      {
        ((TextWriter)writer).Close();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetEmptyFlag(Object source, bool value)
      {
        ((ConfigSource)source).IgnoreComments = value;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static EntryKind ReadNodeKind(Object source)
      {
        return ((ConfigSource)source).Type;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadNodeName(Object source)
      {
        // Returns Comment, not Name. WriteNode depends on this for comment lines and for section
        // comments.
        return ((ConfigSource)source).Comment;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int AddToList(Object list, Object item)
      {
        return ((ArrayList)list).Add(item);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void WriteKey(Object section, Object text)
      {
        ((ReportSection)section).WriteLine((string)text);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadNodeText(Object source)
      {
        return ((ConfigSource)source).Name;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object FindByKey(Object table, Object name)
      {
        return ((ConfigTable)table).GetSection((string)name);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddKey(Object table, Object name)
      {
        ((ConfigTable)table).Remove((string)name);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddSection(Object table, Object section)
      {
        ((ConfigTable)table).Add2((ReportSection)section);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object ReadNodeValue(Object source)
      {
        return ((ConfigSource)source).Value;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void WriteEntry(Object section, Object name, Object value, Object comment)
      {
        ((ReportSection)section).SetValue((string)name, (string)value, (string)comment);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool HasNext(Object source)
      {
        // Advances the source by one entry and returns false at end of input. That ends
        // WriteNode's loop.
        return ((ConfigSource)source).Read();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SkipNode(Object source)
      {
        ((ConfigSource)source).Close();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetSkipped(Object source, bool value)
      {
        ((ConfigSource)source).AcceptCommentAfterKey = value;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SplitByDelimiter(Object source, Object delimiters)
      {
        ((ConfigSource)source).SetAssignDelimiters((char[])delimiters);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void SetReadingValue(Object source, bool value)
      {
        ((ConfigSource)source).LineContinuation = value;
      }
    }
    [Serializable]
    internal sealed class CsvParseException : SystemException
    {
      /// <summary>
      /// The ConfigSource that supplies the position. While it is null, Line and Column read 0 and
      /// Message falls back to the base text.
      /// </summary>
      private Object reader;
      /// <summary>
      /// Holds a table string when the parameterless constructor runs, and holds the message when
      /// the single-string constructor runs. Otherwise it keeps its empty initial value.
      /// </summary>
      private Object detail = "";
      public int Line
      {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
          if (reader != null) {
            // Line comes from the source's LineNumber at the moment the property is read, not at
            // the moment the exception was thrown.
            return GetLineValue(reader);
          }
          return 0;
        }
      }
      public int Column
      {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
          if (reader != null) {
            // Column comes from the source's LinePosition.
            return GetColumnValue(reader);
          }
          return 0;
        }
      }
      public override string Message
      {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
          if (reader == null) {
            return base.Message;
          }
          // Formats with the invariant culture, so numbers do not depend on the user's locale. The
          // arguments are placed as {0} base message, {1} column and {2} line.
          return (string)FormatMessage(GetInvariantCulture(), IntegrityGuard.DecodeStringTable(10992), new Object[]{base.Message, (Object)Column, (Object)Line});
        }
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      public CsvParseException()
      {
        TraceStep();
        detail = IntegrityGuard.DecodeStringTable(11058);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      public CsvParseException(String message, Exception inner) : base(message, inner)
      {
        TraceStep();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      public CsvParseException(String message) : base(message)
      {
        TraceStep();
        detail = message;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      protected CsvParseException(SerializationInfo info, StreamingContext context) : base(info, context)
      {
        TraceStep();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
        // Writes the base exception data first and then, only when a reader is held, adds column
        // and line as integers under two table-supplied names.
        base.GetObjectData(info, context);
        if (reader != null) {
          // Column is added before line. The values are read live from the reader during
          // serialization.
          AddIntValue(info, IntegrityGuard.DecodeStringTable(11104), GetColumnValue(reader));
          AddIntValue(info, IntegrityGuard.DecodeStringTable(11128), GetLineValue(reader));
        }
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetLineValue(Object source)
      {
        return ((ConfigSource)source).LineNumber;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetColumnValue(Object source)
      {
        return ((ConfigSource)source).LinePosition;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object GetInvariantCulture()
      {
        return CultureInfo.InvariantCulture;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static Object FormatMessage(Object provider, Object format, Object args)
      {
        // Throws FormatException if the format string references an index above 2, because only
        // three arguments are supplied.
        return string.Format((IFormatProvider)provider, (string)format, (object[])args);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void TraceStep()
      {
        ComponentInitializer.Prepare();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void AddIntValue(Object info, Object name, int value)
      {
        ((SerializationInfo)info).AddValue((string)name, value);
      }
    }
    internal class VersionAttribute : System.Attribute {
      [MethodImpl(MethodImplOptions.NoInlining)]
      public VersionAttribute(ulong version)
      {
        // The constructor only makes the shared initialization call through TraceEntry.
        TraceEntry();
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void TraceEntry()
      {
        ComponentInitializer.Prepare();
      }
    }
  }
}
