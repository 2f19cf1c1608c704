// Stand-in for the protector's string tables (ResourceStrings.StringTable, StringLookup.LiteralTable,
// v.ResourceKeys): the program's own strings were moved into encrypted tables that are not in
// the tree. They are not decoded and no text is put in their place: every entry comes back as an
// opaque token made of its index, so the code around it runs with names that mean nothing.
using System.Globalization;

namespace ProtectorRuntime
{
    internal static class StringTableEntry
    {
        internal static string Token(int index)
        {
            return "#" + index.ToString(CultureInfo.InvariantCulture);
        }
    }
}
