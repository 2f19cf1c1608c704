/*
 * Mutable program version record whose id and version number may be null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;

public class ProgramVersionInfo
{
  public long? VersionId { get; set; }
  public string Name { get; set; }
  public int? VersionNumber { get; set; }
  public string VersionName { get; set; }
}
