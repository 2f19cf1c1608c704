/*
 * Publishes custom action requests to subscribers through the base class subject and returns each
 * request's response task. A subscriber settles that task through the request's Complete or
 * ReportError.
 */
using Microsoft.Extensions.Logging;
using System.Reactive;
using System.Reactive.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CustomActionService : SubscriptionServiceBase<CustomActionRequest>, ICustomActionService
{
	public event Action<object> OnCustomActionCompleted;

	public void Response(object data)
	{
		OnCustomActionCompleted?.Invoke(data);
	}

	public Task<CustomActionResponse> RequestAsync(CustomActionRequest request)
	{
		ArgumentNullException.ThrowIfNull(request);

		// The response task is created before publishing, so a subscriber that completes the
		// request at once finds it already set up.
		var task = request.SetupResponseTaskAsync();

		// Publishing runs on the thread pool, so the caller gets the task back at once and
		// subscriber handlers do not run on its thread.
		_ = Task.Run(() => subject.OnNext(request));

		return task;
	}

	public override IDisposable Subscribe(Action<CustomActionRequest> action)
	{
		ArgumentNullException.ThrowIfNull(action);

		return subject.Subscribe(action.Invoke);
	}

	public override IDisposable Subscribe(Func<CustomActionRequest, bool> filter, Action<CustomActionRequest> action)
	{
		ArgumentNullException.ThrowIfNull(action);

		return subject
			.Where(filter)
			.Subscribe(action.Invoke);
	}

	public CustomActionService(IServiceProvider serviceProvider, ILogger<CustomActionService> logger) : base(serviceProvider, logger)
	{
	}
}
