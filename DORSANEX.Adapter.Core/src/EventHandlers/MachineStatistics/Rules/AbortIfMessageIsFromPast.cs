/*
 * Stops processing when the cached or previous production is timestamped at or after the message
 * time, so an equal timestamp is treated as already handled.
 */
namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

public class AbortIfMessageIsFromPast : MachineStatisticsCalculationRule<MinimalCalculatorData>
{
    protected override RuleApplicationResult Apply(MinimalCalculatorData basicData) => RuleApplicationResult.Aborted;

    protected override bool IsApplicable(MinimalCalculatorData data) 
        => data.TryGetCurrentOrPreviousProduction(out var current) && current.TimeStamp >= data.Now;
}
