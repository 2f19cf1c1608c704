/*
 * Describes one staff assignment node, where the role selects both the identifier prefix and the
 * element type.
 */
using DORSANEX.Core.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStaffTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long EquipmentStaffId { get; set; }

    public bool HasItems { get; set; }

    public EquipmentStaffRole StaffType { get; set; }

    private static string GetId(EquipmentStaffDto link, EquipmentStaffRole staffType)
    {
        // The role name sits between the prefix and the link id, so an Operator link with id 7
        // gives equipmentOperator7.
        return "equipment" + staffType + link.Id;
    }

    private static ElementTypesOfEnterprise GetElementType(EquipmentStaffRole staffType)
    {
        switch (staffType)
        {
            case EquipmentStaffRole.Operator:
                return ElementTypesOfEnterprise.EquipmentOperator;
            case EquipmentStaffRole.Foreman:
                return ElementTypesOfEnterprise.EquipmentForeman;
            case EquipmentStaffRole.Mechanic:
                return ElementTypesOfEnterprise.EquipmentMechanic;
        }

        // Any role other than Operator, Foreman or Mechanic throws here, so the constructor fails
        // before the base is built.
        throw new InvalidOperationException();
    }

    // Constructors
    public EquipmentStaffTreeViewModel(EquipmentStaffDto equipmentStaff, EquipmentStaffRole staffLinkType) : base(
        GetId(equipmentStaff, staffLinkType), equipmentStaff.Staff.Name, GetElementType(staffLinkType))
    {
        EquipmentStaffId = equipmentStaff.Id;
        HasItems = false;
        StaffType = staffLinkType;
    }
}
