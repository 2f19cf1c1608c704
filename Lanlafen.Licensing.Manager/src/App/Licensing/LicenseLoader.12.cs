/*
 * Defines two helpers nested in LicenseLoader: LogWriter, which writes terminated lines to a text
 * writer while tracking a WriterState in QaXBwDgJ0n, and HybridDictionary, an ordered dictionary
 * that keeps each pair both in a keyed table and in an entries list. Public writer calls check the
 * state first, move Start to LineStart, and then hand text to WriteTerminated. WriteTerminated
 * appends the OpJBpv4VCc terminator and passes the text to WriteRaw, which puts xy0B7AUjXX in
 * front. Every dictionary mutation updates table and entries together. Lookups by key read table,
 * while index access, Keys, Values and enumeration follow the list order.
 */
using System;
using System.Collections;
using System.IO;

namespace App.Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal partial class LogWriter : IDisposable
        {
            /// <summary>
            /// Writes an empty terminated line, so the output is just the xy0B7AUjXX prefix and the
            /// terminator. The first write moves the state from Start to LineStart, and it throws
            /// if the writer is already Closed.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteLine()
            {
                EnsureNotClosed();
                if (QaXBwDgJ0n == WriterState.Start)
                    QaXBwDgJ0n = WriterState.LineStart;
                WriteTerminated("");
            }

            /// <summary>
            /// Writes a single comment line made of SgTBBZe5aj, a looked-up separator string and
            /// the text. It follows the same state steps as WriteLine.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteComment(string text)
            {
                EnsureNotClosed();
                if (QaXBwDgJ0n == WriterState.Start)
                    QaXBwDgJ0n = WriterState.LineStart;
                // A null comment does not throw. It produces the same empty terminated line as
                // WriteLine.
                if (text != null)
                    WriteTerminated(SgTBBZe5aj + ResourceStrings.StringTable.oKmsK9LhMR(13074) + text);
                else
                    WriteTerminated("");
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Dispose()
            {
                Dispose(true);
            }

            /// <summary>
            /// The XqcB8CcVXq flag makes a repeated call a no-op, so the text writer and the stream
            /// are each closed at most once. The text writer is closed before the stream. This
            /// method does not change QaXBwDgJ0n.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected virtual void Dispose(bool disposing)
            {
                if (XqcB8CcVXq)
                    return;
                ((TextWriter)CYOBnqs4gR).Close();
                ((Stream)dVCBT9lOwo).Close();
                // The flag is set only after both Close calls return. If either call throws, the
                // flag stays false and a later Dispose tries again.
                XqcB8CcVXq = true;
                // Only the public Dispose passes true, and only then is finalization suppressed.
                if (disposing)
                    GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Wraps the value in double quotes when JYNBmFhlUt is set, then strips the reserved
            /// string. For example, with the flag set, abc becomes "abc" before stripping. A null
            /// value with the flag set turns into a pair of quotes. A null value without the flag
            /// reaches Replace and throws NullReferenceException.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private string FormatValue(string value)
            {
                if (JYNBmFhlUt)
                    return StripReserved("\"" + value + "\"");
                return StripReserved(value);
            }

            /// <summary>
            /// Throws InvalidOperationException unless the writer is InLine. Start and LineStart
            /// are rejected.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void EnsureInLine()
            {
                WriterState state = default(WriterState);

                // A Closed writer throws here, before the switch runs, so the switch never sees
                // the Closed state.
                EnsureNotClosed();
                state = QaXBwDgJ0n;
                switch (state)
                {
                    case WriterState.Start:
                    case WriterState.LineStart:
                        throw new InvalidOperationException(ResourceStrings.StringTable.oKmsK9LhMR(13080));
                    case WriterState.InLine:
                        return;
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void EnsureNotClosed()
            {
                if (QaXBwDgJ0n == WriterState.Closed)
                    throw new InvalidOperationException(ResourceStrings.StringTable.oKmsK9LhMR(13186));
            }

            /// <summary>
            /// Returns an empty string for null. Otherwise it joins four parts in order: a
            /// looked-up string, SgTBBZe5aj, a second looked-up string, and then the text.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private string FormatComment(string text)
            {
                object[] parts = default(object[]);

                if (text == null)
                    return "";
                parts = new object[4];
                parts[0] = ResourceStrings.StringTable.oKmsK9LhMR(13230);
                parts[1] = SgTBBZe5aj;
                parts[2] = ResourceStrings.StringTable.oKmsK9LhMR(13236);
                parts[3] = text;
                return string.Concat(parts);
            }

            /// <summary>
            /// Every write goes through here, so each piece of output starts with
            /// xy0B7AUjXX.ToString().
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void WriteRaw(string text)
            {
                ((TextWriter)CYOBnqs4gR).Write(xy0B7AUjXX.ToString() + text);
            }

            /// <summary>
            /// OpJBpv4VCc is cast to string and appended as the line terminator.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void WriteTerminated(string text)
            {
                WriteRaw(text + (string)OpJBpv4VCc);
            }

            /// <summary>
            /// Removes every occurrence of the looked-up reserved string, not just the first one.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private string StripReserved(string text)
            {
                return text.Replace(ResourceStrings.StringTable.oKmsK9LhMR(13242), "");
            }
        }

        internal sealed partial class HybridDictionary : IDictionary
        {
            /// <summary>
            /// Holds the key-to-value store. It serves Contains, lookup by key, and both CopyTo
            /// overloads.
            /// </summary>
            private object table;
            /// <summary>
            /// Holds the DictionaryEntry pairs in insertion or insert-position order. GetEnumerator
            /// casts it to ArrayList, and Count reads from it.
            /// </summary>
            private object entries;
            public int Count
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return GjifNWZ7bbWNIAXJsvC(entries);
                }
            }

            public bool IsFixedSize
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsReadOnly
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsSynchronized
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public object this[int index]
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return ((DictionaryEntry)tkHmfOZfY3FnebW6vc1(entries, index)).Value;
                }
                // Replaces the value at a position but keeps that entry's key. The same key is
                // then updated in table, so both stores hold the new value.
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set
                {
                    object key = default(object);
                    DictionaryEntry entry = default(DictionaryEntry);

                    // Valid positions run from 0 to Count-1. With Count 2, index 2 throws before
                    // either store is touched.
                    if (index < 0 || index >= Count)
                        throw new ArgumentOutOfRangeException(ResourceStrings.StringTable.oKmsK9LhMR(13248));
                    entry = (DictionaryEntry)tkHmfOZfY3FnebW6vc1(entries, index);
                    key = entry.Key;
                    d2DuwMZ1fs4WpEAsBBN(entries, index, (object)new DictionaryEntry(key, value));
                    zZM9OLZ3sdYsxvyJyH6(table, key, value);
                }
            }

            public object this[object key]
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return Tf45SHZhP34rn84AyR1(table, key);
                }
                // An unknown key falls through to Add, so the new pair lands at the end of the
                // list. A known key keeps its position, found through qihBbCYANy, and only the
                // value is replaced in both stores.
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set
                {
                    if (!QmCN5QZdMgUbSR1hHRA(table, key))
                    {
                        Add(key, value);
                        return;
                    }
                    zZM9OLZ3sdYsxvyJyH6(table, key, value);
                    d2DuwMZ1fs4WpEAsBBN(entries, qihBbCYANy(key), (object)new DictionaryEntry(key, value));
                }
            }

            /// <summary>
            /// Builds a new ArrayList on every call by walking entries in order. The returned list
            /// is a snapshot: later changes to the dictionary do not change it. Values works the
            /// same way.
            /// </summary>
            public ICollection Keys
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    ArrayList keys = default(ArrayList);
                    int i = default(int);

                    keys = new ArrayList();
                    for (i = 0; i < GjifNWZ7bbWNIAXJsvC(entries); i++)
                        mRfIHoZOwUCmNpqyBpi(keys, ((DictionaryEntry)tkHmfOZfY3FnebW6vc1(entries, i)).Key);
                    return keys;
                }
            }

            public ICollection Values
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    ArrayList values = default(ArrayList);
                    int i = default(int);

                    values = new ArrayList();
                    for (i = 0; i < GjifNWZ7bbWNIAXJsvC(entries); i++)
                        mRfIHoZOwUCmNpqyBpi(values, ((DictionaryEntry)tkHmfOZfY3FnebW6vc1(entries, i)).Value);
                    return values;
                }
            }

            /// <summary>
            /// Returns the instance itself. IsSynchronized is false, and nothing shown here takes a
            /// lock.
            /// </summary>
            public object SyncRoot
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return this;
                }
            }

            /// <summary>
            /// Writes to table first. If that call throws, the list append never runs, so entries
            /// stays unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Add(object key, object value)
            {
                NNZ5W7ZqWlLa5oH4Jmf(table, key, value);
                mRfIHoZOwUCmNpqyBpi(entries, (object)new DictionaryEntry(key, value));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Clear()
            {
                JYiqk8ZFs0ew8RKrGgp(table);
                NVkI0cZMlsGdLOZUE0a(entries);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool Contains(object key)
            {
                return QmCN5QZdMgUbSR1hHRA(table, key);
            }

            /// <summary>
            /// Both overloads copy from table rather than entries, so the resulting order may
            /// differ from the order seen when enumerating.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void CopyTo(Array array, int index)
            {
                Fxs2UDZ5fLKNXIuCw1H(table, array, index);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void CopyTo(DictionaryEntry[] array, int index)
            {
                Fxs2UDZ5fLKNXIuCw1H(table, array, index);
            }

            /// <summary>
            /// Accepts positions from 0 to Count inclusive. With Count 3, Insert(3, ...) appends
            /// and Insert(4, ...) throws. The key goes into table first, then the pair is placed
            /// into the list at that position.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Insert(int index, object key, object value)
            {
                if (index < 0 || index > Count)
                    throw new ArgumentOutOfRangeException(ResourceStrings.StringTable.oKmsK9LhMR(13262));
                NNZ5W7ZqWlLa5oH4Jmf(table, key, value);
                YTbLxZZUkAi5NwUxPSL(entries, index, (object)new DictionaryEntry(key, value));
            }

            /// <summary>
            /// Removes the key from table, then removes the list slot at the position qihBbCYANy
            /// reports for that key.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Remove(object key)
            {
                IP11XnZn4SSsmcJQ3Yw(table, key);
                k5UudhZKo6mFThvpr06(entries, qihBbCYANy(key));
            }

            /// <summary>
            /// Only positions at or beyond Count are rejected here with the looked-up message.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RemoveAt(int index)
            {
                if (index >= Count)
                    throw new ArgumentOutOfRangeException(ResourceStrings.StringTable.oKmsK9LhMR(13276));
                // The key is read from the list slot before that slot is removed. Removing the
                // slot first would shift the entries and pick up the wrong key.
                IP11XnZn4SSsmcJQ3Yw(table, ((DictionaryEntry)tkHmfOZfY3FnebW6vc1(entries, index)).Key);
                k5UudhZKo6mFThvpr06(entries, index);
            }

            /// <summary>
            /// All three enumerator methods wrap the live entries list, so enumeration yields
            /// DictionaryEntry pairs in list order.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public IEnumerator GetEnumerator()
            {
                return new DictionaryEnumerator((ArrayList)entries);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            IDictionaryEnumerator IDictionary.GetEnumerator()
            {
                return new DictionaryEnumerator((ArrayList)entries);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return new DictionaryEnumerator((ArrayList)entries);
            }
        }
    }
}
