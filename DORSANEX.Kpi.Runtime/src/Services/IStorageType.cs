namespace DORSANEX.Kpi.Services
{
    /// <summary>
    /// Every StorageType represents some kind of value storage (database, someAPI) with single connection per application.
    /// </summary>
    public interface IStorageType
    {
        /// <summary>
        /// Used to order storage types against each other.
        /// </summary>
        int Priority { get; }
        /// <summary>
        /// Returns a connection when this type can serve the connection properties.
        /// </summary>
        IStorageConnection TryConnectTo(ConnectionProperties connection);
        IStorageBackgroundWorkState CreateBackgroundWorkState(long storageId, ConnectionProperties connection);
    }
}
