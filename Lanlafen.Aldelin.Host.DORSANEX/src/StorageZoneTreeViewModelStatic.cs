/*
 * Builds a storage zone node holding its department id and address, with the zone's storage units
 * as name-ordered children.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="StorageZoneTreeViewModel"/>
/// </summary>
public class StorageZoneTreeViewModelStatic : BaseEnterpriseTreeViewModel
{
  public long IdDepartament { get; set; }
  public string FullAddress { get; set; }

  public StorageZoneTreeViewModelStatic(StorageZone storageZone)
    : base(storageZone.Id, storageZone.Name, ElementTypesOfEnterprise.StorageZone)
  {
    IdDepartament = storageZone.Department.Id;
    FullAddress = storageZone.Address;
    // Each unit node runs its own location query, so building one zone loads its whole subtree of
    // units and locations.
    Items = Query.All<StorageUnit>().Where(unit => unit.StorageZone.Id == storageZone.Id).OrderBy(unit => unit.Name).Select(e => new StorageUnitTreeViewModelStatic(e)).ToList();
  }
}
