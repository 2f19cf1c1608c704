/*
 * Runs the cleaner T once a day at 03:00 in the offset of the current time; the timer starts with
 * the runtime and is disposed when it stops. Clear can also be called directly. Each run opens a
 * fresh DI scope, executes ClearEntities through the update session executor and logs a summary
 * line for each result. A flag guarded by a lock keeps runs from overlapping, so a call made
 * during a run only logs a message and returns.
 */
using System.Diagnostics;
using System.Text;
using DORSANEX.Core;
using DORSANEX.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearEntitiesService<T> : RuntimeBase
    where T: IClearEntitiesService
{
    private readonly IServiceScopeFactory scopeFactory;
    private readonly ILogger logger;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly object lockObj = new object();
    
    private Timer timer;
    private bool isClearing;

    public void Clear()
    {
        lock (lockObj)
        {
            if (isClearing)
            {
                logger.LogInformation("Cannot start Clearing, already in progress.");
                return;
            }
            isClearing = true;
        }

        var stopwatch = Stopwatch.StartNew();

        var results = new List<ClearResult>();

        try
        {
            logger.LogInformation("Starting clear entities.");

            // A new scope for each run gives T and the executor their own scoped lifetimes, which
            // are released when the try block ends.
            using var scope = scopeFactory.CreateScope();
            var executor = scope.ServiceProvider.GetRequiredService<IUpdateSessionExecutor>();
            var entityCleaner = scope.ServiceProvider.GetRequiredService<T>();
            // Results are added only after ClearEntities has returned, so if it throws, the logged
            // summary is empty.
            executor.ExecuteTransactionally(() => results.AddRange(entityCleaner.ClearEntities()));
        }
        catch (Exception exc)
        {
            logger.LogError(exc, "Exception during clear entities");
        }
        finally
        {
            // The summary and the flag reset sit in finally so that the flag is cleared even after
            // an error; otherwise every later run would stop at the in-progress check.
            var resultString = new StringBuilder();
            foreach (var result in results)
            {
                resultString.AppendLine();
                resultString.Append($"{result.Name}: {result.IsSuccess}, ");
                resultString.Append(result.IsSuccess ? $"Removed: {result.RemovedItemsCount}" : "Reason: " + result.Message);
            }

            logger.LogInformation("Finished clear entities. Clear time: {elapsed}, Details: {details}", stopwatch.Elapsed, resultString);
            lock (lockObj)
            {
                isClearing = false;
            }
        }
    }
    
    private void TimerMethod(object state)
    {
        try
        {
            // Every exception is swallowed so that none escapes the timer callback onto the thread
            // pool.
            Clear();
        }
        catch
        {
        }
    }

    protected override void InnerStart()
    {
        base.InnerStart();
        var timeNow = dateTimeOffsetProvider.Now;
        var nextTime = new DateTimeOffset(
            timeNow.Year, 
            timeNow.Month,
            timeNow.Day, 
            3,
            0,
            0, 
            timeNow.Offset);
        // If the service starts at 14:20, today's 03:00 has passed, so the first run is tomorrow
        // at 03:00, 12h40m away. If it starts at 01:00, the first run is 2h away.
        if (nextTime < timeNow)
            nextTime = nextTime.AddDays(1);
        
        var dueTime = nextTime - timeNow;
        var period = TimeSpan.FromDays(1);
        
        timer = new Timer(TimerMethod, null, dueTime, period);
    }

    protected override void InnerStop()
    {
        base.InnerStop();
        timer?.Dispose();
        timer = null;
    }

    public ClearEntitiesService(IServiceScopeFactory scopeFactory, ILogger<ClearEntitiesService<T>> logger, IDateTimeOffsetProvider dateTimeOffsetProvider)
        : base(logger)
    {
        this.scopeFactory = scopeFactory;
        this.logger = logger;
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
    }
}
