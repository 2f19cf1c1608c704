/*
 * Mutable record of one control program version's activity from Start to End, with an optional
 * channel.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;

public class ProgramVersionActivityInfo
{
  public long ControlProgramVersionId { get; set; }
  public int VersionNumber { get; set; }
  public int? Channel { get; set; }
  public string FileName { get; set; }
  public DateTimeOffset Start { get; set; }
  public DateTimeOffset End { get; set; }
}
