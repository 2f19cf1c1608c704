/*
 * An operator's downtime reason for a record: an optional reason id, the catalog reason id and a
 * comment.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ShortOperatorDowntimeReasonModel
  {
    public long RecordId { get; set; }

    public long? ReasonId { get; set; }

    public long ReferenceBookReasonsOfDowntimeId { get; set; }

    public string OperatorComment { get; set; }
  }
}
