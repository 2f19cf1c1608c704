/*
 * Node whose identifier is equipmentVideo followed by the equipment id and whose text is the vnc
 * resource string.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentVideoTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long EquipmentId { get; set; }

    // Constructors
    public EquipmentVideoTreeViewModel(Equipment equipment) : base("equipmentVideo" + equipment.Id, ResourceManager.GetString("vnc"), ElementTypesOfEnterprise.EquipmentVideo)
    {
        EquipmentId = equipment.Id;
    }
}
