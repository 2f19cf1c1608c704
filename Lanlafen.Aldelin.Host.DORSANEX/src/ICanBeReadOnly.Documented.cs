namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Entities marked read-only through this flag.
    /// </summary>
    public interface ICanBeReadOnly
    {
        /// <summary>
        /// Represents the editable flag.
        /// </summary>
        bool IsReadOnly { get; }
    }
}
