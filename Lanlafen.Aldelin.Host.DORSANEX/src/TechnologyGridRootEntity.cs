/*
 * Technology grid row that holds the Technology and TechnologyVersion objects themselves,
 * alongside display names and the product version id and name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyGridRootEntity
{
    public string RootId { get; set; }
    public string DisplayName { get; set; }
    public string DisplayAuthorName { get; set; }

    public long ProductVersionId { get; set; }
    public string ProductVersionName { get; set; }

    public Technology Technology { get; set; }
    public TechnologyVersion TechnologyVersion { get; set; }
}
