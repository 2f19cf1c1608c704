/*
 * Shift record whose four properties are required, so object initializers must set each.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

public class JobScheduleShiftInfo
{
  public required long Id { get; set; }
  public required DateTimeOffset Start { get; set; }
  public required DateTimeOffset End { get; set; }
  public required string ShiftName { get; set; }
}
