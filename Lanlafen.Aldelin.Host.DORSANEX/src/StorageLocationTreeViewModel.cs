using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// View-модель складской технологической позиции для использования в Treeview
/// </summary>
public class StorageLocationTreeViewModel : BaseEnterpriseTreeViewModel
{
  /// <summary>
  /// Идентификатор складской единицы, на которой находится данная позиция
  /// </summary>
  public long StorageUnitId { get; set; }

  public StorageLocationTreeViewModel(StorageLocation storageLocation)
    : base(storageLocation.Id, storageLocation.Name, ElementTypesOfEnterprise.StorageLocation)
  {
    StorageUnitId = storageLocation.StorageUnit.Id;
  }
}
