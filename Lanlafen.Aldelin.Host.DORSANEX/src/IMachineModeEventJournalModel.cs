/*
 * Machine mode event journal row: work centers, mode, driver and driver-state ids, a single
 * timestamp and channel.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IMachineModeEventJournalModel : IModelWithId
{
    Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    MachineMode Mode { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid DriverStateIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    int Channel { get; set; }
}
