/*
 * Tree element for a technology whose Items are its versions sorted by ascending VersionNumber and
 * built once at construction.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyTreeTechnologyElement(Technology technology)
{
    /// <summary>
    /// Property initializers run in declaration order, so this null check runs before Name and
    /// Items read the technology.
    /// </summary>
    public long Id { get;  } = (technology ?? throw new ArgumentNullException(nameof(technology))).Id;
    public string Name { get; } = technology.Name;
    public TechnologyTreeVersionElement[] Items { get; } = technology.Versions.OrderBy(x => x.VersionNumber).Select(c => new TechnologyTreeVersionElement(c)).ToArray();
}
