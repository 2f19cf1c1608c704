/*
 * Runs the operation and, if it throws TException or a subclass, returns the value
 * fallbackProvider builds from that exception; other exceptions propagate.
 */
namespace DORSANEX.Core.ExceptionHandling;

public class FallbackPolicy<T, TException> : ExceptionPolicy<T>
	where TException : Exception
{
	private readonly Func<TException, T> fallbackProvider;

	public FallbackPolicy(Func<TException, T> fallbackProvider)
	{
		this.fallbackProvider = fallbackProvider;
	}

	public override async Task<T> ExecuteAsync(Func<Task<T>> Action)
	{
		try
		{
			return await Action.Invoke();
		}
		catch (TException e)
		{
			return fallbackProvider(e);
		}
	}
}
