/*
 * Collects a report's log from two sources: single local messages and batches from an external log
 * that carry their own line numbers. Both are renumbered into one sequence starting at 0 and
 * timestamped on arrival. Readers fetch lines after a given number or wait for them; every
 * addition, under one lock, completes all waiting readers.
 */
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX.Model.ExcelReport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportLogAggregator(IDateTimeOffsetProvider dateTimeOffsetProvider)
{
    private readonly List<TimestampedLogMessage> messages = [];
    /// <summary>
    /// Last number handed out; -1 means empty, so the first line gets 0.
    /// </summary>
    private int logMessageNumber = -1;
    /// <summary>
    /// Highest external line number seen so far, used to drop lines repeated in overlapping
    /// batches.
    /// </summary>
    private int lastObservedExternalLogMessageNumber = -1;
    private readonly object logSync = new();
    private List<TaskCompletionSource<int>> waitingTask = [];

    public bool LogIsCorrupted { get; private set; }

    public void AddMessage(string logMessage)
    {
        lock (logSync)
        {
            var newLogMessage = new LogMessage { LineNumber = ++logMessageNumber, Message = logMessage };
            messages.Add(CreateTimestampedLogMessage(newLogMessage));
            NotifyWaitingTasks();
        }
    }

    private TimestampedLogMessage CreateTimestampedLogMessage(LogMessage newLogMessage)
    {
        return new TimestampedLogMessage
        {
            Message = newLogMessage.Message,
            LineNumber = newLogMessage.LineNumber,
            Timestamp = dateTimeOffsetProvider.Now,
        };
    }

    /// <summary>
    /// The list is swapped before completion, so waiters that register again go into the new list.
    /// </summary>
    private void NotifyWaitingTasks()
    {
        var waitingTasks = waitingTask;
        waitingTask = [];
        waitingTasks.ForEach(t => t.SetResult(logMessageNumber));
    }

    public void AddMessages(LogMessage[] logMessages)
    {
        lock (logSync)
        {
            // Example: last seen 4, batch numbered 3 to 7, so only 5, 6 and 7 are kept and
            // renumbered with the local counter.
            var logMessagesToAdd = logMessages
                .Where(m => lastObservedExternalLogMessageNumber < m.LineNumber)
                .Select(m => new LogMessage { LineNumber = ++logMessageNumber, Message = m.Message })
                .ToArray();
            // A gap marks the log corrupted and the flag never resets: last seen 4 with batch
            // minimum 7 gives 4 < 6, true; minimum 5 gives 4 < 4, false.
            LogIsCorrupted = LogIsCorrupted
                             || logMessages.Any() && lastObservedExternalLogMessageNumber < logMessages.Min(msg => msg.LineNumber) - 1;
            messages.AddRange(logMessagesToAdd.Select(CreateTimestampedLogMessage));
            // Max throws on an empty sequence, so an empty batch leaves the marker unchanged.
            if (logMessages.Any())
            {
                lastObservedExternalLogMessageNumber = logMessages.Max(m => m.LineNumber);
            }
            NotifyWaitingTasks();
        }
    }

    public async Task<TimestampedLogMessage[]> WaitForMessagesAsync(int lastLogMessageNumber, CancellationToken token)
    {
        // Values below -1 are clamped so that every stored line is returned.
        lastLogMessageNumber = Math.Max(lastLogMessageNumber, -1);
        while (true)
        {
            TaskCompletionSource<int> task;
            lock (logSync)
            {
                // Returns at once if any line is newer; otherwise registers a waiter inside the
                // lock, so no addition can be missed between the check and the wait.
                if (lastLogMessageNumber < logMessageNumber)
                {
                    return messages.Where(m => lastLogMessageNumber < m.LineNumber).ToArray();
                }
                task = new TaskCompletionSource<int>();
                waitingTask.Add(task);
            }

            // Wakes on cancellation or on any addition; a batch that added nothing still notifies,
            // so the loop checks again and waits anew.
            await Task.WhenAny(token.AsTaskAsync(), task.Task);
            token.ThrowIfCancellationRequested();
        }
    }

    /// <summary>
    /// Non-blocking version of WaitForMessagesAsync, without clamping.
    /// </summary>
    public TimestampedLogMessage[] GetMessages(int lastLogMessageNumber)
    {
        lock (logSync)
        {
            return messages.Where(m => lastLogMessageNumber < m.LineNumber).ToArray();
        }
    }

    /// <summary>
    /// One line per message, ordered by number: timestamp with milliseconds and offset, a tab, then
    /// the text.
    /// </summary>
    public string GetLog()
    {
        return string.Join(Environment.NewLine, messages.OrderBy(m => m.LineNumber).Select(m => $"{m.Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz}\t{m.Message}"));
    }
}
