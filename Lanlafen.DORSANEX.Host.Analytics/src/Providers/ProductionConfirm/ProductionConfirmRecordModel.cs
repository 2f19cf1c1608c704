/*
 * Immutable record of quantities confirmed at a single point in time, split into accepted, unknown
 * and rejected amounts.
 */
using System.Diagnostics;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.ProductionConfirm;

[DebuggerDisplay("{DebuggerDisplay}")]
public readonly struct ProductionConfirmRecordModel : ITimePoint
{
    public required DateTimeOffset Timestamp { get; init; }

    public required decimal AcceptedQuantity { get; init; }

    public required decimal UnknownQuantity { get; init; }

    public required decimal RejectedQuantity { get; init; }

    /// <summary>
    /// The debugger view converts the timestamp to local time and lists the quantities in accepted,
    /// unknown, rejected order.
    /// </summary>
    private string DebuggerDisplay =>
        $"{Timestamp.ToLocalTime()}, ({AcceptedQuantity}, {UnknownQuantity}, {RejectedQuantity})";
}
