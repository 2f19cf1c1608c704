/*
 * Holds two nested helpers of AesCipher: a line-oriented text writer and an insertion-ordered
 * dictionary. ConfigWriter tracks a format field: WriteLine and WriteAttribute set it to Sections,
 * EndRecord and WriteField set Rows only while it is still None, and Close2 sets Closed. Key-value
 * writes are allowed only in Sections. Every write passes through WriteWithNewLine and
 * WriteBuffered, so each call emits one line prefixed by the builder's text. ColumnList keeps a
 * hashtable for lookups and an ArrayList of DictionaryEntry values for order, and Add, Clear,
 * SetValueAt and the indexer setter each update both.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Native.Interop;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        internal partial class ConfigWriter : IDisposable
        {
            /// <summary>
            /// Closes only the writer and marks the state Closed, after which every write method
            /// throws through ThrowIfClosed; baseStream and the disposed flag are left to Dispose.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Close2()
            {
                writer.Close();
                format = OutputFormat.Closed;
            }

            /// <summary>
            /// Calls no state check, so it goes straight to the writer whatever the format state
            /// is.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Flush2()
            {
                writer.Flush();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string ToString()
            {
                return writer.ToString();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteLine(string e)
            {
                ThrowIfClosed();
                // Sets Sections unconditionally, so a writer already in Rows switches to Sections
                // and WriteKeyValue becomes allowed.
                format = OutputFormat.Sections;
                WriteWithNewLine(IntegrityGuard.DecodeStringTable(11548) + e + IntegrityGuard.DecodeStringTable(11554));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteAttribute(string e, string o)
            {
                ThrowIfClosed();
                format = OutputFormat.Sections;
                WriteWithNewLine(IntegrityGuard.DecodeStringTable(11560) + e + IntegrityGuard.DecodeStringTable(11566) + FormatLabel(o));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteKeyValue(string e, string o)
            {
                // EnsureCanWrite throws before anything is written unless a WriteLine or
                // WriteAttribute call has already put the writer in Sections.
                EnsureCanWrite();
                // The value passes through QuoteIfNeeded, so a null o throws
                // NullReferenceException from EscapeQuotes.
                WriteWithNewLine(e + IntegrityGuard.DecodeStringTable(11572) + keyValueSeparator + IntegrityGuard.DecodeStringTable(11578) + QuoteIfNeeded(o));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteKeyValueWithSuffix(string e, string o, string p)
            {
                EnsureCanWrite();
                // Same line as WriteKeyValue with FormatLabel(p) appended; a null p adds nothing,
                // giving exactly the WriteKeyValue output.
                WriteWithNewLine(e + IntegrityGuard.DecodeStringTable(11584) + keyValueSeparator + IntegrityGuard.DecodeStringTable(11590) + QuoteIfNeeded(o) + FormatLabel(p));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void EndRecord()
            {
                ThrowIfClosed();
                // Rows is chosen only from None; an existing Sections state is kept, so EndRecord
                // never blocks later key-value writes.
                if (format == OutputFormat.None)
                {
                    format = OutputFormat.Rows;
                }
                WriteWithNewLine("");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteField(string e)
            {
                ThrowIfClosed();
                if (format == OutputFormat.None)
                {
                    format = OutputFormat.Rows;
                }
                // A null field still counts as row output, since the state change above has
                // already happened before the empty line is written.
                if (e == null)
                {
                    WriteWithNewLine("");
                    return;
                }
                WriteWithNewLine(delimiter + IntegrityGuard.DecodeStringTable(11596) + e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Dispose()
            {
                Dispose(true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected virtual void Dispose(bool e)
            {
                // The disposed flag makes repeat calls do nothing; Close2 does not set it, so
                // Dispose after Close2 still runs this block and closes baseStream.
                if (!disposed)
                {
                    writer.Close();
                    baseStream.Close();
                    disposed = true;
                    if (e)
                    {
                        GC.SuppressFinalize(this);
                    }
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string QuoteIfNeeded(string e)
            {
                string o;
                // Quoting follows the autoFlush flag. The surrounding quotes are added after
                // EscapeQuotes runs, so only the value goes through the replacement.
                if (autoFlush)
                {
                    o = '"' + EscapeQuotes(e) + '"';
                }
                else
                {
                    o = EscapeQuotes(e);
                }
                return o;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void EnsureCanWrite()
            {
                ThrowIfClosed();
                OutputFormat e = format;
                switch (e)
                {
                    // Only Sections returns normally; None and Rows throw, so key-value lines
                    // can't be written before a section line or during row output.
                    case OutputFormat.None:
                    case OutputFormat.Rows:
                        throw new InvalidOperationException(IntegrityGuard.DecodeStringTable(11602));
                    case OutputFormat.Closed:
                        throw new InvalidOperationException(IntegrityGuard.DecodeStringTable(11664));
                    case OutputFormat.Sections:
                        return;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ThrowIfClosed()
            {
                if (format == OutputFormat.Closed)
                {
                    throw new InvalidOperationException(IntegrityGuard.DecodeStringTable(11708));
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string FormatLabel(string e)
            {
                string obj;
                // For a null e the result is the empty string, so callers can append it without
                // checking; otherwise delimiter and e follow a decoded prefix.
                if (e != null)
                {
                    obj = IntegrityGuard.DecodeStringTable(11752) + delimiter + IntegrityGuard.DecodeStringTable(11758) + e;
                }
                else
                {
                    obj = "";
                }
                return obj;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void WriteBuffered(string e)
            {
                // Whatever builder currently holds is written in front of every piece, as a prefix
                // on each line.
                writer.Write(builder.ToString() + e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void WriteWithNewLine(string e)
            {
                WriteBuffered(e + lineBreak);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private string EscapeQuotes(string e)
            {
                // Replaces every occurrence of a decoded table string with the literal; a null e
                // throws NullReferenceException because Replace is called on it.
                return e.Replace(IntegrityGuard.DecodeStringTable(11764), "h.KLAfve");
            }
        }

        internal sealed partial class ColumnList : IDictionary, ICollection, IEnumerable
        {
            private IDictionary hashtable;

            /// <summary>
            /// Insertion-ordered list behind Count, positional access, Keys and Values; it must
            /// hold the same pairs as hashtable.
            /// </summary>
            private ArrayList entries;

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public object GetValueAt(int e)
            {
                // No explicit range check here; an out-of-range index throws from the ArrayList
                // indexer instead.
                return ((DictionaryEntry)entries[e]).Value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetValueAt(int e, object o)
            {
                // Valid indexes run from 0 to Count-1; with Count 3, index 3 throws.
                if (e < 0 || e >= Count)
                {
                    throw new ArgumentOutOfRangeException(IntegrityGuard.DecodeStringTable(11770));
                }
                DictionaryEntry dictionaryEntry = (DictionaryEntry)entries[e];
                object key = dictionaryEntry.Key;
                // DictionaryEntry is a struct, so a new entry replaces the old one at the same
                // position with the same key, and hashtable then receives the same value.
                entries[e] = new DictionaryEntry(key, o);
                hashtable[key] = o;
            }

            public int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return entries.Count;
                }
            }

            public bool IsFixedSize
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsReadOnly
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsSynchronized
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public object this[object e]
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return hashtable[e];
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Existing keys are updated at the position IndexOfKey returns, so order is
                    // unchanged; new keys go through Add and are appended.
                    if (hashtable.Contains(e))
                    {
                        hashtable[e] = value;
                        entries[IndexOfKey(e)] = new DictionaryEntry(e, value);
                        return;
                    }
                    Add(e, value);
                }
            }

            public ICollection Keys
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Builds a fresh list in insertion order on each call; later changes to the
                    // ColumnList do not show in it.
                    ArrayList arrayList = new ArrayList();
                    for (int i = 0; i < entries.Count; i++)
                    {
                        arrayList.Add(((DictionaryEntry)entries[i]).Key);
                    }
                    return arrayList;
                }
            }

            public ICollection Values
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    ArrayList arrayList = new ArrayList();
                    for (int i = 0; i < entries.Count; i++)
                    {
                        arrayList.Add(((DictionaryEntry)entries[i]).Value);
                    }
                    return arrayList;
                }
            }

            public object SyncRoot
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Add(object e, object o)
            {
                // hashtable is updated first, so if its Add throws, for example on a duplicate
                // key, entries is left unchanged.
                hashtable.Add(e, o);
                entries.Add(new DictionaryEntry(e, o));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Clear()
            {
                hashtable.Clear();
                entries.Clear();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool Contains(object e)
            {
                return hashtable.Contains(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo(Array e, int o)
            {
                // Copies from hashtable, so element order follows the hashtable, not the insertion
                // order kept in entries.
                hashtable.CopyTo(e, o);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo(DictionaryEntry[] e, int o)
            {
                hashtable.CopyTo(e, o);
            }
        }
    }
}
