using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Common;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Lanlafen.Aldelin.Host.DORSANEX.Tests;

/// <summary>
/// A Signals2 trigger script is compiled by Lanlafen.DORSANEX.Common's CompileService (through the compiler child
/// program), created with its constructor services from the container and talks to the scheduler
/// through its events, as Signals2Scheduler runs it.
/// </summary>
public class Signals2ScriptTests : IDisposable
{
    private sealed class TempServiceFolder : IServiceFolderProvider
    {
        public string LanlafenFolder { get; } = Path.Combine(Path.GetTempPath(), "signals2-tests-" + Guid.NewGuid().ToString("N"));
        public string Folder => LanlafenFolder;
    }

    private const string TriggerScript = """
        using System.Threading.Tasks;
        using Microsoft.Extensions.Logging;
        using Lanlafen.Aldelin.Host.DORSANEX;

        public class ShiftTrigger : Signals2TriggerBase
        {
            private readonly ILogger<ShiftTrigger> logger;

            public ShiftTrigger(ILogger<ShiftTrigger> logger) => this.logger = logger;

            public override Task StartAsync()
            {
                logger.LogInformation("started");
                OnSignal("fired");
                return Task.CompletedTask;
            }

            public override Task StopAsync()
            {
                OnSignalError("stopped");
                return Task.CompletedTask;
            }
        }
        """;

    private readonly TempServiceFolder folder = new();
    private readonly ServiceProvider services;

    public Signals2ScriptTests()
    {
        services = new ServiceCollection()
            .AddLogging()
            .AddSingleton<IServiceFolderProvider>(folder)
            .AddSingleton<IApplicationVersionProvider, ApplicationVersionProvider>()
            .AddCompileService()
            .AddSingleton<ISignals2ScriptService, Signals2ScriptService>()
            .BuildServiceProvider();
    }

    public void Dispose()
    {
        services.Dispose();
        if (Directory.Exists(folder.Folder))
            Directory.Delete(folder.Folder, true);
    }

    [Fact]
    public async Task Trigger_script_is_compiled_created_and_raises_its_events()
    {
        var scriptService = services.GetRequiredService<ISignals2ScriptService>();
        scriptService.InitCompileFileService(null);

        using var trigger = await scriptService.CreateInstanceAsync<ISignals2TriggerBase>(Encoding.UTF8.GetBytes(TriggerScript), 17);
        Signals2ScriptEventArgs fired = null, failed = null;
        trigger.OnHandler += e => fired = e;
        trigger.OnError += e => failed = e;

        await trigger.StartAsync();
        await trigger.StopAsync();

        Assert.Equal(17, trigger.Id);
        Assert.Equal(17, fired.TriggerId);
        Assert.Equal("fired", fired.Obj);
        Assert.Same(trigger, fired.Sender);
        Assert.Equal("stopped", failed.Obj);
    }

    [Fact]
    public void Indicator_validation_event_turns_on_a_rule_on_its_severity()
    {
        var rule = new Rule(false, SignalProviderType.ByRecordType, nameof(IndicatorValidationEventInfo),
            nameof(IndicatorValidationEventInfo.Severity), RuleOperator.Equal, "Warning");
        var checker = new RuleSuitabilityChecker(null, new SignalDeviceInfoCache());

        var state = rule.State(new IndicatorValidationEventInfo { IndicatorId = 1, Severity = ThresholdSeverity.Warning }, checker);

        Assert.Equal(RuleState.On, state);
    }
}
