/*
 * Sets downtime reasons on many records of one work center at once. Each ReasonIdsTuple pairs a
 * record with its reason id, and the reference book id and operator comment apply to the whole
 * request.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class MultipleDowntimeReasonSetterDto
{
  public ReasonIdsTuple[] IdTuples { get; set; }
  public long ReferenceBookReasonsOfDowntimeId { get; set; }
  public long WorkcenterId { get; set; }
  public string OperatorComment { get; set; }

  public MultipleDowntimeReasonSetterDto()
  {
  }
}

public class ReasonIdsTuple
{
  public long RecordId { get; set; }
  public long DowntimeReasonId { get; set; }
}
