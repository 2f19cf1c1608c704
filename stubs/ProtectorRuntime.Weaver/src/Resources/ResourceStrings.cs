// Stand-in for the protector's string table Resources.ResourceStrings: the encrypted table is not in the
// tree, nothing is decoded; each entry is an opaque token (see StringTableEntry).
using ProtectorRuntime;

namespace Resources
{
    public static class ResourceStrings
    {
        public static string ti3spmQgf4(int index)
        {
            return StringTableEntry.Token(index);
        }
    }
}
