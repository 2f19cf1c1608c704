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
