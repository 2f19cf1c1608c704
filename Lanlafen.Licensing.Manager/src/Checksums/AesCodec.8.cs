/*
 * Keeps named groups of keyed entries in stores that can be read both by key and by index, plus
 * small reader helpers and some writer fields. ErrorReport holds one group: Set and SetValue
 * create a Value-kind ConfigEntry for a new key or update the existing one, Append2 adds
 * Comment-kind entries under generated keys, and GetKeys returns only the Value-kind keys. Node
 * holds ErrorReport groups keyed by their names and forwards its collection members to its own
 * store. Each public member works through a static helper that casts an object-typed field or
 * argument back to its real type before making the call.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        internal sealed class ErrorReport
        {
            /// <summary>
            /// ConfigEntry objects keyed by string. Lookups use the key (GetItem), while GetKeys
            /// and GetRecordAt walk the store by position (GetAt), so both follow the store's own
            /// index order.
            /// </summary>
            private object entries;

            private object name;

            private object comment;

            /// <summary>
            /// Number appended to each generated comment key. It starts at 0 and rises by one on
            /// every Append2 or AppendBlank call, so those keys differ from one another.
            /// </summary>
            private int revision;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ErrorReport(string name, string comment)
            {
                // The store is created before anything else, so every other member can assume
                // entries is non-null.
                entries = new IDictionaryStore();
                this.name = name;
                this.comment = comment;
            }

            /// <summary>
            /// Builds a group with no comment; the comment field stays null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ErrorReport(string name)
                : this(name, null)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public string GetName()
            {
                return (string)name;
            }

            /// <summary>
            /// Returns the comment passed to the constructor, not any entry's value.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public string GetValue()
            {
                return (string)comment;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public int GetCount()
            {
                return CountOf(entries);
            }

            /// <summary>
            /// Returns null when the key is absent. Otherwise it returns the result of the entry's
            /// Key2 method, cast to string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public string Lookup(string key)
            {
                string result = null;
                if (Contains2(key))
                {
                    ConfigEntry entry = (ConfigEntry)GetItem(entries, key);
                    result = (string)GetRecordValue(entry);
                }
                return result;
            }

            /// <summary>
            /// Returns an entry of any kind, comment entries included. Range checking on index is
            /// left to the store's eRsGi1jJs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConfigEntry GetRecordAt(int index)
            {
                return (ConfigEntry)GetAt(entries, index);
            }

            /// <summary>
            /// Walks the store by index and keeps only Value-kind entries, collecting each one's
            /// Section() result. For example, a value entry, then a comment entry, then another
            /// value entry yields a two-element array.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public string[] GetKeys()
            {
                ArrayList arrayList = new ArrayList();
                ConfigEntry entry = null;
                for (int i = 0; i < CountOf(entries); i++)
                {
                    entry = (ConfigEntry)GetAt(entries, i);
                    if (GetKind(entry) == EntryKind.Value)
                    {
                        ListAdd(arrayList, GetRecordKey(entry));
                    }
                }
                // The array is sized after filtering, so it has no empty slots.
                string[] result = new string[ListCount(arrayList)];
                ListCopyTo(arrayList, result, 0);
                return result;
            }

            /// <summary>
            /// A key counts as absent whenever the indexer gives null, including a key mapped to a
            /// null item.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool Contains2(string key)
            {
                return GetItem(entries, key) != null;
            }

            /// <summary>
            /// For an existing key, the value goes through ecR7pjf6N and the comment through
            /// eUdBKHv4Q, and the entry keeps its kind and its place. For a new key, a Value entry
            /// carrying the comment is added to the store.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Set(string key, string value, string comment)
            {
                ConfigEntry entry = null;
                if (Contains2(key))
                {
                    entry = (ConfigEntry)GetItem(entries, key);
                    AddRecordValue(entry, value);
                    SetRecordName(entry, comment);
                }
                else
                {
                    entry = new ConfigEntry(key, value, EntryKind.Value, comment);
                    DictAdd(entries, key, entry);
                }
            }

            /// <summary>
            /// Works like Set, but an existing entry's comment is left untouched, and a new entry
            /// gets a null comment.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetValue(string key, string value)
            {
                ConfigEntry entry = null;
                if (Contains2(key))
                {
                    entry = (ConfigEntry)GetItem(entries, key);
                    AddRecordValue(entry, value);
                }
                else
                {
                    entry = new ConfigEntry(key, value, EntryKind.Value, null);
                    DictAdd(entries, key, entry);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Append2(string text)
            {
                // The key is a string-table entry followed by the current revision as text.
                // Successive calls with revision 0, 1 and 2 get keys ending in "0", "1" and "2".
                string key = (string)Concat(StringLookup.LiteralTable.GetString(11368), revision);
                // Comment entries carry no value. GetKeys skips them because their kind is not
                // Value.
                ConfigEntry entry = new ConfigEntry(key, null, EntryKind.Comment, text);
                DictAdd(entries, key, entry);
                revision++;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AppendBlank()
            {
                // Adds a comment entry with null text, which still uses up one revision number.
                Append2(null);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Remove3(string key)
            {
                // A missing key is a no-op, so DictRemove is only reached for keys that resolve to
                // a non-null item.
                if (Contains2(key))
                {
                    DictRemove(entries, key);
                }
            }

            /// <summary>
            /// The static helpers below take object parameters and cast them to IDictionaryStore,
            /// ConfigEntry, ArrayList or Array. An argument of the wrong type throws
            /// InvalidCastException at the cast.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int CountOf(object store)
            {
                return ((IDictionaryStore)store).Count;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetItem(object store, object key)
            {
                return ((IDictionaryStore)store)[key];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetRecordValue(object entry)
            {
                return ((ConfigEntry)entry).Key2();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetAt(object store, int index)
            {
                return ((IDictionaryStore)store).eRsGi1jJs(index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static EntryKind GetKind(object entry)
            {
                return ((ConfigEntry)entry).Kind();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetRecordKey(object entry)
            {
                return ((ConfigEntry)entry).Section();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ListAdd(object list, object item)
            {
                return ((ArrayList)list).Add(item);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ListCount(object list)
            {
                return ((ArrayList)list).Count;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ListCopyTo(object list, object array, int index)
            {
                ((ArrayList)list).CopyTo((Array)array, index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddRecordValue(object entry, object value)
            {
                ((ConfigEntry)entry).ecR7pjf6N((string)value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void SetRecordName(object entry, object value)
            {
                ((ConfigEntry)entry).eUdBKHv4Q((string)value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DictAdd(object store, object key, object item)
            {
                ((IDictionaryStore)store).Add(key, item);
            }

            /// <summary>
            /// Uses the object overload of string.Concat, which turns the int revision into its
            /// decimal text. Revision 12 appends "12".
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object Concat(object first, object second)
            {
                return string.Concat(first, second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DictRemove(object store, object key)
            {
                ((IDictionaryStore)store).Remove(key);
            }
        }

        internal partial class InputSource : IDisposable
        {
            /// <summary>
            /// TextReader.Read consumes one character and returns it as an int, or -1 at the end of
            /// input.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ReadChar(object reader)
            {
                return ((TextReader)reader).Read();
            }

            /// <summary>
            /// TextReader.Peek returns the next character without consuming it, or -1 when none is
            /// available, so a caller can look one character ahead.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int PeekChar(object reader)
            {
                return ((TextReader)reader).Peek();
            }
        }

        /// <summary>
        /// Collection of ErrorReport groups, stored in an IDictionaryStore under each group's name.
        /// </summary>
        [DefaultMember("Item")]
        internal class Node : ICollection, IEnumerable
        {
            private object items;

            /// <summary>
            /// Position-based access through the store's eRsGi1jJs, matching the index order
            /// ErrorReport uses for its entries.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public ErrorReport GetSettingAt(int index)
            {
                return (ErrorReport)GetItemAt(items, index);
            }

            /// <summary>
            /// The store's indexer is used directly, so the result for an unknown name is whatever
            /// that indexer returns.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public ErrorReport GetSettingByName(string name)
            {
                return (ErrorReport)GetItemByKey(items, name);
            }

            public int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return CountOf(items);
                }
            }

            /// <summary>
            /// Both synchronization properties forward to the underlying store, so locking on
            /// SyncRoot locks the same object the store reports.
            /// </summary>
            public object SyncRoot
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GetSyncRoot(items);
                }
            }

            public bool IsSynchronized
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GetIsSynchronized(items);
                }
            }

            /// <summary>
            /// Throws ArgumentException with a string-table message when ContainsItem returns true
            /// for the passed section object. Otherwise the group is stored.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Add2(ErrorReport section)
            {
                if (ContainsItem(items, section))
                {
                    throw new ArgumentException(StringLookup.LiteralTable.GetString(11388));
                }
                // The key is the section's GetName result, which is what GetSettingByName and
                // Remove2 later look up.
                DictAdd(items, GetSettingName(section), section);
            }

            /// <summary>
            /// Forwards straight to the store with no presence check, unlike ErrorReport.Remove3,
            /// so what happens with an unknown name depends on the store's Remove.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Remove2(string name)
            {
                DictRemove(items, name);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo(Array array, int index)
            {
                CopyToArray(items, array, index);
            }

            /// <summary>
            /// Goes through an ICollection cast rather than the IDictionaryStore CopyTo used by
            /// CopyTo. The elements are ErrorReport groups only if the store's ICollection copy
            /// yields them.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo3(ErrorReport[] array, int index)
            {
                CopyToCollection(items, array, index);
            }

            /// <summary>
            /// Enumeration yields whatever the store's GetEnumerator2 produces.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public IEnumerator GetEnumerator()
            {
                return (IEnumerator)GetEnumeratorOf(items);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public Node()
            {
                // The store is created here, so every Node member can assume items is non-null.
                items = new IDictionaryStore();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetItemAt(object store, int index)
            {
                return ((IDictionaryStore)store).eRsGi1jJs(index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetItemByKey(object store, object key)
            {
                return ((IDictionaryStore)store)[key];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int CountOf(object store)
            {
                return ((IDictionaryStore)store).Count;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetSyncRoot(object store)
            {
                return ((IDictionaryStore)store).SyncRoot;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool GetIsSynchronized(object store)
            {
                return ((IDictionaryStore)store).IsSynchronized;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ContainsItem(object store, object key)
            {
                return ((IDictionaryStore)store).Contains(key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetSettingName(object section)
            {
                return ((ErrorReport)section).GetName();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DictAdd(object store, object key, object item)
            {
                ((IDictionaryStore)store).Add(key, item);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DictRemove(object store, object key)
            {
                ((IDictionaryStore)store).Remove(key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CopyToArray(object store, object array, int index)
            {
                ((IDictionaryStore)store).CopyTo((Array)array, index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CopyToCollection(object store, object array, int index)
            {
                ((ICollection)store).CopyTo((Array)array, index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorOf(object store)
            {
                return ((IDictionaryStore)store).GetEnumerator2();
            }
        }

        internal partial class IndentWriter : IDisposable
        {
            /// <summary>
            /// Returned by GetPosition; nothing else in this class reads it.
            /// </summary>
            private int indentLevel;

            private bool isOpen;

            private ReaderState readerState;

            private char previousChar;

            private char currentChar;

            private object source;

            private object buffer;

            private object buffer2;

            private object baseStream;

            private bool disposed;

            /// <summary>
            /// Reports indentLevel, not a position in source or baseStream.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public int GetPosition()
            {
                return indentLevel;
            }
        }
    }
}
