namespace Lanlafen.Aldelin.Host.DORSANEX;


/// <summary>
/// Статик для <see cref="EquipmentMechanicTreeViewModel"/>
/// </summary>
public class EquipmentMechanicTreeViewModelStatic : EquipmentMechanicTreeViewModel
{
  /// <summary>
  /// Only passes the staff record to the base view model; it adds no members of its own.
  /// </summary>
  public EquipmentMechanicTreeViewModelStatic(EquipmentStaffDto equipmentStaff) : base(equipmentStaff)
  {
  }
}
