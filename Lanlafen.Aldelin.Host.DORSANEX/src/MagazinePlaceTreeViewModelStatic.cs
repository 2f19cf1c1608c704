using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Статик для <see cref="MagazinePlaceTreeViewModel"/>
/// </summary>
[JsonExcludeTypeInfo]
public class MagazinePlaceTreeViewModelStatic : BaseEnterpriseTreeViewModel
{
  /// <summary>
  /// Идентификатор оборудования
  /// </summary>
  public long EquipmentId { get; set; }

  /// <summary>
  /// Номер магазина
  /// </summary>
  public int MagazineNumber { get; set; }

  /// <summary>
  /// Номер ячейки магазина
  /// </summary>
  public int MagazinePlaceNumber { get; set; }

  /// <summary>
  /// The node id is the place device id, and the two numbers come from the device Identifier
  /// values, not from database ids.
  /// </summary>
  public MagazinePlaceTreeViewModelStatic(Equipment equipment, Device magazine, Device magazinePlace) : base(magazinePlace.Id, magazinePlace.Name, ElementTypesOfEnterprise.MagazinePlace) {
    EquipmentId = equipment.Id;
    MagazineNumber = magazine.Identifier;
    MagazinePlaceNumber = magazinePlace.Identifier;
  }
}
