/*
 * Base for objects that hold named extra field values; the indexer forwards to the ExtraFields
 * dictionary.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class ExtraFieldsContainer : Dictionary<string, object>
{
}

public abstract class ExtraFieldsOwner : IExtraFieldOwner
{
    public ExtraFieldsContainer ExtraFields { get; } = new ExtraFieldsContainer();

    public object this[string index]
    {
        // Reading a missing name throws KeyNotFoundException.
        get => ExtraFields[index];
        set => ExtraFields[index] = value;
    }
}
