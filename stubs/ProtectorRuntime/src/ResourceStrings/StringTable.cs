// Stand-in for the protector's string table ResourceStrings.StringTable: the encrypted table is not in
// the tree, nothing is decoded; each entry is an opaque token (see StringTableEntry).
using ProtectorRuntime;

namespace ResourceStrings
{
    public static class StringTable
    {
        public static string oKmsK9LhMR(int index)
        {
            return StringTableEntry.Token(index);
        }

        public static string Get(int index)
        {
            return StringTableEntry.Token(index);
        }
    }
}
