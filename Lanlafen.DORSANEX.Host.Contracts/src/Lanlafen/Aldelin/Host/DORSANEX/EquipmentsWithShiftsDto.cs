/*
 * Equipment with its department and inventory number and a collection of personal shifts, unlike
 * EquipmentWithShift, which holds only one.
 */
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class EquipmentsWithShiftsDto
{
  public long Id { get; set; }
  public string Name { get; set; }
  public string DepartmentName { get; set; }
  public string InventoryNumber { get; set; }
  public IEnumerable<PersonalShiftDto> Shifts { get; set; }
}
