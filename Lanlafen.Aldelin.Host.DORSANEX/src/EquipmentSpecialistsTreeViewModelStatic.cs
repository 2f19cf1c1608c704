/*
 * Builds a tree view model for one equipment whose items are its assigned staff with the
 * Specialist role, each carrying only its record id and the staff display name.
 */
using System.Text.Json.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class EquipmentSpecialistsTreeViewModelStatic : EquipmentSpecialistsTreeViewModel
{
    public EquipmentSpecialistsTreeViewModelStatic(Equipment equipment) : base(equipment)
    {
        // Staff with other roles are dropped, and equipment with no specialists gets an empty
        // list.
        Items = equipment.AssignedStaff
            .Where(x => x.StaffRole == EquipmentStaffRole.Specialist)
            .Select(x => new EquipmentSpecialistTreeViewModelStatic(new EquipmentStaffDto {
                Id = x.Id,
                Staff = new StaffDto {
                    Name = x.Staff.DisplayName
                }
            }))
            .ToList();
    }
}
