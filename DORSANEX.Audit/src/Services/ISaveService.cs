/*
 * Contract for storing one incoming item, used by audit POST endpoints.
 */
namespace DORSANEX.Audit.Services;

public interface ISaveService<T>
{
    void Add(T item);
}
