/*
 * Tree node for one driver snapshot. The base receives "data" plus the id (id "7" gives "data7"),
 * "data" and the SnapshotData type. HasItems starts false.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SnapshotDataModel : BaseDorsanexTreeViewModel
{
    public Guid DriverIdentifier { get; set; }
    public Guid SnapshotIdentifier { get; set; }
    public bool HasItems { get; set; }

    public SnapshotDataModel(string id, string serverName, long serverId, Guid driverIdentifier, Guid snapshotIdentifier) :
        base("data" + id, "data", Aldelin.Host.DORSANEX.Types.SnapshotData, serverName, serverId)
    {
        SnapshotIdentifier = snapshotIdentifier;
        DriverIdentifier = driverIdentifier;
        HasItems = false;
    }
}
