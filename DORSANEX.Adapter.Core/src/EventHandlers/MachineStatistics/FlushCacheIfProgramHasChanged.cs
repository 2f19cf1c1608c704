using DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public class FlushCacheIfProgramHasChanged : MachineStatisticsCalculationRule<MinimalCalculatorData>
{
    protected override RuleApplicationResult Apply(MinimalCalculatorData data)
    {
        data.FlushCurrentProduction();
        return RuleApplicationResult.Continue;
    }

    /// <summary>
    /// Flush when the cache has a program but none is active now, or the cache has none but one is
    /// active now. When both exist, flush if they are different objects with different non-zero Ids.
    /// </summary>
    protected override bool IsApplicable(MinimalCalculatorData data) 
        => data.TryGetCurrentProduction(out var current) &&
            (
                data.TryGetCurrentProcessingProgram(out var currentProcessingProgram) ?
                current.ProcessingRecord is null ||
                    (currentProcessingProgram != current.ProcessingRecord)
                    && currentProcessingProgram.Id is not 0
                    && current.ProcessingRecord.Id is not 0 &&
                        (currentProcessingProgram.Id != current.ProcessingRecord.Id)
                : current.ProcessingRecord is not null);
}
