/*
 * Removes entries from a Hashtable or ArrayList passed as object. Each helper casts first, so any
 * other type throws InvalidCastException.
 */
using System.Collections;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace App.Cryptography.Rsa
{
    internal sealed partial class CipherHelper
    {
        internal sealed partial class CollectionHelpers : System.Collections.IDictionary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RemoveFromHashtable(object e, object o)
            {
                ((System.Collections.Hashtable)(e)).Remove(o);
            }

            /// <summary>
            /// An index outside 0 to Count-1 makes ArrayList.RemoveAt throw
            /// ArgumentOutOfRangeException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RemoveArrayListAt(object e, int o)
            {
                ((System.Collections.ArrayList)(e)).RemoveAt(o);
            }
        }
    }
}
