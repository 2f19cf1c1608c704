/*
 * Carries a custom action request and owns the task its caller awaits. SetupResponseTaskAsync
 * creates that task. Whichever of Complete, ReportError or the expiry timer comes first decides
 * the outcome, since each disposes the timer and uses a Try call.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CustomActionRequest
{
	public required string ActionType { get; init; }

	public Guid? Id { get; init; } = Guid.NewGuid();

	public object Data { get; init; }

	/// <summary>
	/// Only an explicit false skips waiting, and null behaves like true. A null Id or WaitTimeout
	/// makes the .Value calls throw.
	/// </summary>
	public bool? Wait { get; init; } = true;

	public int? WaitTimeout { get; init; } = 10000;

	private TaskCompletionSource<CustomActionResponse> tcs;
	private Timer expirationTimer;

	public Task<CustomActionResponse> SetupResponseTaskAsync()
	{
		expirationTimer?.Dispose();

		if (Wait is false)
			return Task.FromResult(new CustomActionResponse { RequestId = Id.Value });

		// Continuations run asynchronously, so awaiting code does not run inline on the thread
		// calling Complete or on the timer callback.
		tcs = new TaskCompletionSource<CustomActionResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
		expirationTimer = new Timer(Expire, null, TimeSpan.FromMilliseconds(WaitTimeout.Value), Timeout.InfiniteTimeSpan);

		return tcs.Task;
	}

	private void Expire(object state)
	{
		expirationTimer?.Dispose();
		tcs?.TrySetException(new TimeoutException("Timeout exceeded while waiting for the request to complete. The request status is unknown."));
	}

	public void Complete(object data = null)
	{
		expirationTimer?.Dispose();
		tcs?.TrySetResult(new CustomActionResponse { RequestId = Id.Value, Data = data });
	}

	public void ReportError(Exception exception)
	{
		expirationTimer?.Dispose();
		tcs?.TrySetException(exception);
	}
}
