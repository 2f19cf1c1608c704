/*
 * Translated equipment group of a department, identified as equipments plus the department id, for
 * example equipments15, with that id kept in DepartmentId.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentsTreeViewModel : BaseEnterpriseTreeViewModel
{
    public long DepartmentId { get; set; }

    // Constructors
    public EquipmentsTreeViewModel(DORSANEXDepartment department, ILocalizationService<LocalizationResources> localizer)
        : base("equipments" + department.Id, localizer.Translate("equipments"), ElementTypesOfEnterprise.Equipments)
    {
        DepartmentId = department.Id;
    }
}
