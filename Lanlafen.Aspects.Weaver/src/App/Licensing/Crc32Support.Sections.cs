/*
 * Models a set of named sections, each holding ordered key/value entries and numbered comment
 * lines, plus a collection that finds sections by position or by name. ExportLogger keeps its
 * ConfigEntry objects in an IndexedDictionary keyed by entry key, and ParseResult keeps
 * ExportLogger instances keyed by their Name. CsvReader's static helpers wrap string,
 * StringBuilder and TextReader calls behind object-typed parameters. ConfigTokenizer's fields hold
 * reader state, and Position exposes its column counter.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Licensing
{
  internal sealed partial class Crc32Support
  {
    internal partial class CsvReader : IDisposable
    {
      /// <summary>
      /// Each helper casts its object arguments to the concrete type, so an argument of another
      /// type throws InvalidCastException.
      /// </summary>
      internal static object TrimEndChars(object text, object trimChars)
      {
        return ((string) text).TrimEnd((char[]) trimChars);
      }

      internal static object AppendText(object builder, object text)
      {
        return ((StringBuilder) builder).Append((string) text);
      }

      internal static object FormatText(object format, object arg)
      {
        return string.Format((string) format, arg);
      }

      /// <summary>
      /// Returns the next character as an int, or -1 once the reader is exhausted.
      /// </summary>
      internal static int ReadChar(object reader)
      {
        return ((TextReader) reader).Read();
      }

      /// <summary>
      /// Unlike ReadChar, this does not consume the character, so a caller can look ahead before
      /// deciding how to tokenize.
      /// </summary>
      internal static int PeekChar(object reader)
      {
        return ((TextReader) reader).Peek();
      }
    }

    internal sealed class ExportLogger
    {
      /// <summary>
      /// Holds both key/value entries and comment entries in one ordered map, so their relative
      /// order is kept.
      /// </summary>
      private IndexedDictionary children;
      private string name = "";
      private string comment;
      /// <summary>
      /// Counts comment lines added so far, giving each one a distinct key.
      /// </summary>
      private int entryCount;

      public ExportLogger(string name, string comment)
      {
        children = new IndexedDictionary();
        this.name = name;
        this.comment = comment;
      }

      public ExportLogger(string name)
        : this(name, null)
      {
      }

      public string Name
      {
        get { return name; }
      }

      public string Value2
      {
        get { return comment; }
      }

      public int Count
      {
        get { return children.Count; }
      }

      /// <summary>
      /// Returns null when the key is absent; for a present key it returns the entry's Name, which
      /// SetEntry and SetValue update through SetName.
      /// </summary>
      public string GetValue(string key)
      {
        string value = null;
        if (ContainsKey(key)) {
          ConfigEntry entry = (ConfigEntry) children[key];
          value = entry.Name;
        }
        return value;
      }

      public ConfigEntry GetEntryAt(int index)
      {
        return (ConfigEntry) children.GetValueAt(index);
      }

      /// <summary>
      /// Walks the entries in index order and keeps only KeyValue entries, so comment lines added
      /// by AddLine never appear among the keys.
      /// </summary>
      public string[] GetKeys()
      {
        ArrayList keys = new ArrayList();
        for (int i = 0; i < children.Count; i++) {
          ConfigEntry entry = (ConfigEntry) children.GetValueAt(i);
          if (entry.Kind == ReaderState.KeyValue)
            keys.Add(entry.Key2);
        }
        string[] result = new string[keys.Count];
        keys.CopyTo(result, 0);
        return result;
      }

      /// <summary>
      /// Treats a null lookup result as an absent key.
      /// </summary>
      public bool ContainsKey(string key)
      {
        return children[key] != null;
      }

      /// <summary>
      /// Creates a KeyValue entry for a new key, or updates both value and label of the existing
      /// one in place, keeping its position.
      /// </summary>
      public void SetEntry(string key, string value, string label)
      {
        ConfigEntry entry = null;
        if (!ContainsKey(key)) {
          entry = new ConfigEntry(key, value, ReaderState.KeyValue, label);
          children.Add(key, entry);
        }
        else {
          entry = (ConfigEntry) children[key];
          entry.SetName(value);
          entry.SetLabel(label);
        }
      }

      /// <summary>
      /// Same as SetEntry, except that an existing entry keeps its label and a new one gets a null
      /// label.
      /// </summary>
      public void SetValue(string key, string value)
      {
        ConfigEntry entry = null;
        if (!ContainsKey(key)) {
          entry = new ConfigEntry(key, value, ReaderState.KeyValue, null);
          children.Add(key, entry);
        }
        else {
          entry = (ConfigEntry) children[key];
          entry.SetName(value);
        }
      }

      public void AddLine(string text)
      {
        // The key joins a fixed prefix with the running count, so the third call uses count 2 and
        // the key stays unique within this instance.
        string key = string.Concat(StringTable.Lookup.gx1Jhg4vKT(9518), entryCount);
        ConfigEntry entry = new ConfigEntry(key, null, ReaderState.Comment, text);
        children.Add(key, entry);
        entryCount++;
      }

      public void AddBlankLine()
      {
        // A blank line is a comment entry whose text is null.
        AddLine(null);
      }

      public void RemoveKey(string key)
      {
        if (ContainsKey(key))
          children.Remove(key);
      }
    }

    internal class ParseResult : ICollection, IEnumerable
    {
      private IndexedDictionary nodes = new IndexedDictionary();

      public ExportLogger this[int index]
      {
        get { return (ExportLogger) nodes.GetValueAt(index); }
      }

      public ExportLogger this[string name]
      {
        get { return (ExportLogger) nodes[name]; }
      }

      public int Count
      {
        get { return nodes.Count; }
      }

      public object SyncRoot
      {
        get { return nodes.SyncRoot; }
      }

      public bool IsSynchronized
      {
        get { return nodes.IsSynchronized; }
      }

      public void AddNode(ExportLogger node)
      {
        if (nodes.Contains(node))
          throw new ArgumentException(StringTable.Lookup.gx1Jhg4vKT(9538));
        // Sections are keyed by Name, which is what the string indexer looks up.
        nodes.Add(node.Name, node);
      }

      public void RemoveNode(string name)
      {
        nodes.Remove(name);
      }

      public void CopyTo(Array array, int index)
      {
        nodes.CopyTo(array, index);
      }

      public void CopyTo2(ExportLogger[] array, int index)
      {
        ((ICollection) nodes).CopyTo(array, index);
      }

      public IEnumerator GetEnumerator()
      {
        return (IEnumerator) nodes.GetEnumerator2();
      }
    }

    internal partial class ConfigTokenizer : IDisposable
    {
      private int columnWidth;
      private bool isEndOfInput;
      private ParserState currentState;
      private char current;
      private char keyValueSeparator;
      private object baseWriter;
      private object entryValue;
      private object buffer;
      private object baseStream;
      private bool disposed;

      /// <summary>
      /// Reports the value of columnWidth.
      /// </summary>
      public int Position
      {
        get { return columnWidth; }
      }
    }
  }
}
