using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// View-модель группы складских зон для использования в Treeview
/// </summary>
public class StorageZonesTreeViewModel : BaseEnterpriseTreeViewModel
{
  /// <summary>
  /// Идентификатор подразделения
  /// </summary>
  public long DepartmentId { get; set; }

  public StorageZonesTreeViewModel(DORSANEXDepartment department, ILocalizationService<LocalizationResources> localizer)
    : base("storageZones" + department.Id, localizer.Translate("storageZones"), ElementTypesOfEnterprise.StorageZones)
  {
    DepartmentId = department.Id;
  }
}
