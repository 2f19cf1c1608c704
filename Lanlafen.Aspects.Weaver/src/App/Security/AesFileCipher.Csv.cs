/*
 * Provides untyped helper adapters, a keyed row collection and a writer for delimited key-value
 * text. LicenseRecord's static helpers cast their object arguments to CsvField, ArrayList or
 * ArrayListDictionary and forward to a single member, so an argument of the wrong type throws
 * InvalidCastException. CsvRowCollection stores LicenseRecord rows in an ArrayListDictionary keyed
 * by each row's Name, and they can be read by position or by name. CsvWriter wraps a TextWriter
 * and tracks a WriteState: section writes set it to Section, while empty lines and values move it
 * from Start to Comment.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Security
{
  internal sealed partial class AesFileCipher
  {
    internal sealed partial class LicenseRecord
    {
      internal static CsvFieldList GetFields(object field)
      {
        return ((CsvField) field).Level;
      }

      internal static object GetValue(object field)
      {
        return ((CsvField) field).Title;
      }

      /// <summary>
      /// Returns the index ArrayList assigned to the item, which equals the list's Count before the
      /// add.
      /// </summary>
      internal static int AddItem(object list, object item)
      {
        return ((ArrayList) list).Add(item);
      }

      internal static int GetItemCount(object list)
      {
        return ((ArrayList) list).Count;
      }

      internal static void CopyItemsTo(object list, object array, int index)
      {
        ((ArrayList) list).CopyTo((Array) array, index);
      }

      internal static void AddField(object field, object value)
      {
        ((CsvField) field).AddValue((string) value);
      }

      internal static void RemoveField(object field, object value)
      {
        ((CsvField) field).RemoveValue((string) value);
      }

      internal static void AddEntry(object dictionary, object key, object value)
      {
        ((ArrayListDictionary) dictionary).Add(key, value);
      }

      /// <summary>
      /// string.Concat on objects treats a null argument as empty, so ("a", null) gives "a".
      /// </summary>
      internal static object ConcatText(object first, object second)
      {
        return string.Concat(first, second);
      }

      internal static void RemoveEntry(object dictionary, object key)
      {
        ((ArrayListDictionary) dictionary).Remove(key);
      }
    }

    internal class CsvRowCollection : ICollection, IEnumerable
    {
      /// <summary>
      /// Backing store for the rows, keyed by row name; both indexers and the enumerator read from
      /// it.
      /// </summary>
      private ArrayListDictionary rows = new ArrayListDictionary();

      /// <summary>
      /// Looks up the row by its position in the dictionary rather than by key.
      /// </summary>
      public LicenseRecord this[int index]
      {
        get { return (LicenseRecord) rows.ValueAt(index); }
      }

      public LicenseRecord this[string name]
      {
        get { return (LicenseRecord) rows[name]; }
      }

      public int Count
      {
        get { return rows.Count; }
      }

      public object SyncRoot
      {
        get { return rows.SyncRoot; }
      }

      public bool IsSynchronized
      {
        get { return rows.IsSynchronized; }
      }

      /// <summary>
      /// Rejects a row that Contains reports as already held, then stores it under row.Name, the
      /// key later used by this[string] and RemoveKey.
      /// </summary>
      public void AddRow(LicenseRecord row)
      {
        if (rows.Contains(row))
          throw new ArgumentException(ResourceLookup.MessageTable.GetString(10080));
        rows.Add(row.Name, row);
      }

      public void RemoveKey(string name)
      {
        rows.Remove(name);
      }

      public void CopyTo(Array array, int index)
      {
        rows.CopyTo(array, index);
      }

      public void CopyRowsTo(LicenseRecord[] array, int index)
      {
        ((ICollection) rows).CopyTo(array, index);
      }

      public IEnumerator GetEnumerator()
      {
        return (IEnumerator) rows.GetOrderedEnumerator();
      }
    }

    internal partial class CsvWriter : IDisposable
    {
      /// <summary>
      /// Kept in step with buffer by SetIndentLevel; neither is changed anywhere else in this
      /// class.
      /// </summary>
      private int indentLevel;
      private bool alwaysQuote;
      /// <summary>
      /// Starts at the enum's default value; the write methods and MarkClosed move it.
      /// </summary>
      private WriteState state;
      private char delimiter = ';';
      private char keyValueSeparator = '=';
      private TextWriter output;
      private string newLineText = ResourceLookup.MessageTable.GetString(10192);
      private StringBuilder buffer = new StringBuilder();
      private Stream baseStream;
      private bool disposed;

      public int GetIndentLevel()
      {
        return indentLevel;
      }

      /// <summary>
      /// Throws before touching either field when the value is negative. Otherwise it clears buffer
      /// and refills it with exactly value spaces, so 3 gives three spaces and 0 leaves it empty.
      /// </summary>
      public void SetIndentLevel(int value)
      {
        if (value < 0)
          throw new ArgumentException(ResourceLookup.MessageTable.GetString(10134));
        indentLevel = value;
        buffer.Remove(0, buffer.Length);
        for (int i = 0; i < value; i++)
          buffer.Append(' ');
      }

      public bool GetAlwaysQuote()
      {
        return alwaysQuote;
      }

      public void SetAlwaysQuote(bool value)
      {
        alwaysQuote = value;
      }

      public WriteState GetState()
      {
        return state;
      }

      public char GetListSeparator()
      {
        return delimiter;
      }

      public void SetListSeparator(char value)
      {
        delimiter = value;
      }

      public char GetKeyValueSeparator()
      {
        return keyValueSeparator;
      }

      public void SetKeyValueSeparator(char value)
      {
        keyValueSeparator = value;
      }

      public Stream GetBaseStream()
      {
        return baseStream;
      }

      /// <summary>
      /// baseStream is captured only when the writer is a StreamWriter; for any other TextWriter it
      /// stays null and Dispose skips it.
      /// </summary>
      public CsvWriter(TextWriter writer)
      {
        output = writer;
        StreamWriter streamWriter = writer as StreamWriter;
        if (streamWriter != null)
          baseStream = streamWriter.BaseStream;
      }

      /// <summary>
      /// Closes only the TextWriter and leaves disposed false, so a later Dispose closes output
      /// again and also closes baseStream.
      /// </summary>
      public void MarkClosed()
      {
        output.Close();
        state = WriteState.Closed;
      }

      public void FlushOutput()
      {
        output.Flush();
      }

      public override string ToString()
      {
        return output.ToString();
      }

      public void WriteField(string name)
      {
        EnsureNotClosed();
        state = WriteState.Section;
        WriteWithSuffix(string.Concat(ResourceLookup.MessageTable.GetString(10200), name, ResourceLookup.MessageTable.GetString(10206)));
      }

      public void WriteAttribute(string name, string comment)
      {
        EnsureNotClosed();
        state = WriteState.Section;
        WriteWithSuffix(string.Concat(ResourceLookup.MessageTable.GetString(10212), name, ResourceLookup.MessageTable.GetString(10218), BuildLine(comment)));
      }

      public void WriteAssignment(string key, string value)
      {
        Finish();
        // With the default separator '=', key "a" and value "b", the line is "a", a message-table
        // string, '=', another table string, then FormatField("b").
        WriteWithSuffix(string.Concat(new object[] { key, ResourceLookup.MessageTable.GetString(10224), keyValueSeparator, ResourceLookup.MessageTable.GetString(10230), FormatField(value) }));
      }

      public void WriteElement(string key, string value, string comment)
      {
        Finish();
        WriteWithSuffix(string.Concat(new object[] { key, ResourceLookup.MessageTable.GetString(10236), keyValueSeparator, ResourceLookup.MessageTable.GetString(10242), FormatField(value), BuildLine(comment) }));
      }

      public void WriteEmptyLine()
      {
        EnsureNotClosed();
        if (state == WriteState.Start)
          state = WriteState.Comment;
        // An empty line still passes through WriteWithSuffix, like every other write in this
        // class.
        WriteWithSuffix("");
      }

      public void WriteValue(string text)
      {
        EnsureNotClosed();
        if (state == WriteState.Start)
          state = WriteState.Comment;
        // A null text writes an empty line; any other text, even empty, is prefixed with the
        // delimiter (';' by default) and a message-table string.
        if (text != null)
          WriteWithSuffix(string.Concat(delimiter, ResourceLookup.MessageTable.GetString(10248), text));
        else
          WriteWithSuffix("");
      }

      public void Dispose()
      {
        Dispose(true);
      }

      /// <summary>
      /// The disposed flag makes repeated calls no-ops. The output is closed before baseStream, and
      /// GC.SuppressFinalize runs only when disposing is true.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
        if (disposed)
          return;
        output.Close();
        if (baseStream != null)
          baseStream.Close();
        disposed = true;
        if (!disposing)
          return;
        GC.SuppressFinalize(this);
      }

      private string FormatField(string value)
      {
        // Quotes are added before RemoveToken runs, so with alwaysQuote set, x is passed on as "x"
        // with the quotes included.
        if (alwaysQuote)
          return RemoveToken("\"" + value + "\"");
        return RemoveToken(value);
      }
    }
  }
}
