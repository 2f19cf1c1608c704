/*
 * Keeps a keyed collection whose entries also have a position: orderList holds DictionaryEntry
 * pairs in order, and lookupTable maps the same keys to values. The positional indexer reads from
 * orderList but writes to both, so that keyed and positional reads agree.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using StringLookup;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        internal sealed partial class IDictionaryStore : IDictionary, ICollection, IEnumerable
        {
            /// <summary>
            /// Key-to-value side of the store; the indexer setter keeps it in step with orderList.
            /// </summary>
            private object lookupTable;

            /// <summary>
            /// Positional side, holding DictionaryEntry items; Count and the positional getter read
            /// only from here.
            /// </summary>
            private object orderList;

            public int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GetListCount(orderList);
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

            /// <summary>
            /// Reports that the store is not synchronized, so callers sharing it across threads
            /// need their own locking.
            /// </summary>
            public bool IsSynchronized
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public object this[int index]
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return ((DictionaryEntry)GetListEntry(orderList, index)).Value;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Valid positions run from 0 to Count-1; with 3 entries, index 3 throws before
                    // either structure is touched.
                    if (index < 0 || index >= Count)
                    {
                        throw new ArgumentOutOfRangeException(LiteralTable.GetString(11730));
                    }
                    DictionaryEntry entry = (DictionaryEntry)GetListEntry(orderList, index);
                    object key = entry.Key;
                    // The key is taken from the existing entry, so only the value changes. The
                    // table is then updated under that same key, so a keyed lookup sees the new
                    // value too.
                    SetListEntry(orderList, index, new DictionaryEntry(key, value));
                    SetTableEntry(lookupTable, key, value);
                }
            }
        }
    }
}
