using System.Collections.Concurrent;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Services;
using Xunit;

namespace DORSANEX.Kpi.Runtime.Tests;

public class PipelineTests
{
    private static readonly DateTimeOffset Start = new(2024, 1, 1, 10, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// Host API standing in for the basic values: the intervals fed here, cut to the asked range.
    /// </summary>
    private class FedBasicValues : IBasicValuesApi
    {
        public readonly Dictionary<string, Interval<double>[]> Values = new();

        public Task<Interval<double>[]> GetAsync(BasicValueConfiguration value, BasicValuesApiRequest request) =>
            Task.FromResult(Values[value.Name].Cut(request.Range.Start, request.Range.End).ToArray());

        public Task<IndicatorItem[]> GetWorkCenterIndicatorItemsAsync(long[] workCenterIds) => Task.FromResult(Array.Empty<IndicatorItem>());
    }

    private static Interval<double> At(int minute, int minutes, double value) =>
        new(Start.AddMinutes(minute), Start.AddMinutes(minute + minutes), value);

    [Fact]
    public async Task Derived_values_flow_from_basic_values_to_memory_storage()
    {
        var api = new FedBasicValues();
        api.Values["a"] = [At(0, 1, 1), At(1, 1, 3), At(2, 1, 5)];
        api.Values["b"] = [At(0, 3, 10)];

        var config = new KpiConfiguration
        {
            Name = "line",
            StartingPoint = Start,
            Equipment = [5],
            BasicValues =
            [
                new NamedBasicValueConfiguration { Name = "a", ApiName = "a", PollingInterval = TimeSpan.FromMilliseconds(50), Save = false },
                new NamedBasicValueConfiguration { Name = "b", ApiName = "b", PollingInterval = TimeSpan.FromMilliseconds(50), Save = false }
            ],
            DerivedValues =
            [
                new DerivedValueConfiguration("d", "a + b * 2") { Save = true },
                new DerivedValueConfiguration("w", "avgWin(a, 2min, 1min)") { Save = true }
            ]
        };

        var stored = new ConcurrentDictionary<string, ConcurrentQueue<Interval<double>>>();
        var memory = new MemoryStorageType();
        using var apiCancellation = new CancellationTokenSource();
        var runtime = new ConfigurationRuntime(config, new ApiSource(api, apiCancellation.Token), token =>
        {
            var props = memory.CreateDataSourceProps(config, new KpiConfigurationIdentityMapper(), token);
            var storeDerived = props.CreateDerivedValueStoreHandler;
            props.CreateDerivedValueStoreHandler = (value, equipmentId) =>
            {
                var store = storeDerived(value, equipmentId);
                return frames =>
                {
                    var queue = stored.GetOrAdd(value.Name, _ => new());
                    foreach (var interval in frames.SelectMany(f => f.Intervals))
                        queue.Enqueue(interval);
                    return store(frames);
                };
            };
            return props;
        });

        await runtime.AddEquipmentAsync(5);
        for (var i = 0; i < 600 && (Count("d") < 3 || Count("w") < 2); i++)
            await Task.Delay(50);
        await runtime.TerminateAsync();
        apiCancellation.Cancel();

        Assert.Equal([At(0, 1, 21), At(1, 1, 23), At(2, 1, 25)], stored["d"]);
        Assert.Equal([At(0, 1, 2), At(1, 1, 4)], stored["w"]);

        int Count(string name) => stored.TryGetValue(name, out var queue) ? queue.Count : 0;
    }
}
