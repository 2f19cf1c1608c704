/*
 * Tree node for one snapshot of a driver. It stores the driver and snapshot identifiers, the
 * driver type and the snapshot group.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - снимок драйвера
    /// </summary>
    public class SnapshotDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public Guid DriverIdentifier { get; set; }
        public Guid SnapshotIdentifier { get; set; }
        public DorsanexDriverType DriverType { get; set; }

        /// <summary>
        /// The id joins the driver identifier and the snapshot identifier, so the same snapshot
        /// identifier under two drivers gives two distinct nodes.
        /// </summary>
        public SnapshotDorsanexTreeViewModel(string serverName, long serverId, Guid driverIdentifier, DorsanexDriverType driverType, SnapshotConfigurationBaseInfo snapshotInfo) : base(driverIdentifier.ToString() + snapshotInfo.Identifier.ToString(), snapshotInfo.Name, Types.Snapshot, serverName, serverId)
        {
            SnapshotIdentifier = snapshotInfo.Identifier;
            DriverIdentifier = driverIdentifier;
            DriverType = driverType;
            Group = snapshotInfo.Group;
        }
    }
}
