/*
 * Runs fetch tasks against the basic-values API, one command at a time on an ActionBlock actor.
 * AddTask posts a Fetch command. Each pass requests the task's current Start to End range, appends
 * any values returned and awaits a hook. It then posts the same command again. A task cycles this
 * way until its range is empty or a token is cancelled, and then it is completed. The hooks and
 * the repost run in a continuation, so the actor can serve other tasks between passes.
 */
#region using

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

#endregion

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives;

public class ApiSource : IApiSource
{
    public ILogger Logger { get; set; } = NullLogger.Instance;


    /// <summary>
    /// Both hooks default to completed tasks, so a pass can invoke them even if the caller never
    /// sets them.
    /// </summary>
    public ApiSource(IBasicValuesApi api, CancellationToken token)
    {
        actor = new ActionBlock<Command>(HandleAsync);
        this.api = api;
        this.token = token;

        OnIdle = () => Task.CompletedTask;
        OnIteration = () => Task.CompletedTask;
    }

    /// <summary>
    /// Awaited after a pass that returned no usable values; OnIteration is awaited instead after a
    /// pass that did.
    /// </summary>
    public Func<Task> OnIdle;

    public Func<Task> OnIteration;

    private readonly ActionBlock<Command> actor;
    private readonly IBasicValuesApi api;
    private readonly CancellationToken token;


    public void AddTask(FetchingTask task)
    {
        Logger.LogInformation(
            "Fetch task added, initiated by {tag}. {name} value for equipment {equipmentId}. Request range {start} {end}.",
            task.Tag,
            task.BasicValueConfiguration.Name,
            task.EquipmentId.IdValue,
            task.Start,
            task.End
        );

        actor.Post(new Fetch(){Task = task});
    }


    /// <summary>
    /// Exceptions are caught and logged here because one escaping an ActionBlock delegate would
    /// fault the block and stop every later command.
    /// </summary>
    private async Task HandleAsync(Command command)
    {
        try
        {
            if (command is Fetch fetch)
                await HandleFetchAsync(fetch);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Exception thrown while handling command {command}", command);
        }
    }


    private async Task HandleFetchAsync(Fetch f)
    {
        var fetchTask = f.Task;

        Logger.LogTrace(
            "Requesting api, initiated by {tag}. {name} value for equipment {equipmentId}. Request range {start} {end}.",
            fetchTask.Tag,
            fetchTask.BasicValueConfiguration.Name,
            fetchTask.EquipmentId.IdValue,
            fetchTask.Start,
            fetchTask.End
        );

        // Start and End are read again on each pass, so the loop ends only when they no longer
        // form a non-empty range or a token is cancelled; Start equal to End completes the task
        // without calling the API.
        if (fetchTask.Start >= fetchTask.End || token.IsCancellationRequested
                                             || fetchTask.CancellationToken.IsCancellationRequested)
        {
            Logger.LogInformation("Fetch task was completed. Initiated by {tag}", fetchTask.Tag);
            fetchTask.Complete();
            return;
        }


        if (!fetchTask.CancellationToken.IsCancellationRequested)
        {
            var values = await api.GetAsync(
                fetchTask.BasicValueConfiguration,
                new(fetchTask.EquipmentId, new(fetchTask.Start, fetchTask.End), fetchTask.Delay.ToString())
            );

            // Two or more values, or one value whose End differs from its Start, count as a
            // productive pass; an empty array or a single zero-length value counts as idle, so
            // First and Last below only see a non-empty array.
            var totalFetched = values.Length > 1 || values.Length == 1 && values[0].End != values[0].Start;

            if (totalFetched)
            {
                Logger.LogTrace(
                    "Fetched {valuesCount} values in range {start} {end}",
                    values.Length,
                    values.First().Start,
                    values.Last().End
                );
                fetchTask.Append(values);
            }
            else
            {
                Logger.LogTrace("No values fetched.");
            }


            // Checked again because the task's token may be cancelled while the API call is
            // awaited.
            if (!fetchTask.CancellationToken.IsCancellationRequested)
            {
                var onIterationInvoke = totalFetched ? OnIteration : OnIdle;

                // This continuation is not awaited, so the actor takes other commands meanwhile;
                // the Fetch is reposted only after both hooks finish, and a failure completes the
                // task instead.
                onIterationInvoke().ContinueWith(async _ =>
                {
                    try
                    {
                        await fetchTask.OnIteration();
                        actor.Post(f);
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e, "Exception thrown in fetch task iteration. Initiated by {tag}", fetchTask.Tag);
                        fetchTask.Complete();
                    }
                });
            }
            else
            {
                Logger.LogInformation("Fetch task was cancelled and marked as completed. Initiated by {tag}",
                    fetchTask.Tag);
                fetchTask.Complete();
            }
        }
    }


    private class Command
    {
    }

    private class Fetch : Command
    {
        public FetchingTask Task;
    }
}
