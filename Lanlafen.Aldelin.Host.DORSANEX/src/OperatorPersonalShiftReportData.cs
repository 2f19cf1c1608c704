/*
 * Pairs one operator's identity with that operator's per-equipment shift rows.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class OperatorPersonalShiftReportData
  {
    public long OperatorId { get; set; }
    public string OperatorName { get; set; }
    public string OperatorPersonnelNumber { get; set; }
    public OperatorPersonalShiftByEquipmentReportData[] ByEquipmentData { get; set; }
  }
}
