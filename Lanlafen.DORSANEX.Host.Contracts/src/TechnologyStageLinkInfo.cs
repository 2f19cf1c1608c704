/*
 * Locates a stage by its technology, version and stage ids.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class TechnologyStageLinkInfo
{
  public long TechnologyId { get; set; }
  public long TechnologyVersionId { get; set; }
  public long StageId { get; set; }
}
