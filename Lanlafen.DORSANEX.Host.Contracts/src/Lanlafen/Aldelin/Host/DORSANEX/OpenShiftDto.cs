/*
 * Asks to open shifts on several equipment items, optionally for one employee.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class OpenShiftDto
{
  public long[] EquipmentIds { get; set; }
  public long? EmployeeId { get; set; }

  public OpenShiftDto()
  {
  }
}
