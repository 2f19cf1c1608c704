/*
 * Holds machined part counts and cutting time for a machine, each as a total and a relative value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class MachineStatisticsData
  {
    public int TotalNumberOfMachinedParts { get; set; }
    public int RelativeTotalNumberOfMachinedParts { get; set; }
    public TimeSpan CuttingTime { get; set; }
    public TimeSpan RelativeCuttingTime { get; set; }
  }
}
