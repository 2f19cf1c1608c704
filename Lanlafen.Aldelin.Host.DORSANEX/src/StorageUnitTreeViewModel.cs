using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// View-модель складской единицы для использования в Treeview
/// </summary>
public class StorageUnitTreeViewModel : BaseEnterpriseTreeViewModel
{
  /// <summary>
  /// Идентификатор складской зоны в которой находится данная единица
  /// </summary>
  public long IdStorageZone { get; set; }

  public StorageUnitTreeViewModel(StorageUnit storageUnit)
    : base(storageUnit.Id, storageUnit.Name, ElementTypesOfEnterprise.StorageUnit)
  {
    IdStorageZone = storageUnit.StorageZone.Id;
  }
}
