namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Interface describes the behavior corresponding to the flag to prohibit the removal of the entity
    /// </summary>
    public interface ICanBeUndeletable
    {
        /// <summary>
        /// When true, the entity is flagged as not removable.
        /// </summary>
        bool Undeletable { get; }
    }
}
