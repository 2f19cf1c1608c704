/*
 * Stores options values: add, update, and a TryGet that may find none.
 */
namespace DORSANEX.Core.Options;

public interface IOptionsProvider<TOptions>
{
    void Add(TOptions newOptions);
    bool TryGet(out TOptions options);
    void Update(TOptions newOptionsValues);
}
