/*
 * Orders strings by length first and then by ordinal character comparison, which puts column
 * letters in sheet order: "Z" comes before "AA", and "AB" before "BA". Equal strings, including
 * two nulls, compare as 0.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public class ExcelStringComparer: IComparer<string>
    {
        public static readonly ExcelStringComparer Instance = new ExcelStringComparer();
        public int Compare(string item1, string item2)
        {
            if (item1 == item2) return 0;
            if (item1.Length < item2.Length) return -1;
            if (item1.Length > item2.Length) return 1;

            if (item1.Length == item2.Length)
            {
                for (int i = 0; i < item1.Length; i++)
                {
                    if (item1[i] != item2[i])
                    {
                        return item1[i].CompareTo(item2[i]);
                    }
                }
            }
            return 0;
        }
    }
}
