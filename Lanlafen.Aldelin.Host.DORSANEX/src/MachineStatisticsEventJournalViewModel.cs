using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc cref="IMachineStatisticsEventJournalModel"/>
public class MachineStatisticsEventJournalViewModel : IMachineStatisticsEventJournalModel
{
    /// <inheritdoc />
    public long Id { get; set; }

    /// <inheritdoc/>
    public IdNameModel[] WorkCenters { get; set; }

    /// <inheritdoc />
    public int Channel { get; set; }

    /// <inheritdoc />
    public int TotalNumberOfMachinedParts { get; set; }

    /// <inheritdoc />
    public TimeSpan PowerOnPeriod { get; set; }

    /// <inheritdoc />
    public TimeSpan AutomaticOperationTime { get; set; }

    /// <inheritdoc />
    public TimeSpan CuttingTime { get; set; }

    /// <inheritdoc />
    public Guid DriverIdentifier { get; set; }

    /// <inheritdoc />
    public Guid EventIdentifier { get; set; }

    /// <inheritdoc />
    public DateTimeOffset TimeStamp { get; set; }
}
