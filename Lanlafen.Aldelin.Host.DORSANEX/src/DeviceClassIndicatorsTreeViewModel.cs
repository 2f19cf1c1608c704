/*
 * Creates the translated indicators node for an equipment. Its identifier is DevicesWithIndicators
 * followed by the equipment id, for example DevicesWithIndicators42, and that id is kept as
 * OwnerId.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DeviceClassIndicatorsTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long OwnerId { get; set; }

    // Constructors
    public DeviceClassIndicatorsTreeViewModel(Equipment equipment, ILocalizationService localizer) : base(
        "DevicesWithIndicators" + equipment.Id, localizer.Translate("indicators"), ElementTypesOfEnterprise.DevicesWithIndicators)
    {
        OwnerId = equipment.Id;
    }
}
