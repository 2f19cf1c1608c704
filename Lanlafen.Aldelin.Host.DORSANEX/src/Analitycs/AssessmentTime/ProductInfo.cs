/*
 * Mutable product record whose version id and number may be null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.AssessmentTime;

public class ProductInfo
{
  public long? VersionId { get; set; }
  public string Code { get; set; }
  public string Name { get; set; }
  public int? VersionNumber { get; set; }
}
