/*
 * Represents one magazine of an equipment, with a child node for each place passed in; each place
 * node carries the equipment id and both the magazine and place numbers.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="MagazineTreeViewModel"/>
/// </summary>
[JsonExcludeTypeInfo]
public class MagazineTreeViewModelStatic : BaseEnterpriseTreeViewModel
{
  /// <summary>
  /// Идентификатор оборудования
  /// </summary>
  public long EquipmentId { get; set; }

  /// <summary>
  /// Номер магазина
  /// </summary>
  public int MagazineNumber { get; set; }

  public MagazineTreeViewModelStatic(Equipment equipment, Device magazine, IEnumerable<Device> places) : base(magazine.Id, magazine.Name, ElementTypesOfEnterprise.Magazine) {
    EquipmentId = equipment.Id;
    MagazineNumber = magazine.Identifier;
    // Select is lazy, so place nodes are created each time Items is enumerated, keeping the order
    // of places.
    Items = places.Select(x => new MagazinePlaceTreeViewModelStatic(equipment, magazine, x));
  }
}
