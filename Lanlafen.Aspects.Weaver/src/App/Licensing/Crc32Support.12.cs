/*
 * Keeps an insertion-ordered dictionary by pairing a Hashtable for key lookup with an ArrayList of
 * DictionaryEntry values that records order. It also holds an enumerator that walks that list by
 * position and a class that only stores fields. Every mutating member of IndexedDictionary updates
 * both stores, hash first, so the Hashtable's checks on null and duplicate keys run before the
 * list changes. Lookups and Contains go to the Hashtable, while Keys, Values and enumeration read
 * the list and so follow insertion order. Storage access goes through small static helpers that
 * cast an object argument to ArrayList or Hashtable.
 */
using System;
using System.Collections;
using System.Drawing;

namespace App.Licensing
{
    internal sealed partial class Crc32Support
    {
        internal sealed partial class IndexedDictionary : IDictionary, ICollection, IEnumerable
        {
            /// <summary>
            /// Both stores start empty, and from here on they must hold the same keys; each mutator
            /// below keeps that by changing both.
            /// </summary>
            public IndexedDictionary()
            {
                keys = new Hashtable();
                order = new ArrayList();
                InitializeBase(this);
            }

            /// <summary>
            /// Reading a missing key returns null, as Hashtable's indexer does. Writing an existing
            /// key replaces the value in the table and the DictionaryEntry at that key's list
            /// position, so the key keeps its place; a new key is appended through Add. For
            /// example, with keys a, b, c, setting this[b] leaves the order a, b, c.
            /// </summary>
            public object this[object key]
            {
                get
                {
                    return GetHashItem(keys, key);
                }
                set
                {
                    if (HashContains(keys, key))
                    {
                        SetHashItem(keys, key, value);
                        SetListItem(order, IndexOfKey(key), new DictionaryEntry(key, value));
                    }
                    else
                    {
                        Add(key, value);
                    }
                }
            }

            /// <summary>
            /// Builds a fresh ArrayList on each call by walking the order list, so keys come out in
            /// insertion order and later changes to the dictionary do not show up in the returned
            /// collection.
            /// </summary>
            public ICollection Keys
            {
                get
                {
                    ArrayList result = new ArrayList();
                    for (int i = 0; i < ListCount(order); i++)
                    {
                        ListAdd(result, ((DictionaryEntry)GetListItem(order, i)).Key);
                    }
                    return result;
                }
            }

            /// <summary>
            /// Uses the same snapshot walk as Keys, so position i in Keys and position i in Values
            /// belong to one entry.
            /// </summary>
            public ICollection Values
            {
                get
                {
                    ArrayList result = new ArrayList();
                    for (int i = 0; i < ListCount(order); i++)
                    {
                        ListAdd(result, ((DictionaryEntry)GetListItem(order, i)).Value);
                    }
                    return result;
                }
            }

            /// <summary>
            /// Returns the dictionary itself as the lock object.
            /// </summary>
            public object SyncRoot
            {
                get { return this; }
            }

            /// <summary>
            /// Hashtable.Add runs first and throws on a null or duplicate key, so a rejected key
            /// never reaches the order list and the two stores stay in step.
            /// </summary>
            public void Add(object key, object value)
            {
                HashAdd(keys, key, value);
                ListAdd(order, new DictionaryEntry(key, value));
            }

            public void Clear()
            {
                HashClear(keys);
                ListClear(order);
            }

            public bool Contains(object key)
            {
                return HashContains(keys, key);
            }

            /// <summary>
            /// Copies DictionaryEntry items from the Hashtable, not from the order list, so the
            /// copy follows hash order rather than insertion order.
            /// </summary>
            public void CopyTo(Array array, int index)
            {
                HashCopyTo(keys, array, index);
            }

            /// <summary>
            /// Goes through the same Hashtable copy as CopyTo, into a typed DictionaryEntry array.
            /// </summary>
            public void CopyTo3(DictionaryEntry[] array, int index)
            {
                HashCopyTo(keys, array, index);
            }

            /// <summary>
            /// Accepts an index up to Count, where Count itself appends; a larger index throws
            /// before either store changes. The table is updated before the list, so a duplicate
            /// key throws without shifting any entries.
            /// </summary>
            public void Insert2(int index, object key, object value)
            {
                if (index > Count)
                {
                    throw new ArgumentOutOfRangeException(StringTable.Lookup.GetString(9894));
                }
                HashAdd(keys, key, value);
                ListInsert(order, index, new DictionaryEntry(key, value));
            }

            /// <summary>
            /// Removes from the table, then finds the key's position by a linear scan of the list.
            /// The key is expected to be present: a missing key yields -1 from IndexOfKey, and
            /// ArrayList.RemoveAt throws on that.
            /// </summary>
            public void Remove(object key)
            {
                HashRemove(keys, key);
                ListRemoveAt(order, IndexOfKey(key));
            }

            /// <summary>
            /// Reads the key stored at the position, removes it from the table, then removes the
            /// list slot, which shifts later entries down by one. For example, removing index 0
            /// from a, b, c leaves b at 0 and c at 1.
            /// </summary>
            public void RemoveAt2(int index)
            {
                if (index >= Count)
                {
                    throw new ArgumentOutOfRangeException(StringTable.Lookup.GetString(9908));
                }
                HashRemove(keys, ((DictionaryEntry)GetListItem(order, index)).Key);
                ListRemoveAt(order, index);
            }

            /// <summary>
            /// All three enumerator entry points hand the live order list to DictionaryEnumerator,
            /// so enumeration follows insertion order and sees changes made to the list while it
            /// runs.
            /// </summary>
            public IEnumerator GetEnumerator2()
            {
                return new DictionaryEnumerator((ArrayList)order);
            }

            IDictionaryEnumerator IDictionary.GetEnumerator()
            {
                return new DictionaryEnumerator((ArrayList)order);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return new DictionaryEnumerator((ArrayList)order);
            }

            /// <summary>
            /// Searches the order list linearly using each stored key's Equals, so cost grows with
            /// the entry count; returns -1 when nothing matches. Stored keys cannot be null because
            /// Hashtable.Add rejects null before the list is touched.
            /// </summary>
            private int IndexOfKey(object key)
            {
                for (int i = 0; i < ListCount(order); i++)
                {
                    DictionaryEntry entry = (DictionaryEntry)GetListItem(order, i);
                    if (entry.Key.Equals(key))
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Each static helper from here casts its object argument to ArrayList or Hashtable and
            /// forwards one call; an argument of any other type throws InvalidCastException.
            /// </summary>
            internal static int ListCount(object list)
            {
                return ((ArrayList)list).Count;
            }

            internal static object GetListItem(object list, int index)
            {
                return ((ArrayList)list)[index];
            }

            internal static void SetListItem(object list, int index, object value)
            {
                ((ArrayList)list)[index] = value;
            }

            internal static void SetHashItem(object table, object key, object value)
            {
                ((Hashtable)table)[key] = value;
            }

            internal static object GetHashItem(object table, object key)
            {
                return ((Hashtable)table)[key];
            }

            internal static bool HashContains(object table, object key)
            {
                return ((Hashtable)table).Contains(key);
            }

            internal static int ListAdd(object list, object value)
            {
                return ((ArrayList)list).Add(value);
            }

            internal static void HashAdd(object table, object key, object value)
            {
                ((Hashtable)table).Add(key, value);
            }

            internal static void HashClear(object table)
            {
                ((Hashtable)table).Clear();
            }

            internal static void ListClear(object list)
            {
                ((ArrayList)list).Clear();
            }

            /// <summary>
            /// Hashtable.CopyTo writes DictionaryEntry values starting at index and throws if the
            /// array has too little room.
            /// </summary>
            internal static void HashCopyTo(object table, object array, int index)
            {
                ((Hashtable)table).CopyTo((Array)array, index);
            }

            internal static void ListInsert(object list, int index, object value)
            {
                ((ArrayList)list).Insert(index, value);
            }

            internal static void HashRemove(object table, object key)
            {
                ((Hashtable)table).Remove(key);
            }

            internal static void ListRemoveAt(object list, int index)
            {
                ((ArrayList)list).RemoveAt(index);
            }
        }

        internal sealed partial class DictionaryEnumerator : IDictionaryEnumerator, IEnumerator
        {
            /// <summary>
            /// Holds the current position: -1 before the first MoveNext, and at or past the list
            /// count once enumeration has ended.
            /// </summary>
            private int index;
            private object list;

            /// <summary>
            /// Keeps a reference to the caller's list, not a copy, so each access reads the entries
            /// as they stand at that moment.
            /// </summary>
            internal DictionaryEnumerator(ArrayList list)
            {
                index = -1;
                InitializeBase(this);
                this.list = list;
            }

            /// <summary>
            /// Throws InvalidOperationException for any index outside 0 to count minus one, which
            /// covers both before the first MoveNext and after MoveNext has returned false.
            /// </summary>
            object IEnumerator.Current
            {
                get
                {
                    if (index < 0 || index >= ListCount(list))
                    {
                        throw new InvalidOperationException();
                    }
                    return GetListItem(list, index);
                }
            }

            /// <summary>
            /// Applies the same bound check as Current, then casts the item to DictionaryEntry,
            /// which holds for the lists IndexedDictionary builds.
            /// </summary>
            public DictionaryEntry CurrentEntry()
            {
                if (index < 0 || index >= ListCount(list))
                {
                    throw new InvalidOperationException();
                }
                return (DictionaryEntry)GetListItem(list, index);
            }

            public DictionaryEntry Entry
            {
                get { return CurrentEntry(); }
            }

            /// <summary>
            /// Key and Value both go through Entry, so they throw in the same out-of-range cases.
            /// </summary>
            public object Key
            {
                get { return Entry.Key; }
            }

            public object Value
            {
                get { return Entry.Value; }
            }

            /// <summary>
            /// Advances first, then tests the bound. With two entries, successive calls give index
            /// 0 and true, then 1 and true, then 2 and false; further calls keep incrementing and
            /// keep returning false.
            /// </summary>
            public bool MoveNext()
            {
                index++;
                if (index >= ListCount(list))
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Going back to -1 places the enumerator before the first entry, so the next MoveNext
            /// lands on index 0.
            /// </summary>
            public void Reset()
            {
                index = -1;
            }

            internal static int ListCount(object list)
            {
                return ((ArrayList)list).Count;
            }

            internal static object GetListItem(object list, int index)
            {
                return ((ArrayList)list)[index];
            }
        }

        internal sealed partial class ExportState
        {
            /// <summary>
            /// ExportState only holds fields and has no members that act on them. Each field starts
            /// at its type's default: false, null, 0, DateTime.MinValue, Color.Empty, or the zero
            /// value of License.EvaluationType.
            /// </summary>
            public bool IsInitialized;
            public bool IsLoaded;
            public bool IsEnabled2;
            public bool IsTrial;
            public object Caption;
            public object FooterText;
            public object BodyText;
            public object Description;
            public bool IsVisible;
            public object Prefix;
            public bool IsRegistered2;
            public bool IsLocked2;
            public bool IsUpgradeAvailable;
            public bool IsEnabled;
            public bool HasWarning;
            public bool IsChecked;
            public bool IsSuspended;
            public bool IsExpanded;
            public bool IsVisible2;
            public bool IsEnabled3;
            public bool IsReadOnly2;
            public bool IsCompact;
            public bool IsFirstRun;
            public bool IsSaved;
            public bool IsSelected;
            public bool IsFocused;
            public bool IsHighlighted;
            public bool IsFocused2;
            public bool IsCollapsed;
            public int Priority;
            public bool IsBlocked;
            public bool IsReadOnly;
            public object Footer;
            public object Header;
            public bool IsTimedOut;
            public bool IsCancelled;
            public bool IsSynced;
            public bool IsCompleted;
            public bool IsEnlarged;
            public bool IsHidden;
            public bool IsDirty;
            public bool IsCached;
            /// <summary>
            /// AlgorithmHolder and Data are the only internal fields; every other field is public.
            /// </summary>
            internal object AlgorithmHolder;
            public object Comment;
            public object Notes;
            public object Owner;
            public object Author;
            public object Category;
            public object Tag;
            public bool IsPinned;
            public bool IsLocked;
            public bool IsRunning2;
            public bool IsArchived;
            public bool IsDeleted;
            public bool IsPublished;
            public bool IsFailed;
            /// <summary>
            /// DateTime is a struct, so CreatedAt and ExpiryDate start at DateTime.MinValue rather
            /// than null.
            /// </summary>
            public DateTime CreatedAt;
            public object Suffix;
            public bool IsWarned;
            public bool IsActivated;
            public bool IsExpired;
            public bool IsRegistered;
            public bool IsVerified;
            public bool IsImported;
            public bool IsEncrypted;
            public int Width;
            public int Index;
            public bool IsTrialExtended;
            public License.EvaluationType Edition;
            public int Depth;
            public int Retries;
            public int Height;
            public int DeviceCount;
            public bool IsPending;
            public object Key;
            public object Name;
            public bool IsRunning;
            public bool IsBusy;
            public bool IsClosed;
            public object Value;
            public object Icon;
            public object Path;
            public object Url;
            public object Source;
            public object Target;
            /// <summary>
            /// Color is a struct, so BackColor and BorderColor start as Color.Empty rather than
            /// null.
            /// </summary>
            public Color BackColor;
            public Color BorderColor;
            public bool IsOffline;
            public bool IsSupported;
            public object MachineId;
            public bool IsUpgradable;
            public bool HasSupport;
            public object ReportSource;
            public object ContactEmail;
            public bool IsNetworked;
            public DateTime ExpiryDate;
            public bool IsPerpetual;
            public License.EvaluationType EvaluationKind;
            public int LicenseCount;
            public object Lookup;
            public bool IsPrinted;
            internal object Data;
        }
    }
}
