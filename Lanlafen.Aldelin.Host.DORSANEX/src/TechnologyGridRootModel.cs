/*
 * Has the same shape as TechnologyGridRootEntity, but the technology and version are carried as
 * grid model types whose extra fields can be reached by string key.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyGridRootModel
{
    public string RootId { get; set; }
    public string DisplayName { get; set; }
    public string DisplayAuthorName { get; set; }

    public long ProductVersionId { get; set; }
    public string ProductVersionName { get; set; }

    public TechnologyGridTechnologyModel Technology { get; set; }
    public TechnologyGridTechnologyVersionModel TechnologyVersion { get; set; }
}
