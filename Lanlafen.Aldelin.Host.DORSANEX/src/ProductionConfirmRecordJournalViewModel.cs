/*
 * Holds one production confirmation journal row as filled by the production confirm mapper, with
 * quantities kept as decimals beside an integer total of machined parts.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductionConfirmRecordJournalViewModel : IIdContainer, IProductionConfirmRecordJournalModel
{
    public long Id { get; set; }

    public int Channel { get; set; }

    public DateTimeOffset TimeStamp { get; set; }

    public int TotalNumberOfMachinedParts { get; set; }

    public TimeSpan CuttingTime { get; set; }

    public string ControlProgramName { get; set; }

    public decimal AcceptedQuantity { get; set; }

    public decimal UnknownQuantity { get; set; }

    public decimal RejectedQuantity { get; set; }

    public ReleaseCountingType ReleaseCountingType { get; set; }

    public TimeSpan NormalizedDuration { get; set; }

    /// <summary>
    /// Both work-center fields are copied from the record's Equipment, not from a separate
    /// work-center entity.
    /// </summary>
    public long WorkCenterId { get; set; }

    public string WorkCenterName { get; set; }
}
