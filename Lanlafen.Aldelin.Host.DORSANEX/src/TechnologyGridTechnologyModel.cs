/*
 * Grid view of a technology. The string indexer reads and writes ExtraFields. That container is
 * created empty here and can only be filled, never replaced, since the property has no setter.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyGridTechnologyModel : IExtraFieldOwner
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string AuthorName { get; set; }
    public string ProductVersionName { get; set; }

    public ExtraFieldsContainer ExtraFields { get; } = [];
    public object this[string index]
    {
        get => ExtraFields[index];
        set => ExtraFields[index] = value;
    }
}
