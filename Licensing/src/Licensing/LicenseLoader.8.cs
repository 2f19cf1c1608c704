/*
 * Three nested parts of the loader work together here: LicenseRecord methods add, update and
 * remove named entries in its map; ItemHandler keeps LicenseRecord objects keyed by name; and
 * MarkupWriter writes section, value and attribute lines to a TextWriter. The writer tracks a
 * WriterState. OpenElement or WriteValue must move it to Section before WriteAttribute or
 * WriteQualifiedAttribute are accepted. After Close3 sets Closed, every write method throws. Each
 * line is emitted through WriteWithSuffix.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using v;

namespace Licensing
{
    internal sealed partial class LicenseLoader
    {
        internal sealed partial class LicenseRecord
        {
            /// <summary>
            /// Updates or adds an entry. An existing entry keeps its place and gets the new value,
            /// and the comment is passed to SetComment even when it is null. A missing name gets a
            /// new Value entry appended.
            /// </summary>
            public void Insert2(string name, string value, string comment)
            {
                ConfigEntry entry = null;
                if (ContainsKey(name))
                {
                    entry = (ConfigEntry)((OrderedMap)items)[name];
                    entry.SetValue(value);
                    entry.SetComment(comment);
                }
                else
                {
                    entry = new ConfigEntry(name, value, EntryKind.Value, comment);
                    ((OrderedMap)items).Add(name, entry);
                }
            }

            /// <summary>
            /// Works like Insert2 but leaves an existing entry's comment alone. A new entry is
            /// created with a null comment.
            /// </summary>
            public void Store(string name, string value)
            {
                ConfigEntry entry = null;
                if (ContainsKey(name))
                {
                    entry = (ConfigEntry)((OrderedMap)items)[name];
                    entry.SetValue(value);
                }
                else
                {
                    entry = new ConfigEntry(name, value, EntryKind.Value, null);
                    ((OrderedMap)items).Add(name, entry);
                }
            }

            public void AddGenerated(string comment)
            {
                // Builds the key from a resource prefix and the pending counter, so each call
                // makes a new key while the counter grows. For example, with pending at 3 the key
                // ends in 3 and pending becomes 4.
                string name = string.Concat(ResourceKeys.abj(12092), (object)pending);
                ConfigEntry entry = new ConfigEntry(name, null, EntryKind.Comment, comment);
                ((OrderedMap)items).Add(name, entry);
                // The counter advances only after Add has returned.
                pending++;
            }

            public void AddAnonymous()
            {
                // Adds a Comment entry whose comment text is null.
                AddGenerated(null);
            }

            /// <summary>
            /// An unknown name is ignored here and never reaches Remove.
            /// </summary>
            public void RemoveNamed(string name)
            {
                if (ContainsKey(name))
                {
                    ((OrderedMap)items).Remove(name);
                }
            }
        }

        /// <summary>
        /// Collection of LicenseRecord objects stored in an OrderedMap under each record's Name().
        /// The ICollection members forward straight to that map.
        /// </summary>
        [DefaultMember("Item")]
        internal class ItemHandler : ICollection, IEnumerable
        {
            private object elements;

            /// <summary>
            /// Looks up by position through GetEntryValue. The string overload looks up by key
            /// instead.
            /// </summary>
            public LicenseRecord GetItem(int index)
            {
                return (LicenseRecord)((OrderedMap)elements).GetEntryValue(index);
            }

            public LicenseRecord GetItem(string name)
            {
                return (LicenseRecord)((OrderedMap)elements)[name];
            }

            public int Count
            {
                get
                {
                    return ((OrderedMap)elements).Count;
                }
            }

            public object SyncRoot
            {
                get
                {
                    return ((OrderedMap)elements).SyncRoot;
                }
            }

            public bool IsSynchronized
            {
                get
                {
                    return ((OrderedMap)elements).IsSynchronized;
                }
            }

            public void AddElement(LicenseRecord record)
            {
                // Throws ArgumentException when the map reports that it contains the record.
                // Otherwise the record is added under record.Name().
                if (((OrderedMap)elements).Contains(record))
                    throw new ArgumentException(ResourceKeys.abj(12112));
                ((OrderedMap)elements).Add(record.Name(), record);
            }

            public void RemoveByName(string name)
            {
                ((OrderedMap)elements).Remove(name);
            }

            public void CopyTo(Array array, int index)
            {
                ((OrderedMap)elements).CopyTo(array, index);
            }

            /// <summary>
            /// Goes through the non-generic ICollection.CopyTo, so the typed array is filled the
            /// same way as in CopyTo.
            /// </summary>
            public void CopyElementsTo(LicenseRecord[] array, int index)
            {
                ((ICollection)elements).CopyTo(array, index);
            }

            public IEnumerator GetEnumerator()
            {
                return (IEnumerator)((OrderedMap)elements).GetEnumerator2();
            }

            public ItemHandler()
            {
                elements = new OrderedMap();
            }
        }

        internal partial class MarkupWriter : IDisposable
        {
            /// <summary>
            /// depth is the indent width. SetDepth keeps buffer filled with exactly that many
            /// spaces.
            /// </summary>
            private int depth;
            private bool quoting;
            private WriterState state;
            private char Delimiter;
            private char assignOp;
            private object target;
            private object indentText;
            private object buffer;
            private object stream;
            private bool disposed;

            public int GetDepth()
            {
                return depth;
            }

            /// <summary>
            /// Rejects negative values, then clears buffer and refills it. For example, SetDepth(4)
            /// leaves four spaces in buffer.
            /// </summary>
            public void SetDepth(int value)
            {
                if (value < 0)
                    throw new ArgumentException(ResourceKeys.abj(12166));
                depth = value;
                ((StringBuilder)buffer).Remove(0, ((StringBuilder)buffer).Length);
                for (int index = 0; index < value; index++)
                {
                    ((StringBuilder)buffer).Append(' ');
                }
            }

            public bool GetQuoting()
            {
                return quoting;
            }

            public void SetQuoting(bool value)
            {
                quoting = value;
            }

            public WriterState GetState()
            {
                return state;
            }

            public char GetSeparator()
            {
                return Delimiter;
            }

            public void SetSeparator(char value)
            {
                Delimiter = value;
            }

            public char GetAssignOp()
            {
                return assignOp;
            }

            public void SetAssignOp(char value)
            {
                assignOp = value;
            }

            public Stream GetStream()
            {
                return (Stream)stream;
            }

            /// <summary>
            /// Sets the defaults to ';' as separator and '=' as the assignment character. If the
            /// writer is a StreamWriter, its BaseStream is kept for GetStream and Dispose;
            /// otherwise stream stays null.
            /// </summary>
            public MarkupWriter(TextWriter writer)
            {
                Delimiter = ';';
                assignOp = '=';
                indentText = ResourceKeys.abj(12224);
                buffer = new StringBuilder();
                target = writer;
                StreamWriter streamWriter = writer as StreamWriter;
                if (streamWriter != null)
                    stream = streamWriter.BaseStream;
            }

            /// <summary>
            /// Closes only the TextWriter and marks the writer Closed, so later writes fail in
            /// EnsureNotClosed.
            /// </summary>
            public void Close3()
            {
                ((TextWriter)target).Close();
                state = WriterState.Closed;
            }

            public void Flush2()
            {
                ((TextWriter)target).Flush();
            }

            public override string ToString()
            {
                return target.ToString();
            }

            public void OpenElement(string name)
            {
                EnsureNotClosed();
                // Entering Section is what ValidateState checks before attribute writes.
                state = WriterState.Section;
                WriteWithSuffix(string.Concat(ResourceKeys.abj(12232), name, ResourceKeys.abj(12238)));
            }

            public void WriteValue(string name, string value)
            {
                EnsureNotClosed();
                state = WriterState.Section;
                // Also moves the writer to Section. The value goes through BuildLine before the
                // line is written.
                WriteWithSuffix(string.Concat(ResourceKeys.abj(12244), name, ResourceKeys.abj(12250), BuildLine(value)));
            }

            public void WriteAttribute(string name, string value)
            {
                ValidateState();
                // Composes the name, a resource string, assignOp, another resource string and the
                // formatted value. Throws unless the state is Section.
                WriteWithSuffix(string.Concat(new object[] { name, ResourceKeys.abj(12256), assignOp, ResourceKeys.abj(12262), FormatValue(value) }));
            }

            public void WriteQualifiedAttribute(string name, string value, string suffix)
            {
                ValidateState();
                // Same as WriteAttribute, with the suffix run through BuildLine and appended at
                // the end.
                WriteWithSuffix(string.Concat(new object[] { name, ResourceKeys.abj(12268), assignOp, ResourceKeys.abj(12274), FormatValue(value), BuildLine(suffix) }));
            }

            public void EndElement()
            {
                EnsureNotClosed();
                // Start moves to Prolog, not Section, so attribute writes still throw afterwards.
                // Other states are left as they are.
                if (state == WriterState.Start)
                    state = WriterState.Prolog;
                WriteWithSuffix("");
            }

            public void WriteText(string text)
            {
                EnsureNotClosed();
                if (state == WriterState.Start)
                    state = WriterState.Prolog;
                // Non-null text is written after the Delimiter and a resource string. Null text
                // writes an empty line body.
                if (text != null)
                    WriteWithSuffix(string.Concat(Delimiter, ResourceKeys.abj(12280), text));
                else
                    WriteWithSuffix("");
            }

            public void Dispose()
            {
                Dispose(true);
            }

            protected virtual void Dispose(bool disposing)
            {
                // The disposed flag turns repeat calls into no-ops. The writer is closed first,
                // then the kept base stream if one exists.
                if (disposed)
                    return;
                ((TextWriter)target).Close();
                if (stream != null)
                    ((Stream)stream).Close();
                disposed = true;
                if (disposing)
                    GC.SuppressFinalize(this);
            }

            private string FormatValue(string value)
            {
                // With quoting on, the value is wrapped in double quotes before RemoveToken. For
                // example, abc becomes "abc" and is then passed on.
                if (quoting)
                    return RemoveToken(string.Concat('"', value, '"'));
                return RemoveToken(value);
            }

            private void ValidateState()
            {
                EnsureNotClosed();
                // Start and Prolog mean no section has been opened yet, so they throw. Section
                // returns normally, and any state not listed falls through without throwing.
                switch (state)
                {
                    case WriterState.Start:
                    case WriterState.Prolog:
                        throw new InvalidOperationException(ResourceKeys.abj(12286));
                    case WriterState.Closed:
                        throw new InvalidOperationException(ResourceKeys.abj(12348));
                    case WriterState.Section:
                        return;
                }
            }

            private void EnsureNotClosed()
            {
                if (state == WriterState.Closed)
                    throw new InvalidOperationException(ResourceKeys.abj(12392));
            }
        }
    }
}
