/*
 * Walks an ArrayList and reports its items through IDictionaryEnumerator, treating each item as a
 * DictionaryEntry. The cursor is a plain index into the list, and Count and items are read afresh
 * on every call. Adding or removing items during a walk therefore shifts what is seen rather than
 * raising an error.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace App.Cryptography.Rsa
{
    internal sealed partial class CipherHelper
    {
        internal sealed class HashtableEnumerator : System.Collections.IDictionaryEnumerator
        {
            /// <summary>
            /// A value of -1 means the cursor is before the first item, so Current and Entry throw
            /// until MoveNext has run once.
            /// </summary>
            private int position = -1;

            private object list;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal HashtableEnumerator(System.Collections.ArrayList e)
            {
                list = e;
            }

            object System.Collections.IEnumerator.Current
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    if (position < 0 || position >= GetCount(list)) throw new System.InvalidOperationException();
                    return GetItemAt(list, position);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public System.Collections.DictionaryEntry CurrentEntry()
            {
                if (position < 0 || position >= GetCount(list)) throw new System.InvalidOperationException();
                // This is an unboxing cast, so an item that is not a DictionaryEntry throws
                // InvalidCastException.
                return (System.Collections.DictionaryEntry) GetItemAt(list, position);
            }

            public System.Collections.DictionaryEntry Entry
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return CurrentEntry();
                }
            }

            /// <summary>
            /// Key and Value each go through Entry, so each one repeats the bounds check and the
            /// cast.
            /// </summary>
            public object Key
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Entry.Key;
                }
            }

            public object Value
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Entry.Value;
                }
            }

            /// <summary>
            /// The position is advanced before the check. With two items, successive calls move to
            /// 0 (true), 1 (true) and 2 (false). Calls after that keep raising the position and
            /// keep returning false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool MoveNext()
            {
                position++;
                if (position >= GetCount(list)) return false;
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Reset()
            {
                position = -1;
            }

            /// <summary>
            /// GetCount and GetItemAt cast their argument to ArrayList, so any other type throws
            /// InvalidCastException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetCount(object e)
            {
                return ((System.Collections.ArrayList)(e)).Count;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetItemAt(object e, int o)
            {
                return ((System.Collections.ArrayList)(e))[o];
            }
        }
    }
}
