using System.Net.Http.Json;
using Lanlafen.Aldelin.Host.DORSANEX;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests;

/// <summary>A signal's time and rule triggers, saved through api/Signals.</summary>
[Collection(nameof(WebHost))]
public class TimeTriggerTests(WebHost host)
{
    [Fact]
    public async Task A_time_trigger_repeating_every_month_is_saved()
    {
        var client = await host.LoggedInClientAsync();
        var signal = await client.PostAsJsonAsync("api/Signals/saveSignal", new { Id = 0, Enabled = true, Name = "Monthly signal", Description = "", Departments = Array.Empty<long>(), Equipment = Array.Empty<long>() });
        Assert.True(signal.IsSuccessStatusCode, await signal.Content.ReadAsStringAsync());
        var signalId = JObject.Parse(await signal.Content.ReadAsStringAsync()).Value<long>("Id");

        var saved = await client.PostAsJsonAsync("api/Signals/saveTimeTrigger", new
        {
            Id = 0, SignalId = signalId, Name = "First of the month", StartTimeStamp = DateTimeOffset.Now.AddDays(1), Interval = 1, RepeatType = PeriodRepeatType.Month
        });
        Assert.True(saved.IsSuccessStatusCode, await saved.Content.ReadAsStringAsync());

        var read = JObject.Parse(await client.GetStringAsync($"api/Signals/getTimeTrigger/{JObject.Parse(await saved.Content.ReadAsStringAsync()).Value<long>("Id")}"));
        Assert.Equal((1, PeriodRepeatType.Month), (read.Value<int>("Interval"), read["RepeatType"]!.ToObject<PeriodRepeatType>()));
    }

    /// <summary>A rule on a decimal property keeps its value with its decimal point.</summary>
    [Fact]
    public async Task A_rule_trigger_keeps_its_decimal_value()
    {
        var client = await host.LoggedInClientAsync();
        var signal = await client.PostAsJsonAsync("api/Signals/saveSignal", new { Id = 0, Enabled = true, Name = "Productive share signal", Description = "", Departments = Array.Empty<long>(), Equipment = Array.Empty<long>() });
        Assert.True(signal.IsSuccessStatusCode, await signal.Content.ReadAsStringAsync());
        var rule = new JObject
        {
            ["$type"] = typeof(RuleDto).AssemblyQualifiedName, ["ProviderType"] = (int)SignalProviderType.ByRecordType,
            ["Name"] = "PercentageProductiveTimeProcessingProgramRecordModel", ["PropertyName"] = "PercentageProductiveTime", ["Operator"] = ">", ["Value"] = "2.5"
        };
        var trigger = new JObject
        {
            ["Id"] = 0, ["SignalId"] = JObject.Parse(await signal.Content.ReadAsStringAsync()).Value<long>("Id"), ["Name"] = "Productive share above",
            ["RuleGroup"] = new JObject { ["Condition"] = (int)SignalTriggerRuleGroupCondition.All, ["Children"] = new JArray(rule) }
        };

        var saved = await client.PostAsync("api/Signals/saveSignalTrigger", new StringContent(trigger.ToString(), System.Text.Encoding.UTF8, "application/json"));
        Assert.True(saved.IsSuccessStatusCode, await saved.Content.ReadAsStringAsync());

        var read = JObject.Parse(await client.GetStringAsync($"api/Signals/getSignalTrigger/{JObject.Parse(await saved.Content.ReadAsStringAsync()).Value<long>("Id")}"));
        Assert.Equal(2.5, read["RuleGroup"]!["Children"]![0]!.Value<double>("Value"));
    }
}
