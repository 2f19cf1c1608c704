// Stand-in for the protector's string table StringTable.Messages: the encrypted table is not in the tree,
// nothing is decoded; each entry is an opaque token (see StringTableEntry).
using ProtectorRuntime;

namespace StringTable
{
    public static class Messages
    {
        public static string gx1Jhg4vKT(int index)
        {
            return StringTableEntry.Token(index);
        }
    }
}
