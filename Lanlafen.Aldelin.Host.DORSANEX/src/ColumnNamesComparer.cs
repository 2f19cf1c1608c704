/*
 * Sorts column letters by length first, then by string comparison, so Z comes before AA.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ColumnNamesComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (x.Length != y.Length)
                return x.Length.CompareTo(y.Length);
            else
                return x.CompareTo(y);
        }

    }
}
