/*
 * Carries the id of the equipment state record whose downtime is to be exported.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DowntimeExportRequest
  {
    public long EquipmentStateRecordId { get; set; }

    public DowntimeExportRequest(long recordId)
    {
      EquipmentStateRecordId = recordId;
    }
  }
}
