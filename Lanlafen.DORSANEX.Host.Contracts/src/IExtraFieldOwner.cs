/*
 * Exposes an ExtraFieldsContainer plus a string-keyed indexer that reads and writes nullable
 * object values.
 */
#pragma warning disable 1591

namespace Lanlafen.DORSANEX.Host.Contracts;

public interface IExtraFieldOwner
{
    public ExtraFieldsContainer ExtraFields { get; }

    object? this[string index]
    {
        get;
        set;
    }
}
