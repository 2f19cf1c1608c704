/*
 * Mutable record naming a technology, stage and operation; OperationId is a plain long, while the
 * other ids and the duration are nullable.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;

public class TechnologyInfo
{
  public string TechnologyName { get; set; }
  public string StageName { get; set; }
  public long OperationId { get; set; }
  public string OperationName { get; set; }
  public TimeSpan? Duration { get; set; }
  public long? TechnologyId { get; set; }
  public long? TechnologyVersionId { get; set; }
}
