/*
 * Builds a storage unit node whose children are its storage locations, loaded by a query on the
 * unit id, ordered by name and wrapped as leaf nodes.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="StorageUnitTreeViewModel"/>
/// </summary>
public class StorageUnitTreeViewModelStatic : BaseEnterpriseTreeViewModel
{
  public long IdStorageZone { get; set; }
  public string FullAddress { get; set; }

  public StorageUnitTreeViewModelStatic(StorageUnit storageUnit)
    : base(storageUnit.Id, storageUnit.Name, ElementTypesOfEnterprise.StorageUnit)
  {
    IdStorageZone = storageUnit.StorageZone.Id;
    FullAddress = storageUnit.FullAddress;
    // ToList runs the query here, once per unit node, so the children are fixed at construction
    // time.
    Items = Query.All<StorageLocation>().Where(storageLocation => storageLocation.StorageUnit.Id == storageUnit.Id).OrderBy(storageLocation => storageLocation.Name).Select(e => new StorageLocationTreeViewModelStatic(e)).ToList();
  }
}
