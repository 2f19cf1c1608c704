namespace Lanlafen.Aldelin.Host.DORSANEX;


/// <summary>
/// Статик для <see cref="EquipmentOperatorTreeViewModel"/>
/// </summary>
public class EquipmentOperatorTreeViewModelStatic : EquipmentOperatorTreeViewModel
{
  /// <summary>
  /// Only passes the staff record to the base view model; it adds no members of its own.
  /// </summary>
  public EquipmentOperatorTreeViewModelStatic(EquipmentStaffDto equipmentStaff) : base(equipmentStaff)
  {
  }
}
