/*
 * Statistics rule that runs only when no previous production record exists for the equipment
 * channel. It initializes and flushes a first record, then aborts the remaining rules. A cached
 * current production without a previous one counts as an inconsistent state and throws.
 */
using DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics;

public class CreateRecordIfWhereAreNoPreviousRecords : MachineStatisticsCalculationRule<FullCalculatorData>
{
    protected override RuleApplicationResult Apply(FullCalculatorData data)
    {
        if(data.TryGetCurrentProduction(out _))
        {
            throw new InvalidOperationException("There are no production in database, but cached current production exists. This is not allowed. Production can be cached only if previous production exists in database.");
        }
        data.InitializeAndFlushProduction();
        return RuleApplicationResult.Aborted;
    }

    protected override bool IsApplicable(FullCalculatorData data) => !data.HasPreviousProduction;
}
