/*
 * Holds the outcome of a contract comparison. Valid has Result true and no Diff, while Invalid and
 * Create both have Result false, and only Create carries a Diff array.
 */
namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class DiffResponse
    {
        public bool Result { get; }
        public DiffBase[] Diff { get; }

        public static DiffResponse Valid = new DiffResponse(true);
        public static DiffResponse Invalid = new DiffResponse(false);

        public static DiffResponse Create(DiffBase[] diff)
        {
            return new DiffResponse(diff);
        }

        private DiffResponse(bool diffResult)
        {
            Result = diffResult;
        }

        private DiffResponse(DiffBase[] diff) : this(false)
        {
            Diff = diff;
        }
    }
}
