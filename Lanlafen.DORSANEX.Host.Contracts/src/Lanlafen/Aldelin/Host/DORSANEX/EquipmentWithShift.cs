/*
 * Equipment id and name with at most one personal shift attached.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentWithShift
{
  public long Id { get; set; }
  public string Name { get; set; }
  public PersonalShiftDto PersonalShift { get; set; }

  public EquipmentWithShift()
  {
  }
}
