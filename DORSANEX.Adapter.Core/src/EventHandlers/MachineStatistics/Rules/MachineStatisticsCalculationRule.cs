/*
 * Base for statistics rules: TryApply checks that the data is the rule's required type, then
 * checks its condition, and only then applies it. It returns true with a non-null result only when
 * the rule ran, and both a type mismatch and a false condition return false.
 */
using System.Diagnostics.CodeAnalysis;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

public abstract class MachineStatisticsCalculationRule<TCalculationData> : IMachineStatisticsCalculationRule where TCalculationData : MinimalCalculatorData
{
    protected abstract RuleApplicationResult Apply(TCalculationData basicData);
    protected abstract bool IsApplicable(TCalculationData data);

    public bool TryApply(MinimalCalculatorData basicData, [NotNullWhen(true)] out RuleApplicationResult? result)
    {
        ArgumentNullException.ThrowIfNull(basicData);

        result = null;
        if (basicData is not TCalculationData data) return false;
        if (IsApplicable(data))
        {
            result = Apply(data);
            return true;
        }
        result = null;
        return false;
    }
}
