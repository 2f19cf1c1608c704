/*
 * Carries one piece of equipment's id, name, department name and inventory number together with
 * its personal shifts, and is marked JsonExcludeTypeInfo.
 */
using System.Linq.Expressions;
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
