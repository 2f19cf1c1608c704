/*
 * Plain id-and-name models; the parameterless constructors and settable properties let JSON
 * deserializers build them, as DorsanexApi does for indicator items.
 */
namespace DORSANEX.Kpi.Runtime;

public class IdNameModel
{
    public long Id { get; set; }
    /// <summary>
    /// Defaults to empty rather than null when a payload has no name.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    public IdNameModel()
    {
    }

    public IdNameModel(long id, string name)
    {
        Id = id;
        Name = name;
    }
}

public class IndicatorItem : IdNameModel
{
    public bool Threshold { get; set; }
    public long OwnerId { get; set; }

    public IndicatorItem()
    {
    }

    public IndicatorItem(long id, string name, bool threshold, long ownerId) : base(id, name)
    {
        Threshold = threshold;
        OwnerId = ownerId;
    }
}
