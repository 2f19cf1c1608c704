using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>Signal scripts (Signals 2.0 triggers): compiled by the compiler child program the host starts.</summary>
[Collection(nameof(WebHost))]
public class SignalScriptTests(WebHost host)
{
    /// <summary>
    /// Stores a trigger with the given text through the API, compiles it, and returns its state. The compile
    /// service keeps results on disk by source text: each run's classes get a new name so the child compiles.
    /// </summary>
    private async Task<JObject> CompileTriggerAsync(string name, string scriptText)
    {
        var client = await host.LoggedInClientAsync();
        var post = await client.PostAsJsonAsync("api/signals2/triggers", new
        {
            Id = 0, Name = name, Description = "", IsAutoStartup = false, Handlers = Array.Empty<long>(),
            Script = new { SourceType = Signals2SourceType.Db, SourceValue = "", ScriptText = scriptText }
        });
        Assert.True(post.IsSuccessStatusCode, await post.Content.ReadAsStringAsync());
        var id = JObject.Parse(await post.Content.ReadAsStringAsync()).Value<long>("Id");

        var compile = await client.PutAsync($"api/signals2/triggers/{id}/compile", null);
        Assert.True(compile.IsSuccessStatusCode, await compile.Content.ReadAsStringAsync());
        return (JObject)JObject.Parse(await compile.Content.ReadAsStringAsync())["State"];
    }

    [Fact]
    public async Task A_trigger_script_is_compiled_through_the_compiler_program()
    {
        var state = await CompileTriggerAsync("Compiled trigger", $$"""
            using System.Threading.Tasks;
            using Lanlafen.Aldelin.Host.DORSANEX;

            public class CompiledTrigger{{Guid.NewGuid():N}} : Signals2TriggerBase
            {
                public override Task StartAsync() => Task.CompletedTask;
                public override Task StopAsync() => Task.CompletedTask;
            }
            """);

        Assert.True(state.Value<bool>("IsCompile"), state.ToString());
        Assert.Equal(Signals2State.Ok, state["State"]!.ToObject<Signals2State>());
    }

    [Fact]
    public async Task A_trigger_script_with_a_compile_error_reports_the_error()
    {
        var state = await CompileTriggerAsync("Broken trigger", $$"""
            public class BrokenTrigger{{Guid.NewGuid():N}} : Lanlafen.Aldelin.Host.DORSANEX.Signals2TriggerBase
            {
                public override System.Threading.Tasks.Task StartAsync() => UndeclaredName;
            }
            """);

        Assert.False(state.Value<bool>("IsCompile"));
        Assert.Equal(Signals2State.ErrorCompile, state["State"]!.ToObject<Signals2State>());
        Assert.Contains("UndeclaredName", state.Value<string>("StateInfo"));
    }

    [Fact]
    public async Task A_handler_that_fails_after_its_first_await_is_recorded_as_failed()
    {
        var client = await host.LoggedInClientAsync();
        var handler = await PostScriptAsync(client, "handlers", new
        {
            Id = 0, Name = "Failing handler", Description = "", IsSwitch = false, Triggers = Array.Empty<long>(),
            Script = new { SourceType = Signals2SourceType.Db, SourceValue = "", ScriptText = $$"""
                using System;
                using System.Threading.Tasks;
                using Lanlafen.Aldelin.Host.DORSANEX;

                public class FailingHandler{{Guid.NewGuid():N}} : Signals2HandlerBase
                {
                    public override async Task SignalHandleAsync(Signals2ScriptEventArgs args)
                    {
                        await Task.Delay(10);
                        throw new InvalidOperationException("The handler failed.");
                    }
                }
                """ }
        });
        // The trigger signals once as it starts.
        var trigger = await PostScriptAsync(client, "triggers", new
        {
            Id = 0, Name = "Signalling trigger", Description = "", IsAutoStartup = false, Handlers = new[] { handler },
            Script = new { SourceType = Signals2SourceType.Db, SourceValue = "", ScriptText = $$"""
                using System.Threading.Tasks;
                using Lanlafen.Aldelin.Host.DORSANEX;

                public class SignallingTrigger{{Guid.NewGuid():N}} : Signals2TriggerBase
                {
                    public override Task StartAsync()
                    {
                        OnSignal("fired");
                        return Task.CompletedTask;
                    }
                    public override Task StopAsync() => Task.CompletedTask;
                }
                """ }
        });
        (await client.PutAsync($"api/signals2/handlers/{handler}/start", null)).EnsureSuccessStatusCode();
        (await client.PutAsync($"api/signals2/triggers/{trigger}/start", null)).EnsureSuccessStatusCode();

        JToken state = null;
        for (var i = 0; i < 60 && state?["State"]!.ToObject<Signals2State>() != Signals2State.ErrorWorking; i++)
        {
            await Task.Delay(250);
            state = await HandlerStateAsync(client, handler);
        }
        (await client.PutAsync($"api/signals2/triggers/{trigger}/stop", null)).EnsureSuccessStatusCode();

        Assert.Equal(Signals2State.ErrorWorking, state!["State"]!.ToObject<Signals2State>());
        Assert.Contains("The handler failed.", state.Value<string>("StateInfo"));
    }

    [Fact]
    public async Task A_trigger_started_again_after_a_failed_start_has_each_signal_handled_once()
    {
        var client = await host.LoggedInClientAsync();
        // The handler reports each run through its state, as the error of that run.
        var handler = await PostScriptAsync(client, "handlers", new
        {
            Id = 0, Name = "Counting handler", Description = "", IsSwitch = false, Triggers = Array.Empty<long>(),
            Script = new { SourceType = Signals2SourceType.Db, SourceValue = "", ScriptText = $$"""
                using System;
                using System.Threading.Tasks;
                using Lanlafen.Aldelin.Host.DORSANEX;

                public class CountingHandler{{Guid.NewGuid():N}} : Signals2HandlerBase
                {
                    private int runs;
                    public override Task SignalHandleAsync(Signals2ScriptEventArgs args) => throw new InvalidOperationException($"Run {++runs}.");
                }
                """ }
        });
        // The trigger's first start fails; the next one signals once.
        var trigger = await PostScriptAsync(client, "triggers", new
        {
            Id = 0, Name = "Retried trigger", Description = "", IsAutoStartup = false, Handlers = new[] { handler },
            Script = new { SourceType = Signals2SourceType.Db, SourceValue = "", ScriptText = $$"""
                using System;
                using System.Threading.Tasks;
                using Lanlafen.Aldelin.Host.DORSANEX;

                public class RetriedTrigger{{Guid.NewGuid():N}} : Signals2TriggerBase
                {
                    private int starts;
                    public override Task StartAsync()
                    {
                        if (++starts == 1)
                            return Task.FromException(new InvalidOperationException("The first start fails."));
                        OnSignal("fired");
                        return Task.CompletedTask;
                    }
                    public override Task StopAsync() => Task.CompletedTask;
                }
                """ }
        });
        (await client.PutAsync($"api/signals2/handlers/{handler}/start", null)).EnsureSuccessStatusCode();
        Assert.False((await client.PutAsync($"api/signals2/triggers/{trigger}/start", null)).IsSuccessStatusCode);
        (await client.PutAsync($"api/signals2/triggers/{trigger}/start", null)).EnsureSuccessStatusCode();

        JToken state = null;
        for (var i = 0; i < 60 && state?["State"]!.ToObject<Signals2State>() != Signals2State.ErrorWorking; i++)
        {
            await Task.Delay(250);
            state = await HandlerStateAsync(client, handler);
        }
        Assert.Contains("Run 1.", state!.Value<string>("StateInfo"));
        // The signals queued so far are handled in one pass of the queue worker (one a second).
        await Task.Delay(3000);
        state = await HandlerStateAsync(client, handler);
        (await client.PutAsync($"api/signals2/triggers/{trigger}/stop", null)).EnsureSuccessStatusCode();

        Assert.Contains("Run 1.", state.Value<string>("StateInfo"));
    }

    private static async Task<long> PostScriptAsync(HttpClient client, string kind, object script)
    {
        var post = await client.PostAsJsonAsync($"api/signals2/{kind}", script);
        Assert.True(post.IsSuccessStatusCode, await post.Content.ReadAsStringAsync());
        return JObject.Parse(await post.Content.ReadAsStringAsync()).Value<long>("Id");
    }

    private static async Task<JToken> HandlerStateAsync(HttpClient client, long handler) =>
        JArray.Parse(await client.GetStringAsync("api/signals2/handlers")).Single(x => x.Value<long>("Id") == handler)["State"]!;

    [Fact]
    public async Task A_signal_script_gets_completions_of_the_host_types()
    {
        var client = await host.LoggedInClientAsync();
        const string code = "class IntelliSenseTrigger : Lanlafen.Aldelin.Host.DORSANEX.Signals2Trig";
        var open = JObject.Parse(await (await client.PostAsJsonAsync("api/CSharpIntelliSense/session/open", new { Code = code, Version = 1 })).Content.ReadAsStringAsync());
        var sessionId = open.Value<string>("SessionId");

        var completion = await client.PostAsJsonAsync("api/CSharpIntelliSense/completion", new { SessionId = sessionId, Version = 1, Position = code.Length });
        var text = await completion.Content.ReadAsStringAsync();
        Assert.True(completion.IsSuccessStatusCode, text);
        Assert.Contains(JObject.Parse(text)["Data"]!["Items"]!, item => item.Value<string>("Label") == "Signals2TriggerBase");
        (await client.PostAsync($"api/CSharpIntelliSense/session/{sessionId}/close", null)).EnsureSuccessStatusCode();
    }
}
