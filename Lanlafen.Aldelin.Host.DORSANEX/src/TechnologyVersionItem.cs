/*
 * Technology version record whose HasLifeCycleModel base receives the version. Its extra fields
 * dictionary behaves like the one in TechnologyItem.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyVersionItem : HasLifeCycleModel, IExtraFieldsModel
{
    public long Id { get; set; }
    public string Name { get; set; }

    public int VersionNumber { get; set; }
    public string VersionDescription { get; set; }

    public TechnologyItem Technology { get; set; }

    public Dictionary<string, object> ExtraFields { get; set; } = [];

    public object this[string index]
    {
        get => ExtraFields[index];
        set => ExtraFields[index] = value;
    }

    public TechnologyVersionItem() { }
    public TechnologyVersionItem(TechnologyVersion technologyVersion) : base(technologyVersion)
    {
        Id = technologyVersion.Id;
        Name = technologyVersion.Name;

        VersionNumber = technologyVersion.VersionNumber;
        VersionDescription = technologyVersion.VersionDescription;

        // The parent technology is converted in full, so this constructor needs the version's
        // Technology and that technology's ProductVersion and Product to be loaded, not null.
        Technology = new TechnologyItem(technologyVersion.Technology);
    }
}
