/*
 * Lists an equipment's staff with the Mechanic role as mechanic nodes, copying only the link id
 * and the staff display name. The query stays lazy and reruns each time Items is enumerated.
 */
using DORSANEX.Core.Contracts;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class EquipmentMechanicsTreeViewModelStatic : EquipmentMechanicsTreeViewModel
{
    public EquipmentMechanicsTreeViewModelStatic(Equipment equipment) : base(equipment)
        => Items = equipment.AssignedStaff
            .Where(x => x.StaffRole == EquipmentStaffRole.Mechanic)
            .Select(x =>
                new EquipmentMechanicTreeViewModelStatic(
                    new EquipmentStaffDto { Id = x.Id, Staff = new StaffDto { Name = x.Staff.DisplayName } }));
}
