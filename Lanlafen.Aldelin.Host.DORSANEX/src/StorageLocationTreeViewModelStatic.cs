/*
 * Leaf node for a storage position holding its storage unit id and full address; the location must
 * have a storage unit, since that unit's Id is read unconditionally.
 */
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="StorageLocationTreeViewModel"/>
/// </summary>
public class StorageLocationTreeViewModelStatic : BaseEnterpriseTreeViewModel
{
  public long IdStorageUnit { get; set; }
  public string FullAddress { get; set; }

  public StorageLocationTreeViewModelStatic(StorageLocation storageLocation)
    : base(storageLocation.Id, storageLocation.Name, ElementTypesOfEnterprise.StorageLocation)
  {
    IdStorageUnit = storageLocation.StorageUnit.Id;
    FullAddress = storageLocation.FullAddress;
  }
}
