/*
 * Writes indented, line-based configuration text to a TextWriter, and keeps an insertion-ordered
 * dictionary. The writer tracks a ParserState. WriteSection and WriteProperty move it to InRoot,
 * which WriteSetting and WriteTypedSetting require. EndSection and WriteComment only turn
 * BeforeRoot into Prolog, and CloseWriter sets AfterEnd, after which every public write throws.
 * Every line passes through WriteLine and WriteRaw, which prefix the space indent held in buffer
 * and append the terminator held in entryValue. The dictionary pairs a key store with an ordered
 * entry list so values can be read and replaced by position.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        internal partial class ConfigTokenizer : IDisposable
        {
            /// <summary>
            /// Rebuilds the indent prefix by clearing buffer and refilling it with value spaces, so
            /// SetColumnWidth(3) makes every later line start with three spaces. Zero gives no
            /// indent, and a negative width throws before anything changes.
            /// </summary>
            public void SetColumnWidth(int value)
            {
                if (value < 0)
                    throw new ArgumentException(StringTable.Lookup.GetString(9592));
                columnWidth = value;
                StringBuilder indent = (StringBuilder)buffer;
                indent.Remove(0, indent.Length);
                for (int i = 0; i < value; i++)
                    indent.Append(' ');
            }

            /// <summary>
            /// Reports the flag that QuoteIfNeeded checks; when it is true, setting values are
            /// wrapped in double quotes.
            /// </summary>
            public bool GetNeedsQuoting()
            {
                return isEndOfInput;
            }

            public void SetNeedsQuoting(bool value)
            {
                isEndOfInput = value;
            }

            public ParserState GetCurrentState()
            {
                return currentState;
            }

            /// <summary>
            /// The separator char, ';' by default, starts comment lines and is placed inside the
            /// text FormatArgument builds.
            /// </summary>
            public char GetSeparator()
            {
                return current;
            }

            public void SetSeparator(char value)
            {
                current = value;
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
                return (Stream)baseStream;
            }

            /// <summary>
            /// Defaults are '=' between key and value and ';' as separator. The underlying stream
            /// is kept only when the writer is a StreamWriter; otherwise GetBaseStream returns
            /// null.
            /// </summary>
            public ConfigTokenizer(TextWriter writer)
            {
                StreamWriter streamWriter = writer as StreamWriter;
                buffer = new StringBuilder();
                keyValueSeparator = '=';
                current = ';';
                baseWriter = writer;
                entryValue = StringTable.Lookup.GetString(9650);
                if (streamWriter != null)
                    baseStream = streamWriter.BaseStream;
            }

            public void CloseWriter()
            {
                ((TextWriter)baseWriter).Close();
                // Marking AfterEnd after closing makes ThrowIfClosed reject every later write.
                currentState = ParserState.AfterEnd;
            }

            public void FlushWriter()
            {
                ((TextWriter)baseWriter).Flush();
            }

            public override string ToString()
            {
                // Delegates to the wrapped writer, so a StringWriter yields the text written so
                // far.
                return baseWriter.ToString();
            }

            public void WriteSection(string name)
            {
                ThrowIfClosed();
                // A section or property line puts the writer in InRoot, the state that settings
                // need.
                currentState = ParserState.InRoot;
                WriteLine(StringTable.Lookup.GetString(9658) + name + StringTable.Lookup.GetString(9664));
            }

            public void WriteProperty(string name, string argument)
            {
                ThrowIfClosed();
                currentState = ParserState.InRoot;
                WriteLine(StringTable.Lookup.GetString(9670) + name + StringTable.Lookup.GetString(9676) + FormatArgument(argument));
            }

            public void WriteSetting(string name, string value)
            {
                EnsureWritable();
                // Joins the name, a looked-up string, the key-value separator, another looked-up
                // string and the possibly quoted value into one line. string.Concat turns the char
                // in the object array into its text.
                WriteLine(string.Concat(new object[] { name, StringTable.Lookup.GetString(9682), keyValueSeparator, StringTable.Lookup.GetString(9688), QuoteIfNeeded(value) }));
            }

            public void WriteTypedSetting(string name, string value, string argument)
            {
                EnsureWritable();
                WriteLine(string.Concat(new object[] { name, StringTable.Lookup.GetString(9694), keyValueSeparator, StringTable.Lookup.GetString(9700), QuoteIfNeeded(value), FormatArgument(argument) }));
            }

            public void EndSection()
            {
                ThrowIfClosed();
                // Only BeforeRoot advances to Prolog here, while InRoot stays unchanged, so
                // settings remain allowed after a blank line.
                if (currentState == ParserState.BeforeRoot)
                    currentState = ParserState.Prolog;
                WriteLine("");
            }

            public void WriteComment(string text)
            {
                ThrowIfClosed();
                if (currentState == ParserState.BeforeRoot)
                    currentState = ParserState.Prolog;
                // A null text writes an empty line instead of a comment.
                if (text != null)
                    WriteLine(current + StringTable.Lookup.GetString(9706) + text);
                else
                    WriteLine("");
            }

            public void Dispose()
            {
                Dispose(true);
            }

            protected virtual void Dispose(bool disposing)
            {
                // The disposed flag makes repeated calls return early, so the writer and stream
                // are closed once.
                if (disposed)
                    return;
                ((TextWriter)baseWriter).Close();
                if (baseStream != null)
                    ((Stream)baseStream).Close();
                disposed = true;
                // Finalization is suppressed only on the Dispose() path.
                if (disposing)
                    GC.SuppressFinalize(this);
            }

            string QuoteIfNeeded(string value)
            {
                string result;
                // Quotes are added before Sanitize runs, so a value x becomes "x" with every
                // occurrence of the looked-up string removed.
                if (isEndOfInput)
                {
                    result = Sanitize('"' + value + '"');
                }
                else
                {
                    result = Sanitize(value);
                }
                return result;
            }

            void EnsureWritable()
            {
                ThrowIfClosed();
                // Settings pass only in InRoot; BeforeRoot and Prolog throw one message, and
                // AfterEnd throws another.
                switch (currentState)
                {
                    case ParserState.BeforeRoot:
                    case ParserState.Prolog:
                        throw new InvalidOperationException(StringTable.Lookup.GetString(9712));
                    case ParserState.AfterEnd:
                        throw new InvalidOperationException(StringTable.Lookup.GetString(9774));
                    case ParserState.InRoot:
                        return;
                }
            }

            void ThrowIfClosed()
            {
                if (currentState == ParserState.AfterEnd)
                    throw new InvalidOperationException(StringTable.Lookup.GetString(9818));
            }

            string FormatArgument(string argument)
            {
                object[] parts;
                // A null argument adds nothing to the line. Otherwise the result joins a looked-up
                // string, the separator, another looked-up string and the argument.
                if (argument == null)
                {
                    return "";
                }
                else
                {
                    parts = new object[4] { StringTable.Lookup.GetString(9862), current, StringTable.Lookup.GetString(9868), argument };
                }
                return string.Concat(parts);
            }

            /// <summary>
            /// Each write is prefixed with the current indent in buffer, so SetColumnWidth affects
            /// only lines written after it.
            /// </summary>
            void WriteRaw(string text)
            {
                ((TextWriter)baseWriter).Write(buffer.ToString() + text);
            }

            void WriteLine(string text)
            {
                // The appended terminator is the string read into entryValue at construction, not
                // the writer's NewLine.
                WriteRaw(text + (string)entryValue);
            }

            string Sanitize(string text)
            {
                // Removes every occurrence of one looked-up string by replacing it with nothing.
                return text.Replace(StringTable.Lookup.GetString(9874), "");
            }
        }

        internal sealed partial class IndexedDictionary : IDictionary, ICollection, IEnumerable
        {
            /// <summary>
            /// keys is a key-to-value store and order a list of DictionaryEntry values in position
            /// order; both must hold the same pairs.
            /// </summary>
            object keys, order;

            public object GetValueAt(int index)
            {
                return ((DictionaryEntry)GetListItem(order, index)).Value;
            }

            public void SetValueAt(int index, object value)
            {
                // Valid indexes run from 0 to Count - 1, so on an empty dictionary every index
                // throws.
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(StringTable.Lookup.GetString(9880));
                DictionaryEntry entry = (DictionaryEntry)GetListItem(order, index);
                object key = entry.Key;
                // The key at this position is kept and only its value replaced, first in the list
                // and then in the key store, so positional and keyed reads agree.
                SetListItem(order, index, new DictionaryEntry(key, value));
                SetHashItem(keys, key, value);
            }

            public int Count
            {
                // Count is taken from the ordered list, not the key store.
                get { return ListCount(order); }
            }

            public bool IsFixedSize
            {
                get { return false; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool IsSynchronized
            {
                get { return false; }
            }
        }
    }
}
