/*
 * Statistics rule that flushes the cached production once its TotalProduction reaches the
 * equipment's ReleaseDiscreteness, and stops the rules that follow. For example, with a
 * discreteness of 10 a cached total of 10 is flushed and 9 is kept.
 */
using DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public class FlushCacheIfDiscretnessWasExceeded : MachineStatisticsCalculationRule<FullCalculatorData>
{
    protected override RuleApplicationResult Apply(FullCalculatorData data)
    {
        data.FlushCurrentProduction();
        return RuleApplicationResult.Aborted;
    }

    protected override bool IsApplicable(FullCalculatorData data)
        => data.TryGetCurrentProduction(out var current) && current.TotalProduction >= data.Equipment.ReleaseDiscreteness;
}
