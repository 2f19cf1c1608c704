// Stand-in for the protector's string table StringTable.ResourceStrings: the encrypted table is not in the
// tree, nothing is decoded; each entry is an opaque token (see StringTableEntry).
using ProtectorRuntime;

namespace StringTable
{
    public static class ResourceStrings
    {
        public static string Get(int index)
        {
            return StringTableEntry.Token(index);
        }
    }
}
