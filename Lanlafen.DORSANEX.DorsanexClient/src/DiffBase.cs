/*
 * Base for diff entries; holds the DiffOperation fixed at construction.
 */
namespace Lanlafen.DORSANEX.DorsanexClient
{
    public abstract class DiffBase
    {
        public DiffOperation Operation { get; }
        protected DiffBase(DiffOperation operation)
        {
            Operation = operation;
        }
    }
}
