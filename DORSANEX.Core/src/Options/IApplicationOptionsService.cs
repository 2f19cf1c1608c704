/*
 * Reads and replaces the current application options value of type T.
 */
namespace DORSANEX.Core.Options;

public interface IApplicationOptionsService<T>
{
    public T Get();
    public void Update(T updatedValue);
}
