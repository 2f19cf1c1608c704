/*
 * Runs a repeating scheduled action for each identifier, keeping at most one TaskInfo per
 * identifier in a concurrent map. Start launches a background loop that waits the delay supplied
 * by the action, executes the action and takes the next delay from it. The loop stops when the
 * action declines or the entry is cancelled. Complete either cancels a running loop or, when no
 * loop existed, runs the end action itself, and Awaiter is set on both paths.
 */
using System.Collections.Concurrent;

using DORSANEX.Core.Services;

using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CustomTimer<TIdentifier>
{
	internal class TaskInfo
	{
		private int locker;

		public readonly CancellationTokenSource TokenSource = new();
		public readonly TaskCompletionSource<bool> Awaiter = new TaskCompletionSource<bool>();

		/// <summary>
		/// Only the first caller gets true. The counter keeps rising, so every later call returns
		/// false for this entry.
		/// </summary>
		public bool TryLock() => Interlocked.Increment(ref locker) == 1;
	}

	private readonly ConcurrentDictionary<TIdentifier, TaskInfo> currentTasks = new();
	private readonly IScheduledAction<TIdentifier> scheduledAction;
	private readonly ILogger logger;
	private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
	private DateTimeOffset CurrentTime => dateTimeOffsetProvider.Now;

	internal CustomTimer(ILogger logger, IDateTimeOffsetProvider dateTimeOffsetProvider, IScheduledAction<TIdentifier> scheduledAction)
	{
		this.scheduledAction = scheduledAction;
		this.logger = logger;
		this.dateTimeOffsetProvider = dateTimeOffsetProvider;
	}

	internal bool TryCreateTask(TIdentifier programRecordId, out TaskInfo currTask)
	{
		currTask = new TaskInfo();
		var added = currentTasks.TryAdd(programRecordId, currTask);
		// If the key was already held, the out value becomes the existing entry, so callers work
		// with the registered instance.
		currentTasks.TryGetValue(programRecordId, out currTask);

		return added;
	}

	internal bool TryRemoveTask(TIdentifier programRecordId)
		=> currentTasks.TryRemove(programRecordId, out _);

	internal void Start(TIdentifier programRecordId)
	{
		if (currentTasks.TryGetValue(programRecordId, out var info))
			StartTimer(programRecordId, info);
	}

	internal void Complete(TIdentifier programRecordId, bool existed)
	{
		if (currentTasks.TryGetValue(programRecordId, out var task))
		{
			if (existed)
			{
				// Cancels a running loop, whose finally block then removes the entry and sets
				// Awaiter.
				task.TokenSource.Cancel();
			}
			else
			{
				if (scheduledAction.ShouldBeCalledAtTheEnd)
					scheduledAction.TryExecute(programRecordId, CurrentTime, out _);

				task.Awaiter.SetResult(true);
			}
		}
	}

	private void StartTimer(TIdentifier programRecordId, TaskInfo newTaskInfo)
	{
		if (!scheduledAction.TryGetStartDelayTime(programRecordId, out var startTimerDelay))
		{
			currentTasks.TryRemove(programRecordId, out _);
			newTaskInfo.Awaiter.TrySetResult(true);
			return;
		}

		// Not awaited: the loop continues in the background after its first await, and Start
		// returns at once.
		RunAsync(newTaskInfo, programRecordId, startTimerDelay);
	}

	private async Task RunAsync(TaskInfo taskInfo, TIdentifier programRecordId, double startDelay)
	{
		var token = taskInfo.TokenSource.Token;
		var nextTimer = startDelay;

		try
		{
			while (!token.IsCancellationRequested)
			{
				await DelayAsync(nextTimer, token);

				if (token.IsCancellationRequested)
					break;

				// When the action declines, the loop ends without the end-of-run call. The finally
				// block still removes the entry and signals Awaiter.
				if (!scheduledAction.TryExecute(programRecordId, CurrentTime, out nextTimer))
					return;
			}

			if (scheduledAction.ShouldBeCalledAtTheEnd)
				scheduledAction.TryExecute(programRecordId, CurrentTime, out _);
		}
		catch (Exception e)
		{
			logger.LogError(e, "Error");
		}
		finally
		{
			currentTasks.TryRemove(programRecordId, out _);
			taskInfo.Awaiter.SetResult(true);
		}
	}

	private async Task DelayAsync(double millisecondsDelay, CancellationToken token)
	{
		try
		{
			// The delay is truncated to whole milliseconds, so 1500.7 becomes 1500. Cancellation
			// is swallowed so the loop checks the token and ends normally.
			await Task.Delay((int)millisecondsDelay, token);
		}
		catch (TaskCanceledException)
		{
		}
	}
}
