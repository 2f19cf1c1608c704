/*
 * Base for async policies that wrap an operation returning T with exception handling.
 */
using System.Threading.Tasks;

namespace DORSANEX.Core.ExceptionHandling;

public abstract class ExceptionPolicy<T>
{
    protected ExceptionPolicy()
    {
    }

    public abstract Task<T> ExecuteAsync(Func<Task<T>> Action);
}
