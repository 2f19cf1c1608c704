// Stand-in for the protector's string table v.ResourceKeys: the encrypted table is not in the
// tree, nothing is decoded; each entry is an opaque token (see StringTableEntry).
using ProtectorRuntime;

namespace v
{
    public static class ResourceKeys
    {
        public static string GetString(int index)
        {
            return StringTableEntry.Token(index);
        }

        public static string abj(int index)
        {
            return StringTableEntry.Token(index);
        }
    }
}
