/*
 * Copies an equipment row through the base copy constructor and adds its department's id, name and
 * average utilization, giving one flat record per equipment.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport
{
  public class FlatEquipmentData : EquipmentData, IMergedRowIndex
  {
    public long MergedRowIndex { get; set; }
    public long? MergedRowIndexLevel2 { get; set; }
    public long DepartmentId { get; set; }
    public string DepartmentName { get; set; }
    public double DepartmentAverageUtilization { get; set; }
    public TimeSpan TotalReasonDuration { get; set; }

    public FlatEquipmentData(EquipmentData equipmentData, DepartmentData departmentData, int mergedRowIndex)
      : base(equipmentData)
    {
      MergedRowIndex = mergedRowIndex;
      DepartmentId = departmentData.DepartmentId;
      DepartmentName = departmentData.DepartmentName;
      DepartmentAverageUtilization = departmentData.AverageUtilization;
      // Runs after the base copy, so it reads the copied maps; e.g. 10 and 20 minutes under one
      // state plus 5 under another give 35 minutes.
      TotalReasonDuration = DowntimeReasons.SelectMany(c => c.Value).Sum(c => c.Value);
    }
  }
}
