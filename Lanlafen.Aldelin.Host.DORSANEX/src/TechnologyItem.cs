/*
 * Flat technology record built from a Technology and its product version. The HasAuthorModel base
 * receives the same technology. ExtraFields is a replaceable dictionary read and written through
 * the indexer.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyItem : HasAuthorModel, IExtraFieldsModel
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }

    public long ProductId { get; set; }
    public string ProductName { get; set; }
    public long ProductVersionId { get; set; }
    public int ProductVersionNumber { get; set; }

    public Dictionary<string, object> ExtraFields { get; set; } = [];

    /// <summary>
    /// As with any Dictionary, reading a missing key throws KeyNotFoundException, while writing
    /// adds the key or overwrites its value.
    /// </summary>
    public object this[string index]
    {
        get => ExtraFields[index];
        set => ExtraFields[index] = value;
    }

    public TechnologyItem() { }
    public TechnologyItem(Technology technology) : base(technology)
    {
        Id = technology.Id;
        Name = technology.Name;
        Description = technology.Description;

        ProductId = technology.ProductVersion.Product.Id;
        // Product "Bracket" at version number 3 gives "Bracket #3".
        ProductName = $"{technology.ProductVersion.Product.Name} #{technology.ProductVersion.VersionNumber}";
        ProductVersionId = technology.ProductVersion.Id;
        ProductVersionNumber = technology.ProductVersion.VersionNumber;
    }
}
