/*
 * Plain mutable data holder that groups one event's equipment, driver, channel and start time with
 * nested product, technology and program details and two durations.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;

public class AssessmentTimeInfo
{
  public long? EquipmentId { get; set; }
  public Guid DriverIdentifier { get; set; }
  public int Channel { get; set; }
  public DateTimeOffset EventStartTime { get; set; }
  public ProductInfo Product { get; set; }
  public TechnologyInfo Technology { get; set; }
  public ProgramVersionInfo Program { get; set; }
  public string MainProgram { get; set; }
  /// <summary>
  /// Nullable, so a missing time stays distinct from TimeSpan.Zero.
  /// </summary>
  public TimeSpan? AssessmentTime { get; set; }
  public TimeSpan? MachineTime { get; set; }
}
