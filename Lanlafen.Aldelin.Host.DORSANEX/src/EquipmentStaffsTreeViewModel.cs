/*
 * Serves as the base for the role-specific staff groups. It copies the equipment id and name so
 * each group node can be related back to its equipment.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class EquipmentStaffsTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long EquipmentId { get; set; }

    public string EquipmentName { get; set; }

    // Constructors
    protected EquipmentStaffsTreeViewModel(Equipment equipment, string identifier, string text, ElementTypesOfEnterprise type) : base(identifier, text, type)
    {
        EquipmentId = equipment.Id;
        EquipmentName = equipment.Name;
    }
}
