/*
 * Lists an equipment's staff with the Operator role as operator nodes, copying only the link id
 * and the staff display name. The query stays lazy and reruns each time Items is enumerated.
 */
using DORSANEX.Core.Contracts;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class EquipmentOperatorsTreeViewModelStatic : EquipmentOperatorsTreeViewModel
{
    public EquipmentOperatorsTreeViewModelStatic(Equipment equipment) : base(equipment)
        => Items = equipment.AssignedStaff
            .Where(x => x.StaffRole == EquipmentStaffRole.Operator)
            .Select(x =>
                new EquipmentOperatorTreeViewModelStatic(
                    new EquipmentStaffDto { Id = x.Id, Staff = new StaffDto { Name = x.Staff.DisplayName } }));
}
