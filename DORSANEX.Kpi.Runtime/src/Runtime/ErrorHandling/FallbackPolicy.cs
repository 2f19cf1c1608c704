/*
 * Runs the action and, when it throws TE or a subclass of it, returns a value built from that
 * exception instead.
 */
namespace DORSANEX.Kpi.Runtime.ErrorHandling;

public class FallbackPolicy<T, TE> : ExceptionPolicy<T>
    where TE : Exception
{
    private readonly Func<TE, T> fallbackProvider;

    public FallbackPolicy(Func<TE, T> fallbackProvider)
    {
        this.fallbackProvider = fallbackProvider;
    }

    public override async Task<T> ExecuteAsync(Func<Task<T>> Action)
    {
        try
        {
            return await Action();
        }
        catch (TE e)
        {
            // Exceptions that are not assignable to TE skip this catch and propagate unchanged.
            return fallbackProvider(e);
        }
    }
}
