using Lanlafen.Aldelin.Host.Base.TaskRunner;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using TaskStatus = Lanlafen.Aldelin.Host.Base.TaskRunner.TaskStatus;

namespace HostBase.Tests;

public class TaskRunnerTests
{
    private sealed class TestTask(Func<Task> body, TaskCompletionSource<TaskBase> finished) : TaskBase(
        t => { if (t.Status is TaskStatus.Completed or TaskStatus.Error) finished.TrySetResult(t); }, null, null)
    {
        public override Task ExecuteAsync() => body();
    }

    private static async Task<TaskBase> RunAsync(TaskRunner runner, Func<Task> body)
    {
        var finished = new TaskCompletionSource<TaskBase>(TaskCreationOptions.RunContinuationsAsynchronously);
        runner.Schedule(new TestTask(body, finished));
        return await finished.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task Tasks_run_in_turn_to_their_final_status_or_their_error()
    {
        var runner = new TaskRunner(NullLogger<TaskRunner>.Instance);
        var ran = false;

        var completed = await RunAsync(runner, async () => { await Task.Yield(); ran = true; });
        var failure = new InvalidOperationException("boom");
        var failed = await RunAsync(runner, () => throw failure);

        Assert.True(ran);
        Assert.Equal(TaskStatus.Completed, completed.Status);
        Assert.NotNull(completed.CompleteDate);
        Assert.Equal(TaskStatus.Error, failed.Status);
        Assert.Same(failure, failed.Exception);
        Assert.Null(failed.CompleteDate);
        Assert.NotEqual(completed.Id, failed.Id);
        await Task.Delay(100);
        Assert.Equal(new[] { completed.Id, failed.Id }.OrderBy(i => i), runner.GetExecutedTasks().Select(t => t.Id).OrderBy(i => i));
        Assert.Empty(runner.GetRunningTasks());
    }
}
