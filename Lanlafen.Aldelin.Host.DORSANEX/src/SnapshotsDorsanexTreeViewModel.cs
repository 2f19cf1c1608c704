/*
 * Folder node for a driver's snapshots, labelled Snapshots. Its id is the enum name Snapshots
 * followed by the driver identifier, so each driver has one distinct folder id.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - снимки драйвера
    /// </summary>
    public class SnapshotsDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public Guid DriverIdentifier { get; set; }
        public DorsanexDriverType DriverType { get; set; }

        public SnapshotsDorsanexTreeViewModel(string serverName, long serverId, Guid driverIdentifier, DorsanexDriverType driverType) 
            : base(Types.Snapshots + driverIdentifier.ToString(), "Snapshots", Types.Snapshots, serverName, serverId)
        {
            DriverIdentifier = driverIdentifier;
            DriverType = driverType;
        }
    }
}
