/*
 * TryApply returns true with a non-null result when the rule applies.
 */
using System.Diagnostics.CodeAnalysis;

namespace DORSANEX.Adapter.Core.EventHandlers.MachineStatistics.Rules;

public interface IMachineStatisticsCalculationRule
{
	bool TryApply(MinimalCalculatorData basicData, [NotNullWhen(true)] out RuleApplicationResult? result);
}
