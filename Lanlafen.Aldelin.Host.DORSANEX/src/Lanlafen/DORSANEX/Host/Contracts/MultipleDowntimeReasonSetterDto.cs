/*
 * Groups pairs of record id and downtime reason id with one reference-book reason id, a work
 * center id and an optional operator comment, so that downtime reasons are set for several records
 * in one request.
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public class MultipleDowntimeReasonSetterDto
    {
        public ReasonIdsTuple[] IdTuples { get; set; } = null!;
        public long ReferenceBookReasonsOfDowntimeId { get; set; }
        public long WorkcenterId { get; set; }
        public string? OperatorComment { get; set; }
    }

    public class ReasonIdsTuple
    {
        public long RecordId { get; set; }
        public long DowntimeReasonId { get; set; }
    }
}
