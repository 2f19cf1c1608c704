/*
 * Narrows the staff tree view models to the master role: one node for an equipment's masters and
 * one node per master. The static variants fill their children at construction from the
 * equipment's assigned staff in the master role. They copy only the assignment id and the staff
 * display name.
 */
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using EquipmentStaffRole = Lanlafen.Aldelin.Host.DORSANEX.EquipmentStaffRole;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentMastersTreeViewModel : EquipmentStaffsTreeViewModel
    {
        public EquipmentStaffRole StaffType => EquipmentStaffRole.Master;

        /// <summary>
        /// The node id embeds the equipment id, so equipment 7 gives "equipmentMasters7".
        /// </summary>
        public EquipmentMastersTreeViewModel(Equipment equipment) : base(equipment, $"equipmentMasters{equipment.Id}",
             ResourceManager.GetString("Masters"), ElementTypesOfEnterprise.EquipmentMasters)
        { }
    }

    public class EquipmentMasterTreeViewModel : EquipmentStaffTreeViewModel
    {
        public EquipmentMasterTreeViewModel(EquipmentStaffDto equipmentStaff) : base(equipmentStaff, EquipmentStaffRole.Master)
        { }
    }

    [JsonExcludeTypeInfo]
    public class EquipmentMastersTreeViewModelStatic : EquipmentMastersTreeViewModel
    {
        public EquipmentMastersTreeViewModelStatic(Equipment equipment) : base(equipment)
        {
            // Each assigned staff entry with the Master role becomes one child node; all other
            // roles are left out.
            Items = equipment.AssignedStaff.Where(x => x.StaffRole == EquipmentStaffRole.Master).Select(x => new EquipmentMasterTreeViewModelStatic(new EquipmentStaffDto 
            { 
                Id = x.Id, 
                Staff = new StaffDto
                {
                    Name = x.Staff.DisplayName
                }
            }));
        }
    }

    public class EquipmentMasterTreeViewModelStatic : EquipmentMasterTreeViewModel
    {
        public EquipmentMasterTreeViewModelStatic(EquipmentStaffDto equipmentStaff) : base(equipmentStaff)
        { }
    }
}
