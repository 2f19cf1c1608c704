// Stand-in for the protector's string table StringLookup.LiteralTable: the encrypted table is not in
// the tree, nothing is decoded; each entry is an opaque token (see StringTableEntry).
using ProtectorRuntime;

namespace StringLookup
{
    public static class LiteralTable
    {
        public static string GetString(int index)
        {
            return StringTableEntry.Token(index);
        }
    }
}
