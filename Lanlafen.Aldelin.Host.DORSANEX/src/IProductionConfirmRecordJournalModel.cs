/*
 * Production confirmation journal row: channel, time, machined-part count and cutting time,
 * control program name, accepted, unknown and rejected quantities, counting type, normalized
 * duration and work center.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IProductionConfirmRecordJournalModel : IModelWithId
{
    int Channel { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    int TotalNumberOfMachinedParts { get; set; }
    TimeSpan CuttingTime { get; set; }
    string ControlProgramName { get; set; }
    decimal AcceptedQuantity { get; set; }
    decimal UnknownQuantity { get; set; }
    decimal RejectedQuantity { get; set; }
    ReleaseCountingType ReleaseCountingType { get; set; }
    TimeSpan NormalizedDuration { get; set; }
    long WorkCenterId { get; set; }
    string WorkCenterName { get; set; }
}
