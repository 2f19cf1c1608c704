/*
 * Keeps named configuration entries grouped into sections and holds the settings of a text writer
 * that formats them. ReportSection wraps a ColumnList of ConfigEntry objects keyed by name.
 * Options carry a value and an optional comment, while WriteLine and WriteBlankLine add
 * comment-only entries of kind Empty under keys built from a prefix and a running counter.
 * ConfigTable is an ICollection of ReportSection objects keyed by each section's Name, with lookup
 * by position or by name. ConfigWriter's constructor sets default separators, a line break and an
 * empty indent buffer, and records the underlying stream when it is given a StreamWriter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Native.Interop;
using Initialization;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace App.Cryptography
{
    internal sealed partial class AesCipher
    {
        internal sealed partial class ReportSection
        {
            /// <summary>
            /// Returns the names of option entries in the order ColumnList.GetAt yields them.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string[] GetKeys()
            {
                // Names are gathered into an ArrayList first because the number of Option entries
                // is not known until the loop ends; the result array is then sized from that
                // count.
                ArrayList list = new ArrayList();
                ConfigEntry info = null;
                // Walks the entries by position rather than by key, so GetAt supplies each entry,
                // and the count is read again on every pass.
                for (int i = 0; i < GetCount(entries); i++)
                {
                    info = (ConfigEntry)GetKeyAt(entries, i);
                    // Entries of kind Empty, added by WriteLine and WriteBlankLine, are skipped. A
                    // section with no options yields a zero-length array, not null.
                    if (GetKind(info) == EntryKind.Option)
                    {
                        ListAdd(list, GetSettingName(info));
                    }
                }
                string[] sections = new string[ListCount(list)];
                ListCopyTo(list, sections, 0);
                return sections;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool ContainsKey(string sectionName)
            {
                // Relies on the ColumnList indexer returning null for an absent name; a name used
                // by a comment-line entry also counts as present.
                return GetItem(entries, sectionName) != null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetValue(string optionName, string value, string comment)
            {
                ConfigEntry option = null;
                // Updating in place keeps the existing entry object and its kind, so a name
                // already held by a WriteLine entry would get a value while staying of kind Empty.
                if (ContainsKey(optionName))
                {
                    option = (ConfigEntry)GetItem(entries, optionName);
                    // SetSettingComment assigns the entry's Value and SetSettingValue assigns its
                    // Comment, so this pair overwrites both fields with the new value and comment.
                    SetSettingComment(option, value);
                    SetSettingValue(option, comment);
                }
                else
                {
                    // A new option is stored under its own name, so the dictionary key and the
                    // entry's Name match.
                    option = new ConfigEntry(optionName, value, EntryKind.Option, comment);
                    DictionaryAdd(entries, optionName, option);
                }
            }
            /// <summary>
            /// Works like SetValue but keeps any existing comment: an existing entry only has its
            /// Value replaced, and a new entry starts with a null comment.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void AddSetting(string optionName, string value)
            {
                ConfigEntry info = null;
                if (ContainsKey(optionName))
                {
                    info = (ConfigEntry)GetItem(entries, optionName);
                    // Only the Value changes here; the entry's Comment stays as it was.
                    SetSettingComment(info, value);
                }
                else
                {
                    info = new ConfigEntry(optionName, value, EntryKind.Option, null);
                    DictionaryAdd(entries, optionName, info);
                }
            }
            /// <summary>
            /// Records a comment-only line as an entry of kind Empty with a null value, so GetKeys
            /// never lists it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteLine(string comment)
            {
                // The key is a decoded prefix followed by the current lineNumber, so counter
                // values 0 and 1 give two keys that differ only in their trailing digits.
                // Incrementing after the add stops later calls from reusing the key.
                string name = (string)ConcatStrings(IntegrityGuard.DecodeStringTable(11408), lineNumber);
                ConfigEntry info = new ConfigEntry(name, null, EntryKind.Empty, comment);
                DictionaryAdd(entries, name, info);
                lineNumber++;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteBlankLine()
            {
                // A null comment marks a blank line: the entry has neither a value nor a comment.
                WriteLine(null);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Remove(string sectionName)
            {
                // Because of this check, removing an absent name does nothing, so callers need not
                // test for it first.
                if (ContainsKey(sectionName))
                {
                    DictionaryRemove(entries, sectionName);
                }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void Initialize() { ComponentInitializer.Prepare(); }
            /// <summary>
            /// The static helpers below take object and cast it to the concrete type, so passing
            /// the wrong type throws InvalidCastException at the cast instead of failing to
            /// compile.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetCount(object e) { return ((ColumnList)e).Count; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetItem(object e, object o) { return ((ColumnList)e)[o]; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSettingValue(object e) { return ((ConfigEntry)e).Value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetKeyAt(object e, int o) { return ((ColumnList)e).GetAt(o); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static EntryKind GetKind(object e) { return ((ConfigEntry)e).Kind; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSettingName(object e) { return ((ConfigEntry)e).Name; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ListAdd(object e, object o) { return ((ArrayList)e).Add(o); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ListCount(object e) { return ((ArrayList)e).Count; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ListCopyTo(object e, object o, int p) { ((ArrayList)e).CopyTo((Array)o, p); }
            /// <summary>
            /// Assigns the entry's Value field.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetSettingComment(object e, object o) { ((ConfigEntry)e).Value = (string)o; }
            /// <summary>
            /// Assigns the entry's Comment field.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetSettingValue(object e, object o) { ((ConfigEntry)e).Comment = (string)o; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DictionaryAdd(object e, object o, object p) { ((ColumnList)e).Add(o, p); }
            /// <summary>
            /// string.Concat(object, object) uses each argument's string form, so an int counter
            /// becomes its decimal digits and a null argument becomes empty.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object e, object o) { return string.Concat(e, o); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DictionaryRemove(object e, object o) { ((ColumnList)e).Remove(o); }
        }

        /// <summary>
        /// Collection of sections kept in a ColumnList keyed by section name. Every member reaches
        /// the list through static helpers that cast the items field back to ColumnList.
        /// </summary>
        [System.Reflection.DefaultMember("Item")]
        internal class ConfigTable : System.Collections.ICollection, System.Collections.IEnumerable
        {
            /// <summary>
            /// Holds the ColumnList created in the constructor; because it is declared as object,
            /// every use casts it back.
            /// </summary>
            object items;


            /// <summary>
            /// Returns the section at position i by casting whatever ColumnList.GetAt returns.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ReportSection GetSectionAt(int i)
            {
                return (ReportSection)ListItemAt(items, i);
            }
            /// <summary>
            /// A null result from the indexer, when no section has that name, passes through the
            /// cast as null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ReportSection GetSection(string name)
            {
                return (ReportSection)ListGetByKey(items, name);
            }
            public int Count
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return ListCount(items); }
            }
            public object SyncRoot
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return ListSyncRoot(items); }
            }
            public bool IsSynchronized
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get { return ListIsSynchronized(items); }
            }
            /// <summary>
            /// Rejects a section already in the collection, then stores it under its Name. The
            /// check passes the section object itself to ColumnList.Contains, while the stored key
            /// is the name.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Add2(ReportSection section)
            {
                if (ListContains(items, section))
                {
                    throw new System.ArgumentException(IntegrityGuard.DecodeStringTable(11428));
                }
                DictionaryAddSection(items, GetSectionKey(section), section);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Remove(string sectionName)
            {
                DictionaryRemoveSection(items, sectionName);
            }
            /// <summary>
            /// Both copy methods hand the work to ColumnList. CopyToSections reaches it through the
            /// ICollection interface with a typed ReportSection array.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void CopyTo(Array array, int start)
            {
                ListCopyToArray(items, array, start);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void CopyToSections(ReportSection[] array, int start)
            {
                CollectionCopyTo(items, array, start);
            }
            /// <summary>
            /// Returns the enumerator produced by ColumnList.GetEnumerator2, cast to IEnumerator.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public IEnumerator GetEnumerator()
            {
                return (IEnumerator)ListGetEnumerator(items);
            }
            /// <summary>
            /// ComponentInitializer.Prepare runs before the backing list is created.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ConfigTable()
            {
                InitializeCollection();
                items = new ColumnList();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ListItemAt(object e, int o) { return ((ColumnList)e).GetAt(o); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ListGetByKey(object e, object o) { return ((ColumnList)e)[o]; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ListCount(object e) { return ((ColumnList)e).Count; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ListSyncRoot(object e) { return ((ColumnList)e).SyncRoot; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ListIsSynchronized(object e) { return ((ColumnList)e).IsSynchronized; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ListContains(object e, object o) { return ((ColumnList)e).Contains(o); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionKey(object e) { return ((ReportSection)e).Name; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DictionaryAddSection(object e, object o, object p) { ((ColumnList)e).Add(o, p); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DictionaryRemoveSection(object e, object o) { ((ColumnList)e).Remove(o); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ListCopyToArray(object e, object o, int p) { ((ColumnList)e).CopyTo((Array)o, p); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CollectionCopyTo(object e, object o, int p) { ((ICollection)e).CopyTo((Array)o, p); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ListGetEnumerator(object e) { return ((ColumnList)e).GetEnumerator2(); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeCollection() { ComponentInitializer.Prepare(); }
        }
        internal partial class ConfigWriter : IDisposable
        {
            /// <summary>
            /// Number of indent spaces; the Indent setter mirrors it in builder.
            /// </summary>
            int indent;
            bool autoFlush;
            OutputFormat format;
            char delimiter;
            char keyValueSeparator;
            object writer;
            /// <summary>
            /// Set once in the constructor from the decoded string table.
            /// </summary>
            object lineBreak;
            /// <summary>
            /// After each Indent assignment this holds exactly indent spaces, rebuilt from scratch.
            /// </summary>
            object builder; // StringBuilder
            /// <summary>
            /// Stays null unless the constructor was given a StreamWriter.
            /// </summary>
            object baseStream; // Stream
            bool disposed;


            public int Indent
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return indent;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set
                {
                    // Negative values are refused before anything changes, so indent and builder
                    // stay in step.
                    if (value < 0)
                    {
                        throw new ArgumentException(IntegrityGuard.DecodeStringTable(11482));
                    }
                    indent = value;
                    // Clearing the buffer first and then appending value spaces rebuilds the
                    // prefix. Going from 4 to 2, for example, leaves two spaces rather than six.
                    RemoveFromBuilder(builder, 0, GetBuilderLength(builder));
                    for (int i = 0; i < value; i = i + 1)
                    {
                        AppendCharToBuilder(builder, ' ');
                    }
                }
            }
            /// <summary>
            /// The setter only stores the flag; it triggers no flush.
            /// </summary>
            public bool AutoFlush
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return autoFlush;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set
                {
                    autoFlush = value;
                }
            }
            public OutputFormat Format
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return format;
                }
            }
            public char FieldSeparator
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return delimiter;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set
                {
                    delimiter = value;
                }
            }
            public char KeyValueSeparator
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return keyValueSeparator;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set
                {
                    keyValueSeparator = value;
                }
            }
            /// <summary>
            /// Returns null when the writer passed to the constructor was not a StreamWriter.
            /// </summary>
            public System.IO.Stream BaseStream
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return (System.IO.Stream)baseStream;
                }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ConfigWriter(System.IO.TextWriter writer)
            {
                System.IO.StreamWriter sw;
                RunStartupHook();
                // Defaults are ';' between fields and '=' between key and value; both can be
                // changed through their setters.
                delimiter = ';';
                keyValueSeparator = '=';
                lineBreak = IntegrityGuard.DecodeStringTable(11540);
                // Starts empty, which matches the default indent of 0.
                builder = new System.Text.StringBuilder();
                this.writer = writer;
                // The 'as' cast yields null for any other TextWriter, which leaves baseStream
                // null.
                sw = writer as System.IO.StreamWriter;
                if (sw != null)
                {
                    baseStream = GetBaseStream(sw);
                }
            }
        }
    }
}
