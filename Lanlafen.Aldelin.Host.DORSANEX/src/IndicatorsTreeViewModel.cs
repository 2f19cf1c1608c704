/*
 * Translated indicators group owned by either an equipment or an equipment module. Both
 * constructors join the same indicators prefix with the owner's id, for example indicators9, so
 * the identifier alone does not say which kind of owner the node has.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorsTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long OwnerId { get; set; }

    // Constructors
    public IndicatorsTreeViewModel(Equipment equipment, ILocalizationService localizer) : base(
        "indicators" + equipment.Id, localizer.Translate("indicators"), ElementTypesOfEnterprise.Indicators)
    {
        OwnerId = equipment.Id;
    }

    public IndicatorsTreeViewModel(IEquipmentModuleBase equipmentModuleBase, ILocalizationService localizer) : base(
        "indicators" + equipmentModuleBase.Id, localizer.Translate("indicators"), ElementTypesOfEnterprise.Indicators)
    {
        OwnerId = equipmentModuleBase.Id;
    }
}
