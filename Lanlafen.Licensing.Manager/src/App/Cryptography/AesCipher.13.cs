/*
 * Keeps a dictionary that remembers insertion order by holding every pair twice: a Hashtable for
 * key lookup and an ArrayList of DictionaryEntry items for position. Insert2, Remove and RemoveAt2
 * update both stores so that they hold the same keys. The enumerators walk the ArrayList, so pairs
 * come back in list order. The static helpers take plain object arguments and cast them to
 * Hashtable or ArrayList, and a wrong type throws InvalidCastException. ArchiveWriter is a
 * separate holder of fields with no behaviour of its own.
 */
using Native.Interop;

namespace App.Cryptography {
    internal sealed partial class AesCipher {
        internal sealed partial class ColumnList : System.Collections.IDictionary, System.Collections.ICollection, System.Collections.IEnumerable {
            /// <summary>
            /// The two stores start empty together, and every mutating method must touch both or
            /// lookups and enumeration will disagree.
            /// </summary>
            public ColumnList() {
                hashtable = new System.Collections.Hashtable();
                entries = new System.Collections.ArrayList();
            }

            /// <summary>
            /// Places the pair at list position index; index equal to Count appends, so with Count
            /// 3 an index of 3 appends and an index of 4 throws.
            /// </summary>
            public void Insert2(int index, object key, object value) {
                if (index > Count) {
                    throw new System.ArgumentOutOfRangeException(IntegrityGuard.DecodeStringTable(11784));
                }
                // The hashtable is updated first because Hashtable.Add throws on a duplicate or
                // null key, which stops the method before the list gains an entry with no matching
                // table key.
                HashtableAdd(hashtable, key, value);
                ListInsert(entries, index, new System.Collections.DictionaryEntry(key, value));
            }

            /// <summary>
            /// Removing an absent key does nothing: Hashtable.Remove ignores missing keys and
            /// IndexOfKey then returns -1, so the list is left alone.
            /// </summary>
            public void Remove(object key) {
                HashtableRemove(hashtable, key);
                // The position comes from a linear scan, so this removal costs time in proportion
                // to the number of entries.
                int index = IndexOfKey(key);
                if (index >= 0) {
                    ListRemoveAt(entries, index);
                }
            }

            /// <summary>
            /// Only the upper bound is checked here; a negative index makes the list lookup in the
            /// next step throw before the hashtable is changed.
            /// </summary>
            public void RemoveAt2(int index) {
                if (index >= Count) {
                    throw new System.ArgumentOutOfRangeException(IntegrityGuard.DecodeStringTable(11798));
                }
                // The key is read from the list entry at index so that the matching hashtable key
                // is removed before the entry itself is removed.
                HashtableRemove(hashtable, ((System.Collections.DictionaryEntry)GetListItem(entries, index)).Key);
                ListRemoveAt(entries, index);
            }

            /// <summary>
            /// Each call returns a fresh enumerator over the live entries list rather than a copy,
            /// so inserting or removing during enumeration shifts which entry comes next.
            /// </summary>
            public System.Collections.IEnumerator GetEnumerator2() {
                return new OrderedDictionaryEnumerator((System.Collections.ArrayList)entries);
            }

            System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator() {
                return new OrderedDictionaryEnumerator((System.Collections.ArrayList)entries);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return new OrderedDictionaryEnumerator((System.Collections.ArrayList)entries);
            }

            /// <summary>
            /// Compares each stored key with Equals in list order and returns the first match, or
            /// -1 when no key matches.
            /// </summary>
            private int IndexOfKey(object key) {
                for (int i = 0; i < GetListCount(entries); i++) {
                    System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)GetListItem(entries, i);
                    if (entry.Key.Equals(key)) {
                        return i;
                    }
                }
                return -1;
            }

            internal static int GetListCount(object list) {
                return ((System.Collections.ArrayList)list).Count;
            }

            internal static object GetListItem(object list, int index) {
                return ((System.Collections.ArrayList)list)[index];
            }

            internal static void SetListItem(object list, int index, object value) {
                ((System.Collections.ArrayList)list)[index] = value;
            }

            /// <summary>
            /// Unlike HashtableAdd, the indexer adds a missing key or overwrites an existing one
            /// without throwing.
            /// </summary>
            internal static void SetHashtableItem(object table, object key, object value) {
                ((System.Collections.Hashtable)table)[key] = value;
            }

            /// <summary>
            /// The Hashtable indexer returns null for a missing key, so a null result does not tell
            /// a missing key apart from a stored null value.
            /// </summary>
            internal static object GetHashtableItem(object table, object key) {
                return ((System.Collections.Hashtable)table)[key];
            }

            internal static bool HashtableContains(object table, object key) {
                return ((System.Collections.Hashtable)table).Contains(key);
            }

            /// <summary>
            /// Returns the index at which the value was appended, which equals the list count
            /// before the call.
            /// </summary>
            internal static int ListAdd(object list, object value) {
                return ((System.Collections.ArrayList)list).Add(value);
            }

            /// <summary>
            /// Throws ArgumentException on a duplicate key and ArgumentNullException on a null key.
            /// </summary>
            internal static void HashtableAdd(object table, object key, object value) {
                ((System.Collections.Hashtable)table).Add(key, value);
            }

            internal static void HashtableClear(object table) {
                ((System.Collections.Hashtable)table).Clear();
            }

            internal static void ListClear(object list) {
                ((System.Collections.ArrayList)list).Clear();
            }

            /// <summary>
            /// Copies DictionaryEntry items in the hashtable's own order, which need not match
            /// insertion order.
            /// </summary>
            internal static void HashtableCopyTo(object table, object array, int index) {
                ((System.Collections.Hashtable)table).CopyTo((System.Array)array, index);
            }

            /// <summary>
            /// An index equal to the list count appends; a larger or negative index throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            internal static void ListInsert(object list, int index, object value) {
                ((System.Collections.ArrayList)list).Insert(index, value);
            }

            internal static void HashtableRemove(object table, object key) {
                ((System.Collections.Hashtable)table).Remove(key);
            }

            internal static void ListRemoveAt(object list, int index) {
                ((System.Collections.ArrayList)list).RemoveAt(index);
            }
        }

        /// <summary>
        /// Steps through an ArrayList of DictionaryEntry items by position, and Key, Value and
        /// Entry all read the entry at the current position.
        /// </summary>
        internal sealed class OrderedDictionaryEnumerator : System.Collections.IDictionaryEnumerator, System.Collections.IEnumerator {
            private int position;
            private object list;

            internal OrderedDictionaryEnumerator(System.Collections.ArrayList entries) {
                // Starting at -1 means Current is invalid until the first MoveNext.
                position = -1;
                list = entries;
            }

            object System.Collections.IEnumerator.Current {
                get {
                    // Rejects reads before the first MoveNext and after the last entry; with two
                    // entries, MoveNext gives positions 0 and 1 (true), then 2 (false), and
                    // Current then throws.
                    if (position < 0 || position >= GetEntryCount(list)) {
                        throw new System.InvalidOperationException();
                    }
                    return GetEntryAt(list, position);
                }
            }

            public System.Collections.DictionaryEntry CurrentEntry() {
                if (position < 0 || position >= GetEntryCount(list)) {
                    throw new System.InvalidOperationException();
                }
                return (System.Collections.DictionaryEntry)GetEntryAt(list, position);
            }

            /// <summary>
            /// Key and Value read through Entry, so they throw the same InvalidOperationException
            /// as Current when the position is out of range.
            /// </summary>
            public System.Collections.DictionaryEntry Entry {
                get {
                    return CurrentEntry();
                }
            }

            public object Key {
                get {
                    return Entry.Key;
                }
            }

            public object Value {
                get {
                    return Entry.Value;
                }
            }

            public bool MoveNext() {
                // The position keeps growing on repeated calls past the end; each such call still
                // returns false because the comparison is with the current count.
                position++;
                if (position >= GetEntryCount(list)) {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Returns to the state before the first MoveNext, so enumeration restarts at the first
            /// list entry.
            /// </summary>
            public void Reset() {
                position = -1;
            }

            internal static int GetEntryCount(object entries) {
                return ((System.Collections.ArrayList)entries).Count;
            }

            internal static object GetEntryAt(object entries, int index) {
                return ((System.Collections.ArrayList)entries)[index];
            }
        }

        internal sealed partial class ArchiveWriter {
            /// <summary>
            /// Every field starts at its type's default until assigned: false, 0, null,
            /// DateTime.MinValue for the dates, and Color.Empty for the two colors.
            /// </summary>
            public bool IsActivated2;
            public bool IsInitialized;
            public bool IsCompressed;
            public bool IsLocked2;
            public object HeaderText;
            public object Description;
            public object BodyText;
            public object Label;
            public bool IsVisible;
            public object Caption;
            public bool IsOnline2;
            public bool IsChecked2;
            public bool IsUpgradeAvailable;
            public bool IsEnabled2;
            public bool IsVerified2;
            public bool IsSelected;
            public bool IsSynced;
            public bool IsLocked;
            public bool IsRetryPending;
            public bool IsCached;
            public bool IsNotified;
            public bool IsWarningShown;
            public bool IsReadOnly2;
            public bool IsCompact;
            public bool IsHidden;
            public bool IsExpanded;
            public bool IsOffline;
            public bool IsLegacy;
            public bool IsPrimary;
            public int Level;
            public bool IsRegistered;
            public bool IsDirty;
            public object SeparatorText;
            public object Header;
            public bool IsSilent;
            public bool IsMigrated;
            public bool IsPortable;
            public bool IsTimed;
            public bool IsCounted;
            public bool IsFocused;
            public bool IsChecked;
            public bool IsBusy;
            internal object Context;
            public object Footer;
            public object Prefix;
            public object Suffix;
            public object Notes;
            public object Hint;
            public object Separator;
            public bool IsMarked;
            public bool IsSorted;
            public bool IsFeatureLocked;
            public bool IsReadOnly;
            public bool IsPinned;
            public bool IsArchived2;
            public bool IsBackupMade;
            public System.DateTime CreatedAt;
            public object Owner2;
            public bool IsPrompted;
            public bool AllowsOffline;
            public bool IsEnabled;
            public bool IsAnimated;
            public bool IsDeleted;
            public bool IsReset;
            public bool IsArchived3;
            public int Columns;
            public int SelectedIndex;
            public bool IsEvaluating;
            public License.EvaluationType EvaluationType;
            public int Width;
            public int Height;
            public int MaxUsers;
            public int Margin;
            public bool IsMultiline;
            public object Icon;
            public object Link;
            public bool IsOpen;
            public bool IsVerified;
            public bool IsSaved;
            public object Unit;
            public object Font;
            public object Culture;
            public object Fallback;
            public object Symbol;
            public object Message;
            public System.Drawing.Color ForegroundColor;
            public System.Drawing.Color BackgroundColor;
            public bool IsHardwareLocked;
            public bool IsHidden2;
            public object Buffer;
            public bool IsArchived;
            public bool IsOnline;
            public object Certificate;
            public object Owner;
            public bool IsActivated;
            public System.DateTime CreatedDate;
            public bool IsCommercial;
            public License.EvaluationType EvaluationKind;
            public int Version;
            public object Metadata;
            public bool IsRequestSent;
            internal object Payload;
        }
    }
}
