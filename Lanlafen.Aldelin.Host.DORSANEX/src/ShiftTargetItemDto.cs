/*
 * Holds a decimal quantity for one job over a start-to-end time span; both identifiers are
 * nullable.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftTargetItemDto
{
    public long? Id { get; set; }
    public long? ShiftTargetId { get; set; }
    public long JobId { get; set; }
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset End { get; set; }
    public decimal Quantity { get; set; }
}
