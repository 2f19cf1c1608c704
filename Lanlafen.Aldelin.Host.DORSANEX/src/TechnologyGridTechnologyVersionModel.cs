/*
 * Grid view of a technology version with its life cycle state, the author of the last state change
 * and an ActiveFrom/ActiveTo window. Extra fields work as in the technology grid model: a fixed
 * container reached by string key.
 */
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyGridTechnologyVersionModel : IExtraFieldOwner
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string AuthorName { get; set; }
    public LifeCycleState LifeCycleState { get; set; }
    public string StateChangeAuthorName { get; set; }
    public DateTimeOffset ActiveFrom { get; set; }
    public DateTimeOffset ActiveTo { get; set; }

    public ExtraFieldsContainer ExtraFields { get; } = [];
    public object this[string index]
    {
        get => ExtraFields[index];
        set => ExtraFields[index] = value;
    }
}
