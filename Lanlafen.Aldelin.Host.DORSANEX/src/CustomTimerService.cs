/*
 * Creates CustomTimer instances and drives them. Start registers an entry and defers the timer
 * start until after the current transaction, inside a system session. CompleteAsync ends a run and
 * waits for its Awaiter. Both go through the timer's map, so repeated calls for one identifier
 * share one entry.
 */
using DORSANEX.Core.Services;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CustomTimerService : ICustomTimerService
{
	private readonly IAfterTransactionExecutor afterTransactionExecutor;
	private readonly ISystemSessionExecutor systemSessionExecutor;
	private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
	private readonly ILogger<CustomTimerService> logger;

	public CustomTimerService(
		IAfterTransactionExecutor afterTransactionExecutor,
		ISystemSessionExecutor systemSessionExecutor,
		ILogger<CustomTimerService> logger,
		IDateTimeOffsetProvider dateTimeOffsetProvider
	)
	{
		this.afterTransactionExecutor = afterTransactionExecutor;
		this.systemSessionExecutor = systemSessionExecutor;
		this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		this.logger = logger;
	}

	public CustomTimer<TIdentifier> Create<TIdentifier>(IScheduledAction<TIdentifier> scheduledAction, ILogger logger) =>
		new(logger, dateTimeOffsetProvider, scheduledAction);

	public void Start<TIdentifier>(CustomTimer<TIdentifier> timer, TIdentifier programRecordId)
	{
		// Only the call that creates the entry schedules a start. A repeat call for a registered
		// identifier does nothing.
		if (timer.TryCreateTask(programRecordId, out _))
		{
			try
			{
				afterTransactionExecutor.Execute((p, t) =>
				{
					p.GetRequiredService<ISystemSessionExecutor>().Execute(() =>
					{
						t.Start(programRecordId);
					});
				}, timer);
			}
			catch (Exception ex)
			{
				// If scheduling fails, the entry is dropped so a later Start can register it
				// again.
				timer.TryRemoveTask(programRecordId);
				logger.LogError(ex, "Error");
			}
		}
	}

	public async Task CompleteAsync<TIdentifier>(CustomTimer<TIdentifier> timer, TIdentifier programRecordId)
	{
		// When no entry existed, this call registers one itself, and Complete then runs the end
		// action directly instead of cancelling a loop.
		var existed = !timer.TryCreateTask(programRecordId, out var taskInfo);

		// Only the first completer of an entry proceeds. Concurrent calls for the same entry
		// return at once without waiting.
		if (taskInfo.TryLock())
		{
			try
			{
				systemSessionExecutor.Execute(() =>
				{
					timer.Complete(programRecordId, existed);
				});

				await taskInfo.Awaiter.Task;
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "Error");
			}
			finally
			{
				timer.TryRemoveTask(programRecordId);
			}
		}
	}
}
