/*
 * Data leaf under a log, with the fixed text data. Its identifier appends the owner id and the
 * driver state GUID to data, giving for example data3 followed by the GUID text.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LogDataTreeViewModel : BaseEnterpriseTreeViewModel
{
    public Guid DriverStateIdentifier { get; set; }

    public long OwnerId { get; set; }

    public bool HasItems { get; set; }

    // Constructors
    public LogDataTreeViewModel(long ownerId, Guid driverStateIdentifier) : base(
        "data" + ownerId + driverStateIdentifier, "data", ElementTypesOfEnterprise.LogData)
    {
        DriverStateIdentifier = driverStateIdentifier;
        OwnerId = ownerId;
        HasItems = false;
    }
}
