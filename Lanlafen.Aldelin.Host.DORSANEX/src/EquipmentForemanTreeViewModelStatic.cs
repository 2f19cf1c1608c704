namespace Lanlafen.Aldelin.Host.DORSANEX;


/// <summary>
/// Статик для <see cref="EquipmentForemanTreeViewModel"/>
/// </summary>
public class EquipmentForemanTreeViewModelStatic : EquipmentForemanTreeViewModel
{
  /// <summary>
  /// Only passes the staff record to the base view model; it adds no members of its own.
  /// </summary>
  public EquipmentForemanTreeViewModelStatic(EquipmentStaffDto equipmentStaff) : base(equipmentStaff)
  {
  }
}
