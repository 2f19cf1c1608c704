/*
 * Base for policies that wrap an async action and decide how its exceptions surface.
 */
namespace DORSANEX.Kpi.Runtime.ErrorHandling;

public abstract class ExceptionPolicy<T>
{
    protected ExceptionPolicy()
    {
    }

    public abstract Task<T> ExecuteAsync(Func<Task<T>> Action);
}
