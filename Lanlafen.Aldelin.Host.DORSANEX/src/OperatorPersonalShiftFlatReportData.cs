/*
 * Adds operator identity and two merged-row indexes, required by IMergedRowIndex, to a
 * by-equipment row for a flat report layout.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class OperatorPersonalShiftFlatReportData : OperatorPersonalShiftByEquipmentReportData, IMergedRowIndex
  {
    public long OperatorId { get; set; }
    public string OperatorName { get; set; }
    public string OperatorPersonnelNumber { get; set; }
    public long MergedRowIndex { get; set; }
    public long? MergedRowIndexLevel2 { get; set; }

    public OperatorPersonalShiftFlatReportData()
    {
    }

    /// <summary>
    /// Only base fields are copied; the operator fields and indexes keep their defaults until set.
    /// </summary>
    public OperatorPersonalShiftFlatReportData(OperatorPersonalShiftByEquipmentReportData other)
      : base(other)
    {
    }
  }
}
