/*
 * Statistics rule for a counter that went backwards: it applies when the cached or previous total
 * exceeds the incoming total, for example 500 cached and 3 incoming. It passes the incoming total
 * through PositiveOrZero to UpdateOrBuildCurrentProduction, flushes the record, and skips the
 * remaining rules.
 */
using DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public class FlushCacheOrCreateRecordIfCounterWasReset : MachineStatisticsCalculationRule<FullCalculatorData>
{
    protected override RuleApplicationResult Apply(FullCalculatorData data)
    {
        data.UpdateOrBuildCurrentProduction(data.Info.TotalNumberOfMachinedParts.PositiveOrZero());
        data.FlushCurrentProduction();

        return RuleApplicationResult.Aborted;
    }

    protected override bool IsApplicable(FullCalculatorData data)
        => data.TryGetCurrentOrPreviousProduction(out var production) &&
            production.TotalNumberOfMachinedParts > data.Info.TotalNumberOfMachinedParts;
}
