/*
 * Count of unclassified downtimes for one equipment item.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class MasterEquipmentRegistrationDowntimesCountDto
{
  public long EquipmentId { get; set; }
  public int UnclassifiedDowntimesCount { get; set; }
}
