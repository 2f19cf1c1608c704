/*
 * Statistics rule that stops processing when the incoming total equals the cached production
 * total, or the previous one when nothing is cached, so repeated counter readings produce nothing.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

public class AbortIfCounterHasNotChanged : MachineStatisticsCalculationRule<FullCalculatorData>
{
    protected override RuleApplicationResult Apply(FullCalculatorData data) => RuleApplicationResult.Aborted;

    protected override bool IsApplicable(FullCalculatorData data) 
        => data.TryGetCurrentOrPreviousProduction(out var current) 
            && current.TotalNumberOfMachinedParts == data.Info.TotalNumberOfMachinedParts;
}
